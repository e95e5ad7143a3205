/*
 * Loads and saves the classic-setup access point page. This covers the main and guest SSIDs,
 * passwords and encryption types for the 2.4 GHz band, and also for the 5 GHz band when the device
 * detail reports 5 GHz support. The constructor assigns the page resource and then runs
 * Initialize. Initialize takes the mode from the session's temp detail, makes sure temp has an
 * AccessPoint, sets the footer's back page and fills the fields through SetSSIDs. The checkbox
 * field marks 5 GHz as mirroring 2.4 GHz; Save copies the 2.4 GHz fields over the 5 GHz ones when
 * it is set, then writes the bands back into temp.
 */
using System.Collections.Generic;
using MileRa.ViewModels.Validation;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using Livet.Commands;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class AccessPointViewModel : AccessPointViewModelBase
    {
        /// <summary>
        /// Copied from temp in Initialize before SetFooter runs; SetFooter reads it to pick the
        /// back page, so AP mode is only recognised after Initialize has reached that assignment.
        /// </summary>
        private ApiValues.Mode mode;

        public AccessPointViewModel(Context context)
            :base(context)
        {
            // Assigned before Initialize because SetFooter returns without touching the footer
            // while resource is null.
            this.resource = R.get(this);
            Initialize();
        }

        /// <summary>
        /// Each missing piece (router, temp, the device detail, or its ap block) ends
        /// initialization early and leaves the fields as they were. mode is taken as soon as temp
        /// exists, even if a later check stops.
        /// </summary>
        public void Initialize()
        {
            if( router == null )
            {
                return;
            }
            if( temp == null )
            {
                return;
            }
            mode = temp.mode;
            if (router.detail == null)
            {
                return;
            }
            if (router.detail.ap == null)
            {
                return;
            }
            // On a first visit temp has no AccessPoint yet. One is created that copies the
            // device's 5 GHz flag and starts with an empty SSID list.
            if (temp.ap == null)
            {
                temp.ap = new ApiValues.AccessPoint();
                temp.ap.available5g = router.detail.ap.available5g;
                temp.ap.ssids = new List<ApiValues.SSID>();
            }
            this.SetFooter();
            this.Available5g = router.detail.ap.available5g;
            this.SetSSIDs(router, temp);
        }

        /// <summary>
        /// AP mode goes back to the mode selection page. Every other mode goes back to the WAN page
        /// that matches temp.type.
        /// </summary>
        public void SetFooter()
        {
            if (resource == null)
            {
                return;
            }
            
            var r = resource;
            var temp = context.session.temp;

            if( mode == ApiValues.Mode.AP )
            {
                r.Footer.PrevPage = PageType.Classic_SelectRouterMode;
            }
            else
            {
                switch( temp.type )
                {
                case ApiValues.WanType.PPPOE:
                    r.Footer.PrevPage = PageType.Classic_WanPPPoE;
                    break;
                case ApiValues.WanType.DHCP:
                    r.Footer.PrevPage = PageType.Classic_WanDHCP;
                    break;
                // default falls through to STATIC, so a WAN type not listed here returns to the
                // static WAN page.
                default:
                case ApiValues.WanType.STATIC:
                    r.Footer.PrevPage = PageType.Classic_WanStatic;
                    break;
                }
            }
        }

        /// <summary>
        /// Always returns true. When the mirror checkbox is set, the main and guest 2.4 GHz values
        /// are copied into the 5 GHz fields first, so the 5 GHz values that get saved match 2.4
        /// GHz.
        /// </summary>
        public override bool Save()
        {
            if( this.checkbox == true )
            {
                this.Main5gSSID  = this.Main2gSSID;
                this.Main5gPass  = this.Main2gPass;
                this.Main5gType  = this.Main2gType;

                this.Guest5gSSID = this.Guest2gSSID;
                this.Guest5gPass = this.Guest2gPass;
                this.Guest5gType = this.Guest2gType;
            }

            SaveSSIDs(temp);
            return true;
        }

        /// <summary>
        /// The main and guest 2.4 GHz entries are saved in every case. The 5 GHz entries are saved
        /// only when the device detail reports 5 GHz support, so 5 GHz fields on a 2.4-only device
        /// are not written.
        /// </summary>
        private void SaveSSIDs(ApiValues.RouterDetail temp)
        {
            saveMain2g(temp);
            saveGuest2g(temp);

            if (router.detail.ap.available5g == false)
            {
                return;
            }

            saveMain5g(temp);
            saveGuest5g(temp);
        }

        /// <summary>
        /// same2g becomes HIDDEN when isSame and VISIBLE otherwise. Turning mirroring on clears
        /// errors on the four 5 GHz fields. Turning it off seeds those fields with the current 2.4
        /// GHz values.
        /// </summary>
        public override void setSameSSID(bool isSame)
        {
            this.same2g = (isSame) ? HIDDEN : VISIBLE;

            if( isSame == true )
            {
                this.setError("Main5gSSID", null);
                this.setError("Main5gPass", null);
                this.setError("Guest5gSSID", null);
                this.setError("Guest5gPass", null);
            }
            else
            {
                this.Main5gSSID  = this.Main2gSSID;
                this.Main5gPass  = this.Main2gPass;
                this.Main5gType  = this.Main2gType;
                this.Guest5gSSID = this.Guest2gSSID;
                this.Guest5gPass = this.Guest2gPass;
                this.Guest5gType = this.Guest2gType;
            }
        }

        /// <summary>
        /// When no entry is found for a band, that band's SSID and pass keep their current values
        /// and only the type falls back to DefEncryptionType.
        /// </summary>
        private void SetSSIDs(ApiValues.Router router, ApiValues.RouterDetail temp)
        {
            // Reset first so that the guest checkbox reflects only what this load finds.
            this.UseGuestCheckbox = false;

            var main2g = getMain2g(router, temp);
            if (main2g != null)
            {
                Main2gSSID = main2g.ssid;
                Main2gPass = main2g.pass;
                Main2gType = EncryptionTypeHelper.name(main2g.type);
            }
            else
            {
                Main2gType = DefEncryptionType;
            }

            var guest2g = getGuest2g(router, temp);
            if (guest2g != null)
            {
                Guest2gSSID = guest2g.ssid;
                Guest2gPass = guest2g.pass;
                Guest2gType = EncryptionTypeHelper.name(guest2g.type);
            }
            else
            {
                Guest2gType = DefEncryptionType;
            }

            //ゲストのSSIDが登録されていたらチェックボックスの初期値はON
            this.UseGuestCheckbox = !StringUtil.IsNullOrEmpty(Guest2gSSID) || !StringUtil.IsNullOrEmpty(Guest2gPass);
            // On a 2.4-only device loading stops here, leaving the 5 GHz fields and the mirror
            // checkbox untouched.
            if (router.detail.ap.available5g == false)
            {
                return;
            }

            var main5g = getMain5g(router, temp);
            var guest5g = getGuest5g(router, temp);
            // When isSameSSID holds for both main and guest pairs, mirroring is switched on and
            // the 5 GHz fields are not filled, because Save copies them from 2.4 GHz.
            if (isSameSSID(main2g, main5g) && isSameSSID(guest2g, guest5g))
            {
                checkbox = true;
                return;
            }

            if (main5g != null)
            {
                Main5gSSID = main5g.ssid;
                Main5gPass = main5g.pass;
                Main5gType = EncryptionTypeHelper.name(main5g.type);
            }
            else
            {
                Main5gType = DefEncryptionType;
            }

            if (guest5g != null)
            {
                Guest5gSSID = guest5g.ssid;
                Guest5gPass = guest5g.pass;
                Guest5gType = EncryptionTypeHelper.name(guest5g.type);
            }
            else
            {
                Guest5gType = DefEncryptionType;
            }

            // Guest 5 GHz values are only checked when the 2.4 GHz guest values did not already
            // turn the checkbox on.
            if (this.UseGuestCheckbox == false)
            {
                //ゲストのSSIDが登録されていたらチェックボックスの初期値はON
                this.UseGuestCheckbox = !StringUtil.IsNullOrEmpty(Guest5gSSID) || !StringUtil.IsNullOrEmpty(Guest5gPass);
            }
        }

        /// <summary>
        /// An empty SSID returns the required-field message at once. Otherwise the guest 2.4 GHz
        /// and main 5 GHz checks are rerun before the ValidSSID format message for this value is
        /// returned.
        /// </summary>
        public override string checkMain2gSSID(string value)
        {
            if (StringUtil.IsNullOrEmpty(value))
            {
                return "メイン(2.4g)のSSIDは入力必須です。";
            }
            checkGuest2gSSID();
            checkMain5gSSID();
            return ValidSSID.GetSSIDErrorMsg(value);
        }

        /// <summary>
        /// Created on the first get and reused on every later get.
        /// </summary>
        private ViewModelCommand _AutoSSIDCommand;
        public ViewModelCommand AutoSSIDCommand
        {
            get
            {
                if (_AutoSSIDCommand == null)
                    _AutoSSIDCommand = new ViewModelCommand(this.AutoSSID);

                return _AutoSSIDCommand;
            }
        }

        /// <summary>
        /// Fills the main 2.4 GHz SSID and password with random strings from
        /// TO_USE_RANDOM_SSID_PASS, each within its own length bounds, and sets MIXED encryption. 5
        /// GHz gets separate random values only when it is supported and not mirrored; a mirrored 5
        /// GHz band is copied from 2.4 GHz at Save. Guest fields are left unchanged.
        /// </summary>
        private void AutoSSID()
        {
            Main2gSSID = RndUtil.GenerateRandomString(TO_USE_RANDOM_SSID_PASS, RANDOM_SSID_MIN, RANDOM_SSID_MAX);
            Main2gPass = RndUtil.GenerateRandomString(TO_USE_RANDOM_SSID_PASS, RANDOM_PASS_MIN, RANDOM_PASS_MAX);
            Main2gType = EncryptionTypeHelper.name(ApiValues.EncryptionType.MIXED);

            if (Available5g == false)
            {
                return;
            }
            if (checkbox)
            {
                return ;
            }

            Main5gSSID = RndUtil.GenerateRandomString(TO_USE_RANDOM_SSID_PASS, RANDOM_SSID_MIN, RANDOM_SSID_MAX);
            Main5gPass = RndUtil.GenerateRandomString(TO_USE_RANDOM_SSID_PASS, RANDOM_PASS_MIN, RANDOM_PASS_MAX);
            Main5gType = EncryptionTypeHelper.name(ApiValues.EncryptionType.MIXED);

        }

        /// <summary>
        /// Guest 5 GHz fields are blanked only when 5 GHz is available. Save runs before
        /// base.SkipGuest, so temp already holds the cleared guest entries when the base continues.
        /// </summary>
        public override void SkipGuest()
        {
            Guest2gSSID = "";
            Guest2gPass = "";
            Guest2gType = DefEncryptionType;

            if (Available5g)
            {
                Guest5gSSID = "";
                Guest5gPass = "";
                Guest5gType = DefEncryptionType;
            }

            Save();
            base.SkipGuest();
        }
    }
}
