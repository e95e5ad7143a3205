using System.Windows.Controls.Primitives;

namespace MileRa.Views
{
    /// <summary>
    /// SmallDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SmallDialog
    {
        public SmallDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the window by the drag distance, so dragging the background Thumb drags the whole
        /// dialog.
        /// </summary>
        private void WindowBackground_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Left += e.HorizontalChange;
            Top += e.VerticalChange;
        }
    }
}
