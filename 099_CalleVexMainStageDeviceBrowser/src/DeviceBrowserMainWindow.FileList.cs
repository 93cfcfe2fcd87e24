/*
 * Handles the file list of the device browser. When the folder tree's selection changes,
 * TrvFolderList_SelectedItemChanged lists that folder and updates the address box, icon, model
 * name, history and default-path flag. A double click in the list either opens a folder by
 * selecting it in the tree, or builds a play/view event from the file's media family. For
 * connections other than ActiveSync MTP or UMS with a drive, IsUploadSelectedFile first copies the
 * file into the local temp folder and hands the job and event to a waiting dialog. Header clicks
 * pick a comparer and store the header and direction in _lastHeaderClicked/_lastDirection, so
 * ApplySort can reapply them after a filter change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.MainStage.DeviceBrowser
{
    /// <summary>
    /// DeviceBrowserMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DeviceBrowserMainWindow : UserControl
    {
        /// <summary>
        /// The single place where the current folder state (_currentPath, _currentDir, history,
        /// _isDefaultPath) changes. This also runs when the double-click handler opens a folder by
        /// selecting it in the tree.
        /// </summary>
        private void TrvFolderList_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null new value means the selection was cleared; nothing is updated, so the
            // previous folder stays listed.
            if (e.NewValue == null)
                return;

            // An empty ParentPath marks a tree root, which has nothing above it, so the up-folder
            // button is disabled there. The cast expects every tree node to be a DeviceFolder_.
            if (((DeviceFolder_)e.NewValue).ParentPath == "")
                this.ui_btnUpfolder.IsEnabled = false;
            else
                this.ui_btnUpfolder.IsEnabled = true;

            // The listing runs before _currentPath and _currentDir are reassigned below, so during
            // FolderListing those fields still hold the previous folder's values.
            FolderListing((IFolder_)e.NewValue);

            // TreePath feeds the address text, the history and the default-path check; FullPath is
            // stored separately in _currentDir.
            _currentPath = ((IFileSystemObject_)e.NewValue).TreePath;
            _currentDir = ((IFileSystemObject_)e.NewValue).FullPath;

            // The address text box is part of the combo box's template, so it is found by name in
            // the visual tree; when it is not found, the address text is simply not updated.
            TextBox cbTextBox = VisualTreeSearch.GetDescendantByName(this.ui_cbUrl, "ui_cbUrlText") as TextBox;
            if (cbTextBox != null)
            {
                string dispPath = ConvertToDisplayPath(((IFileSystemObject_)e.NewValue).TreePath);
                cbTextBox.Text = dispPath;
            }
            DeviceFolder_ dirInfo = e.NewValue as DeviceFolder_;
            if (dirInfo != null)
            {
                // The model name shown in the info area comes from the connection that owns the
                // selected folder.
                this.ui_txInfoModelName.Text = dirInfo.Connection.ModelName;
            }

            Image urlImage = VisualTreeSearch.GetDescendantByName(this.ui_cbUrl, "ui_cbUrlImage") as Image;
            if (urlImage != null)
            {
                // Drive nodes get an icon picked by their PhoneDriveType. The converter is called
                // directly with a null parameter and culture and returns an image path string,
                // which is loaded as a BitmapImage. All other nodes get the fixed folder icon from
                // the MainStage resources.
                if (e.NewValue is DeviceDrive_)
                {
                    ImagePhoneDriveTypeConverter converter = new ImagePhoneDriveTypeConverter();

                    string path = (string)converter.Convert(((DeviceDrive_)e.NewValue).PhoneDriveType, typeof(ImageSource), null, null);
                    urlImage.Source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    urlImage.Source = new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png", UriKind.RelativeOrAbsolute));
                }
            }

            //Insert Path History
            _folderHistory.AddHistory(((IFileSystemObject_)e.NewValue).TreePath);
            // Both sides are upper-cased, so the comparison ignores case; for example
            // "\Phone\Music" and "\PHONE\MUSIC" count as the default path.
            if (_currentPath.ToUpper() == this._defaultPath.ToUpper())
            {
                _isDefaultPath = true;
            }
            else
            {
                _isDefaultPath = false;
            }
        }

        #region File control

        /// <summary>
        /// The clicked item is found by hit-testing at the mouse position rather than from the
        /// selection, so a double click on empty space between items finds no ListViewItem and does
        /// nothing.
        /// </summary>
        private void LsvFileList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            IFileSystemObject_ curItem = null;
            if (e.ButtonState == e.LeftButton)
            {
                ListView lsvFileList = sender as ListView;
                if (lsvFileList == null)
                    return;

                ListViewItem curListViewItem = VisualTreeSearch.TryFindFromPoint<ListViewItem>(lsvFileList, e.GetPosition(lsvFileList));
                if (curListViewItem == null)
                    return;

                // ItemFromContainer maps the visual row back to its bound data object; anything
                // that is not an IFileSystemObject_ is ignored.
                curItem = lsvFileList.ItemContainerGenerator.ItemFromContainer(curListViewItem) as IFileSystemObject_;

                if (curItem != null)
                {
                    // Folders are never listed here directly: selecting the path in the tree fires
                    // TrvFolderList_SelectedItemChanged, which does the listing and history
                    // update.
                    if (curItem.FileInfo.IsDirectory)
                    {
                        this.ui_trvFolderList.SetSelectedItem(curItem.FullPath);
                        return;
                    }

                    FileWidgetEventArgs arg = null;
                    IFile_ file = curItem as IFile_;
                    if (file != null)
                    {
                        // Masking with MASK_ELEMENTARY_STREAM reduces a specific media type to its
                        // family (Video, Image, Music), so one case covers every format in that
                        // family.
                        switch ((EMediaType)file.FileMediaType & EMediaType.MASK_ELEMENTARY_STREAM)
                        {
                            case EMediaType.Video:
                                {
                                    arg = new FileWidgetEventArgs();
                                    arg.EventName = WidgetEventName.PlayFile;
                                    arg.Destination = WidgetEventDestination.Play;
                                    arg.FilePaths = new string[1];
                                    arg.FilePaths[0] = curItem.FullPath;
                                    // IsUploadSelectedFile either sends arg at once or first
                                    // copies the file locally and rewrites FilePaths[0]; the case
                                    // only prepares the event name, destination and path.
                                    IsUploadSelectedFile(arg, curItem);

                                    break;
                                }
                            case EMediaType.Image:
                                {
                                    // BMP images are left without any event or message.
                                    if ((EMediaType)file.FileMediaType == EMediaType.ImageBmp)
                                        return;

                                    // IsDrm stays true unless a DRM type other than None is found;
                                    // drm becomes true for connections where no DRM check runs.
                                    // The image opens if either flag is true, so it is refused
                                    // only when a checked file carries DRM.
                                    bool IsDrm = true;
                                    bool drm = false;
                                    if (_connection.ConnectionMode == ConnectionMode.ActiveSyncMTP ||
                                        (_connection.ConnectionMode == ConnectionMode.UMS && _connection.Drive != null))
                                    {
                                        // The DRM type is read from file.FullPath only under the
                                        // same connection condition in which IsUploadSelectedFile
                                        // sends the original path without copying.
                                        DRMManager Drm = new DRMManager();
                                        DRMType drmtype = (DRMType)Drm.GetDRMType(file.FullPath);
                                        if (drmtype != DRMType.None)
                                        {
                                            IsDrm = false;
                                        }
                                    }
                                    else
                                    {
                                        drm = true;
                                    }
                                    if (IsDrm || drm) //if there is no DRM type then run DRV App 
                                    {
                                        arg = new FileWidgetEventArgs();
                                        arg.EventName = WidgetEventName.ViewFile;
                                        arg.Destination = WidgetEventDestination.Image;
                                        arg.FilePaths = new string[1];
                                        arg.FilePaths[0] = curItem.FullPath;
                                        IsUploadSelectedFile(arg, curItem);
                                    }
                                    else
                                    {
                                        WidgetEventAgent.MessageBoxPopup(this, Res.DBR_Protected_contents, MessageBoxOption.OK);
                                        break;
                                    }
                                    break;
                                }
                            case EMediaType.Music:
                                {
                                    arg = new FileWidgetEventArgs();
                                    arg.EventName = WidgetEventName.PlayMusic;
                                    arg.Destination = WidgetEventDestination.Music;
                                    arg.FilePaths = new string[1];
                                    arg.FilePaths[0] = curItem.FullPath;
                                    IsUploadSelectedFile(arg, curItem);

                                    break;
                                }
                            default:
                                // Every other family, including files with no recognised type,
                                // shows a warning that names the connected model.
                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.IVW_Message_NotSupportFormat, this.DeviceConnection.ModelName, MessageBoxOption.OK);
                                break;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Despite returning nothing, this dispatches the event. For ActiveSync MTP, or UMS with a
        /// drive, it sends args unchanged. Otherwise it copies the file into the system temp
        /// folder, points args at the copy and shows a waiting dialog that holds the job and the
        /// args.
        /// </summary>
        private void IsUploadSelectedFile(FileWidgetEventArgs args, IFileSystemObject_ fileObject)
        {
            try
            {

                string errorMessage = null;
                string _tempPath = string.Empty;
                _tempPath = System.IO.Path.GetTempPath();

                if (_connection.ConnectionMode == ConnectionMode.ActiveSyncMTP ||
                    (_connection.ConnectionMode == ConnectionMode.UMS && _connection.Drive != null))
                {
                    WidgetEventAgent.CallEvent(this, args);
                    return;
                }

                // The temp directory is created if it is missing, so that CreateLocalFolderNode
                // below receives an existing location.
                if (!System.IO.Directory.Exists(_tempPath))
                {
                    System.IO.Directory.CreateDirectory(_tempPath);
                }
                // The temp path is split at its last backslash into a parent directory and a final
                // segment, the two arguments CreateLocalFolderNode takes.
                int pos = _tempPath.LastIndexOf('\\');
                string path = _tempPath.Substring(0, pos);
                string folder = _tempPath.Substring(pos + 1);

                // The field and the dialog refer to the same args object that the caller passed,
                // so the path rewrite below is visible through all of them.
                _currentUploadEventArgs = args;

                IFileJob_ job = new FileJob_();
                IFolder_ savePath = FileService_.CreateLocalFolderNode(path, folder);

                // When no local folder node can be created, the user gets a download-path error
                // and no copy starts.
                if (savePath == null)
                {
                    errorMessage = Res.DBR_ERR_DOWNLOAD_PATH;
                    WidgetEventAgent.MessageBoxPopup(this, errorMessage, MessageBoxOption.OK);
                    return;
                }
                // The event path becomes the local copy's location: the save folder's full path, a
                // backslash, then the device file's Name.
                _currentUploadEventArgs.FilePaths[0] = savePath.FullPath + @"\" + fileObject.Name;

                // job is passed by ref, so the job given to the waiting dialog and subscribed to
                // below is whatever instance CopyTo leaves in the variable.
                fileObject.CopyTo(savePath, ref job);
                FileUploadWaitting fileUploadWaitting = new FileUploadWaitting();
                fileUploadWaitting._fileJob = job;

                SubFrame fileUploadStart = new MessageBoxFrame(fileUploadWaitting as UIElement, Res.BNR_START);
                fileUploadWaitting._subFrame = fileUploadStart;

                double left, top;
                SubFrame ParentSubFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                // The dialog is centred on the enclosing SubFrame: left = parent left + (parent
                // width − dialog width) / 2. For example, a parent at 100 with width 800 and a
                // dialog width of 300 gives 100 + 250 = 350; top is worked out the same way from
                // the heights.
                left = ParentSubFrame.Left + (ParentSubFrame.Width - fileUploadWaitting.Width) / 2;
                top = ParentSubFrame.Top + (ParentSubFrame.Height - fileUploadWaitting.Height) / 2;

                fileUploadStart.WidgetStartupRect = new Rect(left, top, fileUploadWaitting.Width, fileUploadWaitting.Height);
                fileUploadWaitting.UploadEventArgs = _currentUploadEventArgs;
                // The job's end is handled by the waiting dialog's FileTransfer_JobEnd, not by the
                // method of the same name in this class.
                job.JobEnd += new EventHandler<JobEndEventArgs>(fileUploadWaitting.FileTransfer_JobEnd);

                WidgetEventAgent.PopupSubFrame(this, fileUploadStart, false);

            }
            catch (Exception ex)
            {
                string strEx = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Only a failed job produces a message; completed and cancelled jobs end silently.
        /// </summary>
        private void FileTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            if (e.JobInfo.State == JobState.Completed) { return; }
            else if (e.JobInfo.State == JobState.Cancelled) { return; }
            else if (e.JobInfo.State == JobState.Failed)
            {
                string errorMessage = Res.DBR_ERR_UPLOAD;
                WidgetEventAgent.MessageBoxPopup(this, errorMessage, MessageBoxOption.OK);
            }
        }

        #endregion File control

        /// <summary>
        /// Resolves the file service from the ServiceManager. On failure it shows a plain message
        /// box with the method name and exception text and leaves _fileService as it was.
        /// </summary>
        private void GetServiceModules()
        {
            try
            {
                _fileService = CalleVex.Common.ServiceManager.Resolve<IFileService_>();
            }
            catch (Exception ex)
            {
                MessageBox.Show("DeviceBrowserMainWindow(GetServiceModules) " + ex.Message);
            }
        }

        /// <summary>
        /// The list layout is applied on load, so the control starts in list view. The null event
        /// args are harmless because RdbListView_Click never reads e.
        /// </summary>
        private void DeviceBroserMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            RdbListView_Click(sender, null);
        }

        /// <summary>
        /// Thumbnail mode uses a wrap panel and the thumbnail item style. Horizontal scrolling is
        /// disabled so the wrap panel wraps at the visible width, and the column header row is
        /// hidden. Template parts are looked up by name, and each step is skipped when its part is
        /// absent.
        /// </summary>
        private void RdbThumbnailView_Click(object sender, RoutedEventArgs e)
        {
            this.ui_lsvFileList.ItemsPanel = this.FindResource("ui_tplWrapPanel") as ItemsPanelTemplate;
            this.ui_lsvFileList.ItemContainerStyle = this.FindResource("ui_stlLviThumbnailView") as Style;

            Grid grdListViewBG = this.ui_lsvFileList.Template.FindName("ui_grdListViewBG", this.ui_lsvFileList) as Grid;
            if (grdListViewBG != null)
            {
                grdListViewBG.Background = this.FindResource("ListRowBackground") as Brush;
            }

            ScrollViewer scvTemplate = this.ui_lsvFileList.Template.FindName("ui_scvTemplate", this.ui_lsvFileList) as ScrollViewer;
            if (scvTemplate != null)
            {
                scvTemplate.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }

            GridViewHeaderRowPresenter headerPresenter = VisualTreeSearch.GetDescendantByType(this.ui_lsvFileList, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
            if (headerPresenter != null)
            {
                headerPresenter.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Mirror of RdbThumbnailView_Click: stack panel, device-browser item style, list
        /// background, automatic horizontal scrolling and a visible header row. The null check
        /// covers calls made before the list field is assigned.
        /// </summary>
        private void RdbListView_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_lsvFileList != null)
            {
                this.ui_lsvFileList.ItemsPanel = this.FindResource("ui_tplStackPanel") as ItemsPanelTemplate;
                this.ui_lsvFileList.ItemContainerStyle = this.FindResource("ui_stlLviDeviceBrowser") as Style;
                Grid grdListViewBG = this.ui_lsvFileList.Template.FindName("ui_grdListViewBG", this.ui_lsvFileList) as Grid;
                if (grdListViewBG != null)
                {
                    grdListViewBG.Background = grdListViewBG.Background = this.FindResource("ui_brsListViewBg") as Brush;
                }

                ScrollViewer scvTemplate = this.ui_lsvFileList.Template.FindName("ui_scvTemplate", this.ui_lsvFileList) as ScrollViewer;
                if (scvTemplate != null)
                {
                    scvTemplate.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                }

                GridViewHeaderRowPresenter headerPresenter = VisualTreeSearch.GetDescendantByType(this.ui_lsvFileList, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
                if (headerPresenter != null)
                {
                    headerPresenter.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Drop only removes the highlight set by ListView_DragEnter, reusing the same reset as
        /// leaving the row.
        /// </summary>
        private void ListView_Drop(object sender, DragEventArgs e)
        {
            ListView_DragLeave(sender, null);
        }

        /// <summary>
        /// The sender is a Border inside an item's template. Only rows whose DataContext is a
        /// folder are tinted, with alpha 175 of 255, so the row content still shows through; file
        /// rows stay unchanged.
        /// </summary>
        private void ListView_DragEnter(object sender, DragEventArgs e)
        {
            Border dragSource = sender as Border;
            if (dragSource != null)
            {
                ListViewItem listViewItem = VisualTreeSearch.FindByParentType(dragSource, typeof(ListViewItem)) as ListViewItem;
                if (listViewItem != null && listViewItem.DataContext is IFolder_)
                {
                    dragSource.Background = new SolidColorBrush(Color.FromArgb(175, 194, 218, 248));
                }
            }
        }

        /// <summary>
        /// Clearing Background to null removes the local value, so the Border's styled or inherited
        /// background applies again.
        /// </summary>
        private void ListView_DragLeave(object sender, DragEventArgs e)
        {
            Border dragSource = sender as Border;
            if (dragSource != null)
            {
                dragSource.Background = null;
            }
        }

        /// <summary>
        /// The thumbnail variant of ListView_Drop: it clears the highlight through
        /// ThumbNail_DragLeave.
        /// </summary>
        private void ThumbNail_Drop(object sender, DragEventArgs e)
        {
            ThumbNail_DragLeave(sender, null);
        }

        /// <summary>
        /// Folder thumbnails get an opaque background and a border colour; both are cleared again
        /// by ThumbNail_DragLeave.
        /// </summary>
        private void ThumbNail_DragEnter(object sender, DragEventArgs e)
        {
            Border dragSource = sender as Border;
            if (dragSource != null)
            {
                ListViewItem listViewItem = VisualTreeSearch.FindByParentType(dragSource, typeof(ListViewItem)) as ListViewItem;
                if (listViewItem != null && listViewItem.DataContext is IFolder_)
                {
                    dragSource.Background = new SolidColorBrush(Color.FromArgb(255, 239, 243, 248));
                    dragSource.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 194, 218, 240));
                }
            }
        }

        private void ThumbNail_DragLeave(object sender, DragEventArgs e)
        {
            Border dragSource = sender as Border;
            if (dragSource != null)
            {
                dragSource.Background = null;
                dragSource.BorderBrush = null;
            }
        }


        //******************************************************************************************//
        // init ui
        //******************************************************************************************//
        private void RdbTreeVewVisible_Click(object sender, RoutedEventArgs e)
        {
            // Restores the width saved by RdbTreeVewHidden_Click and the configured minimum, so
            // the tree column comes back at its previous size.
            this.ui_gdsSplitter.Visibility = Visibility.Visible;
            this.ui_trvFolderList.Visibility = Visibility.Visible;
            this.ui_grdFileExplorer.ColumnDefinitions[0].Width = OldColumnWidth;
            this.ui_grdFileExplorer.ColumnDefinitions[0].MinWidth = this.TreeAreaMinWidth;
        }

        /// <summary>
        /// The width is saved before the column is collapsed. MinWidth is cleared before Width is
        /// set to 0, because a column never shrinks below its MinWidth and would otherwise stay
        /// open.
        /// </summary>
        private void RdbTreeVewHidden_Click(object sender, RoutedEventArgs e)
        {
            this.ui_gdsSplitter.Visibility = Visibility.Collapsed;
            this.ui_trvFolderList.Visibility = Visibility.Collapsed;

            OldColumnWidth = this.ui_grdFileExplorer.ColumnDefinitions[0].Width;
            this.ui_grdFileExplorer.ColumnDefinitions[0].MinWidth = 0;
            this.ui_grdFileExplorer.ColumnDefinitions[0].Width = new GridLength(0);
        }

        private void BtnShowInfo_Click(object sender, RoutedEventArgs e)
        {
            SubFrame messageBox = new MessageBoxFrame(new DevicePropertyWindow(_connection), Res.DBR_PropertiesTitle);
            WidgetEventAgent.PopupSubFrame(this, messageBox, true);
        }

        /// <summary>
        /// Installs a filter on the default view of the current ItemsSource; a new ItemsSource has
        /// its own default view, so the filter must be applied again after the source changes.
        /// </summary>
        private void ApplyFileFilter()
        {
            ListView lsvFileList = this.ui_lsvFileList;
            if (lsvFileList != null)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(lsvFileList.ItemsSource);
                if (view == null)
                    return;
                // The search text is read each time the view evaluates an item, not when the
                // filter is installed. Items that are neither files nor folders never pass.
                view.Filter = delegate(object item)
                {
                    bool currentItemValid = false;
                    IFileSystemObject_ obj = null;

                    if (item is IFile_)
                    {
                        obj = item as IFile_;
                        currentItemValid = true;
                    }
                    else if (item is IFolder_)
                    {
                        obj = item as IFolder_;
                        currentItemValid = true;
                    }

                    string filter = this.ui_txbSearch.Text;

                    // With a star, the text is matched anywhere after removing stars at both ends:
                    // "*mp*" becomes "mp" and "Sample.mp3" passes. Stars in the middle stay
                    // literal. Without a star it is a case-insensitive prefix match, so "Sa"
                    // matches "sample.mp3".
                    if (filter.Contains("*"))
                    {
                        return (currentItemValid && obj.Name.ToUpper().Contains(filter.Trim('*').ToUpper()));
                    }
                    else
                    {
                        return (currentItemValid && obj.Name.ToUpper().StartsWith(this.ui_txbSearch.Text.ToUpper()));
                    }
                };
            }
        }

        /// <summary>
        /// The filter is applied before the sort, so the last chosen column ordering is reapplied
        /// to the filtered view.
        /// </summary>
        private void FilterRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            ApplyFileFilter();
            ApplySort();
        }

        /// <summary>
        /// Reapplies the last clicked column with its stored direction; before any header click
        /// there is nothing to reapply. The header is either a string or a GridViewColumnHeader
        /// whose Content is the text.
        /// </summary>
        private void ApplySort()
        {
            if (_lastHeaderClicked == null)
            {
                return;
            }
            string header = _lastHeaderClicked.Column.Header as string;
            if (header == null)
                header = (string)((GridViewColumnHeader)_lastHeaderClicked.Column.Header).Content;
            this.Sort(header, _lastDirection);
        }

        /// <summary>
        /// The click bubbles up from the column headers, so OriginalSource is checked to be a
        /// header. The padding header, the empty area after the last column, is ignored.
        /// </summary>
        private void LsvFileList_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction = ListSortDirection.Ascending;

            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                string header = headerClicked.Column.Header as string;
                if (header == null)
                    header = (string)((GridViewColumnHeader)headerClicked.Column.Header).Content;

                // A newly clicked column starts ascending for Name and descending for size and
                // time columns; any other column keeps the ascending default. Clicking the same
                // column again flips the direction: Size gives Descending, then Ascending.
                if (headerClicked != _lastHeaderClicked)
                {
                    if (header == Res.DBR_Name)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else if (header == Res.DBR_Size || header == Res.DBR_CreationTime || header == Res.DBR_LastAccessTime || header == Res.DBR_ModifiedTime)
                    {
                        direction = ListSortDirection.Descending;
                    }
                }
                else
                {
                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }

                this.Sort(header, direction);
                if (direction == ListSortDirection.Ascending)
                {
                    // The arrow templates come from this control's Resources and replace the
                    // column's header template to show the current direction.
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                }
                else
                {
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                }

                // Remove arrow from previously sorted header
                if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                {
                    _lastHeaderClicked.Column.HeaderTemplate = null;
                }

                // The header and direction stored here are what ApplySort reuses and what decides
                // the toggle on the next click.
                _lastHeaderClicked = headerClicked;
                _lastDirection = direction;
            }
        }

        /// <summary>
        /// The cast requires the default view to be a ListCollectionView. Name, size and the three
        /// times use custom comparers; setting CustomSort also clears any existing
        /// SortDescriptions.
        /// </summary>
        private void Sort(string header, ListSortDirection direction)
        {
            ListCollectionView lccView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.ui_lsvFileList.ItemsSource);

            if (lccView != null)
            {
                if (header == Res.DBR_Name)
                {
                    lccView.CustomSort = new ListNameSort(direction);
                }
                else
                {
                    if (header == Res.DBR_Size)
                    {
                        lccView.CustomSort = new ListSizeSort(direction);
                    }
                    else if (header == Res.DBR_CreationTime)
                    {
                        lccView.CustomSort = new ListTimeSort(ListTimeSort.TimeType.Creation, direction);
                    }
                    else if (header == Res.DBR_LastAccessTime)
                    {
                        lccView.CustomSort = new ListTimeSort(ListTimeSort.TimeType.LastAccess, direction);
                    }
                    else if (header == Res.DBR_ModifiedTime)
                    {
                        lccView.CustomSort = new ListTimeSort(ListTimeSort.TimeType.LastWrite, direction);
                    }
                    else
                    {
                        // Any other header text is used as a property name on the items, so it
                        // sorts only when a property with exactly that name exists.
                        lccView.SortDescriptions.Clear();
                        lccView.SortDescriptions.Add(new SortDescription(header, direction));
                        lccView.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Every drag over the list is offered as a copy.
        /// </summary>
        private void LsvFileList_DragEnter(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Copy;
        }

        /// <summary>
        /// Scans the profile's default folders in order and returns the FolderName of the first
        /// entry whose Contents equals target, or null when none does.
        /// </summary>
        private string GetDefaultFolderInProfile(string target, DeviceProfileInfo dpInfo)
        {
            foreach (DefalutFolders folder in dpInfo._DefaultFolder)
            {
                if (folder.Contents == target)
                {
                    return folder.FolderName;
                }
            }
            return null;
        }

        /// <summary>
        /// Decides whether the source file counts as already present under targetFileName, allowing
        /// for names a device changes on transfer. All comparisons ignore case.
        /// </summary>
        private bool IsExistFileCheck(string srcFullPath, string targetFileName)
        {
            string fileName = System.IO.Path.GetFileName(srcFullPath);
            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(fileName);

            string cmpName = null;

            // Renaming rules apply to Sec devices whose target market contains the given text,
            // except ActiveSync connections and one excluded model. They also apply to all AMoled
            // and all Windows devices.
            if ((_connection.TargetMarket != null && _connection.TypeOfDevice == ConnectedDeviceType.Sec &&
                _connection.TargetMarket.ToLower().Contains("korea") &&
                _connection.ConnectionMode != ConnectionMode.ActiveSync && _connection.ModelName != "SHW-M100S")
                || _connection.TypeOfDevice == ConnectedDeviceType.AMoled || _connection.TypeOfDevice == ConnectedDeviceType.Windows)
            {
                DeviceProfileInfo dpInfo = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

                // A music source matches only a .jpg with the same base name: "Song.mp3" matches
                // "song.jpg" but not "song.mp3".
                if ((mediaType & EMediaType.Music) > 0)
                {
                    cmpName = string.Format("{0}.jpg", Path.GetFileNameWithoutExtension(fileName));
                    if (cmpName.ToLower() == targetFileName.ToLower())
                    {
                        return true;
                    }
                }
                else if ((mediaType & EMediaType.Video) > 0)
                {
                    // With an operator and at least one phone info element, the expected extension
                    // depends on which substring the operator contains. If none matches, ext stays
                    // null and the name ends in a bare dot, for example "Clip.".
                    if (dpInfo.Operator != null && dpInfo.Operator != "" && DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                    {
                        string ext = null;
                        if (dpInfo.Operator.ToLower().Contains("skt")) { ext = "skm"; }
                        else if (dpInfo.Operator.ToLower().Contains("renlenix")) { ext = "mp4"; }
                        else if (dpInfo.Operator.ToLower().Contains("lgt")) { ext = "k3g"; }
                        cmpName = string.Format("{0}.{1}", Path.GetFileNameWithoutExtension(fileName), ext);
                        if (cmpName.ToLower() == targetFileName.ToLower())
                        {
                            return true;
                        }
                    }
                    else if (_connection.TypeOfDevice == ConnectedDeviceType.AMoled)
                    {
                        cmpName = string.Format("{0}.svi", Path.GetFileNameWithoutExtension(fileName));
                        if (cmpName.ToLower() == targetFileName.ToLower())
                        {
                            return true;
                        }
                    }
                }
                else if ((mediaType & EMediaType.Image) > 0)
                {
                    if (dpInfo.Operator != null && dpInfo.Operator != "")
                    {
                        DRMManager drm = new DRMManager();

                        long limitCount = 0;
                        long drmCount = 0;
                        bool drmFlag = false;
                        // A subscription-type DRM result picks the first of the two extensions in
                        // the format calls below.
                        if (drm.IsSubScription(srcFullPath, ref limitCount, ref drmCount))
                        {
                            drmFlag = true;
                        }

                        if (dpInfo.Operator.ToLower().Contains("lgt"))
                        {
                            cmpName = string.Format("{0}.{1}", Path.GetFileNameWithoutExtension(fileName), drmFlag ? "sap" : "smp");
                        }
                        else if (dpInfo.Operator.ToLower().Contains("renlenix"))
                        {
                            // Depending on whether the profile supports DCF, the expected name
                            // gets a .dcf extension or one of the two extensions picked by the DRM
                            // result.
                            if (dpInfo.devInfo.supportDCF)
                            {
                                cmpName = string.Format("{0}.dcf", Path.GetFileNameWithoutExtension(fileName));
                            }
                            else
                            {
                                cmpName = string.Format("{0}.{1}", Path.GetFileNameWithoutExtension(fileName), drmFlag ? "sap" : "smp");
                            }
                        }
                        // For an operator matching neither substring, cmpName stays null and the
                        // image is never reported as existing.
                        if (cmpName != null && cmpName != "" && cmpName.ToLower() == targetFileName.ToLower())
                        {
                            return true;
                        }
                    }
                    else if (fileName.ToLower() == targetFileName.ToLower())
                    {
                        return true;
                    }
                }
            }
            else
            {
                // For other devices the names are compared directly, and videos are compared
                // without extensions: "Clip.mp4" and "clip.avi" both reduce to "clip" and match.
                string srcName = fileName.ToLower();
                string dstName = targetFileName.ToLower();

                if ((mediaType & EMediaType.Video) > 0)
                {
                    srcName = Path.GetFileNameWithoutExtension(srcName);
                    dstName = Path.GetFileNameWithoutExtension(dstName);
                }
                if (srcName == dstName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Turns a mixed selection into path strings. File objects give FullPath, and DataRow or
        /// DataRowView entries give their "FilePath" column; entries of any other type are skipped.
        /// </summary>
        private bool CheckTransferFiles(System.Collections.IList lists)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < lists.Count; i++)
            {
                IFileSystemObject_ file = lists[i] as IFileSystemObject_;
                if (file == null)
                {
                    DataRow d = lists[i] as DataRow;
                    if (d == null)
                    {
                        DataRowView drv = lists[i] as DataRowView;
                        if (drv != null)
                        {
                            list.Add(drv["FilePath"].ToString());
                        }
                    }
                    else
                        list.Add(d["FilePath"].ToString());
                }
                else
                    list.Add(file.FullPath);
            }

            // The collected paths go to the string-array overload of CheckTransferFiles, which
            // gives the result.
            return CheckTransferFiles(list.ToArray());
        }

    }
}
