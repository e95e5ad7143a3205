using System;
using System.Text;
using System.Net.NetworkInformation;
using System.Net;
using System.Text.RegularExpressions;

namespace MileRa.Utility {

    /// <summary>
    /// Extension helpers that parse text into numbers, flags, dates and addresses, returning a
    /// caller-supplied default instead of throwing when parsing fails.
    /// </summary>
    public static class StringUtil {

        /// <summary>
        /// The Name of class
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static string ClassName<T>(T arg) { return typeof(T).Name; }

        #region Extention : Convert string to other type

        /// <summary>
        /// Convert string to bool(defautl false)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool ToBool(this string str) {
            // Any non-numeric text gives false, because the default is false and non-integers fall
            // back to it.
            return ToBool(str, false);
        }

        /// <summary>
        /// Convert string to bool
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static bool ToBool(this string str, bool def) {

            if (str.IsNullOrEmpty()) return def;

            // The bool default is carried through ToInt as 1 or 0, so unparsable text such as
            // "true" yields def rather than being read as a word.
            int r = (def) ? 1 : 0;

            // Only integer text is recognised: "0" gives false, "2" or "-1" give true, and "yes"
            // or "true" give the default.
            r = str.ToInt(r);

            return (r != 0);

        }

        /// <summary>
        /// Convert string to bool?
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool? ToBoolNull(this string str) {
            // With a null default, missing or non-numeric text comes back as null rather than false.
            return ToBoolNull(str, null);
        }

        /// <summary>
        /// Convert string to bool?
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static bool? ToBoolNull(this string str, bool? def) {

            if (str.IsNullOrEmpty()) return def;

            // A failed parse must stay distinguishable from zero here, which is why the nullable
            // overload is used instead of ToInt.
            int? i = str.ToIntNull();

            if (i != null) {

                return (i != 0);

            } else {

                return def;

            }

        }

