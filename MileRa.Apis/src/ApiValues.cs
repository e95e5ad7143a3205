/*
 * Defines the data passed between the API service and its callers: value classes for routers, WAN
 * and Wi-Fi settings, devices, filters, timers, licenses and history, plus enums with static
 * helper classes. Each value class overrides Reflect to list the property values it hands to the
 * ValueObject base. Nested values such as the SSID inside a Station are listed as whole objects.
 * The helpers translate between enums and strings: parse maps a string to an enum with a fixed
 * fallback, name gives the wire form, and display gives a Japanese label. A few static strings
 * hold diagnostic labels and file names.
 */
using System;
using MileRa.Utility;
using System.Net;
using System.Collections.Generic;

namespace MileRa.Apis
{
    public class ApiValues
    {
        public ApiValues() {
        }

        /// <summary>
        /// Prefixes for diagnostic fields. These are mutable static fields, not constants, so any
        /// code can reassign them.
        /// </summary>
        public static string DiagLableMessage = "message:";
        public static string DiagLableCode = "code:";
        public static string DiagLableDate = "date:";
        public static string DiagLableMac = "mac:";
        public static string SytemexSupportUrl = "http://qa.support.example/faq_detail.html";
        /// <summary>
        /// File names for the license acceptance flag and saved diagnostic errors.
        /// </summary>
        public static string LicenseAcceptedFile = "licenseAccepted";
        public static string DiagnoseErrorFile = "diagnoseError";
        
        /// <summary>
        /// Snapshot of one router; detail and api may be null.
        /// </summary>
        public class Router : ValueObject<Router> {
            public string type { get; set; }
            public string model { get; set; }
            public string mac { get; set; }
            public IPAddress ip { get; set; }
            public Mode current { get; set; }
            public List<Mode> selectable { get; set; }
            public bool availablep2p { get; set; }
            public bool wpsstatus { get; set; }
            public RouterDetail detail { get; set; } // nullable
            public IApiService api { get; set; } // nullable

            /// <summary>
            /// Lists the scalar fields, then each selectable mode as its own element, then detail.
            /// api is never listed.
            /// </summary>
            protected override IEnumerable<Object> Reflect() {
                List<Object> ret = new List<object> { type,model,mac,ip,current,availablep2p,wpsstatus };
                selectable.Each(a => ret.Add(a));
                ret.Add(detail);
                return ret;
            }
        }

        public class Version : ValueObject<Version> {
            public int version { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { version };
            }
        }

        /// <summary>
        /// Login credentials; the service keeps one and attaches it to every RouterDetail returned
        /// by getWanInfo.
        /// </summary>
        public class Account : ValueObject<Account> {
            public string user { get; set; }
            public string pass { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { user,pass };
            }
        }

        /// <summary>
        /// ModeHelper gives Japanese labels for the first four members; Light has no label of its
        /// own there.
        /// </summary>
        public enum Mode {
            ROUTER,
            AP,
            CONVERTER, //子機モード
            REPEATER, //中継器
            Light //ライト版
        }

        public static class ModeHelper {
            /// <summary>
            /// Matches the Japanese display labels first, accepting two spellings for repeater
            /// mode, then hands any other string to EnumUtils.ParseEnum with ROUTER as the
            /// fallback. For example, the label from display(Mode.AP) parses back to Mode.AP.
            /// </summary>
            public static Mode parse(string mode) {
                if (mode=="ルーターモード") return Mode.ROUTER;
                if (mode=="APモード") return Mode.AP;
                if (mode=="子機モード") return Mode.CONVERTER;
                if (mode=="中継器モード") return Mode.REPEATER;
                if (mode=="中継機モード") return Mode.REPEATER;

                return EnumUtils.ParseEnum<Mode>(mode,Mode.ROUTER);
            }
            
            /// <summary>
            /// Lowercased enum name, e.g. Mode.REPEATER gives "repeater".
            /// </summary>
            public static string name(Mode mode) {
                return mode.ToString().ToLower();
            }

            /// <summary>
            /// Light falls to the default branch and gets the router label.
            /// </summary>
            public static string display(Mode mode) {
                switch(mode) {
                case Mode.ROUTER: return "ルーターモード";
                case Mode.AP: return "APモード";
                case Mode.CONVERTER: return "子機モード";
                case Mode.REPEATER: return "中継器モード";
                default: return "ルーターモード";
                }
            }
        }
        
        /// <summary>
        /// The wire form of each member is its lowercase name, e.g. "dhcp".
        /// </summary>
        public enum WanType {
            PPPOE,
            STATIC,
            DHCP
        }

        public static class WanTypeHelper {
            /// <summary>
            /// Unrecognised strings fall back to STATIC through EnumUtils.ParseEnum.
            /// </summary>
            public static WanType parse(string a) {
                return EnumUtils.ParseEnum<WanType>(a,WanType.STATIC);
            }
            
            public static string name(WanType a) {
                return a.ToString().ToLower();
            }
            
