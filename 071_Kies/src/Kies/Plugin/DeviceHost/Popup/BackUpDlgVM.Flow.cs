using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Kies.Common.MDG;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.Plugin.DeviceHost.Popup.Converter;
using Kies.UI.Dialogs;
using Microsoft.Win32;

namespace Kies.Plugin.DeviceHost.Popup
{
    // The backup view model's steps between its pieces: the device's ready answer, the listing,
    // the transfers and the result.
    public partial class BackUpDlgVM
    {
        #region Checked items

        /// <summary>The kinds whose rows are checked on the backup screen (BackupRestoreItem flags).</summary>
        private uint GetCheckedItem()
        {
            uint checkedItem = 0;
            if (BackupItemProperty == null || BackupItemProperty.BackupContentList == null)
            {
                return checkedItem;
            }
            foreach (BackupContent row in BackupItemProperty.BackupContentList)
            {
                if (row != null && row.IsChecked && row.IsVisibleItem)
                {
                    checkedItem |= (uint)row.BnRContentType;
                }
            }
            return checkedItem;
        }

        /// <summary>A row's check changed: the checked kinds are read again.</summary>
        public void RefreshAllCheckitems()
        {
            _checkedItem = GetCheckedItem();
        }

        /// <summary>The Application row's check changed: every listed application follows it.</summary>
        public void ApplicationCheckItem()
        {
            if (_appListManager != null && BackupItemProperty != null && BackupItemProperty.BackupContentList != null)
            {
                BackupContent row = BackupItemProperty.BackupContentList.FirstOrDefault(m => m != null && m.BnRContentType == BackupRestoreItem.Application1_0);
                if (row != null)
                {
                    for (int i = 0; i < _appListManager.GetApplicationListCount(); i++)
                    {
                        _appListManager.ChangeCheckedStatus(row.IsChecked, i);
                    }
                    OnPropertyChanged("CheckedAppSize");
                    OnPropertyChanged("CheckedAppCount");
                }
            }
            RefreshAllCheckitems();
        }

        /// <summary>
        /// The calendar's (bSchedule) or the task's row changed. On an S Planner device calendar
        /// and tasks are one store, so the other row takes the same check.
        /// </summary>
        public void ScheduleCheckItems(bool bSchedule)
        {
            if (_bSupportSplanner && BackupItemProperty != null && BackupItemProperty.BackupContentList != null)
            {
                BackupRestoreItem changed = bSchedule ? GetBnRContentsByBnRIndex(BnRIndex.Calendar) : GetBnRContentsByBnRIndex(BnRIndex.Task);
                BackupRestoreItem other = bSchedule ? GetBnRContentsByBnRIndex(BnRIndex.Task) : GetBnRContentsByBnRIndex(BnRIndex.Calendar);
                BackupContent changedRow = BackupItemProperty.BackupContentList.FirstOrDefault(m => m != null && m.BnRContentType == changed);
                BackupContent otherRow = BackupItemProperty.BackupContentList.FirstOrDefault(m => m != null && m.BnRContentType == other);
                if (changedRow != null && otherRow != null && otherRow.IsChecked != changedRow.IsChecked)
                {
                    otherRow.IsChecked = changedRow.IsChecked;
                }
            }
            RefreshAllCheckitems();
        }

        #endregion

        #region Profile, names and file types

        /// <summary>The device's profile declares the category.</summary>
        private bool IsExistInDeviceProfile(PROFILECATEGORY_BACKUPRESTORE category)
        {
            return _deviceProfile != null && _deviceProfile.GetFieldInfo((int)category) != null;
        }

        /// <summary>The device's backup profile holds the kind.</summary>
        private bool IsExistInProfileList(BackupRestoreItem content)
        {
            return _listBnRProfileInfo != null && _listBnRProfileInfo.Exists(m => m != null && m.contentValue == content);
        }

        /// <summary>The kind's name as the backup screen shows it.</summary>
        private string GetResourceStringByBnRIndex(BnRIndex index)
        {
            return new BRTypeToolTipConverter().Convert(GetBnRContentsByBnRIndex(index), typeof(string), null, null) as string;
        }

