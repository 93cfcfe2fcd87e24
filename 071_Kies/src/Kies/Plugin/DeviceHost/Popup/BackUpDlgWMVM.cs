/*
 * A view model drives a three-step Windows Mobile backup dialog: pick contents, watch the
 * transfer, then see the result. The constructor decides whether backup can run from the device
 * link's connection mode. The start command reads the checked list entries into a mask, switches
 * the visuals to step 2 and hands the mask, device info and file path to the backup library.
 * Progress callbacks from the library update the percent text and the two list entries (address
 * book at index 0, external memory at index 1). After the last expected content ends, it writes
 * completion values to the registry and shows step 3.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Kies.Interface.Device;
using System.Diagnostics;
using Kies.Interface.Util;
using Kies.Common.Util;
using Microsoft.Win32;
using Kies.Interface;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using Kies.Interface.Multimedia;
using System.ComponentModel;
using Kies.Common.MDG;
using Kies.MVVM;
using Kies.UI.Dialogs;
using System.Windows.Automation;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class BackUpDlgWMVM : ViewModelBase
    {
        #region defines
        /// <summary>
        /// Every message is prefixed with the class name in brackets and logged at Debug level.
        /// </summary>
        static void Log(string strMsg)
        {
            OBRARENLogger.Log("[BackUpDlgWMVM] " + strMsg, LOG_LEVEL.Debug);
        }

        /// <summary>
        /// BnR Event Prototypes
        /// </summary>
        #region
        private BackupRestoreLib._IBackupRestoreEvents_ProgressInitEventEventHandler _ProgressInitEvent;
        /// <summary>
        /// Per-content progress callback; BackupRestoreEvent_ProgressEvent has the matching
        /// signature (content type, percent, name).
        /// </summary>
        private BackupRestoreLib._IBackupRestoreEvents_ProgressEventEventHandler _ProgressEvent;
        /// <summary>
        /// End-of-content callback; BackupRestoreEvent_ProgressEndEvent counts finished contents
        /// against the init count.
        /// </summary>
        private BackupRestoreLib._IBackupRestoreEvents_ProgressEndEventEventHandler _ProgressEndEvent;
        /// <summary>
        /// Backup library instance that StartBackup configures and starts; it must be set before
        /// StartBackup runs.
        /// </summary>
        private BackupRestoreLib.BackupRestoreClass BRInstance = null;
        #endregion
        /// <summary>
        /// Back up or Restore member variables
        /// </summary>
        #region
        private string _currentFileName = null;
        /// <summary>
        /// Number of contents the library reported in the init event; completion is detected when
        /// m_nCurContentCnt reaches it.
        /// </summary>
        private int m_nContentCnt = 0;
        /// <summary>
        /// Incremented once per end event for a phonebook or my-document content; it is not reset
        /// in this class.
        /// </summary>
        private int m_nCurContentCnt = 0;
        // enumeration for current backup contents
        private BackupRestoreLib._WM_CONTENTS_TYPE eWmContent;
        #endregion
        /// <summary>
        /// Back up or Restore default member variables relative to device
        /// </summary>
        #region
        private IDeviceHelper _deviceHelper = null;
        /// <summary>
        /// Host passed to the constructor, also cast to IPlugin in StartBackup to reach the CRM
        /// manager.
        /// </summary>
        private IDeviceHost _devicehost = null;
        private IDeviceProfile _deviceProfile = null;
        /// <summary>
        /// Device PC-link connection; it supplies the connection mode, the DEVICEKEY property and
        /// the sibling connection list.
        /// </summary>
        private IDeviceConnectionInfo _deviceConnectionInfoModem;
        private IDeviceConnectionInfo _deviceConnectionInfoInternal;
        private IDeviceConnectionInfo _deviceConnectionInfoExternal;
        #endregion 
        /// <summary>
        /// Back up or Restore member variables relative to UI
        /// </summary>
        #region
        private StepLevel _currentStep = new StepLevel();
        /// <summary>
        /// When true, a finished backup sets the device DB property FUSMustBackup to true.
        /// </summary>
        private bool _isMustBackup;
        private int _caller = 0;    // 0=tools, 1=general, 2=as
        /// <summary>
        /// Selection mask with bit 0x1 and bit 0x2; GetBackupRestoreProfileInfo forces both bits
        /// when the caller is not 0.
        /// </summary>
        private uint _checkedItem = 0x0;    // Current checkedItems
        private uint _checkedItemForSBU = 0x0;
        private string _workingPath = string.Empty;
        private string _regRoot = string.Empty;
        /// <summary>
        /// Full path of the backup file; it is passed to the library and read back for the creation
        /// time and size on completion.
        /// </summary>
        private string _wbuFilePath = string.Empty;
        private string _regBnRRoot;
        /// <summary>
        /// Content shown as Transfer right after the backup starts; chosen by GetFirstContent.
        /// </summary>
        private BackupRestoreWMItem _firstContent;
        /// <summary>
        /// True only when the PC link is in backup/restore mode; without it the start command
        /// changes the page but starts nothing.
        /// </summary>
        private bool _supportBackupRestore;
        private BackupItem _backupItem;
        private BackUpDlgWM _BackupUI = null;
        private Visibility closeButtonVisibility = Visibility.Collapsed;
        // 시작 버튼, 경고문구, 진행 Icon
        private Visibility _visibleConfigWarn = Visibility.Collapsed;

        // Operation button
        private Visibility visibleStartButton = Visibility.Collapsed;
        private Visibility visibleCancelButton = Visibility.Collapsed;
        private Visibility _VisiBilityStep1 = Visibility.Collapsed;
        private Visibility _SaperaterVisibility = Visibility.Collapsed;
        #endregion

        #region commands
        /// <summary>
        /// Commands are created lazily on first access and then reused.
        /// </summary>
        private RelayCommand _backUpStartCommand;
        private RelayCommand backUpCancelCommand;
        private RelayCommand backUpCompleteCommand;
        private RelayCommand backUpSkipCommand;
        #endregion

        public IDeviceProfile DeviceProfile
        {
            get { return _deviceProfile; }
            set { _deviceProfile = value; }
        }
        /// <summary>
        /// Holds the two-entry content list; replacing it raises a change notification so the list
        /// binding refreshes.
        /// </summary>
        public BackupItem BackupItemProperty
        {
            get { return _backupItem; }
            set { _backupItem = value; OnPropertyChanged("BackupItemProperty"); }
        }

        private List<string> _listModemTarget = new List<string>();
        private List<string> _listMTPTargetPhoto = new List<string>();
        private List<string> _listMTPTargetMusic = new List<string>();
        private List<string> _listMTPTargetVideo = new List<string>();
        private List<EContentsType> _listContentType = new List<EContentsType>();
        private SBUManager _sbuManager = new SBUManager();
        private SBUFile _sbuFileItem = new SBUFile();

        // For new UI using MVVM pattern

        private Visibility visiblSkipBackupButton = Visibility.Collapsed;
        public Visibility VisiblSkipBackupButton
        {
            get { return visiblSkipBackupButton; }
            set { visiblSkipBackupButton = value; OnPropertyChanged("VisiblSkipBackupButton"); }
        }

        public StepLevel CurrentStep
        {
            get { return _currentStep; }
            set { _currentStep = value; OnPropertyChanged("CurrentStep"); }
        }

        /// <summary>
        /// Stays true unless the cancel command runs, which sets it to false before closing the
        /// view.
        /// </summary>
        public bool dialogResult = true;

        public BackUpDlgWM BackupUI
        {
            get { return _BackupUI; }
            set { _BackupUI = value; }
        }

        private bool _CancelEnable = true;
        public bool CancelEnable
        {
            get { return _CancelEnable; }
            set { _CancelEnable = value; OnPropertyChanged("CancelEnable"); }
        }

        public Visibility CloseButtonVisibility
        {
            get { return closeButtonVisibility; }
            set { closeButtonVisibility = value; OnPropertyChanged("CloseButtonVisibility"); }
        }

        public int Caller
        {
            get { return _caller; }
        }


        public Visibility VisibleConfigWarn
        {
            get { return _visibleConfigWarn; }
            set { _visibleConfigWarn = value; OnPropertyChanged("VisibleConfigWarn"); }
        }

        public Visibility VisibleStartButton
        {
            get { return visibleStartButton; }
            set { visibleStartButton = value; OnPropertyChanged("VisibleStartButton"); }
        }

        public Visibility VisibleCancelButton
        {
            get { return visibleCancelButton; }
            set { visibleCancelButton = value; OnPropertyChanged("VisibleCancelButton"); }
        }

        private Visibility _IsVisibleByStep = Visibility.Collapsed;
        public Visibility IsVisibleByStep
        {
            get { return _IsVisibleByStep; }
            set { _IsVisibleByStep = value; OnPropertyChanged("IsVisibleByStep"); }
        }

        private Visibility _IsVisbileByStep_Reverse = Visibility.Collapsed;
        public Visibility IsVisbileByStep_Reverse
        {
            get { return _IsVisbileByStep_Reverse; }
            set { _IsVisbileByStep_Reverse = value; OnPropertyChanged("IsVisbileByStep_Reverse"); }
        }

        public Visibility VisiBilityStep1
        {
            get { return _VisiBilityStep1; }
            set { _VisiBilityStep1 = value; OnPropertyChanged("VisiBilityStep1"); }
        }

        private Visibility _VisiBilityStep2 = Visibility.Collapsed;
        public Visibility VisiBilityStep2
        {
            get { return _VisiBilityStep2; }
            set { _VisiBilityStep2 = value; OnPropertyChanged("VisiBilityStep2"); }
        }

        private Visibility _VisiBilityStep2Prg = Visibility.Collapsed;
        public Visibility VisiBilityStep2Prg
        {
            get { return _VisiBilityStep2Prg; }
            set { _VisiBilityStep2Prg = value; OnPropertyChanged("VisiBilityStep2Prg"); }
        }

        private Visibility _VisiBilityStep2PrgCross = Visibility.Collapsed;
        public Visibility VisiBilityStep2PrgCross
        {
            get { return _VisiBilityStep2PrgCross; }
            set { _VisiBilityStep2PrgCross = value; OnPropertyChanged("VisiBilityStep2PrgCross"); }
        }

        private Visibility _VisiBilityStep3 = Visibility.Collapsed;
        public Visibility VisiBilityStep3
        {
            get { return _VisiBilityStep3; }
            set { _VisiBilityStep3 = value; OnPropertyChanged("VisiBilityStep3"); }
        }

        public Visibility SaperaterVisibility
        {
            get { return _SaperaterVisibility; }
            set { _SaperaterVisibility = value; OnPropertyChanged("SaperaterVisibility"); }
        }

        private string notifyBackupStart = "";
        public string NotifyBackupStart
        {
            get { return notifyBackupStart; }
            set { notifyBackupStart = value; OnPropertyChanged("NotifyBackupStart"); }
        }

        private string notifyBackupTransfer = "";
        public string NotifyBackupTransfer
        {
            get { return notifyBackupTransfer; }
            set { notifyBackupTransfer = value; OnPropertyChanged("NotifyBackupTransfer"); }
        }

        private string fileDate = "";
        public string FileDate
        {
            get { return fileDate; }
            set
            {
                fileDate = value;
                // If parsing fails the raw string is kept, so any text can reach the binding
                // unchanged.
                DateTime curTime = new DateTime();
                try
                {
                    // Parse uses the current culture, and a successful parse is re-rendered in the
                    // resource culture so the date matches the UI language.
                    curTime = DateTime.Parse(fileDate);
                    fileDate = curTime.ToString(Res.Culture);
                }
                catch (Exception err)
                {
                    // Parsing errors are only traced; FileDate then keeps the raw value and the
                    // change notification still fires below.
                    Trace.WriteLine("[Kies2.0][BnR] FileDate : " + err.Message + err.StackTrace);
                    //그냥 들어온 값 표시
                }
                OnPropertyChanged("FileDate");
            }
        }

        public long FileSize { get; set; }

        /// <summary>
        /// Picks the largest unit that is at least 1 and shows one decimal unless the first decimal
        /// digit is 0. Example: 1,572,864 bytes gives MB 1.5, (int)(15) % 10 is 5, so "1.5MB".
        /// 2,097,152 bytes gives MB 2.0 and "2MB".
        /// </summary>
        public string FileSizeString
        {
            get
            {
                string ret = string.Empty;
                double KB = FileSize / 1024.0;
                double MB = FileSize / (1024.0 * 1024.0);
                double GB = FileSize / (1024.0 * 1024.0 * 1024.0);

                if (GB >= 1)
                {
                    // Truncation, not rounding, decides the whole-number form: 1.09 GB gives
                    // (int)(10.9) = 10, 10 % 10 = 0, so "1GB".
                    if ((int)(GB * 10) % 10 == 0)
                    {
                        ret = String.Format("{0:d}{1}", (int)GB, "GB");
                    }
                    else
                    {
                        ret = String.Format("{0:0.0}{1}", GB, "GB");
                    }
                }
                else if (MB >= 1)
                {
                    if ((int)(MB * 10) % 10 == 0)
                    {
                        ret = String.Format("{0:d}{1}", (int)MB, "MB");
                    }
                    else
                    {
                        ret = String.Format("{0:0.0}{1}", MB, "MB");
                    }
                }
                else if (KB >= 1)
                {
                    if ((int)(KB * 10) % 10 == 0)
                    {
                        ret = String.Format("{0:d}{1}", (int)KB, "KB");
                    }
                    else
                    {
                        ret = String.Format("{0:0.0}{1}", KB, "KB");
                    }
                }
                else
                {
                    // Sizes under 1 KB still use KB with one decimal, e.g. 500 bytes is 0.488 KB
                    // and shows as "0.5KB".
                    ret = String.Format("{0:0.0}{1}", KB, "KB");
                }
                return ret;
            }
        }

        private string phoneName = "";
        public string PhoneName
        {
            get { return phoneName; }
            set { phoneName = value; OnPropertyChanged("PhoneName"); }
        }

        private string phoneNumber = "";
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { phoneNumber = value; OnPropertyChanged("PhoneNumber"); }
        }        
        #endregion

        #region Initialize
        /// <summary>
        /// host must not be null because its DeviceHelper is read at once; the device helper and
        /// device may be null, and then backup stays unsupported.
        /// </summary>
        public BackUpDlgWMVM(IDeviceHost host, int caller, uint backupCheckedItems, bool isMustBackup)
        {
            _isMustBackup = isMustBackup;


            _devicehost = host;

            _deviceHelper = host.DeviceHelper;
            _caller = caller;

            // Both masks start from the caller's selection; only _checkedItem is changed later, by
            // GetBackupRestoreProfileInfo.
            _checkedItem = _checkedItemForSBU = backupCheckedItems;

            if (_deviceHelper != null && _deviceHelper.Device != null)
            {
                _deviceConnectionInfoModem = _deviceHelper.Device.GetPCLinkConnection();
                if (_deviceConnectionInfoModem != null)
                {
                    // Only this connection mode enables the real backup; any other mode, or a
                    // missing link, leaves _supportBackupRestore false.
                    if (_deviceConnectionInfoModem.ConnectionMode == ConnectionMode.CONNECT_MODE_PC_TO_MOBILE_BACKUP_RESTORE)
                    {
                        _supportBackupRestore = true;
                    }
                }
            }
        }

        #endregion

        #region Event 처리 함수
        /// <summary>
        /// 백업 시작 Confirm 
        /// </summary>
        public ICommand BackUpStartCommand
        {
            get
            {
                // The command can always execute; the empty-selection check is done inside
                // BackUpStartCommand_Execute instead.
                return _backUpStartCommand ??
                    (_backUpStartCommand = new RelayCommand((execute) => BackUpStartCommand_Execute(),
                    (canexecute) => true));
            }
        }


        /// <summary>
        /// Order matters: the selection is checked first so an empty choice leaves the dialog on
        /// step 1, then the close box is disabled and the step 2 page is shown before the library
        /// starts.
        /// </summary>
        public void BackUpStartCommand_Execute()
        {
            // Mask from the list entries, 0x1 for the address book and 0x8 for external memory; 0
            // means nothing is checked.
            int CheckedItems = GetCheckedItem();

            if (CheckedItems == 0)
            {
                KiesMessageBox.Show(Res.MSG_BackUpDataSelect);
                return;
            }

            BackupUI.SetXButtonEnable(false);

            CurrentStep = StepLevel.Step2;
            SetStepVisibilty(CurrentStep);

            // Without backup/restore mode the page still moves to step 2, but no transfer begins.
            if (_supportBackupRestore == true)
            {
                StartBackup();
            }
        }
        #endregion



        public ICommand BackUpCancelCommand
        {
            get
            {
                return backUpCancelCommand ??
                    (backUpCancelCommand = new RelayCommand((execute) => BackUpCancelCommand_Excute(),
                    (canexecute) => true));
            }
        }



        /// <summary>
        /// Closing runs even after an exception, so the dialog always goes away; the device cancel
        /// call is made only while a transfer page is active.
        /// </summary>
        public void BackUpCancelCommand_Excute()
        {
            try
            {
                Log("BackUpCancelCommand_Excute(+)");

                // Marks the dialog outcome as cancelled before anything else, so the flag is set
                // even if the device cancel throws.
                dialogResult = false;

                // Only step 2 has a running transfer to stop; on step 1 or 3 the dialog is just
                // closed.
                if (CurrentStep == StepLevel.Step2)
                {
                    _deviceHelper.BackupCancel();
                    Log("BackUpCancelCommand_Excute(CancelOperation)");
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message + err.StackTrace);
                Log("BackUpCancelCommand_Excute(Exception)");
            }

            BackupUI.Close();

            Log("BackUpCancelCommand_Excute(-)");
        }



        public ICommand BackUpCompleteCommand
        {
            get
            {
                return backUpCompleteCommand ??
                    (backUpCompleteCommand = new RelayCommand((execute) => BackUpCompleteCommand_Execute(),
                    (canexecute) => true));
            }
        }

        /// <summary>
        /// Completion and skip both just close the view; any result handling is left to whoever
        /// reads dialogResult and the view's own closing.
        /// </summary>
        public void BackUpCompleteCommand_Execute()
        {
            BackupUI.Close();
        }

        public ICommand BackUpSkipCommand
        {
            get
            {
                return backUpSkipCommand ??
                    (backUpSkipCommand = new RelayCommand((execute) => BackUpSkipCommand_Execute(),
                    (canexecute) => true));
            }

        }

        public void BackUpSkipCommand_Execute()
        {
            BackupUI.Close();
        }

        /// <summary>
        /// BnR 필수 항목 실패로 인한 백업 항목 전체 실패 처리.
        /// </summary>
        #region ChangeContentStateFail
        private void ChangeContentStateFail()
        {
            ChangeContentState(BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY, BackupState.Failed);
            ChangeContentState(BackupRestoreWMItem.CONTENTS_ADDRESSBOOK, BackupState.Failed);
        }
        #endregion

        /// <summary>
        /// Back Up 진행 이벤트
        /// </summary>
        #region BackupRestoreEvent_ProgressEvent
        private void BackupRestoreEvent_ProgressEvent(int eContent, int nPercent, string strContentsName)
        {
            BackupItemProperty.ProgressValue = nPercent;

            string strContent = "";

            BackupItemProperty.ProgressString = string.Format("{0}%", nPercent);
            // The library passes the content type as an int; types not listed in the switch leave
            // the label empty.
            BackupRestoreLib._WM_CONTENTS_TYPE eWMContentsType = (BackupRestoreLib._WM_CONTENTS_TYPE)eContent;
            switch (eWMContentsType)
            {
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_PHONEBOOK:
                    ChangeContentState(BackupRestoreWMItem.CONTENTS_ADDRESSBOOK, BackupState.Transfer);
                    strContent = Res.MNU_ItemPhonebook;
                    // Remembered so the next end event knows which entry to mark as finished.
                    eWmContent = eWMContentsType;
                    break;
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_SMS:
                    strContent = Res.MNU_ItemSMS;
                    break;
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_MMS:
                    strContent = Res.MNU_ItemMMS;
                    break;
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_MYDOCUMENT:
                    ChangeContentState(BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY, BackupState.Transfer);
                    strContent = "MYDOCUMENT";
                    eWmContent = eWMContentsType;
                    break;
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_MEMO:
                    strContent = Res.MNU_Memo;
                    break;
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_PHOTO:
                    strContent = Res.MNU_Photo;
                    break;
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_NAMECARD:
                    strContent = "NAMECARD";
                    break;
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_ALARM:
                    strContent = "ALARM";
                    break;
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_BOOKMARK:
                    strContent = Res.MNU_ItemBookmark;// "BOOKMARK";
                    break;
                default:
                    break;
            }
            while (strContentsName.Contains("\\")) strContentsName = strContentsName.Replace("\\", "/");


            // Backslashes were turned into forward slashes just above. An empty name or the
            // literal "(null)" shows only the label; otherwise the label and name are shown as
            // "label (name)", or the name alone when there is no label.
            if (strContentsName != "" && strContentsName.CompareTo("(null)") != 0)
            {
                if (strContent == "" || strContent == null)
                {
                    NotifyBackupTransfer = strContentsName;
                }
                else
                {
                    NotifyBackupTransfer = strContent + " (" + strContentsName + ")";
                }
            }
            else
            {
                NotifyBackupTransfer = strContent;
            }
        }
        #endregion

        /// <summary>
        /// Back Up 시작 이벤트 
        /// </summary>
        #region BackupRestoreEvent_ProgressInitEvent
        private void BackupRestoreEvent_ProgressInitEvent(int nContentCnt)
        {
            // Resets the bar for a new run and stores how many contents the library will report.
            BackupItemProperty.ProgressValue = 0;
            BackupItemProperty.ProgressString = "";

            m_nContentCnt = nContentCnt;
        }
        #endregion

        /// <summary>
        /// Back Up Complete
        /// </summary>
        #region SetFinishedRegistryValues()
        private void SetFinishedRegistryValues()
        {
            // Writes the model name and backup file path under _regRoot; _deviceHelper.Device must
            // still be present here.
            RegistryManager.SetValue<string>(_regRoot, "Model", _deviceHelper.Device.ModelName, RegistryValueKind.String);
            RegistryManager.SetValue<string>(_regRoot, "FullPath", _wbuFilePath, RegistryValueKind.String);
            // The file's creation time becomes the displayed date; setting FileDate re-parses it
            // and formats it in the resource culture.
            DateTime dtTime = File.GetCreationTime(_wbuFilePath); 
            FileDate = dtTime.ToString();

            // The same formatted date is saved both to the application settings and under
            // _regBnRRoot.
            Kies.Plugin.DeviceHost.Properties.Settings.Default.BackupDateTime = FileDate;
            RegistryManager.SetValue<string>(_regBnRRoot, "BackupDate", FileDate, RegistryValueKind.String);
            // The flag is written as 1 only when it currently reads 0, so an existing non-zero
            // value is left alone.
            uint isBnRFileExist = (uint)RegistryManager.GetValue(string.Empty, "BnRFileLoaded", 0);

            if (isBnRFileExist == 0)
            {
                RegistryManager.SetValue<int>(string.Empty, "BnRFileLoaded", 1, RegistryValueKind.DWord);
            }


        }
        #endregion

        #region BackupRestoreEvent_ProgressEndEvent
        /// <summary>
        /// Uses eWmContent from the last progress event to decide which entry finished. Example:
        /// with an init count of 2, the phonebook end makes the count 1 and the dialog waits; the
        /// my-document end makes it 2, which runs completion and moves to step 3.
        /// </summary>
        private void BackupRestoreEvent_ProgressEndEvent()
        {
            BackupItemProperty.ProgressValue = 100;
            BackupItemProperty.ProgressString = "100%";
            switch (eWmContent)
            {
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_PHONEBOOK:
                    m_nCurContentCnt++;
                    ChangeContentState(BackupRestoreWMItem.CONTENTS_ADDRESSBOOK, BackupState.Success);
                    // After the address book finishes, external memory is set to Ready to show it
                    // is next.
                    ChangeContentState(BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY, BackupState.Ready);
                    RegistryManager.SetValue<string>(_regRoot, "PIMS", "TRUE", RegistryValueKind.String);
                    // Completion needs the end count to equal the init count exactly, so both must
                    // come from the same run.
                    if (m_nContentCnt == m_nCurContentCnt)
                    {
                        SetFinishedRegistryValues();

                        // 파일사이즈 표시하고, 정상적인 시나리오의 끝을 보여준다
                        FileInfo FileInfo = new FileInfo(_wbuFilePath);
                        // The file at _wbuFilePath must exist here, or reading its length throws.
                        FileSize = FileInfo.Length;
                        OnPropertyChanged("FileSizeString");
                        CurrentStep = StepLevel.Step3;
                        uiChangeStep(CurrentStep);

                        // Fetches the link again instead of reusing the stored field, and skips
                        // the property write if no link is returned.
                        if (_isMustBackup == true)
                        {
                            IDeviceConnectionInfo connInfo = _deviceHelper.Device.GetPCLinkConnection();
                            if (connInfo != null)
                            {
                                connInfo.SetDeviceDBProperty("FUSMustBackup", "true");
                            }
                        }

                    }
                    break;
                case BackupRestoreLib._WM_CONTENTS_TYPE._WM_CONTENTS_MYDOCUMENT:
                    m_nCurContentCnt++;
                    ChangeContentState(BackupRestoreWMItem.CONTENTS_ADDRESSBOOK, BackupState.Success);
                    ChangeContentState(BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY, BackupState.Success);
                    RegistryManager.SetValue<string>(_regRoot, "MyDoc", "TRUE", RegistryValueKind.String);
                    if (m_nContentCnt == m_nCurContentCnt)
                    {
                        SetFinishedRegistryValues();

                        // 파일사이즈 표시하고, 정상적인 시나리오의 끝을 보여준다
                        FileInfo FileInfo = new FileInfo(_wbuFilePath);
                        FileSize = FileInfo.Length;
                        OnPropertyChanged("FileSizeString");
                        CurrentStep = StepLevel.Step3;
                        uiChangeStep(CurrentStep);

                        if (_isMustBackup == true)
                        {
                            IDeviceConnectionInfo connInfo = _deviceHelper.Device.GetPCLinkConnection();
                            if (connInfo != null)
                            {
                                connInfo.SetDeviceDBProperty("FUSMustBackup", "true");
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // Any other content type leaves the counters and entries untouched.
            return;
        }
        #endregion

        #region _deviceConnectionInfoModem_OpenStateEvent
        /// <summary>
        /// Reacts to link state changes. Lost connection, charge-only mode and wait timeout all
        /// mark both entries Failed, show a disconnect message and close the dialog; other error
        /// codes are ignored.
        /// </summary>
        private void _deviceConnectionInfoModem_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            //different from backup, no need to distiguish when disconnect, so simply close the dialog.

            if (e.ErrorCode == DeviceConnectionErrorCode.ERR_LOST_CONNECTION
                || e.ErrorCode == DeviceConnectionErrorCode.ERR_CHARGE_ONLY_MODE
                || e.ErrorCode == DeviceConnectionErrorCode.ERR_WAIT_THREAD_TIMEOUT
                )
            {
                ChangeContentState(BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY, BackupState.Failed);
                ChangeContentState(BackupRestoreWMItem.CONTENTS_ADDRESSBOOK, BackupState.Failed);

                // During a transfer the message has a third line and CurrentStep moves to step 3;
                // the visuals are not updated since the dialog closes right after.
                if (CurrentStep == StepLevel.Step2)
                {
                    KiesMessageBox.Show(Res.MSG_StopTransferByDisconnected1 + "\n"
                        + Res.MSG_StopTransferByDisconnected2 + "\n"
                        + Res.MSG_StopTransferByDisconnected3);

                    CurrentStep = StepLevel.Step3;
                }
                else
                {
                    KiesMessageBox.Show(Res.MSG_StopTransferByDisconnected1 + "\n"
                        + Res.MSG_StopTransferByDisconnected2);
                }
                
                BackupUI.Close();
            }
        }
        #endregion

        /// <summary>
        /// Each known step maps to the same step in SetStepVisibilty; unknown values change
        /// nothing.
        /// </summary>
        public void uiChangeStep(StepLevel step)
        {
            switch (step)
            {
                case StepLevel.Step1:
                    SetStepVisibilty(StepLevel.Step1);
                    break;
                case StepLevel.Step2:
                    SetStepVisibilty(StepLevel.Step2);
                    break;
                case StepLevel.Step3:
                    SetStepVisibilty(StepLevel.Step3);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Shows the failure message with the device name, adding the model name in parentheses
        /// when it differs, then sets CurrentStep to step 3 without redrawing the visuals.
        /// </summary>
        public void DisplayFailPopup()
        {
            string strContent;

            if (_deviceHelper.Device.DisplayName != _deviceHelper.Device.ModelName)
            {
                strContent = string.Format(Res.MSG_FWU_POPUP11, (_deviceHelper.Device.DisplayName + "(" + _deviceHelper.Device.ModelName + ")")); 
            }
            else
            {
                strContent = string.Format(Res.MSG_FWU_POPUP11, (_deviceHelper.Device.DisplayName));
            }

            KiesMessageBox.Show(strContent);
            CurrentStep = StepLevel.Step3;
        }


        /// <summary>
        /// Replaces the list entry with a new one carrying the given state. Only IsVisibleItem is
        /// copied from the old entry; the other fields come from the BackupContent constructor. The
        /// address book is always index 0 and external memory index 1, as built by
        /// uiChangeItemIcon.
        /// </summary>
        public void ChangeContentState(BackupRestoreWMItem category, BackupState state)
        {
            BackupContent content = new BackupContent(category, state);
            switch (category)
            {
                case BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY:
                    content.IsVisibleItem = BackupItemProperty.BackupContentList[1].IsVisibleItem;
                    BackupItemProperty.BackupContentList[1] = content;
                    break;
                case BackupRestoreWMItem.CONTENTS_ADDRESSBOOK:
                    content.IsVisibleItem = BackupItemProperty.BackupContentList[0].IsVisibleItem;
                    BackupItemProperty.BackupContentList[0] = content;
                    break;
            }

        }

        /// <summary>
        /// Back Up
        /// </summary>

        #region uiGetCheckItem
        public uint uiGetCheckItem()
        {
            // Checkbox mask for the view: my documents adds 1, the PIMS box adds 2, so both
            // checked gives 3.
            uint ret = 0;
            if (BackupUI.chb_MyDocforWin.IsChecked == true)
                ret++;
            if (BackupUI.chb_PimsforWin.IsChecked == true)
                ret += 2;

            return ret;
        }

        /// <summary>
        /// Always builds exactly two entries, address book then external memory, which the fixed
        /// indexes 0 and 1 used elsewhere rely on. Bit 0x2 selects the address book, bit 0x1
        /// external memory; mask 3 makes both checked and visible.
        /// </summary>
        public void uiChangeItemIcon(uint uItem)
        {

            ObservableCollection<BackupContent> backupContentList = new ObservableCollection<BackupContent>();
            BackupContent contentItem;

            if ((uItem & 2) == 0x2)
            {
                contentItem = new BackupContent();
                contentItem.BnRContentWMType = BackupRestoreWMItem.CONTENTS_ADDRESSBOOK;
                contentItem.BnrState = BackupState.None;
                contentItem.IsChecked = true;
                // Data is flagged as present only when the caller is 0; every other caller gets
                // false.
                if (_caller == 0)
                {
                    contentItem.IsDataExist = true;
                }
                else
                {
                    contentItem.IsDataExist = false;
                }
                contentItem.IsVisibleItem = true;
                backupContentList.Add(contentItem);
            }
            else
            {
                contentItem = new BackupContent();
                contentItem.BnRContentWMType = BackupRestoreWMItem.CONTENTS_ADDRESSBOOK;
                contentItem.BnrState = BackupState.None;
                contentItem.IsChecked = false;
                contentItem.IsDataExist = false;
                contentItem.IsVisibleItem = false;
                backupContentList.Add(contentItem);
            }

            if ((uItem & 0x1) == 0x1)
            {
                contentItem = new BackupContent();
                contentItem.BnRContentWMType = BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY;
                contentItem.BnrState = BackupState.None;
                contentItem.IsChecked = true;
                if (_caller == 0)
                {
                    contentItem.IsDataExist = true;
                }
                else
                {
                    contentItem.IsDataExist = false;
                }
                contentItem.IsVisibleItem = true;
                backupContentList.Add(contentItem);
            }
            else
            {
                contentItem = new BackupContent();
                contentItem.BnRContentWMType = BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY;
                contentItem.BnrState = BackupState.None;
                contentItem.IsChecked = false;
                contentItem.IsDataExist = false;
                contentItem.IsVisibleItem = false;
                backupContentList.Add(contentItem);
            }

            BackupItemProperty = new BackupItem(backupContentList);
        }
        #endregion

        /// <summary>
        /// Step 2 shows the progress page and hides start and skip; step 3 shows the result page
        /// and leaves the start, skip, close and progress-bar visibilities as step 2 set them. Any
        /// other value shows the selection page with the start message.
        /// </summary>
        private void SetStepVisibilty(StepLevel StrStep)
        {
            if (StrStep == StepLevel.Step2)
            {
                // Cancel is disabled while the transfer page is up, even though the cancel button
                // is made visible.
                CancelEnable = false;
                IsVisibleByStep = Visibility.Collapsed;
                IsVisbileByStep_Reverse = Visibility.Visible;

                VisiBilityStep1 = Visibility.Collapsed;
                VisiBilityStep2 = Visibility.Visible;
                VisiBilityStep3 = Visibility.Collapsed;
                // The separator follows the list: visible if either entry is visible.
                SaperaterVisibility = GetSaperaterVisibility();

                VisibleStartButton = Visibility.Collapsed;
                VisiBilityStep2PrgCross = Visibility.Collapsed;
                VisiBilityStep2Prg = Visibility.Visible;

                VisibleCancelButton = Visibility.Visible;
                CloseButtonVisibility = Visibility.Collapsed;
                VisibleConfigWarn = Visibility.Collapsed;

                VisiblSkipBackupButton = Visibility.Collapsed;
            }
            else if (StrStep == StepLevel.Step3)
            {
                CancelEnable = true;
                IsVisibleByStep = Visibility.Collapsed;
                IsVisbileByStep_Reverse = Visibility.Visible;

                VisiBilityStep1 = Visibility.Collapsed;
                VisiBilityStep2 = Visibility.Collapsed;
                VisiBilityStep3 = Visibility.Visible;
                SaperaterVisibility = GetSaperaterVisibility();

                VisibleCancelButton = Visibility.Collapsed;
                VisibleConfigWarn = Visibility.Collapsed;
            }
            else
            {
                IsVisibleByStep = Visibility.Visible;
                IsVisbileByStep_Reverse = Visibility.Collapsed;

                VisiBilityStep1 = Visibility.Visible;
                VisiBilityStep2 = Visibility.Collapsed;
                VisiBilityStep3 = Visibility.Collapsed;
                SaperaterVisibility = Visibility.Visible;

                VisibleCancelButton = Visibility.Visible;
                VisibleConfigWarn = Visibility.Visible;

                
                // The device name is followed by the model in parentheses only when the two
                // differ.
                if (_deviceHelper.Device.DisplayName != _deviceHelper.Device.ModelName)
                {
                    NotifyBackupStart = string.Format(Res.MSG_BackupStart, (_deviceHelper.Device.DisplayName + "(" + _deviceHelper.Device.ModelName + ")"));
                }
                else
                {
                    NotifyBackupStart = string.Format(Res.MSG_BackupStart, (_deviceHelper.Device.DisplayName));
                }

                // Only callers above 1 get the skip button on the selection page.
                if (_caller > 1)
                {
                    //defect #803351 fixing
                    VisiblSkipBackupButton = Visibility.Visible;
                }
                
            }
        }


        #region GetBnRProfileInfo
        /// <summary>
        /// For any caller above 0 the selection becomes 0x1 | 0x2, that is 3, whatever was passed
        /// in; caller 0 keeps its mask.
        /// </summary>
        private void GetBackupRestoreProfileInfo()
        {
            if (_caller > 0)     // deviceselect or as
            {
                _checkedItem = 0x0;
                _checkedItem |= 0x1;
                _checkedItem |= 0x2;
            }

        }
        #endregion

        /// <summary>
        /// Returns false when there is no device or PC link. Otherwise it scans the link's sibling
        /// connections, taking a browsable internal volume and any external volume; if several
        /// match, the last one wins.
        /// </summary>
        private bool GetConnectionList()
        {
            if (_deviceHelper == null || _deviceHelper.Device == null)
            {
                return false;
            }

            _deviceConnectionInfoModem = _deviceHelper.Device.GetPCLinkConnection();
            if (_deviceConnectionInfoModem == null)
            {
                return false;
            }

            foreach (IDeviceConnectionInfo connInfo in _deviceConnectionInfoModem.Parent.DeviceConnectionList)
            {
                //For Internal Memory
                if (connInfo.VolumeInfo == VolumeInfo.DEVICETYPE_INTERNAL && connInfo.CanBeBrowsed == true)
                {
                    if (_deviceConnectionInfoInternal != connInfo)
                    {
                        _deviceConnectionInfoInternal = connInfo;
                    }
                }
                //For External Memory
                else if (connInfo.VolumeInfo == VolumeInfo.DEVICETYPE_EXTERNAL)
                {
                    if (_deviceConnectionInfoExternal != connInfo)
                    {
                        _deviceConnectionInfoExternal = connInfo;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the DEVICEKEY property from the PC link, which must already be set.
        /// </summary>
        private string GetIMEINumber()
        {
            string strIMEINumber = _deviceConnectionInfoModem.GetDeviceDBProperty("DEVICEKEY");
            return strIMEINumber;
        }

        /// <summary>
        /// The name is the current local time as a four-digit year, two-digit month and day, then
        /// T, and a 24-hour hour and minute, with a .wbu extension; two calls in the same minute
        /// give the same name.
        /// </summary>
        private string GetFileName()
        {
            string strFileName = null;

            DateTime curTime = DateTime.Now;
            strFileName = String.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}.wbu", curTime.Year, curTime.Month, curTime.Day, curTime.Hour, curTime.Minute);


            _currentFileName = strFileName;

            // _workingPath is prepended as is, so it must already end with a path separator.
            return _workingPath + strFileName;
        }

        #region StartBackup
        private void StartBackup()
        {
            // CRM
            int contentToBackup = GetCheckedItem();
            // The mask is logged as a decimal string; address book plus external memory is 0x1 |
            // 0x8, which logs as "9".
            string strContent = contentToBackup.ToString();
            ((IPlugin)_devicehost).PluginHost.CRMManager.AddAction(CRM_Category.DMain, Interface.Util.DMainAction.PreBackup, strContent, true);

            int nOSType = 16; // Win CE Ax.x /Win Mo xx.x
            BRInstance.SetMobileInfo(BackupRestoreLib._MOBILE_TYPE._MOBILE_TYPE_QUAVILOR, BackupRestoreLib._MODE_TASK._MODE_TASK_BACKUP, nOSType, _deviceHelper.Device.ModelName, GetIMEINumber());

            // Set Contents			
            BRInstance.SetContents(contentToBackup);
            // Contents and file path are set before Start so the library reads them when the run
            // begins.
            BRInstance.SetFilePath(_wbuFilePath);
            BRInstance.Start();
            // Both entries become Ready first; the first checked one is then set to Transfer.
            ChangeContentStateReady();
            GetFirstContent();
            ChangeContentState(_firstContent, BackupState.Transfer);
        }

        private void ChangeContentStateReady()
        {
            ChangeContentState(BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY, BackupState.Ready);
            ChangeContentState(BackupRestoreWMItem.CONTENTS_ADDRESSBOOK, BackupState.Ready);
        }

        /// <summary>
        /// The address book is preferred when both are checked; if neither is checked,
        /// _firstContent keeps its previous value.
        /// </summary>
        private void GetFirstContent()
        {
            if (BackupItemProperty.BackupContentList[0].IsChecked)
            {
                _firstContent = BackupRestoreWMItem.CONTENTS_ADDRESSBOOK;
            }
            else if (BackupItemProperty.BackupContentList[1].IsChecked)
            {
                _firstContent = BackupRestoreWMItem.CONTENTS_EXTERNAL_MEMORY;
            }
        }

        #endregion

        #region Else

        // SettingOption_refactor
        public bool DeleteFolder(string strPath)
        {
            // Returns true when the folder does not exist, and false only if listing, attribute
            // changes or deletion throws.
            DirectoryInfo root = null;
            FileInfo[] Files = null;
            try
            {
                if (Directory.Exists(strPath) == true)
                {
                    root = new DirectoryInfo(strPath);
                    // Attributes are reset to Normal on every file first, because a recursive
                    // Directory.Delete fails on read-only files.
                    Files = root.GetFiles("*.*", SearchOption.AllDirectories);
                    foreach (FileInfo file in Files)
                        file.Attributes = FileAttributes.Normal;
                    Directory.Delete(strPath, true);
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message + err.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// This mask uses different bits from uiGetCheckItem: 0x1 for the address book at index 0
        /// and 0x8 for external memory at index 1. A missing item or list gives 0.
        /// </summary>
        private int GetCheckedItem()
        {
            int contentToBackup = 0;

            if (BackupItemProperty == null || BackupItemProperty.BackupContentList == null)
            {
                return contentToBackup;
            }
            
            if (BackupItemProperty.BackupContentList[1] != null && BackupItemProperty.BackupContentList[1].IsChecked == true)
            {
                contentToBackup |= 0x8;
            }
            if (BackupItemProperty.BackupContentList[0] != null && BackupItemProperty.BackupContentList[0].IsChecked == true)
            {
                contentToBackup |= 0x1;
            }

            return contentToBackup;
        }

        /// <summary>
        /// Releases the device helper's backup/restore state, then detaches the link event handler;
        /// removing a handler that was never attached does nothing.
        /// </summary>
        public void UnInitialize()
        {
            Log("Backup UnInitialize Start");
            _deviceHelper.BackupRestoreDeInit();

            if (_deviceConnectionInfoModem != null)
            {
                _deviceConnectionInfoModem.OpenStateEvent -= _deviceConnectionInfoModem_OpenStateEvent;
            }
        }

        /// <summary>
        /// Checks only the first two entries; any exception, for example a missing item or a list
        /// shorter than two, gives Collapsed.
        /// </summary>
        private Visibility GetSaperaterVisibility()
        {
            try
            {
                for (int i = 0; i < 2; i++)
                {
                    if (BackupItemProperty.BackupContentList[i].IsVisibleItem == true)
                    {
                        return Visibility.Visible;
                    }
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message + err.StackTrace);
                return Visibility.Collapsed;
            }

            return Visibility.Collapsed;
        }

        #endregion

        /// <summary>
        /// Drops the reference to the view before the base disposal so the view model no longer
        /// holds it.
        /// </summary>
        protected override void OnDispose()
        {
            BackupUI = null;
            base.OnDispose();
        }

    }
}
