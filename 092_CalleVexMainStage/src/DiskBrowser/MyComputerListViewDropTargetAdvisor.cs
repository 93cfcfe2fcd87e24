/*
 * Handles drops onto a list view. It accepts only data dragged from the "MyComputer" or
 * "DeviceBrowser" widgets, finds the enclosing MyComputer control and copies the dropped objects
 * into the folder or drive selected in its folder tree. The first copied item opens a
 * transfer-progress sub-frame centered on the enclosing SubFrame. Each item then becomes a file
 * job that is registered with that window and started at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;


namespace CalleVex.MainStage.DiskBrowser
{
    class MyComputerListViewDropTargetAdvisor : DropTargetAdvisorBase2
    {
        #region IDropTargetAdvisor Members

        /// <summary>
        /// Returns without action when the data holds no DraggedData2, comes from another widget,
        /// the advisor UI is not a ListView, or the tree selection is neither a folder nor a drive.
        /// </summary>
        public override void OnDropCompleted(IDataObject obj, Point dropPoint)
        {
            DraggedData2 draggedData = GetDraggedData(obj);
            if (draggedData == null)
                return;

            // 원본에서 드롭된 데이타인지 확인한다.
            if (draggedData.SourceWidgetName != "MyComputer"
                && draggedData.SourceWidgetName != "DeviceBrowser")
                return;

            ListView control = AdvisorUI as ListView;
            if (control != null)
            {
                // The destination comes from the tree selection of the enclosing MyComputer
                // control, not from dropPoint.
                MyComputer executor = VisualTreeSearch.FindByParentType(AdvisorUI, typeof(MyComputer)) as MyComputer;
                if (executor.ui_trvFolderList.SelectedItem is IFolder_)
                {                   
                    ProcessDrop(executor.ui_trvFolderList.SelectedItem as IFolder_, draggedData);                       
                    return;
                }
                else if (executor.ui_trvFolderList.SelectedItem is IDrive_)
                {
                    IDrive_ target = executor.ui_trvFolderList.SelectedItem as IDrive_;                    
                    ProcessDrop(target, draggedData);
                    return;
                }
            }
        }

        /// <summary>
        /// Only Folder-typed items whose Data is an IFileSystemObject_ are copied; all other items
        /// are skipped. The progress window is built on the first usable item, so a drop with no
        /// usable item opens no window.
        /// </summary>
        void ProcessDrop(IFolder_ target, DraggedData2 draggedData)
        {
            bool IsUISetted = false;
            IFileSystemObject_ srcObj = null;            
            FileXferWindow fileXfer = null;

            foreach (DraggedItem draggedItem in draggedData.DraggedItems)
            {
                switch (draggedItem.FileType)
                {
                    case DragFileType.Folder:
                        {
                            srcObj = draggedItem.Data as IFileSystemObject_;
                            if (srcObj == null)
                                continue;

                            if (!IsUISetted)
                            {
                                string parentPath = srcObj.ParentPath;
                                string destFolder = target.FullPath;
                                // Trailing backslashes are trimmed so that, for example,
                                // "C:\Data\" and "C:\Data" compare equal.
                                parentPath = parentPath.TrimEnd(new char[] { '\\' });
                                destFolder = destFolder.TrimEnd(new char[] { '\\' });

                                // Only the first usable item's parent is compared; if it already
                                // lies in the target, the whole drop ends here, later items
                                // included.
                                if (parentPath == destFolder)     // 드랍된 곳이 원래 위치라면 그냥 리턴
                                    return;

                                // The window is sized by the count of all dragged items, skipped
                                // ones included, and the cast requires DraggedItems to be a
                                // List<DraggedItem>.
                                fileXfer = new FileXferWindow(((List<DraggedItem>)draggedData.DraggedItems).Count);
                                SubFrame frame = new MessageBoxFrame(fileXfer, "File Transferring...");
                                fileXfer.SubFrameInstance = frame;
                                fileXfer.Owner = AdvisorUI;

                                SubFrame mwslpMyComputer = VisualTreeSearch.FindByParentType(AdvisorUI, typeof(SubFrame)) as SubFrame;
                                // Centers the window inside the enclosing SubFrame. For example, a
                                // frame at Left 100 and Width 800 with a window 400 wide gives
                                // left = 100 + (800 - 400) / 2 = 300.
                                double left = mwslpMyComputer.Left + (mwslpMyComputer.Width - fileXfer.Width) / 2.0f;
                                double top = mwslpMyComputer.Top + (mwslpMyComputer.Height - fileXfer.Height) / 2.0f;

                                frame.WidgetStartupRect = new Rect(left, top, fileXfer.Width, fileXfer.Height);

                                // SubFrame start up
                                CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(this, frame, false);

                                IsUISetted = true;
                            }

                            // Each item gets its own job, which CopyTo fills through ref and which
                            // is handed to the transfer window before Begin starts it.
                            IFileJob_ fileJob = new CalleVex.Services.FileServiceImpl.FileJob_();
                            // Drives are detected here at run time, whichever branch of
                            // OnDropCompleted passed them, so they get the IDrive_ overload of
                            // CopyTo.
                            if (target is IDrive_)
                                srcObj.CopyTo((IDrive_)target, ref fileJob);
                            else if (target != null)
                                srcObj.CopyTo(target, ref fileJob);


                            // Called again for every item, so the window shows the current item's
                            // source parent against the target path.
                            fileXfer.SetFolder(srcObj.ParentPath, target.FullPath);
                            fileXfer.InsertFileJob(fileJob, srcObj.Name);
                            fileJob.Begin();                            
                            break;
                        }
                    case DragFileType.Folder_Item:
                        break;
                }
            }            
        }

        static void AddToControl(ItemsControl itemsControl, DraggedData2 draggedData)
        {
            if (itemsControl == null)
                return;

            bool isMusicDragged = (draggedData.SourceWidgetName == "MusicManager");

            foreach (DraggedItem draggedItem in draggedData.DraggedItems)
            {
                switch (draggedItem.FileType)
                {
                    case DragFileType.File:
                        {                            
                            break;
                        }
                }
            }
        }

        #endregion
    }
}
