// Stand-in for the Windows Native Wifi wrapper (NativeWifi: WlanClient, WlanClient.WlanInterface,
// Wlan). It is not the real adapter: it has one interface, keeps the profiles given to SetProfile
// for the life of the process, and "connects" to a kept profile. Only the members WiFiService calls.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace NativeWifi
{
    public static class Wlan
    {
        public enum WlanInterfaceState { NotReady, Connected, Disconnected }

        public enum WlanConnectionMode { Profile }

        public enum Dot11BssType { Any }

        public enum WlanReasonCode { Success, InvalidProfile }

        public enum WlanGetAvailableNetworkFlags { None }

        public enum WlanProfileFlags { None }

        public struct WlanConnectionAttributes
        {
            public WlanInterfaceState isState;
            public string profileName;
        }
    }

    public class WlanClient
    {
        static readonly WlanInterface theInterface = new WlanInterface();

        public WlanInterface[] Interfaces
        {
            get { return new[] { theInterface }; }
        }

        public class WlanInterface
        {
            readonly Dictionary<string, string> profiles = new Dictionary<string, string>();
            Wlan.WlanConnectionAttributes current = new Wlan.WlanConnectionAttributes { isState = Wlan.WlanInterfaceState.Disconnected };

            public Wlan.WlanConnectionAttributes CurrentConnection
            {
                get { lock (profiles) return current; }
            }

            public void GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
            }

            /// <summary>
            /// Keeps the profile under the first &lt;name&gt; of its XML.
            /// </summary>
            public Wlan.WlanReasonCode SetProfile(Wlan.WlanProfileFlags flags, string profileXml, bool overwrite)
            {
                var m = Regex.Match(profileXml ?? "", "<name>(.*?)</name>");
                if (!m.Success) return Wlan.WlanReasonCode.InvalidProfile;
                lock (profiles)
                {
                    if (!overwrite && profiles.ContainsKey(System.Net.WebUtility.HtmlDecode(m.Groups[1].Value))) return Wlan.WlanReasonCode.InvalidProfile;
                    profiles[System.Net.WebUtility.HtmlDecode(m.Groups[1].Value)] = profileXml;
                }
                return Wlan.WlanReasonCode.Success;
            }

            /// <summary>
            /// Connects to a kept profile; an unknown profile leaves the interface disconnected.
            /// </summary>
            public bool ConnectSynchronously(Wlan.WlanConnectionMode mode, Wlan.Dot11BssType bssType, string profile, int connectTimeout)
            {
                lock (profiles)
                {
                    bool known = profile != null && profiles.ContainsKey(profile);
                    current = known
                        ? new Wlan.WlanConnectionAttributes { isState = Wlan.WlanInterfaceState.Connected, profileName = profile }
                        : new Wlan.WlanConnectionAttributes { isState = Wlan.WlanInterfaceState.Disconnected };
                    return known;
                }
            }
        }
    }
}
