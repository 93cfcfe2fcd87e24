/*
 * Runs a WPF backup dialog for a connected device along one of two paths chosen by
 * DeviceConnection.ConnectionMode. For PC_Sync_MTP and PC_Sync_PTP, the checked boxes form a
 * _WM_CONTENTS_TYPE mask that is handed to BRInstance, and its progress callbacks drive the bars
 * and counters. Other modes start an OBEX IBackupRestore session. Its success event leads either
 * to a separate phonebook backup or straight to Upload, which lists device folders through
 * SearchBackupItem jobs and queues one copy job per file. CheckListing waits until
 * _currentCallCount returns to zero and reorders the queue. Transfer_JobEnd then runs the copies
 * one at a time and writes an .sbu index and registry values.
 */
#region NameSpace

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using CalleVex.Common.Resources;
using System.Diagnostics;
using BackupRestoreLib;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using Kies.Common.MDG;
using IBackupRestore = CalleVex.Common.Interfaces.DeviceDataService.IBackupRestore;
using Microsoft.Win32;

#endregion

namespace CalleVex.FirmwareUpdate
{
    public partial class FrameBox : Window
    {
        /// <summary>
        /// One queued device-to-PC copy. It holds the job prepared by AddTrasnferTarget but not yet
        /// begun, the device object being copied, the full path of the local folder it lands in,
        /// and the FILETYPE from GetFileExtention stored as an int. MakeSBUFile rebuilds each saved
        /// file's path as UploadPath plus a backslash plus the object's file name.
        /// </summary>
        public class TransferItem
        {
            public IFileJob_ filejob;
            public IFileSystemObject_ fileobj;
            public string UploadPath;
            public int FileType;
        }

        /// <summary>
        /// One device folder waiting for its child listing. CallListing starts an asynchronous
        /// listing job. Its end handler moves back onto the window's dispatcher, marks the item
        /// complete and passes it to FrameBox.CheckListing. CheckListing expands the children and
        /// decrements the shared count of outstanding listings.
        /// </summary>
        public class SearchBackupItem
        {
            public IFolder_ _currentItem;
            public FrameBox _Parent;
            public bool _isListingComplete = false;
            /// <summary>
            /// Profile-style name of the form storage:path, for example internal:/Music.
            /// GetUploadPath splits it on ':' to build the local staging folder, and
            /// SearchTargetItem keeps its storage prefix when naming subfolders.
            /// </summary>
            public string folderName;
            public SearchBackupItem(object value)
            {

                // Callers pass the owning window; the 'as' cast gives null for any other object.
                _Parent = value as FrameBox;
            }
            public void CallListing()
            {
                IFileJob_ fileJob = new FileJob_();
                _currentItem.ListChild(ref fileJob);
                // The handler is attached before Begin, so the end of the listing started here
                // always reaches ListingfileJob_JobEnd.
                fileJob.JobEnd += new EventHandler<JobEndEventArgs>(ListingfileJob_JobEnd);
                fileJob.Begin();
            }

