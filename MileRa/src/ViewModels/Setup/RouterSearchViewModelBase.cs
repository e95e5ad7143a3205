/*
 * Shared completion logic for pages that search for a router. When the search finishes, the timer
 * stops. An error text opens an error popup and sends the app back to Splash. Otherwise the search
 * result goes to RouterFound. A null router there also ends in a popup and Splash, while a real
 * router is stored in the session before Next is called.
 */
using MileRa.Apis;
using MileRa.Utility;
using static MileRa.Apis.ApiValues;

using System.Windows;
using System.Net.NetworkInformation;

namespace MileRa.ViewModels.Setup
{
    public class RouterSearchViewModelBase : RouterSearchBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">親コンテキスト</param>

        public RouterSearchViewModelBase(Context context) : base(context)
        {}

        public override void RouterSearchFinished()
        {
            XLog.d("RouterSearchCompleteFunc");

            TimerStop();

            if (StringUtil.IsEmpty(error))
            {
                RouterFound(setupRouter);
            }
            else
            {
                PopupViewModel vm = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                vm.Open();
                context.next(PageType.Splash);
            }
        }

        public virtual void RouterFound(Router router)
        {
            if (router == null)
            {
                PopupViewModel vm = new PopupViewModel(context, PopupViewModel.Level.ERROR, "情報が取得できません。");
                vm.Open();
                context.next(PageType.Splash);
            }
            else
            {
                TimerStop();
                context.session.router = router;
                // Next is virtual, so the page a subclass moves to depends on its override.
                Next();
            }
        }
    }
}
