/*
 * Runs a wizard dialog that restores a chosen .wbu backup to a connected device through
 * BackupRestoreLib. Backup files are recorded as registry subkeys under RegistryManager.Root\BnR,
 * and RestoreFileListUp turns those subkeys into the bound FileList; the default folder is scanned
 * into the registry only once. SetStepVisibilty switches the visible panels between Step1 (pick a
 * file), Step2 (tick contents and see memory), Step3 (restoring) and Step4 (result), and rebuilds
 * the two content rows (Phonebook first, MyDocs second) that SetItemStatus addresses by index.
 * RestoreStartCommand_Execute hands the ticked content bits and the file path to BRInstance. The
 * three BackupRestoreEvent_ handlers then move the percentage text, currentJob and the row states
 * until the end count reaches the total reported at init. Initialize must find the device
 * connection before it subscribes to disconnection, and UnInitialize removes the temp tree and
 * that subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using Kies.MVVM;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Kies.Common.Util;
using Kies.Common.MDG;
using BackupRestoreLib;
using Microsoft.Win32;
using System.IO;
using System.Windows.Controls;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class RestoreDlgWMVM : ViewModelBase
    {
        /// <summary>
        /// Delegates typed for the library's init, progress and end events; their signatures match
        /// the three BackupRestoreEvent_ handlers further down, which take a file count, a content
        /// id with a percentage and name, and no arguments respectively.
        /// </summary>
        _IBackupRestoreEvents_ProgressInitEventEventHandler _ProgressInitEvent;
        _IBackupRestoreEvents_ProgressEventEventHandler _ProgressEvent;
        _IBackupRestoreEvents_ProgressEndEventEventHandler _ProgressEndEvent;
        
        /// <summary>
        /// Library instance used by RestoreFileListUp (GetAvailableContents), by
        /// RestoreStartCommand_Execute (SetMobileInfo, SetContents, SetFilePath, Start) and by
        /// CancelCommand_Execute (Cancel); it must be non-null before any of these run.
        /// </summary>
        BackupRestoreLib.BackupRestoreClass BRInstance;

        private IDeviceHost _devicehost;
        private IDeviceHelper _deviceHelper;
        private IDeviceProfile _deviceProfile;
        /// <summary>
        /// PC link connection found by GetConnectionInfo and looked up again by GetMemoryStatus;
        /// Initialize subscribes to its OpenStateEvent, and its Parent lists every volume
        /// connection of the device.
        /// </summary>
        private IDeviceConnectionInfo _deviceConnectionInfoModem;
        /// <summary>
        /// Browsable internal volume recorded by GetConnectionInfo; ConnectDeviceNumber reads the
        /// phone number from its Parent, so it stays empty until that lookup has found one.
        /// </summary>
        private IDeviceConnectionInfo _deviceConnectionInfoInternal;
        private IDeviceConnectionInfo _deviceConnectionInfoExternal;
        /// <summary>
        /// Replaced with a new list each time either profile reader runs, so entries never carry
        /// over between calls.
        /// </summary>
        private List<BnRProfileInfo> _listBnRProfileInfo;
        /// <summary>
        /// Working list in registry subkey order; RestoreFileListUp clears and refills it, then
        /// copies it in reverse into FileList.
        /// </summary>
        private List<BackupedSBUFileInfo> _listBackupedSBUInfo = new List<BackupedSBUFileInfo>();
        private List<RestoreFileInfo> _listRestoreFileInfo = new List<RestoreFileInfo>();
        /// <summary>
        /// Set by GetFirstContent from the two checkboxes; when neither is ticked it keeps its
        /// previous value, which is the enum's default before the first start.
        /// </summary>
        private BackupRestoreWMItem _firstContent;
        private RestoreStep _currentStep;
        private List<string> listConfigurationFilePath = new List<string>();
        private List<string> listBookMarkFilePath = new List<string>();
        private List<string> listPhotoFilePath = new List<string>();
        private List<string> listMusicFilePath = new List<string>();
        private List<string> listVideoFilePath = new List<string>();
        private List<string> listRestoreMessage = new List<string>();
        /// <summary>
        /// Two-row content list bound to the view; every builder adds Phonebook first and MyDocs
        /// second, which is the order SetItemStatus relies on when it indexes rows 0 and 1.
        /// </summary>
        private RestoreItem _restoreItem = new RestoreItem(new ObservableCollection<RestoreContent>());
        private RestoreItemFinish _eachItemFinish = new RestoreItemFinish();

        /// <summary>
        /// Content count reported by the init event and used as the divisor for every percentage;
        /// UnInitialize sets it back to 0.
        /// </summary>
        private int _totalRestoreCount = 0;
        /// <summary>
        /// Finished-content counter; the end handler is the only place that changes it.
        /// </summary>
        private int _currentRestoreCount = 0;

        /// <summary>
        /// First filled from CheckSupportApp and then forced to true once the connection is found,
        /// so the CRM action in Initialize runs whenever GetConnectionInfo succeeds.
        /// </summary>
        private bool _supportBackupRestore = false;

        private uint uProfileCategoryFlagBit = 0;

        /// <summary>
        /// Bit sum from GetCheckedItemList, captured when a restore starts; Step3 rebuilds the rows
        /// from it, and Initialize reports it to CRM, where it is still 0 on a fresh instance.
        /// </summary>
        private uint selectedItems = 0;
        /// <summary>
        /// Full path chosen in the open dialog; RestoreFileListUp compares it with each entry's
        /// FullPath so the picked file becomes the selection after the rebuild.
        /// </summary>
        private string currentSelectFileName = "";
        private bool _InitializeSuccess = false;
        /// <summary>
        /// Last temp folder created by SearchFileInfoSettingFromWBU; UnInitialize derives the
        /// folder it deletes from this value.
        /// </summary>
        private string _targetPath = "";

        /// <summary>
        /// Both names come from profile paths read in GetBackupRestoreProfileInfo and keep their
        /// empty defaults when the profile has no such path.
        /// </summary>
        private string _bookmarkFileName = "";
        private string _ConfigFileName = "";

        private string _workingPath = "";

        private RestoreDlgWM _restoreUI;

        private ObservableCollection<BackupedSBUFileInfo> _FileList = new ObservableCollection<BackupedSBUFileInfo>();

        #region Property

        private int _transferProgressMax;
        private string _transferFileName = "";

        private string restoreSelectString;
        private int progressValue;
        private string progressString;
        private string transferTitle;

        private bool _restoreResult = false;
        /// <summary>
        /// Both result banners start collapsed; Step4 shows the success one and
        /// CancelCommand_Execute swaps it for the cancel one.
        /// </summary>
        private Visibility _VisivilityRestoreCancle = Visibility.Collapsed;
        private Visibility _VisivilityRestoreSucsess = Visibility.Collapsed;
        private bool _showLoadingAnimation;
        private long _internalUsedMemory;
        private long _internalFreeMemory;
        private long _internalTotalMemory;
        private string _internalMemoryStatus = "0GB / 0GB";
        private long _exteralUsedMemory1;
        private long _exteralFreeMemory1;
        /// <summary>
        /// The external total starts at 100 rather than 0, so a bound bar has a non-zero maximum
        /// before the first memory read.
        /// </summary>
        private long _exteralTotalMemory1 = 100;
        private string _exterallMemoryStatus1 = "0GB / 0GB";

        private Visibility _internalProgressCheck;
        private Visibility internalProgressCheckProgressBar;
        private Visibility closeButtonVisibility;
        private Visibility _internalProgressText;
        private Visibility _internalProgressBar;
        private Visibility _externalProgressCheck1;
        private Visibility _externalProgressText1;
        private Visibility _externalProgressBar1;
        private Visibility _externalProgressCheck2 = Visibility.Collapsed;
        private Visibility _externalProgressText2 = Visibility.Collapsed;
        private Visibility _externalProgressBar2 = Visibility.Collapsed;

        private Visibility _StepVisibility = Visibility.Collapsed;
        private Visibility _StepVisibility_Reverse;
        private Visibility _StepVisibility_1;
        private Visibility _StepVisibility_2;
        private Visibility _StepVisibility_3;
        private Visibility _StepVisibility_3Prg;
        private Visibility _StepVisibility_4;

        private Visibility _refreshVisibility;
        private Visibility _previousVisibility;
        private Visibility _restoreStartVisibility;
        private Visibility visibilityReboot;
        private Visibility _cancelVisibility;
        private Visibility _nextVisibility;
        private Visibility _completeVisibility;

        private Visibility _selectedItemPhonebook = Visibility.Collapsed;
        private Visibility _selectedItemCalendar = Visibility.Collapsed;
        private Visibility _selectedItemSms = Visibility.Collapsed;
        private Visibility _selectedItemMms = Visibility.Collapsed;
        private Visibility _selectedItemMemo = Visibility.Collapsed;
        private Visibility _selectedItemConfiguration = Visibility.Collapsed;
        private Visibility _selectedItemEmail = Visibility.Collapsed;
        private Visibility _selectedItemBookmark = Visibility.Collapsed;
        private Visibility _selectedItemMusic = Visibility.Collapsed;
        private Visibility _selectedItemPhoto = Visibility.Collapsed;
        private Visibility _selectedItemVideo = Visibility.Collapsed;
        private Visibility _selectedItemEtc = Visibility.Collapsed;
        /// <summary>
        /// Starts as an empty entry whose content list is null, which NextCommand_Execute treats as
        /// no backup chosen.
        /// </summary>
        private BackupedSBUFileInfo _currentSBUFileInfo = new BackupedSBUFileInfo();

        /// <summary>
        /// Which tracked content is running: the init event sets PIMS, the end handler advances it
        /// to MyDocs, and progress events for PIMS or MyDocs also write it.
        /// </summary>
        private _WM_CONTENTS_TYPE currentJob = _WM_CONTENTS_TYPE.WM_CONTENTS_FINISH;

        /// <summary>
        /// Setting it only raises the change notification; the panels change through
        /// SetStepVisibilty, so the commands set both.
        /// </summary>
        public RestoreStep CurrentStep { get { return _currentStep; } set { _currentStep = value; OnPropertyChanged("CurrentStep"); } }

        /// <summary>
        /// Becomes true only at the very end of Initialize; nothing here sets it back to false.
        /// </summary>
        public bool InitializeSuccess { get { return _InitializeSuccess; } set { this._InitializeSuccess = value; } }

        /// <summary>
        /// The dialog view; Step2, Step3, Step4, the item-status builders and the close paths all
        /// use its checkboxes, X button or Close, so it must be set before any of them run.
        /// </summary>
        public RestoreDlgWM RestoreUI { get { return _restoreUI; } set { _restoreUI = value; } }
        public BackupedSBUFileInfo CurrentSBUFileInfo { get { return _currentSBUFileInfo; } set { _currentSBUFileInfo = value; OnPropertyChanged("CurrentSBUFileInfo"); } }


        /// <summary>
        /// The getter recreates the collection if it was set to null, so readers never get null;
        /// only the setter raises a change for a replaced collection.
        /// </summary>
        public ObservableCollection<BackupedSBUFileInfo> FileList
        {
            get {
                if (this._FileList == null)
                {
                    this._FileList = new ObservableCollection<BackupedSBUFileInfo>();
                }
                return this._FileList;
            }
            set { _FileList = value; OnPropertyChanged("FileList"); }
        }

        

        /// <summary>
        /// Returns an empty string when no helper or name is available; the setter ignores
        /// assignments, so a binding cannot change it.
        /// </summary>
        public string ConnectDeviceName { get { if (this._deviceHelper != null && this._deviceHelper.DeviceName != null) return this._deviceHelper.DeviceName; else return ""; } set { } }
        /// <summary>
        /// Empty until GetConnectionInfo has recorded an internal volume whose Parent is set; the
        /// empty setter discards writes.
        /// </summary>
        public string ConnectDeviceNumber { get { if (this._deviceConnectionInfoInternal != null && this._deviceConnectionInfoInternal.Parent != null) return this._deviceConnectionInfoInternal.Parent.PhoneNumber; else return ""; } set { } }
        
        public string TransferFileName { get { return _transferFileName; } set { _transferFileName = value; OnPropertyChanged("TransferFileName"); } }
        public int TransferProgressMax { get { return _transferProgressMax; } set { _transferProgressMax = value; OnPropertyChanged("TransferProgressMax"); } }
        /// <summary>
        /// The setter stores a formatted message, so the getter never returns the value that was
        /// set.
        /// </summary>
        public string RestoreSelectString { get { return this.restoreSelectString; } set { this.restoreSelectString = string.Format(Res.MSG_RestoreSelectFile, value); OnPropertyChanged("RestoreSelectString"); } }
        /// <summary>
        /// Per-content percentage from the progress event, shown against TransferProgressMax.
        /// </summary>
        public int ProgressValue { get { return this.progressValue; } set { this.progressValue = value; OnPropertyChanged("ProgressValue"); } }
        public string ProgressString { get { return this.progressString; } set { this.progressString = value; OnPropertyChanged("ProgressString"); } }
        public string TransferTitle { get { return this.transferTitle; } set { this.transferTitle = value; OnPropertyChanged("TransferTitle"); } }
        /// <summary>
        /// Unlike its neighbours, this setter raises no change notification, so a bound view will
        /// not see updates.
        /// </summary>
        public bool RestoreResult { get { return this._restoreResult; } set { this._restoreResult = value; } }

        public Visibility VisivilityRestoreCancle { get { return this._VisivilityRestoreCancle; } set { this._VisivilityRestoreCancle = value; OnPropertyChanged("VisivilityRestoreCancle"); } }
        public Visibility VisivilityRestoreSucsess { get { return this._VisivilityRestoreSucsess; } set { this._VisivilityRestoreSucsess = value; OnPropertyChanged("VisivilityRestoreSucsess"); } }

        public RestoreItem RestoreItemProperty { get { return this._restoreItem; } set { this._restoreItem = value; OnPropertyChanged("RestoreItemProperty"); } }

        /// <summary>
        /// Both callers set it true right before RestoreFileListUp and false right after it on the
        /// same thread.
        /// </summary>
        public bool ShowLoadingAnimation
        {
            get { return _showLoadingAnimation; }
            set { _showLoadingAnimation = value; OnPropertyChanged("ShowLoadingAnimation"); }
        }

        /// <summary>
        /// Memory values are whole megabytes for the internal volume and whole gigabytes for the
        /// external one, as GetMemoryStatus divides them.
        /// </summary>
        public long InternalUsedMemory 
        { 
            get { return this._internalUsedMemory; } 
            set { this._internalUsedMemory = value; OnPropertyChanged("InternalUsedMemory"); }
        }

        public long InternalFreeMemory 
        { 
            get { return this._internalFreeMemory; } 
            set { this._internalFreeMemory = value; OnPropertyChanged("InternalFreeMemory"); } 
        }

        public long InternalTotalMemory 
        { 
            get { return this._internalTotalMemory; } 
            set { this._internalTotalMemory = value; OnPropertyChanged("InternalTotalMemory"); } 
        }

        /// <summary>
        /// The initial text uses GB, but GetMemoryStatus replaces it with an MB string once an
        /// internal volume is measured.
        /// </summary>
        public string InternalMemoryStatus 
        { 
            get { return this._internalMemoryStatus; } 
            set { this._internalMemoryStatus = value; OnPropertyChanged("InternalMemoryStatus"); } 
        }

        public long ExternalUsedMemory1 
        { 
            get { return this._exteralUsedMemory1; } 
            set { this._exteralUsedMemory1 = value; OnPropertyChanged("ExternalUsedMemory1"); } 
        }

        public long ExternalFreeMemory1 
        { 
            get { return this._exteralFreeMemory1; } 
            set { this._exteralFreeMemory1 = value; OnPropertyChanged("ExternalFreeMemory1"); } 
        }

        public long ExternalTotalMemory1 
        { 
            get { return this._exteralTotalMemory1; } 
            set { this._exteralTotalMemory1 = value; OnPropertyChanged("ExternalTotalMemory1"); }
        }

        public string ExternalMemoryStatus1 
        { 
            get { return this._exterallMemoryStatus1; } 
            set { this._exterallMemoryStatus1 = value; OnPropertyChanged("ExternalMemoryStatus1"); } 
        }

        /// <summary>
        /// Memory panel flags: Step3 shows the internal and first external sets, Step4 hides them,
        /// and GetMemoryStatus shows the set for each volume it measured.
        /// </summary>
        public Visibility InternalProgressCheck { get { return this._internalProgressCheck; } set { this._internalProgressCheck = value; OnPropertyChanged("InternalProgressCheck"); } }
        /// <summary>
        /// Collapsed when the internal total is 0 or when a volume in the list is neither internal
        /// nor external.
        /// </summary>
        public Visibility InternalProgressCheckProgressBar { get { return this.internalProgressCheckProgressBar; } set { this.internalProgressCheckProgressBar = value; OnPropertyChanged("InternalProgressCheckProgressBar"); } }
        public Visibility CloseButtonVisibility { get { return this.closeButtonVisibility; } set { this.closeButtonVisibility = value; OnPropertyChanged("CloseButtonVisibility"); } }
        public Visibility InternalProgressText { get { return this._internalProgressText; } set { this._internalProgressText = value; OnPropertyChanged("InternalProgressText"); } }
        public Visibility InternalProgressBar { get { return this._internalProgressBar; } set { this._internalProgressBar = value; OnPropertyChanged("InternalProgressBar"); } }

        public Visibility ExternalProgressCheck1 { get { return this._externalProgressCheck1; } set { this._externalProgressCheck1 = value; OnPropertyChanged("ExternalProgressCheck1"); } }
        public Visibility ExternalProgressText1 { get { return this._externalProgressText1; } set { this._externalProgressText1 = value; OnPropertyChanged("ExternalProgressText1"); } }
        public Visibility ExternalProgressBar1 { get { return this._externalProgressBar1; } set { this._externalProgressBar1 = value; OnPropertyChanged("ExternalProgressBar1"); } }
        /// <summary>
        /// The second external set starts collapsed and nothing in this class changes it.
        /// </summary>
        public Visibility ExternalProgressCheck2 { get { return this._externalProgressCheck2; } set { this._externalProgressCheck2 = value; OnPropertyChanged("ExternalProgressCheck2"); } }
        public Visibility ExternalProgressText2 { get { return this._externalProgressText2; } set { this._externalProgressText2 = value; OnPropertyChanged("ExternalProgressText2"); } }
        public Visibility ExternalProgressBar2 { get { return this._externalProgressBar2; } set { this._externalProgressBar2 = value; OnPropertyChanged("ExternalProgressBar2"); } }

        /// <summary>
        /// SetStepVisibilty collapses the step panels and then shows the requested one;
        /// StepVisibility belongs to Step1 and StepVisibility_Reverse to every later step.
        /// </summary>
        public Visibility StepVisibility { get { return this._StepVisibility; } set { this._StepVisibility = value; OnPropertyChanged("StepVisibility"); } }
        public Visibility StepVisibility_Reverse { get { return this._StepVisibility_Reverse; } set { this._StepVisibility_Reverse = value; OnPropertyChanged("StepVisibility_Reverse"); } }
        public Visibility StepVisibility_1 { get { return this._StepVisibility_1; } set { this._StepVisibility_1 = value; OnPropertyChanged("StepVisibility_1"); } }
        public Visibility StepVisibility_2 { get { return this._StepVisibility_2; } set { this._StepVisibility_2 = value; OnPropertyChanged("StepVisibility_2"); } }
        public Visibility StepVisibility_3 { get { return this._StepVisibility_3; } set { this._StepVisibility_3 = value; OnPropertyChanged("StepVisibility_3"); } }
        /// <summary>
        /// Unlike the other step flags, SetStepVisibilty does not collapse this one at its start,
        /// so once Step3 shows it, it stays visible.
        /// </summary>
        public Visibility StepVisibility_3Prg { get { return this._StepVisibility_3Prg; } set { this._StepVisibility_3Prg = value; OnPropertyChanged("StepVisibility_3Prg"); } }

        public Visibility StepVisibility_4 { get { return this._StepVisibility_4; } set { this._StepVisibility_4 = value; OnPropertyChanged("StepVisibility_4"); } }

        /// <summary>
        /// Button visibilities, set per step by SetStepVisibilty; Cancel is visible in every step
        /// except Step4.
        /// </summary>
        public Visibility RefreshVisibility { get { return this._refreshVisibility; } set { this._refreshVisibility = value; OnPropertyChanged("RefreshVisibility"); } }
        public Visibility PreviousVisibility { get { return this._previousVisibility; } set { this._previousVisibility = value; OnPropertyChanged("PreviousVisibility"); } }
        public Visibility RestoreStartVisibility { get { return this._restoreStartVisibility; } set { this._restoreStartVisibility = value; OnPropertyChanged("RestoreStartVisibility"); } }
        public Visibility VisibilityReboot { get { return this.visibilityReboot; } set { this.visibilityReboot = value; OnPropertyChanged("VisibilityReboot"); } }
        public Visibility CancelVisibility { get { return this._cancelVisibility; } set { this._cancelVisibility = value; OnPropertyChanged("CancelVisibility"); } }
        public Visibility NextVisibility { get { return this._nextVisibility; } set { this._nextVisibility = value; OnPropertyChanged("NextVisibility"); } }
        public Visibility CompleteVisibility { get { return this._completeVisibility; } set { this._completeVisibility = value; OnPropertyChanged("CompleteVisibility"); } }

        /// <summary>
        /// Summary flags for content kinds; in this class only SelectedItemConfiguration and
        /// SelectedItemPhonebook are written, by the two SetCurrentItemStatus overloads.
        /// </summary>
        public Visibility SelectedItemPhonebook { get { return this._selectedItemPhonebook; } set { this._selectedItemPhonebook = value; OnPropertyChanged("SelectedItemPhonebook"); } }
        public Visibility SelectedItemCalendar { get { return this._selectedItemCalendar; } set { this._selectedItemCalendar = value; OnPropertyChanged("SelectedItemCalendar"); } }
        public Visibility SelectedItemSMS { get { return this._selectedItemSms; } set { this._selectedItemSms = value; OnPropertyChanged("SelectedItemSMS"); } }
        public Visibility SelectedItemMMS { get { return this._selectedItemMms; } set { this._selectedItemMms = value; OnPropertyChanged("SelectedItemMMS"); } }
        public Visibility SelectedItemMemo { get { return this._selectedItemMemo; } set { this._selectedItemMemo = Visibility.Visible; OnPropertyChanged("SelectedItemMemo"); } }
        /// <summary>
        /// SelectedItemMemo and SelectedItemEmail ignore the assigned value and always become
        /// Visible.
        /// </summary>
        public Visibility SelectedItemConfiguration { get { return this._selectedItemConfiguration; } set { this._selectedItemConfiguration = value; OnPropertyChanged("SelectedItemConfiguration"); } }
        public Visibility SelectedItemEmail { get { return this._selectedItemEmail; } set { this._selectedItemEmail = Visibility.Visible; OnPropertyChanged("SelectedItemEmail"); } }
        public Visibility SelectedItemBookmark { get { return this._selectedItemBookmark; } set { this._selectedItemBookmark = value; OnPropertyChanged("SelectedItemBookmark"); } }
        public Visibility SelectedItemMusic { get { return this._selectedItemMusic; } set { this._selectedItemMusic = value; OnPropertyChanged("SelectedItemMusic"); } }
        public Visibility SelectedItemPhoto { get { return this._selectedItemPhoto; } set { this._selectedItemPhoto = value; OnPropertyChanged("SelectedItemPhoto"); } }
        public Visibility SelectedItemVideo { get { return this._selectedItemVideo; } set { this._selectedItemVideo = value; OnPropertyChanged("SelectedItemVideo"); } }
        public Visibility SelectedItemEtc { get { return this._selectedItemEtc; } set { this._selectedItemEtc = value; OnPropertyChanged("SelectedItemEtc"); } }

        #endregion

        #region Restore listview

        /// <summary>
        /// One backup file as listed in the dialog, built from a registry entry by
        /// RestoreFileListUp; it derives from ViewModelBase so that each property change updates
        /// its bound row.
        /// </summary>
        public class BackupedSBUFileInfo : ViewModelBase
        {
            private string _fullPath;
            private string _fileName;
            private string _modelName;
            private string _backupDate;
            private string _backupSize;
            private string _phoneNumber;

            private Visibility _itemPhonebook = Visibility.Collapsed;
            private Visibility _itemCalendar = Visibility.Collapsed;
            private Visibility _itemSms = Visibility.Collapsed;
            private Visibility _itemMms = Visibility.Collapsed;
            private Visibility _itemMemo = Visibility.Collapsed;
            private Visibility _itemConfiguration = Visibility.Collapsed;
            private Visibility _itemEmail = Visibility.Collapsed;
            private Visibility _itemBookmark = Visibility.Collapsed;
            private Visibility _itemMusic = Visibility.Collapsed;
            private Visibility _itemPhoto = Visibility.Collapsed;
            private Visibility _itemVideo = Visibility.Collapsed;
            private Visibility _itemEtc = Visibility.Collapsed;
            private Visibility _itemPims = Visibility.Collapsed;
            private Visibility _itemMyDoc = Visibility.Collapsed;

            /// <summary>
            /// Null on a default-constructed entry; RestoreFileListUp always assigns a list,
            /// possibly empty, and the step code adds its values together as bits.
            /// </summary>
            public List<BackupRestoreWMItem> _listBackedContent;

            #region Property

            public string FullPath { get { return _fullPath; } set { _fullPath = value; OnPropertyChanged("FullPath"); } }
            public string FileName { get { return _fileName; } set { _fileName = value; OnPropertyChanged("FileName"); } }
            public string ModelName { get { return _modelName; } set { _modelName = value; OnPropertyChanged("ModelName"); } }
            public string BackupDate { get { return _backupDate; } set { _backupDate = value; OnPropertyChanged("BackupDate"); } }
            public string BackupSize
            {
                get
                {
                    double size = Convert.ToDouble(_backupSize);
                    string sizeString = string.Empty;
                    // Units are binary, 1024, 1,048,576 and 1,073,741,824 bytes, and the largest
                    // unit that is at least 1 is used.
                    double KB = size / 1024;
                    double MB = size / 1048576;
                    double GB = size / 1073741824;
                    if (GB >= 1)
                    {
                        // The tenths digit decides the format: 1,610,612,736 bytes is 1.5 GB and
                        // shows "1.5GB", while exactly 2 GB shows "2GB".
                        if (((int)(GB * 10) % 10) == 0)
                        {
                            sizeString = string.Format("{0:d}{1}", (int)GB, "GB");
                        }
                        else
                        {
                            // The {0:0.0} format rounds while the tenths test truncates, so 1.96
                            // GB has tenths digit 9 and shows as "2.0GB".
                            sizeString = string.Format("{0:0.0}{1}", GB, "GB");
                        }
                    }
                    else if (MB >= 1)
                    {
                        if (((int)(MB * 10) % 10) == 0)
                        {
                            // {0:d} needs an integer, hence the cast; 10.04 MB gives 100 tenths,
                            // digit 0, and shows "10MB".
                            sizeString = string.Format("{0:d}{1}", (int)MB, "MB");
                        }
                        else
                        {
                            sizeString = string.Format("{0:0.0}{1}", MB, "MB");
                        }
                    }
                    else if (KB >= 1)
                    {
                        if (((int)(KB * 10) % 10) == 0)
                        {
                            sizeString = string.Format("{0:d}{1}", (int)KB, "KB");
                        }
                        else
                        {
                            sizeString = string.Format("{0:0.0}{1}", KB, "KB");
                        }
                    }
                    else
                    {
                        // Files under 1 KB show an empty size.
                        sizeString = "";
                    }
                    return sizeString;

                }
                // The raw byte text is stored unformatted, and formatting happens only in the
                // getter.
                set { _backupSize = value; OnPropertyChanged("BackupSize"); }
            }
            public string PhoneNumber { get { return _phoneNumber; } set { _phoneNumber = value; OnPropertyChanged("PhoneNumber"); } }

            public Visibility ItemPhonebook { get { return this._itemPhonebook; } set { this._itemPhonebook = value; OnPropertyChanged("ItemPhonebook"); } }
            public Visibility ItemCalendar { get { return this._itemCalendar; } set { this._itemCalendar = value; OnPropertyChanged("ItemCalendar"); } }
            public Visibility ItemSMS { get { return this._itemSms; } set { this._itemSms = value; OnPropertyChanged("ItemSMS"); } }
            public Visibility ItemMMS { get { return this._itemMms; } set { this._itemMms = value; OnPropertyChanged("ItemMMS"); } }
            public Visibility ItemMemo { get { return this._itemMemo; } set { this._itemMemo = value; OnPropertyChanged("ItemMemo"); } }
            public Visibility ItemConfiguration { get { return this._itemConfiguration; } set { this._itemConfiguration = value; OnPropertyChanged("ItemConfiguration"); } }
            public Visibility ItemEmail { get { return this._itemEmail; } set { this._itemEmail = value; OnPropertyChanged("ItemEmail"); } }
            public Visibility ItemBookmark { get { return this._itemBookmark; } set { this._itemBookmark = value; OnPropertyChanged("ItemBookmark"); } }
            public Visibility ItemMusic { get { return this._itemMusic; } set { this._itemMusic = value; OnPropertyChanged("ItemMusic"); } }
            public Visibility ItemPhoto { get { return this._itemPhoto; } set { this._itemPhoto = value; OnPropertyChanged("ItemPhoto"); } }
            public Visibility ItemVideo { get { return this._itemVideo; } set { this._itemVideo = value; OnPropertyChanged("ItemVideo"); } }
            public Visibility ItemEtc { get { return this._itemEtc; } set { this._itemEtc = value; OnPropertyChanged("ItemEtc"); } }
            public Visibility ItemPims { get { return this._itemPims; } set { this._itemPims = value; OnPropertyChanged("ItemPims"); } }
            public Visibility ItemMyDoc { get { return this._itemMyDoc; } set { this._itemMyDoc = value; OnPropertyChanged("ItemMyDoc"); } }
            #endregion
        }

        #endregion

        #region RestoreDataClass

        /// <summary>
        /// Plain data holder with public fields. The constructor sets the device model name, device
        /// path and local path to empty strings, while the two folder paths stay null.
        /// </summary>
        public class RestoreFileInfo
        {
            public string _deviceModelName;
            public string _devicePath;
            public string _localPath;
            public string _deviceFolderPath;
            public string _localFolderPath;
            public BackupRestoreWMItem _contentType;
            
            public object Data
            {
                get;
                set;
            }

            public SBUFile sbuFile;

            public RestoreFileInfo()
            {
                _deviceModelName = _devicePath = _localPath = "";
                // A literal 0 converts to any enum without a cast, giving the enum's zero value.
                _contentType = 0;
                this.Data = null;
                sbuFile = null;
            }
        }

        /// <summary>
        /// One completion flag per content kind, all false at construction.
        /// </summary>
        public class RestoreItemFinish
        {
            public bool bFinishPhonebook = false;
            public bool bFinishCalendar = false;
            public bool bFinishSMS = false;
            public bool bFinishMMS = false;
            public bool bFinishMemo = false;
            public bool bFinishConfiguration = false;
            public bool bFinishEmail = false;
            public bool bFinishBookmark = false;
            public bool bFInishMusic = false;
            public bool bFinishPhoto = false;
            public bool bFinishVideo = false;
            public bool bFinishETC = false;
        }
        #endregion

        #region ICommand Members
        /// <summary>
        /// Each command is created on first read and reused after that; its can-execute delegate
        /// always returns true.
        /// </summary>
        private RelayCommand _DelleteListboxitemCommand;
        public ICommand DelleteListboxitemCommand
        {
            get
            {
                if (this._DelleteListboxitemCommand == null)
                {
                    this._DelleteListboxitemCommand = new RelayCommand(param => this.DeleteCommand_Execute(param), param => true);
                }
                return this._DelleteListboxitemCommand;
            }
        }

        /// <summary>
        /// Removes the entry whose FileName equals the current selection's name and deletes its
        /// registry key. The command parameter is ignored, and matching uses the file name, which
        /// is also the registry key name.
        /// </summary>
        public void DeleteCommand_Execute(object sender)
        {
            foreach (BackupedSBUFileInfo item in this.FileList)
            {
                if (item.FileName == this.CurrentSBUFileInfo.FileName)
                {
                    // The current selection moves to the first list item before removal; if that
                    // item is the one removed, CurrentSBUFileInfo keeps a reference to an entry no
                    // longer listed.
                    if (this._FileList.Count > 0)
                    {
                        this.CurrentSBUFileInfo = this._FileList[0];
                    }
                    this._FileList.Remove(item);
                    // The registry key has the same name as the entry's FileName, so deleting it
                    // keeps a later rebuild from listing the file again.
                    DeleteRegistry(item.FileName);
                    // The loop breaks right after Remove because changing the collection during
                    // foreach would throw on the next iteration.
                    break;
                }
            }
        }

        private RelayCommand _ClosedCommand;
        public ICommand ClosedCommand
        {
            get
            {
                if (this._ClosedCommand == null)
                {
                    this._ClosedCommand = new RelayCommand(param => this.ClosedCommand_Execute(param), param => true);
                }
                return this._ClosedCommand;
            }
        }

        /// <summary>
        /// Detaches the disconnect handler added in Initialize so that a later disconnection no
        /// longer closes this dialog.
        /// </summary>
        public void ClosedCommand_Execute(object sender)
        {
            _deviceConnectionInfoModem.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(_deviceConnectionInfoModem_OpenStateEvent);
        }

        private RelayCommand _FindFileCommandWM;
        public ICommand FindFileCommandWM
        {
            get
            {
                if (this._FindFileCommandWM == null)
                {
                    this._FindFileCommandWM = new RelayCommand(execute => this.FindFileCommandWM_Execute(), canexecute => true);
                }
                return this._FindFileCommandWM;
            }
        }

        /// <summary>
        /// Shows a single-file picker for .wbu files. On OK it records the file in the registry,
        /// rebuilds the list so the picked file becomes the selection, and stores its folder for
        /// next time.
        /// </summary>
        public void FindFileCommandWM_Execute()
        {
            IOpenFileDialog openFileDialog = _devicehost.PluginHost.CommonDialog.OpenFileDlg;
            openFileDialog.IsMultiSelect = false;
            // Only *.wbu files are offered, and multi-select is turned off before each showing.
            openFileDialog.Filter = "wBU files (*.wbu)|*.wbu";

            // The last folder opened takes priority; the registry default folder is the fallback
            // for the first use.
            if (!string.IsNullOrEmpty(Kies.Plugin.DeviceHost.Properties.Settings.Default.BnRLastFileOpenDirectory))
            {
                openFileDialog.InitialDirectory = Kies.Plugin.DeviceHost.Properties.Settings.Default.BnRLastFileOpenDirectory;
            }
            else
            {
                openFileDialog.InitialDirectory = RegistryManager.GetValue(string.Empty, "DefaultFolder", string.Empty);
            }

            // A null result or false (the dialog was cancelled) leaves the list and the settings
            // unchanged.
            bool? result = openFileDialog.ShowDialog();
            if (result != null)
            {
                if (result == true)
                {
                    try
                    {
                        this.currentSelectFileName = openFileDialog.FileName;
                        ShowLoadingAnimation = true;
                        // The picked file is recorded in the registry first, then the list is
                        // rebuilt from the registry so it includes the new entry.
                        this.SearchFileInfoSettingFromWBU(openFileDialog.FileName);
                        this.RestoreFileListUp();
                        ShowLoadingAnimation = false;

                        if (!string.IsNullOrEmpty(openFileDialog.FileName))
                        {
                            FileInfo fIf = new FileInfo(openFileDialog.FileName);
                            // The picked file's folder becomes the next InitialDirectory, and Save
                            // writes it to user settings.
                            Kies.Plugin.DeviceHost.Properties.Settings.Default.BnRLastFileOpenDirectory = fIf.DirectoryName;
                            Kies.Plugin.DeviceHost.Properties.Settings.Default.Save();
                        }
                    }
                    catch (Exception _ex)
                    {
                        // Any failure is only traced, and the wizard stays on its current step.
                        Trace.WriteLine(_ex.Message + _ex.StackTrace);
                    }
                }
            }
        }

        private RelayCommand _RestoreStartCommand;
        public ICommand RestoreStartCommand
        {
            get
            {
                if (this._RestoreStartCommand == null)
                {
                    this._RestoreStartCommand = new RelayCommand(execute => this.RestoreStartCommand_Execute(), canexecute => true);
                }
                return this._RestoreStartCommand;
            }
        }

        /// <summary>
        /// Starts a restore. It reads the checkbox bits, moves to Step3, marks the first content as
        /// restoring, and then configures and starts the library with those bits and the chosen
        /// file's path.
        /// </summary>
        public void RestoreStartCommand_Execute()
        {
            selectedItems = GetCheckedItemList();
            // Starting needs at least one checked item and a selected file with a path; otherwise
            // the select-file prompt is shown and nothing starts.
            if (selectedItems > 0 && this._currentSBUFileInfo != null && this._currentSBUFileInfo.FullPath != null)
            {
                // Step3 rebuilds the rows from selectedItems and locks the checkboxes, so
                // selectedItems must be assigned before this call.
                CurrentStep = RestoreStep.Step3;
                SetStepVisibilty(CurrentStep);
                // GetFirstContent reads the checkboxes after Step3 has set them again from
                // selectedItems, so the first row agrees with the bits sent to the library.
                GetFirstContent();
                // Status is set before Start so the first item shows as restoring before any
                // library event arrives.
                SetItemStatus(_firstContent, RestoreState.Restoring);

                ProgressString = "";
                TransferTitle = string.Format(Res.MSG_RestoringReady);

                // Language code passed to the library as given; its meaning is defined by
                // BackupRestoreLib.
                int language = 16;
                BRInstance.SetMobileInfo(_MOBILE_TYPE.WM_BRMAIN, _MODE_TASK.WM_BRMODE_RESTORE, language, ConnectDeviceName, ConnectDeviceNumber);
                // The sum from GetCheckedItemList is passed as an int; with both boxes ticked it
                // is WM_PIMS plus WM_MYDOCUMENTS.
                BRInstance.SetContents((int)selectedItems);
                // The path is the FullPath that RestoreFileListUp read from the registry for the
                // chosen entry.
                BRInstance.SetFilePath(_currentSBUFileInfo.FullPath);
                // After Start, the wizard advances only through the progress handlers, which show
                // Step4 when the end count reaches the total, or through cancel or disconnection.
                BRInstance.Start();
            }
            else
            {
                // An empty selection, no ticked box, or an entry without a path all end here with
                // a prompt that names the device.
                String message = string.Format(Res.MSG_RestoreSelectFile, ConnectDeviceName);
                KiesMessageBox.Show(message);
            }
        }

        private RelayCommand _PrevCommand;
        public ICommand PrevCommand
        {
            get
            {
                if (this._PrevCommand == null)
                {
                    this._PrevCommand = new RelayCommand(execute => this.PrevCommand_Execute(), canexecute => true);
                }
                return this._PrevCommand;
            }
        }

        /// <summary>
        /// Moves one step back, applying the target step's visibility before CurrentStep is
        /// assigned. Going from Step2 to Step1 resets the rows through InitializeContent. From
        /// Step1 or any other step it only sets CurrentStep to Step1 and leaves the panels
        /// unchanged.
        /// </summary>
        public void PrevCommand_Execute()
        {
            switch (CurrentStep)
            {
                case RestoreStep.Step2:
                    SetStepVisibilty(RestoreStep.Step1);
                    CurrentStep = RestoreStep.Step1;
                    break;
                case RestoreStep.Step3:
                    SetStepVisibilty(RestoreStep.Step2);
                    CurrentStep = RestoreStep.Step2;
                    break;
                case RestoreStep.Step4:
                    SetStepVisibilty(RestoreStep.Step3);
                    CurrentStep = RestoreStep.Step3;
                    break;
                default:
                    CurrentStep = RestoreStep.Step1;
                    break;
            }
        }

        private RelayCommand _NextCommand;
        public ICommand NextCommand
        {
            get
            {
                if (this._NextCommand == null)
                {
                    this._NextCommand = new RelayCommand(execute => this.NextCommand_Execute(), canexecute => true);
                }
                return this._NextCommand;
            }
        }

        public void NextCommand_Execute()
        {
            // Step2 requires a chosen backup whose content list was built; entries made by
            // RestoreFileListUp always have a list, the initial empty BackupedSBUFileInfo does
            // not.
            if (this.CurrentSBUFileInfo == null || this.CurrentSBUFileInfo._listBackedContent == null)
            {
                string message;
                // When the display name differs from the model name, both are shown as
                // "Name(Model)"; Initialize uses the same rule for RestoreSelectString.
                if (this._deviceHelper.Device.DisplayName != this._deviceHelper.Device.ModelName)
                {
                    message = string.Format(Res.MSG_RestoreSelectFile + "\n" + Res.MSG_RestoreDescriptionFindFile, this._deviceHelper.Device.DisplayName + "(" + this._deviceHelper.Device.ModelName + ")");
                }
                else
                {
                    message = string.Format(Res.MSG_RestoreSelectFile + "\n" + Res.MSG_RestoreDescriptionFindFile, this._deviceHelper.Device.DisplayName);
                }
                KiesMessageBox.Show(message);
                return;
            }
            // Entering Step2 reads the memory status and rebuilds the content rows from the chosen
            // backup.
            CurrentStep = RestoreStep.Step2;
            SetStepVisibilty(CurrentStep);
        }

        private RelayCommand _CompleteCommand;
        public ICommand CompleteCommand
        {
            get
            {
                if (this._CompleteCommand == null)
                {
                    this._CompleteCommand = new RelayCommand(execute => this.CompleteCommand_Execute(), canexecute => true);
                }
                return this._CompleteCommand;
            }
        }

        public void CompleteCommand_Execute()
        {
            // RestoreUI must be set; closing the view is this command's only effect.
            RestoreUI.Close();
        }

        private RelayCommand _RefreshCommand;
        public ICommand RefreshCommand
        {
            get
            {
                if (this._RefreshCommand == null)
                {
                    this._RefreshCommand = new RelayCommand(execute => this.RefreshCommand_Execute(), canexecute => true);
                }
                return this._RefreshCommand;
            }
        }

        /// <summary>
        /// Re-reads the memory sizes for the Step2 panel, and the bool result is ignored.
        /// </summary>
        public void RefreshCommand_Execute()
        {
            GetMemoryStatus();
        }

        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (this._CancelCommand == null)
                {
                    this._CancelCommand = new RelayCommand(execute => this.CancelCommand_Execute(), canexecute => true);
                }
                return this._CancelCommand;
            }
        }

        /// <summary>
        /// In Step1 or Step2 it closes the dialog and returns. In Step3 or Step4 the wizard ends in
        /// Step4 with the cancel banner showing instead of the success one.
        /// </summary>
        public void CancelCommand_Execute()
        {
            if (RestoreStep.Step1 == CurrentStep || RestoreStep.Step2 == CurrentStep)
            {
                RestoreUI.Close();
                return;
            }

            // Cancelling mid-restore deletes the temp tree and marks both items cancelled before
            // the library is told to stop; Step1 and Step2 just close the dialog.
            if( RestoreStep.Step3 == CurrentStep )
            {
                UnInitialize();
                DisplayAllCancel();
                
            }

            CurrentStep = RestoreStep.Step4;
            SetStepVisibilty(CurrentStep);

            // Step4's setup has just shown the success banner, so these two assignments must come
            // after SetStepVisibilty to replace it.
            VisivilityRestoreSucsess = Visibility.Collapsed;
            VisivilityRestoreCancle = Visibility.Visible;

            // Cancel is also sent when already at Step4, where no restore is running.
            BRInstance.Cancel();
        }

        /// <summary>
        /// Set to false on entering Step3 and back to true in Step1 and Step2; Step4 leaves it
        /// unchanged.
        /// </summary>
        private bool _CancelEnable;
        public bool CancelEnable
        {
            get
            {
                return this._CancelEnable;
            }
            set
            {
                this._CancelEnable = value;
                OnPropertyChanged("CancelEnable");
            }
        }

        #endregion

        #region Common
        /// <summary>
        /// Adds the class-name prefix and writes at debug level.
        /// </summary>
        static void Log(string strMsg) { OBRARENLogger.Log("[RestoreDlgWMVM] " + strMsg, LOG_LEVEL.DEBUG); }

        /// <summary>
        /// Handles per-content progress: it sets the bar and the percentage text, maps the content
        /// id to a localized title and shows that title in TransferTitle. With nPercent 42,
        /// ProgressString becomes "42%".
        /// </summary>
        private void BackupRestoreEvent_ProgressEvent(int eContent, int nPercent, string strContentsName)
        {
            // nPercent is used directly against TransferProgressMax of 100, so the library is
            // expected to report 0 to 100.
            ProgressValue = nPercent;
            String title = "";
            String progressbarString = string.Format("{0}%", nPercent);

            ProgressString = progressbarString;
            // The library's int is cast to _WM_CONTENTS_TYPE; an id with no matching case falls to
            // default, so an empty title goes into the message.
            _WM_CONTENTS_TYPE eCurrentContent = (_WM_CONTENTS_TYPE)eContent;
            switch (eCurrentContent)
            {
                case _WM_CONTENTS_TYPE.WM_PIMS:
                    title = Res.MNU_Pims;
                    // Only PIMS and MyDocs progress update currentJob; the other content kinds
                    // change only the title.
                    currentJob = _WM_CONTENTS_TYPE.WM_PIMS;
                    break;
                case _WM_CONTENTS_TYPE.WM_MYDOCUMENTS:
                    title = Res.MNU_MyDocuments;
                    currentJob = _WM_CONTENTS_TYPE.WM_MYDOCUMENTS;
                    break;
                case _WM_CONTENTS_TYPE.WM_SMS:
                    title = Res.MNU_ItemSMS;
                    break;
                case _WM_CONTENTS_TYPE.WM_MMS:
                    title = Res.MNU_ItemMMS;
                    break;
                case _WM_CONTENTS_TYPE.WM_MEMO:
                    title = Res.MNU_Memo;
                    break;
                case _WM_CONTENTS_TYPE.WM_IMAGELOADER:
                    title = Res.MNU_Photo;
                    break;
                case _WM_CONTENTS_TYPE.WM_NAMECARD:
                    // NameCard and Alarm use literal text instead of localized resources.
                    title = "NameCard";
                    break;
                case _WM_CONTENTS_TYPE.WM_ALARM:
                    title = "Alarm";
                    break;
                case _WM_CONTENTS_TYPE.WM_INTERNETFAVORITES:
                    title = Res.MNU_ItemBookmark;
                    break;

                default:
                    break;
            }

            // The chosen title is placed into the localized restoring-content message.
            TransferTitle = string.Format(Res.MSG_RestoringContent, title);
        }

        /// <summary>
        /// Runs when the library begins. It stores the content count, resets the bar to 0 of 100
        /// and shows the percentage of contents already counted as finished.
        /// </summary>
        private void BackupRestoreEvent_ProgressInitEvent(int nFileCnt)
        {
            this._totalRestoreCount = nFileCnt;
            string progressString = "0 %";

            // Integer percent of finished items over the total; with 1 of 2 done this gives 50. A
            // total of zero from the library throws DivideByZeroException here and below.
            progressString = (_currentRestoreCount * 100 / this._totalRestoreCount).ToString() + " %";

            // The maximum is fixed at 100, so the per-content nPercent values map straight onto
            // the bar.
            TransferProgressMax = 100;
            ProgressValue = 0;
            ProgressString = progressString;

            // Restore always starts with PIMS; the end handler relies on this to advance to
            // MyDocs.
            currentJob = _WM_CONTENTS_TYPE.WM_PIMS;
        }

        private void BackupRestoreEvent_ProgressEndEvent()
        {
            string progressString = "0 %";

            // Each end event counts one finished content; Step4 is shown when the count reaches
            // the total from the init event.
            this._currentRestoreCount++;
            // With a total of 2, the first end event gives 50 % and the second 100 %, and the
            // second also brings up Step4.
            progressString = (_currentRestoreCount * 100 / this._totalRestoreCount).ToString() + " %";
            ProgressString = progressString;
            // The title is cleared between contents until the next progress event sets it again.
            TransferTitle = "";

            // Only PIMS and MyDocs are tracked for item status; other content types in progress
            // events only change the title.
            if (currentJob == _WM_CONTENTS_TYPE.WM_MYDOCUMENTS)
            {
                // This branch leaves currentJob unchanged, so any further end events mark MyDocs
                // as finished again.
                SetItemStatus(BackupRestoreWMItem.MyDocs, RestoreState.Success);
            }
            else if (currentJob == _WM_CONTENTS_TYPE.WM_PIMS)
            {
                SetItemStatus(BackupRestoreWMItem.Phonebook, RestoreState.Success);
                // After PIMS ends, its row becomes Success and the MyDocs row is marked restoring
                // before any MyDocs progress arrives.
                SetItemStatus(BackupRestoreWMItem.MyDocs, RestoreState.Restoring);
                currentJob = _WM_CONTENTS_TYPE.WM_MYDOCUMENTS;
            }

            if (this._currentRestoreCount == this._totalRestoreCount)
            {
                SetStepVisibilty(RestoreStep.Step4);
            }
        }

        private void ui_listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shows a localized failure message that names the device; it changes neither the step nor
        /// the row states.
        /// </summary>
        public void DisplayFailPopup()
        {
            string Popup11 = string.Format(Res.MSG_FWU_POPUP11, _deviceHelper.Device.DisplayName);
            KiesMessageBox.Show(Popup11);
        }

        /// <summary>
        /// Marks both rows failed through SetItemStatus, so the content list must already hold its
        /// two rows.
        /// </summary>
        public void DisplayAllFail()
        {
            SetItemStatus(BackupRestoreWMItem.Phonebook, RestoreState.Failed);
            SetItemStatus(BackupRestoreWMItem.MyDocs, RestoreState.Failed);
        }

        /// <summary>
        /// Marks both rows cancelled; CancelCommand_Execute calls it during Step3, after
        /// UnInitialize.
        /// </summary>
        public void DisplayAllCancel()
        {
            SetItemStatus(BackupRestoreWMItem.Phonebook, RestoreState.Cancel);
            SetItemStatus(BackupRestoreWMItem.MyDocs, RestoreState.Cancel);
        }
        #endregion

        #region SetStep

        /// <summary>
        /// Resets every step panel and button to its default, with Cancel visible and the rest
        /// collapsed, and then shows what the requested step needs. Most branches also rebuild
        /// data: Step1 resets the rows, Step2 reads memory and rebuilds the rows, and Step3
        /// rebuilds them from selectedItems.
        /// </summary>
        public void SetStepVisibilty(RestoreStep step)
        {
            StepVisibility = Visibility.Collapsed;
            StepVisibility_Reverse = Visibility.Collapsed;
            StepVisibility_1 = Visibility.Collapsed;
            StepVisibility_2 = Visibility.Collapsed;
            StepVisibility_3 = Visibility.Collapsed;
            StepVisibility_4 = Visibility.Collapsed;
            PreviousVisibility = Visibility.Collapsed;
            NextVisibility = Visibility.Collapsed;
            RestoreStartVisibility = Visibility.Collapsed;
            CancelVisibility = Visibility.Visible;
            CompleteVisibility = Visibility.Collapsed;
            RefreshVisibility = Visibility.Collapsed;

            switch (step)
            {
                case RestoreStep.Step1:
                    // InitializeContent puts the two placeholder rows back, so row indexes stay
                    // valid on the first page.
                    InitializeContent();
                    StepVisibility = Visibility.Visible;
                    StepVisibility_1 = Visibility.Visible;
                    PreviousVisibility = Visibility.Collapsed;
                    NextVisibility = Visibility.Visible;
                    RestoreStartVisibility = Visibility.Collapsed;
                    CompleteVisibility = Visibility.Collapsed;
                    RefreshVisibility = Visibility.Collapsed;
                    // Step1 and Step2 re-enable cancel after a Step3 that disabled it.
                    CancelEnable = true;
                    TransferTitle = "";
                    break;
                
                case RestoreStep.Step2:
                    StepVisibility_Reverse = Visibility.Visible;
                    StepVisibility_2 = Visibility.Visible;
                    PreviousVisibility = Visibility.Visible;
                    NextVisibility = Visibility.Collapsed;
                    RestoreStartVisibility = Visibility.Visible;
                    CompleteVisibility = Visibility.Collapsed;
                    RefreshVisibility = Visibility.Visible;
                    CancelEnable = true;
                    TransferTitle = "";

                    // Step2 requires RestoreUI, because SetCurrentItemStatus enables and ticks its
                    // checkboxes to match the backup's contents.
                    GetMemoryStatus();
                    SetCurrentItemStatus();
                    break;
                case RestoreStep.Step3:

                    // The X button and cancel are disabled while restoring, so leaving the dialog
                    // mid-restore only happens through disconnection.
                    CancelEnable = false;
                    RestoreUI.SetXButtonEnable(false);
                    
                    // The rows are rebuilt from the bits captured at start, and both checkboxes
                    // are then disabled below so the selection cannot change while restoring.
                    SetCurrentItemStatus(selectedItems);
                    StepVisibility_Reverse = Visibility.Visible;
                    StepVisibility_3 = Visibility.Visible;
                    StepVisibility_3Prg = Visibility.Visible;
                    PreviousVisibility = Visibility.Collapsed;
                    NextVisibility = Visibility.Collapsed;
                    RestoreStartVisibility = Visibility.Collapsed;
                    CompleteVisibility = Visibility.Collapsed;
                    RefreshVisibility = Visibility.Collapsed;
                    InternalProgressCheck = Visibility.Visible;
                    InternalProgressText = Visibility.Visible;
                    InternalProgressBar = Visibility.Visible;
                    ExternalProgressCheck1 = Visibility.Visible;
                    ExternalProgressText1 = Visibility.Visible;
                    ExternalProgressBar1 = Visibility.Visible;

                    CloseButtonVisibility = Visibility.Collapsed;
                    // These stay disabled after Step3; a later Step2 rebuild re-enables only the
                    // boxes whose content is in the backup.
                    RestoreUI.chb_PimsforWin.IsEnabled = false;
                    RestoreUI.chb_MyDocforWin.IsEnabled = false;

                    break;
                case RestoreStep.Step4:
                    // Step4 sets CurrentStep itself because the progress end handler calls this
                    // method without assigning the step.
                    CurrentStep = RestoreStep.Step4;
                    // Re-enables the X button that Step3 disabled.
                    RestoreUI.SetXButtonEnable(true);
                    StepVisibility_Reverse = Visibility.Visible;
                    StepVisibility_4 = Visibility.Visible;
                    PreviousVisibility = Visibility.Collapsed;
                    NextVisibility = Visibility.Collapsed;
                    RestoreStartVisibility = Visibility.Collapsed;
                    CancelVisibility = Visibility.Collapsed;
                    CompleteVisibility = Visibility.Visible;
                    RefreshVisibility = Visibility.Collapsed;
                    // CancelCommand_Execute replaces this banner when Step4 is reached by
                    // cancelling.
                    VisivilityRestoreSucsess = Visibility.Visible;
                    InternalProgressCheck = Visibility.Collapsed;
                    InternalProgressText = Visibility.Collapsed;
                    InternalProgressBar = Visibility.Collapsed;
                    ExternalProgressCheck1 = Visibility.Collapsed;
                    ExternalProgressText1 = Visibility.Collapsed;
                    ExternalProgressBar1 = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }

        private void InitializeContent()
        {
            // Clearing before adding keeps the list at two entries when Step1 is shown again.
            if (this._restoreItem.RestoreContentList.Count > 0)
            {
                this._restoreItem.RestoreContentList.Clear();
            }


            // One RestoreContent instance is added twice and then mutated, so both list entries
            // are the same object and end up with the MyDocs type.
            RestoreContent tempContent = new RestoreContent();

            tempContent.BnRContentWMType = BackupRestoreWMItem.Phonebook;
            tempContent.BnrState = RestoreState.None;
            tempContent.IsChecked = true;
            tempContent.IsDataExist = false;
            tempContent.IsEnabled = true;
            _restoreItem.RestoreContentList.Add(tempContent);

            tempContent.BnRContentWMType = BackupRestoreWMItem.MyDocs;
            tempContent.BnrState = RestoreState.None;
            tempContent.IsChecked = true;
            tempContent.IsDataExist = false;
            tempContent.IsEnabled = true;
            _restoreItem.RestoreContentList.Add(tempContent);
        }

        /// <summary>
        /// Builds the Step2 rows from what the chosen backup contains. A content present in the
        /// backup gets an enabled, ticked row and checkbox, and an absent one gets a disabled,
        /// unticked row. With Phonebook and MyDocs both listed, the sum has both bits and both rows
        /// are enabled; an empty list sums to 0 and disables both.
        /// </summary>
        private void SetCurrentItemStatus()
        {
            // Clearing the old collection raises a reset on it before it is replaced below.
            if (this._restoreItem.RestoreContentList.Count > 0)
            {
                this._restoreItem.RestoreContentList.Clear();
            }

            ObservableCollection<RestoreContent> tempContentList = new ObservableCollection<RestoreContent>();

            UInt32 _contentsCount = 0;

            if (CurrentSBUFileInfo._listBackedContent != null)
            {
                foreach (BackupRestoreWMItem content in CurrentSBUFileInfo._listBackedContent)
                {
                    // Contents are combined by addition into a bit mask; a duplicated entry in
                    // _listBackedContent would carry into another bit and break the checks below.
                    _contentsCount = _contentsCount + (UInt32)content;
                }
            }

            // The test needs every bit of the Phonebook value to be present in the sum.
            if ((_contentsCount & (UInt32)BackupRestoreWMItem.Phonebook) == (UInt32)BackupRestoreWMItem.Phonebook)
            {
                CurrentSBUFileInfo.ItemPims = Visibility.Visible;
                RestoreUI.chb_PimsforWin.IsEnabled = true;
                RestoreUI.chb_PimsforWin.IsChecked = true;
                SelectedItemConfiguration = Visibility.Visible;

                RestoreContent tempContent_1 = new RestoreContent();
                tempContent_1.BnRContentWMType = BackupRestoreWMItem.Phonebook;
                tempContent_1.BnrState = RestoreState.None;
                tempContent_1.IsChecked = true;
                tempContent_1.IsDataExist = true;
                tempContent_1.IsEnabled = true;
                tempContentList.Add(tempContent_1);
            }
            else
            {
                CurrentSBUFileInfo.ItemPims = Visibility.Collapsed;
                RestoreUI.chb_PimsforWin.IsEnabled = false;
                RestoreUI.chb_PimsforWin.IsChecked = false;
                SelectedItemConfiguration = Visibility.Collapsed;

                RestoreContent tempContent_1 = new RestoreContent();
                tempContent_1.BnRContentWMType = BackupRestoreWMItem.Phonebook;
                tempContent_1.BnrState = RestoreState.None;
                tempContent_1.IsChecked = false;
                tempContent_1.IsDataExist = false;
                tempContent_1.IsEnabled = false;

                tempContentList.Add(tempContent_1);
            }
            
            if ((_contentsCount & (UInt32)BackupRestoreWMItem.MyDocs) == (UInt32)BackupRestoreWMItem.MyDocs)
            {
                CurrentSBUFileInfo.ItemMyDoc = Visibility.Visible;
                RestoreUI.chb_MyDocforWin.IsEnabled = true;
                RestoreUI.chb_MyDocforWin.IsChecked = true;
                // Both branches write SelectedItemConfiguration, so its final value reflects only
                // the MyDocs result.
                SelectedItemConfiguration = Visibility.Visible;

                RestoreContent tempContent_1 = new RestoreContent();
                tempContent_1.BnRContentWMType = BackupRestoreWMItem.MyDocs;
                tempContent_1.BnrState = RestoreState.None;
                tempContent_1.IsChecked = true;
                tempContent_1.IsDataExist = true;
                tempContent_1.IsEnabled = true;
                tempContentList.Add(tempContent_1);
            }
            else
            {
                CurrentSBUFileInfo.ItemMyDoc = Visibility.Collapsed;
                RestoreUI.chb_MyDocforWin.IsEnabled = false;
                RestoreUI.chb_MyDocforWin.IsChecked = false;
                
                SelectedItemConfiguration = Visibility.Collapsed;

                RestoreContent tempContent_1 = new RestoreContent();
                tempContent_1.BnRContentWMType = BackupRestoreWMItem.MyDocs;
                tempContent_1.BnrState = RestoreState.None;
                tempContent_1.IsChecked = false;
                tempContent_1.IsDataExist = false;
                tempContent_1.IsEnabled = false;

                tempContentList.Add(tempContent_1);
            }

            // The collection is replaced rather than refilled so the bound view rebinds to the new
            // list at once.
            this._restoreItem.RestoreContentList = tempContentList;
        }

        /// <summary>
        /// Step3 variant of the row builder. A row is enabled only when its _WM_CONTENTS_TYPE bit
        /// is in selected and the matching bit of uProfileCategoryFlagBit is set. It tests the bits
        /// sent to the library, not the backup's contents. With only the PIMS box ticked, the
        /// Phonebook row is enabled and the MyDocs row and its checkbox are disabled and unticked.
        /// </summary>
        private void SetCurrentItemStatus(uint selected)
        {
            if (this._restoreItem.RestoreContentList.Count > 0)
            {
                this._restoreItem.RestoreContentList.Clear();
            }

            ObservableCollection<RestoreContent> tempContentList = new ObservableCollection<RestoreContent>();

            UInt32 _contentsCount = 0;

            if (CurrentSBUFileInfo._listBackedContent != null)
            {
                foreach (BackupRestoreWMItem content in CurrentSBUFileInfo._listBackedContent)
                {
                    _contentsCount = _contentsCount + (UInt32)content;
                }
            }

            //Phonebook
            if ((selected & (UInt32)_WM_CONTENTS_TYPE.WM_PIMS) == (UInt32)_WM_CONTENTS_TYPE.WM_PIMS && (uProfileCategoryFlagBit & (uint)2) == (uint)2)
            {
                CurrentSBUFileInfo.ItemPims = Visibility.Visible;
                RestoreUI.chb_PimsforWin.IsEnabled = true;
                RestoreUI.chb_PimsforWin.IsChecked = true;

                RestoreContent tempContent_1 = new RestoreContent();
                tempContent_1.BnRContentWMType = BackupRestoreWMItem.Phonebook;
                // Enabled rows get no BnrState here; RestoreStartCommand_Execute sets the first
                // one to Restoring right after this rebuild.
                tempContent_1.IsChecked = true;
                tempContent_1.IsDataExist = true;
                tempContent_1.IsEnabled = true;
                tempContentList.Add(tempContent_1);
            }
            else
            {
                CurrentSBUFileInfo.ItemPims = Visibility.Collapsed;
                RestoreUI.chb_PimsforWin.IsEnabled = false;
                RestoreUI.chb_PimsforWin.IsChecked = false;
                SelectedItemPhonebook = Visibility.Collapsed;

                RestoreContent tempContent_1 = new RestoreContent();
                tempContent_1.BnRContentWMType = BackupRestoreWMItem.Phonebook;
                tempContent_1.BnrState = RestoreState.None;
                tempContent_1.IsChecked = false;
                tempContent_1.IsDataExist = false;
                tempContent_1.IsEnabled = false;

                tempContentList.Add(tempContent_1);
            }

            //MyDoc
            if ((selected & (UInt32)_WM_CONTENTS_TYPE.WM_MYDOCUMENTS) == (UInt32)_WM_CONTENTS_TYPE.WM_MYDOCUMENTS && (uProfileCategoryFlagBit & (uint)1) == (uint)1)
            {
                CurrentSBUFileInfo.ItemMyDoc = Visibility.Visible;
                RestoreUI.chb_MyDocforWin.IsEnabled = true;
                RestoreUI.chb_MyDocforWin.IsChecked = true;

                RestoreContent tempContent_1 = new RestoreContent();
                tempContent_1.BnRContentWMType = BackupRestoreWMItem.MyDocs;
                tempContent_1.IsChecked = true;
                tempContent_1.IsDataExist = true;
                tempContent_1.IsEnabled = true;
                tempContentList.Add(tempContent_1);
            }
            else
            {
                CurrentSBUFileInfo.ItemMyDoc = Visibility.Collapsed;
                RestoreUI.chb_MyDocforWin.IsEnabled = false;
                RestoreUI.chb_MyDocforWin.IsChecked = false;
                SelectedItemPhonebook = Visibility.Collapsed;

                RestoreContent tempContent_1 = new RestoreContent();
                tempContent_1.BnRContentWMType = BackupRestoreWMItem.MyDocs;
                tempContent_1.BnrState = RestoreState.None;
                tempContent_1.IsChecked = false;
                tempContent_1.IsDataExist = false;
                tempContent_1.IsEnabled = false;

                tempContentList.Add(tempContent_1);
            }

            this._restoreItem.RestoreContentList = tempContentList;
        }
        #endregion

        #region Backup process MSF

        /// <summary>
        /// Reads the two checkboxes. IsChecked is nullable, so only true counts, and an
        /// indeterminate box counts as unticked; two unticked boxes give 0, which blocks the start.
        /// </summary>
        private UInt32 GetCheckedItemList()
        {
            UInt32 selectedItems = 0;
           
            if (RestoreUI.chb_MyDocforWin.IsChecked == true)
            {
                // The selection is a bit sum of _WM_CONTENTS_TYPE values passed to
                // BRInstance.SetContents; adding is equivalent to OR only while the two values are
                // distinct single bits.
                selectedItems = selectedItems + (UInt32)_WM_CONTENTS_TYPE.WM_MYDOCUMENTS;
            }
            if (RestoreUI.chb_PimsforWin.IsChecked == true)
            {
                selectedItems = selectedItems + (UInt32)_WM_CONTENTS_TYPE.WM_PIMS;
            }

            return selectedItems;
        }

        private void GetFirstContent()
        {
            // Phonebook is checked first because it is restored first; the progress end handler
            // then moves from Phonebook to MyDocs.
            if (RestoreUI.chb_PimsforWin.IsChecked == true)
            {
                this._firstContent = BackupRestoreWMItem.Phonebook;
            }
            else if (RestoreUI.chb_MyDocforWin.IsChecked == true)
            {
                this._firstContent = BackupRestoreWMItem.MyDocs;
            }
        }

        /// <summary>
        /// Writes a state into the Phonebook or MyDocs row, and any other content value changes
        /// nothing.
        /// </summary>
        private void SetItemStatus(BackupRestoreWMItem content, RestoreState status)
        {
            if (content == BackupRestoreWMItem.Phonebook)
            {
                // Index 0 is always Phonebook and index 1 always MyDocs, the order every builder
                // of RestoreContentList adds them in; a list with fewer than two items throws
                // here.
                RestoreItemProperty.RestoreContentList[0].BnrState = status;
            }
            else if (content == BackupRestoreWMItem.MyDocs)
            {
                RestoreItemProperty.RestoreContentList[1].BnrState = status;
            }
        }

        #endregion

        #region emulator Fail Event

        /// <summary>
        /// Raised through the PC link subscription made in Initialize; it closes the dialog
        /// whatever step the wizard is on.
        /// </summary>
        private void _deviceConnectionInfoModem_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            // The device event may arrive off the UI thread, so the message box is marshalled to
            // the dispatcher; the Close call below runs immediately on the raising thread and can
            // close the dialog before the queued message is shown.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
            delegate()
            {
                // During a restore the step is moved to Step4 so cancel and later events treat the
                // wizard as finished; no message is shown if it was already at Step4.
                if (RestoreStep.Step3 == CurrentStep)
                {
                    KiesMessageBox.Show(Res.MSG_StopTransferByDisconnected1 + "\n" + Res.MSG_StopTransferByDisconnected2 + "\n" + Res.MSG_StopTransferByDisconnected3);
                    CurrentStep = RestoreStep.Step4;
                }
                else if (RestoreStep.Step4 != CurrentStep)
                {
                    KiesMessageBox.Show(Res.MSG_StopTransferByDisconnected1 + "\n" + Res.MSG_StopTransferByDisconnected2);
                }
            }
            ));
            RestoreUI.Close();
        }
        #endregion


        #region backupRestoreMSF
        /// <summary>
        /// Sets up the wizard. It builds the prompt text, shows Step1, finds the device
        /// connections, subscribes to disconnection, loads the backup list from the registry and
        /// picks a default selection. InitializeSuccess becomes true only if all of these steps
        /// complete.
        /// </summary>
        private void Initialize()
        {
            _supportBackupRestore = _deviceHelper.CheckSupportApp(DeviceServiceEnum.BACKUP_RESTORE);

            if (this._deviceHelper.Device.DisplayName != this._deviceHelper.Device.ModelName)
            {
                RestoreSelectString = this._deviceHelper.Device.DisplayName + "(" + this._deviceHelper.Device.ModelName + ")";
            }
            else
            {
                RestoreSelectString = this._deviceHelper.Device.DisplayName;
            }

            // Step1 is shown before the connection check, so the dialog has a defined layout even
            // when initialization stops early.
            SetStepVisibilty(RestoreStep.Step1);

            // On failure the method returns before InitializeSuccess is set, leaving it false for
            // the caller to check.
            if (!GetConnectionInfo())
            {
                Log("fail : GetConnectionInfo == false");
                // Initialization stops after this message, so FileList stays as constructed and no
                // disconnect handler is attached.
                KiesMessageBox.Show(Res.MSG_NetSyncLicence2, "BnR");
                return;
            }

            // This subscription must be removed on close; ClosedCommand_Execute and UnInitialize
            // both detach it, and removing it twice is harmless for a .NET event.
            _deviceConnectionInfoModem.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(_deviceConnectionInfoModem_OpenStateEvent);
            
            _supportBackupRestore = true;

            // Bit 1 enables My Documents and bit 2 enables PIMS in SetCurrentItemStatus(uint);
            // both are always set here, so the device gate never excludes either.
            uProfileCategoryFlagBit = 0;
            uProfileCategoryFlagBit = uProfileCategoryFlagBit + 1;
            uProfileCategoryFlagBit = uProfileCategoryFlagBit + 2;


            // The default-folder scan runs only once per user: the BnRFileLoaded flag is set to 1
            // afterwards and later openings rely on the registry entries alone.
            uint isFileLoaded = (uint)RegistryManager.GetValue(string.Empty, "BnRFileLoaded", 0);

            if (isFileLoaded == 0)
            {

                // Every .wbu file under the default folder, subfolders included, is recorded, and
                // each call also creates its own temp folder.
                string backupPath = RegistryManager.GetValue(string.Empty, "DefaultFolder", string.Empty);
                if (Directory.Exists(backupPath) == true)
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(backupPath);
                    FileInfo[] file = dirInfo.GetFiles("*.wbu", SearchOption.AllDirectories);
                    foreach (FileInfo item in file)
                    {
                        this.SearchFileInfoSettingFromWBU(item.FullName);
                    }
                }
                // The flag is written even when the folder does not exist, so a folder created
                // later is not scanned automatically.
                RegistryManager.SetValue<int>(string.Empty, "BnRFileLoaded", 1, RegistryValueKind.DWord);
            }
            ShowLoadingAnimation = true;
            this.RestoreFileListUp();
            ShowLoadingAnimation = false;
            // The newest entry (first after the reversed fill) becomes the default selection when
            // nothing else was chosen.
            if (_FileList.Count > 0)
            {
                // Assigning the field instead of CurrentSBUFileInfo raises no change notification,
                // unlike the setter used elsewhere.
                this._currentSBUFileInfo = this._FileList[0];
            }

            if (_supportBackupRestore)
            {
                string selectValue = selectedItems.ToString();
                // Reports a restore action to the CRM manager with the current selection bits as
                // text.
                this._devicehost.PluginHost.CRMManager.AddAction(CRM_Category.BNR, DMainAction.RESTORE, selectValue, true);
            }
            this.InitializeSuccess = true;

        }

        /// <summary>
        /// Finds the PC link connection and records the internal and external volumes among its
        /// sibling connections. It returns false only when the helper, the device or the PC link is
        /// missing, so true does not mean an internal volume was found.
        /// </summary>
        private bool GetConnectionInfo()
        {
            if (_deviceHelper == null || _deviceHelper.Device == null)
                return false;

            
            // The PC link anchors the search, and its Parent lists every connection of the device.
            _deviceConnectionInfoModem = this._deviceHelper.Device.GetPCLinkConnection();
            
            if (_deviceConnectionInfoModem == null)
                return false;
            
            // The last matching internal and external connections win if several are listed.
            foreach (IDeviceConnectionInfo connInfo in _deviceConnectionInfoModem.Parent.DeviceConnectionList)
            {
                if (connInfo.VolumeInfo == VolumeInfo.INTERNAL && connInfo.CanBeBrowsed == true)
                {
                    Log("[B&R] Internal Connection Success");
                    if (_deviceConnectionInfoInternal != connInfo)
                        _deviceConnectionInfoInternal = connInfo;
                }
                else if (connInfo.VolumeInfo == VolumeInfo.EXTERNAL)
                {
                    if (_deviceConnectionInfoExternal != connInfo)
                        _deviceConnectionInfoExternal = connInfo;
                }
            }

            return true;
        }

        private void GetBackupRestoreProfileInfoMTPOnly()
        {
            _deviceProfile = this._deviceHelper.Device.GetDeviceProfile("Contents");
            _listBnRProfileInfo = new List<BnRProfileInfo>();
            string profilePath = null;
            // One BnRProfileInfo object is added three times and changed between adds, so all
            // three entries end with the Photo settings.
            BnRProfileInfo profileInfo = new BnRProfileInfo();

            profileInfo.Contents = "Music";
            profilePath = "dev:\\";
            if (profilePath != null)
            {
                profilePath = profilePath.Replace('/', '\\');
                profileInfo.FolderName = Path.GetDirectoryName(profilePath);
                profileInfo.FileName = Path.GetFileName(profilePath);
                profileInfo.type = "Media";
            }
            _listBnRProfileInfo.Add(profileInfo);

            profileInfo.Contents = "Video";
            profilePath = "dev:\\";
            if (profilePath != null)
            {
                profilePath = profilePath.Replace('/', '\\');
                profileInfo.FolderName = Path.GetDirectoryName(profilePath);
                profileInfo.FileName = Path.GetFileName(profilePath);
                profileInfo.type = "Media";
            }
            _listBnRProfileInfo.Add(profileInfo);

            profileInfo.Contents = "Photo";
            profilePath = "dev:\\";
            if (profilePath != null)
            {
                profilePath = profilePath.Replace('/', '\\');
                profileInfo.FolderName = Path.GetDirectoryName(profilePath);
                profileInfo.FileName = Path.GetFileName(profilePath);
                profileInfo.type = "Media";
            }
            _listBnRProfileInfo.Add(profileInfo);
        }

        /// <summary>
        /// Reads the device's "Contents" profile and adds one BnRProfileInfo for each requested
        /// field the profile returns. For most fields it also reads a path property, turns its
        /// slashes into backslashes and splits it into folder and file name.
        /// </summary>
        private void GetBackupRestoreProfileInfo()
        {
            _deviceProfile = this._deviceHelper.Device.GetDeviceProfile("Contents");
            _listBnRProfileInfo = new List<BnRProfileInfo>();
            string profilePath = null;

            DataFieldInfo fieldInfo = _deviceProfile.GetFieldInfo(81923);
            if (fieldInfo != null)
            {
                BnRProfileInfo profileInfo = new BnRProfileInfo();
                profileInfo.Contents = fieldInfo.name;
                profileInfo.type = fieldInfo.dataType;
                // Only the first three blocks read a version and a data type; the later blocks
                // leave them unset.
                profileInfo.version = _deviceProfile.GetAttributeValue(81923, "version");
                _listBnRProfileInfo.Add(profileInfo);
            }

            fieldInfo = _deviceProfile.GetFieldInfo(81942);
            if (fieldInfo != null)
            {
                BnRProfileInfo profileInfo = new BnRProfileInfo();
                profileInfo.Contents = fieldInfo.name;
                profileInfo.type = fieldInfo.dataType;
                profileInfo.version = _deviceProfile.GetAttributeValue(81942, "version");
                // A null path leaves FolderName, FileName and _ConfigFileName unchanged, but the
                // entry is still added.
                profilePath = _deviceProfile.GetPropertyValue(81946);
                if (profilePath != null)
                {
                    profilePath = profilePath.Replace('/', '\\');
                    profileInfo.FolderName = Path.GetDirectoryName(profilePath);
                    // The chained assignment stores the same file name on the entry and in
                    // _ConfigFileName.
                    _ConfigFileName = profileInfo.FileName = Path.GetFileName(profilePath);
                }
                _listBnRProfileInfo.Add(profileInfo);
            }

            fieldInfo = _deviceProfile.GetFieldInfo(81947);
            if (fieldInfo != null)
            {
                BnRProfileInfo profileInfo = new BnRProfileInfo();
                profileInfo.Contents = fieldInfo.name;
                profileInfo.type = fieldInfo.dataType;
                profileInfo.version = _deviceProfile.GetAttributeValue(81947, "version");
                profilePath = _deviceProfile.GetPropertyValue(81950);
                if (profilePath != null)
                {
                    profilePath = profilePath.Replace('/', '\\');
                    profileInfo.FolderName = Path.GetDirectoryName(profilePath);
                    _bookmarkFileName = profileInfo.FileName = Path.GetFileName(profilePath);
                }
                _listBnRProfileInfo.Add(profileInfo);
            }

            // These blocks split the extension list on ';', so "a;b" gives two extensions, and
            // they set type "Media" only when a path exists.
            fieldInfo = _deviceProfile.GetFieldInfo(81956);
            if (fieldInfo != null)
            {
                BnRProfileInfo profileInfo = new BnRProfileInfo();
                profileInfo.Contents = fieldInfo.name;
                profilePath = _deviceProfile.GetPropertyValue(81958);
                if (profilePath != null)
                {
                    profilePath = profilePath.Replace('/', '\\');
                    profileInfo.FolderName = Path.GetDirectoryName(profilePath);
                    profileInfo.FileName = Path.GetFileName(profilePath);
                    // GetPropertyValue for the extensions is used without a null check; a missing
                    // value throws NullReferenceException.
                    profileInfo.FileExt = _deviceProfile.GetPropertyValue(81957).Split(';');
                    profileInfo.type = "Media";
                }
                _listBnRProfileInfo.Add(profileInfo);
            }

            fieldInfo = _deviceProfile.GetFieldInfo(81968);
            if (fieldInfo != null)
            {
                BnRProfileInfo profileInfo = new BnRProfileInfo();
                profileInfo.Contents = fieldInfo.name;
                profilePath = _deviceProfile.GetPropertyValue(81970);
                if (profilePath != null)
                {
                    profilePath = profilePath.Replace('/', '\\');
                    profileInfo.FolderName = Path.GetDirectoryName(profilePath);
                    profileInfo.FileName = Path.GetFileName(profilePath);
                    profileInfo.FileExt = _deviceProfile.GetPropertyValue(81969).Split(';');
                    profileInfo.type = "Media";
                }
                _listBnRProfileInfo.Add(profileInfo);
            }

            fieldInfo = _deviceProfile.GetFieldInfo(81977);
            if (fieldInfo != null)
            {
                BnRProfileInfo profileInfo = new BnRProfileInfo();
                profileInfo.Contents = fieldInfo.name;
                profilePath = _deviceProfile.GetPropertyValue(81979);
                if (profilePath != null)
                {
                    profilePath = profilePath.Replace('/', '\\');
                    profileInfo.FolderName = Path.GetDirectoryName(profilePath);
                    profileInfo.FileName = Path.GetFileName(profilePath);
                    profileInfo.FileExt = _deviceProfile.GetPropertyValue(81978).Split(';');
                    profileInfo.type = "Media";
                }
                _listBnRProfileInfo.Add(profileInfo);
            }
        }

        private void SearchFileInfoSettingFromWBU(string addFilePath)
        {
            BackupedSBUFileInfo addSBUInfo = new BackupedSBUFileInfo();
            string root = RegistryManager.Root + "\\BnR\\";
            // The key name is the file name only, so two backups with the same name in different
            // folders share one registry entry and the later one overwrites FullPath.
            string subKeyName = root + addFilePath.Substring(addFilePath.LastIndexOf("\\") + 1);
            string wbuPath = RegistryManager.GetValue(string.Empty, "DefaultFolder", string.Empty) + "\\wbu\\temp";
            // A fresh temp folder per call is named from the current UTC file time, so repeated
            // calls never collide; only the last one is kept in _targetPath for cleanup.
            String targetPath = String.Format("{0}\\{1}", wbuPath, System.DateTime.Now.ToFileTimeUtc());
            if (Directory.Exists(targetPath) == false)
            {
                Directory.CreateDirectory(targetPath);
            }
            this._targetPath = targetPath;
            FileInfo fileInfo;
            if (File.Exists(addFilePath))
            {
                fileInfo = new FileInfo(addFilePath);

                try
                {

                    // A file with no entry yet gets both flags, since its contents are not known
                    // here, so RestoreFileListUp lists it with both contents; a known entry keeps
                    // its flags.
                    bool isNewFile = Registry.GetValue(subKeyName, "FullPath", null) == null;
                    string checkResult = RegistryManager.GetValue(subKeyName, "MyDoc", "FALSE");
                    if (isNewFile || checkResult != "FALSE")
                    {
                        Registry.SetValue(subKeyName, "MyDoc", "TRUE");
                    }



                    checkResult = RegistryManager.GetValue(subKeyName, "PIMS", "FALSE");
                    if (isNewFile || checkResult != "FALSE")
                    {
                        Registry.SetValue(subKeyName, "PIMS", "TRUE");
                    }

                    // Model records the device connected now, not anything read from the file, and
                    // a later call for the same name overwrites both values.
                    Registry.SetValue(subKeyName, "FullPath", addFilePath);
                    Registry.SetValue(subKeyName, "Model", this.ConnectDeviceName);
                }
                catch (Exception _ex)
                {
                    // Registry failures are only traced, and the temp folder created above stays
                    // in place.
                    Trace.WriteLine(_ex.Message + _ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Rebuilds FileList from the registry. Each subkey with a FullPath whose file still exists
        /// becomes an entry with the size and creation date read from disk and the contents taken
        /// from its PIMS and MyDoc flags. CreateSubKey opens the BnR key and creates it on first
        /// use, so an empty registry gives an empty list.
        /// </summary>
        private void RestoreFileListUp()
        {
            string root = RegistryManager.Root + "\\BnR\\";
            // RegistryManager.Root includes the hive name as its first segment; dropping
            // everything up to the first backslash gives a path relative to HKEY_CURRENT_USER,
            // which Registry.CurrentUser methods require, while Registry.GetValue/SetValue take
            // the full hive-qualified form in root.
            string subKeyName = root.Substring(root.IndexOf('\\') + 1);

            // The working list is cleared first so entries do not pile up across rebuilds.
            this._listBackupedSBUInfo.Clear();
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(subKeyName);
                if (key == null)
                {
                    return;
                }
                string[] stringSubKey = key.GetSubKeyNames();
                foreach (string eachKeyName in stringSubKey)
                {
                    BackupedSBUFileInfo tempInfo = new BackupedSBUFileInfo();
                    string subKeyPath = root + eachKeyName;
                    // The default "" makes a missing FullPath read as empty; a value of another
                    // type makes the cast throw into the catch below.
                    string fullPath = (string)Registry.GetValue(subKeyPath, "FullPath", "");
                    // Keys without a FullPath value are skipped but left in place; only keys
                    // pointing at a vanished file are deleted.
                    if (fullPath.Length > 0)
                    {
                        int mode = (int)_MODE_TASK.WM_BRMODE_RESTORE;
                        mode = mode | (int)_ALL_SUPPORTED_CONTENTS_TYPE.WM_ALL_CONTENTS_FOR_BACKUP;
                        // GetAvailableContents overwrites mode through its out parameter, so the
                        // value built just above is never used by the call.
                        BRInstance.GetAvailableContents(out mode);
                        if (File.Exists(fullPath))
                        {

                            FileInfo fileInfo = new FileInfo(fullPath);
                            tempInfo.FullPath = fullPath;
                            tempInfo.ModelName = (string)Registry.GetValue(subKeyPath, "Model", "");

                            // FileName is the registry key name, which DeleteCommand_Execute and
                            // DeleteRegistry use to find the key again.
                            tempInfo.FileName = eachKeyName;
                            tempInfo._listBackedContent = new List<BackupRestoreWMItem>();
                            // BackupDate is the file's creation time in the current culture's
                            // format, and BackupSize gets the raw byte count that the property
                            // formats when read.
                            tempInfo.BackupDate = fileInfo.CreationTime.ToString();
                            tempInfo.BackupSize = fileInfo.Length.ToString();
                            // SearchFileInfoSettingFromWBU never writes PhoneNumber, so entries it
                            // created show an empty number.
                            tempInfo.PhoneNumber = (string)Registry.GetValue(subKeyPath, "PhoneNumber", "");

                            // Only the exact string "TRUE" counts. A value stored as another type
                            // makes the cast throw, and the catch then ends the rebuild before
                            // FileList is cleared, leaving the old list in place.
                            if ((string)Registry.GetValue(subKeyPath, "PIMS", "FALSE") == "TRUE")
                            {
                                tempInfo._listBackedContent.Add(BackupRestoreWMItem.Phonebook);
                                tempInfo.ItemPims = Visibility.Visible;
                            }

                            if ((string)Registry.GetValue(subKeyPath, "MyDoc", "FALSE") == "TRUE")
                            {
                                tempInfo._listBackedContent.Add(BackupRestoreWMItem.MyDocs);
                                tempInfo.ItemMyDoc = Visibility.Visible;
                            }

                            this._listBackupedSBUInfo.Add(tempInfo);
                            // Only a file just picked through the open dialog matches
                            // currentSelectFileName, which makes it the current selection after
                            // the refresh.
                            if (this.currentSelectFileName == tempInfo.FullPath)
                            {
                                this.CurrentSBUFileInfo = tempInfo;
                            }
                        }
                        else
                        {
                            // Entries whose backup file no longer exists on disk are pruned from
                            // the registry while the list is rebuilt, so the list never shows a
                            // missing file.
                            Registry.CurrentUser.DeleteSubKey(subKeyName + eachKeyName);
                        }
                    }
                }

                this.FileList.Clear();
                // The list is filled in reverse of registry subkey order, so the last enumerated
                // key appears first in FileList.
                for (int i = this._listBackupedSBUInfo.Count; i > 0; i--)
                {
                    this.FileList.Add(this._listBackupedSBUInfo[i - 1]);
                }

                key.Close();
            }
            catch (Exception _ex)
            {
                Trace.WriteLine(_ex.Message + _ex.StackTrace);
            }
        }

        private void DeleteRegistry(string fileName)
        {
            string root = RegistryManager.Root + "\\BnR\\";
            // Uses the same hive-relative path as RestoreFileListUp, because DeleteSubKey works
            // from Registry.CurrentUser.
            string subKeyName = root.Substring(root.IndexOf('\\') + 1);
            try
            {
                // DeleteSubKey throws when the key is missing or has subkeys of its own, and the
                // catch only traces it.
                Registry.CurrentUser.DeleteSubKey(subKeyName + fileName);
            }
            catch (Exception _ex)
            {
                Trace.WriteLine(_ex.Message + _ex.StackTrace);
            }
        }

        /// <summary>
        /// Walks the device's volume list and fills the internal panel in MB and the external one
        /// in GB. It returns false when there is no device or PC link, and true otherwise, even if
        /// no volume was measured.
        /// </summary>
        private bool GetMemoryStatus()
        {
            long availableBytes = 0;
            long totalBytes = 0;

            if (_deviceHelper == null || _deviceHelper.Device == null)
                return false;

            _deviceConnectionInfoModem = this._deviceHelper.Device.GetPCLinkConnection();
            if (_deviceConnectionInfoModem == null)
                return false;
            foreach (IDeviceConnectionInfo connInfo in _deviceConnectionInfoModem.Parent.DeviceConnectionList)
            {
                if (connInfo.VolumeInfo == VolumeInfo.INTERNAL && connInfo.CanBeBrowsed == true)
                {
                    // Both counters are zeroed before each call because GetMemorySize fills them
                    // by reference.
                    availableBytes = totalBytes = 0;
                    this._deviceHelper.GetMemorySize(connInfo, ref availableBytes, ref totalBytes);
                    // Internal memory is shown in whole MB by integer division: 3,500,000,000
                    // bytes gives 3337 MB.
                    this.InternalTotalMemory = totalBytes > 0 ? totalBytes / (1048576) : 0;
                    this.InternalFreeMemory = availableBytes > 0 ? availableBytes / (1048576) : 0;
                    // Used memory is updated only when the total is non-zero; otherwise the
                    // previous value stays in the status text.
                    if (this.InternalTotalMemory > 0)
                    {
                        // Used is total minus free in MB: 3337 MB total with 1200 MB free shows
                        // "2137MB / 3337MB".
                        this.InternalUsedMemory = this.InternalTotalMemory - this.InternalFreeMemory;
                    }

                    if (this.InternalTotalMemory == 0)
                    {
                        this.InternalProgressCheckProgressBar = Visibility.Collapsed;
                    }
                    else
                    {
                        this.InternalProgressCheckProgressBar = Visibility.Visible;
                    }

                    this.InternalMemoryStatus = String.Format("{0}MB / {1}MB", this.InternalUsedMemory, this.InternalTotalMemory);
                    this.InternalProgressBar = Visibility.Visible;
                    this.InternalProgressText = Visibility.Visible;
                    this.InternalProgressCheck = Visibility.Visible;
                    // Only the first browsable internal volume is measured; the loop stops there,
                    // so external volumes after it in the list are skipped.
                    break;
                }
                else if (connInfo.VolumeInfo == VolumeInfo.EXTERNAL)
                {
                    availableBytes = totalBytes = 0;
                    this._deviceHelper.GetMemorySize(connInfo, ref availableBytes, ref totalBytes);
                    // An external volume that reports a total of 0 is left alone, keeping earlier
                    // values and the starting total of 100.
                    if (totalBytes > 0)
                    {
                        // External memory uses whole GB, so a card under 1 GB shows 0 GB and used
                        // memory is not recalculated.
                        this.ExternalTotalMemory1 = totalBytes > 0 ? totalBytes / (1073741824) : 0;
                        // A card of 16,000,000,000 bytes gives 14 GB total, because integer
                        // division drops the 0.9.
                        this.ExternalFreeMemory1 = availableBytes > 0 ? availableBytes / (1073741824) : 0;
                        if (this.ExternalTotalMemory1 > 0)
                        {
                            this.ExternalUsedMemory1 = this.ExternalTotalMemory1 - this.ExternalFreeMemory1;
                        }
                        this.ExternalMemoryStatus1 = String.Format("{0}GB / {1}GB", this.ExternalUsedMemory1, this.ExternalTotalMemory1);
                        this.ExternalProgressBar1 = Visibility.Visible;
                        this.ExternalProgressText1 = Visibility.Visible;
                        this.ExternalProgressCheck1 = Visibility.Visible;
                    }
                }
                else
                {
                    // A volume that is neither internal nor external hides the internal check bar,
                    // even after an internal volume was shown.
                    this.InternalProgressCheckProgressBar = Visibility.Collapsed;
                }
            }

            return true;
        }


        /// <summary>
        /// Cleans up after the dialog. It deletes the temp tree derived from _targetPath, detaches
        /// the disconnect handler and resets the total count; CancelCommand_Execute calls it during
        /// Step3.
        /// </summary>
        public void UnInitialize()
        {   
            
            // Nothing is deleted when no backup file was recorded by this instance, because only
            // SearchFileInfoSettingFromWBU sets _targetPath.
            if (_targetPath != "" && _targetPath != null)
            {
                // _targetPath is "<DefaultFolder>\wbu\temp\<ticks>"; stripping two trailing
                // segments yields "<DefaultFolder>\wbu", so the whole wbu tree, not just this
                // session's temp folder, is deleted here.
                string tarpath = _targetPath.Substring(0, _targetPath.LastIndexOf("\\"));
                // Each LastIndexOf assumes a backslash is still present; a path with fewer than
                // two separators makes Substring throw with a negative length.
                tarpath = tarpath.Substring(0, tarpath.LastIndexOf("\\"));
                if (!DeleteFolder(tarpath))
                    Log("DeleteFolder Temp Fail_1");
            }

            if (_deviceConnectionInfoModem != null)
                _deviceConnectionInfoModem.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(_deviceConnectionInfoModem_OpenStateEvent);

            _totalRestoreCount = 0;

            Log("Restore UnInitialize Start");
        }

        /// <summary>
        /// Returns true when the folder was deleted or never existed, and false when deletion
        /// failed; a failure partway can leave some files already deleted or with changed
        /// attributes.
        /// </summary>
        public bool DeleteFolder(string strPath)
        {
            try
            {
                if (System.IO.Directory.Exists(strPath))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(strPath);
                    // Every file's attributes are reset to Normal first because Directory.Delete
                    // with recursion throws on read-only files.
                    FileInfo[] arrFileInfo = dirInfo.GetFiles("*.*", SearchOption.AllDirectories);
                    foreach (FileInfo fileinfo in arrFileInfo)
                        fileinfo.Attributes = FileAttributes.Normal;

                    // The recursive delete removes the folder and everything under it.
                    System.IO.Directory.Delete(strPath, true);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + ex.StackTrace);
                return false;
            }

            return true;
        }
        #endregion
    }
}
