/*
 * Routes the easy-setup flow once the shared upload logic finishes.
 */
using System.Windows;
using MileRa.Apis;
using MileRa.Utility;
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class UploadViewModel : MileRa.ViewModels.Setup.UploadViewModelBase {
        public UploadViewModel(Context context) : base(context) {
            resource = R.get(this);
        }

        public override void UploadFinished() {
            base.UploadFinished();
            // A critical error aborts to the splash page behind an error popup. Otherwise an error
            // leads to the upload error page and no error to the reboot page, with the error or
            // warning text passed on through context.dialogMsg.
            if (StringUtil.IsNotEmpty(criticalError)) {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, "エラーが発生しました。");
                popup.Open();
                context.next(PageType.Splash);
                return;
            }
            if (StringUtil.IsNotEmpty(error)) {
                context.dialogMsg = error;
                resource.Footer.NextPage = PageType.Easy_UploadError;
            } else {
                context.dialogMsg = warn;
                resource.Footer.NextPage = PageType.Easy_UploadReboot;
            }
            Next();
        }
    }
}
