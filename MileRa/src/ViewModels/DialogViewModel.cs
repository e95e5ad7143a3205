using Livet;

namespace MileRa.ViewModels
{
    /// <summary>
    /// ダイアログ・ポップアップ・進捗ウィンドウの DataContext。CurrentViewModel を表示する。
    /// </summary>
    public class DialogViewModel : ViewModel
    {
        private ViewModel _CurrentViewModel;
        public ViewModel CurrentViewModel {
            get { return _CurrentViewModel; }
            set {
                _CurrentViewModel = value;
                RaisePropertyChanged("CurrentViewModel");
            }
        }
    }
}
