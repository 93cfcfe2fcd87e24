/*
 * Runs a four-step wizard that restores contacts, calendar entries and media from ".sbu" backup
 * files onto a connected device. On load it sets up folders, reads which calendar schedule kinds
 * the device profile allows, and scans for .sbu files. SBUManager parses each file into a
 * RestoreFile with eight RestoreContent slots in a fixed order: phonebook, calendar, memo, SMS,
 * MMS, photo, video, music. Start launches the first checked slot with data, and each "...Sent"
 * widget event launches the next one until none remain. CurrentStep drives the title, step number
 * and checkbox enabling, while disconnects close the dialog or report failure depending on the
 * step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

using System.Collections.ObjectModel;
using System.Threading;
using System.Diagnostics;
using System.ComponentModel;                                                                            // INotifyPropertyChanged 인터페이스 관련...
using System.Windows.Resources;
using System.IO;
using CalleVex.UI.Dialogs;
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Controls.EasyStart;
using CalleVex.Common.Interfaces.DeviceDataService;
using Kies.Common.MDG;
using SBUItemConverter = CalleVex.UI.Controls.EasyStart.BackupRestore.SBUItemConverter;


namespace CalleVex.UI.Controls.EasyStart.MDGTransfer
{
    /// <summary>    
    /// </summary>
    public partial class MDGTransferDialog : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Frame that hosts the dialog, read from MainSubFrameProperty in Loaded. Its PreviewClose
        /// handler is removed before files are deleted on exit, so the frame's own close does not
        /// prompt again.
        /// </summary>
        public SubFrame _mainFrame;

        /// <summary>
        /// Set by the one-argument constructor, or by Initialize to the first USB connection found.
        /// While it is null, Loaded does nothing and OnWidgetEventCalled treats any backup/restore
        /// event as a disconnect.
        /// </summary>
        public IDeviceConnection DeviceConnection = null;
        private IDeviceConnection Connection = null;

        private IBackupRestore _BackupRestore;

        /// <summary>
        /// Filled by GetDefaultFolder from a per-user registry value, but only when that value is
        /// not the empty default.
        /// </summary>
        private string _workingPath = "";

        /// <summary>
        /// Backing field for IsCanceled. ui_btnBackFirst_Click writes it directly, so that reset
        /// raises no change notification.
        /// </summary>
        private bool isCanceled = false;

        /// <summary>
        /// Folder that SetFileList scans recursively for *.sbu files; assigned in Loaded.
        /// </summary>
        private string defaultPath = "";

        /// <summary>
        /// Root for extraction: every parsed backup gets its own subfolder here, named after the
        /// current UTC file time. DeleteFolder removes the whole tree on exit.
        /// </summary>
        private string tempPath = "";

        private string applicationPath = "";

        /// <summary>
        /// Backup file whose contents are shown and restored. SetFileList and the search handler
        /// pick the first list entry for it.
        /// </summary>
        private RestoreFile currentFileItem = null;

        /// <summary>
        /// Loaded assigns this field directly to Step1, so that first assignment runs neither
        /// ControlUI nor the title and step notifications.
        /// </summary>
        private TransferStep currentStep = TransferStep.Step1;

        private DeviceInfo currentDeviceInfo = null;

        /// <summary>
        /// Content slot currently being sent to the device. Start sets it to the first checked slot
        /// with data, and OnWidgetEventCalled advances it after each Sent event.
        /// </summary>
        private RestoreContent currentPimsItem = null;

        private Thread restoreThread;

        private int currentpage = 1;

        /// <summary>
        /// Parsed backups shown in the list. CheckFileList compares bare file names against it to
        /// skip files that are already listed.
        /// </summary>
        private ObservableCollection<RestoreFile> mdgFileList = new ObservableCollection<RestoreFile>();

        /// <summary>
        /// Kept in a field so Unloaded can remove the same delegate instance that Loaded added to
        /// WidgetEventAgent.
        /// </summary>
        private WidgetEventHandler _widgetEventHandler;

        /// <summary>
        /// Resolved once in Initialize; the null check there keeps its two events from being
        /// subscribed twice.
        /// </summary>
        private IDeviceManagement _deviceManagement = null;

        DeviceProfileInfo deviceProfileInfo = null;

        /// <summary>
        /// Latch shared by _deviceManager_ConnectionEvent and OpenStateEvent, so only the first
        /// disconnect notification, from either source, closes or fails the dialog.
        /// </summary>
        bool IsDisconnected = false;

        /// <summary>
        /// Numeric schedule types the device accepts, appended by GetSupportTypeList and never
        /// cleared. Duplicates cannot change CheckSupportType's yes/no answer, and GetFile uses
        /// that answer to drop unsupported calendar schedules.
        /// </summary>
        private List<ScheduleSupportType> ScheduleSupportTypeList = new List<ScheduleSupportType>();

        public List<string> _backupList = new List<string>();

        public List<RestoreFileItem> _restoreItems = new List<RestoreFileItem>();

        #region Property                                //각종 프라퍼티 요부~
        /// <summary>
        /// Setting this through the property notifies bindings. FinishText1 and FinishText2 depend
        /// on the value but are only re-notified when SetNextStep enters Step4.
        /// </summary>
        public bool IsCanceled
        {
            get { return isCanceled; }
            set
            {
                isCanceled = value;
                OnPropertyChanged("IsCanceled");
            }
        }

        /// <summary>
        /// Heading for the finish page: the cancel message when the run was cancelled, otherwise
        /// the transfer-complete message.
        /// </summary>
        public string FinishText1
        {
            get
            {
                string str = string.Empty;
                if (isCanceled)
                {
                    str = Res.MDG_MSG_CANCEL1;
                }
                else
                {
                    str = Res.MDG_COMPLETE_TRANSFER;
                }

                return str;
            }
        }

        /// <summary>
        /// Detail text for the finish page. A cancelled run joins two cancel messages with a CRLF
        /// so they show on separate lines.
        /// </summary>
        public string FinishText2
        {
            get
            {
                string str = string.Empty;
                if (isCanceled)
                {
                    str = string.Format("{0}\r\n{1}", Res.MDG_MSG_CANCEL2, Res.MDG_MSG_CANCEL3);
                }
                else
                {
                    str = Res.DMI_MSG_CON_DISCON;
                }
                return str;
            }
        }

        /// <summary>
        /// Empty until CurrentDeviceInfo is set; that setter also raises a change for StartText, so
        /// the formatted prompt with the device's display name appears then.
        /// </summary>
        public string StartText
        {
            get
            {
                string str = string.Empty;
                if (CurrentDeviceInfo != null)
                {
                    str = string.Format(Res.MDG_INFOMATION_SELECTFILE, CurrentDeviceInfo.DisplayName);
                }
                return str;
            }
        }

        public RestoreContent CurrentItem
        {
            get { return currentPimsItem; }
            set
            {
                currentPimsItem = value;
                OnPropertyChanged("CurrentItem");
            }
        }

        /// <summary>
        /// Maps each wizard step to its resource title. An enum value outside Step1–Step4 yields an
        /// empty string.
        /// </summary>
        public string CurrentTitle
        {
            get
            {
                string str = string.Empty;
                switch (CurrentStep)
                {
                    case TransferStep.Step1:
                        {
                            str = Res.MDG_TITLE_STEP1;
                            break;
                        }
                    case TransferStep.Step2:
                        {
                            str = Res.MDG_TITLE_STEP2;
                            break;
                        }
                    case TransferStep.Step3:
                        {
                            str = Res.MDG_DATA_TRANSFER;

                            break;
                        }
                    case TransferStep.Step4:
                        {
                            str = Res.DTR_TRANSFER_COMPLETE;
                            break;
                        }
                }
                return str;
            }
        }

        /// <summary>
        /// Step number as text for the step indicator. It starts at "1", so an unmatched enum value
        /// also shows "1".
        /// </summary>
        public string Step
        {
            get
            {
                string str = "1";
                switch (CurrentStep)
                {
                    case TransferStep.Step1:
                        {
                            str = "1";
                            break;
                        }
                    case TransferStep.Step2:
                        {
                            str = "2";
                            break;
                        }
                    case TransferStep.Step3:
                        {
                            str = "3";
                            break;
                        }
                    case TransferStep.Step4:
                        {
                            str = "4";
                            break;
                        }
                }
                return str;
            }
        }

        public DeviceInfo CurrentDeviceInfo
        {
            get { return currentDeviceInfo; }
            set
            {
                currentDeviceInfo = value;
                OnPropertyChanged("CurrentDeviceInfo");
                OnPropertyChanged("StartText");
            }
        }

        /// <summary>
        /// Returns the public DeviceConnection field. GetSupportTypeList and the close guard read
        /// the connection through this property.
        /// </summary>
        public IDeviceConnection CurrentConnection
        {
            get
            {
                return DeviceConnection;
            }
        }

        /// <summary>
        /// Every assignment through this property re-raises the title and step-number notifications
        /// and then calls ControlUI, so the enabled state of the eight content slots is reapplied
        /// on each step change.
        /// </summary>
        public TransferStep CurrentStep
        {
            get { return currentStep; }
            set
            {
                currentStep = value;
                OnPropertyChanged("CurrentStep");
                OnPropertyChanged("CurrentTitle");
                OnPropertyChanged("Step");
                ControlUI();
            }
        }

        public RestoreFile CurrentFileItem
        {
            get { return currentFileItem; }
            set
            {
                currentFileItem = value;
                OnPropertyChanged("CurrentFileItem");
            }
        }

        /// <summary>
        /// The setter raises MDGFileList even when the same collection instance is assigned again.
        /// The search handler relies on that to refresh bindings after adding an item.
        /// </summary>
        public ObservableCollection<RestoreFile> MDGFileList
        {
            get { return mdgFileList; }
            set
            {
                mdgFileList = value;
                OnPropertyChanged("MDGFileList");
            }
        }

        public List<RestoreFileItem> RestoreItems
        {
            get { return _restoreItems; }
            set
            {
                _restoreItems = value;
                
                OnPropertyChanged("RestoreItems");
            }
        }

        #endregion

        #region const                                //각종 생성자들...
        /// <summary>
        /// Used without a connection; Initialize then looks for a connected USB device by itself.
        /// </summary>
        public MDGTransferDialog()
        {
            this.InitializeComponent();

            Initialize();
        }

        /// <summary>
        /// Uses the given connection and caches its profile, read with an "as" cast that leaves
        /// null for other profile types. Because DeviceConnection is then non-null, Initialize
        /// skips the device search.
        /// </summary>
        public MDGTransferDialog(IDeviceConnection con)
        {            
            this.InitializeComponent();

            DeviceConnection = con;
            deviceProfileInfo = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

            Initialize();
        }

        /// <summary>
        /// Subscribes to device-management events once, picks a connection when none was given, and
        /// makes the control its own binding source. Loaded and Unloaded are hooked last, so all
        /// setup that needs a connection waits until the control is in the visual tree.
        /// </summary>
        private void Initialize()
        {
            if (_deviceManagement == null)
            {
                _deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
                _deviceManagement.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(_deviceManager_ConnectionEvent);
                _deviceManagement.DisConnectedEvent += new EventHandler<DeviceManagementEventArgs>(_deviceManagement_DisConnectedEvent);
            }

            if (DeviceConnection == null && deviceProfileInfo == null) // 연결된 장비중 인터페이스가 맞는 단말 검색
            {
                // Both loops stop at the first USB connection. For example, if the first device
                // has no USB connection and the second has two, the second device's first USB
                // connection is chosen.
                foreach (IDevice device in _deviceManagement.DeviceList)
                {
                    foreach (IDeviceConnection con in device.DeviceConnectionList)
                    {
                        if (con.TypeOfDevice == ConnectedDeviceType.USB)
                        {
                            DeviceConnection = con;
                            deviceProfileInfo = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                            break;
                        }
                    }

                    if (DeviceConnection != null)
                        break;
                }
            }
           
            // XAML bindings resolve against this control's properties (CurrentTitle, MDGFileList,
            // CurrentItem and so on) through this DataContext.
            DataContext = this;

            this.Loaded += new RoutedEventHandler(MDGTransferDialog_Loaded);
            this.Unloaded += new RoutedEventHandler(MDGTransferDialog_Unloaded); 
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;         //이걸로 특정 이벤트가 발생할 경우 나로 옵저빙하여달라......

        /// <summary>
        /// Raises PropertyChanged for one name and does nothing when there are no subscribers.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Raises one notification per name, in the order the names are given.
        /// </summary>
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (string name in propertyNames)
            {
                OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Validation runs in this order: a file is selected, at least one slot is checked, device
        /// info exists, and the device has memory for the checked kinds. Only then are the checked
        /// slots marked Ready and the first one with data started. Later slots start from
        /// OnWidgetEventCalled, one per Sent event.
        /// </summary>
        private void Start()
        {
            if (CurrentFileItem == null)
            {
                string msg = Res.MDG_WARNING_NOITEM;
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CMN_Notice, MessageBoxOption.OK);
                return;
            }

            if (!CheckItem())
            {
                string msg = Res.MDG_WARNING_NOITEM;
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CMN_Notice, MessageBoxOption.OK);
                return;
            }

            if (CurrentDeviceInfo == null)
                return;

            // For this one model name only File-type availability is checked. Every other model is
            // also checked for Pims availability.
            if (CurrentDeviceInfo.Connection.ModelName.Equals("SHW-M100S"))
            {
                if (!CurrentDeviceInfo.AvaiableRestore(RestoreItemType.File) && IsRestoreItemChecked(RestoreItemType.File))
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.MDG_SELECT_MEMORY, Res.CMN_Notice, MessageBoxOption.OK);
                    return;
                }
            }
            else if (!CurrentDeviceInfo.AvaiableRestore(RestoreItemType.Pims) && IsRestoreItemChecked(RestoreItemType.Pims) ||
                !CurrentDeviceInfo.AvaiableRestore(RestoreItemType.File) && IsRestoreItemChecked(RestoreItemType.File))
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.MDG_SELECT_MEMORY, Res.CMN_Notice, MessageBoxOption.OK);
                return;

            }
            // Cleared before a new run. Otherwise a cancel left over from an earlier run would
            // make OnWidgetEventCalled mark the next slot Cancel instead of starting it.
            IsCanceled = false;

            // Only checked slots are reset to Ready; unchecked slots keep whatever state an
            // earlier run left them in.
            foreach (RestoreContent content in CurrentFileItem.RestoreContents)
            {
                if (content.IsChecked == true)
                {
                    content.State = RestoreState.Ready;
                }
            }
            // GetNextAvailableItem returns null when nothing checked has data. CheckItem above
            // only requires at least one checked content, so that case is reported here as no
            // selection.
            CurrentItem = GetNextAvailableItem(0);
            if (CurrentItem == null)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.MDG_WARNING_NOITEM, Res.CMN_Notice, MessageBoxOption.OK);
                return;
            }
            // Only this first slot is started here. Each later slot is started by
            // OnWidgetEventCalled when the previous slot's Sent event arrives.
            CurrentItem.Start(currentDeviceInfo);
            // When called from Step2 this moves to Step3 and disables the content panel while the
            // transfer runs.
            SetNextStep();
        }

        /// <summary>
        /// Asks for a yes/no confirmation. On yes it flags the run as cancelled, cancels the
        /// selected file's transfer and advances the step, which from Step3 shows the cancel finish
        /// texts. Any later Sent event then marks the next slot Cancel without starting it.
        /// </summary>
        private void Cancel() //전송 취소
        {
            string msg = Res.MDG_WARNING_CANCEL;
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CMN_Notice, MessageBoxOption.YESNO);

            if (result == MessageBoxResult.Yes)
            {
                IsCanceled = true;

                if (CurrentFileItem != null)
                    CurrentFileItem.Cancel();
                SetNextStep();
            }
        }

        /// <summary>
        /// Returns true at the first checked slot of the given type and false when none matches,
        /// including an empty slot list. Requires CurrentFileItem to be set.
        /// </summary>
        private bool IsRestoreItemChecked(RestoreItemType type)
        {
            bool isChecked = false;

            foreach (RestoreContent item in CurrentFileItem.RestoreContents)
            {
                if (item.IsChecked && item.Type == type)
                {
                    isChecked = true;
                    break;
                }
            }
            return isChecked;
        }

        /// <summary>
        /// Checks every slot that has data, except memo, SMS and MMS. It only sets checks and never
        /// clears them. SetNextStep runs it on entering Step2, so a fresh selection starts with all
        /// restorable data ticked.
        /// </summary>
        private void RestoreContentCheck()
        {
            foreach (RestoreContent item in CurrentFileItem.RestoreContents)
            {
                if (item.ContentType == BackupRestoreContent.CATEGORY_MEMO || item.ContentType == BackupRestoreContent.CATEGORY_MMS ||
                    item.ContentType == BackupRestoreContent.CATEGORY_SMS)
                {
                    continue;
                }

                if (item.IsDataExist)
                {
                    item.IsChecked = true;
                }
            }
        }

        private void RestoreContentEnabled(bool value)
        {
            foreach (RestoreContent item in CurrentFileItem.RestoreContents)
            {
                if (item.ContentType == BackupRestoreContent.CATEGORY_MEMO || item.ContentType == BackupRestoreContent.CATEGORY_MMS ||
                    item.ContentType == BackupRestoreContent.CATEGORY_SMS)
                {
                    continue;
                }

                if (item.IsDataExist)
                {
                    item.IsEnabled = value;
                }
            }
        }

        /// <summary>
        /// Selects every memory drive of the device so that, on entering Step2, both Pims and file
        /// content pass the drive checks in CheckContent and Start.
        /// </summary>
        private void DriveCheck()
        {
            foreach (DriveInfo item in CurrentDeviceInfo.DriveList)
            {
                item.IsChecked = true;
            }
        }

        /// <summary>
        /// Linear scan from the given index for the first slot that is both checked and has data.
        /// It returns null when none remains, or when the index is at or past the slot count.
        /// Example: with phonebook (0) and photo (5) checked, index 0 gives phonebook and index 1
        /// gives photo. Index 6 gives null when video and music are not checked.
        /// </summary>
        private RestoreContent GetNextAvailableItem(int index)
        {
            RestoreContent next = null;
            for (int i = index; i < CurrentFileItem.RestoreContents.Count; i++)
            {
                RestoreContent content = CurrentFileItem.RestoreContents[i];
                if (content.IsDataExist && content.IsChecked)
                {
                    next = content;
                    break;
                }
            }
            return next;
        }

        /// <summary>
        /// Adds every .sbu file under defaultPath, subfolders included, whose bare file name is not
        /// already listed. Two files with the same name in different folders therefore yield one
        /// entry. Parse failures are only counted. If the folder is missing, nothing changes.
        /// </summary>
        private void SetFileList()
        {
            int failedCount = 0;
            if (Directory.Exists(defaultPath))
            {
                string[] sbuFiles = Directory.GetFiles(defaultPath, "*.sbu", System.IO.SearchOption.AllDirectories);
                
                foreach (string filePath in sbuFiles)
                {
                    if (!CheckFileList(filePath))
                    {
                        RestoreFile item = GetFileFromSBU(filePath);
                        if (item == null)
                        {
                            failedCount++;
                        }
                        else
                        {
                            MDGFileList.Add(item);
                            OnPropertyChanged("MDGFileList");
                        }
                    }
                }
                // Runs whenever the list is non-empty, so a refresh moves the selection back to
                // the first entry even if another file was selected.
                if (mdgFileList.Count > 0) CurrentFileItem = mdgFileList[0];
            }

        }

        /// <summary>
        /// Opens one .sbu file into a fresh extraction folder and hands it to GetFile when Open
        /// returns 0. A non-zero Open result gives null. Any exception is traced and also gives
        /// null, so SetFileList just counts a failure. The finally block closes the manager on
        /// every path, including after the return.
        /// </summary>
        private RestoreFile GetFileFromSBU(string filePath)
        {
            SBUManager _sbuManager = null;
            RestoreFile file = null;

            try
            {
                _sbuManager = new SBUManager();

                string strFilePath = filePath;

                // DateTime.ToFileTimeUtc counts 100-nanosecond intervals since 1601 UTC, so each
                // call gives a distinct folder name under tempPath.
                string targetPath = string.Format("{0}\\{1}", tempPath, DateTime.Now.ToFileTimeUtc());

                _sbuManager.TargetFilePath = targetPath;

                _sbuManager.FileFlag = 0xFFFFF;

                if (_sbuManager != null)
                {
                    uint nResult = _sbuManager.Open(strFilePath);
                    if (nResult == 0)
                    {
                        file = GetFile(_sbuManager, filePath, targetPath);
                    }
                }

                return file;
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                return null;
            }
            finally
            {
                if (_sbuManager != null)
                {
                    _sbuManager.Close();
                }
            }
        }

        /// <summary>
        /// Builds a RestoreFile from an opened .sbu file. Only headers whose model name,
        /// lower-cased, equals "3rd party device" are accepted, and Parse must return 0; otherwise
        /// the result is null. Every accepted file gets eight slots in a fixed order, each marked
        /// with or without data. ControlUI, the checkbox handlers and OnWidgetEventCalled index
        /// into that order.
        /// </summary>
        private RestoreFile GetFile(SBUManager _sbuManager, string filePath, string targetPath)
        {
            RestoreFile file = null;
            SBUHeader _hd = _sbuManager.header;

            try
            {

                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }

                // Lower-casing makes the match case-insensitive: "3RD PARTY DEVICE" passes,
                // anything else returns null before Parse runs.
                if (!_hd.strModelName.ToLower().Equals("3rd party device"))
                {
                    return null;
                }

                if (_sbuManager.Parse() == 0)
                {
                    file = new RestoreFile(filePath, targetPath);
                    file.FileType = _sbuManager.header.strModelName;

                    if (_sbuManager.ContactList.Count > 0)
                    {
                        // Groups are converted first. Each conversion adds to the shared
                        // matchItems through ref, and that list is attached to the phonebook data
                        // before the contacts are converted.
                        PhoneBookData phonebookData = new PhoneBookData();
                        GroupMatchItems matchItems = new GroupMatchItems();
                        foreach (SBUContGroup sbuGroup in _sbuManager.ContGroupList)
                        {
                            PhoneBookGroupItem groupItem = new PhoneBookGroupItem();
                            SBUItemConverter.SBUToPhonebookGroupItem(sbuGroup, ref groupItem, ref matchItems);
                            phonebookData.groupList.Add(groupItem);
                        }
                        phonebookData.matchList = matchItems;

                        foreach (SBUContact sbuContact in _sbuManager.ContactList)
                        {
                            PhonebookItem item = SBUItemConverter.SBUToPhonebookItem(sbuContact);
                            // A contact photo arrives as base64 text. It is written to a .jpg in
                            // the extraction folder, and that path becomes the thumbnail.
                            if (!String.IsNullOrEmpty(item.PhotoDecode))
                            {
                                item.ThumbNailPath = CreatePhoto(targetPath, item.PhotoDecode);
                            }
                            phonebookData.dataList.Add(item);
                        }

                        file.RestoreContents.Add(new RestoreContent(phonebookData, BackupRestoreContent.CATEGORY_PHONEBOOK, true));
                    }
                    else
                    {
                        file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHONEBOOK, false));
                    }

                    if (_sbuManager.CalendarList.Count > 0)
                    {
                        CalendarItems calendarItems = new CalendarItems();
                        foreach (SBUCalendar sbuCalendar in _sbuManager.CalendarList)
                        {
                            CalendarItem item = SBUItemConverter.SBUToCalendarItem(sbuCalendar);

                            // Entries with an empty Type are dropped. Non-schedule kinds are kept,
                            // and schedule entries stay only when their numeric Type is in
                            // ScheduleSupportTypeList. For example, Type "5" survives only if
                            // GetSupportTypeList added type 5. A non-numeric Type makes int.Parse
                            // throw, and GetFile rethrows that.
                            if (!string.IsNullOrEmpty(item.Type))
                            {
                                if (item.CalendarType != CalendarEnumType.CALENDARTYPE_SCHEDULE || CheckSupportType(int.Parse(item.Type)))
                                {
                                    calendarItems.AddItem(item);
                                }
                            }
                        }
                        // The data flag follows the raw calendar count from the file, not how many
                        // entries pass the filter.
                        file.RestoreContents.Add(new RestoreContent(calendarItems, BackupRestoreContent.CATEGORY_CALENDAR, true));
                    }
                    else
                    {
                        file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CALENDAR, false));
                    }

                    // Memo, SMS and MMS slots are added on every successful parse, without data,
                    // so that photo, video and music land at indexes 5, 6 and 7.
                    file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MEMO, false));
                    file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_SMS, false));
                    file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MMS, false));

                    // Each media category takes one filtered pass over the same file list. A
                    // category with no matching files, or an empty file list, still gets a slot
                    // without data, which keeps the eight-slot order.
                    if (_sbuManager.FileList.Count > 0)
                    {
                        List<RestoreFileItem> photoList = GetFileListFromSBU(_sbuManager, BackupRestoreContent.CATEGORY_PHOTO);
                        if (photoList.Count > 0)
                        {
                            file.RestoreContents.Add(new RestoreContent(photoList, BackupRestoreContent.CATEGORY_PHOTO, true));
                        }
                        else
                        {
                            file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHOTO, false));
                        }

                        List<RestoreFileItem> videoList = GetFileListFromSBU(_sbuManager, BackupRestoreContent.CATEGORY_VIDEO);
                        if (videoList.Count > 0)
                        {
                            file.RestoreContents.Add(new RestoreContent(videoList, BackupRestoreContent.CATEGORY_VIDEO, true));
                        }
                        else
                        {
                            file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_VIDEO, false));
                        }

                        List<RestoreFileItem> musicList = GetFileListFromSBU(_sbuManager, BackupRestoreContent.CATEGORY_MUSIC);
                        if (musicList.Count > 0)
                        {
                            file.RestoreContents.Add(new RestoreContent(musicList, BackupRestoreContent.CATEGORY_MUSIC, true));
                        }
                        else
                        {
                            file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MUSIC, false));
                        }
                    }
                    else
                    {
                        file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHOTO, false));
                        file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_VIDEO, false));
                        file.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MUSIC, false));
                    }


                }
                else
                {
                    file = null;
                }
            }
            catch (Exception e)
            {

                throw e;
            }
            return file;
        }

        /// <summary>
        /// Decodes the base64 photo and writes the bytes to a newly named .jpg, returning its path.
        /// Convert.FromBase64String runs outside the try, so invalid base64 throws a
        /// FormatException to the caller. A failure to open or write is logged and returns an empty
        /// string instead.
        /// </summary>
        private string CreatePhoto(string destinationPath, string photoDecode)
        {
            string filePath = GetThumbnailImageName(destinationPath);

            byte[] imgByteArray = Convert.FromBase64String(photoDecode);

            FileStream fs = null;

            try
            {
                fs = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Write);
                fs.Write(imgByteArray, 0, imgByteArray.Length);

                Console.WriteLine("Created Image : {0}", filePath);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                return String.Empty;
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            return filePath;
        }

        /// <summary>
        /// Names the thumbnail after the current UTC file time. While a file with that name exists,
        /// it waits 500 ms and builds a new name, so the returned name was free when last checked.
        /// An exception during the check is logged and the last name is returned.
        /// </summary>
        private string GetThumbnailImageName(string destinationPath)
        {
            string destinationImagePath = string.Format("{0}\\{1}.jpg", destinationPath, DateTime.Now.ToFileTimeUtc());
            try
            {
                while (File.Exists(destinationImagePath) == true)
                {
                    Thread.Sleep(500);
                    
                    destinationImagePath = string.Format("{0}\\{1}.jpg", destinationPath, DateTime.Now.ToFileTimeUtc());
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }

            return destinationImagePath;
        }

        /// <summary>
        /// Keeps, in file-list order, each SBU file whose type maps to the requested category. The
        /// original path, the saved path and the SBUFile itself are kept so the restore can find
        /// the extracted data.
        /// </summary>
        private List<RestoreFileItem> GetFileListFromSBU(SBUManager sbu, BackupRestoreContent contentType)
        {
            List<RestoreFileItem> list = new List<RestoreFileItem>();

            foreach (SBUFile file in sbu.FileList)
            {
                if (GetFileType(file.m_field.efileType) == contentType)
                {
                    RestoreFileItem item = new RestoreFileItem();
                    item.originalPath = file.m_field.orginalPath;
                    item.localPath = file.m_field.savePath;
                    item.sbuFile = file;
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Groups the file-type enum into photo, video and music. Any other type becomes
        /// CATEGORY_ETC, which matches none of the three categories GetFile asks for, so such files
        /// are not offered for restore.
        /// </summary>
        private BackupRestoreContent GetFileType(FILETYPE type)
        {
            BackupRestoreContent contentType = BackupRestoreContent.CATEGORY_ETC;

            if (type == FILETYPE.IMAGE_GIF || type == FILETYPE.IMAGE_JPG || type == FILETYPE.IMAGE_PNG ||
                type == FILETYPE.IMAGE_BMP || type == FILETYPE.IMAGE_WBMP || type == FILETYPE.IMAGE_TIFF)
            {
                contentType = BackupRestoreContent.CATEGORY_PHOTO;
            }
            else if (type == FILETYPE.VIDEO_3GP || type == FILETYPE.VIDEO_3G2 || type == FILETYPE.VIDEO_MP4 ||
                    type == FILETYPE.VIDEO_AVI || type == FILETYPE.VIDEO_ASF || type == FILETYPE.VIDEO_SWF ||
                    type == FILETYPE.VIDEO_MKV || type == FILETYPE.VIDEO_WEBM || type == FILETYPE.VIDEO_MPG ||
                    type == FILETYPE.VIDEO_MOV)
            {
                contentType = BackupRestoreContent.CATEGORY_VIDEO;
            }
            else if (type == FILETYPE.MUSIC_MP3 || type == FILETYPE.MUSIC_AAC || type == FILETYPE.MUSIC_OGG ||
                    type == FILETYPE.MUSIC_OGA || type == FILETYPE.MUSIC_WAV || type == FILETYPE.MUSIC_WMA ||
                    type == FILETYPE.MUSIC_3GA || type == FILETYPE.MUSIC_M4A || type == FILETYPE.MUSIC_ACT)
            {
                contentType = BackupRestoreContent.CATEGORY_MUSIC;
            }
            return contentType;
        }

        /// <summary>
        /// Reads the device's "Calendar" profile and adds one ScheduleSupportType per schedule kind
        /// the device supports. Each kind needs both the profile's CheckItem for its id and
        /// CheckSupportField for its field name to pass. The numeric types added run 0–35 and 38
        /// with 2, 22, 36 and 37 absent, and CheckSupportType matches calendar entries against
        /// these numbers.
        /// </summary>
        private void GetSupportTypeList()
        {
            ProfileAccessor _profile = new ProfileAccessor(CurrentConnection);

            IDeviceProfile _profileData = _profile.GetDeviceProfile("Calendar");

            if (_profileData.CheckItem(589854) && CheckSupportField(_profileData, "Schedule"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Schedule", 0));
            }
            if (_profileData.CheckItem(589855) && CheckSupportField(_profileData, "Anniversary"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Anniversary", 1));
            }
            if (_profileData.CheckItem(589856) && CheckSupportField(_profileData, "Miscellaneous"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Miscellaneous", 3));
            }
            if (_profileData.CheckItem(589857) && CheckSupportField(_profileData, "Holiday"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Holiday", 4));
            }
            if (_profileData.CheckItem(589858) && CheckSupportField(_profileData, "Appointment"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Appointment", 5));
            }
            if (_profileData.CheckItem(589859) && CheckSupportField(_profileData, "Business"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Business", 6));
            }
            if (_profileData.CheckItem(589860) && CheckSupportField(_profileData, "BussinessTrip"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("BussinessTrip", 7));
            }
            if (_profileData.CheckItem(589861) && CheckSupportField(_profileData, "Birthday"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Birthday", 8));
            }
            if (_profileData.CheckItem(589862) && CheckSupportField(_profileData, "Crammer"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Crammer", 9));
            }
            if (_profileData.CheckItem(589863) && CheckSupportField(_profileData, "Circle"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Circle", 10));
            }
            if (_profileData.CheckItem(589864) && CheckSupportField(_profileData, "Club"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Club", 11));
            }
            if (_profileData.CheckItem(589865) && CheckSupportField(_profileData, "Drive"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Drive", 12));
            }
            if (_profileData.CheckItem(589866) && CheckSupportField(_profileData, "Dinner"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Dinner", 13));
            }
            if (_profileData.CheckItem(589867) && CheckSupportField(_profileData, "Education"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Education", 14));
            }
            if (_profileData.CheckItem(589868) && CheckSupportField(_profileData, "Examination"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Examination", 15));
            }
            if (_profileData.CheckItem(589869) && CheckSupportField(_profileData, "Feast"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Feast", 16));
            }
            if (_profileData.CheckItem(589870) && CheckSupportField(_profileData, "Famble"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Famble", 17));
            }
            if (_profileData.CheckItem(589871) && CheckSupportField(_profileData, "Hobby"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Hobby", 18));
            }
            if (_profileData.CheckItem(589872) && CheckSupportField(_profileData, "HairSalon"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("HairSalon", 19));
            }
            if (_profileData.CheckItem(589873) && CheckSupportField(_profileData, "Important"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Important", 20));
            }
            if (_profileData.CheckItem(589874) && CheckSupportField(_profileData, "Karaoke"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Karaoke", 21));
            }
            if (_profileData.CheckItem(589876) && CheckSupportField(_profileData, "Meeting"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Meeting", 23));
            }
            if (_profileData.CheckItem(589877) && CheckSupportField(_profileData, "Personal"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Personal", 24));
            }
            if (_profileData.CheckItem(589878) && CheckSupportField(_profileData, "Private"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Private", 25));
            }
            if (_profileData.CheckItem(589879) && CheckSupportField(_profileData, "SideJob"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("SideJob", 26));
            }
            if (_profileData.CheckItem(589880) && CheckSupportField(_profileData, "Sports"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Sports", 27));
            }
            if (_profileData.CheckItem(589881) && CheckSupportField(_profileData, "Shopping"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Shopping", 28));
            }
            if (_profileData.CheckItem(589882) && CheckSupportField(_profileData, "SickDay"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("SickDay", 29));
            }
            if (_profileData.CheckItem(589883) && CheckSupportField(_profileData, "Travel"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Travel", 30));
            }
            if (_profileData.CheckItem(589884) && CheckSupportField(_profileData, "Training"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Training", 31));
            }
            if (_profileData.CheckItem(589885) && CheckSupportField(_profileData, "Viewing"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Viewing", 32));
            }
            if (_profileData.CheckItem(589886) && CheckSupportField(_profileData, "Wedding"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Wedding", 33));
            }
            if (_profileData.CheckItem(589887) && CheckSupportField(_profileData, "Event"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Event", 34));
            }
            if (_profileData.CheckItem(589888) && CheckSupportField(_profileData, "SpecialOccasion"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("SpecialOccasion", 35));
            }
            if (_profileData.CheckItem(589889) && CheckSupportField(_profileData, "Memo"))
            {
                ScheduleSupportTypeList.Add(new ScheduleSupportType("Memo", 38));
            }
        }

        /// <summary>
        /// Looks up the named sub-field under a fixed profile field id. Only an explicit value of
        /// "false", in any case, marks the kind unsupported. A missing field counts as supported:
        /// "FALSE" gives false, while "true", "0" or no field give true.
        /// </summary>
        private bool CheckSupportField(IDeviceProfile profile, string subPath)
        {
            DataFieldInfo dataField = profile.GetFieldInfo(589852, subPath);
            if (dataField != null)
            {
                if (dataField.value.ToLower() == "false")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Linear search for the numeric type. An empty list yields false, so if the profile allows
        /// no schedule kinds, every schedule-kind calendar entry is dropped in GetFile.
        /// </summary>
        private bool CheckSupportType(int type)
        {
            bool isSupport = false;

            if (ScheduleSupportTypeList != null)
            {
                foreach (ScheduleSupportType item in ScheduleSupportTypeList)
                {
                    if (item.Type.Equals(type))
                    {
                        isSupport = true;
                        break;
                    }
                }
            }

            return isSupport;
        }

        /// <summary>
        /// Returns true when an already listed file has the same bare file name (name plus
        /// extension, without folder) as the given path. Callers skip such paths.
        /// </summary>
        private bool CheckFileList(string filePath)
        {
            bool isValid = false;
            FileInfo fi = new FileInfo(filePath);
            int fileCount = 0;
            foreach (RestoreFile item in mdgFileList.Where(p => p.FileName == fi.Name))
            {
                fileCount++;
            }

            if (fileCount > 0) isValid = true;
            
            return isValid;
        }
        #region Set Step
        /// <summary>
        /// Moves forward one step and does nothing at Step4. Entering Step2 sets the step first, so
        /// ControlUI enables the slots, then ticks all restorable content and all drives. Entering
        /// Step4 re-raises the finish texts so they reflect the cancel flag at that moment.
        /// </summary>
        private void SetNextStep()
        {
            if (currentStep == TransferStep.Step4) return;

            switch (currentStep)
            {
                case TransferStep.Step1:
                    {
                        ui_spRestoreContent.IsEnabled = true;
                        CurrentStep = TransferStep.Step2;
                        RestoreContentCheck();
                        DriveCheck();
                        break;
                    }
                case TransferStep.Step2:
                    {
                        CurrentStep = TransferStep.Step3;
                        ui_spRestoreContent.IsEnabled = false;
                        break;
                    }
                case TransferStep.Step3:
                    {
                        CurrentStep = TransferStep.Step4;
                        ui_spRestoreContent.IsEnabled = false;
                        OnPropertyChanged("FinishText1");
                        OnPropertyChanged("FinishText2");

                        break;
                    }
            }
        }

        /// <summary>
        /// Moves back one step. At Step1 it only re-enables the content panel. Step4 back to Step3
        /// leaves the panel as it is. Because ControlUI has no Step1 branch, returning to Step1
        /// keeps the slot enabling from Step2.
        /// </summary>
        private void SetPrevStep()
        {
            if (currentStep == TransferStep.Step1)
            {
                ui_spRestoreContent.IsEnabled = true;
                return;
            }

            switch (currentStep)
            {
                case TransferStep.Step2:
                    {
                        CurrentStep = TransferStep.Step1;
                        ui_spRestoreContent.IsEnabled = true;
                        break;
                    }
                case TransferStep.Step3:
                    {
                        CurrentStep = TransferStep.Step2;
                        ui_spRestoreContent.IsEnabled = true;
                        break;
                    }
                case TransferStep.Step4:
                    {
                        CurrentStep = TransferStep.Step3;
                        break;
                    }
            }
        }
        #endregion

        /// <summary>
        /// True when at least one slot is checked, whether or not it has data. Start later rejects
        /// the case where no checked slot has data. Requires CurrentFileItem.
        /// </summary>
        private bool CheckItem()
        {
            bool isSelect = false;
            int count = 0;

            foreach (RestoreContent item in CurrentFileItem.RestoreContents.Where(p => p.IsChecked))
            {
                count++;
            }

            if (count > 0)
            {
                isSelect = true;
            }
            return isSelect;
        }

        /// <summary>
        /// Shows the disconnect warning and closes the hosting frame only when the box returns OK;
        /// any other result leaves the dialog open.
        /// </summary>
        private void Disconnected()
        {
            string msg = Res.MDG_WARNING_DISCONNECT;
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CMN_Notice, MessageBoxOption.OK);
            if (result == MessageBoxResult.OK)
            {
                CloseWindow();
            }
        }

        #region ControlUI
        /// <summary>
        /// Indexes 0–7 rely on the slot order built by GetFile. Step2 enables everything except
        /// memo, SMS and MMS, and Step3 and Step4 lock every slot during and after the transfer.
        /// Step1, or no selected file, leaves the flags unchanged.
        /// </summary>
        private void ControlUI()
        {
            if (CurrentFileItem == null)
                return;

            if (currentStep == TransferStep.Step2)
            {
                CurrentFileItem.RestoreContents[0].IsEnabled = true; //콘텐츠 연락처 
                CurrentFileItem.RestoreContents[1].IsEnabled = true; //콘텐츠 일정
                CurrentFileItem.RestoreContents[2].IsEnabled = false; //콘텐츠 메모
                CurrentFileItem.RestoreContents[3].IsEnabled = false; //콘텐츠 SMS
                CurrentFileItem.RestoreContents[4].IsEnabled = false; //콘텐츠 MMS
                CurrentFileItem.RestoreContents[5].IsEnabled = true; //콘텐츠 사진
                CurrentFileItem.RestoreContents[6].IsEnabled = true; //콘텐츠 영상
                CurrentFileItem.RestoreContents[7].IsEnabled = true; //콘텐츠 음악
            }
            else if (currentStep == TransferStep.Step3 || currentStep == TransferStep.Step4)
            {
                CurrentFileItem.RestoreContents[0].IsEnabled = false; //콘텐츠 연락처 
                CurrentFileItem.RestoreContents[1].IsEnabled = false; //콘텐츠 일정
                CurrentFileItem.RestoreContents[2].IsEnabled = false; //콘텐츠 메모
                CurrentFileItem.RestoreContents[3].IsEnabled = false; //콘텐츠 SMS
                CurrentFileItem.RestoreContents[4].IsEnabled = false; //콘텐츠 MMS
                CurrentFileItem.RestoreContents[5].IsEnabled = false; //콘텐츠 사진
                CurrentFileItem.RestoreContents[6].IsEnabled = false; //콘텐츠 영상
                CurrentFileItem.RestoreContents[7].IsEnabled = false; //콘텐츠 음악
            }
        }
        #endregion

        /// <summary>
        /// Closes the nearest SubFrame ancestor in the visual tree, so the control must be hosted
        /// inside one when this runs.
        /// </summary>
        private void CloseWindow()
        {

            SubFrame frame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            frame.Close();
        }

        /// <summary>
        /// Refreshes drive information off the UI thread. IsBackground keeps this thread from
        /// holding the process open at exit.
        /// </summary>
        private void RefreshDriveInfoThread()
        {
            Thread refreshDriveInfoThread = new Thread(new ThreadStart(RefreshDriveInfo));
            refreshDriveInfoThread.IsBackground = true;
            refreshDriveInfoThread.Start();
        }

        /// <summary>
        /// Waits 100 ms, then refreshes on this worker thread. CurrentDeviceInfo must already be
        /// set, which Loaded does before the first call.
        /// </summary>
        private void RefreshDriveInfo()
        {
            Thread.Sleep(100);

            CurrentDeviceInfo.Refresh();
        }

        /// <summary>
        /// Asks whether to exit. On OK the PreviewClose handler is removed first, so the frame
        /// closing from DeleteFile does not run the close prompt again.
        /// </summary>
        private void Exit()
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.MDG_MSG_EXIT, Res.CMN_Notice, MessageBoxOption.EXITCANCEL);
            if (result == MessageBoxResult.OK)
            {
            _mainFrame.PreviewClose -= _mainFrame_PreviewClose;
            DeleteFile();
            }
        }

        /// <summary>
        /// Queued on the dispatcher. It deletes only the selected .sbu file and then the extraction
        /// tree, and errors are traced. If the selected file no longer exists, the extraction tree
        /// is left in place, but the frame is still closed.
        /// </summary>
        private void DeleteFile()
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action) (() =>
            {
                if (File.Exists(CurrentFileItem.FilePath))
                {
                    try
                    {
                        File.Delete(CurrentFileItem.FilePath);
                        DeleteFolder(tempPath);
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception.Message + exception.StackTrace);
                    }
                }

                CloseWindow();
            }));   
        }

        /// <summary>
        /// Also queued on the dispatcher, so it runs after DeleteFile's queued action. It removes
        /// the folder recursively, traces any error and closes the frame.
        /// </summary>
        private void DeleteFolder(string path)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                if (Directory.Exists(path))
                {
                    try
                    {
                        Directory.Delete(path, true);
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception.Message + exception.StackTrace);
                    }
                }
                CloseWindow();
            }));
        }

        #region SystemEvents

        /// <summary>
        /// Chains the restore one slot at a time. Each Sent event names the slot that finished, and
        /// the search resumes at the next index: PhonebookSent (slot 0) searches from 1, and
        /// VideoSent (slot 6) searches from 7. Music is the last slot, so MusicSent advances the
        /// step directly. Only events for the backup/restore destination are handled.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.Widget_BackupRestore)
            {
                if (DeviceConnection == null)
                {
                    Disconnected();
                    return;
                }

                if (args.EventName == WidgetEventName.PhonebookSent)
                {
                    CurrentItem = GetNextAvailableItem(1);
                }
                else if (args.EventName == WidgetEventName.CalendarSent)
                {
                    CurrentItem = GetNextAvailableItem(2);
                }
                else if (args.EventName == WidgetEventName.MemoSent)
                {
                    CurrentItem = GetNextAvailableItem(3);
                }
                else if (args.EventName == WidgetEventName.SMSSent)
                {
                    CurrentItem = GetNextAvailableItem(4);
                }
                else if (args.EventName == WidgetEventName.MMSSent)
                {
                    CurrentItem = GetNextAvailableItem(5);
                }
                else if (args.EventName == WidgetEventName.PhotoSent)
                {
                    CurrentItem = GetNextAvailableItem(6);
                }
                else if (args.EventName == WidgetEventName.VideoSent)
                {
                    CurrentItem = GetNextAvailableItem(7);
                }
                else if (args.EventName == WidgetEventName.MusicSent)
                {
                    CurrentItem = null;
                    SetNextStep();
                    return;
                }

                if (CurrentItem != null)
                {
                    // After a cancel, the slot found next is only marked Cancel and is not
                    // started. The step is not advanced here because Cancel already moved the
                    // wizard on.
                    if (IsCanceled == true)
                    {
                        CurrentItem.State = RestoreState.Cancel;
                        return;
                    }
                    
                    CurrentItem.Start(currentDeviceInfo);
                }
                else
                {
                    // No checked slot with data remains, so the transfer is done and Step3
                    // advances to the finish page.
                    SetNextStep();
                }
            }
        }

        /// <summary>
        /// Handles a device-level disconnect once. Before and after the transfer the dialog just
        /// closes. During Step3 the file item is told, and the warning closes the dialog on OK.
        /// </summary>
        private void _deviceManager_ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            if (e.ErrorCode == DeviceManagementErrorCode.IDevice_Disconnected)
            {
                if (IsDisconnected == false)
                {
                    IsDisconnected = true;
                    if (CurrentStep == TransferStep.Step1 || CurrentStep == TransferStep.Step2 || CurrentStep == TransferStep.Step4)
                    {
                        CloseWindow();
                    }
                    else if (CurrentStep == TransferStep.Step3)
                    {
                        CurrentFileItem.Disconnected();
                        Disconnected();
                    }
                }
            }
        }

        /// <summary>
        /// Same handling as the device-manager disconnect, but triggered by this connection's own
        /// open state. The shared IsDisconnected latch makes whichever notification arrives first
        /// the only one acted on.
        /// </summary>
        private void OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            if (e.ErrorCode == DeviceConnectionErrorCode.Connection_Disconnected)
            {
                if (IsDisconnected == false)
                {
                    IsDisconnected = true;
                    if (CurrentStep == TransferStep.Step1 || CurrentStep == TransferStep.Step2 || CurrentStep == TransferStep.Step4)
                    {
                        CloseWindow();
                    }
                    else if (CurrentStep == TransferStep.Step3)
                    {
                        if (CurrentFileItem != null)
                        {
                            CurrentFileItem.Disconnected();
                        }
                        Disconnected();
                    }
                }
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Without a connection nothing is loaded or subscribed. Order matters here.
        /// GetSupportTypeList must fill the schedule types before SetFileList parses files, or
        /// every schedule entry would be filtered out. CurrentDeviceInfo must exist before the
        /// drive refresh thread uses it.
        /// </summary>
        private void MDGTransferDialog_Loaded(object sender, RoutedEventArgs e)
        {
            if (DeviceConnection == null)
                return;

            currentStep = TransferStep.Step1;

            // All three paths sit under the user's Documents (Personal) folder.
            applicationPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor";

            defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Mobile DataGate\\sbu";

            tempPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\MDGTransfer\\Temp";

            GetDefaultFolder();
            GetSupportTypeList();
            SetFileList();
            // The setter also raises StartText, so the start prompt shows the device's display
            // name.
            CurrentDeviceInfo = new DeviceInfo(DeviceConnection);

            RefreshDriveInfoThread();

            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;

            DeviceConnection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(OpenStateEvent);
            CurrentDeviceInfo.PropertyChanged += new PropertyChangedEventHandler(CurrentDeviceInfo_PropertyChanged);

            // The attached property must hold a SubFrame, or this cast or the subscription below
            // fails.
            _mainFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            _mainFrame.PreviewClose += new FeedbackEventHandler(_mainFrame_PreviewClose);
        }

        private void _deviceManagement_DisConnectedEvent(object sender, DeviceManagementEventArgs e)
        {
        }

        /// <summary>
        /// Guards closing while the device is not connected. In Step3 without a cancel, it first
        /// confirms cancellation and then offers exit. In Step4 it only offers exit. ContinueEvent
        /// false keeps the frame open. Other states leave ContinueEvent untouched.
        /// </summary>
        private void _mainFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            if (DeviceConnection != null)
            {
                if (CurrentStep == TransferStep.Step3 && isCanceled == false && CurrentConnection.OpenState != OpenState.Connected)
                {
                    string msg = Res.MDG_WARNING_CANCEL; //전송 취소하시겠습니다까?? 
                    MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CMN_Notice, MessageBoxOption.YESNO);

                    if (result == MessageBoxResult.Yes)
                    {
                        IsCanceled = true;
                        if (CurrentFileItem != null)
                            CurrentFileItem.Cancel();

                        string msg2 = Res.MDG_MSG_EXIT;
                        MessageBoxResult result2 = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg2, Res.CMN_Notice, MessageBoxOption.EXITCANCEL);
                        if (result2 == MessageBoxResult.OK)
                        {
                            _mainFrame.PreviewClose -= _mainFrame_PreviewClose;
                            DeleteFile();
                            args.ContinueEvent = true;
                        }
                        else
                        {
                            // The transfer was cancelled but the user declined to exit, so the
                            // wizard moves to the finish page showing the cancel text and stays
                            // open.
                            SetNextStep();
                            args.ContinueEvent = false;
                        }
                    }
                    else
                    {
                        args.ContinueEvent = false;
                    }
                }
                else if (CurrentStep == TransferStep.Step4 && CurrentConnection.OpenState != OpenState.Connected)
                {
                    MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.MDG_MSG_EXIT, Res.CMN_Notice, MessageBoxOption.EXITCANCEL);
                    if (result == MessageBoxResult.OK)
                    {
                        _mainFrame.PreviewClose -= _mainFrame_PreviewClose;
                        DeleteFile();
                        args.ContinueEvent = true;
                    }
                    else
                    {
                        args.ContinueEvent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only traces the changed property name.
        /// </summary>
        private void CurrentDeviceInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Trace.WriteLine(string.Format("CurrentDeviceInfo_PropertyChanged:{0}",e.PropertyName));
        }

        /// <summary>
        /// Removing with a new delegate works because delegates compare equal by target and method.
        /// Pims services are disposed only for the selected file's slots, and only when a
        /// connection exists.
        /// </summary>
        private void MDGTransferDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;

            _deviceManagement.ConnectionEvent -= new EventHandler<DeviceManagementEventArgs>(_deviceManager_ConnectionEvent);
            _deviceManagement.DisConnectedEvent -= new EventHandler<DeviceManagementEventArgs>(_deviceManagement_DisConnectedEvent);
            if (DeviceConnection != null)
            {
                DeviceConnection.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(OpenStateEvent);

                if (CurrentFileItem != null)
                {
                    foreach (RestoreContent content in CurrentFileItem.RestoreContents)
                    {
                        content.DisposePimsService();
                    }
                }
            }
        }

        /// <summary>
        /// Requires a selected backup before moving forward.
        /// </summary>
        private void ui_btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentFileItem == null)
            {
                string msg = Res.MDG_WARNING_NOITEM;
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CMN_Notice, MessageBoxOption.OK);
                return;
            }
            SetNextStep();
        }

        private void ui_btnPrev_Click(object sender, RoutedEventArgs e)
        {
            SetPrevStep();
        }

        private void ui_btnSendStart_Click(object sender, RoutedEventArgs e)
        {
            Start();
        }

        /// <summary>
        /// Before the transfer starts, cancel simply closes. From Step3 onward it goes through the
        /// confirmation in Cancel; at Step4 that method's SetNextStep does nothing.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentStep == TransferStep.Step1 || CurrentStep == TransferStep.Step2)
            {
                CloseWindow();
            }
            else
            {
                Cancel();
            }
        }

        /// <summary>
        /// Restarts the wizard. The step goes to Step1 through the property, where ControlUI
        /// changes nothing, and the file's contents are reset. The cancel flag is cleared through
        /// the field, so no IsCanceled notification is raised.
        /// </summary>
        private void ui_btnBackFirst_Click(object sender, RoutedEventArgs e)
        {
            CurrentStep = TransferStep.Step1;
            if (CurrentFileItem != null)
            {
                CurrentFileItem.InitConentes();
            }
            isCanceled = false;
        }

        private void ui_btnComplete_Click(object sender, RoutedEventArgs e)
        {
            Exit();
        }

        private void ui_btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshDriveInfoThread();
        }

        /// <summary>
        /// Parses each file the user picks into the list. A fresh extraction folder is created
        /// before the duplicate check. An already listed name returns from the whole handler and
        /// skips the remaining picks and the final selection. A wrong model or a failed Open shows
        /// a warning and moves to the next pick.
        /// </summary>
        private void ui_btnSearchFile_Click(object sender, RoutedEventArgs e)
        {
            var child = new OpenFileWindow();
            child.MultiSelect = true;
            // The pattern also matches every file, so non-.sbu picks reach Open and get the
            // wrong-file warning when Open returns non-zero.
            child.Filter = "supported files (*.sbu,*.*) |*.sbu;*.*";
            child.MultiSelect = true;
            MessageBoxFrame subFrm = new MessageBoxFrame(child, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, subFrm, true);

            if (subFrm.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                foreach (string path in child.FileNames)
                {
                    string targetPath = string.Format("{0}\\{1}", tempPath, DateTime.Now.ToFileTimeUtc());
                    Directory.CreateDirectory(targetPath);

                    SBUManager _sbuManager = new SBUManager();
                    _sbuManager.TargetFilePath = targetPath;
                    _sbuManager.FileFlag = 0xFFFFF;

                    if (CheckFileList(path))
                    {
                        return;
                    }
                    else
                    {
                        try
                        {
                            if (_sbuManager.Open(path) == 0)
                            {
                                // cutting system-created sbu file.
                                if (_sbuManager.header.strModelName.ToLower().Equals("3rd party device") == false)
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.MDG_MSG_WRONGFILE, Res.CMN_Notice, MessageBoxOption.OK);
                                    continue;
                                }

                                RestoreFile item = GetFile(_sbuManager, path, targetPath);
                                if (item == null)
                                {
                                    continue;
                                }

                                mdgFileList.Add(item);
                                // Reassigning the same collection raises MDGFileList so the list
                                // binding refreshes.
                                MDGFileList = mdgFileList;
                            }
                            else
                            {
                                MessageBoxResult msgResult = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.MDG_MSG_WRONGFILE, Res.CMN_Notice, MessageBoxOption.OK);
                                continue;
                            }
                        }
                        catch (Exception exception)
                        {
                            throw exception;
                        }
                        finally
                        {
                            // Runs on every path out of the try, including the continue statements
                            // and the rethrow.
                            _sbuManager.Close();
                        }
                    }
                }
            }
            // Only fills an empty selection, unlike SetFileList, which always reselects the first
            // entry.
            if (CurrentFileItem == null && mdgFileList.Count > 0) CurrentFileItem = mdgFileList[0];
        }


        private void ui_btnRefreshFileList_Click(object sender, RoutedEventArgs e)
        {
            SetFileList();
        }

        #endregion

        #region Check Content

        /// <summary>
        /// Copies a per-user registry setting into _workingPath, skipping the empty string that
        /// GetValue returns as the default when the value is missing.
        /// </summary>
        public void GetDefaultFolder()
        {
            string val = "";

            val = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\MDG\Setting", "LastSaveFolder", "") as string;
            if (val != "")
            {
                _workingPath = val;
            }
        }

        /// <summary>
        /// Undoes a checkbox tick the device cannot take. Pims content is unchecked when any
        /// phone-memory drive is unchecked. Other content is unchecked when the device reports no
        /// available drive. A null slot or no device info leaves the tick alone.
        /// </summary>
        private void CheckContent(RestoreContent item)
        {
            if (item == null)
                return;

            if (CurrentDeviceInfo == null)
                return;

            if (item.Type == RestoreItemType.Pims)
            {
                foreach (DriveInfo drive in CurrentDeviceInfo.DriveList)
                {
                    if (drive.Type == MemoryType.Phone && !drive.IsChecked)
                    {
                        item.IsChecked = false;
                        break;
                    }
                }
            }
            else
            {
                DriveInfo availableDrive = CurrentDeviceInfo.GetavailableDrive();
                if (availableDrive == null)
                {
                    item.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Finds the drive whose checkbox was cleared through its ListBoxItem. Clearing phone
        /// memory unchecks all Pims content, and when no drive stays checked all file content is
        /// unchecked. Example: with phone and card drives, clearing phone drops contacts and
        /// calendar, and clearing card as well drops photo, video and music.
        /// </summary>
        private void ui_chbMemory_Unchecked(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = VisualTreeSearch.FindParentControlOfType(e.Source, typeof(ListBoxItem)) as ListBoxItem;
            DriveInfo driveInfo = item.DataContext as DriveInfo;

            if (driveInfo == null)
            {
                return;
            }

            int count = 0;
            foreach (DriveInfo drive in CurrentDeviceInfo.DriveList)
            {
                if (driveInfo.Equals(drive))
                {
                    if (driveInfo.Type == MemoryType.Phone)
                    {
                        UpdateRestoreContent(RestoreItemType.Pims);
                    }
                }

                if (drive.IsChecked)
                {
                    count++;
                }
            }

            if (count == 0)         // 남은 드라이브가 없을 시, file 은 체크될 수 없도록 한다
            {
                UpdateRestoreContent(RestoreItemType.File);
            }

        }

        /// <summary>
        /// Clears the check on every slot of the given type that is currently checked.
        /// </summary>
        private void UpdateRestoreContent(RestoreItemType type)
        {
            foreach (RestoreContent item in CurrentFileItem.RestoreContents)
            {
                if (item.Type == type && item.IsChecked)
                {
                    item.IsChecked = false;
                }
            }
        }
        # region ERROR monitoring
        /// <summary>
        /// Each checkbox handler validates the slot at its fixed index in GetFile's order: 0
        /// phonebook, 1 calendar, through 7 music.
        /// </summary>
        private void ui_chbPhoneBook_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[0]);
        }

        private void ui_chbCalendar_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[1]);
        }

        private void ui_chbMemo_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[2]);
        }

        private void ui_chbSMS_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[3]);
        }

        private void ui_chbMMS_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[4]);
        }

        private void ui_chbPhoto_Checked(object sender, RoutedEventArgs e)
        {
            // Photo, video and music are file-type slots, so CheckContent drops these ticks when
            // no drive is available.
            CheckContent(CurrentFileItem.RestoreContents[5]);
        }

        private void ui_chbVideo_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[6]);
        }

        private void ui_chbMusic_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[7]);
        }
        #endregion

        #endregion
    }
}
