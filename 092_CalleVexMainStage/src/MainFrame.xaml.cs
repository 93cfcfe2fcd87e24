/*
 * Runs a multi-stage main screen where each stage keeps its own popup sub-frame collection, loaded
 * sub-frame list, preview thumbnail and fallback background brush, all held in arrays indexed by
 * stage number. ChangeStage is the central path: it snapshots the outgoing stage into a thumbnail,
 * swaps in the new stage's popup collection, applies background and font colour from
 * RegistryManager, then reconciles the registry's widget namespace lists before refreshing the
 * widget dock. Widget lookups go through a dictionary keyed by widget Type. Service modules are
 * loaded by reflection from DLLs beside the executable, and the context menu is rebuilt from the
 * current stage's sub-frames each time it opens.
 */
#region using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Serialization;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Util;
using CalleVex.Network.ToWeb;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

#endregion using directives

namespace CalleVex.MainStage
{
    /// <summary>
    /// Interaction logic for MainFrame.xaml
    /// </summary>
    public partial class MainFrame : UserControl, IWidgetManager, IManageSubFrame
    {
        /// <summary>
        /// Two overloads of the same wininet export: this one returns the connection flags as a
        /// plain int, the one below as the InternetConnectionState flags enum.
        /// </summary>
        [DllImport("wininet.dll")]
        public extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        [DllImport("WININET", CharSet = CharSet.Auto)]
        static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

        #region Private Data Member

        private DispatcherTimer _closeTimer;
        private DispatcherTimer _updateTimer;

        private Process _easyGuideProc = null;
        private IpcChannel _chan = null;
        private RemotableObject _remoteObject = null;
        private DispatcherTimer _firmwareUpdateCheckTimer = null;
        private FirmwareUpgradeMessage _PhoneBookBackupWnd;
        private bool _isCloseProcess = false;
        private bool _isSuccessToClose = false;

        private bool _widgetNumberRestrictPopuped;

        private bool _excutePopupFirmware = false;

        private bool _forcedMainWindowClose = false;

        #endregion Private Data Member

        #region Properties

        public bool IsCloseProcess {
            get { return _isCloseProcess; }
        }

        public bool IsSuccessToClose {
            get { return _isSuccessToClose; }
        }

        public event FirmWareUpdateCloseDelegate FirmWareUpdateCloseEventHandler;
        /// <summary>
        /// Set true by OnDragEnter and false by OnDragLeave, so it is true only while a drag is
        /// over this control.
        /// </summary>
        public bool IsDragFocused
        {
            get { return (bool)GetValue(IsDragFocusedProperty); }
            set { SetValue(IsDragFocusedProperty, value); }
        }
        /// <summary>
        /// One list per stage, indexed by _currStageIndex; the context menu reads only the current
        /// stage's list.
        /// </summary>
        private readonly List<SubFrame>[] _LoadedSubFrameList;

        /// <summary>
        /// ChangeStage replaces this with the new stage's entry from _stagePopupSubFrameCollection,
        /// so bindings show only that stage's popups.
        /// </summary>
        public ObservableCollection<SubFrame> PopupSubFrameCollection
        {
            get { return (ObservableCollection<SubFrame>)GetValue(PopupSubFrameProperty); }
            set { SetValue(PopupSubFrameProperty, value); }
        }

        private readonly ObservableCollection<SubFrame>[] _stagePopupSubFrameCollection;

        public WidgetDockVM MainWidgetDockVM
        {
            get { return (WidgetDockVM)GetValue(DependencyProperties.MainWidgetDockVMProperty); }
            set { SetValue(DependencyProperties.MainWidgetDockVMProperty, value); }
        }

        /// <summary>
        /// Each slot is overwritten with a fresh bitmap every time ChangeStage leaves that stage.
        /// </summary>
        private RenderTargetBitmap[] _stagePreviewThumbnail;

        private Image[] _stagePreviewImage;

        private IModule _deviceDataServiceModule;
        private IModule _deviceManagementModule;
        private IModule _fileServiceModule;

        /// <summary>
        /// One brush per stage, built by SetBackgroundImageBrush; used only when the registry has
        /// no background image selected.
        /// </summary>
        private ImageBrush[] _imgBrushFrameBG;

        private AddableWidgetInfo[] _widgetinfoList;

