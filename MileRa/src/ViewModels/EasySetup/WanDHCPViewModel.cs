/*
 * Easy-setup DHCP page built on the shared DHCP logic; its Next only calls the base.
 */
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class WanDHCPViewModel : MileRa.ViewModels.Setup.WanDHCPViewModelBase {
        public WanDHCPViewModel(Context context) : base(context) {
            resource = R.get(this);
        }
        public override void Next() {
            base.Next();
        }
    }
}
