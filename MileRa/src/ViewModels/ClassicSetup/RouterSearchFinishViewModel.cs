
/*
 * Page shown after the router search. It stores the context, loads its resource and keeps the
 * session's router as it was at construction.
 */
using MileRa.Apis;
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.ClassicSetup
{
    public class RouterSearchFinishViewModel : ViewModelBase
    {
        private ApiValues.Router router;

        public RouterSearchFinishViewModel(Context context)
        {
            this.context = context;
            this.resource = R.get(this);
            this.router = context.session.router;
        }
    }
}
