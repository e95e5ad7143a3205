/*
 * Builds the text for the router's Wi-Fi QR code from the main SSIDs in router.detail, or an
 * explanation of why no code can be shown. The constructor runs Initialize, which hands the SSID
 * list to setExpressValue. That calls getQRLinkTextFormat, which checks the 2.4 GHz and then the 5
 * GHz main SSID, records a message for each failing band in Ssid2GMsg and Ssid5GMsg, and returns
 * either the QR text or the QR_NOT_DISPLAYED marker. setExpressValue then sets MainQRcode and
 * mainErrMsg from that result and the two messages. Any exception on this path ends in a warning
 * popup.
 */
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels.Validation;
using System;
using System.Collections.Generic;
using System.Windows;

namespace MileRa.ViewModels.QRLink
{
    public class QRLinkViewModel : ViewModelBase
    {

        /// <summary>
        /// Marker returned by getQRLinkTextFormat when no band passes. It is compared by value and
        /// never reaches MainQRcode.
        /// </summary>
        private const string QR_NOT_DISPLAYED = "QR_NOT_DISPLAYED";

        private Router router;
        
        private List<SSID> m_ssids;
        private RouterDetail m_detail;
        private enum QRLinkError
        {
              PASS_TYPE_NONE
            , INVALID
            , NULL_OR_EMPTY
            , SAME_SSSID 
            , NO_ERROR
        }
        /// <summary>
        /// Filled by getQRLinkTextFormat and read afterward by setExpressValue. Empty means that
        /// band passed or was never checked.
        /// </summary>
        string Ssid2GMsg = "";
        string Ssid5GMsg = "";

        public QRLinkViewModel(Context context)
        {
            this.context = context;
            this.router = context.router;
            this.resource = R.get(this);

            Initialize();
        }

        public void Initialize()
        {
            m_detail = router.detail;
            m_ssids = m_detail.ap.ssids;
            setExpressValue(m_ssids);
        }
        private void setExpressValue(List<SSID> ssids)
        {
            try
            {
                //画面項目作成

                string QRLinkTextFormat = getQRLinkTextFormat();
                XLog.d("QRLink用テキスト:" + QRLinkTextFormat);

                // A null or empty result has no defined meaning, so it is thrown into the catch
                // below and shown as a generic error.
                if (StringUtil.IsNullOrEmpty(QRLinkTextFormat))
                {
                    throw new Exception("予期せぬエラー");
                }

                // No QR code: the message is the 2.4 GHz text followed by the 5 GHz text, and
                // either may be empty.
                if (QRLinkTextFormat == QR_NOT_DISPLAYED)
                {
                    mainErrMsg = Ssid2GMsg + Ssid5GMsg;

                    return;
                }

                // At most one of the two messages can be set here, since both failing returns the
                // marker. The prefixed sentence tells the user which band the code carries.
                if (!StringUtil.IsNullOrEmpty(Ssid2GMsg))
                {
                    mainErrMsg = "メイン(5GHz)のSSIDをQRコードで表示しています。" + Ssid2GMsg;
                }

                if (!StringUtil.IsNullOrEmpty(Ssid5GMsg))
                {
                    mainErrMsg = "メイン(2GHz)のSSIDをQRコードで表示しています。" + Ssid5GMsg;
                }

                XLog.d("QRLink用テキスト:" + QRLinkTextFormat);
                MainQRcode = QRLinkTextFormat;
            }
            catch(Exception ex)
            {
                XLog.e(ex.Message);
                PopupViewModel p = new PopupViewModel(context, PopupViewModel.Level.WARN, "エラーが発生しました。");
                p.Open();
            }
        }

