/*
 * Lets the user pick the operating mode for the device found earlier in the classic setup: router,
 * access point, converter or repeater. Initialize sets the back page from the page last shown,
 * takes the router from the session and enables only the modes the router lists as selectable.
 * Each mode command stores the choice in session.temp.mode and opens a progress dialog. It then
 * hands CheckLogin and CheckLoginFinish to Do. After a successful login, router and AP modes read
 * WAN info and converter and repeater modes scan for access points. DoNext then picks the footer's
 * next page and navigates. The error and needShowLoginDialog fields carry each work step's result
 * to its finishing step.
 */
using System;
using Livet.Commands;

using MileRa.Apis;
using MileRa.Utility;
using MileRa.ViewModels.Setup;
using MileRa.Views;
using MileRa.ViewModels.KidsTimer2;

namespace MileRa.ViewModels.ClassicSetup
{
    public class SelectRouterModeViewModel : ViewModelBase
    {
        /// <summary>
        /// Taken from the session in Initialize. GetWanInfo stores the read detail on it, and
        /// DoNext reads that detail to choose the WAN page.
        /// </summary>
        private ApiValues.Router router;
        private Context.Session session;

        /// <summary>
        /// The progress dialog opened most recently; each Open...ProgressDialog call replaces it,
        /// and CheckLoginFinish and DoNext close it.
        /// </summary>
        private ProgressViewModel dlg;

        /// <summary>
        /// Cast from router.api in Initialize; it stays null when the session has no router.
        /// </summary>
        private ApiService api;

        public SelectRouterModeViewModel(Context context)
        {
            this.context = context;
            this.resource = R.get(this);
            this.session = context.session;

            Initialize();
        }

        public void Initialize()
        {
            // The previous page decides the back link. When coming from router selection, the
            // router picked there is first copied into the session.
            var last = context.last;
            if ( last == PageType.Top_SelectRouter )
            {
                this.resource.Footer.PrevPage = PageType.Top_SelectRouter;
                session.router = context.router;
            }
            else if(last == PageType.Classic_RouterSearchFinish)
            {
                // A missing session shows a warning popup and jumps back to router selection
                // before any mode is enabled.
                if ( session == null )
                {
                    XLog.i("No available router found...");
                    var popup = new PopupViewModel(this.context, PopupViewModel.Level.WARN, "ルータが見つかりませんでした。");
                    popup.Open();
                    context.next(PageType.Top_SelectRouter);
                    return;
                }

                this.resource.Footer.PrevPage = PageType.Top_SelectSetupMode;
            }

            // With no router, every mode flag stays false and api stays null.
            router = session.router;
            if( router == null )
            {
                return;
            }
            // Flags are only ever set to true here, so modes that are not listed stay disabled,
            // and a duplicate entry just sets the same flag again.
            var modes = router.selectable;
            foreach( var mode in modes )
            {
                switch( mode )
                {
                case ApiValues.Mode.ROUTER:
                    RouterModeIsEnabled = true;
                    break;
                case ApiValues.Mode.AP:
                    ApModeIsEnabled = true;
                    break;
                case ApiValues.Mode.CONVERTER:
                    ConverterModeIsEnabled = true;
                    break;
                case ApiValues.Mode.REPEATER:
                    RepeaterModeIsEnabled = true;
                    break;
                }
            }
            this.api = (ApiService)router.api;
        }

        /// <summary>
        /// Bound to the router-mode choice. Setting the value it already has raises no change
        /// notification; the other three mode flags follow the same pattern.
        /// </summary>
        private bool _RouterModeIsEnabled;
        public bool RouterModeIsEnabled
        {
            get
            {
                return _RouterModeIsEnabled;
            }
            set
            {

                if (_RouterModeIsEnabled == value)
                    return;
                _RouterModeIsEnabled = value;
                RaisePropertyChanged("RouterModeIsEnabled");
            }
        }

        private bool _ApModeIsEnabled;
        public bool ApModeIsEnabled
        {
            get
            {
                return _ApModeIsEnabled;
            }
            set
            {

                if (_ApModeIsEnabled == value)
                    return;
                _ApModeIsEnabled = value;
                RaisePropertyChanged("ApModeIsEnabled");
            }
        }

        private bool _ConverterModeIsEnabled;
        public bool ConverterModeIsEnabled
        {
            get
            {
                return _ConverterModeIsEnabled;
            }
            set
            {

                if (_ConverterModeIsEnabled == value)
                    return;
                _ConverterModeIsEnabled = value;
                RaisePropertyChanged("ConverterModeIsEnabled");
            }
        }

