/*
 * Ends the setup router search: no error and a found router lead to the search-finish page, and
 * any other outcome goes to the base class's Next.
 */
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.EasySetup
{
	public class UploadSetupRouterSearchViewModel: UploadSetupRouterSearchViewModelBase
	{
		public UploadSetupRouterSearchViewModel(Context context):base(context)
		{
			resource = R.get(this);
		}

		public override void SearchSetupRouterFinished()
		{
			TimerStop();
			if (StringUtil.IsEmpty(error) == true  &&  setupRouter != null)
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
