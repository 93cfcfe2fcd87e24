/*
 * Supplies drag data when an Image inside an AllWidgetItem is dragged. It walks up the visual tree
 * from the image to the enclosing AllWidgetItem and packs that item's widget icon view model into
 * a DataObject under the "WidgetIconVM" format. The override taking DraggedData stores the view
 * model on the DraggedData and wraps the whole DraggedData, while the one-argument overload wraps
 * the view model directly. IsDraggable uses the same parent search, so a drag starts only from an
 * Image that has an AllWidgetItem ancestor.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    internal class AllWidgetItemDragSourceAdvisor : DragSourceAdvisorBase
    {
        #region Constructors

        public AllWidgetItemDragSourceAdvisor()
        {
            SupportedFormat = "WidgetIconVM";
        }
        #endregion


        #region IDragSourceAdvisor Members

        public override System.Windows.DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            Image img = draggedData.Element as Image;
            AllWidgetItem allWidgetItem = VisualTreeSearch.FindParentControlOfType(img, typeof(AllWidgetItem)) as AllWidgetItem;

            if (null == allWidgetItem)
            {
                // When no AllWidgetItem encloses the element, an empty DataObject is returned that
                // carries no data in SupportedFormat.
                return new DataObject();
            }

            draggedData.Data = allWidgetItem.GetWidgetIconCtrlVM();

            var obj = new DataObject();
            // The DraggedData wrapper is stored, not just the view model, so a drop target reading
            // SupportedFormat gets the wrapper and finds the view model in its Data.
            obj.SetData(SupportedFormat, draggedData);
            return obj;
        }

        public System.Windows.DataObject GetDataObject(UIElement draggedElt)
        {
            Image img = draggedElt as Image;
            AllWidgetItem allWidgetItem = VisualTreeSearch.FindParentControlOfType(img, typeof(AllWidgetItem)) as AllWidgetItem;

            if (null == allWidgetItem)
            {
                return new DataObject();
            }

            var obj = new DataObject();
            // Unlike the override, this overload stores the view model itself; the literal matches
            // the SupportedFormat set in the constructor.
            obj.SetData("WidgetIconVM", allWidgetItem.GetWidgetIconCtrlVM());
            return obj;
        }

        public bool IsDraggable(UIElement dragElt)
        {
            if (dragElt is Image)
            {
                AllWidgetItem allWidgetItem = VisualTreeSearch.FindParentControlOfType(dragElt, typeof(AllWidgetItem)) as AllWidgetItem;

                if (null != allWidgetItem)
                {
                    return true;
                }
            }

            return false;
        }

        public override void FinishDrag(DraggedData draggedElt, System.Windows.DragDropEffects finalEffects)
        {

        }

        /// <summary>
        /// The source element is ignored; only the dragged element decides.
        /// </summary>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            return IsDraggable(dragElt);
        }
        #endregion
    }

}