        public IList<AddableWidgetInfo> InstallWidgetQueue
        {
            get { return _installWidgetQueue; }
        }
        public ObservableCollection<SubFrame> MinimizeSubFrameCollection
        {
            get { return (ObservableCollection<SubFrame>)GetValue(MinimizeSubFrameProperty); }
            set { SetValue(MinimizeSubFrameProperty, value); }
        }

        public SubFrame SelectedSubFrame
        {
            get
            {
                return _selectedSubFrame;
            }
            set
            {
                // Focus is captured only when the selection changes to a different instance, so
                // re-assigning the same frame keeps its earlier focus record; null clears the
                // selection without capturing anything.
                if (!ReferenceEquals(_selectedSubFrame, value))
                {
                    _selectedSubFrame = value;
                    if (_selectedSubFrame != null)
                    {
                        _selectedSubFrame.LastFocusedElement = Keyboard.FocusedElement;
                    }
                }
            }
        }

        #endregion //Properties

        #region Methods
        #region IWidgetManager Member

        /// <summary>
        /// Returns false both when the namespace cannot be resolved to a Type and when no instance
        /// of that Type is in _widgetBaseDictionary.
        /// </summary>
        public bool IsWidgetPopup(string widgetNamespace)
        {
            Type widgetType;
            if (!WidgetHelper.GetWidgetType(widgetNamespace, out widgetType))
                return false;

            WidgetBase widget = null;
            if (IsWidgetExist(widgetType, out widget))
                return true;

            return false;
        }

        private SubFrame ConnectionInfoSubFrame;
        private SubFrame ProgramInfoSubFrame;

        /// <summary>
        /// The lookup is an exact Type key match, so widget is left null for a null type or any
        /// type not used as a key.
        /// </summary>
        public bool IsWidgetExist(Type widgetType, out WidgetBase widget)
        {
            widget = null;
            if (widgetType != null && _widgetBaseDictionary.TryGetValue(widgetType, out widget))
                return true;

            return false;
        }

        /// <summary>
        /// Holds at most one widget instance per Type, which is why IsWidgetPopup can answer by
        /// type alone.
        /// </summary>
        public Dictionary<Type, WidgetBase> _widgetBaseDictionary;

        public DependencyProperty IsDragFocusedProperty;

        #endregion IWidgetManager Member

        #region Private Methods

        /// <summary>
        /// Selecting the stage already shown is a no-op; a negative current index means no stage
        /// has been shown, so no snapshot is taken.
        /// </summary>
        public void ChangeStage(int stageIndex)
        {
            if (stageIndex == _currStageIndex) return;

            if (_currStageIndex >= 0)
            {
                // Hidden before the thumbnail is drawn from this control's visuals.
                ui_tbkStageNumber.Visibility = Visibility.Hidden;
                double width = ActualWidth;
                double height = ActualHeight;
                int prewidth = 140; //preview image 크기
                int preHeight = 120;

                // Fits the control's aspect ratio into a 140x120 box. For 1280x800, 800*140/120 is
                // about 933, which 1280 exceeds, so height becomes 140*800/1280 = 87.5, rounded to
                // 88, giving 140x88; for 800x1000 the width becomes 120*800/1000 = 96, giving
                // 96x120.
                if (width >= (height * prewidth / preHeight))
                    preHeight = Convert.ToInt32(prewidth * height / width);
                else
                    prewidth = Convert.ToInt32(preHeight * width / height);

                _stagePreviewImage[_currStageIndex] = new Image();
                _stagePreviewThumbnail[_currStageIndex] = new RenderTargetBitmap(prewidth, preHeight, 96d, 96d, PixelFormats.Default);
                var bounds = VisualTreeHelper.GetDescendantBounds(this);   //bounds -> 미리보기로 화면에 그려줄 사이즈
                Size s = new Size(prewidth, preHeight);   //s -> 실제 그려질 사이즈
                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext dc = drawingVisual.RenderOpen();


                // The VisualBrush stretches the whole control into the rectangle of size s, and s
                // already has the control's aspect ratio, so the thumbnail is scaled without
                // distortion.
                dc.DrawRectangle(new VisualBrush(this), null, new Rect(new System.Windows.Point(), s));
                dc.Close();
                // At 96 DPI the bitmap's pixel size equals s.
                _stagePreviewThumbnail[_currStageIndex].Render(drawingVisual);
                _stagePreviewImage[_currStageIndex].Source = _stagePreviewThumbnail[_currStageIndex];
            }

            // 저장한 stage 불러오기
            PopupSubFrameCollection = _stagePopupSubFrameCollection[stageIndex];


            #region Background Setting

            // Takes the new index explicitly, because _currStageIndex still holds the outgoing
            // stage until the next line.
            ChangeStageBackground(stageIndex);
            #endregion Background Setting


            // Updated only after the snapshot, which had to write into the outgoing stage's slots.
            _currStageIndex = stageIndex;
            // Only indexes 0 to 2 have radio buttons; any other index leaves the buttons as they
            // were.
            switch (_currStageIndex)
            {
                case 0: ui_rdbStage1.IsChecked = true; break;
                case 1: ui_rdbStage2.IsChecked = true; break;
                case 2: ui_rdbStage3.IsChecked = true; break;
            }

            MainWidgetDockVM.StageIndex = stageIndex;

            // widget install list와 registry의 설치된 internal widget list를 sync
            var aalInternalWidgets = RegistryManager.WidgetNamespaces;
            // Every internal widget namespace is ensured in both the stage list and the installed
            // list; the existence checks keep entries from being added twice.
            foreach (var widget in aalInternalWidgets)
            {
                if (!RegistryManager.IsExistWidgetNamespacesInStage(stageIndex, widget))
                    RegistryManager.AddWidgetNamespacesofStage(stageIndex, widget);

                if (!RegistryManager.IsExistInstalledWidgetNamespace(widget))
                    RegistryManager.AddInstalledWidgetNamespace(widget);
            }

            // stage에 추가된 위젯 중 설치된 위젯 리스트에 없는 위젯은 stage에서도 없앤다.
            var widgetNamespacesOfStage = RegistryManager.GetWidgetNamespacesofStage(stageIndex);

            // Stage entries whose namespace is no longer known to the registry are dropped, so the
            // dock never shows a widget that is not installed.
            foreach (var widget in widgetNamespacesOfStage)
            {
                if (!RegistryManager.IsExistWidgetNamespace(widget))
                    RegistryManager.RemoveWidgetNamespacesofStage(stageIndex, widget);
            }


            // Runs after both registry passes, so the dock reflects the reconciled stage list.
            MainWidgetDockVM.Update();

            SkewedWidgetManager.StageIndex = stageIndex;
        }

