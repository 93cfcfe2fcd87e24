/*
 * Drives a four-step WPF wizard that backs up a connected phone into a .sbu package. Step 1 offers
 * checkboxes for the categories the device profile reports, step 2 takes the output path, step 3
 * runs the transfer and step 4 reports completion; SetNextStep changes the step and SetCurrentStep
 * redraws it. In step 3 a backup-restore service reports phonebook and settings progress through
 * events. Device folders are then listed and files are copied one file job at a time, each JobEnd
 * starting the next. MakeSBUFile packs the staged files, and CloseWindow releases the services and
 * device operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;

using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public partial class BackupDialog : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Service instance used only for the phonebook category. BackupRestoreEvent creates it
        /// when the phonebook box is checked and routes its events to BackupRestoreEventPhonebook.
        /// isInitPB records whether its Init has run.
        /// </summary>
        private CalleVex.Common.Interfaces.DeviceDataService.IBackupRestore _BackupRestorePhonebook = null;
        /// <summary>
        /// Main service instance. It starts the category backup with uBackupFlagBit, finishes or
        /// cancels it, and raises BackupRestoreEvent. Code checks isInitBnR before creating it so
        /// that Init and the event subscription happen once.
        /// </summary>
        private CalleVex.Common.Interfaces.DeviceDataService.IBackupRestore _BackupRestore = null;
        /// <summary>
        /// True from a successful Init of _BackupRestore until DeInitService or KillService clears
        /// it. The cancel handlers use it to decide which instance may receive BackupCancel.
        /// </summary>
        private bool isInitBnR = false;
        /// <summary>
        /// Plays the same role as isInitBnR, for _BackupRestorePhonebook.
        /// </summary>
        private bool isInitPB = false;
        /// <summary>
        /// Category mask handed to BackupStart on the service. GetBackupContents rebuilds it as the
        /// sum of the checked categories' values. BackupObexCommand overwrites it with its own
        /// values, so whichever of the two ran last decides what the service backs up.
        /// </summary>
        public uint uBackupFlagBit = 0;
        /// <summary>
        /// Categories the device profile names. CheckSupportCategory fills it, and step 1 reads it
        /// to decide which checkboxes appear.
        /// </summary>
        public uint uProfileCategoryFlagBit = 0;

        /// <summary>
        /// PhonebookUpload fills these from the phonebook event's message. MakeSBUFile adds the
        /// blocks to the package only when strTitle is non-empty.
        /// </summary>
        private Kies.Common.MDG.ContentBlock PhonebookBlock = new Kies.Common.MDG.ContentBlock();
        private Kies.Common.MDG.ContentBlock GroupBlock = new Kies.Common.MDG.ContentBlock();
        private System.Collections.Generic.List<TRANSFERSTATUS> _statusList = new List<TRANSFERSTATUS>();
        /// <summary>
        /// Per-category buckets built by CheckListing. Music, photo and video skip entries whose
        /// device FullPath is already present; bookmark and configuration do not check.
        /// _transferItems is rebuilt from them in the order configuration, bookmark, music, photo,
        /// video, and Transfer_ProgressEvent depends on that order.
        /// </summary>
        private List<TransferItem> TransferItemsConfig = new List<TransferItem>();
        private List<TransferItem> TransferItemsBookmark = new List<TransferItem>();
        private List<TransferItem> TransferItemsMusic = new List<TransferItem>();
        private List<TransferItem> TransferItemsPhoto = new List<TransferItem>();
        private List<TransferItem> TransferItemsVideo = new List<TransferItem>();
        /// <summary>
        /// The item whose file job most recently began. Transfer_ProgressEvent reads its
        /// DisplayName to choose which category to show as transferring.
        /// </summary>
        private TransferItem CurrentTransferItem = new TransferItem();
       
        /// <summary>
        /// Copy jobs queued by AddTrasnferTarget. Only one runs at a time: _currentCnt is the index
        /// of the next job to begin, and each JobEnd starts it.
        /// </summary>
        private List<TransferItem> _transferItems = new List<TransferItem>();
        /// <summary>
        /// Every folder whose listing was requested, so that CheckListing can test whether all
        /// listings have completed.
        /// </summary>
        private List<SearchBackupItem> _searchList = new List<SearchBackupItem>();

        /// <summary>
        /// Connection used for service Init, file lookups and profile reads. GetTargetPath may
        /// replace it with the connection of another volume from the same parent list.
        /// </summary>
        public CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection DeviceConnection = null;
        /// <summary>
        /// Keeps the connection passed to the constructor. StartOperation and EndOperation for
        /// Backup, and the parent-list walk in Transfer_JobEnd, go through it even after
        /// DeviceConnection was switched.
        /// </summary>
        public CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection tempDeviceConnection = null;

        private CalleVex.Common.Interfaces.FileService.IFolder_ _currentFolder;
 
        /// <summary>
        /// When non-null, GetUploadPath places non-media files under a folder named after it,
        /// without extension. Transfer_JobEnd sets it from GetFileName only after every copy is
        /// done.
        /// </summary>
        private string _currentFileName;

        /// <summary>
        /// Folder the .sbu file is written to. The constructor sets it without a trailing
        /// backslash. The start click replaces it with the directory part of the chosen path and
        /// keeps the trailing backslash that GetFileNameSBU relies on.
        /// </summary>
        private string _workingPath;
        /// <summary>
        /// Staging folder for copied device files, fixed at construction as Tmp under the first
        /// working path. It does not move when the user picks another folder, and it is deleted
        /// after completion or cancel.
        /// </summary>
        private string _tempWorkingPath;
        /// <summary>
        /// Semicolon-joined extensions from media target folders, appended on each Upload call.
        /// SearchTargetItem searches it for a file's extension as a substring, so "jpg;png;"
        /// accepts "png".
        /// </summary>
        private string _fileExts;
        /// <summary>
        /// Display name captured at load. MakeSBUFile writes it as the package's model name and to
        /// the registry.
        /// </summary>
        private string strSBUModelName = null;
        /// <summary>
        /// File name for the package. GetFileNameSBU uses it instead of a timestamp name whenever
        /// it is non-null.
        /// </summary>
        private string _userfilename;

        /// <summary>
        /// Count of file jobs begun so far, which is also the index of the next job to begin.
        /// Transfer_ProgressEvent derives the percentage from it.
        /// </summary>
        public int _currentCnt;
        /// <summary>
        /// Number of folder listings still outstanding. It is raised before each CallListing and
        /// lowered once per CheckListing call, and the queue is assembled when it reaches zero.
        /// </summary>
        public int _currentCallCount;

        public void InitializeState()
        {
        }

        /// <summary>
        /// The wizard step. BackupDialog_Loaded assigns the field directly, which bypasses the
        /// CurrentStep setter's cancel-button and notification logic; SetNextStep goes through the
        /// setter.
        /// </summary>
        private TransferStep currentStep;

        /// <summary>
        /// BackupContents holds the eleven entries InitializeItem adds, and code across the class
        /// addresses them by position: 0 phonebook, 1 calendar, 2 SMS, 3 MMS, 4 memo, 5
        /// configuration, 6 bookmark, 7 music, 8 photo, 9 video, 10 ETC.
        /// </summary>
        private BackupFile currentFileItem;
        /// <summary>
        /// Passed to BackupContent.Start when OnWidgetEventCalled starts the next entry.
        /// </summary>
        private DeviceInfo currentDeviceInfo;

        /// <summary>
        /// Local files named by the phonebook event, deleted after completion or cancel.
        /// File.Exists returns false for null, so the deletes are skipped when no phonebook was
        /// backed up.
        /// </summary>
        private string phonebookPath;
        private string groupPath;

        /// <summary>
        /// Destination that WriteFileStream appends headers and file bytes to.
        /// </summary>
        private System.IO.FileStream _backupFile = null;
        private bool isCanceled = false;
        /// <summary>
        /// Raises PropertyChanged so bindings can follow it. OnWidgetEventCalled reads the backing
        /// field to stop starting further entries.
        /// </summary>
        public bool IsCanceled
        {
            get { return isCanceled; }
            set
            {
                isCanceled = value;
                OnPropertyChanged("IsCanceled");
            }
        }
        public bool cancelButtonEnable = true;

        /// <summary>
        /// Private wrapper that notifies bindings. Writing the public field directly changes the
        /// value without a notification.
        /// </summary>
        private bool CancelButtonEnable
        {
            get { return cancelButtonEnable; }
            set
            {
                cancelButtonEnable = value;
                OnPropertyChanged("CancelButtonEnable");
            }
        }

        BackupContent currentItem;


        /// <summary>
        /// Loads only the XAML. No connection, Loaded handler or working path is set, so the backup
        /// flow runs only through the other constructor.
        /// </summary>
        public BackupDialog()
        {
            InitializeComponent();
        }

        public BackupDialog(CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection con)
        {
            InitializeComponent();

            // Bindings in the XAML resolve against this control's own properties, such as
            // CurrentFileItem, CurrentTitle and Step.
            this.DataContext = this;
            DeviceConnection = con;
            tempDeviceConnection = con;
            // Lets a modem error before step 4 end the dialog. CloseWindow removes this
            // subscription.
            DeviceConnection.OpenStateEvent += new EventHandler<CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionEventArgs>(OpenStateEvent);

            _currentCnt = 0;

            // Setup that touches named controls waits for Loaded. Unloaded always runs
            // CloseWindow, so services are released however the control leaves the tree.
            this.Loaded += new System.Windows.RoutedEventHandler(BackupDialog_Loaded);
            this.Unloaded += new System.Windows.RoutedEventHandler(BackupDialog_Unloaded);

            // Default output folder: the model name appended to a fixed two-level subfolder of the
            // user's Personal folder, with no trailing backslash.
            _workingPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies" + "\\" + DeviceConnection.ModelName;
            _tempWorkingPath = _workingPath + "\\" + "Tmp";
            // Directory.CreateDirectory creates every absent parent and does nothing if the folder
            // exists. GetUploadPath creates the Tmp subfolders later.
            System.IO.Directory.CreateDirectory(_workingPath.TrimEnd('\\'));
        }

        /// <summary>
        /// Scans BackupContents from index onward and returns the first entry that both has data
        /// and is checked. It returns null if none does or if index is at or past the end. Example:
        /// with index 2, entry 2 unchecked and entry 3 checked with data, it returns entry 3.
        /// </summary>
        private BackupContent GetNextAvailableItem(int index)
        {
            BackupContent item = null;

            for (int i = index; i < CurrentFileItem.BackupContents.Count; i++)
            {
                BackupContent content = CurrentFileItem.BackupContents[i];

                if (content.IsDataExist && content.IsChecked)
                {
                    item = content;
                    break;
                }
            }

            return item;
        }

        /// <summary>
        /// Builds a fresh BackupFile whose entry order defines the fixed indexes used everywhere
        /// else. Reordering these calls would change which category every numeric index refers to.
        /// </summary>
        public void InitializeItem()
        {
            BackupFile file;

            file = new BackupFile();
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHONEBOOK, true));
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CALENDAR, true));
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_SMS, true));
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MMS, true));
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MEMO, true));
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CONFIGURATION, true));
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_BOOKMARK, true));
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MUSIC, true));
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHOTO, true));
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_VIDEO, true));            
            file.BackupContents.Add(new BackupContent(null, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_ETC, true));

            // Assigning through the property raises PropertyChanged, so bound views pick up the
            // new list.
            CurrentFileItem = file;
        }

        /// <summary>
        /// Runs once because it unsubscribes itself. Loaded can fire again when the control is
        /// reattached, which would otherwise reset the wizard in the middle of a backup.
        /// </summary>
        private void BackupDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new System.Windows.RoutedEventHandler(BackupDialog_Loaded);

            // Set before SetCurrentStep so that it draws step 1.
            currentStep = TransferStep.Step1;

            ui_tbkPhoneName.Text = DeviceConnection.DeviceDisplayName;
            strSBUModelName = DeviceConnection.DeviceDisplayName;
            ui_tbkPhoneNumber.Text = DeviceConnection.PhoneNumber;

            // The caption inserts the device display name into a localized format string.
            ui_tbkBackupSelect.Text = string.Format(CalleVex.Common.Resources.Res.BUD_BACKUP_SELECT, DeviceConnection.DeviceDisplayName);

            // Order matters: InitializeItem must create the entries, and CheckSupportCategory must
            // fill the profile mask, before SetCurrentStep indexes BackupContents and tests the
            // mask.
            InitializeItem();
            CheckSupportCategory();
            SetCurrentStep();
        }

        /// <summary>
        /// Rebuilds uProfileCategoryFlagBit from the profile's backup target folders, using
        /// substring tests on each lower-cased Contents. The else-if chain lets one entry add only
        /// one category, and the first match wins, so "photo video" counts as video only. Calendar,
        /// SMS, MMS, memo and ETC are never set here, so their checkboxes stay hidden in step 1.
        /// </summary>
        private void CheckSupportCategory()
        {
            CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo profileInfo = DeviceConnection.GetDeviceProfileInfo() as CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo;
            // Cleared first so that a second call does not keep categories from an earlier
            // profile.
            uProfileCategoryFlagBit = 0;
            foreach (CalleVex.Common.Interfaces.DeviceManagement.BnRTargetFolders folderItem in profileInfo._BackupRestoreTargetPath)
            {
                string contents = folderItem.Contents.ToLower();

                if (contents.Contains("phonebook"))
                {
	                uProfileCategoryFlagBit |= (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHONEBOOK;
                }
                else if (contents.Contains("configuration"))
                {
                    uProfileCategoryFlagBit |= (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CONFIGURATION;
                }
                else if (contents.Contains("bookmark"))
                {
                    uProfileCategoryFlagBit |= (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_BOOKMARK;
                }
                else if (contents.Contains("music"))
                {
                    uProfileCategoryFlagBit |= (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MUSIC;
                }
                else if (contents.Contains("video"))
                {
                    uProfileCategoryFlagBit |= (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_VIDEO;
                }
                else if (contents.Contains("photo"))
                {
                    uProfileCategoryFlagBit |= (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHOTO;
                }
            }
        }
        /// <summary>
        /// Redraws the controls for currentStep but does not change the step. Callers call
        /// SetNextStep first and then this.
        /// </summary>
        private void SetCurrentStep()
        {
            if (currentStep == TransferStep.Step1)
            {
                ui_tbkStatusNumber.Text = "1";
                ui_imgStep01.Visibility = Visibility.Visible;
                ui_imgStep02.Visibility = Visibility.Hidden;
                ui_imgStep03.Visibility = Visibility.Hidden;
                ui_imgStep04.Visibility = Visibility.Hidden;
                // Every entry is disabled and every selector hidden and unchecked. The supported
                // categories are turned back on below.
                CurrentFileItem.BackupContents[0].IsEnabled = false;
                CurrentFileItem.BackupContents[1].IsEnabled = false;
                CurrentFileItem.BackupContents[2].IsEnabled = false;
                CurrentFileItem.BackupContents[3].IsEnabled = false;
                CurrentFileItem.BackupContents[4].IsEnabled = false;
                CurrentFileItem.BackupContents[5].IsEnabled = false;
                CurrentFileItem.BackupContents[6].IsEnabled = false;
                CurrentFileItem.BackupContents[7].IsEnabled = false;
                CurrentFileItem.BackupContents[8].IsEnabled = false;
                CurrentFileItem.BackupContents[9].IsEnabled = false;
                CurrentFileItem.BackupContents[10].IsEnabled = false;

                ui_chbBackupSelectorPhoneBook.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorCalendar.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorMMS.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorSMS.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorMusic.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorVideo.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorMemo.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorConfiguration.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorETC.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorBookmark.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorPhoto.Visibility = Visibility.Collapsed;

                ui_dock_PhoneBook.Visibility = Visibility.Collapsed;
                ui_dock_Calendar.Visibility = Visibility.Collapsed;
                ui_dock_MMS.Visibility = Visibility.Collapsed;
                ui_dock_SMS.Visibility = Visibility.Collapsed;
                ui_dock_Music.Visibility = Visibility.Collapsed;
                ui_dock_Video.Visibility = Visibility.Collapsed;
                ui_dock_Memo.Visibility = Visibility.Collapsed;
                ui_dock_Configuration.Visibility = Visibility.Collapsed;
                ui_dock_ETC.Visibility = Visibility.Collapsed;
                ui_dock_Bookmark.Visibility = Visibility.Collapsed;
                ui_dock_Photo.Visibility = Visibility.Collapsed;

                ui_chbBackupSelectorPhoneBook.IsChecked = false;
                ui_chbBackupSelectorCalendar.IsChecked = false;
                ui_chbBackupSelectorMMS.IsChecked = false;
                ui_chbBackupSelectorSMS.IsChecked = false;
                ui_chbBackupSelectorMusic.IsChecked = false;
                ui_chbBackupSelectorVideo.IsChecked = false;
                ui_chbBackupSelectorMemo.IsChecked = false;
                ui_chbBackupSelectorConfiguration.IsChecked = false;
                ui_chbBackupSelectorETC.IsChecked = false;
                ui_chbBackupSelectorBookmark.IsChecked = false;
                ui_chbBackupSelectorPhoto.IsChecked = false;

                // Each test requires every bit of the category value to be set in the mask.
                // Supported categories become visible and enabled, and most start checked.
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHONEBOOK) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHONEBOOK)
                {
                    CurrentFileItem.BackupContents[0].IsEnabled = true;
                    ui_chbBackupSelectorPhoneBook.Visibility = Visibility.Visible;
                    ui_dock_PhoneBook.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorPhoneBook.IsChecked = true;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CALENDAR) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CALENDAR)
                {
                    CurrentFileItem.BackupContents[1].IsEnabled = true;
                    ui_chbBackupSelectorCalendar.Visibility = Visibility.Visible;
                    ui_dock_Calendar.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorCalendar.IsChecked = true;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_SMS) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_SMS)
                {
                    CurrentFileItem.BackupContents[2].IsEnabled = true;
                    ui_chbBackupSelectorSMS.Visibility = Visibility.Visible;
                    ui_dock_SMS.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorSMS.IsChecked = true;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MMS) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MMS)
                {
                    CurrentFileItem.BackupContents[3].IsEnabled = true;
                    ui_chbBackupSelectorMMS.Visibility = Visibility.Visible;
                    ui_dock_MMS.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorMMS.IsChecked = true;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MEMO) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MEMO)
                {
                    CurrentFileItem.BackupContents[4].IsEnabled = true;
                    ui_chbBackupSelectorMemo.Visibility = Visibility.Visible;
                    ui_dock_Memo.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorMemo.IsChecked = true;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CONFIGURATION) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CONFIGURATION)
                {
                    CurrentFileItem.BackupContents[5].IsEnabled = true;
                    ui_chbBackupSelectorConfiguration.Visibility = Visibility.Visible;
                    ui_dock_Configuration.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorConfiguration.IsChecked = true;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_BOOKMARK) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_BOOKMARK)
                {
                    CurrentFileItem.BackupContents[6].IsEnabled = true;
                    ui_chbBackupSelectorBookmark.Visibility = Visibility.Visible;
                    ui_dock_Bookmark.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorBookmark.IsChecked = true;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MUSIC) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MUSIC)
                {
                    CurrentFileItem.BackupContents[7].IsEnabled = true;
                    ui_chbBackupSelectorMusic.Visibility = Visibility.Visible;
                    ui_dock_Music.Visibility = Visibility.Visible;
                    // Music, photo and video appear but start unchecked, so media is copied only
                    // when the user checks it.
                    ui_chbBackupSelectorMusic.IsChecked = false;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHOTO) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHOTO)
                {
                    CurrentFileItem.BackupContents[8].IsEnabled = true;
                    ui_chbBackupSelectorPhoto.Visibility = Visibility.Visible;
                    ui_dock_Photo.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorPhoto.IsChecked = false;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_VIDEO) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_VIDEO)
                {
                    CurrentFileItem.BackupContents[9].IsEnabled = true;
                    ui_chbBackupSelectorVideo.Visibility = Visibility.Visible;
                    ui_dock_Video.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorVideo.IsChecked = false;
                }
                if ((uProfileCategoryFlagBit & (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_ETC) == (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_ETC)
                {
                    CurrentFileItem.BackupContents[10].IsEnabled = true;
                    ui_chbBackupSelectorETC.Visibility = Visibility.Visible;
                    ui_dock_ETC.Visibility = Visibility.Visible;
                    ui_chbBackupSelectorETC.IsChecked = true;
                }                

                // Checkboxes are enabled even for hidden categories; only Visibility keeps those
                // out of reach.
                ui_chbBackupSelectorPhoneBook.IsEnabled = true;
                ui_chbBackupSelectorCalendar.IsEnabled = true;
                ui_chbBackupSelectorMMS.IsEnabled = true;
                ui_chbBackupSelectorSMS.IsEnabled = true;
                ui_chbBackupSelectorMusic.IsEnabled = true;
                ui_chbBackupSelectorVideo.IsEnabled = true;
                ui_chbBackupSelectorMemo.IsEnabled = true;
                ui_chbBackupSelectorConfiguration.IsEnabled = true;
                ui_chbBackupSelectorETC.IsEnabled = true;
                ui_chbBackupSelectorBookmark.IsEnabled = true;
                ui_chbBackupSelectorPhoto.IsEnabled = true;

                // Per-category progress panels stay collapsed until step 3 shows the ones that
                // were chosen.
                ui_ctpBackupItemPhoneBook.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemCalendar.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemMemo.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemMMS.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemETC.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemSMS.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemBookmark.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemConfiguration.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemMusic.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemPhoto.Visibility = Visibility.Collapsed;
                ui_ctpBackupItemVideo.Visibility = Visibility.Collapsed;

                ui_tbkBackupDateRes.Visibility = Visibility.Collapsed;
                ui_tbkBackupDate.Visibility = Visibility.Collapsed;
                ui_tbkBakcupSize.Visibility = Visibility.Collapsed;
                ui_tbkBakcupSizeRes.Visibility = Visibility.Collapsed;
                ui_btnStartBackup.Visibility = Visibility.Collapsed;
            }
            else if (currentStep == TransferStep.Step2)
            {
                ui_tbkStatusNumber.Text = "2";
                ui_imgStep01.Visibility = Visibility.Hidden;
                ui_imgStep02.Visibility = Visibility.Visible;
                ui_imgStep03.Visibility = Visibility.Hidden;
                ui_imgStep04.Visibility = Visibility.Hidden;
                // The step 2 button starts the transfer. The confirm button is hidden so that the
                // step cannot be skipped.
                ui_btnStartBackup.Visibility = Visibility.Visible;
                ui_btnConfirm.Visibility = Visibility.Collapsed;
                ui_bdrContent.Visibility = Visibility.Collapsed;
                // Proposes a default file name, with seconds, in the working folder. The start
                // click later splits whatever the box holds.
                ui_tbxBackupPath.Text = GetFileName();
            }
            else if (currentStep == TransferStep.Step3)
            {
                ui_tbkStatusNumber.Text = "3";
                ui_imgStep01.Visibility = Visibility.Hidden;
                ui_imgStep02.Visibility = Visibility.Hidden;
                ui_imgStep03.Visibility = Visibility.Visible;
                ui_imgStep04.Visibility = Visibility.Hidden;
                ui_bdrContent.Visibility = Visibility.Visible;
                // Progress is reset here. PhonebookUpload later sets 20%, Transfer_ProgressEvent
                // runs from 40%, and MakeSBUFile sets 100%.
                ui_tbkProgress.Text = "0%";
                ui_PrgTransfer.Value = 0;

                // Selectors are hidden, and only the chosen categories among phonebook,
                // configuration, bookmark, music, photo and video get a progress row. Calendar,
                // SMS, MMS, memo and ETC get no row here.
                ui_chbBackupSelectorPhoneBook.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorCalendar.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorSMS.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorMMS.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorMemo.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorConfiguration.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorBookmark.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorMusic.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorPhoto.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorVideo.Visibility = Visibility.Collapsed;
                ui_chbBackupSelectorETC.Visibility = Visibility.Collapsed;

                ui_dock_PhoneBook.Visibility = Visibility.Collapsed;
                ui_dock_Calendar.Visibility = Visibility.Collapsed;
                ui_dock_MMS.Visibility = Visibility.Collapsed;
                ui_dock_SMS.Visibility = Visibility.Collapsed;
                ui_dock_Music.Visibility = Visibility.Collapsed;
                ui_dock_Video.Visibility = Visibility.Collapsed;
                ui_dock_Memo.Visibility = Visibility.Collapsed;
                ui_dock_Configuration.Visibility = Visibility.Collapsed;
                ui_dock_ETC.Visibility = Visibility.Collapsed;
                ui_dock_Bookmark.Visibility = Visibility.Collapsed;
                ui_dock_Photo.Visibility = Visibility.Collapsed;

                if (ui_chbBackupSelectorPhoneBook.IsChecked == true)
                {
                    ui_dock_PhoneBook.Visibility = Visibility.Visible;
                    ui_ctpBackupItemPhoneBook.Visibility = Visibility.Visible;
                }
                if (ui_chbBackupSelectorConfiguration.IsChecked == true)
                {
                    ui_dock_Configuration.Visibility = Visibility.Visible;
                    ui_ctpBackupItemConfiguration.Visibility = Visibility.Visible;
                }
                if (ui_chbBackupSelectorBookmark.IsChecked == true)
                {
                    ui_dock_Bookmark.Visibility = Visibility.Visible;
                    ui_ctpBackupItemBookmark.Visibility = Visibility.Visible;
                }
                if (ui_chbBackupSelectorMusic.IsChecked == true)
                {
                    ui_dock_Music.Visibility = Visibility.Visible;
                    ui_ctpBackupItemMusic.Visibility = Visibility.Visible;
                }
                if (ui_chbBackupSelectorPhoto.IsChecked == true)
                {
                    ui_dock_Photo.Visibility = Visibility.Visible;
                    ui_ctpBackupItemPhoto.Visibility = Visibility.Visible;
                }
                if (ui_chbBackupSelectorVideo.IsChecked == true)
                {
                    ui_dock_Video.Visibility = Visibility.Visible;
                    ui_ctpBackupItemVideo.Visibility = Visibility.Visible;
                }
 
                // All entries go to Ready, and one DisplayState notification refreshes the bound
                // status views.
                CurrentFileItem.BackupContents[0].State = BackupState.Ready;
                CurrentFileItem.BackupContents[1].State = BackupState.Ready;
                CurrentFileItem.BackupContents[2].State = BackupState.Ready;
                CurrentFileItem.BackupContents[3].State = BackupState.Ready;
                CurrentFileItem.BackupContents[4].State = BackupState.Ready;
                CurrentFileItem.BackupContents[5].State = BackupState.Ready;
                CurrentFileItem.BackupContents[6].State = BackupState.Ready;
                CurrentFileItem.BackupContents[7].State = BackupState.Ready;
                CurrentFileItem.BackupContents[8].State = BackupState.Ready;
                CurrentFileItem.BackupContents[9].State = BackupState.Ready;
                CurrentFileItem.BackupContents[10].State = BackupState.Ready;
                OnPropertyChanged("DisplayState");

                // Hidden so that the backup cannot be started twice while it runs.
                ui_btnStartBackup.Visibility = Visibility.Collapsed;
            }
            else if (currentStep == TransferStep.Step4)
            {
                ui_tbkStatusNumber.Text = "4";
                ui_imgStep01.Visibility = Visibility.Hidden;
                ui_imgStep02.Visibility = Visibility.Hidden;
                ui_imgStep03.Visibility = Visibility.Hidden;
                ui_imgStep04.Visibility = Visibility.Visible;
                // Only the confirm button remains; its click closes the dialog at this step.
                ui_btnConfirm.Visibility = Visibility.Visible;
                ui_btnCancelBackup.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs however the control leaves the visual tree, including after CloseWindow itself
        /// closed the SubFrame, so service teardown happens on every exit path.
        /// </summary>
        private void BackupDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }


        void _deviceManager_ConnectionEvent(object sender, CalleVex.Common.Interfaces.DeviceManagement.DeviceManagementEventArgs e)
        {
            // Only a DEVICE_DISCONNECTED code is acted on; other codes are ignored.
            if (e.ErrorCode == (CalleVex.Common.Interfaces.DeviceManagement.DeviceManagementErrorCode)(CalleVex.Common.Interfaces.DeviceManagement.DeviceManagementErrorCode.DEVICE_DISCONNECTED))
            {
                Disconnected();
            }
        }
        /// <summary>
        /// Handles events from the phonebook service. A Start event means the phonebook data is
        /// ready: its files are recorded, then either Upload starts the file phase or, with nothing
        /// else chosen, the package is written directly. A Failed event still continues with the
        /// other chosen categories.
        /// </summary>
        private void BackupRestoreEventPhonebook(object sender, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreEventArgs e)
        {
            try
            {
                if (e.BnRmode == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup &&
                   e.BnRState == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreState.Start)
                {
                    string msg;
                    msg = e.EventStringMessage;

                    // The message is a ';'-separated list whose parts at index 1 and 2 name the
                    // group and phonebook files; for example "a;g;p" gives group g and phonebook
                    // p.
                    PhonebookUpload(e.EventStringMessage);
                    
                    CurrentFileItem.BackupContents[0].State = BackupState.Success;
                    OnPropertyChanged("DisplayState");

                    // Labels only the first checked category in the order configuration, bookmark,
                    // music, photo, video, which matches the order in which files are queued.
                    if (ui_chbBackupSelectorConfiguration.IsChecked == true)
                    {
                        ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.BNR_TRANSFER_CONFIGURATION;
                        CurrentFileItem.BackupContents[5].State = BackupState.Transfer;
                        OnPropertyChanged("DisplayState");
                    }
                    else if (ui_chbBackupSelectorBookmark.IsChecked == true)
                    {
                        ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.BNR_TRANSFER_BOOKMARK;
                        CurrentFileItem.BackupContents[6].State = BackupState.Transfer;
                        OnPropertyChanged("DisplayState");
                    }
                    else if (ui_chbBackupSelectorMusic.IsChecked == true)
                    {
                        ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_MUSIC;
                        CurrentFileItem.BackupContents[7].State = BackupState.Transfer;
                        OnPropertyChanged("DisplayState");
                    }
                    else if (ui_chbBackupSelectorPhoto.IsChecked == true)
                    {
                        ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_PHOTO;
                        CurrentFileItem.BackupContents[8].State = BackupState.Transfer;
                        OnPropertyChanged("DisplayState");
                    }
                    else if (ui_chbBackupSelectorVideo.IsChecked == true)
                    {
                        ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_VIDEO;
                        CurrentFileItem.BackupContents[9].State = BackupState.Transfer;
                        OnPropertyChanged("DisplayState");
                    }

                    // If any file category is chosen, the phonebook service is released and Upload
                    // lists and copies the device files. A message equal to FINISH skips this.
                    if (ui_chbBackupSelectorMusic.IsChecked == true || ui_chbBackupSelectorPhoto.IsChecked == true || ui_chbBackupSelectorVideo.IsChecked == true ||
                        ui_chbBackupSelectorBookmark.IsChecked == true || ui_chbBackupSelectorConfiguration.IsChecked == true)
                    {
                        msg = e.EventStringMessage;

                        if (msg != "FINISH")
                        {
                            // The phonebook session is de-initialized before Upload begins file
                            // work on the same device.
                            _BackupRestorePhonebook.DeInitPhonebook();
                            Upload();
                        }
                    }
                    else
                    {
                        // Only the phonebook was chosen: the service backup is finished, the
                        // Backup operation ended, and the package written from the empty list.
                        CurrentFileItem.BackupContents[0].State = BackupState.Success;
                        OnPropertyChanged("DisplayState");
                        _BackupRestore.BackupFinish();
                        _BackupRestore.DeInit();
                        tempDeviceConnection.EndOperation((CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionOperation.Backup));
                        // MakeSBUFile already advances from step 3 to step 4, and the SetNextStep
                        // that follows then returns at step 4, so the step does not move twice.
                        MakeSBUFile(_transferItems);
                        SetNextStep();
                        SetCurrentStep();
                    }
                }
                else if (e.BnRmode == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup &&
                   e.BnRState == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreState.Failed)
                {
                    string msg;
                    msg = e.EventStringMessage;
                    // A phonebook failure does not stop the run. If configuration or bookmark is
                    // checked the main service backup is started again; otherwise media files are
                    // uploaded.
                    CurrentFileItem.BackupContents[0].State = BackupState.Failed;
                    OnPropertyChanged("DisplayState");

                    if ((ui_chbBackupSelectorConfiguration.IsChecked == true
                        || ui_chbBackupSelectorBookmark.IsChecked == true))
                    {
                        // Creates the main service only if BackupStart has not already done so, so
                        // the event handler is never attached twice.
                        if (isInitBnR == false)
                        {
                            _BackupRestore = new CalleVex.Services.DeviceDataServiceImpl.BackupRestoreObex();
                            _BackupRestore.BackupRestoreEvent += new EventHandler<CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreEventArgs>(BackupRestoreEvent);
                            _BackupRestore.Init(DeviceConnection, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup);
                            isInitBnR = true;
                        }
                        OnPropertyChanged("DisplayState");
                        // Starts the main service backup again with the current mask to cover
                        // configuration and bookmark.
                        CustomBackupStart();
                    }
                    else if (ui_chbBackupSelectorMusic.IsChecked == true
                              || ui_chbBackupSelectorPhoto.IsChecked == true || ui_chbBackupSelectorVideo.IsChecked == true)
                    {
                        OnPropertyChanged("DisplayState");
                        msg = e.EventStringMessage;

                        if (msg != "FINISH")
                        {
                            // Media folders are uploaded unless the message is FINISH.
                            Upload();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception shows its message, marks the phonebook failed and advances one
                // step, so the wizard is not left waiting.
                System.Windows.MessageBox.Show(ex.Message);
                CurrentFileItem.BackupContents[0].State = BackupState.Failed;
                OnPropertyChanged("DisplayState");
                SetNextStep();
                SetCurrentStep();
            }
        }

        /// <summary>
        /// Detaches and de-initializes whichever service instances are initialized and clears their
        /// flags. It then ends Backup operations on DeviceConnection in a loop bounded by
        /// GetOperationCount. CloseWindow calls it, so it runs on every exit.
        /// </summary>
        private void DeInitService()
        {
            if (isInitBnR == true)
            {
                // Removing the handler before DeInit keeps late events from reaching a dialog that
                // is closing.
                _BackupRestore.BackupRestoreEvent -= new EventHandler<CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreEventArgs>(BackupRestoreEvent);
                _BackupRestore.DeInit();
                isInitBnR = false;
            }

            if (isInitPB == true)
            {
                _BackupRestorePhonebook.BackupRestoreEventPhonebook -= new EventHandler<CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreEventArgs>(BackupRestoreEventPhonebook);
                _BackupRestorePhonebook.DeInitPhonebook();
                isInitPB = false;
            }

            for (int i = 0; i < DeviceConnection.GetOperationCount((CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionOperation.Backup)); i++)
            {
                DeviceConnection.EndOperation((CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionOperation.Backup));
            }
        }
        /// <summary>
        /// Handles events from the main service. A Start without FINISH begins the phonebook backup
        /// if it is chosen, or goes to Upload otherwise. A Finish state calls BackupStart again
        /// with the current mask. A Failed state warns the user and marks the remaining categories
        /// failed.
        /// </summary>
        private void BackupRestoreEvent(object sender, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreEventArgs e)
        {
            try
            {
                if (e.BnRmode == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup &&
                   e.BnRState == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreState.Start)
                {
                    // A Start whose message contains FINISH is ignored.
                    if (e.EventStringMessage.ToString().Contains("FINISH") == false)
                    {
                        if (ui_chbBackupSelectorPhoneBook.IsChecked == true)
                        {
                            // A new phonebook instance is created each time this branch runs;
                            // isInitPB guards only its Init call.
                            _BackupRestorePhonebook = new CalleVex.Services.DeviceDataServiceImpl.BackupRestoreObex();
                            _BackupRestorePhonebook.BackupRestoreEventPhonebook += new EventHandler<CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreEventArgs>(BackupRestoreEventPhonebook);
                            if (isInitPB == false)
                            {
                                _BackupRestorePhonebook.Init(DeviceConnection, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHONEBOOK);
                                isInitPB = true;
                            }
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_PHONEBOOK;
                            CurrentFileItem.BackupContents[0].State = BackupState.Transfer;
                            OnPropertyChanged("DisplayState");
                            // Progress continues in BackupRestoreEventPhonebook once the phonebook
                            // service raises its own events.
                            _BackupRestorePhonebook.PhonebookBackupStart();
                        }  
                        else
                        {
                            // Sleeps three seconds on the calling thread before the upload begins,
                            // so any UI work on that thread waits too.
                            System.Threading.Thread.Sleep(3000);
                            if (isInitBnR == false)
                            {
                                _BackupRestore = new CalleVex.Services.DeviceDataServiceImpl.BackupRestoreObex();
                                _BackupRestore.BackupRestoreEvent += new EventHandler<CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreEventArgs>(BackupRestoreEvent);
                                _BackupRestore.Init(DeviceConnection, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup);
                                isInitBnR = true;
                            }
                            OnPropertyChanged("DisplayState");
                            // No phonebook was chosen, so the file phase starts at once.
                            Upload();
                        }
                    }
                }
                else if (e.BnRmode == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup &&
                   e.BnRState == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreState.Finish)
                {
                    string msg;
                    msg = e.EventStringMessage;
                    // Pauses one second, then starts the main service again with uBackupFlagBit.
                    System.Threading.Thread.Sleep(1000);
                    _BackupRestore.BackupStart(uBackupFlagBit);
                }
                else if (e.BnRmode == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup &&
                   e.BnRState == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreState.Failed)
                {
                    string strMSG;
                    strMSG = string.Format("<{0}> \r\n {1}", DeviceConnection.DeviceDisplayName, CalleVex.Common.Resources.Res.BNR_MSG_TRANSFER_FAIL);
                    // The phonebook is marked failed only when the user answers OK. Configuration
                    // through video are marked failed either way, and the wizard moves on.
                    System.Windows.MessageBoxResult result = Events.WidgetEventAgent.MessageBoxPopup(this, Dialogs.TypedMessagePanel.MessageType.WARNING, strMSG
                          , CalleVex.Common.Resources.Res.CDB_NOTICE_TITLE, Dialogs.MessageBoxOption.OK);
                    if (result == MessageBoxResult.OK)
                    {
                        CurrentFileItem.BackupContents[0].State = BackupState.Failed;
                    }
                    CurrentFileItem.BackupContents[5].State = BackupState.Failed;
                    CurrentFileItem.BackupContents[6].State = BackupState.Failed;
                    CurrentFileItem.BackupContents[7].State = BackupState.Failed;
                    CurrentFileItem.BackupContents[8].State = BackupState.Failed;
                    CurrentFileItem.BackupContents[9].State = BackupState.Failed;
                    OnPropertyChanged("DisplayState");
                    SetNextStep();
                    SetCurrentStep();
                }

            }
            catch (Exception ex)
            {
                // Only the message is shown here; unlike the phonebook handler, this one does not
                // advance the step.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Turns a profile path of the form volume:rest into a local path for the matching device
        /// connection. The text before the first colon, compared case-insensitively with internal,
        /// external or system, picks the connection in the parent list whose VolumeInfo matches.
        /// That connection's drive name, with parentheses trimmed, is put in front of the rest.
        /// Example: "Internal:/Music" with drive name "(Phone)" gives "Phone\Music".
        /// </summary>
        private string GetTargetPath(string path)
        {
            string targetPath = null;

            char[] charsToTrim = { '(', ')' };

            // The input must contain a colon, because driveName[1] is read without a check.
            string[] driveName = path.Split(':');
            string strDrive = null;
            // Side effect: when the matching connection differs from DeviceConnection,
            // DeviceConnection is switched to it. Later lookups, profile reads and EndOperation
            // calls then target that volume.
            foreach (CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection dev in DeviceConnection.Parent.DeviceConnectionList)
            {
                if (dev.VolumeInfo == CalleVex.Common.Interfaces.DeviceManagement.VolumeInfo.Internal
                   && driveName[0].ToLower() == "internal")
                {
                    // Drive index 0 of the connection is used. TrimStart and TrimEnd strip only
                    // the surrounding parentheses, so "(Card)" becomes "Card".
                    strDrive = CalleVex.Services.FileServiceImpl.FileService_.GetDriveName(dev, 0);
                    strDrive = strDrive.TrimStart(charsToTrim).TrimEnd(charsToTrim);
                    if (DeviceConnection == dev)
                    {
                        break;
                    }
                    else
                        DeviceConnection = dev;
                    break;
                }
                else if (dev.VolumeInfo == CalleVex.Common.Interfaces.DeviceManagement.VolumeInfo.External
                    && driveName[0].ToLower() == "external")
                {
                    strDrive = CalleVex.Services.FileServiceImpl.FileService_.GetDriveName(dev, 0);
                    strDrive = strDrive.TrimStart(charsToTrim).TrimEnd(charsToTrim);
                    if (DeviceConnection == dev)
                    {
                        break;
                    }
                    else
                        DeviceConnection = dev;
                    break;
                }
                else if (dev.VolumeInfo == CalleVex.Common.Interfaces.DeviceManagement.VolumeInfo.System
                    && driveName[0].ToLower() == "system")
                {
                    strDrive = CalleVex.Services.FileServiceImpl.FileService_.GetDriveName(dev, 0);
                    strDrive = strDrive.TrimStart(charsToTrim).TrimEnd(charsToTrim);
                    if (DeviceConnection == dev)
                    {
                        break;
                    }
                    else
                        DeviceConnection = dev;
                    break;
                }
            }
            // If no connection matched, strDrive is null and the result is just the rest of the
            // path, for example "\Music".
            targetPath = (strDrive + driveName[1]);
            // Device paths use '/' while the file service lookups take backslashes.
            targetPath = targetPath.Replace('/', '\\');
            return targetPath;
        }

        /// <summary>
        /// Builds and returns the local folder under _tempWorkingPath that a device file is copied
        /// into. Media files go under Music, Photo or Video; other files go under a folder named
        /// after _currentFileName when that is set. The device folder name follows with its colon
        /// removed. Example: Photo with "Internal:\DCIM" gives Tmp\Photo\Internal\DCIM.
        /// </summary>
        private CalleVex.Common.Interfaces.FileService.IFolder_ GetUploadPath(Kies.Common.MDG.MEDIATYPE mediaType, string folderName)
        {
            string path = _tempWorkingPath;
            string[] driveName = folderName.Split(':');

            switch (mediaType)
            {
                case Kies.Common.MDG.MEDIATYPE.MEDIA_MUSIC:
                    {
                        path += @"\" + "Music" + @"\" + driveName[0] + driveName[1];
                    }
                    break;
                case Kies.Common.MDG.MEDIATYPE.MEDIA_PHOTO:
                    {
                        path += @"\" + "Photo" + @"\" + driveName[0] + driveName[1];
                    }
                    break;
                case Kies.Common.MDG.MEDIATYPE.MEDIA_VIDEO:
                    {
                        path += @"\" + "Video" + @"\" + driveName[0] + driveName[1];
                    }
                    break;
                default:
                    {
                        if (_currentFileName != null)
                        {
                            path += @"\" + System.IO.Path.GetFileNameWithoutExtension(_currentFileName) + @"\" + driveName[0] + driveName[1];
                        }
                        else
                            path += @"\" + driveName[0] + driveName[1];
                    }
                    break;
            }

            // The whole folder chain is created on disk before a folder node is made for it.
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);

            // Splits at the last backslash into a parent path and a leaf name for
            // CreateLocalFolderNode. In the DCIM example the parent is Tmp\Photo\Internal and the
            // leaf is DCIM.
            int indexOf = path.LastIndexOf('\\');

            string pPath = path.Substring(0, indexOf);
            string picName = path.Substring(indexOf + 1);
            CalleVex.Common.Interfaces.FileService.IFolder_ mFolder = CalleVex.Services.FileServiceImpl.FileService_.CreateLocalFolderNode(pPath, picName);
            (mFolder as CalleVex.Services.FileServiceImpl.LocalFolder_).FileWatcherEnd();

            return mFolder;
        }

        /// <summary>
        /// file type 구분
        /// </summary>
        /// <param name="enType"></param>
        /// <returns></returns>
        public static Kies.Common.MDG.MEDIATYPE GetMediaType(Kies.Common.MDG.FILETYPE enType)
        {
            // Types that are in none of the lists below, such as FILE_3GPP, FILE_PHONEBOOK,
            // FILE_SCHEDULE and FILE_UNKNOWN, stay MEDIA_NONE.
            Kies.Common.MDG.MEDIATYPE fileType = Kies.Common.MDG.MEDIATYPE.MEDIA_NONE;
            if ((enType == Kies.Common.MDG.FILETYPE.FILE_JPG)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_GIF)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_BMP)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_PIC)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_JPEG)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_WBMP)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_PNG)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_TIF))
            {
                fileType = Kies.Common.MDG.MEDIATYPE.MEDIA_PHOTO;
            }
            else if ((enType == Kies.Common.MDG.FILETYPE.FILE_MP3)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_AAC)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_AMR)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_M4A)                
                || (enType == Kies.Common.MDG.FILETYPE.FILE_WAV)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_WMA)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_OGA)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_MID)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_QCP)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_MMF)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_MA2)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_MA3)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_MA4)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_MA5)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_MA7)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_IMY)
                || (enType == Kies.Common.MDG.FILETYPE.FILE_3GA))
            {
                fileType = Kies.Common.MDG.MEDIATYPE.MEDIA_MUSIC;
            }
            else if ((enType == Kies.Common.MDG.FILETYPE.FILE_MP4)
                 || (enType == Kies.Common.MDG.FILETYPE.FILE_M4V)
                 || (enType == Kies.Common.MDG.FILETYPE.FILE_AVI)
                 || (enType == Kies.Common.MDG.FILETYPE.FILE_MPG)
                 || (enType == Kies.Common.MDG.FILETYPE.FILE_DIVX)
                 || (enType == Kies.Common.MDG.FILETYPE.FILE_ASF)
                 || (enType == Kies.Common.MDG.FILETYPE.FILE_3GP)
                 || (enType == Kies.Common.MDG.FILETYPE.FILE_WMV)
                 || (enType == Kies.Common.MDG.FILETYPE.FILE_SWF))
            {
                fileType = Kies.Common.MDG.MEDIATYPE.MEDIA_VIDEO;
            }
            else if (enType == Kies.Common.MDG.FILETYPE.FILE_BOOKMARK)
            {
                // Bookmark and configuration get their own media types so that the queue and the
                // progress display can treat them as separate categories.
                fileType = Kies.Common.MDG.MEDIATYPE.MEDIA_BOOKMARK;
            }
            else if (enType == Kies.Common.MDG.FILETYPE.FILE_CONFIGURATION)
            {
                fileType = Kies.Common.MDG.MEDIATYPE.MEDIA_CONFIGURATION;
            }

            return fileType;
        }
        /// <summary>
        /// file extention 구분
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static Kies.Common.MDG.FILETYPE GetFileType(string strPath)
        {
            // Returned unchanged when nothing below matches.
            Kies.Common.MDG.FILETYPE enType = Kies.Common.MDG.FILETYPE.FILE_NONE;

            // Upper-casing makes every test below case-insensitive.
            string filePath = strPath.ToUpper();
            // 확장자를 뺀 파일명을 제외한다.
            string fileExt;
            try
            {
                // Keeps the text after the last dot. With no dot, LastIndexOf returns -1 and
                // Remove(0, 0) removes nothing, so the whole upper-cased path is tested as if it
                // were the extension.
                fileExt = filePath.Remove(0, filePath.LastIndexOf('.') + 1);
            }
            catch (Exception)
            {
                return enType;
            }

            // Tests run in order and use Contains, so the first substring found decides. "JPEG"
            // passes here through its second operand and returns FILE_JPG, which GetMediaType maps
            // to photo just as it maps FILE_JPEG.
            if (fileExt.Contains("JPG") || fileExt.Contains("JPEG"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_JPG;
            }
            else if (fileExt.Contains("GIF"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_GIF;
            }
            else if (fileExt.Contains("BMP"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_BMP;
            }
            else if (fileExt.Contains("WBMP"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_WBMP;
            }
            else if (fileExt.Contains("PNG"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_PNG;
            }
            else if (fileExt.Contains("TIF") || fileExt.Contains("TIFF"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_TIF;
            }
            else if (fileExt.Contains("MP3"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MP3;
            }
            else if (fileExt.Contains("AAC"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_AAC;
            }
            else if (fileExt.Contains("AMR"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_AMR;
            }
            else if (fileExt.Contains("M4A"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_M4A;
            }
            else if (fileExt.Contains("WAV"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_WAV;
            }
            else if (fileExt.Contains("WMA"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_WMA;
            }
            else if (fileExt.Contains("OGG"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_OGA;
            }
            else if (fileExt.Contains("MID") || fileExt.Contains("MIDI"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MID;
            }
            else if (fileExt.Contains("QCP"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_QCP;
            }
            else if (fileExt.Contains("MMF"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MMF;
            }
            else if (fileExt.Contains("MA2"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MA2;
            }
            else if (fileExt.Contains("MA3"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MA3;
            }
            else if (fileExt.Contains("MA4"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MA4;
            }
            else if (fileExt.Contains("MA5"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MA5;
            }
            else if (fileExt.Contains("MA7"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MA7;
            }
            else if (fileExt.Contains("3GA"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_3GA;
            }
            else if (fileExt.Contains("IMY"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_IMY;
            }
            else if (fileExt.Contains("3GP"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_3GP;
            }
            else if (fileExt.Contains("MP4"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MP4;
            }
            else if (fileExt.Contains("M4V"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_M4V;
            }
            else if (fileExt.Contains("AVI"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_AVI;
            }
            else if (fileExt.Contains("MPG") || fileExt.Contains("MPEG"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MPG;
            }
            else if (fileExt.Contains("DIVX"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_DIVX;
            }
            else if (fileExt.Contains("ASF"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_ASF;
            }
            else if (fileExt.Contains("WMV"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_WMV;
            }
            else if (fileExt.Contains("PIC"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_PIC;
            }
            else if (fileExt.Contains("SWF"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_SWF;
            }
            else if (fileExt.Contains("MPG"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_MPG;
            }
            else if (fileExt.Contains("JPEG"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_JPEG;
            }
            else if (filePath.Contains("BOOKMARK"))
            {
                // Reached only when no extension test matched; the whole path is then searched.
                // "bookmark.bk" gives extension "BK", matches nothing above, and lands here as
                // FILE_BOOKMARK.
                enType = Kies.Common.MDG.FILETYPE.FILE_BOOKMARK;
            }
            else if (filePath.Contains("CONFIGURATION"))
            {
                enType = Kies.Common.MDG.FILETYPE.FILE_CONFIGURATION;
            }

            return enType;
        }

        /// <summary>
        /// Classifies a device object by the exact lower-cased extension of its DisplayName, with
        /// the first listed match winning. Unlike GetFileType, matching is exact: "jpeg" yields
        /// FILE_JPEG and "wbmp" yields FILE_WBMP. "k3g" yields FILE_3GPP, which GetMediaType maps
        /// to MEDIA_NONE, so GetUploadPath stores such files outside the media folders.
        /// </summary>
        public Kies.Common.MDG.FILETYPE GetFileExtention(CalleVex.Common.Interfaces.FileService.IFileSystemObject_ item)
        {

            string path = item.DisplayName;
            // GetExtension returns an empty string when the name has no extension. None of the
            // extension tests then match, and only the whole-name tests below can.
            string extension = System.IO.Path.GetExtension(path).TrimStart('.');

            if (extension.ToLower() == "jpg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_JPG;
            }
            if (extension.ToLower() == "gif")
            {
                return Kies.Common.MDG.FILETYPE.FILE_GIF;
            }
            if (extension.ToLower() == "bmp")
            {
                return Kies.Common.MDG.FILETYPE.FILE_BMP;
            }
            if (extension.ToLower() == "wbmp")
            {
                return Kies.Common.MDG.FILETYPE.FILE_WBMP;
            }
            if (extension.ToLower() == "png")
            {
                return Kies.Common.MDG.FILETYPE.FILE_PNG;
            }
            if (extension.ToLower() == "tif")
            {
                return Kies.Common.MDG.FILETYPE.FILE_TIF;
            }
            if (extension.ToLower() == "mp3")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MP3;
            }
            if (extension.ToLower() == "aac")
            {
                return Kies.Common.MDG.FILETYPE.FILE_AAC;
            }
            if (extension.ToLower() == "amr")
            {
                return Kies.Common.MDG.FILETYPE.FILE_AMR;
            }
            if (extension.ToLower() == "m4a")
            {
                return Kies.Common.MDG.FILETYPE.FILE_M4A;
            }
            if (extension.ToLower() == "wav")
            {
                return Kies.Common.MDG.FILETYPE.FILE_WAV;
            }
            if (extension.ToLower() == "wma")
            {
                return Kies.Common.MDG.FILETYPE.FILE_WMA;
            }
            if (extension.ToLower() == "ogg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_OGA;
            }
            if (extension.ToLower() == "mid")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MID;
            }
            if (extension.ToLower() == "mmf")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MMF;
            }
            if (extension.ToLower() == "qcp")
            {
                return Kies.Common.MDG.FILETYPE.FILE_QCP;
            }
            if (extension.ToLower() == "ma2")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA2;
            }
            if (extension.ToLower() == "ma3")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA3;
            }
            if (extension.ToLower() == "ma4")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA4;
            }
            if (extension.ToLower() == "ma5")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA5;
            }
            if (extension.ToLower() == "ma7")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA7;
            }
            if (extension.ToLower() == "mp4")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MP4;
            }
            if (extension.ToLower() == "m4v")
            {
                return Kies.Common.MDG.FILETYPE.FILE_M4V;
            }
            if (extension.ToLower() == "avi")
            {
                return Kies.Common.MDG.FILETYPE.FILE_AVI;
            }
            if (extension.ToLower() == "mpg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MPG;
            }
            if (extension.ToLower() == "dixx")
            {
                return Kies.Common.MDG.FILETYPE.FILE_DIVX;
            }
            if (extension.ToLower() == "asf")
            {
                return Kies.Common.MDG.FILETYPE.FILE_ASF;
            }
            if (extension.ToLower() == "wmv")
            {
                return Kies.Common.MDG.FILETYPE.FILE_WMV;
            }
            if (extension.ToLower() == "3gp")
            {
                return Kies.Common.MDG.FILETYPE.FILE_3GP;
            }
            if (extension.ToLower() == "k3g")
            {
                return Kies.Common.MDG.FILETYPE.FILE_3GPP;
            }
            if (extension.ToLower() == "3ga")
            {
                return Kies.Common.MDG.FILETYPE.FILE_3GA;
            }
            if (extension.ToLower() == "amr")
            {
                return Kies.Common.MDG.FILETYPE.FILE_AMR;
            }
            if (extension.ToLower() == "imy")
            {
                return Kies.Common.MDG.FILETYPE.FILE_IMY;
            }
            if (extension.ToLower() == "pic")
            {
                return Kies.Common.MDG.FILETYPE.FILE_PIC;
            }
            if (extension.ToLower() == "swf")
            {
                return Kies.Common.MDG.FILETYPE.FILE_SWF;
            }
            if (extension.ToLower() == "mpg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MPG;
            }
            if (extension.ToLower() == "jpeg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_JPEG;
            }

            // Whole-name tests: "pb.bk" gives FILE_PHONEBOOK and "cal.bk" gives FILE_SCHEDULE.
            // They are reached because no extension test checks "bk".
            if (path.ToLower() == "pb.bk")
            {
                return Kies.Common.MDG.FILETYPE.FILE_PHONEBOOK;
            }
            if (path.ToLower() == "cal.bk")
            {
                return Kies.Common.MDG.FILETYPE.FILE_SCHEDULE;
            }
            if (path.ToLower() == "configuration.bk")
            {
                return Kies.Common.MDG.FILETYPE.FILE_CONFIGURATION;
            }
            if (path.ToLower() == "bookmark.bk")
            {
                return Kies.Common.MDG.FILETYPE.FILE_BOOKMARK;
            }

            // Anything else, including a "bk" file with another name, is FILE_UNKNOWN.
            // AddTrasnferTarget stores this value as the item's FileType.
            return Kies.Common.MDG.FILETYPE.FILE_UNKNOWN;
        }

        /// <summary>
        /// Applies the same table to a plain string. The whole-name tests match only a bare file
        /// name: "pb.bk" gives FILE_PHONEBOOK, but "x\pb.bk" falls through to FILE_UNKNOWN.
        /// </summary>
        public Kies.Common.MDG.FILETYPE GetFileExtention(string item)
        {

            string path = item;
            string extension = System.IO.Path.GetExtension(path).TrimStart('.');

            if (extension.ToLower() == "jpg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_JPG;
            }
            if (extension.ToLower() == "gif")
            {
                return Kies.Common.MDG.FILETYPE.FILE_GIF;
            }
            if (extension.ToLower() == "bmp")
            {
                return Kies.Common.MDG.FILETYPE.FILE_BMP;
            }
            if (extension.ToLower() == "wbmp")
            {
                return Kies.Common.MDG.FILETYPE.FILE_WBMP;
            }
            if (extension.ToLower() == "png")
            {
                return Kies.Common.MDG.FILETYPE.FILE_PNG;
            }
            if (extension.ToLower() == "tif")
            {
                return Kies.Common.MDG.FILETYPE.FILE_TIF;
            }
            if (extension.ToLower() == "mp3")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MP3;
            }
            if (extension.ToLower() == "aac")
            {
                return Kies.Common.MDG.FILETYPE.FILE_AAC;
            }
            if (extension.ToLower() == "amr")
            {
                return Kies.Common.MDG.FILETYPE.FILE_AMR;
            }
            if (extension.ToLower() == "m4a")
            {
                return Kies.Common.MDG.FILETYPE.FILE_M4A;
            }
            if (extension.ToLower() == "wav")
            {
                return Kies.Common.MDG.FILETYPE.FILE_WAV;
            }
            if (extension.ToLower() == "wma")
            {
                return Kies.Common.MDG.FILETYPE.FILE_WMA;
            }
            if (extension.ToLower() == "ogg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_OGA;
            }
            if (extension.ToLower() == "mid")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MID;
            }
            if (extension.ToLower() == "mmf")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MMF;
            }
            if (extension.ToLower() == "qcp")
            {
                return Kies.Common.MDG.FILETYPE.FILE_QCP;
            }
            if (extension.ToLower() == "ma2")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA2;
            }
            if (extension.ToLower() == "ma3")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA3;
            }
            if (extension.ToLower() == "ma4")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA4;
            }
            if (extension.ToLower() == "ma5")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA5;
            }
            if (extension.ToLower() == "ma7")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MA7;
            }
            if (extension.ToLower() == "mp4")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MP4;
            }
            if (extension.ToLower() == "m4v")
            {
                return Kies.Common.MDG.FILETYPE.FILE_M4V;
            }
            if (extension.ToLower() == "avi")
            {
                return Kies.Common.MDG.FILETYPE.FILE_AVI;
            }
            if (extension.ToLower() == "mpg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MPG;
            }
            if (extension.ToLower() == "dixx")
            {
                return Kies.Common.MDG.FILETYPE.FILE_DIVX;
            }
            if (extension.ToLower() == "asf")
            {
                return Kies.Common.MDG.FILETYPE.FILE_ASF;
            }
            if (extension.ToLower() == "wmv")
            {
                return Kies.Common.MDG.FILETYPE.FILE_WMV;
            }
            if (extension.ToLower() == "3gp")
            {
                return Kies.Common.MDG.FILETYPE.FILE_3GP;
            }
            if (extension.ToLower() == "k3g")
            {
                return Kies.Common.MDG.FILETYPE.FILE_3GPP;
            }
            if (extension.ToLower() == "3ga")
            {
                return Kies.Common.MDG.FILETYPE.FILE_3GA;
            }
            if (extension.ToLower() == "amr")
            {
                return Kies.Common.MDG.FILETYPE.FILE_AMR;
            }
            if (extension.ToLower() == "imy")
            {
                return Kies.Common.MDG.FILETYPE.FILE_IMY;
            }
            if (extension.ToLower() == "pic")
            {
                return Kies.Common.MDG.FILETYPE.FILE_PIC;
            }
            if (extension.ToLower() == "swf")
            {
                return Kies.Common.MDG.FILETYPE.FILE_SWF;
            }
            if (extension.ToLower() == "mpg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_MPG;
            }
            if (extension.ToLower() == "jpeg")
            {
                return Kies.Common.MDG.FILETYPE.FILE_JPEG;
            }

            if (path.ToLower() == "pb.bk")
            {
                return Kies.Common.MDG.FILETYPE.FILE_PHONEBOOK;
            }
            if (path.ToLower() == "cal.bk")
            {
                return Kies.Common.MDG.FILETYPE.FILE_SCHEDULE;
            }
            if (path.ToLower() == "bookmark.bk")
            {
                return Kies.Common.MDG.FILETYPE.FILE_BOOKMARK;
            }
            if (path.ToLower() == "configuration.bk")
            {
                return Kies.Common.MDG.FILETYPE.FILE_CONFIGURATION;
            }

            // file이 다른형태
            return Kies.Common.MDG.FILETYPE.FILE_UNKNOWN;
        }

        /// <summary>
        /// Appends one local file to _backupFile: a text header for .dat files, followed by the
        /// file's bytes.
        /// </summary>
        private void WriteFileStream(string path)
        {
            string strHeader = null;

            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open);

            if (System.IO.Path.GetExtension(path).ToLower() == ".dat")
            {
                // The header is "[NOMED]" plus the file length, padded with 'X' to 20 characters.
                // A 1234-byte file gives "[NOMED]1234" followed by nine X characters.
                strHeader = string.Format("[NOMED]{0}", fs.Length);
                strHeader = strHeader.PadRight(20, 'X');

            }

            // For other extensions strHeader stays null, and Write(string) writes nothing, so no
            // header comes before the bytes.
            System.IO.StreamWriter writeHeader = new System.IO.StreamWriter(_backupFile, System.Text.Encoding.UTF8);
            writeHeader.Write(strHeader);
            writeHeader.Flush();
            writeHeader.Close();

            byte[] bytesInStream = new byte[fs.Length];
            // The whole file is read into one buffer sized by its length before it is appended.
            fs.Read(bytesInStream, 0, (int)fs.Length);
            fs.Close();
            _backupFile.Write(bytesInStream, 0, bytesInStream.Length);
        }

        /// <summary>
        /// 해당한 폴더내의 파일과 폴더를 삭제
        /// </summary>
        /// <param name="strPath">폴더 경로</param>
        public bool DeleteFolder(string strPath)
        {
            try
            {
                if (System.IO.Directory.Exists(strPath))
                {
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(strPath);
                    // Searches every subfolder so that attributes are cleared on all files before
                    // the recursive delete.
                    System.IO.FileInfo[] files = di.GetFiles("*.*", System.IO.SearchOption.AllDirectories);
                    foreach (System.IO.FileInfo file in files)
                        file.Attributes = System.IO.FileAttributes.Normal;

                    System.IO.Directory.Delete(strPath, true);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Updates the status display while a file job runs. Jobs run in the order configuration,
        /// bookmark, music, photo, video, so the branch for the current file's category marks every
        /// earlier category Success and its own Transfer.
        /// </summary>
        void Transfer_ProgressEvent(object sender, CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs e)
        {
            // The type comes from the display name through GetFileType. A bookmark or
            // configuration file is therefore recognized by those words in its name when its
            // extension matches no media test.
            if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_CONFIGURATION)
            {
                CurrentFileItem.BackupContents[5].State = BackupState.Transfer;
                ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.BNR_TRANSFER_CONFIGURATION;
                OnPropertyChanged("DisplayState");
            }
            else if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_BOOKMARK)
            {
                CurrentFileItem.BackupContents[5].State = BackupState.Success;
                CurrentFileItem.BackupContents[6].State = BackupState.Transfer;
                ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.BNR_TRANSFER_BOOKMARK;
                OnPropertyChanged("DisplayState");
            }
            else if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_MUSIC)
            {
                CurrentFileItem.BackupContents[5].State = BackupState.Success;
                CurrentFileItem.BackupContents[6].State = BackupState.Success;
                CurrentFileItem.BackupContents[7].State = BackupState.Transfer;
                ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_MUSIC;
                OnPropertyChanged("DisplayState");
            }
            else if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_PHOTO)
            {
                CurrentFileItem.BackupContents[5].State = BackupState.Success;
                CurrentFileItem.BackupContents[6].State = BackupState.Success;
                CurrentFileItem.BackupContents[7].State = BackupState.Success;
                CurrentFileItem.BackupContents[8].State = BackupState.Transfer;
                ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_PHOTO;
                OnPropertyChanged("DisplayState");
            }
            else if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_VIDEO)
            {
                CurrentFileItem.BackupContents[5].State = BackupState.Success;
                CurrentFileItem.BackupContents[6].State = BackupState.Success;
                CurrentFileItem.BackupContents[7].State = BackupState.Success;
                CurrentFileItem.BackupContents[8].State = BackupState.Success;
                CurrentFileItem.BackupContents[9].State = BackupState.Transfer;
                ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_VIDEO;
                OnPropertyChanged("DisplayState");
            }

            // The percentage maps jobs begun onto the range 40 to 100 with integer math: with 3 of
            // 10 begun it is 40 + 180/10 = 58, and once the last of 10 has begun it reads 100.
            ui_PrgTransfer.Value = (40 + _currentCnt * 60 / _transferItems.Count);
            string strPer = string.Format("{0}%", (40 + (_currentCnt * 60 / _transferItems.Count)));
            ui_tbkProgress.Text = strPer;
        }

        /// <summary>
        /// Called as folder listings report back. If the listing is complete and has children,
        /// SearchTargetItem queues files and requests subfolder listings. When the last outstanding
        /// listing is accounted for, queued items are sorted into per-category buckets, the queue
        /// is rebuilt in a fixed order, and the first job is started.
        /// </summary>
        public void CheckListing(SearchBackupItem item)
        {
            
            if (item._isListingComplete && item._currentItem.ChildList.Count > 0)
            {
                // SearchTargetItem raises _currentCallCount for each subfolder before the
                // decrement below, so the count cannot reach zero while child listings are still
                // pending.
                SearchTargetItem(item);
            }

            _currentCallCount--;

            if (_currentCallCount == 0)
            {
                bool isListingCompleteAll = true;
                // Any listing that is still incomplete blocks the start of the copy jobs below.
                foreach (SearchBackupItem searchItem in _searchList)
                {
                    if (searchItem._isListingComplete == false)
                    {
                        isListingCompleteAll = false;
                        break;
                    }
                }

                // Items are kept only if their category is checked; items of any other type are
                // dropped when the queue is rebuilt.
                foreach (TransferItem transItem in _transferItems)
                {
                    if (GetMediaType(GetFileType(transItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_MUSIC)
                    {
                        if (ui_chbBackupSelectorMusic.IsChecked == true)
                        {
                            bool bDuplicated = false;

                            foreach (TransferItem item_music in TransferItemsMusic)
                            {
                                if (item_music.fileobj.FullPath == transItem.fileobj.FullPath)
                                {
                                    bDuplicated = true;
                                }
                            }

                            if (bDuplicated == false)
                                TransferItemsMusic.Add(transItem);
                        }
                    }
                    if (GetMediaType(GetFileType(transItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_PHOTO)
                    {
                        if (ui_chbBackupSelectorPhoto.IsChecked == true)
                        {
                            bool bDuplicated = false;

                            foreach (TransferItem item_photo in TransferItemsPhoto)
                            {
                                if (item_photo.fileobj.FullPath == transItem.fileobj.FullPath)
                                {
                                    bDuplicated = true;
                                }
                            }

                            if (bDuplicated == false)
                                TransferItemsPhoto.Add(transItem);
                        }
                    }
                    if (GetMediaType(GetFileType(transItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_VIDEO)
                    {
                        if (ui_chbBackupSelectorVideo.IsChecked == true)
                        {
                            bool bDuplicated = false;

                            foreach (TransferItem item_video in TransferItemsVideo)
                            {
                                if (item_video.fileobj.FullPath == transItem.fileobj.FullPath)
                                {
                                    bDuplicated = true;
                                }
                            }

                            if (bDuplicated == false)
                                TransferItemsVideo.Add(transItem);
                        }
                    }
                    if (GetMediaType(GetFileType(transItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_BOOKMARK)
                    {
                        if (ui_chbBackupSelectorBookmark.IsChecked == true)
                        {
                            TransferItemsBookmark.Add(transItem);
                        }
                    }
                    if (GetMediaType(GetFileType(transItem.fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_CONFIGURATION)
                    {
                        if (ui_chbBackupSelectorConfiguration.IsChecked == true)
                        {
                            TransferItemsConfig.Add(transItem);
                        }
                    }
                }

                // Rebuilt in the order configuration, bookmark, music, photo, video.
                // Transfer_ProgressEvent's status cascade and Transfer_JobEnd's final marking rely
                // on this order.
                _transferItems.Clear();

                foreach (TransferItem transferItem in TransferItemsConfig)
                {
                    _transferItems.Add(transferItem);
                }

                foreach (TransferItem transferItem in TransferItemsBookmark)
                {
                    _transferItems.Add(transferItem);
                }

                foreach (TransferItem transferItem in TransferItemsMusic)
                {
                    _transferItems.Add(transferItem);
                }

                foreach (TransferItem transferItem in TransferItemsPhoto)
                {
                    _transferItems.Add(transferItem);
                }

                foreach (TransferItem transferItem in TransferItemsVideo)
                {
                    _transferItems.Add(transferItem);
                }
                
                if (_transferItems.Count > 0)
                {
                    // Starts only the first job, and only if every listing completed and nothing
                    // has begun yet. Transfer_JobEnd starts each following job.
                    if (isListingCompleteAll && _currentCnt == 0)
                    {
                        if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_BOOKMARK)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.BNR_TRANSFER_BOOKMARK;
                        }
                        else if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_CONFIGURATION)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.BNR_TRANSFER_CONFIGURATION;
                        }
                        else if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_MUSIC)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_MUSIC;
                        }
                        else if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_VIDEO)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_VIDEO;
                        }
                        else if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_PHOTO)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_PHOTO;
                        }
                        CurrentTransferItem = _transferItems[_currentCnt];
                        // _currentCnt is incremented in the same expression, so this job already
                        // counts as begun.
                        _transferItems[_currentCnt++].filejob.Begin();
                        return;
                    }
                }

                // Reached with an empty queue, an incomplete listing, or a job already begun. The
                // wizard advances, and music, photo and video are marked failed after the redraw.
                SetNextStep();
                SetCurrentStep();
                CurrentFileItem.BackupContents[7].State = BackupState.Failed;
                CurrentFileItem.BackupContents[8].State = BackupState.Failed;
                CurrentFileItem.BackupContents[9].State = BackupState.Failed;
            }
        }


        /// <summary>
        /// Chains the copy jobs: when a job ends, the next queued job begins. After the last one,
        /// the package is written on the UI thread, the service session is closed, staging files
        /// are removed and the wizard moves to step 4.
        /// </summary>
        void Transfer_JobEnd(object sender, CalleVex.Common.Interfaces.FileService.JobEndEventArgs e)
        {
            // Error codes at or above FileOverwriteProhibited count as failure and mark
            // configuration through video failed. The chain still goes on to the next file.
            if (e.JobInfo.Error >= CalleVex.Common.Interfaces.FileService.FileSystemErrorCode.FileOverwriteProhibited)
            {
                CurrentFileItem.BackupContents[5].State = BackupState.Failed;
                CurrentFileItem.BackupContents[6].State = BackupState.Failed;
                CurrentFileItem.BackupContents[7].State = BackupState.Failed;
                CurrentFileItem.BackupContents[8].State = BackupState.Failed;
                CurrentFileItem.BackupContents[9].State = BackupState.Failed;
                OnPropertyChanged("DisplayState");
            }

            // Jobs run strictly one after another, because only this handler begins the next one.
            if (_currentCnt < _transferItems.Count)
            {
                CurrentTransferItem = _transferItems[_currentCnt];
                _transferItems[_currentCnt++].filejob.Begin();
                return;
            }
            else
            {
                CurrentFileItem.BackupContents[7].State = BackupState.Success;
                CurrentFileItem.BackupContents[8].State = BackupState.Success;
                CurrentFileItem.BackupContents[9].State = BackupState.Success;
                OnPropertyChanged("DisplayState");
                // The remaining work touches controls, so it runs through the dispatcher. The
                // lambda captures e, so its error is tested again there.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                delegate()
                {
                    // Set only now, after every copy has been placed, so it affects only later
                    // GetUploadPath calls.
                    _currentFileName = GetFileName();
                    MakeSBUFile(_transferItems);
                    _BackupRestore.BackupFinish();
                    _BackupRestore.DeInit();
                    // Only the first connection in the parent list with COM mode is reported to
                    // the file service as disconnected.
                    foreach (CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection con in tempDeviceConnection.Parent.DeviceConnectionList)
                    {
                        if (con.ConnectionMode == (CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.COM))
                        {
                            Services.FileServiceImpl.FileService_.NotifyDeviceDisconnectedStatus(con.DeviceConnectionID, con.HarewareIndex);
                            break;
                        }
                    }
                    tempDeviceConnection.EndOperation((CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionOperation.Backup));
                    
                    // Only the last job's error is tested, so these five entries end as Success
                    // whenever the final copy succeeded.
                    if (e.JobInfo.Error < CalleVex.Common.Interfaces.FileService.FileSystemErrorCode.FileOverwriteProhibited)
                    {
                        CurrentFileItem.BackupContents[5].State = BackupState.Success;
                        CurrentFileItem.BackupContents[6].State = BackupState.Success;
                        CurrentFileItem.BackupContents[7].State = BackupState.Success;
                        CurrentFileItem.BackupContents[8].State = BackupState.Success;
                        CurrentFileItem.BackupContents[9].State = BackupState.Success;
                    }
                   
                    OnPropertyChanged("DisplayState");
                    // Staging files are removed only after MakeSBUFile has read them.
                    DeleteFolder(_tempWorkingPath);
                    try
                    {
                        if(System.IO.File.Exists(phonebookPath))
                        {
                            System.IO.File.Delete(phonebookPath);
                        }
                        if(System.IO.File.Exists(groupPath))
                        {
                            System.IO.File.Delete(groupPath);
                        }
                    }
                    catch (Exception)
                    {                      
                        
                    }
                    _transferItems.Clear();
                    // MakeSBUFile already moved to step 4, so SetNextStep returns there and
                    // SetCurrentStep draws the completion page.
                    SetNextStep();
                    SetCurrentStep();
                 }
                 ));
            }

        }

        /// <summary>
        /// Walks the children of one listed folder. Subfolders become new SearchBackupItem entries
        /// whose listings are requested after the walk. Files whose extension is in _fileExts are
        /// queued for copying into a staging folder built from the parent's folderName.
        /// </summary>
        public void SearchTargetItem(SearchBackupItem item)
        {
            List<SearchBackupItem> _itemList = new List<SearchBackupItem>();
            foreach (CalleVex.Common.Interfaces.FileService.IFileSystemObject_ obj in item._currentItem.ChildList)
            {
                if ((obj as CalleVex.Services.FileServiceImpl.DeviceFolder_) != null)
                {
                    SearchBackupItem _searchItem = new SearchBackupItem(this);
                    _searchItem._currentItem = obj as CalleVex.Common.Interfaces.FileService.IFolder_;
                   
                    string[] driveName = item.folderName.Split(':');
                    // Keeps the parent's volume prefix and replaces the rest with the child's path
                    // from its first backslash. Parent "Internal:/Media" with child FullPath
                    // "X\Media\Pics" gives "Internal:\Media\Pics".
                    _searchItem.folderName = driveName[0] + ":" + obj.FullPath.Substring(obj.FullPath.IndexOf('\\'));
                    _itemList.Add(_searchItem);
                    // Counted here, before CheckListing decrements for the parent, so the
                    // outstanding count stays above zero.
                    _currentCallCount++;
                }
                else
                {
                    // The text after the last dot, lower-cased, is searched for as a substring of
                    // the lower-cased extension list.
                    if (_fileExts.ToLower().Contains(obj.FullPath.Substring(obj.FullPath.LastIndexOf('.') + 1).ToLower()))
                    {
                        // The staging folder is chosen from the file's own extension and the
                        // parent folder's name.
                        AddTrasnferTarget(obj, GetUploadPath(GetMediaType(GetFileExtention(obj)), item.folderName));
                        
                    }
                }
            }

            foreach (SearchBackupItem item_TargetItem in _itemList)
            {
                // Added to _searchList before the listing starts, so CheckListing's completeness
                // scan covers it.
                _searchList.Add(item_TargetItem);
                item_TargetItem.CallListing();
            }
            _itemList.Clear();
        }

        /// <summary>
        /// A modem error code before step 4 is treated as a lost device and ends the dialog after a
        /// warning. After completion it is ignored.
        /// </summary>
        void OpenStateEvent(object sender, CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionEventArgs e)
        {
            if (currentStep != TransferStep.Step4 &&
                e.ErrorCode == CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionErrorCode.Modem)
            {
                Disconnected();
            }

        }

        private void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
        }

        private void AddStorageName()
        {
            CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo profileInfo = DeviceConnection.GetDeviceProfileInfo() as CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo;
            if (profileInfo._DefaultFolder.Count > 0)
            {
                string storageName = profileInfo._DefaultFolder[0].FolderName;
                storageName = storageName.Insert(0, " (");
                storageName += ")";
            }
        }

        private void CreateCompleteFile()
        {
        }

        private void SetActivaeGrid(PageLevel page)
        {
        }

        /// <summary>
        /// Builds a default package path from the current local time as yyyyMMddTHHmmss.sbu inside
        /// _workingPath, adding the separator itself. At 14:05:09 the name ends in "T140509.sbu".
        /// </summary>
        private string GetFileName()
        {
            string fileName = null;

            System.DateTime currentTime = System.DateTime.Now;
   
            fileName = string.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}{5:D2}.sbu", currentTime.Year, currentTime.Month, currentTime.Day,
                currentTime.Hour, currentTime.Minute, currentTime.Second);

            return _workingPath + @"\" + fileName;
        }

        /// <summary>
        /// Path used when the package is written. It appends the name to _workingPath with no
        /// separator, so _workingPath must end with a backslash, as the start click leaves it.
        /// Without a user name the timestamp has no seconds, so two backups in the same minute get
        /// the same name.
        /// </summary>
        private string GetFileNameSBU()
        {
            if (_userfilename == null)
            {
                string fileName = null;
                System.DateTime currentTime = System.DateTime.Now;
      
                fileName = string.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}.sbu", currentTime.Year, currentTime.Month, currentTime.Day,
                    currentTime.Hour, currentTime.Minute);

                return _workingPath + fileName;
            }
            else
            {
                return _workingPath + _userfilename;
            }
            
        }


        /// <summary>
        /// Kills every process whose upper-cased name is DEVICEDATASERVICE. A process that cannot
        /// be killed is skipped.
        /// </summary>
        private void KillService(bool isProcessOnly)
        {
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();

            foreach (System.Diagnostics.Process p in processes)
            {
                if (p.ProcessName.ToUpper() == "DEVICEDATASERVICE")
                {
                    try
                    {
                        p.Kill();
                    }
                    catch (System.Exception)
                    {                    	
                    }
                }
            }
        }

        /// <summary>
        /// De-initializes any service instance that exists, tested by null rather than by the init
        /// flags, then kills the service processes.
        /// </summary>
        private void KillService()
        {
            if (_BackupRestore != null)
            {
                _BackupRestore.DeInit();
                isInitBnR = false;
            }

            if (_BackupRestorePhonebook != null)
            {
                _BackupRestorePhonebook.DeInitPhonebook();
                isInitPB = false;
            }

            KillService(false);
        }


        /// <summary>
        /// Starts step 3. It builds the category mask, marks the first chosen category Transfer,
        /// and creates and initializes the main service once, counting a Backup operation on
        /// tempDeviceConnection. It then asks the service to back up the chosen categories. Service
        /// and file job events drive the rest of the run.
        /// </summary>
        private void BackupStart()
        {
            try
            {

                CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent content = GetBackupContents();
                AnimateCategory(content, BackupState.Transfer);
                if (isInitBnR == false)
                {
                    _BackupRestore = new CalleVex.Services.DeviceDataServiceImpl.BackupRestoreObex();
                    _BackupRestore.BackupRestoreEvent += new EventHandler<CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreEventArgs>(BackupRestoreEvent);
                    _BackupRestore.Init(DeviceConnection, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup);
                    // Paired with the EndOperation calls made on completion and in DeInitService.
                    tempDeviceConnection.StartOperation((CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionOperation.Backup));
                    isInitBnR = true;
                }

                CustomBackupStart();
            }
            catch (Exception ex)
            {
                // A failure only shows a message; the wizard stays at step 3 with no job running.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sets uBackupFlagBit from the configuration and bookmark boxes alone, adding 1 and 2
        /// respectively, and returns whether either was checked. Any mask GetBackupContents built
        /// is discarded.
        /// </summary>
        public bool BackupObexCommand()
        {
            bool retVal = false;
            uBackupFlagBit = 0;
            if (ui_chbBackupSelectorConfiguration.IsChecked == true)
            {
                uBackupFlagBit += 1;
                retVal = true;
            }
            if (ui_chbBackupSelectorBookmark.IsChecked == true)
            {
                uBackupFlagBit += 2;
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Records the phonebook service's output files as SBU blocks and moves the progress bar to
        /// 20%. A message with fewer than two ';'-separated parts is ignored.
        /// </summary>
        public void PhonebookUpload(string path)
        {
            
            string[] array = path.Split(';');

            if (array.Count() < 2)
            {
                return;
            }

            GroupBlock.eDataType = Kies.Common.MDG.DATATYPE.DATA_MEM;
            GroupBlock.strBlockPath = array[1];
            GroupBlock.strTitle = "Group";
            GroupBlock.strVersion = "v1.0";
            // Kept so the local files can be deleted after the package is written or on cancel.
            groupPath = array[1];

            PhonebookBlock.eDataType = Kies.Common.MDG.DATATYPE.DATA_MEM;
            PhonebookBlock.strBlockPath = array[2];
            PhonebookBlock.strTitle = "Phonebook";
            PhonebookBlock.strVersion = "v1.0";

            phonebookPath = array[2];

            // 20% marks the end of the phonebook stage; the file stage reports from 40%.
            ui_PrgTransfer.Value = 20;
            ui_tbkProgress.Text = "20%";
        }

        /// <summary>
        /// Requires _BackupRestore to be initialized; callers create it first.
        /// </summary>
        public void CustomBackupStart()
        {
            _BackupRestore.BackupStart(uBackupFlagBit);
        }

        /// <summary>
        /// Creates a copy job from a device object to a staging folder without starting it. Upload,
        /// CheckListing or Transfer_JobEnd starts it later, one job at a time. Its progress and end
        /// events feed the transfer display and the job chain.
        /// </summary>
        public void AddTrasnferTarget(CalleVex.Common.Interfaces.FileService.IFileSystemObject_ fileobj, CalleVex.Common.Interfaces.FileService.IFolder_ uploadTargetFolder)
        {
            CalleVex.Common.Interfaces.FileService.IFileJob_ filejob = new CalleVex.Services.FileServiceImpl.FileJob_();
            fileobj.CopyTo(uploadTargetFolder, ref filejob);
            filejob.ProgressChanged += new EventHandler<CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs>(Transfer_ProgressEvent);
            filejob.JobEnd += new EventHandler<CalleVex.Common.Interfaces.FileService.JobEndEventArgs>(Transfer_JobEnd);
            TransferItem item = new TransferItem();
            item.filejob = filejob;
            item.fileobj = fileobj;
            // MakeSBUFile builds each entry's local path from UploadPath and the file name.
            item.UploadPath = uploadTargetFolder.FullPath;
            item.FileType = (int)GetFileExtention(fileobj);
            _transferItems.Add(item);
        }

        /// <summary>
        /// Starts the file phase. For each profile target folder whose category is checked, it
        /// looks up the device object: a file is queued for copying directly, and a folder is
        /// listed asynchronously. If nothing needs listing, the first queued job starts here; if
        /// nothing was queued, the media categories are marked failed and the wizard advances.
        /// </summary>
        public void Upload()
        {
            CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo profileInfo = DeviceConnection.GetDeviceProfileInfo() as CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo;
            // A profile without target folders closes the dialog.
            if (profileInfo._BackupRestoreTargetPath.Count <= 0)
            {
                CloseWindow();
                return;
            }

            try
            {
                // Clears cached device listings so that the lookups below see the device's current
                // state.
                CalleVex.Services.FileServiceImpl.FileService_.RemoveCache(DeviceConnection);

                int cnt = 0;
                int cntTemp;
                foreach (CalleVex.Common.Interfaces.DeviceManagement.BnRTargetFolders folderItem in profileInfo._BackupRestoreTargetPath)
                {
                        // Extensions are collected from media folders even when that media box is
                        // unchecked.
                        if (folderItem.Contents.ToLower().Contains("music") ||
                            folderItem.Contents.ToLower().Contains("video") ||
                            folderItem.Contents.ToLower().Contains("photo"))
                        {
                            foreach (string ext in folderItem.FileExt)
                            {
                                _fileExts = _fileExts + ext + ";";
                            }
                        }
                        for (cntTemp = 0; cntTemp < cnt; cntTemp++)
                        {
                            if ((profileInfo._BackupRestoreTargetPath[cntTemp].FolderName == folderItem.FolderName) && folderItem.FileName == "*")
                            {
                                break;
                            }
                        }
                        cnt++;
                        if (IsBackupItem(folderItem.Contents))
                        {
                            string targetPath = GetTargetPath(folderItem.FolderName);
                            // A specific FileName narrows the target to one file; "*", empty or
                            // null keep the whole folder.
                            if (folderItem.FileName != null && folderItem.FileName != "*" && folderItem.FileName != "")
                            {
                                targetPath = targetPath + "\\" + folderItem.FileName;
                            }

                            CalleVex.Common.Interfaces.FileService.IFileSystemObject_ item = null;
                            // Up to five attempts, clearing the cache and waiting one second after
                            // each miss, so an absent path costs about five seconds.
                            for (int i = 0; i < 5; i++)
                            {
                                item = CalleVex.Services.FileServiceImpl.FileService_.GetFileSystemObject(DeviceConnection, targetPath);

                                if (item != null) // device or system memory check
                                    break;

                                CalleVex.Services.FileServiceImpl.FileService_.RemoveCache(DeviceConnection);
                                System.Threading.Thread.Sleep(1000);
                            }

                            if (item != null)
                            {
                                // Files go straight into the queue; anything else is treated as a
                                // folder and listed later.
                                if (item as CalleVex.Services.FileServiceImpl.DeviceFile_ != null)
                                {
                                    // File targets keep the profile folder name to build their
                                    // staging path.
                                    AddTrasnferTarget(item, GetUploadPath(GetMediaType(GetFileExtention(item)), folderItem.FolderName));
                                }
                                else
                                {
                                    SearchBackupItem _searchItem = new SearchBackupItem(this);
                                    // Listing begins only after every profile folder has been
                                    // examined.
                                    _searchItem._currentItem = item as CalleVex.Common.Interfaces.FileService.IFolder_;
                                    _searchItem.folderName = folderItem.FolderName;
                                    _searchList.Add(_searchItem);
                                }
                            }
                        }
                }

                if (_searchList.Count > 0)
                {
                    // Each folder raises the outstanding count just before its listing is
                    // requested, and CheckListing lowers it.
                    foreach (SearchBackupItem item in _searchList)
                    {
                        _currentCallCount++;
                        item.CallListing();
                    }
                }
                else
                {
                    // Nothing was found at all, so configuration through video fail and the wizard
                    // advances.
                    if (_transferItems.Count == 0)
                    {  
                        CurrentFileItem.BackupContents[5].State = BackupState.Failed;
                        CurrentFileItem.BackupContents[6].State = BackupState.Failed;
                        CurrentFileItem.BackupContents[7].State = BackupState.Failed;
                        CurrentFileItem.BackupContents[8].State = BackupState.Failed;
                        CurrentFileItem.BackupContents[9].State = BackupState.Failed;

                        SetNextStep();
                        SetCurrentStep();
                    }
                    // Starts only the first queued job, at index _currentCnt (zero at this point
                    // in a fresh run), and labels its category. Transfer_JobEnd starts the rest.
                    foreach (TransferItem item in _transferItems)
                    {
                        if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_BOOKMARK)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.BNR_TRANSFER_BOOKMARK;
                        }
                        else if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_CONFIGURATION)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.BNR_TRANSFER_CONFIGURATION;
                        }
                        else if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_MUSIC)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_MUSIC;
                        }
                        else if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_VIDEO)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_VIDEO;
                        }
                        else if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName)) == Kies.Common.MDG.MEDIATYPE.MEDIA_PHOTO)
                        {
                            ui_tbkTransferItem.Text = CalleVex.Common.Resources.Res.MDG_TRANSFERING_PHOTO;
                        }
                        CurrentTransferItem = item;
                        // Counted as begun before Begin is called, matching the increment in
                        // Transfer_JobEnd.
                        _currentCnt++;
                        item.filejob.Begin();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from lookups or job starts only show a message, and the wizard stays
                // where it is.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of a content name. "music" in lower case returns MEDIA_NONE,
        /// like any unknown name.
        /// </summary>
        public Kies.Common.MDG.MEDIATYPE StringToMediaType(string strContent)
        {
            if(strContent == "Bookmark")
            {
                return Kies.Common.MDG.MEDIATYPE.MEDIA_BOOKMARK;
            }
            else if(strContent == "Configuration")
            {
                return Kies.Common.MDG.MEDIATYPE.MEDIA_CONFIGURATION;
            }
            else if(strContent == "Music")
            {
                return Kies.Common.MDG.MEDIATYPE.MEDIA_MUSIC;
            }
            else if(strContent == "Photo")
            {
                return Kies.Common.MDG.MEDIATYPE.MEDIA_PHOTO;
            }
            else if(strContent == "Video")
            {
                return Kies.Common.MDG.MEDIATYPE.MEDIA_VIDEO;
            }
            else
            {
                return Kies.Common.MDG.MEDIATYPE.MEDIA_NONE;
            }
        }

        /// <summary>
        /// Returns true when the name contains "." followed by any of the folder's extensions
        /// anywhere in it, so "a.mp3.txt" matches "mp3". The test is case-sensitive.
        /// </summary>
        public bool CheckFileExtention(CalleVex.Common.Interfaces.DeviceManagement.BnRTargetFolders folderItem, string filename)
        {
             foreach (string ext in folderItem.FileExt)
             {
                 if (filename.Contains("." + ext))
                 {
                     return true;
                 }
             }
             return false;
        }

        #region Click Events
        private void CancelBackup()
        {

        }

        /// <summary>
        /// Returns false when drive C has less than 524288000 bytes (500 MiB) free.
        /// </summary>
        private bool CheckHddDisk()
        {
            System.IO.DriveInfo info = new System.IO.DriveInfo("C");
            {
                if (info.AvailableFreeSpace < 524288000)// 500MB
                {
                    return false;
                }
            }

            return true;
        }

        private void ui_btnAccept_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Ensures a main service instance exists so that BackupCancel can be sent even before a
        /// backup began, then closes the dialog. No event handler is attached to an instance
        /// created here.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (isInitBnR == false)
            {
                _BackupRestore = new CalleVex.Services.DeviceDataServiceImpl.BackupRestoreObex();
                _BackupRestore.Init(DeviceConnection, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreMode.ModeBackup);

                isInitBnR = true;
            }
            _BackupRestore.BackupCancel();
            CloseWindow();
        }

        #endregion Click Events

        public void subFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            CloseWindow();
        }

        /// <summary>
        /// Shared exit path. It releases services and Backup operations, detaches from the
        /// connection, closes the enclosing SubFrame if one is found among the ancestors, and tells
        /// the phonebook widget that backup and restore ended. Any exception is shown rather than
        /// thrown.
        /// </summary>
        private void CloseWindow()
        {
            try
            {
                DeInitService();
                DeviceConnection.OpenStateEvent -= new EventHandler<CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionEventArgs>(OpenStateEvent);
                // Found by walking up the visual tree; when the control is hosted elsewhere,
                // nothing is closed.
                SubFrame sf = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                if (sf != null)
                {
                    sf.Close();
                }
                // Sent even when no SubFrame was found.
                Events.PopupBackupRestoreWidget fbSms = new CalleVex.UI.Events.PopupBackupRestoreWidget();
                fbSms.Destination = CalleVex.UI.Events.WidgetEventDestination.Widget_PhoneBook;
                fbSms.EventName =CalleVex.UI.Events.WidgetEventName.EndPhonebookBnR;
                CalleVex.UI.Events.WidgetEventAgent.CallEvent(this, fbSms);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sets the state of the entry for a single category value. Any other value, such as All or
        /// a combination, falls to default and changes nothing.
        /// </summary>
        public void AnimateCategory(CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent Category, BackupState State)
        {
            switch (Category)
            {
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHONEBOOK):
                    {
                        CurrentFileItem.BackupContents[0].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CALENDAR):
                    {
                        CurrentFileItem.BackupContents[1].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_SMS):
                    {
                        CurrentFileItem.BackupContents[2].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MMS):
                    {
                        CurrentFileItem.BackupContents[3].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MEMO):
                    {
                        CurrentFileItem.BackupContents[4].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CONFIGURATION):
                    {
                        CurrentFileItem.BackupContents[5].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_BOOKMARK):
                    {
                        CurrentFileItem.BackupContents[6].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MUSIC):
                    {
                        CurrentFileItem.BackupContents[7].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHOTO):
                    {
                        CurrentFileItem.BackupContents[8].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_VIDEO):
                    {
                        CurrentFileItem.BackupContents[9].State = State;
                    } break;
                case (CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_ETC):
                    {
                        CurrentFileItem.BackupContents[10].State = State;
                    } break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Rebuilds uBackupFlagBit as the sum of the checked category values and returns the first
        /// checked category in entry order, or All when none is checked. Example: with SMS and
        /// music checked it returns CATEGORY_SMS, and the mask is the SMS value plus the music
        /// value. BackupStart uses the return value only to mark one entry.
        /// </summary>
        public CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent GetBackupContents()
        {
            CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All;
            // Cleared first so that categories unchecked since an earlier call drop out.
            uBackupFlagBit = 0;
            if (ui_chbBackupSelectorPhoneBook.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHONEBOOK;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHONEBOOK;
                }
            }
            if (ui_chbBackupSelectorCalendar.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CALENDAR;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CALENDAR;
                }
            }
            if (ui_chbBackupSelectorSMS.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_SMS;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_SMS;
                }
            }
            if (ui_chbBackupSelectorMMS.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MMS;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MMS;
                }
            }
            if (ui_chbBackupSelectorMemo.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MEMO;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MEMO;
                }
            }
            if (ui_chbBackupSelectorConfiguration.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CONFIGURATION;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_CONFIGURATION;
                }
            }
            if (ui_chbBackupSelectorBookmark.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_BOOKMARK;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_BOOKMARK;
                }
            }
            if (ui_chbBackupSelectorMusic.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MUSIC;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_MUSIC;
                }
            }
            if (ui_chbBackupSelectorPhoto.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHOTO;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHOTO;
                }
            }
            if (ui_chbBackupSelectorVideo.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_VIDEO;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_VIDEO;
                }
            }
            if (ui_chbBackupSelectorETC.IsChecked == true)
            {
                uBackupFlagBit += (uint)CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_ETC;
                if (retval == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.All)
                {
                    retval = CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_ETC;
                }
            }

            return retval;
        }

        /// <summary>
        /// Writes the .sbu package from the phonebook and group blocks and the staged items,
        /// records the backup in the registry, and advances the wizard. The parameter hides the
        /// field of the same name; callers pass the field.
        /// </summary>
        public void MakeSBUFile(List<TransferItem> _transferItems)
        {
            try
            {
                ui_PrgTransfer.Value = 100;
                ui_tbkProgress.Text = "100%";
                Kies.Common.MDG.SBUManager _manager = new Kies.Common.MDG.SBUManager();

                Kies.Common.MDG.BackupInfo info;
                info = new Kies.Common.MDG.BackupInfo();

                // Either the directory from the start click plus the user's name, or a timestamp
                // name with minute precision.
                string path = GetFileNameSBU();
                string strBnR = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\BnR\\";


                // One registry key per package, named after the file: for "D:\b\x.sbu" the key
                // ends in "\x.sbu". Registry.SetValue creates the key if it is absent.
                strBnR += path.Substring(path.LastIndexOf("\\") + 1);

                int cnt = 0;
                info.BlockCount = 30;
                // A fixed country string and an empty language go into the package header info.
                info.strCountry = "Korea";
                info.strTargetFilepath = path;
                info.strLanguage = "";
                info.strModelName = strSBUModelName;

                // Model and full path are recorded for every package. The category values below
                // are written only for categories that are actually included.
                Microsoft.Win32.Registry.SetValue(strBnR, "Model", info.strModelName);
                Microsoft.Win32.Registry.SetValue(strBnR, "FullPath", path);
                //Phonebook 상보가 파일 없을시에 초기화
                if (PhonebookBlock.strTitle != "" && PhonebookBlock.strTitle != null)
                {
                    _manager.ContactBlock.Init();
                    _manager.ContactType = Kies.Common.MDG.SBUTYPE.BLOCK;
                    _manager.ContactBlock = PhonebookBlock;
                    Microsoft.Win32.Registry.SetValue(strBnR, "Phonebook", "TRUE");
                }
                //Group 상보가 파일 없을시에 초기화
                if (GroupBlock.strTitle != "" && GroupBlock.strTitle != null)
                {
                    _manager.ContGroupBlock.Init();
                    _manager.ContGroupType = Kies.Common.MDG.SBUTYPE.BLOCK;
                    _manager.ContGroupBlock = GroupBlock;
                }


                // Bookmark and configuration items become single blocks, with a later item of the
                // same kind replacing an earlier one. Every other item becomes a file entry.
                foreach (TransferItem item in _transferItems)
                {
                    Kies.Common.MDG.SBUFile _sbuFilemusic = new Kies.Common.MDG.SBUFile();
                    try
                    {
                        // Type detection here uses the library's SBUItemConverter on the file
                        // name, not this class's GetFileType.
                        if (Kies.Common.MDG.SBUItemConverter.GetFileType(item.fileobj.FileInfo.Name) == Kies.Common.MDG.FILETYPE.FILE_BOOKMARK)
                        {
                            _manager.BookmarkBlock.Init();
                            Kies.Common.MDG.ContentBlock blockm = new Kies.Common.MDG.ContentBlock();
                            blockm.eDataType = Kies.Common.MDG.DATATYPE.DATA_MEM;
                            blockm.strBlockPath = item.UploadPath + @"\" + item.fileobj.FileInfo.Name;
                            blockm.strTitle = item.fileobj.FileInfo.Name;
                            blockm.strVersion = "v1.0";
                            _manager.BookmarkType = Kies.Common.MDG.SBUTYPE.BLOCK;
                            _manager.BookmarkBlock = blockm;
                            Microsoft.Win32.Registry.SetValue(strBnR, "Bookmark", "TRUE");
                            // continue skips cnt++, so file entries are numbered consecutively:
                            // [config, song, photo] gives the song index 0 and the photo index 1.
                            continue;
                        }

                        if (Kies.Common.MDG.SBUItemConverter.GetFileType(item.fileobj.FileInfo.Name) == Kies.Common.MDG.FILETYPE.FILE_CONFIGURATION)
                        {
                            _manager.SystemBlock.Init();
                            Kies.Common.MDG.ContentBlock blockm = new Kies.Common.MDG.ContentBlock();
                            blockm.eDataType = Kies.Common.MDG.DATATYPE.DATA_MEM;
                            blockm.strBlockPath = item.UploadPath + @"\" + item.fileobj.FileInfo.Name;
                            blockm.strTitle = item.fileobj.FileInfo.Name;
                            blockm.strVersion = "v1.0";
                            _manager.SystemType = Kies.Common.MDG.SBUTYPE.BLOCK;
                            _manager.SystemBlock = blockm;
                            Microsoft.Win32.Registry.SetValue(strBnR, "Config", "TRUE");
                            continue;
                        }

                        // The part of the device path after the first colon is stored in
                        // orginalPath.
                        string[] driveName = item.fileobj.FullPath.Split(':');

                        _sbuFilemusic.m_index = cnt;
                        _sbuFilemusic.m_dataItem.strFilepath = item.UploadPath + @"\" + item.fileobj.FileInfo.Name;
                        _sbuFilemusic.m_field.orginalPath = driveName[1];
                        _sbuFilemusic.m_field.savePath = item.UploadPath + @"\" + item.fileobj.FileInfo.Name;

                        // The converter's type for the local save path decides which media
                        // registry flag is written.
                        _sbuFilemusic.m_field.efileType = Kies.Common.MDG.SBUItemConverter.GetFileType(_sbuFilemusic.m_field.savePath);
                        if (GetMediaType(_sbuFilemusic.m_field.efileType) == Kies.Common.MDG.MEDIATYPE.MEDIA_MUSIC)
                        {
                            Microsoft.Win32.Registry.SetValue(strBnR, "Music", "TRUE");
                        }
                        if (GetMediaType(_sbuFilemusic.m_field.efileType) == Kies.Common.MDG.MEDIATYPE.MEDIA_PHOTO)
                        {
                            Microsoft.Win32.Registry.SetValue(strBnR, "Photo", "TRUE");
                        }
                        if (GetMediaType(_sbuFilemusic.m_field.efileType) == Kies.Common.MDG.MEDIATYPE.MEDIA_VIDEO)
                        {
                            Microsoft.Win32.Registry.SetValue(strBnR, "Video", "TRUE");
                        }

                        // Every file entry is recorded as internal storage, whichever volume it
                        // came from.
                        _sbuFilemusic.m_field.eStorage = Kies.Common.MDG.STORAGETYPE.STORAGE_INTERNAL;
                        _manager.FileList.Add(_sbuFilemusic);
                    }
                    catch (Exception ex)
                    {
                        // A failing item is reported and skipped, and the count still advances.
                        System.Windows.MessageBox.Show(ex.Message);
                    }

                    cnt++;
                }

                // Saves the package, then advances the wizard; called during step 3, this reaches
                // step 4. An exception from Save skips the advance.
                _manager.Save(path, info);
                SetNextStep();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void ControlUI()
        {
        }

        /// <summary>
        /// Warns that the device was disconnected and closes the dialog only when the answer is OK.
        /// </summary>
        private void Disconnected()
        {
            string strMSG = CalleVex.Common.Resources.Res.MDG_WARNING_DISCONNECT;
            System.Windows.MessageBoxResult result =
            Events.WidgetEventAgent.MessageBoxPopup(this, Dialogs.TypedMessagePanel.MessageType.WARNING,
                strMSG, CalleVex.Common.Resources.Res.CDB_NOTICE_TITLE, Dialogs.MessageBoxOption.OK);

            if (result == MessageBoxResult.OK)
            {
                CloseWindow();
            }
        }


        /// <summary>
        /// Reacts to widget events addressed to this widget. Each "Sent" event resumes the scan for
        /// the next checked entry with data at a fixed index and starts it with currentDeviceInfo.
        /// A Music sent event, or finding no further entry, advances the step.
        /// </summary>
        public void OnWidgetEventCalled(object sender, Events.WidgetEventArgs args)
        {
            if (args.Destination == Events.WidgetEventDestination.Widget_BackupRestore)
            {
                if (DeviceConnection == null)
                {
                    Disconnected();
                    return;
                }

                // When IsCanceled is set, none of these branches match, so CurrentItem keeps its
                // value and is marked Cancel below.
                if (args.EventName == Events.WidgetEventName.PhonebookSent && isCanceled == false)
                {
                    // Example: if entry 1 is unchecked and entry 2 is checked with data, entry 2
                    // is started.
                    CurrentItem = GetNextAvailableItem(1);
                }
                else if (args.EventName == Events.WidgetEventName.CalendarSent && isCanceled == false)
                {
                    CurrentItem = GetNextAvailableItem(2);
                }
                else if (args.EventName == Events.WidgetEventName.MemoSent && isCanceled == false)
                {
                    CurrentItem = GetNextAvailableItem(3);
                }
                else if (args.EventName == Events.WidgetEventName.SMSSent && isCanceled == false)
                {
                    CurrentItem = GetNextAvailableItem(4);
                }
                else if (args.EventName == Events.WidgetEventName.MMSSent && isCanceled == false)
                {
                    CurrentItem = GetNextAvailableItem(5);
                }
                else if (args.EventName == Events.WidgetEventName.PhotoSent && isCanceled == false)
                {
                    CurrentItem = GetNextAvailableItem(6);
                }
                else if (args.EventName == Events.WidgetEventName.VideoSent && isCanceled == false)
                {
                    CurrentItem = GetNextAvailableItem(7);
                }
                else if (args.EventName == Events.WidgetEventName.MusicSent && isCanceled == false)
                {
                    CurrentItem = null;
                    SetNextStep();
                    return;
                }

                if (CurrentItem != null)
                {
                    if (IsCanceled)
                    {
                        CurrentItem.State = BackupState.Cancel;
                    }
                    else
                    {
                        CurrentItem.Start(currentDeviceInfo);
                    }
                }
                else
                {
                    SetNextStep();
                }
            }
        }

        /// <summary>
        /// Setting the step disables the cancel button only during step 3 and notifies bindings of
        /// the step, the title and the step number.
        /// </summary>
        public TransferStep CurrentStep
        {
            get { return currentStep; }

            set
            {
                currentStep = value;

                if (currentStep == TransferStep.Step3)
                {
                    ui_btnCancelBackup.IsEnabled = false;
                }
                else
                {
                    ui_btnCancelBackup.IsEnabled = true;
                }

                OnPropertyChanged("currentStep");
                OnPropertyChanged("CurrentTitle");
                OnPropertyChanged("Step");
                ControlUI();
            }
        }

        /// <summary>
        /// Moves one step forward from Step1 toward Step4 and stays at Step4. It only changes
        /// state, so callers follow it with SetCurrentStep to redraw.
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
                    {
                        CurrentStep = TransferStep.Step2;
                        break;
                    }
                case TransferStep.Step2:
                    {
                        CurrentStep = TransferStep.Step3;
                        break;
                    }
                case TransferStep.Step3:
                    {
                        CurrentStep = TransferStep.Step4;
                        break;
                    }
            }
        }
        /// <summary>
        /// Returns true when contents mentions music, video or photo and that box is checked; null
        /// or empty returns false.
        /// </summary>
        private bool IsMediaBackupItem(string contents)
        {
            if (contents == null || "" == contents)
            {
                return false;
            }

            if (contents.ToLower().Contains("music") == true)
            {
                if (ui_chbBackupSelectorMusic.IsChecked == true)
                {
                    return true;
                }
            }
            if (contents.ToLower().Contains("video") == true)
            {
                if (ui_chbBackupSelectorVideo.IsChecked == true)
                {
                    return true;
                }
            }
            if (contents.ToLower().Contains("photo") == true)
            {
                if (ui_chbBackupSelectorPhoto.IsChecked == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether Upload copies a profile target folder. The first test that finds its
        /// keyword with its box checked returns true; null or empty returns false. Contents naming
        /// the phonebook return false when the phonebook box is checked, because the phonebook
        /// reaches the package through PhonebookUpload instead. With that box unchecked, the
        /// remaining tests still run.
        /// </summary>
        private bool IsBackupItem(string contents)
        {
            if (contents == null || "" == contents)
            {
                return false;
            }

            if (contents.ToLower().Contains("phonebook") == true)
            {
                if (ui_chbBackupSelectorPhoneBook.IsChecked == true)
                {
                    return false;
                }
            }
            if (contents.ToLower().Contains("calendar") == true)
            {
                if (ui_chbBackupSelectorCalendar.IsChecked == true)
                {
                    return true;
                }
            }
            if (contents.ToLower().Contains("bookmark") == true)
            {
                if (ui_chbBackupSelectorBookmark.IsChecked == true)
                {
                    return true;
                }
            }
            if (contents.ToLower().Contains("configuration") == true)
            {
                if (ui_chbBackupSelectorConfiguration.IsChecked == true)
                {
                    return true;
                }
            }
            if (contents.ToLower().Contains("music") == true)
            {
                if (ui_chbBackupSelectorMusic.IsChecked == true)
                {
                    return true;
                }
            }
            if (contents.ToLower().Contains("video") == true)
            {
                if (ui_chbBackupSelectorVideo.IsChecked == true)
                {
                    return true;
                }
            }
            if (contents.ToLower().Contains("photo") == true)
            {
                if (ui_chbBackupSelectorPhoto.IsChecked == true)
                {
                    return true;
                }
            }
            return false;
        }
        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local first, so a handler removed on another thread between
            // the null test and the call cannot cause a null reference.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }


        /// <summary>
        /// Raises one notification per name, in order. A call with a single string argument binds
        /// to the other overload.
        /// </summary>
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                this.OnPropertyChanged(propertyName);
            }
        }

        #endregion

        public BackupFile CurrentFileItem
        {
            get { return currentFileItem; }
            set
            {
                currentFileItem = value;
                OnPropertyChanged("CurrentFileItem");
            }
        }
        public BackupContent CurrentItem
        {
            get { return currentItem; }
            set
            {
                currentItem = value;
                OnPropertyChanged("CurrentItem");
            }
        }
        /// <summary>
        /// Title resource for the current step; an unknown step gives an empty string.
        /// </summary>
        public string CurrentTitle
        {
            get
            {
                string retVal = string.Empty;
                switch (CurrentStep)
                {
                    case TransferStep.Step1:
                        retVal = CalleVex.Common.Resources.Res.MDG_TITLE_STEP1;
                        break;
                    case TransferStep.Step2:
                        retVal = CalleVex.Common.Resources.Res.MDG_TITLE_STEP2;
                        break;
                    case TransferStep.Step3:
                        retVal = CalleVex.Common.Resources.Res.MDG_DATA_TRANSFER;
                        break;
                    case TransferStep.Step4:
                        retVal = CalleVex.Common.Resources.Res.DTR_TRANSFER_COMPLETE;
                        break;
                }

                return retVal;
            }
        }
        /// <summary>
        /// Step number as text for bindings, with "1" for any unknown step.
        /// </summary>
        public string Step
        {
            get
            {
                string retVal = "1";
                switch (CurrentStep)
                {
                    case TransferStep.Step1:
                        retVal = "1";
                        break;
                    case TransferStep.Step2:
                        retVal = "2";
                        break;
                    case TransferStep.Step3:
                        retVal = "3";
                        break;
                    case TransferStep.Step4:
                        retVal = "4";
                        break;
                }
                return retVal;
            }
        }
        /// <summary>
        /// Setting it raises notifications named "currentDeviceInfo" and "StartText".
        /// </summary>
        public DeviceInfo CurrentDeviceInfo
        {
            get { return currentDeviceInfo; }
            set
            {
                currentDeviceInfo = value;
                OnPropertyChanged("currentDeviceInfo");
                OnPropertyChanged("StartText");
            }
        }

  
        /// <summary>
        /// At step 4 the dialog closes, and the SetNextStep that follows does nothing. At step 1
        /// the button advances to step 2, which hides it.
        /// </summary>
        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (currentStep == TransferStep.Step4)
            {
                CloseWindow();
            }

            SetNextStep();
            SetCurrentStep();
        }

        /// <summary>
        /// Splits the path box at its last backslash: "D:\Backups\phone" gives _workingPath
        /// "D:\Backups\" and _userfilename "phone.sbu". With no backslash, the working path is
        /// empty and the name is relative to the current directory.
        /// </summary>
        private void ui_btnStartBackupClick(object sender, RoutedEventArgs e)
        {
            _workingPath = ui_tbxBackupPath.Text.Substring(0, ui_tbxBackupPath.Text.LastIndexOf('\\') + 1);
            _userfilename = ui_tbxBackupPath.Text.Substring(ui_tbxBackupPath.Text.LastIndexOf("\\")+1);

            // The check ignores case, so "x.SBU" is kept as it is.
            if (!_userfilename.ToLower().EndsWith(".sbu"))
            {
                _userfilename += ".sbu";
            }

            SetNextStep();
            SetCurrentStep();
            {
                // The backup starts only if this click moved the wizard into step 3.
                if (currentStep == TransferStep.Step3)
                {
                    BackupStart();
                }
            }           
        }

        /// <summary>
        /// During step 3 it cancels whichever service is initialized, with the main one taking
        /// precedence, and removes staged and phonebook files. In every step it closes the dialog.
        /// </summary>
        private void ui_btnCancelClick(object sender, RoutedEventArgs e)
        {
            if (currentStep == TransferStep.Step3)
            {
                if (isInitBnR == true)
                {
                    _BackupRestore.BackupCancel();
                }
                else if (isInitPB == true)
                {
                    _BackupRestorePhonebook.BackupCancel();
                    
                }
                DeleteFolder(_tempWorkingPath);
                try
                {
                    if (System.IO.File.Exists(phonebookPath))
                    {
                        System.IO.File.Delete(phonebookPath);
                    }
                    if (System.IO.File.Exists(groupPath))
                    {
                        System.IO.File.Delete(groupPath);
                    }
                }
                catch (Exception)
                {
                }
            }
            CloseWindow();
        }

        /// <summary>
        /// Opens a save dialog prefilled with the device name. On OK, the path box and
        /// _userfilename take the chosen name, and the start click later derives _userfilename
        /// again from the path box.
        /// </summary>
        private void ui_dtpOpen_Click(object sender, RoutedEventArgs e)
        {
            CalleVex.UI.Dialogs.SaveFileWindow fileOpen = new CalleVex.UI.Dialogs.SaveFileWindow();
            fileOpen.MultiSelect = false;
            fileOpen.Filter = "supported files (*.sbu,*.*) |*.sbu;*.*";
            fileOpen.FileName = DeviceConnection.DeviceDisplayName;
            fileOpen.ui_tbxFileName.Text = DeviceConnection.DeviceDisplayName;
            MessageBoxFrame subFrame = new MessageBoxFrame(fileOpen, CalleVex.Common.Resources.Res.CMN_OpenFile);
            Events.WidgetEventAgent.PopupSubFrame(this, subFrame, true);

            // The result is read as soon as PopupSubFrame returns.
            if (subFrame.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK)
            {
                try
                {

                    ui_tbxBackupPath.Text = fileOpen.FileName;
                    _userfilename = fileOpen.FileName;

                }
                catch (Exception ex)
                {
                    throw ex;	
                }
            }
        }
    }
}
