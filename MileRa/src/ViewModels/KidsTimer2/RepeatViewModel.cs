/*
 * Dialog view model for choosing the weekdays a timer repeats on. check holds seven toggle flags
 * loaded from timer.day, each listBtn call flips one, and RightButton writes them back as a list.
 * Every read and write of check reruns Validations.checkWeek and stores its message under the
 * "check" key. InputError joins the stored messages and refreshes the right button's can-execute
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Livet.Commands;
using MileRa.ViewModels.Validation;
using MileRa.Apis;
using MileRa.Utility;
using System.Windows;
using System.Windows.Controls;

namespace MileRa.ViewModels.KidsTimer2
{
	public class RepeatViewModel : ViewModelBase {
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
			// The flag flips in place, so the array reference does not change and the setter is
			// skipped. That is why the change is raised here; the getter revalidates when the
			// binding reads it again.
			check[StringUtil.ToInt(parameter)] = !check[StringUtil.ToInt(parameter)];
			RaisePropertyChanged("check");
		}

		private bool[] _check = new bool[7];
		public bool[] check {
			get {
				setError("check", Validations.checkWeek(_check));
				return _check;
			}
			set {
				if (_check == value)
					return;
				_check = value;
				setError("check", Validations.checkWeek(value));
				RaisePropertyChanged("check");
			}
		}

		public RepeatViewModel(Context context) {
			this.context = context;
			resource = R.get(this);
			Initialize();
		}
		public void Initialize() {
			// ToArray gives the dialog its own array. Toggles therefore do not reach timer.day
			// until RightButton writes them back.
			check = context.deviceInfo_edit.recommend.timer.day.ToArray();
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
			context.deviceInfo_edit.recommend.timer.day = check.ToList();
			Close();
		}
		public string _InputError;
		public string InputError {
			get {
				RightButtonCommand.RaiseCanExecuteChanged();
				// Empty messages are dropped and the rest are joined with line breaks, so two
				// errors a and b give "a\r\nb".
				List<String> messages = _errors.Where(a => !StringUtil.IsEmpty(a.Value)).Select(a => a.Value).ToList();
				if (!messages.IsEmpty())
					return String.Join("\r\n", messages);
				return "";
			}
		}
	}
}
