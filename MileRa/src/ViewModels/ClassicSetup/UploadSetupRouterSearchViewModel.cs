/*
 * Classic-mode router search after upload. When the base search or its seven-second timer ends, it
 * stores a found router and opens the search-finish page; otherwise it advances normally.
 */
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class UploadSetupRouterSearchViewModel : UploadSetupRouterSearchViewModelBase
    {
        public UploadSetupRouterSearchViewModel(Context context) : base(context)
        {
            resource = R.get(this);
        }

        public override void SearchSetupRouterFinished()
        {
            TimerStop();

            // Either the worker or the timer can end the search. The router is saved to the
            // session only when no error was recorded.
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
