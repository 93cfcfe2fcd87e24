/*
 * Drives the folder tree and file list of the disk browser. Picking a folder in the tree starts a
 * listing job, copies the folder's children into a fresh collection for the list view, and updates
 * the address box, its icon, the item count and the history. File service create and delete events
 * keep that list view collection in step with the selected folder. Double-clicking opens folders
 * or hands files to other widgets by media type. RootFolderInit runs once from a timer, binds the
 * root folders and selects the starting path, and it sets the pending-selection path that
 * TrvFolderList_ItemSelected later matches against.
 */
namespace CalleVex.MainStage.DiskBrowser
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using CalleVex.Common;
    using CalleVex.Common.Interfaces.FileService;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Services.FileServiceImpl;
    using CalleVex.UI;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using MSjogren.Samples.ShellLink;

    public partial class MyComputer : UserControl
    {
        /// <summary>
        /// CmdProperty를 실행할 수 있는지를 결정
        /// </summary>
        /// <param name="sender">작업이 발생한 컨트롤</param>
        /// <param name="e">실행할 수 있는지에 대한 결과를 전달하는 변수</param>
        private void CmdProperty_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // From the tree, Properties is enabled for any selection except the MyComputer node.
            // From any other sender, exactly one list item must be selected. Early returns leave
            // CanExecute at its default of false.
            if (sender is TreeView)
            {
                if (ui_trvFolderList.SelectedItem is IMyComputer_)
                {
                    return;
                }
            }
            else if (ui_lsvFileList.SelectedItems.Count != 1)
            {
                return;
            }

            e.CanExecute = true;
        }

        /// <summary>
        /// CmdPaste를 실행할 수 있는지를 결정
        /// </summary>
        /// <param name="sender">작업이 발생한 컨트롤</param>
        /// <param name="e">실행할 수 있는지에 대한 결과를 전달하는 변수</param>
        private void CmdPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The MyComputer node holds drives, not a folder you can paste into, so it returns
            // early and the command stays disabled.
            if (ui_trvFolderList.SelectedItem is IMyComputer_)
            {
                return;
            }

            // Both conditions must hold: the clipboard carries the custom "FileSystemObject_CB"
            // format, and the tree selection is a folder.
            e.CanExecute = Clipboard.ContainsData("FileSystemObject_CB") &&
                           ui_trvFolderList.SelectedItem is IFolder_;
        }

        /// <summary>
        /// CmdNewFolder를 실행할 수 있는지 결정
        /// </summary>
        /// <param name="sender">작업이 발생한 컨트롤</param>
        /// <param name="e">실행할 수 있는지에 대한 결과를 전달하는 변수</param>
        private void CmdNewFolder_CanExeucte(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same rule as Paste: a new folder can only be created under a real folder node, so
            // the MyComputer node returns with the command disabled.
            if (ui_trvFolderList.SelectedItem is IMyComputer_)
            {
                return;
            }

            if (ui_trvFolderList.SelectedItem is IFolder_)
            {
                e.CanExecute = true;
                return;
            }

            e.CanExecute = false;
        }

        /// <summary>
        /// FS객체가 생성되었을 때 호출
        /// </summary>
        /// <param name="sender">이벤트 발생 객체</param>
        /// <param name="e">이벤트 변수</param>
        private void _fileService_FSObjectCreatedForMyComputer(object sender, FSObjectEventArgs e)
        {
            string path = string.Empty;

            // If the tree selection is not a folder, path stays empty and the event is ignored,
            // unless the event path is itself empty.
            if (ui_trvFolderList.SelectedItem is IFolder_)
            {
                IFolder_ treeItem = ui_trvFolderList.SelectedItem as IFolder_;
                path = treeItem.TreePath;
            }

            // Paths are compared case-insensitively, so "C:\Data" and "c:\data" count as the same
            // folder.
            if (path.ToUpper() == e.Path.ToUpper())
            {
                // This is the copy built in TrvFolderList_SelectedItemChanged, so the folder's own
                // ChildList is left untouched.
                var list = ui_lsvFileList.ItemsSource as ObservableCollection<IFileSystemObject_>;

                list.Insert(0, e.FileSystemObject);
                ui_lsvFileList.SelectedItems.Add(e.FileSystemObject);

                // Only the folder made by the new-folder command, whose path is kept in
                // _lastcreatedfolder, goes straight into rename mode.
                if (e.FileSystemObject.FullPath == _lastcreatedfolder)
                {
                    EventHandler selectWhenReadyMethod = null;
                    // The ListViewItem for the new entry does not exist until the generator
                    // finishes, so editing is deferred to a StatusChanged handler. The lambda
                    // refers to its own variable so it can unsubscribe itself and run only once.
                    selectWhenReadyMethod = (ds, de) =>
                    {
                        if (ui_lsvFileList.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                        {
                            ui_lsvFileList.ItemContainerGenerator.StatusChanged -= selectWhenReadyMethod;
                            ListViewItem lvi = null;

                            lvi = (ListViewItem)ui_lsvFileList.ItemContainerGenerator.ContainerFromItem(e.FileSystemObject);
                           
                            if (lvi != null)
                            {
                                // Finds the named EditableTextBlock in the item template and
                                // switches it to edit mode so the user can type a name at once.
                                var edit = VisualTreeSearch.GetDescendantByName(lvi, "ui_EditableTxtBlock") as EditableTextBlock;

                                if (edit != null)
                                {
                                    edit.IsInEditMode = true;
                                }
                            }
                        }
                        };

                        ui_lsvFileList.ItemContainerGenerator.StatusChanged += selectWhenReadyMethod;
                }
            }
        }

        /// <summary>
        /// FS객체가 삭제되었을 때 호출
        /// </summary>
        /// <param name="sender">이벤트 발생 객체</param>
        /// <param name="e">이벤트 변수</param>
        private void _fileService_FSObjectDeletedForMyComputer(object sender, FSObjectEventArgs e)
        {
            string path = string.Empty;

            if (ui_trvFolderList.SelectedItem is IFolder_)
            {
                IFolder_ treeItem = ui_trvFolderList.SelectedItem as IFolder_;
                path = treeItem.TreePath;
            }

            if (path.ToUpper() == e.Path.ToUpper())
            {
                var list = ui_lsvFileList.ItemsSource as ObservableCollection<IFileSystemObject_>;

                // Only the first entry with the same FullPath is removed. That FullPath check is
                // case-sensitive, unlike the folder check above.
                foreach (var item in list)
                {
                    if (item.FullPath == e.FileSystemObject.FullPath)
                    {
                        list.Remove(item);
                        // The loop must stop here, because removing from an ObservableCollection
                        // while enumerating it would throw on the next iteration.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 트리뷰에서 Esc키를 누를시 창 닫기
        /// </summary>
        /// <param name="sender">이벤트 발생 객체</param>
        /// <param name="e">이벤트 변수</param>
        private void TrvFolderList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Walks up the visual tree to the hosting SubFrame and closes it. The cast gives
                // null if this control is not inside one.
                var frame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                frame.Close();
            }
        }

        /// <summary>
        /// 폴더 리스팅 후 하위 폴더 리스팅 체크
        /// </summary>
        /// <param name="folder">부모 폴더</param>
        /// <param name="listingCheck">리스팅 체크유무</param>
        private void FolderListing(IFolder_ folder, bool listingCheck)
        {                    
            IFileJob_ job = new FileJob_();
            // The folder fills in the job that will list its children. Nothing runs until Begin is
            // called.
            folder.ListChild(ref job);

            // The JobEnd handler is attached before Begin so the end of the job is not missed.
            // Only calls from a selection change pass true, so expanding a node never shows
            // errors.
            if (listingCheck)
            {
                job.JobEnd += new EventHandler<JobEndEventArgs>(FolderListing_JobEnd);
            }

            job.Begin();
        }

        /// <summary>
        /// 폴더 리스팅 종료시 호출되는 이벤트
        /// </summary>
        /// <param name="sender">이벤트 발생 객체</param>
        /// <param name="e">이벤트 변수</param>
        private void FolderListing_JobEnd(object sender, JobEndEventArgs e)
        {
            // Only PermissionDenied is reported. Other job errors end silently.
            if (e.JobInfo.Error == JobError.PermissionDenied)
            {
                // Queued on the application dispatcher at Render priority, so the alert is shown
                // through the UI thread's queue.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)(() =>
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, e.JobInfo.ErrorMessage, Res.CMN_Ok, MessageBoxOption.None);
                }));
            }
        }

        /// <summary>
        /// 트리뷰 하위폴더 서브아이템 추가되었을 때 호출
        /// </summary>
        /// <param name="sender">이벤트 발생 객체</param>
        /// <param name="e">이벤트 변수</param>
        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            // The handler is attached only to the root item in RootFolderInit. Expanded bubbles up
            // from nested items, so OriginalSource, not sender, is the node that actually
            // expanded.
            var tvi = (TreeViewItem)e.OriginalSource;

            if (tvi.Header is IFolder_)
            {
                // Expanding lists the children without error alerts (false). Non-folder headers
                // are ignored.
                FolderListing((IFolder_)tvi.Header, false);
            }
        }

        /// <summary>
        /// 트리뷰 아이템이 접혔을 때 호출
        /// </summary>
        /// <param name="sender">이벤트 발생 객체</param>
        /// <param name="e">이벤트 변수</param>
        private void TreeViewItem_Collapsed(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 트리뷰 아이템 선택되어 졌을 때 호출
        /// </summary>
        /// <param name="sender">이벤트 발생 객체</param>
        /// <param name="e">이벤트 변수</param>
        private void TrvFolderList_ItemSelected(object sender, RoutedEventArgs e)
        {
            // Stores the selected TreeViewItem in Tag. Double-click and shortcut navigation read
            // it back to expand the current node before selecting a child.
            ui_trvFolderList.Tag = e.OriginalSource;
            IFileSystemObject_ fsObj = ((TreeViewItem)e.OriginalSource).Header as IFileSystemObject_;

            if (fsObj != null)
            {
                _folderHistory.AddHistory(fsObj.TreePath);

                // A pending selection applies only once. Names must have been queued in
                // _selectionList, and the selected folder's TreePath must match _selectionPath
                // case-insensitively.
                if (_selectionList != null && _selectionList.Count > 0 && _selectionPath.ToUpper() == fsObj.TreePath.ToUpper())
                {
                    ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(ui_lsvFileList.ItemsSource);
                    if (view != null)
                    {
                        // Clears the custom sort so items moved to the front stay there.
                        view.CustomSort = null;
                    }

                    var list = ui_lsvFileList.ItemsSource as ObservableCollection<IFileSystemObject_>;
                    ObservableCollection<IFileSystemObject_> dataGridItems = null;
                    dataGridItems = ((IFolder_)ui_trvFolderList.SelectedItem).ChildList;
                    // Iterates the folder's ChildList but edits the list view's copy, so
                    // enumeration is not disturbed. Each matching name, compared
                    // case-insensitively, is moved to index 0 and selected.
                    foreach (var item in dataGridItems)
                    {
                        foreach (var sel in _selectionList)
                        {
                            if (item.Name.ToUpper() == sel.ToUpper())
                            {
                                list.Remove(item);
                                list.Insert(0, item);
                                ui_lsvFileList.SelectedItems.Add(item);
                            }
                        }
                    }

                    // Setting the list to null makes the guard above false on later selections, so
                    // the restore happens only once.
                    _selectionList.Clear();
                    _selectionList = null;
                }
            }
        }

        /// <summary>
        /// 트리뷰 선택된 아이템 변경되었을 때 호출
        /// </summary>
        /// <param name="sender">이벤트 발생 객체</param>
        /// <param name="e">이벤트 변수</param>
        private void TrvFolderList_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ObservableCollection<IFileSystemObject_> childCollection;
            {
                childCollection = null;
                // Starts listing with permission alerts enabled, then takes the folder's
                // ChildList. These casts assume the new selection is a folder.
                FolderListing((IFolder_)e.NewValue, true);
                childCollection = ((IFolder_)e.NewValue).ChildList;

                var tvi = ui_trvFolderList.GetSelectedItem(((IFileSystemObject_)(IFolder_)e.NewValue).TreePath);
                if (tvi != null && !tvi.IsFocused)
                {
                    // Deferred to Render priority so focus and scrolling happen after the tree has
                    // updated for the new selection.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)(() =>
                    {
                        tvi.Focus();
                        tvi.BringIntoView();
                    }));
                }
            }

            _currentPath = ((IFileSystemObject_)(IFolder_)e.NewValue).TreePath;

            var urlbox = VisualTreeSearch.GetDescendantByName(ui_cbUrl, "ui_cbUrlText") as TextBox;
            if (urlbox != null)
            {
                var url = ((IFileSystemObject_)(IFolder_)e.NewValue).TreePath;

                // Removes the first segment of the tree path. If a backslash still remains, the
                // MyComputer label and its separator are removed too. For example,
                // DesktopLabel\MyComputerLabel\C:\Data becomes MyComputerLabel\C:\Data and then
                // C:\Data.
                if (url.IndexOf('\\') >= 0)
                {
                    url = url.Remove(0, url.IndexOf('\\') + 1);
                }

                if (url.IndexOf('\\') >= 0)
                {
                    url = url.Replace(Res.SBR_MyComputer + "\\", "");
                }
                urlbox.Text = url;
            }

            var urlImage = VisualTreeSearch.GetDescendantByName(ui_cbUrl, "ui_cbUrlImage") as Image;
            if (urlImage != null)
            {
                // Picks the address icon by node type. For drives, ImageDriveTypeConverter maps
                // the drive type to an image path. Every other node gets the plain folder icon.
                if (e.NewValue is Desktop_)
                {
                    urlImage.Source = new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/icon/Screenview.png", UriKind.RelativeOrAbsolute));
                }
                else if (e.NewValue is MyComputer_)
                {
                    urlImage.Source = new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/icon/Mycomputer.png", UriKind.RelativeOrAbsolute));
                }
                else if (e.NewValue is LocalDrive_)
                {
                    ImageDriveTypeConverter treeItemImageConverter = new ImageDriveTypeConverter();
                    var connectionPath = (string)treeItemImageConverter.Convert(((LocalDrive_)e.NewValue).DriveType, typeof(ImageSource), null, null);

                    urlImage.Source = new BitmapImage(new Uri(connectionPath, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    urlImage.Source = new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_empty_folder_icon.png", UriKind.RelativeOrAbsolute));
                }
            }

            // Marks whether the user is at the default path built in RootFolderInit, compared
            // case-insensitively.
            if (_currentPath.ToUpper() == _defaultPath.ToUpper())
            {
                _isDefaultPath = true;
            }
            else
            {
                _isDefaultPath = false;
            }

            FileService_.GetDrive(null, ((IFileSystemObject_)(IFolder_)e.NewValue).FullPath);

            if (childCollection != null)
            {
                // A separate collection is bound so that inserts, removals and reordering in the
                // list view never change the folder's own ChildList.
                var fsCollection = new ObservableCollection<IFileSystemObject_>();
                foreach (var item in childCollection)
                {
                    fsCollection.Add(item);
                }
                ui_lsvFileList.ItemsSource = fsCollection;

                try
                {
                    // Walks the list view template (a Decorator, then a Grid) to find its
                    // ScrollViewer and scroll to the top. If the Grid is not found, a message is
                    // shown and the NotImplementedException is thrown again. Any other exception
                    // is ignored, so scrolling is best effort.
                    var lsvBorder = VisualTreeHelper.GetChild(ui_lsvFileList, 0) as Decorator;
                    var lsvGrid = lsvBorder.Child as Grid;
                    if (lsvGrid==null)
                    {
                        throw new NotImplementedException();
                    }

                    for (var i = 0; i < VisualTreeHelper.GetChildrenCount(lsvGrid); i++)
                    {
                        var lsvChild = VisualTreeHelper.GetChild(lsvGrid, i);

                        var lsv = lsvChild as ScrollViewer;
                        if (lsv != null)
                        {
                            lsv.ScrollToTop();
                        }
                    }
                }
                catch (NotImplementedException ex)
                {
                    MessageBox.Show("Error : MultiDragListView 변경되었음 -> MyComputer, DeviceBrowser 코드 수정!!");
                    throw ex;
                }
                catch (Exception)
                {
                }

                // ApplyFileFilter returns the number of hidden entries, and the count shows the
                // rest. For example, 12 children with 3 filtered out shows 9.
                int filecount = ApplyFileFilter();
                ApplySort();

                ui_tbkSelectedItemsInfo.Text = string.Format(Res.SBR_ItemsInfo, childCollection.Count - filecount);
                _curFolderItemsCount = childCollection.Count - filecount;
            }
            else
            {
                ui_tbkSelectedItemsInfo.Text = string.Format(Res.SBR_ItemsInfo, 0);
                _curFolderItemsCount = 0;
            }
        }

        /// <summary>
        /// 장치 파일 리스트에서 더블클릭 했을 때 익스플로어 처럼 동작하기 위함
        /// </summary>
        /// <param name="sender">이벤트 발생 객체</param>
        /// <param name="e">이벤트 변수</param>
        private void LsvFileList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            IFileSystemObject_ treeItem = null;

            // Goes on only when the changed button's state equals the left button's state, as on a
            // normal left double-click.
            if (e.ButtonState == e.LeftButton)
            {
                ListView lsv = sender as ListView;
                if (lsv == null)
                {
                    return;
                }

                // Hit-tests the ListViewItem under the pointer. Double-clicking empty space
                // returns without doing anything.
                ListViewItem lsvItem = VisualTreeSearch.TryFindFromPoint<ListViewItem>(lsv, e.GetPosition(lsv));
                if (lsvItem == null)
                {
                    return;
                }

                var edit = VisualTreeSearch.GetDescendantByName(lsvItem, "ui_EditableTxtBlock") as EditableTextBlock;

                // Leaves rename mode, which the first click may have started, so the double-click
                // opens the item instead of editing its name.
                if (edit != null)
                {
                    edit.IsInEditMode = false;
                }

                treeItem = lsv.ItemContainerGenerator.ItemFromContainer(lsvItem) as IFileSystemObject_;
                if (treeItem != null)
                {
                    // Folders open like in Explorer: the current tree node (from Tag) is expanded,
                    // then the child is selected by its TreePath, which triggers
                    // TrvFolderList_SelectedItemChanged.
                    if (treeItem is IFolder_)
                    {
                        TreeViewItem tvi = ui_trvFolderList.Tag as TreeViewItem;
                        tvi.IsExpanded = true;
                        ui_trvFolderList.SetSelectedItem(treeItem.TreePath);
                    }
                    else
                    {
                        var file = treeItem as IFile_;
                        if (file != null)
                        {
                            if (file.Name.Contains("test_exception_multibox"))
                            {
                                throw new InvalidProgramException("Debug : test dump file");
                            }

                            FileExecute(file);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 파일을 실행한다.(다른 기능으로 이동을 요청한다.)
        /// </summary>
        private void FileExecute(IFile_ file)
        {
            // Shortcuts are resolved to their target first. A target folder is opened in the tree
            // and the method returns. Otherwise the target file's object is dispatched by type
            // below.
            if (Path.GetExtension(file.FullPath).ToUpper() == ".LNK")
            {
                ShellShortcut shortcut = new ShellShortcut(file.FullPath);

                var fullname = shortcut.Path;
                var realfile = FileService_.GetFileSystemObject(null, fullname);

                if (realfile is IFolder_)
                {
                    TreeViewItem tvi = ui_trvFolderList.Tag as TreeViewItem;
                    tvi.IsExpanded = true;
                    ui_trvFolderList.SetSelectedItem(realfile.TreePath);
                    return;
                }
                else
                {
                    file = (IFile_)realfile;
                }
            }

            // The mask keeps only bits 24 to 27, and the switch needs an exact match. For example,
            // 0x03000000 falls to the default alert, and 0x02000123 selects the first case.
            switch (file.FileMediaType & 0x0F000000)
            {
                case 0x02000000:
                    {
                        FileWidgetEventArgs args = new FileWidgetEventArgs();
                        args.EventName = WidgetEventName.FlashingWizardLoadRequest;
                        args.Destination = WidgetEventDestination.FlashingWizard;

                        args.FilePaths = new string[1];
                        args.FilePaths[0] = file.FullPath;

                        WidgetEventAgent.CallEvent(this, args);
                    }

                    break;

                case 0x01000000:
                    {
                        // Type 0x01 files are sent on only if neither flag bit is set. For
                        // 0x01000010 both checks pass and the event is sent. For 0x01000600 both
                        // flag patterns match, so nothing happens and no alert is shown.
                        if ((file.FileMediaType & 0x01000200) != 0x01000200 &&
                            (file.FileMediaType & 0x01000400) != 0x01000400)
                        {
                            FileWidgetEventArgs args = new FileWidgetEventArgs();
                            args.EventName = WidgetEventName.OJTLoadRequest;
                            args.Destination = WidgetEventDestination.OTJProcessor;

                            args.FilePaths = new string[1];
                            args.FilePaths[0] = file.FullPath;

                            WidgetEventAgent.CallEvent(this, args);
                        }
                    }

                    break;
                case 0x04000000:
                    {
                        FileWidgetEventArgs args = new FileWidgetEventArgs();
                        args.EventName = WidgetEventName.EdLoadRequest;
                        args.Destination = WidgetEventDestination.ED;

                        args.FilePaths = new string[1];
                        args.FilePaths[0] = file.FullPath;

                        WidgetEventAgent.CallEvent(this, args);
                    }

                    break;
                default:
                    // Any other media type shows a "not supported" alert instead of sending an
                    // event.
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, Res.SBR_NotSupportedFile, string.Empty, MessageBoxOption.None);
                    break;
            }
        }

        /// <summary>
        /// 모듈 서비스를 가져온다.
        /// </summary>
        private void GetServiceModules()
        {
            // If resolving the service throws, the message is shown and _fileService keeps its
            // previous value.
            try
            {
                _fileService = ServiceManager.Resolve<IFileService_>();
            }
            catch (Exception e)
            {
                MessageBox.Show("MyComputer(GetServiceModules) " + e.Message);
            }
        }

        /// <summary>
        /// 스케쥴 완료 이벤트
        /// </summary>
        /// <param name="sender">스케쥴을 담당하는 타이머 객체</param>
        /// <param name="args">이벤트 변수</param>
        public void RootFolderInit(object sender, EventArgs args)
        {
            // The timer is stopped first, so this setup runs once for each time the timer is
            // started.
            _tm.Stop();
            _rootFolder = FileService_.RootFolder(null);
            ui_trvFolderList.ItemsSource = _rootFolder;

            TreeViewItem tvi = null;
            // The root container may not be generated yet. In that case it is null, and no
            // Expanded or Selected handlers are attached to the tree.
            tvi = (TreeViewItem)ui_trvFolderList.ItemContainerGenerator.ContainerFromIndex(0);

            if (tvi != null)
            {
                tvi.Expanded += new RoutedEventHandler(TreeViewItem_Expanded);
                tvi.Selected += new RoutedEventHandler(TrvFolderList_ItemSelected);
                tvi.IsExpanded = true;
            }

            string path = string.Empty;
            // An explicit start path is used only if the file service resolves it. A drive-letter
            // path such as "C:\Data" gets the Desktop and MyComputer labels in front, to match the
            // tree's paths. Anything else is used as given. An unresolved path leaves path empty.
            if (_initPath != string.Empty)
            {
                var fso = FileService_.GetFileSystemObject(null, _initPath);
                if (fso != null)
                {
                    if (_initPath[1] == ':')
                    {
                        path = Res.SBR_Desktop + "\\" + Res.SBR_MyComputer + "\\" + _initPath;
                    }
                    else
                    {
                        path = _initPath;
                    }
                }
            }
            else
            {
                // _defaultPath is built only when there is no start path. The last visited path
                // wins over the registry monitoring folder.
                _defaultPath = Res.SBR_Desktop + "\\" + Res.SBR_MyComputer + "\\" + RegistryManager.GetMonitoringFolderPath();

                if (_lastPath != string.Empty)
                {
                    path = _lastPath;
                }
                else
                {
                    path = _defaultPath;
                }
            }
            // Selects the MyComputer node before the target path, so its own selection change and
            // listing run first.
            ui_trvFolderList.SetSelectedItem(Res.SBR_Desktop + "\\" + Res.SBR_MyComputer);
            ui_trvFolderList.SetSelectedItem(path);
            _selectionPath = path;
            // Trailing backslashes are trimmed so this matches a TreePath in
            // TrvFolderList_ItemSelected. For example, "...\C:\Data\" becomes "...\C:\Data".
            _selectionPath = _selectionPath.TrimEnd(new char[] {'\\'});
            // Hides the loading view once the tree is bound and the start path has been requested.
            SetLoadingView(false);
        }
    }
}
