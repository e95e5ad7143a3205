using System.Collections.Generic;
using Livet;
using MileRa.Apis;
using MileRa.ViewModels.ClassicSetup;
using MileRa.ViewModels.KidsTimer2;
using MileRa.ViewModels.QRLink;
using MileRa.ViewModels.Top;
using static MileRa.Apis.ApiValues;
using Easy = MileRa.ViewModels.EasySetup;

namespace MileRa.ViewModels
{
    /// <summary>
    /// 画面間で共有する状態と画面遷移。メインウィンドウ (main) が無いときは画面もダイアログも表示しない。
    /// </summary>
    public class Context
    {
        /// <summary>
        /// セットアップ中の状態。router は設定するルーター、temp は送信前の設定。
        /// </summary>
        public class Session
        {
            public Router router { get; set; }
            public RouterDetail temp { get; } = new RouterDetail();
        }

        readonly MainWindowViewModel main;

        public Context(MainWindowViewModel main)
        {
            this.main = main;
            wifi = new WiFiService();
            session = new Session();
        }

        public PageType current { get; set; }
        public PageType last { get; set; }
        public PageType via { get; set; }
        public Router router { get; set; }
        public IWiFiService wifi { get; }
        public Session session { get; private set; }
        public bool SuccessFlag { get; set; }
        public bool isAgreeLicense { get; set; }
        public string dialogMsg { get; set; }
        public List<SSID> apList { get; set; }
        public Device deviceInfo { get; set; }
        public Device deviceInfo_edit { get; set; }

        /// <summary>
        /// 新しいセッションにする。設定するルーターは選択中のルーターから始める。
        /// </summary>
        public void SessionClear()
        {
            session = new Session { router = router };
        }

        /// <summary>
        /// last と current を更新してから、その画面のビューモデルを作って表示する。
        /// ダイアログでだけ開く画面はここでは開かない (呼び出し元が開く)。
        /// </summary>
        public void next(PageType page)
        {
            last = current;
            current = page;
            ViewModelBase vm = create(page);
            if (vm != null) onMain(() => main.CurrentViewModel = vm);
        }

        /// <summary>
        /// メインウィンドウへの操作。ラムダにしておくと、main が無いときはウィンドウの型を読み込まない。
        /// </summary>
        void onMain(System.Action action)
        {
            if (main != null) action();
        }

