using System;
using System.Collections.Generic;
using System.Linq;

namespace MileRa.Utility
{
    public static class CollectionUtil
    {
        /// <summary>
        /// null も空として扱う。
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> list)
        {
            return list == null || !list.Any();
        }

        public static void Each<T>(this IEnumerable<T> list, Action<T> action)
        {
            foreach (var a in list)
            {
                action(a);
            }
        }

        /// <summary>
        /// page は 1 から数える。例: 7 件を 5 件ずつに分けた 2 ページ目は 2 件。
        /// </summary>
        public static IEnumerable<T> Page<T>(this IEnumerable<T> list, int page, int pageSize)
        {
            return list.Skip((page - 1) * pageSize).Take(pageSize);
        }
    }
}
