/*
 * Runs a four-step wizard that restores a chosen .sbu backup to the connected device. Step 1 lists
 * backups recorded under the BnR registry key or picked by the user. Step 2 sets category
 * checkboxes from those registry flags, the backup's model and the device profile bits. Step 3
 * parses the backup, sends a category command to the main backup/restore service and, driven by
 * its events, restores the phonebook through a second service, then copies configuration, bookmark
 * and media files. Per-category result flags start true, are cleared on failure and become row
 * states at the end.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    using CalleVex.Common;
    using CalleVex.Common.Data;
    using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Interfaces.FileService;
    using CalleVex.Common.Resources;
    using CalleVex.Services.DeviceDataServiceImpl;
    using CalleVex.Services.FileServiceImpl;
    using CalleVex.UI;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Collections.ObjectModel;
    using CalleVex.Common.Util;
    using Kies.Common.MDG;
    using ProgressChangedEventArgs = CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs;

    public partial class RestoreDialog : UserControl, INotifyPropertyChanged
    {
        #region Local Member Data Variable

        /// <summary>
        /// _backupList 변수는 BackUp에 성공한 List를 저장한다.
        /// </summary>
        public List<String> _backupList = new List<string>();
        /// <summary>
        /// Holds one copy job per file, in the order the jobs run. CopyStart and Transfer_JobEnd
        /// walk it with _currentCnt. SetSourceItemSBU appends to it without clearing, so
        /// ui_btnBackFirst_Click clears it before another pass.
        /// </summary>
        public List<RestoreItem> _restoreItems = new List<RestoreItem>();

        /// <summary>
        /// GetFileFromSBU rebuilds this list, and CheckRegistry clears it. It holds the local and
        /// device paths of the checked configuration, bookmark, music, photo and video files, in
        /// that order. Start hands it to SetSourceItemSBU.
        /// </summary>
        public List<RestorePaths> _restoreList = new List<RestorePaths>();
        public List<TRANSFERSTATUS> _statusList = new List<TRANSFERSTATUS>();

        /// <summary>
        /// IsInit and IsInitPB record whether the main and phonebook services have been initialised
        /// with their handlers attached. DeInitService uses them to detach and de-initialise only
        /// what was set up, and BackupRestoreEvent and ui_btnCancel_Click use IsInit so the handler
        /// is not added twice.
        /// </summary>
        private bool IsInit = false;
        private bool IsInitPB = false;
        private int currentpage = 1;

        /// <summary>
        /// The RestoreItem whose job was started last. Transfer_ProgressEvent and Transfer_JobEnd
        /// read its file name to decide which category row to update.
        /// </summary>
        private RestoreItem _currentItem;

        /// <summary>
        /// Connection data들을 하나의 interface를 통해 전달한다.
        /// </summary>
        public IDeviceConnection DeviceConnection;
        private IDeviceConnection Connection;

        /// <summary>
        /// Rebuilt by CheckSupportCategory from the device profile: 0x1 configuration, 0x2
        /// bookmark, 0x4 phonebook, 0x100 music, 0x200 photo, 0x400 video. ControlUI and
        /// checkStandardType test these bits. The same numbers (1, 2, 4, 256, 512, 1024) appear as
        /// category codes in CommandString.
        /// </summary>
        public uint uProfileCategoryFlagBit = 0x00000000;

        /// <summary>
        /// _BackupRestore is created in ui_btnSendStart_Click and drives the restore session
        /// through BackupRestoreEvent. _BackupRestorePhonebook is created only when the phonebook
        /// box is checked, and it reports through BackupRestoreEventPhonebook.
        /// </summary>
        private IBackupRestore _BackupRestore;
        private IBackupRestore _BackupRestorePhonebook;

        /// <summary>
        /// Set on load to a folder named after the model, under defaultPath. ui_btnSearchFile_Click
        /// creates that folder when it is absent, and GetDefaultFolder can replace it from a
        /// registry setting.
        /// </summary>
        private string _workingPath;
        /// <summary>
        /// DownLoad Command를 저장한다. 
        /// </summary>

        private string CommandString;
        /// <summary>
        /// PhonebookPath and GroupPath are block paths found by GetFileFromSBU. BackupRestoreEvent
        /// sends them as GroupPath;PhonebookPath to start the phonebook restore. GroupPath keeps
        /// its earlier value when a backup has no group block.
        /// </summary>
        private string PhonebookPath;
        private string GroupPath;
        /// <summary>
        /// BookmarkPath and ConfigPath are profile folder names set by GetTargetPath;
        /// SetSourceItemSBU uses them as targets for bookmark.bk and configuration.bk. MusicPath,
        /// VideoPath and PhotoPath are written first by GetFileFromSBU and then by GetTargetPath,
        /// so the profile values are the ones left when copying starts.
        /// </summary>
        private string BookmarkPath;
        private string ConfigPath;
        private string MusicPath;
        private string VideoPath;
        private string PhotoPath;

        private bool bFinish = true;
        /// <summary>
        /// ItemType을 체크하고 System syncfile을 전송한 이후 trigger로 사용한다.
        /// </summary>
        private bool isCancel = false;

        /// <summary>
        /// Result flags, one per category. They start true and the constructor sets them true
        /// again; each is cleared when its category fails. DisplayAllItemState and
        /// Transfer_ProgressEvent turn them into Success or Failed row states, and
        /// BackupRestoreEventPhonebook sets bIsPBResult.
        /// </summary>
        private bool bIsPBResult = true;
        private bool bIsBMResult = true;
        private bool bIsCfgResult = true;
        private bool bIsMusicResult = true;
        private bool bIsPhotoResult = true;
        private bool bIsVideoResult = true;
        #endregion

        #region Properties
        /// <summary>
        /// defaultPath is a device-named folder under the user's Personal folder, set in the
        /// constructor. GetTargetFolder strips it from paths, and the file picker opens there.
        /// tempPath is the system temp folder plus "sbu"; backups are extracted into it, and
        /// Unloaded deletes it.
        /// </summary>
        private String defaultPath = "";
        private String tempPath = "";

        private RestoreFile currentFileItem;
        /// <summary>
        /// The backup chosen in Step 1. Most step logic indexes its RestoreContents by constant row
        /// number and assumes it is set; ui_btnNext_Click and Start guard against null.
        /// </summary>
        public RestoreFile CurrentFileItem
        {
            get
            {
                return this.currentFileItem;
            }
            set
            {
                this.currentFileItem = value;
                OnPropertyChanged("CurrentFileItem");
            }
        }

        private TransferStep currentStep;
        /// <summary>
        /// Setting this property drives the wizard. The cancel button is disabled for the whole
        /// transfer step. CurrentTitle and Step are computed from the step, so they are raised here
        /// too, and ControlUI then reconfigures the controls for the new step.
        /// MDGTransferDialog_Loaded writes the backing field directly, which skips all of this.
        /// </summary>
        public TransferStep CurrentStep
        {
            get
            {
                return this.currentStep;
            }
            set
            {
                this.currentStep = value;

                if (this.currentStep == TransferStep.Step3)
                {
                    ui_btnCancel.IsEnabled = false;
                }
                else
                {
                    ui_btnCancel.IsEnabled = true;
                }

                OnPropertyChanged("CurrentStep");
                OnPropertyChanged("CurrentTitle");
                OnPropertyChanged("Step");

                ControlUI();
            }
        }

        private DeviceInfo currentDeviceInfo;
        /// <summary>
        /// Also raises StartText, because that text is formatted from the device's display name.
        /// </summary>
        public DeviceInfo CurrentDeviceInfo
        {
            get { return currentDeviceInfo; }
            set
            {
                currentDeviceInfo = value;
                OnPropertyChanged("CurrentDeviceInfo");
                OnPropertyChanged("StartText");
            }
        }

        

        private RestoreContent currentPimsItem;
        /// <summary>
        /// The row whose progress value and title the transfer view shows. Cancel calls Cancel on
        /// it, and the phonebook and file handlers switch it between rows as work moves on.
        /// </summary>
        public RestoreContent CurrentItem
        {
            get { return this.currentPimsItem; }
            set
            {
                this.currentPimsItem = value;
                OnPropertyChanged("CurrentItem");
            }
        }

        public bool cancelButtonEnable = true;
        private bool CancelButtonEnable
        {
            get { return this.cancelButtonEnable; }
            set
            {
                this.cancelButtonEnable = value;
                OnPropertyChanged("CancelButtonEnable");
            }
        }

        /// <summary>
        /// Cancel aborts this thread when it has been set.
        /// </summary>
        System.Threading.Thread restoreThread;
        #endregion


        #region Constructor
        /// <summary>
        /// Only loads the XAML. No connection, paths or Loaded/Unloaded handlers are set up, so the
        /// wizard logic does not run for an instance built this way.
        /// </summary>
        public RestoreDialog()
        {
            InitializeComponent();
        }

        public IDeviceConnection CurrentConnection
        {
            get { return this.DeviceConnection; }
        }

        WidgetEventHandler _widgetEventHandler;
        IDeviceManagement _deviceManager;
        DeviceProfileInfo deviceProfileInfo;

        /// <summary>
        /// Main constructor. It subscribes to the connection's open-state event so that a
        /// disconnect shows a warning and closes the dialog. It sets itself as DataContext so the
        /// XAML binds to its properties, and it wires Loaded and Unloaded, which start and tear
        /// down the wizard.
        /// </summary>
        public RestoreDialog(IDeviceConnection con)
            : base()
        {
            InitializeComponent();

            bIsPBResult = bIsBMResult = bIsCfgResult = bIsMusicResult = bIsPhotoResult = bIsVideoResult = true;
            this.DeviceConnection = con;
            this.DeviceConnection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(OpenStateEvent);
            deviceProfileInfo = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            this.DataContext = this;
            this.Loaded += MDGTransferDialog_Loaded;
            this.Unloaded += MDGTransferDialog_Unloaded;

            // defaultPath is a constant subfolder of the Personal folder, named after the device's
            // display name. tempPath is where GetFileFromSBU and GetHeaderFromSBU create their
            // extraction subfolders.
            defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Quavilor\Kies\" + this.DeviceConnection.DeviceDisplayName;
            tempPath = Path.GetTempPath() + "sbu";
            RestoreContent temp = new RestoreContent(null, BackupRestoreContent.All, false);
        }
        #endregion
        #region Property Changed
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a call through null.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises PropertyChanged for each name in turn. A call with a single string binds to the
        /// non-params overload above, so this overload runs only for zero names, several names or
        /// an explicit array.
        /// </summary>
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }


        /// <summary>
        /// Counts the jobs already started from _restoreItems, because it is post-incremented on
        /// each Begin. That makes it the index of the next job to start, and it also feeds the
        /// progress formula in Transfer_ProgressEvent.
        /// </summary>
        private int _currentCnt = 0;

        /// <summary>
        /// Empty until the background refresh sets CurrentDeviceInfo. After that it is
        /// Res.BNR_SELECT_TANSFER_ITEM with the device's display name inserted.
        /// </summary>
        public string StartText
        {
            get
            {
                string startText = string.Empty;
                if (CurrentDeviceInfo != null)
                { 
                    startText = string.Format(Res.BNR_SELECT_TANSFER_ITEM, currentDeviceInfo.DisplayName);
                }
                return startText;
            }
        }

        
        /// <summary>
        /// The backups offered in Step 1, filled by CheckBackupedList and ui_btnSearchFile_Click.
        /// Both callers skip a path that is already listed, so entries stay unique by FilePath.
        /// </summary>
        private ObservableCollection<RestoreFile> mdgFileList = new ObservableCollection<RestoreFile>();
        public ObservableCollection<RestoreFile> MDGFileList
        {
            get { return mdgFileList; }
            set
            {
                mdgFileList = value;
                OnPropertyChanged("MDGFileList");
            }
        }

        public List<RestoreItem> RestoreItems
        {
            get { return this._restoreItems; }
            set
            {
                this._restoreItems = value;
                OnPropertyChanged("RestoreItems");
            }

        }



        /// <summary>
        /// Maps a file type to a broad media type, for example MP3 to MEDIATYPE_AUDIO and
        /// SYSTEM_CONF to CONFIG. Types not listed, such as RAW or NONE, give MEDIATYPE_UNKNOWN.
        /// SetSourceItemSBU skips such files, and ClearResultFlag ignores that value.
        /// </summary>
        public static MEDIATYPE GetMediaType(FILETYPE enType)
        {
            MEDIATYPE type = MEDIATYPE.MEDIATYPE_UNKNOWN;

            if (enType == FILETYPE.JPG || enType == FILETYPE.GIF || enType == FILETYPE.BMP || enType == FILETYPE.PNG || enType == FILETYPE.PIC || enType == FILETYPE.WBMP || enType == FILETYPE.TIF || enType == FILETYPE.TIFF || enType == FILETYPE.JPEG)
            {
                type = MEDIATYPE.MEDIATYPE_PHOTO;
            }
            else if (enType == FILETYPE.MP3 || enType == FILETYPE.AAC || enType == FILETYPE.AMR || enType == FILETYPE.M4A || enType == FILETYPE.WAV || enType == FILETYPE.WMA || enType == FILETYPE.OGG || enType == FILETYPE.MID || enType == FILETYPE.QCP || enType == FILETYPE.MMF || enType == FILETYPE.MA2 || enType == FILETYPE.IMY || enType == FILETYPE.MA3 || enType == FILETYPE.MA4 || enType == FILETYPE.MA5 || enType == FILETYPE.MA7 || enType == FILETYPE._3GA)
            {
                type = MEDIATYPE.MEDIATYPE_AUDIO;
            }
            else if (enType == FILETYPE.MP4 || enType == FILETYPE.M4V || enType == FILETYPE.AVI || enType == FILETYPE.MPG || enType == FILETYPE.DIVX || enType == FILETYPE.ASF || enType == FILETYPE.WMV || enType == FILETYPE._3GP || enType == FILETYPE.SWF)
            {
                type = MEDIATYPE.MEDIATYPE_VIDEO;
            }
            else if (enType == FILETYPE.SYSTEM_BOOKMARK)
            {
                type = MEDIATYPE.bookmark;
            }
            else if (enType == FILETYPE.SYSTEM_CONF)
            {
                type = MEDIATYPE.CONFIG;
            }

            return type;
        }

        /// <summary>
        /// Classifies a path by text search. It upper-cases the path, keeps what follows the last
        /// dot, and returns the first branch whose token that text contains, so branch order
        /// decides overlapping names. Example: "clip.3gp" gives "3GP"; no earlier token matches, so
        /// the result is _3GP. Only when no media token matches does it search the whole path for
        /// BOOKMARK or CONFIGURATION, which is how bookmark.bk and configuration.bk are recognised.
        /// </summary>
        public static FILETYPE GetFileType(string strPath)
        {
            FILETYPE retVal = FILETYPE.NONE;
            string upperStr = strPath.ToUpper();
            string extention;
            try
            {
                // With no dot, LastIndexOf gives -1, so nothing is removed and the whole
                // upper-cased path is searched as the extension.
                extention = upperStr.Remove(0, upperStr.LastIndexOf('.') + 1);
            }
            catch (Exception)
            {
                return retVal;
            }


            // Because this branch comes first, a .jpeg file is reported as JPG.
            if (extention.Contains("JPG") || extention.Contains("JPEG"))
                retVal = FILETYPE.JPG;
            else if (extention.Contains("GIF"))
                retVal = FILETYPE.GIF;
            else if (extention.Contains("BMP"))
                retVal = FILETYPE.BMP;
            else if (extention.Contains("WBMP"))
                retVal = FILETYPE.WBMP;
            else if (extention.Contains("PNG"))
                retVal = FILETYPE.PNG;
            else if (extention.Contains("TIF") || extention.Contains("TIFF"))
                retVal = FILETYPE.TIFF;
            else if (extention.Contains("PIC"))
                retVal = FILETYPE.PIC;
            else if (extention.Contains("JPEG"))
                retVal = FILETYPE.JPEG;
            else if (extention.Contains("MP3"))
                retVal = FILETYPE.MP3;
            else if (extention.Contains("AAC"))
                retVal = FILETYPE.AAC;
            else if (extention.Contains("AMR"))
                retVal = FILETYPE.AMR;
            else if (extention.Contains("M4A"))
                retVal = FILETYPE.M4A;
            else if (extention.Contains("WAV"))
                retVal = FILETYPE.WAV;
            else if (extention.Contains("WMA"))
                retVal = FILETYPE.WMA;
            else if (extention.Contains("OGG"))
                retVal = FILETYPE.OGG;
            else if (extention.Contains("MID") || extention.Contains("MIDI"))
                retVal = FILETYPE.MID;
            else if (extention.Contains("QCP"))
                retVal = FILETYPE.QCP;
            else if (extention.Contains("MMF"))
                retVal = FILETYPE.MMF;
            else if (extention.Contains("MA2"))
                retVal = FILETYPE.MA2;
            else if (extention.Contains("MA3"))
                retVal = FILETYPE.MA3;
            else if (extention.Contains("MA4"))
                retVal = FILETYPE.MA4;
            else if (extention.Contains("MA5"))
                retVal = FILETYPE.MA5;
            else if (extention.Contains("MA7"))
                retVal = FILETYPE.MA7;
            else if (extention.Contains("M4A"))
                retVal = FILETYPE.M4A;
            else if (extention.Contains("3GA"))
                retVal = FILETYPE._3GA;
            else if (extention.Contains("SWF"))
                retVal = FILETYPE.SWF;

            else if (extention.Contains("MPG"))
                retVal = FILETYPE.MPG;
            else if (extention.Contains("3GP"))	
                retVal = FILETYPE._3GP;
            else if (extention.Contains("MP4"))
                retVal = FILETYPE.MP4;
            else if (extention.Contains("M4V"))
                retVal = FILETYPE.M4V;
            else if (extention.Contains("AVI"))
                retVal = FILETYPE.AVI;
            else if (extention.Contains("MPG") || extention.Contains("MPEG"))
                retVal = FILETYPE.MPG;
            else if (extention.Contains("DIVX"))
                retVal = FILETYPE.DIVX;
            else if (extention.Contains("ASF"))
                retVal = FILETYPE.ASF;
            else if (extention.Contains("WMV"))
                retVal = FILETYPE.WMV;
            else if (extention.Contains("IMY"))
                retVal = FILETYPE.IMY;
            else if (upperStr.Contains("BOOKMARK"))
                retVal = FILETYPE.SYSTEM_BOOKMARK;
            else if (upperStr.Contains("CONFIGURATION"))
                retVal = FILETYPE.SYSTEM_CONF;

            return retVal;
        }

        #region Current State Title String

        /// <summary>
        /// Resource title for the current step; any step outside Step1 to Step4 gives an empty
        /// string.
        /// </summary>
        public string CurrentTitle
        {
            get
            {
                string str = string.Empty;

                switch (CurrentStep)
                {
                    case TransferStep.Step1:
                        str = Res.MDG_TITLE_STEP1;
                        break;
                    case TransferStep.Step2:
                        str = Res.MDG_TITLE_STEP2;
                        break;
                    case TransferStep.Step3:
                        str = Res.MDG_DATA_TRANSFER;
                        break;
                    case TransferStep.Step4:
                        str = Res.DTR_TRANSFER_COMPLETE;
                        break;
                }

                return str;
            }
        }

        /// <summary>
        /// The step number as text for the view; any step outside Step1 to Step4 shows "1".
        /// </summary>
        public string Step
        {
            get
            {
                string str = "1";

                switch (CurrentStep)
                {
                    case TransferStep.Step1:
                        str = "1";
                        break;
                    case TransferStep.Step2:
                        str = "2";
                        break;
                    case TransferStep.Step3:
                        str = "3";
                        break;
                    case TransferStep.Step4:
                        str = "4";
                        break;
                }

                return str;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Handles the main backup/restore service, keyed on state and mode. Ready in Restore mode
        /// means the command was accepted: the phonebook is restored first if its box is checked,
        /// otherwise file copying starts. Ready in ModeBackup ends the session. Start either
        /// re-initialises and calls RestoreStart(true), or resends the command. Failed in either
        /// mode marks the phonebook and file rows failed and ends the restore.
        /// </summary>
        private void BackupRestoreEvent(object sender, BackupRestoreEventArgs e)
        {
            if (e.BnRState == BackupRestoreState.Ready)
            {
                // No action is taken for PB_Backup.
                if (e.BnRmode == BackupRestoreMode.PB_Backup)
                {
                }
                else if (e.BnRmode == BackupRestoreMode.Restore)
                {
                    //현재 Phonebook이 체크됐을 경우
                    if (ui_chbPhoneBook.IsChecked == true)
                    {
                        // A separate service instance restores the phonebook and reports through
                        // BackupRestoreEventPhonebook. IsInitPB lets DeInitService tear it down
                        // later.
                        _BackupRestorePhonebook = new BackupRestoreObex();
                        _BackupRestorePhonebook.BackupRestoreEventPhonebook += BackupRestoreEventPhonebook;
                        _BackupRestorePhonebook.Init(this.DeviceConnection, BackupRestoreMode.Restore, BackupRestoreContent.CATEGORY_PHONEBOOK);
                        IsInitPB = true;

                        // File rows 5 to 9 go back to Ready while the phonebook runs. Row 0
                        // becomes CurrentItem with progress 1, and the phonebook handler later
                        // raises it to 20.
                        CurrentFileItem.RestoreContents[5].State = RestoreState.Ready;
                        CurrentFileItem.RestoreContents[6].State = RestoreState.Ready;
                        CurrentFileItem.RestoreContents[7].State = RestoreState.Ready;
                        CurrentFileItem.RestoreContents[8].State = RestoreState.Ready;
                        CurrentFileItem.RestoreContents[9].State = RestoreState.Ready;
                        OnPropertyChanged("DisplayState");

                        CurrentItem = CurrentFileItem.RestoreContents[0];
                        CurrentItem.ProgressValue = 1;
                        CurrentItem.Title = Res.MDG_TRANSFERING_PHONEBOOK;
                        // The group block path comes first and the phonebook block path second,
                        // separated by a semicolon.
                        _BackupRestorePhonebook.PhonebookRestroeReady(GroupPath + ";" + PhonebookPath);
                    }
                    else
                    {
                        // With no phonebook to restore, Start copies the checked files straight
                        // away.
                        Start();
                    }
                }
                else if (e.BnRmode == BackupRestoreMode.ModeBackup) //Phonebook Restore가 아닌 경우
                {
                    // In ModeBackup, Ready ends the restore: the wizard advances and RestoreFinish
                    // closes the service session.
                    SetNextStep();
                    _BackupRestore.RestoreFinish();
                }
            }
            else if (e.BnRState == BackupRestoreState.Start)
            {
                if (e.BnRmode == BackupRestoreMode.ModeBackup)
                {
                    // DeInitService may have released the service; if so, its handler is attached
                    // again and it is re-initialised before RestoreStart, so that later events
                    // still reach this method.
                    if (IsInit == false)
                    {
                        _BackupRestore.BackupRestoreEvent += BackupRestoreEvent;
                        _BackupRestore.Init(this.DeviceConnection, BackupRestoreMode.Restore);
                        IsInit = true;
                    }
					
                    // Calls RestoreStart with true; Transfer_JobEnd calls RestoreStart(false)
                    // after all file copies succeed and bookmark or configuration was checked.
                    _BackupRestore.RestoreStart(true);
                    bFinish = false;
                }
                else if (e.BnRmode == BackupRestoreMode.Restore)
                {
                    // In Restore mode, a Start event resends the CommandString built by
                    // GetFileFromSBU.
                    _BackupRestore.RestoreReady(CommandString);
                }
            }
            else if (e.BnRState == BackupRestoreState.Failed)
            {
                if (e.BnRmode == BackupRestoreMode.Restore)
                {
                    // Failure in either mode marks the phonebook and all five file categories
                    // failed at once, advances the step and finishes the session. The result flags
                    // are left unchanged.
                    CurrentFileItem.RestoreContents[0].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[6].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[7].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[8].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[9].State = RestoreState.Failed;
                    OnPropertyChanged("DisplayState");

                    SetNextStep();
                    _BackupRestore.RestoreFinish();
                }
                else if (e.BnRmode == BackupRestoreMode.ModeBackup) 
                {
                    CurrentFileItem.RestoreContents[0].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[6].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[7].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[8].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[9].State = RestoreState.Failed;
                    OnPropertyChanged("DisplayState");

                    SetNextStep();
                    _BackupRestore.RestoreFinish();
                }
            }
        }

        /// <summary>
        /// Handles the phonebook service. On Ready or Failed in Restore mode it records row 0's
        /// outcome. If no file category is checked it ends the whole restore; otherwise it sets
        /// bIsPBResult and calls Start to copy files. The flag matters because DisplayAllItemState
        /// later rewrites row 0 from it.
        /// </summary>
        private void BackupRestoreEventPhonebook(object sender, BackupRestoreEventArgs e)
        {
            if (e.BnRState == BackupRestoreState.Ready)
            {
                if (e.BnRmode == BackupRestoreMode.Restore)
                {
                    CurrentFileItem.RestoreContents[0].State = RestoreState.Success;
                    OnPropertyChanged("DisplayState");

                    // 20 marks the phonebook as done; file copying reports progress from 40
                    // upward.
                    CurrentItem.ProgressValue = 20;

                    // When none of the five file categories is checked, only the phonebook session
                    // is finished here and the wizard advances. The main service is released later
                    // by DeInitService.
                    if (ui_chbConfiguration.IsChecked != true && ui_chbBookmark.IsChecked != true && ui_chbPhoto.IsChecked != true && ui_chbVideo.IsChecked != true && ui_chbMusic.IsChecked != true)
                    {
                        _BackupRestorePhonebook.RestoreFinish();
                        SetNextStep();
                    }
                    else
                    {
                        bIsPBResult = true;
                        Start();
                    }
                }
            }
            else if (e.BnRState == BackupRestoreState.Failed)
            {
                if (e.BnRmode == BackupRestoreMode.Restore)
                {
                    CurrentFileItem.RestoreContents[0].State = RestoreState.Failed;
                    OnPropertyChanged("DisplayState");

                    if (ui_chbConfiguration.IsChecked != true && ui_chbBookmark.IsChecked != true && ui_chbPhoto.IsChecked != true && ui_chbVideo.IsChecked != true && ui_chbMusic.IsChecked != true)
                    {
                        _BackupRestorePhonebook.RestoreFinish();
                        SetNextStep();
                    }
                    else
                    {
                        bIsPBResult = false;
                        Start();
                    }
                }
            }
        }


        /// <summary>
        /// Returns the backup's files whose stored file type maps to the given category through
        /// GetFileType(FILETYPE). Each file's device path is paired with its extracted local path.
        /// Types that map to CATEGORY_UNKNOWN never appear in any returned list.
        /// </summary>
        public List<RestoreFileItem> GetFileListFromSBU(SBUManager sbu, BackupRestoreContent contentType)
        {
            List<RestoreFileItem> itemList = new List<RestoreFileItem>();
            foreach (SBUFile item in sbu.FileList)
            {
                if (GetFileType(item.m_field.efileType) == contentType)
                {
                    RestoreFileItem temp = new RestoreFileItem();
                    temp.originalPath = item.m_field.orginalPath;
                    temp.localPath = item.m_field.savePath;
                    temp.sbuFile = item;
                    itemList.Add(temp);
                }
            }
            return itemList;
        }

        /// <summary>
        /// Exact, case-insensitive match on the text after the last dot, with no substring
        /// matching, unlike GetFileType(string). When no extension matches, the whole argument is
        /// compared with pb.bk, cal.bk, bookmark.bk and configuration.bk, so these four only match
        /// when a bare file name is passed, as SetSourceItemSBU does. Anything else is RAW.
        /// Examples: "Song.MP3" gives MP3; "bookmark.bk" has extension "bk", which matches nothing,
        /// then the name matches, giving SYSTEM_BOOKMARK.
        /// </summary>
        public FILETYPE GetFileExtention(string item)
        {
            string orgPath = item;
            // With no dot, LastIndexOf gives -1 and the whole string is taken as the extension.
            string ext = orgPath.Substring(orgPath.LastIndexOf(".") + 1);
            if (ext.ToLower() == "jpg")
            {
                return FILETYPE.JPG;
            }
            else if (ext.ToLower() == "gif")
            {
                return FILETYPE.GIF;
            }
            else if (ext.ToLower() == "bmp")
            {
                return FILETYPE.BMP;
            }
            else if (ext.ToLower() == "wbmp")
            {
                return FILETYPE.WBMP;
            }
            else if (ext.ToLower() == "png")
            {
                return FILETYPE.PNG;
            }
            else if (ext.ToLower() == "tif")
            {
                return FILETYPE.TIF;

            }
            else if (ext.ToLower() == "tiff")
            {
                return FILETYPE.TIFF;

            }
            else if (ext.ToLower() == "jpeg")
            {
                return FILETYPE.JPEG;

            }
            else if (ext.ToLower() == "pic")
            {
                return FILETYPE.PIC;
            }
            else if (ext.ToLower() == "mp3")
            {
                return FILETYPE.MP3;
            }

            else if (ext.ToLower() == "aac")
            {
                return FILETYPE.AAC;
            }
            else if (ext.ToLower() == "amr")
            {
                return FILETYPE.AMR;
            }
            else if (ext.ToLower() == "m4a")
            {
                return FILETYPE.M4A;
            }
            else if (ext.ToLower() == "wav")
            {
                return FILETYPE.WAV;
            }
            else if (ext.ToLower() == "wma")
            {
                return FILETYPE.WMA;
            }
            else if (ext.ToLower() == "ogg")
            {
                return FILETYPE.OGG;
            }
            else if (ext.ToLower() == "mid")
            {
                return FILETYPE.MID;
            }
            else if (ext.ToLower() == "mmf")
            {
                return FILETYPE.MMF;
            }
            else if (ext.ToLower() == "qcp")
            {
                return FILETYPE.QCP;
            }
            else if (ext.ToLower() == "3ga")
            {
                return FILETYPE._3GA;
            }
            else if (ext.ToLower() == "imy")
            {
                return FILETYPE.IMY;
            }
            else if (ext.ToLower() == "ma2")
            {
                return FILETYPE.MA2;
            }
            else if (ext.ToLower() == "ma3")
            {
                return FILETYPE.MA3;
            }
            else if (ext.ToLower() == "ma4")
            {
                return FILETYPE.MA4;
            }
            else if (ext.ToLower() == "ma5")
            {
                return FILETYPE.MA5;
            }
            else if (ext.ToLower() == "ma7")
            {
                return FILETYPE.MA7;
            }
            else if (ext.ToLower() == "mp4")
            {
                return FILETYPE.MP4;
            }
            else if (ext.ToLower() == "m4v")
            {
                return FILETYPE.M4V;
            }
            else if (ext.ToLower() == "avi")
            {
                return FILETYPE.AVI;
            }
            else if (ext.ToLower() == "mpg")
            {
                return FILETYPE.MPG;
            }
            else if (ext.ToLower() == "divx")
            {
                return FILETYPE.DIVX;
            }
            else if (ext.ToLower() == "asf")
            {
                return FILETYPE.ASF;
            }
            else if (ext.ToLower() == "wmv")
            {
                return FILETYPE.WMV;
            }
            else if (ext.ToLower() == "3gp")
            {
                return FILETYPE._3GP;
            }
            else if (ext.ToLower() == "swf")
            {
                return FILETYPE.SWF;
            }
            else if (ext.ToLower() == "mpg")
            {
                return FILETYPE.MPG;
            }
            else if (orgPath.ToLower() == "pb.bk")
            {
                return FILETYPE.SYSTEM_PB;
            }
            else if (orgPath.ToLower() == "cal.bk")
            {
                return FILETYPE.SYSTEM_CALENDAR;
            }
            else if (orgPath.ToLower() == "bookmark.bk")
            {
                return FILETYPE.SYSTEM_BOOKMARK;
            }
            else if (orgPath.ToLower() == "configuration.bk")
            {
                return FILETYPE.SYSTEM_CONF;
            }

            return FILETYPE.RAW;

        }

        /// <summary>
        /// Maps a file type to the backup category used to split the backup's file list. Types not
        /// listed here, such as TIF, MA2, MA3, MA4 and MA7, give CATEGORY_UNKNOWN.
        /// </summary>
        private BackupRestoreContent GetFileType(FILETYPE type)
        {
            BackupRestoreContent content = BackupRestoreContent.CATEGORY_UNKNOWN;

            if (type == FILETYPE.JPG || type == FILETYPE.JPEG || type == FILETYPE.PIC || type == FILETYPE.GIF || type == FILETYPE.BMP || type == FILETYPE.WBMP || type == FILETYPE.PNG || type == FILETYPE.TIFF)
            {
                content = BackupRestoreContent.CATEGORY_PHOTO;
            }
            else if (type == FILETYPE.MP3 || type == FILETYPE.AAC || type == FILETYPE.AMR || type == FILETYPE.M4A || type == FILETYPE.WAV || type == FILETYPE.WMA || type == FILETYPE.OGG || type == FILETYPE.MID || type == FILETYPE.QCP || type == FILETYPE._3GA || type == FILETYPE.IMY || type == FILETYPE.MMF)
            {
                content = BackupRestoreContent.CATEGORY_MUSIC;
            }
            else if (type == FILETYPE.MP4 || type == FILETYPE.M4V || type == FILETYPE.SWF || type == FILETYPE.MPG || type == FILETYPE.AVI || type == FILETYPE.DIVX || type == FILETYPE.ASF || type == FILETYPE.WMV || type == FILETYPE._3GP || type == FILETYPE.MA5)
            {
                content = BackupRestoreContent.CATEGORY_VIDEO;
            }

            return content;
        }

        #region Data Handling
        /// <summary>
        /// Turns each selected path into a RestoreItem with a prepared copy job. The source is
        /// looked up as a local file. bookmark.bk and configuration.bk go to the profile's
        /// BookmarkPath and ConfigPath; music, video and photo go to the folder part of their
        /// device path. All targets are resolved through GetTargetFolder with the backup's header,
        /// and files of unknown media type are skipped. No job starts until CopyStart.
        /// </summary>
        private void SetSourceItemSBU(List<RestorePaths> paths) {
            DeviceProfileInfo info =DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            SBUHeader header = new SBUHeader();
            // The header supplies the model name that GetTargetFolder compares with the connected
            // device.
            header = GetHeaderFromSBU(CurrentFileItem.FilePath);

            foreach (RestorePaths path in paths) {
                try
                {
                RestoreItem item = new RestoreItem();
                item.sourceFile = FileService_.GetFileSystemObject(null, path.savePath) as LocalFile_;
                Trace.WriteLine("[RestoreDialog] SetSourceItemSBU #024 " + item.sourceFile);
                if (item.sourceFile != null)
                {

                    // Matched by exact file name. GetFileFromSBU produces these names by renaming
                    // the system and bookmark block files.
                    if (item.sourceFile.Name.ToLower() == "bookmark.bk")
                    {
                        item.targetFolder = GetTargetFolder(BookmarkPath, header);
                    }
                    else if (item.sourceFile.Name.ToLower() == "configuration.bk")
                    {
                        item.targetFolder = GetTargetFolder(ConfigPath, header);
                    }
                    else if (GetMediaType(GetFileExtention(item.sourceFile.Name)) == MEDIATYPE.MEDIATYPE_AUDIO)
                    {
                        // Keeps the device path up to and including its last backslash, i.e. the
                        // folder. Example: "Internal:\Music\a.mp3" becomes "Internal:\Music\".
                        item.targetFolder = GetTargetFolder(path.OriginPath.Substring(0, path.OriginPath.LastIndexOf('\\') + 1), header);
                    }
                    else if (GetMediaType(GetFileExtention(item.sourceFile.Name)) == MEDIATYPE.MEDIATYPE_VIDEO)
                    {
                        item.targetFolder = GetTargetFolder(path.OriginPath.Substring(0, path.OriginPath.LastIndexOf('\\') + 1), header);
                    }
                    else if (GetMediaType(GetFileExtention(item.sourceFile.Name)) == MEDIATYPE.MEDIATYPE_PHOTO)
                    {
                        // Photos also get upload mode set on the source and backup/restore mode
                        // set on the job before the target is resolved.
                        item.sourceFile.IsUploadMode = true;
                        item.fileJob.IsBnRMode = true;
                        item.targetFolder = GetTargetFolder(path.OriginPath.Substring(0, path.OriginPath.LastIndexOf('\\') + 1), header);
                    }
                    else if (GetMediaType(GetFileExtention(item.sourceFile.Name)) == MEDIATYPE.MEDIATYPE_UNKNOWN)
                    {
                        // This continue is inside the try, so a skipped file gets no job and no
                        // handlers and is not added to _restoreItems.
                        continue;
                    }
                }
                else
                {
                    // When the file service does not return a local file for the path, the music,
                    // photo and video rows are marked failed and the wizard advances.
                    CurrentFileItem.RestoreContents[7].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[8].State = RestoreState.Failed;
                    CurrentFileItem.RestoreContents[9].State = RestoreState.Failed;
                    SetNextStep();
                }
                item.fileJob.ProgressChanged +=new EventHandler<ProgressChangedEventArgs>(Transfer_ProgressEvent);
                item.fileJob.JobEnd += new EventHandler<JobEndEventArgs>(Transfer_JobEnd);
                item.sourceFile.CopyTo(item.targetFolder, ref item.fileJob);
                // Ready marks the item as prepared; Begin is called later by CopyStart or
                // Transfer_JobEnd, one item at a time.
                item._transferSate = TRANSFERSTATUS.Ready;
                _restoreItems.Add(item);
                }catch(Exception){
                    // Any exception for one path clears that category's result flag, with the
                    // category judged from the extension of the device path, and the loop moves
                    // on. The final state display then shows that category as failed.
                    ClearResultFlag(GetMediaType(GetFileType(path.OriginPath)));
                
                }
            }
            Trace.WriteLine("[RestoreDialog] SetSourceItemSBU #03 " + _restoreItems.Count);
            }

        /// <summary>
        /// Clears the result flag of the given category.
        /// </summary>
        private void ClearResultFlag(MEDIATYPE type)
        {
            // MEDIATYPE_UNKNOWN and any type not tested here leave every flag unchanged.
            if (type == MEDIATYPE.CONFIG)
                bIsCfgResult = false;
            else if (type == MEDIATYPE.bookmark)
                bIsBMResult = false;
            else if (type == MEDIATYPE.MEDIATYPE_AUDIO)
                bIsMusicResult = false;
            else if (type == MEDIATYPE.MEDIATYPE_PHOTO)
                bIsPhotoResult = false;
            else if (type == MEDIATYPE.MEDIATYPE_VIDEO)
                bIsVideoResult = false;
        }

        /// <summary>
        /// Progress handler for every job prepared by SetSourceItemSBU. It takes the category from
        /// the running item's file name. Jobs run in the order configuration, bookmark, music,
        /// photo, video, as GetFileFromSBU filled _restoreList. So each branch first sets the rows
        /// of earlier categories to Success or Failed from their result flags, then marks its own
        /// row Restoring and retitles CurrentItem.
        /// </summary>
        private void Transfer_ProgressEvent(object sender, ProgressChangedEventArgs e)
        {
            if (GetMediaType(GetFileType(_currentItem.sourceFile.Name)) == MEDIATYPE.CONFIG)
            {
                CurrentFileItem.RestoreContents[5].State = RestoreState.Restoring;
                CurrentItem = CurrentFileItem.RestoreContents[5];
                OnPropertyChanged("DisplayState");
                CurrentItem.Title = Res.BNR_TRANSFER_CONFIGURATION;
            }
            else if (GetMediaType(GetFileType(_currentItem.sourceFile.Name)) == MEDIATYPE.bookmark)
            {
                if (bIsCfgResult)
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Success;
                else
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Failed;

                CurrentFileItem.RestoreContents[6].State = RestoreState.Restoring;
                CurrentItem = CurrentFileItem.RestoreContents[6];
                OnPropertyChanged("DisplayState");
                CurrentItem.Title = Res.BNR_TRANSFER_BOOKMARK;
            }
            else if (GetMediaType(GetFileType(_currentItem.sourceFile.Name)) == MEDIATYPE.MEDIATYPE_AUDIO)
            {
                if (bIsCfgResult)
                {
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Success;
                }
                else
                {
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Failed;
                }

                if (bIsBMResult)
                {
                    CurrentFileItem.RestoreContents[6].State = RestoreState.Success;
                }
                else
                {
                    CurrentFileItem.RestoreContents[6].State = RestoreState.Failed;
                }
                CurrentFileItem.RestoreContents[7].State = RestoreState.Restoring;
                CurrentItem = CurrentFileItem.RestoreContents[9];
                OnPropertyChanged("DisplayState");
                CurrentItem.Title = Res.MDG_TRANSFERING_MUSIC;
            }
            else if (GetMediaType(GetFileType(_currentItem.sourceFile.Name)) == MEDIATYPE.MEDIATYPE_PHOTO)
            {
                if (bIsCfgResult)
                {
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Success;
                }
                else
                {
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Failed;
                }

                if (bIsBMResult)
                {
                    CurrentFileItem.RestoreContents[6].State = RestoreState.Success;
                }
                else
                {
                    CurrentFileItem.RestoreContents[6].State = RestoreState.Failed;
                }
                if (bIsMusicResult)
                {
                    CurrentFileItem.RestoreContents[7].State = RestoreState.Success;
                }
                else
                {
                    CurrentFileItem.RestoreContents[7].State = RestoreState.Failed;
                }
                CurrentFileItem.RestoreContents[8].State = RestoreState.Restoring;
                CurrentItem = CurrentFileItem.RestoreContents[7];
                OnPropertyChanged("DisplayState");
                CurrentItem.Title = Res.MDG_TRANSFERING_PHOTO;
            }
            else if (GetMediaType(GetFileType(_currentItem.sourceFile.Name)) == MEDIATYPE.MEDIATYPE_VIDEO)
            {
                if (bIsCfgResult)
                {
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Success;
                }
                else
                {
                    CurrentFileItem.RestoreContents[5].State = RestoreState.Failed;
                }

                if (bIsBMResult)
                {
                    CurrentFileItem.RestoreContents[6].State = RestoreState.Success;
                }
                else
                {
                    CurrentFileItem.RestoreContents[6].State = RestoreState.Failed;
                }
                if (bIsMusicResult)
                {
                    CurrentFileItem.RestoreContents[7].State = RestoreState.Success;
                }
                else
                {
                    CurrentFileItem.RestoreContents[7].State = RestoreState.Failed;
                }
                if (bIsPhotoResult)
                {
                    CurrentFileItem.RestoreContents[8].State = RestoreState.Success;
                }
                else
                {
                    CurrentFileItem.RestoreContents[8].State = RestoreState.Failed;
                }
                CurrentFileItem.RestoreContents[9].State = RestoreState.Restoring;
                CurrentItem = CurrentFileItem.RestoreContents[8];
                OnPropertyChanged("DisplayState");
                CurrentItem.Title = Res.MDG_TRANSFERING_VIDEO;
            }

            // Files fill 40 to 100 on the progress bar, after the phonebook's 20. _currentCnt
            // already counts the running job. With 4 items the first job reports 40 + 1*60/4 = 55
            // and the last reports 40 + 4*60/4 = 100, using integer division.
            CurrentItem.ProgressValue = 40 + (_currentCnt * 60 / (_restoreItems.Count));
        }

        private void ReadSelectedFile() {

        }
        /// <summary>
        /// Builds sources from a '|'-separated list of local paths. The trailing '|' is trimmed so
        /// the split yields no empty last entry: "C:\a\x.jpg|C:\b\y.mp3|" gives two items. Each
        /// target comes from GetTargetFolder on the full path, file name included. Only the job-end
        /// handler is attached, so these jobs do not update progress rows.
        /// </summary>
        private void SetSourceItem(string buffer)
        {
            string trimBuffer = buffer.TrimEnd('|');

            string[] filelist = trimBuffer.Split('|');
            SBUHeader header = new SBUHeader();
            header = GetHeaderFromSBU(CurrentFileItem.FilePath);


            foreach (string file in filelist)
            {

                RestoreItem item = new RestoreItem();
                item.sourceFile = FileService_.CreateLocalFileNode(Path.GetDirectoryName(file), Path.GetFileName(file));
                item.targetFolder = GetTargetFolder(file, header);
                item.fileJob.JobEnd += new EventHandler<JobEndEventArgs>(Transfer_JobEnd);
                item.sourceFile.CopyTo(item.targetFolder, ref item.fileJob);
                _restoreItems.Add(item);
            }
            Trace.WriteLine("[RestoreDialog] SetSourceItem " + _restoreItems.Count);
        }

        /// <summary>
        /// Starts the first prepared job; Transfer_JobEnd chains the rest. _currentCnt is reset to
        /// 0 and post-incremented, so it reads 1 while the first job runs. With an empty list no
        /// job begins, so no job-end event arrives to move the wizard on from here.
        /// </summary>
        private void CopyStart()
        {
            _currentCnt = 0;
            if (_restoreItems.Count > 0)
            {
                _currentItem = _restoreItems[_currentCnt];
                _restoreItems[_currentCnt++].fileJob.Begin();
            }
            Trace.WriteLine("[RestoreDialog] CopyStart #03 " + _restoreItems.Count);
        }
#endregion

        /// <summary>
        /// Restore 진행 중 JobEnd Event 발생 했을 경우 취할 액션을 정의
        /// handling bk file
        /// </summary>
        private void Transfer_JobEnd(object sender, JobEndEventArgs e)
        {
            // This relies on the JobError ordering: Canceled and every value after it count as a
            // failed job, and so does a full disk.
            if (e.JobInfo.Error >= JobError.Canceled || e.JobInfo.Error == JobError.NotEnoughDisk)
            {
                // Failed jobs split two ways. A full disk stops the whole restore. Any other
                // failure records the category and lets the remaining jobs run.
                if (e.JobInfo.Error == JobError.NotEnoughDisk)
                {
                    // popup to alert no space
                    String msg = Res.CMN_Toast_Transfer_Failed_FullDisk;
                    // The warning is shown before the rows are updated. It is built with
                    // MessageBoxOption.OK, and its result is not read.
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CDB_NOTICE_TITLE, MessageBoxOption.OK);
                    // DisplayAllItemState sets row 0 from its result flag first, so the DiscFull
                    // states set just below stay on screen.
                    DisplayAllItemState();
                    CurrentFileItem.RestoreContents[5].State = RestoreState.DiscFull;
                    CurrentFileItem.RestoreContents[6].State = RestoreState.DiscFull;
                    CurrentFileItem.RestoreContents[7].State = RestoreState.DiscFull;
                    CurrentFileItem.RestoreContents[8].State = RestoreState.DiscFull;
                    CurrentFileItem.RestoreContents[9].State = RestoreState.DiscFull;
                    OnPropertyChanged("DisplayState");

                    // After a full disk no further job starts. The session is finished, the wizard
                    // advances, and NotifyDeviceDisconnectedStatus is called with the connection's
                    // id and hardware index.
                    _BackupRestore.RestoreFinish();
                    SetNextStep();
                    FileService_.NotifyDeviceDisconnectedStatus(DeviceConnection.DeviceConnectionID, DeviceConnection.HarewareIndex);
                }
                else
                {
                    // For other failures, the category comes from the failed item's display name.
                    // Its row is marked Failed and its result flag is cleared, so the final
                    // DisplayAllItemState keeps it failed.
                    MEDIATYPE type = GetMediaType(GetFileType(_currentItem.sourceFile.DisplayName));
                    if (type == MEDIATYPE.CONFIG)
                    {
                        CurrentFileItem.RestoreContents[5].State = RestoreState.Failed;
                    }
                    else if (type == MEDIATYPE.bookmark)
                    {
                        CurrentFileItem.RestoreContents[6].State = RestoreState.Failed;
                    }
                    else if (type == MEDIATYPE.MEDIATYPE_PHOTO)
                    {
                        CurrentFileItem.RestoreContents[8].State = RestoreState.Failed;
                    }
                    else if (type == MEDIATYPE.MEDIATYPE_VIDEO)
                    {
                        CurrentFileItem.RestoreContents[9].State = RestoreState.Failed;
                    }
                    else if (type == MEDIATYPE.MEDIATYPE_AUDIO)
                    {
                        CurrentFileItem.RestoreContents[7].State = RestoreState.Failed;
                    }
                    ClearResultFlag(type);
                    OnPropertyChanged("DisplayState");

                    // A failed file does not stop the chain; the next job in _restoreItems still
                    // begins.
                    if (_restoreItems.Count > _currentCnt)
                    {
                        if (type == MEDIATYPE.bookmark || type == MEDIATYPE.CONFIG)
                        {
                            // After a bookmark or configuration file the thread pauses 500 ms
                            // before the next job begins. The success branch below applies the
                            // same pause.
                            System.Threading.Thread.Sleep(500);
                        }

                        _currentItem = _restoreItems[_currentCnt];
                        _restoreItems[_currentCnt++].fileJob.Begin();
                    }
                    else
                    {
                        // After the last job, if no DeviceDataService process is running, the main
                        // service is de-initialised and initialised again before RestoreFinish is
                        // sent through it.
                        if (!CheckProcess())
                        {
                            _BackupRestore.DeInit();
                            _BackupRestore.Init(this.DeviceConnection, BackupRestoreMode.Restore);

                        }
                        // This end does not call RestoreStart(false), so after any file failure
                        // the bookmark/configuration restore step is not requested; the session
                        // finishes here.
                        DisplayAllItemState();
                        _BackupRestore.RestoreFinish();
                        SetNextStep();
                        FileService_.NotifyDeviceDisconnectedStatus(DeviceConnection.DeviceConnectionID, DeviceConnection.HarewareIndex);
                    }
                }
            }
            else
            {
                // A successful job chains to the next one in the same way as the failure branch,
                // without marking any row.
                MEDIATYPE type = GetMediaType(GetFileType(_currentItem.sourceFile.DisplayName));
                if (type == MEDIATYPE.bookmark || type == MEDIATYPE.CONFIG)
                {
                    System.Threading.Thread.Sleep(500);
                }
                if (_restoreItems.Count > _currentCnt)
                {
                    _currentItem = _restoreItems[_currentCnt];
                    _restoreItems[_currentCnt++].fileJob.Begin();
                }
                else
                {
                    // After the last successful job the rows are set from the flags. If bookmark
                    // or configuration was checked, the service is asked for RestoreStart(false),
                    // and BackupRestoreEvent advances the wizard when it reports Ready or Failed.
                    // Otherwise the restore finishes here.
                    DisplayAllItemState();
                    if (ui_chbBookmark.IsChecked == true || ui_chbConfiguration.IsChecked == true)
                    {
                        _BackupRestore.RestoreStart(false);
                        
                    }
                    else
                    {
                        SetNextStep();
                        _BackupRestore.RestoreFinish();
                        FileService_.NotifyDeviceDisconnectedStatus(DeviceConnection.DeviceConnectionID, DeviceConnection.HarewareIndex);

                    }
                    bFinish = false;
                }
            }
        }


        /// <summary>
        /// Writes the final Success or Failed state of the phonebook and of each file category from
        /// its result flag, then raises DisplayState. Categories that were not selected also show
        /// Success, because their flags are cleared only on failure.
        /// </summary>
        private void DisplayAllItemState()
        {
            if (bIsPBResult)
            {
                CurrentFileItem.RestoreContents[0].State = RestoreState.Success;
            }
            else
            {
                CurrentFileItem.RestoreContents[0].State = RestoreState.Failed;
            }

            if (bIsCfgResult)
            {
                CurrentFileItem.RestoreContents[5].State = RestoreState.Success;
            }
            else
            {
                CurrentFileItem.RestoreContents[5].State = RestoreState.Failed;
            }

            if (bIsBMResult)
            {
                CurrentFileItem.RestoreContents[6].State = RestoreState.Success;
            }
            else
            {
                CurrentFileItem.RestoreContents[6].State = RestoreState.Failed;
            }

            if (bIsMusicResult)
            {
                CurrentFileItem.RestoreContents[7].State = RestoreState.Success;
            }
            else
            {
                CurrentFileItem.RestoreContents[7].State = RestoreState.Failed;
            }

            if (bIsPhotoResult)
            {
                CurrentFileItem.RestoreContents[8].State = RestoreState.Success;
            }
            else
            {
                CurrentFileItem.RestoreContents[8].State = RestoreState.Failed;
            }

            if (bIsVideoResult)
            {
                CurrentFileItem.RestoreContents[9].State = RestoreState.Success;
            }
            else
            {
                CurrentFileItem.RestoreContents[9].State = RestoreState.Failed;
            }
            OnPropertyChanged("DisplayState");
        }

        /// <summary>
        /// get target postion from calendar info 
        /// and create device folder by the IDeviceConnection
        /// </summary>
        private DeviceFolder_ GetTargetFolder(string path, SBUHeader _sbuHeader)
        {
            // Builds the device folder for a path. defaultPath is removed, and the first
            // connection of the parent device whose volume matches a marker in the path is chosen.
            // Everything up to the first backslash is dropped. The rest is split into ParentPath
            // and Name: kept as a folder chain when the backup's model equals the connected
            // device, or cut to a profile default folder otherwise. Exceptions thrown here are
            // caught by SetSourceItemSBU's per-path catch.
            string temp_str = path.Replace(defaultPath, "");
            IDeviceConnection Terget_deviceconnection = null;
            // Connections are tried in list order. For each one, internal, external and system are
            // tested in that order against the lower-cased path; with no match the target
            // connection stays null.
            foreach (IDeviceConnection temp_deviceconnection in DeviceConnection.Parent.DeviceConnectionList)
            {
                if (temp_deviceconnection.VolumeInfo == VolumeInfo.Internal && temp_str.ToLower().Contains("internal"))
                {
                    Terget_deviceconnection = temp_deviceconnection;
                    break;
                }
                else if (temp_deviceconnection.VolumeInfo == VolumeInfo.ExternalMemoryVolume && temp_str.ToLower().Contains("external"))
                {
                    Terget_deviceconnection = temp_deviceconnection;
                    break;
                }
                else if (temp_deviceconnection.VolumeInfo == VolumeInfo.SystemConfig && temp_str.ToLower().Contains("system"))
                {
                    Terget_deviceconnection = temp_deviceconnection;
                    break;
                }
            }
            

            DeviceProfileInfo info = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            // Drops the volume prefix, e.g. "Internal:\Music\Album\" becomes "Music\Album\".
            temp_str = temp_str.Substring(temp_str.IndexOf('\\')+1);

            DeviceFolder_ target_info = new DeviceFolder_(Terget_deviceconnection);

            // Same model, compared case-insensitively between display name and backup model: the
            // folder layout from the backup is kept.
            if (currentDeviceInfo.DisplayName.ToLower().Equals(_sbuHeader.strModelName.ToLower()))
            {
                // A trailing backslash is removed so that GetDirectoryName and GetFileName split
                // off the last folder. "Music\Album\" becomes "Music\Album", giving ParentPath
                // "Music" and Name "Album".
                if (temp_str.Length > 1 && temp_str.LastIndexOf('\\') == temp_str.Length -1)
                {
                    temp_str = temp_str.Substring(0, temp_str.LastIndexOf('\\'));
                }
                target_info.ParentPath = System.IO.Path.GetDirectoryName(temp_str);
                // System-config targets get a "BnRMode@" prefix. A root parent "\" is first
                // replaced by "Dev:", giving "BnRMode@Dev:".
                if (target_info.ParentPath == "\\" && Terget_deviceconnection.VolumeInfo == VolumeInfo.SystemConfig)
                {
                    target_info.ParentPath = "Dev:";
                }
                if (Terget_deviceconnection.VolumeInfo == VolumeInfo.SystemConfig)
                {
                    target_info.ParentPath = "BnRMode@" + target_info.ParentPath;
                }
                target_info.Name = System.IO.Path.GetFileName(temp_str);
                 
            }
            else
            {
                // Different model: the path is cut at the first profile default folder whose name
                // it contains, keeping the first FolderName.Length characters. With no match the
                // path stays whole.
                foreach (DefalutFolders tempFolder in info._DefaultFolder)
                {
                    if (temp_str.ToLower().Contains(tempFolder.FolderName.ToLower()))
                    {
                        int fCount = tempFolder.FolderName.Length;
                        // Example: "Music\Album" with default folder "Music" becomes "Music", so
                        // Name is "Music" and the file lands in that folder.
                        temp_str = temp_str.Substring(0, fCount);
                        break;
                    }
                }
                if (temp_str.Length > 1 && temp_str.LastIndexOf('\\') == temp_str.Length - 1)
                {
                    temp_str = temp_str.Substring(0, temp_str.LastIndexOf('\\'));
                }
                target_info.ParentPath = System.IO.Path.GetDirectoryName(temp_str);
                target_info.Name = System.IO.Path.GetFileName(temp_str);
                 
            
            }
          
            return target_info;
        }

        /// <summary>
        /// Asks for confirmation. On Yes it cancels the current row's work, aborts restoreThread if
        /// one is set, and tries to close; CloseWindow does nothing while the step is Step3.
        /// </summary>
        private void Cancel()
        {
            String msg = Res.MDG_WARNING_CANCEL;
            MessageBoxResult result = CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CDB_NOTICE_TITLE, MessageBoxOption.YESNO);
            if (result == MessageBoxResult.Yes)
            {
                //Disable UI event
                if (CurrentItem != null)
                {
                    CurrentItem.Cancel();
                }

                if(restoreThread != null)
                {
                    restoreThread.Abort();
                }
                CloseWindow();
            }
        }

        /// <summary>
        /// Returns the first checked row at or after index. It returns null when none is checked,
        /// including when index is already past the end.
        /// </summary>
        private RestoreContent GetNextAvailableItem(int index)
        {
            RestoreContent item = null;

            for (int i = index; i < CurrentFileItem.RestoreContents.Count; i++)
            {
                RestoreContent tempItem = CurrentFileItem.RestoreContents[i];

                if (tempItem.IsChecked == true)
                {
                    item = tempItem;

                    break;
                }
            }

            return item;
        }



        /// <summary>
        /// Rebuilds the Step 1 list from the BnR registry key, creating the key if absent. Each
        /// subkey's FullPath value names a backup file. A path is added only when it is non-empty,
        /// not already listed and present on disk, with its rows built from the subkey by
        /// MakeRestoreFile. The last list entry becomes CurrentFileItem. Any exception ends the
        /// scan silently and keeps the entries added so far.
        /// </summary>
        private void CheckBackupedList()
        {
            string saveRKeyPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\BnR\";
            string findRKeyPath = @"Software\Quavilor\Kies\BnR\";
            try
            {
                RegistryKey readRRKey = Registry.CurrentUser.CreateSubKey(findRKeyPath);
                string[] subKeys = readRRKey.GetSubKeyNames();
                foreach (string key in subKeys)
                {
                    string subkeyPath = saveRKeyPath + key;

                    string readFilePath = (string)Registry.GetValue(subkeyPath, "FullPath", "");

                    if (readFilePath.Length > 0)
                    {
                        bool existFlg = false;
                        foreach (RestoreFile file in mdgFileList)
                        {
                            if (file.FilePath == readFilePath)
                            {
                                existFlg = true;
                            }
                        }

                        if (System.IO.File.Exists(readFilePath) && existFlg == false)
                        {
                            RestoreFile existFile = new RestoreFile(readFilePath);
                            if (MakeRestoreFile(subkeyPath, existFile))
                            {
                                mdgFileList.Add(existFile);
                            }
                        }
                    }

                }
                // The newest entry becomes the selection, so the Step 1 view shows the last-listed
                // backup as chosen.
                if (mdgFileList.Count > 0)
                {
                    CurrentFileItem = mdgFileList[mdgFileList.Count - 1];
                }

                OnPropertyChanged("MDGFileList");

            }
            catch (Exception)
            {
                return;

            }
        }

        /// <summary>
        /// Fills a RestoreFile's ten rows from registry flags in the constant row order: phonebook,
        /// calendar, memo, MMS, SMS, configuration, bookmark, music, photo, video. Index-based code
        /// elsewhere relies on this order. A flag counts only when its value is exactly "TRUE", and
        /// an absent value reads as "FALSE". Memo, MMS and SMS rows are always added without data.
        /// Returns true on every path.
        /// </summary>
        private bool MakeRestoreFile(string rkeyStr, RestoreFile restoreFile)
        {
            restoreFile.TargetDevice = (string)Registry.GetValue(rkeyStr, "Model", "");

            if ((string)Registry.GetValue(rkeyStr, "Phonebook", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHONEBOOK, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHONEBOOK, false));
            }

            if ((string)Registry.GetValue(rkeyStr, "Calendar", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CALENDAR, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CALENDAR, false));
            }
       
            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MEMO, false));
            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MMS, false));
            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_SMS, false));

            if ((string)Registry.GetValue(rkeyStr, "Config", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CONFIGURATION, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CONFIGURATION, false));
            }
            
            if ((string)Registry.GetValue(rkeyStr, "Bookmark", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_BOOKMARK, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_BOOKMARK, false));
            }
            if ((string)Registry.GetValue(rkeyStr, "Music", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MUSIC, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MUSIC, false));
            }
            if ((string)Registry.GetValue(rkeyStr, "Photo", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHOTO, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHOTO, false));
            }
            if ((string)Registry.GetValue(rkeyStr, "Video", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_VIDEO, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_VIDEO, false));
            }
            return true;
        }
        /// <summary>
        /// Opens the backup only to read its header. Then, if the file exists, it fills
        /// restoreFile's rows from the registry subkey named after the file, in MakeRestoreFile's
        /// row order. TargetDevice is taken from the header's model. As side effects it clears
        /// _restoreList and CommandString. Returns false only when the file does not exist.
        /// </summary>
        public bool CheckRegistry(string path, RestoreFile restoreFile)
        {
            SBUManager sbu = new SBUManager();
            string sourcePath = path;
            // Names the extraction folder by the current UTC file time under tempPath.
            string targetPath = String.Format("{0}\\{1}", tempPath, DateTime.Now.ToFileTimeUtc());

            _restoreList.Clear();
            CommandString = "";

            try
            {
                sbu.TargetFilePath = targetPath;
                uint fileFlag = (uint)SBU_MODE.ALL;
                sbu.FileFlag = fileFlag;

                if (sbu.Open(sourcePath) == 0)
                {
                    SBUHeader header = sbu.header;
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                if (sbu != null)
                {
                    sbu.Close();
                }
            }

            // Only the file's existence decides failure; a backup that cannot be opened still gets
            // rows from the registry.
            if (File.Exists(path) == false)
                return false;


            string fileKey = path.Substring(path.LastIndexOf(@"\") + 1);
            string saveRKeyPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\BnR\";
            string findRKeyPath = @"Software\Quavilor\Kies\BnR\";

            // CreateSubKey opens the BnR key, creating it if absent.
            RegistryKey readRRKey = Registry.CurrentUser.CreateSubKey(findRKeyPath);

            saveRKeyPath += fileKey;

            string[] subKeys = readRRKey.GetSubKeyNames();
            restoreFile.TargetDevice = sbu.header.strModelName;
            if ((string)Registry.GetValue(saveRKeyPath, "Phonebook", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHONEBOOK, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHONEBOOK, false));
            }

            if ((string)Registry.GetValue(saveRKeyPath, "Calendar", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CALENDAR, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CALENDAR, false));
            }
         
            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MEMO, false));
            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MMS, false));
            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_SMS, false));

            if ((string)Registry.GetValue(saveRKeyPath, "Config", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CONFIGURATION, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CONFIGURATION, false));
            }
          
            if ((string)Registry.GetValue(saveRKeyPath, "Bookmark", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_BOOKMARK, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_BOOKMARK, false));
            }
            if ((string)Registry.GetValue(saveRKeyPath, "Music", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MUSIC, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MUSIC, false));
            }
            if ((string)Registry.GetValue(saveRKeyPath, "Photo", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHOTO, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHOTO, false));
            }
            if ((string)Registry.GetValue(saveRKeyPath, "Video", "FALSE") == "TRUE")
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_VIDEO, true));
            }
            else
            {
                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_VIDEO, false));
            }
            return true;
        }

        /// <summary>
        /// Returns the backup's header, or an Init-ed empty header when the file cannot be opened
        /// or an exception is thrown. The manager is closed in every case. ControlUI and the source
        /// builders use its model name.
        /// </summary>
        private SBUHeader GetHeaderFromSBU(string filePath)
        {
            SBUManager sbu = new SBUManager();
            SBUHeader header = new SBUHeader();
            header.Init();

            string sourcePath = filePath;
            string targetPath = String.Format(@"{0}\{1}", tempPath, DateTime.Now.ToFileTimeUtc());
            try
            {
                sbu.TargetFilePath = targetPath;
                uint fileFlag = (uint)SBU_MODE.ALL;
                sbu.FileFlag = fileFlag;


                if (sbu.Open(sourcePath) == 0)
                {
                    header = sbu.header;
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                if (sbu != null)
                {
                    sbu.Close();
                }
            }

            return header;
        }
        /// <summary>
        /// Parses a backup into a RestoreFile. As side effects it rebuilds CommandString and
        /// _restoreList from the checked boxes and records block paths. Rows are added in the
        /// constant order phonebook, calendar, memo, MMS, SMS, configuration, bookmark, music,
        /// photo, video. Returns null when parsing fails or an exception is thrown. If Open fails,
        /// it returns null and CommandString stays empty.
        /// </summary>
        private RestoreFile GetFileFromSBU(string filePath)
        {
            RestoreFile restoreFile = null;
            SBUManager sbu = new SBUManager();

            int _cnt = 0;
            string sourcePath = filePath;
            // Each parse extracts into a new subfolder of tempPath named by the UTC file time;
            // Unloaded deletes tempPath.
            string targetPath = String.Format(@"{0}\{1}", tempPath, DateTime.Now.ToFileTimeUtc());

            _restoreList.Clear();
            RestorePaths restorePaths = new RestorePaths();
            CommandString = "";

            try
            {
                Directory.CreateDirectory(targetPath);
                sbu.TargetFilePath = targetPath;
                uint fileFlag = (uint)SBU_MODE.ALL;
                sbu.FileFlag = fileFlag;


                if (sbu.Open(sourcePath) == 0)
                {
                    /// find every item in target file to restore
                    SBUHeader header = sbu.header;
                    if (sbu.Parse() == 0)
                    {
                        restoreFile = new RestoreFile(filePath);
                        restoreFile.TargetDevice = sbu.header.strModelName;
                        /// phonebook
                        if (sbu.ContactBlock.strBlockPath != "")
                        {
                            PhoneBookData data = new PhoneBookData();
                            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHONEBOOK, true));
                            PhonebookPath = sbu.ContactBlock.strBlockPath;
                            // Command entries are "category,count" pairs, each ended by ';'. The
                            // phonebook entry is 4,0, configuration and bookmark use a count of 1,
                            // and music, photo and video carry their file counts. The category
                            // codes equal the profile bits from CheckSupportCategory.
                            if (ui_chbPhoneBook.IsChecked == true)
                            {
                                CommandString += "4,0" + ";";
                                _cnt++;
                            }
                        }
                        else
                        {
                            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHONEBOOK, false));
                        }

                        /// Group 정보 있을시에 추가.
                        if (sbu.ContGroupBlock.strBlockPath != "")
                        {
                            GroupPath = sbu.ContGroupBlock.strBlockPath;
                        }

                        #region Calendar
                        // Calendar entries are converted and stored on the row, but no command
                        // entry or copy job is made for them here.
                        if (sbu.CalendarList.Count > 0)
                        {
                            CalendarItems calendarItems = new CalendarItems();
                            foreach (SBUCalendar item in sbu.CalendarList)
                            {
                                calendarItems.AddItem(SBUItemConverter.SBUToCalendarItem(item));
                            }
                            restoreFile.RestoreContents.Add(new RestoreContent(calendarItems, BackupRestoreContent.CATEGORY_CALENDAR, true));
                        }
                        else
                        {
                            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CALENDAR, false));
                        }
                        #endregion
                        restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MEMO, false));
                        restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MMS, false));
                        restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_SMS, false));


                        #region System
                        ContentBlock systemBlock = new ContentBlock();
                        systemBlock = sbu.SystemBlock;
                        // An empty title means the backup has no system block.
                        if (systemBlock.strTitle != "")
                        {
                            string strBlockPath = systemBlock.strBlockPath;

                            // The block file is renamed to configuration.bk on disk so that
                            // GetFileExtention and SetSourceItemSBU recognise it by that exact
                            // name.
                            if (systemBlock.strBlockPath.ToLower().Contains(@"\\system.db"))
                            {
                                strBlockPath = systemBlock.strBlockPath.Replace(@"\\SYSTEM.DB", @"\configuration.bk");
                                File.Move(systemBlock.strBlockPath, strBlockPath);
                            }
                            else if (systemBlock.strBlockPath.ToLower().Contains(@"system.db"))
                            {
                                strBlockPath = systemBlock.strBlockPath.Replace(@"SYSTEM.DB", "configuration.bk");
                                File.Move(systemBlock.strBlockPath, strBlockPath);
                            }

                            restorePaths.savePath = strBlockPath;
                            restorePaths.OriginPath = strBlockPath;
                            restoreFile.RestoreContents.Add(new RestoreContent(systemBlock, BackupRestoreContent.CATEGORY_CONFIGURATION, true));

                            // Configuration is queued before bookmark and media, which sets the
                            // job order Transfer_ProgressEvent relies on.
                            if (ui_chbConfiguration.IsChecked == true)
                            {
                                _restoreList.Add(restorePaths);
                                CommandString += "1,1" + ";";
                                _cnt++;
                            }
                        }
                        else
                        {
                            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_CONFIGURATION, false));
                        }
                        #endregion
                        #region Bookmark
                        ContentBlock bookmarkBlock = new ContentBlock();
                        bookmarkBlock = sbu.BookmarkBlock;
                        if (bookmarkBlock.strTitle != "")
                        {
                            string strBlockPath = bookmarkBlock.strBlockPath;

                            if (bookmarkBlock.strBlockPath.ToLower().Contains(@"\\bookmark.db"))
                            {
                                strBlockPath = bookmarkBlock.strBlockPath.Replace(@"\\BOOKMARK.DB", @"\bookmark.bk");
                                File.Move(bookmarkBlock.strBlockPath, strBlockPath);
                            }
                            else if (bookmarkBlock.strBlockPath.ToLower().Contains(@"bookmark.db"))
                            {
                                strBlockPath = bookmarkBlock.strBlockPath.Replace(@"BOOKMARK.DB", "bookmark.bk");
                                File.Move(bookmarkBlock.strBlockPath, strBlockPath);
                            }

                            restorePaths.savePath = strBlockPath;
                            restorePaths.OriginPath = strBlockPath;
                            restoreFile.RestoreContents.Add(new RestoreContent(bookmarkBlock, BackupRestoreContent.CATEGORY_BOOKMARK, true));

                            if (ui_chbBookmark.IsChecked == true)
                            {
                                CommandString += "2,1" + ";";
                                _cnt++;
                                _restoreList.Add(restorePaths);
                            }
                        }
                        else
                        {
                            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_BOOKMARK, false));
                        }
                        #endregion

                        // The music, photo and video lists are gathered by stored type, merged,
                        // and then split again by the extension of each item's device path. An
                        // item whose path maps to none of the three media types is dropped.
                        if (sbu.FileList.Count > 0)
                        {
                            var msicList = GetFileListFromSBU(sbu, BackupRestoreContent.CATEGORY_MUSIC);
                            var photoList = GetFileListFromSBU(sbu, BackupRestoreContent.CATEGORY_PHOTO);
                            var videoList = GetFileListFromSBU(sbu, BackupRestoreContent.CATEGORY_VIDEO);

                            List<RestoreFileItem> itemList = new List<RestoreFileItem>();
                            foreach (RestoreFileItem temp in msicList)
                            {
                                itemList.Add(temp);
                            }
                            foreach (RestoreFileItem temp in photoList)
                            {
                                itemList.Add(temp);
                            }
                            foreach (RestoreFileItem temp in videoList)
                            {
                                itemList.Add(temp);
                            }

                            msicList.Clear();
                            photoList.Clear();
                            videoList.Clear();
                            foreach (RestoreFileItem item in itemList)
                            {
                                if (GetMediaType(GetFileType(item.originalPath)) == MEDIATYPE.MEDIATYPE_AUDIO)
                                {
                                    msicList.Add(item);
                                }
                                else if (GetMediaType(GetFileType(item.originalPath)) == MEDIATYPE.MEDIATYPE_PHOTO)
                                {
                                    photoList.Add(item);
                                }
                                else if (GetMediaType(GetFileType(item.originalPath)) == MEDIATYPE.MEDIATYPE_VIDEO)
                                {
                                    videoList.Add(item);
                                }

                            }

                            #region Multimedia
                            if (msicList.Count > 0)
                            {
                                foreach (RestoreFileItem item in msicList)
                                {
                                    restorePaths.savePath = item.localPath;
                                    // The "Internal:" prefix makes GetTargetFolder pick the
                                    // internal-volume connection for media files.
                                    restorePaths.OriginPath = "Internal:" + item.originalPath;
                                    if (ui_chbMusic.IsChecked == true)
                                    {
                                        _restoreList.Add(restorePaths);
                                    }
                                    // Ends up holding the last file's device path; GetTargetPath
                                    // replaces it from the profile before copying.
                                    MusicPath = item.originalPath;
                                }
                                restoreFile.RestoreContents.Add(new RestoreContent(msicList, BackupRestoreContent.CATEGORY_MUSIC, true));
                                if (ui_chbMusic.IsChecked == true)
                                {
                                    // Example: three checked music files add "256,3;".
                                    CommandString += "256," + msicList.Count.ToString() + ";";
                                    _cnt++;
                                }
                            }
                            else
                            {
                                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MUSIC, false));
                            }

                            if (photoList.Count > 0)
                            {
                                foreach (RestoreFileItem item in photoList)
                                {
                                    restorePaths.savePath = item.localPath;
                                    restorePaths.OriginPath = "Internal:" + item.originalPath;
                                    if (ui_chbPhoto.IsChecked == true)
                                    {
                                        _restoreList.Add(restorePaths);
                                    }
                                    PhotoPath = item.originalPath;
                                }
                                restoreFile.RestoreContents.Add(new RestoreContent(photoList, BackupRestoreContent.CATEGORY_PHOTO, true));
                                if (ui_chbPhoto.IsChecked == true)
                                {
                                    CommandString += "512," + photoList.Count.ToString() + ";";
                                    _cnt++;
                                }
                            }
                            else
                            {
                                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHOTO, false));
                            }
                            if (videoList.Count > 0)
                            {
                                foreach (RestoreFileItem item in videoList)
                                {
                                    restorePaths.savePath = item.localPath;
                                    restorePaths.OriginPath = "Internal:" + item.originalPath;
                                    if (ui_chbVideo.IsChecked == true)
                                    {
                                        _restoreList.Add(restorePaths);
                                    }
                                    VideoPath = item.originalPath;
                                }
                                restoreFile.RestoreContents.Add(new RestoreContent(videoList, BackupRestoreContent.CATEGORY_VIDEO, true));

                                if (ui_chbVideo.IsChecked == true)
                                {
                                    CommandString += "1024," + videoList.Count.ToString() + ";";
                                    _cnt++;
                                }
                            }
                            else
                            {
                                restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_VIDEO, false));
                            }

                            #endregion
                        }
                        else
                        {
                            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_MUSIC, false));
                            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_PHOTO, false));
                            restoreFile.RestoreContents.Add(new RestoreContent(null, BackupRestoreContent.CATEGORY_VIDEO, false));
                        }
                    }
                    else
                    {
                        restoreFile = null;
                    }

                    // The number of entries is put in front. Example: with the phonebook and three
                    // music files checked the command becomes "2;4,0;256,3;".
                    CommandString = _cnt.ToString() + ";" + CommandString;

                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return null;
            }


        finally
            {
                if (sbu != null)
                {
                    sbu.Close();
                }
            }
            return restoreFile;
        }
        /// <summary>
        /// True when the list already holds a backup with the same file name as filePath; only the
        /// name is compared, not the full path.
        /// </summary>
        private bool CheckFileList(string filePath)
        {
            FileInfo fi = new FileInfo(filePath);
            bool result = false;
            int comp = 0;
            foreach (RestoreFile tempFile in mdgFileList.Where(p => p.FileName == fi.Name))
            {
                comp++;
            }
            if (comp > 0)
                result = true;

            return result;
        }
        /// <summary>
        /// Advances one step through the CurrentStep setter, so ControlUI and the bindings run.
        /// Step4 is final, and further calls there do nothing. Both success and failure paths call
        /// this, so the wizard reaches Step4 either way.
        /// </summary>
        private void SetNextStep()
        {
            if (currentStep == TransferStep.Step4)
            {
                return;
            }

            switch (currentStep)
            {
                case TransferStep.Step1:
                    CurrentStep = TransferStep.Step2;
                    break;
                case TransferStep.Step2:
                    CurrentStep = TransferStep.Step3;
                    break;
                case TransferStep.Step3:
                    CurrentStep = TransferStep.Step4;
                    break;
            }
        }

        /// <summary>
        /// Moves back one step through the setter. A step with value 0, or Step1, stays where it
        /// is.
        /// </summary>
        private void SetPrevStep()
        {
            if (currentStep == 0)
            {
                return;
            }

            switch (currentStep)
            {
                case TransferStep.Step2:
                    CurrentStep = TransferStep.Step1;
                    break;
                case TransferStep.Step3:
                    CurrentStep = TransferStep.Step2;
                    break;
                case TransferStep.Step4:
                    CurrentStep = TransferStep.Step3;
                    break;
            }
        }

        /// <summary>
        /// True when at least one row of the current backup has IsChecked set; Start shows a
        /// warning and stops otherwise.
        /// </summary>
        private bool CheckItem()
        {
            bool result = false;
            int comp = 0;

            foreach (RestoreContent tempFile in CurrentFileItem.RestoreContents.Where(p => p.IsChecked == true))
            {
                comp++;
            }
            if (comp > 0)
                result = true;
            return result;
        }
        #region Control UI
        /// <summary>
        /// Warns that the device is gone and closes the dialog once OK is clicked. While the step
        /// is Step3, CloseWindow keeps the dialog open.
        /// </summary>
        private void Disconnected()
        {
            String msg = Res.MDG_WARNING_DISCONNECT;
            MessageBoxResult result = CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CDB_NOTICE_TITLE, MessageBoxOption.OK);
            if (result == MessageBoxResult.OK)
            {
                CloseWindow();
            }
        }

        /// <summary>
        /// Recomputes uProfileCategoryFlagBit from the profile's backup/restore target list. Each
        /// entry adds at most one bit: the first of phonebook, configuration, bookmark, music,
        /// video, photo that its lower-cased Contents contains. The bits are summed, which equals
        /// OR-ing them only while each category appears at most once in the list.
        /// </summary>
        private void CheckSupportCategory()
        {

            DeviceProfileInfo deviceProfileInfo = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            uProfileCategoryFlagBit = 0x00000000;

            foreach (BnRTargetFolders targetItem in deviceProfileInfo._BackupRestoreTargetPath)
            {
                string strContent = targetItem.Contents.ToLower();



                if (strContent.Contains("phonebook"))
                {
                    uProfileCategoryFlagBit += 0x00000004;
                }
                else if (strContent.Contains("configuration"))
                {
                    uProfileCategoryFlagBit += 0x00000001;
                }
                else if (strContent.Contains("bookmark"))
                {
                    uProfileCategoryFlagBit += 0x00000002;
                }
                else if (strContent.Contains("music"))
                {
                    uProfileCategoryFlagBit += 0x00000100;
                }
                else if (strContent.Contains("video"))
                {
                    uProfileCategoryFlagBit += 0x00000400;
                }
                else if (strContent.Contains("photo"))
                {
                    uProfileCategoryFlagBit += 0x00000200;
                }
            }
        }
        /// <summary>
        /// For the phonebook (4), bookmark (2) or configuration (1) bit, returns true when the
        /// profile lists that category with type "standard" (case-insensitive) and the bit is set
        /// in uProfileCategoryFlagBit. Any other value gives false. ControlUI uses this when the
        /// backup came from another model.
        /// </summary>
        private bool checkStandardType(uint uCategory)
        {
            bool result = false;
            DeviceProfileInfo deviceProfileInfo = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            switch (uCategory)
            {
                
                case 0x00000004:
                    foreach (BnRTargetFolders targetItem in deviceProfileInfo._BackupRestoreTargetPath)
                    {
                        string strContent = targetItem.Contents.ToLower();
                        if (strContent.Contains("phonebook") && targetItem.type.ToLower().Equals("standard") && ((uProfileCategoryFlagBit & 0x00000004) == 0x00000004))
                        {
                            result = true;
                            break;
                        }
                    }
                    break;
                case 0x00000002:                    
                    foreach (BnRTargetFolders targetItem in deviceProfileInfo._BackupRestoreTargetPath)
                    {
                        string strContent = targetItem.Contents.ToLower();
                        if (strContent.Contains("bookmark") && targetItem.type.ToLower().Equals("standard") && ((uProfileCategoryFlagBit & 0x00000002) == 0x00000002))
                        {
                            result = true;
                            break;
                        }
                    }
                    break;
                case 0x00000001:
                    foreach (BnRTargetFolders targetItem in deviceProfileInfo._BackupRestoreTargetPath)
                    {
                        string strContent = targetItem.Contents.ToLower();
                        if (strContent.Contains("configuration") && targetItem.type.ToLower().Equals("standard") && ((uProfileCategoryFlagBit & 0x00000001) == 0x00000001))
                        {
                            result = true;
                            break;
                        }
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Reads which categories a backup holds from its registry subkey, keyed by the file name
        /// after the last backslash. Absent values read as "FALSE", and memo, SMS and MMS are
        /// always false.
        /// </summary>
        private ItemsInSBU CheckItemInSBU(string filePath)
        {
            ItemsInSBU itemInSBU = new ItemsInSBU();
            string readRKeyPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\BnR\";

            String fileKey = filePath.Substring(filePath.LastIndexOf(@"\") + 1);
            readRKeyPath += fileKey;


            itemInSBU.Init();
            if ((string)Registry.GetValue(readRKeyPath, "Phonebook", "FALSE") == "TRUE")
            {
                itemInSBU.Phonebook = true;
            }
            else
            {
                itemInSBU.Phonebook = false;
            }

            if ((string)Registry.GetValue(readRKeyPath, "Calendar", "FALSE") == "TRUE")
            {
                itemInSBU.Calendar = true;
            }
            else
            {
                itemInSBU.Calendar = false;

            }

            itemInSBU.Memo = false;
            itemInSBU.SMS = false;
            itemInSBU.MMS = false;

            if ((string)Registry.GetValue(readRKeyPath, "Config", "FALSE") == "TRUE")
            {
                itemInSBU.Configuration = true;
            }
            else
            {
                itemInSBU.Configuration = false;
            }

            if ((string)Registry.GetValue(readRKeyPath, "Bookmark", "FALSE") == "TRUE")
            {
                itemInSBU.BookMark = true;
            }
            else
            {
                itemInSBU.BookMark = false;
            }
            if ((string)Registry.GetValue(readRKeyPath, "Photo", "FALSE") == "TRUE")
            {
                itemInSBU.Photo = true;
            }
            else
            {
                itemInSBU.Photo = false;
            }
            if ((string)Registry.GetValue(readRKeyPath, "Video", "FALSE") == "TRUE")
            {
                itemInSBU.Video = true;
            }
            else
            {
                itemInSBU.Video = false;
            }
            if ((string)Registry.GetValue(readRKeyPath, "Music", "FALSE") == "TRUE")
            {
                itemInSBU.Music = true;
            }
            else
            {
                itemInSBU.Music = false;
            }

            return itemInSBU;
        }
        /// <summary>
        /// Sets up the controls for the step just entered. In Step2 it shows and checks category
        /// boxes from the backup's registry flags, the profile bits, and whether the backup's model
        /// equals the connected device. In Step3 it locks all ten rows and resets the phonebook,
        /// calendar and five file rows to Ready. In Step4 it only locks them.
        /// </summary>
        private void ControlUI()
        {
            if (currentStep == TransferStep.Step2)
            {
                SBUHeader sbuHeader = new SBUHeader();
                ItemsInSBU sbuItemHeader = new ItemsInSBU();

                sbuHeader = GetHeaderFromSBU(CurrentFileItem.FilePath);
                sbuItemHeader.Init();
                sbuItemHeader = CheckItemInSBU(CurrentFileItem.FilePath);

                // Same model: phonebook, configuration and bookmark are shown, enabled and checked
                // only when the backup has them and the profile bit is set. Otherwise these boxes
                // keep their current settings.
                if (currentDeviceInfo.DisplayName.ToLower().Equals(sbuHeader.strModelName.ToLower()))
                {
                    if (sbuItemHeader.Phonebook && ((uProfileCategoryFlagBit & 0x00000004) == 0x00000004))
                    {
                        ui_chbPhoneBook.IsEnabled = true;
                        ui_chbPhoneBook.Visibility = Visibility.Visible;
                        ui_chbPhoneBook.IsChecked = true;

                    }
                    if (sbuItemHeader.Configuration && ((uProfileCategoryFlagBit & 0x00000001) == 0x00000001))
                    {
                        ui_chbConfiguration.IsEnabled = true;
                        ui_chbConfiguration.Visibility = Visibility.Visible;
                        ui_chbConfiguration.IsChecked = true;
                    }
                    if (sbuItemHeader.BookMark && ((uProfileCategoryFlagBit & 0x00000002) == 0x00000002))
                    {
                        ui_chbBookmark.IsEnabled = true;
                        ui_chbBookmark.Visibility = Visibility.Visible;
                        ui_chbBookmark.IsChecked = true;
                    }

                }
                else
                {

                    // Other model: any of these three that the backup holds is shown, but it is
                    // enabled and checked only when the profile marks that category as standard,
                    // via checkStandardType.
                    if (sbuItemHeader.Phonebook)
                    {
                        bool profileCategoryForStandardType = checkStandardType(0x00000004);
                        ui_chbPhoneBook.IsEnabled = profileCategoryForStandardType;
                        ui_chbPhoneBook.Visibility = Visibility.Visible;
                        ui_chbPhoneBook.IsChecked = profileCategoryForStandardType;
                    }
                    if (sbuItemHeader.Configuration)
                    {
                        bool profileCategoryForStandardType = checkStandardType(0x00000001);
                        ui_chbConfiguration.IsEnabled = profileCategoryForStandardType;
                        ui_chbConfiguration.Visibility = Visibility.Visible;
                        ui_chbConfiguration.IsChecked = profileCategoryForStandardType;
                    }
                    if (sbuItemHeader.BookMark)
                    {
                        bool profileCategoryForStandardType = checkStandardType(0x00000002);

                        ui_chbBookmark.IsEnabled = profileCategoryForStandardType;
                        ui_chbBookmark.Visibility = Visibility.Visible;
                        ui_chbBookmark.IsChecked = profileCategoryForStandardType;
                    }

                }


                // Media boxes follow one rule for either model: the category must be in the backup
                // and in the profile, or the box is hidden and unchecked.
                if (sbuItemHeader.Music && ((uProfileCategoryFlagBit & 0x00000100) == 0x00000100))
                {

                    ui_chbMusic.IsEnabled = true;
                    ui_chbMusic.Visibility = Visibility.Visible;
                    ui_chbMusic.IsChecked = true;
                }
                else
                {
                    ui_chbMusic.IsEnabled = false;
                    ui_chbMusic.Visibility = Visibility.Collapsed;
                    ui_chbMusic.IsChecked = false;
                }
                if (sbuItemHeader.Photo && ((uProfileCategoryFlagBit & 0x00000200) == 0x00000200))
                {
                    ui_chbPhoto.IsEnabled = true;
                    ui_chbPhoto.Visibility = Visibility.Visible;
                    ui_chbPhoto.IsChecked = true;
                }
                else
                {
                    ui_chbPhoto.IsEnabled = false;
                    ui_chbPhoto.Visibility = Visibility.Collapsed;
                    ui_chbPhoto.IsChecked = false;
                }
                if (sbuItemHeader.Video && ((uProfileCategoryFlagBit & 0x00000400) == 0x00000400))
                {
                    ui_chbVideo.IsEnabled = true;
                    ui_chbVideo.Visibility = Visibility.Visible;
                    ui_chbVideo.IsChecked = true;
                }
                else
                {
                    ui_chbVideo.IsEnabled = false;
                    ui_chbVideo.Visibility = Visibility.Collapsed;
                    ui_chbVideo.IsChecked = false;
                }

            }
            else if (currentStep == TransferStep.Step3)
            { 
                // Locks every row so the selection cannot change once the transfer starts.
                CurrentFileItem.RestoreContents[0].IsEnabled=false;
                CurrentFileItem.RestoreContents[1].IsEnabled = false;
                CurrentFileItem.RestoreContents[2].IsEnabled = false;
                CurrentFileItem.RestoreContents[3].IsEnabled = false;
                CurrentFileItem.RestoreContents[4].IsEnabled = false;
                CurrentFileItem.RestoreContents[5].IsEnabled = false;
                CurrentFileItem.RestoreContents[6].IsEnabled = false;
                CurrentFileItem.RestoreContents[7].IsEnabled = false;
                CurrentFileItem.RestoreContents[8].IsEnabled = false;
                CurrentFileItem.RestoreContents[9].IsEnabled = false;
                                                                                                                                                      
                // Rows 2 to 4 (memo, MMS, SMS) keep their state.
                CurrentFileItem.RestoreContents[0].State = RestoreState.Ready;
                CurrentFileItem.RestoreContents[1].State = RestoreState.Ready;
                CurrentFileItem.RestoreContents[5].State = RestoreState.Ready;
                CurrentFileItem.RestoreContents[6].State = RestoreState.Ready;
                CurrentFileItem.RestoreContents[7].State = RestoreState.Ready;
                CurrentFileItem.RestoreContents[8].State = RestoreState.Ready;
                CurrentFileItem.RestoreContents[9].State = RestoreState.Ready;
            
            }
            else if (currentStep == TransferStep.Step4)
            {
                CurrentFileItem.RestoreContents[0].IsEnabled = false;
                CurrentFileItem.RestoreContents[1].IsEnabled = false;
                CurrentFileItem.RestoreContents[2].IsEnabled = false;
                CurrentFileItem.RestoreContents[3].IsEnabled = false;
                CurrentFileItem.RestoreContents[4].IsEnabled = false;
                CurrentFileItem.RestoreContents[5].IsEnabled = false;
                CurrentFileItem.RestoreContents[6].IsEnabled = false;
                CurrentFileItem.RestoreContents[7].IsEnabled = false;
                CurrentFileItem.RestoreContents[8].IsEnabled = false;
                CurrentFileItem.RestoreContents[9].IsEnabled = false;
                
            }
        }

        #endregion

        /// <summary>
        ///서비스 deinit을 수행
        /// </summary>
        private void DeInitService()
        {
            // Each service is detached and de-initialised only if its flag says it was set up, and
            // the flag is then reset. A second call, such as Unloaded after ui_btnBackFirst_Click,
            // therefore skips services already released.
            if (IsInit)
            {
                _BackupRestore.BackupRestoreEvent -= BackupRestoreEvent;
                _BackupRestore.DeInit();
                IsInit = false;
                
            }

            if (IsInitPB)
            {
                _BackupRestorePhonebook.BackupRestoreEventPhonebook -= BackupRestoreEventPhonebook;
                _BackupRestorePhonebook.DeInitPhonebook();
                IsInitPB = false;

            }

            // Ends the BackupRestore operation started in ui_btnSendStart_Click, but only while
            // the connection's count for it is above zero.
            if (DeviceConnection.GetOperationCount(DeviceConnectionOperation.BackupRestore) > 0)
                DeviceConnection.EndOperation(DeviceConnectionOperation.BackupRestore);
            FileService_.NotifyDeviceDisconnectedStatus(DeviceConnection.DeviceConnectionID, DeviceConnection.HarewareIndex);

        }

        /// <summary>
        /// Closes the enclosing SubFrame found up the visual tree. It does nothing while the step
        /// is Step3 or when no SubFrame encloses this control.
        /// </summary>
        private void CloseWindow()
        {
            if (this.CurrentStep == TransferStep.Step3)
                return;

            SubFrame subFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            if (subFrame != null)
            {
                subFrame.Close();
            }
        }

        /// <summary>
        /// 임시 폴더를 삭제한다.
        /// </summary>
        /// <param name="dirPath">디렉토리 경로.</param>
        /// <param name="bRecursive">하위 디렉토리까지 전부 삭제할것인가?</param>
        /// <returns>성공이면 TRUE, 실패이면 FALSE.</returns>
        private bool deleteDeviceProfile(string dirPath, bool bRecursive)
        {
            try
            {
                // If the file service does not return a local folder for the path, Delete throws,
                // and the catch returns false.
                LocalFolder_ oRootNode = FileService_.GetFileSystemObject(null, dirPath) as LocalFolder_;
                IFileJob_ deleteJob = new FileJob_();
                oRootNode.Delete(ref deleteJob);
                deleteJob.Begin();
            }
            catch (Exception )
            {
                return false;
            }

            return true;
        }

        #region Asynchronous Method

        /// <summary>
        /// Runs RefreshDriveInfo on a background thread so it cannot keep the process alive.
        /// </summary>
        private void RefreshDriveInfoThread()
        {
            Thread thread = new Thread(new ThreadStart(RefreshDriveInfo))
            {
                IsBackground = true,
            };

            thread.Start();
        }

        /// <summary>
        /// After a 100 ms pause, builds a new DeviceInfo for the connection and then refreshes it.
        /// Assigning CurrentDeviceInfo raises that property and StartText before Refresh runs on
        /// the new object.
        /// </summary>
        private void RefreshDriveInfo()
        {
            Thread.Sleep(100);

            this.CurrentDeviceInfo = new DeviceInfo(DeviceConnection, true);
            this.CurrentDeviceInfo.Refresh();
        }
        #endregion

        #region Event Handler
        public void subFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
        }
        /// <summary>
        /// Returns "" on every path; its effect is to copy the profile's folder names into
        /// BookmarkPath, ConfigPath, MusicPath, VideoPath and PhotoPath, matched by exact,
        /// case-sensitive Contents. An empty profile list makes it try to close the window instead.
        /// </summary>
        private string GetTargetPath()
        {
            DeviceProfileInfo info = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            
            if (info._BackupRestoreTargetPath.Count <= 0)
            {
                CloseWindow();
                return "";
            }


            foreach(BnRTargetFolders temp in info._BackupRestoreTargetPath)
            {
                if (temp.Contents == "Bookmark")
                {
                    BookmarkPath = temp.FolderName;
                }
                else if (temp.Contents == "Configuration")
                {
                    ConfigPath = temp.FolderName;
                }
                else if (temp.Contents == "Music")
                {
                    MusicPath = temp.FolderName;
                }
                else if (temp.Contents == "Video")
                {
                    VideoPath = temp.FolderName;
                }
                else if (temp.Contents == "Photo")
                {
                    PhotoPath = temp.FolderName;
                }
            }

            return "";
        
        }
        
        /// <summary>
        /// Begins file copying, called once the restore service is ready or the phonebook is done.
        /// With no backup selected or no checked row it warns and returns. GetTargetPath must run
        /// before SetSourceItemSBU, because the bookmark and configuration targets come from the
        /// fields it sets. CopyStart then begins the first job.
        /// </summary>
        private void Start()
        {
            if (CurrentFileItem == null)
            {
                String msg = Res.MDG_WARNING_NOITEM;
                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CDB_NOTICE_TITLE, MessageBoxOption.OK);
                return;
            }

            if (CheckItem() == false)
            {
                String msg = Res.MDG_WARNING_NOITEM;
                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CDB_NOTICE_TITLE, MessageBoxOption.OK);
                return;
            }
            isCancel = false;

            GetTargetPath();
            Trace.WriteLine("[RestoreDialog] Start #01 ");
            SetSourceItemSBU(_restoreList);
            Trace.WriteLine("[RestoreDialog] Start #02 ");
            CopyStart();
        }

        /// <summary>
        /// Shows the disconnect warning when the device manager reports Disconnected.
        /// </summary>
        private void _deviceManager_ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            if (e.ErrorCode == DeviceManagementErrorCode.Disconnected)
            {
                Disconnected();
            }
        }

        /// <summary>
        /// Subscribed in the constructor and removed in Unloaded; a Disconnected error shows the
        /// warning and closes the dialog.
        /// </summary>
        private void OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            if (e.ErrorCode == DeviceConnectionErrorCode.Disconnected)
            {
                Disconnected();
            }
        }


        /// <summary>
        /// Writes Step1 to the field, bypassing the setter. CheckSupportCategory must run before
        /// the user can reach Step2, because ControlUI reads the profile bits. CheckBackupedList
        /// fills the file list, and the device info arrives later from a background thread.
        /// </summary>
        private void MDGTransferDialog_Loaded(object sender, RoutedEventArgs e)
        {
            currentStep = TransferStep.Step1;
            _workingPath = string.Format(@"{0}\{1}\", defaultPath, DeviceConnection.ModelName);
            CheckSupportCategory();
            CheckBackupedList();
            RefreshDriveInfoThread();
  
        }

        /// <summary>
        /// Tears the dialog down. It detaches the widget handler, disposes each row of the chosen
        /// backup and deletes the temp extraction folder. It then releases both services and the
        /// BackupRestore operation, detaches from the connection, and sends EndPhonebookBnR to the
        /// phonebook widget.
        /// </summary>
        private void MDGTransferDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            CalleVex.UI.Events.WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
            
            if (CurrentFileItem != null)
            {
                foreach (RestoreContent item in CurrentFileItem.RestoreContents)
                {
                    item.Dispose();
                }
            }
            if (Directory.Exists(tempPath))
            {
                try
                {
                    deleteDeviceProfile(tempPath, true);
                }
                catch (Exception)
                {
                }

            }

            DeInitService();
            // Removing a newly built delegate works because delegates for the same method on the
            // same object compare equal.
            this.DeviceConnection.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(OpenStateEvent);
            CalleVex.UI.Events.PopupBackupRestoreWidget pmswidget = new CalleVex.UI.Events.PopupBackupRestoreWidget();
            pmswidget.Destination = WidgetEventDestination.Widget_PhoneBook;
            pmswidget.EventName = WidgetEventName.EndPhonebookBnR;
            CalleVex.UI.Events.WidgetEventAgent.CallEvent(this, pmswidget);
        }

        /// <summary>
        /// Moves from Step 1 to Step 2 only once a backup is selected.
        /// </summary>
        private void ui_btnNext_Click(object sender, RoutedEventArgs e)
        {
            if(CurrentFileItem == null)
            {
                String msg = Res.MDG_WARNING_NOITEM;
                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, msg, Res.CDB_NOTICE_TITLE, MessageBoxOption.OK);
                return;
            }
            SetNextStep();
        }

        private void ui_btnPrev_Click(object sender, RoutedEventArgs e)
        {
            SetPrevStep();
        }
        /// <summary>
        /// Releases whichever services exist, then finalises and kills DeviceDataService processes
        /// through the overload below.
        /// </summary>
        private void KillService()
        {
            if (_BackupRestore != null)
            {
                _BackupRestore.DeInit();
            }
            if (_BackupRestorePhonebook != null)
            {
                _BackupRestorePhonebook.DeInitPhonebook();
            }
            KillService(false);
        }

        /// <summary>
        /// Kills every running process named DeviceDataService, compared case-insensitively. Unless
        /// isProcessOnly is true, FileService_.FinalizeBnR runs first for each one found. Errors
        /// from either call are swallowed.
        /// </summary>
        private void KillService(bool isProcessOnly)
        {
            Process[] p = Process.GetProcesses();
            List<Process> serviceList = new List<Process>();

            foreach (Process temp in p)
            {
                if (temp.ProcessName.ToUpper() == "DEVICEDATASERVICE")
                {
                    if (!isProcessOnly)
                    {
                        try
                        {
                            FileService_.FinalizeBnR(null, DeviceConnection.Parent);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    try
                    {
                        temp.Kill();
                    }
                    catch (Exception)
                    {
                    }

                }
            }
        }

        /// <summary>
        /// True if any process named DeviceDataService, compared case-insensitively, is running.
        /// Transfer_JobEnd uses it to decide whether the main service must be re-initialised.
        /// </summary>
        private bool CheckProcess()
        {
            Process[] p = Process.GetProcesses();
            List<Process> serviceList = new List<Process>();

            foreach (Process temp in p)
            {
                if (temp.ProcessName.ToUpper() == "DEVICEDATASERVICE")
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Starts Step3, and the order matters. The step change locks rows and resets states, and
        /// the BackupRestore operation is registered. GetFileFromSBU then rebuilds CommandString
        /// and _restoreList from the final checkboxes. Only after that is the main service created,
        /// subscribed, initialised and sent the command; its Ready event continues in
        /// BackupRestoreEvent.
        /// </summary>
        private void ui_btnSendStart_Click(object sender, RoutedEventArgs e)
        {
            SetNextStep();
            ControlUI();
            DeviceConnection.StartOperation(DeviceConnectionOperation.BackupRestore);
            // The returned RestoreFile is not used; only the side effects on CommandString,
            // _restoreList and the block paths are needed.
            GetFileFromSBU(CurrentFileItem.FilePath);
            _BackupRestore = new BackupRestoreObex();
            _BackupRestore.BackupRestoreEvent += BackupRestoreEvent;
            _BackupRestore.Init(this.DeviceConnection, BackupRestoreMode.Restore);
            IsInit = true;
            _BackupRestore.RestoreReady(CommandString);
        }
        
        /// <summary>
        /// When CurrentStep is 0 or Step2, the dialog just closes. Otherwise Cancel asks for
        /// confirmation; then the main service is re-initialised if needed and RestoreCancel is
        /// sent whatever the answer was. During Step3 the CurrentStep setter disables this button.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (this.CurrentStep == 0 ||
                this.CurrentStep == TransferStep.Step2)
            {
                this.CloseWindow();
            }
            else
            {
                Cancel();
                if (IsInit == false)
                {
                    _BackupRestore.BackupRestoreEvent += BackupRestoreEvent;
                    _BackupRestore.Init(this.DeviceConnection, BackupRestoreMode.Restore);
                    IsInit = true;
                }

                _BackupRestore.RestoreCancel();
            }
        }

        /// <summary>
        /// Returns to Step1 for another restore. It unchecks every row, releases the services, and
        /// clears _restoreItems so the next Start does not rerun old jobs.
        /// </summary>
        private void ui_btnBackFirst_Click(object sender, RoutedEventArgs e)
        {
            this.CurrentStep = TransferStep.Step1;
            foreach (RestoreContent restoreContents in this.currentFileItem.RestoreContents)
            {
                restoreContents.IsChecked = false;
            }
            DeInitService();
            _restoreItems.Clear();
        }


        private void ui_btnComplete_Click(object sender, RoutedEventArgs e)
        {
            this.CloseWindow();
        }

        private void ui_btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshDriveInfoThread();
        }

        private void ui_btnRefreshFile_Click(object sender, RoutedEventArgs e)
        {
            this.CheckBackupedList();
        }

        /// <summary>
        /// Lets the user pick a backup; only the first selected name is used. GetFileFromSBU parses
        /// it and also rebuilds CommandString from the current boxes, which Step3 rebuilds again. A
        /// file that fails to parse or whose full path is already listed is ignored. A new one is
        /// recorded in the registry and added to the list, and the last list entry is selected.
        /// </summary>
        private void ui_btnSearchFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileWindow fileWindow = new OpenFileWindow();
            // 콜로노라스 파일 오픈창은 디폴트로 멀티셀렉트 인데 파일 오픈창은 디폴트로 싱글셀렉트.
            fileWindow.MultiSelect = true;
            fileWindow.Filter = "supported files (*.sbu,*.*) |*.sbu;*.*";
            // The model-named working folder is created if absent.
            if (Directory.Exists(_workingPath) == false)
            {
                Directory.CreateDirectory(_workingPath);
            }
            FileWindow.InitialDirectory = defaultPath;
            fileWindow.MultiSelect = true;
            MessageBoxFrame subFrame = new MessageBoxFrame(fileWindow, Res.CMN_OpenFile);
            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(this, subFrame, true);
            // Reached once the popup has returned; only an OK result goes on to load the file.
            if (subFrame.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                RestoreFile item = GetFileFromSBU(fileWindow.FileNames[0]);
                bool exists = false;
                foreach (RestoreFile file in mdgFileList)
                {
                    if (file.FilePath == fileWindow.FileNames[0])
                    {
                        exists = true;
                    }
                }
                if (item == null || exists == true)
                    return;


                if (WriteRegistry(item))
                {
                    mdgFileList.Add(item);
                    OnPropertyChanged("MDGFileList");
                }

                if (mdgFileList.Count > 0)
                {
                    CurrentFileItem = mdgFileList[mdgFileList.Count - 1];
                }
            }
        }
        /// <summary>
        /// Records a backup under the BnR key: its model, its full path, and "TRUE" for each
        /// category row that holds data (rows 0, 5, 6, 7, 8 and 9). "FALSE" is not written, since
        /// readers treat an absent value as false, and calendar is not recorded. Returns true on
        /// every path.
        /// </summary>
        public bool WriteRegistry(RestoreFile restoreFile)
        {
            string saveRKeyPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\BnR\";
            // The key name is taken from the last backslash onward, so it includes that backslash.
            String fileKey = restoreFile.FilePath.Substring(restoreFile.FilePath.LastIndexOf(@"\"));
            saveRKeyPath += fileKey;
            Registry.SetValue(saveRKeyPath, "Model", restoreFile.TargetDevice);
            Registry.SetValue(saveRKeyPath, "FullPath", restoreFile.FilePath);

            if (restoreFile.RestoreContents[0].IsDataExist == true)
                Registry.SetValue(saveRKeyPath, "Phonebook", "TRUE");
            if (restoreFile.RestoreContents[5].IsDataExist == true)
                Registry.SetValue(saveRKeyPath, "Config", "TRUE");
            if (restoreFile.RestoreContents[6].IsDataExist == true)
                Registry.SetValue(saveRKeyPath, "Bookmark", "TRUE");
            if (restoreFile.RestoreContents[8].IsDataExist == true)
                Registry.SetValue(saveRKeyPath, "Photo", "TRUE");
            if (restoreFile.RestoreContents[9].IsDataExist == true)
                Registry.SetValue(saveRKeyPath, "Video", "TRUE");
            if (restoreFile.RestoreContents[7].IsDataExist == true)
                Registry.SetValue(saveRKeyPath, "Music", "TRUE");
            return true;

        }

        private void ui_btnRefreshFileList_Click(object sender, RoutedEventArgs e)
        {
            this.CheckBackupedList();
        }
        /// <summary>
        /// Replaces _workingPath with the LastSaveFolder setting when that value is not the empty
        /// default.
        /// </summary>
        public void GetDefaultFolder()
        {
            String value = "";
            value = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\MDG\Setting", "LastSaveFolder", "") as string;
            if (value != "")
                _workingPath = value;
        }
        /// <summary>
        /// Unchecks a row the device cannot take. For a row whose Type is 0, it unchecks when any
        /// internal drive of the device is unchecked; for other rows, when the device reports no
        /// available drive. Nothing changes when the row or the device info is null.
        /// </summary>
        private void CheckContent(RestoreContent item)
        {
            if (item == null)
                return;

            if (this.CurrentDeviceInfo == null)
                return;

            if (item.Type == 0)
            {
                foreach (DriveInfo drive in CurrentDeviceInfo.DriveList)
                {
                    if (drive.Type == MemoryType.Internal && drive.IsChecked == false)
                    {
                        item.IsChecked = false;
                        break;
                    }
                }

                return;
            }

            DriveInfo availableDrive = CurrentDeviceInfo.GetavailableDrive();

            if (availableDrive == null)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// Each box's Checked handler validates the matching row of the current backup; the
        /// phonebook is row 0.
        /// </summary>
        private void ui_chbPhoneBook_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[0]);
        }

        private void ui_chbCalendar_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[1]);
        }

        private void ui_chbMemo_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[2]);
        }

        private void ui_chbSMS_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[3]);
        }

        private void ui_chbMMS_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[4]);
        }

        private void ui_chbConfiguration_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[5]);
        }

        private void ui_chbBookmark_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[6]);
        }

        /// <summary>
        /// Photo, video and music map to rows 8, 9 and 7, matching the row order built by
        /// GetFileFromSBU and MakeRestoreFile.
        /// </summary>
        private void ui_chbPhoto_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[8]);
        }

        private void ui_chbVideo_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[9]);
        }

        private void ui_chbMusic_Checked(object sender, RoutedEventArgs e)
        {
            CheckContent(CurrentFileItem.RestoreContents[7]);
        }
        #endregion


    }
}
