/*
 * Drives the kids-timer pages end to end against a RouterStandIn server that each test starts on
 * its own loopback address, with the Context's router API pointed at that address. Tests log in
 * through the login view model and build each page's view model as the view would. They then wait
 * on a UiThread pump for asynchronous results. A dialog is answered by creating its view model and
 * pressing its button before the page method that opened it runs. Outcomes are read from the
 * server's RouterState under its lock, and from the request log, where per-operation counts show
 * whether a call was sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using MileRa.Apis;
using MileRa.Stubs;
using MileRa.ViewModels;
using MileRa.ViewModels.KidsTimer2;
using MileRa.ViewModels.Setup;
using Xunit;
using static MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    /// <summary>
    /// The kids-timer jobs against the router stand-in (a fresh one per test): login and the device
    /// lists, editing a device, adding one, the web-filter licence, and the branches they rest on.
    /// A dialog shows nothing here, so a test answers the dialog's own view model, then runs the
    /// rest of the button that opened it.
    /// </summary>
    public class KidsTimerTests : IDisposable
    {
        static int lastAddress = 10;
        readonly RouterStandIn standIn;
        /// <summary>
        /// Receives the server's request lines; Requests counts operations in this text.
        /// </summary>
        readonly StringWriter log = new StringWriter();
        readonly Context context = new Context(null);

        /// <summary>
        /// Each test has a router of its own address, so a page that an earlier test left polling can't reach it.
        /// </summary>
        public KidsTimerTests()
        {
            var address = IPAddress.Parse("127.0.0." + Interlocked.Increment(ref lastAddress));
            standIn = new RouterStandIn(address.ToString(), "admin", "pw").Start();
            // Wrapped with TextWriter.Synchronized so that writes from the server's threads and
            // reads by the test do not interleave.
            standIn.Log = TextWriter.Synchronized(log);
            // The router starts in ROUTER mode with an empty list of selectable modes, and its
            // ApiService targets this test's own address.
            context.router = new Router { ip = address, current = Mode.ROUTER, selectable = new List<Mode>(), api = new ApiService(new ApiServer(address)) };
            // Begins at the top menu, which is the page that logout is expected to return to.
            context.next(PageType.Top_TopMenu);
        }

        public void Dispose() { standIn.Dispose(); }

        RouterState State { get { return standIn.State; } }

        /// <summary>
        /// Counts occurrences of "/op " in the log, for example "/getinfo ". The trailing space
        /// keeps a name from also matching longer operation names that begin with it.
        /// </summary>
        int Requests(string op) { return Regex.Matches(log.ToString(), "/" + op + " ").Count; }

        static string[] Names(DeviceListViewModel list)
        {
            // Reads the five visible slots; an empty slot has a null Name.
            return new[] { list.Device1, list.Device2, list.Device3, list.Device4, list.Device5 }.Select(a => a.Name).ToArray();
        }

        /// <summary>
        /// Like ui.Pump, and also runs the dispatcher, where the pages' polling timers tick.
        /// </summary>
        static bool Wait(UiThread ui, Func<bool> done, int ms = 20000)
        {
            var watch = Stopwatch.StartNew();
            // Pumps in 50 ms rounds. Between rounds it pushes a frame that its own
            // Background-priority callback ends, so dispatcher work queued ahead of it, such as
            // timer ticks, runs first. Returns false once ms have passed.
            while (!ui.Pump(done, 50))
            {
                if (watch.ElapsedMilliseconds > ms) return false;
                var frame = new DispatcherFrame();
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => frame.Continue = false));
                Dispatcher.PushFrame(frame);
            }
            return true;
        }

        /// <summary>
        /// TopMenu [Kids timer]: the Login dialog checks the account, then the device list (timer tab) loads.
        /// </summary>
        DeviceListViewModel LogIn(UiThread ui)
        {
            var login = new LoginViewModel(context) { User = "admin", Password = "pw" };
            login.RightButton();
            // SuccessFlag being set shows the account was accepted; only then is the list page
            // entered.
            Assert.True(ui.Pump(() => context.SuccessFlag));
            context.next(PageType.KidsTimer2_DeviceList); // TopMenu.Kidstimer, once the dialog has closed
            var list = new DeviceListViewModel(context);
            // The list loads asynchronously, so the wait ends when the first slot has a name.
            Assert.True(ui.Pump(() => list.Device1.Name != null));
            return list;
        }

        DeviceInfoViewModel OpenDevice(UiThread ui, DeviceListViewModel list, string slot)
        {
            // The slot is passed as a string position, and selecting it moves the context to the
            // device page.
            list.SelectDevice(slot);
            Assert.Equal(PageType.KidsTimer2_DeviceInfo, context.current);
            var info = new DeviceInfoViewModel(context);
            Assert.True(ui.Pump(() => info.license != null)); // the licence has been read
            return info;
        }

        [Fact]
        public void LoginAndDeviceListsInTabs()
        {
            // Six more timer-managed devices are added, making seven with the 3DS already there,
            // so the timer tab needs two pages of five.
            for (var i = 4; i <= 9; i++) State.AddDevice("AA:BB:CC:00:00:0" + i, "Other", "機器" + i, "", 0, "1:00", null, false);
            using (var ui = new UiThread())
            {
                var wrong = new LoginViewModel(context) { User = "admin", Password = "bad" };
                wrong.RightButton();
                // A wrong password is reported in the dialog's InputError, and the user stays
                // logged out.
                Assert.True(ui.Pump(() => wrong.InputError == "パスワードが違います")); // shown in the dialog

                var list = LogIn(ui);
                Assert.Equal(new[] { "たろうの3DS", "機器4", "機器5", "機器6", "機器7" }, Names(list));
                Assert.Equal(new[] { "Nintendo 3DS", "残り時間　0時間45分", "Wi-Fi機器" }, new[] { list.Device1.Type, list.Device1.Time, list.Device2.Type });
                // Scrolling shows the next five slots: the two remaining devices, followed by
                // three empty slots.
                list.BtnScroll();
                Assert.Equal(new[] { "機器8", "機器9", null, null, null }, Names(list));
                // Radio takes the tab key; "Free" lists the devices without limits.
                list.Radio("Free");
                Assert.Equal(new[] { "はなこのVita", null, null, null, null }, Names(list));
                Assert.Equal("無制限", list.Device1.Time);

                // ChangeManage: the Vita is prohibited.
                var manage = new ChangeManageViewModel(context, context.router.api.getDeviceList("AA:BB:CC:00:00:02")[0]);
                Assert.True(manage.free);
                manage.btnDisable();
                manage.RightButton();
                // Prohibiting a device is recorded on the server as status.removed.
                Assert.True(ui.Pump(() => State.Devices[1].status.removed));
                list.ChangeManage("AA:BB:CC:00:00:02"); // its dialog was answered above; then the list reloads
                // The Vita was the only unlimited device, so the reloaded Free tab comes back
                // empty.
                Assert.True(ui.Pump(() => list.Device1.Name == null));
                list.Radio("Disable");
                // Only the Vita was prohibited above, so the Wii must already have been prohibited
                // on the server.
                Assert.Equal(new[] { "はなこのVita", "リビングのWii", null, null, null }, Names(list));
                Assert.Equal("通信禁止", list.Device2.Time);

                // From the prohibited tab the Wii is put back on the timer by its button alone.
                var enable = new ChangeManageViewModel(context, context.router.api.getDeviceList("AA:BB:CC:00:00:03")[0]);
                enable.btnEnable();
                enable.RightButton();
                // The server's state is read under its lock because the server's request handlers
                // change it on other threads.
                Assert.True(ui.Pump(() => { lock (State) return !State.Devices[2].status.removed; }));
                // Putting a device back on the timer switches on both its time limit and its
                // schedule.
                lock (State) Assert.True(State.Devices[2].recommend.timer.timerEnabled && State.Devices[2].recommend.timer.scheduleEnabled);

                var menu = new MenuViewModel(context);
                // RouterUrl is plain http followed by the router's IP address.
                Assert.Equal("http://" + context.router.ip, menu.RouterUrl);
                menu.AddNewDev();
                Assert.Equal(PageType.KidsTimer2_AddDevice, context.current);
                new LogoutViewModel(context).RightButton(); // Menu.Logout opens it
                Assert.True(ui.Pump(() => context.current == PageType.Top_TopMenu));
                // Logging out ends the session on the server, so no session remains open.
                Assert.Empty(State.Sessions);
            }
        }

        [Fact]
        public void DeviceEditedThroughItsDialogsIsSaved()
        {
            using (var ui = new UiThread())
            {
                // Slot "0" holds the 3DS, the first device on the timer tab.
                var info = OpenDevice(ui, LogIn(ui), "0");
                Assert.Equal(new[] { "たろうの3DS", "小学生", "1時間00分", "7時間00分から\r\n19時間00分まで", "毎日", "ライセンス無効" },
                    new[] { info.kind, info.recommend, info.timer, info.schedule, info.repeat, info.license });
                Assert.False(info.filterBtnCommand.CanExecute(null)); // the filter dialog needs a licence

                // The preset list comes straight from the server, and position 1 is the second
                // preset.
                var preset = new RecommendViewModel(context, context.router.api.getRecommend());
                preset.listBtn("1");
                preset.RightButton();
                // recomendBtn applies the dialog's stored choice to the page, as happens once the
                // dialog has closed.
                info.recomendBtn();
                Assert.True(ui.Pump(() => info.recommend == "中学生"));

                // A cancelled detail dialog must leave the edit untouched, which the next dialog
                // shows by still reporting the original type.
                new DeviceDetailViewModel(context).LeftButton(); // cancelled
                var detail = new DeviceDetailViewModel(context);
                Assert.Equal("Nintendo 3DS", detail.device.type);
                detail.device.name = "けんたの3DS";
                detail.RightButton();
                // Only the minutes are set here; the hour comes from the preset picked above,
                // which gives 2:30.
                new TimerViewModel(context) { min = "30" }.RightButton();
                info.timerBtn();
                // The start minutes stay at 00, so the schedule becomes 8:00 to 20:30.
                new ScheduleViewModel(context) { hour1 = "8", hour2 = "20", min2 = "30" }.RightButton();
                info.scheduleBtn();
                var days = new RepeatViewModel(context);
                // Starting from all seven days set, pressing 0 and 6 clears the two end flags and
                // leaves flags 1 to 5.
                days.listBtn("0"); days.listBtn("6");
                days.RightButton();
                info.repeatBtn();
                // Any manual change turns the preset label into the custom text.
                Assert.Equal(new[] { "ユーザーカスタマイズ", "2時間30分", "8時間00分から\r\n20時間30分まで", "平日" }, new[] { info.recommend, info.timer, info.schedule, info.repeat });

                info.InfoSave();
                Assert.True(ui.Pump(() => State.Devices[0].name == "けんたの3DS"));
                lock (State)
                {
                    var saved = State.Devices[0];
                    // A custom edit is stored with preset id -1, while the device type is kept
                    // unchanged.
                    Assert.Equal(new object[] { "3DS", -1, 1, "2:30", "8:00", "20:30" },
                        new object[] { saved.type, saved.recommend.id, saved.recommend.filter.id, saved.recommend.timer.limit, saved.recommend.timer.start, saved.recommend.timer.stop });
                    Assert.Equal(new[] { false, true, true, true, true, true, false }, saved.recommend.timer.day);
                }
                // Back leaves the device page for the list.
                info.Back();
                Assert.Equal(PageType.KidsTimer2_DeviceList, context.current);
            }
        }

        [Fact]
        public void WpsAddsADeviceAndTheIOSPageWaitsForOne()
        {
            using (var ui = new UiThread())
            {
                LogIn(ui);
                new AddDeviceViewModel(context).DS();
                for (var i = 0; i < 3; i++) new ManualViewModel(context).Next(); // 3ds1 → 3ds2 → 3ds3 → WpsStart
                Assert.Equal(PageType.KidsTimer2_WpsStart, context.current);
                var wps = new WpsStartViewModel(context);
                // Starting the command begins WPS. Wait also runs the dispatcher so the page's
                // status polling can advance until the page returns to the list.
                wps.WpsStartCommand.Execute(null);
                Assert.True(Wait(ui, () => context.current == PageType.KidsTimer2_DeviceList));
                Assert.Equal("接続完了", wps.WpsStatus);
                var list = new DeviceListViewModel(context);
                Assert.True(ui.Pump(() => list.Device1.Name != null));
                list.Radio("Free");
                // The device added by WPS joins the unlimited tab after the Vita, under the name
                // 3DS-1 given by the server.
                Assert.Equal(new[] { "はなこのVita", "3DS-1" }, Names(list).Take(2));
                Assert.Equal("Nintendo 3DS", list.Device2.Type);

                new AddDeviceViewModel(context).iOS();
                // The read count is taken before the setup page exists, so the wait below is sure
                // to see the page's first poll.
                var reads = Requests("getinfo");
                var setup = new SetupViewModel(context);
                // The page shows the network name and passphrase that it read from the router.
                Assert.Equal(new[] { "milera-2g", "main2gpass" }, new[] { setup.ssid, setup.pass });
                Assert.True(Wait(ui, () => Requests("getinfo") > reads)); // the first count has been read
                // A joined device raises the count the page polls, and the page then moves to the
                // list.
                lock (State) State.AddDevice("AA:BB:CC:00:00:10", "Other", "iPad", "Apple", 3, "24:00", "192.168.1.20", false);
                Assert.True(Wait(ui, () => context.current == PageType.KidsTimer2_DeviceList));
            }
        }

        [Fact]
        public void IOSPageWaitsOnAfterAFailedReadAndStopsWhenLeft()
        {
            using (var ui = new UiThread())
            {
                LogIn(ui);
                new AddDeviceViewModel(context).iOS();
                new SetupViewModel(context);
                // Clearing the sessions forces a fresh login, and the changed password makes that
                // login fail.
                lock (State) { State.Sessions.Clear(); State.Pass = "changed"; } // the router refuses the next read
                var logins = Requests("login");
                // The page tries to log in again. The next check then shows that it raises no
                // error and stays on the page for a full second.
                Assert.True(Wait(ui, () => Requests("login") > logins));
                Assert.False(Wait(ui, () => ui.Errors.Count > 0 || context.current != PageType.KidsTimer2_Setup, 1000));

                lock (State) State.Pass = "pw";
                // A read already scheduled still goes out after the user leaves, but its result
                // must neither move the context nor raise an error.
                context.next(PageType.KidsTimer2_AddDevice); // the user leaves before any device joins
                var reads = Requests("getinfo");
                Assert.True(Wait(ui, () => Requests("getinfo") > reads));
                Assert.False(Wait(ui, () => context.current != PageType.KidsTimer2_AddDevice, 1000));
                Assert.Empty(ui.Errors);
            }
        }

        [Fact]
        public void LicenceKeyIsRefusedByTheRouter()
        {
            using (var ui = new UiThread())
            {
                LogIn(ui);
                new MenuViewModel(context).WebFilter();
                // WebFilter moves to the licence page, and that page then reads the licence.
                Assert.Equal(PageType.KidsTimer2_FilterLicense, context.current);
                var page = new FilterLicenseViewModel(context);
                Assert.True(ui.Pump(() => page.LicenseDay != null));
                // Before consent is given, neither the switch nor SuccessFlag is set.
                Assert.False(page.UseKidsTimer || context.SuccessFlag);

                page.UseKidsTimer = true; // the consent dialog shows nothing here: not given
                Assert.False(page.UseKidsTimer);
                new FilterLicenseDialogViewModel(context).RightButton(); // consent given
                page.UseKidsTimer = true;
                Assert.True(page.UseKidsTimer);
                // Once the switch is on, the empty key is reported and OK stays disabled until a
                // key of the right format is entered.
                Assert.Equal("ライセンスキーは入力必須です。", page.InputError);
                Assert.False(page.OkCommand.CanExecute(null));

                page.LicenseKey = "EL1NOTAKEY00"; // passes the format check only
                Assert.True(page.OkCommand.CanExecute(null));
                page.Ok();
                // The server answers the key with license.error, which appears in the log.
                Assert.True(ui.Pump(() => log.ToString().Contains("license.error")));
                Assert.False(ui.Pump(() => context.current != PageType.KidsTimer2_FilterLicense, 1000)); // INFO popup, stays
                page.Back();
                Assert.Equal(PageType.KidsTimer2_DeviceList, context.current);
            }
        }

        [Fact]
        public void FilterLicenceReadFailureGoesToSplashWithoutClosingTheProgram()
        {
            using (var ui = new UiThread())
            {
                LogIn(ui);
                // Stopping the server makes the licence read fail. The app must go to the splash
                // page while UiThread records no unhandled error.
                standIn.Dispose();
                new MenuViewModel(context).WebFilter();
                Assert.True(ui.Pump(() => context.current == PageType.Splash));
                Assert.Empty(ui.Errors);
            }
        }

        [Fact]
        public void SaveSendsOnlyAChange()
        {
            using (var ui = new UiThread())
            {
                // The added device has no preset at all, so saving it unchanged tests the case
                // where no recommend is present.
                lock (State) State.AddDevice("AA:BB:CC:00:00:20", "Other", "新しい機器", "", 0, "0:00", null, false).recommend = null;
                var list = LogIn(ui);
                context.deviceInfo = new Device { id = "AA:BB:CC:00:00:20" };
                new DeviceInfoViewModel(context).InfoSave(); // no preset attached, nothing changed: "変更がありません。"

                var info = OpenDevice(ui, list, "0");
                // Switching the timer off makes the settings custom. Switching it back on restores
                // the preset name, since the values match the preset again.
                info.timerToggle = false;
                Assert.Equal("ユーザーカスタマイズ", info.recommend);
                info.timerToggle = true;
                Assert.Equal("小学生", info.recommend);
                new DeviceDetailViewModel(context).LeftButton();
                info.InfoSave(); // "変更がありません。"
                // Neither unchanged save may send an updateinfo request within a second.
                Assert.False(ui.Pump(() => Requests("updateinfo") > 0, 1000));

                info.timerToggle = false;
                // The hour is set while the timer is off, and the page keeps showing unlimited
                // until the toggle is turned back on.
                new TimerViewModel(context) { hour = "3" }.RightButton();
                info.timerBtn();
                Assert.Equal(new[] { "無制限", "ユーザーカスタマイズ" }, new[] { info.timer, info.recommend }); // the timer is still off
                info.timerToggle = true;
                info.InfoSave();
                // The saved limit is 3:00 because the minutes stayed at 00.
                Assert.True(ui.Pump(() => State.Devices[0].recommend.timer.limit == "3:00"));
                // The device type is kept, and the custom preset id -1 is stored.
                lock (State) Assert.Equal(new object[] { "3DS", -1 }, new object[] { State.Devices[0].type, State.Devices[0].recommend.id });
            }
        }

        [Fact]
        public void HistoryTenAtATimeOrBackWhenThereIsNone()
        {
            using (var ui = new UiThread())
            {
                var list = LogIn(ui);
                var info = OpenDevice(ui, list, "0");
                Assert.True(info.historyBtnCommand.CanExecute(null));
                // The History page fills its slots from the device's history, ten entries at a
                // time.
                info.historyBtn(null);
                var history = new HistoryViewModel(context);
                Assert.True(ui.Pump(() => history.history[0].url != null));
                Assert.Equal(new[] { "http://example.com/page0", "http://example.com/page9" }, new[] { history.history[0].url, history.history[9].url });
                history.more();
                // more replaces the slots with the next batch. Here that batch holds only two
                // entries, so slot 2 is empty.
                Assert.Equal(new[] { "http://example.com/page11", null }, new[] { history.history[1].url, history.history[2].url });
                history.Back();
                Assert.Equal(PageType.KidsTimer2_DeviceInfo, context.current);

                list.Radio("Free");
                info = OpenDevice(ui, list, "0"); // the Vita: filter off, no history
                // With the filter off, the history button is disabled; turning the filter on
                // enables it even though this device has no history.
                Assert.False(info.historyBtnCommand.CanExecute(null));
                info.filterToggle = true;
                info.historyBtn(null); // the History page finds nothing and goes back
                // historyBtn switches to the History page at once, and the empty result then sends
                // the page back on its own.
                Assert.Equal(PageType.KidsTimer2_History, context.current);
                Assert.True(ui.Pump(() => context.current == PageType.KidsTimer2_DeviceInfo));
            }
        }

        [Fact]
        public void WpsTimeoutLetsTheUserTryAgainAndBackCancels()
        {
            using (var ui = new UiThread())
            {
                LogIn(ui);
                context.next(PageType.KidsTimer2_Manual_other);
                new ManualViewModel(context).Next();
                var wps = new WpsStartViewModel(context);
                // WpsStart is called directly. While it runs, the status shows that WPS has
                // started and the start command is disabled.
                wps.WpsStart();
                Assert.True(Wait(ui, () => wps.WpsStatus == "WPS開始"));
                Assert.False(wps.WpsStartCommand.CanExecute(null));
                lock (State)
                {
                    // Entering through the Manual_other page starts WPS with the type Other.
                    Assert.Equal("Other", State.WpsType);
                    // Setting the server's status to TIMEOUT makes the next poll show the timeout
                    // and re-enable the start command.
                    State.Wps = WPSStatus.TIMEOUT;
                }
                Assert.True(Wait(ui, () => wps.WpsStartCommand.CanExecute(null), 5000));
                Assert.Equal("タイムアウト", wps.WpsStatus);
                wps.Back();
                Assert.True(ui.Pump(() => context.current == PageType.KidsTimer2_AddDevice));
                // Back cancels WPS on the server, which puts its status back to IDLE.
                Assert.Equal(WPSStatus.IDLE, State.Wps);

                // Back pressed at once: the poll that ends after leaving the page does not move on.
                context.next(PageType.KidsTimer2_Manual_other);
                new ManualViewModel(context).Next();
                var polls = Requests("getwpsstatus");
                var again = new WpsStartViewModel(context);
                again.WpsStart();
                again.Back();
                // This waits for a poll sent after Back, then pumps 300 ms more so its reply is
                // handled, and the page must still not move on.
                Assert.True(Wait(ui, () => Requests("getwpsstatus") > polls));
                ui.Pump(() => false, 300);
                Assert.Equal(PageType.KidsTimer2_AddDevice, context.current);
            }
        }
    }
}