            /// <summary>
            /// PPPoE keeps its mixed case here, while name returns "pppoe".
            /// </summary>
            public static string display(WanType a) {
                switch(a) {
                case WanType.DHCP: return "DHCP";
                case WanType.PPPOE: return "PPPoE";
                case WanType.STATIC: return "固定IP";
                default: return "固定IP";
                }
            }
        }

        /// <summary>
        /// Credentials for the PPPoE connection, carried in RouterDetail.pppoe.
        /// </summary>
        public class PPPoE : ValueObject<PPPoE> {
            public string user { get; set; }
            public string pass { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { user,pass };
            }
        }

        /// <summary>
        /// WAN-side addressing values, all held as IPAddress objects.
        /// </summary>
        public class WanNetwork : ValueObject<WanNetwork> {
            public IPAddress ip { get; set; }
            public IPAddress subnetmask { get; set; }
            public IPAddress gateway { get; set; }
            public IPAddress dns1 { get; set; }
            public IPAddress dns2 { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { ip,subnetmask,gateway,dns1,dns2 };
            }
        }

        public enum EncryptionType {
            None, //なし
            WPA2_AES,
            WPA_TKIP,
            MIXED, //WPA/WPA2 Mixed
            WEP,
            NoValue //未選択
        }

        public static class EncryptionTypeHelper {
            /// <summary>
            /// Matches only the exact labels produced by name; any other string becomes WPA2_AES,
            /// so parse never returns NoValue.
            /// </summary>
            public static EncryptionType parse(string a) {
                if (a=="なし") return EncryptionType.None;
                if (a=="WPA2 AES") return EncryptionType.WPA2_AES;
                if (a=="WPA TKIP") return EncryptionType.WPA_TKIP;
                if (a=="WPA/WPA2 Mixed") return EncryptionType.MIXED;
                if (a=="WEP") return EncryptionType.WEP;

                return EncryptionType.WPA2_AES;
            }
            
            /// <summary>
            /// These labels serve both as wire and UI text. NoValue has no label of its own and
            /// falls to the default "WPA2 AES".
            /// </summary>
            public static string name(EncryptionType a) {
                switch(a) {
                case EncryptionType.None: return "なし";
                case EncryptionType.WPA2_AES: return "WPA2 AES";
                case EncryptionType.WPA_TKIP: return "WPA TKIP";
                case EncryptionType.MIXED: return "WPA/WPA2 Mixed";
                case EncryptionType.WEP: return "WEP";
                default: return "WPA2 AES";
                }
            }
            
            /// <summary>
            /// The selectable choices in declaration order, with NoValue left out.
            /// </summary>
            public static List<EncryptionType> all() {
                return new List<EncryptionType> { EncryptionType.None, EncryptionType.WPA2_AES, EncryptionType.WPA_TKIP, EncryptionType.MIXED, EncryptionType.WEP };
            }
        }
        
        public enum Band {
            Frequency_2G,
            Frequency_5G,
            Missing //不明
        }

        public static class BandHelper {
            /// <summary>
            /// Any string other than the two labels becomes Frequency_2G, so parse never yields
            /// Missing.
            /// </summary>
            public static Band parse(string a) {
                if (a=="2.4GHz") return Band.Frequency_2G;
                if (a=="5GHz") return Band.Frequency_5G;

                return Band.Frequency_2G;
            }

            /// <summary>
            /// Missing renders as "2.4GHz" through the default branch.
            /// </summary>
            public static string name(Band a) {
                switch(a) {
                case Band.Frequency_2G: return "2.4GHz";
                case Band.Frequency_5G: return "5GHz";
                default: return "2.4GHz";
                }
            }

            /// <summary>
            /// Missing is not offered as a choice.
            /// </summary>
            public static List<Band> all() {
                return new List<Band> { Band.Frequency_2G, Band.Frequency_5G };
            }
        }

        /// <summary>
        /// Lowercase names such as "guest" are the wire form, produced by SSIDCategoryHelper.name.
        /// </summary>
        public enum SSIDCategory {
            MAIN,
            SUB,
            GUEST,
            SETTING,
            ANOTHER
        }

        public static class SSIDCategoryHelper {
            /// <summary>
            /// Unrecognised strings fall back to MAIN.
            /// </summary>
            public static SSIDCategory parse(string a) {
                return EnumUtils.ParseEnum<SSIDCategory>(a,SSIDCategory.MAIN);
            }
            
            public static string name(SSIDCategory a) {
                return a.ToString().ToLower();
            }
        }

        /// <summary>
        /// One wireless network: its category, name, passphrase, encryption and band.
        /// </summary>
        public class SSID : ValueObject<SSID> {
            public SSIDCategory category { get; set; }
            public string ssid { get; set; }
            public string pass { get; set; }
            public EncryptionType type { get; set; }
            public Band band { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { category,ssid,pass,type,band };
            }
        }
        
