/*
 * Collects and checks static WAN addresses for the classic setup flow, then writes them into the
 * session's pending router detail. The constructor takes the router from the session and fills
 * every field from its current WAN data. Each setter re-validates its field, so loaded values and
 * typed values raise errors the same way. Errors are kept per field name, plus a "Network" entry
 * for the subnet check, and InputError joins them for display.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels;

namespace MileRa.ViewModels.ClassicSetup {
    public class WanStaticViewModel : ViewModelBase {
        /// <summary>
        /// Taken from the session in the constructor; Initialize and Save rely on it and on its
        /// detail.
        /// </summary>
        private Router router;

        public WanStaticViewModel(Context context) {
            this.context = context;
            resource = R.get(this);
            this.router = this.context.session.router;
            Initialize();
            return;
        }
        /// <summary>
        /// Returns quietly when there is no context, router or router detail, leaving the message
        /// and all address fields unset.
        /// </summary>
        public void Initialize() {
            if (context == null) {
                return;
            }
            if (router == null) {
                return;
            }
            if (router.detail == null) {
                return;
            }
            setMsg();
            setWan(router.detail.inf);
        }
        private void setMsg() {
            string msg = "";
            // The static-line sentence is added only when the router already reports a static WAN
            // type; otherwise only the input instructions are shown.
            if (router.detail.type == WanType.STATIC) {
                msg = "お使いの回線は固定IP回線です。\n";
            }
            Msg = msg+"ご契約のプロバイダ様から提供されているIPアドレス情報を入力し『次へ』をクリックしてください。\nもし違う回線である場合は、配線が間違っている可能性があります。\n『戻る』をクリックしてもう一度やり直してください。";
        }

        #region Msg 
		private string _Msg;
		public string Msg
		{ 
			get 
			{ 
				return _Msg; 
			}
			set 
			{ 
				if (_Msg == value)
					return;
				_Msg = value;
				RaisePropertyChanged("Msg");
			} 
		}
        #endregion

        #region Ip 
		private string _Ip;
		public string Ip
		{ 
			get 
			{ 
				return _Ip; 
			}
			set 
			{ 
				if (_Ip == value)
					return;
				_Ip = value;
				RaisePropertyChanged("Ip");
                // Validation runs after the change notification and only on a real change, so
                // assigning the same text again does not re-check it.
                checkIP(value, "IPアドレス", "Ip");
			} 
		}
        #endregion

        #region GateWay 
		private string _GateWay;
		public string GateWay
		{ 
			get 
			{ 
				return _GateWay; 
			}
			set 
			{ 
				if (_GateWay == value)
					return;
				_GateWay = value;
				RaisePropertyChanged("GateWay");
                checkIP(value,"デフォルトゲートウェイ","GateWay");
			} 
		}
        #endregion

        #region Subnet 
		private string _Subnet;
		public string Subnet
		{ 
			get 
			{ 
				return _Subnet; 
			}
			set 
			{ 
				if (_Subnet == value)
					return;
				_Subnet = value;
				RaisePropertyChanged("Subnet");
                checkIP(value,"サブネットマスク","Subnet");
			} 
		}
        #endregion

        #region DNS1 
		private string _DNS1;
		public string DNS1
		{ 
			get 
			{ 
				return _DNS1; 
			}
			set 
			{ 
				if (_DNS1 == value)
					return;
				_DNS1 = value;
				RaisePropertyChanged("DNS1");
                checkIP(value,"DNS1","DNS1");
			} 
		}
        #endregion

        #region DNS2 
		private string _DNS2;
		public string DNS2
		{ 
			get 
			{ 
				return _DNS2; 
			}
			set 
			{ 
				if (_DNS2 == value)
					return;
				_DNS2 = value;
				RaisePropertyChanged("DNS2");
                // DNS2 is optional, so it has its own check that accepts an empty value.
                checkDNS2(value);
			} 
		}
        #endregion


        private void setWan(WanNetwork wan) {
            // A missing address becomes "" rather than null. The backing field starts as null, so
            // the setter still sees a change and validates, and an empty required field shows its
            // required error at once.
            Ip = wan.ip != null ? wan.ip.ToString() : "";
            GateWay = wan.gateway != null ? wan.gateway.ToString() : "";
            Subnet = wan.subnetmask != null ? wan.subnetmask.ToString() : "";
            DNS1 = wan.dns1 != null ? wan.dns1.ToString() : "";
            DNS2 = wan.dns2 != null ? wan.dns2.ToString() : "";
        }

        /// <summary>
        /// Rejects empty input as required, then text without exactly three dots (for example
        /// "10.0.0" has two), then text ToIPAddress cannot parse. Only a valid value clears the
        /// field's error and runs the subnet check.
        /// </summary>
        private void checkIP(string value, string title, string name) {
            if (StringUtil.IsNullOrEmpty(value)) {
                setError(name, title + "は入力必須です。");
                return;
            }
            if (value.Count(c => c == '.') != 3) {
                setError(name, "IPアドレスの形式になっていません。");
                return;
            }
            if (value.ToIPAddress() == null) {
                setError(name, "IPアドレスの形式になっていません。");
                return;
            }
            setError(name, null);
            checkNetwork();
        }

        private void checkDNS2(string value) {
            if (StringUtil.IsNullOrEmpty(value)) {
                setError("DNS2", null);
                return;
            }
            if (value.Count(c => c == '.') != 3) {
                setError("DNS2", "IPアドレスの形式になっていません。");
                return;
            }
            if (value.ToIPAddress() == null) {
                setError("DNS2", "IPアドレスの形式になっていません。");
                return;
            }
            setError("DNS2", null);
        }

        #region InputError 
		/// <summary>
		/// Each read refreshes the Next command's enabled state, then returns the non-empty error
		/// messages joined with CRLF, or "" when there are none.
		/// </summary>
		public string InputError
		{ 
			get 
			{
                NextCommand.RaiseCanExecuteChanged();
                var list = _errors.Where(a => StringUtil.IsEmpty(a.Value) == false).Select(a => a.Value).ToList();
                if (list.IsEmpty() == false) {
                    return String.Join("\r\n", list);
                }
                return "";
			} 
		}
		#endregion
        public String _InputError;

        /// <summary>
        /// Returns true whatever errors are currently recorded.
        /// </summary>
        public override bool Save() {
            RouterDetail temp = context.session.temp;
            SaveWanStatic(temp);
            return true;
        }

        private void SaveWanStatic(RouterDetail routerDetail) {
            routerDetail.mode = Mode.ROUTER;
            routerDetail.type = WanType.STATIC;
            // Empty fields are stored as null; other text is parsed again with ToIPAddress.
            routerDetail.inf = new WanNetwork() {
                ip = StringUtil.IsNotEmpty(Ip) ? Ip.ToIPAddress() : null,
                subnetmask = StringUtil.IsNotEmpty(Subnet) ? Subnet.ToIPAddress() : null,
                gateway = StringUtil.IsNotEmpty(GateWay) ? GateWay.ToIPAddress() : null,
                dns1 = StringUtil.IsNotEmpty(DNS1) ? DNS1.ToIPAddress() : null,
                dns2 = StringUtil.IsNotEmpty(DNS2) ? DNS2.ToIPAddress() : null
            };
        }

        /// <summary>
        /// Does nothing until address, gateway and mask all parse, so a half-filled form gets no
        /// network error yet.
        /// </summary>
        private void checkNetwork() {
            if (Ip.ToIPAddress() == null) {
                return;
            }
            if (GateWay.ToIPAddress() == null) {
                return;
            }
            if (Subnet.ToIPAddress() == null) {
                return;
            }
            Boolean sameSubnet = isAddressSameSubnet(Ip.ToIPAddress(), GateWay.ToIPAddress(), Subnet.ToIPAddress());
            if (sameSubnet == false) {
                setError("Network", "IPアドレスとデフォルトゲートウェイが同一ネットワーク上にありません。");
                return;
            }
            setError("Network", null);
        }
        public static Boolean isAddressSameSubnet(IPAddress ip1, IPAddress ip2, IPAddress mask) {
            IPAddress masked1 = getMaskedAddress(ip1, mask);
            IPAddress masked2 = getMaskedAddress(ip2, mask);
            return masked1.Equals(masked2);
        }

        public static IPAddress getMaskedAddress(IPAddress ip, IPAddress mask) {
            if (ip == null || mask == null) {
                return null;
            }
            byte[] addr = ip.GetAddressBytes();
            byte[] subn = mask.GetAddressBytes();

            byte[] net = new byte[addr.Length];
            for (int i = 0; i < net.Length; ++i) {
                net[i] = (byte)(addr[i] & subn[i]);
            }
            return new IPAddress(net);
        }
    }
}
