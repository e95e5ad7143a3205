/*
 * Classic-mode setup-finish page view model; it only binds the context and loads its resources.
 */
using MileRa.Utility;

namespace MileRa.ViewModels.ClassicSetup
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