        /// <summary>
        /// Applies three settings in turn: a solid colour on the screen grid, an image brush on the
        /// background border, and the application-wide custom font brush.
        /// </summary>
        private void ChangeStageBackground(int stageIndex)
        {
            Color backgroundColor = default(Color);
            string backImagePath = string.Empty;

            // With no stored colour the grid background is null, which also turns off the font
            // contrast check further down.
            if (RegistryManager.GetSelectedBackgroundColor(out backgroundColor))
            {
                ui_grdMainFrameScreen.Background = new SolidColorBrush(backgroundColor);
            }
            else
            {
                ui_grdMainFrameScreen.Background = null;
            }


            RegistryManager.SettingImageFillType fillType = default(RegistryManager.SettingImageFillType);

            // An empty stored path falls back to the packaged default image. A file path that does
            // not exist returns early, which leaves the previous background image and font brush
            // in place.
            if (RegistryManager.GetSelectedBackImagePath(out backImagePath, out fillType))
            {
                if (backImagePath.Equals(string.Empty))
                    backImagePath = "pack://Application:,,,/Images/Background/KiesBG0.png";

                if (backImagePath.Contains("pack://") == false && File.Exists(backImagePath) == false)
                    return;

                BitmapImage bi = null;
                bi = new BitmapImage();

                Image img = null;
                img = new Image();

                // On a load failure bi is replaced with an empty bitmap and img keeps no source,
                // so the resulting brush draws nothing.
                try
                {
                    bi.BeginInit();
                    bi.UriSource = new Uri(backImagePath, UriKind.RelativeOrAbsolute);
                    bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    // OnLoad reads the whole image at EndInit, so the file is not held open
                    // afterwards.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.EndInit();

                    img.Source = bi;
                    img.Height = bi.PixelHeight;
                    img.Width = bi.PixelWidth;
                }
                catch
                {
                    bi = new BitmapImage();
                }

                VisualBrush vb = new VisualBrush(img);

                // Any fill type not matched below keeps the VisualBrush default stretch, which is
                // Fill.
                if (fillType == RegistryManager.SettingImageFillType.Center)
                {
                    vb.Stretch = Stretch.None;
                }
                else if (fillType == RegistryManager.SettingImageFillType.Tile)
                {
                    vb.Stretch = Stretch.Fill;
                    vb.TileMode = TileMode.Tile;
                    // The viewport is relative to the brush's bounding box, so each tile takes the
                    // image's share of the window size. A 200x100 image in a 1000x800 window gives
                    // tiles 0.2 wide and 0.125 high, one tile per image pixel size.
                    vb.Viewport = new Rect(0, 0, bi.PixelWidth / Application.Current.MainWindow.Width, bi.PixelHeight / Application.Current.MainWindow.Height);
                }
                else if (fillType == RegistryManager.SettingImageFillType.Fit)
                {
                    vb.Stretch = Stretch.Uniform;
                }
                else if (fillType == RegistryManager.SettingImageFillType.Fill)
                {
                    vb.Stretch = Stretch.Fill;
                }

                ui_bdtBackground.Background = vb;
            }
            else
            {
                // Requires SetBackgroundImageBrush to have run with a count greater than
                // stageIndex.
                ui_bdtBackground.Background = _imgBrushFrameBG[stageIndex];
            }


            // set the font color
            var fontColor = Application.Current.FindResource("ui_brsCustomFontColor") as SolidColorBrush;
            // The app-level entry is removed first because ResourceDictionary.Add throws on a key
            // already present in that dictionary.
            if (fontColor != null)
            {
                Application.Current.Resources.Remove("ui_brsCustomFontColor");
            }

            Color selectedFontColor = default(Color);
            SolidColorBrush brush = new SolidColorBrush();

            // When no font colour is stored the brush is white, but selectedFontColor stays
            // default (transparent black), and that default is what the contrast check compares.
            if (RegistryManager.GetSelectedFontColor(out selectedFontColor))
            {
                brush.Color = selectedFontColor;
            }
            else
            {
                brush.Color = Colors.White;
            }


            // 기본 폰트 색과 배경화면 색이 동일하면 폰트 색을 반대로 설정하도록 수정
            if (ui_grdMainFrameScreen.Background != null)
            {
                // Only runs when a solid background colour was applied. Subtracting from white
                // inverts each channel and zeroes alpha, hence the ScA reset: a white font on a
                // white background becomes opaque black.
                if (Color.AreClose(backgroundColor, selectedFontColor))
                {
                    selectedFontColor = Color.Subtract(Colors.White, selectedFontColor);
                    selectedFontColor.ScA = 1;
                    brush.Color = selectedFontColor;
                }
            }

            Application.Current.Resources.Add("ui_brsCustomFontColor", brush);
        }

