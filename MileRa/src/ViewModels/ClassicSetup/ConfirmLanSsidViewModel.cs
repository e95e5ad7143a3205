/*
 * Confirmation page that shows the pending router settings from session.temp and sends them to the
 * router. Display values are filled only for CONVERTER and REPEATER modes. Next disables its
 * button and starts two background tasks: an empty one whose completion opens a progress dialog,
 * and one that passes temp to the router API. SetupFinish then closes the dialog and re-enables
 * the button. It either shows an error popup and returns to the splash page, or advances through
 * the base Next.
 */
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using System;
using System.Runtime;
using System.Windows.Controls;

namespace MileRa.ViewModels.ClassicSetup {
    public class ConfirmLanSsidViewModel : ViewModelBase { 

        Apis.ApiValues.RouterDetail temp;
        Apis.ApiValues.Mode mode;
        Apis.ApiValues.Router router;

        ProgressViewModel progressDlg;

        /// <summary>
        /// True from Next until SetupFinish; CanNext returns its negation, so the button cannot
        /// start a second setup while one is running.
        /// </summary>
        bool BtnNextPressed;

        public ConfirmLanSsidViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
            temp = this.context.session.temp;
            router = context.session.router;
            Initialize();
        }
        /// <summary>
        /// Exception message from Setup, written on the worker thread and read in SetupFinish; an
        /// empty string means the setup call did not throw.
        /// </summary>
        string error = "";

        /// <summary>
        /// Only the CONVERTER and REPEATER modes fill the display. Other modes leave RouterMode, SSID
        /// and Account null.
        /// </summary>
        public void Initialize() {
            if(temp == null) {
                return;
            }
            mode = temp.mode;
            if((mode != Mode.CONVERTER) && (mode != Mode.REPEATER)) {
                return;
            }
            SetRouterMode();
            SetAccessPoint();
            SetAccount();
        }

        private void SetRouterMode() {
            RouterMode = Apis.ApiValues.ModeHelper.display(mode);
        }

        /// <summary>
        /// Null ssid or pass become empty strings for display, and the band is turned into its name
        /// by BandHelper.
        /// </summary>
        public class SSIDValue {
            public SSIDValue(Apis.ApiValues.SSID a) {
                SSID = a.ssid != null ? a.ssid : "";
                Password = a.pass != null ? a.pass : "";
                Band = BandHelper.name(a.band);
            }
            public string SSID { get; set; }
            public string Password { get; set; }
            public string Band { get; set; }
        }

        public class AccountValue {
            public AccountValue(Apis.ApiValues.Account a) {
                User = a.user;
                Password = a.pass;
            }
            public string User { get; set; }
            public string Password { get; set; }
        }

        string _RouterMode;
        public string RouterMode {
            get { return _RouterMode; }
            set {
                if (_RouterMode == value) return;
                _RouterMode = value;
                RaisePropertyChanged("RouterMode");
            }
        }
        /// <summary>
        /// SSID stays null when temp.sta or its ssid is missing.
        /// </summary>
        private void SetAccessPoint() {
            if (temp.sta == null) {
                return;
            }
            var a = temp.sta.ssid;
            if(a == null) {
                return;
            }
            SSID = new SSIDValue(a);
        }
        public SSIDValue SSID { get; set; }

        private void SetAccount() {
            if(temp.account == null) {
                return;
            }
            Account = new AccountValue(temp.account);
        }
        public AccountValue Account { get; set; }

        public override bool CanNext() {
            return !BtnNextPressed;
        }

        public override void Next() {
            if(temp == null) {
                return;
            }
            BtnNextPressed = true;
            NextCommand.RaiseCanExecuteChanged();
            Do(()=> { }, OpenSetupProgressDialog);
            // Setup runs on a worker thread; SetupFinish runs when that worker completes.
            Do(Setup, SetupFinish);
        }

        private void OpenSetupProgressDialog() {
            progressDlg = new ProgressViewModel(context, "ルータに設定を登録中です。");
            progressDlg.Open();
        }
        private void Setup() {
            try {
                var api = router.api;
                api.setup(temp);
            } catch (Exception e) {
                XLog.d("Exception: " + e);
                error = e.Message;
                if(!error.IsEmpty()) {
                    ApiResponseUtils.WriteDiagnoseError(router.mac, error);
                }
            }
        }

        private void SetupFinish() {
            progressDlg.Close();
            BtnNextPressed = false;
            NextCommand.RaiseCanExecuteChanged();
            if (!error.IsEmpty()) {
                var p = new PopupViewModel(context, PopupViewModel.Level.ERROR, "エラーが発生しました。");
                p.Open();
                // On error the base Next is skipped, so Save is not called and the footer's next
                // page is not used.
                context.next(PageType.Splash);
                return;
            }
            base.Next();
        }
    }
}