            public void ListingfileJob_JobEnd(object sender, JobEndEventArgs e)
            {
                // JobEnd may be raised off the UI thread. BeginInvoke queues the work onto the
                // window's dispatcher, so CheckListing and the check boxes it reads are used on
                // the UI thread.
                _Parent.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    // Set before CheckListing runs, so this item already counts as finished when
                    // CheckListing scans _searchList for incomplete entries.
                    _isListingComplete = true;
                    _Parent.CheckListing(this);
                }));
            }
        }
        #region Constructors

        public FrameBox()
        {
            // DeviceConnection must be assigned before the Loaded event fires, because OnLoaded
            // and SetActivaeGrid use it immediately.
            InitializeComponent();
        }
        /// <summary>
        /// Saved copy of DeviceConnection taken in BackupStart(int) on the non-MTP/PTP path.
        /// GetTargetPath can later point DeviceConnection at another volume's connection.
        /// StartOperation and EndOperation for the FirmwareUpdate operation both go through this
        /// saved reference, so they pair on the same connection.
        /// </summary>
        public IDeviceConnection tempDeviceConnection;
        BackupRestoreLib._IBackupRestoreEvents_ProgressInitEventEventHandler _ProgressInitEvent;
        BackupRestoreLib._IBackupRestoreEvents_ProgressEventEventHandler _ProgressEvent;
        BackupRestoreLib._IBackupRestoreEvents_ProgressEndEventEventHandler _ProgressEndEvent;
        BackupRestoreLib._IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler _SymBackupCompleteEvent;

        /// <summary>
        /// Used only to switch the phone into OBEX mode at the start of each BackupStart() call.
        /// </summary>
        IDeviceManagement deviceMangement = new CalleVex.Services.DeviceManagementImpl.DeviceManageMent();

        /// <summary>
        /// _BackupRestore carries the main OBEX session and receives the final BackupFinish and
        /// DeInit calls. _BackupRestorePhonebook is a second instance used only for the phonebook
        /// category. isInitBnR and isInitPB record whether each one has been initialised.
        /// </summary>
        IBackupRestore _BackupRestore = null;
        IBackupRestore _BackupRestorePhonebook = null;

        PageLevel _currentPage;
        _MOBILE_TYPE m_eMobileType;
        BackupRestoreClass BRInstance;
        /// <summary>
        /// Bare name without folder of the last .wbu name produced by GetFileName. When it is set,
        /// GetUploadPath uses it, minus the extension, as a subfolder for items that are not music,
        /// photo or video.
        /// </summary>
        string _currentFileName;
        /// <summary>
        /// Per-model folder under the user's Documents folder, built in BackupStart(int). It has no
        /// trailing backslash.
        /// </summary>
        string _workingPath;
        /// <summary>
        /// m_nFileCnt is the total shown as cur/total. On the MTP/PTP path it comes from the
        /// ProgressInit callback; otherwise it is the number of checked categories counted by
        /// GetContents. m_nCurFileCnt is the running count for that label.
        /// </summary>
        int m_nFileCnt;
        int m_nCurFileCnt;
        /// <summary>
        /// The item whose copy job is running. Transfer_ProgressEvent classifies its display name
        /// to pick the category caption.
        /// </summary>
        TransferItem CurrentTransferItem;
        /// <summary>
        /// Per-category buckets used only inside CheckListing to rebuild _transferItems in a fixed
        /// order. All of them are cleared at the start of each rebuild.
        /// </summary>
        List<TransferItem> TransferItemsMusic = new List<TransferItem>();
        List<TransferItem> TransferItemsPhoto = new List<TransferItem>();
        List<TransferItem> TransferItemsVideo = new List<TransferItem>();
        List<TransferItem> TransferItemsConfig = new List<TransferItem>();
        List<TransferItem> TransferItemsBookmark = new List<TransferItem>();
        /// <summary>
        /// Filled by PhonebookUpload from the phonebook session's event message. MakeSBUFile adds
        /// each block only when its strTitle is neither null nor empty.
        /// </summary>
        ContentBlock PhonebookBlock;
        ContentBlock GroupBlock;
        /// <summary>
        /// Index in _transferItems of the next job to begin. Zero means no copy has started, which
        /// CheckListing uses to start the first job only once.
        /// </summary>
        public int _currentCnt;
        /// <summary>
        /// Number of listing jobs started but not yet handled by CheckListing. It is raised before
        /// each CallListing and lowered once per completed listing.
        /// </summary>
        public int _currentCallCount;
        /// <summary>
        /// Sum of the checked BadaItemCategory values, built by GetBackupContents. The same value
        /// is passed to every BackupStart attempt, including retries after a failure.
        /// </summary>
        public uint uBackupFlagBit;
        /// <summary>
        /// OR of the categories named in the device profile, rebuilt from zero by
        /// CheckSupportCategory.
        /// </summary>
        public uint uProfileCategoryFlagBit;
        string strSBUModelName;
        #endregion

        #region Properties

        /// <summary>
        /// DeviceConnection
        /// </summary>
        public IDeviceConnection DeviceConnection { get; set; }

        #endregion

        #region BackupRestore Event

        /// <summary>
        /// Handles the end of one item on the MTP/PTP path. The counter is advanced first, and the
        /// percentage is integer math on the new count: with 4 files, the third call gives 3*100/4
        /// = 75 %. Only the cur/total label is capped at total/total when more end events arrive
        /// than ProgressInit announced.
        /// </summary>
        private void BackupRestoreEvent_ProgressEndEvent()
        {
            string strPercent = "0 %";
            m_nCurFileCnt++;
            strPercent = (m_nCurFileCnt * 100 / m_nFileCnt).ToString() + " %";
            if (m_nCurFileCnt > m_nFileCnt)
            {
                ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nFileCnt, m_nFileCnt);
            }
            else
            {
                ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nCurFileCnt, m_nFileCnt);
            }

            ui_tbkPercent.Text = strPercent;
            // Clears the item name set by the progress handler, so the finished item's name does
            // not stay on screen.
            ui_tbkDescription.Text = "";
        }

        /// <summary>
        /// Backup Process Event Initiation:
        /// </summary>
        /// <param name="nFileCnt"></param>
        private void BackupRestoreEvent_ProgressInitEvent(int nFileCnt)
        {

            m_nFileCnt = nFileCnt;    // Set the total count of files.
            // Starts the count at zero; the first ProgressEnd raises it to 1.
            m_nCurFileCnt = 0;

            string strPercent = "0 %";
            strPercent = (m_nCurFileCnt * 100 / m_nFileCnt).ToString() + " %";

            // Both bars use a 0–100 scale because the progress callback reports a percentage, not
            // a file count.
            ui_prgBackup.Maximum = 100;
            ui_prgComplete.Maximum = 100;
            ui_prgBackup.Value = 0;

            ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nCurFileCnt, m_nFileCnt);

            ui_tbkPercent.Text = strPercent;
        }

        /// <summary>
        /// Backup Process Event:
        /// </summary>
        private void BackupRestoreEvent_ProgressEvent(int eContent, int nPercent, string strContentsName)
        {
            // nPercent is taken as a 0–100 value, matching the Maximum set by the init handler.
            ui_prgBackup.Value = (double)nPercent;
            string strContentType = "";
            string strTmp = string.Format("{0}%", nPercent);
            ui_tbkPercent.Text = strTmp;
            // eContent is compared with single _WM_CONTENTS_TYPE members. A value that combines
            // masks, or any member not listed, leaves strContentType empty, and only the item name
            // is then shown.
            switch ((_WM_CONTENTS_TYPE)eContent)
            {
                case _WM_CONTENTS_TYPE.WM_MASK_PIMS:
                    strContentType = Res.BNR_ITEM_CONTACT;
                    break;
                case _WM_CONTENTS_TYPE.WM_MASK_MESSAGE:
                    strContentType = Res.BNR_ITEM_MESSAGE;
                    break;
                case _WM_CONTENTS_TYPE.WM_MASK_MMS:
                    strContentType = Res.BNR_ITEM_MMS;
                    break;
                case _WM_CONTENTS_TYPE.WM_MASK_NOTES:
                    strContentType = Res.BNR_ITEM_NOTE;
                    break;
                case _WM_CONTENTS_TYPE.WM_MASK_EX_PICTURE:
                    strContentType = Res.BNR_ITEM_PICTURES;
                    break;
                case _WM_CONTENTS_TYPE.WM_MASK_EX_NAMECARD:
                    strContentType = Res.BNR_ITEM_NAMECARD;   // 명함입니다.
                    break;
                case _WM_CONTENTS_TYPE.WM_MASK_EX_ALARM:
                    strContentType = Res.BNR_ITEM_ALARM;   // 알람
                    break;
            }
            while (strContentsName.Contains("\\"))  // 폴더 Path만 전달할 경우 원래 Path로 변환
            {
                // Replace already converts every backslash, so this body runs at most once and the
                // name ends up with forward slashes only.
                strContentsName = strContentsName.Replace("\\", "/");
            }
            // The text "(null)" is treated like an empty name, so no parenthesised item name is
            // appended.
            if (strContentsName != "" && strContentsName.CompareTo("(null)") != 0)
            {
                strContentType = Path.GetFileName(strContentType);
                // With no category caption the item name stands alone; otherwise it is shown as
                // Caption(name).
                if (strContentType == "" || strContentType == null)
                {
                    ui_tbkDescription.Text = strContentsName;
                }
                else
                {
                    ui_tbkDescription.Text = strContentType + "(" + strContentsName + ")";
                }
            }
            else
            {
                ui_tbkDescription.Text = strContentType;
            }
        }

        /// <summary>
        /// Progress display for the non-MTP/PTP path, fed by Transfer_ProgressEvent and
        /// BackupRestoreEventPhonebook. Unlike the MTP/PTP handler, it refreshes the cur/total
        /// label on every call from whatever m_nCurFileCnt and m_nFileCnt hold at that moment.
        /// </summary>
        private void Bada_Progress(int eContent, int nPercent, string strContentsName)
        {
            ui_prgBackup.Value = (double)nPercent;
            string strContentType = "";
            string strTmp = string.Format("{0}%", nPercent);
            ui_tbkPercent.Text = strTmp;
            // eContent is a single BadaItemCategory value cast to int. An unmatched value leaves
            // the caption empty, so the description becomes "(name)", or empty when no name is
            // given.
            switch ((BadaItemCategory)eContent)
            {
                case BadaItemCategory.Phonebook:
                    strContentType = Res.MDG_TRANSFERING_PHONEBOOK;
                    break;
                case BadaItemCategory.Bookmark:
                    strContentType = Res.BNR_TRANSFER_BOOKMARK;
                    break;
                case BadaItemCategory.Config:
                    strContentType = Res.BNR_TRANSFER_CONFIGURATION;
                    break;
                case BadaItemCategory.Music:
                    strContentType = Res.MDG_TRANSFERING_MUSIC;
                    break;
                case BadaItemCategory.Photo:
                    strContentType = Res.MDG_TRANSFERING_PHOTO;
                    break;
                case BadaItemCategory.Video:
                    strContentType = Res.MDG_TRANSFERING_VIDEO;
                    break;
            }
            if (strContentsName != "")
            {
                ui_tbkDescription.Text = strContentType + "(" + strContentsName + ")";
            }
            else
            {
                ui_tbkDescription.Text = strContentType;
            }
            ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nCurFileCnt, m_nFileCnt);

        }

        #endregion

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The title rectangle acts as the handle for moving the window.
            ui_rtTitle.MouseMove += new MouseEventHandler(ui_rtTitle_MouseMove);

            // The profile is set before the first page is shown because SetActivaeGrid reads it
            // through GetDeviceProfileInfo.
            DeviceConnection.SetDeviceProfile();
            SetActivaeGrid(PageLevel.Level1_0);
        }

        /// <summary>
        /// Hide all grid.
        /// </summary>
        private void AllHideGrid()
        {
            ui_grdDepth_1.Visibility = Visibility.Collapsed;
            ui_grdDepth_2.Visibility = Visibility.Collapsed;
            ui_grdDepth_3.Visibility = Visibility.Collapsed;
            // The check-box panel is collapsed along with the pages; SetActivaeGrid makes it
            // visible again only on the selection page.
            ui_stpWMCheck.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Appends the first default folder's name in parentheses to the Alarm, Namecard and Photo
        /// captions. For example, a folder named Card turns "Photo" into "Photo (Card)". Content is
        /// extended with +=, so every call adds another suffix.
        /// </summary>
        private void AddStorageName()
        {
            // Get Storage name
            DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

            if (profile._DefaultFolder.Count > 0)
            {// 일단 default path 는 백업되는 항목들 전부 Default Path가 1개가 되도록 되어 왔으므로,
                //제일 첫번째 꺼만 표시
                string storageName = profile._DefaultFolder[0].FolderName;
                storageName = storageName.Insert(0, " (");
                storageName += ")";

                // add storage name
                ui_chkWM_Alarm.Content += storageName;
                ui_chkWM_Namecard.Content += storageName;
                ui_chkWM_Photo.Content += storageName;
            }
        }

        /// <summary>
        /// Shows the grid of the given page.
        /// </summary>
        /// <param name="page"></param>
        private void SetActivaeGrid(PageLevel page)
        {
            // Hides everything first and records the page in _currentPage, which the accept button
            // and CloseWindow branch on. Only the grid for the requested page is then shown.
            AllHideGrid();

            _currentPage = page;

            // 디바이스 프로파일 정보 얻어오기
            DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;


            // Check page level
            switch (page)
            {
                case PageLevel.Level1_0:        // Second page

                    // MTP/PTP devices get a fixed set of check boxes. Contents and PIMS start
                    // checked, the other WM boxes start unchecked, and every BadaItemCategory box
                    // is hidden.
                    if (DeviceConnection.ConnectionMode == ConnectionMode.PC_Sync_MTP || DeviceConnection.ConnectionMode == ConnectionMode.PC_Sync_PTP)
                    {
                        ui_grdDepth_1.Visibility = Visibility.Visible;

                        ui_stpWMCheck.Visibility = Visibility.Visible;
                        ui_chkWM_Contents.IsChecked = true;
                        ui_chkWM_PIMS.IsChecked = true;
                        ui_chkWM_Messages.IsChecked = false;
                        ui_chkWM_MMS.IsChecked = false;
                        ui_chkWM_Notes.IsChecked = false;
                        ui_chkWM_Bookmarks.IsChecked = false;
                        ui_chkWM_Bookmarks.IsChecked = false;
                        ui_chkWM_Bookmarks.Visibility = Visibility.Collapsed;
                        ui_chkWM_Messages.IsChecked = false;
                        ui_chkWM_Messages.Visibility = Visibility.Collapsed;
                        // Both branches leave Photo, Alarm and Namecard unchecked; only this
                        // branch also appends the storage name to their captions.
                        if (DeviceConnection.isOriginalWindowMobile)
                        {
                            ui_chkWM_Photo.IsChecked = false;
                            ui_chkWM_Alarm.IsChecked = false;
                            ui_chkWM_Namecard.IsChecked = false;
                            AddStorageName();
                        }
                        else
                        {
                            ui_chkWM_Photo.IsChecked = false;
                            ui_chkWM_Alarm.IsChecked = false;
                            ui_chkWM_Namecard.IsChecked = false;
                            ui_chkWM_Photo.Visibility = Visibility.Collapsed;
                            ui_chkWM_Alarm.Visibility = Visibility.Collapsed;
                            ui_chkWM_Namecard.Visibility = Visibility.Collapsed;
                        }
                        // Runs after either branch, so whatever isOriginalWindowMobile is, every
                        // WM box except Contents and PIMS ends up collapsed.
                        ui_chkWM_Messages.Visibility = Visibility.Collapsed;
                        ui_chkWM_Bookmarks.Visibility = Visibility.Collapsed;
                        ui_chkWM_Photo.Visibility = Visibility.Collapsed;
                        ui_chkWM_Alarm.Visibility = Visibility.Collapsed;
                        ui_chkWM_Namecard.Visibility = Visibility.Collapsed;
                        ui_chkWM_MMS.Visibility = Visibility.Collapsed;
                        ui_chkWM_Notes.Visibility = Visibility.Collapsed;


                        ui_chkBada_Phonebook.Visibility = Visibility.Collapsed;
                        ui_chkBada_Config.Visibility = Visibility.Collapsed;
                        ui_chkBada_Bookmark.Visibility = Visibility.Collapsed;
                        ui_chkBada_Music.Visibility = Visibility.Collapsed;
                        ui_chkBada_Photo.Visibility = Visibility.Collapsed;
                        ui_chkBada_Video.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // Other connection modes hide the WM boxes and show only the
                        // BadaItemCategory boxes that the device profile names. Each target entry
                        // whose Contents text contains a keyword, compared in lower case, makes
                        // the matching box visible and checked.
                        ui_grdDepth_1.Visibility = Visibility.Visible;

                        ui_stpWMCheck.Visibility = Visibility.Visible;
                        ui_chkWM_Contents.IsChecked = false;
                        ui_chkWM_PIMS.IsChecked = false;
                        ui_chkWM_Contents.Visibility = Visibility.Collapsed;
                        ui_chkWM_PIMS.Visibility = Visibility.Collapsed;
                        ui_chkWM_Messages.Visibility = Visibility.Collapsed;
                        ui_chkWM_Bookmarks.Visibility = Visibility.Collapsed;
                        ui_chkWM_Photo.Visibility = Visibility.Collapsed;
                        ui_chkWM_Alarm.Visibility = Visibility.Collapsed;
                        ui_chkWM_Namecard.Visibility = Visibility.Collapsed;
                        ui_chkWM_MMS.Visibility = Visibility.Collapsed;
                        ui_chkWM_Notes.Visibility = Visibility.Collapsed;

                        ui_chkBada_Phonebook.Visibility = Visibility.Collapsed;
                        ui_chkBada_Config.Visibility = Visibility.Collapsed;
                        ui_chkBada_Bookmark.Visibility = Visibility.Collapsed;
                        ui_chkBada_Music.Visibility = Visibility.Collapsed;
                        ui_chkBada_Photo.Visibility = Visibility.Collapsed;
                        ui_chkBada_Video.Visibility = Visibility.Collapsed;

                        // The tests are independent ifs, so one entry whose text holds several
                        // keywords, such as "photo/video", enables several boxes.
                        foreach (BnRTargetFolders items in profile._BackupRestoreTargetPath)
                        {
                            if (items.Contents.ToLower().Contains("phonebook"))
                            {
                                ui_chkBada_Phonebook.Visibility = Visibility.Visible;
                                ui_chkBada_Phonebook.IsChecked = true;
                            }
                            if (items.Contents.ToLower().Contains("configuration"))
                            {
                                ui_chkBada_Config.Visibility = Visibility.Visible;
                                ui_chkBada_Config.IsChecked = true;
                            }
                            if (items.Contents.ToLower().Contains("bookmark"))
                            {
                                ui_chkBada_Bookmark.Visibility = Visibility.Visible;
                                ui_chkBada_Bookmark.IsChecked = true;
                            }
                            if (items.Contents.ToLower().Contains("music"))
                            {
                                ui_chkBada_Music.Visibility = Visibility.Visible;
                                ui_chkBada_Music.IsChecked = true;
                            }
                            if (items.Contents.ToLower().Contains("photo"))
                            {
                                ui_chkBada_Photo.Visibility = Visibility.Visible;
                                ui_chkBada_Photo.IsChecked = true;
                            }
                            if (items.Contents.ToLower().Contains("video"))
                            {
                                ui_chkBada_Video.Visibility = Visibility.Visible;
                                ui_chkBada_Video.IsChecked = true;
                            }
                        }
                    }

                    break;

                case PageLevel.Level1_1:        // Backup page

                    ui_grdDepth_2.Visibility = Visibility.Visible;
                    break;

                case PageLevel.Level1_2:        // Complete page
                    // Both bars are set to full on arrival, whatever percentage was last reported.
                    ui_grdDepth_3.Visibility = Visibility.Visible;
                    ui_prgBackup.Value = 100d;
                    ui_prgComplete.Value = 100d;
                    break;
            }
        }

        private void ui_rtTitle_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove is valid only while the left button is down, which this check ensures.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Get the contents received from the selected checkbox.
        /// </summary>
        private int GetContents()
        {
            // Returns a bit mask of the checked boxes: _WM_CONTENTS_TYPE masks for MTP/PTP,
            // BadaItemCategory flags otherwise. Zero means nothing was checked, and the accept
            // handler then warns instead of starting.
            int Contents = 0;
            if (DeviceConnection.ConnectionMode == ConnectionMode.PC_Sync_MTP || DeviceConnection.ConnectionMode == ConnectionMode.PC_Sync_PTP)
            {
                if (ui_chkWM_Contents.IsChecked.Value)      // Contents
                {
                    Contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_MYDOC;
                }
                if (ui_chkWM_PIMS.IsChecked.Value)          // PIMS
                {
                    Contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_PIMS;
                }
                if (ui_chkWM_Messages.IsChecked.Value)      // Messages
                {
                    Contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_MESSAGE;
                }
                if (ui_chkWM_MMS.IsChecked.Value)           // MMS
                {
                    Contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_MMS;
                }
                if (ui_chkWM_Notes.IsChecked.Value)         // Notes
                {
                    Contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_NOTES;
                }
                if (ui_chkWM_Bookmarks.IsChecked.Value)     // Bookmarks
                {
                    Contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_BOOKMARK;
                }
                if (ui_chkWM_Photo.IsChecked.Value)         // Photo
                {
                    Contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_EX_PICTURE;
                }
                if (ui_chkWM_Alarm.IsChecked.Value)         // Alarm
                {
                    Contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_EX_ALARM;
                }
                if (ui_chkWM_Namecard.IsChecked.Value)      // Namecard
                {
                    Contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_EX_NAMECARD;
                }
            }
            else
            {
                // This branch also recounts m_nFileCnt, one per checked category, and that count
                // becomes the backup's total. For example, Phonebook, Music and Photo give
                // 0x04|0x100|0x200 = 0x304 and m_nFileCnt = 3.
                m_nFileCnt = 0;
                if (ui_chkBada_Phonebook.IsChecked.Value)      // Phonebook
                {
                    Contents |= (int)BadaItemCategory.Phonebook;
                    m_nFileCnt++;
                }
                if (ui_chkBada_Config.IsChecked.Value)          // Configuration
                {
                    Contents |= (int)BadaItemCategory.Config;
                    m_nFileCnt++;
                }
                if (ui_chkBada_Bookmark.IsChecked.Value)      // Bookmark
                {
                    Contents |= (int)BadaItemCategory.Bookmark;
                    m_nFileCnt++;
                }
                if (ui_chkBada_Music.IsChecked.Value)          // Music
                {
                    Contents |= (int)BadaItemCategory.Music;
                    m_nFileCnt++;
                }
                if (ui_chkBada_Photo.IsChecked.Value)         // Photo
                {
                    Contents |= (int)BadaItemCategory.Photo;
                    m_nFileCnt++;
                }
                if (ui_chkBada_Video.IsChecked.Value)         // Video
                {
                    Contents |= (int)BadaItemCategory.Video;
                    m_nFileCnt++;
                }
            }

            return Contents;
        }

        /// <summary>
        /// "확인" 버튼 클릭 이벤트 핸들러.
        /// </summary>
        /// <param name="sender">확인 버튼 객체</param>
        /// <param name="e">이벤트 발생 클래스 인스턴스</param>
        private void ui_btnAccept_Click(object sender, RoutedEventArgs e)
        {
            // The same button starts the backup on the selection page and closes the window on the
            // completion page. On the progress page it does nothing.
            if (_currentPage == PageLevel.Level1_0)
            {
                int Contents = GetContents();
                if (Contents == 0)
                {
                    MsgBox msgBox = new MsgBox();
                    msgBox.Show(Res.CMN_NoSelected, MsgBox.Icons.Warning);
                    msgBox.ShowDialog();
                    return;
                }

                BackupStart(Contents);
            }
            else if (_currentPage == PageLevel.Level1_2)
            {
                CloseWindow();
            }
        }

        /// <summary>
        /// Backup start.
        /// <param name="Contentst">전송할 파일들 비트값</param>
        /// </summary>
        private void BackupStart(int Contents)
        {
            // Switches to the progress page before any device work begins, so progress callbacks
            // have their controls visible.
            SetActivaeGrid(PageLevel.Level1_1);
            // _workingPath has no trailing backslash. GetFileName and GetFileNameSBU insert
            // one.
            _workingPath = string.Format("{0}\\{1}", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\Quavilor\Kies", DeviceConnection.ModelName);
            // CreateDirectory does nothing when the folder already exists, so repeated backups of
            // the same model share it.
            Directory.CreateDirectory(_workingPath);
            if (DeviceConnection.ConnectionMode == ConnectionMode.PC_Sync_MTP || DeviceConnection.ConnectionMode == ConnectionMode.PC_Sync_PTP)
            {
                // Counts start at zero here and are supplied later by BRInstance's ProgressInit
                // callback.
                m_nFileCnt = 0;
                m_nCurFileCnt = 0;

                m_eMobileType = _MOBILE_TYPE.MOBILE_GALAXY;

                // The mode passed to BRInstance is MTP unless the connection mode is exactly
                // ConnectionMode.PTP.
                int mode = (int)_MOBILE_MODE_USB.MOBILE_MODE_MTP;
                if (DeviceConnection.ConnectionMode == ConnectionMode.PTP)
                {
                    mode = (int)_MOBILE_MODE_USB.MOBILE_MODE_NORMAL;
                }

                // All settings, including the .wbu target path from GetFileName, are applied
                // before Start is called.
                BRInstance.SetMobileInfo(m_eMobileType, _MODE_TASK.MODE_BACKUP, mode, DeviceConnection.ModelName, GetIMEINumber());
                BRInstance.SetContents(Contents);
                BRInstance.SetFilePath(GetFileName());
                BRInstance.Start();

                // Backup/Restore 하는 동안 권장펌웨어 버전은 계속 null 이어야함
                DeviceConnection.StartOperation(DeviceConnectionOperation.FirmwareUpdate);
            }
            else
            {
                // Copied files are staged under a Tmp subfolder, which EndBackupOperation deletes
                // at the end. tempDeviceConnection is captured before Upload can point
                // DeviceConnection at a different connection.
                _tempWorkingPath = _workingPath + "\\Tmp";
                tempDeviceConnection = DeviceConnection;
                CheckSupportCategory();
                // The accept handler only reaches here with a non-zero mask, and on this path
                // GetContents counts one per set flag, so m_nFileCnt is at least 1.
                BackupRestoreEvent_ProgressInitEvent(m_nFileCnt);
                BackupStart();
            }
        }

        /// <summary>
        /// Reads the stored IMEI value under \DeviceDB\ followed by the connection ID, through
        /// RegistryManager. The result for a missing key is whatever RegistryManager returns.
        /// </summary>
        private string GetIMEINumber()
        {
            string deviceDataKey = string.Format(@"\DeviceDB\{0}",
            DeviceConnection.DeviceConnectionID);
            string imeiNumber = RegistryManager.GetData(deviceDataKey, "IMEI");
            return imeiNumber;
        }

        /// <summary>
        /// Builds a name from a four-digit year, two-digit month, day, a T, and two-digit hour and
        /// minute, with .wbu appended. Two calls in the same minute give the same name.
        /// </summary>
        private string GetFileName()
        {
            string filename = null;
            DateTime date = DateTime.Now;
            // File format is [%04d%02d%02iT%d%02d.wbu]
            filename = String.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}.wbu",
                date.Year, date.Month, date.Day, date.Hour, date.Minute);
            // Keeps the bare name for GetUploadPath. Transfer_JobEnd calls this method only for
            // this side effect.
            _currentFileName = filename;
            return _workingPath + "\\" + filename;
        }

        /// <summary>
        /// "취소" 버튼 클릭 이벤트 핸들러.
        /// </summary>
        /// <param name="sender">취소 버튼 객체</param>
        /// <param name="e">이벤트 발생 클래스 인스턴스</param>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        /// <summary>
        /// Completion handler for the MTP/PTP path. It forces the label to total/total and 100 %,
        /// shows the completion page, and ends the FirmwareUpdate operation started in
        /// BackupStart(int).
        /// </summary>
        private void BackupEvent_SymbianCompleteEvent()
        {
            ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nFileCnt, m_nFileCnt);
            ui_tbkPercent.Text = "100 %";
            SetActivaeGrid(PageLevel.Level1_2);

            // Backup/Restore 하는 동안 권장펌웨어 버전은 계속 null 이어야함
            DeviceConnection.EndOperation(DeviceConnectionOperation.FirmwareUpdate);
        }

        /// <summary>
        /// 창을 닫습니다
        /// </summary>
        private void CloseWindow()
        {
            // While the backup is running, closing needs confirmation. A false result keeps the
            // window open. True, or null when the popup is closed without a choice, cancels
            // BRInstance and closes with DialogResult false. On other pages the window closes with
            // DialogResult true, since assigning DialogResult closes a window opened with
            // ShowDialog.
            if (_currentPage == PageLevel.Level1_1)
            {
                string message = String.Format("{0}\r\n{1}", Res.ESY_BNR_BackupRequest_1, Res.ESY_BNR_BackupRequest_2);
                bool? result = new ClosePopupWindow(Res.ESY_BNR_BackupCancel, message, ButtonState.ConfirmAndCancel) { Topmost = true }.ShowDialog();
                if (result == false)
                    return;

                BRInstance.Cancel();
                DialogResult = false;
            }
            else
            {
                DialogResult = true;
            }
        }

        /// <summary>
        /// Collects the categories the device profile supports.
        /// </summary>
        private void CheckSupportCategory()
        {
            // Unlike SetActivaeGrid, the tests form an else-if chain. Each profile entry therefore
            // contributes at most one flag: the first keyword matched, in the order phonebook,
            // configuration, bookmark, music, video, photo.
            DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            uProfileCategoryFlagBit = 0;
            string lowerString;
            foreach (BnRTargetFolders items in profile._BackupRestoreTargetPath)
            {
                lowerString = items.Contents.ToLower();
                if (lowerString.Contains("phonebook")) { uProfileCategoryFlagBit |= (uint)BadaItemCategory.Phonebook; }
                else if (lowerString.Contains("configuration")) { uProfileCategoryFlagBit |= (uint)BadaItemCategory.Config; }
                else if (lowerString.Contains("bookmark")) { uProfileCategoryFlagBit |= (uint)BadaItemCategory.Bookmark; }
                else if (lowerString.Contains("music")) { uProfileCategoryFlagBit |= (uint)BadaItemCategory.Music; }
                else if (lowerString.Contains("video")) { uProfileCategoryFlagBit |= (uint)BadaItemCategory.Video; }
                else if (lowerString.Contains("photo")) { uProfileCategoryFlagBit |= (uint)BadaItemCategory.Photo; }
            }
        }
        #region BADA BNR
        /// <summary>
        /// Once an IBackupRestore instance has been initialised, later calls reuse it instead of
        /// initialising another; KillService clears both flags after DeInit.
        /// </summary>
        bool isInitBnR = false;
        bool isInitPB = false;
        /// <summary>
        /// Releases both OBEX sessions that exist, then calls the process-killing overload with
        /// file-service finalisation enabled.
        /// </summary>
        private void KillService()
        {
            // 해당 Process를 Kill합니다.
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
        /// Compares every running process name, in upper case, with DEVICEDATASERVICE. When
        /// isProcessOnly is false, the file service is finalised for the parent connection before
        /// each matching process is killed. Errors in either step are swallowed, so the loop moves
        /// on to the next process.
        /// </summary>
        private void KillService(bool isProcessOnly)
        {
            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                if (p.ProcessName.ToUpper() == "DEVICEDATASERVICE")
                {
                    if (isProcessOnly == false)
                    {
                        // KiesFrame 에 있는 FileService 때문에 Service dll 관련처리를 한다.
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
                        p.Kill();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Starts the non-MTP/PTP backup. It recomputes uBackupFlagBit from the check boxes, puts
        /// the phone in OBEX mode, creates and initialises _BackupRestore once with
        /// BackupRestoreEvent as its listener, and then requests BackupStart with the flags. Any
        /// exception is shown in a message box, and the window stays on the progress page.
        /// </summary>
        private void BackupStart()
        {
            try
            {
                // The returned content is not used here; the call matters for its effect on
                // uBackupFlagBit.
                GetBackupContents();

                deviceMangement.SetPhoneMode((uint)DeviceConnection.DeviceConnectionID, "OBEX"); // 킷탑기반 Device 일 경우 <I> 명령으로 Phone Mode 조정

                if (isInitBnR == false)
                {
                    _BackupRestore = new BackupRestoreObex();                   // IBackupRestore 인스턴스 생성
                    _BackupRestore.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(BackupRestoreEvent);
                    _BackupRestore.Init(DeviceConnection, BackupRestoreMode.ModeBackup);
                    // The operation is started through tempDeviceConnection so that
                    // EndBackupOperation, which ends it through the same reference, pairs with it.
                    tempDeviceConnection.StartOperation(DeviceConnectionOperation.FirmwareUpdate);
                    isInitBnR = true;
                }
                _BackupRestore.BackupStart(uBackupFlagBit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Handles backup events from the main OBEX session. A success whose message lacks FINISH
        /// moves to the next stage. When Phonebook is checked, that stage is a phonebook backup on
        /// its own instance; otherwise it is Upload. Each Failed event waits one second on the
        /// calling thread and calls BackupStart again with the same flags.
        /// </summary>
        private void BackupRestoreEvent(object sender, BackupRestoreEventArgs e)
        {
            try
            {
                if (e.BnRmode == BackupRestoreMode.ModeBackup)
                {
                    if (e.BnRState == BackupRestoreState.Success)
                    {
                        // Success messages containing FINISH are ignored here. The backup is
                        // finished later by Transfer_JobEnd or by the phonebook handler.
                        if (!e.EventStringMessage.ToString().Contains("FINISH"))
                        {
                            if (ui_chkBada_Phonebook.IsChecked == true)
                            {
                                // A new instance is created and subscribed on each such event, but
                                // Init runs only while isInitPB is false.
                                _BackupRestorePhonebook = new BackupRestoreObex();
                                _BackupRestorePhonebook.BackupRestoreEventPhonebook += new EventHandler<BackupRestoreEventArgs>(BackupRestoreEventPhonebook);

                                if (isInitPB == false)
                                {
                                    _BackupRestorePhonebook.Init(DeviceConnection, BackupRestoreMode.ModeBackup, BackupRestoreContent.CATEGORY_PHONEBOOK);
                                    tempDeviceConnection.StartOperation(DeviceConnectionOperation.FirmwareUpdate);
                                    isInitPB = true;
                                }
                                _BackupRestorePhonebook.PhonebookBackupStart();
                            }
                            else
                            {
                                // 백업파일(Configuration, Bookmark)은 Device Service에서 주도적으로 처리함

                                if (isInitBnR == false)
                                {
                                    // _BackupRestore normally already exists when this event
                                    // arrives. A new one is created only after isInitBnR has been
                                    // cleared, which KillService does.
                                    _BackupRestore = new BackupRestoreObex();                   // IBackupRestore 인스턴스 생성
                                    _BackupRestore.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(BackupRestoreEvent);
                                    _BackupRestore.Init(DeviceConnection, BackupRestoreMode.ModeBackup);
                                    isInitBnR = true;
                                }
                                Upload();
                            }
                        }
                    }
                    else if (e.BnRState == BackupRestoreState.Failed)
                    {
                        // 문제: 가끔 Data 수신이 Fail되고 Data Size=0로 전송됨
                        // 해결책: 재전송
                        // 실패시 재전송
                        Thread.Sleep(1000);
                        _BackupRestore.BackupStart(uBackupFlagBit);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Bada Backup 후 다른 곳으로 File Upload.
        /// </summary>
        public void Upload()
        {

            // Turns the profile's target entries into copy work. IsBackupItem skips entries for
            // unchecked categories and for phonebook. A target that resolves to a file is queued
            // for copying at once, and a folder becomes a SearchBackupItem to be listed. If any
            // folders were found, their listings start and CheckListing takes over; otherwise the
            // first queued job starts here.
            DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            // With no target entries the window goes through CloseWindow, which on the progress
            // page asks the user to confirm the cancel.
            if (profile._BackupRestoreTargetPath.Count <= 0)
            {
                CloseWindow();
                return;
            }
            try
            {
                // File Cache clear
                FileService_.RemoveCache(DeviceConnection);
                int cnt = 0;
                foreach (BnRTargetFolders item in profile._BackupRestoreTargetPath)
                {
                    // Extensions of music, video and photo entries build up in _fileExts as
                    // "ext;ext;". SearchTargetItem later uses this text to decide which listed
                    // files to copy.
                    if (item.Contents.ToLower().Contains("music") || item.Contents.ToLower().Contains("video") || item.Contents.ToLower().Contains("photo"))
                    {
                        foreach (string exts in item.FileExt)
                        {
                            _fileExts += exts + ";";
                        }
                    }
                    // 이미 같은것이 있는 경우 처리
                    for (int i = 0; i < cnt; i++)
                    {
                        if (profile._BackupRestoreTargetPath[i].FolderName == item.FolderName && item.FileName == "*")
                        {
                            break;
                        }
                    }
                    cnt++;
                    if (IsBackupItem(item.Contents))
                    {
                        // 타겟 경로를 구한다.
                        string target = GetTargetPath(item.FolderName);

                        // A real file name is appended to the folder path; "*", an empty name or
                        // null means the whole folder.
                        if (item.FileName != null && item.FileName != "*" && item.FileName != "")
                        {
                            target = target + "\\" + item.FileName;
                        }

                        IFileSystemObject_ targetFolder = null;

                        // The lookup is tried up to 5 times, clearing the file cache and waiting
                        // one second after each miss. A missing target therefore delays the loop
                        // by about five seconds before it is skipped.
                        for (int i = 0; i < 5; i++)
                        {
                            targetFolder = FileService_.GetFileSystemObject(DeviceConnection, target);
                            if (targetFolder != null) break;
                            FileService_.RemoveCache(DeviceConnection);
                            Thread.Sleep(1000);
                        }

                        if (targetFolder != null)
                        {
                            // A DeviceFile_ is a single file, and its local folder is chosen from
                            // its extension's media type. Anything else is treated as a folder and
                            // queued for listing.
                            if (targetFolder is DeviceFile_)
                            {
                                IFolder_ uploadTarget = GetUploadPath(GetMediaType(GetFileExtention(targetFolder)), item.FolderName);
                                // 파일인 경우
                                AddTrasnferTarget(targetFolder, uploadTarget);
                            }
                            else
                            {
                                SearchBackupItem _item = new SearchBackupItem(this);
                                _item._currentItem = (IFolder_)targetFolder;
                                _item.folderName = item.FolderName;
                                _searchList.Add(_item);
                            }
                        }
                    }
                }

                // _currentCallCount is raised before each CallListing, so the count already covers
                // a listing that completes while the loop is still starting the others.
                if (_searchList.Count > 0)
                {
                    foreach (SearchBackupItem item in _searchList)
                    {
                        _currentCallCount++;
                        item.CallListing();
                    }
                }
                else
                {
                    // With nothing to list and nothing queued, Transfer_JobEnd is called directly.
                    // Its else branch then finishes the backup, because 0 is not less than a count
                    // of 0.
                    if (_transferItems.Count == 0)
                    {
                        Transfer_JobEnd(this, null);
                    }
                    // Begins only the first queued job. Transfer_JobEnd starts each following job
                    // when the previous one ends, so the copies run one at a time.
                    foreach (TransferItem job in _transferItems)
                    {
                        CurrentTransferItem = job;
                        _currentCnt++;
                        job.filejob.Begin();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion BADA BNR

        /// <summary>
        /// Classifies a path by the text after its last dot, in upper case. Without a dot,
        /// LastIndexOf returns -1 and Remove(0, 0) keeps the whole name. Tests use Contains in a
        /// fixed order, so the first match wins. A name such as configuration.bk matches no
        /// extension and falls through to the full-path test for CONFIGURATION.
        /// </summary>
        public static FILETYPE GetFileType(string strPath)
        {
            FILETYPE filetype = FILETYPE.FILETYPE_NONE;
            string fileDot = strPath.ToUpper();

            string ext;
            // if file doesn't have extension return filetype none
            try
            {
                ext = fileDot.Remove(0, fileDot.LastIndexOf('.') + 1);
            }
            catch (Exception)
            {
                return filetype;
            }

            if (ext.Contains("JPG") || ext.Contains("JPEG")) { filetype = FILETYPE.FILETYPE_JPG; }
            else if (ext.Contains("GIF")) { filetype = FILETYPE.FILETYPE_GIF; }
            else if (ext.Contains("BMP")) { filetype = FILETYPE.FILETYPE_BMP; }
            else if (ext.Contains("WBMP")) { filetype = FILETYPE.FILETYPE_WBMP; }
            else if (ext.Contains("PNG")) { filetype = FILETYPE.FILETYPE_PNG; }
            else if (ext.Contains("TIF") || ext.Contains("TIFF")) { filetype = FILETYPE.FILETYPE_TIF; }
            else if (ext.Contains("MP3")) { filetype = FILETYPE.FILETYPE_MP3; }
            else if (ext.Contains("AAC")) { filetype = FILETYPE.FILETYPE_AAC; }
            else if (ext.Contains("AMR")) { filetype = FILETYPE.FILETYPE_AMR; }
            else if (ext.Contains("M4A")) { filetype = FILETYPE.FILETYPE_M4A; }
            else if (ext.Contains("WAV")) { filetype = FILETYPE.FILETYPE_WAV; }
            else if (ext.Contains("WMA")) { filetype = FILETYPE.FILETYPE_WMA; }
            else if (ext.Contains("OGG")) { filetype = FILETYPE.FILETYPE_OGG; }
            else if (ext.Contains("MID") || ext.Contains("MIDI")) { filetype = FILETYPE.FILETYPE_MID; }
            else if (ext.Contains("QCP")) { filetype = FILETYPE.FILETYPE_QCP; }
            else if (ext.Contains("MMF")) { filetype = FILETYPE.FILETYPE_MMF; }
            else if (ext.Contains("MA2")) { filetype = FILETYPE.FILETYPE_MA2; }
            else if (ext.Contains("MA3")) { filetype = FILETYPE.FILETYPE_MA3; }
            else if (ext.Contains("MA4")) { filetype = FILETYPE.FILETYPE_MA4; }
            else if (ext.Contains("MA5")) { filetype = FILETYPE.FILETYPE_MA5; }
            else if (ext.Contains("MA7")) { filetype = FILETYPE.FILETYPE_MA7; }
            else if (ext.Contains("3GA")) { filetype = FILETYPE.FILETYPE_3GA; }
            else if (ext.Contains("IMY")) { filetype = FILETYPE.FILETYPE_IMY; }
            else if (ext.Contains("3GP")) { filetype = FILETYPE.FILETYPE_3GP; }
            else if (ext.Contains("MP4")) { filetype = FILETYPE.FILETYPE_MP4; }
            else if (ext.Contains("M4V")) { filetype = FILETYPE.FILETYPE_M4V; }
            else if (ext.Contains("AVI")) { filetype = FILETYPE.FILETYPE_AVI; }
            else if (ext.Contains("MPG") || ext.Contains("MPEG")) { filetype = FILETYPE.FILETYPE_MPEG; }
            else if (ext.Contains("DIVX")) { filetype = FILETYPE.FILETYPE_DIVX; }
            else if (ext.Contains("ASF")) { filetype = FILETYPE.FILETYPE_ASF; }
            else if (ext.Contains("WMV")) { filetype = FILETYPE.FILETYPE_WMV; }
            else if (fileDot.Contains("BOOKMARK")) { filetype = FILETYPE.FILETYPE_BOOKMARK; }
            else if (fileDot.Contains("CONFIGURATION")) { filetype = FILETYPE.FILETYPE_CONFIGURATION; }
            return filetype;
        }

        /// <summary>
        /// Picks the category from the running item's display name. Configuration and bookmark
        /// items always report 100 with a fixed caption. Media items report Current * 100 / Max, so
        /// Current 3 of Max 4 gives 75. Items of any other type produce no update.
        /// </summary>
        private void Transfer_ProgressEvent(object sender, ProgressChangedEventArgs e)
        {
            // BADA - 전송중..
            if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_CONFIGURATION)
            {
                Bada_Progress((int)BadaItemCategory.Config, 100, "Configuration.bk");
                return;
            }
            if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_BOOKMARK)
            {
                Bada_Progress((int)BadaItemCategory.Bookmark, 100, "Bookamrk.bk");
                return;
            }
            if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_AUDIO)
            {
                Bada_Progress((int)BadaItemCategory.Music, (int)(e.JobInfo.Current * 100 / e.JobInfo.Max), CurrentTransferItem.fileobj.DisplayName);
                return;
            }
            else if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_IMAGE)
            {
                Bada_Progress((int)BadaItemCategory.Photo, (int)(e.JobInfo.Current * 100 / e.JobInfo.Max), CurrentTransferItem.fileobj.DisplayName);
                return;
            }
            else if (GetMediaType(GetFileType(CurrentTransferItem.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_VIDEO)
            {
                Bada_Progress((int)BadaItemCategory.Video, (int)(e.JobInfo.Current * 100 / e.JobInfo.Max), CurrentTransferItem.fileobj.DisplayName);
                return;
            }
        }

        /// <summary>
        /// Prepares, but does not start, a copy of one device object into the given local folder.
        /// The copy is set up on the job, progress and end handlers are attached, and the job is
        /// appended to _transferItems. Attaching Transfer_JobEnd to every job is what chains the
        /// queue.
        /// </summary>
        public void AddTrasnferTarget(IFileSystemObject_ fileobj, IFolder_ uploadTargetFolder)
        {
            IFileJob_ job = new FileJob_();
            fileobj.CopyTo(uploadTargetFolder, ref job);
            job.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(Transfer_ProgressEvent);
            job.JobEnd += new EventHandler<JobEndEventArgs>(Transfer_JobEnd);
            TransferItem _item = new TransferItem();
            _item.filejob = job;
            _item.fileobj = fileobj;
            _item.UploadPath = uploadTargetFolder.FullPath;
            // The stored type comes from an exact extension match. CheckListing sorts the queue by
            // GetFileType on the display name instead.
            _item.FileType = (int)GetFileExtention(fileobj);
            _transferItems.Add(_item);
        }

        /// <summary>
        /// Called when a copy ends, or directly with null when there was nothing to copy. While
        /// unstarted items remain, it begins the next one and post-increments _currentCnt. The
        /// counter moves only when the next item's media type differs from the previous one. For
        /// Config, Music, Music, Photo, it therefore rises at Music and at Photo but not at the
        /// second Music.
        /// </summary>
        private void Transfer_JobEnd(object sender, JobEndEventArgs e)
        {
            if (_currentCnt < _transferItems.Count)
            {
                if (_currentCnt > 0)
                {
                    if (GetMediaType(GetFileType(_transferItems[_currentCnt].fileobj.DisplayName))
                    != GetMediaType(GetFileType(_transferItems[_currentCnt - 1].fileobj.DisplayName)))
                    {
                        m_nCurFileCnt++;
                    }
                }

                CurrentTransferItem = _transferItems[_currentCnt];
                _transferItems[_currentCnt++].filejob.Begin();
            }
            else
            {
                // After the last copy, the finishing work is queued to the UI thread in this
                // order: refresh _currentFileName, write the .sbu index, show the completion page,
                // finish and release _BackupRestore, end the operation and remove staging, then
                // empty the queue.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    // 작업 끝나면 백업파일(SBU)가 Upload된 위치에 File을 만듬
                    _currentFileName = GetFileName();
                    MakeSBUFile(_transferItems);

                    SetActivaeGrid(PageLevel.Level1_2);

                    _BackupRestore.BackupFinish();
                    _BackupRestore.DeInit();

                    EndBackupOperation();

                    // Cleared last because MakeSBUFile above walks this list.
                    _transferItems.Clear();
                }));
            }
        }

        /// <summary>
        /// Ends the backup's FirmwareUpdate operation and removes its temporary folder and the
        /// phonebook and group files.
        /// </summary>
        private void EndBackupOperation()
        {
            // Backup/Restore 하는 동안 권장펌웨어 버전은 계속 null 이어야함
            tempDeviceConnection.EndOperation(DeviceConnectionOperation.FirmwareUpdate);

            // 임시 폴더 삭제
            DeleteFolder(_tempWorkingPath);

            // Phonebook
            try
            {
                // These paths are set only by PhonebookUpload. When it never ran they are null,
                // File.Exists returns false, and nothing is deleted.
                if (File.Exists(phonebookPath)) { File.Delete(phonebookPath); }
                if (File.Exists(groupPath)) { File.Delete(groupPath); }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 삭제
        /// </summary>
        /// <param name="strPath">폴더 경로</param>
        /// <returns></returns>
        public bool DeleteFolder(string strPath)
        {
            // Clears attributes on every file in the tree first, because a recursive
            // Directory.Delete fails on read-only files. Returns false on any error, and true when
            // the folder was removed or did not exist.
            try
            {
                if (Directory.Exists(strPath))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(strPath);
                    FileInfo[] fileInfo = dirInfo.GetFiles("*.*", SearchOption.AllDirectories);
                    foreach (FileInfo fileinfo in fileInfo)
                    {
                        fileinfo.Attributes = FileAttributes.Normal;
                    }
                    Directory.Delete(strPath, true);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        private string GetFileNameSBU()
        {
            // Same pattern as GetFileName, plus two-digit seconds and the .sbu extension. Unlike
            // GetFileName, it leaves _currentFileName untouched.
            string filename = null;
            DateTime date = DateTime.Now;
            // File format is [%04d%02d%02iT%d%02d%02d.sbu]
            filename = String.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}{5:D2}.sbu",
                date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
            return _workingPath + "\\" + filename;
        }

        public void MakeSBUFile(List<TransferItem> _transferItems)
        {
            try
            {
                // Writes the backup index. Model and path go under a registry key named after the
                // .sbu file. Phonebook and group blocks are attached when PhonebookUpload filled
                // them, and bookmark and configuration items become single blocks. Every other
                // item is added to FileList with its device and local paths, and a registry flag
                // is set for each media kind found. A failing item is reported and skipped; any
                // other error aborts and is reported.
                SBUManager nManager = new SBUManager();
                BackupInfo backupInfo = new BackupInfo();
                string strFilepath = GetFileNameSBU();
                string strRegkey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\BnR\\";
                // The key ends with the .sbu file name taken after the last backslash.
                // Registry.SetValue creates the key when it does not exist.
                strRegkey += strFilepath.Substring(strFilepath.LastIndexOf("\\") + 1);
                int nIndex = 0;
                backupInfo.BlockCount = 30;
                backupInfo.strCountry = "Korea";
                backupInfo.strTargetFilepath = strFilepath;
                backupInfo.strLanguage = "";
                strSBUModelName = DeviceConnection.DeviceDisplayName;
                backupInfo.strModelName = strSBUModelName;
                Registry.SetValue(strRegkey, "Model", backupInfo.strModelName);
                Registry.SetValue(strRegkey, "FullPath", strFilepath);

                // Phonebook is marked in the registry only through this block; the group block
                // sets no registry value.
                if (PhonebookBlock.strTitle != "" && PhonebookBlock.strTitle != null)
                {
                    nManager.ContactBlock.Init();
                    nManager.ContactType = SBUTYPE.SBU_FOLDER;
                    nManager.ContactBlock = PhonebookBlock;
                    Registry.SetValue(strRegkey, "Phonebook", "TRUE");
                }

                if (GroupBlock.strTitle != "" && GroupBlock.strTitle != null)
                {
                    nManager.ContGroupBlock.Init();
                    nManager.ContGroupType = SBUTYPE.SBU_FOLDER;
                    nManager.ContGroupBlock = GroupBlock;
                }

                foreach (TransferItem item in _transferItems)
                {
                    SBUFile nFile = new SBUFile();
                    try
                    {
                        // Bookmark and configuration items replace their block each time, so the
                        // last such item wins. The continue also skips the nIndex increment, which
                        // keeps the indexes consecutive among media files.
                        if (SBUItemConverter.GetFileType(item.fileobj.FileInfo.Name).Equals(FILETYPE.FILETYPE_BOOKMARK) == true)
                        {
                            nManager.BookmarkBlock.Init();
                            ContentBlock block = new ContentBlock();
                            block.eDataType = DATATYPE.DATA_FILE_STORAGE;
                            block.strBlockPath = item.UploadPath + "\\" + item.fileobj.FileInfo.Name;
                            block.strTitle = item.fileobj.FileInfo.Name;
                            block.strVersion = "v1.0";
                            nManager.BookmarkType = SBUTYPE.SBU_FOLDER;
                            nManager.BookmarkBlock = block;
                            Registry.SetValue(strRegkey, "Bookmark", "TRUE");
                            continue;
                        }

                        if (SBUItemConverter.GetFileType(item.fileobj.FileInfo.Name).Equals(FILETYPE.FILETYPE_CONFIGURATION) == true)
                        {
                            nManager.SystemBlock.Init();
                            ContentBlock block = new ContentBlock();
                            block.eDataType = DATATYPE.DATA_FILE_STORAGE;
                            block.strBlockPath = item.UploadPath + "\\" + item.fileobj.FileInfo.Name;
                            block.strTitle = item.fileobj.FileInfo.Name;
                            block.strVersion = "v1.0";
                            nManager.SystemType = SBUTYPE.SBU_FOLDER;
                            nManager.SystemBlock = block;
                            Registry.SetValue(strRegkey, "Config", "TRUE");
                            continue;
                        }
                        // The part of FullPath after the first ':' becomes the original device
                        // path. A path with no ':' makes test[1] throw, and the per-item handler
                        // catches that.
                        string[] test = item.fileobj.FullPath.Split(':');
                        nFile.m_index = nIndex;
                        nFile.m_dataItem.strFilepath = item.UploadPath + "\\" + item.fileobj.FileInfo.Name;
                        nFile.m_field.orginalPath = test[1];
                        nFile.m_field.savePath = item.UploadPath + "\\" + item.fileobj.FileInfo.Name;
                        // The type is derived again from the local path through SBUItemConverter,
                        // and its media kind decides which registry flags are set.
                        nFile.m_field.efileType = SBUItemConverter.GetFileType(nFile.m_field.savePath);

                        if (GetMediaType(nFile.m_field.efileType) == MEDIATYPE.MEDIATYPE_AUDIO)
                        {
                            Registry.SetValue(strRegkey, "Music", "TRUE");
                        }
                        if (GetMediaType(nFile.m_field.efileType) == MEDIATYPE.MEDIATYPE_IMAGE)
                        {
                            Registry.SetValue(strRegkey, "Photo", "TRUE");
                        }
                        if (GetMediaType(nFile.m_field.efileType) == MEDIATYPE.MEDIATYPE_VIDEO)
                        {
                            Registry.SetValue(strRegkey, "Video", "TRUE");
                        }
                        nFile.m_field.eStorage = STORAGETYPE.STORAGE_PHONE;
                        nManager.FileList.Add(nFile);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    nIndex++;
                }
                nManager.Save(strFilepath, backupInfo);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        public FILETYPE GetFileExtention(IFileSystemObject_ item)
        {
            // Matches the display name's extension exactly, ignoring case, so only the listed
            // spellings count; photo.jpeg, for example, gives FILETYPE_ETC. The four backup files
            // are recognised by their whole name, such as configuration.bk. Anything else is
            // FILETYPE_ETC.
            string path = item.DisplayName;
            string ext = Path.GetExtension(path).TrimStart('.');

            if (ext.ToLower().Equals("jpg")) return FILETYPE.FILETYPE_JPG;
            else if (ext.ToLower().Equals("gif")) return FILETYPE.FILETYPE_GIF;
            else if (ext.ToLower().Equals("bmp")) return FILETYPE.FILETYPE_BMP;
            else if (ext.ToLower().Equals("wbmp")) return FILETYPE.FILETYPE_WBMP;
            else if (ext.ToLower().Equals("png")) return FILETYPE.FILETYPE_PNG;
            else if (ext.ToLower().Equals("tif")) return FILETYPE.FILETYPE_TIF;
            else if (ext.ToLower().Equals("mp3")) return FILETYPE.FILETYPE_MP3;
            else if (ext.ToLower().Equals("aac")) return FILETYPE.FILETYPE_AAC;
            else if (ext.ToLower().Equals("amr")) return FILETYPE.FILETYPE_AMR;
            else if (ext.ToLower().Equals("m4a")) return FILETYPE.FILETYPE_M4A;
            else if (ext.ToLower().Equals("wav")) return FILETYPE.FILETYPE_WAV;
            else if (ext.ToLower().Equals("wma")) return FILETYPE.FILETYPE_WMA;
            else if (ext.ToLower().Equals("ogg")) return FILETYPE.FILETYPE_OGG;
            else if (ext.ToLower().Equals("mid")) return FILETYPE.FILETYPE_MID;
            else if (ext.ToLower().Equals("mmf")) return FILETYPE.FILETYPE_MMF;
            else if (ext.ToLower().Equals("qcp")) return FILETYPE.FILETYPE_QCP;
            else if (ext.ToLower().Equals("ma2")) return FILETYPE.FILETYPE_MA2;
            else if (ext.ToLower().Equals("ma3")) return FILETYPE.FILETYPE_MA3;
            else if (ext.ToLower().Equals("ma4")) return FILETYPE.FILETYPE_MA4;
            else if (ext.ToLower().Equals("ma5")) return FILETYPE.FILETYPE_MA5;
            else if (ext.ToLower().Equals("ma7")) return FILETYPE.FILETYPE_MA7;
            else if (ext.ToLower().Equals("mp4")) return FILETYPE.FILETYPE_MP4;
            else if (ext.ToLower().Equals("m4v")) return FILETYPE.FILETYPE_M4V;
            else if (ext.ToLower().Equals("avi")) return FILETYPE.FILETYPE_AVI;
            else if (ext.ToLower().Equals("mpg")) return FILETYPE.FILETYPE_MPEG;
            else if (ext.ToLower().Equals("dixx")) return FILETYPE.FILETYPE_DIVX;
            else if (ext.ToLower().Equals("asf")) return FILETYPE.FILETYPE_ASF;
            else if (ext.ToLower().Equals("wmv")) return FILETYPE.FILETYPE_WMV;
            else if (ext.ToLower().Equals("3gp")) return FILETYPE.FILETYPE_3GP;
            else if (ext.ToLower().Equals("k3g")) return FILETYPE.FILETYPE_K3G;
            else if (ext.ToLower().Equals("3ga")) return FILETYPE.FILETYPE_3GA;
            else if (ext.ToLower().Equals("amr")) return FILETYPE.FILETYPE_AMR;
            else if (ext.ToLower().Equals("imy")) return FILETYPE.FILETYPE_IMY;
            else if (path.ToLower().Equals("pb.bk")) return FILETYPE.FILETYPE_PHONEBOOKBAK;
            else if (path.ToLower().Equals("cal.bk")) return FILETYPE.FILETYPE_SCHEDULE;
            else if (path.ToLower().Equals("configuration.bk")) return FILETYPE.FILETYPE_CONFIGURATION;
            else if (path.ToLower().Equals("bookmark.bk")) return FILETYPE.FILETYPE_BOOKMARK;
            else return FILETYPE.FILETYPE_ETC;
        }

        public static MEDIATYPE GetMediaType(FILETYPE enType)
        {
            // Groups file types into image, audio and video, plus the bookmark and configuration
            // backups. Everything else, including FILETYPE_ETC and K3G, maps to MEDIATYPE_NONE,
            // which GetUploadPath sends to its default branch.
            MEDIATYPE enMt = MEDIATYPE.MEDIATYPE_NONE;

            if ((enType == FILETYPE.FILETYPE_JPG) ||
                (enType == FILETYPE.FILETYPE_GIF) ||
                (enType == FILETYPE.FILETYPE_BMP) ||
                (enType == FILETYPE.FILETYPE_WBMP) ||
                (enType == FILETYPE.FILETYPE_PNG) ||
                (enType == FILETYPE.FILETYPE_TIF))
            {
                enMt = MEDIATYPE.MEDIATYPE_IMAGE;
            }
            else if ((enType == FILETYPE.FILETYPE_MP3) ||
                     (enType == FILETYPE.FILETYPE_AAC) ||
                     (enType == FILETYPE.FILETYPE_AMR) ||
                     (enType == FILETYPE.FILETYPE_M4A) ||
                     (enType == FILETYPE.FILETYPE_WAV) ||
                     (enType == FILETYPE.FILETYPE_WMA) ||
                     (enType == FILETYPE.FILETYPE_OGG) ||
                     (enType == FILETYPE.FILETYPE_MID) ||
                     (enType == FILETYPE.FILETYPE_QCP) ||
                     (enType == FILETYPE.FILETYPE_MMF) ||
                     (enType == FILETYPE.FILETYPE_MA2) ||
                     (enType == FILETYPE.FILETYPE_IMY) ||
                     (enType == FILETYPE.FILETYPE_MA3) ||
                     (enType == FILETYPE.FILETYPE_MA4) ||
                     (enType == FILETYPE.FILETYPE_MA5) ||
                     (enType == FILETYPE.FILETYPE_MA7) ||
                     (enType == FILETYPE.FILETYPE_3GA))
            {
                enMt = MEDIATYPE.MEDIATYPE_AUDIO;
            }
            else if ((enType == FILETYPE.FILETYPE_MP4) ||
                     (enType == FILETYPE.FILETYPE_M4V) ||
                     (enType == FILETYPE.FILETYPE_AVI) ||
                     (enType == FILETYPE.FILETYPE_MPEG) ||
                     (enType == FILETYPE.FILETYPE_DIVX) ||
                     (enType == FILETYPE.FILETYPE_ASF) ||
                     (enType == FILETYPE.FILETYPE_WMV) ||
                     (enType == FILETYPE.FILETYPE_3GP))
            {
                enMt = MEDIATYPE.MEDIATYPE_VIDEO;
            }
            else if (enType == FILETYPE.FILETYPE_BOOKMARK)
            {
                enMt = MEDIATYPE.MEDIATYPE_BOOKMARK;
            }
            else if (enType == FILETYPE.FILETYPE_CONFIGURATION)
            {
                enMt = MEDIATYPE.MEDIATYPE_CONFIGURATION;
            }

            return enMt;
        }

        private IFolder_ GetUploadPath(MEDIATYPE mediaType, string folderName)
        {
            // Builds the local staging folder from _tempWorkingPath and a Music, Photo or Video
            // folder. Other types use a folder named after _currentFileName without its extension
            // when set, or none. The storage prefix and path from folderName are then joined
            // without the colon; for example, audio from internal:/Music gives
            // Tmp\Music\internal/Music. folderName must contain ':', or path[1] throws.
            string fullpath = _tempWorkingPath;
            string[] path = folderName.Split(':');

            if (mediaType == MEDIATYPE.MEDIATYPE_AUDIO)
            {
                fullpath = fullpath + @"\Music\" + path[0] + path[1];
            }
            else if (mediaType == MEDIATYPE.MEDIATYPE_IMAGE)
            {
                fullpath = fullpath + @"\Photo\" + path[0] + path[1];
            }
            else if (mediaType == MEDIATYPE.MEDIATYPE_VIDEO)
            {
                fullpath = fullpath + @"\Video\" + path[0] + path[1];
            }
            else
            {
                if (_currentFileName != null)
                {
                    fullpath = fullpath + @"\" + Path.GetFileNameWithoutExtension(_currentFileName) + @"\" + path[0] + path[1];
                }
                else
                {
                    fullpath = fullpath + @"\" + path[0] + path[1];
                }
            }

            if (!Directory.Exists(fullpath))
            {
                Directory.CreateDirectory(fullpath);
            }

            // The folder node is made from everything before the last backslash as the parent and
            // the remainder as the name.
            int index = fullpath.LastIndexOf('\\');
            string _full = fullpath.Substring(0, index);
            string _short = fullpath.Substring(index + 1);

            var _upload = FileService_.CreateLocalFolderNode(_full, _short);
            _upload.FileWatcherEnd();
            return _upload;
        }

        private string GetTargetPath(string path)
        {
            // Maps the storage prefix (internal, external or system, in any case) to the drive
            // name of the first listed connection with that volume type, with surrounding
            // parentheses trimmed. The path part is then appended with slashes turned into
            // backslashes. DeviceConnection is also switched to that connection, so later
            // file-service calls in Upload reach the same volume. With no matching connection,
            // storagename stays null and only the path part is returned.
            string _path = null;
            char[] brackets = new char[2] { '(', ')' };
            string[] folder = path.Split(':');
            string storagename = null;

            foreach (IDeviceConnection conn in DeviceConnection.Parent.DeviceConnectionList)
            {
                if ((conn.VolumeInfo == VolumeInfo.Internal) && (folder[0].ToLower() == "internal"))
                {
                    storagename = FileService_.GetDriveName(conn, 0);
                    storagename = storagename.TrimStart(brackets).TrimEnd(brackets);
                    if (DeviceConnection == conn)
                    {
                        break;
                    }
                    else
                    {
                        DeviceConnection = conn;
                        break;
                    }
                }
                else if ((conn.VolumeInfo == VolumeInfo.External) && (folder[0].ToLower() == "external"))
                {
                    storagename = FileService_.GetDriveName(conn, 0);
                    storagename = storagename.TrimStart(brackets).TrimEnd(brackets);
                    if (DeviceConnection == conn)
                    {
                        break;
                    }
                    else
                    {
                        DeviceConnection = conn;
                        break;
                    }
                }
                else if ((conn.VolumeInfo == VolumeInfo.System) && (folder[0].ToLower() == "system"))
                {
                    storagename = FileService_.GetDriveName(conn, 0);
                    storagename = storagename.TrimStart(brackets).TrimEnd(brackets);
                    if (DeviceConnection == conn)
                    {
                        break;
                    }
                    else
                    {
                        DeviceConnection = conn;
                        break;
                    }
                }
            }
            _path = storagename + folder[1];
            _path = _path.Replace('/', '\\');
            return _path;
        }

        private bool IsBackupItem(string contents)
        {
            // Phonebook has its own session, so a checked Phonebook returns false at once.
            // Otherwise each keyword test returns true when its box is checked, so an entry naming
            // several categories is included if any checked one matches. Null or empty text is
            // never included.
            if (contents == null || contents == "") { return false; }
            if (contents.ToLower().Contains("phonebook")) { if (ui_chkBada_Phonebook.IsChecked == true) { return false; } }
            if (contents.ToLower().Contains("bookmark")) { if (ui_chkBada_Bookmark.IsChecked == true) { return true; } }
            if (contents.ToLower().Contains("configuration")) { if (ui_chkBada_Config.IsChecked == true) { return true; } }
            if (contents.ToLower().Contains("music")) { if (ui_chkBada_Music.IsChecked == true) { return true; } }
            if (contents.ToLower().Contains("video")) { if (ui_chkBada_Video.IsChecked == true) { return true; } }
            if (contents.ToLower().Contains("photo")) { if (ui_chkBada_Photo.IsChecked == true) { return true; } }
            return false;
        }
        public void SearchTargetItem(SearchBackupItem item)
        {
            // Handles one completed listing. Each subfolder becomes a new SearchBackupItem,
            // counted in _currentCallCount before its listing starts. Each file whose extension
            // appears in _fileExts is queued for copying into the staging folder for the parent's
            // folderName. Child listings start only after every child has been examined.
            List<SearchBackupItem> child = new List<SearchBackupItem>();

            SearchBackupItem _item;

            foreach (IFileSystemObject_ i in item._currentItem.ChildList)
            {
                if (i is DeviceFolder_)
                {
                    _item = new SearchBackupItem(this);
                    _item._currentItem = (IFolder_)i;
                    string[] path = item.folderName.Split(':');
                    // The child keeps the parent's storage prefix and takes its path from the
                    // first backslash of its FullPath. For example, prefix internal with FullPath
                    // Card\Music\Pop gives internal:\Music\Pop.
                    _item.folderName = path[0] + ":" + i.FullPath.Substring(i.FullPath.IndexOf('\\'));
                    child.Add(_item);
                    _currentCallCount++;
                }
                else
                {
                    if(_fileExts.ToLower().Contains(Path.GetExtension(i.FullPath).TrimStart('.').ToLower()))
                    {
                        AddTrasnferTarget(i, GetUploadPath(GetMediaType(GetFileExtention(i)), item.folderName));
                    }
                }
            }

            foreach (SearchBackupItem i in child)
            {
                _searchList.Add(i);
                i.CallListing();
            }
            child.Clear();
        }

        /// <summary>
        /// Staging root for copied files, the working path plus \Tmp. It is set in BackupStart(int)
        /// and removed by EndBackupOperation.
        /// </summary>
        string _tempWorkingPath;

        string _fileExts = "";


        /// <summary>
        /// _searchList keeps every folder queued for listing, so CheckListing can tell whether all
        /// have completed. _transferItems is the copy queue: CheckListing reorders it and
        /// Transfer_JobEnd consumes it.
        /// </summary>
        List<SearchBackupItem> _searchList = new List<SearchBackupItem>();
        List<TransferItem> _transferItems = new List<TransferItem>();


        public void CheckListing(SearchBackupItem item)
        {
            // The item is expanded only when its listing finished with children. An empty folder
            // is skipped but still counted down below.
            if (item._isListingComplete && item._currentItem.ChildList.Count > 0)
            {
                SearchTargetItem(item);
            }

            // Lowered after SearchTargetItem has already raised the count for any subfolders, so
            // the count cannot reach zero while child listings are pending.
            _currentCallCount--;

            if (_currentCallCount == 0)
            {
                bool isSearchComplete = true;
                foreach (SearchBackupItem i in _searchList)
                {
                    if (i._isListingComplete == false)
                    {
                        isSearchComplete = false;
                        break;
                    }
                }

                TransferItemsMusic.Clear();
                TransferItemsPhoto.Clear();
                TransferItemsVideo.Clear();
                TransferItemsBookmark.Clear();
                TransferItemsConfig.Clear();

                foreach (TransferItem i in _transferItems)
                {
                    if (GetMediaType(GetFileType(i.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_AUDIO) 
                    {
                        if (ui_chkBada_Music.IsChecked == true)
                        {
                            TransferItemsMusic.Add(i); // MEDIATYPE.MEDIATYPE_AUDIO
                        }
                    }
                    if (GetMediaType(GetFileType(i.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_IMAGE)
                    {
                        if (ui_chkBada_Photo.IsChecked == true)
                        {
                            TransferItemsPhoto.Add(i);
                        }
                    }
                    if (GetMediaType(GetFileType(i.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_VIDEO)
                    {
                        if (ui_chkBada_Video.IsChecked == true)
                        {
                            TransferItemsVideo.Add(i);
                        }
                    }
                    if (GetMediaType(GetFileType(i.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_BOOKMARK)
                    {
                        if (ui_chkBada_Bookmark.IsChecked == true)
                        {
                            TransferItemsBookmark.Add(i);
                        }
                    }
                    if (GetMediaType(GetFileType(i.fileobj.DisplayName)) == MEDIATYPE.MEDIATYPE_CONFIGURATION)
                    {
                        if (ui_chkBada_Config.IsChecked == true)
                        {
                            TransferItemsConfig.Add(i);
                        }
                    }
                }

                // Types outside the five buckets, such as FILETYPE_ETC, are not added back and so
                // are never copied. Types whose box is unchecked are dropped as well.
                _transferItems.Clear();

                //순서대로 ADD
                foreach (TransferItem i in TransferItemsConfig)
                {
                    _transferItems.Add(i);
                }
                foreach (TransferItem i in TransferItemsBookmark)
                {
                    _transferItems.Add(i);
                }
                foreach (TransferItem i in TransferItemsMusic)
                {
                    _transferItems.Add(i);
                }
                foreach (TransferItem i in TransferItemsPhoto)
                {
                    _transferItems.Add(i);
                }
                foreach (TransferItem i in TransferItemsVideo)
                {
                    _transferItems.Add(i);
                }

                if (_transferItems.Count > 0)
                {
                    // The first job starts only once every listed folder has completed and no job
                    // has begun yet.
                    if (isSearchComplete && _currentCnt == 0)
                    {
                        CurrentTransferItem = _transferItems[_currentCnt];
                        // The first job raises the counter for its category; Transfer_JobEnd
                        // raises it again at each later change of category.
                        m_nCurFileCnt++;
                        _transferItems[_currentCnt++].filejob.Begin();
                    }
                }
                else if (isSearchComplete)
                {
                    Transfer_JobEnd(this, null);
                }
            }
        }

        public void PhonebookUpload(string path)
        {
            // Treats the event message as ';'-separated paths. Element 1 is the group file and
            // element 2 the phonebook file, and element 0 is not used. Each file is wrapped as a
            // file-storage block for MakeSBUFile and remembered for deletion in
            // EndBackupOperation. Messages with fewer than two parts are ignored.
            string[] files = path.Split(';');

            if (files.Count() < 2)
            {
                return;
            }

            //Group
            GroupBlock.eDataType = DATATYPE.DATA_FILE_STORAGE;
            GroupBlock.strBlockPath = files[1];
            GroupBlock.strTitle = "Group";
            GroupBlock.strVersion = "v1.0";
            groupPath = files[1];

            //BaDa의 경우 Default로  Phonebook.bk라는 파일 명으로 저장된다.
            PhonebookBlock.eDataType = DATATYPE.DATA_FILE_STORAGE;
            PhonebookBlock.strBlockPath = files[2];
            PhonebookBlock.strTitle = "Phonebook";
            PhonebookBlock.strVersion = "v1.0";
            phonebookPath = files[2];
        }

        string phonebookPath;
        string groupPath;


        private void BackupRestoreEventPhonebook(object sender, BackupRestoreEventArgs e)
        {
            try
            {
                // On success, the phonebook counts as one finished category and is shown at 100 %.
                // The handler then either releases the phonebook session and starts Upload for the
                // other checked categories or, if Phonebook was the only one, finishes the main
                // session, writes the .sbu file and shows the completion page.
                if (e.BnRmode == BackupRestoreMode.ModeBackup && e.BnRState == BackupRestoreState.Success)
                {
                    string data = e.EventStringMessage;

                    m_nCurFileCnt++;
                    // Phonebook cpmplete Event만 우선 처리
                    Bada_Progress((int)BadaItemCategory.Phonebook, 100, "");
                    PhonebookUpload(e.EventStringMessage);
                    if (ui_chkBada_Bookmark.IsChecked == true || ui_chkBada_Config.IsChecked == true || ui_chkBada_Music.IsChecked == true || ui_chkBada_Photo.IsChecked == true || ui_chkBada_Video.IsChecked == true)
                    {
                        // 타입 전송이 있는 경우
                        data = e.EventStringMessage;
                        // For a FINISH message, PhonebookUpload above found fewer than two parts
                        // and returned, and Upload is not started.
                        if (data != @"FINISH")
                        {
                            _BackupRestorePhonebook.DeInitPhonebook();
                            Upload();
                        }
                    }
                    else
                    {
                        // Backup이 끝난 경우
                        _BackupRestore.BackupFinish();
                        _BackupRestore.DeInit();
                        MakeSBUFile(_transferItems);
                        SetActivaeGrid(PageLevel.Level1_2);
                        EndBackupOperation();
                    }
                }
                else
                {
                    // 실패, 시간 초과, 취소
                    string message = string.Format("<{0}> \r\n {1}", DeviceConnection.DeviceDisplayName, Res.BNR_MSG_TRANSFER_FAIL);
                    // When the popup returns true, the page is treated as complete, so CloseWindow
                    // closes with DialogResult true and skips the cancel confirmation.
                    if (ErrorMessage.PopUp(message, true))
                    {
                        _currentPage = PageLevel.Level1_2;
                        CloseWindow();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public BackupRestoreContent GetBackupContents()
        {

            // Adds up the checked BadaItemCategory values into uBackupFlagBit. Each value is a
            // distinct bit added at most once, so the sum equals their OR: Config, Music and Video
            // give 0x01 + 0x100 + 0x400 = 0x501. The return value is the first checked category in
            // the order phonebook, configuration, bookmark, music, photo, video, or All when
            // nothing is checked.
            BackupRestoreContent contents = BackupRestoreContent.All;
            uBackupFlagBit = 0;

            if (ui_chkBada_Phonebook.IsChecked == true)    // MEDIATYPE.MEDIATYPE_PHONEBOOK
            {
                uBackupFlagBit += (int)BadaItemCategory.Phonebook;
                if (contents == BackupRestoreContent.All)
                {
                    contents = BackupRestoreContent.CATEGORY_PHONEBOOK;
                }
            }
            if (ui_chkBada_Config.IsChecked == true)
            {
                uBackupFlagBit += (int)BadaItemCategory.Config;
                if (contents == BackupRestoreContent.All)
                {
                    contents = BackupRestoreContent.CATEGORY_CONFIGURATION;
                }
            }
            if (ui_chkBada_Bookmark.IsChecked == true)   // MEDIATYPE.MEDIATYPE_BOOKMARK
            {
                uBackupFlagBit += (int)BadaItemCategory.Bookmark;
                if (contents == BackupRestoreContent.All)
                {
                    contents = BackupRestoreContent.CATEGORY_BOOKMARK;
                }
            }
            if (ui_chkBada_Music.IsChecked == true)    // MEDIATYPE.MEDIATYPE_AUDIO
            {
                uBackupFlagBit += (int)BadaItemCategory.Music;
                if (contents == BackupRestoreContent.All)
                {
                    contents = BackupRestoreContent.CATEGORY_MUSIC;
                }
            }
            if (ui_chkBada_Photo.IsChecked == true)    // MEDIATYPE.MEDIATYPE_IMAGE
            {
                uBackupFlagBit += (int)BadaItemCategory.Photo;
                if (contents == BackupRestoreContent.All)
                {
                    contents = BackupRestoreContent.CATEGORY_PHOTO;
                }
            }
            if (ui_chkBada_Video.IsChecked == true)    // MEDIATYPE.MEDIATYPE_VIDEO
            {
                uBackupFlagBit += (int)BadaItemCategory.Video;
                if (contents == BackupRestoreContent.All)
                {
                    contents = BackupRestoreContent.CATEGORY_VIDEO;
                }
            }

            return contents;
        }

        /// <summary>
        /// Flag values shared by GetContents, GetBackupContents, CheckSupportCategory and the
        /// progress captions. Each is a separate bit, so a combination can be tested with a mask.
        /// Bada_Progress compares them one at a time after casting to int.
        /// </summary>
        public enum BadaItemCategory
        {
            Config = 0x01,
            Bookmark = 0x02,
            Phonebook = 0x04,
            Music = 0x100,
            Photo = 0x200,
            Video = 0x400
        }
    }
}