        ViewModelBase create(PageType page)
        {
            switch (page)
            {
                case PageType.Splash: return new SplashViewModel(this);
                case PageType.Top_License: return new LicenseViewModel(this);
                case PageType.Top_SelectRouter: return new SelectRouterViewModel(this);
                case PageType.Top_SelectSetupMode: return new SelectSetupModeViewModel(this);
                case PageType.Top_TopMenu: return new TopMenuViewModel(this);
                case PageType.Top_Diagnose: return new DiagnoseViewModel(this);
                case PageType.Top_DownLoadSetupGuide: return new DownLoadSetupGuideViewModel(this);

                case PageType.KidsTimer2_AddDevice: return new AddDeviceViewModel(this);
                case PageType.KidsTimer2_DeviceInfo: return new DeviceInfoViewModel(this);
                case PageType.KidsTimer2_DeviceList:
                case PageType.KidsTimer2_DeviceList_unlimited:
                case PageType.KidsTimer2_DeviceList_prohibited: return new DeviceListViewModel(this);
                case PageType.KidsTimer2_History: return new HistoryViewModel(this);
                case PageType.KidsTimer2_Manual_3ds1:
                case PageType.KidsTimer2_Manual_3ds2:
                case PageType.KidsTimer2_Manual_3ds3:
                case PageType.KidsTimer2_Manual_vita1:
                case PageType.KidsTimer2_Manual_vita2:
                case PageType.KidsTimer2_Manual_vita3:
                case PageType.KidsTimer2_Manual_wifi1:
                case PageType.KidsTimer2_Manual_wifi2:
                case PageType.KidsTimer2_Manual_wifi3:
                case PageType.KidsTimer2_Manual_other: return new ManualViewModel(this);
                case PageType.KidsTimer2_Setup: return new SetupViewModel(this);
                case PageType.KidsTimer2_WpsFinish: return new WpsFinishViewModel(this);
                case PageType.KidsTimer2_WpsStart: return new WpsStartViewModel(this);
                case PageType.KidsTimer2_FilterLicense: return new FilterLicenseViewModel(this);

                case PageType.Easy_AccessPoint_Main: return new Easy.AccessPointViewModel(this);
                case PageType.Easy_AccessPoint_Guest: return new Easy.AccessPointGuestViewModel(this);
                case PageType.Easy_Account: return new Easy.AccountViewModel(this);
                case PageType.Easy_AccountDetail: return new Easy.AccountDetailViewModel(this);
                case PageType.Easy_Confirmation: return new Easy.ConfirmationViewModel(this);
                case PageType.Easy_ErrorSupport: return new Easy.ErrorSupportViewModel(this);
                case PageType.Easy_KidsTimer: return new Easy.KidsTimerViewModel(this);
                case PageType.Easy_Prolog: return new Easy.PrologViewModel(this);
                case PageType.Easy_RouterPreSearch: return new Easy.RouterPreSearchViewModel(this);
                case PageType.Easy_RouterSearchFinish: return new Easy.RouterSearchFinishViewModel(this);
                case PageType.Easy_RouterSearch: return new Easy.RouterSearchViewModel(this);
                case PageType.Easy_SelectWanType: return new Easy.SelectWanTypeViewModel(this);
                case PageType.Easy_SetupFinish: return new Easy.SetupFinishViewModel(this);
                case PageType.Easy_SsidDetail: return new Easy.SsidDetailViewModel(this);
                case PageType.Easy_SsidDetail2: return new Easy.SsidDetail2ViewModel(this);
                case PageType.Easy_SsidDetail3: return new Easy.SsidDetail3ViewModel(this);
                case PageType.Easy_Support: return new Easy.SupportViewModel(this);
                case PageType.Easy_UploadError: return new Easy.UploadErrorViewModel(this);
                case PageType.Easy_UploadFinish: return new Easy.UploadFinishViewModel(this);
                case PageType.Easy_UploadReboot: return new Easy.UploadRebootViewModel(this);
                case PageType.Easy_UploadSetupRouterSearch: return new Easy.UploadSetupRouterSearchViewModel(this);
                case PageType.Easy_Upload: return new Easy.UploadViewModel(this);
                case PageType.Easy_WanDHCP: return new Easy.WanDHCPViewModel(this);
                case PageType.Easy_WanPPPoE: return new Easy.WanPPPoEViewModel(this);
                case PageType.Easy_WanStatic: return new Easy.WanStaticViewModel(this);

                case PageType.Classic_AccessPoint: return new AccessPointViewModel(this);
                case PageType.Classic_AccountLanSSID: return new AccountLanSSIDViewModel(this);
                case PageType.Classic_Account: return new AccountViewModel(this);
                case PageType.Classic_Confirmation: return new ConfirmationViewModel(this);
                case PageType.Classic_ConfirmLanSsid: return new ConfirmLanSsidViewModel(this);
                case PageType.Classic_ErrorSupport: return new ErrorSupportViewModel(this);
                case PageType.Classic_LanSsid: return new LanSsidViewModel(this);
                case PageType.Classic_KidsTimer: return new KidsTimerViewModel(this);
                case PageType.Classic_RouterPreSearch: return new RouterPreSearchViewModel(this);
                case PageType.Classic_RouterSearchFinish: return new RouterSearchFinishViewModel(this);
                case PageType.Classic_RouterSearch: return new RouterSearchViewModel(this);
                case PageType.Classic_SelectAP: return new SelectApViewModel(this);
                case PageType.Classic_SelectRouterMode: return new SelectRouterModeViewModel(this);
                case PageType.Classic_SelectWanType: return new SelectWanTypeViewModel(this);
                case PageType.Classic_SetupFinish: return new SetupFinishViewModel(this);
                case PageType.Classic_Station: return new StationViewModel(this);
                case PageType.Classic_Support: return new SupportViewModel(this);
                case PageType.Classic_UploadError: return new UploadErrorViewModel(this);
                case PageType.Classic_UploadFinish: return new UploadFinishViewModel(this);
                case PageType.Classic_UploadReboot: return new UploadRebootViewModel(this);
                case PageType.Classic_UploadSetupRouterSearch: return new UploadSetupRouterSearchViewModel(this);
                case PageType.Classic_Upload: return new UploadViewModel(this);
                case PageType.Classic_WanDHCP: return new WanDHCPViewModel(this);
                case PageType.Classic_WanPPPoE: return new WanPPPoEViewModel(this);
                case PageType.Classic_WanStatic: return new WanStaticViewModel(this);

                case PageType.QRLink_SsidMenu: return new SsidMenuViewModel(this);
                case PageType.QRLink_QRLink: return new QRLinkViewModel(this);
                case PageType.QRLink_DisplaySSID: return new DisplaySSIDViewModel(this);
            }
            return null;
        }

        public void ShowDialog<T>(T content, DialogType type) where T : ViewModel
        {
            onMain(() => main.ShowDialog(content, type));
        }

        public void CloseDialog()
        {
            onMain(() => main.CloseDialog());
        }

        public void ShowMessage<T>(T content) where T : ViewModel
        {
            onMain(() => main.ShowMessage(content));
        }

        public void CloseMessage()
        {
            onMain(() => main.CloseMessage());
        }

        public void ShowProgress<T>(T content) where T : ViewModel
        {
            onMain(() => main.ShowProgress(content));
        }

        public void CloseProgress()
        {
            onMain(() => main.CloseProgress());
        }
    }
}
