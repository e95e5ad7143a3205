/*
 * Static checks for setup form input. Each returns a user-facing error message, built by appending
 * fixed text to a field title, or null when the value passes. Checks run in a fixed order and stop
 * at the first failure, so only one message is reported at a time.
 */
using System.Text.RegularExpressions;
using System.Linq;
using System;
using System.Windows.Controls;
using MileRa.Utility;

namespace MileRa.ViewModels.Validation
{
    class Validations
    {
        private const string msgNull = "は入力必須です。";
        private const string msgInvalidFormat = "の入力形式が不正です。";
        private const string msgInvalidPPPoECharPosi = "の先頭または末尾では@は使用できません。";

        /// <summary>
        /// Allowed PPPoE characters; the trailing '-' in the class is a literal hyphen, not a
        /// range.
        /// </summary>
        private const string validCharsPPPoE = @"^[a-zA-Z0-9 ._@$;:*#%/+!=-]+$";
        private const string msgErrorPPPoE = "に使用可能な文字は、半角英数と[ ][.][_][@][;][:][*][#][%][$][/][-][+][!][=]のみです。";

        public static String checkUserAndPass(String value, String title)
        {
            if (StringUtil.IsNullOrEmpty(value))
            {
                return title + msgNull;
            }

            // Empty input has already returned, so this requires one or more letters, digits, '-'
            // or '_'; length is checked only after the characters pass.
            if (!Regex.Match(value, "^[a-zA-Z0-9_-]+$").Success)
            {
                return title + "に使用できる文字は半角英数、「-」「_」のみです。";
            }

            if (value.Length > 30)
            {
                return title + "は30文字以内で入力してください。";
            }

            return null;
        }

        public static String checkLicenseKey(String value)
        {
            if (StringUtil.IsNullOrEmpty(value))
            {
                return "ライセンスキーは入力必須です。";
            }
            else if (value.Length != 12)
            {
                return "ライセンスキーは12桁で入力してください。";
            }
            else if (!Regex.Match(value, "EL+[135]+[a-zA-Z0-9]{9}").Success)
            {
                return "ライセンスキーは半角英数字で入力してください。(ELから始まる12文字)";
            }
            return null;
        }

        private static bool validatePPPoEInput(String value)
        {
            Regex chkChars = new Regex(validCharsPPPoE);
            if (!chkChars.Match(value).Success)
            {
                return false;
            }
            return true;
        }

        public static String checkPPPoEUser(String value)
        {
            String title = "ユーザー名";

            if (StringUtil.IsNullOrEmpty(value))
            {
                return title + msgNull;
            }
            else if (value.EndsWith("@") || value.StartsWith("@"))
            {
                return title + msgInvalidPPPoECharPosi;
            }
            else if (!validatePPPoEInput(value))
            {
                return title + msgErrorPPPoE;
            }

            return null;
        }
        
        private static int CountChar(String s)
        {
            return s.Length - s.Replace("@", "").Length;
        }

        public static String checkPPPoEPassword(String value)
        {
            String title = "パスワード";

            if (StringUtil.IsNullOrEmpty(value))
            {
                return title + msgNull;
            }
            else if (!validatePPPoEInput(value))
            {
                return title + msgErrorPPPoE;
            }

            return null;
        }

        public static String checkWeek(Boolean[] value)
        {
            // An empty array also fails, since All returns true when there are no elements.
            if (value.All(a => a == false))
            {
                return "必ず１つは選択してください。";
            }
            return null;
        }
    }
}
