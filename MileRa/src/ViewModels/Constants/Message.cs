/*
 * Holds the Japanese user-facing strings that view models show in progress dialogs and popups. All
 * are const, so the concatenated ones are joined at compile time. Most of the SSID check messages
 * end in "\r\n", so several can be appended into one multi-line text.
 */
namespace MileRa.ViewModels.Constants
{
    static class Message
    {
        /// <summary>
        /// Progress text shown while router information is read.
        /// </summary>
        public const string GET_WAN_INFO = "ルーター情報取得中";
        //Top ルーター検索中表示
        public const string OPEN_AP_INFO = "アクセスポイント探索中";
        //エラー メッセージ有効なネットワークがありません。
        public const string ERROR_NETWORK = "有効なネットワークがありません。";
        //エラー メッセージルーターに接続できません
        public const string ERROR_ROUTER = "ルーターに接続できません。";
        //エラー メッセージ エラーが発生しました。
        public const string ERROR = "エラーが発生しました。";

        /// <summary>
        /// Error messages for failed reads of router or SSID information.
        /// </summary>
        public const string ERROR_CANNOT_GET_WAN_INFO = "ルーターの情報取得に失敗しました。";
        
        public const string ERROR_CANNOT_GET_SSID = "SSIDの情報を取得できませんでした。";
        
        /// <summary>
        /// The 2.4 GHz and 5 GHz versions differ only in the band named in the first sentence, so a
        /// change to the rules text must be made in both.
        /// </summary>
        public const string INVALID_2G_SSID_FOR_QR_LINK = "メイン(2.4GHz)のSSIDとパスワードがQRLinkに対応していません。\r\n" +
            "スカイリンクセットアップでSSIDを再度設定してください。\r\n" +
            "(SSID、パスワードに設定できる文字は、半角英数と[-]と[_]のみです。" +
            "SSIDは32桁まで、パスワードは5桁以上、26桁以内で設定してください。)\r\n";
        
        public const string HAS_NOT_PASS_MAIN_2G_SSID =
            "メイン(2.4GHz)のSSIDには、パスワードが設定されていません。\r\n";
        
        public const string HAS_NOT_MAIN_2G_SSID =
            "メイン(2.4GHz)のSSIDが設定されていません。\r\n";

        public const string INVALID_5G_SSID_FOR_QR_LINK = "メイン(5GHz)のSSIDとパスワードがQRLinkに対応していません。\r\n" +
            "スカイリンクセットアップでSSIDを再度設定してください。\r\n" +
            "(SSID、パスワードに設定できる文字は、半角英数と[-]と[_]のみです。" +
            "SSIDは32桁まで、パスワードは5桁以上、26桁以内で設定してください。)\r\n";
        
        public const string HAS_NOT_PASS_MAIN_5G_SSID =
            "メイン(5GHz)のSSIDには、パスワードが設定されていません。\r\n";
        
        public const string HAS_NOT_MAIN_5G_SSID =
            "メイン(5GHz)のSSIDが設定されていません。\r\n";

        /// <summary>
        /// Reports that both bands use one SSID.
        /// </summary>
        public const string SAME_SSID = "2.4GHzと5GHzのSSIDが同じです。\r\n";
    }
}
