/*
 * Reads a selected phone backup through a manager from SimpleManagerFactory, checks the product
 * version it reports, and fills each row of the shared _ContentSizeInfos collection with a count
 * or size and with checked and enabled states. InitContentSizeInfo rebuilds those rows and then
 * calls GetBackUpInfo, so the rows exist before the backup is read. GetExportType later combines
 * the checked rows into a bit mask through GetTypeBit. Helper methods find backup folders under
 * the roaming application-data directory, read a display name from each folder into Folderlist,
 * choose the most recently accessed folder, and compare the free disk space with a required size.
 * The export-completion and task-end handlers either start a data-check thread or mark each
 * checked row as an error and move the popup to its final step, with UI work posted to the
 * application dispatcher through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Common.MainUI;
using Kies.Common.Multimedia;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.MDGLib;
using Kies.Plugin.MDGLib.CommonForMDG;
using Kies.UI.Dialogs;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Plugin.DeviceHost;
using ZipStore;
using RegistryManager = Kies.Common.DeviceServiceLib.DeviceDataService.RegistryManager;
using TaskResult = Kies.Plugin.DeviceHost.PimsWorkspaceViewModel.PimsTaskManager.TaskResult;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    public partial class MDGConversionPopupVM : ViewModelBase
    {
		/// <summary>
		/// Clears _backupInfo first and sets it again only when the manager returns 0, so any
		/// failure or early exit leaves it null. Exceptions are logged and swallowed, which lets
		/// the trailing notifications run. A return inside the try skips those notifications, so
		/// each early-exit branch refreshes the UI in its own way.
		/// </summary>
		private void GetBackUpInfo()
        {
            KiesLogger.Log("[MDGConversionPopup]GetBackupInfo(+)");
            BackupInfoApple_Import backupInfoApple_Import;
            // A new factory and a new manager are made on every call, based on the current
            // _backupType.
            SimpleManagerFactory mgrFactory = new SimpleManagerFactory();
            try
            {
                _backupInfo = null;  
                // hr keeps 0 only on paths that return before it is used. When the path is empty
                // the method returns first, so hr always comes from the manager when it is read.
                int hr = 0;
                // For this backup type the archive is opened read-only, and its central directory
                // is scanned for an entry whose name matches the literal exactly, case included. A
                // match means the file is rejected before any manager is created.
                if (_backupType == BackupType.BlackBerryBackup && !String.IsNullOrEmpty(backupFolderPath))
                {
                    // The instance made here is replaced right away by the one ZipStorer.Open
                    // returns. The close in the finally block applies to that opened instance.
                    ZipStorer zip = new ZipStorer();
                    zip = ZipStorer.Open(backupFolderPath, FileAccess.Read);
                    try
                    {
                    List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();

                    foreach (ZipStorer.ZipFileEntry entry in dir)
                    {
                        if (entry.FilenameInZip == "BLACKBERRY_BACKUP.XML")
                        {
                            // On a rejected archive every row is unchecked and disabled so nothing
                            // can be converted. The message is queued on the dispatcher, the
                            // finally block still closes the archive, and the return skips the
                            // notifications at the end of the method.
                            foreach (ConversionItem info in _ContentSizeInfos)
                            {
                                info.IsChecked = false;
                                info.IsEnabled = false;
                            }
                            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                            {
                                KiesMessageBox.Show(Res.MSG_NotSupportMacBackupFile, Res.FUS_MNU_Popup, MessageBoxButton.OK);
                            }));
                            return;
                        }
                    }
                    }
                    finally
                    {
                        // Runs on every exit from the scan, including the early return, so the
                        // archive handle is released.
                        zip.Close();
                    }
                }
                if (!String.IsNullOrEmpty(backupFolderPath))
                {
                    // The manager is stored in _manager because SetProgress, the ExportCompleted
                    // handler and DeInit all use this instance later.
                    _manager = mgrFactory.createManager(_backupType, backupFolderPath);
                    // A non-zero hr is not handled here. The product version from the returned
                    // structure is examined first, and hr is checked afterwards.
                    hr = _manager.GetBackupInfo(backupFolderPath, out backupInfoApple_Import);
                }
                else
                {
                    // With no path there is nothing to read, so every row is disabled and
                    // unchecked. The checked summary is recomputed here because this return skips
                    // the calls at the end of the method.
                    foreach (ConversionItem info in _ContentSizeInfos)
                    {
                        info.IsChecked = false;
                        info.IsEnabled = false;
                    }
                    UpdateChecked();
                    CheckAllCheckStatus();
                    return;
                }

                // _productVersion is an unmanaged pointer to a UTF-16 string.
                // Marshal.PtrToStringUni returns null for a zero pointer, and the null check below
                // treats that as "no version".
                IntPtr iosVersion = backupInfoApple_Import._productVersion;
                string osver = Marshal.PtrToStringUni(iosVersion);

                // Starts as supported, so a backup that reports no version string goes on to the
                // normal path.
                IosSupportVersion iosSupport = IosSupportVersion.SupportedVersion;
                if (!string.IsNullOrEmpty(osver))
                    iosSupport = IsSupportIOSVer(osver);

                // Only TooLowerVersion stops the read. TooHigherVersion and SupportedVersion both
                // continue to the hr check.
                if (!string.IsNullOrEmpty(osver) && iosSupport == IosSupportVersion.TooLowerVersion)
                {
                    // Each row that is checked at this point becomes an ERROR transfer item before
                    // it is unchecked, so the result list shows what the user had selected.
                    _TransferItems.Clear();
                    foreach (ConversionItem info in _ContentSizeInfos)
                    {
                        if (info.IsChecked)
                        {
                            _TransferItems.Add(new TransferItem(
                                ConvertContentType2BackupRestore(info.ContentType),
                                ServiceState.ERROR));
                        }
                        info.IsChecked = false;
                        info.IsEnabled = false;
                    }

                    // For this backup type the folder selection is cleared and the folder picker
                    // is shown again, so a different backup can be chosen.
                    if (_backupType == BackupType.AppleBackupOne)
                    {
                        SelectedBackUpFolder = null;
                        IsSelectedBackUpFolderVisibility = Visibility.Visible;
                    }

                    // Both collections were changed in place, so the bound views are told to
                    // re-read them.
                    OnPropertyChanged("TransferItems");
                    OnPropertyChanged("ContentSizeInfos");
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        KiesMessageBox.Show(Res.MSG_iosnotsupport, Res.FUS_MNU_Popup, MessageBoxButton.OK);
                    }));
                    
                    return;
                }
                KiesLogger.Log(string.Format(
                    "[MDGConversionPopup]BackupMusicCount : {0} ,BackupImageCount(Etc) : {1} ,BackupVideoCount : {2} ,LibMusicCount: {3} ,LibVideoCount : {4} ",
                    backupInfoApple_Import._backupMusicCount, backupInfoApple_Import._backupImageCount, backupInfoApple_Import._backupVideoCount,
                    backupInfoApple_Import._libMusicCount, backupInfoApple_Import._libVideoCount));
                KiesLogger.Log("[MDGConversionPopup]GetBackupInfo Complete");
                // Only a zero result keeps the structure and hides the data-error text. Every
                // other value takes the failure branch.
                if (hr == 0)
                {
                    _backupInfo = backupInfoApple_Import;
                    IsDataErroStringVisibility = Visibility.Collapsed;
                }
                else
                {
                    // All failure handling is queued on the dispatcher, and the method returns
                    // right after queuing it. The rows are therefore disabled later, on the UI
                    // thread.
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // hr is cast to uint so it can be compared with a constant above
                        // int.MaxValue. This code gets the message that names
                        // _currentTransferFilePath, and any other code shows the data-error text.
                        if ((uint)hr == 0x80400001)
                        {
                            string message = string.Format("{0} {1}", string.Format(Res.MDG_MSG_UsingFile, _currentTransferFilePath), Res.MDG_MSG_RetryConvert);
                            KiesMessageBox.Show(message, Res.FUS_MNU_Popup, MessageBoxButton.OK);
                        }
                        else
                        {
                            IsDataErroStringVisibility = Visibility.Visible;
                            // When no backup folders were listed, the path text changes to the
                            // folder-selection prompt and the picker is shown.
                            if (Folderlist.Count < 1)
                            {
                                this.AppleFilePathString = Res.MSG_MDGSelectFolder;
                                SelectedBackUpFolder = null;
                                IsSelectedBackUpFolderVisibility = Visibility.Visible;
                            }
                        }
                        // Marks the checked rows as errors in the same way as the version branch.
                        // Only TransferItems is raised here.
                        _TransferItems.Clear();
                        foreach (ConversionItem info in _ContentSizeInfos)
                        {
                            if (info.IsChecked)
                            {
                                _TransferItems.Add(new TransferItem(
                                    ConvertContentType2BackupRestore(info.ContentType),
                                    ServiceState.ERROR));
                            }
                            info.IsChecked = false;
                            info.IsEnabled = false;
                        }

                        if (_backupType == BackupType.AppleBackupOne)
                        {
                            SelectedBackUpFolder = null;
                            IsSelectedBackUpFolderVisibility = Visibility.Visible;
                        }

                        OnPropertyChanged("TransferItems");
                    }));
                    return;
                }

                KiesLogger.Log("[MDGConversionPopup]SetProgress Start");
                // Progress callbacks are registered only after a successful read and before the
                // rows are filled, so they are bound to the manager created above.
                _manager.SetProgress(
                    new PROGRESS_NOTIFY(ImportCallBack),
                    new PROGRESS_NOTIFY(ExportCallBack));
                KiesLogger.Log("[MDGConversionPopup]SetProgress Complete");
                KiesLogger.Log("[MDGConversionPopupVM] Backupinfos Setting Start");
                // Each row uses the same pattern: ItemSize comes from a count or a byte size, the
                // row is checked when that value is non-zero, and it is enabled when the value is
                // positive and CheckSupportApp allows the type. Disabled rows are then unchecked.
                // For example, a calendar count of 0 gives ItemSize 0, unchecked and disabled.
                foreach (ConversionItem info in _ContentSizeInfos)
                {
                    if (info.ContentType == CONTENTTYPE.PHONE_BOOK)
                    {
                        info.ItemSize = (long)backupInfoApple_Import._phonebookCount;
                        info.IsChecked = (backupInfoApple_Import._phonebookCount != 0) ? true : false;
                        // Both branches compute IsEnabled the same way. The async check only
                        // decides whether IsAsyncobexSupport becomes true, and nothing here sets
                        // it back to false.
                        if (_deviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.PHONEBOOK))
                        {
                            IsAsyncobexSupport = true;
                            info.IsEnabled = (backupInfoApple_Import._phonebookCount > 0) && CheckSupportApp(info.ContentType);
                        }
                        else
                        {
                            info.IsEnabled = (backupInfoApple_Import._phonebookCount > 0) && CheckSupportApp(info.ContentType);
                        }
                        // The phone book count is also stored in _phoneBookCount for use outside
                        // this loop.
                        _phoneBookCount = (int)backupInfoApple_Import._phonebookCount;

                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.SCHEDULE)
                    {
                        info.ItemSize = (long)backupInfoApple_Import._calendarCount;
                        info.IsChecked = (backupInfoApple_Import._calendarCount != 0) ? true : false;
                        if (_deviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.SCHEDULE))
                        {
                            IsAsyncobexSupport = true;
                            info.IsEnabled = (backupInfoApple_Import._calendarCount > 0) && CheckSupportApp(info.ContentType);
                        }
                        else
                        {
                            info.IsEnabled = (backupInfoApple_Import._calendarCount > 0) && CheckSupportApp(info.ContentType);
                        }

                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.MESSAGE)
                    {
                        // When this backup type has BACKUPMESSAGE support, MMS is counted together
                        // with SMS. For example, 120 SMS and 30 MMS give MMSCount 30 and ItemSize
                        // 150. Otherwise only the SMS count is used, and MMSCount is left
                        // unchanged.
                        info.IsSupportMMS = CheckSupportApp(CONTENTTYPE.BACKUPMESSAGE);
                        if (_backupType == BackupType.AppleBackupOne && info.IsSupportMMS)
                        {
                            info.MMSCount = (long)backupInfoApple_Import._mMsCount;
                            info.ItemSize = (long)(backupInfoApple_Import._sMSCount + backupInfoApple_Import._mMsCount);
                            info.IsChecked = ((backupInfoApple_Import._sMSCount + backupInfoApple_Import._mMsCount) != 0) ? true : false;
                            if (_deviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.MESSAGE))
                            {
                                IsAsyncobexSupport = true;
								info.IsEnabled = ((backupInfoApple_Import._sMSCount + backupInfoApple_Import._mMsCount) > 0) && CheckSupportApp(info.ContentType);
                            }
                            else
                            {
                                info.IsEnabled = ((backupInfoApple_Import._sMSCount + backupInfoApple_Import._mMsCount) > 0) && CheckSupportApp(info.ContentType);
                            }
                        }
                        else
                        {
                            info.ItemSize = (long)backupInfoApple_Import._sMSCount;
                            info.IsChecked = (backupInfoApple_Import._sMSCount != 0) ? true : false;
                            if (_deviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.MESSAGE))
                            {
                                IsAsyncobexSupport = true;
                                info.IsEnabled = (backupInfoApple_Import._sMSCount > 0) && CheckSupportApp(info.ContentType);
                            }
                            else
                            {
                                info.IsEnabled = (backupInfoApple_Import._sMSCount > 0) && CheckSupportApp(info.ContentType);
                            }
                        }

                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.MEMO)
                    {
                        info.ItemSize = (long)backupInfoApple_Import._memoCount;
                        info.IsChecked = (backupInfoApple_Import._memoCount != 0) ? true : false;
                        if (_deviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.MEMO))
                        {
                            IsAsyncobexSupport = true;
                            info.IsEnabled = (backupInfoApple_Import._memoCount > 0) && CheckSupportApp(info.ContentType);
                        }
                        else
                        {
                            info.IsEnabled = (backupInfoApple_Import._memoCount > 0) && CheckSupportApp(info.ContentType);
                        }

                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.MUSIC)
                    {
                        // For this backup type the music row takes its size and count from the
                        // library fields. For other types it takes them from the backup fields.
                        // The checked and enabled states depend on the byte size, not on the
                        // count.
                        if (_backupType == BackupType.AppleBackupOne)
                        {
                            info.ItemSize = (long)backupInfoApple_Import._libMusicSize;
                            info.ItemCount = backupInfoApple_Import._libMusicCount;
                            info.IsChecked = (backupInfoApple_Import._libMusicSize != 0) ? true : false;
                            info.IsEnabled = (backupInfoApple_Import._libMusicSize > 0) && CheckSupportApp(info.ContentType);
                        }
                        else
                        {
                            info.ItemSize = (long)backupInfoApple_Import._backupMusicSize;
                            info.ItemCount = backupInfoApple_Import._backupMusicCount;
                            info.IsChecked = (backupInfoApple_Import._backupMusicSize != 0) ? true : false;
                            info.IsEnabled = (backupInfoApple_Import._backupMusicSize > 0) && CheckSupportApp(info.ContentType);
                        }

                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.PHOTO)
                    {
                        // Photo and video rows always use the backup fields, whatever the backup
                        // type.
                        info.ItemSize = (long)backupInfoApple_Import._backupImageSize;
                        info.ItemCount = backupInfoApple_Import._backupImageCount;
                        info.IsChecked = (backupInfoApple_Import._backupImageSize != 0) ? true : false;
                        info.IsEnabled = (backupInfoApple_Import._backupImageSize > 0) && CheckSupportApp(info.ContentType);

                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.VIDEO)
                    {
                        info.ItemSize = (long)backupInfoApple_Import._backupVideoSize;
                        info.ItemCount = backupInfoApple_Import._backupVideoCount;
                        info.IsChecked = (backupInfoApple_Import._backupVideoSize != 0) ? true : false;
                        info.IsEnabled = (backupInfoApple_Import._backupVideoSize > 0) && CheckSupportApp(info.ContentType);
                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.MUSIC_LIBRARY)
                    {
                        // Library rows always start unchecked, even when they hold content, so the
                        // user has to select them. They are still enabled when their size is
                        // positive and the type is supported.
                        info.ItemSize = (long)backupInfoApple_Import._libMusicSize;
                        info.ItemCount = backupInfoApple_Import._libMusicCount;
                        info.IsChecked = false;
                        info.IsEnabled = (backupInfoApple_Import._libMusicSize > 0) && CheckSupportApp(info.ContentType);
                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.PHOTO_LIBRARY)
                    {
                        info.ItemSize = (long)backupInfoApple_Import._libImageSize;
                        info.ItemCount = backupInfoApple_Import._libImageCount;
                        info.IsChecked = false;
                        info.IsEnabled = (backupInfoApple_Import._libImageSize > 0) && CheckSupportApp(info.ContentType);
                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.VIDEO_LIBARRY)
                    {
                        info.ItemSize = (long)backupInfoApple_Import._libVideoSize;
                        info.ItemCount = backupInfoApple_Import._libVideoCount;
                        info.IsChecked = false;
                        info.IsEnabled = (backupInfoApple_Import._libVideoSize > 0) && CheckSupportApp(info.ContentType);
                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }
                    else if (info.ContentType == CONTENTTYPE.PODCAST)
                    {
                        // The podcast row reads the library podcast fields but is checked by
                        // default when its size is non-zero, unlike the library rows above.
                        info.ItemSize = (long)backupInfoApple_Import._libPodcastSize;
                        info.ItemCount = backupInfoApple_Import._libPodcastCount;
                        info.IsChecked = (backupInfoApple_Import._libPodcastSize != 0) ? true : false;
                        info.IsEnabled = (backupInfoApple_Import._libPodcastSize > 0) && CheckSupportApp(info.ContentType);
                        if (info.IsEnabled == false)
                        {
                            info.IsChecked = false;
                        }
                    }

                }
                KiesLogger.Log("[MDGConversionPopupVM] BackupinfoSetting End");
   
            }
            catch(Exception e)
            {
                // The exception is logged with its stack trace and then dropped, so the
                // notifications below still run with whatever rows were filled before the failure.
                KiesLogger.Log("[MDGConversionPopup]GetBackupInfo : "+e.Message+"//"+e.StackTrace);
            }

            // These notifications run after the try block, so a row loop that stops part-way still
            // refreshes the view and the checked summary.
            OnPropertyChanged("ContentSizeInfos");
            UpdateChecked();
            CheckAllCheckStatus();

            KiesLogger.Log("[MDGConversionPopup]GetBackupInfo(-)");
        }

        /// <summary>
        /// Splits the version on dots and uses the first one to three parts. A major version of 5
        /// is supported, and 6 or above is TooHigherVersion. Major 4 is supported only from 4.2,
        /// with a patch of at least 1 when there is a third part: "4.2" and "4.2.1" pass, while
        /// "4.2.0", "4.1" and "3.1.3" are TooLowerVersion. A non-numeric part makes Convert.ToInt32
        /// throw, and the caller's catch handles that.
        /// </summary>
        private IosSupportVersion IsSupportIOSVer(string ver)
        {
            KiesLogger.Log("[MDGConversionPopupVM]iOS Version : " + ver);
            string[] tempStr = ver.Split('.');
            if (Convert.ToInt32(tempStr[0]) > 4 && Convert.ToInt32(tempStr[0]) < 6)
            {
                return IosSupportVersion.SupportedVersion;

            }
            else if (Convert.ToInt32(tempStr[0]) >= 6)
            {
                return IosSupportVersion.TooHigherVersion;
            }
            else if (Convert.ToInt32(tempStr[0]) == 4 && Convert.ToInt32(tempStr[1]) >= 2)
            {
                // A two-part version such as "4.3" is accepted without a patch check. A third part
                // must be 1 or more, otherwise control falls through to TooLowerVersion.
                if (tempStr.Length == 2)
                    return IosSupportVersion.SupportedVersion;
                else
                {
                    if (Convert.ToInt32(tempStr[2]) >= 1)
                        return IosSupportVersion.SupportedVersion;
                }
            }
            return IosSupportVersion.TooLowerVersion;
        }
		
		/// <summary>
		/// Returns true only when the drive holding the local application-data folder has more free
		/// bytes than convertFileSize. Otherwise it stores the shortfall in whole mebibytes in
		/// _discNeedSize. For example, 3,000,000,000 needed and 2,000,000,000 free gives
		/// 1,000,000,000 / 1,048,576 = 953 after truncation. On an exception it returns false and
		/// leaves _discNeedSize unchanged.
		/// </summary>
		private bool getDirveInfo(long convertFileSize)
        {
            try
            {
                System.IO.DriveInfo[] driveInfos = System.IO.DriveInfo.GetDrives();
                // If no drive matches, this stays 0, so any positive size fails and the whole size
                // counts as the shortfall.
                long saveDriveAvailableFreeSpace = 0;
                long saveFileSize = convertFileSize;

                DirectoryInfo myDir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

                foreach (System.IO.DriveInfo tempInfo in driveInfos)
                {
                    // Matches when the drive name contains the folder's root. For example, drive
                    // "C:\" matches the root "C:\". A later match overwrites an earlier one.
                    if (tempInfo.Name.Contains(myDir.Root.ToString()))
                    {
                        saveDriveAvailableFreeSpace = tempInfo.AvailableFreeSpace;
                        KiesLogger.Log(string.Format("[MDG]hdd Free Size = {0} byte.",saveDriveAvailableFreeSpace.ToString()));
                    }
                }

                // The comparison is strict, so free space exactly equal to the size counts as not
                // enough.
                if (saveDriveAvailableFreeSpace > saveFileSize)
                {
                    KiesLogger.Log("[MDGConversionPopupVM]Get Harddisk free size complete.");
                    return true;
                }
                else
                {
                    _discNeedSize = ((saveFileSize - saveDriveAvailableFreeSpace) / 1048576);
                    KiesLogger.Log("[MDGConversionPopupVM]Get Harddisk free size complete.");
                    return false;
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log("[MDGConversionPopupVM]Get Harddisk info fail." + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the row collection with eight rows in a fixed order: phone book, schedule,
        /// message, memo, photo, video, music, podcast. Each row has size 0 and the CheckSupportApp
        /// result for its type. GetBackUpInfo is called only after the rows exist, because it fills
        /// them by walking this collection.
        /// </summary>
        private void InitContentSizeInfo()
        {
            KiesLogger.Log("[MDGConversionPopupVM] InitContentSizeInfo Start");
            if (_ContentSizeInfos == null)
                _ContentSizeInfos = new ObservableCollection<ConversionItem>();
            // Clearing keeps the same collection instance, so views already bound to it see the
            // new rows.
            _ContentSizeInfos.Clear();

            _ContentSizeInfos.Add(new ConversionItem(CONTENTTYPE.PHONE_BOOK, 0, CheckSupportApp(CONTENTTYPE.PHONE_BOOK)));
            _ContentSizeInfos.Add(new ConversionItem(CONTENTTYPE.SCHEDULE, 0, CheckSupportApp(CONTENTTYPE.SCHEDULE)));
            _ContentSizeInfos.Add(new ConversionItem(CONTENTTYPE.MESSAGE, 0, CheckSupportApp(CONTENTTYPE.MESSAGE)));
            _ContentSizeInfos.Add(new ConversionItem(CONTENTTYPE.MEMO, 0, CheckSupportApp(CONTENTTYPE.MEMO)));
            _ContentSizeInfos.Add(new ConversionItem(CONTENTTYPE.PHOTO, 0, CheckSupportApp(CONTENTTYPE.PHOTO)));
            _ContentSizeInfos.Add(new ConversionItem(CONTENTTYPE.VIDEO, 0, CheckSupportApp(CONTENTTYPE.VIDEO)));
            // The music row uses the four-argument constructor, with a long size and an extra
            // false argument.
            _ContentSizeInfos.Add(new ConversionItem(CONTENTTYPE.MUSIC, 0L, CheckSupportApp(CONTENTTYPE.MUSIC), false));
            _ContentSizeInfos.Add(new ConversionItem(CONTENTTYPE.PODCAST, 0, CheckSupportApp(CONTENTTYPE.PODCAST)));
			GetBackUpInfo();
            OnPropertyChanged("ContentSizeInfos");
            KiesLogger.Log("[MDGConversionPopupVM] InitContentSizeInfo end");
        }
		
		/// <summary>
		/// For each subfolder of the backup directory that has an info.plist, finds the first line
		/// containing "DISPLAY NAME" in any case and takes the value from the next line. It maps
		/// the folder path, with a trailing backslash, to "name&lt;TAB&gt;last-access time". The
		/// map is then turned into AppleFolderModel entries, which are appended to Folderlist
		/// without clearing it first.
		/// </summary>
		private Dictionary<string, string> GetAppleDeviceDisplayName()
        {
            string defaultPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Apple Computer\\MobileSync\\Backup");
            Dictionary<string, string> tempFolderPath = new Dictionary<string, string>();
            try
            {
                if (Directory.Exists(defaultPath))
                {
                    string[] backupPath = System.IO.Directory.GetDirectories(defaultPath);

                    foreach (var item in backupPath)
                    {
                        // A per-folder try lets a folder with an unreadable file be logged and
                        // skipped while the scan goes on.
                        try
                        {
                        if (File.Exists(item + "\\info.plist"))
                        {
                            FileStream filestream = new FileStream(item + "\\info.plist", FileMode.Open);
                            StreamReader sr = new StreamReader(filestream);

                            while (!sr.EndOfStream)
                            {
                                string line = sr.ReadLine();
                                if (line.ToUpperInvariant().Contains("DISPLAY NAME"))
                                {
                                    string tempname = sr.ReadLine();
                                    // Tabs are removed from the name, so the later split on '\t'
                                    // always separates the name from the date. For example,
                                    // "\t<string>My Phone</string>" becomes "My Phone".
                                    tempname = tempname.Replace("\t", "");
                                    // If the next line lacks either tag, nothing is recorded, and
                                    // reading continues from the line after it.
                                    if (tempname.Contains("<string>") && tempname.Contains("</string>"))
                                    {
                                        tempname = tempname.Replace("<string>", "");
                                        tempname = tempname.Replace("</string>", "");
                                        DirectoryInfo tempDir = new DirectoryInfo(item);
                                        string DirAndInfo = tempname + "\t" + tempDir.LastAccessTime.ToString();
                                        tempFolderPath.Add(item + "\\", DirAndInfo);  
                                        break;
                                    }
                                }
                            }
                            filestream.Close();
                            sr.Close();
                        }
                        }
                        catch (Exception ex)
                        {
                            KiesLogger.Log("[DeviceHostVM][GetAppleDeviceDisplayName]" + item + " : " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // If the directory listing itself fails, the folders gathered so far are returned
                // and Folderlist is not changed.
                KiesLogger.Log("[DeviceHostVM][GetLatestAppleBackupFolder]" + e.Message + ",//" + e.StackTrace);
                return tempFolderPath;
            }

            foreach (KeyValuePair<string,string> item in tempFolderPath)
            {
                AppleFolderModel data = new AppleFolderModel();
                data.FolderName = item.Value.Split('\t')[0].ToString();
                data.FolderMakeDate = item.Value.Split('\t')[1].ToString();
                data.FolderPath = item.Key.ToString();
                this.Folderlist.Add(data);
            }

            return tempFolderPath;
        }
		
		/// <summary>
		/// Chooses the subfolder with the latest LastAccessTime and appends a backslash. When the
		/// backup directory is missing or has no subfolders, it returns the MyComputer
		/// special-folder path instead, with no separator appended.
		/// </summary>
		private string GetLatestAppleBackupFolder()
        {
            string defaultPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Apple Computer\\MobileSync\\Backup");
            string resultFolder = "";
            if (System.IO.Directory.Exists(defaultPath))
            {
                string[] backupAppleFile = System.IO.Directory.GetDirectories(defaultPath);
                DateTime time = DateTime.MinValue;
                if (backupAppleFile.Length == 0)
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
                }
                else
                {
                    foreach (var path in backupAppleFile)
                    {
                        DirectoryInfo tmpDirInfo = new DirectoryInfo(path);

                        // CompareTo returns 0 or less when the stored time is earlier or equal.
                        // Because the search starts at DateTime.MinValue, the first folder is
                        // always taken, and ties go to the folder listed later.
                        if ((long)time.CompareTo(tmpDirInfo.LastAccessTime) <= 0)
                        {
                            time = tmpDirInfo.LastAccessTime;
                            resultFolder = path;
                        }
                    }
                }

                resultFolder += "\\";
            }
            else
            {
                resultFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
            }
            KiesLogger.Log("[MDGConversionPopupVM] GetLatestAppleBackupFolder : " + resultFolder);
            return resultFolder;
        }
		
		/// <summary>
		/// Reads the last-opened folder for _widgetName from the registry and joins it directly to
		/// the fixed file name, so the stored path must end with a separator. It parses that file
		/// as a property list and collects each entry's ABUid as an int. A missing folder or file
		/// gives an empty list, and a failure while parsing returns the IDs collected so far.
		/// </summary>
		private List<int> GetApplePhonebookBookMark()
        {
            string strLastFolderPath = RegistryManager.GetLastestOpendFodlerPath(_widgetName);
            List<int> tempBookMark = new List<int>();
            try
            {
                if (!System.IO.Directory.Exists(strLastFolderPath))
                {
                    return tempBookMark;
                }

                string targetfilepath = strLastFolderPath + "b64e73540b6221bffc16b18f2205e1335e31d7d8";

                if (!File.Exists(targetfilepath))
                {
                    return tempBookMark;
                }

                PListParser parse = new PListParser();
                FileStream filestream = new FileStream(targetfilepath, FileMode.Open);
                byte[] filebyte = new byte[filestream.Length];
                // The whole file is read in a single Read call into a buffer sized to the stream
                // length, cast to int.
                filestream.Read(filebyte, 0, (int)filestream.Length);
                filestream.Close();

                object objPlist = parse.doParse(filebyte);
                Dictionary<int, object> plist = (Dictionary<int, object>)objPlist;
                // Entries are looked up by the keys 0 to Count-1, so the parsed dictionary must
                // use consecutive integer keys from 0. A missing key throws, and the catch below
                // handles it.
                for (int i = 0; i < plist.Count; i++)
                {

                    Dictionary<string, object> tempObject = (Dictionary<string, object>)plist[i];

                    object ABUid;
                    // When an entry has no ABUid, the value stays null, the ToString call throws,
                    // and collection stops at that entry.
                    tempObject.TryGetValue("ABUid", out ABUid);

                    string tempstr = ABUid.ToString();
                    tempBookMark.Add(int.Parse(tempstr));
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log("[MDGConversionPopupVM] GetApplePhonebookBookMark : " + e.Message);
            }
            return tempBookMark;
        }
		
		/// <summary>
		/// Combines the bits of every checked row with OR. For example, checked phone book and memo
		/// rows give APPLE_TYPE_CONTACT | APPLE_TYPE_MEMO. With no checked rows the mask is 0.
		/// </summary>
		private long GetExportType()
        {
            long type = 0;

            foreach (ConversionItem info in _ContentSizeInfos)
            {
                if (info.IsChecked)
                {
                    type |= GetTypeBit(info.ContentType);
                }
            }

            return type;
        }

        /// <summary>
        /// Maps a content type to its export bit. MUSIC and MUSIC_LIBRARY map to the same
        /// library-music bit. Types with an empty case, and types with no case such as PODCAST,
        /// return 0, so checking them adds nothing to the mask.
        /// </summary>
        private long GetTypeBit(CONTENTTYPE type)
        {
            long typeBit = 0;

            switch (type)
            {
                case CONTENTTYPE.PHONE_BOOK:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_CONTACT;
                    break;
                case CONTENTTYPE.SCHEDULE:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_CALENDAR;
                    break;
                case CONTENTTYPE.MESSAGE:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_BACKUPMESSAGE;
                    // Adds the live-message bit under the same condition that makes GetBackUpInfo
                    // count MMS in the message row.
                    if (_backupType == BackupType.AppleBackupOne && CheckSupportApp(CONTENTTYPE.BACKUPMESSAGE))
                    {
                        typeBit |= typeBit |= (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_LIVEMESSAGE;
                    }
                    break;
                case CONTENTTYPE.BACKUPMESSAGE:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_BACKUPMESSAGE;
                    break;
                case CONTENTTYPE.MEMO:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_MEMO;
                    break;
                case CONTENTTYPE.MUSIC_LIBRARY:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_LIBRARY_MUSIC;
                    break;
                case CONTENTTYPE.PHOTO:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_PHOTO;
                    break;
                case CONTENTTYPE.VIDEO:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_VIDEO;
                    break;
                case CONTENTTYPE.MUSIC:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_LIBRARY_MUSIC;
                    break;
                case CONTENTTYPE.VIDEO_LIBARRY:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_LIBRARY_VIDEO;
                    break;
                case CONTENTTYPE.PHOTO_LIBRARY:
                    typeBit = (long)ContentsManagerLib.Key.APPLE_TYPE.APPLE_TYPE_LIBRARY_PHOTO;
                    break;
                case CONTENTTYPE.APP:
                    break;
                case CONTENTTYPE.WIDGET:
                    break;
                case CONTENTTYPE.ALARM:
                    break;
                case CONTENTTYPE.WORLD_CLOCK:
                    break;
                case CONTENTTYPE.APPLE_PODCAST:
                    break;
            }

            return typeBit;
        }
		
		/// <summary>
		/// Runs when the export finishes. It re-enables Cancel and unsubscribes itself, so one
		/// subscription handles one completion. A zero result starts CheckDataThread on a new
		/// thread. Any other result releases the manager, then queues UI work that shows a message
		/// for the code, marks every checked row as an ERROR transfer item, records the time and
		/// moves to ConversionStep5.
		/// </summary>
		void _manager_ExportCompleted(uint result)
        {
            KiesLogger.Log("result : " + result.ToString());
            IsEnabledCancel = true;
            _manager.ExportCompleted -= _manager_ExportCompleted;

            if(result == 0)
            {
                // The result is passed as the thread argument, and on this branch it is always 0.
                Thread checkDataThread = new Thread(CheckDataThread);
                checkDataThread.Start(result);
            }
            else
            {
                // DeInit runs at once on the calling thread, before the queued UI work runs.
                _manager.DeInit();
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    // This code gets the message naming _currentTransferFilePath. 0x80100020 gets
                    // no message, and every other code gets the cannot-read message. All of them
                    // then continue with the cancel and error marking below.
                    if( result == 0x80400001)
                    {
                        string message = string.Format("{0} {1}", string.Format(Res.MDG_MSG_UsingFile, _currentTransferFilePath), Res.MDG_MSG_RetryConvert);
                        KiesMessageBox.Show(message, Res.FUS_MNU_Popup, MessageBoxButton.OK);
                    }
                    else if (result != 0x80100020)
                    {
                        string message = string.Format("{0} {1}", Res.MSG_CannotReadBackupFile1, Res.MSG_CannotReadBackupFile2);
                        KiesMessageBox.Show(message, Res.FUS_MNU_Popup, MessageBoxButton.OK);
                    }
                    IsCanceled = true;

                    _TransferItems.Clear();

                    foreach (ConversionItem info in _ContentSizeInfos)
                    {
                        if (info.IsChecked)
                        {
                            _TransferItems.Add(new TransferItem(
                                ConvertContentType2BackupRestore(info.ContentType),
                                ServiceState.ERROR));
                        }
                    }

                    OnPropertyChanged("TransferItems");
                    OnPropertyChanged("CancelApplications");
                    // The completion time is recorded before the step change, so the final step
                    // shows the time of this failure.
                    TransferDateTime = DateTime.Now;

                    ConversionStep = MDGConversionStep.ConversionStep5;
                }));
            }
            
        }

        /// <summary>
        /// The sender is expected to be a TaskResult. Any other sender, or a successful result, is
        /// ignored. On failure the current content is marked Failed. An error message containing
        /// "timeout" cancels the operation and shows the no-response notice without calling
        /// OnCompleted, and any other failure calls OnCompleted for the current content.
        /// </summary>
        void TaskManager_EndAllTasksEvent(object sender, EventArgs e)
        {
            TaskResult tr = sender as TaskResult;

            if (tr != null && !tr.IsSuccess)
            {
                _currentContent.State = RestoreState.Failed;
			    if (tr.ErrMessage != null)
                {
                    // The message is lowered with the invariant culture so "Timeout" and "TIMEOUT"
                    // both match, whatever the user's locale.
                    string str = tr.ErrMessage.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                    if (str.IndexOf("timeout") >= 0)
                    {
                        // The timeout path cancels and returns here, so OnCompleted is not called
                        // for this content.
                        this.Cancel(false);
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                        {
                            KiesMessageBox.Show(Application.Current.MainWindow, Res.MSG_DeviceNoResponse, Res.MNU_Notice);

                        }));
                        return;
                    }
                }

                OnCompleted(_currentContent);
            }
        }
    }
}
