using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using MileRa.Apis;
using MileRa.Stubs;
using MileRa.Utility;
using MileRa.ViewModels;
using MileRa.ViewModels.EasySetup;
using MileRa.ViewModels.KidsTimer2;
using NativeWifi;
using Xunit;
using static MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    /// <summary>
    /// Easy setup (J5): the pages' Save into the session, the upload to the router stand-in and the
    /// reconnect; then the rules it rests on: re-login, input checks, the change set and the error sorting.
    /// </summary>
    public class EasySetupTests : IDisposable
    {
        /// <summary>
        /// Started only by the tests that need a live router; Dispose stops it and skips the null
        /// left by the other tests.
        /// </summary>
        RouterStandIn stand;

        public void Dispose() { if (stand != null) stand.Dispose(); }

        internal static bool HasProfile(string ssid)
        {
            // Asks the first wireless interface to connect by profile name, so the result is true
            // only when a profile named after the SSID exists and the connection succeeds.
            return new WlanClient().Interfaces[0].ConnectSynchronously(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, ssid, 0);
        }

        /// <summary>
        /// The Login dialog's own view model, as the user would answer it.
        /// </summary>
        internal static void Login(Context c, UiThread ui, string user, string pass)
        {
            // RightButton submits the dialog, but the login completes asynchronously, so the
            // caller waits until SuccessFlag turns true.
            new LoginViewModel(c) { User = user, Password = pass }.RightButton();
            Assert.True(ui.Pump(() => c.SuccessFlag));
        }

        [Fact]
        public void EasySetup_PPPoEBothBandsAndAccountReachTheRouterAndTheWiFiProfiles()
        {
            // Empty credentials match the factory-fresh account that RouterSearchFinish logs in
            // with below.
            stand = new RouterStandIn("127.0.0.2", "", "", true).Start();
            // Set to pppoe so that the WAN read leads to the PPPoE page.
            stand.State.Wan.type = "pppoe";
            using (var ui = new UiThread())
            {
                var c = new Context(null);
                // Constructing the prolog page starts the router search by itself.
                var prolog = new PrologViewModel(c);
                Assert.True(ui.Pump(() => c.session.router != null)); // the search finds the router in setup mode
                prolog.Next();
                Assert.Equal(PageType.Easy_RouterSearchFinish, c.current);
                new RouterSearchFinishViewModel(c).Next(); // the factory-fresh account logs in
                Assert.True(ui.Pump(() => c.current == PageType.Easy_WanPPPoE));

                new WanPPPoEViewModel(c) { User = "taro@isp.example", Password = "isp-pw" }.Next();
                new SsidDetailViewModel(c).Next();
                new SsidDetail2ViewModel(c).Next();
                new SsidDetail3ViewModel(c).Next();
                new AccessPointViewModel(c) { Main2gSSID = "home-2g", Main2gPass = "home2gpass", Main5gSSID = "home-5g", Main5gPass = "home5gpass" }.Next();
                // Both guest bands are filled, so the router ends with all four SSIDs.
                new AccessPointGuestViewModel(c) { Guest2gSSID = "guest-2g", Guest2gPass = "guest2gpass", Guest5gSSID = "guest-5g", Guest5gPass = "guest5gpass" }.Next();
                new AccountDetailViewModel(c).Next();
                new AccountViewModel(c) { User = "root", Password = "rootpw" }.Next();
                new KidsTimerViewModel(c).Next();
                var confirm = new ConfirmationViewModel(c);
                // SSID1 to SSID4 are main 2.4, guest 2.4, main 5 and guest 5 GHz, as the expected
                // values show.
                Assert.Equal(new[] { "PPPoE", "taro@isp.example", "home-2g", "guest-2g", "home-5g", "guest5gpass", "root" },
                    new[] { confirm.WanType, confirm.Wan1, confirm.SSID1.SSID, confirm.SSID2.SSID, confirm.SSID3.SSID, confirm.SSID4.Password, confirm.Account.User });
                confirm.Next();
                Assert.Equal(PageType.Easy_Upload, c.current);

                // As in classic setup, constructing the page starts the upload.
                new UploadViewModel(c);
                Assert.True(ui.Pump(() => c.current == PageType.Easy_UploadReboot));
                var s = stand.State;
                Assert.Equal(new[] { "router", "pppoe", "taro@isp.example", "isp-pw", "root", "rootpw" }, new[] { s.Wan.mode, s.Wan.type, s.Wan.user, s.Wan.pass, s.User, s.Pass });
                // Flattened into name and password pairs for main 2.4, main 5, guest 2.4 and guest
                // 5 GHz.
                Assert.Equal(new[] { "home-2g", "home2gpass", "home-5g", "home5gpass", "guest-2g", "guest2gpass", "guest-5g", "guest5gpass" },
                    new[] { s.Ssids.main2g, s.Ssids.main5g, s.Ssids.guest2g, s.Ssids.guest5g }.SelectMany(a => new[] { a.ssid, a.pass }));
                Assert.True(new[] { "home-2g", "home-5g", "guest-2g", "guest-5g" }.All(HasProfile));

                new UploadRebootViewModel(c); // reconnects to the new main 2.4 GHz SSID after about 10 s
                Assert.True(ui.Pump(() => c.current == PageType.Easy_UploadFinish, 30000));
                // After the reboot page, the PC must be connected to the new main 2.4 GHz SSID.
                Assert.True(c.wifi.connected(new SSID { ssid = "home-2g" }));
                new UploadFinishViewModel(c).Next();
                new SupportViewModel(c).Next();
                Assert.Equal(PageType.Easy_SetupFinish, c.current);
                Assert.Empty(ui.Errors);
            }
        }

        /// <summary>
        /// Runs one action on the stand-in's thread right after it answers a request whose path holds
        /// the given text, before the answer is sent.
        /// </summary>
        internal sealed class After : StringWriter
        {
            /// <summary>
            /// Text that a logged request line must contain for the action to fire.
            /// </summary>
            readonly string path;
            /// <summary>
            /// Cleared once it has run, so the action fires at most once however many lines follow.
            /// </summary>
            Action action;

            public After(string path, Action action) { this.path = path; this.action = action; }

            /// <summary>
            /// Fires on the first logged line that contains the path, and on no line after it.
            /// </summary>
            public override void WriteLine(string line)
            {
                if (action == null || !line.Contains(path)) return;
                var a = action;
                // Cleared before running, so requests that the action itself causes cannot set it
                // off again.
                action = null;
                a();
            }
        }

        [Fact]
        public void RouterSearchFinish_LoginRefused_CancelStays_ReLoginReadsTheWanInfoAfresh()
        {
            stand = new RouterStandIn("127.0.0.2", "admin", "pw").Start();
            using (var ui = new UiThread())
            {
                var c = new Context(null);
                // Single also asserts that the search finds exactly one router.
                c.session.router = c.wifi.searchRouter().Single();
                c.current = PageType.Easy_RouterSearchFinish;
                var page = new RouterSearchFinishViewModel(c);
                page.Next(); // the stored (empty) login is refused; the Login dialog is left unanswered
                // Waits until the page accepts Next again before the login is answered.
                Assert.True(ui.Pump(() => page.CanNext()));
                Login(c, ui, "admin", "pw");

                // The login check passes, then the router forgets it and its password changes: reading the WAN info is refused.
                stand.Log = new After("/login", () => { stand.State.Sessions.Clear(); stand.State.Pass = "pw2"; });
                page.Next();
                Assert.True(ui.Pump(() => page.CanNext())); // the Login dialog is cancelled
                // The cancel keeps the page where it was and leaves no detail read.
                Assert.Equal(PageType.Easy_RouterSearchFinish, c.current);
                Assert.Null(c.session.router.detail);
                Assert.Empty(ui.Errors);

                Login(c, ui, "admin", "pw2");
                page.Next();
                Assert.True(ui.Pump(() => c.current == PageType.Easy_WanDHCP));
                Assert.Equal(WanType.DHCP, c.session.router.detail.type);
                Assert.Empty(ui.Errors);
            }
        }

        /// <summary>
        /// Builds a Context whose router has PPPoE with empty account, PPPoE and key values, and
        /// main SSIDs old/old5 with 5 GHz available, for the input-page tests.
        /// </summary>
        static Context WithDetail()
        {
            var c = new Context(null);
            c.session.router = new Router
            {
                detail = new RouterDetail
                {
                    type = WanType.PPPOE, pppoe = new PPPoE { user = "", pass = "" }, account = new Account { user = "", pass = "" }, key = new LicenseKey { key = "" },
                    ap = new AccessPoint { available5g = true, ssids = new List<SSID> { Ssid(SSIDCategory.MAIN, Band.Frequency_2G, "old"), Ssid(SSIDCategory.MAIN, Band.Frequency_5G, "old5") } },
                }
            };
            return c;
        }

        [Fact]
        public void GuestPage_MainSsidsAlikeButGuestsNot_Keeps5GHzGuest()
        {
            var c = new Context(null);
            // The main SSIDs match, but the guest SSIDs differ between bands.
            c.session.router = new Router { detail = new RouterDetail { ap = new AccessPoint { available5g = true, ssids = new List<SSID> {
                Ssid(SSIDCategory.MAIN, Band.Frequency_2G, "home"), Ssid(SSIDCategory.MAIN, Band.Frequency_5G, "home"),
                Ssid(SSIDCategory.GUEST, Band.Frequency_2G, "guest"), Ssid(SSIDCategory.GUEST, Band.Frequency_5G, "guest5") } } } };
            var guest = new AccessPointGuestViewModel(c);
            // The differing guest names leave the box clear, so Next keeps guest5 instead of
            // copying the 2.4 GHz guest name.
            Assert.False(guest.checkbox);
            guest.Next();
            Assert.Equal("guest5", c.session.temp.ap.ssids.Single(a => a.category == SSIDCategory.GUEST && a.band == Band.Frequency_5G).ssid);
        }

        [Fact]
        public void InputPages_EmptyAndInvalidFieldsStopNext()
        {
            var c = WithDetail();
            // Starts from WithDetail's empty PPPoE user and password, so both fields start out in
            // error and Next is disabled.
            var pppoe = new WanPPPoEViewModel(c);
            Assert.Equal("ユーザー名は入力必須です。\r\nパスワードは入力必須です。", pppoe.InputError);
            Assert.False(pppoe.NextCommand.CanExecute(null));
            // An @ at the end of the user name is rejected; one in the middle, as set next,
            // passes.
            pppoe.User = "taro@";
            pppoe.Password = "isp-pw";
            Assert.Equal("ユーザー名の先頭または末尾では@は使用できません。", pppoe.InputError);
            pppoe.User = "taro@isp.example";
            Assert.True(pppoe.NextCommand.CanExecute(null));

            // An empty SSID and a five-character password give two messages at once.
            var main = new AccessPointViewModel(c) { Main2gSSID = "", Main2gPass = "short" };
            Assert.Equal("メイン(2.4g)のSSIDは入力必須です。\r\n8文字以上64文字以内で入力してください。", main.InputError);
            main.Main2gSSID = "home";
            main.Main2gPass = "homepass";
            // Equal main SSIDs on both bands are rejected as one pair error.
            main.Main5gSSID = "home";
            Assert.Equal("メインのSSID(2.4G)とメインのSSID(5G)が同じです。", main.InputError);
            main.Main5gSSID = "home5";
            Assert.True(main.NextCommand.CanExecute(null));
            // Saves the main SSIDs, so the guest page below compares against home.
            main.Next();

            // A guest password without a guest SSID is rejected.
            var guest = new AccessPointGuestViewModel(c) { Guest2gPass = "guestpass" };
            Assert.Equal("ゲストのSSID(2.4G)が入力されていません。パスワードのみを設定することはできません。", guest.InputError);
            // The guest SSID is checked against the main 2.4 GHz name that the previous page
            // saved.
            guest.Guest2gSSID = "home";
            Assert.Equal("メインのSSID(2.4G)とゲストのSSID(2.4G)が同じです", guest.InputError);
            guest.Guest2gSSID = "guest";
            Assert.True(guest.NextCommand.CanExecute(null));

            var account = new AccountViewModel(c);
            Assert.Equal("ユーザー名は入力必須です。\r\nパスワードは入力必須です。", account.InputError);
            account.User = "ta ro";
            account.Password = "pw";
            Assert.Equal("ユーザー名に使用できる文字は半角英数、「-」「_」のみです。", account.InputError);

            // The filter licence: declining the consent keeps the switch off; on, the key is required.
            var kids = new KidsTimerViewModel(c) { UseKidsTimer = true };
            // Switching on is refused until the licence dialog has been accepted.
            Assert.False(kids.UseKidsTimer);
            // RightButton accepts the licence dialog, after which the switch can go on.
            new ViewModels.Setup.FilterLicenseDialogViewModel(c).RightButton();
            kids.UseKidsTimer = true;
            Assert.Equal("ライセンスキーは入力必須です。", kids.InputError);
            kids.LicenseKey = "no-such-key";
            // The key must have 12 characters, and "no-such-key" has 11.
            Assert.Equal("ライセンスキーは12桁で入力してください。", kids.InputError);
            Assert.False(kids.NextCommand.CanExecute(null));
            kids.UseKidsTimer = false;
            // Switching off clears the key to null, and the page is valid again.
            Assert.Null(kids.LicenseKey);
            Assert.True(kids.NextCommand.CanExecute(null));
        }

        /// <summary>
        /// The router API where the stand-in can't answer: keeps what setup is given and throws the given
        /// error. The upload page calls nothing else.
        /// </summary>
        sealed class FakeApi : IApiService
        {
            /// <summary>
            /// Holds the RouterDetail handed to setup, which Upload reads after the page has moved
            /// on.
            /// </summary>
            public RouterDetail Sent;
            /// <summary>
            /// Null for a successful upload; otherwise thrown once the detail has been recorded.
            /// </summary>
            readonly Exception error;

            public FakeApi(Exception error) { this.error = error; }

            /// <summary>
            /// Answers after a moment, as a router does: the page opens its progress dialog meanwhile.
            /// </summary>
            public void setup(RouterDetail a)
            {
                System.Threading.Thread.Sleep(200);
                // Recorded before throwing, so the tests can check what was sent even when the
                // upload fails.
                Sent = a;
                if (error != null) throw error;
            }

            /// <summary>
            /// A fresh exception for each call; every other member throws it, so a page calling
            /// anything but setup would hit NotSupportedException.
            /// </summary>
            static Exception No { get { return new NotSupportedException(); } }
            public bool isPrepared() => throw No; public bool IsWanConnected() => throw No; public void Prepare() => throw No;
            public List<SSID> getApList() => throw No; public List<Device> getDeviceList(string id) => throw No; public List<Filter> getFilter() => throw No;
            public List<History> getHistory(string id) => throw No; public SSID getMainSSIDInfo() => throw No; public List<Recommend> getRecommend() => throw No;
            public void updateInfo(Device a) => throw No; public WPSStatus getWPSStatus() => throw No; public RouterDetail getWanInfo() => throw No;
            public void startWPS() => throw No; public void startScan() => throw No; public void cancelWPS() => throw No;
            public void updateLicense(LicenseKey key) => throw No; public LicenseKey getLicense() => throw No; public int apiVersion() => throw No;
            public void checkLogin(Account a) => throw No; public ApiValues.Version getVersion() => throw No;
        }

        static SSID Ssid(SSIDCategory category, Band band, string ssid)
        {
            // Each SSID gets the password ssid + "-pass" and WPA2-AES; for example, home gets
            // home-pass.
            return new SSID { category = category, band = band, ssid = ssid, pass = ssid + "-pass", type = EncryptionType.WPA2_AES };
        }

        /// <summary>
        /// Uploads temp (as edit leaves it) against a router whose detail has PPPoE isp/isppw, main SSIDs
        /// home / home5 and the key "". Returns what setup was given; c tells where the page went.
        /// </summary>
        static RouterDetail Upload(UiThread ui, Exception error, Action<RouterDetail> edit, out Context c)
        {
            c = new Context(null);
            var fake = new FakeApi(error);
            // One router goes into both Context.router and the session, with FakeApi as its api,
            // so the upload's setup call lands on the fake.
            c.router = c.session.router = new Router
            {
                mac = "02:00:00:00:00:09", api = fake,
                detail = new RouterDetail
                {
                    mode = Mode.ROUTER, type = WanType.PPPOE, pppoe = new PPPoE { user = "isp", pass = "isppw" }, key = new LicenseKey { key = "" },
                    ap = new AccessPoint { available5g = true, ssids = new List<SSID> { Ssid(SSIDCategory.MAIN, Band.Frequency_2G, "home"), Ssid(SSIDCategory.MAIN, Band.Frequency_5G, "home5") } },
                },
            };
            var t = c.session.temp;
            // Every case gets a new account, while the key matches the router's empty one, so the
            // key counts as changed only when edit replaces it.
            t.account = new Account { user = "root", pass = "rootpw" };
            t.key = new LicenseKey { key = "" };
            edit(t);
            c.current = PageType.Easy_Upload;
            new UploadViewModel(c);
            // An out parameter cannot be captured by a lambda, so the Pump condition reads this
            // local copy.
            var ctx = c;
            // Waits for any page change, because success and the different failures each end on a
            // different page.
            Assert.True(ui.Pump(() => ctx.current != PageType.Easy_Upload));
            return fake.Sent;
        }

        [Fact]
        public void Upload_SendsOnlyWhatChanged_SortsErrorsIntoCriticalErrorAndWarn()
        {
            // Deleted first, so the lines checked below come from this test's uploads.
            var diagnose = PathUtil.CombineApplicationPath(DiagnoseErrorFile);
            File.Delete(diagnose);
            using (var ui = new UiThread())
            {
                Context c;
                // Router mode, PPPoE as the router has it, main 2.4 GHz unchanged: only the new SSIDs go.
                var sent = Upload(ui, new WanNotConnecting("回線に接続できません"), t =>
                {
                    t.mode = Mode.ROUTER; t.type = WanType.PPPOE; t.pppoe = new PPPoE { user = "isp", pass = "isppw" };
                    t.ap = new AccessPoint { ssids = new List<SSID> { Ssid(SSIDCategory.MAIN, Band.Frequency_2G, "home"), Ssid(SSIDCategory.MAIN, Band.Frequency_5G, "new5"), Ssid(SSIDCategory.GUEST, Band.Frequency_2G, "guest") } };
                }, out c);
                // The PPPoE settings equal the router's, so pppoe is sent as null, and the
                // unchanged key is null too, while the new account goes.
                Assert.Equal(new object[] { Mode.ROUTER, WanType.PPPOE, null, "root", null }, new object[] { sent.mode, sent.type, sent.pppoe, sent.account.user, sent.key });
                // Main 2.4 GHz home equals the router's, so only the changed 5 GHz main and the
                // new guest SSID are sent.
                Assert.Equal(new[] { "new5", "guest" }, sent.ap.ssids.Select(a => a.ssid));
                // WanNotConnecting ends on the upload error page with its message in dialogMsg.
                Assert.Equal(new[] { PageType.Easy_UploadError.ToString(), "回線に接続できません" }, new[] { c.current.ToString(), c.dialogMsg });
                // The failure is also written to the diagnose file, with the message and the
                // router's mac on their own lines.
                Assert.Contains("message:回線に接続できません", File.ReadAllLines(diagnose));
                Assert.Contains("mac:02:00:00:00:00:09", File.ReadAllLines(diagnose));

                // Fixed IP goes with its addresses; a changed key goes. No error: on to the reboot page.
                var inf = new WanNetwork { ip = IPAddress.Parse("203.0.113.10"), subnetmask = IPAddress.Parse("255.255.255.0"), gateway = IPAddress.Parse("203.0.113.1"), dns1 = IPAddress.Parse("203.0.113.2") };
                sent = Upload(ui, null, t => { t.type = WanType.STATIC; t.inf = inf; t.key = new LicenseKey { key = "no-such-key" }; }, out c);
                Assert.Equal(new object[] { WanType.STATIC, inf, "no-such-key", null }, new object[] { sent.type, sent.inf, sent.key.key, sent.ap });
                // On success dialogMsg is left as the empty string.
                Assert.Equal(new[] { PageType.Easy_UploadReboot.ToString(), "" }, new[] { c.current.ToString(), c.dialogMsg });

                // Access-point mode sends no WAN settings; a refused account is critical.
                sent = Upload(ui, new UserNotValid("ユーザー名が違います"), t => { t.mode = Mode.AP; t.pppoe = new PPPoE { user = "x", pass = "y" }; }, out c);
                // Even with PPPoE credentials in temp, AP mode sends pppoe as null.
                Assert.Equal(new object[] { Mode.AP, null }, new object[] { sent.mode, sent.pppoe });
                // UserNotValid counts as critical and returns to Splash.
                Assert.Equal(PageType.Splash, c.current);

                // Converter mode sends no access point; a key that can't be registered is only a warning.
                sent = Upload(ui, new LicenseCannotRegister("ライセンスを登録できません"), t => { t.mode = Mode.CONVERTER; t.ap = new AccessPoint { ssids = new List<SSID> { Ssid(SSIDCategory.GUEST, Band.Frequency_2G, "guest") } }; }, out c);
                Assert.Null(sent.ap);
                // The warning still moves on to the reboot page, but carries its message for
                // display.
                Assert.Equal(new[] { PageType.Easy_UploadReboot.ToString(), "ライセンスを登録できません" }, new[] { c.current.ToString(), c.dialogMsg });

                // Any other failure is critical too.
                Upload(ui, new ApplicationException("server error"), t => { }, out c);
                // A plain ApplicationException also lands on Splash and is written to the diagnose
                // file.
                Assert.Equal(PageType.Splash, c.current);
                Assert.Contains("message:server error", File.ReadAllLines(diagnose));
            }
            // Removed again, so the diagnose output does not outlive the test.
            File.Delete(diagnose);
        }

        [Fact]
        public void Upload_TheStandInRefusesAKey_ShownOnTheErrorPage()
        {
            stand = new RouterStandIn("127.0.0.2", "admin", "pw").Start();
            using (var ui = new UiThread())
            {
                var c = new Context(null);
                c.router = c.session.router = c.wifi.searchRouter().Single();
                Login(c, ui, "admin", "pw");
                // The detail read here is what the upload compares temp against.
                c.session.router.detail = c.session.router.api.getWanInfo();
                var t = c.session.temp;
                t.mode = Mode.ROUTER; t.type = WanType.DHCP; t.account = new Account { user = "root", pass = "rootpw" };
                t.key = new LicenseKey { key = "no-such-key" }; // as the licence page saves an entered key
                c.current = PageType.Easy_Upload;
                new UploadViewModel(c);
                Assert.True(ui.Pump(() => c.current == PageType.Easy_UploadError));
                Assert.Equal("ライセンスキーが正しくありません", new UploadErrorViewModel(c).Msg);
                Assert.Equal("admin", stand.State.User); // refused before any change
                // Question leads from the error page to the error support page.
                new UploadErrorViewModel(c).Question();
                Assert.Equal(PageType.Easy_ErrorSupport, c.current);
            }
            // The failed upload wrote the diagnose file, so it is removed after the test.
            File.Delete(PathUtil.CombineApplicationPath(DiagnoseErrorFile));
        }
    }
}
