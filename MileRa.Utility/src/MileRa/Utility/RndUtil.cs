using System;
using System.Linq;

namespace MileRa.Utility
{
    public static class RndUtil
    {
        static readonly Random random = new Random();

        /// <summary>
        /// chars の文字から、長さ minLen 以上 maxLen 以下のランダムな文字列を作る。
        /// </summary>
        public static string GenerateRandomString(string chars, int minLen, int maxLen)
        {
            lock (random)
            {
                int len = random.Next(minLen, maxLen + 1);
                return new string(Enumerable.Range(0, len).Select(i => chars[random.Next(chars.Length)]).ToArray());
            }
        }
    }
}
