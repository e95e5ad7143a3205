/*
 * Easy-setup upload error page that reuses the shared logic but sends its question action to the
 * error support page.
 */
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup
{
    public class UploadErrorViewModel : MileRa.ViewModels.Setup.UploadErrorViewModelBase {
        public UploadErrorViewModel(Context context) : base(context) {
            resource = R.get(this);
        }
        public override void Question() {
            context.next(PageType.Easy_ErrorSupport);
        }
    }
}
