/*
 * Small dialog that moves one device between three modes, enable, free and disable, and sends the
 * choice to the router. Initialize picks the starting mode from the current page. The three button
 * commands then keep at most one flag set. RightButton hands DoChangeManage and ChangeManageFinish
 * to Do. The update writes any failure into error or info, and ChangeManageFinish reads those to
 * choose a popup before closing the dialog.
 */
using MileRa.Apis;
using MileRa.Utility;
using static MileRa.Apis.ApiValues;

using System;
using System.Windows;
using System.Windows.Controls;

using Livet.Commands;

namespace MileRa.ViewModels.KidsTimer2 {
    public class ChangeManageViewModel : ViewModelBase {
        private Router router;
        private Device device;
        /// <summary>
        /// Reset by every DoChangeManage run; error holds text for an error popup and info holds a
        /// warning text, with error checked first.
        /// </summary>
        private string error,info;

        public ChangeManageViewModel(Context context, Device dev) {
            this.context = context;
            device = dev;
            
            resource = R.get(this);

            // Taken from the context once at construction; DoChangeManage later uses its api, so
            // this must be set before RightButton runs.
            router = context.router;
            Initialize();
        }

        /// <summary>
        /// Sets one flag when the current page is one of the three device-list pages; on any other
        /// page all three stay false, and an update then clears removed and turns both timers off,
        /// the same as free.
        /// </summary>
        public void Initialize() {
            PageType p = context.current;
            enable = (p == PageType.KidsTimer2_DeviceList);
            free = (p == PageType.KidsTimer2_DeviceList_unlimited);
            disable = (p == PageType.KidsTimer2_DeviceList_prohibited);
        }

        public void Open() {
            if (context == null) return;
            context.ShowDialog(this, DialogType.SMALL);
        }

        public override void Close() {
            if (context == null) return;
            context.CloseDialog();
        }

        public override void RightButton() {
            Do(DoChangeManage, ChangeManageFinish);
        }

        /// <summary>
        /// Maps the flags onto the device: disable only marks it removed and leaves the timer
        /// settings as they were, while enable or free clear removed and set both timer switches to
        /// the value of enable (true for enable, false for free).
        /// </summary>
        private void DoChangeManage() {
            IApiService api = router.api;
            if (disable)
            {
                device.status.removed = true;
            }
            else
            {
                device.status.removed = false;
                device.recommend.timer.timerEnabled = device.recommend.timer.scheduleEnabled = enable;
            }
            info = "";
            error = "";
            // Specific exceptions are caught before the general one; TimerSelfCannotRegister fills
            // info with its own message, so it ends in a warning, and every other failure fills
            // error with a fixed text.
            try {
                api.updateInfo(device);
            } catch (TimerSelfCannotRegister e) {
                XLog.d("TimerSelfCannotRegister" + e);
                info = e.Message;
            } catch (WiFiCannnotUse e) {
                XLog.d("WiFiCannnotUse" + e);
                error = "有効なネットワークがありません。";
            } catch (ApiServerCannotConnected e) {
                XLog.d("ApiServerCannotConnected" + e);
                error = "ルーターに接続できません。";
            } catch (Exception e) {
                XLog.d("Exception" + e);
                error = "エラーが発生しました。\n接続を確認してください。";
            }
        }

        /// <summary>
        /// An error popup takes precedence over a warning, and at most one popup opens; the dialog
        /// closes in every case, including success with no popup.
        /// </summary>
        private void ChangeManageFinish() {
            if (!StringUtil.IsNullOrEmpty(error)) {
                PopupViewModel vm = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                vm.Open();
            } else if (!StringUtil.IsNullOrEmpty(info)) {
                PopupViewModel vm = new PopupViewModel(context, PopupViewModel.Level.WARN, info);
                vm.Open();
            }
            Close();
        }

        #region revDeviceList
        private ViewModelCommand _btnEnableCommand;
        public ViewModelCommand btnEnableCommand {
            get {
                if (_btnEnableCommand == null) {
                    _btnEnableCommand = new ViewModelCommand(btnEnable);
                }
                return _btnEnableCommand;
            }
        }
        /// <summary>
        /// Each button sets its own flag and clears the other two, so the three act like radio
        /// buttons.
        /// </summary>
        public void btnEnable() {
            enable = true;
            free = disable = false;
        }

        private ViewModelCommand _btnFreeCommand;
        public ViewModelCommand btnFreeCommand {
            get {
                if (_btnFreeCommand == null) {
                    _btnFreeCommand = new ViewModelCommand(btnFree);
                }
                return _btnFreeCommand;
            }
        }
        public void btnFree() {
            free = true;
            enable = disable = false;
        }
        
        private ViewModelCommand _btnDisableCommand;
        public ViewModelCommand btnDisableCommand {
            get {
                if (_btnDisableCommand == null) {
                    _btnDisableCommand = new ViewModelCommand(btnDisable);
                }
                return _btnDisableCommand;
            }
        }
        public void btnDisable() {
            disable = true;
            enable = free = false;
        }

        /// <summary>
        /// Like free and disable, the setter returns early on an equal value, so change
        /// notification fires only on a real change.
        /// </summary>
        private bool _enable;
        public bool enable {
            get { return _enable; }
            set { 
                if (_enable == value) return;
                _enable = value;

                RaisePropertyChanged("enable");
            }
        }

        private bool _free;
        public bool free {
            get { return _free; }
            set { 
                if (_free == value) return;
                _free = value;

                RaisePropertyChanged("free");
            }
        }

        private bool _disable;
        public bool disable {
            get { return _disable; }
            set { 
                if (_disable == value) return;
                _disable = value;

                RaisePropertyChanged("disable");
            }
        }

        #endregion
    }
}
