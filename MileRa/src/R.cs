/*
 * Maps each screen's view-model type to an R.Values that describes the screen's header title and
 * icon, an optional body message, the footer buttons to show and up to three page links: PrevPage,
 * NextPage and AnotherPage. Each get overload builds its spec from constants alone, and the popup
 * overload is the only one whose result varies, chosen by its level argument. Values bundles a
 * HeaderSpec, a BodySpec and a FooterSpec made of plain public fields, so whatever an overload
 * leaves out stays hidden, empty or at default(PageType). Read across all overloads, the page
 * links form the navigation graph: start-up, the Easy and Classic setup chains, the KidsTimer2
 * screens and the QR screens. The icon path constants are the only shared data.
 */
using MileRa.Utility;
using MileRa.ViewModels.Top;
using MileRa.ViewModels.Setup;
using MileRa.ViewModels.ClassicSetup;
using MileRa.ViewModels.EasySetup;
using MileRa.ViewModels.KidsTimer2;
using MileRa.ViewModels;
using MileRa.ViewModels.QRLink;

namespace MileRa
{
    /// <summary>
    /// Lookup table of screen chrome. Each get overload returns the header title and icon, the
    /// optional body message, the footer buttons and the page links for one view-model type. The
    /// overload is picked at compile time from the argument's static type, so a caller must hold
    /// the concrete view model. A variable typed as a base class or as object will not reach these
    /// overloads. Only the argument's type matters; none of its members are read, so a typed null
    /// still returns the full spec. Every call builds a fresh Values, so a caller may change the
    /// result without affecting later calls.
    /// </summary>
    public class R
    {
        /* 共有するリソース名 */
        private const string ICON_PATH_DIALOG = "/MileRa;component/Resources/dialog_icon.png";

        /// <summary>
        /// Image paths use the WPF pack URI component form: the assembly name, then ;component/,
        /// then the resource path inside that assembly. Every namespace-qualified ClassicSetup
        /// overload uses this icon.
        /// </summary>
        private const string ICON_PATH_CLASSIC = "/MileRa;component/Resources/ic_classic.png";
        /// <summary>
        /// Every namespace-qualified EasySetup overload uses this icon. The Easy and Classic
        /// screens that share a title can still be told apart by it.
        /// </summary>
        private const string ICON_PATH_EASY = "/MileRa;component/Resources/ic_easy.png";
        private const string ICON_PATH_HINT = "/MileRa;component/Resources/ic_hint.png";
        private const string ICON_PATH_HINT_CL = "/MileRa;component/Resources/ic_hint_cl.png";
        /// <summary>
        /// The launcher icon marks the top-level screens: router selection, setup mode, license,
        /// top menu, diagnose and the download setup guide.
        /// </summary>
        private const string ICON_PATH_LAUNCHER = "/MileRa;component/Resources/ic_launcher.png";
        /// <summary>
        /// Only the DeviceDetail overload uses this path, so changing it affects that one screen
        /// alone.
        /// </summary>
        private const string ICON_PATH_MENU_EDIT = "/MileRa;component/Resources/ic_menu_edit.png";
        /// <summary>
        /// The device screens share this icon with Setup, both WPS screens, Manual, History and
        /// FilterLicense.
        /// </summary>
        private const string ICON_PATH_MENU_KIDSTIMER = "/MileRa;component/Resources/ic_menu_kidstimer.png";
        /// <summary>
        /// The settings-type screens use this icon: Filter, ChangeManage, Recommend, Repeat,
        /// Schedule and Timer.
        /// </summary>
        private const string ICON_PATH_MENU_PREFERENCES = "/MileRa;component/Resources/ic_menu_preferences.png";
        private const string ICON_PATH_LORVORO = "/MileRa;component/Resources/ic_lorvoro.png";
        private const string ICON_PATH_WIFISETUP = "/MileRa;component/Resources/ic_wifisetup.png";
        /// <summary>
        /// The three QR screens use this icon: QRLink, SsidMenu and DisplaySSID.
        /// </summary>
        private const string ICON_PATH_PROFILE = "/MileRa;component/Resources/ic_profile.png";
        /// <summary>
        /// The info, warn and error dialog icons are used only by the PopupViewModel overload, one
        /// per level.
        /// </summary>
        private const string ICON_INFO_DIALOG = "/MileRa;component/Resources/dialogicon_i.png";
        private const string ICON_WARN_DIALOG = "/MileRa;component/Resources/dialogicon_w.png";
        private const string ICON_ERROR_DIALOG = "/MileRa;component/Resources/dialogicon_e.png";

