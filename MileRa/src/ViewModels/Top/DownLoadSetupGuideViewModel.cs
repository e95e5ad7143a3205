/*
 * Placeholder view model for the setup guide download screen: the constructor stores the context
 * and resource, and Initialize does nothing.
 */
using MileRa.Utility;

namespace MileRa.ViewModels.Top
{
    public class DownLoadSetupGuideViewModel : ViewModelBase
    {
        #region Constructor & Initialize

        public DownLoadSetupGuideViewModel(Context context)
        {
            this.context = context;
            resource = R.get(this);
        }

        public void Initialize()
        {

        }

        #endregion
    }
}
