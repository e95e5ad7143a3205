/*
 * Waits out a router reboot. A one-second countdown from 120 runs on the timer while a background
 * task waits, reconnects to the main SSID on the 2G band and then advances a page. If the
 * countdown reaches zero first, a progress dialog opens, and PageNext closes it. Back navigation
 * is disabled.
 */
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using System;

namespace MileRa.ViewModels.Setup
{
    public class UploadRebootViewModelBase : ViewModelBase
    {
        private const int REBOOT_SEC = 120;
        private ProgressViewModel dlg;

        public UploadRebootViewModelBase(Context context)
        {
            this.context = context;
            _sec = REBOOT_SEC;

            try
            {
                // Failures here are only logged, so construction never throws even if the
                // countdown or reconnect never starts.
                Initialize();
            }
            catch (Exception e)
            {
                XLog.d(e.Message);
                XLog.d(e.StackTrace);
            }
        }

        public void Initialize()
        {
            TIMER_MILLSEC = 1000;

            RegisterTimerFunction(CountDownTimer);
            TimerStart();
            Do(ConnectMain2g, PageNext);
        }

        private void OpenWaitRebootProgressDialog()
        {
            dlg = new ProgressViewModel(context, "ルーター再起動中");
            dlg.Open();
        }

        public void CountDownTimer()
        {
            // Each tick re-registers and restarts the one-second timer, so sec falls 120, 119, …
            // 0. At zero the progress dialog opens at once, so a PageNext that runs later closes
            // it.
            if (_sec > 0)
            {
                TimerStop();
                sec = _sec - 1;
                TIMER_MILLSEC = 1000;
                RegisterTimerFunction(CountDownTimer);
                TimerStart();
            }
            else
            {
                OpenWaitRebootProgressDialog();
            }
        }

        private int _sec;
        public int sec
        {
            get { return _sec; }
            set
            {
                if (_sec == value)
                    return;
                _sec = value;
                RaisePropertyChanged("sec");
            }
        }

        private void ConnectMain2g()
        {
            try
            {
                SSID ssid = context.session.temp.ap.ssids.Find(x => x.category == SSIDCategory.MAIN && x.band == Band.Frequency_2G);

                // Waits 10 s before connecting, giving the router time into its reboot.
                System.Threading.Thread.Sleep(10000);

                context.wifi.connect(ssid);

            }
            catch (WiFiCannnotUse e)
            {
                // With the earlier 10 s wait, the worker spends about 120 s before advancing,
                // matching REBOOT_SEC.
                System.Threading.Thread.Sleep(110000);
                XLog.d("無線接続がありません。" + e);
            }
            catch (Exception e)
            {
                XLog.e("" + e);
            }
        }

        public void PageNext()
        {
            TimerStop();
            // dlg is set only when the countdown reaches zero, so it is null if the reconnect
            // finishes first.
            if (dlg != null)
                dlg.Close();

            Next();
        }

        public override bool CanBack()
        {
            // Navigating back is blocked while the router reboots.
            return false;
        }
    }
}
