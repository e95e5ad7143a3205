/*
 * Static helpers that turn stored values of the timer feature into Japanese display text and back.
 * They cover weekday repeat patterns, "H:MM" time strings, hour and minute picker lists, device
 * type labels and the remaining-time line. Every time string is split on ':', and anything without
 * exactly one colon gives an empty result.
 */
using MileRa.Utility;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;


namespace MileRa.ViewModels.KidsTimer2
{
    class FormatForDisplay
    {
        /// <summary>
        /// Index 0 is Sunday and index 6 is Saturday. All true gives every day; only Sunday and
        /// Saturday gives holidays; all but those two gives weekdays. Otherwise the day names are
        /// joined with a trailing space, e.g. [F,T,F,T,F,F,F] gives "月 水 ". An empty list gives
        /// every day, because All is true on no items.
        /// </summary>
        public static string getDisRepeat(List<Boolean> week)
        {
            string text = "";
            if (week.All(a => a))
            {
                return "毎日";
            }

            if (week.Count(a => a) == 2
                && week.ElementAt(0) && week.ElementAt(6))
            {
                return "休日";
            }

            if (week.Count(a => !a) == 2 
                && !week.ElementAt(0) && !week.ElementAt(6))
            {
                return "平日";
            }

            if (week[0])
                text = "日 ";
            if (week[1])
                text += "月 ";
            if (week[2])
                text += "火 ";
            if (week[3])
                text += "水 ";
            if (week[4])
                text += "木 ";
            if (week[5])
                text += "金 ";
            if (week[6])
                text += "土 ";

            return text;
        }

        public static string getDisTimer(string limit)
        {
            if (limit == null) return "";

            return TimeForDisplay(limit, "時間");
        }

        /// <summary>
        /// "1:30" gives "1時間30分"; "1:30:00" or "90" gives "" because the split does not yield
        /// exactly two parts.
        /// </summary>
        static string TimeForDisplay(string a, string timeUnit)
        {
            string[] time = a.Split(new char[] { ':' });
            if (time.Length != 2)
            {
                return "";
            }
            else
            {
                return time[0] + timeUnit + time[1] + "分";
            }
        }

        /// <summary>
        /// A null start or stop gives ""; otherwise the two times are joined with a CRLF line
        /// break.
        /// </summary>
        public static string getDisplaySchedule(String start, String stop)
        {
            if (start == null) return "";
            if (stop == null) return "";

            return TimeForDisplay(start, "時間") + "から\r\n" + TimeForDisplay(stop, "時間") + "まで";
        }

        /// <summary>
        /// Returns {hour, minute} for "1:30", or a two-element array of nulls for a malformed
        /// string; a null time throws in Split.
        /// </summary>
        public static string[] getDisplayTimerDialog(String time)
        {
            string[] text = time.Split(new char[]{ ':' });
            if (text.Length != 2)
                text = new string[2];

            return text;
        }
        
        public static List<String> getMinList() {
            return getList(59, "{0:00}");
        }

        public static List<String> getHourList()
        {
            return getList(23, "{0:0}");
        }

        /// <summary>
        /// The range runs from 0 up to max inclusive, so minutes give "00" to "59" (60 items) and
        /// hours give "0" to "23" (24 items).
        /// </summary>
        private static List<String> getList(int max, string format)
        {
            List<String> list = new List<string>();
            for (int i = 0; i < max + 1; i++)
            {
                list.Add(string.Format(format, i));
            }
            return list;
        }

        /// <summary>
        /// A missing hour or minute falls back to "0:00" instead of building half a value.
        /// </summary>
        public static string getLimit(string hour, string min)
        {
            if (StringUtil.IsNullOrEmpty(hour) || StringUtil.IsNullOrEmpty(min))
                return "0:00";
            return hour + ":" + min;
        }

        /// <summary>
        /// getDeviceType is the exact inverse of this mapping. An unknown name passes through
        /// unchanged in both directions.
        /// </summary>
        public static String getDeviceTypeForDisplay(String name)
        {
            switch (name)
            {
                case "Other":
                    return "Wi-Fi機器";
                case "PS":
                    return "Playstation Vita";
                case "Wii":
                    return "Wii U";
                case "3DS":
                    return "Nintendo 3DS";
            }
            return name;
        }
        public static String getDeviceType(String name)
        {
            switch (name)
            {
                case "Wi-Fi機器":
                    return "Other";
                case "Playstation Vita":
                    return "PS";
                case "Wii U":
                    return "Wii";
                case "Nintendo 3DS":
                    return "3DS";
            }
            return name;
        }

        /// <summary>
        /// An empty time gives "" before the page type is checked, so even the prohibited or
        /// unlimited pages show nothing without a time.
        /// </summary>
        public static String getRemainingTime(String time, PageType pageType)
        {
            if (StringUtil.IsNullOrEmpty(time))
                return "";
            if (pageType == PageType.KidsTimer2_DeviceList_prohibited)
                return "通信禁止";
            if (pageType == PageType.KidsTimer2_DeviceList_unlimited)
                return "無制限";

            return "残り時間　" + TimeForDisplay(time, "時間");
        }
    }
}
