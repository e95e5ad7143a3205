/*
 * Classic-mode reboot-wait page; the countdown, reconnect and page advance all come from the base
 * class, and this class only loads resources.
 */
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    /// <summary>
    /// [CLASSIC]
    /// </summary>
    public class UploadRebootViewModel : UploadRebootViewModelBase
    {

        public UploadRebootViewModel(Context context) : base(context)
        {
            resource = R.get(this);
        }

    }
}
