/*
 * Main menu. The constructor snapshots context.router, sets KidsTimerIsEnable from it, and only
 * then calls context.SessionClear. Each menu item pairs a command with a Can predicate that reads
 * context.router or the diagnose error file. Setup goes to Top_SelectSetupMode. Kids timer opens a
 * login dialog first. Detail opens the router's web page. Diagnose is enabled only while the error
 * file has text. QR goes to the QR menu.
 */
using System;

using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using Livet.Commands;
using System.Diagnostics;
using MileRa.ViewModels.KidsTimer2;

namespace MileRa.ViewModels.Top
{
    public class TopMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only by Initialize. The Can predicates read context.router directly, so they follow
        /// later changes to it.
        /// </summary>
        private Router router;

        public TopMenuViewModel(Context context)
        {
            this.context = context;
            this.resource = R.get(this);

            router = context.router;
            Initialize();
            // Runs after Initialize, so the snapshot and flag are taken before the session is
            // cleared.
            context.SessionClear();
        }

        public void Initialize()
        {
            // The kids timer is turned off for a router in AP or CONVERTER mode. KidsTimerIsEnable
            // is text, only "True" or "False", for binding.
            if (router != null && (router.current == Mode.AP || router.current == Mode.CONVERTER))
            {
                KidsTimerIsEnable = "False";
            }
            else
            {
                KidsTimerIsEnable = "True";
            }
        }

        #region LorvoRoSetupCommand

        private ViewModelCommand _LorvoRoSetupCommand;

        public ViewModelCommand LorvoRoSetupCommand
        {
            get
            {
                if (_LorvoRoSetupCommand == null)
                    _LorvoRoSetupCommand = new ViewModelCommand(LorvoRoSetup, CanLorvoRoSetup);
                return _LorvoRoSetupCommand;
            }
        }

        public bool CanLorvoRoSetup()
        {
            // The setup item is always enabled.
            return true;
        }

        public void LorvoRoSetup()
        {
            context.next(PageType.Top_SelectSetupMode);
        }
        #endregion

        #region KidstimerCommand

        private ViewModelCommand _KidstimerCommand;

        public ViewModelCommand KidstimerCommand
        {
            get
            {
                if (_KidstimerCommand == null)
                    _KidstimerCommand = new ViewModelCommand(Kidstimer, CanKidstimer);
                return _KidstimerCommand;
            }
        }

        /// <summary>
        /// Allowed only in ROUTER or REPEATER mode, and never with no router selected.
        /// </summary>
        public bool CanKidstimer()
        {
            if (context.router == null)
                return false;

            if (context.router.current == Mode.ROUTER)
                return true;
            else if (context.router.current == Mode.REPEATER)
                return true;
            else
                return false;
        }

        public void Kidstimer()
        {

            // Resetting the flag first keeps a true value from an earlier login from navigating.
            // The check right after Open relies on the dialog having set the flag by the time Open
            // returns.
            context.SuccessFlag = false;
            LoginViewModel login = new LoginViewModel(this.context);
            login.Open();

            if (context.SuccessFlag)
                context.next(PageType.KidsTimer2_DeviceList);
        }
        #endregion

        #region DetailCommand

        private ViewModelCommand _DetailCommand;

        public ViewModelCommand DetailCommand
        {
            get
            {
                if (_DetailCommand == null)
                    _DetailCommand = new ViewModelCommand(Detail, CanDetail);
                return _DetailCommand;
            }
        }

        public bool CanDetail()
        {
            // Detail builds its URL from context.router.ip, so it is disabled when no router is
            // selected.
            return !(context.router == null);
        }

        public void Detail()
        {
            Process.Start("http://" + context.router.ip + "/");
        }
        #endregion

        #region DiagnoseCommand

        private ViewModelCommand _DiagnoseCommand;

        public ViewModelCommand DiagnoseCommand
        {
            get
            {
                if (_DiagnoseCommand == null)
                    _DiagnoseCommand = new ViewModelCommand(Diagnose, CanDiagnose);
                return _DiagnoseCommand;
            }
        }

        public bool CanDiagnose()
        {
            // The whole file is read on every query. A missing or unreadable file, or empty text,
            // gives false, so the item is enabled only while the file has text.
            string errorPath = PathUtil.CombineApplicationPath(ApiValues.DiagnoseErrorFile);

            try
            {
                string errorText = System.IO.File.ReadAllText(errorPath);
                if (StringUtil.IsEmpty(errorText))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Diagnose()
        {
            context.next(PageType.Top_Diagnose);
        }
        #endregion

        #region QRcode

        private ViewModelCommand _QRcodeCommand;

        public ViewModelCommand QRcodeCommand
        {
            get
            {
                if (_QRcodeCommand == null)
                    _QRcodeCommand = new ViewModelCommand(QRcode, CanQRcode);
                return _QRcodeCommand;
            }
        }

        public bool CanQRcode()
        {
            // Disabled with no router or in AP mode. Every other mode, CONVERTER included, is
            // allowed.
            if (context.router == null)
                return false;
            else if (context.router.current == Mode.AP)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void QRcode()
        {
            // Only reachable when CanQRcode allowed it.
            context.next(PageType.QRLink_SsidMenu);
        }
        #endregion

        #region KidsTimerIsEnable
        /// <summary>
        /// Holds the text "True" or "False", not a bool, and raises a change notification only when
        /// the text changes.
        /// </summary>
        private string _KidsTimerIsEnable;
        /// <summary>
        /// KidsTimerIsEnable
        /// </summary>
        public string KidsTimerIsEnable
        {
            get
            { return _KidsTimerIsEnable; }
            set
            {
                if (_KidsTimerIsEnable == value)
                    return;
                _KidsTimerIsEnable = value;
                RaisePropertyChanged("KidsTimerIsEnable");
            }
        }

        #endregion
    }
}