        /// <summary>The usage report's backup action of the kind (Backup_cat_ and the kind's name).</summary>
        private BackUpAction GetSubCategory(BnRIndex index)
        {
            return (BackUpAction)Enum.Parse(typeof(BackUpAction), "Backup_cat_" + index.ToString(), true);
        }

        /// <summary>The media kinds whose files are listed on the device (music, photo, video, others).</summary>
        private bool IsMultimediaFiles(BackupRestoreItem content)
        {
            return content == BackupRestoreItem.BNR_CONTENT_MUSIC
                || content == BackupRestoreItem.BNR_CONTENT_PHOTO
                || content == BackupRestoreItem.BNR_CONTENT_VIDEO
                || content == BackupRestoreItem.BNR_CONTENT_OTHER;
        }

        /// <summary>The file type of a media settings file (the reverse of GetSettingIndexNFiletypeFromOrigFiletype's input).</summary>
        private FILETYPE GetFileTypeFromSettingIndex(SettingsIndex index)
        {
            switch (index)
            {
                case SettingsIndex.MUSICSETTING:
                    return FILETYPE.MTP_OBJ_FORMAT_MUSICSETTING;
                case SettingsIndex.PHOTOSETTING:
                    return FILETYPE.MTP_OBJ_FORMAT_PHOTOSETTING;
                case SettingsIndex.VIDEOSETTING:
                    return FILETYPE.MTP_OBJ_FORMAT_VIDEOSETTING;
                case SettingsIndex.OTHERSETTING:
                    return FILETYPE.MTP_OBJ_FORMAT_OTHERSETTING;
                case SettingsIndex.EBOOKSETTING:
                    return FILETYPE.MTP_OBJ_FORMAT_EBOOKSETTING;
            }
            return FILETYPE.MTP_OBJ_FORMAT_UNDEFINED;
        }

        /// <summary>
        /// A device file's type: an application of the list by its category, any other file by its
        /// extension. An unknown extension gives MTP_OBJ_FORMAT_UNDEFINED.
        /// </summary>
        internal static FILETYPE GetFileType(string path, BnRApplicationListManager appListManager)
        {
            string category = "";
            if (appListManager != null && appListManager.PlatForm != null && appListManager._ListAppListInfo != null
                && appListManager.IsExistInXMLList(path, ref category))
            {
                switch (category)
                {
                    case "widget":
                        return FILETYPE.WIDGET_SBU;
                    case "java":
                        return FILETYPE.JAVA_ITEM;
                    default:
                        return FILETYPE.APPLICATION_WGT;
                }
            }

            switch (Path.GetExtension(path).TrimStart('.').ToLowerInvariant())
            {
                case "jpg": case "jpeg": return FILETYPE.FILETYPE_JPG;
                case "gif": return FILETYPE.FILETYPE_GIF;
                case "bmp": return FILETYPE.FILETYPE_BMP;
                case "wbmp": return FILETYPE.FILETYPE_WBMP;
                case "png": return FILETYPE.FILETYPE_PNG;
                case "tif": case "tiff": return FILETYPE.FILETYPE_TIF;
                case "dng": return FILETYPE.MTP_OBJ_FORMAT_DNG;
                case "mp3": return FILETYPE.FILETYPE_MP3;
                case "aac": return FILETYPE.FILETYPE_AAC;
                case "amr": return FILETYPE.FILETYPE_AMR;
                case "m4a": return FILETYPE.FILETYPE_M4A;
                case "wav": return FILETYPE.FILETYPE_WAV;
                case "wma": return FILETYPE.FILETYPE_WMA;
                case "ogg": return FILETYPE.FILETYPE_OGG;
                case "oga": return FILETYPE.FILETYPE_OGA;
                case "mid": case "midi": return FILETYPE.FILETYPE_MID;
                case "qcp": return FILETYPE.FILETYPE_QCP;
                case "mmf": return FILETYPE.FILETYPE_MMF;
                case "imy": return FILETYPE.FILETYPE_IMY;
                case "3ga": return FILETYPE.FILETYPE_3GA;
                case "flac": return FILETYPE.FILETYPE_FLAC;
                case "mp4": return FILETYPE.FILETYPE_MP4;
                case "m4v": return FILETYPE.FILETYPE_M4V;
                case "avi": return FILETYPE.FILETYPE_AVI;
                case "mpg": case "mpeg": return FILETYPE.FILETYPE_MPG;
                case "divx": return FILETYPE.FILETYPE_DIVX;
                case "asf": return FILETYPE.FILETYPE_ASF;
                case "wmv": return FILETYPE.FILETYPE_WMV;
                case "3gp": return FILETYPE.FILETYPE_3GP;
                case "3g2": return FILETYPE.FILETYPE_3GPP2;
                case "mov": return FILETYPE.FILETYPE_MOV;
                case "k3g": return FILETYPE.FILETYPE_K3G;
                case "skm": return FILETYPE.FILETYPE_SKM;
                case "mkv": return FILETYPE.FILETYPE_MKV;
                case "flv": return FILETYPE.FILETYPE_FLV;
                case "rm": return FILETYPE.FILETYPE_RM;
                case "rmvb": return FILETYPE.FILETYPE_RMVB;
                case "svi": return FILETYPE.FILETYPE_SVI;
                case "swf": return FILETYPE.FILETYPE_SWF;
                case "webm": return FILETYPE.FILETYPE_WEBM;
                case "vcs": return FILETYPE.MTP_OBJ_FORMAT_VCALENDAR1;
                case "vcf": return FILETYPE.MTP_OBJ_FORMAT_VCARD3;
                case "xml": return FILETYPE.MTP_OBJ_FORMAT_XML_DOCUMENT;
                case "txt": return FILETYPE.MTP_OBJ_FORMAT_TEXT;
                case "htm": case "html": return FILETYPE.MTP_OBJ_FORMAT_HTML;
                case "exe": return FILETYPE.MTP_OBJ_FORMAT_WINEXEC;
                case "apk": return FILETYPE.MTP_OBJ_FORMAT_EXECUTABLE;
                case "jar": case "jad": return FILETYPE.JAVA_ITEM;
                case "wgt": return FILETYPE.WIDGET_SBU;
                case "epub": return FILETYPE.FILETYPE_EBOOK;
            }
            return FILETYPE.MTP_OBJ_FORMAT_UNDEFINED;
        }

