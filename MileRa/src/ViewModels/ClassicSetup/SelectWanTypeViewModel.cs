/*
 * Moves the wizard to the PPPoE, DHCP or static-address WAN page through context.next, one command
 * per page. No connection type is recorded here: each method only changes page. Every command
 * object is built on first read of its property and then kept, so each binding uses the same
 * instance.
 */
using Livet.Commands;

using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    /// <summary>
    /// Manual connection type choice. Each command jumps straight to the matching WAN page.
    /// </summary>
    public class SelectWanTypeViewModel: ViewModelBase
    {
        public SelectWanTypeViewModel(Context context)
        {
            // Set before any command can run, because each of the three methods navigates through
            // it.
            this.context = context;
            this.resource = R.get(this);
        }

        private ViewModelCommand _PPPoECommand;
        public ViewModelCommand PPPoECommand
        {
            get
            {
                // Built on the first read and cached in the field, so later reads return the same
                // command and CanPPPoE is wired only once.
                if (_PPPoECommand == null)
                    _PPPoECommand = new ViewModelCommand(this.PPPoE, this.CanPPPoE);

                return _PPPoECommand;
            }
        }

        /// <summary>
        /// Always enabled.
        /// </summary>
        public bool CanPPPoE()
        {
            return true;
        }
        public void PPPoE()
        {
            // Nothing is written to the session's working copy before leaving this page.
            context.next(PageType.Classic_WanPPPoE);
        }

        private ViewModelCommand _DHCPCommand;
        public ViewModelCommand DHCPCommand
        {
            get
            {
                if (_DHCPCommand == null)
                    _DHCPCommand = new ViewModelCommand(this.DHCP, this.CanDHCP);

                return _DHCPCommand;
            }
        }

        public bool CanDHCP()
        {
            return true;
        }
        public void DHCP()
        {
            this.context.next(PageType.Classic_WanDHCP);
        }

        private ViewModelCommand _IPCommand;
        public ViewModelCommand IPCommand
        {
            get
            {
                // Only the Execute method is passed here, unlike the PPPoE and DHCP commands,
                // which also get a can-execute method.
                if (_IPCommand == null)
                    _IPCommand = new ViewModelCommand(this.IP);

                return _IPCommand;
            }
        }

        /// <summary>
        /// Leads to the static-address page. This command has no can-execute check.
        /// </summary>
        public void IP()
        {
            this.context.next(PageType.Classic_WanStatic);
        }
    }
}
