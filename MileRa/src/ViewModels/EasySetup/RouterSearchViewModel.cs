/*
 * Easy-setup router search page: reuses the shared search logic, calls XLog.d on entry and adds a
 * bound video path.
 */
using MileRa.Utility;
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class RouterSearchViewModel : MileRa.ViewModels.Setup.RouterSearchViewModelBase {
        public RouterSearchViewModel(Context context) : base(context) {
            XLog.d("画面遷移");
            resource = R.get(this);
            movie = "Movie/02routerFEBK.wmv";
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
