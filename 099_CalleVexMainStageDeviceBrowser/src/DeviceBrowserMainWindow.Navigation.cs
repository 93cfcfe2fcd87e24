/*
 * Handles navigation and editing in the device browser window: drag-and-drop targeting in the
 * folder tree and file list, back/forward/up navigation, the address combo box, and renaming of
 * device files and folders. Drops are resolved to the drive or folder under the mouse, or else to
 * the tree's selected item, and then passed to ProcessDrop. The address combo is rebuilt from
 * every browsable connection in _device each time it opens, and typed paths are resolved against
 * those same connections. Renames run as asynchronous file jobs. The edit handlers store _oldName
 * and _oldTxtBlock before starting a job, so Rename_JobEnd can restore the shown text if the job
 * fails.
 */
namespace CalleVex.MainStage.DeviceBrowser
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using CalleVex.Common;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Interfaces.FileService;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Media;
    using CalleVex.Media.DRM;
    using CalleVex.Services.FileServiceImpl;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for DeviceBrowserMainWindow.xaml
    /// </summary>
    public partial class DeviceBrowserMainWindow : UserControl
    {
        /// <summary>
        /// Returns the Connection of a device file, folder or drive, checked in that order, and
        /// null for any other kind of object.
        /// </summary>
        private CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection GetInterfaceConnection(IFileSystemObject_ file)
        {
            if (file is DeviceFile_)
            {
                return ((DeviceFile_)file).Connection;
            }
            else if (file is DeviceFolder_)
            {
                return ((DeviceFolder_)file).Connection;
            }
            else if (file is DeviceDrive_)
            {
                return ((DeviceDrive_)file).Connection;
            }
            else
            {
                return null;
            }
        }
     

        private bool IsExistSubScriptionFile(IFileSystemObject_ obj)
        {
            // Directories are never checked. Only files whose media type matches Image are passed
            // on to the DRM subscription check.
            if (!obj.FileInfo.IsDirectory)
            {
                if (obj.FileMediaType.GetHashCode() != EMediaType.Image.GetHashCode())
                {
                    return false;
                }

                // The DRM call fills these two expiry values by ref, but only its boolean result
                // is used here.
                long rentExpireDate = 0;
                long playExpireDate = 0;
                DRMManager drmManager = new DRMManager();
                if (drmManager.IsSubScription(obj.FullPath, ref rentExpireDate, ref playExpireDate))
                {
                        return true;
                }
            }
           
            return false;
        }

        private void LsvFileList_Drop(object sender, DragEventArgs e)
        {
            // A drop onto a drive or folder row in the list targets that row. A drop onto a file
            // row or onto empty space falls through to the tree's current selection below.
            object target = this.FindListItemUnderMouse(this.ui_lsvFileList);
            if (target != null)
            {
                if (target is IDrive_)
                {
                    this.ProcessDrop((IDrive_)target, e);
                    return;
                }
                else if (target is IFolder_)
                {
                    this.ProcessDrop((IFolder_)target, e);
                    return;
                }
            }

            // Fallback target: the folder or drive selected in the tree, which is the location the
            // list is showing. If neither is selected, the drop is ignored.
            if (this.ui_trvFolderList.SelectedItem is IFolder_)
            {
                this.ProcessDrop(this.ui_trvFolderList.SelectedItem as IFolder_, e);
            }
            else if (this.ui_trvFolderList.SelectedItem is IDrive_)
            {
                IDrive_ drive = this.ui_trvFolderList.SelectedItem as IDrive_;
                this.ProcessDrop(drive, e);
            }
        }

        /// <summary>
        /// Packs the dropped content IDs and their metadata into a download event addressed to the
        /// device, and raises it through WidgetEventAgent. The device ID is taken from _connection,
        /// so that field must be set before a drop completes.
        /// </summary>
        public void DeviceBrowserDropCompleted(string targetPath, List<string> list, string dragItemType, string contentType, string downloadLocation, string saveboxType, int albumTotalSongCount)
        {
            DownloadMsgEventArgs Args = new DownloadMsgEventArgs();
            Args.TargetPath = targetPath;
            Args.Destination = WidgetEventDestination.Device;
            Args.EventName = WidgetEventName.DnldDownload;
            Args.ContentID_List = list;
            Args.DeviceID = _connection.DeviceConnectionID;
            Args.DragItemType = dragItemType;
            Args.ContentType = contentType;
            Args.DownloadLocation = downloadLocation;
            Args.AlbumTotalSongCount = albumTotalSongCount;
            Args.SaveboxType = saveboxType;
            // A fixed marker value, so this download is not treated as a direct drag from the PC.
            Args.MyComputerDirectDragDownload = "NoDirectDrag";

            WidgetEventAgent.CallEvent(this, Args);
        }

        #region Event Handler

        private void TrvFolderList_Drop(object sender, DragEventArgs e)
        {
            // Starts at None, so a drop that lands on no tree item reports no effect to the drag
            // source.
            e.Effects = DragDropEffects.None;

            // Resolves to the deepest visible tree item under the pointer. A drive target goes to
            // the drive overload, and anything else is handled as a folder.
            object target = this.FindTreeItemUnderMouse(this.ui_trvFolderList);
            if (target != null)
            {
                if (target is IDrive_)
                {
                    this.ProcessDrop((IDrive_)target, e);
                }
                else if (target is IFileSystemObject_)
                {
                    this.ProcessDrop((IFolder_)target, e);
                }
            }
            
        }

        private void TrvFolderList_DragEnter(object sender, DragEventArgs e)
        {
            // Always advertises Copy while dragging over the tree; the actual target is only
            // worked out on drop.
            e.Effects = DragDropEffects.Copy;
        }

        /// <summary>
        /// Tests the pointer against the bounds of the visual and all its descendants, in the
        /// visual's own coordinates. A null visual, or any exception while measuring (logged to
        /// Trace), counts as "not over".
        /// </summary>
        private bool IsMousePointOver(Visual target)
        {
            if (target == null)
            {
                return false;
            }

            try
            { 
                Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
                Point mousePos = MouseUtilities.GetMousePosition(target);

                return bounds.Contains(mousePos);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Walks the tree top-down. If the hit item is collapsed, it is returned at once. If it is
        /// expanded, the search recurses into its children and returns the deepest hit, or the item
        /// itself when the pointer is on its header rather than a child. If the containers are not
        /// generated yet, it returns null.
        /// </summary>
        private object FindTreeItemUnderMouse(ItemsControl control)
        {
            if (control.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                foreach (object item in control.Items)
                {
                    // The container is a TreeViewItem, so it can be searched recursively as an
                    // ItemsControl and checked for IsExpanded.
                    ItemsControl i = (ItemsControl)control.ItemContainerGenerator.ContainerFromItem(item);
                    if (this.IsMousePointOver(i))
                    {
                        if (!((TreeViewItem)i).IsExpanded)
                        {
                            return item;
                        }

                        object check = this.FindTreeItemUnderMouse(i);
                        if (check != null)
                        {
                            return check;
                        }

                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first list item whose container contains the pointer, or null if the
        /// containers are not generated yet or no row is hit.
        /// </summary>
        private object FindListItemUnderMouse(ItemsControl control)
        {
            if (control.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                foreach (object item in control.Items)
                {
                    // Containers are always looked up in ui_lsvFileList, whatever control is
                    // passed in.
                    ListViewItem i = (ListViewItem)this.ui_lsvFileList.ItemContainerGenerator.ContainerFromItem(item);
                    if (this.IsMousePointOver(i))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        private void BtnBackward_Click(object sender, RoutedEventArgs e)
        {
            // Freezing brackets the selection change made from history. Keep the true/false pair
            // around SetSelectedItem so that history is left unfrozen afterwards.
            this._folderHistory.Freezing(true);
            this.ui_trvFolderList.SetSelectedItem(this._folderHistory.Backward());
            this._folderHistory.Freezing(false);
        }

        private void BtnForward_Click(object sender, RoutedEventArgs e)
        {
            this._folderHistory.Freezing(true);
            this.ui_trvFolderList.SetSelectedItem(this._folderHistory.Forward());
            this._folderHistory.Freezing(false);
        }

        private void BtnUpfolder_Click(object sender, RoutedEventArgs e)
        {
            // Goes up one level by cutting the tree path at its last backslash, e.g.
            // "D:\music\rock" becomes "D:\music". A path with no backslash, such as a drive root,
            // leaves the selection unchanged.
            IFolder_ folder = this.ui_trvFolderList.SelectedItem as IFolder_;
            if (folder != null)
            {
                int index = folder.TreePath.LastIndexOf('\\');
                if (-1 != index)
                {
                    string parent = folder.TreePath.Substring(0, index);
                    this.ui_trvFolderList.SetSelectedItem(parent);
                }
            }
        }

        #region combobox event

        /// <summary>
        /// Maps a drive's display name back to its Name. It searches the root drives of every
        /// browsable connection in order and returns the first match, or an empty string if none
        /// matches.
        /// </summary>
        private string GetDriveName(string displayName)
        {
            foreach (IDeviceConnection connection in _device.DeviceConnectionList)
            {
                if (connection.CanBeBrowsed)
                {
                    ObservableCollection<IFolder_> root = FileService_.RootFolder(connection);
                    foreach (IFolder_ folder in root)
                    {
                        DeviceDrive_ drive = folder as DeviceDrive_;

                        if (drive != null)
                        {
                            if (drive.DisplayName == displayName)
                            {
                                return drive.Name;
                            }
                        }
                    }
                }
            }

            return String.Empty;
        }

        //// C:\temp\mp3 같은 PC 탐색기 스타일의 경로를 Device 탐색기 스타일의 경로로 변경
        //// 예 : 내 전화기\휴대전화\temp\mp3
        private string ConvertToDisplayPath(string path)
        {
            // Example: with drive Name "E:" and DisplayName "Card", "E:\pics" has its first two
            // characters removed, giving "\pics", which is trimmed to "pics" and returned as
            // "Card\pics". The bare path "E:" becomes just "Card".
            string retPath = path;
            // The drive is looked up only on the connection of the folder selected in the tree,
            // and that selection must be a DeviceFolder_. If no drive matches the path, the path
            // is returned unchanged.
            IDrive_ drive = FileService_.GetDrive(((DeviceFolder_)ui_trvFolderList.SelectedItem).Connection, path);

            if (null != drive)
            {
                string driveName = drive.Name;
                string driveDisplayName = drive.DisplayName;

                retPath = retPath.Remove(0, driveName.Length).TrimStart('\\');
                if (retPath != "")
                {
                    retPath = driveDisplayName + "\\" + retPath;
                }
                else
                {
                    retPath = driveDisplayName;
                }
            }
            
            return retPath;
        }

        private void GoComboURLFolder()
        {
            // The editable text part of the address combo is found by name inside its template.
            TextBox textBox = VisualTreeSearch.GetDescendantByName(ui_cbUrl, "ui_cbUrlText") as TextBox;
            string driveName = textBox.Text;
            // Trailing backslashes are stripped, so "D:\music\" and "D:\music" resolve to the same
            // object.
            driveName = driveName.TrimEnd('\\');

            string retChangedName = String.Empty;
            IFileSystemObject_ obj = null;

            // Each connection is tried in turn, and the first one that resolves the path wins.
            foreach (IDeviceConnection connection in _device.DeviceConnectionList)
            {
                obj = FileService_.GetFileSystemObject(connection, driveName);
                if (null != obj)
                {
                    break;
                }
            }

            if (null == obj)
            {
                // If the path is unknown, an error is shown and the text box is reset to the
                // display form of the current tree selection, so navigation does not change.
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.CMN_WrongPath, Res.CTM_Path);
                retChangedName = ConvertToDisplayPath(((IFolder_)ui_trvFolderList.SelectedItem).TreePath);
                textBox.Text = retChangedName;
                return;
            }
            else if (obj is IFile_)
            {
                // Typing a file path opens the folder that contains the file.
                ui_trvFolderList.SetSelectedItem(obj.Parent.TreePath);
            }
            else if (obj is IFolder_)
            {
                ui_trvFolderList.SetSelectedItem(obj.TreePath);
            }

            // On success, the text box is rewritten in display form using the path as typed.
            retChangedName = ConvertToDisplayPath(driveName);
            textBox.Text = retChangedName;
        }

        /// <summary>
        /// When the selected folder's tree path contains this drive's path, inserts one entry for
        /// each folder level between them, starting at index. Each entry is indented one step
        /// deeper than the last. Returns the index after the last insert, and sets IsSelected so
        /// that later drives are not expanded.
        /// </summary>
        private int ComboAddressInsert(int index, IFileSystemObject_ file, ref bool IsSelected)
        {
            IFolder_ curFolder = ui_trvFolderList.SelectedItem as IFolder_;

            if (curFolder != null && curFolder.TreePath.Contains(file.TreePath))
            {
                // 현재 선택된 폴더 경로에 현재 노드가 포함되어 있다면(하위 폴더) 하위폴더들을 ComboBox에 추가한다.
                IsSelected = true;

                // Example: for the selected path "D:\music\rock" and the drive path "D:",
                // childPath is "\music\rock" and splits to "", "music", "rock". The indent starts
                // at 1 (the single segment of "D:"), which gives the entries music at indent 1
                // with path D:\music, and rock at indent 2 with path D:\music\rock.
                string childPath = curFolder.TreePath.Replace(file.TreePath, "");
                string[] folderList = childPath.Split('\\');
                string path = file.TreePath;

                int indent = file.TreePath.Split('\\').Length;

                for (int i = 0; i < folderList.Length; i++)
                {
                    // Empty segments, such as the one before the leading backslash, are skipped
                    // and do not advance the indent.
                    if (folderList[i] != "")
                    {
                        AddressInfo retAddr = new AddressInfo(indent++, "/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png", folderList[i], path + "\\" + folderList[i]);
                        ui_cbUrl.Items.Insert(index++, retAddr);
                        path += "\\";
                        path += folderList[i];
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Rebuilds the drop-down each time it opens. Every drive of every browsable connection is
        /// listed at indent 0, and the folder chain of the current selection is spliced in directly
        /// under the first drive that contains it.
        /// </summary>
        private void CbUrl_DropDownOpened(object sender, EventArgs e)
        {
            ui_cbUrl.Items.Clear();
            TextBox textBox = VisualTreeSearch.GetDescendantByName(ui_cbUrl, "ui_cbUrlText") as TextBox;
            int index = 0;
            bool IsSelected = false;

            // Converts each drive's phone drive type to the image path shown beside its entry.
            ImagePhoneDriveTypeConverter converter = new ImagePhoneDriveTypeConverter();

            foreach (IDeviceConnection connection in _device.DeviceConnectionList)
            {
                if (connection.CanBeBrowsed)
                {
                    ObservableCollection<IFolder_> root = FileService_.RootFolder(connection);
                    foreach (IFolder_ folder in root)
                    {
                        DeviceDrive_ drive = folder as DeviceDrive_;
                        if (drive != null)
                        {
                            string driveImagePath = (string)converter.Convert(drive.PhoneDriveType, typeof(ImageSource), null, null);
                            AddressInfo retAddr = new AddressInfo(0, driveImagePath, drive.DisplayName, drive.TreePath);
                            ui_cbUrl.Items.Insert(index++, retAddr);

                            // Once one drive has expanded the current folder chain, later drives
                            // are listed flat.
                            if (!IsSelected)
                            {
                                index = this.ComboAddressInsert(index, drive, ref IsSelected);
                            }
                        }
                    }
                }
            }
        }

        private void CbUrl_DropDownClosed(object sender, EventArgs e)
        {
            // When an entry is picked, its string form is copied into the text box and resolved as
            // if typed. If the list closes with nothing selected, the text and the current folder
            // stay as they are.
            TextBox textBox = VisualTreeSearch.GetDescendantByName(ui_cbUrl, "ui_cbUrlText") as TextBox;

            if (ui_cbUrl.SelectedItem != null)
            {
                string TreePath = ui_cbUrl.SelectedItem.ToString();
                textBox.Text = TreePath;
                this.GoComboURLFolder();
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The file filter is reapplied on every change to the search text.
            this.ApplyFileFilter();
        }

        #endregion
        /// <summary>
        /// Renames a file from the list. Escape or an unchanged name does nothing. A name already
        /// used by another item in the list reverts the text. Otherwise the adjusted name is
        /// confirmed and a rename job is started.
        /// </summary>
        private void ListViewFileName_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            if (e.Reason == TextChangedResultReason.Escape || e.OldValue == e.NewValue)
            {
                return;
            }

            ListViewItem parent = (ListViewItem)VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(ListViewItem));
            IFileSystemObject_ file = parent.Content as IFileSystemObject_;
            
            if (file != null)
            {
                // Names are compared exactly, case included, against every item currently shown in
                // the list.
                foreach (IFileSystemObject_ child in ((ItemsControl)this.ui_lsvFileList).Items)
                {
                    if (child.Name == e.NewValue)
                    {
                        this._oldTxtBlock = VisualTreeSearch.GetDescendantByName(parent, "ui_EditableTxtBlock") as EditableTextBlock;
                        this._oldTxtBlock.Text = e.OldValue;
                        return;
                    }
                }

                string fileName = e.NewValue;
                if (file is DeviceFile_)
                {
                    // Over USB, a new name typed without any dot keeps the old extension:
                    // "song.mp3" renamed to "track" becomes "track.mp3". A new name that already
                    // contains a dot is used as typed.
                    if ((((DeviceFile_)file).Connection.ConnectionMode == ConnectionMode.USB) && (e.NewValue.IndexOf('.') < 0))
                    {
                        int lastDotPos = e.OldValue.LastIndexOf('.');
                        if (-1 != lastDotPos)
                        {
                            string extension = e.OldValue.Substring(lastDotPos);
                            fileName += extension;
                        }
                    }
                }

                // The old name and the text block are stored before the job starts, so
                // Rename_JobEnd can restore them on failure. The text block shows the final name
                // at once.
                this._oldName = e.OldValue;
                this._oldTxtBlock = VisualTreeSearch.GetDescendantByName(parent, "ui_EditableTxtBlock") as EditableTextBlock;
                this._oldTxtBlock.Text = fileName;
                if (true == FilenameChangeAlert(e.OldValue, fileName))
                {
                    IFileJob_ result = new FileJob_();

                    file.Rename(ref result, fileName);
                    // The JobEnd handler is attached before Begin so that the end of the job is
                    // not missed.
                    result.JobEnd += new EventHandler<CalleVex.Common.Interfaces.FileService.JobEndEventArgs>(this.Rename_JobEnd);
                    result.Begin();
                }
                else
                {
                    // If the extension change is refused, the original name is put back in the
                    // text block and no job runs.
                    this._oldTxtBlock.Text = this._oldName;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false only when the user answers No to an extension-change warning, or when the
        /// names cannot be parsed as paths. Extensions are compared case-insensitively, so ".MP3"
        /// and ".mp3" match and no prompt is shown.
        /// </summary>
        private bool FilenameChangeAlert(string oldname, string newname)
        {
            bool retVal = true;
            try
            {
                string oldExt = Path.GetExtension(oldname);
                string newExt = Path.GetExtension(newname);
                //// 원본과 입력한파일의 확장자가 다르면 알림 메시지창을 보여준다..
                if (oldExt.ToUpper() != newExt.ToUpper())
                {
                    if (WidgetEventAgent.MessageBoxPopup(this, Res.SBR_FilenameChangeAlert, Res.CDB_CONTEXT_RENAME, MessageBoxOption.YESNO) == MessageBoxResult.No)
                    {
                        retVal = false;
                    }
                }
            }
            catch (ArgumentException)
            {
                // Path.GetExtension throws ArgumentException for names containing invalid path
                // characters. This is reported as a restricted file name and cancels the rename.
                WidgetEventAgent.MessageBoxPopup(this, Res.CMN_MSG_RestrictFileName, "Error");
                retVal = false;
            }

            return retVal;
        }

        private void TreeViewFolderName_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            // Folder renames are refused for a device whose model name contains "S3550" unless it
            // is connected over USB.
            if (this.DeviceConnection.ModelName.Contains("S3550") && this.DeviceConnection.ConnectionMode != ConnectionMode.USB)
            {
                //// 위즈캔버스는 USB 연결 시에만 폴더 수정이 가능
                return;
            }

            if (e.Reason == TextChangedResultReason.Escape || e.OldValue == e.NewValue)
            {
                return;
            }

            TreeViewItem parent = (TreeViewItem)VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(TreeViewItem));
            IFileSystemObject_ header = parent.Header as IFileSystemObject_;
            if (header != null)
            {
                IFolder_ selectedItem = this.ui_trvFolderList.SelectedItem as IFolder_;
                // A selection with no parent, such as a drive root, cannot be renamed.
                if (null == selectedItem || null == selectedItem.Parent)
                {
                    return;
                }

                ////Rename하려는 이름이 폴더안 파일에 존재하는지 검사.
                foreach (IFileSystemObject_ child in ((DeviceFolder_)selectedItem.Parent).ChildList)
                {
                    if (child.Name == e.NewValue)
                    {
                        this._oldTxtBlock = VisualTreeSearch.GetDescendantByName(parent, "ui_EditableTxtBlock") as EditableTextBlock;
                        if (null == this._oldTxtBlock)
                        {
                            return;
                        }

                        this._oldTxtBlock.Text = e.OldValue;
                        return;
                    }
                }

                // Rename fills the job by ref, and the handler is attached before Begin. _oldName
                // and _oldTxtBlock are also set before Begin so that Rename_JobEnd can use them.
                IFileJob_ result = new FileJob_();
                header.Rename(ref result, e.NewValue);
                result.JobEnd += new EventHandler<CalleVex.Common.Interfaces.FileService.JobEndEventArgs>(this.Rename_JobEnd);
                this._oldName = e.OldValue;
                this._oldTxtBlock = VisualTreeSearch.GetDescendantByName(parent, "ui_EditableTxtBlock") as EditableTextBlock;
                result.Begin();
            }
        }

        /// <summary>
        /// On any non-success result, the edited text block is reverted to _oldName. An error
        /// message is shown for every failure except cancellation. It uses the job's own error
        /// text, or a generic rename-failed message when that text is empty.
        /// </summary>
        private void Rename_JobEnd(object sender, CalleVex.Common.Interfaces.FileService.JobEndEventArgs e)
        {
            if (e.JobInfo.Error != CalleVex.Common.Interfaces.FileService.JobError.Success)
            {
                if (this._oldTxtBlock != null)
                {
                    this._oldTxtBlock.Text = this._oldName;
                }

                if (e.JobInfo.Error != CalleVex.Common.Interfaces.FileService.JobError.Canceled)
                {
                    string msg = string.Empty;
                    if (e.JobInfo.ErrorMessage == string.Empty || e.JobInfo.ErrorMessage == string.Empty)
                    {
                        msg = Res.CMN_Rename_Fail;
                    }
                    else
                    {
                        msg = e.JobInfo.ErrorMessage;
                    }

                    WidgetEventAgent.MessageBoxPopup(this, msg, "Error");
                }
            }
        }

        private void StackPanel_Drop(object sender, DragEventArgs e)
        {
            // A drop clears the highlight through the DragLeave handler. Passing null for the
            // event arguments is fine because that handler does not read them.
            this.StackPanel_DragLeave(sender, null);
        }

        private void StackPanel_DragEnter(object sender, DragEventArgs e)
        {
            StackPanel target = sender as StackPanel;
            if (target != null)
            {
                // Highlights the panel with a translucent brush for as long as the drag is over
                // it.
                target.Background = new SolidColorBrush(Color.FromArgb(175, 194, 218, 248));
            }
        }

        private void StackPanel_DragLeave(object sender, DragEventArgs e)
        {
            StackPanel target = sender as StackPanel;
            if (target != null)
            {
                //// ComboBox 컨트롤은 자식 컨트롤에 TextBox를 가지고 있어서 여기에 Drop 이벤트가 올라 오는듯...
                target.Background = null;
            }
        }

        /// <summary>
        /// Builds a name that is not yet used in the folder on the given connection. For "a.txt"
        /// with isAddCopyText set, it tries "a" + SBR_NewName + ".txt" first, then the same name
        /// with "(1)", "(2)" and so on inserted before ".txt", until no object exists at that path.
        /// </summary>
        private string GetNewName(string folder, string name, bool isAddCopyText, IDeviceConnection dc)
        {
            int index = 1;
            string newName = string.Empty;

            ////basicName은 폴더명에 .을 쓸 경우 기존 확장자 잘못 분리해냄.. 확장자 분리방식 다른걸로 바꿈.
            string basicName = Path.GetFileNameWithoutExtension(folder + "\\" + name);
            string extension = Path.GetExtension(folder + "\\" + name);

            if (isAddCopyText)
            {
                // Without copy text, the first name tried is the base name with the extension left
                // off. Any retries add the copy text, a counter and the extension back.
                newName = basicName + Res.SBR_NewName + extension;
            }
            else
            {
                newName = basicName;
            }

            string filePath = string.Empty;
            // The loop only ends when GetFileSystemObject returns null for the candidate path, so
            // each pass costs one device lookup.
            while (true)
            {
                filePath = folder + "\\" + newName;
                IFileSystemObject_ obj = null;
                    obj = CalleVex.Services.FileServiceImpl.FileService_.GetFileSystemObject(dc, filePath);
                if (null == obj)
                {
                    break;
                }

                newName = basicName + Res.SBR_NewName + "(" + index++ + ")" + extension;
            }

            return newName;
        }
        #endregion
    }
}
