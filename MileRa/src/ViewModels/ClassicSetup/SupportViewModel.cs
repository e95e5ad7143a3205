/*
 * Classic-setup support page; it only holds the context and loads its resource.
 */
using MileRa.ViewModels.Setup;

using MileRa.Utility;

namespace MileRa.ViewModels.ClassicSetup
{
    public class SupportViewModel : ViewModelBase
    {

        public SupportViewModel(Context context)
        {
            this.context = context;
            this.resource = R.get(this);
        }

    }
}