        /// <summary>
        /// Convert string to byte(defautl 0)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte ToByte(this string str) {
            return ToByte(str, 0);
        }

        /// <summary>
        /// Convert string to byte
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static byte ToByte(this string str, byte def) {

            // byte.TryParse rejects null, empty, negative and anything above 255, so all of those
            // return def; for example "256" gives def, not 0.
            byte result = 0;
            if (byte.TryParse(str, out result) == false) {
                return def;
            } else {
                return result;
            }

        }

        public static byte[] ToBytes(this String str) {
            // Characters outside ASCII become '?' bytes, so the result has one byte per char but
            // is not reversible for non-ASCII text.
            return Encoding.ASCII.GetBytes(str);
        }

        /// <summary>
        /// Convert string to byte?
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte? ToByteNull(this string str) {
            // With a null default, a failed parse comes back as null rather than 0.
            return ToByteNull(str, null);
        }

        /// <summary>
        /// Convert string to byte?
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static byte? ToByteNull(this string str, byte? def) {

            byte result = 0;
            if (byte.TryParse(str, out result) == false) {
                return def;
            } else {
                return result;
            }

        }

        /// <summary>
        /// Convert string to short(default 0)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static short ToShort(this string str) {
            return ToShort(str, 0);
        }

        /// <summary>
        /// Convert string to short
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static short ToShort(this string str, short def) {

            // Values outside -32768..32767 fail to parse and return def.
            short result = 0;
            if (short.TryParse(str, out result) == false) {
                return def;
            } else {
                return result;
            }

        }

        /// <summary>
        /// Convert string to short?
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static short? ToShortNull(this string str) {
            return ToShortNull(str, null);
        }

        /// <summary>
        /// Convert to string to short?
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static short? ToShortNull(this string str, short? def) {

            short result = 0;
            if (short.TryParse(str, out result) == false) {
                return def;
            } else {
                return result;
            }

        }

        /// <summary>
        /// Convert to int(default 0)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int ToInt(this string str) {
            return ToInt(str, 0);
        }

        /// <summary>
        /// Convert to int
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static int ToInt(this string str, int def) {

            // Null and empty text return def directly; TryParse would give the same answer.
            if (str.IsNullOrEmpty()) return def;

            int result = 0;
            if (int.TryParse(str, out result) == false) {
                return def;
            } else {
                return result;
            }

        }

        /// <summary>
        /// Convert to int?
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int? ToIntNull(this string str) {
            return ToIntNull(str, null);
        }

        /// <summary>
        /// Convert to string to int?
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static int? ToIntNull(this string str, int? def) {

            if (str.IsNullOrEmpty()) return def;

            int result = 0;
            if (int.TryParse(str, out result) == false) {
                return def;
            } else {
                return result;
            }

        }

        /// <summary>
        /// Convert to long(default 0)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static long ToLong(this string str) {
            return ToLong(str, 0);
        }

        /// <summary>
        /// Convert to long
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static long ToLong(this string str, long def) {

            // No empty check is made here; long.TryParse already returns false for null and empty
            // text.
            long result = 0;
            if (long.TryParse(str, out result) == false) {
                return def;
            } else {
                return result;
            }

        }

        /// <summary>
        /// Convert to long?
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static long? ToLongNull(this string str) {
            return ToLongNull(str, null);
        }

        /// <summary>
        /// Convert to long?
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static long? ToLongNull(this string str, long? def) {

            long result = 0;
            if (long.TryParse(str, out result) == false) {
                return def;
            } else {
                return result;
            }

        }

        /// <summary>
        /// Convert to IPAddress
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static IPAddress ToIPAddress(this String str) {

            // Null and empty text return null here, not an exception.
            if (str.IsEmpty()) return null;

            IPAddress result = null;
            if (IPAddress.TryParse(str, out result) == false) {
                return null;
            } else {
                return result;
            }

        }

        /// <summary>
        /// Convert to PhysicalAddress
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static PhysicalAddress ToPhysicalAddress(this String str) {

            if (str.IsEmpty()) return null;

            try {

                // PhysicalAddress.Parse accepts only upper-case hex separated by hyphens or
                // unseparated, so "aa:bb:cc:dd:ee:ff" becomes "AA-BB-CC-DD-EE-FF" before parsing.
                string mac = str.ToUpper().Replace(":", "-");
                return PhysicalAddress.Parse(mac);

            } catch (Exception) {

                // Any malformed MAC text returns null instead of throwing.
                return null;
            }


        }

        #endregion

        #region Extention : For type string

        /// <summary>
        /// return true if type String s empty.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsEmpty(this string str) {

            return String.IsNullOrEmpty(str);

        }
        /// <summary>
        /// return true if type String s has a value.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNotEmpty(this string str) {

            return !IsEmpty(str);

        }
        /// <summary>
        /// return bool if type String can convert to a int.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsInt(this string str) {

            int result = 0;
            return int.TryParse(str, out result);

        }
        /// <summary>
        /// return bool if type String cannot convert to a int.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNotInt(this string str) {

            int result = 0;
            return (int.TryParse(str, out result) == false);

        }
        /// <summary>
        /// return bool if type String cannot convert to a int or is negative.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNotPositiveInt(this string str) {

            int result = 0;
            // Zero counts as positive here: "0" returns false, and only negative or unparsable
            // text returns true.
            return ((int.TryParse(str, out result) == false) || result < 0);

        }
        /// <summary>
        /// return bool if type String can convert to a long.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsLong(this string str) {

            long result = 0;
            return long.TryParse(str, out result);

        }
        /// <summary>
        /// return bool if type String cannot convert to a long.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNotLong(this string str) {

            long result = 0;
            return (long.TryParse(str, out result) == false);

        }
        /// <summary>
        /// 文字列をTrimした文字を返す、Null時はString.Empty
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToTrimString(this string str) {

            // Null is turned into an empty string so Trim never throws; the result is never null.
            if (str == null) str = String.Empty;
            return str.Trim();

        }
        public static bool IsNullOrSpace(this string str) {
            if (str == null) {
                return true;
            }
            // Whitespace-only text counts as empty; a null string is treated the same way.
            return str.Trim() == String.Empty;
        }
        public static bool IsNullOrSpace(this byte[] bytes) {
            if (bytes == null) {
                return true;
            }
            string value = Encoding.ASCII.GetString(bytes);

            // String.Trim does not remove '\0', so a zero-filled buffer is only reported as empty
            // by the second check after trailing NULs are removed.
            return (value.Trim() == String.Empty
                    || value.TrimEnd(new char[]{'\0'}) == String.Empty);
        }
        public static string Trim(this byte[] bytes) {
            // Only whitespace is removed; embedded or trailing '\0' characters from fixed-size
            // buffers remain.
            string value = Encoding.ASCII.GetString(bytes);
            return value.Trim();
        }
        public static string TrimEnd(this byte[] bytes) {
            string value = Encoding.ASCII.GetString(bytes);
            // NUL padding is removed first and whitespace afterwards, so "AB \0\0" becomes "AB".
            return value.TrimEnd(new char[]{'\0'}).Trim();
        }
        public static bool IsNullOrEmpty(this string str) {
            return String.IsNullOrEmpty(str);
        }

        public static bool IsNullOrEmpty(this byte[] bytes) {
            // This is true only for null or a zero-length array; a buffer of NUL bytes decodes to a
            // non-empty string.
            return bytes == null || String.IsNullOrEmpty(Encoding.ASCII.GetString(bytes));
        }

        public static bool IsRegexMatch(this string str, string pattern) {
            // A new Regex is built on every call, so an invalid pattern throws here each time.
            return new Regex(pattern).IsMatch(str);
        }
        #endregion

        public static string DefaultDateTimeFormat { get { return "yyyy/MM/dd HH:mm:ss"; } }
        public static object ToObject(this string str, Type type) {
            return ToObject(str, type, DefaultDateTimeFormat);
        }
        /// <summary>
        /// Converts text to the requested type, using the lenient parsers for the listed primitive
        /// and nullable types so bad input becomes 0, false or null.
        /// </summary>
        public static object ToObject(this string str, Type type, string DateTimeFormat) {

            if (type == typeof(bool)) {

                return str.ToBool();

            } else if (type == typeof(bool?)) {

                return str.ToBoolNull();

            } else if (type == typeof(int)) {

                return str.ToInt();

            } else if (type == typeof(int?)) {

                return str.ToIntNull();

            } else if (type == typeof(DateTime)) {

                // Dates are parsed with the given format, default "yyyy/MM/dd HH:mm:ss"; for
                // example "2020/01/31 13:05:00".
                return DateTimeUtil.ToDatetime(str, default(DateTime), DateTimeFormat);

            } else if (type == typeof(DateTime?)) {

                return DateTimeUtil.ToDatetimeNull(str, null, DateTimeFormat);

            } else if (type == typeof(byte)) {

                return str.ToByte();

            } else if (type == typeof(byte?)) {

                return str.ToByteNull();

            } else if (type == typeof(short)) {

                return str.ToShort();

            } else if (type == typeof(short?)) {

                return str.ToShortNull();

            } else if (type == typeof(long)) {

                return str.ToLong();

            } else if (type == typeof(long?)) {

                return str.ToLongNull();

            }

            // Any other type goes through Convert.ChangeType, which throws on bad input, unlike
            // the branches above.
            return Convert.ChangeType(str, type);

        }
        #region Extention : Replace and kana
        /// <summary>
        /// 渡された文字列の指定された位置から、指定の文字に置換して返す
        /// </summary>
        /// <param name="val">置換元文字列</param>
        /// <param name="index">開始位置</param>
        /// <param name="setValue">置換する文字列</param>
        /// <returns>置換後文字列</returns>
        public static string ReplaceByIndex(this String val, int index, string setValue) {
            // 置換対象文字列から指定された桁の文字列を除外
            val = val.Remove(index, 1);
            // 除外した桁に定義済みの文字列を挿入
            val = val.Insert(index, setValue);
            // 返却
            return val;
        }
        /// <summary>
        /// 変換前文字列を全角カナに変換し、前ゼロパディング
        /// </summary>
        /// <param name="src">変換対象文字列</param>
        /// <returns>変換後文字列</returns>
        public static string ConvertKana(this String src){
            // 全角カナ＋パディング
            return Kana.ToPadding(Kana.ToZenkakuKana(src));
        }

        #region Kana conversion
        /// <summary>
        /// 渡された文字列のうち、ひらがな or カタカナのみをカタカナに変換して返す
        /// </summary>
        /// <param name="s">変換対象文字列</param>
        /// <returns>変換後文字列</returns>
        public static string ToKatakana(this String s) {
            // Only kana characters are converted; all other characters pass through unchanged.
            return Kana.ToKatakana(s);
        }
        /// <summary>
        /// 渡された文字列のうち、ひらがな or カタカナのみをひらがなに変換して返す
        /// </summary>
        /// <param name="s">変換対象文字列</param>
        /// <returns>変換後文字列</returns>
        public static string ToHiragana(this String s) {
            return Kana.ToHiragana(s);
        }
        #endregion

        #endregion
    }
}
