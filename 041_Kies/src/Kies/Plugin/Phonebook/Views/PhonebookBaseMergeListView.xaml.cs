/*
 * A ListView that takes over row selection from mouse and keyboard input and builds its GridView
 * columns from a bindable list of column-header view models. Mouse handlers attached on Loaded
 * decide selection from the hit-tested visual. A press records the pressed row and often leaves
 * the decision to the release, which compares the pressed and released rows through
 * selectionLogicHelper. Keyboard handlers move single or Shift-extended selections from an anchor
 * index, set by plain single selections and Ctrl-clicks, and from inclusive top and bottom bounds
 * that every navigation key release resets. Selection changes keep each merge item's SelectedCount
 * in step with the selection, also across hide and show, and a static map from each column list's
 * default view to its ListView lets a static handler add, remove or rebuild columns.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Kies.Interface.Util;
using Kies.UI.Controls;
using Evvinor.UI.Controls;
using Kies.UI.Util;

namespace Kies.Plugin.Phonebook.Views
{
    /// <summary>
    /// The selection bookkeeping fields below belong to each instance. The column-list map at the
    /// end of the class is static and shared by every instance, so the static collection-changed
    /// handler can update the columns of any view.
    /// </summary>
    public class PhonebookBaseMergeListView : FixedColumnSupportedListView
    {
        /// <summary>
        /// Helpers used by the input handlers. keyBoardHelper is asked whether Ctrl or Shift is
        /// down. searchIndexHelper is asked, through GetLowestIndexFromTargetList or
        /// GetHighestIndexFromTargetList, for a starting bound when a Shift-arrow range has none
        /// yet. selectionLogicHelper carries the pressed row, released row, last selected row and
        /// pre-press selected state from the press handler to the release handler.
        /// </summary>
        private SearchIndexHelper searchIndexHelper;
        private KeyBoardHelper keyBoardHelper;
        private SelectionLogicHelper selectionLogicHelper;
        /// <summary>
        /// Chooses which end moves in the anchor branch of the Shift-arrow methods: when true
        /// SelectedIndex is stepped, otherwise the anchor in _lastSelectionChangedItemIndex is. A
        /// Ctrl-click clears it and the first anchored Shift-arrow step sets it, so a page step
        /// after a Ctrl-click starts from the clicked row and later steps continue from the moved
        /// end.
        /// </summary>
        private bool _useSelectedIndexForMoveUpAndMoveDown;
        /// <summary>
        /// True from a Ctrl-click release until the next arrow or Shift-arrow press consumes it.
        /// While true, plain Up and Down start from the Ctrl-clicked row instead of SelectedIndex,
        /// and OnSelectionChanged does not overwrite the anchor.
        /// </summary>
        private bool _itemSelectionChangedByCtrlClickFlag;
        /// <summary>
        /// Items index of the data item under the last left press, written by the press handler.
        /// </summary>
        private int mouseDownIndex;
        /// <summary>
        /// Anchor row index for Shift selection, -1 when none. A Ctrl-click release sets it to the
        /// clicked row. Any selection change that leaves exactly one item selected, with no Ctrl or
        /// Shift held and no pending Ctrl-click, sets it to SelectedIndex.
        /// </summary>
        private int _lastSelectionChangedItemIndex = -1;
        /// <summary>
        /// _topIndex and _bottomIndex are the inclusive range ends the Shift-arrow methods pass to
        /// LvSetSelectedItems, and -1 means not yet computed. Every release of Up, Down, PageUp,
        /// PageDown, Home or End sets both back to -1, so they carry over only while a navigation
        /// key is held down and repeating.
        /// </summary>
        private int _topIndex = -1;
        private int _bottomIndex = -1;

        /// <summary>
        /// Cached result of MergeViewScrollViewer; it stays null until a descendant ScrollViewer is
        /// found.
        /// </summary>
        private ScrollViewer _mergeViewScrollViewer;
        /// <summary>
        /// Whether ghrp_SizeChanged is attached to the header row presenter, so that showing the
        /// list attaches it once and hiding detaches it once.
        /// </summary>
        private bool _hasSetSizeChangedHandlerToHeaderRowPresenter;
        /// <summary>
        /// Set when the list is hidden while the data context reports a merge items view, and
        /// cleared on the next show. It stops the show path from counting the kept selection into
        /// SelectedCount a second time.
        /// </summary>
        private bool _selectionKeptOnHide;

        public PhonebookBaseMergeListView()
        {
            searchIndexHelper = new SearchIndexHelper();
            keyBoardHelper = new KeyBoardHelper();
            selectionLogicHelper = new SelectionLogicHelper();
            // The map is static. The first instance creates it and later instances keep the
            // existing one, while an instance built after RemoveView has set it to null creates a
            // new, empty one.
            _listViewsByColumnsSource = _listViewsByColumnsSource ?? new Dictionary<ICollectionView, ListView>();

            // event handlers
            Loaded += OnPhonebookBaseMergeListViewLoaded;
            // The input and size handlers are attached in the Loaded handler and detached in the
            // Unloaded handler, so each load and unload cycle adds and removes one subscription of
            // each.
            Unloaded += OnPhonebookBaseMergeListViewUnloaded;
        }

        /// <summary>
        /// this item will have to remember if itemSelectionChanged is caused by the ctrl click
        /// </summary>
        /// <param name="index"></param>
        /// <param name="setFlag"></param>
        private void SetItemSelectionChangedByCtrlClick(int index, bool setFlag)
        {
            // Records the row that last changed selection as the Shift anchor. With setFlag true
            // (a Ctrl-click release) the plain arrows later start from this row; with false (a
            // plain single selection) they use SelectedIndex.
            _itemSelectionChangedByCtrlClickFlag = setFlag;
            _lastSelectionChangedItemIndex = index;

            // Only a Ctrl-click made while Ctrl is still reported down switches the anchor branch
            // of the Shift-arrow methods back to stepping from the anchor instead of from
            // SelectedIndex.
            if (keyBoardHelper.IsCtrlKeyDown())
            {
                if (setFlag)
                {
                    _useSelectedIndexForMoveUpAndMoveDown = false;
                }
            }
        }

        /// <summary>
        /// if user select upwards with keycode
        /// </summary>
        /// <param name="upCount"></param>
        private void ShiftSelectToUpwardsEventInPanelS(int upCount)
        {
            // Grows or shrinks the selection toward the top. upCount is 1 for Shift+Up, the page
            // row count for Shift+PageUp and -1 for Shift+Home. The method picks new range ends
            // into _topIndex and _bottomIndex, focuses or scrolls toward the new current row, then
            // sets SelectedIndex and selects the whole range. The anchor branch covers page and
            // Home steps and steps after a Ctrl-click; the incremental branch walks one row from
            // the current selection.
            List<object> tempSelectedList = new List<object>();
            int selectedIndexForMoveUp = 0;
            int newLastSelectedIndex = 0;
            // Target row for a single step: SelectedIndex minus upCount, or 0 for Home (upCount
            // -1). With nothing selected it stays 0. Example: SelectedIndex 5 and upCount 1 give
            // 4.
            if (SelectedIndex != -1)
            {
                if (upCount > 0)
                {
                    selectedIndexForMoveUp = SelectedIndex - upCount;
                }
                else
                {
                    selectedIndexForMoveUp = 0;
                }
            }

            // keep movement valid
            if (selectedIndexForMoveUp < 0)
            {
                selectedIndexForMoveUp = 0;
            }

            // The anchor branch is taken in three cases: a Ctrl-click not yet followed by an
            // anchored step, a step other than a single row while an anchor exists, or an anchor
            // existing while IsSelectedItemsValid reports false. Example: anchor 5 with Shift+Home
            // (upCount -1) takes this branch.
            if ((_itemSelectionChangedByCtrlClickFlag && !_useSelectedIndexForMoveUpAndMoveDown)
                || (_lastSelectionChangedItemIndex != -1 && upCount != 1)
                || ((_lastSelectionChangedItemIndex != -1) && !IsSelectedItemsValid()))
            {
                if (upCount < 0)
                {
                    // Shift+Home: the range runs from row 0 to the anchor, so anchor 5 gives 0..5.
                    _topIndex = 0;
                }
                else
                {
                    // Page step from SelectedIndex once _useSelectedIndexForMoveUpAndMoveDown is
                    // true, else from the anchor. Example with a 20-row page: anchor 30 with the
                    // flag false gives _topIndex 10. A second PageUp, now from SelectedIndex 10,
                    // gives -10, which is clamped to 0, so 0..30 is selected.
                    if (SelectedIndex != -1 && _useSelectedIndexForMoveUpAndMoveDown)
                    {
                        _topIndex = SelectedIndex - upCount;
                    }
                    else if (_lastSelectionChangedItemIndex != -1)
                    {
                        _topIndex = _lastSelectionChangedItemIndex - upCount;
                    }
                    else
                    {
                        _topIndex = 0;
                    }

                    if (_topIndex < 0)
                    {
                        _topIndex = 0;
                    }
                }

                // The anchor becomes the other end of the range in this branch, so repeated page
                // steps keep the anchor row selected.
                _bottomIndex = _lastSelectionChangedItemIndex;
                newLastSelectedIndex = _topIndex;
                // Later anchored steps in either direction step from SelectedIndex, which this
                // method sets to the moved end.
                _useSelectedIndexForMoveUpAndMoveDown = true;
            }
            else if (IsSelectedItemsValid())
            {
                // Already at the target, as at row 0 with Shift+Up: nothing changes and focus is
                // not moved.
                if (SelectedIndex == selectedIndexForMoveUp)
                {
                    return;
                }

                // Moving up into a row that is already selected shrinks the range from its lower
                // end. Example: rows 3..7 selected, SelectedIndex 7 and _topIndex 3. Shift+Up
                // makes _bottomIndex 6, so 3..6 stays selected and SelectedIndex becomes 6.
                if (SelectedItems.Contains(Items[selectedIndexForMoveUp]))
                {
                    if (_topIndex == -1)
                    {
                        // On the first step since the last navigation key release, the bound that
                        // is not being moved is taken from the current selection through
                        // searchIndexHelper.
                        _topIndex = searchIndexHelper.GetLowestIndexFromTargetList(SelectedItems, Items);
                    }
                    _bottomIndex = SelectedIndex - upCount;
                    if (_bottomIndex < 0)
                    {
                        _bottomIndex = 0;
                    }

                    newLastSelectedIndex = _bottomIndex;
                }
                else
                {
                    // Moving up onto an unselected row grows the range, and the target becomes
                    // both the top and SelectedIndex. Example: rows 5..7 with SelectedIndex 5 and
                    // _bottomIndex 7; Shift+Up gives 4..7.
                    _topIndex = selectedIndexForMoveUp;
                    if (_bottomIndex == -1)
                    {
                        _bottomIndex = searchIndexHelper.GetHighestIndexFromTargetList(SelectedItems, Items);
                    }

                    newLastSelectedIndex = _topIndex;
                }
            }

            // set focus on the found item
            if (newLastSelectedIndex != -1)
            {
                // ContainerFromIndex returns null for a row that has no generated container, as
                // with rows scrolled out of the realized range. The scroll viewer is then moved a
                // line or a page up so the row can come into view.
                ListViewItem item = this.ItemContainerGenerator.ContainerFromIndex(newLastSelectedIndex) as ListViewItem;
                if (item != null)
                {
                    item.Focus();
                }
                else if (MergeViewScrollViewer != null)
                {
                    // At row 0 the viewer is first jumped to the top before the line or page step.
                    if (SelectedIndex == 0)
                    {
                        MergeViewScrollViewer.ScrollToTop();
                    }

                    if (upCount == 1)
                    {
                        MergeViewScrollViewer.LineUp();
                    }
                    else
                    {
                        MergeViewScrollViewer.PageUp();
                    }
                }
            }

            // SelectedIndex is set before the range. While Shift is held, the selection change
            // this causes leaves the anchor alone, because OnSelectionChanged skips that update
            // with Shift down. LvSetSelectedItems then replaces the selection with the full range.
            SelectedIndex = newLastSelectedIndex;
            this.LvSetSelectedItems(_topIndex, _bottomIndex, ref tempSelectedList);
            // The pending Ctrl-click is consumed here, so the flag anchors only the first
            // Shift-arrow step after a Ctrl-click at the clicked row.
            this._itemSelectionChangedByCtrlClickFlag = false;
        }

        /// <summary>
        /// if user select downwards with keycode
        /// </summary>
        /// <param name="downCount"></param>
        private void ShiftSelectToDownwardsEventInPanelS(int downCount)
        {
            // Mirror of the upward method for Shift+Down (1), Shift+PageDown (page row count) and
            // Shift+End (-1). In anchored ranges the anchor is the top end, and Items.Count - 1 is
            // the upper limit.
            List<object> tempSelectedList = new List<object>();
            int selectedIndexForMoveDown = 0;
            int newLastSelectedIndex = 0;
            // Example with 10 items: SelectedIndex 5 and downCount 1 give target 6, and Shift+End
            // gives 9. A target past the end is clamped to 9.
            if (SelectedIndex != -1)
            {
                if (downCount > 0)
                {
                    selectedIndexForMoveDown = SelectedIndex + downCount;
                }
                else
                {
                    selectedIndexForMoveDown = Items.Count - 1;
                }
            }

            // keep movement valid
            if (selectedIndexForMoveDown >= Items.Count)
            {
                selectedIndexForMoveDown = Items.Count - 1;
            }

            if ((_itemSelectionChangedByCtrlClickFlag && !_useSelectedIndexForMoveUpAndMoveDown)
                || (_lastSelectionChangedItemIndex != -1 && downCount != 1)
                || ((_lastSelectionChangedItemIndex != -1) && !IsSelectedItemsValid()))
            {
                // An anchored range starts at the anchor: Shift+End with anchor 3 in 10 items
                // selects 3..9.
                _topIndex = _lastSelectionChangedItemIndex;
                if (downCount < 0)
                {
                    _bottomIndex = Items.Count - 1;
                }
                else
                {
                    if (SelectedIndex != -1 && _useSelectedIndexForMoveUpAndMoveDown)
                    {
                        // Page step from the moved end or from the anchor, clamped to the last
                        // row. Example: anchor 3 with a 20-row page in 10 items gives 23, which is
                        // clamped to 9.
                        _bottomIndex = SelectedIndex + downCount;
                    }
                    else if (_lastSelectionChangedItemIndex != -1)
                    {
                        _bottomIndex = _lastSelectionChangedItemIndex + downCount;
                    }
                    else
                    {
                        _bottomIndex = Items.Count - 1;
                    }

                    if (_bottomIndex >= Items.Count)
                    {
                        _bottomIndex = Items.Count - 1;
                    }
                }

                newLastSelectedIndex = _bottomIndex;
                _useSelectedIndexForMoveUpAndMoveDown = true;
            }
            else if (IsSelectedItemsValid())
            {
                if (SelectedIndex == selectedIndexForMoveDown)
                {
                    return;
                }

                // Moving down into an already selected row shrinks the range from the top.
                // Example: rows 3..7 with SelectedIndex 3 and _bottomIndex 7; Shift+Down makes
                // _topIndex 4, so 4..7 stays selected with SelectedIndex 4.
                if (SelectedItems.Contains(Items[selectedIndexForMoveDown]))
                {
                    _topIndex = selectedIndexForMoveDown;
                    if (_bottomIndex == -1)
                    {
                        _bottomIndex = searchIndexHelper.GetHighestIndexFromTargetList(SelectedItems, Items);
                    }

                    newLastSelectedIndex = _topIndex;
                }
                else
                {
                    // Moving down onto an unselected row grows the range. Example: rows 3..5 with
                    // SelectedIndex 5 and _topIndex 3 become 3..6 after Shift+Down.
                    if (_topIndex == -1)
                    {
                        _topIndex = searchIndexHelper.GetLowestIndexFromTargetList(SelectedItems, Items);
                    }
                    _bottomIndex = selectedIndexForMoveDown;
                    newLastSelectedIndex = selectedIndexForMoveDown;
                }
            }

            // set focus on the found item
            ListViewItem item = this.ItemContainerGenerator.ContainerFromIndex(newLastSelectedIndex) as ListViewItem;
            // Focus moves to the new current row if its container exists. Otherwise the viewer
            // first jumps to the bottom when that row is the last one, then steps a line or a page
            // down.
            if (item != null)
            {
                item.Focus();
            }
            else if (MergeViewScrollViewer != null)
            {
                if (newLastSelectedIndex == Items.Count - 1)
                {
                    MergeViewScrollViewer.ScrollToBottom();
                }

                if (downCount == 1)
                {
                    MergeViewScrollViewer.LineDown();
                }
                else
                {
                    MergeViewScrollViewer.PageDown();
                }
            }

            // As in the upward method: SelectedIndex is set first, then the range, then the
            // pending Ctrl-click flag is cleared.
            SelectedIndex = newLastSelectedIndex;
            this.LvSetSelectedItems(_topIndex, _bottomIndex, ref tempSelectedList);
            this._itemSelectionChangedByCtrlClickFlag = false;
        }

        /// <summary>
        /// Selecting items with shift button pressed
        /// </summary>
        /// <param name="item"></param>
        private void ShiftSelect(ListViewItem item)
        {
            // Shift-click selection. The range runs from the anchor (or SelectedIndex, or row 0)
            // to the clicked row. Example: anchor 2 and a Shift-click on row 6 select 2..6, and a
            // Shift-click on row 0 selects 0..2 after the swap in LvSetSelectedItems.
            int topIndex = 0;
            int bottomIndex = 0;
            if (_lastSelectionChangedItemIndex != -1)
            {
                topIndex = _lastSelectionChangedItemIndex;
            }
            else if (SelectedIndex != -1)
            {
                topIndex = SelectedIndex;
            }
            else
            {
                topIndex = 0;
            }

            bottomIndex = Items.IndexOf(item.DataContext);

            // The selection is cleared and the clicked row made current before the range is set,
            // so SelectedItem ends on the clicked row. Every caller checks that Shift is down, so
            // the anchor survives these selection changes.
            UnselectAll();
            SelectedItem = item.DataContext;

            List<object> tempSelectedList = new List<object>();
            this.LvSetSelectedItems(topIndex, bottomIndex, ref tempSelectedList);
        }

        /// <summary>
        ///  ic.SelectedItems can't be clear
        /// </summary>
        /// <param name="topIndex"></param>
        /// <param name="bottomIndex"></param>
        /// <param name="tempSelectedList"></param>
        private void LvSetSelectedItems(int topIndex, int bottomIndex, ref List<object> tempSelectedList)
        {
            // Selects Items[topIndex] through Items[bottomIndex] inclusive and swaps the ends when
            // they come in reverse. Example: (7, 3) becomes 3..7 and five items are passed to
            // SetSelectedItems. The items are appended to the caller's list, and an empty list
            // leaves the selection untouched. Both ends must be valid Items indexes.
            if (topIndex > bottomIndex)
            {
                int temp = topIndex;
                topIndex = bottomIndex;
                bottomIndex = temp;
            }
            for (int i = topIndex; i <= bottomIndex; i++)
            {
                tempSelectedList.Add(Items[i]);
            }

            if (tempSelectedList.Count > 0)
            {
                SetSelectedItems(tempSelectedList);
            }
        }

        // keydown in listview
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.Modifiers must equal Shift exactly, so Ctrl+Shift and Alt+Shift fall to the
            // last branch. Inside this branch key state is tested with IsKeyDown in the order Up,
            // Down, Home, End, PageUp, PageDown, and the first key found down wins.
            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                if (e.KeyboardDevice.IsKeyDown(Key.Up))
                {
                    e.Handled = true;
                    this.ShiftSelectToUpwardsEventInPanelS(1);
                    return;
                }
                else if (e.KeyboardDevice.IsKeyDown(Key.Down))
                {
                    e.Handled = true;
                    this.ShiftSelectToDownwardsEventInPanelS(1);
                    return;
                }
                else if (e.KeyboardDevice.IsKeyDown(Key.Home))
                {
                    // -1 means "to the first row" for the upward method, as it means "to the last
                    // row" for End.
                    this.ShiftSelectToUpwardsEventInPanelS(-1);
                    e.Handled = true;
                    return;
                }
                else if (e.KeyboardDevice.IsKeyDown(Key.End))
                {
                    this.ShiftSelectToDownwardsEventInPanelS(-1);
                    e.Handled = true;
                    return;
                }
                else if (e.KeyboardDevice.IsKeyDown(Key.PageUp))
                {
                    if (MergeViewScrollViewer != null)
                    {
                        // Rows per page are the viewer height divided by 20 and truncated, so a
                        // viewer 430 high gives 21. Without a scroll viewer the key is left
                        // unhandled.
                        int pageUpCount = (int)(MergeViewScrollViewer.ActualHeight / 20d);
                        this.ShiftSelectToUpwardsEventInPanelS(pageUpCount);
                        e.Handled = true;
                        return;
                    }
                }
                else if (e.KeyboardDevice.IsKeyDown(Key.PageDown))
                {
                    if (MergeViewScrollViewer != null)
                    {
                        int pageDownCount = (int)(MergeViewScrollViewer.ActualHeight / 20d);
                        this.ShiftSelectToDownwardsEventInPanelS(pageDownCount);
                        e.Handled = true;
                        return;
                    }
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                //don't handle any other key while Control is down
                return;
            }
            // not hold any function key
            else
            {
                // This branch also runs for modifier combinations other than exactly Shift or
                // exactly Control, such as Ctrl+Shift or Alt. Up and Down are handled here and
                // marked handled. PageUp and PageDown return unhandled. Home and End change the
                // selection without marking the event handled.
                if (e.Key == Key.Up)
                {
                    e.Handled = true;
                    int curSelIdx = 0;
                    // After a Ctrl-click the step starts from the clicked row and the flag is
                    // consumed. Otherwise it starts from SelectedIndex, or from row 0 when nothing
                    // is selected.
                    if (_itemSelectionChangedByCtrlClickFlag)
                    {
                        if (_lastSelectionChangedItemIndex != -1)
                        {
                            curSelIdx = _lastSelectionChangedItemIndex;
                        }
                        else
                        {
                            curSelIdx = 0;
                        }
                        this._itemSelectionChangedByCtrlClickFlag = false;
                    }
                    else if (SelectedIndex != -1)
                    {
                        curSelIdx = SelectedIndex;
                    }

                    // Step up, clamped at row 0, so from row 0 it stays 0.
                    curSelIdx--;
                    if (curSelIdx == -1)
                    {
                        curSelIdx = 0;
                    }

                    ListViewItem item = this.ItemContainerGenerator.ContainerFromIndex(curSelIdx) as ListViewItem;
                    if (item != null)
                    {
                        item.Focus();
                    }
                    else if (MergeViewScrollViewer != null)
                    {
                        // Without a generated container the viewer is scrolled to 20 times the old
                        // SelectedIndex; an old SelectedIndex of 40 gives offset 800.
                        MergeViewScrollViewer.ScrollToVerticalOffset(20 * SelectedIndex);
                    }

                    // At row 0 any multi-selection is cleared before row 0 is selected. At other
                    // rows only SelectedIndex is assigned.
                    if (curSelIdx == 0)
                    {
                        UnselectAll();
                    }
                    SelectedIndex = curSelIdx;
                    return;
                }
                else if (e.Key == Key.Down)
                {
                    e.Handled = true;
                    int curSelIdx = 0;
                    if (_itemSelectionChangedByCtrlClickFlag)
                    {
                        if (_lastSelectionChangedItemIndex != -1)
                        {
                            curSelIdx = _lastSelectionChangedItemIndex;
                        }
                        else
                        {
                            curSelIdx = 0;
                        }
                        this._itemSelectionChangedByCtrlClickFlag = false;
                    }
                    else if (SelectedIndex != -1)
                    {
                        curSelIdx = SelectedIndex;
                    }

                    // Step down, clamped to the last row.
                    curSelIdx++;
                    if (Items != null && curSelIdx > (Items.Count - 1))
                    {
                        curSelIdx = Items.Count - 1;
                    }

                    ListViewItem item = this.ItemContainerGenerator.ContainerFromIndex(curSelIdx) as ListViewItem;
                    if (item != null)
                    {
                        item.Focus();
                    }
                    else if (MergeViewScrollViewer != null)
                    {
                        // Without a container the viewer moves one line down instead of to a
                        // computed offset.
                        MergeViewScrollViewer.LineDown();
                    }

                    // Mirrors the Up case: reaching the last row clears the selection before that
                    // row is selected.
                    if (curSelIdx == (Items.Count - 1))
                    {
                        UnselectAll();
                    }
                    SelectedIndex = curSelIdx;
                    return;
                }
                else if (e.Key == Key.PageUp)
                {
                    // PageUp and PageDown without modifiers are left unhandled for the base list
                    // to process.
                    return;
                }
                else if (e.Key == Key.PageDown)
                {
                    return;
                }
                else if (e.Key == Key.Home)
                {
                    // Home scrolls to the top and selects row 0, and End scrolls to the bottom and
                    // selects the last row. Neither marks the event handled. With an empty list
                    // only the scrolling happens.
                    if (MergeViewScrollViewer != null)
                    {
                        MergeViewScrollViewer.ScrollToTop();
                    }

                    if (Items != null && Items.Count > 0)
                    {
                        SelectedIndex = 0;
                        return;
                    }
                }
                else if (e.Key == Key.End)
                {
                    if (MergeViewScrollViewer != null)
                    {
                        MergeViewScrollViewer.ScrollToBottom();
                    }

                    if (Items != null && Items.Count > 0)
                    {
                        SelectedIndex = Items.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Left Mouse Button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handles left presses in the preview phase, before child controls see them. The
            // hit-tested visual decides the outcome. Presses meant for editors, scroll bar parts,
            // combo box items, toggle buttons and group headers return untouched. Presses on a row
            // record it in selectionLogicHelper and either change the selection now or leave the
            // change to OnPreviewMouseLeftUp. Any exception is swallowed.
            try
            {
                // With no items there is nothing to select, so the press is not inspected.
                if (this.Items == null || this.Items.Count <= 0)
                {
                    return;
                }

                // A left press clears the context-menu flag that the right button handler sets.
                IsShowingContextMenu = false;
                // The hit test at the pointer returns the topmost visual there. Together with
                // e.OriginalSource it is used to tell the parts of a row apart.
                System.Windows.Media.HitTestResult hitTestResult = VisualTreeHelper.HitTest(this, e.GetPosition(this));

                // Detect if there was a hit-test result
                if (hitTestResult != null && hitTestResult.VisualHit != null)
                {
                    // Did we MouseDown around the control like click/tap on a scrollbar
                    if ((e.OriginalSource is System.Windows.Controls.VirtualizingStackPanel)
                        || (e.OriginalSource is ScrollViewer))
                    {
                        // loose anchor even when there was a placeholder 
                        selectionLogicHelper.MouseDownItem = null;
                    }
                    else
                    {
                        Visual visual = hitTestResult.VisualHit as Visual;
                        // check see if mouse down on edittextblockview's textblock
                        if (visual != null)
                        {
                            // A press inside an EditableTextBlock in edit mode goes to the editor
                            // and the selection is not touched.
                            EditableTextBlock _curEditableTextbox = visual.FindByParentType(typeof(EditableTextBlock)) as EditableTextBlock;
                            if (_curEditableTextbox != null && _curEditableTextbox.IsInEditMode)
                            {
                                return;
                            }
                        }

                        UIElement textBlockToClick = hitTestResult.VisualHit as UIElement;

                        Border border = hitTestResult.VisualHit as Border;
                        // A press on a Border templated by a Thumb returns before any selection
                        // change, unless the press comes from a TextBlock.
                        if (border != null && border.TemplatedParent != null)
                        {
                            // this is to detach a mechanism to identify the scrollbar by mouse down's visu al tree directly.
                            if (border.TemplatedParent is Thumb && !(e.OriginalSource is TextBlock))
                            {
                                // the ondrag will interfere the default behavior 
                                // which will change the selection logic
                                return;
                            }
                        }
                        else
                        {
                            // Rectangles templated by a RepeatButton return as well.
                            System.Windows.Shapes.Rectangle thumbRect = hitTestResult.VisualHit as System.Windows.Shapes.Rectangle;
                            if (thumbRect != null && thumbRect.TemplatedParent != null)
                            {
                                if (thumbRect.TemplatedParent is RepeatButton)
                                {
                                    //this is to handle the problem in colorSelect scrollbar, if block it here, 
                                    //this scrollbar will not change the background color
                                    return;
                                }
                            }
                        }

                        // TextBlocks presented inside a ComboBoxItem return so the combo box keeps
                        // the press.
                        TextBlock tb = hitTestResult.VisualHit as TextBlock;
                        if (tb != null)
                        {
                            ContentPresenter cp = tb.TemplatedParent as ContentPresenter;
                            if (cp != null && cp.TemplatedParent != null && cp.TemplatedParent is ComboBoxItem)
                            {
                                //this is to handle the problem in colorSelect using ComboxBox, if block it here, 
                                //ComboBox will not change the selected color
                                return;
                            }
                        }

                        // this is to deal with the Checkbox in MergeListView
                        Image img = hitTestResult.VisualHit as Image;
                        // The hit Image is kept in img, and later checks reuse it to detect check
                        // box images and image buttons.
                        if (img != null && img.TemplatedParent != null)
                        {
                            //this is to handle the problem in merge list, if block it here, 
                            //the merge list doesn't work properly.
                            if (img.TemplatedParent is ToggleButton
                                || img.TemplatedParent is Thumb
                                || img.TemplatedParent is RepeatButton)
                            {
                                return;
                            }
                        }

                        // normal mode, mouse down on listview for select
                        if (textBlockToClick != null)
                        {
                            // lenTextBox is non-null when the press is inside a LenTextBox. On an
                            // already selected row, focus is then left where it is.
                            LenTextBox lenTextBox = textBlockToClick.FindParentControlOfType(typeof(LenTextBox)) as LenTextBox;
                            // exclude code path from TimeRangeTextBox/LenTextBox, we do not want the current selection to be changed in this situation
                            ListViewItem item = textBlockToClick.FindByParentType(typeof(ListViewItem)) as ListViewItem;
                            // When the hit visual has no ListViewItem ancestor, the original
                            // source is searched instead, and a GroupItem ancestor means a group
                            // header press, which returns.
                            if (item == null)
                            {
                                Visual visualHit = e.OriginalSource as Visual;
                                if (visualHit != null)
                                {
                                    item = visualHit.FindByParentType(typeof(ListViewItem)) as ListViewItem;
                                }

                                // detect group item
                                GroupItem groupItem = visualHit.FindByParentType(typeof(GroupItem)) as GroupItem;
                                if (groupItem != null)
                                {
                                    // click header.
                                    return;
                                }
                            }

                            if (item != null)
                            {
                                // set focus on list view
                                CheckAndFocusListView();

                                // The pressed row is stored by its data item's index in Items, not
                                // by its container.
                                mouseDownIndex = Items.IndexOf(item.DataContext);

                                // MouseDownItem is cleared before it is set. The release handler
                                // compares it with MouseUpItem to decide whether the press and the
                                // release hit the same row.
                                selectionLogicHelper.MouseDownItem = null;
                                selectionLogicHelper.MouseDownItem = item;

                                // Press on an already selected row. IsSelectedBeforeMouseDown
                                // tells the release handler that a Ctrl release should deselect
                                // this row. A plain press here leaves the selection as it is and
                                // the release decides.
                                if (item.IsSelected)
                                {
                                    selectionLogicHelper.IsSelectedBeforeMouseDown = true;
                                    if (lenTextBox == null)
                                    {
                                        item.Focus();
                                    }

                                    CheckBox cb = textBlockToClick.FindByParentType(typeof(CheckBox)) as CheckBox;
                                    // A press on a check box image in a selected row is marked
                                    // handled.
                                    if (img != null && img.TemplatedParent != null && img.TemplatedParent is CheckBox)
                                    {
                                        e.Handled = true;
                                    }

                                    // A press on a button inside the row makes this row the
                                    // current item. Other selected rows are dropped first when
                                    // IsSelectedItemsValid reports true.
                                    if (selectionLogicHelper.CheckIfOriginalSourceIsButton(e))
                                    {
                                        // don't defect it as it's part of the button process already
                                        if (IsSelectedItemsValid())
                                        {
                                            UnselectAll();
                                        }
                                        this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(item);
                                    }
                                    else if (keyBoardHelper.IsShiftKeyDown())
                                    {
                                        // A Shift-press on the anchor row itself just adds the row
                                        // again. On any other row the range from the anchor to
                                        // this row is selected and the row is recorded as last
                                        // selected.
                                        if (this._lastSelectionChangedItemIndex == Items.IndexOf(item.DataContext))
                                        {
                                            this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(item);
                                        }
                                        else
                                        {
                                            this.ShiftSelect(item);
                                            selectionLogicHelper.LastSelectedItem = item;
                                            e.Handled = true;
                                        }
                                    }
                                    else if (keyBoardHelper.IsCtrlKeyDown())
                                    {
                                        // A Ctrl-press on a selected row only focuses it; the
                                        // deselection happens on release.
                                        if (textBlockToClick is Border || textBlockToClick is TextBlock)
                                        {
                                            item.Focus();
                                            selectionLogicHelper.MouseDownItem = item;
                                            e.Handled = true;
                                        }
                                    }
                                }
                                else if (selectionLogicHelper.CheckIfOriginalSourceIsButton(e))
                                {
                                    // set focus
                                    if (item.IsSelected)
                                    {
                                        selectionLogicHelper.IsSelectedBeforeMouseDown = true;
                                    }
                                    else
                                    {
                                        // Press on a button in an unselected row: a valid
                                        // selection is cleared, and this row becomes the selected
                                        // row.
                                        if (IsSelectedItemsValid())
                                        {
                                            UnselectAll();
                                        }
                                        this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(item);
                                    }
                                }
                                else
                                {
                                    // Press on an unselected row, not on a button. A check box is
                                    // looked for in three ways: as an ancestor of the hit visual,
                                    // as a descendant of the row's ContentPresenter when the hit
                                    // TextBlock sits in a DockPanel, and as the template parent of
                                    // the Image directly under the mouse.
                                    selectionLogicHelper.IsSelectedBeforeMouseDown = false;

                                    CheckBox cb = textBlockToClick.FindByParentType(typeof(CheckBox)) as CheckBox;
                                    if (cb != null)
                                    {
                                        item.Focus();
                                    }
                                    else
                                    {
                                        // if the cb is not founded from the VisualTree, we need to seek the cb from the UIElement that we selected from the VisualTree
                                        TextBlock tb2 = hitTestResult.VisualHit as TextBlock;
                                        if (tb2 != null && tb2.Parent != null)
                                        {
                                            DockPanel dp = tb2.Parent as DockPanel;
                                            if (dp != null)
                                            {
                                                ContentPresenter cp = dp.FindByParentType(typeof(ContentPresenter)) as ContentPresenter;
                                                if (cp != null)
                                                {
                                                    cb = cp.GetDescendantByType(typeof(CheckBox)) as CheckBox;
                                                }
                                            }
                                        }

                                        if (cb == null)
                                        {
                                            Image cbImg = System.Windows.Input.Mouse.DirectlyOver as Image;
                                            if (cbImg != null && cbImg.TemplatedParent != null)
                                            {
                                                cb = cbImg.TemplatedParent as CheckBox;
                                            }
                                        }

                                        // A press on the row's check box only focuses the row and
                                        // is marked handled, so the press does not change the
                                        // selection.
                                        if (cb != null)
                                        {
                                            item.Focus();
                                            e.Handled = true;
                                        }
                                        else if (textBlockToClick is TextBlock)
                                        {
                                            // if there is already a selected item, set the current selection as first
                                            if (((textBlockToClick as TextBlock).TemplatedParent != null) && ((textBlockToClick as TextBlock).TemplatedParent is Button))
                                            {
                                                // the sub button, don't set the selection status
                                            }
                                            else if (keyBoardHelper.IsShiftKeyDown())
                                            {
                                                this.ShiftSelect(item);
                                                e.Handled = true;
                                            }
                                            else if (keyBoardHelper.IsCtrlKeyDown())
                                            {
                                                this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(item);
                                                e.Handled = true;
                                            }
                                            else if (item.IsSelected)
                                            {
                                                //don't do anything, but not come into else clause
                                                //will decide by mouseUp action whether the current selected item will be removed.
                                            }
                                            else
                                            {
                                                // Plain press on a TextBlock of an unselected row:
                                                // at press time the selection becomes just this row.
                                                UnselectAll();
                                                this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(item);
                                            }
                                        }
                                        else if (textBlockToClick is Border)
                                        {
                                            // if there is already a selected item, set the current selection as first
                                            if (item.IsSelected)
                                            {
                                                if (keyBoardHelper.IsShiftKeyDown())
                                                {
                                                    // after this mouse down operation, mouse up will be triggered next
                                                    // first I will have to put the item into focus
                                                    // at mouse up, if the mouse up is in focus as well, it fill be proved it's an actual mouse click instead of mouse down
                                                    // with the last setup last selection issue
                                                    // mouse up will connect the shift as the previous item is in multiselect mode and I have a mouse up mechanism, not the one
                                                    // with the window selection, right???
                                                    if (lenTextBox == null)
                                                    {
                                                        item.Focus();
                                                    }
                                                    else
                                                    {
                                                        // lentextbox is not null, well it focus on lenTextBox, not the current list row, now how to handle it??
                                                        return;
                                                    }
                                                    e.Handled = true;
                                                }
                                                else
                                                {
                                                    TextBlock curTextBlock = (textBlockToClick as Border).Child as TextBlock;
                                                    if (curTextBlock != null)
                                                    {
                                                        // click on the kind, not the sub buttons
                                                        if ((curTextBlock.TemplatedParent != null) && ((curTextBlock.TemplatedParent) is System.Windows.Controls.Button))
                                                        {
                                                            // the sub button, don't set the selection status
                                                        }
                                                        else
                                                        {
                                                            // click on the kind, not the sub buttons
                                                            // don't do anything, but things fall into here
                                                            // will decide by mouse up
                                                            return;
                                                        }
                                                    }
                                                }
                                            }
                                            else if (((textBlockToClick as Border).TemplatedParent != null) && ((textBlockToClick as Border).TemplatedParent is System.Windows.Controls.Button))
                                            {
                                                // Press on a button Border in an unselected row: the
                                                // row is focused if needed and becomes the only
                                                // selected row.
                                                if (item.IsSelected == false)
                                                {
                                                    // avoiding the confusion between the button and imput
                                                    if (item.IsFocused == false)
                                                    {
                                                        item.Focus();
                                                    }
                                                    UnselectAll();
                                                    this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(item);
                                                }
                                            }
                                            else if (keyBoardHelper.IsShiftKeyDown())
                                            {
                                                // A Shift-press on a row Border focuses it and marks
                                                // the press handled, and a plain press also records
                                                // the row as MouseDownItem. Neither changes the
                                                // selection here; the release does.
                                                item.Focus();
                                                e.Handled = true;
                                            }
                                            else
                                            {
                                                item.Focus();
                                                selectionLogicHelper.MouseDownItem = item;
                                                e.Handled = true;
                                            }
                                        }
                                        else
                                        {
                                            if (keyBoardHelper.IsCtrlKeyDown() && hitTestResult.VisualHit is Image)
                                            {
                                                if (item.IsSelected)
                                                {
                                                    selectionLogicHelper.LastSelectedItem = item;
                                                    CheckSelectedItemsAndRemove(item);
                                                }
                                                else
                                                {
                                                    // A Ctrl-press on an Image in an unselected row adds
                                                    // the row through a dispatcher callback, so the
                                                    // addition runs after this handler returns.
                                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                    {
                                                        this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(item);
                                                    }));
                                                }
                                            }
                                            else if (keyBoardHelper.IsCtrlKeyDown())
                                            {
                                                // A Ctrl-press elsewhere in the row is marked
                                                // handled without a selection change.
                                                e.Handled = true;
                                            }
                                            else
                                            {
                                                if (keyBoardHelper.IsShiftKeyDown())
                                                {
                                                    this.ShiftSelect(item);
                                                }
                                                else
                                                {
                                                    // for the records selected/clicked on top of the button image
                                                    bool beTreatAsButton = false;
                                                    // An Image with a Tag returns without changes, and
                                                    // the release handler skips tagged images in the
                                                    // same way. An untagged Image, or a Path templated
                                                    // by a Button, is treated as a button press.
                                                    if (img != null)
                                                    {
                                                        if (img.Tag != null)
                                                        {
                                                            return;
                                                        }

                                                        beTreatAsButton = true;
                                                    }
                                                    else if (hitTestResult.VisualHit is System.Windows.Shapes.Path)
                                                    {
                                                        System.Windows.Shapes.Path path = hitTestResult.VisualHit as System.Windows.Shapes.Path;
                                                        if (path != null && path.TemplatedParent != null && (path.TemplatedParent is Button))
                                                        {
                                                            beTreatAsButton = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        item.Focus();
                                                    }

                                                    // Button-like press: if another row was last
                                                    // selected the selection is cleared first, then this
                                                    // row is focused and added, which makes it current.
                                                    // Example: with row 2 last selected, a press on row
                                                    // 6's button image leaves only row 6 selected.
                                                    if (beTreatAsButton)
                                                    {
                                                        // select item for processing the item with the support function 
                                                        if (selectionLogicHelper.LastSelectedItem != null && selectionLogicHelper.LastSelectedItem != item)
                                                        {
                                                            UnselectAll();
                                                        }

                                                        if (!item.IsFocused)
                                                        {
                                                            item.Focus();
                                                        }

                                                        this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(item);
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A press with no ListViewItem found for the hit forgets the
                                // pressed row.
                                selectionLogicHelper.MouseDownItem = null;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles left releases and settles what the press left undecided. When
        /// selectionLogicHelper reports the press and release on the same row, Shift range, Ctrl
        /// toggle or plain single selection is applied. A release on empty space clears the
        /// selection. Scroll bar parts, check boxes, edit-mode text, group items and column headers
        /// return without changes. Exceptions are logged.
        /// </summary>
        private void OnPreviewMouseLeftUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Media.HitTestResult hitTestResult = VisualTreeHelper.HitTest(this, e.GetPosition(this));
                // Detect if there was a hit-test result
                if (hitTestResult != null && hitTestResult.VisualHit != null)
                {
                    // Did we MouseUp around the control
                    if (e.OriginalSource is VirtualizingGroupPanel)
                    {
                        // A release reported from the group panel itself, outside any row, clears
                        // the selection.
                        UnselectAll();
                    }
                    else
                    {
                        CheckBox cb = null;
                        if (hitTestResult.VisualHit is CheckBox)
                        {
                            cb = hitTestResult.VisualHit as CheckBox;
                        }

                        // Get textblock to mouse up on it, the item should not be deselected or dragged to unselect.
                        UIElement textBlockToClick = hitTestResult.VisualHit as UIElement;

                        // check see if mouse down on checkbox's textblock
                        if (textBlockToClick != null && cb == null)
                        {
                            // A check box is looked for as the hit visual or one of its ancestors,
                            // and a release on one returns further down without selection changes.
                            cb = textBlockToClick.FindByParentType(typeof(CheckBox)) as CheckBox;
                        }

                        // this is to deal with the Checkbox in ListView
                        if (textBlockToClick != null)
                        {
                            // do not process the mouse up when this is done on the scrollbar
                            ScrollBar scrollBar = textBlockToClick.FindByParentType(typeof(ScrollBar)) as ScrollBar;
                            // Inside a scroll bar only a Border not templated by a Thumb goes on;
                            // thumb Borders and all other scroll bar parts return.
                            if (scrollBar != null)
                            {
                                if (hitTestResult.VisualHit is Border)
                                {
                                    Border border = hitTestResult.VisualHit as Border;

                                    // this is to deal with the all-checkbox
                                    if (border != null && border.TemplatedParent != null && border.TemplatedParent is Thumb)
                                    {
                                        // thumb handled in the ScrollbarRelatedMouseUp function
                                        return;
                                    }
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else if (cb == null)
                            {
                                Image img = hitTestResult.VisualHit as Image;
                                if (img != null && img.TemplatedParent != null)
                                {
                                    ListViewItem itemOnUp = img.FindByParentType(typeof(ListViewItem)) as ListViewItem;

                                    // For an image released inside an ImageButton, the handler
                                    // returns unless Ctrl is down.
                                    if (img.TemplatedParent is ImageButton)
                                    {
                                        // the image template in datathemes
                                        if (!keyBoardHelper.IsCtrlKeyDown())
                                        {
                                            //ignore the button mouse up
                                            return;
                                        }
                                    }
                                    else if (img.TemplatedParent is ContentPresenter)
                                    {
                                        // A ContentPresenter image with a Tag returns, as does any
                                        // such image with Ctrl down. Without Shift its row becomes
                                        // the only selected row right here and the release ends;
                                        // with Shift it falls through to the same-row logic below.
                                        if (img.Tag != null)
                                        {
                                            return;
                                        }

                                        // ignore mouse up if ctrl is pressed
                                        if (keyBoardHelper.IsCtrlKeyDown())
                                        {
                                            //ignore the button mouse up when Ctrl is pressed
                                            return;
                                        }

                                        // handle mouse up when shift is not pressed
                                        if (!keyBoardHelper.IsShiftKeyDown())
                                        {
                                            // for button click, do not use MouseDownItem and MouseUpItem, use current instead.
                                            if (itemOnUp != null)
                                            {
                                                UnselectAll();
                                                this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(itemOnUp);
                                            }
                                            return;
                                        }
                                    }
                                }
                            }
                        }

                        if (cb != null)
                        {
                            // when user click checkbox not mouse down on ListViewItem
                            return;
                        }

                        // Releases on an editable text block in edit mode leave the selection
                        // alone.
                        EditableTextBlock et = hitTestResult.VisualHit.FindByParentType(typeof(EditableTextBlock)) as EditableTextBlock;
                        if (et != null && et.IsInEditMode)
                        {
                            return;
                        }

                        ListViewItem item = hitTestResult.VisualHit.FindByParentType(typeof(ListViewItem)) as ListViewItem;

                        // ignore the some point
                        if (item != null)
                        {
                            // MouseUpItem is cleared and set the same way as MouseDownItem so the
                            // helper can compare the two.
                            selectionLogicHelper.MouseUpItem = null;
                            selectionLogicHelper.MouseUpItem = item;

                            // important to know the selected item is NOT selected by mouse down
                            if (selectionLogicHelper.MouseDownAndUpOnSameItem())
                            {
                                // Shift release on the same row, on a Border or TextBlock: if the
                                // last selected row differs, the range from the anchor to this row
                                // replaces the selection. Example: with row 2 as anchor and last
                                // selected row, a release on row 5 selects 2..5.
                                if (keyBoardHelper.IsShiftKeyDown())
                                {
                                    // for the sub button, do not change the selection status
                                    if ((hitTestResult.VisualHit is Border) || (hitTestResult.VisualHit is TextBlock))
                                    {
                                        // case1: if LastSelectedItem (which is set in mouse down) is different to the mouse down item 
                                        // then using ShiftSelect (this will override the current multiselection)
                                        // normally the LastSelectedItem is mouse down item.
                                        if (selectionLogicHelper.LastSelectedItem != item)
                                        {
                                            this.ShiftSelect(item);
                                        }
                                        else if (!keyBoardHelper.IsShiftKeyDown())
                                        {
                                            // case2: fallback path for case 1
                                            UnselectAll();
                                            this.AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(item);
                                        }
                                    }
                                }
                                else if (keyBoardHelper.IsCtrlKeyDown())
                                {
                                    // wants to unselect ListViewItem while MouseDown and MouseUp on the same item only
                                    if (selectionLogicHelper.IsSelectedBeforeMouseDown)
                                    {
                                        // A Ctrl release on a row that was selected before the
                                        // press deselects it through the dispatcher and ends
                                        // handling. The row is recorded as last selected only if
                                        // it is already unselected.
                                        if (item.IsSelected == false)
                                        {
                                            selectionLogicHelper.LastSelectedItem = item;
                                        }
                                        CheckSelectedItemsAndRemove(item);
                                        e.Handled = true;
                                        return;
                                    }

                                    // Ctrl release on a row that was unselected before the press:
                                    // the current selection is copied, this row is appended,
                                    // SelectedItem is pointed at it, and the copy is applied so
                                    // the earlier rows stay selected alongside it. The selection
                                    // is left alone when the row already is SelectedItem.
                                    if (SelectedItem != item.DataContext)
                                    {
                                        List<object> tempItemList = new List<object>();
                                        foreach (var selectedItem in SelectedItems)
                                        {
                                            tempItemList.Add(selectedItem);
                                        }
                                        tempItemList.Add(item.DataContext);
                                        //Only re-select(need focus)current item when we select other new item
                                        SelectedItem = item.DataContext;
                                        if (tempItemList.Count > 0)
                                        {
                                            SetSelectedItems(tempItemList);
                                        }
                                        selectionLogicHelper.LastSelectedItem = item;
                                        item.Focus();
                                    }

                                    // The row is stored as the anchor with the Ctrl-click flag
                                    // set, so the next Up, Down or Shift-arrow key starts from it.
                                    SetItemSelectionChangedByCtrlClick(Items.IndexOf(item.DataContext), true);
                                }
                                else
                                {
                                    // don't make any change if it's a button on the item (the item will not become highlight)
                                    if (!(hitTestResult.VisualHit is ToggleButton))
                                    {
                                        // Plain release on the same row. Releases on a
                                        // ToggleButton or on a button inside the row keep the
                                        // selection; otherwise the row becomes the only selected
                                        // one unless it already is.
                                        if (selectionLogicHelper.CheckIfOriginalSourceIsButton(e))
                                        {
                                            // this must be a mouse down on a button on the list, in this case do not unselect other item, 
                                            // if user want to unselect, use Ctrl + Klick
                                            return;
                                        }
                                        else if (SelectedItems != null
                                            && (SelectedItems.Count > 1
                                                || (SelectedItems.Count == 1 && !item.IsSelected)
                                                || SelectedItems.Count == 0))
                                        {
                                            // Example: rows 2, 3 and 5 are selected, and a plain
                                            // press then release on row 3 happens. The press
                                            // leaves all three selected and the release reduces
                                            // them to row 3. A single selected row that is the
                                            // release row stays as it is.
                                            SetMouseUpItemAsOnlySelectedItem(item);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // for the empty group item, do nothing, use the item in the group area as proper process.
                            GroupItem groupItem ;
                            // Release outside any row: group items return, header parts (polygon,
                            // thumb, column header) do nothing, rectangles return, and an element
                            // inside a column header returns.
                            groupItem = hitTestResult.VisualHit.FindByParentType(typeof(GroupItem)) as GroupItem;
                            if (groupItem != null)
                            {
                                return;
                            }

                            // for sorting by column
                            if (hitTestResult.VisualHit is System.Windows.Shapes.Polygon
                             || hitTestResult.VisualHit is Thumb
                             || hitTestResult.VisualHit is GridViewColumnHeader)
                            {
                                // clicked on grid header, or polygon, do nothing
                            }
                            else if (hitTestResult.VisualHit is System.Windows.Shapes.Rectangle)
                            {
                                return;
                            }
                            else if (hitTestResult.VisualHit is UIElement)
                            {
                                GridViewColumnHeader header = (hitTestResult.VisualHit as UIElement).FindByParentType(typeof(GridViewColumnHeader)) as GridViewColumnHeader;
                                if (header != null)
                                {
                                    // clicked on grid header, do nothing
                                    return;
                                }

                                // Release on blank list area. If the mouse is not captured and the
                                // helper reports both press and release on empty area, the
                                // selection is cleared and the list focused, unless Ctrl or Shift
                                // is held. Otherwise the release is passed to
                                // base.OnPreviewMouseUp.
                                selectionLogicHelper.MouseUpItem = null;
                                // clicked on blank area, unselect all items
                                if ((this.IsMouseCaptured != true) && (selectionLogicHelper.MouseDownAndUpOnEmptyArea()))
                                {
                                    // don't deselect all if Ctrl key is pressed
                                    if (!keyBoardHelper.IsCtrlKeyDown() && !keyBoardHelper.IsShiftKeyDown())
                                    {
                                        UnselectAll();
                                        CheckAndFocusListView();
                                    }
                                }
                                else
                                {
                                    // mouse up on child control of listview or scollbar or thumb
                                    base.OnPreviewMouseUp(e);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                KiesLogger.Log("ItemsPanel_PreviewMouseLeftUp : " + ex.ToString());
            }
        }

        /// <summary>
        /// when user click an item which own a listViewItem it will invoke the action
        /// </summary>
        /// <param name="lvi"></param>
        private void AddItemIntoSelectedItemsAndSetItAsLastSelectedItem(ListViewItem lvi)
        {
            // Adds a row to the current selection and makes it current. The existing selection is
            // copied before SelectedItem is set, so those rows are in the list handed to
            // SetSelectedItems whatever the SelectedItem assignment does to them. The row is then
            // focused and recorded as LastSelectedItem, and errors are logged.
            try
            {
                IList<object> tempItemList = new List<object>();
                foreach (var item in SelectedItems)
                {
                    tempItemList.Add(item);
                }
                tempItemList.Add(lvi.DataContext);
                SelectedItem = lvi.DataContext;
                SetSelectedItems(tempItemList);
                lvi.Focus();
                selectionLogicHelper.LastSelectedItem = lvi;
            }
            catch (Exception ex)
            {
                KiesLogger.Log("AddItemIntoSelectedItemsAndSetItAsLastSelectedItem : " + ex.ToString());
            }
        }

        private void CheckSelectedItemsAndRemove(ListViewItem previewUpItem)
        {
            // Deselects a row's data item later, through a dispatcher callback, so the change
            // happens after the current mouse handler has returned. The Contains check makes a row
            // that is no longer selected a no-op, and exceptions are swallowed.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (this != null && previewUpItem != null)
                    {
                        if (SelectedItems != null && SelectedItems.Contains(previewUpItem.DataContext))
                        {
                            SelectedItems.Remove(previewUpItem.DataContext);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }));
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Each selected PhonebookDetailViewModel with a MergeItem counts toward that
            // MergeItem's SelectedCount. Removals decrement and additions increment before
            // base.OnSelectionChanged raises the SelectionChanged event, so its handlers see the
            // updated counts. Example: selecting two details of one merge item raises its count by
            // 2.
            if (e.RemovedItems.Count > 0)
            {
                foreach (object removeditem in e.RemovedItems)
                {
                    PhonebookDetailViewModel detailViewModel = removeditem as PhonebookDetailViewModel;
                    if (detailViewModel != null && detailViewModel.MergeItem != null)
                    {
                        detailViewModel.MergeItem.SelectedCount--;
                    }
                }
            }

            if (e.AddedItems.Count > 0)
            {
                foreach (object addedItem in e.AddedItems)
                {
                    PhonebookDetailViewModel detailViewModel = addedItem as PhonebookDetailViewModel;
                    if (detailViewModel != null && detailViewModel.MergeItem != null)
                    {
                        detailViewModel.MergeItem.SelectedCount++;
                    }
                }
            }

            base.OnSelectionChanged(e);
            // A selection that ends with exactly one item, made without Ctrl or Shift and without
            // a pending Ctrl-click, becomes the Shift anchor. Example: a plain click on row 4 sets
            // the anchor to 4, so Shift+Home then selects 0..4.
            if (SelectedItems != null && SelectedItems.Count == 1
                 && !keyBoardHelper.IsCtrlKeyDown()
                 && !keyBoardHelper.IsShiftKeyDown()
                 && _itemSelectionChangedByCtrlClickFlag == false)
            {
                SetItemSelectionChangedByCtrlClick(SelectedIndex, false);
            }
        }

        private void AddPreviewUpItem(ListViewItem previewUpItem)
        {
            try
            {
                // Adds a row's data item to SelectedItems directly, and logs any failure.
                SelectedItems.Add(previewUpItem.DataContext);
            }
            catch (Exception ex)
            {
                KiesLogger.Log("AddPreviewUpItem : " + ex.ToString());
            }
        }

        /// <summary>
        /// Remove the item from the SelectedItems and set the item as LastSelectedItem
        /// </summary>
        private void RemoveItem(ListViewItem previewUpItem)
        {
            try
            {
                // Removes the row's data item and records the row as last selected; exceptions are
                // swallowed.
                SelectedItems.Remove(previewUpItem.DataContext);
                selectionLogicHelper.LastSelectedItem = previewUpItem;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// unselect the selected item and add new selected item
        /// </summary>
        /// <param name="previewUpItem"></param>
        private void SetMouseUpItemAsOnlySelectedItem(ListViewItem previewUpItem)
        {
            //Do nothing if the list has only one item and the item is the last selected
            if (SelectedItems != null && SelectedItems.Count == 1 && selectionLogicHelper.LastSelectedItem == previewUpItem)
            {
                return;
            }
            // Clears the selection, adds only this row, records it and focuses it.
            UnselectAll();
            AddPreviewUpItem(previewUpItem);
            selectionLogicHelper.LastSelectedItem = previewUpItem;
            previewUpItem.Focus();
        }

        /// <summary>
        /// On right release the selection on rows is left as it is. A release on a ScrollViewer's
        /// scroll bar is consumed, and one on empty panel space clears the selection. For a column
        /// header or the list body, the matching context menu's Closed handler is hooked once and
        /// flags read by those handlers are set.
        /// </summary>
        private void PhonebookBaseMergeListView_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // keep the selected items, and show context menu base on the items
            UIElement originalSource = e.OriginalSource as UIElement;
            GridViewColumnHeader columnHeader = null;
            if (originalSource != null)
            {
                columnHeader = originalSource.FindByParentType(typeof(GridViewColumnHeader))
                                    as GridViewColumnHeader;

                ScrollBar scrollBar = originalSource.FindByParentType(typeof(ScrollBar))
                                    as ScrollBar;

                ScrollViewer scrollViewer = null;
                if (scrollBar != null)
                {
                    // A scroll bar whose template parent is a ScrollViewer marks the release
                    // handled and returns before any menu flags are touched.
                    scrollViewer = scrollBar.TemplatedParent as ScrollViewer;
                }
                if (scrollViewer != null)
                {
                    e.Handled = true;
                    return;
                }
            }

            // mouse right button up in empty area, unselect all
            if (e.OriginalSource is VirtualizingGroupPanel
                || e.OriginalSource is VirtualizingStackPanelInGroup
                || e.OriginalSource is ScrollViewer)
            {
                UnselectAll();
                return;
            }

            // Both skip flags are cleared, then the one for the other menu is set: a header menu
            // sets skipContextMenuClosedEventHandlerOnce and a body menu sets
            // skipHeaderContextMenuClosedEventHandlerOnce. IsShowingContextMenu is set only when
            // the menu exists, and the next left press clears it.
            skipContextMenuClosedEventHandlerOnce = false;
            skipHeaderContextMenuClosedEventHandlerOnce = false;
            if (columnHeader != null)
            {
                if (columnHeader.ContextMenu != null)
                {
                    // hasSetHeaderContextMenuClosedEventHandler makes sure the header menu's
                    // Closed event gets the handler only once across right clicks.
                    if (this.hasSetHeaderContextMenuClosedEventHandler == false)
                    {
                        columnHeader.ContextMenu.Closed += new RoutedEventHandler(OnHeaderContextMenuClosed);
                        this.hasSetHeaderContextMenuClosedEventHandler = true;
                    }

                    IsShowingContextMenu = true;
                    skipContextMenuClosedEventHandlerOnce = true;
                }
            }
            else
            {
                if (this.ContextMenu != null)
                {
                    if (hasSetContextMenuClosedEventHandler == false)
                    {
                        this.ContextMenu.Closed += new RoutedEventHandler(this.ContextMenu_Closed);
                        this.hasSetContextMenuClosedEventHandler = true;
                    }

                    IsShowingContextMenu = true;
                    skipHeaderContextMenuClosedEventHandlerOnce = true;
                }
            }
        }

        /// <summary>
        /// The first ScrollViewer found in the visual tree below this list, looked up on first use
        /// and cached afterward. Before the template is applied the lookup can come back null, and
        /// the next access tries again.
        /// </summary>
        private ScrollViewer MergeViewScrollViewer
        {
            get
            {
                if (_mergeViewScrollViewer == null)
                {
                    _mergeViewScrollViewer = VisualTreeSearch.GetDescendantByType(this, typeof(ScrollViewer))
                                            as ScrollViewer;
                }

                return _mergeViewScrollViewer;
            }
        }

        #region Attached Event handlers

        private void OnPhonebookBaseMergeListViewLoaded(object sender, RoutedEventArgs e)
        {
            // The subscriptions made here are removed both in OnPhonebookBaseMergeListViewUnloaded
            // and in RemoveView, and those two lists must stay in step with this one.
            SizeChanged += PhonebookBaseMergeListView_SizeChanged;
            PreviewKeyDown += OnPreviewKeyDown;
            PreviewKeyUp += OnPreviewKeyUp;
            
            // Registered with handledEventsToo true, so column resize drags still reach
            // OnTbDragDelta when an inner element marks them handled.
            AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(OnTbDragDelta), true);
            IsVisibleChanged += PhonebookBaseMergeListView_IsVisibleChanged;
            PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            PreviewMouseLeftButtonUp += OnPreviewMouseLeftUp;
            PreviewMouseRightButtonUp += PhonebookBaseMergeListView_PreviewMouseRightButtonUp;
        }

        private void OnPhonebookBaseMergeListViewUnloaded(object sender, RoutedEventArgs e)
        {
            SizeChanged -= PhonebookBaseMergeListView_SizeChanged;
            PreviewKeyDown -= OnPreviewKeyDown;
            PreviewKeyUp -= OnPreviewKeyUp;
            
            // RemoveHandler with a new delegate works because delegates to the same instance
            // method compare equal.
            RemoveHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(OnTbDragDelta));
            IsVisibleChanged -= PhonebookBaseMergeListView_IsVisibleChanged;
            PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            PreviewMouseLeftButtonUp -= OnPreviewMouseLeftUp;
            PreviewMouseRightButtonUp -= PhonebookBaseMergeListView_PreviewMouseRightButtonUp;
        }

        // keyup in listview
        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any navigation key forgets the Shift-arrow range bounds, and the next
            // Shift-arrow press takes the unmoved bound from the selection again.
            bool isKeyProcessed = false;
            if (e.Key == Key.Up)
            {
                isKeyProcessed = true;
            }
            else if (e.Key == Key.Down)
            {
                isKeyProcessed = true;
            }
            else if (e.Key == Key.PageUp)
            {
                isKeyProcessed = true;
            }
            else if (e.Key == Key.PageDown)
            {
                isKeyProcessed = true;
            }
            else if (e.Key == Key.Home)
            {
                isKeyProcessed = true;
            }
            else if (e.Key == Key.End)
            {
                isKeyProcessed = true;
            }

            if (isKeyProcessed)
            {
                _topIndex = -1;
                _bottomIndex = -1;
            }
        }

        private void PhonebookBaseMergeListView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Nothing is done before a View is set. Hiding either clears the selection, which
            // lowers the counts through OnSelectionChanged, or keeps it and sets
            // _selectionKeptOnHide.
            if (View != null)
            {
                if ((bool)e.NewValue)
                {
                    if (SelectedItems != null && !_selectionKeptOnHide)
                    {
                        // When the list becomes visible, the groups are counted up once for every
                        // item already selected, unless the selection and its counts were kept
                        // when the list was hidden. The loop casts every selected item to
                        // PhonebookDetailViewModel, so any other item type in SelectedItems throws
                        // here.
                        foreach (PhonebookDetailViewModel item in SelectedItems)
                        {
                            if (item.MergeItem != null)
                            {
                                item.MergeItem.SelectedCount++;
                            }
                        }
                    }

                    _selectionKeptOnHide = false;

                    // The header presenter is searched for by name. Its size handler is attached
                    // only after the presenter exists, and once a showing: hiding detaches it.
                    if (!_hasSetSizeChangedHandlerToHeaderRowPresenter)
                    {
                        GridViewHeaderRowPresenter ghrp = VisualTreeSearch.GetDescendantByName(this, "gvhrp_HeaderRowPresenter") as GridViewHeaderRowPresenter;
                        if (ghrp != null)
                        {
                            ghrp.SizeChanged += ghrp_SizeChanged;
                            _hasSetSizeChangedHandlerToHeaderRowPresenter = true;
                        }
                    }
                }
                else
                {
                    // Only a PhonebookListViewModel data context decides: IsMergeItemsView false
                    // clears the selection, and true keeps it along with its counts. With any
                    // other data context neither happens.
                    var dataContext = this.DataContext as PhonebookListViewModel;
                    if (dataContext != null)
                    {
                        if (dataContext.IsMergeItemsView == false)
                        {
                            // Clear all selected items when content has been changed (Phonebook->Favorites)
                            UnselectAll();
                        }
                        else
                        {
                            _selectionKeptOnHide = true;
                        }
                    }

                    // The header presenter's size handler is detached on hide, and the next show
                    // attaches it again.
                    if (_hasSetSizeChangedHandlerToHeaderRowPresenter)
                    {
                        GridViewHeaderRowPresenter ghrp = VisualTreeSearch.GetDescendantByName(this, "gvhrp_HeaderRowPresenter") as GridViewHeaderRowPresenter;
                        if (ghrp != null)
                        {
                            ghrp.SizeChanged -= ghrp_SizeChanged;
                            _hasSetSizeChangedHandlerToHeaderRowPresenter = false;
                        }
                    }
                }
            }
        }

        private void PhonebookBaseMergeListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Any resize of the list recomputes MergeGridViewWidth.
            UpdateMergeGridViewWidth();
        }

        #endregion

        #region Dependency Property Getter & Setter

        #region First Column Width

        /// <summary>
        /// Width of the fixed first column, 175 by default. The change callback keeps it within
        /// 101..238: setting 90 stores 101 and setting 300 stores 238. The callback then runs once
        /// more for the clamped value, which is in range and left alone.
        /// </summary>
        public static DependencyProperty FirstColumnWidthProperty =
            DependencyProperty.Register("FirstColumnWidth", typeof(double), typeof(PhonebookBaseMergeListView),
            new PropertyMetadata(175.0, OnFirstColumnWidthPropertyChanged));

        static void OnFirstColumnWidthPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            PhonebookBaseMergeListView view = obj as PhonebookBaseMergeListView;
            if (view != null)
            {
                if (view.FirstColumnWidth < 101)
                {
                    view.FirstColumnWidth = 101;
                }
                else if (view.FirstColumnWidth > 238)
                {
                    view.FirstColumnWidth = 238;
                }
            }
        }

        public double FirstColumnWidth
        {
            get { return (double)GetValue(FirstColumnWidthProperty); }
            set { SetValue(FirstColumnWidthProperty, value); }
        }

        #endregion

        #region MergeGridView Width

        /// <summary>
        /// Total width of the merge grid, NaN until UpdateMergeGridViewWidth first runs.
        /// </summary>
        public static DependencyProperty MergeGridViewWidthProperty =
            DependencyProperty.Register("MergeGridViewWidth", typeof(double), typeof(PhonebookBaseMergeListView),
            new PropertyMetadata(double.NaN));

        public double MergeGridViewWidth
        {
            get { return (double)GetValue(MergeGridViewWidthProperty); }
            set { SetValue(MergeGridViewWidthProperty, value); }
        }

        private void UpdateMergeGridViewWidth()
        {
            // Sums the actual widths of all GridView columns and adds FirstColumnWidth. Example:
            // columns of 120 and 80 with the default 175 give 375. Nothing is set when View is not
            // a GridView.
            GridView mergeGridView = View as GridView;
            if (mergeGridView != null && mergeGridView.Columns != null)
            {
                double columnWidth = 0.0;

                foreach (var item in mergeGridView.Columns)
                {
                    columnWidth += item.ActualWidth;
                }

                columnWidth += FirstColumnWidth;

                SetValue(MergeGridViewWidthProperty, columnWidth);
            }
        }

        /// <summary>
        /// Resizes of the header row presenter recompute the width as well.
        /// </summary>
        void ghrp_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateMergeGridViewWidth();
        }

        #endregion

        /// <summary>
        /// List of column header view models that defines the GridView columns. Setting it rebuilds
        /// the columns and registers the list's default view in the shared map.
        /// </summary>
        public static DependencyProperty ColumnHeaderListProperty =
            DependencyProperty.Register("ColumnHeaderList", typeof(MergeListColumnHeaderViewModelList), typeof(PhonebookBaseMergeListView),
            new FrameworkPropertyMetadata
            {
                PropertyChangedCallback = new PropertyChangedCallback(OnColumnHeaderListPropertyChanged),
            }
            );

        public MergeListColumnHeaderViewModelList ColumnHeaderList
        {
            get { return (MergeListColumnHeaderViewModelList)GetValue(ColumnHeaderListProperty); }
            set { SetValue(ColumnHeaderListProperty, value); }
        }

        private static void OnColumnHeaderListPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            PhonebookBaseMergeListView parentElement = obj as PhonebookBaseMergeListView;
            var newValue = args.NewValue as MergeListColumnHeaderViewModelList;

            // remove old columns, unbind column is existent
            if (args.OldValue != null)
            {
                // GetDefaultView returns the same view object for the same collection, so the old
                // list's view can be found in the map and unhooked.
                ICollectionView dataGridSourceView = CollectionViewSource.GetDefaultView(args.OldValue);
                if (dataGridSourceView != null)
                {
                    if ((_listViewsByColumnsSource != null) && (_listViewsByColumnsSource.ContainsKey(dataGridSourceView)))
                    {
                        _listViewsByColumnsSource.Remove(dataGridSourceView);
                    }
                    RemoveHandlers(dataGridSourceView);
                }
            }

            // add event handlers for items selected
            if (args.NewValue != null)
            {
                ICollectionView newItemsSourceView = CollectionViewSource.GetDefaultView(args.NewValue);
                if (newItemsSourceView != null)
                {
                    // A view already in the map keeps its first ListView, so when two lists share
                    // one column list collection, ColumnsSource_CollectionChanged updates only the
                    // first one registered.
                    if ((_listViewsByColumnsSource != null) && (!_listViewsByColumnsSource.ContainsKey(newItemsSourceView)))
                    {
                        _listViewsByColumnsSource.Add(newItemsSourceView, parentElement);
                    }
                    AddHandlers(newItemsSourceView);
                }
            }

            if (parentElement != null && newValue != null)
            {
                // A missing View is replaced by a new GridView. A View of another type is left as
                // it is and no columns are built.
                if (parentElement.View == null)
                {
                    parentElement.View = new GridView();
                }

                GridView parentView = parentElement.View as GridView;
                if (parentView != null && parentView.Columns != null)
                {
                    // Columns are rebuilt from scratch, one for each header view model in list
                    // order.
                    parentView.Columns.Clear();
                    foreach (ColumnHeaderViewModelBase columnVM in newValue)
                    {
                        MinMaxWidthSupportGridViewColumn column = GetNewColumn(parentElement, columnVM);

                        if (column != null)
                        {
                            parentView.Columns.Add(column);
                        }
                    }

                    // The header context menu comes from the resource keyed by the list's
                    // MenuDataTemplateKey, and FindResource throws when no such resource exists.
                    // Its DataContext is rebound to the new list.
                    parentView.ColumnHeaderContextMenu = parentElement.FindResource(newValue.MenuDataTemplateKey)
                                                       as ContextMenu;
                    BindingOperations.ClearBinding(parentView.ColumnHeaderContextMenu, FrameworkElement.DataContextProperty);
                    Binding contextBinding = new Binding
                    {
                        Source = newValue,
                    };
                    parentView.ColumnHeaderContextMenu.SetBinding(FrameworkElement.DataContextProperty, contextBinding);
                }
            }
        }

        private static MinMaxWidthSupportGridViewColumn GetNewColumn(ListView parentElement, ColumnHeaderViewModelBase columnVM)
        {
            // Builds one column from a header view model: the header text, initial, minimum and
            // maximum width, a header template chosen by HeaderType, and the cell template named
            // by CellDataTemplateKey. Header types not listed keep the default header template.
            var column = new MinMaxWidthSupportGridViewColumn();
            column.Header = columnVM.HeaderDisplayName;

            column.Width = columnVM.InitWidth;
            column.MinWidth = columnVM.MinWidth;
            column.MaxWidth = columnVM.MaxWidth;

            switch (columnVM.HeaderType)
            {
                case ColumnHeaderType.CheckboxHeader:
                    column.HeaderTemplate = parentElement.FindResource("dtp_CheckBoxHeader") as DataTemplate;
                    break;

                case ColumnHeaderType.Normal:
                    // normal header. it's aligned left, so it's called as "dtp_MergeListNormalHeader" here.
                    column.HeaderTemplate = parentElement.FindResource("dtp_MergeListNormalHeader") as DataTemplate;
                    break;

                case ColumnHeaderType.CheckBoxOnly:
                    column.HeaderTemplate = parentElement.FindResource("dtp_CheckBoxOnlyHeader") as DataTemplate;
                    break;

                case ColumnHeaderType.PhoneNumberHeader:
                    column.HeaderTemplate = parentElement.FindResource("dtp_MergeListNormalRightHeader") as DataTemplate;
                    break;
                case ColumnHeaderType.ShortCutHeader:
                    column.HeaderTemplate = parentElement.FindResource("dtp_ShortcutHeader") as DataTemplate;
                    break;
                case ColumnHeaderType.MergeListCheckBoxHeader:
                    column.HeaderTemplate = parentElement.FindResource("dtp_MergeListAllCheckBoxHeader") as DataTemplate;
                    break;
            }
            column.CellTemplate = parentElement.FindResource(columnVM.CellDataTemplateKey) as DataTemplate;
            BindingOperations.ClearBinding(column, GridViewColumn.WidthProperty);
            // Width is then bound two-way to the view model's Width, which replaces the InitWidth
            // local value, so user resizing is written back to the view model.
            Binding widthBinding = new Binding("Width")
            {
                Source = columnVM,
                Mode = BindingMode.TwoWay
            };

            BindingOperations.SetBinding(column, GridViewColumn.WidthProperty, widthBinding);
            return column;
        }

        #endregion

        /// <summary>
        /// Static so that one handler serves every view; it finds the owning ListView through the
        /// shared map.
        /// </summary>
        private static void AddHandlers(ICollectionView view)
        {
            view.CollectionChanged += new NotifyCollectionChangedEventHandler(ColumnsSource_CollectionChanged);
        }

        private static void RemoveHandlers(ICollectionView view)
        {
            view.CollectionChanged -= new NotifyCollectionChangedEventHandler(ColumnsSource_CollectionChanged);
        }

        private void OnTbDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Keeps a column within its MinWidth and MaxWidth while its header gripper is dragged.
            // Example: with MinWidth 60 a drag to 45 sets Width back to 60, and with MaxWidth 300
            // a drag to 320 sets it to 300.
            DragDeltaEventArgs dDelta = e;
            if (dDelta != null)
            {
                Thumb thumb = dDelta.OriginalSource as Thumb;
                if (thumb != null)
                {
                    GridViewColumnHeader gvh = thumb.TemplatedParent as GridViewColumnHeader;
                    if ((gvh != null) && (gvh.Column is MinMaxWidthSupportGridViewColumn))
                    {
                        if (((MinMaxWidthSupportGridViewColumn)gvh.Column).MinWidth != double.NaN
                            && gvh.Column.ActualWidth < ((MinMaxWidthSupportGridViewColumn)gvh.Column).MinWidth)
                        {
                            gvh.Column.Width = ((MinMaxWidthSupportGridViewColumn)gvh.Column).MinWidth;
                        }

                        if (((MinMaxWidthSupportGridViewColumn)gvh.Column).MaxWidth != double.NaN
                            && gvh.Column.ActualWidth > ((MinMaxWidthSupportGridViewColumn)gvh.Column).MaxWidth)
                        {
                            gvh.Column.Width = ((MinMaxWidthSupportGridViewColumn)gvh.Column).MaxWidth;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When rebind gridview ItemsSource, need update header
        /// </summary>
        private static void ColumnsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Keeps the GridView columns in step with changes to a registered column list. Senders
            // not in the map, or a null map after RemoveView, are ignored.
            ICollectionView collectionView = sender as ICollectionView;
            if (collectionView == null || _listViewsByColumnsSource == null || !_listViewsByColumnsSource.ContainsKey(collectionView))
            {
                return;
            }
            ListView parentElement = _listViewsByColumnsSource[collectionView];
            int index;
            if (((parentElement != null) && (parentElement.View != null)))
            {
                GridView parentView = parentElement.View as GridView;
                if (parentView != null)
                {
                    switch (e.Action)
                    {
                        case NotifyCollectionChangedAction.Add:
                            // just like ICollection<T>.Add, need item order is saved
                            for (int i = 0; i < e.NewItems.Count; i++)
                            {
                                // Insert position for a new column. The checkable, checked,
                                // non-empty items of the header context menu resource are counted
                                // up to and including the one whose Text equals the new header.
                                // Example: checked items A, B, C and new header B give index 2.
                                // Without a match the count of all checked items is used; with
                                // none checked, or no menu, the column is appended.
                                index = 0;
                                MinMaxWidthSupportGridViewColumn column = GetNewColumn(
                                    parentElement, e.NewItems[i] as ColumnHeaderViewModelBase);
                                if (column != null)
                                {
                                    var menu = parentElement.FindResource("cxt_MergeListHeaderContextMenu") as ContextMenu;
                                    if (menu != null)
                                    {
                                        for (int j = 0; j < menu.Items.Count; j++)
                                        {
                                            var item = menu.Items[j] as MenuItemViewModel;
                                            if (item != null
                                                && !String.IsNullOrEmpty(item.Text)
                                                && item.IsCheckable
                                                && item.IsChecked)
                                            {
                                                index++;
                                                if (item.Text.Equals((e.NewItems[i] as ColumnHeaderViewModelBase).HeaderDisplayName))
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (index == 0)
                                    {
                                        index = parentView.Columns.Count;
                                    }

                                    parentView.Columns.Insert(index, column);
                                }
                            }
                            break;

                        case NotifyCollectionChangedAction.Remove:
                            // Removed headers are matched to columns by header text. Only the
                            // first column whose Header text equals HeaderDisplayName is removed,
                            // and a header with no matching column is ignored. The loop casts
                            // every column to MinMaxWidthSupportGridViewColumn.
                            for (int i = 0; i < e.OldItems.Count; i++)
                            {
                                var removeVM = e.OldItems[i];

                                ColumnHeaderViewModelBase removeItem = removeVM as ColumnHeaderViewModelBase;

                                if (removeItem != null)
                                {
                                    // the columns and the header view models are separate lists,
                                    // so the column is looked up by its header
                                    MinMaxWidthSupportGridViewColumn removeColumn = null;
                                    foreach (MinMaxWidthSupportGridViewColumn column in parentView.Columns)
                                    {
                                        if (column.Header != null && column.Header.ToString().Equals(removeItem.HeaderDisplayName))
                                        {
                                            removeColumn = column;
                                            break;
                                        }
                                    }

                                    if (removeColumn != null)
                                    {
                                        parentView.Columns.Remove(removeColumn);
                                    }
                                }
                            }
                            break;

                        case NotifyCollectionChangedAction.Reset:
                            // On reset, non-default headers are removed from the source list
                            // itself. All columns are then rebuilt from the remaining default
                            // headers, and the header context menu is looked up and rebound again.
                            // Example: headers Name (default) and Email (not default) leave one
                            // column, Name.
                            if (parentElement != null && collectionView != null && collectionView.SourceCollection != null
                                && parentView != null && parentView.Columns != null)
                            {
                                MergeListColumnHeaderViewModelList mergeListColumnHeaderViewModelList
                                    = collectionView.SourceCollection as MergeListColumnHeaderViewModelList;

                                // Non-default headers are gathered first and removed only after
                                // the enumeration of the list has finished.
                                List<ColumnHeaderViewModelBase> removeList = new List<ColumnHeaderViewModelBase>();
                                foreach (var item in mergeListColumnHeaderViewModelList)
                                {
                                    if (!item.IsDefault)
                                    {
                                        removeList.Add(item);
                                    }
                                }

                                // remove on column via the equal reference
                                foreach (var item in removeList)
                                {
                                    mergeListColumnHeaderViewModelList.Remove(item);
                                }

                                parentView.Columns.Clear();
                                foreach (ColumnHeaderViewModelBase columnVM in mergeListColumnHeaderViewModelList)
                                {
                                    parentView.Columns.Add(GetNewColumn(parentElement, columnVM));
                                }

                                parentView.ColumnHeaderContextMenu = parentElement.FindResource(mergeListColumnHeaderViewModelList.MenuDataTemplateKey)
                                       as ContextMenu;
                                BindingOperations.ClearBinding(parentView.ColumnHeaderContextMenu, FrameworkElement.DataContextProperty);
                                Binding contextBinding = new Binding
                                {
                                    Source = mergeListColumnHeaderViewModelList,
                                };
                                parentView.ColumnHeaderContextMenu.SetBinding(FrameworkElement.DataContextProperty, contextBinding);
                            }
                            break;
                    }
                }
            }
        }

        internal void RemoveView()
        {
            // Final teardown: detaches the same handlers as the Unloaded handler, empties and
            // nulls the static map shared by every instance, clears all bindings on this list and
            // drops its DataContext. While the map is null, ColumnsSource_CollectionChanged
            // ignores every sender and column-list changes register nothing until a new instance
            // recreates the map.
            SizeChanged -= PhonebookBaseMergeListView_SizeChanged;
            PreviewKeyDown -= OnPreviewKeyDown;
            PreviewKeyUp -= OnPreviewKeyUp;
            
            RemoveHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(OnTbDragDelta));
            IsVisibleChanged -= PhonebookBaseMergeListView_IsVisibleChanged;
            PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            PreviewMouseLeftButtonUp -= OnPreviewMouseLeftUp;
            PreviewMouseRightButtonUp -= PhonebookBaseMergeListView_PreviewMouseRightButtonUp;

            if (_listViewsByColumnsSource != null)
            {
                _listViewsByColumnsSource.Clear();
                _listViewsByColumnsSource = null;
            }
            // clear binding
            BindingOperations.ClearAllBindings(this);
            DataContext = null;
        }

        /// <summary>
        /// Static map from a column list's default collection view to the ListView whose columns
        /// that list defines, read by the static collection-changed handler.
        /// </summary>
        private static IDictionary<ICollectionView, ListView> _listViewsByColumnsSource = null;
    }
}