        /// <summary>
        /// Without 5 GHz support the result is the 2.4 GHz network alone or nothing, and the 5 GHz
        /// entry is never checked. With 5 GHz support: both passing gives a two-network code, one
        /// passing gives a one-network code of that band, and none gives QR_NOT_DISPLAYED.
        /// </summary>
        private string getQRLinkTextFormat()
        {      

            SSID ssid2g = Find(SSIDCategory.MAIN, Band.Frequency_2G);

            // checkErrorSSID2G never yields SAME_SSSID, so that value would fall to the default
            // branch and throw.
            switch (checkErrorSSID2G(ssid2g))
            {
                case QRLinkError.NULL_OR_EMPTY:
                    Ssid2GMsg = "メイン(2.4GHz)のSSIDが設定されていません。\r\n";
                    break;
                case QRLinkError.PASS_TYPE_NONE:
                    Ssid2GMsg = "メイン(2.4GHz)のSSIDには、パスワードが設定されていません。\r\n";
                    break;
                case QRLinkError.INVALID:
                    Ssid2GMsg = "メイン(2.4GHz)のSSIDとパスワードがQRLinkに対応していません。\r\nスカイリンクセットアップでSSIDを再度設定してください。\r\n(SSID、パスワードに設定できる文字は、半角英数と[-]と[_]のみです。SSIDは32桁まで、パスワードは5桁以上、26桁以内で設定してください。)\r\n";
                    break;
                case QRLinkError.NO_ERROR:
                        break;
                default:
                    throw new Exception("予期せぬエラー。");
            }

            if(StringUtil.IsNullOrEmpty(Ssid2GMsg) && !m_detail.ap.available5g)
            {
                //5G非対応2GOK
                return getSSIDTextForQRLink(ssid2g, null);
            }
            else if (!StringUtil.IsNullOrEmpty(Ssid2GMsg) && !m_detail.ap.available5g)
            {
                //5G非対応2GNG
                return QR_NOT_DISPLAYED;
            }

            //ルーターが5ghz対応

            SSID ssid5g = Find(SSIDCategory.MAIN, Band.Frequency_5G);

            // The 2.4 GHz entry is passed in only for the same-network comparison.
            switch (checkErrorSSID5G(ssid2g, ssid5g))
            {
                case QRLinkError.NULL_OR_EMPTY:
                    Ssid5GMsg = "メイン(5GHz)のSSIDが設定されていません。\r\n";
                    break;
                case QRLinkError.PASS_TYPE_NONE:
                    Ssid5GMsg = "メイン(5GHz)のSSIDには、パスワードが設定されていません。\r\n";
                    break;
                case QRLinkError.INVALID:
                    Ssid5GMsg = "メイン(5GHz)のSSIDとパスワードがQRLinkに対応していません。\r\nスカイリンクセットアップでSSIDを再度設定してください。\r\n(SSID、パスワードに設定できる文字は、半角英数と[-]と[_]のみです。SSIDは32桁まで、パスワードは5桁以上、26桁以内で設定してください。)\r\n";
                    break;
                case QRLinkError.SAME_SSSID:
                    Ssid5GMsg = "2.4GHzと5GHzのSSIDが同じです。\r\n";
                    break;
                case QRLinkError.NO_ERROR:
                    break;
                default:
                    throw new Exception("予期せぬエラー。");
            }

            // Example: both valid gives "V:2 T:2 S1:… S2:…" with 2.4 GHz as entry 1. If only 5 GHz
            // is valid, it becomes entry 1 of a T:1 code.
            if (StringUtil.IsNullOrEmpty(Ssid2GMsg) && StringUtil.IsNullOrEmpty(Ssid5GMsg))
            {
                //5g対応 5G OK　2G OK
                return getSSIDTextForQRLink(ssid2g, ssid5g);
            }
            else if (StringUtil.IsNullOrEmpty(Ssid2GMsg))
            {
                //5g対応 5G NG　2G OK
                return getSSIDTextForQRLink(ssid2g, null);
            }
            else if (StringUtil.IsNullOrEmpty(Ssid5GMsg))
            {
                //5g対応 5G OK 2G NG
                return getSSIDTextForQRLink(ssid5g, null);
            }

            //5g対応　5G NG 2G NG
            return QR_NOT_DISPLAYED;
            
        }
        /// <summary>
        /// Header V:2 is followed by T and the number of networks, then each network's fields.
        /// Example: SSID net1, WPA2_AES and password word5 give "V:2 T:1 S1:net1 E1:2 P1:word5".
        /// </summary>
        private string getSSIDTextForQRLink(SSID ssid1st, SSID ssid2nd)
        {
            if (ssid1st == null)
            {
                throw new Exception("予期せぬエラー。");
            }

            string ssid1stText = getSSIDTextFormatForQRLink("1:", ssid1st);
           
            if (ssid2nd == null)
            {
                return "V:2 T:1" + ssid1stText;
            }

            string ssid2ndText = getSSIDTextFormatForQRLink("2:",ssid2nd);

            if (ssid2ndText == null)
            {
                return null;
            }
  
            return "V:2 T:2" + ssid1stText + ssid2ndText;
        }

        #region QRコードの文字列作成
        /// <summary>
        /// Fields are space-separated and keyed by a letter plus the entry number, so with "1:" the
        /// result is " S1:&lt;ssid&gt; E1:&lt;code&gt; P1:&lt;password&gt;". Values go in without
        /// escaping; checkErrorSSID limits their characters beforehand.
        /// </summary>
        private string getSSIDTextFormatForQRLink(string no, SSID ssid)
        {

            string text = "";
            text += " S" + no + ssid.ssid;

            string passType = GetQRLinkPassType(ssid.type);
            // An encryption type with no QR digit makes the whole build fail instead of producing
            // a partial entry.
            if (passType == null)
            {
                throw new Exception("PassTypeが予期せぬ値です。");
            }
            
            text += " E" + no + passType;
            text += " P" + no + ssid.pass;

            return text;
        }
        #endregion
        
