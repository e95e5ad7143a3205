using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using MileRa.Apis;
using MileRa.Stubs;
using Xunit;
using V = MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    /// <summary>
    /// ApiService over ApiServer against the router stand-in on 127.0.0.2 (a fresh one per test).
    /// </summary>
    public class ApiServiceTests : IDisposable
    {
        /// <summary>
        /// Matches the account the router below is started with.
        /// </summary>
        static readonly V.Account Admin = new V.Account { user = "admin", pass = "pw" };
        readonly RouterStandIn router = new RouterStandIn("127.0.0.2", "admin", "pw").Start();
        readonly ApiService api = new ApiService(new ApiServer(IPAddress.Parse("127.0.0.2")));

        public void Dispose() { router.Dispose(); }

        void Login()
        {
            api.Prepare();
            api.checkLogin(Admin);
        }

        [Fact]
        public void Setup_ReadsAndChangesTheRouter()
        {
            // A new service is not prepared until Prepare is called.
            Assert.False(api.isPrepared());
            Login();
            Assert.Equal(2, api.apiVersion());
            Assert.Equal(2, api.getVersion().version);
            var d = api.getWanInfo();
            Assert.Equal(V.Mode.ROUTER, d.mode);
            Assert.Equal(V.WanType.DHCP, d.type);
            Assert.Equal(new[] { "milera-2g", "milera-5g" }, d.ap.ssids.Select(a => a.ssid));

            // The detail read back is changed and written back whole, so this also checks that
            // getWanInfo's output is valid setup input.
            d.type = V.WanType.PPPOE;
            d.pppoe = new V.PPPoE { user = "isp", pass = "isppw" };
            // A guest SSID with an empty password and no encryption is accepted and read back with
            // type None.
            d.ap.ssids.Add(new V.SSID { category = V.SSIDCategory.GUEST, band = V.Band.Frequency_2G, ssid = "guest", pass = "", type = V.EncryptionType.None });
            d.account = new V.Account { user = "root", pass = "newpw" };
            api.setup(d);
            // s is read again after the second setup and reflects it, so State gives the live
            // object the router changes, not a snapshot.
            var s = router.State;
            Assert.Equal(new[] { "pppoe", "isp", "isppw", "root", "newpw" }, new[] { s.Wan.type, s.Wan.user, s.Wan.pass, s.User, s.Pass });
            var after = api.getWanInfo();
            Assert.Equal(V.WanType.PPPOE, after.type);
            Assert.Equal("isp", after.pppoe.user);
            Assert.Equal(V.EncryptionType.None, after.ap.ssids.Single(a => a.category == V.SSIDCategory.GUEST).type);

            // Converter mode with a station SSID; a guest SSID with an empty name goes away.
            api.setup(new V.RouterDetail
            {
                mode = V.Mode.CONVERTER,
                ap = new V.AccessPoint { ssids = new List<V.SSID> { new V.SSID { category = V.SSIDCategory.GUEST, ssid = "" } } },
                sta = new V.Station { ssid = new V.SSID { category = V.SSIDCategory.ANOTHER, ssid = "upstream", pass = "uppw" } },
                account = new V.Account { user = "root", pass = "newpw" },
            });
            // The WAN user "isp" survives although the new detail carries no PPPoE. Setup in
            // converter mode leaves the stored WAN credentials as they were.
            Assert.Equal(new[] { "converter", "isp", "upstream", "uppw" }, new[] { s.Wan.mode, s.Wan.user, s.Lan.ssid, s.Lan.pass });
            Assert.Null(s.Ssids.guest2g);
            after = api.getWanInfo();
            Assert.Equal(V.Mode.CONVERTER, after.mode);
            // The guest SSID sent with an empty name removes it, and it no longer appears in the
            // read-back list.
            Assert.DoesNotContain(after.ap.ssids, a => a.category == V.SSIDCategory.GUEST);
        }

        [Fact]
        public void Scan_ListsTheNeighboursAfterAnIncompleteAnswer()
        {
            Login();
            api.startScan();
            // getApList returns all three neighbours in the router's order. Entry 1 is on 5 GHz
            // and entry 2 is open.
            var list = api.getApList();
            Assert.Equal(new[] { "neighbour-2g", "neighbour-5g", "cafe-free" }, list.Select(a => a.ssid));
            Assert.Equal(V.Band.Frequency_5G, list[1].band);
            Assert.Equal(V.EncryptionType.None, list[2].type);
        }

        [Fact]
        public void KidsTimer_ReadsAndChangesDevices()
        {
            Login();
            Assert.True(api.IsWanConnected());
            // An empty id lists every device, a known id narrows the list to one, and an unknown
            // id throws IdNotValid.
            var all = api.getDeviceList("");
            Assert.Equal(new[] { true, false, true }, all.Select(a => a.recommend.timer.timerEnabled));
            Assert.False(all[1].recommend.timer.scheduleEnabled);
            Assert.True(all[2].status.removed);
            var dev = api.getDeviceList(all[0].id).Single();
            // The first device has twelve history entries and the second has none, so an empty
            // history comes back as an empty list, not null.
            Assert.Equal(12, api.getHistory(dev.id).Count);
            Assert.Empty(api.getHistory(all[1].id));
            var recommends = api.getRecommend();
            Assert.Equal(Enumerable.Range(0, 6), api.getFilter().Select(a => a.id));

            // Saved as the device page does: a user-customised preset (-1) with its own filter and times.
            dev.name = "じろうの3DS";
            // Setting the id to -1 marks the preset as customised, so the chosen filter and times
            // are stored with the device instead of a preset's.
            dev.recommend.id = -1;
            dev.recommend.filter = api.getFilter()[4];
            dev.recommend.timer.limit = "2:30";
            dev.recommend.timer.day[0] = false;
            dev.status.removed = true;
            api.updateInfo(dev);
            var held = router.State.Devices[0];
            Assert.Equal(new[] { "じろうの3DS", "2:30", "ゲーム" }, new[] { held.name, held.recommend.timer.limit, held.recommend.filter.name });
            Assert.False(held.recommend.timer.day[0]);
            // The device read back equals the one sent, so every changed field makes the round
            // trip.
            Assert.Equal(dev, api.getDeviceList(dev.id).Single());

            // A preset chosen for the unlimited device puts its timer on.
            api.updateInfo(new V.Device { id = all[1].id, recommend = recommends[0] });
            Assert.True(router.State.Devices[1].recommend.timer.timerEnabled);
            Assert.Equal(0, router.State.Devices[1].recommend.id);
            Assert.Throws<IdNotValid>(() => api.getDeviceList("11:22:33:44:55:66"));

            // The main SSID here is the first access-point SSID that getWanInfo reported.
            var main = api.getMainSSIDInfo();
            Assert.Equal(new[] { "milera-2g", "main2gpass" }, new[] { main.ssid, main.pass });
            var license = api.getLicense();
            // A router with no licence reports both fields as empty strings, not null.
            Assert.Equal(new[] { "", "" }, new[] { license.key, license.expiration });
        }

        [Fact]
        public void Wps_AddsTheAnnouncedDevice_CancelGoesBackToIdle()
        {
            Login();
            // The type given here is the type carried by the device that WPS adds next, although
            // that device gets a different id.
            api.updateInfo(new V.Device { id = "00:00:00:00:00:00", type = "Wii" });
            api.startWPS();
            // Three successive polls walk through START, DETECTED and COMPLETE, and the device is
            // listed once COMPLETE is reached.
            var steps = Enumerable.Range(0, 3).Select(i => api.getWPSStatus()).ToArray();
            Assert.Equal(new[] { V.WPSStatus.START, V.WPSStatus.DETECTED, V.WPSStatus.COMPLETE }, steps);
            var added = api.getDeviceList("").Last();
            Assert.Equal(new[] { "02:00:00:00:01:01", "Wii" }, new[] { added.id, added.type });

            api.startWPS();
            Assert.Equal(V.WPSStatus.START, api.getWPSStatus());
            // Cancelling goes back to IDLE and adds nothing. The count stays at the three initial
            // devices plus the one from the first WPS run.
            api.cancelWPS();
            Assert.Equal(V.WPSStatus.IDLE, api.getWPSStatus());
            Assert.Equal(4, router.State.Devices.Count);
        }

        [Fact]
        public void Errors_Account_ReLogin_Licence_NoRouter()
        {
            // Prepared but not logged in, so each checkLogin below is the first login attempt.
            api.Prepare();
            // An unknown user and a wrong password raise different exceptions, so callers can tell
            // which field to correct.
            Assert.Throws<UserNotValid>(() => api.checkLogin(new V.Account { user = "x", pass = "pw" }));
            Assert.Throws<PasswordNotValid>(() => api.checkLogin(new V.Account { user = "admin", pass = "x" }));
            Assert.Throws<PasswordNotValid>(() => api.getWanInfo()); // the re-login uses the stored wrong account

            api.checkLogin(Admin);
            router.State.Sessions.Clear(); // the router forgets the login: apikey.error, re-login, retry
            // The call still returns the three devices, and a new session exists afterwards, so
            // the service recovered on its own.
            Assert.Equal(3, api.getDeviceList("").Count);
            Assert.NotEmpty(router.State.Sessions);

            // An empty key is refused with LicenseNotValid, both on its own and inside a setup
            // call.
            Assert.Throws<LicenseNotValid>(() => api.updateLicense(new V.LicenseKey { key = "" }));
            Assert.Throws<LicenseNotValid>(() => api.setup(new V.RouterDetail { mode = V.Mode.AP, account = Admin, key = new V.LicenseKey { key = "no-such-key" } }));
            Assert.Equal("router", router.State.Wan.mode); // refused before any change

            // Once the router is stopped, calls on an existing service and Prepare on a new one
            // both fail with ApplicationException.
            router.Dispose();
            Assert.Throws<ApplicationException>(() => api.getVersion());
            Assert.Throws<ApplicationException>(() => new ApiService(new ApiServer(IPAddress.Parse("127.0.0.2"))).Prepare());
        }
    }

    /// <summary>
    /// WiFiService's router search, sent to 127.0.0.2 by tests/App.config, finding the stand-in.
    /// </summary>
    public class WiFiServiceTests : IDisposable
    {
        /// <summary>
        /// Assigned inside each fact, because the two facts start the router with different
        /// accounts and setup flags.
        /// </summary>
        RouterStandIn router;

        public void Dispose() { router.Dispose(); }

        /// <summary>
        /// Never lets the search go off this machine: the setting must still point at the stand-in.
        /// </summary>
        static WiFiService Wifi()
        {
            Assert.Equal("127.0.0.2", ConfigurationManager.AppSettings["RouterSearchAddress"]);
            return new WiFiService();
        }

        [Fact]
        public void SearchRouter_ListsARouterNotInSetupMode()
        {
            // Started with an account and not in setup mode.
            router = new RouterStandIn("127.0.0.2", "admin", "pw").Start();
            var wifi = Wifi();
            // Exactly one router answers. It lists four selectable modes and arrives with an
            // ApiService already attached, which the lines below use directly.
            var r = wifi.searchRouter().Single();
            Assert.Equal(IPAddress.Parse("127.0.0.2"), r.ip);
            Assert.False(r.wpsstatus);
            Assert.Equal(V.Mode.ROUTER, r.current);
            Assert.Equal(4, r.selectable.Count);
            r.api.Prepare();
            r.api.checkLogin(new V.Account { user = "admin", pass = "pw" });
            Assert.Equal(3, r.api.getDeviceList("").Count);
            Assert.Null(wifi.findRouter("milera-2g")); // findRouter takes only routers in setup mode
        }

        [Fact]
        public void FindRouter_TakesAFactoryFreshRouterInSetupMode()
        {
            // An empty account with the fourth argument set to true starts the router in setup
            // mode.
            router = new RouterStandIn("127.0.0.2", "", "", true).Start();
            var wifi = Wifi();
            var r = wifi.findRouter("milera-5g"); // logs in through the re-login with the empty account
            Assert.True(r.wpsstatus);
            Assert.Equal("milera-2g", r.detail.ap.ssids[0].ssid);
            // A router is found only by one of its own SSIDs; any other name gives null.
            Assert.Null(wifi.findRouter("other-ssid"));

            // Setup with a real account takes the router out of setup mode, so the next search
            // reports wpsstatus false.
            r.api.setup(new V.RouterDetail { mode = V.Mode.ROUTER, type = V.WanType.DHCP, account = new V.Account { user = "admin", pass = "pw" } });
            Assert.False(wifi.searchRouter().Single().wpsstatus);
        }
    }
}
