/*
 * Sends the pending setup to the router and records the outcome. Initialize picks a router image
 * by model and builds info from only the parts of temp that need sending. It then passes DoUpload
 * and Setup to the base Do helper. DoUpload joins the setup Wi-Fi when no router is connected.
 * Setup opens a progress dialog, runs DoSetup to call the router API and store the Wi-Fi profiles,
 * and then UploadFinished closes the dialog. Failures are sorted into criticalError, error and
 * warn, and the most severe is written to the diagnose log.
 */
using System;
using System.Collections.Generic;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;


namespace MileRa.ViewModels.Setup
{
    public class UploadViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Severity buckets, reset at the start of each DoUpload. The finally block in DoSetup
        /// reports the most severe non-empty one.
        /// </summary>
        protected String criticalError = "";
        protected String error = "";
        protected String warn = "";

        /// <summary>
        /// router holds the current settings and the API, temp holds the pending settings, and info
        /// collects what is sent.
        /// </summary>
        private Router router;
        private RouterDetail temp;
        

        /// <summary>
        /// Starts with only the mode. The Set* methods add each part that needs sending and leave
        /// the rest null.
        /// </summary>
        private RouterDetail info;
        private Mode mode;

        private ProgressViewModel dlg;
        
        public UploadViewModelBase(Context context)
        {
            this.context = context;

            this.router = this.context.session.router;
            this.temp = this.context.session.temp;
            
            // Any exception thrown by Initialize is only logged, so construction still completes.
            try
            {
                Initialize();
            }
            catch (Exception e)
            {
                XLog.d(e.Message);
                XLog.d(e.StackTrace);

            }    
        }

        private String _Image;
        public String Image { get { return _Image; } set { if (_Image == value) return; _Image = value; RaisePropertyChanged("Image"); } }

        public void Initialize()
        {
            // Missing session data stops everything before the image is set or anything is
            // uploaded.
            if (this.router == null) return;
            if (this.temp == null) return;
            if (this.router.detail == null) return;
            if (this.router.api == null) return;

            // Any model other than the three listed gets the generic router picture.
            switch (this.router.model)
            {
                case "FEBK":
                    Image = "/MileRa;component/Resources/router_febk.png";
                    break;
                case "GHBK":
                    Image = "/MileRa;component/Resources/router_ghbk.png";
                    break;
                case "GXBK":
                    Image = "/MileRa;component/Resources/router_gxbk.png";
                    break;
                default:
                    Image = "/MileRa;component/Resources/router2.png";
                    break;
            }

            mode = temp.mode;
            info = new RouterDetail(){
                                        mode=mode
                                     };

            SetWanType();
            SetAccessPoint();
            SetAccount();
            SetLicense();

            Do(DoUpload,Setup);
        }
        
        private void DoUpload()
        {
            // Reset so that a repeated upload does not report messages from an earlier run.
            criticalError = "";
            error = "";
            warn = "";

            //無線接続を行う
            try
            {
                // The setup Wi-Fi network is joined only when context has no router, and only if
                // it is not already connected.
                if (context.router == null)
                {
                    var wifi = context.wifi;
                    SSID s = wifi.getSetupSSID();

                    if (!wifi.connected(s))
                    {
                        wifi.connect(s);
                    }
                }
            }
            catch (WiFiCannnotUse e)
            {
                // WiFiCannnotUse is only logged. error stays empty, so DoSetup still calls the
                // API.
                XLog.i(e.Message);
            }
            catch (Exception e)
            {
                XLog.i(e.Message);
                // Any other failure fills error, which DoSetup checks before the API call.
                error = "接続失敗";
            }
        }

        private void Setup()
        {
            // The progress dialog is opened through Do with an empty work step, and UploadFinished
            // closes it after DoSetup.
            Do(() => { return; }, OpenRouterInfoProgressDialog);
            Do(DoSetup, UploadFinished);
        }
        
        private void OpenRouterInfoProgressDialog()
        {
            this.dlg = new ProgressViewModel(context,"設定保存中");
            this.dlg.Open();
        }

