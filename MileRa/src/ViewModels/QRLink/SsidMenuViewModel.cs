/*
 * Menu for choosing between the QR code and SSID pages. Either choice first requires a login, then
 * fetches WAN information into router.detail and moves to the chosen page. Page records the chosen
 * name and starts QRcodeSSID, which opens the login dialog. If the login succeeds, it queues two
 * Do calls: one opens a progress dialog, the other runs GetWanInfo and GetWanInfoFinish. Results
 * pass between those two methods through the ret, error and needShowLoginDialog fields.
 */
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.Apis;
using MileRa.ViewModels.KidsTimer2;
using MileRa.ViewModels.Validation;
using System;
using System.Windows;
using Livet.Commands;

namespace MileRa.ViewModels.QRLink
{
    public class SsidMenuViewModel : ViewModelBase
    {
        private Router router;
        /// <summary>
        /// Set by GetWanInfo when the credentials are rejected, and cleared by GetWanInfoFinish
        /// before the login dialog reopens.
        /// </summary>
        private bool needShowLoginDialog = false;
        
        private ProgressViewModel progressdlg;
       
        private RouterDetail ret;
        string error = "";

        public SsidMenuViewModel(Context context)
        {
            this.context = context;
            this.router = context.router;
            this.resource = R.get(this);
        }

        #region PageCommand
        private ListenerCommand<string> _PageCommand;

        public ListenerCommand<string> PageCommand
        {
            get
            {
                if (_PageCommand == null)
                {
                    _PageCommand = new ListenerCommand<string>(Page);
                }
                return _PageCommand;
            }
        }

        /// <summary>
        /// Compared with "QRcode" and "SSID" only after the fetch; any other name still fetches
        /// data but changes no page.
        /// </summary>
        private string nextPage;

        public void Page(string nextPageName)
        {
            nextPage = nextPageName;
            
            QRcodeSSID();
        }
        #endregion
        
        #region QRcode/SSID共通
        public void QRcodeSSID()
        {
            // Cleared first so a SuccessFlag left over from an earlier dialog cannot start the
            // fetch without this login.
            context.SuccessFlag = false;

            LoginViewModel vm = new LoginViewModel(context);
            vm.Open();

            if (!context.SuccessFlag)
            {
                return;
            }
            
            // The empty work step lets the progress dialog open through Do ahead of the fetch.
            // GetWanInfoFinish closes progressdlg and relies on it having been opened first.
            Do(() =>
            {
            }
            , () =>
            {
                OpenRouterInfoProgressDialog();
            });

            Do(() =>
            {
                GetWanInfo();
            }
            , () =>
            {
                GetWanInfoFinish();
            });
        }

        #region progress
        private void OpenRouterInfoProgressDialog()
        {
            progressdlg
                = new ProgressViewModel(context, "ルーター情報取得中");
            progressdlg.Open();
        }
        #endregion

        #region wanInfoAPI
        public void GetWanInfo()
        {
            try
            {
                // Cleared on each fetch so a retry after a new login is not judged by the previous
                // failure.
                error="";

                IApiService api = router.api;

                ret = api.getWanInfo();
            }
            catch (UserNotValid)
            {
                // A wrong user or password asks for login again instead of showing the error
                // popup, and the details are fetched again after it.
                needShowLoginDialog = true;
            }
            catch (PasswordNotValid)
            {
                needShowLoginDialog = true;
            }
            catch(Exception e)
            {
                // Only the fact of failure is used; GetWanInfoFinish shows a fixed message instead
                // of this text.
                error = e.Message;
            }
        }

        public void GetWanInfoFinish()
        {
            // Closed before any branch, including the retry path, which opens a new progress
            // dialog.
            progressdlg.Close();

            if (needShowLoginDialog)
            {
                needShowLoginDialog = false;
                context.SuccessFlag = false;
                LoginViewModel vm = new LoginViewModel(context);
                vm.Open();

                // ログインし直せたら WAN 情報を取得し直す。キャンセルならこのページに留まる。
                if (context.SuccessFlag)
                {
                    Do(() => { }, OpenRouterInfoProgressDialog);
                    Do(GetWanInfo, GetWanInfoFinish);
                }
                return;
            }

            if(!StringUtil.IsEmpty(error))
            {
                PopupViewModel p = new PopupViewModel(context, PopupViewModel.Level.ERROR, "ルーターの情報取得に失敗しました。");
                p.Open();
                context.next(PageType.Splash);
                return;
            }

            // Stored only on success. DisplaySSIDViewModel and QRLinkViewModel read router.detail
            // when their pages are built.
            router.detail = ret;

            if (nextPage == "QRcode")
            {
                //QRコード
                context.next(PageType.QRLink_QRLink);
            }
            else if (nextPage == "SSID")
            {
                //SSID
                context.next(PageType.QRLink_DisplaySSID);
            }            
        }
        #endregion
        #endregion

    }
}
