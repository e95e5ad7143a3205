/*
 * Loads and checks PPPoE credentials and writes them back to the pending settings. Initialize
 * blanks both fields. Then, when router detail exists, it builds the instruction message and fills
 * the fields. Each setter validates its value and records any error. InputError joins those errors
 * for display and refreshes the Next command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileRa.ViewModels.Validation;
using MileRa.Utility;
using static MileRa.Apis.ApiValues;

namespace MileRa.ViewModels.Setup
{
    /// <summary>
    /// PPPoE credentials page. Values come from temp, otherwise from the router. Save writes them
    /// into temp and sets mode ROUTER and type PPPOE.
    /// </summary>
    public class WanPPPoEViewModelBase : ViewModelBase
    {
        public WanPPPoEViewModelBase(Context context)
        {
            this.context = context;

            Initialize();
        }

        public void Initialize()
        {
            // Blanking runs before the null checks. Even without router detail, both fields start
            // as "" and are validated as empty, because the fields change from null to "".
            User = "";
            Password = "";

            if (context.session.router == null) return;
            if (context.session.router.detail == null) return;

            // setMsg reads the router detail, so it must stay after the null checks.
            setMsg();

            RouterDetail router = context.session.router.detail;
            RouterDetail temp = context.session.temp;

            SetPPPoE(router, temp);
        }


        private String _Msg;

        public String Msg
        {
            get { return _Msg; }
            set
            {
                if (_Msg == value) return;

                _Msg = value;
                RaisePropertyChanged("Msg");
            }
        }

        private void setMsg( )
        {
            String lineTypeNote = "";
            // The note line is added only when the router currently reports a PPPoE line.
            if (context.session.router.detail.type == WanType.PPPOE)
            {
                lineTypeNote = "お使いの回線はPPPoE回線です。\n";
            }

            // {0} receives the note, or "", ahead of the fixed instructions.
            Msg = String.Format("{0}ご契約のプロバイダ様から提供されている，\n認証ID(ユーザー名)・認証パスワード(パスワード)を入力し、『次へ』をクリックしてください。\nユーザー名は\"@\"以降も必ず入力する必要があります。\nPPPoEのユーザー名及びパスワードは、半角「0～9、a～z、A～Z、_、-、@、:、;、*、#、%、/、.、\" \"、+、!、=」以外は入力できません。", lineTypeNote);
        }

        private String _User;

        public String User
        {
            // A null field reads as "", so Save never stores null credentials.
            get { return _User ?? ""; }
            set
            {
                if (_User == value) return;
                _User = value;
                RaisePropertyChanged("User");
                // Validation runs only when the value changes. A null from the router is validated
                // as null, while User still reads as "".
                setError("User", Validations.checkPPPoEUser(value));
            }
        }

        private String _Password;

        public String Password
        {
            get { return _Password ?? ""; }
            set
            {
                if (_Password == value) return;
                _Password = value;
                RaisePropertyChanged("Password");
                setError("Password", Validations.checkPPPoEPassword(value));
            }
        }

        public override bool Save()
        {
            RouterDetail temp = context.session.temp;

            SavePPPoE(temp);

            return true;
        }


        /// <summary>
        /// Replaces any earlier temp.pppoe with a new object built from the getters, so blank
        /// fields are saved as "".
        /// </summary>
        private void SavePPPoE(RouterDetail temp)
        {
            temp.mode = Mode.ROUTER;
            temp.type = WanType.PPPOE;
            temp.pppoe = new PPPoE
            {
                user = User,
                pass = Password
            };

        }

        private void SetPPPoE(RouterDetail router, RouterDetail temp)
        {
            PPPoE a = temp.pppoe;
            // temp's PPPoE object is used even if its fields are null. The router's credentials
            // are used only when temp has no PPPoE object.
            if (a == null)
            {
                a = router.pppoe;
            }

            if (a != null)
            {
                User = a.user;
                Password = a.pass;
            }
        }


        public String _InputError;

        public String InputError
        {
            get
            {
                // Reading the errors also refreshes NextCommand, so each read decides again
                // whether Next is allowed.
                NextCommand.RaiseCanExecuteChanged();

                IList<String> _results = _errors.Where(a => !StringUtil.IsEmpty(a.Value)).Select(a => a.Value).ToList();
                if (!_results.IsEmpty())
                {
                    return String.Join("\r\n", _results);
                }

                return "";
            }
        }

    }
}