        private bool _RepeaterModeIsEnabled;
        public bool RepeaterModeIsEnabled
        {
            get
            {
                return _RepeaterModeIsEnabled;
            }
            set
            {

                if (_RepeaterModeIsEnabled == value)
                    return;
                _RepeaterModeIsEnabled = value;
                RaisePropertyChanged("RepeaterModeIsEnabled");
            }
        }

        private ViewModelCommand _SetRouterModeCommand;
        public ViewModelCommand SetRouterModeCommand
        {
            get
            {
                if (_SetRouterModeCommand == null)
                    _SetRouterModeCommand = new ViewModelCommand(this.SetRouterMode);

                return _SetRouterModeCommand;
            }
        }

        /// <summary>
        /// The first Do has an empty work step and only opens the router-info progress dialog. The
        /// second Do checks login and ends in CheckLoginFinish.
        /// </summary>
        public void SetRouterMode()
        {
            ChangeMode(ApiValues.Mode.ROUTER);
            Do(() => {}, this.OpenRouterInfoProgressDialog);
            Do(this.CheckLogin, this.CheckLoginFinish);
        }

        private void OpenRouterInfoProgressDialog()
        {
            this.dlg = new ProgressViewModel(context, "ルーター情報取得中");
            this.dlg.Open();
        }

        private void OpenApInfoProgressDialog()
        {
            this.dlg = new ProgressViewModel(context, "アクセスポイント探索中");
            this.dlg.Open();
        }


        private ViewModelCommand _SetApModeCommand;

        public ViewModelCommand SetApModeCommand
        {
            get
            {
                if (_SetApModeCommand == null)
                    _SetApModeCommand = new ViewModelCommand(this.SetApMode);

                return _SetApModeCommand;
            }
        }

        public void SetApMode()
        {
            ChangeMode(ApiValues.Mode.AP);
            Do(() => {}, this.OpenRouterInfoProgressDialog);
            Do(this.CheckLogin, this.CheckLoginFinish);
        }

        private ViewModelCommand _SetConverterModeCommand;

        public ViewModelCommand SetConverterModeCommand
        {
            get
            {
                if (_SetConverterModeCommand == null)
                    _SetConverterModeCommand = new ViewModelCommand(this.SetConverterMode);

                return _SetConverterModeCommand;
            }
        }

        /// <summary>
        /// Converter and repeater modes show the access-point search dialog rather than the
        /// router-info dialog.
        /// </summary>
        public void SetConverterMode()
        {
            ChangeMode(ApiValues.Mode.CONVERTER);
            Do(() => { }, this.OpenApInfoProgressDialog);
            Do(this.CheckLogin, this.CheckLoginFinish);
        }

        private ViewModelCommand _SetRepeaterModeCommand;

        public ViewModelCommand SetRepeaterModeCommand
        {
            get
            {
                if (_SetRepeaterModeCommand == null)
                    _SetRepeaterModeCommand = new ViewModelCommand(this.SetRepeaterMode);

                return _SetRepeaterModeCommand;
            }
        }

        public void SetRepeaterMode()
        {
            ChangeMode(ApiValues.Mode.REPEATER);
            Do(() => { }, this.OpenApInfoProgressDialog);
            Do(this.CheckLogin, this.CheckLoginFinish);
        }


        /// <summary>
        /// Writes the chosen mode into session.temp. DoNext, CheckLoginFinish and later pages such
        /// as the access point page read it from there.
        /// </summary>
        private void ChangeMode(ApiValues.Mode mode)
        {
            if (session.temp.mode != mode)
            {
                session.temp.mode = mode;
            }
        }

        /// <summary>
        /// An empty value means the last work step succeeded; each step resets it before running,
        /// and the finishing steps test it.
        /// </summary>
        private string error = "";

        /// <summary>
        /// Set when the login check rejects the user or password, so CheckLoginFinish opens the
        /// login dialog instead of reporting an error.
        /// </summary>
        private bool needShowLoginDialog;
        /// <summary>
        /// Prepares the API only if it is not already prepared, then calls checkLogin with null.
        /// SuccessFlag turns true only when checkLogin returns normally. A user or password
        /// rejection flags the login dialog, and any other exception stores its message in error
        /// and is logged.
        /// </summary>
        private void CheckLogin()
        {
            XLog.d("checkLogin");
            context.SuccessFlag = false;
            error = "";
            needShowLoginDialog = false;
            try
            {
                if (!api.isPrepared())
                {
                    api.Prepare();
                }
                api.checkLogin(null);
                context.SuccessFlag = true;
            }
            catch (UserNotValid)
            {
                needShowLoginDialog = true;
            }
            catch (PasswordNotValid)
            {
                needShowLoginDialog = true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                XLog.e("", ex);
            }
        }

