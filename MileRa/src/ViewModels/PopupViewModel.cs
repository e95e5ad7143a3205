


namespace MileRa.ViewModels
{
    /// <summary>
    /// 出力 ( Model ) に対する入力 ( View ) を取り扱い、
    /// 入力 ( View ) の変更と、出力 ( Model ) の変更通知を取り扱うクラスです。
    /// </summary>
    public class PopupViewModel : ViewModelBase
    {
        public enum Level {
            ERROR,
            WARN,
            INFO
        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">親コンテキスト</param>
        /// <param name="level">レベル</param>
        /// <param name="msg">メッセージ</param>
        public PopupViewModel(Context context, Level level, string msg)
        {
            // The level selects which resource set, and so which look, the popup uses; the message
            // is written into that set afterwards.
            this.context = context;
            resource = R.get(this, level);
            resource.Body.Msg = msg;

            Initialize();
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Does nothing without a context. Close is likewise guarded and pairs with ShowMessage
        /// through CloseMessage.
        /// </summary>
        public void Open()
        {
            if(context == null) return;
            context.ShowMessage(this);
        }

        public override void Close()
        {
            if (context == null) return;
            context.CloseMessage();
        }
    }
}
