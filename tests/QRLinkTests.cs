/*
 * Checks how QRLinkViewModel turns a router's main SSIDs into the QR text and the message
 * explaining what was left out. It runs once end to end against RouterStandIn after a login, and
 * then on hand-built RouterDetail values. It also checks the password and SSID rules ValidSSID
 * applies. In the QR text, T counts the SSIDs encoded, and each one adds S, E and P fields
 * numbered from 1.
 */
using System.Collections.Generic;
using System.Linq;
using MileRa.Stubs;
using MileRa.ViewModels.KidsTimer2;
using MileRa.ViewModels.Top;
using MileRa.ViewModels;
using MileRa.ViewModels.Constants;
using MileRa.ViewModels.QRLink;
using MileRa.ViewModels.Validation;
using Xunit;
using static MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    /// <summary>
    /// The QR text and its rules: which main SSIDs go into the code and why one is left out.
    /// </summary>
    public class QRLinkTests
    {
        /// <summary>
        /// The default WPA2_AES shows up as E:2 in the QR text. MIXED gives 3 and WEP gives 1.
        /// </summary>
        static SSID Main(Band band, string ssid, string pass, EncryptionType type = EncryptionType.WPA2_AES)
        {
            return new SSID { category = SSIDCategory.MAIN, band = band, ssid = ssid, pass = pass, type = type };
        }

        static QRLinkViewModel QR(bool has5g, params SSID[] ssids)
        {
            // The router is set directly on the Context, so no search, login or network is
            // involved.
            var context = new Context(null);
            context.router = new Router { detail = new RouterDetail { ap = new AccessPoint { available5g = has5g, ssids = new List<SSID>(ssids) } } };
            return new QRLinkViewModel(context);
        }

        [Fact]
        public void QRTextAndSsidPageShowTheRoutersMainSsids()
        {
            // UiThread takes over the synchronization context, so the login's background
            // completions run only when Pump is called on this thread.
            using (var ui = new UiThread())
            using (var router = new RouterStandIn("127.0.0.2", "admin", "pw").Start())
            {
                var context = new Context(null);
                // The search address comes from tests/App.config, so exactly one router, the
                // RouterStandIn, is expected.
                context.router = context.wifi.searchRouter().Single();
                new TopMenuViewModel(context).QRcode();
                var login = new LoginViewModel(context) { User = "admin", Password = "pw" };
                login.RightButton();
                // Pump runs posted work until SuccessFlag is set, and returns false if the timeout
                // passes first.
                Assert.True(ui.Pump(() => context.SuccessFlag));

                // What SsidMenu's GetWanInfo fetches and stores before it opens either page.
                context.router.detail = context.router.api.getWanInfo();
                // Both main SSIDs differ and are valid, so T:2. The values come from
                // RouterStandIn's initial state.
                Assert.Equal("V:2 T:2 S1:milera-2g E1:2 P1:main2gpass S2:milera-5g E2:2 P2:main5gpass", new QRLinkViewModel(context).MainQRcode);
                var ssids = new DisplaySSIDViewModel(context);
                // Each display field carries its label prefix, so the view shows these strings as
                // they are.
                Assert.Equal(new[] { "2.4GHz", "SSID    milera-2g", "パスワード　main2gpass", "暗号方式　WPA2 AES" }, new[] { ssids.Main2g.Type, ssids.Main2g.SSID, ssids.Main2g.Pass, ssids.Main2g.Enc });
                Assert.Equal("SSID    milera-5g", ssids.Main5g.SSID);
            }
        }

        [Fact]
        public void BothBandsOneBandOrNone()
        {
            // Two distinct valid SSIDs give T:2 with no message. The 5G entry uses MIXED, so E2:3.
            var both = QR(true, Main(Band.Frequency_2G, "home", "pass2g"), Main(Band.Frequency_5G, "home5", "pass5g", EncryptionType.MIXED));
            Assert.Equal("V:2 T:2 S1:home E1:2 P1:pass2g S2:home5 E2:3 P2:pass5g", both.MainQRcode);
            Assert.Null(both.mainErrMsg);

            // With has5g false, only the 2.4 GHz entry is encoded, and WEP gives E1:1.
            var no5g = QR(false, Main(Band.Frequency_2G, "home", "pass2g", EncryptionType.WEP));
            Assert.Equal("V:2 T:1 S1:home E1:1 P1:pass2g", no5g.MainQRcode);

            // When both bands have the same SSID and password, only the 2.4 GHz entry goes in, and
            // a message says so.
            var same = QR(true, Main(Band.Frequency_2G, "home", "pass2g"), Main(Band.Frequency_5G, "home", "pass2g"));
            Assert.Equal("V:2 T:1 S1:home E1:2 P1:pass2g", same.MainQRcode);
            Assert.Equal("メイン(2GHz)のSSIDをQRコードで表示しています。2.4GHzと5GHzのSSIDが同じです。\r\n", same.mainErrMsg);

            // The 2.4 GHz SSID now contains a space, the only change from the first case. It is
            // dropped and the 5 GHz entry is encoded alone.
            var only5g = QR(true, Main(Band.Frequency_2G, "my home", "pass2g"), Main(Band.Frequency_5G, "home5", "pass5g"));
            Assert.Equal("V:2 T:1 S1:home5 E1:2 P1:pass5g", only5g.MainQRcode);
            Assert.StartsWith("メイン(5GHz)のSSIDをQRコードで表示しています。メイン(2.4GHz)のSSIDとパスワードがQRLinkに対応していません。", only5g.mainErrMsg);

            // The 2.4 GHz SSID has no password, and "abc" is shorter than the accepted length.
            // With neither usable the code is null, and both reasons are joined in one message.
            var none = QR(true, Main(Band.Frequency_2G, "home", "", EncryptionType.None), Main(Band.Frequency_5G, "home5", "abc"));
            Assert.Null(none.MainQRcode);
            Assert.Equal("メイン(2.4GHz)のSSIDには、パスワードが設定されていません。\r\n" + Message.INVALID_5G_SSID_FOR_QR_LINK, none.mainErrMsg);

            // No SSIDs at all gives no code and the missing-2.4 GHz message.
            var missing = QR(false);
            Assert.Null(missing.MainQRcode);
            Assert.Equal(Message.HAS_NOT_MAIN_2G_SSID, missing.mainErrMsg);
        }

        [Fact]
        public void QRPasswordRules()
        {
            // Five characters including '-' and '_' pass. Four and twenty-seven characters fail on
            // length, and a space fails on character.
            Assert.Equal(ValidSSID.PassError.NO_ERROR, ValidSSID.checkPassForQRLink("ab-_9"));
            Assert.Equal(ValidSSID.PassError.INVALID_LEN, ValidSSID.checkPassForQRLink("abcd"));
            Assert.Equal(ValidSSID.PassError.INVALID_LEN, ValidSSID.checkPassForQRLink(new string('a', 27)));
            Assert.Equal(ValidSSID.PassError.INVALID_CHAR, ValidSSID.checkPassForQRLink("pass word"));
            // A 33-character SSID fails on length.
            Assert.Equal(ValidSSID.SSIDError.INVALID_LEN, ValidSSID.checkSSIDChar(new string('a', 33)));
        }
    }
}
