/*
 * A list view that picks its container type, reports view-type changes, finds its items panel,
 * scrolls to items and selects by drawing a rectangle. Rubber-band selection runs over three
 * preview mouse handlers that share the adorner, start point and drag flag. It only works after
 * CreateGroupTilePanelDragAdorner has put an adorner on the list. A press on empty space starts
 * the drag, each move updates the rectangle and the selection, and the release ends it.
 */
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Kies.UI.Util;

namespace Kies.UI.Controls
{
    /// <summary>
    /// The plug-in views' list: sorted by its columns, filtered, shown as a list or as
    /// thumbnails (CurrentViewType), with MultiDragListViewItem containers so that a selection
    /// can be dragged whole, and a selection rectangle drawn with the mouse over empty space.
    /// </summary>
    public class MultiDragListView : MultiFilterSupportedListView
    {
        /// <summary>
        /// Bubbles up from the list, raised by OnCurrentViewTypeChanged.
        /// </summary>
        public static readonly RoutedEvent ApplyGroupingStyleEvent =
            EventManager.RegisterRoutedEvent("ApplyGroupingStyle", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MultiDragListView));

        /// <summary>
        /// Raised when the view type changes, for the view to set the style of that type.
        /// </summary>
        public event RoutedEventHandler ApplyGroupingStyle
        {
            add { AddHandler(ApplyGroupingStyleEvent, value); }
            remove { RemoveHandler(ApplyGroupingStyleEvent, value); }
        }

        /// <summary>
        /// The callback runs only when the value really changes, so the default LIST_VIEW raises no
        /// event until the type moves away from it.
        /// </summary>
        public static readonly DependencyProperty CurrentViewTypeProperty =
            DependencyProperty.Register("CurrentViewType", typeof(ViewType), typeof(MultiDragListView),
                new FrameworkPropertyMetadata(ViewType.LIST_VIEW, OnCurrentViewTypeChanged));

        public ViewType CurrentViewType
        {
            get { return (ViewType)GetValue(CurrentViewTypeProperty); }
            set { SetValue(CurrentViewTypeProperty, value); }
        }

