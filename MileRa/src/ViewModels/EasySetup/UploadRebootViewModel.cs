/*
 * Easy Setup variant of its base view model; it only loads this page's resource values.
 */
using System.Timers;

using MileRa.Apis;
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.EasySetup
{
	public class UploadRebootViewModel: UploadRebootViewModelBase
	{
		public UploadRebootViewModel(Context context):base(context)
		{
			resource = R.get(this);
		}
	}
}
