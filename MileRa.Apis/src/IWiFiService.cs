/*
 * Declares the wireless side used to reach routers: the setup network, stored profiles,
 * connecting, checking the adapter and link, and finding routers on the local network.
 */
using System.Collections.Generic;
using MileRa.Apis;

namespace MileRa.Apis
{
    public interface IWiFiService
    {
        ApiValues.SSID getSetupSSID();

        void connect(ApiValues.SSID ssid);

        void setProfiles(List<ApiValues.SSID> ssids);

        bool canWiFiUsed();
        bool connected(ApiValues.SSID ssid);

        List<ApiValues.Router> searchRouter();

        ApiValues.Router findRouter(string bssid);
    }
}
