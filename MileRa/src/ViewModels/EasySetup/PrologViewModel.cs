/*
 * Shows the prologue movie of the easy setup while the inherited router search runs. A search that
 * ends with no error passes its router to RouterFound. RouterFound cancels the worker, stops the
 * timer and stores the router in the session, but it does not call Next, so the page stays until
 * Next is triggered. When the search reports an error, nothing happens here.
 */
using MileRa.Utility;
using static MileRa.Apis.ApiValues;
using MileRa.ViewModels.Setup;

using System.Windows;
using System.Net.NetworkInformation;

namespace MileRa.ViewModels.EasySetup
{
    public class PrologViewModel : RouterSearchViewModelBase
    {
        public PrologViewModel(Context context) : base(context)
        {
            resource = R.get(this);
            movie = "Movie/01prologue.wmv";
        }

        public override void RouterSearchFinished()
        {
            if (StringUtil.IsEmpty(error))
            {
                XLog.d("RouterSearchFinished");
                RouterFound(setupRouter);
            }
        }

        public override void RouterFound(Router router)
        {
            if (router != null)
            {
                WorkerCancelAsync();
                TimerStop();
                context.session.router = router;
            }
        }

        private string _movie;
        public string movie
        {
            get { return _movie; }
            set
            {
                if (_movie == value) return;
                _movie = value;
                RaisePropertyChanged("movie");
            }
        }

        /// <summary>
        /// Moves to the search-finish page once a router is known, either from the search or
        /// already in the session; otherwise the base class decides.
        /// </summary>
        public override void Next()
        {
            if (setupRouter != null || context.session.router != null)
            {
                WorkerCancelAsync();
                context.next(PageType.Easy_RouterSearchFinish);
            }
            else
                base.Next();
        }
    }
}
