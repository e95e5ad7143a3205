/*
 * Code-behind for the popup window: dragging its background thumb adds each horizontal and
 * vertical change to Left and Top, so it moves.
 */
using System.Windows.Controls.Primitives;

namespace MileRa.Views
{
    /// <summary>
    /// Popup.xaml の相互作用ロジック
    /// </summary>
    public partial class Popup
    {
        public Popup()
        {
            InitializeComponent();
        }

        private void WindowBackground_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Left += e.HorizontalChange;
            Top += e.VerticalChange;
        }
    }
}
