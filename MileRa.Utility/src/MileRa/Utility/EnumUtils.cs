using System;

namespace MileRa.Utility
{
    public static class EnumUtils
    {
        /// <summary>
        /// 大文字小文字を区別せずに列挙値へ変換する。変換できなければ def を返す。
        /// </summary>
        public static T ParseEnum<T>(string value, T def) where T : struct
        {
            T result;
            return Enum.TryParse<T>(value, true, out result) ? result : def;
        }
    }
}
