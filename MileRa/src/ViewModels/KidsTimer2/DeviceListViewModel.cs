/*
 * Shows a paged, tabbed list of the router's devices. A fetch run through Do loads every device
 * and sorts each non-null one into a timer, unlimited or prohibited group. setDevice then picks
 * the group that matches context.current and slices one page of five into displaying_device. It
 * pads that list with nulls so the five bound slots Device1 to Device5 can always be read by
 * index. A 30-second timer repeats the fetch while one of the three list pages is shown. Radio
 * switches tabs by changing context.current, BtnScroll cycles pages, and a failed fetch shows an
 * error popup and goes to the splash page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using Livet.Commands;
using MileRa.ViewModels.Validation;

namespace MileRa.ViewModels.KidsTimer2
{
    public class DeviceListViewModel : ViewModelBase
    {
        /// <summary>
        /// Must match the five DeviceN properties and the notification loop in
        /// RaisePropertyChangedDevices; changing it means adding or removing those properties too.
        /// </summary>
        private const int PAGE_SIZE = 5;

        private ApiService service;
        private Router router;

        /// <summary>
        /// Result of the last successful fetch; the three group lists below are rebuilt from it by
        /// ClassifyDevices each time.
        /// </summary>
        private List<Device> allDevices = new List<Device>();
        private List<Device> timerValidDevs = new List<Device>();
        private List<Device> unlimitedDevs = new List<Device>();
        private List<Device> prohibitedDevs = new List<Device>();

        private enum DeviceGroup
        {
            TIMER_VALID,
            UNLIMITED,
            PROHIBITED
        }

        /// <summary>
        /// Current page of the chosen group plus trailing nulls for empty slots; the DeviceN
        /// getters index it from 0 to 4.
        /// </summary>
        private List<Device> displaying_device = new List<Device>();
        /// <summary>
        /// Refers to one of the three group lists rather than a copy, chosen by setDevice from the
        /// current page type.
        /// </summary>
        private List<Device> devicelist = new List<Device>();

        /// <summary>
        /// One-based page number; a tab change resets it to 1, but a timer refresh keeps it.
        /// </summary>
        private int page = 1;
        private string error;

        public DeviceListViewModel(Context context)
        {
            this.context = context;
            resource = R.get(this);

            router = context.router;

            Initialize();
            paddingDevice(0);
			setTab();
        }

        public void Initialize()
        {
            // Kept equal to context.current here and again in Radio after a tab change.
            context.via = context.current;

            // The timer refetches every 30 seconds, but it is only started by getInfoFinish after
            // a successful fetch.
            TIMER_MILLSEC = 30 * 1000;
            RegisterTimerFunction(() => CheckDevice());

            // Without a router there is no service, so no fetch runs and the slots stay padded
            // with nulls.
            if (router == null) return;
            service = (ApiService)router.api;

            CheckDevice();
        }
		
		/// <summary>
		/// Turns on the single tab flag that matches the page being opened, so the view's selected
		/// tab agrees with the list shown; any other page type leaves all three flags false.
		/// </summary>
		private void setTab()
		{
			switch (context.current)
			{
				case PageType.KidsTimer2_DeviceList:
					tabEnable = true;
					break;
				case PageType.KidsTimer2_DeviceList_prohibited:
					tabDisable = true;
					break;
				case PageType.KidsTimer2_DeviceList_unlimited:
					tabFree = true;
					break;
				default:
					break;
			}
		}
		

        private void CheckDevice()
        {
            // getInfo only fills fields and getInfoFinish acts on them, so UI work such as popups
            // and navigation stays in the finish step.
            Do(getInfo, getInfoFinish);
        }
        private void getInfo()
        {
            // Cleared first so that an earlier failure does not trigger the error popup after a
            // later successful fetch.
            error = "";
            try
            {
                // Called with null here, and with a single device address in ChangeManage.
                allDevices = service.getDeviceList(null);
                // Runs only when the fetch succeeds; on an exception the group lists keep their
                // previous contents.
                ClassifyDevices();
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
        private void getInfoFinish()
        {
            // On any error the list is left for the splash page, and TimerStart is skipped, so
            // polling stops.
            if (!StringUtil.IsNullOrEmpty(error))
            {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                popup.Open();

                context.next(PageType.Splash);
                return;
            }

            // If the user has moved to another page while the fetch ran, nothing is shown and the
            // timer is not restarted.
            PageType pageType = context.current;
            if (pageType != PageType.KidsTimer2_DeviceList
                && pageType != PageType.KidsTimer2_DeviceList_unlimited
                && pageType != PageType.KidsTimer2_DeviceList_prohibited) return;
            setDevice();
            TimerStart();
        }

        /// <summary>
        /// Checks are ordered: a removed device is prohibited even if its timer is on, and an
        /// enabled schedule or timer makes it timer-valid. Any exception, such as a null status,
        /// recommend or timer, falls to unlimited. For example, removed false, scheduleEnabled
        /// false and timerEnabled true gives TIMER_VALID.
        /// </summary>
        private DeviceGroup GetDeviceGroup(Device dev)
        {
            try
            {
                if (dev.status.removed) 
                    return DeviceGroup.PROHIBITED;
                if (dev.recommend.timer.scheduleEnabled)
                    return DeviceGroup.TIMER_VALID;
                if (dev.recommend.timer.timerEnabled)
                    return DeviceGroup.TIMER_VALID;
                return DeviceGroup.UNLIMITED;
            }
            catch (Exception)
            {
                //スケジュールがない（残時間だけのの場合にnullが返る
                return DeviceGroup.UNLIMITED;
            }
        }

        private void ClassifyDevices()
        {
            timerValidDevs = new List<Device>();
            unlimitedDevs = new List<Device>();
            prohibitedDevs = new List<Device>();

            foreach (var dev in allDevices)
            {
                // Null entries are dropped, so they appear under no tab.
                if (dev == null) continue;
                switch (GetDeviceGroup(dev))
                {
                    case DeviceGroup.TIMER_VALID:
                        timerValidDevs.Add(dev);
                        break;
                    case DeviceGroup.UNLIMITED:
                        unlimitedDevs.Add(dev);
                        break;
                    case DeviceGroup.PROHIBITED:
                        prohibitedDevs.Add(dev);
                        break;
                }
            }
        }

        private void setDevice()
        {
            PageType pageType = context.current;
            // A page type outside the three list pages keeps this empty list, which shows five
            // empty slots.
            devicelist = new List<Device>();
            if (pageType == PageType.KidsTimer2_DeviceList)
            {
                devicelist = timerValidDevs;
            }
            if (pageType == PageType.KidsTimer2_DeviceList_unlimited)
            {
                devicelist = unlimitedDevs;
            }
            if (pageType == PageType.KidsTimer2_DeviceList_prohibited)
            {
                devicelist = prohibitedDevs;
            }

            // An empty group still gets five null slots and a notification, so stale rows from the
            // previous group disappear.
            if (devicelist.IsEmpty())
            {
                displaying_device = new List<Device>();
                paddingDevice(0);

                RaisePropertyChangedDevices();
                return;
            }

            // The slice for the current page is padded up to five entries starting at its own
            // count.
            displaying_device = devicelist.Page(page, PAGE_SIZE).ToList();
            paddingDevice(displaying_device.Count());

            RaisePropertyChangedDevices();
        }
        /// <summary>
        /// The DeviceN getters build a new DeviceValue on each read and have no backing field, so
        /// all five must be raised by name to refresh the view.
        /// </summary>
        private void RaisePropertyChangedDevices()
        {
            for (int i = 1; i <= PAGE_SIZE; i++)
            {
                RaisePropertyChanged("Device" + i);
            }
        }
        /// <summary>
        /// Appends PAGE_SIZE minus start nulls; it assumes the list already holds exactly start
        /// entries, for example 3 devices get 2 nulls.
        /// </summary>
        private void paddingDevice(int start)
        {
            for (int i = start; i < PAGE_SIZE; i++)
            {
                displaying_device.Add(null);
            }
        }

        ViewModelCommand _BtnScrollCommand;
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
            // Advances while earlier pages do not cover the whole group, otherwise wraps to 1.
            // With 12 devices: page 1 gives 5 < 12 so page 2, then 10 < 12 so page 3, then 15 < 12
            // fails so page 1.
            page = page * PAGE_SIZE < devicelist.Count ? page + 1 : 1;
            setDevice();
        }

        /// <summary>
        /// Flattens one device into display strings for a slot. The hidden field carries the
        /// visibility value the view uses for the slot.
        /// </summary>
        public class DeviceValue
        {
            public string hidden { get; set; }
            public string Wifi { get; set; }
            public string Type { get; set; }
            public string Name { get; set; }
            public string Time { get; set; }
            public string Mac { get; set; }

            public DeviceValue(Device a, PageType pageType)
            {
                // Set before the null checks, so an empty slot or a device without status still
                // shows the Wi-Fi off image.
                Wifi = Img_WifiOFF;

                if (a == null)
                {
                    hidden = "Hidden";
                    return;
                }

                hidden = "Visible";
                // A device with no status is shown as visible but has only the Wi-Fi image set;
                // its other fields stay null.
                if (a.status == null) return;
                Wifi = getWiFiImage(a.status.connected);
                Type = a.type != null ? FormatForDisplay.getDeviceTypeForDisplay(a.type) : "";
                Name = a.name != null ? a.name : "";
                Time = FormatForDisplay.getRemainingTime(a.status.remaining, pageType);
                Mac = a.id != null ? a.id : "";
            }
        }
        /// <summary>
        /// Each read builds a fresh value from the slot with the current page type, which
        /// FormatForDisplay uses when formatting the remaining time.
        /// </summary>
        public DeviceValue Device1 { get { return new DeviceValue(displaying_device[0], context.current); } }
        public DeviceValue Device2 { get { return new DeviceValue(displaying_device[1], context.current); } }
        public DeviceValue Device3 { get { return new DeviceValue(displaying_device[2], context.current); } }
        public DeviceValue Device4 { get { return new DeviceValue(displaying_device[3], context.current); } }
        public DeviceValue Device5 { get { return new DeviceValue(displaying_device[4], context.current); } }

        /// <summary>
        /// WPF pack-style resource paths to the images bound to each slot's Wi-Fi icon.
        /// </summary>
        private const string Img_WifiOn = "/MileRa;component/Resources/wifi_on.png";
        private const string Img_WifiOFF = "/MileRa;component/Resources/wifi_off.png";
        private static string getWiFiImage(bool state)
        {
            return state ? Img_WifiOn : Img_WifiOFF;
        }

        ViewModelCommand _KidsAddCommand;
        public ViewModelCommand KidsAddCommand
        {
            get
            {
                if (_KidsAddCommand == null)
                    _KidsAddCommand = new ViewModelCommand(KidsAdd);
                return _KidsAddCommand;
            }
        }
        public void KidsAdd() { context.next(PageType.KidsTimer2_AddDevice); }

        ListenerCommand<string> _ChangeManageCommand;
        public ListenerCommand<string> ChangeManageCommand
        {
            get
            {
                if (_ChangeManageCommand == null)
                    _ChangeManageCommand = new ListenerCommand<string>(ChangeManage);
                return _ChangeManageCommand;
            }
        }
        /// <summary>
        /// Rejects an unparsable address and the all-zero address with a warning before any API
        /// call is made. Otherwise it fetches just that device, opens the change dialog with the
        /// first result and then refetches the list. This call is made directly, not through Do.
        /// </summary>
        public void ChangeManage(string parameter)
        {
            if (parameter.ToPhysicalAddress() == null 
                || parameter == "00:00:00:00:00:00")
            {
                string error = "無効なデバイスIDです:\n\"" + parameter + "\"";
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.WARN, error);
                popup.Open();
                return;
            }

            try
            {
                var devices = service.getDeviceList(parameter);
                if (devices == null || devices.Count < 1)
                {
                    // Thrown so that an empty or null result reaches the same warning as a failed
                    // call.
                    throw new Exception();
                }
                ChangeManageViewModel changemanage = new ChangeManageViewModel(context, devices[0]);
                changemanage.Open();
                // Starts a refetch so that the list reflects changes made in the dialog.
                CheckDevice();
            }
            catch
            {
                string error = "機器情報が取得できませんでした:\n\"" + parameter + "\"";
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.WARN, error);
                popup.Open();
                return;
            }
        }

        ListenerCommand<string> _SelectDeviceCommand;
        public ListenerCommand<string> SelectDeviceCommand
        {
            get
            {
                if (_SelectDeviceCommand == null)
                    _SelectDeviceCommand = new ListenerCommand<string>(SelectDevice);
                return _SelectDeviceCommand;
            }
        }
        public void SelectDevice(string parameter)
        {
            // The parameter is parsed with ToInt as a slot index into the current page, so it
            // selects the device shown in that slot for the info page.
            context.deviceInfo = displaying_device[parameter.ToInt()];
            context.next(PageType.KidsTimer2_DeviceInfo);
        }

        // タブのコマンド
        public bool tabEnable
        {
            get { return _tabEnable; }
            set
            {
                // Equal values are ignored, so setTab and the view do not raise redundant
                // notifications.
                if (_tabEnable == value) return;
                _tabEnable = value;
                RaisePropertyChanged("tabEnable");
            }
        }
        public bool tabFree
        {
            get { return _tabFree; }
            set
            {
                if (_tabFree == value) return;
                _tabFree = value;
                RaisePropertyChanged("tabFree");
            }
        }
        public bool tabDisable
        {
            get { return _tabDisable; }
            set
            {
                if (_tabDisable == value) return;
                _tabDisable = value;
                RaisePropertyChanged("tabDisable");
            }
        }


        private bool _tabEnable;
        private bool _tabFree;
        private bool _tabDisable;

        /// ラジオボタンのコマンド
        ListenerCommand<string> _RadioCommand;
        public ListenerCommand<string> RadioCommand
        {
            get
            {
                if (_RadioCommand == null)
                    _RadioCommand = new ListenerCommand<string>(Radio);
                return _RadioCommand;
            }
        }
        /// <summary>
        /// Maps "Enable", "Free" and "Disable" to the three list page types. Clicking the tab
        /// already shown, or passing any other string, changes nothing. A real change resets the
        /// page to 1 and re-slices the lists already classified, without a new fetch.
        /// </summary>
        public void Radio(string parameter)
        {
            PageType pageType = context.current;
            bool doPage = false;
            switch (parameter)
            {
                case "Enable":
                    if (pageType != PageType.KidsTimer2_DeviceList) 
                    {
                        context.current = PageType.KidsTimer2_DeviceList;
                        doPage = true;
                    }
                    break;
                case "Free":
                    if (pageType != PageType.KidsTimer2_DeviceList_unlimited) 
                    {
                        context.current = PageType.KidsTimer2_DeviceList_unlimited;
                        doPage = true;
                    }
                    break;
                case "Disable":
                    if (pageType != PageType.KidsTimer2_DeviceList_prohibited) 
                    {
                        context.current = PageType.KidsTimer2_DeviceList_prohibited;
                        doPage = true;
                    }
                    break;
            }

            if (doPage)
            {
                page = 1;
                context.via = context.current;
                setDevice();
            }
        }
		
		ViewModelCommand _ShowMenuCommand;
		public ViewModelCommand ShowMenuCommand
		{
			get
			{
				if (_ShowMenuCommand == null)
					_ShowMenuCommand = new ViewModelCommand(ShowMenu);
				return _ShowMenuCommand;
			}
		}
		public void ShowMenu()
		{
			MenuViewModel popup = new MenuViewModel(context);
			popup.Open();
		}

    }
}
