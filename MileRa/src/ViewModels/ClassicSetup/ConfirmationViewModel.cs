/*
 * Classic-setup confirmation page. setAP, setRow20 and setRow5 are bindable values that raise a
 * change notification only when the value actually changes. In any mode other than router,
 * SetWanType sets them to Hidden and zero and skips the base. In router mode it sets the rows to
 * 20 and 5 before the base fills the WAN details. Next sends the user to the upload page when a
 * router is known, and otherwise shows an error popup and goes to the splash page.
 */
using MileRa.Apis;
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class ConfirmationViewModel : ConfirmationViewModelBase
    {
        private string _setAP = "Visible";
        public string setAP
        {
            get
            {
                return _setAP;
            }
            set
            {
                if (_setAP == value)
                    return;
                _setAP = value;
                RaisePropertyChanged("setAP");
            }
        }

        private int _setRow20;
        public int setRow20
        {
            get
            {
                return _setRow20;
            }
            set
            {
                if (_setRow20 == value)
                    return;
                _setRow20 = value;
                RaisePropertyChanged("setRow20");
            }
        }

        private int _setRow5;
        public int setRow5
        {
            get
            {
                return _setRow5;
            }
            set
            {
                if (_setRow5 == value)
                    return;
                _setRow5 = value;
                RaisePropertyChanged("setRow5");
            }
        }

        public ConfirmationViewModel(Context context)
            : base(context)
        {
            this.resource = R.get(this);
        }

        public override void SetWanType()
        {
            // In non-router modes setNotPPPoE is also hidden and base.SetWanType is never called.
            if (this.mode != ApiValues.Mode.ROUTER )
            {
                this.setAP = "Hidden";
                this.setRow20 = 0;
                this.setRow5 = 0;
                this.setNotPPPoE = "Hidden";
                return;
            }

            this.setRow20 = 20;
            this.setRow5 = 5;

            base.SetWanType();
        }

        public override void Next()
        {
            // context.router takes precedence; the session's router is only used when context has
            // none.
            ApiValues.Router r = (context.router != null) ? context.router : context.session.router;
            if (r == null)
            {
                var dlg = new PopupViewModel(this.context, PopupViewModel.Level.ERROR, "接続先ルーター情報がありません。");
                dlg.Open();
                context.next(PageType.Splash);
                return;
            }

            // A router whose API reports version 1 goes straight to the upload page.
            if (r != null && r.api.apiVersion() == 1)
            {
                context.next(PageType.Classic_Upload);
                return;
            }

            IWiFiService wifi = context.wifi;
            if ((r != null) || (wifi != null && context.wifi.connected(wifi.getSetupSSID())))
            {
                context.next(PageType.Classic_Upload);
                return;
            }
            base.Next();
        }
    }
}
