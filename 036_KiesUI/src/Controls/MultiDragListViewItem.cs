using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Item of a MultiDragListView. Pressing an item that is already selected, with no Ctrl or
    /// Shift, keeps the whole selection so that it can be dragged; the selection moves to the
    /// pressed item only if the button comes up again without a move.
    /// </summary>
    public class MultiDragListViewItem : ListViewItem
    {
        private bool _selectOnMouseUp = false;

        /// <summary>
        /// The item pressed and not yet moved or released, shared by all items; views clear it
        /// when they unload.
        /// </summary>
        public static MultiDragListViewItem CurrentItem;

        /// <summary>
        /// The item's check mark, kept with its selection by the list overlay.
        /// </summary>
        public static readonly DependencyProperty IsItemCheckedProperty =
            DependencyProperty.Register("IsItemChecked", typeof(bool), typeof(MultiDragListViewItem), new FrameworkPropertyMetadata(false));

        public bool IsItemChecked
        {
            get { return (bool)GetValue(IsItemCheckedProperty); }
            set { SetValue(IsItemCheckedProperty, value); }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (IsSelected && Keyboard.Modifiers == ModifierKeys.None)
            {
                _selectOnMouseUp = true;
                CurrentItem = this;
                Focus();
                e.Handled = true;
                return;
            }
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _selectOnMouseUp = false;
            CurrentItem = null;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (_selectOnMouseUp)
            {
                _selectOnMouseUp = false;
                base.OnMouseLeftButtonDown(e);
            }
            CurrentItem = null;
            base.OnMouseLeftButtonUp(e);
        }
    }
}