        #region エラー判定
        /// <summary>
        /// A missing entry and an entry with an empty name both count as not set.
        /// </summary>
        private QRLinkError checkErrorSSID2G(SSID ssid)
        {
            if (ssid == null)
            {
                return QRLinkError.NULL_OR_EMPTY;
            }

            if (StringUtil.IsNullOrEmpty(ssid.ssid))
            {
                return QRLinkError.NULL_OR_EMPTY;
            }

            return checkErrorSSID(ssid);
        }

        /// <summary>
        /// The duplicate test runs before the character checks, so identical bands report
        /// SAME_SSSID even if they would also be invalid.
        /// </summary>
        private QRLinkError checkErrorSSID5G(SSID ssid2g, SSID ssid5g)
        {
            if (ssid5g == null)
            {
                return QRLinkError.NULL_OR_EMPTY;
            }

            if (StringUtil.IsNullOrEmpty(ssid5g.ssid))
            {
                return QRLinkError.NULL_OR_EMPTY;
            }

            if (isSameSSID(ssid2g, ssid5g))
            {
                return QRLinkError.SAME_SSSID;
            }

            return checkErrorSSID(ssid5g);
        }

        /// <summary>
        /// Order decides the reported error: invalid SSID characters win over a missing password,
        /// so an open network with a bad name reports INVALID. No encryption and an empty password
        /// both map to PASS_TYPE_NONE.
        /// </summary>
        private QRLinkError checkErrorSSID(SSID ssid)
        {

            if (ValidSSID.checkSSIDChar(ssid.ssid) != ValidSSID.SSIDError.NO_ERROR)
            {
                return QRLinkError.INVALID;
            }

            if (ssid.type == EncryptionType.None)
            {
                return QRLinkError.PASS_TYPE_NONE;
            }

            if (StringUtil.IsNullOrEmpty(ssid.pass))
            {
                return QRLinkError.PASS_TYPE_NONE;
            }



            if (ValidSSID.checkPassForQRLink(ssid.pass) != ValidSSID.PassError.NO_ERROR)
            {
                return QRLinkError.INVALID;
            }

            return QRLinkError.NO_ERROR;
        }
        #endregion

        #region 暗号方式
        /// <summary>
        /// None, and any type not listed, give null, which getSSIDTextFormatForQRLink turns into an
        /// exception.
        /// </summary>
        private string GetQRLinkPassType(EncryptionType a)
        {
            switch (a)
            {
                case EncryptionType.WEP:
                    return "1";
                case EncryptionType.WPA2_AES:
                    return "2";
                case EncryptionType.WPA_TKIP:
                    return "3";
                case EncryptionType.MIXED:
                    //仕様未定のため、WPA2が存在する場合WPAを返す
                    return "3";
                default:
                    return null;
            }
        }
        #endregion

        private SSID Find(SSIDCategory category, Band band)
        {
            return m_ssids.Find(delegate(SSID a)
            {
                return a.category == category && a.band == band;
            });
        }
        #region extionsion

        /// <summary>
        /// Two entries count as the same network only when name, password and encryption all match.
        /// Two nulls also match; one null does not. Example: the same name with different passwords
        /// is not the same, so the 5 GHz entry goes on to the normal checks.
        /// </summary>
        protected bool isSameSSID(SSID ssid2g, SSID ssid5g)
        {
            if (ssid2g == null && ssid5g == null)
            {
                return true;
            }

            if (ssid2g == null)
            {
                return false;
            }

            if (ssid5g == null)
            {
                return false;
            }

            if (ssid2g.ssid != ssid5g.ssid)
            {
                return false;
            }

            if (ssid2g.pass != ssid5g.pass)
            {
                return false;
            }

            if (ssid2g.type != ssid5g.type)
            {
                return false;
            }

            return true;
        }
        #endregion
        #region MainQRcode変更通知プロパティ
        private string _MainQRcode;

        /// <summary>
        /// Holds the QR text; it stays null when no code is shown.
        /// </summary>
        public string MainQRcode
        {
            get
            { return _MainQRcode; }
            set
            { 
                if (_MainQRcode == value)
                    return;
                _MainQRcode = value;
                RaisePropertyChanged("MainQRcode");
            }
        }
        #endregion

        #region mainErrMsg変更通知プロパティ
        private string _mainErrMsg;

        /// <summary>
        /// Holds the per-band explanations, with a band-choice sentence in front when only one band
        /// made it into the code.
        /// </summary>
        public string mainErrMsg
        {
            get
            { return _mainErrMsg; }
            set
            { 
                if (_mainErrMsg == value)
                    return;
                _mainErrMsg = value;
                RaisePropertyChanged("mainErrMsg");
            }
        }
        #endregion
    }
}
