using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace MileRa.Utility
{
    /// <summary>
    /// かなの変換 (StringUtil から使う)。
    /// </summary>
    public static class Kana
    {
        const int PADDING_LENGTH = 10;

        /// <summary>
        /// 前ゼロ (全角) で PADDING_LENGTH 桁にそろえる。
        /// </summary>
        public static string ToPadding(string s)
        {
            return (s ?? "").PadLeft(PADDING_LENGTH, '０');
        }

        /// <summary>
        /// 半角カナを全角カナにする (濁点・半濁点は 1 文字にまとめる)。ほかの文字はそのまま。
        /// </summary>
        public static string ToZenkakuKana(string s)
        {
            return s == null ? null : Regex.Replace(s, "[\uFF61-\uFF9F]+", m => m.Value.Normalize(NormalizationForm.FormKC));
        }

        /// <summary>
        /// ひらがなをカタカナにする。
        /// </summary>
        public static string ToKatakana(string s)
        {
            return s == null ? null : new string(s.Select(c => c >= '\u3041' && c <= '\u3096' ? (char)(c + 0x60) : c).ToArray());
        }

        /// <summary>
        /// カタカナをひらがなにする。
        /// </summary>
        public static string ToHiragana(string s)
        {
            return s == null ? null : new string(s.Select(c => c >= '\u30A1' && c <= '\u30F6' ? (char)(c - 0x60) : c).ToArray());
        }
    }
}
