/*
 * Extension methods that write ApiValues objects into a RestRequest as flat string parameters for
 * the router API. Every overload ends in the string add, which turns null into an empty string
 * unless forceAdd is false. Compound objects call the smaller overloads in turn, so a RouterDetail
 * becomes mode, WAN settings, SSIDs, station, account and license key parameters. Most overloads
 * for object types return without adding anything when given null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RestSharp;
using MileRa.Utility;


namespace MileRa.Apis
{
    public static class RestRequestUtils
    {
        /// <summary>
        /// forceAdd defaults to true and no overload here passes false, so within this class a null
        /// value is always sent as an empty string.
        /// </summary>
        public static void add(this RestRequest req, String key, String value, bool forceAdd = true)
        {
            // With forceAdd false a null value adds no parameter at all, while an empty string is
            // still sent.
            if (!forceAdd && value == null)
            {
                return;
            }
            req.AddParameter(key, value ?? "");
        }

        /// <summary>
        /// A null address is sent as an empty string rather than skipped.
        /// </summary>
        public static void add(this RestRequest req, String key, IPAddress ip)
        {
            req.add(key, ip != null ? ip.ToString() : "");
        }

        public static void add(this RestRequest req, String key, int a)
        {
            req.add(key, a.ToString());
        }

        public static void add(this RestRequest req, String key, bool a)
        {
            req.add(key, a ? "true" : "false");
        }

        /// <summary>
        /// Joins the flags with commas and no spaces: [true, false, true] becomes
        /// "true,false,true", and an empty list sends an empty string.
        /// </summary>
        public static void add(this RestRequest req, String key, List<bool> a)
        {
            string s = "";
            for (int i = 0; i < a.Count(); i++)
            {
                s += a[i] ? "true" : "false";
                if (i != a.Count() - 1)
                {
                    s += ",";
                }
            }
            req.add(key, s);
        }

        /// <summary>
        /// Unlike the other object overloads, a null account still sends user and pass, both empty.
        /// </summary>
        public static void add(this RestRequest req, ApiValues.Account a)
        {
            if (a == null)
            {
                req.add("user", "");
                req.add("pass", "");
                return;
            }
            req.add("user", a.user);
            req.add("pass", a.pass);
        }

        public static void add(this RestRequest req, ApiValues.Mode a)
        {
            req.add("wanMode", ApiValues.ModeHelper.name(a));
        }

        public static void add(this RestRequest req, ApiValues.WanType a)
        {
            req.add("wanType", ApiValues.WanTypeHelper.name(a));
        }

        public static void add(this RestRequest req, ApiValues.PPPoE a)
        {
            if(a == null)
            {
                return;
            }
            req.add("wanUser", a.user);
            req.add("wanPass", a.pass);

        }

        public static void add(this RestRequest req, ApiValues.WanNetwork a)
        {
            if (a == null)
            {
                return;
            }
            req.add("wanIp", a.ip);                                 //IPアドレス設定
            req.add("wanSubnet", a.subnetmask);                     //サブネットマスク設定
            req.add("wanGateway", a.gateway);                       //ゲートウェイ
            req.add("wanDns1", a.dns1);                             //DNS
            req.add("wanDns2", a.dns2);                             //DNS

        }

        /// <summary>
        /// Prefix for SSID parameter names: ANOTHER uses "lan", so station settings go under
        /// lanSsid, lanPass and lanType.
        /// </summary>
        private static string getPrefix(ApiValues.SSIDCategory a)
        {
            switch (a)
            {
                case ApiValues.SSIDCategory.ANOTHER: return "lan";
                case ApiValues.SSIDCategory.GUEST: return "guest";
                case ApiValues.SSIDCategory.MAIN: return "main";
            }
            return "";
        }

        /// <summary>
        /// Band suffix used with the prefix; main on 5G gives "mainSsid5g", guest on 2G gives
        /// "guestPass2g".
        /// </summary>
        private static string getSuffix(ApiValues.SSIDCategory a, ApiValues.Band b)
        {
            // ANOTHER never gets a band suffix, whatever band it holds.
            if (a == ApiValues.SSIDCategory.ANOTHER)
            {
                return "";
            }

            switch (b)
            {
                case ApiValues.Band.Frequency_2G: return "2g";
                case ApiValues.Band.Frequency_5G: return "5g";
            }

            return "";
        }

        /// <summary>
        /// Sends three parameters for one SSID; two SSIDs with the same category and band produce
        /// the same names, and both are added.
        /// </summary>
        public static void add(this RestRequest req, ApiValues.SSID a)
        {
            if (a == null)
            {
                return;
            }
            var pfix = getPrefix(a.category);
            var sfix = getSuffix(a.category, a.band);
            req.add(pfix + "Ssid" + sfix, a.ssid);
            req.add(pfix + "Pass" + sfix, a.pass);
            // The encryption type is sent by its helper name, the counterpart of
            // EncryptionTypeHelper.parse used when reading replies.
            req.add(pfix + "Type" + sfix, ApiValues.EncryptionTypeHelper.name(a.type));

        }

        /// <summary>
        /// ssids must be non-null; each entry is added in list order, so toValues' order main 2G,
        /// guest 2G, main 5G, guest 5G carries through.
        /// </summary>
        public static void add(this RestRequest req, ApiValues.AccessPoint a)
        {
            if (a == null)
            {
                return;
            }
            a.ssids.ForEach(x => req.add(x));
        }

        /// <summary>
        /// A station adds only its SSID, through the SSID overload, with names chosen from that
        /// SSID's category and band.
        /// </summary>
        public static void add(this RestRequest req, ApiValues.Station a)
        {
            if (a == null)
            {
                return;
            }
            req.add(a.ssid);
        }

        public static void add(this RestRequest req, ApiValues.LicenseKey a)
        {
            if(a == null)
            {
                return;
            }
            req.add("key", a.key);
        }

        /// <summary>
        /// Null detail adds nothing; otherwise wanMode is always sent first.
        /// </summary>
        public static void add(this RestRequest req, ApiValues.RouterDetail a)
        {
            if (a == null)
            {
                return;
            }
            req.add(a.mode);
            // WAN type and connection settings are sent only in ROUTER mode; other modes skip
            // straight to the wireless settings.
            if (a.mode == ApiValues.Mode.ROUTER)
            {
                req.add(a.type);
                // PPPOE sends wanUser and wanPass, STATIC sends the five address fields, and any
                // other type sends only wanType.
                switch (a.type)
                {
                    case ApiValues.WanType.PPPOE:
                        req.add(a.pppoe);
                        break;
                    case ApiValues.WanType.STATIC:
                        req.add(a.inf);
                        break;  
                }
            }

            // These four are sent in every mode, and each overload skips itself when its object is
            // null, except account, which sends empty credentials.
            req.add(a.ap);
            req.add(a.sta);
            req.add(a.account);
            req.add(a.key);


        }
        /// <summary>
        /// Sends the filter id and whether it is enabled.
        /// </summary>
        public static void add(this RestRequest req, ApiValues.Filter a)
        {
            if(a == null)
            {
                return;
            }
            req.add("filter", a.id);
            req.add("filterEnabled", a.enabled);

        }
        /// <summary>
        /// The two enabled flags are always sent; limit, start and stop only when non-empty, and
        /// the day list only when non-null.
        /// </summary>
        public static void add(this RestRequest req, ApiValues.Timer a)
        {
            if(a == null)
            {
                return;
            }
            req.add("timerEnabled", a.timerEnabled);
            req.add("scheduleEnabled", a.scheduleEnabled);
            if (StringUtil.IsNotEmpty(a.limit))
            {
                req.add("timerLimit", a.limit);
            }
            if (StringUtil.IsNotEmpty(a.start))
            {
                req.add("timerStart", a.start);
            }
            if (StringUtil.IsNotEmpty(a.stop))
            {
                req.add("timerStop", a.stop);
            }
            // An empty day list is still sent, as an empty timerDay string.
            if (a.day != null)
            {
                req.add("timerDay", a.day);
            }
        }
        /// <summary>
        /// Sends the recommend id, then the nested filter and timer, each skipped when null.
        /// </summary>
        public static void add(this RestRequest req, ApiValues.Recommend a)
        {
            if(a == null)
            {
                return;
            }
            req.add("recommend", a.id);
            req.add(a.filter);
            req.add(a.timer);

        }

        public static void add(this RestRequest req, ApiValues.ClientStatus a)
        {
            if(a == null)
            {
                return;
            }
            req.add("removed", a.removed);
        }

        /// <summary>
        /// id and type go only when non-empty, while name goes whenever it is non-null, so an empty
        /// name is sent.
        /// </summary>
        public static void add(this RestRequest req, ApiValues.Device a)
        {
            if(a == null)
            {
                return;
            }
            if (StringUtil.IsNotEmpty(a.id))
            {
                req.add("id", a.id);
            }
            if (StringUtil.IsNotEmpty(a.type))
            {
                req.add("type", a.type);
            }
            if (a.name != null)
            {
                req.add("name", a.name);
            }
            // Nested recommend and status follow the device fields and add nothing when null.
            req.add(a.recommend);
            req.add(a.status);
        }
    }
}
