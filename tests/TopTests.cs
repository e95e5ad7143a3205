/*
 * Drives the Top view models through a Context and checks the page each action selects in
 * context.current. Start-up goes from splash to licence to setup-guide download to router
 * selection. Licence acceptance is kept in a file beside the program, so a later Context skips the
 * licence page. Router searches run in the background and are driven by UiThread.Pump. The main
 * menu's commands follow the router's mode, the diagnose page reads the error file that
 * ApiResponseUtils writes, and hint pages resolve to HTML files beside the program.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Configuration;
using MileRa.Apis;
using MileRa.Stubs;
using MileRa.Utility;
using MileRa.ViewModels;
using MileRa.ViewModels.Constants;
using MileRa.ViewModels.Top;
using Xunit;
using static MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    /// <summary>
    /// Start and licence, the main menu, diagnose and the help hints.
    /// </summary>
    public class TopTests
    {
        [Fact]
        public void LicenseAcceptanceIsRememberedAcrossStarts()
        {
            // Deleting the acceptance file makes this start behave like a first run, whatever
            // earlier runs left behind.
            File.Delete(PathUtil.CombineApplicationPath(ApiValues.LicenseAcceptedFile));
            var context = new Context(null);
            new SplashViewModel(context).Next();
            Assert.Equal(PageType.Top_License, context.current);

            // Accepting sets the flag and persists it. The new Context below goes straight from
            // splash to the guide page without asking again.
            new LicenseViewModel(context).Next();
            Assert.True(context.isAgreeLicense);
            Assert.Equal(PageType.Top_DownLoadSetupGuide, context.current);

            var nextStart = new Context(null);
            new SplashViewModel(nextStart).Next();
            Assert.Equal(PageType.Top_DownLoadSetupGuide, nextStart.current);
            new DownLoadSetupGuideViewModel(nextStart).Next();
            Assert.Equal(PageType.Top_SelectRouter, nextStart.current);
        }

        [Fact]
        public void SelectRouterListsTheFoundRoutersOrMovesOn()
        {
            // This guards that the search stays on this machine before any search starts.
            Assert.Equal("127.0.0.2", ConfigurationManager.AppSettings["RouterSearchAddress"]);
            using (var ui = new UiThread())
            {
                // No router is running, so the search finds nothing and the page moves on to the
                // menu with no router chosen.
                var context = new Context(null) { current = PageType.Top_SelectRouter };
                new SelectRouterViewModel(context);
                Assert.True(ui.Pump(() => context.current == PageType.Top_TopMenu));
                Assert.Null(context.router);

                using (var router = new RouterStandIn().Start())
                {
                    context = new Context(null) { current = PageType.Top_SelectRouter };
                    var page = new SelectRouterViewModel(context);
                    // Slots fill in only after the background search completes on the pumped
                    // thread.
                    Assert.True(ui.Pump(() => page.Router1.hidden == "Visible"));
                    Assert.Equal("IPアドレス:127.0.0.2", page.Router1.Ip);
                    // With a single router, scrolling leaves slot 1 shown and slot 2 hidden.
                    page.BtnScroll();
                    Assert.Equal(new[] { "Visible", "Hidden" }, new[] { page.Router1.hidden, page.Router2.hidden });
                    // The slot index arrives as a string. BtnMode opens classic mode selection,
                    // and BtnRouter picks that router and returns to the menu.
                    page.BtnMode("0");
                    Assert.Equal(PageType.Classic_SelectRouterMode, context.current);
                    page.BtnRouter("0");
                    Assert.Equal(PageType.Top_TopMenu, context.current);
                    Assert.Equal(router.State.Mac, context.router.mac);

                    // A router in setup mode is not offered, so the page moves on with no router,
                    // as with no answer at all.
                    router.State.SetupMode = true;
                    context = new Context(null);
                    page = new SelectRouterViewModel(context);
                    Assert.True(ui.Pump(() => context.current == PageType.Top_TopMenu));
                    Assert.Null(context.router);
                }
            }
        }

        [Fact]
        public void SelectSetupModeFindsTheRouterInSetupMode()
        {
            Assert.Equal("127.0.0.2", ConfigurationManager.AppSettings["RouterSearchAddress"]);
            using (var ui = new UiThread())
            using (var router = new RouterStandIn("127.0.0.2", "", "", true).Start())
            {
                var context = new Context(null);
                // The search starts from the constructor, and Pump waits until it stores the found
                // router in the session.
                var page = new SelectSetupModeViewModel(context);
                Assert.True(ui.Pump(() => context.session.router != null));
                Assert.Equal(router.State.Mac, context.session.router.mac);
                // Both setup buttons work after the router is found: classic goes to the
                // search-finished page and easy goes to the prolog.
                page.ClassicSetup();
                Assert.Equal(PageType.Classic_RouterSearchFinish, context.current);
                page.EasySetup();
                Assert.Equal(PageType.Easy_Prolog, context.current);
            }
        }

        static TopMenuViewModel Menu(Context context, Mode? mode)
        {
            // A null mode gives no router, so the menu's commands can be checked in that state
            // too.
            context.router = mode == null ? null : new Router { ip = IPAddress.Parse("127.0.0.2"), current = mode.Value, selectable = new List<Mode>() };
            return new TopMenuViewModel(context);
        }

        [Fact]
        public void MenuButtonsFollowTheRouterMode()
        {
            var context = new Context(null);
            // Each row lists, in order, whether the kids timer is shown, whether its command runs,
            // and whether QR is allowed.
            var expected = new Dictionary<Mode, bool[]> // kids timer shown, kids timer, QR
            {
                { Mode.ROUTER, new[] { true, true, true } },
                { Mode.AP, new[] { false, false, false } },
                { Mode.CONVERTER, new[] { false, false, true } },
                { Mode.REPEATER, new[] { true, true, true } },
            };
            foreach (var e in expected)
            {
                var menu = Menu(context, e.Key);
                // KidsTimerIsEnable is the text "True" or "False", not a bool.
                Assert.Equal(e.Value[0] ? "True" : "False", menu.KidsTimerIsEnable);
                Assert.Equal(e.Value[1], menu.KidstimerCommand.CanExecute(null));
                Assert.Equal(e.Value[2], menu.QRcodeCommand.CanExecute(null));
                Assert.True(menu.DetailCommand.CanExecute(null));
                // Building the menu copies the current router into the session as the same object.
                Assert.Same(context.router, context.session.router);
            }

            var none = Menu(context, null);
            // Without a router, none of the three commands can run.
            Assert.False(none.KidstimerCommand.CanExecute(null) || none.QRcodeCommand.CanExecute(null) || none.DetailCommand.CanExecute(null));

            Menu(context, Mode.ROUTER).QRcode();
            Assert.Equal(PageType.QRLink_SsidMenu, context.current);
            // The setup button leads to setup-mode selection, not straight to a setup page.
            Menu(context, Mode.ROUTER).LorvoRoSetup();
            Assert.Equal(PageType.Top_SelectSetupMode, context.current);
        }

        [Fact]
        public void DiagnoseShowsTheLastUploadError()
        {
            var context = new Context(null);
            var file = PathUtil.CombineApplicationPath(ApiValues.DiagnoseErrorFile);
            // An empty error file counts as no error, so Diagnose stays disabled.
            File.WriteAllText(file, "");
            Assert.False(Menu(context, Mode.ROUTER).DiagnoseCommand.CanExecute(null));

            // The message holds a label, the code in brackets, then the detail. The view model
            // splits it: Code is "user.error", Message is the part after the brackets, and Mac and
            // a non-empty Date come from the write.
            ApiResponseUtils.WriteDiagnoseError("00:11:22:33:44:55", "アカウントエラー[user.error] message=login fail");
            var menu = Menu(context, Mode.ROUTER);
            Assert.True(menu.DiagnoseCommand.CanExecute(null));
            menu.Diagnose();
            Assert.Equal(PageType.Top_Diagnose, context.current);

            var error = new DiagnoseViewModel(context).DiagError;
            Assert.Equal("message=login fail", error.Message);
            Assert.Equal("user.error", error.Code);
            Assert.Equal("00:11:22:33:44:55", error.Mac);
            Assert.False(string.IsNullOrEmpty(error.Date));
            // Removed so the next run starts with no recorded error.
            File.Delete(file);
        }

        [Fact]
        public void HintsOpenHelpPagesShippedBesideTheProgram()
        {
            foreach (var page in new[] { PageType.Easy_RouterSearch, PageType.Classic_RouterSearch, PageType.Easy_AccessPoint_Main, PageType.Easy_AccessPoint_Guest, PageType.Classic_AccessPoint })
            {
                // The test host is not the program, so the page is looked up beside the program's copy here.
                var uri = HtmlFile.getUri(page);
                Assert.StartsWith(System.Windows.Forms.Application.StartupPath + "/html/contents(", uri);
                Assert.True(File.Exists(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "html", Path.GetFileName(uri))), uri);
            }
        }
    }
}
