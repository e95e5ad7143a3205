
/*
 * Classic-setup upload-finished page; the behavior comes from the base class, and the constructor
 * only loads the page resource.
 */
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class UploadFinishViewModel : UploadFinishViewModelBase
    {
        public UploadFinishViewModel(Context context)
            :base(context)
        {
            this.resource = R.get(this);
        }
    }
}
