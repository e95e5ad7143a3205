/*
 * Holds the main window's state: the current page view model and three modal windows for dialogs,
 * messages and progress, each in its own field. Initialize creates the Context bound to this
 * window and navigates to PageType.Splash. Each Show method first closes any open window of its
 * own kind, puts the content into that window's DialogViewModel, and opens it modally.
 * IsDialogOpened switches the shadow overlay between "Visible" and "Hidden".
 */
using System;
using Livet;
using System.Windows;
using System.Windows.Controls;
using MileRa.Utility;

namespace MileRa.ViewModels {
	public class MainWindowViewModel : Livet.ViewModel {

		private ViewModelBase _CurrentViewModel;
		public ViewModelBase CurrentViewModel {
			get {
				return _CurrentViewModel;
			}
			set {
				if (_CurrentViewModel == value)
					return;
				// The outgoing page gets OnPageMoved before it is replaced. The first assignment
				// has no outgoing page.
				if (_CurrentViewModel != null) {
					_CurrentViewModel.OnPageMoved();
				}
				_CurrentViewModel = value;
				RaisePropertyChanged("CurrentViewModel");
			}
		}

		private bool _IsDialogOpened;
		public bool IsDialogOpened {
			get { return _IsDialogOpened; }
			set {
				if (_IsDialogOpened == value)
					return;
				_IsDialogOpened = value;
				// Only ShadowVisibility raises a change; IsDialogOpened itself is not announced.
				ShadowVisibility = value ? "Visible" : "Hidden";
			}
		}

		private String _ShadowVisibility = "Hidden";
		public String ShadowVisibility {
			get { return _ShadowVisibility; }
			set {
				if (_ShadowVisibility == value)
					return;
				_ShadowVisibility = value;
				RaisePropertyChanged("ShadowVisibility");
			}
		}

		private Window _popup;
		private Window _dialog;
		private Window _progress;

		public void Initialize() {
			Context context = new Context(this);
			context.next(PageType.Splash);
		}

		public void ShowDialog<T>(T content, DialogType type) where T : ViewModel {
			
			// Only one dialog is kept: an open one is closed before the new window is created.
			CloseDialog();

			_dialog = createDialog(type);

			DialogViewModel vm = _dialog.DataContext as DialogViewModel;
			// If the window's DataContext is not a DialogViewModel, the window is created but
			// never shown.
			if (vm == null) return;
			vm.CurrentViewModel = content;

			IsDialogOpened = true;
			// Window.ShowDialog blocks until the window closes, so IsDialogOpened has to be set
			// before this call.
			_dialog.ShowDialog();
		}

		private Window createDialog(DialogType type){
			switch (type) {
				case DialogType.MINI:
					return new Views.MiniDialog();
				case DialogType.SMALL:
					return new Views.SmallDialog();
				case DialogType.MIDDLE:
					return new Views.MiddleDialog();
				// Any other dialog type falls back to the small dialog.
				default:
					return new Views.SmallDialog();
			}
		}

		public void CloseDialog() {
			if (_dialog == null) return;
			// All three windows share the same shadow flag, so closing any one of them hides the
			// shadow.
			IsDialogOpened = false;
			_dialog.Close();
			_dialog = null;
		}

		public void ShowMessage<T>(T content) where T : ViewModel {
			CloseMessage();
			_popup= new Views.Popup();
			DialogViewModel vm = _popup.DataContext as DialogViewModel;
			vm.CurrentViewModel = content;
			IsDialogOpened = true;
			_popup.ShowDialog();
		}

		public void CloseMessage() {
			if (_popup == null) return;
			IsDialogOpened = false;
			_popup.Close();
			_popup = null;
		}

		
		public void ShowProgress<T>(T content) where T : ViewModel {
			CloseProgress();
			_progress = new Views.Progress();
			DialogViewModel vm = _progress.DataContext as DialogViewModel;
			vm.CurrentViewModel = content;

			IsDialogOpened = true;
			_progress.ShowDialog();
		}


		public void CloseProgress() {
			if (_progress == null) return;
			IsDialogOpened = false;
			_progress.Close();
			_progress = null;
		}
	}
}
