/*
 * Handles the device browser's UI events: routed-command CanExecute and Executed handlers for the
 * folder tree and the file list, file-service notifications that add or remove rows in the shown
 * list, and callbacks for when file jobs end. After UMS deletes, after every transfer, and after
 * UMS refreshes, RefreshMemoryInfo recomputes used and total space for the drive of the folder
 * selected in the tree and writes them to a text block and a progress bar. The loading overlay
 * follows the IsLoading dependency property: SetLodingView sets it, and OnIsLoadingChanged shows
 * or collapses ui_grdLoading. The handlers share fields of the partial class with other code, such
 * as _currentDir, _driveindex, _lastcreatedfolder, _listFileJob and _refreshing.
 */
#region		System Using Declarations

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using System.IO;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

#endregion

#region		Custom Using Declarations

using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces;
using CalleVex.Common;
using CalleVex.Common.Resources;


#endregion

namespace CalleVex.MainStage.DeviceBrowser
{
    /// <summary>
    /// Interaction logic for DeviceBrowserMainWindow.xaml
    /// </summary>
    public partial class DeviceBrowserMainWindow : UserControl
    {
        #region Internal Event Handlers


        /// <summary>
        /// When a delete job ends, only UMS connections update the memory bar. It uses the folder
        /// selected in the tree and the stored _driveindex.
        /// </summary>
        private void Delete_filejobEnd(object sender, JobEndEventArgs e)
        {
            if (DeviceConnection.ConnectionMode == ConnectionMode.UMS)
            {
                IFileSystemObject_ curObject = ui_trvFolderList.SelectedItem as IFileSystemObject_;

                RefreshMemoryInfo(curObject, _driveindex);
            }
        }

