
/*
 * Classic-setup account page; all behavior comes from AccountViewModelBase, and the constructor
 * only loads this page's resource.
 */
using MileRa.ViewModels.Validation;
using MileRa.Apis;
using MileRa.Utility;
using MileRa.Views;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class AccountViewModel : AccountViewModelBase
    {
        public AccountViewModel(Context context)
            :base(context)
        {
            this.resource = R.get(this);
        }
    }

}
