/*
 * Easy-setup trouble support page whose only state is a bound video path, set by Initialize from
 * the constructor.
 */
using MileRa.Utility;
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class SupportViewModel : ViewModelBase {
        public SupportViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
            Initialize();
        }

        public void Initialize() {
            movie = "Movie/07introuble.wmv";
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
