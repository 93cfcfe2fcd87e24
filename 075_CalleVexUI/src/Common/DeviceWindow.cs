/*
 * A WPF user control that lets the user browse a connected device's folder tree and pick files or
 * folders, in the manner of a file dialog. The constructor loads the device's root folders. A
 * subclass then passes its list view, two combo boxes and name box to ControlInit, which fills the
 * combos and hooks every handler. On Loaded, the selected filter becomes an extension dictionary
 * and the first root's children are listed asynchronously; when that job ends, the root is shown.
 * All navigation goes through SetCurrentFolder, which rebuilds the path entries in the drive
 * combo, filters the children and records history. Selection fills FileName, FileNames and the
 * name box; OnOK closes the hosting SubFrame with OK, and any other close clears both selections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.UI.Common
{
	// 보조창
    public class DeviceWindow : UserControl
	{
		#region Property

		// 파일 서비스
		IFileService_ _fileService;


        /// <summary>
        /// Set at the end of SetThumbnailView to the mode it just applied.
        /// </summary>
        public bool ThumbnailViewMode { get; set; }
		
		
		#endregion

		#region private method

		/// <summary>
		/// Resolves the file service into _fileService; on failure the error is shown in a message
		/// box and the field stays null.
		/// </summary>
		void GetServiceModules()//core service module 을 얻어온다.
		{
			try
			{
				// File Service
				this._fileService = ServiceManager.Resolve<IFileService_>();
			}
			catch (Exception exception)
			{
				MessageBox.Show("DeviceBrowserMainWindow(GetServiceModules) " + exception.Message);
			}
		}

        // DeviceUID를 가져옴
        private String GetDeviceUID()
        {
            // Reads the DEVICE_UID value from the registry key named after this connection's ID,
            // e.g. ID "X" gives the key "\DeviceDB\X".
            String deviceRegistry = String.Format("\\DeviceDB\\{0}", _connection.DeviceConnectionID);
            return RegistryManager.GetData(deviceRegistry, "DEVICE_UID");
        }

        /// <summary>
        /// 보안시계 설정을 처리함.
        /// </summary>
        private void SetSecureTime()
        {
            int ret = CalleVex.Services.FileServiceImpl.FileService_.SetSecureTime(_connection);

            // Success returns silently, and so does any failure code other than the two tested
            // next.
            if (ret != (int)ERRORCODE.S_OK)
            {
                // Only these two return codes ask the user to disconnect the device, reboot it and
                // try again.
                if(ret == -2000 ||
                    ret == -1997)
                {
                    WidgetEventAgent.MessageBoxPopup(this, "기기의 인증서를 업데이트 하였습니다.\r\n원활한 사용을 위해 장치 연결 해제하여 리부팅 후 다시 시도하시기 바랍니다.", MessageBoxOption.OK);
                }
            }
            
        }
		#endregion

		#region public & internal method

		// 파일필터 조건
		public string Filter
		{
			get { return _filter; }
			set
			{
				// Setting Filter rebuilds the file type combo at once. The string holds
				// "description|pattern" pairs, as parsed by FileFilterComboInit.
				_filter = value;
				FileFilterComboInit();
			}
		}

        public static string InitialDirectory { get ; set; }

		// 여러개의 파일을 선택할 수 있음.
		protected bool MultiSelect
		{
			get
			{
				// Any mode other than Single, Multiple included, reads as true.
				if (ui_lsvFileList.SelectionMode == SelectionMode.Single)
					return false;
				else
					return true;
			}
			set
			{
				// Extended allows Ctrl and Shift selection of several items.
				if (value)
					ui_lsvFileList.SelectionMode = SelectionMode.Extended;
				else
					ui_lsvFileList.SelectionMode = SelectionMode.Single;
			}
		}


		// 선택된 파일의 절대 경로를 반환함.(단수)
		public string FileName 
        {
            // Set to the picked item's full path in single-select mode. It is cleared to "" when
            // FolderSelectable and a folder is entered, and to null when the host closes without
            // OK.
            get;set;
        }

        // 선택된 파일들의 절대 경로를 반환함.(복수)
        public string[] FileNames
        {
            get
            {
                // Starts as an empty array from the constructor, is replaced only when a
                // multi-selection has at least one eligible item, and becomes null on cancel.
                return _fileNames;
            }
            set
            {
                _fileNames = value;
            }
        }


		// 폴더 선택 가능 여부
		public bool FolderSelectable
		{
			get
			{
				// When true, folders count as results, and double-clicking into a folder clears
				// the previous pick.
				return _folderSelectable;
			}
			set
			{
				_folderSelectable = value;
			}
		}


        // 폴더 선택 전용 가능 여부
        public bool OnlyFolderVisible
        {
            get
            {
                // When true, SetCurrentFolder lists folders only.
                return _onlyFolderVisible;
            }
            set
            {
                _onlyFolderVisible = value;
            }
        }


        // 컨트롤 초기화
        protected void ControlInit(ListView fileListView, ComboBox fileFilterCombo, ComboBox driveCombo, TextBox fileNameTextBox)
		{
			// The controls are stored first because both combo initializers below use these
			// fields. ControlInit must run before Loaded fires, since OnLoaded reads the filter
			// combo and the list view.
			ui_lsvFileList = fileListView;
			ui_cbFileType = fileFilterCombo;
			ui_cbDrive = driveCombo;
			ui_tbxFileName = fileNameTextBox;

			// Uses _rootFolder[0], which the constructor has already loaded.
			DeviceComboInit();
			FileFilterComboInit();
			// Starts in single selection; a subclass may switch to multi-select after this call.
			MultiSelect = false;

			ui_cbDrive.KeyDown += CbDrive_KeyDown;
			ui_cbDrive.DropDownClosed += CbDrive_DropDownClosed;

			ui_cbFileType.KeyDown += CbFileType_KeyDown;
			ui_cbFileType.DropDownClosed += CbFileType_DropDownClosed;

			ui_lsvFileList.PreviewMouseDoubleClick += LsvFileList_PreviewMouseDoubleClick;
			ui_lsvFileList.PreviewMouseDown += LsvFileList_PreviewMouseDown;
			ui_lsvFileList.SelectionChanged += LsvFileList_SelectionChanged;

			ui_tbxFileName.GotKeyboardFocus += TbxFileName_GotKeyboardFocus;
			ui_tbxFileName.LostKeyboardFocus += TbxFileName_LostKeyboardFocus;
            ui_tbxFileName.TextChanged += TbxFileName_TextChanged;

            // 팝업으로 사용될 때 윈도우가 닫힐 때의 이벤트
            this.Loaded += OnLoaded;
        }

		#endregion

		#region Member

		// 연결된 디바이스
		public IDeviceConnection _connection;

		// 디바이스 루트 폴더
		protected ObservableCollection<IFolder_> _rootFolder;

		// 파일 필터 사전
		protected Dictionary<string, string> _fileFilterDictionary;

		/// <summary>
		/// Raw filter string; only the Filter property writes it.
		/// </summary>
		string _filter;

		bool _onlyFolderVisible;

		bool _folderSelectable;

		string[] _fileNames;

		// 현재 폴더
		protected IFolder_ _currentFolderInfo;

		/// <summary>
		/// These four controls are supplied by the subclass through ControlInit and stay null until
		/// then.
		/// </summary>
		ListView ui_lsvFileList;
		ComboBox ui_cbFileType;
		ComboBox ui_cbDrive;
		TextBox ui_tbxFileName;

		/// <summary>
		/// Display name of the root drive, taken from the first root folder.
		/// </summary>
		string _driveName = "";


		// fileName이 입력되는지 확인
		protected bool _textInputed = false;

		// keyboard 입력을 위해
		bool _keyInputed = false;



		// 폴더 히스토리(forward, back)
		protected HistoryList<IFolder_> _folderHistory = new HistoryList<IFolder_>();

		#endregion

		#region constructor
		
		/// <summary>
		/// 디바이스 파일 윈도우 생성자
		/// </summary>
        /// <param name="connection">연결된 디바이스</param>
		public DeviceWindow(IDeviceConnection connection)
		{
			// An empty array rather than null, so FileNames can be read safely before any
			// selection is made.
			_fileNames = new string[0];

			_connection = connection;
			// DeviceComboInit, OnLoaded's listing callback and both SearchFolder overloads index
			// [0] here, so they expect at least one root entry.
			_rootFolder = CalleVex.Services.FileServiceImpl.FileService_.RootFolder(_connection);
						
		}

		#endregion

		#region control initialize

		// 장치 콤보 반환
		void DeviceComboInit()
		{
			// Leaves a single combo entry for the root drive at indent 0. SetCurrentFolder later
			// appends the path segments after it at higher indents.
			ui_cbDrive.Items.Clear();
			DeviceDrive_ drive = _rootFolder[0] as DeviceDrive_;
            _driveName = drive.DisplayName;

            // Inserting at Items.Count appends to the end.
            ui_cbDrive.Items.Insert(ui_cbDrive.Items.Count, new DeviceComboData(_driveName, _rootFolder[0].FullPath, 0));

        }


        /// <summary>
        /// Drive/CD-DVD ROM/Network Drive/External Storage 중 하나를 반환한다.
        /// </summary>
        string GetDriveTypeString(DriveType driveType)
        {
            // Maps a drive type to a localized label; any other type falls back to the enum name,
            // e.g. DriveType.Ram gives "Ram".
            string result = "";

            switch (driveType)
            {
                case DriveType.Fixed:
                    result = Res.CMN_LocalDisk;
                    break;
                case DriveType.CDRom:
                    result = Res.CMN_CDDVDROM;
                    break;
                case DriveType.Network:
                    result = Res.CMN_NetworkDrive;
                    break;
                case DriveType.Removable:
                    result = Res.DLS_EXTERNAL_MEMORY;
                    break;

                default:
                    result = driveType.ToString();
                    break;
            }

            return result;
        }

        protected void Sort(string header, ListSortDirection direction)
        {
            // The default view of the ObservableCollection that SetCurrentFolder assigns is a
            // ListCollectionView. The header text is compared with the localized column names, and
            // any other header leaves the sort unchanged.
            ListCollectionView lcv =
              (ListCollectionView)CollectionViewSource.GetDefaultView(ui_lsvFileList.ItemsSource);

            if ((header == Res.CMN_Name) && (lcv != null))
            {
                lcv.CustomSort = new FileInfoFileNameSort(direction);
            }
            else if ((header == Res.CMN_CreationTime) && (lcv != null))
            {
                lcv.CustomSort = new FileInfoTimeSort(FileInfoTimeSort.TimeType.Creation, direction);
            }
        }

		// 파일 포맷(확장자) 콤보 반환
		void FileFilterComboInit()
		{
			// Example: "Images|*.jpg;*.png|All|*.*" splits into 4 parts and yields two entries,
			// ("Images", "*.JPG;*.PNG") and ("All", "*.*"). An odd trailing part is ignored
			// because of the i + 1 < Length test.
			ui_cbFileType.Items.Clear();

			FileFilterComboData fileFilterComboData = null;

			if (Filter != null && Filter.Length > 0)
			{
				string[] strFilter = Filter.Split('|');

				if (strFilter.Length >= 2)
				{
					for (int i = 0; i + 1 < strFilter.Length; i += 2)
					{
						// An empty description ends parsing, so any pairs after it are dropped.
						if (strFilter[i].Length <= 0)
							break;

						fileFilterComboData = new FileFilterComboData(strFilter[i], strFilter[i + 1].ToUpper());
						ui_cbFileType.Items.Insert(ui_cbFileType.Items.Count, fileFilterComboData);
					}
				}
			}

			ui_cbFileType.SelectedIndex = 0;
		}

		// 파일 포맷(확장자) 사전 반환
		Dictionary<string, string> GetFileFilterDIctionary(FileFilterComboData selectedComboData)
		{
			// Keys are uppercase extensions with the dot; the "O" value is only a marker, and
			// membership is what counts. A null result means no filtering, which is what
			// SetCurrentFolder expects for "*.*".
			Dictionary<string, string> fileFilterDictionary = new Dictionary<string, string>();

			foreach (string ext in GetFileFilterArray(selectedComboData))
			{
				fileFilterDictionary[ext] = "O";
			}

			return fileFilterDictionary.Count == 0 ? null : fileFilterDictionary;
		}

		/// <summary>
		/// The dictionary is built from this array; here no filter gives an empty array instead of
		/// null, and duplicates are kept.
		/// </summary>
		public string[] GetFileFilterArray(FileFilterComboData selectedComboData)
		{
			// Example: "*.jpg;*.JPEG;readme" gives ".JPG" and ".JPEG"; "readme" has no dot and is
			// dropped. Only the exact pattern "*.*" means no filter, so "*.*;*.txt" gives ".*" and
			// ".TXT".
			List<string> extentionList = new List<string>();

			if (selectedComboData != null && selectedComboData.Extention.Length > 0 && selectedComboData.Extention != "*.*")
			{
				char[] charSep = new char[] { ';' };

				string[] allExts = selectedComboData.Extention.Split(charSep, StringSplitOptions.RemoveEmptyEntries);

				int dotPosition;
				string ext;

				foreach (string strFilterExt in allExts)
				{
					// LastIndexOf keeps only the final extension, so "*.tar.gz" gives ".GZ".
					dotPosition = strFilterExt.LastIndexOf(".");
					ext = (dotPosition >= 0) ? strFilterExt.Substring(dotPosition) : "";

					if (ext.Length > 0)
					{
						extentionList.Add(ext.ToUpper());
					}
				}
			}

			return extentionList.ToArray();
		}

		#endregion

		#region thread async job end handling


		// 컨트롤이 로드될 때 호출되는 메소드
		void OnLoaded(object sender, RoutedEventArgs args)
		{
			// Uses the entry that FileFilterComboInit selected, normally index 0, as the starting
			// filter.
			FileFilterComboData selectedComboData = ui_cbFileType.SelectedItem as FileFilterComboData;
			_fileFilterDictionary = GetFileFilterDIctionary(selectedComboData);


            //팝업으로 사용될 때 윈도우가 닫힐 때의 이벤트
            SubFrame subFrame = (SubFrame)this.GetValue((DependencyProperty)DependencyProperties.MainSubFrameProperty);

            // The SubFrame is null when the control is not hosted as a popup, and then no close
            // handling is hooked.
            if (subFrame != null)
            {
                subFrame.Closed += SubFrame_Closed;
            }


            // 드라이브 비동기 리스팅
            if (_rootFolder.Count > 0)
			{
				// JobEnd is hooked on the job that ListChild hands back, before Begin starts it,
				// so the end of the listing cannot be missed.
				IFileJob_ fileJob = new FileJob_();

				_rootFolder[0].ListChild(ref fileJob);
				fileJob.JobEnd += DriveListingfileJob_JobEnd;
				fileJob.Begin();
			}

			// ListView StackPanel의 back colored
			Grid grdListViewBG = VisualTreeSearch.GetDescendantByName(ui_lsvFileList,"ui_grdListViewBG") as Grid;

			// The background is tinted only when the list view's template holds a grid with this
			// name.
			if (grdListViewBG != null)
			{
				grdListViewBG.Background = FindResource("ListRowBackground") as Brush;
			}
		}

		// 드라이브 비동기 리스팅 끝
		void DriveListingfileJob_JobEnd(object sender, JobEndEventArgs e)
		{
            // Shows the root once its children are listed, without adding it to history.
            SetCurrentFolder(_rootFolder[0], _fileFilterDictionary, false);
		}

        void SubFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // The host is read again at close time instead of relying on the instance hooked in
            // OnLoaded.
            SubFrame subframe = (SubFrame)this.GetValue((DependencyProperty)DependencyProperties.MainSubFrameProperty);

            if (subframe != null)
            {
                MessageBoxFrame messageBox = (subframe as MessageBoxFrame);
                // A SubFrame that is not a MessageBoxFrame keeps the selection. Any close other
                // than OK clears both selections to null, which is
                // how callers detect cancel.
                if (messageBox != null && messageBox.ReturnMessageBoxResult != MessageBoxResult.OK)
                {
                    FileName = null;
                    FileNames = null;
                }
            }
        }

		#endregion

		#region Control Event

		
		
		// 디바이스 콤보 박스

        protected void CbDrive_DropDownClosed(object sender, EventArgs e)
        {
            // Picking a path entry navigates to its folder. If that fails, the view returns to the
            // history's current folder so the combo and the list match again.
            DeviceComboData comboData = ui_cbDrive.SelectedItem as DeviceComboData;

            if (comboData != null && SetCurrentFolder(comboData.FullPath, _fileFilterDictionary, true) == false)
            {
                SetCurrentFolder(_folderHistory.Current, _fileFilterDictionary, true);
            }
        }

        protected void CbDrive_KeyDown(object sender, KeyEventArgs e)
		{
			// Return applies the keyboard-selected entry the same way closing the dropdown does.
			if (e.Key == Key.Return)
			{
                DeviceComboData comboData = ui_cbDrive.SelectedItem as DeviceComboData;

                if (comboData != null && SetCurrentFolder(comboData.FullPath, _fileFilterDictionary, true) == false)
                {
                    SetCurrentFolder(_folderHistory.Current, _fileFilterDictionary, true);
                }
			}
		}

        protected void CbFileType_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// Rebuilds the filter from the chosen entry and relists the folder named by the
				// selected path entry, without adding history because the folder has not changed.
				FileFilterComboData selectedComboData = ui_cbFileType.SelectedItem as FileFilterComboData;
				_fileFilterDictionary = GetFileFilterDIctionary(selectedComboData);

                DeviceComboData comboData = ui_cbDrive.SelectedItem as DeviceComboData;

                if (comboData != null)
                {
                    SetCurrentFolder(comboData.FullPath, _fileFilterDictionary, false);
                }
			}
		}

        protected void CbFileType_DropDownClosed(object sender, EventArgs e)
        {
            // Same as the Return handling above: rebuild the filter and relist the current path
            // entry without adding history.
            FileFilterComboData selectedComboData = ui_cbFileType.SelectedItem as FileFilterComboData;
            _fileFilterDictionary = GetFileFilterDIctionary(selectedComboData);

            DeviceComboData comboData = ui_cbDrive.SelectedItem as DeviceComboData;

            if (comboData != null)
            {
                SetCurrentFolder(comboData.FullPath, _fileFilterDictionary, false);
            }
        }

        protected void LsvFileList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

		// 파일 리스트 박스
		protected void LsvFileList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
            // The item under the pointer is found by hit-testing rather than by reading
            // SelectedItem.
            IFileSystemObject_ destFolderInfo = null;

			if (e.ButtonState == e.LeftButton)
			{
				ListView listView = sender as ListView;

				if (listView == null)
				{
					return;
				}

				ListViewItem itemContainer =
					VisualTreeSearch.TryFindFromPoint<ListViewItem>(listView, e.GetPosition(listView));

				if (itemContainer == null)
				{
					return;
				}

                destFolderInfo = listView.ItemContainerGenerator.ItemFromContainer(itemContainer) as IFileSystemObject_;

				if (destFolderInfo != null)
				{
					// A folder is entered and added to history. A file runs OnOK, which confirms
					// the pick that SelectionChanged has already stored.
					if (destFolderInfo.FileType == (int)DevFileServiceLib.FileType.FOLDER)
					{
						if (FolderSelectable)
						{
							// Entering a folder clears any earlier pick, so OK does not return the
							// folder just opened, which the first click had stored.
							ui_tbxFileName.Text = "";
							_textInputed = false;

							FileName = "";
							FileNames = new string[0];
						}

						SetCurrentFolder(destFolderInfo.FullPath, _fileFilterDictionary, true);
					}
					else
					{
                        OnOK();
					}
				}
			}
		}

		protected void LsvFileList_SelectionChanged(object sender, SelectionChangedEventArgs args)
		{
			// Collects the full paths of eligible items, which are files, or any item when
			// FolderSelectable. Example: selecting a.txt and b.txt gives both paths in FileNames
			// and the text "a.txt" "b.txt" , each name quoted and followed by a space; a single
			// selected item shows its bare name.
			if (MultiSelect)
			{
				List<string> textBoxFileNameList = new List<string>();

				for (int i = 0; i < ui_lsvFileList.SelectedItems.Count; i++)
				{
					IFileSystemObject_ folderInfo = ui_lsvFileList.SelectedItems[i] as IFileSystemObject_;

					if (folderInfo != null)
					{
						if (FolderSelectable || folderInfo.FileType != (int)DevFileServiceLib.FileType.FOLDER)
						{
							// Marks the box text as coming from the selection rather than from
							// typing.
							_textInputed = false;

							textBoxFileNameList.Add(folderInfo.FullPath);

							// With one selected item the box shows its bare name. With several,
							// the eligible names are listed in quotes.
							if (ui_lsvFileList.SelectedItems.Count == 1)
								ui_tbxFileName.Text = folderInfo.Name;
							else
								ui_tbxFileName.Text = (textBoxFileNameList.Count == 1 ? "" : ui_tbxFileName.Text) + "\"" + folderInfo.Name + "\" ";
						}
					}
				}

				// If nothing eligible is selected, the previous FileNames is kept instead of being
				// cleared.
				if (textBoxFileNameList.Count > 0)
				{
					FileNames = textBoxFileNameList.ToArray();
				}
			}
			else
			{
				IFileSystemObject_ folderInfo = ui_lsvFileList.SelectedItem as IFileSystemObject_;

				if (folderInfo != null)
				{
					// A folder is stored only when FolderSelectable. Otherwise its name is shown
					// but FileName keeps its previous value.
					if (FolderSelectable || folderInfo.FileType == (int)DevFileServiceLib.FileType.FILE)
					{
						_textInputed = false;
						FileName = folderInfo.FullPath;
						ui_tbxFileName.Text = folderInfo.Name;
					}
                    else
                    {
                        ui_tbxFileName.Text = folderInfo.Name;
                    }
				}
			}
		}

		
		// 파일 이름 입력 박스

        private void TbxFileName_TextChanged(object sender, TextChangedEventArgs args)
        {
            // Text counts as typed only while the box has keyboard focus, so updates made by
            // SelectionChanged while the list has focus leave _textInputed false.
            if (_keyInputed)
            {
                _textInputed = true;
            }
        }

        protected void TbxFileName_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            // On focus, the quoted list of names is cleared so a new name can be typed, unless the
            // user had already typed one.
            if (MultiSelect && ui_lsvFileList.SelectedItems.Count > 1 && _textInputed == false)
            {
                ui_tbxFileName.Text = "";
            }

            _keyInputed = true;
        }

        protected void TbxFileName_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            _keyInputed = false;
        }


		#endregion

		#region command


        // 플러그인에서 추가 조건 검사가 필요한 경우, 이 함수를 override해서 확인 필요
        protected virtual bool PrepareOK()
        {
            // By default OK is always allowed; overrides can veto it by returning false.
            return true;
        }

        /// <summary>
        /// 장치 내 파일의 복사본을 임시 폴더에 만드는 역할을 위한 함수.
        /// </summary>
        /// <param name="file">복사할 대상 파일 정보.(get: IFile_.FileInfo, IFsObject_.DetailFileInfo)</param>
        /// <returns>로컬 PC에 저장된 복사본 파일 이름.</returns>
        public string CopyToLocalTemp(IFileSystemObject_ file)
        {
            // Copies a device file into the user's temp folder and blocks until the copy ends or
            // the wait limit passes.
            string tempFileName = string.Empty;

            // 복사 대상의 타입이 파일인지 확인
            if (file is IFile_)
            {
                /* 복사할 폴더에 대한 가공
                 * d:\tmp 형태의 폴더가 만들어져 있다면 d:가 ParentPath, tmp는 FolderName으로 구분됨.
                 */
                string tempFolderPath = Path.GetTempPath().TrimEnd(@"\".ToCharArray());
                // Splits the temp path into parent and folder name, e.g. "C:\Temp\Work\" is
                // trimmed to "C:\Temp\Work", giving parent "C:\Temp" and name "Work".
                string parentPath = tempFolderPath.Substring(0, tempFolderPath.LastIndexOf(@"\"));
                string folderName = tempFolderPath.Substring(tempFolderPath.LastIndexOf(@"\") + 1);

                LocalFolder_ destFolder = CalleVex.Services.FileServiceImpl.FileService_.CreateLocalFolderNode(parentPath, folderName);
                IFileJob_ fileJob = new FileJob_();

                file.CopyTo(destFolder, ref fileJob);
                // Hooked before Begin. The handler builds the result path from the temp folder and
                // the file name, and sets the IsJobDone flag that WaitFunc polls.
                fileJob.JobEnd += new EventHandler<JobEndEventArgs>((obj, jobE) =>
                {
                    tempFileName = tempFolderPath + @"\" + file.Name;
                    (obj as FileJob_).IsJobDone = true;
                });
                fileJob.Begin();

                // 비동기로 처리하기 때문에 완료될 때까지 동기로 유지시키는 부분을 추가.
                WaitFunc(fileJob);
            }

            // Empty when the object is not an IFile_ or when JobEnd has not fired by the time
            // WaitFunc returns.
            return tempFileName;
        }

        // fileJob이 대기 횟수 안에 끝나면 True 리턴, 끝나지 않으면 False 리턴
        private bool WaitFunc(IFileJob_ fileJob)
        {
            // Polls IsJobDone up to 1000 times. Each miss runs a 100 ms sleep through the
            // dispatcher at ApplicationIdle priority, which lets pending higher-priority
            // dispatcher work run first, so the wait lasts at most about 1000 × 100 ms = 100 s.
            // The job must be a FileJob_ for the cast to succeed.
            long waitTime = 1000;

            for (int i = 0; i < waitTime; i++)
            {
                if ((fileJob as FileJob_).IsJobDone)
                {
                    // After completion there is one more 100 ms pause before returning true.
                    Thread.Sleep(100);
                    return true;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                        new Action(() =>
                        {
                            Thread.Sleep(100);
                        }
                    ));               
                }
            }

            return false;           // 대기 시간 동안 끝나지 않음.
        }

        protected virtual void OnOK()
        {
            // 클릭했을 때 실행될 수 있는 지 검사(플러그인에서 처리 필요.)
            if(PrepareOK() == false)
                return;
            
            // The hosting SubFrame is found through the attached MainSubFrame property.
            SubFrame subframe = (SubFrame)this.GetValue((DependencyProperty)DependencyProperties.MainSubFrameProperty);

            if (subframe != null)
            {

                MessageBoxFrame messageBox = subframe as MessageBoxFrame;
                if (messageBox != null)
                {
                    // The OK result is set before Close, because SubFrame_Closed reads it and
                    // clears the selection for any other result.
                    messageBox.ReturnMessageBoxResult = System.Windows.MessageBoxResult.OK;
                }
                
                subframe.Close();
            }
            
        }

		#endregion


        protected void SetThumbnailView(bool isThumbnailView)
        {
            if (isThumbnailView)
            {
                // Thumbnail mode swaps in the wrap panel and the card item style, disables
                // horizontal scrolling and hides the column header. With horizontal scrolling
                // disabled, items are measured to the view width, so the wrap panel wraps rows.
                ui_lsvFileList.ItemsPanel = FindResource("ui_tplWrapPanel") as ItemsPanelTemplate;
                ui_lsvFileList.ItemContainerStyle = FindResource("ui_stlFileWindowThumbnailView") as Style;

                // 배질 아이템뷰 등록
                Grid grdListViewBG = ui_lsvFileList.Template.FindName("ui_grdListViewBG", ui_lsvFileList) as Grid;

                if (grdListViewBG != null)
                {
                    grdListViewBG.Background = FindResource("ListRowBackground") as Brush;
                }

                ScrollViewer scvTemplate = VisualTreeSearch.GetDescendantByName(ui_lsvFileList, "ui_scvTemplate") as ScrollViewer;

                if (scvTemplate != null)
                {
                    scvTemplate.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }

                // Hidden Header Row
                GridViewHeaderRowPresenter grvhrpHeader =
                    VisualTreeSearch.GetDescendantByType(ui_lsvFileList, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;

                if (grvhrpHeader != null)
                {
                    grvhrpHeader.Visibility = Visibility.Collapsed;
                }

            }
            else
            {
                // List mode restores the stack panel, the default item style, the list background,
                // automatic horizontal scrolling and the header. Before ControlInit supplies the
                // list view, only ThumbnailViewMode changes.
                if (ui_lsvFileList != null)
                {
                    ui_lsvFileList.ItemsPanel = FindResource("ui_tplStackPanel") as ItemsPanelTemplate;
                    ui_lsvFileList.ItemContainerStyle = FindResource("ui_stlLviDefault") as Style;

                    // 배질 아이템뷰 제거.
                    Grid grdListViewBG = VisualTreeSearch.GetDescendantByName(ui_lsvFileList, "ui_grdListViewBG") as Grid;

                    if (grdListViewBG != null)
                    {
                        grdListViewBG.Background = FindResource("ui_brsListViewBg") as Brush;
                    }

                    ScrollViewer scvTemplate = VisualTreeSearch.GetDescendantByName(ui_lsvFileList, "ui_scvTemplate") as ScrollViewer;

                    if (scvTemplate != null)
                    {
                        scvTemplate.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                    }

                    // Show Header
                    GridViewHeaderRowPresenter grvhrpHeader =
                        VisualTreeSearch.GetDescendantByType(ui_lsvFileList, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;

                    if (grvhrpHeader != null)
                    {
                        grvhrpHeader.Visibility = Visibility.Visible;
                    }

                }
            }
            ThumbnailViewMode = isThumbnailView;
        }

		protected virtual bool SetCurrentFolder(IFolder_ folder, Dictionary<string, string> fileFilterDictionary, bool addHistory)
		{
			// Stays null when folder is null, which leads to the false return at the end.
			IFileSystemObject_[] fsObjects = null;
			string[] pathPartSelectedFolder = null;

			if (folder != null)
			{
				char[] charSep = new char[] { '\\' };
				pathPartSelectedFolder = folder.FullPath.Split(charSep, StringSplitOptions.RemoveEmptyEntries);

				// The child list is copied into an array, and a folder that is missing or denied
				// shows a warning and returns false before the combo, the list or the history
				// change.
				fsObjects = new IFileSystemObject_[folder.ChildList.Count];

                try
                {
                    folder.ChildList.CopyTo(fsObjects, 0);

                }
                catch (System.IO.IOException)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING
                                               , Res.CMN_MSG_NoFolder, Res.CMN_Warning, MessageBoxOption.OK);
                    return false;
                }
                catch (System.UnauthorizedAccessException)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING
                                               , Res.CMN_MSG_UnauthFolder, Res.CMN_Warning, MessageBoxOption.OK);
                    return false;
                }

				try
				{
					int startIndex = 0;
					// Index 0 is the root entry (indent 0); removing every entry with a greater
					// indent leaves only the root.
					DeviceComboData comboData = ui_cbDrive.Items[startIndex] as DeviceComboData;

					// i advances only when nothing is removed, because RemoveAt shifts the later
					// items down.
					for (int i = 0; i < ui_cbDrive.Items.Count; )
					{
						DeviceComboData comboCheckData = ui_cbDrive.Items[i] as DeviceComboData;

						if (comboCheckData != null && comboCheckData.Indent > comboData.Indent)
						{
							ui_cbDrive.Items.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}

					// Example: FullPath "\Root\A\B" splits into ["Root","A","B"]. Entry "A" (path
					// "Root\A", indent 1) is inserted at index 1 and entry "B" ("Root\A\B", indent
					// 2) at index 2, then SelectedIndex becomes 0 + 3 - 1 = 2. SearchFolder
					// ignores leading backslashes, so these paths without one still resolve.
					for (int idx = 1; idx < pathPartSelectedFolder.Length; idx++)
					{
						try
						{
							string folderDrive = pathPartSelectedFolder[0];

							for (int i = 1; i <= idx; i++)
							{
								folderDrive += "\\" + pathPartSelectedFolder[i];
							}

							DeviceComboData folderCombo =
								new DeviceComboData(pathPartSelectedFolder[idx], folderDrive, comboData.Indent + idx);
							ui_cbDrive.Items.Insert(startIndex + idx, folderCombo);
						}
						catch (Exception ex)
						{
							// If an insert fails, the deeper segments are left out and the path
							// entries stop partway.
							OBRARENLogger.Log("driveComboIdx insert failed");
							OBRARENLogger.Log(ex.ToString());
							break;
						}
					}

					ui_cbDrive.SelectedIndex = startIndex + pathPartSelectedFolder.Length - 1;

					// The current folder is updated only after the path entries have been rebuilt.
					_currentFolderInfo = folder;
				}
				catch (Exception ex)
				{
					OBRARENLogger.Log("Folder Select failed");
					OBRARENLogger.Log(ex.ToString());
					return false;
				}
			}

			if (fsObjects != null)
			{
				// History grows only when a listing succeeds and the caller asks for it.
				if (addHistory)
				{
					_folderHistory.Add(folder);
				}

                ObservableCollection<IFileSystemObject_> fsObjectList = new ObservableCollection<IFileSystemObject_>();

                // Hidden objects are always skipped, and non-folders are skipped in folder-only
                // mode. A file is shown when no filter is set or when the uppercased text from its
                // last dot matches a key. Example: "\Root\pic.jpg" gives ".JPG", which passes
                // {".JPG"}, while "\Root\notes" has no dot, gives "", and is skipped. Folders
                // never go through the extension test.
                foreach (IFileSystemObject_ fsObject in fsObjects)
                {
                    if (OnlyFolderVisible && fsObject.FileType != (int)DevFileServiceLib.FileType.FOLDER)
                    {
                        continue;
                    }

                    if (fsObject.FileInfo.IsHidden == false)
                    {
                        int extPosition = fsObject.FullPath.LastIndexOf(".");
                        string extentionPart = (extPosition >= 0) ? fsObject.FullPath.Substring(extPosition).ToUpper() : "";
                        string filterValue;

                        if (fsObject.FileType != (int)DevFileServiceLib.FileType.FILE || fileFilterDictionary == null || fileFilterDictionary.TryGetValue(extentionPart, out filterValue) == true)
                        {
                            fsObjectList.Add(fsObject);
                        }
                    }
                }

                // A new collection is created on each call, so its default view is new as well and
                // any CustomSort set by Sort does not carry over.
                ui_lsvFileList.ItemsSource = fsObjectList;

				try
				{
					// Scrolls the list back to the top by walking its template: the first child is
					// a Decorator whose Grid child holds the ScrollViewer. Failures here are
					// swallowed so the listing still returns true.
					Decorator decorator = VisualTreeHelper.GetChild(ui_lsvFileList, 0) as Decorator;
					Grid grdListViewBG = decorator.Child as Grid;

					if (grdListViewBG != null)
					{
						for (int grdListViewBGChildIdx = 0;
							 grdListViewBGChildIdx < VisualTreeHelper.GetChildrenCount(grdListViewBG);
							 grdListViewBGChildIdx++)
						{
							DependencyObject dpObj = VisualTreeHelper.GetChild(grdListViewBG, grdListViewBGChildIdx);
							ScrollViewer scvTemplate = dpObj as ScrollViewer;

							if (scvTemplate != null)
							{
								scvTemplate.ScrollToTop();
							}
						}
					}
				}
				catch (Exception)
				{ }

				return true;
			}

			return false;
		}

		protected bool SetCurrentFolder(string fullPath, Dictionary<string, string> fileFilterDictionary, bool addHistory)
		{
			// Resolves the path from the first root. If it cannot be found, the view falls back to
			// the first path entry (the root), and that move is added to history.
			if (fullPath == null)
			{
				return false;
			}

			IFolder_ destFolder = null;
            destFolder = this.SearchFolder(_rootFolder[0], fullPath);

			if (destFolder == null)
			{
				DeviceComboData comboData = ui_cbDrive.Items[0] as DeviceComboData;

				if (comboData != null)
				{
					return SetCurrentFolder(comboData.FullPath, _fileFilterDictionary, true);
				}

				return false;
			}

			return (SetCurrentFolder(destFolder, fileFilterDictionary, addHistory));
		}


		protected IFolder_ SearchFolder(string searchFullPath)
		{
			// Null or empty input gives null here, while the two-argument overload maps "" to the
			// root.
			if (searchFullPath == null || searchFullPath.Length == 0)
			{
				return null;
			}

			return (SearchFolder(_rootFolder[0], searchFullPath));
		}


        protected IFolder_ SearchFolder(IFolder_ folder, string searchFullPath)
		{
			if (searchFullPath == null)
			{
				return null;
			}

			// An empty path means the first root folder.
			if (searchFullPath == "")
			{
				return _rootFolder[0];
			}

			// The match ignores case and leading or trailing backslashes, so "\ROOT\A\" matches
			// "Root\A".
			string folderFullPathString = folder.FullPath.ToUpper().TrimEnd('\\');
			string folderSearcher = folderFullPathString.TrimStart('\\');
			string searchFullPathString = searchFullPath.ToUpper().TrimEnd('\\');
			string searchFocus = searchFullPathString.TrimStart('\\');

			if (folderSearcher == searchFocus)
			{
				return folder;
			}

			// Descends one level at a time, matching the search segment whose index equals the
			// current folder's depth. Example: from "Root" (1 part), searching "Root\A\B" looks
			// for child "A" (part 1), then from "Root\A" (2 parts) looks for "B". It reads only
			// ChildList as already loaded and starts no listing job.
			char[] charSep = new char[] { '\\' };
			string[] pathPartSearch = searchFullPath.Split(charSep, StringSplitOptions.RemoveEmptyEntries);
			string[] pathPartSelectedFolder = folder.FullPath.Split(charSep, StringSplitOptions.RemoveEmptyEntries);

			foreach (IFileSystemObject_ fsObject in folder.ChildList)
			{
				if (fsObject.FileType == (int)DevFileServiceLib.FileType.FOLDER)
				{
					IFolder_ childFolder = fsObject as IFolder_;

					if (childFolder != null && childFolder.Name.ToUpper() == pathPartSearch[pathPartSelectedFolder.Length].ToUpper())
					{
						// If one matching child leads nowhere, the loop keeps trying later
						// siblings with the same name.
						IFolder_ descendentFolder = SearchFolder(childFolder, searchFullPath);
						
						if (descendentFolder != null)
						{
							return descendentFolder;
						}
					}
				}
			}

			// Null when no child folder on the path matches.
			return null;
		}
	}


}
