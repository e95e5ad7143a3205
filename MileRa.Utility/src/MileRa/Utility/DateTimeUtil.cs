using System;
using System.Globalization;

namespace MileRa.Utility
{
    public static class DateTimeUtil
    {
        static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 1970/01/01 00:00:00 UTC からの秒数。
        /// </summary>
        public static long ToUnixTime(DateTime dt)
        {
            return (long)(dt.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }

        public static DateTime ToDatetime(string s, DateTime def, string format)
        {
            DateTime result;
            return DateTime.TryParseExact(s, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out result) ? result : def;
        }

        public static DateTime? ToDatetimeNull(string s, DateTime? def, string format)
        {
            DateTime result;
            return DateTime.TryParseExact(s, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out result) ? result : def;
        }
    }
}
