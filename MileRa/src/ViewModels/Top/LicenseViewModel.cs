/*
 * Records license acceptance when the user moves past the license screen.
 */
using System;
using System.Windows;
using MileRa.Utility;
using MileRa.Apis;

namespace MileRa.ViewModels.Top
{
    public class LicenseViewModel : ViewModelBase
    {
        public LicenseViewModel(Context context)
        {
            this.context = context;
            resource = R.get(this);
        }

        public override void Next()
        {
            //Write license file
            LicenseAgreed();
            base.Next();
        }

        /// <summary>
        /// Write license file
        /// </summary>
        private void LicenseAgreed()
        {
            context.isAgreeLicense = true;
            String fileLicense = PathUtil.CombineApplicationPath(ApiValues.LicenseAcceptedFile);
            // An existing marker file is left as is.
            if (!PathUtil.FileExists(fileLicense))
            {
                PathUtil.CreateFile(fileLicense);
            }
        }
    }
}
