/*
 * Classic-setup DHCP WAN page; its Next override just calls the base Next, and the constructor
 * loads the page resource.
 */
using MileRa.Apis;
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class WanDHCPViewModel : WanDHCPViewModelBase
    {
        public WanDHCPViewModel(Context context)
            : base(context)
        {
            this.resource = R.get(this);
        }

        public override void Next()
        {
            base.Next();
        }   
    }
}
