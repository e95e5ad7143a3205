/*
 * Tests WiFiService against the native WLAN client by setting profiles through the service,
 * connecting one of them by name on the first wireless interface, and checking what the service
 * reports as connected. The test also expects an empty SSID to raise WiFiCannnotUse and an SSID
 * without a password to connect.
 */
using System.Collections.Generic;
using MileRa.Apis;
using NativeWifi;
using Xunit;
using static MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    public class WiFiProfileTests
    {
        /// <summary>
        /// Every case shares the MAIN category and a fixed password, so cases differ only by name
        /// and encryption type.
        /// </summary>
        static SSID Ssid(string name, EncryptionType type)
        {
            return new SSID { category = SSIDCategory.MAIN, ssid = name, pass = "password1", type = type };
        }

        [Fact]
        public void ProfilesAreKeptAndConnected()
        {
            var wifi = new WiFiService();
            wifi.setProfiles(new List<SSID> { Ssid("home-2g", EncryptionType.WPA2_AES), Ssid("", EncryptionType.WPA2_AES) });
            var inf = new WlanClient().Interfaces[0];
            Assert.True(inf.ConnectSynchronously(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, "home-2g", 0));
            Assert.True(wifi.connected(Ssid("home-2g", EncryptionType.WPA2_AES)));
            Assert.False(wifi.connected(Ssid("other", EncryptionType.WPA2_AES)));
            // Connecting to a name that no profile was set for must return false, and afterwards
            // the service must no longer report home-2g as connected.
            Assert.False(inf.ConnectSynchronously(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, "never-set", 0));
            Assert.False(wifi.connected(Ssid("home-2g", EncryptionType.WPA2_AES)));

            wifi.connect(Ssid("cafe", EncryptionType.WEP));
            Assert.True(wifi.connected(Ssid("cafe", EncryptionType.WEP)));
            Assert.True(wifi.canWiFiUsed());

            Assert.Throws<WiFiCannnotUse>(() => wifi.connect(Ssid("", EncryptionType.WPA2_AES))); // no profile, no connection
            wifi.connect(new SSID { category = SSIDCategory.MAIN, ssid = "open-net", type = EncryptionType.None }); // no password
            Assert.True(wifi.connected(Ssid("open-net", EncryptionType.None)));
        }
    }
}
