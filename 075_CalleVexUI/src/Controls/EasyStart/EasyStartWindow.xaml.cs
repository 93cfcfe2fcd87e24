/*
 * Runs a contents backup that copies music, photo and video files from a connected device to
 * folders on the PC, and opens the backup, restore and media-sync child windows for the same
 * device. In the Idle level the user picks file types and target folders. OK collects the device's
 * root folders, reads the profile's default folders, and walks the device tree, listing unlisted
 * folders asynchronously and sorting matching files into three lists. When no listing is pending,
 * BackupStart queues one copy job per file and runs them one at a time; each job's end starts the
 * next, and the last one ends on the Result level. While the level is Processing, device-state and
 * close events can cancel the transfers, and ClearContentsItem resets the shared lists and
 * counters.
 */
#region Using directives

using System;
using System.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using Res = CalleVex.Common.Resources.Res;
using System.IO;

using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.Media;

using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.UI.Controls.EasyStart.Backup;
using CalleVex.UI.Controls.EasyStart.Restore;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.VideoConverter;

using Microsoft.Win32;





#endregion




namespace CalleVex.UI.Controls.EasyStart
{
    /// <summary>
    /// Interaction logic for EasyStartWindow.xaml
    /// </summary>
    public partial class EasyStartWindow : UserControl
    {
        /// <summary>
        /// Connection this control was opened for; its Parent gives access to sibling connections
        /// of a composite device.
        /// </summary>
        private IDeviceConnection _deviceConnection;
        /// <summary>
        /// Command last passed to SetActivePage, including ones that hide every grid because a
        /// child window takes over.
        /// </summary>
        private Command _currentCommand;

        /// <summary>
        /// Kept in a field so OnClosed can detach the same delegate from the static
        /// WidgetEventAgent event; a static event holding it would keep this control reachable.
        /// </summary>
        private WidgetEventHandler _widgetEventHandler;
        /// <summary>
        /// Frame hosting this control; set by the caller after construction. OnLoaded dereferences
        /// it, so it must be assigned before the control loads.
        /// </summary>
        public SubFrame _mainSubFrame;

        public String _displayName;

        /// <summary>
        /// Current step of the contents backup (Idle, Processing, Result); OpenStateEvent and
        /// OnPreviewClose prompt only while it is Processing.
        /// </summary>
        private PageLevel _currentLevel;
        /// <summary>
        /// Device-relative folder taken from the profile for music; GetTarget fills it, and
        /// SearchFile and IsContainPath compare tree paths against it. The photo and video fields
        /// below work the same way.
        /// </summary>
        private String _musicTargetFolder;
        private String _photoTargetFolder;
        private String _videoTargetFolder;
        /// <summary>
        /// Files to copy, summed in ResetUI from the lists whose check boxes are set;
        /// FileTransfer_JobEnd moves to the Result level when _currentCnt reaches it.
        /// </summary>
        private int _totalCnt;
        /// <summary>
        /// One-based number of the copy job now running: ResetUI sets it to 1 before the first job,
        /// and each job end starts _fileList[_currentCnt] and then adds one.
        /// </summary>
        private int _currentCnt;
        /// <summary>
        /// Set by BackupStart so that OnCheckSearchItem, which can be reached again by later
        /// listing callbacks, starts the copy only once.
        /// </summary>
        private bool _isCopyStart;
        /// <summary>
        /// Set by CancelAllTransfer; FileTransfer_JobEnd then stops starting further queued jobs.
        /// </summary>
        private bool _isCancelBackup;
        /// <summary>
        /// True when the first two collected root folders come from connections with different
        /// modes.
        /// </summary>
        private bool _isDifferentConnection;
        /// <summary>
        /// Number of root folders for which a listing job has been started; OnCheckSearchItem keeps
        /// calling SearchRoot while it is below the root count.
        /// </summary>
        private int _rootCallCnt;
        /// <summary>
        /// Folders queued through SearchIFolder whose listing is still expected; OnCheckSearchItem
        /// waits while it is above zero.
        /// </summary>
        public int _FolderCount;
        /// <summary>
        /// Root index passed by each listing callback; it is post-incremented, so the first
        /// callback rescans root 0, the second root 1, and so on.
        /// </summary>
        private int _indexCnt;

        /// <summary>
        /// The three page grids are mutually exclusive; SetActivePage hides them all before showing
        /// one.
        /// </summary>
        private void HideAllGrid()
        {
            this.ui_grdGuidanceWindow.Visibility = Visibility.Hidden;
            this.ui_grdMainPage.Visibility = Visibility.Hidden;
            this.ui_grdContentsBackup.Visibility = Visibility.Hidden;
        }

