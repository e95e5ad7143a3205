/*
 * Easy-setup static WAN page that takes no address input; it only binds a video path set by
 * Initialize from the constructor.
 */
using System.Windows;
using MileRa.ViewModels;


namespace MileRa.ViewModels.EasySetup {
    public class WanStaticViewModel : ViewModelBase {
        public WanStaticViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
            Initialize();
        }
        public void Initialize() {
            movie = "Movie/04error.wmv";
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
