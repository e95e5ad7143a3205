/*
 * Easy-setup admin account page: reuses the shared account logic and adds a bound video path, set
 * once in the constructor.
 */
using System.Windows;
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class AccountViewModel : MileRa.ViewModels.Setup.AccountViewModelBase {
        public AccountViewModel(Context context) : base(context) {
            resource = R.get(this);
            movie = "Movie/05adminpass.wmv";
        }

        #region movie
        private string _movie;

        public string movie {
            get {
                return _movie;
            }
            set {
                // Skips the change notification when the path is unchanged.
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