        /// <summary>
        /// An error shows a popup and returns to the splash page. A login rejection opens the login
        /// dialog, and because SuccessFlag is still false in that case, no next step starts from
        /// here. On success, the mode's next step runs behind a fresh progress dialog.
        /// </summary>
        private void CheckLoginFinish()
        {
            XLog.d("CheckLoginFinish():" + context.SuccessFlag);
            if ( this.dlg != null )
            {
                this.dlg.Close();
            }

            if (StringUtil.IsEmpty(error))
            {
                if (needShowLoginDialog)
                {
                    var login = new LoginViewModel(context);
                    login.Open();
                }
                if (context.SuccessFlag)
                {
                    // Router and AP modes read WAN info, converter and repeater modes scan for
                    // access points, and any other mode starts nothing.
                    switch (session.temp.mode)
                    {
                        case ApiValues.Mode.ROUTER:
                            Do(()=>{}, this.OpenRouterInfoProgressDialog);
                            Do(this.GetWanInfo, this.DoNext);
                            break;
                        case ApiValues.Mode.AP:
                            Do(()=>{}, this.OpenRouterInfoProgressDialog);
                            Do(this.GetWanInfo, this.DoNext);
                            break;
                        case ApiValues.Mode.CONVERTER:
                            Do(()=>{}, this.OpenApInfoProgressDialog);
                            Do(this.SearchAp, this.DoNext);
                            break;
                        case ApiValues.Mode.REPEATER:
                            Do(()=>{}, this.OpenApInfoProgressDialog);
                            Do(this.SearchAp, this.DoNext);
                            break;
                    }
                }
            }
            else
            {
                var popup = new PopupViewModel(this.context, PopupViewModel.Level.ERROR, "エラーが発生しました。");
                popup.Open();
                this.context.next(PageType.Splash);
            }
        }

        /// <summary>
        /// The WAN detail from the last successful GetWanInfo; the same object is stored on
        /// router.detail.
        /// </summary>
        ApiValues.RouterDetail ret;

        /// <summary>
        /// router.detail is replaced only when the read succeeds. On failure the exception message
        /// goes into error, and DoNext reports it.
        /// </summary>
        private void GetWanInfo()
        {
            error = "";
            try
            {
                if (!api.isPrepared())
                {
                    api.Prepare();
                }
                ret = api.getWanInfo();
                router.detail = ret;
            }
            catch (Exception e)
            {
                this.error = e.Message;
            }
        }

        /// <summary>
        /// Starts a scan and stores the resulting list on context.apList. On failure the exception
        /// is logged and its message is left in error for DoNext.
        /// </summary>
        private void SearchAp()
        {
            error = "";
            try
            {
                if (!api.isPrepared())
                {
                    api.Prepare();
                }

                api.startScan();
                context.apList = api.getApList();
            }
            catch (Exception e)
            {
                error = e.Message;
                XLog.e("" + e);
            }
        }

        /// <summary>
        /// Picks the next page by mode; router mode follows the WAN type read from the device.
        /// A failed WAN read or scan shows a popup and returns to the splash page. Router mode
        /// with no detail stays on this page, and an unlisted WAN type leaves NextPage as it was.
        /// </summary>
        public void DoNext()
        {
            // Closes the dialog that was opened before GetWanInfo or SearchAp.
            this.dlg.Close();
            if (!StringUtil.IsEmpty(error))
            {
                new PopupViewModel(this.context, PopupViewModel.Level.ERROR, "エラーが発生しました。").Open();
                this.context.next(PageType.Splash);
                return;
            }
            if (router == null)
            {
                return;
            }

            // AP mode always goes to the access point page whatever the WAN type, and converter
            // and repeater modes share the AP selection page.
            switch (session.temp.mode)
            {
            case ApiValues.Mode.ROUTER:
                if (router.detail == null)
                {
                    return;
                }

                switch (router.detail.type)
                {
                case ApiValues.WanType.PPPOE:
                    this.resource.Footer.NextPage = PageType.Classic_WanPPPoE;
                    break;
                case ApiValues.WanType.DHCP:
                    this.resource.Footer.NextPage = PageType.Classic_WanDHCP;
                    break;
                case ApiValues.WanType.STATIC:
                    this.resource.Footer.NextPage = PageType.Classic_WanStatic;
                    break;
                }

                break;
            case ApiValues.Mode.AP:
                this.resource.Footer.NextPage = PageType.Classic_AccessPoint;
                break;
            case ApiValues.Mode.CONVERTER:
            case ApiValues.Mode.REPEATER:
                this.resource.Footer.NextPage = PageType.Classic_SelectAP;
                break;
            }

            base.Next();
        }
    }
}
