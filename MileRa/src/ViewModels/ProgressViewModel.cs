/*
 * Holds a message for a progress view that the context shows with ShowProgress and hides with
 * CloseProgress; without a context both calls do nothing.
 */
using MileRa.Utility;

namespace MileRa.ViewModels
{
    public class ProgressViewModel : ViewModelBase
    {
        public ProgressViewModel(Context context, string msg)
        {
            this.context = context;
            resource = R.get(this);
            Initialize();
            // The message is set after Initialize, so whatever Initialize puts in the resource
            // cannot overwrite it.
            resource.Body.Msg = msg;
        }

        public void Initialize()
        {
        }


        public void Open()
        {
            if(context == null) return;
            context.ShowProgress(this);
        }

        public override void Close()
        {
            if (context == null) return;
            context.CloseProgress();
        }
    }
}
