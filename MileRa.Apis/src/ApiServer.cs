/*
 * Sends RestSharp requests to one router's HTTP API and converts failures into exceptions. Each
 * instance fixes a base URL from the router IP and the local MAC string at construction. Execute
 * adds a time-based apikey parameter to the caller's request, logs the parameters with
 * secret-looking values masked, runs the request, and passes the deserialized reply's error to
 * CheckError, which throws a typed exception for each known error code.
 */
using MileRa.Utility;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;

using RestSharp.Deserializers;
using RestSharp.Serializers;

namespace MileRa.Apis
{
    public class ApiServer
    {
        /// <summary>
        /// Read once in the constructor, so every request from this instance builds its apikey from
        /// the same MAC string.
        /// </summary>
        readonly String macAddr;
        readonly String BaseURL;

        public ApiServer(IPAddress ip)
        {
            this.macAddr = NetUtil.getMacStr();
            this.BaseURL = "http://" + ip.ToString() + ":10506/" + "milera";
        }
        
        /// <summary>
        /// Logs parameters as {name:value,...}; any name containing "pass" or "key" in any case
        /// shows "****", which covers apikey, wanPass, mainPass2g and key.
        /// </summary>
        private void printRequestParams(RestRequest request)
        {
            List<Parameter> l = request.Parameters;
            String str = "{";
            for (int i = 0; i < l.Count; i++)
            {
                Parameter p = l[i];
                if (i != 0) str += ",";
                String name = p.Name ?? "";
                bool secret = name.IndexOf("pass", StringComparison.OrdinalIgnoreCase) >= 0
                    || name.IndexOf("key", StringComparison.OrdinalIgnoreCase) >= 0;
                str += p.Name + ":" + (secret ? "****" : p.Value);
            }
            str += "}";
            XLog.d("request = " + str);
        }
        /// <summary>
        /// Mutates the request by adding apikey, so a request executed twice carries two apikey
        /// parameters; build a fresh one per call.
        /// </summary>
        public T Execute<T>(RestRequest request) where T : ApiResponse.Base<T>, new()
        {
            // A new client per call means nothing such as cookies is shared between calls on the
            // same instance.
            RestClient client = new RestClient();
            client.BaseUrl = new Uri(BaseURL);
            // MAC string followed by the current Unix time, so the value changes between calls
            // made at different times.
            String random = macAddr + DateTimeUtil.ToUnixTime(DateTime.Now);
            request.AddParameter("apikey", random);

            printRequestParams(request);

            IRestResponse<T> response = client.Execute<T>(request);

            // Transport and deserialization failures are wrapped in ApplicationException with the
            // RestSharp exception as inner exception.
            if (response.ErrorException != null)
            {
                // ErrorHandler
                XLog.e("Error retreieving response. Check inner details for more info", response.ErrorException);

                // Use Exception Wrapping
                throw new ApplicationException("Error retreieving response. Check inner details for more info",
                    response.ErrorException);
            }

            XLog.d("response = " + response.Data);

            // A reply that arrived but did not deserialize into T is reported as
            // ApiServerCannotConnected, not as ApplicationException.
            if (response.Data == null)
            {
                throw new ApiServerCannotConnected("server error");
            }

            T data = response.Data;
            // Runs only after data is known to be non-null; a reply with an unknown error code
            // passes through and is returned to the caller.
            CheckError(data.error);

            return response.Data;
        }

        // API呼び出し時のエラー確認
        public void CheckError(ApiResponse.ErrorResponse err)
        {
            // A missing error object means success.
            if(err == null)
            {
                return;
            }
            // Codes are compared with exact, case-sensitive string equality, and each known code
            // throws its own exception type carrying the server's message.
            if (err.code == "apikey.error")
            {
                throw new ApiKeyNotValid(err.message);
            }
            else if (err.code == "id.error")
            {
                throw new IdNotValid(err.message);
            }
            else if (err.code == "user.error")
            {
                throw new UserNotValid(err.message);
            }
            else if (err.code == "pass.error")
            {
                throw new PasswordNotValid(err.message);
            }
            else if (err.code == "wan.error")
            {
                throw new WanNotValid(err.message);
            }
            else if (err.code == "ssid.error")
            {
                throw new SSIDNotValid(err.message);
            }
            else if (err.code == "license.error")
            {
                throw new LicenseNotValid(err.message);
            }
            else if (err.code == "(warning)")
            {
                // "(warning)" is the only code here without the ".error" form; it is mapped to
                // WanNotConnecting.
                throw new WanNotConnecting(err.message);
            }
            else if (err.code == "register.error")
            {
                throw new LicenseCannotRegister(err.message);
            }
            else if (err.code == "self.error")
            {
                throw new TimerSelfCannotRegister(err.message);
            }           

        }

    }
}
