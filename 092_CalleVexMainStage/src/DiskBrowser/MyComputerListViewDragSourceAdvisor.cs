/*
 * Lets a drag start only from the advisor's own list view. GetDataObject adds each selected item
 * to the dragged data as a Folder-typed DraggedItem tagged with the source widget name, then lets
 * the base class build the DataObject. FinishDrag does nothing.
 */
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Common;
using CalleVex.Common.Interfaces.FileService;

namespace CalleVex.MainStage.DiskBrowser
{
    class MyComputerListViewDragSourceAdvisor : DragSourceAdvisorBase2
    {
        public override void FinishDrag(DraggedData2 draggedElt, DragDropEffects finalEffects)
        {
            // 비어있음.
        }

        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            return IsPartOfAdvisorUI(source);
        }

        public override DataObject GetDataObject(UIElement uiElement, DraggedData2 draggedData)
        {
            if (IsPartOfAdvisorUI(uiElement) == false)
            {
                return null;
            }

            ListView listView = (ListView)AdvisorUI;

            // The foreach casts every selected item to IFileSystemObject_, so any other item type
            // throws InvalidCastException.
            foreach (IFileSystemObject_ fsObj in listView.SelectedItems)
            {
                draggedData.DraggedItems.Add(new DraggedItem(SourceWidgetName) { Data = fsObj, FileType = DragFileType.Folder });
            }

            return base.GetDataObject(uiElement, draggedData);
        }
    }
}
