
/*
 * Classic-setup station page; it only holds the context and loads its resource.
 */
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class StationViewModel : ViewModelBase
    {
        public StationViewModel(Context context)
        {
            this.context = context;
            this.resource = R.get(this);
        }
    }
}
