/*
 * Drives a device or file workspace's view from the state of the data services it holds. A
 * ServiceProvider, created lazily, owns the list of services and reports every state change to
 * OnStateChangedHandler. That handler shows or closes the single progress popup, refreshes
 * content, asks about saving on disconnect and replays a pending _requestedAction as a response
 * event. The CurrentService setter picks the service the view shows, initializes it when IDLE and
 * raises notifications that the class's own OnPropertyChanged turns into loads and refreshes.
 * Subclasses must override RefreshContent, ApplyChange, SaveFile and SaveExternalDataAsFileDialog,
 * because the base versions throw and the state handling calls them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;

using System.IO;
using System.Runtime.InteropServices;

using CalleVex.UI.Dialogs;
using CalleVex.Common.Data;
using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.DeviceDataServiceImpl;

using CalleVex.UI.Events;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Abstract base for each widget workspace view model. The state machine of its services is
    /// handled here, and the content-specific work goes through virtual hooks.
    /// </summary>
    public abstract class PimsWorkspaceViewModel : ViewModelBase
    {
        /// <summary>
        /// CurrentView maps service states only to GuideView, ContentView or PasswordView. None and
        /// ListView are never produced by this class.
        /// </summary>
        public enum PimsViewType
        { None, GuideView, ContentView, PasswordView, ListView }

        /// <summary>
        /// Members without explicit values number on from the previous one: None=0, Load=1, Save=2,
        /// Close=3, ChangeService=4, SaveData=5, SAVE_DONE=6, TransferDone=7, SEND=8,
        /// CloseWorkspaceResponse=9, SaveFile=10.
        /// </summary>
        public enum ActionType
        { None, Load, Save, Close, ChangeService, SaveData, SAVE_DONE, TransferDone, SEND,
            // Names that the message viewer uses.
            CloseWorkspaceResponse,
            SaveFile,
            /// <summary>
            /// Alias with the same value (4) as ChangeService, so comparisons treat both names as
            /// one action, and a switch cannot list both as separate cases.
            /// </summary>
            CHANGE_SERVICE = ChangeService,
            // Names that the calendar (089) uses.
            LoadFileToDevice = SaveFile + 1,
            /// <summary>
            /// Follows LoadFileToDevice (SaveFile + 1 = 11), so it takes the value 12.
            /// </summary>
            SetAccountService }

        public enum ModeType
        { None, Normal, EasyStart, UnitTest }

        /// <summary>
        /// Invoked without arguments through the dispatcher after each state change is handled. The
        /// returned bool is not read by OnStateChangedHandler.
        /// </summary>
        public delegate bool ServiceLoadedHandler();

        /// <summary>
        /// A pending request. When a service later reaches Backuped or Opened, its type and data
        /// are copied into a LocalEventArgs and raised as a response, and the field holding it is
        /// cleared.
        /// </summary>
        public class Action
        {
            public ActionType type;
            public object data;
        }

        /// <summary>
        /// Payload of both RequestAction and ReponseAction. The raise methods cast their EventArgs
        /// to this type, so callers must pass one of these or a subclass.
        /// </summary>
        public class LocalEventArgs : EventArgs
        {
            public ActionType action;
            public IService service;
            public object srcData;
            public object data;
            public ClosingResponseType closingResponse;
            public ServiceResponseType serviceResponse;
        }

        /// <summary>
        /// Request payload that also carries a password.
        /// </summary>
        public class LocalSaveEventArgs : LocalEventArgs
        {
            public string password;
        }

        /// <summary>
        /// Selects the MyDiary-specific branches in the setter and the state handler, and picks the
        /// title used by NotSupportDeivce.
        /// </summary>
        public ePIMSAppType PimsType = ePIMSAppType.Phonebook;
        protected bool _isLocked = false;
        /// <summary>
        /// Host widget. It supplies the main window for popups, the resource strings and PimsEnv,
        /// and it is set to null on dispose, after which Log falls back to a placeholder name.
        /// </summary>
        protected IPimsWidget _widget;
        /// <summary>
        /// The one progress dialog allowed at a time. It is non-null while ProgressPopupInternal
        /// shows it, and ProgressClose() clears it so the popup call returns CheckLater.
        /// </summary>
        private PIMSProgressPopup _TransferDlg;
        private bool _disposed;
        /// <summary>
        /// Held false only while the cancel-saving question is on screen during an UnknownClosing.
        /// </summary>
        private bool _canClose = true;
        /// <summary>
        /// Last view returned by CurrentView. States the getter does not map keep showing this
        /// view.
        /// </summary>
        private PimsViewType preView = PimsViewType.GuideView;
        /// <summary>
        /// When the getter finds no current service, it resets this to true and notifies
        /// IsValidAccount.
        /// </summary>
        private bool _isValidAccount = true;
        protected MessageBoxFrame _fileDialogPopup = null;

        /// <summary>
        /// Both sync popups are told about device disconnects and can veto an UnknownClosing
        /// through CanClose.
        /// </summary>
        protected OutlookSyncPopup _syncPopup;
        protected OutlookApptSyncPopup _syncAppPopup;

        private RelayCommand _viewLoadedCommand = null;
        private RelayCommand _selectionChangedCommand = null;
        private RelayCommand _PasswordPopupCommand = null;

        // Device Service related members
        protected ServiceProvider _serviceProvider = null;
        /// <summary>
        /// Backing field of CurrentService. Internal code writes it directly inside the setter so
        /// the setter's checks do not recurse.
        /// </summary>
        protected IService _currentService = null;
        /// <summary>
        /// True for a device tab, false for a local file tab. It is passed to the ServiceProvider
        /// and read back through IsDevice to choose between the two behaviours throughout the
        /// class.
        /// </summary>
        protected bool _isDeviceTab = false;
        /// <summary>
        /// Data category handed to the provider and to every local file service it creates.
        /// </summary>
        protected PROFILECATEGORY_DEVICE _deviceProfileCategory;
        /// <summary>
        /// Only cleared on dispose here; no other use of it appears in this class.
        /// </summary>
        public PimsWorkspaceViewModel _theOther = null;

        // Shared properties
        public Action _requestedAction = null;
        /// <summary>
        /// Set by InitializeManualy. It suppresses the progress popups, mirrors each state into
        /// EzSaveState and records failure reasons in EzStateFailReason.
        /// </summary>
        protected bool _isEasyStartMode = false;
        /// <summary>
        /// Makes OnViewLoaded run only once, and stops OnSelectionChanged from loading the recent
        /// file after the view has loaded.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// When true, OnNotifyHandler pushes action counts into the progress dialog, and the dialog
        /// is created with a dynamic bar.
        /// </summary>
        public bool IsProgressbarDynamic = false;

        protected bool _isPhone = false;
        protected bool _isSupportDiary = false;
        protected bool _isDeviceSupportThisApplication = false;

        /// <summary>
        /// When true, switching services does not raise a ChangeService request even while
        /// IsDataChanged is set, so unsaved edits are left behind.
        /// </summary>
        public bool NotValidDataChange = false;

        /// <summary>
        /// Posted to the dispatcher at the end of each handled state change, unless the handler
        /// returned early.
        /// </summary>
        public ServiceLoadedHandler _afterStateChanged;

        /// <summary>
        /// The current service decides. Without one, a device tab reports false and a file tab
        /// reports true.
        /// </summary>
        public bool IsCanPrivacyUnlock
        {
            get
            {
                if (CurrentService != null)
                {
                    return CurrentService.IsCanPrivacyUnlock;
                }
                else if (IsDevice == true)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Creating the provider here registers OnStateChangedHandler and OnNotifyHandler, so the
        /// first binding or call that reads Services decides when device state starts flowing back
        /// into this view model.
        /// </summary>
        public ObservableCollection<IService> Services
        {
            get
            {
                if (_serviceProvider == null)
                {
                    _serviceProvider = new ServiceProvider(_deviceProfileCategory, OnStateChangedHandler, _isDeviceTab);
                    _serviceProvider.OnNotifyHandler = OnNotifyHandler;
                }
                return _serviceProvider.Services;
            }
        }

        /// <summary>
        /// The service that was current before the last switch. On a file tab it is removed from
        /// the provider once the new service reaches LockRelease or Backuped.
        /// </summary>
        protected IService PrevService { get; set; }

        /// <summary>
        /// The content view model that this workspace's view shows; null until content is loaded.
        /// </summary>
        public virtual ViewModelBase RefViewModel
        {
            get { return null; }
        }

        /// <summary>
        /// The getter also resets IsValidAccount to true when there is no service, so reading it
        /// can raise a property notification.
        /// </summary>
        public virtual IService CurrentService
        {
            get
            {
                if (_currentService == null && _isValidAccount == false)
                {
                    _isValidAccount = true;
                    OnPropertyChanged("IsValidAccount");
                }
                return _currentService;
            }
            // Two near-identical paths follow. A switch between two different non-null services
            // with unsaved data only raises a ChangeService request. Every other assignment
            // updates the current service, initializes it when IDLE and raises CurrentService and
            // State notifications.
            set
            {
                Log("- before");
                // Clearing is refused while the current service is in any state other than
                // WaitingClose or NotSupportedDevice. For example, an Opened service stays current
                // when null is assigned.
                if (value == null && (_currentService != null && (_currentService.State != ServiceState.WaitingClose && _currentService.State != ServiceState.NotSupportedDevice)))
                {
                    return;
                }

                // Ask save current if there is service which not saved
                if (_currentService != null && value != null && _currentService != value)
                {
                    // The current service is kept and the target is sent in a ChangeService
                    // request, so listeners can ask about saving before they assign the service
                    // again.
                    if (IsDataChanged == true && NotValidDataChange == false)
                    {
                        LocalEventArgs e = new LocalEventArgs();
                        e.action = ActionType.ChangeService;
                        e.service = value;
                        RaiseRequestActionEvent(e);
                    }
                    else
                    {
                        // Remember the outgoing service so LockRelease or Backuped can remove it
                        // from the provider later.
                        PrevService = _currentService;
                        // IsPhone follows the new service's connection type. IsSupportDiary is
                        // only ever set to true here and is never reset by this setter.
                        if (PimsType == ePIMSAppType.MyDiary)
                        {
                            if (value == null)
                            {
                                IsPhone = false;
                            }
                            else
                            {
                                IService service = value as IService;
                                if (service.DeviceConnection != null)
                                {
                                    IsPhone = (service.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE) ? true : false;
                                    if (service.DeviceConnection.Parent.CheckSupportAppEx(PROFILECATEGORY_DEVICE.Memo, true) == true)
                                    {
                                        IsSupportDiary = true;
                                    }
                                }
                            }

                            // 자동으로 백업앤리스토어 되어 있는게 있으면 그것을 보여준다.
                            if (value == null && Services.Count > 0)
                            {
                                // Example: value is null, and Services holds A (current) and B (a
                                // phone in Backuped). B is chosen, because it is not current and
                                // its state is past IDLE and Initialized. If no such service
                                // exists, the current service becomes null.
                                IService FindService = null;
                                foreach (IService service in Services)
                                {
                                    if (service != _currentService
                                        && service.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE
                                        && service.State != CalleVex.Common.Interfaces.DeviceDataService.ServiceState.IDLE
                                        && service.State != CalleVex.Common.Interfaces.DeviceDataService.ServiceState.Initialized)
                                    {
                                        FindService = service;
                                        break;
                                    }
                                }

                                if (FindService == null)
                                {
                                    _currentService = value;
                                }
                                else
                                {
                                    _currentService = FindService;
                                }
                            }
                            else
                            {
                                _currentService = value;
                            }
                        }
                        else
                        {
                            // added work for checking phone although diary 
                            _currentService = value;
                            if (_currentService != null && _currentService.DeviceConnection != null)
                            {
                                IsPhone = (_currentService.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE) ? true : false;
                            }
                        }



                        Log("-afer");
                        try
                        {
                            // Initialize an IDLE service before notifying, so the CurrentService
                            // handler sees a service that has already started.
                            if (_currentService != null && _currentService.State == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.IDLE)
                            {
                                _currentService.Initialize();
                            }

                            // The class subscribes to its own PropertyChanged, so this
                            // notification starts the Screening load timer or refreshes content
                            // for a Backuped or Opened service.
                            OnPropertyChanged("CurrentService");
                            SetVisualMode();
                        }
                        catch (Exception e)
                        {
                            OutputExceptionMessage("OnPropertyChanged(\"CurrentService\") failed.", e);
                        }

                        try
                        {
                            // Transitional states such as Loading or Saving do not push a State
                            // notification, so the view keeps its current page.
                            if (CurrentService == null || IsStateNeededToUpdateUI(CurrentService.State))
                            {
                                OnPropertyChanged("State");
                            }
                        }
                        catch (Exception e)
                        {
                            OutputExceptionMessage("OnPropertyChanged(\"State\") failed.", e);
                        }

                        // A file service opened with a password is shown as locked, and its
                        // password is copied into Password.
                        if (value != null && !string.IsNullOrEmpty(value.InputPassword) && IsDevice == false)
                        {
                            Password = value.InputPassword;
                            IsLocked = true;
                        }
                    }

                }
                else
                {
                    // Reached when there is no current service, when null is assigned to a
                    // closable service, or when the same service is assigned again.
                    PrevService = _currentService;
                    if (PimsType == ePIMSAppType.MyDiary)
                    {
                        if (value == null)
                        {
                            IsPhone = false;
                        }
                        else
                        {
                            IService service = value as IService;
                            if (service.DeviceConnection != null)
                            {
                                IsPhone = (service.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE) ? true : false;
                                if (service.DeviceConnection.Parent.CheckSupportAppEx(PROFILECATEGORY_DEVICE.Memo, true) == true)
                                {
                                    IsSupportDiary = true;
                                }
                            }
                        }

                        // 자동으로 백업앤리스토어 되어 있는게 있으면 그것을 보여준다.
                        if (value == null && Services.Count > 0)
                        {
                            // Same search as the other branch. It looks for another phone service
                            // that has already moved past IDLE and Initialized, and it is used
                            // only when null is assigned in the diary.
                            IService FindService = null;
                            foreach (IService service in Services)
                            {
                                if (service != _currentService
                                    && service.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE
                                    && service.State != CalleVex.Common.Interfaces.DeviceDataService.ServiceState.IDLE
                                    && service.State != CalleVex.Common.Interfaces.DeviceDataService.ServiceState.Initialized)
                                {
                                    FindService = service;
                                    break;
                                }
                            }

                            if (FindService == null)
                            {
                                _currentService = value;
                            }
                            else
                            {
                                _currentService = FindService;
                            }
                        }
                        else
                        {
                            _currentService = value;
                        }
                    }
                    else
                    {
                        // Non-diary workspaces take the value as it is and update only IsPhone.
                        _currentService = value;
                        if (_currentService != null && _currentService.DeviceConnection != null)
                        {
                            IsPhone = (_currentService.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE) ? true : false;
                        }
                    }

                    Log("-afer");
                    try
                    {
                        // IDLE services are initialized before the CurrentService notification,
                        // exactly as in the other branch.
                        if (_currentService != null && _currentService.State == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.IDLE)
                        {
                            _currentService.Initialize();
                        }

                        OnPropertyChanged("CurrentService");
                        SetVisualMode();
                    }
                    catch (Exception e)
                    {
                        OutputExceptionMessage("OnPropertyChanged(\"CurrentService\") failed.", e);
                    }

                    try
                    {
                        if (CurrentService == null || IsStateNeededToUpdateUI(CurrentService.State))
                        {
                            OnPropertyChanged("State");
                        }
                    }
                    catch (Exception e)
                    {
                        OutputExceptionMessage("OnPropertyChanged(\"State\") failed.", e);
                    }


                    // The lock applies only on file tabs, and only when the assigned service
                    // carries a password.
                    if (value != null && !string.IsNullOrEmpty(value.InputPassword) && IsDevice == false)
                    {
                        Password = value.InputPassword;
                        IsLocked = true;
                    }
                }
            }
        }

        /// <summary>
        /// IDLE when no service is current, so CurrentView shows the guide page.
        /// </summary>
        public ServiceState State
        {
            get
            {
                if (_currentService != null)
                {
                    return _currentService.State;
                }
                else
                {
                    return ServiceState.IDLE;
                }
            }
        }

        private ServiceState _ezSaveState = ServiceState.IDLE;
        public ServiceState EzSaveState
        {
            get { return _ezSaveState; }
            set { _ezSaveState = value; OnPropertyChanged("EzSaveState"); }
        }

        public SerivceErrorReason EzStateFailReason { get; set; }

        /// <summary>
        /// Reading this updates preView. Example: Opened gives ContentView; a later Saving falls
        /// into the last branch and still returns ContentView.
        /// </summary>
        public PimsViewType CurrentView
        {
            get
            {
                PimsViewType viewType = PimsViewType.GuideView;
                if (State == ServiceState.IDLE ||
                    State == ServiceState.Screening ||
                    State == ServiceState.Initialized)
                {
                    viewType = PimsViewType.GuideView;
                }
                else if (
                        State == ServiceState.Opened ||
                        State == ServiceState.Backuped)
                {
                    viewType = PimsViewType.ContentView;
                }
                else if (State == ServiceState.LockRelease)
                {
                    viewType = PimsViewType.PasswordView;
                }
                else
                {
                    // Unmapped states (Loading, Saving, WaitingClose, errors and so on) keep
                    // whatever view was shown last.
                    viewType = preView;
                }

                preView = viewType;
                return viewType;
            }
        }

        protected bool _isDataChanged = false;
        /// <summary>
        /// The setter logs and notifies even when the value does not change. Backuped, Opened and
        /// the closing paths clear it.
        /// </summary>
        public virtual bool IsDataChanged
        {
            get
            {
                return _isDataChanged;
            }
            set
            {
                _isDataChanged = value;
                Log(string.Format("IsDataChanged({0})", IsDataChanged.ToString()));
                OnPropertyChanged("IsDataChanged");
            }
        }

        public string Password { get; set; }

        private PasswordStateType _passwordState = PasswordStateType.none;

        /// <summary>
        /// Pass hands Password to the current service and, on file tabs, starts loading. Cancel on
        /// a file tab removes the service and clears CurrentService, and any exception in that step
        /// is swallowed.
        /// </summary>
        public PasswordStateType PasswordState
        {
            get { return _passwordState; }
            set
            {
                _passwordState = value;
                Log(string.Format("PasswordState({0})", PasswordState.ToString()));
                if (_passwordState == PasswordStateType.Pass)
                {
                    // A current service is required here. PopPasswordWindow only sets Pass after
                    // checking for one.
                    CurrentService.InputPassword = Password;
                    if (IsDevice == false)
                    {
                        CurrentService.RequestLoadData();
                    }
                }
                else if (_passwordState == PasswordStateType.Cancel)
                {
                    // Device tabs keep their service on Cancel; only file services are dropped.
                    if (IsDevice == false)
                    {
                        try
                        {
                            _serviceProvider.RemoveService(CurrentService);
                            CurrentService = null;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        public bool IsDevice
        {
            get { return _isDeviceTab; }
            private set { _isDeviceTab = value; }
        }

        public bool IsPhone
        {
            get { return _isPhone; }
            private set { _isPhone = value; OnPropertyChanged("IsPhone"); }
        }

        /// <summary>
        /// Reads the provider directly, so it needs a created ServiceProvider. It is true only when
        /// neither the backup-only flag nor the supported-mode flag is set.
        /// </summary>
        public bool IsDeviceSupportThisApplication
        {
            get
            {
                return !_serviceProvider.IsBackUpOnly && !_serviceProvider.IsSupportedMode;
            }
        }

        public bool IsValidAccount
        {
            set
            {
                _isValidAccount = value;
                OnPropertyChanged("IsValidAccount");
            }
            get
            {
                return _isValidAccount;
            }
        }

        public bool IsSupportDiary
        {
            set
            {
                _isSupportDiary = value;
                OnPropertyChanged("IsSupportDiary");
            }
            get
            {
                return _isSupportDiary;
            }
        }

        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                _isLocked = value;
                OnPropertyChanged("IsLocked");
            }
        }

        public bool CanClose
        {
            get { return _canClose; }
        }

	protected bool _mustCallOutlook = false;
        /// <summary>
        /// When set, the next Opened state clears it and calls PopupOutLook, then returns before
        /// SetVisualMode and any pending response.
        /// </summary>
        public bool MustCallOutllook
        {    
	    get { return _mustCallOutlook; }
	    set { _mustCallOutlook = value; }
        }
        
        /// <summary>
        /// Puts the application title into the shared not-supported text. Other PimsType values
        /// return an empty string.
        /// </summary>
        public string NotSupportDeivce
        {
            get {
				string _strNotSupportDevice = "";
				switch(PimsType) {
					case ePIMSAppType.MessageViewer:
						_strNotSupportDevice = string.Format(Res.CMN_NotSupportDevice, Res.MEW_Msg_Message);
						break;
					case ePIMSAppType.Phonebook:
						_strNotSupportDevice = string.Format(Res.CMN_NotSupportDevice, Res.PHB_MainTitle);
						break;
					case ePIMSAppType.MyDiary:
						_strNotSupportDevice = string.Format(Res.CMN_NotSupportDevice, Res.MYD_MainTitle);
						break;
					case ePIMSAppType.Schedule:
						_strNotSupportDevice = string.Format(Res.CMN_NotSupportDevice, Res.SCH_MainTitle);
						break;
					case ePIMSAppType.Timetable:
						_strNotSupportDevice = string.Format(Res.CMN_NotSupportDevice, Res.TAB_MainTitle);
						break;
				}
				return _strNotSupportDevice; 
			}
        }

        public bool IsLoaded
        {
            get { return _isLoaded; }
        }

        #region Constructor

        /// <summary>
        /// The view model listens to its own notifications so that CurrentService and State changes
        /// trigger loads, refreshes and CurrentView updates. Dispose removes this subscription.
        /// </summary>
        protected PimsWorkspaceViewModel(IPimsWidget pimsWidget)
        {
            _widget = pimsWidget;
            PropertyChanged += OnPropertyChanged;

            Log();
        }

        ~PimsWorkspaceViewModel()
        {
            Dispose();
        }
        #endregion

        #region ViewModel functions

        /// <summary>
        /// Two kinds of notification are acted on: CurrentService starts a load or refreshes
        /// content, and State forwards a CurrentView notification so the page can switch.
        /// </summary>
        public virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (CurrentService != null && e.PropertyName == "CurrentService")
            {
                // A Screening service is loaded after a 500 ms one-shot DispatcherTimer rather
                // than at once, which lets the current notification finish first.
                if (CurrentService.State == ServiceState.Screening)
                {
                    System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                    timer.Interval = TimeSpan.FromMilliseconds(500);
                    timer.Tick += TimerHandlerToRequestLoad;
                    timer.Start();
                }
                else if (CurrentService.State == ServiceState.Backuped ||
                        CurrentService.State == ServiceState.Opened)
                {
                    // A service that already holds data is shown again, with the content view
                    // model forced to be rebuilt.
                    object items = CurrentService.GetItems();
                    if (items == null)
                    {
                        Log("CurrentService.GetItems() returns null!");
                    }
                    else
                    {
                        RefreshContent(items, true);
                    }
                }
            }
            else if (e.PropertyName == "State")
            {
                OnPropertyChanged("CurrentView");
            }
        }

        /// <summary>
        /// False for WaitingClose, NotSupportedDevice, Loading, Saving and Screening. Callers use
        /// it to skip State notifications while a service is busy or closing.
        /// </summary>
        public bool IsStateNeededToUpdateUI(ServiceState state)
        {
            if (state != ServiceState.WaitingClose &&
                    state != ServiceState.NotSupportedDevice &&
                    state != ServiceState.Loading &&
                    state != ServiceState.Saving &&
                    state != ServiceState.Screening)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops its timer so it fires only once, then loads whichever service is current at the
        /// moment of the tick, which may not be the one that started the timer.
        /// </summary>
        private void TimerHandlerToRequestLoad(object sender, EventArgs e)
        {
            System.Windows.Threading.DispatcherTimer timer = (System.Windows.Threading.DispatcherTimer)sender;
            timer.Stop();
            if (CurrentService != null)
            {
                CurrentService.RequestLoadData();
            }
        }

        /// <summary>
        /// Created lazily and kept. It has no CanExecute, so it is always enabled.
        /// </summary>
        public ICommand ViewLoadedCommand
        {
            get
            {
                if (_viewLoadedCommand == null)
                {
                    _viewLoadedCommand = new RelayCommand(
                        (param) =>
                        {
                            OnViewLoaded();
                            return;
                        });
                }

                return _viewLoadedCommand;
            }
        }

        public ICommand SelectionChangedCommand
        {
            get
            {
                if (_selectionChangedCommand == null)
                {
                    _selectionChangedCommand = new RelayCommand(
                        (param) =>
                        {
                            OnSelectionChanged();
                            return;
                        });
                }

                return _selectionChangedCommand;
            }
        }

        /// <summary>
        /// For a widget's tab host: the workspace whose view the selected tab shows gets the
        /// selection-changed and view-loaded calls, in the order a tab raises them.
        /// </summary>
        public static void OnTabSelected(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            System.Windows.Controls.TabControl tabs = sender as System.Windows.Controls.TabControl;
            // SelectionChanged bubbles in WPF, so events raised by selectors nested inside a tab
            // are ignored here; only the tab control's own change is handled.
            if (tabs == null || e.OriginalSource != tabs)
            {
                return;
            }

            System.Windows.Controls.TabItem tab = tabs.SelectedItem as System.Windows.Controls.TabItem;
            FrameworkElement view = tab == null ? null : tab.Content as FrameworkElement;
            PimsWorkspaceViewModel workspace = view == null ? null : view.DataContext as PimsWorkspaceViewModel;
            if (workspace != null)
            {
                workspace.SelectionChangedCommand.Execute(null);
                workspace.ViewLoadedCommand.Execute(null);
            }
        }

        /// <summary>
        /// Always executable. PopPasswordWindow itself does nothing without a service that allows a
        /// privacy unlock.
        /// </summary>
        public ICommand PasswordPopupCommand
        {
            get
            {
                if (_PasswordPopupCommand == null)
                {
                    _PasswordPopupCommand = new RelayCommand(
                       (param) => { PopPasswordWindow(); },
                        (param) => { return true; });
                }
                return _PasswordPopupCommand;
            }
        }

        #endregion

        #region RequestAction Event

        public event EventHandler RequestAction;

        /// <summary>
        /// Handlers run later on the dispatcher, after the caller has returned. The argument must
        /// be a LocalEventArgs, because it is cast and read without a null check.
        /// </summary>
        public void RaiseRequestActionEvent(EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                LocalEventArgs le = e as LocalEventArgs;
                if (le.service != null)
                {
                    string name = le.service.DisplayName;
                }
                Log(string.Format("Action({0}), Serivce({1})", le.action.ToString(), le));

                EventHandler handler = RequestAction;
                if (handler != null)
                    handler(this, e);
            }));
        }
        #endregion

        #region ReponseAction Event
        public event EventHandler ReponseAction;

        public void RaiseResponseEvent(EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                LocalEventArgs le = e as LocalEventArgs;
                if (le.service != null)
                {
                    string name = le.service.DisplayName;
                }
                Log(string.Format("Action({0}), Serivce({1})", le.action.ToString(), le));

                EventHandler handler = ReponseAction;
                if (handler != null)
                    handler(this, e);
            }));
        }
        #endregion

        #region ViewModel useable function

        /// <summary>
        /// One-shot. The device provider is initialized only if something, such as a binding on
        /// Services, has already created it.
        /// </summary>
        public virtual void OnViewLoaded()
        {
            Log();
            if (_isLoaded == true)
            {
                return;
            }

            _isLoaded = true;
            if (_serviceProvider != null && IsDevice == true)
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

        /// <summary>
        /// Enters easy-start mode. From then on state changes go to EzSaveState and no progress
        /// popups are shown.
        /// </summary>
        public void InitializeManualy()
        {
            Log();
            try
            {
                _isEasyStartMode = true;
                if (_serviceProvider == null)
                {
                    // A provider created here has no OnNotifyHandler, unlike the one created by
                    // Services, so progress counts are not forwarded.
                    _serviceProvider = new ServiceProvider(_deviceProfileCategory, OnStateChangedHandler, _isDeviceTab);
                }

                if (IsDevice)
                {
                    _serviceProvider.Initialize(false, _isEasyStartMode);
                }
            }
            catch (Exception e)
            {
                OutputExceptionMessage("_serviceProvider.Initialize (adding devices) failed.", e);
            }
        }

        /// <summary>
        /// Adopts a service handed in from outside. A device tab accepts only a service already in
        /// its list; otherwise it returns with nothing changed. A file tab replaces its first
        /// service or adds the new one.
        /// </summary>
        public void SetService(IService receivedService)
        {
            Log();
            try
            {
                if (IsDevice)
                {
                    bool find = false;

                    foreach (IService service in this.Services)
                    {
                        if (service == receivedService)
                        {
                            find = true;
                            break;
                        }
                    }

                    if (find == false)
                    {
                        return;
                    }
                }
                else
                {
                    // Sends file tabs into the catch block below, which does the replacement.
                    // Exceptions from the device path also land there.
                    throw new Exception();
                }
            }
            catch
            {
                // The replaced service is unhooked from this handler and disposed before its slot
                // is overwritten.
                if (this.Services.Count != 0)
                {
                    IService service = this.Services[0];
                    service.OnStateChangedHandler -= OnStateChangedHandler;
                    this.Services[0].Dispose();
                    this.Services[0] = receivedService;
                }
                else
                {
                    this.Services.Add(receivedService);
                }
            }

            // Route the adopted service's state changes to this view model. It is marked as not
            // standalone so the state handler does not dispose it after a load.
            receivedService.OnStateChangedHandler = OnStateChangedHandler;

            if (CurrentService != receivedService)
            {
                receivedService.IsStandAlone = false;
                CurrentService = receivedService;
            }
        }
  
        /// <summary>
        /// Returns false for a null, empty or missing path. The path is stored as the recent file
        /// and the environment is saved before the new service becomes current, and the setter
        /// initializes it if it is IDLE.
        /// </summary>
        public virtual bool LoadFile(string filePath)
        {
            Log(filePath);
            if (filePath == null || filePath.Length == 0)
            {
                return false;
            }

            if (File.Exists(filePath) == false)
            {
                return false;
            }

            IService service = null;

            service = _serviceProvider.CreateLocalFileService(_deviceProfileCategory, filePath, null, false, null);
            _widget.PimsEnv._recentFilePath = filePath;
            PimsEnvironment.Save(_widget.PimsEnv);

            CurrentService = service;

            return true;
        }

        /// <summary>
        /// Progress updates happen only while a service is Loading or Saving, and only when the bar
        /// is dynamic.
        /// </summary>
        public virtual void OnNotifyHandler(IService service, ServiceEventArgs e)
        {
            if (service.State == ServiceState.Loading ||
                service.State == ServiceState.Saving)
            {
                Log(string.Format("{0} / {1}", e.remainedActionCount, e.totalActionCount));
                if (IsProgressbarDynamic == true)
                {
                    // Done count over total. Example: total 10 with 3 remaining gives
                    // ProgressChange(7, 10).
                    ProgressChange(e.totalActionCount - e.remainedActionCount, e.totalActionCount);
                }
            }
        }

        // Event Handler
        public virtual void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            Log(string.Format("[PimsWorkSpaveVM] Working service({0}/{1})", service.DisplayName, state.ToString()));
            // In easy-start mode every reported state is mirrored, so the caller can watch for the
            // one it waits for.
            if (_isEasyStartMode == true)
            {
                EzSaveState = state;
            }

            // In the diary an IDLE service becomes current, and the setter will initialize it.
            if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.IDLE)
            {
                if (PimsType == ePIMSAppType.MyDiary)
                {
                    CurrentService = service;
                }
            }
            else if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.Screening || state == ServiceState.Initialized)
            {
                // A service starting up has no password yet, so any previous one is dropped.
                Password = "";

                // The first device found, or one that replaces a current service the device does
                // not support, becomes current. Easy-start mode leaves the choice to its caller.
                if (_isDeviceTab == true && _isEasyStartMode == false)
                {
                    if (CurrentService == null || CurrentService.IsSupportedDevice == false)
                    {
                        Log("This is first device service : CurrentService = service");
                        CurrentService = service;
                    }
                }

                OnPropertyChanged("Services");
            }
            else if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.LockRelease)
            {
                // Only file tabs handle unlocking. The event args must be a ServiceEventArgs,
                // because the password is read from them without a check.
                if (IsDevice == false)
                {
                    if (IsDevice == false)
                    {
                        if (CurrentService == null)
                        {
                            CurrentService = service;
                        }

                        if (PrevService != null && PrevService != CurrentService)
                        {
                            _serviceProvider.RemoveService(PrevService);
                            PrevService = null;
                        }
                    }

                    // The password comes from the service event and is published so bindings see
                    // it.
                    ServiceEventArgs e2 = e as ServiceEventArgs;
                    Password = e2.Password;
                    OnPropertyChanged("Password");

                    ProgressClose();
                }
            }
            else if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.Loading)
            {
                try
                {
                    ServiceEventArgs e2 = e as ServiceEventArgs;

                    string FacilityName = "";
                    string LanguageStr = "";

                    // A service with a device connection counts as a phone. That choice selects
                    // the device or PC loading text and whether the phone number is shown.
                    bool isPhone = service.DeviceConnection == null ? false : true;
                    FacilityName = isPhone == true ? _widget.PimsRes.device_loading : _widget.PimsRes.pc_loading;
                    LanguageStr = isPhone == true ? service.PhoneNumber : "";

                    if (_isEasyStartMode == false)
                    {
                        // After a failed save the reload popup is shown with its cancel button
                        // collapsed, and its result is ignored.
                        if (e2 != null && e2.err == SerivceErrorReason.SaveFail)
                        {
                            ProgressPopup(PimsType, WorkType.Loading, isPhone == true ? SavingTargetType.Device : SavingTargetType.PC, FacilityName, service.DisplayName, LanguageStr, null, null, false, true);
                        }
                        else
                        {
                            ProgressDlgResult result = ProgressPopup(PimsType, WorkType.Loading, isPhone == true ? SavingTargetType.Device : SavingTargetType.PC, FacilityName, service.DisplayName, LanguageStr, null, null, false);
                            if (result == ProgressDlgResult.Cancel)
                            {
                                service.RequestCancelData();
                            }
                        }
                    }
                }
                catch
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("[PimsWorkSpaveVM][OnStateChangedHandler]Loading Exception"));
					state = CalleVex.Common.Interfaces.DeviceDataService.ServiceState.ExceptionOccured;
                }

            }
            else if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.Saving)
            {
                bool isPhone = false;
                string CenterText = "";

                isPhone = service.DeviceConnection == null ? false : true;
                CenterText = isPhone == true ? _widget.PimsRes.device_saving : _widget.PimsRes.pc_saving;
                string FileName = isPhone == true ? service.PhoneNumber : "";
                string LanguageStr = service.DisplayName;
                if (_isEasyStartMode == false)
                {
                    ProgressDlgResult result = ProgressPopup(PimsType, WorkType.Transfer, isPhone == true ? SavingTargetType.Device : SavingTargetType.PC, CenterText, LanguageStr, FileName, null, null);

                    // Cancelling a save also drops any pending request, so no response is raised
                    // for it.
                    if (result == ProgressDlgResult.Cancel)
                    {
                        _requestedAction = null;
                        service.RequestCancelData();
                    }
                }
            }
            else if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.Backuped)
            {
                // convert to common data
                if (service == CurrentService)
                {
                    // Only the current service's data is pushed to the view, with the content view
                    // model rebuilt.
                    RefreshContent(service.GetItems(), true);
                }
                // On a file tab a backed-up service becomes current if none is, and the service it
                // replaced is removed from the provider.
                if (IsDevice == false)
                {
                    if (CurrentService == null)
                    {
                        CurrentService = service;
                    }

                    if (PrevService != null && PrevService != CurrentService)
                    {
                        _serviceProvider.RemoveService(PrevService);
                        PrevService = null;
                    }
                }

                // The view counts as locked exactly when a password was entered.
                IsLocked = string.IsNullOrEmpty(Password) ? false : true;
                // Only the current service's backup clears the unsaved flag; another service
                // finishing leaves it as it was.
                IsDataChanged = (service == CurrentService) ? false : IsDataChanged;

                ProgressClose();

                SetVisualMode();

                // The pending request is answered once its service has its data. Returning here
                // skips the common tail, including the State notification.
                if (_requestedAction != null)
                {
                    LocalEventArgs e2 = new LocalEventArgs();
                    e2.action = _requestedAction.type;
                    e2.data = _requestedAction.data;
                    _requestedAction = null;
                    RaiseResponseEvent(e2);
                    return;
                }
            }
            else if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.Opened)
            {
                // convert to common data
                if (CurrentService == service)
                {
                    RefreshContent(service.GetItems());
                }

                if (service == CurrentService)
                {
                    IsDataChanged = false;
                }

                ProgressClose();

				// The flag is cleared before PopupOutLook runs, so the popup opens only once per
				// load, and the return skips SetVisualMode and any pending response.
				if (_mustCallOutlook)
				{
					_mustCallOutlook = false;
                    PopupOutLook(service);
					return;
				}

                SetVisualMode();

                if (_requestedAction != null)
                {
                    LocalEventArgs e2 = new LocalEventArgs();
                    e2.action = _requestedAction.type;
                    e2.data = _requestedAction.data;
                    e2.service = service;
                    _requestedAction = null;
                    RaiseResponseEvent(e2);
                    return;
                }
            }
            else if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.WaitingClose)
            {
                // Closing events must carry a ServiceEventArgs. The inner device args may be null,
                // and they are used to veto the connection close.
                ServiceEventArgs e2 = e as ServiceEventArgs;
                DeviceConnectionEventArgs deviceEventArgs = e2.internalEventArgs as DeviceConnectionEventArgs;

                Log(e2.ClosingAction.ToString());
                // A finished or cancelled close removes the service without asking anything.
                if (e2.ClosingAction == ClosingActionType.Finished)
                {
                    _serviceProvider.RemoveService(service);
                }
                else if (e2.ClosingAction == ClosingActionType.Canceled)
                {
                    _serviceProvider.RemoveService(service);
                }

                else if (e2.ClosingAction == ClosingActionType.Discconnected || e2.ClosingAction == ClosingActionType.ForceDiscconnected)
                {
                    // On a forced disconnect the save question is posted to the dispatcher.
                    // Afterwards the service is told the answer through
                    // HandleUserResponseWhenClosing, so the dialog does not run inside this
                    // callback.
                    bool bForce = e2.ClosingAction == ClosingActionType.ForceDiscconnected;

                    if (_syncPopup != null)
                    {
                        _syncPopup.DeviceDisconnected();
                    }
                    if (_syncAppPopup != null)
                    {
                        _syncAppPopup.DeviceDisconnected();
                    }

                    // Unsaved data of the current service is copied out before the service is
                    // removed, so it can still be saved to a file once the device is gone.
                    if (service == CurrentService && IsDataChanged == true)
                    {
                        object tempRepository = GetContentData();    // Get saving items

                        // If connecting data or other data.., it call get void.. it cause exception...
                        // It moved to postprocessing avoided to get data...
                        if (bForce == true && PimsType != ePIMSAppType.MyDiary)
                        {
                            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(
                            () =>
                            {
                                AskSaveWhenClosing(service, e2, tempRepository);
                                tempRepository = null;
                                service.HandleUserResponseWhenClosing(e2.internalEventArgs, e2);
                            }
                            ));
                        }
                        else
                        {
                            AskSaveWhenClosing(service, e2, tempRepository);
                            tempRepository = null;
                        }
                    }
                    else
                    {
                        // Nothing to save, so the closing proceeds without a prompt.
                        e2.closingResponse = ClosingResponseType.DontSave;
                    }
                    // Removed right away in every disconnect case; any save works from the copied
                    // data.
                    _serviceProvider.RemoveService(service);
                }
                else if (e2.ClosingAction == ClosingActionType.UnknownClosing)
                {
                    // Different from connection popup //
                    if (_syncPopup != null && _syncPopup.CanClose() == false)
                    {
                        // An open sync popup that cannot close yet vetoes the closing, and the
                        // handler returns before any prompt or removal.
                        e2.closingResponse = ClosingResponseType.Cancel;
                        return;
                    }
                    if (_syncAppPopup != null && _syncAppPopup.CanClose() == false)
                    {
                        e2.closingResponse = ClosingResponseType.Cancel;
                        return;
                    }

                    // Closing during a save asks whether to abandon it. Yes answers DontSave and
                    // No cancels the closing.
                    if (e2.PrevState == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.Saving)
                    {
                        string strConnectionMsg = "";
                        if (IsDevice)
                        {
                            strConnectionMsg = Res.PHB_AskCancelSavingToMobile;
                        }
                        else
                        {
                            strConnectionMsg = string.Format(Res.SCH_PCSaveCancel, service.DisplayName);
                        }

                        // Held false during the question so CanClose reports that the workspace is
                        // busy.
                        _canClose = false;
                        MessageBoxResult resultWidget = WidgetEventAgent.MessageBoxPopup(_widget.Main, strConnectionMsg, (PimsType == ePIMSAppType.MyDiary ? Res.DMI_DISCONNECT_TEXT : _widget.PimsRes.widgetName), MessageBoxOption.YESNO);
                        _canClose = true;
                        if (resultWidget == MessageBoxResult.Yes)
                        {
                            e2.closingResponse = ClosingResponseType.DontSave;
                        }
                        else
                        {
                            e2.closingResponse = ClosingResponseType.Cancel;
                        }
                    }
                    else if (service == CurrentService && IsDataChanged == true)
                    {
                        // Ask
                        string szDeviceName = IsDevice && CurrentService.PhoneNumber.Length > 0 ?
                                        (CurrentService.DisplayName + "(" + CurrentService.PhoneNumber + ")") : CurrentService.DisplayName;

                        // The device tab names the service; the file tab uses the display name
                        // plus the phone number when there is one.
                        string strSaveOrNot;
                        if (IsDevice)
                        {
                            strSaveOrNot = service.DisplayName + " " + Res.PHB_AskSaveOrNotDataToMobile;
                        }
                        else
                        {
                            strSaveOrNot = szDeviceName + "  " + Res.PHB_AskSaveOrNotDataToPc;
                        }

                        MessageBoxResult result = MessageBoxResult.None;

                        if (PimsType == ePIMSAppType.MyDiary)
                        {
                            result = WidgetEventAgent.MessageBoxPopup(_widget.Main, strSaveOrNot, (PimsType == ePIMSAppType.MyDiary ? Res.DMI_DISCONNECT_TEXT : _widget.PimsRes.widgetName), MessageBoxOption.YESNOCANCEL);
                        }
                        else
                        {
                            result = WidgetEventAgent.MessageBoxPopup(_widget.Main, strSaveOrNot, (PimsType == ePIMSAppType.MyDiary ? Res.DMI_DISCONNECT_TEXT : _widget.PimsRes.widgetName), MessageBoxOption.YESNOCANCEL);
                        }

                        // Yes saves, No discards and Cancel keeps the connection. A dismissed
                        // dialog leaves the response unchanged.
                        if (result == MessageBoxResult.Yes)
                        {
                            e2.closingResponse = ClosingResponseType.Save;
                        }
                        else if (result == MessageBoxResult.No)
                        {
                            e2.closingResponse = ClosingResponseType.DontSave;
                        }
                        else if (result == MessageBoxResult.Cancel)
                        {
                            e2.closingResponse = ClosingResponseType.Cancel;
                        }
                    }

                    // When neither question was asked, the response is normally None and the
                    // service is simply removed. Save applies the edits through ApplyChange before
                    // removing it.
                    if (e2.closingResponse == ClosingResponseType.Save)
                    {
						ApplyChange();
                        if (_serviceProvider != null)
                        {
                            _serviceProvider.RemoveService(service);
                            OnPropertyChanged("Services");
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (e2.closingResponse == ClosingResponseType.DontSave || e2.closingResponse == ClosingResponseType.None)
                    {
                        IsDataChanged = false;
                        _serviceProvider.RemoveService(service);
                        OnPropertyChanged("Services");
                    }
                    else if (e2.closingResponse == ClosingResponseType.Cancel)
                    {
                        // Adding the widget name to fromWidgets is how this widget refuses the
                        // device close.
                        if (deviceEventArgs != null)
                            deviceEventArgs.fromWidgets.Add(_widget.PimsRes.widgetName);
                    }
                }
                else if (e2.ClosingAction == ClosingActionType.TransferFailed)
                {
                    // Disconnecting during a transfer asks for confirmation; any answer other than
                    // Yes vetoes the close under the phonebook title.
                    MessageBoxResult resultWidget = WidgetEventAgent.MessageBoxPopup(
                        _widget.Main,
                        Res.CMN_DisconnectTransferring,
                        Res.PHB_MainTitle,
                        MessageBoxOption.YESNO);
                    if (resultWidget != MessageBoxResult.Yes)
                    {
                        // Cancel Closing phone connection
                        deviceEventArgs.fromWidgets.Add(Res.PHB_MainTitle);
                    }
                    else
                    {
                        _serviceProvider.RemoveService(service);
                    }
                }

                // After a closing, the first remaining service becomes current if the removed one
                // left none.
                if (CurrentService == null && _serviceProvider.Services.Count > 0)
                {
                    CurrentService = _serviceProvider.Services[0];
                }
            }
            else if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.NotSupportedDevice)
            {
                // A device the application cannot use closes any open file dialog and progress
                // dialog.
                if (_fileDialogPopup != null)
                {
                    _fileDialogPopup.Close();
                }

                ProgressClose();
                // The current service is cleared only if it is this service or there is none, and
                // then the subclass hook runs.
                if (CurrentService == null || CurrentService == service)
                {
                    CurrentService = null;
                    OnCloseCurrentSerivce();
                }

                try
                {
                    OnPropertyChanged("Services");
                }
                catch
                {
                }
            }
            else if (state == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.ExceptionOccured)
            {
                // Any error ends the progress dialog and drops the pending request.
                ProgressClose();

                _requestedAction = null;
                ServiceEventArgs e2 = e as ServiceEventArgs;

                if (_isEasyStartMode == true && e2 != null)
                {
                    EzStateFailReason = e2.err;
                }

                // Most reasons reload through RequestLoadData while the connection is still open.
                // Some of them show a message first.
                if (e2 != null && e2.err == SerivceErrorReason.OpenClosed)
                {
                    // A reload is skipped for a service that has already moved to
                    // NotSupportedDevice or ExceptionOccured.
                    if (service.DeviceConnection.OpenState == OpenState.Opened && service.State != ServiceState.NotSupportedDevice && service.State != ServiceState.ExceptionOccured)
                    {
                        service.RequestLoadData();
                    }
                }

                else if (e2 != null && (e2.err == SerivceErrorReason.DeviceDataChanged || e2.err == SerivceErrorReason.SearchDataChanged))
                {
                    if (service.DeviceConnection.OpenState == OpenState.Opened)
                    {
                        WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_DeviceDataWasChanged_Reloading);
                        service.RequestLoadData();
                    }
                }
                else if (e2 != null && e2.err == SerivceErrorReason.CustomError)
                {
                    if (service.DeviceConnection.OpenState == OpenState.Opened)
                    {
                        WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_DeviceDataWasChanged_Reloading);
                        service.RequestLoadData();
                    }
                }
                else if (e2 != null && e2.err == SerivceErrorReason.MemoryFull)
                {
                    if (service.DeviceConnection.OpenState == OpenState.Opened)
                    {
                        WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_MemoryFull);
                        service.RequestLoadData();
                    }
                }
                else if (e2 != null && e2.err == SerivceErrorReason.NoResponse)
                {
                    WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_ERROR_Device_No_response);
                }
                else if (e2 != null && e2.err == SerivceErrorReason.LoadingFailed)
                {
					WidgetEventAgent.MessageBoxPopup(_widget.Main, PimsType == ePIMSAppType.MessageViewer ? Res.MMW_MSG_LoadFileFail : Res.CMN_ERROR_Loading_failed);
                }
                else if (e2 != null && e2.err == SerivceErrorReason.SaveFail)
                {
                    service.RequestLoadData();
                }
                else if (e2 != null && e2.err == SerivceErrorReason.MemoryFull)
                {
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(
                    () =>
                    {
                        WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.PHB_MSG_WMFullSavingFail, Res.PHB_MainTitle, MessageBoxOption.OK);
                        service.RequestLoadData();
                    }
                    ));
                }

                else if (e2 != null && (e2.err == SerivceErrorReason.Disconnected || e2.err == SerivceErrorReason.UserCanceled))
                {
                    // Disconnects and user cancels are only logged, together with the last Win32
                    // error text.
                    Win32Exception lastError = new Win32Exception(Marshal.GetLastWin32Error());
                    Log("Disconnected by USER\n" + lastError.Message + "\r\n" + lastError.StackTrace);
                }
                else
                {
                    Win32Exception lastError = new Win32Exception(Marshal.GetLastWin32Error());
                    string errorDetail = lastError.Message + "\r\n" + lastError.StackTrace;
                    // Easy-start mode logs unknown errors instead of showing a message box.
                    if (_isEasyStartMode)
                    {
                        Log(Res.CMN_ERROR_Unknown + "\n" + errorDetail);
                    }
                    else
                    {
                        WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_ERROR_Unknown + "\n" + errorDetail);
                    }
                }
            }

            if (_afterStateChanged != null)
            {
                // The delegate is checked again when the posted call runs, so clearing it in the
                // meantime stops the callback.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(
                () =>
                {
                    if (_afterStateChanged != null)
                    {
                        _afterStateChanged();
                    }
                }
                ));
            }

            // A standalone service that finished loading is disposed here, and the return skips
            // the State notification.
            if (service.IsStandAlone)
            {
                if (service.State == ServiceState.Backuped || service.State == ServiceState.Opened)
                {
                    Log(string.Format("Disposing standalone service:{0}", service.DisplayName));
                    service.Dispose();
                    return;
                }
            }

            // Only the current service, or any service while none is current, may move the view's
            // page.
            if (CurrentService == service || CurrentService == null)
            {
                if (IsStateNeededToUpdateUI(service.State))
                {
                    OnPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Asks once with Yes/No. Yes marks Save and saves right away: the diary saves its own
        /// file, and other workspaces offer a save dialog for the copied items, named after the
        /// service.
        /// </summary>
        private MessageBoxResult AskSaveWhenClosing(IService service, ServiceEventArgs e2, object saveItems)
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.PHB_ReleaseConnectionNSaveData, (PimsType == ePIMSAppType.MyDiary ? Res.DMI_DISCONNECT_TEXT : _widget.PimsRes.widgetName), MessageBoxOption.YESNO);
            if (result == MessageBoxResult.Yes)
            {
                e2.closingResponse = ClosingResponseType.Save;
                // The default file name is the service's display name.
                string defaultFileName = GetDefaultFileName(service);
                string modelName = service.ModelName;
                if (PimsType == ePIMSAppType.MyDiary)
                {
                    SaveFile();
                }
                else
                {
                    SaveExternalDataAsFileDialog(defaultFileName, modelName, saveItems);
                }
            }
            else
            {
                IsDataChanged = false;
                e2.closingResponse = ClosingResponseType.DontSave;
            }
            return result;
        }
        #endregion

        #region Function of View

        /// <summary>
        /// Does nothing after dispose. On a device tab it retries loading a current service that
        /// was marked not supported but reports support. On a file tab it loads the recent file,
        /// but only before the view has loaded.
        /// </summary>
        public virtual void OnSelectionChanged()
        {
            Log("");
            if (_disposed == true)
            {
                return;
            }

            if (IsDevice)
            {
                if (CurrentService != null)
                {
                    if (CurrentService.State == ServiceState.NotSupportedDevice && CurrentService.IsSupportedDevice == true)
                    {
                        CurrentService.RequestLoadData();
                    }
                }
            }
            else
            {
                // OnTabSelected calls this before ViewLoadedCommand, so the first selection can
                // still load the recent file.
                if (_isLoaded == true)
                {
                    return;
                }

                // Load from recent path!
                if (CurrentService == null && Services.Count == 0)
                {
                    LoadRecentFile();
                }
            }
        }

        /// <summary>
        /// Reloads the widget environment and starts loading the last opened file. The new service
        /// is not set as current here; the state handler adopts it when it reaches LockRelease or
        /// Backuped with no current service.
        /// </summary>
        private void LoadRecentFile()
        {
            Log("");
            try
            {
                if (_widget == null)
                {
                    return;
                }

                // The freshly loaded environment replaces the widget's copy only when loading
                // returned one.
                PimsEnvironment _PimsEnv = PimsEnvironment.Load(_widget.PimsEnv);
                if (_PimsEnv != null)
                {
                    _widget.PimsEnv = _PimsEnv;
                }

                if (_widget.PimsEnv != null)
                {
                    string recentFilePath = _widget.PimsEnv._recentFilePath;
                    if (recentFilePath != null && recentFilePath.Length > 0 && File.Exists(recentFilePath) == true)
                    {
                        IService service = _serviceProvider.CreateLocalFileService(_deviceProfileCategory, recentFilePath, null, false, null);
                        service.RequestLoadData();
                    }
                }
            }
            catch
            {
                Log("LoadRecentFile Fail..Exception");
                // On any failure the configuration file named by the environment is deleted, if it
                // exists.
                if (_widget != null && _widget.PimsEnv != null && File.Exists(_widget.PimsEnv._configFilePath) == true)
                {
                    File.Delete(_widget.PimsEnv._configFilePath);
                }
            }
        }

        /// <summary>
        /// Both overloads open the dialog already marked completed and waiting after completion;
        /// the second one also passes the field list and added count.
        /// </summary>
        public ProgressDlgResult CompletePopup(ePIMSAppType dataType, WorkType workingType, SavingTargetType targetType, string strBodyText, string fileName, string phoneNumber, System.ComponentModel.DoWorkEventHandler doWorkHandler, System.ComponentModel.RunWorkerCompletedEventHandler workerCompletedHandler)
        {
            return ProgressPopupInternal(dataType, workingType, targetType, strBodyText, fileName, phoneNumber, doWorkHandler, workerCompletedHandler, true, true, null, 0, 0.0, false);
        }

        public ProgressDlgResult CompletePopup(ePIMSAppType dataType, WorkType workingType, SavingTargetType targetType, string strBodyText, string fileName, string phoneNumber, System.ComponentModel.DoWorkEventHandler doWorkHandler, System.ComponentModel.RunWorkerCompletedEventHandler workerCompletedHandler, bool isWaitAfterComplete, SupportFieldDataItems list, int number)
        {
            return ProgressPopupInternal(dataType, workingType, targetType, strBodyText, fileName, phoneNumber, doWorkHandler, workerCompletedHandler, true, true, list, number, 0.0, false);
        }


        /// <summary>
        /// Each ProgressPopup overload funnels into ProgressPopupInternal with not-completed
        /// defaults.
        /// </summary>
        public ProgressDlgResult ProgressPopup(ePIMSAppType dataType, WorkType workingType, SavingTargetType targetType, string strBodyText, string fileName, string phoneNumber, System.ComponentModel.DoWorkEventHandler doWorkHandler, System.ComponentModel.RunWorkerCompletedEventHandler workerCompletedHandler)
        {
            return ProgressPopup(dataType, workingType, targetType, strBodyText, fileName, phoneNumber, doWorkHandler, workerCompletedHandler, false);
        }

        public ProgressDlgResult ProgressPopup(ePIMSAppType dataType, WorkType workingType, SavingTargetType targetType, string strBodyText, string fileName, string phoneNumber, System.ComponentModel.DoWorkEventHandler doWorkHandler, System.ComponentModel.RunWorkerCompletedEventHandler workerCompletedHandler, bool isWaitAfterComplete)
        {
            return ProgressPopupInternal(dataType, workingType, targetType, strBodyText, fileName, phoneNumber, doWorkHandler, workerCompletedHandler, isWaitAfterComplete, false, null, 0, 0.0, false);
        }

        public ProgressDlgResult ProgressPopup(ePIMSAppType dataType, WorkType workingType, SavingTargetType targetType, string strBodyText, string fileName, string phoneNumber, System.ComponentModel.DoWorkEventHandler doWorkHandler, System.ComponentModel.RunWorkerCompletedEventHandler workerCompletedHandler, bool isWaitAfterComplete, bool isForceCancelBtnCollpsed)
        {
            return ProgressPopupInternal(dataType, workingType, targetType, strBodyText, fileName, phoneNumber, doWorkHandler, workerCompletedHandler, isWaitAfterComplete, false, null, 0, 0.0, isForceCancelBtnCollpsed);
        }

        /// <summary>
        /// Shows the single progress frame and returns the dialog's result. A ProgressClose()
        /// during display turns the result into CheckLater.
        /// </summary>
        private ProgressDlgResult ProgressPopupInternal(ePIMSAppType dataType, WorkType workingType, SavingTargetType targetType, string strBodyText, string fileName, string phoneNumber, System.ComponentModel.DoWorkEventHandler doWorkHandler, System.ComponentModel.RunWorkerCompletedEventHandler workerCompletedHandler, bool isWaitAfterComplete, bool isCompleted, SupportFieldDataItems list, int number, double maxValue, bool isForceCancelBtnCollpsed)
        {
            Log();

            // Background work starts only for PC targets with both handlers. It is started before
            // the dialog opens, so it runs while the frame is shown.
            if (targetType == SavingTargetType.PC && doWorkHandler != null && workerCompletedHandler != null)
            {
                System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
                worker.DoWork += new System.ComponentModel.DoWorkEventHandler(doWorkHandler);
                worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(workerCompletedHandler);
                worker.RunWorkerAsync();
            }

            // A second popup while one is open throws, because the class tracks only one dialog.
            if (_TransferDlg != null)
            {
                Log("_TransferDlg != null");
                throw new InvalidOperationException("Widget can't have one more ProgressPopup!");
            }

            _TransferDlg = new PIMSProgressPopup();

            _TransferDlg.PIMSAppType = dataType;
            _TransferDlg.CurrentWorkType = workingType;
            _TransferDlg.TargetType = targetType;
            _TransferDlg.TbkMainTextBlock = strBodyText;
            _TransferDlg.ModelName = fileName;
            _TransferDlg.PhoneNumber = phoneNumber;
            _TransferDlg.IsWaitAfterCompleted = isWaitAfterComplete;
            _TransferDlg.supportFieldList = list;
            _TransferDlg.PBAddedCount = number;
            _TransferDlg.IsProgressBarDynamic = IsProgressbarDynamic;
            _TransferDlg.IsForceCancelBtnCollapsed = isForceCancelBtnCollpsed;

	    	Log(string.Format("ProgressPopup] _TransferDlg - {0} - {1} - {2} - {3} -{4} - {5} - {6} - {7}", dataType, workingType, targetType, strBodyText, fileName, phoneNumber, isWaitAfterComplete, list, number));

            if (isCompleted)
            {
                _TransferDlg.IsCompleted = isCompleted;
            }

            MessageBoxFrame frame = new MessageBoxFrame(_TransferDlg, "", Visibility.Collapsed);
            // A frame without an explicit height gets the dialog height plus 40 as its minimum.
            // Example: a dialog height of 200 gives a MinHeight of 240.
            if (Double.IsNaN(frame.Height))
            {
                frame.MinHeight = _TransferDlg.Height + 40;
            }
            else
            {
                frame.MinHeight = frame.Height;
            }

            // added work for close during connecting on diary
            if (dataType == ePIMSAppType.MyDiary && IsDevice == true)
            {
                frame.IsEnableClose = true;
            }
            else
            {
                frame.IsEnableClose = false;
            }

            WidgetEventAgent.PopupSubFrame(_widget.Main, frame, true);

            // ProgressClose() cleared the field while the frame was up, so the dialog's own result
            // does not apply.
            if (_TransferDlg == null)
            {
                return ProgressDlgResult.CheckLater;
            }

            ProgressDlgResult result = _TransferDlg.BoxResult;
            _TransferDlg = null;

            return result;
        }

        /// <summary>
        /// Marks the dialog completed and forgets it, which lets a new popup open and makes the
        /// pending popup call return CheckLater.
        /// </summary>
        public void ProgressClose()
        {
            if (_TransferDlg != null)
            {
                _TransferDlg.IsCompleted = true;
                _TransferDlg = null;

                Log("- closed.");
            }
        }

        /// <summary>
        /// Unlike the other overload, this keeps the field set, so the popup call still returns the
        /// dialog's BoxResult.
        /// </summary>
        public void ProgressClose(bool isWaitSecond)
        {
            if (_TransferDlg != null)
            {
                if (isWaitSecond)
                {
                    _TransferDlg.IsForceCompleted = true;
                }
                else
                {
                    _TransferDlg.IsCompleted = true;
                }

                Log("- closed.");
            }
        }

        /// <summary>
        /// Does nothing when no dialog is open.
        /// </summary>
        public void ProgressChange(double value, double maxValue)
        {
            if (_TransferDlg != null)
            {
                _TransferDlg.Maximum = maxValue;
                _TransferDlg.Value = value;
            }
        }

        /// <summary>
        /// Asks the provider to close its services. Any answer other than Save drops the pending
        /// request; with no provider the result is None.
        /// </summary>
        public virtual ClosingResponseType RequstClose()
        {
            Log();
            ClosingResponseType result = ClosingResponseType.None;
            if (_serviceProvider != null)
            {
                result = _serviceProvider.Close();
            }

            // A pending request survives only a Save answer, so it can still be answered after the
            // save completes.
            if (result != ClosingResponseType.Save)
            {
                _requestedAction = null;
            }

            return result;
        }

        /// <summary>
        /// Must be overridden: Backuped, Opened and the CurrentService notification all call it
        /// through the two-argument overload.
        /// </summary>
        public virtual bool RefreshContent(object data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The base ignores the force flag and forwards to the one-argument version.
        /// </summary>
        public virtual bool RefreshContent(object data, bool forceToCreateContentViewModel)
        {
            return RefreshContent(data);
        }

        /// <summary>
        /// Called when an UnknownClosing is answered with Save; it must be overridden by workspaces
        /// that allow that answer.
        /// </summary>
        public virtual bool ApplyChange()
        {
            throw new NotImplementedException();
        }

        public virtual object MergeDatas(object srcData, object dstData, IPimsProfile pimsProfile, ref int number)
        {
            throw new NotImplementedException();
        }

        public virtual bool SaveFile()
        {
            throw new NotImplementedException();
        }

        public virtual bool SaveAsFileDialog(string defaultFileName, string modelName)
        {
            throw new NotImplementedException();
        }

        public virtual bool SaveExternalDataAsFileDialog(string defaultFileName, string modelName, object saveItems)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Base hook that does nothing; it is reached once per load while MustCallOutllook is set.
        /// </summary>
        public virtual bool PopupOutLook(IService service)
        {
            return true;
        }
        #endregion	// #region Function for View

        /// <summary>
        /// Called after a not-supported device has cleared the current service.
        /// </summary>
        protected virtual void OnCloseCurrentSerivce()
        {
        }

        /// <summary>
        /// Called after service switches and after Backuped or Opened, so subclasses can adjust the
        /// layout.
        /// </summary>
        public virtual void SetVisualMode()
        {
        }

        // Quick Sync Changed Evenet Handler
        public void ChangedNotifyHandler(OnNotify notifyHandler)
        {
            // Both the provider and a current service must exist, because both are used without
            // checks.
            _serviceProvider.OnNotifyHandler = notifyHandler;
            CurrentService.OnNotifyHandler = notifyHandler;
        }

        #region Protected function

        /// <summary>
        /// Runs at most once. References to the widget and the commands are cleared only when
        /// disposing, but the provider is disposed on every first call. The _disposed flag also
        /// stops OnSelectionChanged.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (_disposed == true)
            {
                return;
            }
            Log("");

            if (isDisposing == true)
            {
                // Stop reacting to this object's own notifications before anything else is
                // released.
                PropertyChanged -= OnPropertyChanged;

                _widget = null;

                _theOther = null;
                _selectionChangedCommand = null;
                _requestedAction = null;
                _viewLoadedCommand = null;
            }

            if (_serviceProvider != null)
            {
                _serviceProvider.Dispose();
                _serviceProvider = null;
            }

            base.Dispose(isDisposing);
            _disposed = true;
        }

        protected void Log()
        {
            if (_widget != null)
            {
                OBRARENLogger.Log(string.Format("[{0}]", _widget.PimsEnv._widgetName), 3);
            }
            else
            {
                OBRARENLogger.Log(string.Format("[_widget(null)]"), 3);
            }
        }

        /// <summary>
        /// Prefixes each message with the widget name, the current service and the state. It reads
        /// CurrentService through its getter, which can itself raise IsValidAccount.
        /// </summary>
        protected void Log(string msg)
        {
            string deviceName = CurrentService != null ? CurrentService.DisplayName : "None";

            if (_widget != null)
            {
                OBRARENLogger.Log(string.Format("[{0}/{1}/{2}] {3}", _widget.PimsEnv._widgetName, deviceName, State.ToString(), msg), 3);
            }
            else
            {
                OBRARENLogger.Log(string.Format("[{0}/{1}/{2}] {3}", "_widget(null)", deviceName, State.ToString(), msg), 3);
            }
        }

        protected void OutputExceptionMessage(string msg, Exception e)
        {
            // Any open progress frame is closed first, so the message box is not left behind it.
            ProgressClose();

            string exceptionMsg = msg;
            if (e != null)
            {
                exceptionMsg = exceptionMsg + e.Message + "\r\n" + e.StackTrace;
            }

            Log(exceptionMsg);

            MessageBox.Show(exceptionMsg, "Exception");
        }

        /// <summary>
        /// The service's display name alone serves as the suggested file name.
        /// </summary>
        protected string GetDefaultFileName(IService service)
        {
            string defaultFileName = service.DisplayName;

            return defaultFileName;
        }
        #endregion
        #region [Protected] GetContentData function

        /// <summary>
        /// Base returns null; workspaces override it to provide the items that a disconnect save
        /// writes.
        /// </summary>
        protected virtual object GetContentData()
        {
            return null;
        }

        #endregion

        #region Protected function. PopPasswordWindow
        /// <summary>
        /// Needs a current service that allows a privacy unlock. OK sets PasswordState to Pass and
        /// anything else to Cancel, which drives loading or removal through that setter.
        /// </summary>
        protected void PopPasswordWindow()
        {
            if (CurrentService != null && CurrentService.IsCanPrivacyUnlock)
            {
                MessageBoxResult result = PopSecurityWindow(CurrentService.DeviceConnection, SecureMode.ByWidget, CurrentService.PrivacyLcok, CurrentService.DisplayName);
                if (result == MessageBoxResult.OK)
                {
                    PasswordState = PasswordStateType.Pass;
                }
                else
                {
                    PasswordState = PasswordStateType.Cancel;
                }
            }
        }

        /// <summary>
        /// Shows the security window in a sub frame and returns the window's result once
        /// PopupSubFrame returns. Without a widget main window it answers Cancel and shows nothing.
        /// </summary>
        private MessageBoxResult PopSecurityWindow(IDeviceConnection connection, SecureMode mode, IPrivacyLock privacyLcok, string name)
        {
            DeviceSecurityWindow window = new DeviceSecurityWindow(connection, mode, privacyLcok);
            SubFrame subFrame = new MessageBoxFrame(window, name);
            window.SubFrameInstance = subFrame;
            if (_widget != null && _widget.Main != null)
            {
                WidgetEventAgent.PopupSubFrame(_widget.Main, subFrame, true);
                if (window != null)
                {
                    return window.MsgBoxResult;
                }
                return MessageBoxResult.Cancel;
            }
            else
            {
                return MessageBoxResult.Cancel;
            }
        }
        #endregion
    }
}