        /// <summary>
        /// The media kind of a file type: pictures, sound, video, the note and book kinds, and the
        /// application kinds (WIDER); anything else is undefined.
        /// </summary>
        internal static MEDIATYPE GetMediaType(FILETYPE type)
        {
            switch (type)
            {
                case FILETYPE.FILETYPE_JPG:
                case FILETYPE.FILETYPE_JPEG:
                case FILETYPE.FILETYPE_GIF:
                case FILETYPE.FILETYPE_BMP:
                case FILETYPE.FILETYPE_WBMP:
                case FILETYPE.FILETYPE_PNG:
                case FILETYPE.FILETYPE_TIF:
                case FILETYPE.FILETYPE_PIC:
                    return MEDIATYPE.IMAGE;
                case FILETYPE.FILETYPE_MP3:
                case FILETYPE.FILETYPE_AAC:
                case FILETYPE.FILETYPE_AMR:
                case FILETYPE.FILETYPE_M4A:
                case FILETYPE.FILETYPE_WAV:
                case FILETYPE.FILETYPE_WMA:
                case FILETYPE.FILETYPE_OGG:
                case FILETYPE.FILETYPE_OGA:
                case FILETYPE.FILETYPE_MID:
                case FILETYPE.FILETYPE_QCP:
                case FILETYPE.FILETYPE_MMF:
                case FILETYPE.FILETYPE_MA2:
                case FILETYPE.FILETYPE_MA3:
                case FILETYPE.FILETYPE_MA4:
                case FILETYPE.FILETYPE_MA5:
                case FILETYPE.FILETYPE_MA7:
                case FILETYPE.FILETYPE_IMY:
                case FILETYPE.FILETYPE_3GA:
                case FILETYPE.FILETYPE_FLAC:
                    return MEDIATYPE.MUSIC;
                case FILETYPE.FILETYPE_MP4:
                case FILETYPE.FILETYPE_M4V:
                case FILETYPE.FILETYPE_AVI:
                case FILETYPE.FILETYPE_MPG:
                case FILETYPE.FILETYPE_DIVX:
                case FILETYPE.FILETYPE_ASF:
                case FILETYPE.FILETYPE_WMV:
                case FILETYPE.FILETYPE_3GP:
                case FILETYPE.FILETYPE_MOV:
                case FILETYPE.FILETYPE_K3G:
                case FILETYPE.FILETYPE_SWF:
                case FILETYPE.FILETYPE_RM:
                case FILETYPE.FILETYPE_SVI:
                case FILETYPE.FILETYPE_RMVB:
                case FILETYPE.FILETYPE_MKV:
                case FILETYPE.FILETYPE_FLV:
                case FILETYPE.FILETYPE_SKM:
                case FILETYPE.FILETYPE_3GPP:
                case FILETYPE.FILETYPE_3GPP2:
                case FILETYPE.FILETYPE_WEBM:
                    return MEDIATYPE.VIDEO;
                case FILETYPE.FILETYPE_EBOOK:
                    return MEDIATYPE.E_BOOK;
                case FILETYPE.FILETYPE_SNOTE:
                    return MEDIATYPE.SNOTE;
                case FILETYPE.FILETYPE_SMEMO:
                    return MEDIATYPE.SMEMO;
                case FILETYPE.TMEMO:
                    return MEDIATYPE.TMEMO;
                case FILETYPE.FILETYPE_MINIDIARY:
                    return MEDIATYPE.MINIDIARY;
                case FILETYPE.FILETYPE_APPLICATION:
                case FILETYPE.APPLICATION_WGT:
                case FILETYPE.FILETYPE_JAVA:
                case FILETYPE.FILETYPE_WIDGET:
                case FILETYPE.NO_DRM:
                case FILETYPE.MTP_OBJ_FORMAT_EXECUTABLE:
                case FILETYPE.MTP_OBJ_FORMAT_NONE_EXECUTABLE:
                case FILETYPE.MTP_OBJ_FORMAT_UNDEFINED_FIRMWARE:
                    return MEDIATYPE.WIDER;
            }
            return MEDIATYPE.MEDIA_TYPE_UNDEFINED;
        }

