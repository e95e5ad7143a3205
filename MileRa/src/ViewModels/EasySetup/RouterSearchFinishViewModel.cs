/*
 * Checks login to the found router and fetches its WAN info before the easy-setup flow moves on.
 * Next disables itself and gives Do a work step with its finish step: CheckLogin with
 * CheckLoginFinish, which may prompt for credentials and then runs GetWanInfo with
 * GetWanInfoFinish. A rejected user name or password during the fetch loops back through the login
 * dialog. On success the next page follows the reported WAN type.
 */
using System;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels;
using MileRa.ViewModels.KidsTimer2;

namespace MileRa.ViewModels.EasySetup {
    public class RouterSearchFinishViewModel : ViewModelBase {
        /// <summary>
        /// Set by GetWanInfo on rejected credentials and cleared by GetWanInfoFinish before it
        /// prompts.
        /// </summary>
        bool needShowLoginDialog;
        private RouterDetail ret;
        private String error = "";
        /// <summary>
        /// Opened before each fetch and closed on every finish path, whether it leaves the page or
        /// retries.
        /// </summary>
        ProgressViewModel progressdlg;

        public RouterSearchFinishViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
            router = context.session.router;
        }
        private Boolean BtnNextPressed = false;
        /// <summary>
        /// Keeps Next disabled while a check or fetch runs; each failure path turns it back on.
        /// </summary>
        override public Boolean CanNext() {
            return !BtnNextPressed;
        }
        override public void Next() {
            if (router == null) {
                return;
            }
            BtnNextPressed = true;
            NextCommand.RaiseCanExecuteChanged();
            Do(() => CheckLogin(), () => CheckLoginFinish());
        }

        Router router;
        bool loginSuccess;

        /// <summary>
        /// Prepares the API on first use, then checks login; any exception is only passed to XLog.d
        /// and leaves loginSuccess unchanged.
        /// </summary>
        public void CheckLogin() {
            XLog.d("Check Login");
            try {
                IApiService api = router.api;
                if (!api.isPrepared()) {
                    api.Prepare();
                }
                api.checkLogin(null);
                loginSuccess = true;
            }
            catch (Exception x) {
                XLog.d("Exception" + x);
            }
        }

        public void CheckLoginFinish() {
            // After the login dialog closes, its outcome is read back from context.SuccessFlag.
            context.SuccessFlag = loginSuccess;
            if (!loginSuccess) {
                LoginViewModel login = new LoginViewModel(context);
                login.Open();
                loginSuccess = context.SuccessFlag;
            }

            if (loginSuccess) {
                // The progress dialog opens in its own finish step, so it exists before
                // GetWanInfoFinish or DoNext closes it.
                Do(() => { }, () => OpenRouterInfoProgressDialog());
                Do(() => GetWanInfo(), () => GetWanInfoFinish());
            }
            else {
                BtnNextPressed = false;
                NextCommand.RaiseCanExecuteChanged();
            }
        }



        public void GetWanInfo() {
            try {
                // Cleared first so a retry after re-login is judged only on its own outcome.
                error = "";
                IApiService api = router.api;
                ret = api.getWanInfo();
            }
            catch (UserNotValid) {
                needShowLoginDialog = true;
            }
            catch (PasswordNotValid) {
                needShowLoginDialog = true;
            }
            catch (Exception x) {
                error = x.Message;
            }
        }
        public void GetWanInfoFinish() {
            if (needShowLoginDialog) {
                needShowLoginDialog = false;
                progressdlg.Close();
                context.SuccessFlag = false;
                LoginViewModel login = new LoginViewModel(context);
                login.Open();
                // ログインし直せたら WAN 情報を取得し直す。キャンセルならこのページに留まる。
                if (context.SuccessFlag) {
                    Do(() => { }, () => OpenRouterInfoProgressDialog());
                    Do(() => GetWanInfo(), () => GetWanInfoFinish());
                    return;
                }
                BtnNextPressed = false;
                NextCommand.RaiseCanExecuteChanged();
                return;
            }
            BtnNextPressed = false;
            NextCommand.RaiseCanExecuteChanged();
            // An empty error means the fetch worked, so the result becomes the router's detail and
            // DoNext routes by it; any message leads to an error popup and the splash page.
            if (StringUtil.IsEmpty(error)) {
                router.detail = ret;
                DoNext();
                return;
            }
            if (StringUtil.IsEmpty(error) == false) {
                progressdlg.Close();
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, "エラーが発生しました。");
                popup.Open();
                context.next(PageType.Splash);
                return;
            }
        }

        public void DoNext() {

            progressdlg.Close();

            // Example: a DHCP result sets the footer's next page to Easy_WanDHCP; an unlisted type
            // keeps the footer's existing next page.
            switch (router.detail.type) {
                case WanType.PPPOE:
                    resource.Footer.NextPage = PageType.Easy_WanPPPoE;
                    break;
                case WanType.DHCP:
                    resource.Footer.NextPage = PageType.Easy_WanDHCP;
                    break;
                case WanType.STATIC:
                    resource.Footer.NextPage = PageType.Easy_WanStatic;
                    break;
                default:
                    break;
            }
            base.Next();
        }

        private void OpenRouterInfoProgressDialog() {
            progressdlg = new ProgressViewModel(context, "ルーター情報取得中");
            progressdlg.Open();
        }
    }
}
