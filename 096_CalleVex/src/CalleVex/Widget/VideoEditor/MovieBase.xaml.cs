#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls;
using CalleVex.Media;
using CalleVex.Common.Util;
using CalleVex.Widget.VideoEditor.Pannels;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using Microsoft.Win32;
using DeviceMenu = CalleVex.Widget.VideoPlayer.DeviceMenu;
#endregion


namespace CalleVex.Widget.VideoEditor
{
	/// <summary>
	/// Interaction logic for MovieBase.xaml
	/// </summary>

	public partial class MovieBase : UserControl
	{
		#region public variables
		public static MovieBase m_MainWindow;
		public string strModulePath { get { return m_strModulePath; } set { m_strModulePath = value; } }
        public long m_lTotalTime;
        ArrayList _deviceList = new ArrayList();				// < All device List >
		public ArrayList DeviceMenuList = new ArrayList();		// < Available Device Handle list >
		public string m_strOpenedFolderPath = "";
		public string m_strSavedFolderPath = "";
		public int m_nAddTotalFileCount;
		public int m_nAddCurruntFileIndex;
		public bool m_bShutDown;
        public string m_strInitMessage = "";
        public bool m_bCurrentClipIsMovie = false;
		public SettingData m_Setting = new SettingData();				
		public string m_strLastAddedFilePath;
		public string m_strLastAddedThumbPath;
        public long m_lPreviewStartGap = 0;
        public bool m_bPreviewDontMove = false;
        public bool m_bRequestPreviewPlay;			// 미리보기 재생 요청
        public bool m_bThumbDrag = false;
		#endregion


		#region private variables
		private WidgetEventHandler _widgetEventHandler;
		private string m_strModulePath;
		private string m_strEditorModulePath;
		private VideoEditorWidget _parent;
		private bool m_bAutoClose = false;
        private bool _isInitialized;
		private bool m_bFFDShowTray = false;
		private bool m_bFFDShowAudioTray = false;
        private Queue m_QueueThumb = new Queue();
        private Queue m_QueueIndex = new Queue();
        private int m_nAddMovieDestIndex = -1;                  // 최초 한번만 사용하므로 -1로 해도 무방

        private bool m_bStartInit = false;
        private string m_strDeviceSavePath;
		private string m_strEncodingDestPath;
		private BackgroundWorker _worker;
        private string m_strCurrentThumbPath;
        private long m_lCurrentRunningTime;
        private DispatcherTimer m_PlayTimer;            // 전체 재생
        private double m_dImageSecond;
        private double m_dTransitionSecond = 0;
        private double m_dPreviewAudioStartPosition = 0;
        private bool m_bPreviewAudioPlayOnce = true;
        private bool m_bOpenFailed = false;
        private bool m_bWaiting = false;          // 클립오픈 중 막음 
        private bool m_bEditChanged = false;            // 편집 clip 적용시 true
        private bool m_bVideoPlayed = false;
        #endregion
		
		#region constructor

		public MovieBase( VideoEditorWidget parent )
		{
			this._parent = parent;
            m_MainWindow = this;

            #region 초기화
			InitializeComponent();            
            string strExePath = System.Windows.Forms.Application.ExecutablePath;
            this.m_strModulePath = strExePath.Substring(0, strExePath.LastIndexOf('\\')) + "\\Widget";
            this.m_strEditorModulePath = strExePath.Substring(0, strExePath.LastIndexOf('\\')) + "\\Trans Modules";
            this.ctrlPlayer.MainWindow = this;
            gridStroyBoard.MainWindow = this;

            // Trans폴더 읽어들임
            string strTransPath = string.Format("{0}\\Trans\\", m_strEditorModulePath);
            this.Trans.Main = this;
            this.Trans.Load(strTransPath);
            this.TransSet.Main = this;
            this.FileBin.MainWindow = this;
            this.Popup_Trans.Main = this;

            m_bCurrentClipIsMovie = false;

            ui_btnFileOpen.ContextMenu = new System.Windows.Controls.ContextMenu();
            FileBin.ui_btnFileOpen.ContextMenu = new System.Windows.Controls.ContextMenu();

            this.Popup_Import.MainWindow = this;
            this.Popup_Export.MainWindow = this;
            this.Popup_Export.PlayerWnd = this.ctrlPlayer;

            InitializeEventHandler();

            RegistryKey GetFileOpened = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget", true);// 레지스트리에서 마지막으로 사용한 폴더 경로를 읽어들임
            if (GetFileOpened == null)
            {
                //GetFileOpened 값이 없기 때문에 마이컴퓨터를 열었을때 뜨게될 최초 경로를 지정한다.
                Registry.CurrentUser.CreateSubKey("SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget");
                this.m_strOpenedFolderPath = RegistryManager.GetDownloadVideoFolderPath();
                this.m_strSavedFolderPath = RegistryManager.GetDownloadVideoFolderPath();
            }
            else
            {
                object ResultOpened = GetFileOpened.GetValue("OpenedFolder");
                if (ResultOpened != null)           // open 키값이 있을 경우
                {
                    string strDir = ResultOpened.ToString();
                    DirectoryInfo openData = new DirectoryInfo(strDir);
                    if (openData.Exists)             //불러들인 키값이 유효할경우
                    {
                        this.m_strOpenedFolderPath = strDir.ToString();
                    }
                    else
                    {
                        this.m_strOpenedFolderPath = RegistryManager.GetDownloadVideoFolderPath();
                    }
                }
                else                                //open 키값이 없을 경우
                {
                    this.m_strOpenedFolderPath = RegistryManager.GetDownloadVideoFolderPath();
                }

                object ResultSaved = GetFileOpened.GetValue("SavedFolder");
                if (ResultSaved != null)
                {
                    string strDir = ResultSaved.ToString();
                    DirectoryInfo openData = new DirectoryInfo(strDir);
                    if (openData.Exists)
                    {
                        this.m_strSavedFolderPath = strDir.ToString();
                    }
                    else
                    {
                        this.m_strSavedFolderPath = RegistryManager.GetDownloadVideoFolderPath();
                    }

                }
                else
                {
                    this.m_strSavedFolderPath = RegistryManager.GetDownloadVideoFolderPath();
                }

                GetFileOpened.Close();
            }
            #endregion
		}

		#endregion
		
		#region method
		private void InitializeEventHandler()
		{
			_widgetEventHandler = new WidgetEventHandler( OnWidgetEventCalled );
			WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;			
		}
		#endregion
		