        /// <summary>
        /// Always reapplies using index 0, so the fallback brush chosen is stage 0's whatever stage
        /// is shown.
        /// </summary>
        private void RegistryManager_RegistryChanged()
        {
            ChangeStageBackground(0);
        }
        #endregion Private Method

        #region Frame 

        /// <summary>
        /// Image names are windowBG0.png, windowBG1.png and so on, one per stage.
        /// </summary>
        private void SetBackgroundImageBrush(int iStageCount)
        {
            _imgBrushFrameBG = new ImageBrush[iStageCount];
            for (int i = 0; i < iStageCount; i++)
            {
                _imgBrushFrameBG[i] = new ImageBrush();
                _imgBrushFrameBG[i].ImageSource = new BitmapImage(new Uri("pack://application:,,,/Images/windowBG" + i + ".png"));
            }
        }




        /// <summary>
        /// intialize service 
        /// </summary>
        private void InitializeService()
        {
            // Loads three modules in a fixed order, then the device list stack. Any exception
            // stops the remaining steps and shows a message, and modules already initialised stay
            // loaded. A missing type makes CreateInstance throw, and a type that is not an IModule
            // makes Initialize throw on null; both end in the catch.
            string tmpPath = AppDomain.CurrentDomain.BaseDirectory;
            string deviceManagementmodulePath = @"CalleVex.Services.DeviceManagementImpl.dll";
            string deviceDataServicemodulePath = @"CalleVex.Services.DeviceDataServiceImpl.dll";
            string fileServicemodulePath = @"CalleVex.Services.FileServiceImpl.dll";

            try
            {
                //load the modules

                tmpPath = tmpPath.TrimEnd(new Char[] { '\\' });
                // The base directory's trailing backslash was trimmed, so joining with one
                // backslash gives a single separator.
                Assembly asbb = Assembly.LoadFile(tmpPath + "\\" + deviceManagementmodulePath);
                Type t = asbb.GetType("CalleVex.Services.DeviceManagementImpl.Module");
                _deviceManagementModule =
                Activator.CreateInstance(t) as IModule;
                _deviceManagementModule.Initialize();

                Assembly asbbf = Assembly.LoadFile(tmpPath + "\\" + fileServicemodulePath);
                Type tf = asbbf.GetType("CalleVex.Services.FileServiceImpl.Module");
                _fileServiceModule =
                Activator.CreateInstance(tf) as IModule;
                _fileServiceModule.Initialize();


                Assembly asbbd = Assembly.LoadFile(tmpPath + "\\" + deviceDataServicemodulePath);
                Type td = asbbd.GetType("CalleVex.Services.DeviceDataServiceImpl.Module");
                _deviceDataServiceModule =
                Activator.CreateInstance(td) as IModule;
                _deviceDataServiceModule.Initialize();

                // Reached only after all three modules initialised without throwing.
                _deviceListStack.Init();

            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to initialize services : " + ex.Message);
            }
        }