        #endregion

        #region Dialog state

        /// <summary>
        /// Sets up the state of one run (the reverse of DeInitDialog): counters, lists and blocks
        /// start empty, and the device's volumes are read again.
        /// </summary>
        private void InitDialog()
        {
            _mtpFileCount = 0;
            _fileCount = 0;
            _totalTransferFileCount = 0;
            _tempCount = 0;
            volumeCount = 0;
            _numberOfApp = 0;
            _numberOfAppFail = 0;
            _bTransferStarted = false;

            _deviceConnectionListHidden = new List<IDeviceConnectionInfo>();
            _listContentType = new List<CalleVex.Common.Data.EContentsType>();
            _SBUTempFileItemList = new List<SBUFile>();
            _listPlaylistFiles = new List<string>();
            excludePaths = new List<string>();
            _playListManager = new PlayListManager();
            _sbuManager = new SBUManager();
            _stBnRContentBlock = new BnRContentBlock();
            _stBnREventMsg._phonebookEventMsg = "";
            _stBnREventMsg._calendarEventMsg = "";
            _stBnREventMsg._taskEventMsg = "";
            _stBnREventMsg._memoEventMsg = "";
            SbuPackageState = SbuPackaging.NotStarted;

            if (BackupItemProperty != null)
            {
                BackupItemProperty.ProgressValue = 0;
                BackupItemProperty.ProgressString = "0%";
            }

            GetConnectionList();
        }

        /// <summary>Writes "FALSE" for every kind under the backup file's key; the run sets "TRUE" for what it saves.</summary>
        private void SetRegistryValueFalseAll()
        {
            foreach (BnRIndex index in Enum.GetValues(typeof(BnRIndex)))
            {
                RegistryManager.SetValue<string>(_regRoot, index.ToString(), "FALSE", RegistryValueKind.String);
            }
        }

