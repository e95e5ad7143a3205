/*
 * Classic-setup kids timer page; the base class supplies the behavior and the constructor only
 * loads this page's resource.
 */
using MileRa.Utility;
using MileRa.Apis;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class KidsTimerViewModel : KidsTimerViewModelBase
    {
        public KidsTimerViewModel(Context context)
            :base(context)
        {
            this.resource = R.get(this);
        }
    }
}
