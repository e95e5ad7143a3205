/*
 * Builds the read-only confirmation page from the pending settings held in the session's temp
 * detail. The constructor captures temp and calls Initialize. Initialize copies temp's mode, then
 * fills the line rows, the access-point SSID values, the account and the licence, in that order.
 * With no temp, nothing is filled. The nested value classes make display copies, and most of them
 * turn null strings or addresses into "". setNotPPPoE and has5g hold the words "Visible" or
 * "Hidden" for showing or hiding rows.
 */
using System;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;

namespace MileRa.ViewModels.Setup
{
    public class ConfirmationViewModelBase : ViewModelBase
    {
        /// <summary>
        /// The pending settings, read from the session once in the constructor. Every Set* method
        /// reads from it, and Initialize stops at once when it is null.
        /// </summary>
        private RouterDetail temp = null;

        private string _Label1;

        /// <summary>
        /// Starts as "Visible". After the PPPoE branch of SetWanType it ends "Hidden". After the
        /// address branch, which also fills Subnet, DNS1 and DNS2, it ends "Visible".
        /// </summary>
        public string setNotPPPoE { get { return _setNotPPPoE; } set { if (_setNotPPPoE == value) return; _setNotPPPoE = value; RaisePropertyChanged("setNotPPPoE"); } }
        private string _setNotPPPoE = "Visible";
        public string Label1 { get { return _Label1; } set { if (_Label1 == value) return; _Label1 = value; RaisePropertyChanged("Label1"); } }

        private string _Label2;

        public string Label2 { get { return _Label2; } set { if (_Label2 == value) return; _Label2 = value; RaisePropertyChanged("Label2"); } }


        private string _Wan1;

        /// <summary>
        /// Starts as "Visible". It changes to "Hidden" only when SetAccessPoint finds that the
        /// pending access point has no 5 GHz support.
        /// </summary>
        public string has5g { get { return _has5g; } set { if (_has5g == value) return; _has5g = value; RaisePropertyChanged("has5g"); } }
        private string _has5g = "Visible";

        public string Wan1 { get { return _Wan1; } set { if (_Wan1 == value) return; _Wan1 = value; RaisePropertyChanged("Wan1"); } }

        private string _Wan2;
        public string Wan2 { get { return _Wan2; } set { if (_Wan2 == value) return; _Wan2 = value; RaisePropertyChanged("Wan2"); } }

        private string _Subnet;
        public string Subnet { get { return _Subnet; } set { if (_Subnet == value) return; _Subnet = value; RaisePropertyChanged("Subnet"); } }

        private string _DNS1;
        public string DNS1 { get { return _DNS1; } set { if (_DNS1 == value) return; _DNS1 = value; RaisePropertyChanged("DNS1"); } }

        private string _DNS2;
        public string DNS2 { get { return _DNS2; } set { if (_DNS2 == value) return; _DNS2 = value; RaisePropertyChanged("DNS2"); } }

        /// <summary>
        /// Copied from temp. The line and access-point sections are filled only in Mode.ROUTER.
        /// </summary>
        protected Mode mode;

        public ConfirmationViewModelBase(Context context)
        {
            this.context = context;
            this.temp = this.context.session.temp;

            Initialize();
        }

        /// <summary>
        /// Reads the same temp object that the constructor captured, so a later replacement of
        /// session.temp is not seen. The setters skip unchanged values, so a repeated call only
        /// raises PropertyChanged for rows that changed.
        /// </summary>
        public void Initialize()
        {
            if (this.temp == null) return;

            // mode must be set before the Set* calls, because SetWanType and SetAccessPoint both
            // return early depending on it.
            mode = temp.mode;

            SetWanType();
            SetAccessPoint();
            SetAccount();
            SetLicense();
        }

        /// <summary>
        /// Only ROUTER mode shows line settings. PPPoE puts user and password in the Label1/Wan1
        /// and Label2/Wan2 rows. Other types put IP and gateway there and fill the subnet and DNS
        /// rows. Null addresses show as "".
        /// </summary>
        public virtual void SetWanType()
        {
            if (mode != Mode.ROUTER) return;

            // The display text for the line type comes from WanTypeHelper and is set even when the
            // details below are missing.
            this.WanType = WanTypeHelper.display(temp.type);

            // A PPPoE line with no credentials object falls through to the address branch, which
            // shows temp.inf if it exists.
            if (temp.type == MileRa.Apis.ApiValues.WanType.PPPOE && temp.pppoe != null)
            {
                setNotPPPoE = "Hidden";

                Label1 = "ユーザー名：";
                Wan1 = temp.pppoe.user;
                Label2 = "パスワード：";
                Wan2 = temp.pppoe.pass;

                return;
            }

            if (temp.inf == null) return;
            WanNetwork wan = temp.inf;
            setNotPPPoE = "Hidden";

            Label1 = "IPアドレス：";
            Wan1 = wan.ip != null ? wan.ip.ToString() : "";

            Label2 = "デフォルトゲートウェイ：";
            Wan2 = wan.gateway != null ? wan.gateway.ToString() : "";

            setNotPPPoE = "Visible";
            Subnet = wan.subnetmask != null ? wan.subnetmask.ToString() : "";
            DNS1 = wan.dns1 != null ? wan.dns1.ToString() : "";
            DNS2 = wan.dns2 != null ? wan.dns2.ToString() : "";
        }

