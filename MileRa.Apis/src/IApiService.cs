/*
 * Declares a router API client: a Prepare step tracked by isPrepared, queries for access point,
 * device, filter, history, WAN, WPS, license and version data, and commands for WPS, scanning,
 * setup and login checks.
 */
using System;
using System.Collections.Generic;
using MileRa.Apis;
namespace MileRa.Apis
{
    public interface IApiService
    {
        Boolean isPrepared();

        Boolean IsWanConnected();

        /// <summary>
        /// WiFiService.findRouter calls this only when isPrepared returns false, and before
        /// getWanInfo.
        /// </summary>
        void Prepare();

        List<ApiValues.SSID> getApList();

        List<ApiValues.Device> getDeviceList(String id);

        List<ApiValues.Filter> getFilter();

        List<ApiValues.History> getHistory(String id);

        ApiValues.SSID getMainSSIDInfo();

        List<ApiValues.Recommend> getRecommend();


        void updateInfo(ApiValues.Device a);

        ApiValues.WPSStatus getWPSStatus();

        ApiValues.RouterDetail getWanInfo();

        void startWPS();

        void startScan();

        void cancelWPS();

        void updateLicense(ApiValues.LicenseKey key);

        ApiValues.LicenseKey getLicense();

        void setup(ApiValues.RouterDetail a);

        int apiVersion();

        void checkLogin(ApiValues.Account a);

        ApiValues.Version getVersion();

    }
}