        private void DoSetup()
        {
            // Exception mapping: UserNotValid and unexpected exceptions are critical.
            // WanNotConnecting and the WAN, licence and SSID validation failures are errors. A
            // licence that cannot be registered is only a warning.
            try
            {
                // A failed connection in DoUpload is reported instead of setting up.
                if (error != "") return;
                // The early return above still runs the finally block, so the connection failure
                // from DoUpload is written to the diagnose log.
                router.api.setup(info);

                // Wi-Fi profiles are stored only after setup succeeds, and only when changed SSIDs
                // were sent.
                if (info.ap != null)
                    context.wifi.setProfiles(info.ap.ssids);
            }
            catch (UserNotValid e)
            {
                XLog.i(e.Message);
                criticalError = e.Message;
            }
            catch (WanNotConnecting e)
            {
                XLog.i(e.Message);
                error = e.Message;
            }
            catch (LicenseNotValid e)
            {
                XLog.i(e.Message);
                error = e.Message;
            }
            catch (WanNotValid e)
            {
                XLog.i(e.Message);
                error = e.Message;
            }
            catch (SSIDNotValid e)
            {
                XLog.i(e.Message);
                error = e.Message;
            }
            catch (LicenseCannotRegister e)
            {
                XLog.i(e.Message);
                warn = e.Message;
            }
            catch (WiFiCannnotUse e)
            {
                // WiFiCannnotUse fills no bucket, so nothing is written to the diagnose log for
                // it.
                XLog.i(e.Message);
            }
            catch (Exception e)
            {
                XLog.i(e.Message);
                criticalError = e.Message;
            }
            finally
            {
                // For example, with warn set and both error and criticalError empty, the warning
                // is written. With both error and warn set, only the error is written.
                String errorMessage =
                    criticalError != "" ? criticalError :
                    error != "" ? error :
                    warn != "" ? warn : "";

                if (!StringUtil.IsEmpty(errorMessage))
                {
                    // The message is logged against the router's MAC address.
                    ApiResponseUtils.WriteDiagnoseError(router.mac, errorMessage);
                }
            }
        }

        /// <summary>
        /// dlg is assigned only in OpenRouterInfoProgressDialog. An override that skips this base
        /// call leaves the progress dialog open.
        /// </summary>
        public virtual void UploadFinished()
        {
            dlg.Close();
        }

        private void SetWanType()
        {
            // Line settings are sent only in ROUTER mode. The type is sent even when no details go
            // with it.
            if (mode != Mode.ROUTER) return;

            info.type = temp.type;

            switch (temp.type)
            {
                case WanType.PPPOE://PPPOE
                    if (temp.pppoe == null) return;

                    // Credentials that Equal the router's current ones are not sent again, and
                    // info.pppoe then stays null.
                    if (temp.pppoe.Equals(router.detail.pppoe)) return;
                    
                    info.pppoe = temp.pppoe;

                    break;
                // Static addresses are sent whenever they exist, with no comparison to the router.
                // Other line types send only the type.
                case WanType.STATIC:
                    if (temp.inf == null) return;

                    info.inf = temp.inf;

                    break;
            }
        }

        private void SetAccessPoint()
        {
            if (mode == Mode.REPEATER) return;
            if (mode == Mode.CONVERTER) return;

            if (temp.ap == null) return;
            // Both access points are needed, because each pending SSID is compared with the
            // router's current one.
            if (router.detail.ap == null) return;

            SSID a = Find(SSIDCategory.MAIN, Band.Frequency_2G);
            SSID b = Find(SSIDCategory.MAIN, Band.Frequency_5G);
            SSID c = Find(SSIDCategory.GUEST, Band.Frequency_2G);
            SSID d = Find(SSIDCategory.GUEST, Band.Frequency_5G);

            var ssids = new List<SSID>();

            if (a != null) ssids.Add(a);
            if (b != null) ssids.Add(b);
            if (c != null) ssids.Add(c);
            if (d != null) ssids.Add(d);

            // If no SSID changed, info.ap stays null and DoSetup stores no Wi-Fi profiles. For
            // example, if only the 5 GHz guest SSID changed, ssids holds that single entry.
            if (ssids.IsEmpty()) return;

            info.ap = new AccessPoint
                      {
                          ssids=ssids
                      };
        }

        /// <summary>
        /// Returns the pending SSID for this category and band only when it exists and is not Equal
        /// to the router's. Otherwise it returns null.
        /// </summary>
        private SSID Find(SSIDCategory a, Band b)
        {
            SSID pending = Find(temp.ap, a, b);

            if (pending == null) return null;
            
            SSID current = Find(router.detail.ap, a, b);
            
            if (pending.Equals(current)) return null;
            
            return pending;
        }

        private SSID Find(AccessPoint ap, SSIDCategory a, Band b)
        {
            // Returns the first entry matching both category and band, or null when none matches.
            return ap.ssids.Find((x) => x.category == a && x.band == b);
        }

        private void SetAccount()
        {
            // The account is sent whenever temp has one, with no comparison to the router.
            if (temp.account == null) return;

            info.account = temp.account;
        }

        private void SetLicense()
        {
            // The key is sent only when Equals reports it differs from the router's key.
            if (temp.key.Equals(router.detail.key)) return;

            info.key = temp.key;
        }
    }
}
