/*
 * Handles a drop onto the device tree by turning the dragged data into file jobs shown in a
 * transfer window. It first reads the connection behind the tree's selected node and, for
 * mass-storage connections, stops the drop when the drive is not ready. Shell file paths are then
 * checked one by one for name length, existing copies and media type, queued as copy jobs, and
 * started after a free-space check. Items dragged from the app's lists are either store XML, whose
 * IDs are posted to DeviceBrowserDropCompleted through the dispatcher, or files and rows, which
 * are moved or copied depending on their interface connection and also recorded in _listFileJob. A
 * single dragged folder becomes one job that is begun at once. The method reads and updates the
 * fields _freeSpace, _ActivateDevice, _listFileJob, _connection and DeviceConnection, so those
 * must be set before any drop arrives.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Xml;

using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

using CalleVex.Services.FileServiceImpl;

using CalleVex.Media;
using CalleVex.Media.DRM;

#endregion  // Using Directives

namespace CalleVex.MainStage.DeviceBrowser
{
    /// <summary>
    /// Main window of the Device Plugin
    /// </summary>
    public partial class DeviceBrowserMainWindow : UserControl
    {
        /// <summary>
        /// Handles a drop onto a folder or drive of the device tree. Plain file paths from the
        /// shell, items dragged from the app's media lists, store items given as XML, and a single
        /// dragged folder each take their own branch below.
        /// </summary>
        private void ProcessDrop(IFolder_ target, DragEventArgs e)
        {
            // The connection used for the readiness check comes from the tree's selected node, not
            // from the drop target. A drop onto a node other than the selected one is therefore
            // checked against the selected node's connection.
            IDeviceConnection connection = null;

            // The folder type is tested before the drive type. In the drive case, Connection is
            // read through a cast of the drive to DeviceFolder_.
            if(ui_trvFolderList.SelectedItem is CalleVex.Services.FileServiceImpl.DeviceFolder_)
            {
                CalleVex.Services.FileServiceImpl.DeviceFolder_ selectedItem = ui_trvFolderList.SelectedItem as CalleVex.Services.FileServiceImpl.DeviceFolder_;
                connection = selectedItem.Connection;
            }
            else if(ui_trvFolderList.SelectedItem is CalleVex.Services.FileServiceImpl.DeviceDrive_)
            {
                CalleVex.Services.FileServiceImpl.DeviceDrive_ selectedItem = ui_trvFolderList.SelectedItem as CalleVex.Services.FileServiceImpl.DeviceDrive_;
                connection = ((CalleVex.Services.FileServiceImpl.DeviceFolder_)selectedItem).Connection;
            }
            // Readiness is only checked for mass-storage connections. If the selected tree node is
            // neither a device folder nor a device drive, connection stays null and the check is
            // skipped.
            if(connection != null && connection.ConnectionMode == ConnectionMode.MassStorage)
            {
                // IsDriveReady decides alone. When it returns false, the not-ready message is
                // shown and the drop ends before any format is read, any window is built or any
                // file is touched.
                bool state = DeviceDownloadHelper.IsDriveReady(connection);
                if(state == false)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NotReady_External);
                    return;
                }
            }
            // FileDrop is tested first. A data object that carries both FileDrop and one of the
            // app's own formats is handled only by this branch, and the list branch below is never
            // reached for it.
            if(e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] value = null;
                // The second argument, true, allows format conversion. If the data cannot be read
                // as a string array, value is null and nothing is transferred.
                value = e.Data.GetData(DataFormats.FileDrop,true) as string[];
                
                if(value != null) 
                {
                    // If CheckTransferFiles rejects the set, the drop ends before any window is
                    // built or any file is examined.
                    if(!CheckTransferFiles(value))
                    {
                        return;
                    }
                    // The window is sized by the number of dropped paths, including paths that are
                    // skipped later. Skipped paths are reported to it through FileXferPass rather
                    // than removed from that count.
                    FileXferWindow xferWindow = new FileXferWindow(value.Length);
                    // The window is hosted inside a MessageBoxFrame and keeps a reference to it
                    // through SubFrameInstance. The frame is what is later positioned, popped up,
                    // selected after prompts and closed when the transfer is cancelled.
                    SubFrame messageFrame = new MessageBoxFrame(xferWindow, CalleVex.Common.Resources.Res.SBR_FileTransfering);
                    xferWindow.SubFrameInstance = messageFrame;
                    xferWindow.Owner = this;
                    xferWindow.Width = 415;
                    xferWindow.Height = 240;
                    // Shell paths are local files, so the source connection is always null in this
                    // branch.
                    xferWindow.SetSrcConnection(null);
                    // A local target gets a null destination connection. Any other target is read
                    // as a DeviceFolder_ to obtain the connection the jobs will write to.
                    if(target is CalleVex.Services.FileServiceImpl.LocalFolder_)
                    {
                        xferWindow.SetDstConnection(null);
                    }
                    else
                    {
                        xferWindow.SetDstConnection(((CalleVex.Services.FileServiceImpl.DeviceFolder_)target).Connection);
                    }
                    // The enclosing SubFrame is found by walking up the visual tree from this
                    // control. Its position and size are used only to centre the transfer window.
                    SubFrame parent = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                    // Centres the transfer window over the enclosing SubFrame. For example, a
                    // parent at Left 100 with Width 1000 gives 100 + (1000 - 415) / 2 = 392.5.
                    double left = parent.Left + (parent.Width - xferWindow.Width) / 2;
                    // The vertical position is computed the same way. A parent at Top 50 with
                    // Height 740 gives 50 + (740 - 240) / 2 = 300.
                    double top = parent.Top + (parent.Height - xferWindow.Height) / 2;
                    // passThis marks the current file as skipped. It is reset for each file that
                    // reaches the duplicate check and again after each file is counted, so a skip
                    // never carries over to the next file.
                    bool passThis = false;
                    // applyAll is the state of the "apply to all" checkbox, returned through the
                    // out parameter of the duplicate prompt. isAllApply records that the box was
                    // ticked together with a No answer, so later duplicates are skipped without
                    // asking.
                    bool? applyAll = false;
                    bool isAllApply = false;
                    // fileSize collects the byte sizes of queued files only. Skipped files add
                    // nothing, so the free-space check compares only what would actually be
                    // written.
                    double fileSize = 0;
                    // totalPassFileCount counts only files that reach the final skip step with
                    // passThis set. Files dropped at the name-length prompt, or ending the loop at
                    // the duplicate prompt, are never added to it.
                    int totalPassFileCount = 0;
                    int maxFileNameLength = 0;

                    // The format helper and the device profile are created once for the whole
                    // drop. The profile is taken from DeviceConnection, not from the connection
                    // found for the selected tree node.
                    FileFormat fileFormat = new FileFormat();
                    DeviceProfileInfo deviceProfileInfo = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                    for(int i = 0;i < value.Length; i++)
                    {
                        // Each path is wrapped as a file system object with no connection. The
                        // name-length limit is asked for per file because GetMaxNameLen receives
                        // the file's path together with the profile and connection.
                        IFileSystemObject_ srcItem = FileService_.GetFileSystemObject(null, value[i]);
                        maxFileNameLength = FileService_.GetMaxNameLen(deviceProfileInfo, DeviceConnection, srcItem.FullPath);
                        // The length limit is counted in bytes of the system default code page,
                        // not in characters. A name of 3 double-byte characters counts as 6.
                        int nameLength = Encoding.Default.GetByteCount(Path.GetFileNameWithoutExtension(srcItem.FullPath));
                        // The test is strict, so a name whose byte count equals the limit passes
                        // without a prompt. With a limit of 8, an 8-byte name is accepted and a
                        // 9-byte name triggers the question.
                        if(maxFileNameLength < nameLength)
                        {
                            // The limit itself is formatted into the question, so the user is told
                            // how many bytes are allowed before agreeing to a shortened copy.
                            string strLengthErr = string.Format(Res.DTR_IsTransferConvertName, maxFileNameLength);
                            if(WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, strLengthErr, DeviceConnection.ModelName, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                            {
                                string temppath = null;
                                string name = Path.GetFileNameWithoutExtension(srcItem.FullPath);
                                string newName = null;
                              
                                // sub counts the characters removed from the end. With a limit of
                                // 8 and the single-byte name "holiday_photo" of 13 bytes, the loop
                                // runs five times and stops at "holiday_", which counts 8 bytes.
                                // The loop always runs at least once here, so newName is set
                                // before it is used.
                                int sub = 0;
                                // Each pass cuts one more trailing character from the original
                                // name and counts the bytes again, until the name fits the device
                                // limit. The extension is kept and added back below.
                                while(maxFileNameLength < nameLength)
                                {
                                    sub++;
                                    // The cut is always taken from the original name, not from the
                                    // previous newName, so sub is the total number of characters
                                    // removed so far.
                                    newName = name.Substring(0,(name.Length - sub));
                                    nameLength = Encoding.Default.GetByteCount(newName);

                                }
                                // The shortened copy goes to the temp folder and, because of the
                                // overwrite flag, replaces any earlier temp file with the same
                                // name. The user's original file is left unchanged.
                                temppath = Path.GetTempPath() + newName + Path.GetExtension(srcItem.FullPath);

                                // The copy is made on the calling thread before any job exists.
                                // The job then transfers the temp file, so the shortened name is
                                // the name that appears on the device.
                                File.Copy(srcItem.FullPath, temppath, true);
                                // From here on, srcItem is the temp file. Its parent folder, name
                                // and size are what the later duplicate, same-folder, media-type
                                // and size steps see.
                                srcItem = FileService_.CreateLocalFileNode(Path.GetDirectoryName(temppath), Path.GetFileName(temppath));
                            }
                            else
                            {
                                // If the user declines shortening, the file is marked as passed in
                                // the window and not transferred.
                                xferWindow.FileXferPass();
                                // A declined shortening only passes the file in the window. The
                                // file never reaches the counting step, so a drop in which every
                                // file is declined here does not end with the not-supported
                                // message.
                                passThis = true;
                                continue;
                            }
                        }
                        if(srcItem == null)
                        {
                            // This return leaves the window unshown, and jobs already queued for
                            // earlier files are never started.
                            return;
                        }
                        // The media type is derived from the file name alone and is used only for
                        // the profile checks further down.
                        EMediaType type = fileFormat.RetrieveFileMediaType(srcItem.Name);

                        string sourceParentFolderPath = srcItem.ParentPath;
                        string targetFullPath = target.FullPath;

                        // The window is told each file's source and target folder just before that
                        // file's checks and job, so it holds the pair belonging to the file most
                        // recently examined.
                        xferWindow.SetFolder(sourceParentFolderPath, targetFullPath);

                        string sourceParentPath = sourceParentFolderPath.TrimEnd('\\');
                        string targetPath = targetFullPath.TrimEnd('\\');
                        // Dropping a file onto the folder it already lives in ends the whole drop
                        // at this point, including the files after it.
                        if(sourceParentPath == targetPath)
                        {
                            return;
                        }

                        passThis = false;
                        // IsExistFileInDevice is given the target path and the source's full path.
                        // Its answer is used only when the target lists no children.
                        bool isSame = IsExistFileInDevice(targetPath, srcItem.FullPath);

                        // When the target lists no children, the device itself is asked whether
                        // the file exists. Otherwise each listed child name is compared with the
                        // source.
                        if(target.ChildList.Count == 0)
                        {
                            // applyAll is overwritten by the out parameter every time the question
                            // is asked, so each answer replaces the state of the checkbox from the
                            // previous prompt.
                            if(isSame == true)
                            {
                                // The question is asked while the checkbox has not yet been
                                // ticked, which always includes the first duplicate of the drop.
                                if(applyAll.Value == false)
                                {
                                    string description = string.Format(CalleVex.Common.Resources.Res.SBR_SameFileExist, srcItem.Name);
                                    var result = WidgetEventAgent.MessageBoxPopupEx(this, TypedMessagePanel.MessageType.QUESTION, Res.CMN_Ok, description, null, MessageBoxOption.YESNO, null, out applyAll, false, Res.CTM_AllApply, 0);
                                    if(result == MessageBoxResult.Yes)
                                    {
                                        // This break leaves the loop over dropped files, not a
                                        // child scan. No later file in the drop is examined.
                                        break;
                                    }
                                    else
                                    {
                                        // After a No, both outcomes end the file loop through the
                                        // break below. The current file is passed in the window
                                        // but never reaches the counting step, so it is not added
                                        // to totalPassFileCount.
                                        if(applyAll.Value == true)
                                        {
                                            isAllApply = true;
                                        }
                                        xferWindow.FileXferPass();
                                        passThis = true;
                                        break;
                                    }
                                }
                                else if(applyAll.Value == true)
                                {
                                    if(isAllApply == true)
                                    {
                                        xferWindow.FileXferPass();
                                        passThis = true;
                                        messageFrame.Select();
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Here break leaves only the scan over children, and the current file
                            // continues to the media-type checks.
                            foreach(IFileSystemObject_ fileSystemItem in target.ChildList)
                            {
                                // IsExistFileCheck compares the source's full path with each
                                // child's name. Every child is tested until a match causes a break
                                // or the list ends.
                                bool isSameDup = IsExistFileCheck(srcItem.FullPath, fileSystemItem.Name);
                                // A Yes ends only this scan and lets the file be queued. A No sets
                                // passThis, so the file later reaches the counting step as skipped
                                // and is counted in totalPassFileCount.
                                if(isSameDup == true && applyAll.Value == false)
                                {
                                    string description = string.Format(CalleVex.Common.Resources.Res.SBR_SameFileExist, fileSystemItem.Name);
                                    var result = WidgetEventAgent.MessageBoxPopupEx(this, TypedMessagePanel.MessageType.QUESTION, Res.CMN_Ok, description, null, MessageBoxOption.YESNO, null, out applyAll, false, Res.CTM_AllApply, 0);
                                    if(result == MessageBoxResult.Yes)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if(applyAll.Value == true)
                                        {
                                            isAllApply = true;
                                        }
                                        xferWindow.FileXferPass();
                                        passThis = true;
                                        break;
                                    }
                                }
                                else if(isSameDup == true && applyAll.Value == true)
                                {
                                    if(isAllApply == true)
                                    {
                                        xferWindow.FileXferPass();
                                        passThis = true;
                                        messageFrame.Select();
                                        break;
                                    }
                                }
                            }
                        }
                        // After shortening, srcItem.Name is the temp file's name. The extension is
                        // kept by the shortening, so the extension test below sees the original
                        // extension.
                        string ext = Path.GetExtension(srcItem.Name);

                        // EMediaType is tested as flags. A type with any Image, Music or Video bit
                        // is skipped when the device profile disables that kind of media.
                        if(((type & EMediaType.Image) > 0) && deviceProfileInfo._supportMediaType.isDisablePhoto == true)
                        {
                            passThis = true;
                        }
                        else if(((type & EMediaType.Music) > 0) && deviceProfileInfo._supportMediaType.isDisableMusic == true)
                        {
                            passThis = true;
                        }
                        else if(((type & EMediaType.Video) > 0) && deviceProfileInfo._supportMediaType.isDisableVideo == true)
                        {
                            passThis = true;
                        }
                        else if(ext.ToLower() == ".smp" || ext.ToLower() == ".sap" || ext.ToLower() == ".dcf")
                        {
                            passThis = true;
                        }

                        // Skipped files are counted so that the message below can tell whether
                        // every dropped file was rejected.
                        if(passThis)
                        {
                            // The file is reported to the window as passed and counted. passThis
                            // is cleared so the next file starts from a clean state.
                            xferWindow.FileXferPass();
                            totalPassFileCount ++;
                            passThis = false;
                        }
                        else if(!passThis)
                        {
                            // A new job is created for every queued file and passed by reference
                            // to CopyTo. The JobEnd handler is attached after CopyTo, so it lands
                            // on whatever job object CopyTo leaves in fileJob.
                            IFileJob_ fileJob = new CalleVex.Services.FileServiceImpl.FileJob_();

                            if(srcItem != null)
                            {
                                // A drive target is cast through IDrive_ to IFolder_ so the folder
                                // overload of CopyTo receives it. If target were null, no copy is
                                // set up, but the job is still inserted into the window.
                                if(target is IDrive_)
                                {
                                    srcItem.CopyTo((IFolder_)(IDrive_)target, ref fileJob);
                                }
                                else if(target != null)
                                {
                                    srcItem.CopyTo(target, ref fileJob);
                                }

                                // XferFile_JobEnd is attached to each job separately. Each
                                // finished file therefore raises its own end event.
                                fileJob.JobEnd += new EventHandler<JobEndEventArgs>(XferFile_JobEnd);
                                // In this branch the job goes only into the window, not into
                                // _listFileJob. The window's item count is what decides below
                                // whether anything is shown.
                                xferWindow.InsertFileJob(fileJob,srcItem.Name,srcItem.FullPath);

                                // The running byte total is compared against free space only after
                                // all jobs are queued.
                                fileSize += srcItem.FileInfo.Size;
                            }
                        }
                    }
                    // _freeSpace is in megabytes. For example, 2 MB allows 2 × 1024 × 1024 =
                    // 2,097,152 bytes. The queued jobs are never started when the total is larger.
                    if(fileSize > (_freeSpace * 1024 * 1024))
                    {
                        // In this branch the full-disk check applies on every connection mode,
                        // mass storage included. The return leaves the window unshown and none of
                        // the queued jobs start.
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.CMN_Toast_Transfer_Failed_FullDisk, Res.CMN_Error, MessageBoxOption.OK);
                        return;
                    }
                    // The "not supported" message appears only when nothing was queued and every
                    // dropped file was counted as skipped.
                    if(xferWindow.GetCountTransferItem() > 0)
                    {
                        // The frame's start rectangle uses the centred position computed earlier
                        // together with the window's fixed 415 by 240 size.
                        messageFrame.WidgetStartupRect = new Rect(left, top, xferWindow.Width, xferWindow.Height);
                        // The frame is popped up before the progress maximum is computed, so a
                        // cancelled transfer briefly shows the frame and then closes it.
                        WidgetEventAgent.PopupSubFrame(this, messageFrame, false);
                        // If CalcProgressMaxValue returns false, the transfer is reported as
                        // cancelled and its window is closed unstarted.
                        if(xferWindow.CalcProgressMaxValue())
                        {
                            // Folder monitoring in the explorer widget is paused before the
                            // transfer starts.
                            CTMMonitoringFolderEventArgs process = new CTMMonitoringFolderEventArgs();
                            process.Destination = WidgetEventDestination.Widget_WindowsExplorer_FolderMonitoring;
                            process.EventName = WidgetEventName.FolderMonitoring;
                            process.IsPause = true;
                            WidgetEventAgent.CallEvent(this, process);

                            xferWindow.Start();
                        }
                        else
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.CMN_Toast_Transfer_Cancel, Res.CMN_Ok, MessageBoxOption.OK);
                            messageFrame.Close();
                        }
                    }
                    else
                    {
                        // This equality holds only when every dropped path reached the counting
                        // step as skipped. One file declined at the name-length prompt, or one
                        // file that ended the loop at a duplicate prompt, keeps the message from
                        // appearing.
                        if(value.Length == totalPassFileCount)
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.DTR_NOT_SUPPORT_FILES, DeviceConnection.ModelName, MessageBoxOption.OK);
                        }
                    }
                }
            }
            else if(e.Data.GetDataPresent("ListFormat") || e.Data.GetDataPresent("MusicManager") || e.Data.GetDataPresent("PhotoManager") || e.Data.GetDataPresent("VideoManager") || e.Data.GetDataPresent("MusicPlayer") || e.Data.GetDataPresent("VideoPlayer") || e.Data.GetDataPresent("VideoViewArea") || e.Data.GetDataPresent("ImageViewer"))
            {
                // The first format that yields DraggedData wins. "ListFormat" is tried first, then
                // the media widgets in this fixed order, and finally FileDrop.
                DraggedData dragData = e.Data.GetData("ListFormat",true) as DraggedData;
                // Apart from "ListFormat", each format is read without conversion. Each attempt
                // runs only if every earlier one yielded no DraggedData.
                if(dragData == null)
                {
                    // Media Player에서의 Drag&Drop.
                    dragData = e.Data.GetData("MusicManager") as DraggedData;
                    if(dragData == null)
                    {
                        dragData = e.Data.GetData("PhotoManager") as DraggedData;
                        if(dragData == null)
                        {
                            dragData = e.Data.GetData("VideoManager") as DraggedData;
                            if(dragData == null)
                            {
                                dragData = e.Data.GetData("MusicPlayer") as DraggedData;
                                if(dragData == null)
                                {
                                    dragData = e.Data.GetData("VideoPlayer") as DraggedData;
                                    if(dragData == null)
                                    {
                                        dragData = e.Data.GetData("VideoViewArea") as DraggedData;
                                        if(dragData == null)
                                        {
                                            dragData = e.Data.GetData("ImageViewer") as DraggedData;
                                            if(dragData == null)
                                            {
                                                dragData = e.Data.GetData(DataFormats.FileDrop) as DraggedData;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // selectedItems stays null when no DraggedData was found or its Data is not an
                // IList. That case takes the single-folder branch at the end.
                IList selectedItems = null;
                if(dragData != null)
                {
                    selectedItems = dragData.Data as IList;
                }
                // The login state is read once per drop. It is stored in _ActivateDevice so that
                // LoginPopup below can update it while items are processed.
                ActivateState activeState = LoginCheck();
                _ActivateDevice = activeState;

                if(selectedItems != null)
                {
                    try
                    {                   
                        // An empty list does nothing at all: no window, no message and no login
                        // prompt beyond the check already done.
                        if(selectedItems.Count > 0)
                        {
                            // As in the file branch, a rejected set ends the drop before anything
                            // is queued.
                            if (!CheckTransferFiles(selectedItems))
                            {
                                return;
                            }

                            // firstItem is null whenever the first entry is a DataRow, a
                            // DataRowView, an XmlElement or a string. In that case the parent path
                            // is taken from the row's "FilePath" column instead.
                            IFileSystemObject_ firstItem = selectedItems[0] as IFileSystemObject_;
                            if(target != null)
                            {
                                string parentPath = null;

                                // Items from data-bound lists are DataRow or DataRowView. Their
                                // parent folder comes from the "FilePath" column.
                                if(firstItem == null)
                                {
                                    DataRow dr = selectedItems[0] as System.Data.DataRow;
                                    if(dr != null)
                                    {
                                        // The "FilePath" column holds the full file path, and
                                        // GetDirectoryName strips the file name to give the folder
                                        // used in the comparison below.
                                        parentPath = Path.GetDirectoryName(dr["FilePath"].ToString());
                                    }
                                    else
                                    {
                                        System.Data.DataRowView drv = selectedItems[0] as System.Data.DataRowView;
                                        if(drv != null)
                                        {
                                            parentPath = Path.GetDirectoryName(drv["FilePath"].ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    parentPath = firstItem.ParentPath;
                                }

                                string targetPath = target.FullPath;
                                // Trailing backslashes are trimmed on both sides so that "X\" and
                                // "X" compare equal.
                                if (parentPath != null)
                                    parentPath = parentPath.TrimEnd('\\');
                                if (targetPath != null)
                                    targetPath = targetPath.TrimEnd('\\');

                                // A drop onto the first item's own folder on the same device
                                // connection is treated as a no-op.
                                if (parentPath == targetPath && ((CalleVex.Services.FileServiceImpl.DeviceFolder_)target).Connection.DeviceConnectionID
                                    == ((CalleVex.Services.FileServiceImpl.DeviceFile_)firstItem).Connection.DeviceConnectionID)
                                {
                                    return;
                                }
                            }

                            // The window is sized by the count of dragged entries. This branch
                            // builds it before it knows whether the entries are store XML or
                            // files.
                            FileXferWindow xferWindow = new FileXferWindow(selectedItems.Count);
                            SubFrame messageFrame = new MessageBoxFrame(xferWindow, CalleVex.Common.Resources.Res.SBR_FileTransfering);
                            xferWindow.SubFrameInstance = messageFrame;
                            xferWindow.Owner = this;
                            xferWindow.Width = 415;
                            xferWindow.Height = 240;
                            // This inner try covers building the jobs. The outer try also covers
                            // CheckTransferFiles and the same-folder test above it.
                            try
                            {
                                // XML elements are store items rather than files. They are only
                                // collected as IDs and handed on for download, and no file job is
                                // created for them.
                                if(selectedItems[0] is System.Xml.XmlElement)
                                {
                                    #region Musicmanager
                                    // These type strings start empty. Each one stays empty unless
                                    // a PageInfo or Content node sets it, and is then passed to
                                    // the download unchanged.
                                    string strEPD_Type = string.Empty;
                                    string strPD_Type = string.Empty;
                                    string strPage_Type = string.Empty;
                                    string strPD_Type_Detail = string.Empty;
                                    // total_song_count grows only for Album and RecommendAlbum
                                    // items. Songs, videos and bells add nothing to it.
                                    int total_song_count = 0;
                                    var uidList = new List<string>();
                                    var itemList = new CalleVex.Common.Interfaces.FileService.IFileSystemObject_[selectedItems.Count];
                                    for(int i = 0; i < selectedItems.Count; i++)
                                    {
                                        // Items are collected only when the drag started from one
                                        // of these element kinds. For any other element, uidList
                                        // stays empty.
                                        if(dragData.Element is ContentPresenter || dragData.Element.ToString() == "System.Windows.Controls.Border" || dragData.Element.ToString() == "CalleVex.UI.Controls.ThumbIconCtrl")
                                        {
                                            itemList[i] = selectedItems[i] as CalleVex.Common.Interfaces.FileService.IFileSystemObject_;
                                            XmlElement songItem = selectedItems[i] as XmlElement;
                                            if(songItem != null)
                                            {
                                                // Page and content attributes are read once, from
                                                // the first item's grandparent document, and apply
                                                // to every item in the drop.
                                                if(i == 0)
                                                {
                                                    // The grandparent's markup is copied as text and
                                                    // parsed into a separate document. Reading
                                                    // attributes from that document leaves the dragged
                                                    // nodes untouched. The first item must have at least
                                                    // two ancestors for this to succeed.
                                                    var XmlBase = songItem.ParentNode.ParentNode.OuterXml;
                                                    var xmlDocument = new XmlDocument();
                                                    // With XmlResolver set to null, reparsing the
                                                    // fragment never fetches any external entity or DTD.
                                                    xmlDocument.XmlResolver = null;
                                                    xmlDocument.LoadXml(XmlBase);
                                                    var root = xmlDocument.DocumentElement;
                                                    if(root != null)
                                                    {
                                                        // Only the direct children of the reparsed root are
                                                        // visited. Nested PageInfo or Content nodes deeper
                                                        // in the tree are never seen.
                                                        IEnumerator ienum = root.ChildNodes.GetEnumerator();

                                                        bool isPageInfo = false;
                                                        while(ienum.MoveNext())
                                                        {
                                                            XmlNode node = ienum.Current as XmlNode;
                                                            // The first test sets Normal and records that
                                                            // PageInfo exists. The second refines the page type
                                                            // from the first attribute, and a value other than
                                                            // the three listed leaves Normal in place.
                                                            if(node.Name == "PageInfo")
                                                            {
                                                                strPage_Type = "Normal";
                                                                isPageInfo = true;
                                                            }
                                                            if(node.Name == "PageInfo")
                                                            {
                                                                // Only the first attribute of PageInfo is read, so
                                                                // its position in the XML matters.
                                                                if(node.Attributes[0].Value == "NormalPage")
                                                                {
                                                                    strPage_Type = "Normal";
                                                                }
                                                                else if(node.Attributes[0].Value == "CartPage")
                                                                {
                                                                    strPage_Type = "CartDownload";
                                                                }
                                                                else if(node.Attributes[0].Value == "SaveboxPage")
                                                                {
                                                                    strPage_Type = "Savebox";
                                                                    // The text of the first child carries a one-letter
                                                                    // code. "D" maps to DrmPermanent, "N" to NonDrm, and
                                                                    // both "M" and "V" to MultiMedia. Any other letter
                                                                    // leaves the page type Savebox with no detail type.
                                                                    string drmType = node.FirstChild.InnerText;
                                                                    if(drmType == "D")
                                                                    {
                                                                        strPD_Type_Detail = "DrmPermanent";
                                                                    }
                                                                    else if(drmType == "N")
                                                                    {
                                                                        strPD_Type_Detail = "NonDrm";
                                                                    }
                                                                    else if(drmType == "U")
                                                                    {
                                                                        // For a "U" item, the page type falls back to Normal
                                                                        // and no detail type is set.
                                                                        strPage_Type = "Normal";
                                                                    }
                                                                    else if(drmType == "M")
                                                                    {
                                                                        strPD_Type_Detail = "MultiMedia";
                                                                    }
                                                                    else if(drmType == "V")
                                                                    {
                                                                        strPD_Type_Detail = "MultiMedia";
                                                                    }
                                                                }
                                                            }
                                                            else if(node.Name == "Content")
                                                            {
                                                                // int.Parse throws on a missing or non-numeric
                                                                // attribute. The outer catch then logs it and the
                                                                // drop ends with nothing queued.
                                                                int type = int.Parse(node.Attributes[0].Value);
                                                                // Normal is the EPD value for every content type
                                                                // except 1 and 5. Numbers not listed below leave the
                                                                // PD type as it was, which is empty if no earlier
                                                                // Content node set it.
                                                                strEPD_Type = "Normal";
                                                                // Types 1, 2 and 5 are music. Only 1 and 5 change
                                                                // the EPD type from Normal to an album kind.
                                                                if(type == 1 || type == 2 || type == 5)
                                                                {
                                                                    strPD_Type = "Music";
                                                                    if(type == 1)
                                                                    {
                                                                        strEPD_Type = "Album";
                                                                    }
                                                                    else if(type == 5)
                                                                    {
                                                                        strEPD_Type = "RecommendAlbum";
                                                                    }
                                                                }
                                                                else if(type == 3)
                                                                {
                                                                    strPD_Type = "MusicVideo";
                                                                }
                                                                else if(type == 4)
                                                                {
                                                                    strPD_Type = "Video";
                                                                }
                                                                else if(type == 6 || type == 8)
                                                                {
                                                                    strPD_Type = "Bell";
                                                                }
                                                                else if(type == 7)
                                                                {
                                                                    strPD_Type = "Ring";
                                                                }
                                                                else if(type == 9)
                                                                {
                                                                    strPD_Type = "Audiobook";
                                                                }
                                                                else if(type == 10)
                                                                {
                                                                    strPD_Type = "Lecture";
                                                                }
                                                                else if(type == 11)
                                                                {
                                                                    strPD_Type = "Game";
                                                                }
                                                            }
                                                        }
                                                        // Whenever the root exists but has no PageInfo
                                                        // child, the page type still ends as Normal. It
                                                        // stays empty only when the root itself is missing.
                                                        if(!isPageInfo)
                                                        {
                                                            strPage_Type = "Normal";
                                                        }
                                                    }
                                                }

                                                // The UID is read from a child element chosen by the
                                                // item's kind. If that child is missing,
                                                // SelectSingleNode returns null, InnerText throws,
                                                // and the inner catch logs the error and marks one
                                                // item as passed.
                                                if(songItem.Name == "Song")
                                                {
                                                    string uid = songItem.SelectSingleNode("SongUid").InnerText;
                                                    uidList.Add(uid);
                                                }
                                                else if(songItem.Name == "Album" || songItem.Name == "RecommendAlbum")
                                                {
                                                    string uid = songItem.SelectSingleNode("AlbumUid").InnerText;
                                                    uidList.Add(uid);
                                                    string song_count = songItem.SelectSingleNode("AlbumSongCount").InnerText;
                                                    // The album's song counts are summed across all
                                                    // dropped albums. For example, two albums of 10 and
                                                    // 12 songs give 22.
                                                    total_song_count += int.Parse(song_count);
                                                }
                                                else if(songItem.Name == "MusicVideo")
                                                {
                                                    string uid = songItem.SelectSingleNode("MusicVideoUid").InnerText;
                                                    uidList.Add(uid);
                                                }
                                                else if(songItem.Name == "Movie")
                                                {
                                                    string uid = songItem.SelectSingleNode("MovieUid").InnerText;
                                                    uidList.Add(uid);
                                                }
                                                else if(songItem.Name == "LiveBell" || songItem.Name == "Ring" || songItem.Name == "Bell")
                                                {
                                                    string uid = songItem.SelectSingleNode("SongUid").InnerText;
                                                    uidList.Add(uid);
                                                    // For bell and ring items, the EPD type becomes the
                                                    // element name. The last such item in the drop
                                                    // decides it for the whole drop.
                                                    strEPD_Type = songItem.Name;
                                                }
                                            }
                                        }                                 
                                    }
                                    // The download is posted to the dispatcher, so it starts after
                                    // this drop handler has returned.
                                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DeviceBrowserDropDelegate(DeviceBrowserDropCompleted), target.FullPath, uidList,strEPD_Type,strPD_Type,strPage_Type,strPD_Type_Detail, total_song_count);
                                    #endregion //Musicmanager
                                }
                                else
                                {
                                    // Local sources and rows from data-bound lists have no source
                                    // connection.
                                    if(selectedItems[0] is LocalFile_ || selectedItems[0] is LocalFolder_ || selectedItems[0] is DataRow || selectedItems[0] is DataRowView || selectedItems[0] is string)
                                    {
                                        // Only the first entry decides the source connection for
                                        // the whole drop. Local files and folders, rows and plain
                                        // strings all get a null source connection.
                                        if (selectedItems[0] is LocalFolder_)
                                        {
                                            // For this model, a folder drop is refused unless the
                                            // device is in mass-storage mode.
                                            if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != ConnectionMode.MassStorage)
                                            {
                                                WidgetEventAgent.MessageBoxPopup(this, Res.CMN_NotSupportDevice);
                                                return;
                                            }
                                        }
                                        xferWindow.SetSrcConnection(null);
                                    }
                                    else if(selectedItems[0] is DeviceFile_)
                                    {
                                        xferWindow.SetSrcConnection(((DeviceFile_)selectedItems[0]).Connection);
                                    }
                                    else
                                    {
                                        xferWindow.SetSrcConnection(((DeviceFolder_)selectedItems[0]).Connection);
                                    }
                                    // The destination connection follows the same rule as in the
                                    // file branch: null for a local folder, otherwise the target's
                                    // DeviceFolder_ connection.
                                    if(target is LocalFolder_)
                                    {
                                        xferWindow.SetDstConnection(null);
                                    }
                                    else
                                    {
                                        xferWindow.SetDstConnection(((DeviceFolder_)target).Connection);
                                    }
                                    // These flags and counters belong to this drop only.
                                    // NotSupportFileCount counts items rejected by the profile
                                    // checks, and totalPassFileCount counts items skipped at a
                                    // duplicate prompt.
                                    double fileSize = 0;
                                    bool passThis = false;
                                    bool isNotSupportPath = false;
                                    bool isDrmFile = false;
                                    bool? applyAll = false;
                                    bool isAllApply = false;
                                    int maxFileNameLength = 0;
                                    int NotSupportFileCount = 0;
                                    int totalPassFileCount = 0;
                                    for(int i = 0; i < selectedItems.Count; i++)
                                    {
                                        // The cast yields null for rows and strings. Those entries
                                        // are resolved to file system objects from their paths
                                        // below.
                                        IFileSystemObject_ item = selectedItems[i] as IFileSystemObject_;

                                        // A device folder cannot be dropped into itself or into
                                        // one of its own subfolders. The target path containing
                                        // the folder path ends the whole drop.
                                        if(item is DeviceFolder_ && target.FullPath.Contains(item.FullPath))
                                        {
                                            WidgetEventAgent.MessageBoxPopup(this, Res.CMN_WrongPath);
                                            return;
                                        }
                                        // Rows from the video player arrive as DataRowView, and
                                        // others as DataRow. An unresolved path skips only that
                                        // row.
                                        if(selectedItems[i] is System.Data.DataRowView || selectedItems[i] is System.Data.DataRow)
                                        {
                                            // The presence of the "VideoPlayer" format decides
                                            // whether rows are read as DataRowView or as DataRow.
                                            // A file system object is then resolved from the
                                            // "FilePath" column.
                                            if(e.Data.GetDataPresent("VideoPlayer"))
                                            {
                                                System.Data.DataRowView datarow = selectedItems[i] as System.Data.DataRowView;
                                                string path = datarow["FilePath"].ToString();
                                                item = FileService_.GetFileSystemObject(null, path);
                                                if(item == null)
                                                {
                                                    CalleVex.Common.Util.OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.ERROR); 
                                                    xferWindow.FileXferPass();
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                DataRow data = selectedItems[i] as System.Data.DataRow;
                                                string path = data["FilePath"].ToString();
                                                // The path is split at the last backslash into
                                                // folder and file name. If no file node can be
                                                // created from them, the path is resolved
                                                // generically instead.
                                                int lastIndex = path.LastIndexOf('\\');
                                                // The split relies on a backslash being present.
                                                // "C:\Music\a.mp3" gives "C:\Music" and "a.mp3". A
                                                // path with no backslash makes Substring throw, and
                                                // the inner catch then handles it.
                                                string dir = path.Substring(0,lastIndex);
                                                string fileName = path.Substring((lastIndex + 1));

                                                LocalFile_ localFile = FileService_.CreateLocalFileNode(dir,fileName);
                                                if(localFile == null)
                                                {
                                                    CalleVex.Common.Util.OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.ERROR);
                                                    item = FileService_.GetFileSystemObject(null, path);
                                                    if(item == null)
                                                    {
                                                        CalleVex.Common.Util.OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.ERROR);
                                                        xferWindow.FileXferPass();
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    item = localFile;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For entries that are not rows, the type of the drag
                                            // source element chooses how the path is found. When
                                            // neither element matches, item keeps the value of the
                                            // cast above.
                                            if(dragData.Element.ToString().Contains("CalleVex.Widget.ContentsManager.QuickListBox"))
                                            {
                                                System.Data.DataRow data = selectedItems[i] as System.Data.DataRow;
                                                if(data != null && data["FilePath"] != null)
                                                {
                                                    string path = data["FilePath"].ToString();
                                                    item = FileService_.GetFileSystemObject(null, path);
                                                    if(item == null)
                                                    {
                                                        CalleVex.Common.Util.OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.ERROR);
                                                        xferWindow.FileXferPass();
                                                        continue;
                                                    }
                                                }
                                            }
                                            else if(dragData.Element.ToString() == "CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls.MediaUriElement")
                                            {
                                                // For the media element source, the path is always
                                                // taken from the first entry, whatever the loop
                                                // index.
                                                string path = selectedItems[0] as string;
                                                item = FileService_.GetFileSystemObject(null, path);
                                                if(item == null)
                                                {
                                                    CalleVex.Common.Util.OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.ERROR);
                                                    xferWindow.FileXferPass();
                                                    continue;
                                                }
                                            }
                                        }
                                        string itemExt = Path.GetExtension(item.FullPath).ToLower();

                                        // Files whose extension contains "mmf" are skipped on
                                        // mass-storage connections.
                                        if(itemExt.Contains("mmf")
                                            && DeviceConnection.ConnectionMode == ConnectionMode.MassStorage)
                                        {
                                            xferWindow.FileXferPass();
                                            continue;
                                        }
                                        // passThis is cleared only after the mmf test, so every
                                        // item that reaches the duplicate check starts unmarked.
                                        passThis = false;

                                        // A new format helper and DRM manager are created for each
                                        // item. The profile here is read from the _connection
                                        // field, while the name-length step below asks
                                        // DeviceConnection for it.
                                        FileFormat fileFormat = new FileFormat();
                                        EMediaType type = fileFormat.RetrieveFileMediaType(item.Name);

                                        DRMManager drmManager = new DRMManager();

                                        DeviceProfileInfo _deviceProfileInfo = _connection.GetDeviceProfileInfo() as DeviceProfileInfo;

                                        // Unlike the file branch, the device is asked here with
                                        // the item's name rather than its full path.
                                        bool isSame = IsExistFileInDevice(target.FullPath, item.Name);

                                        // The duplicate handling here marks a file as passed but
                                        // keeps processing it, so later checks still see passThis.
                                        if(target.ChildList.Count == 0 && isSame == true)
                                        {
                                            // Unlike the file branch, no answer ends the loop. A
                                            // Yes keeps the item, a No passes and counts it, and
                                            // the frame is selected after every prompt.
                                            if(applyAll.Value == false)
                                            {
                                                string description = string.Format(CalleVex.Common.Resources.Res.SBR_SameFileExist, item.Name);
                                                var result = WidgetEventAgent.MessageBoxPopupEx(this, TypedMessagePanel.MessageType.QUESTION, Res.CMN_Ok, description, null, MessageBoxOption.YESNO, null, out applyAll, false, Res.CTM_AllApply, 0);

                                                if(result != MessageBoxResult.Yes)
                                                {
                                                    if(applyAll.Value == true)
                                                    {
                                                        isAllApply = true;
                                                    }
                                                    xferWindow.FileXferPass();
                                                    totalPassFileCount ++;
                                                    passThis = true;
                                                }
                                                messageFrame.Select();
                                            }
                                            else if(applyAll.Value == true)
                                            {
                                                if(isAllApply == true)
                                                {
                                                    xferWindow.FileXferPass();
                                                    totalPassFileCount ++;
                                                    passThis = true;
                                                    messageFrame.Select();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Only the first matching child triggers a prompt, and
                                            // break then ends the scan for this file.
                                            foreach(IFileSystemObject_ fileSystemItem in target.ChildList)
                                            {
                                                // The children are scanned with the item's full
                                                // path. The first match either prompts or, after a
                                                // ticked No, is skipped silently, and break then
                                                // ends the scan for this item.
                                                bool isSameDup = IsExistFileCheck(item.FullPath, fileSystemItem.Name);
                                                if(isSameDup == true)
                                                {
                                                    if(applyAll.Value == false)
                                                    {
                                                        string description = string.Format(CalleVex.Common.Resources.Res.SBR_SameFileExist, fileSystemItem.Name);
                                                        var result = WidgetEventAgent.MessageBoxPopupEx(this, TypedMessagePanel.MessageType.QUESTION, Res.CMN_Ok, description, null, MessageBoxOption.YESNO, null, out applyAll, false, Res.CTM_AllApply, 0);

                                                        if(result != MessageBoxResult.Yes)
                                                        {
                                                            if(applyAll.Value == true)
                                                            {
                                                                isAllApply = true;
                                                            }
                                                            xferWindow.FileXferPass();
                                                            totalPassFileCount ++;
                                                            passThis = true;
                                                        }
                                                        messageFrame.Select();
                                                        break;
                                                    }
                                                    else if(applyAll.Value == true)
                                                    {
                                                        if(isAllApply == true)
                                                        {
                                                            if(isSameDup == true)
                                                            {
                                                                xferWindow.FileXferPass();
                                                                totalPassFileCount ++;
                                                                passThis = true;
                                                                messageFrame.Select();
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The default-folder rule applies only when the phone
                                        // reported info elements.
                                        if(_connection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                                        {
                                            // isNotSupportFolder is computed afresh for each item.
                                            // It is true when the target path does not contain the
                                            // profile's default folder for the item's kind.
                                            bool isNotSupportFolder = false;

                                            string defaultFolder = null;
                                            // For an enum, GetHashCode returns its underlying
                                            // value, so this reads as (type & Video) == Video. All
                                            // Video bits must be set, unlike the "> 0" tests
                                            // further down.
                                            if((((type).GetHashCode() & ((EMediaType)EMediaType.Video).GetHashCode())).GetHashCode() == ((EMediaType)EMediaType.Video).GetHashCode())
                                            {
                                                // For example, a video default of "Root/Video/x"
                                                // becomes "Root\Video\". A target of
                                                // "Root\Video\Clips" contains it and is accepted,
                                                // while "Root\Music" is flagged.
                                                defaultFolder = GetDefaultFolderInProfile("video", _deviceProfileInfo);
                                                defaultFolder = defaultFolder.Replace('/', '\\');
                                                // The last path segment is dropped and exactly one
                                                // trailing backslash is kept. For example, "a/b/c"
                                                // becomes "a\b\".
                                                defaultFolder = defaultFolder.Substring(0, defaultFolder.LastIndexOf('\\') + 1);
                                                defaultFolder = defaultFolder.TrimEnd('\\');
                                                defaultFolder += @"\";
                                                if(target.FullPath.IndexOf(defaultFolder) < 0)
                                                {
                                                    isNotSupportFolder = true;
                                                }
                                            }
                                            else if(((type).GetHashCode() & ((EMediaType)EMediaType.Image).GetHashCode()).GetHashCode() == ((EMediaType)EMediaType.Image).GetHashCode())
                                            {
                                                defaultFolder = GetDefaultFolderInProfile("photo", _deviceProfileInfo);
                                                defaultFolder = defaultFolder.Replace('/', '\\');
                                                defaultFolder = defaultFolder.Substring(0, defaultFolder.LastIndexOf('\\') + 1);
                                                defaultFolder = defaultFolder.TrimEnd('\\');
                                                defaultFolder += @"\";
                                                if(target.FullPath.IndexOf(defaultFolder) < 0)
                                                {
                                                    isNotSupportFolder = true;
                                                }
                                            }
                                            else if(((type).GetHashCode() & ((EMediaType)EMediaType.Music).GetHashCode()).GetHashCode() == ((EMediaType)EMediaType.Music).GetHashCode())
                                            {
                                                defaultFolder = GetDefaultFolderInProfile("music", _deviceProfileInfo);
                                                defaultFolder = defaultFolder.Replace('/', '\\');
                                                defaultFolder = defaultFolder.Substring(0, defaultFolder.LastIndexOf('\\') + 1);
                                                defaultFolder = defaultFolder.TrimEnd('\\');
                                                // For music, no trailing backslash is added back, so
                                                // "a/b/c" becomes "a\b".
                                                if(target.FullPath.IndexOf(defaultFolder) < 0)
                                                {
                                                    isNotSupportFolder = true;
                                                }
                                            }

                                            // The wrong-folder question is asked at most once per
                                            // drop. After it, isNotSupportPath suppresses it for
                                            // later items, even if the user answered No.
                                            if(isNotSupportFolder && isNotSupportPath == false)
                                            {
                                                isNotSupportPath = true;
                                                string msg = string.Format(Res.DBR_NOT_SUPPORT_FOLDER, target.FullPath);
                                                // The question has no ticked-for-all state. A No
                                                // passes this item in the window without counting
                                                // it, and a Yes lets it continue to the later
                                                // checks.
                                                if(WidgetEventAgent.MessageBoxPopup(this, msg, MessageBoxOption.YESNO) != MessageBoxResult.Yes)
                                                {
                                                    xferWindow.FileXferPass();
                                                    passThis = true;
                                                }
                                                messageFrame.Select();
                                            }
                                        }

                                        // An item already passed by a duplicate or folder prompt
                                        // skips the length and support checks. It also fails the
                                        // passThis test of the login step, so it gets no job.
                                        if(passThis == false)
                                        {
                                            // The same byte-length limit and temp-copy shortening
                                            // as in the file branch apply here. A declined
                                            // shortening skips this item.
                                            maxFileNameLength = FileService_.GetMaxNameLen(DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo, DeviceConnection, item.FullPath);
                                            int nameLength = Encoding.Default.GetByteCount(Path.GetFileNameWithoutExtension(item.FullPath));
                                            if(maxFileNameLength < nameLength)
                                            {
                                                string strLengthErr = string.Format(Res.DTR_IsTransferConvertName, maxFileNameLength);
                                                if(WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, strLengthErr, DeviceConnection.ModelName, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                                                {
                                                    string temppath = null;
                                                    string name = Path.GetFileNameWithoutExtension(item.FullPath);
                                                    string newName = null;

                                                    int sub = 0;
                                                    while(maxFileNameLength < nameLength)
                                                    {
                                                        sub++;
                                                        newName = name.Substring(0,(name.Length - sub));
                                                        nameLength = Encoding.Default.GetByteCount(newName);
                                                    }
                                                    temppath = Path.GetTempPath() + newName + Path.GetExtension(item.FullPath);

                                                    File.Copy(item.FullPath, temppath, true);
                                                    item = FileService_.CreateLocalFileNode(Path.GetDirectoryName(temppath), Path.GetFileName(temppath));
                                                }
                                                else
                                                {
                                                    xferWindow.FileXferPass();
                                                    // A declined shortening passes the item and moves to
                                                    // the next one without counting it in either
                                                    // counter.
                                                    continue;
                                                }
                                            }


                                            // Here the profile lists are used. An empty list
                                            // counts as unsupported only on UMS devices, while a
                                            // non-empty list uses the disable flag of its first
                                            // entry.
                                            if(((type & EMediaType.Image) > 0))
                                            {
                                                if((_deviceProfileInfo._supportMediaType._ImageInfo.Count > 0) && _deviceProfileInfo._supportMediaType._ImageInfo[0].isDisable == true)
                                                {
                                                    passThis = true;
                                                }
                                                else if((_deviceProfileInfo._supportMediaType._ImageInfo.Count == 0) && (DeviceConnection.TypeOfDevice == ConnectedDeviceType.UMS))
                                                {
                                                    passThis = true;
                                                }
                                            }
                                            // The three media tests are separate ifs, not an else
                                            // chain. A type that has bits of more than one kind is
                                            // tested against every matching profile list.
                                            if(((type & EMediaType.Music) > 0))
                                            {
                                                if((_deviceProfileInfo._supportMediaType._MusicInfo.Count > 0) && _deviceProfileInfo._supportMediaType._MusicInfo[0].isDisable == true)
                                                {
                                                    passThis = true;
                                                }
                                                else if((_deviceProfileInfo._supportMediaType._MusicInfo.Count == 0) && (DeviceConnection.TypeOfDevice == ConnectedDeviceType.UMS))
                                                {
                                                    passThis = true;
                                                }
                                            }
                                            if(((type & EMediaType.Video) > 0))
                                            {
                                                if((_deviceProfileInfo._supportMediaType._VideoInfo.Count > 0) && _deviceProfileInfo._supportMediaType._VideoInfo[0].isDisable == true)
                                                {
                                                    passThis = true;
                                                }
                                                else if((_deviceProfileInfo._supportMediaType._VideoInfo.Count == 0) && (DeviceConnection.TypeOfDevice == ConnectedDeviceType.UMS))
                                                {
                                                    passThis = true;
                                                }
                                            }
                                            // As in the file branch, these three extensions are
                                            // skipped whatever the profile allows. itemExt is
                                            // already lower case, so the extra ToLower changes
                                            // nothing.
                                            if(itemExt.ToLower() == ".smp" || itemExt.ToLower() == ".sap" || itemExt.ToLower() == ".dcf")
                                            {
                                                passThis = true;
                                            }

                                            // Unsupported items are counted separately, and they
                                            // are not marked as passed in the transfer window.
                                            if(passThis)
                                            {
                                                NotSupportFileCount ++;
                                                passThis = false;
                                                continue;
                                            }
                                        }

                                        // Once a login attempt has failed, isDrmFile stays true,
                                        // so later subscription files in the drop no longer
                                        // trigger the login check.
                                        if(_ActivateDevice != ActivateState.Activate_device && isDrmFile == false && passThis == false)
                                        {
                                            // IsExistSubScriptionFile decides from the item alone.
                                            // Items that are not subscription files are unaffected
                                            // by the login state.
                                            if(IsExistSubScriptionFile(item))
                                            {
                                                // The login popup is offered only when the target
                                                // market contains "korea". Elsewhere, subscription
                                                // files are skipped outright.
                                                if(_connection.TargetMarket.ToLower().Contains("korea"))  //서비스가 있는 국가는 LoginPopup(Korea 일때만 해당)
                                                {
                                                    // LoginPopup can change _ActivateDevice, so the
                                                    // field is read again right after it. Once a login
                                                    // succeeds, later items skip this check entirely.
                                                    LoginPopup();

                                                    if(_ActivateDevice != ActivateState.Activate_device)
                                                    {
                                                        // A failed login passes this item, and the isDrmFile
                                                        // flag stops the login check for every later item in
                                                        // the drop.
                                                        passThis = true;
                                                        isDrmFile = true;
                                                        xferWindow.FileXferPass();
                                                    }
                                                }
                                                else
                                                {
                                                    passThis = true;
                                                    xferWindow.FileXferPass();
                                                }
                                            }
                                        }
                                        bool isSameInterfaceConnection = false;
                                        // When source and target share the same interface
                                        // connection, the item is moved. Otherwise it is copied.
                                        isSameInterfaceConnection = (GetInterfaceConnection(item) == GetInterfaceConnection(target));

                                        if(!passThis)
                                        {
                                            // A new job is created for every item. MoveTo or
                                            // CopyTo receives it by reference, and the choice
                                            // between them depends only on the interface
                                            // connection comparison above.
                                            IFileJob_ fileJob = new CalleVex.Services.FileServiceImpl.FileJob_();
                                            if(item != null)
                                            {
                                                if(target is IDrive_)
                                                {
                                                    if (isSameInterfaceConnection)
                                                    {
                                                        // A drive target is cast through IDrive_ to
                                                        // IFolder_, so the folder overloads of MoveTo and
                                                        // CopyTo are used.
                                                        item.MoveTo((IFolder_)(IDrive_)target, ref fileJob);
                                                    }
                                                    else
                                                    {
                                                        item.CopyTo((IFolder_)(IDrive_)target, ref fileJob);
                                                    }
                                                }
                                                else if(target != null)
                                                {
                                                    // A device file dropped back into its own folder on
                                                    // the same connection is skipped.
                                                    if (item.ParentPath == target.FullPath && ((DeviceFile_)item).Connection.DeviceConnectionID == ((DeviceFolder_)target).Connection.DeviceConnectionID)
                                                    {
                                                        xferWindow.FileXferPass();
                                                        continue;
                                                    }
                                                    if (isSameInterfaceConnection)
                                                    {
                                                        item.MoveTo(target, ref fileJob);
                                                    }
                                                    else
                                                    {
                                                        item.CopyTo(target, ref fileJob);
                                                    }
                                                }
                                                // The window is given this item's folders just
                                                // before its job is inserted, with the item's name
                                                // and full path.
                                                xferWindow.SetFolder(item.ParentPath, target.FullPath);
                                                xferWindow.InsertFileJob(fileJob, item.Name, item.FullPath);

                                                // _listFileJob is a field, and its count decides
                                                // below whether the transfer window is shown.
                                                _listFileJob.Add(fileJob);
                                                fileJob.JobEnd += new EventHandler<JobEndEventArgs>(XferFile_JobEnd);

                                                // fileSize collects the bytes of queued items, and
                                                // on the free-space check below it is compared
                                                // against _freeSpace in megabytes.
                                                fileSize += item.FileInfo.Size;
                                            }
                                        }
                                    }

                                    if(_listFileJob.Count > 0)
                                    {
                                        // The centring and popup happen only when at least one job
                                        // was queued. The frame is placed exactly as in the file
                                        // branch.
                                        SubFrame parent = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                                        double left = parent.Left + (parent.Width - xferWindow.Width) / 2;
                                        double top = parent.Top + (parent.Height - xferWindow.Height) / 2;

                                        // On mass-storage connections, the free-space check is
                                        // skipped.
                                        if(fileSize > (_freeSpace * 1024 * 1024)  && _connection.ConnectionMode != ConnectionMode.MassStorage)
                                        {
                                            // The full-disk message only skips the popup. The
                                            // queued jobs remain in _listFileJob but are never
                                            // started here.
                                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.CMN_Toast_Transfer_Failed_FullDisk, Res.CMN_Error, MessageBoxOption.OK);
                                        }
                                        else
                                        {
                                            messageFrame.WidgetStartupRect = new Rect(left, top, xferWindow.Width, xferWindow.Height);
                                            WidgetEventAgent.PopupSubFrame(this, messageFrame, false);
                                            // As in the file branch, folder monitoring is paused
                                            // before Start, and a false progress calculation
                                            // reports a cancel and closes the frame.
                                            if(xferWindow.CalcProgressMaxValue())
                                            {
                                                CTMMonitoringFolderEventArgs process = new CTMMonitoringFolderEventArgs();
                                                process.Destination = WidgetEventDestination.Widget_WindowsExplorer_FolderMonitoring;
                                                process.EventName = WidgetEventName.FolderMonitoring;
                                                process.IsPause = true;
                                                WidgetEventAgent.CallEvent(this, process);

                                                xferWindow.Start();
                                            }
                                            else
                                            {
                                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.CMN_Toast_Transfer_Cancel, Res.CMN_Ok, MessageBoxOption.OK);
                                                messageFrame.Close();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no jobs queued, the "not supported" message depends
                                        // on the last item's passThis and on how the pass and
                                        // unsupported counters compare.
                                        if((!passThis && totalPassFileCount != NotSupportFileCount))
                                        {
                                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.DTR_NOT_SUPPORT_FILES, DeviceConnection.ModelName, MessageBoxOption.OK);
                                        }
                                    }
                                }
                            }
                            catch(Exception err)
                            {
                                // Any failure while building jobs is logged and marks one item as
                                // passed. Jobs already queued stay in _listFileJob.
                                Trace.WriteLine(err.Message);
                                // One item is marked as passed for the whole failure, whichever
                                // step threw. The window is not popped up afterwards.
                                xferWindow.FileXferPass();
                            }
                        }
                    }
                    catch(Exception err)
                    {
                        // The outer catch only traces the message. No window is shown and no job
                        // started here is rolled back.
                        Trace.WriteLine(err.Message);
                    }
                }
                else
                {
                    // A dragged folder becomes one job. Its job is started with Begin right away,
                    // instead of through the window's Start, so neither the duplicate, media-type
                    // and free-space checks nor the folder-monitoring pause are applied.
                    IFolder_ source = dragData.Data as IFolder_;
                    // When the dragged data is not a folder either, the drop ends with no message.
                    if(source != null)
                    {
                        // Dropping a folder onto itself does nothing.
                        if(source.FullPath == target.FullPath)
                        {
                            return;
                        }

                        // The window is built for exactly one item, the folder, and is popped up
                        // before the job exists.
                        FileXferWindow xferWindow = new FileXferWindow(1);
                        SubFrame messageFrame = new MessageBoxFrame(xferWindow, CalleVex.Common.Resources.Res.SBR_FileTransfering);
                        xferWindow.SubFrameInstance = messageFrame;
                        xferWindow.Owner = this;
                        xferWindow.Width = 415;
                        xferWindow.Height = 240;
                        // A local folder source gets a null source connection. Any other source is
                        // read as a DeviceFolder_ for its connection.
                        if(source is LocalFolder_)
                        {
                            xferWindow.SetSrcConnection(null);
                        }
                        else
                        {
                            xferWindow.SetSrcConnection(((DeviceFolder_)source).Connection);
                        }
                        if(target is LocalFolder_)
                        {
                            xferWindow.SetDstConnection(null);
                        }
                        else
                        {
                            xferWindow.SetDstConnection(((DeviceFolder_)target).Connection);
                        }
                        SubFrame parent = VisualTreeSearch.FindByParentType(this,typeof(SubFrame)) as SubFrame;
                        double left = parent.Left + (parent.Width - xferWindow.Width) / 2;
                        double top = parent.Top + (parent.Height - xferWindow.Height) / 2;

                        messageFrame.WidgetStartupRect = new Rect(left,top,xferWindow.Width,xferWindow.Height);
                        WidgetEventAgent.PopupSubFrame(this,messageFrame,false);

                        // tmp is passed by reference to CopyTo, and the job left in it is the one
                        // that is inserted, recorded and begun.
                        IFileJob_ tmp = new CalleVex.Services.FileServiceImpl.FileJob_();
                        if(target is IDrive_)
                        {
                            source.CopyTo((IFolder_)(IDrive_)target, ref tmp);
                        }
                        else if(target != null)
                        {
                            source.CopyTo(target, ref tmp);
                        }
                        xferWindow.SetFolder(source.ParentPath, target.FullPath);
                        // Only the folder's name is passed to the window, without a full path as
                        // in the file cases.
                        xferWindow.InsertFileJob(tmp,source.Name);

                        _listFileJob.Add(tmp);
                        tmp.JobEnd += new EventHandler<JobEndEventArgs>(XferFile_JobEnd);
                        // Begin is called on the job directly, after the JobEnd handler is
                        // attached, so XferFile_JobEnd also fires for this folder job.
                        tmp.Begin();
                    }
                }
            }
        }
    }
}