        private void ActiveSelectGrid(Grid target)
        {
            target.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Applies device-dependent button state to the main page. The profile's media-sync flag
        /// hides the sync button. Phone book and schedule buttons stay enabled only for Generic
        /// devices. The backup and restore board is shown only for the connection modes that
        /// ui_btnBackup_Clicked and ui_btnRestore_Clicked accept.
        /// </summary>
        private void SetButtonEnable()
        {
            DeviceProfileInfo dpInfo = this._deviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            if (dpInfo.IsMediaSyncMode == false)
            {
                this.ui_title2.Visibility = Visibility.Hidden;
                this.ui_btnContentsSync.Visibility = Visibility.Hidden;
            }

            if (this._deviceConnection.TypeOfDevice != ConnectedDeviceType.Generic)
            {
                this.ui_btnPhoneBookSaveToPC.IsEnabled = false;
                this.ui_btnScheduleSavetoPC.IsEnabled = false;
                this.ui_btnScheduleSync.IsEnabled = false;
            }

            // Backup mode 에서 Mtp만가능
            if (_deviceConnection.ConnectionMode != ConnectionMode.Proprietary_V2 &&
                _deviceConnection.ConnectionMode != ConnectionMode.MTPOverWMDRMND )
            {
                this.ui_boardBnR.Visibility = Visibility.Collapsed;
                this.ui_title5.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Records the command and shows the matching grid. ContentsSync, PhoneBakcup and
        /// PhoneRestore fall to the default case and leave every grid hidden, because those
        /// handlers then add a child window and collapse this control.
        /// </summary>
        private void SetActivePage(Command cmd)
        {
            _currentCommand = cmd;
            HideAllGrid();
            switch (cmd)
            {
                case Command.MainPage:
                    ActiveSelectGrid(this.ui_grdMainPage);
                    // Button state is reapplied each time the main page is shown.
                    SetButtonEnable();
                    break;
                case Command.GuidanceWindow:
                    ActiveSelectGrid(this.ui_grdGuidanceWindow);
                    break;
                case Command.ContentsBackup:
                    ActiveSelectGrid(this.ui_grdContentsBackup);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Root folders gathered by ui_btnContentsBackupOK_Clicked, one per accepted connection;
        /// SearchRoot walks them by index.
        /// </summary>
        private ObservableCollection<IFolder_> _rootFolder = new ObservableCollection<IFolder_>();
        /// <summary>
        /// Files chosen for copy, sorted by media type in AddTargetFile; a name already present in
        /// the same list is not added twice.
        /// </summary>
        private ObservableCollection<IFileSystemObject_> _musicFiles = new ObservableCollection<IFileSystemObject_>();
        private ObservableCollection<IFileSystemObject_> _photoFiles = new ObservableCollection<IFileSystemObject_>();
        private ObservableCollection<IFileSystemObject_> _videoFiles = new ObservableCollection<IFileSystemObject_>();
        /// <summary>
        /// One entry per folder handed to SearchIFolder; OnCheckSearchItem waits until every entry
        /// reports _isComplete.
        /// </summary>
        private ObservableCollection<SearchItem> _searchList = new ObservableCollection<SearchItem>();
        /// <summary>
        /// Copy jobs in the order they run; FileTransfer_JobEnd indexes it with _currentCnt to
        /// start the next job.
        /// </summary>
        ObservableCollection<FileItem> _fileList = new ObservableCollection<FileItem>();
        private MediaFileManager _mediaFileMgr = new MediaFileManager();

        /// <summary>
        /// Expects a PopupBackupRestoreWidget as the argument and takes its connection and model
        /// name. The Closed handler is attached later, in OnLoaded, because _mainSubFrame is not
        /// set yet at construction.
        /// </summary>
        public EasyStartWindow(object value)
        {
            InitializeComponent();

            var operation = value as PopupBackupRestoreWidget;
            this._deviceConnection = operation.DeviceConnection;
            _displayName = _deviceConnection.ModelName;
            this.Loaded += OnLoaded;

            // Subscribes to the application-wide widget event so a disconnect of this device can
            // close the frame.
            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
        }

        /// <summary>
        /// Reacts only to Devicedisconnected events whose DeviceID matches this connection; events
        /// for other devices are ignored.
        /// </summary>
        private void OnWidgetEventCalled(object sender , WidgetEventArgs args)
        {
            
            if (args.EventName == WidgetEventName.Devicedisconnected )
            {
                DeviceDisconnectEventArgs disconnectArgs = args as DeviceDisconnectEventArgs;

                if (disconnectArgs.DeviceID == _deviceConnection.DeviceConnectionID)
                {
                    // PreviewClose is detached first, so closing after a disconnect does not show
                    // the cancel prompt from OnPreviewClose.
                    _mainSubFrame.PreviewClose -= OnPreviewClose;
                    _mainSubFrame.Close();
                }
            }
        }

        /// <summary>
        /// Detaches every handler this control attached to the frame, the connection and the static
        /// widget event, so none of them keeps calling into a closed control.
        /// </summary>
        private void OnClosed(object sender, SubFrameCloseEventArgs args)
        {
            _mainSubFrame.Closed -= OnClosed;
            _mainSubFrame.PreviewClose -= OnPreviewClose;
            _deviceConnection.OpenStateEvent -= OpenStateEvent;

            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _mainSubFrame.Closed += OnClosed;
        }


        /// <summary>
        /// Empty overload taking plain EventArgs; calling it has no effect.
        /// </summary>
        public void OnClosed(object sender, EventArgs args)
        {
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            SetActivePage(Command.MainPage);
        }

        private void ui_btnContentsSaveToPC_Clicked(object sender, RoutedEventArgs e)
        {
            this.SetActivePage(Command.ContentsBackup);
            this.SetContentsPageLevel(PageLevel.Idle);
        }

        /// <summary>
        /// Opens the media-sync child window. On a composite device it prefers the first sibling
        /// connection in LibMtp mode and falls back to this control's own connection when there is
        /// none.
        /// </summary>
        private void ui_btnContentsSync_Clicked(object sender, RoutedEventArgs e)
        {
            SetActivePage(Command.ContentsSync);

            IDeviceConnection deviceConnection = _deviceConnection;    
            if( _deviceConnection.Parent.IsCompositeDevice )
            {
                foreach ( var _dev in _deviceConnection.Parent.DeviceConnectionList )
                {
                    if ( _dev.ConnectionMode == ConnectionMode.LibMtp)
                    {
                        deviceConnection = _dev;
                        break;
                    }
                }
            }
            // The child is added to the same panel as this control and shares its frame;
            // OpenChildUI then collapses this control so that only the child is visible.
            MTPSyncWindow _window = new MTPSyncWindow( deviceConnection );
            _mainSubFrame.MainPanel.Children.Add(_window);
            _window._mainSubFrame = _mainSubFrame;
            OpenChildUI(_window);            
        }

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

        /// <summary>
        /// Opens the backup child window, but only in Proprietary_V2 or MTPOverWMDRMND mode; in
        /// other modes the grids stay hidden after SetActivePage. ui_btnRestore_Clicked follows the
        /// same pattern with RestoreWindow.
        /// </summary>
        private void ui_btnBackup_Clicked(object sender, RoutedEventArgs e)
        {           
            SetActivePage(Command.PhoneBakcup);

            if (_deviceConnection.ConnectionMode == ConnectionMode.Proprietary_V2 || _deviceConnection.ConnectionMode == ConnectionMode.MTPOverWMDRMND)
            {
                BackupWindow _window = new BackupWindow( _deviceConnection );
                _mainSubFrame.MainPanel.Children.Add(_window);
                _window._mainSubFrame = _mainSubFrame;
                OpenChildUI(_window);
            }
        }

        private void ui_btnRestore_Clicked(object sender, RoutedEventArgs e)
        {            
            SetActivePage(Command.PhoneRestore);

            if (_deviceConnection.ConnectionMode == ConnectionMode.Proprietary_V2 || _deviceConnection.ConnectionMode == ConnectionMode.MTPOverWMDRMND)
            {
                RestoreWindow _window = new RestoreWindow(_deviceConnection);
                _mainSubFrame.MainPanel.Children.Add(_window);
                _window._mainSubFrame = _mainSubFrame;
                OpenChildUI(_window);
            }
        }

        /// <summary>
        /// Collapses this control among the panel's children and shows the child. The child must
        /// already be in the panel; this method does not add it.
        /// </summary>
        private void OpenChildUI(UIElement childUI)
        {
            foreach (UIElement elm in _mainSubFrame.MainPanel.Children)
            {
                if (elm == this)
                {
                    elm.Visibility = Visibility.Collapsed;
                    break;
                }
            }

            childUI.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Lets a caller jump straight to a function by calling the matching click handler with
        /// null event args; None opens the contents backup page.
        /// </summary>
        public void SetActionPage(EasyStartAction easyStart)
        {
            if (easyStart == EasyStartAction.Backup)
            {
                ui_btnBackup_Clicked(this, null);
            }
            else if (easyStart == EasyStartAction.Restore)
            {
                ui_btnRestore_Clicked(this, null);
            }
            else if (easyStart == EasyStartAction.ContentsSync)
            {
                ui_btnContentsSync_Clicked(this, null);
            }
            else if (easyStart == EasyStartAction.None)
            {
                ui_btnContentsSaveToPC_Clicked(this, null);
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _mainSubFrame.Close();
        }

        #region 
        /// <summary>
        /// Hides the six sections of the contents backup page; SetContentsPageLevel calls it before
        /// showing the sections for the new level.
        /// </summary>
        private void HideAllItem()
        {
            this.ui_contentSelect.Visibility = Visibility.Hidden;
            this.ui_contentsBackup.Visibility = Visibility.Hidden;
            this.ui_contentsResult.Visibility = Visibility.Hidden;
            this.ui_contentsButton.Visibility = Visibility.Hidden;
            this.ui_contentSelect_DCAM.Visibility = Visibility.Hidden;
            this.ui_contentsResultDCAM.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Handles device-state changes during a copy. Both handlers are detached before any
        /// prompt, so a repeated event cannot start a second dialog and a later frame close skips
        /// the OnPreviewClose prompt. Outside the Processing level the event is ignored.
        /// </summary>
        private void OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            string strMessage;

            if (_currentLevel == PageLevel.Processing)
            {
                _mainSubFrame.PreviewClose -= OnPreviewClose;

                _deviceConnection.OpenStateEvent -= OpenStateEvent;

                // For Amount the user chooses. Yes cancels the jobs, clears the lists and ends the
                // file operation, then posts the warning and the close. No reattaches both
                // handlers and adds "ContentsBackup" to the event's fromWidgets list.
                if (e.ErrorCode == DeviceConnectionErrorCode.Amount)
                {
                    strMessage = string.Format("{0}\r\n{1}", Res.ESY_Contents_Request_1, Res.ESY_BNR_BackupRequest_2);
                    {
                        if (WidgetEventAgent.MessageBoxPopup(this, strMessage, Res.ESY_Contents_CancelSave, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                        {
                            CancelAllTransfer();
                            ClearContentsItem();
                            // Posted at ContextIdle so that the warning and the frame close run
                            // after the current dialog and event handling have returned.
                            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                                string strMsg = string.Format(Res.DTR_ACCIDENT_DISCONNECT + "\r\n" + Res.DTR_TRANSFER_INTERRUPT, _deviceConnection.DeviceDisplayName);
                                WidgetEventAgent.MessageBoxPopup(null, TypedMessagePanel.MessageType.WARNING, strMsg, _deviceConnection.DeviceDisplayName, MessageBoxOption.OK);
                                this._mainSubFrame.Close();
                            }));
                        }
                        else
                        {
                            _mainSubFrame.PreviewClose += OnPreviewClose;
                            _deviceConnection.OpenStateEvent += OpenStateEvent;

                            e.fromWidgets.Add("ContentsBackup");

                        }
                    }
                }
                else if (e.ErrorCode == DeviceConnectionErrorCode.Removed)
                {
                    {
                        // Removed gives no choice: transfers are cancelled and the frame closes
                        // after the same posted warning.
                        CancelAllTransfer();
                        ClearContentsItem();
                        this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                        {
                            string strMsg = string.Format(Res.DTR_ACCIDENT_DISCONNECT + "\r\n" + Res.DTR_TRANSFER_INTERRUPT, _deviceConnection.DeviceDisplayName);
                            WidgetEventAgent.MessageBoxPopup(null, TypedMessagePanel.MessageType.WARNING, strMsg, _deviceConnection.DeviceDisplayName, MessageBoxOption.OK);
                            this._mainSubFrame.Close();
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Attached in the Idle level. While Processing, it asks before the frame closes: Yes
        /// cancels and clears and lets the close go on; No sets ContinueEvent to false so the frame
        /// stays open.
        /// </summary>
        private void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
            if (_currentLevel == PageLevel.Processing)
            {
                string strMessage = string.Format("{0}\r\n{1}", Res.ESY_Contents_Request_1, Res.ESY_BNR_BackupRequest_2);
                if (WidgetEventAgent.MessageBoxPopup(this, strMessage, Res.ESY_Contents_CancelSave, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    CancelAllTransfer();
                    ClearContentsItem();
                }
                else
                {
                    args.ContinueEvent = false;
                }
            }
        }

        /// <summary>
        /// Stores one target text box in the current user's registry key, named by mode: 0 Music, 1
        /// Photo, 2 Video, 3 DCAM. GetSavedPath reads the same names back.
        /// </summary>
        private void SaveTargetPath(int nMode)
        {
            string strRegPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\Setting\SETTING_CONTENTSBACKUP";
            string strNameType = null;
            string strTargetPath = null;
            if (nMode == 0)
            {
                strNameType = "Music";
                strTargetPath = this.ui_txtMusicLocation.Text;
            }
            else if (nMode == 1)
            {
                strNameType = "Photo";
                strTargetPath = this.ui_txtPhotoLocation.Text;
            }
            else if (nMode == 2)
            {
                strNameType = "Video";
                strTargetPath = this.ui_txtVideoLocation.Text;
            }
            else if (nMode == 3)
            {
                strNameType = "DCAM";
                strTargetPath = this.ui_txtDCAMLocation.Text;
            }

            Registry.SetValue(strRegPath, strNameType, strTargetPath);
        }

        /// <summary>
        /// Returns the stored path for the same mode numbers as SaveTargetPath. The null default
        /// makes a missing value come back as null, and an unknown mode also returns null.
        /// </summary>
        private string GetSavedPath(int nMode)
        {
            string strRegPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\Setting\SETTING_CONTENTSBACKUP";
            string strNameType = null;
            if (nMode == 0)
            {
                strNameType = "Music";
                return (string)Registry.GetValue(strRegPath, strNameType, null); 
            }
            else if (nMode == 1)
            {
                strNameType = "Photo";
                return (string)Registry.GetValue(strRegPath, strNameType, null); 
            }
            else if (nMode == 2)
            {
                strNameType = "Video";
                return (string)Registry.GetValue(strRegPath, strNameType, null);
            }
            else if (nMode == 3)
            {
                strNameType = "DCAM";
                return (string)Registry.GetValue(strRegPath, strNameType, null);
            }

            return null;
        }

        /// <summary>
        /// Fills the four location boxes, using a saved registry path when one is non-empty and
        /// otherwise the default download folder from RegistryManager; DCAM falls back to the
        /// general download folder.
        /// </summary>
        private void GetDefaultTarget()
        {
            String strTargetPath = GetSavedPath(0);
            if (strTargetPath == null || strTargetPath == "")
            {
                this.ui_txtMusicLocation.Text = RegistryManager.GetDownloadAudioFolderPath();
            }
            else
            {               
                this.ui_txtMusicLocation.Text = strTargetPath;
            }

            strTargetPath = GetSavedPath(1);
            if (strTargetPath == null || strTargetPath == "")
            {
                this.ui_txtPhotoLocation.Text = RegistryManager.GetDownloadPhotoFolderPath();
            }
            else
            {
                this.ui_txtPhotoLocation.Text = strTargetPath;
            }

            strTargetPath = GetSavedPath(2);
            if (strTargetPath == null || strTargetPath == "")
            {
                this.ui_txtVideoLocation.Text = RegistryManager.GetDownloadVideoFolderPath();
            }
            else
            {
                this.ui_txtVideoLocation.Text = strTargetPath;
            }

            strTargetPath = GetSavedPath(3);
            if (strTargetPath == null || strTargetPath == "")
            {
                this.ui_txtDCAMLocation.Text = RegistryManager.GetDownloadFolderPath();
            }
            else
            {
                this.ui_txtDCAMLocation.Text = strTargetPath;
            }
        }

        /// <summary>
        /// Switches the contents page between Idle, Processing and Result, showing only that
        /// level's sections. Idle prepares a new run, Processing shows progress, and Result shows
        /// the per-type counts before clearing all collected state.
        /// </summary>
        private void SetContentsPageLevel(PageLevel level)
        {
            this._currentLevel = level;
            HideAllItem();
            if (level == PageLevel.Idle)
            {
                GetDefaultTarget();
                this._isCopyStart = false;
                this._isCancelBackup = false;
                this.ui_contentSelect.Visibility = Visibility.Visible;
                // External AP or SD devices get no music row: its controls are collapsed and its
                // box is unchecked. In that branch the other boxes keep their previous state.
                if (_deviceConnection.TypeOfDevice == ConnectedDeviceType.ExternalAP || _deviceConnection.TypeOfDevice == ConnectedDeviceType.ExternalSD)
                {
                    this.ui_btnSaveMusic.Visibility = Visibility.Collapsed;
                    this.ui_chkContents_Music.Visibility = Visibility.Collapsed;
                    this.ui_txtMusicLocation.Visibility = Visibility.Collapsed;
                    this.ui_chkContents_Music.IsChecked = false;
                }
                else
                {
                    this.ui_chkContents_Music.IsChecked = true;
                    this.ui_chkContents_Video.IsChecked = true;
                    this.ui_chkContents_Photo.IsChecked = true;
                    this.ui_chkContents_DCAM.IsChecked = false;
                }
                this.ui_contentsButton.Visibility = Visibility.Visible;
                // Removing each handler before adding it keeps a single subscription when the Idle
                // level is entered more than once.
                this._deviceConnection.OpenStateEvent -= OpenStateEvent;
                this._deviceConnection.OpenStateEvent += OpenStateEvent;
                this._mainSubFrame.PreviewClose -= OnPreviewClose;
                this._mainSubFrame.PreviewClose += OnPreviewClose;

            }
            else if (level == PageLevel.Processing)
            {
                // The loading text has its {0} placeholder removed, because no file name is known
                // yet at this point.
                string strTitle = Res.CTM_FileLoading;
                strTitle = strTitle.Replace("{0}", "");
                this.ui_txtTitle.Text = strTitle;
                this.ui_txtCount.Text = "";
                this.ui_contentsBackup.Visibility = Visibility.Visible;
                this.ui_contentsButton.Visibility = Visibility.Visible;
                this.ui_btnContentsBackupOK.Visibility = Visibility.Collapsed;
            }
            else if (level == PageLevel.Result)
            {
                // Counters and flags are reset before the counts are shown. The counts are read
                // from the file lists before ClearContentsItem empties them at the end of this
                // branch.
                this._FolderCount = 0;
                this._rootCallCnt = 0;
                this._totalCnt = 0;
                this._currentCnt = 0;
                this._isCopyStart = false;
                this._isCancelBackup = false;
                this._isDifferentConnection = false;
                this.ui_contentsResult.Visibility = Visibility.Visible;
                this.ui_ContentsResultMusic.Text = string.Format(Res.ESY_Contents_MusicResult, this._musicFiles.Count);
                if (this._musicFiles.Count == 0)
                {
                    this.ui_btnOpenMusicFolder.IsEnabled = false;
                }
                this.ui_ContentsResultPhoto.Text = string.Format(Res.ESY_Contents_PhotoResult, this._photoFiles.Count);
                if (this._photoFiles.Count == 0)
                {
                    this.ui_btnOpenPhotoFolder.IsEnabled = false;
                }
                this.ui_ContentsResultVideo.Text = string.Format(Res.ESY_Contents_VideoResult, this._videoFiles.Count);
                if (this._videoFiles.Count == 0)
                {
                    this.ui_btnOpenVideoFolder.IsEnabled = false;
                }

                if (_deviceConnection.TypeOfDevice == ConnectedDeviceType.ExternalAP || _deviceConnection.TypeOfDevice == ConnectedDeviceType.ExternalSD)
                {
                    ui_btnOpenMusicFolder.Visibility = Visibility.Collapsed;
                    ui_ContentsResultMusic.Visibility = Visibility.Collapsed;
                }

                // Also ends the device file operation begun in ui_btnContentsBackupOK_Clicked.
                this.ClearContentsItem();
            }
        }

        /// <summary>
        /// Asks the main stage to open its own folder browser at initPath by raising a
        /// PopupMyComputer event, with this control's Parent as the source.
        /// </summary>
        private void OpenBrowser(String initPath)
        {
            MyComputerEventArgs e = new MyComputerEventArgs();

            e.EventName = WidgetEventName.PopupMyComputer;
            e.Destination = WidgetEventDestination.MainStage;

            e.InitPath = initPath;
            WidgetEventAgent.CallEvent(this.Parent, e);
        }

        private void ui_btnOpenMusicFolder_Clicked(object sender, RoutedEventArgs e)
        {
            OpenBrowser(ui_txtMusicLocation.Text);
        }

        private void ui_btnOpenPhotoFolder_Clicked(object sender, RoutedEventArgs e)
        {
            OpenBrowser(ui_txtPhotoLocation.Text);
        }

        private void ui_btnOpenVideoFolder_Clicked(object sender, RoutedEventArgs e)
        {
            OpenBrowser(ui_txtVideoLocation.Text);
        }

        /// <summary>
        /// Opens the DCAM location plus a model-name subfolder, the same &lt;folder&gt;\&lt;model
        /// name&gt; layout that MakeUploadDirectory creates.
        /// </summary>
        private void ui_btnOpenDCAMFolder_Clicked(object sender, RoutedEventArgs e)
        {
            string initPath = ui_txtDCAMLocation.Text + "\\" + _deviceConnection.ModelName;

            OpenBrowser(initPath);
        }

        private void ui_btnOpenDCAMTarget_Clicked(object sender, RoutedEventArgs e)
        {
            string path = ShowFolderDialog();

            if (path != null && path != "")
            {
                ui_txtDCAMLocation.Text = path;
            }
        }

        /// <summary>
        /// Returns whatever path the dialog holds after it closes; callers leave the text box
        /// unchanged when the result is null or empty.
        /// </summary>
        private String ShowFolderDialog()
        {
            ShFolderBrowserDialog dialog = new ShFolderBrowserDialog();
            dialog.ShowDialog();

            if (dialog.SelectedPath != null)
            {
                return dialog.SelectedPath;
            }
            return null;
        }

        private void ui_btnOpenMusicTarget_Clicked(object sender, RoutedEventArgs e)
        {
            string path = ShowFolderDialog();
            if (path != null && path != "")
            {
                ui_txtMusicLocation.Text = path;
            }
        }

        private void ui_btnOpenPhotoTarget_Clicked(object sender, RoutedEventArgs e)
        {
            string path = ShowFolderDialog();
            if (path != null && path != "")
            {
                ui_txtPhotoLocation.Text = path;
            }
        }

        private void ui_btnOpenVideoTarget_Clicked(object sender, RoutedEventArgs e)
        {
            string path = ShowFolderDialog();
            if (path != null && path != "")
            {
                ui_txtVideoLocation.Text = path;
            }
        }

        /// <summary>
        /// Starts a backup from the Idle level and does nothing at any other level. At least one
        /// box must be checked. Roots are then gathered from every browsable connection of the
        /// parent device, the file operation begins, and the search starts through GetTarget.
        /// </summary>
        private void ui_btnContentsBackupOK_Clicked(object sender, RoutedEventArgs e)
        {
            if (this._currentLevel == PageLevel.Idle)
            {
                if (ui_chkContents_Music.IsChecked == false && ui_chkContents_Video.IsChecked == false && ui_chkContents_Photo.IsChecked == false && ui_chkContents_DCAM.IsChecked == false)
                {
                    // No Files to Sync
                    WidgetEventAgent.MessageBoxPopup(this, Res.CMN_NoSelected, Res.CMN_Error, MessageBoxOption.OK);
                    return;
                }


                ObservableCollection<IFolder_> rootFolder;
                // Each connection of the parent device is checked in turn; only the first root
                // folder of an accepted connection goes into _rootFolder.
                foreach (var item in _deviceConnection.Parent.DeviceConnectionList)
                {
                    if ( item.CanBeBrowsed )
                    {
                        // The cache for this connection is removed before RootFolder is read, so
                        // the tree is built again rather than reused from an earlier run.
                        CalleVex.Services.FileServiceImpl.FileService_.RemoveCache(item);
                        
                        // Mass-storage connections are used only when their drive is ready.
                        if (item.ConnectionMode != ConnectionMode.MassStorage ||
                            DeviceDownloadHelper.IsDriveReady(item) == true)
                        {
                            rootFolder = CalleVex.Services.FileServiceImpl.FileService_.RootFolder(item);

                            if ( item.ConnectionMode == ConnectionMode.MTPOverWMDRMND &&
                                 item.HarewareIndex == (int)HareWareIndex.Contents && 
                                 item.isOriginalWindowMobile == true ) 
                            {
                                _rootFolder.Add(rootFolder[0]);
                            }
                            else if (item.ConnectionMode == ConnectionMode.MTPOverWMDRMND &&
                                     item.HarewareIndex == (int)HareWareIndex.PrivateStorage)
                            {
                                // A private-storage connection is accepted when its volume holds
                                // both kinds of content. Otherwise it is accepted only when
                                // exactly one sibling reports DcimOnly or None; for example, two
                                // DcimOnly siblings give cnt 2, and the connection is skipped.
                                if (item.VolumeInfo == VolumeInfo.Both)
                                {
                                    _rootFolder.Add(rootFolder[0]);
                                }
                                else
                                {
                                    int cnt = 0;
                                    foreach (var item2 in item.Parent.DeviceConnectionList)
                                    {
                                        if (item2.VolumeInfo == VolumeInfo.DcimOnly ||
                                            item2.VolumeInfo == VolumeInfo.None)
                                        {
                                            cnt += 1;
                                        }
                                    }
                                    if (cnt == 1)
                                    {
                                        _rootFolder.Add(rootFolder[0]);
                                    }
                                }
                            }
                            else if (item.ConnectionMode != ConnectionMode.MTPOverWMDRMND || item.isOriginalWindowMobile == false)
                            {
                                // Reached for non-MTPOverWMDRMND connections and for
                                // MTPOverWMDRMND ones without the original flag. An MTPOverWMDRMND
                                // connection with the original flag is therefore added only for
                                // the Contents index.
                                if (item.ConnectionMode != ConnectionMode.MassStorage || DeviceDownloadHelper.IsDriveReady(item) == true)
                                {
                                    _rootFolder.Add(rootFolder[0]);
                                }
                            }
                        }
                    }
                }

                // Compares only the first two roots; with fewer than two roots the flag stays
                // false.
                if (_rootFolder.Count > 1 &&
                    ((DeviceFolder_)_rootFolder[0]).Connection.ConnectionMode != ((DeviceFolder_)_rootFolder[1]).Connection.ConnectionMode)
                {
                    _isDifferentConnection = true;
                }

                // Paired with EndOperation in ClearContentsItem.
                _deviceConnection.StartOperation(DeviceConnectionOperation.FileOperation);
                SetContentsPageLevel(PageLevel.Processing);
                GetTarget();
            }
        }

        /// <summary>
        /// Cancels every queued job, including ones already finished or not yet started, and sets
        /// _isCancelBackup so FileTransfer_JobEnd starts nothing further.
        /// </summary>
        private void CancelAllTransfer()
        {
            foreach (var item in _fileList)
            {
                item.filejob.CancelTransfer();
            }
            _isCancelBackup = true;
        }

        /// <summary>
        /// Ends the file operation and empties every list and index used by a run, so the next OK
        /// click starts from nothing.
        /// </summary>
        private void ClearContentsItem()
        {
            _deviceConnection.EndOperation(DeviceConnectionOperation.FileOperation);
            _fileList.Clear();
			_searchList.Clear();
            _musicFiles.Clear();
            _videoFiles.Clear();
            _photoFiles.Clear();
            _rootFolder.Clear();
            _indexCnt=0;
            _currentCnt = 0;
        }

        /// <summary>
        /// Both levels close the frame. In Processing, the close goes through OnPreviewClose, which
        /// asks for confirmation and can keep the frame open.
        /// </summary>
        private void ui_btnContentsBackupCancel_Clicked(object sender, RoutedEventArgs e)
        {
            if (this._currentLevel == PageLevel.Idle)
            {
                _mainSubFrame.Close();
            }
            else if (_currentLevel == PageLevel.Processing)
            {
                _mainSubFrame.Close();      
            }
        }

        /// <summary>
        /// Reads the device profile's default folder for each media type and then begins the root
        /// search; it always returns true.
        /// </summary>
        private bool GetTarget()
        {
            DeviceProfileInfo deviceProfileInfo = this._deviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            if (deviceProfileInfo == null)
            {
                _musicTargetFolder = "";
                _photoTargetFolder = "";
                _videoTargetFolder = "";
            }


            // A null or empty result is replaced by a fixed marker text, so the ToLower and
            // Contains calls that follow get a non-null value.
            _musicTargetFolder = GetDefaultFolderInProfile("music", deviceProfileInfo);
            if (_musicTargetFolder == null || _musicTargetFolder=="" )
            {
                _musicTargetFolder = "NotSupportTransferContents";
            }

            _photoTargetFolder = GetDefaultFolderInProfile("photo", deviceProfileInfo);
            if (_photoTargetFolder == null || _photoTargetFolder =="")
            {
                _photoTargetFolder = "NotSupportTransferContents";
            }

            _videoTargetFolder = GetDefaultFolderInProfile("video", deviceProfileInfo);
            if (_videoTargetFolder == null || _videoTargetFolder =="")
            {
                _videoTargetFolder = "NotSupportTransferContents";
            }

            // Drops a leading "root" plus its separator, five characters in all. For example,
            // "root\Music" becomes "Music", and the "root\" + "\" made for the gallery case in
            // GetDefaultFolderInProfile becomes a single backslash, which IsContainPath treats as
            // matching every folder.
            if( _musicTargetFolder.ToLower().StartsWith("root") )
            {
                _musicTargetFolder = _musicTargetFolder.Substring(5);
            }
            if (_photoTargetFolder.ToLower().StartsWith("root"))
            {
                _photoTargetFolder = _photoTargetFolder.Substring(5);
            }
            if (_videoTargetFolder.ToLower().StartsWith("root"))
            {
                _videoTargetFolder = _videoTargetFolder.Substring(5);
            }

            // Starts with root 0; the later roots are reached through OnCheckSearchItem and the
            // listing callbacks.
            SearchRoot(0);
            return true;
        }

        /// <summary>
        /// Returns the first profile entry whose Contents equals target exactly, with forward
        /// slashes turned into backslashes. For example, "/Music" becomes "\Music" and then "Music"
        /// after the leading backslashes are trimmed. It returns null when there is no profile or
        /// no entry matches.
        /// </summary>
        private string GetDefaultFolderInProfile(string target, DeviceProfileInfo dpInfo)
        {
            
            if (dpInfo == null)
            {
                return null;
            }
            foreach (DefalutFolders item in dpInfo._DefaultFolder)
            {
                if (item.Contents == target)
                {
                    string temp = item.FolderName.Replace("/","\\");

                    // Gallery - origin window mobile bug
                    if( _deviceConnection.ConnectionMode == ConnectionMode.MTPOverWMDRMND && 
                        temp.CompareTo("\\") == 0)
                    {
                        // A bare backslash on this mode gets a "root" prefix, which GetTarget
                        // later strips back to a single backslash.
                        temp = "root" + "\\" + temp;
                    }
                    else
                    {
                        temp = temp.TrimStart('\\');
                    }

                    // When the phone reports info elements and the folder name contains one of the
                    // two marker texts, the path is cut just before the marker. For example,
                    // "/Pictures/" followed by the marker gives "Pictures\".
                    if( _deviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0 && item.FolderName.Contains("기본앨범"))
                    {
                        int idx = temp.IndexOf("기본앨범");
                        string temp2 = temp.Substring(0, idx);
                        temp = temp2;
                    }
                    else if ( _deviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                              item.FolderName.Contains("기본폴더"))
                    {
                        int idx = temp.IndexOf("기본폴더");
                        string temp2 = temp.Substring(0, idx);
                        temp = temp2;
                    }

                    return temp;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans one root folder, or every root once index is past the end. A root without children
        /// gets a listing job instead; that job's callback calls SearchRoot again. With two
        /// unlisted roots, the order is SearchRoot(0), listing, SearchRoot(0) scan,
        /// OnCheckSearchItem, SearchRoot(1), listing, SearchRoot(1) scan, then BackupStart.
        /// </summary>
        private void SearchRoot( int index )
        {
            try
            {

                if (_rootFolder.Count <= index)
                {
                    foreach (IFolder_ item in _rootFolder)
                    {
                        if (item.ChildList.Count != 0)
                        {
                            ObservableCollection<IFileSystemObject_> child = item.ChildList;
                            SearchFile(child);

                            if (_searchList.Count == 0)
                            {
                                if( ( _musicFiles.Count > 0 ||
                                      _videoFiles.Count > 0 ||
                                      _photoFiles.Count > 0 ) )
                                {
                                    // When no folder is pending and this is the last root, files
                                    // were found, so the completion check runs directly.
                                    if( index == (_rootFolder.Count-1))
                                    {
                                        OnCheckSearchItem();
                                        continue;
                                    }
                                }

                            }


                            // With no folder listings outstanding, the completion check can run
                            // now; otherwise the pending listings lead back to it.
                            if (this._FolderCount == 0)
                            {
                                OnCheckSearchItem();
                            }
                        }
                    }
                }
                else
                {
                    
                    ObservableCollection<IFileSystemObject_> child = _rootFolder[index].ChildList;


                    if (child.Count > 0 )
                    {
                        SearchFile(child);

                        if (_searchList.Count == 0)
                        {
                            if ((_musicFiles.Count > 0 ||
                                    _videoFiles.Count > 0 ||
                                    _photoFiles.Count > 0 ))
                            {
                                if (index == (_rootFolder.Count - 1))
                                {
                                    OnCheckSearchItem();
                                    return;
                                }
                            }
                        }

                        if (this._FolderCount == 0)
                        {
                            OnCheckSearchItem();
                        }

                    }
                    else
                    {
                        // Counts the started root listing so OnCheckSearchItem moves on to the
                        // next index instead of repeating this one.
                        this._rootCallCnt++;
                        CallListing(_rootFolder[index]);
                    }
                }



                
            }
            catch (Exception ex)
            {
                
            }
        }
   
        /// <summary>
        /// Walks one level of the device tree. Files under a target folder go to AddTargetFile.
        /// Folders are entered recursively when already listed, or collected when empty. Collected
        /// folders are added to _FolderCount and then listed asynchronously through SearchIFolder.
        /// </summary>
        public void SearchFile(ObservableCollection<IFileSystemObject_> child)
        {
            try
            {
                IFolder_ folderItem = null;
                IFile_ fileItem = null;
                List<IFolder_> folderList = new List<IFolder_>();
                foreach (IFileSystemObject_ item in child)
                {
                    // An item can be a file or a folder; a file that matches no target folder
                    // falls through to the folder cast, which yields null for it.
                    fileItem = item as IFile_;

                    if (fileItem != null)
                    {

                        String fileParent = fileItem.TreePath;
                        // Gallery - origin window mobile bug
                        if (((DeviceFile_)fileItem).Connection.ConnectionMode == ConnectionMode.MTPOverWMDRMND)
                        {
                            if (_deviceConnection.isOriginalWindowMobile == true)
                            {
                                AddTargetFile(item);
                                continue;
                            }
                        }


                        // Substring match against each target folder: for a music target "Music",
                        // a file at "Phone\Music\a.mp3" is taken. This test does not check whether
                        // the file is music; AddTargetFile sorts it by its actual type.
                        if (fileParent.Contains(this._musicTargetFolder) || fileParent.Contains(this._photoTargetFolder) || fileParent.Contains(this._videoTargetFolder))
                        {
                            AddTargetFile(item);
                            continue;
                        }
                    }

                    // On MTPOverWMDRMND with the original flag, folders skip the IsContainPath
                    // filter, so every folder on that connection is searched.
                    folderItem = item as IFolder_;

                    if (folderItem != null)
                    {
                        String fileParent = folderItem.TreePath;


                        // Gallery - origin window mobile bug
                        if (((DeviceFolder_)folderItem).Connection.ConnectionMode == ConnectionMode.MTPOverWMDRMND)
                        {
                            if (_deviceConnection.isOriginalWindowMobile == true)
                            {
                                int _idx = fileParent.IndexOf("\\");
                                fileParent = fileParent.Insert(_idx + 1, folderItem.Parent.DisplayName + "\\");
                                if (folderItem.ChildList.Count > 0)
                                {
                                    SearchFile(folderItem.ChildList);
                                }
                                else
                                {
                                    folderList.Add(folderItem);
                                }
                                continue;
                            }
                        }

                        if (IsContainPath(fileParent))
                        {                            
                            if (folderItem.ChildList.Count > 0)
                            {
                                SearchFile(folderItem.ChildList);
                            }
                            else
                            {
                                folderList.Add(folderItem);
                            }
                        }
                    }
                }

                // _FolderCount is raised for the whole batch before any listing starts, so
                // OnCheckSearchItem cannot finish while these folders are still pending.
                if (folderList.Count > 0)
                {
                    this._FolderCount += folderList.Count;

                    for (int i = 0; i < folderList.Count; i++)
                    {
                        SearchIFolder(folderList[i]);
                    }
                }

            }
            catch (Exception e)
            {


            }
        }

        /// <summary>
        /// Decides whether a folder path leads to or lies inside a target folder. A
        /// single-backslash music target on MTPOverWMDRMND accepts every path.
        /// </summary>
        public Boolean IsContainPath(String findPath)
        {
            if ( _deviceConnection.ConnectionMode == ConnectionMode.MTPOverWMDRMND &&
                 _musicTargetFolder != null &&
                 _musicTargetFolder == "\\" )
            {
                return true;                 
            }
            // Drops everything up to the first backslash, normally the root name. A path with no
            // backslash is kept whole, because IndexOf gives -1 and the start becomes 0.
            findPath = findPath.Substring(findPath.IndexOf("\\") + 1);

            // When the target is longer, the folder must be on the way to it: "Phone\Media"
            // becomes "Media", which "Media\Music" contains. Otherwise the folder must lie under
            // it: "Media\Music\Pop" contains "Media\Music". "Docs" matches neither.
            if (this._musicTargetFolder.Length > findPath.Length)
            {
                if (this._musicTargetFolder.Contains(findPath))
                {
                    return true;
                }
            }
            else
            {
                if (findPath.Contains(this._musicTargetFolder))
                {
                    return true;
                }
            }

            if (this._photoTargetFolder.Length > findPath.Length)
            {
                if (this._photoTargetFolder.Contains(findPath))
                {
                    return true;
                }
            }
            else
            {
                if (findPath.Contains(this._photoTargetFolder))
                {
                    return true;
                }
            }

            if (this._videoTargetFolder.Length > findPath.Length)
            {
                if (this._videoTargetFolder.Contains(findPath))
                {
                    return true;
                }
            }
            else
            {
                if (findPath.Contains(this._videoTargetFolder))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Registers a SearchItem for the folder in _searchList before its listing starts, so
        /// OnCheckSearchItem sees the entry as incomplete until it reports _isComplete.
        /// </summary>
        public void SearchIFolder( IFolder_ folder )
        {

            SearchItem item = new SearchItem(this);
            item._currentfolder = folder;
            this._searchList.Add(item);
            item.CallListing(folder);
        }

        /// <summary>
        /// Sorts a found file into the music, photo or video list by media type when the matching
        /// box is checked. The DCAM box also admits photos and videos. A file whose name is already
        /// in the chosen list is skipped, even if it comes from another folder.
        /// </summary>
        public void AddTargetFile( IFileSystemObject_ fileobject )
        {
            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(fileobject.FullPath );
            bool _bDuplicated = false;
            // An unknown type is looked up again among unsupported types. If it is still unknown,
            // only extensions containing smp, sap or dcf go to the music list; every other such
            // file is dropped.
            if (mediaType == EMediaType.MT_UNKNOWN)
            {
                mediaType =
                    FileFormat.Instance.RetrieveNotSupportMediaType(fileobject.FullPath);

                if (mediaType == EMediaType.MT_UNKNOWN)
                {
                    String _ext = System.IO.Path.GetExtension(fileobject.Name);
                    if (_ext.ToLower().Contains("smp") 
                        || _ext.ToLower().Contains("sap")
                        || _ext.ToLower().Contains("dcf") )
                    {
                        if (this.ui_chkContents_Music.IsChecked == true)
                        {
                            foreach (IFileSystemObject_ item in _musicFiles)
                            {
                                if (item.Name == fileobject.Name)
                                {
                                    _bDuplicated = true;
                                    break;
                                }
                            }

                            if (!_bDuplicated)
                            {
                                _musicFiles.Add(fileobject);
                            }
                        }
                    }

                    return;
                }
            }



            // MT_MASK keeps only the category bits, so the subtypes of each category reach the
            // same case.
            switch (mediaType & EMediaType.MT_MASK)
            {
                case EMediaType.MT_VIDEO:
                    if (this.ui_chkContents_Video.IsChecked == true ||
                        this.ui_chkContents_DCAM.IsChecked == true )
                    {
                        foreach (IFileSystemObject_ item in _videoFiles)
                        {
                            if (item.Name == fileobject.Name)
                            {
                                _bDuplicated = true;
                                break;
                            }
                        }
                        if (!_bDuplicated)
                        {
                            _videoFiles.Add(fileobject);
                        }
                    }
                    break;
                case EMediaType.MT_AUDIO:
                    if (this.ui_chkContents_Music.IsChecked == true)
                    {
                        foreach (IFileSystemObject_ item in _musicFiles)
                        {
                            if (item.Name == fileobject.Name)
                            {
                                _bDuplicated = true;
                                break;
                            }
                        }
                        if (!_bDuplicated)
                        {
                            _musicFiles.Add(fileobject);
                        }
                    }
                    break;
                case EMediaType.MT_PHOTO:
                    if (this.ui_chkContents_Photo.IsChecked == true ||
                        this.ui_chkContents_DCAM.IsChecked == true )
                    {
                        foreach (IFileSystemObject_ item in _photoFiles)
                        {
                            if (item.Name == fileobject.Name)
                            {
                                _bDuplicated = true;
                                break;
                            }
                        }
                        if (!_bDuplicated)
                        {
                            _photoFiles.Add(fileobject);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates a job, lets the folder set it up to list its children, attaches the end handler,
        /// and only then begins it, so the end cannot be missed.
        /// </summary>
        private void CallListing( IFolder_ folder )
        {
            IFileJob_ job = new FileJob_();
            folder.ListChild(ref job);
            job.JobEnd += DriveListingfileJob_JobEnd;
            job.Begin();
        }

        /// <summary>
        /// The job may end on another thread, so the next SearchRoot call is posted to the UI
        /// dispatcher.
        /// </summary>
        void DriveListingfileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                SearchRoot(_indexCnt++);
            }));
        }

        /// <summary>
        /// Public entry to the same completion check.
        /// </summary>
        public void CheckSearchItem()
        {
            OnCheckSearchItem();
        }

        
        /// <summary>
        /// Starts the copy once the whole search has finished. That requires no pending folder
        /// count, a listing for every root, and every SearchItem complete; if any condition fails
        /// it returns, or moves on to the next root.
        /// </summary>
        public void OnCheckSearchItem()
        {

            if (_FolderCount > 0)
            {
                return;
            }

            if (_rootCallCnt < _rootFolder.Count)
            {
                SearchRoot(_rootCallCnt);
                return;
            }

            // A single incomplete entry is enough to postpone the copy; a later callback must run
            // this check again.
            for (int i = 0; i < _searchList.Count; i++)
            {
                if (_searchList[i]._isComplete == false)
                {
                    return;
                }
            }
            // The guard stops a second BackupStart when this check is reached again after copying
            // has begun.
            if (this._isCopyStart == false)
            {
                BackupStart();
            }
        }

        /// <summary>
        /// Maps a media category to its location text box; any other value returns null.
        /// </summary>
        public String GetUploadPath(EMediaType mediaType)
        {
            String uploadPath = null;
            if (mediaType == EMediaType.MT_AUDIO)
            {
                uploadPath = this.ui_txtMusicLocation.Text;

            }
            else if (mediaType == EMediaType.MT_VIDEO)
            {
                uploadPath = this.ui_txtVideoLocation.Text;

            }
            else  if (mediaType == EMediaType.MT_PHOTO)
            {
                uploadPath = this.ui_txtPhotoLocation.Text;

            }
            return uploadPath;
        }

        /// <summary>
        /// Sums the files of the checked types into _totalCnt and shows "1/N" before the first job
        /// starts; for example, 3 music and 2 photos give "1/5". The progress bar works in percent,
        /// hence the maximum of 100.
        /// </summary>
        private void ResetUI()
        {
            _totalCnt = 0;

            if (this.ui_chkContents_Music.IsChecked == true)
            {
                _totalCnt += this._musicFiles.Count;
            }
            if (this.ui_chkContents_Photo.IsChecked == true || ui_chkContents_DCAM.IsChecked == true)
            {
                _totalCnt += this._photoFiles.Count;
            }
            if (this.ui_chkContents_Video.IsChecked == true || ui_chkContents_DCAM.IsChecked == true)
            {
                _totalCnt += this._videoFiles.Count;
            }



            this.ui_prgContentsBackup.Maximum = 100;
            _currentCnt += 1;
            this.ui_txtCount.Text = string.Format("{0}/{1}", _currentCnt, _totalCnt);
        }

        /// <summary>
        /// Sets the flag at once, then builds and starts the copy queue on the dispatcher. If no
        /// checked type has files, it goes straight to the Result level and clears the flag.
        /// </summary>
        private void BackupStart()
        {
            _isCopyStart = true;
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {

                // Music counts only for devices other than external SD or AP, and only the photo
                // and video boxes themselves count; DCAM alone does not start a copy.
                if ((_deviceConnection.TypeOfDevice != ConnectedDeviceType.ExternalSD &&
                     _deviceConnection.TypeOfDevice != ConnectedDeviceType.ExternalAP &&
                     ui_chkContents_Music.IsChecked == true && _musicFiles.Count > 0 ) ||
                    ( ui_chkContents_Photo.IsChecked == true && _photoFiles.Count > 0 ) ||
                    ( ui_chkContents_Video.IsChecked == true && _videoFiles.Count > 0 ))
                {
                    // no files 아님.
                    // 복사 시작.
                }
                else
                {
                    SetContentsPageLevel(PageLevel.Result);
                    this._isCopyStart = false;

                    return;
                }

                // ResetUI must run after the file lists are final and before the first job,
                // because it fixes _totalCnt and sets _currentCnt to 1.
                ResetUI();
                string uploadPath;
                if (this.ui_chkContents_Music.IsChecked == true)
                {

                    uploadPath = GetUploadPath(EMediaType.MT_AUDIO);
                    // The location is split at its last backslash into parent and folder name:
                    // "D:\Backup\Music" gives "D:\Backup" and "Music", from which the local folder
                    // node is made.
                    int endIndex = uploadPath.LastIndexOf('\\');
                    var rootPath = uploadPath.Substring(0, endIndex);
                    var fileName = uploadPath.Substring(endIndex + 1);
                    var localFoler = FileService_.CreateLocalFolderNode(rootPath, fileName);
                    // The chosen location is saved before the copy jobs are queued.
                    SaveTargetPath(0);
                    Copytofile(_musicFiles, localFoler);

                }

                if (this.ui_chkContents_Photo.IsChecked == true)
                {
                    uploadPath = GetUploadPath(EMediaType.MT_PHOTO);
                    int endIndex = uploadPath.LastIndexOf('\\');
                    var rootPath = uploadPath.Substring(0, endIndex);
                    var fileName = uploadPath.Substring(endIndex + 1);
                    var localFoler = FileService_.CreateLocalFolderNode(rootPath, fileName);

                    // External AP or SD devices save the path under the DCAM name and copy into
                    // per-model, per-date subfolders through AutoUpload; other devices copy flat
                    // into the chosen folder.
                    if (_deviceConnection.TypeOfDevice == ConnectedDeviceType.ExternalAP ||
                        _deviceConnection.TypeOfDevice == ConnectedDeviceType.ExternalSD )
                    {
                        SaveTargetPath(3);
                        AutoUpload(_photoFiles, localFoler);
                    }
                    else
                    {
                        SaveTargetPath(1);
                        Copytofile(_photoFiles, localFoler);
                    }
                }

                if (this.ui_chkContents_Video.IsChecked == true)
                {
                    uploadPath = GetUploadPath(EMediaType.MT_VIDEO);
                    int endIndex = uploadPath.LastIndexOf('\\');
                    var rootPath = uploadPath.Substring(0, endIndex);
                    var fileName = uploadPath.Substring(endIndex + 1);
                    var localFoler = FileService_.CreateLocalFolderNode(rootPath, fileName);

                    if (_deviceConnection.TypeOfDevice == ConnectedDeviceType.ExternalAP ||
                        _deviceConnection.TypeOfDevice == ConnectedDeviceType.ExternalSD)
                    {
                        SaveTargetPath(3);
                        AutoUpload(_videoFiles, localFoler);
                    }
                    else
                    {
                        SaveTargetPath(2);
                        Copytofile(_videoFiles, localFoler);
                    }
                }

                // Only the first job is started here; each later job is started from
                // FileTransfer_JobEnd, so copies run one at a time in _fileList order.
                _fileList[0].filejob.Begin();

            }));
            
        }

        /// <summary>
        /// Appends either createTime or the model name to the folder's path and creates that
        /// directory when it is missing; it returns the full path.
        /// </summary>
        private string MakeUploadDirectory(IFolder_ localFolder, string createTime)
        {
            String path = localFolder.FullPath;

            if (createTime != null)
            {              
                path = path + "\\" + createTime;
            }
            else
            {
                path = path + "\\" + _deviceConnection.ModelName;
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// Queues one copy job per file into &lt;chosen folder&gt;\&lt;model name&gt;\&lt;creation
        /// date&gt;. It builds a fresh folder node from localFolder for each file, so date folders
        /// do not nest inside the previous file's folder.
        /// </summary>
        private void AutoUpload(ObservableCollection<IFileSystemObject_> source, IFolder_ localFolder)
        {
            foreach (IFileSystemObject_ item in source)
            {

                String rootPath;
                IFolder_ localRootFolder = FileService_.CreateLocalFolderNode(localFolder.ParentPath, localFolder.Name);
                rootPath = MakeUploadDirectory(localRootFolder, null);
                localRootFolder.ChangeParentPath(Path.GetDirectoryName(rootPath));
                localRootFolder.Name = Path.GetFileName(rootPath);

                FileItem fileItem = new FileItem();
                fileItem.filejob = new FileJob_();
                fileItem.filesytem = item;


                // The creation date's short-date string names the subfolder, so files from the
                // same day share one folder.
                rootPath = MakeUploadDirectory(localRootFolder, item.FileInfo.TimeCreation.ToShortDateString());
                localRootFolder.ChangeParentPath(Path.GetDirectoryName(rootPath));
                localRootFolder.Name = Path.GetFileName(rootPath);

                // CopyTo sets up the job through the ref parameter; the handlers are attached and
                // the job is queued, but it is not started here.
                item.CopyTo(localRootFolder , ref fileItem.filejob );
                fileItem.filejob.ProgressChanged += new EventHandler<CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs>(FileTransfer_Progress);
                fileItem.filejob.JobStart += new EventHandler<JobStartEventArgs>(FileTransfer_JobStart);
                fileItem.filejob.JobEnd += new EventHandler<JobEndEventArgs>(FileTransfer_JobEnd);
                this._fileList.Add(fileItem);
            }
        }

        /// <summary>
        /// Queues one copy job per file straight into localFolder, with the same handlers as
        /// AutoUpload; BackupStart starts the first job.
        /// </summary>
        private void Copytofile(ObservableCollection<IFileSystemObject_> source, IFolder_ localFolder)
        {



            foreach (IFileSystemObject_ item in source)
            {
                FileItem fileItem = new FileItem();
                fileItem.filejob = new FileJob_();
                fileItem.filesytem = item;

                item.CopyTo(localFolder , ref fileItem.filejob);

                fileItem.filejob.ProgressChanged += new EventHandler<CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs>(FileTransfer_Progress);
                fileItem.filejob.JobStart += new EventHandler<JobStartEventArgs>(FileTransfer_JobStart);
                fileItem.filejob.JobEnd += new EventHandler<JobEndEventArgs>(FileTransfer_JobEnd);
                this._fileList.Add(fileItem);
            }
        }

        /// <summary>
        /// Progress can arrive off the UI thread; in that case the call is re-posted to the
        /// dispatcher, because only the UI thread may update the controls.
        /// </summary>
        private void FileTransfer_Progress(object sender, CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => FileTransfer_Progress(sender, e)));
                return;
            }
            this.ui_txtTitle.Text = string.Format("{0}", e.JobInfo.FileName);
            this.ui_txtCount.Text = string.Format("{0}/{1}", _currentCnt, _totalCnt);
            // Percent of the current file: 256 of 1024 units gives 0.25 × 100 = 25.
            Double current = (Double)e.JobInfo.Current / (Double)e.JobInfo.Max;
            current = current * 100;
            this.ui_prgContentsBackup.Value = current;
        }

        void FileTransfer_JobStart(object sender, JobStartEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs on the UI thread after each copy. It optionally deletes the device original,
        /// registers a LibMtp-sourced file in the media database, then starts the next queued job
        /// or shows the result. Any exception ends the handler without starting another job.
        /// </summary>
        public void FileTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => FileTransfer_JobEnd(sender, e)));
                return;
            }
            try
            {
                IFileJob_ job = sender as IFileJob_;

                // When the delete box is checked, the original on the device is removed only after
                // its own copy job has ended done with no error. The matching _fileList entry
                // supplies the source object.
                if (this.ui_chkDelete.IsChecked == true && e.JobInfo.State == JobState.Done &&
                    (e.JobInfo.Error == JobError.None || e.JobInfo.Error == JobError.Success))
                {
                    foreach (FileItem item in _fileList)
                    {
                        if (item.filejob == job)
                        {
                            IFileJob_ deletejob = new FileJob_();
                            item.filesytem.Delete(ref deletejob);
                            deletejob.Begin();
                            break;
                        }
                    }
                }

                // The copied file's local path is the job's target folder plus its name; the null
                // connection makes the lookup run against the local file system.
                IDeviceConnection srcConnection = ((FileJob_)job).SrcConnection;
                string srcPath = ((FileJob_)job).TargetPath + @"\" + ((FileJob_)job).Name;

                IFileSystemObject_ fileObject = FileService_.GetFileSystemObject((IDeviceConnection)null, srcPath);

                // Only copies from LibMtp connections are added to the music, video or photo
                // tables, by the copied file's category.
                if (srcConnection.ConnectionMode == ConnectionMode.LibMtp && fileObject != null)
                {
                    if (((EMediaType)fileObject.FileMediaType & EMediaType.MT_MASK) == EMediaType.MT_AUDIO)
                    {
                        MusicInfo info = new MusicInfo(srcPath);
                        if( _mediaFileMgr.GetMusicInfo(ref info) == true )
                        {
                            DBManager.Instance.AddMusic(info, true);
                            DBManager.Instance.UpdateTable(DBManager._tableEnum.TableMusic);                            
                        }
                    }
                    else if (((EMediaType)fileObject.FileMediaType & EMediaType.MT_MASK) == EMediaType.MT_VIDEO)
                    {
                        VideoInfo info = new VideoInfo(srcPath);
                        if (_mediaFileMgr.GetVideoInfo(ref info, true) == true)
                        {
                            DBManager.Instance.AddVideo(info, true);
                            DBManager.Instance.UpdateTable(DBManager._tableEnum.TableVideo);                           
                        }
                    }
                    else if (((EMediaType)fileObject.FileMediaType & EMediaType.MT_MASK) == EMediaType.MT_PHOTO)
                    {
                        PhotoInfo info = new PhotoInfo(srcPath);
                        if (_mediaFileMgr.GetPhotoInfo(ref info) == true)
                        {
                            DBManager.Instance.AddPhoto(info, true);
                            DBManager.Instance.UpdateTable(DBManager._tableEnum.TablePhoto);
                        }

                        DBManager.Instance.GetNID(srcPath, DBManager._tableEnum.TablePhoto);
                    }
                }


                // With three jobs: job 1 ends at count 1 and starts _fileList[1], making 2; job 2
                // starts _fileList[2], making 3; job 3 ends at 3 == 3, so the Result level is
                // shown.
                if( this._currentCnt == this._totalCnt )
                {
                    SetContentsPageLevel(PageLevel.Result);
                }
                else if (_isCancelBackup == false)
                {
                    // After CancelAllTransfer no further job is started, and the run stays at the
                    // Processing level.
                    _fileList[_currentCnt].filejob.Begin();
                }

                _currentCnt += 1;
                return;
            }
            catch ( Exception ex )
            {
                string message = ex.Message.ToString();
            }
        }
        #endregion
    }
}
