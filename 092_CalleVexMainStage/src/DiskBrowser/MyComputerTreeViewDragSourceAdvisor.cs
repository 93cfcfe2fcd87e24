/*
 * Lets the selected node of a tree view be dragged as a local storage item. Only elements inside
 * the advisor's UI may start a drag, and the data object carries the tree view's current
 * selection.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Common;

namespace CalleVex.MainStage.DiskBrowser
{
    class MyComputerTreeViewDragSourceAdvisor : DragSourceAdvisorBase2
    {
        public override void FinishDrag(DraggedData2 draggedElt, DragDropEffects finalEffects)
        {
        }

        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            return base.IsPartOfAdvisorUI(source);
        }

        public override DataObject GetDataObject(UIElement uiElement, DraggedData2 draggedData)
        {
            if (!IsPartOfAdvisorUI(uiElement))
                return null;

            // AdvisorUI must be a TreeView and DraggedItems a List<DraggedItem>. The item is
            // appended before the base class builds the data object from draggedData.
            TreeView treeView = (TreeView)this.AdvisorUI;

            (draggedData.DraggedItems as List<DraggedItem>).Add(new DraggedItem(SourceWidgetName) 
            { 
                Data = treeView.SelectedItem, 
                FileType = DragFileType.LocalStorageNode
            });

            return base.GetDataObject(uiElement, draggedData);
        }


    }
}
