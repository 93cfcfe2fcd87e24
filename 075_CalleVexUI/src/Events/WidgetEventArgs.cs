using System.Windows;
using CalleVex.UI.Controls;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Collections.ObjectModel;

namespace CalleVex.UI.Events
{
    /// <summary>
    /// Widget Event Args Default Class
    /// </summary>
    public class WidgetEventArgs : RoutedEventArgs
    {		
        /// <summary>
        /// Gets or sets the name of the event.
        /// </summary>
        /// <value>The name of the event.</value>
        public WidgetEventName EventName { get; set; }

        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
        /// <value>The destination.</value>
        public WidgetEventDestination Destination { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is broadcast.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is broadcast; otherwise, <c>false</c>.
        /// </value>
        public bool IsBroadcast { get; set; }
    }
    /// <summary>
    /// Popup Setting Widget Event Args Class
    /// </summary>
    public class PopupSettingEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Backing field with no setter, so the tab chosen at construction cannot be changed by
        /// handlers that receive this instance.
        /// </summary>
        private SettingTabList _firstViewTab;

        /// <summary>
        /// Gets the settring widget first view tab.
        /// </summary>
        /// <value>The first view tab.</value>
        public SettingTabList FirstViewTab
        {
            // Read-only on purpose: the tab is fixed by the constructor argument, and a handler
            // that needs another tab has to raise a new PopupSettingEventArgs.
            get
            {
                return _firstViewTab;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupSettingEventArgs"/> class.
        /// </summary>
        /// <param name="popupTab">The popup tab.</param>
        public PopupSettingEventArgs(SettingTabList popupTab)
        {
            
            // The name and destination are set here, so callers only pass the tab. Routing relies
            // on these two values, so a handler that reassigns them sends the event elsewhere.
            this.EventName = WidgetEventName.PopupSettingWidget;
            // Always MainStage; IsBroadcast keeps its default of false, so this event goes only to
            // the main stage.
            this.Destination = WidgetEventDestination.MainStage;
            // Stored as given, with no check; any SettingTabList value, including the enum's
            // default, is passed on unchanged.
            this._firstViewTab = popupTab;
        }
    }
    /// <summary>
    /// Widget Dock changed Event Args Class
    /// </summary>
    public class WidgetDockChangedEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the index of the stage.
        /// </summary>
        /// <value>The index of the stage.</value>
        public int StageIndex { get; set; }
    }
    /// <summary>
    /// Popup Alert Message Event Args  Class
    /// </summary>
    public class PopupAlertMessageEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to 
        /// [minimize status popup].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [minimize status popup]; otherwise, <c>false</c>.
        /// </value>
        public bool MinimizeStatusPopup { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupAlertMessageEventArgs"/> class.
        /// </summary>
        public PopupAlertMessageEventArgs()
        {
            // Destination and name are fixed here, so a caller only fills in Message. Changing
            // either one after construction changes where the alert goes.
            Destination = WidgetEventDestination.MainStage;
            // Handlers tell this type apart by EventName, so this value has to stay
            // PopupAlertMessage for the alert to be shown.
            EventName = WidgetEventName.PopupAlertMessage;

            // Defaults to true, so a sender that wants the status popup left as it is must set
            // this to false explicitly after construction.
            MinimizeStatusPopup = true;
        }
    }
    /// <summary>
    /// CTM Monitoring  Folder Event Args Class
    /// </summary>
    public class CTMMonitoringFolderEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is pause.
        /// </summary>
        /// <value><c>true</c> if this instance is pause; otherwise, <c>false</c>.</value>
        public bool IsPause { get; set; }
    }
    /// <summary>
    /// GARTENIX Login Event Args Class
    /// </summary>
    public class GARTENIXLoginEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        public string UserId { get; set; }
    }
    /// <summary>
    /// FileWidgetEventArgs Event args Class
    /// </summary>
    public class FileWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the file paths.
        /// </summary>
        /// <value>The file paths.</value>
        public string[] FilePaths { get; set; }
    }

    /// <summary>
    /// SpecialPageNavigateEventArgs Event args Class
    /// </summary>
    public class SpecialPageNavigateEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the song title.
        /// </summary>
        /// <value>The song title.</value>
        public string SongTitle { get; set; }
    }

    /// <summary>
    /// AlbumWidget Event Args Class
    /// </summary>
    public class AlbumWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the album ID.
        /// </summary>
        /// <value>The album ID.</value>
        public int AlbumID { get; set; }

        /// <summary>
        /// Gets or sets the name of the album.
        /// </summary>
        /// <value>The name of the album.</value>
        public string AlbumName { get; set; }

        /// <summary>
        /// Gets or sets the first play file.
        /// </summary>
        /// <value>The first play file.</value>
        public string FirstPlayFile { get; set; }
    }

    /// <summary>
    /// Multiple AlbumWidget EventArgs Class
    /// </summary>
    public class MultipleAlbumWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the album ID list.
        /// </summary>
        /// <value>The album ID list.</value>
        public int[] AlbumIDList { get; set; }
    }

    /// <summary>
    /// SubFrame Widget Event Args
    /// </summary>
    public class PopupSubFrameWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the sub frame.
        /// </summary>
        /// <value>The sub frame.</value>
        public SubFrame SubFrame
        {
            // Null unless the sender assigns it; the subclasses that carry memo, task, calendar,
            // timetable and other items all inherit this slot.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is modal.
        /// </summary>
        /// <value><c>true</c> if this instance is modal; otherwise, <c>false</c>.</value>
        public bool IsModal
        {
            // Defaults to false, so a sub frame opens non-modal unless the sender asks otherwise.
            get;
            set;
        }
    }

    /// <summary>
    /// Base Popup Widget Event Args
    /// </summary>
    public class PopupWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the name of the assembly.
        /// </summary>
        /// <value>The name of the assembly.</value>
        public string WidgetNamespace
        {
            // A plain string that names the widget to open. It is not checked here, so a
            // misspelled value only fails where the receiver resolves it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the widget argument.
        /// </summary>
        /// <value>The argument.</value>
        public string WidgetArgument
        {
            // Free-form text for the target widget; this type gives it no format, and it is null
            // when unset.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the optional device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice iDevice
        {
            // Lower-case name kept as it stands. Several subclasses also declare their own Device
            // property, so the two can hold different objects and a receiver must read the one it
            // expects.
            get;
            set;
        }
    }

    /// <summary>
    /// Device Property Event Args
    /// </summary>
    public class DevicePropertyEventArgs : PopupWidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device ID.</value>
        public int DeviceSequence { get; set; }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }
    }

    /// <summary>
    /// Device Mode Change Event Args
    /// </summary>
    public class DeviceModeChangeEventArgs : PopupWidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device ID.</value>
        public int DeviceSequence { get; set; }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }
    }
    /// <summary>
    /// Device Browser Event Args
    /// </summary>
    public class DeviceBrowserEventArgs : PopupWidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device list.
        /// </summary>
        /// <value>The device list.</value>
        public DeviceListStackPanel DeviceList
        {
            // Holds a reference to a live UI panel, so handlers that change it change the panel
            // shown on screen.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }

        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public string DisplayName
        {
            // Null by default, unlike InitPath, which starts as an empty string.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the init path.
        /// </summary>
        /// <value>The init path.</value>
        public string InitPath
        {
            // Never null unless a caller assigns null, because the backing field starts as an
            // empty string.
            get { return _initPath; }
            set { _initPath = value; }
        }

        /// <summary>
        /// Gets or sets the selection list.
        /// </summary>
        /// <value>The selection list.</value>
        public ObservableCollection<string> SelectionList
        {
            // Starts as an empty collection, so receivers can add to it without a null check
            // unless a sender replaces it with null.
            get { return _selectionList; }
            set { _selectionList = value; }
        }

        /// <summary>
        /// Empty string rather than null, so an unset path reads as "".
        /// </summary>
        private string _initPath = "";
        /// <summary>
        /// A new collection for each instance, so two event args never share one selection list.
        /// </summary>
        private ObservableCollection<string> _selectionList = new ObservableCollection<string>();
    }
    /// <summary>
    /// My Computer Event Args
    /// </summary>
    public class MyComputerEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the init path.
        /// </summary>
        /// <value>The init path.</value>
        public string InitPath
        {
            // Same pattern as DeviceBrowserEventArgs: empty by default and null only if null is
            // assigned.
            get { return _initPath; }
            set { _initPath = value; }
        }

        /// <summary>
        /// Gets or sets the selection list.
        /// </summary>
        /// <value>The selection list.</value>
        public ObservableCollection<string> SelectionList
        {
            // A setter is exposed, so a sender can hand over its own collection, and later changes
            // to it are then seen by both sides.
            get { return _selectionList; }
            set { _selectionList = value; }
        }

        /// <summary>
        /// An empty string marks no starting path.
        /// </summary>
        private string _initPath = "";
        /// <summary>
        /// Created per instance, so no selection state carries over between events.
        /// </summary>
        private ObservableCollection<string> _selectionList = new ObservableCollection<string>();
    }

    /// <summary>
    /// Firmware Upgrade Event Args
    /// </summary>
    public class FirmwareUpgradeEventArgs : PopupWidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FirmwareUpgradeEventArgs"/> is popuped.
        /// </summary>
        /// <value><c>true</c> if popuped; otherwise, <c>false</c>.</value>
        public bool Popuped { get; set; }
        
        
    }

    /// <summary>
    /// IsWidgetPopupEventArgs class
    /// </summary>
    public class IsWidgetPopupEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the name of the assembly.
        /// </summary>
        /// <value>The name of the assembly.</value>
        public string WidgetNamespace
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is popup.
        /// </summary>
        /// <value><c>true</c> if this instance is popup; otherwise, <c>false</c>.</value>
        public bool IsPopup
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Memo list size change Event Args
    /// </summary>
    public class MemoWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width
        {
            // A plain int with no range check; it defaults to 0 when the sender does not set it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height
        {
            // Defaults to 0 like Width; negative values are not rejected here.
            get;
            set;
        }
        
    }

    /// <summary>
    /// Task list size change Event Args
    /// </summary>
    public class TaskWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width
        {
            // Same size contract as MemoWidgetEventArgs: no validation, and 0 when unset.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height
        {
            // Not clamped; the value is passed on exactly as the sender supplied it.
            get;
            set;
        }

    }

    /// <summary>
    /// File Transfer Event Args
    /// </summary>
    public class FileTransferEventArgs : WidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the file items.
        /// </summary>
        /// <value>The file items.</value>
        public IFile_[] FileItems { get; set; }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device
        {
            // This class derives from WidgetEventArgs, not PopupWidgetEventArgs, so it has no
            // iDevice property and this is its only device slot.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection
        {
            // Null unless assigned; the interface contract comes from IDeviceWidgetEventArgs.
            get;
            set;
        }
        
    }
    /// <summary>
    /// Device Progress Event Args
    /// </summary>
    public class DeviceProgressEventArgs : PopupWidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// The data transfer window
        /// </summary>
        public DataTransferWindow dataTransferWindow;

        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device ID.</value>
        public int DeviceSequence { get; set; }

        /// <summary>
        /// Gets or sets the visible device property callback.
        /// </summary>
        /// <value>The visible device property callback.</value>
        public DeviceIconCtrl.VisibleDevicePropertyDelegate VisibleDevicePropertyCallback
        {
            // A delegate the receiver may call back on the sender's device icon; it is null when
            // unset, so callers must check before invoking.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }
    }

    /// <summary>
    /// Download Transfer Event Args
    /// </summary>
    public class DownloadTransferEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the file paths.
        /// </summary>
        /// <value>The file paths.</value>
        public string[] FilePath { get; set; }

        /// <summary>
        /// Gets or sets the Targetdevice.
        /// </summary>
        /// <value>The device.</value>
        public System.Collections.Generic.List<int> DeviceID { get; set; }
        /// <summary>
        /// Gets or sets the TargetDeviceSubID.
        /// </summary>
        public System.Collections.Generic.List<int> DeviceSubID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is delete.
        /// </summary>
        /// <value><c>true</c> if this instance is delete; otherwise, <c>false</c>.</value>
        public bool IsSourceDelete
        {
            // Defaults to false, so the source files are kept unless the sender sets this.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Targeted Path.
        /// </summary>
        public string TargetPath
        {
            // Null when unset; no default path is supplied here.
            get;
            set;
        }

    }

    /// <summary>
    /// Download Message Event Args
    /// </summary>
    public class DownloadMsgEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the content ID_ list.
        /// </summary>
        /// <value>The content ID_ list.</value>
        public System.Collections.Generic.List<string> ContentID_List { get; set; }

        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device ID.</value>
        public int DeviceID { get; set; }

        /// <summary>
        /// Gets or sets the type of the drag item.
        /// </summary>
        /// <value>The type of the drag item.</value>
        public string DragItemType { get; set; }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        /// <value>The type of the content.</value>
        public string ContentType { get; set; }

        /// <summary>
        /// Gets or sets the download location.
        /// </summary>
        /// <value>The download location.</value>
        public string DownloadLocation { get; set; }

        /// <summary>
        /// Gets or sets the type of the savebox.
        /// </summary>
        /// <value>The type of the savebox.</value>
        public string SaveboxType { get; set; }

        /// <summary>
        /// Gets or sets the album total song count.
        /// </summary>
        /// <value>The album total song count.</value>
        public int AlbumTotalSongCount { get; set; }

        /// <summary>
        /// Gets or sets the my computer direct drag download.
        /// </summary>
        /// <value>The my computer direct drag download.</value>
        public string MyComputerDirectDragDownload { get; set; }

        /// <summary>
        /// Gets or sets the Targeted Path.
        /// </summary>
        public string TargetPath
        {
            // Null unless set; this is a separate property from DownloadLocation, and the two are
            // not linked here.
            get;
            set;
        }
    }

    /// <summary>
    /// Delete group item widget event argements
    /// </summary>
    public class DeleteGroupItemWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>The group.</value>
        public PhoneBookGroupItem Group { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [del mode].
        /// </summary>
        /// <value><c>true</c> if [del mode]; otherwise, <c>false</c>.</value>
        public bool DelMode { get; set; }       
    }
    /// <summary>
    /// Message Sender Phonebook item register widget event argements
    /// </summary>
    public class MessageSenderPhonebookItemRegister : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is widget popuped.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is widget popuped; otherwise, <c>false</c>.
        /// </value>
        public bool IsWidgetPopuped { get; set; }
        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device ID.</value>
        public int deviceID { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public PhonebookItem data { get; set; }
        /// <summary>
        /// Gets or sets the data list.
        /// </summary>
        /// <value>The data list.</value>
        public PhonebookItems dataList { get; set; }
    }
    /// <summary>
    /// Memo Address Widget Event Args
    /// </summary>
    public class MemoAddressWidgetEventArgs : PopupSubFrameWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the MEMO item.
        /// </summary>
        /// <value>The MEMO item.</value>
        public MemoItem MEMOItem { get; set; }

        /// <summary>
        /// Gets or sets the store mode.
        /// </summary>
        /// <value>The store mode.</value>
        public bool StoreMode { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is new item.
        /// </summary>
        /// <value><c>true</c> if this instance is new item; otherwise, <c>false</c>.</value>
        public bool IsNewItem { get; set; }
    }
    /// <summary>
    /// Task Address Widget Event Args
    /// </summary>
    public class TaskAddressWidgetEventArgs : PopupSubFrameWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the TASK item.
        /// </summary>
        /// <value>The TASK item.</value>
        public TaskItem TASKItem { get; set; }

        /// <summary>
        /// Gets or sets the store mode.
        /// </summary>
        /// <value>The store mode.</value>
        public bool StoreMode { get; set; }
    }

    /// <summary>
    /// Data Cast Setting Widget Event Args
    /// </summary>
    public class DataCastSettingWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the cast item.
        /// </summary>
        /// <value>The cast item.</value>
        public CastItem CastItem { get; set; }

        /// <summary>
        /// Gets or sets the store mode.
        /// </summary>
        /// <value>The store mode.</value>
        public bool StoreMode { get; set; }
    }

    /// <summary>
    /// CalendarWidget Event Args Class
    /// </summary>
    public class CalendarWidgetEventArgs : PopupSubFrameWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the CALENDAR data.
        /// </summary>
        /// <value>The CALENDAR data.</value>
        public CalendarItem CALENDARData { get; set; }
        /// <summary>
        /// Gets or sets the contents.
        /// </summary>
        /// <value>The contents.</value>
        public string Contents { get; set; }
        /// <summary>
        /// Gets or sets the store mode.
        /// </summary>
        /// <value>The store mode.</value>
        public bool StoreMode { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is new item.
        /// </summary>
        /// <value><c>true</c> if this instance is new item; otherwise, <c>false</c>.</value>
        public bool IsNewItem { get; set; }
    }

    /// <summary>
    /// Cast Group Item Widget Event Args
    /// </summary>
    public class CastGroupItemWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the group item.
        /// </summary>
        /// <value>The group item.</value>
        public CastGroupItem GroupItem { get; set; }
    }

    /// <summary>
    /// TimetableWidget Event Args Class
    /// </summary>
    public class TimetableWidgetEventArgs : PopupSubFrameWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the time table item.
        /// </summary>
        /// <value>The time table item.</value>
        public TimetableItem TimeTableItem { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is store mode.
        /// </summary>
        /// <value><c>true</c> if this instance is store mode; otherwise, <c>false</c>.</value>
        public bool StoreMode { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is new item.
        /// </summary>
        /// <value><c>true</c> if this instance is new item; otherwise, <c>false</c>.</value>
        public bool IsNewItem { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is apply all.
        /// </summary>
        /// <value><c>true</c> if this instance is apply all; otherwise, <c>false</c>.</value>
        public bool IsApplyAll { get; set; }
        /// <summary>
        /// Gets or sets the timetable time setting item.
        /// </summary>
        /// <value>The timetable time setting item.</value>
        public TimetableTimeSettingItem TimetableTimeSettingItem { get;  set; }
    }

    /// <summary>
    /// DDayWidget Event Args Class
    /// </summary>
    public class DDayWidgetEventArgs : PopupSubFrameWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the DDAY item.
        /// </summary>
        /// <value>The DDAY item.</value>
        public DDayItem DDAYItem { get; set; }

        /// <summary>
        /// Gets or sets the calendar item.
        /// </summary>
        /// <value>The calendar item.</value>
        public CalendarItem CalendarItem { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is store mode.
        /// </summary>
        /// <value><c>true</c> if this instance is store mode; otherwise, <c>false</c>.</value>
        public bool StoreMode { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is new item.
        /// </summary>
        /// <value><c>true</c> if this instance is new item; otherwise, <c>false</c>.</value>
        public bool IsNewItem { get; set; }
    }

    /// <summary>
    /// OutlookFolderEventArgs Event Args Class
    /// </summary>
    public class OutlookFolderEventArgs : PopupSubFrameWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the entry ID.
        /// </summary>
        /// <value>The entry ID.</value>
        public string EntryID { get; set; }
        /// <summary>
        /// Gets or sets the stored ID.
        /// </summary>
        /// <value>The stored ID.</value>
        public string StoredID { get; set; }
        /// <summary>
        /// Gets or sets the name of the folder.
        /// </summary>
        /// <value>The name of the folder.</value>
        public string FolderName { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is store mode.
        /// </summary>
        /// <value><c>true</c> if this instance is store mode; otherwise, <c>false</c>.</value>
        public bool StoreMode { get; set; }
    }

    /// <summary>
    /// SyncSettingEventArgs Event Args Class
    /// </summary>
    public class SyncSettingEventArgs : PopupSubFrameWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the action mode.
        /// </summary>
        /// <value>The action mode.</value>
        public bool ActionMode { get; set; }
        /// <summary>
        /// Gets or sets the selected folder.
        /// </summary>
        /// <value>The name of the selected folder.</value>
        public string SelectedFolderName { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is synced.
        /// </summary>
        /// <value><c>true</c> if this instance is synced; otherwise, <c>false</c>.</value>
        public bool IsSynced { get; set; }
        /// <summary>
        /// The added local items
        /// </summary>
        public System.Collections.Generic.List<CalendarItem> AddedLocalItems;
    }

    /// <summary>
    /// Convert Widget Refresh Event Args
    /// </summary>
    public class ConvertWidgetRefreshEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is close.
        /// </summary>
        /// <value><c>true</c> if this instance is close; otherwise, <c>false</c>.</value>
        public bool IsClose { get; set; }
        /// <summary>
        /// Gets or sets the item count.
        /// </summary>
        /// <value>The item count.</value>
        public int ItemCount { get; set; }
    }

    /// <summary>
    /// Context Relay Event Args
    /// </summary>
    public class ContextRelayEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public string Location { get; set; }
    }


    /// <summary>
    /// UnSubscribe Event Args
    /// </summary>
    public class UnSubscribeEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the cas item.
        /// </summary>
        /// <value>The cas item.</value>
        public CastItem casItem { get; set; }
    }

    /// <summary>
    /// CD Ripping progress Event Args Class
    /// </summary>
    public class CDRippingProgressEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the total.
        /// </summary>
        /// <value>The total.</value>
        public int Total { get; set; }

        /// <summary>
        /// Gets or sets the current.
        /// </summary>
        /// <value>The current.</value>
        public int Current { get; set; }
    }
}
