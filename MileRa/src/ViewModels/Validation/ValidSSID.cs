/*
 * Checks SSID and Wi-Fi password input and turns each result into a Japanese message. The check
 * methods return an error enum, and the Get…Msg wrappers convert it to text, which is null when
 * the input is valid. Both fields accept only ASCII letters, digits, '-' and '_'. Password length
 * rules depend on the encryption type: WPA types take 8–63 characters or 64 hex digits, and WEP
 * takes 5 or 13 characters or 10 or 26 hex digits.
 */
using static MileRa.Apis.ApiValues;

using MileRa.Utility;

using System.Windows;
using System.Text.RegularExpressions;

namespace MileRa.ViewModels.Validation
{
    class ValidSSID
    {
        public enum SSIDError {
            NO_ERROR,
            NULL,
            INVALID_CHAR,
            INVALID_LEN,
        }
        
        public enum PassError {
            NO_ERROR,
            NULL,
            INVALID_CHAR,
            INVALID_LEN,
            INVALID_HEX,
        }

        public const int SSID_MAX = 32;
        /// <summary>
        /// Also the WEP hex key length (26) and the upper bound for QR-link passwords.
        /// </summary>
        public const int PASS_MAX = 26;
        /// <summary>
        /// The '+' needs at least one character, so an empty string never matches.
        /// </summary>
        public const string INPUT_EABLE = "^[a-zA-Z0-9_-]+$";         	//半角英数、「-」「_」

        /// <summary>
        /// Same as checkSSID except that an empty value counts as valid.
        /// </summary>
        public static SSIDError checkSSIDBlankAble(string value)
        {
            if (StringUtil.IsNullOrEmpty(value))
                return SSIDError.NO_ERROR;

            return checkSSIDChar(value);
        }

        /// <summary>
        /// The character set is checked before length, so a 40-character SSID with a space reports
        /// INVALID_CHAR; a null value makes Regex.Match throw, so callers check null first.
        /// </summary>
        public static SSIDError checkSSIDChar(string value)
        {
            if (!Regex.Match(value, INPUT_EABLE).Success)
            {
                return SSIDError.INVALID_CHAR;
            }
            if (value.Length > SSID_MAX)
            {
                return SSIDError.INVALID_LEN;
            }

            return SSIDError.NO_ERROR;
        }

        public static SSIDError checkSSID(string value)
        {
            if (StringUtil.IsNullOrEmpty(value))
                return SSIDError.NULL;

            return checkSSIDChar(value);
        }

        public static string SSIDErrMsg(SSIDError err)
        {
            switch (err)
            {
                case SSIDError.NO_ERROR:
                    return null;
                case SSIDError.NULL:
                    return "SSIDが入力されていません。";
                case SSIDError.INVALID_CHAR:
                    return "SSIDに使用できる文字は半角英数、「-」「_」のみです。";
                case SSIDError.INVALID_LEN:
                    return "SSIDは" + SSID_MAX + "文字以上入力できません。";
            }

            return "未知のエラー…";
        }

