/*
 * Defines the JSON shapes the router's HTTP API returns and the extension methods that turn them
 * into ApiValues objects. ApiServer.Execute deserializes a reply into one of the Base<T> types and
 * passes its error to CheckError before returning it. The caller then converts RouterInfo, WanInfo
 * and Ssid through toValues, which parses mode, type and band strings with the ApiValues helpers
 * and replaces missing credentials with empty strings. WriteDiagnoseError splits a bracketed error
 * message into code and text and writes it, with a timestamp and MAC, to the diagnose file in the
 * application folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MileRa.Utility;

//-----------------------------------
//-----------------------------------
//      API send 電文 & Response
//-----------------------------------
//-----------------------------------


namespace MileRa.Apis
{
    //------------------------------
    //      api   response
    //------------------------------
    public class ApiResponse : ApiValues
    {
        /// <summary>
        /// Common shape for every reply that goes through ApiServer.Execute, whose type constraint
        /// requires Base&lt;T&gt; and a parameterless constructor so the deserializer can build it.
        /// </summary>
        public abstract class Base<T> : ValueObject<T> where T : ValueObject<T>
        {
            public String kind { get; set; }
            /// <summary>
            /// Stays null on success; when set, ApiServer.CheckError maps its code to a specific
            /// exception, and an unrecognised code is let through without one.
            /// </summary>
            public ErrorResponse error { get; set; }
        }

        /// <summary>
        /// Unlike the other replies this does not derive from Base, so it carries no kind or error
        /// and is not accepted by ApiServer.Execute; toValues below turns it into an
        /// ApiValues.Router.
        /// </summary>
        public class RouterInfo : ValueObject<RouterInfo>
        {
            public string type { get; set; }
            public string model { get; set; }
            public string mac { get; set; }
            public string ip { get; set; }
            public string currentMode { get; set; }
            public List<string> selectableModes { get; set; }
            public bool availablep2p { get; set; }
            public bool wpsstatus { get; set; }
            /// <summary>
            /// Each Reflect returns that type's properties, in a fixed order, to the ValueObject
            /// base; when adding a property, add it here as well.
            /// </summary>
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { type, model, mac, ip, currentMode, selectableModes, availablep2p, wpsstatus };
            }
        }

        /// <summary>
        /// Carries only an integer version beyond the common kind and error fields.
        /// </summary>
        public class VersionInfo : Base<VersionInfo>
        {
            public int version { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error, version };
            }
        }

        /// <summary>
        /// Several replies, this one included, carry only kind and error, so a call either returns
        /// them unchanged or throws from CheckError.
        /// </summary>
        public class LoginResult : Base<LoginResult>
        {
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error };
            }
        }

        /// <summary>
        /// Full WAN and wireless settings, turned into an ApiValues.RouterDetail by toValues below,
        /// where null user, pass and key become empty strings.
        /// </summary>
        public class WanInfo : Base<WanInfo>
        {
            public Wan wan { get; set; }
            public Ssids ssids { get; set; }
            public String user { get; set; }
            public String pass { get; set; }
            public String key { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error, wan, ssids, user, pass, key };
            }
        }

        public class StartScanResult : Base<StartScanResult>
        {
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error };
            }
        }

        /// <summary>
        /// Holds the list of access points found by a scan; each entry is an Ssid, which is
        /// converted with the one-argument toValues that marks it ANOTHER.
        /// </summary>
        public class ApList : Base<ApList>
        {
            public String status { get; set; }
            public List<Ssid> aplist { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                var list = new List<object>() { kind, error, status };
                // List entries are added one by one after kind, error and status, so two lists
                // with the same items give the same sequence; when IsEmpty reports true nothing is
                // appended.
                if (!aplist.IsEmpty())
                {
                    list.AddRange(aplist);
                }
                return list;
            }
        }

        public class SetupResult : Base<SetupResult>
        {
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error };
            }
        }

        public class WanStatus : Base<WanStatus>
        {
            public bool connected { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error, connected };
            }
        }

        /// <summary>
        /// Same flattening as ApList: kind and error first, then each device in list order.
        /// </summary>
        public class DeviceList : Base<DeviceList>
        {
            public List<Device> devices { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                var list = new List<object>() { kind, error };
                if (!devices.IsEmpty())
                {
                    list.AddRange(devices);
                }
                return list;
            }
        }

        public class UpdateInfoResult : Base<UpdateInfoResult>
        {
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error };
            }
        }

        public class HistoryList : Base<HistoryList>
        {
            public List<History> histories { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                var list = new List<object>() { kind, error };
                if (!histories.IsEmpty())
                {
                    list.AddRange(histories);
                }
                return list;
            }
        }

        public class RecommendList : Base<RecommendList>
        {
            public List<Recommend> recommends { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                var list = new List<object>() { kind, error };
                if (!recommends.IsEmpty())
                {
                    list.AddRange(recommends);
                }
                return list;
            }
        }

        public class FilterList : Base<FilterList>
        {
            public List<Filter> filters { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                var list = new List<object>() { kind, error };
                if (!filters.IsEmpty())
                {
                    list.AddRange(filters);
                }
                return list;
            }
        }

        public class StartWPSResult : Base<StartWPSResult>
        {
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error };
            }
        }

        public class CancelWPSResult : Base<CancelWPSResult>
        {
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error };
            }
        }

        public class WpsStatus : Base<WpsStatus>
        {
            public String status { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error, status };
            }
        }

        /// <summary>
        /// Holds only one SSID name and password; unlike Ssids it has no type or band.
        /// </summary>
        public class MainSSidInfo : Base<MainSSidInfo>
        {
            public String ssid { get; set; }
            public String pass { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error, ssid, pass };
            }
        }
       
        /// <summary>
        /// The expiration is kept as the raw string the server sends; nothing here parses it.
        /// </summary>
        public class LicenseInfo : Base<LicenseInfo>
        {
            public String key { get; set; }
            public String expiration { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error, key, expiration };
            }
        }

        public class UpdateLicenseResult : Base<UpdateLicenseResult>
        {
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { kind, error };
            }
        }
        /// <summary>
        /// The code is compared by exact string match in ApiServer.CheckError, for example
        /// "apikey.error" or "(warning)".
        /// </summary>
        public class ErrorResponse : ValueObject<ErrorResponse>
        {
            public String message { get; set; }
            public String code { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { message, code };
            }
        }

        /// <summary>
        /// One WAN object supplies both the PPPoE credentials and the static network addresses; the
        /// toValues overloads below read different subsets of it.
        /// </summary>
        public class Wan : ValueObject<Wan>
        {
            public String mode { get; set; }
            public String type { get; set; }
            public String user { get; set; }
            public String pass { get; set; }
            public String ip { get; set; }
            public String subnetmask { get; set; }
            public String dns1 { get; set; }
            public String dns2 { get; set; }
            public String gateway { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { mode, type, user, pass, ip, subnetmask, dns1, dns2, gateway };
            }
        }

        /// <summary>
        /// Used both for configured SSIDs inside Ssids and for scan results in ApList; only the
        /// Ssids path copies the password into ApiValues.
        /// </summary>
        public class Ssid : ValueObject<Ssid>
        {
            public String ssid { get; set; }
            public String pass { get; set; }
            public String type { get; set; }
            public String band { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { ssid, pass, type, band };
            }
        }

        /// <summary>
        /// Each of the four slots may be null, in which case toValues leaves it out of the
        /// resulting SSID list.
        /// </summary>
        public class Ssids : ValueObject<Ssids>
        {
            public bool available5g { get; set; }
            public Ssid main2g { get; set; }
            public Ssid main5g { get; set; }
            public Ssid guest2g { get; set; }
            public Ssid guest5g { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { available5g, main2g, main5g, guest2g, guest5g };
            }
        }
        /// <summary>
        /// Not part of any server reply; parseErrorCode builds it from a log message so that
        /// WriteDiagnoseError can write code and text on separate lines.
        /// </summary>
        public class ErrInfo : ValueObject<ErrInfo>
        {
            public String code { get; set; }
            public String message { get; set; }
            protected override IEnumerable<object> Reflect()
            {
                return new object[] { code, message };
            }
        }
    }
    /// <summary>
    /// Conversion helpers from reply shapes into ApiValues, plus the diagnose-file helpers, all
    /// stateless.
    /// </summary>
    public static class ApiResponseUtils
    {
        /// <summary>
        /// Builds a Router and an ApiService bound to a new ApiServer for the reported IP, so later
        /// calls on that router go to the address it reported itself.
        /// </summary>
        public static ApiValues.Router toValues(this ApiResponse.RouterInfo res)
        {
            // selectableModes must be non-null for the query to run, and each mode string is
            // parsed on its own, keeping the server's order.
            List<ApiValues.Mode> selectable = (from a in res.selectableModes select ApiValues.ModeHelper.parse(a)).ToList();
            // IPAddress.Parse throws on a null or malformed ip, so a bad address fails the whole
            // conversion rather than giving a Router without an address.
            IPAddress address = IPAddress.Parse(res.ip);
            // The same parsed IPAddress is used both for the ip field and for the ApiServer, so
            // the two always agree.
            return new ApiValues.Router()
            {
                type = res.type,
                model = res.model,
                mac = res.mac,
                ip = address,
                current = ApiValues.ModeHelper.parse(res.currentMode),
                selectable = selectable,
                availablep2p = res.availablep2p,
                wpsstatus = res.wpsstatus,
                api = new ApiService(new ApiServer(address)),
            };
        }
        /// <summary>
        /// res.wan and res.ssids are dereferenced without checks, so a reply missing either object
        /// fails here.
        /// </summary>
        public static ApiValues.RouterDetail toValues(this ApiResponse.WanInfo res)
        {
            // Mode and WAN type come from res.wan, not from the top level of the reply, and are
            // parsed before the PPPoE object because that overload needs the type.
            ApiValues.Mode mode = ApiValues.ModeHelper.parse(res.wan.mode);
            ApiValues.WanType wanType = ApiValues.WanTypeHelper.parse(res.wan.type);
            // Returns null unless the type is PPPOE, so RouterDetail.pppoe is only set for PPPoE
            // connections.
            ApiValues.PPPoE pppoe = res.wan.toValues(wanType);
            ApiValues.WanNetwork inf = res.wan.toValues();
            ApiValues.AccessPoint ap = res.ssids.toValues();
            // Null credentials become empty strings, so callers of account and key never see null
            // from this path.
            ApiValues.Account account = new ApiValues.Account() { user = res.user ?? "", pass = res.pass ?? "" };
            ApiValues.LicenseKey key = new ApiValues.LicenseKey() { key = res.key ?? "" };
            return new ApiValues.RouterDetail()
            {
                mode = mode,
                type = wanType,
                pppoe = pppoe,
                inf = inf,
                ap = ap,
                account = account,
                key = key
            };
        }
        /// <summary>
        /// Builds the SSID list in the order main 2G, guest 2G, main 5G, guest 5G, skipping null
        /// slots; with only main2g and main5g set the list has two entries, main 2G first.
        /// </summary>
        public static ApiValues.AccessPoint toValues(this ApiResponse.Ssids ssids)
        {
            ApiValues.AccessPoint accessPoint = new ApiValues.AccessPoint()
            {
                available5g = ssids.available5g,
                ssids = new List<ApiValues.SSID>()
            };
            // Category and band come from which slot holds the Ssid, not from its own band string,
            // which this path ignores.
            if (ssids.main2g != null)
            {
                accessPoint.ssids.Add(toValues(ApiValues.SSIDCategory.MAIN, ApiValues.Band.Frequency_2G, ssids.main2g));
            }
            if (ssids.guest2g != null)
            {
                accessPoint.ssids.Add(toValues(ApiValues.SSIDCategory.GUEST, ApiValues.Band.Frequency_2G, ssids.guest2g));
            }
            if (ssids.main5g != null)
            {
                accessPoint.ssids.Add(toValues(ApiValues.SSIDCategory.MAIN, ApiValues.Band.Frequency_5G, ssids.main5g));
            }
            if (ssids.guest5g != null)
            {
                accessPoint.ssids.Add(toValues(ApiValues.SSIDCategory.GUEST, ApiValues.Band.Frequency_5G, ssids.guest5g));
            }
            return accessPoint;
        }
        /// <summary>
        /// Written as an extension on the category but called here as a plain static method; it
        /// copies name and password and parses the encryption type string.
        /// </summary>
        public static ApiValues.SSID toValues(this ApiValues.SSIDCategory c, ApiValues.Band b, ApiResponse.Ssid ssid)
        {
            return new ApiValues.SSID()
            {
                category = c,
                band = b,
                ssid = ssid.ssid,
                pass = ssid.pass,
                type = ApiValues.EncryptionTypeHelper.parse(ssid.type)
            };
        }

        /// <summary>
        /// Each address goes through StringUtil.ToIPAddress on its own, so the five fields are
        /// converted independently.
        /// </summary>
        public static ApiValues.WanNetwork toValues(this ApiResponse.Wan wan)
        {
            return new ApiValues.WanNetwork()
            {
                ip = StringUtil.ToIPAddress(wan.ip),
                subnetmask = StringUtil.ToIPAddress(wan.subnetmask),
                gateway = StringUtil.ToIPAddress(wan.gateway),
                dns1 = StringUtil.ToIPAddress(wan.dns1),
                dns2 = StringUtil.ToIPAddress(wan.dns2)
            };
        }

        /// <summary>
        /// The type is passed in instead of read from wan.type, so the caller's parsed value
        /// decides whether credentials are kept.
        /// </summary>
        public static ApiValues.PPPoE toValues(this ApiResponse.Wan wan, ApiValues.WanType wanType)
        {
            // Any type other than PPPOE gives null, which RestRequestUtils.add for PPPoE treats as
            // "send nothing".
            if (wanType != ApiValues.WanType.PPPOE)
            {
                return null;
            }
            return new ApiValues.PPPoE() { user = wan.user ?? "", pass = wan.pass ?? "" };
        }
        /// <summary>
        /// Conversion for scan results: category is always ANOTHER, band is parsed from the Ssid's
        /// own string, and the password is not copied.
        /// </summary>
        public static ApiValues.SSID toValues(this ApiResponse.Ssid a)
        {
            return new ApiValues.SSID()
            {
                category = ApiValues.SSIDCategory.ANOTHER,
                band = ApiValues.BandHelper.parse(a.band),
                ssid = a.ssid,
                type = ApiValues.EncryptionTypeHelper.parse(a.type)
            };
        }

        /// <summary>
        /// Overwrites the diagnose file with four labelled lines (message, code, local time in "F"
        /// format, MAC) whenever errMsg is non-empty; an empty message writes nothing.
        /// </summary>
        public static void WriteDiagnoseError(string mac, string errMsg)
        {
            XLog.i("errMsg :" + errMsg);
            // parseErrorCode is skipped for empty input, and it always returns an object
            // otherwise, so the non-null check below follows from the empty check.
            var code = StringUtil.IsEmpty(errMsg) ? null : parseErrorCode(errMsg);
            if (!StringUtil.IsEmpty(errMsg) && code != null)
            {
                // The file name comes from ApiValues.DiagnoseErrorFile and is resolved against the
                // application path, the same path ReadDiagnoseError checks.
                var diagFile = PathUtil.CombineApplicationPath(ApiValues.DiagnoseErrorFile);
                XLog.i("diagFile:" + diagFile);
                // Each line is a label from ApiValues followed by its value; an unbracketed
                // message gives an empty code line and the whole message on the message line.
                var writeContents = new string[]
                {
                    ApiValues.DiagLableMessage + code.message,
                    ApiValues.DiagLableCode + code.code,
                    ApiValues.DiagLableDate + DateTime.Now.ToString("F"),
                    ApiValues.DiagLableMac + mac
                };
                // File.WriteAllLines replaces any earlier contents, so only the latest error is
                // kept.
                System.IO.File.WriteAllLines(diagFile, writeContents);
            }
        }

        //string errMsg = ReadLoginError(); では、[unauthorized.user.error]が書き出されている
        //[]の内部に エラー原因情報があるので、[]の内部を切り出して code にセットし、
        //[]かっこの後を メッセージとしてセットしてログに出力
        //ex) ログイン時エラー表示メッセージn- アカウントエラー[unauthorized.user.error] message=login fail
        private static ApiResponse.ErrInfo parseErrorCode(string errMsg)
        {
            // Defaults for text without a usable bracket pair: code stays empty and the message is
            // the whole input.
            string code = "";
            string message = errMsg;

            // Both searches find the first occurrence, so for "a]b[c]" the ']' comes before the
            // '[' and the check below rejects the pair.
            int indexOfS = errMsg.IndexOf('[');
            int indexOfE = errMsg.IndexOf(']');
            // For "x[abc] msg" the start index is 1 and the end index is 5, which passes.
            if (indexOfS >= 0 && indexOfE > 0 && indexOfS < indexOfE)
            {
                // Takes the characters strictly between the brackets: Substring(2, 5 - 1 - 1)
                // gives "abc".
                code = errMsg.Substring(indexOfS + 1, indexOfE - indexOfS - 1);
                // Replaces the message only when text follows ']': " msg" trims to "msg"; if ']'
                // is the last character, the message stays the whole input, brackets included.
                if (errMsg.Length > indexOfE + 1)
                {
                    message = errMsg.Substring(indexOfE + 1).Trim();
                }
            }

            return new ApiResponse.ErrInfo()
            {
                code = code,
                message = message
            };
        }

        /// <summary>
        /// Checks for the diagnose file at the same path WriteDiagnoseError uses and returns an
        /// empty string when it is missing.
        /// </summary>
        public static string ReadDiagnoseError()
        {
            string contents = "";
            if (!System.IO.File.Exists(PathUtil.CombineApplicationPath(ApiValues.DiagnoseErrorFile)))
            {
                return "";
            }
            return contents;
        }
    }
}
