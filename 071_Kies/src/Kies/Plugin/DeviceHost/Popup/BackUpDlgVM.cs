/*
 * Prepares and runs a device backup. It builds the local working and temp folders and the .sbu
 * file name, reads the device's "Contents" profile to learn which content kinds the device
 * supports and where their files live, and sorts the device's connection volumes into internal,
 * external and hidden. StartBackup works out the checked-item mask, subscribes to the helper's
 * backup events and asks the device to get ready. UploadAll then finds the profile for
 * _currentContent and passes it to UploadContentGeneral, which either starts the per-application
 * backup or calls Upload. Shared fields such as _listBnRProfileInfo, _listTargetFiles,
 * _checkedItem and the connection infos carry state between these steps. DeInitDialog resets that
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.IO;
using Microsoft.Win32;
using Kies.Common.Util;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.Interface.Device;
using Kies.MVVM;
using Kies.UI;
using Kies.UI.Dialogs;
using AppListManager = Kies.Plugin.DeviceHost.Popup.BnRApplicationListManager;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class BackUpDlgVM : ViewModelBase
    {
        /// <summary>
        /// Sets _workingPath, _tempPath and _sbuFilePath, and creates both folders on disk. When
        /// bSelectDrive is true, the chosen drive's fixed backup folder replaces any default taken
        /// from the host environment.
        /// </summary>
        private void SetAllBackupPath(bool bSelectDrive)
        {
            if (strDefaultFolder == "")
                strDefaultFolder = ((IPlugin)_devicehost).PluginHost.EnvironVar.DefaultBackupFolder;

            if(bSelectDrive)
                strDefaultFolder = SelctedDrivestr + @"Quavilor Kies\Backup";

            // The working folder is the default folder plus the device model name, ending in a
            // backslash. For example, default "D:\Backup" and model "X1" give "D:\Backup\X1\".
            _workingPath = strDefaultFolder + @"\" + _deviceHelper.Device.ModelName + @"\";
            BackupFilePath = _workingPath;
            // Import/export uses the host's own folder as temp space. Every other caller uses a
            // fixed folder under the all-users profile.
            if (Caller == (int)BackUpAndRestoreCaller.ImportExport)
                _tempPath = _devicehost.ImportExportFolderPath;
            else
                _tempPath = Environment.ExpandEnvironmentVariables("%allusersprofile%") + @"\Quavilor\kies\bnr";

            // This removes a plain file named after the model inside the working folder, if one is
            // there.
            if (File.Exists(_workingPath + _deviceHelper.Device.ModelName))
                File.Delete(_workingPath + _deviceHelper.Device.ModelName);

            // A file sitting at the temp path must go first, because Directory.CreateDirectory
            // throws IOException when a file already has that name.
            if (File.Exists(_tempPath))
                File.Delete(_tempPath);

            if (!Directory.Exists(_workingPath))
                Directory.CreateDirectory(_workingPath);
            if (!Directory.Exists(_tempPath))
                Directory.CreateDirectory(_tempPath);

            // Without a tray request the file name is a local timestamp: four-digit year, then
            // two-digit month, day, hour (0-23), minute and second, with a "T" before the time and
            // ".sbu" at the end.
            if (curBATreq == null)
            {
                DateTime now = DateTime.Now;
                _sbuFilePath = _workingPath + String.Format(@"{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}{5:D2}.sbu", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                return;
            }

            // Tray requests use fixed names, and any earlier file with that name is deleted so the
            // new backup replaces it. Other tray actions leave _sbuFilePath as it was.
            if (curBATreq.Action == KiesTrayBATReq.InstallAppsType.BACKUP_PARTIAL)
            {
                _sbuFilePath = _workingPath + String.Format(@"BAT_Partial.sbu");

                if (File.Exists(_sbuFilePath))
                    File.Delete(_sbuFilePath);
            }
            else if (curBATreq.Action == KiesTrayBATReq.InstallAppsType.BACKUP_ALL)
            {
                _sbuFilePath = _workingPath + String.Format(@"BAT_All.sbu");

                if (File.Exists(_sbuFilePath))
                    File.Delete(_sbuFilePath);
            }
        }


        /// <summary>
        /// Builds a drive bit mask from whether two profile fields exist. Each field found adds its
        /// flag: both give DEVICE_RAM | DEVICE_ROM, and neither gives 0.
        /// </summary>
        private void GetAppCategoryList()
        {
            int checkValue = 0;
            DataFieldInfo filedIfno = null;

            filedIfno = _deviceProfile.GetFieldInfo(0x14077);
            if (filedIfno != null)
                checkValue |= (int)AppListManager.APP_DRIVE_INFO.DEVICE_RAM;

            filedIfno = _deviceProfile.GetFieldInfo(0x1407E);
            if (filedIfno != null)
                checkValue |= (int)AppListManager.APP_DRIVE_INFO.DEVICE_ROM;

            _appListManager.ApplicationDriveList = checkValue;
        }

        /// <summary>
        /// Returns the dialog to an idle state. Setting bCancelOperation makes UploadContentGeneral
        /// return at once. Every list is cleared and set to null, so code that runs later must
        /// create it again before use.
        /// </summary>
        private void DeInitDialog()
        {
            _mtpFileCount = 0;
            _fileCount = 0;
            _totalTransferFileCount = 0;
            _tempCount = 0;
            bCancelOperation = true;

            if (BackupItemProperty != null)
            {
                BackupItemProperty.Dispose();
                BackupItemProperty = null;
            }
            if (_deviceConnectionListHidden != null)
            {
                _deviceConnectionListHidden.Clear();
                _deviceConnectionListHidden = null;
            }

            if (_listContentType != null)
            {
                _listContentType.Clear();
                _listContentType = null;
            }
            if (_SBUTempFileItemList != null)
            {
                _SBUTempFileItemList.Clear();
                _SBUTempFileItemList = null;
            }

            if (_listBnRProfileInfo != null)
            {
                _listBnRProfileInfo.Clear();
                _listBnRProfileInfo = null;
            }
            if (_listMusicFileInfo != null)
            {
                _listMusicFileInfo.Clear();
                _listMusicFileInfo = null;
            }
            if (_listContentType != null)
            {
                _listContentType.Clear();
                _listContentType = null;
            }

            if (_playListManager != null)
            {
                _playListManager = null;
            }
        }
        /// <summary>
        /// Returns false when there is no device, no PC-link connection, or no parent device info.
        /// Otherwise it walks the parent's connection list and stores each volume by kind, then
        /// returns true.
        /// </summary>
        private bool GetConnectionList()
        {
            IDeviceInfo deviceInfoList;

            if (_deviceHelper.Device == null)
                return false;

            _deviceConnectionInfoModem = _deviceHelper.Device.GetPCLinkConnection();

            if (_deviceConnectionInfoModem == null || _deviceConnectionInfoModem.Parent == null)
                return false;

            //device연결안된 상태에서 connection List 가져올 수 없음
            deviceInfoList = _deviceConnectionInfoModem.Parent;
            foreach (IDeviceConnectionInfo deviceInfo in deviceInfoList.DeviceConnectionList)
            {
                if (deviceInfo == null)
                    continue;
                // Only a browsable phone volume counts as internal storage. When several volumes
                // of one kind appear, the last one wins.
                if (deviceInfo.VolumeInfo == VolumeInfo.Phone && deviceInfo.CanBeBrowsed)
                {
                    if (_deviceConnectionInfoInternal != deviceInfo)
                        _deviceConnectionInfoInternal = deviceInfo;
                }
                else if (deviceInfo.VolumeInfo == VolumeInfo.Memory)
                {
                    if (_deviceConnectionInfoExternal != deviceInfo)
                        _deviceConnectionInfoExternal = deviceInfo;
                }
                else if (deviceInfo.VolumeInfo == VolumeInfo.Hidden1
                      || deviceInfo.VolumeInfo == VolumeInfo.Hidden3
                      || deviceInfo.VolumeInfo == VolumeInfo.Hidden4
                      || deviceInfo.VolumeInfo == VolumeInfo.Hidden2)
                {
                    // Hidden volumes are appended, not replaced, so _deviceConnectionListHidden
                    // must already exist, and each call adds the volumes again. Hidden1 is also
                    // kept on its own as _deviceConnectionOSP.
                    _deviceConnectionListHidden.Add(deviceInfo);
                    if (deviceInfo.VolumeInfo == VolumeInfo.Hidden1)
                        _deviceConnectionOSP = deviceInfo;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the profile entry for one content kind and writes its type and version to the
        /// registry. The out value is the parsed version, or 0 when the version text does not
        /// parse. It returns null when the kind has no category or the device does not list it.
        /// </summary>
        private BnRProfileInfo GetBnRProfileInfo(BnRIndex index, out double version)
        {
            version = 1.0;
            PROFILECATEGORY_BACKUPRESTORE category;
            IProfileItem deviceProfileItem;
            string strVersion = "";

            try
            {
                // The category is found by name, case-insensitively. For example, BnRIndex.Photo
                // looks up a member named "ContentPhoto". If no member has that name, Parse
                // throws, and the exception is logged and null is returned.
                category = (PROFILECATEGORY_BACKUPRESTORE)Enum.Parse(typeof(PROFILECATEGORY_BACKUPRESTORE), "Content" + index.ToString(), true);
            }
            catch (Exception e)
            {
                Log("GetProfile EnumParse Exception :: " + e.Message);
                return null;
            }

            if (!Enum.IsDefined(typeof(PROFILECATEGORY_BACKUPRESTORE), category))
                return null;

            DataFieldInfo info = _deviceProfile.GetFieldInfo((int)category);
            BnRProfileInfo backupProfileInfo = new BnRProfileInfo();
            // A missing field normally means the device does not support this kind. The one
            // exception is the application category on a device where IsFusBackupforJ is set: it
            // gets a built entry with version and supportversion "2.0".
            if (info == null)
            {
                if (category == PROFILECATEGORY_BACKUPRESTORE.ContentApplication1_0 && _devicehost.IsFusBackupforJ)
                {
                    backupProfileInfo.contentValue = BackupRestoreItem.Application1_0;
                    backupProfileInfo.Contents = "Application";
                    backupProfileInfo.type = "Device";
                    backupProfileInfo.version = "2.0";
                    backupProfileInfo.supportversion = "2.0";

                    backupProfileInfo = GetApplicationDetailProfileInfo(backupProfileInfo);
                    double.TryParse(backupProfileInfo.version, out version);

                    // Registry value names are the index name plus "TypeProperty" or "Version",
                    // under _regRoot.
                    RegistryManager.SetValue<string>(_regRoot, string.Format("{0}TypeProperty", index.ToString()), backupProfileInfo.type, RegistryValueKind.String);
                    RegistryManager.SetValue<string>(_regRoot, string.Format("{0}Version", index.ToString()), MergeVersionString(backupProfileInfo.version, backupProfileInfo.supportversion), RegistryValueKind.String);

                    return backupProfileInfo;
                }

                return null;
            }

            backupProfileInfo.Contents = info.name;
            // The type from the field info is a first value only. The "Type" attribute read below
            // replaces it, and if that read throws, the type becomes "device".
            backupProfileInfo.type = info.dataType;

            strVersion = _deviceProfile.GetAttributeValue((int)category, "version");
            backupProfileInfo.version = strVersion;

            try
            {
                backupProfileInfo.supportversion = _deviceProfile.GetAttributeValue((int)category, "supportVersion");
            }
            catch (Exception)
            {
                backupProfileInfo.supportversion = "";
            }

            try
            {
                backupProfileInfo.type = _deviceProfile.GetAttributeValue((int)category, "Type");
            }
            catch (Exception)
            {
                backupProfileInfo.type = "device";
            }

            // The registry is written only when all three attribute reads gave non-null strings.
            if (backupProfileInfo.type != null && backupProfileInfo.version != null && backupProfileInfo.supportversion != null)
            {
                RegistryManager.SetValue<string>(_regRoot, string.Format("{0}TypeProperty", index.ToString()), backupProfileInfo.type, RegistryValueKind.String);
                RegistryManager.SetValue<string>(_regRoot, string.Format("{0}Version", index.ToString()), MergeVersionString(backupProfileInfo.version, backupProfileInfo.supportversion), RegistryValueKind.String);
            }

            // double.TryParse sets version to 0 when strVersion is null or not a number. For
            // example, "2.1" gives 2.1, and a missing attribute gives 0.
            double.TryParse(strVersion, out version);

            BackupRestoreItem biContentItem = GetBnRContentsByBnRIndex(index);
            backupProfileInfo.contentValue = biContentItem;
            // Bookmark, Calendar, Memo and Task carry only attributes, so their child items are
            // not read. Application gets its target paths from the application categories. Every
            // other kind folds each named child into the entry in sibling order.
            if (IsAttributesOnlyProfile(index) == false) //If condition check for attribute Only profiles. 
            {
                deviceProfileItem = _deviceProfile.GetProfileItem((int)category);
                if (deviceProfileItem != null && deviceProfileItem.ChildItemCount > 0)
                {
                    if (index == BnRIndex.Application)
                        backupProfileInfo = GetApplicationDetailProfileInfo(backupProfileInfo);
                    else
                    {
                        for (IProfileItem child = deviceProfileItem.FirstChild; child != null; child = child.NextSibling)
                        {
                            if (child.name != null && child.name != "")
                                backupProfileInfo = GetProfileValueInProfile(child.name, backupProfileInfo, child);
                        }
                    }
                }
            }
            return backupProfileInfo;
        }

        /// <summary>
        /// True for the four kinds whose profile holds attributes and no child items that describe
        /// files.
        /// </summary>
        private bool IsAttributesOnlyProfile(BnRIndex index)
        {
            if (index == BnRIndex.Bookmark || index == BnRIndex.Calendar
                || index == BnRIndex.Memo || index == BnRIndex.Task)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reads one child property into the profile. It returns the profile unchanged when the
        /// child has neither a value nor text. Names are compared without regard to case.
        /// </summary>
        internal static BnRProfileInfo GetProfileValueInProfile(string propertyName, BnRProfileInfo profileInfo, IProfileItem child)
        {
            string value = child.GetItemValue();
            if (value == null || value == "")
            {
                value = child.GetText();
                if (value == null || value == "")
                    return profileInfo;
            }

            // Target paths come in two forms. With a ';' they are a list added to TargetPaths,
            // skipping empty pieces, so "A;B;" adds A and B. TargetPaths must already exist.
            if (propertyName.ToLowerInvariant().CompareTo("targetfilepath") == 0
                || propertyName.ToLowerInvariant().CompareTo("bnrfolderpath") == 0
                )
            {
                if (value.Contains(";"))
                {
                    string[] path = value.Split(';');
                    foreach (string item in path)
                    {
                        if (item != null && item != "")
                        {
                            profileInfo.TargetPaths.Add(item);
                        }
                    }
                }
                else
                {
                    // A single path is turned into a folder and a file name after forward slashes
                    // become backslashes. For example, "Internal/data/x.db" gives folder
                    // "Internal\data" and file "x.db".
                    value = value.Replace('/', '\\');
                    profileInfo.FolderName = Path.GetDirectoryName(value);
                    profileInfo.FileName = Path.GetFileName(value);
                }
            }
            else if (propertyName.ToLowerInvariant().CompareTo("fileextension") == 0 ||
                     propertyName.ToLowerInvariant().CompareTo("extension") == 0)
            {
                // Split is called without removing empties, so "jpg;png;" yields three entries,
                // the last one empty. An extension list or an excluded folder also marks the
                // entry's type as "Media". Child names not handled here are ignored.
                profileInfo.FileExt = value.Split(';');
                profileInfo.type = "Media";
            }
            else if (propertyName.ToLowerInvariant().CompareTo("exceptfolderpath") == 0)
            {
                profileInfo.ExcludePath = value;
                profileInfo.type = "Media";
            }
            else if (propertyName.ToLowerInvariant().CompareTo("detail") == 0)
                profileInfo.detail = value;

            return profileInfo;
        }

        /// <summary>
        /// Appends every target path of one application category to tempList, creating either list
        /// when it is null; the ref parameters let the caller see new lists. Paths on internal
        /// storage that name a file are also collected in _listTargetFiles slot 4.
        /// </summary>
        private void GetMultipleTargetPathsInProfile(PROFILECATEGORY_BACKUPRESTORE profileCategory, ref List<string> applicationList, ref List<string> tempList)
        {
            string extStr = "";
            IProfileItem category, child;

            if (applicationList == null)
                applicationList = new List<string>();

            if (tempList == null)
                tempList = new List<string>();

            category = _deviceProfile.GetProfileItem((int)profileCategory);
            // With no category on an IsFusBackupforJ device, a single wildcard restore path stands
            // in for the profile's paths.
            if (category == null && profileCategory == PROFILECATEGORY_BACKUPRESTORE.ContentApplication1_0 && _devicehost.IsFusBackupforJ)
            {
                tempList.Add("Internal:\\restore\\*");
                return;
            }
            for (child = category.FirstChild; child != null; child = child.NextSibling)
            {
                string value;
                // Names are matched with Contains, so a child such as "targetfilepath2" also
                // counts. GetProfileValueInProfile, by contrast, needs an exact name. The value is
                // added even when it is null or empty.
                if (child.name.ToLowerInvariant().Contains("targetfilepath") ||
                    child.name.ToLowerInvariant().Contains("bnrfolderpath"))
                {
                    value = child.GetItemValue();
                    if (value == null || value == "")
                        value = child.GetText();
                    tempList.Add(value);

                    extStr = "";
                    if (value != null && value != "" && value.ToLowerInvariant().Contains("internal"))
                    {
                        try
                        {
                            // On invalid path characters Path.GetExtension throws
                            // ArgumentException, which leaves extStr empty so the path is skipped.
                            // A wildcard path such as "Internal:\restore\*" has no extension and
                            // is skipped as well.
                            extStr = Path.GetExtension(value);
                        }
                        catch (ArgumentException)
                        {
                        }

                        if (extStr != "")
                        {
                            bool bContain = false;
                            // A case-insensitive substring test keeps slot 4 free of repeats. A
                            // path is not added when any stored entry already contains it.
                            if (_listTargetFiles[4] != null)
                            {
                                foreach (string str in _listTargetFiles[4])
                                {
                                    if (str != null && str.ToLowerInvariant().Contains(value.ToLowerInvariant()))
                                    {
                                        bContain = true;
                                        break;
                                    }
                                }
                                if (!bContain)
                                {
                                    _listTargetFiles[4].Add(value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These four kinds report progress through a window message. The result decides whether
        /// RegisterPIMSProgressCallBack runs.
        /// </summary>
        private bool IsNeedRegisterWndProcFunction(BnRIndex index)
        {
            switch (index)
            {
                case BnRIndex.Phonebook:
                case BnRIndex.Memo:
                case BnRIndex.Calendar:
                case BnRIndex.Task:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Replaces TargetPaths with the combined paths of the application sources enabled in the
        /// app list manager's check value, in order: internal, phone data, then SD data. The two
        /// data sources are read only when their category exists in the profile. If no source bit
        /// is set, TargetPaths becomes an empty list.
        /// </summary>
        private BnRProfileInfo GetApplicationDetailProfileInfo(BnRProfileInfo profileInfo)
        {
            List<string> TempList = new List<string>();

            uint checkValue = (uint)_appListManager.GetApplicationCheckvalue();
            if ((checkValue & (uint)AppListManager.APP_INFO.ANDROID_INTERNAL) == (uint)AppListManager.APP_INFO.ANDROID_INTERNAL)
            {
                GetMultipleTargetPathsInProfile(PROFILECATEGORY_BACKUPRESTORE.ContentApplication1_0, ref _listApplicationFiles, ref TempList);
            }
            if ((checkValue & (uint)AppListManager.APP_INFO.ANDROID_PHONE) == (uint)AppListManager.APP_INFO.ANDROID_PHONE
                && IsExistInDeviceProfile(PROFILECATEGORY_BACKUPRESTORE.ContentApplication1_0_APP_DATA_ON_DEVICE))
            {
                GetMultipleTargetPathsInProfile(PROFILECATEGORY_BACKUPRESTORE.ContentApplication1_0_APP_DATA_ON_DEVICE, ref _listApplicationFiles, ref TempList);
            }
            if ((checkValue & (uint)AppListManager.APP_INFO.ANDROID_SD) == (uint)AppListManager.APP_INFO.ANDROID_SD
                && IsExistInDeviceProfile(PROFILECATEGORY_BACKUPRESTORE.ContentApplication1_0_APP_DATA_ON_SD))
            {
                GetMultipleTargetPathsInProfile(PROFILECATEGORY_BACKUPRESTORE.ContentApplication1_0_APP_DATA_ON_SD, ref _listApplicationFiles, ref TempList);
            }
            profileInfo.TargetPaths = TempList;

            return profileInfo;
        }
        /// <summary>
        /// Appends the application entry to _listBnRProfileInfo. Needs _deviceProfile and the list,
        /// both set by GetBackupRestoreProfileInfo.
        /// </summary>
        private void GetBackupRestoreProfileAppInfo()
        {
            BnRProfileInfo backupProfileInfo;
            double version = 1.0;

            backupProfileInfo = GetBnRProfileInfo(BnRIndex.Application, out version);
            if (backupProfileInfo != null)
                _listBnRProfileInfo.Add(backupProfileInfo);
        }
        /// <summary>
        /// Loads the "Contents" profile and rebuilds _listBnRProfileInfo with one entry for each
        /// supported BnRIndex. It also records format and support flags, reads three calendar
        /// capabilities, registers the progress hook if needed, and fills _settingsList.
        /// </summary>
        private void GetBackupRestoreProfileInfo()
        {
            BnRProfileInfo backupProfileInfo;
            bool bNeedRegisterMessageHandler = false;
            double version = 1.0;
            IDeviceProfile profile;

            // Callers other than 0 and ImportExport start from an empty mask. The loop below then
            // checks every supported kind.
            if (Caller > 0 && Caller != (int)BackUpAndRestoreCaller.ImportExport)
                _checkedItem = 0;

            _deviceProfile = _deviceHelper.Device.GetDeviceProfile("Contents");

            if (_listBnRProfileInfo != null)
                _listBnRProfileInfo = null;
            _listBnRProfileInfo = new List<BnRProfileInfo>();

            try
            {
                // The bnr version defaults to "1.0", and the platform to "", when the attribute is
                // null or reading it throws.
                _bnrversion = _deviceProfile.GetAttributeValue(0x14000, "version");
                if (_bnrversion == null)
                    _bnrversion = "1.0";
            }
            catch (Exception e)
            {
                Log("GetProfileException. GetBnrVersion Msg : " + e.Message);
                _bnrversion = "1.0";
            }

            try
            {
                _devicePlatform = _deviceProfile.GetAttributeValue(0x14000, "platform");
                if (_devicePlatform == null)
                    _devicePlatform = "";
            }
            catch (Exception e)
            {
                Log("GetProfileException. GetDevicePlatform Msg : " + e.Message);
                _devicePlatform = "";
            }

            foreach (BnRIndex index in Enum.GetValues(typeof(BnRIndex)))
            {
                version = 1.0;
                backupProfileInfo = GetBnRProfileInfo(index, out version);
                if (backupProfileInfo != null)
                {
                    // Supported photo, video and music formats are read only for kinds the device
                    // lists. The SMemo2 and EBook flags are only ever set to true here, never
                    // cleared.
                    if (index == BnRIndex.Photo)
                        _supportPhotoType = _deviceProfile.GetPropertyValue(81978);
                    else if (index == BnRIndex.Video)
                        _supportVideoType = _deviceProfile.GetPropertyValue(81969);
                    else if (index == BnRIndex.Music)
                        _supportMusicType = _deviceProfile.GetPropertyValue(81957);
                    else if (index == BnRIndex.SMemo2)
                        _bSupportSmemo2 = true;
                    else if (index == BnRIndex.EBook)
                        _bSupportEbook = true;
                    _listBnRProfileInfo.Add(backupProfileInfo);
                    // DRM is checked only through the DRM_v2_0 flag, and only when its version is
                    // above 1.0. For example, "2.0" sets the flag, while "1.0", or a version that
                    // does not parse (0), does not.
                    if (index == BnRIndex.DRM && version > 1.0)
                    {
                        _checkedItem |= (uint)BackupRestoreItem.DRM_v2_0;
                    }
                    else if (index != BnRIndex.DRM && Caller > 0 && Caller != (int)BackUpAndRestoreCaller.ImportExport)
                    {
                        _checkedItem |= (uint)GetBnRContentsByBnRIndex(index);
                    }

                    if (IsNeedRegisterWndProcFunction(index))
                        bNeedRegisterMessageHandler = true;
                }
            }

            profile = _deviceHelper.Device.GetDeviceProfile("Calendar");


            try
            {
                // Both calendar properties fall back to the string "FALSE" when the value is null
                // or the read throws.
                _SupportMultiLocalCalendar = profile.GetPropertyValue(589932);
                if (_SupportMultiLocalCalendar == null)
                    _SupportMultiLocalCalendar = "FALSE";
            }
            catch (Exception)
            {
                _SupportMultiLocalCalendar = "FALSE";
            }


            try
            {
                _SupportTodoGroup = profile.GetPropertyValue(589939);
                if (_SupportTodoGroup == null)
                    _SupportTodoGroup = "FALSE";
            }
            catch (Exception)
            {
                _SupportTodoGroup = "FALSE";
            }

            try
            {
                string supporttype;
                supporttype = profile.GetPropertyValue(589934);

                // Both branches set true, so the flag is false only when reading or upper-casing
                // throws. That includes a null property value, since ToUpperInvariant on null
                // throws.
                if (supporttype.ToUpperInvariant() == "TRUE")
                {
                    _bSupportSplanner = true;
                }
                else
                {
                    _bSupportSplanner = true; //기본값 SPlanner로 설정
                }
            }
            catch (Exception)
            {
                _bSupportSplanner = false;
            }

            // The hook is registered once after the loop, even when several PIMS kinds are
            // supported.
            if (bNeedRegisterMessageHandler)
                RegisterPIMSProgressCallBack();


            // For each settings index whose category exists, its "targetfilepath" child value is
            // stored at that index. Indexes that are missing keep their earlier value.
            foreach (SettingsIndex index in Enum.GetValues(typeof(SettingsIndex)))
            {
                PROFILECATEGORY_SETTINGS profileIndex;
                IProfileItem profileItem;

                profileIndex = GetSettingCategoryFromIndex(index);
                if (IsExistInDeviceProfile(profileIndex))
                {
                    profileItem = _deviceProfile.GetProfileItem((int)profileIndex);
                    _settingsList[(int)index] = GetItemValueFromProfile(profileItem, "targetfilepath");
                }
            }
        }

        /// <summary>
        /// Returns the first child, matched by name case-insensitively, that has a non-null value,
        /// with '/' turned into '\'. It returns "" for a null item or when no child matches. If the
        /// last matching child has a null value, the result is null.
        /// </summary>
        private string GetItemValueFromProfile(IProfileItem item, string childname)
        {
            string retValue = "";
            IProfileItem child;

            if (item == null)
                return retValue;

            if (item.ChildItemCount > 0)
            {
                for (child = item.FirstChild; child != null; child = child.NextSibling)
                {
                    if (child.name != null && child.name != "" && child.name.ToLowerInvariant().CompareTo(childname.ToLowerInvariant()) == 0)
                    {
                        retValue = child.GetItemValue();
                        if (retValue != null)
                        {
                            retValue = retValue.Replace('/', '\\');
                            break;
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Hooks WndProc into the main window's message source so progress messages reach this view
        /// model. regmessage holds the id registered for the string, which WndProc can compare
        /// incoming messages against. Application.Current.MainWindow must exist when this runs.
        /// </summary>
        private void RegisterPIMSProgressCallBack()
        {
            regmessage = PimsReceiver.RegisterWindowMessage("Quavilor Kies2 BnR Count");
            var ownerWindow = Application.Current.MainWindow;
            IntPtr wpfHandle = new WindowInteropHelper(ownerWindow).Handle;
            _hWndSource = HwndSource.FromHwnd(wpfHandle);
            _hWndSource.AddHook(new HwndSourceHook(this.WndProc));
            mainWndPtr = wpfHandle;
        }

        private void StartBackup()
        {
            NotifyBackupTransfer = String.Format("{0}", Res.MNU_PrepareToSomething);
            _bBackupRequested = true;
            // Until app listing has finished, only the status text and _bBackupRequested are set,
            // and nothing is sent to the device.
            if (_appListManager.IsListingFinished == true)
            {
                _bookmarkTotalSize = _configurationTotalSize = 0;
                // _checkedItem and _checkedItemForSBU both start from the same mask taken from the
                // current selection.
                _checkedItem = _checkedItemForSBU = GetCheckedItem();

                if (Caller >= (int)BackUpAndRestoreCaller.SyncShell)
                    GetBackupRestoreProfileAppInfo();

                if ((_checkedItem & (int)BackupRestoreItem.Music) == (int)BackupRestoreItem.Music)
                    _listMusicFileInfo = new List<MusicFileListInfo>();

                // Import/export skips the device handshake and feeds the host's event args
                // straight into the listing handler.
                if (Caller == (int)BackUpAndRestoreCaller.ImportExport)
                {
                    object sender = new object();
                    BackupEventToListing(sender, _devicehost.EventArg);
                    return;
                }

                // The handler is attached before BackupReady, so an event raised in response to
                // the call is received.
                _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(BackupEventToListing);
                uint _check = _checkedItem;

                // Only the mask sent to the device changes. FileConfiguration is swapped for
                // _FileConfiguration, and Security is swapped for bit 16. _checkedItem keeps the
                // original bits.
                if (IsContainContentInItem(BackupRestoreItem.FileConfiguration, _checkedItem))
                {
                    _check &= ~unchecked((uint)BackupRestoreItem.FileConfiguration);
                    _check |= (uint)BackupRestoreItem._FileConfiguration;
                }

                if (IsContainContentInItem(BackupRestoreItem.Security, _checkedItem))
                {
                    _check &= ~(uint)BackupRestoreItem.Security;
                    _check |= 16;
                }

                _deviceHelper.BackupReady(_check);
                ChangeContentStateReady();
            }
        }

        /// <summary>
        /// Puts every content kind in the Ready state, whether or not it is checked.
        /// </summary>
        private void ChangeContentStateReady()
        {
            foreach (BnRIndex index in Enum.GetValues(typeof(BnRIndex)))
            {
                ChangeContentState(GetBnRContentsByBnRIndex(index), BackupState.Ready);
            }
        }

        /// <summary>
        /// Lists only the first profile entry whose type contains "custom" and whose folder
        /// contains "system" (case-insensitive). It builds the path from folder and file name on
        /// the modem connection, and counts one more volume in volumeCount.
        /// </summary>
        private void ListingModem()
        {
            string szFolderPath = "";
            foreach (BnRProfileInfo item in _listBnRProfileInfo)
            {
                if (item.type != null && item.FolderName != null)
                {
                    if (item.type.ToLowerInvariant().Contains("custom") && item.FolderName.ToLowerInvariant().Contains("system"))
                    {
                        szFolderPath = item.FolderName + '\\' + item.FileName;
                        Log("ListFile Path = " + szFolderPath);
                        _deviceHelper.ListFile(_deviceConnectionInfoModem, szFolderPath, new ExecCallback(this.ListCallBack));
                        volumeCount++;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Each non-directory entry with a path goes to MakeBlock. The final message does nothing.
        /// Returning true every time keeps the listing going.
        /// </summary>
        private bool ListCallBackModem(CallbackInfo info)
        {
            if (info.Status == CallStatus.FinalMessage)
            {
                if (info.FileInfo.Path != null && info.FileInfo.Path != "")
                {
                }
            }
            else
            {
                if (info.FileInfo.Path != null && info.FileInfo.Path != "" && info.FileInfo.IsDirectory == false)
                {
                    OBRARENLogger.Log("[BackUpDlgVM] MODEM LISTING. FILE_NAME = " + string.Format("{0}.", info.FileInfo.Path.ToString()), LOG_LEVEL.INFO);
                    MakeBlock(info);
                }
            }
            return true;
        }
        /// <summary>
        /// Finds the profile entry for _currentContent and starts its upload after resetting
        /// _tempCount and recomputing the total. The Transfer state is set for the current content
        /// on each pass of the loop.
        /// </summary>
        private void UploadAll()
        {
            SetCurrentBackupContent();
            bool logTransfer = true;
            foreach (BnRProfileInfo profile in _listBnRProfileInfo)
            {
                ChangeContentState(_currentContent, BackupState.Transfer);
                if (_currentContent == profile.contentValue)
                {
                    _tempCount = 0;
                    logTransfer = false;
                    GetTotalCount();
                    OBRARENLogger.Log(string.Format("[BackUpDlgVM] CurrentContent[{0}] == profileContent[{1}] - UploadContentGeneral() function call.", _currentContent.ToString(), profile.contentValue.ToString()), LOG_LEVEL.INFO);
                    UploadContentGeneral(_currentContent);
                    break;
                }
            }

            // With no matching entry, every entry is logged for comparison, the user is warned,
            // and the backup is cancelled, marked as cancelled by the popup.
            if (logTransfer)
            {
                int count = 0;
                foreach (var profile in _listBnRProfileInfo)
                {
                    OBRARENLogger.Log(string.Format("[BackUpDlgVM][{0}] {1} == {2}", count++, _currentContent.ToString(), profile.contentValue.ToString()), LOG_LEVEL.INFO);
                }
                KiesMessageBox.Show(Res.MSG_Warning_Disconnect2, Res.MNU_Backup, MessageBoxButton.OK);
                _isCanceledByPopup = true;
                BackUpCancelCommand_Excute();
            }
        }

        /// <summary>
        /// Recomputes _totalCount as the file count of every checked kind that has a target list,
        /// plus one for each checked kind saved as a single item. For example, 10 checked photo
        /// files plus checked Memo give 11. The helper's totalAppCount only ever grows from this
        /// value.
        /// </summary>
        void GetTotalCount()
        {
            _totalCount = 0;
            BackupRestoreItem biContentItem;
            foreach (TargetFileListIndex index in Enum.GetValues(typeof(TargetFileListIndex)))
            {
                if (index != TargetFileListIndex.NONE)
                {
                    biContentItem = GetBackupRestoreContentFromTargetFileListIndex(index);
                    if (IsContainContentInItem(biContentItem, _checkedItem))
                    {
                        // Each checked kind's list in _listTargetFiles must be non-null, because
                        // Count throws on null.
                        _totalCount += _listTargetFiles[(int)index].Count<string>();
                    }
                }
            }

            if (IsContainContentInItem(BackupRestoreItem.Settings, _checkedItem))
            {
                _totalCount++;
            }

            if (IsContainContentInItem(BackupRestoreItem.System, _checkedItem))
            {
                _totalCount++;
            }

            if (IsContainContentInItem(BackupRestoreItem.Bookmark, _checkedItem))
            {
                _totalCount++;
            }

            if (IsContainContentInItem(BackupRestoreItem.Memo, _checkedItem))
            {
                _totalCount++;
            }

            if (IsContainContentInItem(BackupRestoreItem.SMemo2, _checkedItem))
            {
                _totalCount++;
            }

            if (IsContainContentInItem((BackupRestoreItem)4096, _checkedItem))
            {
                _totalCount++;
            }

            if (IsContainContentInItem(BackupRestoreItem.AccountInfo, _checkedItem))
            {
                _totalCount++;
            }

            if (IsContainContentInItem(BackupRestoreItem.DRM, _checkedItem))
            {
                _totalCount++;
            }

            if (IsContainContentInItem((BackupRestoreItem)33554432, _checkedItem))
            {
                _totalCount++;
            }

            if (IsContainContentInItem(BackupRestoreItem._FileConfiguration, _checkedItem))
            {
                _totalCount++;
            }

            if (_deviceHelper.totalAppCount < _totalCount)
            {
                _deviceHelper.totalAppCount = _totalCount;
            }
        }

        /// <summary>
        /// Sets coninfo to the first hidden volume whose display name appears, case-insensitively,
        /// inside transferPath, or to null if none does. For example, a display name "VolA" matches
        /// the path "...\vola\file".
        /// </summary>
        private void GetHiddenDriveConInfo(string transferPath, ref IDeviceConnectionInfo coninfo)
        {
            coninfo = null;
            string displayName = "";
            foreach (IDeviceConnectionInfo item in _deviceConnectionListHidden)
            {
                if (item != null && _deviceHelper != null)
                {
                    displayName = item.DisplayVolumeName;
                    if (transferPath.ToLowerInvariant().Contains(displayName.ToLowerInvariant()))
                    {
                        coninfo = item;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Creation errors are swallowed, so callers must cope with a folder that is still missing.
        /// </summary>
        private void CreateTargetFolderIfNotExist(string targetPath)
        {
            if (!Directory.Exists(targetPath))
            {
                try
                {
                    Directory.CreateDirectory(targetPath);
                }
                catch (IOException)
                { }
                catch (System.Exception)
                { }
            }
        }

        /// <summary>
        /// Shows percent progress using integer division: 3 of 8 gives 37%. A zero total shows a
        /// bar value of 1 with the text "0%". Negative counts are treated as 0.
        /// </summary>
        private void DisplayNotifyBackupTransfer(int transferredCount, int TotalCount)
        {
            if (transferredCount < 0)
                transferredCount = 0;
            string szname = "";
            BnRIndex index = GetBnRIndexByBackupRestoreContent(_currentContent);
            szname = GetResourceStringByBnRIndex(index);

            if (TotalCount == 0)
            {
                BackupItemProperty.ProgressValue = 1;
                BackupItemProperty.ProgressString = "0%";
            }
            else
            {
                BackupItemProperty.ProgressValue = (transferredCount * 100) / TotalCount;
                BackupItemProperty.ProgressString = ((transferredCount * 100) / TotalCount).ToString() + "%";
            }
            // For applications the percentage still uses the passed counts. The numbers shown in
            // the text come from the app list manager instead.
            if (index == BnRIndex.Application)
            {
                _appListManager.GetTotalAndTransferredCount(out transferredCount, out TotalCount);
            }
            NotifyBackupTransfer = String.Format(Res.MSG_BakcupProgressTitle, szname) + String.Format(" ({0:D} / {1:D})", transferredCount, TotalCount);
        }
        /// <summary>
        /// Starts the transfer of one content kind. Returns at once if cancelled. With no modem
        /// connection, it sends a synthetic failure FinalMessage to BackupTransferProcCallBackAll,
        /// so the flow goes on as if that transfer failed.
        /// </summary>
        private void UploadContentGeneral(BackupRestoreItem content)
        {
            if (_deviceConnectionInfoModem == null)
            {
                OBRARENLogger.Log(string.Format("[BackUpDlgVM] _deviceConnectionInfoModem is NULL ", ""), LOG_LEVEL.INFO);
                CallbackInfo info = new CallbackInfo(CallError.DeviceConnectionFail, CallStatus.FinalMessage, "_listAllFiles is empty", 0, 0, null);
                BackupTransferProcCallBackAll(info);
                return;
            }
            if (bCancelOperation == true)
                return;

            IDeviceConnectionInfo coninfo = _deviceConnectionInfoInternal;
            // The first profile entry with a matching content value is used.
            BnRProfileInfo profileItem = _listBnRProfileInfo.Find(delegate(BnRProfileInfo obj) { return obj.contentValue == content; });
            // (kor) 폰에서 지원하지 않는 항목은 이전트리에서 설정한 체크목록에 포함이 되면 안됨.
            if (profileItem == null)
            {
                OBRARENLogger.Log(string.Format("[BackUpDlgVM] profile is NULL. BackupRestoreItem({0})", content.ToString()), LOG_LEVEL.INFO);
                return;
            }

            // APP For Android is special because it has ID to backup and must be back by one by in second phase
            if (_currentContent == BackupRestoreItem.Application1_0
                && _appListManager != null
                && _appListManager.PlatForm.Contains("bada") == false)
            {
                // On platforms other than bada, applications are backed up one at a time. The
                // counters reset here, and the first selected application is taken.
                _numberOfApp = 0;
                _numberOfAppFail = 0;
                _currentapplication = GetNextApplicationInfo();

                if (_currentapplication == null)
                {
                    OBRARENLogger.Log("[BackUpDlgVM] : Selected Application is empty.");
                    ChangeContentState(_currentContent, BackupState.Excluded);
                    // XOR flips the content's bit, which clears it while the bit is set. A
                    // synthetic fail FinalMessage then lets the flow go on to the next content.
                    _checkedItem ^= (uint)_currentContent;

                    CallbackInfo info = new CallbackInfo(CallError.fail, CallStatus.FinalMessage, "android", 0, 0, null);

                    BackupTransferProcCallBackAll(info);
                    return;
                }

                // The app's temp folder is _tempPath, plus the content name for import/export,
                // plus the app's directory. For example, _tempPath "C:\T" and a trimmed path
                // "\restore\a.apk" give "C:\T\restore".
                string appdir = TrimDriveLetterFromFullPath(_currentapplication.ApplicationFullPath);
                int lastslashpos = appdir.LastIndexOf("\\");
                string fulldir = _tempPath;

                if (Caller == (int)BackUpAndRestoreCaller.ImportExport)
                    fulldir = fulldir + @"\" + content.ToString();

                fulldir += (lastslashpos == -1 ? appdir : appdir.Substring(0, lastslashpos));
                try
                {
                    if (!Directory.Exists(fulldir))
                        Directory.CreateDirectory(fulldir);
                }
                catch (IOException)
                {
                    // If the folder cannot be created, it returns without a callback or state
                    // change.
                    return;
                }
                BackupItemProperty.ProgressValue = 0;
                BackupItemProperty.ProgressString = 0 + "%";
                NotifyBackupTransfer = String.Format(Res.MSG_BakcupProgressTitle, Res.MNU_ItemApplication);

                ChangeContentState(_currentContent, BackupState.Transfer);
                _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent); // (kor) 중복 등록 문제로 인하여 callback에서 callback으로 등록하는 방식으로 변경(이하 동일)
                _applicationStartRetry = 0;
                // The argument is the ID length, a comma, the ID, then a semicolon. For example,
                // ID "com.x" gives "5,com.x;".
                _deviceHelper.BackupApplicationStart(String.Format("{0},{1};", _currentapplication.ApplicationID.Length, _currentapplication.ApplicationID));
                OBRARENLogger.Log(string.Format("[BackUpDlgVM] : BackupApplicationStart(app is {0})", _currentapplication.ApplicationID));
                return;
            }

            // Every other kind goes through Upload with the internal volume as the starting
            // connection.
            Upload(content, coninfo, profileItem);
        }
    }
}