        /// <summary>
        /// With no encryption only an empty password is valid, and anything else is INVALID_LEN.
        /// With encryption an empty value is NULL. Otherwise the character set is checked, and then
        /// the type-specific length rule.
        /// </summary>
        public static PassError checkPass(string value, EncryptionType enc)
        {
            if (EncryptionType.None == enc)
            {
                if (StringUtil.IsNullOrEmpty(value))
                    return PassError.NO_ERROR;
                else
                    return PassError.INVALID_LEN;
            }
            else
            {
                if (!(EncryptionType.None == enc) && StringUtil.IsNullOrEmpty(value))
                    return PassError.NULL;
            }
            if (!Regex.Match(value, INPUT_EABLE).Success)
            {
                return PassError.INVALID_CHAR;
            }

            switch (enc)
            {
                case EncryptionType.WPA2_AES:
                case EncryptionType.WPA_TKIP:
                case EncryptionType.MIXED:
                    // For WPA types, 64 characters must all be hex digits; any other length must
                    // fall in 8–63, so 7 or 65 characters give INVALID_LEN.
                    if (value.Length == 64)
                    {
                        if (!isHex(value))
                            return PassError.INVALID_HEX;
                    }
                    else
                    {
                        if (value.Length < 8 || value.Length > 63)
                            return PassError.INVALID_LEN;
                    }
                    break;
                case EncryptionType.WEP:
                    // WEP: 10 or 26 characters must be hex, and 5 or 13 characters take any
                    // allowed character; a length such as 12 gives INVALID_LEN.
                    switch (value.Length)
                    {
                        case 10:
                        case PASS_MAX:
                            if (!isHex(value))
                                return PassError.INVALID_HEX;
                            break;
                        case 5:
                        case 13:
                            break;
                        default:
                            return PassError.INVALID_LEN;
                    }
                    break;
                case EncryptionType.None:
                    break;
                // Any other encryption type is reported as INVALID_CHAR.
                default:
                    return PassError.INVALID_CHAR;
            }

            return PassError.NO_ERROR;
        }
        /// <summary>
        /// Requires at least one character, and only 0–9, a–f and A–F.
        /// </summary>
        private static bool isHex(string value)
        {
            return Regex.Match(value, "^[a-fA-F0-9]+$").Success;
        }

        /// <summary>
        /// The length and hex messages depend on the encryption type, so pass the same type that
        /// was used for the check.
        /// </summary>
        public static string PassErrMsg(PassError err, EncryptionType enc)
        {
            switch (err)
            {
                case PassError.NO_ERROR:
                    return null;
                case PassError.NULL:
                    return "認証方式が「なし」以外の場合、入力必須です。";
                case PassError.INVALID_CHAR:
                    return "パスワードに使用できる文字は半角英数、「-」「_」のみです。";
                case PassError.INVALID_LEN:
                    if (enc == EncryptionType.WEP)
                        return "5文字か13文字のASCIIコードもしくは10文字か26文字のHEXで入力してください。";
                    else if(enc == EncryptionType.None)
                        return "パスワードは不要です。";
                    else
                        return "8文字以上64文字以内で入力してください。";
                case PassError.INVALID_HEX:
                    if (enc == EncryptionType.WEP)
                        return "10文字か26文字の場合、HEXで入力してください。";
                    else
                        return "64文字の場合、HEXで入力してください。";     
            }

            return "未知のエラー…";
        }

        public static string GetSSIDErrorMsg(string value)
        {
            return SSIDErrMsg(checkSSID(value));
        }
        public static string GetSSIDBlankAbleErrorMsg(string value)
        {
            return SSIDErrMsg(checkSSIDBlankAble(value));
        }
        public static string GetPasswdErrMsg(string value, EncryptionType enc)
        {
            return PassErrMsg(checkPass(value, enc), enc);
        }
        /// <summary>
        /// Same as the EncryptionType overload after EncryptionTypeHelper.parse turns the name into
        /// a type.
        /// </summary>
        public static string GetPasswdErrMsg(string value, string encryptionName)
        {
            EncryptionType enc = EncryptionTypeHelper.parse(encryptionName);
            return PassErrMsg(checkPass(value, enc), enc);
        }

        /// <summary>
        /// Checks a password with no encryption type: allowed characters and a length of 5–26, with
        /// no hex check; a null value throws in Regex.Match.
        /// </summary>
        public static PassError checkPassForQRLink(string value)
        {
            if (!Regex.Match(value, INPUT_EABLE).Success)
            {
                return PassError.INVALID_CHAR;
            }

            if (value.Length < 5 || value.Length > PASS_MAX)
            {
                return PassError.INVALID_LEN;
            }
            return PassError.NO_ERROR;
        }
    }
}
