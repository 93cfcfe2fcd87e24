// Used by ConverterWindow: reorders the rows of a ListView by dragging,
// raising ProcessDrop (or moving the row itself when nobody handles it).
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalleVex.Widget.VideoConverter
{
    /// <summary>
    /// Adds drag-to-reorder to a ListView. A left press over a row arms a drag, and moving past the
    /// system drag distance starts DoDragDrop with that row's item. A drop then reorders the
    /// ObservableCollection behind ItemsSource, or hands the move to ProcessDrop handlers. ItemType
    /// must be a class because the dragged data is read back with 'as'.
    /// </summary>
    public class ListViewDragDropManager<ItemType> where ItemType : class
    {
        private ListView listView;
        /// <summary>
        /// Row index under the press, or -1 when the press missed every row.
        /// </summary>
        private int indexToSelect = -1;
        /// <summary>
        /// Press point in listView coordinates, compared with later mouse positions to tell a click
        /// from a drag.
        /// </summary>
        private Point ptMouseDown;
        /// <summary>
        /// True from a press on a row until a drag ends or listViewOut is called.
        /// </summary>
        private bool canInitiateDrag;
        /// <summary>
        /// Stops a second drag from starting while DoDragDrop is still running.
        /// </summary>
        private bool isDragInProgress;

        public ListViewDragDropManager(ListView listView)
        {
            this.ListView = listView;
        }

        /// <summary>
        /// When any handler is attached, the drop moves nothing itself; handlers do the move and
        /// set the effects reported back to the drag source.
        /// </summary>
        public event EventHandler<ProcessDropEventArgs<ItemType>> ProcessDrop;

        public bool ShowDragAdorner { get; set; }

        public double DragAdornerOpacity { get; set; }

        public ListView ListView
        {
            get { return listView; }
            set
            {
                // Assigning the same list again returns early, so handlers are never attached
                // twice.
                if (listView == value)
                    return;
                // The old list loses its handlers before the new one is hooked; assigning null
                // only detaches.
                if (listView != null)
                {
                    listView.PreviewMouseLeftButtonDown -= listView_PreviewMouseLeftButtonDown;
                    listView.PreviewMouseMove -= listView_PreviewMouseMove;
                    listView.Drop -= listView_Drop;
                }
                listView = value;
                if (listView != null)
                {
                    // AllowDrop must be true for the Drop event to be raised.
                    listView.AllowDrop = true;
                    listView.PreviewMouseLeftButtonDown += listView_PreviewMouseLeftButtonDown;
                    listView.PreviewMouseMove += listView_PreviewMouseMove;
                    listView.Drop += listView_Drop;
                }
            }
        }

        /// <summary>
        /// The pointer left the list: a drag that has not started yet is given up.
        /// </summary>
        public void listViewOut()
        {
            canInitiateDrag = false;
            indexToSelect = -1;
        }

        private void listView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Preview events run before the row handles the click, so the pressed row is captured
            // here.
            indexToSelect = IndexUnderDragCursor;
            canInitiateDrag = indexToSelect > -1;
            if (canInitiateDrag)
                ptMouseDown = MouseUtilities.GetMousePosition(listView);
        }

        private void listView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Ignored unless a row press is armed, no drag is running and the left button is still
            // down.
            if (!canInitiateDrag || isDragInProgress || e.LeftButton != MouseButtonState.Pressed)
                return;
            Point pt = MouseUtilities.GetMousePosition(listView);
            // Movement below the system minimum on both axes counts as a click. Example: with
            // minimums of 4 and 4, a move of (3, 2) is ignored and a move of (3, 5) starts a drag.
            if (Math.Abs(pt.X - ptMouseDown.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(pt.Y - ptMouseDown.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            // The pressed row is selected so that the dragged item is that row's item.
            listView.SelectedIndex = indexToSelect;
            ItemType selectedItem = listView.SelectedItem as ItemType;
            if (selectedItem == null)
                return;
            isDragInProgress = true;
            try
            {
                // DoDragDrop blocks until the drop or cancel; the finally block resets the flags
                // for the next press even when it throws.
                DragDrop.DoDragDrop(listView, selectedItem, DragDropEffects.Move | DragDropEffects.Link);
            }
            finally
            {
                isDragInProgress = false;
                canInitiateDrag = false;
            }
        }

        private void listView_Drop(object sender, DragEventArgs e)
        {
            // Drops whose data has no ItemType format are ignored and left unhandled.
            if (!e.Data.GetDataPresent(typeof(ItemType)))
                return;
            ItemType data = e.Data.GetData(typeof(ItemType)) as ItemType;
            // Reordering needs an ObservableCollection source; any other source ignores the drop.
            ObservableCollection<ItemType> itemsSource = listView.ItemsSource as ObservableCollection<ItemType>;
            if (data == null || itemsSource == null)
                return;

            // -1 when the item was dragged in from another list.
            int oldIndex = itemsSource.IndexOf(data);
            int newIndex = IndexUnderDragCursor;
            // A drop below the last row targets the last index. Example: with 5 items, a drop in
            // empty space gives newIndex 4; an empty collection returns.
            if (newIndex < 0)
            {
                if (itemsSource.Count == 0)
                    return;
                newIndex = itemsSource.Count - 1;
            }
            // Dropping a row on itself changes nothing.
            if (oldIndex == newIndex)
                return;

            if (ProcessDrop != null)
            {
                ProcessDropEventArgs<ItemType> args = new ProcessDropEventArgs<ItemType>(itemsSource, data, oldIndex, newIndex, e.AllowedEffects);
                ProcessDrop(this, args);
                e.Effects = args.Effects;
            }
            else
            {
                // Items from this list are moved; items from elsewhere are inserted at the drop
                // row.
                if (oldIndex > -1)
                    itemsSource.Move(oldIndex, newIndex);
                else
                    itemsSource.Insert(newIndex, data);
                e.Effects = DragDropEffects.Move;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Hit-tests each generated row container against the mouse position in that row's own
        /// coordinates. Rows without a container, such as virtualized ones, are skipped, and -1
        /// means the pointer is over no row.
        /// </summary>
        private int IndexUnderDragCursor
        {
            get
            {
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    ListViewItem item = listView.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                    if (item == null)
                        continue;
                    Point pt = MouseUtilities.GetMousePosition(item);
                    Rect bounds = VisualTreeHelper.GetDescendantBounds(item);
                    if (bounds.Contains(pt))
                        return i;
                }
                return -1;
            }
        }
    }
}