        static void OnCurrentViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MultiDragListView)d).RaiseEvent(new RoutedEventArgs(ApplyGroupingStyleEvent));
        }

        /// <summary>
        /// Height of one row in list view.
        /// </summary>
        public static readonly DependencyProperty ChildItemHeightProperty =
            DependencyProperty.Register("ChildItemHeight", typeof(double), typeof(MultiDragListView), new FrameworkPropertyMetadata(20.0));

        public double ChildItemHeight
        {
            get { return (double)GetValue(ChildItemHeightProperty); }
            set { SetValue(ChildItemHeightProperty, value); }
        }

        public bool IsShowingContextMenu { get; set; }

        public bool IsShowingOtherContextMenu { get; set; }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiDragListViewItem();
        }

        /// <summary>
        /// Items that are already MultiDragListViewItem are used as their own containers; every
        /// other item gets one from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MultiDragListViewItem;
        }

        /// <summary>
        /// The panel that holds the item containers, once the list is shown.
        /// </summary>
        public Panel GetPanel()
        {
            // The ItemsPresenter is the first one found depth first, and its first visual child is
            // the items panel. The method returns null before the template has been applied.
            ItemsPresenter presenter = VisualTreeHelperEx.FindChildElementByType<ItemsPresenter>(this);
            if (presenter == null || VisualTreeHelper.GetChildrenCount(presenter) == 0)
                return null;
            return VisualTreeHelper.GetChild(presenter, 0) as Panel;
        }

        public void ScrollToViewByIndex(int index)
        {
            // An index outside 0..Items.Count-1 does nothing.
            if (index >= 0 && index < Items.Count)
                ScrollIntoView(Items[index]);
        }

        public void ScrollToVirtualizingStackPanelkPanel(DataRowView row)
        {
            // A null row, or one that is not in Items, does nothing.
            if (row != null && Items.Contains(row))
                ScrollIntoView(row);
        }

        /// <summary>
        /// Replaces the selection with the given items in one step.
        /// </summary>
        public void SetSelectedItemsByForce(IEnumerable items)
        {
            // SetSelectedItems is protected on the base list, so this method exposes it to the
            // views.
            SetSelectedItems(items);
        }

        #region selection rectangle
        /// <summary>
        /// Null until CreateGroupTilePanelDragAdorner succeeds. _dragStart is in the list's own
        /// coordinates.
        /// </summary>
        private TrackingSelectionAdorner _selectionAdorner;
        private Point _dragStart;
        private bool _isDragSelecting;

        /// <summary>
        /// Puts the selection rectangle on the items panel; the thumbnail views call it after each
        /// change of panel.
        /// </summary>
        public void CreateGroupTilePanelDragAdorner()
        {
            // The old adorner is removed from its own layer, so repeated calls never stack several
            // rectangles.
            if (_selectionAdorner != null)
            {
                AdornerLayer oldLayer = AdornerLayer.GetAdornerLayer(_selectionAdorner.AdornedElement);
                if (oldLayer != null)
                    oldLayer.Remove(_selectionAdorner);
                _selectionAdorner = null;
            }
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            // When there is no adorner layer above the list, _selectionAdorner stays null and drag
            // selection stays off.
            if (layer == null)
                return;
            // The fill is the border's color with a low alpha, and the border is one unit thick.
            _selectionAdorner = new TrackingSelectionAdorner(this, new SolidColorBrush(Color.FromArgb(0x40, 0x4E, 0x8D, 0xFA)), new SolidColorBrush(Color.FromRgb(0x4E, 0x8D, 0xFA)), 1.0);
            // Stays hidden until the first move of a drag.
            _selectionAdorner.Visibility = Visibility.Collapsed;
            layer.Add(_selectionAdorner);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            DependencyObject source = e.OriginalSource as DependencyObject;
            // A drag starts only on empty space (not an item or a scroll bar), only in a multiple
            // or extended selection mode, and only when the adorner exists. The base handler has
            // already run.
            if (_selectionAdorner != null && SelectionMode != SelectionMode.Single && source != null && source.FindParentElementByType<ListViewItem>() == null
                && source.FindParentElementByType<System.Windows.Controls.Primitives.ScrollBar>() == null)
            {
                _dragStart = e.GetPosition(this);
                _isDragSelecting = true;
                // Capturing the mouse means moves and the release still arrive when the pointer
                // leaves the list.
                CaptureMouse();
            }
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (!_isDragSelecting)
                return;
            Point current = e.GetPosition(this);
            _selectionAdorner.Visibility = Visibility.Visible;
            _selectionAdorner.UpdateLocation(_dragStart, current);

            // This Rect constructor orders the two corners, so dragging up or to the left works
            // too.
            Rect area = new Rect(_dragStart, current);
            for (int i = 0; i < Items.Count; i++)
            {
                // Only containers that exist and are visible are checked. Items without a
                // generated container keep their selection as it is.
                ListViewItem container = ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                if (container == null || !container.IsVisible)
                    continue;
                // Maps the item's bounds into the list's coordinates, the same space as area.
                Rect bounds = container.TransformToAncestor(this).TransformBounds(new Rect(container.RenderSize));
                bool inside = area.IntersectsWith(bounds);
                // Touched items are added. An item the rectangle leaves is removed only with no
                // modifier keys held. For example, if the rectangle covers items 0 to 4 and is
                // shrunk to 0 to 2, items 3 and 4 are deselected; with Ctrl held they stay
                // selected.
                if (inside && !SelectedItems.Contains(Items[i]))
                    SelectedItems.Add(Items[i]);
                else if (!inside && SelectedItems.Contains(Items[i]) && Keyboard.Modifiers == ModifierKeys.None)
                    SelectedItems.Remove(Items[i]);
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            if (!_isDragSelecting)
                return;
            _isDragSelecting = false;
            // Hides the rectangle and gives the mouse back. The selection stays as it is.
            _selectionAdorner.Visibility = Visibility.Collapsed;
            ReleaseMouseCapture();
        }
        #endregion
    }
}
