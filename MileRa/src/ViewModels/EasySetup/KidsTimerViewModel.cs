/*
 * Easy-setup kids timer page: reuses the shared kids timer logic and adds a bound video path set
 * in the constructor.
 */
using MileRa.ViewModels;
using MileRa.Utility;
using System.Windows;

namespace MileRa.ViewModels.EasySetup {
    public class KidsTimerViewModel : MileRa.ViewModels.Setup.KidsTimerViewModelBase {
        public KidsTimerViewModel(Context context) : base(context) {
            resource = R.get(this);
            movie = "Movie/06kids.wmv";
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
