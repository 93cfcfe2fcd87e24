/*
 * Runs the device browser's file commands and keeps the selection summary up to date. Cmd_Executed
 * receives every routed FSCommand and sends it to one region by command type, then usually
 * branches again on whether the folder tree or the file list raised it. Copy and Cut put
 * connection indexes and paths on the system clipboard under the "FileSystemObject_CB" format.
 * Paste reads those entries back, resolves each one to a file system object, and queues copy or
 * move jobs into a transfer window. Delete, property, rename and new-folder actions work on the
 * selected tree node or list items. Several of these commands stop early with a not-supported
 * message for one model outside Mass connection mode.
 */
namespace CalleVex.MainStage.DeviceBrowser
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Threading;

	using CalleVex.Common.Data;
	using CalleVex.Common.Interfaces;
	using CalleVex.Common.Interfaces.DeviceManagement;
	using CalleVex.Common.Interfaces.FileService;
	using CalleVex.Common.Resources;
	using Resources = CalleVex.Common.Resources;

	using CalleVex.MainStage;
	using CalleVex.Services.FileServiceImpl;
	using CalleVex.UI.Controls;
	using CalleVex.UI.Common;
	using CalleVex.Common.Util;
	using CalleVex.UI.Dialogs;
	using CalleVex.UI.Events;

    public partial class DeviceBrowserMainWindow : UserControl
    {
        /// <summary>
        /// Updates the two status texts whenever the list selection changes: the count of selected
        /// items and their total size in the largest binary unit that fits.
        /// </summary>
        private void ui_lsvFileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Holds the sum of byte sizes across the selected files.
            ulong selectedsize = 0;
            string strsize = string.Empty;   // result display == under 1024(byte), under 1mbyte, under 1gbyte, other gbyte
            string bytes = string.Empty;

            if (ui_lsvFileList.SelectedItems.Count > 0)
            {
                ui_tbkSelectedItemsInfo.Text = string.Format(Resources::Res.DBR_SelectedItemsInfo, ui_lsvFileList.SelectedItems.Count);

                foreach (IFileSystemObject_ fileobj in ui_lsvFileList.SelectedItems)
                {
                    // Only IFile_ entries add to the total, so folders count toward the item
                    // number but not toward the size.
                    if (fileobj is IFile_) selectedsize += fileobj.FileInfo.Size;
                }

                // When the selection holds only folders, or only zero-length files, the sum is 0
                // and the size text is cleared instead of showing "0 Bytes".
                if (selectedsize == 0)
                {
                    ui_tbkSelectedItemsSize.Text = "";
                    return;
                }

                double dsize = selectedsize;

                // The thresholds are powers of two: 1073741824 is 2^30, 1048576 is 2^20 and 1024
                // is 2^10. Integer division tests whether the sum reaches each one, and the checks
                // run from the largest unit down so the first match wins.
                if ((selectedsize / 1073741824UL) > 0)
                {
                    dsize = dsize / 1073741824.0;
                    bytes = "GB";
                }
                else if ((selectedsize / 1048576UL) > 0)
                {
                    dsize = dsize / 1048576.0;
                    bytes = "MB";
                }
                else if ((selectedsize / 1024UL) > 0)
                {
                    dsize = dsize / 1024.0;
                    bytes = "KB";
                }
                else
                {
                    bytes = "Bytes";
                }

                if (dsize > 0)
                {
                    // Taking 0.005 off before the two-decimal "F02" format makes the value
                    // truncate instead of round up. For example, 2047 bytes is 1.99902 KB, which
                    // becomes 1.99402 and shows as "1.99 KB" rather than "2.00 KB".
                    dsize = dsize - 0.005;
                    strsize = dsize.ToString("F02") + " " + bytes;
                    ui_tbkSelectedItemsSize.Text = strsize; 
                }
                else
                {
                    // Reached only when dsize is not positive. The zero case has already returned
                    // above, so this shows a plain "0" with the unit.
                    strsize = "0 " + bytes;
                    ui_tbkSelectedItemsSize.Text = strsize;
                }
            }
            else
            {
                // With nothing selected, the count falls back to the number of items in the
                // current folder, and the size text is cleared.
                ui_tbkSelectedItemsInfo.Text = string.Format(Resources::Res.DBR_SelectedItemsInfo, _curFolderItemsCount);
                ui_tbkSelectedItemsSize.Text = "";
            }
        }

        /// <summary>
        /// Single handler for every file-system command. Each region checks e.Command and returns
        /// when it is done, so at most one region runs per call. The sender's control type decides
        /// whether the tree selection or the list selection is the target.
        /// </summary>
        private void Cmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            #region Refresh
            if (e.Command == FSCommands.Refresh)
            {
                Refresh();
                return;
            }
            #endregion

            #region SelectAll
            if (e.Command == FSCommands.SelectAll)
            {
                ui_lsvFileList.SelectAll();
                ui_lsvFileList.Focus();
                return;
            }
            #endregion

            #region UnSelectAll
            if (e.Command == FSCommands.UnSelectAll)
            {
                ui_lsvFileList.UnselectAll();
                ui_lsvFileList.Focus();
                return;
            }
            #endregion

            #region Property
            if (e.Command == FSCommands.Property)
            {
                // A command raised from the tree shows the properties of the selected tree folder,
                // provided that item is an IFolder_.
                if (sender is System.Windows.Controls.TreeView)
                {
                    IFolder_ folder = ui_trvFolderList.SelectedItem as IFolder_;
                    if (folder != null)
                    {
                        FilePropertyWindow filePropertyWindow = new FilePropertyWindow(folder);

                        // The property window is wrapped in a MessageBoxFrame and gets a reference
                        // back to that frame before the frame is positioned and shown.
                        SubFrame subFrame = new MessageBoxFrame(filePropertyWindow, Resources::Res.SBR_Property);
                        filePropertyWindow.SubFrameInstance = subFrame;

						// Finds the nearest SubFrame above this control so the popup can be
						// centred on it from that frame's position and size.
						SubFrame containerFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

                        double actualLeft = containerFrame.Left + (containerFrame.Width - filePropertyWindow.Width) / 2;
                        double actualTop = containerFrame.Top + (containerFrame.Height - filePropertyWindow.Height) / 2;

                        filePropertyWindow.Width = 370;
                        filePropertyWindow.Height = 320;
                        subFrame.WidgetStartupRect = new Rect(actualLeft, actualTop, filePropertyWindow.Width, filePropertyWindow.Height);
                        this.Focus();
                        WidgetEventAgent.PopupSubFrame(this, subFrame, true);
                    }
                }
                else
                {
                    // From the list, properties open only when exactly one item is selected. With
                    // two or more selected the command does nothing.
                    if (ui_lsvFileList.SelectedItems.Count == 1)
                    {
                        IFileSystemObject_ file = ui_lsvFileList.SelectedItems[0] as IFileSystemObject_;
                        if (file != null)
                        {
                            FilePropertyWindow filePropertyWindow = new FilePropertyWindow(file);

                            SubFrame subFrame = new MessageBoxFrame(filePropertyWindow, Resources::Res.SBR_Property);
                            filePropertyWindow.SubFrameInstance = subFrame;

							SubFrame containerFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

                            double actualLeft = containerFrame.Left + (containerFrame.Width - filePropertyWindow.Width) / 2;
                            double actualTop = containerFrame.Top + (containerFrame.Height - filePropertyWindow.Height) / 2;

                            filePropertyWindow.Width = 370;
                            filePropertyWindow.Height = 320;
                            subFrame.WidgetStartupRect = new Rect(actualLeft, actualTop, filePropertyWindow.Width, filePropertyWindow.Height);
                            WidgetEventAgent.PopupSubFrame(this, subFrame, false);
                        }
                    }
                    else if(ui_lsvFileList.SelectedItems.Count > 1)
                    {
                        return;
                    }
                }
				return;
			}
			#endregion

            #region Copy, Cut
            // Copy and Cut build the same clipboard payload. Only the IsCopy flag tells them
            // apart, and Paste later uses it to choose between CopyTo and MoveTo.
            if (e.Command == FSCommands.Copy || e.Command == FSCommands.Cut)
            {
                ClipboardDataFS clipboardData = new ClipboardDataFS();
                if (e.Command == FSCommands.Copy) clipboardData.IsCopy = true;
                else clipboardData.IsCopy = false;

                if (sender is System.Windows.Controls.TreeView)
                {
                    // A folder copy or cut is refused with a not-supported message when the
                    // connected model name contains "S3550" and the connection is not in Mass
                    // mode.
                    if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != ConnectionMode.Mass)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Resources::Res.CMN_NotSupportDevice);
                        return;
                    }

                    IFolder_ folder = null;
                    // IDrive_ is tested first, so a drive node and a plain folder node both end up
                    // as the IFolder_ to put on the clipboard.
                    if (ui_trvFolderList.SelectedItem is IDrive_)
                    {
                        folder = (IDrive_)ui_trvFolderList.SelectedItem;
                    }
                    else if (ui_trvFolderList.SelectedItem is IFolder_)
                    {
                        folder = (IFolder_)ui_trvFolderList.SelectedItem;
                    }
                    if (folder != null)
                    {
                        ClipboardItemFS clipboardItem = new ClipboardItemFS();
                        // Each clipboard entry stores a connection index and a full path, not the
                        // object itself. Paste uses them to look the object up again through
                        // DeviceConnectionDic and FileService_.
                        clipboardItem.ConDicIndex = DeviceConnectionDic.GetConDicIndex(((DeviceFolder_)folder).Connection);
                        clipboardItem.FullPath = folder.FullPath;

                        clipboardData.AddItem(clipboardItem);
                    }
                }
                else if (sender is System.Windows.Controls.ListView)
                {
                    if (ui_lsvFileList.SelectedItems.Count > 0)
                    {
                        // Every selected list item becomes one clipboard entry. A folder among
                        // them hits the same model and mode check, and that check abandons the
                        // whole operation, so the clipboard is left untouched.
                        foreach (IFileSystemObject_ item in ui_lsvFileList.SelectedItems)
                        {
                            ClipboardItemFS clipboardItem = new ClipboardItemFS();
                            if (item is IFolder_)
                            {
                                if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != ConnectionMode.Mass)
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, Resources::Res.CMN_NotSupportDevice);
                                    return;
                                }
                                clipboardItem.ConDicIndex = DeviceConnectionDic.GetConDicIndex(((DeviceFolder_)item).Connection);
                            }
                            else if (item is IFile_)
                            {
                                clipboardItem.ConDicIndex = DeviceConnectionDic.GetConDicIndex(((DeviceFile_)item).Connection);
                            }
                            clipboardItem.FullPath = item.FullPath;
                            clipboardData.AddItem(clipboardItem);
                        }
                    }
                }

                // The clipboard is written only when at least one entry was collected, so an empty
                // selection keeps whatever was there before.
                if (clipboardData.Count > 0)
                {
                    // The custom format name must match the one Paste looks for with ContainsData
                    // and GetData.
                    Clipboard.SetData("FileSystemObject_CB", clipboardData);
                }

                return;
            }
            #endregion

            #region Paste
            if (e.Command == FSCommands.Paste)
            {
                // Paste does nothing unless the clipboard holds data in the format written by Copy
                // or Cut.
                if (Clipboard.ContainsData("FileSystemObject_CB"))
                {
                    ClipboardDataFS clipboardData = (ClipboardDataFS)Clipboard.GetData("FileSystemObject_CB");

                    if (sender is System.Windows.Controls.TreeView || sender is System.Windows.Controls.ListView)
                    {
                        // The paste target is always the folder selected in the tree, even when
                        // Paste was raised from the list.
                        IFolder_ dstFolder = null;
                        if (ui_trvFolderList.SelectedItem is IDrive_)
                        {
                            dstFolder = (IDrive_)ui_trvFolderList.SelectedItem;
                        }
                        else if (ui_trvFolderList.SelectedItem is IFolder_)
                        {
                            dstFolder = (IFolder_)ui_trvFolderList.SelectedItem;
                        }
                        if (dstFolder != null)
                        {
                            // The transfer window is sized for the number of clipboard entries.
                            // Each entry either adds a job to it or is reported to it as passed
                            // through FileXferPass.
                            FileXferWindow fileXferWindow = new FileXferWindow(clipboardData.Count);

                            SubFrame subFrame = new MessageBoxFrame(fileXferWindow, Resources::Res.SBR_FileTransfering);
                            fileXferWindow.SubFrameInstance = subFrame;
                            fileXferWindow.Owner = this;

                            fileXferWindow.Width = 415;
                            fileXferWindow.Height = 240;

                            // A local destination gets a null destination connection. Any other
                            // destination is treated as a DeviceFolder_ and its connection is
                            // passed on.
                            if (dstFolder is LocalFolder_)
                            {
                                fileXferWindow.SetDstConnection(null);
                            }
                            else
                            {
                                fileXferWindow.SetDstConnection(((DeviceFolder_)dstFolder).Connection);
                            }

							SubFrame containerFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

                            double actualLeft = containerFrame.Left + (containerFrame.Width - fileXferWindow.Width) / 2;
                            double actualTop = containerFrame.Top + (containerFrame.Height - fileXferWindow.Height) / 2;

                            subFrame.WidgetStartupRect = new Rect(actualLeft, actualTop, fileXferWindow.Width, fileXferWindow.Height);
                            
                            // bSameNameUseErrorOnOff holds the "apply to all" checkbox state
                            // returned by the duplicate-name prompt. bCheckApplyAllFilenameChk
                            // records that the user declined with that box ticked. bBackFlag marks
                            // the current entry as skipped, and bExistAuthorizeItem marks that the
                            // source already sits in the destination.
                            bool bBackFlag = false;
                            bool? bSameNameUseErrorOnOff = false;
                            bool bCheckApplyAllFilenameChk = false;
                            bool bExistAuthorizeItem = false;
                            for (int j = 0; j < clipboardData.Count; j++)
                            {
                                ClipboardItemFS clipboardItem = clipboardData.GetItem(j);
                                if (clipboardItem != null)
                                {
                                    // Rebuilds the source object from the stored connection index
                                    // and path. An item that can no longer be found comes back as
                                    // null and is passed over just below.
                                    IDeviceConnection ClipdevConection = DeviceConnectionDic.GetConnection(clipboardItem.ConDicIndex);
                                    IFileSystemObject_ srcFile = FileService_.GetFileSystemObject(ClipdevConection, clipboardItem.FullPath);

                                    // A device file carries its own source connection. Anything
                                    // else gets a null source connection, after a local folder or
                                    // drive source has passed the model and mode check.
                                    if (srcFile is DeviceFile_)
                                    {
                                        fileXferWindow.SetSrcConnection(((DeviceFile_)srcFile).Connection);
                                    }
                                    else
                                    {
                                        if (srcFile is LocalFolder_ || srcFile is LocalDrive_)
                                        {   
                                            if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != ConnectionMode.Mass)
                                            {
                                                WidgetEventAgent.MessageBoxPopup(this, Resources::Res.CMN_NotSupportDevice);
                                                return;
                                            }
                                        }
                                        fileXferWindow.SetSrcConnection(null);
                                    }
                                    
                                    if (srcFile == null)
                                    {
                                        fileXferWindow.FileXferPass();
                                        continue;
                                    }

                                    // The per-entry flags are reset for each clipboard entry. The
                                    // duplicate-name choices above persist across entries so
                                    // "apply to all" can take effect.
                                    bBackFlag = false;
                                    bExistAuthorizeItem = false;

                                    // Scans the destination's children. An exact full-path match
                                    // means the source is already in this folder, and in Mass mode
                                    // the scan stops at that point.
                                    foreach (IFileSystemObject_ item in dstFolder.ChildList)
                                    {
                                        if (item.FullPath == srcFile.FullPath)
                                        {
                                            bExistAuthorizeItem = true;
                                            if (DeviceConnection.ConnectionMode == ConnectionMode.Mass)
                                                break;
                                        }
                                        bool isSameName = IsExistFileCheck(srcFile.FullPath, item.Name);
                                        // On a name clash while "apply to all" is still off, the
                                        // user is asked. Any answer other than Yes skips this
                                        // entry. If the box was ticked at the same time, later
                                        // clashes are skipped without asking.
                                        if (isSameName && !bSameNameUseErrorOnOff.Value)
                                        {
                                            string strMessage = string.Format(Resources::Res.SBR_SameFileExist, item.Name);
                                            MessageBoxResult res = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information,
                                                                                                      Resources::Res.CMN_Ok,
                                                                                                      strMessage, null, MessageBoxOption.OKCANCEL, null,
                                                                                                      out bSameNameUseErrorOnOff, false, Resources::Res.CTM_AllApply);
                                            if (res != MessageBoxResult.Yes)
                                            {
                                                if (bSameNameUseErrorOnOff.Value) bCheckApplyAllFilenameChk = true;
                                                fileXferWindow.FileXferPass();
                                                bBackFlag = true;
                                            }
                                            subFrame.Select();
		                                    break;
                                        }
                                        else
                                        {
                                            // With "apply to all" on, a clash is skipped silently
                                            // only if the ticked answer was a refusal. After a Yes
                                            // with the box ticked, later clashes go ahead without
                                            // a prompt.
                                            if (bSameNameUseErrorOnOff.Value)
                                            {
                                                if (bCheckApplyAllFilenameChk && isSameName)
                                                {
                                                    fileXferWindow.FileXferPass();
                                                    bBackFlag = true;
                                                    subFrame.Select();
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    
                                    // A source whose path equals the destination folder's path
                                    // would be pasted into itself, so it is reported as a failure
                                    // and skipped.
                                    if(srcFile.FullPath == dstFolder.FullPath)
                                    {
                                        WidgetEventAgent.MessageBoxPopup(this, Resources::Res.CMN_FileAuthorizeFail, MessageBoxOption.OK);
                                        fileXferWindow.FileXferPass();
                                        bBackFlag = true;
                                        subFrame.Select();
                                    }
                                    
                                    if (!bBackFlag)
                                    {
                                        IFileJob_ fileJob = new FileJob_();
                                        if (clipboardData.IsCopy)
                                        {
                                            // A copy into the folder that already holds the source
                                            // is given a new name from GetNewName, so it does not
                                            // collide with the original.
                                            if (bExistAuthorizeItem)
                                            {
                                                ((FileJob_)fileJob).NewName = GetNewName(srcFile.ParentPath, srcFile.Name, true, ((DeviceFolder_)dstFolder).Connection);
                                            }
                                            srcFile.CopyTo(dstFolder, ref fileJob);
                                        }
                                        else
                                        {
                                            // A move into the folder that already holds the source
                                            // would change nothing, so the entry is passed over
                                            // instead.
                                            if (bExistAuthorizeItem)
                                            {
                                                fileXferWindow.FileXferPass();
                                                continue;
                                            }
                                            srcFile.MoveTo(dstFolder, ref fileJob);
                                        }

                                        // The job is registered with the transfer window and with
                                        // _listFileJob, and XferFile_JobEnd is attached before the
                                        // window is started below.
                                        fileXferWindow.SetFolder(srcFile.ParentPath, dstFolder.FullPath);
                                        fileXferWindow.InsertFileJob(fileJob, srcFile.Name, srcFile.FullPath);

                                        _listFileJob.Add(fileJob);
                                        fileJob.JobEnd += new EventHandler<JobEndEventArgs>(XferFile_JobEnd);
                                        // If the transfer window rejects the new progress total, a
                                        // cancel warning is shown and the whole paste ends here,
                                        // so the window is never shown or started.
                                        if (fileXferWindow.CalcProgressMaxValue() == false)
                                        {
                                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Resources::Res.CMN_Toast_Transfer_Cancel, "", MessageBoxOption.OK);
                                            return;
                                        }                                        
                                    }
                                }
                            }

                            // The window is shown and the transfers started only when at least one
                            // job was queued. Before starting, an event with IsPause set is sent
                            // to the content transfer monitoring widget.
                            if (_listFileJob.Count > 0)
                            {
                                WidgetEventAgent.PopupSubFrame(this, subFrame, false);
                                CTMMonitoringFolderEventArgs mArg = new CTMMonitoringFolderEventArgs();
                                mArg.Destination = WidgetEventDestination.ContentTransferMonitoring;
                                mArg.EventName = WidgetEventName.MonitoringFolderRun;
                                mArg.IsPause = true;
                                WidgetEventAgent.CallEvent(this, mArg);
                                fileXferWindow.Start();
                            }
                        }
                        else
                        {
                            return;
                        }
                    }

                    // After a paste from a Cut, the clipboard is cleared so the moved items cannot
                    // be pasted a second time.
                    if (!clipboardData.IsCopy)
                    {
                        Clipboard.Clear();
                    }
                }
                return;
            }
            #endregion

            #region Delete
            if (e.Command == FSCommands.Delete)
            {
                if (sender is System.Windows.Controls.TreeView)
                {
                    // Deleting a tree node is blocked for the same model outside Mass mode,
                    // because a tree node is always a drive or folder.
                    if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != ConnectionMode.Mass)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Resources::Res.CMN_NotSupportDevice);
                        return;
                    }

                    IFileSystemObject_ deleteTarget = ui_trvFolderList.SelectedItem as IFileSystemObject_;

                    if (deleteTarget != null)
                    {
                        string strMessage = string.Format(Resources::Res.SBR_DeleteFolder, deleteTarget.Name);
                        // The delete starts only after the user answers Yes to the confirmation.
                        if ((WidgetEventAgent.MessageBoxPopup(this, strMessage, Resources::Res.SBR_DelMsgBoxTitle, MessageBoxOption.OKCANCEL) == MessageBoxResult.Yes))
                        {
                            IFileJob_ fileJob = new FileJob_();
                            // Delete fills in the job. The loading view, the Deleted handler and
                            // the JobEnd handler are set up before Begin, so the job's events have
                            // listeners when it runs.
                            deleteTarget.Delete(ref fileJob);
                            SetLodingView(true);
                            fileJob.Deleted += new EventHandler<DeletedEventArgs>(fileJob_Deleted);
                            // When the job ends, the loading view is hidden, the memory info for
                            // the current tree selection and drive index is refreshed, and the
                            // item count text is reset to 0.
                            fileJob.JobEnd += (e1, e2) =>
                            {
                                SetLodingView(false);
                                IFileSystemObject_ selitem = ui_trvFolderList.SelectedItem as IFileSystemObject_;
                                RefreshMemoryInfo(selitem, _driveindex);
                                ui_tbkSelectedItemsInfo.Text = string.Format(CalleVex.Common.Resources.Res.SBR_ItemsInfo, 0);
                            };
                            fileJob.Begin();
                        }
                    }
                }
                else if (sender is System.Windows.Controls.ListView)
                {
                    string strMessage = string.Empty;
                    // The prompt names the item when a single file or folder is selected and gives
                    // a count otherwise. With nothing selected the count message is built, but the
                    // Count > 0 test below stops before the prompt is shown.
                    if (ui_lsvFileList.SelectedItems.Count == 1)
                    {
                        if (ui_lsvFileList.SelectedItems[0] is IFolder_)
                        {
                            if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != ConnectionMode.Mass)
                            {
                                WidgetEventAgent.MessageBoxPopup(this, Resources::Res.CMN_NotSupportDevice);
                                return;
                            }
                            strMessage = string.Format(Resources::Res.SBR_DeleteFolder, ((IFileSystemObject_)ui_lsvFileList.SelectedItems[0]).Name);
                        }
                        else
                        {
                            strMessage = string.Format(Resources::Res.SBR_DeleteFile, ((IFileSystemObject_)ui_lsvFileList.SelectedItems[0]).Name);
                        }
                    }
                    else
                    {
                        strMessage = string.Format(Resources::Res.SBR_DeleteFiles, ui_lsvFileList.SelectedItems.Count);
                    }

                    if (ui_lsvFileList.SelectedItems.Count > 0 && (WidgetEventAgent.MessageBoxPopup(this, strMessage, Resources::Res.SBR_DelMsgBoxTitle, MessageBoxOption.OKCANCEL) == MessageBoxResult.Yes))
                    {
                        int selectedcnt = ui_lsvFileList.SelectedItems.Count;

                        // Walks the selection from the last index to the first, so that if a
                        // deletion drops an entry from SelectedItems during the loop, the lower
                        // indices still to be visited keep pointing at the same items.
                        for (int i = selectedcnt - 1; i >= 0; i--)
                        {
                            IFileSystemObject_ deleteTarget = ui_lsvFileList.SelectedItems[i] as IFileSystemObject_;
                            // Each selected item gets its own job and its own JobEnd handler. The
                            // loading view is therefore hidden and the memory info refreshed once
                            // for every job that finishes.
                            IFileJob_ fileJob = new FileJob_();
                            deleteTarget.Delete(ref fileJob);
                            SetLodingView(true);
                            fileJob.Deleted += new EventHandler<DeletedEventArgs>(fileJob_Deleted);
                            fileJob.JobEnd += (e1, e2) =>
                            {
                                SetLodingView(false);
                                IFileSystemObject_ selitem = ui_trvFolderList.SelectedItem as IFileSystemObject_;
                                RefreshMemoryInfo(selitem, _driveindex);
                                ui_tbkSelectedItemsInfo.Text = string.Format(CalleVex.Common.Resources.Res.SBR_ItemsInfo, 0);
                            };
                            fileJob.Begin();
                            Trace.WriteLine("*********" + deleteTarget.Name);
                        }
                    }
                }
                return;
            }
            #endregion

            #region Rename
            if (e.Command == FSCommands.Rename)
            {
                if (sender is System.Windows.Controls.TreeView)
                {
                    if (ui_trvFolderList.SelectedItem != null)
                    {
                        if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != ConnectionMode.Mass)
                        {
                            WidgetEventAgent.MessageBoxPopup(this, Resources::Res.CMN_NotSupportDevice);
                            return;
                        }

                        // Rename in the tree works only after the tree has generated its item
                        // containers, because the editable text block is looked up inside the
                        // visual container.
                        if (ui_trvFolderList.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                        {
                            ItemsControl treeItem = null;
                            if (ui_trvFolderList.SelectedItem is IDrive_)
                            {
                                // Drive nodes are looked up by Name and folder nodes by FullPath
                                // when the tree item container is located.
                                treeItem = ui_trvFolderList.GetSelectedItem(((IFileSystemObject_)(IDrive_)ui_trvFolderList.SelectedItem).Name);
                            }
                            else if (ui_trvFolderList.SelectedItem is IFolder_)
                            {
                                treeItem = ui_trvFolderList.GetSelectedItem(((IFileSystemObject_)(IFolder_)ui_trvFolderList.SelectedItem).FullPath);
                            }

                            if (treeItem != null)
                            {
                                // Renaming only switches the item's EditableTextBlock into edit
                                // mode. The actual rename happens wherever that control commits
                                // its edit.
                                EditableTextBlock etb = VisualTreeSearch.GetDescendantByName(treeItem, "ui_EditableTxtBlock") as EditableTextBlock;
                                if (etb != null)
                                    etb.IsInEditMode = true;
                            }
                        }
                    }
                }
                else if (sender is System.Windows.Controls.ListView)
                {
                    IFileSystemObject_ target = ui_lsvFileList.SelectedItem as IFileSystemObject_;
                    if (target != null)
                    {
                        // The model and mode restriction applies to renaming device folders only.
                        // Files and local items can still be renamed.
                        if (target is DeviceFolder_)
                        {
                            if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != ConnectionMode.Mass)
                            {
                                WidgetEventAgent.MessageBoxPopup(this, Resources::Res.CMN_NotSupportDevice);
                                return;
                            }
                        }

                        ListViewItem listItem = null;

                        // ContainerFromItem returns null when the selected item has no generated
                        // container, and in that case no edit mode is entered.
                        listItem = (ListViewItem)ui_lsvFileList.ItemContainerGenerator.ContainerFromItem(ui_lsvFileList.SelectedItem);

                        if (listItem != null)
                        {
                            EditableTextBlock etb = VisualTreeSearch.GetDescendantByName((DependencyObject)listItem, "ui_EditableTxtBlock") as EditableTextBlock;
                            if (etb != null)
                                etb.IsInEditMode = true;
                        }
                    }
                }
                return;
            }
            #endregion

            #region NewFolder
            if (e.Command == FSCommands.NewFolder)
            {
                if (ui_trvFolderList.SelectedItem != null)
                {
                    // A new folder needs a tree selection and is blocked for the same model
                    // outside Mass mode. This variant of the message also passes the model name.
                    if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != ConnectionMode.Mass)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Resources::Res.CMN_NotSupportDevice, DeviceConnection.ModelName, MessageBoxOption.OK);
                        return;
                    }

                    if (ui_trvFolderList.SelectedItem is IDrive_)
                    {
                        IDrive_ tvi = ui_trvFolderList.SelectedItem as IDrive_;
                        // The created folder is kept in _lastcreatedfolder, for drive and folder
                        // parents alike.
                        _lastcreatedfolder = CreateNewFolder(tvi);
                    }
                    else if(ui_trvFolderList.SelectedItem is IFolder_)
                    {
                        IFolder_ tvi = ui_trvFolderList.SelectedItem as IFolder_;
                        _lastcreatedfolder = CreateNewFolder(tvi);
                    }
                }
                return;
            }
            #endregion
        }
    }
}
