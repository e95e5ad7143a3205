/*
 * Dialog model that asks for confirmation of the filter licence. Creating it sets
 * context.SuccessFlag to false, and only the right button sets the flag to true before closing, so
 * the caller reads the flag after Open.
 */
namespace MileRa.ViewModels.Setup
{
    public class FilterLicenseDialogViewModel : ViewModelBase
    {
        public FilterLicenseDialogViewModel(Context context)
        {
            this.context = context;

            this.resource = R.get(this);

            context.SuccessFlag = false;
        }

        public void Open()
        {
            if (context == null) return;

            context.ShowDialog(this, DialogType.MIDDLE);
        }
        
        public override void Close()
        {
            if (context == null) return;
 
            context.CloseDialog();
        }

        public override void RightButton()
        {
            context.SuccessFlag = true;
            Close();
        }

    }
}