        public class AccessPoint : ValueObject<AccessPoint> {
            public bool available5g { get; set; }
            public List<SSID> ssids { get; set; }

            /// <summary>
            /// available5g comes first, then each SSID as its own element, so the order within
            /// ssids matters.
            /// </summary>
            protected override IEnumerable<Object> Reflect() {
                List<Object> a=new List<object> { available5g };
                a.AddRange(ssids);
                return a;
            }
        }
        
        public class Station : ValueObject<Station> {
            public SSID ssid { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { ssid };
            }
        }

        /// <summary>
        /// Full router configuration, read by getWanInfo and sent by setup. Reflect lists all eight
        /// properties, with the nested values as whole objects.
        /// </summary>
        public class RouterDetail : ValueObject<RouterDetail> {
            public Mode mode { get; set; }
            public WanType type { get; set; }
            public PPPoE pppoe { get; set; }
            public WanNetwork inf { get; set; }
            public AccessPoint ap { get; set; }
            public Station sta { get; set; }
            public Account account { get; set; }
            public LicenseKey key { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { mode,type,pppoe,inf,ap,sta,account,key };
            }
        }

        public enum WPSStatus {
            IDLE,
            START,
            DETECTED,
            COMPLETE,
            OVERLAP,
            TIMEOUT
        }
        
        public static class WPSStatusHelper {
            /// <summary>
            /// Unrecognised status strings fall back to IDLE.
            /// </summary>
            public static WPSStatus parse(string a) {
                return EnumUtils.ParseEnum<WPSStatus>(a,WPSStatus.IDLE);
            }
            
            public static string name(WPSStatus a) {
                // Unlike the other helpers, this keeps the upper-case enum name, e.g. "COMPLETE".
                return a.ToString();
            }
            
            /// <summary>
            /// Values outside the six members return an empty string.
            /// </summary>
            public static string display(WPSStatus a) {
                switch(a) {
                case WPSStatus.IDLE: return "WPS準備中";
                case WPSStatus.START: return "WPS開始";
                case WPSStatus.DETECTED: return "機器検出";
                case WPSStatus.COMPLETE: return "接続完了";
                case WPSStatus.OVERLAP: return "接続失敗";
                case WPSStatus.TIMEOUT: return "タイムアウト";
                default: return "";
                }
            }
        }

        /// <summary>
        /// Key and expiration are both kept as the strings the server sent, as copied by
        /// getLicense.
        /// </summary>
        public class LicenseKey : ValueObject<LicenseKey> {
            public string key { get; set; }
            public string expiration { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { key,expiration };
            }
        }

        public class Filter : ValueObject<Filter> {
            public bool enabled { get; set; }
            public int id { get; set; }
            public string name { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { enabled,id,name };
            }
        }

        /// <summary>
        /// Limit, start and stop are plain strings. Reflect lists day as one list object rather
        /// than element by element, as AccessPoint does with its ssids.
        /// </summary>
        public class Timer : ValueObject<Timer> {
            public bool timerEnabled { get; set; }
            public bool scheduleEnabled { get; set; }
            public string limit { get; set; }
            public string start { get; set; }
            public string stop { get; set; }
            public List<bool> day { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { timerEnabled,scheduleEnabled,limit,start,stop,day };
            }
        }
        
        public class Recommend : ValueObject<Recommend> {
            public int id { get; set; }
            public string name { get; set; }
            public Filter filter { get; set; } //null for optional
            public Timer timer { get; set; }

            /// <summary>
            /// Lists id, name and filter; timer is not among them.
            /// </summary>
            protected override IEnumerable<Object> Reflect() {
                return new object[] { id,name,filter };
            }
        }

        public enum MediaState {
            PLAY,
            PAUSE,
            STOP
        }

        /// <summary>
        /// remaining is kept as a string rather than a parsed duration.
        /// </summary>
        public class ClientStatus : ValueObject<ClientStatus> {
            public string remaining { get; set; }
            public bool connected { get; set; }
            public string ip { get; set; }//null for not connected
            public bool removed { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { remaining,connected,ip,removed };
            }
        }

        public class Device : ValueObject<Device> {
            public string id { get; set; }
            public string type { get; set; }
            public string name { get; set; }
            public string vendor { get; set; }
            public Recommend recommend { get; set; } //nullable
            public ClientStatus status { get; set; } //nullable

            /// <summary>
            /// Lists vendor before name, which differs from the property order. recommend and
            /// status may be null and are listed as they are.
            /// </summary>
            protected override IEnumerable<Object> Reflect() {
                return new object[] { id,type,vendor,name,recommend,status };
            }
        }

        /// <summary>
        /// One history entry with time, filter and URL all as plain strings.
        /// </summary>
        public class History : ValueObject<History> {
            public string time { get; set; }
            public string filter { get; set; }
            public string url { get; set; }

            protected override IEnumerable<Object> Reflect() {
                return new object[] { time,filter,url };
            }
        }
    }
}
