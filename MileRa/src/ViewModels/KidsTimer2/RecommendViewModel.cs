/*
 * Dialog view model for picking one recommended entry from a list. radio holds one flag per list
 * position, and Initialize pre-selects the entry whose id matches the recommendation being edited.
 * listBtn moves the selection, and RightButton copies the selected entry into
 * context.deviceInfo_edit.recommend before closing. The dialog opens through context.ShowDialog at
 * MIDDLE size.
 */
using System.Collections.Generic;
using Livet.Commands;
using MileRa.ViewModels.Validation;
using MileRa.Apis;
using MileRa.Utility;
using System.Windows;
using System.Windows.Controls;

namespace MileRa.ViewModels.KidsTimer2 {
	public class RecommendViewModel : ViewModelBase {
		private MileRa.Apis.ApiValues.Router router;
		/// <summary>
		/// Kept for RightButton, which indexes it by the selected position. list holds the same
		/// reference for binding.
		/// </summary>
		private List<MileRa.Apis.ApiValues.Recommend> Recommendlist;
		private List<MileRa.Apis.ApiValues.Recommend> _list;
		public List<MileRa.Apis.ApiValues.Recommend> list {
			get { return _list; }
			set { if (_list == value)
					return;
				_list = value;
				RaisePropertyChanged("list");
			}
		}

		private ListenerCommand<string> _listBtnCommand;
		public ListenerCommand<string> listBtnCommand {
			get {
				if (_listBtnCommand == null) {
					_listBtnCommand = new ListenerCommand<string>(listBtn);
				}
				return _listBtnCommand;
			}
		}
		
		public void listBtn(string parameter) {
			// The parameter is a list position, 0 to 5. Only the chosen flag stays set. Setting an
			// element raises no change by itself, so "radio" is raised by name.
			System.Array.Clear(radio, 0, radio.Length);
			radio[StringUtil.ToInt(parameter)] = true;
			RaisePropertyChanged("radio");
		}

		/// <summary>
		/// Fixed at six flags, one per list position 0 to 5.
		/// </summary>
		private bool[] _radio = new bool[6];
		public bool[] radio {
			get { return _radio; }
			set { if (_radio == value)
					return;
				_radio = value;
				RaisePropertyChanged("radio");
			}
		}

		public RecommendViewModel(Context context, List<MileRa.Apis.ApiValues.Recommend> Recommendlist) {
			this.context = context;
			resource = R.get(this);
			this.router = context.router;
			this.Recommendlist = Recommendlist;
			Initialize();
		}
		public void Initialize() {
			this.list = Recommendlist;
			if (this.list == null) return;
			int i = 0;
			// An id of -1 selects the first entry. An id that is not in the list makes FindIndex
			// return -1, which also falls back to 0. For example, ids [3, 7, 9] with current id 7
			// select position 1.
			int id = context.deviceInfo_edit.recommend.id;
			if (id != -1)
				i =  list.FindIndex(a => a.id == id);
			if (i < 0)
				i = 0;
			this.radio[i] = true;
			this.RaisePropertyChanged("radio");
		}
		public void Open() {
			if (context == null) return;
			context.ShowDialog(this, DialogType.MIDDLE);
		}
		public override void Close() {
			if (context == null) return;
			context.CloseDialog();
		}

		public override void RightButton() {
			int i = getSelected();
			context.deviceInfo_edit.recommend = Recommendlist[i];
			Close();
		}

		/// <summary>
		/// Returns the first set flag, or 0 when no flag is set.
		/// </summary>
		private int getSelected() {
			for (int i = 0; i < radio.Length; i++) {
				if (radio[i] == true) return i;
			}
			return 0;
		}
	}
}
