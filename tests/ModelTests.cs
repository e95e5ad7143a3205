/*
 * Checks the model layer from outside. Each helper's parse must invert its own name and display
 * strings and fall back to a fixed default on unknown text. RestRequest.add must flatten a
 * RouterDetail into form parameters whose set depends on the mode. Router must compare by value.
 * Params and Ssid build the inputs, and each fact asserts on the flattened parameter map or on
 * equality results.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MileRa.Apis;
using MileRa.Utility;
using RestSharp;
using Xunit;
using static MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    /// <summary>
    /// The router model: the helpers that parse and name the router's strings, the setup request
    /// that RestRequestUtils builds, and value equality.
    /// </summary>
    public class ModelTests
    {
        [Fact]
        public void HelpersRoundTripAndFallBack()
        {
            // Every listed mode must survive a round trip through both its wire name and its
            // display text, so changing a string in either table breaks this loop.
            foreach (Mode m in new[] { Mode.ROUTER, Mode.AP, Mode.CONVERTER, Mode.REPEATER })
            {
                Assert.Equal(m, ModeHelper.parse(ModeHelper.name(m)));
                Assert.Equal(m, ModeHelper.parse(ModeHelper.display(m)));
            }
            // A display string passed straight to parse still maps to REPEATER. Unknown text and
            // null do not throw; both fall back to ROUTER.
            Assert.Equal(Mode.REPEATER, ModeHelper.parse("中継機モード"));
            Assert.Equal(Mode.ROUTER, ModeHelper.parse("bogus"));
            Assert.Equal(Mode.ROUTER, ModeHelper.parse(null));

            // parse accepts the lower-case wire name. Unknown text falls back to STATIC, not to
            // the first member.
            Assert.Equal(WanType.PPPOE, WanTypeHelper.parse("pppoe"));
            Assert.Equal(WanType.STATIC, WanTypeHelper.parse("bogus"));
            Assert.Equal("固定IP", WanTypeHelper.display(WanType.STATIC));

            foreach (var e in EncryptionTypeHelper.all())
                Assert.Equal(e, EncryptionTypeHelper.parse(EncryptionTypeHelper.name(e)));
            // "WPA3" is not a name parse knows, so it yields the fallback WPA2_AES.
            Assert.Equal(EncryptionType.WPA2_AES, EncryptionTypeHelper.parse("WPA3"));

            foreach (var b in BandHelper.all())
                Assert.Equal(b, BandHelper.parse(BandHelper.name(b)));
            // This spelling is not one that parse recognises, so it falls back to Frequency_2G
            // even though it reads as 5 GHz.
            Assert.Equal(Band.Frequency_2G, BandHelper.parse("5 GHz"));

            Assert.Equal(SSIDCategory.GUEST, SSIDCategoryHelper.parse(SSIDCategoryHelper.name(SSIDCategory.GUEST)));
            Assert.Equal(WPSStatus.COMPLETE, WPSStatusHelper.parse("COMPLETE"));
            // Unknown WPS text yields IDLE, so a poll loop never sees an unexpected state.
            Assert.Equal(WPSStatus.IDLE, WPSStatusHelper.parse("what"));

            // Empty and non-numeric text give null, "0" gives false and "1" gives true.
            // Assert.Equal compares the two sequences element by element.
            Assert.Equal(new bool?[] { null, null, false, true }, new[] { "", "yes", "0", "1" }.Select(a => a.ToBoolNull()));
            // IsNullOrEmpty is called as an extension on a null array and must return true rather
            // than throw.
            Assert.True(((byte[])null).IsNullOrEmpty());
        }

        /// <summary>
        /// Flattens the parameters that add puts on the request into a name-to-value map.
        /// ToDictionary throws on a repeated name, so any duplicate parameter fails the test. The
        /// string cast throws if any value is not a string.
        /// </summary>
        static Dictionary<string, string> Params(RouterDetail detail)
        {
            var req = new RestRequest();
            req.add(detail);
            return req.Parameters.ToDictionary(p => p.Name, p => (string)p.Value);
        }

        /// <summary>
        /// The password is derived from the name, so "m5" gives "m5pass". The setup test relies on
        /// this for mainPass5g.
        /// </summary>
        static SSID Ssid(SSIDCategory c, Band b, string name)
        {
            return new SSID { category = c, band = b, ssid = name, pass = name + "pass", type = EncryptionType.MIXED };
        }

        [Fact]
        public void SetupRequestCarriesWanOnlyInRouterMode()
        {
            // Router mode with PPPoE: the user goes out as wanUser. wanIp is absent even though
            // inf.ip is set, so address fields follow the WAN type rather than what is filled in.
            var pppoe = new RouterDetail { mode = Mode.ROUTER, type = WanType.PPPOE, pppoe = new PPPoE { user = "u", pass = "p" }, inf = new WanNetwork { ip = IPAddress.Parse("10.0.0.2") } };
            var p = Params(pppoe);
            Assert.Equal("router", p["wanMode"]);
            Assert.Equal("pppoe", p["wanType"]);
            Assert.Equal("u", p["wanUser"]);
            Assert.False(p.ContainsKey("wanIp"));

            // With STATIC, the address is sent. An unset second DNS server goes out as an empty
            // string rather than being left out.
            var fixedIp = new RouterDetail { mode = Mode.ROUTER, type = WanType.STATIC, inf = new WanNetwork { ip = IPAddress.Parse("10.0.0.2"), subnetmask = IPAddress.Parse("255.0.0.0") } };
            p = Params(fixedIp);
            Assert.Equal("static", p["wanType"]);
            Assert.Equal("10.0.0.2", p["wanIp"]);
            Assert.Equal("", p["wanDns2"]);

            // In AP mode only wanMode is sent. The WAN type and PPPoE credentials are dropped even
            // though they are set.
            p = Params(new RouterDetail { mode = Mode.AP, type = WanType.PPPOE, pppoe = new PPPoE { user = "u", pass = "p" } });
            Assert.Equal("ap", p["wanMode"]);
            Assert.False(p.ContainsKey("wanType"));
            Assert.False(p.ContainsKey("wanUser"));
        }

        [Fact]
        public void SetupRequestNamesSsidsByCategoryAndBand()
        {
            // Parameter names combine category, field and band, so MAIN with the 5G password
            // becomes mainPass5g. The station SSID goes out as lanSsid.
            var detail = new RouterDetail
            {
                mode = Mode.CONVERTER,
                ap = new AccessPoint { ssids = new List<SSID> { Ssid(SSIDCategory.MAIN, Band.Frequency_2G, "m2"), Ssid(SSIDCategory.MAIN, Band.Frequency_5G, "m5"), Ssid(SSIDCategory.GUEST, Band.Frequency_2G, "g2"), Ssid(SSIDCategory.GUEST, Band.Frequency_5G, "g5") } },
                sta = new Station { ssid = Ssid(SSIDCategory.ANOTHER, Band.Frequency_5G, "up") },
                account = new Account { user = "admin", pass = "pw" },
                key = new LicenseKey { key = "" }
            };
            var p = Params(detail);
            Assert.Equal("m2", p["mainSsid2g"]);
            Assert.Equal("m5pass", p["mainPass5g"]);
            Assert.Equal("g2", p["guestSsid2g"]);
            // MIXED is sent as its display text, not as an enum name.
            Assert.Equal("WPA/WPA2 Mixed", p["guestType5g"]);
            Assert.Equal("up", p["lanSsid"]);
            Assert.Equal("admin", p["user"]);
            // An empty licence key is still sent, as an empty parameter.
            Assert.Equal("", p["key"]);
        }

        /// <summary>
        /// Only the MAC varies between calls. Each call builds its own selectable list, so changing
        /// one router's list leaves the other's alone.
        /// </summary>
        static Router NewRouter(string mac)
        {
            return new Router { type = "LorvoRo", mac = mac, ip = IPAddress.Parse("127.0.0.2"), current = Mode.ROUTER, selectable = new List<Mode> { Mode.ROUTER, Mode.AP } };
        }

        [Fact]
        public void RoutersAreEqualByValue()
        {
            var a = NewRouter("00:11:22:33:44:55");
            var b = NewRouter("00:11:22:33:44:55");
            // Attaching an ApiService to b alone leaves equality and hash code unchanged, so api
            // takes no part in either.
            b.api = new ApiService(new ApiServer(b.ip));
            Assert.Equal(a, b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            // List.Contains goes through Equals, so a distinct but equal instance is found, and a
            // different MAC is not.
            Assert.Contains(b, new List<Router> { a });
            Assert.DoesNotContain(NewRouter("00:11:22:33:44:66"), new List<Router> { a });
            // The contents of selectable take part in equality: one added mode makes the routers
            // unequal.
            b.selectable.Add(Mode.REPEATER);
            Assert.NotEqual(a, b);
        }
    }
}
