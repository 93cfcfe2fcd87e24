/*
 * Backs one message tab that lists SMS and MMS messages from a connected device or from a local
 * file. RefreshContent receives an EntrySaveData and does the main work: it sets the
 * folder-support flags, rebuilds MessageList and the per-box counts, links each message to
 * phonebook entries, and groups messages that carry a custom folder path. DeleteMessage, SaveFile
 * and the save-as methods all work on the same _loadData and MessageList. They turn the list back
 * into save data through ConvertDataToSave. On device tabs a deletion goes to the service at once,
 * while on file tabs it only marks the data as changed. Commands are built lazily and released in
 * Dispose. RequstClose offers to save changed data before the tab closes.
 */
using CalleVex.UI.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.MessageViewer.ViewModel
{
    /// <summary>
    /// Most branches in this view model depend on IsDevice, which separates a device tab from a
    /// file tab, and on CurrentService, the service the data was loaded from and is saved back to.
    /// </summary>
    internal class MessageViewerWorkspaceViewModel : PimsWorkspaceViewModel
    {
        /// <summary>
        /// Width of the attachment icon column. IsSupportMMS sets it to 32 when MMS is supported
        /// and to 0 when it is not, which hides the column.
        /// </summary>
        private int _attatchedIconColumnWidth = 32;

        public int AttatchedIconColumnWidth
        {
            get { return _attatchedIconColumnWidth; }
            set
            {
                _attatchedIconColumnWidth = value;
                OnPropertyChanged("AttatchedIconColumnWidth");
            }
        }

        /// <summary>
        /// Folder filter entries for the custom folder view. After RefreshContent, index 0 is the
        /// "show all" entry and each later entry is one distinct MyFolder_Path with its message
        /// count.
        /// </summary>
        private ObservableCollection<MyFolderDisplayData> _myFolderPaths = new ObservableCollection<MyFolderDisplayData>();
        /// <summary>
        /// The EntrySaveData from the last RefreshContent. DeleteMessage trims its raw SMS and MMS
        /// lists and its counts, and it is the template every ConvertDataToSave call copies device
        /// name, folders and phonebook from. Dispose releases it.
        /// </summary>
        private EntrySaveData _loadData;

        /// <summary>
        /// Holds the message and phonebook collections that MessageList and PhonebookList expose to
        /// the view.
        /// </summary>
        private MessageViewerData _data;
        private bool _validation;
        /// <summary>
        /// Set together with _isActivatedEntry only after RefreshContent has fully processed a
        /// non-null EntrySaveData.
        /// </summary>
        private bool _isInitialized;                        // 데이타 로드 여부
        private bool _isActivatedEntry;
        private int _inboxCount;
        private int _sentCount;
        private int _draftCount;
        private int _reservedCount;
        private int _myFolderCount;
        private bool _isImporting;
        private bool _isEdited;
        private string _serviceName;
        private bool _isThumbnailView;
        private bool _isKorean;
        private string _phoneNumber;
        private bool _isEnableSave;
        /// <summary>
        /// The four box flags start true, so every box is shown until RefreshContent copies the
        /// real capabilities.
        /// </summary>
        private bool _isSupportInbox = true;
        private bool _isSupportSentbox = true;
        private bool _isSupportQueuedbox = true;
        private bool _isSupportDraftbox = true;
        private bool _isMyMessageExist;
        private bool _isSupportMMS;
        private string _loadState;
        /// <summary>
        /// Remembers the "don't show again" choice for the loading-complete popup. It is read from
        /// the registry under "MessageViewer" and written back after the popup closes.
        /// </summary>
        private bool? _isNotShowAlertPopupChecked = RegistryManager.IsNotAskLaterPopupValue("MessageViewer");

        #region Constructor & Destructor

        /// <summary>
        /// Sets the app type, the device/file flag, the tab caption and the SMS_MMS profile
        /// category, then creates empty message data. IsKorean is true only when the registry
        /// region is exactly "KR".
        /// </summary>
        public MessageViewerWorkspaceViewModel(IPimsWidget pimsWidget, string tabDisplayName, bool isDeviceTab)
            : base(pimsWidget)
        {
            PimsType = ePIMSAppType.MESSAGE;
            _isDeviceTab = isDeviceTab;
            DisplayName = tabDisplayName;

            // This tab's profile category is the combined SMS/MMS one.
            _deviceProfileCategory = (PROFILECATEGORY_DEVICE)((int)PROFILECATEGORY_DEVICE.SMS_MMS);
            _data = new MessageViewerData();

            if (RegistryManager.Region == "KR")
                IsKorean = true;
            else
                IsKorean = false;

        }

        private bool _disposed = false;

        /// <summary>
        /// The _disposed guard makes a second call a no-op. Command references are dropped only on
        /// an explicit dispose, but _loadData and _data are released in both cases, and the base
        /// class is disposed last.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (_disposed)
                return;

            if (isDisposing)
            {
                _saveAsFileCommand = null;
                _loadFileCommand = null;
                _saveFileCommand = null;
                _deleteMessageCommand = null;
                _showListView = null;
                _showThumbnailView = null;
                _printItem = null;
            }

            if (null != _loadData)
            {
                _loadData.Dispose();
                _loadData = null;
            }

            // Once _data is null, MessageList and PhonebookList can no longer be read, so the view
            // model must not be used after disposal.
            if (null != _data)
            {
                _data.Dispose();
                _data = null;
            }

            base.Dispose(isDisposing);

            _disposed = true;
        }
        #endregion

        #region INTERFACE

        /// <summary>
        /// Besides storing the flag, the setter resizes the attachment icon column: true gives 32
        /// and false gives 0.
        /// </summary>
        public bool IsSupportMMS
        {
            get { return _isSupportMMS; }
            set
            {
                _isSupportMMS = value;

                if (value)
                {
                    AttatchedIconColumnWidth = 32;
                }
                else
                {
                    AttatchedIconColumnWidth = 0;
                }
                OnPropertyChanged("IsSupportMMS");
            }
        }
        /// <summary>
        /// Index into MyFolderPaths of the chosen folder filter. It raises no notification itself,
        /// so IsMyFolderView raises one for it.
        /// </summary>
        public int SelectedMyFolderPath { get; set; }
        /// <summary>
        /// Backed by _isMyMessageExist. Setting it to true also resets the filter to index 0, the
        /// "show all" entry, and notifies the view of that reset.
        /// </summary>
        public bool IsMyFolderView
        {
            get { return _isMyMessageExist; }
            set
            {
                _isMyMessageExist = value;
                OnPropertyChanged("IsMyFolderView");
                if (value)
                {
                    SelectedMyFolderPath = 0;
                    OnPropertyChanged("SelectedMyFolderPath");
                }
            }
        }

        /// <summary>
        /// Returns _data's collection itself, so the Clear and Add calls in RefreshContent and the
        /// Remove calls in DeleteMessage update the bound view directly.
        /// </summary>
        public ObservableCollection<IMessageInfo> MessageList
        {
            get { return _data._messageList; }
        }
        /// <summary>
        /// These getters read CurrentService without a null check, so they need a service to be
        /// set; DeviceName is the only accessor here that falls back to "".
        /// </summary>
        public IDeviceConnection DeviceConnection { get { return CurrentService.DeviceConnection; } }
        public ObservableCollection<PhonebookItem> PhonebookList { get { return _data._phonebookList; } }

        public bool IsInitialized { get { return _isInitialized; } }
        public bool IsActivatedEntry { get { return _isActivatedEntry; } }
        public int ID
        {
            get
            {
                return CurrentService.DeviceConnectionID;
            }
        }

        public bool Validation
        {
            get { return _validation; }

        }
        /// <summary>
        /// Returns an empty string when no service is attached.
        /// </summary>
        public string DeviceName
        {
            get { if(null != CurrentService) return CurrentService.DisplayName; ; return ""; }

        }

        public string FilePath
        {
            get { return CurrentService.FilePath; }
        }

        public int InboxCount
        {
            get { return _inboxCount; }
            set
            {
                _inboxCount = value;
                OnPropertyChanged("InboxCount");
            }
        }

        public int SentCount
        {
            get { return _sentCount; }
            set
            {
                _sentCount = value;
                OnPropertyChanged("SentCount");
            }
        }

        public int DraftCount
        {
            get { return _draftCount; }
            set
            {
                _draftCount = value;
                OnPropertyChanged("DraftCount");
            }
        }

        public int ReservedCount
        {
            get { return _reservedCount; }
            set
            {
                _reservedCount = value;
                OnPropertyChanged("ReservedCount");
            }
        }

        public int MyFolderCount
        {
            get { return _myFolderCount; }
            set
            {
                _myFolderCount = value;
                OnPropertyChanged("MyFolderCount");
            }
        }

        public ObservableCollection<MyFolderDisplayData> MyFolderPaths
        {
            get { return _myFolderPaths; }
        }

        /// <summary>
        /// Unlike most properties here, IsEdited and LoadState raise no change notification when
        /// set.
        /// </summary>
        public bool IsEdited
        {
            get { return _isEdited; }
            set
            {
                _isEdited = value;
            }
        }

        public string LoadState
        {
            get { return _loadState; }
            set { _loadState = value; }
        }

        public bool IsImporting
        {
            get
            {
                return _isImporting;
            }
        }

        /// <summary>
        /// The tab caption, taken straight from DisplayName.
        /// </summary>
        public string TabName
        {
            get
            {
                return DisplayName;
            }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                _phoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }

        public string ServiceName
        {
            get { return _serviceName; }
            set
            {
                _serviceName = value;
                OnPropertyChanged("ServiceName");
            }
        }

        public bool IsThumbnailView
        {
            get { return _isThumbnailView; }
            set
            {
                _isThumbnailView = value;
                OnPropertyChanged("IsThumbnailView");
            }
        }
        public bool IsKorean
        {
            get { return _isKorean; }
            set
            {
                _isKorean = value;
                OnPropertyChanged("IsKorean");
            }
        }
        public bool IsEnableSave
        {
            get { return _isEnableSave; }
            set
            {
                _isEnableSave = value;
                OnPropertyChanged("IsEnableSave");
            }
        }

        private bool _isCanDeleteItem;
        /// <summary>
        /// File tabs can always delete, whatever value is stored. Device tabs return the value
        /// RefreshContent copied from the device service.
        /// </summary>
        public bool CanDeleteItem
        {
            get
            {
                if (!IsDevice)
                    return true;

                return _isCanDeleteItem;
            }
            set
            {
                _isCanDeleteItem = value;
                OnPropertyChanged("CanDeleteItem");
            }
        }

        public bool SupportInbox
        {
            get { return _isSupportInbox; }
            set
            {
                _isSupportInbox = value;
                OnPropertyChanged("SupportInbox");
            }
        }

        public bool SupportSentbox
        {
            get { return _isSupportSentbox; }
            set
            {
                _isSupportSentbox = value;
                OnPropertyChanged("SupportSentbox");
            }
        }

        public bool SupportQueuedbox
        {
            get { return _isSupportQueuedbox; }
            set
            {
                _isSupportQueuedbox = value;
                OnPropertyChanged("SupportQueuedbox");
            }
        }

        public bool SupportDraftbox
        {
            get { return _isSupportDraftbox; }
            set
            {
                _isSupportDraftbox = value;
                OnPropertyChanged("SupportDraftbox");
            }
        }

        /// <summary>
        /// Loads an EntrySaveData into the tab and always returns true. Nothing is rebuilt unless
        /// data is an EntrySaveData and a service is attached. The steps are: warn about FDN, skip
        /// failed device tabs, set capability flags, set the name, number and save state, rebuild
        /// messages and counts, build the custom folder groups, then queue the loading popups.
        /// </summary>
        public override bool RefreshContent(object data)
        {
            // Set when a message of type TYPE_DEVREPORT is skipped, so an EMS warning can be shown
            // once the load has finished.
            bool isExitsEMS = false;

            // With FDN enabled on the device service the user is told to reconnect, but the load
            // still goes on.
            if(CurrentService != null
                && CurrentService is MessageDevService
                && (CurrentService as MessageDevService).IsFDNEnabled)
            {
                WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, Res.PHB_FdnEnabled_PleaseReconnect);
            }

            // A device tab that failed access returns before _loadData is replaced, so the
            // previous list and counts stay on screen.
            if (State == ServiceState.FAIL_ACCESS && IsDevice)
            {
                return true;
            }
            // Any other object type gives null here, and the whole rebuild below is skipped.
            _loadData = data as EntrySaveData;

            if (null != _loadData && null != CurrentService)
            {
                // File tabs may always delete. Device tabs follow the MessageDevService's
                // CanDeleteItem, and any other service type disallows deletion.
                if (!IsDevice)
                    CanDeleteItem = true;
                else if (null == CurrentService)
                    CanDeleteItem = false;
                else if (CurrentService is MessageDevService)
                    CanDeleteItem = (CurrentService as MessageDevService).CanDeleteItem;
                else
                    CanDeleteItem = false;

                // On a device tab each capability comes from the MessageDevService. If the service
                // is of another type, the flags keep their earlier values.
                if (IsDevice)
                {
                    if (CurrentService is MessageDevService)
                        SupportInbox = (CurrentService as MessageDevService).SupportInBox;

                    if (CurrentService is MessageDevService)
                        SupportSentbox = (CurrentService as MessageDevService).SupportSentBox;

                    if (CurrentService is MessageDevService)
                        SupportQueuedbox = (CurrentService as MessageDevService).SupportQueuedBox;

                    if (CurrentService is MessageDevService)
                        SupportDraftbox = (CurrentService as MessageDevService).SupportDraftBox;

                    if (CurrentService is MessageDevService)
                        IsMyFolderView = (CurrentService as MessageDevService).SupportMyFolder;

                    if (CurrentService is MessageDevService)
                        IsSupportMMS = (CurrentService as MessageDevService).SupportMMS;
                }

                else
                {
                    #region 빌드서비스에 맞는 상태 값 지원 여부때문에 무조건 다 지원으로 바꿈 12.06.09
                    // A file tab starts with everything enabled. Region "KR" then disables the
                    // queued and draft boxes, and any other region disables the custom folder
                    // view.
                    SupportInbox = SupportSentbox = SupportQueuedbox = SupportDraftbox = true;
                    IsMyFolderView = IsSupportMMS = true;

                    if(RegistryManager.Region == "KR")
                    {
                        SupportQueuedbox = false;
                        SupportDraftbox = false;
                    }

                    else
                    {
                        IsMyFolderView = false;
                    }

                    // When _theOther has a MessageDevService, its capabilities replace every
                    // default set just above, including the region adjustments.
                    if (null != _theOther
                        && _theOther.CurrentService is MessageDevService)
                    {
                        MessageDevService theOtherService = _theOther.CurrentService as MessageDevService;
                        SupportInbox = theOtherService.SupportInBox;
                        SupportSentbox = theOtherService.SupportSentBox;
                        SupportQueuedbox = theOtherService.SupportQueuedBox;
                        SupportDraftbox = theOtherService.SupportDraftBox;
                        IsMyFolderView = theOtherService.SupportMyFolder;
                        IsSupportMMS = theOtherService.SupportMMS;
                    }

                    #endregion
                }

                #region file, device 후 처리
                // Device tabs show the connection's device name and phone number. File tabs show
                // the file name, leave the number empty, and decide whether plain Save is allowed.
                if (IsDevice)
                {
                    ServiceName = CurrentService.DeviceConnection.DeviceDisplayName;
                    PhoneNumber = CurrentService.PhoneNumber;
                }
                else
                {
                    // The extension is the text after the last dot in the whole path. For example,
                    // "backup.NEF" gives "nef" and disables Save, while "backup.sme" enables it. A
                    // path with no dot also enables Save.
                    int extIndex = CurrentService.FilePath.LastIndexOf(".");
                    if (extIndex != -1)
                    {
                        string ext = CurrentService.FilePath.Substring(extIndex + 1);
                        if (ext.ToLower() == "nef" || ext.ToLower() == "smf")
                        {
                            IsEnableSave = false;
                        }
                        else
                        {
                            IsEnableSave = true;
                        }
                    }
                    else
                    {
                        IsEnableSave = true;
                    }
                    ServiceName = CurrentService.FileName;
                    PhoneNumber = "";
                }
                #endregion

                // Box counts restart at zero before the recount. MyFolderCount is reset later, in
                // the custom folder pass.
                InboxCount = 0;
                SentCount = 0;
                DraftCount = 0;
                ReservedCount = 0;

                // The phonebook collection is replaced by the one from the loaded data, not copied
                // item by item.
                _data._messageList.Clear();
                _data._phonebookList = _loadData.PhonebookList;

                // MESSAGE 데이터 할당
                // EMS 데이터는 제외한다
                if (_loadData.MessageList.Count > 0 && _loadData.SMSList.Count == 0 && _loadData.MMSList.Count == 0)
                {

                    // Prebuilt IMessageInfo objects are used only when MessageList has items and
                    // both raw lists are empty. Otherwise messages are rebuilt from SMSList and
                    // MMSList, and MessageList is ignored.
                    foreach (IMessageInfo info in _loadData.MessageList)
                    {
                        // Messages outside the four standard boxes are dropped and counted
                        // nowhere.
                        if (IsSupportFolder(info.Folder))
                        {
                            if (info is MessageSMSInfo)
                            {
                                MessageSMSInfo ems = info as MessageSMSInfo;
                                // A device-report SMS is left out of the list and the counts; it
                                // only raises the EMS flag.
                                if (ems.Type == SMSType.TYPE_DEVREPORT)
                                {
                                    isExitsEMS = true;
                                    continue;
                                }
                            }

                            switch (info.Folder)
                            {
                                case FolderType.INBOX:
                                    InboxCount++;
                                    break;
                                case FolderType.SENTBOX:
                                    SentCount++;
                                    break;
                                case FolderType.RESERVEDBOX:
                                    ReservedCount++;
                                    break;
                                case FolderType.DRAFTBOX:
                                    DraftCount++;
                                    break;
                            }

                            // Only device tabs attach the live connection to each message.
                            if (CurrentService != null && IsDevice)
                                info.DeviceConnection = CurrentService.DeviceConnection;

                            info.IsDevice = IsDevice;
                            info.IsSupportSend = _loadData.IsSupportSend;

                            // Fills the sender or receiver phonebook links before the message is
                            // added. The SMS and MMS branches below do this after adding, which
                            // gives the same result because only fields of info are set.
                            PhonebookDataRefresh(info, _data._phonebookList);

                            _data._messageList.Add(info);
                        }
                    }
                }
                else
                {
                    // Each SMS save entry is wrapped in a new MessageSMSInfo, and device reports
                    // are skipped as in the other branch.
                    foreach (MessageSMSInfoSaveData sms in _loadData.SMSList)
                    {
                        if (IsSupportFolder(sms.Folder))
                        {

                            if (sms.Type == SMSType.TYPE_DEVREPORT)
                            {
                                isExitsEMS = true;
                                continue;
                            }

                            switch (sms.Folder)
                            {
                                case FolderType.INBOX:
                                    InboxCount++;
                                    break;
                                case FolderType.SENTBOX:
                                    SentCount++;
                                    break;
                                case FolderType.RESERVEDBOX:
                                    ReservedCount++;
                                    break;
                                case FolderType.DRAFTBOX:
                                    DraftCount++;
                                    break;
                            }

                            MessageSMSInfo info = new MessageSMSInfo(sms);

                            if (CurrentService != null && IsDevice)
                                info.DeviceConnection = CurrentService.DeviceConnection;

                            info.IsDevice = IsDevice;
                            info.IsSupportSend = _loadData.IsSupportSend;

                            _data._messageList.Add(info);
                            PhonebookDataRefresh(info, _data._phonebookList);
                        }
                    }


                    // MMS entries get no device-report check; every MMS in a standard box is
                    // counted and added.
                    foreach (MessageMMSInfoSaveData mms in _loadData.MMSList)
                    {
                        if (IsSupportFolder(mms.Folder))
                        {
                            switch (mms.Folder)
                            {
                                case FolderType.INBOX:
                                    InboxCount++;
                                    break;
                                case FolderType.SENTBOX:
                                    SentCount++;
                                    break;
                                case FolderType.RESERVEDBOX:
                                    ReservedCount++;
                                    break;
                                case FolderType.DRAFTBOX:
                                    DraftCount++;
                                    break;
                            }

                            MessageMMSInfo info = new MessageMMSInfo(mms);

                            if (CurrentService != null && IsDevice)
                                info.DeviceConnection = CurrentService.DeviceConnection;

                            info.IsDevice = IsDevice;
                            info.IsSupportSend = _loadData.IsSupportSend;


                            _data._messageList.Add(info);
                            PhonebookDataRefresh(info, _data._phonebookList);
                        }
                    }
                }

                #region My폴더 처리

                // Messages with a non-empty MyFolder_Path are taken out of their box count and
                // counted in MyFolderCount instead, so each message is counted once. For example,
                // with 5 inbox messages of which 2 have path "Work", InboxCount becomes 3,
                // MyFolderCount becomes 2, and MyFolderPaths becomes [show all (2), Work (2)].
                MyFolderCount = 0;
                MyFolderPaths.Clear();
                // The "show all" entry is always first. Its count is filled in after the loop.
                MyFolderPaths.Add(new MyFolderDisplayData(Res.CMN_ShowAll, 0));
                foreach (IMessageInfo info in _data._messageList)
                {
                    if (!String.IsNullOrEmpty(info.MyFolder_Path))
                    {
                        switch (info.Folder)
                        {
                            case FolderType.INBOX:
                                InboxCount--;
                                break;
                            case FolderType.SENTBOX:
                                SentCount--;
                                break;
                            case FolderType.RESERVEDBOX:
                                ReservedCount--;
                                break;
                            case FolderType.DRAFTBOX:
                                DraftCount--;
                                break;
                        }
                        MyFolderCount++;

                        bool hasPath = false;
                        int index = 0;
                        // A linear search with exact string equality. A path not found yet gets a
                        // new entry that starts at 1, and a known path increments its entry.
                        foreach (MyFolderDisplayData folderData in MyFolderPaths)
                        {
                            if (folderData.FolderPath == info.MyFolder_Path)
                            {
                                hasPath = true;
                                index = MyFolderPaths.IndexOf(folderData);
                                break;
                            }
                        }

                        if (!hasPath)
                        {
                            MyFolderPaths.Add(new MyFolderDisplayData(info.MyFolder_Path, 1));
                        }
                        else
                        {
                            MyFolderPaths[index].MessageCount++;
                        }
                    }

                }
                // The "show all" entry holds the total of all custom folder messages.
                MyFolderPaths[0].MessageCount = MyFolderCount;
                // Replaces the capability-based value set earlier: the custom folder view is on
                // only when at least one message has a folder path.
                if (MyFolderCount > 0)
                {
                    IsMyFolderView = true;
                }
                else
                {
                    IsMyFolderView = false;
                }
                // Assigning the property to itself raises the change notification again and, when
                // true, resets the filter to "show all" once more.
                IsMyFolderView = IsMyFolderView;

                #endregion
                
                // The tab counts as loaded only once the list and every count are final.
                _isActivatedEntry = true;
                _isInitialized = true;

                // The progress indicator is closed before any popup is shown.
                ProgressClose();

                // 단말 데이터가 있을 때만 메세지 띄움.
                if (State != ServiceState.FAIL_ACCESS)
                {
                    if (!_isNotShowAlertPopupChecked.Value)
                    {
                        // BeginInvoke queues the popup on the UI dispatcher, so it appears after
                        // RefreshContent has returned. The text depends on what is missing: no MMS
                        // and no custom folders, only no MMS, or no custom folders on a device
                        // tab. When everything is supported, no popup is shown.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            System.Windows.Threading.DispatcherPriority.Normal,
                            (System.Action)(() =>
                            {
                                if (!IsSupportMMS && !IsMyFolderView)
                                {
                                    WidgetEventAgent.MessageBoxPopup(
                                        MessageViewerWidget.MainWindow,
                                        TypedMessagePanel.MessageType.Info,
                                        Res.CMN_Confirm,
                                        Res.MMW_MessageLodingComplete,
                                        string.Empty,
                                        MessageBoxOption.OK,
                                        Res.CMN_Confirm,
                                        out _isNotShowAlertPopupChecked,
                                        true,
                                        Res.IEW_DONTSEEANYMORE
                                        );
                                }
                                else if (!IsSupportMMS)
                                {
                                    WidgetEventAgent.MessageBoxPopup(
                                    MessageViewerWidget.MainWindow,
                                    TypedMessagePanel.MessageType.Info,
                                    Res.CMN_Confirm,
                                    Res.MMW_MessageLodingComplete3,
                                    string.Empty,
                                    MessageBoxOption.OK,
                                    Res.CMN_Confirm,
                                    out _isNotShowAlertPopupChecked,
                                    true,
                                    Res.IEW_DONTSEEANYMORE
                                    );
                                }
                                else if (!IsMyFolderView && IsDevice)
                                {
                                    WidgetEventAgent.MessageBoxPopup(
                                        MessageViewerWidget.MainWindow,
                                        TypedMessagePanel.MessageType.Info,
                                        Res.CMN_Confirm,
                                        Res.MMW_MessageLodingComplete2,
                                        string.Empty,
                                        MessageBoxOption.OK,
                                        Res.CMN_Confirm,
                                        out _isNotShowAlertPopupChecked,
                                        true,
                                        Res.IEW_DONTSEEANYMORE
                                        );
                                }

                                // This runs after every queued check, even when no popup was
                                // shown, and stores the current "don't show again" value.
                                RegistryManager.SetNotAskLaterPopupValue("MessageViewer", _isNotShowAlertPopupChecked.Value);
                            })
                        );
                    }
                }

                // Shown right away, so the EMS warning appears before the queued loading popup.
                if (isExitsEMS)
                {
                    WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, TypedMessagePanel.MessageType.Warning, Res.MMW_ContainEMSMessage, Res.CMN_Confirm, MessageBoxOption.OK);
                }
            }

            return true;
        }

        /// <summary>
        /// With unsaved changes the user chooses. Yes asks the service to save and returns
        /// RequestedClose without raising a response event. No raises CloseWorkspaceResponse with
        /// CloseAnywayClose. Cancel returns AbortClose. With no changes, or nothing loaded, the tab
        /// closes at once through the same response event.
        /// </summary>
        public override ClosingResponseType RequstClose()
        {
            if (CurrentService != null && _loadData != null)
            {
                if (IsDataChanged)
                {
                    string confirmMessage = string.Format(Res.MMW_ModifiedSave, CurrentService.DisplayName);
                    MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, TypedMessagePanel.MessageType.Warning, confirmMessage, Res.MMW_MainTitle, MessageBoxOption.YesNoCancel);

                    if (result == MessageBoxResult.Yes)
                    {
                        CurrentService.RequestSaveData(ConvertDataToSave(_loadData, MessageList));
                        return ClosingResponseType.RequestedClose;
                    }
                    else if (result == MessageBoxResult.No)
                    {
                        LocalEventArgs param = new LocalEventArgs();
                        param.action = ActionType.CloseWorkspaceResponse;
                        param.closingResponse = ClosingResponseType.CloseAnywayClose;
                        RaiseResponseEvent(param);
                        // The pending action is dropped when the user declines or cancels.
                        _requestedAction = null;
                        return param.closingResponse;
                    }
                    else if (result == MessageBoxResult.Cancel)
                    {
                        _requestedAction = null;
                        return ClosingResponseType.AbortClose;
                    }
                }
                else
                {
                    LocalEventArgs param = new LocalEventArgs();
                    param.action = ActionType.CloseWorkspaceResponse;
                    param.closingResponse = ClosingResponseType.CloseAnywayClose;
                    RaiseResponseEvent(param);
                    return param.closingResponse;
                }
            }
            else
            {
                LocalEventArgs param = new LocalEventArgs();
                param.action = ActionType.CloseWorkspaceResponse;
                param.closingResponse = ClosingResponseType.CloseAnywayClose;
                RaiseResponseEvent(param);
                return param.closingResponse;
            }

            // Reached only when the dialog returns something other than Yes, No or Cancel; the
            // close is then aborted.
            return ClosingResponseType.AbortClose;
        }

        /// <summary>
        /// Only inbox, sent, draft and reserved messages are shown and counted; every other folder
        /// value is rejected.
        /// </summary>
        private bool IsSupportFolder(FolderType folder)
        {
            if (folder == FolderType.DRAFTBOX
                || folder == FolderType.INBOX
                || folder == FolderType.RESERVEDBOX
                || folder == FolderType.SENTBOX)
            {
                return true;
            }
            return false;
        }

        public void ProcessTabChanged(MessageViewerWorkspaceViewModel workspace)
        {
            if (workspace.IsDevice)
            {
                ProcessDeviceTab();
            }
            else
            {
                if (workspace.CurrentService == null)
                    ProcessPcTab(workspace);
            }
        }

        private void ProcessDeviceTab()
        {
        }

        private void ProcessPcTab(MessageViewerWorkspaceViewModel workspace)
        {
            // None
        }

        /// <summary>
        /// Two numbers match when their last N characters are equal. N depends on the region: 10
        /// for DE and IN, 7 for HR, HU, RU and UA, 9 for TR and TW, 11 for CN, and 8 for any other
        /// region. For example, in region DE "+4915123456789" and "015123456789" both end in
        /// "5123456789" and match.
        /// </summary>
        private bool IsSameInternationalPhoneNumber(string strRegion, string pbNum, string messageNum)
        {
            if (string.IsNullOrEmpty(pbNum) || string.IsNullOrEmpty(messageNum))
            {
                return false;
            }

            int length = 0;
            switch (strRegion)
            {
                case "DE":
                case "IN":
                    length = 10;
                    break;
                case "HR":
                case "HU":
                case "RU":
                case "UA":
                    length = 7;
                    break;
                case "TR":
                case "TW":
                    length = 9;
                    break;
                case "CN":
                    length = 11;
                    break;
                case "HK":
                case "LY":
                default:
                    length = 8;
                    break;
            }

            // A number shorter than N never matches, even against an identical string. For
            // example, with N of 8, "+12345" does not match "+12345".
            if (pbNum.Length < length || messageNum.Length < length)
            {
                return false;
            }

            if (pbNum.Substring(pbNum.Length - length, length) == messageNum.Substring(messageNum.Length - length, length))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Links a message to phonebook entries. An inbox message gets SenderPhoneBook: the first
        /// entry with a matching number, or a blank PhonebookItem. Any other folder gets one
        /// ReceiverPhonebooks entry per receiver (a match or a blank item), but the list is emptied
        /// when no receiver matched at all.
        /// </summary>
        private void PhonebookDataRefresh(IMessageInfo info, ObservableCollection<PhonebookItem> phonebookList)
        {
            string region = RegistryManager.Region;

            if (info.Folder == FolderType.INBOX)
            {
                info.SenderPhoneBook = null;
                bool isExist = false;

                foreach (PhonebookItem item in phonebookList)
                {
                    foreach (TelNumbers number in item.TelNum)
                    {
                        // A sender starting with "+" or "00" is compared by trailing digits. Any
                        // other sender needs an exact match with a non-empty phonebook number.
                        if (info.Sender.IndexOf("+") == 0 || info.Sender.IndexOf("00") == 0)
                        {
                            if (IsSameInternationalPhoneNumber(region, number.TelNum, info.Sender))
                            {
                                isExist = true;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(number.TelNum))
                                if (number.TelNum == info.Sender)
                                    isExist = true;
                        }

                        if (isExist) break;
                    }

                    if (isExist)
                    {
                        info.SenderPhoneBook = item;
                        break;
                    }
                }
                // An unknown sender gets a blank entry rather than null, so the view always has an
                // object to bind.
                if (!isExist)
                  info.SenderPhoneBook = new PhonebookItem();
            }
            else
            {
                info.ReceiverPhonebooks = new List<PhonebookItem>();
                bool notExist = true;
                // For example, with receivers [A, B] and only B in the phonebook, the result is
                // [blank, B]. With neither found, it is an empty list.
                foreach (string receiver in info.Receivers)
                {
                    bool isExist = false;

                    foreach (PhonebookItem item in phonebookList)
                    {
                        bool telNumberExist = false;

                        foreach (TelNumbers number in item.TelNum)
                        {
                            if (receiver.IndexOf("+") == 0 || receiver.IndexOf("00") == 0)
                            {
                                if (IsSameInternationalPhoneNumber(region, number.TelNum, receiver))
                                {
                                    telNumberExist = true;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (!String.IsNullOrEmpty(number.TelNum))
                                    if (number.TelNum == receiver)
                                        telNumberExist = true;
                            }

                            if (telNumberExist) break;
                        }

                        if (telNumberExist)
                        {
                            info.ReceiverPhonebooks.Add(item);
                            isExist = true;
                            notExist = false;
                            break;
                        }
                    }

                    if (!isExist)
                    {
                        info.ReceiverPhonebooks.Add(new PhonebookItem());
                    }
                }

                if (notExist)
                {
                    info.ReceiverPhonebooks.Clear();
                }
            }
        }

        #endregion

        #region Local Methods


        /// <summary>
        /// Works only on file tabs. With unsaved changes, Yes saves first and then opens the picker
        /// whatever the save returned. No clears IsDataChanged for now. Cancel stops here. The
        /// chosen .sme, .nef or .smf file goes to LoadFile.
        /// </summary>
        private void OpenFileDialog()
        {
            if (IsDevice)
                return;

            bool isRestore = false;

            if (CurrentService != null && IsDataChanged)
            {
                MessageBoxResult res = WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, TypedMessagePanel.MessageType.Question, Res.MMW_SaveBeforeOpen, Res.CMN_OpenFile, MessageBoxOption.YesNoCancel);
                if (res == MessageBoxResult.Cancel)
                    return;
                else if (res == MessageBoxResult.Yes)
                {
                    SaveFile();
                }
                else if (res == MessageBoxResult.No)
                {
                    // The cleared flag is remembered so it can be put back if the user then
                    // cancels the picker.
                    isRestore = IsDataChanged;
                    IsDataChanged = false;
                }
            }

            // GetDefaultFolder also creates the data folder when it is missing.
            FileWindow.InitialDirectory = GetDefaultFolder();
            OpenFileWindow modal = new OpenFileWindow();
            modal.Filter = "Kies Message viewer (.sme;nef;smf)|*.sme; *.nef; *.smf";

            MessageBoxFrame frame = new MessageBoxFrame(modal, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(MessageViewerWidget.MainWindow, frame, true);

            // An empty file name means the picker was cancelled; the earlier unsaved state is
            // restored and nothing is loaded.
            if (modal.FileName == null || modal.FileName == string.Empty)
            {
                if (isRestore)
                    IsDataChanged = isRestore;
                return;
            }

            LoadFile(modal.FileName);
        }

        /// <summary>
        /// Saves the current file tab back to its own path. It returns false on device tabs, with
        /// no service or path, on a read-only file (after an error popup), and when nothing has
        /// changed. A read-only file shows the error even when there are no changes, because that
        /// check comes first.
        /// </summary>
        public override bool SaveFile()
        {
            if (IsDevice)
            {
                return false;
            }
            if (CurrentService == null || IsDevice)
                return false;

            string defaultFilePath = CurrentService.FilePath;
            if (String.IsNullOrEmpty(defaultFilePath))
                return false;

            FileInfo info = new FileInfo(defaultFilePath);

            if (info != null)
            {
                if (info.IsReadOnly)
                {
                    WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, TypedMessagePanel.MessageType.Error, Res.CMN_FileAuthorizeFail, Res.CMN_Error);
                    return false;
                }
            }

            if (CurrentService == null || !IsDataChanged)
                return false;

            try
            {
                // A non-empty Password is passed on, so an encrypted file stays encrypted. An
                // empty one leaves the service's password as it was.
                if (Password != null && Password.Length > 0)
                {
                    CurrentService.InputPassword = Password;
                }

                // IsDataChanged is cleared only when RequestSaveData returns without throwing. Any
                // exception shows the authorization error and returns false.
                CurrentService.RequestSaveData(ConvertDataToSave(_loadData, MessageList));
                IsDataChanged = false;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, TypedMessagePanel.MessageType.Error, Res.CMN_FileAuthorizeFail, Res.CMN_Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a default file name and opens the save-as flow. The name is the title text with
        /// line breaks and spaces removed plus a three-digit index. The index counts up from 1
        /// until no matching .sme exists in the widget data folder: for example "MyTitle001", then
        /// "MyTitle002" if 001 is taken.
        /// </summary>
        public bool SaveAsFileDialog()
        {
            if (MessageList == null || CurrentService == null || !CurrentService.IsSupportedDevice)
                return false;

            string defaultPath = _widget.PimsEnv._widgetDataPath;
            string defaultFileName = Res.MMW_MainTitle;
            defaultFileName = defaultFileName.Replace("\r\n", "");
            defaultFileName = defaultFileName.Replace("\n", "");
            defaultFileName = defaultFileName.Replace("\r", "");
            defaultFileName = defaultFileName.Replace(" ", "");

            int iIndex = 1;
            // The d3 format pads to at least three digits: 1 gives "001", 12 gives "012", and 1000
            // stays "1000".
            string FileName = string.Format("{0}{1:d3}", defaultFileName, iIndex);
            while (System.IO.File.Exists(defaultPath + "\\" + FileName + ".sme"))
            {
                iIndex++;
                FileName = string.Format("{0}{1:d3}", defaultFileName, iIndex);
            }

            // The model name is passed only for device tabs.
            string modelName = IsDevice ? CurrentService.DisplayName : null;
            return SaveAsFileDialog(FileName, modelName);
        }

        /// <summary>
        /// Asks where to save, builds the data and writes it. A file tab writes directly and
        /// switches to the new file. A device tab raises a SaveFile request instead. It returns
        /// false when the user cancels or the target is read-only, and also on any exception, with
        /// no message.
        /// </summary>
        public override bool SaveAsFileDialog(string defaultFileName, string modelName)
        {
            try
            {
                #region checked count
                if (MessageList == null)
                    return false;

                // Choosing between checked and all messages is offered only on device tabs when
                // some but not all messages are checked. For example, with 3 of 10 checked the
                // choice popup appears; with 0 or 10 checked, or on a file tab, the save-all path
                // is taken.
                bool SaveSelectedIsEnabled = false;
                int checkedCount = 0;
                foreach (IMessageInfo item in MessageList)
                {
                    if (item.IsChecked)
                    {
                        SaveSelectedIsEnabled = true;
                        checkedCount++;
                    }
                }

                if (checkedCount == MessageList.Count || !IsDevice)
                    SaveSelectedIsEnabled = false;
                #endregion

                FileInfo info;
                MessageBoxResult result;
                CustomSaveFileWindow modal;
                MessageBoxFrame frame;

                string filePath = string.Empty;
                string password = string.Empty;
                IService service = null;
                EntrySaveData data = null;

                if (SaveSelectedIsEnabled)
                {
                    // Save all / checked
                    SelectedSavePopUp subDialog = new SelectedSavePopUp();
                    MessageBoxFrame frame2 = new MessageBoxFrame(subDialog, IsDevice ? Res.SCH_SavetoPC : Res.CMN_SaveAs);
                    subDialog.SubFrameInstance = frame2;

                    WidgetEventAgent.PopupSubFrame(MessageViewerWidget.MainWindow, frame2, true);

                    if (subDialog.IsOK)
                    {
                        modal = new CustomSaveFileWindow();
                        FileWindow.InitialDirectory = GetDefaultFolder();
                        modal.Filter = "Kies Message viewer (.sme)|*.sme";
                        // The default name gets the ".SME" extension, and the picker starts from
                        // that name with an empty password.
                        modal.FileName = defaultFileName + ".SME";
                        modal.InitialFileName = modal.FileName;
                        modal.Password = password;

                        frame = new MessageBoxFrame(modal, IsDevice ? Res.SCH_SavetoPC : Res.CMN_SaveAs);
                        WidgetEventAgent.PopupSubFrame(MessageViewerWidget.MainWindow, frame, true);

                        if (modal.FileName == null || modal.FileName == string.Empty)
                        {
                            return false;
                        }

                        filePath = modal.FileName;
                        if (filePath.Length == 0)
                        {
                            return false;
                        }

                        info = new FileInfo(filePath);
                        if (info.Exists)
                        {
                            // In this branch a read-only target returns false without any message.
                            if (info.IsReadOnly)
                            {
                                return false;
                            }
                        }

                        password = modal.Password;

                        // SaveIndex 1 keeps only the checked messages and 2 keeps all of them. Any
                        // other value leaves service null, so nothing is written but the method
                        // still returns true.
                        if (subDialog.SaveIndex == 1)
                        {
                            ObservableCollection<IMessageInfo> currentList = new ObservableCollection<IMessageInfo>();
                            foreach (IMessageInfo item in MessageList)
                            {
                                if (item.IsChecked)
                                {
                                    currentList.Add(item);
                                }
                            }

                            // The local file service is created for the chosen path, with the
                            // password entered in the save window.
                            service = _serviceProvider.CreateLocalFileService(PROFILECATEGORY_DEVICE.SMS_MMS, filePath, null, IsDevice, password);
                            data = ConvertDataToSave(_loadData, currentList);
                        }
                        else if (subDialog.SaveIndex == 2)
                        {
                            service = _serviceProvider.CreateLocalFileService(PROFILECATEGORY_DEVICE.SMS_MMS, filePath, null, IsDevice, password);
                            data = ConvertDataToSave(_loadData, MessageList);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // Save all
                else
                {
                    // Device tabs must confirm saving every message. File tabs skip that question,
                    // because result only matters when IsDevice is true.
                    result = MessageBoxResult.Cancel;

                    if (IsDevice)
                        result = WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, Res.MMW_SaveAllMessages, IsDevice ? Res.SCH_SavetoPC : Res.CMN_SaveAs, MessageBoxOption.YesNo);

                    if (!IsDevice || result == MessageBoxResult.Yes)
                    {
                        modal = new CustomSaveFileWindow();
                        FileWindow.InitialDirectory = GetDefaultFolder();
                        modal.Filter = "Kies Message viewer (.sme)|*.sme";
                        modal.FileName = defaultFileName + ".SME";
                        modal.InitialFileName = modal.FileName;
                        modal.Password = password;

                        frame = new MessageBoxFrame(modal, IsDevice ? Res.SCH_SavetoPC : Res.CMN_SaveAs);
                        WidgetEventAgent.PopupSubFrame(MessageViewerWidget.MainWindow, frame, true);

                        if (modal.FileName == null || modal.FileName == string.Empty)
                        {
                            return false;
                        }

                        filePath = modal.FileName;
                        if (filePath.Length == 0)
                        {
                            return false;
                        }

                        info = new FileInfo(filePath);
                        if (info.Exists)
                        {
                            if (info.IsReadOnly)
                            {
                                WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, TypedMessagePanel.MessageType.Error, Res.CMN_FileAuthorizeFail, Res.CMN_Error);
                                return false;
                            }
                        }

                        password = modal.Password;

                        service = _serviceProvider.CreateLocalFileService(PROFILECATEGORY_DEVICE.SMS_MMS, filePath, null, IsDevice, password);
                        data = ConvertDataToSave(_loadData, MessageList);
                    }
                }

                // A null service, for example after the user answered No, saves nothing but still
                // returns true.
                if (service != null)
                {
                    if (!IsDevice)
                    {
                        // Both branches store the same password in Password and on the service, so
                        // an empty password clears Password. Only isEncrypted differs, and it
                        // drives IsLocked.
                        bool isEncrypted = false;

                        if (!String.IsNullOrEmpty(password))
                        {
                            isEncrypted = true;
                            Password = password;
                            service.InputPassword = password;
                        }
                        else
                        {
                            isEncrypted = false;
                            Password = password;
                            service.InputPassword = password;
                        }

                        service.RequestSaveData(data);
                        IsDataChanged = false;
                        // From here on the tab is bound to the new file, so a later SaveFile
                        // writes there, and the path is stored as the recent file.
                        CurrentService = service;

                        if (!String.IsNullOrEmpty(filePath))
                        {
                            _widget.PimsEnv._recentFilePath = filePath;
                            PimsEnvironment.Save(_widget.PimsEnv);
                        }

                        if (isEncrypted)
                            IsLocked = true;
                        else
                            IsLocked = false;
                    }
                    else
                    {
                        // A device tab does not write the file itself; it hands the new service
                        // and data over as a SaveFile action request.
                        LocalEventArgs param = new LocalEventArgs();
                        param.action = ActionType.SaveFile;
                        param.service = service;
                        param.data = data;
                        RaiseRequestActionEvent(param);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the widget data path, creating the folder if it does not exist. A null or empty
        /// path is returned unchanged without creating anything.
        /// </summary>
        private string GetDefaultFolder()
        {
            string defaultPath = MessageViewerWidget._env._widgetDataPath;
            if (!String.IsNullOrEmpty(defaultPath) && !Directory.Exists(defaultPath))
            {
                Directory.CreateDirectory(defaultPath);
            }
            return defaultPath;
        }

        /// <summary>
        /// Deletes the checked messages, or the selected ones when none are checked, after a
        /// confirmation that names the count when it is more than one. Display counts and _loadData
        /// counts are updated, and the matching raw save entries are collected by SUID and then
        /// removed. A device tab sends the deleted messages to the service; a file tab only marks
        /// the data as changed.
        /// </summary>
        private void DeleteMessage()
        {
            if (CurrentService == null || !CanDeleteItem)
            {
                return;
            }

            ObservableCollection<IMessageInfo> deleteList = new ObservableCollection<IMessageInfo>();
            ObservableCollection<MessageSMSInfoSaveData> smsDeleteList = new ObservableCollection<MessageSMSInfoSaveData>();
            ObservableCollection<MessageMMSInfoSaveData> mmsDeleteList = new ObservableCollection<MessageMMSInfoSaveData>();

            foreach (IMessageInfo item in MessageList)
            {
                if (item.IsChecked)
                {
                    deleteList.Add(item);
                }
            }

            // Checked items win over selected items; selection is used only when nothing is
            // checked.
            if (deleteList.Count == 0)
            {
                foreach (IMessageInfo item in MessageList)
                {
                    if (item.IsSelected)
                    {
                        deleteList.Add(item);
                    }
                }
            }

            bool isDelete = false;
            if (deleteList.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, TypedMessagePanel.MessageType.Info, Res.MMW_NoSelectMessage, Res.MMW_TIP_DeleteMessage);
            }
            else if (deleteList.Count == 1)
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, TypedMessagePanel.MessageType.Info, Res.MMW_DelMessage, Res.MMW_TIP_DeleteMessage, MessageBoxOption.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    isDelete = true;
                }
            }
            else
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(MessageViewerWidget.MainWindow, TypedMessagePanel.MessageType.Info, String.Format(Res.MMW_DelNMessages, deleteList.Count), Res.MMW_TIP_DeleteMessage, MessageBoxOption.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    isDelete = true;
                }
            }

            if (isDelete)
            {
                foreach (IMessageInfo info in deleteList)
                {
                    if (MessageList.Contains(info))
                    {
                        // A message without a folder path lowers both its box count and the
                        // _loadData count. A custom folder message lowers only MyFolderCount and
                        // the _loadData count, because RefreshContent already took it out of the
                        // displayed box count.
                        if (String.IsNullOrEmpty(info.MyFolder_Path))
                        {
                            if (info.Folder == FolderType.INBOX)
                            {
                                _loadData.InboxCount--;
                                InboxCount--;
                            }
                            else if (info.Folder == FolderType.SENTBOX)
                            {
                                _loadData.SentCount--;
                                SentCount--;
                            }
                            else if (info.Folder == FolderType.DRAFTBOX)
                            {
                                _loadData.DraftCount--;
                                DraftCount--;
                            }
                            else if (info.Folder == FolderType.RESERVEDBOX)
                            {
                                _loadData.ReservedCount--;
                                ReservedCount--;
                            }


                        }
                        else
                        {
                            if (info.Folder == FolderType.INBOX)
                            {
                                _loadData.InboxCount--;
                            }
                            else if (info.Folder == FolderType.SENTBOX)
                            {
                                _loadData.SentCount--;
                            }
                            else if (info.Folder == FolderType.DRAFTBOX)
                            {
                                _loadData.DraftCount--;
                            }
                            else if (info.Folder == FolderType.RESERVEDBOX)
                            {
                                _loadData.ReservedCount--;
                            }
                            MyFolderCount--;
                        }

                        // Any MessageType other than "SMS" is looked up among MMS entries. Only
                        // the first entry with the same SUID is collected.
                        if (info.MessageType == "SMS")
                        {
                            for (int i = 0; i < _loadData.SMSList.Count; i++)
                            {
                                MessageSMSInfoSaveData sms = _loadData.SMSList[i];
                                if (sms.SUID == info.SUID)
                                {
                                    smsDeleteList.Add(_loadData.SMSList[i]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < _loadData.MMSList.Count; i++)
                            {
                                MessageMMSInfoSaveData mms = _loadData.MMSList[i];
                                if (mms.SUID == info.SUID)
                                {
                                    mmsDeleteList.Add(_loadData.MMSList[i]);
                                    break;
                                }
                            }
                        }

                        MessageList.Remove(info);
                    }
                }

                // On a device the deletion is applied through the service at once and nothing
                // stays pending. On a file it waits for SaveFile or save-as.
                if (IsDevice)
                {
                    IsDataChanged = false;
                    // This save data is built from the deleted messages, not from the messages
                    // that remain.
                    CurrentService.RequestSaveData(ConvertDataToSave(_loadData, deleteList));
                }
                else
                {
                    IsDataChanged = true;
                }

                // Removes the collected raw entries so _loadData's SMS and MMS lists match what is
                // left in MessageList.
                foreach (var item in smsDeleteList)
                {
                    _loadData.SMSList.Remove(item);
                }

                foreach (var item in mmsDeleteList)
                {
                    _loadData.MMSList.Remove(item);
                }
            }

            deleteList.Clear();
            smsDeleteList.Clear();
            mmsDeleteList.Clear();

            deleteList = null;
            smsDeleteList = null;
            mmsDeleteList = null;

        }

        /// <summary>
        /// Switches the view to the list layout; the view binds to IsThumbnailView.
        /// </summary>
        private void ShowListViewForm()
        {
            IsThumbnailView = false;
        }

        /// <summary>
        /// Switches the view to the thumbnail layout.
        /// </summary>
        private void ShowThumbnailViewForm()
        {
            IsThumbnailView = true;
        }

        /// <summary>
        /// Opens a print preview of the checked messages only. With none checked, the preview gets
        /// an empty list.
        /// </summary>
        private void ItemPrint()
        {
            List<object> printItems = new List<object>();
            PrintPreviewWindow subMessage = new PrintPreviewWindow();

            subMessage.TableType = EnumTableType.Messages;
            
            foreach (IMessageInfo item in MessageList)
            {
                if (item.IsChecked)
                {
                    printItems.Add(item);
                }
            }

            subMessage.ItemsSource = printItems;
            SubFrame SubFrameInstance = new MessageBoxFrame(subMessage, Res.MMW_MainTitle);
            WidgetEventAgent.PopupSubFrame(MessageViewerWidget.MainWindow, SubFrameInstance, true);
        }

        /// <summary>
        /// Opens a print preview of every message in the current list, checked or not.
        /// </summary>
        private void AllItemPrint()
        {
            List<object> printItems = new List<object>();
            PrintPreviewWindow subMessage = new PrintPreviewWindow();

            subMessage.TableType = EnumTableType.Messages;

            foreach (IMessageInfo item in MessageList)
            {
                printItems.Add(item);
            }

            subMessage.ItemsSource = printItems;
            SubFrame SubFrameInstance = new MessageBoxFrame(subMessage, Res.MMW_MainTitle);
            WidgetEventAgent.PopupSubFrame(MessageViewerWidget.MainWindow, SubFrameInstance, true);
        }

        #endregion

        #region ICommand 
        /// <summary>
        /// Each command is created on its first read and can always execute, so conditions such as
        /// device versus file tab are checked inside the called methods.
        /// </summary>
        private RelayCommand _loadFileCommand;
        private RelayCommand _saveFileCommand;
        private RelayCommand _saveAsFileCommand;
        private RelayCommand _deleteMessageCommand;
        private RelayCommand _showListView;
        private RelayCommand _showThumbnailView;
        private RelayCommand _printItem;
        private RelayCommand _printItemAll;

        public ICommand LoadFileCommand
        {
            get
            {
                if (_loadFileCommand == null)
                {
                    _loadFileCommand = new RelayCommand(param =>
                    {
                        OpenFileDialog();
                    },
                    param => true);
                }

                return _loadFileCommand;
            }
        }

        public ICommand SaveFileCommand
        {
            get
            {
                if (_saveFileCommand == null)
                {
                    _saveFileCommand = new RelayCommand(param =>
                    {
                        SaveFile();
                    },
                           param => true);
                }
                return _saveFileCommand;
            }
        }

        public ICommand SaveAsFileCommand
        {
            get
            {
                if (_saveAsFileCommand == null)
                {
                    _saveAsFileCommand = new RelayCommand(param =>
                    {
                        SaveAsFileDialog();
                    },
                           param => true);
                }
                return _saveAsFileCommand;
            }
        }

        public ICommand DeleteMessageCommand
        {
            get
            {
                if (_deleteMessageCommand == null)
                {
                    _deleteMessageCommand = new RelayCommand(param =>
                    {
                        DeleteMessage();
                    },
                           param => true);
                }
                return _deleteMessageCommand;
            }
        }

        public ICommand ShowListView
        {
            get
            {
                if (_showListView == null)
                {
                    _showListView = new RelayCommand(param =>
                    {
                        ShowListViewForm();
                    },
                           param => true);
                }
                return _showListView;
            }
        }

        public ICommand ShowThumbnailView
        {
            get
            {
                if (_showThumbnailView == null)
                {
                    _showThumbnailView = new RelayCommand(param =>
                    {
                        ShowThumbnailViewForm();
                    },
                           param => true);
                }
                return _showThumbnailView;
            }
        }
        public ICommand PrintItem
        {
            get
            {
                if (_printItem == null)
                {
                    _printItem = new RelayCommand(param =>
                    {
                        ItemPrint();
                    },
                           param => true);
                }
                return _printItem;
            }
        }

        public ICommand PrintItemAll
        {
            get
            {
                if (_printItemAll == null)
                {
                    _printItemAll = new RelayCommand(param =>
                    {
                        AllItemPrint();
                    },
                           param => true);
                }
                return _printItemAll;
            }
        }
        #endregion

        #region Data

        /// <summary>
        /// Builds a new EntrySaveData for saving. It shares DeviceName, MessageFolderList and
        /// PhonebookList with loadData and uses the given list as MessageList, but rebuilds the raw
        /// SMS and MMS lists with GetSaveData and recounts the boxes. For example, 2 inbox SMS and
        /// 1 sent MMS give SMSList 2, MMSList 1, InboxCount 2 and SentCount 1.
        /// </summary>
        private EntrySaveData ConvertDataToSave(EntrySaveData loadData, ObservableCollection<IMessageInfo> messageList)
        {
            EntrySaveData o_data = new EntrySaveData();

            o_data.DeviceName = loadData.DeviceName;
            o_data.DraftCount = 0;
            o_data.InboxCount = 0;
            o_data.IsSupportSend = loadData.IsSupportSend;
            o_data.MessageFolderList = loadData.MessageFolderList;
            o_data.MessageList = messageList;
            o_data.PhonebookList = loadData.PhonebookList;
            o_data.ReservedCount = 0;
            o_data.SentCount = 0;

            foreach (IMessageInfo item in o_data.MessageList)
            {
                // Anything whose MessageType is not "SMS" is treated as MMS.
                if (item.MessageType == "SMS")
                {
                    o_data.SMSList.Add((item as MessageSMSInfo).GetSaveData());
                }
                else
                {
                    o_data.MMSList.Add((item as MessageMMSInfo).GetSaveData());
                }

                // Unlike the on-screen counts, custom folder messages are counted in their own box
                // here.
                if (item.Folder == FolderType.INBOX)
                    o_data.InboxCount++;
                else if (item.Folder == FolderType.SENTBOX)
                    o_data.SentCount++;
                else if (item.Folder == FolderType.DRAFTBOX)
                    o_data.DraftCount++;
                else if (item.Folder == FolderType.RESERVEDBOX)
                    o_data.ReservedCount++;
            }

            return o_data;
        }

        #endregion
    }
}
