/*
 * Shows a list of device applications with check boxes and keeps a live selected count and total
 * size for the view to bind. Without a host, isBackup stays false and the list is built at once
 * from the given BnRApplicationListManager. With a host, the device is asked for application
 * lists, and ApplicationListingEvents chains each reply to the next request until
 * GetNextApplicationID returns null; SyncAppData then fills the bound list. Checked states live
 * both in the BnRApplicationListInfo rows and in the manager's entries, matched by index, and
 * GetAppCheckItem copies the rows back. OK, Cancel and a connection error each close the view, and
 * in backup mode they also detach the connection event and end the backup session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Kies.Plugin.DeviceHost.Popup;
using System.Windows;
using Kies.Locale.Resources;
using Kies.Interface.Device;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Interface.Framework;
using Kies.Interface.Util;
namespace Kies.Plugin.DeviceHost.Popup
{
    public class BRAppVM : ViewModelBase  
    {
        /// <summary>
        /// The application-list load types sent to the device (list: 0 phone apps, 2 java,
        /// 4 widgets; detail: 1, 3 and 5 as GetNextApplicationID hands them out) and the drive
        /// bits of ApplicationDriveList that chain the list loads.
        /// </summary>
        private enum requestFlags
        {
            LIST_FLAG_FILE_FROM_PHONE = 0,
            LIST_FLAG_FILE_DETAIL_FROM_PHONE = 1,
            LIST_FLAG_FILE_FROM_INTERNAL = 2,
            LIST_FLAG_FILE_DETAIL_FROM_INTERNAL = 3,
            LIST_FLAG_FILE_FROM_EXTERNAL = 4,
            LIST_FLAG_FILE_DETAIL_FROM_WIDGET = 5,
            /// <summary>
            /// APPLICATION_INTERNAL_DRIVE shares the value 2 with LIST_FLAG_FILE_FROM_INTERNAL, and
            /// APPLICATION_SD_DRIVE shares 4 with LIST_FLAG_FILE_FROM_EXTERNAL. The drive members
            /// are used only as bit masks against ApplicationDriveList, matching the 0x02 and 0x04
            /// bits that GetDriveList sets.
            /// </summary>
            APPLICATION_INTERNAL_DRIVE = 2,
            APPLICATION_SD_DRIVE = 4,
        }

        private IDeviceHost _deivcehost = null;
        private IDeviceHelper _devicehelper = null;
        
        /// <summary>
        /// Stays null when there is no helper or device, and then no OpenStateEvent handler is
        /// attached.
        /// </summary>
        private IDeviceConnectionInfo _deviceConnectionInfoModem = null;

        /// <summary>
        /// Set only by the host constructor. It selects asynchronous device listing in
        /// InitializeList and the session teardown in the close paths.
        /// </summary>
        private bool isBackup = false;

        private ObservableCollection<BnRApplicationListInfo> _appInfoList;
        public ObservableCollection<BnRApplicationListInfo> AppInfoList
        {
            get
            {                
                if (_appInfoList == null)
                {
                    _appInfoList = new ObservableCollection<BnRApplicationListInfo>();
                    
                }
                return _appInfoList;
            }
        }
        /// <summary>
        /// The getter returns true for an existing but empty list, because no unchecked row is
        /// found, and false only when the list was never created.
        /// </summary>
        public bool IsCheckAllItem
        {
            get
            {
                if (_appInfoList != null)
                {
                    foreach (var info in _appInfoList)
                    {
                        if (!info.IsApplicationChecked)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }
            set
            {
                if (value == false)
                {
                    if (_appInfoList != null)
                    {
                        foreach (var info in _appInfoList)
                        {
                            info.IsApplicationChecked = false;
                        }
                    }
                }
                else
                {
                    if (_appInfoList != null)
                    {
                        foreach (var info in _appInfoList)
                        {
                            info.IsApplicationChecked = true;
                        }
                    }
                }
                // Totals are stored as raw numbers in strings; the getters format them on read, so
                // the change notifications must follow these assignments.
                _selectedItemTotalCount = GetApplictionCheckItemCount().ToString();
                _selectedItemTotalSize = GetApplicationCheckItemSize().ToString();

                OnPropertyChanged("SelectedItemTotalSize");
                OnPropertyChanged("SelectedItemTotalCount");
                OnPropertyChanged("IsCheckAllItem");
            }
        }
        string _selectedItemTotalSize = "0";
        public string SelectedItemTotalSize
        { 
            get
            {
                // The stored byte total is scaled by the largest unit that reaches 1. For example,
                // 1572864 bytes is 1.5 MB, and the tenths digit (int)(15) % 10 = 5 is not zero, so
                // the text is "1.50MB". 1090519 bytes is about 1.04 MB; its tenths digit is 0, so
                // the value is truncated to "1MB".
                double SelectedSize = Convert.ToDouble(_selectedItemTotalSize);
                string stringSelectedItemTotalSize = string.Empty;

                double Selectedkb = (double)(SelectedSize / 1024);
                double Selectedmb = (double)(SelectedSize / 1048576);
                double Selectedgb = (double)(SelectedSize / 1073741824);

                if (Selectedgb >= 1)
                {
                    if ((int)(Selectedgb * 10) % 10 == 0)
                        stringSelectedItemTotalSize = string.Format("{0:d}{1}", (int)Selectedgb, "GB");
                    else
                        stringSelectedItemTotalSize = string.Format("{0:0.00}{1}", Selectedgb, "GB");
                }
                else if (Selectedmb >= 1)
                {
                    if ((int)(Selectedmb * 10) % 10 == 0)
                        stringSelectedItemTotalSize = string.Format("{0:d}{1}", (int)Selectedmb, "MB");
                    else
                        stringSelectedItemTotalSize = string.Format("{0:0.00}{1}", Selectedmb, "MB");
                }
                else if (Selectedkb >= 1)
                {
                    if ((int)(Selectedkb * 10) % 10 == 0)
                        stringSelectedItemTotalSize = string.Format("{0:d}{1}", (int)Selectedkb, "KB");
                    else
                        stringSelectedItemTotalSize = string.Format("{0:0.00}{1}", Selectedkb, "KB");
                }
                else
                    stringSelectedItemTotalSize = string.Format("{0:s}{1}", _selectedItemTotalSize, "B");

                // The formatted size is placed into the localized MSG_Total template.
                return string.Format(Res.MSG_Total, stringSelectedItemTotalSize);
            }
        }
        string _selectedItemTotalCount = "0";
        public string SelectedItemTotalCount
        {
            get
            {                
                return string.Format(Res.MSG_Selected, _selectedItemTotalCount);
            }
        }

        string _totalItemCount;
        public string TotalItemCount
        {
            get 
            {
                // The getter reads the collection count directly and ignores _totalItemCount. It
                // depends on InitAppList having created _appInfoList.
                return _appInfoList.Count().ToString();
            }
            set
            {
                _totalItemCount = value;
            }
        }

        private BnRApplicationListManager _appListManager;
        private BnRApplicationListManager _appOldListManager;

        public void SetApplicationInfo()
        {
            // Only re-points the field; no change notification is raised, so a bound view sees the
            // list only after the next bindList_ApplicationInfo notification.
            _bindList_ApplicationInfo = _appInfoList;
        }

        IEnumerable _bindList_ApplicationInfo = "";

        public IEnumerable bindList_ApplicationInfo
        {
            get
            {
                return _bindList_ApplicationInfo;
            }
            set
            {
                _bindList_ApplicationInfo = value;
                OnPropertyChanged("bindList_ApplicationInfo");
            }
        }

        private bool _IsLoading = true;
        public bool IsLoading
        {
            get { return _IsLoading; }
            set
            {
                _IsLoading = value; OnPropertyChanged("IsLoading");
            }
        }        

        /// <summary>
        /// Chooses the working manager and, when one is passed in, keeps a separate snapshot of
        /// each entry's ID and checked state. MakeBnRApplicationListInfo later applies that
        /// snapshot to the manager by ID.
        /// </summary>
        private void InitAppList(BnRApplicationListManager appListManager)
        {
            if (appListManager == null)
            {
                _appOldListManager = null;
                _appListManager = new BnRApplicationListManager();
            }
            else
            {
                _appListManager = appListManager;
                _appOldListManager = new BnRApplicationListManager();
                // New BnRApplicationInfo objects are created, so later changes to the manager's
                // entries do not alter the snapshot.
                foreach (BnRApplicationInfo fromInfo in appListManager._ListAppListInfo)
                {
                    BnRApplicationInfo newInfo = new BnRApplicationInfo();
                    newInfo.ApplicationID = fromInfo.ApplicationID;
                    newInfo.IsChecked = fromInfo.IsChecked;
                    _appOldListManager._ListAppListInfo.Add(newInfo);
                }
            }
            // Always starts with an empty row list; rows are appended only by
            // MakeBnRApplicationListInfo.
            _appInfoList = new AppListInfo();
        }

        public BRAppVM(BnRApplicationListManager appListManager, BRAppView view)
        {
            // InitAppList must run before InitializeList, which reads both the manager and
            // _appInfoList. DlgView is assigned last, so any CloseView call made before that point
            // does nothing.
            InitAppList(appListManager);

            IsLoading = true;
            InitializeList();
            DlgView = view;            
        }

        public BRAppVM(BnRApplicationListManager appListManager, IDeviceHost host, BRAppView view)
        {
            if (host != null)
            {
                _deivcehost = host;
                _devicehelper = host.DeviceHelper;
            }

            // Backup mode needs a host whose DeviceHelper and Device are non-null, because
            // InitializeList dereferences them.
            InitAppList(appListManager);

            isBackup = true;
            IsLoading = true;
            GetConnectionModem();
            if (_deviceConnectionInfoModem != null)
            {
                // The handler is attached before InitializeList starts the listing, so a
                // connection error during listing closes the dialog.
                _deviceConnectionInfoModem.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(_deviceConnectionInfoModem_OpenStateEvent);
            }
            InitializeList();
            DlgView = view;
        }

        private void GetConnectionModem()
        {
            if (_devicehelper != null && _devicehelper.Device != null)
            {
                _deviceConnectionInfoModem = _devicehelper.Device.GetPCLinkConnection();                
            }
        }

        void _deviceConnectionInfoModem_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            // Only these three error codes end the dialog; any other OpenStateEvent is ignored.
            if (e.ErrorCode == DeviceConnectionErrorCode.phone_disconnected || e.ErrorCode == DeviceConnectionErrorCode.scp_connecting || 
                e.ErrorCode == DeviceConnectionErrorCode.transmission_stopped)
            {    
                if (isBackup && _deviceConnectionInfoModem != null)
                {
                    // Removing a new delegate for the same method on the same instance detaches
                    // the handler added in the constructor, because delegates compare by target
                    // and method.
                    _deviceConnectionInfoModem.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(_deviceConnectionInfoModem_OpenStateEvent);
                    if (_devicehelper != null)
                        _devicehelper.BackupRestoreDeInit();
                }
                // The dialog work is queued on the application dispatcher, which owns the view.
                // bbeforeflag is set first so that CloseView really closes the window before the
                // error message box is shown.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    bbeforeflag = true;
                    CloseView(false);
                    Kies.UI.Dialogs.KiesMessageBox.Show(Res.MSG_BackupErrorPopup);
                }));
            }
        }

        private RelayCommand _OKCommand;
        public ICommand OKCommand
        {
            get
            {
                if (_OKCommand == null)
                    _OKCommand = new RelayCommand((execute) => OKCommand_Execute(), (canexecute) => true);
                return _OKCommand;
            }
        }

        public void OKCommand_Execute()
        {
            // Same teardown as Cancel and the connection error path; only the DialogResult passed
            // to CloseView differs, true here.
            if (isBackup && _deviceConnectionInfoModem != null)
            {
                _deviceConnectionInfoModem.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(_deviceConnectionInfoModem_OpenStateEvent);
                if (_devicehelper != null)
                    _devicehelper.BackupRestoreDeInit();
            }
            bbeforeflag = true;
            CloseView(true);            
        }

        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                    _CancelCommand = new RelayCommand((execute) => CancelCommand_Execute(), (canexecute) => true);
                return _CancelCommand;
            }
        }

        public void CancelCommand_Execute()
        {
            if (isBackup && _deviceConnectionInfoModem != null)
            {
                _deviceConnectionInfoModem.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(_deviceConnectionInfoModem_OpenStateEvent);
                if (_devicehelper != null)
                    _devicehelper.BackupRestoreDeInit();
            }
            bbeforeflag = true;
            CloseView(false);
        }
        /// <summary>
        /// CloseView calls Close only when this is true. Each close path in this class sets it
        /// first.
        /// </summary>
        public bool bbeforeflag = false;

        public bool CallView = false;
        private BRAppView DlgView;

        /// <summary>
        /// DlgView is cleared after the first call, so later calls from OK, Cancel or the
        /// connection handler do nothing.
        /// </summary>
        private void CloseView(bool bFlag)
        {
            if (DlgView != null)
            {
                DlgView.DialogResult = bFlag;            

                if(bbeforeflag)
                    DlgView.Close();

                DlgView = null;
            }
        }

        public void InitializeList()
        {
            // Without a host, the rows and totals are ready right away. With a host, this only
            // starts the chain of requests, and the rows appear when SyncAppData runs.
            if (this.isBackup == false)
            {
                MakeBnRApplicationListInfo();

                _selectedItemTotalCount = GetApplictionCheckItemCount().ToString();
                _selectedItemTotalSize = GetApplicationCheckItemSize().ToString();
                IsLoading = false;
            }
            else
            {
                // Drive bits must be known before LoadApplicationList(0), because the reply
                // handler reads ApplicationDriveList to decide whether to request the java and
                // widget lists.
                GetDriveList();
                this._appListManager.InitItemExistStatus();
                _devicehelper.BackupRestoreInit(_devicehelper.Device.GetPCLinkConnection(), BackupRestoreMode.Backup_Init, 2u);
                LoadApplicationList(0);
            }

            // In backup mode the totals are still the initial "0" at this point.
            OnPropertyChanged("SelectedItemTotalSize");
            OnPropertyChanged("SelectedItemTotalCount");
        }

        /// <summary>
        /// For each source entry, every target entry with the same ApplicationID takes its
        /// IsChecked. If the source has duplicate IDs, the last one wins; IDs missing from either
        /// side are left unchanged.
        /// </summary>
        private void UpdateApplicationCheckedList(BnRApplicationListManager targetAppManager, BnRApplicationListManager SourceAppManager)
        {
            if (targetAppManager == null || SourceAppManager == null)
            {
                return;
            }
            foreach (BnRApplicationInfo fromInfo in SourceAppManager._ListAppListInfo)
            {
                foreach (BnRApplicationInfo toInfo in targetAppManager._ListAppListInfo)
                {
                    if (fromInfo.ApplicationID == toInfo.ApplicationID)
                    {
                        toInfo.IsChecked = fromInfo.IsChecked;
                    }
                }
            }
        }

        /// <summary>
        /// The handler is attached before the request is sent, so a reply raised during
        /// BackupApplicationList is not missed. ApplicationListingEvents detaches it again on each
        /// parsed reply.
        /// </summary>
        private void LoadApplicationList(int nLoadType)
        {
            this._devicehelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(this.ApplicationListingEvents);
            this._devicehelper.BackupApplicationList((uint)nLoadType, "");
        }

        private void MakeBnRApplicationListInfo()
        {
            // Restores the checked states captured by InitAppList before rows are built, so an
            // earlier selection survives a reload of the manager.
            UpdateApplicationCheckedList(this._appListManager, _appOldListManager);

            // Rows are appended in manager order, and the list is not cleared first. Row i must
            // match manager entry i, because ChangeItemStatusAll and GetAppCheckItem write back by
            // index.
            for (int i = 0; i < this._appListManager.GetApplicationListCount(); ++i)
            {
                BnRApplicationInfo appInfo = this._appListManager.GetApplicationElement(i);

                BnRApplicationListInfo listInfo = new BnRApplicationListInfo();
                // Size and load count are kept as strings; GetApplicationCheckItemSize parses the
                // size back with Convert.ToInt32.
                listInfo.ApplicaionSize = appInfo.ApplicaionSize.ToString();
                listInfo.ApplicationID = appInfo.ApplicationID;
                listInfo.ApplicationType = appInfo.ApplicationType;
                listInfo.ApplicationVersion = appInfo.ApplicationVersion;
                listInfo.ApplicationName = appInfo.ApplicationName;
                listInfo.LoadCount = appInfo.LoadCount.ToString();
                listInfo.AppIcon = appInfo.AppIcon;
                listInfo.IsApplicationChecked = appInfo.IsChecked;
                listInfo.ApplicationPath = appInfo.ApplicationFullPath;
                listInfo.ApplicationDataPath = appInfo.ApplicationDataPath;

                _appInfoList.Add(listInfo);

            }
        }

        /// <summary>
        /// Runs once listing ends, or when a reply has no event data or no helper. It builds the
        /// rows, recomputes the totals, clears IsLoading, and notifies every bound summary
        /// property.
        /// </summary>
        public void SyncAppData()
        {
            this._appListManager.ExcludeRemovedItemInAppListInfo();
            MakeBnRApplicationListInfo();


            _selectedItemTotalCount = GetApplictionCheckItemCount().ToString();
            _selectedItemTotalSize = GetApplicationCheckItemSize().ToString();
            IsLoading = false;

            OnPropertyChanged("SelectedItemTotalSize");
            OnPropertyChanged("SelectedItemTotalCount");
            OnPropertyChanged("IsCheckAllItem");

        }

        /// <summary>
        /// Sets ApplicationDriveList only when the Contents profile has field 82018. The 0x02 and
        /// 0x04 bits follow fields 82039 and 82046; for example, both present give 6, and neither
        /// gives 0. Without field 82018, the manager's value is left unchanged.
        /// </summary>
        private void GetDriveList()
        {
            if (_devicehelper == null || _devicehelper.Device == null)
            {
                return;
            }
            IDeviceProfile DeviceProfile = _devicehelper.Device.GetDeviceProfile("Contents");

            if (DeviceProfile == null)
            {
                return;
            }

            DataFieldInfo fieldInfo = DeviceProfile.GetFieldInfo(82018);
            if (fieldInfo != null)
            {
                int nDrive = 0;
                fieldInfo = DeviceProfile.GetFieldInfo(82039);
                if (fieldInfo != null)
                {
                    nDrive = nDrive | 0x02;
                }

                fieldInfo = DeviceProfile.GetFieldInfo(82046);
                if (fieldInfo != null)
                {
                    nDrive = nDrive | 0x04;
                }
                this._appListManager.ApplicationDriveList = nDrive;
            }
        }

        /// <summary>
        /// Returns false when there is no helper, device or Contents profile. Returns true at once
        /// when the host reports IsFusBackupforJ; otherwise it requires the platform attribute to
        /// equal "android" ignoring case and supportVersion to be exactly "2.0".
        /// </summary>
        private bool isAndroidPlatform()
        {
            if (_devicehelper == null || _devicehelper.Device == null)
            {
                return false;
            }
            IDeviceProfile DeviceProfile = _devicehelper.Device.GetDeviceProfile("Contents");

            if (DeviceProfile == null)
            {
                return false;
            }

            if (this._deivcehost.IsFusBackupforJ)
            {
                return true;
            }

            string platformVersion;
            string supportVersion;
            try
            {
                platformVersion = DeviceProfile.GetAttributeValue(81920, "platform");
                supportVersion = DeviceProfile.GetAttributeValue(82018, "supportVersion");
            }
            catch (Exception)
            {
                // If either attribute read throws, both strings become empty, so the check below
                // returns false.
                platformVersion = "";
                supportVersion = "";
            }
            if (platformVersion.ToLowerInvariant() == "android" && supportVersion == "2.0")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends one detail request. The guard tests the host and the ID, and the handler is
        /// attached before the request for the same reason as in LoadApplicationList.
        /// </summary>
        private void ListingDetailInfo(int loadType, string applicationID)
        {
            if (this._deivcehost != null && applicationID != null)
            {
                this._devicehelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(this.ApplicationListingEvents);
                this._devicehelper.BackupApplicationList((uint)loadType, applicationID);
            }
        }

        /// <summary>
        /// Each reply text is "APPLIST:&lt;type&gt;:&lt;payload&gt;". For example,
        /// "APPLIST:0:&lt;data&gt;" becomes "0:&lt;data&gt;", giving type 0 and payload
        /// "&lt;data&gt;". List replies 0, 2 and 4 feed MakeXMLBody and then either request the
        /// next list, as the drive bits allow, or start the detail chain. Detail replies 1, 3 and 5
        /// request the next ID until GetNextApplicationID returns null; then IsListingFinished is
        /// set and SyncAppData builds the rows.
        /// </summary>
        public void ApplicationListingEvents(object sender, BackupRestoreEventArgs e)
        {
            // A missing event or message ends listing with whatever the manager already holds.
            if (e == null || e.EventStringMessage == null || _devicehelper == null)
            {
                this.SyncAppData();
                return;
            }

            string myString = e.EventStringMessage.Replace("APPLIST:", "");
            // A reply without a colon, or with an unparsable type, returns with the handler still
            // attached, so the next reply is still processed.
            if (myString.IndexOf(":") < 0)
            {
                return;
            }
            int loadType = 0;
            try
            {
                loadType = Convert.ToInt32(myString.Substring(0, myString.IndexOf(":")));
            }
            catch (Exception message)
            {
                KiesLogger.Log("[BackupRestoreAppVM] XMLFileLocation error");
                KiesLogger.Log(message.Message);
                return;
            }

            // Detaching here keeps one subscription per outstanding request; each branch that
            // sends another request attaches it again. Any other type value leaves the handler
            // detached, and no further request is sent.
            _devicehelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(ApplicationListingEvents);

            if (loadType == (int)requestFlags.LIST_FLAG_FILE_FROM_PHONE)
            {
                // Only the first colon separates type and payload, so the payload may contain
                // colons.
                myString = myString.Substring(myString.IndexOf(":") + 1);
                this._appListManager.MakeXMLBody(myString, ("app").ToUpperInvariant());
                if ((this._appListManager.ApplicationDriveList & (int)(requestFlags.APPLICATION_INTERNAL_DRIVE)) == (int)(requestFlags.APPLICATION_INTERNAL_DRIVE))
                {
                    LoadApplicationList((int)requestFlags.LIST_FLAG_FILE_FROM_INTERNAL);

                }
                else
                {
                    int nLoadType = 0;
                    string appID = this._appListManager.GetNextApplicationID(ref nLoadType);
                    // Only after the phone list is the detail chain skipped for Android-style
                    // devices; those go straight to SyncAppData.
                    if (appID != null && !isAndroidPlatform())
                    {
                        this.ListingDetailInfo(nLoadType, appID);
                    }
                    else
                    {
                        this._appListManager.IsListingFinished = true;
                        this.SyncAppData();
                    }
                }
            }
            else if (loadType == (int)requestFlags.LIST_FLAG_FILE_FROM_INTERNAL)
            {
                // The java list is parsed under "JAVA". The SD bit then decides between requesting
                // the widget list and starting the detail chain.
                myString = myString.Substring(myString.IndexOf(":") + 1);
                this._appListManager.MakeXMLBody(myString, ("java").ToUpperInvariant());
                if ((this._appListManager.ApplicationDriveList & (int)(requestFlags.APPLICATION_SD_DRIVE)) == (int)(requestFlags.APPLICATION_SD_DRIVE))
                {
                    LoadApplicationList((int)requestFlags.LIST_FLAG_FILE_FROM_EXTERNAL);
                }
                else
                {
                    int nLoadType = 0;
                    string appID = this._appListManager.GetNextApplicationID(ref nLoadType);
                    if (appID != null)
                    {
                        this.ListingDetailInfo(nLoadType, appID);
                    }
                    else
                    {
                        this._appListManager.IsListingFinished = true;
                        _devicehelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(ApplicationListingEvents);
                        this.SyncAppData();
                    }
                }
            }
            else if (loadType == (int)requestFlags.LIST_FLAG_FILE_FROM_EXTERNAL)
            {
                // The widget list is always the last list request, so it goes straight to the
                // detail chain.
                myString = myString.Substring(myString.IndexOf(":") + 1);
                this._appListManager.MakeXMLBody(myString, ("widget").ToUpperInvariant());
                int nLoadType = 0;
                string appID = this._appListManager.GetNextApplicationID(ref nLoadType);
                if (appID != null)
                {
                    this.ListingDetailInfo(nLoadType, appID);
                }
                else
                {
                    this._appListManager.IsListingFinished = true;
                    this.SyncAppData();
                }
            }
            else if (loadType == (int)requestFlags.LIST_FLAG_FILE_DETAIL_FROM_INTERNAL || loadType == (int)requestFlags.LIST_FLAG_FILE_DETAIL_FROM_PHONE
                || loadType == (int)requestFlags.LIST_FLAG_FILE_DETAIL_FROM_WIDGET)
            {
                myString = myString.Substring(myString.IndexOf(":") + 1);
                // The detail payload is stored only when the device platform is "bada"; for other
                // platforms the reply only advances the chain.
                if (_devicehelper.Device.Platform.ToLowerInvariant().Equals("bada"))
                {
                    this._appListManager.AddApplicationDetailInfo(myString);
                }
                // nLoadType starts at 1 and is passed by ref, so GetNextApplicationID may replace
                // it with the load type for the next ID.
                int nLoadType = 1;
                string appID = this._appListManager.GetNextApplicationID(ref nLoadType);
                if (appID != null)
                {
                    this._devicehelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(this.ApplicationListingEvents);
                    this._devicehelper.BackupApplicationList((uint)nLoadType, appID);
                }
                else
                {
                    this._appListManager.IsListingFinished = true;
                    this.SyncAppData();
                }
            }
        }

        /// <summary>
        /// Call after a single row's check box changes; IsCheckAllItem is re-evaluated from the
        /// rows.
        /// </summary>
        public void BRAppViewUpdateWindow()
        {
            _selectedItemTotalCount = GetApplictionCheckItemCount().ToString();
            _selectedItemTotalSize = GetApplicationCheckItemSize().ToString();
           
            OnPropertyChanged("IsCheckAllItem");
            OnPropertyChanged("AppInfoList");
            OnPropertyChanged("SelectedItemTotalSize");
            OnPropertyChanged("SelectedItemTotalCount");
        }

        public UInt32 GetApplictionCheckItemCount()
        {
            UInt32 iCount = 0;
            for (int index = 0; index < _appInfoList.Count(); index++)
            {
                if (_appInfoList[index].IsApplicationChecked)
                {
                    iCount++;
                }
            }
            return iCount;
        }

        /// <summary>
        /// Each checked row's size must parse as an Int32; Convert.ToInt32 throws FormatException
        /// or OverflowException otherwise.
        /// </summary>
        public UInt32 GetApplicationCheckItemSize()
        {
            UInt32 iSize = 0;
            for (int index = 0; index < _appInfoList.Count(); index++)
            {
                if (_appInfoList[index].IsApplicationChecked)
                {
                    iSize += (UInt32)(Convert.ToInt32(_appInfoList[index].ApplicaionSize));
                }
            }
            return iSize;
        }

        /// <summary>
        /// Loops over the manager's count but indexes _appInfoList, so both must hold the same
        /// number of entries in the same order.
        /// </summary>
        public void ChangeItemStatusAll()
        {
            for (int index = 0; index < _appListManager.GetApplicationListCount(); index++)
            {
                _appListManager.ChangeCheckedStatus(_appInfoList[index].IsApplicationChecked, index);
            }
        }

        /// <summary>
        /// Writes each non-null row's check state to the manager entry at the same index and
        /// returns that manager as the selection result.
        /// </summary>
        public object GetAppCheckItem()
        {
            for (int index = 0; index < _appInfoList.Count(); index++)
            {
                if (_appInfoList[index] != null)
                {
                    _appListManager.ChangeCheckedStatus(_appInfoList[index].IsApplicationChecked, index);
                }
            }
            return _appListManager;
        }
    }
}
