using System;
using System.Collections.Generic;
using MileRa.ViewModels.Validation;
using static MileRa.Apis.ApiValues;
using MileRa.Apis;
using MileRa.Utility;
using System.Windows;
using System.Windows.Controls;

namespace MileRa.ViewModels.KidsTimer2 {
	/// <summary>
	/// Shows the main SSID and password, and polls the device list every 3 s to tell when a device
	/// has joined.
	/// </summary>
	public class SetupViewModel : ViewModelBase {

		private MileRa.Apis.ApiValues.Router router;
		private MileRa.Apis.ApiService api;

		private List<Device> allDevices;

		//Method
		public SetupViewModel(Context context) {
			this.context = context;
			router = context.router;
			resource = R.get(this);
			Initialize();
		}
		public void Initialize() {
			// Cleared first, so an early return on a missing router or api shows empty fields.
			ssid = "";
			pass = "";
			this.router = context.router;
			if (router == null) return;
			api = (ApiService)router.api;
			if (api == null)	return;
 
			setMainSSID();
			setTimer();
		}
		//初期画面設定
		private void setMainSSID() {
			MileRa.Apis.ApiValues.SSID mainSsid = api.getMainSSIDInfo();
			if (mainSsid == null)	return;
			this.ssid = mainSsid.ssid;
			this.pass = mainSsid.pass;
		}

		//デバイスリストを取得し、追加の完了を判定する
		private int currentDevNum = -1;

		private void getInfo() {
			// A failed read leaves null, so no stale list is compared.
			allDevices = null;
			try {
				if (this.router == null) return;
				allDevices =  this.api.getDeviceList(null);
			}	catch (Exception e) {
				XLog.d("Exception" + e);
			}
		}
		private void getInfoFinish() {
			// A failed read counts as no change.
			int deviceCount = allDevices == null ? currentDevNum : allDevices.Count;
			// Polling goes on only while Setup is the current page and the count equals the
			// baseline. Any change in count, up or down, stops the timer and moves on. Leaving the
			// page with the count unchanged ends polling without moving on.
			if (currentDevNum == -1 || deviceCount == currentDevNum) {
				//デバイス追加前
				if (context.current == PageType.KidsTimer2_Setup) {
					currentDevNum  = deviceCount;
					// Registers the poll again for the next round.
					setTimer();
					return;
				}
				return;
			}
			//デバイスの数が一つでも増えたら終了
			TimerStop();
			Next();
		}
		private void setTimer() {
			TIMER_MILLSEC = 3000;
			RegisterTimerFunction(() =>
			{
				Do(getInfo, getInfoFinish);
			});
			TimerStart();
		}


		//Prop
		private String _ssid;
		public String ssid {
			get { return _ssid; }
			set {
				if (_ssid == value)
					return;
				_ssid = value;
				RaisePropertyChanged("ssid");
			}
		}

		private String _pass;
		public String pass {
			get { return _pass; }
			set {
				if (_pass == value)
					return;
				_pass = value;
				RaisePropertyChanged("pass");
			}
		}
	}
}
