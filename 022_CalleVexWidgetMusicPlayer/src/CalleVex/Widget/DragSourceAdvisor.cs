/*
 * Decides which elements of the music widget may start a drag and packages the dragged items for
 * the drag manager. CanDraggable screens the mouse press, IsDraggable checks the source element,
 * and GetDataObject collects the selected items into draggedData.Data, wraps them under
 * SupportedFormat and ORs together the media types of the rows. For the album list, GetDataObject
 * puts a marker string in the ListBox's Tag and FinishDrag clears it when the drag ends, so the
 * two work as a pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Xceed.Wpf.DataGrid;
using CalleVex.Common.Data;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget
{
    public class DragSourceAdvisor : DragSourceAdvisorBase  
    {
        /// <summary>
        /// Only an element whose runtime type is exactly ListBox matches, so a subclass of ListBox
        /// is skipped. The Tag is cleared only while it still holds the marker written by
        /// GetDataObject, so any other Tag value is left alone.
        /// </summary>
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
            if (draggedElt.Element.GetType() == typeof(ListBox))
            {
                if (((ListBox)draggedElt.Element).Name == "ui_lstAlbumList" && ((ListBox)draggedElt.Element).Tag != null && ((ListBox)draggedElt.Element).Tag.ToString() == PlayListProperty.DragSpecialSourceString)
                {
                    ((ListBox)draggedElt.Element).Tag = null;
                }
            }
        }

        public override bool CanDraggable(MouseButtonEventArgs e)
        {
            // Starts as allowed and is cleared by any of the three checks below; all of them run,
            // so their order does not change the result.
            bool canDraggable = true;
            // Without this check, a press anywhere inside the element named ui_spnRating would
            // start a drag instead of changing the rating.
            UIElement found = VisualTreeSearch.FindParentControlByName(e.OriginalSource, "ui_spnRating") as UIElement;
            if (found != null)
                canDraggable = false;
            EditableTextBlock edt = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(EditableTextBlock)) as EditableTextBlock;
            // An EditableTextBlock can still be dragged when it is not in edit mode; only while
            // editing is the press kept for the text.
            if (edt != null && edt.IsInEditMode)
                canDraggable = false;
            //Rating과 TextBox 선택시 Drag 방지
            ScrollBar sb = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ScrollBar)) as ScrollBar;
            // A press on any part of a ScrollBar must scroll the list, so it is refused as a drag
            // start.
            if (sb != null)
                canDraggable = false;

            return canDraggable;
        }

        /// <summary>
        /// The checks are independent and the first match returns true. A FixedCellPanel drag
        /// element is accepted whatever the source is, and a ListBox is accepted only by its name,
        /// so renaming ui_lbxQuickList or ui_lstAlbumList in markup stops dragging from it.
        /// </summary>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            if (source is GroupHeaderControl)
                return true;

            if (source is Xceed.Wpf.DataGrid.DataRow)
                return true;

            if (dragElt is Xceed.Wpf.DataGrid.FixedCellPanel)
                return true;

            if (source is System.Windows.Controls.ListBox)
            {
                if ((source as System.Windows.Controls.ListBox).Name == "ui_lbxQuickList")
                    return true;

                if ((source as System.Windows.Controls.ListBox).Name == "ui_lstAlbumList")
                    return true;
            }

            return false;
        }

        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            // Each branch fills draggedData.Data; if no branch matches, Data keeps its earlier
            // value and the DataObject is still built.
            if (uiElement is DataGridControl)
            {
                draggedData.Data = ((DataGridControl)uiElement).SelectedItems;                
            }
            else if (uiElement is Xceed.Wpf.DataGrid.DataRow)
            {
                // A row carries no selection of its own, so the enclosing grid is found up the
                // visual tree and all of its selected items are dragged, not only the pressed row.
                DataGridControl dataGrid = (DataGridControl)VisualTreeSearch.FindByParentType(uiElement, typeof(DataGridControl));
                draggedData.Data = dataGrid.SelectedItems;
            }
            else if (uiElement is GroupHeaderControl)
            {
                GroupHeaderControl group = uiElement as GroupHeaderControl;
                // Dragging a group header drags every item in that group.
                draggedData.Data = ((Group)group.Content).Items;
            }
            else if (uiElement is System.Windows.Controls.ListBox)
            {
                System.Windows.Controls.ListBox lbx = uiElement as System.Windows.Controls.ListBox;

                if (lbx.Name == "ui_lbxQuickList")
                {
                    // Quick list items are DataRowViews; their underlying DataRows are collected
                    // so the data has the same form as in the album-list branch.
                    ObservableCollection<System.Data.DataRow> lists = new ObservableCollection<System.Data.DataRow>();

                    foreach (DataRowView list in lbx.SelectedItems)
                        lists.Add(list.Row);

                    draggedData.Data = lists;
                }
                else if (lbx.Name == "ui_lstAlbumList")
                {
                    ObservableCollection<System.Data.DataRow> lists = new ObservableCollection<System.Data.DataRow>();
                    // Marks this list as the source of an album drag; FinishDrag removes the
                    // marker.
                    lbx.Tag = PlayListProperty.DragSpecialSourceString;

                    // Each selected playlist adds all rows of its own table, so three playlists of
                    // 10 tracks give 30 rows, and a playlist whose table is null adds nothing.
                    // SupportedFormat is reassigned for each playlist, so the format of the last
                    // selected one is used below.
                    foreach (PlayListProperty list in lbx.SelectedItems)
                    {
                        DataTable dataTable = list.GetDataTable();
                        SupportedFormat = list.GetXceedDragManagerSupportedFormat();

                        if (dataTable != null)
                        {
                            foreach (System.Data.DataRow dr in dataTable.Rows)
                                lists.Add(dr);
                        }
                    }
                    draggedData.Data = lists;
                }
            }

            // draggedData is stored under whatever SupportedFormat holds at this point.
            DataObject dragData = new DataObject();
            dragData.SetData(SupportedFormat, draggedData);
            SetEMediaTypeAtXceed(draggedData);

            return dragData;
        }

        /// <summary>
        /// Xceed에 EMaetype 설정.
        /// </summary>
        private bool SetEMediaTypeAtXceed(DraggedData draggedData)
        {
            if (null == draggedData)
            {
                return false;
            }

            // EMediaType is reset before anything else, so a null or non-list Data leaves it at 0.
            // Each row's media type is ORed in, so rows of two different media types set both
            // flags.
            draggedData.EMediaType = 0;

            var ccDraggedItems = (draggedData.Data as IList);
            if (null == ccDraggedItems)
            {
                return false;
            }

            // Every list item is cast to DataRow and its "FilePath" column is read; null entries
            // are skipped.
            foreach (System.Data.DataRow drEachDraggedItem in ccDraggedItems)
            {
                if (null != drEachDraggedItem)
                {
                    draggedData.EMediaType |= (int)FileFormat.Instance.RetrieveFileMediaType(drEachDraggedItem["FilePath"] as string);
                }
            }
            return true;
        }

        public override UIElement GetNotDropVisualFeedback(DraggedData draggedData)
        {
            // GetItemTypeName always returns "Music", whatever is being dragged.
            string itemTypeName = GetItemTypeName(draggedData.Data);
            FrameworkElement notDropImage = DragHelper.GetNotDropImage(draggedData, itemTypeName, Visibility.Visible);
            Type type = notDropImage.GetType();
            
            // The rectangle copies the image's Width and Height, read by reflection and cast to
            // double, and paints the image through a VisualBrush at half opacity; IsHitTestVisible
            // false keeps the feedback from catching the mouse during the drag.
            return new Rectangle()
            {
                Width = (double)type.GetProperty("Width").GetValue(notDropImage, null),
                Height = (double)type.GetProperty("Height").GetValue(notDropImage, null),
                Fill = new VisualBrush(notDropImage),
                Opacity = 0.5,
                IsHitTestVisible = false
            };
        }

        private static string GetItemTypeName(object draggedData)
        {
            return "Music";
        }
    }
}
