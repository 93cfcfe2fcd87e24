/*
 * Lets message rows in a ListView be dragged. The advisor accepts ListViewItem sources and
 * packages each row's IMessageInfo under the "MessageInfo" format. FinishDrag does nothing after
 * the drop.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Data;
using CalleVex.Common;

namespace CalleVex.Widget.MessageViewer
{
    class ThumbnailDragSource : DragSourceAdvisorBase
    {
        public ThumbnailDragSource()
        {
            // The key under which GetDataObject stores the drag payload.
            SupportedFormat = "MessageInfo";
        }

        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
        }


        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            if (source is ListViewItem)
            {
                return true;
            }

            return dragElt is ContentControl;
        }


        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            // Returning null produces no drag data. That happens for elements that are not rows
            // and for rows whose DataContext is not an IMessageInfo.
            if (!(uiElement is ListViewItem))   
            {
                return null;
            }

           
            IMessageInfo messageInfo = (uiElement as ListViewItem).DataContext as IMessageInfo;

            if (messageInfo == null) return null;

            draggedData.Data = messageInfo;
            draggedData.FileType = DragFileType.MessageDataType;
            DataObject data = new DataObject();
            data.SetData(SupportedFormat, draggedData);

            return data;
        }


    }
}
