/*
 * Shows a caller-supplied filter list as radio slots and writes the chosen filter back into
 * context.deviceInfo_edit. Initialize marks the slot at the position of the device's current
 * filter id. listBtn moves that single mark as the user clicks. RightButton reads the marked
 * index, stores that list entry and closes the dialog through the context. Slot indices and list
 * positions share one numbering, which is bounded by the six-entry radio array.
 */
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using Livet.Commands;
using System.Collections.Generic;
using MileRa.ViewModels.Validation;

namespace MileRa.ViewModels.KidsTimer2
{
    /// <summary>
    /// Dialog that picks the content filter for context.deviceInfo_edit from six radio slots.
    /// </summary>
    public class FilterViewModel : ViewModelBase
    {
        private Router router;
        /// <summary>
        /// Index i stands for filterlist[i], and Initialize and listBtn each leave exactly one
        /// entry true.
        /// </summary>
        private bool[] _radio = new bool[6];
        private List<Filter> filterlist;

        public FilterViewModel(Context context, List<Filter> filterlist)
        {
            this.context = context;
            resource = R.get(this);

            router = context.router;
            this.filterlist = filterlist;

            Initialize();
        }

        public void Initialize()
        {
            list = filterlist;

            // The radio slot is the filter's position in filterlist, which RightButton reads back.
            int filterId = context.deviceInfo_edit.recommend.filter.id;
            int position = list.FindIndex(a =>
                {
                    return a.id == filterId;
                });

            // FindIndex gives -1 when no entry has filterId, and indexing radio with -1 throws
            // IndexOutOfRangeException.
            radio[position] = true;
            RaisePropertyChanged("radio");
        }

        public void Open()
        {
            // Without a context there is nowhere to show the dialog, so Open and Close do nothing.
            if (context == null) return;
            context.ShowDialog(this, DialogType.MIDDLE);
        }

        public override void Close()
        {
            if (context == null) return;
            context.CloseDialog();
        }


        List<Filter> _list;
        public List<Filter> list
        {
            get { return _list; }
            set
            {
                // This compares references, so assigning the same list again raises no change.
                if (_list == value) return;
                _list = value;
                RaisePropertyChanged("list");
            }
        }

        ListenerCommand<string> _listBtnCommand;
        public ListenerCommand<string> listBtnCommand
        {
            get
            {
                if (_listBtnCommand == null)
                    _listBtnCommand = new ListenerCommand<string>(listBtn);
                return _listBtnCommand;
            }
        }
        public void listBtn(string parameter)
        {
            // The other slots are cleared, so getSelected finds the chosen one.
            System.Array.Clear(radio, 0, radio.Length);
            // The parameter is the slot index as text, and it must fall within 0 to 5 for this
            // array.
            radio[parameter.ToInt()] = true;
            RaisePropertyChanged("radio");
        }

        public override void RightButton()
        {
            int num_radio = getSelected();
            // Whichever filter is picked is also switched on.
            context.deviceInfo_edit.recommend.filter = filterlist[num_radio];
            context.deviceInfo_edit.recommend.filter.enabled = true;
            Close();
        }

        private int getSelected()
        {
            for (int i = 0; i < radio.Length; i++)
            {
                if (radio[i]) return i;
            }
            // If no slot is set, the first filter is chosen.
            return 0;
        }

        public bool[] radio
        {
            get { return _radio; }
            set
            {
                if (_radio == value) return;
                _radio = value;
                RaisePropertyChanged("radio");
            }
        }
    }
}
