/*
 * Builds a WPF user control for a video player with a playlist grid, a media area, subtitle and
 * screen-ratio options, and full-screen support. The constructor first creates the XAML elements,
 * then sets up member state, then builds two context menus in code and subscribes to events. That
 * order matters because the later steps reach the named XAML elements. The fields hold the state
 * those handlers share: playback and repeat modes, subtitle settings, timers, saved layout values
 * and flags. Win32 interop declarations for SendMessage and SystemParametersInfo sit alongside the
 * message and command constants they are used with.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;
using IOPath = System.IO.Path;

namespace CalleVex.Widget.VideoPlayer
{
	public partial class VideoPlayerMainWindow2 : UserControl, IComponentConnector, IStyleConnector
	{
		private const int SPI_SETSCREENSAVEACTIVE = 17; // set screen saver enabled...
		/// <summary>
		/// 0x8001 is WM_APP (0x8000) plus one, which is in the application-defined message range,
		/// so it cannot clash with a system message number.
		/// </summary>
		private const int WM_GRAPHNOTIFY = 0x8001;
		/// <summary>
		/// Standard Win32 values: SC_MONITORPOWER and SC_SCREENSAVE are system-command codes,
		/// carried in the wParam of a WM_SYSCOMMAND message.
		/// </summary>
		private const int SC_MONITORPOWER = 0xF170;
		private const int WM_SYSCOMMAND = 0x0112;
		private const int SC_SCREENSAVE = 0xF140;
		/// <summary>
		/// WM_WININICHANGE is the standard notification sent after a system-wide setting changes.
		/// </summary>
		private const int WM_WININICHANGE = 0x1A;

		/// <summary>
		/// Binds to user32's SendMessage, which passes the window handle, message and both
		/// parameters as plain ints and returns the message result.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern int SendMessage(int hWnd, int hMsg, int wParam, int lParam);

		/// <summary>
		/// Binds to SystemParametersInfo: uAction picks the setting, lpvParam is passed by
		/// reference so the value can go in or come back, and fuWinIni controls saving and
		/// broadcasting; the bool result reports success.
		/// </summary>
		[DllImport("user32", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Auto)]
		private static extern bool SystemParametersInfo(
			int uAction, int uParam, ref bool lpvParam, int fuWinIni);

		/// <summary>
		/// An ObservableCollection raises change notifications on add and remove, so any UI bound
		/// to it refreshes without manual updates.
		/// </summary>
		public ObservableCollection<UploadItem> _uploadItems = new ObservableCollection<UploadItem>();
		/// <summary>
		/// Relative key path that starts with a backslash and ends with the widget's full type
		/// name; it is readonly, so every instance uses the same path.
		/// </summary>
		private readonly string _registryKey = "\\Widgets\\CalleVex.Widget.VideoPlayer.VideoPlayerWidget";
		public SubFrame _videoSubFrame;

		/// <summary>
		/// Static field, so one table is shared by every instance of this control, not held per
		/// window.
		/// </summary>
		public static DataTable _tempPlayList;

		private bool _isOpen = false;

		private DataTable _RandomPlayList;
	
		/// <summary>
		/// Index into _RandomPlayList, so it only has meaning together with that table.
		/// </summary>
		private int _currentRandomIndex;

		private DispatcherTimer _timeSliderTimerClock;
		private bool _isTimeSliderDrag;

		private TimeSpan _videoTotalTime;
		private PlayingState _playState;
		private string _videoFileName;

		private REPEATMODE _repeatMode;

		private PLAYTYPE _playType;

		private IntPtr WindowPtr;

		/// <summary>
		/// Created once per control and readonly, so the same manager instance lasts for the
		/// control's lifetime.
		/// </summary>
		private readonly MediaFileManager _FileManager = new MediaFileManager();

		/// <summary>
		/// A non-generic ArrayList holds plain objects, so reading entries back requires a cast.
		/// </summary>
		private System.Collections.ArrayList DeviceMenuList = new System.Collections.ArrayList();

		/// <summary>
		/// Starts as true before any other code has run.
		/// </summary>
		private bool _isMyFreeCodecStatus = true;
				

		private bool _isCaptionOn;
		private string _videoSubtitleFileName;
		private CaptionLibrary _caption;

		private int _subtitleFontSize;
		/// <summary>
		/// Starts at zero, which is no subtitle offset; the sync menu labels advertise steps of
		/// 0.5.
		/// </summary>
		private long _subtitleSync = 0;
		private double _prevMediaAreaSize;
		private bool _isPrevMaximizeOpen;
		private double _OpenPrevListSize;
		private double _prevVolume;
		/// <summary>
		/// The storyboard and its animation are readonly and built once, so they are reused rather
		/// than recreated.
		/// </summary>
		private readonly Storyboard _titleStoryBoard = new Storyboard();
		private readonly DoubleAnimation _titleAnimation = new DoubleAnimation();

		private bool _isAutoHideController;

		#region Setter

		private bool _sortChanged;

		#endregion Setter

		#region For New Design

		private bool _isPlaylistUpdated;

		#endregion

		#region Skew Image.

		private bool _isSkewPause = false;
		private bool _isVideoSubFrameOpened = false;
		private bool _isSkewing = false;

		#endregion

		/// <summary>
		/// Boolean is the same type as bool; it starts false.
		/// </summary>
		private Boolean _isPlayWidgetEvent = false;
		private ContextMenu _playListContextMenu;
		private ContextMenu _mediaAreaContextMenu;
		private bool _isFileOpened = false;
		bool _isMovingColumn;
		private bool _isColumnRightClicked;
		private bool _isFullScreenMode;

		#region For Fullscreen Mode
		/// <summary>
		/// These hold a WindowState and a ResizeMode, the window values that full-screen handling
		/// can save and put back.
		/// </summary>
		private WindowState prevMainStageWindowState;
		private ResizeMode prevMainStageResizeMode;

		private DispatcherTimer _fullScreenTextTimer;
		private DispatcherTimer _controlPanelTimer;
		private DispatcherTimer _subtitleSyncLableViewTiemr;
		#endregion


		private bool _isMediaOpenFailed;
		private bool _isListClicked;
		private string[] _addFilesInThread;


		private int _nCurrentKeyDownFocus;
		private VideoSettingWindow _videoSettingWindow;
		private SubTitleSetting _defaultSetting;

		private Border _ui_bdrSeparator;
		private Border _ui_bdrWidget;
		private MenuItem menuItem_ScreenRatio_Default;
		private MenuItem menuItem_ScreenRatio_Normal;
		private MenuItem menuItem_ScreenRatio_Wide;
		private MenuItem menuItem_Subtitle_BoldFont;
		private MenuItem menuItem_Subtitle_ViewSubTitle;
		private string _currentVideoCodec;
		private int _screenRatio;
		private Thickness _preFullScreenThickness;
		private int _ControllerHeight;
		private DragSourceAdvisor _videoViewSourceAdviser;
		/// <summary>
		/// The delegate is kept in a field and subscribed to a static event. A static event holds a
		/// reference to the subscriber, so this control stays reachable until this same handler is
		/// removed.
		/// </summary>
		private WidgetEventHandler _widgetEventHandler;
		private object _contextMenuOpenItem;
		private bool _isRendererFailed;
		private HwndSource _hWndSource;
		private bool IsSldTimeLeftButton;

		#region InitMainWindow()
		/// <summary>
		/// InitializeComponent must come first because it creates the ui_ elements. InitContextMenu
		/// and AddEventHandler dereference them, so calling those earlier would throw
		/// NullReferenceException.
		/// </summary>
		public VideoPlayerMainWindow2()
		{
			InitializeComponent();
			InitMembers();
			InitContextMenu();
			AddEventHandler();
			ui_sldVolumeSlider.controlType = 1;
		}

		/// <summary>
		/// Builds both context menus once in code. Items appear in the order they are added, and
		/// Separators mark the group boundaries. InputGestureText only displays a shortcut; it does
		/// not bind a key, so the listed keys work only where keyboard handling elsewhere maps
		/// them.
		/// </summary>
		private void InitContextMenu()
		{
			#region Playlist
			_playListContextMenu = new ContextMenu();

			MenuItem menuItemPlay = new MenuItem();
			menuItemPlay.Header = Res.CMN_PlayBack;
			// The leading spaces pad the shortcut text away from the header.
			menuItemPlay.InputGestureText = "  Space";
			_playListContextMenu.Items.Add(menuItemPlay);
			menuItemPlay.Click += MnuPlayback_Click;

			#region Split play block
			// A WPF element can have only one logical parent, so each separator must be a new
			// instance; adding the same one twice would throw.
			Separator split = new Separator();
			_playListContextMenu.Items.Add(split);
			#endregion

			MenuItem menuItemPlayFromFirstItem = new MenuItem();
			menuItemPlayFromFirstItem.Header = Res.VPW_Playback_From_First;
			_playListContextMenu.Items.Add(menuItemPlayFromFirstItem);
			menuItemPlayFromFirstItem.Click += MnuPlaybackFromFirstItem_Click;

			#region Split play-opentap block
			split = new Separator();
			_playListContextMenu.Items.Add(split);
			#endregion

			MenuItem menuItemOpenOriginalFolder = new MenuItem();
			menuItemOpenOriginalFolder.Header = Res.CMN_OpenFolder;
			_playListContextMenu.Items.Add(menuItemOpenOriginalFolder);
			menuItemOpenOriginalFolder.Click += MnuOpenOriginalFolder_Click;

			#region Split opentap-selectnone block
			split = new Separator();
			_playListContextMenu.Items.Add(split);
			#endregion

			MenuItem menuItemSelectNone = new MenuItem();
			menuItemSelectNone.Header = Res.VPW_Select_None;
			_playListContextMenu.Items.Add(menuItemSelectNone);
			menuItemSelectNone.Click += MnuSelectNone_Click;

			#region Split selectnone-selectall block
			split = new Separator();
			_playListContextMenu.Items.Add(split);
			#endregion

			MenuItem menuItemSelectAll = new MenuItem();
			menuItemSelectAll.Header = Res.VPW_Select_All;
			menuItemSelectAll.InputGestureText = "    Ctrl + A";
			_playListContextMenu.Items.Add(menuItemSelectAll);
			menuItemSelectAll.Click += MnuSelectAll_Click;

			#region Split selectall-delete block
			split = new Separator();
			_playListContextMenu.Items.Add(split);
			#endregion

			MenuItem menuItemDelete = new MenuItem();
			menuItemDelete.Header = Res.CMN_Delete;
			menuItemDelete.InputGestureText = "    Delete";
			_playListContextMenu.Items.Add(menuItemDelete);
			// Reuses the remove-file handler, so the menu entry and whatever else uses that
			// handler delete the same way.
			menuItemDelete.Click += BtnRemoveVideoFile_Click;

			#region Split delete-movetop block
			split = new Separator();
			_playListContextMenu.Items.Add(split);
			#endregion

			MenuItem menuItemMoveUp = new MenuItem();
			menuItemMoveUp.Header = Res.VPW_Move_Up;
			_playListContextMenu.Items.Add(menuItemMoveUp);
			menuItemMoveUp.Click += MnuListItemMoveUp_Click;

			MenuItem menuItemMoveDown = new MenuItem();
			menuItemMoveDown.Header = Res.VPW_Move_Down;
			_playListContextMenu.Items.Add(menuItemMoveDown);
			menuItemMoveDown.Click += MnuListItemMoveDown_Click;

			#region Split movedown-property block
			split = new Separator();
			_playListContextMenu.Items.Add(split);
			#endregion

			MenuItem menuItemProperty = new MenuItem();
			menuItemProperty.Header = Res.CMN_Properties;
			_playListContextMenu.Items.Add(menuItemProperty);
			menuItemProperty.Click += MnuVideoPropertyWindow_Click;
			#endregion

			#region MediaArea
			_mediaAreaContextMenu = new ContextMenu();

			MenuItem menuItemOpenFile = new MenuItem();
			menuItemOpenFile.Header = Res.CMN_OpenFile;
			menuItemOpenFile.InputGestureText = "  Ctrl + O";
			_mediaAreaContextMenu.Items.Add(menuItemOpenFile);
			menuItemOpenFile.Click += MnuOpenVideoFile_Click;


			MenuItem menuItemOpenSubtitle = new MenuItem();
			menuItemOpenSubtitle.Header = Res.VPW_Open_SubTitle;
			menuItemOpenSubtitle.InputGestureText = "  Ctrl + I";
			_mediaAreaContextMenu.Items.Add(menuItemOpenSubtitle);
			menuItemOpenSubtitle.Click += BtnAddSubtitle_Click;

			#region Split open block
			Separator separator = new Separator();
			_mediaAreaContextMenu.Items.Add(separator);
			#endregion

			MenuItem menuItemHalf = new MenuItem();
			menuItemHalf.Header = Res.CMN_View50;
			_mediaAreaContextMenu.Items.Add(menuItemHalf);
			menuItemHalf.Click += BtnVideoSizeHalf_Click;

			MenuItem menuItemNormal = new MenuItem();
			menuItemNormal.Header = Res.CMN_View100;
			_mediaAreaContextMenu.Items.Add(menuItemNormal);
			menuItemNormal.Click += BtnVideoSizeNormal_Click;

			MenuItem menuItemDouble = new MenuItem();
			menuItemDouble.Header = Res.CMN_View200;
			_mediaAreaContextMenu.Items.Add(menuItemDouble);
			menuItemDouble.Click += BtnVideoSizeDouble_Click;

			MenuItem menuItemFullScreen = new MenuItem();
			menuItemFullScreen.Header = Res.CMN_Full_Screen;
			menuItemFullScreen.InputGestureText = "    Enter";
			_mediaAreaContextMenu.Items.Add(menuItemFullScreen);
			menuItemFullScreen.Click += BtnFullScreen_Click;

			#region Subtitle menu items.
			separator = new Separator();
			_mediaAreaContextMenu.Items.Add(separator);

			MenuItem menuItemSubtitle = new MenuItem();
			menuItemSubtitle.Header = Res.VCW_SET_SubTitle;
			// Kept in a field so its check mark can be changed later. IsCheckable stays false, so
			// clicking does not toggle IsChecked; only code changes it.
			menuItem_Subtitle_ViewSubTitle = new MenuItem();
			menuItem_Subtitle_ViewSubTitle.Header = Res.VPW_View_SubTitle;
			menuItem_Subtitle_ViewSubTitle.IsChecked = true;
			menuItemSubtitle.Items.Add(menuItem_Subtitle_ViewSubTitle);
			menuItem_Subtitle_ViewSubTitle.Click += BtnCaption_Click;
			 
			separator = new Separator();			
			menuItemSubtitle.Items.Add(separator);

			menuItem_Subtitle_BoldFont = new MenuItem();
			menuItem_Subtitle_BoldFont.Header = Res.VPW_SubTitle_BoldFont;
			menuItem_Subtitle_BoldFont.InputGestureText = "   Ctrl + B";
			menuItem_Subtitle_BoldFont.IsChecked = true;
			menuItemSubtitle.Items.Add(menuItem_Subtitle_BoldFont);
			menuItem_Subtitle_BoldFont.Click += MenuItem_Subtitle_BoldFont_Click;

			separator = new Separator();
			menuItemSubtitle.Items.Add(separator);

			MenuItem menuItem_Subtitle_LargerFont = new MenuItem();
			menuItem_Subtitle_LargerFont.Header = Res.VPW_SubTitle_Larger_Font;
			menuItem_Subtitle_LargerFont.InputGestureText = "   Alt + PageUp";
			menuItemSubtitle.Items.Add(menuItem_Subtitle_LargerFont);
			menuItem_Subtitle_LargerFont.Click += MenuItem_Subtitle_FontLarger_Click;

			MenuItem menuItem_Subtitle_SmallerFont = new MenuItem();
			menuItem_Subtitle_SmallerFont.Header = Res.VPW_SubTitle_Smaller_Font;
			menuItem_Subtitle_SmallerFont.InputGestureText = "   Alt + PageDown";
			menuItemSubtitle.Items.Add(menuItem_Subtitle_SmallerFont);
			menuItem_Subtitle_SmallerFont.Click += MenuItem_Subtitle_FontSmaller_Click;

			separator = new Separator();
			menuItemSubtitle.Items.Add(separator);

			MenuItem menuItem_Subtitle_SyncFaster = new MenuItem();
			// String.Format puts "0.5" into the resource pattern at {0}. A pattern with no
			// placeholder shows no number, and one that refers to {1} throws FormatException when
			// the menu is built.
			menuItem_Subtitle_SyncFaster.Header = String.Format(Res.VPW_SubTitle_SyncFaster, "0.5");
			menuItem_Subtitle_SyncFaster.InputGestureText = "   >";
			menuItemSubtitle.Items.Add(menuItem_Subtitle_SyncFaster);
			menuItem_Subtitle_SyncFaster.Click += MenuItem_Subtitle_SyncFaster_Click;

			MenuItem menuItem_Subtitle_SyncSlower = new MenuItem();
			menuItem_Subtitle_SyncSlower.Header = String.Format(Res.VPW_SubTitle_SyncSlower, "0.5");
			menuItem_Subtitle_SyncSlower.InputGestureText = "   <";
			menuItemSubtitle.Items.Add(menuItem_Subtitle_SyncSlower);
			menuItem_Subtitle_SyncSlower.Click += MenuItem_Subtitle_SyncSlower_Click;

			MenuItem menuItem_Subtitle_SyncDefault = new MenuItem();
			menuItem_Subtitle_SyncDefault.Header = Res.VPW_SubTitle_SyncDefault;
			menuItem_Subtitle_SyncDefault.InputGestureText = "   /";
			menuItemSubtitle.Items.Add(menuItem_Subtitle_SyncDefault);
			menuItem_Subtitle_SyncDefault.Click += MenuItem_Subtitle_SyncDefault_Click;

			// The subtitle submenu is attached after all its children exist, so it sits after the
			// full-screen entry and before the screen-ratio submenu.
			_mediaAreaContextMenu.Items.Add(menuItemSubtitle);
			#endregion

			#region ScreenRatio menu items.
			MenuItem menuItem_ScreenRatio = new MenuItem();
			menuItem_ScreenRatio.Header = Res.VCW_TITLE_RATIO;


			// The three ratio items are fields so handlers can move the check mark; Default starts
			// checked and the other two unchecked, so exactly one is marked at first.
			menuItem_ScreenRatio_Default = new MenuItem();
			menuItem_ScreenRatio_Default.Header = Res.VPW_ScreenRatio_Default;
			menuItem_ScreenRatio_Default.IsChecked = true;
			menuItem_ScreenRatio.Items.Add(menuItem_ScreenRatio_Default);
			menuItem_ScreenRatio_Default.Click += MenuItem_ScreenRatio_Default_Click;

			menuItem_ScreenRatio_Normal = new MenuItem();
			menuItem_ScreenRatio_Normal.Header = Res.VPW_ScreenRatio_Normal;
			menuItem_ScreenRatio_Normal.IsChecked = false;
			menuItem_ScreenRatio.Items.Add(menuItem_ScreenRatio_Normal);
			menuItem_ScreenRatio_Normal.Click += MenuItem_ScreenRatio_Normal_Click;

			menuItem_ScreenRatio_Wide = new MenuItem();
			menuItem_ScreenRatio_Wide.Header = Res.VPW_ScreenRatio_Wide;
			menuItem_ScreenRatio_Wide.IsChecked = false;
			menuItem_ScreenRatio.Items.Add(menuItem_ScreenRatio_Wide);
			menuItem_ScreenRatio_Wide.Click += MenuItem_ScreenRatio_Wide_Click;  

			_mediaAreaContextMenu.Items.Add(menuItem_ScreenRatio);
			#endregion
			#endregion
		}

		/// <summary>
		/// Subscriptions are made once, from the constructor. One Drop handler serves the grid, the
		/// start guide and the media area, so a file dropped on any of them takes the same path.
		/// </summary>
		private void AddEventHandler()
		{
			this.ui_dtgVideo.Drop += DtgVideo_Drop;
			this.ui_dtgVideo.PreviewMouseLeftButtonDown += DtgVideo_PreviewMouseLeftButtonDown;
			this.ui_dtgVideo.LayoutUpdated += ui_dtgVideo_LayoutUpdated;
			this.ui_dtgVideo.MouseRightButtonDown += DtgVideo_MouseRightButtonDown;
			this.ui_dtgVideo.DragLeave += DtgVideo_DragLeave;
			this.ui_dtgVideo.TargetUpdated += DtgVideo_TargetUpdated;
			this.ui_dtgVideo.PreviewMouseRightButtonUp += DtgPlayListDataRow_PreviewMouseRightButtonUp;
			((INotifyCollectionChanged)ui_dtgVideo.Items.SortDescriptions).CollectionChanged += VideoPlayerMainWindow_CollectionChanged;
			this.ui_grdStartGuide.Drop += DtgVideo_Drop;
			this.ui_brdMediaArea.Drop += DtgVideo_Drop;
			this.ui_brdMediaArea.MouseEnter += GrdPlayer_MouseEnter;
			this.ui_metVideoView.MouseEnter += GrdPlayer_MouseEnter;
			this.ui_brdMediaArea.MouseLeave += GrdPlayer_MouseLeave;
			this.ui_metVideoView.MouseLeave += GrdPlayer_MouseLeave;
			// The player grid gets only a MouseLeave handler, while the media area and video view
			// get both enter and leave.
			this.ui_grdPlayer.MouseLeave += GrdPlayer_MouseLeave;

			_widgetEventHandler = OnWidgetEventCalled;
			WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;


			// Loaded and Unloaded can fire more than once in WPF, for example when the control is
			// removed and re-added, so these handlers may run repeatedly.
			this.Loaded += new RoutedEventHandler(VideoPlayerLoadEvent);
			this.Unloaded += VideoPlayerMainWindow_Unloaded;
			this.SizeChanged += OnVideoPlayerMainWindowSizeChanged;
			this.ui_metVideoView.SizeChanged += MetVideoView_SizeChanged;
		}
		#endregion
	}
}
