/*
 * Decides which mouse presses in the media widget may start a drag, and packages the dragged
 * selection for drop targets. CanDraggable rejects presses inside a rating panel, a text block
 * being edited or a scroll bar. IsDraggable then accepts grid group headers, grid rows, fixed cell
 * panels, media elements and two named list boxes. GetDataObject fills DraggedData.Data, wraps it
 * under SupportedFormat and sets combined media-type flags; for the album list it also marks the
 * list box's Tag, which FinishDrag clears when the drag ends. GetNotDropVisualFeedback builds the
 * translucent image shown where a drop is refused.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;
using DataRow = System.Data.DataRow;

namespace CalleVex.Widget
{
    public class DragSourceAdvisor : DragSourceAdvisorBase
    {
        /// <summary>
        /// Undoes the marker GetDataObject puts on the album list box; the type, name and tag
        /// checks leave every other source untouched.
        /// </summary>
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
            if (draggedElt.Element.GetType() == typeof (ListBox) &&
                ((ListBox) draggedElt.Element).Name == "ui_lstAlbumList" && ((ListBox) draggedElt.Element).Tag != null &&
                ((ListBox) draggedElt.Element).Tag.ToString() == PlayListProperty.DragSpecialSourceString)
            {
                ((ListBox) draggedElt.Element).Tag = null;
            }
        }

        public override bool CanDraggable(MouseButtonEventArgs e)
        {
            // Starts permissive; each check below can only turn it false, so any single match
            // vetoes the drag.
            bool bResult = true;

            // Presses inside the rating panel stay with the rating control instead of starting a
            // drag.
            UIElement parentRating = VisualTreeSearch.FindParentControlByName(e.OriginalSource, "ui_spnRating") as UIElement;
            if(parentRating!=null)
            {
                bResult = false;
            }

            EditableTextBlock etb =
                VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof (EditableTextBlock)) as
                EditableTextBlock;
            // Only a text block currently in edit mode vetoes, so text selection keeps working
            // while editing; a block not in edit mode can still be dragged.
            if (etb != null && etb.IsInEditMode == true)
            {
                bResult = false;
            }

            // Pressing anywhere on a scroll bar must scroll rather than drag.
            ScrollBar sb = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof (ScrollBar)) as ScrollBar;
            if (sb != null)
            {
                bResult = false;
            }
            return bResult;
        }

        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            // The first match returns true; source checks cover whole controls, while dragElt
            // checks cover the element actually pressed.
            if (source is GroupHeaderControl) return true;
            if (source is Xceed.Wpf.DataGrid.DataRow) return true;
            if ((dragElt is FixedCellPanel)) return true;
            if (dragElt is MediaUriElement) return true;

            if (source is ListBox)
            {
                // Only these two list boxes qualify by name; any other ListBox falls through to
                // false.
                if (((ListBox) source).Name == "ui_lbxQuickList") return true;
                if (((ListBox) source).Name == "ui_lstAlbumList") return true;
            }
            return false;
        }

        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            if (uiElement is DataGridControl)
            {
                // The data is the grid's SelectedItems, so a drag started on one row carries the
                // whole selection.
                draggedData.Data = ((DataGridControl) uiElement).SelectedItems;
            }
            else if (uiElement is Xceed.Wpf.DataGrid.DataRow)
            {
                // Walks up from the row to the grid that owns it to reach that selection.
                DataGridControl grid =
                    VisualTreeSearch.FindByParentType(uiElement, typeof (DataGridControl)) as DataGridControl;
                draggedData.Data = grid.SelectedItems;
            }
            else if (uiElement is MediaUriElement)
            {
                // The single source path goes into a one-item list so SetEMediaTypeAtList can
                // treat it like any list of file paths.
                ObservableCollection<String> dataSource = new ObservableCollection<string>();
                dataSource.Add(((MediaUriElement) uiElement).Source.OriginalString);
                draggedData.Data = dataSource;
            }
            else if (uiElement is GroupHeaderControl)
            {
                GroupHeaderControl ghc = uiElement as GroupHeaderControl;
                // A group header drags every item in its group.
                draggedData.Data = ((Xceed.Wpf.DataGrid.Group) ghc.Content).Items;
            }
            else if (uiElement is ListBox)
            {
                ListBox ListBox = uiElement as ListBox;
                if (ListBox.Name == "ui_lbxQuickList")
                {
                    // Quick-list items are DataRowView wrappers; only the underlying DataRow
                    // objects are handed on.
                    ObservableCollection<DataRow> dataSource = new ObservableCollection<DataRow>();

                    foreach (DataRowView drv in ListBox.SelectedItems)
                    {
                        dataSource.Add(drv.Row);
                    }
                    draggedData.Data = dataSource;
                }
                else if (ListBox.Name == "ui_lstAlbumList")
                {
                    ObservableCollection<DataRow> dataSource = new ObservableCollection<DataRow>();
                    // Marks the list box as the source of a special drag until FinishDrag resets
                    // it.
                    ListBox.Tag = PlayListProperty.DragSpecialSourceString;
                    foreach (PlayListProperty plp in ListBox.SelectedItems)
                    {
                        DataTable dt = plp.GetDataTable();
                        // Reassigned for each selected playlist, so the last playlist in the
                        // selection decides the format used when the data object is built.
                        SupportedFormat = plp.GetXceedDragManagerSupportedFormat();
                        // A playlist with no table adds no rows but still sets the format.
                        if (dt != null)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                dataSource.Add(dr);
                            }
                        }
                    }

                    draggedData.Data = dataSource;
                }
            }
            // If no branch matched, draggedData.Data keeps whatever it already held.
            DataObject dataObject = new DataObject();
            dataObject.SetData(SupportedFormat, draggedData);
            // Flags are computed from the final contents of Data, after packing.
            SetEMediaTypeAtList(draggedData);
            return dataObject;
        }

        private bool SetEMediaTypeAtList(DraggedData draggedData)
        {
            if (draggedData == null)
            {
                return false;
            }

            // Cleared first so flags from an earlier drag do not carry over into this one.
            draggedData.EMediaType = 0;

            var itemsSource = draggedData.Data as System.Collections.IList;

            if (itemsSource == null)
            {
                return false;
            }

            // Only the first item's type picks the branch; for two paths, one video and one audio,
            // the result is the OR of both type values. Lists of DataRow match neither branch and
            // keep 0.
            if (itemsSource.Count > 0 && itemsSource[0] is String)
            {
                foreach (string filePath in itemsSource)
                {
                    if (filePath == null)
                    {
                        continue;
                    }
                    draggedData.EMediaType |= (int)FileFormat.Instance.RetrieveFileMediaType(filePath);
                }
            }
            else if (itemsSource.Count > 0 && itemsSource[0] is DataRowView)
            {
                foreach (DataRowView drv in itemsSource)
                {
                    if (drv == null)
                    {
                        continue;
                    }
                    // Each row view's FilePath column names the file whose type is added.
                    draggedData.EMediaType |= (int)FileFormat.Instance.RetrieveFileMediaType(drv["FilePath"].ToString());
                }
            }
            
            // True means Data was a list, even an empty one whose flags stay 0.
            return true;
        }

        public override UIElement GetNotDropVisualFeedback(DraggedData draggedData)
        {
            String strItemsTypeName = GetItemTypeName(draggedData.Data);
            // The file type is set before the image is built, because the image is built from this
            // DraggedData.
            draggedData.FileType = DragFileType.NoFolderFile;
            FrameworkElement f = DragHelper.GetNotDropImage(draggedData, strItemsTypeName, Visibility.Visible);
            // Width and Height are read by reflection from the returned element's runtime type.
            Type t = f.GetType();
            // Painting the element through a VisualBrush at half opacity gives a ghost image;
            // turning off hit testing keeps the rectangle from catching mouse input under the
            // cursor.
            var visualFeedback = new Rectangle
            {
                Width = (double) t.GetProperty("Width").GetValue(f, null),
                Height = (double) t.GetProperty("Height").GetValue(f, null),
                Fill = new VisualBrush(f),
                Opacity = 0.5,
                IsHitTestVisible = false
            };

            return visualFeedback;
        }

        private static String GetItemTypeName(Object draggedData)
        {
            // The same label is returned whatever data is passed.
            return "Video";
        }
    }
}
