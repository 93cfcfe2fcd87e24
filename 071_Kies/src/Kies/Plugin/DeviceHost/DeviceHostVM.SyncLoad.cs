/*
 * Loads the saved sync settings of the device host into this view model's bindable properties and
 * decides which sync sections the device can offer. It also supplies the commands for folder
 * transfer and the firmware popups, and the automatic sync start. SetSyncLoad is the entry point:
 * SetSyncProperty copies the settings and, through SetSyncMemoryPriority and SelectMemory, picks
 * the device memory. PimsSyncLoad then sets the contacts, calendar, to-do and memo visibility.
 * Calendar, to-do and memo checks also depend on Outlook being found in the registry by
 * GetOutlookVerFromRegistry. The cached _isSupportToDo flag and the host's SelectConnectionInfo
 * and SavedMemoryIndex are shared between these methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Kies.MVVM;
using Kies.UI.Dialogs;
using Kies.Interface;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Util;
using Microsoft.Win32;
using Kies.Interface.Sync;
using Kies.Common;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.MainUI;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceService;
using DeviceDataServiceLib;
using DeviceHost.Popup;
using Kies.Plugin.MDGLib;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : Kies.MVVM.ViewModelBase, IDisposable, IMultimediaSync, IHasChildContextMenu, IShowLoadingAnimation
    {
        /// <summary>
        /// Created on first access and then reused, so every binding gets the same command
        /// instance; it can always execute.
        /// </summary>
        public ICommand FolderToDeviceCommand
        {
            get
            {
                if (this._folderToDeviceCommand == null)
                {
                    this._folderToDeviceCommand = new RelayCommand(new Action<object>(this.FolderToDeviceCommand_Execute), (object canexecute) => true);
                }
                return this._folderToDeviceCommand;
            }
        }
        /// <summary>
        /// The command parameter is taken as the target connection; anything else gives null, and
        /// that null is passed on to the transfer unchanged.
        /// </summary>
        public void FolderToDeviceCommand_Execute(object sender)
        {
            IDeviceConnectionInfo info = sender as IDeviceConnectionInfo;
            IOpenFolderDialog iOpenFolderDialog = this.DeviceHost.PluginHost.CommonDialog.OpenFolderDlg;
            bool isDialogResult = true;
            // A cancelled folder dialog ends the command with no transfer.
            isDialogResult = iOpenFolderDialog.ShowDialog();
            if (!isDialogResult)
                return;

            // Only the folder's own files are listed, not those in subfolders, and an empty folder
            // ends the command.
            DirectoryInfo dir = new DirectoryInfo(iOpenFolderDialog.SelectedPath);
            int count = dir.GetFiles().Length;
            if (count == 0)
                return;

            string[] filenames = new string[count];
            count = 0;
            // Each full path is stored in listing order; the counter is reset so it can serve as
            // the write position.
            foreach(FileInfo file in dir.GetFiles())
            {
                filenames[count++] = file.FullName;
            }
            
            // All paths go to the device helper in one request, flagged as a file-to-phone
            // transfer.
            this.DeviceHost.DeviceHelper.TransferToDevice(new TransferDeviceASyncParam(info, filenames, null), TransferDeviceASyncFlag.TransferDeviceASync_FileToPhone);
        }

        /// <summary>
        /// Built once on first access; the command parameter is ignored and it can always execute.
        /// </summary>
        public ICommand FUSStartCommand
        {
            get
            {
                if (this._FUSStartCommand == null)
                {
                    this._FUSStartCommand = new RelayCommand(((object execute) => { FUSStart_Execute(); }),
                                                             ((object canexecute) => true));
                }
                return this._FUSStartCommand;
            }
        }

        public void FUSStart_Execute()
        {
            FirmwareUpgradeView tempView = new FirmwareUpgradeView();
            // The popup is owned by the application's main window and titled with the localized
            // firmware-upgrade menu text.
            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow,
                tempView, Kies.Locale.Resources.Res.MNU_FirmwareUpgrade1, true, false);
        }

        public ICommand StartRestoreMenuItemClickCommand
        {
            get
            {
                if (this._startRestoreMenuItemClickCommand == null)
                {
                    this._startRestoreMenuItemClickCommand = new RelayCommand(new Action<object>(this.StartRestoreMenuItemClickCommand_Execute), (object canexecute) => true);
                }
                return this._startRestoreMenuItemClickCommand;
            }
        }
        public void StartRestoreMenuItemClickCommand_Execute(object sender)
        {
            FirmwareRestoreListPopup tempView = new FirmwareRestoreListPopup();
            // Shows the firmware restore list in a popup over the main window, titled with the
            // recovery message.
            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, tempView, Kies.Locale.Resources.Res.MSG_FWU_Recovery_Title);
        }
        /// <summary>
        /// AutoSyncCheck sets this to true right before it starts a sync; the setter raises no
        /// change notification, so bindings are not refreshed by it.
        /// </summary>
        public bool IsAutoSyncing
        {
            get
            {
                return _isAutoSyncing;
            }
            set
            {
                _isAutoSyncing = value;
            }
        }

        /// <summary>
        /// Acts only while the host's start-check flag is set, and clears that flag on every path,
        /// so one start check gives at most one automatic sync. A sync starts only when the saved
        /// auto-sync option is on and SyncIsEnabled is true. For example, with auto-sync on but no
        /// item checked, SyncIsEnabled is false, so the flag is cleared and nothing starts.
        /// </summary>
        public void AutoSyncCheck()
        {
            if (this.DeviceHost.IsStartCheck)
            {
                if (this.DeviceHost.SyncSetting.SYNC_IsCheckAuto)
                {
                    if (!this.SyncIsEnabled)
                    {
                        // Clears the flag before this early return too, since the return skips the
                        // line at the end of the method.
                        this.DeviceHost.IsStartCheck = false;
                        return;
                    }
                    IsAutoSyncing = true;
                    this.SyncStartCommand_Execute();
                }
            }
            this.DeviceHost.IsStartCheck = false;
        }

        /// <summary>
        /// Saved values and the memory choice are loaded first, then the device ID, then the PIMS
        /// and multimedia visibility.
        /// </summary>
        private void SetSyncLoad()
        {
            // 동기화 Property를 초기화 하는 부분 
            this.SetSyncProperty();

            // 기기의 ID 설정
            this.DeviceID = this.DeviceHost._DeviceID;

            // PIMS 동기화 설정 가능할지와 설정 값 Load
            this.PimsSyncLoad();
            // 멀티미디어 
            this.MultiSyncLoad();
        }

        /// <summary>
        /// A true result is kept for good, so the device is queried only until to-do support has
        /// been found. A false result is queried again on each call.
        /// </summary>
        private void CheckSupportTODO()
        {
            if (_isSupportToDo) return;

            //HD지원 DMR기기의 경우 CheckSyncItemSupported은 true를 리턴한다. CheckItem 으로 체크
            _deviceConnection = (IDeviceConnection)DeviceHost.DeviceHelper.Device.GetPCLinkConnection();
            // The connection is stored in the shared _deviceConnection field. If the connection,
            // its parent or the parent's calendar profile is missing, _isSupportToDo keeps its
            // previous value.
            if (_deviceConnection != null && ((IDeviceConnectionInfo)_deviceConnection).Parent != null &&
                (((IDeviceConnectionInfo)_deviceConnection).Parent.GetDeviceProfile("Calendar") != null))
            {
                // Support is decided by a numeric item check on the calendar profile.
                _isSupportToDo = ((IDeviceConnectionInfo)_deviceConnection).Parent.GetDeviceProfile("Calendar").CheckItem(589928);
            }
        }

        private void PimsSyncLoad()
        {
            // UMS devices get no PIMS section unless their DCA class ID is exactly this one, and
            // this early return also skips the contacts tool-tip work below.
            if (DeviceHelper.Device.Type == DeviceType.UMS && !DeviceHelper.Device.DCAProgID.Equals("QUAVILOR.DEVICESERVICE.DCA.DEVICEDATAKOREAMITSOBEX"))
            {
                this.PimsVisibility = Visibility.Collapsed;
                return;
            }
            this.PimsVisibility = Visibility.Visible;

            // Contacts, calendar and memo each show only if the device reports support for that
            // category; to-do uses the cached result of CheckSupportTODO.
            this.ContactsSyncVisibility = (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_PHONEBOOK)
                                            ? Visibility.Visible : Visibility.Collapsed);
            this.CalendarSyncVisibility = (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_CALENDAR)
                                            ? Visibility.Visible : Visibility.Collapsed);
            this.CheckSupportTODO();
            this.TodoSyncVisibility = (this._isSupportToDo ? Visibility.Visible : Visibility.Collapsed);
            this.MemoSyncVisibility = (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE) ? Visibility.Visible : Visibility.Collapsed);

            // The PIMS section was made visible above, but it is hidden again when none of the
            // four items can show.
            if (this.ContactsSyncVisibility == Visibility.Collapsed && 
                this.CalendarSyncVisibility == Visibility.Collapsed &&
                this.TodoSyncVisibility == Visibility.Collapsed && 
                this.MemoSyncVisibility == Visibility.Collapsed)
            {
				this.PimsVisibility = Visibility.Collapsed;
            }

            // Any exception thrown while the contacts tool tip is worked out, such as a null
            // profile or a value Convert.ToBoolean cannot parse, is swallowed by the empty catch
            // at the end. Properties already set stay as they are.
            try
            {
                IDeviceProfile phoneBookProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Phonebook");
                // The flag is later compared as lower-case text against "true", so any value whose
                // text is not "true" counts as not supporting multiple accounts.
                var text = this.IsGroupMultipleAccountSupport.ToString();
                var canManageLocalGroup = false;

                // The local-group answer comes from a numeric field of the phonebook profile when
                // the profile has it; otherwise the fallback below runs.
                DataFieldInfo dfLocalGroup = phoneBookProfile.GetFieldInfo(327764);
                if (dfLocalGroup != null)
                {
                    canManageLocalGroup = Convert.ToBoolean(dfLocalGroup.value);
                }
                else
                {
                    // The fallback checks last-modified-time support on the connection's parent
                    // profile instead, then returns, skipping the local-group steps below.
                    this._deviceConnection = (IDeviceConnection)this.DeviceHost.DeviceHelper.Device.GetPCLinkConnection();
                    var lastModifiedTimeSupport = ((IDeviceConnectionInfo)this._deviceConnection).Parent.GetDeviceProfile("Phonebook").GetPropertyValue("Phonebook/LastModifiedTime");
                    // This is true only when the profile property reads "true" in any case and the
                    // model database's IgnoreLastModifiedTime is not exactly "true". Either
                    // failing gives the contact-photo tool tip with the device name and shows the
                    // help icon.
                    bool _bCheckLastModified = !String.IsNullOrEmpty(lastModifiedTimeSupport) && lastModifiedTimeSupport.ToLowerInvariant() == "true" && ((IDeviceConnectionInfo)this._deviceConnection).Parent.GetModelDBProperty("IgnoreLastModifiedTime") != "true";
                    if (!_bCheckLastModified)
                    {
                        this.ContactsParentToolTipText = string.Format(Kies.Locale.Resources.Res.MSG_ThisDeviceIsNotSupportContatctPhoto, DeviceHelper.DeviceName);
                        this.ContactsHelpIconVisibility = Visibility.Visible;
                    }
                    return;
                }

                if (canManageLocalGroup)
                {

                    // Devices that manage a local group get a two-line tool tip, one message per
                    // line, and a visible help icon.
                    string toolTipText = Kies.Locale.Resources.Res.MSG_DeviceLocalContactsSync + "\n" + Kies.Locale.Resources.Res.MSG_NotContactsSync2;
                    this.ContactsParentToolTipText = toolTipText;
                    this.ContactsHelpIconVisibility = Visibility.Visible;
                }

                if (canManageLocalGroup)
                {
                    // Only devices without multiple-account support go on to read the account
                    // name; when it is found it replaces the tool tip set just above.
                    if (string.IsNullOrEmpty(text) || text.ToLowerInvariant() != "true") // normal case. this device is not multiple account supported.
                    {
                        
                        IDeviceConnection connection = (IDeviceConnection)this.DeviceHost.DeviceHelper.Device.GetPCLinkConnection();
                        // With no connection the method returns, leaving the local-group tool tip
                        // in place.
                        if (connection == null)
                        {
                            return;
                        }

                        string AccountInfo;
                        DeviceDataProvider metaDataProvider = new DeviceDataProvider(connection, "METADATA", "METADATA", (tagDATASTORE)6, (tagDATATYPE)0);
                        try
                        {
                          // If Init fails, the error is logged and the method returns, so the tool
                          // tip stays as set above.
                          metaDataProvider.Init(connection);
                        }
                        catch(Exception e)
                        {
                          KiesLogger.Log(string.Format("[SYNC] Init DataProvider Fail in ReloadMetadataforCheckAccount - {0}",e.ToString())); 
                          return;
                        } 

                        
                        int num = ((IDeviceConnectionInfo)connection).DeviceConnectionID;
                        // The metadata parser is keyed by the connection's ID; if LoadXML returns
                        // false, the tool tip is left unchanged.
                        DeviceMetadatParser deviceMetadatParser = new DeviceMetadatParser(num);
                        if (deviceMetadatParser != null && deviceMetadatParser.LoadXML())
                        {
                            DevPropertyWrapper devPropertyWrapper = deviceMetadatParser.GetProperty("PB_ACCOUNT", "ACCOUNT_INFO");
                            if (devPropertyWrapper != null && devPropertyWrapper.ValueEnums != null)
                            {
                                IEnumerator enumerator = devPropertyWrapper.ValueEnums.GetEnumerator();
                                // Each non-empty account value overwrites the tool tip, so the
                                // last one listed wins. Its ";com.google" part is removed, so
                                // "name;com.google" becomes "name". The help icon is then hidden.
                                while (enumerator.MoveNext())
                                {
                                    AccountInfo = enumerator.Current.ToString();
                                    if (!string.IsNullOrEmpty(AccountInfo) && !string.IsNullOrEmpty(AccountInfo))
                                    {
                                        this.ContactsParentToolTipText = string.Format(Kies.Locale.Resources.Res.MNU_AcountSyncContactsTo, AccountInfo.Replace(";com.google", ""));
                                        this.ContactsHelpIconVisibility = Visibility.Collapsed;
                                    }
                                }
                            }
                        }

                        // [KIES-11384]
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate
                        {
                            // Disposal is queued on the application dispatcher at normal priority
                            // instead of running at once. The provider therefore stays alive until
                            // the dispatcher runs this delegate after the method has returned.
                            if (metaDataProvider != null)
                            {
                                metaDataProvider.Dispose();
                                metaDataProvider = null;
                            }
                        }
                        );
                    }
                }
            }
            catch { }
        }

        // [Kies3-Contacts]
        public void SetSyncProperty()
        {
            // The memory, contacts-item and podcast-episode lists are filled before the saved
            // selection indexes below are assigned.
            this.SetMemoryList();

            this.SetContactsItemList();
            this.SetPodcastEpisodeList();

            #region PIMS
            
                // Auto-sync is restored only for devices not limited to file management; for
                // those, the auto option is hidden and SyncAutoIsChecked keeps its current value.
                this.SyncAllIsChecked = this.DeviceHost.SyncSetting.SYNC_IsCheckAll;
                // 자동 연결은 Local Content관리 폰에서 Driver 설치 시 Disable
                if (this.DeviceHost.DeviceHelper.Device.IsFileManagementOnly)
                    this.AutoSyncAvailableVisibility = Visibility.Collapsed;
                else
                    this.SyncAutoIsChecked = this.DeviceHost.SyncSetting.SYNC_IsCheckAuto;
                // Chooses the working memory from the saved index, with fallbacks, and checks its
                // radio button.
                SetSyncMemoryPriority();

            #endregion

            #region MULTIMEDIA
            // Each media type copies its on/off, all, playlist and folder choices; music, photo,
            // video and podcast also restore a device folder path.
            this.MusicSyncIsChecked = this.DeviceHost.SyncSetting.MUSIC_IsCheck;
            this.MusicSyncAllIsChecked = this.DeviceHost.SyncSetting.MUSIC_IsCheckAll;
            this.MusicSyncSelectIsChecked = this.DeviceHost.SyncSetting.MUSIC_IsCheckPlayList;
            this.MusicSyncFolderIsChecked = this.DeviceHost.SyncSetting.MUSIC_IsCheckFolder;
            this.SelectedDeviceFolderPath = this.DeviceHost.SyncSetting.MUSIC_SelectedFolderPath;
            this.SelectedDevicePhotoFolderPath = this.DeviceHost.SyncSetting.PHOTO_SelectedFolderPath;
            this.SelectedDeviceVideoFolderPath = this.DeviceHost.SyncSetting.VIDEO_SelectedFolderPath;
            this.SelectedDevicePodcastFolderPath = this.DeviceHost.SyncSetting.PODCAST_SelectedFolderPath;

            this.PhotoSyncIsChecked = this.DeviceHost.SyncSetting.PHOTO_IsCheck;
            this.PhotoSyncAllIsChecked = this.DeviceHost.SyncSetting.PHOTO_IsCheckAll;
            this.PhotoSyncSelectIsChecked = this.DeviceHost.SyncSetting.PHOTO_IsCheckPlayList;
            this.PhotoSyncFolderIsChecked = this.DeviceHost.SyncSetting.PHOTO_IsCheckFolder;

            this.VideoSyncIsChecked = this.DeviceHost.SyncSetting.VIDEO_IsCheck;
            this.VideoSyncAllIsChecked = this.DeviceHost.SyncSetting.VIDEO_IsCheckAll;
            this.VideoSyncSelectIsChecked = this.DeviceHost.SyncSetting.VIDEO_IsCheckPlayList;
            this.VideoSyncFolderIsChecked = this.DeviceHost.SyncSetting.VIDEO_IsCheckFolder;

            this.PodcastSyncIsChecked = this.DeviceHost.SyncSetting.PODCAST_IsCheck;
            this.PodcastSyncAllIsChecked = this.DeviceHost.SyncSetting.PODCAST_IsCheckAll;
            this.PodcastSyncSelectIsChecked = this.DeviceHost.SyncSetting.PODCAST_IsCheckPlayList;
            // Podcasts also keep an episode choice, an episode index and a sync direction index.
            this.PodcastSyncEpisodeIsChecked = this.DeviceHost.SyncSetting.PODCAST_IsCheckEpisode;
            this.PodcastSyncEpisodeSelectIndex = this.DeviceHost.SyncSetting.PODCAST_EpisodeSelectIndex;
            this.PodcastSyncDirectionSelectedIndex = this.DeviceHost.SyncSetting.PODCAST_SyncDirection;

            this.EbookSyncIsChecked = this.DeviceHost.SyncSetting.EBOOK_IsCheck;
            this.EbookSyncAllIsChecked = this.DeviceHost.SyncSetting.EBOOK_IsCheckAll;
            this.EbookSyncSelectIsChecked = this.DeviceHost.SyncSetting.EBOOK_IsCheckPlayList;
            #endregion

            #region PHONEBOOK
            // The contacts on/off flag and item index are always restored, but the detailed
            // options only when contacts sync was saved as on; otherwise they keep their current
            // values.
            this.ContactsSyncIsChecked = this.DeviceHost.SyncSetting.CONTACTS_IsCheck;
            this.ContactsSelectIndex = this.DeviceHost.SyncSetting.CONTACTS_ItemSelectIndex;
            if (this.ContactsSyncIsChecked)
            {
                this.ContactsSyncAllIsChecked = this.DeviceHost.SyncSetting.CONTACTS_IsCheckAll;
                this.ContactsSyncBaseIsChecked = this.DeviceHost.SyncSetting.CONTACTS_IsCheckBase;
                this.ContactsSyncFolderIsChecked = this.DeviceHost.SyncSetting.CONTACTS_IsCheckFolder;
                this.ContactsFolderSelectIndex = this.DeviceHost.SyncSetting.CONTACTS_FolderIndex;

                this.ContactsSyncGroupIsChecked = this.DeviceHost.SyncSetting.CONTACTS_IsCheckGroupSync;

                this.SyncItemSelectedindex = this.DeviceHost.SyncSetting.CONTACTS_SyncItemSelectedindex;   
                
                //when you click the menu of change datasync setting, Dont initialize the data
                if (this.ContactsFoldersSource == "")
                {
                    // The folder list is loaded only when the current source is the empty string,
                    // so a list already in place is not replaced.
                    this.ContactsFoldersSource = this.DeviceHost.SyncSetting.CONTACTS_FolderListSource;
                }
            }
            #endregion

            #region CALENDAR

            // Calendar follows the contacts pattern: the details, including the date range and
            // folder, are restored only when calendar sync is on.
            this.CalendarSyncIsChecked = this.DeviceHost.SyncSetting.CALENDER_IsCheck;

            if (this.CalendarSyncIsChecked)
            {
                this.CalendarSyncAllIsChecked = this.DeviceHost.SyncSetting.CALENDER_IsCheckAll;
                this.CalendarSyncBaseIsChecked = this.DeviceHost.SyncSetting.CALENDER_IsCheckBase;
                this.CalendarSyncFolderIsChecked = this.DeviceHost.SyncSetting.CALENDER_IsCheckFolder;
                this.CalendarSyncOutlookGroupIsChecked = this.DeviceHost.SyncSetting.CALENDER_IsCheckGroupSync;
                this.CalendarFolderSelectIndex = this.DeviceHost.SyncSetting.CALENDER_FolderSelectIndex;

                this.CalendarSyncDateIsChecked = this.DeviceHost.SyncSetting.CALENDER_IsCheckDate;
                this.CalendarFolderSelectItem = this.DeviceHost.SyncSetting.CALENDER_FolderPath;

                this.CalenderStartDate = DeviceHost.SyncSetting.CALENDER_StartDate;
                this.CalenderEndDate = DeviceHost.SyncSetting.CALENDER_EndDate;


                //when you click the menu of change datasync setting, Dont initialize the data
                if (this.CalendarFoldersSource == "")
                {
                    // Loaded only when the current source is the empty string, as for contacts.
                    this.CalendarFoldersSource = this.DeviceHost.SyncSetting.CALENDER_FolderListSource;
                }
            }

            #endregion

            #region TODO
            // To-do follows the same pattern as calendar, with its own folder, group and
            // date-range settings.
            TodoSyncIsChecked = DeviceHost.SyncSetting.TODO_IsCheck;

            if (TodoSyncIsChecked)
            {
                TodoSyncAllIsChecked = DeviceHost.SyncSetting.TODO_IsCheckAll;
                TodoSyncBaseIsChecked = DeviceHost.SyncSetting.TODO_IsCheckBase;
                TodoSyncFolderIsChecked = DeviceHost.SyncSetting.TODO_IsCheckFolder;
                TodoSyncOutlookGroupIsChecked = DeviceHost.SyncSetting.TODO_IsCheckGroupSync;
                TodoFolderSelectIndex = DeviceHost.SyncSetting.TODO_FolderSelectIndex;

                TodoSyncDateIsChecked = DeviceHost.SyncSetting.TODO_IsCheckDate;
                TodoFolderSelectItem = DeviceHost.SyncSetting.TODO_FolderPath;

                TodoStartDate = DeviceHost.SyncSetting.TODO_StartDate;
                TodoEndDate = DeviceHost.SyncSetting.TODO_EndDate;

                //when you click the menu of change datasync setting, Dont initialize the data
                if (TodoFoldersSource == "")
                {
                    TodoFoldersSource = DeviceHost.SyncSetting.TODO_FolderListSource;
                }
            }

            #endregion

            #region MEMO
            // Memo restores only its all, folder, index and path options, and only when memo sync
            // is on.
            this.MemoSyncIsChecked = this.DeviceHost.SyncSetting.MEMO_IsCheck;

            if (this.MemoSyncIsChecked)
            {
                this.MemoSyncAllIsChecked = this.DeviceHost.SyncSetting.MEMO_IsCheckAll;
                this.MemoSyncFolderIsChecked = this.DeviceHost.SyncSetting.MEMO_IsCheckFolder;
                this.MemoFolderSelectIndex = this.DeviceHost.SyncSetting.MEMO_FolderSelectIndex;
                this.MemoFolderSelectItem = this.DeviceHost.SyncSetting.MEMO_FolderPath;

                //when you click the menu of change datasync setting, Dont initialize the data
                if (this.MemoFoldersSource == "")
                {
                    this.MemoFoldersSource = this.DeviceHost.SyncSetting.MEMO_FolderListSource;
                }
            }
            #endregion            
        }

        /// <summary>
        /// The memory commands: each selects its memory of the device (the first, second or third
        /// browsable internal one, or the external card) as the host's working connection and
        /// keeps its index (0 to 3) for the next time the memory panel shows. The selection is
        /// null when the device has no such memory.
        /// </summary>
        private void SetIntMemorySelectCommand_Execute(object param)
        {
            SelectMemory(Kies.Interface.Device.VolumeInfo.Internal, 0, 0);
        }

        private void SetIntMemorySelectCommand2_Execute(object param)
        {
            SelectMemory(Kies.Interface.Device.VolumeInfo.Internal, 1, 1);
        }

        private void SetIntMemorySelectCommand3_Execute(object param)
        {
            SelectMemory(Kies.Interface.Device.VolumeInfo.Internal, 2, 2);
        }

        private void SetExtMemorySelectCommand_Execute(object param)
        {
            // The external card is the first browsable external connection, saved as index 3 to
            // match SYNC_MemorySelectIndex 3 in SetSyncMemoryPriority.
            SelectMemory(Kies.Interface.Device.VolumeInfo.External, 0, 3);
        }

        /// <summary>
        /// Does nothing if the host, helper or device is missing; in that case neither
        /// SelectConnectionInfo nor SavedMemoryIndex changes.
        /// </summary>
        private void SelectMemory(Kies.Interface.Device.VolumeInfo volume, int order, int memoryIndex)
        {
            if (this.DeviceHost == null || this.DeviceHost.DeviceHelper == null || this.DeviceHost.DeviceHelper.Device == null)
                return;

            IDeviceConnectionInfo selected = null;
            int found = 0;
            // Only browsable connections of the requested volume are counted, in list order, and
            // the one at position order is chosen. For example, with order 1 and a list of
            // internal A, external B, internal C, A is counted as 0, B is skipped, and C is
            // chosen.
            foreach (IDeviceConnectionInfo connection in this.DeviceHost.DeviceHelper.Device.DeviceConnectionList)
            {
                if (connection.VolumeInfo != volume || !connection.CanBeBrowsed)
                    continue;
                // The post-increment compares before counting, so order 0 matches the first
                // qualifying connection.
                if (found++ == order)
                {
                    selected = connection;
                    break;
                }
            }

            // Both values are written even when no connection matched, so the selection becomes
            // null while the index is still saved.
            this.DeviceHost.SelectConnectionInfo = selected;
            this.DeviceHost.SavedMemoryIndex = memoryIndex;
        }

        /// <summary>Checks or clears the radio button of a memory (one not loaded yet is skipped).</summary>
        private void SetMemoryRadioButtonIsChecked(DeviceMemoryType type, bool isChecked)
        {
            RadioButton button = null;
            // Types not listed leave the button null, and a radio button that does not exist yet
            // is skipped by the null check.
            switch (type)
            {
                case DeviceMemoryType.INTERNAL: button = _interMemoryRadioButton; break;
                case DeviceMemoryType.INTERNAL_2: button = _interMemory2RadioButton; break;
                case DeviceMemoryType.INTERNAL_3: button = _interMemory3RadioButton; break;
                case DeviceMemoryType.EXTERNAL: button = _externalMemoryRadioButton; break;
            }
            if (button != null)
                button.IsChecked = isChecked;
        }

        /// <summary>
        /// Restores the memory choice from the saved index 0 to 3. For 0 (internal) and 3
        /// (external), it falls back to the other memory when the chosen one is missing or reports
        /// no capacity. Indexes 1 and 2 are selected without any size check, and any other value
        /// selects nothing. For example, with 3 saved and no external card, the internal memory is
        /// selected, its radio button is checked and SavedMemoryIndex becomes 0.
        /// </summary>
        private void SetSyncMemoryPriority()
        {
            if (this.DeviceHost == null || this.DeviceHost.SyncSetting == null) return;

            if (this.DeviceHost.SyncSetting.SYNC_MemorySelectIndex == 0)
            {
                // Internal
                this.SetIntMemorySelectCommand_Execute(null);
                if (this.DeviceHost.SelectConnectionInfo == null)
                {
                    OBRARENLogger.Log("[devlog] SelectConnectionInfo is NULL");
                    // With no internal memory found, the external card is selected and its radio
                    // button checked instead.
                    this.SetExtMemorySelectCommand_Execute(null);
                    this.SetMemoryRadioButtonIsChecked(DeviceMemoryType.EXTERNAL, true);
                    return;
                }

                long freeSize = 0;
                long totalSize = 0;
                // The size is read only from a ready drive; a drive that is not ready leaves
                // totalSize at 0 and so counts as empty, which causes the fallback below.
                if (this.DeviceHost.SelectConnectionInfo.IsDriveReady)
                    this.DeviceHost.DeviceHelper.GetMemorySize(this.DeviceHost.SelectConnectionInfo, ref freeSize, ref totalSize);
                if (totalSize <= 0)
                {
                    OBRARENLogger.Log("[devlog] SYNC_MemorySelectIndex is 0 and totalSize <= 0");
                    this.SetExtMemorySelectCommand_Execute(null);
                    this.SetMemoryRadioButtonIsChecked(DeviceMemoryType.EXTERNAL, true);
                    return;
                }

                this.SetMemoryRadioButtonIsChecked(DeviceMemoryType.INTERNAL, true);
            }
            else if (this.DeviceHost.SyncSetting.SYNC_MemorySelectIndex == 1)
            {
                // Internal 2
                this.SetIntMemorySelectCommand2_Execute(null);
                this.SetMemoryRadioButtonIsChecked(DeviceMemoryType.INTERNAL_2, true);
            }
            else if (this.DeviceHost.SyncSetting.SYNC_MemorySelectIndex == 2)
            {
                // Internal 3
                this.SetIntMemorySelectCommand3_Execute(null);
                this.SetMemoryRadioButtonIsChecked(DeviceMemoryType.INTERNAL_3, true);
            }
            else if (this.DeviceHost.SyncSetting.SYNC_MemorySelectIndex == 3)
            {
                // External
                this.SetExtMemorySelectCommand_Execute(null);
                // With no external card found, the first internal memory is used instead.
                if (this.DeviceHost.SelectConnectionInfo == null)
                {
                    this.SetIntMemorySelectCommand_Execute(null);
                    this.SetMemoryRadioButtonIsChecked(DeviceMemoryType.INTERNAL, true);
                    return;
                }
                
                long freeSize = 0;
                long totalSize = 0;
                if (this.DeviceHost.SelectConnectionInfo.IsDriveReady)
                    this.DeviceHost.DeviceHelper.GetMemorySize(this.DeviceHost.SelectConnectionInfo, ref freeSize, ref totalSize);
                // A card that is not ready or reports zero capacity also falls back to internal
                // memory.
                if (totalSize <= 0)
                {
                    this.SetIntMemorySelectCommand_Execute(null);
                    this.SetMemoryRadioButtonIsChecked(DeviceMemoryType.INTERNAL, true);
                    return;
                }

                OBRARENLogger.Log("[devlog] SYNC_MemorySelectIndex is 3 and totalSize > 0"); 
                this.SetMemoryRadioButtonIsChecked(DeviceMemoryType.EXTERNAL, true);
            }
        }

        /// <summary>
        /// When an item is checked, the "all" box reflects whether every supported item is now
        /// checked, and sync is enabled. When one is cleared, "all" is cleared and sync stays
        /// enabled only if some item is still checked.
        /// </summary>
        private void SyncCheck(bool value)
        {
            if (value)
            {
                this.SyncAllIsChecked = this.AllSyncIsCheck();
                this.SyncIsEnabled = true;
            }
            else
            {
                this.SyncAllIsChecked = false;

                // [KIES3-OUTLOOK2010]
                this.SyncIsEnabled = this.EnableSyncIsCheck();
            }
        }

        /// <summary>
        /// Handles the "all" box: true checks each item the device supports, and false clears all
        /// nine items and disables sync. A missing host, helper or device changes nothing. Checking
        /// never clears an item the device does not support.
        /// </summary>
        private void IsCheckBox(bool flag)
        {
            if (this.DeviceHost == null) return;
            if (this.DeviceHost.DeviceHelper == null) return;
            if (this.DeviceHost.DeviceHelper.Device == null) return;

            if (flag)
            {
                this.SyncIsEnabled = true;

                if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_PHONEBOOK))
                    this.ContactsSyncIsChecked = true;
                if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_CALENDAR))
                {
                    // Calendar, to-do and memo are only checked when Outlook is found, since their
                    // sync needs it.
                    if (IsUseOutlook)
                        this.CalendarSyncIsChecked = true;
                }

                this.CheckSupportTODO();
                if (IsUseOutlook)
                {
                    // The to-do flag takes the cached support result, so on a device without to-do
                    // support it is set to false rather than left alone.
                    this.TodoSyncIsChecked = _isSupportToDo;
                }

                if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE))
                {
                    if (IsUseOutlook)
                        this.MemoSyncIsChecked = true;
                }


                // Media items are checked only while the multimedia section is visible; e-book
                // also needs IsSetEBookTestValue to return true.
                if (this.IsVisibilityMultimedia == Visibility.Visible)
                {
                    if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_MUSIC))
                    {
                        this.MusicSyncIsChecked = true;
                    }
                    if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_PHOTO))
                    {
                        this.PhotoSyncIsChecked = true;
                    }
                    if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_VIDEO))
                    {
                        this.VideoSyncIsChecked = true;
                    }
                    if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_PODCAST))
                    {
                        this.PodcastSyncIsChecked = true;
                    }
                    if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_EBOOK) && (this.IsSetEBookTestValue() == true))
                    {
                        this.EbookSyncIsChecked = true;
                    }
                }
                return;
            }
            this.PhotoSyncIsChecked = false;
            this.VideoSyncIsChecked = false;
            this.MusicSyncIsChecked = false;
            this.PodcastSyncIsChecked = false;
            this.ContactsSyncIsChecked = false;
            this.CalendarSyncIsChecked = false;
            this.TodoSyncIsChecked = false;
            this.MemoSyncIsChecked = false;
            this.EbookSyncIsChecked = false;
            this.SyncIsEnabled = false;
        }

        /// <summary>
        /// Returns false at the first item that is supported but unchecked, and true when none is
        /// left. It uses the same support conditions as IsCheckBox(true), including the Outlook
        /// requirement and the multimedia visibility, so that call's result counts as all checked.
        /// </summary>
        private bool AllSyncIsCheck()
        {
            // 기기가 Phonebook 지원 하고 Phonebook sync CheckBox가 Check 되지 않는 경우
            if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_PHONEBOOK))
            {
                if (this.ContactsSyncIsChecked == false)
                    return false;
            }

            // 기기가 Calendar 지원 하고 Calendar sync CheckBox가 Check 되지 않는 경우 
            // bad의 경우 calendar와 outlook에 접속하는 것이 동일하기 때문에 추가
            if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_CALENDAR))
            {
                if (this.IsUseOutlook)
                {
                    if (this.CalendarSyncIsChecked == false)
                        return false;
                }
            }

            // Refreshes the cached to-do support before it is read.
            this.CheckSupportTODO();
            if (_isSupportToDo)
            {
                if (this.IsUseOutlook)
                {
                    if (this.TodoSyncIsChecked == false)
                    {
                        return false;
                    }
                }
            }

            // 기기가 Memo 지원 하고 Memo sync CheckBox가 Check 되지 않는 경우 
            if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE))
            {
                if (this.IsUseOutlook)
                {
                    if (this.MemoSyncIsChecked == false)
                        return false;
                }
            }

            if (this.IsVisibilityMultimedia == Visibility.Visible)
            {
                if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_MUSIC) && (this.MusicSyncIsChecked == false))
                {
                    return false;
                }
                if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_PHOTO) && (this.PhotoSyncIsChecked == false))
                {
                    return false;
                }
                if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_VIDEO) && (this.VideoSyncIsChecked == false))
                {
                    return false;
                }
                if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_PODCAST) && (this.PodcastSyncIsChecked == false))
                {
                    return false;
                }
                if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.DEVICESERVICE_APP_EBOOK) && (this.IsSetEBookTestValue() == true) && (this.EbookSyncIsChecked == false))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True if any one of the nine sync items is checked.
        /// </summary>
        private bool EnableSyncIsCheck()
        {
            if (this.PhotoSyncIsChecked || this.VideoSyncIsChecked || this.MusicSyncIsChecked ||
                this.PodcastSyncIsChecked || this.ContactsSyncIsChecked || this.CalendarSyncIsChecked ||
                this.TodoSyncIsChecked || this.MemoSyncIsChecked || this.EbookSyncIsChecked)
                return true;
            return false;
        }

        /// <summary>
        /// Builds the memory list only when it is empty, so later calls keep the first list. The
        /// internal entry is always first, followed by one external entry for each external
        /// connection that reports a capacity above zero. For example, one card with space gives
        /// two entries. If the host or device is missing, the list keeps only the internal entry.
        /// </summary>
        private void SetMemoryList()
        {
            if (this.MemoryListItemsSource.Count != 0) return;

            this.MemoryListItemsSource.Clear();
            this.MemoryListItemsSource.Add(Kies.Locale.Resources.Res.MNU_InternalMemory);

            if (this.DeviceHost == null) return;
            if (this.DeviceHost.DeviceHelper == null) return;
            if (this.DeviceHost.DeviceHelper.Device == null) return;

            // The connection list is locked while it is walked and each external connection is
            // sized.
            lock (this.DeviceHost.DeviceHelper.Device.DeviceConnectionList)
            {
                foreach (IDeviceConnectionInfo connection in this.DeviceHost.DeviceHelper.Device.DeviceConnectionList)
                {
                    long freeSize = 0;
                    long totalSize = 0;

                    if (connection.VolumeInfo == VolumeInfo.EXTERNAL)
                    {
                        this.DeviceHost.DeviceHelper.GetMemorySize(connection, ref freeSize, ref totalSize);

                        if (totalSize > 0)
                            this.MemoryListItemsSource.Add(Kies.Locale.Resources.Res.MNU_ExteriorMemory);
                    }
                }
            }
        }

        /// <summary>
        /// True only when the platform is Android or bada (in any case), the phonebook profile
        /// exists and reports group support, and the installed Outlook version is 11 or higher. For
        /// example, a CurVer of 14 passes, while a missing Outlook gives -1 and fails. The profile
        /// fetched here is kept in _deviceProfilePhonebook.
        /// </summary>
        public bool IsCheckOutlookGroupSync()
        {
            if (this.DeviceHost == null) return false;
            if (this.DeviceHost.DeviceHelper == null) return false;
            if (this.DeviceHost.DeviceHelper.Device == null) return false;

            string platform = this.DeviceHost.DeviceHelper.Device.Platform;
            if (platform.ToLowerInvariant() != "android" && platform.ToLowerInvariant() != "bada")
                return false;

            this._deviceProfilePhonebook = this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Phonebook");
            if (this._deviceProfilePhonebook == null) return false;

            bool checkItem = false;

            // Models that support upgrades name the group item with its full "Phonebook/" path;
            // other models use the short name.
            if (DeviceHelper.Device.IsSupportUpgrageModel())
            {
                checkItem = this._deviceProfilePhonebook.CheckItem("Phonebook/PhonebookGroup");
            }
            else
            {
                checkItem = this._deviceProfilePhonebook.CheckItem("PhonebookGroup");
            }

            if (!checkItem)
            {
                return false;
            }

            int version = this.GetOutlookVerFromRegistry();
            if (version < 11)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Outlook is installed here (its version is found), so the calendar, to-do and memo
        /// sync that only go to Outlook can be offered.
        /// </summary>
        public bool IsUseOutlook
        {
            // Reads the registry on every access; AllSyncIsCheck may read it up to three times in
            // one call.
            get { return this.GetOutlookVerFromRegistry() != -1; }
        }

        /// <summary>
        /// The data transfer tool (MDG) is installed: its uninstall entry is found in the 32-bit
        /// or the 64-bit registry view.
        /// </summary>
        public bool IsMDGInstalled
        {
            get
            {
                const string key = "Microsoft\\Windows\\CurrentVersion\\Uninstall\\{DD8E31B0-E088-4430-AA6A-6AB325676710}";
                // Only the presence of DisplayName matters, not its value; Registry.GetValue
                // returns null when the key does not exist.
                return Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\" + key, "DisplayName", null) != null
                    || Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\" + key, "DisplayName", null) != null;
            }
        }

        /// <summary>
        /// Returns the number after the last dot of Outlook's CurVer default value, or -1 when
        /// Outlook is not found. A value with no dot, such as the empty default, also gives -1.
        /// </summary>
        protected int GetOutlookVerFromRegistry()
        {
            object outlookCurVer;
            try
            {
                // Registry.GetValue returns null when the key is missing and the given default ""
                // when the key exists without a default value; both cases end as -1 below.
                outlookCurVer = Registry.GetValue(@"HKEY_CLASSES_ROOT\Outlook.Application\CurVer", "", "");
            }
            catch (System.Security.SecurityException)
            {
                //Outlook거치지 않고  CurVer key를 얻을 때 permission문제가 발생하는 경우가 있음.
                //이 경우 -1(Outlook설치안됨을 의미)을 리턴하도록 함.
                return -1;
            }

            if (outlookCurVer != null)
            {
                //출력결과 예 :  "Outlook.Application.14" 
                string strCurVer = outlookCurVer.ToString();

                int pos = strCurVer.LastIndexOf(".");
                int nCurVer = -1;
                if (pos > -1)
                {
                    strCurVer = strCurVer.Substring(pos + 1);   //out.Application.14 => 14
                    nCurVer = Convert.ToInt32(strCurVer);


                    return nCurVer;
                }
            }

            return -1;
        }
    }
}
