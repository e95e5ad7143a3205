/*
 * Classic-setup upload page that chooses where to go once the base has finished handling the
 * upload.
 */
using MileRa.Apis;
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class UploadViewModel : UploadViewModelBase
    {

        public UploadViewModel(Context context)
            :base(context)
        {
            this.resource = R.get(this);
        }
        /// <summary>
        /// criticalError takes priority: it shows a popup and returns to the splash page without
        /// calling Next. Otherwise error leads to the upload error page and warn leads to the
        /// reboot page. In both cases the message is passed on in context.dialogMsg before Next.
        /// </summary>
        public override void UploadFinished()
        {
            base.UploadFinished();
            if (StringUtil.IsNotEmpty(criticalError))
            {
                var dlg = new PopupViewModel(this.context, PopupViewModel.Level.ERROR, "エラーが発生しました。");
                dlg.Open();
                context.next(PageType.Splash);
                return;
            }
            else if (StringUtil.IsNotEmpty(error))
            {
                context.dialogMsg = error;
                this.resource.Footer.NextPage = PageType.Classic_UploadError;
            }
            else
            {
                context.dialogMsg = warn;
                this.resource.Footer.NextPage = PageType.Classic_UploadReboot;
            }
            this.Next();
        }
    }

}
