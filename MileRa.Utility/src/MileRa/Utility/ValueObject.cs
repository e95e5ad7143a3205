using System;
using System.Collections.Generic;
using System.Linq;

namespace MileRa.Utility
{
    /// <summary>
    /// 値オブジェクトの基底クラス。Reflect() が返す値を順に比べて等価性を決める。
    /// Each element is compared with object.Equals, so a list inside Reflect() is compared by
    /// reference unless its elements are listed one by one.
    /// </summary>
    public abstract class ValueObject<T> where T : ValueObject<T>
    {
        protected abstract IEnumerable<Object> Reflect();

        public override bool Equals(object obj)
        {
            var other = obj as T;
            if (other == null) return false;
            return Reflect().SequenceEqual(other.Reflect());
        }

        public override int GetHashCode()
        {
            return Reflect().Aggregate(17, (hash, a) => hash * 31 + (a == null ? 0 : a.GetHashCode()));
        }

        public override string ToString()
        {
            return typeof(T).Name + "{" + string.Join(",", Reflect()) + "}";
        }
    }
}
