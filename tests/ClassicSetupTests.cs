using System;
using System.Collections.Generic;
using System.Linq;
using MileRa.Stubs;
using MileRa.ViewModels;
using MileRa.ViewModels.ClassicSetup;
using MileRa.ViewModels.Top;
using Xunit;
using static MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    /// <summary>
    /// Classic setup: router mode with a fixed IP (J6) and converter mode joining an upstream AP (J7)
    /// against the router stand-in; then the rules they rest on.
    /// </summary>
    public class ClassicSetupTests : IDisposable
    {
        /// <summary>
        /// Set only by ModePage and null in tests that never call it, which is why Dispose checks
        /// for null before disposing.
        /// </summary>
        RouterStandIn stand;

        public void Dispose() { if (stand != null) stand.Dispose(); }

        /// <summary>
        /// Top_SelectRouter finds the stand-in, its mode button opens the mode page, and the user logs in
        /// (the Login dialog's own view model).
        /// </summary>
        SelectRouterModeViewModel ModePage(Context c, UiThread ui)
        {
            stand = new RouterStandIn("127.0.0.2", "admin", "pw").Start();
            var select = new SelectRouterViewModel(c);
            c.current = PageType.Top_SelectRouter;
            // The selection page searches asynchronously, so pumping until Router1 has a router
            // ensures BtnMode has something to act on.
            Assert.True(ui.Pump(() => select.Router1.router != null));
            // Index "0" picks the first router found, and the assert after it shows this button
            // leads to the classic mode page.
            select.BtnMode("0");
            Assert.Equal(PageType.Classic_SelectRouterMode, c.current);
            EasySetupTests.Login(c, ui, "admin", "pw");
            // Built only after the login has succeeded, on the same Context the earlier pages
            // moved.
            return new SelectRouterModeViewModel(c);
        }

        [Fact]
        public void ClassicSetup_RouterModeWithFixedIP_ReachesTheRouterAndTheWiFiProfiles()
        {
            using (var ui = new UiThread())
            {
                var c = new Context(null);
                // Router mode starts an asynchronous WAN read, so the page change is awaited with
                // Pump rather than asserted at once.
                ModePage(c, ui).SetRouterMode();
                Assert.True(ui.Pump(() => c.current == PageType.Classic_WanDHCP)); // the router reports DHCP
                // Manual leads to the WAN type choice, where IP picks fixed addressing; together
                // they turn the DHCP result into a static setup.
                new WanDHCPViewModel(c).Manual();
                new SelectWanTypeViewModel(c).IP();
                new WanStaticViewModel(c) { Ip = "203.0.113.10", GateWay = "203.0.113.1", Subnet = "255.255.255.0", DNS1 = "203.0.113.2" }.Next();
                // Only three SSIDs are given; guest 5 GHz stays unset, so the router ends up with
                // no guest5g entry.
                new AccessPointViewModel(c) { Main2gSSID = "home-2g", Main2gPass = "home2gpass", Main5gSSID = "home-5g", Main5gPass = "home5gpass", Guest2gSSID = "guest-2g", Guest2gPass = "guest2gpass" }.Next();
                new AccountViewModel(c) { User = "root", Password = "rootpw" }.Next();
                new KidsTimerViewModel(c).Next();
                var confirm = new ConfirmationViewModel(c);
                // setAP reads Visible in router mode, while the mode-buttons test below shows it
                // Hidden in AP mode; SSID3 carries the main 5 GHz name.
                Assert.Equal(new[] { "固定IP", "203.0.113.10", "203.0.113.1", "255.255.255.0", "Visible", "home-5g" },
                    new[] { confirm.WanType, confirm.Wan1, confirm.Wan2, confirm.Subnet, confirm.setAP, confirm.SSID3.SSID });
                confirm.Next();
                Assert.Equal(PageType.Classic_Upload, c.current);

                // Constructing the upload page starts the upload by itself; no method is called,
                // and Pump waits for the move to the reboot page.
                new UploadViewModel(c);
                Assert.True(ui.Pump(() => c.current == PageType.Classic_UploadReboot));
                var s = stand.State;
                Assert.Equal(new[] { "router", "static", "203.0.113.10", "255.255.255.0", "203.0.113.1", "203.0.113.2", "", "root", "rootpw" },
                    new[] { s.Wan.mode, s.Wan.type, s.Wan.ip, s.Wan.subnetmask, s.Wan.gateway, s.Wan.dns1, s.Wan.dns2, s.User, s.Pass });
                Assert.Equal(new[] { "home-2g", "home-5g", "guest-2g" }, new[] { s.Ssids.main2g.ssid, s.Ssids.main5g.ssid, s.Ssids.guest2g.ssid });
                Assert.Null(s.Ssids.guest5g);
                // HasProfile connects the first wireless interface by profile name, so this holds
                // only where a profile with each of these names exists.
                Assert.True(new[] { "home-2g", "home-5g", "guest-2g" }.All(EasySetupTests.HasProfile));

                new UploadRebootViewModel(c);
                // Rebooting and reconnecting take longer, so Pump is given a 30000 limit here
                // instead of its default.
                Assert.True(ui.Pump(() => c.current == PageType.Classic_UploadFinish, 30000));
                new UploadFinishViewModel(c).Next();
                new SupportViewModel(c).Next();
                Assert.Equal(PageType.Classic_SetupFinish, c.current);
                // Checked last, so an error reported on the UI thread anywhere in the flow fails
                // the test.
                Assert.Empty(ui.Errors);
            }
        }

        [Fact]
        public void ClassicSetup_ConverterModeJoinsTheChosenUpstreamAP()
        {
            using (var ui = new UiThread())
            {
                var c = new Context(null);
                ModePage(c, ui).SetConverterMode(); // startScan, then getApList until the scan is complete
                Assert.True(ui.Pump(() => c.current == PageType.Classic_SelectAP));
                var select = new SelectApViewModel(c);
                Assert.Equal(new[] { "neighbour-2g", "neighbour-5g", "cafe-free", "その他" }, select.ApList.Select(a => a.ssid));
                // Picks the first entry, neighbour-2g, so the confirm page later reports the
                // 2.4GHz band for it.
                select.BtnAp("0");
                // Only the upstream password is typed; the SSID comes from the chosen AP.
                new LanSsidViewModel(c) { Password = "upstream-pw" }.Next();
                new AccountLanSSIDViewModel(c) { User = "root", Password = "rootpw" }.Next();
                var confirm = new ConfirmLanSsidViewModel(c);
                Assert.Equal(new[] { "子機モード", "neighbour-2g", "2.4GHz", "root" }, new[] { confirm.RouterMode, confirm.SSID.SSID, confirm.SSID.Band, confirm.Account.User });
                confirm.Next();
                Assert.True(ui.Pump(() => c.current == PageType.Classic_SetupFinish));
                var s = stand.State;
                Assert.Equal(new[] { "converter", "neighbour-2g", "upstream-pw", "root", "rootpw", "milera-2g" }, new[] { s.Wan.mode, s.Lan.ssid, s.Lan.pass, s.User, s.Pass, s.Ssids.main2g.ssid });
                Assert.Empty(ui.Errors);
            }
        }

        [Fact]
        public void ModePage_AFailedWanReadGoesToSplash_NotOnWithAnEarlierDetail()
        {
            using (var ui = new UiThread())
            {
                var c = new Context(null);
                var page = ModePage(c, ui);
                // With this cached PPPoE detail, a page that moved on from stale data would head
                // for a PPPoE page; the test expects Splash instead.
                c.session.router.detail = new RouterDetail { type = WanType.PPPOE }; // read earlier
                // The login check passes, then the router forgets it and its password changes: reading the WAN info is refused.
                stand.Log = new EasySetupTests.After("/login", () => { stand.State.Sessions.Clear(); stand.State.Pass = "pw2"; });
                page.SetRouterMode();
                // Waits for any move away from the mode page, and the next line then requires that
                // move to be Splash.
                Assert.True(ui.Pump(() => c.current != PageType.Classic_SelectRouterMode));
                Assert.Equal(PageType.Splash, c.current);
            }
        }

        [Fact]
        public void WanStatic_ChecksFormatSameSubnetAndOptionalDns2()
        {
            var c = new Context(null);
            // An empty WanNetwork gives the page blank initial values, so all four required fields
            // start out in error.
            c.session.router = new Router { detail = new RouterDetail { type = WanType.STATIC, inf = new WanNetwork() } };
            var page = new WanStaticViewModel(c);
            // InputError joins one message per failing field with CRLF, in field order: IP,
            // gateway, subnet, DNS1.
            Assert.Equal("IPアドレスは入力必須です。\r\nデフォルトゲートウェイは入力必須です。\r\nサブネットマスクは入力必須です。\r\nDNS1は入力必須です。", page.InputError);
            page.Ip = "192.168.1";
            page.GateWay = "192.168.1.x";
            // Each malformed address gets the same format message, so the first two lines repeat,
            // and the still-empty subnet and DNS1 keep theirs.
            Assert.Equal("IPアドレスの形式になっていません。\r\nIPアドレスの形式になっていません。\r\nサブネットマスクは入力必須です。\r\nDNS1は入力必須です。", page.InputError);
            page.Ip = "192.168.1.10";
            page.GateWay = "192.168.2.1";
            page.Subnet = "255.255.255.0";
            page.DNS1 = "192.168.1.1";
            Assert.Equal("IPアドレスとデフォルトゲートウェイが同一ネットワーク上にありません。", page.InputError);
            page.GateWay = "192.168.1.1";
            // DNS2 is optional, but when given it must still be a full four-part address.
            page.DNS2 = "8.8.8";
            Assert.Equal("IPアドレスの形式になっていません。", page.InputError);
            page.DNS2 = "";
            // With DNS2 cleared the form is valid again, and Next stores null for it rather than
            // an empty address.
            Assert.True(page.NextCommand.CanExecute(null));
            page.Next();
            var t = c.session.temp;
            // The session's temp receives router mode, the static type and parsed IPAddress
            // values, compared here through ToString.
            Assert.Equal(new object[] { Mode.ROUTER, WanType.STATIC, "192.168.1.10", "192.168.1.1", null }, new object[] { t.mode, t.type, t.inf.ip.ToString(), t.inf.gateway.ToString(), t.inf.dns2 });
            Assert.Equal(PageType.Classic_AccessPoint, c.current);
        }

        [Fact]
        public void SelectAp_NineAPagePlusOther_LanSsidChecks()
        {
            var c = new Context(null);
            c.session.router = new Router();
            // Eighteen access points fill exactly two pages of nine.
            c.apList = Enumerable.Range(1, 18).Select(i => new SSID { category = SSIDCategory.ANOTHER, ssid = "ap" + i, type = EncryptionType.MIXED }).ToList();
            var select = new SelectApViewModel(c);
            var raised = new List<string>();
            // Records every raised property name, so the test can show that paging notifies about
            // ApList alone.
            select.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            // Each page shows nine scanned APs followed by the その他 entry.
            Assert.Equal(Enumerable.Range(1, 9).Select(i => "ap" + i).Concat(new[] { "その他" }), select.ApList.Select(a => a.ssid));
            select.BtnScroll();
            Assert.Equal(Enumerable.Range(10, 9).Select(i => "ap" + i).Concat(new[] { "その他" }), select.ApList.Select(a => a.ssid));
            select.BtnScroll(); // two full pages: back to the first, not to a page with その他 alone
            Assert.Equal("ap1", select.ApList[0].ssid);
            // Both scrolls raised notifications, and all of them were for ApList.
            Assert.Equal(new[] { "ApList" }, raised.Distinct());

            select.BtnAp("9"); // その他: the SSID is typed in
            Assert.Equal(PageType.Classic_LanSsid, c.current);
            var lan = new LanSsidViewModel(c);
            // IsOtherSSID is exposed as a string, "True" here, because the typed-in entry was
            // chosen.
            Assert.Equal("True", lan.IsOtherSSID);
            // With nothing typed, InputError holds two CRLF-joined messages, one for the SSID and
            // one for the password.
            Assert.Equal("SSIDが入力されていません。\r\n認証方式が「なし」以外の場合、入力必須です。", lan.InputError);
            lan.SSID = "my ap";
            lan.Password = "short";
            // The space in "my ap" and the five-character password each fail their own rule, so
            // two messages appear.
            Assert.Equal("SSIDに使用できる文字は半角英数、「-」「_」のみです。\r\n8文字以上64文字以内で入力してください。", lan.InputError);
            lan.SSID = "upstream";
            lan.Band = "5GHz";
            lan.EncType = "なし"; // no password then
            // Choosing no encryption clears the password, disables its field (PassEnable "False")
            // and removes its error.
            Assert.Equal(new[] { "", "", "False" }, new[] { lan.InputError, lan.Password, lan.PassEnable });
            lan.Next();
            var sta = c.session.temp.sta.ssid;
            // The station SSID is stored in temp.sta, with the band and encryption choices mapped
            // to their enum values.
            Assert.Equal(new object[] { SSIDCategory.ANOTHER, "upstream", Band.Frequency_5G, EncryptionType.None }, new object[] { sta.category, sta.ssid, sta.band, sta.type });
            Assert.Equal(PageType.Classic_AccountLanSSID, c.current);
            // A fresh Context has no station SSID, so Save reports failure by returning false.
            Assert.False(new LanSsidViewModel(new Context(null)).Save()); // no station SSID to store
        }

        /// <summary>
        /// Builds a main SSID with the fixed password homepass and WPA2-AES, for the access-point
        /// checks below.
        /// </summary>
        static SSID Main(Band band, string ssid)
        {
            return new SSID { category = SSIDCategory.MAIN, band = band, ssid = ssid, pass = "homepass", type = EncryptionType.WPA2_AES };
        }

        [Fact]
        public void ModeButtonsFollowTheRouter_ConfirmationHidesTheWanOutsideRouterMode_SkipGuestCopiesTo5GHz()
        {
            var c = new Context(null);
            // Only router and converter are selectable, so only those two of the four mode buttons
            // are enabled.
            c.router = new Router { selectable = new List<Mode> { Mode.ROUTER, Mode.CONVERTER } };
            c.last = PageType.Top_SelectRouter;
            var mode = new SelectRouterModeViewModel(c);
            Assert.Equal(new[] { true, false, true, false }, new[] { mode.RouterModeIsEnabled, mode.ApModeIsEnabled, mode.ConverterModeIsEnabled, mode.RepeaterModeIsEnabled });
            Assert.Same(c.router, c.session.router);

            // Access-point mode, the router's 5 GHz main SSID the same as 2.4 GHz: "same settings" is ticked.
            c.router.detail = new RouterDetail { account = new Account { user = "admin", pass = "pw" }, ap = new AccessPoint { available5g = true, ssids = new List<SSID> { Main(Band.Frequency_2G, "home"), Main(Band.Frequency_5G, "home") } } };
            c.session.temp.mode = Mode.AP;
            var ap = new AccessPointViewModel(c);
            // The router's identical 2.4 GHz and 5 GHz main names make the page start with the
            // same-settings box ticked.
            Assert.True(ap.checkbox);
            ap.Main2gSSID = "new-home";
            // With the box ticked, SkipGuest copies the new 2.4 GHz name to 5 GHz, saves the guest
            // SSIDs empty and moves to the account page.
            ap.SkipGuest();
            Assert.Equal(PageType.Classic_Account, c.current);
            var saved = c.session.temp.ap.ssids;
            Assert.Equal(new[] { "new-home", "new-home" }, new[] { Band.Frequency_2G, Band.Frequency_5G }.Select(b => saved.Single(a => a.category == SSIDCategory.MAIN && a.band == b).ssid));
            Assert.True(saved.Where(a => a.category == SSIDCategory.GUEST).All(a => a.ssid == ""));

            var confirm = new ConfirmationViewModel(c);
            // Outside router mode both WAN sections are Hidden and WanType is null, yet SSID3
            // still shows the copied 5 GHz name.
            Assert.Equal(new[] { "Hidden", "Hidden", null, "new-home" }, new[] { confirm.setAP, confirm.setNotPPPoE, confirm.WanType, confirm.SSID3.SSID });
        }
    }
}
