/*
 * Lists the routers found by a Wi-Fi search, five to a page, and lets the user pick one.
 * Initialize clears context.router and shows an empty null-padded page. Through Do it queues an
 * empty action whose follow-up opens the progress dialog, then SearchRouter with
 * SearchRouterFinish as its follow-up. SearchRouterFinish closes dlg, so it relies on
 * OpenProgressDialog having run first. After the search there are three outcomes: an error sends
 * the user back to Splash, no routers skips ahead with Next, and otherwise the first page is
 * shown. BtnScroll cycles pages, and BtnRouter or BtnMode store the chosen router in
 * context.router.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Livet.Commands;

using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels.Constants;

namespace MileRa.ViewModels.Top
{
    public class SelectRouterViewModel : ViewModelBase
    {
        /// <summary>
        /// Matches the five bound properties Router1 to Router5.
        /// </summary>
        private const int PAGE_SIZE = 5;

        private ProgressViewModel dlg;
        /// <summary>
        /// Starts at 0, meaning no page shown yet. The first setRouter with routers moves it to 1.
        /// </summary>
        private int page = 0;

        public SelectRouterViewModel(Context context)
        {
            this.context = context;
            this.resource = R.get(this);

            Initialize();
        }

        public void Initialize()
        {
            //ルーターをクリアまでここに記述
            context.router = null;
            // routers is still empty here, so only the padded empty page is built and page stays
            // 0.
            setRouter();

            Do(() =>
            {
            }, OpenProgressDialog);

            Do(SearchRouter, SearchRouterFinish);
        }

        private void OpenProgressDialog()
        {
            this.dlg = new ProgressViewModel(this.context, "ルーター検索中");
            this.dlg.Open();
        }

        private List<Router> routers = new List<Router>();
        private string error = "";
        private void SearchRouter()
        {
            XLog.d("SearchRouter");
            try
            {
                List<Router> found = context.wifi.searchRouter();
                foreach (Router router in found)
                {
                    // Skips duplicates, as judged by Router's equality, and any router whose
                    // wpsstatus is true.
                    if (!routers.Contains(router) && !(router.wpsstatus))
                    {
                        routers.Add(router);
                    }
                }
            }
            catch
            {
                // Any exception is swallowed. Only the fact that error is non-empty is used later;
                // the popup shows ERROR_NETWORK, not this text.
                error = Message.ERROR;
            }
        }

        private void SearchRouterFinish()
        {
            this.dlg.Close();
            if (!StringUtil.IsEmpty(error))
            {
                PopupViewModel popup = new PopupViewModel(this.context, PopupViewModel.Level.ERROR, Message.ERROR_NETWORK);
                popup.Open();
                // After the popup, navigation returns to the splash screen.
                context.next(PageType.Splash);
            }
            else if (routers.IsEmpty())
            {
                Next();//なかったら次ページへ
            }
            else
            {
                setRouter();
            }
        }

        private void setRouter()
        {
            if (routers.IsEmpty())
            {
                displaying_router = new List<Router>();
                paddingRouter();
            }
            else
            {
                // Wraps back to 1 once the current page reaches the end. With 7 routers, page goes
                // 0 → 1 (0 < 7), 1 → 2 (5 < 7), and 2 → 1 (10 < 7 is false).
                page = (page * PAGE_SIZE < routers.Count) ? page + 1 : 1;
                displaying_router = routers.Page(page, PAGE_SIZE).ToList();
                paddingRouter();
                for (int idx = 1; idx <= PAGE_SIZE; idx++)
                {
                    // Property names are built from "Router" + idx, so they must stay in step with
                    // Router1 to Router5. The empty branch above raises no notifications.
                    this.RaisePropertyChanged("Router" + idx);
                }
            }
        }

        private void paddingRouter()
        {
            // Fills with null up to PAGE_SIZE so Router1 to Router5 can always index 0 to 4. A
            // null slot becomes a hidden RouterValue.
            for (int i = displaying_router.Count; i < PAGE_SIZE; i++)
            {
                displaying_router.Add(null);
            }
        }


        private ViewModelCommand _BtnScrollCommand;

        public ViewModelCommand BtnScrollCommand
        {
            get
            {
                if (_BtnScrollCommand == null)
                    _BtnScrollCommand = new ViewModelCommand(BtnScroll);
                return _BtnScrollCommand;
            }
        }

        public void BtnScroll()
        {
            // Each press shows the next page and wraps to the first after the last.
            setRouter();
        }

        /* ルーター選択 */
        public RouterValue Router1 { get { return new RouterValue(displaying_router[0]); } }
        public RouterValue Router2 { get { return new RouterValue(displaying_router[1]); } }
        public RouterValue Router3 { get { return new RouterValue(displaying_router[2]); } }
        public RouterValue Router4 { get { return new RouterValue(displaying_router[3]); } }
        public RouterValue Router5 { get { return new RouterValue(displaying_router[4]); } }

        public class RouterValue
        {
            public string hidden { get; set; }
            public string Name { get; set; }
            public string Ip { get; set; }
            public string Mac { get; set; }
            public Router router { get; set; }

            /// <summary>
            /// For a null router only hidden is set, to "Hidden"; every other property stays null.
            /// Otherwise hidden is "Visible" and missing fields show as empty text.
            /// </summary>
            public RouterValue(Router r)
            {
                if (r == null)
                {
                    hidden = "Hidden";
                    return;
                }
                hidden = "Visible";
                Name = (r.type != null) ? r.type : "";
                Ip = (r.ip != null) ? "IPアドレス:" + r.ip.ToString() : "";
                Mac = (r.mac != null) ? "MACアドレス:" + r.mac : "";
                router = r;
            }
        }

        //ルーターボタンコマンド
        #region BtnRouterCommand
        private ListenerCommand<string> _BtnRouterCommand;

        public ListenerCommand<string> BtnRouterCommand
        {
            get
            {
                if (_BtnRouterCommand == null)
                    _BtnRouterCommand = new ListenerCommand<string>(BtnRouter);
                return _BtnRouterCommand;
            }
        }

        static System.Action dr;

        public void BtnRouter(string idx)
        {
            // The string from the view is a 0-based slot index, so "0" to "4" correspond to
            // Router1 to Router5.
            int index = StringUtil.ToInt(idx);
            context.router = displaying_router[index];
            Next();
        }
        #endregion


        private ListenerCommand<string> _BtnModeCommand;

        public ListenerCommand<string> BtnModeCommand
        {
            get
            {
                if (_BtnModeCommand == null)
                    _BtnModeCommand = new ListenerCommand<string>(BtnMode);
                return _BtnModeCommand;
            }
        }

        public void BtnMode(string parameter)
        {
            int index = StringUtil.ToInt(parameter);
            // Same selection as BtnRouter, but it navigates to the router-mode page instead of
            // calling Next.
            context.router = displaying_router[index];
            context.next(PageType.Classic_SelectRouterMode);
        }

        /// <summary>
        /// After each setRouter it holds at least PAGE_SIZE entries, with nulls as padding.
        /// </summary>
        private List<Router> displaying_router;
    }
}
