/*
 * Answers whether the connected device supports a given service, and starts file-listing jobs on
 * the device's connections through the file service. CheckSupportApp first checks connection
 * state, load state and a runtime mode, then decides per service from profile categories, default
 * media folders or a backup-restore profile file; for podcasts it may add a "Podcast" entry to the
 * device's shared default-folder list. The listing methods share one pattern: resolve a device
 * file, create a FileJob_, enable the battery-level checker, fill the job through FileService,
 * store the caller's callback under "callback" in the job's TemporaryDic, attach ListFile_Listed
 * and List_JobEnd, then call Begin. A default-folder path that holds semicolons is split and
 * listed as one job per path. MetaData_Called turns a job's metadata event into a CallbackInfo for
 * the stored callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using Kies.Common.Util;
using Kies.UI.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// DeviceHelper는 이제 비교적 간단한 Wrapper의 역할을 하며 실제 Device 하위 클래스에 삭제/가져오기/전송 등의 기능을 위임한다.
    /// </summary>
    public partial class DeviceHelper : IDeviceHelper
    {
        /// <summary>
        /// Returns true only when the device is usable and the requested service is backed by the
        /// device's profile, its default folders or a backup-profile field. Any service without a
        /// matching case falls through to false. In runtime mode, music, video, application and
        /// memo are judged by runtime profile categories instead of default folders.
        /// </summary>
        public bool CheckSupportApp(DeviceServiceEnum deviceServiceType)
        {
            // A missing or dummy device, or any lock state other than Normal, means no service is
            // available, and this is decided before any per-service check runs.
            if (_device == null || _device.IsDummyDevice || _device.ConnectionLock != LockInfo.Normal)
            {
                return false;
            }

            // Every service except PHONEINFO waits until the device has finished loading.
            // PHONEINFO is exempt, so it can be checked while loading is still in progress;
            // DEVICEINFO is not exempt.
            if (deviceServiceType != DeviceServiceEnum.PHONEINFO && !Device.IsLoadComplete) return false;

            bool IsRunTimeMode = false;
            // Runtime mode needs both conditions: the SDP value's text must equal "RUNTIME", and
            // the device's own CheckRuntimeMode must agree. Either one alone leaves the
            // folder-based checks in force.
            if (_device.SDP.ToString().CompareTo("RUNTIME") == 0 && _device.CheckRuntimeMode())
            {
                IsRunTimeMode = true;
            }

            switch (deviceServiceType)
            {
                case DeviceServiceEnum.DEVICEINFO:
                    //기본 기능으로 Phone Information 을 지원
                    if (_device.PhoneInfoHelper.PhoneInfoElements != null && _device.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.FIRMWAREUPDATE:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_FIRMWAREUPDATE))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case DeviceServiceEnum.MUSIC:
                    if (IsRunTimeMode)
                    {
                        if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_MUSIC_RUNTIME))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Outside runtime mode, music is supported when the file-system info
                        // reports an AUDIO default folder for this device. VIDEO, APPLICATION and
                        // MEMO below follow the same two-way split, each with its own category and
                        // media type.
                        var fileSystemInfo = _device.DevFileSystemInfo;

                        if ( fileSystemInfo.IsExitDefaultFolder( EMediaType.AUDIO, Device ) )
                        {
                            return true;
                        }
                    }
                    break;
                case DeviceServiceEnum.VIDEO:
                    if (IsRunTimeMode)
                    {
                        if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_VIDEO_RUNTIME))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        var fileSystemInfo = _device.DevFileSystemInfo;
                        if ( fileSystemInfo.IsExitDefaultFolder( EMediaType.VIDEO, Device ) )
                        {
                            return true;
                        }
                    }
                    break;
                case DeviceServiceEnum.PICTURE:
                    // With a REMOTE connection the folder check is skipped entirely, so PICTURE
                    // reports false rather than probing the file system.
                    if (_device.DeviceConnectionMode != DeviceConnectMode.REMOTE)  // RMS 모드는 bypass
                    {
                        var fileSystemInfo = _device.DevFileSystemInfo;
                        if ( fileSystemInfo.IsExitDefaultFolder( EMediaType.IMAGE, Device ) )
                        {
                            return true;
                        }
                    }
                    break;
                case DeviceServiceEnum.APPLICATION:
                    if (IsRunTimeMode)
                    {
                        if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_APP_RUNTIME))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        var fileSystemInfo = _device.DevFileSystemInfo;
                        if ( fileSystemInfo.IsExitDefaultFolder( EMediaType.APPLICATION, Device ) )
                        {
                            return true;
                        }
                    }
                    break;
                case DeviceServiceEnum.MEMO:
                    if (IsRunTimeMode)
                    {
                        if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_MEMO_RUNTIME))
                        {
                            return true;
                        }
                    }
                    else if ( _device.DevFileSystemInfo.IsExitDefaultFolder( EMediaType.MEMO, Device ) )
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.CONTACT:
                    // Contacts are accepted under either of two PIM categories; EBOOK below uses
                    // the same either-of-two rule.
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_PIM) || _device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_PIM_MOBILEPHONE))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.EVENT:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_PIM_CALENDAR))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.EBOOK:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_EBOOK_NORMAL) || _device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_EBOOK_NORMAL_MOBILEPHONE))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.MESSAGE:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_MESSAGE))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.BOOKMARK:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_BOOKMARK))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.CALLLOG:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_CALLLOG))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.TASK:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_TASK))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.NOTE:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_NOTE_NORMAL))
                    {
                        return true;
                    }
                    break;
                // Podcast support is decided in three tiers. Firmware-only devices never get it, a
                // podcast profile category grants it outright, and otherwise IsSupportPodcast
                // grants it only if storage looks reachable. Both granting paths make sure
                // DefaultFolders holds a PODCAST entry named "Podcast" for internal and external
                // storage, so later default-folder lookups by media type can find it.
                case DeviceServiceEnum.PODCAST:
                    if (_device.IsFirmwareOnly)
                    {
                        return false;
                    }
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_PODCAST))
                    {
                        // IsMadePodcastDefaultFolder limits the folder scan on this path to the
                        // first call that gets here. Once the flag is set, the list is not
                        // rescanned even if it has changed since.
                        if (IsMadePodcastDefaultFolder == false)
                        {
                            bool insert = false;
                            foreach (DefaultFolder folder in _device.DevFileSystemInfo.DefaultFolders)
                            {
                                if (folder.MediaType == EMediaType.PODCAST)
                                {
                                    insert = true;
                                    break;
                                }
                            }
                            // The entry is added only when no existing folder already has the
                            // PODCAST media type, so repeated calls on this path do not add a
                            // duplicate.
                            if (insert == false)
                            {
                                DefaultFolder folder = new DefaultFolder();
                                folder.ExternalDefaultFolder = folder.InternalDefaultFolder = "Podcast";
                                folder.MediaType = EMediaType.PODCAST;

                                //기본경로 정보에 Default Folder 를 추가한다.
                                _device.DevFileSystemInfo.DefaultFolders.Add(folder);
                            }

                            IsMadePodcastDefaultFolder = true;
                        }

                        return true;
                    }
                    else if (_device.IsSupportPodcast)
                    {
                        bool hasCommon = false;

                        IDeviceConnection mstorageConn = null;
                        // Scans every connection: any COMMON volume sets hasCommon, and of the
                        // MSTORAGE volumes, the last one in the list is kept.
                        foreach (IDeviceConnection conn in _device.DeviceConnectionList)
                        {
                            if (conn.VolumeInfo == VolumeInfo.COMMON)
                            {
                                hasCommon = true;
                            }

                            if (conn.VolumeInfo == VolumeInfo.MSTORAGE)
                            {
                                mstorageConn = conn;
                            }
                        }

                        // Storage readiness is tested only when there is no COMMON volume. If
                        // there is no MSTORAGE volume either, there is nowhere for podcasts, so
                        // the answer is false.
                        if (hasCommon == false)
                        {
                            if (mstorageConn == null)
                            {
                                return false;
                            }

                            if (mstorageConn.ConnectionMode == ConnectionMode.MSTORAGE)
                            {
                                char[] parToAnon ={ '(', ')' };
                                string drive = mstorageConn.Drive;

                                if (drive != null)
                                {
                                    // The drive string is stripped of surrounding parentheses
                                    // before use; for example "(E:)" becomes "E:", a form
                                    // DriveInfo accepts as a drive name.
                                    drive = drive.Trim(parToAnon);

                                    // Only a drive that exists but reports not ready yields false.
                                    // If DriveInfo cannot be built from the string, the exception
                                    // is swallowed and the method goes on to register the folder
                                    // and return true.
                                    try
                                    {
                                        System.IO.DriveInfo di = new System.IO.DriveInfo(drive);
                                        if (!di.IsReady)
                                        {
                                            return false;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }

                        // This branch does not set IsMadePodcastDefaultFolder, so the scan for a
                        // PODCAST folder repeats on every call that reaches it.
                        bool isMade = false;
                        foreach (DefaultFolder folder in _device.DevFileSystemInfo.DefaultFolders)
                        {
                            if (folder.MediaType == EMediaType.PODCAST)
                            {
                                isMade = true;
                                break;
                            }
                        }

                        if (isMade == false)
                        {
                            DefaultFolder folder = new DefaultFolder
                            {
                                ExternalDefaultFolder = "Podcast",
                                InternalDefaultFolder = "Podcast",
                                MediaType = EMediaType.PODCAST
                            };

                            _device.DevFileSystemInfo.DefaultFolders.Add(folder);
                        }
                    }
                    else
                    {
                        break;
                    }

                    // Reached only from the IsSupportPodcast branch: the category branch returns,
                    // and the remaining branch breaks to false.
                    return true;
                case DeviceServiceEnum.PHONEINFO:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_PHONEINFO))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.STORYALBUM:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_STORYALBUM))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.ORGANIZER:
                    if (IsUsePhoneinfo(_device) || IsSupportNetsync(_device))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.SYNCML:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_SYNCML))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.PLAYLIST:
                    if (_device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_CONTENTS_PLAYLIST))
                    {
                        return true;
                    }
                    break;
                case DeviceServiceEnum.BP_BOOKMARK:
                case DeviceServiceEnum.BP_CALENDAR:
                case DeviceServiceEnum.BP_CONTACT:
                case DeviceServiceEnum.BP_GALLERY:
                case DeviceServiceEnum.BP_MESSAGE:
                case DeviceServiceEnum.BP_MEMO:
                case DeviceServiceEnum.BP_MOVIE:
                case DeviceServiceEnum.BP_MUSIC:
                case DeviceServiceEnum.BP_CALLLOG:
                case DeviceServiceEnum.BP_SETTING:
                case DeviceServiceEnum.BP_APPLICATION:
                case DeviceServiceEnum.BP_APPLICATIONDATA:
                    // All backup-restore services depend on a device profile file. A missing file,
                    // or a profile that cannot be loaded from it, makes every BP_ service
                    // unsupported.
                    string path = _device.GetDeviceProfilePath("BackupRestore", true);
                    IDeviceProfile profile = null;
                    if (File.Exists(path))
                    {
                        profile = _device.GetDeviceProfileFromFile(path);
                        if (profile == null)
                        { 
                            return false; 
                        }
                    }
                    else
                    { 
                        return false;  
                    }

                    // Each BP_ service is mapped to one field of that profile, by numeric id or,
                    // for BP_APPLICATIONDATA, by path. The service is supported exactly when that
                    // field is present; a type with no mapping returns false.
                    DataFieldInfo fieldInfo = null;
                    if (deviceServiceType == DeviceServiceEnum.BP_MESSAGE)
                    {
                        fieldInfo = profile.GetFieldInfo(82063);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_CONTACT)
                    {
                        fieldInfo = profile.GetFieldInfo(82064);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_CALENDAR)
                    {
                        fieldInfo = profile.GetFieldInfo(82065);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_MEMO)
                    {
                        fieldInfo = profile.GetFieldInfo(82066);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_BOOKMARK)
                    {
                        fieldInfo = profile.GetFieldInfo(82067);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_GALLERY)
                    {
                        fieldInfo = profile.GetFieldInfo(82068);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_APPLICATION)
                    {
                        fieldInfo = profile.GetFieldInfo(82092);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_MOVIE)
                    {
                        fieldInfo = profile.GetFieldInfo(82096);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_MUSIC)
                    {
                        fieldInfo = profile.GetFieldInfo(82101);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_CALLLOG)
                    {
                        fieldInfo = profile.GetFieldInfo(82105);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_SETTING)
                    {
                        fieldInfo = profile.GetFieldInfo(82111);
                    }
                    else if (deviceServiceType == DeviceServiceEnum.BP_APPLICATIONDATA)
                    {
                        fieldInfo = profile.GetFieldInfo("Applications/Application:Bookmark/BnRFolderPath");
                    }
                    else
                    {
                        return false;
                    }

                    if (fieldInfo == null)
                    {
                        return false;
                    }

                    return true;
            }

            // Services with no case, and cases whose checks fail and break, end here with false.
            return false;
        }

        /// <summary>
        /// Confirm the password for locked devices.
        /// </summary>
        public LockInfoRet ConfirmPassword(string password, bool savePassword)
        {
            LockResponseInfo ret = LockResponseInfo.ERROR;

            // The device's lock response is translated value by value into the helper's
            // LockInfoRet; the initial ERROR is replaced by whatever the device returns.
            ret = _device.ConfirmPassword(password, savePassword);

            switch (ret)
            {
                case LockResponseInfo.OK:
                    return LockInfoRet.OK;
                case LockResponseInfo.INVALID_PASSWORD:
                    return LockInfoRet.INVALID_PASSWORD;
                case LockResponseInfo.CANCELED:
                    return LockInfoRet.CANCELED;
                case LockResponseInfo.ERROR:
                // Any response other than OK, INVALID_PASSWORD or CANCELED is reported as ERROR.
                // When OnDeviceUnlocked is set, it is also notified with this helper.
                default:
                    if (OnDeviceUnlocked != null)
                    {
                        OnDeviceUnlocked(this);
                    }
                    return LockInfoRet.ERROR;
            }
        }

        public bool SetPhoneMode(TargetMode mode)
        {
            // Passes the requested mode to the device and returns its result unchanged.
            return _device.SetPhoneMode(mode);
        }

        public void DisConnectFileSize(IDeviceConnectionInfo conInfo)
        {
            // Forwards the connection info to FileService.NotifyDeviceStatus and does nothing
            // else.
            FileService.NotifyDeviceStatus(conInfo);
        }

        public void GetMemorySize(IDeviceConnectionInfo conInfo, ref long freeSize, ref long totalSize)
        {
            // freeSize and totalSize are written only by the file service. When the helper is
            // disconnected, conInfo is not an IDeviceConnection, or FileService is null, the
            // caller gets its own values back unchanged.
            if (IsDisConnected) return;
            IDeviceConnection connection = conInfo as IDeviceConnection;
            if (connection != null)
            {
                if (FileService != null)
                {
                    FileService.GetMemorySize(connection, ref freeSize, ref totalSize);
                }
            }
        }

        /// <summary>
        /// Lists the content type's default folder one level deep through List with
        /// ListingOption.Null, unlike ListAllFiles, and does not refresh the device cache. If the
        /// type has no default folder, nothing is listed and the callback is not invoked.
        /// </summary>
        public void ListFile(IDeviceConnectionInfo conInfo, EContentsType type, ExecCallback callback)
        {
            if (IsDisConnected) return;

            IDeviceConnection connection = conInfo as IDeviceConnection;

            if (FileService != null)
            {
                IFile_ deviceFile = FileService.GetMediaDefaultFolder(connection, type);
                if (deviceFile == null) return;

                // A semicolon after the first character marks several folders in one string, which
                // are handed to MultiListFiles. A path that starts with ';' gives IndexOf 0 and is
                // listed as a single path.
                if (deviceFile.FullName.IndexOf(';') > 0)
                {
                    MultiListFiles(conInfo, deviceFile.FullName, callback);
                    return;
                }

                // FileService fills the job first; then the callback is stored under "callback"
                // for the Listed and JobEnd handlers to find. Both handlers are attached before
                // Begin so they are in place when the job runs.
                IFileJob_ job = new FileJob_();
                SetOperationBatteryLevelChecker(true, conInfo);
                FileService.List(connection, deviceFile.FullName, ListingOption.Null, ref job);
                job.TemporaryDic.Add("callback", callback);
                job.Listed += new EventHandler<FileEventArgs>(ListFile_Listed);
                job.JobEnd += new EventHandler<JobEventArgs>(List_JobEnd);
                job.Begin();
            }
        }

        /// <summary>
        /// Lists a caller-given device path one level deep, with the same job setup as the
        /// content-type overload but no default-folder lookup and no semicolon splitting.
        /// </summary>
        public void ListFile(IDeviceConnectionInfo conInfo, string path, ExecCallback callback)
        {
            if (IsDisConnected) return;

            IDeviceConnection connection = conInfo as IDeviceConnection;

            if (FileService != null)
            {
                IFile_ deviceFile = FileService.GetDeviceFile(connection, path);
                IFileJob_ job = new FileJob_();
                SetOperationBatteryLevelChecker(true, conInfo);
                FileService.List(connection, deviceFile.FullName, ListingOption.Null, ref job);
                job.TemporaryDic.Add("callback", callback);
                job.Listed += new EventHandler<FileEventArgs>(ListFile_Listed);
                job.JobEnd += new EventHandler<JobEventArgs>(List_JobEnd);
                job.Begin();
            }
        }

        /// <summary>
        /// Because of Paragon, It is not an exact name how it is working.
        /// ex) path : dir1;dir2, ListAllFiles(conInfo, "dir1", ...); ListAllFiles(conInfo, "dir2", ...); will be done.
        /// </summary>
        private void MultiListFiles(IDeviceConnectionInfo conInfo, string path, ExecCallback callback)
        {
            if (IsDisConnected) return;
            IDeviceConnection connection = conInfo as IDeviceConnection;

            // Each segment gets its own recursive job and a device-cache refresh. Every job
            // carries the same callback and Listed handler, so the caller's callback receives
            // entries from all segments.
            string[] paths = path.Split(';');

            for (int i = 0; i < paths.Length; i++)
            {
                var deviceFile = FileService.GetDeviceFile(connection, paths[i]);
                IFileJob_ job = new FileJob_();
                SetOperationBatteryLevelChecker(true, conInfo);

                FileService.ListAllFiles(connection, deviceFile.FullName.TrimEnd('\\'), ListingOption.Recursive, ref job);
                RefreshDeviceCache(conInfo);

                job.TemporaryDic.Add("callback", callback);
                job.Listed += new EventHandler<FileEventArgs>(ListFile_Listed);
                // Only the last segment's job subscribes List_JobEnd, so the end handler is
                // attached once for the whole set rather than once per segment.
                if (i == paths.Length - 1)
                {
                    job.JobEnd += new EventHandler<JobEventArgs>(List_JobEnd);
                }
                // A disconnect noticed mid-loop stops before the current job starts; jobs already
                // begun for earlier segments are not stopped here.
                if (IsDisConnected)
                {
                    return;
                }
                job.Begin();
            }
        }

        /// <summary>
        /// Returns true for any content type except APPLICATION when the connection and Device
        /// exist and either the device's DCAProgID contains one of two identifiers, compared
        /// case-insensitively, or the connection is MTP. ListAllFiles then lists the whole drive
        /// instead of the media default folder.
        /// </summary>
        private bool IsMobilePhoneForListAllFiles(IDeviceConnectionInfo conInfo, EContentsType type)
        {
            IDeviceConnection connection = conInfo as IDeviceConnection;

            if (type != EContentsType.APPLICATION)
            {
                if (connection != null && Device != null)
                {
                    if (Device.DCAProgID.ToLowerInvariant().Contains("DeviceDataKoreaFenriliaObex".ToLowerInvariant())
                        || Device.DCAProgID.ToLowerInvariant().Contains("DeviceDataParagonObex".ToLowerInvariant())
                        || connection.ConnectionMode == ConnectionMode.MTP)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void ListAllFiles(IDeviceConnectionInfo conInfo, EContentsType type, ExecCallback callback)
        {
            // Defaults to a recursive listing.
            ListAllFiles(conInfo, type, ListingOption.Recursive, callback);
        }

        /// <summary>
        /// Lists from the content type's default folder using the given option. For connections
        /// picked by IsMobilePhoneForListAllFiles, the starting point is replaced by the
        /// connection's drive.
        /// </summary>
        public void ListAllFiles(IDeviceConnectionInfo conInfo, EContentsType type, ListingOption listingOpt, ExecCallback callback)
        {
            if (IsDisConnected) return;
            IDeviceConnection connection = conInfo as IDeviceConnection;

            if (FileService != null)
            {
                IFile_ deviceFile = FileService.GetMediaDefaultFolder(connection, type);
                if (deviceFile == null) return;

                IFileJob_ job = new FileJob_();
                SetOperationBatteryLevelChecker(true, conInfo);

                if (IsMobilePhoneForListAllFiles(conInfo, type))
                {
                    // This branch runs before the semicolon check, so connections chosen here
                    // never reach MultiListFiles.
                    if (connection.ConnectionMode == ConnectionMode.MSTORAGE)
                    {
                        // In MSTORAGE mode only the first two characters of Drive are kept; for
                        // example "E:\" becomes "E:". Other modes use Drive as it stands.
                        deviceFile.FullName = connection.Drive.Substring(0, 2);
                    }
                    else
                    {
                        deviceFile.FullName = connection.Drive;
                    }
                }
                else if (deviceFile.FullName.IndexOf(';') > 0)
                {
                    MultiListFiles(conInfo, deviceFile.FullName, callback);
                    return;
                }

                // Trailing backslashes are trimmed before listing; for example "E:\Music\" becomes
                // "E:\Music".
                FileService.ListAllFiles(connection, deviceFile.FullName.TrimEnd('\\'), listingOpt, ref job);
                job.TemporaryDic.Add("callback", callback);
                RefreshDeviceCache(conInfo);
                job.Listed += new EventHandler<FileEventArgs>(ListFile_Listed);
                job.JobEnd += new EventHandler<JobEventArgs>(List_JobEnd);

                // The disconnect state is checked again after setup, so a job prepared while the
                // device went away is not begun.
                if (IsDisConnected) return;
                job.Begin();
            }
        }

        public void ListAllFiles(IDeviceConnectionInfo conInfo, string path, ExecCallback callback)
        {
            ListAllFiles(conInfo, path, ListingOption.Recursive, callback);
        }

        /// <summary>
        /// Same job setup as the content-type overload, but starting at a caller-given path, with
        /// no drive substitution or semicolon splitting.
        /// </summary>
        public void ListAllFiles(IDeviceConnectionInfo conInfo, string path, ListingOption listingOpt, ExecCallback callback)
        {
            if (IsDisConnected) return;

            IDeviceConnection connection = conInfo as IDeviceConnection;

            if (FileService != null)
            {
                IFile_ deviceFile = FileService.GetDeviceFile(connection, path);

                IFileJob_ job = new FileJob_();
                SetOperationBatteryLevelChecker(true, conInfo);

                FileService.ListAllFiles(connection, deviceFile.FullName.TrimEnd('\\'), listingOpt, ref job);

                job.TemporaryDic.Add("callback", callback);
                RefreshDeviceCache(conInfo);
                job.Listed += new EventHandler<FileEventArgs>(ListFile_Listed);
                job.JobEnd += new EventHandler<JobEventArgs>(List_JobEnd);

                if (IsDisConnected) return;
                job.Begin();
            }
        }

        /// <summary>
        /// Lists only the files directly under the given path (ListingOption.FileOnly), through
        /// List rather than ListAllFiles, with the same callback storage, cache refresh and
        /// disconnect checks as the other listings.
        /// </summary>
        public void ListFilesForPims(IDeviceConnectionInfo conInfo, string path, ExecCallback callback)
        {
            if (IsDisConnected) return;

            IDeviceConnection connection = conInfo as IDeviceConnection;

            if (FileService != null)
            {
                IFile_ deviceFile = FileService.GetDeviceFile(connection, path);
                IFileJob_ job = new FileJob_();
                SetOperationBatteryLevelChecker(true, conInfo);

                FileService.List(connection, deviceFile.FullName.TrimEnd('\\'), ListingOption.FileOnly, ref job);

                job.TemporaryDic.Add("callback", callback);
                RefreshDeviceCache(conInfo);
                job.Listed += new EventHandler<FileEventArgs>(ListFile_Listed);
                job.JobEnd += new EventHandler<JobEventArgs>(List_JobEnd);

                if (IsDisConnected) return;
                job.Begin();
            }
        }

        /// <summary>
        /// Return hidden volume letter
        /// </summary>
        public string GetHiddenVolumeLetter(IDeviceConnectionInfo conInfo)
        {
            IDeviceConnection conn = conInfo as IDeviceConnection;

            // Asks the file service for the drive name at index 0 of the connection; a conInfo
            // that is not an IDeviceConnection is passed on as null.
            return FileService.GetDriveName(conn, 0);
        }

        /// <summary>
        /// Turns a job's metadata event into one CallbackInfo for the callback stored under
        /// "callback". A job without that key, or whose value is not an ExecCallback, produces no
        /// call.
        /// </summary>
        private void MetaData_Called(object sender, MetaDataEventArgs e)
        {
            IFileJob_ job = sender as IFileJob_;
            if (job.TemporaryDic.ContainsKey("callback"))
            {
                var callback = job.TemporaryDic["callback"] as ExecCallback;

                if (callback != null)
                {
                    // Any job error other than NoError is reported as CallError.Error. The job's
                    // message is carried along, and both numeric fields are set to 0.
                    var error = e.JobInfo.Error == DeviceJobError.NoError ? CallError.NoError : CallError.Error;
                    var status = CallStatus.Metadata;

                    var info = e.Info;
                    if (info != null)
                    {
                        // The metadata is tagged with the job's source connection so the receiver
                        // can tell which connection it came from.
                        info.ConInfo = job.SrcConnection;
                    }

                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, info));
                }
            }
        }
    }
}
