/*
 * Shows the device being edited in a middle-size dialog and lets the user rename it. Initialize
 * switches the device type to its display form, Close switches it back, and RightButton copies the
 * name to the edited device before closing.
 */
using MileRa.Utility;
using static MileRa.Apis.ApiValues;
using MileRa.ViewModels;
using MileRa.ViewModels.ClassicSetup;

namespace MileRa.ViewModels.KidsTimer2 {
    public class DeviceDetailViewModel : ViewModelBase {
        public DeviceDetailViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
            Initialize();
        }
        public void Initialize() {
            // context.deviceInfo_edit must be set before this view model is built, because its
            // type is rewritten to display form here.
            device = context.deviceInfo_edit;
            device.type = FormatForDisplay.getDeviceTypeForDisplay(device.type);
        }
        #region device
        private Device _device;

        public Device device {
            get {
                return _device;
            }
            set {
                if (_device == value) {
                    return;
                }
                _device = value;
                RaisePropertyChanged("device");
            }
        }
        #endregion

        public void Open() {
            if (context == null) {
                return;
            }
            context.ShowDialog(this, DialogType.MIDDLE);
        }
        /// <summary>
        /// Does nothing without a context. The type must return to stored form before closing, on
        /// OK and on cancel, or the shared object keeps the display form.
        /// </summary>
        public override void Close() {
            if (context == null) {
                return;
            }
            device.type = FormatForDisplay.getDeviceType(device.type);
            context.CloseDialog();
        }

        /// <summary>
        /// The name goes to context.deviceInfo_edit before Close restores the type.
        /// </summary>
        public override void RightButton() {
            context.deviceInfo_edit.name = device.name;
            Close();
        }
    }
}
