/*
 * Classic-setup upload error page. Its Question override sends the user to the classic
 * error-support page rather than whatever the base chooses.
 */
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class UploadErrorViewModel : UploadErrorViewModelBase
    {
        public UploadErrorViewModel(Context context)
            :base(context)
        {
            this.resource = R.get(this);
        }

        public override void Question()
        {
            this.context.next(PageType.Classic_ErrorSupport);
        }
    }
}
