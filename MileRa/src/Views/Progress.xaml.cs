/*
 * Code-behind for the progress window: its background drag handler adds each DragDelta offset to
 * Left and Top, so the window moves.
 */
using System.Windows.Controls.Primitives;

namespace MileRa.Views
{
    /// <summary>
    /// Progress.xaml の相互作用ロジック
    /// </summary>
    public partial class Progress
    {
        public Progress()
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
