/*
 * Builds the main stage control and opens widgets in it. The constructor does the setup. It wires
 * the XAML, input and window handlers and the widget dock view model. It adds tip guides and drop
 * targets to the two folder buttons, applies culture and registry defaults, and creates three
 * per-stage subframe lists. It also starts services and the update timer and sets up an IPC proxy.
 * PopupWidget checks a widget request against closing state, widget conflicts, the dock and a
 * ten-widget limit, then either brings an existing instance to the current stage or creates and
 * shows a new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.IO;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces;
using CalleVex.UI.Events;
using System.Drawing.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using CalleVex.Common;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Collections;

using TH = System.Threading;



namespace CalleVex.MainStage
{
	/// <summary>
	/// MainFrame.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class MainFrame : UserControl, IWidgetManager, IManageSubFrame
	{
	#region Members
	    /// <summary>
	    /// Tip guides for the two folder buttons, kept together so their shared MousePrePopup
	    /// handler can act on them.
	    /// </summary>
	    private List<TipGuide> _mainFrameTipGuideList = new List<TipGuide>();
		private AlertMessageManager _alertMessageManager = new AlertMessageManager();
		/// <summary>
		/// Only StartInfo.FileName is set here, from the working folder as it stands at that moment
		/// in the constructor.
		/// </summary>
		private Process _firmwareUpdateProcess = new Process();
		/// <summary>
		/// Filled once from RegistryManager.WidgetNamespaces in the constructor, in registry order.
		/// </summary>
		private readonly List<string> _registWidgetList = new List<string>();
		/// <summary>
		/// Index into the three per-stage arrays; stays -1 until ChangeStage(0) runs in the
		/// constructor, and PopupWidget indexes with it.
		/// </summary>
		public int _currStageIndex = -1;

		private List<Button> _deviceButtonList = new List<Button>() ;

		private IList<AddableWidgetInfo> _installWidgetQueue = new List<AddableWidgetInfo>();
		private string _installWidgetPath = "";
		private string _updateMode ="A";

		public SubFrame _selectedSubFrame = new SubFrame();
		#endregion Members

	    #region constructor
	    public MainFrame()
        {
            // Returns before InitializeComponent, so during shutdown none of the named elements,
            // handlers or timers below exist on this instance.
            if (((App)(App.Current)).IsShutDown)
                return;

			OBRARENLogger.Log("MainFrame:MainFrame() : InitializeComponent");
			this.InitializeComponent();

			// Right-click and context-menu events are routed to this control's own handlers.
			this.ContextMenuOpening += OnContextMenuOpening;
			this.PreviewMouseRightButtonUp += OnPreviewMouseRightButtonUp;
			// DragFocus Setting
			this.SetValue(DependencyProperties.WidgetManagerProperty, this);
			
			// Widget Dock 생성 ( 화면에 표시 하기 전에 생성 )
			OBRARENLogger.Log("MainFrame:MainFrame() : WidgetDock 과 ViewModel 연결");
			// The dock view model is created and read back here, before any code below uses
			// MainWidgetDockVM.
			ui_WidgetDock.DataContext = new WidgetDockVM();
        	MainWidgetDockVM = ui_WidgetDock.DataContext as WidgetDockVM;
			_firmwareUpdateProcess.StartInfo.FileName = RegistryManager.WorkingFolder + "\\CalleVex.FirmwareUpdate.exe";

			// The 100 ms firmware check timer is only created and wired here; unlike _updateTimer
			// further down, it is not started.
			_firmwareUpdateCheckTimer = new DispatcherTimer();
			_firmwareUpdateCheckTimer.Interval = TimeSpan.FromMilliseconds(100);
			_firmwareUpdateCheckTimer.Tick += new EventHandler(OnFirmwareUpdateCheckTimer);

			// Each tip guide is attached to its button through TipGuideManager.TipGuideProperty
			// and also kept in _mainFrameTipGuideList.
			TipGuide myComputerTipGuide = new TipGuide(ui_btnMyComputer, Application.Current.MainWindow);
			myComputerTipGuide.Subject = Res.STG_Tooltip_MyComputer_Title;
			myComputerTipGuide.Description = Res.STG_Tooltip_MyComputer_Text;
			myComputerTipGuide.Placement = PlacementMode.Right;
			myComputerTipGuide.HorizontalOffset = -10.0;
			myComputerTipGuide.VerticalOffset = -70.0;
			myComputerTipGuide.MousePrePopup +=MainFrameToolTip_MousePrePopup;
			_mainFrameTipGuideList.Add(myComputerTipGuide);
			ui_btnMyComputer.SetValue(TipGuideManager.TipGuideProperty, myComputerTipGuide);

			TipGuide monitoringFolderTipGuide = new TipGuide(ui_btnMyKiesFolder, Application.Current.MainWindow, true);
			monitoringFolderTipGuide.Subject = Res.STG_Tooltip_MonitoringFolder_Title;
			monitoringFolderTipGuide.Description = Res.STG_Tooltip_MonitoringFolder_Text;
			monitoringFolderTipGuide.Placement = PlacementMode.Right;
			monitoringFolderTipGuide.HorizontalOffset = -10.0;
			monitoringFolderTipGuide.VerticalOffset = -70.0;
			monitoringFolderTipGuide.MousePrePopup +=MainFrameToolTip_MousePrePopup;
			_mainFrameTipGuideList.Add(monitoringFolderTipGuide);
			ui_btnMyKiesFolder.SetValue(TipGuideManager.TipGuideProperty, monitoringFolderTipGuide);
			
			// Falls back to the process's current directory when the registry working folder is
			// null, empty or missing on disk.
			if (RegistryManager.WorkingFolder == null || !Directory.Exists(RegistryManager.WorkingFolder) || RegistryManager.WorkingFolder == null || RegistryManager.WorkingFolder.Length == 0)
            	RegistryManager.WorkingFolder = Environment.CurrentDirectory;
			
            // UI and formatting culture for this thread both come from the registry language
            // setting.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(RegistryManager.LanguageCulture);
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(RegistryManager.LanguageCulture);
			ModeManager.IsDevelperMode = RegistryManager.GetDevelperMode();
			
			// Keys are caught at the main window level, so they reach OnPreviewKeyDown whichever
			// control has focus.
			Application.Current.MainWindow.PreviewKeyDown += OnPreviewKeyDown;
			MainWidgetDockVM.WidgetManager = this;
			this.DataContext = this;
			// Keyed by widget Type, so only one live instance per widget type can be registered;
			// PopupWidget relies on this for reuse and for the ten-widget count.
			_widgetBaseDictionary = new Dictionary<Type, WidgetBase>();

            #region 1.3 Widget 지원시 추가
            // Each registry namespace is copied in order, duplicates included; an empty array
            // leaves the list empty.
            string[] widgetNamespaces = RegistryManager.WidgetNamespaces;
			if (widgetNamespaces.Length > 0)
			{
				for (int i = 0; i < widgetNamespaces.Length; i++)
				{
					_registWidgetList.Add(widgetNamespaces[i]);
				}
			}
			#endregion Widget 지원시 추가

			this.SizeChanged += OnSizeChanged;
			this.Loaded +=OnLoaded;
            // Main window closing is routed to MainWindow_Closing.
            Application.Current.MainWindow.Closing += new CancelEventHandler(MainWindow_Closing);

			// Every per-stage array has three slots, one per stage index 0 to 2, which is the
			// range _currStageIndex is used with in PopupWidget.
			_stagePopupSubFrameCollection = new ObservableCollection<SubFrame>[3];
			_LoadedSubFrameList = new List<SubFrame>[3];
            _stagePreviewImage = new Image[3];
			_stagePreviewThumbnail = new RenderTargetBitmap[3];

            OBRARENLogger.Log("MainFrame:MainFrame() : SetBackgroundImageBrush()");
            SetBackgroundImageBrush(3);

			// Each stage gets its own empty collections before ChangeStage(0) runs, because
			// ChangeStage and PopupWidget index into these slots.
			for (int i = 0; i < 3; i++)
			{
				_stagePopupSubFrameCollection[i] = new ObservableCollection<SubFrame>();
				_LoadedSubFrameList[i] = new List<SubFrame>();
			}

            // The handler goes onto whatever collection PopupSubFrameCollection returns at this
            // point, before ChangeStage(0) is called.
            PopupSubFrameCollection.CollectionChanged += OnPopupCollectionChanged;

            OBRARENLogger.Log("MainFrame:MainFrame() : ChangeStage()");
			ChangeStage(0);

		
            OBRARENLogger.Log("MainFrame:MainFrame() : InitializeService()");
			// Services start only after the initial stage is set, so any subframes they open land
			// on stage 0.
			InitializeService();


            // Template Add Fail temp dir delete
	        if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Templates)
				                 + PimsEnvironment._addedPath))
	        {
		        // Removes the leftover folder under the user's Templates directory recursively,
		        // with all its contents.
		        Directory.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Templates)
		                         + PimsEnvironment._addedPath, true);
	        }

	        // Event Hanlder for Dependency Property
            DependencyProperties.DependencyPropertyChanged +=
                                 new DependencyPropertyChangedEventHandler(DependencyProperties_DependencyPropertyChanged);

			// Resets the IsPopupWidget DWORD to 0 at every startup.
			RegistryManager.SetValueEx(@"\ConvertInfo", "IsPopupWidget", 0, Microsoft.Win32.RegistryValueKind.DWord);
			// The processing widget starts as the first entry of DeviceLoadWidget; an empty array
			// would throw here.
			RegistryManager.ProcessingWidget = RegistryManager.DeviceLoadWidget[0];
            RegistryManager.RegistryChanged += RegistryManager_RegistryChanged;


			// A non-zero setting-registry flag means settings were written before, so only the
			// stored folders are checked; otherwise the else branch writes first-run defaults.
			if (RegistryManager.IsSettingRegistryUsed())
				{
				#region MyFolder 경로 셋팅
				string downloadDirname;
				try
				{
					// When the stored download path is non-empty, it and its Audio, Video and
					// Photo subfolders are created if missing.
					downloadDirname = RegistryManager.GetDownloadFolderPath();
					if (downloadDirname != string.Empty)
					{
						if (!Directory.Exists(downloadDirname))
							Directory.CreateDirectory(downloadDirname);

						if (!Directory.Exists(downloadDirname + @"\Audio"))
							Directory.CreateDirectory(downloadDirname + @"\Audio");
						if (!Directory.Exists(downloadDirname + @"\Video"))
							Directory.CreateDirectory(downloadDirname + @"\Video");
						if (!Directory.Exists(downloadDirname + @"\Photo"))
							Directory.CreateDirectory(downloadDirname + @"\Photo");
					}
					else
					{
						// An empty stored path is replaced by the default download path under the
						// Personal folder, and its three subfolders are created there.
						RegistryManager.SetDownloadFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download");
						Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download\Audio");
						Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download\Video");
						Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download\Photo");
					}
				}
				catch
				{
					// On any failure only the registry path is reset to the default; no folders
					// are created in this branch.
					RegistryManager.SetDownloadFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download");
				}

				string monitoringFolderPath;
				try
				{
					// The monitoring folder follows the same pattern, but without media
					// subfolders.
					monitoringFolderPath = RegistryManager.GetMonitoringFolderPath();
					if (monitoringFolderPath != string.Empty)
					{
						if (!Directory.Exists(monitoringFolderPath))
							Directory.CreateDirectory(monitoringFolderPath);
					}
					else
					{
						RegistryManager.SetMonitoringFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download");
						Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download");
					}
				}
				catch
				{
					RegistryManager.SetMonitoringFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download");
				}
				#endregion MyFolder 경로 셋팅
			}
			else
			{
				// The flag is written first, so the next start takes the branch above.
				RegistryManager.SetSettingRegistryUsed(true);

				// First-run behavior switches: auto start on device connect and at Windows start.
				RegistryManager.SetAutoStartWhenDeviceConnect(true);
				RegistryManager.SetAutoStartDaemonWhenWindowStart(true);

				// Default download and monitoring paths are the same folder; the folder and its
				// Audio, Video and Photo children are created only if missing.
				RegistryManager.SetDownloadFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download");
				if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download"))
				{
					Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download");
				}
				if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download\Audio"))
				{
					Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download\Audio");
				}
				if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download\Video"))
				{
					Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download\Video");
				}
				if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download\Photo"))
				{
					Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download\Photo");
				}

				RegistryManager.SetMonitoringFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download");
				if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download"))
				{
					Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Quavilor\Kies\Download");
				}

				// Turns on every web shortcut type listed here, with Game added only when the
				// region is not "CN".
				RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Music, true);
				RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Tone, true);
				RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Wallpaper, true);
				RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Widget, true);
				RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.ContactShare, true);
				
				if (RegistryManager.Region != "CN")
				{
					RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Game, true);
				}
				
				RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Theme, true);
				RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Application, true);
				RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.ContactService, true);
				RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Add_On_App, true);

				// Appearance defaults: a stage count of 4, zero custom colors and images, and slot
				// 0 set to use none of them.
				RegistryManager.SetAppearanceStageCount(4);
				RegistryManager.SetAppearanceFontColorCount(0);
				RegistryManager.SetAppearanceBackColorCount(0);
				RegistryManager.SetAppearanceBackImageCount(0);
				RegistryManager.SetAppearanceUseFontColor(0, false);
				RegistryManager.SetAppearanceUseBackColor(0, false);
				RegistryManager.SetAppearanceUseBackImage(0, false);

				RegistryManager.SetOpenFolderAfterTrans(true);
			}
			

			// ForceConvertLCD is written as "True" only when the value is absent or empty; an
			// existing value is kept.
			if (RegistryManager.GetData(@"\DeviceDB", "ForceConvertLCD") == string.Empty)
			{
				RegistryManager.SetValue(@"\DeviceDB", "ForceConvertLCD", "True");
			}

			//릴리즈 동안에는 RegistryManger.IsDevServer의 값이 1가 되면 Dev 서버로 붙는다.
			//별다른 값을 추가하지 않는것은, 만약 '체크' 을 해제하려고 하였는데 셋팅 창이 비정상 종료 되어버리면
			//값이 잘못 들어가는 부분을 보정하기 위한 것 이다.
			if (RegistryManager.IsDevServer == 1)
				RegistryManager.IsDevServer = 1;
			else if (RegistryManager.IsDevServer == -1 || RegistryManager.IsDevServer != 1 || RegistryManager.IsDevServer != 0 || RegistryManager.IsDevServer  == 0)
				RegistryManager.IsDevServer = 0;

			// As with IsDevServer above, only 1 is kept and any other value is written back as 0,
			// so -1 becomes 0 and 2 becomes 0.
			if (RegistryManager.IsEngPage == 1)
				RegistryManager.IsEngPage = 1;
			else if (RegistryManager.IsEngPage == -1 || RegistryManager.IsEngPage != 1 || RegistryManager.IsEngPage != 0 || RegistryManager.IsEngPage == 0)
				RegistryManager.IsEngPage = 0;

			// Unlike the firmware timer, this 2-second update check timer starts right away.
			_updateTimer = new DispatcherTimer();
			_updateTimer.Interval = TimeSpan.FromMilliseconds(2000);
			_updateTimer.Tick += new EventHandler(UpdateCheckTimer);

			_updateTimer.Start();

			// Both folder buttons accept drops of the same list of drag formats.
			ui_btnMyComputer.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor() { SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer,ListFormat" });
			ui_btnMyKiesFolder.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor() { SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer,ListFormat" });


            PropertyMetadata metaData = new PropertyMetadata(false);
            // The property is registered with DiskBrowser.MyComputer as its owner type and a
            // default of false.
            this.IsDragFocusedProperty = DependencyProperty.Register("IsDragFocused", typeof(bool), typeof(DiskBrowser.MyComputer), metaData);

            // Registers an unsecured IPC client channel and creates a proxy to the remote object
            // at a fixed IPC URI; remoting does not contact the server until the first call on the
            // proxy.
            _chan = new IpcChannel();
            ChannelServices.RegisterChannel(_chan, false);

            _remoteObject = (RemotableObject)Activator.GetObject(typeof(RemotableObject), "ipc://localhost:9090/RemoteObject.rem");
        }


		/// <summary>
		/// Hides the widget dock while full screen is on and shows it again when full screen is
		/// turned off; changes to any other property are ignored.
		/// </summary>
		public void DependencyProperties_DependencyPropertyChanged(object obj, 
													DependencyPropertyChangedEventArgs args)
		{
			if ( args.Property == DependencyProperties.IsFullScreenProperty )
			{
				if ( (bool)args.NewValue ) 
				{
					ui_WidgetDock.Visibility = Visibility.Collapsed;
				}
				else
				{
					ui_WidgetDock.Visibility = Visibility.Visible;
				}
			}
		}

	    /// <summary>
	    /// Each module or dialog is de-initialized only if it was created, in the order device
	    /// management, device data, file service, then the web dialog.
	    /// </summary>
	    public void DeInitializeService()
        {
            if (_deviceManagementModule != null)
                _deviceManagementModule.DeInitialize();

            if (_deviceDataServiceModule != null)
                _deviceDataServiceModule.DeInitialize();

            if (_fileServiceModule != null)
                _fileServiceModule.DeInitialize();

            if ( _toWebDialog != null )
            {
                _toWebDialog.DeInitialize();
            }
        }

		/// <summary>
		/// Always returns true; any failure inside LaunchMyWidgetWindow is not reflected in the
		/// result.
		/// </summary>
		public bool PopupAllWidgetList()
		{
            MainWidgetDockVM.LaunchMyWidgetWindow();
			return true;
		}

		/// <summary>
		/// Shorthand overload: no startup argument.
		/// </summary>
		public WidgetBase PopupWidget(string widgetNamespace)
		{
            return PopupWidget(widgetNamespace, null);
		}

        /// <summary>
        /// Passes a null widget name on to the full overload.
        /// </summary>
        public WidgetBase PopupWidget(string widgetNamespace, WidgetEventArgs widgetArgument)
        {
			return PopupWidget(widgetNamespace, widgetArgument, null);
		}
		
        /// <summary>
        /// Returns the shown widget, or null whenever it is blocked, refused or fails; each refusal
        /// shows its own message box except the closing case and the dictionary-add failure.
        /// </summary>
        public WidgetBase PopupWidget(string widgetNamespace, WidgetEventArgs widgetArgument, string widgetName)
        {
			// Once closing has started, no widget is opened or brought forward.
			if (_isCloseProcess)return null;
			
			OBRARENLogger.Log(widgetNamespace);
		
			// Before firmware update, any big subframe hosting the device browser window is
			// closed.
			if(widgetNamespace == WidgetIconCtrl.FirmwareUpdateWidgetSymbol)
			{
				for(int i=0;i<PopupSubFrameCollection.Count;i++)
				{
					if(PopupSubFrameCollection[i] is BigSubFrame)
					{
						BigSubFrame temp=(BigSubFrame)PopupSubFrameCollection[i];
						if(temp.MainUI is DeviceBrowser.DeviceBrowserMainWindow)
						{
							temp.Close();
						}
					}
				}
			}
				
			// Calendar and My Diary can't be open together; the check matches the exact runtime
			// class names "MyDiaryWidget" and "CalendarWidget".
			if (widgetNamespace == WidgetIconCtrl.CalendarWidgetSymbol)
			{
				foreach (WidgetBase w in _widgetBaseDictionary.Values)
				{
					Type t = w.GetType();
					if (t.Name == "MyDiaryWidget")
					{
						WidgetEventAgent.MessageBoxPopup(this, Res.CMN_Close_MyDiaryBeforeCalendar);
                        return null;
					}
				}
            }
			else if (widgetNamespace == WidgetIconCtrl.MyDiaryWidgetSymbol)
			{
				foreach (WidgetBase w in _widgetBaseDictionary.Values)
				{
					Type t = w.GetType();
					if (t.Name == "CalendarWidget")
					{
						WidgetEventAgent.MessageBoxPopup(this, Res.CMN_Close_CalendarBeforeMyDiary);
                        return null;
					}
				}
			}

			
			// A namespace the dock doesn't have gives a message and returns null; answering Yes
			// only opens the widget list.
			if (!MainWidgetDockVM.IsExistWidget(widgetNamespace))
			{
				string widgetName1 = WidgetNameConverter.WidgetNameFromNamespace(widgetNamespace);
				// The name "ImageViewer" is shown to the user as "PhotoViewer".
				if ( widgetName1 == "ImageViewer" )
					widgetName1 = "PhotoViewer";
				if (WidgetEventAgent.MessageBoxPopup(this,string.Format(Res.CMN_MSG_NoWidget, widgetName1)+string.Format(Res.CMN_MSG_CheckPopup,"\n"+Res.CMN_MyWidgets)
					, Res.MEW_Msg_Message, MessageBoxOption.Two_Button) == MessageBoxResult.Yes)
				{
					 PopupAllWidgetList();
				}
				return null;
			}
			
            // UI 로딩 확인
            WidgetBase widgetBase = null;
            Type widgetType;
			// A namespace that can't be resolved to a type stops here, before any instance or
			// dictionary change.
			if (!WidgetHelper.GetWidgetType(widgetNamespace, out widgetType))
			{
				WidgetEventAgent.MessageBoxPopup(this, Res.CMN_MSG_FailLoadWidget);
				return null;
            }
            
			// Reuse path: if an instance of this type exists, its subframe is found among the
			// three stages and moved to the current one. Example: a widget on stage 2 opened from
			// stage 0 moves from slot 2's lists to slot 0's lists.
			if (IsWidgetExist(widgetType, out widgetBase))
            {
				bool isAlreadyExist = false;
				int oldIndex = 0;
				oldIndex = 0;
				// If the subframe is on no stage, oldIndex ends at 3 and isAlreadyExist stays
				// false, so nothing is moved.
				for(; oldIndex < _LoadedSubFrameList.Length; oldIndex++)
				{
					if(_LoadedSubFrameList[oldIndex].Contains(widgetBase.MainSubFrame))
					{
						isAlreadyExist = true;
						break;
					}
				}
				if(isAlreadyExist&&oldIndex != _currStageIndex)
				{
					_LoadedSubFrameList[oldIndex].Remove(widgetBase.MainSubFrame);
					_LoadedSubFrameList[_currStageIndex].Add(widgetBase.MainSubFrame);
					_stagePopupSubFrameCollection[oldIndex].Remove(widgetBase.MainSubFrame);
					_stagePopupSubFrameCollection[_currStageIndex].Add(widgetBase.MainSubFrame);
				}
				

                // A minimized frame gets Minimize(true) before it is selected.
                if (widgetBase.MainSubFrame.IsMinimized)
                {
                    widgetBase.MainSubFrame.Minimize(true);
                }
                SelectSubFrame(widgetBase.MainSubFrame);
                widgetBase.MainSubFrame.Tag = widgetNamespace;
                WidgetBase.CallWidgetPopupEvent(widgetBase, widgetNamespace);
                return widgetBase;
			}
            else if (_widgetBaseDictionary.Count >= 10 )
			{
				// The flag is set only while the limit message box call runs, so a nested request
				// during that call returns null without a second box.
				if (!_widgetNumberRestrictPopuped)
				{
					_widgetNumberRestrictPopuped = true;
					WidgetEventAgent.MessageBoxPopup(this,string.Format(Res.CMN_MSG_MaxWidget,10));
					_widgetNumberRestrictPopuped = false;
				}

				return null;
			}

			//Online shop Internet 연결 체크
			if ( widgetNamespace == "CalleVex.Widget.Onlineshop" &&
				 !IsConnected())
			{
				WidgetEventAgent.MessageBoxPopup(this, 
												 TypedMessagePanel.MessageType.OK, 
												 CalleVex.Common.Resources.Res.GARTENIX_Internet_Connect_Comment,
												 CalleVex.Common.Resources.Res.GARTENIX_Internet_Connect_Error, 
												 MessageBoxOption.None);
				return null;
			}

			widgetBase = WidgetHelper.CreateWidgetInstance(widgetType);

			// A null instance is reported with a fixed English text, not a resource string.
			if (widgetBase == null)
			{
				WidgetEventAgent.MessageBoxPopup(this, "Widget Object Create error");
				return null;
			}

			// The caller's argument is stored before the subframe exists, so the widget can read
			// it during InitializeSubFrame.
			widgetBase.StartupMessage = widgetArgument;
			widgetBase.WidgetClose += OnWidgetClose;
			try
            {
				// A second entry for the same type throws ArgumentException; it is logged and null
				// returned, with the close handler already attached to the new instance.
				_widgetBaseDictionary.Add(widgetType, widgetBase);
			}
            catch (ArgumentException)
            {
				OBRARENLogger.Log("WidgetBaseDictionary Add Exception : Namespace(" + widgetType.ToString() + ")");
				return null;
			}
		 
			// Registry에서 Widget Windows Rect 정보 가져오기
			Rect savedWindowRect = RegistryManager.GetWidgetRect(widgetType.FullName);
			// Rect.Empty means nothing was saved; only the saved width and height are used, not
			// the position.
			if (savedWindowRect != Rect.Empty)
			{
				widgetBase.StartUpWidth = savedWindowRect.Width;
				widgetBase.StartUpHeight = savedWindowRect.Height;
			}
            
			// Builds MainSubFrame; on null the dictionary entry is removed, so the type doesn't
			// count toward the limit or block a later add.
			widgetBase.InitializeSubFrame();

			if(widgetBase.MainSubFrame == null)
			{
				OBRARENLogger.Log("return, because MainSubFrame is null.");
				
				_widgetBaseDictionary.Remove(widgetType);
				return null;
			}
			// Shows the new subframe through PopupSubFrame, with false as its second argument.
			PopupSubFrame(widgetBase.MainSubFrame, false);

			WidgetBase.CallWidgetPopupEvent(widgetBase, widgetNamespace);

			// A saved maximized state is applied after the frame is shown.
			bool maximize = RegistryManager.GetWidgetMaximizeState(widgetType.FullName);
			if(maximize) widgetBase.MainSubFrame.IsMaximized = true;

			// The namespace is stored in Tag, as on the reuse path, so both paths leave the frame
			// tagged the same way.
			widgetBase.MainSubFrame.Tag = widgetNamespace;
			return widgetBase;
        }
		#endregion constructor
    }
}
