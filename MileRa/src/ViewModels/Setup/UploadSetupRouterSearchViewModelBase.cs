/*
 * Looks up the setup router by the setup SSID, retrying on a worker up to seven times one second
 * apart. A seven-second timer also ends the search if it runs long. Whichever path ends first
 * calls SearchSetupRouterFinished, which stops the timer and advances; a failed lookup records an
 * error and stops the retries.
 */
using MileRa.Apis;
using MileRa.Utility;
using System;

namespace MileRa.ViewModels.Setup
{
    public class UploadSetupRouterSearchViewModelBase : ViewModelBase
    {
        private IWiFiService wifi;
        protected Apis.ApiValues.Router setupRouter = null;
        protected string error = "";

        public UploadSetupRouterSearchViewModelBase(Context context)
        {
            this.context = context;

            // A null context skips setup, leaving wifi unset and no search started.
            if (context == null)
            {
                return;
            }

            wifi = context.wifi;
            Initialize();
        }

        public void Initialize()
        {
            setTimer();
            // 7 tries × 1000 ms lines up with the 7000 ms timer.
            Do(SearchSetupRouter, SearchSetupRouterFinished, 7, 1000L);
        }

        private void setTimer()
        {
            TIMER_MILLSEC = 7000;

            RegisterTimerFunction(SearchSetupRouterFinished);
            TimerStart();
        }

        public bool SearchSetupRouter(int count)
        {
            try
            {
                setupRouter = wifi.findRouter(context.wifi.getSetupSSID().ssid);
                return setupRouter != null;
            }
            catch (Exception e)
            {
                XLog.d("" + e);
                error = "接続できませんでした。接続を確認してください。";
                // An exception returns true to stop retrying; error tells subclasses the search
                // failed.
                return true;
            }
        }

        public virtual void SearchSetupRouterFinished()
        {
            TimerStop();
            Next();
        }

        public override void Next()
        {
            // Cancels the search worker, which a timer-driven finish would otherwise leave
            // running.
            WorkerCancelAsync();

            base.Next();
        }
    }
}
