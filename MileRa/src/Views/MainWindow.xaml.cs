/*
 * Main window. Left-button presses that reach the window start DragMove, letting the user move it
 * by dragging its surface.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MileRa.Views
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove needs the left button held, which this handler guarantees.
            this.DragMove();
        }
    }
}
