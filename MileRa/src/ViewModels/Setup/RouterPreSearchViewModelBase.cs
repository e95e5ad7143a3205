/*
 * Polls for a setup router on a background worker every five seconds for about three minutes. Each
 * attempt uses the context's Wi-Fi service to join the setup SSID and scan for a router with WPS
 * status set. RouterSearchBase starts polling from its constructor and leaves completion to
 * RouterSearchFinished, which RouterPreSearchViewModelBase overrides to advance a page.
 * DoRouterSearch returns true on success, timeout or failure and false to keep polling, with
 * failures reported through error. Next and Back cancel the worker and stop the timer before
 * navigating.
 */
using MileRa.Apis;
using MileRa.Utility;
using System;
using System.Collections.Generic;

namespace MileRa.ViewModels.Setup
{
    public class RouterSearchBase : ViewModelBase
    {
        private DateTime start;
        protected Apis.ApiValues.Router setupRouter = null;
        protected IWiFiService wifi;
        protected bool isConnected = false;
        protected string error = "";

        public RouterSearchBase(Context context) : base()
        {
            this.context = context;

            // With a null context nothing starts: setupRouter stays null and no search runs.
            if (this.context == null)
            {
                return;
            }

            start = DateTime.Now;
            int msec = 5000; // 5s
            // 180000 / 5000 = 36 attempts, about three minutes at 5 s each.
            int retry = 180000 / msec; // 3min
            // A router already held by the context makes the first attempt succeed at once.
            setupRouter = context.router;
            Do(DoRouterSearch, RouterSearchFinished, retry, msec);
        }

        public virtual Boolean DoRouterSearch(int count)
        {
            XLog.d("RouterSearch Start");
            if (setupRouter != null || (context.session != null && context.session.router != null))
            {
                return true;
            }

            Apis.ApiValues.SSID ssid;
            List<Apis.ApiValues.Router> routers;

            try
            {
                try
                {
                    wifi = context.wifi;
                    ssid = wifi.getSetupSSID();
                    // The setup SSID is reconnected only when count is a multiple of 6, roughly
                    // every 30 s at 5 s per attempt; other attempts only check the connection.
                    if (count % 6 == 0)
                    {
                        wifi.connect(ssid);
                    }
                    isConnected = wifi.connected(ssid);
                }
                catch (Apis.WiFiCannnotUse e)
                {
                    // Unusable Wi-Fi is only logged, and the router scan below still runs.
                    XLog.e("無線接続がない", e);
                }

                // 2.9 minutes is just under the 36 × 5 s budget. The exception is caught below and
                // turned into the error message.
                if ((DateTime.Now - start).TotalMinutes > 2.9)
                {
                    // 3min
                    throw new Exception("3 min. elapsed");
                }

                routers = wifi.searchRouter();
                foreach (Apis.ApiValues.Router r in routers)
                {
                    // The first router with wpsstatus set is taken, and the rest are ignored.
                    if (r.wpsstatus)
                    {
                        setupRouter = r;
                        XLog.d("SetupRouter is found.");
                        return true;
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                // Any failure, including the timeout, returns true to stop polling and sets error,
                // which subclasses check to tell failure from success.
                XLog.e("connect error", e);
                error = "情報が取得できません。ネットワーク接続を確認してください。";
                return true;
            }
        }

        public virtual void RouterSearchFinished()
        {
        }

        public override void Next()
        {
            WorkerCancelAsync();
            TimerStop();

            base.Next();
        }

        public override void Back()
        {
            WorkerCancelAsync();
            TimerStop();

            base.Back();
        }
    }

    public class RouterPreSearchViewModelBase : RouterSearchBase
    {
        public RouterPreSearchViewModelBase(Context context) : base(context)
        {
        }

        public override void RouterSearchFinished()
        {
            XLog.d("RouterPreSearchCompleteFunc");
            Next();
        }
    }

}
