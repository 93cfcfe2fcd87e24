/*
 * Drives a dialog that confirms sending calendar, task, memo, diary or phonebook data to a device.
 * Assigning PimsType picks the texts and visibilities for that kind. It also fills the main, task
 * or D-Day field tables, where each row pairs what the source and the target support for one
 * field; a table whose rows all match is collapsed. SourceItems and TargetItems are read by that
 * setter, so they must be set before PimsType for the calendar and task paths to build rows.
 * ConfirmCommand validates the chosen period and closes the window with OK, and CancelCommand
 * closes it with Cancel.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Locale.Resources;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Kies.Plugin.DeviceHost;

namespace DeviceHost.Popup
{
    /// <summary>
    /// Texts shown on the main toggle button for its two states; PimsType and
    /// MakeCalendarSupportFieldInfo choose them.
    /// </summary>
    class TransferPIMsDataToDeviceVM : ViewModelBase
    {
        private String _mainFieldToggleButtonShow;
        private String _mainFieldToggleButtonHide;

        /// <summary>
        /// Raises NotAllTransfer as well, because that property is computed from this one and has
        /// no setter to announce itself.
        /// </summary>
        public Boolean IsAllTransfer
        {
            get { return _isAllTranfer; }
            set
            {
                _isAllTranfer = value;
                OnPropertyChanged("IsAllTransfer");
                OnPropertyChanged("NotAllTransfer");
            }
        }

        public Boolean NotAllTransfer
        {
            get { return !IsAllTransfer; }
        }

        /// <summary>
        /// Each kind sets its own subset of properties, so values left by an earlier kind stay in
        /// place. The Calendar and Task paths return before the closing PimsType notification when
        /// the source has no support data fields.
        /// </summary>
        public PimsTypeEnum PimsType
        {
            get { return _pimsType; }
            set
            {
                _pimsType = value;

                if (_pimsType == PimsTypeEnum.Calendar)
                {
                    SelectOptionFieldVisibility = System.Windows.Visibility.Visible;
                    AllTransferContent = Res.MNU_SendAllCalendar;
                    BodyText = Res.MSG_SelectPeriodToSendData;
                    MainToggleButtonText = Res.MNU_ShowCalendarSupportField;
                    _mainFieldToggleButtonHide = Res.MNU_HideCalendarSupportField;
                    _mainFieldToggleButtonShow = Res.MNU_ShowCalendarSupportField;
                    CalendarItems source = SourceItems as CalendarItems;
                    // Hides the main table when either side is missing or the source lists no
                    // support data fields. Otherwise the table shows if either side supports
                    // events.
                    if (TargetItems == null || PimsType != PimsTypeEnum.Calendar || SourceItems == null || source == null || source.SupportDataFields == null || source.SupportDataFields.Count == 0)
                        MainFieldVisibility = System.Windows.Visibility.Collapsed;
                    else
                        MainFieldVisibility = ((CalendarItems)SourceItems).IsSupportEvent || ((CalendarItems)TargetItems).IsSupportEvent ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                    // A missing side gives an empty model name rather than null.
                    SourceName = SourceItems != null ? ((CalendarItems)SourceItems).ModelName : "";
                    TargetName = TargetItems != null ? ((CalendarItems)TargetItems).ModelName : "";

                    // Without support data fields on the source, no comparison table is built.
                    if (source == null || source.SupportDataFields == null || source.SupportDataFields.Count == 0)
                        return;

                    // The Make method returns true when every row matches. For example, a source
                    // allowing 50 letters of title against a target allowing 20 makes the rows
                    // differ, so the calendar table shows and the D-Day table is hidden. When all
                    // calendar rows match, those rows are dropped and the D-Day table is built
                    // instead.
                    SupportFieldsVisibility = MakeCalendarSupportFieldInfo() ? Visibility.Collapsed : Visibility.Visible;
                    if (SupportFieldsVisibility == Visibility.Visible)
                    {
                        DDayFieldVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        _mainSupportFieldInfos.Clear();
                        // The chained assignment gives both properties the same value, which
                        // depends on whether the D-Day rows all match.
                        SupportFieldsVisibility = DDayFieldVisibility = MakeDDaySupportFieldInfo() ? Visibility.Collapsed : Visibility.Visible;
                    }
                }
                else if (_pimsType == PimsTypeEnum.Task)
                {
                    SelectOptionFieldVisibility = System.Windows.Visibility.Visible;
                    AllTransferContent = Res.MNU_SendAllTask;
                    BodyText = Res.MSG_SelectPeriodToSendData;
                    MainToggleButtonText = Res.MNU_ShowTodoSupportField;
                    _mainFieldToggleButtonHide = Res.MNU_HideTodoSupportField;
                    _mainFieldToggleButtonShow = Res.MNU_ShowTodoSupportField;
                    CalendarItems source = SourceItems as CalendarItems;
                    // Tasks never show the main table; their differences appear only in the task
                    // table.
                    MainFieldVisibility = System.Windows.Visibility.Collapsed;
                    SourceName = SourceItems != null ? ((CalendarItems)SourceItems).ModelName : "";
                    TargetName = TargetItems != null ? ((CalendarItems)TargetItems).ModelName : "";

                    if (source == null || source.SupportDataFields == null || source.SupportDataFields.Count == 0)
                        return;

                    // As with the calendar, matching rows collapse the table. Both the shared
                    // SupportFieldsVisibility and the task-specific visibility take the result.
                    SupportFieldsVisibility = TodoFieldVisibility = MakeTaskSupportFieldInfo() ? Visibility.Collapsed : Visibility.Visible;
                }
                else if (_pimsType == PimsTypeEnum.Memo)
                {
                    // Hides the period options; only this visibility is changed for memos.
                    SelectOptionFieldVisibility = System.Windows.Visibility.Collapsed;
                    MakeMemoSupportFieldInfo();
                }
                else if (_pimsType == PimsTypeEnum.Mydiary)
                {
                    // Reuses the calendar "send all" text and keeps the comparison tables hidden.
                    AllTransferContent = Res.MNU_SendAllCalendar;
                    SelectOptionFieldVisibility = System.Windows.Visibility.Visible;
                    BodyText = Res.MSG_SelectPeriodToSendData;
                    SupportFieldsVisibility = System.Windows.Visibility.Collapsed;
                }
                else if (_pimsType == PimsTypeEnum.Phonebook)
                {
                    // The phonebook table comes from the item list given to the third constructor,
                    // not from SourceItems and TargetItems. The main field area is shown
                    // regardless of its contents.
                    SelectOptionFieldVisibility = System.Windows.Visibility.Collapsed;
                    BodyText = Res.MSG_WantTransferContact;
                    MainToggleButtonText = Res.MNU_MainSupportFieldButton;
                    _mainFieldToggleButtonHide = Res.MNU_MainSupportFieldButtonHide;
                    _mainFieldToggleButtonShow = Res.MNU_MainSupportFieldButton;
                    MainFieldVisibility = System.Windows.Visibility.Visible;
                    // Assigns the field directly, so the table becomes a new collection, or null
                    // when no item list was given.
                    MakePhonebookSupportFieldInfo();
                }
                OnPropertyChanged("PimsType");
            }
        }

        public String BodyText
        {
            get { return _bodyText; }
            set
            {
                _bodyText = value;
                OnPropertyChanged("BodyText");
            }
        }

        /// <summary>
        /// Starts with the calendar "show" text, which is the value before any PimsType is
        /// assigned.
        /// </summary>
        private String _mainToggleButtonText = Res.MNU_ShowCalendarSupportField;
        public String MainToggleButtonText
        {
            get { return _mainToggleButtonText; }
            set
            {
                _mainToggleButtonText = value;
                OnPropertyChanged("MainToggleButtonText");
            }
        }

        private String _TodoToggleButtonText = Res.MNU_ShowTodoSupportField;
        public String TodoToggleButtonText
        {
            get { return _TodoToggleButtonText; }
            set
            {
                _TodoToggleButtonText = value;
                OnPropertyChanged("TodoToggleButtonText");
            }
        }


        private String _DDayToggleButtonText = Res.MNU_ShowDDaySupportField;
        public String DDayToggleButtonText
        {
            get { return _DDayToggleButtonText; }
            set
            {
                _DDayToggleButtonText = value;
                OnPropertyChanged("DDayToggleButtonText");
            }
        }


        /// <summary>
        /// Plain properties with no notification. The calendar and task paths cast them to
        /// CalendarItems.
        /// </summary>
        public Object SourceItems { get; set; }
        public Object TargetItems { get; set; }

        /// <summary>
        /// Stored by the second constructor; nothing else in this class reads them.
        /// </summary>
        private Kies.Interface.Device.IDeviceProfile SourceProfile { get; set; }
        private Kies.Interface.Device.IDeviceProfile TargetProfile { get; set; }


        public ObservableCollection<FieldInfo> MainSupportFieldInfos
        {
            get { return _mainSupportFieldInfos; }
            set
            {
                _mainSupportFieldInfos = value;
                OnPropertyChanged("MainSupportFieldInfos");
            }
        }

        public ObservableCollection<FieldInfo> TaskSupportFieldInfos
        {
            get { return _taskSupportFieldInfos; }
            set
            {
                _taskSupportFieldInfos = value;
                OnPropertyChanged("TaskSupportFieldInfos");
            }
        }

        public ObservableCollection<FieldInfo> DDaySupportFieldInfos
        {
            get { return _DDaySupportFieldInfos; }
            set
            {
                _DDaySupportFieldInfos = value;
                OnPropertyChanged("DDaySupportFieldInfos");
            }
        }

        /// <summary>
        /// Held as yyyy-MM-dd text; ConfirmCommand_Execute parses it only when a period is chosen.
        /// </summary>
        public String StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        public String EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        private String _sourceName = "";
        public String SourceName
        {
            get { return _sourceName; }
            set
            {
                _sourceName = value;
                OnPropertyChanged("SourceName");
            }
        }

        private String _targetName = "";
        public String TargetName
        {
            get { return _targetName; }
            set
            {
                _targetName = value;
                OnPropertyChanged("TargetName");
            }
        }

        /// <summary>
        /// Shared by the calendar, D-Day and task tables; the last path that writes it decides what
        /// the view shows.
        /// </summary>
        public Visibility SupportFieldsVisibility
        {
            get { return _supportFieldsVisibility; }
            set
            {
                _supportFieldsVisibility = value;
                OnPropertyChanged("SupportFieldsVisibility");
            }
        }

        public Visibility SelectOptionFieldVisibility
        {
            get { return _selectOptionFieldVisibility; }
            set
            {
                _selectOptionFieldVisibility = value;
                OnPropertyChanged("SelectOptionFieldVisibility");
            }
        }

        public Visibility MainFieldVisibility
        {
            get { return _MainFieldVisibility; }
            set
            {
                _MainFieldVisibility = value;
                OnPropertyChanged("MainFieldVisibility");
            }
        }

        private Visibility _DDayFieldVisibility = System.Windows.Visibility.Collapsed;
        public Visibility DDayFieldVisibility
        {
            get { return _DDayFieldVisibility; }
            set
            {
                _DDayFieldVisibility = value;
                OnPropertyChanged("DDayFieldVisibility");
            }
        }
        private Visibility _TodoFieldVisibility = System.Windows.Visibility.Collapsed;
        public Visibility TodoFieldVisibility
        {
            get { return _TodoFieldVisibility; }
            set
            {
                _TodoFieldVisibility = value;
                OnPropertyChanged("TodoFieldVisibility");
            }
        }

        /// <summary>
        /// Switches the button text between the hide and show strings that PimsType picked. Both
        /// strings stay null until a PimsType with a main table is assigned.
        /// </summary>
        public Boolean IsMainFieldChecked
        {
            get { return _IsMainFieldChecked; }
            set
            {
                _IsMainFieldChecked = value;
                OnPropertyChanged("IsMainFieldChecked");

                MainToggleButtonText = _IsMainFieldChecked ? _mainFieldToggleButtonHide : _mainFieldToggleButtonShow;
            }
        }

        /// <summary>
        /// Unlike the main toggle, the task and D-Day toggles use fixed resource strings.
        /// </summary>
        public Boolean IsTodoFieldChecked
        {
            get { return _IsTodoFieldChecked; }
            set
            {
                _IsTodoFieldChecked = value;
                OnPropertyChanged("IsTodoFieldChecked");

                TodoToggleButtonText = _IsTodoFieldChecked ? Res.MNU_HideTodoSupportField : Res.MNU_ShowTodoSupportField;
            }
        }

        public Boolean IsDDayFieldChecked
        {
            get { return _IsDDayFieldChecked; }
            set
            {
                _IsDDayFieldChecked = value;
                OnPropertyChanged("IsDDayFieldChecked");

                DDayToggleButtonText = _IsDDayFieldChecked ? Res.MNU_HideDDaySupportField : Res.MNU_ShowDDaySupportField;
            }
        }

        /// <summary>
        /// Creates all three field tables empty and defaults to sending everything. The period runs
        /// from today to one month later, with AddMonths clamping to the last day of a shorter
        /// month. PimsType is not set here, so the caller assigns it afterwards to build the
        /// tables.
        /// </summary>
        public TransferPIMsDataToDeviceVM(CalendarItems source, CalendarItems target)
        {
            this.SourceItems = source;
            this.TargetItems = target;
            _mainSupportFieldInfos = new ObservableCollection<FieldInfo>();
            _taskSupportFieldInfos = new ObservableCollection<FieldInfo>();
            _DDaySupportFieldInfos = new ObservableCollection<FieldInfo>();
            StartDate = DateTime.Today.ToString("yyyy-MM-dd");
            EndDate = DateTime.Today.AddMonths(1).ToString("yyyy-MM-dd");
            IsAllTransfer = true;
        }
        /// <summary>
        /// Keeps the device profiles but leaves the three field tables unassigned. The Make methods
        /// skip adding rows while their table is null.
        /// </summary>
        public TransferPIMsDataToDeviceVM(object source, object target, Kies.Interface.Device.IDeviceProfile sourceProfile, Kies.Interface.Device.IDeviceProfile targetProfile)
        {
            this.SourceItems = source;
            this.TargetItems = target;
            this.SourceProfile = sourceProfile;
            this.TargetProfile = targetProfile;
            StartDate = DateTime.Today.ToString("yyyy-MM-dd");
            EndDate = DateTime.Today.AddMonths(1).ToString("yyyy-MM-dd");
            IsAllTransfer = true;
        }
        /// <summary>
        /// The item list is kept only for Phonebook. PimsType is assigned inside the constructor,
        /// so its setter runs while SourceItems and TargetItems are still null. The calendar and
        /// task paths therefore stop at their source check.
        /// </summary>
        public TransferPIMsDataToDeviceVM(PimsTypeEnum pimsType, SupportFieldDataItems supportFieldDataItems)
        {
            if (pimsType == PimsTypeEnum.Phonebook)
                _supportFieldDataItemlist = supportFieldDataItems;
            StartDate = DateTime.Today.ToString("yyyy-MM-dd");
            EndDate = DateTime.Today.AddMonths(1).ToString("yyyy-MM-dd");
            PimsType = pimsType;
            IsAllTransfer = true;
        }

        /// <summary>
        /// Builds five rows (title, contents, start, end, location) from the first entry of each
        /// side's SupportDataFields. A length field shows its byte limit halved with integer
        /// division, so 101 gives "50" in the letters format; unsupported fields show the
        /// not-supported text. It returns false without rows when either side is not CalendarItems
        /// or the target has no support data fields. Otherwise it returns whether all rows match.
        /// </summary>
        private bool MakeCalendarSupportFieldInfo()
        {
            _mainFieldToggleButtonShow = Res.MNU_ShowCalendarSupportField;
            _mainFieldToggleButtonHide = Res.MNU_HideCalendarSupportField;
            if (_mainSupportFieldInfos != null && this.SourceItems != null && this.TargetItems != null)
            {
                CalendarItems _sourceItem = this.SourceItems as CalendarItems;
                CalendarItems _targetItem = this.TargetItems as CalendarItems;
                if (_sourceItem == null || _targetItem == null || _targetItem.SupportDataFields == null || _targetItem.SupportDataFields.Count == 0)
                    return false;
                _mainSupportFieldInfos.Add(new FieldInfo(Res.MNU_Title, _sourceItem.SupportDataFields[0].SupportDataField.Subject ? MakeSupportFieldLetters((_sourceItem.SupportDataFields[0].SupportDataField.SubjectMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport, _targetItem.SupportDataFields[0].SupportDataField.Subject ? MakeSupportFieldLetters((_targetItem.SupportDataFields[0].SupportDataField.SubjectMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport));
                _mainSupportFieldInfos.Add(new FieldInfo(Res.MNU_Contents, _sourceItem.SupportDataFields[0].SupportDataField.Content ? MakeSupportFieldLetters((_sourceItem.SupportDataFields[0].SupportDataField.ContentMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport, _targetItem.SupportDataFields[0].SupportDataField.Content ? MakeSupportFieldLetters((_targetItem.SupportDataFields[0].SupportDataField.ContentMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport));
                _mainSupportFieldInfos.Add(new FieldInfo(Res.MNU_StartTime, _sourceItem.SupportDataFields[0].SupportDataField.StartDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport, _targetItem.SupportDataFields[0].SupportDataField.StartDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport));
                _mainSupportFieldInfos.Add(new FieldInfo(Res.MNU_EndTime, _sourceItem.SupportDataFields[0].SupportDataField.EndDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport, _targetItem.SupportDataFields[0].SupportDataField.EndDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport));
                _mainSupportFieldInfos.Add(new FieldInfo(Res.MNU_Location, _sourceItem.SupportDataFields[0].SupportDataField.Location ? MakeSupportFieldLetters((_sourceItem.SupportDataFields[0].SupportDataField.LocationMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport, _targetItem.SupportDataFields[0].SupportDataField.Location ? MakeSupportFieldLetters((_targetItem.SupportDataFields[0].SupportDataField.LocationMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport));
            }
            return IsSameSupportFieldInfo(_mainSupportFieldInfos);
        }
        /// <summary>
        /// Builds four rows from each side's SupportTodoType and does not look at
        /// SupportDataFields. Limits are halved as in the calendar table.
        /// </summary>
        private bool MakeTaskSupportFieldInfo()
        {
            if (_taskSupportFieldInfos != null && this.SourceItems != null && this.TargetItems != null)
            {
                CalendarItems _sourceItem = this.SourceItems as CalendarItems;
                CalendarItems _targetItem = this.TargetItems as CalendarItems;
                if (_sourceItem == null || _targetItem == null)
                    return false;
                _taskSupportFieldInfos.Add(new FieldInfo(Res.MNU_Title, _sourceItem.SupportTodoType.Title ? MakeSupportFieldLetters((_sourceItem.SupportTodoType.TitleMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport, _targetItem.SupportTodoType.Title ? MakeSupportFieldLetters((_targetItem.SupportTodoType.TitleMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport));
                _taskSupportFieldInfos.Add(new FieldInfo(Res.MNU_Contents, _sourceItem.SupportTodoType.Content ? MakeSupportFieldLetters((_sourceItem.SupportTodoType.ContentMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport, _targetItem.SupportTodoType.Content ? MakeSupportFieldLetters((_targetItem.SupportTodoType.ContentMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport));
                _taskSupportFieldInfos.Add(new FieldInfo(Res.MNU_StartTime, _sourceItem.SupportTodoType.StartDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport, _targetItem.SupportTodoType.StartDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport));
                _taskSupportFieldInfos.Add(new FieldInfo(Res.MNU_EndTime, _sourceItem.SupportTodoType.EndDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport, _targetItem.SupportTodoType.EndDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport));
            }
            return IsSameSupportFieldInfo(_taskSupportFieldInfos);
        }
        /// <summary>
        /// Builds three rows from SupportDDayType, with BeginDate filling the start-time row.
        /// Contents is the only row that shows a letter count.
        /// </summary>
        private bool MakeDDaySupportFieldInfo()
        {
            if (_DDaySupportFieldInfos != null && this.SourceItems != null && this.TargetItems != null)
            {
                CalendarItems _sourceItem = this.SourceItems as CalendarItems;
                CalendarItems _targetItem = this.TargetItems as CalendarItems;
                if (_sourceItem == null || _targetItem == null)
                    return false;
                _DDaySupportFieldInfos.Add(new FieldInfo(Res.MNU_Contents, _sourceItem.SupportDDayType.Content ? MakeSupportFieldLetters((_sourceItem.SupportDDayType.ContentMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport, _targetItem.SupportDDayType.Content ? MakeSupportFieldLetters((_targetItem.SupportDDayType.ContentMaxBytes / 2).ToString()) : Res.MSG_SupportFieldNotSupport));
                _DDaySupportFieldInfos.Add(new FieldInfo(Res.MNU_StartTime, _sourceItem.SupportDDayType.BeginDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport, _targetItem.SupportDDayType.BeginDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport));
                _DDaySupportFieldInfos.Add(new FieldInfo(Res.MNU_EndTime, _sourceItem.SupportDDayType.EndDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport, _targetItem.SupportDDayType.EndDate ? Res.MSG_SupportFieldSupport : Res.MSG_SupportFieldNotSupport));
            }
            return IsSameSupportFieldInfo(_DDaySupportFieldInfos);
        }

        private String MakeSupportFieldLetters(String value)
        {
            // The number replaces the {0} placeholder in the localized letters format.
            return String.Format(Res.MSG_SupportFieldLetters, value);
        }
        /// <summary>
        /// A null or empty table counts as matching, so the caller collapses it. Rows are compared
        /// with string.CompareTo, which uses the current culture. The method returns false at the
        /// first row whose source and target texts differ.
        /// </summary>
        private Boolean IsSameSupportFieldInfo(ObservableCollection<FieldInfo> infos)
        {
            if (infos == null || infos.Count == 0)
                return true;
            foreach (FieldInfo fieldInfo in infos)
            {
                if (fieldInfo.SourceContent.CompareTo(fieldInfo.TargetContnet) != 0)
                    return false;
            }
            return true;
        }

        private void MakePhonebookSupportFieldInfo()
        {
            _mainSupportFieldInfos = TransferSupportFieldDataItemsToFieldInfoList(_supportFieldDataItemlist);
        }

        private void MakeMemoSupportFieldInfo()
        {
            if (_mainSupportFieldInfos != null && this.SourceItems != null && this.TargetItems != null)
            {
            }
        }

        private void MakeMydiarySupportFieldInfo()
        {
            if (_mainSupportFieldInfos != null && this.SourceItems != null && this.TargetItems != null)
            {
            }
        }

        /// <summary>
        /// Makes one row per item, in the items' order, from the field name and the left and right
        /// support texts. A null list gives null rather than an empty collection.
        /// </summary>
        private ObservableCollection<FieldInfo> TransferSupportFieldDataItemsToFieldInfoList(SupportFieldDataItems supportFieldDataItems)
        {
            if (supportFieldDataItems == null)
                return null;

            ObservableCollection<FieldInfo> transferFieldInfoList = new ObservableCollection<FieldInfo>();
            foreach (SupportFieldDataItem item in supportFieldDataItems)
            {
                transferFieldInfoList.Add(new FieldInfo(item.FieldName, item.LeftSupportContent, item.RightSupportContent));
            }
            return transferFieldInfoList;

        }
        /// <summary>
        /// Drops the references to the items and tables before the base class disposes.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            SourceItems = null;
            TargetItems = null;
            _mainSupportFieldInfos = null;
            _taskSupportFieldInfos = null;
            _DDaySupportFieldInfos = null;
            base.Dispose(isDisposing);
        }

        private ICommand _ConfirmCommand = null;

        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                    _ConfirmCommand = new RelayCommand(ConfirmCommand_Execute, canexecute => true);

                return _ConfirmCommand;
            }
        }

        public void ConfirmCommand_Execute(object sender)
        {
            // The period is checked only when the user chose a range. DateTime.Parse uses the
            // current culture and throws FormatException on text it cannot read.
            if (NotAllTransfer && StartDate != null && EndDate != null)
            {
                DateTime start = DateTime.Parse(StartDate);
                DateTime end = DateTime.Parse(EndDate);

                // A start later than the end shows a notice and leaves the window open. Equal
                // dates pass, because CompareTo returns 0.
                if (start.CompareTo(end) > 0)
                {
                    Kies.UI.Dialogs.KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_InvalidDateTime, Kies.Locale.Resources.Res.MNU_Notice);
                    return;
                }
            }

            // The command parameter must be the TransferPIMsDataToDevice window. With any other
            // parameter, Confirm returns without setting a result or closing anything.
            TransferPIMsDataToDevice window = sender as TransferPIMsDataToDevice;
            if (window != null)
            {
                window.Result = System.Windows.MessageBoxResult.OK;
                window.DialogResult = true;
                window.Close();
            }
        }

        private ICommand _CancelCommand = null;

        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                    _CancelCommand = new RelayCommand(CancelCommand_Execute, canexecute => true);

                return _CancelCommand;
            }
        }

        public void CancelCommand_Execute(object sender)
        {
            // Reports Cancel through both Result and DialogResult false, so callers checking
            // either one see the cancellation.
            TransferPIMsDataToDevice window = sender as TransferPIMsDataToDevice;
            if (window != null)
            {
                window.Result = System.Windows.MessageBoxResult.Cancel;
                window.DialogResult = false;
                window.Close();
            }
        }

        private ICommand _AllTrasferCommand = null;

        public ICommand AllTrasferCommand
        {
            get
            {
                if (_AllTrasferCommand == null)
                    _AllTrasferCommand = new RelayCommand(AllTrasferCommand_Execute, canexecute => true);

                return _AllTrasferCommand;
            }
        }

        public void AllTrasferCommand_Execute(object sender)
        {
            // Only a RadioButton sender changes the mode. The one named ui_rdbAllTransfer selects
            // sending everything, and any other radio button selects the period range.
            if (sender is RadioButton)
                IsAllTransfer = (sender as RadioButton).Name == "ui_rdbAllTransfer";
        }

        /// <summary>
        /// Raises no change notification; PimsType sets it for the calendar, task and diary kinds.
        /// </summary>
        public String AllTransferContent
        {
            get { return _allTransferContent; }
            set { _allTransferContent = value; }
        }

        private Boolean _isAllTranfer;
        private PimsTypeEnum _pimsType;

        private String _bodyText;


        #region Main Field

        private ObservableCollection<FieldInfo> _mainSupportFieldInfos;
        private ObservableCollection<FieldInfo> _taskSupportFieldInfos;
        private ObservableCollection<FieldInfo> _DDaySupportFieldInfos;
        /// <summary>
        /// Phonebook rows supplied by the third constructor; this stays null for every other kind.
        /// </summary>
        private SupportFieldDataItems _supportFieldDataItemlist;
        #endregion


        #region Support Field Period
        private String _startDate;
        private String _endDate;
        private String _allTransferContent;
        #endregion

        #region Support Field
        private Visibility _supportFieldsVisibility;
        private Visibility _selectOptionFieldVisibility;
        private Visibility _MainFieldVisibility;
        #endregion

        #region Support Field CheckField
        Boolean _IsMainFieldChecked;
        Boolean _IsTodoFieldChecked;
        Boolean _IsDDayFieldChecked;
        #endregion
    }

    /// <summary>
    /// One table row, holding the field label and the source and target support texts.
    /// IsSameSupportFieldInfo compares SourceContent with TargetContnet.
    /// </summary>
    public class FieldInfo
    {


        public String FieldContent
        {
            get { return _fieldContent; }
            set { _fieldContent = value; }
        }

        public String SourceContent
        {
            get { return _sourceContent; }
            set { _sourceContent = value; }
        }

        public String TargetContnet
        {
            get { return _targetContent; }
            set { _targetContent = value; }
        }

        /// <summary>
        /// Empty-string defaults are replaced by the constructor's arguments, which may be null.
        /// </summary>
        private String _fieldContent = "";
        private String _sourceContent = "";
        private String _targetContent = "";

        public FieldInfo(String fieldContent, String sourceContent, String targeContent)
        {
            this.FieldContent = fieldContent;
            this.SourceContent = sourceContent;
            this.TargetContnet = targeContent;
        }

    }
}
