/*
 * Shows the WAN addresses the router reports for a DHCP line and, on Save, records a DHCP
 * router-mode setup in session.temp. The constructor reads session.router once, and Initialize
 * builds the message and the display values from it. Save then copies the router's address fields
 * onto temp. Initialize replaces a missing router.detail.inf with an empty WanNetwork, so both the
 * display and the copy made in SaveDHCP have an object to read.
 */
using System;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;

namespace MileRa.ViewModels.Setup
{
    /// <summary>
    /// DHCP page. Shows the addresses the router currently reports and, on Save, copies them into
    /// temp with type DHCP.
    /// </summary>
    public class WanDHCPViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Read once in the constructor, so a router assigned to the session later is not seen by
        /// this page.
        /// </summary>
        protected Router router;

        public WanDHCPViewModelBase(Context context)
        {
            this.context = context;
            this.router = this.context.session.router;
            Initialize();
        }

        public void Initialize()
        {
            // With no router or no detail, Msg and Wan stay null.
            if (this.router == null || this.router.detail == null) return;
            
            setMsg();

            // The empty object is stored on the shared router detail, so SaveDHCP later reads a
            // non-null inf with every address null.
            if (router.detail.inf == null)
            {
                router.detail.inf = new WanNetwork();
            }
            
            Wan = new NetworkValue(router.detail.inf);
        }
        
        public override bool Save()
        {
            // Save requires session.temp to be non-null.
            RouterDetail temp = context.session.temp;

            temp.mode = Mode.ROUTER;
            temp.type = WanType.DHCP;

            SaveDHCP(temp);

            return true;
        }
        

        private String _Msg;

        public String Msg
        {
            get { return _Msg; }
            set
            {
                if (_Msg == value) return;

                _Msg = value;
                RaisePropertyChanged("Msg");
            }
        }
        
        private void setMsg()
        {
            String lineTypeNote = "";
            // The prefix is added only when the router already reports DHCP, giving
            // "お使いの回線はDHCP回線です。\n" followed by the instruction.
            if (router.detail.type == WanType.DHCP)
            {
                lineTypeNote = "お使いの回線はDHCP回線です。\n";
            }

            Msg = String.Format("{0}IPアドレス情報を確認し、『次へ』をクリックしてください。", lineTypeNote);
        }
        

        private void SaveDHCP(RouterDetail routerDetail)
        {
            // Non-null whenever Initialize ran with a router detail loaded.
            WanNetwork routerSetting = router.detail.inf;

            routerDetail.mode = Mode.ROUTER;
            routerDetail.type = WanType.DHCP;

            // A new WanNetwork, so temp.inf is never the same object as router.detail.inf.
            routerDetail.inf = new WanNetwork()
            {
                ip = routerSetting.ip,
                subnetmask = routerSetting.subnetmask,
                gateway = routerSetting.gateway,
                dns1 = routerSetting.dns1,
                dns2 = routerSetting.dns2
            };

        }

        /// <summary>
        /// Assigned only in Initialize.
        /// </summary>
        public NetworkValue Wan { get; private set; }

        public class NetworkValue
        {
            public String Ip { get; set; }
            public String Gateway { get; set; }
            public String Subnet { get; set; }
            public String Dns1 { get; set; }
            public String Dns2 { get; set; }
           
            /// <summary>
            /// Null addresses show as "".
            /// </summary>
            public NetworkValue(WanNetwork wan)
            {
                // Example: an inf with only ip set gives Ip as that address's text and "" for the
                // other four.
                this.Ip = wan.ip != null ? wan.ip.ToString() : "";
                this.Gateway = wan.gateway != null ? wan.gateway.ToString() : "";
                this.Subnet = wan.subnetmask != null ? wan.subnetmask.ToString() : "";
                this.Dns1 = wan.dns1 != null ? wan.dns1.ToString() : "";
                this.Dns2 = wan.dns2 != null ? wan.dns2.ToString() : "";
            }
        }
    }
}
