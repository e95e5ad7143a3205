/*
 * Shared logic for pages that edit a router account. On construction it loads User and Password
 * from session.temp.account, or from the router's stored account when temp has none. Every change
 * to either field is checked by Validations.checkUserAndPass, and the message is stored in the
 * base error table, which drives CanNext and InputError. Save writes the current values back into
 * temp as a new Account.
 */
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels.Validation;
using System;
using System.Linq;

namespace MileRa.ViewModels.Setup {
    public class AccountViewModelBase:ViewModelBase{

        private string _User;
        private string _Password;

        Apis.ApiValues.Router router;
        Apis.ApiValues.RouterDetail temp;

        public AccountViewModelBase(Context context) {
            this.context = context;
            router = this.context.session.router;
            temp = this.context.session.temp;
            Initialize();
        }

        /// <summary>
        /// Nothing is loaded when router, its detail or temp is null, which leaves both fields
        /// null.
        /// </summary>
        public void Initialize() {
            if (router == null) {
                return;
            }
            if (router.detail == null) {
                return;
            }
            if (temp == null) {
                return;
            }
            SetAccount(router, temp);
        }
        public override bool Save() {
            SaveAccount(temp);
            return true;
        }
        public string User {
            get { return _User; }
            // Validation runs only when the value changes, so loading null into a field that is
            // already null records no error entry.
            set { if (_User == value) return; _User = value; RaisePropertyChanged("User");
                UserPassCheck(value,"ユーザー名","User");
            }
        }
        private void UserPassCheck(String value,String title,String name) {
            setError(name, Validations.checkUserAndPass(value, title));
        }
        public string Password {
            get { return _Password; }
            set {
                if (_Password == value) return;
                _Password = value;
                RaisePropertyChanged("Password");
                UserPassCheck(value,"パスワード","Password");
            }
        }
        private void SetAccount(Apis.ApiValues.Router router,RouterDetail temp) {
            var account = temp.account;
            if (account == null) {
                account = router.detail.account;
            }
            User = account.user;
            Password = account.pass;
        }
        private void SaveAccount(RouterDetail temp) {
            var account = new Apis.ApiValues.Account() {
                user = User, pass = Password
            };
            this.temp.account = account;
        }

        #region 入力チェック

        public string _InputError;
        public string InputError {
            get {
                // Reading this re-evaluates NextCommand, and setError raises InputError changes,
                // so every validation result also refreshes the Next button. Messages are joined
                // with CRLF; for example, two errors give two lines.
                NextCommand.RaiseCanExecuteChanged();
                var list =  _errors.Where(a => !a.Value.IsEmpty()).Select(a => a.Value).ToList();
                if (!list.IsEmpty()) {
                    return String.Join("\r\n",list);
                } else {
                    return "";
                }
            }
        }
        #endregion
    }
}
