using System.Windows;
using MileRa.ViewModels;
using MileRa.Views;

namespace MileRa
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var vm = new MainWindowViewModel();
            new MainWindow { DataContext = vm }.Show();
            vm.Initialize();
        }
    }
}
