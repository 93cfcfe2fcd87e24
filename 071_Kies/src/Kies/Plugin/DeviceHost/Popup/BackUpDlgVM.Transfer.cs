/*
 * Copies backed-up device files into a local temporary folder and builds the records that describe
 * them. Upload takes at most one file from a per-content target list, or a profile's single file,
 * and resolves its connection from the path's drive prefix. It creates a matching folder under
 * _tempPath and hands the path to _deviceHelper.TransferToPC, with progress and completion
 * reported through BackupTransferProcCallBackAll. ListingAllFiles gathers de-duplicated device
 * folders from the profiles and settings list and requests recursive listings, the modem first.
 * The block and SBU-item methods turn saved local files into ContentBlock and SBUFile entries,
 * while _checkedItem, _listAllFiles and _listTargetFiles are shared across all these steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Kies.Common.MDG;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.MVVM;
using Kies.Common.Util;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class BackUpDlgVM : ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Each call moves at most one file. A content with a target list gives up its first
        /// remaining entry, while a content without one sends the file named by profile.FolderName
        /// and profile.FileName. Every branch either hands BackupTransferProcCallBackAll to
        /// TransferToPC or calls it directly with ALL_COMPLETED, including an empty slot or a
        /// skipped file.
        /// </summary>
        private void Upload(BackupRestoreItem content, IDeviceConnectionInfo tempConnection, BnRProfileInfo profile)
        {
            OBRARENLogger.Log(string.Format("[BackUpDlgVM] profile {0}, current {1}", profile.contentValue.ToString(),
                content.ToString()));

            // NONE marks a content that has no entry in _listTargetFiles; any other value is used
            // as the array slot for both _listTargetFiles and _transferTotalCount.
            var index = GetTargetFileListIndexFromBackupRestoreContent(content);

            OBRARENLogger.Log(string.Format("[BackUpDlgVM] listindex is {0}", index.ToString()));

            if (index != TargetFileListIndex.NONE)
            {
                var listIndex = (int)index;

                // A zero total means the slot has not been counted yet, so the list size is
                // captured before PrepareForTransfer starts removing entries. Example: five queued
                // files give a total of 5 and a 0/5 notification; later calls see 5 here and keep
                // it while the list shrinks to 4, 3 and so on.
                if (_transferTotalCount[listIndex] == 0)
                {
                    _transferTotalCount[listIndex] = _listTargetFiles[listIndex].Count;

                    DisplayNotifyBackupTransfer(0, _transferTotalCount[listIndex]);
                }
                // Copied on every call so the shared progress total matches the content being sent
                // now.
                _totalTransferFileCount = _transferTotalCount[listIndex];

                if (_listTargetFiles[listIndex].Count > 0)
                {
                    string filePath;
                    string TempPath;
                    tempConnection = PrepareForTransfer(content, listIndex, out filePath, out TempPath);
                    // PrepareForTransfer has already removed the file from the target list and
                    // added it to _listAllFiles, so the list is cleared here to keep the skipped
                    // path out of the next transfer.
                    if (tempConnection == null || IsNeedSkipTransfer(filePath))
                    {
                        _listAllFiles.Clear();
                        _totalCount--;
                        _tempCount++;
                        CallbackInfo callBackInfo = new CallbackInfo(CallError.NONE,
                                                            CallStatus.ALL_COMPLETED,
                                                            "_listAllFiles is empty",
                                                            0, 0, null);
                        // Returns right after reporting, so no TransferToPC call is made for the
                        // skipped file.
                        BackupTransferProcCallBackAll(callBackInfo);
                        return;
                    }

                    // Reached only with a non-null connection, after PrepareForTransfer has placed
                    // the file's path in _listAllFiles.
                    Transfer2PCForTarget(tempConnection, filePath, TempPath);
                }
                else
                {
                    // XOR toggles the bit rather than clearing it, so it removes the bit only when
                    // it is set. It uses _currentContent, not the content argument.
                    _checkedItem ^= (uint)_currentContent;
                    CallbackInfo callBackInfo = new CallbackInfo(CallError.NONE,
                                                        CallStatus.ALL_COMPLETED,
                                                        "_listAllFiles is empty",
                                                        0, 0, null);
                    BackupTransferProcCallBackAll(callBackInfo);
                }
            }
            else
            {
                string filePath = null;
                // The connection is chosen from the folder's drive prefix, and the transfer list
                // receives the path with everything through the first colon removed. Example:
                // FolderName "internal:\data" and FileName "a.db" give "\data\a.db".
                tempConnection = GetDriveConnectionInfo(profile.FolderName);
                filePath = TrimDriveLetterFromFullPath(profile.FolderName + "\\" + profile.FileName);
                // Transfer2PCForNoneTarget builds its destination folder from _listAllFiles[0].
                _listAllFiles.Add(filePath);

                OBRARENLogger.Log(string.Format("[BackUpDlgVM] _listAllFiles# is {0} ", _listAllFiles.Count));

                Transfer2PCForNoneTarget(tempConnection);
            }
        }

        /// <summary>
        /// Consumes the first entry of the slot's list and returns the connection for it, which may
        /// be null. The out filePath is the device path without its drive part, made by
        /// MakeUMSFilepath on an MTP internal connection and by TrimDriveLetterFromFullPath
        /// otherwise; TempPath is the local folder the file is copied into. The same path is
        /// appended to _listAllFiles, which Transfer2PCForTarget later sends and clears.
        /// </summary>
        private IDeviceConnectionInfo PrepareForTransfer(BackupRestoreItem content, int index, out string filePath, out string TempPath)
        {
            var target = _listTargetFiles[index][0];

            filePath = target;
            if (_deviceConnectionInfoInternal != null && _deviceConnectionInfoInternal.ConnectionMode == ConnectionMode.MTP)
            {
                filePath = MakeUMSFilepath(filePath);
            }
            else
            {
                filePath = TrimDriveLetterFromFullPath(filePath);
            }

            // The connection is looked up from the untrimmed target, because the drive prefix that
            // selects it is gone from filePath.
            var tempConnection = GetDriveConnectionInfo(target);
            _listAllFiles.Add(filePath);

            TempPath = _tempPath;
            // The local folder mirrors the device folder: everything before the last backslash is
            // appended to _tempPath. Example: _tempPath "C:\tmp" and filePath "\DCIM\a.jpg" give
            // index2 5 and TempPath "C:\tmp\DCIM".
            var index2 = filePath.LastIndexOf("\\");

            // With Caller 2 the content's enum name is inserted as an extra folder level, giving
            // for instance "C:\tmp\APPLICATION\DCIM".
            if (Caller == 2)
            {
                TempPath = TempPath + "\\" + content;
            }

            if (index2 == -1)
            {
                // With no backslash in filePath the whole path is appended, so the created folder
                // carries the file's name.
                TempPath = TempPath + filePath;
            }
            else
            {
                TempPath = TempPath + filePath.Substring(0, index2);
            }
            // Created here so the folder exists before the transfer request is made.
            CreateTargetFolderIfNotExist(TempPath);

            // for DualConnection
            if (content == BackupRestoreItem.APPLICATION && !_appListManager.IsSameApplicationTransfer(filePath))
            {
                // Records the application path with the app list manager only when
                // IsSameApplicationTransfer does not already report it.
                _appListManager.SetTransferredApplication(filePath);
            }
          
            // Removed only after its path has been captured; each later Upload call takes the next
            // entry.
            _listTargetFiles[index].RemoveAt(0);

            // When the slot runs empty, or no connection was found for this file, the content is
            // taken out of _checkedItem: APPLICATION clears the application, widget and java bits
            // together, other contents toggle the _currentContent bit.
            if (_listTargetFiles[index].Count() <= 0 || tempConnection == null)
            {
                if (content == BackupRestoreItem.APPLICATION)
                {
                    RemoveApplicationCheckItem();
                }
                else
                {
                    _checkedItem ^= (uint)_currentContent;
                }
            }
            return tempConnection;
        }

        /// <summary>
        /// Sends whatever paths _listAllFiles holds in one TransferToPC request with overwrite
        /// enabled and BackupTransferProcCallBackAll for progress. ToArray copies the paths into a
        /// new array before the call, so clearing the list afterwards does not change what was
        /// passed.
        /// </summary>
        private void Transfer2PCForTarget(IDeviceConnectionInfo tempConnection, string filePath, string TempPath)
        {
            OBRARENLogger.Log(string.Format("[BackupTragetFile]Copy File : {0}", _listAllFiles.ToArray()));

            _deviceHelper.TransferToPC(tempConnection, _listAllFiles.ToArray(), _configurationTotalSize,
                TempPath, BackupTransferProcCallBackAll, TransferPCFlag.OVERWRITE);

            _listAllFiles.Clear();
        }

        /// <summary>
        /// Builds the destination folder from the first path in _listAllFiles and sends the whole
        /// list. The current content bit is toggled out of _checkedItem before anything else, so it
        /// is removed whether or not the transfer starts. With no file or no connection,
        /// ALL_COMPLETED is reported through the callback instead.
        /// </summary>
        private void Transfer2PCForNoneTarget(IDeviceConnectionInfo ConnectionInfo)
        {
            _checkedItem ^= (uint)_currentContent;

            // ConnectionInfo is logged only when present; a null connection is handled by the
            // check below.
            if (ConnectionInfo != null)
                OBRARENLogger.Log(string.Format("[BackUpDlgVM] connectionmode is {0} / Open? {1} / close? {2}", ConnectionInfo.ConnectionMode.ToString(), ConnectionInfo.OpenState.ToString(), ConnectionInfo.ClosePhysically.ToString(), LOG_LEVEL.INFO));

            string TempPath;

            if (_listAllFiles.Count() > 0 && ConnectionInfo != null)
            {
                // Progress is set to 0 of 1 because this path handles a single profile file.
                DisplayNotifyBackupTransfer(0, 1);
                _totalTransferFileCount = 1;
                var fileFullPath = _listAllFiles[0];

                //for phone reserved area
                string filterPath = string.Empty;

                // filterPath is the device folder of the first file. Example: "\data\x\a.db" gives
                // "\data\x"; a path without a backslash leaves it empty, so the file lands
                // directly in the temp root.
                var idx = fileFullPath.LastIndexOf('\\');
                if (idx != -1)
                    filterPath = fileFullPath.Substring(0, idx);

                // For MTP the text before the first backslash is cut from filterPath. Example:
                // "Phone\data\a.db" gives filterPath "Phone\data", FiterIndex 5 and "\data". Since
                // filterPath ends at the last backslash, the first-backslash index from
                // fileFullPath always fits inside it; a path already starting with a backslash is
                // unchanged.
                if (ConnectionInfo.ConnectionMode == ConnectionMode.MTP)
                {
                    int FiterIndex = fileFullPath.IndexOf("\\");

                    if (FiterIndex != -1)
                        filterPath = filterPath.Substring(FiterIndex);
                }

                TempPath = _tempPath;

                // Caller 2 adds the content name as a folder level, as PrepareForTransfer does.
                if (Caller == 2)
                {
                    TempPath = TempPath + "\\" + _currentContent;
                }
                TempPath = TempPath + filterPath;

                // The "_QuavilorBnR_" folder segment is removed from the local target path, so
                // those files are not saved under that folder name locally.
                if (TempPath.Contains("_QuavilorBnR_\\"))
                {
                    // Contains looks for the segment followed by a backslash, while Replace
                    // removes the backslash before it, so "C:\tmp\_QuavilorBnR_\x" becomes
                    // "C:\tmp\x".
                    TempPath = TempPath.Replace("\\_QuavilorBnR_", "");
                }

                // The content is marked as transferring before the request is issued.
                ChangeContentState(_currentContent, BackupState.Transfer);

                Log(string.Format("[BackupETCFiles]Copy File : {0}", _listAllFiles.ToArray()));

                CreateTargetFolderIfNotExist(TempPath);
                OBRARENLogger.Log(string.Format("[BackUpDlgVM] DeviceHelper.transfertoPC is called ready"));

                _deviceHelper.TransferToPC(ConnectionInfo, _listAllFiles.ToArray(), _configurationTotalSize,
                    TempPath, BackupTransferProcCallBackAll, TransferPCFlag.OVERWRITE);

                OBRARENLogger.Log(string.Format("[BackUpDlgVM] DeviceHelper.transfertoPC is called"));
                // Cleared after the request, as in Transfer2PCForTarget, so the next call starts
                // with an empty list.
                _listAllFiles.Clear();
            }
            else
            {
                OBRARENLogger.Log(string.Format("[BackUpDlgVM] Transfer is FAILED "));
                CallbackInfo callBackInfo = new CallbackInfo(CallError.NONE,
                                                            CallStatus.ALL_COMPLETED,
                                                            "_listAllFiles is empty",
                                                            0, 0, null);
                BackupTransferProcCallBackAll(callBackInfo);
            }
        }

        /// <summary>
        /// Picks the connection for a device path from the text before its first colon, compared
        /// case-insensitively; a path without a colon keeps the internal connection. Order matters:
        /// "external" is tested first, then any prefix contained in the internal connection's Drive
        /// name or equal to "internal", then "system" for the modem. Anything else goes to the
        /// hidden-drive lookup, which receives the internal connection by ref as its starting
        /// value.
        /// </summary>
        private IDeviceConnectionInfo GetDriveConnectionInfo(string path)
        {
            IDeviceConnectionInfo connInfo = _deviceConnectionInfoInternal;

            Debug.WriteLine("BTN == Path " + path);

            if (path.Contains(":"))
            {
                string driveName = "";
                // A colon at position 0 leaves driveName empty; an empty string is contained in
                // any Drive name, so such a path resolves to the internal connection when one
                // exists.
                int trimIdx = path.IndexOf(":");
                if (trimIdx > 0 && trimIdx < path.Length)
                {
                    driveName = path.Substring(0, trimIdx);
                }

                string lowerDriveName = driveName.ToLowerInvariant();

                // Case of external
                if (lowerDriveName.CompareTo("external") == 0)
                {
                    connInfo = _deviceConnectionInfoExternal;
                }
                // Case of internal
                else if ((_deviceConnectionInfoInternal != null && _deviceConnectionInfoInternal.Drive.ToLowerInvariant().Contains(lowerDriveName)) ||
                         lowerDriveName.CompareTo("internal") == 0)
                {
                    connInfo = _deviceConnectionInfoInternal;
                }
                // Case of modem CS
                else if (lowerDriveName.CompareTo("system") == 0)
                {
                    connInfo = _deviceConnectionInfoModem;
                }
                // default: app, appdata...
                else
                {
                    // The app list manager maps the full path to a drive name, and
                    // GetHiddenDriveConInfo may replace connInfo through ref; if it does not, the
                    // internal connection set at the top is returned.
                    GetHiddenDriveConInfo(_appListManager.GetApplicationDrvName(path), ref connInfo);
                }
            }
            return connInfo;
        }

        // front <--> back GAP in remove application checkitem..
        public void RemoveApplicationCheckItem()
        {
            // Each XOR runs only after its bit is confirmed set, so here it acts as a clear and
            // calling this twice leaves the bits cleared.
            if ((_checkedItem & (uint)BackupRestoreItem.APPLICATION) == (uint)BackupRestoreItem.APPLICATION)
                _checkedItem ^= (uint)BackupRestoreItem.APPLICATION;
            if ((_checkedItem & (uint)BackupRestoreItem.WIDGET) == (uint)BackupRestoreItem.WIDGET)
                _checkedItem ^= (uint)BackupRestoreItem.WIDGET;
            if ((_checkedItem & (uint)BackupRestoreItem.JAVA) == (uint)BackupRestoreItem.JAVA)
                _checkedItem ^= (uint)BackupRestoreItem.JAVA;
        }

        /// <summary>
        /// True only when BackupItemProperty, its content list and an entry at the content's index
        /// all exist and that entry is checked; a null property or a list that is too short gives
        /// false.
        /// </summary>
        private bool IsCheckedItemFromBnRProfileInfo(BackupRestoreItem content)
        {
            var temp = GetBnRIndexByBackupRestoreContent(content);
            if (BackupItemProperty != null &&
                BackupItemProperty.BackupContentList != null &&
                BackupItemProperty.BackupContentList.Count > (int)temp &&
                BackupItemProperty.BackupContentList[(int)temp].IsChecked)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops everything up to and including the first colon. Examples: "internal:\a\b" gives
        /// "\a\b"; a path without a colon is returned unchanged; "internal:" with nothing after the
        /// colon gives "\".
        /// </summary>
        public string TrimDriveLetterFromFullPath(string fullpath)
        {
            var index = fullpath.IndexOf(':') + 1;
            string backedupPath = fullpath;

            if (index > 0 && index < fullpath.Length)
                backedupPath = fullpath.Substring(index, fullpath.Length - index);
            else if (index >= fullpath.Length)
            {
                backedupPath = "\\";
            }
            return backedupPath;
        }

        /// <summary>
        /// Turns a profile or target path into the folder to list: a path without a colon gets the
        /// "internal:" prefix, and the part after the final backslash is cut off.
        /// </summary>
        private string MakeListingPath(string path)
        {

            string tempListingPath = path;
            string driveName;

            // If path is internal, set drive name internal.
            if (path.IndexOf(':') < 0)
            {
                driveName = "internal";
                tempListingPath = driveName + ":" + path;
            }

            // Listing to folder only, so delete file if file is exist.
            int startIndex = tempListingPath.LastIndexOf('\\') + 1;

            // Keeps text through the last backslash. Example: "\data\a.db" becomes
            // "internal:\data\a.db", startIndex 15 and "internal:\data\"; a path already ending in
            // a backslash is kept whole. The Replace below then collapses each pair of backslashes
            // into one.
            if (startIndex > 0 && startIndex < tempListingPath.Length)
                tempListingPath = tempListingPath.Substring(0, startIndex);

            // remove the unused '\\'
            tempListingPath = tempListingPath.Replace("\\\\", "\\");

            return tempListingPath;
        }

        /// <summary>
        /// Adds a listing path for every checked application in the app list manager: the data path
        /// for "preload" apps and the full path for the rest. Paths are appended directly rather
        /// than through IsAlreadyInListingList.
        /// </summary>
        private void GetApplicationListingPath(ref List<string> listingTargetPaths)
        {
            if (_appListManager._ListAppListInfo != null)
            {
                foreach (BnRApplicationInfo app in _appListManager._ListAppListInfo)
                {
                    if (app != null && app.IsChecked == true)
                    {
                        string listingPath = "";
                        if (app.ApplicationType.CompareTo("preload") == 0)
                        {
                            listingPath = app.ApplicationDataPath;
                        }
                        else
                        {
                            listingPath = app.ApplicationFullPath;
                        }
                        Log("[BnR] Listing Path in App. : " + listingPath);
                        listingTargetPaths.Add(listingPath);
                    }
                }
            }
        }
        /// <summary>
        /// Decides whether listingPath is already covered, comparing case-insensitively by
        /// substring. If the new path contains an existing entry, it returns true and the caller
        /// skips it; if an existing entry contains the new path, that entry is removed and false is
        /// returned so the caller adds the shorter one. Example: with "internal:\data\app\" listed,
        /// adding "internal:\data\" removes it; a later "internal:\data\app\x\" then returns true.
        /// </summary>
        private bool IsAlreadyInListingList(ref List<string> listingTargetPaths, string listingPath)
        {
            int foundIndex = 0;
            bool isNeedToRemove = false;

            foreach (string path in listingTargetPaths)
            {
                if (path != null && path != "")
                {
                    // don't add if listingpath is already in list..
                    if (listingPath.ToLowerInvariant().Contains(path.ToLowerInvariant()))
                    {
                        return true;
                    }
                    // replace to shorter one..
                    if (path.ToLowerInvariant().Contains(listingPath.ToLowerInvariant()))
                    {
                        isNeedToRemove = true;
                        break;
                    }
                }
                // foundIndex counts null and empty entries too, so it stays equal to the list
                // position of the entry that triggered the break.
                foundIndex++;
            }
            // Only the first containing entry is removed per call; any further entries that also
            // contain the new path stay in the list.
            if (isNeedToRemove && foundIndex >= 0 && foundIndex < listingTargetPaths.Count)
            {
                listingTargetPaths.RemoveAt(foundIndex);
            }
            return false;
        }

        /// <summary>
        /// Builds the list of device folders to list and issues the listing requests. Checked
        /// profiles for which IsNeedRegisterWndProcFunction is false contribute their folder,
        /// system folders only set a flag, and settings-list entries add raw paths or, for system
        /// paths, go straight into _listTargetFiles. When a system target was seen, ListingModem
        /// runs before the folder requests, and each request with a resolved connection increases
        /// volumeCount.
        /// </summary>
        private void ListingAllFiles()
        {
            if (_listBnRProfileInfo == null)
            {
                return;
            }
            bool isListingExist = false;
            bool isSystemTarget = false;
            List<string> listingTargetPaths = new List<string>();

            // listing overall path in profile/xml...
            foreach (BnRProfileInfo profile in _listBnRProfileInfo)
            {
                if (profile != null &&
                    !IsNeedRegisterWndProcFunction(GetBnRIndexByBackupRestoreContent(profile.contentValue)) &&
                    IsContainContentInItem(profile.contentValue, _checkedItem))
                {
                    string folderPath = "";
                    if (profile.FolderName != null && profile.FileName != null && profile.FolderName != "")
                    {
                        // A profile folder containing "system" is not listed; it only sets
                        // isSystemTarget, and continue skips the rest of this profile, including
                        // the bada application listing below.
                        if (profile.FolderName.ToLowerInvariant().Contains("system"))
                        {
                            isSystemTarget = true;
                            continue;
                        }

                        // Folder and file name are joined and MakeListingPath cuts the file name
                        // back off, leaving the folder with a trailing backslash.
                        folderPath = profile.FolderName + "\\" + profile.FileName;
                        folderPath = MakeListingPath(folderPath); // listing dir
                    }
                    else if (profile.TargetPaths != null && profile.TargetPaths.Count > 0)
                    {
                        // Target paths are used only for APPLICATION profiles on a non-android
                        // platform and only when they contain "internal". folderPath is reassigned
                        // for each such path, so only the last one reaches the add below.
                        foreach (string targetPath in profile.TargetPaths)
                        {
                            if (targetPath != null && targetPath != "")
                            {
                                // only app/widget/java...
                                if (profile.contentValue != BackupRestoreItem.APPLICATION || !targetPath.ToLowerInvariant().Contains("internal"))
                                {
                                    Log("[B&R]Listing Skip. Continue");
                                    continue;
                                }

                                // don't listing app data in android preload for speed  
                                if (profile.contentValue == BackupRestoreItem.APPLICATION && _appListManager.PlatForm.Contains("android"))
                                {
                                    Log("[B&R]Listing Skip. Continue");
                                    continue;
                                }

                                folderPath = MakeListingPath(targetPath); // listing dir
                            }
                        }
                    }
                    // New folders go through IsAlreadyInListingList, which may also drop a longer
                    // entry already in the list.
                    if (folderPath != "" && !IsAlreadyInListingList(ref listingTargetPaths, folderPath))
                    {
                        listingTargetPaths.Add(folderPath);
                    }
                    // listing apps directly..

                    if (profile.contentValue == BackupRestoreItem.APPLICATION && _appListManager != null && _appListManager.PlatForm.Contains("bada"))
                    {
                        // On a bada platform checked applications are also listed individually, in
                        // addition to any profile folder.
                        GetApplicationListingPath(ref listingTargetPaths);
                    }
                }
            }
            // Add settingslist items
            foreach (SettingsIndex index in Enum.GetValues(typeof(SettingsIndex)))// handling G(id), H(id) C(phonebook)
            {
                BackupRestoreItem folder = GetBnRContentBySettingsIndex(index);
                // Settings entries count only when their mapped content is non-zero, is in
                // _checkedItem and has a non-empty path.
                if (folder != 0 && IsContainContentInItem(folder, _checkedItem) &&
                    _settingsList != null && _settingsList[(int)index] != null && _settingsList[(int)index] != "")
                {
                     // System settings paths are not listed; they go directly into the content's
                     // target list, so Upload later transfers them as queued files.
                     if (_settingsList[(int)index].ToLowerInvariant().Contains("system"))
                    {
                        isSystemTarget = true;

                        var targetFileListIndex = GetTargetFileListIndexFromBackupRestoreContent(folder);

                        if (targetFileListIndex != TargetFileListIndex.NONE)
                        {
                            _listTargetFiles[(int)targetFileListIndex].Add(_settingsList[(int)index]);
                        }
                        continue;
                    }

                    // KIES2012-1617 Do NOT call MakeListingPath!!
                    if (!IsAlreadyInListingList(ref listingTargetPaths, _settingsList[(int)index]))
                    {
                        // Added as stored, so no "internal:" prefix is added and no trailing
                        // segment is cut.
                        listingTargetPaths.Add(_settingsList[(int)index]);
                    }
                }
            }

            // Listing... Modem First for sequential handling...
            if (isSystemTarget)
            {
                // The modem listing is requested before any folder listing.
                ListingModem();
                isListingExist = true;
            }
            foreach (string path in listingTargetPaths)
            {
                IDeviceConnectionInfo connInfo = null;
                // Each collected path picks its connection from its drive prefix, and the prefix
                // is removed before the request.
                connInfo = GetDriveConnectionInfo(path);

                if (connInfo != null)
                {
                    var tempTargetPath = TrimDriveLetterFromFullPath(path);
                    ListingPath(connInfo, tempTargetPath); // Request Listing
                    volumeCount++;
                }
                // Set even when no connection was found, so "0;" is sent only when neither a path
                // nor a system target was collected.
                isListingExist = true;
            }
            if (isListingExist == false)
            {
                CallBackupEvent("0;");
            }
        }

        /// <summary>
        /// Requests a recursive listing of path on the connection, with results delivered to
        /// ListCallBack. Nothing is requested when the connection or _tempPath is null. The model
        /// check upper-cases the parent's model name first, so the match ignores letter case.
        /// </summary>
        private void ListingPath(IDeviceConnectionInfo conInfo, string path)
        {
            if (conInfo != null && _tempPath != null)
            {
                bool excludePIMFolder = false;
                if (conInfo.Parent != null && !String.IsNullOrEmpty(conInfo.Parent.ModelName))
                {
                    string modelName = conInfo.Parent.ModelName.ToUpperInvariant();
                    if (modelName.Contains("SHW-M250")) // TAB 7
                    {
                        // PIM related folders should be excluded.
                        excludePIMFolder = true;
                    }
                }


                ListingOption flag = ListingOption.RECURSIVE | ListingOption.KEEP | (excludePIMFolder ? ListingOption.EXCLUDE_PIM_DIR : ListingOption.NONE);

                Log("ListAllFiles Path = " + path);

                _deviceHelper.ListAllFiles(conInfo, path, flag, ListCallBack);
            }
        }
       
        #endregion


        /// <summary>
        /// Example: version "1.0" and supported version "2.0" give "1.0//2.0".
        /// </summary>
        private string MergeVersionString(string version, string supportVersion)
        {
            // SAVED version // SUPPORTED version
            string mergedVersion = version + "//" + supportVersion;
            return mergedVersion;
        }

        /// <summary>
        /// Builds a new ContentBlock from the profile, with its title from info.type and the merged
        /// saved and supported versions. It does not store the block; each caller assigns it to a
        /// field of _stBnRContentBlock.
        /// </summary>
        private ContentBlock AddBlock2SBU(DATATYPE type, string blockPath, BnRProfileInfo info)
        {
            ContentBlock contentBlock = new ContentBlock();
            contentBlock.eDataType = type;
            contentBlock.strBlockPath = blockPath;
            contentBlock.strTitle = info.type;
            contentBlock.strVersion = MergeVersionString(info.version, info.supportversion);

            return contentBlock;
        }


        /// <summary>
        /// Fills the PIM blocks of _stBnRContentBlock from the event messages, whose ';'-separated
        /// parts are checked with File.Exists and used as block paths. A profile matches a branch
        /// when the bits it shares with _checkedItemForSBU equal that content's value. The first
        /// missing file returns from the whole method, so later profiles get no blocks.
        /// </summary>
        private void MakePIMsBlock()
        {
            // PIM
            foreach (BnRProfileInfo info in _listBnRProfileInfo)
            {
                if (info != null)
                {
                    if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.CONTACTS) // PhBkLst + PhBk
                    {
                        // Contacts use parts 1 and 2 for the group and phonebook blocks. Example:
                        // "a;b;c" splits into three parts, so temp[1] is "b" and temp[2] is "c"; a
                        // message with two parts or fewer adds nothing.
                        string[] temp = _stBnREventMsg._phonebookEventMsg.Split(';');
                        if (temp.Count() > 2)
                        {
                            if (!File.Exists(temp[1])) return;
                            _stBnRContentBlock._phonebookGroupBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                    temp[1],
                                                                                    info);
                            // The group block stays assigned even if the phonebook file is then
                            // missing, since the method returns after that first assignment.
                            if (!File.Exists(temp[2])) return;
                            _stBnRContentBlock._phonebookBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                    temp[2],
                                                                                    info);
                        }
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.SCHEDULE) // Calendar + CalendarLst
                    {
                        string[] temp = _stBnREventMsg._calendarEventMsg.Split(';');
                        // Calendar uses part 0 for the calendar block and part 1 for the group
                        // block; the group block needs _SupportMultiLocalCalendar equal to "TRUE"
                        // in any letter case.
                        if (!File.Exists(temp[0])) return;
                        _stBnRContentBlock._calendarBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                temp[0],
                                                                                info);

                        if (_SupportMultiLocalCalendar.ToUpperInvariant() == "TRUE")
                        {
                            if (!File.Exists(temp[1])) return;
                            _stBnRContentBlock._calendarGroupBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                    temp[1],
                                                                                    info);
                        }
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.TASK) // task + tasklst
                    {
                        string[] temp = _stBnREventMsg._taskEventMsg.Split(';');
                        // Tasks follow the calendar layout, with the group block gated by
                        // _SupportTodoGroup instead.
                        if (!File.Exists(temp[0])) return;
                        _stBnRContentBlock._taskBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                temp[0],
                                                                                info);

                        if (_SupportTodoGroup.ToUpperInvariant() == "TRUE")
                        {
                            if (!File.Exists(temp[1])) return;
                            _stBnRContentBlock._taskGroupBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                    temp[1],
                                                                                    info);
                        }
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.MEMO) // memo
                    {
                        string[] temp = _stBnREventMsg._memoEventMsg.Split(';');
                        // Memo uses only part 0 of its message.
                        if (!File.Exists(temp[0])) return;
                        _stBnRContentBlock._memoBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                temp[0],
                                                                                info);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the device-file blocks of _stBnRContentBlock from files already saved under
        /// _tempPath. For each profile with a type and file name whose content is not in
        /// _discardItem, the local path mirrors the device folder and file name without the drive
        /// prefix. When the matching file is missing, that block's title is emptied and the method
        /// returns, so profiles later in the list are not examined.
        /// </summary>
        private void MakeDeviceFileBlock()
        {
            string targetFileName = null;
            string targetPath = null;

            foreach (BnRProfileInfo info in _listBnRProfileInfo)
            {
                if (info.type != null && info.FileName != null && info.FileName != "" &&
                    !IsContainContentInItem(info.contentValue, _discardItem))
                {
                    targetFileName = info.FileName;

                    // Example: _tempPath "C:\tmp", FolderName "internal:\data" and FileName
                    // "s.xml" give "C:\tmp\data\s.xml".
                    targetPath = _tempPath + TrimDriveLetterFromFullPath(info.FolderName + "\\" + targetFileName);

                    // At most one branch runs per profile, chosen by the same masked test as in
                    // MakePIMsBlock.
                    if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.DEVICE_SETTINGS) // DEVICE_SETTINGS
                    {
                        if (!File.Exists(targetPath))
                        {
                            // Only the title of the existing block is emptied; its other fields
                            // keep their values.
                            _stBnRContentBlock._configurationBlock.strTitle = "";
                            return;
                        }
                        _stBnRContentBlock._configurationBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                               targetPath,
                                                                               info);
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.DCF) // bookmark
                    {
                        if (!File.Exists(targetPath))
                        {
                            _stBnRContentBlock._bookmarkBlock.strTitle = "";
                            return;
                        }

                        _stBnRContentBlock._bookmarkBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                targetPath,
                                                                                info);
                    }
                    // only for mobile device..
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.EMAIL) // email
                    {
                        if (!File.Exists(targetPath))
                        {
                            _stBnRContentBlock._emailBlock.strTitle = "";
                            return;
                        }
                        _stBnRContentBlock._emailBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                targetPath,
                                                                                info);
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.ACCOUNT) // ACCOUNT
                    {
                        if (!File.Exists(targetPath))
                        {
                            _stBnRContentBlock._accountBlock.strTitle = "";
                            return;
                        }
                        _stBnRContentBlock._accountBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                    targetPath,
                                                                                    info);
                    }
					
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.SMS) // sms
                    {
                        if (!File.Exists(targetPath))
                        {
                            _stBnRContentBlock._messageBlock.strTitle = "";
                            return;
                        }
                        _stBnRContentBlock._messageBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                targetPath,
                                                                                info);
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.NETWORKS) // NETWORKS  
                    {
                        if (!File.Exists(targetPath))
                        {
                            _stBnRContentBlock._NetworkBlock.strTitle = "";
                            return;
                        }
                        _stBnRContentBlock._NetworkBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                targetPath,
                                                                                info);
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.CALL) // CALL LOG
                    {
                        if (!File.Exists(targetPath))
                        {
                            _stBnRContentBlock._callBlock.strTitle = "";
                            return;
                        }
                        _stBnRContentBlock._callBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                    targetPath,
                                                                                    info);
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.iDiary) // MINIDIARY
                    {
                        if (!File.Exists(targetPath))
                        {
                            _stBnRContentBlock._minidiaryBlock.strTitle = "";
                            return;
                        }
                        _stBnRContentBlock._minidiaryBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                targetPath,
                                                                                info);
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.PEN_MEMO) // PENMEMO
                    {
                        if (!File.Exists(targetPath))
                        {
                            _stBnRContentBlock._penmemoBlock.strTitle = "";
                            return;
                        }
                        _stBnRContentBlock._penmemoBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                targetPath,
                                                                                info);
                    }
                    else if ((_checkedItemForSBU & (uint)info.contentValue) == (uint)BackupRestoreItem.SMEMO) // SMEMO 
                    {
                        if (!File.Exists(targetPath))
                        {
                            _stBnRContentBlock._smemoBlock.strTitle = "";
                            return;
                        }
                        _stBnRContentBlock._smemoBlock = AddBlock2SBU(DATATYPE.PIM,
                                                                                targetPath,
                                                                                info);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the drive prefix from an MTP path, using a colon followed by two backslashes if
        /// present and one otherwise. Examples: "Phone:\DCIM\a.jpg" gives "DCIM\a.jpg", and
        /// "Phone:\\DCIM\a.jpg" gives "DCIM\a.jpg". Unlike TrimDriveLetterFromFullPath, the result
        /// has no leading backslash.
        /// </summary>
        private string MakeUMSFilepath(string filePath)
        {
            string driveName = "";
            if (filePath.IndexOf(":\\\\") > 0)
            {
                driveName = filePath.Substring(0, filePath.IndexOf(":\\\\") + 3);
                // LastIndexOf(driveName) finds where the drive prefix starts. The prefix length
                // added after it leaves just the path below the drive.
                filePath = filePath.Substring(filePath.LastIndexOf(driveName) + driveName.Length);
            }
            else
            {
                driveName = filePath.Substring(0, filePath.IndexOf(":\\") + 2);
                filePath = filePath.Substring(filePath.LastIndexOf(driveName) + driveName.Length);
            }

            return filePath;
        }

        /// <summary>
        /// True when the extension occurs anywhere in the supported-type string for photo, music or
        /// video, compared case-insensitively; any other media type is accepted. Being a substring
        /// test, a shorter extension contained in a listed one also matches.
        /// </summary>
        private bool IsSupportTypeInDevice(MEDIATYPE mediaType, string FileExt)
        {
            bool isSupportedType = false;

            if (mediaType == MEDIATYPE.PHOTO)
            {
                if (_supportPhotoType.ToLowerInvariant().Contains(FileExt.ToLowerInvariant()))
                {
                    isSupportedType = true;
                }
            }
            else if (mediaType == MEDIATYPE.MUSIC)
            {
                if (_supportMusicType.ToLowerInvariant().Contains(FileExt.ToLowerInvariant()))
                {
                    isSupportedType = true;
                }
            }
            else if (mediaType == MEDIATYPE.VIDEO)
            {
                if (_supportVideoType.ToLowerInvariant().Contains(FileExt.ToLowerInvariant()))
                {
                    isSupportedType = true;
                }
            }
            else
            {
                isSupportedType = true;
            }
            
            return isSupportedType;
        }

        /// <summary>
        /// Checks a device path against exclusions for a content. With IsFusBackupforJ set, paths
        /// containing "\android\data" return false before any other test; any path containing
        /// "\br\" is excluded; otherwise the first profile with this content decides. Its
        /// ExcludePath is split on ';', and each part loses everything through its first colon, has
        /// double backslashes made single and '/' turned into '\', then is matched by
        /// case-insensitive substring.
        /// </summary>
        private bool IsExcludePath(string strPath, BackupRestoreItem bnrContent)
        {
            bool bExcludePath = false;

            // Exclude BR Directory
            if (_devicehost.IsFusBackupforJ && strPath.ToLowerInvariant().Contains("\\android\\data"))
                return bExcludePath;

            if (strPath.ToLowerInvariant().Contains("\\BR\\".ToLowerInvariant()))
            {
                bExcludePath = true;
                return bExcludePath;
            }

            foreach (BnRProfileInfo profile in _listBnRProfileInfo)
            {
                if (profile.contentValue == bnrContent)
                {
                    if (profile.ExcludePath == null || profile.ExcludePath == "")
                    {
                        break;
                    }

                    string[] splitedExclude = profile.ExcludePath.Split(';');

                    foreach (string strExFolder in splitedExclude)
                    {
                        if (strExFolder != null && strExFolder != "")
                        {
                            // Example: "external:/tmp/x" gives "/tmp/x" and then "\tmp\x"; a part
                            // with no colon gives startIndex 0 and is used whole.
                            int startIndex = strExFolder.IndexOf(':') + 1;
                            string strTargetExFolder = strExFolder.Substring(startIndex, strExFolder.Length - startIndex);
                            strTargetExFolder = strTargetExFolder.Replace("\\\\", "\\");
                            strTargetExFolder = strTargetExFolder.Replace("/", "\\");
                            if (strPath.ToLowerInvariant().Contains(strTargetExFolder.ToLowerInvariant()))
                            {
                                bExcludePath = true;
                                break;
                            }
                        }
                    }
                    // Only the first profile with this content is consulted, even when its exclude
                    // list holds no match.
                    break;
                }
            }

            return bExcludePath;
        }

        /// <summary>
        /// Same exclusion test keyed by text: a profile matches when its lowercased Contents
        /// contains bnrContent, which is not lowercased here, so only lowercase input can match.
        /// This overload has no "\br\" or android data check and does not turn '/' into '\'.
        /// </summary>
        private bool IsExcludePath(string strPath, string bnrContent)
        {
            bool bExcludePath = false;

            foreach (BnRProfileInfo profile in _listBnRProfileInfo)
            {
                if (profile.Contents.ToLowerInvariant().Contains(bnrContent))
                {
                    if (profile.ExcludePath == null || profile.ExcludePath == "")
                    {
                        break;
                    }

                    string[] splitedExclude = profile.ExcludePath.Split(';');

                    foreach (string strExFolder in splitedExclude)
                    {
                        if (strExFolder != null && strExFolder != "")
                        {
                            int startIndex = strExFolder.IndexOf(':') + 1;
                            string strTargetExFolder = strExFolder.Substring(startIndex, strExFolder.Length - startIndex);
                            strTargetExFolder = strTargetExFolder.Replace("\\\\", "\\");
                            if (strPath.ToLowerInvariant().Contains(strTargetExFolder.ToLowerInvariant()))
                            {
                                bExcludePath = true;
                                break;
                            }
                        }
                    }
                    break;
                }
            }

            return bExcludePath;
        }

        /// <summary>
        /// True when some entry of target list slot 4 contains targetpath, case-insensitively, and
        /// GetFileType gives that entry the same FILETYPE.
        /// </summary>
        private bool IsInProfile(string targetpath, FILETYPE type)
        {
            foreach (string target in _listTargetFiles[4])
            {
                FILETYPE filetype = GetFileType(target, _appListManager);

                if (target.ToLowerInvariant().Contains(targetpath.ToLowerInvariant()) &&
                        type == filetype)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The list holds interface references, so == compares object identity and a match needs
        /// the very same connection instance.
        /// </summary>
        private bool IsInHiddenVolume(IDeviceConnectionInfo ConInfo)
        {
            foreach (IDeviceConnectionInfo connInfo in _deviceConnectionListHidden)
            {
                if (ConInfo == connInfo)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shortens an overlong path to 250 characters plus the extension length, keeping the
        /// extension. Example: a 270-character fullPath and a filePath ending in ".jpg" give
        /// overflowedSize 16, a 254-character prefix and then ".jpg" appended; trimmedFileName is
        /// the file name of that result. Returns false with an empty name when nothing overflows;
        /// filePath only supplies the extension.
        /// </summary>
        private bool GetTrimedPath(string fullPath, string filePath, out string trimmedFileName)
        {
            string fileExt = Path.GetExtension(filePath);
            int overflowedSize = fullPath.Length - (250 + fileExt.Length);

            trimmedFileName = "";

            if (overflowedSize > 0)
            {
                string trimedPath;
                if (fileExt != "")
                {
                    trimedPath = fullPath.Substring(0, fullPath.Length - overflowedSize);
                    trimedPath = trimedPath + fileExt;
                }
                else
                {
                    trimedPath = fullPath.Substring(0, fullPath.Length - overflowedSize);
                }
                trimmedFileName = Path.GetFileName(trimedPath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds an SBUFile record for a file saved under _tempPath, or returns null when the
        /// combined path has no file name, is longer than 260 characters, or Path.GetFileName
        /// throws. m_index takes the current _fileCount; AddSBUFileItem raises it after the item is
        /// stored.
        /// </summary>
        private SBUFile MakeSBUFIleItem(FILETYPE fileType, string driveName, string filePath, ulong size)
        {
            string fullPath;
            string tmpFileName; // Use this var. when file overflow
            try
            {
                fullPath = _tempPath + filePath;
                tmpFileName = Path.GetFileName(fullPath);

                if (tmpFileName == "") return null;

                if (fullPath.Length > 260)
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[Kies2.0][BnR] ADDSBUFile GetFileNameException : " + e.Message + e.StackTrace);
                return null;
            }
            
            SBUFile sbuFile = new SBUFile();

            sbuFile.m_index = _fileCount;
            // strFilepath inserts a backslash between _tempPath and filePath, while savePath below
            // joins them directly.
            sbuFile.m_dataItem.strFilepath = _tempPath + '\\' + filePath;

            // A drive name containing "phone" in any case is lowercased and that part replaced by
            // "internal", so "Phone" becomes "internal" and the original path reads like
            // "internal:\DCIM\a.jpg"; other names keep their case.
            if (driveName.ToLowerInvariant().Contains("phone".ToLowerInvariant()))
            {
                driveName = driveName.ToLowerInvariant().Replace("phone".ToLowerInvariant(), "internal".ToLowerInvariant());
            }

            sbuFile.m_field.orginalPath = driveName + ":" + filePath;
            sbuFile.m_field.savePath = _tempPath + filePath;
            sbuFile.m_field.efileType = fileType;
            sbuFile.m_field.eStorage = STORAGETYPE.UNDEFINED;
            sbuFile.m_dataItem.ullSize = size;

            return sbuFile;
        }

        /// <summary>
        /// With Caller 2 nothing is recorded: it only reports true for NO_DRM, APPLICATION_WGT,
        /// JAVA_ITEM and WIDGET_SBU types and false for others. Otherwise it returns false when
        /// MakeSBUFIleItem gives null, and on success stores the item in _SBUTempFileItemList and
        /// advances _fileCount, so stored items get consecutive indexes.
        /// </summary>
        private bool AddSBUFileItem(FILETYPE fileType, string driveName, string filePath, ulong size)
        {
            if (Caller == 2)
            {
                if (fileType == FILETYPE.NO_DRM || fileType == FILETYPE.APPLICATION_WGT ||
                    fileType == FILETYPE.JAVA_ITEM || fileType == FILETYPE.WIDGET_SBU)
                {
                    return true;
                }
                return false;
            }

            SBUFile sbuFile = MakeSBUFIleItem(fileType, driveName, filePath, size);
            if (sbuFile == null) return false;

            Log(string.Format("[SBUADDITEM]SavePath = {0} / OrginPath = {1}, type = {2}", sbuFile.m_field.savePath, sbuFile.m_field.orginalPath, fileType.ToString()));

            _SBUTempFileItemList.Add(sbuFile);

            _fileCount++;

            return true;
        }

        /// <summary>
        /// Adjusts fileType for an application-category file. On the internal connection an android
        /// platform keeps the caller's type for paths containing ".apk", another platform keeps it
        /// when IsInProfile finds the path with that type, and everything else becomes NO_DRM. On
        /// any other connection the app list XML decides: widget, app and java map to their types,
        /// an unknown category leaves fileType unchanged, and a path not in the list becomes
        /// NO_DRM.
        /// </summary>
        private void GetDriveAndFileTypeForApplicationCategory(string filePath, IDeviceConnectionInfo devConInfo, ref FILETYPE fileType)
        {
            if (devConInfo == _deviceConnectionInfoInternal)
            {            
                // Matches the platform text exactly, whereas ListingAllFiles tests it with
                // Contains.
                if (_appListManager.PlatForm.Equals("android"))
                {
                    // android has apk files only
                    if (filePath.Contains(".apk"))
                    {
                        return;
                    }
                }
                else if (IsInProfile(filePath, fileType))
                {        
                    return;
                }
                fileType = FILETYPE.NO_DRM;
                return;                      
            }

            string appCategory = "";

			if (_appListManager.IsExistInXMLList(filePath, ref appCategory))
            {
                switch (appCategory)
                {
                    case "widget":
                        fileType = FILETYPE.WIDGET_SBU;
                        break;
                    case "app":
                        fileType = FILETYPE.APPLICATION_WGT;
                        break;
                    case "java":
                        fileType = FILETYPE.JAVA_ITEM;
                        break;
                }
                Trace.WriteLine(string.Format("[IsInXML] appcategory : {0}", appCategory));
            }
            else
            {
                fileType = FILETYPE.NO_DRM;
            }
        }
    }
}
