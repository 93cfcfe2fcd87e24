/*
 * Adds rubber-band (drag-rectangle) selection to a ListBox through the UseDragAndSelect attached
 * property. Setting it to true makes the list add an adorner when it loads. The adorner hooks
 * preview mouse events on the root of the list's template. Mouse down records the start point and
 * either keeps or clears the current selection, depending on modifier keys. Each move then
 * captures the mouse, scrolls near the edges, redraws the rectangle and recomputes selection from
 * a hit test. Button up or loss of capture ends the drag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.List
{
    public class DragAndSelectAdorner : Adorner
    {
        #region Private Fileds

        /// <summary>
        /// Set in OnInitialized. Most members read it, so the adorner does nothing useful before
        /// initialization.
        /// </summary>
        private ListBox _ListElement = null;
        /// <summary>
        /// Nearest StoreUITemplate above the list. It stays null if there is none, and then edge
        /// scrolling is skipped.
        /// </summary>
        private FrameworkElement _ParentElement = null;
        private FrameworkElement _HandlerElement = null;

        private bool _isDragging = false;
        private Point _startPoint = new Point();
        private Rect _draggedRect = Rect.Empty;
        /// <summary>
        /// Containers that were selected before the drag began and should survive it. This is
        /// filled only when Ctrl or Shift is held at mouse down.
        /// </summary>
        private IList _selectedItems = new List<ListBoxItem>();
        /// <summary>
        /// ListBoxItems that intersect the drag rectangle, rebuilt on every mouse move.
        /// </summary>
        private IList _draggedItems = new List<ListBoxItem>();

        #endregion

        #region Public Fields

        public static readonly DependencyProperty UseDragAndSelectProperty =
            DependencyProperty.RegisterAttached("UseDragAndSelect", 
                typeof(bool), 
                typeof(DragAndSelectAdorner), 
                new PropertyMetadata(false, UseDragAndSelect_Changed)); 

        public static void SetUseDragAndSelect(DependencyObject sender, bool value)
        {
            sender.SetValue(UseDragAndSelectProperty, value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only switches which Loaded handler is attached. The adorner is added or removed at the
        /// list's next Loaded event, not at the moment the property changes.
        /// </summary>
        private static void UseDragAndSelect_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ListBox listView = sender as ListBox;
            if (listView != null && e.NewValue != null)
            {
                if ((bool)e.NewValue)
                {
                    listView.Loaded += Adorner_Loaded;
                    listView.Loaded -= Adorner_UnLoaded;
                }
                else
                {
                    listView.Loaded -= Adorner_Loaded;
                    listView.Loaded += Adorner_UnLoaded;
                }
            }
        }

        private static void Adorner_Loaded(object sender, RoutedEventArgs e)
        {
            ListBox listView = sender as ListBox;
            if (listView != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(listView);
                if (layer != null)
                {
                    layer.Add(new DragAndSelectAdorner(listView));
                }
            }
        }

        private static void Adorner_UnLoaded(object sender, RoutedEventArgs e)
        {
            ListBox listView = sender as ListBox;
            if (listView != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(listView);
                if (layer != null)
                {
                    foreach (var adorner in layer.GetAdorners(listView))
                    {
                        if (adorner is DragAndSelectAdorner)
                        {
                            layer.Remove(adorner);
                        }
                    }
                }
            }
        }

        #endregion

        #region Properties

        public Brush FillBrush { get; set; }
        public Pen StrokePen { get; set; }
        /// <summary>
        /// True only when the list allows multiple selection and the element under the pointer is
        /// templated by either the ListBox itself (empty space) or an unselected item with no Shift
        /// key held. Clicks on selected items and Shift-clicks on items are left to the ListBox's
        /// own handling.
        /// </summary>
        public bool CanDragAndSelect
        {
            get
            {
                if (this._ListElement.SelectionMode != SelectionMode.Single)
                {
                    FrameworkElement fwElement = Mouse.DirectlyOver as FrameworkElement;
                    if (fwElement != null)
                    {
                        fwElement = fwElement.TemplatedParent as FrameworkElement;
                        if (fwElement is ListBox)
                        {
                            return true;
                        }
                        else if (fwElement is ListBoxItem)
                        {
                            return !(fwElement as ListBoxItem).IsSelected && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift);
                        }
                    }
                }

                return false;
            }
        }

        #endregion

        #region Constructors & Initialization

        public DragAndSelectAdorner(ListBox adornedElement)
            : base(adornedElement)
        {
            // The default fill is red at alpha 77 of 255, about 30% opacity. The outline is a
            // 1-pixel black pen.
            this.FillBrush = new SolidColorBrush(Color.FromArgb(77, 255, 0, 0));
            this.StrokePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)), 1);
        }

        public DragAndSelectAdorner(ListBox adornedElement, Brush fillBrush, Pen strokePen)
            : base(adornedElement)
        {
            this.FillBrush = fillBrush;
            this.StrokePen = strokePen;
        }

        /// <summary>
        /// Walks up the visual tree until it finds a StoreUITemplate or runs out of parents. Mouse
        /// handlers go on the list's first visual child, so they attach only if the template is
        /// already applied at this point.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this._ListElement = this.AdornedElement as ListBox;
            this._ParentElement = this._ListElement;
            while (_ParentElement != null && !(this._ParentElement is StoreUITemplate))
            {
                this._ParentElement = VisualTreeHelper.GetParent(this._ParentElement) as FrameworkElement;
            }
            
            #region Control event handler

            if (VisualTreeHelper.GetChildrenCount(this._ListElement) > 0)
            {
                this._HandlerElement = VisualTreeHelper.GetChild(this._ListElement, 0) as FrameworkElement;
                if (this._HandlerElement != null)
                {
                    this._HandlerElement.PreviewMouseLeftButtonDown += this.HandlerElement_PreviewMouseLeftButtonDown;
                    this._HandlerElement.PreviewMouseMove += this.HandlerElement_PreviewMouseMove;
                    this._HandlerElement.PreviewMouseLeftButtonUp += this.HandlerElement_PreviewMouseLeftButtonUp;
                    this._HandlerElement.LostMouseCapture += this.HandlerElement_LostMouseCapture;
                }
            }

            #endregion
        }

        #endregion

        protected override void OnRender(DrawingContext drawingContext)
        {
            // When not dragging, start and end are both (0,0). The empty rectangle that results
            // draws nothing, which is how InvalidateVisual clears the band after a drag.
            Point start = this._isDragging ? this._startPoint : new Point();
            Point end = this._isDragging ? Mouse.GetPosition(this) : new Point();

            // Only the end point is clamped to the adorner's bounds. For example, start (20,30)
            // with the mouse at (-5,200) and ActualHeight 150 gives the rectangle (0,30)-(20,150).
            if (end.X < 0)
                end.X = 0;
            if (end.Y < 0)
                end.Y = 0;
            if (end.X > this.ActualWidth)
                end.X = this.ActualWidth;
            if (end.Y > this.ActualHeight)
                end.Y = this.ActualHeight;

            // This rectangle is also the hit-test area for UpdateDraggedItems. Because rendering
            // happens after InvalidateVisual returns, each selection update uses the rectangle
            // from the previous render.
            this._draggedRect = new Rect(start, end);
            // A zero-width or zero-height band still draws as a line, as long as one side is
            // non-zero.
            if (_draggedRect.Width > 0 || _draggedRect.Height > 0)
            {
                drawingContext.DrawRectangle(this.FillBrush, this.StrokePen, this._draggedRect);
            }
        }

        #region Event Handlers
        
        private void HandlerElement_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.CanDragAndSelect)
            {
                // The event is not marked handled, so the ListBox still processes the click, for
                // example to select the item under the pointer.
                this._isDragging = true;
                this._startPoint = Mouse.GetPosition(this);
                this.UpdateSelectedItems();
            }
        }

        private void HandlerElement_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (this._isDragging)
            {
                // Marking the move handled keeps it from reaching the list and its items during a
                // drag. Capture keeps moves arriving once the pointer leaves the list, so edge
                // scrolling continues.
                e.Handled = true;
                Mouse.Capture(this._HandlerElement);
                this.ScrollDraggedRegion();
                this.InvalidateVisual();
                this.UpdateSelection();
            }
        }

        private void HandlerElement_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this._isDragging)
            {
                // The flag is cleared before releasing capture, so the LostMouseCapture that
                // follows finds no drag in progress and does nothing.
                this._isDragging = false;
                this.InvalidateVisual();
                Mouse.Capture(null);
            }
        }

        private void HandlerElement_LostMouseCapture(object sender, MouseEventArgs e)
        {
            if (this._isDragging)
            {
                this._isDragging = false;
                this.InvalidateVisual();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// With Ctrl or Shift held, the containers of the current selection become the baseline.
        /// Otherwise the selection is cleared, so the drag selects only what it covers.
        /// </summary>
        private void UpdateSelectedItems()
        {
            this._selectedItems.Clear();
            if (Keyboard.IsKeyDown(Key.LeftCtrl)
                || Keyboard.IsKeyDown(Key.LeftShift)
                || Keyboard.IsKeyDown(Key.RightCtrl)
                || Keyboard.IsKeyDown(Key.RightShift))
            {
                for (int i = 0; i < this._ListElement.SelectedItems.Count; i++)
                {
                    this._selectedItems.Add(this._ListElement.ItemContainerGenerator.ContainerFromItem(this._ListElement.SelectedItems[i]));
                }
            }
            else
            {
                this._ListElement.UnselectAll();
            }
        }
        
        private void UpdateDraggedItems()
        {
            this._draggedItems.Clear();
            // The filter collects each ListBoxItem and skips its children, so an item is added
            // once however many of its parts intersect. Other elements are skipped but their
            // children are still searched. The result callback just continues, because the
            // collection is built in the filter.
            VisualTreeHelper.HitTest(this._ListElement,
                obj =>
                {
                    if (obj is ListBoxItem)
                    {
                        this._draggedItems.Add(obj);
                        return HitTestFilterBehavior.ContinueSkipSelfAndChildren;
                    }
                    return HitTestFilterBehavior.ContinueSkipSelf;
                }, 
                result => 
                {
                    return HitTestResultBehavior.Continue;
                },
                new GeometryHitTestParameters(new RectangleGeometry(this._draggedRect)));
        }

        /// <summary>
        /// Only generated containers are visited, and items without a container are skipped.
        /// Example: A and B are selected, then the user Ctrl-drags over B and C. B is toggled off,
        /// C turns on and A keeps its state. Without modifiers the baseline is empty, so exactly
        /// the covered items end up selected.
        /// </summary>
        private void UpdateSelection()
        {
            this.UpdateDraggedItems();
            for (int i = 0; i < this._ListElement.Items.Count; i++)
            {
                ListBoxItem item = this._ListElement.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (item == null)
                    continue;

                if (this._draggedItems.Contains(item))
                {
                    item.IsSelected = !this._selectedItems.Contains(item) || (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl));
                }
                else
                {
                    item.IsSelected = this._selectedItems.Contains(item);
                }
            }
        }

        /// <summary>
        /// Scrolls by one line per mouse move when the pointer is relative to the StoreUITemplate.
        /// It scrolls left past the left edge, right within 16 pixels of the right edge, up above y
        /// = 62 and down below the bottom.
        /// </summary>
        private void ScrollDraggedRegion()
        {
            if (this._ParentElement == null)
                return;

            Point point = Mouse.GetPosition(this._ParentElement);

            if (point.X < 0)
            {
                ScrollBar.LineLeftCommand.Execute(null, this._ListElement);
            }
            else if (point.X > this._ParentElement.ActualWidth - 16)
            {
                ScrollBar.LineRightCommand.Execute(null, this._ListElement);
            }

            if (point.Y < 62)
            {
                ScrollBar.LineUpCommand.Execute(null, this._ListElement);
            }
            else if (point.Y > this._ParentElement.ActualHeight)
            {
                ScrollBar.LineDownCommand.Execute(null, this._ListElement);
            }
        }

        #endregion
    }
}
