/*
 * Runs a small login dialog. The User and Password setters validate every change into the shared
 * error map. The right button runs CheckLogin and then CheckLoginFinish through Do, and the result
 * is written to context.SuccessFlag. Credential exceptions become field errors and keep the dialog
 * open. Network and other failures show a popup, close the dialog and go to the splash page.
 */
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileRa.ViewModels.KidsTimer2
{
    public class LoginViewModel : ViewModelBase
    {
        private Router router;

        private string _User;
        private bool loginSuccess;
        private string error;
        private string _Password;


        public LoginViewModel(Context context)
        {
            this.context = context;
            resource = R.get(this);
            // An active session's router is preferred over the context's own router.
            router = context.session != null ? context.session.router : context.router;

            Initialize();
        }

        public void Initialize()
        {
            // The fields start null, so assigning empty strings goes through the setters and runs
            // validation on both fields as soon as the dialog opens.
            User = "";
            Password = "";
        }

        public void Open()
        {
            if (context == null) return;
            context.ShowDialog(this, DialogType.SMALL);
        }

        public override void Close()
        {
            if (context == null) return;
            context.CloseDialog();
        }

        public string User
        {
            get { return _User; }
            set
            {
                if (_User == value) return;
                _User = value;
                RaisePropertyChanged("User");
                setError("User", Validations.checkUserAndPass(value, "ユーザー名"));
            }
        }

        public override void RightButton()
        {
            Do(CheckLogin, CheckLoginFinish);
        }
        public void CheckLogin()
        {
            try
            {
                IApiService service = router.api;
                // Prepare is called only when the service reports that it is not prepared yet.
                if (!service.isPrepared()) service.Prepare();
                Account account = new Account { user = _User, pass = _Password };
                service.checkLogin(account);
                // Reached only when checkLogin returns without throwing.
                loginSuccess = true;
            }
            catch (UserNotValid e)
            {
                XLog.d("UserNotValid" + e);
                // The message is shown under the field and error stays empty, so CheckLoginFinish
                // leaves the dialog open for another try.
                setError("User", e.Message);
            }
            catch (PasswordNotValid e)
            {
                XLog.d("PasswordNotValid" + e);
                setError("Password", e.Message);
            }
            catch (WiFiCannnotUse e)
            {
                XLog.d("WiFiCannnotUse" + e);
                error = "有効なネットワークがありません。";
            }
            catch (ApiServerCannotConnected e)
            {
                XLog.d("ApiServerCannotConnected" + e);
                error = "ルーターに接続できません。";
            }
            catch (Exception e)
            {
                XLog.d("Exception" + e);
                error = "エラーが発生しました。";
            }
        }

        public void CheckLoginFinish()
        {
            if (!StringUtil.IsNullOrEmpty(error))
            {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                popup.Open();

                Close();
                context.next(PageType.Splash);
            }
            // Reports the outcome to the caller through the context; the dialog is closed here
            // only after a successful login.
            context.SuccessFlag = loginSuccess;
            if (loginSuccess) Close();
        }

        public string Password
        {
            get { return _Password; }
            set
            {
                if (_Password == value) return;
                _Password = value;
                RaisePropertyChanged("Password");
                setError("Password", Validations.checkUserAndPass(value, "パスワード"));
            }
        }

        public string _InputError;
        public string InputError
        {
            get
            {
                // Each read also refreshes the right button's enabled state, then joins the
                // non-empty field messages with CRLF, or returns an empty string when there are
                // none.
                RightButtonCommand.RaiseCanExecuteChanged();
                List<string> messages = (
                    from msg
                        in _errors
                    where !StringUtil.IsEmpty(msg.Value)
                    select msg.Value
                    ).ToList();
                if (messages.IsEmpty()) return "";
                return string.Join("\r\n", messages);
            }
        }
    }
}
