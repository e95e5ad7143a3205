/*
 * Offers the kids timer device choices as five commands, each of which jumps to one page. DS,
 * Vita, Wii and Other open manual pages, while iOS opens the kids timer setup page. Each command
 * is built on first read and reused afterwards, so a binding always gets the same instance, and
 * none has a can-execute check.
 */
using MileRa.ViewModels;
using MileRa.Utility;


namespace MileRa.ViewModels.KidsTimer2 {
    public class AddDeviceViewModel : ViewModelBase {
        public AddDeviceViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
        }


        #region DSCommand
        private Livet.Commands.ViewModelCommand _DSCommand;

        public Livet.Commands.ViewModelCommand DSCommand {
            get {
                if (_DSCommand == null) {
                    _DSCommand = new Livet.Commands.ViewModelCommand(DS);
                }
                return _DSCommand;
            }
        }

        /// <summary>
        /// Opens the first 3ds manual page.
        /// </summary>
        public void DS() {
            context.next(PageType.KidsTimer2_Manual_3ds1);
        }
        #endregion

        #region VitaCommand
        private Livet.Commands.ViewModelCommand _VitaCommand;

        public Livet.Commands.ViewModelCommand VitaCommand {
            get {
                if (_VitaCommand == null) {
                    _VitaCommand = new Livet.Commands.ViewModelCommand(Vita);
                }
                return _VitaCommand;
            }
        }

        public void Vita() {
            context.next(PageType.KidsTimer2_Manual_vita1);
        }
        #endregion

        #region WiiCommand
        private Livet.Commands.ViewModelCommand _WiiCommand;

        public Livet.Commands.ViewModelCommand WiiCommand {
            get {
                if (_WiiCommand == null) {
                    _WiiCommand = new Livet.Commands.ViewModelCommand(Wii);
                }
                return _WiiCommand;
            }
        }

        /// <summary>
        /// The Wii choice opens the wifi1 manual page, whose name is not tied to the device.
        /// </summary>
        public void Wii() {
            context.next(PageType.KidsTimer2_Manual_wifi1);
        }
        #endregion

        #region OtherCommand
        private Livet.Commands.ViewModelCommand _OtherCommand;

        public Livet.Commands.ViewModelCommand OtherCommand {
            get {
                if (_OtherCommand == null) {
                    _OtherCommand = new Livet.Commands.ViewModelCommand(Other);
                }
                return _OtherCommand;
            }
        }

        /// <summary>
        /// Other opens a single manual page rather than a numbered first step.
        /// </summary>
        public void Other() {
            context.next(PageType.KidsTimer2_Manual_other);
        }
        #endregion

        #region iOSCommand
        private Livet.Commands.ViewModelCommand _iOSCommand;

        public Livet.Commands.ViewModelCommand iOSCommand {
            get {
                if (_iOSCommand == null) {
                    _iOSCommand = new Livet.Commands.ViewModelCommand(iOS);
                }
                return _iOSCommand;
            }
        }

        /// <summary>
        /// iOS skips the manual pages and goes straight to kids timer setup.
        /// </summary>
        public void iOS() {
            context.next(PageType.KidsTimer2_Setup);
        }
        #endregion
    }
}
