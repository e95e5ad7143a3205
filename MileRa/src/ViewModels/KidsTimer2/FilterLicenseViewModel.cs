/*
 * Loads the router's license for the filter feature, lets the user switch the feature on or off
 * and edit the key, then saves it back. The constructor starts a fetch through Do with getLicense
 * and getLicenseFinish: the first stores the license or an error message in fields, and the second
 * reads them. The second either sends the user to Splash or fills LicenseKey, UseKidsTimer and
 * LicenseDay in that order. Ok runs updateinfo and updateInfoFinish the same way. The UseKidsTimer
 * and LicenseKey setters both end in checkLicense, and its error entry plus the UseKidsTimer flag
 * decide CanOk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MileRa.Utility;
using MileRa.ViewModels.Setup;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.ViewModels.Validation;

namespace MileRa.ViewModels.KidsTimer2
{
    public class FilterLicenseViewModel : ViewModelBase
    {
        private Router router;

        /// <summary>
        /// Filled by getLicense and reused by updateinfo, which writes the edited key into it
        /// before sending it back, so saving depends on an earlier successful fetch.
        /// </summary>
        private LicenseKey license;
        /// <summary>
        /// Empty means success. getLicense sets it only in its catch blocks, and updateinfo clears
        /// it first so an earlier failure does not linger.
        /// </summary>
        private String error = "";
        /// <summary>
        /// Set by updateinfo for license rejections that keep the user on this page, unlike error,
        /// which sends them to Splash.
        /// </summary>
        private String info = "";

        public FilterLicenseViewModel(Context context)
        {
            this.context = context;
            this.resource = R.get(this);

            this.router = context.router;

            // The fetch starts from the constructor, so getLicenseFinish may show a popup and move
            // to Splash before the page is used.
            Initialize();
        }

        public void Initialize()
        {
            Do(() => 
            {
                getLicense();
            }
            ,() => {
                getLicenseFinish();
            });
            
        }
        /// <summary>
        /// Each failure kind becomes a logged user message instead of a thrown exception, because
        /// getLicenseFinish decides what to do only from whether error is empty.
        /// </summary>
        public void getLicense()
        {
            try
            {
                IApiService api = router.api;

                license = api.getLicense();
            }
            catch (WiFiCannnotUse e)
            {
                XLog.d("WiFiCannnotUse" + e);
                error = "有効なネットワークがありません。";
            }
            catch (ApiServerCannotConnected e)
            {
                XLog.d("ApiServerCannotConnected" + e);
                error = "ルーターに接続できません。";
            }
            catch (Exception e)
            {
                XLog.d("Exception" + e);
                error = "エラーが発生しました。";
            }
        }

        /// <summary>
        /// SetLicenseKey must run before SetUseKidsTimer, which derives the toggle from LicenseKey;
        /// an empty key switches the feature off.
        /// </summary>
        public void getLicenseFinish()
        {
            if(!StringUtil.IsNullOrEmpty(error))
            {
                PopupViewModel p = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                p.Open();
                context.next(PageType.Splash);
                return;
            }

            SetLicenseKey();
            SetUseKidsTimer();
            setLicenseDay();
        }

        #region ボタン表示判定
        /// <summary>
        /// Example: with the feature on and every entry in _errors empty, Ok is enabled. A
        /// non-empty key error, or the feature being off, disables it.
        /// </summary>
        public override bool CanOk()
        {
            return (_errors.All(a =>
            {
                return StringUtil.IsEmpty(a.Value);
            }) && UseKidsTimer);
           
        }
        #endregion


        #region OkCommand

        public override void Ok()
        {
            // Saving is skipped entirely while the feature is off.
            if (!UseKidsTimer)
            {
                return;
            }

            Do(() =>
            {
                updateinfo();
            }
            , () =>
            {
                updateInfoFinish();
            });
            
        }
        /// <summary>
        /// LicenseCannotRegister and LicenseNotValid carry a message for the user, so their text
        /// goes into info and shows as a plain popup. Network and other failures go into error.
        /// </summary>
        public void updateinfo()
        {
            error = "";
            info = "";

            try
            {
                license.key = LicenseKey;

                router.api.updateLicense(license);
            }
            catch (WiFiCannnotUse e)
            {
                XLog.d("WiFiCannnotUse" + e);
                error = "有効なネットワークがありません。";
            }
            catch (ApiServerCannotConnected e)
            {
                XLog.d("ApiServerCannotConnected" + e);
                error = "ルーターに接続できません。";
            }
            catch (LicenseCannotRegister e)
            {
                XLog.d("ApiServerCannotConnected" + e);
                info = e.Message;
            }
            catch (LicenseNotValid e)
            {
                XLog.d("ApiServerCannotConnected" + e);
                info = e.Message;
            }
            catch (Exception e)
            {
                XLog.d("Exception" + e);
                error = "エラーが発生しました。";
            }
        }
        /// <summary>
        /// Three outcomes. An error shows an error popup and returns to Splash. Info shows its
        /// message and keeps the page open for another try. Success confirms and goes back to
        /// context.last.
        /// </summary>
        public void updateInfoFinish()
        {
            if(!StringUtil.IsNullOrEmpty(error))
            {                
                PopupViewModel p = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                p.Open();
                context.next(PageType.Splash);
                return;
            }

            if (!StringUtil.IsNullOrEmpty(info))
            {
                PopupViewModel p = new PopupViewModel(context, PopupViewModel.Level.INFO, info);
                p.Open();
                return;
            }

            PopupViewModel q = new PopupViewModel(context, PopupViewModel.Level.INFO, "保存が完了しました。");
            q.Open();
            context.next(context.last);
            return;
        }
        #endregion


        #region UseKidsTimer変更通知プロパティ
        private bool _UseKidsTimer;

        public bool UseKidsTimer
        {
            get
            { 
                return _UseKidsTimer;
            }
            set
            { 
                if (_UseKidsTimer == value)
                    return;

                // Turning off drops the success flag and the key. Because _UseKidsTimer is still
                // true at that point, the LicenseKey setter validates null once before the later
                // checkLicense call clears the error.
                if (!value)
                {
                    context.SuccessFlag = false;
                    LicenseKey = null;
                }
                else if (!context.SuccessFlag)
                {
                    // SuccessFlag is read as soon as Open returns, so the dialog must have set it
                    // by then. If it is still false, the requested true is turned back to false.
                    FilterLicenseDialogViewModel vm = new FilterLicenseDialogViewModel(context);
                    vm.Open();

                    if (!context.SuccessFlag)
                    {
                        value = false;
                    }
                }
                _UseKidsTimer = value;

                checkLicense(_LicenseKey);

                // Raised even when value was forced back to false, so a bound control re-reads the
                // property and shows the feature off again.
                RaisePropertyChanged("UseKidsTimer");
            }
        }

        #endregion

        #region LicenseKey変更通知プロパティ
        private string _LicenseKey;

        public string LicenseKey
        {
            get
            { return _LicenseKey; }
            set
            { 
                if (_LicenseKey == value)
                    return;

                _LicenseKey = value;

                // Each edit revalidates, so the key entry in _errors follows the text as it
                // changes.
                checkLicense(value);
            }
        }

        /// <summary>
        /// While the feature is off, the key error is cleared so it cannot block CanOk. Otherwise
        /// the result of Validations.checkLicenseKey is stored, and CanOk needs it to be empty.
        /// </summary>
        private void checkLicense(string value)
        {
            if (!_UseKidsTimer)
            {
                setError("LicenseKey", null);
                RaisePropertyChanged("LicenseKey");
                return;
            }

            setError("LicenseKey", Validations.checkLicenseKey(value));
            RaisePropertyChanged("LicenseKey");
        }
        #endregion
        

        #region LicenseDay変更通知プロパティ
        private string _LicenseDay;

        public string LicenseDay
        {
            get
            { return _LicenseDay; }
            set
            { 
                if (_LicenseDay == value)
                    return;

                _LicenseDay = value;

                RaisePropertyChanged("LicenseDay");
            }
        }
        #endregion
        

        #region InputError変更通知プロパティ
        public String _InputError;

        /// <summary>
        /// Reading this also refreshes OkCommand's enabled state. Non-empty entries are joined with
        /// CRLF: errors A and B give "A\r\nB", and no errors give an empty string.
        /// </summary>
        public String InputError
        {
            get  
            {
                OkCommand.RaiseCanExecuteChanged();

                List<string> errorList = _errors
                    .Where(a => !StringUtil.IsEmpty(a.Value))
                    .Select(a => a.Value).ToList();

                if (errorList.IsEmpty())
                {
                    return "";
                }

                return String.Join("\r\n", errorList);
            }
        }
        #endregion
        

        #region データ取得
        private void SetLicenseKey()
        {
            // When the fetch returned no license, the key keeps its current value, which on first
            // load is null.
            if(license != null)
            {
                LicenseKey = license.key;
            }          
        }
        private void SetUseKidsTimer()
        {
            // UseKidsTimer is assigned before SuccessFlag, so when a key is present the setter
            // runs with whatever SuccessFlag held before this call.
            UseKidsTimer = !StringUtil.IsEmpty(LicenseKey);
            context.SuccessFlag = !StringUtil.IsEmpty(LicenseKey);
        }
        private void setLicenseDay()
        {
            // The expiration text is shown exactly as fetched.
            LicenseDay = license.expiration;
        }
        #endregion
    }
}
