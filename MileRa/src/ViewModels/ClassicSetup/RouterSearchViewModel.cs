
/*
 * Classic-setup router search page. Behavior lives in RouterSearchViewModelBase; the constructor
 * logs a debug line for the page transition and then loads the resource.
 */
using MileRa.ViewModels.Validation;
using MileRa.Apis;
using MileRa.ViewModels.Setup;
using MileRa.Utility;
using MileRa.Views;
using MileRa.ViewModels.KidsTimer2;

namespace MileRa.ViewModels.ClassicSetup
{
    public class RouterSearchViewModel : RouterSearchViewModelBase
    {
        public RouterSearchViewModel(Context context)
            :base(context)
        {

            XLog.d("画面遷移");
            this.resource = R.get(this);
        }
    }

}
