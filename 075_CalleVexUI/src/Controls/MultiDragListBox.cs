/*
 * Adds rubber-band (drag rectangle) selection to a ListBox whose items panel is either a
 * VirtualizingStackPanel or a VirtualizingTilePanel found in its visual tree. PanelLoad finds that
 * panel, hooks the mouse and focus handlers, and places a TrackingSelectionAdorner in the panel's
 * adorner layer. It runs on Loaded and again around panel, container-style and render-size
 * changes. A left press records the start point and index. Mouse moves capture the mouse and pass
 * positions to CalcMultiSelectionArea, which redraws the rectangle and updates the selection, and
 * a timer keeps scrolling and recalculating while the mouse is captured. Release or loss of
 * capture hides the rectangle and restores Extended selection mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Shapes;

using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    public class MultiDragListBox : ListBox
    {
        /// <summary>
        /// Both are set by PanelLoad from the visual tree, and either may be null. Methods differ
        /// in which one they test first, so the press handler's bounds check favours the stack
        /// panel while CalcMultiSelectionArea and the auto-scroll tick look at the tile panel
        /// first.
        /// </summary>
        private VirtualizingStackPanel panelS = null;
        private VirtualizingTilePanel panelT = null;

        /// <summary>
        /// Registered with a default of true.
        /// </summary>
        public static DependencyProperty IsMultiSelectionEnabledProperty =
            DependencyProperty.Register("IsMultiSelectionEnabled", typeof(bool),
            typeof(MultiDragListBox), new PropertyMetadata(true));

        /// <summary>
        /// Recreated on every PanelLoad(true), which first removes the previous instance from
        /// whatever adorner layer holds it.
        /// </summary>
        private TrackingSelectionAdorner dragAdorner;
        /// <summary>
        /// For the stack panel the X is stored with HorizontalOffset added and the Y with
        /// itemHeight * VerticalOffset added, so the point stays fixed to the content as the panel
        /// scrolls. For the tile panel it is the raw panel-relative position.
        /// </summary>
        private Point absolutelyStartPointOfPanel = new Point();
        /// <summary>
        /// True from a press that starts a rectangle until release or capture loss. The press
        /// handler clears it again when the press lands on an item that should be dragged instead.
        /// </summary>
        private bool bStartTrackingSelection = false;
        /// <summary>
        /// Taken from the DesiredSize of the panel's first child at each press. A value of zero
        /// makes the index arithmetic below fall back to 0 instead of dividing by zero.
        /// </summary>
        private double itemHeight = 0;
        private double itemWidth = 0;
        /// <summary>
        /// Exists only while this control holds mouse capture; see OnIsMouseCapturedChanged.
        /// </summary>
        private DispatcherTimer _autoScrollTimer = null;

        public bool IsMultiSelectionEnabled
        {
            get
            {
                return (bool)GetValue(IsMultiSelectionEnabledProperty);
            }
            set
            {
                SetValue(IsMultiSelectionEnabledProperty, value);
            }
        }

        /// <summary>
        /// In tile mode these are 1-based grid positions, and in stack mode 0-based item indexes.
        /// -1 means no press has set them yet.
        /// </summary>
        private int startIndexOfSelection = -1;
        private int endIndexOfSelection = -1;

        public int StartIndexOfSelection { get => startIndexOfSelection; set => startIndexOfSelection = value; }
        public int EndIndexOfSelection { get => endIndexOfSelection; set => endIndexOfSelection = value; }

        public bool IsSelecting { get { return bStartTrackingSelection; } }


        public MultiDragListBox()
        {
            Loaded += ListBoxLoaded;
        }

        /// <summary>
        /// This is the distance between the two indexes, not an inclusive count. With start 3 and
        /// end 7 it returns 4 although five items are spanned.
        /// </summary>
        public int SelectingItemCount
        {
            get
            {
                if (endIndexOfSelection == -1 || startIndexOfSelection == -1)
                    return 0;
                return Math.Abs((int)(endIndexOfSelection - startIndexOfSelection));
            }
        }

        /// <summary>
        /// Unhooking before the base call and hooking after it keeps handlers from being attached
        /// twice. Running PanelLoad(true) after the base call makes it look up the panel again,
        /// because the new style or template may have replaced it.
        /// </summary>
        protected override void OnItemContainerStyleChanged(Style oldItemContainerStyle, Style newItemContainerStyle)
        {
            PanelLoad(false);
            base.OnItemContainerStyleChanged(oldItemContainerStyle, newItemContainerStyle);
            PanelLoad(true);
        }


        protected override void OnItemsPanelChanged(ItemsPanelTemplate oldItemsPanel, ItemsPanelTemplate newItemsPanel)
        {
            PanelLoad(false);
            base.OnItemsPanelChanged(oldItemsPanel, newItemsPanel);
            PanelLoad(true);
        }

        /// <summary>
        /// With true, this finds the panel, attaches the handlers and installs a fresh hidden
        /// adorner. With false, it only detaches the handlers. Callers pair the two around base
        /// calls so each handler is attached once.
        /// </summary>
        private void PanelLoad(bool bLoad)
        {
            if (bLoad)
            {
                panelS = VisualTreeSearch.GetDescendantByType(this, typeof(VirtualizingStackPanel)) as VirtualizingStackPanel;
                panelT = VisualTreeSearch.GetDescendantByType(this, typeof(VirtualizingTilePanel)) as VirtualizingTilePanel;

                PreviewMouseLeftButtonDown += ItemsPanel_PreviewMouseLeftButtonDown;
                MouseMove += ItemsPanel_MouseMove;
                PreviewMouseLeftButtonUp += ItemsPanel_PreviewMouseLeftUp;

                GotFocus += CustomListBox_GotFocus;

                // The old adorner is taken out of its layer before a new one is made, so earlier
                // rectangles do not stay in the layer after the panel is reloaded.
                AdornerLayer aLayer = null;
                AdornerLayer oldLayer = (dragAdorner != null) ? dragAdorner.Parent as AdornerLayer : null;
                if (oldLayer != null)
                    oldLayer.Remove(dragAdorner);
                if (panelS != null)
                {
                    aLayer = AdornerLayer.GetAdornerLayer(panelS);
                    dragAdorner = new TrackingSelectionAdorner(panelS, new SolidColorBrush(Color.FromArgb(0x21, 0xF1, 0xD4, 0x5D)), new SolidColorBrush(Color.FromRgb(0xB9, 0xB0, 0x91)), 1);
                    // A transparent brush, unlike a null background, makes the panel's empty space
                    // hit-testable, so presses between or beside items still reach the press
                    // handler.
                    panelS.Background = new SolidColorBrush(Colors.Transparent);
                    panelS.IsItemsHost = true;
                    ScrollContentPresenter presenter = VisualTreeSearch.FindParentControlOfType(panelS, typeof(ScrollContentPresenter)) as ScrollContentPresenter;
                    if (presenter != null)
                    {
                        presenter.OnApplyTemplate();
                    }
                }
                else if (panelT != null)
                {
                    aLayer = AdornerLayer.GetAdornerLayer(panelT);
                    dragAdorner = new TrackingSelectionAdorner(panelT, new SolidColorBrush(Color.FromArgb(0x21, 0xF1, 0xD4, 0x5D)), new SolidColorBrush(Color.FromRgb(0xB9, 0xB0, 0x91)), 1);
                    panelT.Background = new SolidColorBrush(Colors.Transparent);
                    panelT.IsItemsHost = true;

                    ScrollContentPresenter presenter = VisualTreeSearch.FindParentControlOfType(panelT, typeof(ScrollContentPresenter)) as ScrollContentPresenter;
                    if (presenter != null)
                    {
                        presenter.OnApplyTemplate();
                    }
                }

                // The adorner starts hidden; the press handler shows it and ClearSelectionArea
                // hides it again.
                if (aLayer != null && dragAdorner != null)
                {
                    dragAdorner.Visibility = Visibility.Hidden;
                    aLayer.Add(dragAdorner);
                }
            }
            else
            {
                this.PreviewMouseLeftButtonDown -= ItemsPanel_PreviewMouseLeftButtonDown;
                this.MouseMove -= ItemsPanel_MouseMove;
                this.PreviewMouseLeftButtonUp -= ItemsPanel_PreviewMouseLeftUp;
                this.GotFocus -= CustomListBox_GotFocus;
            }
        }

        /// <summary>
        /// ReSize는 Item 개수를 줄이거나 크기 조절로 다시 panel을 고정해 줘야 한다.
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Any drag in progress is ended first, so that no captured state refers to the adorner
            // that PanelLoad is about to replace.
            ClearSelectionArea();
            PanelLoad(false);
            base.OnRenderSizeChanged(sizeInfo);
            PanelLoad(true);
        }


        private void ListBoxLoaded(object sender, RoutedEventArgs e)
        {
            PanelLoad(true);
        }

        /// <summary>
        /// Both helpers read the live keyboard state at call time rather than the state when the
        /// drag began, so pressing or releasing Ctrl or Shift mid-drag changes later behaviour.
        /// </summary>
        private bool IsMultiSelect()
        {
            return (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl));
        }
        private bool IsRangeSelect()
        {
            return (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift));
        }

        /// <summary>
        /// If the list gains focus while a rectangle drag is still held, the selection is
        /// recomputed from the current pointer position so it matches the rectangle.
        /// </summary>
        private void CustomListBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed && bStartTrackingSelection == true)
            {
                if (panelS != null)
                    CalcMultiSelectionArea(Mouse.GetPosition(panelS));
                else
                    CalcMultiSelectionArea(Mouse.GetPosition(panelT));
            }
        }

        /// <summary>
        /// Fires every 200 ms while the mouse is captured. For the tile panel, the panel-relative Y
        /// is compared with VerticalOffset and ActualHeight + VerticalOffset, and the panel scrolls
        /// one line toward the pointer. For the stack panel, the pointer beyond the left or right
        /// edge scrolls one line sideways. Beyond the top or bottom it only recalculates, and
        /// CalcMultiSelectionArea clamps Y to the panel. The pointer position is read before the
        /// scroll and passed on unchanged.
        /// </summary>
        private void OnAutoScrollTimeout(object sender, EventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed && bStartTrackingSelection == true)
            {
                if (panelT != null)
                {
                    Point current = Mouse.GetPosition(panelT);
                    if (current.Y > (panelT.ActualHeight + panelT.VerticalOffset))
                    {
                        panelT.LineDown();
                        CalcMultiSelectionArea(current);
                    }

                    if (current.Y < panelT.VerticalOffset)
                    {
                        panelT.LineUp();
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

                    if (current.Y > panelS.ActualHeight)
                    {
                        CalcMultiSelectionArea(current);
                    }

                    if (current.Y < 0)
                    {
                        CalcMultiSelectionArea(current);
                    }
                }
            }
        }

        /// <summary>
        /// The timer is created when capture is gained and torn down when it is lost, and the null
        /// check keeps a second timer from starting. SystemIdle priority lets the ticks wait behind
        /// input and rendering work.
        /// </summary>
        protected override void OnIsMouseCapturedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsMouseCaptured)
            {
                if (_autoScrollTimer == null)
                {
                    _autoScrollTimer = new DispatcherTimer(DispatcherPriority.SystemIdle);
                    _autoScrollTimer.Interval = TimeSpan.FromMilliseconds(200);
                    _autoScrollTimer.Tick += OnAutoScrollTimeout;
                    _autoScrollTimer.Start();
                }
            }
            else
            {
                if (_autoScrollTimer != null)
                {
                    _autoScrollTimer.Stop();
                    _autoScrollTimer.Tick -= OnAutoScrollTimeout;
                    _autoScrollTimer = null;
                }
            }

            base.OnIsMouseCapturedChanged(e);
        }




        /// <summary>
        /// Presses outside the panel, on an empty list, or with no known panel do not start a
        /// rectangle. In stack mode the bounds come from the ItemsPresenter's size. In tile mode
        /// only the left, top and right edges are checked.
        /// </summary>
        private void ItemsPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            ItemsPresenter presenter = VisualTreeSearch.GetDescendantByType(this, typeof(ItemsPresenter)) as ItemsPresenter;

            if (panelS != null)
            {
                if (e.GetPosition(panelS).X < 0 || e.GetPosition(panelS).Y < 0 || e.GetPosition(panelS).X >= presenter.ActualWidth || e.GetPosition(panelS).Y >= presenter.ActualHeight)
                    return;
            }
            else
            {
                if (panelT != null)
                {
                    if (e.GetPosition(panelT).X < 0 || e.GetPosition(panelT).Y < 0 || e.GetPosition(panelT).X >= panelT.ActualWidth)
                        return;
                }
                else
                {
                    return;
                }
            }

            if (Items.Count <= 0)
                return;

            // Tracking is switched on and the adorner shown before hit-testing the item. The tile
            // and stack branches below switch tracking off again when the press should start an
            // item drag instead.
            bStartTrackingSelection = true;
            dragAdorner.Visibility = Visibility.Visible;

            if (panelS == null && panelT == null)
            {
                bStartTrackingSelection = false;
                return;
            }

            // Item size is measured only if the panel in use has realized children; otherwise the
            // sizes from an earlier press are kept.
            if ((panelS == null || panelS.Children.Count > 0) && (panelT == null || panelT.Children.Count > 0))
            {
                itemHeight = (panelS != null) ? panelS.Children[0].DesiredSize.Height : panelT.Children[0].DesiredSize.Height;
                itemWidth = (panelS != null) ? panelS.Children[0].DesiredSize.Width : panelT.Children[0].DesiredSize.Width;
            }

            MultiDragListBoxItem lbItem = null;
            if (panelT != null)
            {
                // Example: panel width 500, item width 120 and item height 100 give 4 items per
                // row. A press at X=250, Y=130 lands in column 3 of row 2, so current is 4 * 1 + 3
                // = 7. The grid position is 1-based, so the container looked up is index 6.
                int numOfItemInRow = (itemWidth == 0) ? 0 : (int)(panelT.ActualWidth / itemWidth);
                int currentColumnOfSelection = (itemWidth == 0) ? 0 : (int)((e.GetPosition(panelT).X) / itemWidth) + 1;
                int currentRowOfSelection = (itemHeight == 0) ? 0 : (int)((e.GetPosition(panelT).Y) / itemHeight) + 1;
                int current = numOfItemInRow * (currentRowOfSelection - 1) + currentColumnOfSelection;

                endIndexOfSelection = startIndexOfSelection = current;
                absolutelyStartPointOfPanel.X = e.GetPosition(panelT).X;
                absolutelyStartPointOfPanel.Y = e.GetPosition(panelT).Y;

                if (startIndexOfSelection > 0 && startIndexOfSelection <= this.Items.Count)
                {
                    // A column number above numOfItemInRow means the press fell in the leftover
                    // strip right of the last full column, where no item sits.
                    if (currentColumnOfSelection <= numOfItemInRow)
                        lbItem = this.ItemContainerGenerator.ContainerFromIndex(endIndexOfSelection - 1) as MultiDragListBoxItem;
                }
            }
            else
            {
                // In this formula VerticalOffset counts items, so it is scaled by itemHeight to
                // get a content Y. Example: item height 20, offset 5 and Y=47 give (47 + 100) / 20
                // = 7.35, truncated to index 7.
                endIndexOfSelection = startIndexOfSelection = (int)((e.GetPosition(panelS).Y + (itemHeight) * panelS.VerticalOffset) / itemHeight);
                absolutelyStartPointOfPanel.X = e.GetPosition(panelS).X + panelS.HorizontalOffset;
                absolutelyStartPointOfPanel.Y = e.GetPosition(panelS).Y + (itemHeight) * panelS.VerticalOffset;
                if (startIndexOfSelection >= 0)
                    lbItem = this.ItemContainerGenerator.ContainerFromIndex(endIndexOfSelection) as MultiDragListBoxItem;
            }

            // Tile mode. A plain press (no Ctrl or Shift) that misses a draggable region clears
            // the selection and switches to Multiple mode, so CalcMultiSelectionArea can add items
            // one by one. A plain press on a draggable region cancels the rectangle and marks the
            // item IsDragable. If that item was not selected, it becomes the only selection.
            if (panelT != null)
            {
                bool isDraggableRegion = IsDraggableRegion(lbItem, e.GetPosition(lbItem));
                if (!IsMultiSelect() && !IsRangeSelect())
                {
                    if (lbItem == null || (lbItem != null && !isDraggableRegion))
                    {
                        UnselectAll();
                        SelectionMode = System.Windows.Controls.SelectionMode.Multiple;
                    }
                }

                if (lbItem != null)
                {
                    if (isDraggableRegion)
                    {
                        bStartTrackingSelection = false;
                        if (!IsMultiSelect() && !IsRangeSelect())
                        {
                            lbItem.IsDragable = true;
                            if (lbItem.IsSelected == false)
                            {
                                UnselectAll();
                                SelectionMode = System.Windows.Controls.SelectionMode.Multiple;
                                SelectedItems.Add(this.Items[startIndexOfSelection - 1]);
                            }
                        }
                    }
                }
            }
            else
            {
                // Stack mode only cancels the rectangle when the press is on an already selected
                // item, leaving that press to start an item drag.
                if (lbItem != null && lbItem.IsSelected)
                {
                    bStartTrackingSelection = false;
                }
            }
        }

        /// <summary>
        /// A null item is never draggable, and a selected item is draggable anywhere. An unselected
        /// item that contains an Image named ui_ImgThumbnail is draggable only within that image's
        /// bounds, with curPos relative to the item. An unselected item without such an image
        /// counts as draggable everywhere.
        /// </summary>
        private bool IsDraggableRegion(MultiDragListBoxItem element, Point curPos)
        {
            if (element == null)
                return false;

            Image img = VisualTreeSearch.GetDescendantByName(element, "ui_ImgThumbnail") as Image;
            if (element.IsSelected == false && img != null)
            {
                if (curPos.X < 0 || curPos.X > img.ActualWidth)
                    return false;

                if (curPos.Y < 0 || curPos.Y > img.ActualHeight)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Called on every tracked mouse move, focus gain and timer tick with a panel-relative
        /// point. It redraws the rectangle and brings the selection in line with it. The tile
        /// branch recomputes the whole rectangle's cells. The stack branch updates only the items
        /// between the previous end index and the new one.
        /// </summary>
        private void CalcMultiSelectionArea(Point current)
        {
            int iCurrentSelected;
            bool bMoveLarger = false;
            bool bMoveDown = false;

            MultiDragListBoxItem item;

            if (panelT != null)
            {
                double leftOne, leftTwo, upperOne, upperTwo;

                // The two corners are sorted so that leftOne and upperOne are the smaller X and Y,
                // and leftTwo and upperTwo the larger, whichever way the user drags.
                leftOne = (absolutelyStartPointOfPanel.X > current.X) ? current.X : absolutelyStartPointOfPanel.X;
                leftTwo = (absolutelyStartPointOfPanel.X < current.X) ? current.X : absolutelyStartPointOfPanel.X;
                upperOne = (absolutelyStartPointOfPanel.Y > current.Y) ? current.Y : absolutelyStartPointOfPanel.Y;
                upperTwo = (absolutelyStartPointOfPanel.Y < current.Y) ? current.Y : absolutelyStartPointOfPanel.Y;

                // 들어 갈 수 없어
                leftOne = (leftOne < 0) ? 0 : leftOne;
                upperOne = (upperOne < 0) ? 0 : upperOne;
                leftTwo = (leftTwo < 0) ? 0 : leftTwo;
                upperTwo = (upperTwo < 0) ? 0 : upperTwo;

                if (dragAdorner == null)
                {
                    return;
                }

                AdornerLayer parent = dragAdorner.Parent as AdornerLayer;
                if (parent == null)
                {
                    return;
                }

                // The layer is stretched when the rectangle reaches below its current height, so
                // the lower part of the rectangle is not cut off.
                if (parent.ActualHeight < upperTwo)
                {
                    parent.Height = upperTwo;
                }

                // selection rectangle update
                dragAdorner.UpdateLocation(new Point(absolutelyStartPointOfPanel.X, absolutelyStartPointOfPanel.Y), current);

                // selected Item update
                int numOfItemInRow = (itemWidth == 0) ? 0 : (int)(panelT.ActualWidth / itemWidth);

                // Despite the names, selectedRowOfLeftOne and selectedRowOfLeftTwo come from X
                // (column numbers), and selectedColumnOfLeftOne and selectedColumnOfLeftTwo come
                // from Y (row numbers), all 1-based. The products give the 1-based grid index of
                // the top-left and bottom-right cells.
                int selectedRowOfLeftOne = (itemWidth == 0) ? 0 : (int)(leftOne / itemWidth) + 1;
                int selectedColumnOfLeftOne = (itemHeight == 0) ? 0 : (int)(upperOne / itemHeight) + 1;
                int selectedLeftOne = numOfItemInRow * (selectedColumnOfLeftOne - 1) + selectedRowOfLeftOne;
                // If the rectangle starts right of the last full column, it covers no item, so
                // nothing changes.
                if (leftOne > (itemWidth * numOfItemInRow))
                    return;

                int selectedRowOfLeftTwo = (itemWidth == 0) ? 0 : (int)(leftTwo / itemWidth) + 1;
                int selectedColumnOfLeftTwo = (itemHeight == 0) ? 0 : (int)(upperTwo / itemHeight) + 1;
                int selectedLeftTwo = numOfItemInRow * (selectedColumnOfLeftTwo - 1) + selectedRowOfLeftTwo;
                // When the right edge runs past the last full column, the end is pulled back to
                // the last cell of the bottom row, for example row 3 with 4 per row gives 12.
                if (leftTwo > (itemWidth * numOfItemInRow))
                    selectedLeftTwo = (selectedColumnOfLeftTwo * numOfItemInRow);

                // The start only ever moves down and the end only up during a drag, so the loop
                // range covers every index the rectangle has touched. Cells the rectangle has
                // since left are visited and removed.
                startIndexOfSelection = (startIndexOfSelection > selectedLeftOne) ? selectedLeftOne : startIndexOfSelection;
                endIndexOfSelection = (endIndexOfSelection < selectedLeftTwo) ? selectedLeftTwo : endIndexOfSelection;

                // 이번에 선택 되어야 할 것만 찾아서
                if (startIndexOfSelection <= 0)
                    return;

                // Only the left Shift and Ctrl keys are checked here. Without them the selection
                // is cleared, so after the loop it equals exactly the rectangle's cells.
                if (!(Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.LeftCtrl)))
                    UnselectAll();

                if (SelectedItems == null)
                    return;

                // Each 1-based index is split into column i and row j. With 4 per row, index 8
                // gives i=4, j=2 and index 9 gives i=1, j=3. Cells inside both ranges are added
                // and the rest removed, and the loop stops at the first index past the item count.
                for (int index = startIndexOfSelection; index <= endIndexOfSelection; index++)
                {
                    if (index > this.Items.Count)
                        return;

                    int i = (index % numOfItemInRow == 0) ? numOfItemInRow : index % numOfItemInRow;
                    int j = (index % numOfItemInRow == 0) ? (index / numOfItemInRow) : (index / numOfItemInRow + 1);

                    if (i >= selectedRowOfLeftOne && i <= selectedRowOfLeftTwo && j >= selectedColumnOfLeftOne && j <= selectedColumnOfLeftTwo)
                        SelectedItems.Add(this.Items[index - 1]);
                    else
                        SelectedItems.Remove(this.Items[index - 1]);
                }
            }
            else if (panelS != null)
            {
                // The stored start point is in content coordinates, so the current offsets are
                // subtracted before drawing to put the rectangle back into viewport coordinates.
                double upper = current.Y;

                if (dragAdorner == null)
                {
                    return;
                }

                // selection rectangle update
                dragAdorner.UpdateLocation(new Point(absolutelyStartPointOfPanel.X - panelS.HorizontalOffset, absolutelyStartPointOfPanel.Y - (itemHeight * panelS.VerticalOffset)), current);

                // upper
                if (upper > panelS.ActualHeight)
                    upper = panelS.ActualHeight;

                if (upper < 0)
                    upper = 0;

                // bottom
                iCurrentSelected = (int)((upper + (itemHeight) * panelS.VerticalOffset) / itemHeight);
                // Nothing changes when no press set an end index, or when the pointer is still on
                // the same item as last time.
                if (endIndexOfSelection < 0 || iCurrentSelected < 0 || iCurrentSelected == endIndexOfSelection)
                    return;

                // select item (Only drag)
                if (endIndexOfSelection < startIndexOfSelection && startIndexOfSelection < iCurrentSelected)
                {
                    for (int i = endIndexOfSelection; i < startIndexOfSelection; i++)
                    {
                        if (this.ItemContainerGenerator != null)
                        {
                            item = this.ItemContainerGenerator.ContainerFromIndex(i) as MultiDragListBoxItem;
                            if (item != null)
                            {
                                Selector.SetIsSelected(item, false);
                                item.IsSelected = false;
                            }
                        }
                    }
                    endIndexOfSelection = startIndexOfSelection;
                }
                else if (endIndexOfSelection > startIndexOfSelection && startIndexOfSelection > iCurrentSelected)
                {
                    for (int i = endIndexOfSelection; i > startIndexOfSelection; i--)
                    {
                        if (this.ItemContainerGenerator != null)
                        {
                            item = this.ItemContainerGenerator.ContainerFromIndex(i) as MultiDragListBoxItem;
                            if (item != null)
                            {
                                Selector.SetIsSelected(item, false);
                                item.IsSelected = false;
                            }
                        }
                    }
                    endIndexOfSelection = startIndexOfSelection;
                }

                // calculate one direction
                if (startIndexOfSelection < endIndexOfSelection)
                    bMoveDown = true;
                else if (iCurrentSelected > startIndexOfSelection)
                    bMoveDown = true;

                if (Math.Abs(iCurrentSelected - startIndexOfSelection) > Math.Abs(endIndexOfSelection - startIndexOfSelection))
                    bMoveLarger = true;

                // if select one more
                bool sel = false;
                // There are four cases, with start 3 and end 5 as the example. Pointer on 7: down
                // and growing, so items 6 and 7 are selected. Pointer on 4: down and shrinking, so
                // item 5 is deselected. Upward moves mirror these. While Ctrl is held, each newly
                // covered item toggles instead of being selected, and each uncovered item toggles
                // instead of being deselected. Items whose container is not realized return null
                // and are skipped.
                if (bMoveDown)
                {
                    if (bMoveLarger)
                    {
                        for (int i = endIndexOfSelection + 1; i <= iCurrentSelected; i++)
                        {
                            if (this.ItemContainerGenerator != null)
                            {
                                item = this.ItemContainerGenerator.ContainerFromIndex(i) as MultiDragListBoxItem;
                                if (item != null)
                                {
                                    sel = item.IsSelected;

                                    if (sel && IsMultiSelect())
                                    {
                                        Selector.SetIsSelected(item, false);
                                        item.IsSelected = false;
                                    }
                                    else
                                    {
                                        Selector.SetIsSelected(item, true);
                                        item.IsSelected = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = iCurrentSelected + 1; i <= endIndexOfSelection; i++)
                        {
                            if (this.ItemContainerGenerator != null)
                            {
                                item = this.ItemContainerGenerator.ContainerFromIndex(i) as MultiDragListBoxItem;
                                if (item != null)
                                {
                                    sel = item.IsSelected;
                                    if (!sel && IsMultiSelect())
                                    {
                                        Selector.SetIsSelected(item, true);
                                        item.IsSelected = true;
                                    }
                                    else
                                    {
                                        Selector.SetIsSelected(item, false);
                                        item.IsSelected = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (bMoveLarger)
                    {
                        for (int i = endIndexOfSelection - 1; i >= iCurrentSelected; i--)
                        {
                            if (this.ItemContainerGenerator != null)
                            {
                                item = this.ItemContainerGenerator.ContainerFromIndex(i) as MultiDragListBoxItem;
                                if (item != null)
                                {
                                    if (item.IsSelected && IsMultiSelect())
                                    {
                                        Selector.SetIsSelected(item, false);
                                        item.IsSelected = false;
                                    }
                                    else
                                    {
                                        Selector.SetIsSelected(item, true);
                                        item.IsSelected = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = iCurrentSelected - 1; i >= endIndexOfSelection; i--)
                        {
                            if (this.ItemContainerGenerator != null)
                            {
                                item = this.ItemContainerGenerator.ContainerFromIndex(i) as MultiDragListBoxItem;
                                if (item != null)
                                {
                                    if (!item.IsSelected && IsMultiSelect())
                                    {
                                        Selector.SetIsSelected(item, true);
                                        item.IsSelected = true;
                                    }
                                    else
                                    {
                                        Selector.SetIsSelected(item, false);
                                        item.IsSelected = false;
                                    }
                                }
                            }
                        }
                    }
                }

                // The new end is saved so the next call changes only the items between it and the
                // next pointer position.
                endIndexOfSelection = iCurrentSelected;
            }
        }

        /// <summary>
        /// Capturing on a tracked move keeps move events coming when the pointer leaves the
        /// control. Gaining capture also starts the auto-scroll timer through
        /// OnIsMouseCapturedChanged.
        /// </summary>
        private void ItemsPanel_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (e.LeftButton == MouseButtonState.Pressed && bStartTrackingSelection == true)
            {
                CaptureMouse();

                if (panelS != null)
                    CalcMultiSelectionArea(e.GetPosition(panelS));
                else
                    CalcMultiSelectionArea(e.GetPosition(panelT));
            }
        }

        /// <summary>
        /// This ends the drag state, hides the rectangle and collapses its polygon to a point. It
        /// also restores Extended mode after a tile press switched to Multiple.
        /// </summary>
        private void ClearSelectionArea()
        {
            bStartTrackingSelection = false;
            if (dragAdorner != null)
            {
                dragAdorner.Visibility = Visibility.Hidden;
                dragAdorner.UpdateLocation(new Point(0, 0), new Point(0, 0));
            }

            SelectionMode = System.Windows.Controls.SelectionMode.Extended;
        }


        /// <summary>
        /// Any loss of capture ends the drag the same way a button release does.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);

            ClearSelectionArea();
        }

        /// <summary>
        /// When the mouse was captured, releasing it here also runs the lost-capture path, so the
        /// cleanup can happen twice; ClearSelectionArea only resets state, so a second call changes
        /// nothing.
        /// </summary>
        private void ItemsPanel_PreviewMouseLeftUp(object sender, MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);

            ReleaseMouseCapture();

            ClearSelectionArea();
        }

        /// <summary>
        /// Every container is a MultiDragListBoxItem, so the casts in the press and selection code
        /// succeed for realized items and IsDragable can be set.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiDragListBoxItem();
        }

        /// <summary>
        /// Draws the selection rectangle as a single Polygon over the adorned panel. The polygon is
        /// not hit-test visible, so mouse events over the rectangle still reach the items and the
        /// panel.
        /// </summary>
        public class TrackingSelectionAdorner : Adorner
        {
            private readonly Polygon selectionRect;

            public TrackingSelectionAdorner(UIElement adornedElement, Brush backgroundBrush, Brush borderBrush, double opacity)
                : base(adornedElement)
            {
                selectionRect = new Polygon();

                selectionRect.Stroke = borderBrush;
                selectionRect.Fill = backgroundBrush;

                selectionRect.Opacity = opacity;

                selectionRect.IsHitTestVisible = false;
            }

            /// <summary>
            /// Gives access to the polygon, for example to change its brushes after construction.
            /// </summary>
            public Polygon GetSelectionAdorner()
            {
                return selectionRect;
            }

            /// <summary>
            /// The four corners are added in order from start, to start-X/current-Y, to current, to
            /// current-X/start-Y, which gives a closed rectangle whichever direction the drag runs.
            /// The layer update then makes the adorners of the adorned element measure and render
            /// again with the new points.
            /// </summary>
            public void UpdateLocation(Point startPointOfPanel, Point currentPointOfPanel)
            {
                selectionRect.Points.Clear();

                selectionRect.Points.Add(startPointOfPanel);
                selectionRect.Points.Add(new Point(startPointOfPanel.X, currentPointOfPanel.Y));
                selectionRect.Points.Add(currentPointOfPanel);
                selectionRect.Points.Add(new Point(currentPointOfPanel.X, startPointOfPanel.Y));
                AdornerLayer parent = this.Parent as AdornerLayer;

                if (parent != null)
                {
                    parent.Update(AdornedElement);
                }
            }


            /// <summary>
            /// The adorner takes the polygon's desired size, and arranging stretches the polygon
            /// across the full final size; its points are absolute within that area.
            /// </summary>
            protected override Size MeasureOverride(Size constraint)
            {
                selectionRect.Measure(constraint);
                return selectionRect.DesiredSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                selectionRect.Arrange(new Rect(finalSize));
                return finalSize;
            }

            /// <summary>
            /// The index is ignored because the polygon is the adorner's only child.
            /// </summary>
            protected override Visual GetVisualChild(int index)
            {
                return selectionRect;
            }

            protected override int VisualChildrenCount
            {
                get
                {
                    //There will always only be one object in the 
                    //Adorner's visual tree.
                    return 1;
                }
            }
        }
    }
}
