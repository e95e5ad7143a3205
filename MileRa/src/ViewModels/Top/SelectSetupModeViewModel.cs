/*
 * Lets the user choose easy or classic setup while the base class searches for a router. When the
 * search ends with no error, RouterSearchFinished passes setupRouter to RouterFound. A non-null
 * router stops the timer and is stored in context.session.router. Easy setup stops the timer and
 * worker and goes to Easy_Prolog. Classic setup goes through Next, which stops them too. Next then
 * goes to Classic_RouterSearchFinish if a router is already known, or to Classic_RouterPreSearch
 * if not.
 */
using System.Windows;

using Livet.Commands;

using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels.Setup;
using MileRa.ViewModels.Constants;

namespace MileRa.ViewModels.Top
{
    public class SelectSetupModeViewModel : RouterSearchViewModelBase
    {
        public SelectSetupModeViewModel(Context context) : base(context)
        {
            this.resource = R.get(this);
        }

        private ViewModelCommand _EasySetupCommand;

        public ViewModelCommand EasySetupCommand
        {
            get
            {
                if (_EasySetupCommand == null)
                    _EasySetupCommand = new ViewModelCommand(EasySetup);
                return _EasySetupCommand;
            }
        }

        public void EasySetup()
        {
            // The timer and background worker are stopped before leaving the page.
            TimerStop();
            WorkerCancelAsync();
            context.next(PageType.Easy_Prolog);
        }

        private ViewModelCommand _ClassicSetupCommand;

        public ViewModelCommand ClassicSetupCommand
        {
            get
            {
                if (_ClassicSetupCommand == null)
                    _ClassicSetupCommand = new ViewModelCommand(ClassicSetup);
                return _ClassicSetupCommand;
            }
        }

        public void ClassicSetup()
        {
            Next();
        }

        public override void RouterSearchFinished()
        {
            // When the search reported an error, nothing is stored and the timer keeps running.
            if (StringUtil.IsEmpty(error))
            {
                XLog.d("RouterSearchFinished");
                RouterFound(setupRouter);
            }
        }

        public override void RouterFound(Router router)
        {
            // A null router is ignored, which also leaves the timer running.
            if (router != null)
            {
                TimerStop();
                context.session.router = router;
            }
        }

        #region movie
        private string _movie;
        /// <summary>
        /// movie
        /// </summary>
        public string movie
        {
            get
            { return _movie; }
            set
            {
                // Change notification is raised only when the value actually differs.
                if (_movie == value)
                    return;
                _movie = value;
                RaisePropertyChanged("movie");
            }
        }

        #endregion
        public override void Next()
        {
            WorkerCancelAsync();
            TimerStop();
            // A router counts as known if either the search result field or the session holds one.
            if (setupRouter != null || context.session.router != null)
            {
                context.next(PageType.Classic_RouterSearchFinish);
            }
            else
            {
                context.next(PageType.Classic_RouterPreSearch);
            }
        }
    }
}
