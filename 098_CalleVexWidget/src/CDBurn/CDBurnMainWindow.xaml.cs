/*
 * Code-behind for a WPF user control that manages a disc burning list. It holds the widget's
 * shared state: the file tree, drive and medium details, burn mode, sizes and thread signals. It
 * keeps the per-item check boxes and an all-checked header flag in step, raising PropertyChanged
 * so bindings refresh. It attaches and detaches list, widget, host-frame and device event handlers
 * in matching Init and UnInit pairs, and each pair must remove the same delegate instances it
 * added. It also picks the files for saved lists, scales the capacity gauge to the current medium
 * and burn mode, and creates and initializes the StarBurnX burner object.
 */
#region UsingDirective

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;

using CDBurnCOMLib;

using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

using RocketDivision.StarBurnX;

#endregion UsingDirective

namespace CalleVex.Widget.CDBurn
{
    /// <summary>
    ///     Interaction logic for CDBurnMainWindow.xaml
    /// </summary>
    public partial class CDBurnMainWindow : UserControl, INotifyPropertyChanged
    {
        #region Constants

        private const int SECOND_BYTE = 153700;

        /// <summary>
        /// Passed to StarBurnX Initialize in InitStarBurnX.
        /// </summary>
        public const string OCX_KEY = "YOUR_STARBURNX_LICENSE_KEY";

        #endregion Constants

        #region Fields

        public CDBurnCOMLib.BurningWraper m_BurnerWraper;
        public double _totalBYTESize;
        public double _totalOneFolderSize;
        public double _totalSeconds;

        public double _progressDataMaximum;

        public string _currentDrive;
        public string _statusTxt;
        public ObservableCollection<CDBurnData.FileItem> _srcTemp;
        /// <summary>
        /// Backing field for CurrentItem; assign through the property so the check state and list
        /// sort are updated too.
        /// </summary>
        public CDBurnData.FileItem _CurrentItem;
        public GridViewColumnHeader _lastHeaderClicked;
        public ListSortDirection _lastDirection;
        public BurnStatus _burnStatus;

        public BurnMode _burnMode;

        public MediumStatus _mediumStatus;

        public bool _disabled;

        private bool _bDiscChanged;

        private bool isHeaderCheck;

        public SubFrame _mainSubFrame;

        public string _burnCurrentSpeedText = "";

        public double _progressAudioMaximum = 80.0;

        public CDBurnData.FileItem _FileSystemForData = new CDBurnData.FileItem();

        public CDBurnData.FileItem _FileSystemForAudio = new CDBurnData.FileItem();

        public MediumType _mediumType = MediumType.NO_MEDIUM;

        public bool _loadDeserialize = true;

        private bool _isAdmin = true;
        private string Eventdrive = string.Empty;

        public double m_currentMediaFreeSize;

        public double m_currentMediaTotalSize;

        public double m_currentMediaUsedSize;

        private DispatcherTimer _timer = new DispatcherTimer();
        private List<TipGuide> _cdBurnMainWindowTipGuideList = new List<TipGuide>();

        private string _discName;

        private FileWidgetEventArgs _fileargs;

        private WidgetEventHandler _widgetEventHandler;

        public ObservableCollection<CDDeviceInfo> _CDDeviceList = new ObservableCollection<CDDeviceInfo>();

        public List<Drive> m_driveList = new List<Drive>();

        public List<DriveSpeed> m_driveSpeeds = new List<DriveSpeed>();

        public List<Drive> m_recordableDrive = new List<Drive>();

        public List<FileWidgetEventArgs> WidgetFileList = new List<FileWidgetEventArgs>();
        public MessageBoxFrame MainSubFrame;

        public StarBurnX m_starBurn;

        /// <summary>
        /// These delegates are stored in fields so that UninitializeBurningWraper can remove the
        /// same instances from the shared wrapper's events.
        /// </summary>
        private CDBurnCOMLib._IBurningWraperEvents_CDDetectedEventEventHandler _DetectDevice = null;
        private CDBurnCOMLib._IBurningWraperEvents_CDRemovedEventEventHandler _RemoveDevice = null;
        private CDBurnCOMLib._IBurningWraperEvents_CDDeviceConnectedEventHandler _CDDeviceConnected = null;
        private CDBurnCOMLib._IBurningWraperEvents_CDDeviceDisconnectedEventHandler _CDDeviceDisConnected = null;

