/*
 * Lets the user pick a WAN type in easy setup; only PPPoE and DHCP are offered, and each command
 * jumps straight to its page.
 */
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class SelectWanTypeViewModel : ViewModelBase {
        public SelectWanTypeViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
        }

        #region PPPoECommand
        private Livet.Commands.ViewModelCommand _PPPoECommand;

        /// <summary>
        /// Built on first read and reused afterwards, so every binding gets the same command.
        /// </summary>
        public Livet.Commands.ViewModelCommand PPPoECommand {
            get {
                if (_PPPoECommand == null) {
                    _PPPoECommand = new Livet.Commands.ViewModelCommand(PPPoE, CanPPPoE);
                }
                return _PPPoECommand;
            }
        }

        /// <summary>
        /// Always true, so the PPPoE choice is never disabled.
        /// </summary>
        public bool CanPPPoE() {
            return true;
        }

        public void PPPoE() {
            context.next(PageType.Easy_WanPPPoE);
        }
        #endregion

        #region DHCPCommand
        private Livet.Commands.ViewModelCommand _DHCPCommand;

        public Livet.Commands.ViewModelCommand DHCPCommand {
            get {
                if (_DHCPCommand == null) {
                    _DHCPCommand = new Livet.Commands.ViewModelCommand(DHCP, CanDHCP);
                }
                return _DHCPCommand;
            }
        }

        /// <summary>
        /// Always true, so the DHCP choice is never disabled.
        /// </summary>
        public bool CanDHCP() {

            return true;
        }

        public void DHCP() {
            context.next(PageType.Easy_WanDHCP);
        }
        #endregion
    }
}
