/*
 * Manages the kids-timer switch and its licence key during setup. Initialize loads the key from
 * temp, or from the router when temp has none, then sets the switch from whether a key exists.
 * Turning the switch on needs context.SuccessFlag, which the licence dialog sets. Turning it off
 * clears the key. Save writes the current key into temp as a new LicenseKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.ViewModels.Validation;
using MileRa.Utility;

namespace MileRa.ViewModels.Setup
{
    public class KidsTimerViewModelBase : ViewModelBase
    {

        private Router router = null;
        private RouterDetail temp = null;

        
        public KidsTimerViewModelBase(Context context)
        {
            this.context = context;

            this.router = this.context.session.router;
            this.temp = this.context.session.temp;
            
            Initialize();
        }

        public void Initialize()
        {
            // Without a router, router detail or temp, nothing is loaded, and the key and switch
            // keep their defaults.
            if (this.router == null) return;
            if (this.router.detail == null) return;
            if (temp == null) return;

            SetLicenseKey();
            SetUseKidsTimer();
        }
        

        public override bool Save()
        {
            SaveKidsTimer(temp);

            return true;
        }

        /// <summary>
        /// Stores the key even when it is null. Saving with the timer off therefore leaves temp
        /// with a LicenseKey object whose key is null, rather than no object.
        /// </summary>
        private void SaveKidsTimer(RouterDetail temp)
        {
            LicenseKey license = new LicenseKey
            {
                key = _LicenseKey
            };

            this.temp.key = license;
        }


        private bool _UseKidsTimer = false;

        public bool UseKidsTimer
        {
            get { return _UseKidsTimer; }
            set
            {
                if (_UseKidsTimer == value) return;

                //OFFにする場合は証書を空にする #42610
                if (!value)
                {
                    // Clearing SuccessFlag means the licence dialog is shown again the next time
                    // the switch is turned on.
                    context.SuccessFlag = false;
                    // At this point _UseKidsTimer is still true, so checkLicense records a
                    // validation error for the null key. The second checkLicense call after the
                    // assignment below clears it.
                    LicenseKey = null;
                }
                else if (!context.SuccessFlag)
                {
                    // The dialog sets SuccessFlag only when its right button is pressed, so the
                    // flag is read again right after Open.
                    FilterLicenseDialogViewModel dialog = new FilterLicenseDialogViewModel(context);
                    dialog.Open();

                    if (!context.SuccessFlag)
                    {
                        // A declined dialog forces the value to false. The field stays false, but
                        // PropertyChanged is still raised, so the bound switch returns to off.
                        value = false;
                    }
                }

                _UseKidsTimer = value;
                // Validation depends on the new switch state, so it is run again for the current
                // key.
                checkLicense(_LicenseKey);
                RaisePropertyChanged("UseKidsTimer");
            }
        }

        private String _LicenseKey;

        public String LicenseKey
        {
            get { return _LicenseKey; }
            set
            {
                // An unchanged key skips validation. Otherwise checkLicense both validates the key
                // and raises PropertyChanged for LicenseKey.
                if (_LicenseKey == value) return;
                _LicenseKey = value;
                checkLicense(value);
            }
        }

        private void checkLicense(String value)
        {
            // With the switch off, any key is accepted, so the error is cleared.
            if (!_UseKidsTimer)
            {
                setError("LicenseKey", null);
            }
            else
            {
                setError("LicenseKey", Validations.checkLicenseKey(value));
            }

            RaisePropertyChanged("LicenseKey");
        }

        /// <summary>
        /// temp's key wins over the router's. If temp has a LicenseKey object, its key is used even
        /// when it is null, with no fallback to the router.
        /// </summary>
        private void SetLicenseKey()
        {
            LicenseKey license = temp.key;
            if (license == null)
            {
                license = router.detail.key;
            }

            if (license != null)
            {
                LicenseKey = license.key;
            }

        }

        private void SetUseKidsTimer()
        {
            // If a key exists but SuccessFlag is still false here, the setter opens the licence
            // dialog. The next line then sets SuccessFlag from whether a key exists, whatever the
            // dialog returned.
            UseKidsTimer = !StringUtil.IsEmpty(LicenseKey);
            
            /// for jira #39583
            context.SuccessFlag = !StringUtil.IsEmpty(LicenseKey);
            /// end jira #39583
        }

        public String _InputError;

        public String InputError
        {
            get
            {
                // Each read also refreshes NextCommand's can-execute state, so the error text and
                // the Next button are updated together.
                NextCommand.RaiseCanExecuteChanged();


                // Non-empty messages from _errors are joined one per line with CRLF. With no
                // messages, the result is "".
                IList<String> _results = _errors.Where(a => !StringUtil.IsEmpty(a.Value)).Select(a => a.Value).ToList();
                if (!_results.IsEmpty())
                {
                    return String.Join("\r\n", _results);
                }

                return "";
            }
        }

    }
}