        private bool _afterLoaded = false;

        public ProcessingBurning burningProgress;

        private double DefaultWidth = 30.0;
        private double TrackWidth = 100.0;
        private double NameWidth = 100.0;
        private double SizeWidth = 100.0;
        private double TypeWidth = 100.0;
        private double DateWidth = 100.0;
        private double LengthWidth = 115.0;

        private Drives m_drivesBuff;

        private Drive m_activeDrive;

        private DriveSpeed m_driveSpeed;

        private DiscInfo m_currentDiscInfo;

        private long m_curSessionSize;

        private long m_prevSessionSize;

        private long m_totalDiscCapacity;

        public long m_currentListTotalSize;

        public long m_currentTotalSize;

        private DataBurnerHelper m_dataBurnerHelper;

        private AudioBurnerHelper m_audioBurnerHelper;

        public OperationMode m_operationMode;

        /// <summary>
        /// Both events start unsignaled, so any wait on them blocks until Set is called.
        /// </summary>
        private ManualResetEvent DoBurnThread = new ManualResetEvent(false);
        private ManualResetEvent AddFileThread = new ManualResetEvent(false);

        private CDBurnData.FileItem errorFile = new CDBurnData.FileItem();
        private CDBurnData.FileItem addFile = new CDBurnData.FileItem();

        #endregion Fields

        #region Properties

