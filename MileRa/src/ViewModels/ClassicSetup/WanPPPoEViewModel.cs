
/*
 * Classic-setup PPPoE WAN page; all behavior is in WanPPPoEViewModelBase apart from loading the
 * page resource.
 */
using MileRa.ViewModels.Setup;
using MileRa.Apis;
using MileRa.Utility;

namespace MileRa.ViewModels.ClassicSetup
{
    public class WanPPPoEViewModel : WanPPPoEViewModelBase
    {
        public WanPPPoEViewModel(Context context)
            : base(context)
        {
            this.resource = R.get(this);
        }
    }
}
