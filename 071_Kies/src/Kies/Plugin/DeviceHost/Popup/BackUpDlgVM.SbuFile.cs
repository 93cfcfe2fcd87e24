/*
 * Builds a backup package from the content blocks the user checked, and maps between the content,
 * file-list, settings, media, file-type and index enums that the backup dialog's view model uses.
 * MakeSBUFile does the main work. It may first produce application icons and updates the progress
 * properties. It then fills a BackupInfo header, copies each non-empty block from
 * _stBnRContentBlock into _sbuManager, writes registry values and calls Save. After a successful
 * save it records the file's date and size. All private methods after it except
 * SetCurrentBackupContent are switches or if-chains with a fallback value for anything unlisted.
 * DeleteFolder and DeleteFile report failure as false instead of throwing.
 */
using Kies.Common.MDG;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Locale;
using Kies.Locale.Resources;
using Kies.MVVM;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using Kies.Interface.Framework;
using System.Diagnostics;
using Kies.Plugin.DeviceHost.Properties;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class BackUpDlgVM : ViewModelBase
    {
        #region for SBU
        /// <summary>
        /// Builds the backup file from the blocks the user checked, writes the backup's details to
        /// the registry and settings, and returns the error code from _sbuManager.Save. A return of
        /// 0 means success. A nonzero value is either the Save error code or uint.MaxValue when
        /// an exception was caught before Save returned.
        /// </summary>
        uint MakeSBUFile()
        {
            // Starts nonzero so that an exception thrown before Save does not read as success.
            // Save replaces it with its own result.
            uint DCErrors = uint.MaxValue;
            // Set before any work starts; nothing later in this method sets it to another value,
            // whether the save succeeds or fails.
            SbuPackageState = SbuPackaging.Running;
            try
            {
                //make application icons to imagefolder
                if (IsContainContentInItem(BackupRestoreItem.BNR_CONTENT_APP, _checkedItemForSBU))
                {
                    // Runs only when application content is among the items checked for the
                    // package, and resets the transfer status before the icons are produced.
                    _appListManager.InitTransferStatus();
                    string targetVersion = "";
                    // Scans every profile entry. If several entries have application content, the
                    // last one wins: entries APP(v1) then APP(v2) leave the version merged from
                    // v2. If none has it, the version stays the empty string.
                    foreach (BnRProfileInfo _bnRInfo in _listBnRProfileInfo)
                    {
                        if (_bnRInfo.contentValue == BackupRestoreItem.BNR_CONTENT_APP)
                        {
                            targetVersion = MergeVersionString(_bnRInfo.version, _bnRInfo.supportversion);
                        }
                    }

                    // _sbuManager is passed by ref, so this call may replace the manager instance
                    // that the rest of this method fills and saves.
                    _appListManager.MakeApplicationIconsInTargetFolder(ref _sbuManager, targetVersion);
                }

                // The bar is shown as complete, then the percentage text is cleared once the
                // packaging message is posted. The bar then switches to the waiting style, because
                // this method reports no further percentage.
                BackupItemProperty.ProgressValue = 100;
                BackupItemProperty.ProgressString = "100%";
                NotifyBackupTransfer = string.Format(Res.MSG_MakeSbu);
                BackupItemProperty.ProgressString = "";

                ChangeProgressBar(ProgressBarSelect.WaitingProgress);

                // The header filled below is handed to Save together with the blocks held by
                // _sbuManager.
                Common.MDG.BackupInfo _sbuInfo = new Common.MDG.BackupInfo();

                // Both calls run before the title checks below, which read _stBnRContentBlock.
                MakePIMsBlock();
                MakeDeviceFileBlock();

                // A fixed count, written whether or not any block below is included.
                _sbuInfo.BlockCount = 30;

                // The country is a fixed string and is not read from the device.
                _sbuInfo.strCountry = "Korea";
                _sbuInfo.strTargetFilepath = _sbuFilePath;
                // Starts empty and is overwritten with the application list only when apps are
                // included, so a backup without apps carries an empty string here.
                _sbuInfo.strLanguage = "";
                // Model name and display name are joined with a double semicolon: model M1 and
                // display name Phone give "M1;;Phone".
                _sbuInfo.strModelName = _deviceHelper.Device.ModelName + ";;" + _deviceHelper.Device.DisplayName;

                // Both conditions are needed: the application content type must be checked for the
                // package, and at least one individual app must be checked.
                if (IsContainContentInItem(BackupRestoreItem.BNR_CONTENT_APP, _checkedItemForSBU) &&
                _appListManager.GetCheckedApplicationListCount() > 0)
                {
                    string strApplist = "";
                    // Walks the whole list by index and keeps only non-null, checked entries, so
                    // unchecked apps leave nothing in the string.
                    for (int listview_index = 0; listview_index < _appListManager.GetApplicationListCount(); listview_index++)
                    {
                        BnRApplicationInfo _appInfo = _appListManager.GetApplicationElement(listview_index);
                        if (_appInfo != null && _appInfo.IsChecked)
                        {
                            // Each app becomes one record of seven fields separated by ",;" and
                            // ended by ";;". Path P, id I, name N, size 10, count 2, type T and
                            // category Game give "P,;I,;N,;10,;2,;T,;game;;". Only the category is
                            // lower-cased, with the invariant culture.
                            strApplist +=
                            _appInfo.ApplicationFullPath + ",;" +
                            _appInfo.ApplicationID + ",;" +
                            _appInfo.ApplicationName + ",;" +
                            _appInfo.ApplicaionSize + ",;" +
                            _appInfo.LoadCount + ",;" +
                            _appInfo.ApplicationType + ",;" +
                            _appInfo.ApplicationTypeCategory.ToLowerInvariant() + ";;";
                        }
                    }

                    // Double quotes are stripped from the whole list. The same stripped text goes
                    // into the header's strLanguage field and into the ApplicationIdName registry
                    // value.
                    _sbuInfo.strLanguage = strApplist.Replace("\"", "");
                    RegistryManager.SetValue<string>(this._regRoot, "ApplicationIdName", strApplist.Replace("\"", ""), RegistryValueKind.String);
                }

                // These registry values are written before Save runs, so they are updated even
                // when Save later fails.
                _sbuInfo.strIMEI = _deviceHelper.Device.IMEI;
                RegistryManager.SetValue<string>(_regRoot, "IMEI", _sbuInfo.strIMEI, RegistryValueKind.String);
                RegistryManager.SetValue<string>(_regRoot, "Model", _deviceHelper.Device.ModelName, RegistryValueKind.String);
                RegistryManager.SetValue<string>(_regRoot, "DisplayName", _deviceHelper.Device.DisplayName, RegistryValueKind.String);
                RegistryManager.SetValue<string>(_regRoot, "PhoneNumber", _deviceHelper.Device.PhoneNumber, RegistryValueKind.String);
                RegistryManager.SetValue<string>(_regRoot, "FullPath", _sbuFilePath, RegistryValueKind.String);
                // When the platform is null, strVersion keeps the value it had after construction,
                // and this method does not write the Platform registry value.
                if (_devicePlatform != null)
                {
                    _sbuInfo.strVersion = _devicePlatform;
                    RegistryManager.SetValue<string>(_regRoot, "Platform", _devicePlatform, RegistryValueKind.String);
                }
                // Each block below follows one rule: it is included only when its title is neither
                // null nor empty. Init runs on the manager's current block, the block from
                // _stBnRContentBlock is then assigned over it, and a "TRUE" flag is written for
                // that content. A block with an empty title leaves the manager's block as it is.
                if (_stBnRContentBlock._phonebookBlock.strTitle != "" && _stBnRContentBlock._phonebookBlock.strTitle != null)
                {
                    _sbuManager.ContactBlock.Init();
                    _sbuManager.ContactType = SBUTYPE.SBUCONTACT;
                    _sbuManager.ContactBlock = _stBnRContentBlock._phonebookBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Phonebook", "TRUE", RegistryValueKind.String);
                }
                // Group blocks for contacts, calendar and tasks are copied the same way but write
                // no registry flag.
                if (_stBnRContentBlock._phonebookGroupBlock.strTitle != "" && _stBnRContentBlock._phonebookGroupBlock.strTitle != null)
                {
                    _sbuManager.ContGroupBlock.Init();
                    _sbuManager.ContGroupType = SBUTYPE.SBUCONTACT;
                    _sbuManager.ContGroupBlock = _stBnRContentBlock._phonebookGroupBlock;
                }
                if (_stBnRContentBlock._calendarBlock.strTitle != "" && _stBnRContentBlock._calendarBlock.strTitle != null)
                {
                    _sbuManager.CalendarBlock.Init();
                    _sbuManager.CalendarType = SBUTYPE.SBUCONTACT;
                    _sbuManager.CalendarBlock = _stBnRContentBlock._calendarBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Calendar", "TRUE", RegistryValueKind.String);
                }

                if (_stBnRContentBlock._calendarGroupBlock.strTitle != "" && _stBnRContentBlock._calendarGroupBlock.strTitle != null)
                {
                    _sbuManager.CalGroupBlock.Init();
                    _sbuManager.CalGroupType = SBUTYPE.SBUCONTACT;
                    _sbuManager.CalGroupBlock = _stBnRContentBlock._calendarGroupBlock;
                }
                if (_stBnRContentBlock._configurationBlock.strTitle != "" && _stBnRContentBlock._configurationBlock.strTitle != null)
                {
                    _sbuManager.SystemBlock.Init();
                    _sbuManager.SystemType = SBUTYPE.SBUCONTACT;
                    _sbuManager.SystemBlock = _stBnRContentBlock._configurationBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Configuration", "TRUE", RegistryValueKind.String);
                }

                if (_stBnRContentBlock._bookmarkBlock.strTitle != "" && _stBnRContentBlock._bookmarkBlock.strTitle != null)
                {
                    _sbuManager.BookmarkBlock.Init();
                    _sbuManager.BookmarkType = SBUTYPE.SBUCONTACT;
                    _sbuManager.BookmarkBlock = _stBnRContentBlock._bookmarkBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Bookmark", "TRUE", RegistryValueKind.String);
                }

                if (_stBnRContentBlock._messageBlock.strTitle != "" && _stBnRContentBlock._messageBlock.strTitle != null)
                {
                    _sbuManager.MessageBlock.Init();
                    _sbuManager.MessageType = SBUTYPE.SBUCONTACT;
                    _sbuManager.MessageBlock = _stBnRContentBlock._messageBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Message", "TRUE", RegistryValueKind.String);
                }
                if (_stBnRContentBlock._taskBlock.strTitle != "" && _stBnRContentBlock._taskBlock.strTitle != null)
                {
                    _sbuManager.TaskBlock.Init();
                    _sbuManager.TaskType = SBUTYPE.SBUCONTACT;
                    _sbuManager.TaskBlock = _stBnRContentBlock._taskBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Task", "TRUE", RegistryValueKind.String);
                }
                if (_stBnRContentBlock._taskGroupBlock.strTitle != "" && _stBnRContentBlock._taskGroupBlock.strTitle != null)
                {
                    _sbuManager.TaskGroupBlock.Init();
                    _sbuManager.TaskGroupType = SBUTYPE.SBUCONTACT;
                    _sbuManager.TaskGroupBlock = _stBnRContentBlock._taskGroupBlock;
                }
                if (_stBnRContentBlock._memoBlock.strTitle != "" && _stBnRContentBlock._memoBlock.strTitle != null)
                {
                    _sbuManager.MemoBlock.Init();
                    _sbuManager.MemoType = SBUTYPE.SBUCONTACT;
                    _sbuManager.MemoBlock = _stBnRContentBlock._memoBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Memo", "TRUE", RegistryValueKind.String);
                }

                if (_stBnRContentBlock._emailBlock.strTitle != "" && _stBnRContentBlock._emailBlock.strTitle != null)
                {
                    _sbuManager.EMailBlock.Init();
                    _sbuManager.EMailType = SBUTYPE.SBUCONTACT;
                    _sbuManager.EMailBlock = _stBnRContentBlock._emailBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Email", "TRUE", RegistryValueKind.String);
                }

                if (_stBnRContentBlock._accountBlock.strTitle != "" && _stBnRContentBlock._accountBlock.strTitle != null)
                {
                    _sbuManager.AccountBlock.Init();
                    _sbuManager.AccountType = SBUTYPE.SBUCONTACT;
                    _sbuManager.AccountBlock = _stBnRContentBlock._accountBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Account", "TRUE", RegistryValueKind.String);
                }
                if (_stBnRContentBlock._NetworkBlock.strTitle != "" && _stBnRContentBlock._NetworkBlock.strTitle != null)
                {
                    _sbuManager.NetWorkBlock.Init();
                    _sbuManager.NetWorkType = SBUTYPE.SBUCONTACT;
                    _sbuManager.NetWorkBlock = _stBnRContentBlock._NetworkBlock;

                    RegistryManager.SetValue<string>(_regRoot, "network", "TRUE", RegistryValueKind.String);

                }

                if (_stBnRContentBlock._callBlock.strTitle != "" && _stBnRContentBlock._callBlock.strTitle != null)
                {
                    _sbuManager.CallBlock.Init();
                    _sbuManager.CallType = SBUTYPE.SBUCONTACT;
                    _sbuManager.CallBlock = _stBnRContentBlock._callBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Call", "TRUE", RegistryValueKind.String);
                }
                if (_stBnRContentBlock._penmemoBlock.strTitle != "" && _stBnRContentBlock._penmemoBlock.strTitle != null)
                {
                    _sbuManager.PenMemoBlock.Init();
                    _sbuManager.PenMemoType = SBUTYPE.SBUCONTACT;
                    _sbuManager.PenMemoBlock = _stBnRContentBlock._penmemoBlock;

                    RegistryManager.SetValue<string>(_regRoot, "PenMemo", "TRUE", RegistryValueKind.String);
                }

                if (_stBnRContentBlock._minidiaryBlock.strTitle != "" && _stBnRContentBlock._minidiaryBlock.strTitle != null)
                {
                    _sbuManager.MiniDiaryBlock.Init();
                    _sbuManager.MiniDiaryType = SBUTYPE.SBUCONTACT;
                    _sbuManager.MiniDiaryBlock = _stBnRContentBlock._minidiaryBlock;

                    RegistryManager.SetValue<string>(_regRoot, "Minidiary", "TRUE", RegistryValueKind.String);
                }

                if (_stBnRContentBlock._smemoBlock.strTitle != "" && _stBnRContentBlock._smemoBlock.strTitle != null)
                {
                    _sbuManager.SmemoBlock.Init();
                    _sbuManager.SmemoType = SBUTYPE.SBUCONTACT;
                    _sbuManager.SmemoBlock = _stBnRContentBlock._smemoBlock;

                    RegistryManager.SetValue<string>(_regRoot, "SMemo", "TRUE", RegistryValueKind.String);
                }

                SetDiscardItemRegistryStatus();
                Log("Before SBUManager save()");


                // Once this assignment runs, an exception in the success branch below is still
                // caught. The method then returns 0, even though the date, size or device
                // properties may not have been recorded.
                DCErrors = _sbuManager.Save(_sbuFilePath, _sbuInfo);

                Log("SBUManager save() Finish");

                // Any nonzero code from Save takes the other branch, which only logs it. The
                // registry values written above stay as written.
                if (DCErrors == 0)
                {
                    // Date and size are read back from the written file, not from the header. The
                    // creation time is formatted with the current culture's default pattern, so
                    // the same instant gives different strings under different regional settings.
                    DateTime tmpCreateTime = File.GetCreationTime(_sbuFilePath);

                    FileDate = tmpCreateTime.ToString();

                    // The same FileDate string goes to the application settings and to the
                    // BackupDate value under _regBnRRoot, which is a different root from the
                    // _regRoot used above.
                    Settings.Default.BackupDateTime = FileDate;

                    RegistryManager.SetValue<string>(_regBnRRoot, "BackupDate", FileDate, RegistryValueKind.String);

                    FileInfo info = new FileInfo(_sbuFilePath);

                    FileSize = info.Length;

                    // Raised by name after FileSize is set, so bindings on FileSizeString read the
                    // new size.
                    OnPropertyChanged("FileSizeString");
                    // The code is logged in hexadecimal; 255, for example, is written as "FF".
                    Log(String.Format("SBU save Success! : DCErrors = {0}", DCErrors.ToString("X")));

                    // Device properties are written only after a successful save, only when
                    // _isMustBackup is set, and only when the device returns a PC link connection.
                    // Otherwise nothing more happens.
                    if (_isMustBackup)
                    {
                        IDeviceConnectionInfo _pclinkConnectionInfo = _deviceHelper.Device.GetPCLinkConnection();
                        if (_pclinkConnectionInfo != null)
                        {
                            _pclinkConnectionInfo.SetDeviceDBProperty("FUSMustBackup", "true");
                            // Caller decides which property name is read to fill
                            // FUSRestoreHideVer: HIDSWVER for 3, the literal name "NULL" for 4,
                            // and an empty name for any other value.
                            if (Caller == 3)
                            {
                                _pclinkConnectionInfo.SetDeviceDBProperty("FUSRestoreHideVer", _pclinkConnectionInfo.GetDeviceDBProperty("HIDSWVER"));
                            }
                            else if (Caller == 4)
                            {
                                _pclinkConnectionInfo.SetDeviceDBProperty("FUSRestoreHideVer", _pclinkConnectionInfo.GetDeviceDBProperty("NULL"));
                            }
                            else
                            {
                                _pclinkConnectionInfo.SetDeviceDBProperty("FUSRestoreHideVer", _pclinkConnectionInfo.GetDeviceDBProperty(""));
                            }
                        }
                    }
                }
                else
                {
                    Log(String.Format("SBU save fail! : DCErrors = {0}", DCErrors.ToString("X")));
                }
            }
            catch (Exception ex)
            {
                // The exception is written to the trace listeners with its stack trace, and its
                // message is shown in a blocking message box. Nothing is rethrown, so callers
                // learn of a failure only through the returned code.
                System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] MakeSBUFile : " + ex.Message + ex.StackTrace);
                MessageBox.Show(ex.Message);
            }

            // Reached on success and on failure alike; callers must compare the value with 0.
            return DCErrors;
        }
        #endregion

        /// <summary>
        /// Deletes a directory tree and returns true when the path no longer exists, including when
        /// it never existed. Returns false when any step throws; some files may by then have had
        /// their attributes reset or already been removed.
        /// </summary>
        public bool DeleteFolder(string strPath)
        {
            try
            {
                if (Directory.Exists(strPath))
                {
                    DirectoryInfo llok = new DirectoryInfo(strPath);
                    // Every file at any depth is first set to Normal, because a recursive
                    // Directory.Delete throws on a read-only file. The attributes of
                    // subdirectories are not changed.
                    FileInfo[] fileList = llok.GetFiles("*.*", SearchOption.AllDirectories);
                    foreach (FileInfo fi in fileList)
                    {
                        fi.Attributes = FileAttributes.Normal;
                    }

                    Directory.Delete(strPath, true);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] DeleteFolder : " + ex.Message + ex.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the file is gone or never existed. Returns false when File.Delete
        /// throws, for example on a read-only file or one held open by another process.
        /// </summary>
        public bool DeleteFile(string strPath)
        {
            try
            {
                if (File.Exists(strPath))
                {
                    File.Delete(strPath);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] DeleteFile : " + ex.Message + ex.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps a target file-list slot to its content type; any slot without a case, NONE
        /// included, yields BNR_CONTENT_NULL. GetTargetFileListIndexFromBackupRestoreContent maps
        /// the other way but has no case for BNR_CONTENT_NAVI. So Navigation maps to NAVI here,
        /// while NAVI maps back to NONE.
        /// </summary>
        private BackupRestoreItem GetBackupRestoreContentFromTargetFileListIndex(TargetFileListIndex index)
        {
            BackupRestoreItem ret = BackupRestoreItem.BNR_CONTENT_NULL;
            switch (index)
            {
                case TargetFileListIndex.Application:
                    ret = BackupRestoreItem.BNR_CONTENT_APP;
                    break;
                case TargetFileListIndex.DRM:
                    ret = BackupRestoreItem.BNR_CONTENT_DRM;
                    break;
                case TargetFileListIndex.Ebook:
                    ret = BackupRestoreItem.BNR_CONTENT_EBOOK;
                    break;
                case TargetFileListIndex.Music:
                    ret = BackupRestoreItem.BNR_CONTENT_MUSIC;
                    break;
                case TargetFileListIndex.Navigation:
                    ret = BackupRestoreItem.BNR_CONTENT_NAVI;
                    break;
                case TargetFileListIndex.Other:
                    ret = BackupRestoreItem.BNR_CONTENT_OTHER;
                    break;
                case TargetFileListIndex.Photo:
                    ret = BackupRestoreItem.BNR_CONTENT_PHOTO;
                    break;
                case TargetFileListIndex.Video:
                    ret = BackupRestoreItem.BNR_CONTENT_VIDEO;
                    break;
                case TargetFileListIndex.SNote:
                    ret = BackupRestoreItem.BNR_CONTENT_SNOTE;
                    break;
                case TargetFileListIndex.SMemo2:
                    ret = BackupRestoreItem.BNR_CONTENT_SMEMO;
                    break;
                // TMemo2 pairs with BNR_CONTENT_S_PLANNER and SMemo2 with BNR_CONTENT_SMEMO, and
                // the reverse mapping pairs them the same way.
                case TargetFileListIndex.TMemo2:
                    ret = BackupRestoreItem.BNR_CONTENT_S_PLANNER;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Covers the five settings indices that have a matching content type; any other index
        /// yields BNR_CONTENT_NULL. GetSettingCategoryFromIndex handles the same five indices.
        /// </summary>
        private BackupRestoreItem GetBnRContentBySettingsIndex(SettingsIndex index)
        {
            BackupRestoreItem ret = BackupRestoreItem.BNR_CONTENT_NULL;
            if (index == SettingsIndex.MUSICSETTING)
            {
                ret = BackupRestoreItem.BNR_CONTENT_MUSIC;
            }
            else if (index == SettingsIndex.PHOTOSETTING)
            {
                ret = BackupRestoreItem.BNR_CONTENT_PHOTO;
            }
            else if (index == SettingsIndex.OTHERSETTING)
            {
                ret = BackupRestoreItem.BNR_CONTENT_OTHER;
            }
            else if (index == SettingsIndex.VIDEOSETTING)
            {
                ret = BackupRestoreItem.BNR_CONTENT_VIDEO;
            }
            else if (index == SettingsIndex.EBOOKSETTING)
            {
                ret = BackupRestoreItem.BNR_CONTENT_EBOOK;
            }

            return ret;
        }

        /// <summary>
        /// Reverse of the file-list mapping for the content types listed. Any other content, such
        /// as phonebook, message or navigation, yields TargetFileListIndex.NONE.
        /// </summary>
        private TargetFileListIndex GetTargetFileListIndexFromBackupRestoreContent(BackupRestoreItem content)
        {
            if (content == BackupRestoreItem.BNR_CONTENT_APP)
            {
                return TargetFileListIndex.Application;
            }
            else if (content == BackupRestoreItem.BNR_CONTENT_DRM)
            {
                return TargetFileListIndex.DRM;
            }
            else if (content == BackupRestoreItem.BNR_CONTENT_EBOOK)
            {
                return TargetFileListIndex.Ebook;
            }
            else if (content == BackupRestoreItem.BNR_CONTENT_MUSIC)
            {
                return TargetFileListIndex.Music;
            }
            else if (content == BackupRestoreItem.BNR_CONTENT_PHOTO)
            {
                return TargetFileListIndex.Photo;
            }
            else if (content == BackupRestoreItem.BNR_CONTENT_VIDEO)
            {
                return TargetFileListIndex.Video;
            }
            else if (content == BackupRestoreItem.BNR_CONTENT_OTHER)
            {
                return TargetFileListIndex.Other;
            }
            else if (content == BackupRestoreItem.BNR_CONTENT_SNOTE)
            {
                return TargetFileListIndex.SNote;
            }
            else if (content == BackupRestoreItem.BNR_CONTENT_SMEMO)
            {
                return TargetFileListIndex.SMemo2;
            }
            else if (content == BackupRestoreItem.BNR_CONTENT_S_PLANNER)
            {
                return TargetFileListIndex.TMemo2;
            }

            return TargetFileListIndex.NONE;
        }

        /// <summary>
        /// Maps a settings index to its profile category. Any unlisted index falls through to
        /// SETTINGS_MUSIC, so the result cannot tell an unknown index apart from MUSICSETTING.
        /// </summary>
        private PROFILECATEGORY_BACKUPRESTORE GetSettingCategoryFromIndex(SettingsIndex index)
        {
            if (index == SettingsIndex.MUSICSETTING)
            {
                return PROFILECATEGORY_BACKUPRESTORE.SETTINGS_MUSIC;
            }
            else if (index == SettingsIndex.PHOTOSETTING)
            {
                return PROFILECATEGORY_BACKUPRESTORE.SETTINGS_PHOTO;
            }
            else if (index == SettingsIndex.VIDEOSETTING)
            {
                return PROFILECATEGORY_BACKUPRESTORE.SETTINGS_VIDEO;
            }
            else if (index == SettingsIndex.OTHERSETTING)
            {
                return PROFILECATEGORY_BACKUPRESTORE.SETTINGS_OTHERS;
            }
            else if (index == SettingsIndex.EBOOKSETTING)
            {
                return PROFILECATEGORY_BACKUPRESTORE.SETTINGS_EBOOK;
            }

            return PROFILECATEGORY_BACKUPRESTORE.SETTINGS_MUSIC;
        }

        /// <summary>
        /// Stores in _currentContent the first content found in _checkedItem and returns true.
        /// Returns false and leaves _currentContent unchanged when no BnRIndex maps to a checked
        /// content.
        /// </summary>
        private bool SetCurrentBackupContent()
        {
            bool ret = false;
            GetBnRIndexByBackupRestoreContent(_currentContent);

            // The order is the one Enum.GetValues returns, sorted by underlying value. If
            // Phonebook has a lower value than Photo and both are checked, Phonebook's content is
            // chosen.
            foreach (BnRIndex i in Enum.GetValues(typeof(BnRIndex)))
            {
                BackupRestoreItem _content = GetBnRContentsByBnRIndex(i);
                if (IsContainContentInItem(_content, _checkedItem))
                {
                    _currentContent = _content;
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the file type for the content types listed and otherwise returns oriType
        /// unchanged. BNR_CONTENT_MUSIC, for example, has no case, so music content comes back with
        /// whatever oriType was passed in.
        /// </summary>
        private FILETYPE GetFiletypeByContent(BackupRestoreItem content, FILETYPE oriType)
        {
            FILETYPE ret = oriType;
            switch (content)
            {
                case BackupRestoreItem.BNR_CONTENT_APP:
                    ret = FILETYPE.APP;
                    break;
                case BackupRestoreItem.BNR_CONTENT_BOOKMARK:
                    ret = FILETYPE.BOOKMARK;
                    break;
                case BackupRestoreItem.BNR_CONTENT_CALL:
                    ret = FILETYPE.CALL;
                    break;
                case BackupRestoreItem.BNR_CONTENT_CONFIGURATION:
                    ret = FILETYPE.CONFIGURATION;
                    break;
                case BackupRestoreItem.BNR_CONTENT_DRM:
                    ret = FILETYPE.DRM;
                    break;
                case BackupRestoreItem.BNR_CONTENT_EMAIL:
                    ret = FILETYPE.EMAIL;
                    break;
                case BackupRestoreItem.BNR_CONTENT_MESSAGE:
                    ret = FILETYPE.MESSAGE;
                    break;
                case BackupRestoreItem.BNR_CONTENT_NAVI:
                    ret = FILETYPE.NAVIGATION;
                    break;
                case BackupRestoreItem.BNR_CONTENT_NETWORK:
                    ret = FILETYPE.NETWORK;
                    break;
                case BackupRestoreItem.BNR_CONTENT_MINIDIARY:
                    ret = FILETYPE.MINIDIARY;
                    break;
                case BackupRestoreItem.BNR_CONTENT_PENMEMO:
                    ret = FILETYPE.PENMEMO;
                    break;
                case BackupRestoreItem.BNR_CONTENT_EBOOK:
                    ret = FILETYPE.EBOOK;
                    break;
                // BNR_CONTENT_SMEMO1 maps to SMEMO1 and BNR_CONTENT_SMEMO to SMEMO, while
                // BNR_CONTENT_S_PLANNER maps to TMEMO.
                case BackupRestoreItem.BNR_CONTENT_SMEMO1:
                    ret = FILETYPE.SMEMO1;
                    break;
                case BackupRestoreItem.BNR_CONTENT_SNOTE:
                    ret = FILETYPE.SNOTE;
                    break;
                case BackupRestoreItem.BNR_CONTENT_SMEMO:
                    ret = FILETYPE.SMEMO;
                    break;
                case BackupRestoreItem.BNR_CONTENT_S_PLANNER:
                    ret = FILETYPE.TMEMO;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Groups media types into content types. Three media types fall onto application content,
        /// and any media type without an assignment yields BNR_CONTENT_NULL.
        /// </summary>
        private BackupRestoreItem GetBackupRestoreContentFromMediaType(MEDIATYPE type)
        {
            BackupRestoreItem ret = BackupRestoreItem.BNR_CONTENT_NULL;
            switch (type)
            {
                case MEDIATYPE.WIDER:
                case MEDIATYPE.AGENT_APP:
                case MEDIATYPE.LANGUAGE_PACK:
                    ret = BackupRestoreItem.BNR_CONTENT_APP;
                    break;
                case MEDIATYPE.IMAGE:
                    ret = BackupRestoreItem.BNR_CONTENT_PHOTO;
                    break;
                case MEDIATYPE.MUSIC:
                    ret = BackupRestoreItem.BNR_CONTENT_MUSIC;
                    break;
                case MEDIATYPE.OTHER:
                    ret = BackupRestoreItem.BNR_CONTENT_OTHER;
                    break;
                case MEDIATYPE.VIDEO:
                    ret = BackupRestoreItem.BNR_CONTENT_VIDEO;
                    break;
                case MEDIATYPE.E_BOOK:
                    ret = BackupRestoreItem.BNR_CONTENT_EBOOK;
                    break;
                case MEDIATYPE.SNOTE:
                    ret = BackupRestoreItem.BNR_CONTENT_SNOTE;
                    break;
                case MEDIATYPE.SMEMO:
                    ret = BackupRestoreItem.BNR_CONTENT_SMEMO;
                    break;
                case MEDIATYPE.TMEMO:
                    ret = BackupRestoreItem.BNR_CONTENT_S_PLANNER;
                    break;

                // These listed media types share the default branch, so they yield
                // BNR_CONTENT_NULL exactly as unlisted ones do.
                case MEDIATYPE.LAUNCHER_THEME:
                case MEDIATYPE.CHARGING_PLATE:
                case MEDIATYPE.TTS:
                case MEDIATYPE.TASK:
                case MEDIATYPE.MINIDIARY:
                case MEDIATYPE.SKIN:
                case MEDIATYPE.TEMPLATE:
                default:
                    break;
            }

            return ret;
        }
        /// <summary>
        /// Maps a content type to its dialog index. Content without a case, BNR_CONTENT_NULL
        /// included, falls back to the first value Enum.GetValues returns for BnRIndex, which is
        /// sorted by underlying value.
        /// </summary>
        private BnRIndex GetBnRIndexByBackupRestoreContent(BackupRestoreItem content)
        {
            BnRIndex ret = (BnRIndex)Enum.GetValues(typeof(BnRIndex)).GetValue(0);
            switch (content)
            {
                case BackupRestoreItem.BNR_CONTENT_PHONEBOOK:
                    ret = BnRIndex.Phonebook;
                    break;
                case BackupRestoreItem.BNR_CONTENT_BOOKMARK:
                    ret = BnRIndex.Bookmark;
                    break;
                case BackupRestoreItem.BNR_CONTENT_MEMO:
                    ret = BnRIndex.Memo;
                    break;
                case BackupRestoreItem.BNR_CONTENT_MESSAGE:
                    ret = BnRIndex.Message;
                    break;
                case BackupRestoreItem.BNR_CONTENT_MUSIC:
                    ret = BnRIndex.Music;
                    break;
                case BackupRestoreItem.BNR_CONTENT_PHOTO:
                    ret = BnRIndex.Photo;
                    break;
                case BackupRestoreItem.BNR_CONTENT_VIDEO:
                    ret = BnRIndex.Video;
                    break;
                case BackupRestoreItem.BNR_CONTENT_OTHER:
                    ret = BnRIndex.Others;
                    break;
                case BackupRestoreItem.BNR_CONTENT_EMAIL:
                    ret = BnRIndex.Email;
                    break;
                case BackupRestoreItem.BNR_CONTENT_ACCOUNT:
                    ret = BnRIndex.Account;
                    break;
                case BackupRestoreItem.BNR_CONTENT_NAVI:
                    ret = BnRIndex.Navigation;
                    break;
                case BackupRestoreItem.BNR_CONTENT_DRM:
                    ret = BnRIndex.DRM;
                    break;
                case BackupRestoreItem.BNR_CONTENT_CONFIGURATION:
                    ret = BnRIndex.Configuration;
                    break;
                case BackupRestoreItem.BNR_CONTENT_TASK:
                    ret = BnRIndex.Task;
                    break;
                case BackupRestoreItem.BNR_CONTENT_CALENDAR:
                    ret = BnRIndex.Calendar;
                    break;
                case BackupRestoreItem.BNR_CONTENT_NETWORK:
                    ret = BnRIndex.Network;
                    break;
                case BackupRestoreItem.BNR_CONTENT_APP:
                    ret = BnRIndex.Application;
                    break;
                case BackupRestoreItem.BNR_CONTENT_CALL:
                    ret = BnRIndex.Call;
                    break;
                case BackupRestoreItem.BNR_CONTENT_PENMEMO:
                    ret = BnRIndex.PenMemo;
                    break;
                case BackupRestoreItem.BNR_CONTENT_MINIDIARY:
                    ret = BnRIndex.Minidiary;
                    break;
                case BackupRestoreItem.BNR_CONTENT_SNOTE:
                    ret = BnRIndex.SNote;
                    break;
                case BackupRestoreItem.BNR_CONTENT_EBOOK:
                    ret = BnRIndex.EBook;
                    break;
                // The pairing here is offset: SMEMO1 goes to SMemo, SMEMO to SMemo2, S_PLANNER to
                // TMemo2 and NAVI2 to SPlanner. Content and index names therefore cannot be
                // matched by spelling alone.
                case BackupRestoreItem.BNR_CONTENT_SMEMO1:
                    ret = BnRIndex.SMemo;
                    break;
                case BackupRestoreItem.BNR_CONTENT_SMEMO:
                    ret = BnRIndex.SMemo2;
                    break;
                case BackupRestoreItem.BNR_CONTENT_S_PLANNER:
                    ret = BnRIndex.TMemo2;
                    break;
                case BackupRestoreItem.BNR_CONTENT_NAVI2:
                    ret = BnRIndex.SPlanner;
                    break;
            }

            return ret;
        }
    }
}