        public CDBurnData.FileItem CurrentItem
        {
            get { return _CurrentItem; }
            // The incoming item must not be null, because its Name is read outside the try block.
            set
            {
                _CurrentItem = value;
                // Recomputes the header state from the whole list before the new item is compared
                // with it.
                isAllChecked = GetAllChecked();
                // The ".." entry and an item with an empty name are never forced to follow the
                // all-checked state.
                if (!_CurrentItem.Name.Equals("..") && !_CurrentItem.Name.Equals("")
                    && isAllChecked != _CurrentItem.IsSelected)
                {
                    _CurrentItem.IsSelected = isAllChecked;
                }
                OnPropertyChanged("IsAllChecked");

                // A failure here, such as an ItemsSource view that is not a ListCollectionView
                // making the cast throw, is only traced, and the item change still stands.
                try
                {
                    var view =
                        (ListCollectionView)CollectionViewSource.GetDefaultView(ui_listviewFileList.ItemsSource);

                    // Data mode orders rows with TypeSort ascending, and any other mode clears the
                    // custom sort so rows keep their collection order.
                    if (_burnMode == BurnMode.DATA_MODE)
                    {
                        if (null != view)
                        {
                            view.CustomSort = new TypeSort(ListSortDirection.Ascending);
                        }
                    }
                    else
                    {
                        if (null != view)
                        {
                            view.CustomSort = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.Write(ex.Message);
                }
            }
        }

        private TextBlock _CDBufDiskType = new TextBlock();

        private TextBlock _DataBufDiskType = new TextBlock();

        public bool IsAllChecked
        {
            get
            {
                // The getter scans the list on every read and never returns the cached
                // isAllChecked field.
                return GetAllChecked();
            }
            set
            {
                // Only the setter writes the cached field; AllCheck then pushes the value down to
                // the rows, and the notification makes the header re-read the getter.
                isAllChecked = value; ;
                AllCheck(value);
                OnPropertyChanged("IsAllChecked");
            }
        }

        /// <summary>
        /// Walks the rows as the list view currently shows them and applies one check value to
        /// every real row and its subtree.
        /// </summary>
        private void AllCheck(bool val)
        {
            for (int i = 0; i < ui_listviewFileList.Items.Count; i++)
            {
                var fItem = (CDBurnData.FileItem)ui_listviewFileList.Items.GetItemAt(i);

                // The ".." navigation row is skipped, so it never gets a check state.
                if (!fItem.Name.Equals(".."))
                {
                        if (fItem.IsDirectory)
                        {
                            SetCheckSubFolderItem(fItem, val);
                        }
                        fItem.IsSelected = val;
                        CheckParentDir(fItem, val);
                }
            }

            // Row selection is made to match the check state, so checking all also highlights
            // every row.
            if (val)
            {
                ui_listviewFileList.SelectAll();
            }
            else
            {
                ui_listviewFileList.UnselectAll();
            }
        }

        /// <summary>
        /// Depth-first: a subfolder's children are set before the subfolder's own flag is written,
        /// and ".." entries at any depth are skipped.
        /// </summary>
        private void AllCheck(CDBurnData.FileItem item, bool val)
        {
            for (int i = 0; i < item.FileList.Count; i++)
            {
                if (!item.FileList[i].Name.Equals(".."))
                {
                    if (item.FileList[i].IsDirectory)
                    {
                        AllCheck(item.FileList[i], val);
                    }

                    item.FileList[i].IsSelected = val;
                }
            }
        }

        /// <summary>
        /// Climbs the tree while each parent has a single child, then applies the value at the
        /// first level that has siblings. For example, with a/b/c.txt where b holds only c.txt and
        /// a holds several items, CheckParent(c) goes to CheckParent(b), then calls SetChecked(b,
        /// val).
        /// </summary>
        private void CheckParent(CDBurnData.FileItem item, bool val)
        {
            if (item.Parent != null && !item.Parent.Name.Equals("..")
                && !item.Parent.Name.Equals(""))
            {

                // A one-child parent has the same state as that child, so the call moves up one
                // level.
                if (item.Parent.FileList.Count == 1)
                {
                    CheckParent(item.Parent, val);
                }
                else
                {
                    SetChecked(item, val);
                }

            }
            else
            {
                // With no real parent (null, "..", or an empty name), only the item's own flag is
                // set.
                item.IsSelected = val;
            }
        }

        /// <summary>
        /// Returns false if ItemsSource is not an ObservableCollection of FileItem, or on the first
        /// real row that is not selected. Otherwise it returns true, which includes an empty list
        /// or one holding only "..".
        /// </summary>
        private bool GetAllChecked()
        {
            var varBool = false;
            if (ui_listviewFileList.ItemsSource is ObservableCollection<CDBurnData.FileItem>)
            {
                var itemlist = ui_listviewFileList.ItemsSource as ObservableCollection<CDBurnData.FileItem>;

                if (itemlist != null)
                {
                    foreach (var item in itemlist)
                    {
                        if (!(item.Name.Equals("..")) && !(item.IsSelected))
                        {
                            return varBool;
                        }
                    }
                    // Reached only when no real unselected row was found.
                    varBool = true;
                }
            }
            return varBool;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged Members

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        private bool isAllChecked;

        private bool isAdding = false;

        private bool bAllYes; 
       

        #region Construct / Destruct

        public CDBurnMainWindow()
        {
            // Heavier setup is deferred to the Loaded handler, and teardown to Unloaded, so it
            // runs while the control is in a visual tree.
            InitializeComponent();
            Loaded += CDBurnMainWindow_Loaded;
            Unloaded += CDBurnMainWindow_Unloaded;
        }

        #endregion Construct / Destruct

        #region Callback - Thread

        public DataBurner burnThread;
        public DiscEraser Eraser;
        public AudioBurner audioBurner;
        public bool IsBurningCancel = false;


        #endregion Callback - Thread

        /// <summary>
        /// Static, so one value is shared by every instance of this control.
        /// </summary>
        private static bool CDBurnStart;
        private bool NewFolder = false;


        public bool bFinalized;

        #region General

        private string path = null;
        private int g_int = 0;
        #endregion General

        #region Item

		#region Implementation - DragDrop

		bool editMode = false;
		bool _isDragging;
		Point ptMousePoint;
        DragAdorner dragAdorner;
        int nIndex;
        CDBurnData.FileItem dragDropItem;
        CDBurnData.FileItem itemUnderDragCursor;
        int beforeIndex;
        int afterIndex;

        #endregion Implementation - DragDrop

        #region Initialize Method

        /// <summary>
        /// Device handlers are removed before Deinit, so the shared wrapper keeps no references
        /// back into this control. Any exception is passed to ErrorMessageHandler instead of being
        /// thrown.
        /// </summary>
        private void UninitializeBurningWraper()
        {
            try
            {
                CDDeviceManager.m_BruningWraper.CDDetectedEvent -= _DetectDevice;

                CDDeviceManager.m_BruningWraper.CDRemovedEvent -= _RemoveDevice;

                CDDeviceManager.m_BruningWraper.CDDeviceConnected -= _CDDeviceConnected;
                CDDeviceManager.m_BruningWraper.CDDeviceDisconnected -= _CDDeviceDisConnected;

                CDDeviceManager.Deinit();

            }
            catch (Exception exx)
            {
                ErrorMessageHandler(exx);
            }
        }

        private void InitEvent()
        {
            // The delegate is kept in a field because WidgetEventAgent's event is static; it must
            // be removed with the same instance, or the static event keeps this control reachable.
            _widgetEventHandler = OnWidgetEventCalled;

            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;

            ui_cbDriveList.SelectionChanged += ui_cbDriveList_SelectionChanged;

            ui_listviewFileList.MouseDoubleClick += ui_listviewFileList_MouseDoubleClick;

            // The true argument means Thumb drag events raised inside the list view reach these
            // handlers even after another element has marked them handled.
            ui_listviewFileList.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(ui_listviewFileList_DragDelta), true);
            ui_listviewFileList.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(ui_listviewFileList_DragCompleted), true);
            ui_listviewFileList.AddHandler(Thumb.DragStartedEvent, new DragStartedEventHandler(ui_listviewFileList_DragStart), true);


            PreviewKeyDown += OnPreviewKeyDown;
        }

        private void UnInitEvent()
        {
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
            PreviewKeyDown -= OnPreviewKeyDown;
            ui_cbDriveList.SelectionChanged -= ui_cbDriveList_SelectionChanged;
            ui_listviewFileList.MouseDoubleClick -= ui_listviewFileList_MouseDoubleClick;
            // A new delegate for the same method on the same instance compares equal, so
            // RemoveHandler detaches the ones InitEvent added.
            ui_listviewFileList.RemoveHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(ui_listviewFileList_DragCompleted));
            ui_listviewFileList.RemoveHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(ui_listviewFileList_DragDelta));
            ui_listviewFileList.RemoveHandler(Thumb.DragStartedEvent, new DragStartedEventHandler(ui_listviewFileList_DragStart));

