/*
 * Provides a file-browser panel for one device: a folder tree built from every browsable
 * connection of the device, a file list, and a subscription check that decides whether the device
 * may be used. The constructor collects root folders from each connection into one observable list
 * bound to the tree, wires the tree, list, search, address-bar and history-button events, and
 * reads the device UID from the registry. LoginCheck returns an ActivateState without any prompt,
 * while LoginPopup may show a login frame and then calls RegisterDevice. RegisterDevice confirms
 * with the user, registers through ContainerPlugin and parses the XML reply. Refresh reloads the
 * selected folder, and RefreshExternalMemory rebuilds the tree when a sync-start result event
 * arrives for this device.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;

using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using System.Windows.Data;

using StorePluginLib;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.Web;



using System.Xml;

using System.Threading;



namespace CalleVex.MainStage.DeviceBrowser
{

	public partial class DeviceBrowserMainWindow : UserControl
    {
		/// <summary>
		/// Activation result written by LoginPopup and RegisterDevice; LoginCheck returns its state
		/// instead of storing it here.
		/// </summary>
		ActivateState _ActivateDevice;
		/// <summary>
		/// Read once in the constructor through GetDeviceUID; LoginCheck treats an empty value as a
		/// device without subscription support.
		/// </summary>
		string _deviceUID;

		double _freeSpace;

		string _currentDir = "";
		/// <summary>
		/// Acts only on ASYNC_RUN_SYNCSTART_RESULT events addressed to this window type, and then
		/// only when the event's device is the same object as this window's device. Other browser
		/// windows therefore ignore results that belong to other devices.
		/// </summary>
		public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
		{
			if (args.Destination == WidgetEventDestination.DeviceBrowserMainWindow && args.EventName == WidgetEventName.ASYNC_RUN_SYNCSTART_RESULT)
			{
                RefreshDeviceBrowserArgs devBrowseArgs = args as RefreshDeviceBrowserArgs;
				if(devBrowseArgs.Device == _device)
				{
					// Rebuilds the whole tree, because the sync may have added or removed storage
					// volumes.
					RefreshExternalMemory(devBrowseArgs.IsAddable);
				}
			}
		}

		private string _lastcreatedfolder = "";

		/// <summary>
		/// Builds the registry key from the connection ID and reads its DEVICE_UID value. For
		/// example, connection ID 3 gives the key \DeviceDB\3.
		/// </summary>
		private string GetDeviceUID()
		{
			string registryPath = string.Format(@"\DeviceDB\{0}", _connection.DeviceConnectionID);
			string deviceUID = CalleVex.Common.Util.RegistryManager.GetData(registryPath, "DEVICE_UID");

			return deviceUID;
		}

		/// <summary>
		/// Pushes secure time to the device. A zero code means success. Only the codes -2000 and
		/// -1997 show a message box asking the user to disconnect and reboot; any other non-zero
		/// code is ignored.
		/// </summary>
		private void SetSecureTime()
		{
			int errorCode = FileService_.SetSecureTime(_connection);
			if(errorCode != 0)
			{
				if (errorCode == -2000 || errorCode == -1997)
				{
					WidgetEventAgent.MessageBoxPopup(this, 
						"기기의 인증서를 업데이트 하였습니다.\r\n원활한 사용을 위해 장치 연결 해제하여 리부팅 후 다시 시도하시기 바랍니다.",
						MessageBoxOption.OK);
				}
			}
		}

		/// <summary>
		/// Checks are made in a fixed order: empty UID, then no user data (Before_login), then no
		/// expiry date (Not_Support_subscription), then an exact UID match (Activate_device, after
		/// setting secure time). If nothing matches, the list size decides. Example: two registered
		/// UIDs, neither equal to this one, gives Full_Register_device.
		/// </summary>
		public ActivateState LoginCheck()
		{
			if (_deviceUID == string.Empty)
				return ActivateState.Not_Support_subscription;

			// The signed-in user's data is kept as a dependency property value on the
			// application's main window, so every browser window reads the same login state.
			var user_RENLENIX = (RENLENIXUserData)Application.Current.MainWindow.GetValue(DependencyProperties.KTFDRMUserDataProperty);

			if (user_RENLENIX == null)
				return ActivateState.Before_login;

			if (user_RENLENIX._periodExpireDate == null || user_RENLENIX._periodExpireDate == "")
			{
				return ActivateState.Not_Support_subscription;
			}

			// Compares whole list entries with the UID, whereas LoginPopup drops the first four
			// characters of each entry before comparing.
			for (int i = 0; i < user_RENLENIX._deviceList.Length; ++i)
			{
				if (user_RENLENIX._deviceList[i] == _deviceUID)
				{
					SetSecureTime();
					return ActivateState.Activate_device;
				}
			}

			if (user_RENLENIX._deviceList.Length < 2)
			{
				return ActivateState.Not_Register_device;
			}
			else
				return ActivateState.Full_Register_device;
		}

		/// <summary>
		/// Interactive counterpart of LoginCheck: it stores its outcome in _ActivateDevice instead
		/// of returning it, and it can prompt for login and register the device. A connection whose
		/// target market does not contain "korea" in any letter case is marked unsupported before
		/// any dialog appears.
		/// </summary>
		public void LoginPopup()
		{
			if(_connection.TargetMarket.ToLower().Contains("korea") == false)
			{
				this._ActivateDevice = ActivateState.Not_Support_subscription;
				return;
			}
			
			DRMLogin login = new DRMLogin();
			SubFrame rt = new MessageBoxFrame(login, Res.CMN_Login);
			login.subFrame = rt;

			var user_RENLENIX = (RENLENIXUserData)Application.Current.MainWindow.GetValue(DependencyProperties.KTFDRMUserDataProperty);

			if (user_RENLENIX == null)
			{
				// Shows the login frame, then reads the user data again after the popup returns.
				// If it is still null, the method ends with Before_login.
				WidgetEventAgent.PopupSubFrame(this, rt, true);
				user_RENLENIX = (RENLENIXUserData)Application.Current.MainWindow.GetValue(DependencyProperties.KTFDRMUserDataProperty);
			}

			if (user_RENLENIX != null)
			{
				if (user_RENLENIX._periodExpireDate == null || user_RENLENIX._periodExpireDate == "")
				{
					this._ActivateDevice = ActivateState.Not_Support_subscription;
					WidgetEventAgent.MessageBoxPopup(this, Res.DTR_ERR_UNLIMITED_PACKAGE, MessageBoxOption.OK);
					return;
				}


				bool _bActivateAlready = false;
				// Each entry is compared with its first four characters removed; for example,
				// entry "ABCD1234" matches UID "1234". An entry shorter than four characters makes
				// Substring throw ArgumentOutOfRangeException.
				foreach (string deviceUID in user_RENLENIX._deviceList)
				{
					if (deviceUID.Substring(4) == _deviceUID)
					{
						SetSecureTime();
						this._ActivateDevice = ActivateState.Activate_device;
						_bActivateAlready = true;
						break;
					}
				}
				if (_bActivateAlready == true) return;

				// Fewer than two entries means a free slot, so registration is tried directly.
				// Secure time is set only if RegisterDevice ended in Activate_device.
				if (user_RENLENIX._deviceList.Length < 2)
				{
					RegisterDevice();
					if (_ActivateDevice == ActivateState.Activate_device)
						SetSecureTime();
					return;
				}

				// This point is reached only with at least two entries, so indexes 0 and 1 exist.
				// The slots count as full only when both entries are longer than the
				// four-character prefix; otherwise registration is still tried.
				if (user_RENLENIX._deviceList[0].Length > 4 && user_RENLENIX._deviceList[1].Length > 4)
				{
					WidgetEventAgent.MessageBoxPopup(this, Res.DTR_DEVICE_REG_FULL, MessageBoxOption.OK);
					this._ActivateDevice = ActivateState.Full_Register_device;
					return;
				}

				RegisterDevice();
				if (_ActivateDevice == ActivateState.Activate_device)
					SetSecureTime();
				return;
			}

			this._ActivateDevice = ActivateState.Before_login;

		}

		/// <summary>
		/// Maps the connection's device type to a category code and a business-type code: UMS gives
		/// S/M, StarTrek gives S/H, ModAndRetail gives M/C. Any other type is marked unsupported
		/// without asking the user.
		/// </summary>
		public void RegisterDevice()
		{
			string pDeviceCategory = null;
			string pBizType = null;
			if (_connection.TypeOfDevice == ConnectedDeviceType.UMS)
			{
				pDeviceCategory = "S";
				pBizType = "M";
			}
			else if (_connection.TypeOfDevice == ConnectedDeviceType.StarTrek)
			{
				pDeviceCategory = "S";
				pBizType = "H";
			}
			else if (_connection.TypeOfDevice == ConnectedDeviceType.ModAndRetail)
			{
				pDeviceCategory = "M";
				pBizType = "C";
			}
			else
			{
				this._ActivateDevice = ActivateState.Not_Support_subscription;
				return;
			}

			string message = string.Format(Res.GARTENIX_Device_Reg_Comment, _connection.DeviceDisplayName);
			MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, message, Res.GARTENIX_Device_Reg_Title, MessageBoxOption.YESNO);
			// Any answer other than Yes leaves the device unregistered, and no registry call is
			// made.
			if (result != MessageBoxResult.Yes)
			{
				this._ActivateDevice = ActivateState.Not_Register_device;
				return;
			}

			RENLENIXUserData user_RENLENIX = (RENLENIXUserData)Application.Current.MainWindow.GetValue(DependencyProperties.KTFDRMUserDataProperty);

			var drmContainer = new ContainerPlugin();
			string resultXML;
			// The UID is URL-encoded before it is passed to the registry call, so reserved
			// characters in it arrive escaped.
			string deviceUid = HttpUtility.UrlEncode(_deviceUID);
			drmContainer.DeviceRegistry(pDeviceCategory, pBizType, _connection.DeviceDisplayName, deviceUid, out resultXML); 

			var xmldoc = new XmlDocument();
			// Clearing the resolver stops XmlDocument from fetching external DTDs or entities
			// named in the reply.
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml(resultXML);
			XmlElement docElement = xmldoc.DocumentElement;

			if (docElement != null)
			{
				// The result code is the first attribute of the first grandchild of the document
				// element, and "1" means success. The reply must have this shape, or the chained
				// property access throws. If the document element is null, _ActivateDevice keeps
				// its previous value.
				string resultCode = docElement.FirstChild.FirstChild.Attributes[0].Value;

				if (resultCode == "1")
				{
					string[] t = new string[user_RENLENIX._deviceList.Length + 1];
					for (int i = 0; i < user_RENLENIX._deviceList.Length; ++i)
						t[i] = user_RENLENIX._deviceList[i];
					t[user_RENLENIX._deviceList.Length] = _deviceUID;

					// Stores the user data back on the main window, so later checks read it from
					// there.
					Application.Current.MainWindow.SetValue(DependencyProperties.KTFDRMUserDataProperty, user_RENLENIX);
					this._ActivateDevice = ActivateState.Activate_device;
				}
				else
				{
					// On failure, the text of the last child of the first element is shown as the
					// error detail.
					var errorDetail = docElement.FirstChild.LastChild.InnerText;
					WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, errorDetail, Res.CMN_Error, MessageBoxOption.OK);
					this._ActivateDevice = ActivateState.Not_Register_device;
				}
			}
		}

		/// <summary>
		/// Fixed layout constants for the folder-tree column. Only the maximum value is used in
		/// this class, by UpdateExplorerLayout.
		/// </summary>
		public double TreeAreaMaxWidth
		{
			get { return 250; }
		}
		public double TreeAreaDefaultWidth
		{
			get { return 200; }
		}

		public double TreeAreaMinWidth
		{
			get { return 60; }
		}

		private GridLength _oldColumnWidth;
		/// <summary>
		/// A GridLength field that was never set has the Auto unit type, so the first read returns
		/// a 200-pixel width instead of Auto. Any later Auto assignment is replaced the same way.
		/// </summary>
		public GridLength OldColumnWidth
		{
			get
			{
				if (_oldColumnWidth.IsAuto) _oldColumnWidth = new GridLength(TreeAreaDefaultWidth);
				return _oldColumnWidth;
			}
			set
			{
				_oldColumnWidth = value;
			}
		}

		private WidgetEventHandler _widgetEventHandler;
		private IFileService_ _fileService;
		private FolderHistory _folderHistory;
        private IDeviceManagement _deviceManagement;
        private int _driveindex;


		public IDeviceConnection _connection;
		public IDevice _device;
		bool _isDefaultPath;
		public bool IsDefaultPath
		{
			get { return _isDefaultPath; }
		}

		private string _initPath = "";
		private string _defaultPath = "";
		private string _currentPath = "";
		public string CurrentPath
		{
			get { return _currentPath; }
		}

		private string _oldName = "";

		public CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection DeviceConnection
		{
			get { return this._connection; }
		}

		public DeviceListStackPanel DeviceList;

		GridViewColumnHeader _lastHeaderClicked = null;
		ListSortDirection _lastDirection = ListSortDirection.Ascending;

		/// <summary>
		/// Single collection bound to the tree. RefreshExternalMemory clears and refills it in
		/// place, so the binding never has to be replaced.
		/// </summary>
		ObservableCollection<IFolder_> _rootFolder;
		/// <summary>
		/// Set while a Refresh job runs, so that a second click cannot start an overlapping
		/// refresh. This method never clears the flag itself.
		/// </summary>
		bool _refreshing = false;
		ObservableCollection<string> _selectionList;

		private FileWidgetEventArgs _currentUploadEventArgs;
		private int _curFolderItemsCount;
		private int _initDriveIndex;
		private List<IFileJob_> _listFileJob;
		private System.Threading.Timer _tmUrlMenu;
		private System.Threading.Timer _tmTreeMenu;
		private EditableTextBlock _oldTxtBlock;

        /// <summary>
        /// Builds the tree from every browsable connection of the parent device, not just the
        /// connection passed in. If a connection reports no root folders, its cache is dropped and
        /// the roots are read once more.
        /// </summary>
        public DeviceBrowserMainWindow(IDeviceConnection connection, DeviceListStackPanel devicelist, string initPath, ObservableCollection<string> selectionList)
        {
            

            this.InitializeComponent();
            this.GetServiceModules();

            this._connection = connection;
            this._device = connection.Parent;
            this.DeviceList = devicelist;

            this._initPath = initPath;
			this._selectionList = selectionList;
            _isDefaultPath = true;

            _rootFolder = new ObservableCollection<IFolder_>();
            foreach (IDeviceConnection conn in _device.DeviceConnectionList)
            {
                if(conn.CanBeBrowsed == true)
                { 
                    ObservableCollection<IFolder_> root = FileService_.RootFolder(conn);
					if(root.Count==0)
					{
						FileService_.RemoveCache(conn);
						root = FileService_.RootFolder(conn);
					}

					foreach (IFolder_ folder in root)
					{
						// Insert(0) puts folders from later STORAGE connections ahead of earlier
						// ones. For example, internal roots A and then storage roots B give the
						// tree order [B, A].
						if (conn.VolumeInfo == VolumeInfo.STORAGE) // sd card는 먼저 index
						{
							_rootFolder.Insert(0, folder);
						}
						else
						{
							_rootFolder.Add(folder);
						}
					}
                                        
				}
                
            }

            this.ui_trvFolderList.ItemsSource = _rootFolder;
            _fileService.FSObjectCreated += new EventHandler<FSObjectEventArgs>(_fileService_FSObjectCreated);
            _fileService.FSObjectDeleted += new EventHandler<FSObjectEventArgs>(_fileService_FSObjectDeleted);

            this.Loaded += new RoutedEventHandler(DeviceBrowserMainWindow_Loaded);

            _lastHeaderClicked = (GridViewColumnHeader)this.FindName("ui_grvColumnHeaderDefault"); ;

            ui_trvFolderList.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(TrvFolderList_SelectedItemChanged);
            this.ui_trvFolderList.AllowDrop = true;
            ui_trvFolderList.Drop += new DragEventHandler(TrvFolderList_Drop);

            this.ui_lsvFileList.AllowDrop = true;
            this.ui_lsvFileList.Drop += new DragEventHandler(LsvFileList_Drop);
            this.ui_lsvFileList.DragEnter += new DragEventHandler(ui_lsvFileList_DragEnter);

            ui_lsvFileList.PreviewMouseDoubleClick += new MouseButtonEventHandler(LsvFileList_PreviewMouseDoubleClick);
			ui_lsvFileList.SelectionChanged += new SelectionChangedEventHandler(ui_lsvFileList_SelectionChanged);

			this.ui_lsvFileList.PreviewMouseDown += new MouseButtonEventHandler(ui_lsvFileList_PreviewMouseDown);
			this.ui_trvFolderList.PreviewMouseDown += new MouseButtonEventHandler(ui_trvFolderList_PreviewMouseDown);

            ui_txbSearch.TextChanged += new TextChangedEventHandler(Search_TextChanged);
            
            this.ui_cbUrl.DropDownClosed += new EventHandler(this.CbUrl_DropDownClosed);
            this.ui_cbUrl.DropDownOpened += new EventHandler(this.CbUrl_DropDownOpened);

            this._folderHistory = new FolderHistory();

            // The back and forward buttons are enabled through one-way bindings to the history
            // object's flags, so they follow the history with no click-time checks.
            Binding bindBackward = new Binding("IsBackwardPossible");
            bindBackward.Mode = BindingMode.OneWay;
            bindBackward.Source = this._folderHistory;
            BindingOperations.SetBinding(this.ui_btnBackward, IsEnabledProperty, bindBackward);

            Binding bindForward = new Binding("IsForwardPossible");
            bindForward.Mode = BindingMode.OneWay;
            bindForward.Source = this._folderHistory;
            BindingOperations.SetBinding(this.ui_btnForward, IsEnabledProperty, bindForward);

            this.ui_btnBackward.Click += new RoutedEventHandler(this.BtnBackward_Click);
            this.ui_btnForward.Click += new RoutedEventHandler(this.BtnForward_Click);
            this.ui_btnUpfolder.Click += new RoutedEventHandler(this.BtnUpfolder_Click);

                // The device-management service is resolved once per window, and its connection
                // events are routed to Connected.
                if (this._deviceManagement == null)
                {
                    this._deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
					this._deviceManagement.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(Connected);
                }
                this.Unloaded += new RoutedEventHandler(DeviceBrowserMainWindow_Unloaded);

                this.ui_trvFolderList.KeyDown += new KeyEventHandler(TrvFolderList_KeyDown);
                this.PreviewKeyDown += new KeyEventHandler(DeviceBrowserMainWindow_PreviewKeyDown);

                // Initialize Backup and Restore buttons
                this.ui_tbkSelectedItemsInfo.Text = string.Format(Res.DBR_SelectedItemsInfo, 0);
                _curFolderItemsCount = 0;
                this.ui_btnBackup.Visibility = Visibility.Collapsed;
                this.ui_btnRestore.Visibility = Visibility.Collapsed;

                // -1 marks that no drive index has been chosen yet.
                _driveindex = -1;

                this._connection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(this._connection_OpenStateEvent);

                this._listFileJob = new List<IFileJob_>();

                SizeChanged += DeviceBrowserMainWindow_SizeChanged;

				// The UID is read last, after all handlers are wired, and LoginCheck and
				// LoginPopup depend on it.
				_deviceUID = GetDeviceUID();

				_widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);

		}

		/// <summary>
		/// First restores the root list if it is empty, rebuilding it from this window's own
		/// connection only. Then, if a tree item is selected, it starts an asynchronous child-list
		/// refresh on the selected drive or folder.
		/// </summary>
		private void Refresh()
		{
			if (_rootFolder.Count == 0)
			{
				FileService_.RemoveCache(_connection);
				ObservableCollection<IFolder_> root = FileService_.RootFolder(_connection);
				root = FileService_.RootFolder(_connection);
				foreach (IFolder_ folder in root)
				{
					if (_connection.VolumeInfo == VolumeInfo.STORAGE) // sd card는 먼저 index
					{
						_rootFolder.Insert(0, folder);
					}
					else
					{
						_rootFolder.Add(folder);
					}
				}
			}

            if (ui_trvFolderList.SelectedItem != null && _refreshing == false)
            {
                _refreshing = true;
                IFileJob_ _fileJob = new FileJob_();
                // The end handler is attached before the refresh starts, so the end of the job is
                // not missed.
                _fileJob.JobEnd += new EventHandler<JobEndEventArgs>(this.Refresh_JobEnd);

                SetLodingView(true);

                if (ui_trvFolderList.SelectedItem is DeviceDrive_)
                {
                    DeviceDrive_ drive = ui_trvFolderList.SelectedItem as DeviceDrive_;
                    drive.RefreshChildList(ref _fileJob);
                }
                else if (ui_trvFolderList.SelectedItem is DeviceFolder_)
                {
                    DeviceFolder_ folder = ui_trvFolderList.SelectedItem as DeviceFolder_;
                    folder.RefreshChildList(ref _fileJob);
                }
            }
		}

		/// <summary>
		/// Asks the parent device to refresh each of its USB connections by ID. Whatever the
		/// result, the local variable it returns stays at its initial null.
		/// </summary>
		private IDeviceConnection GetSubConnection()
		{
			IDeviceConnection connection = null;

			IDevice _device = this.DeviceConnection.Parent;
			foreach (IDeviceConnection _connection in _device.DeviceConnectionList)
			{
				if (_connection.ConnectionMode == Common.Interfaces.DeviceManagement.ConnectionMode.USB)
				{
					this.DeviceConnection.Parent.RefreshDevice((uint)_connection.DeviceConnectionID);
				}
			}

			return connection;
		}

		private void ui_btnRefresh_Click(object sender, RoutedEventArgs e)
		{
			Refresh();
		}

		/// <summary>
		/// Sets the drag effect to None whenever a drag enters the file list.
		/// </summary>
		private void ui_lsvFileList_DragEnter(object sender, DragEventArgs e)
		{
			e.Effects = DragDropEffects.None;
		}

		/// <summary>
		/// Backup and restore do not act here. They send a POPUP_BACKUPRESTORY event to the main
		/// window with the device's modem connection, and only the BnRType differs between the two
		/// handlers.
		/// </summary>
		private void ui_btnBackupClick(object sender, RoutedEventArgs e)
		{
            PopupBackupRestoreWidget args = new PopupBackupRestoreWidget();
            
			args.Destination = WidgetEventDestination.MainWindow;
			args.EventName = WidgetEventName.POPUP_BACKUPRESTORY;
            args.DeviceConnection = this._device.GetModemConnection();
            args.BnRType = BackupNRestoreType.BackUp;

			WidgetEventAgent.CallEvent(this, args);
        }

		private void ui_btnRestoreClick(object sender, RoutedEventArgs e)
		{
			PopupBackupRestoreWidget args = new PopupBackupRestoreWidget();

            args.Destination = WidgetEventDestination.MainWindow;
            args.EventName = WidgetEventName.POPUP_BACKUPRESTORY;
            args.DeviceConnection = this._device.GetModemConnection();
            args.BnRType = BackupNRestoreType.Restore;

			WidgetEventAgent.CallEvent(this, args);

		}

		/// <summary>
		/// On models whose name contains "S3550" and that are not on MTP, a press ends edit mode on
		/// any editable text block found above the clicked element or above the routed source.
		/// </summary>
		private void ui_trvFolderList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.MTP)
			{
				EditableTextBlock mouseTxtBlock = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(EditableTextBlock)) as EditableTextBlock;

				if (mouseTxtBlock != null)
				{
					mouseTxtBlock.IsInEditMode = false;
				}

				EditableTextBlock keyTxtBlock = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(e.Source, typeof(EditableTextBlock)) as EditableTextBlock;
				if (keyTxtBlock != null)
				{
					keyTxtBlock.IsInEditMode = false;
				}
			}
		}

		/// <summary>
		/// On the same S3550 non-MTP condition, edit mode is ended only when at least one selected
		/// item is a folder. On other devices the list takes focus, except when the press lands on
		/// a text block that is being edited, so an open rename keeps the keyboard.
		/// </summary>
		private void ui_lsvFileList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (DeviceConnection.ModelName.Contains("S3550") && DeviceConnection.ConnectionMode != CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.MTP)
			{
				bool bIsfolder = false;
				foreach (IFileSystemObject_ fileObj in this.ui_lsvFileList.SelectedItems)
				{
					if (fileObj is IFolder_)
					{
						bIsfolder = true;
					}
				}

				if (bIsfolder)
				{
					EditableTextBlock mouseTxtBlock = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(EditableTextBlock)) as EditableTextBlock;

					if (mouseTxtBlock != null)
					{
						mouseTxtBlock.IsInEditMode = false;
					}

					EditableTextBlock keyTxtBlock = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(e.Source, typeof(EditableTextBlock)) as EditableTextBlock;
					if (keyTxtBlock != null)
					{
						keyTxtBlock.IsInEditMode = false;
					}
				}
			}
			else
			{
				bool isSetFocusOnLsv = true;

				EditableTextBlock mouseTxtBlock = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(EditableTextBlock)) as EditableTextBlock;
				if (mouseTxtBlock != null)
				{
					if (mouseTxtBlock.IsInEditMode == true)
					{
						isSetFocusOnLsv = false;
					}
				}

				EditableTextBlock keyTxtBlock = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(e.Source, typeof(EditableTextBlock)) as EditableTextBlock;
				if (keyTxtBlock != null)
				{
					if (keyTxtBlock.IsInEditMode == true)
					{
						isSetFocusOnLsv = false;
					}
				}

				if (isSetFocusOnLsv == true)
				{
					this.ui_lsvFileList.Focus();
				}
			}
		}

		void DeviceBrowserMainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateExplorerLayout();
		}

		/// <summary>
		/// Limits the first grid column to the window width minus 250, with a floor of 0. For
		/// example, a width of 800 gives a limit of 550, and a width of 200 gives 0.
		/// </summary>
		void UpdateExplorerLayout()
		{
			ui_grdFileExplorer.ColumnDefinitions[0].MaxWidth = Math.Max(0,this.ActualWidth - this.TreeAreaMaxWidth);
		}

		private void _connection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
		{
			switch (e.ErrorCode)
			{
				case DeviceManagementErrors.DEVICE_DISCONNECT_NORESPONSE:
					break;
				default:
					switch (e.ErrorCode)
					{
						case DeviceManagementErrors.SUCCESS:
							break;
						default:
							return; 
					}
					break;
			}

		}

		/// <summary>
		/// Clears the tree's collection and refills it from every browsable connection, putting
		/// STORAGE roots first as the constructor does. Unlike the constructor, it does not drop
		/// the cache and retry when a connection returns no roots.
		/// </summary>
		private void RefreshExternalMemory(bool isAddable)
				{
			var iFolderCollection = ui_trvFolderList.ItemsSource as IList<IFolder_>;

			iFolderCollection.Clear();

			foreach (IDeviceConnection _connection in _device.DeviceConnectionList)
			{
				if (_connection.CanBeBrowsed == true)
				{
					ObservableCollection<IFolder_> root = FileService_.RootFolder(_connection);

					foreach (IFolder_ folder in root)
					{
						if (_connection.VolumeInfo == VolumeInfo.STORAGE) // sd card는 먼저 index
					{
							iFolderCollection.Insert(0, folder);
					}
					else
						{
							iFolderCollection.Add(folder);
						}
					}

				}

			}

			// Assigns the same collection instance that was cleared and refilled above back to
			// ItemsSource.
			ui_trvFolderList.ItemsSource = iFolderCollection;
		}

	}
}
