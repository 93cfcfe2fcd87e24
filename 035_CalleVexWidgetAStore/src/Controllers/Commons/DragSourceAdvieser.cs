/*
 * Decides when a product row in a list may be dragged, and packs the dragged product into a
 * drag-and-drop data object. CanDraggable checks the clicked element, IsDragArea compares the
 * start and current mouse positions, and GetDataObject finds the bound Product from the row's
 * container. FinishDrag does nothing. The subclass only raises the movement threshold.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Models;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class ProductItemDragSourceAdvisor : DragSourceAdvisorBase
    {
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {

        }

        /// <summary>
        /// Allows a drag only when the clicked element lies inside a ListViewItem or ListBoxItem
        /// and also inside an AStoreDragableControl. If either lookup fails, it returns false.
        /// </summary>
        public override bool CanDraggable(MouseButtonEventArgs e)
        {
            ListViewItem lviSource = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListViewItem)) as ListViewItem;
            ListBoxItem lbiSource = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListBoxItem)) as ListBoxItem;

            if (lbiSource == null && lviSource == null)
            {
                return false;
            }

            AStoreDragableControl control = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(AStoreDragableControl)) as AStoreDragableControl;
            if (control == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Invoked when a dragable source is attempting to be dragged.
        /// </summary>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            return true;
        }

        /// <summary>
        /// Invoked when mouse moved when it is activating drag.
        /// </summary>
        public override bool IsDragArea(Point dragStartPoint, Point currentMousePoint)
        {
            // Any move of more than zero on either axis counts, so going from (10,10) to (10,11)
            // returns true.
            bool horizontal = Math.Abs(currentMousePoint.X - dragStartPoint.X) > 0;
            bool vertical = Math.Abs(currentMousePoint.Y - dragStartPoint.Y) > 0;

            return horizontal || vertical;
        }

        /// <summary>
        /// Gets a data object that holds a start data to drag & drop it to another place.
        /// </summary>
        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            Product draggedProduct = null;
            // ListViewItem derives from ListBoxItem in WPF, so it is tested first, which makes a
            // list view row look up its owning ListView.
            if (uiElement is ListViewItem)
            {
                var listView = VisualTreeSearch.FindByParentType(uiElement, typeof(ListView)) as ListView;
                if (listView != null)
                {
                    // ItemFromContainer maps the row back to its bound item. The as cast leaves
                    // draggedProduct null when that item is not a Product.
                    draggedProduct = listView.ItemContainerGenerator.ItemFromContainer(uiElement) as Product;
                }
            }
            else if (uiElement is ListBoxItem)
            {
                var listBox = VisualTreeSearch.FindByParentType(uiElement, typeof(ListBox)) as ListBox;
                if (listBox != null)
                {
                    draggedProduct = listBox.ItemContainerGenerator.ItemFromContainer(uiElement) as Product;
                }
            }
            else
            {
                // Returns null for any element that is not a list row, so no data object is made.
                return null;
            }

            // When no Product was found, draggedData.Data keeps its earlier value, and the data
            // object is still built.
            if (draggedProduct != null)
            {
                draggedData.Data = draggedProduct;
            }

            DataObject dataObject = new DataObject();
            // The payload is stored under the base class's SupportedFormat, so a drop target
            // reading that format gets the DraggedData wrapper rather than the Product itself.
            dataObject.SetData(SupportedFormat, draggedData);

            return dataObject;
        }
    }

    public class ProductViewItemDragSourceAdvisor : ProductItemDragSourceAdvisor
    {
        /// <summary>
        /// Invoked when mouse moved when it is activating drag.
        /// </summary>
        public override bool IsDragArea(Point dragStartPoint, Point currentMousePoint)
        {
            // Needs more than one unit of movement on an axis: (10,10) to (11,10) returns false,
            // while (10,10) to (12,10) returns true.
            bool horizontal = Math.Abs(currentMousePoint.X - dragStartPoint.X) > 1;
            bool vertical = Math.Abs(currentMousePoint.Y - dragStartPoint.Y) > 1;

            return horizontal || vertical;
        }
    }
}