            PreviewKeyDown -= OnPreviewKeyDown;
        }

        /// <summary>
        /// <b>comm</b>
        /// 프로그램에서 요구하는 고정 변수를 초기화 한다.
        /// </summary>
        private void InitFixedValue()
        {
            var appData = "";

            // The same folder under the common application data directory is used for the
            // StarBurnX log in InitStarBurnX.
            appData = Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData)
                    + "\\Quavilor\\Kies\\CDBurn\\";
 
            // Non-admin runs use separate UAC-suffixed file names, so saved lists never mix
            // between the two cases. _isAdmin starts true and nothing here changes it.
            if (_isAdmin)
            {
                SAVEPATHFRODATA = appData + "cdburndataxml.dat";
                SAVEPATHFROAUDIO = appData + "cdburnaudioxml.dat";
            }
            else
            {
                SAVEPATHFRODATA = appData + "cdburndataxmlUAC.dat";
                SAVEPATHFROAUDIO = appData + "cdburnaudioxmlUAC.dat";
            }

            // Creates every missing folder on the path and does nothing if the path already
            // exists.
            System.IO.Directory.CreateDirectory(appData);
        }

        private void InitSubFrame()
        {
            // The MainSubFrame dependency property must be set before this runs, or the event
            // hookups below throw on null.
            _mainSubFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);

            _mainSubFrame.PreviewClose += _mainSubFrame_PreviewClose;

            _mainSubFrame.Closed += OnClosed;

            _mainSubFrame.PopupCaptionContextMenu += OnPopupCaptionContextMenu;
        }

        /// <summary>
        /// Mirrors InitSubFrame and must run on the same frame instance, after InitSubFrame.
        /// </summary>
        private void UnInitSubFrame()
        {
            _mainSubFrame.PreviewClose -= _mainSubFrame_PreviewClose;

            _mainSubFrame.Closed -= OnClosed;

            _mainSubFrame.PopupCaptionContextMenu -= OnPopupCaptionContextMenu;
        }

        /// <summary>
        /// <b>comm</b>
        /// 사용자 이벤트 대리자을 제거한다.
        /// </summary>
        private void DeInitListNWidgetEvent()
        {
            // Removes only these two list handlers; the widget, key and drag handlers stay
            // attached.
            ui_cbDriveList.SelectionChanged -= ui_cbDriveList_SelectionChanged;
            ui_listviewFileList.MouseDoubleClick -= ui_listviewFileList_MouseDoubleClick;
        }

        /// <summary>
        /// Column headers are built first, then the burn-mode filter is applied, the UI mode is
        /// set, and the data-mode notice is shown.
        /// </summary>
        private void Init()
        {
            #region For Global Resource

            MakeColHeader();

            #endregion
            ApplyBurnmodeFilter();

            InitUIMode();
            ui_tbkNotice.Text = Res.CDB_TBK_NOTICE_DATAMODE;
        }

        /// <summary>
        /// <b>ui</b>
        /// Progressbar Control을 초기화 한다. 
        /// </summary>
        private void InitGageCtrl()
        {
            // Sets the main bar's scale, the standard and overburn marks, the tick step and the
            // unit from the burn mode and medium type. Medium types not listed leave the bars as
            // they were.
            switch (_burnMode)
            {
                case BurnMode.DATA_MODE:

                    // tmp is m_currentMediaTotalSize passed through ConvertKByteToMB and truncated
                    // to long, and it is used as the bar scale for every data-mode medium below.
                    long tmp = ConvertKByteToMB(m_currentMediaTotalSize);

                    ui_cdBurnProgressBar_Ex.Visibility = Visibility.Visible;

                    ui_RecDVD.Visibility = Visibility.Visible;
                    ui_RecDVD_DL.Visibility = Visibility.Visible;

                    switch (_mediumType)
                    {
                        case MediumType.CD_ROM:
                        case MediumType.CD_R:
                        case MediumType.CD_RW:
                        case MediumType.NO_MEDIUM:

                            ui_cdBurnProgressBar.Maximum = (double)tmp;
                            ui_cdBurnProgressBar.StandardValue = tmp;
                            ui_cdBurnProgressBar.OverbunValue = tmp;                            

                            // With no usable size (for example, no disc information yet), the CD
                            // scale falls back to 701 so the bar still has a nonzero range. The
                            // DVD branches have no such fallback.
                            if (0 == tmp)
                            {
                                ui_cdBurnProgressBar.Maximum = 701;
                                ui_cdBurnProgressBar.StandardValue = 701;
                                ui_cdBurnProgressBar.OverbunValue = 701;
                            }

                            ui_cdBurnProgressBar.LargeChange = 100;
                            ui_cdBurnProgressBar.RulerMark = "MB";

                            // The CD capacity rectangle spans the main bar and the DVD rectangle
                            // spans the extended bar, while the dual-layer rectangle is hidden by
                            // its zero width.
                            ui_RecCD.Width = ui_cdBurnProgressBar.RenderSize.Width;
                            ui_RecDVD.Width = ui_cdBurnProgressBar_Ex.RenderSize.Width;
                            ui_RecDVD_DL.Width = 0;

                            SetProgressBarLarge(0, tmp);
                            
                            break;

                        case MediumType.DVD_ROM:
                        case MediumType.DVD_R:
                        case MediumType.DVD_RW:

                            ui_cdBurnProgressBar.Maximum = (double)tmp;
                            ui_cdBurnProgressBar.StandardValue = tmp;
                            ui_cdBurnProgressBar.OverbunValue = tmp;

                            ui_cdBurnProgressBar.LargeChange = 1000;
                            ui_cdBurnProgressBar.RulerMark = "MB";

                            // Only DVD-R type media set the extended bar, to a fixed 17000 scale.
                            // The DVD+ branch leaves it unchanged.
                            ui_cdBurnProgressBar_Ex.Maximum = 17000;
                            ui_cdBurnProgressBar_Ex.StandardValue = 17000;
                            ui_cdBurnProgressBar_Ex.OverbunValue = 17000;

                            ui_cdBurnProgressBar_Ex.LargeChange = 17000;
                            ui_cdBurnProgressBar_Ex.RulerMark = "MB";

                            SetProgressBarLarge(0, tmp);

                            break;

                        // Same main-bar setup as DVD-R but with a coarser tick step of 2000.
                        case MediumType.DVD_PLUS_R:
                        case MediumType.DVD_PLUS_RW:

                            ui_cdBurnProgressBar.Maximum = (double)tmp;
                            ui_cdBurnProgressBar.StandardValue = tmp;
                            ui_cdBurnProgressBar.OverbunValue = tmp;

                            ui_cdBurnProgressBar.LargeChange = 2000;
                            ui_cdBurnProgressBar.RulerMark = "MB";

                            SetProgressBarLarge(0, tmp);

                            break;
                        
                        default: 
                            break;
                    }
                    break;

                case BurnMode.AUDIO_MODE:
                // Any burn mode other than DATA_MODE takes the audio path.
                default:

                    switch (_mediumType)
                    {
                        case MediumType.CD_ROM:
                        case MediumType.CD_R:
                        case MediumType.CD_RW:
                        case MediumType.NO_MEDIUM:

                            // With no disc, the gauge assumes a total of 700000 and greys the
                            // disc-type label.
                            if (_mediumType == MediumType.NO_MEDIUM)
                            {
                                m_currentMediaTotalSize = 700000;

                                ui_tbkDiskType.Background = new System.Windows.Media.SolidColorBrush(
                                    System.Windows.Media.Color.FromRgb(
                                    0xca,
                                    0xcb,
                                    0xcd));

                                ui_tbkDiskType.Foreground = new System.Windows.Media.SolidColorBrush(
                                    System.Windows.Media.Color.FromRgb(
                                    0x81,
                                    0x81,
                                    0x81));
                            }

                            // The scale is the media size converted to minutes, and both marks sit
                            // at 90% of it: a 80-minute scale puts the standard and overburn marks
                            // at 72.
                            double tmp2 = ConvertKByteToMinutes(m_currentMediaTotalSize);
                            ui_cdBurnProgressBar.Maximum = tmp2;
                            ui_cdBurnProgressBar.OverbunValue = tmp2 - (tmp2 / 10);
                            ui_cdBurnProgressBar.StandardValue = tmp2 - (tmp2 / 10);
                            ui_cdBurnProgressBar.LargeChange = 10;

                            ui_cdBurnProgressBar.RulerMark = Res.CDB_RULER_MINUTE;
                            break;
                        default:
                            break;
                    }

                    // The DVD capacity rectangles are always hidden in audio mode, even when a DVD
                    // medium leaves the bar settings untouched.
                    ui_RecDVD.Visibility = Visibility.Collapsed;
                    ui_RecDVD_DL.Visibility = Visibility.Collapsed;

                    break;
            }
        }

        /// <summary>
        /// <b>comm</b>
        /// StarBurnX Ocx 객체를 초기화 한다.
        /// </summary>
        private void InitStarBurnX()
        {
            try
            {
                // Debug logging is configured on the new object before Initialize is called with
                // the key.
                m_starBurn = new StarBurnXClass();

                var strLogPath = Environment.GetFolderPath(
                  Environment.SpecialFolder.CommonApplicationData)
                  + "\\Quavilor\\Kies\\CDBurn\\";

                m_starBurn.DebugFileName = strLogPath + "Starburn.log";
                m_starBurn.DebugFacility = STARBURN_DEBUG_FACILITIES.DEBUG_FACILITY_WRITE_LOG;

                m_starBurn.Initialize(OCX_KEY);

                // The audio and data helpers are set up only if Initialize did not throw. On any
                // exception, m_starBurn may stay assigned but uninitialized.
                InitAudioBunner();

                InitDataBunner();
            }
            catch (Exception ex)
            {
                ErrorMessageHandler(ex);
            }
        }

        private void UninitializeStarBurnX()
        {
            // Only drops the reference; no method is called on the object first.
            m_starBurn = null;
        }

        #region Member Variables - Confirmed

        /// <summary>
        /// Both save paths stay null until InitFixedValue runs.
        /// </summary>
        private string SAVEPATHFRODATA = null;

        private string SAVEPATHFROAUDIO = null;

        #endregion Member Variables - Confirmed

        #endregion

        #endregion Item
    }
}