        /// <summary>
        /// WanType and the SSID, Account and License properties raise no PropertyChanged. Values
        /// assigned by a later Initialize call are therefore not announced to the view.
        /// </summary>
        public String WanType { get; set; }

        public SSIDValue SSID1 { get; set; }
        public SSIDValue SSID2 { get; set; }
        public SSIDValue SSID3 { get; set; }
        public SSIDValue SSID4 { get; set; }
        public AccountValue Account { get; set; }
        public LicenseValue License { get; set; }

          
        /// <summary>
        /// REPEATER and CONVERTER modes have no access-point section. SSID1 and SSID2 are the 2.4 GHz
        /// main and guest networks; SSID3 and SSID4 are the 5 GHz ones.
        /// </summary>
        private void SetAccessPoint()
        {
            if (mode == Mode.REPEATER) { return; }
            if (mode == Mode.CONVERTER) { return; }

            if (temp.ap == null) return;

            // The 5 GHz entries are looked up even when they end up not being shown.
            SSID main2g = Find(SSIDCategory.MAIN, Band.Frequency_2G);
            SSID main5g = Find(SSIDCategory.MAIN, Band.Frequency_5G);
            SSID guest2g = Find(SSIDCategory.GUEST, Band.Frequency_2G);
            SSID guest5g = Find(SSIDCategory.GUEST, Band.Frequency_5G);

            SSID1 = new SSIDValue(main2g);
            SSID2 = new SSIDValue(guest2g);
            // Without 5 GHz support, SSID3 and SSID4 are not assigned and keep any earlier value.
            if (!temp.ap.available5g)
            {
                has5g = "Hidden";
                return;
            }
            SSID3 = new SSIDValue(main5g);
            SSID4 = new SSIDValue(guest5g);
        }

        private void SetLicense()
        {
            // With no key in temp, License stays unset rather than showing the disabled state.
            if (temp.key == null) return;

            License = new LicenseValue(temp.key);
        }
        
        private void SetAccount()
        {
            // With no pending account, Account stays unset.
            if (temp.account == null) return;

            Account = new AccountValue(temp.account);
        }

        /// <summary>
        /// List.Find returns the first entry matching both category and band, or null when none
        /// matches.
        /// </summary>
        private SSID Find(SSIDCategory a, Band b)
        {
            return temp.ap.ssids.Find((x) => x.category == a && x.band == b);
        }

        /// <summary>
        /// Copies user and pass as they are, so a null stays null, unlike WanNetworkValue and
        /// SSIDValue.
        /// </summary>
        public class PPPoEValue
        {
            public String User { get; set; }
            public String Password { get; set; }

            public PPPoEValue(PPPoE a)
            {
                this.User = a.user;
                this.Password = a.pass;
            }
        }

        /// <summary>
        /// Each address becomes its ToString text, or "" when null, the same way SetWanType fills
        /// its rows.
        /// </summary>
        public class WanNetworkValue
        {
            public String IP { get; set; }
            public String Subnetmask { get; set; }
            public String DefaultGW { get; set; }
            public String DNS1 { get; set; }
            public String DNS2 { get; set; }

            public WanNetworkValue(WanNetwork a)
            {
                this.IP = a.ip != null ? a.ip.ToString() : "";
                this.Subnetmask = a.subnetmask != null ? a.subnetmask.ToString() : "";
                this.DefaultGW = a.gateway != null ? a.gateway.ToString() : "";
                this.DNS1 = a.dns1 != null ? a.dns1.ToString() : "";
                this.DNS2 = a.dns2 != null ? a.dns2.ToString() : "";
            }
        }

        public class SSIDValue
        {
            public String SSID { get; set; }
            public String Password { get; set; }
            
            public SSIDValue(SSID a)
            {
                // A null SSID name or passphrase becomes "", so the view gets an empty field
                // instead of null.
                this.SSID = a.ssid!=null ? a.ssid : "";
                this.Password = a.pass!=null ? a.pass : "";
            }
        }

        /// <summary>
        /// Copies user and pass unchanged, so nulls reach the view as null.
        /// </summary>
        public class AccountValue
        {
            public String User { get; set; }
            public String Password { get; set; }
            
            public AccountValue(Account a)
            {
                this.User = a.user;
                this.Password = a.pass;
            }
        }

        public class LicenseValue
        {
            public String Enable { get; set; }
            public String Key { get; set; }
            
            public LicenseValue(LicenseKey a)
            {
                this.Key = a.key;
                // Enable is based on the Key just assigned. A key that StringUtil.IsEmpty reports
                // as empty gives "無効", and any other key gives "有効".
                this.Enable = !StringUtil.IsEmpty(Key) ? "有効" : "無効";
            }
        }

    }
}
