/*
 * Handles drag start for an Xceed data grid and several list boxes identified by name. It decides
 * whether a mouse press may start a drag, collects the selected media rows into a DraggedData, and
 * wraps that in a DataObject keyed by SupportedFormat. CanDraggable and IsDraggable gate the
 * start. GetDataObject gathers the rows and then derives their combined media type. FinishDrag
 * removes the Tag marker that GetDataObject puts on the album list. The IsWorkingScan and
 * IsMusicUpdateRunning flags are set from outside and block every drag while they are true.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.ContentsManager;
using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.UI.Controls;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;
using DataRow = System.Data.DataRow;
using Timer = System.Timers.Timer;

namespace CalleVex.UI.Common
{
    public class XceedGridDragSourceAdvisor : DragSourceAdvisorBase
    {
        /// <summary>
        /// 음악 DB 동기화 작업 상태를 받음
        /// </summary>
        public bool IsWorkingScan { get; set; }

        public bool IsWorkingDelete { get; set; }
        public bool IsMusicUpdateRunning { get; set; }

        /// <summary>
        /// Runs when the drag ends, whatever finalEffects holds. Its only job is to clear the Tag
        /// marker placed on ui_lstAlbumList by GetDataObject, so the marker exists only for the
        /// lifetime of one drag. The exact type comparison means a ListBox subclass with that name
        /// is left untouched.
        /// </summary>
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
            if (draggedElt.Element.GetType() == typeof(ListBox) && ((ListBox)draggedElt.Element).Name == "ui_lstAlbumList" && ((ListBox)draggedElt.Element).Tag != null
                && ((ListBox)draggedElt.Element).Tag.ToString() == PlayListProperty.DragSpecialSourceString)
            {
                ((ListBox)draggedElt.Element).Tag = null;
            }
        }

        /// <summary>
        /// Each check can only veto, never allow. The searches climb parents from the pressed
        /// element, so a press anywhere inside the rating control, inside an EditableTextBlock that
        /// is in edit mode, or on a ScrollBar blocks the drag. An EditableTextBlock that is not
        /// being edited does not block it.
        /// </summary>
        public override bool CanDraggable(MouseButtonEventArgs e)
        {
            if (IsWorkingScan || IsMusicUpdateRunning)
                return false;

            bool result = true;
            UIElement spnRating = VisualTreeSearch.FindParentControlByName(e.OriginalSource, "ui_spnRating") as UIElement;
            if (spnRating != null)
            {
                result = false;
            }

            EditableTextBlock edtTxtBlock = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(EditableTextBlock)) as EditableTextBlock;
            if (edtTxtBlock != null)
            {
                if (edtTxtBlock.IsInEditMode)
                {
                    result = false;
                }
            }
            var scrollbar = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ScrollBar)) as ScrollBar;
            if (scrollbar != null)
            {
                result = false; //[Ref] 10-10-27 1682. [Offline Player] 스크롤바로 인해 리스트 순서가 바뀌는 오류
            }

            // The && short-circuits, so the base check runs only when none of the local vetoes
            // fired.
            return result && base.CanDraggable(e);
        }
        
        /// <summary>
        /// The tests run in order and the first match decides. Most test source, but the
        /// FixedCellPanel test looks at dragElt, so a press on that panel is draggable whatever the
        /// source is. A ListBox whose name is not one of the six listed falls through to false.
        /// </summary>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            if (source is GroupHeaderControl)
            {
                ////[Ref] 10-12-15 2020. [Offline Player] 노래 뷰 그룹핑 기능 추가
                return true;
            }
            else if (source is Xceed.Wpf.DataGrid.DataRow) //일반목록:리스트뷰
            {
                return true;
            }
            else if (dragElt is FixedCellPanel)
            {
                //[Ref] 10-10-17 1612. [Offline Player] 타이틀의 순서 변경 가능
                return true;
            }
            else if (source is ListBox)
            {
                //쿼리문 리스트 : 리스트박스
                if ((source as ListBox).Name == "ui_lbxQuickList")
                {
                    return true;
                }
                //앨범뷰 리스트 : 리스트박스
                if ((source as ListBox).Name == "ui_lstAlbumList")
                {
                    return true;
                }
                //일반목록 리스트 : 리스트박스
                if ((source as ListBox).Name == "ui_lsvMusicList")
                {
                    return true;
                }
                //커버플로우형 : 리스트박스
                if ((source as ListBox).Name == "ui_lbxCoverWrapView")
                {
                    return true;
                }
                //수평형 : 리스트박스
                if ((source as ListBox).Name == "ui_lbxCoverHorizontalView")
                {
                    return true;
                }
				//앨범뷰 리스트 : 리스트박스
                else if ((source as ListBox).Name == "ui_lbxAlbumListBar")
                {
                    return true;
                }
            }
            else if(source is MultiDragListBoxItem &&
                    VisualTreeSearch.FindParentControlByName(source, "ui_lbxCoverWrapView") != null)
            {
                //커버플로우형
                MultiDragListBoxItem item = source as MultiDragListBoxItem;
                // A press on the Image of a selected cover is always allowed. Otherwise the item's
                // own IsDragable decides, so an unselected item with IsDragable false cannot be
                // dragged even from its cover image.
                if (dragElt is Image && item.IsSelected) //[Ref] 10-10-25 1656. [Offline Player] 커버플로우 드래그앤드롭이 가능하지 않음
                {
                    //선택된 경우 클릭된 앨범 커버에 대하여 드래그 가능
                    return true;
                }
                else return item.IsDragable;
            }
            else if (source is MultiDragListViewItem &&
                    VisualTreeSearch.FindParentControlByName(source, "ui_lsvMusicList") != null)
            {
                //일반뷰
                MultiDragListViewItem item = source as MultiDragListViewItem;

                //[Ref] 2012-07-03 VerA3. 일반뷰 드래그문제 수정
                //타이틀 라벨 드래그가능하도록 추가
                if (VisualTreeSearch.FindParentControlByName(dragElt, "ui_grdTitle") != null)
                {
                    return true;
                }
                else return item.IsDragable;
            }
            // Anything else is refused, including MultiDragListBoxItem or MultiDragListViewItem
            // elements that sit outside the two named parent views.
            return false;
        }

        /// <summary>
        /// Fills draggedData.Data from the current selection of the pressed control, and returns
        /// null when that selection is empty so no drag starts. Grid sources pass on the grid's
        /// SelectedItems as they are. List sources are flattened into a new
        /// ObservableCollection&lt;DataRow&gt; in selection order. The method then stores
        /// draggedData under SupportedFormat and sets its media type.
        /// </summary>
        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            if (uiElement is DataGridControl)
            {
                if (((DataGridControl)uiElement).SelectedItems.Count == 0) { return null; }
                draggedData.Data = ((DataGridControl)uiElement).SelectedItems;
            }
            else if (uiElement is Xceed.Wpf.DataGrid.DataRow)
            {
                // A single row or a group header still drags the whole selection of its parent
                // DataGridControl, not only the pressed row or group.
                var grid = (DataGridControl)VisualTreeSearch.FindByParentType(uiElement, typeof(DataGridControl));
                if (grid.SelectedItems.Count == 0) { return null; }
                draggedData.Data = grid.SelectedItems;
            }
            else if (uiElement is GroupHeaderControl) //[Ref] 10-12-17 Group =>Playlist추가되도록 수정
            {
                var grid = (DataGridControl)VisualTreeSearch.FindByParentType(uiElement, typeof(DataGridControl));
                if (grid.SelectedItems.Count == 0) { return null; }
                draggedData.Data = grid.SelectedItems;
            }
            else
            {
                if (uiElement is ListBox)
                {
                    //쿼리문 리스트 : 리스트박스
                    var uic = uiElement as ListBox;
                    // The empty-selection check covers every ListBox before its name is compared,
                    // so even an unlisted name returns null when nothing is selected.
                    if (uic.SelectedItems.Count == 0) { return null; }
                    if (uic.Name == "ui_lbxQuickList")
                    {
                        var newData = new ObservableCollection<DataRow>();
                        // Items in this list are DataRowView. Unwrapping Row gives the same
                        // DataRow elements that the other branches produce.
                        foreach (DataRowView item in uic.SelectedItems)
                        {
                            newData.Add(item.Row);
                        }

                        draggedData.Data = newData;
                    }
                    //앨범뷰 리스트 : 리스트박스
                    else if (uic.Name == "ui_lstAlbumList")
                    {
                        var newData = new ObservableCollection<DataRow>();
                        //[Ref] 11-02-14 3036 적응형 모니터링 기준 강화 현재플레이리스트에 앨범뷰 에서 드래그앤드롭으로 뺏다 넣어도 같은 순서를 유지하지 않음
                        uic.Tag = PlayListProperty.DragSpecialSourceString;
                        foreach (PlayListProperty obj in uic.SelectedItems)
                        {
                            var dt = obj.GetDataTable();
                            //[Ref] 10-07-12 1198 REF. 앨범탭으로 변경시 앨범싱크가 틀어짐. 현재플레이리스트가 변경되지 않음
                            SupportedFormat =
                                obj.GetXceedDragManagerSupportedFormat();
                            // A playlist without a table adds no rows, but its format still
                            // replaced SupportedFormat above.
                            if (dt != null)
                            {
                                foreach (DataRow item in dt.Rows)
                                {
                                    newData.Add(item);
                                }
                            }
                        }
                        draggedData.Data = newData;
                    }
                    //일반목록 리스트 : 리스트박스
                    else if (uic.Name == "ui_lsvMusicList")
                    {
                        var newData = new ObservableCollection<DataRow>();
                        foreach (DataRowView item in uic.SelectedItems)
                        {
                            newData.Add((item).Row);
                        }

                        draggedData.Data = newData;
                    }
                    //커버플로우형 : 리스트박스
                    else if (uic.Name == "ui_lbxCoverWrapView")
                    {
                        var newData = new ObservableCollection<DataRow>();
                        // Each selected cover holds several rows, which are appended in
                        // ContainedRows order after those of earlier covers. For example, covers A
                        // with 2 rows and B with 3 rows give A1, A2, B1, B2, B3.
                        foreach (IMediaDataRowContainer item in uic.SelectedItems)
                        {
                            //[Ref] 10-10-14 1592. [Offline Player] 타이틀 순서 무시됨
                            DataRow[] dataRows = item.ContainedRows;
                            foreach (DataRow dataRow in dataRows)
                            {
                                newData.Add((dataRow));
                            }
                        }

                        draggedData.Data = newData;
                    }
                    //수평형 : 리스트박스
                    else if (uic.Name == "ui_lbxCoverHorizontalView")
                    {
                        var newData = new ObservableCollection<DataRow>();
                        foreach (IMediaDataRowContainer item in uic.SelectedItems)
                        {
                            //[Ref] 10-10-14 1592. [Offline Player] 타이틀 순서 무시됨
                            DataRow[] dataRows = item.ContainedRows;
                            foreach (DataRow dataRow in dataRows)
                            {
                                newData.Add((dataRow));
                            }
                        }

                        draggedData.Data = newData;
                    }
                    //앨범뷰 리스트 : 리스트박스
                    else if (uic.Name == "ui_lbxAlbumListBar")
                    {
                        var newData = new ObservableCollection<DataRow>();
                        foreach (IMediaDataRowContainer item in uic.SelectedItems)
                        {
                            //[Ref] 10-10-14 1592. [Offline Player] 타이틀 순서 무시됨
                            DataRow[] dataRows = item.ContainedRows;
                            foreach (DataRow dataRow in dataRows)
                            {
                                newData.Add((dataRow));
                            }
                        }

                        draggedData.Data = newData;
                    }
                }
                else if (uiElement is MultiDragListBoxItem)
                {
                    //커버플로우
                    MultiDragListBox mdlb = null;
                    MultiDragListBoxItem item = uiElement as MultiDragListBoxItem;
                    // The selection comes from the item's parent MultiDragListBox, so every
                    // selected cover is dragged, not only the pressed one.
                    mdlb = VisualTreeSearch.FindByParentType(item, typeof(MultiDragListBox)) as MultiDragListBox;

                    // For any other parent name, Data keeps whatever it held before, and a
                    // DataObject is still built below.
                    if (mdlb.Name == "ui_lbxCoverWrapView")
                    {
                        var newData = new ObservableCollection<DataRow>();
                        foreach (IMediaDataRowContainer se_item in mdlb.SelectedItems)
                        {
                            //[Ref] 10-10-14 1592. [Offline Player] 타이틀 순서 무시됨
                            DataRow[] dataRows = se_item.ContainedRows;
                            foreach (DataRow dataRow in dataRows)
                            {
                                newData.Add((dataRow));
                            }
                        }

                        draggedData.Data = newData;
                    }
                }
                else if (uiElement is MultiDragListViewItem)
                {
                    //일반뷰
                    MultiDragListView mdlv = null;
                    MultiDragListViewItem item = uiElement as MultiDragListViewItem;
                    // As with covers, the parent MultiDragListView supplies the selection, so all
                    // selected rows travel, not only the pressed row.
                    mdlv = VisualTreeSearch.FindByParentType(item, typeof(MultiDragListView)) as MultiDragListView;

                    if (mdlv.Name == "ui_lsvMusicList")
                    {
                        var newData = new ObservableCollection<DataRow>();
                        foreach (DataRowView se_item in mdlv.SelectedItems)
                        {
                            newData.Add((se_item).Row);
                        }

                        draggedData.Data = newData;
                    }
                }
            }

            // The whole DraggedData goes in, not just the rows. The drop side reads it back with
            // GetData using the same format string.
            var sourceData = new DataObject();
            sourceData.SetData(SupportedFormat, draggedData);
            // The media type is computed from the Data gathered above, and the boolean result is
            // ignored.
            SetEMediaTypeAtXceed(draggedData);
            return sourceData;
        }

        /// <summary>
        /// Starts from no media type and ORs in each row's file media type, so the result is the
        /// combined media type of the dragged rows. Returns false when there is no data or it is not
        /// an IList, leaving the type as EMediaType.All.
        /// </summary>
        private bool SetEMediaTypeAtXceed(DraggedData draggedData)
        {
            if (draggedData == null)
            {
                OBRARENLogger.Log("[XceedGridDragSourceAdvisor] SetEMediaTypeAtXceed : if (draggedData == null)");
                return false;
            }

            // This is set before the list test so that data which is not an IList reports All.
            draggedData.EMediaType = (int)EMediaType.All;

            var draggedList = draggedData.Data as System.Collections.IList; //[Ref] : Xceed 에서는 ObservableCollection으로 Drag된다.
            if (draggedList == null)
            {
                OBRARENLogger.Log("[XceedGridDragSourceAdvisor] SetEMediaTypeAtXceed : if (draggedList == null)");
                return false;
            }

            // The value is reset to 0 so the loop can accumulate by OR, which means an empty list
            // ends at 0 rather than All.
            draggedData.EMediaType = 0;

            // The foreach casts each element to DataRow and reads its FilePath column. A value
            // that is not a string is passed on as null.
            foreach (DataRow item in draggedList)
            {
                if (item == null)
                {
                    OBRARENLogger.Log("[XceedGridDragSourceAdvisor] SetEMediaTypeAtXceed : if (item == null)");
                    continue;
                }
                // Rows of one media type leave just that flag, while two rows of different types
                // end with both flags set.
                draggedData.EMediaType = draggedData.EMediaType | (int)FileFormat.Instance.RetrieveFileMediaType(item["FilePath"] as string);
            }
            return true;
        }

        /// <summary>
        /// Builds the image shown where a drop is refused. DragHelper creates the element using the
        /// first row's table name, and this method paints that element through a VisualBrush onto a
        /// half-transparent rectangle of the same size.
        /// </summary>
        public override UIElement GetNotDropVisualFeedback(DraggedData draggedData)
        {
            var source = GetItemTypeName(draggedData.Data);
            FrameworkElement feedback = DragHelper.GetNotDropImage(draggedData, source, Visibility.Visible);

            // Width and Height are read by reflection on the element's runtime type and cast to
            // double.
            Type tp = feedback.GetType();
            // IsHitTestVisible is false so the proxy stays out of hit testing and never becomes
            // the element under the pointer during the drag.
            Rectangle rtProxyImage = new Rectangle
            {
                Width = (double)tp.GetProperty("Width").GetValue(feedback, null),
                Height = (double)tp.GetProperty("Height").GetValue(feedback, null),
                Fill = new VisualBrush(feedback),
                Opacity = 0.50,
                IsHitTestVisible = false,
            };
            return rtProxyImage;
        }

        /// <summary>
        /// Returns the DataTable name of the first item. It is empty for an empty list or when the
        /// first item is not a DataRow, such as a DataRowView. When the data is not an IList, item
        /// becomes null and the result is also empty.
        /// </summary>
        private static string GetItemTypeName(object draggedData)
        {
            var source = draggedData as System.Collections.IList;
            if (source != null && source.Count == 0)
            {
                return string.Empty;
            }
            var item = source == null ? source : source[0];
            var source2 = item as DataRow;
            if (source2 == null)
            {
                return string.Empty;
            }
            return source2.Table.TableName;
        }
    }
}
