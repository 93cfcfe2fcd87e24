using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using CalleVex.UI.Common;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Data;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    public class MultiDragListView : ListView
    {
        /// <summary>
        /// Defaults to true. When false, PanelLoad(true) returns before attaching anything, and
        /// ClearSelectionArea does nothing.
        /// </summary>
        public static DependencyProperty IsMultiSelectionEnabledProperty =
            DependencyProperty.Register("IsMultiSelectionEnabled", typeof(bool), typeof(MultiDragListView), new PropertyMetadata(true));

        public bool IsMultiSelectionEnabled
        {
            get { return (bool)GetValue(IsMultiSelectionEnabledProperty); }
            // Only this setter detaches the handlers. They are attached again by the next
            // PanelLoad(true), which runs after a style, panel or size change, and only if the
            // value is then true.
            set
            {
                SetValue(IsMultiSelectionEnabledProperty, value);
                PanelLoad(false);
            }
        }

        /// <summary>
        /// In tile mode this is a 1-based cell index, and 0 or less means no usable start. In stack
        /// mode it is a 0-based row index. Each press sets it, and in tile mode
        /// CalcMultiSelectionArea only ever lowers it during a drag.
        /// </summary>
        public int StartIndexOfSelection
        {
            get { return startIndexOfSelection; }
            set { startIndexOfSelection = value; }
        }

        /// <summary>
        /// Turned on by a press that starts a rubber band and off by ClearSelectionArea. Moves,
        /// focus changes and auto-scroll ticks extend the selection only while it is on.
        /// </summary>
        public bool IsSelecting
        {
            get { return bStartTrackingSelection; }
        }

        /// <summary>
        /// Set by PanelLoad; the handlers branch on which of the two is non-null.
        /// </summary>
        private VirtualizingStackPanel panelS;
        private VirtualizingTilePanel panelT;
        /// <summary>
        /// Rebuilt on every PanelLoad(true); it stays null when neither panel was found, and
        /// CalcMultiSelectionArea returns early in that case.
        /// </summary>
        private TrackingSelectionAdorner dragAdorner;

        private int startIndexOfSelection = -1;
        private int endIndexOfSelection = -1;

        /// <summary>
        /// Stack mode only. oldIndex is the last row handled, so moves that stay within one row are
        /// skipped. minIndex and maxIndex span every row touched in the drag, so rows the pointer
        /// has moved back over can be deselected.
        /// </summary>
        private int oldIndex = -1;
        private int minIndex = -1;
        private int maxIndex = -1;

        /// <summary>
        /// Detaching before the base call keeps each handler attached at most once, because
        /// PanelLoad(true) adds them all again.
        /// </summary>
        protected override void OnItemContainerStyleChanged(Style oldItemContainerStyle, Style newItemContainerStyle)
        {
            PanelLoad(false);
            base.OnItemContainerStyleChanged(oldItemContainerStyle, newItemContainerStyle);
            PanelLoad(true);
        }

        /// <summary>
        /// Same detach-then-reload pattern, so the new item host is searched for after the base has
        /// swapped the template.
        /// </summary>
        protected override void OnItemsPanelChanged(ItemsPanelTemplate oldItemsPanel, ItemsPanelTemplate newItemsPanel)
        {
            PanelLoad(false);
            base.OnItemsPanelChanged(oldItemsPanel, newItemsPanel);
            PanelLoad(true);
        }

        /// <summary>
        /// Only one of the two panels is expected. The stack panel wins when both are found. Each
        /// load removes the old adorner and adds a new one to the layer of whichever panel was
        /// found.
        /// </summary>
        private void PanelLoad(bool bLoad)
        {
            // Loading rebuilds everything from the current visual tree; unloading only removes the
            // handlers and leaves the panels and adorner as they were.
            if (bLoad)
            {
                if (!IsMultiSelectionEnabled)
                {
                    return;
                }

                // Reset first so that a failed search below leaves no presenter from an earlier
                // panel.
                scvPrsnt = null;
                // The previous adorner is taken out of whatever layer holds it, so repeated loads
                // never stack several rectangles.
                AdornerLayer oldAdornerLayer = dragAdorner != null ? dragAdorner.Parent as AdornerLayer : null;
                if (oldAdornerLayer != null)
                {
                    oldAdornerLayer.Remove(dragAdorner);
                }
                // Both panels are looked up; the stack branch below takes priority when both
                // exist.
                panelS = VisualTreeSearch.GetDescendantByType(this, typeof(VirtualizingStackPanel)) as VirtualizingStackPanel;
                panelT = VisualTreeSearch.GetDescendantByType(this, typeof(VirtualizingTilePanel)) as VirtualizingTilePanel;

                // Create event handlers
                this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ItemsPanel_PreviewMouseLeftButtonDown);
                // The handlers sit on the ListView itself, so presses on headers and scroll bars
                // arrive here too; the press handler filters those out.
                this.MouseMove += new MouseEventHandler(ItemsPanel_MouseMove);
                this.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ItemsPanel_PreviewMouseLeftUp);
                this.GotFocus += new RoutedEventHandler(CustomListView_GotFocus);

                // Create selection adorner
                AdornerLayer adornerLayer = null;
                if (panelS != null)
                {
                    // In Standard mode, containers are not reused for other items, so a container
                    // found by ContainerFromIndex keeps its item while it is held in downItem.
                    VirtualizingStackPanel.SetVirtualizationMode(panelS, VirtualizationMode.Standard);
                    adornerLayer = AdornerLayer.GetAdornerLayer(panelS);
                    // The fill has alpha 33 of 255, so items show through; opacity 1.0 leaves the
                    // brushes' own alpha in control.
                    dragAdorner = new TrackingSelectionAdorner(
                        panelS,
                        new SolidColorBrush(Color.FromArgb(33, 241, 212, 93)),
                        new SolidColorBrush(Color.FromRgb(185, 176, 145)),
                        1.0
                        );

                    // A Transparent background, unlike a null one, is hit-testable, so presses on
                    // empty space below or beside items still reach the handlers.
                    panelS.Background = new SolidColorBrush(Colors.Transparent);
                    panelS.IsItemsHost = true;

                    scvPrsnt = VisualTreeSearch.FindParentControlOfType(panelS, typeof(ScrollContentPresenter)) as ScrollContentPresenter;
                    if (scvPrsnt != null)
                    {
                        scvPrsnt.OnApplyTemplate();
                    }
                }
                else if (panelT != null)
                {
                    adornerLayer = AdornerLayer.GetAdornerLayer(panelT);
                    dragAdorner = new TrackingSelectionAdorner(
                        panelT,
                        new SolidColorBrush(Color.FromArgb(33, 241, 212, 93)),
                        new SolidColorBrush(Color.FromRgb(185, 176, 145)),
                        1.0
                        );

                    panelT.Background = new SolidColorBrush(Colors.Transparent);
                    panelT.IsItemsHost = true;

                    scvPrsnt = VisualTreeSearch.FindParentControlOfType(panelT, typeof(ScrollContentPresenter)) as ScrollContentPresenter;
                    if (scvPrsnt != null)
                    {
                        scvPrsnt.OnApplyTemplate();
                    }
                }

                // The adorner is added hidden; a press makes it visible and ClearSelectionArea
                // collapses it.
                if (adornerLayer != null && dragAdorner != null)
                {
                    dragAdorner.Visibility = Visibility.Hidden;
                    adornerLayer.Add(dragAdorner);
                }
            }
            else
            {
                // Delegates are equal when they share a target and a method, so these new
                // instances remove the ones added earlier; removing one that is not attached does
                // nothing.
                this.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(ItemsPanel_PreviewMouseLeftButtonDown);
                this.MouseMove -= new MouseEventHandler(ItemsPanel_MouseMove);
                this.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(ItemsPanel_PreviewMouseLeftUp);
                this.GotFocus -= new RoutedEventHandler(CustomListView_GotFocus);
            }
        }

        /// <summary>
        /// A size change alters tiles per row and the adorner layer, so any drag in progress is
        /// ended before the panel is loaded again.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            ClearSelectionArea();
            PanelLoad(false);
            base.OnRenderSizeChanged(sizeInfo);
            PanelLoad(true);
        }

        /// <summary>
        /// Reads the live keyboard state at the moment of the call, not the state recorded in the
        /// mouse event.
        /// </summary>
        private bool IsCtrlKekPressed
        {
            get
            {
                return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            }
        }

        private bool IsShiftPressed
        {
            get
            {
                return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            }
        }

        /// <summary>
        /// If an item takes focus while a tracked drag is under way, the rectangle is computed
        /// again at the pointer, so the selection goes back to matching it.
        /// </summary>
        private void CustomListView_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is MultiDragListViewItem &&
                Mouse.LeftButton == MouseButtonState.Pressed && bStartTrackingSelection)
            {
                if (panelS != null)
                    CalcMultiSelectionArea(Mouse.GetPosition(panelS));
                else CalcMultiSelectionArea(Mouse.GetPosition(panelT));
            }
        }

        /// <summary>
        /// Exists only while this control has mouse capture; see OnIsMouseCapturedChanged.
        /// </summary>
        private DispatcherTimer _autoScrollTimer;
        /// <summary>
        /// Tile mode scrolls 60 units per tick when the pointer is below ActualHeight plus
        /// VerticalOffset or above VerticalOffset. For example, with offset 0 and height 400, a
        /// pointer at Y 420 moves the offset to 60. Stack mode scrolls one line sideways when the
        /// pointer is left of 0 or right of ActualWidth. Each scroll is followed by a new selection
        /// computation.
        /// </summary>
        private void OnAutoScrollTimeout(object sender, EventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed && bStartTrackingSelection)
            {
                if (panelT != null)
                {
                    Point current = Mouse.GetPosition(panelT);
                    if (current.Y > (panelT.ActualHeight + panelT.VerticalOffset))
                    {
                        panelT.SetVerticalOffset(panelT.VerticalOffset + 60);
                        CalcMultiSelectionArea(current);
                    }
                    if (current.Y < panelT.VerticalOffset)
                    {
                        panelT.SetVerticalOffset(panelT.VerticalOffset - 60);
                        CalcMultiSelectionArea(current);
                    }

                }

                if (panelS != null)
                {
                    Point current = Mouse.GetPosition(panelS);
                    if (current.X > panelS.ActualWidth)
                    {
                        panelS.LineRight();
                        CalcMultiSelectionArea(current);
                    }
                    if (current.X < 0)
                    {
                        panelS.LineLeft();
                        CalcMultiSelectionArea(current);
                    }
                }
            }
        }

        /// <summary>
        /// Capture is taken in ItemsPanel_MouseMove, which starts the timer, and released in the
        /// release handler, which stops it. The null check ensures that at most one timer runs.
        /// SystemIdle priority lets ticks run only when the dispatcher has nothing more urgent.
        /// </summary>
        protected override void OnIsMouseCapturedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.IsMouseCaptured)
            {
                if (_autoScrollTimer == null)
                {
                    _autoScrollTimer = new DispatcherTimer(DispatcherPriority.SystemIdle);
                    _autoScrollTimer.Interval = TimeSpan.FromMilliseconds(200);
                    _autoScrollTimer.Tick += new EventHandler(OnAutoScrollTimeout);
                    _autoScrollTimer.Start();
                }
            }
            else if (_autoScrollTimer != null)
            {
                _autoScrollTimer.Stop();
                _autoScrollTimer.Tick -= new EventHandler(OnAutoScrollTimeout);
                _autoScrollTimer = null;
            }
            base.OnIsMouseCapturedChanged(e);
        }

        /// <summary>
        /// In stack mode this point is in content coordinates: X adds HorizontalOffset and Y adds
        /// itemHeight times VerticalOffset, so it stays fixed while the panel scrolls. In tile mode
        /// it is the raw panel position.
        /// </summary>
        private Point absolutelyStartPointOfPanel;
        private bool bStartTrackingSelection;
        /// <summary>
        /// Taken from the first realized child's DesiredSize on each press. This assumes uniform
        /// items, and a zero value makes the tile index math give 0.
        /// </summary>
        private double itemHeight;
        private double itemWidth;
        /// <summary>
        /// In stack mode this is relative to the panel; in tile mode it is translated into ListView
        /// coordinates. The release handler compares it with the release point to detect a click.
        /// </summary>
        private Point downPoint;
        /// <summary>
        /// The container under the press, or null when the press is on empty space or outside the
        /// index range.
        /// </summary>
        private MultiDragListViewItem downItem;

        /// <summary>
        /// Compares references. The foreach casts every selected item to DataRowView, so it throws
        /// InvalidCastException if the selection holds any other type.
        /// </summary>
        private bool IsAlreadySelectedItem(DataRowView drv)
        {
            foreach (DataRowView item in this.SelectedItems)
            {
                if (item == drv)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides whether a press starts a rubber band, works out the start index and start point,
        /// and prepares the snapshot that Ctrl merges use. Every early return leaves
        /// bStartTrackingSelection as it was, except when no panel is found.
        /// </summary>
        private void ItemsPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // if the scroll bar is down , we can not select the item in the aera
            ScrollBar scrollBar =
                        VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ScrollBar))
                        as ScrollBar;
            // A press on a scroll bar is left entirely to the scroll bar.
            if (scrollBar != null)
            {
                return;
            }

            if (panelS == null && panelT == null)
            {
                bStartTrackingSelection = false;
                return;
            }

            // if no items is in the aera, we will return directly.
            if (this.Items.Count <= 0)
            {
                return;
            }

            // Snapshot of the selection before this press. It is refreshed only when something is
            // selected, and CalcMultiSelectionArea combines it with the rectangle while Ctrl is
            // held.
            if (this.SelectedItems != null && this.SelectedItems.Count > 0)
            {
                _TmpSelectedItems.Clear();
                foreach (object item in this.SelectedItems)
                {
                    _TmpSelectedItems.Add(item);
                }
            }

            {
                // Inside an ancestor named "ui_lsvMusicList", a press within elements named
                // "ui_grdTitle" or "ui_cellCheck" of an item that is not already selected returns
                // here, so no rubber band starts from them.
                if (VisualTreeSearch.FindParentControlByName(sender, "ui_lsvMusicList") != null)
                {
                    if (VisualTreeSearch.FindParentControlByName(e.OriginalSource as UIElement, "ui_grdTitle") != null
                       || VisualTreeSearch.FindParentControlByName(e.OriginalSource as UIElement, "ui_cellCheck") != null)
                    {
                        ListViewItem lvi = VisualTreeSearch.FindByParentType(e.OriginalSource as UIElement, typeof(ListViewItem)) as ListViewItem;
                        if (!IsAlreadySelectedItem(lvi.Content as DataRowView))
                        {
                            return;
                        }
                    }
                }
                
                // In stack mode, the ItemsPresenter's size bounds the press area, and presses
                // outside it are ignored.
                ItemsPresenter itemsPresenter = VisualTreeSearch.GetDescendantByType(this, typeof(ItemsPresenter)) as ItemsPresenter;
                if (panelS != null)
                {
                    downPoint = e.GetPosition(panelS);
                    if (downPoint.X < 0 || downPoint.Y < 0 || downPoint.X >= itemsPresenter.ActualWidth
                        || downPoint.Y >= itemsPresenter.ActualHeight)
                    {
                        return;
                    }
                }
                else
                {
                    if (panelT != null)
                    {
                        // In tile mode, only negative coordinates and an X beyond the ListView
                        // width are rejected; there is no lower Y bound.
                        downPoint = panelT.TranslatePoint(e.GetPosition(panelT), this);
                        if (downPoint.X < 0 || downPoint.Y < 0 || downPoint.X >= this.ActualWidth
                            )
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                dragAdorner.Visibility = Visibility.Visible;

                // Item size is refreshed only when the panel that was found has realized children;
                // otherwise the values from the last press remain.
                if (panelS == null || panelS.Children.Count > 0)
                {
                    if (panelT == null || panelT.Children.Count > 0)
                    {
                        itemHeight = panelS != null
                            ? panelS.Children[0].DesiredSize.Height
                            : panelT.Children[0].DesiredSize.Height;
                        itemWidth = panelS != null
                            ? panelS.Children[0].DesiredSize.Width
                            : panelT.Children[0].DesiredSize.Width;
                    }
                }

                downItem = null;

                if (panelT != null)
                {
                    // Example: a panel 500 wide with tiles 120 by 100 gives 4 per row. A press at
                    // (250, 130) is column 3 of row 2, so its index is 4 × 1 + 3 = 7 and its
                    // container index is 6.
                    int itemCountInPanelRow = itemWidth == 0
                        ? 0
                        : (int)(panelT.ActualWidth / itemWidth);

                    int downIndex = itemWidth == 0
                        ? 0
                        : (int)(e.GetPosition(panelT).X / itemWidth) + 1;

                    int downIndexRow = itemHeight == 0
                       ? 0
                       : (int)(e.GetPosition(panelT).Y / itemHeight) + 1;

                    int downIndexOfItem = itemCountInPanelRow * (downIndexRow - 1) + downIndex;

                    endIndexOfSelection =
                        startIndexOfSelection = downIndexOfItem;
                    absolutelyStartPointOfPanel.X =
                        e.GetPosition(panelT).X;
                    absolutelyStartPointOfPanel.Y =
                        e.GetPosition(panelT).Y;

                    // The check downIndex <= itemCountInPanelRow excludes the strip to the right
                    // of the last full column, where no tile sits.
                    if (this.StartIndexOfSelection > 0 && this.StartIndexOfSelection <= this.Items.Count
                        && downIndex <= itemCountInPanelRow)
                    {
                        downItem = this.ItemContainerGenerator.ContainerFromIndex(endIndexOfSelection - 1)
                        as MultiDragListViewItem;
                    }

                    MultiDragListViewItem tmpContainerOfParent =
                       VisualTreeSearch.FindByParentType(e.OriginalSource as UIElement, typeof(MultiDragListViewItem)) as MultiDragListViewItem;
                    // A press outside any item container without Ctrl clears the selection and the
                    // snapshot, so the drag starts from nothing.
                    if (tmpContainerOfParent == null && !IsCtrlKekPressed)
                    {
                        this.UnselectAll();

                        if (_TmpSelectedItems.Count > 0)
                        {
                            _TmpSelectedItems.Clear();
                        }

                        if (downItem != null)
                        {
                            downItem = null;
                        }
                    }
                }
                else
                {
                    // Row index = (Y + itemHeight × VerticalOffset) / itemHeight, truncated. This
                    // needs equal row heights and an offset counted in items. Example: height 20,
                    // offset 5, Y 47 gives (47 + 100) / 20 = 7.
                    this.minIndex =
                   this.maxIndex =
                   this.endIndexOfSelection =
                       this.startIndexOfSelection =
                           (int)((e.GetPosition(panelS).Y + itemHeight * panelS.VerticalOffset) / itemHeight);
                    absolutelyStartPointOfPanel.X = e.GetPosition(panelS).X + panelS.HorizontalOffset;
                    absolutelyStartPointOfPanel.Y = e.GetPosition(panelS).Y + itemHeight * panelS.VerticalOffset;

                    if (this.StartIndexOfSelection >= 0)
                    {
                        downItem = this.ItemContainerGenerator.ContainerFromIndex(endIndexOfSelection)
                        as MultiDragListViewItem;
                    }
                    // A press below the last row without Ctrl clears the selection.
                    if (this.StartIndexOfSelection >= this.Items.Count
                        && !IsCtrlKekPressed)
                    {
                        this.UnselectAll();
                    }
                }

                bStartTrackingSelection = true;

                // A press on an item records on the item whether it was already selected. Without
                // Ctrl or Shift, tracking is turned off so the ListView's normal click behavior
                // applies; with either key, tracking continues. The item is also toggled in the
                // snapshot, so Ctrl merges treat it as flipped.
                if (downItem != null)
                {
                    downItem.IsDragable = downItem.IsSelected;
                    if (IsCtrlKekPressed || IsShiftPressed)
                    {
                        bStartTrackingSelection = true;
                    }
                    else
                    {
                        bStartTrackingSelection = false;
                    }

                    if (!_TmpSelectedItems.Contains(downItem.DataContext))
                    {
                        _TmpSelectedItems.Add(downItem.DataContext);
                    }
                    else
                    {
                        _TmpSelectedItems.Remove(downItem.DataContext);
                    }
                }

                // Shift discards the current selection while tracking stays on, so the drag builds
                // a fresh range.
                if (IsShiftPressed)
                {
                    this.UnselectAll();
                    return;
                }
                else if (IsCtrlKekPressed)
                {
                    if (!bStartTrackingSelection)
                    {
                        foreach (object o in _TmpSelectedItems)
                        {
                            this.SelectedItems.Add(o);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the selection from absolutelyStartPointOfPanel and the given point, which is
        /// relative to whichever panel is in use, and redraws the adorner. Every caller passes a
        /// point taken while the left button is held.
        /// </summary>
        private void CalcMultiSelectionArea(Point current)
        {
            if (dragAdorner == null)
            {
                return;
            }

            // Any recomputation keeps tracking on, including one started by a focus change or an
            // auto-scroll tick.
            bStartTrackingSelection = true;

            if (panelT != null)
            {
                // The corners are ordered into left, right, top and bottom so that any drag
                // direction works, and negative values are clamped to 0.
                double xLeftLocation = absolutelyStartPointOfPanel.X > current.X ? current.X
                    : absolutelyStartPointOfPanel.X;
                double xRightLocation = absolutelyStartPointOfPanel.X < current.X ? current.X
                    : absolutelyStartPointOfPanel.X;
                double yTopLocation = absolutelyStartPointOfPanel.Y > current.Y ? current.Y
                    : absolutelyStartPointOfPanel.Y;
                double yBottomLocation = absolutelyStartPointOfPanel.Y < current.Y ? current.Y
                    : absolutelyStartPointOfPanel.Y;

                xLeftLocation = xLeftLocation < 0 ? 0 : xLeftLocation;
                yTopLocation = yTopLocation < 0 ? 0 : yTopLocation;
                xRightLocation = xRightLocation < 0 ? 0 : xRightLocation;
                yBottomLocation = yBottomLocation < 0 ? 0 : yBottomLocation;

                AdornerLayer layer = dragAdorner.Parent as AdornerLayer;
                if (layer == null)
                {
                    return;
                }

                // The adorner layer is made taller when the rectangle reaches below it, so the
                // part past the visible area is still drawn.
                if (layer.ActualHeight < yBottomLocation)
                {
                    layer.Height = yBottomLocation;
                }

                // update the size of the adorner
                dragAdorner.UpdateLocation(absolutelyStartPointOfPanel, current);

                // The tile math mirrors the press handler. Example: with 4 per row, a rectangle
                // from column 2, row 1 to column 3, row 2 gives start 2 and end 4 × 1 + 3 = 7.
                int widthCountInPanelRow = itemWidth == 0
                    ? 0
                    : (int)(panelT.ActualWidth / itemWidth);
                int widthCountBaseOnLeftLocation = itemWidth == 0
                    ? 0
                    : (int)(xLeftLocation / itemWidth) + 1;
                int heightCountBaseOnTopLocation = itemHeight == 0
                    ? 0
                    : (int)(yTopLocation / itemHeight) + 1;
                int startIndexOfSelectionOnce =
                    widthCountInPanelRow * (heightCountBaseOnTopLocation - 1) + widthCountBaseOnLeftLocation;

                // 起点在右部，跨阶段拉刷
                if (xLeftLocation > itemWidth * widthCountInPanelRow)
                {
                    // Returning here leaves the adorner redrawn but the selection unchanged.
                    return;
                }

                int widthCountBaseOnRightLocation = itemWidth == 0
                    ? 0
                    : (int)(xRightLocation / itemWidth) + 1;
                int heightCountBaseOnBottomLocation = itemHeight == 0
                    ? 0
                    : (int)(yBottomLocation / itemHeight) + 1;
                int endIndexOfSelectionOnce =
                    widthCountInPanelRow * (heightCountBaseOnBottomLocation - 1) + widthCountBaseOnRightLocation;

                // 结束点刚好落在Row右void,应该将整个Row都计算到selected里
                if (xRightLocation > itemWidth * widthCountInPanelRow)
                {
                    endIndexOfSelectionOnce = heightCountBaseOnBottomLocation * widthCountInPanelRow;
                }

                // Start and end only widen during a drag: they are kept from the press and earlier
                // moves, and narrowing the rectangle does not bring them back in.
                startIndexOfSelection = startIndexOfSelection > startIndexOfSelectionOnce ?
                    startIndexOfSelectionOnce : startIndexOfSelection;
                endIndexOfSelection = endIndexOfSelection < endIndexOfSelectionOnce ?
                    endIndexOfSelectionOnce : endIndexOfSelection;

                // A start of 0 or less, for example when itemWidth is 0, leaves the selection as
                // it was.
                if (this.StartIndexOfSelection <= 0)
                {
                    return;
                }

                // The selection is rebuilt from scratch on every move instead of being patched.
                if (this.SelectedItems.Count > 0)
                {
                    this.UnselectAll();
                }

                List<object> tmpSelectionItems = new List<object>();
                // Walks 1-based indices from start to end and stops past the item count. Each
                // index is turned into a column and row, and only cells inside the rectangle's
                // column and row band are kept. Example: with 4 per row, i = 8 is column 4 of row
                // 2 and i = 5 is column 1 of row 2.
                for (int i = this.StartIndexOfSelection; i <= endIndexOfSelection; i++)
                {
                    if (i > this.Items.Count)
                    {
                        break;
                    }

                    int tmpColIndex = i % widthCountInPanelRow == 0 ? widthCountInPanelRow :
                        i % widthCountInPanelRow;
                    int tmpRowIndex = i % widthCountInPanelRow == 0 ? i / widthCountInPanelRow :
                        i / widthCountInPanelRow + 1;
                    if (tmpColIndex >= widthCountBaseOnLeftLocation
                        && tmpColIndex <= widthCountBaseOnRightLocation
                        && tmpRowIndex >= heightCountBaseOnTopLocation
                        && tmpRowIndex <= heightCountBaseOnBottomLocation)
                    {
                        // With Ctrl held and a press on an item, the rectangle contributes
                        // nothing, and only the snapshot is selected below.
                        if (!IsCtrlKekPressed || downItem == null)
                        {
                            object o = this.Items[i - 1];
                            tmpSelectionItems.Add(o);
                        }
                    }
                }

                // With Ctrl, items in exactly one of the snapshot and the rectangle are selected.
                // Example: snapshot {A, B} and rectangle {B, C} select A and C, so the rectangle
                // toggles what it covers.
                if (IsCtrlKekPressed)
                {
                    foreach (object o in _TmpSelectedItems)
                    {
                        if (!tmpSelectionItems.Contains(o))
                        {
                            this.SelectedItems.Add(o);
                        }
                    }

                    foreach (object o in tmpSelectionItems)
                    {
                        if (!_TmpSelectedItems.Contains(o))
                        {
                            this.SelectedItems.Add(o);
                        }
                    }
                }
                else
                {
                    foreach (object o in tmpSelectionItems)
                    {
                        this.SelectedItems.Add(o);
                    }
                }
            }
            else if (panelS != null)
            {
                // The pointer Y is clamped to the panel's height before conversion, so dragging
                // past the edge extends the range only as far as the visible rows plus the scroll
                // offset.
                double downThreshold = current.Y;

                // The stored start is converted back into viewport coordinates, so the rectangle
                // stays anchored to the pressed row after scrolling.
                Point tmpPoint =
                    new Point(absolutelyStartPointOfPanel.X - panelS.HorizontalOffset,
                        absolutelyStartPointOfPanel.Y - itemHeight * panelS.VerticalOffset);

                // update the size of the adorner
                dragAdorner.UpdateLocation(tmpPoint, current);

                if (downThreshold > panelS.ActualHeight)
                {
                    downThreshold = panelS.ActualHeight;
                }

                if (downThreshold < 0)
                {
                    downThreshold = 0;
                }

                int indx = (int)((downThreshold + itemHeight * panelS.VerticalOffset) / itemHeight);


                // Rows repeat across many move events, and skipping an unchanged row avoids
                // reworking the selection.
                if (indx == oldIndex)
                {
                    return;
                }
                oldIndex = indx;
                minIndex = minIndex > indx ? indx : minIndex;
                maxIndex = maxIndex < indx ? indx : maxIndex;

                if (this.SelectedItems == null)
                {
                    return;
                }

                // Visits every row touched in this drag, clamped to valid indices. Rows between
                // the press row and the current row are selected and the others are removed.
                // Example: a press on row 3, dragged to 8 and back to 5, selects 3–5 and removes
                // 6–8.
                for (int i = Math.Max(0, minIndex); i <= Math.Min(maxIndex, this.Items.Count - 1); i++)
                {
                    if (Math.Min(indx, startIndexOfSelection) <= i
                        && Math.Max(indx, startIndexOfSelection) >= i)
                    {
                        this.SelectedItems.Add(this.Items[i]);
                    }
                    else
                    {
                        this.SelectedItems.Remove(this.Items[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless a press turned tracking on and the left button is still down.
        /// </summary>
        private void ItemsPanel_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if(e.LeftButton == MouseButtonState.Pressed
                && bStartTrackingSelection)
            {
                // Taking capture starts the auto-scroll timer and keeps moves arriving when the
                // pointer leaves the control.
                this.CaptureMouse();

                // Multiple mode lasts only for the drag; ClearSelectionArea restores Extended.
                this.SelectionMode = SelectionMode.Multiple;

                Point current;
                if (panelS != null)
                {
                    current = e.GetPosition(panelS);
                }
                else
                {
                    current = e.GetPosition(panelT);
                }

                CalcMultiSelectionArea(current);
            }
        }

        private ScrollContentPresenter scvPrsnt;

        /// <summary>
        /// The pre-press selection, possibly toggled by the pressed item; it is read only when Ctrl
        /// is held.
        /// </summary>
        private List<object> _TmpSelectedItems = new List<object>();

        /// <summary>
        /// Ends a drag: tracking goes off, and the adorner is collapsed and shrunk to a point at
        /// the origin so nothing stale shows on the next press.
        /// </summary>
        private void ClearSelectionArea()
        {
            if (!IsMultiSelectionEnabled)
            {
                return;
            }

            bStartTrackingSelection = false;
            if (dragAdorner != null)
            {
                dragAdorner.Visibility = Visibility.Collapsed;
                dragAdorner.UpdateLocation(new Point(
                    default(double),
                    default(double)),
                    new Point(default(double),
                    default(double)));
            }
            this.SelectionMode = SelectionMode.Extended;
        }

        /// <summary>
        /// Every capture loss, including the release handler's own ReleaseMouseCapture, ends the
        /// drag here.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            ClearSelectionArea();
        }

        /// <summary>
        /// A release without modifiers within 5 px of the press in both axes counts as a click.
        /// The selection is cleared unless the release is over the same container that was pressed.
        /// </summary>
        private void ItemsPanel_PreviewMouseLeftUp(object sender, MouseButtonEventArgs e)
        {
            Point upPoint;

            if (panelS == null && panelT == null)
            {
                this.ReleaseMouseCapture();
                return;
            }

            if (panelS != null)
            {
                upPoint = e.GetPosition(panelS);
            }
            else
            {
                upPoint = panelT.TranslatePoint(e.GetPosition(panelT), this);
            }

            if (!IsCtrlKekPressed && !IsShiftPressed)
            {
                if (Math.Abs(upPoint.X - downPoint.X) < 5
               && Math.Abs(upPoint.Y - downPoint.Y) < 5)
                {
                    MultiDragListViewItem tmpDownItem = null;

                    if (panelT != null)
                    {
                        int itemCountInPanelRow = itemWidth == 0
                            ? 0
                            : (int)(panelT.ActualWidth / itemWidth);

                        int downIndex = itemWidth == 0
                            ? 0
                            : (int)(e.GetPosition(panelT).X / itemWidth) + 1;

                        int downIndexRow = itemHeight == 0
                           ? 0
                           : (int)(e.GetPosition(panelT).Y / itemHeight) + 1;

                        int downIndexOfItem = itemCountInPanelRow * (downIndexRow - 1) + downIndex;

                        absolutelyStartPointOfPanel.X =
                        e.GetPosition(panelT).X;
                        absolutelyStartPointOfPanel.Y =
                            e.GetPosition(panelT).Y;

                        if (this.StartIndexOfSelection > 0 && this.StartIndexOfSelection <= this.Items.Count
                            && downIndex <= itemCountInPanelRow)
                        {
                            tmpDownItem = this.ItemContainerGenerator.ContainerFromIndex(downIndexOfItem - 1)
                            as MultiDragListViewItem;
                        }
                    }
                    else
                    {
                        int indx = (int)((upPoint.Y + itemHeight * panelS.VerticalOffset) / itemHeight);
                        absolutelyStartPointOfPanel.X = e.GetPosition(panelS).X + panelS.HorizontalOffset;
                        absolutelyStartPointOfPanel.Y = e.GetPosition(panelS).Y + itemHeight * panelS.VerticalOffset;

                        if (this.StartIndexOfSelection >= 0)
                        {
                            tmpDownItem = this.ItemContainerGenerator.ContainerFromIndex(indx)
                            as MultiDragListViewItem;
                        }
                    }

                    // A click on empty space, or a press and release on different containers,
                    // unselects everything.
                    if (downItem == null || !downItem.Equals(tmpDownItem))
                    {
                        this.UnselectAll();
                    }
                }
            }


            // Releasing capture leads to OnLostMouseCapture and ClearSelectionArea, and it stops
            // the auto-scroll timer.
            this.ReleaseMouseCapture();
        }

        /// <summary>
        /// Every generated container is a MultiDragListViewItem, which the as casts on
        /// ContainerFromIndex results rely on.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiDragListViewItem();
        }

        #region TrackingSelectionAdorner

        /// <summary>
        /// Draws one Polygon over the adorned panel; the polygon is its single visual child, which
        /// is why VisualChildrenCount is 1 and GetVisualChild returns it for any index.
        /// </summary>
        public class TrackingSelectionAdorner : Adorner
        {
            readonly Polygon selectionRect;
            public Polygon SelectionRect { get { return selectionRect; } }

            public TrackingSelectionAdorner(UIElement adornedElement, Brush backgroundBrush, Brush borderBrush, double opacity)
                : base(adornedElement)
            {
                selectionRect = new Polygon();
                selectionRect.Stroke = borderBrush;
                selectionRect.Fill = backgroundBrush;
                selectionRect.Opacity = opacity;
                // Not hit-testable, so the rectangle never catches the mouse events that drive the
                // drag.
                selectionRect.IsHitTestVisible = false;
            }
            public Polygon GetSelectionAdorner()
            {
                return selectionRect;
            }
            /// <summary>
            /// Writes the four corners in drawing order: start, (start.X, current.Y), current,
            /// (current.X, start.Y). This gives an axis-aligned rectangle for any drag direction.
            /// Points are in the adorned panel's coordinates, and the layer update makes the change
            /// render.
            /// </summary>
            public void UpdateLocation(Point startPointOfPanel, Point currentPointOfPanel)
            {
                selectionRect.Points.Clear();
                selectionRect.Points.Add(startPointOfPanel);
                selectionRect.Points.Add(new Point(startPointOfPanel.X, currentPointOfPanel.Y));
                selectionRect.Points.Add(currentPointOfPanel);
                selectionRect.Points.Add(new Point(currentPointOfPanel.X, startPointOfPanel.Y));

                AdornerLayer layer = this.Parent as AdornerLayer;
                if (layer != null)
                {
                    layer.Update(AdornedElement);
                }
            }

            protected override Size MeasureOverride(Size constraint)
            {
                selectionRect.Measure(constraint);
                return selectionRect.DesiredSize;
            }
            /// <summary>
            /// The polygon is arranged over the whole final size, so its points map directly onto
            /// the panel's coordinates.
            /// </summary>
            protected override Size ArrangeOverride(Size finalSize)
            {
                selectionRect.Arrange(new Rect(finalSize));
                return finalSize;
            }
            protected override Visual GetVisualChild(int index)
            {
                return selectionRect;
            }
            protected override int VisualChildrenCount
            {
                get { return 1; }
            }
        }

        #endregion //TrackingSelectionAdorner
    }
}
