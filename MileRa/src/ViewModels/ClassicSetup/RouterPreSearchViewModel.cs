/*
 * Classic-mode pre-search page that acts on the base router search's result. When the search
 * finishes it stops the worker and timer, stores a found router in the session and jumps to the
 * search-finish page; otherwise it advances normally.
 */
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class RouterPreSearchViewModel : RouterPreSearchViewModelBase
    {
        public RouterPreSearchViewModel(Context context) : base(context)
        {
            resource = R.get(this);
        }

        public override void RouterSearchFinished()
        {
            WorkerCancelAsync();
            TimerStop();

            // The finish page is used only when no error was recorded and a router was found. An
            // error, or no router, falls through to the default Next().
            if (StringUtil.IsEmpty(error) && setupRouter != null)
            {
                context.session.router = setupRouter;
                context.next(PageType.Classic_RouterSearchFinish);
            }
            else
            {
                Next();
            }
        }
    }
}
