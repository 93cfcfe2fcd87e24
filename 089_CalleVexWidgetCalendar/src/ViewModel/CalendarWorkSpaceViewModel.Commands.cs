/*
 * Provides the commands and bindable flags behind the calendar widget's date navigator and ribbon.
 * Each command is a RelayCommand built on first read of its property, and its can-execute reads a
 * private flag that the rest of the class sets. The navigation handlers save the current date
 * selection, move the calendar control, then call RefreshCountFields and
 * RefreshSelectedDayByNavigator with that saved selection. The save and transfer handlers first
 * check CurrentService and that State is LoadComplete or PrivacyUnlock. They then either call
 * RequestSaveData or raise a LoadFileToDevice action whose target is the other workspace held in
 * _theOther. Where data is unsaved, some handlers ask first through WidgetEventAgent message
 * boxes, and Cancel stops the operation.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System.Windows;
using System.Windows.Input;
using DevComponents.WpfSchedule;
using CalleVex.Widget.Calendar.Helper;
using System.Windows.Threading;

using System.Linq.Expressions;

namespace CalleVex.Widget.Calendar.ViewModel
{
    /// <summary>
    /// This class contains all the Calendar Widget properties and methods used by the corresponding View.
    /// </summary>
    public partial class CalendarWorkSpaceViewModel : PimsWorkspaceViewModel, IContentType
    {
        /// <summary>
        /// The getter works the visibility out again from SelectedTabType on every read and stores
        /// it in the field, so whatever the setter stored is overwritten on the next read. The
        /// setter also raises no change notification.
        /// </summary>
        public Visibility IsDateNavigatorVisibility
        {
            get
            {
                // Operator precedence makes this (tab is All || tab is Device) ? Collapsed :
                // Visible. For example, the All tab hides the navigator, and any other tab except
                // Device shows it.
                _IsDateNavigatorVisibility = SelectedTabType == CalendarTab.All || SelectedTabType 
                == CalendarTab.Device ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;

                return this._IsDateNavigatorVisibility;
            }
            set
            {    this._IsDateNavigatorVisibility = value;  }
        }

        
        /// <summary>
        /// Save Applied 여부
        /// </summary>
        public bool SaveButtonActive
        {
            get { return _saveButtonActive; }
            // Raises SaveButtonActive on every assignment, even when the value is the same.
            // PC_OpenFileCommand_Executed reads this flag to decide whether answering Yes saves
            // through the service or opens the save-as dialog.
            set 
            {
                _saveButtonActive = value;
                OnPropertyChanged("SaveButtonActive");
            }
        }

        /// <summary>
        /// Calendar View의 Device to Device Syncronization을 수행 하기 위한 UI를 Loading 하는 Property
        /// </summary>
        public Object D2DUI 
        {
            // Plain auto-property with no change notification, so a binding only sees the value
            // that was present when it first read it.
            get;
            set;
        }

        /// <summary>
        /// Backing field only; no PropertyChanged is raised, so bound UI is not told when the value
        /// changes.
        /// </summary>
        public bool IsD2dTransfer
        {
            get
            {
                return _isD2dTransfer;
            }
            set
            {
                _isD2dTransfer = value;
            }
        }

        /// <summary>
        /// 스케줄이 비어있을 경우 스케줄 종류 콤보박스 Disable
        /// </summary>
        public bool IsDeviceComboBoxEnabled
        {
            get
            {
                return this._IsDeviceComboBoxEnabled;
            }
            // Raises IsDeviceComboBoxEnabled so that the schedule-type combo box follows the new
            // value.
            set
            {
                this._IsDeviceComboBoxEnabled = value;
                OnPropertyChanged("IsDeviceComboBoxEnabled");
            }
        }

        #region dateNavigator
        /// <summary>
        /// Gets the previous date command.
        /// 캘린더를 이전 날짜로 이동시키는 커멘드
        /// </summary>
        /// <value>The previous date command.</value>
        public RelayCommand PreviousDateCommand
        {
            // Created once and cached. The can-execute lambda reads CanPreviousDateCommand each
            // time WPF queries it, so changing the flag changes availability without building a
            // new command.
            get
            {
                if (_PreviousDateCommand == null)
                {
                    _PreviousDateCommand = new RelayCommand(param => this.PreviousDateCommand_Executed(),
                        param => this.CanPreviousDateCommand);
                }
                return _PreviousDateCommand;
            }
        }
        /// <summary>
        /// Moves the calendar back one navigator step and re-syncs the counts and the selected day
        /// against the selection that was in place before the move.
        /// </summary>
        private void PreviousDateCommand_Executed()
        {
            //#4982년기준 보내기, 가져오기 recurrence type에 관계없이
            DateTime? selStartDate = this.ContentCalendalViewModel.DateSelectionStart;
            // Both ends are read before PreviousDate runs, because the navigation changes the
            // control's selection and the refresh needs the old range.
            DateTime? selEndDate = this.ContentCalendalViewModel.DateSelectionEnd;

            ///#4982 PreviousDateNavigation시 초기 View가 YearView일 경우 기준 날짜 변경 유무
            _isMovedOnWeekView =
                ContentCalendalViewModel.View != null
                && ContentCalendalViewModel.View.ui_CalendarViewCtrl != null
                && ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.WeekView;


            // The week-view flag is recorded above before this call, so it describes the view the
            // user navigated from. The false passed to RefreshSelectedDayByNavigator below is the
            // counterpart of the true passed by NextDateCommand_Executed.
            ContentCalendalViewModel.View.ui_CalendarViewCtrl.CurrentDateNavigator.PreviousDate();
            RefreshCountFields();
            RefreshSelectedDayByNavigator(selStartDate, selEndDate, false);
        }
        /// <summary>
        /// The setter writes the field only when the value differs, and raises no notification.
        /// Command availability is picked up only when the command's can-execute is queried again.
        /// </summary>
        private bool CanPreviousDateCommand
        {
            get
            {
                return this._CanPreviousDate;
            }
            set
            {
                if (this._CanPreviousDate == value)
                    return;
                else
                    this._CanPreviousDate = value;
            }
        }

        /// <summary>
        /// Gets the next date command.
        /// 캘린더를 현재날짜 다음 날짜로 이동시키는 커멘드
        /// </summary>
        /// <value>The next date command.</value>
        public RelayCommand NextDateCommand
        {
            get
            {
                if (_NextDateCommand == null)
                {
                    _NextDateCommand = new RelayCommand(param => this.NextDateCommand_Executed(),
                        param => this.CanNextDateCommand);
                }
                return _NextDateCommand;
            }
        }

        /// <summary>
        /// Mirror of PreviousDateCommand_Executed, with NextDate and a direction argument of true.
        /// </summary>
        private void NextDateCommand_Executed()
        {
            //#4982년기준 보내기, 가져오기 recurrence type에 관계없이
            DateTime? selStartDate = this.ContentCalendalViewModel.DateSelectionStart;
            DateTime? selEndDate = this.ContentCalendalViewModel.DateSelectionEnd;

            ///#4982 NextDateNavigation시 초기 View가 YearView일 경우 기준 날짜 변경 유무
            _isMovedOnWeekView =
                ContentCalendalViewModel.View != null
                && ContentCalendalViewModel.View.ui_CalendarViewCtrl != null
                && ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.WeekView;

            // As with the previous-date path, _isMovedOnWeekView has already been set from the
            // view in place before this navigation.
            ContentCalendalViewModel.View.ui_CalendarViewCtrl.CurrentDateNavigator.NextDate();
            RefreshCountFields();
            RefreshSelectedDayByNavigator(selStartDate, selEndDate, true );
        }
        /// <summary>
        /// Guarded setter with no notification, like the other Can* flags in this class.
        /// </summary>
        private bool CanNextDateCommand
        {
            get
            {
                return this._CanNextDate;
            }
            set
            {
                if (this._CanNextDate == value)
                    return;
                else
                    this._CanNextDate = value;
            }
        }
        #endregion


        #region 리본 커멘드
        /// <summary>
        /// Gets the today command.
        /// </summary>
        /// <value>The today command.</value>
        public ICommand TodayCommand
        {
            get
            {
                if (_TodayCommand == null)
                {
                    _TodayCommand = new RelayCommand(param => this.TodayCommand_Executed(),
                        param => this.CanTodayCommand);
                }
                return _TodayCommand;
            }
        }
        /// <summary>
        /// Brings the view to today. If month view already shows today, the method only selects
        /// today and returns, without moving the view or refreshing counts. Otherwise it clears
        /// appointment selection, shows today, syncs the navigator and, in month view, selects
        /// today before refreshing counts.
        /// </summary>
        private void TodayCommand_Executed()
        {
            DateNavigator dateNavigator = CalendarViewControl.CurrentDateNavigator;
            DateTime selStartDate = dateNavigator.StartDate;
            DateTime selEndDate = dateNavigator.EndDate;
            // Keeps the range ordered for the containment test below. For example, a start of the
            // 10th and an end of the 5th becomes the 10th to the 10th.
            if (selEndDate < selStartDate)
            {
                selEndDate = selStartDate;
            }

            // In month view the range is widened to the dates returned by GetFirstDateOfView and
            // GetLastDateOfView, so the test covers the whole visible grid. Other views use the
            // navigator dates as they are.
            DateTime? selViewStartDate = (ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.MonthView) ? 
                GetFirstDateOfView(selStartDate) : selStartDate;

            DateTime? selViewEndDate = (ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.MonthView) ? 
                GetLastDateOfView(selEndDate) : selEndDate;

            //MonthView에서 오늘 날짜를 클릭시 View change가 발생하지 않기때문에 아래 부분이 불필요하게 아래로 내려가고 GoToToday()를 한번 더 호출
            //MonthView에서 오늘 날짜를 클릭시 1번 조회가 작동되어야 함
            if (CalendarViewControl.SelectedView == eCalendarView.MonthView && selViewStartDate.Value <= DateTime.Today 
                && DateTime.Today <= selViewEndDate)
            {
                // Early path. Today is inside the visible month grid, so ShowDate would not change
                // the view; only the selection is set to today and the control takes focus.
                // RefreshCountFields is skipped here.
                CalendarViewControl.DateSelectionStart = CalendarViewControl.DateSelectionEnd = DateTime.Today;
                CalendarViewControl.Focus();
                return;
            }

            // Clears appointment selection before the view moves, so no appointment stays selected
            // once the view shows today.
            CalendarViewControl.UnSelectAllAppointment();
            CalendarViewControl.ShowDate(DateTime.Today);

            // Runs after ShowDate, so the navigator is synced with the date range that has just
            // been shown.
            SetNavigatorDate();

            //If month view, select today always
            if (CalendarViewControl.SelectedView == eCalendarView.MonthView)
            {
                CalendarViewControl.DateSelectionStart = CalendarViewControl.DateSelectionEnd = DateTime.Today;
                CalendarViewControl.Focus();
            }
            // Reached only when the view was moved to today, never on the early month-view return.
            RefreshCountFields();
        }

        private bool CanTodayCommand
        {
            get { return _CanToday; }
            set
            {
                if (_CanToday == value)
                    return;
                _CanToday = value;
            }
        }

        /// <summary>
        /// Gets the lunar command.
        /// </summary>
        /// <value>The lunar command.</value>
        public ICommand LunarCommand
        {
            get
            {
                if (_LunarCommand == null)
                {
                    _LunarCommand = new RelayCommand(param => this.LunarCommand_Executed(),
                        param => this.CanLunarCommand);
                }
                return _LunarCommand;
            }
        }
        /// <summary>
        /// Applies the lunar toggle. The state comes from IsLunarButtonChecked: checked turns lunar
        /// support on and labels the button with the solar text, and unchecked does the reverse.
        /// The label therefore always names the other mode. Appointments are deselected before the
        /// switch.
        /// </summary>
        private void LunarCommand_Executed()
        {
            CalendarViewControl.UnSelectAllAppointment();
            if (IsLunarButtonChecked)
            {
                CalendarViewControl.IsSupportLunar = true;
                LunarBtnContent = Res.SCH_Solar;
            }
            else
            {
                CalendarViewControl.IsSupportLunar = false;
                LunarBtnContent = Res.SCH_Lunar;
            }
        }
        /// <summary>
        /// Availability of the lunar toggle; the backing field is _Device_CanLunar.
        /// </summary>
        private bool CanLunarCommand
        {
            get { return this._Device_CanLunar; }
            set
            {
                if (this._Device_CanLunar == value)
                    return;
                else
                    this._Device_CanLunar = value;
            }
        }

        /// <summary>
        /// 검색어 지우기 버튼을 눌렀을 때 이벤트
        /// Gets the clear search text command.
        /// </summary>
        /// <value>The clear search text command.</value>
        public ICommand ClearSearchTextCommand
        {
            get
            {
                if (_ClearSearchTextCommand == null)
                {
                    _ClearSearchTextCommand = new RelayCommand(param => this.ClearSearchTextCommand_Executed(),
                        param => this.CanClearSearchTextCommand);
                }
                return _ClearSearchTextCommand;
            }
        }
        /// <summary>
        /// Empties the search text and keeps _preSelectedTabType in step. On the Device tab it
        /// returns to the remembered tab; on any other tab it records that tab as the one to return
        /// to later.
        /// </summary>
        private void ClearSearchTextCommand_Executed()
        {
            SearchText = "";

            if (SelectedTabType == CalendarTab.Device)
            {
                SelectedTabType = _preSelectedTabType;
            }
            else
            {
                _preSelectedTabType = SelectedTabType;
            }
        }

        /// <summary>
        /// Guarded setter with no notification; the flag is set elsewhere in the class.
        /// </summary>
        private bool CanClearSearchTextCommand
        {
            get
            {
                return _CanClearSearchTextCommand;
            }
            set
            {
                if (this._CanClearSearchTextCommand == value)
                    return;
                else
                    this._CanClearSearchTextCommand = value;
            }
        }

        /// <summary>
        /// [F4] key를 누름으로써 Device Tab이 보여짐.
        /// </summary>
        public ICommand GotoScheduleCommand
        {
            get
            {
                if (_GotoScheduleCommand == null)
                {
                    _GotoScheduleCommand = new RelayCommand(param => this.GotoScheduleCommand_Executed(),
                        param => this.CanGotoScheduleCommand);
                }
                return _GotoScheduleCommand;
            }
        }
        /// <summary>
        /// Switches to whatever tab _preSelectedTabType holds, which
        /// ClearSearchTextCommand_Executed records.
        /// </summary>
        private void GotoScheduleCommand_Executed()
        {
            SelectedTabType = _preSelectedTabType;
        }
        /// <summary>
        /// Guarded setter with no notification.
        /// </summary>
        private bool CanGotoScheduleCommand
        {
            get
            {
                return this._CanGotoScheduleCommand;
            }
            set
            {
                if (this._CanGotoScheduleCommand == value)
                    return;
                else
                    this._CanGotoScheduleCommand = value;
            }
        }
        /// <summary>
        /// Gets the add schedule command.
        /// </summary>
        /// <value>The add schedule command.</value>
        public ICommand AddScheduleCommand
        {
            get
            {
                if (_AddScheduleCommand == null)
                {
                    _AddScheduleCommand = new RelayCommand(param => this.AddScheduleCommand_Executed(),
                        param => this.CanAddScheduleCommand);
                }
                return _AddScheduleCommand;
            }
        }
        /// <summary>
        /// Hands off to PopupAll with CALENDARTYPE_NONE; the dialog and what gets created are
        /// decided there.
        /// </summary>
        private void AddScheduleCommand_Executed()
        {
            PopupAll(CalendarEnumType.CALENDARTYPE_NONE);
        }
        /// <summary>
        /// Guarded setter with no notification.
        /// </summary>
        private bool CanAddScheduleCommand
        {
            get
            {
                return _CanAddSchedule;
            }
            set
            {
                if (this._CanAddSchedule == value)
                    return;
                else
                    this._CanAddSchedule = value;
            }
        }

        /// <summary>
        /// Gets the delete schedule command.
        /// </summary>
        /// <value>The delete schedule command.</value>
        public ICommand DeleteScheduleCommand
        {
            get
            {
                if (_DeleteScheduleCommand == null)
                {
                    _DeleteScheduleCommand = new RelayCommand(param => this.DeleteScheduleCommand_Executed(),
                        param => this.CanDeleteScheduleCommand);
                }
                return _DeleteScheduleCommand;
            }
        }
        /// <summary>
        /// Hands off to DelteItems with false; the deletion and any confirmation happen there.
        /// </summary>
        private void DeleteScheduleCommand_Executed()
        {
            DelteItems(false);
        }
        /// <summary>
        /// Guarded setter with no notification.
        /// </summary>
        private bool CanDeleteScheduleCommand
        {
            get
            {
                return _CanDeleteSchedule;
            }
            set
            {
                if (this._CanDeleteSchedule == value)
                    return;
                else
                    this._CanDeleteSchedule = value;
            }
        }

        /// <summary>
        /// Device to PC 일정복사...
        /// • PC 에 일정 복사하기
        /// 선택된 일정을 PC 로 복사합니다.
        /// </summary>
        public ICommand Device_SaveToPCCommand
        {
            get
            {
                if (this._Device_SaveToPCCommand == null)
                {
                    this._Device_SaveToPCCommand = new RelayCommand(param => this.Device_SaveToPCCommand_Executed(),
                        param => this.Device_CanSaveToPCCommand);
                }
                return this._Device_SaveToPCCommand;
            }
        }
        /// <summary>
        /// Does the same as PC_SaveAsFileCommand: opens the save-as dialog through
        /// SaveAsFileDialog.
        /// </summary>
        private void Device_SaveToPCCommand_Executed()
        {
            SaveAsFileDialog();
        }
        private bool Device_CanSaveToPCCommand
        {
            get { return this._Device_CanSaveToPC; }
            set
            {
                if (this._Device_CanSaveToPC == value)
                    return;
                else
                    this._Device_CanSaveToPC = value;
            }
        }

        /// <summary>
        /// Device to Outlook 일정 복사…
        /// 일정복사…
        /// </summary>
        public ICommand Device_OutlookSyncCommand
        {
            get
            {
                if (this._Device_OutlookSyncCommand == null)
                {
                    this._Device_OutlookSyncCommand = new RelayCommand(param => this.Device_OutlookSyncCommand_Executed(),
                        param => this.Device_CanOutlookSyncCommand);
                }
                return this._Device_OutlookSyncCommand;
            }
        }
        /// <summary>
        /// Opens the Outlook copy dialog for the current service. Without a loaded or
        /// privacy-unlocked service, it shows an alert and stops. With logged changes, the user
        /// chooses between saving first and going on without saving.
        /// </summary>
        private void Device_OutlookSyncCommand_Executed()
        {
            //아웃룩 다이얼로그 팝업 시 선택한 디바이스 로딩완료상태 여부와
            //CurrentService 설정여부 판단하여 판단 기준 고쳤음.
            //CurrentService 설정 여부가 누락되어 있었음.
            if (CurrentService == null || (State != ServiceState.LoadComplete && State != ServiceState.PrivacyUnlock))
            {
                WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, Res.PHB_AlertNotLoadPhonebook);
                return;
            }

            // With no logged changes the dialog opens straight away. Declining to save also opens
            // it, on the unsaved data.
            if (CurrentCalendarItems.IsChangedLog() == true)
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView,
                     string.Format(Res.PHB_AskSavingBeforeOutlook, CurrentService.DisplayName),
                      Res.PHB_MainTitle, MessageBoxOption.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    // The flag is set before ApplyChange so it is already true while the apply
                    // runs. This branch does not open the Outlook dialog itself.
                    MustCallOutllook = true;
                    ApplyChange();
                }
                else
                {
                    PopupOutLook(CurrentService);
                }
            }
            else
            {
                PopupOutLook(CurrentService);
            }
        }

        private bool Device_CanOutlookSyncCommand
        {
            get { return this._Device_CanOutlookSync; }
            set
            {
                if (this._Device_CanOutlookSync == value)
                    return;
                else
                    this._Device_CanOutlookSync = value;
            }
        }

        /// <summary>
        /// Device to Device 일정 복사...
        /// • 기기 에 일정 복사하기
        /// 선택된 일정을 이동식 디스크, 가능한 경우 기기로 복사합니다.
        /// </summary>
        public ICommand Device_SendToDeviceCommand
        {
            get
            {
                if (this._Device_SendToDeviceCommand == null)
                {
                    this._Device_SendToDeviceCommand = new RelayCommand(param => this.Device_SendToDeviceCommand_Executed(),
                        param => this.Device_CanSendToDeviceCommand);
                }
                return this._Device_SendToDeviceCommand;
            }
        }
        /// <summary>
        /// IsChangeStatus is cleared before ApplyChange starts, so the change state is already
        /// reset while changes are being applied.
        /// </summary>
        private void Device_SendToDeviceCommand_Executed()
        {
            IsChangeStatus = false;
            ApplyChange();
        }
        /// <summary>
        /// Guarded setter with no notification.
        /// </summary>
        private bool Device_CanSendToDeviceCommand
        {
            get { return this._Device_CanSendToDevice; }
            set
            {
                if (this._Device_CanSendToDevice == value)
                    return;
                else
                    this._Device_CanSendToDevice = value;
            }
        }

        /// <summary>
        /// Gets the open file command.
        /// </summary>
        /// <value>The open file command.</value>
        public ICommand PC_OpenFileCommand
        {
            get
            {
                if (this._PC_OpenFileCommand == null)
                {
                    this._PC_OpenFileCommand = new RelayCommand(param => this.PC_OpenFileCommand_Executed(),
                        param => this.PC_CanOpenFileCommand);
                }
                return this._PC_OpenFileCommand;
            }
        }
        /// <summary>
        /// Offers to save unsaved data, then shows a single-select file picker rooted at the widget
        /// data folder and loads the chosen file. Cancel at the save prompt or a failed save
        /// request stops before the picker. A result other than OK from the picker stops before
        /// loading.
        /// </summary>
        private void PC_OpenFileCommand_Executed()
        {
            // Save changed data?
            NotValidDataChange = false; //#8081 open file 버튼 누른 이후 개인정보보호 비밀번호를 입력하지 않고 없는 파일 경로를 입력하여 저장시도 시 발생하는 에러 여부 해결을 위하여 생성함
            // The prompt appears only when items exist and IsDataChanged is set. Otherwise the
            // method goes straight to the picker with NotValidDataChange still false.
            if (CurrentCalendarItems != null && IsDataChanged)
            {
                MessageBoxResult result = 
                    WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, 
                    Res.SCH_PCFileOpenYesNoCancel, Res.PHB_PC_OpenFile, MessageBoxOption.YesNoCancel);
                if (result == MessageBoxResult.Yes)
                {
                    try
                    {
                        // When SaveButtonActive is set, the data goes to the service. Otherwise
                        // the user is sent to the save-as dialog, and the picker still follows
                        // afterwards.
                        if (SaveButtonActive == true)
                        {
                            CurrentService.RequestSaveData(CurrentCalendarItems);
                        }
                        else
                        {
                            SaveAsFileDialog();
                        }
                        //event에서 async로 처리
                    }
                    catch 
                    {
                        // Any exception from the save request is swallowed, written to the trace,
                        // and stops the open.
                        Trace.WriteLine("[PhoneBook] RequestSaveData Failed..");
                        return;
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    // Choosing No continues to the picker and marks the discarded changes through
                    // NotValidDataChange.
                    NotValidDataChange = true;
                }
                else
                {
                    return;
                }
            }

            // Get file name
            if (!Directory.Exists(_widget.PimsEnv._widgetDataPath))
                Directory.CreateDirectory(_widget.PimsEnv._widgetDataPath);

            OpenFileWindow fileWindow = new OpenFileWindow();
            fileWindow.MultiSelect = false;
            fileWindow.Filter = "Schedule files (*.ssc,*.nsf,*.ntf,*.naf,*.dif)|*.ssc;*.nsf;*.ntf;*.naf;*.dif";
            // InitialDirectory is set on the OpenFileWindow type, not on this instance, so it is
            // the folder created just above when missing.
            OpenFileWindow.InitialDirectory = _widget.PimsEnv._widgetDataPath;

            MessageBoxFrame messageBox = new MessageBoxFrame(fileWindow, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, messageBox, true);
            // The picker runs inside a MessageBoxFrame, and only an OK result from that frame lets
            // the file load.
            if (messageBox.ReturnMessageBoxResult != MessageBoxResult.OK)
                return;

            // Load file.
            LoadFile(fileWindow.FileName);
        }
        /// <summary>
        /// Guarded setter with no notification.
        /// </summary>
        private bool PC_CanOpenFileCommand
        {
            get { return this._PC_CanOpenFileCommand; }
            set
            {
                if (this._PC_CanOpenFileCommand == value)
                    return;
                else
                    this._PC_CanOpenFileCommand = value;
            }
        }

        /// <summary>
        /// PC to Device 일정 가져오기…
        /// 선택된 대상의 일정화면으로 이동한 후 불러오기합니다.
        /// 기기 일정일 경우에는 일정을 병합합니다.
        /// </summary>
        public ICommand PC_SaveToDeviceCommand
        {
            get
            {
                if (this._PC_SaveToDeviceCommand == null)
                {
                    this._PC_SaveToDeviceCommand = new RelayCommand(param => this.PC_SaveToDeviceCommand_Executed(),
                        param => this.PC_CanSaveToDeviceCommand);
                }
                return this._PC_SaveToDeviceCommand;
            }
        }
        /// <summary>
        /// Sends this workspace's calendar items to the other workspace's current service. It needs
        /// data here and a loaded or unlocked target. It resolves unsaved changes on the target,
        /// asks for a period, and filters the items to what the target supports. It then raises a
        /// LoadFileToDevice action. Exceptions in the transfer step are traced; any others are
        /// logged as critical.
        /// </summary>
        private void PC_SaveToDeviceCommand_Executed()
        {
            try
            {
                string message = "";

                // Nothing to send: the user is told and the method stops.
                if (CurrentCalendarItems == null || (CurrentCalendarItems.Items.Count == 0))
                {
                    WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView,
                        Res.SCH_NoData, Res.CMN_TransferToDevice,
                        MessageBoxOption.OK);

                    return;
                }

                IService device = null;

                int deviceIndex = 0;

                // The target must have at least one service and be loaded or privacy-unlocked. The
                // no-device text is swapped for the set-account text when the target's current
                // service reports an invalid account.
                if (_theOther.Services.Count == 0 || (_theOther.State != ServiceState.LoadComplete
                    && _theOther.State != ServiceState.PrivacyUnlock))
                {
                    String messageBoxText = Res.CMN_CantTransfer_NoSelectedDevice;

                    if (_theOther != null && _theOther.CurrentService != null
                        && !_theOther.CurrentService.IsValidAccount)
                        messageBoxText = Res.CMN_SetAccount;


                    WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView,
                        messageBoxText, Res.CMN_TransferToDevice,
                        MessageBoxOption.OK);
                    return;
                }

                // deviceIndex stays 0, so this passes whenever Services is non-empty, which the
                // check above already requires. device is therefore the target's current service.
                if (deviceIndex > -1 && deviceIndex < _theOther.Services.Count)
                {
                    device = _theOther.CurrentService;
                }
                else
                {
                    return; //Assert
                }

                CalendarWorkSpaceViewModel ui = _theOther as CalendarWorkSpaceViewModel;

                object srcData = null;

                // Unsaved changes on the target. Yes saves the target's data to each of its
                // services whose DisplayName matches its current one, then returns without
                // transferring. Cancel returns. No goes on with srcData left null.
                if (ui.IsDataChanged)
                {
                    message = device.DisplayName + " " + Res.PHB_AskApplyChangedBeforeSaveToDevice;

                    MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView,
                        message, Res.CMN_TransferToDevice, MessageBoxOption.YesNoCancel);

                    //local db save + 레이블 상태 변경

                    if (result == MessageBoxResult.Yes)
                    {
                        srcData = ui.CurrentCalendarItems;
                        foreach (IService svc in ui.Services)
                        {
                            if (svc.DisplayName == ui.CurrentService.DisplayName)
                                svc.RequestSaveData(srcData);
                        }
                        return;
                    }
                    else if (result == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                    else
                    {
                        srcData = null;
                    }
                }

                // Load
                if (device == _theOther.CurrentService)
                {
                    /* 만약 경고 창에서 cancle이나 window의 x버튼을 눌렀으면
                     * return;
                     * 그 다음에 data처리하면 됨
                     */
                    try
                    {
                        //#6992 개인정보보호 Lock일 시 Device->PC or Device->Device 불가능문구
                        if (device.State == ServiceState.Privacy && !device.IsCanPrivacyUnlock)
                        {
                            // A privacy-locked target that cannot be unlocked refuses the
                            // transfer, and the user is shown the locked message.
                            message = String.Format(Res.SCH_MainWnd_LockedSaveError, Res.PHB_MainTitle);

                            WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, message,
                            Res.CMN_TransferToDevice, MessageBoxOption.OK);

                            return;
                        }

                        // The period popup's default range is today for the All tab. Otherwise it
                        // is the control's selection, with either missing end replaced by now.
                        DateTime startDate = DateTime.Now;
                        DateTime endDate = DateTime.Now;

                        if (SelectedTabType == CalendarTab.All)
                        {
                            startDate = DateTime.Now;
                            endDate = DateTime.Now;
                        }
                        else // 선택한 기간의 일정만
                        {
                            startDate = CalendarViewControl.DateSelectionStart == null
                                ? DateTime.Now : CalendarViewControl.DateSelectionStart.Value;
                            endDate = CalendarViewControl.DateSelectionEnd == null
                                ? DateTime.Now : CalendarViewControl.DateSelectionEnd.Value;
                        }

                        // The popup lets the user confirm a period. It gets this side's service
                        // name and IsDevice, and stops the transfer unless IsOk is set after it
                        // closes.
                        PeriodSelectPopup periodPopUp = new PeriodSelectPopup(startDate, endDate, CurrentService.DisplayName, true, this.IsDevice);
                        MessageBoxFrame MessageFrame = new MessageBoxFrame(periodPopUp, Res.SCH_MainTitle);
                        periodPopUp.SubFrameInstance = MessageFrame;
                        WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, MessageFrame, true);

                        if (periodPopUp.IsOk == false)
                            return;

                        //지정된 날짜엥ㅆ을 때
                        CalendarItems clonedCalendarItems = CurrentCalendarItems.Clone() as CalendarItems;
                        // Starts from a clone of all items. When the user picked a period, the
                        // clone's list is cleared and refilled by GetItemsBetweenDate with the
                        // items between the chosen dates.
                        if (periodPopUp.IsSelectPeriod)
                        {
                            clonedCalendarItems.Items.Clear();

                            CurrentCalendarItems.GetItemsBetweenDate(periodPopUp.StartDate,
                                periodPopUp.EndDate,
                                CalendarEnumType.CALENDARTYPE_NONE,
                                clonedCalendarItems.Items);
                        }

                        //주요 일정(TYPE_SIDE_ICON)인 경우 디바이스가 해당 value을 지원하지 않는 경우 (변경 기준은 아직 오지 않은듯..)
                        if (ui.CurrentCalendarItems.SupportDataFields[0].SupportDataField.IsSupportIconType == true
                            && CurrentCalendarItems.SupportDataFields[0].SupportDataField.IsSupportIconType != true)
                        {
                            // Only the first SupportDataFields entry is checked on each side. When
                            // the target supports icon types and this side does not, schedule
                            // items whose Type is "1" are given the "Bouquet" icon.
                            foreach (CalendarItem item in clonedCalendarItems.Items)
                            {
                                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE && item.Type == "1")
                                {
                                    item.IconType = "Bouquet";
                                }
                            }
                        }

                        //이벤트가 지원되지 않는 경우
                        if (ui.CurrentCalendarItems.IsSupportEvent == false)
                        {
                            // Each block like this removes from the clone one item type that the
                            // target reports as unsupported: events, then tasks, then D-Day items.
                            clonedCalendarItems.ClearByType(CalendarEnumType.CALENDARTYPE_SCHEDULE);
                        }

                        //Task가 지원되지 않는 경우
                        if (ui.CurrentCalendarItems.IsSupportTask == false)
                        {
                            clonedCalendarItems.ClearByType(CalendarEnumType.CALENDARTYPE_TODO);
                        }

                        //D-Day가 지원되지 않는 경우
                        if (ui.CurrentCalendarItems.IsSupportDDay == false)
                        {
                            clonedCalendarItems.ClearByType(CalendarEnumType.CALENDARTYPE_DDAY);
                        }

                        // Builds the request that the base class dispatches. srcData is null on
                        // every path that reaches this point, because the Yes branch above
                        // returns.
                        PimsWorkspaceViewModel.LocalEventArgs action = new PimsWorkspaceViewModel.LocalEventArgs();
                        action.action = PimsWorkspaceViewModel.ActionType.LoadFileToDevice;
                        action.service = device;
                        if (CurrentCalendarItems == null) return;
                        action.srcData = srcData;
                        action.data = clonedCalendarItems;

                        //#5762 보내기메뉴의 마지막 애니메이션 LastFocusedElement
                        //1.보내기시 superFrame스트리밍 마지막focusedElement는 lightframe내부 에니매이션이었다가, 기기로완벽하게 보내고나서 다시 슈퍼프레임내부 포커스된 마지막 어니매이션으로 원상복귀
                        // - LastFocusedElement = null 해서 가능   
                        CalendarWidget.MainFrame.LastFocusedElement = null;

                        // The transfer is handed to the base class's request-action event; nothing
                        // after this waits for it.
                        base.RaiseRequestActionEvent(action);
                    }
                    catch
                    {
                        // Failures while building or raising the request are traced and end the
                        // command quietly.
                        Trace.WriteLine("[Calendar] RequestSaveData Failed..");
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Anything thrown outside the inner block, such as during the checks, is logged at
                // Critical level with its stack trace instead of being rethrown.
                OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.Critical);
            }
        }

        /// <summary>
        /// Guarded setter with no notification.
        /// </summary>
        private bool PC_CanSaveToDeviceCommand
        {
            get { return this._PC_CanSaveToDeviceCommand; }
            set
            {
                if (this._PC_CanSaveToDeviceCommand == value)
                    return;
                else
                    this._PC_CanSaveToDeviceCommand = value;
            }
        }

        /// <summary>
        /// Always executable; it opens the save-as dialog.
        /// </summary>
        public ICommand PC_SaveAsFileCommand
        {
            get
            {
                if (this._PC_SaveAsFileCommand == null)
                {
                    this._PC_SaveAsFileCommand = new RelayCommand(param => this.SaveAsFileDialog(),
                        param => (true));
                }
                return this._PC_SaveAsFileCommand;
            }
        }

        /// <summary>
        /// Always executable; it calls SaveFile and discards the bool result.
        /// </summary>
        public ICommand PC_SaveFileCommand
        {
            get
            {
                if (this._PC_SaveFileCommand == null)
                {
                    this._PC_SaveFileCommand = new RelayCommand(param => this.SaveFile(),
                        param => (true));
                }
                return this._PC_SaveFileCommand;
            }
        }

        /// <summary>
        /// Saves the current items through CurrentService. It returns false after an alert when no
        /// service is loaded or unlocked. Otherwise it requests the save, passes on a non-empty
        /// Password to the service, clears IsChangeStatus and returns true. True means the request
        /// was issued, not that the data was stored.
        /// </summary>
        public override bool SaveFile()
        {
            if (CurrentService == null || (State != ServiceState.LoadComplete && State != ServiceState.PrivacyUnlock))
            {
                WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, Res.PHB_AlertNotLoadPhonebook);
                return false;
            }

            // The password is handed to the service after this request, so it is available for
            // later operations on that service.
            CurrentService.RequestSaveData(CurrentCalendarItems);

            //#7484 DeviceNameEditBox OutLook, Device2Device 사용 시 DepTpResult 방어코드 추가로 인한 Password 전달 추가
            if (this.Password != null && Password.Length > 0)
                CurrentService.InputPassword = this.Password;

            // The change status is cleared once the request is made, whether or not the save later
            // succeeds.
            IsChangeStatus = false;

            return true;
        }
        #endregion
    }
}
