
/*
 * Classic-setup error-support page with no behavior of its own: it stores the context and loads
 * its resource.
 */
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class ErrorSupportViewModel : ViewModelBase
    {
        public ErrorSupportViewModel(Context context)
        {
            this.context = context;
            this.resource = R.get(this);
        }
    }
}
