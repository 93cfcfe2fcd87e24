/*
 * Shows a device helper panel that opens on either a guidance page or a main menu, and from the
 * menu either hands over to backup, restore or media-sync child windows in the same sub frame or
 * runs its own copy of the phone's music, photo and video files to local folders. The copy flow
 * steps through PageLevel states. Idle shows the checkboxes. Processing takes each device's first
 * root folder, lists folders asynchronously until the files under the profile's default media
 * folders are gathered, then starts one file job per file. Result shows per-type counts and clears
 * the collected state. Listing, progress and job-end callbacks are posted to the Dispatcher before
 * they touch the page, the collections or the counters. Frame close, device disconnect or a failed
 * device open end the session and drop the event subscriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.EasyStart.Backup;
using CalleVex.Widget.EasyStart.MTPSync;
using CalleVex.Widget.EasyStart.Restore;

namespace CalleVex.Widget.EasyStart
{
    /// <summary>
    /// EasyStartWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EasyStartWindow : UserControl
    {
        /// <summary>
        /// Taken from the constructor argument and used for the profile, the device type, the
        /// connection mode, folder roots and the start and end of file operations.
        /// </summary>
        private IDeviceConnection _deviceConnection;
        /// <summary>
        /// The page last passed to SetActivePage, including commands that show none of this
        /// control's grids.
        /// </summary>
        private Command _currentCommand;
        private WidgetEventHandler _widgetEventHandler;

        /// <summary>
        /// Must be assigned by the creator before Loaded fires, because OnLoaded subscribes to its
        /// Closed event and later steps close it or add child windows to its MainPanel.
        /// </summary>
        public SubFrame _mainSubFrame;
        public string _displayName;

        /// <summary>
        /// Stage of the copy page. OpenStateEvent and the cancel button act differently for Idle
        /// and Processing, and the OK button only acts in Idle.
        /// </summary>
        private PageLevel _currentLevel;
        /// <summary>
        /// Number of files queued for copying, and the 1-based number of the file being
        /// transferred. JobEnd compares the two to decide when to show the result page.
        /// </summary>
        private int _totalCnt;
        private int _currentCnt;
        /// <summary>
        /// Set when BackupStart runs and cleared on returning to Idle, so repeated completion
        /// checks start the copy only once per run.
        /// </summary>
        private bool _isCopyStart;

        private void HideAllGrid()
        {
            ui_grdGuidanceWindow.Visibility = Visibility.Hidden;
            ui_grdMainPage.Visibility = Visibility.Hidden;
            ui_grdContentsBackup.Visibility = Visibility.Hidden;
        }

        private void ActiveSelectGrid(Grid target)
        {
            target.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Adapts the main menu to the device. The sync button and its title are hidden unless the
        /// profile reports media sync mode.
        /// </summary>
        private void SetButtonEnable()
        {
            DeviceProfileInfo deviceprofileInfo = _deviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            if (!deviceprofileInfo.IsMediaSyncMode)
            {
                ui_title2.Visibility = Visibility.Hidden;
                ui_btnContentsSync.Visibility = Visibility.Hidden;
            }
            //폰이 아니면 폰북 저장, 일정 저장 비활성화
            if (_deviceConnection.TypeOfDevice != ConnectedDeviceType.PHONE)
            {
                ui_btnPhoneBookSaveToPC.IsEnabled = false;
                ui_btnScheduleSavetoPC.IsEnabled = false;
                ui_btnScheduleSync.IsEnabled = false;
            }
            //백업 / 복원이 지원되지 않는 단말일 경우
            if (_deviceConnection.ConnectionMode != ConnectionMode.Proprietary_V2 && _deviceConnection.ConnectionMode != ConnectionMode.MTPOverWMDRMND)
            {
                ui_boardBnR.Visibility = Visibility.Collapsed;
                ui_title5.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only MainPage, GuidanceWindow and ContentsBackup have a grid here. ContentsSync,
        /// PhoneBakcup and PhoneRestore leave all three grids hidden, because a child window added
        /// to the frame takes over for those commands.
        /// </summary>
        private void SetActivePage(Command cmd)
        {
            _currentCommand = cmd;
            HideAllGrid();
            switch (cmd)
            {
                case Command.MainPage:
                    ActiveSelectGrid(ui_grdMainPage);
                    // Button states are recomputed each time the main page is shown.
                    SetButtonEnable();
                    break;

                case Command.GuidanceWindow:
                    ActiveSelectGrid(ui_grdGuidanceWindow);
                    break;

                case Command.ContentsBackup:
                    ActiveSelectGrid(ui_grdContentsBackup);
                    break;
            }
        }

        /// <summary>
        /// Pending asynchronous folder listings. Each SearchItem holds an _isComplete flag that
        /// OnCheckSearchItem polls before copying.
        /// </summary>
        private ObservableCollection<SearchItem> _searchList = new ObservableCollection<SearchItem>();
        /// <summary>
        /// One root folder per device in the parent's connection list, filled when OK is pressed
        /// and indexed by SearchRoot.
        /// </summary>
        private ObservableCollection<IFolder_> _rootFolder = new ObservableCollection<IFolder_>();
        /// <summary>
        /// Files picked by AddTargetFile for each media type; the copy jobs and the result counts
        /// are built from these.
        /// </summary>
        private ObservableCollection<IFileSystemObject_> _musicFiles = new ObservableCollection<IFileSystemObject_>();
        private ObservableCollection<IFileSystemObject_> _photoFiles = new ObservableCollection<IFileSystemObject_>();
        private ObservableCollection<IFileSystemObject_> _videoFiles = new ObservableCollection<IFileSystemObject_>();
        /// <summary>
        /// Every started copy job, kept so CancelAllTransfer can stop them all.
        /// </summary>
        private ObservableCollection<IFileJob_> _filejobList = new ObservableCollection<IFileJob_>();

        /// <summary>
        /// The argument is expected to be a PopupBackupRestoreWidget that carries the device
        /// connection.
        /// </summary>
        public EasyStartWindow(object value)
        {
            this.InitializeComponent();

            PopupBackupRestoreWidget param = value as PopupBackupRestoreWidget;
            _deviceConnection = param.DeviceConnection;

            _displayName = _deviceConnection.ModelName;
            this.Loaded += new RoutedEventHandler(OnLoaded);

            // The handler is kept in a field so OnClosed can unsubscribe the same delegate from
            // the static WidgetEventAgent event.
            this._widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            WidgetEventAgent.WidgetEventCalled += this._widgetEventHandler;
        }

        /// <summary>
        /// Closes the frame only when the disconnected device is the one this panel serves;
        /// disconnects of other devices are ignored.
        /// </summary>
        void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.EventName == WidgetEventName.Devicedisconnected)
            {
                DeviceDisconnectEventArgs disconnectArgs = args as DeviceDisconnectEventArgs;

                if (disconnectArgs.DeviceID == _deviceConnection.DeviceConnectionID)
                {
                    _mainSubFrame.Close();
                }
            }
        }

        /// <summary>
        /// Removes the Closed, OpenStateEvent and widget event subscriptions so the closed panel
        /// stops receiving device and frame events.
        /// </summary>
        void OnClosed(object sender, SubFrameCloseEventArgs args)
        {
            _mainSubFrame.Closed -= new SubFrameCloseEventHandler(OnClosed);
            _deviceConnection.OpenStateEvent -= OpenStateEvent;

            WidgetEventAgent.WidgetEventCalled -= this._widgetEventHandler;
        }

        /// <summary>
        /// Any exception while reading the model property is swallowed, so the panel falls back to
        /// the main page. A device counts as needing guidance only in Symphony service mode with a
        /// DCAProgID containing "DU".
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _mainSubFrame.Closed += new SubFrameCloseEventHandler(OnClosed);

            bool isQuavilorDevice = false;
            //추가 가이드 필요한 OPERA 모델 인 경우 구글 적용 설명 페이지 표시
            try
            {
                if (_deviceConnection.ServiceMode == ServiceMode.Symphony && _deviceConnection != null && _deviceConnection.GetModelDBProperty("DCAProgID").Contains("DU") == true)
                {
                    isQuavilorDevice = true;
                }
            }
            catch (Exception)
            {
            }

            if (isQuavilorDevice)
            {
                SetActivePage(Command.GuidanceWindow);
            }
            else
            {
                SetActivePage(Command.MainPage);
            }
        }

        public void OnClosed(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Leaves the guidance page for the main menu.
        /// </summary>
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            SetActivePage(Command.MainPage);
        }

        #region 폰 -> PC로 저장

        /// <summary>
        /// Opens the copy page and resets it to Idle, which re-checks all three media types.
        /// </summary>
        private void ui_btnContentsSaveToPC_Clicked(object sender, RoutedEventArgs e)
        {
            SetActivePage(Command.ContentsBackup);
            SetContentsPageLevel(PageLevel.Idle);
        }

        #endregion 폰 -> PC로 저장

        #region 단말 동기화
        private void ui_btnContentsSync_Clicked(object sender, RoutedEventArgs e)
        {
            SetActivePage(Command.ContentsSync);

            // The child is added to the shared frame panel and given the same frame, so it can
            // close that frame. OpenChildUI then collapses this control and shows the child.
            MTPSyncWindow mtpSync = new MTPSyncWindow(_deviceConnection);
            _mainSubFrame.MainPanel.Children.Add(mtpSync);
            mtpSync._mainSubFrame = _mainSubFrame;
            OpenChildUI(mtpSync);
        }
        #endregion 단말 동기화

        #region PC ->폰 데이터 동기화
        private void ui_btnPhoneBookSaveToPC_Clicked(object sender, RoutedEventArgs e)
        {
        }

        private void ui_btnPhoneBookSync_Clicked(object sender, RoutedEventArgs e)
        {
        }

        private void ui_btnScheduleSavetoPC_Clicked(object sender, RoutedEventArgs e)
        {
        }

        private void ui_btnScheduleSync_Clicked(object sender, RoutedEventArgs e)
        {
        }
        #endregion PC ->폰 데이터 동기화

        #region 폰 보호

        /// <summary>
        /// Same child-window hand-off as media sync, with a backup window.
        /// </summary>
        private void ui_btnBackup_Clicked(object sender, RoutedEventArgs e)
        {
            SetActivePage(Command.PhoneBakcup);

            BackupWindow backupWindow = new BackupWindow(_deviceConnection);
            _mainSubFrame.MainPanel.Children.Add(backupWindow);
            backupWindow._mainSubFrame = _mainSubFrame;
            OpenChildUI(backupWindow);
        }

        /// <summary>
        /// Same child-window hand-off, with a restore window.
        /// </summary>
        private void ui_btnRestore_Clicked(object sender, RoutedEventArgs e)
        {
            SetActivePage(Command.PhoneRestore);

            RestoreWindow restoreWindow = new RestoreWindow(_deviceConnection);
            _mainSubFrame.MainPanel.Children.Add(restoreWindow);
            restoreWindow._mainSubFrame = _mainSubFrame;
            OpenChildUI(restoreWindow);
        }

        /// <summary>
        /// Only this control is collapsed among the panel's children; other children keep their
        /// visibility. The break stops at the first match.
        /// </summary>
        private void OpenChildUI(UIElement childUI)
        {
            foreach (UIElement ui in _mainSubFrame.MainPanel.Children)
            {
                if (ui == (UIElement)this)
                {
                    ui.Visibility = Visibility.Collapsed;
                    break;
                }
            }

            childUI.Visibility = Visibility.Visible;
        }

        #endregion 폰 보호

        #region PC로 데이터 저장

        private void HideAllItem()
        {
            ui_contentSelect.Visibility = Visibility.Hidden;
            ui_contentsBackup.Visibility = Visibility.Hidden;
            ui_contentsResult.Visibility = Visibility.Hidden;
            ui_contentsButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs only while Processing. If the device reports CannotOpen, the jobs are cancelled,
        /// the state is cleared and the frame closes; other error codes and other stages are
        /// ignored.
        /// </summary>
        private void OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            if (_currentLevel == PageLevel.Processing && e.ErrorCode == DeviceConnectionErrorCode.CannotOpen)
            {
                CancelAllTransfer();
                ClearContentsItem();
                _mainSubFrame.Close();
            }
        }

        /// <summary>
        /// Switches the visible section of the copy page. Idle and Processing show the button row,
        /// and Result shows only the counts.
        /// </summary>
        private void SetContentsPageLevel(PageLevel level)
        {
            _currentLevel = level;
            HideAllItem();
            if (level == PageLevel.Idle)
            {
                _isCopyStart = false;
                ui_contentSelect.Visibility = Visibility.Visible;
                ui_contentsButton.Visibility = Visibility.Visible;

                ui_chkContents_Music.IsChecked = true;
                ui_chkContents_Video.IsChecked = true;
                ui_chkContents_Photo.IsChecked = true;
                // Removing the handler before adding it keeps a single subscription when Idle is
                // entered more than once.
                _deviceConnection.OpenStateEvent -= OpenStateEvent;
                _deviceConnection.OpenStateEvent += OpenStateEvent;
            }
            else if (level == PageLevel.Processing)
            {
                // The loading text has its placeholder removed, leaving a generic title until the
                // first progress update names a file.
                string text = Res.CTM_FileLoading;
                text = text.Replace("{0}", "");
                ui_txtTitle.Text = text;
                ui_txtCount.Text = "";
                ui_contentsBackup.Visibility = Visibility.Visible;
                ui_contentsButton.Visibility = Visibility.Visible;

                // The OK button is hidden during Processing, so a second OK cannot collect roots
                // again; cancel stays available.
                ui_btnContentsBackupOK.Visibility = Visibility.Collapsed;
            }
            else if (level == PageLevel.Result)
            {
                ui_contentsResult.Visibility = Visibility.Visible;
                ui_ContentsResultMusic.Text = string.Format("음악 : {0}개", _musicFiles.Count);
                ui_ContentsResultPhoto.Text = string.Format("사진 : {0}개", _photoFiles.Count);
                ui_ContentsResultVideo.Text = string.Format("동영상 : {0}개", _videoFiles.Count);

                // The counts are written before the lists are cleared. ClearContentsItem also ends
                // the device file operation started in BackupStart.
                ClearContentsItem();
            }
        }

        /// <summary>
        /// Asks the main stage, through a widget event, to open its file browser at the given local
        /// folder.
        /// </summary>
        private void OpenBrowser(string initPath)
        {
            MyComputerEventArgs eventArgs = new MyComputerEventArgs();
            eventArgs.EventName = WidgetEventName.PopupMyComputer;
            eventArgs.Destination = WidgetEventDestination.MainStage;

            eventArgs.InitPath = initPath;
            WidgetEventAgent.CallEvent(this.Parent, eventArgs);
        }

        private void ui_btnOpenMusicFolder_Clicked(object sender, RoutedEventArgs e)
        {
            OpenBrowser(GetUploadPath(EMediaType.MT_AUDIO));
        }

        private void ui_btnOpenPhotoFolder_Clicked(object sender, RoutedEventArgs e)
        {
            OpenBrowser(GetUploadPath(EMediaType.MT_PHOTO));
        }

        private void ui_btnOpenVideoFolder_Clicked(object sender, RoutedEventArgs e)
        {
            OpenBrowser(GetUploadPath(EMediaType.MT_VIDEO));
        }

        /// <summary>
        /// Acts only in Idle. At least one of the three media checkboxes must be checked.
        /// </summary>
        private void ui_btnContentsBackupOK_Clicked(object sender, RoutedEventArgs e)
        {
            if (_currentLevel == PageLevel.Idle)
            {
                //Music, Photo 체크 박스에 모두 체크가 안되어 있다면, 팝업 메시지 처리 형태
                if (ui_chkContents_Music.IsChecked == false &&
                    ui_chkContents_Video.IsChecked == false &&
                    ui_chkContents_Photo.IsChecked == false)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.CMN_NoSelected, Res.CMN_Error, CalleVex.UI.Dialogs.MessageBoxOption.OK);
                }
                else
                {
                    ObservableCollection<IFolder_> allRootFolder;
                    // Every device in the parent's list adds its first root folder, so a parent
                    // with two connections yields two roots to search.
                    foreach (IDeviceConnection device in this._deviceConnection.Parent.DeviceConnectionList)
                    {
                        allRootFolder = FileService_.RootFolder(device);
                        _rootFolder.Add(allRootFolder[0]);
                    }

                    // The stage is set to Processing before the search starts, so a device open
                    // failure during the listing is handled by OpenStateEvent.
                    SetContentsPageLevel(PageLevel.Processing);

                    GetTarget();
                }
            }
        }

        /// <summary>
        /// Jobs that have already finished are still in the list and are asked to cancel as well.
        /// </summary>
        private void CancelAllTransfer()
        {
            foreach (IFileJob_ filejob in _filejobList)
            {
                filejob.CancelTransfer();
            }
        }

        /// <summary>
        /// Ends the device file operation and empties every collection, so the next run starts from
        /// scratch.
        /// </summary>
        private void ClearContentsItem()
        {
            this._deviceConnection.EndOperation(DeviceConnectionOperation.FileOperation);

            _filejobList.Clear();
            _searchList.Clear();
            _musicFiles.Clear();
            _videoFiles.Clear();
            _photoFiles.Clear();
            _rootFolder.Clear();
        }

        /// <summary>
        /// In Idle, cancel closes the panel right away. In Processing, the user must confirm before
        /// the jobs are cancelled. In Result, the button does nothing.
        /// </summary>
        private void ui_btnContentsBackupCancel_Clicked(object sender, RoutedEventArgs e)
        {
            if (_currentLevel == PageLevel.Idle)
            {
                _mainSubFrame.Close();
                return;
            }
            else if (_currentLevel == PageLevel.Processing)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, "PC로 저장 중인 데이터가 있습니다.\r\n정말로 취소하시겠습니까?", "PC로 저장 취소", CalleVex.UI.Dialogs.MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    CancelAllTransfer();
                    ClearContentsItem();
                    _mainSubFrame.Close();
                }
            }
        }

        private string _musicTargetFolder;
        private string _photoTargetFolder;
        private string _videoTargetFolder;

        /// <summary>
        /// Reads the default folder names for the three media types from the device profile, then
        /// searches each collected root. The return value is always true.
        /// </summary>
        private bool GetTarget()
        {
            DeviceProfileInfo deviceprofileInfo = _deviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

            _musicTargetFolder = GetDefaultFolderInProfile("music", deviceprofileInfo);
            _photoTargetFolder = GetDefaultFolderInProfile("photo", deviceprofileInfo);
            _videoTargetFolder = GetDefaultFolderInProfile("video", deviceprofileInfo);

            // Each root either searches its cached children now or starts an asynchronous listing
            // that calls SearchRoot again for the same index.
            for (int index = 0; index < _rootFolder.Count; index++)
            {
                SearchRoot(index);
            }

            return true;
        }

        /// <summary>
        /// Returns the folder name of the first profile entry whose Contents matches, or null if
        /// there is no profile or no match. A null target is skipped by IsTargetPath.
        /// </summary>
        private string GetDefaultFolderInProfile(string target, DeviceProfileInfo dpInfo)
        {
            if (dpInfo == null)
            {
                return null;
            }
            foreach (DefalutFolders df in dpInfo._DefaultFolder)
            {
                if (df.Contents == target)
                {
                    return df.FolderName;
                }
            }
            return null;
        }

        /// <summary>
        /// A root whose children are already loaded is searched synchronously. Otherwise
        /// CallListing loads it and comes back here from the job-end callback.
        /// </summary>
        private void SearchRoot(int index)
        {
            ObservableCollection<IFileSystemObject_> filemanagerFileList = _rootFolder[index].ChildList;

            if (filemanagerFileList.Count > 0)
            {
                SearchFile(filemanagerFileList);

                // The copy starts directly only if no asynchronous listings are pending, something
                // was found, and this is the last root. When listings are pending, the completion
                // check is left to those listings.
                if (_searchList.Count == 0 && (_musicFiles.Count > 0 || _videoFiles.Count > 0 || _photoFiles.Count > 0) && index == _rootFolder.Count - 1)
                {
                    OnCheckSearchItem();
                }
            }
            else
            {
                CallListing(_rootFolder[index]);
            }
        }

        /// <summary>
        /// Walks a child list depth first. Files on a target path are collected. Target folders
        /// with loaded children are searched recursively. A target folder with no loaded children
        /// starts an asynchronous listing through SearchIFolder.
        /// </summary>
        public void SearchFile(ObservableCollection<IFileSystemObject_> child)
        {
            IFolder_ diveFolder = null;
            IFile_ fileObj = null;
            string treePath;

            foreach (IFileSystemObject_ fileobject in child)
            {
                fileObj = fileobject as IFile_;
                treePath = null;

                if (fileObj != null)
                {
                    treePath = fileObj.TreePath;
                    if (IsTargetPath(treePath))
                    {
                        AddTargetFile(fileobject);
                        // A matched file is done, and the folder check below is skipped for it.
                        continue;
                    }
                }

                diveFolder = fileobject as IFolder_;
                if (diveFolder != null)
                {
                    treePath = diveFolder.TreePath;
                    if (IsTargetPath(treePath))
                    {
                        if (diveFolder.ChildList.Count > 0)
                        {
                            SearchFile(diveFolder.ChildList);
                        }
                        else
                        {
                            SearchIFolder(diveFolder);
                            // The break ends the scan of this list, so siblings after an unloaded
                            // target folder are not searched in this call.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A path matches when it contains any non-null default folder name as a substring, so a
        /// folder named like the target anywhere in the path also matches.
        /// </summary>
        private bool IsTargetPath(string treePath)
        {
            return (_musicTargetFolder != null && treePath.Contains(_musicTargetFolder))
                || (_photoTargetFolder != null && treePath.Contains(_photoTargetFolder))
                || (_videoTargetFolder != null && treePath.Contains(_videoTargetFolder));
        }

        /// <summary>
        /// Registers a pending SearchItem before starting its listing, so OnCheckSearchItem waits
        /// for it.
        /// </summary>
        public void SearchIFolder(IFolder_ folder)
        {
            SearchItem item = new SearchItem(this);

            item._currentfolder = folder;
            _searchList.Add(item);
            item.CallListing(folder);
        }

        /// <summary>
        /// Sorts a file by media category. A file of an unchecked type, or of any other category,
        /// is dropped.
        /// </summary>
        public void AddTargetFile(IFileSystemObject_ fileobject)
        {
            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(fileobject.FullPath);
            // Only the category bits are kept. Any value whose masked bits equal 0x1000000 goes to
            // music, 0x2000000 to video and 0x4000000 to photo.
            int mediatargetFilter = ((int)mediaType) & 0xF000000;
            switch (mediatargetFilter)
            {
                case 0x2000000:
                    if (ui_chkContents_Video.IsChecked == true)
                    {
                        _videoFiles.Add(fileobject);
                    }
                    break;
                case 0x1000000:
                    if (ui_chkContents_Music.IsChecked == true)
                    {
                        _musicFiles.Add(fileobject);
                    }
                    break;
                case 0x4000000:
                    if (ui_chkContents_Photo.IsChecked == true)
                    {
                        _photoFiles.Add(fileobject);
                    }
                    break;
            }
        }

        /// <summary>
        /// The listing job is prepared by ListChild, and the end handler is attached before Begin
        /// so the completion event is not missed.
        /// </summary>
        private void CallListing(IFolder_ folder)
        {
            IFileJob_ fileJob_ = new FileJob_();
            folder.ListChild(ref fileJob_);
            // The folder is captured and passed on as sender so the handler can find which root
            // finished.
            fileJob_.JobEnd += (s, args) => DriveListingfileJob_JobEnd(folder, args);
            fileJob_.Begin();
        }

        /// <summary>
        /// Re-enters SearchRoot on the UI thread for the root that was just listed, now that its
        /// children are loaded.
        /// </summary>
        void DriveListingfileJob_JobEnd(object sender, CalleVex.Common.Interfaces.FileService.JobEndEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
             new Action(() =>
             {
                 // A finished listing searches the root folder that was listed, passed as sender.
                 SearchRoot(_rootFolder.IndexOf(sender as IFolder_));
             }));
        }

        /// <summary>
        /// Queues OnCheckSearchItem on the UI dispatcher, so a caller on any thread gets the check
        /// run there.
        /// </summary>
        public void CheckSearchItem()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
             new Action(() =>
             {
                 OnCheckSearchItem();
             }));
        }

        /// <summary>
        /// Starts the copy only when every pending SearchItem is complete, checked twice 200 ms
        /// apart. Because it runs on the dispatcher, the sleeps block the UI thread.
        /// </summary>
        public void OnCheckSearchItem()
        {
            // Both operands test MassStorage, so the 2-second wait happens for every connection
            // mode other than MassStorage.
            if (this._deviceConnection.ConnectionMode != ConnectionMode.MassStorage && this._deviceConnection.ConnectionMode != ConnectionMode.MassStorage)
            {
                //MTP 는 기기에서 폴더에 대한 정보를 읽어오기 위해, Delay 를 약간 준다
                Thread.Sleep(2000);
            }
            for (int i = 0; i < _searchList.Count; i++)
            {
                if (_searchList[i]._isComplete == false)
                {
                    return;
                }
            }
            //한번 더 확인(2초 delay 후에 시작하더라도 씩씩하게 Thread가 먼저 종료되었을 수 있으므로, 200ms 후에 다시 Check한다.)
            Thread.Sleep(200);
            for (int i = 0; i < _searchList.Count; i++)
            {
                if (_searchList[i]._isComplete == false)
                {
                    return;
                }
            }

            // Several listings can finish and call this check, and the flag keeps the copy from
            // starting twice.
            if (!_isCopyStart)
            {
                BackupStart();
            }
        }

        /// <summary>
        /// Returns the local download folder configured for audio, video or photo, and null for any
        /// other media type.
        /// </summary>
        public string GetUploadPath(EMediaType mediaType)
        {
            string result = null;

            //음악인 경우
            if (mediaType == EMediaType.MT_AUDIO)
            {
                result = RegistryManager.GetDownloadAudioFolderPath();
            }
            //동영상인 경우
            else if (mediaType == EMediaType.MT_VIDEO)
            {
                result = RegistryManager.GetDownloadVideoFolderPath();
            }
            //사진인 경우
            else if (mediaType == EMediaType.MT_PHOTO)
            {
                result = RegistryManager.GetDownloadPhotoFolderPath();
            }

            return result;
        }

        /// <summary>
        /// Each file gets 100 progress units. With 3 music files and 2 photos, _totalCnt is 5, the
        /// maximum is 500, and if the counter starts at 0 the text becomes "1/5".
        /// </summary>
        private void ResetUI()
        {
            _totalCnt = _musicFiles.Count + _photoFiles.Count + _videoFiles.Count;
            ui_prgContentsBackup.Maximum = _totalCnt * 100;

            _currentCnt++;
            ui_txtCount.Text = string.Format("{0}/{1}", _currentCnt, _totalCnt);
        }

        /// <summary>
        /// Builds one local destination per checked type and queues a copy job for each collected
        /// file of that type.
        /// </summary>
        private void BackupStart()
        {
            // The flag is set before any job starts, so a later completion check cannot start a
            // second copy.
            _isCopyStart = true;
            ResetUI();

            // Paired with the EndOperation in ClearContentsItem, which runs on the result page, on
            // cancel and on open failure.
            this._deviceConnection.StartOperation(DeviceConnectionOperation.FileOperation);

            if (ui_chkContents_Music.IsChecked == true)
            {
                string sourceFile = GetUploadPath(EMediaType.MT_AUDIO);
                //복사할 경로의 상위 폴더를 구함
                int index = sourceFile.LastIndexOf('\\');
                string folderpath = sourceFile.Substring(0, index);
                string folderName = sourceFile.Substring(index + 1);
                IFolder_ localFolder = FileService_.CreateLocalFolderNode(folderpath, folderName);

                Copytofile(_musicFiles, localFolder);
            }
            if (ui_chkContents_Photo.IsChecked == true)
            {
                string sourceFile = GetUploadPath(EMediaType.MT_PHOTO);
                int index = sourceFile.LastIndexOf('\\');
                string folderpath = sourceFile.Substring(0, index);
                string folderName = sourceFile.Substring(index + 1);
                IFolder_ localFolder = FileService_.CreateLocalFolderNode(folderpath, folderName);

                Copytofile(_photoFiles, localFolder);
            }
            if (ui_chkContents_Video.IsChecked == true)
            {
                string sourceFile = GetUploadPath(EMediaType.MT_VIDEO);
                int index = sourceFile.LastIndexOf('\\');
                string folderpath = sourceFile.Substring(0, index);
                string folderName = sourceFile.Substring(index + 1);
                IFolder_ localFolder = FileService_.CreateLocalFolderNode(folderpath, folderName);

                Copytofile(_videoFiles, localFolder);
            }
        }

        /// <summary>
        /// Creates, wires and starts one job per file. All jobs are started without waiting, so
        /// transfers may run at the same time.
        /// </summary>
        private void Copytofile(ObservableCollection<IFileSystemObject_> source, IFolder_ localFolder)
        {
            IFileJob_ fileJob;
            foreach (IFileSystemObject_ fileObject in source)
            {
                fileJob = new FileJob_();
                fileObject.CopyTo(localFolder, ref fileJob);
               
                fileJob.ProgressChanged += new EventHandler<CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs>(FileTransfer_Progress);
                fileJob.JobStart += new EventHandler<CalleVex.Common.Interfaces.FileService.JobStartEventArgs>(FileTransfer_JobStart);
                fileJob.JobEnd += new EventHandler<CalleVex.Common.Interfaces.FileService.JobEndEventArgs>(FileTransfer_JobEnd);

                // The job is recorded before Begin so CancelAllTransfer can reach it as soon as it
                // runs.
                _filejobList.Add(fileJob);

                fileJob.Begin();
            }
        }

        /// <summary>
        /// Shows the current file name and count on the UI thread and places the bar inside the
        /// current file's 100-unit slot.
        /// </summary>
        private void FileTransfer_Progress(object sender, CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs e)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                ui_txtTitle.Text = string.Format("'{0}' 저장중..", e.JobInfo.FileName);
                ui_txtCount.Text = string.Format("{0}/{1}", _currentCnt, _totalCnt);

                // For example, the second of 5 files at half done gives 50 + (2 - 1) * 100 = 150
                // out of 500.
                double progress = ((double)e.JobInfo.Current / e.JobInfo.Max) * 100;
                ui_prgContentsBackup.Value = (progress + ((_currentCnt - 1) * 100));
                }));
            }

        private void FileTransfer_JobStart(object sender, CalleVex.Common.Interfaces.FileService.JobStartEventArgs e)
            {
            }

        /// <summary>
        /// Each job end moves the counter forward on the UI thread. The end that arrives while the
        /// counter equals the total switches to the result page.
        /// </summary>
        public void FileTransfer_JobEnd(object sender, CalleVex.Common.Interfaces.FileService.JobEndEventArgs e)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                // The counter is compared before it is incremented. With 5 files, the counter is 5
                // when the fifth job-end callback runs, so that is when the result page opens.
                if (_currentCnt == _totalCnt)
                {
                    SetContentsPageLevel(PageLevel.Result);
                }

                // Advances to the next file number, which progress updates show as the current
                // position.
                _currentCnt++;
                }));
            }
        #endregion PC로 데이터 저장
    }
}
