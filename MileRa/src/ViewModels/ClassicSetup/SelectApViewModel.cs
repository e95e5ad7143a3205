/*
 * Shows the context's access point list nine SSIDs at a time and adds an extra entry to each page.
 * The chosen SSID goes into the session's temporary station before moving on. The scroll command
 * calls setApList again, which steps forward a page and cycles back to the first page after the
 * last.
 */
using Livet.Commands;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileRa.ViewModels.ClassicSetup
{
    public class SelectApViewModel : ViewModelBase
    {
        /// <summary>
        /// Number of real SSIDs per page; the shown list holds one more because of the appended
        /// entry.
        /// </summary>
        private const int PAGE_SIZE = 9;

        private List<SSID> mApList;

        /// <summary>
        /// Starts at 0, so the first setApList call lands on page 1.
        /// </summary>
        private int page;

        public SelectApViewModel(Context context)
        {
            this.context = context;
            resource = R.get(this);
            Initialize();
        }

        public void Initialize()
        {
            mApList = context.apList;

            setApList();
        }

        private void setApList()
        {
            // With no SSIDs the list is empty, without even the extra entry, and the page number
            // stays unchanged.
            if (mApList.IsEmpty())
            {
                ApList = new List<SSID>();

                return;
            }

            // Each call advances one page and wraps to page 1 once the previous page reached the
            // end. With 20 SSIDs, page goes 0→1, 1→2 (9 < 20), 2→3 (18 < 20), then 3→1 (27 ≥ 20).
            page = page * PAGE_SIZE < mApList.Count ? page + 1 : 1;

            ApList = mApList.Page(page, PAGE_SIZE).ToList();
            // Appended after the page slice, so its index equals the number of SSIDs on the page,
            // for example 9 on a full page.
            ApList.Add(new SSID { category = SSIDCategory.ANOTHER, ssid = "その他" });

            // The setter raised its notification before the extra entry was added, so this second
            // notification lets the view see the list including it.
            RaisePropertyChanged("ApList");
        }
        private List<SSID> _ApList;
        public List<SSID> ApList
        {
            get
            { return _ApList; }
            set
            { 
                if (_ApList == value)
                    return;
                _ApList = value;
                RaisePropertyChanged("ApList");
            }
        }
        #region BtnScrollCommand
        private ViewModelCommand _BtnScrollCommand;

        public ViewModelCommand BtnScrollCommand
        {
            get
            {
                if (_BtnScrollCommand == null)
                {
                    _BtnScrollCommand = new ViewModelCommand(BtnScroll);
                }
                return _BtnScrollCommand;
            }
        }

        public void BtnScroll()
        {
            setApList();
        }

        #endregion

        #region BtnApCommand
        private ListenerCommand<String> _BtnApCommand;

        public ListenerCommand<String> BtnApCommand
        {
            get
            {
                if (_BtnApCommand == null)
                {
                    _BtnApCommand = new ListenerCommand<String>(BtnAp);
                }
                return _BtnApCommand;
            }
        }

        public void BtnAp(String parameter)
        {
            // The parameter is the row index as text; indices at or past the list length are
            // ignored, while the appended entry's index is still accepted.
            if (_ApList.Count() <= parameter.ToInt() )
            {
                return;
            }

            SSID ssid = _ApList[parameter.ToInt()];
            XLog.d("選択したSSID: " + ssid.ssid);

            // An existing temporary station is kept and only its SSID is replaced, so other fields
            // already set on it survive.
            if (context.session.temp.sta == null)
                context.session.temp.sta = new Station{ssid = ssid};
            else
                context.session.temp.sta.ssid = ssid;
            Next();
        }
        #endregion
    }
}
