/*
 * Drives one tab of a timetable widget, either the device tab or the PC-file tab depending on the
 * isDeviceTab flag, and works with a second instance of the same class reached through _theOther.
 * Each tab holds three things: a grid of TimetableItem slots, the TimetableItems model last passed
 * to RefreshContent, and a ChangeLogger that records added, updated and removed items plus a
 * pending time setting. RefreshContent must run before the edit, paste, time-setting and save
 * paths, because they read that model and logger. Commands bound by the view open the edit and
 * time-setting popups, delete blocks, and cut, copy and paste through one _copiedItem that both
 * tabs share; each edit ends by raising IsDataChanged. Saving takes one of three routes: copy the
 * logger's lists into the model's ChangeLog and ask the current service to save, write an .stt
 * file through a save dialog, or, from the PC tab, build additions on the device tab's logger and
 * raise a save request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalleVex.Widget.Timetable.Popup;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Util;
using CalleVex.Widget.Timetable.Helper;
using System.IO;
using System.Windows.Media.Effects;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common;
using System.Linq;

namespace CalleVex.Widget.Timetable.ViewModel
{
    /// <summary>
    /// Implements IContentType so callers can tell device and PC tabs apart. Most members come in
    /// Device_ and PC_ pairs that act on DeviceItemsSource or PCItemsSource, while shared helpers
    /// such as DeleteItmes and the popups follow IsDevice through CurrentIemsSource.
    /// </summary>
    public class TimetableWorkSpaceViewModel : PimsWorkspaceViewModel, IContentType
    {
        #region INTERNAL STATES

        /// <summary>
        /// Created lazily by DeviceItemsSource and left null until that getter first runs;
        /// CurrentItemsSource reads this field directly and can therefore still see null.
        /// </summary>
        private TimetableItemCollection _DeviceItemsSource;
        private TimetableItemCollection _PCItemsSource;
        /// <summary>
        /// The model from the last successful RefreshContent. The edit popups, paste, the time
        /// setting and every save path read it, so it is null until the first refresh.
        /// </summary>
        private TimetableItems _currentTimetableItems;
        /// <summary>
        /// Records pending additions, updates, removals, password changes and a pending time
        /// setting. RefreshContent replaces it with a new logger each time, and IsDataChanged and
        /// ApplyChange answer from it.
        /// </summary>
        private ChangeLogger _changeLogger = null;
        /// <summary>
        /// Public so the paired tab can assign it. Copy and cut on either tab store the same clone
        /// on both instances, which lets a block copied on one tab be pasted on the other.
        /// </summary>
        public TimetableItem _copiedItem = null;
        DragItems _DragMoveItems;

        /// <summary>
        /// Backing fields for the guide and timetable visibility; their setters also switch the
        /// command flags, as described on the properties.
        /// </summary>
        Visibility _IsDevicePimsGuideViewVisible;
        Visibility _IsDeviceTimetableVisible;
        bool _IsDeviceComboBoxEnabled;
        Visibility _IsPCPimsGuideViewVisible;
        Visibility _IsPCTimetableVisible;

        Visibility _IsPasswordVisible;

        /// <summary>
        /// Folder the save dialog starts in when it is non-empty; while it stays empty, the widget
        /// data path is used instead.
        /// </summary>
        String _outFolderPath = "";

        /// <summary>
        /// RefreshContent overwrites this initial true. The result is true only for a PC tab whose
        /// service file ends in .stt, which lets saves go straight to the service instead of
        /// through the Save As dialog.
        /// </summary>
        bool _saveButtonActive = true;
        /// <summary>
        /// Guide texts shown before a timetable loads; OnStateChangedHandler replaces the first and
        /// blanks the second when the device has no timetable file.
        /// </summary>
        private String _bodyText = Res.PHB_GuideText_ConnectMobile;
        private String _bodyText2 = Res.TAB_GuideText_ConnectedTimetable;

        /// <summary>
        /// Sets up the tab with the guide view shown and the timetable hidden. The time defaults
        /// repeat the field initializers: 50-minute classes from 8:10, nine classes starting at
        /// index 1, a 40-minute lunch with lunch class 4, and 10-minute breaks.
        /// </summary>
        public TimetableWorkSpaceViewModel(IPimsWidget pimsWidget, string tabDisplayName, bool isDeviceTab)
            : base(pimsWidget)
        {
            PimsType = ePIMSAppType.Timetable;
            _isDeviceTab = isDeviceTab;
            DisplayName = tabDisplayName;
            _deviceProfileCategory = PROFILECATEGORY_DEVICE.TIMETABLE;
            // The order matters. The guide setter disables the device command flags, and setting
            // the timetable to Collapsed afterwards does not enable them again, so the commands
            // stay off until a timetable is shown.
            IsDevicePimsGuideViewVisible = Visibility.Visible;
            IsDeviceTimetableVisible = Visibility.Collapsed;

            _DeviceClassDuration = 50;
            _DeviceClassStartHour = 8;
            _DeviceClassStartMinute = 10;
            _DeviceClassStartIndex = 1;
            _DeviceTotalClass = 9;
            _DeviceLunchDuration = 40;
            _DeviceLunchClass = 4;
            _DeviceBreakTime = 10;

            _PCClassDuration = 50;
            _PCClassStartHour = 8;
            _PCClassStartMinute = 10;
            _PCClassStartIndex = 1;
            _PCTotalClass = 9;
            _PCLunchDuration = 40;
            _PCLunchClass = 4;
            _PCBreakTime = 10;

            // The PC guide setter likewise disables the PC command flags, except the open-file
            // flag, so the PC tab starts ready to open a file.
            IsPasswordVisible = Visibility.Collapsed;
            IsPCPimsGuideViewVisible = Visibility.Visible;
            IsPCTimetableVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// Decided by the constructor flag, not by the runtime IsDevice property.
        /// </summary>
        public ContentType ContentType
        {
            get { return _isDeviceTab ? ContentType.Device : ContentType.PC; }
        }

        /// <summary>
        /// Reads the backing fields rather than the lazy getters, so it returns null until
        /// DeviceItemsSource or PCItemsSource has been read at least once.
        /// </summary>
        public TimetableItemCollection CurrentItemsSource
        {
            get { return IsDevice ? _DeviceItemsSource : _PCItemsSource; }
        }

        /// <summary>
        /// Creates the collection on first access, so this never returns null; the command guards
        /// read SelectedItems through it without a null check.
        /// </summary>
        public TimetableItemCollection DeviceItemsSource
        {
            get
            {
                if (this._DeviceItemsSource == null)
                    this._DeviceItemsSource = new TimetableItemCollection();

                return this._DeviceItemsSource;
            }
        }

        public TimetableItemCollection PCItemsSource
        {
            get
            {
                if (this._PCItemsSource == null)
                    this._PCItemsSource = new TimetableItemCollection();

                return this._PCItemsSource;
            }
        }

        /// <summary>
        /// Private counterpart of CurrentItemsSource that goes through the lazy getters and
        /// therefore always yields a collection. Insert, paste, delete and the grid rebuild all
        /// write through it.
        /// </summary>
        private TimetableItemCollection CurrentIemsSource
        {
            get { return IsDevice ? DeviceItemsSource : PCItemsSource; }
        }

        /// <summary>
        /// Replacing the set raises a change notification so bindings pick up the new instance.
        /// </summary>
        public DragItems DragMoveItems
        {
            get { return this._DragMoveItems; }
            set { _DragMoveItems = value; OnPropertyChanged("DragMoveItems"); }
        }

        /// <summary>
        /// Plain auto-property with no notification; the PC drag-copy handler iterates its Items.
        /// </summary>
        public CopyItems DragCopyItems { get; set; }

        public TimetableItems CurrentTimetableItems
        {
            get { return _currentTimetableItems; }
        }

        /// <summary>
        /// Showing the guide disables the device command flags. Hiding it leaves them as they are,
        /// since only IsDeviceTimetableVisible turns them back on.
        /// </summary>
        public Visibility IsDevicePimsGuideViewVisible
        {
            get { return _IsDevicePimsGuideViewVisible; }
            set
            {
                _IsDevicePimsGuideViewVisible = value;
                if (_IsDevicePimsGuideViewVisible == Visibility.Visible)
                    SetDeviceButtonsEnabled(false);

                this.OnPropertyChanged("IsDevicePimsGuideViewVisible");
            }
        }

        /// <summary>
        /// Showing the timetable enables the device command flags. RefreshContent sets this to
        /// Visible right after collapsing the guide.
        /// </summary>
        public Visibility IsDeviceTimetableVisible
        {
            get { return _IsDeviceTimetableVisible; }
            set
            {
                _IsDeviceTimetableVisible = value;
                if (_IsDeviceTimetableVisible == Visibility.Visible)
                    SetDeviceButtonsEnabled(true);

                this.OnPropertyChanged("IsDeviceTimetableVisible");
            }
        }

        /// <summary>
        /// Bound enable state for the device selector; SetDeviceButtonsEnabled turns it on and off
        /// together with the device command flags.
        /// </summary>
        public bool IsDeviceComboBoxEnabled
        {
            get { return _IsDeviceComboBoxEnabled; }
            set { _IsDeviceComboBoxEnabled = value; this.OnPropertyChanged("IsDeviceComboBoxEnabled"); }
        }

        /// <summary>
        /// Same pairing as the device guide: Visible disables the PC flags through
        /// SetPCButtonsEnabled, and Collapsed changes nothing.
        /// </summary>
        public Visibility IsPCPimsGuideViewVisible
        {
            get { return _IsPCPimsGuideViewVisible; }
            set
            {
                _IsPCPimsGuideViewVisible = value;
                if (_IsPCPimsGuideViewVisible == Visibility.Visible)
                    SetPCButtonsEnabled(false);

                this.OnPropertyChanged("IsPCPimsGuideViewVisible");
            }
        }

        /// <summary>
        /// Set to Visible after RefreshContent on the PC tab or after a file is opened, which
        /// re-enables the PC command flags.
        /// </summary>
        public Visibility IsPCTimetableVisible
        {
            get { return _IsPCTimetableVisible; }
            set
            {
                _IsPCTimetableVisible = value;
                if (_IsPCTimetableVisible == Visibility.Visible)
                    SetPCButtonsEnabled(true);

                this.OnPropertyChanged("IsPCTimetableVisible");
            }
        }

        /// <summary>
        /// Bound visibility for the password area; the constructor collapses it.
        /// </summary>
        public Visibility IsPasswordVisible
        {
            get { return _IsPasswordVisible; }
            set { _IsPasswordVisible = value; this.OnPropertyChanged("IsPasswordVisible"); }
        }

        /// <summary>
        /// Decides how PC saves proceed. When true, ApplyChange and the open-file prompt save
        /// through the current service; when false they fall back to the Save As dialog.
        /// </summary>
        public bool SaveButtonActive
        {
            get { return _saveButtonActive; }
            set { _saveButtonActive = value; this.OnPropertyChanged("SaveButtonActive"); }
        }

        /// <summary>
        /// Guide text. OnStateChangedHandler replaces it with the two missing-file resource strings
        /// joined by a space.
        /// </summary>
        public String BodyText
        {
            get { return _bodyText; }
            set { _bodyText = value; this.OnPropertyChanged("BodyText"); }
        }

        /// <summary>
        /// Second guide line, emptied when the missing-file message is shown.
        /// </summary>
        public String BodyText2
        {
            get { return _bodyText2; }
            set { _bodyText2 = value; this.OnPropertyChanged("BodyText2"); }
        }

        /// <summary>
        /// Device time settings that the grid binds to. initialSetTimetableControlConfig and
        /// SetTimetableControlConfig copy them from a TimetableTimeSettingItem, and RefreshContent
        /// sizes the device grid from DeviceTotalClass and DeviceClassStartIndex.
        /// </summary>
        private double _DeviceClassDuration = 50;
        private double _DeviceBreakTime = 10;
        private double _DeviceClassStartHour = 8;
        private double _DeviceClassStartMinute = 10;
        private double _DeviceClassStartIndex = 1;
        private double _DeviceTotalClass = 9;
        private double _DeviceLunchDuration = 40;
        private double _DeviceLunchClass = 4;

        /// <summary>
        /// PC-tab counterparts, filled the same way when IsDevice is false and used to size the PC
        /// grid.
        /// </summary>
        private double _PCClassDuration = 50;
        private double _PCBreakTime = 10;
        private double _PCClassStartHour = 8;
        private double _PCClassStartMinute = 10;
        private double _PCClassStartIndex = 1;
        private double _PCTotalClass = 9;
        private double _PCLunchDuration = 40;
        private double _PCLunchClass = 4;

        /// <summary>
        /// Raises a notification only when the value really changes, so writing the same setting
        /// again causes no binding update.
        /// </summary>
        public double DeviceClassDuration
        {
            get { return _DeviceClassDuration; }
            set
            {
                {
                    // Comparing doubles exactly is enough here because the values come straight
                    // from integer setting fields or literals.
                    if (_DeviceClassDuration != value)
                    {
                        _DeviceClassDuration = value;
                        OnPropertyChanged("DeviceClassDuration");
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the guarded setters, this one raises a notification on every assignment, even for
        /// an equal value.
        /// </summary>
        public double DeviceBreakTime
        {
            get { return _DeviceBreakTime; }
            set
            {
                _DeviceBreakTime = value;
                OnPropertyChanged("DeviceBreakTime");
            }
        }

        public double DeviceClassStartHour
        {
            get { return _DeviceClassStartHour; }
            set
            {
                {
                    if (_DeviceClassStartHour != value)
                    {
                        _DeviceClassStartHour = value;
                        OnPropertyChanged("DeviceClassStartHour");
                    }
                }
            }
        }

        public double DeviceClassStartMinute
        {
            get { return _DeviceClassStartMinute; }
            set
            {
                {
                    if (_DeviceClassStartMinute != value)
                    {
                        _DeviceClassStartMinute = value;
                        OnPropertyChanged("DeviceClassStartMinute");
                    }
                }
            }
        }
        /// <summary>
        /// Always raises a notification. Its value is the first class index passed to
        /// InitializeItems when the device grid is rebuilt.
        /// </summary>
        public double DeviceClassStartIndex
        {
            get { return _DeviceClassStartIndex; }
            set
            {
                {
                    _DeviceClassStartIndex = value;
                    OnPropertyChanged("DeviceClassStartIndex");
                }
            }
        }

        /// <summary>
        /// Number of class rows. RefreshContent multiplies it by six to get the slot count, so nine
        /// classes give 54 slots.
        /// </summary>
        public double DeviceTotalClass
        {
            get { return _DeviceTotalClass; }
            set
            {
                {
                    if (_DeviceTotalClass != value)
                    {
                        _DeviceTotalClass = value;
                        OnPropertyChanged("DeviceTotalClass");
                    }
                }
            }
        }

        /// <summary>
        /// Lunch length in minutes, copied from LunchMinute of the setting.
        /// </summary>
        public double DeviceLunchDuration
        {
            get { return _DeviceLunchDuration; }
            set
            {
                {
                    if (_DeviceLunchDuration != value)
                    {
                        _DeviceLunchDuration = value;
                        OnPropertyChanged("DeviceLunchDuration");
                    }
                }
            }
        }

        /// <summary>
        /// Class index the lunch follows, copied from LunchClass of the setting.
        /// </summary>
        public double DeviceLunchClass
        {
            get { return _DeviceLunchClass; }
            set
            {
                {
                    if (_DeviceLunchClass != value)
                    {
                        _DeviceLunchClass = value;
                        OnPropertyChanged("DeviceLunchClass");
                    }
                }
            }
        }

        /// <summary>
        /// Raises a notification on every assignment, unlike the device duration setter, which
        /// compares first.
        /// </summary>
        public double PCClassDuration
        {
            get { return _PCClassDuration; }
            set
            {
                {
                    _PCClassDuration = value;
                    OnPropertyChanged("PCClassDuration");
                }
            }
        }

        /// <summary>
        /// Always raises a notification, like DeviceBreakTime.
        /// </summary>
        public double PCBreakTime
        {
            get { return _PCBreakTime; }
            set
            {
                _PCBreakTime = value;
                OnPropertyChanged("PCBreakTime");
            }
        }

        public double PCClassStartHour
        {
            get { return _PCClassStartHour; }
            set
            {
                {
                    if (_PCClassStartHour != value)
                    {
                        _PCClassStartHour = value;
                        OnPropertyChanged("PCClassStartHour");
                    }
                }
            }
        }

        public double PCClassStartMinute
        {
            get { return _PCClassStartMinute; }
            set
            {
                {
                    if (_PCClassStartMinute != value)
                    {
                        _PCClassStartMinute = value;
                        OnPropertyChanged("PCClassStartMinute");
                    }
                }
            }
        }

        /// <summary>
        /// Always raises a notification; RefreshContent passes it as the first class index of the
        /// PC grid.
        /// </summary>
        public double PCClassStartIndex
        {
            get { return _PCClassStartIndex; }
            set
            {
                {
                    _PCClassStartIndex = value;
                    OnPropertyChanged("PCClassStartIndex");
                }
            }
        }

        /// <summary>
        /// PC row count; together with PCClassStartIndex it gives the PC slot count in
        /// RefreshContent, for example 9 * 6 = 54.
        /// </summary>
        public double PCTotalClass
        {
            get { return _PCTotalClass; }
            set
            {
                {
                    if (_PCTotalClass != value)
                    {
                        _PCTotalClass = value;
                        OnPropertyChanged("PCTotalClass");
                    }
                }
            }
        }

        public double PCLunchDuration
        {
            get { return _PCLunchDuration; }
            set
            {
                {
                    if (_PCLunchDuration != value)
                    {
                        _PCLunchDuration = value;
                        OnPropertyChanged("PCLunchDuration");
                    }
                }
            }
        }

        /// <summary>
        /// PC lunch class, guarded like the other comparing setters.
        /// </summary>
        public double PCLunchClass
        {
            get { return _PCLunchClass; }
            set
            {
                {
                    if (_PCLunchClass != value)
                    {
                        _PCLunchClass = value;
                        OnPropertyChanged("PCLunchClass");
                    }
                }
            }
        }



        #region FUNCTORS

        /// <summary>
        /// Each command is built on the first read of its public property and reused afterwards. It
        /// pairs an _Executed method with a private Can... property that serves as its CanExecute.
        /// </summary>
        private RelayCommand _Device_SaveToPCCommand;
        private RelayCommand _Device_AddSubjectCommand;
        private RelayCommand _Device_DeleteSubjectCommand;
        private RelayCommand _Device_TimeSettingCommand;
        private RelayCommand _Device_SaveToDeviceCommand;
        private RelayCommand _Device_ContextMenu_InsertNewSubjectCommand;
        private RelayCommand _Device_ContextMenu_EditSubjectCommand;
        private RelayCommand _Device_ContextMenu_CutCommand;
        private RelayCommand _Device_ContextMenu_CopyCommand;
        private RelayCommand _Device_ContextMenu_PasteCommand;
        private RelayCommand _Device_ContextMenu_SelectAllCommand;
        private RelayCommand _Device_ContextMenu_UnselectAllCommand;
        private RelayCommand _Device_ContextMenu_DeleteSubjectCommand;
        private RelayCommand _Device_ContextMenu_PrintCommand;
        private RelayCommand _Device_MouseDoubleClickCommand;
        private RelayCommand _Device_ItemDragMovedCommand;
        private RelayCommand _Device_ItemDragCopiedCommand;

        /// <summary>
        /// PC-tab command fields, built with the same lazy pattern as the device ones.
        /// </summary>
        private RelayCommand _PC_SetPasswordCommand;
        private RelayCommand _PC_SaveToDeviceCommand;
        private RelayCommand _PC_OpenFileCommand;
        private RelayCommand _PC_CloseFileCommand;
        private RelayCommand _PC_AddSubjectCommand;
        private RelayCommand _PC_DeleteSubjectCommand;
        private RelayCommand _PC_TimeSettingCommand;
        private RelayCommand _PC_SaveToPCCommand;
        private RelayCommand _PC_SaveAsToPCCommand;
        private RelayCommand _PC_SetLockReleaseCommand;
        private RelayCommand _PC_ContextMenu_InsertNewSubjectCommand;
        private RelayCommand _PC_ContextMenu_EditSubjectCommand;
        private RelayCommand _PC_ContextMenu_CutCommand;
        private RelayCommand _PC_ContextMenu_CopyCommand;
        private RelayCommand _PC_ContextMenu_PasteCommand;
        private RelayCommand _PC_ContextMenu_SelectAllCommand;
        private RelayCommand _PC_ContextMenu_UnselectAllCommand;
        private RelayCommand _PC_ContextMenu_DeleteSubjectCommand;
        private RelayCommand _PC_ContextMenu_PrintCommand;
        private RelayCommand _PC_MouseDoubleClickCommand;
        private RelayCommand _PC_ItemDragMovedCommand;
        private RelayCommand _PC_ItemDragCopiedCommand;

        //Device
        public ICommand Device_SaveToPCCommand
        {
            // Builds the RelayCommand once. Its CanExecute reads Device_CanSaveToPCCommand, which
            // SetDeviceButtonsEnabled switches together with the other device flags.
            get
            {
                if (_Device_SaveToPCCommand == null)
                    _Device_SaveToPCCommand = new RelayCommand(param => this.Device_SaveToPCCommand_Executed(), param => this.Device_CanSaveToPCCommand);

                return _Device_SaveToPCCommand;
            }
        }

        /// <summary>
        /// Saves the device data to a PC file through the Save As flow, which proposes the first
        /// free numbered .stt name.
        /// </summary>
        private void Device_SaveToPCCommand_Executed()
        {
            SaveAsFileDialog();
        }

        private bool _Device_CanSaveToPC = true;
        /// <summary>
        /// Plain flag: the getter returns whatever SetDeviceButtonsEnabled last stored, and the
        /// setter ignores a repeated value.
        /// </summary>
        private bool Device_CanSaveToPCCommand
        {
            get { return _Device_CanSaveToPC; }
            set
            {
                if (_Device_CanSaveToPC == value)
                    return;
                _Device_CanSaveToPC = value;
            }
        }

        public ICommand Device_AddSubjectCommand
        {
            get
            {
                if (_Device_AddSubjectCommand == null)
                    _Device_AddSubjectCommand = new RelayCommand(param => this.Device_AddSubjectCommand_Executed(), param => this.Device_CanAddSubjectCommand);

                return _Device_AddSubjectCommand;
            }
        }

        /// <summary>
        /// With one selected block, the single-item editor opens on that item, so existing content
        /// is edited in place. With several blocks, the multi-item editor writes one new subject
        /// into all of them. With nothing selected, a fixed message box is shown instead.
        /// </summary>
        private void Device_AddSubjectCommand_Executed()
        {
            if (DeviceItemsSource != null && DeviceItemsSource.SelectedItems != null && DeviceItemsSource.SelectedItems.Count > 0)
            {
                // A single selection is the only case in which an occupied block is edited rather
                // than overwritten.
                if (DeviceItemsSource.SelectedItems.Count == 1)
                    PopupTimetableEditSubject(DeviceItemsSource.SelectedItems[0]);
                else
                    PopupTimetableEditSubject(DeviceItemsSource.SelectedItems);
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, "과목을 입력할 블록을 지정해 주십시오.", "과목 입력", MessageBoxOption.OK);
            }
        }

        private bool _Device_CanAddSubject = true;
        /// <summary>
        /// The getter recomputes from the selection on every query and stores the result, so a
        /// value written through the setter, for example by SetDeviceButtonsEnabled, is replaced at
        /// the next CanExecute check.
        /// </summary>
        private bool Device_CanAddSubjectCommand
        {
            get
            {
                if (DeviceItemsSource.SelectedItems.Count > 0)
                    _Device_CanAddSubject = true;
                else
                    _Device_CanAddSubject = false;

                return _Device_CanAddSubject;
            }
            set
            {
                if (_Device_CanAddSubject == value)
                    return;
                _Device_CanAddSubject = value;
            }
        }

        public ICommand Device_DeleteSubjectCommand
        {
            get
            {
                if (_Device_DeleteSubjectCommand == null)
                    _Device_DeleteSubjectCommand = new RelayCommand(param => this.Device_DeleteSubjectCommand_Executed(), param => this.Device_CanDeleteSubjectCommand);

                return _Device_DeleteSubjectCommand;
            }
        }

        private void Device_DeleteSubjectCommand_Executed()
        {
            DeleteItmes();
        }

        private bool _Device_CanDeleteSubject = true;
        /// <summary>
        /// Enabled only while at least one selected block holds an item with a positive UniqueID; a
        /// selection of empty blocks alone leaves delete disabled.
        /// </summary>
        private bool Device_CanDeleteSubjectCommand
        {
            get
            {
                // FindAll builds a new list on every CanExecute query; only its count is used.
                if (DeviceItemsSource.SelectedItems.FindAll(item => item.UniqueID > 0).Count > 0)
                    _Device_CanDeleteSubject = true;
                else
                    _Device_CanDeleteSubject = false;

                return _Device_CanDeleteSubject;
            }
            set
            {
                if (_Device_CanDeleteSubject == value)
                    return;
                _Device_CanDeleteSubject = value;
            }
        }

        public ICommand Device_TimeSettingCommand
        {
            get
            {
                if (_Device_TimeSettingCommand == null)
                    _Device_TimeSettingCommand = new RelayCommand(param => this.Device_TimeSettingCommand_Executed(), param => this.Device_CanTimeSettingCommand);

                return _Device_TimeSettingCommand;
            }
        }

        /// <summary>
        /// Passes the model's TimeSetting to the popup, which builds its view model from
        /// _currentTimetableItems and, on the device tab only, the logger.
        /// </summary>
        private void Device_TimeSettingCommand_Executed()
        {
            PopupTimetableTimeSetting(_currentTimetableItems.TimeSetting);
        }

        private bool _Device_CanTimeSetting = true;
        private bool Device_CanTimeSettingCommand
        {
            get { return _Device_CanTimeSetting; }
            set
            {
                if (_Device_CanTimeSetting == value)
                    return;
                _Device_CanTimeSetting = value;
            }
        }

        public ICommand Device_SaveToDeviceCommand
        {
            get
            {
                if (_Device_SaveToDeviceCommand == null)
                    _Device_SaveToDeviceCommand = new RelayCommand(param => this.Device_SaveToDeviceCommand_Executed(), param => this.Device_CanSaveToDeviceCommand);

                return _Device_SaveToDeviceCommand;
            }
        }

        /// <summary>
        /// Goes through ApplyChange, which returns false without saving when the logger holds no
        /// changes.
        /// </summary>
        private void Device_SaveToDeviceCommand_Executed()
        {
            ApplyChange();
        }

        private bool _Device_CanSaveToDevice = true;
        private bool Device_CanSaveToDeviceCommand
        {
            get { return _Device_CanSaveToDevice; }
            set
            {
                if (_Device_CanSaveToDevice == value)
                    return;
                _Device_CanSaveToDevice = value;
            }
        }

        public ICommand Device_ContextMenu_InsertNewSubjectCommand
        {
            get
            {
                if (_Device_ContextMenu_InsertNewSubjectCommand == null)
                    _Device_ContextMenu_InsertNewSubjectCommand = new RelayCommand(param => this.Device_ContextMenu_InsertNewSubjectCommand_Executed(), param => this.Device_ContextMenu_CanInsertNewSubjectCommand);

                return _Device_ContextMenu_InsertNewSubjectCommand;
            }
        }

        /// <summary>
        /// Always uses the multi-item editor, even for a single selected block, so the subject is
        /// entered on a blank item and then written into every selected slot.
        /// </summary>
        private void Device_ContextMenu_InsertNewSubjectCommand_Executed()
        {
            PopupTimetableEditSubject(DeviceItemsSource.SelectedItems);
        }

        private bool _Device_ContextMenu_CanInsertNewSubject = true;
        private bool Device_ContextMenu_CanInsertNewSubjectCommand
        {
            get { return _Device_ContextMenu_CanInsertNewSubject; }
            set
            {
                if (_Device_ContextMenu_CanInsertNewSubject == value)
                    return;
                _Device_ContextMenu_CanInsertNewSubject = value;
            }
        }

        public ICommand Device_ContextMenu_EditSubjectCommand
        {
            get
            {
                if (_Device_ContextMenu_EditSubjectCommand == null)
                    _Device_ContextMenu_EditSubjectCommand = new RelayCommand(param => this.Device_ContextMenu_EditSubjectCommand_Executed(), param => this.Device_ContextMenu_CanEditSubjectCommand);

                return _Device_ContextMenu_EditSubjectCommand;
            }
        }

        /// <summary>
        /// Edits only the first selected item, whatever the size of the selection.
        /// </summary>
        private void Device_ContextMenu_EditSubjectCommand_Executed()
        {
            if (DeviceItemsSource != null && DeviceItemsSource.SelectedItems != null && DeviceItemsSource.SelectedItems.Count > 0)
                PopupTimetableEditSubject(DeviceItemsSource.SelectedItems[0]);
        }

        private bool _Device_ContextMenu_CanEditSubjectCommand = true;
        private bool Device_ContextMenu_CanEditSubjectCommand
        {
            get { return _Device_ContextMenu_CanEditSubjectCommand; }
            set
            {
                if (_Device_ContextMenu_CanEditSubjectCommand == value)
                    return;
                _Device_ContextMenu_CanEditSubjectCommand = value;
            }
        }

        public ICommand Device_ContextMenu_CutCommand
        {
            get
            {
                if (_Device_ContextMenu_CutCommand == null)
                    _Device_ContextMenu_CutCommand = new RelayCommand(param => this.Device_ContextMenu_CutCommand_Executed(), param => this.Device_ContextMenu_CanCutCommand);

                return _Device_ContextMenu_CutCommand;
            }
        }

        /// <summary>
        /// Cut puts a clone of the first selected item into the clipboard shared by both tabs. It
        /// then logs the original as removed, adds a blank item built from the same RecordIndex to
        /// the grid, and raises IsDataChanged so bindings re-read the logger.
        /// </summary>
        private void Device_ContextMenu_CutCommand_Executed()
        {
            if (DeviceItemsSource != null && DeviceItemsSource.SelectedItems.Count > 0)
            {
                // The stored value is what Clone() returns, not the selected item itself; the
                // paired tab receives the same reference.
                _copiedItem = DeviceItemsSource.SelectedItems[0].Clone() as TimetableItem;
                (_theOther as TimetableWorkSpaceViewModel)._copiedItem = _copiedItem;
            }

            // The removal is logged before the blank item is added, so the logger records the item
            // that really left the grid.
            _changeLogger.Remove(DeviceItemsSource.SelectedItems[0]);
            double recordIndex = DeviceItemsSource.SelectedItems[0].RecordIndex;
            DeviceItemsSource.AddItem(new TimetableItem(recordIndex));
            OnPropertyChanged("IsDataChanged");
        }

        private bool _Device_ContextMenu_CanCutCommand = true;
        /// <summary>
        /// Enabled only for exactly one selected block, because cut and copy read only
        /// SelectedItems[0].
        /// </summary>
        private bool Device_ContextMenu_CanCutCommand
        {
            get
            {
                if (DeviceItemsSource.SelectedItems.Count == 1)
                    _Device_ContextMenu_CanCutCommand = true;
                else
                    _Device_ContextMenu_CanCutCommand = false;

                return _Device_ContextMenu_CanCutCommand;
            }
            set
            {
                if (_Device_ContextMenu_CanCutCommand == value)
                    return;
                _Device_ContextMenu_CanCutCommand = value;
            }
        }

        public ICommand Device_ContextMenu_CopyCommand
        {
            get
            {
                if (_Device_ContextMenu_CopyCommand == null)
                    _Device_ContextMenu_CopyCommand = new RelayCommand(param => this.Device_ContextMenu_CopyCommand_Executed(), param => this.Device_ContextMenu_CanCopyCommand);

                return _Device_ContextMenu_CopyCommand;
            }
        }

        /// <summary>
        /// Copy stores Clone() of the first selected block on both tabs and changes nothing else,
        /// so no change is logged.
        /// </summary>
        private void Device_ContextMenu_CopyCommand_Executed()
        {
            if (DeviceItemsSource != null && DeviceItemsSource.SelectedItems.Count > 0)
            {
                _copiedItem = DeviceItemsSource.SelectedItems[0].Clone() as TimetableItem;
                (_theOther as TimetableWorkSpaceViewModel)._copiedItem = _copiedItem;
            }
        }

        private bool _Device_ContextMenu_CanCopyCommand = true;
        private bool Device_ContextMenu_CanCopyCommand
        {
            get
            {
                if (DeviceItemsSource.SelectedItems.Count == 1)
                    _Device_ContextMenu_CanCopyCommand = true;
                else
                    _Device_ContextMenu_CanCopyCommand = false;

                return _Device_ContextMenu_CanCopyCommand;
            }
            set
            {
                if (_Device_ContextMenu_CanCopyCommand == value)
                    return;
                _Device_ContextMenu_CanCopyCommand = value;
            }
        }

        public ICommand Device_ContextMenu_PasteCommand
        {
            get
            {
                if (_Device_ContextMenu_PasteCommand == null)
                    _Device_ContextMenu_PasteCommand = new RelayCommand(param => this.Device_ContextMenu_PasteCommand_Executed(), param => this.Device_ContextMenu_CanPasteCommand);

                return _Device_ContextMenu_PasteCommand;
            }
        }

        /// <summary>
        /// Pastes the clipboard's subject fields into every selected block. The running time
        /// setting is cloned from the logger when a setting change is already pending, and
        /// otherwise from the model, so earlier unapplied changes are kept. The clone becomes the
        /// logger's TimeSettingItem at the end.
        /// </summary>
        private void Device_ContextMenu_PasteCommand_Executed()
        {
            MessageBoxResult result = MessageBoxResult.None;
            TimetableTimeSettingItem primaryCountTimeSettingItem;

            // On the device tab the model's own TimeSetting is never changed here; the increased
            // count waits in the logger until ApplyChange.
            if (_changeLogger != null && _changeLogger.IsTimetableSettingChanged)
                primaryCountTimeSettingItem = _changeLogger.TimeSettingItem.Clone() as TimetableTimeSettingItem;
            else
                primaryCountTimeSettingItem = _currentTimetableItems.TimeSetting.Clone() as TimetableTimeSettingItem;

            // Each selected block is cloned first, so its position fields carry over into the new
            // item that replaces it in the grid.
            foreach (TimetableItem item in DeviceItemsSource.SelectedItems)
            {
                TimetableItem newItem = item.Clone() as TimetableItem;
                if (item.UniqueID > 0)
                {
                    // The overwrite prompt appears at most once. The first answer is reused for
                    // every later occupied block, so after No all occupied blocks are skipped,
                    // while empty ones are still filled.
                    if (result == MessageBoxResult.None)
                        result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.TAB_ConfirmDelete, "", MessageBoxOption.YesNo);

                    if (result != MessageBoxResult.Yes)
                        continue;
                }

                // The target block keeps its own UniqueID and takes its content from the
                // clipboard. SubjectId is copied too, so the pasted blocks join the source block's
                // subject group.
                newItem.UniqueID = item.UniqueID;
                newItem.Subject = _copiedItem.Subject;
                newItem.Content = _copiedItem.Content;
                newItem.Teacher = _copiedItem.Teacher;
                newItem.Classroom = _copiedItem.Classroom;
                newItem.Color = _copiedItem.Color;
                newItem.SubjectId = _copiedItem.SubjectId;
                newItem.AlarmType = _copiedItem.AlarmType;
                newItem.AlarmValue = _copiedItem.AlarmValue;

                // Blocks that already held an item are logged as updates; empty ones are logged as
                // additions.
                if (item.UniqueID > 0)
                    _changeLogger.Update(newItem);
                else
                    _changeLogger.Add(newItem);

                // Writes through CurrentIemsSource, which on this tab resolves to
                // DeviceItemsSource.
                CurrentIemsSource.AddItem(newItem);
                // Example: PrimaryCount 10 and three pasted blocks give 13, although each block
                // carries the copied SubjectId rather than a new one.
                primaryCountTimeSettingItem.PrimaryCount = primaryCountTimeSettingItem.PrimaryCount + 1;
            }
            // Assigned even when every block was skipped, which still marks a pending setting in
            // the logger.
            _changeLogger.TimeSettingItem = primaryCountTimeSettingItem;
            OnPropertyChanged("IsDataChanged");
        }

        private bool _Device_ContextMenu_CanPasteCommand = true;
        /// <summary>
        /// Enabled as soon as either tab has copied or cut something, since both instances receive
        /// _copiedItem.
        /// </summary>
        private bool Device_ContextMenu_CanPasteCommand
        {
            get
            {
                if (_copiedItem == null)
                    _Device_ContextMenu_CanPasteCommand = false;
                else
                    _Device_ContextMenu_CanPasteCommand = true;

                return _Device_ContextMenu_CanPasteCommand;
            }
            set
            {
                if (_Device_ContextMenu_CanPasteCommand == value)
                    return;
                _Device_ContextMenu_CanPasteCommand = value;
            }
        }

        public ICommand Device_ContextMenu_SelectAllCommand
        {
            get
            {
                if (_Device_ContextMenu_SelectAllCommand == null)
                    _Device_ContextMenu_SelectAllCommand = new RelayCommand(param => this.Device_ContextMenu_SelectAllCommand_Executed(), param => this.Device_ContextMenu_CanSelectAllCommand);

                return _Device_ContextMenu_SelectAllCommand;
            }
        }

        private void Device_ContextMenu_SelectAllCommand_Executed()
        {
        }

        private bool _Device_ContextMenu_CanSelectAllCommand = true;
        private bool Device_ContextMenu_CanSelectAllCommand
        {
            get { return _Device_ContextMenu_CanSelectAllCommand; }
            set
            {
                if (_Device_ContextMenu_CanSelectAllCommand == value)
                    return;
                _Device_ContextMenu_CanSelectAllCommand = value;
            }
        }

        public ICommand Device_ContextMenu_UnselectAllCommand
        {
            get
            {
                if (_Device_ContextMenu_UnselectAllCommand == null)
                    _Device_ContextMenu_UnselectAllCommand = new RelayCommand(param => this.Device_ContextMenu_UnselectAllCommand_Executed(), param => this.Device_ContextMenu_CanUnselectAllCommand);

                return _Device_ContextMenu_UnselectAllCommand;
            }
        }

        private void Device_ContextMenu_UnselectAllCommand_Executed()
        {
        }

        private bool _Device_ContextMenu_CanUnselectAllCommand = true;
        private bool Device_ContextMenu_CanUnselectAllCommand
        {
            get { return _Device_ContextMenu_CanUnselectAllCommand; }
            set
            {
                if (_Device_ContextMenu_CanUnselectAllCommand == value)
                    return;
                _Device_ContextMenu_CanUnselectAllCommand = value;
            }
        }

        public ICommand Device_ContextMenu_DeleteSubjectCommand
        {
            get
            {
                if (_Device_ContextMenu_DeleteSubjectCommand == null)
                    _Device_ContextMenu_DeleteSubjectCommand = new RelayCommand(param => this.Device_ContextMenu_DeleteSubjectCommand_Executed(), param => this.Device_ContextMenu_CanDeleteSubjectCommand);

                return _Device_ContextMenu_DeleteSubjectCommand;
            }
        }

        private void Device_ContextMenu_DeleteSubjectCommand_Executed()
        {
            DeleteItmes();
        }

        private bool _Device_ContextMenu_CanDeleteSubjectCommand = true;
        private bool Device_ContextMenu_CanDeleteSubjectCommand
        {
            get
            {
                if (DeviceItemsSource.SelectedItems.FindAll(item => item.UniqueID > 0).Count > 0)
                    _Device_ContextMenu_CanDeleteSubjectCommand = true;
                else
                    _Device_ContextMenu_CanDeleteSubjectCommand = false;

                return _Device_ContextMenu_CanDeleteSubjectCommand;
            }
            set
            {
                if (_Device_ContextMenu_CanDeleteSubjectCommand == value)
                    return;
                _Device_ContextMenu_CanDeleteSubjectCommand = value;
            }
        }

        public ICommand Device_ContextMenu_PrintCommand
        {
            get
            {
                if (_Device_ContextMenu_PrintCommand == null)
                    _Device_ContextMenu_PrintCommand = new RelayCommand(param => this.Device_ContextMenu_PrintCommand_Executed(), param => this.Device_ContextMenu_CanPrintCommand);

                return _Device_ContextMenu_PrintCommand;
            }
        }

        private void Device_ContextMenu_PrintCommand_Executed()
        {
        }

        private bool _Device_ContextMenu_CanPrintCommand = true;
        private bool Device_ContextMenu_CanPrintCommand
        {
            get { return _Device_ContextMenu_CanPrintCommand; }
            set
            {
                if (_Device_ContextMenu_CanPrintCommand == value)
                    return;
                _Device_ContextMenu_CanPrintCommand = value;
            }
        }

        public ICommand Device_MouseDoubleClickCommand
        {
            get
            {
                if (_Device_MouseDoubleClickCommand == null)
                    _Device_MouseDoubleClickCommand = new RelayCommand(param => this.Device_MouseDoubleClickCommand_Executed(), param => this.Device_CanMouseDoubleClickCommand);

                return _Device_MouseDoubleClickCommand;
            }
        }

        /// <summary>
        /// A double-click edits the first selected block, the same as the context-menu edit.
        /// </summary>
        private void Device_MouseDoubleClickCommand_Executed()
        {
            if (DeviceItemsSource != null && DeviceItemsSource.SelectedItems != null && DeviceItemsSource.SelectedItems.Count > 0)
                PopupTimetableEditSubject(DeviceItemsSource.SelectedItems[0]);
        }

        private bool _Device_CanMouseDoubleClickCommand = true;
        private bool Device_CanMouseDoubleClickCommand
        {
            get { return _Device_CanMouseDoubleClickCommand; }
            set
            {
                if (_Device_CanMouseDoubleClickCommand == value)
                    return;
                _Device_CanMouseDoubleClickCommand = value;
            }
        }

        public ICommand Device_ItemDragMovedCommand
        {
            get
            {
                if (_Device_ItemDragMovedCommand == null)
                    _Device_ItemDragMovedCommand = new RelayCommand(param => this.Device_ItemDragMovedCommand_Executed(), param => this.Device_CanItemDragMovedCommand);

                return _Device_ItemDragMovedCommand;
            }
        }

        private void Device_ItemDragMovedCommand_Executed()
        {
        }

        private bool _Device_CanItemDragMovedCommand = true;
        private bool Device_CanItemDragMovedCommand
        {
            get { return _Device_CanItemDragMovedCommand; }
            set
            {
                if (_Device_CanItemDragMovedCommand == value)
                    return;
                _Device_CanItemDragMovedCommand = value;
            }
        }

        public ICommand Device_ItemDragCopiedCommand
        {
            get
            {
                if (_Device_ItemDragCopiedCommand == null)
                    _Device_ItemDragCopiedCommand = new RelayCommand(param => this.Device_ItemDragCopiedCommand_Executed(), param => this.Device_CanItemDragCopiedCommand);

                return _Device_ItemDragCopiedCommand;
            }
        }

        private void Device_ItemDragCopiedCommand_Executed()
        {
        }

        private bool _Device_CanItemDragCopiedCommand = true;
        private bool Device_CanItemDragCopiedCommand
        {
            get { return _Device_CanItemDragCopiedCommand; }
            set
            {
                if (_Device_CanItemDragCopiedCommand == value)
                    return;
                _Device_CanItemDragCopiedCommand = value;
            }
        }

        // PC
        private bool _PC_CanSetPasswordCommand = true;
        /// <summary>
        /// Lazily built like the other commands, with CanExecute read from
        /// _PC_CanSetPasswordCommand.
        /// </summary>
        public ICommand PC_SetPasswordCommand
        {
            get
            {
                if (this._PC_SetPasswordCommand == null)
                    _PC_SetPasswordCommand = new RelayCommand(param => this.PC_SetPasswordCommand_Executed(), param => this.PC_CanSetPasswordCommand);

                return this._PC_SetPasswordCommand;
            }
        }

        private void PC_SetPasswordCommand_Executed()
        {
        }

        private bool PC_CanSetPasswordCommand
        {
            get { return _PC_CanSetPasswordCommand; }
            set
            {
                if (_PC_CanSetPasswordCommand == value)
                    return;
                _PC_CanSetPasswordCommand = value;
            }
        }

        public ICommand PC_SaveToDeviceCommand
        {
            get
            {
                // CanExecute follows PC_CanSaveToDeviceCommand, which SetPCButtonsEnabled
                // switches.
                if (_PC_SaveToDeviceCommand == null)
                    _PC_SaveToDeviceCommand = new RelayCommand(param => this.PC_SaveToDeviceCommand_Executed(), param => this.PC_CanSaveToDeviceCommand);
                return _PC_SaveToDeviceCommand;
            }
        }

        /// <summary>
        /// Sends the PC timetable to the connected device through the device tab held in _theOther.
        /// It checks that there is something to send and a ready service, asks before overwriting
        /// device content, turns every PC item into an addition on the device tab's logger, and
        /// raises a save request that carries the resulting change log.
        /// </summary>
        private void PC_SaveToDeviceCommand_Executed()
        {
            string message = string.Empty;
            // An empty PC grid gets a message and nothing is sent.
            if (PCItemsSource != null && PCItemsSource.NonEmptyItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, Res.TAB_NoTimetable, Res.TAB_MainTitle, MessageBoxOption.OK);
            }
            else
            {
                // 활서중인 장치 정보가 없는 경우 (연결은 되어 있으나 load 중인 경우 필요)
                IService deviceservice = null;
                int selectedPimTransferIndex = 0;
                string caption = string.Empty;

                // The device tab needs at least one service and must be Ready or ServiceBusy; any
                // other state reports that no device is selected and stops.
                if (_theOther.Services.Count == 0 || (_theOther.State != ServiceState.Ready && _theOther.State != ServiceState.ServiceBusy))
                {
                    caption = Res.CMN_CantTransfer_NoSelectedDevice;
                    WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, caption, Res.CMN_TransferToDevice, MessageBoxOption.OK);
                    return;
                }
                else
                {
                    if (selectedPimTransferIndex > -1 && selectedPimTransferIndex < _theOther.Services.Count)
                        deviceservice = _theOther.CurrentService;
                    else
                        return;

                    object srcData = null;
                    TimetableWorkSpaceViewModel deviceVM = _theOther as TimetableWorkSpaceViewModel;
                    // When the device already holds subjects, the user is asked before they are
                    // overwritten. Yes logs each of them as removed on the device logger, so the
                    // transfer replaces them, and passes that logger on as srcData. No stops. Any
                    // other answer continues with srcData still null.
                    if (deviceVM._currentTimetableItems.Items.NonEmptyItems.Count > 0)
                    {
                        message = deviceservice.DisplayName + " " + Res.CMN_Overwrite;

                        MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, message, Res.CMN_TransferToDevice, MessageBoxOption.YesNo);
                        if (result == MessageBoxResult.Yes)
                        {
                            // Iterates the device tab's grid rather than its model, so the
                            // removals match the blocks the device tab currently shows.
                            foreach (TimetableItem item in deviceVM.CurrentIemsSource.NonEmptyItems)
                            {
                                deviceVM._changeLogger.Remove(item);
                            }
                            srcData = deviceVM._changeLogger;
                        }
                        else if (result == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    if (deviceservice == _theOther.CurrentService)
                    {
                        try
                        {
                            // A locked device blocks the transfer only when it cannot be
                            // privacy-unlocked; otherwise the request still goes ahead.
                            if (deviceservice.State == ServiceState.Locked)
                            {
                                if (deviceservice.IsCanPrivacyUnlock == false)
                                {
                                    message = string.Format(Res.SCH_MainWnd_LockedSaveError, Res.PHB_MainTitle);
                                    WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, message, Res.CMN_TransferToDevice, MessageBoxOption.OK);
                                    return;
                                }
                            }

                            // The request event carries the action, the target service, the
                            // optional srcData and the assembled change log.
                            var args = new LocalEventArgs();
                            args.action = ActionType.SaveData;
                            args.service = deviceservice;

                            // Works on Clone() results, so colours are adjusted on the copies that
                            // get logged.
                            for (int index = 0; index < CurrentIemsSource.NonEmptyItems.Count; index++)
                            {
                                var item = CurrentIemsSource.NonEmptyItems[index].Clone() as TimetableItem;

                                // An ARGB string such as "#FF3366CC" contains "#FF", and
                                // Substring(3, 6) keeps the six RGB digits "3366CC". Only a
                                // colour of at least nine characters is trimmed this way.
                                if (item.Color != null && item.Color.Length >= 9 && item.Color.ToUpper().Contains("#FF"))
                                    item.Color = item.Color.Substring(3, 6);

                                // A null colour, or one missing from the device's supported
                                // palette when compared without case, falls back to the palette's
                                // first entry.
                                if (item.Color == null || deviceVM._currentTimetableItems.SupportTimetable.Color.FindIndex(color => color.ToUpper() == item.Color.ToUpper()) < 0)
                                    item.Color = deviceVM._currentTimetableItems.SupportTimetable.Color[0];

                                // When the device numbering starts at ONE, items in class 0 are
                                // left out; all other items are logged as additions on the device
                                // logger.
                                if (!(deviceVM._currentTimetableItems.SupportTimetable.StartClass == EnumProfileStartClassType.ONE && item.ClassNumber == 0))
                                    deviceVM._changeLogger.Add(item);
                            }
                            // The PC time setting is sent with the device's own RecoredID, so it
                            // stays keyed to the device's existing setting record rather than to
                            // the PC file's.
                            int originalRecordId = deviceVM._currentTimetableItems.TimeSetting.RecoredID;

                            deviceVM._changeLogger.TimeSettingItem = _currentTimetableItems.TimeSetting.Clone() as TimetableTimeSettingItem;
                            deviceVM._changeLogger.TimeSettingItem.RecoredID = originalRecordId;

                            // The payload is a CloneItems copy of the device model with a new
                            // ChangeLog filled from the device logger's lists and setting; the
                            // device model's own ChangeLog is not touched here.
                            TimetableItems changedData = deviceVM.CurrentTimetableItems.CloneItems() as TimetableItems;
                            changedData.ChangeLog = new TimetableItems.ChangeLogClass();
                            changedData.ChangeLog.Added.AddRange(deviceVM._changeLogger.AddedList);
                            changedData.ChangeLog.Deleted.AddRange(deviceVM._changeLogger.RemovedList);
                            changedData.ChangeLog.Updated.AddRange(deviceVM._changeLogger.UpdatedList);
                            changedData.ChangeLog.setting = deviceVM._changeLogger.TimeSettingItem;

                            // srcData is set only after a Yes to the overwrite prompt; otherwise
                            // the listener receives null.
                            args.srcData = srcData;

                            args.data = changedData;
                            // Listeners of RaiseRequestActionEvent perform the save; this method
                            // neither waits for a result nor clears the device logger.
                            this.RaiseRequestActionEvent(args);
                        }
                        catch
                        {
                            // Any exception on the way is only traced, and the command then ends
                            // without a message to the user.
                            System.Diagnostics.Trace.WriteLine("[PhoneBook] RequestSaveData Failed..");
                        }
                    }
                }
            }
        }

        private bool _PC_CanSaveToDeviceCommand = true;
        private bool PC_CanSaveToDeviceCommand
        {
            get { return _PC_CanSaveToDeviceCommand; }
            set
            {
                if (_PC_CanSaveToDeviceCommand == value)
                    return;
                _PC_CanSaveToDeviceCommand = value;
            }
        }

        public ICommand PC_OpenFileCommand
        {
            get
            {
                if (_PC_OpenFileCommand == null)
                    _PC_OpenFileCommand = new RelayCommand(param => this.PC_OpenFileCommand_Executed(), param => this.PC_CanOpenFileCommand);

                return _PC_OpenFileCommand;
            }
        }

        /// <summary>
        /// Opens a timetable file into the PC tab. With unsaved changes the user chooses: Yes saves
        /// first (through the service when SaveButtonActive, otherwise through Save As) and stops
        /// if that save throws; No marks the changes as discarded through NotValidDataChange;
        /// Cancel stops.
        /// </summary>
        private void PC_OpenFileCommand_Executed()
        {
            // Reset first, so a No given during an earlier open does not carry over to this one.
            NotValidDataChange = false;

            if (_currentTimetableItems != null && IsDataChanged)
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, string.Format(Res.SCH_DevInfo_GotoOtherDevice, _currentTimetableItems.Name), Res.PHB_PC_OpenFile, MessageBoxOption.YesNoCancel);
                if (result == MessageBoxResult.Yes)
                {
                    try
                    {
                        // When direct saving is off, the Save As dialog appears before the open
                        // dialog.
                        if (SaveButtonActive == true)
                            CurrentService.RequestSaveData(_currentTimetableItems);
                        else
                            SaveAsFileDialog();
                    }
                    catch
                    {
                        System.Diagnostics.Trace.WriteLine("[PhoneBook] RequestSaveData Failed..");
                        return;
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    // Choosing No keeps the pending edits in the logger; only the flag records
                    // that they were abandoned.
                    NotValidDataChange = true;
                }
                else
                {
                    return;
                }
            }

            // Creates the widget data folder if needed, so the dialog can start there.
            if (!System.IO.Directory.Exists(_widget.PimsEnv._widgetDataPath))
            {
                System.IO.Directory.CreateDirectory(_widget.PimsEnv._widgetDataPath);
            }
            OpenFileWindow fileWindow = new OpenFileWindow();
            fileWindow.MultiSelect = false;
            // Accepts .stt, .ntf and .dif files. RefreshContent enables direct saving only for
            // .stt paths, so the other two formats are saved through Save As.
            fileWindow.Filter = "Timetable files (*.stt,*.ntf,*.dif)|*.stt;*.ntf;*.dif";
            FileWindow.InitialDirectory = _widget.PimsEnv._widgetDataPath;
            MessageBoxFrame frame = new MessageBoxFrame(fileWindow, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(TimetableWidget.MainView, frame, true);
            // Any result other than OK, including closing the dialog, leaves the tab as it was.
            if (frame.ReturnMessageBoxResult != MessageBoxResult.OK)
            {
                return;
            }
            // Only a single file can be chosen, since MultiSelect is off.
            LoadFile(fileWindow.FileName);
            // Switching the timetable to Visible re-enables the PC command flags through its
            // setter.
            IsPCPimsGuideViewVisible = Visibility.Collapsed;
            IsPCTimetableVisible = Visibility.Visible;
        }

        private bool _PC_CanOpenFileCommand = true;
        private bool PC_CanOpenFileCommand
        {
            get { return _PC_CanOpenFileCommand; }
            set
            {
                if (_PC_CanOpenFileCommand == value)
                    return;
                _PC_CanOpenFileCommand = value;
            }
        }

        public ICommand PC_CloseFileCommand
        {
            get
            {
                if (_PC_CloseFileCommand == null)
                    _PC_CloseFileCommand = new RelayCommand(param => this.PC_CloseFileCommand_Executed(), param => this.PC_CanCloseFileCommand);

                return _PC_CloseFileCommand;
            }
        }

        private void PC_CloseFileCommand_Executed()
        {
        }

        private bool _PC_CanCloseFileCommand = true;
        private bool PC_CanCloseFileCommand
        {
            get { return _PC_CanCloseFileCommand; }
            set
            {
                if (_PC_CanCloseFileCommand == value)
                    return;
                _PC_CanCloseFileCommand = value;
            }
        }

        public ICommand PC_AddSubjectCommand
        {
            get
            {
                if (_PC_AddSubjectCommand == null)
                    _PC_AddSubjectCommand = new RelayCommand(param => this.PC_AddSubjectCommand_Executed(), param => this.PC_CanAddSubjectCommand);

                return _PC_AddSubjectCommand;
            }
        }

        /// <summary>
        /// Same rules as the device add: one block edits in place, several share one new subject,
        /// and none shows a fixed message.
        /// </summary>
        private void PC_AddSubjectCommand_Executed()
        {
            if (PCItemsSource != null && PCItemsSource.SelectedItems != null && PCItemsSource.SelectedItems.Count > 0)
            {
                if (PCItemsSource.SelectedItems.Count == 1)
                    PopupTimetableEditSubject(PCItemsSource.SelectedItems[0]);
                else
                    PopupTimetableEditSubject(PCItemsSource.SelectedItems);
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, "과목을 입력할 블록을 지정해 주십시오.", "과목 입력", MessageBoxOption.OK);
            }
        }

        private bool _PC_CanAddSubject = true;
        private bool PC_CanAddSubjectCommand
        {
            get
            {
                if (PCItemsSource.SelectedItems.Count > 0)
                    _PC_CanAddSubject = true;
                else
                    _PC_CanAddSubject = false;

                return _PC_CanAddSubject;
            }
            set
            {
                if (_PC_CanAddSubject == value)
                    return;
                _PC_CanAddSubject = value;
            }
        }

        public ICommand PC_DeleteSubjectCommand
        {
            get
            {
                if (_PC_DeleteSubjectCommand == null)
                    _PC_DeleteSubjectCommand = new RelayCommand(param => this.PC_DeleteSubjectCommand_Executed(), param => this.PC_CanDeleteSubjectCommand);

                return _PC_DeleteSubjectCommand;
            }
        }

        /// <summary>
        /// Shares DeleteItmes with the device commands. That method acts on CurrentIemsSource,
        /// which follows IsDevice.
        /// </summary>
        private void PC_DeleteSubjectCommand_Executed()
        {
            DeleteItmes();
        }

        private bool _PC_CanDeleteSubject = true;
        private bool PC_CanDeleteSubjectCommand
        {
            get
            {
                // Enabled only while a selected PC block holds an item with a positive UniqueID.
                if (PCItemsSource.SelectedItems.FindAll(item => item.UniqueID > 0).Count > 0)
                    _PC_CanDeleteSubject = true;
                else
                    _PC_CanDeleteSubject = false;

                return _PC_CanDeleteSubject;
            }
            set
            {
                if (_PC_CanDeleteSubject == value)
                    return;
                _PC_CanDeleteSubject = value;
            }
        }

        public ICommand PC_TimeSettingCommand
        {
            get
            {
                if (_PC_TimeSettingCommand == null)
                    _PC_TimeSettingCommand = new RelayCommand(param => this.PC_TimeSettingCommand_Executed(), param => this.PC_CanTimeSettingCommand);

                return _PC_TimeSettingCommand;
            }
        }

        /// <summary>
        /// Uses the same popup as the device tab; on this tab the popup's view model gets no logger
        /// and the result is written into the model.
        /// </summary>
        private void PC_TimeSettingCommand_Executed()
        {
            PopupTimetableTimeSetting(_currentTimetableItems.TimeSetting);
        }

        private bool _PC_CanTimeSetting = true;
        private bool PC_CanTimeSettingCommand
        {
            get { return _PC_CanTimeSetting; }
            set
            {
                if (_PC_CanTimeSetting == value)
                    return;
                _PC_CanTimeSetting = value;
            }
        }

        public ICommand PC_SaveToPCCommand
        {
            get
            {
                if (_PC_SaveToPCCommand == null)
                    _PC_SaveToPCCommand = new RelayCommand(param => this.PC_SaveToPCCommand_Executed(), param => this.PC_CanSaveToPCCommand);

                return _PC_SaveToPCCommand;
            }
        }

        /// <summary>
        /// SaveFile needs an open service in the Ready or ServiceBusy state and otherwise shows a
        /// message.
        /// </summary>
        private void PC_SaveToPCCommand_Executed()
        {
            SaveFile();
        }

        private bool _PC_CanSaveToPC = true;
        private bool PC_CanSaveToPCCommand
        {
            get { return _PC_CanSaveToPC; }
            set
            {
                if (_PC_CanSaveToPC == value)
                    return;
                _PC_CanSaveToPC = value;
            }
        }

        public ICommand PC_SaveAsToPCCommand
        {
            get
            {
                if (_PC_SaveAsToPCCommand == null)
                    _PC_SaveAsToPCCommand = new RelayCommand(param => this.PC_SaveAsToPCCommand_Executed(), param => this.PC_CanSaveAsToPCCommand);

                return _PC_SaveAsToPCCommand;
            }
        }

        /// <summary>
        /// Always goes through the dialog, even when direct saving is active.
        /// </summary>
        private void PC_SaveAsToPCCommand_Executed()
        {
            SaveAsFileDialog();
        }

        private bool _PC_CanSaveAsToPC = true;
        private bool PC_CanSaveAsToPCCommand
        {
            get { return _PC_CanSaveAsToPC; }
            set
            {
                if (_PC_CanSaveAsToPC == value)
                    return;
                _PC_CanSaveAsToPC = value;
            }
        }

        public ICommand PC_SetLockReleaseCommand
        {
            get
            {
                // Built without a CanExecute, so unlike the other commands it is always enabled.
                if (_PC_SetLockReleaseCommand == null)
                    _PC_SetLockReleaseCommand = new RelayCommand(param => this.PC_SetLockReleaseCommand_Executed());
                return _PC_SetLockReleaseCommand;
            }
        }

        private void PC_SetLockReleaseCommand_Executed()
        {
            // Opens the password change flow described on SetLockRelease.
            SetLockRelease();
        }

        public ICommand PC_ContextMenu_InsertNewSubjectCommand
        {
            get
            {
                if (_PC_ContextMenu_InsertNewSubjectCommand == null)
                    _PC_ContextMenu_InsertNewSubjectCommand = new RelayCommand(param => this.PC_ContextMenu_InsertNewSubjectCommand_Executed(), param => this.PC_ContextMenu_CanInsertNewSubjectCommand);

                return _PC_ContextMenu_InsertNewSubjectCommand;
            }
        }

        /// <summary>
        /// Like the device insert, this always uses the multi-item editor, even for one block.
        /// </summary>
        private void PC_ContextMenu_InsertNewSubjectCommand_Executed()
        {
            PopupTimetableEditSubject(PCItemsSource.SelectedItems);
        }

        private bool _PC_ContextMenu_CanInsertNewSubject = true;
        private bool PC_ContextMenu_CanInsertNewSubjectCommand
        {
            get { return _PC_ContextMenu_CanInsertNewSubject; }
            set
            {
                if (_PC_ContextMenu_CanInsertNewSubject == value)
                    return;
                _PC_ContextMenu_CanInsertNewSubject = value;
            }
        }

        //SubjectEdit
        public ICommand PC_ContextMenu_EditSubjectCommand
        {
            get
            {
                if (_PC_ContextMenu_EditSubjectCommand == null)
                    _PC_ContextMenu_EditSubjectCommand = new RelayCommand(param => this.PC_ContextMenu_EditSubjectCommand_Executed(), param => this.PC_ContextMenu_CanEditSubjectCommand);

                return _PC_ContextMenu_EditSubjectCommand;
            }
        }

        /// <summary>
        /// Edits only the first selected PC block.
        /// </summary>
        private void PC_ContextMenu_EditSubjectCommand_Executed()
        {
            if (PCItemsSource != null && PCItemsSource.SelectedItems != null && PCItemsSource.SelectedItems.Count > 0)
            {
                PopupTimetableEditSubject(PCItemsSource.SelectedItems[0]);
            }
        }

        private bool _PC_ContextMenu_CanEditSubjectCommand = true;
        private bool PC_ContextMenu_CanEditSubjectCommand
        {
            get { return _PC_ContextMenu_CanEditSubjectCommand; }
            set
            {
                if (_PC_ContextMenu_CanEditSubjectCommand == value)
                    return;
                _PC_ContextMenu_CanEditSubjectCommand = value;
            }
        }

        public ICommand PC_ContextMenu_CutCommand
        {
            get
            {
                if (_PC_ContextMenu_CutCommand == null)
                    _PC_ContextMenu_CutCommand = new RelayCommand(param => this.PC_ContextMenu_CutCommand_Executed(), param => this.PC_ContextMenu_CanCutCommand);

                return _PC_ContextMenu_CutCommand;
            }
        }

        /// <summary>
        /// Same cut sequence as on the device tab, applied to the PC grid and logged on this tab's
        /// logger.
        /// </summary>
        private void PC_ContextMenu_CutCommand_Executed()
        {
            if (PCItemsSource != null && PCItemsSource.SelectedItems.Count > 0)
            {
                _copiedItem = PCItemsSource.SelectedItems[0].Clone() as TimetableItem;
                (_theOther as TimetableWorkSpaceViewModel)._copiedItem = _copiedItem;
            }

            _changeLogger.Remove(PCItemsSource.SelectedItems[0]);
            double recordIndex = PCItemsSource.SelectedItems[0].RecordIndex;
            PCItemsSource.AddItem(new TimetableItem(recordIndex));
            OnPropertyChanged("IsDataChanged");
        }

        private bool _PC_ContextMenu_CanCutCommand = true;
        /// <summary>
        /// Enabled only for exactly one selected block.
        /// </summary>
        private bool PC_ContextMenu_CanCutCommand
        {
            get
            {
                if (PCItemsSource.SelectedItems.Count == 1)
                    _PC_ContextMenu_CanCutCommand = true;
                else
                    _PC_ContextMenu_CanCutCommand = false;

                return _PC_ContextMenu_CanCutCommand;
            }
            set
            {
                if (_PC_ContextMenu_CanCutCommand == value)
                    return;
                _PC_ContextMenu_CanCutCommand = value;
            }
        }

        public ICommand PC_ContextMenu_CopyCommand
        {
            get
            {
                if (_PC_ContextMenu_CopyCommand == null)
                    _PC_ContextMenu_CopyCommand = new RelayCommand(param => this.PC_ContextMenu_CopyCommand_Executed(), param => this.PC_ContextMenu_CanCopyCommand);

                return _PC_ContextMenu_CopyCommand;
            }
        }

        /// <summary>
        /// Copy on the PC tab also sets _copiedItem on the device tab, so a PC block can be pasted
        /// into the device grid.
        /// </summary>
        private void PC_ContextMenu_CopyCommand_Executed()
        {
            if (PCItemsSource != null && PCItemsSource.SelectedItems.Count > 0)
            {
                _copiedItem = PCItemsSource.SelectedItems[0].Clone() as TimetableItem;
                (_theOther as TimetableWorkSpaceViewModel)._copiedItem = _copiedItem;
            }
        }

        private bool _PC_ContextMenu_CanCopyCommand = true;
        private bool PC_ContextMenu_CanCopyCommand
        {
            get
            {
                if (PCItemsSource.SelectedItems.Count == 1)
                    _PC_ContextMenu_CanCopyCommand = true;
                else
                    _PC_ContextMenu_CanCopyCommand = false;

                return _PC_ContextMenu_CanCopyCommand;
            }
            set
            {
                if (_PC_ContextMenu_CanCopyCommand == value)
                    return;
                _PC_ContextMenu_CanCopyCommand = value;
            }
        }

        public ICommand PC_ContextMenu_PasteCommand
        {
            get
            {
                if (_PC_ContextMenu_PasteCommand == null)
                    _PC_ContextMenu_PasteCommand = new RelayCommand(param => this.PC_ContextMenu_PasteCommand_Executed(), param => this.PC_ContextMenu_CanPasteCommand);

                return _PC_ContextMenu_PasteCommand;
            }
        }

        /// <summary>
        /// Same overwrite-once rule as the device paste. Here, however, PrimaryCount is raised
        /// directly on the model's TimeSetting rather than on a clone, and that same object becomes
        /// the logger's TimeSettingItem.
        /// </summary>
        private void PC_ContextMenu_PasteCommand_Executed()
        {
            MessageBoxResult result = MessageBoxResult.None;
            TimetableItem newItem;
            foreach (var item in PCItemsSource.SelectedItems)
            {
                newItem = item.Clone() as TimetableItem;
                // 입력 된 데이타가 있으므로 덮어 씌울건지 물어보기
                if (item.UniqueID > 0)
                {
                    // The first answer is reused, so one prompt decides for every occupied block
                    // in the selection.
                    if (result == MessageBoxResult.None)
                        result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.TAB_ConfirmDelete, "", MessageBoxOption.YesNo);

                    if (result != MessageBoxResult.Yes)
                        continue;
                }

                newItem.UniqueID = item.UniqueID;
                newItem.Subject = _copiedItem.Subject;
                newItem.Content = _copiedItem.Content;
                newItem.Teacher = _copiedItem.Teacher;
                newItem.Classroom = _copiedItem.Classroom;
                newItem.Color = _copiedItem.Color;
                newItem.SubjectId = _copiedItem.SubjectId;
                newItem.AlarmType = _copiedItem.AlarmType;
                newItem.AlarmValue = _copiedItem.AlarmValue;

                if (item.UniqueID > 0)
                    _changeLogger.Update(newItem);
                else
                    _changeLogger.Add(newItem);

                // Each pasted block keeps the copied SubjectId and so joins the source block's
                // subject group.
                CurrentIemsSource.AddItem(newItem);
                // Example: PrimaryCount 4 with two pasted blocks ends at 6 on the model itself.
                _currentTimetableItems.TimeSetting.PrimaryCount = _currentTimetableItems.TimeSetting.PrimaryCount + 1;
            }
            // The logger receives a reference to the model's setting, not a clone, so later
            // changes to that setting are also seen through the logger.
            _changeLogger.TimeSettingItem = _currentTimetableItems.TimeSetting;
            OnPropertyChanged("IsDataChanged");
        }

        private bool _PC_ContextMenu_CanPasteCommand = true;
        /// <summary>
        /// Enabled once either tab has filled the shared clipboard.
        /// </summary>
        private bool PC_ContextMenu_CanPasteCommand
        {
            get
            {
                if (_copiedItem == null)
                    _PC_ContextMenu_CanPasteCommand = false;
                else
                    _PC_ContextMenu_CanPasteCommand = true;

                return _PC_ContextMenu_CanPasteCommand;
            }
            set
            {
                if (_PC_ContextMenu_CanPasteCommand == value)
                    return;
                _PC_ContextMenu_CanPasteCommand = value;
            }
        }

        public ICommand PC_ContextMenu_SelectAllCommand
        {
            get
            {
                if (_PC_ContextMenu_SelectAllCommand == null)
                    _PC_ContextMenu_SelectAllCommand = new RelayCommand(param => this.PC_ContextMenu_SelectAllCommand_Executed(), param => this.PC_ContextMenu_CanSelectAllCommand);

                return _PC_ContextMenu_SelectAllCommand;
            }
        }

        private void PC_ContextMenu_SelectAllCommand_Executed()
        {
        }

        private bool _PC_ContextMenu_CanSelectAllCommand = true;
        private bool PC_ContextMenu_CanSelectAllCommand
        {
            get { return _PC_ContextMenu_CanSelectAllCommand; }
            set
            {
                if (_PC_ContextMenu_CanSelectAllCommand == value)
                    return;
                _PC_ContextMenu_CanSelectAllCommand = value;
            }
        }

        public ICommand PC_ContextMenu_UnselectAllCommand
        {
            get
            {
                if (_PC_ContextMenu_UnselectAllCommand == null)
                    _PC_ContextMenu_UnselectAllCommand = new RelayCommand(param => this.PC_ContextMenu_UnselectAllCommand_Executed(), param => this.PC_ContextMenu_CanUnselectAllCommand);

                return _PC_ContextMenu_UnselectAllCommand;
            }
        }

        private void PC_ContextMenu_UnselectAllCommand_Executed()
        {
        }

        private bool _PC_ContextMenu_CanUnselectAllCommand = true;
        private bool PC_ContextMenu_CanUnselectAllCommand
        {
            get { return _PC_ContextMenu_CanUnselectAllCommand; }
            set
            {
                if (_PC_ContextMenu_CanUnselectAllCommand == value)
                    return;
                _PC_ContextMenu_CanUnselectAllCommand = value;
            }
        }

        public ICommand PC_ContextMenu_DeleteSubjectCommand
        {
            get
            {
                if (_PC_ContextMenu_DeleteSubjectCommand == null)
                    _PC_ContextMenu_DeleteSubjectCommand = new RelayCommand(param => this.PC_ContextMenu_DeleteSubjectCommand_Executed(), param => this.PC_ContextMenu_CanDeleteSubjectCommand);

                return _PC_ContextMenu_DeleteSubjectCommand;
            }
        }

        /// <summary>
        /// Same delete path as the toolbar command.
        /// </summary>
        private void PC_ContextMenu_DeleteSubjectCommand_Executed()
        {
            DeleteItmes();
        }

        private bool _PC_ContextMenu_CanDeleteSubjectCommand = true;
        private bool PC_ContextMenu_CanDeleteSubjectCommand
        {
            get
            {
                if (PCItemsSource.SelectedItems.FindAll(item => item.UniqueID > 0).Count > 0)
                    _PC_ContextMenu_CanDeleteSubjectCommand = true;
                else
                    _PC_ContextMenu_CanDeleteSubjectCommand = false;

                return _PC_ContextMenu_CanDeleteSubjectCommand;
            }
            set
            {
                if (_PC_ContextMenu_CanDeleteSubjectCommand == value)
                    return;
                _PC_ContextMenu_CanDeleteSubjectCommand = value;
            }
        }

        public ICommand PC_ContextMenu_PrintCommand
        {
            get
            {
                if (_PC_ContextMenu_PrintCommand == null)
                    _PC_ContextMenu_PrintCommand = new RelayCommand(param => this.PC_ContextMenu_PrintCommand_Executed(), param => this.PC_ContextMenu_CanPrintCommand);

                return _PC_ContextMenu_PrintCommand;
            }
        }

        private void PC_ContextMenu_PrintCommand_Executed()
        {
        }

        private bool _PC_ContextMenu_CanPrintCommand = true;
        private bool PC_ContextMenu_CanPrintCommand
        {
            get { return _PC_ContextMenu_CanPrintCommand; }
            set
            {
                if (_PC_ContextMenu_CanPrintCommand == value)
                    return;
                _PC_ContextMenu_CanPrintCommand = value;
            }
        }

        public ICommand PC_MouseDoubleClickCommand
        {
            get
            {
                // A double-click on the PC grid is wired to the context-menu edit handler, which
                // opens the editor for the first selected block.
                if (_PC_MouseDoubleClickCommand == null)
                    _PC_MouseDoubleClickCommand = new RelayCommand(param => this.PC_ContextMenu_EditSubjectCommand_Executed(), param => this.PC_CanMouseDoubleClickCommand);

                return _PC_MouseDoubleClickCommand;
            }
        }

        private void PC_MouseDoubleClickCommand_Executed()
        {
            if (PCItemsSource != null && PCItemsSource.SelectedItems != null && PCItemsSource.SelectedItems.Count > 0)
                PopupTimetableEditSubject(PCItemsSource.SelectedItems[0]);
        }

        private bool _PC_CanMouseDoubleClickCommand = true;
        private bool PC_CanMouseDoubleClickCommand
        {
            get { return _PC_CanMouseDoubleClickCommand; }
            set
            {
                if (_PC_CanMouseDoubleClickCommand == value)
                    return;
                _PC_CanMouseDoubleClickCommand = value;
            }
        }

        public ICommand PC_ItemDragMovedCommand
        {
            get
            {
                if (_PC_ItemDragMovedCommand == null)
                    _PC_ItemDragMovedCommand = new RelayCommand(param => this.PC_ItemDragMovedCommand_Executed(), param => this.PC_CanItemDragMovedCommand);

                return _PC_ItemDragMovedCommand;
            }
        }

        private void PC_ItemDragMovedCommand_Executed()
        {
        }

        private bool _PC_CanItemDragMovedCommand = true;
        private bool PC_CanItemDragMovedCommand
        {
            get { return _PC_CanItemDragMovedCommand; }
            set
            {
                if (_PC_CanItemDragMovedCommand == value)
                    return;
                _PC_CanItemDragMovedCommand = value;
            }
        }

        public ICommand PC_ItemDragCopiedCommand
        {
            get
            {
                if (_PC_ItemDragCopiedCommand == null)
                    _PC_ItemDragCopiedCommand = new RelayCommand(param => this.PC_ItemDragCopiedCommand_Executed(), param => this.PC_CanItemDragCopiedCommand);

                return _PC_ItemDragCopiedCommand;
            }
        }

        private void PC_ItemDragCopiedCommand_Executed()
        {
            foreach (var loopitem in DragCopyItems.Items)
            {
            }
        }

        private bool _PC_CanItemDragCopiedCommand = true;
        private bool PC_CanItemDragCopiedCommand
        {
            get { return _PC_CanItemDragCopiedCommand; }
            set
            {
                if (_PC_CanItemDragCopiedCommand == value)
                    return;
                _PC_CanItemDragCopiedCommand = value;
            }
        }

        #endregion FUNCTORS
        #endregion INTERNAL STATES

        #region METHODS

        #region PimsWorkspaceViewModel Method

        /// <summary>
        /// Forwards with false; the two-argument overload does not read the flag.
        /// </summary>
        public override bool RefreshContent(object data)
        {
            return RefreshContent(data, false);
        }

        /// <summary>
        /// Loads a TimetableItems model into this tab and returns false for anything else. The time
        /// properties are copied first, because the grid is then rebuilt from TotalClass * 6 slots
        /// starting at ClassStartIndex. A new ChangeLogger and an emptied ChangeLog drop any
        /// pending edits from the previous model.
        /// </summary>
        public override bool RefreshContent(object data, bool forceToCreateContentViewModel)
        {
            TimetableItems timetableItems = data as TimetableItems;
            if (timetableItems == null)
                return false;

            // Every later edit and save acts on this model instance.
            _currentTimetableItems = timetableItems;

            // A model without a TimeSetting skips this step, and the grid is then sized from the
            // previous property values.
            if (_currentTimetableItems != null)
                initialSetTimetableControlConfig(_currentTimetableItems.TimeSetting);

            // A new logger for each refresh discards pending changes for the old model, and
            // IsDataChanged reads false until the next edit.
            _changeLogger = new ChangeLogger(timetableItems);
            _changeLogger.ClearLog();

            // Makes sure the model has an empty ChangeLog: one is created if missing, otherwise
            // its three lists are cleared.
            if (_currentTimetableItems.ChangeLog == null)
            {
                _currentTimetableItems.ChangeLog = new TimetableItems.ChangeLogClass();
            }
            else
            {
                _currentTimetableItems.ChangeLog.Added.Clear();
                _currentTimetableItems.ChangeLog.Deleted.Clear();
                _currentTimetableItems.ChangeLog.Updated.Clear();
            }

            #region move to device view model

            // Only the half that matches IsDevice is refreshed; the other tab's grid stays as it
            // was.
            if (IsDevice == true)
            {
                IsDevicePimsGuideViewVisible = Visibility.Collapsed;
                IsDeviceTimetableVisible = Visibility.Visible;

                if (DeviceItemsSource != null)
                {
                    DeviceItemsSource.Clear();
                    // Example: DeviceTotalClass 9 and DeviceClassStartIndex 1 give 54 blank slots
                    // starting at class 1, and the model's items are then added onto them.
                    DeviceItemsSource.InitializeItems(DeviceTotalClass * 6, DeviceClassStartIndex);

                    if (timetableItems != null)
                    {
                        foreach (var item in timetableItems.Items)
                        {
                            DeviceItemsSource.AddItem(item as TimetableItem);
                        }
                    }
                }
            }
            #endregion
            #region move to pc view model
            else
            {
                // Collapsing the guide has no effect on the flags; it is the following Visible
                // that enables the PC commands.
                IsPCPimsGuideViewVisible = Visibility.Collapsed;
                IsPCTimetableVisible = Visibility.Visible;

                if (PCItemsSource != null)
                {
                    PCItemsSource.Clear();
                    // Sized the same way from the PC properties that
                    // initialSetTimetableControlConfig has just set.
                    PCItemsSource.InitializeItems(PCTotalClass * 6, PCClassStartIndex);

                    if (timetableItems != null)
                    {
                        foreach (var item in timetableItems.Items)
                        {
                            PCItemsSource.AddItem(item as TimetableItem);
                        }
                    }
                }
            }
            #endregion

            // Direct saving is enabled only for a PC tab whose service path ends in .stt, compared
            // without case. For example, "week.stt" gives STT and enables it, "week.ntf" disables
            // it, and a path without a dot compares the whole path and so disables it. The device
            // tab always ends with false.
            if (!IsDevice && CurrentService != null && CurrentService.FilePath != null)
            {
                string[] extension = CurrentService.FilePath.Split('.');
                if (extension[extension.Length - 1].ToUpper() != "STT")
                    SaveButtonActive = false;

                else
                    SaveButtonActive = true;
            }
            else
                SaveButtonActive = false;

            return true;
        }

        /// <summary>
        /// Pushes pending edits. Returns false when the logger shows no changes or a save throws,
        /// and true when there is no service or the save request was made.
        /// </summary>
        public override bool ApplyChange()
        {
            // An unchanged logger stops here, so saving twice without edits sends nothing the
            // second time.
            if (_changeLogger.IsChanged == false)
                return false;

            // Without a service there is nothing to save to, and the method still reports success.
            if (CurrentService == null)
                return true;

            try
            {
                // This branch copies the logger's added, deleted and updated lists into the
                // model's ChangeLog, and the time setting only if it changed, so the service
                // receives the change log together with the model.
                if (IsDevice || Device_CanSaveToDeviceCommand)
                {
                    if (_currentTimetableItems.ChangeLog == null)
                        _currentTimetableItems.ChangeLog = new TimetableItems.ChangeLogClass();
                    else
                        _currentTimetableItems.ChangeLog.Clear();

                    _currentTimetableItems.ChangeLog.Added.AddRange(_changeLogger.AddedList);
                    _currentTimetableItems.ChangeLog.Deleted.AddRange(_changeLogger.RemovedList);
                    _currentTimetableItems.ChangeLog.Updated.AddRange(_changeLogger.UpdatedList);
                    // An unchanged setting leaves ChangeLog.setting as Clear() left it.
                    if (_changeLogger.IsTimetableSettingChanged == true)
                        _currentTimetableItems.ChangeLog.setting = _changeLogger.TimeSettingItem;

                    CurrentService.RequestSaveData(_currentTimetableItems);
                }
                else if (!IsDevice && SaveButtonActive == true)
                {
                    // A PC tab on an .stt file saves the whole model through its service.
                    CurrentService.RequestSaveData(_currentTimetableItems);
                }
                else
                {
                    // Every other case goes through Save As, which proposes a new numbered file
                    // name.
                    SaveAsFileDialog();
                }
            }
            catch
            {
                // A failed request is only traced and reported as false.
                System.Diagnostics.Trace.WriteLine("[PhoneBook] RequestSaveData Failed..");
                return false;
            }
            return true;
        }

        public override void OnSelectionChanged()
        {
            base.OnSelectionChanged();
            bool Load = IsLoaded;
        }

        /// <summary>
        /// Saves through the current service only when one exists and the tab is Ready or
        /// ServiceBusy. A non-empty Password is assigned to the service after the request is made,
        /// and true is returned whenever the request was issued.
        /// </summary>
        public override bool SaveFile()
        {
            bool IsSaved = false;

            // Both a missing service and an unusable state show the same fixed message and return
            // false.
            if (CurrentService == null || (State != ServiceState.Ready && State != ServiceState.ServiceBusy))
            {
                WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, "No Opened Scheduler FIle");
                return false;
            }
            else
            {
                CurrentService.RequestSaveData(_currentTimetableItems);
            }

            // An empty or null Password leaves the service's InputPassword unchanged.
            if (Password != null && Password.Length > 0)
                CurrentService.InputPassword = Password;

            IsSaved = true;

            return IsSaved;
        }

        /// <summary>
        /// Shows the save dialog for the current model with the proposed name and model name.
        /// </summary>
        public override bool SaveAsFileDialog(string defaultFileName, string modelName)
        {
            return SaveFileDialogPopup(_currentTimetableItems, defaultFileName, modelName);
        }

        // 외부확장을 위한 별도의 함수 작성(저장시 모델명 입력을 포함하도록)
        public override bool SaveExternalDataAsFileDialog(string defaultFileName, string modelName, object saveItems)
        {
            // Builds the same numbered default name as SaveAsFileDialog(): the resource title
            // without line breaks, followed by a three-digit counter that increases until no such
            // .stt exists in the data folder. For example, if names ending in 001 and 002 exist,
            // the proposal ends in 003.
            TimetableItems tempItems = saveItems as TimetableItems;
            string path = _widget.PimsEnv._widgetDataPath;

            string _default = Res.TAB_MainTitle;
            // Removing the CR-LF pairs keeps a multi-line title usable as a single-line file name.
            _default = _default.Replace("\r\n", "");

            int i = 1;
            string tempFileName = _default + i.ToString("d3");
            // Only the widget data folder is checked, even when the dialog later opens in
            // _outFolderPath.
            while (System.IO.File.Exists(path + @"\" + tempFileName + ".stt"))
            {
                i += 1;
                tempFileName = _default + i.ToString("d3");
            }

            // The type check comes first in the &&, so input that is not a TimetableItems returns
            // false without showing a dialog.
            return (tempItems != null && SaveFileDialogPopup(tempItems, tempFileName, modelName));
        }

        protected override object GetContentData()
        {
            // Null before the first RefreshContent.
            return (_currentTimetableItems != null) ? _currentTimetableItems : null;
        }

        /// <summary>
        /// Performs no merge: the source is returned as it is and number is left unchanged.
        /// </summary>
        public override object MergeDatas(object srcData, object dstData, IPimsProfile deviceprofile, ref int number)
        {
            return srcData;
        }

        /// <summary>
        /// The getter reads the logger rather than _isDataChanged, so raising this property after
        /// an edit makes bindings query the logger again.
        /// </summary>
        public override bool IsDataChanged
        {
            get
            {
                // Before the first refresh there is no logger, and the tab reports no changes.
                if (_changeLogger == null)
                    return false;
                return _changeLogger.IsChanged;
            }
            set
            {
                // Setting false clears the log; setting true stores the flag, but the getter still
                // answers from the logger.
                if (value == false && _changeLogger != null)
                    _changeLogger.ClearLog();

                _isDataChanged = value;
                this.OnPropertyChanged("IsDataChanged");
            }
        }

        /// <summary>
        /// On the device tab, a NO_FILE error with the connection open resets the lock and change
        /// state, closes the progress display and shows the missing-file text. A NO_FILE error
        /// while the connection is not open is dropped without reaching the base handler. Every
        /// other event goes to the base class.
        /// </summary>
        public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            ServiceEventArgs ev = e as ServiceEventArgs;
            if (IsDevice && ev != null && ev.err == SerivceErrorReason.NO_FILE) // 삭제 된 경우.
            {
                // Only an opened connection triggers the reset; otherwise the method returns
                // without any further action.
                if (service.DeviceConnection.OpenState == OpenState.Opened)
                {
                    IsLocked = false;
                    // Setting false also clears the logger through the IsDataChanged setter.
                    IsDataChanged = false;

                    ProgressClose();
                    SetVisualMode();
                    // Replaces the guide text so the view explains that the device has no
                    // timetable file.
                    BodyText = Res.TAB_NotExistPimFile1 + " " + Res.TAB_NotExistPimFile2;
                    BodyText2 = "";
                    return;
                }
            }
            else
            {
                base.OnStateChangedHandler(service, state, e);
            }
        }

        #endregion PimsWorkspaceViewModel Method

        #region IMPLEMENTS
        /// <summary>
        /// Sets the selector and the five device Can... flags to one value. The add and delete
        /// flags are recomputed from the selection whenever CanExecute is queried, so for them this
        /// only sets a starting value.
        /// </summary>
        public void SetDeviceButtonsEnabled(bool IsEnabled)
        {
            if (IsEnabled == true)
            {
                IsDeviceComboBoxEnabled = true;
                Device_CanSaveToPCCommand = true;
                Device_CanAddSubjectCommand = true;
                Device_CanDeleteSubjectCommand = true;
                Device_CanTimeSettingCommand = true;
                Device_CanSaveToDeviceCommand = true;
            }
            else
            {
                IsDeviceComboBoxEnabled = false;
                Device_CanSaveToPCCommand = false;
                Device_CanAddSubjectCommand = false;
                Device_CanDeleteSubjectCommand = false;
                Device_CanTimeSettingCommand = false;
                Device_CanSaveToDeviceCommand = false;
            }
        }

        /// <summary>
        /// Mirrors the device version for the PC flags, except that disabling leaves
        /// PC_CanOpenFileCommand on. A file can therefore still be opened while the guide is shown,
        /// and opening one is what makes the PC timetable visible.
        /// </summary>
        public void SetPCButtonsEnabled(bool IsEnabled)
        {
            if (IsEnabled == true)
            {
                PC_CanSaveToDeviceCommand = true;
                PC_CanOpenFileCommand = true;
                PC_CanCloseFileCommand = true;
                PC_CanAddSubjectCommand = true;
                PC_CanDeleteSubjectCommand = true;
                PC_CanTimeSettingCommand = true;
                PC_CanSaveToPCCommand = true;
                PC_CanSaveAsToPCCommand = true;
            }
            else
            {
                PC_CanSaveToDeviceCommand = false;
                PC_CanCloseFileCommand = false;
                PC_CanAddSubjectCommand = false;
                PC_CanDeleteSubjectCommand = false;
                PC_CanTimeSettingCommand = false;
                PC_CanSaveToPCCommand = false;
                PC_CanSaveAsToPCCommand = false;
            }
        }

        /// <summary>
        /// Multi-block editor. The popup starts from a blank TimetableItem; on OK, the result's
        /// fields are written straight into each selected item, which is then logged. Occupied
        /// blocks share one overwrite prompt whose answer is reused.
        /// </summary>
        private void PopupTimetableEditSubject(List<TimetableItem> items)
        {
            TimetableEditSubject timetableEditSubjectWnd = new TimetableEditSubject();

            if (items.Count > 0)
            {
                // The blank item means the popup never shows the content of any selected block.
                TimetableEditSubjectViewModel timetableEditSubjectViewModel = new TimetableEditSubjectViewModel(new TimetableItem(), _currentTimetableItems.SupportTimetable,
                timetableEditSubjectWnd);
                timetableEditSubjectWnd.DataContext = timetableEditSubjectViewModel;

                SubFrame frame = new MessageBoxFrame(timetableEditSubjectWnd, ConstFactory.Instance.INSERT_SUBJECT);
                frame.IsResizable = true;
                frame.IsWidthResizable = false;
                frame.IsHeightResizable = true;
                timetableEditSubjectViewModel.SubFrameInstance = frame;

                // Shown modally; the view model's Result is read once the popup has closed.
                WidgetEventAgent.PopupSubFrame(TimetableWidget.MainView, frame, true);
                MessageBoxResult result = MessageBoxResult.None;

                // Cancel leaves the items, the logger and the counter untouched and raises
                // nothing.
                if (timetableEditSubjectViewModel.Result == MessageBoxResult.OK)
                {
                    // Every item filled from this popup gets the same SubjectId, one above the
                    // current PrimaryCount, so they count as one subject for apply-all edits.
                    TimetableTimeSettingItem primaryCountTimeSettingItem;
                    if (_changeLogger != null && _changeLogger.IsTimetableSettingChanged && IsDevice)
                        primaryCountTimeSettingItem = _changeLogger.TimeSettingItem.Clone() as TimetableTimeSettingItem;
                    else
                        primaryCountTimeSettingItem = _currentTimetableItems.TimeSetting.Clone() as TimetableTimeSettingItem;
                    // Example: PrimaryCount 5 with three blocks filled gives each block SubjectId
                    // 6 and leaves PrimaryCount at 8.
                    int primaryCount = primaryCountTimeSettingItem.PrimaryCount + 1;

                    // update changed item list
                    foreach (TimetableItem item in items)
                    {
                        if(item.UniqueID > 0)
                        {
                            if (result == MessageBoxResult.None)
                                result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.TAB_ConfirmDelete, "", MessageBoxOption.YesNo);

                            if (result != MessageBoxResult.Yes)
                                continue;
                        }

                        item.UniqueID = item.UniqueID;
                        item.Subject = timetableEditSubjectViewModel.ResultItem.Subject;
                        item.Content = timetableEditSubjectViewModel.ResultItem.Content;
                        item.Teacher = timetableEditSubjectViewModel.ResultItem.Teacher;
                        item.Classroom = timetableEditSubjectViewModel.ResultItem.Classroom;
                        item.Color = timetableEditSubjectViewModel.ResultItem.Color;
                        item.AlarmType = timetableEditSubjectViewModel.ResultItem.AlarmType;
                        item.AlarmValue = timetableEditSubjectViewModel.ResultItem.AlarmValue;
                        // Computed once before the loop, which is what groups all the filled
                        // blocks together.
                        item.SubjectId = primaryCount;

                        // Items with a positive UniqueID are logged as updates and the rest as
                        // additions.
                        if (item.UniqueID > 0)
                            _changeLogger.Update(item);
                        else
                            _changeLogger.Add(item);

                        // The counter rises for every written block, although all of them share
                        // one SubjectId.
                        primaryCountTimeSettingItem.PrimaryCount = primaryCountTimeSettingItem.PrimaryCount + 1;
                    }

                    // The device tab keeps the new count pending in the logger until ApplyChange;
                    // the PC tab writes it into the model right away.
                    if (IsDevice)
                        _changeLogger.TimeSettingItem = primaryCountTimeSettingItem;
                    else
                        _currentTimetableItems.TimeSetting = primaryCountTimeSettingItem;


                    // Bindings re-read the logger, which now holds the new entries.
                    OnPropertyChanged("IsDataChanged");
                }
            }
        }

        /// <summary>
        /// Single-block editor. A UniqueID of 0 means the block is empty, so OK inserts the result;
        /// otherwise OK updates it. Every accepted change is logged, and the subject counter moves
        /// through the same pending-or-model split as the multi-block editor.
        /// </summary>
        void PopupTimetableEditSubject(TimetableItem newItem)
        {
            // Decided from the block before the popup opens, so the choice does not depend on what
            // the popup does to the item.
            bool IsInsert = newItem.UniqueID == 0;
            TimetableEditSubject timetableEditSubjectWnd = new TimetableEditSubject();

            if (newItem != null)
            {
                TimetableEditSubjectViewModel timetableEditSubjectViewModel = new TimetableEditSubjectViewModel(newItem, _currentTimetableItems.SupportTimetable,
                 timetableEditSubjectWnd);
                timetableEditSubjectViewModel.CodePage = 949;
                timetableEditSubjectWnd.DataContext = timetableEditSubjectViewModel;
                SubFrame frame = new MessageBoxFrame(timetableEditSubjectWnd, ConstFactory.Instance.INSERT_SUBJECT);
                frame.IsResizable = true;
                frame.IsWidthResizable = false;
                frame.IsHeightResizable = true;
                timetableEditSubjectViewModel.SubFrameInstance = frame;
                // Shown modally; the result is read once the popup closes.
                WidgetEventAgent.PopupSubFrame(TimetableWidget.MainView, frame, true);

                // Cancel leaves everything unchanged.
                if (timetableEditSubjectViewModel.Result == MessageBoxResult.OK)
                {
                    TimetableTimeSettingItem primaryCountTimeSettingItem;
                    // The device tab starts from the logger's pending setting when one is pending,
                    // so repeated edits before applying keep counting from the latest
                    // PrimaryCount.
                    if (_changeLogger != null && _changeLogger.IsTimetableSettingChanged && IsDevice)
                        primaryCountTimeSettingItem = _changeLogger.TimeSettingItem.Clone() as TimetableTimeSettingItem;
                    else
                        primaryCountTimeSettingItem = _currentTimetableItems.TimeSetting.Clone() as TimetableTimeSettingItem;

                    // An insert gives the result a new SubjectId of PrimaryCount + 1, logs it when
                    // a logger exists, and adds it both to the model and to the grid.
                    if (IsInsert)
                    {
                        timetableEditSubjectViewModel.ResultItem.SubjectId = primaryCountTimeSettingItem.PrimaryCount + 1;
                        if(_changeLogger != null)
                            _changeLogger.Add(timetableEditSubjectViewModel.ResultItem);
                        primaryCountTimeSettingItem.PrimaryCount = primaryCountTimeSettingItem.PrimaryCount + 1;
                        // Unlike the multi-block editor, the insert also adds the item to the
                        // model itself.
                        _currentTimetableItems.Add(timetableEditSubjectViewModel.ResultItem);
                        CurrentIemsSource.AddItem(timetableEditSubjectViewModel.ResultItem);

                        if (IsDevice)
                            _changeLogger.TimeSettingItem = primaryCountTimeSettingItem;
                        else
                            _currentTimetableItems.TimeSetting = primaryCountTimeSettingItem;
                    }
                    else
                    {
                        // With a logger, the edit is recorded as an update; without one, the model
                        // item with the same UniqueID is replaced directly.
                        if (_changeLogger != null)
                        {
                            // Renaming a subject without apply-all moves the block to a new
                            // subject group. For example, with PrimaryCount 7, renaming "Math" to
                            // "Art" gives SubjectId 8 and raises PrimaryCount to 8. With apply-all
                            // the SubjectId is kept, so the group can still be found below.
                            if (timetableEditSubjectViewModel.ResultItem != null && timetableEditSubjectViewModel.ResultItem.Subject != null && newItem.Subject.CompareTo(timetableEditSubjectViewModel.ResultItem.Subject) != 0 && timetableEditSubjectViewModel.IsApplyAll == false)
                            {
                                timetableEditSubjectViewModel.ResultItem.SubjectId = primaryCountTimeSettingItem.PrimaryCount + 1;
                                primaryCountTimeSettingItem.PrimaryCount = primaryCountTimeSettingItem.PrimaryCount + 1;

                                if (IsDevice)
                                    _changeLogger.TimeSettingItem = primaryCountTimeSettingItem;
                                else
                                    _currentTimetableItems.TimeSetting = primaryCountTimeSettingItem;
                            }

                            // The setting is stored again even when the subject text did not
                            // change, which marks it as pending on the device tab.
                            _changeLogger.Update(timetableEditSubjectViewModel.ResultItem);
                            if (IsDevice)
                                _changeLogger.TimeSettingItem = primaryCountTimeSettingItem;
                            else
                                _currentTimetableItems.TimeSetting = primaryCountTimeSettingItem;
                        }
                        else
                        {
                            foreach (TimetableItem item in _currentTimetableItems.Items.NonEmptyItems)
                            {
                                if (item.UniqueID == timetableEditSubjectViewModel.ResultItem.UniqueID)
                                    item.Replace(timetableEditSubjectViewModel.ResultItem);
                            }
                        }

                        // Apply-all updates every non-empty model item that shares the result's
                        // SubjectId. Each one is cloned, keeps its own IsSaved, takes the new
                        // text, colour and alarm fields, and is logged as an update; the model
                        // items themselves are not assigned.
                        if (timetableEditSubjectViewModel.IsApplyAll)
                        {
                            int subjectId = (int)timetableEditSubjectViewModel.ResultItem.SubjectId;
                            for (int i = 0; i < _currentTimetableItems.Items.NonEmptyItems.Count; i++)
                            {
                                // The SubjectId is compared on the clone, which carries the same
                                // value as the model item.
                                TimetableItem item = (TimetableItem)_currentTimetableItems.Items.NonEmptyItems[i].Clone();
                                if (item.SubjectId == subjectId)
                                {
                                    item.IsSaved = _currentTimetableItems.Items.NonEmptyItems[i].IsSaved;
                                    item.Subject = timetableEditSubjectViewModel.ResultItem.Subject;
                                    item.Teacher = timetableEditSubjectViewModel.ResultItem.Teacher;
                                    item.Content = timetableEditSubjectViewModel.ResultItem.Content;
                                    item.Classroom = timetableEditSubjectViewModel.ResultItem.Classroom;
                                    item.Color = timetableEditSubjectViewModel.ResultItem.Color;
                                    item.AlarmType = timetableEditSubjectViewModel.ResultItem.AlarmType;
                                    item.AlarmValue = timetableEditSubjectViewModel.ResultItem.AlarmValue;
                                    _changeLogger.Update(item);
                                }
                            }
                        }
                    }
                    OnPropertyChanged("IsDataChanged");
                }
            }
        }

        /// <summary>
        /// Opens the time-setting popup for the current model and returns early when there is no
        /// model or no setting. On OK, the grid is rebuilt from a clone of the result. The device
        /// tab then keeps the result pending in the logger, while the PC tab writes it into the
        /// model and gives the logger a blank setting.
        /// </summary>
        private void PopupTimetableTimeSetting(TimetableTimeSettingItem info)
        {
            // Guards the popup itself; callers read _currentTimetableItems.TimeSetting before
            // calling.
            if (_currentTimetableItems == null || _currentTimetableItems.TimeSetting == null)
                return;

            TimetableTimeSetting timetableTimeSettingdWnd = new TimetableTimeSetting();
            // Only the device tab hands over its logger, so only there can the popup see the
            // pending setting.
            TimetableTimeSettingViewModel timetableTimeSettingViewModel = new TimetableTimeSettingViewModel(_currentTimetableItems, IsDevice ? _changeLogger : null);

            timetableTimeSettingdWnd.DataContext = timetableTimeSettingViewModel;
            SubFrame frame = new MessageBoxFrame(timetableTimeSettingdWnd, ConstFactory.Instance.INSERT_TimeSetting);

            timetableTimeSettingViewModel.SubFrameInstance = frame;

            WidgetEventAgent.PopupSubFrame(TimetableWidget.MainView, frame, true);

            // A missing logger skips the whole apply step, including the grid rebuild.
            if (timetableTimeSettingViewModel.Result == MessageBoxResult.OK && _changeLogger != null)
            {
                // Runs before the PC branch replaces TimeSetting, because
                // SetTimetableControlConfig compares the new StartClass with the model's current
                // one to decide how to shift the rows.
                SetTimetableControlConfig(timetableTimeSettingViewModel.ResultItem.Clone() as TimetableTimeSettingItem);

                if (IsDevice)
                    _changeLogger.TimeSettingItem = timetableTimeSettingViewModel.ResultItem;
                else
                {
                    // The PC tab keeps its setting in the model, and the logger gets a fresh empty
                    // setting instead.
                    _changeLogger.TimeSettingItem = new TimetableTimeSettingItem();
                    _currentTimetableItems.TimeSetting = timetableTimeSettingViewModel.ResultItem;
                }
            }
            // Raised even when the popup was cancelled; the getter still answers from the logger.
            OnPropertyChanged("IsDataChanged");
        }

        /// <summary>
        /// Applies a new time setting to the bound properties and rebuilds the grid. A new list of
        /// (EndClass - StartClass + 1) * 6 slots is filled from the old one, shifted by six slots
        /// when the first class changes. For example, going from StartClass 0 to 1 copies old slot
        /// i + 6 to new slot i, dropping the class-0 row; the reverse copies old slot i to new slot
        /// i + 6, leaving the first six blank.
        /// </summary>
        void SetTimetableControlConfig(TimetableTimeSettingItem setting)
        {
            if (setting == null)
                return;

            // A StartTime that fails to parse leaves DateTime.MinValue, so the start hour and
            // minute become 0.
            DateTime.TryParse(setting.StartTime, out DateTime startTime);

            if (IsDevice) // is Device
            {
                DeviceClassDuration = setting.LessonMinutes;
                DeviceClassStartHour = startTime.Hour;
                DeviceClassStartMinute = startTime.Minute;
                DeviceClassStartIndex = setting.StartClass;
                // Example: StartClass 1 and EndClass 9 give 9 classes.
                DeviceTotalClass = setting.EndClass - setting.StartClass + 1;
                DeviceLunchDuration = setting.LunchMinute;
                DeviceLunchClass = setting.LunchClass;
                DeviceBreakTime = setting.BreakMinutes;
            }
            else // is PC
            {
                PCClassDuration = setting.LessonMinutes;
                PCClassStartHour = startTime.Hour;
                PCClassStartMinute = startTime.Minute;
                PCClassStartIndex = setting.StartClass;
                PCTotalClass = setting.EndClass - setting.StartClass + 1;
                PCLunchDuration = setting.LunchMinute;
                PCLunchClass = setting.LunchClass;
                PCBreakTime = setting.BreakMinutes;
            }

            // The new model only holds the rebuilt item list; the setting and palette are carried
            // on it but only its Items are kept afterwards.
            TimetableItems newItems = new TimetableItems();
            newItems.Items.InitializeItems((setting.EndClass - setting.StartClass + 1) * 6, setting.StartClass);
            newItems.TimeSetting = setting;
            // The supported palette is taken from the current model, so colour choices stay the
            // same after the rebuild.
            newItems.SupportTimetable = _currentTimetableItems.SupportTimetable;

            for (int index = 0; index < newItems.Items.Count; index++)
            {
                // Only the direction of the change is checked, so any change in StartClass moves
                // the rows by exactly six slots.
                if (setting.StartClass > _currentTimetableItems.TimeSetting.StartClass)
                {
                    // The bound on the old list stops the copy where that list ends, and the
                    // remaining new slots keep their defaults.
                    if (index + 6 < _currentTimetableItems.Items.Count )
                        newItems.Items[index] = _currentTimetableItems.Items[index + 6];
                }
                else if (setting.StartClass < _currentTimetableItems.TimeSetting.StartClass)
                {
                    // Both bounds are checked, so the target never runs past the new list and the
                    // source never past the old one.
                    if (index + 6 < newItems.Items.Count && index < _currentTimetableItems.Items.Count)
                        newItems.Items[index + 6] = _currentTimetableItems.Items[index];
                }
                else if(index < _currentTimetableItems.Items.Count)
                {
                    newItems.Items[index] = _currentTimetableItems.Items[index];
                }
                // else keep default value
            }

            // The bound collection is reset to the new size, and the model adopts the new list.
            CurrentIemsSource.InitializeItems((setting.EndClass - setting.StartClass + 1) * 6, setting.StartClass);
            _currentTimetableItems.Items = newItems.Items;

            // Only non-empty items are added back, onto the blank slots that InitializeItems
            // created.
            foreach (var item in newItems.Items.NonEmptyItems)
            {
                CurrentIemsSource.AddItem(item as TimetableItem);
            }
        }

        /// <summary>
        /// Copies a setting into the bound properties only, without touching the grid;
        /// RefreshContent calls it and then builds the grid from those properties.
        /// </summary>
        void initialSetTimetableControlConfig(TimetableTimeSettingItem setting)
        {
            if (setting == null)
                return;

            // An unparsable StartTime gives a start of 0:00 here as well.
            DateTime.TryParse(setting.StartTime, out DateTime startTime);

            if (IsDevice) // is Device
            {
                DeviceClassDuration = setting.LessonMinutes;
                DeviceClassStartHour = startTime.Hour;
                DeviceClassStartMinute = startTime.Minute;
                DeviceClassStartIndex = setting.StartClass;
                DeviceTotalClass = setting.EndClass - setting.StartClass + 1;
                DeviceLunchDuration = setting.LunchMinute;
                DeviceLunchClass = setting.LunchClass;
                DeviceBreakTime = setting.BreakMinutes;
            }
            else // is PC
            {
                PCClassDuration = setting.LessonMinutes;
                PCClassStartHour = startTime.Hour;
                PCClassStartMinute = startTime.Minute;
                PCClassStartIndex = setting.StartClass;
                PCTotalClass = setting.EndClass - setting.StartClass + 1;
                PCLunchDuration = setting.LunchMinute;
                PCLunchClass = setting.LunchClass;
                PCBreakTime = setting.BreakMinutes;
            }
        }

        /// <summary>
        /// Proposes the first free numbered .stt name in the widget data folder. On the device tab
        /// it passes the service display name as the model name; the PC tab passes null.
        /// </summary>
        private void SaveAsFileDialog()
        {
            string path = _widget.PimsEnv._widgetDataPath;

            string _default = Res.TAB_MainTitle;
            _default = _default.Replace("\r\n", "");

            int i = 1;
            string tempFileName = _default + i.ToString("d3");
            // Example: with only the name ending in 001 present, the loop stops at 002.
            while (System.IO.File.Exists(path + @"\" + tempFileName + ".stt"))
            {
                i += 1;
                tempFileName = _default + i.ToString("d3");
            }
            // CurrentService must be set on the device tab, because its DisplayName is read here.
            string modelName = (IsDevice) ? CurrentService.DisplayName : null;
            SaveAsFileDialog(tempFileName, modelName);
        }

        /// <summary>
        /// Shows the save dialog and saves saveData to the chosen file. Returns false for null
        /// data, a cancelled dialog, an empty name, a refused write or an exception. The dialog
        /// starts in _outFolderPath when it is set and in the widget data path otherwise, and that
        /// folder is created if missing.
        /// </summary>
        private bool SaveFileDialogPopup(TimetableItems saveData, string defaultFileName, string modelName)
        {
            if (saveData == null)
                return false;

            string filepath = "";
            string strPath = "";
            // A null or empty _outFolderPath both select the widget data path.
            if (_outFolderPath != null && _outFolderPath.Length > 0)
                strPath = _outFolderPath;
            else
                strPath = _widget.PimsEnv._widgetDataPath;

            string password = "";

            if (!System.IO.Directory.Exists(strPath))
            {
                System.IO.Directory.CreateDirectory(strPath);
            }

            // Only .stt is offered, and the password field starts empty each time.
            CustomSaveFileWindow fileWindow = new CustomSaveFileWindow();
            fileWindow.Filter = "Timetable files (*.stt)|*.stt";
            FileWindow.InitialDirectory = strPath;
            fileWindow.InitialFileName = defaultFileName;
            fileWindow.Password = "";
            MessageBoxFrame frame = new MessageBoxFrame(fileWindow, Res.TAB_DevInfo_SaveTitle);
            WidgetEventAgent.PopupSubFrame(TimetableWidget.MainView, frame, true);

            // Any result other than OK aborts before a file service is created.
            if (frame.ReturnMessageBoxResult != MessageBoxResult.OK)
            {
                return false;
            }

            // An OK with no file name is treated like a cancel.
            if (fileWindow.FileName == null || fileWindow.FileName == string.Empty)
                return false;

            password = fileWindow.Password;
            filepath = fileWindow.FileName;

            FileInfo info = new FileInfo(fileWindow.FileName);

            // An existing read-only file triggers a Yes/No prompt. Yes clears the read-only flag;
            // a failure to clear it is only traced, and the save still goes ahead.
            if (info.Exists == true)
            {
                if (info.IsReadOnly == true)
                {
                    try
                    {
                        if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CMN_CheckReadOnlyFile, Res.TAB_MainTitle, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                        {
                            info.IsReadOnly = false;
                        }
                    }
                    catch (Exception)
                    {
                        System.Diagnostics.Trace.WriteLine("[Timetable] Serialize Fail..Exception (fileinfo.IsReadOnly = false;)..");
                    }
                }
            }

            // Creates a local file service for the chosen path, carrying the model name, the tab
            // kind and the password.
            IService deviceservice = _serviceProvider.CreateLocalFileService(PROFILECATEGORY_DEVICE.TIMETABLE, filepath, modelName, IsDevice, password);

            // The device tab does not write the file itself. It raises a save request with the new
            // file service and a CloneItems copy of the data, and returns true unless raising the
            // request throws.
            if (IsDevice)
            {
                try
                {
                    var args = new LocalSaveEventArgs();
                    args.action = ActionType.SaveData;
                    args.service = deviceservice;
                    args.password = password;
                    // The listener receives a copy, so the tab's own model is not handed out.
                    args.data = saveData.CloneItems() as TimetableItems;
                    this.RaiseRequestActionEvent(args);
                }
                catch
                {
                    Log("[Timetable] RequestSaveData Failed..");
                    return false;
                }
            }
            else
            {
                try
                {
                    bool useSecurity = false;
                    // The PC tab writes through the new service. A non-empty dialog password
                    // becomes the tab's Password and the service's InputPassword; an empty one
                    // clears both.
                    if (password != null && password.Length > 0)
                    {
                        useSecurity = true;
                        Password = password;
                        deviceservice.InputPassword = password;
                    }
                    else
                    {
                        useSecurity = false;
                        Password = string.Empty;
                        deviceservice.InputPassword = string.Empty;
                    }

                    // The result is checked only for the two failure reasons below.
                    SaveFailReason result = deviceservice.RequestSaveData(saveData);

                    // Missing write permission and a read-only file each get their own message and
                    // return false; any other result counts as saved.
                    if (result == SaveFailReason.NO_WRITE_PERMISSON)
                    {
                        WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, Res.CDB_ERR_UNAUTHORITY);
                        return false;
                    }
                    else if (result == SaveFailReason.FILE_READ_ONLY)
                    {
                        WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, Res.CMN_AlertFileSaveState);
                        return false;
                    }

                    // After a successful PC save the tab adopts the new service, clears its
                    // pending changes, and marks itself locked exactly when a password was set.
                    if (!IsDevice)
                    {
                        IsDataChanged = false;
                        CurrentService = deviceservice;

                        if (useSecurity)
                            IsLocked = true;
                        else
                            IsLocked = false;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are traced with their details and reported as false.
                    System.Diagnostics.Trace.WriteLine("[Timetable][Save AS] RequestSaveData Failed.." + ex.ToString());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes every selected block with a positive UniqueID from the current tab. Each one is
        /// logged as removed, and a blank item built from the same RecordIndex is added to the
        /// grid, as cut does for a single block. Empty selected blocks are skipped.
        /// </summary>
        private void DeleteItmes()
        {
            if (DeviceItemsSource.SelectedItems.FindAll(item => item.UniqueID > 0).Count < 0)
            {
                WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, Res.TAB_Delete_subjects, Res.CTM_Delete, MessageBoxOption.OK);
                return;
            }

            // The removals follow CurrentIemsSource, so on the PC tab the PC selection is deleted.
            foreach (var deItem in CurrentIemsSource.SelectedItems.FindAll(item => item.UniqueID > 0))
            {
                _changeLogger.Remove(deItem);
                double recordIndex = deItem.RecordIndex;
                // The blank item keeps the block's position in the grid available for later
                // inserts.
                CurrentIemsSource.AddItem(new TimetableItem(recordIndex));
            }
            OnPropertyChanged("IsDataChanged");
        }

        /// <summary>
        /// Runs the password change popup. INPUTDATA unlocks the tab, tells the user, clears the
        /// service password and flags the logger. INPUTPASSWORD asks for a new password and, if one
        /// is entered, stores it on the tab and the service and flags the logger.
        /// </summary>
        public void SetLockRelease()
        {
            PasswordChangePopup.PasswordChangeType result = PasswordChangePopup.PasswordChangePopupWindow(TimetableWidget.MainView, Password);
            // The current Password is passed in so the popup can compare it with what the user
            // types.
            if (result == PasswordChangePopup.PasswordChangeType.INPUTDATA)
            {
                IsLocked = false;
                WidgetEventAgent.MessageBoxPopup(TimetableWidget.MainView, TypedMessagePanel.MessageType.Warning, string.Format(Res.PHB_ReleasePassword, CurrentService.DisplayName), Res.PHB_ReleasePasswordTitle, MessageBoxOption.OK);
                CurrentService.InputPassword = null;
                _changeLogger.IsChangedPassword = true;
            }
            else if (result == PasswordChangePopup.PasswordChangeType.INPUTPASSWORD)
            {
                // An empty or cancelled entry leaves the password and the logger unchanged.
                string newpassword = PasswordApplyPopup.PasswordApplyPopupWindow(TimetableWidget.MainView, CurrentService.FileName);
                if (!string.IsNullOrEmpty(newpassword))
                {
                    Password = newpassword;
                    CurrentService.InputPassword = Password;
                    _changeLogger.IsChangedPassword = true;
                }
            }
            // Raised in every case so bindings re-read the logger's change state.
            OnPropertyChanged("IsDataChanged");
        }
        #endregion

        #endregion
    }
}
