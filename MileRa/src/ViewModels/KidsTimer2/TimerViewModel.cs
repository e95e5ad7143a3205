/*
 * Dialog view model for editing one duration, timer.limit, as an hour string and a minute string.
 * The constructor fills the option lists, then splits limit into hour and min. Each of those
 * setters reruns chkError, which records at most one message under the "hour" key. RightButton
 * stores the pair back through FormatForDisplay.getLimit and closes the MINI dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MileRa.Utility;
using MileRa.ViewModels.Validation;

namespace MileRa.ViewModels.KidsTimer2
{
	public class TimerViewModel : ViewModelBase {
		public String _InputError;
		public String InputError {
			get {
				RightButtonCommand.RaiseCanExecuteChanged();
				List<String> messages = _errors.Where(a => !StringUtil.IsEmpty(a.Value)).Select(a => a.Value).ToList();
				if (!messages.IsEmpty())
					return String.Join("\r\n", messages);
				return "";
			}
		}

		private String _hour;
		public String hour {
			get { return _hour; }
			set {
				if (_hour == value)
					return;
				_hour = value;
				RaisePropertyChanged("hour");
				chkError();
			}
		}

		private String _min;
		public String min {
			get { return _min; }
			set {
				if (_min == value)
					return;
				_min = value;
				RaisePropertyChanged("min");
				chkError();
			}
		}

		private List<String> _hourList;
		public List<String> hourList {
			get { return _hourList; }
			set { if (_hourList == value)
					return;
				_hourList = value;
				RaisePropertyChanged("hourList");
			}
		}


		private List<String> _minList;
		public List<String> minList  {
			get { return _minList; }
			set { if (_minList == value)
					return;
				_minList = value;
				RaisePropertyChanged("minList");
			}
		}

		public TimerViewModel(Context context) {
			this.context = context;
			this.resource = R.get(this);
			Initialize();

			// Runs after Initialize so the option lists are already set. Setting hour before min
			// briefly records the unset message until min arrives.
			String[] limit= FormatForDisplay.getDisplayTimerDialog(context.deviceInfo_edit.recommend.timer.limit);
			this.hour = limit[0];
			this.min = limit[1];
		}
		public void Initialize() {

			minList = FormatForDisplay.getMinList();
			hourList = FormatForDisplay.getHourList();
		}

		public override void RightButton() {
			context.deviceInfo_edit.recommend.timer.limit = FormatForDisplay.getLimit(hour, min);
			Close();
		}

		public void Open() {
			if (context == null) return;
			context.ShowDialog(this, DialogType.MINI);
		}

		public override void Close() {
			if (context == null) return;
			context.CloseDialog();
		}

		private void chkError() {
			if (StringUtil.IsNullOrEmpty(_min) || StringUtil.IsNullOrEmpty(_hour)) {
				setError("hour", "設定してください。");
			} else if (_min == "00" && _hour == "0") {
				setError("hour", "0時間00分は設定できません。");
			} else {
				setError("hour", null);
			}
		}
	}
}
