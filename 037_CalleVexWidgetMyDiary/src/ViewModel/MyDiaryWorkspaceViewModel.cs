/*
 * Runs one MyDiary workspace tab, bound either to a connected device or to a standalone .nft file,
 * and moves diary data between it and its paired workspace (_theOther). Service callbacks
 * (OnStateChangedHandler, OnNotifyHandler) open or close progress popups, refresh the list through
 * RefreshContent, and turn finished saves into response events for any pending _requestedAction.
 * User commands filter the shared _data repository by check and delete flags and merge it with the
 * other side's data (MergeDatas, MergeRepository, the deco merges). They then write diary, anylog
 * and deco files under the widget data folder's Send tree, check device limits and free space, and
 * either raise a request event or call the service's save. The list style and view type chosen for
 * each view are remembered, so switching views restores them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common;
using System.Threading;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Data;
using System.Collections.ObjectModel;
using CalleVex.Common.Util;
using System.ComponentModel;
using CalleVex.UI.Controls;
using System.IO;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Services;
using CalleVex.Widget.MyDiary;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces;





namespace CalleVex.Widget.MyDiary.ViewModel
{
    /// <summary>
    /// Service, lock, password and pairing members such as CurrentService, PrevService, _theOther,
    /// _requestedAction, _widget, Password and IsLocked are inherited from PimsWorkspaceViewModel,
    /// since this class declares none of them and reads them throughout.
    /// </summary>
    class MyDiaryWorkspaceViewModel : PimsWorkspaceViewModel
    {
        public const int PCSYNC_LOCK_MYDIARY = 8388608;

        #region Fields
        /// <summary>
        /// Holds the MyDiaryData last handed to RefreshContent. Every Get*Items query,
        /// IsCheckedItems and the save paths read it, and DeviceBGColor and the deco merges reach
        /// into the paired workspace's copy of this field. It starts as an empty repository;
        /// RefreshContent replaces it, and with null when its argument is not MyDiaryData.
        /// </summary>
        private MyDiaryData _data = new MyDiaryData();

        /// <summary>
        /// Backing field for ContentViewModel. It stays null until the first RefreshContent call,
        /// and until then the count and IsDataChanged members fall back to local values or false.
        /// </summary>
        private MyDiaryListViewModel _viewModel;

        /// <summary>
        /// Style applied to whichever list is currently shown. The three fields below remember the
        /// last style chosen for the diary, anylog and mission views, so ChangeViewType can restore
        /// it when the user returns to that view.
        /// </summary>
        private MyDiaryListItemStyle _itemType = MyDiaryListItemStyle.ThumnailItem;
        private MyDiaryListItemStyle _diaryItemType = MyDiaryListItemStyle.ThumnailItem;
        private MyDiaryListItemStyle _anylogItemType = MyDiaryListItemStyle.ThumnailItem;
        private MyDiaryListItemStyle _missionItemType = MyDiaryListItemStyle.ThumnailItem;
        /// <summary>
        /// Local counts read only while ContentViewModel is null; once the list view model exists,
        /// the count properties read its values instead.
        /// </summary>
        private int _todayCount;
        private int _diaryCount;
        private int _anylogCount;
        /// <summary>
        /// _todayDate is captured once at construction and never refreshed, so SetToday returns to
        /// the day the tab was created. _currentDate is the day moved back and forth by PreviewDate
        /// and NextDate.
        /// </summary>
        private DateTime _todayDate = DateTime.Now;
        private DateTime _currentDate = DateTime.Now;

        /// <summary>
        /// Kept in a field so the same delegate instance that was subscribed in the constructor is
        /// held by this object; only device tabs create it.
        /// </summary>
        private WidgetEventHandler _widgetEventHandler;
        private bool isViewMemo = false;
        /// <summary>
        /// Created unsignalled; fileJob_JobEnd sets it when a file job reports its end, releasing
        /// anything waiting on it.
        /// </summary>
        private ManualResetEvent FileJob = new ManualResetEvent(false);


        /// <summary>
        /// Backing field for DiaryViewType. RefreshContent copies it onto the list view model, so
        /// the shown list type survives each data refresh.
        /// </summary>
        public DiaryType _diaryViewType;
        /// <summary>
        /// Starts true. RefreshContent sets it to true for device tabs and copies the service's own
        /// flag for standalone ones.
        /// </summary>
        private bool _saveButtonActive = true;

        #endregion

        #region Constructor
        /// <summary>
        /// Sets the TabName of the tab that will be created
        /// </summary>
        public MyDiaryWorkspaceViewModel(IPimsWidget pimsWidget, string tabDisplayName, bool isDeviceTab)
            : base(pimsWidget)
        {
            _isDeviceTab = isDeviceTab;
            DisplayName = tabDisplayName;

            _deviceProfileCategory = CalleVex.Common.Util.PROFILECATEGORY_DEVICE.FEATURE_TYPE_MYDIARY;

            // Only device tabs listen for widget events, and those events drive the periodic
            // external memory reload in OnWidgetEventCalled.
            if (isDeviceTab)
            {
                _widgetEventHandler = new WidgetEventHandler(this.OnWidgetEventCalled);
                WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
            }

        }
        #endregion

        #region Public Property

        /// <summary>
        /// ViewDataTitle 토글을 위한 변수
        /// </summary>
        public bool IsViewMemo
        {
            get { return isViewMemo; }
            set
            {
                isViewMemo = value;
                OnPropertyChanged("IsViewMemo");

                // Requires ContentViewModel to exist: the value is forwarded to it after the
                // change notification, so setting this before RefreshContent has run throws.
                ContentViewModel.IsViewMemo = value;
            }
        }

        /// <summary>
        /// Builds "ModelName (suffix)". The suffix is the not-supported text when State is
        /// NOT_SUPPORT, otherwise the phone number when there is one, and nothing otherwise. For a
        /// model named M1 with a phone number the result is "M1 (" plus the number plus ")"; with
        /// neither, it is just "M1".
        /// </summary>
        public string CurrentServiceDisplayName
        {
            get
            {
                String dispName = CurrentService.ModelName;
                if (State == CalleVex.Common.Interfaces.DeviceDataService.ServiceState.NOT_SUPPORT)
                {
                    dispName += " (";
                    dispName += CalleVex.Common.Resources.Res.CMN_NotSupport;
                }
                else if (!string.IsNullOrEmpty(CurrentService.PhoneNumber))
                {
                    dispName += " (";
                    dispName += CurrentService.PhoneNumber;
                }

                // The closing bracket is decided by finding "(" anywhere in the text, so it also
                // follows a model name that itself contains "(", even when no suffix was added.
                if (dispName.Contains("("))
                    dispName += ")";

                return dispName;
            }
        }

        /// <summary>
        /// Both date strings use yyyy-MM-dd, so with four-digit years they sort and compare as text
        /// in date order.
        /// </summary>
        public string Today
        {
            get
            {
                return _todayDate.ToString("yyyy-MM-dd");
            }
        }

        public string CurrentDateString
        {
            get
            {
                return _currentDate.ToString("yyyy-MM-dd");
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// AddDays handles month and year boundaries, so stepping back from the first day of a
        /// month lands on the last day of the previous month.
        /// </summary>
        public void PreviewDate()
        {
            _currentDate = _currentDate.AddDays(-1);
            OnPropertyChanged("CurrentDate");
        }

        public void NextDate()
        {
            _currentDate = _currentDate.AddDays(1);
            OnPropertyChanged("CurrentDate");
        }

        /// <summary>
        /// Jumps back to the date captured in _todayDate at construction, not to the current clock.
        /// </summary>
        public void SetToday()
        {
            _currentDate = _todayDate;
            OnPropertyChanged("CurrentDate");
        }

        /// <summary>
        /// The getter prefers the list view model's live count. The setter only updates the local
        /// fallback, and raises a change only when the value differs. So once ContentViewModel
        /// exists, a value set here is not what the getter returns.
        /// </summary>
        public int TodayCount
        {
            get
            {
                if (ContentViewModel != null)
                    return ContentViewModel.TodayCount;
                else
                    return _todayCount;
            }
            set
            {
                if (_todayCount != value)
                {
                    _todayCount = value;
                    OnPropertyChanged("TodayCount");
                }
            }
        }

        /// <summary>
        /// Same fallback rule as TodayCount, reading the diary count from the list view model when
        /// it exists.
        /// </summary>
        public int DiaryCount
        {
            get
            {
                if (ContentViewModel != null)
                    return ContentViewModel.DiaryCount;
                else
                    return _diaryCount;
            }
            set
            {
                if (_diaryCount != value)
                {
                    _diaryCount = value;
                    OnPropertyChanged("DiaryCount");
                }
            }
        }

        /// <summary>
        /// Same fallback rule, reading AnylogCount from the list view model; note that the property
        /// here is spelled AnyLogCount.
        /// </summary>
        public int AnyLogCount
        {
            get
            {
                if (ContentViewModel != null)
                    return ContentViewModel.AnylogCount;
                else
                    return _anylogCount;
            }
            set
            {
                if (_anylogCount != value)
                {
                    _anylogCount = value;
                    OnPropertyChanged("AnyLogCount");
                }
            }
        }

        /// <summary>
        /// Reads through CurrentService, so it throws when no service is bound.
        /// </summary>
        public IDeviceConnection DeviceConnection
        {
            get
            {
                return CurrentService.DeviceConnection;
            }
        }

        public DiaryType DiaryViewType
        {
            get { return _diaryViewType; }
            set
            {
                _diaryViewType = value;
                OnPropertyChanged("DiaryViewType");
            }
        }

        /// <summary>
        /// The setter copies IsDevice into each new list view model so it knows which kind of tab
        /// holds it. It dereferences the value, so null cannot be assigned.
        /// </summary>
        public MyDiaryListViewModel ContentViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                _viewModel.IsDevice = IsDevice;
                OnPropertyChanged("ContentViewModel");
            }
        }

        /// <summary>
        /// Exposes the list view model to the base class and to the paired workspace;
        /// OnStateChangedHandler tests the other side's value for null before refreshing.
        /// </summary>
        public override ViewModelBase RefViewModel
        {
            get { return ContentViewModel; }
        }

        /// <summary>
        /// Rebuilds the shown lists from the content's repository.
        /// </summary>
        private void RefreshView()
        {
            // Does nothing until RefreshContent has created the content view model.
            if (ContentViewModel != null)
            {
                ContentViewModel.RefreshItemVMs();
            }
        }

        public String TabName
        {
            get { return DisplayName; }
        }

        public MyDiaryListItemStyle ItemType
        {
            get { return _itemType; }
            set
            {
                _itemType = value;
                OnPropertyChanged("ItemType");
            }
        }

        public MyDiaryListItemStyle DiaryItemType
        {
            get { return _diaryItemType; }
            set
            {
                _diaryItemType = value;
                OnPropertyChanged("DiaryItemType");
            }
        }

        public MyDiaryListItemStyle AnylogItemType
        {
            get { return _anylogItemType; }
            set
            {
                _anylogItemType = value;
                OnPropertyChanged("AnylogItemType");
            }
        }

        public MyDiaryListItemStyle MissionItemType
        {
            get { return _missionItemType; }
            set
            {
                _missionItemType = value;
                OnPropertyChanged("MissionItemType");
            }
        }

        /// <summary>
        /// Delegates to the list view model, which tracks edits. It reads false when there is none,
        /// and the stored value is then dropped, but the change notification is raised in both
        /// cases.
        /// </summary>
        public override bool IsDataChanged
        {
            get
            {
                if (null == ContentViewModel)
                    return false;

                return ContentViewModel.IsDataChanged;
            }
            set
            {
                if (ContentViewModel != null)
                {
                    ContentViewModel.IsDataChanged = value;
                }

                OnPropertyChanged("IsDataChanged");
            }
        }

        public bool SaveButtonActive
        {
            get { return _saveButtonActive; }
            set
            {
                _saveButtonActive = value;
                OnPropertyChanged("SaveButtonActive");
            }
        }
        #endregion

        #region WidgetEvent

        /// <summary>
        /// Handles widget-wide events on device tabs only. It ignores everything but the
        /// main-destination REFRESH_DEVICE_BROWSER event and skips when no service is bound or the
        /// service is still loading. The rest runs through the application dispatcher at normal
        /// priority, so the drive reload happens on the UI thread.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.MAIN && args.EventName == WidgetEventName.REFRESH_DEVICE_BROWSER) // 폰 연결 및 폰 메모리 상태를 주기적으로 확인하기 위한 조건문
            {
                if (CurrentService == null)
                    return;

                if (CurrentService.State == ServiceState.LOADING)
                    return;

                // The as-cast gives null for other argument types. The queued lambda reads
                // rdArgs.DeviceConnection, so this event must carry RefreshDeviceBrowserArgs.
                RefreshDeviceBrowserArgs rdArgs = args as RefreshDeviceBrowserArgs;

                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    // Reloads only when internal memory has loaded, external memory has not, and
                    // the refreshed connection is the SD volume. Once IsLoadedExternalMemory is
                    // true, further refresh events do nothing here.
                    if (!_data.IsLoadedExternalMemory && _data.IsLoadedInternalMemory &&
                        rdArgs.DeviceConnection.VolumeInfo == VolumeInfo.SD_MEMORY)
                    {
                        CurrentService.ReLoadDrive(rdArgs.DeviceConnection);
                    }
                }));
            }
        }
        #endregion

        public MessageBoxResult MessageBoxPopupWrapper(Object owner, TypedMessagePanel.MessageType type, String message, String title, MessageBoxOption option)
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(owner, type, message, title, option);

            return result;
        }

        /// <summary>
        /// Shows an OK-only warning over the main view, with the device name filled into the
        /// not-supported text.
        /// </summary>
        private void NotSupportModelPopup(String deviceName)
        {
            MessageBoxPopupWrapper(MyDiaryWidget.GetMainView(), TypedMessagePanel.MessageType.MSG_WARNING, String.Format(Res.SCH_MainWnd_NotSupportSche, deviceName), "", MessageBoxOption.OK);
        }

        public TransferResult Result { get; set; }

        /// <summary>
        /// Delete, Modified, Insert된 내역들을 저장한 저장소를 초기화함
        /// </summary>
        private void ClearChangedRepository()
        {
            // Empties all four lists of the list view model's change log in place;
            // ContentViewModel must already exist.
            ContentViewModel.ChangedRepository.AnyLogList.Clear();
            ContentViewModel.ChangedRepository.MissionList.Clear();
            ContentViewModel.ChangedRepository.TodayList.Clear();
            ContentViewModel.ChangedRepository.DiaryList.Clear();
        }

        #region Public Event
        public event EventHandler OnWorkspaceChanged;

        /// <summary>
        /// Raises OnWorkspaceChanged with this workspace in WorkspaceArgs before running the base
        /// handling.
        /// </summary>
        public override void OnSelectionChanged()
        {
            WorkspaceArgs args = new WorkspaceArgs();
            args.Workspace = this;

            // The delegate is copied to a local first, so an unsubscribe between the null test and
            // the call cannot leave a null delegate to invoke.
            EventHandler handler = this.OnWorkspaceChanged;
            if (handler != null)
            {
                handler(this, args);
            }

            base.OnSelectionChanged();
        }
        #endregion

        #region Event         

        /// <summary>
        /// Reacts to service state changes for this tab. DATA_CHANGING and LOADING open a modal
        /// progress popup whose Cancel asks the service to stop. DATA_SAVED refreshes views, clears
        /// edit logs after a normal save and turns the result into a response event. ERROR and
        /// DEVICE_IN_USE reset the memory-loaded flags and defer to the base. Afterwards it queues
        /// _afterStateChanged at idle priority, disposes finished standalone services and re-raises
        /// State when this service is current.
        /// </summary>
        public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            if (state == ServiceState.DATA_CHANGING)
            {
                bool bDevice = false;
                String saveType = "";

                if (_requestedAction != null)
                {
                    saveType = bDevice ? Res.MYD_TrasferingToDevice : _widget.PimsRes.pc_saving;
                }
                else
                {
                    saveType = bDevice ? _widget.PimsRes.device_saving : _widget.PimsRes.pc_saving;
                }

                bDevice = service.DeviceConnection != null ? true : false;
                // Device targets show their phone number in the popup; file targets show an empty
                // one.
                String phoneNumber = bDevice ? service.PhoneNumber : "";
                String modelName = service.DisplayName;

                // Easy start mode shows no progress popup, so cancelling is not possible there.
                if (_isEasyStartMode != true)
                {
                    ProgressDlgResult ret = this.ProgressPopup(this.PimsType, WorkType.Saving,
                                                               bDevice ? SavingTargetType.Device : SavingTargetType.Pc,
                                                               saveType, modelName, phoneNumber, null, null);

                    // ProgressPopup returns when the popup closes. On Cancel, whichever branch
                    // matches, RequestCancelData reaches the service that raised this state,
                    // because CurrentService is used only when it is that same service.
                    if (ret == ProgressDlgResult.Cancel)
                    {
                        //취소할 때는 그 서비스에 취소요청한다.
                        if (CurrentService == null)
                            service.RequestCancelData();

                        else if (CurrentService == service)
                            CurrentService.RequestCancelData();

                        else
                            service.RequestCancelData();
                    }
                }
            } /* if (state == ServiceState.DATA_CHANGING)*/
            else if (state == ServiceState.LOADING)
            {
                // Loading uses the same popup; the loading text depends on whether the service has
                // a device connection.
                bool bDevice = service.DeviceConnection != null ? true : false;
                String loadType = bDevice ? _widget.PimsRes.device_loading : _widget.PimsRes.pc_loading;
                String phoneNumber = bDevice ? service.PhoneNumber : "";
                if (_isEasyStartMode != true)
                {
                    ProgressDlgResult ret = this.ProgressPopup(this.PimsType, WorkType.Loading,
                                                               bDevice ? SavingTargetType.Device : SavingTargetType.Pc,
                                                               loadType, service.DisplayName, phoneNumber, null, null);

                    if (ret == ProgressDlgResult.Cancel)
                    {
                        // Only device-type workspaces cancel a load. After the cancel they fall
                        // back to PrevService when it differs from CurrentService, and clear
                        // PrevService so the fallback happens once.
                        if (this.PimsType == ePIMSAppType.DEVICE)
                        {
                            //취소할 때는 그 서비스에 취소요청한다.

                            if (CurrentService == null)
                                service.RequestCancelData();

                            else if (CurrentService == service)
                                CurrentService.RequestCancelData();

                            else
                                service.RequestCancelData();

                            if (PrevService != null && PrevService != CurrentService)
                            {
                                CurrentService = PrevService;
                                PrevService = null;
                            }
                        }
                    }
                }

            } /* else if (state == ServiceState.LOADING) */
            else if (state == ServiceState.DATA_SAVED)
            {
                // DATA_SAVED must carry DiarySavedEventArgs in DiaryResult; the direct cast throws
                // on any other type.
                DiarySavedEventArgs dsEvtArg = (DiarySavedEventArgs)service.DiaryResult;

                #region StandAlone
                // Standalone tabs: a need-sync-check response with a pending action is forwarded
                // and ends here, and any other response is handled by the base and ends here. A
                // need-sync-check response with no pending action falls through to the device
                // handling below.
                if (!IsDevice) //StandAlone
                {
                    if (dsEvtArg.Response == ServiceResponseType.DATA_NEED_SYNC_CHECK)
                    {
                        // THUNDER-11301 표준자동입력에서 수신자에게 SMS 보내기 처리중 메시지가 안나옴
                        if (_requestedAction != null)
                        {
                            // _requestedAction is cleared before the event is raised, so a handler
                            // that starts a new request inside RaiseResponseEvent does not have it
                            // wiped afterwards.
                            LocalEventArgs evtArgs = new LocalEventArgs();
                            evtArgs.action = _requestedAction.type;
                            evtArgs.data = _requestedAction.data;
                            evtArgs.service = service;
                            evtArgs.closingResponse = dsEvtArg.Args.closingResponse;
                            evtArgs.serviceResponse = dsEvtArg.Response;
                            _requestedAction = null;
                            this.RaiseResponseEvent(evtArgs); // LocalResponseEvent 로 넘어감
                            // Returning here also skips the idle callback, the standalone disposal
                            // and the State notification at the end of this method.
                            return;
                        }
                    }
                    else // Not Mass Sync
                    {
                        base.OnStateChangedHandler(service, state, e);
                        // As above, the base handler's result ends the method, so the tail steps
                        // below do not run for this path.
                        return;
                    }
                }
                #endregion

                #region Device

                // When the paired workspace owns the saved service and already has a view, this
                // tab reloads the service's current items, so it shows what was just written.
                if (_theOther.Services.Contains(service) && _theOther.RefViewModel != null) // device ver
                {
                    RefreshContent(service.GetItems());
                }

                // Only a normal save of the widget's current service clears the dirty flag and the
                // change log; a save with any other response leaves both as they are.
                if (dsEvtArg.Response == ServiceResponseType.DATA_SAVED_NORMAL && _widget.IsCurrentService(service))
                {
                    this.IsDataChanged = false;

                    // THUNDER-12392 기기반영 후 편집 내역이 남아있음
                    ClearChangedRepository();
                }

                // Closes the progress popup that DATA_CHANGING opened.
                ProgressClose();

                if (IsDevice)
                    RefreshView();

                CalleVex.Common.Interfaces.DeviceDataService.ServiceEventArgs sevnArgs = e as CalleVex.Common.Interfaces.DeviceDataService.ServiceEventArgs;

                // A DEVICE_IN_USE error drops the pending request. If the connection is still
                // open, the user is told the phone is busy and a fresh load is requested.
                if (null != sevnArgs && SerivceErrorReason.DEVICE_IN_USE == sevnArgs.err)
                {
                    this._requestedAction = null;

                    if (service.DeviceConnection.OpenState == OpenState.OPEN) //연결은 되어있으나 사용자가 폰을 사용 중
                    {
                        WidgetEventAgent.MessageBoxPopup(_widget.Main, Res.CMN_DeviceInUse);
                        service.RequestLoadData();
                    }
                }
                else
                {
                    #region Device

                    // A pending request gets its response, with the closing response copied from
                    // the save result.
                    if (_requestedAction != null)
                    {
                        LocalEventArgs evtArgs = new LocalEventArgs();
                        evtArgs.action = _requestedAction.type;
                        evtArgs.data = _requestedAction.data;
                        evtArgs.service = service;
                        evtArgs.closingResponse = dsEvtArg.Args.closingResponse;
                        evtArgs.serviceResponse = dsEvtArg.Response;
                        _requestedAction = null;
                        RaiseResponseEvent(evtArgs);
                    }
                    else
                    {
                        // With no pending request, a save that finishes outside the start screen
                        // still raises a SEND response, so listeners learn that it completed.
                        if (_requestedAction == null && PimsType != ePIMSAppType.STARTSCREEN)
                        {
                            LocalEventArgs evtArgs = new LocalEventArgs();
                            evtArgs.action = ActionType.SEND;
                            evtArgs.service = service;
                            evtArgs.serviceResponse = dsEvtArg.Response;
                            _requestedAction = null;
                            RaiseResponseEvent(evtArgs);
                        }
                    }
                    #endregion
                }
                #endregion


            }
            else
            {
                // ERROR and DEVICE_IN_USE reset both memory-loaded flags, so the reload condition
                // in OnWidgetEventCalled no longer holds. The method then returns after the base
                // handler and skips the tail below.
                if (state == ServiceState.ERROR || state == ServiceState.DEVICE_IN_USE) //취소 하거나, Error가 나서 끝났을때!
                {
                    _data.IsLoadedExternalMemory = false;
                    _data.IsLoadedInternalMemory = false;

                    base.OnStateChangedHandler(service, state, e);
                    return;
                }

                base.OnStateChangedHandler(service, state, e);

            }

            // _afterStateChanged runs later at ApplicationIdle priority, after pending rendering
            // and input, so it sees the state this handler has already applied.
            if (_afterStateChanged != null)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new System.Action(delegate()
                {
                    _afterStateChanged();
                }));
            }

            // Standalone services are disposed once their state is DATA_SAVED or DATA_CHANGED,
            // after the events above have been raised.
            if (service.IsStandAlone &&
                (service.State == ServiceState.DATA_SAVED
                  || service.State == ServiceState.DATA_CHANGED))
            {
                base.Log(string.Format("Disposing standalone service:{0}", service.DisplayName));
                ((IDisposable)service).Dispose();
            }

            // State is re-raised only for the widget's current service, or when none is set, and
            // only for states IsStateNeededToUpdateUI accepts. Other services' changes do not
            // repaint this tab.
            if (_widget.IsCurrentService(service) || _widget.CurrentService == null)
            {
                if (IsStateNeededToUpdateUI(service.State))
                {
                    OnPropertyChanged("State");
                }
            }
        }



        /// <summary>
        /// 닫기 파일 서비스 에러 처리 여부를 결정하기 위한 이벤트 THUNDER-12472
        /// 기존에는 서비스의 DATA_LOADED, DATA_SAVED만 처리하도록 되어 있음
        /// Main position -> MyDiaryWorkspaceViewModel::OnStateChangedHandler-DATA_CHANGING
        /// </summary>
        /// <param name="service"></param>
        /// <param name="e"></param>
        public override void OnNotifyHandler(IService service, ServiceEventArgs e)
        {
            // THUNDER-12472 그 외의 사항에는 표준자동입력 저장 처리중에서 창이 닫히지 않아 강제로 창을 닫고 응답을 보내기 위한 로직
            if (e.closingResponse == ClosingResponseType.CLOSED_NOT_SAVED)
            {
                // A file service closing without saving closes the progress popup and sends a SEND
                // response marked CLOSED_NOT_SAVED. The response carries the pending request's
                // data when there is one; _requestedAction itself is left as it is.
                ProgressClose();
                LocalEventArgs evtArgs = new LocalEventArgs();
                evtArgs.action = ActionType.SEND;
                evtArgs.data = _requestedAction != null ? _requestedAction.data : null;
                evtArgs.service = service;
                evtArgs.closingResponse = ClosingResponseType.CLOSED_NOT_SAVED;
                this.RaiseResponseEvent(evtArgs);
            }
            else
            {
                base.OnNotifyHandler(service, e);
            }


            // Logged for every notification, whichever branch ran.
            System.Diagnostics.Trace.WriteLine(String.Format("IsDevice:{0},ClosingActionType:{1},closingResponse:{2}", IsDevice, e.ClosingAction, e.closingResponse));
        }
        #endregion

        #region Method
        /// <summary>
        /// View에게 보여줄 데이터를 넘겨줌
        /// 현재 View는 MyDiaryData의 Repository를 보여주고 있음
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool RefreshContent(object data)
        {
            // First block: creates the list view model on first use and hooks ChangeIsDataChanged,
            // so edits re-raise IsDataChanged on this tab. It also gives the list view model an
            // empty repository when it lacks one.
            try
            {
                if (null == ContentViewModel)
                {

                    ContentViewModel = new MyDiaryListViewModel();
                    ContentViewModel.ChangeIsDataChanged += new EventHandler(ContentViewModel_ChangeIsDataChanged); // THUNDER-11213 변경이력 추가 저장 데이터수가 표시되지 않음
                    ContentViewModel.TabName = TabName;



                }

                if (ContentViewModel.Repository == null)
                {
                    ContentViewModel.Repository = new MyDiaryData();

                }


                // Device tabs can always save. Standalone tabs take the service's save flag, lock
                // when the service holds a non-empty password, and unlock when it holds none.
                if (IsDevice)
                {
                    SaveButtonActive = true;

                }
                else
                {
                    SaveButtonActive = CurrentService.SaveButtonActive;

                    if (CurrentService.InputPassword != null && CurrentService.InputPassword.Length > 0)
                    {
                        if (IsLocked == false)
                        {
                            IsLocked = true;

                        }
                    }
                    else
                    {
                        IsLocked = false;

                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);

            }

            try
            {
                // data must be MyDiaryData. Any other value sets both _data and the repository to
                // null, and the exception from the count checks below is traced and swallowed.
                _data = data as MyDiaryData;


                ContentViewModel.Repository = _data;

                // Clears each "all checked" flag whose list is now empty, so a header checkbox
                // does not stay ticked over an empty list.
                if (_data.TodayList.Count == 0 && ContentViewModel.TodayAllChecked == true)
                    ContentViewModel.TodayAllChecked = false;

                if (_data.MissionList.Count == 0 && ContentViewModel.MissionAllChecked)
                    ContentViewModel.MissionAllChecked = false;

                if (_data.DiaryList.Count == 0 && ContentViewModel.DiaryAllChecked == true)
                    ContentViewModel.DiaryAllChecked = false;

                if (_data.AnyLogList.Count == 0 && ContentViewModel.AnylogAllChecked == true)
                    ContentViewModel.AnylogAllChecked = false;



                if (CurrentService != null)
                {
                    ContentViewModel.DisplayName = CurrentService.DisplayName;
                }

                //THUNDER-24281 서비스 상태(LOADED,SAVED,ERROR,MAX) 에 따라  다이어리,메모 타입이 바뀌지 않음
                ContentViewModel.DiaryViewType = DiaryViewType;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            return true;
        }

        #region Delete

        /// <summary>
        /// Removes the first mission with the given MissionIndex. The break right after Remove is
        /// required, because changing the collection inside foreach would make the next step throw.
        /// Nothing happens when no mission has that index.
        /// </summary>
        private void DeleteMissionIndex(MissionItems MissionList, int index)
        {
            foreach (Mission mis in MissionList)
            {
                if (mis.MissionIndex == index)
                {
                    MissionList.Remove(mis);
                    break;
                }

            }
        }

        #endregion

        /// <summary>
        /// 병합 작업을 수행 THUNDER-12438
        /// src => loaded data
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dst"></param>
        /// <returns></returns>
        public override Object MergeDatas(Object src, Object dst, IPimsProfile profiel, ref int AddedNumber)
        {
            #region ready source
            // src is the loaded data and dst the target's data. The loaded side is cloned, so
            // modes and indexes are set on the copy, while dst items are changed in place and dst
            // is switched to NORMAL mode first. Some dst items are placed straight into the
            // result, so the result and dst share them.
            MyDiaryData srcData = src as MyDiaryData;
            MyDiaryData changedRepository = srcData.Clone() as MyDiaryData;
            MyDiaryData dstData = dst as MyDiaryData;
            MyDiaryData mergedData = new MyDiaryData();
            dstData.ChangeMode(OperationMode.NORMAL);
            // The result takes the loaded side's target memory and widget path.
            mergedData.TargetMemory = srcData.TargetMemory;
            mergedData.WidgetPath = srcData.WidgetPath;

            #endregion
            //calendar inserted
            #region Calendar


            DuplicateDataCheckPopup.SaveType checkProcessType = new DuplicateDataCheckPopup.SaveType(DuplicateDataCheckPopup.ProcessType.None, false);
            // checkProcessType starts as None and not applied to all. It keeps the user's last
            // choice across items, and once the popup returns a choice marked IsAll, later
            // duplicates reuse it without asking. Choosing Cancel aborts the whole merge with
            // null.
            if (changedRepository.TodayList.Count > 0)
            {
                foreach (TodayItem srcToday in changedRepository.TodayList)
                {
                    // An item is a duplicate when dst holds the same today kind with equal text
                    // and matching date, by CheckDuplication's rules.
                    if (CheckDuplication(DiaryType.CALENDAR, srcToday, dstData))  //true인 경우 이벤트명, 날짜, 또는 내용, 날짜 모두 같음
                    {
                        if (!checkProcessType.IsAll) //모두적용이 아닌 경우에만 동작하도록 조건 추가
                        {
                            checkProcessType = DuplicateDataCheckPopup.Popup(MyDiaryWidget.GetMainView(), srcToday);

                            if (checkProcessType.Type == DuplicateDataCheckPopup.ProcessType.Cancel)
                                return null;
                        }
                    }
                    // GetTodayItem matches by the same rules, so an item that is not a duplicate
                    // has no target and is inserted as new.
                    TodayItem targetToday = GetTodayItem(dst as MyDiaryData, srcToday);

                    if (targetToday == null)
                    {
                        //THUNDER-12790 MyDiary 병합작업 버튼을 눌렀을때 오늘일정,~  
                        srcToday.Mode = OperationMode.INSERT;
                        mergedData.TodayList.Add(srcToday);
                        continue;
                    }
                    else
                    {
                        // For an existing match, AddNew inserts the loaded item as another entry.
                        // OverWrite copies it into the dst item and sends that item as an UPDATE.
                        // With any other choice, such as None, the loaded item is left out of the
                        // result.
                        if (checkProcessType.Type == DuplicateDataCheckPopup.ProcessType.AddNew)
                        {
                            srcToday.Mode = OperationMode.INSERT;
                            mergedData.TodayList.Add(srcToday);
                            continue;
                        }
                        else if (checkProcessType.Type == DuplicateDataCheckPopup.ProcessType.OverWrite)
                        {
                            targetToday.Update(srcToday);
                            targetToday.Mode = OperationMode.UPDATE;
                            mergedData.TodayList.Add(targetToday);
                            continue;
                        }
                    }
                }

            }
            #endregion


            #region Mission
            // Missions live in numbered slots. srcNumber counts dst missions with blank content
            // (free slots), and dstNumber counts loaded missions with content. When incoming
            // missions outnumber free slots, the user is asked whether to overwrite. Each branch
            // below renumbers MissionIndex and Title and sets INSERT or UPDATE, depending on which
            // side is version 1 or 2.
            if (changedRepository.MissionList.Count > 0)
            {
                int srcNumber = 0, dstNumber = 0;
                int insertedNumber = 0;
                bool overWrite = false;

                // When dst's MissionCount is zero, three new missions are added to its list before
                // the slots are counted.
                if (dstData.MissionCount == 0)
                {
                    dstData.MissionList.Add(new Mission());
                    dstData.MissionList.Add(new Mission());
                    dstData.MissionList.Add(new Mission());
                }

                foreach (Mission src_ in dstData.MissionList)
                {
                    if (src_.Content.Equals(""))
                        srcNumber++;
                }
                foreach (Mission dst_ in changedRepository.MissionList)
                {
                    if (!dst_.Content.Equals(""))
                        dstNumber++;
                }
                // The overwrite question is asked only when free slots are fewer than incoming
                // missions and MissionCount is not zero; with one free slot and three incoming
                // missions it is asked.
                if (srcNumber < dstNumber && dstData.MissionCount != 0)
                {
                    if (MessageBoxResult.Yes == WidgetEventAgent.MessageBoxPopup(this, Res.MYD_MSG_MISSION_OVERWRITE, MessageBoxOption.YESNO))
                        overWrite = true;
                }

                // The loaded version comes from its device profile, or from its first mission when
                // the profile says 0. Reading MissionList[0] is covered by the Count > 0 test
                // above.
                int version = 1;
                if (changedRepository.DeviceInfo.MissionInfo.Version != 0)
                {
                    version = changedRepository.DeviceInfo.MissionInfo.Version;
                }
                else
                {
                    version = changedRepository.MissionList[0].Version;
                }

                // Both sides are version 2.
                if (version == 2 && dstData.DeviceInfo.MissionInfo.Version == 2)
                {
                    int realNumber = 1;
                    // Enough free slots: existing missions with content move up by the incoming
                    // count and become UPDATEs, and incoming ones take 1, 2, ... as INSERTs. With
                    // one dst mission at index 1 and two incoming missions, the dst mission
                    // becomes 3 and the incoming ones become 1 and 2.
                    if (srcNumber >= dstNumber)
                    {
                        foreach (Mission mis in dstData.MissionList)
                        {
                            if (!mis.Content.Equals(""))
                            {
                                mis.MissionIndex = mis.MissionIndex + dstNumber;
                                mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                mis.Mode = OperationMode.UPDATE;
                                mergedData.MissionList.Add(mis);
                            }
                            insertedNumber++;
                        }
                        foreach (Mission mis in changedRepository.MissionList)
                        {
                            if (!mis.Content.Equals(""))
                            {
                                mis.MissionIndex = realNumber;
                                mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                realNumber++;
                                mis.Mode = OperationMode.INSERT;
                                mergedData.MissionList.Add(mis);
                            }

                        }
                    }
                    else
                    {
                        //미션 덮어씌우기
                        int count = srcNumber;
                        if (count < 0)
                            count = -count;

                        // Too few free slots: walking backwards, the last srcNumber incoming
                        // missions with content take indexes srcNumber down to 1, and count ends
                        // one past them. With one free slot and incoming A, B, C all holding
                        // content, C becomes 1 and count is 2.
                        int realversion = count;

                        count++;

                        /*
                         * THUNDER-11048: 당신의 하루 내용은 유지 되면서 누락이 없는 Logic으로 구현
                         * 표준자동입력에 저장된 미션을 덮어써 쓰는 코드
                         * */

                        for (int i = changedRepository.MissionList.Count - 1; i >= 0; i--)
                        {
                            if (realversion == 0)
                                break;

                            Mission mis = changedRepository.MissionList[i];
                            if (!mis.Content.Equals(""))
                            {
                                mis.MissionIndex = realversion;
                                mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                mis.Mode = OperationMode.INSERT;
                                realversion--;
                                mergedData.MissionList.Add(mis);
                                insertedNumber++;
                            }
                        }

                        //미션 덮어씌우기
                        if (overWrite)
                        {
                            // On overwrite, incoming missions from the start of the list take
                            // count, count + 1, ... until count passes dstNumber. In the example A
                            // becomes 2, B becomes 3, and count ends at 4.
                            for (int i = 0; i < changedRepository.MissionList.Count; i++)
                            {
                                /*
                                 * (THUNDER-10825) 미션 불러오기 후 덮어쓰기 시 생성일 누락되는 현상
                                 * 2014-02-26 [THUNDER-13831] 표준자동입력에 저장 된 미션을 로드 후 모든 미션 덮어쓰기 시, 일부 미션 사라짐
                                 */

                                if (count > dstNumber)
                                    break;

                                Mission mis = changedRepository.MissionList[i];
                                if (!mis.Content.Equals(""))
                                {
                                    mis.MissionIndex = count;
                                    mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                    mis.Mode = OperationMode.INSERT;
                                    count = count + 1;
                                    mergedData.MissionList.Add(mis);
                                    insertedNumber++;
                                }
                            }
                        }

                        // Existing missions with content fill the top indexes, from the end of dst
                        // downwards, while srcCount is at least count. Without overwrite in the
                        // example (count 2, dst X, Y, blank), Y becomes 3 and X becomes 2. With
                        // overwrite, count is 4 and no dst mission is kept.
                        int srcCount = dstData.MissionList.Count;
                        for (int i = dstData.MissionList.Count - 1; i >= 0; i--)
                        {
                            if (srcCount < count)
                                break;

                            Mission mis = dstData.MissionList[i];
                            if (!mis.Content.Equals(""))
                            {
                                mis.MissionIndex = srcCount;
                                mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                srcCount--;
                                mis.Mode = OperationMode.UPDATE;
                                mergedData.MissionList.Add(mis);
                            }
                        }
                    }
                }
                else if (version == 1 && dstData.DeviceInfo.MissionInfo.Version == 2)
                {
                    // A version 1 source is merged into a version 2 dst, so every mission placed
                    // below is marked version 2.
                    int realNumber = 1;
                    // Enough free slots: incoming missions take 1, 2, ... as INSERTs, then
                    // existing ones continue the numbering as UPDATEs until the number would pass
                    // dst's list size. With dst X, blank, blank and incoming A, A becomes 1 and X
                    // becomes 2.
                    if (srcNumber >= dstNumber)
                    {
                        foreach (Mission mis in changedRepository.MissionList)
                        {
                            if (!mis.Content.Equals(""))
                            {
                                mis.MissionIndex = realNumber;
                                mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                mis.Version = 2;
                                realNumber++;
                                mis.Mode = OperationMode.INSERT;
                                mergedData.MissionList.Add(mis);
                                insertedNumber++;
                            }

                        }
                        foreach (Mission mis in dstData.MissionList)
                        {
                            if (realNumber > dstData.MissionList.Count)
                                break;

                            if (!mis.Content.Equals(""))
                            {
                                mis.MissionIndex = realNumber;
                                mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                mis.Version = 2;
                                realNumber++;
                                mis.Mode = OperationMode.UPDATE;
                                mergedData.MissionList.Add(mis);
                            }
                        }
                    }
                    else
                    {
                        // Too few free slots: incoming positions below srcNumber that hold content
                        // take numbers from 1 and are marked UPDATE. On overwrite, the rest, from
                        // the end back to position srcNumber, continue the numbering as INSERTs.
                        // Then dst missions continue it as UPDATEs.
                        for (int i = 0; i < srcNumber; i++)
                        {
                            Mission mis = changedRepository.MissionList[i];
                            if (!mis.Content.Equals(""))
                            {
                                mis.MissionIndex = realNumber;
                                mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                mis.Version = 2;
                                realNumber++;
                                mis.Mode = OperationMode.UPDATE;
                                mergedData.MissionList.Add(mis);
                                insertedNumber++;
                            }

                        }

                        //미션 덮어씌우기
                        if (overWrite)
                        {
                            for (int i = changedRepository.MissionList.Count - 1; srcNumber <= i; i--)
                            {
                                Mission mis = changedRepository.MissionList[i];
                                if (!mis.Content.Equals(""))
                                {
                                    mis.MissionIndex = realNumber;
                                    mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                    mis.Version = 2;
                                    realNumber++;
                                    mis.Mode = OperationMode.INSERT;
                                    mergedData.MissionList.Add(mis);
                                    insertedNumber++;
                                }
                            }
                        }

                        for (int i = realNumber - srcNumber; i < dstData.MissionList.Count; i++)
                        {
                            Mission mis = dstData.MissionList[i - 1];
                            if (!mis.Content.Equals(""))
                            {
                                mis.MissionIndex = realNumber;
                                mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                realNumber++;
                                mis.Version = 2;
                                mis.Mode = OperationMode.UPDATE;
                                mergedData.MissionList.Add(mis);
                            }
                        }
                    }
                }
                else if (version == 2 && dstData.DeviceInfo.MissionInfo.Version == 1)
                {
                    // checkMissionArr maps dst slots: true for a blank slot, false for one holding
                    // content. Existing missions with content go into the result as INSERTs under
                    // their own index.
                    bool[] checkMissionArr = new bool[dstData.MissionList.Count];

                    for (int i = 0; i < dstData.MissionList.Count; i++)
                    {
                        Mission mis = dstData.MissionList[i];
                        checkMissionArr[i] = true;
                        if (!mis.Content.Equals(""))
                        {
                            checkMissionArr[i] = false;
                            mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                            mis.Mode = OperationMode.INSERT;
                            mergedData.MissionList.Add(mis);
                        }
                    }

                    // Enough free slots: incoming missions, taken from the end, each fill the
                    // lowest blank slot j and get index j + 1, and the walk stops when no blank
                    // slot is left. With slots blank, X, blank and incoming A, B, B gets 1 and A
                    // gets 3.
                    if (srcNumber >= dstNumber)
                    {
                        for (int i = changedRepository.MissionList.Count - 1; i >= 0; i--)
                        {
                            Mission mis = changedRepository.MissionList[i];
                            if (!mis.Content.Equals(""))
                            {
                                int j;
                                for (j = 0; j < checkMissionArr.Length; j++)
                                {
                                    if (checkMissionArr[j] == true)
                                    {
                                        mis.MissionIndex = j + 1;
                                        mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                        mis.Version = 1;
                                        mis.Mode = OperationMode.INSERT;
                                        checkMissionArr[j] = false;
                                        mergedData.MissionList.Add(mis);
                                        insertedNumber++;
                                        break;
                                    }
                                }

                                if (checkMissionArr.Length <= j)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Too few free slots: incoming missions from the end fill blank slots in
                        // rising order, with t moving the search past the last slot used, and any
                        // merged mission already at that index is removed first. count records how
                        // many were placed.
                        int count = 0;
                        int t = 0;

                        for (int i = changedRepository.MissionList.Count - 1; 0 <= i; i--)
                        {
                            Mission mis = changedRepository.MissionList[i];
                            if (!mis.Content.Equals(""))
                            {
                                int j;
                                for (j = 0 + t; j < checkMissionArr.Length; j++)
                                {
                                    if (checkMissionArr[j] == true)
                                    {
                                        mis.MissionIndex = j + 1;
                                        mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                        DeleteMissionIndex(mergedData.MissionList, j + 1);
                                        mis.Version = 1;
                                        mis.Mode = OperationMode.INSERT;
                                        mergedData.MissionList.Add(mis);
                                        count = count + 1;
                                        t = j + 1;
                                        insertedNumber++;
                                        break;
                                    }
                                }

                                if (checkMissionArr.Length <= j)
                                    break;
                            }
                        }

                        // On overwrite, the first count incoming missions (counted from the end)
                        // are skipped as already placed. Each later one takes the lowest slot that
                        // held content, replaces the merged mission there and marks the slot used;
                        // the loop stops when no such slot remains.
                        if (overWrite)
                        {
                            for (int i = changedRepository.MissionList.Count - 1; 0 <= i; i--)
                            {
                                Mission mis = changedRepository.MissionList[i];
                                if (!mis.Content.Equals(""))
                                {
                                    if (count > 0)
                                    {
                                        count--;
                                        continue;
                                    }

                                    int j;
                                    for (j = 0; j < checkMissionArr.Length; j++)
                                    {
                                        if (checkMissionArr[j] == false)
                                        {
                                            mis.MissionIndex = j + 1;
                                            mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                            DeleteMissionIndex(mergedData.MissionList, j + 1);
                                            mis.Version = 1;
                                            mis.Mode = OperationMode.INSERT;
                                            mergedData.MissionList.Add(mis);
                                            checkMissionArr[j] = true;
                                            insertedNumber++;
                                            break;
                                        }
                                    }

                                    if (j == checkMissionArr.Length)
                                        break;
                                }
                            }
                        }
                    }
                }
                else if (version == 1 && dstData.DeviceInfo.MissionInfo.Version == 1)
                {
                    // Both sides are version 1. The slot map is built as above, but existing
                    // missions with content are kept as UPDATEs.
                    bool[] checkMissionArr = new bool[dstData.MissionList.Count];

                    for (int i = 0; i < dstData.MissionList.Count; i++)
                    {
                        Mission mis = dstData.MissionList[i];
                        checkMissionArr[i] = true; //THUNDER-10503 MyDiaty PIMS2.0+ 미션 덮어씌우기 하시면 데이터 하나가 삭제되고 등록됨
                        if (!mis.Content.Equals(""))
                        {
                            checkMissionArr[i] = false;
                            mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                            mis.Mode = OperationMode.UPDATE;
                            mergedData.MissionList.Add(mis);
                        }
                    }

                    // Enough free slots: incoming missions, in list order, fill blank slots from
                    // the lowest one as INSERTs, each slot used once.
                    if (srcNumber >= dstNumber)
                    {
                        foreach (Mission mis in changedRepository.MissionList)
                        {
                            if (!mis.Content.Equals(""))
                            {
                                int j;
                                for (j = 0; j < checkMissionArr.Length; j++)
                                {
                                    if (checkMissionArr[j] == true)
                                    {
                                        mis.MissionIndex = j + 1;
                                        mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                        mis.Mode = OperationMode.INSERT;
                                        checkMissionArr[j] = false;
                                        mergedData.MissionList.Add(mis);
                                        insertedNumber++;
                                        break;
                                    }
                                }

                                if (checkMissionArr.Length <= j)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Too few free slots: count starts at the incoming total and drops for
                        // each mission placed in a blank slot, with t moving the search forward.
                        // Placement on this path changes only index and title.
                        int count = dstNumber;
                        int t = 0;
                        foreach (Mission mis in changedRepository.MissionList)
                        {
                            if (!mis.Content.Equals(""))
                            {
                                int j;
                                for (j = t; j < checkMissionArr.Length; j++)
                                {
                                    if (checkMissionArr[j] == true)
                                    {
                                        mis.MissionIndex = j + 1;
                                        mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                        mergedData.MissionList.Add(mis);
                                        count--;
                                        t = j + 1;

                                        break;
                                    }
                                }

                                if (checkMissionArr.Length <= j)
                                    break;
                            }
                        }

                        // On overwrite, while count is positive, incoming missions from the end
                        // take the lowest slots that originally held content and replace the
                        // merged mission at that index. Each slot is then marked true, so the same
                        // slot is not taken twice.
                        if (overWrite)
                        {

                            for (int i = changedRepository.MissionList.Count - 1; 0 <= i; i--)
                            {
                                if (count <= 0)
                                    break;

                                Mission mis = changedRepository.MissionList[i];
                                if (!mis.Content.Equals(""))
                                {
                                    for (int j = 0; j < checkMissionArr.Length; j++)
                                    {
                                        if (checkMissionArr[j] == false)
                                        {
                                            mis.MissionIndex = j + 1;
                                            mis.Title = Res.MYD_TT_Mission + mis.MissionIndex.ToString();
                                            DeleteMissionIndex(mergedData.MissionList, j + 1);
                                            mis.Mode = OperationMode.INSERT;
                                            mergedData.MissionList.Add(mis);
                                            count--;
                                            checkMissionArr[j] = true;
                                            insertedNumber++;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // InsertMission tells the consumer how many missions the branch that ran has
                // placed.
                mergedData.InsertMission = insertedNumber;
            }
            #endregion

            #region Diary
            // Only INSERT and DELETE diaries are carried over. An INSERT whose file name already
            // exists in dst is left out, and its file, if present, is deleted from disk. Other
            // modes are left out.
            if (changedRepository.DiaryList.Count > 0)
            {
                foreach (DiaryItem srcDiary in changedRepository.DiaryList)
                {
                    if (srcDiary.Mode == OperationMode.INSERT)
                    {
                        if (!CheckDuplication(DiaryType.DIARY, srcDiary, dstData))
                            mergedData.DiaryList.Add(srcDiary);
                        else if (File.Exists(srcDiary.FullPath))
                            File.Delete(srcDiary.FullPath);
                    }
                    else if (srcDiary.Mode == OperationMode.DELETE)
                    {
                        mergedData.DiaryList.Add(srcDiary);
                    }
                }
            }
            #endregion

            #region AnyLog
            // Anylogs follow the same rule as diaries, matched by file name.
            if (changedRepository.AnyLogList.Count > 0)
            {
                foreach (AnyLogItem srcAnylog in changedRepository.AnyLogList)
                {
                    if (srcAnylog.Mode == OperationMode.INSERT)
                    {
                        if (!CheckDuplication(DiaryType.ANYLOG, srcAnylog, dstData))
                            mergedData.AnyLogList.Add(srcAnylog);
                        else if (File.Exists(srcAnylog.FullPath))
                            File.Delete(srcAnylog.FullPath);
                    }
                    else if (srcAnylog.Mode == OperationMode.DELETE)
                    {
                        mergedData.AnyLogList.Add(srcAnylog);
                    }
                }
            }
            #endregion

            // Deco pictures: each time the date changes from the previous loaded item, every dst
            // deco with that date is removed, so the loaded set replaces them. Only loaded decos
            // flagged IsAddedDeco go into the result.
            DateTime temp = new DateTime();
            foreach (TodayDecoItem tod in changedRepository.TodayDecoList)
            {
                if (!temp.Equals(tod.Date))
                {
                    temp = tod.Date;

                    for (int i = dstData.TodayDecoList.Count - 1; 0 <= i; i--)
                    {
                        if (dstData.TodayDecoList[i].Date.Equals(temp))
                        {
                            dstData.TodayDecoList.RemoveAt(i);
                        }
                    }
                }

                if (tod.IsAddedDeco == true)
                    mergedData.TodayDecoList.Add(tod);
            }

            return mergedData;
        }

        /// <summary>
        /// Re-raises IsDataChanged on this workspace whenever the list view model reports an edit,
        /// so bindings on the tab update.
        /// </summary>
        void ContentViewModel_ChangeIsDataChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("IsDataChanged");
        }
        #endregion


        #region 표준자동입력으로 내려보내기(Apply)

        /// <summary>
        /// 미러 폴더의 절대 경로(..\Widget\MyDiary)
        /// </summary>
        public string RootPath { get; set; }

        /// <summary>
        /// 그림일기를 미러 폴더에 저장함
        /// </summary>
        /// <param name="items"></param>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public int ApplyDiary(DiaryItems items, string modelName, MemoryType memoryType)
        {
            int nUsedDiaryItemCount = 0;

            try
            {
                // Writes under RootPath\Send\model\Internal or External\MYD\diary.
                // CheckLocalFolder first clears the subfolders already under it.
                string path = string.Format(@"{0}\Send\{1}\{2}\MYD\diary", RootPath, modelName, memoryType == MemoryType.Internal ? "Internal" : "External");

                CheckLocalFolder(path);

                // Only INSERT and UPDATE items are written, each tagged with the chosen memory
                // first. The count is of files actually created; an exception stops the loop, is
                // logged, and the count so far is returned.
                foreach (DiaryItem item in items)
                {
                    if (item.Mode == OperationMode.INSERT || item.Mode == OperationMode.UPDATE)
                    {
                        item.MemoryType = memoryType;
                        if (CreateFileItem(item, DiaryType.DIARY, modelName, item.MemoryType, 0))
                        {
                            nUsedDiaryItemCount++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }

            return nUsedDiaryItemCount;
        }

        /// <summary>
        /// 효과로그를 미러 폴더에 저장함
        /// </summary>
        /// <param name="items"></param>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public int ApplyAnylog(AnylogItems items, string modelName, MemoryType memoryType, int targetVersion)
        {
            int nUsedAnyLogItemCount = 0;

            try
            {
                // Same flow as ApplyDiary for the anylog folder, passing targetVersion on to the
                // file helper.
                string path = string.Format(@"{0}\Send\{1}\{2}\MYD\anylog", RootPath, modelName, memoryType == MemoryType.Internal ? "Internal" : "External");

                CheckLocalFolder(path);

                foreach (AnyLogItem item in items)
                {
                    if (item.Mode == OperationMode.INSERT || item.Mode == OperationMode.UPDATE)
                    {
                        item.MemoryType = memoryType;
                        if (CreateFileItem(item, DiaryType.ANYLOG, modelName, item.MemoryType, targetVersion))
                        {
                            nUsedAnyLogItemCount++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }

            return nUsedAnyLogItemCount;
        }

        /// <summary>
        /// 그림일기의 NFT DATA(Today/Diary/Anylog/Deco) 생성
        /// </summary>
        /// <param name="data"></param> 
        /// <param name="type"></param>
        /// <param name="modelName"></param>
        /// <param name="memoryType"></param>
        /// <param name="targetVersion"></param>
        private bool CreateFileItem(object data, DiaryType type, string modelName, MemoryType memoryType, int targetVersion)
        {
            // Returns true only when the helper produced a file: a non-empty file name for diaries
            // and anylogs, or the helper's own result for deco sets. An unknown type or an
            // exception leaves it false.
            bool ret = false;

            try
            {
                string path = "";

                MyDiaryFileHelper helper = new MyDiaryFileHelper();

                if (type == DiaryType.DIARY)
                {
                    DiaryItem item = data as DiaryItem;

                    // Diaries go into a subfolder named by the item's year and month in yyyy-MM
                    // form, created when missing.
                    path = string.Format(@"{0}\Send\{1}\{2}\MYD\diary\{3}", RootPath, modelName, memoryType == MemoryType.Internal ? "Internal" : "External", item.Date.ToString("yyyy-MM"));

                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // THUNDER-12803 설치된 폴더에 보호된 기기 폴더(예:2015Jan)를 만들기 위해서 추가
                    string tempPath = string.Format(@"{0}\Temp\system\MYD\diary\{1}", RootPath, item.Date.ToString("yyyy-MM"));
                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }

                    item.FileName = helper.MakeDiaryFile(item, item.MemoryType, path);

                    // FullPath is set even when the helper returned no name; it then ends in a
                    // backslash and the method returns false.
                    item.FullPath = path + "\\" + item.FileName;

                    if (!string.IsNullOrEmpty(item.FileName))
                        ret = true;
                }
                else if (type == DiaryType.ANYLOG)
                {
                    AnyLogItem item = data as AnyLogItem;

                    path = string.Format(@"{0}\Send\{1}\{2}\MYD\anylog", RootPath, modelName, memoryType == MemoryType.Internal ? "Internal" : "External");

                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // THUNDER-12803 설치된 폴더에 보호된 기기 폴더(예:2015Jan)를 만들기 위해서 추가
                    string tempPath = string.Format(@"{0}\Temp\system\MYD\anylog", RootPath);
                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                    item.FileName = helper.MakeAnylogFile(item, item.MemoryType, path, targetVersion);
                    //THUNDER-12295, ANYLOG 전송 시 약속 ANYLOG.DAT 상태가 수정됨으로 인식되는 경우 발생
                    item.FullPath = path + "\\" + item.FileName;
                    if (!string.IsNullOrEmpty(item.FileName))
                        ret = true;
                }
                else if (type == DiaryType.CALENDAR)
                {
                    // For CALENDAR the data is a whole TodayDecoItems set, written as one file
                    // under MYD\today. The helper is always told internal memory, even when the
                    // folder is the external one.
                    TodayDecoItems item = data as TodayDecoItems;

                    path = string.Format(@"{0}\Send\{1}\{2}\MYD\today", RootPath, modelName, memoryType == MemoryType.Internal ? "Internal" : "External");

                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // THUNDER-12803 설치된 폴더에 보호된 기기 폴더(예:2015Jan)를 만들기 위해서 추가
                    string tempPath = string.Format(@"{0}\Temp\system\MYD\today", RootPath);
                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                    ret = helper.MakeTodayDecoFile(item, MemoryType.Internal, path);
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }

            return ret;
        }

        /// <summary>
        /// 미러 폴더에 기존 파일을 삭제함
        /// </summary>
        /// <param name="path"></param>
        private void CheckLocalFolder(string path)
        {
            // Removes each immediate subfolder after CheckLocalSubFolder has deleted its files;
            // the folder given as path stays.
            if (Directory.Exists(path))
            {
                string[] strFolders = Directory.GetDirectories(path);

                if (strFolders != null)
                {
                    foreach (string strSubFolder in strFolders)
                    {
                        if (CheckLocalSubFolder(strSubFolder))
                        {
                            Directory.Delete(strSubFolder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 미러 폴더에서 파일을 삭제
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool CheckLocalSubFolder(string path)
        {
            // Deletes the files directly inside path and reports true in every case, so the caller
            // always goes on to remove the folder.
            bool ret = true;

            string[] strFiles = Directory.GetFiles(path);

            if (strFiles != null)
            {
                foreach (string strFile in strFiles)
                {
                    File.Delete(strFile);
                }
            }

            return ret;
        }

        /// <summary>
        /// 단말기 드라이브정보를 얻음
        /// </summary>
        /// <param name="con"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private String GetDrive(IDeviceConnection con, MemoryType type)
        {
            // Takes the chosen volume's drive text and trims brackets from both ends, so "(E:)"
            // becomes "E:".
            IDeviceConnection targetConnection = GetDeviceConnection(con, type);

            // 드라이브 정보 문자열에서 괄호를 제거함
            String result = targetConnection.Drive;
            char[] trimChars = { '(', ')' };
            result = result.TrimStart(trimChars);
            result = result.TrimEnd(trimChars);

            return result;
        }

        /// <summary>
        /// 선택적으로 추가된 기기 연결정보 리턴 메서드
        /// </summary>
        /// <param name="tempConnection"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, MemoryType type)
        {
            IDeviceConnection targetConnection = null;

            // This model picks volumes without the CanBeBrowsed check, and for internal memory the
            // secured phone volume wins only when it uses the FENLEVEL connection mode.
            if (tempConnection.ModelName.Contains("W880"))
            {
                // Because the loop breaks on the first hit, list order decides between a secured
                // FENLEVEL volume and plain phone memory for that model.
                foreach (IDeviceConnection childConnection in tempConnection.Parent.DeviceConnectionList)
                {
                    if (type == MemoryType.Internal)
                    {
                        if (childConnection.VolumeInfo == VolumeInfo.SECURITY_PHONE_MEMORY && childConnection.ConnectionMode == ConnectionMode.FENLEVEL)
                        {
                            targetConnection = childConnection;
                            break;
                        }
                        else if (childConnection.VolumeInfo == VolumeInfo.PHONE_MEMORY)
                        {
                            targetConnection = childConnection;
                            break;
                        }
                    }
                    else if (type == MemoryType.External && childConnection.VolumeInfo == VolumeInfo.SD_MEMORY)
                    {
                        targetConnection = childConnection;
                        break;
                    }
                }

                return targetConnection;
            }

            // Other models take the first browsable child volume in list order: phone or secured
            // phone memory for internal, SD memory for external. The result is null when none
            // matches.
            foreach (IDeviceConnection childConnection in tempConnection.Parent.DeviceConnectionList)
            {
                if (childConnection.CanBeBrowsed)
                {
                    if (childConnection.VolumeInfo == VolumeInfo.PHONE_MEMORY && type == MemoryType.Internal)
                    {
                        targetConnection = childConnection;
                        break;
                    }
                    else if (childConnection.VolumeInfo == VolumeInfo.SECURITY_PHONE_MEMORY &&
                              type == MemoryType.Internal)
                    {
                        targetConnection = childConnection;
                        break;
                    }
                    else if (childConnection.VolumeInfo == VolumeInfo.SD_MEMORY && type == MemoryType.External)
                    {
                        targetConnection = childConnection;
                        break;
                    }
                }
            }

            return targetConnection;
        }

        #endregion

        #region Utility
        private void WriteError(Exception e)
        {
            // Writes message and stack trace as one trace entry through WriteLog.
            WriteLog(string.Format("[{0}]:Message:{1}" + Environment.NewLine + "{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace));
        }

        private void WriteLog(string msg)
        {
            // Timestamps use hh, a 12-hour clock with no AM/PM marker, and every entry carries the
            // fixed "CD Ripping" tag.
            System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "CD Ripping", msg));
        }

        /// <summary>
        /// 일정, 디데이, 기념일 중복 체크
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <param name="dst"></param>
        /// <returns>중복 체크 결과</returns>
        private bool CheckDuplication(DiaryType type, Object data, Object dst)
        {
            // Match rules per kind: a D-day needs equal content and the same short date of its
            // target date. A schedule needs equal detail and an exactly equal start time, time of
            // day included. An anniversary needs equal detail and the same short start date.
            // Diaries and anylogs match on FileName. Different today kinds never match, other
            // types return false, and an exception is traced and counts as no duplicate.
            bool ret = false;
            try
            {
                switch (type)
                {
                    case DiaryType.CALENDAR:
                        TodayItem item = data as TodayItem;
                        foreach (TodayItem today in (dst as MyDiaryData).TodayList)
                        {
                            if (item.Type == TodayType.DDAY && today.Type == TodayType.DDAY)
                            {
                                if (!item.DDay.Content.Equals(today.DDay.Content))
                                    continue;

                                if (!item.DDay.TargetDate.ToShortDateString().Equals(today.DDay.TargetDate.ToShortDateString()))
                                    continue;

                                ret = true;
                                break;
                            }
                            else if (item.Type == TodayType.SCHEDULE && today.Type == TodayType.SCHEDULE)
                            {
                                if (!item.Calendar.Detail.Equals(today.Calendar.Detail))
                                    continue;

                                if (!item.Calendar.StartTime.Equals(today.Calendar.StartTime))
                                    continue;

                                ret = true;
                                break;
                            }
                            else if (item.Type == TodayType.ANNIVERSARY && today.Type == TodayType.ANNIVERSARY)
                            {
                                if (!item.Calendar.Detail.Equals(today.Calendar.Detail))
                                    continue;

                                if (item.Calendar.StartTime.ToShortDateString().Equals(today.Calendar.StartTime.ToShortDateString()))
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }
                        break;
                    case DiaryType.DIARY:
                        DiaryItem dia = data as DiaryItem;
                        foreach (DiaryItem diary in (dst as MyDiaryData).DiaryList)
                        {
                            if (dia.FileName.Equals(diary.FileName))
                            {
                                ret = true;
                                break;
                            }
                        }
                        break;
                    case DiaryType.ANYLOG:
                        AnyLogItem anylog = data as AnyLogItem;
                        foreach (AnyLogItem log in (dst as MyDiaryData).AnyLogList)
                        {
                            if (anylog.FileName.Equals(log.FileName))
                            {
                                ret = true;
                                break;
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message + e.StackTrace);
            }
            return ret;
        }

        /// <summary>
        /// Anylog return fileName
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetAnylogFileName(AnyLogItem item)
        {
            // Builds date;time;score;theme;title.alg from the log's fields; with Score 7, Theme 2
            // and Title Walk the name ends in ";7;2;Walk.alg". Time uses hh, so logs twelve hours
            // apart on one date with equal other fields give the same name.
            return string.Format("{0};{1};{2:d};{3};{4}.alg", item.CreateDate.ToString("yyyy-MM-dd"), item.CreateDate.ToString("hh-mm-ss"), item.Score, item.Theme, item.Title);
        }

        private TodayItem GetTodayItem(MyDiaryData dst, TodayItem today)
        {
            // Returns the dst item that matches by CheckDuplication's rules, or null. MergeDatas
            // updates this same instance on overwrite.
            TodayItem ret = null;

            foreach (TodayItem item in dst.TodayList)
            {
                if (today.Type == TodayType.DDAY && item.Type == TodayType.DDAY)
                {


                    if (!today.DDay.Content.Equals(item.DDay.Content))
                        continue;

                    DateTime t = today.DDay.TargetDate;
                    if (!t.ToShortDateString().Equals(item.DDay.TargetDate.ToShortDateString()))
                        continue;

                    ret = item;
                    break;
                }
                else if (today.Type == TodayType.SCHEDULE && item.Type == TodayType.SCHEDULE)
                {
                    if (!today.Calendar.Detail.Equals(item.Calendar.Detail))
                        continue;

                    DateTime t = today.Calendar.StartTime;
                    if (!t.Equals(item.Calendar.StartTime))
                        continue;

                    ret = item;
                    break;
                }
                else if (today.Type == TodayType.ANNIVERSARY && item.Type == TodayType.ANNIVERSARY)
                {
                    if (!today.Calendar.Detail.Equals(item.Calendar.Detail))
                        continue;

                    DateTime t = today.Calendar.StartTime;
                    if (t.ToShortDateString().Equals(item.Calendar.StartTime.ToShortDateString()))
                    {
                        ret = item;
                        break;
                    }
                }
            }

            return ret;
        }

        private Mission GetMission(Mission mis, MissionItems items)
        {
            // First mission in items with the same MissionIndex, or null; content is not compared.
            Mission ret = null;

            foreach (Mission item in items)
            {
                if (mis.MissionIndex == item.MissionIndex)
                {
                    ret = item;
                    break;
                }
            }

            return ret;

        }

        private Mission GetMissions(Mission mis, MissionItems items)
        {
            // Like GetMission, but a blank incoming mission returns null at once, and blank
            // entries in items are skipped.
            Mission ret = null;

            if (string.IsNullOrEmpty(mis.Content))
                return null;

            foreach (Mission item in items)
            {
                if (!string.IsNullOrEmpty(item.Content))
                {
                    if (mis.MissionIndex == item.MissionIndex)
                    {
                        ret = item;
                        break;
                    }
                }
            }

            return ret;
        }

        private Object MergeRepository(Object pcItems, Object changedItems)
        {
            // Starts from pc.Clone() and layers the changed entries on top of it.
            MyDiaryData pc = pcItems as MyDiaryData;
            MyDiaryData changed = changedItems as MyDiaryData; ;
            MyDiaryData newData = new MyDiaryData();

            newData = pc.Clone() as MyDiaryData;

            try
            {
                #region Today
                // Today items that are not already present, by CheckDuplication's rules, are
                // appended.
                if (changed.TodayList.Count > 0)
                {
                    foreach (TodayItem item in changed.TodayList)
                    {
                        if (!CheckDuplication(DiaryType.CALENDAR, item, newData))
                            newData.TodayList.Add(item);
                    }
                }
                #endregion
                #region Mission
                if (changed.MissionList.Count > 0)
                {
                    // Missions match by index. Unknown indexes are appended as INSERT, and a
                    // DELETE arriving for a mission pending INSERT turns that mission into an
                    // UPDATE.
                    foreach (Mission mis in changed.MissionList)
                    {
                        Mission pcMis = GetMission(mis, newData.MissionList);
                        if (pcMis == null)
                        {
                            newData.MissionList.Add(mis);
                            mis.Mode = OperationMode.INSERT;
                        }
                        else
                        {
                            if (mis.Mode == OperationMode.DELETE && pcMis.Mode == OperationMode.INSERT)
                                pcMis.Mode = OperationMode.UPDATE;
                        }

                    }
                }
                #endregion
                #region Diary
                if (changed.DiaryList.Count > 0)
                {
                    foreach (DiaryItem item in changed.DiaryList)
                    {
                        // Diaries that are new by file name are appended. For a known one, a
                        // DELETE against a pending INSERT deletes the incoming item's file and
                        // drops the pending entry, so the insert and delete cancel out.
                        if (!CheckDuplication(DiaryType.DIARY, item, newData))
                        {
                            newData.DiaryList.Add(item);
                        }
                        else
                        {
                            DiaryItem pcDiary = GetDiaryItem(newData.DiaryList, item);

                            if (item.Mode == OperationMode.DELETE)
                            {
                                if (pcDiary.Mode == OperationMode.INSERT)
                                {
                                    if (System.IO.File.Exists(item.FullPath))
                                        System.IO.File.Delete(item.FullPath);

                                    newData.DiaryList.Remove(pcDiary);
                                }

                                continue;
                            }
                        }
                    }
                }
                #endregion
                #region AnyLog
                // Anylogs follow the same rule, with the existing entry found through
                // GetAnylogItem's generated name.
                if (changed.AnyLogList.Count > 0)
                {
                    foreach (AnyLogItem item in changed.AnyLogList)
                    {
                        if (!CheckDuplication(DiaryType.ANYLOG, item, newData))
                        {
                            newData.AnyLogList.Add(item);
                        }
                        else
                        {
                            AnyLogItem pcAny = GetAnylogItem(newData.AnyLogList, item);

                            if (item.Mode == OperationMode.DELETE)
                            {
                                if (pcAny.Mode == OperationMode.INSERT)
                                {
                                    if (System.IO.File.Exists(item.FullPath))
                                        System.IO.File.Delete(item.FullPath);

                                    newData.AnyLogList.Remove(pcAny);
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // An exception stops the merge partway and is traced; the partly merged copy is
                // still returned.
                string msg = string.Format("{0} : [{1}]-Message:{2}" + Environment.NewLine + "{0} : [{1}]-StacTrace:{3}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", e.Message, e.StackTrace);
                System.Diagnostics.Trace.WriteLine(msg);
            }

            return newData;
        }

        private DiaryItem GetDiaryItem(DiaryItems items, DiaryItem item)
        {
            // Matches on GetFileName(), not on the FileName property that CheckDuplication
            // compares.
            DiaryItem ret = null;

            foreach (DiaryItem dia in items)
            {
                if (dia.GetFileName() == item.GetFileName())
                {
                    ret = dia;
                    break;
                }
            }

            return ret;
        }

        private AnyLogItem GetAnylogItem(AnylogItems items, AnyLogItem item)
        {
            // Compares names built by GetAnylogFileName for both sides, so only the fields in that
            // name decide a match.
            AnyLogItem ret = null;

            foreach (AnyLogItem log in items)
            {
                if (GetAnylogFileName(log) == GetAnylogFileName(item))
                {
                    ret = log;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 기본 폴더명을 생성함
        /// ex) MyDiary001.nft
        /// </summary>
        /// <returns></returns>
        private string GetDefaultFileNameOfCurrentService()
        {
            // Uses the main title with line breaks removed plus the first free three-digit
            // counter. If title001.nft and title002.nft exist in the widget data folder, it
            // returns title003, without the extension.
            string strPath = _widget.PimsEnv._widgetDataPath;
            string strName = Res.MYD_MainTitle;
            strName = strName.Replace(Environment.NewLine, "");

            int iIndex = 1;
            string strFileName = string.Format("{0}{1:d3}", strName, iIndex);

            while (File.Exists(strPath + "\\" + (strFileName) + ".nft") == true)
            {
                iIndex++;
                strFileName = string.Format("{0}{1:d3}", strName, iIndex);
            }

            return strFileName;
        }
        #endregion

        #region BehindOfCommand

        /// <summary>
        /// Picks which items the Refresh*List helpers return: deleted ones, checked non-deleted
        /// ones, or all non-deleted ones.
        /// </summary>
        private enum QueryType
        {
            Delete = 0,
            Select = 1,
            All = 2,
        }

        /// <summary>
        /// 체크된 아이템이 있는가?
        /// </summary>
        /// <returns></returns>
        private bool IsCheckedItems()
        {
            // True when any of the four lists has a checked item that is not flagged deleted.
            MyDiaryData data = new MyDiaryData();

            int todayCount = RefreshTodayList(_data, QueryType.Select).Count;
            int missionCount = RefreshMissionList(_data, QueryType.Select).Count;
            int diaryCount = RefreshDiaryList(_data, QueryType.Select).Count;
            int logCount = RefreshAnylogList(_data, QueryType.Select).Count;

            if (todayCount > 0 || missionCount > 0 || diaryCount > 0 || logCount > 0)
                return true;

            return false;
        }

        private bool IsCheckedItems(DiaryType type)
        {
            // The same test for a single list; unknown types return false.
            bool ret = false;
            MyDiaryData data = new MyDiaryData();
            switch (type)
            {
                case DiaryType.CALENDAR:
                    int tcount = RefreshTodayList(_data, QueryType.Select).Count;
                    if (tcount > 0)
                        ret = true;
                    break;

                case DiaryType.DIARY:
                    int dcount = RefreshDiaryList(_data, QueryType.Select).Count;
                    if (dcount > 0)
                        ret = true;
                    break;
                case DiaryType.ANYLOG:
                    int lcount = RefreshAnylogList(_data, QueryType.Select).Count;
                    if (lcount > 0)
                        ret = true;
                    break;
                case DiaryType.MISSON:
                    int mCount = RefreshMissionList(_data, QueryType.Select).Count;
                    if (mCount > 0)
                        ret = true;
                    break;
                default:
                    ret = false;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 선택된 아이템이 있는가?
        /// </summary>
        /// <returns></returns>
        private bool IsSelectedItems()
        {
            return false;
        }

        /// <summary>
        /// Delete 항목만 추가한 MyDiaryData를 리턴함
        /// </summary>
        /// <returns></returns>
        private MyDiaryData GetDeletedItems()
        {
            // Collects items flagged deleted and sets their mode to DELETE; ApplyChange sends this
            // set for device tabs.
            MyDiaryData data = new MyDiaryData();

            data.TodayList = RefreshTodayList(_data, QueryType.Delete);
            data.MissionList = RefreshMissionList(_data, QueryType.Delete);
            data.DiaryList = RefreshDiaryList(_data, QueryType.Delete);
            data.AnyLogList = RefreshAnylogList(_data, QueryType.Delete);
            data.ChangeMode(OperationMode.DELETE);
            return data;
        }

        /// <summary>
        /// Selected 아이템들을 MyDiaryData 객체로 만들어서 리턴
        /// </summary>
        /// <returns></returns>
        private MyDiaryData GetSelectedItemsToInsert()
        {
            // Checked non-deleted items, every deco picture and a clone of the device profile, all
            // switched to INSERT mode.
            MyDiaryData data = new MyDiaryData();

            data.TodayList = RefreshTodayList(_data, QueryType.Select);
            data.TodayDecoList = RefreshTodayDecoList(_data, QueryType.Select);
            data.MissionList = RefreshMissionList(_data, QueryType.Select);
            data.DiaryList = RefreshDiaryList(_data, QueryType.Select);
            data.AnyLogList = RefreshAnylogList(_data, QueryType.Select);
            data.DeviceInfo = _data.DeviceInfo.Clone() as DeviceProfileInfoDiary;
            data.ChangeMode(OperationMode.INSERT);

            return data;
        }

        /// <summary>
        /// Selected 아이템들을 MyDiaryData 객체로 만들어서 리턴
        /// </summary>
        /// <returns></returns>
        private MyDiaryData GetSelectedItems()
        {
            // Checked non-deleted items only, with modes untouched and no device profile;
            // SaveAsFileDialog fills in the profile when needed.
            MyDiaryData data = new MyDiaryData();

            data.TodayList = RefreshTodayList(_data, QueryType.Select);
            data.MissionList = RefreshMissionList(_data, QueryType.Select);
            data.DiaryList = RefreshDiaryList(_data, QueryType.Select);
            data.AnyLogList = RefreshAnylogList(_data, QueryType.Select);


            return data;
        }

        /// <summary>
        /// 현재 아이템들을 MyDiaryData 객체로 만들어서 리턴
        /// 현재 디바이스의 프로파일 정보도 들어있음
        /// </summary>
        /// <returns></returns>
        private MyDiaryData GetCurrentItems()
        {
            // All non-deleted items plus a cloned device profile, with modes untouched.
            MyDiaryData data = new MyDiaryData();

            data.TodayList = RefreshTodayList(_data, QueryType.All);
            data.MissionList = RefreshMissionList(_data, QueryType.All);
            data.DiaryList = RefreshDiaryList(_data, QueryType.All);
            data.AnyLogList = RefreshAnylogList(_data, QueryType.All);
            data.DeviceInfo = _data.DeviceInfo.Clone() as DeviceProfileInfoDiary;

            return data;
        }

        private TodayItems RefreshTodayList(MyDiaryData data, QueryType type)
        {
            // Today items are also ordered by Date, while the other Refresh helpers keep list
            // order. The query result is copied into an ObservableCollection before being added to
            // the returned container.
            TodayItems newData = new TodayItems();
            ObservableCollection<TodayItem> todaies = new ObservableCollection<TodayItem>();
            IEnumerable<TodayItem> query = null;

            switch (type)
            {
                case QueryType.Select:
                    query = from c in data.TodayList where c.IsChecked == true && c.IsDeleted == false orderby c.Date select c;
                    break;
                case QueryType.Delete:
                    query = from c in data.TodayList where c.IsDeleted == true orderby c.Date select c;
                    break;
                case QueryType.All:
                    query = from c in data.TodayList where c.IsDeleted == false orderby c.Date select c;
                    break;
            }

            todaies = new ObservableCollection<TodayItem>(query);

            foreach (TodayItem item in todaies)
            {
                newData.Add(item);
            }

            return newData;
        }

        private MissionItems RefreshMissionList(MyDiaryData data, QueryType type)
        {
            MissionItems newData = new MissionItems();
            ObservableCollection<Mission> missions = new ObservableCollection<Mission>();
            IEnumerable<Mission> query = null;

            switch (type)
            {
                case QueryType.Select:
                    query = from c in data.MissionList where c.IsChecked == true && c.IsDeleted == false select c;
                    break;
                case QueryType.Delete:
                    query = from c in data.MissionList where c.IsDeleted == true select c;
                    break;
                case QueryType.All:
                    query = from c in data.MissionList where c.IsDeleted == false select c;
                    break;
            }

            missions = new ObservableCollection<Mission>(query);

            foreach (Mission item in missions)
            {
                newData.Add(item);
            }

            return newData;
        }

        private AnylogItems RefreshAnylogList(MyDiaryData data, QueryType type)
        {
            AnylogItems newData = new AnylogItems();
            ObservableCollection<AnyLogItem> anylogs = new ObservableCollection<AnyLogItem>();
            IEnumerable<AnyLogItem> query = null;

            switch (type)
            {
                case QueryType.Select:
                    query = from c in data.AnyLogList where c.IsChecked == true && c.IsDeleted == false select c;
                    break;
                case QueryType.Delete:
                    query = from c in data.AnyLogList where c.IsDeleted == true select c;
                    break;
                case QueryType.All:
                    query = from c in data.AnyLogList where c.IsDeleted == false select c;
                    break;
            }

            anylogs = new ObservableCollection<AnyLogItem>(query);

            foreach (AnyLogItem item in anylogs)
            {
                newData.Add(item);
            }

            return newData;
        }

        private TodayDecoItems RefreshTodayDecoList(MyDiaryData data, QueryType type)
        {
            // Every QueryType returns all deco items, unfiltered.
            TodayDecoItems newData = new TodayDecoItems();
            ObservableCollection<TodayDecoItem> tododecos = new ObservableCollection<TodayDecoItem>();
            IEnumerable<TodayDecoItem> query = null;

            switch (type)
            {
                case QueryType.Select:
                    query = from c in data.TodayDecoList select c;
                    break;
                case QueryType.Delete:
                    query = from c in data.TodayDecoList select c;
                    break;
                case QueryType.All:
                    query = from c in data.TodayDecoList select c;
                    break;
            }

            tododecos = new ObservableCollection<TodayDecoItem>(query);

            foreach (TodayDecoItem item in tododecos)
            {
                newData.Add(item);
            }

            return newData;
        }

        private DiaryItems RefreshDiaryList(MyDiaryData data, QueryType type)
        {
            DiaryItems newData = new DiaryItems();
            ObservableCollection<DiaryItem> diaries = new ObservableCollection<DiaryItem>();
            IEnumerable<DiaryItem> query = null;

            switch (type)
            {
                case QueryType.Select:
                    query = from c in data.DiaryList where c.IsChecked == true && c.IsDeleted == false select c;
                    break;
                case QueryType.Delete:
                    query = from c in data.DiaryList where c.IsDeleted == true select c;
                    break;
                case QueryType.All:
                    query = from c in data.DiaryList where c.IsDeleted == false select c;
                    break;
            }

            diaries = new ObservableCollection<DiaryItem>(query);

            foreach (DiaryItem item in diaries)
            {
                newData.Add(item);
            }

            return newData;
        }

        private bool DeleteMissionItem(Mission item)
        {
            // Each of these removes by reference from _data and returns false when the item is not
            // there.
            return _data.MissionList.Remove(item);
        }

        private bool DeleteTodayItem(TodayItem item)
        {
            return _data.TodayList.Remove(item);
        }

        private bool DeleteDiaryItem(DiaryItem item)
        {
            return _data.DiaryList.Remove(item);
        }

        private bool DeleteAnylogItem(AnyLogItem item)
        {
            return _data.AnyLogList.Remove(item);
        }
        #endregion

        #region Command

        public override bool ApplyChange()
        {
            if (this.IsDataChanged == false) // 입력 된 값이 없으므로 전송 불가함 THUNDER-11407 표준자동입력 기능 수정 요청의 건
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_No_Item_For_Save, Res.SCH_SendtoPhone, MessageBoxOption.OK);
                return false;
            }

            // Without a service the user is told no phone is connected, and true is still
            // returned.
            if (CurrentService == null)
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_AlarmNoConnectedMobile, Res.SCH_SendtoPhone, MessageBoxOption.OK);
                return true;
            }

            MyDiaryData data = null;

            // A device tab sends only the items flagged deleted. A standalone tab sends all its
            // current items, with the stored password handed to the service first.
            if (IsDevice)
            {
                data = GetDeletedItems();
            }
            else
            {
                data = GetCurrentItems();
            }

            if (!IsDevice && Password != null && Password.Length > 0)
            {
                CurrentService.InputPassword = Password;
            }

            CurrentService.RequestSaveData(data);

            return true;
        }



        public bool ApplyChangeDB()
        {
            if (this.IsDataChanged == false) // 입력 된 값이 없으므로 전송 불가함 THUNDER-11407 표준자동입력 기능 수정 요청의 건
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_No_Item_For_Save, Res.SCH_SendtoPhone, MessageBoxOption.OK);
                return false;
            }

            if (CurrentService == null)
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_AlarmNoConnectedMobile, Res.SCH_SendtoPhone, MessageBoxOption.OK);
                return true;
            }

            MyDiaryData data = null;

            // Same checks as ApplyChange, but a device tab sends only deleted today and mission
            // items, and the call goes to RequestSaveDB. CurrentService must be a
            // MyDiaryDeviceService or the cast throws.
            if (IsDevice)
            {
                data = GetDeletedToday_Mission();
            }
            else
            {
                data = GetCurrentItems();
            }

            if (!IsDevice && Password != null && Password.Length > 0)
            {
                CurrentService.InputPassword = Password;
            }

            ((CalleVex.Services.DeviceDataServiceImpl.MyDiaryDeviceService)CurrentService).RequestSaveDB(data);
            return true;
        }


        private MyDiaryData GetDeletedToday_Mission()
        {
            // Like GetDeletedItems, limited to the today and mission lists.
            MyDiaryData data = new MyDiaryData();

            data.TodayList = RefreshTodayList(_data, QueryType.Delete);
            data.MissionList = RefreshMissionList(_data, QueryType.Delete);
            data.ChangeMode(OperationMode.DELETE);
            return data;
        }
        /// <summary>
        /// For each deco, picks the nearest colour in the paired workspace's phone memo palette by
        /// summed absolute RGB difference and stores its 1-based position. With deco colour
        /// (200,10,10) and palette (255,0,0), (0,0,255) the distances are 75 and 455, so Color
        /// becomes 1. Ties keep the earlier entry, because only a strictly smaller distance
        /// replaces it. The return value is the last deco's zero-based pick.
        /// </summary>
        private int DeviceBGColor(DiaryItem item)
        {
            int bgcolor = 0;
            MyDiaryWorkspaceViewModel modelview = (MyDiaryWorkspaceViewModel)_theOther;
            foreach (DecoItem decoitem in item.DecoItems)
            {
                int count = int.MaxValue;
                int tmpcount = int.MaxValue;
                int colorcount = 0;
                // BGColor must be a SolidColorBrush or the cast throws; tmpcount restarts at
                // int.MaxValue for each deco.
                SolidColorBrush selectedcolors = (SolidColorBrush) (decoitem.BGColor);
                for (int i = 0; i < modelview._data.DeviceInfo.PhoneInfo.MemoBrush.Length; i++)
                {
                    RGB colors = modelview._data.DeviceInfo.PhoneInfo.MemoBrush[i];
                    colorcount = colors.r - selectedcolors.Color.R;
                    if (colorcount < 0)
                    {
                        colorcount = -colorcount;
                    }
                    count = colorcount;
                    colorcount = colors.g - selectedcolors.Color.G;
                    if (colorcount < 0)
                    {
                        colorcount = -colorcount;
                    }
                    count += colorcount;
                    colorcount = colors.b - selectedcolors.Color.B;
                    if (colorcount < 0)
                    {
                        colorcount = -colorcount;
                    }
                    count += colorcount;
                    if (count < tmpcount)
                    {
                        tmpcount = count;
                        bgcolor = i;
                    }
                }
                decoitem.Color = bgcolor + 1; // 그림일기 BGColor Idx는 1-based THUNDER-12260
                decoitem.PhoneInfo = modelview._data.DeviceInfo.PhoneInfo;

            }

            return bgcolor;
        }
        /// <summary>
        /// Sends this tab's data to the paired device workspace's service. It checks that there is
        /// content and a supported connected service, lets the user settle unsaved device-side
        /// edits, and shows the send options. It then writes diary, anylog and deco files under the
        /// Send tree, checks limits and space, and finally raises a SEND request carrying the data.
        /// </summary>
        private bool SaveToPhone()
        {
            if (ContentViewModel == null || ContentViewModel.IsEmpty)
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_MSG_Not_Saved, Res.SCH_SendtoPhone, MessageBoxOption.OK);
                return false;
            }

            if (_theOther.Services.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.SCH_NoConnectedDev, Res.SCH_SendtoPhone, MessageBoxOption.OK);
                return false;
            }

            if (_theOther.CurrentService == null)
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.SCH_NoConnectedDev, Res.SCH_SendtoPhone, MessageBoxOption.OK);
                return false;
            }

            // A paired service in state NONE or NOT_SUPPORT blocks the send.
            if (_theOther.CurrentService.State == ServiceState.NONE || _theOther.CurrentService.State == ServiceState.NOT_SUPPORT)
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_GuideText_NotSupport_Diary, Res.SCH_SendtoPhone, MessageBoxOption.OK);
                return false;
            }

            MyDiaryData _saveData = null;
            MyDiaryData pcItems = null;
            MyDiaryData changedItems = null;
            int iSelectedIndex = 0;
            if (!(iSelectedIndex > -1 && iSelectedIndex < _theOther.Services.Count))
            {
                return false;
            }

            IService service = _theOther.CurrentService;

            if (_theOther.CurrentService == null || service == null)
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.SCH_NoConnectedDev, Res.SCH_SendtoPhone, MessageBoxOption.OK);
                return false;
            }




            bool StandaloneModify = false;
            // Unsaved edits in the device workspace: Yes keeps its change log for merging and
            // pushes its deletions through ApplyChangeDB, No sends without them, and Cancel or
            // closing the box aborts.
            if (_theOther.IsDataChanged)
            {
                MessageBoxResult msgResult= WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), _theOther.CurrentService.ModelName+"("+_theOther.CurrentService.PhoneNumber + ")"
                    + "\r\n" + Res.PHB_AskSaveOrNotDataToMobile, Res.SCH_SendtoPhone, MessageBoxOption.YESNOCANCEL);
               
                if (msgResult == MessageBoxResult.Yes)
                {
                    StandaloneModify = true;
                    MyDiaryWorkspaceViewModel theOtherViewmodel = (MyDiaryWorkspaceViewModel)_theOther;
                    changedItems = theOtherViewmodel.ContentViewModel.ChangedRepository;
                    ((MyDiaryWorkspaceViewModel)_theOther).ApplyChangeDB();
                }


                else if (msgResult == MessageBoxResult.No)
                {

                }
                else
                    return false;
            }


            if (service == _theOther.CurrentService)
            {

                try
                {
                    // Starts from a clone of the checked items already set to INSERT mode.
                    _saveData = (GetSelectedItemsToInsert().Clone() as MyDiaryData);
                    //THUNDER-19508 [PC Sync] 표준자동입력 화면에서 확인했을때 PC몰 2버전의 저장된 미션이 PC와 단말에 적용되지 않는 현상
                    int deviceProfileVersion = ((MyDiaryData)_theOther.CurrentService.GetItems()).DeviceInfo.DiaryInfo.Version;
                    // changedtargetVersion is the first anylog's version when anylogs are present,
                    // otherwise the save data's diary profile version. A mismatch with a version 1
                    // device turns on the anylog notice in the popup.
                    int changedtargetVersion = 0;
                    if (_saveData.AnylogCount > 0)
                    {
                        changedtargetVersion = _saveData.AnyLogList[0].Version;
                    }
                    else
                    {
                        changedtargetVersion = _saveData.DeviceInfo.DiaryInfo.Version;
                    }

                    String itemTitle = string.Empty;
                    // The title names what the popup sends: in calendar view, the today title when
                    // missions are present, otherwise the calendar title; the other views use the
                    // diary, anylog or mission title.
                    switch (DiaryViewType)
                    {
                        case DiaryType.CALENDAR:
                            if (_saveData.MissionList.Count > 0)
                            {
                                itemTitle = Res.MYD_TT_Today;
                            }
                            else
                            {
                                itemTitle = Res.MYD_TT_Calendar;
                            }
                            break;
                        case DiaryType.DIARY:
                            itemTitle = Res.MYD_Diary;
                            break;
                        case DiaryType.ANYLOG:
                            itemTitle = Res.MYD_Anylog;
                            break;
                        case DiaryType.MISSON:
                            itemTitle = Res.MYD_MyMissionTitle;
                            break;
                    }

                    SaveNotificationView view = new SaveNotificationView();
                    MessageBoxFrame frame = new MessageBoxFrame(view, Res.CMN_ApplytoPhone);

                    view.subFrame = frame;

                    view.ModelName = service.ModelName;
                    view.PhoneNumber = service.PhoneNumber;
                    view.DeviceConnection = service.DeviceConnection;
                    view.SelectedText = string.Format(Res.MYD_MSG_Selected_Send, itemTitle);
                    // The popup starts in checked-items mode when anything is checked in the shown
                    // view, and in all-items mode otherwise.
                    view.itemMode = IsCheckedItems(DiaryViewType) ? ItemMode.Using : ItemMode.All;
                    view.DiaryItemType = DiaryViewType;
                    if (deviceProfileVersion != changedtargetVersion)//THUNDER-20363 [Widget][MyDiary] WIDGET1 보호표준자동입력 보호효과로그 버전 구분 없이 데이터 모두 증발됨
                    {
                        if (deviceProfileVersion == 1)// 폰이 1버전인 경우 효과로그 안내 메시지를 보여줌
                            view.IsAnylogAlarmInfo = true;
                    }

                    WidgetEventAgent.PopupSubFrame(MyDiaryWidget.GetMainView(), frame, true);
                    // Anything other than OK in the popup aborts with false.
                    if (frame.ReturnMessageBoxResult != MessageBoxResult.OK)
                        return false;

                    // Sending everything rebuilds the data from every non-DELETE item in _data.
                    // Missions with blank content are removed by index, and the rest are switched
                    // to INSERT.
                    if (view.saveMode != SaveMode.Using)
                    {
                        _saveData = RemoveDeleteDate(_data);
                        foreach (Mission mis in _data.MissionList)
                        {
                            if(string.IsNullOrEmpty(mis.Content))
                            {
                                Mission tmpMission = GetMission(mis, _saveData.MissionList); ;
                                _saveData.MissionList.Remove(tmpMission);
                            }
                        }
                        _saveData.ChangeMode(OperationMode.INSERT);
                    }

                    MemoryType memoryType = view.memoryType;
                    IDeviceConnection TargetConnection = view.SelectedConnection;

                    // RootPath points at the widget data folder, so ApplyDiary and ApplyAnylog
                    // write under its Send tree.
                    RootPath = _widget.PimsEnv._widgetDataPath;

                    // The folder named after the target model, directly under the widget data
                    // folder, is removed with its contents before writing.
                    string applyPath = string.Format(@"{0}\{1}", _widget.PimsEnv._widgetDataPath, TargetConnection.ModelName);


                    if (Directory.Exists(applyPath))
                    {
                        Directory.Delete(applyPath, true);
                    }

                    // Anylogs are dropped, not written, when the data has version 0 and the device
                    // has version 1; otherwise they are written for the device's version.
                    ApplyDiary(_saveData.DiaryList, TargetConnection.ModelName, memoryType);
                    if (deviceProfileVersion != changedtargetVersion && changedtargetVersion == 0 && deviceProfileVersion == 1)
                        _saveData.AnyLogList.Clear();
                    else
                        ApplyAnylog(_saveData.AnyLogList, TargetConnection.ModelName, memoryType, deviceProfileVersion);

                    _saveData.TargetMemory = memoryType;
                    _saveData.WidgetPath = _widget.PimsEnv._widgetDataPath;

                    //오늘의 그림설정
                    MyDiaryData deviceData = _theOther.CurrentService.GetItems() as MyDiaryData;
                    // Deco pictures: with nothing checked, or when sending all, local decos are
                    // merged with the device's. With the today list fully checked, the list view's
                    // decos are applied instead. Otherwise _saveData's deco list is left as it is.
                    if (!IsCheckedItems(DiaryViewType) || view.saveMode == SaveMode.All)
                    {
                        _saveData.TodayDecoList = _data.TodayDecoList;
                        _saveData.TodayDecoList = MergeTodayDocoItem(deviceData.TodayDecoList, _saveData.TodayDecoList);
                    }
                    else if (ContentViewModel.TodayAllChecked)
                    {
                        TodayDecoItems checkedDecoItems = new TodayDecoItems();
                        foreach (TodayDecoItem decoItem in ContentViewModel.TodayDecoList)
                        {
                            checkedDecoItems.Add(decoItem);
                        }
                        _saveData.TodayDecoList = ApplyToTodayDocoItem(deviceData.TodayDecoList, checkedDecoItems);
                    }

                    // With device edits kept, they are merged on top of the save data, and the
                    // merged copy is what gets sent.
                    if (StandaloneModify)
                    {
                        //THUNDER-20756 [Widget][MyDiary][PIMS20] StandAlone 내에서 이미지 추가 D->S 실 StandAlone 상황에서 누락되는 현상
                        pcItems = (MyDiaryData)MergeRepository(_saveData, changedItems);
                    }

                    MyDiaryData sendData = StandaloneModify ? pcItems : _saveData;
                    sendData.WidgetPath = _widget.PimsEnv._widgetDataPath;

                    // Limits and free space are checked after the files are written, because
                    // CheckData measures the written Send folder. A failure shows its own popup
                    // and aborts.
                    if (CheckData(_saveData, TargetConnection) == false)
                        return false;

                    if (sendData == null)
                    {
                        return false;
                    }

                    // The SEND request carries the target service and the data; the transfer
                    // itself is left to whoever handles RaiseRequestActionEvent.
                    LocalEventArgs evtArgs = new LocalEventArgs();
                    evtArgs.action = ActionType.SEND;                    
                    evtArgs.service = service;
                    evtArgs.data = sendData;

                    this.RaiseRequestActionEvent(evtArgs);                   
                }
                catch
                {
                    // Any exception while preparing is traced and reported as a failed send.
                    System.Diagnostics.Trace.WriteLine("[MyDiary] RequestSaveData Failed..");

                    return false;
                }
            }



            return true;
        }

        private MyDiaryData RemoveDeleteDate(MyDiaryData _data)
        {
            // Copies every item whose mode is not DELETE into a new container with a cloned device
            // profile; deco pictures are not copied.
            MyDiaryData newData = new MyDiaryData();

            foreach (Mission item in _data.MissionList)
            {
                if (OperationMode.DELETE != item.Mode)
                    newData.MissionList.Add(item);
            }

            foreach (TodayItem item in _data.TodayList)
            {
                if (OperationMode.DELETE != item.Mode)
                    newData.TodayList.Add(item);
            }

            foreach (AnyLogItem item in _data.AnyLogList)
            {
                if (OperationMode.DELETE != item.Mode)
                    newData.AnyLogList.Add(item);
            }

            foreach (DiaryItem item in _data.DiaryList)
            {
                if (OperationMode.DELETE != item.Mode)
                    newData.DiaryList.Add(item);
            }

            newData.DeviceInfo = _data.DeviceInfo.Clone() as DeviceProfileInfoDiary;
            return newData;
        }
        //THUNDER-19518  [PC Sync][5버전] 송신 시 데코그림 중복 제거 오류
        private TodayDecoItems MergeTodayDocoItem(TodayDecoItems deviceDecoItem, TodayDecoItems pcDecoItem) 
        {
            // Walks the PC decos one date group at a time, where a group is a run of equal dates
            // next to each other. It totals each group with the device's decos for that date and
            // settles any total above three by asking whether the PC pictures should win.
            TodayDecoItems mergedMergeItems = new TodayDecoItems();
            TodayDecoItems returnItems = new TodayDecoItems();
            TodayDecoItem tmpDecoItem = null;
            int mergeItemsCount = 0;
            bool mergeAll = false;

            for (int i = 0; i < pcDecoItem.Count ; i++)
            {
                TodayDecoItem currentItem = pcDecoItem[i];
                tmpDecoItem = currentItem; //인스턴스라서 스트림 저장하면서 섞이므로 포인트를 분리함

                // The inner loop advances i on each match and steps it back one on the first
                // mismatch, so after the outer i++ it points at the next group. For dates d1, d1,
                // d2 the first pass collects two items and leaves i at 1, and the next pass starts
                // at 2.
                for (int j = i; j < pcDecoItem.Count ; j++)
                {
                    currentItem = pcDecoItem[j];
                    if (tmpDecoItem.Date.Equals(currentItem.Date))
                    {
                        mergedMergeItems.Add(currentItem);
                        mergeItemsCount++;
                        i++;
                    }
                    else
                    {
                        i--;
                        break;
                    }

                }

                mergeItemsCount += CurrentDateInDevice(deviceDecoItem, tmpDecoItem); // 송신할 날짜에 그림 3개 이상이 있는지 확인
                // The question is asked only until the user first answers Yes; that answer then
                // applies to all later dates.
                if (mergeAll == false && 3 < mergeItemsCount)
                {
                    if (MessageBoxResult.Yes == WidgetEventAgent.MessageBoxPopup(this, Res.MYD_MSG_TodayDeco_Override, MessageBoxOption.YESNO))
                        mergeAll = true;
                }

                // PC wins: if the date would exceed three, the paired workspace's decos for that
                // date are deleted and the group restarts from PC decos only. Device decos are not
                // added on this path.
                if (mergeAll)
                {
                    if (3 < mergeItemsCount)
                    {
                        // 오늘의 그림은 날짜당 3개 초과될 수 없음 하지만 덮어씌우기 하면서 3개 초과가 발생할 수 있음 THUNDER-18294
                        MyDiaryWorkspaceViewModel dstViewModel = _theOther as MyDiaryWorkspaceViewModel;
                        DeleteDecoItemForDate(dstViewModel._data.TodayDecoList, tmpDecoItem.Date);
                        mergedMergeItems.Clear();
                    }

                    foreach (TodayDecoItem decoItem in pcDecoItem)
                    {
                        if (tmpDecoItem.Date.Equals(decoItem.Date) && !CheckDuplicationDecoItem(mergedMergeItems, decoItem))
                            mergedMergeItems.Add(decoItem);
                    }
                }
                else
                {
                    // Device wins: an over-limit group loses its PC items, and the device's decos
                    // for that date, minus exact duplicates, fill it. With two PC and two other
                    // device pictures on one day, Yes keeps the two PC ones and No keeps the two
                    // device ones.
                    if(3 < mergeItemsCount)
                        DeleteDecoItemForDate(mergedMergeItems, tmpDecoItem.Date);

                    foreach (TodayDecoItem deviceItem in deviceDecoItem)
                    {
                        if(tmpDecoItem.Date.Equals(deviceItem.Date) && !CheckDuplicationDecoItem(mergedMergeItems, deviceItem))
                            mergedMergeItems.Add(deviceItem);
                    }
                }

                // Titles are renumbered from 1 for each date and each picture is flagged
                // IsAddedDeco; the same instances are returned, and each group is written as a
                // deco file.
                int decoNum = 1;
                foreach (TodayDecoItem decoItem in mergedMergeItems)
                {
                    decoItem.IsAddedDeco = true;
                    decoItem.Title = Res.MYD_TT_Paper + " " + decoNum;
                    decoNum++; //THUNDER-12805 데코그림_타이틀_0.jpg
                    returnItems.Add(decoItem);
                }

                //THUNDER-12805 오늘의 그림 대한 Create 데이터는 PC에 저장
                this.CreateFileItem(mergedMergeItems, DiaryType.CALENDAR, _theOther.CurrentService.ModelName, MemoryType.Internal, 2);

                // The group list is reused, so it is cleared together with the running count
                // before the next date.
                mergedMergeItems.Clear();
                mergeItemsCount = 0;
            }

            return returnItems;
        }

        private bool CheckDuplicationDecoItem(TodayDecoItems currentDecoItems, TodayDecoItem item)
        {
            // Two decos are the same when EqualsToday holds and their image bytes are identical.
            bool ret = false;
            foreach (TodayDecoItem tmp in currentDecoItems)
            {
                if (tmp.EqualsToday(item) && ByteCompare(tmp.ImageBuffer, item.ImageBuffer))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// FastCheck method for TodayDecoItem.ImageBuffer Compare
        /// </summary>
        private bool ByteCompare(byte[] currentImage, byte[] itemImage)
        {
            // Compares lengths first, then byte by byte, returning at the first difference.
            if (currentImage.Length != itemImage.Length)
                return false;

            for (int i = 0; i < currentImage.Length; i++)
            {
                if (currentImage[i] != itemImage[i])
                    return false;
            }
            return true;
        }
        //THUNDER-19534 [PC Sync][최종리뷰] PC Sync 4.0 는 불러오기 이후 표준자동 입력시 상단 오늘일정 문구가 표시됨
        private TodayDecoItems ApplyToTodayDocoItem(TodayDecoItems deviceDecoItem, TodayDecoItems pcDecoItem)
        {
            // Settles each date the same way as MergeTodayDocoItem for the today-list send. Here
            // PC items are cloned into the group, and an over-limit group without the user's Yes
            // is cleared before device decos fill it.
            TodayDecoItems mergedMergeItems = new TodayDecoItems();
            int mergeItemsCount = 0;
            int loopCount = 0;
            TodayDecoItem pcloaded = new TodayDecoItem();
            TodayDecoItem tmpDecoItem = null;
            TodayDecoItems returnItems = new TodayDecoItems();
            bool mergeAll = false;

            for (loopCount = 0; loopCount < pcDecoItem.Count; loopCount++)
            {
                tmpDecoItem = pcDecoItem[loopCount];
                pcloaded = tmpDecoItem; //첫날짜 기준
                int tmpPos = 0;
                for (tmpPos = loopCount; tmpPos < pcDecoItem.Count; tmpPos++)
                {
                    tmpDecoItem = pcDecoItem[tmpPos];
                    DateTime stp = tmpDecoItem.Date;
                    if (stp.Equals(pcloaded.Date))
                    {
                        mergedMergeItems.Add((TodayDecoItem)tmpDecoItem.Clone());
                        mergeItemsCount++;
                    }
                    else
                    {
                        break;
                    }
                }
                // loopCount jumps to the group's last index, so the for loop's own increment lands
                // on the next date.
                loopCount = tmpPos - 1;
                mergeItemsCount += CurrentDateInDevice(deviceDecoItem, pcloaded); // 송신할 날짜에 그림 3개 이상이 있는지 확인
                if (mergeAll == false && 3 < mergeItemsCount)
                {
                    if (MessageBoxResult.Yes == WidgetEventAgent.MessageBoxPopup(this, Res.MYD_MSG_TodayDeco_Override, MessageBoxOption.YESNO))
                        mergeAll = true;
                }

                if (mergeAll)
                {
                    if (3 < mergeItemsCount)
                    {
                        // 오늘의 그림은 날짜당 3개 초과될 수 없음 하지만 덮어씌우기 하면서 3개 초과가 발생할 수 있음 THUNDER-18294
                        MyDiaryWorkspaceViewModel dstViewModel = _theOther as MyDiaryWorkspaceViewModel;
                        DeleteDecoItemForDate(dstViewModel._data.TodayDecoList, pcloaded.Date);
                        mergedMergeItems.Clear();
                    }

                    foreach (TodayDecoItem decoItem in pcDecoItem)
                    {
                        if (pcloaded.Date.Equals(decoItem.Date) && !CheckDuplicationDecoItem(mergedMergeItems, decoItem))
                            mergedMergeItems.Add(decoItem);
                    }
                }
                else
                {
                    // Without the user's Yes, an over-limit date keeps only the device's pictures.
                    if (3 < mergeItemsCount)
                        mergedMergeItems.Clear();

                    foreach (TodayDecoItem deviceItem in deviceDecoItem)
                    {
                        if (pcloaded.Date.Equals((DateTime)deviceItem.Date) && !CheckDuplicationDecoItem(mergedMergeItems,  deviceItem))
                            mergedMergeItems.Add(deviceItem);
                    }
                }

                int decoNum = 1;
                foreach (TodayDecoItem decoItem in mergedMergeItems)
                {
                    decoItem.IsAddedDeco = true;
                    decoItem.Title = Res.MYD_TT_Paper + " " + decoNum;
                    decoNum++; //THUNDER-12805 데코그림_타이틀_0.jpg
                    returnItems.Add(decoItem);
                }

                //THUNDER-12805 오늘의 그림 대한 Create 데이터는 PC에 저장
                this.CreateFileItem(mergedMergeItems, DiaryType.CALENDAR, _theOther.CurrentService.ModelName, MemoryType.Internal, 2);

                mergedMergeItems.Clear();
                mergeItemsCount = 0;
            }

            return returnItems;
        }

        private void DeleteDecoItemForDate(TodayDecoItems items, DateTime time)
        {
            // Iterates backwards, so removing an item does not shift the ones still to be visited.
            for (int loopCount = items.Count - 1; loopCount >= 0; loopCount--)
            {
                TodayDecoItem item = items[loopCount];
                if (item.Date.Equals(time))
                {
                    items.Remove(item);
                }
            }
        }

        private void AddMergedItem(TodayDecoItems destItems, TodayDecoItems sourceItems, DateTime time)
        {
            // Appends every source item whose date exactly equals the given one.
            foreach (TodayDecoItem item in sourceItems)
            {
                if (item.Date.Equals(time))
                {
                    destItems.Add(item);
                }
            }
        }

        //송신할 날짜에 장치에 그림이 몇 개 있는지 확인
        private int CurrentDateInDevice(TodayDecoItems deviceDecoItem, TodayDecoItem currentItem)
        {
            // Counts device decos on the item's date. It returns 0 when the item itself already
            // exists among the device's decos, because the duplicate test is on the item, not on
            // each device entry.
            int decoNumber = 0;
            foreach (TodayDecoItem item in deviceDecoItem)
            {
                if (item.Date.Equals(currentItem.Date) && !CheckDuplicationDecoItem(deviceDecoItem, currentItem))
                {
                    decoNumber = decoNumber + 1;
                }
            }

            return decoNumber;
        }

        /// <summary>
        /// Check to data(일정, 디데이, 기념일 개수/메모리 공간/그림일기, 효과로그 파일개수)
        /// </summary>
        /// <returns></returns>
        private bool CheckData(MyDiaryData mergedData, IDeviceConnection con)
        {
            // Blocks the send when any today kind would reach its device maximum, or when diaries
            // or anylogs are sent and free space is zero or smaller than the prepared Send folder.
            // The failing checks are listed in a popup.
            bool isPassed = true;
            List<String> reasons = new List<string>();
            MyDiaryData dstData = _theOther.CurrentService.GetItems() as MyDiaryData;
            
            dstData.GetTodayCount(TodayType.DDAY);
            dstData.GetTodayCount(TodayType.SCHEDULE);
            dstData.GetTodayCount(TodayType.ANNIVERSARY);

            bool schCheck = false;
            // The test is >=, so reaching the maximum exactly fails: with a maximum of 100, 60
            // existing plus 40 new schedules are refused.
            if (dstData.GetTodayCount(TodayType.SCHEDULE) + mergedData.GetTodayCount(TodayType.SCHEDULE) >= dstData.DeviceInfo.EventMaxCount)
            {
                reasons.Add(string.Format(Res.MYD_MaxSchedule, dstData.DeviceInfo.EventMaxCount));
                schCheck = true; isPassed = false;
            }

            bool annCheck = false;
            if (dstData.GetTodayCount(TodayType.ANNIVERSARY) + mergedData.GetTodayCount(TodayType.ANNIVERSARY) >= dstData.DeviceInfo.AnniversaryMaxCount)
            {
                reasons.Add(string.Format(Res.MYD_MaxAnniversary, dstData.DeviceInfo.AnniversaryMaxCount));
                isPassed = false; annCheck = true;
            }

            bool DCheck = false;
            if (dstData.GetTodayCount(TodayType.DDAY) + mergedData.GetTodayCount(TodayType.DDAY) >= dstData.DeviceInfo.DDayMaxCount)
            {
                reasons.Add(string.Format(Res.MYD_MaxDDay, dstData.DeviceInfo.DDayMaxCount));
                isPassed = false; DCheck = true;
            }


            #region 디스크 용량 확인
            IDeviceConnection TargetConnection = GetDeviceConnection(con, mergedData.TargetMemory);

            // Sizes become whole megabytes by integer division, so 5.9 MB free counts as 5 MB.
            ulong DeviceFreeSpaceMBYTE = (ulong)FileService_.GetDriveFreeSpace(TargetConnection, (uint)TargetConnection.HarewareIndex) / 1048576;
            ulong DevieTotalSpace = (ulong)FileService_.GetDriveTotalSpace(TargetConnection, (uint)TargetConnection.HarewareIndex) / 1048576;

            string path = string.Format(@"{0}\Send\{1}\{2}\MYD", _widget.PimsEnv._widgetDataPath, TargetConnection.ModelName, mergedData.TargetMemory == MemoryType.Internal ? "Internal" : "External");

            bool isDisCheck = false;
            if (mergedData.DiaryList.Count > 0 || mergedData.AnyLogList.Count > 0) // THUNDER-10165  PC와 단말의 1.0대 그림일기 데이터 교환시 오류가 발생할 수 있는 메시지 수정
            {
                // ConvertMByteToByte turns the figure back into bytes: 5 MB free is 5,242,880
                // bytes, so a 6 MB Send folder fails the check.
                if (DeviceFreeSpaceMBYTE == 0 || ConvertMByteToByte(DeviceFreeSpaceMBYTE) < GetDirectorySize(path)) // THUNDER-20035 [Widget][MyDiary] 폰 용량 부족 체크 로직
                {
                    reasons.Add(string.Format(Res.MYD_NotEnough_Space, DeviceFreeSpaceMBYTE.ToString()));
                    isPassed = false;
                    isDisCheck = true;
                }
            }



            // The description lists the failed areas, joined by commas, for the retry message; a
            // space failure names both diaries and anylogs.
            if (isPassed == false)
            {
                string description = string.Empty;
                description = schCheck ? Res.MYD_TT_Calendar : string.Empty;
                description += annCheck ? ((schCheck) ? "," + Res.PHB_ANNIVERSARY : Res.PHB_ANNIVERSARY) : string.Empty;
                description += DCheck ? ((schCheck || annCheck) ? "," + Res.SCH_MainWnd_DDayTitle : Res.SCH_MainWnd_DDayTitle) : string.Empty;
                description += isDisCheck ? ((schCheck || annCheck || DCheck) ? "," + Res.MYD_Diary : Res.MYD_Diary) : string.Empty;
                description += isDisCheck ? ((schCheck || annCheck || DCheck) ? "," + Res.MYD_Anylog : Res.MYD_Anylog) : string.Empty;

                string message = string.Format(Res.MYD_NotEnough_Space_Retry, CurrentService.ModelName, CurrentService.PhoneNumber, description);
                MessageBoxFrame messageFrame = null;
                MyDiaryListPopup myDiaryView = new MyDiaryListPopup(reasons, message);
                messageFrame = new MessageBoxFrame(myDiaryView, Res.CDB_NOTICE_TITLE, 12);

                WidgetEventAgent.PopupSubFrame(MyDiaryWidget.GetMainView(), messageFrame, true);
 
            }

            #endregion

            return isPassed;
        }
        /// <summary>
        /// 표준자동입력 적용하기 전 디스크 용량 확인
        /// </summary>
        /// <returns></returns>
        private bool CheckDeviceDiscSpace(IDeviceConnection TargetConnection, MemoryType memoryType)
        {
            // Measures the prepared Send folder for the chosen memory and compares it with the
            // connection's reported free space.
            ulong DeviceFreeSpaceMBYTE = (ulong)FileService_.GetDriveFreeSpace(TargetConnection, (uint)TargetConnection.HarewareIndex);
            ulong DevieTotalSpace = (ulong)FileService_.GetDriveTotalSpace(TargetConnection, (uint)TargetConnection.HarewareIndex);
            
            string path = string.Format(@"{0}\Send\{1}\{2}\MYD", _widget.PimsEnv._widgetDataPath, TargetConnection.ModelName, memoryType == MemoryType.Internal ? "Internal" : "External");
            long pcDataSize = (long)GetDirectorySize(path);
            if (DeviceFreeSpaceMBYTE == 0 || ConvertMByteToByte(DeviceFreeSpaceMBYTE) < pcDataSize)
            {
                return false;
            }

            return true;
        }

        /// <param name="memorytype">Internal(0), External(1)</param>    
        private void CreateDefaultDirectory(IDeviceConnection dc, MemoryType memorytype)
        {
            // Copies the local Temp\system folder onto the root of the chosen device drive through
            // a file job, which Begin starts.
            string drive = GetDrive(dc, memorytype);
            string localPath = string.Format(@"{0}\Temp", _widget.PimsEnv._widgetDataPath);
            LocalFolder_ s = FileService_.CreateLocalFolderNode(localPath, "system");
            DeviceFolder_ t = new DeviceFolder_(dc);
            t.ParentPath = string.Format(@"{0}", drive);
            t.Name = "\\";
            IFileJob_ fileJob = new FileJob_();
            s.CopyTo(t, ref fileJob);
            fileJob.Begin();
        }

        private void fileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            // Signals FileJob so code waiting on it can continue.
            FileJob.Set();
        }

        #endregion
        /// <summary>
        /// Saves tab data to a chosen .nft file. Device tabs first decide what to save, then the
        /// file dialog gives a path and password and a local file service is created for it. Device
        /// tabs hand the data over as a SEND request, while standalone tabs save directly and
        /// switch to the new file.
        /// </summary>
        public override bool SaveAsFileDialog(string defaultFileName, string modelName)
        {
            bool isEmpty = false;
            string empty = string.Empty;
            MyDiaryData _savedata = new MyDiaryData();

            if (IsDevice)
            {
                // Device tab: starts from the checked items and tests whether the shown view's
                // list is empty.
                _savedata = GetSelectedItems();
                switch (DiaryViewType)
                {
                    case DiaryType.CALENDAR:
                        empty = Res.MYD_TT_Calendar;
                        if (_savedata.TodayCount == 0)
                        {
                            isEmpty = true;
                        }
                        break;
                    case DiaryType.DIARY:
                        empty = Res.MYD_Diary;
                        if (_savedata.DiaryList.Count == 0)
                        {
                            isEmpty = true;
                        }
                        break;
                    case DiaryType.ANYLOG:
                        empty = Res.MYD_Anylog;
                        if (_savedata.AnyLogList.Count == 0)
                        {
                            isEmpty = true;
                        }
                        break;
                    case DiaryType.MISSON:
                        empty = Res.MYD_MyMissionTitle;
                        if (_savedata.MissionList.Count == 0)
                        {
                            isEmpty = true;
                        }
                        break;

                }

                if (isEmpty == false)
                {
                    List<string> _list = new List<string>();
                    _list.Add(Res.MYD_MSG_All_Save);
                    _list.Add(string.Format(Res.MYD_MSG_Selected_Save, empty));
                    // Two choices: index 0 saves the whole repository, index 1 the checked items
                    // with the repository's device profile; -1 means the popup was dismissed.
                    PimsListPopup pop = new PimsListPopup(_list, Res.PHB_StoreFile, Res.MMW_SaveToPC, PimsListCtrlStyleType.IconType2, true);
                    int index = pop.Popup(_widget.Main);
                    if (-1 == index)
                        return false;

                    if (index == 1)
                    {
                        _savedata.DeviceInfo = (ContentViewModel.Repository.DeviceInfo.Clone() as DeviceProfileInfoDiary);
                    }
                    else if (index == 0)
                    {
                        _savedata = (ContentViewModel.Repository.Clone() as MyDiaryData);
                    }
                }
                else
                {
                    // With nothing checked, the user may still save the whole repository, with
                    // this tab's device profile.
                    MessageBoxResult ret = WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_Question_PC_All_Save, Res.PHB_StoreFile, MessageBoxOption.YESNO);

                    if (ret == MessageBoxResult.Yes)
                    {
                        _savedata = (ContentViewModel.Repository.Clone() as MyDiaryData);
                        _savedata.DeviceInfo = _data.DeviceInfo;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // Standalone tabs always save the whole repository.
                _savedata = (ContentViewModel.Repository.Clone() as MyDiaryData);
            }

            if (_savedata == null)
            {
                return false;
            }

            string _pass = "";
            string _filePath = "";
            IService destService = null;

            bool success = false;

            #region Use SerivceProvider for REAL export
            CalleVex.UI.Dialogs.CustomSaveFileWindow fileDlog2
            = new CalleVex.UI.Dialogs.CustomSaveFileWindow();
            // Device tabs allow overwriting and tell the dialog about the paired workspace's first
            // file and its unsaved state; standalone tabs point it at their own file.
            if (IsDevice) //THUNDER-19886 [PC Sync] PC->폰 내보내기 후 실물 단말에 탭 2개 출력
            {
                fileDlog2.OverWritingOption = true;
                if (_theOther.Services.Count>0)
                {
                    fileDlog2.OpenedFilePath = _theOther.Services[0].FilePath;
                    fileDlog2.IsDataChanged = _theOther.IsDataChanged;
                }
            }
            else
            {
                fileDlog2.OverWritingOption = false;
                fileDlog2.OpenedFilePath = CurrentService.FilePath;
            }
            #endregion

            FileWindow.InitialDirectory = _widget.PimsEnv._widgetDataPath;

            fileDlog2.Filter = "data files (*.nft)|*.nft";
            fileDlog2.MultiSelect = true;

            fileDlog2.InitialFileName = defaultFileName;
            // The dialog warns when the chosen path is the file currently in use.
            if (IsDevice)
            {
                if (_theOther.CurrentService != null)
                {
                    fileDlog2.CurrentUsedFileName = _theOther.CurrentService.FilePath;
                    fileDlog2.IsAlertCurrentUsedFile = true;
                }
            }
            else
            {
                fileDlog2.CurrentUsedFileName = CurrentService.FilePath;
                fileDlog2.IsAlertCurrentUsedFile = true;
            }

            #region dialogshowing
            fileDlog2.Password = _pass;
            MessageBoxFrame frame = new MessageBoxFrame(fileDlog2, Res.CMN_SaveAs_File);
            WidgetEventAgent.PopupSubFrame(MyDiaryWidget.GetMainView(), frame, true);

            // An empty or blank name means the dialog was cancelled.
            if (fileDlog2.FileName == null || fileDlog2.FileName.Trim() == string.Empty)
            {
                return false;
            }
            _pass = fileDlog2.Password;
            _filePath = fileDlog2.FileName;

            // A read-only target can be made writable on request; if clearing the flag fails, the
            // failure is traced and the save goes on.
            if (File.Exists(_filePath) && new FileInfo(_filePath).IsReadOnly)
            {
                MessageBoxResult msgResult = WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.CMN_CheckReadOnlyFile, Res.PHB_MainTitle, MessageBoxOption.YESNO);
                if (msgResult == MessageBoxResult.Yes)
                {
                    try
                    {
                        new FileInfo(_filePath).IsReadOnly = false;

                    }
                    catch
                    {
                        System.Diagnostics.Trace.WriteLine("[MyDiary] Serialize Fail..Exception (fileinfo.IsReadOnly = false;)..");

                    }
                }
            }
            #endregion

            bool isDevice = IsDevice;
            // success is set right after the service is created, so the branch below depends only
            // on the tab mode and easy start.
            destService = _serviceProvider.CreateLocalFileService(PROFILECATEGORY_DEVICE.FEATURE_TYPE_MYDIARY, _filePath, modelName, isDevice, _pass);
            success = true;

            // The chosen path is stored as the recent file, and the environment is saved.
            if (_widget.PimsEnv != null)
            {
                _widget.PimsEnv._recentFilePath = _filePath;
                PimsEnvironment.Save(_widget.PimsEnv);
            }


            // Device tabs outside easy start send a clone of the chosen data to the new file
            // service as a SEND request.
            if (IsDevice && success != false && !_isEasyStartMode)
            {
                try
                {
                    LocalSaveEventArgs evtArgs = new LocalSaveEventArgs();

                    evtArgs.action = ActionType.SEND;
                    evtArgs.service = destService;
                    evtArgs.password = _pass;
                    evtArgs.data = _savedata.Clone();

                    this.RaiseRequestActionEvent(evtArgs);
                }
                catch
                {
                    System.Diagnostics.Trace.WriteLine("[MyDiary] RequestSaveData Failed..");
                    return false;
                }
            }
            else
            {
                try
                {
                    // THUNDER-10321 [widget][PimsDB][경고버그] .NFT 파일 비밀번호 설정할 때 Crash
                    bool isSetPassword = false;
                    // Otherwise the list view model's repository is saved directly; any password
                    // is first stored on both this tab and the service.
                    if (_pass != null && _pass.Length > 0)
                    {
                        isSetPassword = true;
                        Password = _pass;
                        destService.InputPassword = _pass;
                    }
                    SaveFailReason ret = destService.RequestSaveData(ContentViewModel.Repository);

                    // DISC_INIT_FAIL and READ_ONLY show a message and return false; any other
                    // result counts as success.
                    if(ret == CalleVex.Common.Interfaces.DeviceDataService.SaveFailReason.DISC_INIT_FAIL)
                    {
                        WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.CDB_ERR_UNAUTHORITY);
                        return false;
                    }
                    else if (ret == CalleVex.Common.Interfaces.DeviceDataService.SaveFailReason.READ_ONLY)
                    {
                        WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.CMN_AlertFileSaveState);
                        return false;
                    }

                    // A standalone tab now belongs to the new file: it is marked clean, rebound to
                    // the new service, and locked when a password was set.
                    if (!IsDevice)
                    {
                        IsDataChanged = false;
                        
                        CurrentService = destService;

                        if (isSetPassword)
                        {
                            // THUNDER-12684 MyDiary에서 파일 적용이 다른 타이틀과 다르게 수행됨
                            IsLocked = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[MyDiary] RequestSaveData Failed.." + ex.Message);
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Device tabs always ask for a file and send all current items through a new file service.
        /// Standalone tabs save back to their own service after checks.
        /// </summary>
        public override bool SaveFile()
        {
            if (IsDevice)
            {
                string defaultFileName = GetDefaultFileNameOfCurrentService();
                string modelName = IsDevice ? CurrentService.ModelName : null;


                #region Use SerivceProvider for REAL export
                CalleVex.UI.Dialogs.CustomSaveFileWindow fileDlog2 = new CalleVex.UI.Dialogs.CustomSaveFileWindow();

                if (IsDevice) //THUNDER-19886 [PC Sync] PC->폰 내보내기 후 실물 단말에 탭 2개 출력
                {
                    fileDlog2.OverWritingOption = true;
                    if (_theOther.Services.Count > 0)
                    {
                        fileDlog2.OpenedFilePath = _theOther.Services[0].FilePath;
                        fileDlog2.IsDataChanged = _theOther.IsDataChanged;
                    }
                }
                else
                {
                    fileDlog2.OverWritingOption = false;
                    fileDlog2.OpenedFilePath = CurrentService.FilePath;
                }
                #endregion

                FileWindow.InitialDirectory = _widget.PimsEnv._widgetDataPath;

                fileDlog2.Filter = "data files (*.nft)|*.nft";
                fileDlog2.MultiSelect = true;

                fileDlog2.InitialFileName = defaultFileName;
                if (IsDevice)
                {
                    if (_theOther.CurrentService != null)
                    {
                        fileDlog2.CurrentUsedFileName = _theOther.CurrentService.FilePath;
                        fileDlog2.IsAlertCurrentUsedFile = true;
                    }
                }
                else
                {
                    fileDlog2.CurrentUsedFileName = CurrentService.FilePath;
                    fileDlog2.IsAlertCurrentUsedFile = true;
                }


                MessageBoxFrame frame = new MessageBoxFrame(fileDlog2, Res.CMN_SaveAs_File);
                WidgetEventAgent.PopupSubFrame(MyDiaryWidget.GetMainView(), frame, true);

                if (fileDlog2.FileName == null || fileDlog2.FileName.Trim() == string.Empty)
                {
                    return false;
                }
                string _pass = fileDlog2.Password;
                string _filePath = fileDlog2.FileName;
                // The service is created as a device file service with the chosen password, and it
                // receives all non-deleted items.
                IService destService = _serviceProvider.CreateLocalFileService(PROFILECATEGORY_DEVICE.FEATURE_TYPE_MYDIARY, _filePath, modelName, true, _pass);

                try
                {
                    LocalSaveEventArgs evtArgs = new LocalSaveEventArgs();

                    evtArgs.action = ActionType.SEND;
                    evtArgs.service = destService;
                    evtArgs.password = _pass;
                    evtArgs.data = GetCurrentItems();

                    this.RaiseRequestActionEvent(evtArgs);
                }
                catch
                {
                    System.Diagnostics.Trace.WriteLine("[MyDiary] RequestSaveData Failed..");
                    return false;
                }
            }
            else
            {
                // Standalone checks run in this order: no changes with nothing shown, then no
                // loaded or saved service, then no changes. The first check that applies decides
                // the message.
                bool HasChanges = IsDataChanged;

                if (!IsDataChanged)
                {
                    if (ContentViewModel == null || ContentViewModel.IsEmpty)
                    {
                        WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_No_Item_For_Save, Res.SCH_SavetoPC, MessageBoxOption.OK);
                        return false;
                    }
                }

                if (CurrentService == null || (State != ServiceState.LOADED && State != ServiceState.DATA_SAVED))
                {
                    WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_MSG_Not_Loaded, Res.SCH_SavetoPC, MessageBoxOption.OK);
                    return false;
                }

                if (this.IsDataChanged == false) // 입력 된 값이 없으므로 저장 불가함 THUNDER-11407 표준자동입력 기능 수정 요청의 건
                {
                    WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_MSG_Not_Saved, Res.SCH_SavetoPC, MessageBoxOption.OK);
                    return false;
                }

                // The current password, possibly empty, is handed to the service before the save.
                CurrentService.InputPassword = Password;

                CurrentService.RequestSaveData(GetCurrentItems());
            }

            return true;
        }

        /// <summary>
        /// 선택된 아이템들을 삭제함
        /// </summary>
        private void Delete()
        {
            if (ContentViewModel != null)
                ContentViewModel.DeleteSelectedItems();
        }


        /// <summary>
        /// 파일 불러오기 대화상자 보여줌
        /// </summary>
        /// <returns></returns>
        private bool OpenFileDialog()
        {
            // Makes sure the widget data folder exists, shows an open dialog for .nft and .ndf
            // files, and loads the first chosen file after unlocking the tab. Closing without OK
            // returns true.
            string filePath = string.Empty;
            if (!Directory.Exists(_widget.PimsEnv._widgetDataPath))
            {
                Directory.CreateDirectory(_widget.PimsEnv._widgetDataPath);
            }

            OpenFileWindow fileDlog = new OpenFileWindow();
            fileDlog.MultiSelect = true;
            fileDlog.Filter = "supported files (*.nft,*.ndf) |*.nft;*.ndf";

            if (!Directory.Exists(_widget.PimsEnv._widgetDataPath))
            {
                Directory.CreateDirectory(_widget.PimsEnv._widgetDataPath);
            }
            FileWindow.InitialDirectory = _widget.PimsEnv._widgetDataPath;
            fileDlog.MultiSelect = true;
            MessageBoxFrame frame = new MessageBoxFrame(fileDlog, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(MyDiaryWidget.GetMainView(), frame, true);

            if (frame.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                IsLocked = false;
                filePath = fileDlog.FileNames[0];
                return LoadFile(filePath);
            }


            return true;
        }
        private bool SaveAsFileDialog()
        {
            // Needs a service and non-empty content, then builds the default name and passes the
            // model name only for device tabs.
            if (CurrentService == null)
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_MSG_Not_Saved, Res.SCH_SavetoPC, MessageBoxOption.OK);
                return false;
            }

            if (ContentViewModel == null || ContentViewModel.IsEmpty)
            {
                WidgetEventAgent.MessageBoxPopup(MyDiaryWidget.GetMainView(), Res.MYD_No_Item_For_Save, Res.SCH_SavetoPC, MessageBoxOption.OK);
                return false;
            }

            string defaultFileName = GetDefaultFileNameOfCurrentService();
            string modelName = IsDevice ? CurrentService.ModelName : null;

            return SaveAsFileDialog(defaultFileName, modelName);
        }

        /// <summary>
        /// 디바이스 리스트를 가져옴
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<Device> GetDeviceList()
        {
            IDeviceManagement _DM = null;
            IDeviceDataService _DDService = null;

            ObservableCollection<Device> devices = new ObservableCollection<Device>();

            if (_DM == null)
            {
                _DM = ServiceManager.Resolve<IDeviceManagement>();
                _DDService = ServiceManager.Resolve<IDeviceDataService>();
            }

            // Skips phone-locked devices and any device with a connection that does not support
            // MyDiary. Each supported connection still gets a privacy lock check between Init and
            // DeInit.
            foreach (CalleVex.Common.Interfaces.DeviceManagement.IDevice dev in _DM.DeviceList)
            {
                bool _shouldinclude = true;

                if (dev.Lock == CalleVex.Common.Interfaces.DeviceManagement.LockInfo.PHONE_LOCKED)
                {
                    continue;
                }

                foreach (CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection conn in dev.DeviceConnectionList)
                {
                    if (!conn.CheckSupportAppEx((int)PROFILECATEGORY_DEVICE.FEATURE_TYPE_MYDIARY, true))
                    {
                        _shouldinclude = false;
                        continue;
                    }

                    CalleVex.Common.Interfaces.DeviceDataService.IPrivacyLock pl = _DDService.PrivacyLock(conn);
                    if (pl.Init(conn))
                    {
                        pl.CheckPrivacyLock(CalleVex.Common.Interfaces.DeviceDataService.PrivacyWidgetType.MYDIARY);
                        pl.DeInit();
                    }
                }
                if (_shouldinclude)
                {
                    devices.Add(new Device(dev));
                }
            }

            return devices;
        }

        /// <summary>
        /// 서비스 변경을 요청함
        /// </summary>
        private void ChangeService()
        {
            // Asks the request handler to switch to the paired workspace's current service.
            LocalEventArgs evtArgs = new LocalEventArgs();

            evtArgs.action = ActionType.CHANGE_SERVICE;
            evtArgs.service = _theOther.CurrentService;

            this.RaiseRequestActionEvent(evtArgs);
        }


        #region Memo..영역

        private long ConvertMByteToByte(double lbValue)
        {
            // Zero or negative input gives 0; 2 MB gives 2,097,152 bytes.
            if (lbValue > 0)
            {
                // lbValue * 1048576 의 공식이 (byte * 1000 / 1024) 의 값이 되어 로직상 문제가 않되므로 수정하였음
                long plbValue = (long)(lbValue * 1024 * 1024);
                return plbValue;
            }

            return 0;
        }

        long GetDirectorySize(string path)
        {
            // Sums file lengths recursively through all subfolders; a missing folder counts as 0.
            long size = 0;
            DirectoryInfo dinfo = new DirectoryInfo(path);

            if (!dinfo.Exists)
                return 0;

            DirectoryInfo[] dinfos = dinfo.GetDirectories();
            foreach (DirectoryInfo d in dinfos)
            {
                size += GetDirectorySize(d.FullName);
            }

            FileInfo[] finfos = dinfo.GetFiles();
            foreach (FileInfo f in finfos)
            {
                size += f.Length;
            }

            return size;
        }

        #endregion

        public void SetCurrentViewType()
        {
            // Re-assigning the same value still raises ItemType's change notification, which makes
            // bindings read it again.
            ItemType = _itemType; //현재 가진 뷰를 집어넣음.
        }

        public void SetLockRelease()
        {
            // Release unlocks the tab, tells the user, marks the data changed so SaveFile's change
            // check lets the file be saved, and clears the password. Apply stores a new password
            // only when one was entered.
            CalleVex.UI.Dialogs.PasswordChangePopup.PasswordChangeType ret = CalleVex.UI.Dialogs.PasswordChangePopup.PasswordChangePopupWindow(MyDiaryWidget.GetMainView(), Password);

            if (ret == CalleVex.UI.Dialogs.PasswordChangePopup.PasswordChangeType.ReleasePassword)
            {
                IsLocked = false;

                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.MSG_WARNING,
                                                                       string.Format(Res.PHB_ReleasePassword, CurrentService.DisplayName),
                                                                       Res.PHB_ReleasePasswordTitle, MessageBoxOption.OK);

                IsDataChanged = true;

                Password = string.Empty;
            }
            else if (ret == CalleVex.UI.Dialogs.PasswordChangePopup.PasswordChangeType.ApplyPassword)
            {
                string newPassword = CalleVex.UI.Dialogs.PasswordApplyPopup.PasswordApplyPopupWindow(MyDiaryWidget.GetMainView());
                if (!string.IsNullOrEmpty(newPassword))
                {
                    Password = newPassword;
                }
            }
        }


        public void ChangeItemType(MyDiaryListItemStyle value)
        {
            // Applies the style to the shown list and remembers it for the diary, anylog or
            // mission view; the calendar view keeps no separate style. Nothing happens before the
            // content view model exists.
            if (ContentViewModel != null)
            {
                ItemType = value;
                ContentViewModel.ItemType = value;
                if (DiaryViewType == DiaryType.DIARY)
                {
                    DiaryItemType = value;
                }
                else if (DiaryViewType == DiaryType.ANYLOG)
                {
                    AnylogItemType = value;
                }
                else if (DiaryViewType == DiaryType.MISSON)
                {
                    MissionItemType = value;
                }
            }
        }

        public void ChangeViewType(DiaryType value)
        {
            // Switches the list and restores the style last chosen for that view. The view type is
            // stored even when no content view model exists yet.
            DiaryViewType = value;
            if (ContentViewModel != null)
            {
                ContentViewModel.DiaryViewType = value;

                if (DiaryViewType == DiaryType.DIARY)
                {
                    ChangeItemType(DiaryItemType);
                }
                else if (DiaryViewType == DiaryType.ANYLOG)
                {
                    ChangeItemType(AnylogItemType);
                }
                else if (DiaryViewType == DiaryType.MISSON)
                {
                    ChangeItemType(MissionItemType);
                }
            }
        }

        private void ViewList()
        {
            // These six helpers back the view commands below, each forwarding to ChangeItemType or
            // ChangeViewType.
            ChangeItemType(MyDiaryListItemStyle.ListItem);
        }

        private void ViewThumnail()
        {
            ChangeItemType(MyDiaryListItemStyle.ThumnailItem);
        }

        private void ViewTodayList()
        {
            ChangeViewType(DiaryType.CALENDAR);
        }

        private void ViewDiaryList()
        {
            ChangeViewType(DiaryType.DIARY);
        }

        private void ViewAnylogList()
        {
            ChangeViewType(DiaryType.ANYLOG);
        }

        private void ViewMissionList()
        {
            ChangeViewType(DiaryType.MISSON);
        }

        #region Commands

        #region SetLockRelase Command

        ICommand _setLockReleaseCommand;
        public ICommand SetLockReleaseCommand
        {
            get
            {
                // Each command is created on first read and cached, and every one of them can
                // always execute.
                if (_setLockReleaseCommand == null)
                {
                    _setLockReleaseCommand = new RelayCommand(param => this.SetLockRelease(), param => true);
                }

                return _setLockReleaseCommand;
            }
        }
        #endregion

        #region ViewToday Command

        ICommand _viewTodayCommand;
        public ICommand ViewTodayCommand
        {
            get
            {
                if (_viewTodayCommand == null)
                {
                    _viewTodayCommand = new RelayCommand(param => this.ViewTodayList(), param => true);
                }

                return _viewTodayCommand;
            }
        }

        #endregion

        #region ViewDiary Command
        ICommand _viewDiaryCommand;
        public ICommand ViewDiaryCommand
        {
            get
            {
                if (_viewDiaryCommand == null)
                {
                    _viewDiaryCommand = new RelayCommand(param => this.ViewDiaryList(), param => true);
                }

                return _viewDiaryCommand;
            }
        }
        #endregion

        #region ViewAnylog Command

        ICommand _viewAnylogCommand;
        public ICommand ViewAnylogCommand
        {
            get
            {
                if (_viewAnylogCommand == null)
                {
                    _viewAnylogCommand = new RelayCommand(param => this.ViewAnylogList(), param => true);
                }

                return _viewAnylogCommand;
            }
        }

        #endregion

        #region ViewMission Command

        ICommand _viewMissionCommand;
        public ICommand ViewMissionCommand
        {
            get
            {
                if (_viewMissionCommand == null)
                {
                    _viewMissionCommand = new RelayCommand(param => this.ViewMissionList(), param => true);
                }

                return _viewMissionCommand;
            }
        }

        #endregion

        #region ViewList Command

        ICommand _viewListCommand;
        public ICommand ViewListCommand
        {
            get
            {
                if (_viewListCommand == null)
                {
                    _viewListCommand = new RelayCommand(param => this.ViewList(), param => true);
                }

                return _viewListCommand;
            }
        }

        #endregion

        #region ViewThumnail Command

        ICommand _viewThumnailCommand;
        public ICommand ViewThumnailCommand
        {
            get
            {
                if (_viewThumnailCommand == null)
                {
                    _viewThumnailCommand = new RelayCommand(param => this.ViewThumnail(), param => true);
                }

                return _viewThumnailCommand;
            }
        }

        #endregion

        #region ApplyChange Command

        ICommand _applyChangeCommand;
        public ICommand ApplyChangeCommand
        {
            get
            {
                if (_applyChangeCommand == null)
                {
                    _applyChangeCommand = new RelayCommand(param => this.ApplyChange(), param => true);
                }

                return _applyChangeCommand;
            }
        }

        #endregion

        #region SaveToPhone Command
        ICommand _saveToPhoneCommand;
        public ICommand SaveToPhoneCommand
        {
            get
            {
                if (_saveToPhoneCommand == null)
                {
                    _saveToPhoneCommand = new RelayCommand(param => this.SaveToPhone(), param => true);
                }

                return _saveToPhoneCommand;
            }
        }
        #endregion

        #region LoadFile Command

        ICommand _loadFileCommand;
        public ICommand LoadFileCommand
        {
            get
            {
                if (_loadFileCommand == null)
                {
                    _loadFileCommand = new RelayCommand(param => this.OpenFileDialog(), param => true);
                }

                return _loadFileCommand;
            }
        }

        #endregion

        #region SaveFile Command

        ICommand _saveFileCommand;
        public ICommand SaveFileCommand
        {
            get
            {
                if (_saveFileCommand == null)
                {
                    _saveFileCommand = new RelayCommand(param => this.SaveFile(), param => true);
                }

                return _saveFileCommand;
            }
        }

        #endregion

        #region SaveAsFile Command

        ICommand _saveAsFileCommand;
        public ICommand SaveAsFileCommand
        {
            get
            {
                if (_saveAsFileCommand == null)
                {
                    _saveAsFileCommand = new RelayCommand(param => this.SaveAsFileDialog(), param => true);
                }

                return _saveAsFileCommand;
            }
        }

        #endregion

        #region Delete Command

        ICommand _deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                // Unlike the others, DeleteCommand is built anew on every read.
                _deleteCommand = new RelayCommand(param => this.Delete(), param => true);

                return _deleteCommand;
            }
        }
        #endregion
        #endregion

    }
}
