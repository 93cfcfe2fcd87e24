/*
 * Decides when an item in a download list may be dragged and packages it for the drop.
 * CanDraggable and IsDraggable gate the start of a drag by checking where the mouse press landed
 * and what the list has selected, and IsDragArea decides when the pointer has moved enough.
 * GetDataObject maps the dragged container back to its DownloadStatusItem, stores it on the shared
 * DraggedData and wraps that under SupportedFormat. Dimmed items are refused both in IsDraggable
 * and in GetDataObject. DownloadedDragDropItem is a plain holder of string fields for a downloaded
 * product.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Models;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class DownloadedDragDropItem
    {
        public string ImgUrl { get; set; }
        public string DownloadLink { get; set; }
        public string InstallLink { get; set; }
        public string ProductName { get; set; }
        public string Category { get; set; }
        public string SellerID { get; set; }
        public string FileSize { get; set; }
        public string SellingPrice { get; set; }
        public string NormalPrice { get; set; }
        public string ProductID { get; set; }
        public string DownloadComplete { get; set; }
        public string Expired { get; set; }

        public DownloadedDragDropItem() {}
    }

    public class DownloadedItemDragSourceAdvisor : DragSourceAdvisorBase
    {
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {}

        /// <summary>
        /// Both visual-tree lookups from the clicked element must succeed, one for a
        /// MultiDragListView and one for an AStoreDragableControl. If either yields null, the press
        /// cannot start a drag.
        /// </summary>
        public override bool CanDraggable(MouseButtonEventArgs e)
        {
            MultiDragListView p1 = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(MultiDragListView)) as MultiDragListView;
            if (p1 == null)
                return false;

            AStoreDragableControl _dragableControl = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(AStoreDragableControl)) as AStoreDragableControl;
            if (_dragableControl == null)
                return false;

            return true;
        }

        /// <summary>
        /// Refuses a selection of more than one item, and refuses a single selection whose
        /// DownloadStatusItem is dimmed. With nothing selected, the drag is allowed.
        /// </summary>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            ListView p1 = VisualTreeSearch.FindByParentType(source, typeof(ListView)) as ListView;

            if (p1.SelectedItems.Count > 1)
                return false;

            if (p1.SelectedItem != null && ((DownloadStatusItem)p1.SelectedItem).IsDimmed)
                return false;

            return true;
        }

        /// <summary>
        /// Any nonzero movement on either axis counts. From (10,10) to (10,10.5) the Y difference
        /// is 0.5, so this returns true, and only the exact start point returns false.
        /// </summary>
        public override bool IsDragArea(Point dragStartPoint, Point currentMousePoint)
        {
            bool p1 = Math.Abs(currentMousePoint.X - dragStartPoint.X) > 0;
            bool p2 = Math.Abs(currentMousePoint.Y - dragStartPoint.Y) > 0;

            return (p1 || p2);
        }

        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            DownloadStatusItem _item = null;
            
            // ListViewItem derives from ListBoxItem, so this test has to come before the
            // ListBoxItem one for list view containers to reach the ListView branch.
            if (uiElement is ListViewItem)
            {
                ListView p1 = VisualTreeSearch.FindByParentType(uiElement, typeof(ListView)) as ListView;
                if (p1 != null)
                    _item = p1.ItemContainerGenerator.ItemFromContainer(uiElement) as DownloadStatusItem;
            }
            else if (uiElement is ListBoxItem)
            {
                ListBox p2 = VisualTreeSearch.FindByParentType(uiElement, typeof(ListBox)) as ListBox;
                if (p2 != null)
                    _item = p2.ItemContainerGenerator.ItemFromContainer(uiElement) as DownloadStatusItem;
            }
            else return null;

            // A container whose item is not a DownloadStatusItem, or is dimmed, produces no
            // DataObject, and draggedData is left unchanged.
            if (_item == null || _item.IsDimmed)
                return null;

            draggedData.Data = _item;

            DataObject _dataObject = new DataObject();
            _dataObject.SetData(SupportedFormat, draggedData);
            return _dataObject;
        }
    }
}