		#region event handler
        public void MainSubFrame_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
            {
                if (e.Key == System.Windows.Input.Key.T)        //컨트롤+T : Transition창
                {
                    this.ShowTransition();
                }
            }
            else
            {
                if (e.Key == System.Windows.Input.Key.Delete)   
                {
                    if (gridStroyBoard.m_CurrentSelectedClip != null)   // Timeline에서 선택된 clip이 있는지 검사
                    {
                        ClipData target = gridStroyBoard.m_CurrentSelectedClip;
                        //선택된 Clip이 timeline에 등록된것인지 확인
                        if (target.bTimeLineClip == true)
                        {
                            // 타임라인에서 변경이 가능할 때 : Opening시에 삭제 불가
                            if (m_bWaiting == false)
                            {
                                gridStroyBoard.RemoveClip(target);
                            }
                        }
                        else
                        {
                            // Bin에서 선택된 Clip일 경우, Bin에서 삭제
                            this.FileBin.RemoveClip(target);
                        }
                    }
                    else
                    {
                        string strMessage = Res.VEW_SELECT_DELET_CLIP;
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, strMessage, Res.CMN_Warning, MessageBoxOption.Ok    );
                    }
                    
                }
            }
        }

		public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
		{
			// 파일 받기
			if( args.Destination == WidgetEventDestination.VideoEditor &&
				args.EventName == WidgetEventName.InitData )
			{
				FileWidgetEventArgs fileArgs = args as FileWidgetEventArgs;
                this.m_nAddTotalFileCount = fileArgs.FilePaths.Length;
                int nCnt = 0;
                foreach (string strFilePath in fileArgs.FilePaths)
                {
                    this.m_nAddCurruntFileIndex = nCnt;
                    if (this.CheckFileBinCount(fileArgs.FilePaths.Length) == false)
                        break;

                    AddMediaFile(strFilePath, -1);
                    nCnt++;
                }
                
				if (ctrlPlayer.m_bStartFinished == true)
					StartInitThumbnails();
			}
		}

		// Drag&Drop
		private void OnWindow_Drop(object sender, DragEventArgs e)
		{            
		}

		// 에디팅 종료
		public void OnClosed(object sender, FeedbackEventArgs args)
		{
			if (m_bAutoClose == false &&
				gridStroyBoard.CheckFirstAddClip() == true &&
				m_bEditChanged == true)
			{
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, Res.VEW_CLOSINGMESSAGE, MessageBoxOption.YesNo);
				if (result == MessageBoxResult.Yes)
				{
					args.ContinueEvent = false;
					m_bAutoClose = true;
					SaveFileToMyCom();
					return;
				}
				else if (result == MessageBoxResult.None)
				{
					args.ContinueEvent = false;
					m_bAutoClose = false;
					return;
				}
				
			}			

			this.video.Stop();
			this.video.Close();
            if (m_PlayTimer != null)
            {
                m_PlayTimer.Stop();
                m_PlayTimer.Tick -= new EventHandler(TimerOnTick);
            }
			
			// handler
			WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
		}

		public void EncodingComplete(bool bSuccess)
		{
            // 이게 없으면 창만 끄기로 했을떄 저장할껀지 물어봄
            SetEditChanged(false);
            
            ctrlPlayer.ClearSMVHandle();

            if (m_bShutDown == true)		//셧다운 요청왔을시에만.
			{
				if (bSuccess == true)
					System.Diagnostics.Process.Start("shutdown.exe", "-t 0 -s");		//셧다운
			}

            if (m_bAutoClose == true)
            {
                if (bSuccess == true)
                    this._parent.MainSubFrame.Close();
                else
                    this._parent.MainSubFrame.Close();
            }
		}

		// 로딩
		private void UserControl_Loaded(object sender, RoutedEventArgs args)
		{

			// 중복 제거
			if (_isInitialized == true)
				return;
			_isInitialized = true;

			// 오버레이 윈도우 공간
			this.pnOverlay.Width = pnPlayerBackground.ActualWidth;
			this.pnOverlay.Height = pnPlayerBackground.ActualHeight;
			this.overlayLeft.Height = pnPlayerBackground.ActualHeight;
			this.overlaySplit.Height = pnPlayerBackground.ActualHeight;
			this.overlayRight.Height = pnPlayerBackground.ActualHeight;
			
			// 데이터 폴더생성
            CreateFolder(GetTempFolderPath());
            DeleteFolder(GetTempFolderPath());
            CreateFolder(GetThumbnailFolderPath());
            DeleteFolder(GetThumbnailFolderPath());
			CreateFolder(GetDeviceOpenFolderPath());
			DeleteFolder(GetDeviceOpenFolderPath());
			CreateFolder(GetDeviceSaveFolderPath());
            DeleteFolder(GetDeviceSaveFolderPath());

			// 환경설정 읽기
			m_Setting.SetData();
			this.Popup_Trans.SetDefaultTime((int)m_Setting.lTransitionDuration);
			this.columnWidth.Width = new GridLength(282f);

            gridStroyBoard.CheckStackBtnState();

            ToolTip ttLeftRightDel = new ToolTip();
            ttLeftRightDel.Content = Res.VEW_REMOVE;
            this.ui_btnOverLeftDel.ToolTip = ttLeftRightDel;
            this.ui_btnOverRightDel.ToolTip = ttLeftRightDel;
            ToolTip ttLeftRightSave = new ToolTip();
            ttLeftRightSave.Content = Res.VEW_SAVE_PART;
            this.ui_btnOverLeftSave.ToolTip = ttLeftRightSave;
            this.ui_btnOverRightSave.ToolTip = ttLeftRightSave;
            ToolTip ttSetting = new ToolTip();
            ttSetting.Content = Res.VEW_SETTING;
            this.ui_btnSetting.ToolTip = ttSetting;
            ToolTip ttFileOpen = new ToolTip();
            ttFileOpen.Content = Res.VEW_TOOLTIP_FILEOPEN_TITLE;
            this.ui_btnFileOpen.ToolTip = ttFileOpen;
            ToolTip ttExport = new ToolTip();
            ttExport.Content = Res.VEW_TOOLTIP_EXPORT_TITLE;
            this.ui_btnSave.ToolTip = ttExport;

            // 닫힘 이벤트
            this._parent.MainSubFrame.PreviewClose += new FeedbackEventHandler(MainSubFrame_PreviewClose);
            this._parent.MainSubFrame.SubFrameSkew += new SubFrameEventHandler(MainSubFrame_Skew);
            this._parent.MainSubFrame.SubFrameMinimize += new SubFrameEventHandler(MainSubFrame_Skew);

            ui_btnOverLeftSave.ContextMenu = new System.Windows.Controls.ContextMenu();
            ui_btnOverRightSave.ContextMenu = new System.Windows.Controls.ContextMenu();

            //FFDShow에서 TrayIcon 없애기
            RegistryKey GetFfdshow = Registry.CurrentUser.OpenSubKey("SOFTWARE\\GNU\\FFDShow", true);
            if (GetFfdshow != null)
            {
                object Result = GetFfdshow.GetValue("TrayIcon");
                if (Result != null)
                {
                    int value = Convert.ToInt32(Result);
                    if (value != 0)
                    {
                        GetFfdshow.SetValue("TrayIcon", 0);
                        m_bFFDShowTray = true;
                    }
                }
                GetFfdshow.Close();
                GetFfdshow = null;
            }
            GetFfdshow = Registry.CurrentUser.OpenSubKey("SOFTWARE\\GNU\\FFDSHOW_AUDIO", true);
            if (GetFfdshow != null)
            {
                object Result2 = GetFfdshow.GetValue("TrayIcon");
                if (Result2 != null)
                {
                    int value = Convert.ToInt32(Result2);
                    if (value != 0)
                    {
                        GetFfdshow.SetValue("TrayIcon", 0);
                        m_bFFDShowAudioTray = true;
                    }
                }
                GetFfdshow.Close();
            }

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                (Action)(() =>
                {
                    // 마이프리스크립트 체크
                    string strMyFreeInstallScript = Res.VEW_SETUP_MYFREECODEC;
                    MyFreeCheck.CheckMyfreeCodec(strMyFreeInstallScript);

                    if (m_strInitMessage != "")
                    {
                        this.ViewMessageBox(m_strInitMessage);
                    }
                }));
        }

		public void StartInitThumbnails()
		{
			if (m_QueueThumb.Count > 0 &&			// 큐에 쌓인게 있으면
				m_bStartInit == false)			// 처리중이 아니면
			{
				StartOneThumbnail();
			}
		}

		// 포맷체크
		public int CheckValidFormat(string strFormat)
		{
			int nVal = -1;

			// 이미지
			if( strFormat.ToLower().Equals("bmp") ||
				strFormat.ToLower().Equals("jpg") ||
				strFormat.ToLower().Equals("jpeg") ||
                strFormat.ToLower().Equals("gif")
				)
			{
				nVal = 0;
			}
			// 동영상
			else if( strFormat.ToLower().Equals("flv") ||
					 strFormat.ToLower().Equals("3gp") ||
					 strFormat.ToLower().Equals("avi") ||
					 strFormat.ToLower().Equals("wmv") ||
					 strFormat.ToLower().Equals("asf") ||
					 strFormat.ToLower().Equals("mpg") ||
					 strFormat.ToLower().Equals("mpeg") ||
					 strFormat.ToLower().Equals("mp4") ||
					 strFormat.ToLower().Equals("rm") ||
					 strFormat.ToLower().Equals("mov") ||
					 strFormat.ToLower().Equals("mkv") ||
					 strFormat.ToLower().Equals("m4v") ||
                     strFormat.ToLower().Equals("skm") ||
                     strFormat.ToLower().Equals("k3g")
				)
			{
				nVal = 1;
			}
			// 오디오
			else if( strFormat.ToLower().Equals("3ga") ||
					 strFormat.ToLower().Equals("wav") ||
					 strFormat.ToLower().Equals("mp3") ||
					 strFormat.ToLower().Equals("wma")
				)
			{
				nVal = 2;
			}

			return nVal;
		}

		//이미지 비례 사이즈 체크
		public Size GetPreviewSize(double nOrgWidth, double nOrgHeight, double nBackWidth, double nBackHeight)
		{
			double nDestWidth = 0;
			double nDestHeight = 0 ;
			// 가로가 더 긴 이미지
			if (nOrgWidth >= nOrgHeight)
			{
				nDestWidth = nBackWidth;
				nDestHeight = nDestWidth * nOrgHeight / nOrgWidth;
				// 가로가 길었지만 이미지가 부모윈도우 보다 더 긴경우
				if (nDestHeight > nBackHeight)
				{
					nDestHeight = nBackHeight;
					nDestWidth = nDestHeight * nOrgWidth / nOrgHeight;
				}
			}
			// 세로가 더 긴 이미지
			else
			{
				nDestHeight = nBackHeight;
				nDestWidth = nDestHeight * nOrgWidth / nOrgHeight;
				// 세로가 더 길었지만 이미지가 부모윈도우보다 더 넓은 경우
				if (nDestWidth > nBackWidth)
				{
					nDestWidth = nBackWidth;
					nDestHeight = nDestWidth * nOrgHeight / nOrgWidth;
				}
			}
			Size nRetSize = new System.Windows.Size(nDestWidth, nDestHeight);
			return nRetSize;
		}

		private void btnFileOpen_Click(object sender, RoutedEventArgs e)
		{
            ctrlPlayer.StopInitButtonGlow();

			this.SetFileOpenContext(false);
		}

		public void SetFileOpenContext(bool bFileBin)
		{
            this.OpenFileFromMyCom();
		}

        //마이컴퓨터에서 파일 열기
        private void OpenFileFromMyCom()
        {
            OpenFileWindow openFileWindow = new OpenFileWindow();

            openFileWindow.ThumbnailViewMode = true;
            openFileWindow.MultiSelect = true;

            string audio_video_string = string.Empty;
            string image_string = string.Empty;
            string filter_part = string.Empty;

            FileFormat.Instance.SetFileDialogDefExt(ref audio_video_string, EMediaType.Video, EMediaType.VideoSubtitle);
            filter_part = audio_video_string.Substring(audio_video_string.IndexOf('|') + 1);
            audio_video_string = filter_part.Substring(0, filter_part.IndexOf('|')) + ";*.rm";

            FileFormat.Instance.SetFileDialogDefExt(ref image_string, EMediaType.Picture, EMediaType.PictureBurst);            
            filter_part = image_string.Substring(image_string.IndexOf('|') + 1);
            image_string = filter_part.Substring(0, filter_part.IndexOf('|')) + ";*.bmp";

            openFileWindow.Filter = Res.CTM_Media + " " + Res.CTM_File + "(" + audio_video_string + ";" + image_string + ")|" + audio_video_string + ";" + image_string + "|"
                                    + Res.CMN_Video + " " + Res.CTM_File + "(" + audio_video_string + ")|" + audio_video_string + "|" +
                                      Res.CTM_ImageFile + "(" + image_string + ")|" + image_string;
            if (Directory.Exists(m_strOpenedFolderPath))
            {
                FileWindow.InitialDirectory = m_strOpenedFolderPath;
            }
            else
            {
                FileWindow.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            MessageBoxFrame subFrameOpenMyCom = new MessageBoxFrame(openFileWindow, Res.VEW_OpenFile_MyComputer);
            WidgetEventAgent.PopupSubFrame(this, subFrameOpenMyCom, true);

            if (openFileWindow.FileNames == null)
                return;

            m_nAddTotalFileCount = openFileWindow.FileNames.Length;
            int nCnt = 0;

            if (subFrameOpenMyCom.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK)
            {
                //현재 선택된 파일중 첫번째 파일이 장치에서 가져온 파일인지 검사한다.
                //사용자에게 복사 진행을 한번 물어봐야 하므로 첫번째 파일만을 검사한다.
                DeviceFile_ sourceFile = null;
                IDeviceConnection deviceConnection = null;
                IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();

                if (deviceManagement != null && deviceManagement.DeviceList.Count > 0)
                {
                    foreach (IDevice device in deviceManagement.DeviceList)
                    {
                        if (device.DeviceConnectionList.Count <= 0)
                            continue;

                        string HKEY_folder = string.Format("\\DeviceDB\\{0}", device.DeviceConnectionList[0].DeviceConnectionID);
                        string externaldrive = RegistryManager.GetData(HKEY_folder, "ENTIREDRIVE");

                        foreach (IDeviceConnection connection in device.DeviceConnectionList)
                        {
                            if (string.IsNullOrEmpty(connection.Drive)
                                || string.IsNullOrEmpty(externaldrive)
                                || !connection.Drive.Substring(1, 1).Equals(openFileWindow.FileNames[0].Substring(0, 1)))
                                continue;

                            IFileSystemObject_ fso = FileService_.GetFileSystemObject(connection, openFileWindow.FileNames[0]);
                            sourceFile = fso as DeviceFile_;

                            if (sourceFile != null)
                            {
                                deviceConnection = connection;
                                break;
                            }
                        }
                    }
                }

                string[] FilePaths = null;
                if (sourceFile != null)
                {
                    ArrayList filenames = new ArrayList();
                    foreach (string filename in openFileWindow.FileNames)
                    {
                        IFileSystemObject_ fso = FileService_.GetFileSystemObject(deviceConnection, filename);
                        filenames.Add(fso);
                    }

                    FilePaths = DragAndDrop.CheckFileList(filenames, sourceFile);
                    if (FilePaths == null || FilePaths.Length <= 0)
                        return;
                }
                else
                {
                    FilePaths = openFileWindow.FileNames;
                }

                // 미디어 플레이어에 파일을 넣어준 경우와 넣어주지 않은 경우를 체크 해야 한다.
                // idle 상태일 때 윈도우가 넘어 온 경우 최초에 play or stop이 눌러진 경우
                // 미디어가 이미 있는 상태에서 넘어가는 경우                
                if (this.video.Source == null)
                    ctrlPlayer.m_strPreMovieFilePath = null;
                else
                    ctrlPlayer.m_strPreMovieFilePath = this.video.Source.LocalPath;
                
                foreach (string strFilePath in FilePaths)
                {                    
                    this.m_nAddCurruntFileIndex = nCnt;
                    if (this.CheckFileBinCount(openFileWindow.FileNames.Length) == false)
                        break;
                    AddMediaFile(strFilePath, -1);
                    nCnt++;

                    string strFolder = strFilePath.Substring(0, strFilePath.LastIndexOf('\\'));
                    this.m_strOpenedFolderPath = strFolder;
                }
                StartOneThumbnail();
            }
        }

        public void OpenFileFromDevice(object sender, RoutedEventArgs e)
        {
            // < User에게 Device Item을 알려줌 >
            MenuItem miDevice = (MenuItem)sender;
            ContextMenu cmMenu = (ContextMenu)miDevice.Parent;
            MenuItem clickMenuItem = sender as MenuItem;	
            DeviceMenu selectedDevice = (DeviceMenu)this.DeviceMenuList[cmMenu.Items.IndexOf(clickMenuItem) - 1];

            // Drive Management을 위함
            OpenFileWindow openFileWindow = new OpenFileWindow();
            openFileWindow.ThumbnailViewMode = true;
            openFileWindow.MultiSelect = true;

            string audio_video_string = string.Empty;
            string image_string = string.Empty;
            string filter_part = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref audio_video_string, EMediaType.Video, EMediaType.VideoSubtitle);
            filter_part = audio_video_string.Substring(audio_video_string.IndexOf('|') + 1);
            audio_video_string = filter_part.Substring(0, filter_part.IndexOf('|')) + ";*.rm";
            FileFormat.Instance.SetFileDialogDefExt(ref image_string, EMediaType.Picture, EMediaType.PictureBurst);
            filter_part = image_string.Substring(image_string.IndexOf('|') + 1);
            image_string = filter_part.Substring(0, filter_part.IndexOf('|')) + ";*.bmp";

            openFileWindow.Filter = Res.CTM_Media + " " + Res.CTM_File + "(" + audio_video_string + ";" + image_string + ")|" + audio_video_string + ";" + image_string + "|"
                                    + Res.CMN_Video + " " + Res.CTM_File + "(" + audio_video_string + ")|" + audio_video_string + "|" +
                                      Res.CTM_ImageFile + "(" + image_string + ")|" + image_string;
            if (selectedDevice.DeviceType == ConnectedDeviceType.AKernelBasedDevice)
            {// < 내부 드라이브와 USB 드라이브를 지원 >
                if (selectedDevice.InternalDrive != "" && selectedDevice.ExternalDrive != "")
                {
                    openFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|Internal Drive|" + selectedDevice.ExternalDrive + ":|External Drive";
                    FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
                }
                else
                {
                    openFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|" + selectedDevice.DeviceName;
                    FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
                }
            }
            else
            {// 보조 저장장치의경우
                openFileWindow.DriveFilter = selectedDevice.Drive + ":|" + selectedDevice.DeviceName;
                FileWindow.InitialDirectory = selectedDevice.Drive + ":\\";
            }

            MessageBoxFrame subFrameOpenDevice = new MessageBoxFrame(openFileWindow, Res.CMN_Open + " - " + selectedDevice.DeviceName);
            this.m_strInitMessage = "";
            WidgetEventAgent.PopupSubFrame(this, subFrameOpenDevice, true);
            ctrlPlayer.StopInitButtonGlow();

            if (subFrameOpenDevice.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK &&
                openFileWindow.MediaSource.Device != null)
            {//Open 버튼을 눌러줬을 경우
                string[] filenames = openFileWindow.FileNames;

	            SetWaitingPopup(true);

                OpenFileFromDeviceFunction(filenames, selectedDevice);                
            }
        }

        public void OpenFileFromDeviceFunction(string[] filenames, DeviceMenu device)
        {
            this.m_nAddTotalFileCount = filenames.Length;
            bool bNoShowCopyMsg = false;
            RegistryKey GetFileOpened = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget", true);
            if (GetFileOpened != null)
            {
                object Result = GetFileOpened.GetValue("NoShowCopyMsg");
                if (Result != null)
                {
                    bNoShowCopyMsg = Convert.ToBoolean(Result);
                }
                GetFileOpened.Close();
                GetFileOpened = null;
            }

            if (bNoShowCopyMsg == false)
            {
                PanCopyMessage panCopyMessage = new PanCopyMessage();
                string subFrameStr;
                if (device != null)
                    subFrameStr = Res.CMN_Open + " - " + device.DeviceName;
                else
                    subFrameStr = Res.CMN_Open;
                MessageBoxFrame subFrameOpenMyCom = new MessageBoxFrame(panCopyMessage, subFrameStr);

                WidgetEventAgent.PopupSubFrame(this, subFrameOpenMyCom, true);

                if (subFrameOpenMyCom.ReturnMessageBoxResult != System.Windows.MessageBoxResult.OK)
                {
                    return;
                }
            }

            int nCnt = 0;
            bool bExistMovie = false;

            // 복사할 파일 중 비디오가 있으면 대기 팝업 표시
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                (Action)(() =>
                {
                    if (bExistMovie == true)
                    {
                        this.SetDisable(true, 0);
                        this.SetWaitingPopup(true);
                    }
                }));

            Queue QueueCopyedPath = Queue.Synchronized(new Queue());
            int nCompletedCount = 0;

            // 비디오가 있는지 체크
            foreach (string strFilePath in filenames)
            {
                int index = strFilePath.LastIndexOf('.');

                if (index > 0)
                {
                    if (this.CheckFileBinCount(filenames.Length) == false)
                        break;

                    string strExt = strFilePath.Substring(index + 1);
                    string strPath = strFilePath.Substring(strFilePath.LastIndexOf('\\') + 1, strFilePath.LastIndexOf('.') - (strFilePath.LastIndexOf('\\') + 1));
                    string strNewPath = string.Format("{0}\\{1}.{2}", this.GetDeviceOpenFolderPath(), strPath, strExt);

                    if (FileBin.CheckSameFileByPath(strNewPath) == true)
                    {
                        string strMessage = string.Format(Res.MMW_MSG_FileAlreadyOpen, strPath);
                        this.ViewMessageBox(strMessage);
                        break;
                    }

                    if (this.CheckValidFormat(strExt) == 1)
                        bExistMovie = true;

                    string strReadPath = strFilePath.Substring(strFilePath.LastIndexOf('\\') + 1);
                    string strWait = strReadPath + "...";
                    Popup_Import.txtWait.Text = strWait;
                    Popup_Import.txtMessage.Text = Res.VEW_FILE_COPYING + " ";
                    Popup_Import.txtFileName.Text = string.Format("{0}/{1}", nCnt + 1, m_nAddTotalFileCount);
                    double dRate = Convert.ToDouble(nCnt) / Convert.ToDouble(m_nAddTotalFileCount);
                    int nRemainRatio = Convert.ToInt32(dRate * 100);
                    Popup_Import.txtRemainTime.Text = string.Format("{0}%", nRemainRatio);
                    Popup_Import.progEncoder.Maximum = (double)m_nAddTotalFileCount;
                    Popup_Import.progEncoder.Value = (double)nCnt;
                    _worker = new BackgroundWorker();
                    _worker.WorkerReportsProgress = true;
                    _worker.WorkerSupportsCancellation = true;

                    _worker.DoWork += new DoWorkEventHandler(delegate(object s, DoWorkEventArgs args)
                    {
                        string strFile = (string)args.Argument;
                        File.Copy(strFile, strNewPath);
                        QueueCopyedPath.Enqueue(strNewPath);
                    });
                    //작업이 done하면 실행
                    _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object s, RunWorkerCompletedEventArgs args)
                    {
                        while (QueueCopyedPath.Count > 0)
                        {
                            string strFullPath = (string)QueueCopyedPath.Dequeue();
                            AddMediaFile(strFullPath, -1);
                        }

                        nCompletedCount++;
                        if (nCompletedCount == nCnt)
                        {
                            StartOneThumbnail();
                        }
                    });
                    _worker.RunWorkerAsync(strFilePath);
                    m_nAddCurruntFileIndex = nCnt;
                    nCnt++;
                }
            }

            if (bExistMovie == false)
                this.SetDisable(false, 0);
        }

        public void OpenFileFromDeviceByContextMenu(object sender, RoutedEventArgs e)
        {
            MenuItem miDevice = sender as MenuItem;
            MenuItem miParent = miDevice.Parent as MenuItem;
            DeviceMenu selectedDevice = (DeviceMenu)this.DeviceMenuList[miParent.Items.IndexOf(miDevice)];

            OpenFileWindow openFileWindow = new OpenFileWindow();
            openFileWindow.ThumbnailViewMode = true;
            openFileWindow.MultiSelect = true;

            string audio_video_string = string.Empty;
            string image_string = string.Empty;
            string filter_part = string.Empty;

            FileFormat.Instance.SetFileDialogDefExt(ref audio_video_string, EMediaType.Video, EMediaType.VideoSubtitle);
            filter_part = audio_video_string.Substring(audio_video_string.IndexOf('|') + 1);
            audio_video_string = filter_part.Substring(0, filter_part.IndexOf('|')) + ";*.rm";

            FileFormat.Instance.SetFileDialogDefExt(ref image_string, EMediaType.Picture, EMediaType.PictureBurst);
            filter_part = image_string.Substring(image_string.IndexOf('|') + 1);
            image_string = filter_part.Substring(0, filter_part.IndexOf('|')) + ";*.bmp";

            openFileWindow.Filter = Res.CTM_Media + " " + Res.CTM_File + "(" + audio_video_string + ";" + image_string + ")|" + audio_video_string + ";" + image_string + "|"
                                    + Res.CMN_Video + " " + Res.CTM_File + "(" + audio_video_string + ")|" + audio_video_string + "|" +
                                      Res.CTM_ImageFile + "(" + image_string + ")|" + image_string;
            
            if (selectedDevice.DeviceType == ConnectedDeviceType.AKernelBasedDevice)
            {// < 내부 드라이브와 USB 드라이브를 지원 >
                if (selectedDevice.InternalDrive != "" && selectedDevice.ExternalDrive != "")
                {
                    openFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|Internal Drive|" + selectedDevice.ExternalDrive + ":|External Drive";
                    FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
                }
                else
                {
                    openFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|" + selectedDevice.DeviceName;
                    FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
                }
            }
            else
            {// 보조 저장장치의경우
                openFileWindow.DriveFilter = selectedDevice.Drive + ":|" + selectedDevice.DeviceName;
                FileWindow.InitialDirectory = selectedDevice.Drive + ":\\";
            }

            MessageBoxFrame subFrameOpenDevice = new MessageBoxFrame(openFileWindow, Res.CMN_Open + " - " + selectedDevice.DeviceName);
            WidgetEventAgent.PopupSubFrame(this, subFrameOpenDevice, true);

            if (subFrameOpenDevice.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK
                && openFileWindow.MediaSource.Device != null)
            {
                string[] filenames = openFileWindow.FileNames;

                OpenFileFromDeviceFunction(filenames, selectedDevice);
            }
        }

		private void SaveAsFileToDevice(object sender, RoutedEventArgs e)
		{
			MenuItem miDevice = sender as MenuItem;
			DeviceMenu selectedDevice = (DeviceMenu)this.DeviceMenuList[this.ui_btnSave.ContextMenu.Items.IndexOf(miDevice) - 1];

			SaveFileWindow saveFileWindow = new SaveFileWindow();
			if (selectedDevice.DeviceType == ConnectedDeviceType.AKernelBasedDevice)
			{// < 내부 드라이브와 USB 드라이브를 지원 >
				if (selectedDevice.InternalDrive != "" && selectedDevice.ExternalDrive != "")
				{
					saveFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|Internal Drive|" + selectedDevice.ExternalDrive + ":|External Drive";
					FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
				}
				else
				{
					saveFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|" + selectedDevice.DeviceName;
					FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
				}
			}
			else
			{// 보조 저장장치의경우
				saveFileWindow.DriveFilter = selectedDevice.Drive + ":|" + selectedDevice.DeviceName;
				FileWindow.InitialDirectory = selectedDevice.Drive + ":\\";
			}

			saveFileWindow.Filter = "WMV(*.wmv)|*.wmv|AVI(*.avi)|*.avi";

			MessageBoxFrame subFrameOpenDevice = new MessageBoxFrame(saveFileWindow, Res.CMN_SaveAs + " - " + selectedDevice.DeviceName);
            WidgetEventAgent.PopupSubFrame(this, subFrameOpenDevice, true);

			if (subFrameOpenDevice.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK)
			{
                int index = saveFileWindow.FileName.LastIndexOf('\\');

				if (index > 0)
				{
					this.m_strDeviceSavePath = saveFileWindow.FileName;
					string strFileName = m_strDeviceSavePath.Substring(index + 1);
					this.m_strEncodingDestPath = string.Format("{0}\\{1}", GetDeviceSaveFolderPath(), strFileName);
					ctrlPlayer.StartSave(this.m_strEncodingDestPath, true);
				}
			}
		}

        public void CopyToDevice()
        {
            FileInfo fEncode = new FileInfo(this.m_strEncodingDestPath);
            if (fEncode.Exists == false)
                return;

            if (m_strDeviceSavePath != null)
            {
                FileInfo fSave = new FileInfo(m_strDeviceSavePath);
                if (fSave.Exists == true)
                    File.Delete(m_strDeviceSavePath);

                File.Copy(m_strEncodingDestPath, m_strDeviceSavePath);
            }
        }

		#region Right Click Function
        private void OnClickOpenMyCom(object sender, RoutedEventArgs e)
        {
            OpenFileFromMyCom();
        }

        private void OnClickSaveAsMyCom(object sender, RoutedEventArgs e)
        {
            SaveFileToMyCom();
        }

        private bool CheckCDDrive(string filename)
        {
            DriveInfo di = null;

            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                if (drive.DriveType == DriveType.CDRom)
                {
                    di = drive;
                    break;
                }
            }

            if (di != null)
            {
                string strDriver = filename.Substring(0, 1);

                if (di.Name.Substring(0,1) == strDriver)
                {
                    return false;
                }
            }

            return true;
        }

		// 마이컴퓨터에 동영상 파일 저장
        private void SaveFileToMyCom()
        {
            VEWSaveFileWindow saveFileWindow = new VEWSaveFileWindow();
            FileWindow.InitialDirectory = m_strSavedFolderPath;
            saveFileWindow.Filter = "WMV(*.wmv)|*.wmv|AVI(*.avi)|*.avi";
            saveFileWindow.SetDefaultFileName("Untitle");

            if (m_Setting.strOutFormat.ToLower() == "wmv")
            {
                saveFileWindow.SetFileType(0);
            }
            else
            {
                saveFileWindow.SetFileType(1);
            }

            MessageBoxFrame subFrameOpenMyCom = new MessageBoxFrame(saveFileWindow, Res.CMN_SaveAs);
            WidgetEventAgent.PopupSubFrame(this, subFrameOpenMyCom, true);

            if (subFrameOpenMyCom.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK)
            {
                if (CheckCDDrive(saveFileWindow.FileName) == false)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.IEW_CANNOTSAVETOCDROM, Res.VEW_MainTitle);	
                    return;
                }
                
                if (saveFileWindow.FilterIndex == 0)
                {
                    m_Setting.strOutFormat = "WMV";
                }
                else
                {
                    m_Setting.strOutFormat = "AVI";
                }

                m_Setting.SaveData();
                string filename = saveFileWindow.FileName;
                int nDotLoc = filename.LastIndexOf('.');
                if (nDotLoc > 0)
                {
                    string strFormat = filename.Substring(nDotLoc + 1).ToLower();

                    if (strFormat.Equals("avi") || strFormat.Equals("wmv"))
                    {
                        //만일 기존의 파일이 있었다면 해당 파일이 읽기전용으로 설정되어있지 않은지 체크해준다.
                        FileInfo fileInfo = new FileInfo(filename);
                        if (fileInfo.Exists == true)
                        {
                            if (fileInfo.IsReadOnly == true)
                            {
                                WidgetEventAgent.MessageBoxPopup(this, Res.IEW_FILEREADONLYMSG, Res.VEW_MainTitle);
                                return;
                            }
                        }
                        m_strEncodingDestPath = filename;

                        string strPathOnly = m_strEncodingDestPath.Substring(0, m_strEncodingDestPath.LastIndexOf('\\'));
                        m_strSavedFolderPath = strPathOnly;	
                        ctrlPlayer.StartSave(m_strEncodingDestPath, false);
                        
                    }
                    else
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.VEW_IVALID_FORMAT, Res.VEW_MainTitle);
                    }
                }
            }
            else if (this.m_bAutoClose == true)
            {
                this._parent.MainSubFrame.Close();
            }
        }

        public void ViewMessageBox(string strMessage)
        {
            if (this.ctrlPlayer.m_bLoaded == true && this.IsLoaded == true)
            {
                WidgetEventAgent.MessageBoxPopup(this, strMessage, Res.VEW_MainTitle);
                m_strInitMessage = "";
            }
            else
                m_strInitMessage = strMessage;
        }

        public bool CheckFileBinCount(int nNewItemCount)
        {
            if ((this.FileBin.ThumbFileBin.Items.Count + nNewItemCount) > 51)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.VEW_MSG_LIMITFILEBIN, Res.VEW_MainTitle);	
                return false;
            }

            return true;
        }

        public bool CheckTimeLineCount(int nNewItemCount)
        {
            if (((this.gridStroyBoard.ThumbList2.Items.Count + 1) / 2 + nNewItemCount) > 50)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.VEW_MSG_LIMITTIMELINE, Res.VEW_MainTitle);	
                return false;
            }

            return true;
        }
		#endregion
		#region Add Media File
        /// <summary>
        /// 미디어 파일을 추가
        /// </summary>
        /// <param name="strAddFilePath">추가할 파일의 경로명</param>
        /// <param name="nDestIndex">추가될 위치</param>
        /// <remarks>
        /// 파일 오픈시 bmp의 경우 Thread 방식으로 가는 이유는 큰영상의 경우 처리를 비동기로 하지 않으면 UI가 Freeze되므로,
        /// 동영상이나 오디오의 경우 속도에 문제가 없으므로 동기식으로 함.
        /// 비동기식일 경우에는 동영상을 열고 닫으면서 thumbnail이 multi Thread개념으로 날라가므로 순서가 뒤바뀌면서 충돌 및 리소스 잠김
        /// 현상이 발생하므로 이를 제어하는 코드가 필요함.
        /// </remarks>
		public void AddMediaFile(string strAddFilePath, int nDestIndex)
		{
			FileInfo fileInfo = new FileInfo(strAddFilePath);	// 파일 존재여부 검사
			if( fileInfo.Exists == false )
			{
                imgPreview.Source = null;
				string strMessage = Res.VEW_IVALID_FORMAT;
				this.ViewMessageBox(strMessage);					
				return;
			}

            int nDotLoc = strAddFilePath.LastIndexOf('.');
            if (nDotLoc > 0)
            {
                string strFormat = strAddFilePath.Substring(nDotLoc + 1);
                int nPathLoc = strAddFilePath.LastIndexOf('\\') + 1;
                int nPathNameLen = nDotLoc - (strAddFilePath.LastIndexOf('\\') + 1);
                string strPath = strAddFilePath.Substring(nPathLoc, nPathNameLen);

                int nType = this.CheckValidFormat(strFormat);
                if (nType == 0 || nType == 1)
                {
                    if (FileBin.CheckSameFileByPath(strAddFilePath) == true)
                    {
                        string strMessage = string.Format(Res.MMW_MSG_FileAlreadyOpen, strPath);
                        this.ViewMessageBox(strMessage);
                        return;
                    }
                }
                switch (nType)
                {
                    //case 0 : 이미지, 1 : 동영상, 2 : 오디오
                    case 0:
                        StopPlay(0);
                        if (fileInfo.IsReadOnly == true)
                        {
                            this.ViewMessageBox(Res.IEW_FILEREADONLYMSG);
                        }
                        else
                        {
                            /// 이미지 파일의 경우 동기 비동기 설정은 이 부분에서..
                            _worker = new BackgroundWorker();
                            _worker.WorkerReportsProgress = true;
                            _worker.WorkerSupportsCancellation = true;
                            _worker.DoWork += new DoWorkEventHandler(delegate(object s, DoWorkEventArgs args)
                            {
                                //로딩 페이스는 여기서....
                                FileStream fs = new FileStream(strAddFilePath, FileMode.Open, FileAccess.Read);
                                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(fs);
                                System.IntPtr hBitmap = bmp.GetHbitmap();
                                BitmapSource bmpsrc = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

                                fs.Close();

                                bmp.Dispose();

                                double dOrgWidth = bmpsrc.Width;
                                double dOrgHeight = bmpsrc.Height;

                                PlayerControl.DeleteObject(hBitmap);

                                this.FileBin.AddClip(strAddFilePath, strAddFilePath, 0, this.m_Setting.lPictureDuration * 1000, nDestIndex, (int)ETransition.None, dOrgWidth, dOrgHeight);
                            });

                            //작업이 done하면 실행
                            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object s, RunWorkerCompletedEventArgs args)
                            {
                                this.FileBin.AddEmptyClipOnThread();
                            });

                            _worker.RunWorkerAsync();
                        }

                        imgPreview.Visibility = Visibility.Visible;
                        this.video.Visibility = Visibility.Hidden;
                        break;
                    case 1:
                        this.AddQueueThumb(strAddFilePath);
                        m_nAddMovieDestIndex = nDestIndex;
                        break;
                    default:
                        string strMessage = Res.VEW_IVALID_FORMAT;
                        this.ViewMessageBox(strMessage);
                        break;
                }            
            }
            else
            {
                string strMessage = Res.VEW_IVALID_FORMAT;
                this.ViewMessageBox(strMessage);
            }
		}

        public void StartOneThumbnail()
        {
            if (m_bRequestPreviewPlay == true)
            {
                StopPreview();
            }

            string strAddFilePath = this.PopQueueThumb();
            int nDestIndex = this.PopQueueIndex();

            if (strAddFilePath != "")
            {
                int nPathLoc = strAddFilePath.LastIndexOf('\\') + 1;
                int nPathNameLen = strAddFilePath.LastIndexOf('.') - (strAddFilePath.LastIndexOf('\\') + 1);
                string strPath = strAddFilePath.Substring(nPathLoc, nPathNameLen);

                StopPlay(0);
                ctrlPlayer.OpenMovieFile(strAddFilePath, GetTempFolderPath(), strPath, nDestIndex);
            }
        }

        public void AddQueueThumb(string strFilePath)
        {
            this.m_QueueThumb.Enqueue(strFilePath);
            this.m_QueueIndex.Enqueue(this.m_nAddCurruntFileIndex);
        }

        public string PopQueueThumb()
        {
            string strRet = "";
            if (this.m_QueueThumb.Count > 0)
            {
                strRet = (string)this.m_QueueThumb.Dequeue();
            }

            return strRet;
        }

        public int PopQueueIndex()
        {
            int nRet = -1;
            if (this.m_QueueIndex.Count > 0)
            {
                nRet = (int)this.m_QueueIndex.Dequeue();
            }

            return nRet;
        }

		public void AddMovieClip(string strAddFilePath, string strThumbPath, long lTime)
		{
            m_strCurrentThumbPath = strThumbPath;
            m_lCurrentRunningTime = lTime;
			video.Source = null;
			this.video.Visibility = Visibility.Hidden;
			Uri movieUri = new Uri(strAddFilePath);	// 경로
			video.Source = movieUri;						// 추가
			this.video.Pause();								// 일시정지(?)                        
		}

        public void ProcessMovieOpenResult(bool bSuccess, string strAddFilePath)
        {
            // 영상 open 플레이할 movie 파일 로딩중일때 이미 선택된 movie 파일 처음으로 되돌리기 (open이 되다 않았을때)
            // 재클릭시 nuance 처리
            if (this.ctrlPlayer.m_strPreMovieFilePath != null && this.m_QueueIndex.Count == 0)
            {
                StopPlay(0);
                Uri movieUri = new Uri(this.ctrlPlayer.m_strPreMovieFilePath);

                this.ctrlPlayer.m_strPreMovieFilePath = null;

                video.Source = movieUri;						// 추가
                this.video.Pause();								// 일시정지(?)  
            }

            if (bSuccess == true)
            {
                this.AddMovieClipToTimeline(strAddFilePath);
            }
            else
            {
                if (gridStroyBoard.m_CurrentSelectedClip != null)
                {
                    if (gridStroyBoard.m_CurrentSelectedClip.Movie == true)
                    {
                        FileInfo clipInfo = new FileInfo(gridStroyBoard.m_CurrentSelectedClip.Path);
                        if (clipInfo.Exists == false)
                        {
                            string strMessage = string.Format(Res.VOM_File_Not_Exist, gridStroyBoard.m_CurrentSelectedClip.Name);
                            WidgetEventAgent.MessageBoxPopup(this, strMessage);	
                            gridStroyBoard.RemoveClip(gridStroyBoard.m_CurrentSelectedClip);
                            if (this.m_bRequestPreviewPlay == true)
                            {
                                this.StopPreview();
                            }
                            
                            m_lCurrentRunningTime = 0;
                            m_strCurrentThumbPath = "";
                            
                            SetDisable(false, (int)WIDGET_STATE.STATE_OPENVIDEO);
                            StartOneThumbnail();
                            return;
                        }
                    }
                }
                
				string strCodecMessage = Res.VPW_Cant_Find_Codec;
                WidgetEventAgent.MessageBoxPopup(this, strCodecMessage);				
            }
            m_lCurrentRunningTime = 0;
            m_strCurrentThumbPath = "";
            SetDisable(false, (int)WIDGET_STATE.STATE_OPENVIDEO);
            
            StartOneThumbnail();
        }

        /// <summary>
        /// 영상이 load되는 속도 조율을 위해 Thread pool을 추가하였으나 Thread pool의 overhead가 더 커서
        /// Thread pool은 제거함.
        /// </summary>
        /// <param name="strAddFilePath">추가할 동영상의 경로</param>
		public void AddMovieClipToTimeline(string strAddFilePath)
		{
			this.video.Visibility = Visibility.Hidden;
			FileInfo fThumb = new FileInfo(m_strCurrentThumbPath);
			if( fThumb.Exists == true)
			{
                FileBin.AddClip(strAddFilePath, m_strCurrentThumbPath, 0, m_lCurrentRunningTime, m_nAddMovieDestIndex, (int)ETransition.None, video.NaturalVideoWidth, video.NaturalVideoHeight);
                FileBin.AddEmptyClipOnThread();
			}
			else
				imgPreview.Source = null;
		}

		public void ChangePreviewImage(bool bMovie, string strFilepath, BitmapSource bmpSource)
		{
            StopPlay(1);

            m_bCurrentClipIsMovie = bMovie;			// 선택되어 있는 클립이 단일 movie Clip일경우 true
			SetClearPreview();
            
			// 동영상
			if( bMovie == true)
			{
				double dOrgWidth = bmpSource.Width;
				double dOrgHeight = bmpSource.Height;

				Size retSize = GetPreviewSize(dOrgWidth, dOrgHeight, pnPlayerBackground.ActualWidth, pnPlayerBackground.ActualHeight);

				double dLeft = pnPlayerBackground.ActualWidth / 2 - retSize.Width / 2;
				double dTop = pnPlayerBackground.ActualHeight / 2 - retSize.Height / 2;

				Canvas.SetLeft(imgPreview, dLeft);
				Canvas.SetTop(imgPreview, dTop);

				imgPreview.Source = bmpSource;
				
				imgPreview.Width = retSize.Width;
				imgPreview.Height = retSize.Height;

                // movie clip 경로 설정
				Canvas.SetLeft(this.video, dLeft);
				Canvas.SetTop(this.video, dTop);

				Uri movieUri = new Uri(strFilepath);
				video.Source = movieUri;
                
                if (m_bRequestPreviewPlay == true)
                    this.video.Play();
                else
                    this.video.Pause();
				video.Width = retSize.Width;
				video.Height = retSize.Height;

                Canvas.SetLeft(pnOverlay, dLeft);
                Canvas.SetTop(pnOverlay, dTop);

				this.pnOverlay.Width = retSize.Width;
				this.pnOverlay.Height = retSize.Height;
				this.overlayLeft.Height = retSize.Height;
				this.overlaySplit.Height = retSize.Height;
				this.overlayRight.Height = retSize.Height;

                Canvas.SetLeft(this.TransitionPreview, dLeft);
                Canvas.SetTop(this.TransitionPreview, dTop);

                this.TransitionPreview.Width = retSize.Width;
                this.TransitionPreview.Height = retSize.Height;
			}
			else
			{
                this.video.Pause();
				if (bmpSource != null)
				{
					double dOrgWidth = bmpSource.Width;
					double dOrgHeight = bmpSource.Height;
					Size retSize = GetPreviewSize(dOrgWidth, dOrgHeight, pnPlayerBackground.ActualWidth, pnPlayerBackground.ActualHeight);

					double dLeft = pnPlayerBackground.ActualWidth / 2 - retSize.Width / 2;
					double dTop = pnPlayerBackground.ActualHeight / 2 - retSize.Height / 2;

					Canvas.SetLeft(imgPreview, dLeft);
					Canvas.SetTop(imgPreview, dTop);

					imgPreview.Source = bmpSource;

                    imgPreview.Width = retSize.Width;
                    imgPreview.Height = retSize.Height;

                    Canvas.SetLeft(this.TransitionPreview, dLeft);
                    Canvas.SetTop(this.TransitionPreview, dTop);

                    this.TransitionPreview.Width = retSize.Width;
                    this.TransitionPreview.Height = retSize.Height;
				}
                else
                {
                    imgPreview.Source = null;
                }
			}

		}
		#endregion

		#region Path
		public void DeleteFolder(string strFolderPath)
		{
			// 경로
			string[] strPath = Directory.GetFiles(strFolderPath);
			foreach (string sTwo in strPath)
			{
				File.Delete(sTwo);
			}
		}
		public void CreateFolder(string strFolderPath)
		{
			DirectoryInfo di = new DirectoryInfo(strFolderPath);
			if (di.Exists == false)
			{
				Directory.CreateDirectory(strFolderPath);
			}
		}

		//위젯 모듈이 설치된 경로 리턴
		public string GetModulePath()
		{
			return m_strModulePath;
		}

		public string GetMyDocumentPath()
		{
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\VideoEditor";
		}

		public string GetTempFolderPath()
		{
			return GetMyDocumentPath() + "\\Temp";
		}

        public string GetThumbnailFolderPath()
        {
            return GetMyDocumentPath() + "\\Thumbnails";
        }

		public string GetDeviceOpenFolderPath()
		{
			return GetMyDocumentPath() + "\\DeviceOpen";
		}

		public string GetDeviceSaveFolderPath()
		{
			return GetMyDocumentPath() + "\\DeviceSave";
		}

        public string GetEditorModulePath()
        {
            return this.m_strEditorModulePath;
        }

		public string GetSelfMVPath()
		{
            return m_strModulePath.Substring(0, m_strModulePath.LastIndexOf('\\')) + "\\Trans Modules\\SelfMV.exe";
		}

        public string GetSelfMVFolderPath()
        {
            return m_strModulePath.Substring(0, m_strModulePath.LastIndexOf('\\')) + "\\Trans Modules";
        }

        public string GetEXThumbnailPath()
        {
            return m_strModulePath.Substring(0, m_strModulePath.LastIndexOf('\\')) + "\\Trans Modules\\SelfMV2.exe";
        }
		#endregion

		#region Player 동작
		private void pnPlayerBackground_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// 이미지 변경

			if (this.imgPreview.Source != null)
			{
				
				// 사이즈
				Size retSize = GetPreviewSize(this.imgPreview.Source.Width, this.imgPreview.Source.Height, e.NewSize.Width, e.NewSize.Height);
				// 중앙 위치
				double dLeft = e.NewSize.Width / 2 - retSize.Width / 2;
				double dTop = e.NewSize.Height / 2 - retSize.Height / 2;

				Canvas.SetLeft(imgPreview, dLeft);
				Canvas.SetTop(imgPreview, dTop);

				this.imgPreview.Width = retSize.Width;
				this.imgPreview.Height = retSize.Height;
				
				// 동영상
                Size retSizeVideo = GetPreviewSize(this.video.NaturalVideoWidth, this.video.NaturalVideoHeight, e.NewSize.Width, e.NewSize.Height);
				double dLeftVideo = e.NewSize.Width / 2 - retSizeVideo.Width / 2;
				double dTopVideo = e.NewSize.Height / 2 - retSizeVideo.Height / 2;

				
				Canvas.SetLeft(video, dLeftVideo);
				Canvas.SetTop(video, dTopVideo);

                video.Width = retSizeVideo.Width;
                video.Height = retSizeVideo.Height;

                Canvas.SetLeft(pnOverlay, dLeftVideo);
                Canvas.SetTop(pnOverlay, dTopVideo);

                this.pnOverlay.Width = retSizeVideo.Width;
                this.pnOverlay.Height = retSizeVideo.Height;
                this.overlayLeft.Height = retSizeVideo.Height;
                this.overlayRight.Height = retSizeVideo.Height;

                // 오버레이 폭 체크
                double dOverlayval = 0;
                if (this.ctrlPlayer.m_bPlaying == true)
                    dOverlayval = (this.pnOverlay.Width - 120) * this.ctrlPlayer.m_dOverlayVal;
                else
                    dOverlayval = (this.pnOverlay.Width - 120) * (0.5);
                this.overlayLeft.Width = dOverlayval - 1 > 0 ? dOverlayval - 1 + 60 : 60;
                this.overlayRight.Width = this.pnOverlay.Width - dOverlayval - 1 > 0 ? this.pnOverlay.Width - dOverlayval - 1 + 60 : 60;

                double nLeftPos = this.overlayLeft.Width / 2 - 50;
                Canvas.SetLeft(this.pnLeftTime, nLeftPos);
                Canvas.SetTop(this.pnLeftTime, this.overlayLeft.Height - 25);
                Canvas.SetLeft(this.pnRightTime, nLeftPos);
                Canvas.SetTop(this.pnRightTime, this.overlayLeft.Height - 25);

                this.imgLeft.Width = this.overlayLeft.Width;
                this.imgRight.Width = this.overlayRight.Width;
                this.imgLeft.Height = this.overlayLeft.Height;
                this.imgRight.Height = this.overlayLeft.Height;

                this.recLeft.Width = this.overlayLeft.Width;
                this.recRight.Width = this.overlayRight.Width;
                this.recLeft.Height = this.overlayLeft.Height;
                this.recRight.Height = this.overlayLeft.Height;

                this.gridSelectLeft.Width = this.overlayLeft.Width;
                this.gridSelectRight.Width = this.overlayRight.Width;
                this.gridSelectLeft.Height = this.overlayLeft.Height;
                this.gridSelectRight.Height = this.overlayLeft.Height;

                Canvas.SetLeft(this.TransitionPreview, dLeftVideo);
                Canvas.SetTop(this.TransitionPreview, dTopVideo);

                this.TransitionPreview.Width = retSizeVideo.Width;
                this.TransitionPreview.Height = retSizeVideo.Height;
			}


			// 컨트롤러
			double nControllerLeft = e.NewSize.Width / 2 - ctrlPlayer.Width / 2;
			double nControllerTop = e.NewSize.Height - ctrlPlayer.Height;
			Canvas.SetLeft(this.ctrlPlayer, nControllerLeft);
			Canvas.SetTop(this.ctrlPlayer, nControllerTop);

            if (this.columnWidth.ActualWidth == 0)
            {
                this.bgSlider.Width = e.NewSize.Width - 50;
                this.gridStroyBoard.Width = e.NewSize.Width;
                this.gridStroyBoard.bgMusic.Width = e.NewSize.Width;
                this.gridStroyBoard.ThumbList2.Width = e.NewSize.Width;
            }
            else
            {
                double dIcon = this.columnWidth.ActualWidth - 5;

                this.bgSlider.Width = e.NewSize.Width - 50 + dIcon + 5;
                this.gridStroyBoard.Width = e.NewSize.Width + dIcon + 5;
                this.gridStroyBoard.bgMusic.Width = e.NewSize.Width + dIcon + 5;
                this.gridStroyBoard.ThumbList2.Width = e.NewSize.Width + dIcon + 5;
            }
            gridStroyBoard.ResetPreviewSliderChildren();
		}

		private void pnPlayerBackground_MouseMove(object sender, MouseEventArgs e)
		{
			Point pt = Mouse.GetPosition(this.pnPlayerBackground);
		}
        #endregion

        #region SaveControl
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            this.SaveFileToMyCom();
        }
        #endregion

        public void StartPlayTimer()
        {
            if (m_PlayTimer != null)
                return;

            this.m_PlayTimer = new System.Windows.Threading.DispatcherTimer();
            this.m_PlayTimer.Interval = new TimeSpan(1000000);
            this.m_PlayTimer.Tick += new EventHandler(TimerOnTick);
            m_PlayTimer.Start();
        }

        public void StartImageTimer()
        {
            this.m_dImageSecond = 0 + m_lPreviewStartGap;
        }

        public void StartTransitionTimer()
        {
            m_dTransitionSecond = 0;
        }

        private void audio_MediaOpened(object sender, RoutedEventArgs e)
        {
            if (m_bRequestPreviewPlay == false)
            {
                double dMusiclig = this.audio.MediaDuration / 10000;
                gridStroyBoard.m_lMusicLength = (long)dMusiclig;
                gridStroyBoard.ChangeMusicTitle(gridStroyBoard.m_lMusicLength);
                this.audio.MediaPosition = 0;
                audio.Pause();

                gridStroyBoard.SetMusicMarker(gridStroyBoard.canvasMusicMarker.ActualWidth);
            }
        }

        private void audio_MediaEnded(object sender, RoutedEventArgs e)
        {
            if (m_bRequestPreviewPlay == true)
            {
                this.audio.MediaPosition = 0;
                audio.Play();
            }
        }

        private void video_MediaOpened(object sender, RoutedEventArgs e)
        {
            string strAddFilePath = this.video.Source.LocalPath;
            
            if (m_bOpenFailed == true)
            {
                m_bOpenFailed = false;
                this.video.Source = null;
                ProcessMovieOpenResult(false, strAddFilePath);
                return;
            }

            if (this.video.IsMediaSeek == false)
            {
                m_bOpenFailed = false;
                this.video.Source = null;
                ProcessMovieOpenResult(false, strAddFilePath);
                return;
            }

            // 최초 분리시 검은화면 정지 이기 떄문에.. 임시처리
            this.imgPreview.Visibility = Visibility.Visible;

            if (m_bRequestPreviewPlay == false)
            {
                if (m_lCurrentRunningTime > 0)				// 편집중, Source에서의 파일 open
                {
                    ProcessMovieOpenResult(true, strAddFilePath);
                }
                else
                {   
                    //최초 동영상 첫 프레임 출력을 위함
                    if (this.m_QueueIndex.Count == 0)
                        SetDisable(false, (int)WIDGET_STATE.STATE_PLAYERSTART);
                }
            }

            Size retSize = GetPreviewSize(video.NaturalVideoWidth, video.NaturalVideoHeight, pnPlayerBackground.ActualWidth, pnPlayerBackground.ActualHeight);

            double dLeft = pnPlayerBackground.ActualWidth / 2 - retSize.Width / 2;
            double dTop = pnPlayerBackground.ActualHeight / 2 - retSize.Height / 2;

            Canvas.SetLeft(this.video, dLeft);
            Canvas.SetTop(this.video, dTop);

            video.Width = retSize.Width;
            video.Height = retSize.Height;

            Canvas.SetLeft(this.TransitionPreview, dLeft);
            Canvas.SetTop(this.TransitionPreview, dTop);

            this.TransitionPreview.Width = retSize.Width;
            this.TransitionPreview.Height = retSize.Height;

            Canvas.SetLeft(pnOverlay, dLeft);
            Canvas.SetTop(pnOverlay, dTop);

            this.pnOverlay.Width = retSize.Width;
            this.pnOverlay.Height = retSize.Height;
            this.overlayLeft.Height = retSize.Height;
            this.overlayRight.Height = retSize.Height;

            // 오버레이 폭 체크
            double dOverlayval = (this.pnOverlay.Width - 120) * this.ctrlPlayer.m_dOverlayVal;
            this.overlayLeft.Width = dOverlayval - 1 > 0 ? dOverlayval - 1 + 60 : 60;
            this.overlayRight.Width = this.pnOverlay.Width - dOverlayval - 1 > 0 ? this.pnOverlay.Width - dOverlayval - 1 + 60 : 60;
            this.imgLeft.Width = this.overlayLeft.Width;
            this.imgRight.Width = this.overlayRight.Width;
            this.imgLeft.Height = this.overlayLeft.Height;
            this.imgRight.Height = this.overlayLeft.Height;

            this.recLeft.Width = this.overlayLeft.Width;
            this.recRight.Width = this.overlayRight.Width;
            this.recLeft.Height = this.overlayLeft.Height;
            this.recRight.Height = this.overlayLeft.Height;

            this.gridSelectLeft.Width = this.overlayLeft.Width;
            this.gridSelectRight.Width = this.overlayRight.Width;
            this.gridSelectLeft.Height = this.overlayLeft.Height;
            this.gridSelectRight.Height = this.overlayLeft.Height;

            if (m_bRequestPreviewPlay == false)
            {
                if (gridStroyBoard.m_CurrentSelectedClip != null)
                {
                    this.ctrlPlayer.m_dOverlayVal = 0;                  // 줄어들때 invaild opreation 나와서 강제로 0을 일단 주고 시작
                }
            }
            else
            {
                if (gridStroyBoard.m_bShowVideoOnPreview == true)
                {
                    Thread.Sleep(100);
                    pnPreviewTime.Visibility = Visibility.Visible;
                    imgPreview.Visibility = Visibility.Hidden;
                    this.video.Visibility = Visibility.Visible;
                    gridStroyBoard.m_bShowVideoOnPreview = false;
                }
            }
        }

        private void video_MediaEnded(object sender, RoutedEventArgs e)
        {
            if (this.m_bRequestPreviewPlay == true)
            {

            }
            else
            {
                this.ctrlPlayer.m_bPlaying = false;
                StopPlay(2);
            }
        }

        // WMV일 시, MediaFailed가 두번 불림! 확실히 사용하진 못함. ㅠ.ㅠ
        private void video_MediaFailed(object sender, EventArgs e)
        {
            try
            {
                //Deformatted Packet은 오픈성공 후에도 외부 트리거로 MediaFailed는 발생할 수 있어서 무조건 실패라고 보면 안된다.
                //예를 들면 WMV 파일의 경우 Source.Stop을 두번호출할 경우 MediaFailed가 한번 발생한다. >.<
                m_bOpenFailed = true;
            }
            catch (Exception)
            {
            
            }
        }

        /// <summary>
        /// 타이머가 플레이되는 동안의 UI 갱신 작업
        /// </summary>
        /// <param name="sender">콜러 레퍼런스</param>
        /// <param name="args">arg</param>
        /// <remarks>
        /// mediakit에서 오픈후 시작시에 직접 동영상을 잡아와 슬라이더에 넣어줄때
        /// 끝부분 부터 현재로 이동할 소요가 있어서(mediakit수정해도 불가능했음) m_dOverlayVal값 이용,
        /// 끝부분 체크때문에 해당 값이 0.9일떄확인하는 로직 이용
        /// </remarks>
        private void TimerOnTick(object sender, EventArgs args)
        {
            if (this.m_bRequestPreviewPlay == true)
            {
                if (gridStroyBoard.m_PreviewSelectedClip.Movie == true && m_bPreviewDontMove == true)
                {
                    m_bPreviewDontMove = false;

#if TRACE
                    Trace.WriteLine("EndDragCom\n");
#endif
                }
                else
                {
                    this.RefreshPreviewSlider();
                }

                if (gridStroyBoard.m_PreviewSelectedClip.Trans == (int)ETransition.Transition)
                {
                    m_dTransitionSecond += 100;
                    if (m_dTransitionSecond > gridStroyBoard.m_PreviewSelectedClip.nTransTime)
                    {
                        this.TransitionPreview.Visibility = Visibility.Hidden;
                        gridStroyBoard.SelecteNextListItem();
                    }
                }
                else if (gridStroyBoard.m_PreviewSelectedClip.Movie == true)
                {
                    m_dImageSecond = 0;
                    // MediaPOS 10000 나누기
                    if (this.video.MediaPosition / 10000 < gridStroyBoard.m_PreviewSelectedClip.lStartTime + m_lPreviewStartGap)                // 이값이 일찍씩작되어 초기의 화면이 갱신되지 않는 것을 방지
                    {
                        this.video.MediaPosition = (gridStroyBoard.m_PreviewSelectedClip.lStartTime + m_lPreviewStartGap) * 10000;
                    }
                    //끝부분, 문제때문에 (MediaElement에서 미리 동영상 길이를 잡아오므로)
                    if (this.video.MediaPosition / 10000 > gridStroyBoard.m_PreviewSelectedClip.lEndTime - 100)                 // 0.1초 이내라면 다음스토리보드로 이동
                    {
                        gridStroyBoard.SelecteNextListItem();
                    }
                }
                else
                {
                    m_dImageSecond += 100;
                    if (m_dImageSecond > gridStroyBoard.m_PreviewSelectedClip.lEndTime - 10)
                    {
                        gridStroyBoard.SelecteNextListItem();
                    }
                }

                if (m_bPreviewAudioPlayOnce == false && this.audio.MediaPosition / 10000 < m_dPreviewAudioStartPosition)
                {
                    this.audio.MediaPosition = Convert.ToInt64(m_dPreviewAudioStartPosition * 10000);
                    m_bPreviewAudioPlayOnce = true;
                }
            }
            else
            {
                if (gridStroyBoard.m_CurrentSelectedClip == null)
                    return;

                long lStime, lEtime;
                if (ctrlPlayer.m_bOnSetTrimming == true)
                {
                    lStime = ctrlPlayer.m_lTrimmingStartPosition;
                    lEtime = ctrlPlayer.m_lTrimmingEndPosition;
                }
                else
                {
                    lStime = gridStroyBoard.m_CurrentSelectedClip.lStartTime;
                    lEtime = gridStroyBoard.m_CurrentSelectedClip.lEndTime;
                }
                
                // 재생중에만 체크(선택 이동에 따른 이동 현상제거)
                if (ctrlPlayer.m_bPlaying == true && this.video.MediaPosition / 10000 < lStime)                // 이값이 일찍씩작되어 파일 시작부분에 도달하기전 stop을 해버림 이를 방지
                {
                    this.video.MediaPosition = lStime * 10000;
                }
                if ( ctrlPlayer.m_bPlaying == true && this.video.MediaPosition / 10000 > lEtime)                 // 끝 위치를 지나면 자동 정지
                {
                    StopPlay(2);
                }

                ctrlPlayer.RefreshSlider();

                // 조그 재생
                double dCurrentRun = this.video.MediaPosition / 10000;
                if (dCurrentRun < 1)
                {
                    dCurrentRun = 0;
                }

                if (ctrlPlayer.bJogging == true && ctrlPlayer.m_nRatio != 1)
                {
                    ctrlPlayer.m_lTag++;
                    if (ctrlPlayer.m_lTag % 5 == 0)
                    {
                        video.Pause();
                        double first = dCurrentRun;
                        double second = first + ctrlPlayer.m_nRatio * 500;

                        this.video.MediaPosition = Convert.ToInt64(second) * 10000;
                        video.Play();
                    }
                }

                // 프리뷰 모드, 시작 위치 제한
                if (ctrlPlayer.m_bPlaying == true && ctrlPlayer.m_bTrimming == true)
                {
                    this.video.MediaPosition = ctrlPlayer.m_lTrimmingPosition * 10000;
                }
            }
        }

        // nMode : 0 정지, 1 위치만 초기화, 2 일시정지
        public void StopPlay(int nMode)
        {
            if (nMode != 1)
            {
                if (nMode == 2)
                    this.video.Pause();
                else
                    this.video.Stop();
            }

            if (gridStroyBoard.m_CurrentSelectedClip != null)
            {
                long lStime = 0;
                if (ctrlPlayer.m_bOnSetTrimming == true)
                    lStime = ctrlPlayer.m_lTrimmingStartPosition;
                else
                    lStime = gridStroyBoard.m_CurrentSelectedClip.lStartTime;
                this.video.MediaPosition = lStime * 10000;
            }
            else
            {
                this.video.MediaPosition = 0;
            }

            if(this.m_bRequestPreviewPlay == false)
                ctrlPlayer.SetPlayButtonVisible(0);

            this.Endindicator();
        }

        //동영상 파일을 Open 하지 못 하였을 경우, 화면을 지운다.
        public void SetClearPreview()
        {
            this.imgPreview.Visibility = Visibility.Visible;
            this.video.Visibility = Visibility.Hidden;

            this.pnOverlay.Visibility = Visibility.Hidden;
            this.overlayLeft.Visibility = Visibility.Hidden;
            this.overlayRight.Visibility = Visibility.Hidden;
        }

        //동영상 전체 재생 시간 갱신.
        public void AddTotalTime(long addtime)
        {
            m_lTotalTime += addtime;
            ctrlPlayer.SetTotalTime(m_lTotalTime);
            this.txtTotalTime.Text = GetTimeString(m_lTotalTime, true);

            // 슬라이더 전체 갱신
            this.TimeSlider.Maximum = m_lTotalTime;
            if (m_lTotalTime == 0)
                this.TimeSlider.Maximum = 1;

            this.gridStroyBoard.SetMusicTrack("");			// BGM 갱신
        }

        public string GetTimeString(long lTime, bool bTotal)
        {
            long lHour = lTime / (long)3600000;
            lTime = lTime - lHour * (long)3600000;
            long lMin = lTime / (long)60000;
            lTime = lTime - lMin * (long)60000;
            long lSec = lTime / (long)1000;
            lTime = lTime - lSec * (long)1000;

            string strHour;
            if (lHour < 10)
                strHour = string.Format("0{0}", lHour);
            else
                strHour = string.Format("{0}", lHour);

            string strMin;
            if (lMin < 10)
                strMin = string.Format("0{0}", lMin);
            else
                strMin = string.Format("{0}", lMin);

            string strSec;
            if (lSec < 10)
                strSec = string.Format("0{0}", lSec);
            else
                strSec = string.Format("{0}", lSec);

            string retVal;

            // 전체 시간
            if (bTotal == true)
                retVal = string.Format("{0} : {1} : {2}", strHour, strMin, strSec);
            // 파일바인 개별 파일
            else
                retVal = string.Format("{0}:{1}:{2}", strHour, strMin, strSec);

            return retVal.ToString();
        }

        public string GetTimeStringForMinute(long lTime)
        {
            long lMin = lTime / (long)60000;
            lTime = lTime - lMin * (long)60000;
            long lSec = lTime / (long)1000;
            lTime = lTime - lSec * (long)1000;

            string strMin;
            if (lMin < 10)
                strMin = string.Format("0{0}", lMin);
            else
                strMin = string.Format("{0}", lMin);

            string strSec;
            if (lSec < 10)
                strSec = string.Format("0{0}", lSec);
            else
                strSec = string.Format("{0}", lSec);

            string retVal = string.Format("{0}:{1}", strMin, strSec);

            return retVal.ToString();
        }

        #region Left Right Over Menu
        private void bnOverLeftDel_Click(object sender, RoutedEventArgs e)
        {
            BitmapSource bmpsrc = ChangeThumbnails(true);

            long lOldStime = gridStroyBoard.m_CurrentSelectedClip.lStartTime;
            long lOldEtime = gridStroyBoard.m_CurrentSelectedClip.lEndTime;

            // 잔여 클립 뒤의 시간
            long lLeftTime = gridStroyBoard.m_CurrentSelectedClip.lEndTime - gridStroyBoard.m_CurrentSelectedClip.lStartTime;
            long lEnd = gridStroyBoard.m_CurrentSelectedClip.lStartTime + Convert.ToInt64(lLeftTime * this.ctrlPlayer.m_dOverlayVal);

            long tmpEnd = gridStroyBoard.m_CurrentSelectedClip.lEndTime;
            if (tmpEnd > 0 && gridStroyBoard.m_CurrentSelectedClip != null)
            {
                gridStroyBoard.ChangeTimeSelectedClip(lEnd, tmpEnd);
                ctrlPlayer.SetTotalTime(m_lTotalTime);                
            }

            this.video.Visibility = Visibility.Hidden;
            imgPreview.Visibility = Visibility.Visible;

            gridStroyBoard.AddStackCutedClipInfo(gridStroyBoard.m_CurrentSelectedClip, lOldStime, lOldEtime, bmpsrc);
        }

        private void bnOverLeftSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileToMyCom_LeftOver();
        }

        private void SaveAsFileToDevice_LeftOver(object sender, RoutedEventArgs e)
        {
            this.ChangeThumbnails(false);
            long lDuplicateDuration = gridStroyBoard.m_CurrentSelectedClip.lEndTime - gridStroyBoard.m_CurrentSelectedClip.lStartTime;
            long lEnd = gridStroyBoard.m_CurrentSelectedClip.lStartTime + Convert.ToInt64(lDuplicateDuration * this.ctrlPlayer.m_dOverlayVal);

            if (lEnd > 0 && gridStroyBoard.m_CurrentSelectedClip != null)
            {
                MenuItem miDevice = sender as MenuItem;
                DeviceMenu selectedDevice = (DeviceMenu)this.DeviceMenuList[this.ui_btnOverLeftSave.ContextMenu.Items.IndexOf(miDevice) - 1];

                SaveFileWindow saveFileWindow = new SaveFileWindow();

                if (selectedDevice.DeviceType == ConnectedDeviceType.AKernelBasedDevice)
                {// < 내부 드라이브와 USB 드라이브를 지원 >
                    if (selectedDevice.InternalDrive != "" && selectedDevice.ExternalDrive != "")
                    {
                        saveFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|Internal Drive|" + selectedDevice.ExternalDrive + ":|External Drive";
                        FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
                    }
                    else
                    {
                        saveFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|" + selectedDevice.DeviceName;
                        FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
                    }
                }
                else
                {// 보조 저장장치의경우
                    saveFileWindow.DriveFilter = selectedDevice.Drive + ":|" + selectedDevice.DeviceName;
                    FileWindow.InitialDirectory = selectedDevice.Drive + ":\\";
                }

                saveFileWindow.Filter = "WMV(*.wmv)|*.wmv|AVI(*.avi)|*.avi";
                string strPath = gridStroyBoard.m_CurrentSelectedClip.Path;

                int nPathLoc = strPath.LastIndexOf('\\') + 1;
                int nPathNameLen = strPath.LastIndexOf('.') - (strPath.LastIndexOf('\\') + 1);
                string strPathOnly = strPath.Substring(nPathLoc, nPathNameLen);

                string strInitialName = string.Format("{0}_copy", strPathOnly);	// 기존파일_copy
                saveFileWindow.InitialFileName = strInitialName;

                MessageBoxFrame subFrameOpenDevice = new MessageBoxFrame(saveFileWindow, Res.CMN_SaveAs + " - " + selectedDevice.DeviceName);
                WidgetEventAgent.PopupSubFrame(this, subFrameOpenDevice, true);

                if (subFrameOpenDevice.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK)
                {
                    int index = saveFileWindow.FileName.LastIndexOf('\\');
                    if (index > 0)
                    {
                        m_strDeviceSavePath = saveFileWindow.FileName;
                        string strFileName = m_strDeviceSavePath.Substring(index + 1);
                        this.m_strEncodingDestPath = string.Format("{0}\\{1}", GetDeviceSaveFolderPath(), strFileName);

                        this.ctrlPlayer.StartClipSave(m_strEncodingDestPath, gridStroyBoard.m_CurrentSelectedClip.lStartTime, lEnd, true);
                    }
                }
            }
        }

        private void SaveFileToMyCom_LeftOver()
        {
        }

        private void OnClickSaveAsMyCom_LeftOver(object sender, RoutedEventArgs e)
        {
            this.SaveFileToMyCom_LeftOver();
        }

        private void bnOverRightDel_Click(object sender, RoutedEventArgs e)
        {
            this.ChangeThumbnails(false);

            long lOldStime = gridStroyBoard.m_CurrentSelectedClip.lStartTime;
            long lOldEtime = gridStroyBoard.m_CurrentSelectedClip.lEndTime;

            // 잔여 클립 앞의 시간
            long lLeftTime = gridStroyBoard.m_CurrentSelectedClip.lEndTime - gridStroyBoard.m_CurrentSelectedClip.lStartTime;
            long lStart = gridStroyBoard.m_CurrentSelectedClip.lStartTime;
            long lEnd = lStart + Convert.ToInt64(lLeftTime * this.ctrlPlayer.m_dOverlayVal);

            if (lEnd > 0 && gridStroyBoard.m_CurrentSelectedClip != null)
            {
                gridStroyBoard.ChangeTimeSelectedClip(lStart, lEnd);
            }

            this.video.Visibility = Visibility.Hidden;
            imgPreview.Visibility = Visibility.Visible;

            gridStroyBoard.AddStackCutedClipInfo(gridStroyBoard.m_CurrentSelectedClip, lOldStime, lOldEtime, gridStroyBoard.m_CurrentSelectedClip.ImageSource);
        }

        private void bnOverRightSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileToMyCom_RightOver();
        }

        private void OnClickSaveAsMyCom_RightOver(object sender, RoutedEventArgs e)
        {
            this.SaveFileToMyCom_RightOver();
        }

        private void SaveAsFileToDevice_RightOver(object sender, RoutedEventArgs e)
        {
            this.ChangeThumbnails(false);
            long lDuplicateDuration = gridStroyBoard.m_CurrentSelectedClip.lEndTime - gridStroyBoard.m_CurrentSelectedClip.lStartTime;
            long lStart = gridStroyBoard.m_CurrentSelectedClip.lStartTime + Convert.ToInt64(lDuplicateDuration * this.ctrlPlayer.m_dOverlayVal);
            long lEnd = gridStroyBoard.m_CurrentSelectedClip.lStartTime + lDuplicateDuration;

            if (lEnd > 0 && gridStroyBoard.m_CurrentSelectedClip != null)
            {
                MenuItem miDevice = sender as MenuItem;
                DeviceMenu selectedDevice = (DeviceMenu)this.DeviceMenuList[this.ui_btnOverRightSave.ContextMenu.Items.IndexOf(miDevice) - 1];

                SaveFileWindow saveFileWindow = new SaveFileWindow();

                if (selectedDevice.DeviceType == ConnectedDeviceType.AKernelBasedDevice)
                {// < 내부 드라이브와 USB 드라이브를 지원 >
                    if (selectedDevice.InternalDrive != "" && selectedDevice.ExternalDrive != "")
                    {
                        saveFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|Internal Drive|" + selectedDevice.ExternalDrive + ":|External Drive";
                        FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
                    }
                    else
                    {
                        saveFileWindow.DriveFilter = selectedDevice.InternalDrive + ":|" + selectedDevice.DeviceName;
                        FileWindow.InitialDirectory = selectedDevice.InternalDrive + ":\\";
                    }
                }
                else
                {// 보조 저장장치의경우
                    saveFileWindow.DriveFilter = selectedDevice.Drive + ":|" + selectedDevice.DeviceName;
                    FileWindow.InitialDirectory = selectedDevice.Drive + ":\\";
                }

                saveFileWindow.Filter = "WMV(*.wmv)|*.wmv|AVI(*.avi)|*.avi";
                string strPath = gridStroyBoard.m_CurrentSelectedClip.Path;

                int nPathLoc = strPath.LastIndexOf('\\') + 1;
                int nPathNameLen = strPath.LastIndexOf('.') - (strPath.LastIndexOf('\\') + 1);
                string strPathOnly = strPath.Substring(nPathLoc, nPathNameLen);

                string strInitialName = string.Format("{0}_copy", strPathOnly);	// 기존파일_copy
                saveFileWindow.InitialFileName = strInitialName;

                MessageBoxFrame subFrameOpenDevice = new MessageBoxFrame(saveFileWindow, Res.CMN_SaveAs + " - " + selectedDevice.DeviceName);
                WidgetEventAgent.PopupSubFrame(this, subFrameOpenDevice, true);

                if (subFrameOpenDevice.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK)
                {
                    int index = saveFileWindow.FileName.LastIndexOf('\\');
                    if (index > 0)
                    {
                        m_strDeviceSavePath = saveFileWindow.FileName;
                        string strFileName = m_strDeviceSavePath.Substring(index + 1);
                        this.m_strEncodingDestPath = string.Format("{0}\\{1}", GetDeviceSaveFolderPath(), strFileName);

                        this.ctrlPlayer.StartClipSave(m_strEncodingDestPath, lStart, lEnd, true);
                    }
                }
            }
        }

        private void SaveFileToMyCom_RightOver()
        {
        }

        //좌우 overlay thumbanil 변경 함수
        private BitmapSource ChangeThumbnails(bool bChange)
        {
            BitmapSource bmpValue = null;

            if (bChange == true)
            {
                // 클립 이미지 변경 전 backup (스택처리용)
                bmpValue = gridStroyBoard.m_CurrentSelectedClip.ImageSource;

                // 클립, preview area 이미지 변경
                gridStroyBoard.m_CurrentSelectedClip.ImageSource = (BitmapSource)this.imgRight.Source;
                this.imgPreview.Source = (BitmapSource)this.imgRight.Source;
            }


            // 동영상 Thumbnail로 복원.
            imgLeft.Source = null;
            imgRight.Source = null;

            // 미리보기 화면 정상화
            pnOverlay.Visibility = Visibility.Hidden;
            overlayLeft.Visibility = Visibility.Hidden;
            overlayRight.Visibility = Visibility.Hidden;

            return bmpValue;
        }
        #endregion

        #region Slider Area
        public void AddSliderBackGround(bool Delete)
        {
            if (Delete == true)
            {
                bgSlider.Children.RemoveAt(bgSlider.Children.Count - 1);             
            }
            else
            {
                Rectangle rc = new Rectangle();

                Color setColor = new Color();
                if (bgSlider.Children.Count % 2 == 0)
                {
                    setColor.A = 255;
                    setColor.R = 97;
                    setColor.G = 153;     //B1
                    setColor.B = 177;
                }
                else
                {
                    setColor.A = 255;
                    setColor.R = 106;
                    setColor.G = 130;  //A8
                    setColor.B = 168;
                }
                
                Brush setBrush = new SolidColorBrush(setColor);
                rc.Fill = setBrush;
                rc.Width = 10;
                rc.Height = bgSlider.ActualHeight;

                bgSlider.Children.Add(rc);
            }
        }

        public void SetRectWidth(int nIndex, long lTime)
        {
            for (int i = 0; i < bgSlider.Children.Count; i++)
            {
                Rectangle rc = bgSlider.Children[i] as Rectangle;
                if (rc != null)
                {
                    if (i == nIndex)
                    {
                        double dBigger = (double)lTime;
                        double dSmaller = (double)m_lTotalTime;

                        double dRatio = dBigger / dSmaller;

                        double dNewSize = (double)(bgSlider.Width * dRatio);
                        rc.Width = dNewSize;
                        break;
                    }
                }
            }
        }

        public ClipData GetPreviewRectClip(double dValue, ref long lSTime)
        {
            double dStartSize = 0;
            for (int i = 0; i < bgSlider.Children.Count; i++)
            {
                Rectangle rc = bgSlider.Children[i] as Rectangle;
                if (dStartSize + rc.ActualWidth >= dValue)      // 지나왔거나 맞.
                {
                    double dLeftSize = dValue - dStartSize;

                    lSTime = (long)(m_lTotalTime * dLeftSize / bgSlider.ActualWidth);

                    int idx = -1;
                    foreach (ClipData _ClipData in this.gridStroyBoard.ThumbList2.Items)
                    {
                        if (_ClipData.Trans == (int)ETransition.None)
                        {
                            idx++;
                            if (idx == i)
                            {
                                return _ClipData;
                            }
                        }
                    }

                }
                dStartSize += rc.ActualWidth;   
            }
            return null;
        }

        public ClipData GetPreviewClipValue(long lCurrentTime, ref long lSTime)
        {
            long lTotal = 0;

            foreach (ClipData _ClipData in this.gridStroyBoard.ThumbList2.Items)
            {
                if (_ClipData.Trans == (int)ETransition.None)
                {
                    lSTime = lCurrentTime - lTotal;

                    lTotal += _ClipData.lEndTime - _ClipData.lStartTime;
                    if (lTotal >= lCurrentTime)
                    {
                        return _ClipData;
                    }


                }
            }
            return null;
        }
        #endregion

        # region Preview
        /// <summary>
        /// preview 컨트롤의 시작 버튼 이벤트 핸들러.
        /// 타임라인 중의 선택된 곳에서 순서대로 재생, 재생중 버튼 다시 누르면 정지
        /// </summary>
        /// <param name="sender">콜러 레퍼런스</param>
        /// <param name="e">인수</param>
        public void bnStartPreview_Click(object sender, RoutedEventArgs e)
        {
            if (PlayPreview() == true)
            {
                this.gridStroyBoard.ui_btnStartPreview.Visibility = Visibility.Hidden;
                this.gridStroyBoard.ui_btnPausePreview.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// preview 컨트롤의 정지 버튼 이벤트 핸들러.
        /// p 컨트롤에서 미리보기 정지시의 초기화
        /// </summary>
        /// <param name="sender">콜러 레퍼런스</param>
        /// <param name="e">인수</param>
        public void bnStopPreview_Click(object sender, RoutedEventArgs e)
        {
            StopPreview();
        }


        /// <summary>
        /// 미리보기 종료시 초기화
        /// </summary>
        /// <remarks>
        /// 미리보기 종료시 초기화
        /// </remarks>
        public void StopPreview()
        {
            this.video.Stop();
            this.audio.MediaPosition = 0;
            this.audio.Pause();
            m_bRequestPreviewPlay = false;

            pnPreviewTime.Visibility = Visibility.Hidden;
            TimeSlider.Value = 0;

            gridStroyBoard.ui_btnStartPreview.Visibility = Visibility.Visible;
            gridStroyBoard.ui_btnPausePreview.Visibility = Visibility.Hidden;

            this.SetDisable(false, (int)WIDGET_STATE.STATE_PREVIEW);

            gridPreviewArea.Visibility = Visibility.Visible;
            gridFileBinArea.Visibility = Visibility.Visible;
            gridBGArea.Visibility = Visibility.Visible;
            gridStroyBoard.ThumbList2.IsEnabled = true;

            this.ctrlPlayer.SetPlayButtonVisible(0);
        }

        /// <summary>
        /// 미리보기 시작
        /// </summary>
        /// <remarks>
        /// 일단 플레이를 TimeSlider의 값 + 해당 스냅 오프셋이 위치해야 하는 포인터에서 시작,
        /// 스냅 오프셋은 전역이고 스냅 포인터는 각개 체크 할 필요가 있다.
        /// </remarks>
        public bool PlayPreview()
        {
            this.m_bRequestPreviewPlay = true;
            double value = this.bgSlider.ActualWidth * this.TimeSlider.Value / this.TimeSlider.Maximum;
            m_lPreviewStartGap = 0;

            double nGo = this.TimeSlider.Value;
            long nPlus = (long)nGo;

            if (gridStroyBoard.SelecteFirstListItemByTime(nPlus) == true)
            {           
                this.StartPlayTimer();

                if (gridStroyBoard.m_strMusicPath != "")			// 배경 음악 설정시
                {
                    FileInfo fileInfo = new FileInfo(gridStroyBoard.m_strMusicPath);
                    if (fileInfo.Exists == false)
                    {
                        string strMessage = string.Format(Res.VOM_File_Not_Exist, gridStroyBoard.txtMusicFileName.Text);
                        WidgetEventAgent.MessageBoxPopup(this, strMessage);
                        gridStroyBoard.RemoveMusic();
                    }
                    else
                    {
                        this.audio.Volume = this.ctrlPlayer.GetElementVolume(gridStroyBoard.m_nBGMVolume);
                        this.audio.Play();

                        if (gridStroyBoard.m_lMusicLength > 0)
                        {
                            double backward = (this.TimeSlider.Value / gridStroyBoard.m_lMusicLength);
                            int aaa = Convert.ToInt32(Math.Floor(backward));

                            m_dPreviewAudioStartPosition = (this.TimeSlider.Value) - (gridStroyBoard.m_lMusicLength * aaa);
                            m_bPreviewAudioPlayOnce = false;
                        }
                    }
                }

                this.SetDisable(true, (int)WIDGET_STATE.STATE_PREVIEW);
                gridPreviewArea.Visibility = Visibility.Hidden;
                gridFileBinArea.Visibility = Visibility.Hidden;
                gridStroyBoard.ThumbList2.IsEnabled = false;
                return true;
            }

            this.m_bRequestPreviewPlay = false;
            return false;
        }

        public void RefreshPreviewSlider()
        {
            if (m_bThumbDrag == false)
            {
                if (this.m_lTotalTime > 0)
                {
                    double dSliderVal = 0;
                    if (this.gridStroyBoard.m_PreviewSelectedClip.Trans == (int)ETransition.Transition)
                    {
                        dSliderVal = this.gridStroyBoard.GetClipStartTime(this.gridStroyBoard.m_PreviewSelectedClip);
                    }
                    // 동영상
                    else if (this.gridStroyBoard.m_PreviewSelectedClip.Movie == true)
                    {
                        dSliderVal = this.gridStroyBoard.GetClipStartTime(this.gridStroyBoard.m_PreviewSelectedClip) - this.gridStroyBoard.m_PreviewSelectedClip.lStartTime + this.video.MediaPosition / 10000;
                    }
                    // 이미지
                    else
                    {
                        dSliderVal = this.gridStroyBoard.GetClipStartTime(this.gridStroyBoard.m_PreviewSelectedClip) + m_dImageSecond;
                    }

                    long nCur = Convert.ToInt64(dSliderVal);

                    TimeSlider.Value = dSliderVal;
                    this.ctrlPlayer.SectionControl.sliderPlay.Value = dSliderVal;
                    string strTime = GetTimeString(nCur, true);
                    this.txtPlayTime.Text = strTime;
                    this.ctrlPlayer.txtPlayTime.Text = strTime;
                }
            }
        }
        #endregion

        public void SetDisable(bool bSet, int nMode)
        {
            this.m_bWaiting = bSet;

            if (bSet == true)
            {
                Popup_Import.Visibility = Visibility.Hidden;			// 임시 팝업 사용 중지
                Popup_Export.Visibility = Visibility.Hidden;			// 임시 팝업 사용 중지

                this.pnInit.Visibility = Visibility.Hidden;

                this.gridFileBinArea.Visibility = Visibility.Visible;	// 파일바인 대기중 클릭할 수 있는 곳이 없어서 가끔 출력되고 있지 않을 떄가 있음... 강제설정

                this.pnDisable.Visibility = Visibility.Visible;
            }
            else
            {
                this.pnDisable.Visibility = Visibility.Hidden;

                this.Cursor = Cursors.Arrow;
            }

            string strStep = "";
            switch (nMode)
            {
                case (int)WIDGET_STATE.STATE_OPENDEVICE :        // m_QueueThumb에 정리된 파일을 큐순서대로 제어하는 타이머 시작시
                    strStep = "장치열기";
                    break;
                case (int)WIDGET_STATE.STATE_OPENVIDEO :
                    strStep = "영상오픈성공";
                    break;
                case (int)WIDGET_STATE.STATE_PLAYERSTART :
                    strStep = "영상오픈성공2";
                    break;
                case (int)WIDGET_STATE.STATE_PREVIEW :
                    strStep = "미리보기";
                    break;
                case (int)WIDGET_STATE.STATE_OPENTRY :
                    strStep = "영상열기시도";
                    break;
                case (int)WIDGET_STATE.STATE_SAVE :
                    strStep = "파일저장";
                    break;
                default :
                    break;
            }

            if (bSet == true)
            {
                strStep = strStep + "____________보이기\n";
            }
            else
            {
                strStep = strStep + "____________감추기\n";
            }
        }

        public void SetWaitingPopup(bool bImport)
        {
            if (bImport == true)
            {
                Popup_Export.Visibility = Visibility.Hidden;
                Popup_Import.Visibility = Visibility.Visible;
            }
            else
            {
                Popup_Export.Visibility = Visibility.Visible;
                Popup_Import.Visibility = Visibility.Hidden;
            }

            this.Cursor = Cursors.Wait;
        }

        public System.Drawing.Bitmap BitmapSourceToBitmap(BitmapSource bmp)
        {
            BitmapSource source = new TransformedBitmap(bmp, new ScaleTransform(1, 1));
            int width = source.PixelWidth;
            int height = source.PixelHeight;
            int stride = width * ((bmp.Format.BitsPerPixel + 7) / 8);
            byte[] pixels = new byte[height * stride];
            bmp.CopyPixels(pixels, stride, 0);

            System.Drawing.Bitmap tmp = null;
            unsafe
            {
                fixed (byte* ptr = pixels)
                {
                    IntPtr intptr = new IntPtr(ptr);
                    using (System.Drawing.Bitmap view = new System.Drawing.Bitmap(width, height, stride, System.Drawing.Imaging.PixelFormat.Format32bppPArgb, intptr))
                    {
                        tmp = new System.Drawing.Bitmap(view);
                    }
                }
                
            }

            return tmp;
        }

        private void overlayLeft_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.gridSelectLeft.Visibility = Visibility.Visible;
            this.gridSelectRight.Visibility = Visibility.Hidden;
        }

        private void overlayRight_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.gridSelectLeft.Visibility = Visibility.Hidden;
            this.gridSelectRight.Visibility = Visibility.Visible;
        }

        private void overlayLeft_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.overlayLeft.ContextMenu != null)
            {
                this.overlayLeft.ContextMenu.Visibility = Visibility.Visible;
                this.overlayLeft.ContextMenu.IsOpen = true;
            }
        }

        private void overlayRight_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.overlayRight.ContextMenu != null)
            {
                this.overlayRight.ContextMenu.Visibility = Visibility.Visible;
                this.overlayRight.ContextMenu.IsOpen = true;
            }
        }
        #region Transition
        public void SetTrans(ClipData target, KategoriData trans)
        {
            int nOldID = target.nTransID;
            int nOldTime = target.nTransTime;            
            gridStroyBoard.AddStackChangedTranInfo(target, nOldID, nOldTime, target.ImageSource);

            GetTransData();

            target.ImageSource = trans.BmpPath;
            target.nTransID = trans.nID;
            target.nTransSMVID = trans.nEffectID;
            target.nTransClass = trans.nClass;
            target.nTransTime = trans.ntime * 1000;

            TransSet.ui_btnApply.IsEnabled = false;
            SetEditChanged(true);
        }

        public void GetTransData()
        {
            TransSet.GetTransitionSetting();
        }

        public void TransProcess(int ID, int Alignment, int time, string strBMPPath)
        {
            FileInfo fileInfo = new FileInfo(strBMPPath);
            if (fileInfo.Exists == true)
            {
                System.Drawing.Bitmap bmpsrc = new System.Drawing.Bitmap(strBMPPath);
                IntPtr hBitmap = bmpsrc.GetHbitmap();

                BitmapSource source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                bmpsrc.Dispose();

                PlayerControl.DeleteObject(hBitmap);

                gridStroyBoard.m_CurrentSelectedTrans.ImageSource = source;
            }
            gridStroyBoard.m_CurrentSelectedTrans.nTransID = ID;
            gridStroyBoard.m_CurrentSelectedTrans.nTransTime = time * 1000;
            
        }

        private void btnTransition_Click(object sender, RoutedEventArgs e)
        {
            this.ShowTransition();
        }

        public void ShowTransition()
        {
            gridTransition.Visibility = Visibility.Visible;
        }

        public void Close_Trans()
        {
            gridTransition.Visibility = Visibility.Hidden;
        }
        #endregion

        #region Show / Close FileBin
        public void ShowFileBin()
        {
            FileBin.Visibility = Visibility.Visible;
        }

        public void CloseFileBin()
        {
            FileBin.Visibility = Visibility.Hidden;
        }

        #endregion

        private void pnPlayerBackground_Drop(object sender, DragEventArgs e)
        {
            // 영상 open 플레이할 movie 파일 로딩중일때 이미 선택된 movie 파일 처음으로 되돌리기 (open이 되다 않았을때)
            // 재클릭시 nuance 처리

            if (video.Source == null)
                ctrlPlayer.m_strPreMovieFilePath = null;
            else
                ctrlPlayer.m_strPreMovieFilePath = this.video.Source.LocalPath;

            e.Effects = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] strFilenames = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                this.m_nAddTotalFileCount = strFilenames.Length;
                int nCnt = 0;

                foreach (string strFilePath in strFilenames)
                {                    
                    this.m_nAddCurruntFileIndex = nCnt;
                    if (this.CheckFileBinCount(strFilenames.Length) == false)
                        break;
                    AddMediaFile(strFilePath, -1);
                    nCnt++;
                }

                this.StartOneThumbnail();
            }
            else if (e.Data.GetDataPresent("VideoManager"))
            {
                DraggedData dragData = e.Data.GetData("VideoManager", true) as DraggedData;
                IList ilist = dragData.Data as IList;

                if (ilist != null)
                {
                    string[] strFilenames = new string[ilist.Count];

                    for (int i = 0; i < ilist.Count; i++)
                    {
                        System.Data.DataRow dr = ilist[i] as System.Data.DataRow;

                        strFilenames[i] = dr["FilePath"] as string;
                    }

                    this.m_nAddTotalFileCount = strFilenames.Length;
                    int nCnt = 0;

                    foreach (string strFilePath in strFilenames)
                    {
                        this.m_nAddCurruntFileIndex = nCnt;
                        if (this.CheckFileBinCount(strFilenames.Length) == false)
                            break;
                        AddMediaFile(strFilePath, -1);
                        nCnt++;
                    }

                    this.StartOneThumbnail();
                }
            }
            else if (e.Data.GetDataPresent("PhotoManager"))
            {
                DraggedData dragData = e.Data.GetData("PhotoManager", true) as DraggedData;
                IList ilist = dragData.Data as IList;
                
                if (ilist != null)
                {
                    string[] strFilenames = new string[ilist.Count];

                    for (int i = 0; i < ilist.Count; i++)
                    {
                        System.Data.DataRow dr = ilist[i] as System.Data.DataRow;

                        strFilenames[i] = dr["FilePath"] as string;
                    }

                    this.m_nAddTotalFileCount = strFilenames.Length;
                    int nCnt = 0;

                    foreach (string strFilePath in strFilenames)
                    {
                        this.m_nAddCurruntFileIndex = nCnt;
                        if (this.CheckFileBinCount(strFilenames.Length) == false)
                            break;
                        AddMediaFile(strFilePath, -1);
                        nCnt++;
                    }

                    this.StartOneThumbnail();
                }
            }
            else if (e.Data.GetDataPresent("ListFormat"))
            {
                DraggedData dragData = e.Data.GetData("ListFormat", true) as DraggedData;
                System.Collections.IList ilist = dragData.Data as System.Collections.IList;

                if (ilist != null)
                {
                    string[] strFilenames = new string[ilist.Count];

                    for (int i = 0; i < ilist.Count; i++)
                    {
                        IFileSystemObject_ fso = ilist[i] as IFileSystemObject_;

                        strFilenames[i] = fso.FullPath;
                    }

                    this.m_nAddTotalFileCount = strFilenames.Length;
                    int nCnt = 0;

                    foreach (string strFilePath in strFilenames)
                    {
                        this.m_nAddCurruntFileIndex = nCnt;
                        if (this.CheckFileBinCount(strFilenames.Length) == false)
                            break;
                        AddMediaFile(strFilePath, -1);
                        nCnt++;
                    }

                    this.StartOneThumbnail();
                }
            }
            else if (e.Data.GetDataPresent("VideoPlayer"))
            {
                DraggedData dragData = e.Data.GetData("VideoPlayer", true) as DraggedData;
                IList ilist = dragData.Data as IList;

                if (ilist != null)
                {
                    string[] strFilenames = new string[ilist.Count];

                    for (int i = 0; i < ilist.Count; i++)
                    {
                        System.Data.DataRowView dr = ilist[i] as System.Data.DataRowView;

                        strFilenames[i] = dr["FilePath"] as string;
                    }

                    this.m_nAddTotalFileCount = strFilenames.Length;
                    int nCnt = 0;

                    foreach (string strFilePath in strFilenames)
                    {
                        this.m_nAddCurruntFileIndex = nCnt;
                        if (this.CheckFileBinCount(strFilenames.Length) == false)
                            break;
                        AddMediaFile(strFilePath, -1);
                        nCnt++;
                    }

                    this.StartOneThumbnail();
                }
            }
            else if (e.Data.GetDataPresent("VideoViewArea"))
            {
                DraggedData dragData = e.Data.GetData("VideoViewArea", true) as DraggedData;
                IList ilist = dragData.Data as IList;
                if (ilist != null)
                {
                    string[] strFilenames = new string[ilist.Count];

                    for (int i = 0; i < ilist.Count; i++)
                    {
                        strFilenames[i] = ilist[i] as string;
                    }

                    this.m_nAddTotalFileCount = strFilenames.Length;
                    int nCnt = 0;

                    foreach (string strFilePath in strFilenames)
                    {
                        this.m_nAddCurruntFileIndex = nCnt;
                        if (this.CheckFileBinCount(strFilenames.Length) == false)
                            break;
                        AddMediaFile(strFilePath, -1);
                        nCnt++;
                    }

                    this.StartOneThumbnail();
                }
            }

            else if (e.Data.GetDataPresent("MusicManager"))
            {
                string strMessage = Res.VEW_IVALID_FORMAT;
                WidgetEventAgent.MessageBoxPopup(this, strMessage);
            }

            e.Handled = true;
        }

        public void SettingProcess(SettingData settingData)
        {
            this.m_Setting = settingData;
            settingData.SaveData();
            this.TransSet.Trans_Time.Value = (double)m_Setting.lTransitionDuration;
			SetEditChanged(true);
        }

        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            SaveSettingCtrl saveSetting = new SaveSettingCtrl(this);
            saveSetting.settingData.SetData(this.m_Setting.nRatio, this.m_Setting.nQuality, this.m_Setting.bFlipVertical, this.m_Setting.lPictureDuration, this.m_Setting.lTransitionDuration,
                                            this.m_Setting.strOutFormat, this.m_Setting.lPreset, this.m_Setting.lFPS, this.m_Setting.bCustom, this.m_Setting.nOutWidth, this.m_Setting.nOutHeight);

            saveSetting.Visibility = Visibility.Visible;
            saveSetting.ShowWindow();
            MessageBoxFrame subFrameSetting = new MessageBoxFrame(saveSetting, Res.VEW_SETTING);
            saveSetting.SubFrameInstance = subFrameSetting;
            WidgetEventAgent.PopupSubFrame(this, subFrameSetting, true);
        }

        public void Endindicator()
        {
            this.ctrlPlayer.m_bShowIndicator = false;
            this.pnOverlay.Visibility = Visibility.Hidden;
            this.overlayLeft.Visibility = Visibility.Hidden;
            this.overlayRight.Visibility = Visibility.Hidden;
        }

        private void pnPlayerBackground_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.ctrlPlayer.m_bShowIndicator == true)
            {
                this.pnOverlay.Visibility = Visibility.Visible;
            }
        }

        private void pnPlayerBackground_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.ctrlPlayer.m_bShowIndicator == true)
            {
                this.pnOverlay.Visibility = Visibility.Hidden;
            }
        }

        private void btnUndo_Click(object sender, RoutedEventArgs e)
        {
            gridStroyBoard.StartUndo();
        }

        private void btnRedo_Click(object sender, RoutedEventArgs e)
        {
            gridStroyBoard.StartRedo();
        }

        private void TimeSlider_DragStarted(object sender, DragStartedEventArgs e)
        {
            //보정: 스냅포인터 우선할당
            SetThumbDragStart();
        }

        public void SetThumbDragStart()
        {
            m_bThumbDrag = true;
        }

        private void TimeSlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            //보정: 스냅포인터 우선할당, 보정 내용 GetPreview 내로 작성.
            SetThumbDragComplete();
        }

        public void SetThumbDragComplete()
        {
            double value = this.bgSlider.ActualWidth * this.TimeSlider.Value / this.TimeSlider.Maximum;

            ClipData retVal = GetPreviewRectClip(value, ref m_lPreviewStartGap);
            if (m_lPreviewStartGap > 0)
            {
                this.m_bPreviewDontMove = true;
            }

            if (retVal != null)
            {
                this.gridStroyBoard.SetCurrentClip(retVal);
                this.gridStroyBoard.m_PreviewSelectedClip = retVal;
                if (this.m_bRequestPreviewPlay) // 미리보기 타이머가 돌고 있으면
                {
                    if (this.gridStroyBoard.m_CurrentSelectedClip.Movie == true)
                    {
                        if (!gridStroyBoard.m_CurrentSelectedClip.Mute)
                        {
                            video.Volume = ctrlPlayer.GetElementVolume(gridStroyBoard.m_nAllVideoVolume);
                        }
                        else
                        {
                            video.Volume = 0;
                        }
                        video.Play();
                        imgPreview.Visibility = Visibility.Hidden;
                        this.video.Visibility = Visibility.Visible;
                    }
                    // 이미지
                    else
                    {
                        this.StartImageTimer();
                        imgPreview.Visibility = Visibility.Visible;
                        this.video.Visibility = Visibility.Hidden;
                    }

                    if (gridStroyBoard.m_lMusicLength > 0)
                    {
                        double backward = (this.TimeSlider.Value / gridStroyBoard.m_lMusicLength);
                        int aaa = Convert.ToInt32(Math.Floor(backward));
                        audio.MediaPosition = Convert.ToInt64((this.TimeSlider.Value - (gridStroyBoard.m_lMusicLength * aaa)) * 10000);
                    }
                }
            }

            m_bThumbDrag = false;
            //보정: 스냅포인터 우선할당 종료
        }

        public void SetThumbDragCompleteByPlayControl(long lCurrentTime)
        {
            ClipData retVal = GetPreviewClipValue(lCurrentTime, ref m_lPreviewStartGap);

            if (m_lPreviewStartGap > 0)
            {
                this.m_bPreviewDontMove = true;
#if TRACE
                Trace.WriteLine("StartDragCom\n");
#endif
            }

            if (retVal != null)
            {
                this.FileBin.ClearSelectedClip();
                retVal.Selected = true;
                this.gridStroyBoard.m_CurrentSelectedClip = retVal;
                this.ChangePreviewImage(retVal.Movie, retVal.Path, retVal.ImageSource);
                long nStime = gridStroyBoard.GetClipStartTime(retVal);
                ctrlPlayer.SetTotalTime(m_lTotalTime);
                ctrlPlayer.SetCurrentStartTimeNoVisual(nStime);

                this.TransitionPreview.CloseTransitionPreview();

                // 코드 추가, 복붙
                this.gridStroyBoard.m_PreviewSelectedClip = retVal;
                if (this.m_bRequestPreviewPlay) // 미리보기 타이머가 돌고 있으면
                {
                    if (this.gridStroyBoard.m_CurrentSelectedClip.Movie == true)
                    {
                        if (!gridStroyBoard.m_CurrentSelectedClip.Mute)
                        {
                            video.Volume = ctrlPlayer.GetElementVolume(gridStroyBoard.m_nAllVideoVolume);
                        }
                        else
                        {
                            video.Volume = 0;
                        }
                        video.Play();
                        imgPreview.Visibility = Visibility.Hidden;
                        this.video.Visibility = Visibility.Visible;
                    }
                    // 이미지
                    else
                    {
                        this.StartImageTimer();
                        imgPreview.Visibility = Visibility.Visible;
                        this.video.Visibility = Visibility.Hidden;
                    }

                    if (gridStroyBoard.m_lMusicLength > 0)
                    {
                        double backward = (this.TimeSlider.Value / gridStroyBoard.m_lMusicLength);
                        int aaa = Convert.ToInt32(Math.Floor(backward));
                        audio.MediaPosition = Convert.ToInt64((this.TimeSlider.Value - (gridStroyBoard.m_lMusicLength * aaa)) * 10000);
                    }
                }
            }

            m_bThumbDrag = false;
            //보정: 스냅포인터 우선할당 종료
        }

        private bool IsValidDevice(IDeviceConnection connection)
        {
            try
            {
                if (connection.TypeOfDevice == ConnectedDeviceType.AKernelBasedDevice)
                    return true;
                else
                    return true;        // MTP 에서도 mp3 모두 Open하기 위해서 True로 수정하였음
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
                return true;
            }
        }

        private void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            gridStroyBoard.m_bInVolumeTrack = false;
        }

        public void StartCancelEncoding()
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, Res.VEW_CANCEL_EXPORT, MessageBoxOption.YesNo);
            if (result == MessageBoxResult.Yes)
            {   // yes일때만 취소, cancel일때는 아무 일 없도록
                CancelEncoding();
            }
        }

        public void CancelEncoding()
        {
            bool bRet = false;

            if (ctrlPlayer.m_bEncoding == true)
            {
                bRet = ctrlPlayer.CloseSMV();

                // 현재 저장하려던 파일 삭제
                if (bRet == true)
                {
                    System.IO.FileInfo fSrc = new System.IO.FileInfo(this.m_strEncodingDestPath);
                    if (fSrc.Exists == true)
                        File.Delete(this.m_strEncodingDestPath);
                }
            }

            EncodingComplete(false);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Set Setting
            CancelEncoding();

            RegistryKey GetFileOpened = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget", true);
            if (GetFileOpened != null)
            {
                GetFileOpened.SetValue("OpenedFolder", this.m_strOpenedFolderPath);
                GetFileOpened.SetValue("SavedFolder", this.m_strSavedFolderPath);
                GetFileOpened.Close();
            }

            //FFDShow에서 TrayIcon 켜기
            if (this.m_bFFDShowTray == true)
            {
                RegistryKey GetFfdshow = Registry.CurrentUser.OpenSubKey("SOFTWARE\\GNU\\FFDShow", true);
                if (GetFfdshow != null)
                {
                    GetFfdshow.SetValue("TrayIcon", 1);
                    m_bFFDShowTray = false;
                    GetFfdshow.Close();
                }
            }

            if (this.m_bFFDShowAudioTray == true)
            {
                RegistryKey GetFfdshow = Registry.CurrentUser.OpenSubKey("SOFTWARE\\GNU\\FFDSHOW_AUDIO", true);
                if (GetFfdshow != null)
                {
                    GetFfdshow.SetValue("TrayIcon", 1);
                    m_bFFDShowAudioTray = true;
                    GetFfdshow.Close();
                }
            }

            this.video.MediaFailed -= new EventHandler<CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers.MediaFailedEventArgs>(this.video_MediaFailed);
            this._parent.MainSubFrame.SubFrameSkew -= new SubFrameEventHandler(MainSubFrame_Skew);
            this._parent.MainSubFrame.SubFrameMinimize -= new SubFrameEventHandler(MainSubFrame_Skew);
            this._parent.MainSubFrame.PreviewClose -= new FeedbackEventHandler(MainSubFrame_PreviewClose);
            SubFrame videoEditorWidget = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (videoEditorWidget != null)
            {
                videoEditorWidget.PreviewClose -= new FeedbackEventHandler(OnClosed);
                videoEditorWidget.SubFrameKeyDown -= new KeyEventHandler(MainSubFrame_PreviewKeyDown);
            }
            m_MainWindow = null;
            GC.Collect();
        }

        public void UserControl_KeyDown(object sender, KeyEventArgs e)
        {

        }

        public void SetEditChanged(bool bSet)
        {
            m_bEditChanged = bSet;
        }

        public void WriteLog(string strLog)
        {
        }

        private void MainSubFrame_PreviewClose(object sender, FeedbackEventArgs e)
        {
            RegistryKey GetFileOpened = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget", true);
            if (GetFileOpened != null)
            {
                GetFileOpened.SetValue("OpenedFolder", this.m_strOpenedFolderPath);
            }
            this._parent.MainSubFrame.PreviewClose -= new FeedbackEventHandler(MainSubFrame_PreviewClose);
        }

        private void MainSubFrame_Skew(object sender, SubFrameEventArgs e)
        {
            // 마지막으로 플레이 중이던 동영상 정지
            if (e.EventOption == "Skewed" || e.EventOption == "Minimize")
            {
                if (this.m_bRequestPreviewPlay)
                {
                    m_PlayTimer.Stop();

                    if (gridStroyBoard.m_CurrentSelectedClip.Movie)
                    {
                        this.video.Pause();
                        m_bVideoPlayed = true;
                    }
                    this.audio.Pause();
                }
                else
                {
                    if (this.ctrlPlayer.m_bPlaying)
                    {
                        this.video.Pause();
                        m_bVideoPlayed = true;
                    }
                }
            }
            else if (e.EventOption == "Normal" || e.EventOption == "Rollback")
            {
                if (this.m_bRequestPreviewPlay)
                {
                    if (this.m_bVideoPlayed == true)
                        this.video.Play();
                    m_PlayTimer.Start();
                    this.audio.Play();
                }
                else
                {
                    if (this.m_bVideoPlayed == true)
                        this.video.Play();
                }
                m_bVideoPlayed = false;
            }
        }

        public bool CheckDevicePath(string filePath)
        {
            IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
            if (deviceManagement != null && deviceManagement.DeviceList.Count > 0)
            {
                foreach (IDevice device in deviceManagement.DeviceList)
                {
                    if (device.DeviceConnectionList.Count > 0)
                    {
                        string HKEY_folder = string.Format("\\DeviceDB\\{0}", device.DeviceConnectionList[0].DeviceConnectionID);
                        string externaldrive = RegistryManager.GetData(HKEY_folder, "ENTIREDRIVE");

                        for (int i = 0; i < externaldrive.Length; i++)
                        {
                            // 장치에 드라이버가 없다면 false일것이며, 있을 경우 TRUE일 것
                            if (externaldrive.Substring(i, 1).Equals(filePath.Substring(0, 1)))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
