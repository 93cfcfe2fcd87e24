/*
 * Builds the image viewer control: it creates a title context menu, loads the XAML tree, fills the
 * thumbnail list from a database table and wires mouse, resize and drop handlers onto the named
 * elements. `InitializeComponent` must run before the `Init*` helpers, because they reach the
 * `ui_` elements it creates. Further setup is deferred to `Loaded` events and guarded by one-shot
 * flags, since WPF can raise `Loaded` more than once. These flags cover the main view's edge
 * handlers, the edit toolbar fade and the drop-target advisors. Each `deInit*` method removes the
 * handlers added by its matching `Init*` method.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using Win32 = Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using FileServiceImpl = CalleVex.Services.FileServiceImpl;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.ImageViewer;

namespace CalleVex.Widget {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class ImageViewerMainWindow : UserControl {
        #region Fields & Properties

        /// <summary>
        /// Owning widget, passed into the constructor and stored after the XAML and handlers are
        /// set up.
        /// </summary>
        ImageViewerWidget _parent = null;
        FileStream _fsOpenedFile = null;
        FileStream _fsOpenedFileSmall = null;

        /// <summary>
        /// Field initializers run before the constructor body, so this registry value is read when
        /// the control is constructed. The value is nullable, so a third state beside true and
        /// false is possible.
        /// </summary>
        private bool? _isNotShowDeletePopupChecked = RegistryManager.IsNotAskLaterPopupValue("ImageViewer");
        private string _strOpenedFilePath = string.Empty;
        private readonly string _lastOpenPathRegistryKey = "\\Widgets\\CalleVex.Widget.ImageViewer.ImageViewerWidget";

        private readonly DBManager _dbManager = DBManager.Instance;
        /// <summary>
        /// Keeps the delegate that is added to the static `WidgetEventAgent.WidgetEventCalled`
        /// event, so the same instance can be removed later. While the handler stays subscribed,
        /// the static event holds a reference to this control.
        /// </summary>
        private readonly WidgetEventHandler _widgetEventHandler = null;

        /// <summary>
        /// Readonly, so it can only be assigned in the constructor; it is created there and stopped
        /// at once.
        /// </summary>
        private readonly DispatcherTimer timerSShow = null;
        private ImageUndeRedo undoImage = null;
        DataTable _tableAlbum = new DataTable();

        /// <summary>
        /// Public field, created in the constructor. It is null only for code that runs during
        /// field initialization.
        /// </summary>
        public MediaFileManager _FileManager = null;

        private bool _bIsShowNavi = true;
        private Point _imageMouseFirstPoint = new Point();
        private Point _imageMovingPoint = new Point();
        private Point movingPoint = new Point();
        private Point ptEdgeMoveAfter = new Point();
        private Point ptEdgeMoveBefore = new Point();
        private Point ptNaviMvStart = new Point();
        private Point ptNaviImgMvStart = new Point();

        private System.Windows.Thickness _imageSourceMargin = new System.Windows.Thickness() { Left = 0, Top = 0, Right = 0, Bottom = 0 };
        private System.Windows.Thickness marginOrigImage = new System.Windows.Thickness() { Left = 0, Top = 0, Right = 0, Bottom = 0 };

        private Border _ui_bdrSeparator = null;
        private Border _ui_bdrWidget = null;
        private System.Windows.Input.Cursor _curDrag = null;

        ArrayList DeviceMenuList = new ArrayList();

        private Size sizeOrigImage = new Size();

        private SlideFullScreen slideScreen = null;

        private AddFileWindow _addWnd = null;
        private DeleteFileWindow _delWnd = null;

        private bool bIsDeviceFile = false;
        private bool bIsMouseDown = false;

        /// <summary>
        /// Read-only view of `_tableAlbum`. The table is created empty by its initializer and never
        /// reassigned here.
        /// </summary>
        private DataTable TableAlbum { get { return _tableAlbum; } }
        #endregion

        #region For ContextMenu
        /// <summary>
        /// Built by hand in the constructor rather than in XAML; it is not attached to any element
        /// in this code.
        /// </summary>
        private System.Windows.Controls.ContextMenu _titleContextMenu = null;
        private FileSystemWatcher _loadedFileWatcher = null;

        /// <summary>
        /// Raw table behind the thumbnail list, set by `InitThumbnail`. The list itself binds to a
        /// collection of wrapper rows, not to this table.
        /// </summary>
        private DataTable PhotoTable;
        #endregion

        /// <summary>
        /// Builds the title menu before `InitializeComponent`, because the menu does not depend on
        /// XAML elements. All other setup that touches `ui_` elements must come after that call.
        /// </summary>
        public ImageViewerMainWindow(ImageViewerWidget Parent) {
            _titleContextMenu = new ContextMenu();
            _titleContextMenu.Width = 210;
            var openFileMenu = new MenuItem();
            openFileMenu.Header = Res.CMN_OpenFile;
            // `InputGestureText` only shows the shortcut text beside the item. It does not bind
            // Ctrl+O, F1 or F9 to any command.
            openFileMenu.InputGestureText = "Ctrl+O";
            _titleContextMenu.Items.Add(openFileMenu);
            openFileMenu.Click += new RoutedEventHandler(menuItem_TitieOpen_Click);
            // The menu order is Open, then a separator, then Help and Version.
            _titleContextMenu.Items.Add(new System.Windows.Controls.Separator());
            var helpMenu = new MenuItem();
            helpMenu.Header = Res.CMN_Help;
            helpMenu.InputGestureText = "F1";
            _titleContextMenu.Items.Add(helpMenu);
            helpMenu.Click += new RoutedEventHandler(menuItem_TitieHelp_Click);
            var versionMenu = new MenuItem();
            versionMenu.Header = Res.CMN_Version;
            versionMenu.InputGestureText = "F9";
            _titleContextMenu.Items.Add(versionMenu);
            versionMenu.Click += new RoutedEventHandler(menuItem_TitieVersion_Click);

            // Creates the named `ui_` elements. The three `Init*` calls below would fail on null
            // elements if they ran before it.
            this.InitializeComponent();
            // Thumbnail setup runs first and decides whether the start guide is visible, before
            // the main grid handlers are attached.
            this.InitThumbnail();
            this.InitStackControl();
            this.InitMainGrid();

            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            // Subscribes to a static event, so `OnWidgetEventCalled` can fire for widget events
            // even before this control is loaded.
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
            timerSShow = new System.Windows.Threading.DispatcherTimer();
            timerSShow.Stop();
            // Undo/redo helper for image edits. The constructor argument is passed through as
            // given.
            undoImage = new ImageUndeRedo(20);
            _FileManager = new MediaFileManager();
            _parent = Parent;
            try {
                // Loads the drag cursor from a relative pack URI in the ImageViewer assembly. If
                // the stream or cursor cannot be created, the exception is only logged. In that
                // case `_curDrag` stays null and the grid keeps its previous cursor, because the
                // `Hand` assignment is skipped.
                StreamResourceInfo infoResource = System.Windows.Application.GetResourceStream(new Uri(@"/CalleVex.Widget.ImageViewer;component/Cursors/HandGrip.cur", System.UriKind.Relative));
                _curDrag = new System.Windows.Input.Cursor(infoResource.Stream);
                ui_grdMainView.Cursor = System.Windows.Input.Cursors.Hand;
            } catch (Exception e) {
                OBRARENLogger.Log(e.Message);
            }

            FileServiceImpl.FileService_.RootFolder(null);

            // Drop-target registration waits until `Loaded`. It is not done here in the
            // constructor.
            Loaded += new RoutedEventHandler(ImageViewerMainWindow_Loaded);
        }
        #region Init & Deinit
        /// <summary>
        /// One-shot guards for the three `Loaded` handlers. WPF raises `Loaded` each time an
        /// element re-enters the visual tree, so without these flags the fade would replay and the
        /// edge handlers would be attached twice.
        /// </summary>
        private bool _toolBtnLoaded = false;
        private bool _mainLoaded = false;
        private bool _isLoaded = false;
        /// <summary>
        /// Attaches the main grid's mouse, wheel, resize and drop handlers. The start guide grid
        /// shares the main grid's drop handler, so a file dropped on either one takes the same
        /// path.
        /// </summary>
        private void InitMainGrid() {
            ui_grdMainView.MouseLeftButtonDown += new MouseButtonEventHandler(ui_grdMainView_MouseLeftButtonDown);
            ui_grdMainView.MouseMove += new MouseEventHandler(ui_grdMainView_MouseMove);
            ui_grdMainView.MouseLeftButtonUp += new MouseButtonEventHandler(ui_grdMainView_MouseLeftButtonUp);
            ui_grdMainView.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(ui_grdMainView_MouseWheel);
            ui_grdMainView.SizeChanged += new SizeChangedEventHandler(ui_grdMainView_SizeChanged);
            ui_grdMainView.Drop += new System.Windows.DragEventHandler(ui_grdMainView_Drop);
            ui_grdMainView.MouseLeave += new System.Windows.Input.MouseEventHandler(ui_grdMainView_MouseLeave);
            ui_grdStartGuide.Drop += new System.Windows.DragEventHandler(ui_grdMainView_Drop);
            // Expects `ui_grdImageView` to already have a `ContextMenu` from markup. If it is
            // null, this line throws.
            ui_grdImageView.ContextMenu.Opened += new RoutedEventHandler(ContextMenu_Opened);
            // Resets the drag and edge-move points to (0,0) before any drag starts.
            movingPoint = new Point();
            ptEdgeMoveBefore = new Point();
            ptEdgeMoveAfter = new Point();
            // The edge handlers are attached only once the image element is loaded, through
            // `InitMainView`.
            ui_imgMainView.Loaded += new RoutedEventHandler(ui_imgMainView_Loaded);
            ui_spnEditTool.Loaded += new RoutedEventHandler(ui_spnEditTool_Loaded);
        }
        /// <summary>
        /// Runs the toolbar fade the first time the toolbar loads. Later `Loaded` events are
        /// ignored.
        /// </summary>
        void ui_spnEditTool_Loaded(object sender, RoutedEventArgs e) {
            if (_toolBtnLoaded == false) {
                DoFadeOutAnimation(sender, 0.3, 1);
                _toolBtnLoaded = true;
            }
        }
        /// <summary>
        /// Calls `InitMainView` on the first load of the main image only, so the edge handlers are
        /// never attached twice.
        /// </summary>
        void ui_imgMainView_Loaded(object sender, RoutedEventArgs e) {
            if (_mainLoaded == false) {
                InitMainView();
                _mainLoaded = true;
            }
        }
        /// <summary>
        /// Registers the three drop-target advisors on the first load. Each advisor accepts photo
        /// media in the listed formats.
        /// </summary>
        void ImageViewerMainWindow_Loaded(object sender, RoutedEventArgs e) {
            if (_isLoaded == false) {
                ui_grdImageView.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor { SupportedFormats = "PhotoManager,PhotoViewer,ListFormat", MediaFormats = "Photo" });
                ui_grdStartGuide.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor { SupportedFormats = "PhotoManager,PhotoViewer,ListFormat", MediaFormats = "Photo" });
                // Unlike the two grids, the thumbnail list also accepts the `ImageViewer` format.
                ui_lsvImageThumbnail.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor { SupportedFormats = "PhotoManager,PhotoViewer,ListFormat,ImageViewer", MediaFormats = "Photo" });
                _isLoaded = true;
            }
        }
        /// <summary>
        /// Hooks `LayoutUpdated` on the main image plus five mouse events on each of the eight edge
        /// elements. These are the four sides `N`, `S`, `W`, `E` and the four corners `NE`, `SE`,
        /// `NW`, `SW`. Each edge has its own enter, leave, down, up and move handler.
        /// </summary>
        void InitMainView() {
            this.ui_imgMainView.LayoutUpdated += new EventHandler(ui_imgMainView_LayoutUpdated);
            this.ui_tbMainImgEdgeN.MouseEnter += new MouseEventHandler(Ui_tbMainImgEdgeN_MouseEnter);
            this.ui_tbMainImgEdgeN.MouseLeave += new MouseEventHandler(Ui_tbMainImgEdgeN_MouseLeave);
            this.ui_tbMainImgEdgeS.MouseEnter += new MouseEventHandler(Ui_tbMainImgEdgeS_MouseEnter);
            this.ui_tbMainImgEdgeS.MouseLeave += new MouseEventHandler(Ui_tbMainImgEdgeS_MouseLeave);
            this.ui_tbMainImgEdgeW.MouseEnter += new MouseEventHandler(Ui_tbMainImgEdgeW_MouseEnter);
            this.ui_tbMainImgEdgeW.MouseLeave += new MouseEventHandler(Ui_tbMainImgEdgeW_MouseLeave);
            this.ui_tbMainImgEdgeE.MouseEnter += new MouseEventHandler(Ui_tbMainImgEdgeE_MouseEnter);
            this.ui_tbMainImgEdgeE.MouseLeave += new MouseEventHandler(Ui_tbMainImgEdgeE_MouseLeave);
            this.ui_tbMainImgEdgeNE.MouseEnter += new MouseEventHandler(Ui_tbMainImgEdgeNE_MouseEnter);
            this.ui_tbMainImgEdgeNE.MouseLeave += new MouseEventHandler(Ui_tbMainImgEdgeNE_MouseLeave);
            this.ui_tbMainImgEdgeSE.MouseEnter += new MouseEventHandler(Ui_tbMainImgEdgeSE_MouseEnter);
            this.ui_tbMainImgEdgeSE.MouseLeave += new MouseEventHandler(Ui_tbMainImgEdgeSE_MouseLeave);
            this.ui_tbMainImgEdgeNW.MouseEnter += new MouseEventHandler(Ui_tbMainImgEdgeNW_MouseEnter);
            this.ui_tbMainImgEdgeNW.MouseLeave += new MouseEventHandler(Ui_tbMainImgEdgeNW_MouseLeave);
            this.ui_tbMainImgEdgeSW.MouseEnter += new MouseEventHandler(Ui_tbMainImgEdgeSW_MouseEnter);
            this.ui_tbMainImgEdgeSW.MouseLeave += new MouseEventHandler(Ui_tbMainImgEdgeSW_MouseLeave);
            this.ui_tbMainImgEdgeN.MouseLeftButtonDown += new MouseButtonEventHandler(Ui_tbMainImgEdgeN_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeN.MouseLeftButtonUp += new MouseButtonEventHandler(Ui_tbMainImgEdgeN_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeS.MouseLeftButtonDown += new MouseButtonEventHandler(Ui_tbMainImgEdgeS_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeS.MouseLeftButtonUp += new MouseButtonEventHandler(Ui_tbMainImgEdgeS_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeW.MouseLeftButtonDown += new MouseButtonEventHandler(Ui_tbMainImgEdgeW_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeW.MouseLeftButtonUp += new MouseButtonEventHandler(Ui_tbMainImgEdgeW_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeE.MouseLeftButtonDown += new MouseButtonEventHandler(Ui_tbMainImgEdgeE_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeE.MouseLeftButtonUp += new MouseButtonEventHandler(Ui_tbMainImgEdgeE_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeNE.MouseLeftButtonDown += new MouseButtonEventHandler(Ui_tbMainImgEdgeNE_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeNE.MouseLeftButtonUp += new MouseButtonEventHandler(Ui_tbMainImgEdgeNE_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeSE.MouseLeftButtonDown += new MouseButtonEventHandler(Ui_tbMainImgEdgeSE_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeSE.MouseLeftButtonUp += new MouseButtonEventHandler(Ui_tbMainImgEdgeSE_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeNW.MouseLeftButtonDown += new MouseButtonEventHandler(Ui_tbMainImgEdgeNW_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeNW.MouseLeftButtonUp += new MouseButtonEventHandler(Ui_tbMainImgEdgeNW_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeSW.MouseLeftButtonDown += new MouseButtonEventHandler(Ui_tbMainImgEdgeSW_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeSW.MouseLeftButtonUp += new MouseButtonEventHandler(Ui_tbMainImgEdgeSW_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeN.MouseMove += new MouseEventHandler(Ui_tbMainImgEdgeN_MouseMove);
            this.ui_tbMainImgEdgeS.MouseMove += new MouseEventHandler(Ui_tbMainImgEdgeS_MouseMove);
            this.ui_tbMainImgEdgeW.MouseMove += new MouseEventHandler(Ui_tbMainImgEdgeW_MouseMove);
            this.ui_tbMainImgEdgeE.MouseMove += new MouseEventHandler(Ui_tbMainImgEdgeE_MouseMove);
            this.ui_tbMainImgEdgeNW.MouseMove += new MouseEventHandler(Ui_tbMainImgEdgeNW_MouseMove);
            this.ui_tbMainImgEdgeNE.MouseMove += new MouseEventHandler(Ui_tbMainImgEdgeNE_MouseMove);
            this.ui_tbMainImgEdgeSW.MouseMove += new MouseEventHandler(Ui_tbMainImgEdgeSW_MouseMove);
            this.ui_tbMainImgEdgeSE.MouseMove += new MouseEventHandler(Ui_tbMainImgEdgeSE_MouseMove);
        }
        /// <summary>
        /// Hover handlers for the edit toolbar. The matching removal is in `deInitStackControl`.
        /// </summary>
        void InitStackControl() {
            ui_spnEditTool.MouseEnter += new MouseEventHandler(ui_spnEditTool_MouseEnter);
            ui_spnEditTool.MouseLeave += new MouseEventHandler(ui_spnEditTool_MouseLeave);
        }
        ObservableCollection<UploadItem> _uploadItems = new ObservableCollection<UploadItem>();
        /// <summary>
        /// Loads the `PhotoTempList` rows and wraps each one in a `CustomDataRow` that keeps a
        /// reference to this control. The wrappers go into an `ObservableCollection` that becomes
        /// the list's `DataContext`. The collection is a one-time copy, so rows added to the table
        /// later do not show up unless they are also added to the collection.
        /// </summary>
        void InitThumbnail() {
            var table = _dbManager.GetPlayListItemsTable(2, DBManager._tableEnum.PhotoTempList, "PhotoTempList");
            ObservableCollection<CustomDataRow> collectionRow = new ObservableCollection<CustomDataRow>();
            foreach (DataRow row in table.Rows) {
                collectionRow.Add(new CustomDataRow(row, this));
            }
            ui_lsvImageThumbnail.DataContext = collectionRow;
            PhotoTable = table;
            ui_lsvImageThumbnail.SelectionChanged += new SelectionChangedEventHandler(ui_lsvImageThumbnail_SelectionChanged);
            ui_lsvImageThumbnail.GotFocus += new RoutedEventHandler(ui_lsvImageThumbnail_GotFocus);
            // Drops on the thumbnail list go to `ListboxDrop`, separate from the handler used by
            // the main grid.
            ui_lsvImageThumbnail.AllowDrop = true;
            ui_lsvImageThumbnail.Drop += new DragEventHandler(ListboxDrop);
            // With no rows, for example on first use, the start guide is shown. With one or more
            // rows, the guide is collapsed.
            if (table.Rows.Count == 0) {
                this.ui_grdStartGuide.Visibility = Visibility.Visible;
            }
            else
                this.ui_grdStartGuide.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Removes each handler with a new delegate instance. This works because delegates compare
        /// equal when they have the same target and method. Removing a handler that was never added
        /// does nothing.
        /// </summary>
        void deInitMainGrid() {
            ui_grdMainView.MouseLeftButtonDown -= new MouseButtonEventHandler(ui_grdMainView_MouseLeftButtonDown);
            ui_grdMainView.MouseMove -= new MouseEventHandler(ui_grdMainView_MouseMove);
            ui_grdMainView.MouseLeftButtonUp -= new MouseButtonEventHandler(ui_grdMainView_MouseLeftButtonUp);
            ui_grdMainView.MouseWheel -= new System.Windows.Input.MouseWheelEventHandler(ui_grdMainView_MouseWheel);
            ui_grdMainView.SizeChanged -= new SizeChangedEventHandler(ui_grdMainView_SizeChanged);
            ui_grdMainView.Drop -= new System.Windows.DragEventHandler(ui_grdMainView_Drop);
            ui_grdMainView.MouseLeave -= new System.Windows.Input.MouseEventHandler(ui_grdMainView_MouseLeave);
            ui_grdStartGuide.Drop -= new System.Windows.DragEventHandler(ui_grdMainView_Drop);
            ui_grdImageView.ContextMenu.Opened -= new RoutedEventHandler(ContextMenu_Opened);
            ui_imgMainView.Loaded -= new RoutedEventHandler(ui_imgMainView_Loaded);
        }
        /// <summary>
        /// Mirror of `InitMainView`: it removes `LayoutUpdated` and the same 40 edge handlers, 5
        /// for each of the 8 edge elements.
        /// </summary>
        void deInitMainView() {
            this.ui_imgMainView.LayoutUpdated -= new EventHandler(ui_imgMainView_LayoutUpdated);
            this.ui_tbMainImgEdgeN.MouseEnter -= new MouseEventHandler(Ui_tbMainImgEdgeN_MouseEnter);
            this.ui_tbMainImgEdgeN.MouseLeave -= new MouseEventHandler(Ui_tbMainImgEdgeN_MouseLeave);
            this.ui_tbMainImgEdgeS.MouseEnter -= new MouseEventHandler(Ui_tbMainImgEdgeS_MouseEnter);
            this.ui_tbMainImgEdgeS.MouseLeave -= new MouseEventHandler(Ui_tbMainImgEdgeS_MouseLeave);
            this.ui_tbMainImgEdgeW.MouseEnter -= new MouseEventHandler(Ui_tbMainImgEdgeW_MouseEnter);
            this.ui_tbMainImgEdgeW.MouseLeave -= new MouseEventHandler(Ui_tbMainImgEdgeW_MouseLeave);
            this.ui_tbMainImgEdgeE.MouseEnter -= new MouseEventHandler(Ui_tbMainImgEdgeE_MouseEnter);
            this.ui_tbMainImgEdgeE.MouseLeave -= new MouseEventHandler(Ui_tbMainImgEdgeE_MouseLeave);
            this.ui_tbMainImgEdgeNE.MouseEnter -= new MouseEventHandler(Ui_tbMainImgEdgeNE_MouseEnter);
            this.ui_tbMainImgEdgeNE.MouseLeave -= new MouseEventHandler(Ui_tbMainImgEdgeNE_MouseLeave);
            this.ui_tbMainImgEdgeSE.MouseEnter -= new MouseEventHandler(Ui_tbMainImgEdgeSE_MouseEnter);
            this.ui_tbMainImgEdgeSE.MouseLeave -= new MouseEventHandler(Ui_tbMainImgEdgeSE_MouseLeave);
            this.ui_tbMainImgEdgeNW.MouseEnter -= new MouseEventHandler(Ui_tbMainImgEdgeNW_MouseEnter);
            this.ui_tbMainImgEdgeNW.MouseLeave -= new MouseEventHandler(Ui_tbMainImgEdgeNW_MouseLeave);
            this.ui_tbMainImgEdgeSW.MouseEnter -= new MouseEventHandler(Ui_tbMainImgEdgeSW_MouseEnter);
            this.ui_tbMainImgEdgeSW.MouseLeave -= new MouseEventHandler(Ui_tbMainImgEdgeSW_MouseLeave);
            this.ui_tbMainImgEdgeN.MouseLeftButtonDown -= new MouseButtonEventHandler(Ui_tbMainImgEdgeN_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeN.MouseLeftButtonUp -= new MouseButtonEventHandler(Ui_tbMainImgEdgeN_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeS.MouseLeftButtonDown -= new MouseButtonEventHandler(Ui_tbMainImgEdgeS_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeS.MouseLeftButtonUp -= new MouseButtonEventHandler(Ui_tbMainImgEdgeS_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeW.MouseLeftButtonDown -= new MouseButtonEventHandler(Ui_tbMainImgEdgeW_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeW.MouseLeftButtonUp -= new MouseButtonEventHandler(Ui_tbMainImgEdgeW_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeE.MouseLeftButtonDown -= new MouseButtonEventHandler(Ui_tbMainImgEdgeE_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeE.MouseLeftButtonUp -= new MouseButtonEventHandler(Ui_tbMainImgEdgeE_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeNE.MouseLeftButtonDown -= new MouseButtonEventHandler(Ui_tbMainImgEdgeNE_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeNE.MouseLeftButtonUp -= new MouseButtonEventHandler(Ui_tbMainImgEdgeNE_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeSE.MouseLeftButtonDown -= new MouseButtonEventHandler(Ui_tbMainImgEdgeSE_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeSE.MouseLeftButtonUp -= new MouseButtonEventHandler(Ui_tbMainImgEdgeSE_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeNW.MouseLeftButtonDown -= new MouseButtonEventHandler(Ui_tbMainImgEdgeNW_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeNW.MouseLeftButtonUp -= new MouseButtonEventHandler(Ui_tbMainImgEdgeNW_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeSW.MouseLeftButtonDown -= new MouseButtonEventHandler(Ui_tbMainImgEdgeSW_MouseLeftButtonDown);
            this.ui_tbMainImgEdgeSW.MouseLeftButtonUp -= new MouseButtonEventHandler(Ui_tbMainImgEdgeSW_MouseLeftButtonUp);
            this.ui_tbMainImgEdgeN.MouseMove -= new MouseEventHandler(Ui_tbMainImgEdgeN_MouseMove);
            this.ui_tbMainImgEdgeS.MouseMove -= new MouseEventHandler(Ui_tbMainImgEdgeS_MouseMove);
            this.ui_tbMainImgEdgeW.MouseMove -= new MouseEventHandler(Ui_tbMainImgEdgeW_MouseMove);
            this.ui_tbMainImgEdgeE.MouseMove -= new MouseEventHandler(Ui_tbMainImgEdgeE_MouseMove);
            this.ui_tbMainImgEdgeNW.MouseMove -= new MouseEventHandler(Ui_tbMainImgEdgeNW_MouseMove);
            this.ui_tbMainImgEdgeNE.MouseMove -= new MouseEventHandler(Ui_tbMainImgEdgeNE_MouseMove);
            this.ui_tbMainImgEdgeSW.MouseMove -= new MouseEventHandler(Ui_tbMainImgEdgeSW_MouseMove);
            this.ui_tbMainImgEdgeSE.MouseMove -= new MouseEventHandler(Ui_tbMainImgEdgeSE_MouseMove);
        }
        /// <summary>
        /// Mirror of `InitStackControl` for the toolbar hover handlers.
        /// </summary>
        void deInitStackControl() {
            ui_spnEditTool.MouseEnter -= new MouseEventHandler(ui_spnEditTool_MouseEnter);
            ui_spnEditTool.MouseLeave -= new MouseEventHandler(ui_spnEditTool_MouseLeave);
        }
        #endregion

    }
}
