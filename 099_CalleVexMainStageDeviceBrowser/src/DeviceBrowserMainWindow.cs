/*
 * A device browser panel that shows the storage of a connected device as a folder tree beside a
 * file list. The Loaded handler runs once. It sets up drop targets, totals drive space for the
 * memory bar, starts listing the device's drive, picks an icon, and builds context menus once
 * their template parts exist. Expanding a tree node starts an asynchronous file job. When the job
 * ends, the children of whatever node is then selected go into the file list, and the memory bar
 * is refreshed. Unloaded and device removal detach the shared event subscriptions or close the
 * hosting SubFrame.
 */
namespace CalleVex.MainStage.DeviceBrowser
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using CalleVex.Common;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Interfaces.FileService;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Services.FileServiceImpl;
    using CalleVex.UI;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;

    /// <summary>
    /// DeviceBrowserMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DeviceBrowserMainWindow : UserControl
    {
        #region Event Method

        /// <summary>
        /// DeviceBrowserMainWindow load 처리
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">event argument</param>
        private void DeviceBrowserMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Binds IsLoading to the IsLoading property of the DataContext, so the loading state
            // comes from the bound data.
            this.SetBinding(DeviceBrowserMainWindow.IsLoadingProperty, "IsLoading");

            // Detaching itself makes the setup below run only on the first Loaded, even if the
            // control is loaded again later.
            this.Loaded -= new RoutedEventHandler(DeviceBrowserMainWindow_Loaded);
            // This subscription is removed again in DeviceBrowserMainWindow_Unloaded.
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;

            ui_rdbListView.IsChecked = true;

            bool isDisableMusic = false;
            bool isDisablePhoto = false;
            bool isDisableVideo = false;
            // The three flags are filled in by reference and are only used by the XMTP drop
            // targets below.
            GetDisableDropTarget(ref isDisableMusic, ref isDisablePhoto, ref isDisableVideo);

            if (DeviceConnection.ConnectionMode == ConnectionMode.XMTP)
            {
                // In XMTP mode the tree and the list get identical advisors that are marked as
                // device-browser targets and carry the per-media disable flags; other modes get
                // advisors in my-computer mode without those flags.
                ui_trvFolderList.SetValue(
                    DragDropManager.DropTargetProperty,
                    new XceedGridDropTargetAdvisor()
                    {
                        SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer",
                        IsDeviceBrowser = true,
                        _isDisableMusic = isDisableMusic,
                        _isDisablePhoto = isDisablePhoto,
                        _isDisableVideo = isDisableVideo
                    });

                ui_lsvFileList.SetValue(
                    DragDropManager.DropTargetProperty,
                    new XceedGridDropTargetAdvisor()
                    {
                        SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer",
                        IsDeviceBrowser = true,
                        _isDisableMusic = isDisableMusic,
                        _isDisablePhoto = isDisablePhoto,
                        _isDisableVideo = isDisableVideo
                    });
            }
            else
            {
                ui_trvFolderList.SetValue(
                    DragDropManager.DropTargetProperty,
                    new XceedGridDropTargetAdvisor()
                    {
                        SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer",
                        _isMyComputerMode = true,
                    });
                ui_lsvFileList.SetValue(
                    DragDropManager.DropTargetProperty,
                    new XceedGridDropTargetAdvisor()
                    {
                        SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer",
                        _isMyComputerMode = true,
                    });
            }

            #region drive memory initialize

            double curSize = 0;
            double size = 0;
            double totalSize = 0;

            // get Device Drive Memory info
            if (DeviceConnection.ConnectionMode == ConnectionMode.Symbian)
            {
                // For Symbian only drive indices 0, 1 and 2 of this connection are read. The byte
                // counts are divided by 1024*1024 so the sums are in MB.
                for (uint i = 0; i < 3; i++)
                {
                    curSize += CalleVex.Services.FileServiceImpl.FileService_.GetDriveFreeSpaceSymbian(DeviceConnection, i) / (1024.0 * 1024.0);
                    totalSize += CalleVex.Services.FileServiceImpl.FileService_.GetDriveTotalSpaceSymbian(DeviceConnection, i) / (1024.0 * 1024.0);
                }
            }
            else
            {
                // For other modes, every browsable connection of the parent device adds to the
                // totals, so the bar shows the device as a whole.
                foreach (IDeviceConnection connection in DeviceConnection.Parent.DeviceConnectionList)
                {
                    if (connection.CanBeBrowsed == true)
                    {
                        int driveCount = CalleVex.Services.FileServiceImpl.FileService_.GetDriveCount(connection);
                        for (uint i = 0; i < driveCount; i++)
                        {
                            uint index = 0;
                            // A positive HarewareIndex is used as the drive index in place of the
                            // loop counter.
                            if (connection.HarewareIndex > 0)
                            {
                                index = (uint)connection.HarewareIndex;
                            }
                            else
                            {
                                index = i;
                            }
                            curSize += CalleVex.Services.FileServiceImpl.FileService_.GetDriveFreeSpace(connection, index) / (1024.0 * 1024.0);
                            totalSize += CalleVex.Services.FileServiceImpl.FileService_.GetDriveTotalSpace(connection, index) / (1024.0 * 1024.0);
                        }
                    }
                }
            }

            // Used space is total minus free. For example, 8192 MB total and 2048 MB free gives
            // 6144 MB used.
            size = totalSize - curSize;

            // The unit is chosen from the used size alone. 6144 MB becomes "6.0GB / 8.0GB", but
            // 512 MB used of 16000 MB stays "512.0MB / 16000.0MB".
            if (size > 1024)
            {
                size /= 1024;
                totalSize /= 1024;
                this.ui_txInfoSize.Text = size.ToString("F01") + "GB" + " / " + totalSize.ToString("F01") + "GB";
            }
            else
            {
                this.ui_txInfoSize.Text = size.ToString("F01") + "MB" + " / " + totalSize.ToString("F01") + "MB";
            }

            this.ui_pgbInfoSize.Minimum = 0;

            // When nothing was reported the maximum becomes 1, so the bar keeps a non-empty range
            // and shows as empty.
            if (totalSize == 0)
            {
                this.ui_pgbInfoSize.Maximum = 1;
            }
            else
            {
                this.ui_pgbInfoSize.Maximum = totalSize;
            }

            // Value and Maximum share the unit chosen above, because both were divided together in
            // the GB case.
            this.ui_pgbInfoSize.Value = size;

            // Drive 의 경우에는 메모리가 연결될 때마다 정보를 갱신 해주면 되기 때문에 하나의 큰 Drive에 대한 메모리 정보를 세팅해주고 해당 Drive 가 바뀔 때마다 트리뷰 언어를 가져와서 업데이트 한다.
            this._driveindex = 0;

            #endregion

            // 초기 시작 경로를 설정하지 않았을 경우 기본 경로
            if (_initPath == null || _initPath == "")
            {
                // 장치의 기본 경로로 설정
                foreach (IFolder_ dft in _rootFolder)
                {
                    // Takes the Name of the first root whose connection is this window's
                    // connection as the default path. The loop stops at that match.
                    DeviceFolder_ drive = (DeviceFolder_)dft;
                    if (drive.Connection == this._connection)
                    {
                        IDrive_ idrive = drive as IDrive_;
                        this._defaultPath = idrive.Name;
                        break;
                    }
                }
            }

            // A device with no volume info that cannot be browsed only gets a message box, and no
            // drive listing is started.
            if (DeviceConnection.VolumeInfo == VolumeInfo.None && DeviceConnection.CanBeBrowsed == false)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    WidgetEventAgent.MessageBoxPopup(null, string.Format(Res.DBW_NotSupport_Browsing, DeviceConnection.ModelName), DeviceConnection.ModelName, MessageBoxOption.OK);
                }));
            }
            else if (_rootFolder.Count > 0)
            {
                // read drive on heardware list
                CalleVex.Common.Interfaces.FileService.IFileJob_ fileJob_ = new CalleVex.Services.FileServiceImpl.FileJob_();

                // i counts roots up to the one matching this connection, so _initDriveIndex is
                // that root's position in the tree's items.
                int i = 0;
                foreach (IFolder_ folder in _rootFolder)
                {
                    if (((DeviceDrive_)folder).Connection == this._connection)
                    {
                        // ListChild fills the job with work for that drive only; the job does not
                        // run until Begin.
                        folder.ListChild(ref fileJob_);

                        // get index driveList
                        _initDriveIndex = i;
                        break;
                    }

                    i++;
                }

                this.SetLodingView(true);
                // JobEnd is attached before Begin, so the handler is already in place when the job
                // runs.
                fileJob_.JobEnd += new EventHandler<JobEndEventArgs>(DriveListingfileJob_JobEnd);
                fileJob_.Begin();
            }

            // 장치의 베이직 타입에 따라 아이콘 지정
            if (_connection.TypeOfDevice == ConnectedDeviceType.Phone)
            {
                // The default icon follows the device type, and any unlisted type falls back to
                // the phone icon.
                this.ui_imgDevice.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDevicePhone.png"));
            }
            else if (_connection.TypeOfDevice == ConnectedDeviceType.MP3Player)
            {
                this.ui_imgDevice.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDeviceMP3P.png"));
            }
            else if (_connection.TypeOfDevice == ConnectedDeviceType.Camera)
            {
                this.ui_imgDevice.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDeviceCamera.png"));
            }
            else if (_connection.TypeOfDevice == ConnectedDeviceType.Camcorder)
            {
                this.ui_imgDevice.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDeviceCamcoder.png"));
            }
            else
            {
                this.ui_imgDevice.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDevicePhone.png"));
            }

            if (this.DeviceConnection != null && this.DeviceConnection.Parent.IconImage != null)
            {
                try
                {
                    // A parent-supplied icon replaces the type icon. If the cast fails, the
                    // exception is swallowed and the type icon stays.
                    ui_imgDevice.Source = (System.Windows.Media.ImageSource)this.DeviceConnection.Parent.IconImage;
                }
                catch
                {
                }
            }

            ui_txInfoModelName.Text = _device.ModelName;


            // Combobox의 TextBox 속성 변경
            TextBox txUrl = VisualTreeSearch.GetDescendantByType(this.ui_cbUrl, typeof(TextBox)) as TextBox;
            if (txUrl != null)
            {
                // Swaps the template of the combo box's inner TextBox for the ui_tmpCbUrl
                // resource; if the TextBox cannot be found yet, the default template stays.
                txUrl.Template = (ControlTemplate)this.FindResource("ui_tmpCbUrl");
            }
            
            UpdateExplorerLayout();

            // PTP and XMTP devices open in thumbnail view. The list radio is unchecked and the
            // click handler is called directly with null event args.
            if (DeviceConnection.ConnectionMode == ConnectionMode.PTP || DeviceConnection.ConnectionMode == ConnectionMode.XMTP)
            {
                ui_rdbListView.IsChecked = false;
                RdbThumbnailView_Click(sender, null);
            }

            // Define ContextMenu for Url Path Textbox
            CreateUrlContextMenu(null);
            
            // Define ContextMenu for Browser Tree View
            CreateTreeContextMenu(null);

            // The control is enabled only after all of the setup above has been done or queued.
            this.IsEnabled = true;
        }

        /// <summary>
        /// Creates the url context menu.
        /// </summary>
        /// <param name="state">The state.</param>
        private void CreateUrlContextMenu(object state)
        {
            // The work is posted to the dispatcher because the templated TextBox may not exist
            // yet. This also lets the method be called again from the timer's thread-pool
            // callback.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                TextBox txUrl = VisualTreeSearch.GetDescendantByName(this.ui_cbUrl, "ui_cbUrlText") as TextBox;
                if (txUrl != null)
                {
                    // A fresh ContextMenu with the standard Copy, Cut and Paste commands, which a
                    // TextBox handles itself.
                    txUrl.ContextMenu = new ContextMenu();
                    txUrl.ContextMenu.Width = 210;

                    //// copy 
                    MenuItem copyItem = new MenuItem();
                    copyItem.Command = ApplicationCommands.Copy;
                    txUrl.ContextMenu.Items.Add(copyItem);

                    //// cut 
                    MenuItem cutItem = new MenuItem();
                    cutItem.Command = ApplicationCommands.Cut;
                    txUrl.ContextMenu.Items.Add(cutItem);

                    //// paste 
                    MenuItem pasteItem = new MenuItem();
                    pasteItem.Command = ApplicationCommands.Paste;
                    txUrl.ContextMenu.Items.Add(pasteItem);
                }
                else
                {
                    // When the TextBox is not found, a one-shot timer (period -1) retries after
                    // 3000 ms, and the method keeps retrying until it appears. Keeping the timer
                    // in a field holds a reference to it until it fires.
                    this._tmUrlMenu = new Timer(new TimerCallback(this.CreateUrlContextMenu), null, 3000, -1);
                }
            }));
        }

        /// <summary>
        /// Creates the tree context menu.
        /// </summary>
        /// <param name="state">The state.</param>
        private void CreateTreeContextMenu(object state)
        {
            // Posted to the dispatcher for the same reason as CreateUrlContextMenu: the first tree
            // item container may not be generated yet.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                // Only the first TreeViewItem found under the tree gets the right-click handler
                // and this menu.
                TreeViewItem firstItem = VisualTreeSearch.GetDescendantByType(this.ui_trvFolderList, typeof(TreeViewItem)) as TreeViewItem;
                if (firstItem != null)
                {
                    firstItem.PreviewMouseDown += new MouseButtonEventHandler(item_PreviewMouseDown);
                    firstItem.ContextMenu = new ContextMenu();
                    firstItem.ContextMenu.Width = 210;

                    //// copy 
                    MenuItem copyItem = new MenuItem();
                    copyItem.Command = FSCommands.Copy;
                    // Only the copy item has a CommandBinding attached here, taken from the
                    // control's resources; the other items rely on WPF command routing to find a
                    // binding.
                    copyItem.CommandBindings.Add((CommandBinding)this.Resources["cmdBindingCopy"]);
                    firstItem.ContextMenu.Items.Add(copyItem);

                    //// cut 
                    MenuItem cutItem = new MenuItem();
                    cutItem.Command = FSCommands.Cut;
                    firstItem.ContextMenu.Items.Add(cutItem);

                    //// paste 
                    MenuItem pasteItem = new MenuItem();
                    pasteItem.Command = FSCommands.Paste;
                    firstItem.ContextMenu.Items.Add(pasteItem);

                    //// delete 
                    MenuItem deleteItem = new MenuItem();
                    deleteItem.Command = FSCommands.Delete;
                    firstItem.ContextMenu.Items.Add(deleteItem);

                    //// rename 
                    MenuItem renameItem = new MenuItem();
                    renameItem.Command = FSCommands.Rename;
                    firstItem.ContextMenu.Items.Add(renameItem);

                    //// new folder
                    MenuItem newfolderItem = new MenuItem();
                    newfolderItem.Command = FSCommands.NewFolder;
                    firstItem.ContextMenu.Items.Add(newfolderItem);

                    //// refresh
                    MenuItem refreshItem = new MenuItem();
                    refreshItem.Command = FSCommands.Refresh;
                    firstItem.ContextMenu.Items.Add(refreshItem);

                    //// select all
                    MenuItem selallItem = new MenuItem();
                    selallItem.Command = FSCommands.SelectAll;
                    firstItem.ContextMenu.Items.Add(selallItem);

                    //// Unselect all 
                    MenuItem unselallItem = new MenuItem();
                    unselallItem.Command = FSCommands.UnSelectAll;
                    firstItem.ContextMenu.Items.Add(unselallItem);

                    //// Property
                    MenuItem propItem = new MenuItem();
                    propItem.Command = FSCommands.Property;
                    firstItem.ContextMenu.Items.Add(propItem);
                }
                else
                {
                    // Retries every 3000 ms until a TreeViewItem exists, using the same one-shot
                    // timer pattern as the URL menu.
                    this._tmTreeMenu = new Timer(new TimerCallback(this.CreateTreeContextMenu), null, 3000, -1);
                }
            }));
        }

        /// <summary>
        /// 트리뷰 우클릭 이벤트 처리
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">mouse event argument</param>
        private void item_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // On right-click the tree node under the mouse is selected by its TreePath before the
            // context menu opens, so the menu commands act on that node.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                object curItem = FindTreeItemUnderMouse(ui_trvFolderList);
                if (curItem != null)
                {
                    // The item under the mouse is assumed to be a DeviceFolder_.
                    ui_trvFolderList.SetSelectedItem(((DeviceFolder_)curItem).TreePath);
                }

                // Focusing the tree makes it the starting point for routing the menu's commands.
                ui_trvFolderList.Focus();
            }
        }

        /// <summary>
        /// 폰정보 클릭
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">event argument</param>
        private void PhoneInfo_Click(object sender, RoutedEventArgs e)
        {
            // Shows the device property window for this connection inside a message box frame.
            SubFrame subFrame = new MessageBoxFrame(new DevicePropertyWindow(_connection), Res.DBR_DeviceInfo);
            WidgetEventAgent.PopupSubFrame(this, subFrame, true);
        }

        /// <summary>
        /// 초기 드라이버 데이터 셋팅
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">event argument</param>
        private void DriveListingfileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            // If the drive containers already exist, the expand-and-select work is posted right
            // away; otherwise it waits for the generator to finish.
            if (ui_trvFolderList.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                Application.Current.Dispatcher.BeginInvoke(
                                DispatcherPriority.Normal,
                                    new Action(() =>
                                        {
                                            // _initDriveIndex was found in the Loaded handler.
                                            // Expanding that item raises the TreeViewItem Expanded
                                            // event.
                                            TreeViewItem item = (TreeViewItem)ui_trvFolderList.ItemContainerGenerator.ContainerFromIndex(_initDriveIndex);
                                            item.IsExpanded = true;

                                            // 초기 시작 경로가 주어질 경우 해당 경로로 이동
                                            if (_initPath != null && _initPath != "")
                                            {
                                                // A given initial path is selected as it is;
                                                // otherwise the drive's Name is selected, which is
                                                // the same value used as _defaultPath.
                                                ui_trvFolderList.SetSelectedItem(_initPath);
                                            }
                                            else
                                            {
                                                ui_trvFolderList.SetSelectedItem(((IFileSystemObject_)((IDrive_)ui_trvFolderList.Items[_initDriveIndex])).Name);
                                            }
                                        }));
            }
            else
            {
                // The delegate is declared as null first so that its own body can refer to it and
                // unsubscribe itself.
                EventHandler selectWhenReadyMethod = null;
                selectWhenReadyMethod = delegate(object ds, EventArgs de)
                {
                    // StatusChanged can fire several times, and the work runs only on the change
                    // to ContainersGenerated.
                    if (ui_trvFolderList.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                    {
                        // Unsubscribing first makes the selection run only once.
                        ui_trvFolderList.ItemContainerGenerator.StatusChanged -= selectWhenReadyMethod;

                        Application.Current.Dispatcher.BeginInvoke(
                            DispatcherPriority.Normal,
                                new Action(() =>
                                    {
                                        TreeViewItem item = (TreeViewItem)ui_trvFolderList.ItemContainerGenerator.ContainerFromIndex(_initDriveIndex);
                                        item.IsExpanded = true;

                                        // 초기 시작 경로가 주어질 경우 해당 경로로 이동
                                        if (_initPath != null && _initPath != "")
                                        {
                                            ui_trvFolderList.SetSelectedItem(_initPath);
                                        }
                                        else
                                        {
                                            ui_trvFolderList.SetSelectedItem(((IFileSystemObject_)((IDrive_)ui_trvFolderList.Items[_initDriveIndex])).Name);
                                        }
                                    }));
                    }
                };

                ui_trvFolderList.ItemContainerGenerator.StatusChanged += selectWhenReadyMethod;
            }

            // The loading view is turned off right away, even when the selection is still waiting
            // for containers.
            SetLodingView(false);
        }

        /// <summary>
        /// DeviceBrowserMainWindow Unoad 처리
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">event argument</param>
        private void DeviceBrowserMainWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing a newly created delegate works because delegates compare equal when they
            // have the same target and method.
            _deviceManagement.ConnectionEvent -= new EventHandler<DeviceManagementEventArgs>(Connected);            
            _connection.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(this._connection_OpenStateEvent);
            WidgetEventAgent.WidgetEventCalled -= this._widgetEventHandler;
            // Drops the root folder collection when the control unloads.
            _rootFolder = null;
        }

        /// <summary>
        /// Device Disconnection 이벤트 처리
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">event argument</param>
        private void Connected(object sender, EventArgs e)
        {
            // Handles device failure and removal; all other error codes are ignored.
            DeviceManagementEventArgs args = e as DeviceManagementEventArgs;
            IDevice device = sender as IDevice;

            switch (args.ErrorCode)
            {
                case DeviceManagementErrorCode.DeviceFailed:
                case DeviceManagementErrorCode.DeviceRemoved:
                    // Only the device shown in this window causes the browser to close.
                    if (device == _device)
                    {
                        Close();
                    }

                    break;
            }
        }

        /// <summary>
        /// Finds the SubFrame that hosts this control among its ancestors and closes that frame.
        /// </summary>
        private void Close()
        {
            // Looks up the visual tree for an ancestor of type SubFrame.
            SubFrame sf = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            sf.Close();
        }
        #endregion
        #region Private Method

        /// <summary>
        /// 파일 리시트 뽑아온다.
        /// </summary>
        /// <param name="drive">drive data</param>
        private void DriveListing(IDrive_ drive)
        {
            //4.3. Execute App 완료 후 불렸을 때 DriveListing 이 불릴 수가 있어 예외 처리 추가 
            if (drive != null)
            {
                // Each listing uses a new job, so handlers from earlier listings are never
                // attached to it.
                IFileJob_ fileJob_ = new FileJob_();
                drive.ListChild(ref fileJob_);

                // The loading view is turned on before Begin, and fileJob_JobStart sets it again
                // when the job reports its start.
                SetLodingView(true);
                fileJob_.JobStart += new EventHandler<JobStartEventArgs>(this.fileJob_JobStart);
                fileJob_.JobEnd += new EventHandler<JobEndEventArgs>(this.fileJob_JobEnd);

                fileJob_.Begin();
            }
        }

        /// <summary>
        /// 파일리스트가 다 뽑혀지기 시작할 때
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">event source argument</param>
        private void fileJob_JobStart(object sender, JobStartEventArgs e)
        {
            // Turns the loading view on when a listing job reports that it has started.
            SetLodingView(true);
        }

        /// <summary>
        /// 폴더 리시트 뽑아온다.
        /// </summary>
        /// <param name="folder">folder data</param>
        private void FolderListing(IFolder_ folder)
        {
            // The + and - log markers wrap one FolderListing call.
            OBRARENLogger.Log("************ FolderListing (+) " + folder.Name + "***************\r\n");

            // An XMTP folder whose drive is not ready gets a warning and an early return. No job
            // starts and the loading view is left as it was.
            if ((folder as DeviceFolder_).Connection.ConnectionMode == ConnectionMode.XMTP
                && DeviceDownloadHelper.IsDriveReady((folder as DeviceFolder_).Connection) == false)
            {
                // The warning is posted at Render priority.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.CMN_NotReady_ExternalMemory, Res.CMN_Ok, MessageBoxOption.None);
                }));

                return;
            }
            IFileJob_ fileJob_ = new FileJob_();

            // Same job pattern as DriveListing: fill the job, show loading, attach handlers, then
            // Begin.
            folder.ListChild(ref fileJob_);

            SetLodingView(true);
            fileJob_.JobStart += new EventHandler<JobStartEventArgs>(this.fileJob_JobStart);
            fileJob_.JobEnd += new EventHandler<JobEndEventArgs>(this.fileJob_JobEnd);

            fileJob_.Begin();

            OBRARENLogger.Log("************ FolderListing (-) ***************\r\n");
        }

        /// <summary>
        /// 파일 폴더 리시트 가져왔을 때 처리
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">event argument</param>
        private void fileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            OBRARENLogger.Log("************ JObEnd- Listing ***************\r\n");

            // The children are read from whatever tree node is selected when the job ends, not
            // from the job that raised the event.
            ObservableCollection<IFileSystemObject_> list = null;
            if (ui_trvFolderList.SelectedItem is IDrive_)
            {
                list = ((IDrive_)ui_trvFolderList.SelectedItem).ChildList;
            }
                
            else if (ui_trvFolderList.SelectedItem is IFolder_)
            {
                list = ((IFolder_)ui_trvFolderList.SelectedItem).ChildList;
            }

            if (list != null)
            {
                // Copies the children into a new collection, so the reordering below leaves the
                // node's own ChildList untouched.
                ObservableCollection<IFileSystemObject_> addToList = new ObservableCollection<IFileSystemObject_>();

                // 결과 우선 확인 하고
                foreach (IFileSystemObject_ item in list)
                {
                    addToList.Add(item);
                }

                // The initial-path branch runs when _initPath equals the current path (ignoring
                // case) or the current path occurs in it after the first character.
                if (_initPath != null && _initPath != ""
                    && (_initPath.ToUpper() == this._currentPath.ToUpper() || _initPath.ToUpper().LastIndexOf(this._currentPath.ToUpper()) > 0))
                {
                    ui_lsvFileList.SelectedItems.Clear();
                    if (this._selectionList != null)
                    {
                        // Each listed item whose name matches a name in _selectionList (ignoring
                        // case) is moved to the front and selected. Since every match goes to
                        // index 0, later matches end up first: [a,b,c] with matches a then c
                        // becomes [c,a,b].
                        foreach (IFileSystemObject_ item in list)
                        {
                            foreach (string name in this._selectionList)
                            {
                                if (item.Name.ToUpper() == name.ToUpper())
                                {
                                    addToList.Remove(item);
                                    addToList.Insert(0, item);
                                    ui_lsvFileList.SelectedItems.Add(item);
                                }
                            }
                        }
                    }

                    // This branch skips the filter, the sort and the item count text.
                    ui_lsvFileList.ItemsSource = addToList;
                    // Clearing _initPath makes later listings take the normal branch below.
                    _initPath = "";
                }
                else
                {
                    ui_lsvFileList.ItemsSource = addToList;
                    // The filter and the sort are applied after ItemsSource is set.
                    ApplyFileFilter();
                    ApplySort();

                    // The count shown is the number of children before filtering.
                    ui_tbkSelectedItemsInfo.Text = string.Format(Res.DBR_ItemsInfo, list.Count);
                    _curFolderItemsCount = list.Count;
                }
            }
            else
            {
                // When the selection is neither a drive nor a folder, the list is left as it was
                // and the count shows zero.
                ui_tbkSelectedItemsInfo.Text = string.Format(Res.DBR_ItemsInfo, 0);
                _curFolderItemsCount = 0;
            }

            SetLodingView(false);

            DeviceFolder_ seletedItem = ui_trvFolderList.SelectedItem as DeviceFolder_;
            if (seletedItem != null)
            {
                IDrive_ idrive;
                int driveIndex;
                idrive = null;
                // Finds the drive that contains the selected node from the node's connection and
                // full path.
                idrive = CalleVex.Services.FileServiceImpl.FileService_.GetDrive(seletedItem.Connection, seletedItem.FullPath);

                // The drive index stays -1 when no drive is found, and that -1 is passed to
                // RefreshMemoryInfo and stored.
                driveIndex = -1;
                if (idrive != null)
                {
                    driveIndex = CalleVex.Services.FileServiceImpl.FileService_.GetDeviceDriveIndex(((DeviceDrive_)idrive).Connection, idrive);
                }
                RefreshMemoryInfo(seletedItem, driveIndex);
                this._driveindex = driveIndex;
            }
        }

        /// <summary>
        /// Drive 및 Folder 선택시 데이터 셋팅
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">event argument</param>
        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            // Expanded bubbles up from nested items, so OriginalSource is used to get the item
            // that actually expanded rather than the sender.
            TreeViewItem nowItem = (TreeViewItem)e.OriginalSource;

            //// Drive or Folder 인지 판단
            if (nowItem.Header is IDrive_)
            {
                // _currentPath holds the node's Name, which fileJob_JobEnd compares with
                // _initPath.
                _currentPath = ((IDrive_)nowItem.Header).Name;
                this.DriveListing((IDrive_)nowItem.Header);
            }
            else if (nowItem.Header is IFolder_)
            {
                // Folders go through FolderListing, which can stop early for an XMTP drive that is
                // not ready.
                _currentPath = ((IFolder_)nowItem.Header).Name;
                this.FolderListing((IFolder_)nowItem.Header);
            }
        }

        /// <summary>
        /// TreeViewItem Collapsed 이벤트 처리
        /// </summary>
        /// <param name="sender">sender data</param>
        /// <param name="e">mouse event argument</param>
        void TreeViewItem_Collapsed(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
