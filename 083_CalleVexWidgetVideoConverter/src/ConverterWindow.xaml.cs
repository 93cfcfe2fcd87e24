using System;
using System.Collections.Generic;
using System.Management;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;
using System.Linq;
using System.IO.Ports;
using System.Reflection;
using Microsoft.Win32;

using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.VideoConverter;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.Widget.VideoConverter
{
    public partial class ConverterWindow : UserControl
    {
        /// <summary>
        /// Bundle of default conversion limits for one target model, used when no device profile
        /// supplies them. Resolutions are "WIDTHxHEIGHT" text, frame and bitrate are numeric text
        /// that GetDefaultSettingValue later parses with int.Parse, and convertExt is a
        /// semicolon-separated format list. SetModelName, SetFormatType, GetDefaultDeviceDataTable,
        /// GetSupportDRM and IsDefaultModel read the arrays and single values built from it.
        /// </summary>
        public struct ConvertModelItem
        {
            /// <summary>
            /// Arguments map one to one onto the fields in the order they are listed; the last
            /// argument becomes supportDRM, which GetSupportDRM returns for MP3 models.
            /// </summary>
            public ConvertModelItem(string name, string ext, string movieRes, string imgRes, string albumRes, string exifRes, string frameRate, string bitRate, string deviceType, int use_count, int support_DRM)
            {
                modelName = name;
                convertExt = ext;
                movieResolution = movieRes;
                imageResolution = imgRes;
                albumResolution = albumRes;
                exifResolution = exifRes;
                frame = frameRate;
                bitrate = bitRate;
                device = deviceType;
                useCount = use_count;
                supportDRM = support_DRM;
            }

            public string modelName;
            /// <summary>
            /// Semicolon-separated list of output formats; SetFormatType splits it into combo
            /// entries, so "SVI;MP4;3GP;3GP2" yields four choices.
            /// </summary>
            public string convertExt;
            public string movieResolution;
            public string imageResolution;        
            public string albumResolution;
            public string exifResolution;
            /// <summary>
            /// Frame value as text, in the same units that GetDeviceDataFromDeviceProfile produces
            /// by multiplying a registry frame count by 100, so "1500" corresponds to a registry
            /// value of 15.
            /// </summary>
            public string frame;
            /// <summary>
            /// Bitrate as text; GetDefaultSettingValue parses it with int.Parse, so it must be a
            /// whole-number string such as "1572864".
            /// </summary>
            public string bitrate;
            public string device;
            public int useCount;
            /// <summary>
            /// Nonzero for the MP3 models that IsSupportDRM_Movie accepts as DRM targets; the value
            /// is cast to short and stored as the target's uPID, so it has to fit in 16 bits.
            /// </summary>
            public int supportDRM;
        }

        /// <summary>
        /// Signature used to queue OnDropBegin on the dispatcher with the original DragEventArgs,
        /// so the drop event can return before file dialogs and database writes begin.
        /// </summary>
        private delegate void DispatcherDelegateEx(DragEventArgs args);

        /// <summary>
        /// Identifiers passed to the device profile API. DeviceProductTypeProperty is read from a
        /// model's "Device" profile; the Movie properties are read from its "Contents" profile for
        /// convert support, output format and pixel size.
        /// </summary>
        const int DeviceProductTypeProperty = 3;
        const int MovieConvertSupportProperty = 196608;
        const int MovieConvertFormatProperty = 196615;
        const int MovieHorizontalPixelProperty = 131077;
        const int MovieVerticalPixelProperty = 131078;

        /// <summary>
        /// Exposes the CONVERT table that InitGrid loads in the constructor; SetSourceFromDB keeps
        /// its rows and _ListItem in step.
        /// </summary>
        public DataTable ConverterTable
        {
            get
            {
                return _converterTable;
            }
        }

        /// <summary>
        /// Kept so OnClosed can remove exactly the delegate that the constructor added to
        /// WidgetEventAgent.WidgetEventCalled.
        /// </summary>
        WidgetEventHandler _widgetEventHandler = null;
        /// <summary>
        /// Fallback destination folder. It goes to the top of the location combo when no SavePath
        /// is stored, and again when the location drop-down closes with nothing selected.
        /// </summary>
        readonly string _defaultItem = RegistryManager.GetMonitoringFolderPath();
        readonly FileFormat _fileFormat = FileFormat.Instance;
        readonly CustomContextMenu _Locationcontext = new CustomContextMenu();        
        /// <summary>
        /// Items source of the grid. Each entry mirrors one CONVERT row by NID, and after
        /// SetNIDReNum the NIDs run 1, 2, 3 and so on in list order; the move-up and move-down
        /// handlers rely on this when they treat NID minus or plus one as the neighbouring row.
        /// </summary>
        ObservableCollection<ConvertListItem> _ListItem = new ObservableCollection<ConvertListItem>();
        /// <summary>
        /// CONVERT table rows in the order read from the database; SetSourceFromDB walks it, and
        /// dragMgr_ProcessDrop copies it to rewrite the row order.
        /// </summary>
        DataTable _converterTable = null;
        /// <summary>
        /// Device data row whose ModelName matches the selected model, chosen by the Start and
        /// Settings handlers. GetDefaultSettingValue and SaveModelInfotoReg index into it, so one
        /// of those handlers must have set it first.
        /// </summary>
        DataRow _selectRow = null;
        /// <summary>
        /// True once a destination has been chosen. CheckConvertEnable needs it before enabling
        /// Convert, and IsSupportDRM_Movie needs it before treating the top location entry as the
        /// target.
        /// </summary>
        bool _bLocationSet = false;
        /// <summary>
        /// Set before the code changes the location selection itself, so the next
        /// OnLocationSelChanged only clears the flag instead of copying the entry into _targetPath.
        /// Handlers for user choices clear it first so that their change is recorded.
        /// </summary>
        bool _bFirst = false;
        /// <summary>
        /// True when the destination is a local folder whose path SaveModelInfotoReg should
        /// remember as SavePath; cleared when the folder lies on a connected device.
        /// </summary>
        bool _bLocationSave = false;
        /// <summary>
        /// Counts files that AddMediaFile rejected for zero width or height. AddFiles resets it
        /// before the add dialog and compares it with the number of paths afterwards to choose the
        /// codec message.
        /// </summary>
        int _notFindCodecFile = 0;
        /// <summary>
        /// NID of the row the converting window is working on, or -1 when there is none. The
        /// removal, move and drag handlers refuse to touch that row, and list reloads use the value
        /// to put the converting label back.
        /// </summary>
        int _CurrentConverNID = -1;
        /// <summary>
        /// Per-container decoder and resolution limits, built by InsertVDSpec in the constructor
        /// and searched by ComparefromDTVSpec.
        /// </summary>
        public ObservableCollection<Containers> _VDSpecList = new ObservableCollection<Containers>();                
        /// <summary>
        /// Transfer items that FileXferFrame_Closed reads and then clears.
        /// </summary>
        public ObservableCollection<UploadItem> _uploadItems = new ObservableCollection<UploadItem>();
        /// <summary>
        /// Device management service resolved in the constructor; GetDeviceList enumerates its
        /// DeviceList.
        /// </summary>
        private IDeviceManagement _deviceManage = null;        
        readonly string _registryKey = @"\Widgets\CalleVex.Widget.VideoConverter.VideoConverterWidget";
        /// <summary>
        /// Connected devices plus a final "My Computer" entry. GetDeviceList rebuilds it, and a
        /// PopupConvertSet event searches it by model name.
        /// </summary>
        ObservableCollection<DeviceList> _deviceList = null;
        /// <summary>
        /// Settings object shared with SettingWindow and ConvertingWindow. The settings dialog can
        /// replace it with its own result, and its _bGetValue flag tells the Start handler whether
        /// settings were already chosen.
        /// </summary>
        public ConvertSetItem _convertSetItem = null;
        /// <summary>
        /// Hosting frame. OnLoaded attaches MouseLeave to it and OnPreviewClose uses it, so it must
        /// be assigned before the control loads.
        /// </summary>
        public SubFrame _mainSubFrame = null;
        public MediaFileManager _FileManager;
        /// <summary>
        /// Converting popup created by the Start handler; the other handlers call into it only
        /// while IsPopUpConvertingWnd reports the popup as open.
        /// </summary>
        private ConvertingWindow convertWnd;
        /// <summary>
        /// Drop advisors for the grid and for the empty-list notice. GridControl_PreviewDragOver
        /// always sets their no-drop flag to the same value, so both surfaces show the same cursor.
        /// </summary>
        private XceedGridDropTargetAdvisor _gridListDropTargetAdvisor;
        private XceedGridDropTargetAdvisor _gridNoticeDropTargetAdvisor;
        /// <summary>
        /// Handles reordering rows by dragging them inside the grid and reports each result through
        /// dragMgr_ProcessDrop.
        /// </summary>
        private ListViewDragDropManager<ConvertListItem> dragManager;

        /// <summary>
        /// Built-in MP3 targets. Each bitrate is 1024*1024*1.5 = 1572864, written as text, and each
        /// frame is "1500"; apart from the name, only the last argument, the DRM value, differs
        /// between the three models.
        /// </summary>
        readonly ConvertModelItem[] defaultMP3 = new ConvertModelItem[] 
        {
            new ConvertModelItem("YP-P2",  "SVI", "480x272",  "960x544", "600x600", "80x60", "1500", (1024*1024*1.5).ToString(), "MP3", 0, 20610),
            new ConvertModelItem("YP-PB2", "SVI", "480x272",  "960x544", "600x600", "80x60", "1500", (1024*1024*1.5).ToString(), "MP3", 0, 20628),
            new ConvertModelItem("YP-P3",  "SVI", "480x272",  "960x544", "600x600", "80x60", "1500", (1024*1024*1.5).ToString(), "MP3", 0, 20761)
        };

        /// <summary>
        /// Empty, so the Mobile defaults contribute no models or formats. IsDefaultModel is false
        /// for every Mobile name, and GetDefaultDeviceDataTable("Mobile") returns a table with no
        /// rows.
        /// </summary>
        readonly ConvertModelItem[] defaultMobile = new ConvertModelItem[] 
        {
        };
        
        /// <summary>
        /// Single desktop target with the model name "N/A", four output formats and a bitrate of
        /// 1024*400 = 409600.
        /// </summary>
        readonly ConvertModelItem defaultDeskTop = new ConvertModelItem("N/A", "SVI;MP4;3GP;3GP2", "480x272", "0x0",  "0x0", "100x100", "1500", (1024*400).ToString(), "Desktop", 0, 0);        
        /// <summary>
        /// Single DTV target with AVI and WMV output, 1920x1080 video, frame "3000" and a bitrate
        /// of 1024*1024*20 = 20971520.
        /// </summary>
        readonly ConvertModelItem defaultDTV     = new ConvertModelItem("DTV", "AVI;WMV", "1920x1080", "0x0",  "0x0", "0x0", "3000", (1024*1024*20).ToString(), "DTV", 0, 0);
        
        /// <summary>
        /// Guards OnLoaded. WPF raises Loaded again each time the control re-enters the visual
        /// tree, and the setup there must run only once.
        /// </summary>
        bool _isInitialized = false;

        /// <summary>
        /// The order of calls matters. InitGrid loads the table and list before InitCtrl reads
        /// _ListItem.Count. InitCtrl(true) fills the product combo before LoadModelInfofromReg
        /// selects an index in it. The saved location is restored before CheckConvertEnable
        /// evaluates the buttons. If a converting popup is already open, the setup controls start
        /// disabled.
        /// </summary>
        public ConverterWindow()
        {
            InitializeComponent();

            if (null == _deviceManage)
                _deviceManage = ServiceManager.Resolve<IDeviceManagement>();

            // Listens for widget-wide events such as list refreshes from the converting window and
            // device disconnects; OnClosed removes this subscription.
            _widgetEventHandler = new WidgetEventHandler(OnRefreshGrid);
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
            _FileManager = new MediaFileManager();
            _convertSetItem = new ConvertSetItem();
            _deviceList = new ObservableCollection<DeviceList>();

            InitGrid();            
            InitCtrl(true);            
            LoadModelInfofromReg();
            if (IsPopUpConvertingWnd())
                SetButtons(false);
            CheckConvertEnable(false);
            Loaded += new RoutedEventHandler(OnLoaded);
            // The container specs are built last; nothing earlier in the constructor reads
            // _VDSpecList.
            InsertVDSpec();            
        }

        /// <summary>
        /// Runs once, after the control is in the tree, because the parent SubFrame, the drop
        /// advisors and the header handlers need the loaded elements. It ends by dropping list
        /// entries whose files no longer exist.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs args)
        {
            if (_isInitialized) return;
            _isInitialized = true;

            // The parent frame comes from a dependency property. When it is present, its
            // PreviewClose lets OnPreviewClose block closing during a conversion.
            SubFrame parentFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (parentFrame != null)
            {
                parentFrame.PreviewClose += new FeedbackEventHandler(OnPreviewClose);
            }

            // Accepts drags in the four internal formats, limited to video media.
            // CanChangeMouseEffectDynamically lets GridControl_PreviewDragOver switch the cursor
            // to no-drop for each drag.
            _gridListDropTargetAdvisor = new XceedGridDropTargetAdvisor {
                SupportedFormats = "ListFormat,VideoPlayer,VideoManager,VideoViewArea",
                                      MediaFormats = "Video",
                                      CanChangeMouseEffectDynamically = true
            };
            ui_gridControl.SetValue(DragDropManager.DropTargetProperty, _gridListDropTargetAdvisor);
            _gridNoticeDropTargetAdvisor = new XceedGridDropTargetAdvisor
            {
                SupportedFormats = "ListFormat,VideoPlayer,VideoManager,VideoViewArea",
                MediaFormats = "Video",
                CanChangeMouseEffectDynamically = true
            };
            ui_grdNotice.SetValue(DragDropManager.DropTargetProperty, _gridNoticeDropTargetAdvisor);

            // Queued rather than called directly, so the codec check and any prompt it shows run
            // after Loaded has finished.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                 new Action(() =>
                 {
                     string AlertWords = Res.VCW_INSTALL_MYFREE;
                     MyFreeCheck.CheckMyfreeCodec(this, AlertWords);
                 }));

            // Both drop surfaces share one handler, which decides from the dragged data whether to
            // show the no-drop cursor.
            ui_gridControl.PreviewDragEnter += new DragEventHandler(GridControl_PreviewDragOver);
            ui_grdNotice.PreviewDragEnter += new DragEventHandler(GridControl_PreviewDragOver);
            ui_gridControl.ContextMenuOpening += new ContextMenuEventHandler(GridControl_ContextMenuOpening);
            // Each header resize runs a handler that enforces a minimum width on its column.
            ui_grdNameColumnHeader.SizeChanged += new SizeChangedEventHandler(GrdNameColumnHeader_SizeChanged);
            ui_grdSizeColumnHeader.SizeChanged += new SizeChangedEventHandler(GrdSizeColumnHeader_SizeChanged);
            ui_grdTypeColumnHeader.SizeChanged += new SizeChangedEventHandler(GrdTypeColumnHeader_SizeChanged);
            ui_grdCaptionColumnHeader.SizeChanged += new SizeChangedEventHandler(GrdCaptionColumnHeader_SizeChanged);
            ui_grdStausColumnHeader.SizeChanged += new SizeChangedEventHandler(GrdStausColumnHeader_SizeChanged);
            _mainSubFrame.MouseLeave += new MouseEventHandler(MainSubFrame_MouseLeave);
  
            // Prunes rows whose files were moved or deleted since the list was stored.
            RemoveNotExistItem();
        }

        /// <summary>
        /// While a conversion runs, closing the widget first asks the converting window to cancel.
        /// If it declines, ContinueEvent is cleared so the close is abandoned, and the frame is
        /// enabled again. The frame stays disabled while the question is open, so no other input
        /// reaches it.
        /// </summary>
        public void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
            if (IsPopUpConvertingWnd())
            {
                _mainSubFrame.IsEnabled = false;
                if (!convertWnd.CancelConverting())
                {
                    args.ContinueEvent = false;
                    _mainSubFrame.IsEnabled = true;
                }
            }

            _mainSubFrame.SubFrameKeyDown -= new KeyEventHandler(MainSubFrame_KeyDown);
        }

        /// <summary>
        /// Resets the model and format combos to the single placeholder entry and disables Convert
        /// until CheckConvertEnable decides otherwise. Only the constructor passes true, which also
        /// fills the product combo; a false call comes from OnProductSelChanged when the
        /// placeholder is selected again.
        /// </summary>
        private void InitCtrl(bool bDefault)
        {
            
            ((UIElement)ui_gridControl).AllowDrop = true;
            ((UIElement)ui_gridControl).Drop += new DragEventHandler(OnDropFiles);
            ui_grdNotice.Drop += new DragEventHandler(OnDropFiles);

            ui_combo_Model.Items.Clear();
            ui_combo_Format.Items.Clear();
            ui_combo_Model.Items.Add(Res.CMN_Select);
            ui_combo_Format.Items.Add(Res.CMN_Select);
            ui_combo_Model.SelectedIndex = 0;
            ui_combo_Format.SelectedIndex = 0;

            ui_btnConvertStart.IsEnabled = false;

            // With an empty list there is nothing to configure, so Settings starts disabled;
            // otherwise its state is left as it was.
            if (_ListItem.Count == 0)
            {
                ui_btnSetting.IsEnabled = false;
            }

            // The product order is Select, Mobile, MP3, Desktop, DTV; LoadModelInfofromReg
            // converts a saved product name to an index based on this order.
            if (bDefault)
            {
                ui_combo_Product.Items.Add(Res.CMN_Select);
                ui_combo_Product.Items.Add(Res.VCW_Combo_Mobile);
                ui_combo_Product.Items.Add(Res.VCW_Combo_MP3);
                ui_combo_Product.Items.Add(Res.VCW_Combo_Desktop);
                ui_combo_Product.Items.Add(Res.VCW_Combo_DTV);
                ui_combo_Product.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Handles three widget events. A list refresh or a folder-choice request is acted on only
        /// when addressed to MainWindowWidget; the disconnect branch is reached only when the
        /// destination is something else.
        /// </summary>
        void OnRefreshGrid(object sender, WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.MainWindowWidget)
            {
                if (args.EventName == WidgetEventName.ConvertWidgetRefresh)
                {
                    // SetSourceFromDB only adds rows whose NID is missing from _ListItem, so the
                    // list is cleared first to reload every row with fresh values from the table.
                    _ListItem.Clear();
                    SetSourceFromDB(false);
                    ui_gridControl.Items.Refresh();
                    ConvertWidgetRefreshEventArgs args2 = args as ConvertWidgetRefreshEventArgs;
                    // While the converting window stays open, the event's ItemCount is taken as
                    // the NID being converted. When the window closes, the marker is reset and the
                    // setup controls and buttons come back.
                    if (!args2.IsClose)
                    {
                        _CurrentConverNID = args2.ItemCount;
                    }
                    else
                    {
                        _CurrentConverNID = -1;
                        IsEnableNotice();
                        SetButtons(true);
                        CheckConvertEnable(false);
                    }
                }
                else if (args.EventName == WidgetEventName.PopupConvertSet)
                {
                    // Looks up the named location in _deviceList and uses only the first matching
                    // entry. The location string passed to the folder picker is "MYCOM" for the
                    // local computer and device drive letters otherwise.
                    ContextRelayEventArgs args2 = args as ContextRelayEventArgs;

                    _convertSetItem._selectDeviceID = 0;
                    foreach (DeviceList item in _deviceList)
                    {
                        if (item.ModelName == args2.Location)
                        {
                            string location = null;
                            string title = Res.SET_SelectaFolder;
                            if (args2.Location == Res.CMN_My_Computer)
                            {
                                location = "MYCOM";
                                _bLocationSave = true;
                            }
                            else
                            {
                                title = string.Format(Res.SET_SelectaFolder + " - {0}", item.ModelName);
                                _convertSetItem._modelName = item.ModelName;
                                _convertSetItem._selectDeviceID = int.Parse(item.DeviceID);
                                // For an external mass-storage device, the registry device DB
                                // entry holds internal and external drive letters, and the
                                // external one is added only when its root exists. For example,
                                // internal "E" and external "F" give "EF" when F:\ is present, and
                                // "E" alone when it is missing. Other devices use the first
                                // character of their DriveLetter.
                                if (item.Device.DeviceConnectionList[0].ConnectionMode == ConnectionMode.ExternalMassStorage)
                                {
                                    string key = string.Format(@"\DeviceDB\{0}", _convertSetItem._selectDeviceID);
                                    string iDive = RegistryManager.GetDataEx(key, "InternalDrive", null) as string;
                                    string eDive = RegistryManager.GetDataEx(key, "ExternalDrive", null) as string;
                                    string path = string.Format(@"{0}:\", eDive);
                                    if (System.IO.Directory.Exists(path))
                                        location = iDive + eDive;
                                    else
                                        location = iDive;
                                }
                                else
                                {
                                    location = item.Device.DriveLetter.Substring(0, 1);
                                }
                                _bLocationSave = false;
                            }
                            
                            // The picker opens on the current destination; its Result is read as
                            // soon as PopupSubFrame returns.
                            FolderSelectWindow selectFolder = new FolderSelectWindow(ui_combo_Location.SelectedItem.ToString(), args2.Location);
                            SubFrame ParentSubFrame = new MessageBoxFrame(selectFolder, title);
                            selectFolder.SubFrameInstance = ParentSubFrame;
                            WidgetEventAgent.PopupSubFrame(this, ParentSubFrame, true);
                            
                            if (selectFolder.Result)
                            {
                                // A chosen folder goes to the top of the location list and becomes
                                // the selection. _bFirst is cleared first so that
                                // OnLocationSelChanged copies the folder into _targetPath.
                                _bFirst = false;
                                ui_combo_Location.Items.Insert(0, selectFolder.SelectItem);
                                ui_combo_Location.SelectedIndex = 0;
                                ui_combo_Location.ToolTip = ui_combo_Location.SelectedItem as string;
                                _bLocationSet = true;
                                CheckConvertEnable(false);
                            }
                            break;
                        }
                    }
                }

            }
            else if (args.EventName == WidgetEventName.IgnoreDeviceDisconnectMessage)
            {
                DeviceDisconnectEventArgs disconnectDevice = args as DeviceDisconnectEventArgs;
                // During a conversion, each character of the event's drive letters is compared
                // with the first character of the target path. For example, letters "FG" with
                // target "G:\Out" match on the second character. A match stops the conversion and
                // queues the message, so StopConverting returns before the box appears. Without a
                // running conversion, rows whose files vanished with the device are pruned
                // instead.
                if (IsPopUpConvertingWnd())
                {
                    for(int i=0; i<disconnectDevice.DriveLetter.Length; i++)
                    {
                        if (_convertSetItem._targetPath.Substring(0, 1).Equals(disconnectDevice.DriveLetter.Substring(i, 1)))
                        {
                            convertWnd.StopConverting();
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(this, Res.VCW_StopConvert_DeviceDisconnected, Res.CMN_Ok, MessageBoxOption.None);
                            }));
                        }
                    }
                }
                else
                {
                    RemoveNotExistItem();
                }
            }
        }

        /// <summary>
        /// Walks an array copy of _ListItem, so items can be removed from the observable collection
        /// during the walk. Missing files are removed from the list and their NIDs deleted from the
        /// database in one call. SetSourceFromDB(true) then renumbers the remaining rows so the
        /// NIDs stay contiguous.
        /// </summary>
        void RemoveNotExistItem()
        {
            if (_ListItem.Count > 0)
            {
                ConvertListItem[] convertItem = new ConvertListItem[_ListItem.Count];
                _ListItem.CopyTo(convertItem, 0);
                ObservableCollection<ConvertListItem> notFindItems = new ObservableCollection<ConvertListItem>();
                foreach (ConvertListItem item in convertItem)
                {
                    if (!File.Exists(item.FilePath))
                    {
                        notFindItems.Add(item);
                    }
                }

                if (notFindItems.Count > 0)
                {
                    long[] nid = new long[notFindItems.Count];
                    int i = 0;
                    foreach (ConvertListItem remove in notFindItems)
                    {
                        _ListItem.Remove(remove);
                        nid[i] = remove.NID;
                        i++;
                    }
                    DBManager.Instance.DeleteConvertItems(nid);
                    SetSourceFromDB(true);
                }
            }
        }

        /// <summary>
        /// Convert is enabled only when there is at least one row, a destination, a real product
        /// and a real model; a missing model also disables Settings. isAddFile lets AddFiles count
        /// the rows it has just added, because it runs before the caller reloads the grid from the
        /// database. This method can disable Settings but never enables it.
        /// </summary>
        private void CheckConvertEnable(bool isAddFile)
        {
            int count = ui_gridControl.Items.Count;
            if (count == 0)
            {
                if (isAddFile)
                    count = 1;
            }

            if (count > 0 && _bLocationSet && ui_combo_Product.SelectedItem.ToString() != Res.CMN_Select)
            {
                if (ui_combo_Model.SelectedValue == null ||
                    (ui_combo_Model.SelectedValue.ToString() == Res.CMN_Select))
                {
                    ui_btnConvertStart.IsEnabled = false;
                    ui_btnSetting.IsEnabled = false;
                }
                else
                    ui_btnConvertStart.IsEnabled = true;
            }
            else
                ui_btnConvertStart.IsEnabled = false;
        }

        /// <summary>
        /// Linear search of _ListItem; SetSourceFromDB uses it to skip rows that are already shown.
        /// </summary>
        private bool IsExistNID(int NID)
        {
            foreach (ConvertListItem item in _ListItem)
            {
                if (item.NID == NID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Rewrites NIDs to 1..n in list order, updating the database before the item for each NID
        /// that differs. For example, list NIDs 1, 3, 4 become 1, 2, 3 through the updates 3 to 2
        /// and then 4 to 3, and neither target is held by another row at that moment. SetChangeData
        /// is called once at the end.
        /// </summary>
        private void SetNIDReNum()
        {
            int nid = 1;
            foreach (ConvertListItem item in _ListItem)
            {
                if (item.NID != nid)
                {
                    DBManager.Instance.UpdateConvertItemNID(item.NID, nid);
                    item.NID = nid;
                }
                nid++;
            }
            DBManager.Instance.SetChangeData();
        }

        /// <summary>
        /// Appends a ConvertListItem for every table row whose NID is not yet listed. Rows already
        /// listed are left untouched, which is why callers that need fresh values clear _ListItem
        /// first. Each new item starts in the waiting state, and with isRenum the NIDs are
        /// compacted afterwards.
        /// </summary>
        void SetSourceFromDB(bool isRenum)
        {
            MediaFileManager fileManager = new MediaFileManager();
            ConvertListItem convertItem;
            foreach (DataRow row in _converterTable.Rows)
            {
                if (!IsExistNID(int.Parse(row["NID"].ToString())))
                {
                    convertItem = new ConvertListItem();
                    convertItem.NID = int.Parse(row["NID"].ToString());
                    convertItem.IsChecked = (bool)row["IsChecked"];
                    convertItem.FileName = row["FileName"] as string;
                    // Play time is stored as text, parsed as int and widened to ulong before
                    // formatting.
                    convertItem.PlayTime = fileManager.GetPlayTimeToString((ulong)int.Parse(row["Playtime"].ToString()));
                    convertItem.Resolution = row["Resolution"] as string;
                    // A size below one megabyte comes back as "0" in MB, so it is shown in KB
                    // instead; a file of about half a megabyte appears in KB rather than as "0MB".
                    if (fileManager.GetFileSizeToString(ulong.Parse(row["FileSize"].ToString()), "MB") == "0")
                        convertItem.FileSize = fileManager.GetFileSizeToString(ulong.Parse(row["FileSize"].ToString()), "KB") + "KB";
                    else
                        convertItem.FileSize = fileManager.GetFileSizeToString(ulong.Parse(row["FileSize"].ToString()), "MB") + "MB";
                    convertItem.MediaProperty = int.Parse(row["MediaProperty"].ToString());
                    convertItem.FilePath = row["FilePath"] as string;
                    convertItem.IsConverted = (bool)row["Converted"];
                    // The caption column shows "O" when a subtitle file with the same base name
                    // sits next to the video, and "X" otherwise.
                    if (IsSubtitleFile(row["FilePath"] as string))
                    {
                        convertItem.IsCaption = "O";
                    }
                    else
                    {
                        convertItem.IsCaption = "X";
                    }
                    convertItem.ConvertState = Res.VCW_ConvertWaiting;
                    _ListItem.Add(convertItem);
                }
            }
            if (isRenum)
                SetNIDReNum();
        }

        /// <summary>
        /// Loads the CONVERT table and binds the grid to _ListItem. It then sets up drag reordering
        /// with a semi-transparent adorner, fills the list with renumbering, and shows the
        /// empty-list notice if nothing was loaded.
        /// </summary>
        private void InitGrid()
        {
            _converterTable = DBManager.Instance.GetTable(DBManager._tableEnum.CONVERT);
            ui_gridControl.ItemsSource = _ListItem;

            this.dragManager = new ListViewDragDropManager<ConvertListItem>(this.ui_gridControl);
            this.dragManager.ListView = this.ui_gridControl;
            this.dragManager.ShowDragAdorner = true;
            this.dragManager.DragAdornerOpacity = 0.7;
            this.dragManager.ProcessDrop += new EventHandler<ProcessDropEventArgs<ConvertListItem>>(dragMgr_ProcessDrop);
            ui_gridControl.DragEnter += new DragEventHandler(OnListViewDragEnter);

            SetSourceFromDB(true);
            IsEnableNotice();
        }

        private void SetComboBox(ref ComboBox cbBox, DataTable dataTable, string column)
        {
            if (dataTable.Rows.Count > 0)
            {
                cbBox.Items.Clear();                
                foreach (DataRow row in dataTable.Rows)
                {
                    string ext = row[column].ToString();
                    string[] extList = ext.Split(';');
                    foreach (string type in extList) 
                        cbBox.Items.Add(type);
                }
                cbBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills the format combo from the device DB. When the model has no usable formats, the
        /// combo is left untouched and false tells OnModelSelChanged to fall back to the built-in
        /// defaults. No item is selected here; the caller sets SelectedIndex afterwards.
        /// </summary>
        private bool SetFormatComboBox(ref ComboBox cbBox, string modelName)
        {
            string[] formats = GetUsableFormatsFromDeviceDB(modelName);
            if (formats != null && formats.Length > 0)
            {
                cbBox.Items.Clear();
                foreach (string format in formats)
                {
                    cbBox.Items.Add(format);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appends the device DB models for productType that are not already in the combo, without
        /// clearing it. The MP3 branch therefore keeps the built-in MP3 names and adds registered
        /// ones after them. Each name is compared against every current item before it is added.
        /// </summary>
        private void SetProductComboBox(ref ComboBox cbBox, string productType)
        {            
            string[] modelNames = GetModelNameFromDeviceDB(productType);

            if (modelNames != null && modelNames.Length > 0)
            {
                bool bFind = false;
                foreach (string modelName in modelNames)
                {
                    bFind = false;
                    foreach (string item in cbBox.Items)
                    {
                        if (item == modelName)
                        {
                            bFind = true;
                        }
                    }

                    if (bFind == false)
                    {
                        cbBox.Items.Add(modelName);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the numbered device DB entries 1..MaxID in the current user's registry and returns
        /// each qualifying model name once, or null when none qualify. An exception on one entry is
        /// written to debug output and the scan continues with the next entry.
        /// </summary>
        private string[] GetModelNameFromDeviceDB(string productType)
        {
            // A missing MaxID value yields the default 0, so the loop does not run and the method
            // returns null.
            int maxID = (int)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB", "MaxID", 0);
            int i = 0;
            ArrayList arrayList = new ArrayList();            
            for (i = 1; i <= maxID; i++)
            {
                string key = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", i);                
                string modeName = (string)Microsoft.Win32.Registry.GetValue(key, "Model Name", "");

                ProfileAccessor profileAccessor = new ProfileAccessor();
                try
                {
                    //1. check Profile
                    IDeviceProfile deviceProfile = profileAccessor.GetStoredDeviceProfile(modeName, "Device");
                    // A model with a stored Device profile qualifies when its product type
                    // property contains productType as a substring and its Contents profile has a
                    // direct child named Movie. A model without one qualifies only for "HHP" with
                    // registry TYPE "PHONE", and only if it has a Contents profile or a non-empty
                    // ConvExt in its Default subkey.
                    if (deviceProfile != null)
                    {
                        //Device/ProductType check
                        if (deviceProfile.GetPropertyValue(DeviceProductTypeProperty).Contains(productType))
                        {
                            // Several registry entries can carry the same model name; only the
                            // first one is kept.
                            bool bExist = false;
                            for (int j = 0; j < arrayList.Count; j++)
                            {
                                if (arrayList[j].ToString() == modeName)
                                {
                                    bExist = true;
                                    break;
                                }
                            }

                            if (bExist == false)
                            {
                                IDeviceProfile contentsProfile = profileAccessor.GetStoredDeviceProfile(modeName, "Contents");
                                if (contentsProfile != null)
                                {
                                    IProfileItem contentsItem = contentsProfile.GetProfileItem("Contents");

                                    if (contentsItem != null)
                                    {
                                        // Only the direct children of the Contents item are
                                        // checked, and one named Movie is enough.
                                        for (IProfileItem item = contentsItem.FirstChild; item != null; item = item.NextSibling)
                                        {
                                            if (item.name == "Movie")
                                            {
                                                arrayList.Add(modeName);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //2.For All Default-support device
                    else
                    {
                        string type = (string)Microsoft.Win32.Registry.GetValue(key, "TYPE", "");
                        if (productType == "HHP" && type == "PHONE")
                        {
                            bool bExist = false;
                            for (int j = 0; j < arrayList.Count; j++)
                            {
                                if (arrayList[j].ToString() == modeName)
                                {
                                    bExist = true;
                                    break;
                                }
                            }

                            if (bExist == false)
                            {
                                IDeviceProfile contentsProfile = profileAccessor.GetStoredDeviceProfile(modeName, "Contents");
                                if (contentsProfile != null)
                                {
                                    arrayList.Add(modeName);
                                }
                                else
                                {
                                    string deviceReg = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}\Default", i);
                                    if (string.IsNullOrEmpty(deviceReg) == false)
                                    {
                                        string convExt = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "ConvExt", "");
                                        if (string.IsNullOrEmpty(convExt) == false)
                                            arrayList.Add(modeName);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                }
            }

            // Copies the untyped list into a string array for the combo helpers.
            if (arrayList.Count > 0)
            {
                string[] tempModelNames = new string[arrayList.Count];
                
                for (i = 0; i < arrayList.Count; i++)
                {
                    tempModelNames[i] = arrayList[i].ToString();
                }

                return tempModelNames;
            }

            return null;
        }

        /// <summary>
        /// Returns the output formats a model can be converted to, or null. With a Contents profile
        /// that has the movie-convert item, a Mobile product collects the children of
        /// Contents/Movie/FileFormat named mp4, skm or k3g in any letter case, keeping their
        /// original spelling. Any other product takes the single format property value. Without a
        /// profile, each registry PHONE entry whose model name matches adds its ConvExt text.
        /// </summary>
        private string[] GetUsableFormatsFromDeviceDB(string modelName)
        {
            ProfileAccessor profileAccessor = new ProfileAccessor();
            IDeviceProfile deviceProfile = profileAccessor.GetStoredDeviceProfile(modelName, "Contents");
            ArrayList arrayList = new ArrayList();

            if (null != deviceProfile)
            {
                if (deviceProfile.CheckItem(MovieConvertSupportProperty) == true)
                {
                    // The current product selection decides the branch, so the result depends on
                    // the UI state as well as on the model name.
                    if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_Mobile)
                    {
                        IProfileItem profileItem = deviceProfile.GetProfileItem("Contents");
                        if (profileItem == null)
                            return null;

                        for (IProfileItem item = profileItem.FirstChild; item != null; item = item.NextSibling)
                        {
                            if (item.name == "Movie")
                            {
                                string path = string.Format(@"{0}/{1}/FileFormat", "Contents", item.name);
                                IProfileItem formatItem = deviceProfile.GetProfileItem(path);
                                if (formatItem != null)
                                {
                                    for (IProfileItem subItem = formatItem.FirstChild; subItem != null; subItem = subItem.NextSibling)
                                    {
                                        if (subItem.name.ToLower() == "mp4" || subItem.name.ToLower() == "skm" || subItem.name.ToLower() == "k3g")
                                        {
                                            arrayList.Add(subItem.name);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else //MP3
                    {
                        arrayList.Add(deviceProfile.GetPropertyValue(MovieConvertFormatProperty));
                    }

                    if (arrayList.Count > 0)
                    {
                        string[] formats = new string[arrayList.Count];

                        int index = 0;
                        foreach (Object item in arrayList)
                        {
                            string format = (string)item;
                            formats[index++] = format;
                        }

                        return formats;
                    }
                }
            }
            //Dafault-support Device
            else
            {
                // Every matching PHONE entry adds its own ConvExt string, in entry order.
                int maxID = (int)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB", "MaxID", 0);
                int i = 0;
                for (i = 1; i <= maxID; i++)
                {
                    string key = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", i);
                    string modeName = (string)Microsoft.Win32.Registry.GetValue(key, "Model Name", "");

                    try
                    {
                        string type = (string)Microsoft.Win32.Registry.GetValue(key, "TYPE", "");
                        if (type == "PHONE" && modelName == modeName)
                        {
                            string deviceReg = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}\Default", i);
                            if (string.IsNullOrEmpty(deviceReg) == false)
                            {
                                string convExt = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "ConvExt", "");
                                if (string.IsNullOrEmpty(convExt) == false)
                                    arrayList.Add(convExt);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.ToString());
                    }
                }

                if (arrayList.Count > 0)
                {
                    string[] formats = new string[arrayList.Count];
                    int index = 0;
                    foreach (Object item in arrayList)
                    {
                        string format = (string)item;
                        formats[index++] = format;
                    }

                    return formats;
                }
            }
        
            return null;
        }

        /// <summary>
        /// Drops the Select placeholder once a real product has been chosen, so it cannot be picked
        /// again. The indexes of the remaining products shift down by one; LoadModelInfofromReg
        /// allows for this by checking whether the placeholder is still first.
        /// </summary>
        private void OnProductDropDownClosed(object sender, EventArgs args)
        {
            if (ui_combo_Product.SelectedItem.ToString() != Res.CMN_Select)
            {
                if (ui_combo_Product.Items[0].ToString() == Res.CMN_Select)
                    ui_combo_Product.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Rebuilds the model combo for the chosen product. Mobile lists device DB models of type
        /// "HHP", with a placeholder if there are none. MP3 lists the three built-in models
        /// followed by registered MP3 devices, and Desktop and DTV each list their one default.
        /// Choosing the placeholder resets the combos. OnModelDropDownOpened also calls this to
        /// refresh the list.
        /// </summary>
        private void OnProductSelChanged(object sender, EventArgs args)
        {
            if (ui_combo_Product.SelectedIndex < 0)
                return;

            if (ui_combo_Product.SelectedItem.ToString() == Res.CMN_Select)                
                InitCtrl(false);
            else
            {
                if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_Mobile)
                {
                    ui_combo_Model.Items.Clear();
                    SetProductComboBox(ref ui_combo_Model, "HHP");
                    if (ui_combo_Model.Items.Count == 0)
                    {
                        ui_combo_Model.Items.Add(Res.CMN_Select);
                    }
                    if (ui_combo_Model.SelectedIndex == -1)
                    {
                        ui_combo_Model.SelectedIndex = 0;
                    }
                }
                else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_MP3)
                {
                    SetModelName(ref ui_combo_Model, "MP3");
                    SetProductComboBox(ref ui_combo_Model, "MP3");
                }
                else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_Desktop)
                {
                    SetModelName(ref ui_combo_Model, "Desktop");
                }
                else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_DTV)
                {
                    SetModelName(ref ui_combo_Model, "DTV");
                }

                // Clearing _bGetValue makes the next Start reload defaults through
                // GetDefaultSettingValue instead of keeping values from an earlier settings
                // dialog.
                _convertSetItem._bGetValue = false;
            }

            if (ui_combo_Product.SelectedItem.ToString() != Res.CMN_Select)
            {
                ui_btnSetting.IsEnabled = true;
            }

            CheckConvertEnable(false);
        }

        /// <summary>
        /// Replaces the combo items with the built-in model names for deviceType and selects the
        /// first; an unknown type leaves the combo empty.
        /// </summary>
        private void SetModelName(ref ComboBox cbBox, string deviceType)
        {
            cbBox.Items.Clear();

            switch (deviceType)
            {
                case "MP3":
                    {
                        foreach (ConvertModelItem cvItem in defaultMP3)
                            cbBox.Items.Add(cvItem.modelName);
                    }
                    break;
                case "Mobile":
                    {
                        foreach (ConvertModelItem cvItem in defaultMobile)
                            cbBox.Items.Add(cvItem.modelName);
                    }
                    break;
                case "Desktop":
                    {
                        ConvertModelItem cvItem = defaultDeskTop;
                        cbBox.Items.Add(cvItem.modelName);
                    }
                    break;
                case "DTV":
                    {
                        ConvertModelItem cvItem = defaultDTV;
                        cbBox.Items.Add(cvItem.modelName);
                    }
                    break;
            }
            cbBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Replaces the combo items with the built-in format lists for deviceType, splitting each
        /// convertExt on semicolons, then selects the first. Desktop gives SVI, MP4, 3GP and 3GP2,
        /// and DTV gives AVI and WMV.
        /// </summary>
        private void SetFormatType(ref ComboBox cbBox, string deviceType)
        {
            cbBox.Items.Clear();

            switch (deviceType)
            {
                case "MP3":
                {
                        foreach (ConvertModelItem cvItem in defaultMP3)
                        {
                            string ext = cvItem.convertExt;
                            string[] extList = ext.Split(';');

                            foreach (string type in extList)
                                cbBox.Items.Add(type);
                        }
                    }
                    break;
                case "Mobile":
                    {
                        foreach (ConvertModelItem cvItem in defaultMobile)
                        {
                            string ext = cvItem.convertExt;
                            string[] extList = ext.Split(';');
                            foreach (string type in extList)
                                cbBox.Items.Add(type);
                        }
                    }
                    break;
                case "Desktop":
                    {
                        ConvertModelItem cvItem = defaultDeskTop;
                        string ext = cvItem.convertExt;
                        string[] extList = ext.Split(';');

                        foreach (string type in extList)
                            cbBox.Items.Add(type);
                    }
                    break;
                case "DTV":
                    {
                        ConvertModelItem cvItem = defaultDTV;
                        string ext = cvItem.convertExt;
                        string[] extList = ext.Split(';');

                        foreach (string type in extList)
                            cbBox.Items.Add(type);
                    }
                    break;
            }
            cbBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Looks up the DRM value of a built-in MP3 model by name. Any other type, or an unknown
        /// name, yields 0, which IsSupportDRM_Movie reads as no DRM support.
        /// </summary>
        private int GetSupportDRM(string deviceType, string modelName)
        {
            switch (deviceType)
            {
                case "MP3":
                    {
                        foreach (ConvertModelItem cvItem in defaultMP3)
                        {
                            if(cvItem.modelName == modelName)
                            {
                                return cvItem.supportDRM;
                            }
                        }
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Rebuilds the model list every time the drop-down opens, so devices registered since the
        /// last product change appear.
        /// </summary>
        private void OnModelDropDownOpened(object sender, EventArgs args)
        {
            OnProductSelChanged(this, null);
        }

        /// <summary>
        /// Fills the format combo for the selected model. Mobile and MP3 try the device DB first
        /// and fall back to the built-in lists; Desktop and DTV use their built-in lists here. A
        /// Mobile fallback with no entries gets the placeholder. The first format is selected, and
        /// _bGetValue is cleared so Start reloads settings for the new model.
        /// </summary>
        private void OnModelSelChanged(object sender, EventArgs args)
        {
            if (ui_combo_Model.Items.Count <= 0 || ui_combo_Product.Items.Count <= 0)
                return;            

            if (ui_combo_Model.SelectedIndex < 0)
                return;

            DataTable formatType = null;
            if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_Mobile)
            {
                if (SetFormatComboBox(ref ui_combo_Format, ui_combo_Model.SelectedItem.ToString()) == false)
                {
                    formatType = GetDefaultDeviceDataTable("Mobile");
                    SetFormatType(ref ui_combo_Format, "Mobile");
                    if (ui_combo_Format.Items.Count == 0)
                    {
                        ui_combo_Format.Items.Add(Res.CMN_Select);
                        ui_combo_Format.SelectedIndex = 0;
                    }
                }
            }
            else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_MP3)
            {
                if (SetFormatComboBox(ref ui_combo_Format, ui_combo_Model.SelectedItem.ToString()) == false)
                {
                    formatType = GetDefaultDeviceDataTable("MP3");
                    SetFormatType(ref ui_combo_Format, "MP3");
                }
            }
            else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_Desktop)
            {
                formatType = GetDefaultDeviceDataTable("Desktop");
                SetFormatType(ref ui_combo_Format, "Desktop");
            }
            else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_DTV)
            {
                formatType = GetDefaultDeviceDataTable("DTV");
                SetFormatType(ref ui_combo_Format, "DTV");
            }
            ui_combo_Format.SelectedIndex = 0;
            _convertSetItem._bGetValue = false;
        }

        /// <summary>
        /// Builds a one-row device table, with the same columns as GetDefaultDeviceDataTable, for a
        /// model known only from its profile or the registry. If a Contents profile exists but
        /// lacks the movie-convert item, it returns null and callers fall back to the defaults.
        /// Missing registry values default to 320x240 video, frame 15 and bitrate 128000.
        /// </summary>
        private DataTable GetDeviceDataFromDeviceProfile(string modelName)
        {
            DataTable table = new DataTable();
            table.Columns.Add("UID", typeof(int));
            table.Columns.Add("ModelName", typeof(string));
            table.Columns.Add("ConvertExt", typeof(string));
            table.Columns.Add("MovieResolution", typeof(string));
            table.Columns.Add("ImageResolution", typeof(string));
            table.Columns.Add("AlbumArtResolution", typeof(string));
            table.Columns.Add("ExifResolution", typeof(string));
            table.Columns.Add("Frame", typeof(string));
            table.Columns.Add("Bitrate", typeof(string));
            table.Columns.Add("Device", typeof(string));
            table.Columns.Add("use_count", typeof(long));
            table.Columns.Add("SupportDRM", typeof(long));
            ProfileAccessor profileAccessor = new ProfileAccessor();
            IDeviceProfile contentsProfile = profileAccessor.GetStoredDeviceProfile(modelName, "Contents");

            IDeviceProfile deviceProfile = profileAccessor.GetStoredDeviceProfile(modelName, "Device");
            if (null != contentsProfile)
            {
                if (contentsProfile.CheckItem(MovieConvertSupportProperty) == true)
                {
                    string formats = contentsProfile.GetPropertyValue(MovieConvertFormatProperty);
                    string frame = string.Empty;
                    string bitrate = string.Empty;
                    string _videoRes = string.Empty;
                    string exifResolution = string.Empty;

                    //Read from device registry temporarily
                    int maxID = (int)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB", "MaxID", 0);
                    int i = 0;
                    // Entries with this model name are read in turn. The scan stops at the first
                    // entry whose DefaultFR, DefaultBit and VideoRes are all non-empty; otherwise
                    // the values from the last matching entry remain.
                    for (i = 1; i <= maxID; i++)
                    {
                        string key = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", i);
                        string modeName = (string)Microsoft.Win32.Registry.GetValue(key, "Model Name", "");

                        if (modelName == modeName)
                        {
                            string deviceReg = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}\Default", i);
                            if (string.IsNullOrEmpty(deviceReg) == false)
                            {
                                frame = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "DefaultFR", "");
                                bitrate = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "DefaultBit", "");
                                _videoRes = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "VideoRes", "");
                                exifResolution = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "ExifRes", "");

                                if (string.IsNullOrEmpty(frame) || string.IsNullOrEmpty(bitrate) ||
                                    string.IsNullOrEmpty(_videoRes) || string.IsNullOrEmpty(_videoRes)) continue;
                                else break;
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(_videoRes))
                    {
                        _videoRes = "320x240";
                    }
                    // The profile's horizontal and vertical pixel counts are joined as "WxH", such
                    // as "320x240".
                    string movieRes = contentsProfile.GetPropertyValue(MovieHorizontalPixelProperty) + "x" + contentsProfile.GetPropertyValue(MovieVerticalPixelProperty);
                    if (string.IsNullOrEmpty(frame))
                    {
                        frame = "15";
                    }
                    // The frame count is scaled by 100 to match the built-in values, so 15 becomes
                    // "1500" and 30 becomes "3000".
                    frame = (int.Parse(frame) * 100).ToString();
                    if (string.IsNullOrEmpty(bitrate))
                    {
                        bitrate = "128000"; //128kbps
                    }
                    string device = string.Empty;
                    if (null != deviceProfile)
                    {
                        device = deviceProfile.GetPropertyValue(DeviceProductTypeProperty); 
                    }
                    // Column order: the registry VideoRes fills MovieResolution, ImageResolution
                    // gets "0x0", and the profile pixel size goes into AlbumArtResolution. UID is
                    // 101 and the two counters are 0, as in the default tables.
                    table.Rows.Add(101, modelName, formats, _videoRes, "0x0", movieRes, exifResolution, frame, bitrate, device, 0, 0);
                    return table;
                }
            }
            else
            {
                string formats = string.Empty;
                string frame = string.Empty;
                string bitrate = string.Empty;
                string _videoRes = string.Empty;
                string exifResolution = string.Empty;

                //Read from device registry temporarily
                int maxID = (int)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB", "MaxID", 0);
                int i = 0;
                for (i = 1; i <= maxID; i++)
                {
                    string key = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", i);
                    string modeName = (string)Microsoft.Win32.Registry.GetValue(key, "Model Name", "");

                    if (modelName == modeName)
                    {
                        string deviceReg = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}\Default", i);
                        if (string.IsNullOrEmpty(deviceReg) == false)
                        {
                            // Without a Contents profile, the output formats come from the
                            // registry ConvExt value instead, and the pixel size is "0x0".
                            formats = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "ConvExt", "");
                            frame = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "DefaultFR", "");
                            bitrate = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "DefaultBit", "");
                            _videoRes = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "VideoRes", "");
                            exifResolution = (string)Microsoft.Win32.Registry.GetValue(deviceReg, "ExifRes", "");

                            if (string.IsNullOrEmpty(frame) || string.IsNullOrEmpty(bitrate) ||
                                string.IsNullOrEmpty(_videoRes) || string.IsNullOrEmpty(_videoRes)) continue;
                            else break;
                        }
                    }
                }

                if (string.IsNullOrEmpty(_videoRes))
                {
                    _videoRes = "320x240";
                }
                string movieRes = "0x0";
                if (string.IsNullOrEmpty(frame))
                {
                    frame = "15";
                }
                frame = (int.Parse(frame) * 100).ToString();
                if (string.IsNullOrEmpty(bitrate))
                {
                    bitrate = "128000"; //128kbps
                }
                string device = string.Empty;
                if (null != deviceProfile)
                {
                    device = deviceProfile.GetPropertyValue(DeviceProductTypeProperty);
                }
                table.Rows.Add(101, modelName, formats, _videoRes, "0x0", movieRes, exifResolution, frame, bitrate, device, 0, 0);
                return table;
            }
            return null;
        }

        /// <summary>
        /// If the drop-down closes with nothing selected, the default folder is put back on top and
        /// selected. _bFirst makes OnLocationSelChanged skip this change, so _targetPath is not
        /// updated by it.
        /// </summary>
        private void OnLocationDropClosed(object sender, EventArgs args)
        {
            if (ui_combo_Location.SelectedIndex == -1)
            {
                _bFirst = true;
                ui_combo_Location.Items.Insert(0, _defaultItem);
                ui_combo_Location.SelectedIndex = 0;
                ui_combo_Location.ToolTip = ui_combo_Location.SelectedItem as string;
            }
        }

        /// <summary>
        /// Records a user's choice as the destination and rechecks Convert. The first change after
        /// _bFirst was set is consumed without updating _targetPath.
        /// </summary>
        private void OnLocationSelChanged(object sender, EventArgs args)
        {
            int index = ui_combo_Location.SelectedIndex;

            if (!_bFirst && index >= 0)
            {
                _bLocationSet = true;
                _convertSetItem._targetPath = ui_combo_Location.SelectedItem.ToString();                  
                CheckConvertEnable(false);
            }
            else _bFirst = false;
        }

        /// <summary>
        /// Saves the current choices under \ConvertInfo. When called from the Start handler
        /// (IsSettingWnd false), it also saves the format and, for a local destination, moves the
        /// previous SavePath into the TempPath history before storing the new one. The product and
        /// model come from _selectRow and the numbers from the settings object, so both must be
        /// filled first. ProductName receives the row's Device column, such as "Desktop" for the
        /// desktop default.
        /// </summary>
        private void SaveModelInfotoReg(bool IsSettingWnd)
        {
            string key = @"\ConvertInfo";
            string data;

            if (!IsSettingWnd)
            {
                data = ui_combo_Format.SelectedItem.ToString();
                RegistryManager.SetValue(key, "Format", data);
                _convertSetItem._targetExt = data;

                if (_bLocationSave)
                {
                    // The old SavePath is read before it is overwritten, so the history keeps the
                    // folder that was current until now.
                    data = RegistryManager.GetDataEx(key, "SavePath", null) as string;
                    if (data != null)
                        SaveTempPath(data, _convertSetItem._targetPath);

                    data = _convertSetItem._targetPath;
                    if (data != null)
                        RegistryManager.SetValue(key, "SavePath", data);
                }
            }

            data = _selectRow["Device"].ToString();
            RegistryManager.SetValue(key, "ProductName", data);

            data = _selectRow["ModelName"].ToString();
            RegistryManager.SetValue(key, "ModelName", data);
            _convertSetItem._modelName = data;
            if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_DTV)
                RegistryManager.SetValueEx(key, "isDTVMode", 1, RegistryValueKind.DWord);
            else
                RegistryManager.SetValueEx(key, "isDTVMode", 0, RegistryValueKind.DWord);

            // Stored as text like "480x272"; GetDefaultSettingValue splits it back on 'x'.
            data = _convertSetItem._physicalInfo.nLCDWidth.ToString() + "x" + _convertSetItem._physicalInfo.nLCDHeight.ToString();
            RegistryManager.SetValue(key, "Resolution", data);

            data = _convertSetItem._physicalInfo.nFrames.ToString();
            RegistryManager.SetValue(key, "Frames", data);

            data = _convertSetItem._physicalInfo.nBitrate.ToString();
            RegistryManager.SetValue(key, "Bitrates", data);

            // Flags and integers from the settings are stored as DWORD values;
            // GetDefaultSettingValue reads 1 as true for the flags.
            RegistryManager.SetValueEx(key, "Invert", _convertSetItem._convertMovie, RegistryValueKind.DWord);      

            RegistryManager.SetValueEx(key, "FontSize", _convertSetItem._captionSize, RegistryValueKind.DWord); 
                                                                  
            RegistryManager.SetValueEx(key, "Caption", _convertSetItem._useCaption, RegistryValueKind.DWord);

            RegistryManager.SetValueEx(key, "Stretch", _convertSetItem._stretchMode, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Keeps a history of earlier destinations as tempPath_0, tempPath_1 and so on, with a
        /// PathCount value. If an entry equals selectPath, that entry is overwritten with savePath
        /// and nothing else changes. Otherwise every entry moves down one slot and savePath becomes
        /// tempPath_0.
        /// </summary>
        private void SaveTempPath(string savePath, string selectPath)
        {
            string key = @"\ConvertInfo\TempPath";
            string keyData, interData1, interData2;
            object table = RegistryManager.GetDataEx(key, "PathCount", null);
            int tableCount = 0;
            if (table != null)
                tableCount = (int)table;

            for (int i = 0; i < tableCount; i++)
            {
                keyData = string.Format("tempPath_{0}", i);
                interData1 = RegistryManager.GetData(key, keyData);
                
                if (interData1 == selectPath)
                {
                    RegistryManager.SetValue(key, keyData, savePath);
                    return;
                }
            }
            
            // Example with history A, B and a count of 2: tempPath_1 becomes A, tempPath_2 becomes
            // B, and finding tempPath_2 empty ends the loop. tempPath_0 is then set to savePath
            // and PathCount to 3. With no history the loop is skipped and the count becomes 1.
            interData1 = RegistryManager.GetData(key, "tempPath_0");
            int nCount = 1;
            for (int i = 0; i < tableCount; i++)
            {
                nCount++;
                keyData = string.Format("tempPath_{0}", i+1);
                interData2 = RegistryManager.GetData(key, keyData);
                RegistryManager.SetValue(key, keyData, interData1);
                if (interData2 == null)
                {
                    break;
                }
                interData1 = interData2;
            }

            RegistryManager.SetValue(key, "tempPath_0", savePath);
            RegistryManager.SetValueEx(key, "PathCount", nCount, RegistryValueKind.DWord);
            
        }

        /// <summary>
        /// Restores the saved product, model, format and destination. The product name maps to 0
        /// for Mobile, 1 for MP3, 2 for Desktop and 3 for DTV, plus one while the Select
        /// placeholder is still first, so "MP3" selects index 2; an unrecognised name maps like
        /// Mobile. The model and format are matched by exact text against whatever the combos hold
        /// at that moment.
        /// </summary>
        private void LoadModelInfofromReg()
        {
            string key = @"\ConvertInfo";
            string data = null;

            data = RegistryManager.GetDataEx(key, "ProductName", null) as string;
            if (data != null)
            {
                int i = 0;
                if (data == "Mobile") i = 0;
                else if (data == "MP3") i = 1;
                else if (data == "Desktop") i = 2;
                else if (data == "DTV") i = 3;
                if (ui_combo_Product.Items[0].ToString() == Res.CMN_Select) i++;
                ui_combo_Product.SelectedIndex = i;
            }

            data = RegistryManager.GetDataEx(key, "ModelName", null) as string;
            if (data != null)
            {
                for (int i = 0; i < ui_combo_Model.Items.Count; i++)
                    if (data == ui_combo_Model.Items[i].ToString())
                    {                        
                        ui_combo_Model.SelectedIndex = i;
                        break;
                    }
            }

            data = RegistryManager.GetDataEx(key, "Format", null) as string;
            if (data != null)
            {
                for (int i = 0; i < ui_combo_Format.Items.Count; i++)
                    if (data == ui_combo_Format.Items[i].ToString())
                    {
                        ui_combo_Format.SelectedIndex = i;
                        break;
                    }
            }

            // The location combo gets the saved path, or the default folder when none was saved,
            // followed by every stored history entry; the first entry is then selected.
            data = RegistryManager.GetDataEx(key, "SavePath", null) as string;
            if (data == null)
            {
                ui_combo_Location.Items.Insert(0, _defaultItem);                
            }
            else { ui_combo_Location.Items.Add(data); }

            // _bFirst consumes the selection change caused by SelectedIndex = 0 below, so
            // _targetPath is not set during construction; the Start handler copies the combo text
            // when it needs it.
            _bLocationSet = true;
            _bFirst = true;

            object tableCount = RegistryManager.GetDataEx(key + @"\TempPath", "PathCount", null);
            if (tableCount != null)
            {
                int count = (int)tableCount;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        string tableKey = string.Format("tempPath_{0}", i);
                        data = RegistryManager.GetDataEx(key+@"\TempPath", tableKey, null) as string;
                        if (data != null)
                            ui_combo_Location.Items.Add(data);    
                    }
                }
            }

            ui_combo_Location.SelectedIndex = 0;
            ui_combo_Location.ToolTip = ui_combo_Location.SelectedItem as string;
        }

        /// <summary>
        /// Tells the drag manager that the pointer has left the hosting frame.
        /// </summary>
        private void MainSubFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            this.dragManager.listViewOut();
        }

        /// <summary>
        /// Fills the settings object from \ConvertInfo. Missing flags default to off, caption font
        /// size to 2 and stretch mode to 1. Bitrate, frames and resolution come from the registry
        /// only when they are stored, the DTV choice matches the stored isDTVMode, and the selected
        /// model equals the stored ModelName. Otherwise they come from _selectRow, which must
        /// already be set.
        /// </summary>
        private void GetDefaultSettingValue()
        {
            string key = @"\ConvertInfo";
            bool __dtvMode = false;
            if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_DTV)
                __dtvMode = true;

            bool isDTVMode = false;
            object data = RegistryManager.GetDataEx(key, "isDTVMode", null);
            if (data != null)
            {
                if ((int)data == 1)
                    isDTVMode = true;
                else
                    isDTVMode = false;
            }

            data = RegistryManager.GetDataEx(key, "Invert", null);
            if (data != null)
            {
                if ((int)data == 1)
                    _convertSetItem._convertMovie = true;
                else
                    _convertSetItem._convertMovie = false;
            }
            else _convertSetItem._convertMovie = false;

            data = RegistryManager.GetDataEx(key, "Caption", null);
            if (data != null)
            {
                if ((int)data == 1)
                    _convertSetItem._useCaption = true;
                else
                    _convertSetItem._useCaption = false;
            }
            else _convertSetItem._useCaption = false;                              

            data = RegistryManager.GetDataEx(key, "FontSize", null);
            if (data != null)
                _convertSetItem._captionSize = (int)data;
            else _convertSetItem._captionSize = 2;

            data = RegistryManager.GetDataEx(key, "Stretch", null); //if not exsit, set default mode stretch
            if (data != null)
                _convertSetItem._stretchMode = (int)data;
            else _convertSetItem._stretchMode = 1;

            string productType = RegistryManager.GetDataEx(key, "ProductName", null) as string;
            string modelName = RegistryManager.GetDataEx(key, "ModelName", null) as string;

            bool bSameModel = false;            

            // A stored model counts only when both the product and the model name were saved.
            if(productType != null && modelName != null)
            {
                if (modelName == ui_combo_Model.SelectedItem.ToString())
                {
                    bSameModel = true;
                }
            }                
            //if there is no lats selected value, set default value.
            //if last select dtv mode, but new is device mode, we have to re-read new value.
            //if last select modelname, but new modelname is another, we have to read new value.                

            data = RegistryManager.GetDataEx(key, "Bitrates", null);
            if (data == null || __dtvMode != isDTVMode || bSameModel == false)
                data = _selectRow["Bitrate"];
            _convertSetItem._physicalInfo.nBitrate = int.Parse(data as string);
                
            data = RegistryManager.GetDataEx(key, "Frames", null);
            if (data == null || __dtvMode != isDTVMode || bSameModel == false)
                data = _selectRow["Frame"];
            _convertSetItem._physicalInfo.nFrames = int.Parse(data as string);
                
            data = RegistryManager.GetDataEx(key, "Resolution", null);
            if (data == null || __dtvMode != isDTVMode || bSameModel == false)
                data = _selectRow["MovieResolution"];

            // A semicolon list keeps its first entry, so "480x272;320x240" becomes "480x272",
            // which is split on 'x' into width 480 and height 272. A value without an 'x' leaves
            // the stored size unchanged.
            int i = (data as string).IndexOf(';');
            if (i > 0)
                data = (data as string).Substring(0, i);

            string[] resolution = data.ToString().Split(new char[] { 'x' });
            if (resolution.Length > 1)
            {
                _convertSetItem._physicalInfo.nLCDWidth = int.Parse(resolution[0]);
                _convertSetItem._physicalInfo.nLCDHeight = int.Parse(resolution[1]);
            }
        }

        /// <summary>
        /// Returns the model names of connected devices reachable by drive, followed by "My
        /// Computer", and rebuilds _deviceList to match; the local entry gets DeviceID "-1". Only
        /// each device's first connection is examined, and manual-link, file-system, internal
        /// mass-storage and Bluetooth connections are left out. The array has one slot per device
        /// plus one, so slots after "My Computer" stay null when devices are skipped.
        /// </summary>
        string[] GetDeviceList()
        {
            string[] result = new string[_deviceManage.DeviceList.Count + 1];
            _deviceList.Clear();
            int i = 0;
            DeviceList connectDevice = null;
            foreach (IDevice item in _deviceManage.DeviceList)
            {
                if (item.DeviceConnectionList.Count > 0)
                {
                    connectDevice = new DeviceList();
                    if (item.DeviceConnectionList[0].ConnectionMode != ConnectionMode.ManualLink &&
                        item.DeviceConnectionList[0].ConnectionMode != ConnectionMode.FileSystem &&
                        item.DeviceConnectionList[0].ConnectionMode != ConnectionMode.InternalMassStorage &&                        
                        item.DeviceConnectionList[0].ConnectionMode != ConnectionMode.Bluetooth &&
                        item.DeviceConnectionList[0].Drive != null)
                    {
                        connectDevice.Device = item;
                        connectDevice.DeviceID = item.DeviceConnectionList[0].DeviceConnectionID.ToString();
                        connectDevice.ModelName = item.ModelName;
                        _deviceList.Add(connectDevice);
                        result[i++] = item.ModelName;
                    }
                }
            }
            
            DeviceList device = new DeviceList();
            device.DeviceID = "-1";
            device.Device = null;
            device.ModelName = Res.CMN_My_Computer;
            _deviceList.Add(device);
            result[i] = Res.CMN_My_Computer;
            return result;
        }

        /// <summary>
        /// Lets the user pick any folder. The choice is accepted only when its drive is listed and
        /// has more than 1024 bytes free; otherwise the handler returns with the location
        /// unchanged. An accepted folder becomes the top, selected entry. If its drive letter
        /// belongs to a connected device, that device's ID is recorded and the path is not
        /// remembered as SavePath. Exceptions end the handler without a message.
        /// </summary>
        private void ui_btnBrowse_Click(object sender, RoutedEventArgs e)
        {         
            ShFolderBrowserDialog _dlg = new ShFolderBrowserDialog();
            _dlg.Init(null, ui_combo_Location.SelectedItem.ToString());
            if (_dlg.ShowDialog())
            {
                _bFirst = false;
                try
                {
                    if (string.IsNullOrEmpty(_dlg.SelectedPath) == false)
                    {   
                        DriveInfo[] drives = DriveInfo.GetDrives();
                        bool bFind = false;
                        foreach (DriveInfo itDrive in drives)
                        {
                            // Drives are matched on their first two characters, so "D:\" matches a
                            // chosen path such as "D:\Videos".
                            if (itDrive.Name.Substring(0, 2) == _dlg.SelectedPath.Substring(0, 2))                            
                            {
                                if (itDrive.TotalFreeSpace > 1024)
                                {
                                    bFind = true;
                                    break;
                                }
                                else return;                                
                            }
                            
                        }

                        if (bFind == false) return;

                        ui_combo_Location.Items.Insert(0, _dlg.SelectedPath);
                        ui_combo_Location.SelectedIndex = 0;
                        ui_combo_Location.ToolTip = ui_combo_Location.SelectedItem as string;
                        _bLocationSet = true;
                        CheckConvertEnable(false);
                        _bLocationSave = true;
                        _convertSetItem._selectDeviceID = 0;
                        
                        // Refreshing _deviceList here lets the loop below find the device, if any,
                        // whose DriveLetter equals the first character of the chosen path.
                        string[] deviceNames = GetDeviceList();
                        foreach (DeviceList item in _deviceList)
                        {
                            if (item.Device != null && _dlg.SelectedPath.Substring(0, 1) == item.Device.DriveLetter)
                            {
                                _convertSetItem._selectDeviceID = int.Parse(item.DeviceID);
                                _bLocationSave = false;
                                break;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Any row with a positive MediaProperty counts as a DRM movie.
        /// </summary>
        private bool IsExistDRM_Movie()
        {
            foreach (ConvertListItem item in _ListItem)
            {
                if (item.MediaProperty > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// DRM output is allowed only when a destination is set, the top location entry is
        /// selected, and the chosen model has a nonzero DRM value among the built-in MP3 models.
        /// That value is cast to short and stored as the target uPID; for example, 20761 for the
        /// third MP3 default fits the short range.
        /// </summary>
        private bool IsSupportDRM_Movie()
        {
            if (_bLocationSet && ui_combo_Location.SelectedIndex == 0)
            {
                if (null != _convertSetItem._modelName)
                {
                    short supportDRM = (short)GetSupportDRM("MP3", _convertSetItem._modelName);
                    if (supportDRM > 0)
                    {
                        _convertSetItem._physicalInfo.uPID = supportDRM;
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the IsPopupWidget DWORD under \ConvertInfo; 0 means no converting popup, and any
        /// other value means one is open.
        /// </summary>
        private bool IsPopUpConvertingWnd()
        {
            string key = @"\ConvertInfo";
            object data = RegistryManager.GetDataEx(key, "IsPopupWidget", null);
            if ((int)data == 0) return false;
            return true;
        }

        /// <summary>
        /// Maps a file extension, dot included and in any letter case, to the container label used
        /// in _VDSpecList. .mpg, .mpeg, .vro and .vob share "PS", and an unlisted extension gives
        /// null.
        /// </summary>
        string GetContainterFromEXT(string ext)
        {
            if (ext.ToLower() == ".mpg" || ext.ToLower() == ".mpeg" || ext.ToLower() == ".vro" || ext.ToLower() == ".vob")
                return "PS";
            else if (ext.ToLower() == ".avi")
                return "AVI";
            else if (ext.ToLower() == ".wmv")
                return "WMV";
            else if (ext.ToLower() == ".mp4")
                return "MP4";
            else if (ext.ToLower() == ".3gp")
                return "3GPP";
            else if (ext.ToLower() == ".mkv")
                return "MKV";
            else if (ext.ToLower() == ".ts")
                return "TS";
            else
                return null;
        }

        /// <summary>
        /// Checks a list row against the container specs. It returns 0 when the container is
        /// unknown, the codec matches no spec, or the picture is too large; 1 when the decoder has
        /// a spec and the picture is strictly smaller; and 2 when the codec cannot be read or
        /// named. For example, a 640x480 AVI with codec "DIVX" meets the Divx limit 720X576 and
        /// returns 1, while 1920x1080 against 1920X1080 returns 0. Only the first spec with the
        /// same decoder is tried.
        /// </summary>
        int ComparefromDTVSpec(ConvertListItem item)
        {
            string fileExt = Path.GetExtension(item.FilePath);
            string container = GetContainterFromEXT(fileExt);
            if (container != null)
            {
                foreach (Containers cts in _VDSpecList)
                {
                    if (cts.Container == container)
                    {
                        // Reads the file's video info through the shared MediaFileManager once a
                        // known container is found.
                        VideoInfo videoInfo = new VideoInfo(item.FilePath);
                        _FileManager.GetVideoInfo(ref videoInfo, false);
                        if (videoInfo.VideoCodec == null || videoInfo.VideoCodec == string.Empty)
                            return 2;

                        string decoder;
                        if (videoInfo.VideoCodec != null && videoInfo.VideoCodec.Length > 0)
                            decoder = GetVideoDecoder(videoInfo.VideoCodec);
                        else
                        {
                            if (cts.Container == "WMV")
                                decoder = "";
                            else
                                decoder = "Not Found";
                        }

                        if (decoder == "Not Found")
                            return 2;

                        foreach (ChelseaSpec chelsea in cts._ChelseaSpecList)
                        {
                            if (chelsea.VideoDecoder == decoder)
                            {
                                if (CompareResolution(videoInfo.Height, videoInfo.Width, chelsea.Resolution))
                                    return 1;
                                break;
                            }                               
                        }
                        break;
                    }                       
                }                    
            }

            return 0;
        }

        /// <summary>
        /// Spec resolutions are written "WIDTHXHEIGHT" with an upper-case X, so index 0 is the
        /// width limit and index 1 the height limit; both dimensions must be strictly below them.
        /// </summary>
        bool CompareResolution(int height, int width, string resolution)
        {
            string[] tmpArray = resolution.Split(new char[] { 'X' });
            if (height < int.Parse(tmpArray[1].ToString()) && width < int.Parse(tmpArray[0].ToString()))
                return true;
            return false;
        }

        int SearchPassTarget(ref int notSupportCnt)
        {
            notSupportCnt = 0;
            long[] nid = new long[_ListItem.Count];
            int count = 0;
            int check = 0;
            for (int i = _ListItem.Count - 1; i >= 0; i--)
            {
                check = ComparefromDTVSpec(_ListItem[i]);
                if (check > 0)
                {
                    if (check == 2)
                        notSupportCnt++;

                    nid[count++] = _ListItem[i].NID;                        
                    _ListItem.RemoveAt(i);
                }
            }

            if (count > 0)
            {
                int i = count;
                for (; i < _ListItem.Count; i++)
                    nid[i] = -1;                        

                DBManager.Instance.DeleteConvertItems(nid);
            }
            return count;
        }

        /// <summary>
        /// Returns the built-in defaults for a product type as a table with the same columns as
        /// GetDeviceDataFromDeviceProfile, or null for an unknown type. Every row gets UID 101 and
        /// 0 for use_count and SupportDRM; a model's DRM value is looked up separately through
        /// GetSupportDRM.
        /// </summary>
        private DataTable GetDefaultDeviceDataTable(string deviceType)
        {
            DataTable table = new DataTable();
            table.Columns.Add("UID", typeof(int));
            table.Columns.Add("ModelName", typeof(string));
            table.Columns.Add("ConvertExt", typeof(string));
            table.Columns.Add("MovieResolution", typeof(string));
            table.Columns.Add("ImageResolution", typeof(string));
            table.Columns.Add("AlbumArtResolution", typeof(string));
            table.Columns.Add("ExifResolution", typeof(string));
            table.Columns.Add("Frame", typeof(string));
            table.Columns.Add("Bitrate", typeof(string));
            table.Columns.Add("Device", typeof(string));
            table.Columns.Add("use_count", typeof(long));
            table.Columns.Add("SupportDRM", typeof(long));

            switch (deviceType)
            {
                case "MP3":
                    {
                        foreach (ConvertModelItem item in defaultMP3)
                            table.Rows.Add(101, item.modelName, item.convertExt, item.movieResolution, item.imageResolution,
                                item.albumResolution, item.exifResolution, item.frame, item.bitrate, item.device, 0, 0);
                    }
                    break;
                case "Mobile":
                    {
                        foreach (ConvertModelItem item in defaultMobile)
                            table.Rows.Add(101, item.modelName, item.convertExt, item.movieResolution, item.imageResolution,
                                item.albumResolution, item.exifResolution, item.frame, item.bitrate, item.device, 0, 0);
                    }
                    break;
                case "Desktop":
                    {
                        table.Rows.Add(101, defaultDeskTop.modelName, defaultDeskTop.convertExt, defaultDeskTop.movieResolution, defaultDeskTop.imageResolution, 
                            defaultDeskTop.albumResolution,defaultDeskTop.exifResolution, defaultDeskTop.frame, defaultDeskTop.bitrate, defaultDeskTop.device, 0, 0);                        
                    }
                    break;
                case "DTV":
                    {
                        table.Rows.Add(101, defaultDTV.modelName, defaultDTV.convertExt, defaultDTV.movieResolution, defaultDTV.imageResolution,
                            defaultDTV.albumResolution, defaultDTV.exifResolution, defaultDTV.frame, defaultDTV.bitrate, defaultDTV.device, 0, 0);
                    }
                    break;
                default:
                    return null;
            }
            return table;
        }

        /// <summary>
        /// Starts a conversion. Controls are disabled first and re-enabled on each early return; if
        /// a converting popup is already open, the handler returns and leaves them disabled. It
        /// then resolves the device row for the model, fills settings from the registry unless the
        /// settings dialog already supplied them, and saves the choices. Next it checks the
        /// destination folder and, for WMV input or output, the media player version, and finally
        /// opens ConvertingWindow on the shared list.
        /// </summary>
        private void ui_btnConvertStart_Click(object sender, RoutedEventArgs e)
        {
            SetButtons(false);
            if (IsPopUpConvertingWnd())
                return;

            // When DRM files are queued but the target cannot take them, the user may remove those
            // rows; either way, this start is abandoned.
            if (IsExistDRM_Movie())
            {
                if (!IsSupportDRM_Movie())
                {
                    if (WidgetEventAgent.MessageBoxPopup(this,
                        Res.VCW_NOT_SUPPORT_DRM + "\r\n" + Res.VCW_IS_DELETE_DRM_FILES,
                        Res.CMN_Ok, MessageBoxOption.YesNo) == System.Windows.MessageBoxResult.Yes)
                    {
                        // Rows are found on a copy of the list so they can be removed from
                        // _ListItem during the walk; the database delete is followed by
                        // renumbering.
                        ConvertListItem[] convertItem = new ConvertListItem[_ListItem.Count];
                        _ListItem.CopyTo(convertItem, 0);
                        List<long> drmNids = new List<long>();
                        foreach (ConvertListItem item in convertItem)
                        {
                            ConvertListItem convertlistItem = item as ConvertListItem;
                            if (convertlistItem.MediaProperty > 0)
                            {
                                _ListItem.Remove(convertlistItem);
                                drmNids.Add(convertlistItem.NID);
                            }
                        }
                        if (drmNids.Count > 0)
                        {
                            DBManager.Instance.DeleteConvertItems(drmNids.ToArray());
                            SetSourceFromDB(true);
                        }
                        ui_gridControl.Items.Refresh();
                    }
                    SetButtons(true);
                    return;
                }
            }

            DataTable deviceData = null;
            // Device data comes from the built-in tables for default models. Other models use the
            // device profile, with the defaults as a fallback when that yields nothing. Desktop
            // and DTV use their one default row.
            if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_Mobile)
            {
                if (IsDefaultModel(Res.VCW_Combo_Mobile, ui_combo_Model.SelectedItem.ToString()))
                {
                    deviceData = GetDefaultDeviceDataTable("Mobile");
                }
                else
                {
                    deviceData = GetDeviceDataFromDeviceProfile(ui_combo_Model.SelectedItem.ToString());
                    if (deviceData == null || deviceData.Rows.Count <= 0)
                    {
                        deviceData = GetDefaultDeviceDataTable("Mobile");
                    }                    
                }
            }
            else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_MP3)
            {
                if (IsDefaultModel(Res.VCW_Combo_MP3, ui_combo_Model.SelectedItem.ToString()))
                {
                    deviceData = GetDefaultDeviceDataTable("MP3");
                }
                else
                {
                    deviceData = GetDeviceDataFromDeviceProfile(ui_combo_Model.SelectedItem.ToString());
                    if (deviceData == null || deviceData.Rows.Count <= 0)
                    {
                        deviceData = GetDefaultDeviceDataTable("MP3");
                    }
                }
            }
            else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_Desktop)
            {   
                deviceData = GetDefaultDeviceDataTable("Desktop");
                if (deviceData == null || deviceData.Rows.Count <= 0)
                {
                    deviceData = GetDeviceDataFromDeviceProfile(ui_combo_Model.SelectedItem.ToString());
                }
            }
            else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_DTV)
            {
                deviceData = GetDefaultDeviceDataTable("DTV");
            }

            // _selectRow becomes the row whose ModelName equals the selected model; if no row
            // matches, it keeps the row from an earlier call.
            if (deviceData.Rows.Count > 0)
            {
                foreach (DataRow row in deviceData.Rows)
                {
                    if (ui_combo_Model.SelectedItem.ToString() == row["ModelName"].ToString())
                    {
                        _selectRow = row;
                        break;
                    }
                }
            }

            // If the settings dialog has not been used since the last product or model change,
            // defaults are loaded and the selected location becomes the target. Otherwise the
            // dialog's values stay, and only a missing target path is filled in.
            if (!_convertSetItem._bGetValue)
            {
                GetDefaultSettingValue();
                _convertSetItem._targetPath = ui_combo_Location.SelectedItem.ToString();
            }
            else if(string.IsNullOrEmpty(_convertSetItem._targetPath))
            {
                _convertSetItem._targetPath = ui_combo_Location.SelectedItem.ToString();
            }

            // Choices are saved before the folder check, so they are kept even when the start is
            // aborted because the folder is missing.
            SaveModelInfotoReg(false);
            if (!System.IO.Directory.Exists(_convertSetItem._targetPath))
            {
                string content = string.Format(Res.VCW_NotExist_Path, _convertSetItem._targetPath);
                
                WidgetEventAgent.MessageBoxPopup(this, content, Res.CMN_Ok, MessageBoxOption.None);
                SetButtons(true);
                return;
            }

            //exist .wmv file in list
            bool isExistWMVFile = false;
            // Any .wmv source, not only WMV output, triggers the player version check below.
            foreach(ConvertListItem item in _ListItem)
            {                
                string fileExt = Path.GetExtension(item.FilePath);
                if(fileExt.ToLower() == ".wmv")
                {
                    isExistWMVFile = true;
                    break;
                }
            }          

            if (_convertSetItem._targetExt == "WMV" || isExistWMVFile)
            {
                // PlayerVersion is a comma-separated string, and only the part before the first
                // comma is compared. For example, "11,0,5721,5145" gives 11, which passes. The
                // value must contain a comma; a missing value counts as too old.
                string playerVersion = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\MediaPlayer\PlayerUpgrade", "PlayerVersion", null) as string;
                string wmpVersion = playerVersion == null ? null : playerVersion.Substring(0, playerVersion.IndexOf(','));
                if (wmpVersion == null || int.Parse(wmpVersion) < 11)
                {
                    // The message shows the raw version text; a missing value is formatted as
                    // empty.
                    string message = string.Format(Res.VCW_Install_WMP11, playerVersion);
                    WidgetEventAgent.MessageBoxPopup(this, 
                        TypedMessagePanel.MessageType.Warning,
                        message, Res.CMN_Warning,
                        MessageBoxOption.None);

                    SetButtons(true);
                    return;
                }
            }

            // The popup receives the settings object, the row count and this control. It shares
            // the same _ListItem collection object rather than a copy, so additions and removals
            // made here are visible to it. It is shown with false as the last argument, unlike the
            // settings and folder popups.
            convertWnd = new ConvertingWindow(_convertSetItem, ui_gridControl.Items.Count, this);
            convertWnd._ListItem = _ListItem;
            SubFrame ParentSubFrame = new MessageBoxFrame(convertWnd, Res.VCW_MainTitle);
            convertWnd.SubFrameInstance = ParentSubFrame;
            WidgetEventAgent.PopupSubFrame(null, ParentSubFrame, false);
        }

        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            OnOpenEasyGuide();
        }

        /// <summary>
        /// Raises PopupEasyGuide to the main window with this assembly's name, so the receiver can
        /// tell which widget asked. Invoke on the application dispatcher runs it synchronously on
        /// the UI thread.
        /// </summary>
        public void OnOpenEasyGuide()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                 new Action(() =>
                 {
                     PopupEasyGuideArgs args = new PopupEasyGuideArgs();
                     args.WidgetNamespace = Assembly.GetAssembly(this.GetType()).GetName().Name;
                     args.EventName = WidgetEventName.PopupEasyGuide;
                     args.Destination = WidgetEventDestination.MainWindow;

                     WidgetEventAgent.CallEvent(this, args);
                 }
            ));
        }

        /// <summary>
        /// Opens the settings dialog once both a product and a model are chosen. The device row is
        /// resolved as in the Start handler, and its model name, bitrate, frame and resolution are
        /// copied into the settings as the limits the dialog offers. On OK, the dialog's settings
        /// object replaces the current one, the format choice is copied back, everything except
        /// format and path is saved, and _bGetValue tells Start to keep these values.
        /// </summary>
        private void ui_btnSetting_Click(object sender, RoutedEventArgs e)
        {
            if (ui_combo_Product.SelectedValue.ToString() != Res.CMN_Select &&
                ui_combo_Model.SelectedValue.ToString() != Res.CMN_Select)
            {
                DataTable deviceData = null;
                if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_Mobile)
                {
                    if (IsDefaultModel(Res.VCW_Combo_Mobile, ui_combo_Model.SelectedItem.ToString()))
                    {
                        deviceData = GetDefaultDeviceDataTable("Mobile");
                    }
                    else
                    {
                        deviceData = GetDeviceDataFromDeviceProfile(ui_combo_Model.SelectedItem.ToString());
                        if (deviceData == null || deviceData.Rows.Count <= 0)
                        {
                            deviceData = GetDefaultDeviceDataTable("Mobile");
                        }                        
                    }
                }
                else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_MP3)
                {
                    if (IsDefaultModel(Res.VCW_Combo_MP3, ui_combo_Model.SelectedItem.ToString()))
                    {
                        deviceData = GetDefaultDeviceDataTable("MP3");
                    }
                    else
                    {
                        deviceData = GetDeviceDataFromDeviceProfile(ui_combo_Model.SelectedItem.ToString());
                        if (deviceData == null || deviceData.Rows.Count <= 0)
                        {
                            deviceData = GetDefaultDeviceDataTable("MP3");
                        }
                    }
                }
                else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_Desktop)
                {
                    deviceData = GetDefaultDeviceDataTable("Desktop");                    
                    if (deviceData == null || deviceData.Rows.Count <= 0)
                    {
                        deviceData = GetDeviceDataFromDeviceProfile(ui_combo_Model.SelectedItem.ToString());
                    }
                }
                else if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_DTV)
                {
                    deviceData = GetDefaultDeviceDataTable("DTV");
                }

                if (deviceData.Rows.Count > 0)
                {
                    foreach (DataRow row in deviceData.Rows)
                    {
                        if (ui_combo_Model.SelectedItem.ToString() == row["ModelName"].ToString())
                        {
                            _selectRow = row;                            
                            _convertSetItem._targetModelName = _selectRow["ModelName"].ToString();
                            _convertSetItem._maxBitrate = _selectRow["Bitrate"].ToString();
                            _convertSetItem._maxFrame = _selectRow["Frame"].ToString();
                            _convertSetItem._maxResolution = _selectRow["MovieResolution"].ToString();
                            break;
                        }
                    }
                }
                
                bool dtvMode = false;
                if (ui_combo_Product.SelectedItem.ToString() == Res.VCW_Combo_DTV)
                    dtvMode = true;

                // Defaults are loaded just before the dialog opens, so it starts on the stored or
                // model values; this needs the _selectRow found above.
                GetDefaultSettingValue();
                SettingWindow settingWindow = new SettingWindow(_convertSetItem, ui_combo_Format, ui_combo_Format.SelectedIndex, dtvMode);
                SubFrame ParentSubFrame = new MessageBoxFrame(settingWindow, Res.CMN_Setting); 
                settingWindow.SubFrameInstance = ParentSubFrame;
                WidgetEventAgent.PopupSubFrame(this, ParentSubFrame, true);
                if (settingWindow.GetDlgResult())
                {
                    _convertSetItem = settingWindow.SetItems;
                    ui_combo_Format.SelectedIndex = settingWindow.ui_combo_format.SelectedIndex;
                    SaveModelInfotoReg(true);         
                    _convertSetItem._bGetValue = true;                    
                }
            }
        }

        public void OnClosed(object sender, EventArgs args)
        {
            //설정되어 있던 이벤트 핸들러를 컨버터위젯이 닫히는 시점에 등록 해제 한다.
            //위젯이 닫힐 때는 보여지는 시간도 얼마 되지 않으며 핸들러 설정을 꼭 해제할 필요가 없으나 해제해 줌으로 써 좀 더 명료하게 처리하고자 등록 해제 한다.
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
        }

        /// <summary>
        /// Static, so ticking "do not ask again" in the delete prompt applies to every instance of
        /// this control for the life of the process; the prompt's out parameter writes straight
        /// into it.
        /// </summary>
        private static Nullable<bool> _isNotShowDeletePopupChecked = false;
        /// <summary>
        /// Removes the selected rows after confirmation. Converted rows and the row being converted
        /// are kept; the others are removed from the list, deleted from the database by NID, and
        /// the list is renumbered. While the converting popup is open, it is told to refresh and
        /// given the new NID of the row still marked as converting. A message explains why that row
        /// was not deleted if it was part of the selection.
        /// </summary>
        private void ui_btnRemoveFiles_Click(object sender, RoutedEventArgs e)
        {
            bool isPopUpConvertingWnd = IsPopUpConvertingWnd();
            bool _bAssignCurrent = false;

            // convertCount is the number of rows that could be deleted at all, so nid2 is large
            // enough for any selection.
            int convertCount = 0;
            if (ui_gridControl.SelectedItems.Count > 0)
            {
                if (_isNotShowDeletePopupChecked == true ||
                    WidgetEventAgent.MessageBoxPopup(this,
                        TypedMessagePanel.MessageType.Question,
                        Res.CMN_Question, Res.CTM_Delete_Selected_Files, string.Empty,
                        MessageBoxOption.YesNo, (string)null, out _isNotShowDeletePopupChecked, false,
                        Res.CMN_NoQuestionLater) == System.Windows.MessageBoxResult.Yes)
                {
                    ConvertListItem item;
                    foreach (ConvertListItem nid in _ListItem)
                    {
                        item = nid as ConvertListItem;
                        if (!item.IsConverted)
                        {
                            if (item.NID != _CurrentConverNID)
                                convertCount++;
                            else
                            {
                                if (isPopUpConvertingWnd)
                                    _bAssignCurrent = true;
                            }
                        }
                    }

                    long[] nid2 = new long[convertCount];
                    int i = 0;
                    bool _bAssignMsg = false;

                    ConvertListItem[] items = new ConvertListItem[ui_gridControl.SelectedItems.Count];
                    ui_gridControl.SelectedItems.CopyTo(items, 0);
                    foreach (ConvertListItem selected in items)
                    {
                        // The list is walked backwards so RemoveAt does not shift rows that are
                        // still to be visited.
                        for (int k = _ListItem.Count - 1; k >= 0; k--)
                        {
                            //선택된 목록중에 컨버팅 중인 파일이 있으면, 변환 실패 메세지 표시하도록 설정한다.
                            //변환 완료된 파일이 아니면서 현제 변환 중인 파일도 아닐 경우에만 삭제한다.
                            if (selected.NID == _CurrentConverNID)
                            {
                                _bAssignMsg = true;
                            }
                            else if (selected == _ListItem[k] && !_ListItem[k].IsConverted)
                            {
                                if (_ListItem[k].NID != _CurrentConverNID)
                                {
                                    nid2[i++] = _ListItem[k].NID;
                                    _ListItem.RemoveAt(k);
                                }
                            }
                        }
                    }

                    if (convertCount > 0)
                    {
                        DBManager.Instance.DeleteConvertItems(nid2);    
                    }

                    // Renumbering after the delete can change the NID of the converting row, which
                    // is why it is searched for again by its state below.
                    SetSourceFromDB(true);   
                    
                    if (isPopUpConvertingWnd)
                    {
                        RefreshConvertingWnd();
                        foreach (ConvertListItem nid in _ListItem)
                        {
                            item = nid as ConvertListItem;
                            if (item.ConvertState == Res.DTR_MOVIE_CONVERTING)
                            {
                                _CurrentConverNID = item.NID;
                                convertWnd.ResetConvertingNID(_CurrentConverNID);                
                                break;
                            }
                        }                    
                    }
                    
                    // The message appears only when the popup is open, an unconverted row is being
                    // converted, and that row was among the selected ones.
                    if (_bAssignCurrent)
                    {
                        if (_bAssignMsg)
                        {
                            string content = Res.VCW_NOT_DELETE_FILE;
                            WidgetEventAgent.MessageBoxPopup(this, content, Res.CMN_Ok, MessageBoxOption.None);                       
                        }
                    }
                    //If there is no item in list, Set visual notice.
                    IsEnableNotice();
                }
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, 
                    TypedMessagePanel.MessageType.Warning, 
                    Res.IVW_PleaseSelectImage, Res.CMN_Warning,
                    MessageBoxOption.None);
            }
        }

        #region File List
        /// <summary>
        /// Callback from AddFileWindow for each path. The media type is masked to its top eight
        /// bits to get its category, and a nonzero contentsType must match it. Only movies succeed:
        /// with isJustCounting the call just reports true; otherwise readable video info is written
        /// to the converter table and synced. A movie whose width or height reads as 0 is counted
        /// in _notFindCodecFile and rejected.
        /// </summary>
        public bool AddMediaFile(string filePath, bool isJustCounting, EMediaType contentsType)
        {
            EMediaType type = FileFormat.Instance.RetrieveFileMediaType(filePath);    
            EMediaType movieType = (EMediaType)((int)type & unchecked((int)0xFF000000));

            if (contentsType != 0 && movieType != contentsType)
                return false;

            bool isSuccess = true;
            switch (movieType)
            {
                case EMediaType.Movie:                    
                    if (!isJustCounting)
                    {
                        VideoInfo videoInfo = new VideoInfo(filePath);
                        if (_FileManager.GetVideoInfo(ref videoInfo, false))
                        {
                            if (videoInfo.Width == 0 || videoInfo.Height == 0)
                            {
                                _notFindCodecFile++;
                                return false;
                            }
                            DBManager.Instance.AddConverter(videoInfo);
                            DBManager.Instance.UpdateTable(DBManager._tableEnum.CONVERT);                                
                        }
                    }
                    break;
                case EMediaType.Artist:
                case EMediaType.Document:
                default:
                    isSuccess = false;
                    break;
            }

            return isSuccess;
        }

        /// <summary>
        /// Files without DRM pass; DRM files pass only when a license for them exists.
        /// </summary>
        bool CheckDRMFile(string filepath)
        {
            if (DRMManager.__MA_IsDrmFile(filepath))
            {
                if (DRMManager.__MA_IsLicExist(filepath))
                    return true;
                else return false;
            }
            else return true;
        }

        /// <summary>
        /// Expands the given paths, warns about rejected ones, runs AddFileWindow to add each file
        /// through AddMediaFile, and reports codec failures. The caller reloads the grid
        /// afterwards.
        /// </summary>
        private void AddFiles(string[] fileList, EMediaType type)
        {
            if (fileList.Length == 0) return;

            List<string> tempList= new List<string>();

            int NotSupportCount = 0;
            
            foreach (string item in fileList)
            {
                string fileExt = Path.GetExtension(item);
                // .svi files and DRM files without a license are counted as not supported. An
                // accepted path that is a folder is expanded recursively, one that is a file is
                // added by its full name, and one that is neither is dropped.
                if ((!String.IsNullOrEmpty(item) || item != "NotSupported") && CheckDRMFile(item) && fileExt.ToLower() != ".svi")
                {
                    FileInfo fileInfo = new FileInfo(item);
                    if (!fileInfo.Exists)
                    {
                        DirectoryInfo dir = new DirectoryInfo(item);
                        if (dir.Exists)
                        {
                            tempList.AddRange(GetSubFileList(dir.FullName));
                        }
                    }
                    else
                    {
                        tempList.Add(fileInfo.FullName);
                    }
                }
                else
                    NotSupportCount++;
            }

            // When every path was rejected nothing is added; a partial rejection only shows a
            // warning before going on.
            if(fileList.Length == NotSupportCount)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.VCW_NOT_SUPPORT_FILES, Res.CMN_Ok, MessageBoxOption.None);
                return;
            }

            if(NotSupportCount > 0)
                WidgetEventAgent.MessageBoxPopup(this, Res.VCW_NOT_SUPPORT_FILES_2, Res.CMN_Ok, MessageBoxOption.None);


            
            string[] afterPack = tempList.ToArray();
            _notFindCodecFile = 0;
            // The add window runs with the AddMediaFile delegate. _notFindCodecFile is reset just
            // before it, so the counts after the popup refer to this batch.
            AddFileWindow addFileWindow = new AddFileWindow(afterPack, false, type);
            addFileWindow.AddMediaFileMethod = new AddFileWindow.AddMediaFile(AddMediaFile);
            SubFrame ParentSubFrame = new MessageBoxFrame(addFileWindow, Res.CMN_Add_File);
            addFileWindow.SubFrameInstance = ParentSubFrame;
            WidgetEventAgent.PopupSubFrame(this, ParentSubFrame, true);
            
            // If every path failed the codec check, the first codec message is shown; if only some
            // did, the second. Convert is re-evaluated only when no popup is running, counting the
            // just-added rows through isAddFile.
            if (_notFindCodecFile == afterPack.Length)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.VCW_CODEC_ERROR, "http://www.codecguide.com", Res.CMN_Ok, MessageBoxOption.None);
            }
            else
            {
                if(_notFindCodecFile > 0)
                    WidgetEventAgent.MessageBoxPopup(this, Res.VCW_CODEC_ERROR2, Res.CMN_Ok, MessageBoxOption.None);
            }
            if(!IsPopUpConvertingWnd())
                CheckConvertEnable(true);
        }
        
        /// <summary>
        /// Collects a folder's files followed by those of each subfolder, depth first, without any
        /// type filter; callers filter the result with IsNormalVideoType.
        /// </summary>
        private string[] GetSubFileList(string folderName)
        {
            List<string> list = new List<string>();

            DirectoryInfo parentDir = new DirectoryInfo(folderName);

            FileInfo[] files = parentDir.GetFiles();
            foreach (FileInfo file in files)
            {
                list.Add(file.FullName);
            }
            DirectoryInfo[] dirs = parentDir.GetDirectories();
            foreach (DirectoryInfo dir in dirs)
            {
                list.AddRange(GetSubFileList(dir.FullName));
            }

            return list.ToArray();
        }
        #endregion

        /// <summary>
        /// Opens a multi-select file dialog filtered to movie types. It starts at the last opened
        /// folder if that still exists, and at the user's Documents folder otherwise. Each chosen
        /// file is prechecked with IsNormalVideoType and replaced by the "NotSupported" placeholder
        /// if it fails, keeping positions aligned. AddFiles runs if any file passed, and the first
        /// file's folder is remembered.
        /// </summary>
        private void ui_btnAddFiles_Click(object sender, RoutedEventArgs e)
        {
            OpenFileWindow ofw = new OpenFileWindow();

            ofw.MultiSelect = true;
            string filter = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref filter, EMediaType.Movie, EMediaType.SVIMovie);
            // The filter string built by SetFileDialogDefExt has its last character dropped before
            // it is given to the dialog.
            ofw.Filter = filter.Substring(0, filter.Length - 1);
            ofw.FolderSelectable = false;
            if(System.IO.Directory.Exists(RegistryManager.GetLastOpenedFolder(_registryKey)))
                FileWindow.InitialDirectory = RegistryManager.GetLastOpenedFolder(_registryKey);
            else
                FileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            MessageBoxFrame messageBoxFrame = new MessageBoxFrame(ofw, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, messageBoxFrame, true);


            int nNotSupportedFileCount = 0;
            if (messageBoxFrame.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK && ofw.FileNames.Length > 0)
            {
                int nCount = 0;
                string[] addFiles = new string[ofw.FileNames.Length];
                
                foreach(string fileName in ofw.FileNames)
                {              
                    if (this.IsNormalVideoType(fileName))
                    {
                        addFiles[nCount] = fileName;
                    }
                    else
                    {
                        addFiles[nCount] = "NotSupported";
                        nNotSupportedFileCount++;
                    }
                    nCount++;
                }                
                
                if (addFiles.Length - nNotSupportedFileCount > 0)
                {
                    AddFiles(addFiles, EMediaType.Movie);

                    string[] tempArray = new string[1];
                    tempArray[0] = ofw.FileNames[0];
                    RegistryManager.SetLastOpenedFolder(_registryKey, tempArray);
                }
            }

            // This count message covers only the precheck failures and appears after the add
            // dialog has closed.
            if(nNotSupportedFileCount > 0)
            {
                string content = string.Format(Res.VCW_ADD_FILES_ERROR, nNotSupportedFileCount);
                WidgetEventAgent.MessageBoxPopup(this, content, Res.CMN_Ok, MessageBoxOption.None);
            }
            // The grid is reloaded whether or not anything was added; SetSourceFromDB(true) also
            // compacts the NIDs after the new rows. A running popup is then resynced with the
            // converting row's NID.
            SetSourceFromDB(true);
            if (IsPopUpConvertingWnd())
            {
                RefreshConvertingWnd();
                
                foreach (ConvertListItem nid in _ListItem)
                {
                    if (nid.ConvertState == Res.DTR_MOVIE_CONVERTING)
                    {
                        _CurrentConverNID = nid.NID;
                        convertWnd.ResetConvertingNID(_CurrentConverNID);                        
                        break;
                    }
                }
            }
            IsEnableNotice();
        }

        /// <summary>
        /// Copies the header check box state to every row's IsChecked and redraws the grid.
        /// </summary>
        private void ChkAllItem_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkbox = sender as CheckBox;
            bool state = chkbox.IsChecked.Value;
            foreach (ConvertListItem item in _ListItem)
                item.IsChecked = state;
            ui_gridControl.Items.Refresh();
        }

        /// <summary>
        /// Accepts a path only when its media type has the Movie bit, its video info can be read,
        /// and something remains after the VR3DMovie bits are cleared, so a type made only of those
        /// bits is refused. Reading the video info makes this more than an extension check, and it
        /// runs for every dragged or chosen file.
        /// </summary>
        private bool IsNormalVideoType(string filePath)
        {
            FileFormat tempFileFormat = new FileFormat();
            EMediaType tempMediaType = tempFileFormat.RetrieveFileMediaType(filePath);
            EMediaType dM360VideoFileType = EMediaType.VR3DMovie;
            if ((tempMediaType & EMediaType.Movie) == 0)
                return false;

            VideoInfo videoInfo = new VideoInfo(filePath);
            var info = _FileManager.GetVideoInfo(ref videoInfo, false);
            if (!info)
                return false;

            tempMediaType &= ~dM360VideoFileType;
            if ((int)tempMediaType > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Defers the drop work with BeginInvoke so the drag operation finishes before dialogs and
        /// database writes start; Handled stops the event from reaching parent elements.
        /// </summary>
        private void OnDropFiles(object sender, DragEventArgs args)
        {
            DispatcherDelegateEx dele = new DispatcherDelegateEx(OnDropBegin);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, dele, args);
            args.Handled = true;

        }

        /// <summary>
        /// Orders paths by the file name after the last backslash, using String.CompareTo, so
        /// C:\b\a.avi sorts before C:\a\b.avi; the placeholder is compared as it stands.
        /// </summary>
        private int PathCompare(string x, string y)
        {
            string s1, s2;
            if (x == "NotSupported")
                s1 = x;
            else
                s1 = x.Substring(x.LastIndexOf(@"\")+1, x.Length-x.LastIndexOf(@"\")-1);
            if (y == "NotSupported")
                s2 = y;
            else
                s2 = y.Substring(y.LastIndexOf(@"\")+1, y.Length-y.LastIndexOf(@"\")-1);
            return s1.CompareTo(s2);
        }

#region OnDropFunctions
        /// <summary>
        /// Turns a drop into paths for AddFiles, checking formats in a fixed order: VideoManager
        /// rows, ListFormat file objects or a folder, VideoPlayer row views, VideoViewArea path
        /// strings, then shell file drops. A drag of this list's own rows is left to the drag
        /// manager. Rejected files become "NotSupported" placeholders, and AddFiles runs only when
        /// at least one real path remains. The shared tail then reports rejects, reloads the grid
        /// and resyncs a running popup.
        /// </summary>
        private void OnDropBegin(DragEventArgs args)
        {                                    
            int nNotSuppotedFileCount = 0;
            int fileCount = 0;

            if (args.Data.GetDataPresent("VideoManager"))
            {
                DraggedData dragData = args.Data.GetData("VideoManager") as DraggedData;
                if (dragData != null)
                {
                    if (dragData.Data is IList)
                    {
                        IList rows = dragData.Data as IList;
                        fileCount = rows.Count;
                        if (rows != null)
                        {
                            string[] addFiles = new string[fileCount];
                            for (int i = 0; i < fileCount; i++)
                            {
                                DataRow row = rows[i] as DataRow;
                                string fileName = row["FilePath"] as string;

                                if (this.IsNormalVideoType(fileName))
                                    addFiles[i] = fileName;
                                else
                                {
                                    addFiles[i] = "NotSupported";
                                    nNotSuppotedFileCount++;
                                }
                            }

                            if (fileCount - nNotSuppotedFileCount > 0)
                            {
                                // VideoManager paths are sorted by file name only, through
                                // PathCompare; the ListFormat and shell sources below sort by full
                                // path.
                                Array.Sort(addFiles, PathCompare);
                                AddFiles(addFiles, EMediaType.Movie);
                            }
                        }
                    }
                }
            }

            //add dropped filelist by listformat drag-drop
            else if (args.Data.GetDataPresent("ListFormat"))
            {
                DraggedData dragData = args.Data.GetData("ListFormat") as DraggedData;
                if (dragData != null)
                {
                    if (dragData.Data is IList)
                    {
                        IList rows = dragData.Data as IList;

                        if (rows != null)
                        {
                            // Only the first dropped object decides whether the drop came from a
                            // device. Local objects are expanded here, and device files go through
                            // CheckFileList.
                            DeviceFile_ deviceFile = null;
                            foreach (IFileSystemObject_ file in rows)
                            {
                                deviceFile = file as DeviceFile_;
                                break;
                            }

                            if (null == deviceFile)
                            {
                                List<string> filesList = new List<string>();
                                foreach (IFileSystemObject_ file in rows)
                                {
                                    if (System.IO.Directory.Exists(file.FullPath))
                                    {
                                        string[] subfiles = GetSubFileList(file.FullPath);
                                        for (int i = 0; i < subfiles.Length; i++)
                                        {
                                            if (IsNormalVideoType(subfiles[i]))
                                            {
                                                filesList.Add(subfiles[i]);
                                            }
                                            else
                                            {
                                                filesList.Add("NotSupported");
                                                nNotSuppotedFileCount++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (IsNormalVideoType(file.FullPath))
                                        {
                                            filesList.Add(file.FullPath);
                                        }
                                        else
                                        {
                                            filesList.Add("NotSupported");
                                            nNotSuppotedFileCount++;
                                        }
                                    }
                                }

                                string[] addFiles = filesList.ToArray();
                            
                                if (addFiles.Length - nNotSuppotedFileCount > 0)
                                {
                                    Array.Sort(addFiles);
                                    AddFiles(addFiles, EMediaType.Movie);
                                }
                            }
                            else
                            {
                                string[] addFiles = CheckFileList(rows, deviceFile);
                                if (null == addFiles || addFiles.Length <= 0)
                                {
                                    // An empty result from CheckFileList returns before the common
                                    // tail, so no message, reload or popup sync happens.
                                    return;
                                }

                                Array.Sort(addFiles);
                                AddFiles(addFiles, EMediaType.Movie);                                
                            }
                        }
                    }
                    else
                    {
                        // A single folder object, instead of a list, is expanded recursively in
                        // the same way.
                        IFolder_ folder = dragData.Data as IFolder_;

                        if (null != folder)
                        {
                            List<string> filesList = new List<string>();
                            if (System.IO.Directory.Exists(folder.FullPath))
                            {
                                string[] subfiles = GetSubFileList(folder.FullPath);
                                for (int i = 0; i < subfiles.Length; i++)
                                {                                    
                                    if (IsNormalVideoType(subfiles[i]))
                                    {
                                        filesList.Add(subfiles[i]);
                                    }
                                    else
                                    {
                                        filesList.Add("NotSupported");
                                        nNotSuppotedFileCount++;
                                    }
                                }
                            }
                            string[] addFiles = filesList.ToArray();
                            
                            if (addFiles.Length - nNotSuppotedFileCount > 0)
                            {
                                Array.Sort(addFiles);
                                AddFiles(addFiles, EMediaType.Movie);
                            }
                        }
                    }
                }
            }

            //add dropped filelist by VideoPlayer drag-drop
            else if (args.Data.GetDataPresent("VideoPlayer"))
            {
                DraggedData dragData = args.Data.GetData("VideoPlayer") as DraggedData;
                if (dragData != null)
                {
                    if (dragData.Data is IList)
                    {
                        IList rows = dragData.Data as IList;
                        fileCount = rows.Count;
                        if (rows != null)
                        {
                            string[] addFiles = new string[fileCount];
                            for (int i = 0; i < fileCount; i++)
                            {
                                DataRowView row = rows[i] as DataRowView;
                                string fileName = row["FilePath"] as string;

                                if (this.IsNormalVideoType(fileName))
                                    addFiles[i] = fileName;
                                else
                                {
                                    addFiles[i] = "NotSupported";
                                    nNotSuppotedFileCount++;
                                }
                            }

                            // VideoPlayer and VideoViewArea paths are passed on in their drag
                            // order, unsorted.
                            if (fileCount - nNotSuppotedFileCount > 0)
                                AddFiles(addFiles, EMediaType.Movie);
                        }
                    }
                }
            }
            //add dropped filelist by TotalViewArea drag-drop
            else if (args.Data.GetDataPresent("VideoViewArea"))
            {
                DraggedData dragData = args.Data.GetData("VideoViewArea") as DraggedData;
                if (dragData != null)
                {
                    if (dragData.Data is IList)
                    {
                        IList rows = dragData.Data as IList;
                        fileCount = rows.Count;
                        if (rows != null)
                        {
                            string[] addFiles = new string[fileCount];
                            for (int i = 0; i < fileCount; i++)
                            {
                                string fileName = rows[i] as string;

                                if (this.IsNormalVideoType(fileName))
                                    addFiles[i] = fileName;
                                else
                                {
                                    addFiles[i] = "NotSupported";
                                    nNotSuppotedFileCount++;
                                }
                            }

                            if (fileCount - nNotSuppotedFileCount > 0)
                            {
                                AddFiles(addFiles, EMediaType.Movie);
                            }
                        }
                    }
                }
            }

            //add dropped filelist by explore drag-drop
            else if (args.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The shell's dropped paths can mix files and folders; folders are expanded
                // recursively before each file is checked.
                string[] droppedFiles = args.Data.GetData(DataFormats.FileDrop, true) as string[];

                if (droppedFiles.Length > 0)
                {
                    List<string> tempList = new List<string>();
                    fileCount = droppedFiles.Length;

                    for (int i=0; i< fileCount; i++)
                    {
                        string filePath = droppedFiles[i];
                        if (Directory.Exists(filePath))
                        {
                            string[] subFiles = GetSubFileList(filePath);
                            for (int j = 0; j < subFiles.Length; j++)
                            {
                                if (this.IsNormalVideoType(subFiles[j]))
                                {
                                    tempList.Add(subFiles[j]);
                                }
                                else
                                {
                                    tempList.Add("NotSupported");
                                    nNotSuppotedFileCount++;
                                }
                            }
                        }
                        else
                        {
                            if (this.IsNormalVideoType(filePath))
                            {
                                tempList.Add(filePath);
                            }
                            else
                            {
                                tempList.Add("NotSupported");
                                nNotSuppotedFileCount++;
                            }
                        }
                    }
                    string[] addFiles = tempList.ToArray();

                    if (addFiles.Length - nNotSuppotedFileCount > 0)
                    {
                        Array.Sort(addFiles);
                        AddFiles(addFiles, EMediaType.Movie);
                    }
                }
            }
            else if (args.Data.GetDataPresent("CalleVex.Widget.VideoConverter.ConvertListItem"))
            {
                // Rows dragged within this list belong to the drag manager, so the handler stops
                // before the reload tail.
                return;
            }
            
            // The tail runs for every other format even when no file was added, so the grid and
            // popup are resynced anyway.
            if (nNotSuppotedFileCount > 0)
            {
                string content = string.Format(Res.VCW_ADD_FILES_ERROR, nNotSuppotedFileCount);
                WidgetEventAgent.MessageBoxPopup(this, content, Res.CMN_Ok, MessageBoxOption.None);
            }
            
            SetSourceFromDB(true);

            if (IsPopUpConvertingWnd())
            {
                RefreshConvertingWnd();

                foreach (ConvertListItem nid in _ListItem)
                {
                    if (nid.ConvertState == Res.DTR_MOVIE_CONVERTING)
                    {
                        _CurrentConverNID = nid.NID;
                        convertWnd.ResetConvertingNID(_CurrentConverNID);                        
                        break;
                    }
                }
            }
            IsEnableNotice();
        }
#endregion

        private void CheckDirectory(string fullPath)
        {
            if (!System.IO.Directory.Exists(fullPath))
            {
                string[] tempDirs = fullPath.Split(new Char[] { '\\' });
                string checkPath = string.Empty;
                for (int i = 0; i < tempDirs.Length; i++)
                {
                    checkPath += tempDirs[i];
                    if (!System.IO.Directory.Exists(checkPath))
                        System.IO.Directory.CreateDirectory(checkPath);
                    checkPath += @"\";                    
                }
            }
        }
        

        /// <summary>
        /// After a transfer frame closes, the transferred paths are expanded and checked like a
        /// drop. The add step is queued on the dispatcher so the frame finishes closing first. The
        /// lambda works on the subFiles array and error count captured here, so clearing
        /// _uploadItems right away does not affect it. Paths that are neither a folder nor a file
        /// are skipped without counting as errors.
        /// </summary>
        private void FileXferFrame_Closed(object sender, SubFrameCloseEventArgs e)
        {
            if (_uploadItems.Count > 0)
            {                
                List<string> filesList = new List<string>();
                int nErrorCnt = 0;
                foreach (UploadItem item in _uploadItems)
                {
                    if (System.IO.Directory.Exists(item.FullPath))
                    {
                        string[] subfiles = GetSubFileList(item.FullPath);
                        for (int i = 0; i < subfiles.Length; i++)
                        {
                            if (IsNormalVideoType(subfiles[i]))
                            {
                                filesList.Add(subfiles[i]);
                            }
                            else
                            {
                                filesList.Add("NotSupported");
                                nErrorCnt++;
                            }
                        }
                    }
                    else
                    {
                        if (System.IO.File.Exists(item.FullPath))
                        {
                            if (IsNormalVideoType(item.FullPath))
                            {
                                filesList.Add(item.FullPath);
                            }
                            else
                            {
                                filesList.Add("NotSupported");
                                nErrorCnt++;
                            }
                            
                        }
                    }
                }
                
                string[] subFiles = filesList.ToArray();
                
                if (subFiles.Length - nErrorCnt > 0)
                {
                    Array.Sort(subFiles);
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        AddFiles(subFiles, EMediaType.Movie);
                        if (nErrorCnt > 0)
                        {
                            string content = string.Format(Res.VCW_ADD_FILES_ERROR, nErrorCnt);
                            WidgetEventAgent.MessageBoxPopup(this, content, Res.CMN_Ok, MessageBoxOption.None);
                        }

                        SetSourceFromDB(true);
                        if (IsPopUpConvertingWnd())
                        {
                            RefreshConvertingWnd();
                            
                            foreach (ConvertListItem nid in _ListItem)
                            {
                                if (nid.ConvertState == Res.DTR_MOVIE_CONVERTING)
                                {
                                    _CurrentConverNID = nid.NID;
                                    convertWnd.ResetConvertingNID(_CurrentConverNID);                            
                                    break;
                                }
                            }
                        }                        
                        IsEnableNotice();
                    }));
                }

                _uploadItems.Clear();
            }
        }

        private void FileTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
        }

        /// <summary>
        /// Sends ConvertWidgetRefresh with the current row count to the converting widget.
        /// OnRefreshGrid acts only on refreshes addressed to MainWindowWidget, so this control does
        /// not react to its own broadcast.
        /// </summary>
        private void RefreshConvertingWnd()
        {
            ConvertWidgetRefreshEventArgs args = new ConvertWidgetRefreshEventArgs();
            args.Destination = WidgetEventDestination.ConvertWidget;
            args.EventName = WidgetEventName.ConvertWidgetRefresh;
            args.ItemCount = _ListItem.Count;
            WidgetEventAgent.CallEvent(this, args);
        }

        /// <summary>
        /// Adjusts the context menu. The first item is disabled on the top row; the second is
        /// disabled on the bottom row, or on the top row when the grid holds a single row. The
        /// third and fourth items stay enabled.
        /// </summary>
        private void GridControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (ui_gridControl.SelectedIndex == 0)
            {
                ((MenuItem)ui_gridControl.ContextMenu.Items[0]).IsEnabled = false;
                if (ui_gridControl.Items.Count == 1)
                {
                    ((MenuItem)ui_gridControl.ContextMenu.Items[1]).IsEnabled = false;
                }
                else
                {
                    ((MenuItem)ui_gridControl.ContextMenu.Items[1]).IsEnabled = true;
                }
                ((MenuItem)ui_gridControl.ContextMenu.Items[2]).IsEnabled = true;
                ((MenuItem)ui_gridControl.ContextMenu.Items[3]).IsEnabled = true;
            }
            else if (ui_gridControl.SelectedIndex == ui_gridControl.Items.Count - 1)
            {
                ((MenuItem)ui_gridControl.ContextMenu.Items[0]).IsEnabled = true;
                ((MenuItem)ui_gridControl.ContextMenu.Items[1]).IsEnabled = false;
                ((MenuItem)ui_gridControl.ContextMenu.Items[2]).IsEnabled = true;
                ((MenuItem)ui_gridControl.ContextMenu.Items[3]).IsEnabled = true;
            }
            else
            {
                ((MenuItem)ui_gridControl.ContextMenu.Items[0]).IsEnabled = true;
                ((MenuItem)ui_gridControl.ContextMenu.Items[1]).IsEnabled = true;
                ((MenuItem)ui_gridControl.ContextMenu.Items[2]).IsEnabled = true;
                ((MenuItem)ui_gridControl.ContextMenu.Items[3]).IsEnabled = true;
            }
        }

        /// <summary>
        /// Swaps the selected row with the one above it by exchanging NIDs in the database, then
        /// reloads the list. Because NIDs follow list positions, NID - 1 is the row above; the swap
        /// is refused when the selected row is converted or either row is the one being converted.
        /// The reload resets every state to waiting, so the converting label is put back on the row
        /// with _CurrentConverNID.
        /// </summary>
        private void ui_menuMoveUp_Click(object sender, RoutedEventArgs args)
        {   
            if (ui_gridControl.Items.Count <= 0 ||
                ui_gridControl.SelectedIndex == -1 ||
                ui_gridControl.SelectedIndex == 0)
                return;

            ConvertListItem selectedItem = ui_gridControl.SelectedItem as ConvertListItem;
            if (selectedItem.IsConverted || _CurrentConverNID == selectedItem.NID || _CurrentConverNID == selectedItem.NID-1)
            {
                string content = Res.VCW_NOT_CHANGE_NUMBER;
                WidgetEventAgent.MessageBoxPopup(this, content, Res.CMN_Ok, MessageBoxOption.None);
            }
            else
            {
                ChangeNID(selectedItem.NID-1, selectedItem.NID);        
                DBManager.Instance.SetChangeData();
                _ListItem.Clear();
                SetSourceFromDB(false);
                if (_CurrentConverNID > -1)
                {
                    foreach (ConvertListItem item in _ListItem)
                    {
                        if (item.NID == _CurrentConverNID)
                        {
                            item.ConvertState = Res.DTR_MOVIE_CONVERTING;
                            break;
                        }
                    }
                }
                ui_gridControl.Items.Refresh();
            }
        }

        /// <summary>
        /// Exchanges two NIDs through a temporary value ten above the last row's NID, because
        /// writing one directly would give two rows the same NID for a moment. For example,
        /// swapping 3 and 4 with a last NID of 7: 3 becomes 17, 4 becomes 3, then 17 becomes 4. The
        /// list must not be empty when this runs.
        /// </summary>
        private void ChangeNID(int targetNID, int selectNID)
        {
            int lastCount = _ListItem[_ListItem.Count - 1].NID + 10;
            DBManager.Instance.UpdateConvertItemNID(targetNID, lastCount);
            DBManager.Instance.UpdateConvertItemNID(selectNID, targetNID);
            DBManager.Instance.UpdateConvertItemNID(lastCount, selectNID);
        }

        private void ui_menuMoveDown_Click(object sender, RoutedEventArgs args)
        {
            if (ui_gridControl.Items.Count <= 0 ||
                ui_gridControl.SelectedIndex == -1 ||
                ui_gridControl.SelectedIndex == ui_gridControl.Items.Count - 1)
                return;

            ConvertListItem selectedItem = ui_gridControl.SelectedItem as ConvertListItem;            
            // Converted items and the item converting now keep their place, so neither the
            // selected item nor its lower neighbour may be the one converting.
            if (selectedItem.IsConverted || _CurrentConverNID == selectedItem.NID || _CurrentConverNID == selectedItem.NID+1)
            {
                string content = Res.VCW_NOT_CHANGE_NUMBER;
                WidgetEventAgent.MessageBoxPopup(this, content, Res.CMN_Ok, MessageBoxOption.None);
            }
            else
            {
                // NID + 1 is the row below; the exchange, reload and relabelling follow the same
                // steps as a move up.
                ChangeNID(selectedItem.NID+1, selectedItem.NID);                
                DBManager.Instance.SetChangeData();
                _ListItem.Clear();
                SetSourceFromDB(false);
                if (_CurrentConverNID > -1)
                {
                    foreach (ConvertListItem item in _ListItem)
                    {
                        if (item.NID == _CurrentConverNID)
                        {
                            item.ConvertState = Res.DTR_MOVIE_CONVERTING;
                            break;
                        }
                    }
                }
                ui_gridControl.Items.Refresh();
            }
        }

        /// <summary>
        /// Applies the same removal rules and follow-up as ui_btnRemoveFiles_Click, without the
        /// confirmation prompt.
        /// </summary>
        private void ui_menuRemove_Click(object sender, RoutedEventArgs args)
        {
            bool isPopUpConvertingWnd = IsPopUpConvertingWnd();
            bool _bAssignCurrent = false;
            int convertCount = 0;
            if (ui_gridControl.SelectedItems.Count > 0)
            {
                ConvertListItem item;
                foreach (ConvertListItem nid in _ListItem)
                {
                    item = nid as ConvertListItem;
                    if (!item.IsConverted)
                    {
                        if (item.NID != _CurrentConverNID)
                            convertCount++;
                        else
                        {
                            if (isPopUpConvertingWnd)
                                _bAssignCurrent = true;
                        }
                    }
                }

                long[] nid2 = new long[convertCount];
                int i = 0;
                bool _bAssignMsg = false;
                ConvertListItem[] items = new ConvertListItem[ui_gridControl.SelectedItems.Count];
                ui_gridControl.SelectedItems.CopyTo(items, 0);
                foreach (ConvertListItem selected in items)
                {
                    for (int k = _ListItem.Count - 1; k >= 0; k--)
                    {
                        if (selected.NID == _CurrentConverNID)
                        {
                            _bAssignMsg = true;
                        }
                        else if (selected == _ListItem[k] && !_ListItem[k].IsConverted)
                        {
                            if (_ListItem[k].NID != _CurrentConverNID)
                            {
                                nid2[i++] = _ListItem[k].NID;
                                _ListItem.RemoveAt(k);
                            }
                        }
                    }
                }

                if (convertCount > 0)
                {
                    DBManager.Instance.DeleteConvertItems(nid2);
                }

                SetSourceFromDB(true);
                
                if (isPopUpConvertingWnd)
                {
                    RefreshConvertingWnd();
                    foreach (ConvertListItem nid in _ListItem)
                    {
                        item = nid as ConvertListItem;
                        if (item.ConvertState == Res.DTR_MOVIE_CONVERTING)
                        {
                            _CurrentConverNID = item.NID;
                            convertWnd.ResetConvertingNID(_CurrentConverNID);                            
                            break;
                        }
                    }
                }
                
                if (_bAssignCurrent)
                {
                    if (_bAssignMsg)
                    {
                        string content = Res.VCW_NOT_DELETE_FILE;
                        WidgetEventAgent.MessageBoxPopup(this, content, Res.CMN_Ok, MessageBoxOption.None);                       
                    }
                }
                //If there is no item in list, Set visual notice.
                IsEnableNotice();
            }            
        }

        /// <summary>
        /// When the list is empty, shows the drop notice and disables the context items and both
        /// buttons. Otherwise it hides the notice and enables Convert and Settings together only
        /// when a real product and model are chosen. With no product chosen, Settings is disabled
        /// and Convert is left as it was.
        /// </summary>
        private void IsEnableNotice()
        {
            if (_ListItem.Count == 0)
            {
                ui_grdNotice.Visibility = Visibility.Visible;
                SetContext(false);
                ui_btnConvertStart.IsEnabled = false;
                ui_btnSetting.IsEnabled = false;
            }
            else
            {
                ui_grdNotice.Visibility = Visibility.Collapsed;                
                SetContext(true);
                if (ui_combo_Product.SelectedItem != null && ui_combo_Product.SelectedItem.ToString() != Res.CMN_Select)
                {                    
                    if (ui_combo_Model.SelectedValue.ToString() == Res.CMN_Select)
                    {
                        ui_btnConvertStart.IsEnabled = false;
                        ui_btnSetting.IsEnabled = false;
                    }
                    else
                    {
                        ui_btnConvertStart.IsEnabled = true;
                        ui_btnSetting.IsEnabled = true;
                    }
                }
                else
                {
                    ui_btnSetting.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Enables or disables every control used to configure a conversion at once; the Start
        /// handler disables them while a conversion is pending.
        /// </summary>
        private void SetButtons(bool bEnable)
        {
            ui_btnSetting.IsEnabled = bEnable;
            ui_btnConvertStart.IsEnabled = bEnable;
            ui_btnBrowse.IsEnabled = bEnable;
            ui_combo_Model.IsEnabled = bEnable;
            ui_combo_Product.IsEnabled = bEnable;            
            ui_combo_Location.IsEnabled = bEnable;            
            ui_combo_Format.IsEnabled = bEnable;
        }

        private void SetContext(bool bEnable)
        {
            ui_contextMoveUp.IsEnabled = bEnable;
            ui_contextMoveDown.IsEnabled = bEnable;            
            ui_contextRemove.IsEnabled = bEnable;
        }

        /// <summary>
        /// Set by the column header right-button handlers, then read and cleared by
        /// ui_gridControl_RbuttonUp, so a right click on a header can be told apart from one on the
        /// rows. This depends on the header handler running before the grid's.
        /// </summary>
        private bool _bColumn_Clicked = false;
        private void ui_grdCheckColumn_RbuttonUp(object sender, MouseButtonEventArgs e)
        {
            this._bColumn_Clicked = true;
        }

        private void ui_grdSizeColumn_RbuttonUp(object sender, MouseButtonEventArgs e)
        {
            this._bColumn_Clicked = true;
        }

        private void ui_grdResolutionColumn_RbuttonUp(object sender, MouseButtonEventArgs e)
        {
            this._bColumn_Clicked = true;
        }

        private void ui_grdPlaytimeColumn_RbuttonUp(object sender, MouseButtonEventArgs e)
        {
            this._bColumn_Clicked = true;
        }

        private void ui_grdNameColumn_RbuttonUp(object sender, MouseButtonEventArgs e)
        {
            this._bColumn_Clicked = true;
        }

        private void ui_grdCaptionColumn_RbuttonUp(object sender, MouseButtonEventArgs e)
        {
            this._bColumn_Clicked = true;
        }

        private void ui_grdStatusColumn_RbuttonUp(object sender, MouseButtonEventArgs e)
        {
            this._bColumn_Clicked = true;
        }

        /// <summary>
        /// After a header click, the event is marked handled. Otherwise the move and remove context
        /// items follow whether a row is selected. The flag is cleared either way, ready for the
        /// next click.
        /// </summary>
        private void ui_gridControl_RbuttonUp(object sender, MouseButtonEventArgs e)
        {
            if (this._bColumn_Clicked)
                e.Handled = true;            
            else if (ui_gridControl.SelectedIndex < 0)
                SetContext(false);
            else
                SetContext(true);
            this._bColumn_Clicked = false;
            
        }

        /// <summary>
        /// Looks for a subtitle file with the video's base name and one of .smi, .rt, .sub or .srt;
        /// for C:\v\movie.avi it checks C:\v\movie.smi and so on.
        /// </summary>
        private bool IsSubtitleFile(string filePath)
        {
            string[] exts = {".smi", ".rt", ".sub", ".srt"};
            string srcFileName = filePath.Substring(0, filePath.LastIndexOf('.'));

            foreach (string ext in exts)
            {
                string subtitleFile = srcFileName + ext;
                if (File.Exists(subtitleFile)) return true;
            }

            return false;
        }

        /// <summary>
        /// True only for names in the built-in Mobile or MP3 lists. Because the Mobile list is
        /// empty, every Mobile model is handled as a device DB model.
        /// </summary>
        bool IsDefaultModel(string productType, string modelName)
        { 
            if(productType == Res.VCW_Combo_Mobile)
            {
                foreach (ConvertModelItem item in defaultMobile)
                {
                    if (item.modelName == modelName)
                        return true;
                }
            }
            else if(productType == Res.VCW_Combo_MP3)
            {
                foreach (ConvertModelItem item in defaultMP3)
                {
                    if (item.modelName == modelName)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs on PreviewDragEnter to choose the cursor for internal drags. ListFormat file drags
        /// and VideoManager drags of the excluded media type get the no-drop effect on both
        /// advisors, as do VideoPlayer or VideoViewArea drags without a single playable video.
        /// Other internal data gets the normal drop effect; shell file drops and rows of this list
        /// change nothing here.
        /// </summary>
        void GridControl_PreviewDragOver(object sender, DragEventArgs e)
        {
            String draggedDataFormat = "";
            if (e.Data.GetDataPresent("VideoManager"))
            {
                draggedDataFormat = "VideoManager";
            }
            else if (e.Data.GetDataPresent("ListFormat"))
            {
                draggedDataFormat = "ListFormat";
            }
            else if (e.Data.GetDataPresent("VideoPlayer"))
            {
                draggedDataFormat = "VideoPlayer";
            }
            else if (e.Data.GetDataPresent("VideoViewArea"))
            {
                draggedDataFormat = "VideoViewArea";
            }

            if (draggedDataFormat == "ListFormat")
            {
                DraggedData dragData = e.Data.GetData("ListFormat") as DraggedData;
                DragFileType fileType = dragData.FileType;
                EMediaType mediaType = (EMediaType)dragData.EMediaType;
                if (fileType == DragFileType.FILE)
                {
                    if ((int)mediaType == 0x2000004)
                    {
                        //not allow SVI file drag-drop
                        _gridNoticeDropTargetAdvisor.IsMousdeEffecNoDrop = true;
                        _gridListDropTargetAdvisor.IsMousdeEffecNoDrop = true;
                        DragDropManager.CreateDropTargetAdorner(sender, e);
                        return;
                    }
                }                
            }
            else if (draggedDataFormat == "VideoManager")
            {
                DraggedData dragData = e.Data.GetData("VideoManager") as DraggedData;
                EMediaType mediaType = (EMediaType)dragData.EMediaType;
                if ((int)mediaType == 0x2000004)
                {
                    //not allow SVI file drag-drop
                    _gridNoticeDropTargetAdvisor.IsMousdeEffecNoDrop = true;
                    _gridListDropTargetAdvisor.IsMousdeEffecNoDrop = true;
                    DragDropManager.CreateDropTargetAdorner(sender, e);
                    return;
                }
            }
            else if (draggedDataFormat == "VideoPlayer")
            {
                DraggedData dragData = e.Data.GetData("VideoPlayer") as DraggedData;
                if (dragData != null)
                {
                    if (dragData.Data is IList)
                    {
                        bool bAlert = false;
                        IList rows = dragData.Data as IList;
                        if (rows != null)
                        {
                            for (int i = 0; i < rows.Count; i++)
                            {
                                DataRowView row = rows[i] as DataRowView;
                                string fileName = row["FilePath"] as string;
                                if (this.IsNormalVideoType(fileName))
                                {
                                    bAlert = true;
                                    break;
                                }
                            }
                        }
                        if (!bAlert)
                        {
                            _gridNoticeDropTargetAdvisor.IsMousdeEffecNoDrop = true;
                            _gridListDropTargetAdvisor.IsMousdeEffecNoDrop = true;
                            DragDropManager.CreateDropTargetAdorner(sender, e);
                            return;
                        }
                    }
                }
            }
            else if (draggedDataFormat == "VideoViewArea")
            {
                DraggedData dragData = e.Data.GetData("VideoViewArea") as DraggedData;
                bool bAlert = false;
                IList rows = dragData.Data as IList;
                if (rows != null)
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        string fileName = rows[i] as string;
                        if (this.IsNormalVideoType(fileName))
                        {
                            bAlert = true;
                            break;
                        }
                    }
                }
                if (!bAlert)
                {
                    _gridNoticeDropTargetAdvisor.IsMousdeEffecNoDrop = true;
                    _gridListDropTargetAdvisor.IsMousdeEffecNoDrop = true;
                    DragDropManager.CreateDropTargetAdorner(sender, e);
                    return;
                }                
            }

            if (!e.Data.GetDataPresent(DataFormats.FileDrop) && !e.Data.GetDataPresent("CalleVex.Widget.VideoConverter.ConvertListItem"))
            {
                _gridNoticeDropTargetAdvisor.IsMousdeEffecNoDrop = false;
                _gridListDropTargetAdvisor.IsMousdeEffecNoDrop = false;
                DragDropManager.CreateDropTargetAdorner(sender, e);
                return;
            }
        }

        /// <summary>
        /// Deletes the selected rows on a fresh Delete key press and ignores auto-repeat. The
        /// remove handler is called with null event arguments, which it does not read.
        /// </summary>
        public void MainSubFrame_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.IsRepeat || (e.KeyStates & KeyStates.Down) == 0)
                return;

            switch (e.Key)
            {
                case Key.Delete:
                {                   
                        Dispatcher.Invoke(DispatcherPriority.Normal,
                                          new Action(() =>
                                          {
                                              this.ui_btnRemoveFiles_Click(this, null);
                                          }));
                    }
                    break;
                default:
                    break;
            }
        }

        //DTV 변환을 위한 스팩을 저장한다.
        void InsertVDSpec()
        {
            // Registers seven containers, each with the decoder list from GetChelseaSpec;
            // ComparefromDTVSpec stops at the first entry with a matching container name.
            Containers cts;

            cts = new Containers();
            cts.Container = "AVI";
            cts._ChelseaSpecList = GetChelseaSpec("AVI");
            _VDSpecList.Add(cts);

            cts = new Containers();
            cts.Container = "WMV";
            cts._ChelseaSpecList = GetChelseaSpec("WMV");
            _VDSpecList.Add(cts);

            cts = new Containers();
            cts.Container = "MP4";
            cts._ChelseaSpecList = GetChelseaSpec("MP4");
            _VDSpecList.Add(cts);

            cts = new Containers();
            cts.Container = "PS";
            cts._ChelseaSpecList = GetChelseaSpec("PS");
            _VDSpecList.Add(cts);

            cts = new Containers();
            cts.Container = "TS";
            cts._ChelseaSpecList = GetChelseaSpec("TS");
            _VDSpecList.Add(cts);

            cts = new Containers();
            cts.Container = "3GPP";
            cts._ChelseaSpecList = GetChelseaSpec("3GPP");
            _VDSpecList.Add(cts);

            cts = new Containers();
            cts.Container = "MKV";
            cts._ChelseaSpecList = GetChelseaSpec("MKV");
            _VDSpecList.Add(cts);
        }

        /// <summary>
        /// Builds the allowed decoders for one container. AVI and MKV get Divx at 720X576, plus
        /// Xvid, H.264, MPEG-4 and Motion JPEG at 1920X1080. MP4 gets Xvid, H.264 and MPEG-4, and
        /// 3GPP gets H.264 and MPEG-4. WMV gets one entry, PS gets MPEG1 and MPEG2, and TS adds
        /// H.264 and VC1 to those. Frame texts are stored, but CompareResolution reads only the
        /// resolution.
        /// </summary>
        ObservableCollection<ChelseaSpec> GetChelseaSpec(string container)
        {
            ObservableCollection<ChelseaSpec> chelseaSpec = new ObservableCollection<ChelseaSpec>();
            ChelseaSpec chSpec = new ChelseaSpec();

            if (container == "AVI" || container == "MP4" || container == "3GPP" || container == "MKV")
            {
                if (container == "AVI" || container == "MKV")
                {
                    chSpec.Resolution = "720X576";
                    chSpec.Frame = "6~30";
                    chSpec.VideoDecoder = "Divx";
                    chelseaSpec.Add(chSpec);
                }

                // For 3GPP the Xvid step is skipped and this same object becomes the H.264 entry;
                // for the other containers a new object is created after Xvid is added.
                chSpec = new ChelseaSpec();
                chSpec.Frame = "6~30";
                chSpec.Resolution = "1920X1080";
                if (container != "3GPP")
                {
                    chSpec.VideoDecoder = "Xvid";
                    chelseaSpec.Add(chSpec);

                    chSpec = new ChelseaSpec();
                    chSpec.Frame = "6~30";
                    chSpec.Resolution = "1920X1080";
                }
                chSpec.VideoDecoder = "H.264";
                chelseaSpec.Add(chSpec);

                chSpec = new ChelseaSpec();
                chSpec.Frame = "6~30";
                chSpec.Resolution = "1920X1080";
                chSpec.VideoDecoder = "MPEG-4";
                chelseaSpec.Add(chSpec);

                if (container == "AVI" || container == "MKV")
                {
                    chSpec = new ChelseaSpec();
                    chSpec.Frame = "6~30";
                    chSpec.Resolution = "1920X1080";
                    chSpec.VideoDecoder = "Motion JPEG";
                    chelseaSpec.Add(chSpec);
                }
            }
            else if (container == "WMV")
            {
                chSpec.VideoDecoder = "Windows Media Video v9";
                chSpec.Resolution = "1920X1080";
                chSpec.Frame = "6~30";
                chelseaSpec.Add(chSpec);
            }
            else if (container == "PS" || container == "TS")
            {
                chSpec.VideoDecoder = "MPEG1";
                chSpec.Resolution = "1920X1080";
                chSpec.Frame = "6~30";
                chelseaSpec.Add(chSpec);

                chSpec = new ChelseaSpec();
                chSpec.Resolution = "1920X1080";
                chSpec.Frame = "24,25,30";
                chSpec.VideoDecoder = "MPEG2";
                chelseaSpec.Add(chSpec);
                
                if (container == "TS")
                {
                    chSpec = new ChelseaSpec();
                    chSpec.Resolution = "1920X1080";
                    chSpec.Frame = "24,25,30";
                    chSpec.VideoDecoder = "H.264";
                    chelseaSpec.Add(chSpec);

                    chSpec = new ChelseaSpec();
                    chSpec.Resolution = "1920X1080";
                    chSpec.VideoDecoder = "VC1";
                    chelseaSpec.Add(chSpec);
                }
            }
            return chelseaSpec;
        }

        /// <summary>
        /// Turns a codec code into a decoder name from the spec list, ignoring case. The first test
        /// skips the first character, so any four-letter code ending in MP4 maps to MPEG-4. A code
        /// longer than three characters that starts with VC1 maps to VC1, and anything else gives
        /// "Not Found". Substring(1) needs a non-empty code, which ComparefromDTVSpec ensures.
        /// </summary>
        private string GetVideoDecoder(string fourCC)
        {
            if (fourCC.Substring(1).ToUpper() == "MP4")
                return "MPEG-4";
            else if (fourCC.ToUpper() == "XVID")
                return "Xvid";
            else if (fourCC.ToUpper() == "DIVX")
                return "Divx";
            else if (fourCC.ToUpper() == "H264")
                return "H.264";
            else if (fourCC.ToUpper() == "MPG1")
                return "MPEG1";
            else if (fourCC.ToUpper() == "MPG2")
                return "MPEG2";
            else if (fourCC.Length > 3)
            { if (fourCC.Substring(0, 3).ToUpper() == "VC1") return "VC1"; }
            return "Not Found";
        }

        /// <summary>
        /// Keeps the name column at least 150 units wide. The other header handlers below hold the
        /// size column at 70, resolution at 55, and caption and status at 40.
        /// </summary>
        private void GrdNameColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ui_NameColumn.ActualWidth < 150)
            {
                ui_NameColumn.Width = 150;
            }
        }

        private void GrdSizeColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ui_SizeColumn.ActualWidth <70)
            {
                ui_SizeColumn.Width = 70;
            }
        }

        /// <summary>
        /// The Type header's handler guards the resolution column.
        /// </summary>
        private void GrdTypeColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ui_ResolutionColumn.ActualWidth < 55)
            {
                ui_ResolutionColumn.Width = 55;
            }
        }

        private void GrdCaptionColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ui_CaptionColumn.ActualWidth < 40)
            {
                ui_CaptionColumn.Width = 40;
            }
        }

        private void GrdStausColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ui_StatusColumn.ActualWidth < 40)
            {
                ui_StatusColumn.Width = 40;
            }
        }

        #region Drag&Drop

        /// <summary>
        /// Finishes a drag reorder. The move is refused, with a queued message, when either row is
        /// converted or being converted. Otherwise a copy of the table is rebuilt in the new order
        /// and written back with the original NID sequence, so NIDs keep matching positions. For
        /// example, with rows A, B, C as NIDs 1, 2, 3, dragging A from index 0 to 2 gives B, C, A
        /// numbered 1, 2, 3. The list is then reloaded and the converting label restored.
        /// </summary>
        void dragMgr_ProcessDrop(object sender, ProcessDropEventArgs<ConvertListItem> e)
        {
            ConvertListItem selectedItem = ui_gridControl.SelectedItem as ConvertListItem;
            ConvertListItem targetItem = _ListItem[e.NewIndex] as ConvertListItem;

            if (selectedItem.IsConverted || targetItem.IsConverted ||
               _CurrentConverNID == selectedItem.NID || _CurrentConverNID == targetItem.NID)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    string content = Res.VCW_NOT_CHANGE_NUMBER;
                    WidgetEventAgent.MessageBoxPopup(this, content, Res.CMN_Ok, MessageBoxOption.None);
                }));
            }
            else
            {
                // The minimum and maximum of the two indexes are used only for the checks below;
                // the move itself uses OldIndex and NewIndex as reported.
                int newIndex = Math.Max(e.OldIndex, e.NewIndex);
                int oldIndex = Math.Min(e.OldIndex, e.NewIndex);

                // With a negative index, the data item is simply inserted at the larger index.
                if (oldIndex < 0)
                {
                    e.ItemsSource.Insert(newIndex, e.DataItem);
                }
                else
                {
                    if (e.ItemsSource[oldIndex] == null || e.ItemsSource[newIndex] == null) return;

                    // Works on a copy, so _converterTable keeps the old order while the NIDs are
                    // collected and the row is moved. The grid indexes from the drag are used
                    // directly as table row indexes.
                    DataTable _dt = this._converterTable.Copy();
                    long[] nid_array = new long[_dt.Rows.Count];
                    int i = 0;
                    foreach (DataRow row in _dt.Rows)
                    {
                        nid_array[i] = long.Parse(row["NID"].ToString());
                        i++;
                    }

                    // The moved row's values are copied into a new row first, because a row
                    // removed with RemoveAt can no longer be read.
                    DataRow newDataRow = _dt.NewRow();
                    for (int j = 0; j < newDataRow.ItemArray.Length; j++)
                    {
                        newDataRow[j] = _dt.Rows[e.OldIndex].ItemArray[j];
                    }


                    try
                    {
                        _dt.Rows.RemoveAt(e.OldIndex);
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log(ex.ToString());
                    }

                    _dt.Rows.InsertAt((DataRow)newDataRow, e.NewIndex);

                    int lastCount = (int)nid_array[nid_array.Length - 1] + 10;

                    //DB에 저장된 Row를 지운다.
                    DBManager.Instance.DeleteConvertItems(nid_array);

                    //DB의 기존id 순으로 새로운 내용을 등록.
                    i = 0;
                    foreach (DataRow row in _dt.Rows)
                    {
                        row["NID"] = nid_array[i];
                        DBManager.Instance.AddConverter(row);
                        i++;
                    }

                    DBManager.Instance.UpdateTable(DBManager._tableEnum.CONVERT);  //Temp Table->Real Table 동기화

                    //DB의 Convert_table을 현제 갱신된 리스트에 반영
                    i = 0;
                    foreach (DataRow row in _converterTable.Rows)
                    {
                        DBManager.Instance.UpdateConvertItemNID(int.Parse(row["NID"].ToString()), (int)nid_array[i]);
                        i++;
                    }

                    DBManager.Instance.SetChangeData();
                    _ListItem.Clear();
                    SetSourceFromDB(false);
                    if (_CurrentConverNID > -1)
                    {
                        foreach (ConvertListItem item in _ListItem)
                        {
                            if (item.NID == _CurrentConverNID)
                            {
                                item.ConvertState = Res.DTR_MOVIE_CONVERTING;
                                break;
                            }
                        }
                    }
                    ui_gridControl.Items.Refresh();
                }
                // Reports a move, so the drag source treats the row as relocated.
                e.Effects = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Shows the move cursor when a drag enters the list, matching the reorder that the drag
        /// manager performs.
        /// </summary>
        void OnListViewDragEnter(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Move;
        }
        #endregion
    }
}
