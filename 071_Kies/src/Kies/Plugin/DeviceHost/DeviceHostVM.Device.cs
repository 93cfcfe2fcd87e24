using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Kies.Common.DeviceServiceLib.DeviceDataService.AsynObex;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Util;
using IDeviceConnection = Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost
{
    // The device page's start (InitVM, LoadedCommand_Execute), the device menu commands, the
    // memory panel text, the sync settings' save and Outlook folder refresh the sync view models
    // call, and the Apple/Nokia data import of the MDG menu.
    public partial class DeviceHostVM
    {
        public DeviceHostVM()
        {
            InitVM();
        }

        /// <summary>
        /// Resets the view model's PIMS workspaces; the page loads again with the next
        /// LoadedCommand_Execute.
        /// </summary>
        public void InitVM()
        {
            _pims = new Dictionary<Type, object>();
            _hasExecutedLoadedCommand = false;
        }

        /// <summary>
        /// Loads the device page once: its menus, the PIMS kinds it shows, the sync page (settings
        /// and lists), the import/export and transfer lists, the firmware check, the MDG menu and the auto sync.
        /// </summary>
        public void LoadedCommand_Execute()
        {
            if (_hasExecutedLoadedCommand || this.DeviceHost == null || this.DeviceHost.DeviceHelper == null || this.DeviceHost.DeviceHelper.Device == null)
            {
                return;
            }
            _hasExecutedLoadedCommand = true;

            AddDeviceEvent();
            InitPluginContextMenu();
            TogglePIMSButtons(false);
            SetSyncLoad();
            MakePimsImportExportItemList();
            MakeMultimediaImportExortItemList();
            MakeTransferList();
            InitFirmwareUpgrade();
            AddMDGMenu();
            AutoSyncCheck();
        }

        /// <summary>
        /// The device's events that the page follows: a memory card the device adds later shows in
        /// the memory panel. Subscribed once, however often it is asked (the host asks again when
        /// it turns to full mode).
        /// </summary>
        public void AddDeviceEvent()
        {
            if (this.DeviceHost.DeviceHelper == null || this.DeviceHost.DeviceHelper.Device == null)
            {
                return;
            }
            this.DeviceHost.DeviceHelper.Device.AddableConnectionEvent -= AddableConnection_Event;
            this.DeviceHost.DeviceHelper.Device.AddableConnectionEvent += AddableConnection_Event;
        }

        /// <summary>
        /// The host's async OBEX check of the kinds (CheckAsyncObexMulti): the phone answers for
        /// each kind whether it is free; when all are, the action that waited for the check (the
        /// host's AsyncCmdType) runs, else the user is asked to try again. Without a PC link
        /// connection the action runs at once.
        /// </summary>
        public void StartAsyncObexCheck(IDeviceHelper deviceHelper, List<AsyncObexType> kinds)
        {
            IDeviceConnection connection = deviceHelper == null || deviceHelper.Device == null ? null : deviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
            if (connection == null || kinds == null || kinds.Count == 0)
            {
                RunAfterAsyncObexCheck();
                return;
            }

            AsyncObex aobex = new AsyncObex(connection);
            AsyncObex.NotifyAsyncObexInfo answered = null;
            answered = (sender, e) =>
            {
                aobex.NotifyAsyncObex -= answered;
                aobex.Dispose();
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    ShowLoadingAnimation = false;
                    if (e.InfoList != null && e.InfoList.Exists(info => info.Status != AsyncObexStatus.SUCCESS))
                    {
                        this.DeviceHost.AsyncCmdType = AsyncCommandType.None;
                        KiesMessageBox.Show(string.Format(Res.MSG_DataUpdateInDevice + "\r\n" + Res.MSG_TryAgain, Res.MNU_Contact));
                        return;
                    }
                    RunAfterAsyncObexCheck();
                }));
            };
            aobex.NotifyAsyncObex += answered;
            ShowLoadingAnimation = true;
            aobex.CheckAsyncObexStatus(kinds);
        }

        /// <summary>
        /// Runs the action recorded in the host's AsyncCmdType and clears it; the backup tab's
        /// check (no action recorded) shows the tab.
        /// </summary>
        private void RunAfterAsyncObexCheck()
        {
            AsyncCommandType command = this.DeviceHost.AsyncCmdType;
            this.DeviceHost.AsyncCmdType = AsyncCommandType.None;
            switch (command)
            {
                case AsyncCommandType.BatchTransfer:
                    BatchTransferItemsCommand_Execute_DO();
                    break;
                case AsyncCommandType.BatchExport:
                    BatchExportCommand_Execute_DO();
                    break;
                case AsyncCommandType.BatchImport:
                    BatchimportCommand_Execute_DO();
                    break;
                case AsyncCommandType.SUPPORT_API:
                    PhonebookImportCommand_Execute_DO(true);
                    break;
                default:
                    OnPropertyChanged("ShowBnR");
                    break;
            }
        }

        /// <summary>The phone connects over Wi-Fi by itself (the host's SetAutoWiFiConnectionCheck).</summary>
        public bool IsWifiAutoConnectChecked
        {
            get { return _isWifiAutoConnectChecked; }
            set
            {
                _isWifiAutoConnectChecked = value;
                OnPropertyChanged("IsWifiAutoConnectChecked");
            }
        }

        /// <summary>The device's model name (the name its batch bundles are saved under).</summary>
        private string _ModelName
        {
            get { return this.DeviceHost.DeviceHelper.Device.ModelName; }
        }

        /// <summary>
        /// The device's calendar profile asks for the schedule kind to be named "Calendar"
        /// (its DisplayCalendarName item); the service name converter reads it.
        /// </summary>
        public bool _displayCalendarName
        {
            get
            {
                if (this.DeviceHost == null || this.DeviceHost.DeviceHelper == null || this.DeviceHost.DeviceHelper.Device == null)
                {
                    return false;
                }
                IDeviceProfile calendarProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Calendar");
                return calendarProfile != null && calendarProfile.CheckItem((int)PROFILECATEGORY_CALENDAR.DisplayCalendarName);
            }
        }

        private bool _isGroupMultipleAccountSupport;
        public bool IsGroupMultipleAccountSupport
        {
            get { return _isGroupMultipleAccountSupport; }
            set
            {
                _isGroupMultipleAccountSupport = value;
                OnPropertyChanged("IsGroupMultipleAccountSupport");
            }
        }

        private bool _isSupportPhonebookPhotoFullSizeLoading;
        public bool IsSupportPhonebookPhotoFullSizeLoading
        {
            get { return _isSupportPhonebookPhotoFullSizeLoading; }
            set
            {
                _isSupportPhonebookPhotoFullSizeLoading = value;
                OnPropertyChanged("IsSupportPhonebookPhotoFullSizeLoading");
                OnPropertyChanged("VisibilityPhoneBookImageFullLoad");
            }
        }

        private Visibility _isVisibilityOutlookGroupSync = Visibility.Collapsed;
        public Visibility IsVisibilityOutlookGroupSync
        {
            get { return _isVisibilityOutlookGroupSync; }
            set
            {
                _isVisibilityOutlookGroupSync = value;
                OnPropertyChanged("IsVisibilityOutlookGroupSync");
            }
        }

        #region Memory panel
        private string _innerMemoryCapacity;
        /// <summary>The internal memory's "used / total" text.</summary>
        public string InnerMemoryCapacity
        {
            get { return _innerMemoryCapacity; }
            set
            {
                _innerMemoryCapacity = value;
                OnPropertyChanged("InnerMemoryCapacity");
            }
        }

        /// <summary>A byte count as the device lists show it (DeviceCommonLib's Util.GetFileSize).</summary>
        public static string FormatBytes(long bytes)
        {
            return DeviceCommonLib.Util.GetFileSize(bytes);
        }

        /// <summary>
        /// A volume came or went: an external one becomes the external connection, the memory
        /// choices are listed again and the gauge is filled again.
        /// </summary>
        private void SetMemoryStatus(VolumeInfo volume)
        {
            if (this.DeviceHost == null || this.DeviceHost.DeviceHelper == null || this.DeviceHost.DeviceHelper.Device == null)
            {
                return;
            }
            if (volume == VolumeInfo.External)
            {
                foreach (IDeviceConnectionInfo connection in this.DeviceHost.DeviceHelper.Device.DeviceConnectionList)
                {
                    if (connection.VolumeInfo == volume && connection.CanBeBrowsed)
                    {
                        _externalDC = connection;
                        break;
                    }
                }
            }
            MemoryListItemsSource.Clear();
            SetMemoryList();
            GetMemoryStatus();
        }
        #endregion

        #region Device menu
        public ICommand DeviceCloseCommand
        {
            get { return _DeviceCloseCommand ?? (_DeviceCloseCommand = new RelayCommand(p => DeviceCloseCommand_Execute())); }
        }

        /// <summary>The disconnect menu: the device is closed as by its disconnect button.</summary>
        private void DeviceCloseCommand_Execute()
        {
            if (DeviceHelper != null && DeviceHelper.Device != null)
            {
                DeviceHelper.Device.Close(DisconnectionOrigin.ViaDisconnectionButton);
            }
        }

        public ICommand ChangeDeviceNameCommand
        {
            get { return _ChangeDeviceNameCommand ?? (_ChangeDeviceNameCommand = new RelayCommand(ChangeDeviceNameCommand_Execute)); }
        }

        /// <summary>The rename menu puts the device name editor (its parameter) into edit mode.</summary>
        private void ChangeDeviceNameCommand_Execute(object parameter)
        {
            EditableTextBlock deviceName = parameter as EditableTextBlock;
            if (deviceName != null && deviceName.IsEditable)
            {
                deviceName.IsInEditMode = true;
            }
        }

        public ICommand DeviceSyncCommand
        {
            get { return _DeviceSyncCommand ?? (_DeviceSyncCommand = new RelayCommand(p => DeviceSyncCommand_Execute())); }
        }

        /// <summary>The sync menu shows the device page on its sync view, as the backup menu does for backup.</summary>
        private void DeviceSyncCommand_Execute()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                this.DeviceHost.PluginHost.PluginTree.GotoPluginNotExpanded(this.DeviceHost);
            }));
            ShowSync = true;
        }

        public ICommand DeviceMDGCommand
        {
            get { return _DeviceMDGCommand ?? (_DeviceMDGCommand = new RelayCommand(p => ShowMDGGuidePopup())); }
        }
        #endregion

        #region Sync settings
        /// <summary>Saves the plug-in's settings (the sync settings among them).</summary>
        public void PropertySettingSave()
        {
            try
            {
                Kies.Plugin.DeviceHost.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                KiesLogger.Log(String.Format("[SYNC] Properties Settings Saving Fail - {0}", ex.ToString()));
            }
        }

        /// <summary>Set when the contacts' Outlook folders are listed (the phonebook sync waits for it).</summary>
        public ManualResetEvent checkSyncTargetFolderEvent = new ManualResetEvent(false);

        /// <summary>Set when the calendar's Outlook folders are listed (the schedule sync waits for it).</summary>
        public ManualResetEvent checkSyncTargetFolderEventForCalendar = new ManualResetEvent(false);

        /// <summary>Lists the kind's Outlook folders again from the sync settings and signals a waiting sync.</summary>
        public void RefreshOutlookFolders(string kind)
        {
            if (this.DeviceHost == null || this.DeviceHost.SyncSetting == null)
            {
                return;
            }
            if (kind == Res.MNU_Contact)
            {
                ContactsFoldersSource = this.DeviceHost.SyncSetting.CONTACTS_FolderListSource;
                checkSyncTargetFolderEvent.Set();
            }
            else if (kind == Res.MNU_Calendar)
            {
                CalendarFoldersSource = this.DeviceHost.SyncSetting.CALENDER_FolderListSource;
                checkSyncTargetFolderEventForCalendar.Set();
            }
            else
            {
                TodoFoldersSource = this.DeviceHost.SyncSetting.TODO_FolderListSource;
            }
        }
        #endregion

        #region Apple / Nokia data import (MDG)
        /// <summary>
        /// Imports the latest Nokia backup; a device that needs its async OBEX check is checked
        /// first (aobex_NotifyAsyncObexForNokia then opens the import).
        /// </summary>
        public void NokiaDataImportCommand_Executed()
        {
            if (!StartMDGAsyncObexCheck(aobex_NotifyAsyncObexForNokia))
            {
                NokiaDataImportCommand_Executed_Do();
            }
        }

        /// <summary>Imports the latest Apple backup, with the same async OBEX check first.</summary>
        public void AppleDataImportCommand_Executed()
        {
            if (!StartMDGAsyncObexCheck(aobex_NotifyAsyncObexForApple))
            {
                AppleDataImportCommand_Executed_Do();
            }
        }

        /// <summary>Starts the device's async OBEX check for the import; false when none is needed.</summary>
        private bool StartMDGAsyncObexCheck(AsyncObex.NotifyAsyncObexInfo handler)
        {
            List<AsyncObexType> typelist = CheckAsyncSupportForBatch();
            IDeviceConnection connection = DeviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
            if (typelist.Count == 0 || connection == null)
            {
                return false;
            }

            _aobexMDG = new AsyncObex(connection);
            _aobexMDG.NotifyAsyncObex += handler;
            ShowLoadingAnimation = true;
            _aobexMDG.CheckAsyncObexStatus(typelist);
            return true;
        }

        /// <summary>Opens the conversion popup on the latest Apple backup.</summary>
        public void AppleDataImportCommand_Executed_Do()
        {
            Kies.Plugin.DeviceHost.Popup.MDGConversionPopup mDGConversionPopup = new Popup.MDGConversionPopup();
            Kies.Plugin.DeviceHost.Popup.AppleMDG.MDGConversionPopupVM mDGConversionPopupVM = new Popup.AppleMDG.MDGConversionPopupVM(mDGConversionPopup, DeviceHost, CommonForMDG.BackupType.Apple, GetLatestAppleBackupFolder());
            mDGConversionPopup.DataContext = mDGConversionPopupVM;

            KiesPopupFrame.Show(Application.Current.MainWindow, mDGConversionPopup, Res.MSG_ThirdpartyDevicesDataConversion, true);
        }

        /// <summary>
        /// The Apple import's async OBEX answer: any entry not SUCCESS stops with a retry message;
        /// otherwise the import opens once the session is released.
        /// </summary>
        private void aobex_NotifyAsyncObexForApple(object sender, AsyncObexEvent e)
        {
            bool success = true;
            foreach (var info in e.InfoList)
            {
                if (info.Status != AsyncObexStatus.SUCCESS)
                {
                    success = false;
                    break;
                }
            }

            _aobexMDG.NotifyAsyncObex -= aobex_NotifyAsyncObexForApple;
            _aobexMDG.Dispose();
            _aobexMDG = null;
            ShowLoadingAnimation = false;

            if (!success)
            {
                KiesMessageBox.Show(string.Format(Res.MSG_DataUpdateInDevice + "\r\n" + Res.MSG_TryAgain, Res.MNU_Contact));
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                AppleDataImportCommand_Executed_Do();
            }));
        }
        #endregion
    }
}
