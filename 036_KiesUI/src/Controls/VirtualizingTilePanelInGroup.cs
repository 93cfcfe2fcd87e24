/*
 * Provides keyboard navigation and virtualized tile layout for one group's items inside a grouped,
 * scrollable list. The key handler receives the shared selection list by reference and refreshes
 * the column count. It then dispatches to a move method. Each move method works on the owning
 * Selector's flat item list, steps across the sibling panels in Host.GroupVirtualizingPanels when
 * the target lies in another group, and rebuilds the selection list, as a range from an anchor
 * index when Shift is held. It then scrolls Host.ScrollHost using group and row arithmetic. Layout
 * takes the column count from the viewport width, places realized children in a grid (animating
 * after collection changes), and realizes only the containers in the visible row range.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.UI.Util.Extensions;
using Kies.UI.Util;
using Kies.Interface.Util;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Arranges content in VirtualizingWrapPanel to the left and top, then wraps to the next line as necessary.
    /// Similar to, and can be used in place of, the standard WrapPanel.
    /// </summary>
    public class VirtualizingTilePanelInGroup : VirtualizingPanelInGroup
    {
        /// <summary>
        /// Set by OnItemsChanged for Add, Remove and Move. While it is true, ArrangeOverride
        /// arranges children through the animated path. It is cleared only by an arrange that
        /// actually started a storyboard, so an arrange that queued no timeline leaves it set for
        /// the next pass.
        /// </summary>
        private bool RunMovingAnimation = false;
        /// <summary>
        /// Grid slot and point of each realized child from the latest ArrangeOverride. Each arrange
        /// swaps in a fresh dictionary and hands the previous one over as the old positions, so a
        /// newly realized child has no old position.
        /// </summary>
        private Dictionary<UIElement, ChildPosition> ChildPositions = new Dictionary<UIElement, ChildPosition>();
        /// <summary>
        /// Cached GroupItem ancestor, filled on first successful lookup by GroupItemOwner.
        /// </summary>
        private GroupItem _GroupItemOwner;
        /// <summary>
        /// Filled lazily by the GroupView property. The keyboard methods read this field directly
        /// on every sibling panel, so they depend on each panel's property having been read first,
        /// as GetColumnAndRowCount does during measure and arrange.
        /// </summary>
        private CollectionViewGroup _GroupView;

        /// <summary>
        /// Working copy of the selection list passed to the key handler. The move methods clear and
        /// refill it, or set it to null when Shift is held at the first or last item; the handler
        /// passes that value back to the caller.
        /// </summary>
        private IList<object> PanelTempList = null;
        /// <summary>
        /// True only during a single key handler call with Shift among the modifiers. It switches
        /// the move methods from single selection to the anchor-based range selection.
        /// </summary>
        private bool bShiftKeyDown = false;
        /// <summary>
        /// Pixels added once per group when the move methods turn an item's position into a
        /// vertical offset, computed as groups passed times GroupHeight plus rows times
        /// Host.ItemHeight.
        /// </summary>
        private int GroupHeight = 36;

        //number of columns of the group
        private int m_nGroupCol = 0;

        /// <summary>
        /// Set by the key handler. CheckCurrentPostion, MoveHome and MoveEnd do nothing while it is
        /// false, and MoveHome clears it when it finishes.
        /// </summary>
        private bool IsKeyDown
        {
            get { return _IsKeyDown; }
            set { _IsKeyDown = value; }
        }

        private bool _IsKeyDown = false;

        /// <summary>
        /// Anchor index into the owning Selector's flat item list, used for Shift range selection;
        /// -1 means unset. The GetNIndex helpers may return it instead of SelectedIndex as the
        /// start of a move.
        /// </summary>
        private int originalIndex = -1;

        public int GetGroupHeight()
        {
            return GroupHeight;
        }

        public int GetOriginalIndex()
        {
            return originalIndex;
        }

        /// <summary>
        /// Records the anchor for later moves, and does nothing unless Host and its panel list
        /// exist. For a non-null item, originalPanelIndex becomes the position of the first tile
        /// panel whose group contains it; if no group contains it, the previous value stays. A null
        /// item sets originalPanelIndex to 0.
        /// </summary>
        public void SaveOriginalIndex(int index, object oItem)
        {
            if (Host != null && Host.GroupVirtualizingPanels != null)
            {
                originalIndex = index;

                int nResult = -1;

                if (index != -1)
                {
                    // A real anchor re-arms GetNIndexWithCheckingFlag, so the next arrow or page
                    // move starts from this index once instead of from SelectedIndex.
                    _useSelectedIndexForMoveLeftAndMoveRight = false;
                }

                if (oItem != null)
                {
                    for (int i = 0; i < Host.GroupVirtualizingPanels.Count; i++)
                    {
                        VirtualizingTilePanelInGroup groupPanel = Host.GroupVirtualizingPanels[i] as VirtualizingTilePanelInGroup;
                        if (groupPanel != null)
                        {
                            // Reads the cached _GroupView of the sibling panel, so a panel whose
                            // GroupView was never read would have nothing to search here.
                            nResult = groupPanel._GroupView.Items.IndexOf(oItem);
                            if (nResult >= 0)
                            {
                                originalPanelIndex = Host.GroupVirtualizingPanels.IndexOf(groupPanel);
                                break;
                            }
                        }
                    }
                }
                else // no items in the list
                {
                    originalPanelIndex = 0;
                }
            }
        }

        /// <summary>
        /// Key entry point shared by all panels of the host. The caller's list is copied into
        /// PanelTempList, changed by at most one move method, and written back through the ref
        /// parameter. The caller can therefore receive a rebuilt list or null.
        /// </summary>
        public void VirtualizingTilePanelInGroupl_KeyDown(ref IList<object> sender, KeyEventArgs e)
        {
            int nowNumberOfRow = 0;
            // Refreshes m_nGroupCol first, because every move method uses it for its row
            // arithmetic. The row count is not used here.
            GetColumnAndRowCount(out m_nGroupCol, out nowNumberOfRow);

            PanelTempList = null;
            PanelTempList = sender;

            //In case that Alt+Ctrl+A key is pressed, all items should be selected. Therefore 
            //just return without handling Up and Down key etc.
            if (Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control))
                return;

            IsKeyDown = true;

            // Marks navigation keys as handled so later routed-event handlers skip them. Other
            // keys still reach the dispatch below but match no branch, so the selection stays
            // unchanged.
            if (e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right ||
                e.Key == Key.Up || e.Key == Key.Next || e.Key == Key.Prior ||
                e.Key == Key.Home || e.Key == Key.End)
            {
                e.Handled = true;
                CheckCurrentPostion();
            }

            // The Shift state is read from Keyboard.Modifiers at event time rather than from the
            // event arguments.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                bShiftKeyDown = true;

            if (e.Key == Key.Down)
                LineDown();
            else if (e.Key == Key.Up)
                LineUp();
            else if (e.Key == Key.Left)
                MoveLeft();
            else if (e.Key == Key.Right)
                MoveRight();
            else if (e.Key == Key.Next)
                MovePageDown();
            else if (e.Key == Key.Prior)
                MovePageUp();
            else if (e.Key == Key.Home)
                MoveHome();
            else if (e.Key == Key.End)
                MoveEnd();

            // Reset after the move, so Shift never carries over to the next key event.
            bShiftKeyDown = false;
            sender = PanelTempList;

        }

        /// <summary>
        /// Sums the rows of every group before the one holding the selected item, plus the 1-based
        /// row of that item within its group. It then compares that row count times Host.ItemHeight
        /// with the viewport's vertical range and returns early when it lies strictly inside.
        /// Unlike the move methods, it adds no group header heights.
        /// </summary>
        private void CheckCurrentPostion()
        {
            if (IsKeyDown)
            {
                ItemsControl ic = ItemsControl.GetItemsOwner(this);

                if (ic!= null)
                {
                    Selector st = ic as Selector;

                    if (st != null)
                    {
                        int nTemp = st.SelectedIndex;

                        int nIndex;
                        int totalItemCount = st.Items.Count;
                        int nItemHeightCount = 0;
                        int jj = 0;

                        // Each entry of Host.GroupVirtualizingPanels is cast to this panel type by
                        // the foreach.
                        foreach (VirtualizingTilePanelInGroup panel in Host.GroupVirtualizingPanels)
                        {
                            nIndex = (panel._GroupView.Items.IndexOf(st.SelectedItem));
                            jj++;

                            if (nIndex >= 0)
                                nItemHeightCount += GetCrrentRow(m_nGroupCol, nIndex + 1);
                            else
                                nItemHeightCount += GetGroupTotalRow(panel, m_nGroupCol);

                            if (nIndex >= 0)
                            {
                                break;
                            }
                        }

                        if ((nItemHeightCount * Host.ItemHeight) > Host.ScrollHost.VerticalOffset &&
                            (nItemHeightCount * Host.ItemHeight) < Host.ScrollHost.VerticalOffset + Host.ScrollHost.ViewportHeight)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Number of rows a group's items fill at nCol columns, rounded up. Example: 10 items in 4
        /// columns gives 10/4 = 2 with remainder 2, so 3 rows; an empty group gives 0. nCol must be
        /// nonzero, or the division throws.
        /// </summary>
        private int GetGroupTotalRow(VirtualizingTilePanelInGroup Groupitem, int nCol)
        {
            int nRow = 0;

            nRow = Groupitem._GroupView.Items.Count / nCol;

            if (Groupitem._GroupView.Items.Count % nCol > 0)
                return nRow + 1;
            else
                return nRow;
        }

        /// <summary>
        /// Callers pass a zero-based index plus one, so the result is the 1-based row of that item.
        /// Example: index 5 in 4 columns passes 6, and 6/4 = 1 with remainder 2 gives row 2.
        /// </summary>
        private int GetCrrentRow(int nCol, int nSelectedItem)
        {
            int nRow = 0;

            nRow = nSelectedItem / nCol;

            if (nSelectedItem % nCol > 0)
                return nRow + 1;
            else
                return nRow;
        }

        /// <summary>
        /// Whether the anchor has already been consumed as the start index. SaveOriginalIndex
        /// clears it, and the GetNIndex helpers set it.
        /// </summary>
        private bool _useSelectedIndexForMoveLeftAndMoveRight = false;

        /// <summary>
        /// Moves the selection one row up within the group. From the first item of a group it moves
        /// to the last item of the previous tile panel. It then rebuilds the selection list and
        /// scrolls up when the new item's row starts above the viewport.
        /// </summary>
        private void LineUp()
        {
            // A NullReferenceException anywhere in the move is logged and the move abandoned;
            // other exceptions propagate to the caller.
            try
            {
                ItemsControl ic = ItemsControl.GetItemsOwner(this);

                if (ic != null)
                {
                    Selector st = ic as Selector;

                    if (st != null)
                    {
                        int nTemp = GetNIndexWithCheckingFlag(st);

                        // Already at the top. With Shift held the list becomes null for the
                        // caller; otherwise the first item is reselected as the only entry.
                        if (nTemp == -1 || st.SelectedIndex == 0)
                        {
                            if (bShiftKeyDown)
                            {
                                PanelTempList = null;
                            }
                            else
                            {
                                st.SelectedIndex = 0;
                                PanelTempList.Clear();
                                PanelTempList.Add(st.SelectedItem);
                            }

                            return;
                        }

                        // Start index 0, for example when there is no selection and no anchor,
                        // snaps to the first item.
                        if (nTemp <= 0)
                        {
                            st.SelectedIndex = 0;
                            PanelTempList.Clear();
                            PanelTempList.Add(st.SelectedItem);
                            return;
                        }

                        int nIndex;
                        int totalItemCount = st.Items.Count;
                        int nItemHeightCount = 0;

                        if (PanelTempList != null)
                        {
                            int jj = 0;
                            bool bChk = false;
                            int i;
                            VirtualizingTilePanelInGroup nTempGroup;

                            // Panels are scanned from last to first, so the iteration after the
                            // match visits the previous group.
                            for (i = Host.GroupVirtualizingPanels.Count - 1; i >= 0; i--)
                            {
                                nTempGroup = Host.GroupVirtualizingPanels[i] as VirtualizingTilePanelInGroup;

                                if (nTempGroup != null)
                                {
                                    // The match was at index 0 of the following group, so this
                                    // previous group's last item becomes the selection.
                                    if (bChk == true)
                                    {
                                        int nLastIndex = (nTempGroup._GroupView.Items.IndexOf(nTempGroup._GroupView.Items[nTempGroup._GroupView.Items.Count - 1]));
                                        st.SelectedItem = nTempGroup._GroupView.Items[nLastIndex];
                                        break;
                                    }

                                    nIndex = (nTempGroup._GroupView.Items.IndexOf(st.Items[nTemp]));

                                    if (nIndex >= 0)
                                    {
                                        bChk = true;

                                        // Strictly greater than zero: when nIndex equals the
                                        // column count, control falls to the branch below, which
                                        // selects Items[0], the same item one row up.
                                        if (nIndex - m_nGroupCol > 0)
                                        {
                                            st.SelectedItem = nTempGroup._GroupView.Items[nIndex - m_nGroupCol];
                                            break;
                                        }
                                        else
                                        {
                                            // At index 0 nothing is selected here and bChk stays
                                            // true, so the loop continues to the previous panel.
                                            if (nIndex > 0)
                                            {
                                                st.SelectedItem = nTempGroup._GroupView.Items[0];
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Without Shift, the list holds just the new selection; with Shift, it
                            // becomes the range between the anchor and the new index.
                            if (!bShiftKeyDown)
                            {
                                PanelTempList.Clear();

                                if (st.SelectedIndex != -1)
                                    PanelTempList.Add(ic.Items[st.SelectedIndex]);
                            }
                            else
                            {
                                SetSelectedItemsBasedOnOriginalIndexAndSelectedIndex(st);
                            }

                            // jj counts the panels up to and including the one holding the new
                            // selection. nItemHeightCount adds the full rows of earlier groups to
                            // the item's 1-based row, so jj * GroupHeight + nItemHeightCount *
                            // ItemHeight is the bottom edge of the item's row.
                            foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                            {
                                nTempGroup = (VirtualizingTilePanelInGroup)panel;

                                nIndex = (nTempGroup._GroupView.Items.IndexOf(st.SelectedItem));

                                jj++;

                                if (nIndex >= 0)
                                    nItemHeightCount += GetCrrentRow(m_nGroupCol, nIndex + 1);
                                else
                                    nItemHeightCount += GetGroupTotalRow(nTempGroup, m_nGroupCol);

                                if (nIndex >= 0)
                                {
                                    break;
                                }
                            }

                            // Scrolls when the row's top edge lies above the viewport top, and
                            // leaves one row visible above it. Example: GroupHeight 36, ItemHeight
                            // 100, second group, 4 rows gives a bottom of 472. With offset 400,
                            // 472 < 500, so it scrolls to 72 + 200 = 272.
                            if (jj * (int)GroupHeight + nItemHeightCount * Host.ItemHeight < Host.ItemHeight + Host.ScrollHost.VerticalOffset)
                            {
                                Host.ScrollHost.ScrollToVerticalOffset((double)(jj * (int)GroupHeight + (nItemHeightCount - 2) * Host.ItemHeight));
                            }
                        }
                    }
                }
            }
            catch(NullReferenceException e)
            {
                KiesLogger.Log("Null Ref Exception occured at LineUp() in VirtualizingTilePanelInGroup.cs: " + e.ToString());
            }
        }

        /// <summary>
        /// Moves the selection one row down within the group. From the group's last row it moves to
        /// the first item of the next tile panel. It then rebuilds the selection list and scrolls
        /// so the new row's bottom edge is not below the viewport.
        /// </summary>
        private void LineDown()
        {
            ItemsControl ic = ItemsControl.GetItemsOwner(this);

            if (ic != null)
            {
                Selector st = ic as Selector;

                if (st != null)
                {
                    int nTemp = GetNIndexWithCheckingFlag(st);

                    // Already on the last item. With Shift held the list becomes null; otherwise
                    // the last item is reselected as the only entry.
                    if(st.SelectedIndex == (ic.Items.Count - 1))
                    {
                        if (bShiftKeyDown)
                        {
                            PanelTempList = null;
                        }
                        else
                        {
                            st.SelectedIndex = (ic.Items.Count - 1);
                            PanelTempList.Clear();
                            PanelTempList.Add(st.SelectedItem);
                        }
                    }
                    else if (nTemp == -1 || nTemp == ic.Items.Count - 1)
                    {
                        // A start index of -1 or of the last item jumps straight to the last item.
                        st.SelectedIndex = ic.Items.Count - 1;
                        PanelTempList.Clear();
                        PanelTempList.Add(st.SelectedItem);
                    }
                    else
                    {
                        int nIndex;
                        int totalItemCount = st.Items.Count;
                        int nItemHeightCount = 0;

                        if (bShiftKeyDown && st.SelectedIndex == (st.Items.Count - 1))
                        {
                            PanelTempList = null;
                        }
                        else if (PanelTempList != null)
                        {
                            int jj = 0;
                            bool bChk = false;
                            int i;
                            VirtualizingTilePanelInGroup nTempGroup;

                            // Panels are scanned from first to last, so the iteration after the
                            // match visits the next group.
                            for (i = 0; i < Host.GroupVirtualizingPanels.Count; i++)
                            {
                                nTempGroup = Host.GroupVirtualizingPanels[i] as VirtualizingTilePanelInGroup;

                                if (nTempGroup != null)
                                {
                                    // The match was the last item of the previous group, so this
                                    // group's first item becomes the selection.
                                    if (bChk == true)
                                    {
                                        object nFirstItem = nTempGroup._GroupView.Items[0];
                                        st.SelectedItem = nFirstItem;
                                        break;
                                    }

                                    nIndex = (nTempGroup._GroupView.Items.IndexOf(st.Items[nTemp]));

                                    if (nIndex >= 0)
                                    {
                                        bChk = true;

                                        // Same column one row down, when that index exists in the
                                        // group.
                                        if ((nIndex + m_nGroupCol) < (nTempGroup._GroupView.Items.Count))
                                        {
                                            st.SelectedItem = nTempGroup._GroupView.Items[(nIndex + m_nGroupCol)];
                                            break;
                                        }
                                        else
                                        {
                                            // The row below is shorter than this column, so the
                                            // group's last item is taken instead. Example: 10
                                            // items, 4 columns, index 7 gives 11 ≥ 10, so index 9
                                            // is selected. On the last item itself, bChk carries
                                            // the move to the next group.
                                            if ((nIndex < nTempGroup._GroupView.Items.Count - 1) && nTempGroup._GroupView.Items.Count > 1)
                                            {
                                                st.SelectedItem = nTempGroup._GroupView.Items[(nTempGroup._GroupView.Items.Count - 1)];
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (!bShiftKeyDown)
                            {
                                PanelTempList.Clear();

                                if (st.SelectedIndex != -1)
                                    PanelTempList.Add(ic.Items[st.SelectedIndex]);
                            }
                            else
                            {
                                SetSelectedItemsBasedOnOriginalIndexAndSelectedIndex(st);
                            }

                            foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                            {
                                nTempGroup = (VirtualizingTilePanelInGroup)panel;

                                nIndex = (nTempGroup._GroupView.Items.IndexOf(st.SelectedItem));

                                jj++;

                                if (nIndex >= 0)
                                    nItemHeightCount += GetCrrentRow(m_nGroupCol, nIndex + 1);
                                else
                                    nItemHeightCount += GetGroupTotalRow(nTempGroup, m_nGroupCol);

                                if (nIndex >= 0)
                                {
                                    break;
                                }
                            }

                            // Scrolls when the row's bottom edge passes the viewport bottom, so
                            // that edge lines up with the bottom of the viewport.
                            if (jj * (int)GroupHeight + nItemHeightCount * Host.ItemHeight > Host.ScrollHost.ViewportHeight + Host.ScrollHost.VerticalOffset)
                            {
                                Host.ScrollHost.ScrollToVerticalOffset((double)(jj * (int)GroupHeight + nItemHeightCount * Host.ItemHeight - Host.ScrollHost.ViewportHeight));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the list with every item of the owning Selector between the anchor and
        /// SelectedIndex inclusive, in ascending order. Example: anchor 7 and SelectedIndex 3 give
        /// items 3 through 7, five entries. It does nothing if either index is -1 or the list is
        /// null.
        /// </summary>
        private void SetSelectedItemsBasedOnOriginalIndexAndSelectedIndex(Selector st)
        {
            if (st != null && st.SelectedIndex != -1 && originalIndex != -1 && PanelTempList != null)
            {
                PanelTempList.Clear();

                int startIndex = 0;
                int lastIndex = 0;

                if (st.SelectedIndex < originalIndex)
                {
                    startIndex = st.SelectedIndex;
                    lastIndex = originalIndex;
                }
                else
                {
                    startIndex = originalIndex;
                    lastIndex = st.SelectedIndex;
                }

                for (int i = startIndex; i <= lastIndex; i++)
                {
                    PanelTempList.Add(st.Items[i]);
                }
            }
        }

        //originalPanelIndex
        int originalPanelIndex = -1;

        /// <summary>
        /// Moves the selection one item left. From the first item of a group it moves to the last
        /// item of the previous tile panel, then rebuilds the selection list and scrolls up if
        /// needed.
        /// </summary>
        private void MoveLeft()
        {
            ItemsControl ic = ItemsControl.GetItemsOwner(this);

            if (ic != null)
            {
                Selector st = ic as Selector;

                if (st != null)
                {
                    // Already on the first item. With Shift held the list becomes null; otherwise
                    // the first item is reselected.
                    if (st.SelectedIndex == 0)
                    {
                        if (bShiftKeyDown)
                        {
                            PanelTempList = null;
                        }
                        else
                        {
                            st.SelectedIndex = 0;
                            PanelTempList.Clear();
                            PanelTempList.Add(st.SelectedItem);
                        }

                        return;
                    }
                    else
                    {
                        int nTemp = GetNIndexWithCheckingFlag(st);

                        if (nTemp <= 0)
                        {
                            st.SelectedIndex = 0;
                            PanelTempList.Clear();
                            PanelTempList.Add(st.SelectedItem);
                            return;
                        }

                        int nIndex;
                        int totalItemCount = st.Items.Count;
                        int nItemHeightCount = 0;
                        int jj = 0;
                        bool bChk = false;
                        int i;
                        VirtualizingTilePanelInGroup nTempGroup;

                        // Panels are scanned from last to first, so after a match at index 0 the
                        // next iteration sees the previous group.
                        for (i = Host.GroupVirtualizingPanels.Count - 1; i >= 0; i--)
                        {
                            nTempGroup = Host.GroupVirtualizingPanels[i] as VirtualizingTilePanelInGroup;

                            if (nTempGroup != null)
                            {
                                if (bChk == true)
                                {
                                    st.SelectedItem = nTempGroup._GroupView.Items[nTempGroup._GroupView.Items.Count - 1];
                                    break;
                                }

                                nIndex = (nTempGroup._GroupView.Items.IndexOf(st.Items[(nTemp)]));

                                if (nIndex >= 0)
                                {
                                    bChk = true;

                                    // The previous item in the same group.
                                    if (nIndex - 1 >= 0)
                                    {
                                        st.SelectedItem = nTempGroup._GroupView.Items[nIndex - 1];
                                        break;
                                    }
                                    else
                                    {
                                        // Leaving a group from its first item. The item is dropped
                                        // from the list unless Shift is held and this group does
                                        // not come after the anchor's group.
                                        int currentPanelIndex = Host.GroupVirtualizingPanels.IndexOf(nTempGroup);

                                        if(!bShiftKeyDown || currentPanelIndex > originalPanelIndex) // don't remove item if current panel is bigger than original index when shift key is down
                                        {
                                            if (PanelTempList.Contains(nTempGroup._GroupView.Items[nIndex]))
                                            {
                                                PanelTempList.Remove(nTempGroup._GroupView.Items[nIndex]);
                                            }
                                        }
                                        
                                    }
                                }
                            }
                        }

                        // Without Shift the list holds only the new selection. With Shift, the
                        // range is rebuilt only when there is a selected item.
                        if (!bShiftKeyDown)
                        {
                            PanelTempList.Clear();
                            PanelTempList.Add(st.SelectedItem);
                        }
                        else
                        {
                            if (st.SelectedItem != null)
                            {
                                SetSelectedItemsBasedOnOriginalIndexAndSelectedIndex(st);
                            }
                        }

                        // Same row count as in LineUp, except that on the match one row is taken
                        // off. The resulting value is therefore the top edge of the new item's
                        // row, not its bottom.
                        foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                        {
                            nTempGroup = (VirtualizingTilePanelInGroup)panel;

                            nIndex = (nTempGroup._GroupView.Items.IndexOf(st.SelectedItem));

                            jj++;

                            if (nIndex >= 0)
                                nItemHeightCount += GetCrrentRow(m_nGroupCol, nIndex + 1);
                            else
                                nItemHeightCount += GetGroupTotalRow(nTempGroup, m_nGroupCol);

                            if (nIndex >= 0)
                            {
                                nItemHeightCount--;
                                break;
                            }
                        }

                        // Scrolls when that top edge is less than one row below the viewport top.
                        // The target offset leaves one row visible above the item.
                        if (jj * (int)GroupHeight + nItemHeightCount * Host.ItemHeight < Host.ItemHeight + Host.ScrollHost.VerticalOffset)
                        {
                            Host.ScrollHost.ScrollToVerticalOffset((double)(jj * (int)GroupHeight + (nItemHeightCount - 1) * Host.ItemHeight));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selection one item right. From the last item of a group it moves to the first
        /// item of the next tile panel, then rebuilds the selection list and scrolls down if
        /// needed.
        /// </summary>
        private void MoveRight()
        {
            ItemsControl ic = ItemsControl.GetItemsOwner(this);

            if (ic != null)
            {
                Selector st = ic as Selector;

                if (st != null)
                {
                    // Already on the last item. With Shift held the list becomes null; otherwise
                    // the last item is reselected.
                    if (st.SelectedIndex == ic.Items.Count - 1)
                    {
                        if (bShiftKeyDown)
                        {
                            PanelTempList = null;
                        }
                        else
                        {
                            st.SelectedIndex = ic.Items.Count - 1;
                            PanelTempList.Clear();
                            PanelTempList.Add(st.SelectedItem);
                        }

                        return;
                    }

                    int nTemp = GetNIndexWithCheckingFlag(st);

                    // A start index of -1 or of the last item jumps straight to the last item.
                    if (nTemp == -1 || nTemp == ic.Items.Count - 1)
                    {
                        st.SelectedIndex = ic.Items.Count - 1;
                        PanelTempList.Clear();
                        PanelTempList.Add(st.SelectedItem);
                    }
                    else
                    {
                        int nIndex;
                        int totalItemCount = st.Items.Count;
                        int nItemHeightCount = 0;
                        int jj = 0;
                        bool bChk = false;
                        int i;
                        VirtualizingTilePanelInGroup nTempGroup;

                        // Panels are scanned from first to last, so after a match on a group's
                        // last item the next iteration sees the following group.
                        for (i = 0; i < Host.GroupVirtualizingPanels.Count; i++)
                        {
                            nTempGroup = Host.GroupVirtualizingPanels[i] as VirtualizingTilePanelInGroup;

                            if (nTempGroup != null)
                            {
                                if (bChk == true)
                                {
                                    st.SelectedItem = nTempGroup._GroupView.Items[0];
                                    break;
                                }

                                nIndex = (nTempGroup._GroupView.Items.IndexOf(st.Items[nTemp]));

                                if (nIndex >= 0)
                                {
                                    bChk = true;

                                    // The next item in the same group.
                                    if ((nIndex + 1) < (nTempGroup._GroupView.Items.Count))
                                    {
                                        st.SelectedItem = nTempGroup._GroupView.Items[nIndex + 1];
                                        break;
                                    }
                                    else
                                    {
                                        // Leaving a group from its last item. The item is dropped
                                        // from the list unless Shift is held and this group does
                                        // not come before the anchor's group.
                                        int currentPanelIndex = Host.GroupVirtualizingPanels.IndexOf(nTempGroup);

                                        if (!bShiftKeyDown || currentPanelIndex < originalPanelIndex)
                                        {
                                            if (PanelTempList.Contains(nTempGroup._GroupView.Items[nIndex]))
                                            {
                                                PanelTempList.Remove(nTempGroup._GroupView.Items[nIndex]);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // List update as in MoveLeft.
                        if (!bShiftKeyDown)
                        {
                            PanelTempList.Clear();
                            PanelTempList.Add(st.SelectedItem);
                        }
                        else
                        {
                            if (st.SelectedItem != null)
                            {
                                SetSelectedItemsBasedOnOriginalIndexAndSelectedIndex(st);
                            }
                        }

                        foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                        {
                            nTempGroup = (VirtualizingTilePanelInGroup)panel;

                            nIndex = (nTempGroup._GroupView.Items.IndexOf(st.SelectedItem));

                            jj++;

                            if (nIndex >= 0)
                                nItemHeightCount += GetCrrentRow(m_nGroupCol, nIndex + 1);
                            else
                                nItemHeightCount += GetGroupTotalRow(nTempGroup, m_nGroupCol);

                            if (nIndex >= 0)
                            {
                                break;
                            }
                        }

                        // Scrolls when the new row's bottom edge passes the viewport bottom,
                        // aligning that edge with the viewport bottom.
                        if (jj * (int)GroupHeight + nItemHeightCount * Host.ItemHeight > Host.ScrollHost.ViewportHeight + Host.ScrollHost.VerticalOffset)
                        {
                            Host.ScrollHost.ScrollToVerticalOffset((double)(jj * (int)GroupHeight + nItemHeightCount * Host.ItemHeight - Host.ScrollHost.ViewportHeight));
                        }
                    }
                }
            }
        
        }

        /// <summary>
        /// Moves the selection down by as many rows as remain visible below the current one, or by
        /// about one viewport of rows when the next row is already hidden. The new index is clamped
        /// to the last item. It then scrolls the new item into view and rebuilds the selection
        /// list.
        /// </summary>
        private void MovePageDown()
        {
            ItemsControl ic = ItemsControl.GetItemsOwner(this);

            if (ic != null)
            {
                Selector st = ic as Selector;
     
                if (st != null)
                {
                    int nTemp = GetNIndexWithCheckingFlag(st);

                    // With Shift held on the last item, the list becomes null and nothing moves.
                    if (bShiftKeyDown && st.SelectedIndex != -1 && st.SelectedIndex == st.Items.Count - 1)
                    {
                        PanelTempList = null;
                        return;
                    }

                    int nIndex;
                    int totalItemCount = st.Items.Count;
                    int nItemHeightCount = 0;
                    int lastItemHeightCount = 0;

                    int nNextIndex = 0;
                    int nTempIndex = 0;

                    int jj = 0;

                    // A start at or past the last item simply selects the last item.
                    if (nTemp >= totalItemCount - 1)
                    {
                        st.SelectedIndex = totalItemCount - 1;
                    }
                    else
                    {
                        nTempIndex = nTemp;

                        bool bChk = false;
                        bool bChk2 = false;

                        jj = 0;
                        nItemHeightCount = 0;

                        // Finds the group count jj and the row count down to the starting item;
                        // the while loop below uses both.
                        foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                        {
                            VirtualizingTilePanelInGroup nTempGroup = (VirtualizingTilePanelInGroup)panel;

                            nIndex = (nTempGroup._GroupView.Items.IndexOf(st.Items[(nTemp)]));

                            jj++;

                            if (nIndex >= 0)
                                nItemHeightCount += GetCrrentRow(m_nGroupCol, nIndex + 1);
                            else
                            {
                                lastItemHeightCount += (int)nTempGroup.ActualHeight;
                                nItemHeightCount += GetGroupTotalRow(nTempGroup, m_nGroupCol);
                            }

                            if (nIndex >= 0)
                            {
                                break;
                            }
                        }

                        // Points the selection at the start index, which may come from the anchor,
                        // so the next loop can find the starting item's group.
                        st.SelectedIndex = nTempIndex;

                        foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                        {
                            VirtualizingTilePanelInGroup nTempGroup = (VirtualizingTilePanelInGroup)panel;

                            if (bChk == true)
                            {
                                break;
                            }

                            nIndex = (nTempGroup._GroupView.Items.IndexOf(st.SelectedItem));

                            if (nIndex >= 0)
                            {
                                // Counts how many further rows fit before a row's bottom edge
                                // passes the viewport bottom. Example: viewport 500, offset 0,
                                // ItemHeight 100, GroupHeight 36, jj 1, one row: 236, 336 and 436
                                // fit and 536 does not, so nNextIndex is 3. With 4 columns, index
                                // 1 moves to 13.
                                while (!bChk2)
                                {
                                    if (jj * (int)GroupHeight + (nItemHeightCount + (int)nNextIndex + 1) * Host.ItemHeight > Host.ScrollHost.ViewportHeight + Host.ScrollHost.VerticalOffset)
                                    {
                                        bChk2 = true;

                                        // Even the next row is hidden. The view is scrolled first,
                                        // and the step becomes the number of whole rows in the
                                        // viewport minus one, but at least 1.
                                        if (nNextIndex == 0)
                                        {
                                            // Rows per viewport as a fraction; the casts below
                                            // truncate it.
                                            double vCount = (double)Host.ScrollHost.ViewportHeight / (double)Host.ItemHeight;

                                            Host.ScrollHost.ScrollToVerticalOffset((double)((nItemHeightCount + (int)vCount - 1) * Host.ItemHeight - Host.ScrollHost.ViewportHeight));

                                            nNextIndex = (int)(vCount - 1);

                                            if (nNextIndex == 0)
                                                nNextIndex = 1;

                                            break;
                                        }
                                    }
                                    else
                                        nNextIndex++;
                                }

                                // Moves nNextIndex rows down in the flat list by adding whole rows
                                // of m_nGroupCol items, clamped to the last item.
                                if ((nTempIndex + (nNextIndex * m_nGroupCol)) > totalItemCount - 1)
                                {
                                    st.SelectedIndex = totalItemCount - 1;
                                }
                                else
                                    st.SelectedIndex = nTempIndex + (nNextIndex * m_nGroupCol);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }

                    nIndex = 0;
                    nItemHeightCount = 0;

                    // Recomputes the group count and the row count for the final selection, then
                    // scrolls its row's bottom edge into view.
                    foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                    {
                        VirtualizingTilePanelInGroup nTempGroup = (VirtualizingTilePanelInGroup)panel;

                        int nResult = (nTempGroup._GroupView.Items.IndexOf(st.SelectedItem));

                        nIndex++;

                        if (nResult >= 0)
                            nItemHeightCount += GetCrrentRow(m_nGroupCol, nResult + 1);
                        else
                            nItemHeightCount += GetGroupTotalRow(nTempGroup, m_nGroupCol);


                        if (nResult >= 0)
                        {
                            break;
                        }
                    }

                    if (nIndex * (int)GroupHeight + nItemHeightCount * Host.ItemHeight > Host.ScrollHost.ViewportHeight + Host.ScrollHost.VerticalOffset)
                    {
                        Host.ScrollHost.ScrollToVerticalOffset((double)(nIndex * (int)GroupHeight + nItemHeightCount * Host.ItemHeight - Host.ScrollHost.ViewportHeight));
                    }

                    int nLastSelectedIndex = st.SelectedIndex;

                    if (bShiftKeyDown)
                    {
                        // With Shift held, the method returns without changing the list when it
                        // both started and ended on the last item. Otherwise the range from the
                        // anchor is rebuilt.
                        if(nTempIndex == st.SelectedIndex && nTempIndex == (st.Items.Count - 1))
                        {
                            return;
                        }

                        if (st.SelectedItem != null)
                        {
                            SetSelectedItemsBasedOnOriginalIndexAndSelectedIndex(st);
                        }
                    }
                    else
                    {
                        PanelTempList.Clear();
                        PanelTempList.Add(st.SelectedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MovePageDown. It counts the visible rows above the current one, moves up by
        /// that many rows of m_nGroupCol items with a floor of index 0, scrolls the new item into
        /// view and rebuilds the selection list.
        /// </summary>
        private void MovePageUp()
        {
            ItemsControl ic = ItemsControl.GetItemsOwner(this);

            if (ic != null)
            {
                Selector st = ic as Selector;

                if (st != null)
                {
                    int nTemp = GetNIndexWithCheckingFlag(st);

                    // With Shift held on the first item, the list becomes null and nothing moves.
                    if (bShiftKeyDown && st.SelectedIndex != -1 && (st.SelectedIndex == 0))
                    {
                        PanelTempList = null;
                        return;
                    }

                    int nIndex;
                    int totalItemCount = st.Items.Count;
                    int nItemHeightCount = 0;
                    int nNextIndex = 0;
                    int nTempIndex = 0;
                    int jj = 0;

                    // A start at index 0, or an empty start, selects the first item.
                    if (nTemp <= 0)
                    {
                        st.SelectedIndex = 0;
                    }
                    else
                    {
                        nTempIndex = nTemp;

                        bool bChk = false;
                        bool bChk2 = false;
                        nItemHeightCount = 0;
                        jj = 0;

                        foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                        {
                            VirtualizingTilePanelInGroup nTempGroup = (VirtualizingTilePanelInGroup)panel;

                            nIndex = (nTempGroup._GroupView.Items.IndexOf(st.Items[(nTemp)]));

                            jj++;

                            if (nIndex >= 0)
                                nItemHeightCount += GetCrrentRow(m_nGroupCol, nIndex + 1);
                            else
                                nItemHeightCount += GetGroupTotalRow(nTempGroup, m_nGroupCol);

                            if (nIndex >= 0)
                            {
                                break;
                            }
                        }

                        // Points the selection at the start index, which may come from the anchor,
                        // so the next loop can find the starting item's group.
                        st.SelectedIndex = nTempIndex;

                        foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                        {
                            VirtualizingTilePanelInGroup nTempGroup = (VirtualizingTilePanelInGroup)panel;

                            if (bChk == true)
                            {
                                break;
                            }

                            nIndex = (nTempGroup._GroupView.Items.IndexOf(st.SelectedItem));

                            if (nIndex >= 0)
                            {
                                // Counts how many rows above the current one stay on screen. It
                                // stops when a row's top edge is less than one row below the
                                // viewport top.
                                while (!bChk2)
                                {
                                    if (jj * (int)GroupHeight + (nItemHeightCount - (int)nNextIndex - 1) * Host.ItemHeight < Host.ItemHeight + Host.ScrollHost.VerticalOffset)
                                    {
                                        bChk2 = true;

                                        // Even the row above is hidden. The view is scrolled with
                                        // the same expression as in MovePageDown, and the step
                                        // becomes whole viewport rows minus one, but at least 1.
                                        if (nNextIndex == 0)
                                        {
                                            double vCount = (double)Host.ScrollHost.ViewportHeight / (double)Host.ItemHeight;

                                            Host.ScrollHost.ScrollToVerticalOffset((double)((nItemHeightCount + (int)vCount - 1) * Host.ItemHeight - Host.ScrollHost.ViewportHeight));

                                            nNextIndex = (int)(vCount - 1);

                                            if (nNextIndex == 0)
                                                nNextIndex = 1;

                                            break;
                                        }
                                    }
                                    else
                                        nNextIndex++;
                                }

                                // Moves up by nNextIndex rows of m_nGroupCol items, clamped to
                                // index 0.
                                if (nTempIndex - (nNextIndex * m_nGroupCol) < 0)
                                {
                                    st.SelectedIndex = 0;
                                }
                                else
                                    st.SelectedIndex = nTempIndex - (nNextIndex * m_nGroupCol);

                                nIndex = (nTempGroup._GroupView.Items.IndexOf(st.SelectedItem));
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }

                    nIndex = 0;
                    nItemHeightCount = 0;

                    foreach (VirtualizingPanelInGroup panel in Host.GroupVirtualizingPanels)
                    {
                        VirtualizingTilePanelInGroup nTempGroup = (VirtualizingTilePanelInGroup)panel;

                        int nResult = (nTempGroup._GroupView.Items.IndexOf(st.SelectedItem));

                        nIndex++;

                        if (nResult >= 0)
                            nItemHeightCount += GetCrrentRow(m_nGroupCol, nResult + 1);
                        else
                            nItemHeightCount += GetGroupTotalRow(nTempGroup, m_nGroupCol);

                        if (nResult >= 0)
                        {
                            break;
                        }
                    }

                    // Scrolls when the final item's top edge lies above the viewport top, so that
                    // the row's top edge sits at the viewport top.
                    if (nIndex * (int)GroupHeight + nItemHeightCount * Host.ItemHeight < Host.ItemHeight + Host.ScrollHost.VerticalOffset)
                    {
                        Host.ScrollHost.ScrollToVerticalOffset((double)(nIndex * (int)GroupHeight + (nItemHeightCount - 1) * Host.ItemHeight));
                    }

                    int nLastSelectedIndex = st.SelectedIndex;

                    // Unlike MovePageDown, there is no early return on the first item here; the
                    // range is rebuilt whenever an item is selected.
                    if (bShiftKeyDown)
                    {
                        if (st.SelectedItem != null)
                        {
                            SetSelectedItemsBasedOnOriginalIndexAndSelectedIndex(st);
                        }
                    }
                    else
                    {
                        PanelTempList.Clear();
                        PanelTempList.Add(st.SelectedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first item and scrolls to the top. With Shift held, the list becomes every
        /// item from index 0 up to the start index.
        /// </summary>
        private void MoveHome()
        {
            if (IsKeyDown)
            {
                ItemsControl ic = ItemsControl.GetItemsOwner(this);

                if (ic != null)
                {
                    Selector st = ic as Selector;

                    if (st != null)
                    {
                    // Takes the anchor whenever one is set, regardless of the flag, so Shift+Home
                    // extends from the anchor rather than from the current selection.
                    int nTemp = GetNIndexWithoutCheckingFlag(st);

                    if (bShiftKeyDown && st.SelectedIndex != -1 && st.SelectedIndex == 0)
                    {
                        PanelTempList = null;
                        return;
                    }

                        if (bShiftKeyDown)
                        {
                            if(nTemp == 0 && st.SelectedIndex == 0)
                            {
                                return;
                            }

                            PanelTempList.Clear();

                            // Walking down while inserting at the front leaves the list in
                            // ascending order. Example: a start index of 3 gives items 0, 1, 2, 3.
                            for (int i = nTemp; i >= 0; i--)
                            {
                                PanelTempList.Insert(0, st.Items[i]);
                            }

                            st.SelectedIndex = 0;
                        }
                        else
                        {
                            PanelTempList.Clear();

                            st.SelectedIndex = 0;

                            PanelTempList.Add(st.SelectedItem);
                        }

                        // The first item sits at the top of the scroll area, so the method scrolls
                        // to offset 0 without any row arithmetic.
                        Host.ScrollHost.ScrollToVerticalOffset(0);

                        IsKeyDown = false;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the last item and scrolls to the bottom. With Shift held, the list becomes every
        /// item from the start index to the end.
        /// </summary>
        private void MoveEnd()
        {
            if (IsKeyDown)
            {
                ItemsControl ic = ItemsControl.GetItemsOwner(this);

                if (ic != null)
                {
                    Selector st = ic as Selector;

                    if (st != null)
                    {
                        int totalItemCount = st.Items.Count;
                        // Takes the anchor whenever one is set, as MoveHome does.
                        int nTemp = GetNIndexWithoutCheckingFlag(st);

                        if (bShiftKeyDown && st.SelectedIndex != -1 && st.SelectedIndex == st.Items.Count-1)
                        {
                            PanelTempList = null;
                            return;
                        }

                        if (bShiftKeyDown)
                        {
                            if (nTemp == totalItemCount - 1 && st.SelectedIndex == totalItemCount - 1)
                                return;

                            PanelTempList.Clear();

                            // Walking up while inserting at the front leaves the list in
                            // descending order. Example: 6 items and a start index of 3 give items
                            // 5, 4, 3.
                            for (int i = nTemp; i < totalItemCount; i++)
                            {
                                PanelTempList.Insert(0, st.Items[i]);
                            }

                            st.SelectedIndex = totalItemCount - 1;
                        }
                        else
                        {
                            PanelTempList.Clear();

                            st.SelectedIndex = totalItemCount - 1;

                            PanelTempList.Add(st.SelectedItem);
                        }

                        // Scrolls to ScrollableHeight, the lowest offset the scroll viewer allows.
                        Host.ScrollHost.ScrollToVerticalOffset(Host.ScrollHost.ScrollableHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Start index for Home and End: the anchor whenever one is set, else 0 with no selection,
        /// else SelectedIndex. It also marks the anchor as consumed.
        /// </summary>
        private int GetNIndexWithoutCheckingFlag(Selector st)
        {
            if (originalIndex != -1)
            {
                _useSelectedIndexForMoveLeftAndMoveRight = true;
                return originalIndex;
            }
            else if (originalIndex == -1 && st.SelectedIndex == -1)
            {
                return 0;
            }
            else
                return st.SelectedIndex;
        }

        /// <summary>
        /// Start index for arrow and page moves. Right after SaveOriginalIndex it returns the
        /// anchor once and marks it consumed; later calls return SelectedIndex. With neither an
        /// anchor nor a selection it returns 0. Example: an anchor of 5 returns 5 on the first
        /// Down; after the move to 9, the next call returns 9.
        /// </summary>
        private int GetNIndexWithCheckingFlag(Selector st)
        {
            if (originalIndex != -1 && _useSelectedIndexForMoveLeftAndMoveRight != true)
            {
                _useSelectedIndexForMoveLeftAndMoveRight = true;
                return originalIndex;
            }
            else if (originalIndex == -1 && st.SelectedIndex == -1)
            {
                return 0;
            }
            else
                return st.SelectedIndex;
        }

        #region Overrides of Panel

        /// <summary>
        /// See <see cref="UIElement.MeasureOverride"/> for a general description of this method's purpose.
        /// </summary>
        /// <param name="availableSize">The available size that this object can give to child elements. Infinity
        /// can be specified as a value to indicate that the object will size to whatever content is available.</param>
        /// <returns>The size that this object determines it needs during layout, based on its calculations of the
        /// allocated sizes for child elements.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            int row = 0;
            int col = 0;
            // The available size is ignored. The panel asks for exactly its grid: viewport width
            // 500 and ItemWidth 120 give 4 columns, and 10 items give 3 rows, so 480 by 3 ×
            // ItemHeight.
            GetColumnAndRowCount(out col, out row);

            return new Size(ItemWidth * col, ItemHeight * row);
        }

        //GroupView
        protected GroupItem GroupItemOwner
        {
            get
            {
                // A failed lookup leaves the field null, so the search runs again on the next
                // read.
                if (_GroupItemOwner == null)
                {
                    _GroupItemOwner = VisualTreeHelperEx.FindParentElementByType<GroupItem>(this);
                }

                return _GroupItemOwner;
            }
        }

        public CollectionViewGroup GroupView
        {
            get
            {
                if (_GroupView == null)
                {
                    // Until a GroupItem ancestor exists the property returns null, and the lookup
                    // is retried on each read.
                    if (GroupItemOwner != null)
                        _GroupView = GroupItemOwner.DataContext as CollectionViewGroup;
                }

                return _GroupView;
            }
        }

        /// <summary>
        /// Columns are how many whole ItemWidth tiles fit in the viewport width, at least 1, or 0
        /// without a host scroll viewer. Rows are the group's item count divided by the columns,
        /// rounded up. Any exception sets both to 0.
        /// </summary>
        private void GetColumnAndRowCount(out int col, out int row)
        {
            try
            {
                if (Host != null && Host.ScrollHost != null)
                {
                    col = Math.Max(1, (int)Math.Floor(Host.ScrollHost.ViewportWidth / (ItemWidth))); 
                }
                else
                {
                    col = 0;
                }

                if (GroupView != null && GroupView.Items != null)
                {
                    // With zero columns the division does not throw in floating point. The
                    // negative-result guard below then clamps the cast value to 0.
                    row = (int)Math.Ceiling((double)GroupView.Items.Count / (double)col);
                    if (row < 0)
                    {
                        row = 0;
                    }
                }
                else
                {
                    row = 0;
                }
            }
            catch
            {
                row = 0;
                col = 0;
            }
        }

        /// <summary>
        /// Item list has been changed.
        /// </summary>
        /// <param name="sender">generator</param>
        /// <param name="args">The <see cref="System.Windows.Controls.Primitives.ItemsChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            // Only Add, Remove and Move request the animated arrange; Replace and Reset arrange
            // directly.
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Move:
                    RunMovingAnimation = true;
                    break;
            }
            base.OnItemsChanged(sender, args);
        }

        /// <summary>
        /// Column count from the previous ArrangeOverride, null before the first arrange. A change
        /// between passes is handed to the animated arrange as movingCol, for example -1 when 4
        /// columns shrink to 3.
        /// </summary>
        private int? oldColumn = null;

        /// <summary>
        /// Positions child elements and determines a size for a Panel. 
        /// </summary>
        /// <param name="FinalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size FinalSize)
        {
            // All exceptions are swallowed. With zero columns, for example, index % col throws and
            // the remaining children stay unarranged, yet FinalSize is still returned.
            try
            {
                int col, row;
                GetColumnAndRowCount(out col, out row);
                int movingCol = 0;
                if (oldColumn != null && oldColumn.Value != col)
                {
                    movingCol = col - oldColumn.Value;
                }
                oldColumn = col;

                var generator = this.ItemContainerGenerator;
                var oldPositions = ChildPositions;
                // A fresh dictionary per pass, so children that were cleaned up drop out of the
                // stored positions.
                ChildPositions = new Dictionary<UIElement, ChildPosition>();

                DoubleAnimation animation = (DoubleAnimation)this.GetItemTranslateTransfromAnimationClone();
                ItemAnimationCollection animaitons = this.GetItemAnimationCollection();

                Storyboard sb = new Storyboard();

                for (int i = 0; i < this.Children.Count; i++)
                {
                    var child = this.Children[i];
                    // Realized children are mapped back to item indexes, because virtualization
                    // means child i is not item i.
                    int index = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                    int itemCol = index % col;
                    int itemRow = index / col;

                    // Columns share the full final width, so a tile may be wider than ItemWidth.
                    // Example: width 480 and 4 columns give 120, and item 9 lands at row 2, column
                    // 1, at x 120 and y 2 × ItemHeight.
                    double colWidth = FinalSize.Width / col;

                    ChildPosition pos = new ChildPosition(itemRow, itemCol, itemCol * colWidth, itemRow * ItemHeight);
                    ChildPosition oldPosition = GetPosition(oldPositions, child);
                    ChildPositions.Add(child, pos);

                    if (!RunMovingAnimation)
                    {
                        child.Arrange(new Rect(pos.Point.X, pos.Point.Y, colWidth, ItemHeight));
                    }
                    else
                    {
                        // Receives the new and previous positions, the column count and the column
                        // change, and adds its timelines to the shared storyboard.
                        child.ArrangeWithAnimationZeroTranslateTransform(pos, oldPosition, colWidth, ItemHeight, animation, sb, col, movingCol);
                    }

                    // Once the storyboard has any timeline, each child from then on also gets a
                    // clone of every extra item animation, targeted at that child.
                    if (animaitons != null && sb.Children.Count > 0)
                    {
                        foreach (Timeline t in animaitons)
                        {
                            Timeline tClone = t.Clone();
                            Storyboard.SetTarget(tClone, child);

                            sb.Children.Add(tClone);
                        }
                    }
                }

                // The flag is cleared and the storyboard started only if at least one timeline was
                // queued.
                if (sb.Children.Count > 0)
                {
                    RunMovingAnimation = false;
                    sb.Begin();
                }
            }
            catch
            { 
            }

            return FinalSize;
        }

        /// <summary>
        /// Returns null for a child that had no position in the previous arrange, such as one
        /// realized since then.
        /// </summary>
        private static ChildPosition GetPosition(Dictionary<UIElement, ChildPosition> positions, UIElement ui)
        {
            if (!positions.ContainsKey(ui))
                return null;

            return positions[ui];
        }

        #endregion

        #region Overrides of IVirtualizingPanel

        /// <summary>
        /// Update the scroll offset, called when generate panels end to scroll to current selected index.
        /// </summary>
        /// <param name="OwnerScrollViewer"> scroll viewer (VirtualizingPanelHost)</param>
        internal override void UpdateScroll(ScrollViewer OwnerScrollViewer)
        {
            // Realizes the containers for the rows of this group that the scroll viewer currently
            // shows, and discards the others. It does nothing when the panel lies entirely outside
            // the viewport, and swallows any exception.
            if (OwnerScrollViewer != null)
            {
                try
                {
                    // The viewport origin in this panel's coordinates. A negative Y means the
                    // panel starts below the viewport top.
                    Point Location = OwnerScrollViewer.TranslatePoint(new Point(), this);
                    Rect VisibleRect = new Rect(Location.X, Location.Y,
                        OwnerScrollViewer.ViewportWidth, OwnerScrollViewer.ViewportHeight);

                    // These checks exit when the viewport lies wholly to the right of, below, left
                    // of or above this panel.
                    if (Location.X > this.ActualWidth)
                        return;
                    if (Location.Y > this.ActualHeight)
                        return;
                    if (-Location.X > OwnerScrollViewer.ViewportWidth)
                        return;
                    if (-Location.Y > OwnerScrollViewer.ViewportHeight)
                        return;

                    int FirstIndex, LastIndex;

                    GetVisibleRange(VisibleRect, out FirstIndex, out LastIndex);

                    // Both indexes are negative only when the visible range ends above the first
                    // row.
                    if (FirstIndex < 0 && LastIndex < 0)
                        return;

                    // A viewport that starts above the panel gives a negative first index, which
                    // is clamped to 0.
                    if (FirstIndex < 0)
                        FirstIndex = 0;

                    GenerateItems(FirstIndex, LastIndex);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Gets the item indexes that are part of the visible rectangle.
        /// </summary>
        /// <param name="VisibleRect">The visible rectangle in list item space.</param>
        /// <param name="FirstIndex">The item index of the first (partially) visible item.</param>
        /// <param name="LastIndex">The item index of the last (partially) visible item.</param>
        private void GetVisibleRange(Rect VisibleRect, out int FirstIndex, out int LastIndex)
        {
            try
            {
                int col, row;
                GetColumnAndRowCount(out col, out row);

                // With ItemHeight 0 only index 0 is generated, which avoids dividing by zero.
                if (ItemHeight == 0)
                {
                    FirstIndex = 0;
                    LastIndex = 0;
                }
                else
                {
                    // The first index is the start of the row before the first visible one, and
                    // the last is the end of the row holding the bottom edge. Example: ItemHeight
                    // 100, 4 columns, Top 250 and Bottom 450 give (3 − 1) × 4 = 8 and 5 × 4 − 1 =
                    // 19. The last index can exceed the item count.
                    FirstIndex = ((int)Math.Ceiling(VisibleRect.Top / ItemHeight) - 1) * col;
                    LastIndex = ((int)Math.Ceiling(VisibleRect.Bottom / ItemHeight)) * col - 1;
                }
            }
            catch
            {
                FirstIndex = 0;
                LastIndex = 0;
            }
        }

        /// <summary>
        /// Generate the panel items 
        /// </summary>
        /// <param name="FirstIndex">First generate index</param>
        /// <param name="LastIndex">Last generate index</param>
        protected void GenerateItems(int FirstIndex, int LastIndex)
        {
            // Realizes containers for item indexes FirstIndex to LastIndex in order and inserts
            // each new one at the child slot that keeps children in item order. It then removes
            // the containers outside the range and requests a new arrange.
            if (ItemContainerGenerator != null)
            {
                try
                {
                    UIElementCollection VisualChildren = this.InternalChildren;
                    IItemContainerGenerator Generator = ItemContainerGenerator;

                    GeneratorPosition StartPos = Generator.GeneratorPositionFromIndex(FirstIndex);
                    // An offset of 0 means FirstIndex is already realized at child Index.
                    // Otherwise the first new container belongs just after the realized child at
                    // Index.
                    int ChildIndex = (StartPos.Offset == 0) ? StartPos.Index : StartPos.Index + 1;

                    // The start may be an already realized item; disposing the returned object
                    // ends the generation batch.
                    using (Generator.StartAt(StartPos, GeneratorDirection.Forward, true))
                    {
                        for (int i = FirstIndex; i <= LastIndex; i++)
                        {
                            bool NewlyRealized;

                            UIElement child = Generator.GenerateNext(out NewlyRealized) as UIElement;
                            // An already realized container is kept where it is, but ChildIndex
                            // still advances past it.
                            if (!NewlyRealized)
                            {
                            }
                            else
                            {
                                // Appended past the last child, otherwise inserted before the
                                // child that follows it in item order.
                                if (ChildIndex >= VisualChildren.Count)
                                {
                                    AddInternalChild(child);
                                }
                                else
                                {
                                    InsertInternalChild(ChildIndex, child);
                                }
                                // Preparing after insertion applies the owning control's container
                                // settings to the new child.
                                Generator.PrepareItemContainer(child);
                            }
                            ChildIndex++;
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Runs even when generation threw, so containers outside the range are still
                // removed before the arrange.
                CleanUp(FirstIndex, LastIndex);
                InvalidateArrange();
            }
        }

        /// <summary>
        /// Cleans up items that are not visible.
        /// </summary>
        /// <param name="FirstIndex">The first visible index.</param>
        /// <param name="LastIndex">The last visible index.</param>
        private void CleanUp(int FirstIndex, int LastIndex)
        {
            // Discards every realized container whose item index falls outside FirstIndex to
            // LastIndex, and swallows any exception.
            try
            {
                UIElementCollection VisualChildren = this.InternalChildren;
                IItemContainerGenerator Generator = ItemContainerGenerator;

                if (VisualChildren != null && Generator != null)
                {
                    // Walking backward keeps the positions of children not yet visited valid while
                    // earlier ones are removed.
                    for (int i = VisualChildren.Count - 1; i >= 0; i--)
                    {
                        GeneratorPosition GenPos = new GeneratorPosition(i, 0);
                        int Index = Generator.IndexFromGeneratorPosition(GenPos);
                        // Children with no item index are skipped.
                        if (Index < 0)
                            continue;

                        // The generator entry and the visual child are removed together, so the
                        // two stay in step.
                        if (Index < FirstIndex || Index > LastIndex)
                        {
                            Generator.Remove(GenPos, 1);
                            RemoveInternalChildRange(i, 1);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
    }

}
