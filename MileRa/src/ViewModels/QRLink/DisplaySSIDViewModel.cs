/*
 * Shows the main 2.4 GHz network and, if the router supports it, the 5 GHz one, each with its
 * password and encryption, read from router.detail as SsidMenuViewModel stores it. The constructor
 * runs Initialize; if Initialize left ErrMsg set, it then shows a warning popup. Main2g and Main5g
 * wrap the found SSID entries in labelled display strings.
 */
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels.Validation;
using System;
using System.Collections.Generic;

namespace MileRa.ViewModels.QRLink
{
    public class DisplaySSIDViewModel : ViewModelBase
    {

        private Router router;
       
        private List<SSID> m_ssids;
        private RouterDetail m_detail;
        private string ErrMsg;

        public DisplaySSIDViewModel(Context context)
        {
            this.context = context;
            this.router = context.router;
            this.resource = R.get(this);

            Initialize();

            if (!StringUtil.IsNullOrEmpty(ErrMsg))
            {
                PopupViewModel p = new PopupViewModel(this.context, PopupViewModel.Level.WARN, ErrMsg);
                p.Open();
            }
        }
        public void Initialize()
        {
            // A missing detail, ap or SSID list stops here with the same message and leaves both
            // SSID fields null, so both displays have null properties.
            if (router.detail == null) 
            { 
                ErrMsg = "SSIDの情報を取得できませんでした。";
                return; 
            }
            m_detail = router.detail;

            if(m_detail.ap == null || m_detail.ap.ssids == null)
            {
                ErrMsg = "SSIDの情報を取得できませんでした。";
                return;
            }
            m_ssids = m_detail.ap.ssids;

            _Main2g = Find(SSIDCategory.MAIN, Band.Frequency_2G);
            RaisePropertyChanged("Main2g");

            // On a 2.4 GHz-only router the 5 GHz field stays null, and Main5g yields all-null
            // properties.
            if (!m_detail.ap.available5g)
            {
                return;
            }
            _Main5g = Find(SSIDCategory.MAIN, Band.Frequency_5G);
            RaisePropertyChanged("Main5g");
        }

        private SSID Find(SSIDCategory category, Band band)
        {
            // Returns the first entry with that category and band, or null when none matches;
            // SSIDValues accepts that null.
            return m_ssids.Find(delegate(SSID a)
            {
                return a.category == category && a.band == band;
            });
        }

        #region メイン
        /// <summary>
        /// A new SSIDValues is built on every read.
        /// </summary>
        public SSIDValues Main2g
        {
            get { return new SSIDValues(_Main2g); }
        }

        public SSIDValues Main5g
        {
            get { return new SSIDValues(_Main5g); }
        }

        #endregion
        #region private変数
        public class SSIDValues
        {
            public string Type { get; set; }
            public string SSID { get; set; }
            public string Pass { get; set; }
            public string Enc { get; set; }

            /// <summary>
            /// With a null SSID every property stays null. Otherwise each holds a label plus its
            /// value, and an empty password shows a fixed no-password text.
            /// </summary>
            public SSIDValues(SSID value)
            {
                if (value != null)
                {
                    Type = BandHelper.name(value.band);
                    SSID = "SSID    " + value.ssid;
                    Pass = "パスワード　";
                    Pass += StringUtil.IsEmpty(value.pass) ? "なし" : value.pass;
                    Enc = "暗号方式　" + EncryptionTypeHelper.name(value.type);
                }
            }
        }

        private SSID _Main2g;
        private SSID _Main5g;

        #endregion
    }
}
