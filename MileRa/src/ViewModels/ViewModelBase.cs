/*
 * Base for page view models on Livet, exposing header, body and footer content from an R.Values
 * resource and answering IDataErrorInfo queries from a per-property error table. Footer commands
 * are created lazily and navigate through context.next to pages named in resource.Footer. By
 * default, Next, SkipGuest and RightButton are enabled only while every stored error message is
 * empty. Do runs work on a BackgroundWorker with optional retries and calls a completion action
 * from the worker's completion event, and WorkerCancelAsync stops it. RegisterTimerFunction,
 * TimerStart and TimerStop together give a debounced single-shot action.
 */
using Livet;
using System;
using Livet.Commands;
using MileRa.Apis;
using System.Windows.Threading;
using System.ComponentModel;
using MileRa.Utility;
using System.Collections.Generic;
using System.Windows.Controls;
using MileRa.ViewModels.Validation;
using System.Diagnostics;
using System.Linq;

namespace MileRa.ViewModels {
    public class ViewModelBase : ViewModel, System.ComponentModel.IDataErrorInfo {
        /// <summary>
        /// Assigned by subclass constructors; used for the session, the current page and
        /// navigation.
        /// </summary>
        protected Context context;

        /// <summary>
        /// Stops a pending debounced action so it does not fire after the page has been left.
        /// </summary>
        public virtual void OnPageMoved() {
            TimerStop();
        }

