/*
 * Shows the outcome of a file transfer: per-category counts, a summary line and buttons that open
 * the folder holding each category. Counts and transferred paths arrive through the constructor
 * and can be added to by AddItems; SetDescription redraws from them once loaded and after each
 * addition. A folder button first sets _initPath, from registry download folders when the
 * destination is the computer or from the device drive name plus the profile's default folder
 * otherwise, and OpenDeviceBrowser then raises a widget event that opens that folder with the
 * transferred file names preselected. A ringtone-only transfer to the phone volume uses a separate
 * bell view.
 */
namespace CalleVex.UI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using CalleVex.Common;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Resources;
    using CalleVex.UI;
    using CalleVex.UI.Common;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using System.Collections.ObjectModel;
    using CalleVex.Common.Util;
    using CalleVex.Services.FileServiceImpl;
    using CoreWrapper = CalleVex.Services.FileServiceImpl.CoreWrapper;
    public partial class TransferResult : UserControl
    {
        #region Members
        /// <summary>
        /// Full paths of every transferred file; OpenDeviceBrowser passes only their file names,
        /// and GetETCFolder derives the other-files folder from them.
        /// </summary>
        private List<String> _selectList = new List<String>();
        /// <summary>
        /// Set by each folder button handler immediately before OpenDeviceBrowser reads it.
        /// </summary>
        private string _initPath;
        private IDeviceConnection DeviceConnection;
        /// <summary>
        /// True when files went to the computer: folders then come from registry download paths,
        /// and the My Computer view opens instead of the device browser.
        /// </summary>
        private bool _isMyComputer = false;
        /// <summary>
        /// Chosen once in the constructor; selects the bell layout instead of the normal one.
        /// </summary>
        private bool _isMusicBellView = false;
        private int _MusicCnt = 0;
        private int _VideoCnt = 0;
        private int _PhotoCnt = 0;
        private int _EtcCnt = 0;
        private int _ErrCnt = 0;
        private int _NotSupportCnt = 0;
        private int _CancelCnt = 0;
        private int _RingtoneCnt = 0;
        /// <summary>
        /// Must be assigned before the control loads, because OnLoaded subscribes to its Closed
        /// event and the close button calls Close on it.
        /// </summary>
        public SubFrame subFrame;
        /// <summary>
        /// Appends further results to the running totals and redraws. Counts are added, not
        /// replaced: 3 music files plus nMusicCnt 2 shows 5. The ringtone count has no parameter
        /// here, so it keeps its constructor value.
        /// </summary>
        public void AddItems(List<string> selectList, int nMusicCnt, int nVideoCnt, int nPhotoCnt, int nEtcCnt, int nErrCnt, int nNotSupportCnt, int nCancelCnt)
        {
            foreach (string filePath in selectList)
            {
                this._selectList.Add(filePath);
            }
            this._MusicCnt += nMusicCnt;
            this._VideoCnt += nVideoCnt;
            this._PhotoCnt += nPhotoCnt;
            this._EtcCnt += nEtcCnt;
            this._ErrCnt += nErrCnt;
            this._CancelCnt += nCancelCnt;
            this._NotSupportCnt += nNotSupportCnt;
            SetDescription();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Copies the caller's counts and paths, subscribes to the connection's open-state event
        /// when a connection exists, and picks the bell or normal layout; the text itself is filled
        /// in on Loaded.
        /// </summary>
        public TransferResult(IDeviceConnection deviceConnection, bool isMyComputer, List<string> selectList, int nMusicCnt, int nVideoCnt, int nPhotoCnt, int nEtcCnt, int nErrCnt, int nNotSupportCnt, int nCancelCnt, int nRingtoneCnt)
        {
            this.InitializeComponent();
            this.DeviceConnection = deviceConnection;
            this._isMyComputer = isMyComputer;
            this._MusicCnt = nMusicCnt;
            this._VideoCnt = nVideoCnt;
            this._PhotoCnt = nPhotoCnt;
            this._EtcCnt = nEtcCnt;
            this._RingtoneCnt = nRingtoneCnt;
            this._ErrCnt = nErrCnt;
            this._CancelCnt = nCancelCnt;
            this._NotSupportCnt = nNotSupportCnt;
            foreach (string filePath in selectList)
            {
                this._selectList.Add(filePath);
            }


            this.Loaded += OnLoaded;

            if (this.DeviceConnection != null)
            {
                this.DeviceConnection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(connection_OpenStateEvent);
            }

            // Bell view needs at least one ringtone and every other count at zero: with 3
            // ringtones and nothing else the sum is 3 and equals the ringtone count, while one
            // extra music file makes it 4.
            if ((nRingtoneCnt > 0) && (nMusicCnt + nVideoCnt + nPhotoCnt + nEtcCnt + nRingtoneCnt == nRingtoneCnt) && deviceConnection.VolumeInfo == VolumeInfo.MY_PHONE)
            {
                this._isMusicBellView = true;
            }
            else
            {
                this._isMusicBellView = false;
            }

            if (this._isMusicBellView)
            {
                this.ui_grdMusicBellView.Visibility = Visibility.Visible;
                this.ui_grdNormalView.Visibility = Visibility.Collapsed;
                // In the bell view both error and not-supported counts come from the helper's
                // shared not-supported counter, which is read before the helper's flag and counter
                // are reset for the next transfer.
                this._ErrCnt = this._NotSupportCnt = DeviceDownloadHelper._NotsupportFileCount;
                DeviceDownloadHelper._IsMusicBellTransferMode = false;
                DeviceDownloadHelper._NotsupportFileCount = 0;
            }
            else
            {
                this.ui_grdMusicBellView.Visibility = Visibility.Collapsed;
            }
            // The caller's list is emptied after its paths were copied, so callers must not rely
            // on its contents afterwards.
            selectList.Clear();
        }
        private void connection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            // Only the lock-mode error code disables the folder buttons; other open-state errors
            // leave them as they are.
            if (e.ErrorCode == DeviceConnectionErrorCode.DEVICE_IN_LOCK_MODE)
            {
                this.ui_btnOpenETCFolder.IsEnabled = false;
                this.ui_btnOpenMusicFolder.IsEnabled = false;
                this.ui_btnOpenPhotoFolder.IsEnabled = false;
                this.ui_btnOpenVideoFolder.IsEnabled = false;
            }
        }
        private void OnClosed(object sender, SubFrameCloseEventArgs args)
        {
            // Removes the handler OnLoaded added, so the control does not stay subscribed to the
            // frame after it closes.
            this.subFrame.Closed -= this.OnClosed;
        }

        private void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.EventName == WidgetEventName.Devicedisconnected)
            {
                DeviceDisconnectEventArgs disconnectArgs = args as DeviceDisconnectEventArgs;

                int connectionId = disconnectArgs.DeviceID;
            }
        }

        /// <summary>
        /// Picks one summary by precedence: cancellations, then errors, then unsupported files,
        /// then full success. With 1 cancelled and 2 failed, only the cancel text shows. The
        /// success figure is music plus photo plus video plus other, without ringtones: 2 music, 1
        /// photo and 1 error give the error text with 3 and 1.
        /// </summary>
        private void SetDescription()
        {
            if (this._CancelCnt > 0)
            {
                this.ui_txtDescription.Text = String.Format(Res.DIC_Transfer_Result_Cancel + Environment.NewLine +
                                                            Res.DIC_Transfer_Result_Des1, this._CancelCnt);
            }
            else if (this._ErrCnt > 0)
            {
                this.ui_txtDescription.Text = String.Format(Res.DIC_Transfer_Result_Complete1 + Environment.NewLine +
                                                            Res.DIC_Transfer_Result_Des2, (this._MusicCnt + this._PhotoCnt + this._VideoCnt + this._EtcCnt), this._ErrCnt);
            }
            else if (this._NotSupportCnt > 0)
            {
                this.ui_txtDescription.Text = String.Format(Res.DIC_Transfer_Result_Complete1 + Environment.NewLine +
                                                           Res.DIC_Transfer_Result_Des3, (this._MusicCnt + this._PhotoCnt + this._VideoCnt + this._EtcCnt), this._NotSupportCnt);
            }
            else
            {
                this.ui_txtDescription.Text = Res.DIC_Transfer_Result_Complete2;
            }

            this.ui_txtMusicFiles.Text = string.Format(Res.DIC_Transfer_Result_Music, this._MusicCnt);
            this.ui_txtPhotoFiles.Text = string.Format(Res.DIC_Transfer_Result_Photo, this._PhotoCnt);
            this.ui_txtVideoFiles.Text = string.Format(Res.DIC_Transfer_Result_Video, this._VideoCnt);
            this.ui_txtRingtoneFiles.Text = string.Format(Res.DIC_Transfer_Result_Bell, this._RingtoneCnt);
            this.ui_txtEtcFiles.Text = string.Format(Res.DIC_Transfer_Result_ETC, this._EtcCnt);
            this.ui_txtRingtoneDescription.Text = Res.DIC_Transfer_RingToInternal;

            // Each folder button is enabled only when its category has files; the other-files
            // button is always disabled and hidden here.
            if (this._MusicCnt == 0)
            {
                this.ui_btnOpenMusicFolder.IsEnabled = false;
            }
            else
            {
                this.ui_btnOpenMusicFolder.IsEnabled = true;
            }

            if (this._PhotoCnt == 0)
            {
                this.ui_btnOpenPhotoFolder.IsEnabled = false;
            }
            else
            {
                this.ui_btnOpenPhotoFolder.IsEnabled = true;
            }

            if (this._VideoCnt == 0)
            {
                this.ui_btnOpenVideoFolder.IsEnabled = false;
            }
            else
            {
                this.ui_btnOpenVideoFolder.IsEnabled = true;
            }

            this.ui_btnOpenETCFolder.IsEnabled = false;
            this.ui_btnOpenETCFolder.Visibility = Visibility.Hidden;

            // With no ringtones the ringtone count line is collapsed; otherwise the ringtone note
            // is shown only when the destination volume is external storage, which reads
            // DeviceConnection and so needs a connection.
            if (this._RingtoneCnt == 0)
            {
                this.ui_txtRingtoneFiles.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (this.DeviceConnection.VolumeInfo == VolumeInfo.External_Strage)
                {
                    this.ui_txtRingtoneDescription.Visibility = Visibility.Visible;
                }
            }

            // The bell view shows the same ringtone count as the normal view's ringtone line.
            this.ui_txtBellFiles.Text = string.Format(Res.DIC_Transfer_Result_Bell, this._RingtoneCnt);

        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Subscribing here, not in the constructor, lets the owner assign subFrame after
            // construction.
            this.subFrame.Closed += this.OnClosed;
            SetDescription();
        }
        #endregion

        #region Events
        /// <summary>
        /// Resolves the music folder and opens it. On the device side the path is drive name 0 of
        /// the device file service plus the profile's music folder without leading backslashes,
        /// then trailing backslashes are dropped: drive Phone and folder \Music give Phone\Music,
        /// and a missing folder gives Phone\ trimmed to Phone.
        /// </summary>
        private void ui_btnOpenMusicFolder_Clicked(object sender, RoutedEventArgs e)
        {
            if (this._isMyComputer)
            {
                this._initPath = CalleVex.Common.Util.RegistryManager.GetDownloadAudioFolderPath();
            }
            else
            {
                DeviceProfileInfo profileInfo = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                // The device file service is fetched from the shared pool by connection ID,
                // hardware index, connection mode index and the serialized profile device info.
                DevFileServiceLib.IDevFileService _brilerelDeviceService = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)this.DeviceConnection.DeviceConnectionID, (uint)this.DeviceConnection.HarewareIndex, (uint)this.DeviceConnection.GetConnectionModeIndex(), this.DeviceConnection.StructSerialize(profileInfo.devInfo));

                WpdService parent = this.DeviceConnection.Parent as WpdService;
                string strdriveName = _brilerelDeviceService.get_DriveName(0);

                string strPath = null;

                strPath = this.GetDefaultFolderInProfile("music", profileInfo);

                if (strPath != null)
                {

                    if (strPath.StartsWith("\\"))
                    {
                        strPath = strPath.TrimStart(new char[] { '\\' });
                    }
                }

                this._initPath = strdriveName + "\\" + strPath;
                this._initPath = this._initPath.TrimEnd(new char[] { '\\' });
            }
            this.OpenDeviceBrowser();
        }

        /// <summary>
        /// Same resolution as the music button, using the registry photo folder or the profile's
        /// photo folder.
        /// </summary>
        private void ui_btnOpenPhotoFolder_Clicked(object sender, RoutedEventArgs e)
        {
            if (this._isMyComputer)
            {
                this._initPath = CalleVex.Common.Util.RegistryManager.GetDownloadPhotoFolderPath();
            }
            else
            {
                DeviceProfileInfo profileInfo = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                DevFileServiceLib.IDevFileService _brilerelDeviceService = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)this.DeviceConnection.DeviceConnectionID, (uint)this.DeviceConnection.HarewareIndex, (uint)this.DeviceConnection.GetConnectionModeIndex(), this.DeviceConnection.StructSerialize(profileInfo.devInfo));

                WpdService parent = this.DeviceConnection.Parent as WpdService;

                string strdriveName = _brilerelDeviceService.get_DriveName(0);

                string strPath = null;

                strPath = this.GetDefaultFolderInProfile("photo", profileInfo);

                if (strPath != null)
                {

                    if (strPath.StartsWith("\\"))
                    {
                        strPath = strPath.TrimStart(new char[] { '\\' });
                    }
                }

                this._initPath = strdriveName + "\\" + strPath;
                this._initPath = this._initPath.TrimEnd(new char[] { '\\' });
            }
            this.OpenDeviceBrowser();
        }

        /// <summary>
        /// Same resolution as the music button, using the registry video folder or the profile's
        /// video folder.
        /// </summary>
        private void ui_btnOpenVideoFolder_Clicked(object sender, RoutedEventArgs e)
        {
            if (this._isMyComputer)
            {
                this._initPath = CalleVex.Common.Util.RegistryManager.GetDownloadVideoFolderPath();

            }
            else
            {
                DeviceProfileInfo profileInfo = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                DevFileServiceLib.IDevFileService _brilerelDeviceService = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)this.DeviceConnection.DeviceConnectionID, (uint)this.DeviceConnection.HarewareIndex, (uint)this.DeviceConnection.GetConnectionModeIndex(), this.DeviceConnection.StructSerialize(profileInfo.devInfo));

                WpdService parent = this.DeviceConnection.Parent as WpdService;

                string strdriveName = _brilerelDeviceService.get_DriveName(0);

                string strPath = null;

                strPath = this.GetDefaultFolderInProfile("video", profileInfo);

                if (strPath != null)
                {

                    if (strPath.StartsWith("\\"))
                    {
                        strPath = strPath.TrimStart(new char[] { '\\' });
                    }
                }

                this._initPath = strdriveName + "\\" + strPath;
                this._initPath = this._initPath.TrimEnd(new char[] { '\\' });
            }
            this.OpenDeviceBrowser();
        }

        /// <summary>
        /// On the device side the path is not built from the drive name; GetETCFolder takes it from
        /// the transferred files and may return null when none qualifies.
        /// </summary>
        private void ui_btnOpenETCFolder_Clicked(object sender, RoutedEventArgs e)
        {
            if (this._isMyComputer)
            {
                this._initPath = CalleVex.Common.Util.RegistryManager.GetDownloadFolderPath();
            }
            else
            {
                DeviceProfileInfo profileInfo = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                DevFileServiceLib.IDevFileService _brilerelDeviceService = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)this.DeviceConnection.DeviceConnectionID, (uint)this.DeviceConnection.HarewareIndex, (uint)this.DeviceConnection.GetConnectionModeIndex(), this.DeviceConnection.StructSerialize(profileInfo.devInfo));

                string strdriveName = _brilerelDeviceService.get_DriveName(0);

                this._initPath = this.GetETCFolder(profileInfo);
            }
            this.OpenDeviceBrowser();
        }

        /// <summary>
        /// Returns the directory of the first transferred path that contains none of the music,
        /// photo or video default folder names, compared case-insensitively; for Phone\Music\a.mp3
        /// and Phone\Docs\b.txt with default folders Music, Photo and Video it returns Phone\Docs.
        /// Returns null for an empty list or when every path matches. Each
        /// GetDefaultFolderInProfile call here must find its folder, since ToLower is called on the
        /// result.
        /// </summary>
        private string GetETCFolder(DeviceProfileInfo dpInfo)
        {
            string etcfolder = null;

            foreach (String filepath in this._selectList)
            {
                if (!filepath.ToLower().Contains(this.GetDefaultFolderInProfile("music", dpInfo).ToLower()) && !filepath.ToLower().Contains(this.GetDefaultFolderInProfile("photo", dpInfo).ToLower()) && !filepath.ToLower().Contains(this.GetDefaultFolderInProfile("video", dpInfo).ToLower()))
                {
                    etcfolder = Path.GetDirectoryName(filepath);
                    break;
                }
            }
            return etcfolder;
        }


        /// <summary>
        /// A privacy-locked device gets a warning box and no event. Otherwise the transferred paths
        /// are reduced to file names for preselection, and the event type follows the destination:
        /// My Computer for the computer, the device browser widget otherwise.
        /// </summary>
        public void OpenDeviceBrowser()
        {
            // Lock상태 : Lock 모드 일때 파일매니저 호출 불가, 예외처리
            if (this.DeviceConnection != null && this.DeviceConnection.IsPrivacyFileLock())
            {//lockstate
                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, CalleVex.Common.Resources.Res.CMN_PrivacyLock_ReConnect, CalleVex.Common.Resources.Res.CMN_Ok, CalleVex.UI.Dialogs.MessageBoxOption.OK);
                return;
            }

            ObservableCollection<string> selectList = new ObservableCollection<string>();
            foreach (string filePath in this._selectList)
            {
                selectList.Add(Path.GetFileName(filePath));
            }

            if (this._isMyComputer)
            {
                MyComputerEventArgs myComputerEventArgs = new MyComputerEventArgs();
                myComputerEventArgs.EventName = WidgetEventName.PopupMyComputer;
                myComputerEventArgs.Destination = WidgetEventDestination.MainStage;
                myComputerEventArgs.InitPath = this._initPath;
                myComputerEventArgs.SelectionList = selectList;
                WidgetEventAgent.CallEvent(this, myComputerEventArgs);
            }
            else
            {
                DeviceBrowserEventArgs deviceBrowserEventArgs = new DeviceBrowserEventArgs();
                deviceBrowserEventArgs.Destination = WidgetEventDestination.MainStage;
                deviceBrowserEventArgs.EventName = WidgetEventName.DeviceBrowser;
                deviceBrowserEventArgs.WidgetNamespace = "CalleVex.MainStage.DeviceBrowser";
                deviceBrowserEventArgs.InitPath = this._initPath;
                deviceBrowserEventArgs.SelectionList = selectList;
                deviceBrowserEventArgs.WidgetArgument = "";


                // For mass storage on an original Windows Mobile device with a composite parent
                // volume, the browser gets the parent's second connection; if that lookup throws,
                // the last connection in the parent's list is used instead.
                if (this.DeviceConnection.ConnectionMode == ConnectionMode.MassStorage && this.DeviceConnection.isOriginalWindowMobile == true)
                {
                    if (this.DeviceConnection.Parent.IsCompositeVolume == true)
                    {
                        try
                        {
                            deviceBrowserEventArgs.DeviceConnection = this.DeviceConnection.Parent.DeviceConnectionList[1];
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();

                            deviceBrowserEventArgs.DeviceConnection = this.DeviceConnection.Parent.DeviceConnectionList[this.DeviceConnection.Parent.DeviceConnectionList.Count - 1];
                        }
                    }
                    else
                    {
                        deviceBrowserEventArgs.DeviceConnection = this.DeviceConnection;
                    }
                }
                else
                {
                    deviceBrowserEventArgs.DeviceConnection = this.DeviceConnection;
                }
                deviceBrowserEventArgs.DisplayName = this.DeviceConnection.DeviceDisplayName;

                WidgetEventAgent.CallEvent(this, deviceBrowserEventArgs);
            }
        }

        /// <summary>
        /// Finds the first default folder whose Contents equals target exactly and normalizes its
        /// name, returning null when none matches. Slashes become backslashes, one leading
        /// backslash is dropped, on original Windows Mobile mass storage the registry storage name
        /// is removed, and a leading root is cut: /root/Music becomes root\Music and then \Music,
        /// which callers trim further.
        /// </summary>
        private string GetDefaultFolderInProfile(string target, DeviceProfileInfo dpInfo)
        {
            foreach (DefalutFolders defaultFolder in dpInfo._DefaultFolder)
            {
                if (defaultFolder.Contents == target)
                {
                    string strFolderName = defaultFolder.FolderName;

                    if (strFolderName.Length > 0)
                    {
                        strFolderName = strFolderName.Replace('/', '\\');
                        // Only one leading backslash is removed here; the Length check above keeps
                        // Substring from failing on an empty name.
                        if (strFolderName.Substring(0, 1).Equals("\\"))
                        {
                            strFolderName = strFolderName.Substring(1);
                        }
                    }

                    if (this.DeviceConnection.ConnectionMode == ConnectionMode.MassStorage && this.DeviceConnection.isOriginalWindowMobile == true)
                    {
                        // The real storage name is read from the device's DeviceDB registry key,
                        // keyed by connection ID.
                        string strDriveMapPath = String.Format("\\DeviceDB\\{0}", this.DeviceConnection.DeviceConnectionID);
                        string strRealStorageName1 = CalleVex.Common.Util.RegistryManager.GetData(strDriveMapPath, "StorageName1");

                        // String.Replace throws for a null or empty search string; the catch then
                        // keeps the name unchanged.
                        try
                        {
                            strFolderName = strFolderName.Replace(strRealStorageName1, "");
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();
                        }
                    }

                    // 앞의 Root문자 빼기
                    if (strFolderName != null && strFolderName.Length > 4 && strFolderName.Substring(0, 4) == "root")
                    {
                        // A name of exactly root, four characters, is not stripped, since the
                        // length must exceed four.
                        strFolderName = strFolderName.Substring(4);
                    }
                    return strFolderName;
                }
            }
            return null;
        }

        private void ui_btnCloseButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.subFrame.Close();
        }


        #endregion
    }
}
