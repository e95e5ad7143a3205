/*
 * Confirmation dialog for logging out. RightButton runs DoLogout and LogoutFinish through Do, and
 * the loginSuccess field carries the outcome from the first to the second.
 */
using System;
using MileRa.Apis;
using MileRa.Utility;
using static MileRa.Apis.ApiValues;

namespace MileRa.ViewModels.KidsTimer2
{
    public class LogoutViewModel : ViewModelBase
    {
        private Router router;

        public LogoutViewModel(Context context)
        {
            this.context = context;
            this.resource = R.get(this);

            this.router = context.router;
        }

        /// <summary>
        /// Shows this dialog in the SMALL size. Open and Close both return quietly without a
        /// context.
        /// </summary>
        public void Open()
        {
            if (context == null)
            {
                return;
            }
            context.ShowDialog(this, DialogType.SMALL);
        }
        public override void Close()
        {
            if (context == null)
            {
                return;
            }
            context.CloseDialog();
        }

        private bool loginSuccess;
        public override void RightButton()
        {
            Do(() =>
            {
                DoLogout();
            },
                     () =>
                     {
                         LogoutFinish();
                     });
        }

        /// <summary>
        /// Calls checkLogin with an empty user and password. loginSuccess becomes true only if that
        /// call returns normally; any exception is only logged.
        /// </summary>
        public void DoLogout()
        {
            try
            {
                IApiService apiService = router.api;

                Account account = new Account()
                {
                    user = "",
                    pass = ""
                };
                apiService.checkLogin(account);

                loginSuccess = true;   
            }
            catch (Exception ex)
            {
                XLog.d("Exception" + ex);
            }
        }

        /// <summary>
        /// Only when the empty-credential check threw does it go to the top menu and close;
        /// otherwise the dialog stays open. loginSuccess is never reset, so after one normal
        /// return, later clicks do nothing.
        /// </summary>
        public void LogoutFinish()
        {
            if (!loginSuccess)
            {
                context.next(PageType.Top_TopMenu);
                Close();
            }
        }
    }
}
