/*
 * Shows one device's browsing history ten rows at a time. Initialize first fills all ten slots
 * with placeholder rows, then fetches the history for context.deviceInfo through Do. On success,
 * setDisplayList writes one page into the fixed history array in place and notifies the view. A
 * fetch error leads to the splash page, and an empty history shows an info popup and returns to
 * the device info page. The more command moves to the next page and wraps to the first, and link
 * opens only absolute http or https addresses.
 */
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using Livet.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileRa.ViewModels.KidsTimer2
{
    public class HistoryViewModel : ViewModelBase
    {
        /// <summary>
        /// Also fixes the length of the history array, so every page has exactly ten slots for the
        /// view.
        /// </summary>
        private const int PAGE_SIZE = 10;

        private Router router;
        private List<History> historylist;

        /// <summary>
        /// Starts at 0, so the first setDisplayList call moves it to 1; it is never reset, because
        /// the view model is rebuilt on each visit.
        /// </summary>
        private int page;

        private string error;

        public HistoryViewModel(Context context)
        {
            this.context = context;
            resource = R.get(this);

            router = context.router;

            Initialize();
        }

        public void Initialize()
        {
            padding(0);

            Do(getHistory, getHistoryFinish);
        }

        private void getHistory()
        {
            try
            {
                // Needs context.deviceInfo set beforehand, as SelectDevice does; a null value ends
                // in the general catch and its error message.
                historylist = router.api.getHistory(context.deviceInfo.id);

            }
            catch (WiFiCannnotUse e)
            {
                XLog.d("WiFiCannnotUse" + e);
                error = "有効なネットワークがありません。";
            }
            catch (ApiServerCannotConnected e)
            {
                XLog.d("ApiServerCannotConnected" + e);
                error = "ルーターに接続できません。";
            }
            catch (Exception e)
            {
                XLog.d("Exception" + e);
                error = "エラーが発生しました。";
            }

        }

        private void getHistoryFinish()
        {
            if (!StringUtil.IsNullOrEmpty(error))
            {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                popup.Open();

                context.next(PageType.Splash);
                return;
            }

            if (historylist.IsEmpty())
            {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.INFO, "観覧履歴がありません");
                popup.Open();

                context.next(PageType.KidsTimer2_DeviceInfo);
                return;
            }
            setDisplayList();
        }

        private void setDisplayList()
        {
            // Advances and then wraps. With 25 rows: 0 gives 1, 1 gives 2 because 10 < 25, 2 gives
            // 3 because 20 < 25, and 3 gives 1 because 30 < 25 fails.
            page = page * PAGE_SIZE < historylist.Count ? page + 1 : 1;

            List<History> pageRows = historylist.Page(page, PAGE_SIZE).ToList();
            int count = pageRows.Count();
            for (int i = 0; i < count; i++)
            {
                // Writes into the existing array instead of replacing it, so the history setter
                // never fires; the explicit notification below is what refreshes the view.
                history[i] = new HistoryValue(pageRows[i]);
            }

            padding(count);
            RaisePropertyChanged("history");
        }

        /// <summary>
        /// Placeholder rows from start to the end overwrite leftovers when a shorter last page
        /// follows a full one.
        /// </summary>
        private void padding(int start)
        {
            for (int i = start; i < PAGE_SIZE; i++)
            {
                history[i] = new HistoryValue(null);
            }
        }

        HistoryValue[] _history = new HistoryValue[PAGE_SIZE];
        public HistoryValue[] history
        {
            get { return _history; }
            set
            {
                if (_history == value) return;
                _history = value;
                RaisePropertyChanged("history");
            }
        }
        public class HistoryValue
        {
            public string title { get; set; }
            public string time { get; set; }
            public string content { get; set; }
            public string filter { get; set; }
            public string url { get; set; }

            /// <summary>
            /// title and content carry visibility values for the row's parts. A null row hides
            /// both. A row with a url hides the title, and a row with a filter shows the content.
            /// </summary>
            public HistoryValue(History a)
            {
                if (a == null)
                {
                    title = "Hidden";
                    content = "Hidden";
                    return;
                }
                time = a.time != null ? a.time : "";
                if (StringUtil.IsNullOrEmpty(a.filter))
                {
                    content = "Hidden";
                    filter = "";
                }
                else
                {
                    content = "Visible";
                    filter = a.filter;
                }
                if (StringUtil.IsNullOrEmpty(a.url))
                {
                    url = "";
                }
                else
                {
                    title = "Hidden";
                    url = a.url;
                }
            }
        }

        ViewModelCommand _moreCommand;
        public ViewModelCommand moreCommand
        {
            get
            {
                if (_moreCommand == null)
                    _moreCommand = new ViewModelCommand(more);
                return _moreCommand;
            }
        }
        public void more() { setDisplayList(); }

        ListenerCommand<string> _linkCommand;
        public ListenerCommand<string> linkCommand
        {
            get
            {
                if (_linkCommand == null)
                    _linkCommand = new ListenerCommand<string>(link);
                return _linkCommand;
            }
        }
        public void link(string parameter)
        {
            Uri uri;
            // Rejects relative or unparsable text and any scheme other than http or https, such as
            // file, before handing the address to Process.Start.
            if (!Uri.TryCreate(parameter, UriKind.Absolute, out uri)
                || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) return;
            System.Diagnostics.Process.Start(uri.AbsoluteUri);
        }
    }
}
