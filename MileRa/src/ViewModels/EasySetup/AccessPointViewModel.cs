/*
 * Loads the router's access point settings into the easy-setup Wi-Fi form and writes them back
 * into the pending router detail. Initialize first makes sure the pending detail has an access
 * point block. It then fills the 2.4 GHz fields and, when 5 GHz is available, either the 5 GHz
 * fields or the checkbox that shares one setting across both bands. Save and the auto-generate
 * command both follow that checkbox.
 */
using System.Windows;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class AccessPointViewModel : MileRa.ViewModels.Setup.AccessPointViewModelBase {
        public AccessPointViewModel(Context context) : base(context) {
            resource = R.get(this);
            Initialize();
        }

        public void Initialize() {
            if (router == null) {
                return;
            }
            if (temp == null) {
                return;
            }
            if (router.detail == null) {
                return;
            }
            if (router.detail.ap == null) {
                return;
            }
            // A missing block is created with the router's 5 GHz flag and an empty SSID list, so
            // later saves have somewhere to write.
            if (temp.ap == null) {
                temp.ap = new AccessPoint() {
                    available5g = router.detail.ap.available5g,
                    ssids = new System.Collections.Generic.List<SSID>()
                };
            }
            Available5g = router.detail.ap.available5g;
            SetSSIDs(router, temp);
        }

        public override bool Save() {
            // With the checkbox on, the 5 GHz fields are overwritten with the 2.4 GHz values, so
            // both bands get the same name, password and encryption.
            if (checkbox == true) {
                Main5gSSID = Main2gSSID;
                Main5gPass = Main2gPass;
                Main5gType = Main2gType;
            }
            SaveSSIDs(temp);
            return true;
        }
        
        private void SaveSSIDs(RouterDetail temp) {
            saveMain2g(temp);
            // The 5 GHz entry is written only when the router reports 5 GHz support, whatever the
            // form's fields hold.
            if (router.detail.ap.available5g == false) {
                return;
            }
            saveMain5g(temp);
        }

        private void SetSSIDs(Router router, RouterDetail temp) {
            SSID main2g = getMain2g(router, temp);
            if (main2g != null) {
                Main2gSSID = main2g.ssid;
                Main2gPass = main2g.pass;
                Main2gType = EncryptionTypeHelper.name(main2g.type);
            }
            // The guest entry is read only for the band comparison below; no field shows it.
            SSID guest2g = getGuest2g(router, temp);
            if (Available5g == false) {
                return;
            }
            SSID main5g = getMain5g(router, temp);
            SSID guest5g = getGuest5g(router, temp);
            // When both the main and the guest entries match across bands, the checkbox is ticked
            // and the 5 GHz fields stay empty, since Save fills them from 2.4 GHz.
            if (isSameSSID(main2g, main5g) && isSameSSID(guest2g, guest5g)) {
                checkbox = true;
                return;
            }
            if (main5g != null) {
                Main5gSSID = main5g.ssid;
                Main5gPass = main5g.pass;
                Main5gType = EncryptionTypeHelper.name(main5g.type);
            }
        }

        #region AutoSSIDCommand
        private Livet.Commands.ViewModelCommand _AutoSSIDCommand;
        public Livet.Commands.ViewModelCommand AutoSSIDCommand
        {
            get
            {
                if (_AutoSSIDCommand == null)
                    _AutoSSIDCommand = new Livet.Commands.ViewModelCommand(AutoSSID);
                return _AutoSSIDCommand;
            }
        }

        /// <summary>
        /// Gives the 2.4 GHz band a random name, a random password and WPA2-AES. The 5 GHz band
        /// gets its own values only when it is available and the bands are not shared.
        /// </summary>
        private void AutoSSID() {

            this.Main2gSSID = RndUtil.GenerateRandomString(TO_USE_RANDOM_SSID_PASS, RANDOM_SSID_MIN, RANDOM_SSID_MAX);
            this.Main2gPass = RndUtil.GenerateRandomString(TO_USE_RANDOM_SSID_PASS, RANDOM_PASS_MIN, RANDOM_PASS_MAX);
            this.Main2gType = EncryptionTypeHelper.name(EncryptionType.WPA2_AES);
            if (Available5g == false) {
                return;
            }
            
            if (checkbox == true) {
                return;
            }
            this.Main5gSSID = RndUtil.GenerateRandomString(TO_USE_RANDOM_SSID_PASS, RANDOM_SSID_MIN, RANDOM_SSID_MAX);
            this.Main5gPass = RndUtil.GenerateRandomString(TO_USE_RANDOM_SSID_PASS, RANDOM_PASS_MIN, RANDOM_PASS_MAX);
            this.Main5gType = EncryptionTypeHelper.name(EncryptionType.WPA2_AES);
        }
        #endregion

    }
}
