using MileRa.Utility;
using static MileRa.Apis.ApiValues;
using MileRa.ViewModels;
using MileRa.ViewModels.ClassicSetup;

namespace MileRa.ViewModels.KidsTimer2 {
    /// <summary>
    /// Dialog for viewing a device and editing its name.
    /// </summary>
    public class DeviceDetailViewModel : ViewModelBase {
        public DeviceDetailViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
            Initialize();
        }
        /// <summary>
        /// device is the same object as context.deviceInfo_edit. Its type is rewritten to display
        /// form in place and is not a copy.
        /// </summary>
        public void Initialize() {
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
        /// Does nothing without a context.
        /// </summary>
        public override void Close() {
            if (context == null) {
                return;
            }
            context.CloseDialog();
        }

        /// <summary>
        /// The type must return to stored form before closing, or the shared object keeps the
        /// display form.
        /// </summary>
        public override void RightButton() {
            device.type = FormatForDisplay.getDeviceType(device.type);
            context.deviceInfo_edit.name = device.name;
            Close();
        }
    }
}
