/*
 * Easy-setup upload finished page that keeps the shared base behavior and only sets resource from
 * R.get.
 */
using System.Windows;
using MileRa.Utility;
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class UploadFinishViewModel : MileRa.ViewModels.Setup.UploadFinishViewModelBase {
        public UploadFinishViewModel(Context context) : base(context) {
            resource = R.get(this);
        }
    }
}
