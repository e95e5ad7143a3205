/*
 * Drives the splash screen. Initialize logs the running assembly's name and version, then chooses
 * the next page. After 2000 ms a timer calls Next.
 */
using System;
using System.Reflection;

using MileRa.Utility;
using MileRa.Apis;

namespace MileRa.ViewModels
{
    public class SplashViewModel:ViewModelBase
    {
        public SplashViewModel(Context context)
        {
            this.context = context;
            // The resource must be set before Initialize, which writes Footer.NextPage.
            this.resource = R.get(this);

            Initialize();
        }

        public void Initialize()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            if (asm != null)
            {
                AssemblyName asmName = asm.GetName();
                if (asmName != null)
                {
                    XLog.i(string.Format("{0}: {1}", asmName.Name, asmName.Version));
                }
            }

            // Either check alone is enough: the accepted-license file or the in-memory flag. If
            // both are false, NextPage keeps whatever the resource set.
            if (PathUtil.FileExists(PathUtil.GetAppDataDir() + "\\" + ApiValues.LicenseAcceptedFile))
            {
                this.resource.Footer.NextPage = PageType.Top_DownLoadSetupGuide;
            }
            if (context.isAgreeLicense)
            {
                this.resource.Footer.NextPage = PageType.Top_DownLoadSetupGuide;
            }

            setTimer();
        }

        private void setTimer()
        {
            // Two seconds, then Next moves on to Footer.NextPage.
            TIMER_MILLSEC = 2000;
            RegisterTimerFunction(Next);
            TimerStart();
        }
    }
}
