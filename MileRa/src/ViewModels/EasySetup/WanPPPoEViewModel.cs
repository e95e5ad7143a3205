/*
 * Easy-setup PPPoE page: reuses the shared PPPoE logic and adds a bound video path set in the
 * constructor.
 */
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class WanPPPoEViewModel : MileRa.ViewModels.Setup.WanPPPoEViewModelBase {
        public WanPPPoEViewModel(Context context) : base(context) {
            resource = R.get(this);
            movie = "Movie/03providers.wmv";
        }

        #region movie
        private string _movie;

        public string movie {
            get {
                return _movie;
            }
            set {
                // Raises the change notification only when the path actually changes.
                if (_movie == value) {
                    return;
                }
                _movie = value;
                RaisePropertyChanged("movie");
            }
        }
        #endregion
    }
}