        /// <summary>
        /// Router selection leads on to Top_TopMenu, and TopMenu's back button returns here, so the
        /// two screens link to each other. The message holds a CRLF, which splits it over two
        /// lines.
        /// </summary>
        internal static Values get(SelectRouterViewModel selectRouterViewModel)
        {
            // DownLoadSetupGuide, Progress and both SetupFinish screens all name Top_SelectRouter
            // as NextPage, so start-up, progress and setup completion all converge on this screen.
            // Of the footer fields, only the center Add flag and NextPage are set here.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター選択",
                    Image = ICON_PATH_LAUNCHER
                },
                Body = new BodySpec()
                {
                    Msg = "以下のルーターが見つかりました。\r\nこの端末で使うルーターを選んでください"
                },
                Footer = new FooterSpec()
                {
                    IsCenterAddBtnVisible = true,
                    NextPage = PageType.Top_TopMenu
                }
            };
        }

        /// <summary>
        /// Both setup flows return to this screen. The Easy Prolog screen and the Classic
        /// router-search screens set their PrevPage to Top_SelectSetupMode.
        /// </summary>
        internal static Values get(SelectSetupModeViewModel selectSetupModeViewModel)
        {
            // NextPage stays at default(PageType), so this spec names neither setup flow's first
            // screen. The links run the other way, from those flows back to here.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "スカイリンクセットアップ",
                    Image = ICON_PATH_LAUNCHER
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Top_TopMenu
                }
            };
        }

        /// <summary>
        /// Start-up order as read from the NextPage links: Splash → Top_License →
        /// Top_DownLoadSetupGuide → Top_SelectRouter → Top_TopMenu. This screen shows only Cancel
        /// on the left and Agree on the right, and only NextPage is set.
        /// </summary>
        public static Values get(LicenseViewModel licenseViewModel)
        {
            // This overload is public and every other one is internal, so it is the only one
            // reachable from outside the assembly.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ソフトウェア使用許諾契約書",
                    Image = ICON_PATH_LAUNCHER
                },
                Footer = new FooterSpec()
                {
                    IsLeftCancelBtnVisible = true,
                    IsRightAgreeBtnVisible = true,
                    NextPage = PageType.Top_DownLoadSetupGuide
                }
            };
        }

        /// <summary>
        /// Top menu spec. Its back link returns to Top_SelectRouter, whose own NextPage leads here.
        /// </summary>
        internal static Values get(TopMenuViewModel topMenuViewModel)
        {
            // No NextPage is set. Links into the menu run the other way: SelectSetupMode,
            // Diagnose, DeviceList and SsidMenu each name Top_TopMenu as their PrevPage.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "LorvoRo Manager",
                    Image = ICON_PATH_LAUNCHER
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Top_SelectRouter
                }
            };
        }

        /// <summary>
        /// Diagnosis error screen. A single center back button returns to Top_TopMenu.
        /// </summary>
        internal static Values get(DiagnoseViewModel diagnoseViewModel)
        {
            // The trailing comma after PrevPage is legal in a C# object initializer and changes
            // nothing.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "診断エラー",
                    Image = ICON_PATH_LAUNCHER
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Top_TopMenu,
                }
            };
        }

        /// <summary>
        /// KidsTimer2 screens form a hub around DeviceList. AddDevice, DeviceInfo and FilterLicense
        /// go back to DeviceList, History goes back to DeviceInfo, and DeviceList itself goes back
        /// to Top_TopMenu.
        /// </summary>
        internal static Values get(AddDeviceViewModel addDeviceViewModel)
        {
            // Setup and WpsStart both name KidsTimer2_AddDevice as PrevPage, so back from either
            // of them lands here, and back from here lands on DeviceList.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "新しい機器の接続",
                    Image = ICON_PATH_MENU_KIDSTIMER
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.KidsTimer2_DeviceList
                }
            };
        }

        /// <summary>
        /// An empty footer initializer has the same effect as omitting Footer: every button is
        /// hidden and all three page links stay at default(PageType).
        /// </summary>
        internal static Values get(DeviceDetailViewModel deviceDetailViewModel)
        {
            // This is the only spec that uses ICON_PATH_MENU_EDIT.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "機器詳細情報",
                    Image = ICON_PATH_MENU_EDIT
                },
                Footer = new FooterSpec()
                {
                }
            };
        }

        /// <summary>
        /// History's PrevPage is KidsTimer2_DeviceInfo, which puts this screen one level below
        /// DeviceList and one level above History.
        /// </summary>
        internal static Values get(DeviceInfoViewModel deviceInfoViewModel)
        {
            // Back sits in the left slot and Save in the right. FooterSpec has no link field for
            // Save, and NextPage is not set here.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "機器情報",
                    Image = ICON_PATH_MENU_KIDSTIMER
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightSaveBtnVisible = true,
                    PrevPage = PageType.KidsTimer2_DeviceList
                }
            };
        }

        /// <summary>
        /// Hub of the device screens. Its own back link leaves to Top_TopMenu.
        /// </summary>
        internal static Values get(DeviceListViewModel deviceListViewModel)
        {
            // Setup and WpsStart also name KidsTimer2_DeviceList, but as their NextPage rather
            // than their PrevPage.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "機器一覧",
                    Image = ICON_PATH_MENU_KIDSTIMER
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Top_TopMenu
                }
            };
        }

        /// <summary>
        /// Filter settings share ICON_PATH_MENU_PREFERENCES with the other settings screens.
        /// </summary>
        internal static Values get(FilterViewModel filterViewModel)
        {
            // Unlike FilterLicense, which links back to DeviceList, this spec carries no back
            // link.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "WEBサイトフィルター設定",
                    Image = ICON_PATH_MENU_PREFERENCES
                },
                Footer = new FooterSpec()
                {
                }
            };
        }

        /// <summary>
        /// History screen. Back returns to KidsTimer2_DeviceInfo rather than to the DeviceList hub.
        /// </summary>
        internal static Values get(HistoryViewModel historyViewModel)
        {
            // Uses the KidsTimer icon, not the preferences icon that the Filter screen uses.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "観覧履歴",
                    Image = ICON_PATH_MENU_KIDSTIMER
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.KidsTimer2_DeviceInfo
                }
            };
        }

        /// <summary>
        /// Filter license registration. Back returns to the DeviceList hub, and Done sits in the
        /// right slot.
        /// </summary>
        internal static Values get(FilterLicenseViewModel filterLicenseViewModel)
        {
            // The members are listed in a different order than in DeviceInfo. Each assignment is
            // independent of the others, so the order has no effect.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "WEBサイトフィルターライセンス登録",
                    Image = ICON_PATH_MENU_KIDSTIMER
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.KidsTimer2_DeviceList,
                    IsRightDoneBtnVisible = true
                }
            };
        }

        /// <summary>
        /// No Footer is given, so the FooterSpec created by Values applies: no buttons and no page
        /// links. The dialog-style screens below that set only a header behave the same way.
        /// </summary>
        internal static Values get(LoginViewModel loginViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ログイン",
                    Image = ICON_PATH_DIALOG
                }
            };
        }

        /// <summary>
        /// Same shape as Login: dialog icon, no body and no footer.
        /// </summary>
        internal static Values get(LogoutViewModel logoutViewModel)
        {
            // Only Header is assigned, so Body and Footer keep the instances that Values creates.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ログアウト",
                    Image = ICON_PATH_DIALOG
                }
            };
        }

        /// <summary>
        /// The management group change screen uses the preferences icon and, with no footer, shows
        /// no buttons.
        /// </summary>
        internal static Values get(ChangeManageViewModel changeManageViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "管理グループ変更",
                    Image = ICON_PATH_MENU_PREFERENCES
                }
            };
        }

        /// <summary>
        /// Manual screen with the KidsTimer icon, Back on the left and Next on the right.
        /// </summary>
        internal static Values get(ManualViewModel manualViewModel)
        {
            // Only the two visibility flags are set, so PrevPage, NextPage and AnotherPage keep
            // default(PageType).
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "マニュアル",
                    Image = ICON_PATH_MENU_KIDSTIMER
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightNextBtnVisible = true,
                }
            };
        }

        /// <summary>
        /// Recommended settings. Header only, like the other preferences-icon dialogs.
        /// </summary>
        internal static Values get(RecommendViewModel recommendViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "おすすめ設定",
                    Image = ICON_PATH_MENU_PREFERENCES
                }
            };
        }

        /// <summary>
        /// Repeat settings. Header only, preferences icon.
        /// </summary>
        internal static Values get(RepeatViewModel repeatViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "繰り返し設定",
                    Image = ICON_PATH_MENU_PREFERENCES
                }
            };
        }

        /// <summary>
        /// Schedule settings. Header only, preferences icon.
        /// </summary>
        internal static Values get(ScheduleViewModel scheduleViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "スケジュール設定",
                    Image = ICON_PATH_MENU_PREFERENCES
                }
            };
        }

        /// <summary>
        /// Setup and WpsStart carry identical links: back to KidsTimer2_AddDevice, on to
        /// KidsTimer2_DeviceList. Only the center back button shows, so NextPage has no matching
        /// button here.
        /// </summary>
        internal static Values get(SetupViewModel setupViewModel)
        {
            // This Setup screen uses the KidsTimer icon, not the Easy or Classic setup icon, which
            // groups it with the device screens.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "セットアップ",
                    Image = ICON_PATH_MENU_KIDSTIMER
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    NextPage = PageType.KidsTimer2_DeviceList,
                    PrevPage = PageType.KidsTimer2_AddDevice
                }
            };
        }

        /// <summary>
        /// Maximum usage time setting. Header only, preferences icon.
        /// </summary>
        internal static Values get(TimerViewModel timerViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "最大利用時間設定",
                    Image = ICON_PATH_MENU_PREFERENCES
                }
            };
        }

        /// <summary>
        /// Unlike WpsStart, WPS finish has no footer at all, so it carries no back link and no next
        /// link.
        /// </summary>
        internal static Values get(WpsFinishViewModel wpsFinishViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "WPS完了画面",
                    Image = ICON_PATH_MENU_KIDSTIMER
                }
            };
        }

        internal static Values get(WpsStartViewModel wpsStartViewModel)
        {
            // Among the KidsTimer-icon screens, only Setup and this one set NextPage.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "WPS開始画面",
                    Image = ICON_PATH_MENU_KIDSTIMER
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    NextPage = PageType.KidsTimer2_DeviceList,
                    PrevPage = PageType.KidsTimer2_AddDevice
                }
            };
        }

        /// <summary>
        /// EasySetup and ClassicSetup both define a view model with this name, and both namespaces
        /// are imported above. The parameter type must therefore stay namespace-qualified; left
        /// unqualified it becomes an ambiguous reference and the file no longer compiles. The same
        /// holds for every other qualified overload here.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.AccessPointViewModel accessPointViewModel)
        {
            // This screen is the page Easy_AccessPoint_Main: SsidDetail3's NextPage and
            // AccessPoint_Guest's PrevPage both name that page.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "SSID設定(メイン)",
                    Image = ICON_PATH_EASY,
                    IsHintVisible = true
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightNextBtnVisible = true,
                    PrevPage = PageType.Easy_SsidDetail3,
                    NextPage = PageType.Easy_AccessPoint_Guest
                }
            };
        }

        /// <summary>
        /// The center Skip-guest button's AnotherPage and the Next button's NextPage both name
        /// Easy_AccountDetail. Changing one target without the other makes the two buttons lead to
        /// different screens.
        /// </summary>
        internal static Values get(AccessPointGuestViewModel accessPointGuestViewModel)
        {
            // All three footer slots are filled here: Back on the left, Skip-guest in the center
            // and Next on the right.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "SSID設定(ゲスト)",
                    Image = ICON_PATH_EASY,
                    IsHintVisible = true
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Easy_AccessPoint_Main,
                    IsCenterSkipGuestBtnVisible = true,
                    AnotherPage = PageType.Easy_AccountDetail,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_AccountDetail
                }
            };
        }

        /// <summary>
        /// The Easy account step spans two screens. AccountDetail comes first, after
        /// AccessPoint_Guest; this one comes second, before Easy_KidsTimer. The back and next links
        /// on both must keep that order. Both screens carry the same body text.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.AccountViewModel accountViewModel)
        {
            // The CRLF in Msg breaks the text after its first sentence. Unlike the Classic account
            // screen, this one has a body.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "アカウント設定",
                    Image = ICON_PATH_EASY
                },
                Body = new BodySpec()
                {
                    Msg = "ルーターの設定、認証が必要な機能を使用するためにアカウントを設定します。\r\n設定変更後「次へ」をクリックしてください。"
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightNextBtnVisible = true,
                    PrevPage = PageType.Easy_AccountDetail,
                    NextPage = PageType.Easy_KidsTimer
                }
            };
        }

        /// <summary>
        /// First of the two account screens. Back goes to AccessPoint_Guest and Next goes to
        /// Easy_Account.
        /// </summary>
        internal static Values get(AccountDetailViewModel accountDetailViewModel)
        {
            // The header text matches the Easy_Account screen, so the title alone does not tell
            // the two screens apart.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "アカウント設定",
                    Image = ICON_PATH_EASY
                },
                Body = new BodySpec()
                {
                    Msg = "ルーターの設定、認証が必要な機能を使用するためにアカウントを設定します。\r\n設定変更後「次へ」をクリックしてください。"
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightNextBtnVisible = true,
                    PrevPage = PageType.Easy_AccessPoint_Guest,
                    NextPage = PageType.Easy_Account
                }
            };
        }

        /// <summary>
        /// Easy confirmation. Easy_UploadSetupRouterSearch, Easy_Upload and Easy_UploadError all
        /// name this page as their PrevPage.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.ConfirmationViewModel confirmationViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "確認画面",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightNextBtnVisible = true,
                    PrevPage = PageType.Easy_KidsTimer,
                    NextPage = PageType.Easy_UploadSetupRouterSearch
                }
            };
        }

        /// <summary>
        /// Help screen for the Easy flow. Close is its only button, and no page link is set.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.ErrorSupportViewModel errorSupportViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "困ったときは",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsCenterCloseBtnVisible = true
                }
            };
        }

        /// <summary>
        /// The Easy KidsTimer step sits between the second account screen and confirmation.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.KidsTimerViewModel kidsTimerViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "こどもネットタイマー２",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Easy_Account,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_Confirmation
                }
            };
        }

        /// <summary>
        /// Easy setup chain as given by NextPage: Prolog → RouterPreSearch → RouterSearch →
        /// RouterSearchFinish → WanPPPoE → SsidDetail → SsidDetail2 → SsidDetail3 →
        /// AccessPoint_Main → AccessPoint_Guest → AccountDetail → Account → KidsTimer →
        /// Confirmation → UploadSetupRouterSearch → Upload. UploadReboot then leads on to
        /// UploadFinish → Support → SetupFinish → Top_SelectRouter. Inserting a screen means
        /// updating both the NextPage of the screen before it and the PrevPage of the screen after
        /// it.
        /// </summary>
        internal static Values get(PrologViewModel prologViewModel)
        {
            // Back leaves the Easy flow to Top_SelectSetupMode. Next enters the router search
            // stage.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "プロローグ",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Top_SelectSetupMode,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_RouterPreSearch
                }
            };
        }

        /// <summary>
        /// Only the center back button is visible. NextPage is still filled in, so it is not tied
        /// to any button shown on this screen.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.RouterPreSearchViewModel routerPreSearchViewModel)
        {
            // The upload-stage router search screen has the same title, so the title does not show
            // which of the two stages is on screen.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーターと接続しています。",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Easy_Prolog,
                    NextPage = PageType.Easy_RouterSearch
                }
            };
        }

        /// <summary>
        /// Back goes to Easy_Prolog, as it does on RouterPreSearch and RouterSearch, so every
        /// router-search screen backs out to the start of the flow. Next goes to the PPPoE screen.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.RouterSearchFinishViewModel routerSearchFinishViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター確認画面",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Easy_Prolog,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_WanPPPoE
                }
            };
        }

        /// <summary>
        /// The hint is shown here but not on RouterPreSearch or RouterSearchFinish.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.RouterSearchViewModel routerSearchViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター確認画面",
                    Image = ICON_PATH_EASY,
                    IsHintVisible = true
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Easy_Prolog,
                    NextPage = PageType.Easy_RouterSearchFinish
                }
            };
        }

        /// <summary>
        /// Target of AnotherPage from the Manual button on the Easy WAN screens. Its own footer is
        /// empty.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.SelectWanTypeViewModel selectWanTypeViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "手動設定",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                }
            };
        }

        /// <summary>
        /// Close is the only button shown. NextPage sends the finished setup back to
        /// Top_SelectRouter, the same target as the Classic finish screen.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.SetupFinishViewModel setupFinishViewModel)
        {
            // The two SetupFinish specs share their title, their Close button and their link, and
            // differ only in the icon.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "セットアップ完了",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsCenterCloseBtnVisible = true,
                    NextPage = PageType.Top_SelectRouter
                }
            };
        }

        /// <summary>
        /// Easy WanDHCP and WanPPPoE both lead here through NextPage. This is the first of three
        /// SSID screens that share a title.
        /// </summary>
        internal static Values get(SsidDetailViewModel ssidDetailViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "SSID設定",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_SsidDetail2
                }
            };
        }

        /// <summary>
        /// Second SSID screen, linked both ways to the screens on either side of it.
        /// </summary>
        internal static Values get(SsidDetail2ViewModel ssidDetail2ViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "SSID設定",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Easy_SsidDetail,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_SsidDetail3
                }
            };
        }

        /// <summary>
        /// Third SSID screen. Next leaves the SSID stage for Easy_AccessPoint_Main.
        /// </summary>
        internal static Values get(SsidDetail3ViewModel ssidDetail3ViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "SSID設定",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Easy_SsidDetail2,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_AccessPoint_Main
                }
            };
        }

        /// <summary>
        /// The upload error screen offers only a center back button, which returns to
        /// Easy_Confirmation.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.UploadErrorViewModel uploadErrorViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター設定保存エラー",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Easy_Confirmation
                }
            };
        }

        /// <summary>
        /// Easy UploadReboot's NextPage leads here, and Next goes on to Easy_Support.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.UploadFinishViewModel uploadFinishViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター設定保存",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_Support
                }
            };
        }

        /// <summary>
        /// Easy support step: back goes to UploadFinish and next goes to SetupFinish.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.SupportViewModel supportViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "サポートサービス",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Easy_UploadFinish,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_SetupFinish
                }
            };
        }

        /// <summary>
        /// UploadSetupRouterSearch leads here, and UploadReboot names Easy_Upload as its PrevPage.
        /// This footer sets only the back link.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.UploadViewModel uploadViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター設定保存",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Easy_Confirmation
                }
            };
        }

        /// <summary>
        /// Router search before the upload. Back returns to confirmation, and next goes to
        /// Easy_Upload.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.UploadSetupRouterSearchViewModel uploadSetupRouterSearchViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーターと接続しています。",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Easy_Confirmation,
                    NextPage = PageType.Easy_Upload
                }
            };
        }

        /// <summary>
        /// Saving screen. The back link names Easy_Upload and the next link names
        /// Easy_UploadFinish.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.UploadRebootViewModel uploadRebootViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "設定を保存しています。",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Easy_Upload,
                    NextPage = PageType.Easy_UploadFinish
                }
            };
        }

        /// <summary>
        /// The center Manual button goes with AnotherPage = SelectWanType. Every spec here that
        /// shows that button sets AnotherPage alongside it, in both setup flows.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.WanDHCPViewModel wanDHCPViewModel)
        {
            // Back returns to Easy_RouterSearchFinish and Next goes to Easy_SsidDetail. WanPPPoE
            // has the same links.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "プロバイダー情報の設定(DHCP)",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Easy_RouterSearchFinish,
                    IsCenterManualBtnVisible = true,
                    AnotherPage = PageType.Easy_SelectWanType,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_SsidDetail
                }
            };
        }

        /// <summary>
        /// Easy RouterSearchFinish names this PPPoE screen as its NextPage. The footer matches
        /// WanDHCP.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.WanPPPoEViewModel wanPPPoEViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "プロバイダー情報の設定(PPPoE)",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Easy_RouterSearchFinish,
                    IsCenterManualBtnVisible = true,
                    AnotherPage = PageType.Easy_SelectWanType,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Easy_SsidDetail
                }
            };
        }

        /// <summary>
        /// Static WAN screen of the Easy flow. Back goes to Easy_RouterSearch, whereas the other
        /// two Easy WAN screens go back to RouterSearchFinish.
        /// </summary>
        internal static Values get(ViewModels.EasySetup.WanStaticViewModel wanStaticViewModel)
        {
            // IsRightNextBtnVisible = false equals the field default, so only Back and Manual
            // show, and NextPage is not set.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "インターネット未検出エラー",
                    Image = ICON_PATH_EASY
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Easy_RouterSearch,
                    IsCenterManualBtnVisible = true,
                    AnotherPage = PageType.Easy_SelectWanType,
                    IsRightNextBtnVisible = false
                }
            };
        }

        /// <summary>
        /// As on the Easy guest screen, Skip-guest (AnotherPage) and Next (NextPage) both name
        /// Classic_Account, so the two targets change together.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.AccessPointViewModel accessPointViewModel)
        {
            // All three Classic WAN screens name Classic_AccessPoint as their NextPage, and
            // Classic_Account names it as its PrevPage.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "SSID設定",
                    Image = ICON_PATH_CLASSIC,
                    IsHintVisible = true
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_Account,
                    IsCenterSkipGuestBtnVisible = true,
                    AnotherPage = PageType.Classic_Account
                }
            };
        }

        /// <summary>
        /// Account step of the access-point path, between LanSsid and ConfirmLanSsid.
        /// </summary>
        internal static Values get(AccountLanSSIDViewModel accountLanSsidViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "アカウント設定",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_LanSsid,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_ConfirmLanSsid
                }
            };
        }

        /// <summary>
        /// Classic account step between AccessPoint and KidsTimer. Unlike the Easy account screens,
        /// it has no body message.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.AccountViewModel accountViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "アカウント設定",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_AccessPoint,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_KidsTimer
                }
            };
        }

        /// <summary>
        /// Classic confirmation. UploadSetupRouterSearch, Upload and UploadError all name
        /// Classic_Confirmation as their PrevPage.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.ConfirmationViewModel confirmationViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "確認画面",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_KidsTimer,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_UploadSetupRouterSearch
                }
            };
        }

        /// <summary>
        /// Last screen of the access-point path. Next goes straight to Classic_SetupFinish.
        /// </summary>
        internal static Values get(ConfirmLanSsidViewModel confirmLanSsidViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "確認画面",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_AccountLanSSID,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_SetupFinish
                }
            };
        }

        /// <summary>
        /// Classic help screen, the same shape as the Easy one but with the Classic icon.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.ErrorSupportViewModel errorSupportViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "困ったときは",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsCenterCloseBtnVisible = true
                }
            };
        }

        /// <summary>
        /// Classic KidsTimer step between Account and Confirmation.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.KidsTimerViewModel kidsTimerViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "こどもネットタイマー２",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_Account,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_Confirmation
                }
            };
        }

        /// <summary>
        /// LAN SSID screen of the access-point path. Back names Classic_SelectAP and next names
        /// Classic_AccountLanSSID.
        /// </summary>
        internal static Values get(LanSsidViewModel lanSsidViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "LANのSSID設定",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_SelectAP,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_AccountLanSSID
                }
            };
        }

        /// <summary>
        /// Classic setup chain as given by NextPage: RouterPreSearch → RouterSearch →
        /// RouterSearchFinish → SelectRouterMode. The WAN screens then lead to AccessPoint →
        /// Account → KidsTimer → Confirmation → UploadSetupRouterSearch → Upload. UploadReboot
        /// leads to UploadFinish → Support → SetupFinish → Top_SelectRouter.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.RouterPreSearchViewModel routerPreSearchViewModel)
        {
            // The Classic flow has no prolog, so back goes straight to Top_SelectSetupMode.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーターと接続しています。",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Top_SelectSetupMode,
                    NextPage = PageType.Classic_RouterSearch
                }
            };
        }

        /// <summary>
        /// Back leaves to Top_SelectSetupMode like the other Classic search screens. Next goes to
        /// the router-mode choice.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.RouterSearchFinishViewModel routerSearchFinishViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター確認画面",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Top_SelectSetupMode,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_SelectRouterMode
                }
            };
        }

        /// <summary>
        /// Router search with the hint shown. Back goes to setup mode, and next goes to
        /// RouterSearchFinish.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.RouterSearchViewModel routerSearchViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター確認画面",
                    Image = ICON_PATH_CLASSIC,
                    IsHintVisible = true
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Top_SelectSetupMode,
                    NextPage = PageType.Classic_RouterSearchFinish
                }
            };
        }

        /// <summary>
        /// The access-point path runs SelectAp → LanSsid → AccountLanSSID → ConfirmLanSsid →
        /// Classic_SetupFinish. Its links never pass through the upload screens. Only the center
        /// back button shows, so NextPage here has no matching next button.
        /// </summary>
        internal static Values get(SelectApViewModel selectApViewModel)
        {
            // The router-mode screen is the PrevPage here, as it is for the three Classic WAN
            // screens.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "AP選択",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Classic_SelectRouterMode,
                    NextPage = PageType.Classic_LanSsid
                }
            };
        }

        /// <summary>
        /// SelectAp and all three Classic WAN screens name this router-mode choice as their
        /// PrevPage. Its own footer sets no link.
        /// </summary>
        internal static Values get(SelectRouterModeViewModel selectRouterModeViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーターの起動モード選択",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true
                }
            };
        }

        /// <summary>
        /// Target of AnotherPage from the Manual button on the Classic WAN screens. Its footer is
        /// empty.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.SelectWanTypeViewModel selectWanTypeViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "手動設定",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                }
            };
        }

        /// <summary>
        /// Classic Support and ConfirmLanSsid both lead here. Close shows, and NextPage is
        /// Top_SelectRouter.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.SetupFinishViewModel setupFinishViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "セットアップ完了",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsCenterCloseBtnVisible = true,
                    NextPage = PageType.Top_SelectRouter
                }
            };
        }

        /// <summary>
        /// The title is an empty string, so the header shows only the icon.
        /// </summary>
        internal static Values get(StationViewModel stationViewModel)
        {
            // The footer initializer is empty as well, so this screen shows no buttons.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                }
            };
        }

        /// <summary>
        /// Classic support step: back goes to UploadFinish and next goes to SetupFinish.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.SupportViewModel supportViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "サポートサービス",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_UploadFinish,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_SetupFinish
                }
            };
        }

        /// <summary>
        /// Classic upload error. A single center back button returns to Classic_Confirmation.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.UploadErrorViewModel uploadErrorViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター設定保存エラー",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Classic_Confirmation
                }
            };
        }

        /// <summary>
        /// Classic UploadReboot's NextPage leads here, and Next goes on to Classic_Support.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.UploadFinishViewModel uploadFinishViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター設定保存",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_Support
                }
            };
        }

        /// <summary>
        /// Classic upload. Back returns to confirmation, and Classic UploadReboot names
        /// Classic_Upload as its PrevPage.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.UploadViewModel uploadViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーター設定保存",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Classic_Confirmation
                }
            };
        }

        /// <summary>
        /// Router search before the upload. Next goes to Classic_Upload.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.UploadSetupRouterSearchViewModel uploadSetupRouterSearchViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "ルーターと接続しています。",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Classic_Confirmation,
                    NextPage = PageType.Classic_Upload
                }
            };
        }

        /// <summary>
        /// Saving screen. Back goes to Classic_Upload and next goes to Classic_UploadFinish.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.UploadRebootViewModel uploadRebootViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "設定を保存しています。",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsCenterBackBtnVisible = true,
                    PrevPage = PageType.Classic_Upload,
                    NextPage = PageType.Classic_UploadFinish
                }
            };
        }

        /// <summary>
        /// Classic DHCP. Back returns to Classic_SelectRouterMode, and Manual goes to
        /// Classic_SelectWanType.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.WanDHCPViewModel wanDHCPViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "プロバイダー設定情報(DHCP)",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_SelectRouterMode,
                    IsCenterManualBtnVisible = true,
                    AnotherPage = PageType.Classic_SelectWanType,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_AccessPoint
                }
            };
        }

        /// <summary>
        /// The footer is identical to those of Classic WanDHCP and WanStatic.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.WanPPPoEViewModel wanPPPoEViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "プロバイダー設定情報(PPPoE)",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_SelectRouterMode,
                    IsCenterManualBtnVisible = true,
                    AnotherPage = PageType.Classic_SelectWanType,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_AccessPoint
                }
            };
        }

        /// <summary>
        /// Static-IP Classic screen. Unlike the Easy static overload, it shows Next, which leads to
        /// Classic_AccessPoint.
        /// </summary>
        internal static Values get(ViewModels.ClassicSetup.WanStaticViewModel wanStaticViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "プロバイダー設定(固定IP)",
                    Image = ICON_PATH_CLASSIC
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Classic_SelectRouterMode,
                    IsCenterManualBtnVisible = true,
                    AnotherPage = PageType.Classic_SelectWanType,
                    IsRightNextBtnVisible = true,
                    NextPage = PageType.Classic_AccessPoint
                }
            };
        }

        /// <summary>
        /// Filter license dialog: dialog icon and header only, unlike the FilterLicense screen,
        /// which has a footer.
        /// </summary>
        internal static Values get(FilterLicenseDialogViewModel filterLicenseDialogViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "WEBサイトフィルターライセンス",
                    Image = ICON_PATH_DIALOG
                }
            };
        }

        /// <summary>
        /// Splash sets no header, so Text and Image keep their empty-string defaults. Its only
        /// content is NextPage = Top_License.
        /// </summary>
        internal static Values get(SplashViewModel splashViewModel)
        {
            return new Values()
            {
                Footer = new FooterSpec()
                {
                    NextPage = PageType.Top_License,
                }
            };
        }

        /// <summary>
        /// On the QR screens the right Close button goes with NextPage = Splash, and the left back
        /// button returns to QRLink_SsidMenu. SsidMenu's own back link goes to Top_TopMenu.
        /// </summary>
        internal static Values get(QRLinkViewModel qrLinkViewModel)
        {
            // Close sits in the right slot, not the center as on the setup finish screens. All
            // three QR screens do the same.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "QRコードの表示",
                    Image = ICON_PATH_PROFILE,
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.QRLink_SsidMenu,
                    IsRightCloseBtnVisible = true,
                    NextPage = PageType.Splash,
                }
            };
        }

        /// <summary>
        /// QR submenu. Back leaves to Top_TopMenu, while QRLink and DisplaySSID both link back into
        /// this screen.
        /// </summary>
        internal static Values get(SsidMenuViewModel ssidMenuViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "QRコードの表示・SSID/パスワードの表示",
                    Image = ICON_PATH_PROFILE,
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.Top_TopMenu,
                    IsRightCloseBtnVisible = true,
                    NextPage = PageType.Splash,
                }
            };
        }

        /// <summary>
        /// SSID and password display. The footer matches QRLink field for field.
        /// </summary>
        internal static Values get(DisplaySSIDViewModel displaySSIDViewModel)
        {
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "SSID・パスワードの表示",
                    Image = ICON_PATH_PROFILE
                },
                Footer = new FooterSpec()
                {
                    IsLeftBackBtnVisible = true,
                    PrevPage = PageType.QRLink_SsidMenu,
                    IsRightCloseBtnVisible = true,
                    NextPage = PageType.Splash
                }
            };
        }


        /// <summary>
        /// Only level decides the result; popupViewModel just selects this overload. Each level
        /// gets its own title and its own dialog icon. No footer is given, so no buttons show and
        /// all page links stay at default(PageType).
        /// </summary>
        internal static Values get(PopupViewModel popupViewModel, PopupViewModel.Level level)
        {
            // Every case returns, so control never passes from one level to the next.
            switch (level)
            {
                case PopupViewModel.Level.ERROR:
                    return new Values()
                    {
                        Header = new HeaderSpec()
                        {
                            Text = "エラー",
                            Image = ICON_ERROR_DIALOG,
                        }
                    };
                case PopupViewModel.Level.WARN:
                    return new Values()
                    {
                        Header = new HeaderSpec()
                        {
                            Text = "警告",
                            Image = ICON_WARN_DIALOG,
                        },
                    };
                case PopupViewModel.Level.INFO:
                    return new Values()
                    {
                        Header = new HeaderSpec()
                        {
                            Text = "情報",
                            Image = ICON_INFO_DIALOG,
                        }
                    };
                // A level not listed above falls through to a bare Values: empty title, empty
                // image, no message, no buttons. It does not throw.
                default:
                    return new Values();
            }
        }

        /// <summary>
        /// No header and no buttons. Only NextPage is set, pointing to Top_SelectRouter.
        /// </summary>
        internal static Values get(ProgressViewModel progressViewModel)
        {
            return new Values()
            {
                Footer = new FooterSpec()
                {
                    NextPage = PageType.Top_SelectRouter,
                }
            };
        }

        /// <summary>
        /// Shares the Top_TopMenu title. A single center Next button leads to Top_SelectRouter.
        /// </summary>
        internal static Values get(DownLoadSetupGuideViewModel downLoadSetupGuideViewModel)
        {
            // Only a center Next shows. Unlike the License screen, it has no left or right button.
            return new Values()
            {
                Header = new HeaderSpec()
                {
                    Text = "LorvoRo Manager",
                    Image = ICON_PATH_LAUNCHER
                },
                Footer = new FooterSpec()
                {
                    IsCenterNextBtnVisible = true,
                    NextPage = PageType.Top_SelectRouter
                }
            };
        }

        /// <summary>
        /// Container for one screen's spec. All three parts are created up front, so a Values built
        /// here never has a null Header, Body or Footer. An object initializer replaces a whole
        /// part rather than merging into it: writing Footer = new FooterSpec() { ... } leaves every
        /// footer member not named there at its FooterSpec default. These are public fields, not
        /// properties, so WPF data binding cannot target them directly.
        /// </summary>
        public class Values
        {
            /// <summary>
            /// An overload that skips Header keeps this empty spec, as Splash and Progress do, so
            /// their title and image are empty strings.
            /// </summary>
            public HeaderSpec Header = new HeaderSpec();
            /// <summary>
            /// Only the three specs that set a message replace this Body.
            /// </summary>
            public BodySpec Body = new BodySpec();
            /// <summary>
            /// A Values that keeps this Footer has every flag false and every link at
            /// default(PageType).
            /// </summary>
            public FooterSpec Footer = new FooterSpec();
        }

        /// <summary>
        /// The defaults are an empty title and an empty image path, never null unless a caller
        /// assigns null. IsHintVisible is set only on the access-point and router-search screens.
        /// </summary>
        public class HeaderSpec
        {
            /// <summary>
            /// Default false. A spec sets it true to show the hint in the header.
            /// </summary>
            public bool IsHintVisible = false;
            public string Text = "";
            public string Image = "";
        }

        /// <summary>
        /// Footer buttons are grouped by position: left, center, right. Every spec here shows at
        /// most one button in each position. Nothing in this class enforces that.
        /// </summary>
        public class FooterSpec
        {
            /// <summary>
            /// Left slot flags. The specs here use Back or Cancel.
            /// </summary>
            public bool IsLeftBackBtnVisible = false;
            public bool IsLeftCancelBtnVisible = false;

            /// <summary>
            /// Center slot flags. Manual and Skip-guest are the two center buttons that a spec here
            /// pairs with AnotherPage.
            /// </summary>
            public bool IsCenterAddBtnVisible = false;
            public bool IsCenterBackBtnVisible = false;
            public bool IsCenterOkBtnVisible = false;
            public bool IsCenterNextBtnVisible = false;
            public bool IsCenterManualBtnVisible = false;
            public bool IsCenterCloseBtnVisible = false;
            public bool IsCenterSkipGuestBtnVisible = false;

            /// <summary>
            /// Right slot flags. Next, Agree, Save, Done and Close each appear in at least one spec
            /// here.
            /// </summary>
            public bool IsRightNextBtnVisible = false;
            public bool IsRightAgreeBtnVisible = false;
            public bool IsRightSaveBtnVisible = false;
            public bool IsRightOkBtnVisible = false;
            public bool IsRightDoneBtnVisible = false;
            public bool IsRightCloseBtnVisible = false;

            /// <summary>
            /// The three page links have no initializer, so a spec that does not set one leaves it
            /// at default(PageType). That cannot be told apart from a link deliberately set to
            /// whatever page equals that default. Nothing marks a link as absent.
            /// </summary>
            public PageType PrevPage;
            /// <summary>
            /// Forward link. For example, Prolog sets Easy_RouterPreSearch here, and the Easy chain
            /// continues from that screen's own NextPage.
            /// </summary>
            public PageType NextPage;
            /// <summary>
            /// AnotherPage is only ever set together with a center Manual or Skip-guest button. It
            /// is the third link, next to back and next.
            /// </summary>
            public PageType AnotherPage;
        }

        /// <summary>
        /// Msg defaults to an empty string. Only the router selection screen and the two Easy
        /// account screens set a message.
        /// </summary>
        public class BodySpec
        {
            public string Msg = "";
        }
    }
}