        #endregion //Frame 

        #region MainCanvas Drag&Drop

        protected override void OnDragEnter(DragEventArgs e)
        {
            IsDragFocused = true;
            base.OnDragEnter(e);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            IsDragFocused = false;
            base.OnDragLeave(e);
        }

        private bool _isSettingPopuped = false;
        private bool _isMDGTransferPopuped = false;
        #endregion //MainCanvas Drag&Drop

        #region MainFrameScreen

        private bool _deviceBrowserNumberRestrictPopuped = false;

        /// <summary>
        /// Assumes the first two menu items are the sub-frame submenu and the minimize-all item.
        /// The submenu is rebuilt on every opening from the current stage's sub-frames that have no
        /// OwnerFrame.
        /// </summary>
        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            bool isPopulated = false;
            if (ContextMenu != null)
            {
                MenuItem mnuMinimizedSubFrame = ContextMenu.Items[0] as MenuItem;
                MenuItem mnuMinimizeAll = ContextMenu.Items[1] as MenuItem;
                if (mnuMinimizedSubFrame != null)
                {
                    // Cleared first so items from earlier openings do not accumulate; each new
                    // item gets its own Click handler.
                    mnuMinimizedSubFrame.Items.Clear();

                    foreach (SubFrame subframe in _LoadedSubFrameList[_currStageIndex])
                    {
                        if (subframe.OwnerFrame == null)
                        {
                            MenuItem mnuSubFrame = new MenuItem();
                            mnuSubFrame.Header = subframe.Title;
                            mnuSubFrame.DataContext = subframe;
                            mnuMinimizedSubFrame.Items.Add(mnuSubFrame);
                            isPopulated = true;

                            mnuSubFrame.Click += OnMnuSubFrame_Click;
                        }
                    }

                    if (!isPopulated)
                    {
                        mnuMinimizedSubFrame.IsEnabled = false;
                        mnuMinimizeAll.IsEnabled = false;
                    }
                }

            }
        }
        /// <summary>
        /// The menu item's DataContext carries the sub-frame. Minimized frames go through
        /// Minimize(true), and all others are selected.
        /// </summary>
        private void OnMnuSubFrame_Click(object sender, RoutedEventArgs args)
        {
            MenuItem mnuMinimizedSubFrame = sender as MenuItem;
            if (mnuMinimizedSubFrame != null)
            {
                SubFrame selectedSubFrame = mnuMinimizedSubFrame.DataContext as SubFrame;
                if (selectedSubFrame != null)
                {
                    if (selectedSubFrame.IsMinimized)
                        selectedSubFrame.Minimize(true);
                    else
                        selectedSubFrame.Select();
                }
            }
        }

        #endregion //MainFrameScreen

        #region MainFrame title bar

        private int _deviceBrowserIndex = 0;
        private int _nOpenedDeviceBrowserCount = 0;

        #endregion MainFrame title bar

        private bool _isAutoPopup = false;
        public ToWebDialog _toWebDialog;
        public ToWebSiteItem.StateMode State = ToWebSiteItem.StateMode.None;
        private bool IsToWebDragOver;

        #region MainFrame title bar

        private int _nOpenedMyFolderCount = 0;
        private bool _myComNumberRestrictPopuped;
        private int _myComputerCount = 0;

        #endregion MainFrame title bar


        #endregion //Methods


        /// <summary>
        /// Bit flags combined with OR, so a LAN connection that is configured reports 0x2 | 0x40 =
        /// 0x42.
        /// </summary>
        [Flags]
        enum InternetConnectionState :int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }
    }
}