        /// <summary>
        /// With resource null every text property returns an empty string and every visibility
        /// returns Hidden, but Back, Next, Manual and SkipGuest read resource.Footer without that
        /// check.
        /// </summary>
        protected R.Values resource;
        public string HeaderText {
            get { return resource == null ? "" : resource.Header.Text; }
        }
        public string HeaderImage {
            get { return resource == null ? "" : resource.Header.Image; }
        }
        public string HeaderHintVisiblity {
            // Visibility is returned as a string for binding: IsHintVisible true gives Visible,
            // while false or no resource gives Hidden.
            get { return (resource == null) ? "Hidden" : (resource.Header.IsHintVisible) ? "Visible" : "Hidden"; }
        }
        public string BodyMessage {
            get { return resource == null ? "" : resource.Body.Msg; }
        }
        public string FooterCenterAddBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsCenterAddBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterLeftBackBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsLeftBackBtnVisible) ? "Visible" : "Hidden"; }
        }

        public string FooterLeftCancelBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsLeftCancelBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterCenterBackBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsCenterBackBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterCenterOkBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsCenterOkBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterCenterNextBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsCenterNextBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterCenterManualBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsCenterManualBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterCenterCloseBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsCenterCloseBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterCenterSkipGuestBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsCenterSkipGuestBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterRightNextBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsRightNextBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterRightAgreeBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsRightAgreeBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterRightSaveBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsRightSaveBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterRightOkBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsRightOkBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterRightDoneBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsRightDoneBtnVisible) ? "Visible" : "Hidden"; }
        }
        public string FooterRightCloseBtnVisibility {
            get { return (resource == null) ? "Hidden" : (resource.Footer.IsRightCloseBtnVisible) ? "Visible" : "Hidden"; }
        }

        /// <summary>
        /// The listener goes into CompositeDisposable, so disposing this view model detaches the
        /// handler from obj.
        /// </summary>
        protected void RegisterHandler<T>(T obj, Action<object, PropertyChangedEventArgs> func) where T : INotifyPropertyChanged {
            var listener = new Livet.EventListeners.PropertyChangedEventListener(obj);
            listener.RegisterHandler((sender, e) => {
                func(sender, e);
            });
            this.CompositeDisposable.Add(listener);
        }

        /// <summary>
        /// Delay read by each TimerStart, so a subclass can change it before starting.
        /// </summary>
        protected int TIMER_MILLSEC = 300;
        DispatcherTimer _timer;
        /// <summary>
        /// Tick handlers run in the order they were added, so the timer is stopped before func runs
        /// and each start fires func at most once. A second call replaces _timer and its function.
        /// </summary>
        protected void RegisterTimerFunction(Action func) {
            _timer = new DispatcherTimer();
            _timer.Tick += (sender, e) => {
                _timer.Stop();
            };
            _timer.Tick += (sender, e) => {
                func();
            };
        }
        /// <summary>
        /// Stopping before starting resets the countdown. Calls less than TIMER_MILLSEC apart
        /// therefore run the action only once, TIMER_MILLSEC after the last call. Throws if
        /// RegisterTimerFunction was never called.
        /// </summary>
        protected void TimerStart() {
            if (_timer == null) {
                throw new Exception("RegisterRefreshFunction Not Called!");
            }
            _timer.Stop();
            _timer.Interval = TimeSpan.FromMilliseconds(TIMER_MILLSEC);
            _timer.Start();
        }
        /// <summary>
        /// Does nothing if RegisterTimerFunction was never called.
        /// </summary>
        protected void TimerStop() {
            if (_timer == null) {
                return;
            }
            _timer.Stop();
        }
        /// <summary>
        /// A single attempt with no retry; the 2000 ms interval is never used because sleeping
        /// happens only before a second attempt.
        /// </summary>
        protected void Do(Action workFunc, Action completeFunc) {
            Do((i) => {
                workFunc();
                return true;
            }, completeFunc, 1, 2000);
        }
        BackgroundWorker _worker;
        /// <summary>
        /// Runs workFunc(attempt index) on a worker thread up to retryCount times and stops at the
        /// first true. It sleeps interval only between attempts. For example, retryCount 3 and
        /// interval 2000 allow at most 3 calls and about 4000 ms of sleep. If every attempt returns
        /// false, completeFunc still runs. With retryCount 0, workFunc is never called. _worker
        /// holds only the most recent worker, and only that worker's completion clears it.
        /// </summary>
        protected void Do(Func<int,bool> workFunc, Action completeFunc,int retryCount,long interval) {
            // The local copy lets the completion handler clear _worker only when no newer worker
            // has replaced it.
            var worker = _worker = new BackgroundWorker();
            _worker.WorkerSupportsCancellation = true;

            _worker.DoWork += (sender, e) => {
                bool result = false;
                for (var i = 0; i < retryCount; i++) {
                    if (i != 0) {
                        new TimeKeeper().Sleep(interval);
                    }
                    // This reads the field, which holds the most recently started worker, so
                    // cancelling that worker also stops loops of older workers still running; when
                    // the field is null the check is skipped.
                    if (_worker != null && _worker.CancellationPending) {
                        e.Cancel = true;
                        XLog.d("BackgroundWorker is stopped--");
                        return;
                    }
                    result = workFunc(i);
                    // Checked again after the attempt, so a cancel that arrives while workFunc
                    // runs skips completeFunc even when the attempt succeeded.
                    if (_worker != null && _worker.CancellationPending) {
                        e.Cancel = true;
                        XLog.d("BackgroundWorker is stopped--");
                        return;
                    }
                    if (result) {
                        return;
                    }
                }
                return;
            };
            _worker.RunWorkerCompleted += (sender, e) => {
                // An exception from workFunc surfaces here as a new Exception carrying only its
                // message; completeFunc is skipped and _worker is not cleared.
                if(e.Error != null) {
                    throw new Exception(e.Error.Message);
                }
                if (e.Cancelled) {
                    XLog.d("completeFunc is not processed");
                } else {
                    completeFunc();
                }
                if (_worker == worker) _worker = null;
            };

            _worker.RunWorkerAsync();
        }
        /// <summary>
        /// Only requests cancellation; the loop sees it at its next check, before or after an
        /// attempt, not during a sleep or inside workFunc.
        /// </summary>
        protected void WorkerCancelAsync() {
            if(_worker != null &&  _worker.IsBusy) {
                _worker.CancelAsync();
                XLog.d("Worcker cancel");
            }
        }
        /// <summary>
        /// True when no worker is tracked, for example after the last one completed; otherwise the
        /// tracked worker's pending-cancel flag.
        /// </summary>
        protected bool isBackgroundWorkerCancelled() {
            if(_worker == null) {
                return true;
            }
            XLog.d("" + _worker.CancellationPending);
            return _worker.CancellationPending;
        }
        /// <summary>
        /// Pushes a nested dispatcher frame that the Background-priority ExitFrames callback ends,
        /// so queued work of higher priority, such as input and rendering, runs before this
        /// returns.
        /// </summary>
        protected void DoEvents() {
            DispatcherFrame frames = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frames);
            Dispatcher.PushFrame(frames);
        }
        protected object ExitFrames(object frames) {
            ((DispatcherFrame)frames).Continue = false;
            return null;
        }

        #region CloseCommand

        ViewModelCommand _CloseCommand;
        /// <summary>
        /// Each command is built once and cached, so its execute and can-execute methods are bound
        /// on first access; the button re-queries only when RaiseCanExecuteChanged is called.
        /// </summary>
        public ViewModelCommand CloseCommand {
            get {
                if (_CloseCommand == null)
                    _CloseCommand = new ViewModelCommand(Close, CanClose);

                return _CloseCommand;
            }
        }

        public bool CanClose() {
            return true;
        }

        /// <summary>
        /// Closes the application's main window.
        /// </summary>
        public virtual void Close() {
            System.Windows.Application.Current.MainWindow.Close();
        }

        #endregion
        #region BackCommand

        ViewModelCommand _BackCommand;

        public ViewModelCommand BackCommand {
            get {
                if (_BackCommand == null)
                    _BackCommand = new ViewModelCommand(Back, CanBack);

                return _BackCommand;
            }
        }

        public virtual bool CanBack() {
            return true;
        }

        /// <summary>
        /// Requests cancellation of a running worker before navigating to the footer's previous
        /// page, so its completion action is skipped if the cancel is seen in time.
        /// </summary>
        public virtual void Back() {
            WorkerCancelAsync();
            var page = resource.Footer.PrevPage;
            context.next(page);

        }
        #endregion

        #region NextCommand

        ViewModelCommand _NextCommand;

        public ViewModelCommand NextCommand {
            get {
                if (_NextCommand == null)
                    _NextCommand = new ViewModelCommand(Next, CanNext);

                return _NextCommand;
            }
        }

        /// <summary>
        /// True when every stored message is null or empty; a property never validated has no entry
        /// and does not block. For example, User empty and Password with a message gives false.
        /// </summary>
        public virtual bool CanNext() {
            return _errors.All(a=>StringUtil.IsEmpty(a.Value));
        }
        public virtual bool Save() { return true;  }
        /// <summary>
        /// Save's result is ignored, and navigation to the footer's next page always follows.
        /// </summary>
        public virtual void Next() {
            Save();
            var page = resource.Footer.NextPage;
            context.next(page);
        }

        #endregion

        #region OkCommand

        ViewModelCommand _OkCommand;

        public ViewModelCommand OkCommand {
            get {
                if (_OkCommand == null)
                    _OkCommand = new ViewModelCommand(Ok, CanOk);

                return _OkCommand;
            }
        }

        /// <summary>
        /// Ok follows CanNext and Next, so overriding those also changes Ok.
        /// </summary>
        public virtual bool CanOk() {
            return CanNext();
        }

        public virtual void Ok() {
            Next();
        }
        #endregion

        #region InfoSaveCommand

        ViewModelCommand _InfoSaveCommand;

        public ViewModelCommand InfoSaveCommand {
            get {
                if (_InfoSaveCommand == null)
                    _InfoSaveCommand = new ViewModelCommand(InfoSave, CanInfoSave);

                return _InfoSaveCommand;
            }
        }

        public bool CanInfoSave() {
            return true;
        }

        public virtual void InfoSave() {
        }

        #endregion

        #region ManualCommand

        ViewModelCommand _ManualCommand;

        public ViewModelCommand ManualCommand {
            get {
                if (_ManualCommand == null)
                    _ManualCommand = new ViewModelCommand(Manual, CanManual);

                return _ManualCommand;
            }
        }

        public virtual bool CanManual() {
            return true;
        }

        /// <summary>
        /// Manual and SkipGuest both go to the footer's other page.
        /// </summary>
        public virtual void Manual() {
            var page = resource.Footer.AnotherPage;
            context.next(page);
        }

        #endregion

        #region SkipGuestCommand

        ViewModelCommand _SkipGuestCommand;

        public ViewModelCommand SkipGuestCommand {
            get {
                if (_SkipGuestCommand == null)
                    _SkipGuestCommand = new ViewModelCommand(SkipGuest, CanSkipGuest);

                return _SkipGuestCommand;
            }
        }

        /// <summary>
        /// Same rule as the default CanNext but kept separate, so a subclass can override either
        /// one alone.
        /// </summary>
        public virtual bool CanSkipGuest() {
            return _errors.All(a => StringUtil.IsEmpty(a.Value));
        }

        public virtual void SkipGuest() {
            var page = resource.Footer.AnotherPage;
            context.next(page);
        }

        #endregion

        #region LeftButtonCommand

        ViewModelCommand _LeftButtonCommand;

        public ViewModelCommand LeftButtonCommand {
            get {
                // Built without a can-execute method, so this command is always enabled.
                if (_LeftButtonCommand == null)
                    _LeftButtonCommand = new ViewModelCommand(LeftButton);

                return _LeftButtonCommand;
            }
        }

        public virtual void LeftButton() {
            Close();
        }

        #endregion

        #region RightButtonCommand

        ViewModelCommand _RightButtonCommand;

        public ViewModelCommand RightButtonCommand {
            get {
                if (_RightButtonCommand == null)
                    _RightButtonCommand = new ViewModelCommand(RightButton, CanRightButton);

                return _RightButtonCommand;
            }
        }

        /// <summary>
        /// Same rule as the default CanNext, but not overridable.
        /// </summary>
        public bool CanRightButton() {
            return _errors.All(a => StringUtil.IsEmpty(a.Value));
        }

        public virtual void RightButton() {
        }

        #endregion


        #region hintCommand

        Livet.Commands.ViewModelCommand _hintCommand;

        public Livet.Commands.ViewModelCommand hintCommand {
            get {
                if (_hintCommand == null)
                    _hintCommand = new Livet.Commands.ViewModelCommand(hint);

                return _hintCommand;
            }
        }

        /// <summary>
        /// Hands the help location for the current page to Process.Start.
        /// </summary>
        public void hint() {
            Process.Start(Constants.HtmlFile.getUri(context.current));
        }

        #endregion


        /// <summary>
        /// Keyed by property name; a null or empty message means the property is valid. setError
        /// overwrites, so each check replaces the previous result.
        /// </summary>
        protected Dictionary<string, string> _errors = new Dictionary<string, string>();
        /// <summary>
        /// Null means no object-level error; all errors are kept per property.
        /// </summary>
        virtual public string Error {
            get { return null; }
        }

        /// <summary>
        /// Unknown names give null, which WPF treats as no error.
        /// </summary>
        public string this[string columnName] {
            get {
                if (_errors.ContainsKey(columnName)) {
                    return _errors[columnName];
                }else {
                    return null;
                }
            }
        }

        public void setError(string name,string msg) {
            _errors[name] = msg;
            // Raising InputError lets summaries refresh; subclasses whose InputError getter
            // re-queries NextCommand also update the Next button this way.
            RaisePropertyChanged("InputError");
        }

    }
}
