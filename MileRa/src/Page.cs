/*
 * Declares two enums: DialogType, three dialog sizes, and PageType, the identifiers for every
 * screen. View models pass PageType values to context.next and Footer.NextPage to navigate.
 * Members are grouped by prefix: Splash, Top_, KidsTimer2_, Easy_, Classic_ and QRLink_. None has
 * an explicit value, so each member's number is its position. Inserting or reordering members
 * therefore renumbers the ones after it, which matters to anything that stores or compares the
 * numbers.
 */
namespace MileRa
{
    /// <summary>
    /// ダイアログの大きさ
    /// </summary> 
    public enum DialogType
    {
        MINI,
        SMALL,
        MIDDLE
    }

    /// <summary>
    /// Screen identifiers for context.next, which switches to the matching screen.
    /// </summary>
    public enum PageType { 
        /// <summary>
        /// SelectRouterViewModel returns here when the router search throws.
        /// </summary>
        Splash,
        Top_License,
        Top_SelectRouter,
        Top_SelectSetupMode,
        Top_TopMenu,
        Top_Diagnose,
        /// <summary>
        /// SplashViewModel goes here when the license has been accepted, either through the
        /// accepted-license file or context.isAgreeLicense.
        /// </summary>
        Top_DownLoadSetupGuide,

        KidsTimer2_AddDevice,
        KidsTimer2_DeviceDetail,
        KidsTimer2_DeviceInfo,
        KidsTimer2_DeviceList,
        KidsTimer2_DeviceList_unlimited,
        KidsTimer2_DeviceList_prohibited,
        KidsTimer2_Filter,
        KidsTimer2_History,
        KidsTimer2_Login,
        KidsTimer2_Manual_3ds1,
        KidsTimer2_Manual_3ds2,
        KidsTimer2_Manual_3ds3,
        KidsTimer2_Manual_vita1,
        KidsTimer2_Manual_vita2,
        KidsTimer2_Manual_vita3,
        KidsTimer2_Manual_wifi1,
        KidsTimer2_Manual_wifi2,
        KidsTimer2_Manual_wifi3,
        KidsTimer2_Manual_other,
        KidsTimer2_Recommend,
        KidsTimer2_Repeat,
        KidsTimer2_Schedule,
        KidsTimer2_Setup,
        KidsTimer2_WpsFinish,
        KidsTimer2_WpsStart,
        KidsTimer2_ChangeManage,
        KidsTimer2_FilterLicense,


        /// <summary>
        /// The Easy_ pages form the wizard that SelectSetupModeViewModel.EasySetup starts at
        /// Easy_Prolog.
        /// </summary>
        Easy_AccessPoint_Main,
        Easy_AccessPoint_Guest,

        Easy_Account,
        Easy_AccountDetail,
        Easy_Confirmation,
        Easy_ErrorSupport,
        Easy_KidsTimer,
        Easy_Prolog,
        Easy_RouterPreSearch,
        Easy_RouterSearchFinish,
        Easy_RouterSearch,
        Easy_SelectWanType,
        Easy_SetupFinish,
        Easy_SsidDetail,
        Easy_SsidDetail2,
        Easy_SsidDetail3,
        Easy_Support,
        Easy_UploadError,
        Easy_UploadFinish,
        Easy_UploadReboot,
        Easy_UploadSetupRouterSearch,
        Easy_Upload,
        Easy_WanDHCP,
        Easy_WanPPPoE,
        Easy_WanStatic,

        Classic_AccessPoint,
        Classic_AccountLanSSID,
        Classic_Account,
        Classic_Confirmation,
        Classic_ConfirmLanSsid,
        Classic_ErrorSupport,
        Classic_LanSsid,
        Classic_KidsTimer,
        /// <summary>
        /// SelectSetupModeViewModel.Next goes here when no router is known yet, and to
        /// Classic_RouterSearchFinish when one is.
        /// </summary>
        Classic_RouterPreSearch,
        Classic_RouterSearchFinish,
        Classic_RouterSearch,
        Classic_SelectAP,
        /// <summary>
        /// SelectRouterViewModel.BtnMode jumps here directly, skipping the usual next page.
        /// </summary>
        Classic_SelectRouterMode,
        Classic_SelectWanType,
        Classic_SetupFinish,
        Classic_Station,
        Classic_Support,
        Classic_UploadError,
        Classic_UploadFinish,
        Classic_UploadReboot,
        Classic_UploadSetupRouterSearch,
        Classic_Upload,
        Classic_WanDHCP,
        Classic_WanPPPoE,
        Classic_WanStatic,

        /// <summary>
        /// Entry page for the QR menu item, which TopMenuViewModel enables only when a router is
        /// selected and is not in AP mode.
        /// </summary>
        QRLink_SsidMenu,
        QRLink_QRLink,
        QRLink_DisplaySSID
    }
}
