/*
 * Dialog view model for editing a start time and a stop time, each as an hour string and a minute
 * string picked from the lists FormatForDisplay supplies. Initialize splits timer.start and
 * timer.stop into these parts. Every setter revalidates the pair through chkError under the
 * "schedule" key, and InputError joins the current messages. RightButton converts both pairs back
 * with FormatForDisplay.getLimit, stores them on the edited recommendation's timer, and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileRa.ViewModels.Validation;
using MileRa.Apis;
using MileRa.Utility;
using System.Windows;
using System.Windows.Controls;

namespace MileRa.ViewModels.KidsTimer2 {
	public class ScheduleViewModel : ViewModelBase {
		private String _hour1;
		public String hour1 {
			get { return _hour1; }
			set {
				if (_hour1 == value)
					return;
				_hour1 = value;
				RaisePropertyChanged("hour1");
				chkError();
			}
		}

		private String _min1;
		public String min1 {
			get { return _min1; }
			set {
				if (_min1 == value)
					return;
				_min1 = value;
				RaisePropertyChanged("min1");
				chkError();
			}
		}
		private String _hour2;
		public String hour2 {
			get { return _hour2; }
			set {
				if (_hour2 == value)
					return;
				_hour2 = value;
				RaisePropertyChanged("hour2");
				chkError();
			}
		}

		private String _min2;
		public String min2 {
			get { return _min2; }
			set {
				if (_min2 == value)
					return;
				_min2 = value;
				RaisePropertyChanged("min2");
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

		public string _InputError;
		public string InputError {
			get {
				RightButtonCommand.RaiseCanExecuteChanged();
				List<String> messages = _errors.Where(a => !StringUtil.IsEmpty(a.Value)).Select(a => a.Value).ToList();
				if (!messages.IsEmpty())
					return String.Join("\r\n", messages);
				return "";
			}
		}
		public ScheduleViewModel(Context context){
			this.context = context;
			resource = R.get(this);
			Initialize();
		}
		public void Initialize()
		{	
			minList = FormatForDisplay.getMinList();
			hourList = FormatForDisplay.getHourList();

			String[] start = FormatForDisplay.getDisplayTimerDialog(context.deviceInfo_edit.recommend.timer.start);
			// Every setter calls chkError, so the intermediate assignments report the unset
			// message while later fields are still null. Only the check after min2 gives the real
			// result.
			hour1 = start[0];
			min1 = start[1];

			String[] stop = FormatForDisplay.getDisplayTimerDialog(context.deviceInfo_edit.recommend.timer.stop);
			hour2 = stop[0];
			min2 = stop[1];
		}
		public void Open() {
			if (context == null) return;
			context.ShowDialog(this, DialogType.SMALL);
		}
		public override void Close() {
			if (context == null) return;
			context.CloseDialog();
		}
		//利用できる時間帯の時刻チェック
		private void chkError() {
			// Any empty field gives the unset message. The order of start and stop is checked only
			// when all four fields are present.
			if (StringUtil.IsNullOrEmpty(_min1) || StringUtil.IsNullOrEmpty(_hour1) || StringUtil.IsNullOrEmpty(_min2) || StringUtil.IsNullOrEmpty(_hour2))
				setError("schedule", "設定してください。");
			else if (!checkSchedule())
				setError("schedule", "開始時間は終了時間より短くなるように設定してください。");
			else
				setError("schedule", null);
		}

		/// <summary>
		/// Compares the hours as integers first, then the minutes when the hours are equal. Equal
		/// start and stop are rejected. For example, 9:30 to 9:30 fails, 9:45 to 9:50 passes, and
		/// 10:00 to 9:59 fails.
		/// </summary>
		private bool checkSchedule() {
			if (StringUtil.ToInt(hour1) > StringUtil.ToInt(hour2))
				return false;
			if (StringUtil.ToInt(hour1) == StringUtil.ToInt(hour2) &&
				StringUtil.ToInt(min1) >= StringUtil.ToInt(min2))
				return false;
			return true;
		}

		public override void RightButton() {
			// Uses the same getLimit conversion as TimerViewModel, applied once for the start pair
			// and once for the stop pair.
			context.deviceInfo_edit.recommend.timer.start = FormatForDisplay.getLimit(hour1, min1);
			context.deviceInfo_edit.recommend.timer.stop = FormatForDisplay.getLimit(hour2, min2);
			Close();
		}
	}
}
