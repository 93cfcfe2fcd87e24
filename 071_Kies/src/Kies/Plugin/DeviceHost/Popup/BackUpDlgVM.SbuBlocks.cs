/*
 * Decides, for each file reported during a device scan, whether it goes into the SBU backup
 * package and under which backup category, and keeps the per-category bookkeeping for that
 * package. MakeBlock is the hub. It normalises the path and filters br folders. It resolves a
 * FILETYPE from the file itself, from the loaded profile list (_listBnRProfileInfo) or from the
 * settings paths (_settingsList), then maps that type through a media type to a BackupRestoreItem.
 * For accepted files it calls AddSBUFileItem and records the path, size and a registry flag under
 * _regRoot. ReInitRegistry picks a new _sbuFilePath and derives _regRoot from it, and
 * RestartBackup calls it before clearing the per-category lists and counters that MakeBlock fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.MVVM;
using System.Windows.Controls;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using Microsoft.Win32;
using Kies.Locale.Resources;
using Kies.Common.Util;
using System.Diagnostics;
using Kies.Common.MDG;
using System.Management;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class BackUpDlgVM : ViewModelBase
    {
        #region Drive and File type for SBU

        /// <summary>
        /// Resolves a file type from the first profile entry whose path contains the device path,
        /// with the drive letter trimmed and compared case-insensitively. For example, profile path
        /// \data\a.bk matches device path \data\a.bk. An entry with both FolderName and FileName is
        /// matched on FolderName\FileName; otherwise its TargetPaths are tried. The entry's content
        /// value decides the type. If no profile matches, the settings paths decide instead, so
        /// origType only reaches the result through GetFiletypeByContent.
        /// </summary>
        private FILETYPE GetFiletypeFromProfileInfo(string path, FILETYPE origType)
        {
            FILETYPE type = origType;
            string devicePath = TrimDriveLetterFromFullPath(path);

            foreach (BnRProfileInfo info in _listBnRProfileInfo)
            {
                if (info != null)
                {
                    // A null entry is skipped, and an empty FolderName or FileName sends the entry
                    // to its TargetPaths instead.
                    if (info.FolderName != null && info.FolderName != "" && info.FileName != null && info.FileName != "")
                    {
                        string targetPath = info.FolderName + "\\" + info.FileName;
                        if (targetPath.ToLowerInvariant().Contains(devicePath.ToLowerInvariant()))
                        {
                            type = GetFiletypeByContent(info.contentValue, type);
                            // When the content value yields the executable type, the type is read
                            // again from the matched profile path through the app list manager.
                            if (type == FILETYPE.MTP_OBJ_FORMAT_EXECUTABLE)
                            {
                                type = GetFileType(targetPath, _appListManager);
                            }
                            return type;
                        }
                    }
                    else if (info.TargetPaths != null)
                    {
                        foreach (string targetPath in info.TargetPaths)
                        {
                            if (targetPath.ToLowerInvariant().Contains(devicePath.ToLowerInvariant()))
                            {
                                type = GetFiletypeByContent(info.contentValue, type);
                                if (type == FILETYPE.MTP_OBJ_FORMAT_EXECUTABLE)
                                {
                                    type = GetFileType(targetPath, _appListManager);
                                }
                                return type;
                            }
                        }
                    }
                }
            }

            // No profile matched, so the settings paths decide; this gives
            // MTP_OBJ_FORMAT_UNDEFINED when nothing matches there either.
            type = GetFileSettingFileTypeIfExist(devicePath);
            return type;
        }

        /// <summary>
        /// Walks SettingsIndex in enum order and returns the type of the first non-null settings
        /// entry whose text contains the device path, case-insensitively. _settingsList is indexed
        /// by the enum's integer value, so it needs a slot for every value of the enum.
        /// </summary>
        private FILETYPE GetFileSettingFileTypeIfExist(string devicePath)
        {
            FILETYPE type = FILETYPE.MTP_OBJ_FORMAT_UNDEFINED;

            foreach (SettingsIndex index in Enum.GetValues(typeof(SettingsIndex)))
            {
                if (_settingsList[(int)index] != null && _settingsList[(int)index].ToLowerInvariant().Contains(devicePath.ToLowerInvariant()))
                {
                    type = GetFileTypeFromSettingIndex(index);
                    break;
                }
            }
            return type;
        }

        /// <summary>
        /// Reports whether a file lies under a profile location of the given content item. The
        /// containment test runs the other way from GetFiletypeFromProfileInfo: here the file path
        /// must contain the trimmed profile path, so profile folder \books matches file
        /// \books\a.epub. TargetPaths take priority over FolderName. A matching profile that has
        /// neither never yields true.
        /// </summary>
        private bool IsInTargetPath(string path, BackupRestoreItem item)
        {

            string target = TrimDriveLetterFromFullPath(path);



            foreach (BnRProfileInfo info in _listBnRProfileInfo)
            {
                if (info.contentValue == item)
                {
                    if (info.TargetPaths != null)
                    {
                        foreach (string targetPath in info.TargetPaths)
                        {

                            string removeDriveLetterTargetPath = TrimDriveLetterFromFullPath(targetPath);
                            if (target.ToLowerInvariant().Contains(removeDriveLetterTargetPath.ToLowerInvariant()))
                            {
                                return true;
                            }
                        }
                    }
                    else if (info.FolderName != null && info.FolderName != "")
                    {
                        string removeDriveLetterTargetPath = TrimDriveLetterFromFullPath(info.FolderName);
                        if (target.ToLowerInvariant().Contains(removeDriveLetterTargetPath.ToLowerInvariant()))
                        {
                            return true;
                        }
                    }
                }
            }


            return false;
        }
        #endregion

        #region Drive, filetype and Profile

        /// <summary>
        /// Unchecks every content entry and makes visible each one whose type appears in the
        /// profile list. Visibility is never turned off here, so an entry hidden earlier stays
        /// hidden unless the profile list contains it.
        /// </summary>
        private void UnCheckItemAll()
        {
            if (BackupItemProperty != null && BackupItemProperty.BackupContentList != null)
            {

                foreach (BackupContent content in BackupItemProperty.BackupContentList)
                {
                    if (content != null)
                    {
                        content.IsChecked = false;
                        if (IsExistInProfileList(content.BnRContentType))
                        {
                            content.IsVisibleItem = true;
                        }
                    }

                }
            }
        }
        #endregion

        #region Profile and Registry

        private void DeleteRegistry(string fileName)
        {
            // Everything up to and including the first backslash of the root (the hive part) is
            // dropped, so the key is deleted relative to HKEY_CURRENT_USER. For example, a root of
            // HKEY_CURRENT_USER\Software\X gives Software\X\BnR\ followed by the name.
            string rootString = RegistryManager.Root + @"\BnR\";
            string regRoot = rootString.Substring(rootString.IndexOf(@"\") + 1);
            // DeleteSubKey throws when the key does not exist; this and any other failure is only
            // traced, so the caller always continues.
            try
            {
                Registry.CurrentUser.DeleteSubKey(regRoot + fileName);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[Kies2.0][BnR] DeleteRegistry : " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Deletes the key of the previous package, chooses a new package path and rebuilds the
        /// registry key under its name.
        /// </summary>
        private void ReInitRegistry()
        {
            DeleteRegistry(_sbuFilePath);

            if (curBATreq == null)
            {
                // Without a tray request the name is a zero-padded yyyyMMddTHHmmss timestamp; for
                // example, month 5 and second 9 become 05 and 09.
                DateTime dt = DateTime.Now;
                _sbuFilePath = _workingPath + string.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}{5:D2}.sbu", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
            }
            else
            {
                // A partial or full tray request reuses a fixed name, and any existing file of
                // that name is deleted first. Any other tray action leaves _sbuFilePath as it was.
                if (curBATreq.Action == KiesTrayBATReq.InstallAppsType.BACKUP_PARTIAL)
                {
                    _sbuFilePath = _workingPath + string.Format("BAT_Partial.sbu");
                    if (File.Exists(_sbuFilePath))
                    {
                        File.Delete(_sbuFilePath);
                    }
                }
                else if (curBATreq.Action == KiesTrayBATReq.InstallAppsType.BACKUP_ALL)
                {
                    _sbuFilePath = _workingPath + string.Format("BAT_All.sbu");
                    if (File.Exists(_sbuFilePath))
                    {
                        File.Delete(_sbuFilePath);
                    }
                }
            }
            _regBnRRoot = @"\BnR\";
            // Only the text after the last backslash of the package path is kept, so the key
            // becomes \BnR\ followed by the package file name.
            _regRoot = @"\BnR\" + _sbuFilePath.Substring(_sbuFilePath.LastIndexOf(@"\") + 1);
            // Flags are reset before the profile type and version values are written under the new
            // key.
            SetRegistryValueFalseAll();
            ReInitRegistryByProfileInfo();
        }
        
        /// <summary>
        /// For each profile entry that has type, version and supportversion, writes a TypeProperty
        /// value and a Version value, named after the entry's BnRIndex. The Version value merges
        /// version and supportversion through MergeVersionString.
        /// </summary>
        private void ReInitRegistryByProfileInfo()
        {
            foreach (BnRProfileInfo info in _listBnRProfileInfo)
            {
                if (info.type != null && info.version != null && info.supportversion != null)
                {
                    BnRIndex index = GetBnRIndexByBackupRestoreContent(info.contentValue);
                    RegistryManager.SetValue<String>(_regRoot, index.ToString() + "TypeProperty", info.type);
                    RegistryManager.SetValue<String>(_regRoot, index.ToString() + "Version", MergeVersionString(info.version, info.supportversion));
                }
            }
        }

        #endregion
        #region  Partial Backup Restore

        /// <summary>
        /// Acts only when Caller is 3 or more. It prepares a retry: a new package and registry key,
        /// reset dialog and partial-backup state, reloaded profiles, and empty per-category lists
        /// and counters. It then sets _backupRetry, which makes IsNeedSkipTransfer skip files
        /// already copied to the temp folder.
        /// </summary>
        private void RestartBackup()
        {
            if (Caller >= 3)
            {

                // Without the content list nothing is reset, and the user only sees the
                // unexpected-error message.
                if (BackupItemProperty == null || BackupItemProperty.BackupContentList == null)
                {
                    KiesMessageBox.Show(Res.MSG_BackupFailByUnexprectedErrorMessage);
                    return;
                }

                ReInitRegistry();

                CancelEnable = true;
                //partial backup init
                _discardItem = 0;
                DiscardBackupItemsString = "";
                bCancelOperation = false;
                //dialog init
                InitDialog();
                //profile info reset and reload
                GetBackupRestoreProfileInfo();

                // NONE is not a list slot; every other value indexes the five parallel
                // per-category arrays, so each array must be sized for the whole enum.
                foreach (TargetFileListIndex tgfIndex in Enum.GetValues(typeof(TargetFileListIndex)))
                {
                    if (tgfIndex != TargetFileListIndex.NONE)
                    {
                        _listTargetFiles[(int)tgfIndex].Clear();
                        // Clearing this flag lets MakeBlock count the category toward
                        // _mtpFileCount again on the next add.
                        _bCountTarget[(int)tgfIndex] = false;
                        _transferTotalSIze[(int)tgfIndex] = 0;
                        _transferTotalCount[(int)tgfIndex] = 0;
                        _transferHiddenCount[(int)tgfIndex] = 0;
                    }
                }

                IsBackupFailed = false;
                IsPartialTransferred = false;
                _backupRetry = true;
                _currentContent = BackupRestoreItem.BACKUP_PHONE; //init info reload
            }
        }

        #endregion

        #region Make SBU

        /// <summary>
        /// For these types, and for any .bk file, MakeBlock replaces the GetFileType result with
        /// the type found through the profile and settings paths. Every other type keeps its
        /// media-based classification.
        /// </summary>
        private bool IsNeedCheckBKFiles(FILETYPE type)
        {
            switch (type)
            {
                case FILETYPE.MTP_OBJ_FORMAT_XML_DOCUMENT:
                case FILETYPE.MTP_OBJ_FORMAT_DNG:
                case FILETYPE.MTP_OBJ_FORMAT_VCALENDAR1:
                case FILETYPE.MTP_OBJ_FORMAT_VCARD2:
                case FILETYPE.MTP_OBJ_FORMAT_VCARD3:
                case FILETYPE.MTP_OBJ_FORMAT_WINDOWSIMAGEFORMAT:
                case FILETYPE.MTP_OBJ_FORMAT_WINEXEC:
                case FILETYPE.MTP_OBJ_FORMAT_TEXT:
                case FILETYPE.MTP_OBJ_FORMAT_HTML:
                case FILETYPE.MTP_OBJ_FORMAT_UNDEFINED_AUDIO:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Outside a retry this always returns false. On a retry, a file is skipped when a copy
        /// exists at _tempPath followed by the file's path with its drive letter trimmed. An
        /// exception during the check is logged and also counts as a skip.
        /// </summary>
        private bool IsNeedSkipTransfer(string filePath)
        {
            if (_backupRetry)
            {
                string copyFile = _tempPath + TrimDriveLetterFromFullPath(filePath);
                try
                {
                    if (File.Exists(copyFile))
                    {
                        return true;
                    }
                }
                catch (Exception exception)
                {
                    Log("[BnR::MakeBlock] exception : " + exception.Message);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Classifies one scanned file and adds it to the package if its category is wanted.
        /// Returns false for files that are rejected or excluded, and true for files that were
        /// added or simply not wanted. When Caller is 2, a successful add in the content branch
        /// returns true; otherwise the result is true only if the final type is
        /// MTP_OBJ_FORMAT_UNDEFINED.
        /// </summary>
        private bool MakeBlock(CallbackInfo info)
        {
            string filePath = "";
            string ext = "";
            string driveName = "";

            /* double slash replace */
            filePath = info.FileInfo.Path.Replace(@"\\", @"\");
            ext = Path.GetExtension(filePath).ToLowerInvariant();
            ext = ext.TrimStart('.');

            bool bBRFileforBK = false;

            // Inside a \br\ folder, a file is kept only when it is a .bk file whose name appears
            // in some profile's FileName. Non-.bk files there are added to excludePaths; .bk files
            // without a matching profile are rejected without being listed.
            if (filePath.ToLowerInvariant().Contains(@"\br\"))
            {
                string fileName = Path.GetFileName(filePath).ToLowerInvariant();
                if (ext != "bk")
                {
                    excludePaths.Add(filePath);
                    return false;
                }
                else
                {
                    // The match is a substring test, so a profile FileName of x_a.bk also accepts
                    // a file named a.bk.
                    foreach (BnRIndex index in Enum.GetValues(typeof(BnRIndex)))
                    {
                        double curRate = 0;
                        BnRProfileInfo tmp = GetBnRProfileInfo(index, out curRate);
                        if (tmp != null && !String.IsNullOrEmpty(tmp.FileName) &&
                            tmp.FileName.ToLowerInvariant().Contains(fileName))
                        {
                            bBRFileforBK = true;
                            break;
                        }
                    }
                    if (!bBRFileforBK)
                    {
                        return false;
                    }
                }
            }


            FILETYPE tgtFiletype = GetFileType(filePath, _appListManager);
            string strType = "";

            // The file's base name is compared case-insensitively with each BnRIndex name; on a
            // match, the file size is stored in that index's _transferTotalSIze_bk slot.
            if (ext == "bk" || IsNeedCheckBKFiles(tgtFiletype))
            {
                tgtFiletype = GetFiletypeFromProfileInfo(filePath, FILETYPE.MTP_OBJ_FORMAT_UNDEFINED);
                strType = "";
                strType = Path.GetFileNameWithoutExtension(filePath);
                foreach (BnRIndex index in Enum.GetValues(typeof(BnRIndex)))
                {
                    if (strType.ToString().ToUpperInvariant() == index.ToString().ToUpperInvariant())
                        _transferTotalSIze_bk[(int)index] = info.FileInfo.Size;
                }
            }
            else
            {
                // Other files map through their media type to a content item. Multimedia files get
                // the UNDEFINED type here. The four listed items keep their type only when
                // IsInTargetPath places the file under that item's profile location.
                MEDIATYPE mediaType = GetMediaType(tgtFiletype);

                BackupRestoreItem checkType = GetBackupRestoreContentFromMediaType(mediaType);
                if (IsMultimediaFiles(checkType))
                {
                    tgtFiletype = FILETYPE.MTP_OBJ_FORMAT_UNDEFINED;
                }
                else if (checkType == BackupRestoreItem.BACKUP_EBOOK_CONTENTS
                    || checkType == (BackupRestoreItem)262144
                    || checkType == (BackupRestoreItem)unchecked((uint)int.MinValue)
                    || checkType == (BackupRestoreItem)1048576)
                {
                    if (!IsInTargetPath(filePath, checkType))
                    {
                        tgtFiletype = FILETYPE.MTP_OBJ_FORMAT_UNDEFINED;
                    }
                }
            }

            // driveName is the literal internal for the internal connection and the volume display
            // name otherwise; the APK and data branch below tests this text.
            if (info.FileInfo.ConInfo == _deviceConnectionInfoInternal)
            {
                driveName = "internal";
            }
            else
            {
                driveName = info.FileInfo.ConInfo.DisplayVolumeName;
            }

            // For application-type files, hidden volumes and the external card,
            // GetDriveAndFileTypeForApplicationCategory may overwrite tgtFiletype through ref;
            // driveName is not passed to it.
            if (tgtFiletype == FILETYPE.MTP_OBJ_FORMAT_UNDEFINED_FIRMWARE
                || tgtFiletype == FILETYPE.MTP_OBJ_FORMAT_EXECUTABLE
                || tgtFiletype == FILETYPE.MTP_OBJ_FORMAT_NONE_EXECUTABLE
                || IsInHiddenVolume(info.FileInfo.ConInfo)
                || info.FileInfo.ConInfo == _deviceConnectionInfoExternal)
            {
                GetDriveAndFileTypeForApplicationCategory(filePath, info.FileInfo.ConInfo, ref tgtFiletype);
            }

            MEDIATYPE mtype = GetMediaType(tgtFiletype);

            Log(string.Format("AddfilePath = {0}, FILETYPE = {1} ", filePath, tgtFiletype.ToString()));

            // A file without an extension is rejected unless its content is BACKUP_APK or one of
            // the two other listed items.
            if (string.IsNullOrEmpty(ext) &&
                !(GetBackupRestoreContentFromMediaType(mtype) == BackupRestoreItem.BACKUP_APK ||
                  GetBackupRestoreContentFromMediaType(mtype) == (BackupRestoreItem)2097152 ||
                  GetBackupRestoreContentFromMediaType(mtype) == (BackupRestoreItem)8388608))
            {
                Log(string.Format("There is not file extension, FILE_NAME = {0} ", filePath));
                return false;
            }

            // A type the device does not support is kept only while content entry 13 is checked,
            // and then as MEDIA_TYPE_UNDEFINED. This needs BackupContentList to hold at least 14
            // entries.
            if (!IsSupportTypeInDevice(mtype, ext))
            {
                if (BackupItemProperty.BackupContentList[13].IsChecked)
                {
                    mtype = MEDIATYPE.MEDIA_TYPE_UNDEFINED;
                }
                else
                {
                    Log(string.Format("Not support type, FILETYPE = {0} ", tgtFiletype.ToString()));
                    return false;
                }
            }

            BackupRestoreItem content = GetBackupRestoreContentFromMediaType(mtype);

            // Content NONE goes on to the settings and playlist checks below.
            if (content != BackupRestoreItem.BACKUP_NONE)
            {
                // Categories not checked for this package fall through to the Caller test at the
                // end.
                if (IsContainContentInItem(content, _checkedItemForSBU))
                {
                    if (IsMultimediaFiles(content))
                    {
                        if (IsExcludePath(filePath, content))
                        {
                            return false;
                        }
                    }
                    else if (content == BackupRestoreItem.BACKUP_APK)
                    {
                        if (_appListManager.IsExceptFolder(filePath))
                            return false;
                    }
                    
                    // A full WPD connection mode on the internal device marks USB-host mode. This
                    // forces the internal prefix for APK and data files and rewrites filePath
                    // through MakeUMSFilepath.
                    bool bIsUSBHost = false;
                    if (_deviceConnectionInfoInternal != null &&
                        _deviceConnectionInfoInternal.ConnectionMode == ConnectionMode.WPD_CONNECTION_MODE_FULL)
                    {
                        bIsUSBHost = true;
                    }
                    // tgtPath is the key stored in the category list. APK and data items gain a
                    // drive prefix, so volume Card and \app\x.apk give Card:\app\x.apk. The
                    // filePath passed to AddSBUFileItem carries no prefix.
                    string tgtPath = filePath;

                    if (content == BackupRestoreItem.BACKUP_MUSIC_CONTENTS)
                    {
                        if (_listMusicFileInfo == null)
                        {
                            _listMusicFileInfo = new List<MusicFileListInfo>();
                        }
                    }
                    else if (content == BackupRestoreItem.BACKUP_APK ||
                                content == BackupRestoreItem.BACKUP_DATA_DATA)
                    {
                        if (!driveName.ToLowerInvariant().Contains("internal") && !bIsUSBHost)
                        {
                            tgtPath = driveName + ":" + filePath;
                        }
                        else
                        {
                            driveName = "internal";
                            tgtPath = driveName + ":" + filePath;
                        }
                        // For an APK with an empty volume name, the app list manager supplies the
                        // drive name passed to AddSBUFileItem; tgtPath has already been built by
                        // then.
                        if (content == BackupRestoreItem.BACKUP_APK && 
                            driveName == "")
                        {
                            driveName = _appListManager.GetApplicationDrvName(filePath);
                        }
                    }

                    if (bIsUSBHost)
                    {
                        filePath = MakeUMSFilepath(filePath);
                    }

                    // Bookkeeping runs only when AddSBUFileItem accepts the file. The path enters
                    // the category list once (compared case-insensitively), but its size is added
                    // on every call. The first file of a category increments _mtpFileCount.
                    if (AddSBUFileItem(tgtFiletype, driveName, filePath, info.FileInfo.Size))
                    {
                        TargetFileListIndex index = GetTargetFileListIndexFromBackupRestoreContent(content);
                        if (index == TargetFileListIndex.NONE)
                        {
                            return false;
                        }
                        int newIdx = (int)index;
                        /* 파일 타입에 따른 리스트 인덱싱 */
                        if (!IsDuplicatedTarget(tgtPath, newIdx))
                        {
                            _listTargetFiles[newIdx].Add(tgtPath);
                        }
                        _transferTotalSIze[newIdx] += info.FileInfo.Size;

                        if (!_bCountTarget[newIdx])
                        {
                            _mtpFileCount++;
                            _bCountTarget[newIdx] = true;
                        }

                        // With Caller 2 the music list entry and the registry flag are not
                        // written.
                        if (Caller == 2)
                        {
                            return true;
                        }

                        if (content == BackupRestoreItem.BACKUP_MUSIC_CONTENTS)
                        {
                            MusicFileListInfo mInfo = new MusicFileListInfo();
                            mInfo._FilePath = tgtPath;
                            mInfo._PUOID = info.FileInfo.PUOID;
                            _listMusicFileInfo.Add(mInfo);
                        }

                        BnRIndex bnrIndex = GetBnRIndexByBackupRestoreContent(content);
                        string regKey = bnrIndex.ToString();

                        // The flag is named after the content's BnRIndex and set to TRUE under the
                        // current package key.
                        RegistryManager.SetValue<String>(_regRoot, regKey, "TRUE");

                        return true;
                    }
                }
            }
            else if (IsSettingsFiles(filePath))
            {
                FILETYPE cFType;
                SettingsIndex cIndex;
                BackupRestoreItem cItem;

                GetSettingIndexNFiletypeFromOrigFiletype(tgtFiletype, out cFType, out cIndex, out cItem);

                if (AddSBUFileItem(cFType, driveName, filePath, info.FileInfo.Size))
                {
                    TargetFileListIndex index = GetTargetFileListIndexFromBackupRestoreContent(cItem);
                    if (index == TargetFileListIndex.NONE)
                    {
                        return false;
                    }
                    int newIdx = (int)index;
                    _listTargetFiles[newIdx].Add(filePath);
                    _transferTotalSIze[newIdx] += info.FileInfo.Size;

                    BnRIndex bnrIndex = GetBnRIndexByBackupRestoreContent(cItem);
                    string regKey = bnrIndex.ToString();

                    RegistryManager.SetValue<String>(_regRoot, regKey, "TRUE");
                }
            }
            else if (mtype == MEDIATYPE.MEDIA_TYPE_MUSIC && IsContainContentInItem(BackupRestoreItem.BACKUP_MUSIC_CONTENTS, _checkedItemForSBU))
            {
                string tgtPath = "internal";

                if (info.FileInfo.ConInfo == _deviceConnectionInfoInternal)
                {
                    tgtPath = "internal" + "::";
                }
                else if (info.FileInfo.ConInfo == _deviceConnectionInfoExternal)
                {
                    tgtPath = "external" + "::";
                }
                else if (info.FileInfo.ConInfo == _deviceConnectionInfoModem)
                {
                    tgtPath = "system" + "::";
                }
                _listPlaylistFiles.Add(tgtPath + filePath);
                RegistryManager.SetValue<String>(_regRoot, "Music", "TRUE");
            }

            if (Caller == 2)
            {
                if (tgtFiletype != FILETYPE.MTP_OBJ_FORMAT_UNDEFINED)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Linear, case-insensitive search of one category list; null entries are ignored.
        /// </summary>
        private bool IsDuplicatedTarget(string path, int index)
        {
            foreach (string str in _listTargetFiles[index])
            {
                if (str != null)
                {
                    if (path.ToLowerInvariant().CompareTo(str.ToLowerInvariant()) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a settings file type to the type it is stored as, its SettingsIndex and its owning
        /// content. An unlisted type keeps the defaults, which equal the OTHERSETTING mapping
        /// except that the index is MUSICSETTING.
        /// </summary>
        private void GetSettingIndexNFiletypeFromOrigFiletype(FILETYPE origFileType, out FILETYPE convertType,
                                                             out SettingsIndex index, out BackupRestoreItem content)
        {
            convertType = FILETYPE.MTP_OBJ_FORMAT_UNDEFINED;
            index = SettingsIndex.MUSICSETTING;
            content = (BackupRestoreItem)2048;

            switch (origFileType)
            {
                case FILETYPE.MTP_OBJ_FORMAT_MUSICSETTING:
                    convertType = FILETYPE.MTP_OBJ_FORMAT_GROUP;
                    index = SettingsIndex.MUSICSETTING;
                    content = BackupRestoreItem.BACKUP_MUSIC_CONTENTS;
                    break;
                case FILETYPE.MTP_OBJ_FORMAT_VIDEOSETTING:
                    convertType = FILETYPE.MTP_OBJ_FORMAT_3GPP;
                    index = SettingsIndex.VIDEOSETTING;
                    content = BackupRestoreItem.BACKUP_VIDEO_CONTENTS;
                    break;
                case FILETYPE.MTP_OBJ_FORMAT_PHOTOSETTING:
                    convertType = FILETYPE.MTP_OBJ_FORMAT_ASSOCIATION;
                    index = SettingsIndex.PHOTOSETTING;
                    content = BackupRestoreItem.BACKUP_IMAGE_CONTENTS;
                    break;
                case FILETYPE.MTP_OBJ_FORMAT_OTHERSETTING:
                    convertType = FILETYPE.MTP_OBJ_FORMAT_UNDEFINED;
                    index = SettingsIndex.OTHERSETTING;
                    content = (BackupRestoreItem)2048;
                    break;
                case FILETYPE.MTP_OBJ_FORMAT_EBOOKSETTING:
                    convertType = FILETYPE.MTP_OBJ_FORMAT_EBOOK;
                    index = SettingsIndex.EBOOKSETTING;
                    content = BackupRestoreItem.BACKUP_EBOOK_CONTENTS;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// True when the path appears in any settings entry, reusing the lookup of
        /// GetFileSettingFileTypeIfExist.
        /// </summary>
        private bool IsSettingsFiles(string devicePath)
        {
            if (GetFileSettingFileTypeIfExist(devicePath) != FILETYPE.MTP_OBJ_FORMAT_UNDEFINED)
            {
                return true;
            }
            return false;
        }

        #region Util Functions
        /// <summary>
        /// WaitingProgress shows the Cross bar, hides the normal bar and zeroes ProgressValue.
        /// NormalProgress swaps the two bars and keeps the value. Any other option changes nothing.
        /// </summary>
        private void ChangeProgressBar(ProgressBarSelect option)
        {
            if (option == ProgressBarSelect.WaitingProgress)
            {
                VisiBilityStep2PrgCross = Visibility.Visible;
                VisiBilityStep2Prg = Visibility.Collapsed; ;
                BackupItemProperty.ProgressValue = 0;
            }
            else if (option == ProgressBarSelect.NormalProgress)
            {
                VisiBilityStep2PrgCross = Visibility.Collapsed;
                VisiBilityStep2Prg = Visibility.Visible;
            }
        }
        #endregion
    }
}
