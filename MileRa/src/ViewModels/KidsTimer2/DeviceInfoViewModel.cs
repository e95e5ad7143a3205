/*
 * Shows and edits one device's settings (its name and its recommend: filter, timer, schedule and
 * repeat days) and saves them through router.api. Initialize fetches the device by id and keeps it
 * in context.deviceInfo as the unedited original. It then clones the device into device_edit,
 * which is also stored as context.deviceInfo_edit, so the dialogs opened with context and this
 * view model work on one object. Toggles and dialogs change device_edit, refresh the bound text
 * and call setUserCustom, which marks the recommend as user-customized whenever it differs from
 * the recommend_save snapshot. API calls run as a work method plus a finish method passed to Do:
 * the work method fills the shared error or info field, and the finish method shows a popup and,
 * on error, moves to the Splash page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileRa;
using MileRa.Utility;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using System.Net.NetworkInformation;

namespace MileRa.ViewModels.KidsTimer2
{
    public class DeviceInfoViewModel : ViewModelBase
    {
        /* メンバ変数 ViewModel独自処理 */
        private const string FREE = "無制限";
        /// <summary>
        /// Shown in place of the recommend name while device_edit.recommend differs from
        /// recommend_save; see setUserCustom.
        /// </summary>
        private const string USERCUSTOM = "ユーザーカスタマイズ";
        /// <summary>
        /// Written into device_edit.recommend.id while the settings are customized; recommendEquals
        /// ignores ids, so this value alone never makes compareDeviceInfo report a change.
        /// </summary>
        private const int USER_CUSTOM_NO = -1;
        /// <summary>
        /// Taken from context; supplies the api used for every request and the detail whose mode
        /// CanhistoryBtn checks.
        /// </summary>
        private Apis.ApiValues.Router router;
        /// <summary>
        /// The same object as context.deviceInfo_edit, so any edit made through context by a dialog
        /// shows up here after the dialog's Open returns.
        /// </summary>
        private Apis.ApiValues.Device device_edit; // 編集用機器情報
        /// <summary>
        /// Snapshot of the recommend as last loaded; its filter and timer are new objects, so
        /// toggling fields on device_edit does not change it.
        /// </summary>
        private Apis.ApiValues.Recommend recommend_save; // おすすめ再設定用

        /// <summary>
        /// Shared by every work and finish pair (license, recommend list, filter list, save); each
        /// work method clears it first, so a message left by an earlier operation cannot raise a
        /// popup.
        /// </summary>
        private String error;
        private String info;

        /* メンバ変数 ライセンス*/
        private bool licenseEnabled; // true：契約済み
        /// <summary>
        /// Holds "Visible" or "Hidden", set from the license check.
        /// </summary>
        private string _LicenseVisibility; //設定案内の表示
        private string _license;

        /* メンバ変数 ダイヤログ で渡されるものたち*/
        private List<Apis.ApiValues.Recommend> Recommendlist;
        /// <summary>
        /// Filled by getRecommend and getFilter and handed to the matching dialog in the finish
        /// step.
        /// </summary>
        private List<Apis.ApiValues.Filter> Filterlist;

        /// <summary>
        /// Cached answer for CanrepeatBtn, kept current by setRepeatIsEnable.
        /// </summary>
        private bool repeatIsEnable;

        public DeviceInfoViewModel(Context context)
        {
            this.context = context;
            resource = R.get(this);
            // router must be set before Initialize runs, because Initialize calls router.api right
            // away.
            router = context.router;
            Initialize();
        }
        public void Initialize()
        {
            context.last = context.via; // 前のページを save
            resource.Footer.PrevPage = context.last;
            // Starts the license check through Do; its outcome only affects the license text and
            // whether the filter button is enabled.
            checkLisence();

            // The device list is fetched again by the current id and its first entry becomes the
            // original that edits are compared against; an empty list makes deviceList[0] throw.
            List<Apis.ApiValues.Device> deviceList = router.api.getDeviceList(context.deviceInfo.id);
            context.deviceInfo = deviceList[0];

            // The chained assignment gives context and this view model the same clone, while
            // context.deviceInfo stays untouched for compareDeviceInfo.
            device_edit = context.deviceInfo_edit = deviceClone(context.deviceInfo);
            // view に選択した機器の情報を表示
            setView();
        }
        /// <summary>
        /// 初期表示
        /// </summary>
        private void setView()
        {
            kind = device_edit.name;
            // Without a recommend, the recommend text, toggles and filter, timer, schedule and
            // repeat texts keep their defaults.
            if (device_edit.recommend == null) return;
            setRecommend();
        }

        /// <summary>
        /// Recommend の複製を作成する
        /// </summary>
        /// <param name="a">複製元</param>
        /// <returns>複製</returns>
        Apis.ApiValues.Recommend CloneRecommend(Recommend a)
        {
            // Unlike deviceClone, filter and timer are checked for null separately, so a recommend
            // with a timer but no filter keeps its timer.
            Apis.ApiValues.Recommend b = new Apis.ApiValues.Recommend();
            b.id = a.id;
            b.name = a.name;
            if (a.filter != null)
            {
                b.filter = new Apis.ApiValues.Filter
                {
                    id = a.filter.id,
                    name = a.filter.name,
                    enabled = a.filter.enabled
                };
            }
            if (a.timer != null)
            {
                b.timer = new Apis.ApiValues.Timer
                {
                    start = a.timer.start,
                    stop = a.timer.stop,
                    scheduleEnabled = a.timer.scheduleEnabled,
                    timerEnabled = a.timer.timerEnabled,
                    limit = a.timer.limit,
                    day = a.timer.day
                };
            }
            return b;
        }

        /// <summary>
        /// recommend 情報から Viewにセットする
        /// </summary>
        private void setRecommend()
        {
            // おすすめを再設定する為に情報を持っておく
            recommend_save = CloneRecommend(device_edit.recommend);
            
            // The recommend name is shown first; the later steps stop early when filter or timer
            // is missing, leaving those fields as they were.
            recommend = device_edit.recommend.name;
            //Filter
            if (device_edit.recommend.filter == null) return;
            // The setter returns early when the value is unchanged, so setFilter is also called
            // explicitly to refresh the text either way; the setter's setUserCustom sees equal
            // values here because recommend_save was just taken.
            filterToggle = device_edit.recommend.filter.enabled;
            setFilter();
            // Timer
            if (device_edit.recommend.timer == null) return;
            // Same pattern as the filter: the toggle comes from the model and setTimer refreshes
            // the text even when the toggle did not change.
            timerToggle = device_edit.recommend.timer.timerEnabled;
            setTimer();
            // Schedule
            scheduleToggle = device_edit.recommend.timer.scheduleEnabled;
            setSchedule();
            // repeat
            repeat = FormatForDisplay.getDisRepeat(device_edit.recommend.timer.day);
            // Runs after both timer and schedule toggles are known; repeat is enabled only if at
            // least one of them is on.
            setRepeatIsEnable();
        }
        /// <summary>
        /// 機器情報をコピーする
        /// </summary>
        /// <param name="a">複製元</param>
        /// <returns>複製した機器情報</returns>
        private Apis.ApiValues.Device deviceClone(Apis.ApiValues.Device a)
        {
           // A null device gives a null clone.
           if (a == null) return null;

           Apis.ApiValues.Device b = new Apis.ApiValues.Device();
           b.id = a.id; 
           b.name = a.name;
           b.type = a.type;
           b.vendor = a.vendor;
           b.status = a.status;

           // A device without a recommend is returned with only its top-level fields.
           if (a.recommend == null) return b;
           b.recommend = new Apis.ApiValues.Recommend
           {
               id = a.recommend.id,
               name = a.recommend.name
           };

           // When the filter is missing, neither filter nor timer is copied; when it is present,
           // the timer is copied as well.
           if (a.recommend.filter == null) return b;
           b.recommend.filter = new Apis.ApiValues.Filter
           {
                id = a.recommend.filter.id,
                name = a.recommend.filter.name,
                enabled = a.recommend.filter.enabled
           };
           b.recommend.timer = new Apis.ApiValues.Timer
           {
                limit = a.recommend.timer.limit,
                scheduleEnabled = a.recommend.timer.scheduleEnabled,
                start = a.recommend.timer.start,
                stop = a.recommend.timer.stop,
                timerEnabled = a.recommend.timer.timerEnabled,
                day = a.recommend.timer.day,
           };

           return b;
        }
        /// <summary>
        /// 編集前の機器情報と編集後の情報を比べる
        /// </summary>
        /// <returns>true:同一 / false:違う</returns>
        private bool compareDeviceInfo()
        {
            // Only the name and the recommend settings count as changes; type, vendor and status
            // are not compared.
            if (device_edit.name != context.deviceInfo.name) return false;
            if (!recommendEquals(context.deviceInfo.recommend)) return false;
            return true;
        }
        /// <summary>
        /// 保存
        /// </summary>
        public override void InfoSave()
        {
            // 変更がなければ一通知だして終了
            if (compareDeviceInfo()) // true: 同じ場合
            {
                // With nothing changed, an info popup is shown and no request is sent.
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.INFO, "変更がありません。");
                popup.Open();
                return;
            }

            // updateinfo does the request and updateInfoFinish reports its result.
            Do(updateinfo, updateInfoFinish);
        }

        /// <summary>
        /// 機器情報の保存(api を叩く)
        /// DoLater の処理
        /// </summary>
        public void updateinfo()
        {
           // Both messages are cleared so the finish step reacts only to this save attempt.
           info = "";
           error = "";
            try
            {
                // device_edit is sent as-is, including id -1 when the recommend was customized.
                router.api.updateInfo(device_edit);
            }
            catch (TimerSelfCannotRegister ex)
            {
                 XLog.d("TimerSelfCannotRegister" + ex);
                // This case is reported as a warning with the exception's own message, not as an
                // error, so updateInfoFinish stays on the page.
                info = ex.Message;
            }
            catch (WiFiCannnotUse ex)
            {
                 XLog.d("WiFiCannnotUse" + ex);
                // Each catch maps one failure type to a user message; the final catch takes every
                // other exception.
                error = "有効なネットワークがありません。";
            }
            catch (ApiServerCannotConnected ex)
            {
                 XLog.d("ApiServerCannotConnected" + ex);
                error = "ルーターに接続できません。";
            }
            catch (Exception ex)
            {
                 XLog.d("Exception" + ex);
                error = "エラーが発生しました。";
            }
        }

        /// <summary>
        /// 保存の最後の処理
        /// </summary>
        public void updateInfoFinish()
        {
            // Errors are checked before info, so an error always wins and sends the app to the
            // Splash page.
            if (!error.IsNullOrEmpty())
            {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                popup.Open();
                context.next(PageType.Splash);
                return;
            }
            if (!info.IsNullOrEmpty())
            {
                // A warning popup replaces the success message; the page stays open.
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.WARN, info);
                popup.Open();
                return;
            }
            PopupViewModel popup_ = new PopupViewModel(context, PopupViewModel.Level.INFO, "保存が完了しました。");
            popup_.Open();
        }
        /// <summary>
        /// おすすめのプロパティの編集をする
        /// </summary>
        private void setUserCustom()
        {
            // Example: turning the timer toggle off makes timerEnabled differ from recommend_save,
            // so the id becomes -1 and the text shows USERCUSTOM; turning it back on makes them
            // equal again and restores the saved id and the recommend name.
            if (!recommendEquals(recommend_save))
            {
                device_edit.recommend.id = USER_CUSTOM_NO;
                recommend = USERCUSTOM;
                return;
            }
            device_edit.recommend.id = recommend_save.id;
            recommend = device_edit.recommend.name;
        }

        /// <summary>
        /// おすすめを比べる
        /// </summary>
        /// <param name="d">比べるもの</param>
        /// <returns> true:同じ false:違う</returns>
        private bool recommendEquals(Apis.ApiValues.Recommend d)
        {
            // The recommend id and names are not compared, so an id of -1 alone still counts as
            // equal. A missing recommend equals only a missing one; otherwise filter and timer must
            // be non-null on both sides.
            if (device_edit.recommend == null || d == null) return device_edit.recommend == d;
            // Filter names are not compared; only the filter id and its enabled flag are.
            if (!device_edit.recommend.filter.id.Equals(d.filter.id)) return false;
            if (!device_edit.recommend.filter.enabled.Equals(d.filter.enabled)) return false;
            if (!device_edit.recommend.timer.limit.Equals(d.timer.limit)) return false;
            // Repeat days are compared entry by entry through dayEquals.
            if (!dayEquals(device_edit.recommend.timer.day, d.timer.day)) return false;
            if (!device_edit.recommend.timer.start.Equals(d.timer.start)) return false;
            if (!device_edit.recommend.timer.stop.Equals(d.timer.stop)) return false;
            if (device_edit.recommend.timer.scheduleEnabled != d.timer.scheduleEnabled) return false;
            if (device_edit.recommend.timer.timerEnabled != d.timer.timerEnabled) return false;
            return true;
        }

        /// <summary>
        /// リストの比較
        /// </summary>
        /// <param name="day1">リスト１</param>
        /// <param name="day2">リスト２</param>
        /// <returns>一致か</returns>
        private bool dayEquals(List<bool> day1, List<bool> day2)
        {
            // Only the first day1.Count entries are compared; for example [true,false] against
            // [true,false,true] counts as equal, and day2 must have at least day1.Count entries.
            for (int i = 0, size = day1.Count; i < size; i++)
            {
                if (day1[i] != day2[i])
                {
                    return false;
                }
            }
            return true;
        }
        #region ライセンス 
        public string LicenseVisibility
        {
            get { return _LicenseVisibility; }
            set
            {
                // Same guard in every bindable property: assigning an equal value raises no
                // PropertyChanged.
                if (_LicenseVisibility == value)
                    return;
                _LicenseVisibility = value;
                RaisePropertyChanged("LicenseVisibility");
            }
        }

        public string license
        {
            get { return _license; }
            set
            {
                if (_license == value)
                    return;
                _license = value;
                RaisePropertyChanged("license");
            }
        }

        private void checkLisence()
        {
            // getLisence does the request and getLisenceFinish updates the filter button
            // afterwards.
            Do(getLisence, getLisenceFinish);
        }

        private void getLisence()
        {
            error = "";
            try
            {
                // A null key leaves licenseEnabled, the visibility and the license text unchanged,
                // so the filter button stays disabled until a key is found.
                LicenseKey key = router.api.getLicense();
                if (key != null)
                {
                    // The license counts as active only when the returned key string is not empty;
                    // the visibility and text follow from it.
                    licenseEnabled = key.key.IsNotEmpty();
                    LicenseVisibility = licenseEnabled ? "Visible" : "Hidden";
                    license = licenseEnabled ? "" : "ライセンス無効";
                }
            }
            catch (WiFiCannnotUse ex)
            {
                XLog.d("WiFiCannnotUse" + ex);
                error = "有効なネットワークがありません。";
            }
            catch (ApiServerCannotConnected ex)
            {
                XLog.d("ApiServerCannotConnected" + ex);
                error = "ルーターに接続できません。";
            }
            catch (Exception ex)
            {
                XLog.d("Exception" + ex);
                error = "エラーが発生しました。";
            }
        }

        private void getLisenceFinish()
        {
            // A failed license check shows an error and leaves for the Splash page, like the other
            // finish methods.
            if (!error.IsNullOrEmpty())
            {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                popup.Open();
                context.next(PageType.Splash);
                return;
            }
            // Makes the filter button query CanfilterBtn again now that licenseEnabled may have
            // changed.
            filterBtnCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region 上タブ以下の項目

        private String _kind; // 機種
        public string kind
        {
            get { return _kind; }
            set
            {
                if (_kind == value)
                    return;
                _kind = value;
                RaisePropertyChanged("kind");
            }
        }

        private String _recommend; // おすすめ
        public string recommend
        {
            get { return _recommend; }
            set
            {
                if (_recommend == value)
                    return;
                _recommend = value;
                RaisePropertyChanged("recommend");
            }
        }
        /// <summary>
        /// おすすめの変更ボタンを押したとき
        /// </summary>
        private void OpenReccomendDialog()
        {
            // getRecommend fetches the list and getRecommendFinish opens the dialog with it.
            Do(getRecommend,getRecommendFinish);
        }
        /// <summary>
        /// おすすめリストを取得
        /// </summary>
        private void getRecommend()
        {
            error = "";
            try
            {
                Recommendlist = router.api.getRecommend();
                // An empty list is treated as a failure, so the dialog is never opened without
                // choices.
                if (Recommendlist.Count() == 0)
                    error = "エラーが発生しました。";
            }
            catch (WiFiCannnotUse ex)
            {
                XLog.d("WiFiCannnotUse" + ex);
                error = "有効なネットワークがありません。";
            }
            catch (ApiServerCannotConnected ex)
            {
                XLog.d("ApiServerCannotConnected" + ex);
                error = "ルーターに接続できません。";
            }
            catch (Exception ex)
            {
                XLog.d("Exception" + ex);
                error = "エラーが発生しました。";
            }
        }
        private void getRecommendFinish()
        {
            if (!error.IsNullOrEmpty())
            {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                popup.Open();
                context.next(PageType.Splash);
                return;
            }
            // Values are read back from device_edit after Open returns, since the dialog gets the
            // same context that holds the shared object.
            RecommendViewModel dialog = new RecommendViewModel(context, Recommendlist);
            dialog.Open();
            // setRecommend rebuilds every text and toggle and takes a new recommend_save snapshot
            // from the chosen recommend, so the following setUserCustom finds them equal and shows
            // the recommend name.
            setRecommend();
            setUserCustom();
        }

        private String _filter; // フィルター
        public string filter
        {
            get { return _filter; }
            set
            {
                if (_filter == value)
                    return;
                _filter = value;
                RaisePropertyChanged("filter");
            }
        }
        /// <summary>
        /// フィルターの変更ボタンを押したとき
        /// </summary>
        private void OpenFilterDialog()
        {
            // getFilter fetches the list and getFilterFinish opens the dialog with it.
            Do(getFilter,getFilterFinish);
        }
        /// <summary>
        /// フィルターリストを取得
        /// </summary>
        private void getFilter()
        {
            error = "";
            try
            {
                Filterlist = router.api.getFilter();
                // As with recommends, an empty filter list counts as an error.
                if (Filterlist.Count() == 0)
                    error = "エラーが発生しました。";
            }
            catch (WiFiCannnotUse ex)
            {
                XLog.d("WiFiCannnotUse" + ex);
                error = "有効なネットワークがありません。";
            }
            catch (ApiServerCannotConnected ex)
            {
                XLog.d("ApiServerCannotConnected" + ex);
                error = "ルーターに接続できません。";
            }
            catch (Exception ex)
            {
                XLog.d("Exception" + ex);
                error = "エラーが発生しました。";
            }
        }
        private void getFilterFinish()
        {
            if (!error.IsNullOrEmpty())
            {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, error);
                popup.Open();
                context.next(PageType.Splash);
                return;
            }
            FilterViewModel dialog = new FilterViewModel(context, Filterlist);
            dialog.Open();
            // The filter text is taken straight from the model's filter name; the custom marker is
            // then recomputed because the filter id takes part in recommendEquals.
            filter = device_edit.recommend.filter.name;
            setUserCustom();
        }

        private String _timer; // タイマー
        public string timer
        {
            get { return _timer; }
            set
            {
                if (_timer == value)
                    return;
                _timer = value;
                RaisePropertyChanged("timer");
            }
        }

        private String _schedule;
        public string schedule
        {
            get { return _schedule; }
            set
            {
                if (_schedule == value)
                    return;
                _schedule = value;
                RaisePropertyChanged("schedule");
            }
        }

        private String _repeat;
        public string repeat
        {
            get { return _repeat; }
            set
            {
                if (_repeat == value)
                    return;
                _repeat = value;
                RaisePropertyChanged("repeat");
            }
        }
        /// <summary>
        /// Repeat ボタンのEnable処理
        /// </summary>
        private void setRepeatIsEnable()
        {
            // 一つでもonならEnableにする
            if (_timerToggle || _scheduleToggle)
            {
                // The repeat text is rebuilt from the model's day list whenever repeat becomes
                // relevant.
                repeatIsEnable = true;
                repeat = FormatForDisplay.getDisRepeat(device_edit.recommend.timer.day);
            }
            else
            {
                repeatIsEnable = false;
                // With both timer and schedule off, repeat shows FREE and the repeat button is
                // disabled.
                repeat = FREE;
            }
            // Needed so the button asks CanrepeatBtn again; changing repeatIsEnable alone does not
            // update it.
            repeatBtnCommand.RaiseCanExecuteChanged();  
        }

        private bool _filterToggle;
        public bool filterToggle
        {
            get { return _filterToggle; }
            set
            {
                if (_filterToggle == value)
                    return;
                // Order matters: the backing field is set first because setFilter reads it, and
                // the model is written before setUserCustom so the comparison sees the new value.
                _filterToggle = value;
                RaisePropertyChanged("filterToggle");
                device_edit.recommend.filter.enabled = value;
                setFilter();
                setUserCustom();
                // The history button depends on the filter toggle, so its enabled state is
                // refreshed here.
                historyBtnCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// filterを設定する
        /// </summary>
        private void setFilter()
        {
            if (_filterToggle)
            {
                // When the filter is on, the model's filter name is shown; otherwise FREE.
                filter = device_edit.recommend.filter.name;
            }
            else
            {
                filter = FREE;
            }
        }

        private bool _scheduleToggle;
        public bool scheduleToggle
        {
            get { return _scheduleToggle; }
            set
            {
                if (_scheduleToggle == value)
                    return;
                _scheduleToggle = value;
                RaisePropertyChanged("scheduleToggle");
                // The model is updated before setSchedule and setUserCustom so both read the new
                // flag.
                device_edit.recommend.timer.scheduleEnabled = value;
                setSchedule();
                setUserCustom();
            }
        }
        /// <summary>
        /// スケジュールを設定する
        /// </summary>
        private void setSchedule()
        {
            if (_scheduleToggle)
            {
                // The display text is built from the model's start and stop times.
                schedule = FormatForDisplay.getDisplaySchedule(device_edit.recommend.timer.start, device_edit.recommend.timer.stop);
            }
            else
            {
                schedule = FREE;
            }
            // Each change to schedule or timer rechecks whether repeat should stay enabled.
            setRepeatIsEnable();
        }

        private bool _timerToggle;
        public bool timerToggle
        {
            get { return _timerToggle; }
            set
            {
                if (_timerToggle == value)
                    return;
                _timerToggle = value;
                RaisePropertyChanged("timerToggle");
                // As with the schedule toggle, the model is written first, then the text and the
                // custom marker.
                device_edit.recommend.timer.timerEnabled = value;
                setTimer();
                setUserCustom();
            }
        }
        /// <summary>
        /// タイマーを設定する
        /// </summary>
        private void setTimer()
        {
            if (_timerToggle)
            {
                // The display text is built from the model's limit.
                timer = FormatForDisplay.getDisTimer(device_edit.recommend.timer.limit);
            }
            else
            {
                timer = FREE;
            }
            setRepeatIsEnable();
        }

        private Livet.Commands.ViewModelCommand _infoBtnCommand;
        public Livet.Commands.ViewModelCommand infoBtnCommand
        {
            get
            {
                // Created on first access and reused after that; the other commands follow the
                // same pattern.
                if (_infoBtnCommand == null)
                {
                    _infoBtnCommand = new Livet.Commands.ViewModelCommand(infoBtn);
                }
                return _infoBtnCommand;
            }
        }
        /// <summary>
        /// 機器情報を確認するボタンが押されたときの動作
        /// </summary>
        public void infoBtn()
        {
            DeviceDetailViewModel model = new DeviceDetailViewModel(context);
            model.Open();
            // The name may have been edited through context in the detail dialog, so the bound
            // text is read again; the name takes part in compareDeviceInfo.
            kind = device_edit.name;
        }

        private Livet.Commands.ViewModelCommand _timerBtnCommand;
        public Livet.Commands.ViewModelCommand timerBtnCommand
        {
            get
            {
                if (_timerBtnCommand == null)
                {
                    _timerBtnCommand = new Livet.Commands.ViewModelCommand(timerBtn);
                }
                return _timerBtnCommand;
            }
        } 
        /// <summary>
        /// タイマーを編集するボタンが押されたときの動作
        /// </summary>
        public void timerBtn()
        {
            TimerViewModel model = new TimerViewModel(context);
            model.Open();
            // The timer text is refreshed from device_edit, honouring the toggle. The limit takes
            // part in recommendEquals, so the custom marker is recomputed.
            setTimer();
            setUserCustom();
        }

        private Livet.Commands.ViewModelCommand _scheduleBtnCommand;
        public Livet.Commands.ViewModelCommand scheduleBtnCommand
        {
            get
            {
                if (_scheduleBtnCommand == null)
                {
                    _scheduleBtnCommand = new Livet.Commands.ViewModelCommand(scheduleBtn);
                }
                return _scheduleBtnCommand;
            }
        }
        /// <summary>
        /// スケジュールを編集するボタンが押されたときの動作
        /// </summary>
        public void scheduleBtn()
        {
            ScheduleViewModel model = new ScheduleViewModel(context);
            model.Open();
            // The schedule text is refreshed from device_edit after the dialog, then the custom
            // marker is recomputed because start and stop take part in recommendEquals.
            setSchedule();
            setUserCustom();
        }

        private Livet.Commands.ViewModelCommand _repeatBtnCommand;
        public Livet.Commands.ViewModelCommand repeatBtnCommand
        {
            get
            {
                if (_repeatBtnCommand == null)
                {
                    // The command uses CanrepeatBtn to decide whether the button is enabled.
                    _repeatBtnCommand = new Livet.Commands.ViewModelCommand(repeatBtn, CanrepeatBtn);
                }
                return _repeatBtnCommand;
            }
        }
        /// <summary>
        /// リピートはタイマーかスケジュールが on だと enable になる
        /// </summary>
        /// <returns></returns>
        public bool CanrepeatBtn()
        {
            // Returns the cached flag; it changes only through setRepeatIsEnable, which also
            // raises CanExecuteChanged.
            return repeatIsEnable;
        }
        /// <summary>
        /// リピートを編集するボタンが押されたときの動作
        /// </summary>
        public void repeatBtn()
        {
            RepeatViewModel model = new RepeatViewModel(context);
            model.Open();
            //stateのmodelの方でデータを編集したのでviewModelのコピーデータを編集
            repeat = FormatForDisplay.getDisRepeat(device_edit.recommend.timer.day);
            // Repeat days take part in recommendEquals, so the custom marker is recomputed.
            setUserCustom();
        }

        private Livet.Commands.ListenerCommand<string> _historyBtnCommand;
        public  Livet.Commands.ListenerCommand<string> historyBtnCommand
        {
            get
            {
                if (_historyBtnCommand == null)
                {
                    // The command's string parameter reaches historyBtn but is not used there.
                    _historyBtnCommand = new Livet.Commands.ListenerCommand<string>(historyBtn, CanhistoryBtn);
                }
                return _historyBtnCommand;
            }
        }
        /// <summary>
        /// 履歴はフィルターがon だと enable になる
        /// </summary>
        /// <returns></returns>
        public bool CanhistoryBtn()
        {
            if(router.detail != null)
            {
                // In light mode history is never available, whatever the filter toggle; a missing
                // router.detail skips this check.
                if (router.detail.mode == Mode.Light) // ライト版は使用不可
                return false;
            }

            // History needs the filter to be on; only the filterToggle setter refreshes this
            // state.
            if (!_filterToggle) // 履歴はフィルターがon を前提とする
                return false;
            return true;
        }
        /// <summary>
        /// 履歴ボタンが押されたときの動作
        /// </summary>
        public void historyBtn(string parameter)
        {
            // Leaves for the history page without saving; unsaved edits stay only in device_edit
            // and context.deviceInfo_edit.
            context.next(PageType.KidsTimer2_History);
        }

        private Livet.Commands.ViewModelCommand _recomendBtnCommand;
        public Livet.Commands.ViewModelCommand recomendBtnCommand
        {
            get
            {
                if (_recomendBtnCommand == null)
                {
                    _recomendBtnCommand = new Livet.Commands.ViewModelCommand(recomendBtn);
                }
                return _recomendBtnCommand;
            }
        }
        /// <summary>
        /// おすすめ変更ボタンが押されたときの動作
        /// </summary>
        public void recomendBtn()
        {
            // Same flow as the dialog helper: fetch the list, then open the recommend dialog.
            OpenReccomendDialog();
        }
        private Livet.Commands.ViewModelCommand _filterBtnCommand;
        public Livet.Commands.ViewModelCommand filterBtnCommand
        {
            get
            {
                if (_filterBtnCommand == null)
                {
                    // The button is enabled only after a license check has found a key.
                    _filterBtnCommand = new Livet.Commands.ViewModelCommand(filterBtn, CanfilterBtn);
                }
                return _filterBtnCommand;
            }
        }
        /// <summary>
        /// フィルター変えるボタンはライセンスが契約済みならenable
        /// </summary>
        /// <returns></returns>
        public bool CanfilterBtn()
        {
            // Starts false and is set only by getLisence, so the button stays disabled until a key
            // is found.
            return licenseEnabled;
        }
        /// <summary>
        /// フィルター変更ボタンが押されたときの動作
        /// </summary>
        public void filterBtn()
        {
            OpenFilterDialog();
        }

        #endregion
    }
}
