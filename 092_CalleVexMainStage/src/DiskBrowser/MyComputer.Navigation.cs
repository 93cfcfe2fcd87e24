/*
 * Handles navigation and drag-and-drop for the disk browser's folder tree, file list and address
 * combo box. A drop on the tree is hit-tested by walking the generated containers recursively
 * against the pointer position, and the folder found goes to ProcessDrop. Back, forward, up and
 * the address box move the tree's selection through SetSelectedItem. The address text is derived
 * from a TreePath by dropping its first segment and then the My Computer segment. In-place renames
 * in the list and tree start a file job whose JobEnd handler resets the text block captured when
 * the edit finished, and search terms are remembered in _searchList before ApplyFileFilter runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Util;

namespace CalleVex.MainStage.DiskBrowser
{
    public partial class MyComputer : UserControl
    {
        #region Properties

        /// <summary>
        /// Packs a direct drop from My Computer into a RequestDownload event for the download
        /// manager. The drop target travels in MyComputerDirectDragDownload, and every other
        /// argument is copied into the event unchanged.
        /// </summary>
        public void MyComputerbrowserDropCompleted(
            string targetPath,
            List<string> list,
            string dragItemType,
            string contentType,
            string downloadLocation,
            string saveboxType,
            int albumTotalSongCount)
        {
            // for My Computer direct DragDrop to Device with download queue 
            DownloadMsgEventArgs e = new DownloadMsgEventArgs()
            {
                Destination = WidgetEventDestination.DownloadManager,
                EventName = WidgetEventName.RequestDownload,
                ContentID_List = list,
                DeviceID = -10,
                DragItemType = dragItemType,
                ContentType = contentType,
                DownloadLocation = downloadLocation,
                SaveboxType = saveboxType,
                AlbumTotalSongCount = albumTotalSongCount,
                MyComputerDirectDragDownload = targetPath
            };
            // The event is only dispatched here and nothing is returned, so any result of the
            // download request reaches this control only through whatever WidgetEventAgent raises
            // later.
            WidgetEventAgent.CallEvent(this, e);
        }
        #endregion

        #region Methods

        #region UI Event Handlers
        private void TrvFolderList_Drop(object sender, DragEventArgs e)
        {
            // Effects starts as None, so the drop is refused unless a folder is found under the
            // pointer and ProcessDrop changes it.
            e.Effects = DragDropEffects.None;

            object dispRow = FindTreeItemUnderMouse(ui_trvFolderList);

            if (dispRow != null)
            {
                // The My Computer node is rejected before the folder test. An object that matched
                // both interfaces would therefore never reach ProcessDrop.
                if (dispRow is CalleVex.Common.Interfaces.FileService.IMyComputer_)
                {
                    return;
                }

                if (dispRow is CalleVex.Common.Interfaces.FileService.IFolder_)
                {
                    ProcessDrop((CalleVex.Common.Interfaces.FileService.IFolder_)dispRow, e);
                }
            }
        }

        private void TrvFolderList_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag entering the tree is offered as a copy, and the actual target is only
            // checked on drop.
            e.Effects = DragDropEffects.Copy;
        }

        private bool IsMousePointOver(System.Windows.Media.Visual target)
        {
            if (target == null)
            {
                return false;
            }

            try
            {
                // GetDescendantBounds covers the target and all of its visual descendants,
                // including the children of an expanded tree item.
                Rect bounds = System.Windows.Media.VisualTreeHelper.GetDescendantBounds(target);

                if (!(target is ListViewItem))
                {
                    // For anything other than a list row, only the top 22 units of the bounds
                    // count. The area of an item's expanded children below that band therefore
                    // does not match.
                    bounds.Height = 22;
                }

                // The pointer is taken relative to the target, so it is in the same coordinate
                // space as the bounds.
                Point point = MouseUtilities.GetMousePosition(target);

                return bounds.Contains(point);
            }
            catch (Exception exceptionObj)
            {
                // Hit-test failures are only traced, and the method then falls through to report
                // no hit.
                System.Diagnostics.Trace.WriteLine(exceptionObj.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Unlike IsMousePointOver, this keeps the full subtree bounds. It decides whether the
        /// pointer is anywhere inside an expanded item, so FindTreeItemUnderMouse knows to search
        /// that item's children.
        /// </summary>
        private bool IsMousePointOverWithChild(System.Windows.Media.Visual target)
        {
            if (target == null)
            {
                return false;
            }

            try
            {
                Rect bounds = System.Windows.Media.VisualTreeHelper.GetDescendantBounds(target);
                Point point = MouseUtilities.GetMousePosition(target);

                return bounds.Contains(point);
            }
            catch (Exception exceptionObj)
            {
                System.Diagnostics.Trace.WriteLine(exceptionObj.StackTrace);
            }

            return false;
        }

        private object FindTreeItemUnderMouse(ItemsControl control)
        {
            // Until the generator has created the containers, ContainerFromItem cannot return
            // them, so the search reports nothing instead of guessing.
            if (control.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                foreach (var item in control.Items)
                {
                    System.Windows.Controls.ItemsControl subControl = (System.Windows.Controls.ItemsControl)control.ItemContainerGenerator.ContainerFromItem(item);

                    // Collapsed items are matched only by their header band through
                    // IsMousePointOver. Expanded items are first matched by their whole subtree,
                    // and then their children are searched.
                    if (((TreeViewItem)subControl).IsExpanded == false)
                    {
                        if (IsMousePointOver(subControl))
                        {
                            return item;
                        }
                    }
                    else
                    {
                        if (IsMousePointOverWithChild(subControl))
                        {
                            // The recursion returns the deepest item under the pointer. If no
                            // child matches, for example when the pointer is on the expanded
                            // item's own header, the expanded item itself is returned.
                            object secondItem = FindTreeItemUnderMouse(subControl);
                            if (secondItem != null)
                            {
                                return secondItem;
                            }
                            return item;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Like FindTreeItemUnderMouse, but for the flat file list. Containers always come from
        /// ui_lsvFileList, whichever control is passed in.
        /// </summary>
        private object FindListItemUnderMouse(ItemsControl control)
        {
            if (control.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                foreach (var item in control.Items)
                {
                    System.Windows.Controls.ListViewItem subControl = (ListViewItem)this.ui_lsvFileList.ItemContainerGenerator.ContainerFromItem(item);

                    if (IsMousePointOver(subControl))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        private void BtnBackward_Click(object sender, RoutedEventArgs e)
        {
            // The history is frozen only around SetSelectedItem, and Backward's result is passed
            // straight to it as the new selection. Forward below uses the same bracket.
            _folderHistory.Freezing(true);
            ui_trvFolderList.SetSelectedItem(_folderHistory.Backward());
            _folderHistory.Freezing(false);
        }

        private void BtnForward_Click(object sender, RoutedEventArgs e)
        {
            _folderHistory.Freezing(true);
            ui_trvFolderList.SetSelectedItem(_folderHistory.Forward());
            _folderHistory.Freezing(false);
        }

        private void BtnUpfolder_Click(object sender, RoutedEventArgs e)
        {
            IFolder_ currentFolder = ui_trvFolderList.SelectedItem as IFolder_;

            if (currentFolder != null)
            {
                // Search last '\' character.
                int pos = currentFolder.TreePath.LastIndexOf('\\');

                // Up goes to the TreePath with its last segment cut off, so
                // "Desktop\MyComputer\C:\Music" becomes "Desktop\MyComputer\C:". A path with no
                // '\' is already at the top, so nothing happens.
                if (pos != -1)
                {
                    string path = currentFolder.TreePath.Substring(0, pos);
                    ui_trvFolderList.SetSelectedItem(path);
                }
            }
        }

        private void GoComboURLFolder()
        {
            TextBox urlText = VisualTreeSearch.GetDescendantByName(ui_cbUrl, "ui_cbUrlText") as TextBox;
            string path = urlText.Text;
            // The trailing '\' is trimmed so that "C:\" and "C:" resolve to the same object.
            path = path.TrimEnd('\\');

            // This also guards the path[1] index below, so an empty or one-character entry is
            // ignored.
            if (path.Length < 2) return;

            if (!path.StartsWith(
                CalleVex.Common.Resources.Res.SBR_Desktop))
            {
                // A second character ':' marks a drive path, which is rooted under My Computer,
                // for example "C:\Music" becomes SBR_Desktop\SBR_MyComputer\C:\Music. Any other
                // relative entry is rooted directly under the desktop.
                if (path[1] == ':')
                {
                    path = CalleVex.Common.Resources.Res.SBR_Desktop +
                        "\\" +
                        CalleVex.Common.Resources.Res.SBR_MyComputer +
                        "\\" + path;
                }
                else
                {
                    path = CalleVex.Common.Resources.Res.SBR_Desktop +
                        "\\" + path;
                }
            }

            string str = String.Empty;
            IFileSystemObject_ fso = FileService_.GetFileSystemObject(null, path);

            if (fso == null)
            {
                WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.ERROR, Res.CMN_WrongPath, Res.CTM_Path, MessageBoxOption.OK);
                // On an unknown path the box is put back to the currently selected tree folder,
                // using the same stripping as the success branch below.
                str = ((IFileSystemObject_)(IFolder_)ui_trvFolderList.SelectedItem).TreePath;

                if (str.IndexOf('\\') >= 0)
                {
                    // Drops the first segment, which is the desktop root, for example
                    // "Desktop\MyComputer\C:\Music" becomes "MyComputer\C:\Music".
                    str = str.Remove(0, str.IndexOf('\\') + 1);
                }

                if (str.IndexOf('\\') >= 0)
                {
                    // Removes the My Computer segment so that drive paths read as "C:\Music". This
                    // only happens when a '\' is left, so a bare "MyComputer" stays as it is.
                    str = str.Replace(CalleVex.Common.Resources.Res.SBR_MyComputer + @"\", "");
                }

                urlText.Text = str;
            }
            else
            {
                if (fso is IFile_)
                {
                    // A file path opens the folder containing the file, because the tree selects
                    // folders only.
                    ui_trvFolderList.SetSelectedItem(fso.Parent.TreePath);
                }
                else if (fso is IFolder_)
                {
                    ui_trvFolderList.SetSelectedItem(fso.TreePath);
                }

                str = path;

                if (str.IndexOf('\\') >= 0)
                {
                    str = str.Remove(0, str.IndexOf('\\') + 1);
                }

                if (str.IndexOf('\\') >= 0)
                {
                    str = str.Replace(CalleVex.Common.Resources.Res.SBR_MyComputer + @"\", "");
                }

                urlText.Text = str;
            }
        }

        /// <summary>
        /// Inserts one combo entry for each path segment between file and the selected folder,
        /// starting at index, and returns the next free index. For example, with file "X\Y" (2
        /// segments) and selection "X\Y\A\B", relativePath is "\A\B". A is then inserted at level 2 and B
        /// at level 3. The empty segment that comes before the first '\' is skipped. IsSelected is
        /// set as soon as the selection lies under file, so the caller expands only one branch.
        /// </summary>
        private int ComboAddressInsert(int index, IFileSystemObject_ file, ref bool IsSelected)
        {
            IFolder_ selectFolder = (ui_trvFolderList.SelectedItem as IFolder_);

            // Contains is a substring test on the two TreePaths. Only when it passes is anything
            // inserted and IsSelected raised.
            if (selectFolder != null && selectFolder.TreePath.Contains(file.TreePath))
            {
                IsSelected = true;

                string relativePath = selectFolder.TreePath.Replace(file.TreePath, "");
                string[] items = relativePath.Split('\\');
                string _path = file.TreePath;

                // The level number starts at the segment count of file's own path, so the inserted
                // entries sit one level deeper than file.
                int _j = +file.TreePath.Split('\\').Length;
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i] != "")
                    {
                        AddressInfo myAddress = new AddressInfo(
                            _j++,
                            "/images/myComputer/Icon16/16x16_empty_folder_icon.png",
                            items[i],
                            _path + "\\" + items[i]
                            );

                        ui_cbUrl.Items.Insert(index++, myAddress);

                        // _path grows by one segment after each insert, so each entry carries the
                        // full TreePath down to its own segment.
                        _path += "\\";
                        _path += items[i];
                    }
                }
            }

            return index;
        }

        private void CbUrl_DropDownOpened(object sender, EventArgs e)
        {
            // The list is rebuilt from scratch on every open, so it always reflects the current
            // tree selection and the drives present at that moment.
            ui_cbUrl.Items.Clear();

            TextBox urlText = VisualTreeSearch.GetDescendantByName(ui_cbUrl, "ui_cbUrlText") as TextBox;

            // The displayed text drops the first TreePath segment, and then the My Computer
            // segment if a '\' remains, matching GoComboURLFolder.
            string str = ((IFolder_)ui_trvFolderList.SelectedItem).TreePath.Remove(0, ((IFolder_)ui_trvFolderList.SelectedItem).TreePath.IndexOf('\\') + 1);

            if (str.IndexOf('\\') >= 0)
            {
                str = str.Replace(CalleVex.Common.Resources.Res.SBR_MyComputer + @"\", "");
            }

            urlText.Text = str;

            // i is the running insert position. Each Insert uses i++, and each ComboAddressInsert
            // call returns the position after the entries it added.
            int i = 0;
            AddressInfo myDesktop = new AddressInfo(
                            0,
                            @"/Images/myComputer/icon/Screenview.png",
                            CalleVex.Common.Resources.Res.SBR_Desktop,
                            CalleVex.Common.Resources.Res.SBR_Desktop
                    );
            ui_cbUrl.Items.Insert(i++, myDesktop);

            AddressInfo myDocument = new AddressInfo(
               1,
               @"/images/myComputer/Icon16/16x16_empty_folder_icon.png",
               CalleVex.Common.Resources.Res.SBR_MyDocument,
               CalleVex.Common.Resources.Res.SBR_Desktop + "\\" + CalleVex.Common.Resources.Res.SBR_MyDocument
               );
            ui_cbUrl.Items.Insert(i++, myDocument);

            bool IsSelected = false;
            // At this point IsSelected is still false, so the My Documents branch is always tried
            // first. Later drives and folders are expanded only while no branch has claimed the
            // selection.
            i = ComboAddressInsert(i, FileService_.GetSpecialObject(_rootFolder, FileService_.SpecialObjectType.MyDocument), ref IsSelected);

            AddressInfo myComputer = new AddressInfo(
              1,
             @"/images/myComputer/icon/Mycomputer.png",
              CalleVex.Common.Resources.Res.SBR_MyComputer,
              CalleVex.Common.Resources.Res.SBR_Desktop + "\\" + CalleVex.Common.Resources.Res.SBR_MyComputer
              );
            ui_cbUrl.Items.Insert(i++, myComputer);
            ImageDriveTypeConverter conv = new ImageDriveTypeConverter();

            MyComputer_ myCom = (MyComputer_)FileService_.GetSpecialObject(_rootFolder, FileService_.SpecialObjectType.MyComputer);

            for (int j = 0; j < myCom.ChildList.Count; j++)
            {
                LocalDrive_ drive = (LocalDrive_)myCom.ChildList[j];
                // The converter's result is used as an image path string for the drive's icon.
                string driveTypeImg = (string)conv.Convert(drive.DriveType, typeof(System.Windows.Media.ImageSource), null, null);
                AddressInfo driveInfo = new AddressInfo(
                    2,
                    driveTypeImg,
                    drive.DisplayName,
                    drive.TreePath
                    );
                ui_cbUrl.Items.Insert(i++, driveInfo);

                if (!IsSelected) i = ComboAddressInsert(i, drive, ref IsSelected);
            }

            Desktop_ desktop = (Desktop_)FileService_.GetSpecialObject(_rootFolder, FileService_.SpecialObjectType.Desktop);

            // Desktop children are taken from index 2 onward, so the first two children are not
            // listed here. Children that are not folders are skipped.
            for (int k = 2; k < desktop.ChildList.Count; k++)
            {
                IFolder_ folder = (desktop.ChildList[k] as IFolder_);

                if (folder != null)
                {
                    AddressInfo desktopFolderInfo = new AddressInfo(
                     1,
                     @"/images/myComputer/Icon16/16x16_empty_folder_icon.png",
                        folder.DisplayName,
                        folder.TreePath
                    );
                    ui_cbUrl.Items.Insert(i++, desktopFolderInfo);

                    if (!IsSelected) i = ComboAddressInsert(i, folder, ref IsSelected);
                }
            }
        }

        private void CbUrl_DropDownClosed(object sender, EventArgs e)
        {
            TextBox urlText = VisualTreeSearch.GetDescendantByName(ui_cbUrl, "ui_cbUrlText") as TextBox;

            // With a chosen entry, its string form replaces the box text after the usual
            // stripping. With nothing chosen, GoComboURLFolder navigates to whatever text is
            // already in the box.
            if (ui_cbUrl.SelectedItem != null)
            {
                string str = ui_cbUrl.SelectedItem.ToString();

                if (str.IndexOf('\\') >= 0)
                {
                    str = str.Remove(0, str.IndexOf('\\') + 1);
                }

                if (str.IndexOf('\\') >= 0)
                {
                    str = str.Replace(CalleVex.Common.Resources.Res.SBR_MyComputer + @"\", "");
                }

                urlText.Text = str;
            }

            GoComboURLFolder();
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Matching is a case-insensitive prefix test. Matches are only written to the trace
            // output and change nothing on screen.
            foreach (string item in _searchList)
            {
                if (item.ToUpper().StartsWith(ui_txbSearch.Text.ToUpper()))
                {
                    System.Diagnostics.Trace.WriteLine(item);
                }
            }
            System.Diagnostics.Trace.WriteLine("--- Find ----");
        }

        private void Search_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Search terms are remembered once each, for the suggestion list built in
                // OnComboKeyUp.
                if (!_searchList.Contains(ui_txbSearch.Text))
                {
                    _searchList.Add(ui_txbSearch.Text);
                }

                ApplyFileFilter();
            }
        }

        private void ui_EditableTxtBlock_EditableTextChanging(object sender, RoutedEventArgs e)
        {
            // Marks an in-place edit as in progress. Both EditableTextChanged handlers clear this
            // flag when the edit ends.
            _isTextChanging = true;
        }

        /// <summary>
        /// ListView의 파일명을 변경함.
        /// </summary>
        private void ListViewFileName_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            _isTextChanging = false;

            ListViewItem lvi = null;
            IFileSystemObject_ fso = null;

            lvi = VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(System.Windows.Controls.ListViewItem)) as ListViewItem;
            if (lvi != null)
            {
                fso = lvi.Content as IFileSystemObject_;
                if (fso != null)
                {
                    // The old name and the row's text block are captured before any early return,
                    // so ListViewRename_JobEnd and the extension prompt can restore the text
                    // later.
                    _oldListViewName = e.OldValue;
                    _oldListViewTextBlock = VisualTreeSearch.GetDescendantByName(lvi, "ui_EditableTxtBlock") as EditableTextBlock;
                }
            }

            if (e.Reason == TextChangedResultReason.Cancel || e.OldValue == e.NewValue) return;
            // Objects that FileService_ does not report as deletable are not renamed.
            if (!FileService_.IsDeletableObject(fso)) return;

            if (fso != null)
            {
                if (!FilenameChangeAlert(e.OldValue, e.NewValue))
                {
                    // If the user declines the extension change, the edited text is put back right
                    // away and no job is started.
                    _oldListViewTextBlock.Text = _oldListViewName;
                    return;
                }

                IFileJob_ fj = new FileJob_();
                fso.Rename(ref fj, e.NewValue);
                // JobEnd is subscribed before Begin, so a job that finishes during Begin still
                // reaches the handler.
                fj.JobEnd += new EventHandler<JobEndEventArgs>(ListViewRename_JobEnd);
                fj.Begin();
            }
        }

        /// <summary>
        /// 사용자가 이름을 변경했을때 확장자가 문제를 일으킬 수 있다는 경고를 보여줌.
        /// </summary>
        private bool FilenameChangeAlert(string oldname, string newname)
        {
            string srcEx = System.IO.Path.GetExtension(oldname);
            string dstEx = System.IO.Path.GetExtension(newname);

            // The extensions are compared case-insensitively, so "a.MP3" to "a.mp3" passes
            // silently. Both "a.mp3" to "a.txt" and "a" to "a.txt" ask first, because GetExtension
            // gives "" when there is no extension.
            if (srcEx.ToUpper() != dstEx.ToUpper())
            {
                if (WidgetEventAgent.MessageBoxPopup(this, Res.SBR_FilenameChangeAlert, Res.CDB_CONTEXT_RENAME, MessageBoxOption.YESNO) == MessageBoxResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// TreeView의 폴더명을 변경함.
        /// </summary>
        private void TreeViewFolderName_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            _isTextChanging = false;

            TreeViewItem tvi = null;
            IFileSystemObject_ fso = null;

            tvi = VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(System.Windows.Controls.TreeViewItem)) as TreeViewItem;
            if (tvi != null)
            {
                fso = tvi.Header as IFileSystemObject_;

                if (fso != null)
                {
                    _oldTreeViewName = e.OldValue;
                    _oldTreeViewTextBlock = VisualTreeSearch.GetDescendantByName(tvi, "ui_EditableTxtBlock") as EditableTextBlock;
                }
            }

            // Unlike the list rename, a folder rename in the tree has no deletable check and no
            // extension prompt.
            if (e.Reason == TextChangedResultReason.Cancel || e.OldValue == e.NewValue) return;
            if (fso != null)
            {
                IFileJob_ fj = new FileJob_();
                fso.Rename(ref fj, e.NewValue);
                fj.JobEnd += new EventHandler<JobEndEventArgs>(TreeViewRename_JobEnd);
                fj.Begin();
            }
        }

        private void ListViewRename_JobEnd(object sender, JobEndEventArgs e)
        {
            // When the error is InvalidFilename nothing is done here. In every other case the text
            // block captured at edit end is set back to the old name, and any failure other than
            // Success shows the job's error message.
            if (e.JobInfo.Error != JobError.InvalidFilename)
            {
                if (_oldListViewTextBlock != null && _oldListViewName != null)
                {
                    _oldListViewTextBlock.Text = _oldListViewName;
                }

                if (e.JobInfo.Error != JobError.Success)
                {
                    WidgetEventAgent.MessageBoxPopup(this, e.JobInfo.ErrorMessage, "Error", MessageBoxOption.OK);
                }
            }
        }

        private void TreeViewRename_JobEnd(object sender, JobEndEventArgs e)
        {
            // Works like ListViewRename_JobEnd, but uses the text block and name captured from the
            // tree edit.
            if (e.JobInfo.Error != JobError.InvalidFilename)
            {
                if (_oldTreeViewTextBlock != null && _oldTreeViewName != null)
                {
                    _oldTreeViewTextBlock.Text = _oldTreeViewName;
                }

                if (e.JobInfo.Error != JobError.Success)
                {
                    WidgetEventAgent.MessageBoxPopup(this, e.JobInfo.ErrorMessage, "Error", MessageBoxOption.OK);
                }
            }
        }

        private void OnComboKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void OnComboKeyUp(object sender, KeyEventArgs e)
        {
            this.lastDownedKey = e.Key;

            // Navigation and commit keys (Up, Down, Return, Escape and IME processing) leave the
            // suggestion list alone. Any other key rebuilds it.
            if (e.Key != Key.Down)
                if (e.Key != Key.Up)
                    if (e.Key != Key.ImeProcessed)
                        if (e.Key != Key.Return)
                            if (e.Key != Key.Escape)
                            {
                                (this.ui_cmbSearch.ItemsSource as ObservableCollection<string>).Clear();

                                // The list was just cleared, so if the text is empty or equals
                                // lastkeyword no suggestions are added and the dropdown closes
                                // below.
                                if ((sender as ComboBox).Text != this.lastkeyword)
                                    if ((sender as ComboBox).Text != "")
                                    {
                                        foreach (string item in _searchList)
                                        {
                                            if (item.ToUpper().StartsWith((sender as ComboBox).Text.ToUpper()))
                                            {
                                                (this.ui_cmbSearch.ItemsSource as ObservableCollection<string>).Add(item);
                                            }
                                        }
                                    }

                                // The dropdown is open exactly when at least one remembered term
                                // starts with the typed text.
                                if (ui_cmbSearch.Items.Count > 0)
                                    ui_cmbSearch.IsDropDownOpen = true;
                                else
                                    ui_cmbSearch.IsDropDownOpen = false;
                            }

            TextBox txtBox = (sender as ComboBox).Template.FindName("PART_EditableTextBox", (sender as ComboBox)) as TextBox;
            if (e.Key == Key.Return)
            {
                // Return prefers a highlighted suggestion over the typed text, records it once in
                // _searchList and applies the filter. Selecting the text lets the next typing
                // replace it.
                string keyword = (sender as ComboBox).SelectedItem as string;
                if (keyword == null) keyword = (sender as ComboBox).Text;

                if (!_searchList.Contains(keyword))
                {
                    _searchList.Add(keyword);
                }

                ApplyFileFilter();

                if (txtBox != null)
                {
                    txtBox.SelectAll();
                }
            }
            else if (e.Key == Key.Escape)
            {
                (sender as ComboBox).Text = "";
                (this.ui_cmbSearch.ItemsSource as ObservableCollection<string>).Clear();
                // Escape empties both the text and the suggestions and closes the dropdown.
                this.ui_cmbSearch.IsDropDownOpen = false;
            }
            else
            {
                if (txtBox != null)
                {
                    // For Up, Down, IME processing and ordinary typing, the caret is put at the
                    // end of the text.
                    txtBox.CaretIndex = txtBox.Text.Length;
                }
            }
        }

        private void StackPanel_Drop(object sender, DragEventArgs e)
        {
            // A drop ends the drag, so it clears the highlight through the same path as DragLeave.
            // That handler reads only sender, so the null event argument is never touched.
            StackPanel_DragLeave(sender, null);
        }

        private void StackPanel_DragEnter(object sender, DragEventArgs e)
        {
            StackPanel p = sender as StackPanel;

            if (p != null)
            {
                // A translucent fill marks the panel as the current drag target until DragLeave or
                // Drop clears it.
                p.Background = new SolidColorBrush(Color.FromArgb(175, 194, 218, 248));
            }
        }

        private void StackPanel_DragLeave(object sender, DragEventArgs e)
        {
            StackPanel p = sender as StackPanel;

            if (p != null)
            {
                p.Background = null;
            }
        }

        private void ui_brdThumbnailViewItem_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ui_btnTransferToDevice_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            List<DeviceItemMgr> connections = null;

            {
                // The device list is fetched again on every click, so the menu shows the
                // connections present at that moment.
                connections =
            (List<DeviceItemMgr>)DeviceDownloadHelper.GetDeviceList();
            }

            ui_menuTransferToDevice.Items.Clear();

            IDevice parent = null;

            foreach (var item in connections)
            {
                MenuItem newMenuItem = new MenuItem();
                newMenuItem.Header = item.DisplayName;
                newMenuItem.DataContext = item.DeviceConnection;
                newMenuItem.Click += new RoutedEventHandler(SendToDeviceMenuItem_Click);

                if (parent != null)
                {
                    // A separator goes between neighbouring entries whose connections have
                    // different parents. Grouping follows the list order as given, and entries are
                    // not sorted.
                    if (parent != item.DeviceConnection.Parent)
                    {
                        ui_menuTransferToDevice.Items.Add(new Separator());
                    }
                }

                // Connections flagged IsDisableAllFiles still appear in the menu, but disabled.
                if (item.DeviceConnection.IsDisableAllFiles == true)
                {
                    newMenuItem.IsEnabled = false;
                }

                ui_menuTransferToDevice.Items.Add(newMenuItem);

                parent = item.DeviceConnection.Parent;
            }

            // The menu is opened only when there is at least one device entry.
            if (ui_menuTransferToDevice.Items.Count != 0)
            {
                ui_menuTransferToDevice.IsOpen = true;
            }
        }

        private void ui_btnTransferToDevice_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops the right-click context menu from opening, so the
            // device menu appears only through the left-button handler above.
            e.Handled = true;
        }
        #endregion
        #endregion
    }
}