        /// <summary>
        /// A delete notification only hides the loading overlay. It does not change the list
        /// contents.
        /// </summary>
        private void fileJob_Deleted(object sender, DeletedEventArgs e)
        {
            SetLodingView(false);
        }
        /// <summary>
        /// CanExecute is set only when something is selected in the list. Otherwise it keeps its
        /// default of false.
        /// </summary>
        private void CmdToPC_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ui_lsvFileList.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
                return;
            }

        }

        /// <summary>
        /// Only IFile_ entries from the list selection are sent, and selected folders are dropped.
        /// If no files remain, a message box is shown and no upload event is raised.
        /// </summary>
        private void CmdToPC_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            List<IFileSystemObject_> selected = new List<IFileSystemObject_>();

            foreach (IFileSystemObject_ fso in ui_lsvFileList.SelectedItems)
            {
                if (fso is IFile_)
                {
                    selected.Add(fso);
                }
            }

            if (selected.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NOT_SUPPORT_FILES, DeviceConnection.ModelName, MessageBoxOption.OK);
                return;
            }


            // The request goes to the TransferManager, with this connection's ID as the target and
            // the selected files as the sources. senderDeviceID keeps the fixed value that
            // follows.
            DeviceUploadEventArgs args = new DeviceUploadEventArgs();
            args.Destination = WidgetEventDestination.TransferManager;
            args.EventName = WidgetEventName.DeviceUpload;
            args.targetDeviceID = _connection.DeviceConnectionID;
            args.senderDeviceID = -100;
            args.sourceFiles = selected.ToArray();

            WidgetEventAgent.CallEvent(this, args);
        }

        /// <summary>
        /// Looks up the drive that holds the given folder's path and shows its used and total
        /// space. current must be non-null and castable to both DeviceFolder_ and IFolder_, or the
        /// casts here throw.
        /// </summary>
        private void RefreshMemoryInfo(IFileSystemObject_ current, int driveindex)
        {
            IDrive_ currentDrive = FileService_.GetDrive(((DeviceFolder_)current).Connection, ((IFolder_)current).FullPath);

            // If no drive is found or driveindex is -1, nothing is updated and the previous text
            // and bar values stay.
            if (currentDrive != null && driveindex != -1)
            {
                // The storage index is the connection's hardware index when that is positive, and
                // driveindex otherwise. For example, HarewareIndex 0 with driveindex 2 gives
                // storage 2.
                UInt32 storage = 0; // UMS   

                if (((DeviceDrive_)currentDrive).Connection.HarewareIndex > 0)
                {
                    storage = (UInt32)((DeviceDrive_)currentDrive).Connection.HarewareIndex;
                }
                else
                {
                    storage = (UInt32)driveindex;
                }

                Double used = 0;
                Double size = 0;
                // MTP and Bluetooth connections pick a memory type from the folder's path inside
                // the drive instead of using the storage index.
                if (((DeviceDrive_)currentDrive).Connection.ConnectionMode == ConnectionMode.MTP || ((DeviceDrive_)currentDrive).Connection.Parent.IsBluetoothMode)
                {
                    // MTP

                    UInt32 memoryType = 0;
                    string driveName = ((IFileSystemObject_)current).FullPath;
                    // Removes every occurrence of the drive name plus a backslash, leaving the
                    // relative part. For example, "Phone\External Memory\Music" becomes "External
                    // Memory\Music", which gives memoryType 2.
                    driveName = driveName.Replace(((IFileSystemObject_)currentDrive).Name + "\\", "");


                    // The prefix test ignores case because of ToUpper. Any path that matches
                    // neither prefix keeps memoryType 0.
                    if (driveName.ToUpper().StartsWith("INTERNAL MEMORY2"))
                    {
                        memoryType = 1;
                    }
                    else if (driveName.ToUpper().StartsWith("EXTERNAL MEMORY"))
                    {
                        memoryType = 2;
                    }


                    // On Bluetooth, type 2 is folded into type 1 and the generic space queries are
                    // used. Other MTP connections use the Symbian variants with the type
                    // unchanged.
                    if (((DeviceDrive_)currentDrive).Connection.Parent.IsBluetoothMode)
                    {
                        if (memoryType == 2)
                            memoryType = 1;

                        // Byte counts are divided by 1024*1024 to give megabytes as doubles. Free
                        // space goes into the _freeSpace field, not a local, so the value stays on
                        // the control.
                        _freeSpace = (FileService_.GetDriveFreeSpace(((DeviceDrive_)currentDrive).Connection, memoryType) / (1024.0 * 1024));
                        size = (FileService_.GetDriveTotalSpace(((DeviceDrive_)currentDrive).Connection, memoryType) / (1024.0 * 1024));
                    }
                    else
                    {
                        _freeSpace = (FileService_.GetDriveFreeSpaceSymbian(((DeviceDrive_)currentDrive).Connection, memoryType) / (1024.0 * 1024));
                        size = (FileService_.GetDriveTotalSpaceSymbian(((DeviceDrive_)currentDrive).Connection, memoryType) / (1024.0 * 1024));
                    }
                }
                else
                {
                    // UMS connections query space by the storage index chosen above.
                    _freeSpace = (FileService_.GetDriveFreeSpace(((DeviceDrive_)currentDrive).Connection, storage) / (1024.0 * 1024));
                    size = (FileService_.GetDriveTotalSpace(((DeviceDrive_)currentDrive).Connection, storage) / (1024.0 * 1024));
                }

                // Values stay in MB unless used space exceeds 1024 MB; then both used and total
                // switch to GB. For example, size 8192 and free 2048 give used 6144, shown as
                // "6.0GB / 8.0GB". Because only used is tested, 512 used of 4096 shows "512.0MB /
                // 4096.0MB".
                used = size - _freeSpace;

                if (used > 1024)
                {
                    used = used / 1024;
                    size = size / 1024;

                    ui_txInfoSize.Text = used.ToString("F01") + "GB / " + size.ToString("F01") + "GB";
                }
                else
                {
                    ui_txInfoSize.Text = used.ToString("F01") + "MB / " + size.ToString("F01") + "MB";
                }
                ui_pgbInfoSize.Minimum = 0;

                // A zero total would give the bar an empty range, so Maximum falls back to 1.
                if (size == 0)
                    ui_pgbInfoSize.Maximum = 1;
                else
                    ui_pgbInfoSize.Maximum = size;
                ui_pgbInfoSize.Value = used;

                // The drive's display name is shown next to the bar.
                ui_txInfoDriveName.Text = ((IFileSystemObject_)currentDrive).DisplayName;

            }

        }

        /// <summary>
        /// Runs when a transfer ends. It detaches itself so this job cannot call it again, and
        /// drops the job from _listFileJob. The memory bar is refreshed for every connection mode.
        /// </summary>
        private void XferFile_JobEnd(object sender, JobEndEventArgs e)
        {
            IFileJob_ fileJob = sender as IFileJob_;

            fileJob.JobEnd -= XferFile_JobEnd;
            if (fileJob != null)
            {
                // The removal happens while holding _listFileJob's lock.
                lock (_listFileJob)
                {
                    _listFileJob.Remove(fileJob);
                }
            }
            IFileSystemObject_ curObject = ui_trvFolderList.SelectedItem as IFileSystemObject_;
            RefreshMemoryInfo(curObject, _driveindex);
        }

        #region -	Create New Folder	-

        /// <summary>
        /// Picks the first unused name in the sequence SBR_NewFolder, SBR_NewFolder(1),
        /// SBR_NewFolder(2), and so on, by asking the file service whether an object exists at each
        /// path. It then starts an asynchronous create job and returns the new full path, possibly
        /// before the job has finished.
        /// </summary>
        private string CreateNewFolder(IFolder_ folder)
        {
            int counter = 1;
            bool success = false;
            string folderName = Res.SBR_NewFolder;
            string newFolderName = folderName;
            String fullPath = "";

            do
            {
                fullPath = folder.FullPath + "\\" + newFolderName;

                IFileSystemObject_ candidate = FileService_.GetFileSystemObject(((DeviceFolder_)folder).Connection, fullPath);

                if (candidate != null)
                {
                    // counter is post-incremented, so the first collision produces "(1)". The loop
                    // then tests the new name.
                    newFolderName = folderName + "(" + (counter++) + ")";
                    continue;
                }

                IFileJob_ fileJob = new FileJob_();
                // CreateChildFolder takes the job by ref and may replace it. The JobEnd handler is
                // attached to whatever instance comes back, and before Begin, so an early end is
                // still seen.
                folder.CreateChildFolder(ref fileJob, newFolderName);
                fileJob.JobEnd += CreateFolder_JobEnd;
                fileJob.Begin();

                success = true;
            } while (success == false);

            return fullPath;
        }

        /// <summary>
        /// Only failures are acted on, by showing the job's error message. A successful creation
        /// needs nothing here.
        /// </summary>
        private void CreateFolder_JobEnd(object sender, JobEndEventArgs e)
        {
            if (e.JobInfo.Error != JobError.None)
            {
                WidgetEventAgent.MessageBoxPopup(this, e.JobInfo.ErrorMessage, "Error", MessageBoxOption.OK);
                return;
            }
        }

        #endregion

        #region -	FindVisualChild	-

        /// <summary>
        /// Depth-first search that returns the first descendant of type childItem. Each child is
        /// tested before its own subtree, and that subtree is searched before the next sibling.
        /// Returns null when nothing matches.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
    where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        #endregion

        #region -	Can Executes	-

        /// <summary>
        /// For the tree, copy and cut are enabled only for a selected folder that is not a drive. A
        /// selected drive leaves CanExecute at false. For the list, Rename needs at least one
        /// selected item, and every other command needs any selection.
        /// </summary>
        private void CmdCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (sender is TreeView)
            {
                if (ui_trvFolderList.SelectedItem != null &&
                    ui_trvFolderList.SelectedItem is IFolder_)
                {
                    if (ui_trvFolderList.SelectedItem is IDrive_ == false)
                    {
                        e.CanExecute = true;
                    }
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else if (sender is ListView)
            {
                if (e.Command == FSCommands.Rename)
                {
                    e.CanExecute = (ui_lsvFileList.SelectedItems.Count >= 1);
                }
                else
                {
                    if (ui_lsvFileList.SelectedItems.Count > 0)
                    {
                        e.CanExecute = true;
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                }
            }
        }

        /// <summary>
        /// Non-UMS connections follow the same rules as copy and cut. On UMS connections, items
        /// that are both read-only and system are also blocked.
        /// </summary>
        private void CmdDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DeviceConnection.ConnectionMode != ConnectionMode.UMS)     // MTP
            {
                if (sender is TreeView)
                {
                    if (ui_trvFolderList.SelectedItem != null &&
                        ui_trvFolderList.SelectedItem is IFolder_)
                    {
                        if (ui_trvFolderList.SelectedItem is IDrive_ == false)
                        {
                            e.CanExecute = true;
                        }
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                }
                else if (sender is ListView)
                {
                    if (e.Command == FSCommands.Rename)
                    {
                        e.CanExecute = (ui_lsvFileList.SelectedItems.Count >= 1);
                    }
                    else
                    {
                        if (ui_lsvFileList.SelectedItems.Count > 0)
                        {
                            e.CanExecute = true;
                        }
                        else
                        {
                            e.CanExecute = false;
                        }
                    }

                }
            }
            else  // UMS
            {
                if (sender is TreeView)     // folder
                {
                    if (ui_trvFolderList.SelectedItem != null && ui_trvFolderList.SelectedItem is IFolder_)
                    {
                        if (ui_trvFolderList.SelectedItem is IDrive_ == false)
                        {
                            DeviceFolder_ df = ui_trvFolderList.SelectedItem as DeviceFolder_;
                            if (df != null)
                            {
                                // A folder that is only read-only, or only system, stays
                                // deletable. One that is both is not.
                                e.CanExecute = !(df.FileInfo.IsReadOnly && df.FileInfo.IsSystem);
                            }
                        }
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                }
                else if (sender is ListView)   // file
                {
                    if (ui_lsvFileList.SelectedItems.Count > 0)
                    {
                        bool disableDelete = false;

                        foreach (IFileSystemObject_ fso in ui_lsvFileList.SelectedItems)
                        {
                            // A null entry stops the scan, leaving disableDelete as already set.
                            if (fso == null)
                                break;

                            if (fso.FileInfo.IsSystem && fso.FileInfo.IsReadOnly)
                            {
                                disableDelete = true;
                                break;
                            }
                        }

                        if (disableDelete)
                        {
                            e.CanExecute = false;
                        }
                        else
                        {
                            e.CanExecute = true;
                        }
                    }
                    else
                    {
                        e.CanExecute = false;
                    }

                }
            }
        }

        /// <summary>
        /// Select All is disabled once everything is selected. An empty list counts as fully
        /// selected, since 0 equals 0.
        /// </summary>
        private void CmdSelectAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ui_lsvFileList.SelectedItems.Count == ui_lsvFileList.Items.Count)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Unselect All is enabled only when every item is selected, so a partial selection
        /// disables it. An empty list enables it.
        /// </summary>
        private void CmdUnSelectAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ui_lsvFileList.SelectedItems.Count == ui_lsvFileList.Items.Count)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        /// <summary>
        /// Properties are always allowed from the tree. From the list, exactly one item must be
        /// selected.
        /// </summary>
        private void CmdProperty_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (sender is TreeView || ui_lsvFileList.SelectedItems.Count == 1)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Paste needs clipboard data in the custom "FileSystemObject_CB" format. From the tree, a
        /// drive or folder must also be selected.
        /// </summary>
        private void CmdPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (sender is TreeView)
            {
                e.CanExecute = Clipboard.ContainsData("FileSystemObject_CB") &&
                    (ui_trvFolderList.SelectedItem is IDrive_ || ui_trvFolderList.SelectedItem is IFolder_);
            }
            else if (sender is ListView)
            {
                e.CanExecute = Clipboard.ContainsData("FileSystemObject_CB");
            }
        }

        /// <summary>
        /// Depends only on the tree selection, whichever control raised the query.
        /// </summary>
        private void CmdNewFolder_CanExeucte(object sender, CanExecuteRoutedEventArgs e)
        {
            if ((ui_trvFolderList.SelectedItem is IDrive_) ||
                (ui_trvFolderList.SelectedItem is IFolder_))
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        #endregion

        /// <summary>
        /// Empty, so CanExecute stays false for any command routed here.
        /// </summary>
        private void ListViewCmdCopyCutDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Empty, so CanExecute stays false for any command routed here.
        /// </summary>
        private void ListViewCmdPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Events are ignored unless their connection is one of this device's connections, compared
        /// by reference. A new object is appended only when its parent path equals _currentDir,
        /// ignoring case.
        /// </summary>
        private void _fileService_FSObjectCreated(object sender, FSObjectEventArgs e)
        {
            bool isMyDevice = false;
            foreach (IDeviceConnection dc in _device.DeviceConnectionList)
            {
                if (dc == e.Connection)
                {
                    isMyDevice = true;
                    break;
                }
            }

            if (isMyDevice == false)
            {
                return;
            }
            else
            {
                if (_currentDir.ToUpper() == e.Path.ToUpper())
                {
                    ObservableCollection<IFileSystemObject_> listFolder = ui_lsvFileList.ItemsSource as ObservableCollection<IFileSystemObject_>;

                    if (listFolder == null)
                        return;

                    listFolder.Add(e.FileSystemObject);

                    // The folder this control just created is not selected. Instead, once its list
                    // container exists, its name text block is put into edit mode.
                    if (e.FileSystemObject.FullPath == _lastcreatedfolder)
                    {
                        EventHandler selectWhenReadyMethod = null;
                        // The delegate is declared first so the lambda can unsubscribe itself by
                        // name.
                        selectWhenReadyMethod = (ds, de) =>
                        {
                            // StatusChanged can fire several times. The handler acts, and
                            // detaches, only when containers have been generated.
                            if (ui_lsvFileList.ItemContainerGenerator.Status ==
                            System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                            {
                                ui_lsvFileList.ItemContainerGenerator.StatusChanged -= selectWhenReadyMethod;

                                var listViewItem = ui_lsvFileList.ItemContainerGenerator.ContainerFromItem(e.FileSystemObject) as ListViewItem;
                                if (listViewItem != null)
                                {
                                    var tb = VisualTreeSearch.GetDescendantByName(listViewItem, "ui_EditableTxtBlock") as EditableTextBlock;
                                    if (tb != null)
                                    {
                                        tb.IsInEditMode = true;
                                    }
                                }
                            }
                        };

                        ui_lsvFileList.ItemContainerGenerator.StatusChanged += selectWhenReadyMethod;

                        return;
                    }

                    // Any other new object is added to the current list selection.
                    ui_lsvFileList.SelectedItems.Add(e.FileSystemObject);

                }
            }
        }

        /// <summary>
        /// Uses the same device and current-directory filter as creation. It removes the first row
        /// whose FullPath matches exactly, with case mattering here, then stops.
        /// </summary>
        private void _fileService_FSObjectDeleted(object sender, FSObjectEventArgs e)
        {
            bool isMyDevice = false;
            foreach (IDeviceConnection dc in _device.DeviceConnectionList)
            {
                if (dc == e.Connection)
                {
                    isMyDevice = true;
                    break;
                }
            }

            if (isMyDevice == false)
            {
                return;
            }
            else
            {
                string candidateFolderName = e.Path.ToUpper();

                if (_currentDir.ToUpper() == candidateFolderName.ToUpper())
                {
                    ObservableCollection<IFileSystemObject_> listFolder = ui_lsvFileList.ItemsSource as ObservableCollection<IFileSystemObject_>;
                    if (listFolder == null)
                        return;

                    for (int i = 0; i < listFolder.Count; ++i)
                    {
                        if (listFolder[i].FullPath == e.FileSystemObject.FullPath)
                        {
                            listFolder.RemoveAt(i);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// F7 opens a single-selection, files-only picker for each connection of the parent device,
        /// one after another in list order.
        /// </summary>
        private void DeviceBrowserMainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F7)
            {
                foreach (var dc in _connection.Parent.DeviceConnectionList)
                {
                    OpenDeviceWindow selectDriveWindow = new OpenDeviceWindow(dc);

                    selectDriveWindow.MultiSelect = false;

                    selectDriveWindow.FolderSelectable = false;

                    MessageBoxFrame selectDriveFrame = new MessageBoxFrame(
                                                         selectDriveWindow,
                                                         Res.CMN_AddFiles
                                                         );
                    WidgetEventAgent.PopupSubFrame(this,
                                                   selectDriveFrame,
                                                   true);
                    MessageBoxResult result = selectDriveFrame.ReturnMessageBoxResult;
                }
            }
        }
        #region -	Refresh -

        /// <summary>
        /// When a refresh ends, the selected drive's or folder's child list is copied into a new
        /// collection for the list view. The view is scrolled to the top, filter and sort are
        /// applied, the overlay is hidden and _refreshing is cleared. On UMS, the memory bar is
        /// also updated.
        /// </summary>
        private void Refresh_JobEnd(object sender, JobEndEventArgs e)
        {
            ObservableCollection<IFileSystemObject_> childList = null;

            if (ui_trvFolderList.SelectedItem != null)
            {
                if (ui_trvFolderList.SelectedItem is DeviceDrive_)
                {
                    childList = (ui_trvFolderList.SelectedItem as DeviceDrive_).ChildList;
                }
                else if (ui_trvFolderList.SelectedItem is DeviceFolder_)
                {
                    childList = (ui_trvFolderList.SelectedItem as DeviceFolder_).ChildList;
                }

                if (childList != null)
                {
                    // The list view gets its own copy, so filtering or sorting it does not touch
                    // the tree's ChildList.
                    ObservableCollection<IFileSystemObject_> filesToDisplay = new ObservableCollection<IFileSystemObject_>();

                    foreach (IFileSystemObject_ file in childList)
                    {
                        filesToDisplay.Add(file);
                    }

                    ui_lsvFileList.ItemsSource = filesToDisplay;
                    try
                    {
                        // Expects the list view's first visual child to be a Decorator whose child
                        // is a Grid, and scrolls every ScrollViewer directly under that Grid. If
                        // the Grid is missing, the throw below is logged and rethrown. Any other
                        // exception, such as the one from GetChild on a list view with no visual
                        // children, is swallowed.
                        var decorator = VisualTreeHelper.GetChild(ui_lsvFileList, 0) as Decorator;
                        var grid = decorator.Child as Grid;
                        if (grid == null) throw new NotImplementedException();
                        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(grid); i++)
                        {
                            var scrollViewer = VisualTreeHelper.GetChild(grid, i) as ScrollViewer;
                            if (scrollViewer != null)
                            {
                                scrollViewer.ScrollToTop();
                            }
                        }
                    }
                    catch (NotImplementedException)
                    {
                        // Writes a diagnostic line to the console, then rethrows.
                        Console.WriteLine("Error : MultiDragListView 변경되었음 -> MyComputer, DeviceBrowser 코드 수정!!");
                        throw;
                    }
                    catch (Exception) { }
                }
                // Filter and sort run whenever a tree item is selected, even if it had no child
                // list.
                ApplyFileFilter();
                ApplySort();
            }

            SetLodingView(false);

            // Cleared only after the list and overlay are updated.
            _refreshing = false;

            if (DeviceConnection.ConnectionMode == ConnectionMode.UMS)
            {
                IFileSystemObject_ curObject = ui_trvFolderList.SelectedItem as IFileSystemObject_;

                RefreshMemoryInfo(curObject, _driveindex);
            }
        }
        #endregion

        #region TrvFolderList_KeyDown
        /// <summary>
        /// F6 in the tree asks the StageManager to launch the firmware-update widget for this
        /// device.
        /// </summary>
        private void TrvFolderList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F6)
            {
                FirmwareUpgradeEventArgs args = new FirmwareUpgradeEventArgs();
                args.Destination = WidgetEventDestination.StageManager;
                args.EventName = WidgetEventName.LaunchWidget;
                args.WidgetNamespace = "CalleVex.Widget.FirmwareUpdate";
                args.WidgetArgument = "";
                args.Device = _device;

                WidgetEventAgent.CallEvent(this, args);
            }
        }
        #endregion
        #endregion

        #region	Dependency Properties and related functions

        /// <summary>
        /// CLR wrapper over IsLoadingProperty. The visible effect comes from OnIsLoadingChanged.
        /// </summary>
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        /// <summary>
        /// Shows the loading grid for true and collapses it for false. It ignores other objects and
        /// non-bool values.
        /// </summary>
        private static void OnIsLoadingChanged(DependencyObject depObj,
                                               DependencyPropertyChangedEventArgs e)
        {
            DeviceBrowserMainWindow control = depObj as DeviceBrowserMainWindow;
            if (control != null && e.NewValue is bool)
            {
                if ((bool)e.NewValue == true)
                {
                    control.ui_grdLoading.Visibility = Visibility.Visible;
                }
                else
                {
                    control.ui_grdLoading.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Sets the loading overlay through the IsLoading property.
        /// </summary>
        public void SetLodingView(bool visible)
        {
            IsLoading = visible;
        }

        #endregion

        /// <summary>
        /// Sets each flag to true when the device profile disables that media type. It never sets a
        /// flag to false, so the caller's starting values stand for enabled types. The profile must
        /// be a DeviceProfileInfo, or the field access below throws.
        /// </summary>
        private void GetDisableDropTarget(ref bool music, ref bool photo, ref bool video)
        {
            DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

            if (profile._supportMediaType.isDisablePhoto == true)
            {
                photo = true;
            }

            if (profile._supportMediaType.isDisableMusic == true)
            {
                music = true;
            }

            if (profile._supportMediaType.isDisableVideo == true)
            {
                video = true;
            }
        }
    }
}
