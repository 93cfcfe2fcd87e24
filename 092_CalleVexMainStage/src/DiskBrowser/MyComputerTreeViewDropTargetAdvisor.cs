/*
 * Handles drops onto the My Computer tree view, accepting only data dragged from the MyComputer or
 * DeviceBrowser widgets. OnDropCompleted walks the expanded tree from its root to find the deepest
 * item under the pointer, using MouseUtilities for the hit test. ProcessDrop then copies each
 * dragged file into that folder or drive. The first copied file opens a transfer dialog centred on
 * the enclosing SubFrame, and every later file's copy job is added to that same dialog.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.Generic;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using System.Linq;
using CalleVex.Common.Util;

namespace CalleVex.MainStage.DiskBrowser
{
    internal class MyComputerTreeViewDropTargetAdvisor : DropTargetAdvisorBase2
    {
        /// <summary>
        /// Drops from any other source widget, from a control that is not a TreeView, or onto empty
        /// space are ignored without any feedback.
        /// </summary>
        public override void OnDropCompleted(IDataObject obj, Point dropPoint)
        {
            DraggedData2 draggedData = GetDraggedData(obj);
            if (draggedData == null)
            {
                return;
            }

            if ((draggedData.SourceWidgetName != "MyComputer") &&
                (draggedData.SourceWidgetName != "DeviceBrowser"))
            {
                return;
            }

            TreeView treeView = AdvisorUI as TreeView;
            if (treeView == null)
            {
                return;
            }

            // The search starts at the first top-level item, so the tree is expected to have a
            // single root node.
            TreeViewItem Root = (TreeViewItem)treeView.Items[0];

            // The result is the bound data object, not the TreeViewItem container, which is why
            // the type tests below can match drive and folder interfaces.
            object targetFolder = FindTreeItemUnderMouse(Root);

            if (targetFolder != null)
            {
                if (targetFolder is IDrive_)
                {
                    // Drives go through the same ProcessDrop as folders; it later checks for
                    // IDrive_ again to pick the drive overload of CopyTo.
                    ProcessDrop((IDrive_)targetFolder, draggedData);
                }
                else if (targetFolder is IFileSystemObject_)
                {
                    ProcessDrop((IFolder_)targetFolder, draggedData);
                }
            }
        }

        /// <summary>
        /// Returns false rather than throwing when the visual cannot be hit-tested, for example
        /// because it is not attached to a window and the coordinate conversion fails.
        /// </summary>
        private bool IsMousePointOver(Visual target)
        {
            if (target == null)
            { 
                return false; 
            }

            try
            {
                // Descendant bounds include the item's expanded children, so a hit on a child row
                // also counts as a hit on its parent.
                Rect bounds = System.Windows.Media.VisualTreeHelper.GetDescendantBounds(target);

                Point mousePosition = MouseUtilities.GetMousePosition(target);

                return bounds.Contains(mousePosition);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Recurses into expanded items and returns the deepest data item whose area contains the
        /// pointer. A collapsed item is returned directly, and an expanded item is returned when
        /// none of its children match. If containers have not been generated yet, that level yields
        /// null.
        /// </summary>
        private object FindTreeItemUnderMouse(ItemsControl control)
        {
            if (control.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                foreach (object fobj in control.Items)
                {
                    ItemsControl test = (ItemsControl)control.ItemContainerGenerator.ContainerFromItem(fobj);
                    if (IsMousePointOver(test))
                    {
                        if (((TreeViewItem)test).IsExpanded != true)
                        {
                            return fobj;
                        }
                        object taken = FindTreeItemUnderMouse(test);
                        if (taken != null)
                        {
                            return taken;
                        }
                        else
                        {
                            return fobj;
                        }
                    }
                }
            }
            return null;
        }

        private void ProcessDrop(IFolder_ target, DraggedData2 draggedData)
        {
            // The dialog is created only once per drop; later files reuse it.
            bool xferWinOpen = false;
            IFileSystemObject_ srcItem = null;
            FileXferWindow fileXferDialog = null;

            foreach (DraggedItem item in draggedData.DraggedItems)
            {
                switch (item.FileType)
                {
                    case DragFileType.FILE:
                        srcItem = item.Data as IFileSystemObject_;
                        if (srcItem == null)
                        {
                            continue;
                        }

                        // The same-folder check runs only until the dialog opens; once one file is
                        // being copied, later files are not compared.
                        if (!xferWinOpen)
                        {
                            string sourceFolder = srcItem.ParentPath;
                            string dstFolder = target.FullPath;
                            // Trailing backslashes are trimmed so that "C:\Music\" and "C:\Music"
                            // compare equal.
                            sourceFolder = sourceFolder.TrimEnd('\\');
                            dstFolder = dstFolder.TrimEnd('\\');

                            if (sourceFolder == dstFolder)
                            {
                                // This break leaves only the switch, not the loop: the file is
                                // skipped and the next dragged item is examined with the dialog
                                // still closed.
                                break;
                            }

                            // The dialog is sized by the total number of dragged items, including
                            // any that are skipped afterwards.
                            fileXferDialog = new FileXferWindow(draggedData.DraggedItems.Count);
                            MessageBoxFrame fileCopyMessageBox = new MessageBoxFrame(fileXferDialog, "File Transferring...");
                            fileXferDialog.SubFrameInstance = fileCopyMessageBox;
                            fileXferDialog.Owner = AdvisorUI;
                            SubFrame mainWidgetFrame = VisualTreeSearch.FindByParentType(AdvisorUI as DependencyObject, typeof(SubFrame)) as SubFrame;
                            // Centres the dialog over the widget frame. For example, a frame at
                            // Left 100 and Width 800 with a 400-wide dialog gives left = 100 +
                            // (800 - 400) / 2 = 300.
                            double left = mainWidgetFrame.Left + (mainWidgetFrame.Width - fileXferDialog.Width) / 2;
                            double top = mainWidgetFrame.Top + (mainWidgetFrame.Height - fileXferDialog.Height) / 2;
                            fileCopyMessageBox.WidgetStartupRect = new Rect(left, top, fileXferDialog.Width, fileXferDialog.Height);
                            WidgetEventAgent.PopupSubFrame(this, fileCopyMessageBox);

                            xferWinOpen = true;
                        }
                        // Each file gets its own job, which CopyTo fills in through the ref
                        // parameter before it is registered with the dialog and started.
                        IFileJob_ job = new FileJob_();
                        if (target is IDrive_)
                        {
                            srcItem.CopyTo((IDrive_)target, ref job);
                        }
                        else
                        {
                            srcItem.CopyTo(target, ref job);
                        }
                        fileXferDialog.SetFolder(srcItem.ParentPath, target.Name);

                        fileXferDialog.InsertFileJob(job, srcItem.Name);
                        // Begin is called only after InsertFileJob, so the dialog is already
                        // tracking the job when the copy starts.
                        job.Begin();
                        break;
                    case DragFileType.FOLDER:
                        break;
                    default:
                        break;
                }
            }
        }

        private static void AddToControl(ItemsControl itemsControl, DraggedData2 draggedData)
        {
            if (itemsControl == null)
            {
                return;
            }

            if (itemsControl is TreeViewItem)
            {
                return;
            }

            bool isMusicWidget = draggedData.SourceWidgetName == "MusicManager";

            foreach (DraggedItem item in draggedData.DraggedItems)
            {
                switch (item.FileType)
                {
                    case DragFileType.CD_MUSIC:
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
