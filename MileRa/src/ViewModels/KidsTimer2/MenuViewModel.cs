/*
 * Pop-up menu for the filter area. Each command moves to another page or opens a dialog or web
 * page, and commands that change page close the menu afterward. Initialize fills two link
 * properties: RouterUrl from the router address and SytemexSupportUrl from ApiValues. The
 * constructor calls Initialize after storing router, which it needs. Each command is built on the
 * first read of its property and then reused.
 */
using Livet.Commands;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using System.Diagnostics;

namespace MileRa.ViewModels.KidsTimer2
{
    public class MenuViewModel : ViewModelBase
    {
        private Router router;
        public void Initialize()
        {
            // Plain HTTP to whatever router.ip prints as, with no port or path added.
            RouterUrl = "http://" + router.ip.ToString();
            SytemexSupportUrl = ApiValues.SytemexSupportUrl;
        }

        public MenuViewModel(Context context)
        {
            this.context = context;

            // Must be set before Initialize, which reads router.ip.
            this.router = context.router;

            Initialize();
        }


        #region Functions

        /// <summary>
        /// Shows the menu in the MINI dialog size. Open and Close both return quietly without a
        /// context.
        /// </summary>
        public void Open()
        {
            if (context == null)
            {
                return;
            }
            context.ShowDialog(this, DialogType.MINI);
        }
        public override void Close()
        {
            if (context == null)
            {
                return;
            }
            context.CloseDialog();
        }
        #endregion

        /// <summary>
        /// Cached so every read returns the same command object to the binding.
        /// </summary>
        private ViewModelCommand _WebFilterCommand;

        public ViewModelCommand WebFilterCommand
        {
            get
            {
                if (_WebFilterCommand == null)
                {
                    _WebFilterCommand = new ViewModelCommand(WebFilter);
                }
                return _WebFilterCommand;
            }
        }

        /// <summary>
        /// Navigates first and then closes the menu, as AddNewDev does.
        /// </summary>
        public void WebFilter()
        {
            context.next(PageType.KidsTimer2_FilterLicense);
            Close();
        }
        
        private ViewModelCommand _CloseMenuCommand;

        public ViewModelCommand CloseMenuCommand
        {
            get
            {
                if (_CloseMenuCommand == null)
                {
                    _CloseMenuCommand = new ViewModelCommand(CloseMenu);
                }
                return _CloseMenuCommand;
            }
        }

        public void CloseMenu()
        {
            Close();
        }
        
        private ViewModelCommand _AddNewDevCommand;

        public ViewModelCommand AddNewDevCommand
        {
            get
            {
                if (_AddNewDevCommand == null)
                {
                    _AddNewDevCommand = new ViewModelCommand(AddNewDev);
                }
                return _AddNewDevCommand;
            }
        }

        public void AddNewDev()
        {
            context.next(PageType.KidsTimer2_AddDevice);
            Close();
        }
        
        private ViewModelCommand _LogoutCommand;

        public ViewModelCommand LogoutCommand
        {
            get
            {
                if (_LogoutCommand == null)
                {
                    _LogoutCommand = new ViewModelCommand(Logout);
                }
                return _LogoutCommand;
            }
        }

        /// <summary>
        /// Unlike the page commands, this does not close the menu before the logout dialog opens.
        /// </summary>
        public void Logout()
        {
            LogoutViewModel model = new LogoutViewModel(context);
            model.Open();
        }
        
        private ListenerCommand<string> _OpenWebCommand;

        public ListenerCommand<string> OpenWebCommand
        {
            get
            {
                if (_OpenWebCommand == null)
                {
                    _OpenWebCommand = new ListenerCommand<string>(OpenWeb);
                }
                return _OpenWebCommand;
            }
        }

        /// <summary>
        /// The bound string goes to Process.Start, which launches it as a file or URL. An exception
        /// from Process.Start is not caught here.
        /// </summary>
        public void OpenWeb(string parameter)
        {
            Process.Start(parameter);
        }

        #region RouterUrl変更通知プロパティ
        private string _RouterUrl;

        /// <summary>
        /// Raises a change only when the text differs, so repeated Initialize calls with the same
        /// address send no notification.
        /// </summary>
        public string RouterUrl
        {
            get
            { return _RouterUrl; }
            set
            { 
                if (_RouterUrl == value)
                    return;
                _RouterUrl = value;
                RaisePropertyChanged("RouterUrl");
            }
        }
        #endregion

        #region SytemexSupportUrl変更通知プロパティ
        private string _SytemexSupportUrl;

        public string SytemexSupportUrl
        {
            get
            { return _SytemexSupportUrl; }
            set
            { 
                if (_SytemexSupportUrl == value)
                    return;
                _SytemexSupportUrl = value;
                RaisePropertyChanged("SytemexSupportUrl");
            }
        }
        #endregion
    }
}
