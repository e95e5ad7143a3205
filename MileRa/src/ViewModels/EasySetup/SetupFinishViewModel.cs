/*
 * View model for the easy setup finish step; it only stores the context and its resource.
 */
using MileRa.Utility;

namespace MileRa.ViewModels.EasySetup
{
    public class SetupFinishViewModel : ViewModelBase
    {
        public SetupFinishViewModel(Context context)
        {
            this.context = context;
            resource = R.get(this);
        }
    }
}
