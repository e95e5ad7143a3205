/*
 * Runs WPS pairing from a button. WpsStart first reports a device whose type depends on the manual
 * page the user came from. It then starts WPS on the router and polls the status once a second.
 * Each stage is passed to Do together with the method that starts the next stage. canWps disables
 * the button from the first poll until a communication error, TIMEOUT or OVERLAP. Back cancels WPS
 * and returns to the footer's previous page.
 */
using System;
using MileRa.ViewModels.Validation;
using static MileRa.Apis.ApiValues;
using MileRa.Apis;
using MileRa.Utility;
using System.Windows;
using System.Windows.Controls;

namespace MileRa.ViewModels.KidsTimer2 {
	public class WpsStartViewModel : ViewModelBase {

		private ApiService service = null;
		/// <summary>
		/// Captured once in Initialize from context.last. It decides the reported device type.
		/// </summary>
		private PageType lastPage;
		private MileRa.Apis.ApiValues.WPSStatus status = 0;

		private Livet.Commands.ViewModelCommand _WpsStartCommand;

		public WpsStartViewModel(Context context) {
			this.context = context;
			this.resource = R.get(this);
			Initialize();
		}
		public void Initialize()	{
			lastPage = context.last;
			XLog.d("Last=" + lastPage);
			service = (ApiService)context.router.api;
		}

		//追加BtnCommand
		public Livet.Commands.ViewModelCommand WpsStartCommand {
			get {
				if (_WpsStartCommand == null) {
					_WpsStartCommand = new Livet.Commands.ViewModelCommand(WpsStart, CanWpsStart);
				}
				return _WpsStartCommand;
			}
		}
		//追加ボタンを押せるかどうか
		private bool canWps = true;
		public bool CanWpsStart() {
			return canWps;
		}
		//追加ボタン命令
		public void WpsStart() {
			Do(UpdateInfo, StartWps);
		}

		private void UpdateInfo() {
			Device d = new Device();

			d.id = "00:00:00:00:00:00";

			// Any page other than the three last manual steps, including the catch-all manual
			// page, reports "Other".
			String type = "Other";
			switch (lastPage) {
				case PageType.KidsTimer2_Manual_3ds3:
					type = "3DS";
					break;
				case PageType.KidsTimer2_Manual_vita3:
					type = "PS";
					break;
				case PageType.KidsTimer2_Manual_wifi3:
					type = "Wii";
					break;
			}

			d.type = type;
			service.updateInfo(d);
		}

		private void StartWps() {
			Do(DoWpsStart, GetWpsStatus);
		}

		private void DoWpsStart() {
			try {
				// A failure here is only logged. Polling still starts afterwards, and its status
				// read shows the outcome.
				service.startWPS();
			} catch (Exception e) {
				XLog.d(e.StackTrace);
			}
		}
		
		private void GetWpsStatus() {
			Do(DoGetStatus, getStatusFinish);
		}
		private void DoGetStatus() {
			// The button stays disabled while polling. A communication error, Timeout or Error
			// enables it again.
			canWps = false;
			WpsStartCommand.RaiseCanExecuteChanged();
			// Cleared on every poll so that an earlier failure is not shown again.
			error = "";
			try {
				// If this read throws, status keeps its previous value, and getStatusFinish
				// displays that value.
				status = service.getWPSStatus();
			}
			catch (Exception) {
				error = "通信失敗。もう一度WPSボタンをクリックしてください。";
			}
		}
		private String error = "";

		private String _WpsStatus;
		public String WpsStatus {
			get { return _WpsStatus; }
			set {
				if (_WpsStatus == value)
					return;
				_WpsStatus = value;
				RaisePropertyChanged("WpsStatus");
			}
		}

		private void getStatusFinish () {
			WpsStatus = MileRa.Apis.ApiValues.WPSStatusHelper.display(status);
			
			if (!StringUtil.IsNullOrEmpty(error)) {
				PopupViewModel pop = new PopupViewModel(this.context, PopupViewModel.Level.ERROR, error);
				pop.Open();
				//ボタンが押せるように
				canWps = true;
				WpsStartCommand.RaiseCanExecuteChanged();
			} else {
				// While this page is current, polling goes on until WPS completes, times out or fails.
				if (context.current == PageType.KidsTimer2_WpsStart && status != MileRa.Apis.ApiValues.WPSStatus.COMPLETE
					&& status != MileRa.Apis.ApiValues.WPSStatus.TIMEOUT && status != MileRa.Apis.ApiValues.WPSStatus.OVERLAP) {
					// Registers the one-second poll again. Each tick runs the same DoGetStatus and
					// getStatusFinish pair.
					setTimer();
				} else {
					// Reached when the status is final or this page is no longer current. TIMEOUT
					// and OVERLAP re-enable the button. COMPLETE moves on only while this page is
					// current. Any other status after leaving the page stops polling without
					// navigating.
					if (status == MileRa.Apis.ApiValues.WPSStatus.TIMEOUT || status == MileRa.Apis.ApiValues.WPSStatus.OVERLAP) {
						//ボタンが押せるように
						canWps = true;
						WpsStartCommand.RaiseCanExecuteChanged();
					} else if (context.current == PageType.KidsTimer2_WpsStart) {
						// A poll that ends after the user has left this page does not move on.
						Next();
					}
				}
			}
		}	

		private void setTimer() {
			// Set before TimerStart so that the registered poll runs every 1000 ms.
			TIMER_MILLSEC = 1000;
			RegisterTimerFunction(() =>
			{
				Do(DoGetStatus, getStatusFinish);
			});
			TimerStart();
		}

		//キャンセル処理
		public override void Back() {
			// Back does not navigate here. CancelWpsFinish navigates after the cancel call.
			WpsCancel();
		}
		public void WpsCancel() {
			Do(DoWpsCancel, CancelWpsFinish);
		}
		private void DoWpsCancel() {
			try {
				//キャンセルするときは、Timerを止める
				TimerStop();
				// Cancel errors are swallowed, so CancelWpsFinish still returns to the previous
				// page.
				service.cancelWPS();
			}	catch (Exception) {}
		}

		private void CancelWpsFinish() {
			// Goes to the page this view model's footer lists as previous.
			PageType returnPage = resource.Footer.PrevPage;
			context.next(returnPage);
		}
	}
}
