/*
 * Page view model that only stores the context and its R resources. It has no state or commands of
 * its own.
 */
using MileRa.ViewModels.Validation;
using MileRa.Apis;
using MileRa.Utility;
using System.Windows;
using System.Windows.Controls;

namespace MileRa.ViewModels.KidsTimer2
{
	public class WpsFinishViewModel : ViewModelBase
	{
		public WpsFinishViewModel(Context context)
		{
			this.context = context;
			this.resource = R.get(this);
		}
	}
}
