/*
 * Keeps the memo widget's view model: which service is current (a connected device or a local memo
 * file), the working memo list the view edits, and a cloned snapshot of that list for rollback.
 * Edits are tracked by IsChanged. Setting it false with a view attached takes a new snapshot.
 * Setting CurrentService first settles any pending edits of the outgoing service (save, save-as or
 * roll back) and only then switches. OnStateChangedHandler receives each service state change from
 * the provider; it drives progress popups, close negotiation, error messages and content refresh.
 * The file commands create or open local services, and then bind their items and snapshot
 * directly.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using static CalleVex.UI.Dialogs.TypedMessagePanel;
using CalleVex.UI.Events;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Widget.Memo;

using CalleVex.Common.Resources;

namespace CalleVex.Widget.ViewModel
{
    /// <summary>
    /// Builds on PimsWorkspaceViewModel, whose Services list, _serviceProvider, PrevService,
    /// progress popup helpers and _requestedAction queue it uses throughout.
    /// </summary>
    public class MemoWorkSpaceViewModel : PimsWorkspaceViewModel
    {
        /// <summary>
        /// Folder for new and save-as memo files: the root path plus "\Memo". OpenNewFileDialog,
        /// SaveAsFile and MakeSavedFileName create it on demand before use.
        /// </summary>
        private string _initialPath;
        /// <summary>
        /// Working list edited through the view. RollBackChangedItems clears and refills it in
        /// place, so the instance bound to the view stays the same.
        /// </summary>
        private MemoItems _memoItems;
        /// <summary>
        /// Baseline used for rollback. It is re-cloned from Items when IsChanged is set false with
        /// a view attached, in RefreshContent when no edits are pending, and right after opening or
        /// creating a file.
        /// </summary>
        private MemoItems _memoOriginalItems;
        private bool _isChanged = false;
        /// <summary>
        /// Set to this in the constructor; used as the owner of the warning popups in
        /// IsSaveChangedData and IsImportData.
        /// </summary>
        private object _parent;
        /// <summary>
        /// Header text passed to HeaderData when OpenNewFileDialog writes a fresh memo file.
        /// </summary>
        private string _currentDBVersion = "Version:0.95;";
        /// <summary>
        /// Makes OnViewLoaded initialize the provider only on its first call.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Set by SaveAsFile when the chosen path differs from the current service's path. The next
        /// CurrentService assignment asks the new service to load and then clears it. While it is
        /// set, CheckIsChanged prompts only for a device service that has edits and is not closing.
        /// </summary>
        private bool _isSaveAsFile;
        /// <summary>
        /// Set when the pending edits of a non-.smm local file are diverted through save-as. After
        /// that, the CurrentService setter no longer prompts on a switch, and SaveAsFile no longer
        /// makes the new file service current.
        /// </summary>
        private bool isNotSmmFile;
        private bool _unchnageService = false;
        /// <summary>
        /// When true, SaveAsFile writes to the chosen file but leaves CurrentService unchanged, in
        /// both the reuse branch and the new-service branch.
        /// </summary>
        public bool UnchangeService
        {
            get 
            {
                return _unchnageService;
            }
            set 
            { 
                _unchnageService = value; 
            }
        }
        #region - properties -
        private MemoMainWindow _memoVew;
        /// <summary>
        /// Several state handlers and file commands dereference this window without a null check.
        /// It has to be assigned before services start reporting loads, closes or new elements.
        /// </summary>
        public MemoMainWindow MemoView
        {
            get { return _memoVew; }
            set { _memoVew = value; }
        }
        public MemoItems Items
        {
            get { return _memoItems; }
            set { _memoItems = value; }
        }
        /// <summary>
        /// Reads go straight to the base. Writes run in a fixed order: settle the outgoing
        /// service's unsaved edits, assign the base, reload after a save-as, update the save-as
        /// buttons and the not-supported banner, then refresh content when the new service is
        /// already saved.
        /// </summary>
        public override IService CurrentService
        {
            get
            {
                return base.CurrentService;
            }
            set
            {
                // Prompts only when edits are pending and no earlier non-.smm diversion happened.
                // A Yes answer saves according to the service kind; a No answer restores the
                // snapshot.
                if (IsChanged && !isNotSmmFile)
                {
                    if (CheckIsChanged(Res.MEM_MainTitle))
                    {
                        if (!base.CurrentService.IsDevice)
                        {
                            // Local file branch. The extension check is case-insensitive because
                            // of ToLower, so ".SMM" counts as a memo file.
                            FileInfo Info = new FileInfo(base.CurrentService.FilePath);

                            // For example, with "notes.nmf" the extension ".nmf" is not ".smm".
                            // The edits go through the save-as dialog into a .smm file, and the
                            // in-memory list is rolled back, so the old file's view shows its
                            // unedited content.
                            if (Info.Extension.ToLower() != ".smm")
                            {
                                isNotSmmFile = true;
                                SaveAsFile();

                                RollBackChangedItems();
                                IsChanged = false;
                            }
                            else
                            {
                            // A .smm file is saved back in place through the outgoing service,
                            // before the base is reassigned below.
                            SaveMemoFile();
                        }
                        }
                        else
                        {
                            // For a device, the save request is skipped when the service is
                            // already closing or closed. The flag is cleared either way, so the
                            // switch goes ahead.
                            if (base.CurrentService.State != ServiceState.CLOSED && base.CurrentService.State != ServiceState.CLOSING)
                            {
                                base.CurrentService.RequestSaveData(MemoView.SourceItems);
                            }

                            IsChanged = false;
                        }        
                    }
                    else
                    {
                        // Declined: the working list is refilled from the snapshot, and clearing
                        // IsChanged re-snapshots that restored content.
                        RollBackChangedItems();
                        IsChanged = false;
                    }
                }

                // Assigned only after the save above, so the save request went to the outgoing
                // service and not the incoming one.
                base.CurrentService = value;

                #region set memoview sourceitem
                // After SaveAsFile wrote to a different path, the now-current service is asked to
                // load that file. The flag is reset so this happens once per save-as.
                if(_isSaveAsFile)
                {
                    base.CurrentService.RequestLoadData();
                    _isSaveAsFile = false;
                }
                #endregion

                #region Update Bookmark and Item
                if (MemoView != null)
                {
                    // The number of memo device services decides which save-as button handler the
                    // view runs: the local variant only when at least one device exists and the
                    // new current service is a local one.
                    int count = MemoView.CountingMemoDeviceServie(Services);
                    if (count > 0 && base.CurrentService as MemoLocalService != null)
                    {
                        MemoView.MemoLocalSaveAsClick();
                    }
                    else
                    {
                        MemoView.MemoDeviceSaveAsClick();
                    }

                    // The not-supported banner and control enablement are updated here only when
                    // more than one service is listed.
                    if (Services.Count > 1)
                    {
                        // check status
                        if (base.CurrentService != null && base.CurrentService.State == ServiceState.NOT_SUPPORTED)
                        {
                            MemoView.ui_notSupportMode.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            MemoView.ui_notSupportMode.Visibility = Visibility.Collapsed;
                        }

                        MemoView.IsEnableControls();
                    }
                }
                #endregion
                // Saving is re-enabled on each switch. Content is refreshed here only when the new
                // service already reports SAVED; otherwise the LOADED handler refreshes it later.
                SaveIsEnabled = true;
                if (value != null && value.State == ServiceState.SAVED)
                    RefreshContent(value.GetItems());
            }
        }
        public bool IsChanged
        {
            get { return _isChanged; }
            // Every assignment updates IsDataChanged, control enablement (when a view exists), the
            // count labels, the no-item/no-file banners and the property notification. Only a
            // false value with a view attached hides the guide text and clones Items as the new
            // rollback baseline.
            set
            {
                _isChanged = value;
                IsDataChanged = value;

                if (MemoView != null && !value)
                {
                    MemoView.SetGuideText(false);
                    _memoOriginalItems = Items.Clone() as MemoItems;
                }

            	if(null != MemoView)
				{
					MemoView.IsEnableControls();
				}
                SetWindowTitle(null);
                IsVisibleNoItems();
                OnPropertyChanged("IsChanged");
            }
        }

        /// <summary>
        /// The four count labels are bound by the view. SetWindowTitle fills them as, for example,
        /// ": 3 ", and the total through the MEM_MainWnd_TotalCount format.
        /// </summary>
        private string _textCount;
        public string TextCount
        {
            get { return _textCount; }
            set
            {
                _textCount = value;
                OnPropertyChanged("TextCount");
            }
        }
        private string _voiceCount;
        public string VoiceCount
        {
            get { return _voiceCount; }
            set
            {
                _voiceCount = value;
                OnPropertyChanged("VoiceCount");
            }
        }

        private string _callingCount;
        public string CallingCount
        {
            get { return _callingCount; }
            set
            {
                _callingCount = value;
                OnPropertyChanged("CallingCount");
            }
        }

        private string _totalCount;
        public string TotalCount
        {
            get { return _totalCount; }
            set
            {
                _totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }
        private bool _isCreateNewFile = false;
        /// <summary>
        /// When true, MakeSavedFileName ignores the current file's name and generates a fresh
        /// default name.
        /// </summary>
        public bool IsCreateNewFile
        {
            get { return _isCreateNewFile; }
            set
            {
                _isCreateNewFile = value;
            }
        }
        private bool _saveIsEnabled;
        /// <summary>
        /// OpenFileDialog and OpenNewFileDialog save pending edits only while this is true. The
        /// CurrentService setter and AddServiceComboList set it true.
        /// </summary>
        public bool SaveIsEnabled
        {
            get { return _saveIsEnabled; }
            set
            {
                _saveIsEnabled = value;
                OnPropertyChanged("SaveIsEnabled");
            }
        }
        private bool _cbbList_IsEnabled;
        /// <summary>
        /// RefreshContent sets this true as soon as at least one service is listed.
        /// </summary>
        public bool CbbList_IsEnabled
        {
            get { return _cbbList_IsEnabled; }
            set
            {
                _cbbList_IsEnabled = value;
                OnPropertyChanged("CbbList_IsEnabled");
            }
        }
        /// <summary>
        /// IsVisibleNoItems recomputes NoItemVisibility and NoFileVisibility. At most one of the
        /// two is Visible at a time.
        /// </summary>
        private Visibility _noItemVisibility;
        private Visibility _noFileVisibility;
        private Visibility _isDeviceVisibility;
        private Visibility _isNotDeviceVisibility;

        private Visibility _saveNoticeVisiblilty;
        private Visibility _saveDeviceNoticeVisiblilty;

        public Visibility NoItemVisibility
        {
            get { return _noItemVisibility; }
            set
            {
                _noItemVisibility = value;
                OnPropertyChanged("NoItemVisibility");
            }
        }
        public Visibility NoFileVisibility
        {
            get { return _noFileVisibility; }
            set
            {
                _noFileVisibility = value;
                OnPropertyChanged("NoFileVisibility");
            }
        }
        public Visibility IsDeviceVisibility
        {
            get { return _isDeviceVisibility; }
            set
            {
                _isDeviceVisibility = value;
                OnPropertyChanged("IsDeviceVisibility");
            }
        }
        public Visibility IsNotDeviceVisibility
        {
            get { return _isNotDeviceVisibility; }
            set
            {
                _isNotDeviceVisibility = value;
                OnPropertyChanged("IsNotDeviceVisibility");
            }
        }
        public Visibility SaveNoticeVisibility
        {
            get { return _saveNoticeVisiblilty; }
            set
            {
                _saveNoticeVisiblilty = value;
                OnPropertyChanged("SaveNoticeVisibility");
            }
        }
        public Visibility SaveDeviceNoticeVisibility
        {
            get { return _saveDeviceNoticeVisiblilty; }
            set
            {
                _saveDeviceNoticeVisiblilty = value;
                OnPropertyChanged("SaveDeviceNoticeVisibility");
            }
        }
		#endregion - properties -

		#region - property -
		#region memo delegate command
		private RelayCommand _saveFileCommand;
		/// <summary>
		/// Created on first read and reused afterwards. It can always execute and sends the working
		/// list to the current service through SaveMemoFile.
		/// </summary>
		public ICommand SaveFileCommand
		{
			get
			{
				if(null == _saveFileCommand)
					_saveFileCommand = new RelayCommand(
						param => { this.SaveMemoFile(); }, param => { return true; });
				
				return _saveFileCommand;
			}
		}
		
		private RelayCommand _addNewMemberCommand;
		/// <summary>
		/// Built lazily like SaveFileCommand, with an execute check that always returns true.
		/// </summary>
		public ICommand AddNewMemberCommand
		{
			get
			{
				if(null == _addNewMemberCommand)
					_addNewMemberCommand = new RelayCommand(
						param => { this.AddMemoItem(); }, param => { return true; });
				
				return _addNewMemberCommand;
			}
		}
		
		private RelayCommand _deleteMembersCommand;
		/// <summary>
		/// Built lazily like SaveFileCommand, with an execute check that always returns true.
		/// </summary>
		public ICommand DeleteMembersCommand
		{
			get
			{
				if(null == _deleteMembersCommand)
					_deleteMembersCommand = new RelayCommand(
						param => { this.DeleteMemo(); }, param => { return true; });
				
				return _deleteMembersCommand;
			}
		}
		
		private RelayCommand _deleteServiceBtn;
		/// <summary>
		/// Built lazily like SaveFileCommand, with an execute check that always returns true.
		/// </summary>
		public ICommand DeleteServiceBtn
		{
			get
			{
				if(null == _deleteServiceBtn)
					_deleteServiceBtn = new RelayCommand(
						param => { this.DeleteService(); }, param => { return true; });
				
				return _deleteServiceBtn;
			}
		}
		#endregion - delegate command
		#endregion - property -

		/// <summary>
		/// If the base supplies no provider, it creates one for the memo profile category with
		/// OnStateChangedHandler as the state callback. That is how service transitions reach this
		/// class. InitControl then selects a first service, and the no-item banners are computed
		/// last.
		/// </summary>
		public MemoWorkSpaceViewModel(IPimsWidget pimsWidget, string tabDisplayName, bool isDevice) : base(pimsWidget)
        {
			this._initialPath = PimsEnvironment._rootPath + "\\Memo";
            // The labels start empty; InitControl sets them to ": 0" a few steps later.
            TextCount = VoiceCount = CallingCount = "";
            TotalCount = "";
            
            _deviceProfileCategory = PROFILECATEGORY_DEVICE.MEMO;
            PimsType = ePIMSAppType.MEMO;

            //We have a already "_serviceProvider", but we need new Service and Device for MemoDevicesService 
            if (null == _serviceProvider)
            {
                _serviceProvider = new ServiceProvider(_deviceProfileCategory, this.OnStateChangedHandler, true);
            }

            this._parent = this;
            this._isDeviceTab = isDevice;

            InitControl();

            IsVisibleNoItems();
        }
        /// <summary>
        /// Passes straight to the base. It exists as a method so it can be registered as the
        /// provider's notify delegate.
        /// </summary>
        public override void OnNotifyHandler(IService service, ServiceEventArgs e)
        {
            base.OnNotifyHandler(service, e);
        }

        void InitControl()
        {
            // Runs before any service is current. With no view yet, this only resets the flag, the
            // labels and the banners; no snapshot is taken.
            IsChanged = false;

            // Registers this handler only when the provider has none, so an existing handler is
            // not replaced.
            if ((_serviceProvider != null) && (_serviceProvider.OnNotifyHandler == null))
                _serviceProvider.OnNotifyHandler = new OnNotify(this.OnNotifyHandler);

            if (Services.Count > 0)
            {
                this.ChangedNotifyHandler(new OnNotify(this.OnNotifyHandler));

                // Goes through the CurrentService setter, so the first listed service triggers the
                // same switch logic as a user selection.
                if (null == CurrentService)
                    CurrentService = Services[0];
            }

            TextCount = VoiceCount = CallingCount = ": 0";
            TotalCount = string.Format(Res.MEM_MainWnd_TotalCount, "0");

        }
        #region - to begin
        /// <summary>
        /// Reads the last saved memo path from the registry. It returns quietly when the path is
        /// null, empty or no longer exists. Otherwise it opens the file as a local service and
        /// makes it current, through the setter's pending-edit prompt.
        /// </summary>
        public void LoadLastestFile()
        {
            string filePath = CalleVex.Common.Util.RegistryManager.GetLastestSavedFilePath("Memo");
            if (filePath == null || filePath.Length == 0 || !File.Exists(filePath))
                return;

            IService newService = null;
            newService = _serviceProvider.CreateLocalFileService(_deviceProfileCategory, filePath, null, false, null);

            CurrentService = newService;
        }
        #endregion - to end
        #region Event Handler
        /// <summary>
        /// Each case reacts to one service transition. After the switch, a shared tail queues
        /// _afterStateChanged on the dispatcher, disposes standalone services that reached LOADED
        /// or SAVED, and raises State for the current service. The returns in the CLOSING case skip
        /// that tail.
        /// </summary>
        public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            Log(String.Format("[MemoWorkSpaveVM] Working service({0}/{1})", service.DisplayName, state.ToString()));
            switch (state)
            {
                case ServiceState.INITIALIZED:
                    break;
                case ServiceState.CONNECTED:
                case ServiceState.NOT_SUPPORTED:
                    // A newly connected device clears the stored password.
                    base.Password = "";
                    if (service is MemoDeviceService)
                    {
                        // A CONNECTED device becomes current in every case. A NOT_SUPPORTED device
                        // becomes current only when nothing is current or the current service is
                        // not a supported device.
                        if (CurrentService == null || !CurrentService.IsSupportedDevice)
                        {
                            Log("This is first device service : CurrentService = service");
                            CurrentService = service;
                        }
                        if (state != ServiceState.NOT_SUPPORTED)
                        {
                            CurrentService = service;
                        }
                    }

                    OnPropertyChanged("Services");

                    break;

                case ServiceState.GOT_NEW_ELEMENT:
                    // A device only refreshes control enablement. A local file is adopted when
                    // nothing is current, replaces PrevService if that differs from the current
                    // one, and copies the password carried by the event args.
                    if (service is MemoDeviceService)   
                    {
                        MemoView.IsEnableControls(); 
						
                    }
                    else // pc
                    {
                        if (CurrentService == null)
                            CurrentService = service;

                        // PrevService is kept by the base; removing it here drops the file service
                        // that the newly opened one replaced.
                        if (PrevService != null && PrevService != CurrentService)
                        {
                            _serviceProvider.RemoveService(PrevService);
                            PrevService = null;
                        }

                        ServiceEventArgs serviceEvTmp = e as ServiceEventArgs;
                        Password = serviceEvTmp.Password;
                        OnPropertyChanged("Password");
                    }
                    break;
                case ServiceState.LOADING:
                    try
                    {
                        bool isDevice; bool bPhBookLoading = false;
                        isDevice = service.DeviceConnection != null;
                        // Without a widget there are no resource strings for the popup, so loading
                        // shows no progress.
                        if (_widget == null)        // in case without html(main.ocx)
                            break;;
                        string message;
                        message = isDevice ? _widget.PimsRes.device_loading : _widget.PimsRes.pc_loading;

                        string number; number = isDevice ? service.PhoneNumber : "";
                        IsProgressbarDynamic = false;

                        // Only device services get a loading progress popup. Pressing Cancel in it
                        // asks the service to cancel the transfer.
                        if (service is MemoDeviceService)
                        {
                            IsProgressbarDynamic = true;
                            ProgressDlgResult result = ProgressPopup(PimsType, WorkType.DEVICE_TO_PC, isDevice ? SavingTargetType.DEVICE : SavingTargetType.PC, message, service.DisplayName, number, null, null, false);
                            if (result == ProgressDlgResult.Cancel)
                            {
                                service.RequestCancelData();
                            }
                        }
                    }
                    catch
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("[PimsWorkSpaveVM][OnStateChangedHandler]Loading Exception"));
                        state = ServiceState.FAILED;
                    }
                    break;

                case ServiceState.SAVING:
                    // The popup text depends on whether the service is a MemoDeviceService. The
                    // target type and phone number depend on whether it has a device connection.
                    bool isDevice_save = false;
                    string message_save= "";
                    isDevice_save = service.DeviceConnection != null;
                    if (_widget == null)        // in case without html(main.ocx)
                        break;

                    message_save = (service as MemoDeviceService) != null ? _widget.PimsRes.device_saving : _widget.PimsRes.pc_saving;

                    string number_save = isDevice_save ? service.PhoneNumber : "";
                    string displayName = service.DisplayName;
                    IsProgressbarDynamic = false;

                    // In easy-start mode, saving shows no progress popup.
                    if (_isEasyStartMode)
                        break;

                    if (service as MemoDeviceService != null)
                        IsProgressbarDynamic = true;
                    var result_save = ProgressPopup(PimsType, WorkType.PC_TO_DEVICE, isDevice_save ? SavingTargetType.DEVICE : SavingTargetType.PC, message_save, displayName, number_save, null, null, false);
                    // Cancelling a save also drops the queued action, so nothing is replayed when
                    // the service later settles.
                    if (result_save == ProgressDlgResult.Cancel)
                    {
                        _requestedAction = null;
                        service.RequestCancelData();
                    }
                    break;
                case ServiceState.LOADED:
                    // Only the current service's data is shown, with the forced flag set.
                    // RefreshContent still keeps the working list when edits are pending.
                    if (service == CurrentService)
                        RefreshContent(service.GetItems(), true);

                    if (!(service is MemoDeviceService))
                    {
                        if (CurrentService == null)
                            CurrentService = service;
                    }
                    // The view counts as locked whenever a password is present.
                    IsLocked = string.IsNullOrEmpty(Password) ? false : true;

                    // For a non-current service, the expression evaluates to the current
                    // IsChanged. Re-assigning it still runs the setter, which refreshes labels
                    // and, when false, the snapshot.
                    if (service != CurrentService)
                        IsChanged = service != CurrentService && IsChanged;

                    ProgressClose();
                    SetVisualMode();

                    // A queued action is replayed once the load settles. It is cleared before the
                    // event is raised, so a response handler can queue a new action without it
                    // being wiped.
                    if (_requestedAction != null)
                    {
                        LocalEventArgs args = new LocalEventArgs();
                        args.action = _requestedAction.type;
                        args.data = _requestedAction.data;
                        _requestedAction = null;

                        RaiseResponseEvent(args);
                    }
                    break;
                case ServiceState.SAVED:
                    #region
                    // An Outlook hand-off takes precedence over the normal post-save handling; the
                    // flag is cleared first so the hand-off runs once.
                    if (_mustCallOutlook == true)
                    {
                        _mustCallOutlook = false;
                        PopupOutLook(service);
                    }
                    else
                    {
                        // RefreshContent runs while IsChanged is still true, so it keeps the
                        // edited working list. Clearing IsChanged afterwards then makes that list
                        // the new baseline.
                        if (Items != null && service == CurrentService)
                        {
                            if (service == CurrentService)
                            {
                                RefreshContent(service.GetItems());
                            }
                            Items.SaveFromPcToDevice = false;
                            IsChanged = false;
                        }
                        ProgressClose();
                        SetVisualMode();

                        if (_requestedAction != null)
                        {
                            LocalEventArgs args = new LocalEventArgs();
                            args.action = _requestedAction.type;
                            args.data = _requestedAction.data;
                            // Unlike the LOADED replay, this response carries the service that
                            // finished saving.
                            args.service = service;
                            _requestedAction = null;

                            RaiseResponseEvent(args);
                        }
                    }
                    #endregion - to end
                    break;
                case ServiceState.CLOSING:
                    // internalArgs is null when the closing event carries no device-connection
                    // args. Only the CANCEL branch guards against that.
                    ServiceEventArgs eventArgs = e as ServiceEventArgs;
                    DeviceConnectionEventArgs internalArgs = eventArgs.internalEventArgs as DeviceConnectionEventArgs;
                    #region - to begin
                    Log(eventArgs.ClosingAction.ToString());
                    // Plain close and release-or-delete remove the service without asking
                    // anything.
                    if (eventArgs.ClosingAction == ClosingActionType.CLOSE)
                    {
                        _serviceProvider.RemoveService(service);

                    }
                    #region - P 2.7 -
                    else if (eventArgs.ClosingAction == ClosingActionType.RELEASE_OR_DELETE)
                    {
                        _serviceProvider.RemoveService(service);
                    }
                    #endregion - P 2.7 -
                    else if (eventArgs.ClosingAction == ClosingActionType.ASK_RELEASE_CONNECTION || eventArgs.ClosingAction == ClosingActionType.ASK_DELETE_CONNECTION)
                    {
                        // Any open sync windows are told the device went away before the save
                        // question is asked.
                        if (_syncPopup != null)
                            _syncPopup.DeviceDisconnected();
                        if (_syncAppPopup != null)
                            _syncAppPopup.DeviceDisconnected();

                        if (service == CurrentService && IsChanged)
                        {
                            // Asked only when the closing service is current and has edits. Yes
                            // opens a save dialog with a default name (SaveFile for the overview,
                            // save-as otherwise). The service is removed afterwards whichever
                            // answer was given.
                            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.PHB_ReleaseConnectionNSaveData, PimsType == ePIMSAppType.OVERVIEW ? Res.DMI_DISCONNECT_TEXT : _widget.PimsRes.widgetName, MessageBoxOption.YesNo);

                            if (result == MessageBoxResult.Yes)
                            {
                                eventArgs.closingResponse = ClosingResponseType.SAVE;

                                GetDefaultFileName(service);

                                if (PimsType == ePIMSAppType.OVERVIEW)
                                    SaveFile();
                                else
                                    SaveAsFile();
                            }
                            else
                            {
                                eventArgs.closingResponse = ClosingResponseType.DONT_SAVE;
                            }
                        }
                        else
                            eventArgs.closingResponse = ClosingResponseType.DONT_SAVE;

                        _serviceProvider.RemoveService(service);
                    }
                    else if (eventArgs.ClosingAction == ClosingActionType.ASK_SAVE_CONNECTION)
                    {
                        // Either sync window can veto the close. The early return also skips the
                        // dispatcher, dispose and State steps after the switch.
                        if (_syncPopup != null && !_syncPopup.CanClose())
                        {
                            eventArgs.closingResponse = ClosingResponseType.CANCEL;
                            return;
                        }
                        else if (_syncAppPopup != null && !_syncAppPopup.CanClose())
                        {
                            eventArgs.closingResponse = ClosingResponseType.CANCEL;
                            return;
                        }

                        // The connection dropped during a save. Yes abandons the save (DONT_SAVE);
                        // No answers CANCEL and keeps the connection.
                        if (eventArgs.PrevState == ServiceState.SAVING)
                        {
                            string message;
                            if (service as MemoDeviceService != null)
                                message = Res.PHB_AskCancelSavingToMobile;
                            else
                                message = String.Format(Res.SCH_PCSaveCancel, service.DisplayName);

                            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(_widget.Main, message, PimsType == ePIMSAppType.OVERVIEW ? Res.DMI_DISCONNECT_TEXT : _widget.PimsRes.widgetName, MessageBoxOption.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                eventArgs.closingResponse = ClosingResponseType.DONT_SAVE;
                            }
                            else
                            {
                                eventArgs.closingResponse = ClosingResponseType.CANCEL;
                            }
                        }
                        else if (service == CurrentService && IsChanged)
                        {
                            // Formats "Name(number)" for a device with a phone number, for example
                            // DisplayName "Phone" and number "123" give "Phone(123)"; otherwise
                            // just the display name.
                            string deviceName = (service as MemoDeviceService != null && CurrentService.PhoneNumber.Length > 0) ? String.Format("{0}({1})", CurrentService.DisplayName, CurrentService.PhoneNumber) : CurrentService.DisplayName;

                            string message;
                            if (service as MemoDeviceService != null)
                                message = String.Format("{0} {1}", service.DisplayName, Res.PHB_AskSaveOrNotDataToMobile);
                            else
                                message = String.Format("{0}  {1}", deviceName, Res.PHB_AskSaveOrNotDataToPc);

                            MessageBoxResult result = MessageBoxResult.None;

                            if (PimsType == ePIMSAppType.OVERVIEW)
                            {
                                result = WidgetEventAgent.MessageBoxPopup(_widget.Main, message, PimsType == ePIMSAppType.OVERVIEW ? Res.DMI_DISCONNECT_TEXT : _widget.PimsRes.widgetName, MessageBoxOption.YesNoCancel);
                            }
                            else // PHB
                            {
                                result = WidgetEventAgent.MessageBoxPopup(_widget.Main, message, PimsType == ePIMSAppType.OVERVIEW ? Res.DMI_DISCONNECT_TEXT : _widget.PimsRes.widgetName, MessageBoxOption.YesNoCancel);
                            }

                            // The three buttons map one-to-one onto SAVE, DONT_SAVE and CANCEL.
                            // Closing the popup without one of them leaves the response untouched.
                            if (result == MessageBoxResult.Yes) // save
                            {
                                eventArgs.closingResponse = ClosingResponseType.SAVE;
                            }
                            else if (result == MessageBoxResult.No) // closing without save
                            {
                                eventArgs.closingResponse = ClosingResponseType.DONT_SAVE;
                            }
                            else if (result == MessageBoxResult.Cancel)
                            {
                                eventArgs.closingResponse = ClosingResponseType.CANCEL;
                            }
                        }

                        if (eventArgs.closingResponse == ClosingResponseType.SAVE)
                        {
                            // SAVE applies the pending change through the base before the service
                            // is removed.
                            ApplyChange();
                            if (_serviceProvider != null)
                            {
                                _serviceProvider.RemoveService(service);
                            OnPropertyChanged("Services");
                            }
                            else // _serviceProvide is null after Save
                                return;
                        }
                        else if (eventArgs.closingResponse == ClosingResponseType.DONT_SAVE || eventArgs.closingResponse == ClosingResponseType.NONE)
                        {
                            _serviceProvider.RemoveService(service);

                            OnPropertyChanged("Services");
                        }
                        else if (eventArgs.closingResponse == ClosingResponseType.CANCEL)
                        {
                            // CANCEL keeps the service. The widget name is added to the
                            // connection's fromWidgets list when those args exist.
                            if (internalArgs != null)
                                internalArgs.fromWidgets.Add(_widget.PimsRes.widgetName);

                        }
                    }
                    else if (eventArgs.ClosingAction == ClosingActionType.ASK_TRANSFERING)
                    {
                        // Any answer other than Yes keeps the transfer running and adds the
                        // phonebook title to fromWidgets; Yes removes the service.
                        MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_DisconnectTransferring, Res.PHB_MainTitle, MessageBoxOption.YesNo);
                        if (result != MessageBoxResult.Yes)
                        {
                            internalArgs.fromWidgets.Add(Res.PHB_MainTitle);
                        }
                        else
                            _serviceProvider.RemoveService(service);
                    }

                    // After a removal that left nothing current, the first remaining service takes
                    // over, through the setter.
                    if (CurrentService == null && _serviceProvider.Services.Count > 0)
                        CurrentService = _serviceProvider.Services[0];

                    #endregion
                    break;

                case ServiceState.CLOSED:
                    #region - to begin
                    // The current service's edits are treated as finished on close, unless a
                    // PC-to-device save is still flagged on the list.
                    if (Items != null && service == CurrentService && !Items.SaveFromPcToDevice) IsChanged = false;

                    if ( null != _fileDialogPopup ) _fileDialogPopup.Close();
                    ProgressClose();
                    MemoView.IsEnableControls();

                    // When the closed service was current, it is cleared and the base is notified.
                    // The setter has no outgoing service to prompt about here unless edits remain.
                    if (CurrentService == service)
                    {
                        CurrentService = null;
                        OnCloseCurrentSerivce();
                    }
                    #region - P 2.7 -
                    IsVisibleNoItems();
                    #endregion - P 2.7 -
                    // The Services notification is wrapped so that an exception from a binding
                    // does not stop the handler before the tail.
                    try
                    {
                        OnPropertyChanged("Services");
                    }
                    catch { }
                    #endregion - to end
                    break;

                case ServiceState.FAILED:
                    #region -to begin
                    // Any failure closes the progress popup and drops the queued action, so it is
                    // not replayed later.
                    ProgressClose();
                    _requestedAction = null;
                    ServiceEventArgs args2 = e as ServiceEventArgs;
                    if (args2 != null && args2.err == SerivceErrorReason.NOT_MATCHED_SERIAL_NUMBER)
                    {
                        // A serial-number mismatch on an open connection triggers a reload. A
                        // message is shown first only when the service already reports CLOSED or
                        // FAILED.
                        if (service.DeviceConnection.OpenState == OpenState.OPENED)
                        {
                            if (service.State != ServiceState.CLOSED && service.State != ServiceState.FAILED)
                            {
                                service.RequestLoadData();
                            }
                            else
                            {
                                WidgetEventAgent.MessageBoxPopup(_widget.Main, String.Format(Res.MEM_MainWnd_SerializeFail + "\r\n" + Res.DMW_CABLE_REMOVE), Res.MEM_MainTitle, MessageBoxOption.Ok);

                                service.RequestLoadData();
                            }
                        }
                    }
                    else
                    {
                        // A change on the device detected by write time, file size or hash shows
                        // the same message and reloads, but only while the connection is open.
                        if (args2 != null && (args2.err == SerivceErrorReason.NOT_MATCHED_LASTWRITE_TIME
                                            || args2.err == SerivceErrorReason.NOT_MATCHED_FILE_SIZE))
                        {
                            if (service.DeviceConnection.OpenState == OpenState.OPENED)
                            {
                                WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_DeviceDataWasChanged_Reloading);

                                service.RequestLoadData();
                            }
                        }
                        else if (args2 != null && args2.err == SerivceErrorReason.NOT_MATCHED_HASH_VALUE)
                        {
                            if (service.DeviceConnection.OpenState == OpenState.OPENED)
                            {
                                WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_DeviceDataWasChanged_Reloading);
                                service.RequestLoadData();
                            }
                        }
                        else if (args2 != null && args2.err == SerivceErrorReason.DATA_FULL)
                        {
                            if (service.DeviceConnection.OpenState == OpenState.OPENED)
                            {
                                WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_MemoryFull);
                                service.RequestLoadData();
                            }
                        }
                        else if (args2 != null && args2.err == SerivceErrorReason.NO_RESPONSE)
                        {
                            WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_ERROR_Device_No_response);
                        }
                        else if (args2 != null && args2.err == SerivceErrorReason.LOAD_FAIL)
                        {
                            WidgetEventAgent.MessageBoxPopup(_widget.Main, _isEasyStartMode ? Res.MMW_MSG_LoadFileFail : Res.CMN_ERROR_Loading_failed);
                        }
                        else if (args2 != null && args2.err == SerivceErrorReason.FIRST_ERROR_RETRY)
                        {
                            service.RequestLoadData();
                        }
                        else
                        {
                            // Uses the last Win32 error code recorded for a platform call on this
                            // thread. The exception is never thrown, so its StackTrace is null and
                            // adds nothing to the log text.
                            Win32Exception w32e = new Win32Exception(Marshal.GetLastWin32Error());
                            string temp = String.Empty;

                            if (w32e != null)
                                temp = w32e.Message + "\r\n" + w32e.StackTrace;

                            if (_isEasyStartMode)
                                Log(Res.CMN_ERROR_Unknown + "\n" + temp);
                            else if (_widget != null)
                                Log(_widget.Main + Res.CMN_ERROR_Unknown + "\n" + temp);
                            else
                                Log("_widget.Main = null and " + Res.CMN_ERROR_Unknown + "\n" + temp);
                        }
                    }
                    #region - P 2.7 -
                    IsVisibleNoItems();
                    #endregion - P 2.7 -
                    #endregion - to end
                    break;
            }

            // The callback is queued on the application dispatcher at Normal priority. It is
            // checked again when it runs, because it may be cleared before the queued call
            // executes.
            if (_afterStateChanged != null)
            {
                System.Windows.Threading.Dispatcher current = System.Windows.Application.Current.Dispatcher;
                current.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action( () => { if (_afterStateChanged != null) this._afterStateChanged(); }));
            }

            if (service.IsStandAlone)
            {
                // Checks the service's own State rather than the state argument. A standalone
                // service is disposed once it reports LOADED or SAVED.
                if (service.State == ServiceState.LOADED || service.State == ServiceState.SAVED)
                {
                    Log(string.Format("Disposing standalone service:{0}", service.DisplayName));
                    service.Dispose();
                }
            }

            if (CurrentService == null || CurrentService == service)
            {
                // State is raised only for the current service, or when nothing is current, and
                // only for states the base marks as UI-relevant.
                if (IsStateNeededToUpdateUI(service.State))
                    OnPropertyChanged("State");
            }
        }

        #endregion
        #region - public, command, event hadler -

        /// <summary>
        /// Runs its work once. Provider initialization adds the devices; an exception from it is
        /// logged and not rethrown.
        /// </summary>
        public override void OnViewLoaded()
        {
            Log();

            if (_isLoaded)
                return;

            _isLoaded = true;

            if (_serviceProvider != null)
            {
                try
                {
                    _serviceProvider.Initialize();
                }
                catch (Exception e)
                {
                    OutputExceptionMessage("_serviceProvider.Initialize (adding devices) failed.", e);
                }
            }
        }
        public void IconChanged(IService service)
        {
        }

        private bool AfterServiceStateChanged()
        {
            return true;
        }
        /// <summary>
        /// Settles pending edits, then shows a single-selection dialog for .smm, .nmf and .dif
        /// files. A path already open in a service is refused with a message. Otherwise the list
        /// binding and labels are cleared, a local file service is created and made current, and
        /// its items become the working list and snapshot.
        /// </summary>
        public void OpenFileDialog()
        {
            this.NotValidDataChange = false;
            if (Items != null && IsChanged)
            {
                // CheckIsChanged returns false both for No and when it shows no prompt. Either
                // case aborts the open and keeps the edits.
                if (CheckIsChanged(Res.CMN_OpenFile))
                {
                    try
                    {
                        // The save runs only while SaveIsEnabled is true. An exception from the
                        // request is traced and aborts the open.
                        if (SaveIsEnabled)
                        {
                            CurrentService.RequestSaveData(Items);
                            IsChanged = false;
                        }
                    }
                    catch
                    {
                        Trace.WriteLine("[Memo] RequestSaveData Failed..");
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            if (!Directory.Exists(_widget.PimsEnv._widgetDataPath))
            {
                Directory.CreateDirectory(_widget.PimsEnv._widgetDataPath);
            }

            PIMSOpenFileWindow openFileWindow = new PIMSOpenFileWindow();

            openFileWindow.MultiSelect = false;
            openFileWindow.Filter = "Memo files (*.smm,*.nmf,*.dif)|*.smm;*.nmf;*.dif";
            IService newService = null;
            OpenFileWindow.InitialDirectory = _widget.PimsEnv._widgetDataPath;
            MessageBoxFrame popupFrame = new MessageBoxFrame(openFileWindow, Res.CMN_OpenFile);

            WidgetEventAgent.PopupSubFrame(MemoWidget.GetMainView(), popupFrame, true);

            if (popupFrame.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                // Compares FilePath with the selected name by exact string equality.
                foreach (var srvc in this.Services)
                {
                    if (srvc.FilePath == openFileWindow.FileName)
                    {
                        WidgetEventAgent.MessageBoxPopup(MemoWidget.GetMainView(), string.Format(Res.MMW_MSG_FileAlreadyOpen, srvc.FilePath), MessageBoxOption.Ok);

                        return;
                    }
                }
                // Unbinding and forcing a layout pass empties the list view before the new file's
                // content is bound.
                MemoView.lbxContent.ItemsSource = null;
                MemoView.lbxContent.UpdateLayout();
                SetWindowTitleZero();
                newService = _serviceProvider.CreateLocalFileService(_deviceProfileCategory, openFileWindow.FileName, null, false, null);
                // When the save above ran, IsChanged is already false, so the setter switches
                // without a second prompt.
                CurrentService = newService;

                // The working list and snapshot are taken straight from the new service instead of
                // waiting for its LOADED state.
                Items = CurrentService.GetItems() as MemoItems;
				_memoOriginalItems = Items.Clone() as MemoItems;
                MemoView.SourceItems = Items;
            }
        }
        /// <summary>
        /// Settles pending edits twice over, then creates a file named by MakeSavedFileName under
        /// _initialPath. The file holds an XML-serialized empty MemoItems written through
        /// StreamCrypto with the version header. Only after a successful write does it switch to a
        /// new local service on that path and bind its items.
        /// </summary>
        public void OpenNewFileDialog()
        {
            if (Items != null && IsChanged)
            {
                // As in OpenFileDialog, a No answer or a suppressed prompt aborts the new-file
                // command.
                if (CheckIsChanged(Res.MEM_TT_NewFile1))
                {
                    try
                    {
                        if (SaveIsEnabled)
                        {
                            CurrentService.RequestSaveData(Items);
                            IsChanged = false;
                        }
                    }
                    catch
                    {
                        Trace.WriteLine("[Memo] RequestSaveData Failed..");
                        return;
                    }
                }
                else
                {
                    return;
                }
            }


            IService newService = null;
            // Edits are still pending here only when the first block did not save, for example
            // with SaveIsEnabled false or Items null.
            if (CurrentService != null && IsChanged)
            {
                MessageBoxResult result = IsSaveChangedData();

                // Yes saves the view's list, No rolls back to the snapshot, and None aborts. Any
                // other result continues with edits still flagged.
                if (result == MessageBoxResult.Yes)
                {
                    CurrentService.RequestSaveData(MemoView.SourceItems);
                    IsChanged = false;

                }
                else if (result == MessageBoxResult.No)
                {
                    RollBackChangedItems();

                    IsChanged = false;
                }
                else if (result == MessageBoxResult.None)
                {
                    return;
                }
            }

            string newName = MakeSavedFileName();

            string newPath = _initialPath + "\\" + newName;

            MemoView.lbxContent.ItemsSource = null;
            MemoView.lbxContent.UpdateLayout();
            SetWindowTitleZero();
            newService = _serviceProvider.CreateLocalFileService(_deviceProfileCategory, newPath, null, false, null);

            // The empty list carries the new path as its Name and the limits below, so they are
            // stored in the file itself.
            MemoItems items = new MemoItems();
            items.Name = newPath;
            items.CopePage = 1200;

            items.MemoMaxBytes = 510; // except for UNICODE MAX
            items.MemoMaxCount = -1;  // -1 is max count

            if (!Directory.Exists(_initialPath))
            {
                Directory.CreateDirectory(_initialPath);
            }

            // Serialized into memory first so that StreamCrypto can write the header and body
            // together.
            MemoryStream memStream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(MemoItems));
            serializer.Serialize(memStream, items);

            StreamCrypto snChr = new StreamCrypto(newPath);
            HeaderData hData = new HeaderData(_currentDBVersion, null);

            // On a failed write, both streams are closed and the method returns before any switch.
            // CurrentService stays as it was.
            if (!snChr.SaveToFileStream(hData, memStream))
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.CMN_AlertFileSaveState);
                snChr.Close();
                memStream.Close();

                return;
            }

            snChr.Close();
            memStream.Close();

            // The switch happens only after the file exists on disk, so the new service opens a
            // valid file.
            CurrentService = newService;

            Items = CurrentService.GetItems() as MemoItems;
            _memoOriginalItems = Items.Clone() as MemoItems;
            MemoView.SourceItems = Items;

            IsVisibleNoItems();
        }

        /// <summary>
        /// Sends the working list to the current service; SaveFileCommand calls it, as does the
        /// setter for .smm files.
        /// </summary>
        public void SaveMemoFile()
        {
            CurrentService.RequestSaveData(Items);
        }
        /// <summary>
        /// Same as above, but for a given service.
        /// </summary>
        public void SaveMemoFile(IService service)
        {
            service.RequestSaveData(Items);
        }
        /// <summary>
        /// Sends any object to the given service, not only the working list.
        /// </summary>
        public void SaveMemoFile(IService service, object items)
        {
            service.RequestSaveData(items);
        }
        /// <summary>
        /// Offers a .smm save dialog pre-filled with a default name. If the chosen path is already
        /// open in a service, it saves through that service. Otherwise it creates a new local
        /// service and saves there. It returns false on cancel or on a read-only or out-of-memory
        /// result, and true otherwise.
        /// </summary>
        public bool SaveAsFile()
        {
            #region - to begin
			
            string newName = MakeSavedFileName();

            if (!Directory.Exists(_initialPath))
            {
                Directory.CreateDirectory(_initialPath);
            }

            SaveFileWindow saveFileWindow = new SaveFileWindow();
            OpenFileWindow.InitialDirectory = _initialPath;
            saveFileWindow.InitialFileName = newName;
            saveFileWindow.Filter = "Memo files (*.smm)|*.smm";

            // The default name is written onto the object returned by MemoView.SourceItems before
            // the dialog opens, so it is set even if the dialog is cancelled.
            MemoItems memoInfo = MemoView.SourceItems;
            memoInfo.Name = newName;
            
            MessageBoxFrame popupFrame = new MessageBoxFrame(saveFileWindow, Res.CMN_Save);
            WidgetEventAgent.PopupSubFrame(MemoWidget.GetMainView(), popupFrame, true);

            if (popupFrame.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                string fileName = saveFileWindow.FileName;
                FileInfo fileInfo = new FileInfo(fileName);
                if (fileInfo.Exists)
                {   
                    // A read-only target asks whether to clear the flag. A failure to clear it is
                    // only traced. Declining keeps the flag, and the save still goes ahead.
                    if (fileInfo.IsReadOnly)
                    {
                        MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(MemoWidget.GetMainView(), Res.CMN_CheckReadOnlyFile, Res.MEM_MainTitle, MessageBoxOption.YesNo);
                        if (result == MessageBoxResult.Yes)
                        {
                            try
                            {
                                fileInfo.IsReadOnly = false;
                            }
                            catch
                            {
                                Trace.WriteLine("[Memo] Serialize Fail..Exception (fileinfo.IsReadOnly = false;)..");
                            }
                        }
                    }
                    // Reusing an open service keeps two services from writing the same file. Its
                    // save result is not inspected, and the method reports success.
                    if(_serviceProvider != null && _serviceProvider.Services != null)
                    foreach (var srvc in _serviceProvider.Services)
                    {
                        if (srvc.FilePath == fileName)
                        {
                            srvc.RequestSaveData(MemoView.SourceItems);
                            if(!UnchangeService)
                                CurrentService = srvc;
                            return true;
                        }
                    }
                }

                IService newService = _serviceProvider.CreateLocalFileService(_deviceProfileCategory, fileName, null, false, null);
                SaveFailReason result3 = newService.RequestSaveData(MemoView.SourceItems);

                // Both failure results show a message, return false and leave CurrentService
                // unchanged.
                if (result3 == SaveFailReason.READ_ONLY)
                {
                    WidgetEventAgent.MessageBoxPopup(MemoWidget.GetMainView(), Res.CDB_ERR_UNAUTHORITY);//Read Only
                    return false;
                }
                else if (result3 == SaveFailReason.NOT_ENOUGH_MEMORY)
                {
                    WidgetEventAgent.MessageBoxPopup(MemoWidget.GetMainView(), Res.CMN_AlertFileSaveState);
                    return false;
                }
                else
                {
                    
                    // For example, with "A.smm" current and "B.smm" chosen, the paths differ, so
                    // the next CurrentService assignment reloads from "B.smm" in the setter.
                    if (CurrentService.FilePath != newService.FilePath)
                    {
                        _isSaveAsFile = true;
                    }
                
                    // During a non-.smm diversion, the setter that called this method is already
                    // switching services, so no switch is made here.
                    if (!isNotSmmFile && !UnchangeService)
                        CurrentService = newService;
                    return true;
                }
            }
            else
            {
                return false;
            }

            #endregion - to end
        }
        private void AddMemoItem()
        {
        }
        private void DeleteMemo()
        {
        }
        public void DeleteService()
        {
        }
        /// <summary>
        /// Returns true only when the prompt is shown and answered Yes. The prompt appears when no
        /// save-as is pending, or when the current device service has edits and is not closing.
        /// Otherwise it returns false without prompting. CurrentService is read only when a save-as
        /// is pending.
        /// </summary>
        private bool CheckIsChanged(string str)
        {
            if (!_isSaveAsFile || (CurrentService.IsDevice && IsChanged && CurrentService.State != ServiceState.CLOSING))
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(MemoWidget.GetMainView(), Res.MEM_MainWnd_Save_EditedItem, str, MessageBoxOption.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the current service only while at least one service is listed; with an empty
        /// list it returns null even if CurrentService is set.
        /// </summary>
        public IService GetSelectedItemFromComboList()
        {
            if (Services.Count > 0)
            {
                return CurrentService;
            }
            else
            {
                return null;
            }
        }
        #region License message box handling
        /// <summary>
        /// Shows a typed popup, then calls SetFocusToAvailableCtrl, and returns the popup's result
        /// unchanged.
        /// </summary>
        private MessageBoxResult WrapperMessageBox(object owner, MessageType type, string message, string title, MessageBoxOption option)
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(owner, type, message, title, option);
            SetFocusToAvailableCtrl();
            return result;
        }
        void SetFocusToAvailableCtrl()
        {

        }
        #endregion
        /// <summary>
        /// Forwards with the forced flag off.
        /// </summary>
        public override bool RefreshContent(object data)
        {
            return RefreshContent(data, false);
        }
        /// <summary>
        /// Enables the service list once any service exists. It replaces the working list and
        /// snapshot only when no edits are pending, so incoming data is ignored while the user has
        /// unsaved changes. It then re-binds the view, recomputes banners and counts, and returns
        /// true in every case.
        /// </summary>
        public override bool RefreshContent(object data, bool forceToCreateContentViewModel)
        {
            try
            {
                if (Services.Count > 0)
                {
                    CbbList_IsEnabled = true;
                }

                if (!IsChanged)
                {
                    // Data that is not a MemoItems makes Items null; the Clone call then throws
                    // and lands in the catch below.
                    Items = data as MemoItems;
                    MemoView.SourceItems = Items;
                    _memoOriginalItems = Items.Clone() as MemoItems;
                }
                IsVisibleNoItems();

                // initialize listview Itemsource
                MemoView.SetListItemsSource(MemoView.SourceItems);

                SetWindowTitle(null);

                MemoView.IsEnableControls();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return true;
        }

        /// <summary>
        /// Reuses the current local file's name unless IsCreateNewFile is set or the current
        /// service is a device. Otherwise it tries the resource title plus ".smm", then the title
        /// plus a three-digit counter, until no such file exists in _initialPath. For example, if
        /// "&lt;title&gt;.smm" and "&lt;title&gt;001.smm" exist, it returns "&lt;title&gt;002.smm".
        /// </summary>
        private string MakeSavedFileName()
        {
            string newName = "";
            if (CurrentService != null && !CurrentService.IsDevice && !IsCreateNewFile && CurrentService.FileName != null)
            {
                return CurrentService.FileName;
            }
            else
            {
                newName = string.Format("{0}****.smm", Res.WIDGETDOCK_ITEMTITLE_MEM);

                //파일명 중복검사
                int defaultNameCount = 0;
                bool defaultNameDuplicated = true;
                string tempString = newName;
                while (defaultNameDuplicated)
                {
                    tempString = newName;
                    if (defaultNameCount == 0)
                    {
                        tempString = newName.Replace("****", "");
                    }
                    else
                    {
                        // The format pads to three digits: 1 becomes "001", while 1000 gives
                        // "1000".
                        tempString = newName.Replace("****", string.Format("{0:d3}", defaultNameCount));
                    }

                    if (!Directory.Exists(_initialPath))
                    {
                        Directory.CreateDirectory(_initialPath);
                    }
                    defaultNameDuplicated = File.Exists(_initialPath + "\\" + tempString);
                    defaultNameCount++;
                }
                return tempString;
            }
        }

        /// <summary>
        /// Counts the working list by type: TEXT, READ and VMO as text; RECORD and RECORD_RECORD as
        /// voice; CALL and CALL_CALL as calls. Other types appear in no count, including the total.
        /// For example, 2 TEXT, 1 VMO and 1 RECORD give ": 3 ", ": 1 ", ": 0 " and a total of 4.
        /// With no current service, all counts are zero.
        /// </summary>
        public void SetWindowTitle(string title)
        {
            int countOfText = 0;
            int countOfVoice = 0;
            int countOfCalling = 0;

            if(null != CurrentService)
            {
                // Items is loaded lazily from the current service when nothing has been bound yet.
                if( null == Items ) Items = CurrentService.GetItems() as MemoItems;
                if(null != Items)
                {
                    foreach (MemoItem memoItem in Items.Items)
                    {
                        if (memoItem.MemoType == MemoEnumType.TEXT || memoItem.MemoType == MemoEnumType.READ 
                            || memoItem.MemoType == MemoEnumType.VMO )
                        {
                            countOfText++;
                        }
                        else if (memoItem.MemoType == MemoEnumType.RECORD || memoItem.MemoType == MemoEnumType.RECORD_RECORD)
                        {
                            countOfVoice++;
                        }
                        else if (memoItem.MemoType == MemoEnumType.CALL || memoItem.MemoType == MemoEnumType.CALL_CALL)
                        {
                            countOfCalling++;
                        }
                    }
                }
            }
            TextCount = string.Format(": {0} ", countOfText);
            VoiceCount = string.Format(": {0} ", countOfVoice);
            CallingCount = string.Format(": {0} ", countOfCalling);
            TotalCount = string.Format(Res.MEM_MainWnd_TotalCount, countOfText + countOfVoice + countOfCalling);
        }
        /// <summary>
        /// Shows zero counts in the same formats; used while the list is unbound during a file
        /// switch.
        /// </summary>
        public void SetWindowTitleZero()
        {
            TextCount = ": 0 ";
            VoiceCount = ": 0 ";
            CallingCount = ": 0 ";
            TotalCount = string.Format(Res.MEM_MainWnd_TotalCount, "0");
        }
        /// <summary>
        /// Returns the last backslash-separated segment up to its first dot. For example,
        /// "C:\\x\\memo.old.smm" gives "memo", and a path without a backslash uses the whole
        /// string.
        /// </summary>
        string GetNameFormFilePath(string filePath)
        {
            string[] temptemp = filePath.Split('\\');
            string panga = temptemp[temptemp.Length - 1];
            string[] soso = panga.Split('.');
            return soso[0];
        }
        /// <summary>
        /// Adds the service to the list. A device becomes current only when edits are pending or
        /// nothing is current; a local file service becomes current every time. Either switch goes
        /// through the setter's pending-edit prompt.
        /// </summary>
        public void AddServiceComboList(IService service)
        {
            Services.Add(service);
            
            if (service as MemoDeviceService != null)
            {
                if (IsChanged || null == CurrentService)
                {
                    CurrentService = service;
                }
            }
            else
            {
                CurrentService = service;
            }

            SaveIsEnabled = true;
        }
        /// <summary>
        /// Collapses both banners, then shows at most one. The no-item banner shows when services
        /// exist, one is current and its list is empty; the no-file banner shows when no service is
        /// listed. Services present with none current shows neither.
        /// </summary>
        public void IsVisibleNoItems()
        {
            NoItemVisibility = NoFileVisibility = Visibility.Collapsed;

            if (Services.Count > 0 && CurrentService != null && Items != null && Items.Items.Count == 0)
            {
                NoItemVisibility = Visibility.Visible;
            }
            else if (Services.Count == 0)
            {
                    NoFileVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Prompts only when edits are pending. Without edits it returns No without showing
        /// anything, which OpenNewFileDialog would treat as a rollback.
        /// </summary>
        public MessageBoxResult IsSaveChangedData()// for device change
        {
            if (IsChanged)
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(_parent, MessageType.WarningMsg, string.Format(Res.SCH_DevInfo_GotoOtherDevice, CurrentService.DisplayName), "", MessageBoxOption.YesNo);
                return result;
            }
            else
            {
                return System.Windows.MessageBoxResult.No;
            }
        }
        /// <summary>
        /// Returns true only for Yes; any other result, including closing the popup, gives false.
        /// </summary>
        public bool IsImportData()
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(_parent, MessageType.WarningMsg, string.Format(Res.MEM_DevInfo_ImportData, CurrentService.DisplayName), "", MessageBoxOption.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                return true;
            }
            else if (result == MessageBoxResult.No)
            {
                return false;
            }
            return false;
        }
        /// <summary>
        /// Empties the working list in place and re-adds the snapshot's items, so the list object
        /// bound to the view stays the same. The snapshot itself is kept, so calling this twice
        /// gives the same content.
        /// </summary>
        public void RollBackChangedItems()
        {
            if (_memoItems != null)
                _memoItems.Items.Clear();

            if (_memoOriginalItems != null)
            {
                foreach (var item in _memoOriginalItems.Items)
                {
                    _memoItems.Items.Add(item);
                }
            }
        }
        #endregion - override method -
    }
}
