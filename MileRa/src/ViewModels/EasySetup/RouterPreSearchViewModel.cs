/*
 * Ends the router search: a search with no error and a found router goes to the search-finish
 * page, and any other outcome goes to the base class's Next.
 */
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.EasySetup
{
	public class RouterPreSearchViewModel: RouterPreSearchViewModelBase
	{
		public RouterPreSearchViewModel(Context context):base(context)
		{
			resource = R.get(this);
		}

		public override void RouterSearchFinished()
		{
			TimerStop();
			WorkerCancelAsync();
			// The found router is stored in the session before navigating, so that the next page
			// can read it.
			if ( StringUtil.IsEmpty(error) == true  &&  setupRouter != null)
			{
				context.session.router = setupRouter;
				context.next( PageType.Easy_RouterSearchFinish );
			}
			else
			{
				Next();
			}
		}
	}
}
