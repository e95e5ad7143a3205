/*
 * Checks how Context moves between pages: next records the page left in last and keeps the session
 * for ordinary pages, but replaces it with a fresh one on the top menu.
 */
using MileRa.Apis;
using MileRa.ViewModels;
using Xunit;
using static MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    public class ContextTests
    {
        [Fact]
        public void PagesGetTheSharedStateAndTopMenuRenewsTheSession()
        {
            var context = new Context(null);
            Assert.IsType<WiFiService>(context.wifi);
            var session = context.session;
            session.router = new Router();
            session.temp.mode = Mode.AP;

            context.next(PageType.Top_DownLoadSetupGuide);
            Assert.Same(session, context.session);
            Assert.Equal(PageType.Splash, context.last);

            // Reaching the top menu renews the session, so the router and AP mode set earlier are
            // dropped and temp mode starts again as router.
            context.next(PageType.Top_TopMenu);
            Assert.Equal(PageType.Top_DownLoadSetupGuide, context.last);
            Assert.Equal(PageType.Top_TopMenu, context.current);
            Assert.NotSame(session, context.session);
            Assert.Null(context.session.router);
            Assert.Equal(Mode.ROUTER, context.session.temp.mode);
        }
    }
}
