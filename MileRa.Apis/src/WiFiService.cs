/*
 * Finds routers on the local network and drives the Windows wireless adapter through the
 * NativeWifi wrapper. Discovery sends one UDP search datagram from each local IPv4 address, by
 * default to a multicast group, and turns the JSON answers into Router values; findRouter then
 * asks each answering router, through its own API, for its access point list. Joining a network
 * takes two steps: SetProfile stores a WLAN profile XML named after the SSID, then Connect
 * connects by that name, which connected also compares against. Every wireless call uses the first
 * adapter the system reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NativeWifi;
using System.Security;
using MileRa.Utility;
using System.Net;
using System.Net.Sockets;
using System.Configuration;
using RestSharp.Serialization.Json;
using RestSharp;
namespace MileRa.Apis
{
    public class WiFiService : IWiFiService
    {
        /// <summary>
        /// Milliseconds Connect lets ConnectSynchronously wait.
        /// </summary>
        const int CONNECT_TIMEOUT = 5000;
        const string MCAST_IP = "224.0.0.1";
        /// <summary>
        /// Destination port of the search and also the local port every search socket binds, so
        /// requests leave from this port.
        /// </summary>
        const int MCAST_PORT = 10506;
        /// <summary>
        /// DoSearch drops a datagram equal to this text, because a socket bound to the port it
        /// sends to can hear its own request.
        /// </summary>
        const string SEARCH_BODY = "sytemex_router_search";
        /// <summary>
        /// Read once in the constructor; a loopback target makes the search run over loopback only,
        /// joining no group.
        /// </summary>
        IPAddress mcastAddress;
        byte[] searchPacket;
        /// <summary>
        /// IPAddress.Parse throws on a malformed RouterSearchAddress, so a bad setting fails
        /// construction.
        /// </summary>
        public WiFiService()
        {
            // 検索の送り先は設定 RouterSearchAddress (既定はマルチキャストアドレス)
            this.mcastAddress = IPAddress.Parse(ConfigurationManager.AppSettings["RouterSearchAddress"] ?? MCAST_IP);
            this.searchPacket = Encoding.ASCII.GetBytes(SEARCH_BODY);
        }

        public ApiValues.SSID getSetupSSID()
        {
            return new ApiValues.SSID()
            {
                category = ApiValues.SSIDCategory.SETTING,
                band = ApiValues.Band.Frequency_2G,
                ssid = "!!sytemex-setup",
                pass = "SETUP_SSID_PASSPHRASE",
                type = ApiValues.EncryptionType.WPA2_AES
            };
        }
        /// <summary>
        /// Any failure reaching the adapter gives false, including when no adapter is listed and
        /// Interfaces[0] throws.
        /// </summary>
        public bool canWiFiUsed()
        {
            try
            {
                WlanClient.WlanInterface inf = WiFiService.GetWiFiInterface();
                return (null != inf);
            }
            catch (Exception e)
            {
                return false;
            }
        }
        /// <summary>
        /// The profile is stored first because Connect joins by profile name; every failure,
        /// including the WiFiCannotConnect for a false result, reaches the caller as WiFiCannnotUse
        /// with the inner message.
        /// </summary>
        public void connect(ApiValues.SSID ssid)
        {
            XLog.d("connect:" + ssid.ssid);
            try
            {
                WlanClient.WlanInterface inf = WiFiService.GetWiFiInterface();

                WiFiService.SetProfile(ssid, inf);
                if (!WiFiService.Connect(ssid, inf)) throw new WiFiCannotConnect(ssid.ssid);
            }
            catch(Exception e)
            {
                throw new WiFiCannnotUse(e.Message);
            }
        }
        /// <summary>
        /// The first entry that fails stops the rest and surfaces as WiFiCannnotUse; entries with
        /// an empty SSID are skipped by SetProfile.
        /// </summary>
        public void setProfiles(List<ApiValues.SSID> ssids)
        {
            try
            {
                WlanClient.WlanInterface inf = WiFiService.GetWiFiInterface();
                ssids.Each(a =>
                {
                    WiFiService.SetProfile(a, inf);
                });
            }
            catch (Exception e)
            {
                throw new WiFiCannnotUse(e.Message);
            }
        }
        /// <summary>
        /// One DoSearch per local address, results merged, then repeats dropped by Router's own
        /// equality. An exception such as a failed bind is logged and ends the loop; routers
        /// gathered before it are still returned, without the repeat removal.
        /// </summary>
        public List<ApiValues.Router> searchRouter()
        {
            var ret = new List<ApiValues.Router>();
            try
            {
                var ips = GetLocalIPs();

                ips.Each(delegate(IPAddress ip)
                {
                    var socket = GetMulticastSocket(ip);
                    var ss = this.DoSearch(socket);
                    ret.AddRange(ss);
                });

                ret = ret.Distinct().ToList();
            }
            catch (Exception e)
            {
                XLog.e(e.Message, e);
            }
            return ret;
        }
        private List<IPAddress> GetLocalIPs()
        {
            // 送り先がこの端末 (127.x.y.z) なら 127.0.0.1 から送る
            if (IPAddress.IsLoopback(this.mcastAddress)) return new List<IPAddress> { IPAddress.Loopback };
            string strHostName = Dns.GetHostName();
            IPAddress[] addr = Dns.GetHostAddresses(strHostName);
            return addr.Where(a => a.AddressFamily == AddressFamily.InterNetwork && a.ToString() != "127.0.0.1").ToList();
        }
        /// <summary>
        /// For a group target, the group is joined on the same interface the socket is bound to;
        /// the 1000 ms receive timeout is what lets DoSearch stop waiting.
        /// </summary>
        private Socket GetMulticastSocket(IPAddress ip)
        {
            Console.Out.WriteLine("ip = " + ip);
            var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.Bind(new IPEndPoint(ip, MCAST_PORT));
            MulticastOption mcastOption = new MulticastOption(this.mcastAddress, ip);
            if (!IPAddress.IsLoopback(this.mcastAddress)) s.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mcastOption);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
            return s;
        }
        /// <summary>
        /// Sends once, then reads up to 10 datagrams, pausing with TimeKeeper.Sleep(100) before
        /// each read after the first. A read that waits 1000 ms with nothing throws, which ends the
        /// loop through the catch; parsed answers are kept and the socket is closed in every case.
        /// Example: the request's echo plus two replies use three reads, the fourth times out, and
        /// two Routers are returned.
        /// </summary>
        private List<ApiValues.Router> DoSearch(Socket s)
        {
            XLog.d("DoSearch");
            var list = new List<ApiValues.Router>();
            try
            {
                s.SendTo(this.searchPacket, new IPEndPoint(this.mcastAddress, MCAST_PORT));
                for (var i = 0; i < 10; i++)
                {
                    if (i != 0)
                    {
                        (new TimeKeeper()).Sleep(100);
                    }
                    byte[] bytes = new byte[1024];
                    int r = s.Receive(bytes, 0, bytes.Length, SocketFlags.None);
                    string body = Encoding.UTF8.GetString(bytes, 0, r).Trim();
                    XLog.i("data = " + body);
                    if (body != SEARCH_BODY)
                    {
                        // JsonDeserializer reads from a response object, so the text is wrapped in
                        // a RestResponse; an exception while parsing or converting also ends the
                        // loop, keeping earlier answers.
                        var res = new RestResponse { Content = body };
                        var j = new JsonDeserializer();
                        var rip = j.Deserialize<ApiResponse.RouterInfo>(res);
                        list.Add(ApiResponseUtils.toValues(rip));
                    }
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                s.Close();
            }
            return list;
        }
        /// <summary>
        /// Searches afresh; for each router with wpsstatus true and a non-null api, prepares the
        /// client if needed and loads its WAN details into r.detail. Returns the first router whose
        /// access point list has an entry whose ssid equals the argument; routers whose calls throw
        /// are logged and skipped, and null means no match.
        /// </summary>
        public ApiValues.Router findRouter(string bssid)
        {
            var rs = this.searchRouter();

            foreach (var r in rs)
            {
                if (r.wpsstatus)
                {
                    try
                    {
                        var api = r.api;
                        if (api == null) continue;
                        if(!api.isPrepared()) api.Prepare();
                        r.detail = r.api.getWanInfo();
                    }
                    catch (Exception e)
                    {
                        XLog.i("getWanInfo error: " + e.ToString());
                        continue;
                    }
                    
                    if (null != r.detail && null != r.detail.ap)
                    {
                        foreach (var s in r.detail.ap.ssids)
                        {
                            if (s.ssid == bssid)
                            {
                                return r;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Matching by profile name works because profiles here are named after the SSID; errors
        /// are logged and read as not connected.
        /// </summary>
        public bool connected(ApiValues.SSID ssid)
        {
            try
            {
                WlanClient.WlanInterface inf = WiFiService.GetWiFiInterface();
                return inf.CurrentConnection.isState == Wlan.WlanInterfaceState.Connected && inf.CurrentConnection.profileName == ssid.ssid;
            }
            catch (Exception e)
            {
                XLog.e(e.Message, e);
            }
            return false;
        }

        static WlanClient.WlanInterface GetWiFiInterface()
        {
            WlanClient wlanClient = new WlanClient();
            WlanClient.WlanInterface wlanIface = wlanClient.Interfaces[0];
            wlanIface.GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags.None);
            return wlanIface;
        }
        /// <summary>
        /// Connects in profile mode, so a profile named ssid.ssid must already be stored. A
        /// Connected state afterwards makes the result true; otherwise the ConnectSynchronously
        /// result stands, and on an exception rc is returned as it stood.
        /// </summary>
        static bool Connect(ApiValues.SSID ssid, WlanClient.WlanInterface inf)
        {
            Wlan.WlanConnectionMode mode = Wlan.WlanConnectionMode.Profile;
            Wlan.Dot11BssType bss = Wlan.Dot11BssType.Any;
            bool rc = false;
            try
            {
                rc = inf.ConnectSynchronously(mode, bss, ssid.ssid,
                                                    CONNECT_TIMEOUT);

                if (inf.CurrentConnection.isState == Wlan.WlanInterfaceState.Connected)
                {
                    XLog.d("Connect Success!!!");
                    rc = true;
                }
                else
                {
                    XLog.d("Connect failed");
                }
            }
            catch (Exception e)
            {
                XLog.e("connect error", e);
                XLog.i("Connect Failed!!");
            }
            return rc;
        }

        /// <summary>
        /// The true argument overwrites a stored profile of the same name; any reason code other
        /// than Success throws WiFiProfileNotValid.
        /// </summary>
        static void SetProfile(ApiValues.SSID ssid, WlanClient.WlanInterface inf)
        {
            XLog.d("setprofile:" + ssid.ssid);
            if (StringUtil.IsEmpty(ssid.ssid)) return;
            Wlan.WlanProfileFlags flag = Wlan.WlanProfileFlags.None;
            string profile = WiFiService.getProfileXml(ssid);
            Wlan.WlanReasonCode code = inf.SetProfile(flag, profile, true);

            if (code != Wlan.WlanReasonCode.Success)
            {
                throw new WiFiProfileNotValid("");
            }
        }

        /// <summary>
        /// Open and WEP networks get their own templates; the WPA cases fill one template with the
        /// names chosen below, with MIXED written as WPA2PSK/AES. Other types throw
        /// WiFiEncryptionTypeNotSupport.
        /// </summary>
        static string getProfileXml(ApiValues.SSID ssid)
        {
            string authXml = "";
            string encryptXml = "";
            switch (ssid.type)
            {
                case ApiValues.EncryptionType.None:
                    authXml = "open";
                    encryptXml = "none";
                    return getProfileXmlOpen(ssid);
                case ApiValues.EncryptionType.WEP:
                    authXml = "shared";
                    encryptXml = "WEP";
                    return getProfileXmlWEP(ssid);
                case ApiValues.EncryptionType.MIXED:
                    authXml = "WPA2PSK";
                    encryptXml = "AES";
                    break;
                case ApiValues.EncryptionType.WPA_TKIP:
                    authXml = "WPAPSK";
                    encryptXml = "TKIP";
                    break;
                case ApiValues.EncryptionType.WPA2_AES:
                    authXml = "WPA2PSK";
                    encryptXml = "AES";
                    break;
                default:
                    throw new WiFiEncryptionTypeNotSupport("");
            }
            // SecurityElement.Escape turns <, >, &, quotes and apostrophes into XML entities so
            // the SSID and key can sit inside the profile.
            var ssid_e = System.Security.SecurityElement.Escape(ssid.ssid);
            var pass_e = System.Security.SecurityElement.Escape(ssid.pass);


            // A 64-character key is written as networkKey, the raw hexadecimal form of a WPA
            // pre-shared key; any other length goes in as a passPhrase, which WPA allows at 8 to
            // 63 characters.
            if (ssid.pass.Length == 64)
            {
                return string.Format(@"<?xml version=""1.0""?><WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1""><name>{0}</name><SSIDConfig><SSID><name>{0}</name></SSID></SSIDConfig><connectionType>ESS</connectionType><connectionMode>auto</connectionMode><autoSwitch>false</autoSwitch><MSM><security><authEncryption><authentication>{1}</authentication><encryption>{2}</encryption><useOneX>false</useOneX></authEncryption><sharedKey><keyType>networkKey</keyType><protected>false</protected><keyMaterial>{3}</keyMaterial></sharedKey></security></MSM></WLANProfile>", ssid_e, authXml, encryptXml, pass_e);
            }
            else
            {
                return string.Format(@"<?xml version=""1.0"" encoding=""US-ASCII""?><WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1""><name>{0}</name><SSIDConfig><SSID><name>{0}</name></SSID></SSIDConfig><connectionType>ESS</connectionType><connectionMode>auto</connectionMode><autoSwitch>false</autoSwitch><MSM><security><authEncryption><authentication>{1}</authentication><encryption>{2}</encryption><useOneX>false</useOneX></authEncryption><sharedKey><keyType>passPhrase</keyType><protected>false</protected><keyMaterial>{3}</keyMaterial></sharedKey></security></MSM></WLANProfile>", ssid_e, authXml, encryptXml, pass_e);
            }
        }
        static string getProfileXmlOpen(ApiValues.SSID ssid)
        {
            // An open network has no key, so the profile carries no sharedKey block.
            string ssid_e = System.Security.SecurityElement.Escape(ssid.ssid);
            return string.Format(@"<?xml version=""1.0""?><WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1""><name>{0}</name><SSIDConfig><SSID><name>{0}</name></SSID></SSIDConfig><connectionType>ESS</connectionType><connectionMode>auto</connectionMode><autoSwitch>false</autoSwitch><MSM><security><authEncryption><authentication>open</authentication><encryption>none</encryption><useOneX>false</useOneX></authEncryption></security></MSM></WLANProfile>", ssid_e);
        }
        /// <summary>
        /// The WEP key is written as networkKey at key index 0.
        /// </summary>
        static string getProfileXmlWEP(ApiValues.SSID ssid)
        {
            string ssid_e = System.Security.SecurityElement.Escape(ssid.ssid);
            string pass_e = System.Security.SecurityElement.Escape(ssid.pass);
            return string.Format(@"<?xml version=""1.0""?><WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1""><name>{0}</name><SSIDConfig><SSID><name>{0}</name></SSID></SSIDConfig><connectionType>ESS</connectionType><connectionMode>auto</connectionMode><autoSwitch>false</autoSwitch><MSM><security><authEncryption><authentication>open</authentication><encryption>WEP</encryption><useOneX>false</useOneX></authEncryption><sharedKey><keyType>networkKey</keyType><protected>false</protected><keyMaterial>{1}</keyMaterial></sharedKey><keyIndex>0</keyIndex></security></MSM></WLANProfile>", ssid_e, pass_e);
        }
        


    }



}
