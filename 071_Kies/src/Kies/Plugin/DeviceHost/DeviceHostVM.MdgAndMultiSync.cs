/*
 * Finds the newest Apple or Nokia backup on this PC and offers to import it, hands batch import
 * and export requests to the matching command, and prepares multimedia sync with the device. The
 * backup prompt compares the newest backup times from the two default backup locations, reads a
 * device name from the winning backup, shows a notification, and on confirmation starts the import
 * command; on decline it records the "do not ask again" choice in the registry. Multimedia sync is
 * prepared in two steps: MultiSyncLoad shows or hides each media type by what the device supports,
 * then MultiSync builds one task provider and batch service per checked type and adds each service
 * to syncBundle. Device folder listing starts one asynchronous listing per connection and signals
 * completion only when every listing has reported its end.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Sync;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.SyncProviderLib;
using Kies.UI;
using Kies.UI.Dialogs;
using Microsoft.Win32;
using Kies.Common.DeviceServiceLib.DeviceDataService.Calendar;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Device;
using Kies.Common.Multimedia;
using Kies.Interface.Framework;
using Kies.Interface.Framework;
using System.Windows.Controls;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Kies.Plugin.MDGLib;
using Kies.Common.DeviceServiceLib.DeviceDataService.AsynObex;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Kies.UI.Dialogs;
using Kies.Interface.Multimedia;
using Kies.Interface.MainUI;
using Kies.Locale.Resources;
using Kies.Plugin.DeviceHost.Popup;
using Kies.UI;
using System.Security;
using Kies.Common.Util;
using RegistryManager = Kies.Common.DeviceServiceLib.DeviceDataService.RegistryManager;
using ActionEnum = Kies.Interface.Framework.BATAction;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : ViewModelBase, IDisposable, IMultimediaSync, IHasChildContextMenu, IShowLoadingAnimation
    {
        #region Nokia Import used to MDG
        /// <summary>
        /// Chooses where the conversion popup starts: the last opened MDG path from the registry,
        /// but only if it still exists as a file; otherwise the result of
        /// GetLatestNokiaBackupFolder, which may be a folder, an .NBU file or an empty string. The
        /// popup view model gets the NOKIA_NBU backup type and that path. The view model is set as
        /// the view's DataContext before the frame is shown.
        /// </summary>
        public void NokiaDataImportCommand_Executed_Do()
        {
            string backupFolder = string.Empty;

            // The registry is read up to three times here. A stored path that names a folder
            // rather than a file fails File.Exists and falls through to the default search.
            if (!String.IsNullOrEmpty(RegistryManager.GetLastestOpenedFilePath("MDG"))
                && System.IO.File.Exists(RegistryManager.GetLastestOpenedFilePath("MDG"))
                )
            {
                backupFolder = RegistryManager.GetLastestOpenedFilePath("MDG");
            }

            // Reached when the registry has no path or the stored file no longer exists.
            if (string.IsNullOrEmpty(backupFolder))
            {
                backupFolder = GetLatestNokiaBackupFolder();
            }

            Kies.Plugin.DeviceHost.Popup.MDGConversionPopup mDGConversionPopup = new Popup.MDGConversionPopup();
            Kies.Plugin.DeviceHost.Popup.AppleMDG.MDGConversionPopupVM mDGConversionPopupVM = new Popup.AppleMDG.MDGConversionPopupVM(mDGConversionPopup, DeviceHost, CommonForMDG.BackupType.NOKIA_NBU, backupFolder);
            mDGConversionPopup.DataContext = mDGConversionPopupVM;

            KiesPopupFrame.Show(Application.Current.MainWindow, mDGConversionPopup, Res.MSG_ThirdpartyDevicesDataConversion, true);
        }

        /// <summary>
        /// Handles the end of an asynchronous OBEX run. The first entry whose status is not SUCCESS
        /// shows a retry message, tears down _aobexMDG, hides the loading animation and returns
        /// without opening the import popup. Only when every entry succeeded is the same teardown
        /// followed by the import popup.
        /// </summary>
        private void aobex_NotifyAsyncObexForNokia(object sender, AsyncObexEvent e)
        {
            foreach (var info in e.InfoList)
            {
                if (info.Status != AsyncObexStatus.SUCCESS)
                {
                    // The two resource strings are joined with a line break first, and the joined
                    // text is then used as the format string, with the contact menu name as its
                    // argument.
                    KiesMessageBox.Show(string.Format(Res.MSG_DataUpdateInDevice + "\r\n" + Res.MSG_TryAgain, Res.MNU_Contact));

                    _aobexMDG.NotifyAsyncObex -= aobex_NotifyAsyncObexForApple;

                    // _aobexMDG is disposed and set to null on both paths, so a later run must
                    // create a new instance.
                    _aobexMDG.Dispose();
                    _aobexMDG = null;

                    ShowLoadingAnimation = false;

                    return;
                }
            }

            _aobexMDG.NotifyAsyncObex -= aobex_NotifyAsyncObexForApple;

            _aobexMDG.Dispose();
            _aobexMDG = null;

            ShowLoadingAnimation = false;

            // BeginInvoke queues the popup on the application dispatcher and returns at once, so
            // the popup opens after this handler has finished its teardown.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            NokiaDataImportCommand_Executed_Do();
                        }));
        }
        /// <summary>
        /// Unsubscribes itself the first time it fires while a device is present. If no device is
        /// present yet, the handler stays subscribed and checks again on the next event.
        /// </summary>
        private void DeviceCenter_OnDeviceFirstConnected(object sender, EventArgs e)
        {
            if (DeviceHost != null && DeviceHost.DeviceHelper != null && DeviceHost.DeviceHelper.Device != null)
            {
                DeviceHost.PluginHost.DeviceCenter.OnDeviceFirstConnected -= new System.EventHandler(DeviceCenter_OnDeviceFirstConnected);
            }

        }
        #endregion

        #region MDG Guide Popup
        /// <summary>
        /// Returns the subfolder of the per-user Apple MobileSync backup folder with the newest
        /// LastAccessTime, with a trailing backslash. Returns an empty string if the base folder is
        /// missing, has no subfolders, or an exception is thrown; exceptions are logged.
        /// </summary>
        private string GetLatestAppleBackupFolder()
        {
            string iOSbackupFolderBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Apple Computer\MobileSync\Backup");
            string backupFolder = "";
            try
            {
                if (Directory.Exists(iOSbackupFolderBase) == true)
                {
                    string[] list = Directory.GetDirectories(iOSbackupFolderBase);
                    DateTime lastAccessTime = DateTime.MinValue;

                    foreach (string folder in list)
                    {
                        DirectoryInfo dInfo = new DirectoryInfo(folder);

                        // Starting from DateTime.MinValue means the first folder is always taken.
                        // With "<= 0", a later folder with an equal time replaces an earlier one.
                        if (lastAccessTime.CompareTo(dInfo.LastAccessTime) <= 0)
                        {
                            lastAccessTime = dInfo.LastAccessTime;
                            backupFolder = folder + "\\";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                KiesLogger.Log("[DeviceHostVM][GetLatestAppleBackupFolder]" + ex.Message + ",//" + ex.StackTrace);
            }
            return backupFolder;
        }

        /// <summary>
        /// Maps a backup device name to a device type by case-insensitive substring tests in the
        /// order iPad, iPhone, iPod; the first match wins. For example, a name containing "iphone"
        /// becomes IOSDEVICE_TYPE.iPHONE.ToString(). A name matching none of them becomes empty. A
        /// null name throws, because ToUpperInvariant is called on it.
        /// </summary>
        private string ConvertToDisplayIOSDeviceName(string deviceName)
        {
            if (deviceName.ToUpperInvariant().Contains(IOSDEVICE_TYPE.iPAD.ToString().ToUpperInvariant()))
                deviceName = IOSDEVICE_TYPE.iPAD.ToString();
            else if (deviceName.ToUpperInvariant().Contains(IOSDEVICE_TYPE.iPHONE.ToString().ToUpperInvariant()))
                deviceName = IOSDEVICE_TYPE.iPHONE.ToString();
            else if (deviceName.ToUpperInvariant().Contains(IOSDEVICE_TYPE.iPOD.ToString().ToUpperInvariant()))
                deviceName = IOSDEVICE_TYPE.iPOD.ToString();
            else
                deviceName = string.Empty;
            return deviceName;
        }

        /// <summary>
        /// Returns the full path of the .NBU file with the newest LastAccessTime in folderPath, or
        /// an empty string if there is none. The ".NBU" match is a substring test, so a name such
        /// as "x.nbu.bak" also matches. A folderPath that is itself a file (GetLatestNokiaBackupFolder
        /// may already return the .NBU file) is returned as it is.
        /// </summary>
        private string GetNbuFilePath(string folderPath)
        {
            if (File.Exists(folderPath))
            {
                return folderPath;
            }

            string backupFile = string.Empty;

            if (Directory.Exists(folderPath) == true)
            {
                DateTime lastAccessTime = DateTime.MinValue;
                string[] list = Directory.GetFiles(folderPath);

                foreach (string file in list)
                {
                    if (file.ToUpperInvariant().Contains(".NBU"))
                    {
                        FileInfo fileInfo = new FileInfo(file);

                        // With "<= 0", an .NBU file whose access time equals the current best
                        // replaces it, so among equal times the one enumerated last wins.
                        if (lastAccessTime.CompareTo(fileInfo.LastAccessTime) <= 0)
                        {
                            lastAccessTime = fileInfo.LastAccessTime;
                            backupFile = fileInfo.FullName;
                        }
                    }
                }
            }
            return backupFile;
        }

        /// <summary>
        /// Falls back in this order. If the registry's last opened Nokia folder exists as a
        /// directory, that folder itself is returned. Otherwise, if the default ContentCopier
        /// folder exists, it is narrowed to its newest .NBU file, which is an empty string when it
        /// holds none. If neither exists, an empty string is returned. Any exception is logged and
        /// the user's Documents folder is returned instead, so callers can get a folder, a file
        /// path or an empty string.
        /// </summary>
        private string GetLatestNokiaBackupFolder()
        {
            string backupFile = string.Empty;
            string nokiaBackuoFile = string.Empty;

            try
            {
                // The existence test builds the path by concatenation and the assignment uses
                // Path.Combine; both produce the same ContentCopier path under ApplicationData.
                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Nokia\ContentCopier"))
                    backupFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Nokia\ContentCopier");

                // The registry folder overrides the default folder only when it still exists.
                nokiaBackuoFile = RegistryManager.GetLastestNokiaOpendFodlerPath("MDG");
                if (!string.IsNullOrEmpty(nokiaBackuoFile) && Directory.Exists(nokiaBackuoFile))
                {
                    backupFile = nokiaBackuoFile;
                }
                else if (!string.IsNullOrEmpty(backupFile))
                    backupFile = GetNbuFilePath(backupFile);

                return backupFile;
            }
            catch (Exception ex)
            {
                KiesLogger.Log(ex.Message + "//" + ex.StackTrace);
                backupFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal).ToString();

                return backupFile;
            }
        }

        /// <summary>
        /// Returns the newest LastAccessTime among the Apple backup subfolders. DateTime.MinValue
        /// means none was found, and ShowMDGGuidePopup treats that value as "no backup". There is
        /// no try/catch here, so I/O exceptions reach the caller.
        /// </summary>
        private DateTime GetLatestBackupDateApple()
        {
            string iOSbackupFolderBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Apple Computer\MobileSync\Backup");
            DateTime lastAccessTime = DateTime.MinValue;

            if (Directory.Exists(iOSbackupFolderBase) == true)
            {
                string[] list = Directory.GetDirectories(iOSbackupFolderBase);
                foreach (string folder in list)
                {
                    DirectoryInfo dInfo = new DirectoryInfo(folder);

                    if (lastAccessTime.CompareTo(dInfo.LastAccessTime) <= 0)
                    {
                        lastAccessTime = dInfo.LastAccessTime;
                    }
                }
            }
            return lastAccessTime;
        }

        /// <summary>
        /// Returns the newest LastAccessTime among .NBU files in the default ContentCopier folder
        /// only; the registry folder used by GetLatestNokiaBackupFolder is not consulted.
        /// DateTime.MinValue means none was found.
        /// </summary>
        private DateTime GetLatestBackupDateNokia()
        {
            string backupFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Nokia\ContentCopier");
            DateTime lastAccessTime = DateTime.MinValue;

            if (Directory.Exists(backupFolder) == true)
            {
                string[] list = Directory.GetFiles(backupFolder);

                foreach (string file in list)
                {
                    if (file.ToUpperInvariant().Contains(".NBU"))
                    {
                        FileInfo fileInfo = new FileInfo(file);

                        if (lastAccessTime.CompareTo(fileInfo.LastAccessTime) <= 0)
                        {
                            lastAccessTime = fileInfo.LastAccessTime;
                        }
                    }
                }
            }
            return lastAccessTime;
        }

        /// <summary>
        /// Chooses which backup to offer. If neither date was found, it returns without a popup. If
        /// only one was found, it offers that one. If both were found, Apple is offered only when
        /// the Nokia date is strictly older, so equal dates go to Nokia. A confirmed popup starts
        /// the matching import command; a declined one stores false in the MDG first-show flag when
        /// "do not ask again" is checked, and true otherwise.
        /// </summary>
        public void ShowMDGGuidePopup()
        {
            KiesLogger.Log("ShowMDGGuidePopup(+)");

            // Detaches the previous notification view from this view model before a new one is
            // built, so the old view no longer binds here.
            if (MDGBackupNotificationsiew != null)
            {
                MDGBackupNotificationsiew.DataContext = null;
                MDGBackupNotificationsiew = null;
            }

            DateTime applelatestBackupDate = GetLatestBackupDateApple();
            DateTime nokialatestBackupDate = GetLatestBackupDateNokia();

            if (applelatestBackupDate == DateTime.MinValue)
            {
                if (nokialatestBackupDate == DateTime.MinValue)
                {
                    KiesLogger.Log("ShowMDGGuidePopup(-)apple&nokia BackupDate is MinValue");
                    return;

                }
                else
                {
                    // The date above came from the default ContentCopier folder, but the file
                    // opened here comes from GetLatestNokiaBackupFolder, which prefers the
                    // registry folder when it exists. If the .NBU file cannot be opened, no popup
                    // is shown and the first-show flag is left unchanged.
                    string iPhoneBackupFile = GetNbuFilePath(GetLatestNokiaBackupFolder());
                    bool bSucces = NBUInterface.NBU_OpenNbuFile(iPhoneBackupFile);
                    if (bSucces)
                    {
                        IntPtr deviceNameFromBackup = NBUInterface.NBU_GetDeviceName();
                        // The device name is read from the native pointer returned by the NBU
                        // library as a UTF-16 string.
                        string deviceName = Marshal.PtrToStringUni(deviceNameFromBackup);

                        MDGBackupNotificationsiew = new MDGBackupNotifications(this.DeviceHost.DeviceHelper.DeviceName, "NOKIA", deviceName);
                        MDGBackupNotificationsiew.DataContext = this;

                        if (KiesPopupFrame.Show(Application.Current.MainWindow, MDGBackupNotificationsiew, Res.MNU_Notify))
                        {
                            NokiaDataImportCommand_Executed();
                        }
                        else
                        {
                            // The stored flag is the inverse of the checkbox: checked stores
                            // false.
                            if (IsMDGDonotaskAgainChecked)
                            {
                                RegistryManager.SetFirstShowMDGGuidePopup("MDG", false);
                            }
                            else
                            {
                                RegistryManager.SetFirstShowMDGGuidePopup("MDG", true);
                            }
                        }
                    }

                }

            }
            else
            {
                if (nokialatestBackupDate == DateTime.MinValue)
                {
                    // The Apple backup folder passed here ends with a backslash, or is empty if no
                    // folder was found.
                    IntPtr iphoneBackupInfo = AppleInterface.iPhone_GetBackupInfoDeviceName(GetLatestAppleBackupFolder());
                    string iOSName = Marshal.PtrToStringUni(iphoneBackupInfo);
                    iOSName = ConvertToDisplayIOSDeviceName(iOSName);
                    MDGBackupNotificationsiew = new MDGBackupNotifications(this.DeviceHost.DeviceHelper.DeviceName, "APPLE", iOSName);
                    MDGBackupNotificationsiew.DataContext = this;

                    if (KiesPopupFrame.Show(Application.Current.MainWindow, MDGBackupNotificationsiew, Res.MNU_Notify))
                    {
                        AppleDataImportCommand_Executed();
                    }
                    else
                    {
                        if (IsMDGDonotaskAgainChecked)
                        {
                            RegistryManager.SetFirstShowMDGGuidePopup("MDG", false);
                        }
                        else
                        {
                            RegistryManager.SetFirstShowMDGGuidePopup("MDG", true);
                        }
                    }
                }
                else if (nokialatestBackupDate.CompareTo(applelatestBackupDate) < 0)
                {
                    IntPtr iphoneBackupInfo = AppleInterface.iPhone_GetBackupInfoDeviceName(GetLatestAppleBackupFolder());
                    string iOSName = Marshal.PtrToStringUni(iphoneBackupInfo);
                    iOSName = ConvertToDisplayIOSDeviceName(iOSName);
                    MDGBackupNotificationsiew = new MDGBackupNotifications(this.DeviceHost.DeviceHelper.DeviceName, "APPLE", iOSName);
                    MDGBackupNotificationsiew.DataContext = this;

                    if (KiesPopupFrame.Show(Application.Current.MainWindow, MDGBackupNotificationsiew, Res.MNU_Notify))
                    {
                        AppleDataImportCommand_Executed();
                    }
                    else
                    {
                        if (IsMDGDonotaskAgainChecked)
                        {
                            RegistryManager.SetFirstShowMDGGuidePopup("MDG", false);
                        }
                        else
                        {
                            RegistryManager.SetFirstShowMDGGuidePopup("MDG", true);
                        }
                    }
                }
                else
                {
                    // Same Nokia flow as the Nokia-only branch above, reached when the Nokia
                    // backup is the same age as the Apple one or newer.
                    string iPhoneBackupFile = GetNbuFilePath(GetLatestNokiaBackupFolder());
                    bool bSucces = NBUInterface.NBU_OpenNbuFile(iPhoneBackupFile);
                    if (bSucces)
                    {
                        IntPtr deviceNameFromBackup = NBUInterface.NBU_GetDeviceName();
                        string deviceName = Marshal.PtrToStringUni(deviceNameFromBackup);

                        MDGBackupNotificationsiew = new MDGBackupNotifications(this.DeviceHost.DeviceHelper.DeviceName, "NOKIA", deviceName);
                        MDGBackupNotificationsiew.DataContext = this;

                        if (KiesPopupFrame.Show(Application.Current.MainWindow, MDGBackupNotificationsiew, Res.MNU_Notify))
                        {
                            NokiaDataImportCommand_Executed();
                        }
                        else
                        {
                            if (IsMDGDonotaskAgainChecked)
                            {
                                RegistryManager.SetFirstShowMDGGuidePopup("MDG", false);
                            }
                            else
                            {
                                RegistryManager.SetFirstShowMDGGuidePopup("MDG", true);
                            }
                        }
                    }
                }
            }
            KiesLogger.Log("ShowMDGGuidePopup(-)");
        }
        #endregion

        /// <summary>
        /// Runs one batch PIMS request synchronously. The request and a fresh response carrying the
        /// request's ActionID are kept in curBATImExReq and curBATImExRes only while the matching
        /// command runs with Parameter.File. Both fields are cleared afterwards, so anything that
        /// reads them after this method returns finds null. An action with no matching branch does
        /// nothing.
        /// </summary>
        public void RunBATPimsImportExport(ActionRequest request)
        {
            curBATImExRes = new Kies.Interface.Framework.ActionResponse();
            curBATImExReq = request;
            curBATImExRes.ActionID = curBATImExReq.ActionID;

            if (curBATImExReq.Action == ActionEnum.PHONEBOOK_EXPORT)
            {
                PhonebookExportCommand_Execute_Main(curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.PHONEBOOK_IMPORT)
            {
                PhonebookImportCommand_Execute_Main(false, curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.CALENDAR_IMPORT)
            {
                CalendarImportCommand_Execute(curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.CALENDAR_EXPORT)
            {
                CalendarExportCommand_Execute(curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.TODO_IMPORT)
            {
                TodoImportCommand_Execute(curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.TODO_EXPORT)
            {
                TodoExportCommand_Execute(curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.MESSAGE_IMPORT)
            {
                MessageImportCommand_Execute(curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.MESSAGE_EXPORT)
            {
                MessageExportCommand_Execute(curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.MEMO_IMPORT)
            {
                MemoImportCommand_Main(false, curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.MEMO_EXPORT)
            {
                MemoExportCommand_Main(curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.SMEMO_EXPORT)
            {
                SMemoExportCommand_Main(curBATImExReq.Parameter.File);
            }
            else if (curBATImExReq.Action == ActionEnum.SMEMO_IMPORT)
            {
                SMemoImportCommand_Main(curBATImExReq.Parameter.File);
            }

            curBATImExReq = null;
            curBATImExRes = null;
        }

        /// <summary>
        /// Sets up the multimedia sync panel. Ebook is collapsed first so that an early return
        /// leaves it hidden. For each media type, support on the device shows the section and loads
        /// its playlists or albums; no support collapses the section and unchecks its sync box.
        /// Ebook also needs the EBookTest registry flag, and hiding it does not clear
        /// EbookSyncIsChecked. SetMultiSyncMemory is called only after all the sections are set.
        /// </summary>
        private void MultiSyncLoad()
        {
            EbookVisibility = Visibility.Collapsed;
            // Nothing is loaded unless the multimedia area is visible and a connection is
            // selected.
            if (IsVisibilityMultimedia != Visibility.Visible)
            {
                return;
            }

            if (this.DeviceHost.SelectConnectionInfo == null)
            {
                return;
            }

            if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DmmMusic))
            {
                if (DeviceHelper.CheckSupportApp(DeviceServiceEnum.DmmPlaylist) == true)
                {
                    // With playlist support, the PC-store text is the music text followed by the
                    // playlist text.
                    MusicSyncPCStoreContent = Res.MNU_PCStoreAllMusicEX + Res.MNU_PCStoreAllPlayList;
                }
                else
                {
                    MusicSyncPCStoreContent = Res.MNU_PCStoreAllMusicEX;
                }
                MusicVisibility = Visibility.Visible;
                GetMultimediaPlaylist(EContentsType.Music, this.DeviceHost.PluginHost.MusicDB, MusicPlayListItemsSource);
            }
            else
            {
                MusicVisibility = Visibility.Collapsed;
                MusicSyncIsChecked = false;
            }

            if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DmmPicture))
            {
                PhotoVisibility = Visibility.Visible;
                GetMultimediaPlaylist(EContentsType.Photo, this.DeviceHost.PluginHost.PhotoDB, PhotoAlbumListItemsSource);
            }
            else
            {
                PhotoVisibility = Visibility.Collapsed;
                PhotoSyncIsChecked = false;
            }

            if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DmmVideo))
            {
                VideoVisibility = Visibility.Visible;
                GetMultimediaPlaylist(EContentsType.Video, this.DeviceHost.PluginHost.VideoDB, VideoPlayListItemsSource);
            }
            else
            {
                VideoVisibility = Visibility.Collapsed;
                VideoSyncIsChecked = false;
            }

            if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DmmDocument) &&
                IsSetEBookTestValue())
            {
                EbookVisibility = Visibility.Visible;
                GetEbookPlayList();
            }
            else
            {
                EbookVisibility = Visibility.Collapsed;
            }

            if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DmmPodcast))
            {
                PodcastVisibility = Visibility.Visible;
                GetPodcastPlayList();
            }
            else
            {
                PodcastVisibility = Visibility.Collapsed;
                PodcastSyncIsChecked = false;
            }

            this.DeviceHost.SetMultiSyncMemory();
        }

        /// <summary>
        /// True only when HKCU\Software\Quavilor\Kies2.0\EBookTest reads "true" in any letter case.
        /// A missing key or value reads as false.
        /// </summary>
        private bool IsSetEBookTestValue()
        {
            RegistryKey regKies = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0");
            bool isSetEBook = false;
            if (regKies != null)
            {
                // A missing value reads as the default "false"; the key is closed once it has been
                // read.
                string isEBookEnabled = regKies.GetValue("EBookTest", "false").ToString();
                if (isEBookEnabled.ToUpper().CompareTo("TRUE") == 0)
                {
                    isSetEBook = true;
                }
                else
                {
                    isSetEBook = false;
                }

                regKies.Close();
            }

            if (isSetEBook == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts multimedia sync. If the multimedia area is not visible or no connection is
        /// selected, it clears SyncStartIsCheck and returns. Otherwise it checks the connection
        /// with the Windows Mobile variant when Platform equals "windows mobile" in any letter
        /// case, then calls the five media builders in a fixed order; each one acts only if its box
        /// is checked. Any exception is logged, clears SyncStartIsCheck and is rethrown with its
        /// original stack.
        /// </summary>
        private void MultiSync()
        {
            KiesLogger.Log("MultiSync s");

            try
            {
                if (IsVisibilityMultimedia != Visibility.Visible)
                {
                    KiesLogger.Log("IsVisibilityMultimedia != visible");
                    SyncStartIsCheck = false;
                    return;
                }

                if (this.DeviceHost.SelectConnectionInfo == null)
                {
                    KiesLogger.Log("SelectConnectionInfo is null");
                    SyncStartIsCheck = false;
                    return;
                }

                if (this.DeviceHost.DeviceHelper.Device.Platform.ToLowerInvariant() == "windows mobile")
                {
                    DeviceConnectionCheck_WM();
                }
                else
                {
                    DeviceConnectionCheck();
                }

                KiesLogger.Log("1. MusicSync");
                MusicSync();
                KiesLogger.Log("2. PhotoSync");
                PhotoSync();
                KiesLogger.Log("3. VideoSync");
                VideoSync();
                KiesLogger.Log("4. PodcastSync");
                PodcastSync();
                KiesLogger.Log("5. EbookSync");
                EbookSync();
            }
            catch (Exception ex)
            {
                KiesLogger.Log("MultiSync error: " + ex.Message);
                SyncStartIsCheck = false;
                throw;
            }
            KiesLogger.Log("MultiSync e");
        }

        #region Source Copy
        public bool MusicSyncIsCheck { get; set; }
        public bool PhotoSynIsCheck { get; set; }
        public bool VideoSynIsCheck { get; set; }
        public bool EbookSynIsCheck { get; set; }

        /// <summary>
        /// Each holds the task provider most recently created by the matching *Sync method; every
        /// call replaces the previous instance.
        /// </summary>
        public ITaskProvider musicTaskProvider { get; set; }
        public ITaskProvider photoTaskProvider { get; set; }
        public ITaskProvider videoTaskProvider { get; set; }
        public ITaskProvider podcastTaskProvider { get; set; }
        public ITaskProvider ebookTaskProvider { get; set; }
        /// <summary>
        /// When music sync is checked, registers a titled task with the ProgressManager and hooks
        /// its abort handler. It then creates and initialises a MusicSyncBatchService, stores its
        /// job in MusicJob, adds the service to syncBundle and marks the Music module count as
        /// active. MusicTaskProvider_Aborted cancels through MusicJob, so the job stored here is
        /// the one an abort stops.
        /// </summary>
        public void MusicSync()
        {
            if (this.MusicSyncIsChecked)
            {
                musicTaskProvider = new TaskProvider();
                musicTaskProvider.Title = string.Format(Res.MSG_SyncReady, this.DeviceHost.DeviceHelper.DeviceName, Res.MNU_Music);
                musicTaskProvider.Aborted += MusicTaskProvider_Aborted;
                this.DeviceHost.PluginHost.ProgressManager.RegisterTask(musicTaskProvider);

                MusicSyncBatchService musicSbs = new MusicSyncBatchService();
                musicSbs.Init(this.DeviceHost, this.DeviceHost.PluginHost.ProgressManager);
                MusicJob = musicSbs.InitSyncJob();
                syncBundle.Add(musicSbs);
                SetSyncInstanceCount((int)FileSyncModule.Music, true);
            }
        }

        /// <summary>
        /// Restarts folder discovery: it empties the list and resets the end counter, then starts
        /// one listing from the root of each connection in ConnInfoDict. Results arrive through
        /// DeviceFolderListCallback. When ConnInfoDict is null or empty, no listing starts and
        /// nothing signals completion.
        /// </summary>
        private void GetDeviceFolderList()
        {
            _deviceFolderList.Clear();
            _deviceFolderListCallbackCount = 0;
            if (ConnInfoDict != null)
            {
                foreach (var ConInfo in ConnInfoDict)
                {
                    this.DeviceHost.DeviceHelper.ListAllFiles(ConInfo.Value, "\\", DeviceFolderListCallback);
                }
            }
        }
        /// <summary>
        /// Collects device folders and detects when every listing has ended. A Start callback
        /// carrying a directory adds its normalised path. Each End callback increments the counter,
        /// and the End that makes the counter equal ConnInfoDict.Count sets folderListingEvent and
        /// raises ComplatedDeviceFolderListCallback. Returns false only when the callback info is
        /// null.
        /// </summary>
        protected bool DeviceFolderListCallback(CallbackInfo callInfo)
        {
            CallbackInfo Info = callInfo;
            if (Info == null)
            {
                KiesLogger.Log("info is null");
                return false;
            }
            if (Info.Status == CallStatus.Start)
            {
                if (Info.FileInfo != null)
                {
                    if (Info.FileInfo.IsDirectory)
                    {
                        string folderPath = Info.FileInfo.Path;
                        // Rewrites any root to a single backslash. For example, "C:\DCIM" has root
                        // "C:\" and becomes "\DCIM", while "\DCIM" already has root "\" and is
                        // kept. Replace substitutes every occurrence of the root text, not only
                        // the leading one. A path with no root gives an empty root, and
                        // String.Replace throws on an empty search string.
                        if (Path.GetPathRoot(folderPath) != "\\")
                            folderPath = folderPath.Replace(Path.GetPathRoot(folderPath), "\\");

                        // Folders on external memory get a prefix, so "\DCIM" there becomes
                        // "\External Memory\DCIM" and cannot be confused with the internal folder
                        // of the same name.
                        if (Info.FileInfo.ConInfo.VolumeInfo == VolumeInfo.External_Memory)
                            folderPath = "\\External Memory" + folderPath;

                        _deviceFolderList.Add(folderPath);
                        KiesLogger.Log("folderPath add: " + folderPath);
                    }
                }
                else
                {
                    KiesLogger.Log("Info.fileinfo is null");
                }
            }
            else if (Info.Status == CallStatus.End)
            {
                _deviceFolderListCallbackCount++;
                if (ConnInfoDict != null)
                {
                    KiesLogger.Log("Path Listing "+ string.Format("CallStatus.End: {0}, {1}",
                                                _deviceFolderListCallbackCount, ConnInfoDict.Count.ToString()));

                    // The total is ConnInfoDict.Count read at the time of each End, so entries
                    // added or removed during the listing change when completion fires.
                    if (_deviceFolderListCallbackCount == ConnInfoDict.Count)
                    {
                        KiesLogger.Log("folderList count: " + _deviceFolderList.Count.ToString());

                        if (folderListingEvent != null)
                        {
                            folderListingEvent.Set();
                        }
                        if (ComplatedDeviceFolderListCallback != null)
                        {
                            ComplatedDeviceFolderListCallback(_deviceFolderList);
                        }
                    }
                }
                else
                {
                    KiesLogger.Log("ConnInfoDict is null");
                }
            }
            return true;
        }

        /// <summary>
        /// Its argument is the _deviceFolderList field itself, not a copy, so the next
        /// GetDeviceFolderList clears what subscribers received.
        /// </summary>
        public event Action<object> ComplatedDeviceFolderListCallback;

        /// <summary>
        /// Same steps as MusicSync for photos: it stores the job in PhotoJob and marks the Picture
        /// module as active.
        /// </summary>
        public void PhotoSync()
        {
            if (this.PhotoSyncIsChecked)
            {
                photoTaskProvider = new TaskProvider();
                photoTaskProvider.Title = string.Format(Res.MSG_SyncReady, this.DeviceHost.DeviceHelper.DeviceName, Res.MNU_Photo);
                photoTaskProvider.Aborted += PhotoTaskProvider_Aborted;
                this.DeviceHost.PluginHost.ProgressManager.RegisterTask(photoTaskProvider);

                PhotoSyncBatchService photoSbs = new PhotoSyncBatchService();
                photoSbs.Init(this.DeviceHost, this.DeviceHost.PluginHost.ProgressManager);
                PhotoJob = photoSbs.InitSyncJob();
                syncBundle.Add(photoSbs);
                SetSyncInstanceCount((int)FileSyncModule.Picture, true);
            }
        }
        /// <summary>
        /// Same steps as MusicSync for videos: it stores the job in VideoJob and marks the Video
        /// module as active.
        /// </summary>
        public void VideoSync()
        {
            if (this.VideoSyncIsChecked)
            {
                videoTaskProvider = new TaskProvider();
                videoTaskProvider.Title = string.Format(Kies.Locale.Resources.Res.MSG_SyncReady, this.DeviceHost.DeviceHelper.DeviceName, Kies.Locale.Resources.Res.MNU_Video);
                videoTaskProvider.Aborted += VideoTaskProvider_Aborted;
                this.DeviceHost.PluginHost.ProgressManager.RegisterTask(videoTaskProvider);

                VideoSyncBatchService videoSbs = new VideoSyncBatchService();
                videoSbs.Init(this.DeviceHost, this.DeviceHost.PluginHost.ProgressManager);
                VideoJob = videoSbs.InitSyncJob();
                syncBundle.Add(videoSbs);
                SetSyncInstanceCount((int)FileSyncModule.Video, true);
            }
        }
        /// <summary>
        /// Same steps as MusicSync for podcasts, but the task title uses the literal "Podcast"
        /// instead of a resource string.
        /// </summary>
        private void PodcastSync()
        {
            if (PodcastSyncIsChecked)
            {
                podcastTaskProvider = new TaskProvider();
                podcastTaskProvider.Title = string.Format(Res.MSG_SyncReady, DeviceHost.DeviceHelper.DeviceName, "Podcast");
                podcastTaskProvider.Aborted += PodcastTaskProvider_Aborted;
                this.DeviceHost.PluginHost.ProgressManager.RegisterTask(podcastTaskProvider);

                PodCastSyncBatchService podCastSbs = new PodCastSyncBatchService();
                podCastSbs.Init(DeviceHost, DeviceHost.PluginHost.ProgressManager);
                PodcastJob = podCastSbs.InitSyncJob();
                syncBundle.Add(podCastSbs);
                SetSyncInstanceCount((int)FileSyncModule.PodCast, true);
            }
        }
        /// <summary>
        /// Same steps as MusicSync for e-books: it stores the job in EbookJob and marks the Ebook
        /// module as active.
        /// </summary>
        private void EbookSync()
        {
            if (EbookSyncIsChecked)
            {
                ebookTaskProvider = new TaskProvider();
                ebookTaskProvider.Title = string.Format(Res.MSG_SyncReady, DeviceHost.DeviceHelper.DeviceName, Res.MNU_SyncBooks);
                ebookTaskProvider.Aborted += EbookTaskProvider_Aborted;
                this.DeviceHost.PluginHost.ProgressManager.RegisterTask(ebookTaskProvider);

                EbookSyncBatchService ebookSbs = new EbookSyncBatchService();
                ebookSbs.Init(DeviceHost, DeviceHost.PluginHost.ProgressManager);
                EbookJob = ebookSbs.InitSyncJob();
                syncBundle.Add(ebookSbs);
                SetSyncInstanceCount((int)FileSyncModule.Ebook, true);
            }
        }
        public event FileSyncEventHandler FileSyncCompleted;

        #region Source Copy 2
        /// <summary>
        /// Stops a music sync from its task. It returns without action if the sender is not a
        /// TaskProvider or any link from DeviceHost to ProgressManager is null. Otherwise it
        /// retitles the task with the cancel message and removes it from the ProgressManager. It
        /// then cancels MusicJob and raises a job-end event with state Aborted and no error, so
        /// listeners waiting on the job's end see it finish. Finally it reports the end of music
        /// sync with true and null.
        /// </summary>
        private void MusicTaskProvider_Aborted(ITaskProvider obj)
        {
            TaskProvider musictask = obj as TaskProvider;

            if (musictask == null)
            {
                OBRARENLogger.Log("music provider Null!!");
                return;
            }

            if (DeviceHost == null || DeviceHost.DeviceHelper == null || DeviceHost.PluginHost == null || DeviceHost.PluginHost.ProgressManager == null)
            {
                OBRARENLogger.Log("DeviceHost Null");
                return;
            }

            musictask.Title = string.Format(Res.MSG_CancelSyncMusicDevice, DeviceHost.DeviceHelper.DeviceName);
            this.DeviceHost.PluginHost.ProgressManager.DeRegisterTask(musictask);

            MusicJob.Cancel();
            MusicJob.SimulateJobEndEvent(new JobInfo(DeviceJobState.Aborted, DeviceJobError.NoError, "", "", 0, ""));
            Provider_FileSyncEnd(SYNC_TYPE.MUSIC, true, null);
        }
        #endregion
        #endregion
    }
}