        /// <summary>
        /// The popup closes: the device's backup session ends, its events and the window hook are
        /// let go, and the run's state is released.
        /// </summary>
        public void UnInitialize()
        {
            if (_deviceHelper != null)
            {
                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupEventToListing);
                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupEvent);
                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                _deviceHelper.BackupRestoreDeInit();
            }
            if (_hWndSource != null)
            {
                _hWndSource.RemoveHook(new HwndSourceHook(WndProc));
                _hWndSource = null;
            }
            DeInitDialog();
        }

        /// <summary>The PIMS export posts its counts (done, total) with the registered message.</summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (regmessage != 0 && (uint)msg == regmessage)
            {
                DisplayNotifyBackupTransfer(wParam.ToInt32(), lParam.ToInt32());
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>Moves the popup to a step; on the result step the bars go and the X button closes again.</summary>
        public void uiChangeStep(StepLevel step)
        {
            CurrentStep = step;
            if (step == StepLevel.Step2)
            {
                VisiBilityStep2Prg = Visibility.Visible;
                VisiBilityStep2PrgCross = Visibility.Collapsed;
            }
            else if (step == StepLevel.Step3)
            {
                VisiBilityStep2Prg = Visibility.Collapsed;
                VisiBilityStep2PrgCross = Visibility.Collapsed;
                if (BackupUI != null)
                {
                    BackupUI.SetXButtonEnable(true);
                }
            }
        }

        /// <summary>
        /// Reports the run's state to an Import/Export caller, which waits on UpdateBnREvent (the
        /// backup side of RestoreDlgVM.SetRestoreResult). content 0 names the kind being saved.
        /// </summary>
        private void SetBackupResult(int progressValue, BackupRestoreState state, uint content)
        {
            if (Caller != (int)BackUpAndRestoreCaller.ImportExport || _devicehost == null)
            {
                return;
            }
            if (_deviceHelper != null && _deviceHelper.BnRResultState != null)
            {
                _deviceHelper.BnRResultState.progressValue = progressValue;
                _deviceHelper.BnRResultState.BnRmode = BackupRestoreMode.ModeBackup;
                _deviceHelper.BnRResultState.BnRContent = content == 0 ? _currentContent : (BackupRestoreItem)content;
                if (state == BackupRestoreState.Success)
                {
                    _deviceHelper.BnRResultState.taskStatus = Kies.Interface.MainUI.TaskStatus.OK;
                }
                else if (state == BackupRestoreState.Failed)
                {
                    _deviceHelper.BnRResultState.taskStatus = Kies.Interface.MainUI.TaskStatus.ERROR;
                }
                else
                {
                    _deviceHelper.BnRResultState.taskStatus = Kies.Interface.MainUI.TaskStatus.RUNNING;
                }
            }
            Log(string.Format("SetBackupResult {0} : {1}%, {2}", _currentContent, progressValue, state));
            _devicehost.UpdateBnREvent.Set();
        }

        /// <summary>
        /// The run stops with the message: the result step shows it as failed, or as partly saved
        /// when bPartial is set.
        /// </summary>
        private void DisplayFailPopup(string message, bool bPartial)
        {
            KiesMessageBox.Show(message, Res.MNU_Backup, MessageBoxButton.OK);
            bCancelOperation = true;
            IsBackupFailed = !bPartial;
            IsPartialTransferred = bPartial;
            uiChangeStep(StepLevel.Step3);
            SetBackupResult(0, BackupRestoreState.Failed, 0);
        }

        /// <summary>Cancel: a running backup is stopped on the device, and the popup closes without a result.</summary>
        public void BackUpCancelCommand_Excute()
        {
            Log("BackUpCancelCommand_Excute(+)");
            dialogResult = false;
            try
            {
                if (CurrentStep == StepLevel.Step2)
                {
                    bCancelOperation = true;
                    _deviceHelper.BackupCancel();
                }
            }
            catch (Exception err)
            {
                Log("BackUpCancelCommand_Excute(Exception) " + err.Message);
            }

            IPopupFrame frame = BackupUI as IPopupFrame;
            if (frame != null)
            {
                frame.Close();
            }
            Log("BackUpCancelCommand_Excute(-)");
        }

        #endregion

        #region Ready and listing

        /// <summary>The checked applications for the device's application ready request ("length,id;" each).</summary>
        private string BackupApplicationReadyParam
        {
            get
            {
                string param = "";
                for (int i = 0; i < _appListManager.GetApplicationListCount(); i++)
                {
                    BnRApplicationInfo info = _appListManager.GetApplicationElement(i);
                    if (info != null && info.IsChecked)
                    {
                        param += String.Format("{0},{1};", info.ApplicationID.Length, info.ApplicationID);
                    }
                }
                return param;
            }
        }

        /// <summary>
        /// The device's answer to the backup ready request (or, for Import/Export, the one the host
        /// kept), and the application list's replies ("APPLIST:..."). Once the device is ready,
        /// the kinds it cannot give are dropped (the user may stop there), the applications are
        /// prepared on an Android device, and the listing starts.
        /// </summary>
        private void BackupEventToListing(object sender, BackupRestoreEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            try
            {
                if (e.EventStringMessage != null && e.EventStringMessage.StartsWith("APPLIST:"))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => ApplicationListingEvent(e)));
                    return;
                }

                switch (e.BnRState)
                {
                    case BackupRestoreState.Busy:
                    case BackupRestoreState.Retry:
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Thread.Sleep(1000);
                            _deviceHelper.BackupReady(_checkedItem);
                        }));
                        return;
                    case BackupRestoreState.Waiting:
                        return;
                }

                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupEventToListing);

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (bCancelOperation)
                    {
                        return;
                    }
                    if (e.BnRState == BackupRestoreState.Failed || e.BnRState == BackupRestoreState.DRM_FAIL
                        || e.BnRState == BackupRestoreState.ReadOnly || e.BnRState == BackupRestoreState.UNSUPPORT_OSP_MODEL)
                    {
                        DisplayFailPopup(Res.MSG_BackupFailByUnexprectedErrorMessage, false);
                        return;
                    }

                    // Kinds the device answers as not available are dropped from this backup.
                    int available = GetAvailableBackupItemStatus(e.EventStringMessage);
                    if (available > 0)
                    {
                        uint prepared = _checkedItem & ~(uint)available;
                        foreach (BnRIndex index in Enum.GetValues(typeof(BnRIndex)))
                        {
                            BackupRestoreItem content = GetBnRContentsByBnRIndex(index);
                            if (!IsMultimediaFiles(content) && index != BnRIndex.Application && IsContainContentInItem(content, prepared))
                            {
                                _discardItem |= (uint)content;
                            }
                        }
                        if (_discardItem != 0)
                        {
                            SetDiscardItemStatus();
                            if (ShowContinuePopup() != MessageBoxResult.Yes)
                            {
                                _isCanceledByPopup = true;
                                BackUpCancelCommand_Excute();
                                return;
                            }
                            _checkedItem &= ~_discardItem;
                        }
                    }

                    if (IsContainContentInItem(BackupRestoreItem.Application1_0, _checkedItem)
                        && _appListManager != null && _appListManager.PlatForm != null && _appListManager.PlatForm.Contains("android")
                        && _appListManager.GetCheckedApplicationListCount() > 0)
                    {
                        _applicationTotalSize = _appListManager.GetCheckedApplicationSize();
                        _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                        _deviceHelper.BackupApplicationReady(BackupApplicationReadyParam);
                        return;
                    }
                    CallListAllFiles(e);
                }));
            }
            catch (Exception ex)
            {
                Log("BackupEventToListing : " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>The device is ready: the folders of the checked kinds are listed on it.</summary>
        private void CallListAllFiles(BackupRestoreEventArgs e)
        {
            Log("CallListAllFiles : " + (e == null ? "" : e.EventStringMessage));
            volumeCount = 0;
            ListingAllFiles();
        }

        /// <summary>Hands the application list's text to the list manager under its drive kind (APP, JAVA, WIDGET).</summary>
        private void ParseXMLDataToApplicationInfo(string appdata, string driveName)
        {
            _appListManager.MakeXMLBody(appdata, driveName);
        }

        /// <summary>Asks the device for an application list (0 phone, 2 internal drive, 4 SD card); the reply comes to BackupEventToListing.</summary>
        private void LoadApplicationListXML(int loadType)
        {
            _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(BackupEventToListing);
            _deviceHelper.BackupApplicationList((uint)loadType, "");
        }

        /// <summary>Asks the device for one application's details (load type 1, 3 or 5).</summary>
        private void LoadApplicationInfoDetail(string applicationID, int loadType)
        {
            _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(BackupEventToListing);
            _deviceHelper.BackupApplicationList((uint)loadType, applicationID);
        }

        /// <summary>
        /// One listed file, or the end of one listed folder. Each file goes through MakeBlock; when
        /// the last folder ends, the backup flow goes on with the count of files found.
        /// </summary>
        private bool ListCallBack(CallbackInfo info)
        {
            if (info == null || bCancelOperation)
            {
                return false;
            }

            if (info.Status == CallStatus.FinalMessage || info.Status == CallStatus.Success
                || info.Status == CallStatus.Error || info.Status == CallStatus.End)
            {
                if (info.Error != CallError.None)
                {
                    Log("ListCallBack : listing ended with " + info.Error.ToString());
                }
                volumeCount--;
                if (volumeCount <= 0)
                {
                    volumeCount = 0;
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => CallBackupEvent(_fileCount.ToString() + ";")));
                }
                return true;
            }

            if (info.FileInfo != null && !string.IsNullOrEmpty(info.FileInfo.Path) && !info.FileInfo.IsDirectory)
            {
                MakeBlock(info);
            }
            return true;
        }

        /// <summary>
        /// The listing is over: its result ("count;") goes to the backup flow as the device's
        /// events do, and the device's later events for the kinds come to BackupEvent.
        /// </summary>
        private void CallBackupEvent(string message)
        {
            BackupRestoreEventArgs args = new BackupRestoreEventArgs(BackupRestoreMode.Default);
            args.BnRState = BackupRestoreState.Result;
            args.EventStringMessage = message;
            _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupEvent);
            _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(BackupEvent);
            BackupEvent(this, args);
        }

        /// <summary>
        /// A device answer that ends a step (the listing's result or a kind's export): the
        /// transfers start once, kind after kind.
        /// </summary>
        private void BackupEventDefault(BackupRestoreEventArgs e)
        {
            if (bCancelOperation || _bTransferStarted)
            {
                return;
            }
            _bTransferStarted = true;
            Log("BackupEventDefault : transfers start, listed " + e.EventStringMessage);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                uiChangeStep(StepLevel.Step2);
                ChangeProgressBar(ProgressBarSelect.NormalProgress);
                NextBackupContent();
            }));
        }

        #endregion

        #region Transfers

        private static bool IsTransferEnd(CallStatus status)
        {
            return status == CallStatus.End || status == CallStatus.Success || status == CallStatus.ALL_COMPLETED
                || status == CallStatus.FinalMessage || status == CallStatus.Error || status == CallStatus.Cancel
                || status == CallStatus.Send_Finished;
        }

        /// <summary>
        /// The transfers' callback: a file (or a kind with nothing to copy) is done. The next file
        /// or kind follows; a lost connection stops the backup.
        /// </summary>
        private bool BackupTransferProcCallBackAll(CallbackInfo info)
        {
            if (info == null)
            {
                return false;
            }
            if (!IsTransferEnd(info.Status))
            {
                return !bCancelOperation;
            }
            Application.Current.Dispatcher.BeginInvoke(new Action(() => OnTransferEnd(info)));
            return true;
        }

        private void OnTransferEnd(CallbackInfo info)
        {
            if (bCancelOperation)
            {
                return;
            }
            if (info.Error == CallError.DeviceConnectionFail || info.Error == CallError.Disconnected)
            {
                DisplayFailPopup(Res.MSG_BackupFailByDisconnectMessage, false);
                return;
            }

            bool synthetic = info.Status == CallStatus.ALL_COMPLETED || info.Status == CallStatus.FinalMessage;
            if (!synthetic)
            {
                _tempCount++;
                DisplayNotifyBackupTransfer(_tempCount, _totalTransferFileCount);
            }
            bool failed = info.Error != CallError.None;
            if (failed)
            {
                Log(string.Format("Transfer of {0} ended with {1}", _currentContent, info.Error));
                if (!synthetic)
                {
                    IsPartialTransferred = true;
                }
            }
            // The kind's last file is done (its bit is off); a kind whose step ended it with a
            // failure and no copy (an empty application choice) keeps the state that step gave it.
            if (!IsContainContentInItem(_currentContent, _checkedItem) && !(synthetic && failed))
            {
                ChangeContentState(_currentContent, failed ? BackupState.Failed : BackupState.Success);
            }
            NextBackupContent();
        }

        /// <summary>The next checked kind is transferred; when none is left the backup file is made.</summary>
        private void NextBackupContent()
        {
            if (bCancelOperation)
            {
                return;
            }
            if (SetCurrentBackupContent())
            {
                UploadAll();
                return;
            }
            FinishBackup();
        }

        /// <summary>
        /// Ends the device's backup and makes the backup file (Import/Export keeps the copied files
        /// and ends the device's backup itself), then shows the result.
        /// </summary>
        private void FinishBackup()
        {
            _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupEvent);
            uint errors = 0;
            if (Caller != (int)BackUpAndRestoreCaller.ImportExport)
            {
                _deviceHelper.BackupFinish();
                errors = MakeSBUFile();
                if (errors == 0)
                {
                    DeleteFolder(_tempPath);
                }
            }
            SbuPackageState = SbuPackaging.Complete;
            ChangeProgressBar(ProgressBarSelect.NormalProgress);

            IsBackupFailed = errors != 0;
            dialogResult = errors == 0;
            if (_discardItem != 0)
            {
                SetDiscardItemStatus();
            }
            IsPartialTransferred = IsPartialTransferred || _discardItem != 0 || _numberOfAppFail > 0;
            uiChangeStep(StepLevel.Step3);
            SetBackupResult(100, errors == 0 ? BackupRestoreState.Success : BackupRestoreState.Failed, 0);
        }

        /// <summary>
        /// Where the current application's file is copied from and to: its device path without the
        /// drive, the work folder that mirrors its folder, and the hidden volume of its drive (the
        /// OSP volume when none matches).
        /// </summary>
        private IDeviceConnectionInfo PrepareForTransfer(out string devicePath, out string localPath)
        {
            string appPath = _currentapplication.ApplicationFullPath;
            devicePath = TrimDriveLetterFromFullPath(appPath);
            int lastslashpos = devicePath.LastIndexOf("\\");

            localPath = _tempPath;
            if (Caller == (int)BackUpAndRestoreCaller.ImportExport)
            {
                localPath = localPath + @"\" + _currentContent.ToString();
            }
            localPath += (lastslashpos == -1 ? devicePath : devicePath.Substring(0, lastslashpos));

            IDeviceConnectionInfo coninfo = null;
            GetHiddenDriveConInfo(_appListManager.GetApplicationDrvName(appPath), ref coninfo);
            if (coninfo == null)
            {
                coninfo = _deviceConnectionOSP;
            }
            return coninfo;
        }

        /// <summary>
        /// An application's file is copied: the next checked application starts on the device; after
        /// the last one the application kind is done and the next kind follows.
        /// </summary>
        private bool BackupTransferProcCallBackApplication(CallbackInfo info)
        {
            if (info == null)
            {
                return false;
            }
            if (!IsTransferEnd(info.Status))
            {
                return !bCancelOperation;
            }
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (bCancelOperation)
                {
                    return;
                }
                if (info.Error != CallError.None)
                {
                    _numberOfAppFail++;
                }
                if (_currentapplication != null)
                {
                    _appListManager.SetTransferredApplication(_currentapplication.ApplicationFullPath);
                }
                DisplayNotifyBackupTransfer(_numberOfApp, _appListManager.GetCheckedApplicationListCount());

                _currentapplication = GetNextApplicationInfo();
                if (_currentapplication != null)
                {
                    _applicationStartRetry = 0;
                    _deviceHelper.BackupApplicationStart(String.Format("{0},{1};", _currentapplication.ApplicationID.Length, _currentapplication.ApplicationID));
                    return;
                }

                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                RemoveApplicationCheckItem();
                BackupTransferProcCallBackAll(new CallbackInfo(CallError.NONE, CallStatus.ALL_COMPLETED, "android", 0, 0, null));
            }));
            return true;
        }

        #endregion
    }
}
