/*
 * Account page on the shared account base that blanks User and Password after the base constructor
 * loads them.
 */
namespace MileRa.ViewModels.ClassicSetup
{
    public class AccountLanSSIDViewModel : Setup.AccountViewModelBase {
       
        public AccountLanSSIDViewModel(Context context):base(context) {
            resource = R.get(this);
            User = "";
            Password = "";
        }
    }
}
