/*
 * Easy-setup error support page that only stores the context and sets resource from R.get.
 */
using MileRa.Utility;
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class ErrorSupportViewModel : ViewModelBase {
        public ErrorSupportViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
        }
    }
}
