using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.MDGLib;
using Kies.Plugin.MDGLib.CommonForMDG;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    // The conversion popup's state that its pieces share.
    public partial class MDGConversionPopupVM : ViewModelBase
    {
        /// <summary>The popup's view (released when the popup closes).</summary>
        private MDGConversionPopup _View;

        /// <summary>
        /// Made by the host view model for the popup it shows: keeps the view, the device host, the
        /// backup's type and folder, and lists the backup's kinds.
        /// </summary>
        public MDGConversionPopupVM(MDGConversionPopup view, IDeviceHost deviceHost, BackupType backupType, string backupFolder)
        {
            _View = view;
            _deviceHost = deviceHost;
            _backupType = backupType;
            backupFolderPath = backupFolder;
            _staticVM = this;
            InitContentSizeInfo();
        }

        /// <summary>The device host that the conversion writes to (its sync-protocol support is asked per kind).</summary>
        private IDeviceHost _deviceHost;

        /// <summary>
        /// Whether the connected device takes this kind: asks the device helper for the device
        /// service that the kind is written into (false with no device or a kind it has none for).
        /// </summary>
        private bool CheckSupportApp(CONTENTTYPE type)
        {
            if (_deviceHost == null || _deviceHost.DeviceHelper == null)
                return false;
            DeviceServiceEnum service;
            switch (type)
            {
                case CONTENTTYPE.PHONE_BOOK: service = DeviceServiceEnum.Phonebook; break;
                case CONTENTTYPE.SCHEDULE: service = DeviceServiceEnum.Calendar; break;
                case CONTENTTYPE.MESSAGE:
                case CONTENTTYPE.BACKUPMESSAGE: service = DeviceServiceEnum.Message; break;
                case CONTENTTYPE.MEMO: service = DeviceServiceEnum.Memo; break;
                case CONTENTTYPE.PHOTO: service = DeviceServiceEnum.Photo; break;
                case CONTENTTYPE.VIDEO: service = DeviceServiceEnum.Video; break;
                case CONTENTTYPE.MUSIC: service = DeviceServiceEnum.Music; break;
                case CONTENTTYPE.PODCAST: service = DeviceServiceEnum.Podcast; break;
                default: return false;
            }
            return _deviceHost.DeviceHelper.CheckSupportApp(service);
        }

        /// <summary>The kind of backup converted and its folder (or file, for a BlackBerry backup).</summary>
        private BackupType _backupType;
        private string backupFolderPath;

        /// <summary>The manager that reads the backup (made by SimpleManagerFactory for the backup type), and what it read; null until read.</summary>
        private MDGCommonManager _manager;
        private BackupInfoApple_Import? _backupInfo;

        /// <summary>The file being converted now (named in the "file in use" notice).</summary>
        private string _currentTransferFilePath;

        /// <summary>The device takes the PIMS data over the asynchronous protocol (progress shows in percent).</summary>
        private bool IsAsyncobexSupport;

        /// <summary>The phonebook row's progress text.</summary>
        private string PhoneBooktrans;

        private ObservableCollection<ConversionItem> _ContentSizeInfos = new ObservableCollection<ConversionItem>();
        /// <summary>The kinds of the backup with their sizes and checks.</summary>
        public ObservableCollection<ConversionItem> ContentSizeInfos
        {
            get { return _ContentSizeInfos; }
        }

        private ObservableCollection<TransferItem> _TransferItems = new ObservableCollection<TransferItem>();
        /// <summary>The kinds being converted, with their progress.</summary>
        public ObservableCollection<TransferItem> TransferItems
        {
            get { return _TransferItems; }
        }

        private ObservableCollection<AppleFolderModel> _folderlist = new ObservableCollection<AppleFolderModel>();
        /// <summary>The backup folders found on this PC.</summary>
        public ObservableCollection<AppleFolderModel> Folderlist
        {
            get { return _folderlist; }
        }

        private AppleFolderModel _selectedBackUpFolder;
        /// <summary>The backup folder chosen in the list.</summary>
        public AppleFolderModel SelectedBackUpFolder
        {
            get { return _selectedBackUpFolder; }
            set
            {
                _selectedBackUpFolder = value;
                OnPropertyChanged("SelectedBackUpFolder");
            }
        }

        private Visibility _isSelectedBackUpFolderVisibility = Visibility.Collapsed;
        /// <summary>Shows the folder list (again) when the chosen backup can't be read.</summary>
        public Visibility IsSelectedBackUpFolderVisibility
        {
            get { return _isSelectedBackUpFolderVisibility; }
            set
            {
                _isSelectedBackUpFolderVisibility = value;
                OnPropertyChanged("IsSelectedBackUpFolderVisibility");
            }
        }

        private Visibility _isDataErroStringVisibility = Visibility.Collapsed;
        /// <summary>Shows the line telling that the backup's data could not be read.</summary>
        public Visibility IsDataErroStringVisibility
        {
            get { return _isDataErroStringVisibility; }
            set
            {
                _isDataErroStringVisibility = value;
                OnPropertyChanged("IsDataErroStringVisibility");
            }
        }

        /// <summary>The open popup (cleared when it is disposed).</summary>
        private static MDGConversionPopupVM _staticVM;

        /// <summary>The name under which the registry keeps the last opened backup folder (as the host's "MDG").</summary>
        private string _widgetName = "MDG";

        /// <summary>The backup's contacts; the megabytes the PC's drive lacks for the chosen data.</summary>
        private int _phoneBookCount;
        private long _discNeedSize;

        /// <summary>The kind being written to the device now.</summary>
        private SBUFileContent _currentContent;

        private string _appleFilePathString = string.Empty;
        /// <summary>The backup's path as shown, or the prompt to choose a folder.</summary>
        public string AppleFilePathString
        {
            get { return _appleFilePathString; }
            set
            {
                _appleFilePathString = value;
                OnPropertyChanged("AppleFilePathString");
            }
        }

        private MDGConversionStep _conversionStep = MDGConversionStep.ConversionStep1;
        /// <summary>The popup's page: choosing (step 1) through the result (step 5).</summary>
        public MDGConversionStep ConversionStep
        {
            get { return _conversionStep; }
            set
            {
                _conversionStep = value;
                OnPropertyChanged("ConversionStep");
                OnPropertyChanged("IsProcessing");
            }
        }

        /// <summary>A conversion runs between the first step and the result.</summary>
        public bool IsProcessing
        {
            get { return _conversionStep != MDGConversionStep.ConversionStep1 && _conversionStep != MDGConversionStep.ConversionStep5; }
        }

        private bool _isCanceled;
        public bool IsCanceled
        {
            get { return _isCanceled; }
            set
            {
                _isCanceled = value;
                OnPropertyChanged("IsCanceled");
            }
        }

        private bool _isEnabledCancel = true;
        public bool IsEnabledCancel
        {
            get { return _isEnabledCancel; }
            set
            {
                _isEnabledCancel = value;
                OnPropertyChanged("IsEnabledCancel");
            }
        }

        private DateTime _transferDateTime;
        /// <summary>When the conversion ended (shown with its result).</summary>
        public DateTime TransferDateTime
        {
            get { return _transferDateTime; }
            set
            {
                _transferDateTime = value;
                OnPropertyChanged("TransferDateTime");
            }
        }

        private int _progressValue;
        /// <summary>The conversion's progress in percent, from the reader's progress reports.</summary>
        public int ProgressValue
        {
            get { return _progressValue; }
            set
            {
                _progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        private bool _isFileSizeNotAvailable;
        /// <summary>The chosen data does not fit on the PC's drive (shown in red).</summary>
        public bool isFileSizeNotAvailable
        {
            get { return _isFileSizeNotAvailable; }
            set
            {
                _isFileSizeNotAvailable = value;
                OnPropertyChanged("isFileSizeNotAvailable");
            }
        }

        private bool _isAllChecked;
        /// <summary>Every kind that can be chosen is chosen.</summary>
        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            set
            {
                _isAllChecked = value;
                OnPropertyChanged("IsAllChecked");
            }
        }

        /// <summary>
        /// Back to the first step when the popup opens: no transfer rows, nothing cancelled, the
        /// backup's path (or the prompt), and for an Apple backup the backup folders of this PC.
        /// </summary>
        public void Iinitalize()
        {
            IsCanceled = false;
            IsEnabledCancel = true;
            ProgressValue = 0;
            _TransferItems.Clear();
            OnPropertyChanged("TransferItems");
            AppleFilePathString = string.IsNullOrEmpty(backupFolderPath) ? Res.MSG_MDGSelectFolder : backupFolderPath;
            if (_backupType == BackupType.Apple)
            {
                _folderlist.Clear();
                GetAppleDeviceDisplayName();
            }
            ConversionStep = MDGConversionStep.ConversionStep1;
        }

        /// <summary>
        /// After the checks change: the chosen media's bytes (the PIMS rows count items) must fit
        /// on the PC's drive; otherwise _discNeedSize tells how many megabytes are missing.
        /// </summary>
        private void UpdateChecked()
        {
            long size = 0;
            foreach (ConversionItem info in _ContentSizeInfos)
            {
                if (!info.IsChecked)
                    continue;
                switch (info.ContentType)
                {
                    case CONTENTTYPE.MUSIC:
                    case CONTENTTYPE.PHOTO:
                    case CONTENTTYPE.VIDEO:
                    case CONTENTTYPE.PODCAST:
                    case CONTENTTYPE.MUSIC_LIBRARY:
                    case CONTENTTYPE.PHOTO_LIBRARY:
                    case CONTENTTYPE.VIDEO_LIBARRY:
                        size += info.ItemSize;
                        break;
                }
            }
            isFileSizeNotAvailable = size > 0 && !getDirveInfo(size);
        }

        private void CheckAllCheckStatus()
        {
            bool all = false;
            foreach (ConversionItem info in _ContentSizeInfos)
            {
                if (!info.IsEnabled)
                    continue;
                if (!info.IsChecked)
                {
                    all = false;
                    break;
                }
                all = true;
            }
            IsAllChecked = all;
        }

        /// <summary>The device-side kind that a backup kind is written to (NONE for kinds with none).</summary>
        private BackupRestoreContent ConvertContentType2BackupRestore(CONTENTTYPE type)
        {
            switch (type)
            {
                case CONTENTTYPE.PHONE_BOOK: return BackupRestoreContent.Phonebook;
                case CONTENTTYPE.SCHEDULE: return BackupRestoreContent.Calendar;
                case CONTENTTYPE.MESSAGE:
                case CONTENTTYPE.BACKUPMESSAGE: return BackupRestoreContent.Message;
                case CONTENTTYPE.MMS: return BackupRestoreContent.MMS;
                case CONTENTTYPE.MEMO: return BackupRestoreContent.Memo;
                case CONTENTTYPE.PHOTO:
                case CONTENTTYPE.PHOTO_LIBRARY: return BackupRestoreContent.Photo;
                case CONTENTTYPE.VIDEO:
                case CONTENTTYPE.VIDEO_LIBARRY: return BackupRestoreContent.Video;
                case CONTENTTYPE.MUSIC:
                case CONTENTTYPE.MUSIC_LIBRARY: return BackupRestoreContent.Music;
                case CONTENTTYPE.PODCAST: return BackupRestoreContent.Podcast;
                default: return BackupRestoreContent.NONE;
            }
        }

        /// <summary>The reader's progress reports (reading the backup and writing the data): the percent done.</summary>
        private int ImportCallBack(ref Kies.Plugin.MDGLib.CommonForMDG.ProgressInfo pInfo)
        {
            if (pInfo.nTotal > 0)
                ProgressValue = (int)((long)pInfo.nCurrent * 100 / pInfo.nTotal);
            return 0;
        }

        private int ExportCallBack(ref Kies.Plugin.MDGLib.CommonForMDG.ProgressInfo pInfo)
        {
            return ImportCallBack(ref pInfo);
        }

        private RelayCommand _convertCommand;
        public ICommand ConvertCommand
        {
            get
            {
                if (_convertCommand == null)
                    _convertCommand = new RelayCommand((execute) => StartConversion(), (canexecute) => !IsProcessing);
                return _convertCommand;
            }
        }

        /// <summary>
        /// Converts the checked kinds: nothing happens with no reader or nothing checked, and a
        /// PC drive without room for the chosen media is told with the megabytes it lacks.
        /// Otherwise the reader exports them (cancel waits until it ends) and
        /// _manager_ExportCompleted takes over.
        /// </summary>
        private void StartConversion()
        {
            long exportType = GetExportType();
            if (_manager == null || exportType == 0)
                return;
            UpdateChecked();
            if (isFileSizeNotAvailable)
            {
                KiesMessageBox.Show(string.Format("{0} ({1}MB)", Res.MSG_NotEnoughPCSpace, _discNeedSize), Res.FUS_MNU_Popup, MessageBoxButton.OK);
                return;
            }
            IsCanceled = false;
            IsEnabledCancel = false;
            ProgressValue = 0;
            _currentTransferFilePath = backupFolderPath;
            ConversionStep = MDGConversionStep.ConversionStep3;
            _manager.ExportCompleted += _manager_ExportCompleted;
            _manager.ImportExport2SBU(backupFolderPath, exportType);
        }

        /// <summary>
        /// After a successful export: the exported data is read as device data, the chosen kinds
        /// become the transfer rows and the kinds to write, and the popup moves to the transfer
        /// step and writes the first kind.
        /// </summary>
        private void CheckDataThread(object result)
        {
            KiesLogger.Log("[MDGConversionPopupVM]CheckDataThread : " + result);
            Dictionary<BackupRestoreContent, object> converted = ReadConvertedData();
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                _TransferItems.Clear();
                _pendingContents.Clear();
                foreach (ConversionItem info in _ContentSizeInfos)
                {
                    if (info.IsChecked)
                    {
                        BackupRestoreContent type = ConvertContentType2BackupRestore(info.ContentType);
                        object data;
                        converted.TryGetValue(type, out data);
                        _TransferItems.Add(new TransferItem(type, ServiceState.DEVICEDATASERVICE_STATE_READY));
                        _pendingContents.Enqueue(new SBUFileContent(data, type, data != null, 0));
                    }
                }
                OnPropertyChanged("TransferItems");
                ConversionStep = MDGConversionStep.ConversionStep4;
                WriteNextContent();
            }));
        }

        /// <summary>
        /// Stops the conversion: the reader and the kind being written are cancelled; only a
        /// user's cancel marks that kind cancelled (otherwise it keeps the state it was given).
        /// </summary>
        public void Cancel(bool userCancel)
        {
            IsCanceled = true;
            IsEnabledCancel = false;
            if (_manager != null)
                _manager.Cancel();
            if (_currentContent != null)
            {
                if (_currentContent.WorkSpaceVM != null)
                    _currentContent.WorkSpaceVM.Cancel();
                if (userCancel)
                    _currentContent.State = RestoreState.Cancel;
            }
        }

        /// <summary>
        /// A kind is done: its transfer row shows its result; when every row is done the popup
        /// shows the result page with the time, otherwise the next kind is written.
        /// </summary>
        private void OnCompleted(SBUFileContent content)
        {
            if (content == null)
                return;
            if (content.WorkSpaceVM != null)
                content.WorkSpaceVM.EndTransfer();
            bool allFinished = true;
            foreach (TransferItem item in _TransferItems)
            {
                if (item.ContentType == content.ContentType)
                {
                    item.Status = content.State == RestoreState.Success ? MDGConversionStatus.Success : MDGConversionStatus.Fail;
                    item.IsFinished = true;
                }
                allFinished &= item.IsFinished;
            }
            if (allFinished)
            {
                TransferDateTime = DateTime.Now;
                ConversionStep = MDGConversionStep.ConversionStep5;
            }
            else
                Application.Current.Dispatcher.BeginInvoke(new System.Action(WriteNextContent));
        }
    }
}
