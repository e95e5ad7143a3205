/*
 * Wraps an ApiServer in typed calls to a router's REST endpoints. Each method builds a RestSharp
 * request, sends it through Send, and maps the typed response to ApiValues objects or a plain
 * value. Prepare fetches the server's API version and builds three versioned path prefixes, which
 * every later request except getversion uses, so Prepare must run before the other calls. The last
 * account passed to checkLogin is kept, and Send uses it to log in again and retry once when the
 * server rejects the key. The exception classes below carry only a message.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MileRa.Utility;

namespace MileRa.Apis
{
    /// <summary>
    /// Send catches this one, logs in again with the stored account and retries the request once;
    /// no other exception type is handled in this file.
    /// </summary>
    public class ApiKeyNotValid : ApplicationException {
        public ApiKeyNotValid(string msg) : base(msg) {
        }
    }
    
    public class IdNotValid : ApplicationException {
        public IdNotValid(string msg) : base(msg) {
        }
    }

    public class UserNotValid : ApplicationException {
        public UserNotValid(string msg) : base(msg) {
        }
    }

    public class PasswordNotValid : ApplicationException {
        public PasswordNotValid(string msg) : base(msg) {
        }
    }

    public class WanNotValid : ApplicationException {
        public WanNotValid(string msg) : base(msg) {
        }
    }

    public class SSIDNotValid : ApplicationException {
        public SSIDNotValid(string msg) : base(msg) {
        }
    }

    public class WanNotConnecting : ApplicationException {
        public WanNotConnecting(string msg) : base(msg) {
        }
    }

    public class LicenseNotValid : ApplicationException {
        public LicenseNotValid(string msg) : base(msg) {
        }
    }

    public class LicenseCannotRegister : ApplicationException {
        public LicenseCannotRegister(string msg) : base(msg) {
        }
    }

    public class ApiServerCannotConnected : ApplicationException {
        public ApiServerCannotConnected(string msg) : base(msg) {
        }
    }

    public class TimerSelfCannotRegister : ApplicationException {
        public TimerSelfCannotRegister(string msg) : base(msg) {
        }
    }

    public class WiFiCannnotUse : ApplicationException {
        public WiFiCannnotUse(string msg) : base(msg) {
        }
    }

    public class WiFiEncryptionTypeNotSupport : ApplicationException
    {
        public WiFiEncryptionTypeNotSupport(string msg) : base(msg)
        {
        }
    }

    public class WiFiProfileNotValid : ApplicationException
    {
        public WiFiProfileNotValid(string msg) : base(msg)
        {
        }
    }

    public class WiFiCannotConnect : ApplicationException
    {
        public WiFiCannotConnect(string msg) : base(msg)
        {
        }
    }

    public class ApiService : IApiService {
        /// <summary>
        /// Number of extra polls getApList makes after its first request while the scan status is
        /// not yet complete.
        /// </summary>
        const int SCAN_MAX = 20;
        /// <summary>
        /// Value handed to TimeKeeper.Sleep between polls: 5 * 1000 = 5000.
        /// </summary>
        const long SCAN_INTERVAL = 5*1000;
        
        /// <summary>
        /// Zero means not prepared; Prepare replaces it with the version the server reports.
        /// </summary>
        int version = 0;
        ApiServer server;

        /// <summary>
        /// Path prefixes built by Prepare. They stay null until then, and concatenating null yields
        /// just the endpoint name with no version segment.
        /// </summary>
        string COMMON_PATH;
        string SETUP_PATH;
        string KIDSTIMER_PATH;

        /// <summary>
        /// Credentials reused for automatic re-login; replaced whenever checkLogin receives a
        /// non-null account.
        /// </summary>
        ApiValues.Account account = new ApiValues.Account { user="", pass="" };

        /// <summary>
        /// Gates the XLog trace lines; only some methods log.
        /// </summary>
        public bool isDebug = true;

        public ApiService(ApiServer server) {
            this.server = server;
        }
        
        /// <summary>
        /// A server reporting version 0 leaves this false, so apiVersion would call Prepare again
        /// on every call.
        /// </summary>
        public bool isPrepared() {
            return version != 0;
        }
        
        public int apiVersion() {
            if (!isPrepared()) {
                Prepare();
            }
            return version;
        }

        /// <summary>
        /// getversion is requested without any prefix, so it works before the paths exist. For
        /// version 3 the prefixes become "3/", "setup/3/" and "kidstimer2/3/".
        /// </summary>
        public void Prepare() {
            XLog.d("Prepare()");
            ApiValues.Version ver = getVersion();
            version = ver.version;
            COMMON_PATH = version+"/";
            SETUP_PATH = "setup/"+version+"/";
            KIDSTIMER_PATH = "kidstimer2/"+version+"/";
        }

        /// <summary>
        /// Runs the request once. On ApiKeyNotValid it logs in again with the stored account and
        /// repeats the same request. A second ApiKeyNotValid, or any other exception, goes to the
        /// caller.
        /// </summary>
        T Send<T>(RestSharp.RestRequest request) where T : ApiResponse.Base<T>,new() {
            try {
                return server.Execute<T>(request);
            }
            catch(ApiKeyNotValid) {
                checkLogin(account); //re-login
                return server.Execute<T>(request);
            }
        }

        public ApiValues.Version getVersion() {
            if (isDebug) XLog.d("getVersion");
            var req = new RestSharp.RestRequest("getversion",RestSharp.Method.GET);
            var raw = Send<ApiResponse.VersionInfo>(req);
            return new ApiValues.Version { version=raw.version };
        }

        /// <summary>
        /// Passing null keeps the stored account and logs in with it again, which is how Send
        /// re-authenticates.
        /// </summary>
        public void checkLogin(ApiValues.Account a) {
            if (isDebug) XLog.d("checkLogin "+(a!=null ? a.user : null));

            if (a!=null) account = a; 

            var req   = new RestSharp.RestRequest(COMMON_PATH + "login",RestSharp.Method.GET);
            RestRequestUtils.add(req,account);
            // Calls server.Execute directly rather than Send, so a rejected login throws instead
            // of starting another re-login. The response body is discarded.
            server.Execute<ApiResponse.LoginResult>(req);
        }
        
        public ApiValues.RouterDetail getWanInfo() {
            if (isDebug) XLog.d("getWanInfo");
            var req = new RestSharp.RestRequest(SETUP_PATH+"getwaninfo", RestSharp.Method.GET);
            var raw = Send<ApiResponse.WanInfo>(req);
            var v = ApiResponseUtils.toValues(raw);
            // The returned detail carries the stored credentials, so a later setup call can send
            // them along.
            v.account = account;
            return v;
        }

        public void startScan() {
            if (isDebug) XLog.d("startScan");
            var req = new RestSharp.RestRequest(SETUP_PATH+"startscan", RestSharp.Method.GET);
            Send<ApiResponse.StartScanResult>(req);
        }
        
        public List<ApiValues.SSID> getApList() {
            if (isDebug) XLog.d("getApList");
            var req = new RestSharp.RestRequest(SETUP_PATH+"getaplist", RestSharp.Method.GET);
            // Polls getaplist until status is exactly "COMPLETE": one request, then up to 20 more
            // with a sleep of 5000 before each. If the scan never completes, the list from the
            // 21st response is returned anyway.
            var time = new TimeKeeper();
            var raw = Send<ApiResponse.ApList>(req);
            for(int i=0;i<SCAN_MAX;i++) {
                if (raw.status=="COMPLETE") break;
                time.Sleep(SCAN_INTERVAL);
                raw = Send<ApiResponse.ApList>(req);
            }

            return raw.aplist.Select(a => ApiResponseUtils.toValues(a)).ToList();
        }
        
        public void setup(ApiValues.RouterDetail detail) {
            if (isDebug) XLog.d("setup");
            var req = new RestSharp.RestRequest(SETUP_PATH+"setup",RestSharp.Method.GET);
            // Every setting in the detail goes out as a request parameter through
            // RestRequestUtils.add on a GET request.
            RestRequestUtils.add(req,detail);
            Send<ApiResponse.SetupResult>(req);
        }
        
        public bool IsWanConnected() {
            if (isDebug) XLog.d("isWanConnected");
            // A RestSharp request built without a method defaults to GET, as in the other
            // kidstimer calls.
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"getstatus");
            var raw = Send<ApiResponse.WanStatus>(req);
            return raw.connected;
        }
        
        public List<ApiValues.Device> getDeviceList(string id) {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"getinfo");
            // The device id is added by RestRequestUtils with a true flag whose effect is defined
            // there.
            RestRequestUtils.add(req,"id",id,true);
            var raw = Send<ApiResponse.DeviceList>(req);
            return raw.devices;
        }
        
        public void updateInfo(ApiValues.Device dev) {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"updateinfo");
            RestRequestUtils.add(req,dev);
            Send<ApiResponse.UpdateInfoResult>(req);
        }

        public List<ApiValues.History> getHistory(string id) {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"gethistory");
            RestRequestUtils.add(req,"id",id,true);
            var raw = Send<ApiResponse.HistoryList>(req);

            return raw.histories;
        }

        public List<ApiValues.Recommend> getRecommend() {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"getrecommend");
            var raw = Send<ApiResponse.RecommendList>(req);
            return raw.recommends;
        }

        public List<ApiValues.Filter> getFilter() {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"getfilter");
            var raw = Send<ApiResponse.FilterList>(req);
            return raw.filters;
        }
        
        public void startWPS() {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"startwps");
            Send<ApiResponse.StartWPSResult>(req);
        }
        
        public void cancelWPS() {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"cancelwps");
            Send<ApiResponse.CancelWPSResult>(req);
        }

        public ApiValues.WPSStatus getWPSStatus() {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"getwpsstatus");
            var raw = Send<ApiResponse.WpsStatus>(req);
            // Status strings the parser does not recognise fall back to WPSStatus.IDLE.
            return ApiValues.WPSStatusHelper.parse(raw.status);
        }
        
        public ApiValues.SSID getMainSSIDInfo() {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"getpass");
            var raw = Send<ApiResponse.MainSSidInfo>(req);
            // Type and band are not set, so they take the enum defaults None and Frequency_2G.
            return new ApiValues.SSID { category=ApiValues.SSIDCategory.ANOTHER, ssid=raw.ssid, pass=raw.pass };
        }

        public ApiValues.LicenseKey getLicense() {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"getlicense");
            var raw = Send<ApiResponse.LicenseInfo>(req);
            return new ApiValues.LicenseKey { key=raw.key, expiration=raw.expiration };
        }

        public void updateLicense(ApiValues.LicenseKey key) {
            var req = new RestSharp.RestRequest(KIDSTIMER_PATH+"updatelicense");
            RestRequestUtils.add(req, key);
            // Reuses the updateinfo response type for the license update.
            Send<ApiResponse.UpdateInfoResult>(req);
        }
    }
}
