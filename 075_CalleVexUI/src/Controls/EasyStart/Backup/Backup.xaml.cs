/*
 * Runs a device backup from a WPF control with three pages: idle, processing and result. On the
 * idle page the user picks content categories with check boxes; the set depends on whether the
 * connection is Symbian S60 or Windows Mobile. Accept checks free space on drive C and folds the
 * checked boxes into a bitmask. BackupStart then configures BRInstance, starts it and marks a
 * Backup operation on DeviceConnection. The progress handlers update the bars, counters and
 * labels, and the Symbian-complete handler moves to the result page. _currentPage is the shared
 * state that decides what Accept does and whether closing or a competing device open must ask the
 * user first.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;


using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;


using CalleVex.Common.Util;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;


namespace CalleVex.UI.Controls.EasyStart.Backup
{
    public partial class BackupWindow : UserControl, IComponentConnector
    {
        /// <summary>
        /// Delegate slots typed for the backup library's init, progress, end and Symbian-complete
        /// events; they start out null.
        /// </summary>
        private BackupRestoreLib._IBackupRestoreEvents_ProgressInitEventEventHandler _ProgressInitEvent = null;
        private BackupRestoreLib._IBackupRestoreEvents_ProgressEventEventHandler _ProgressEvent = null;
        private BackupRestoreLib._IBackupRestoreEvents_ProgressEndEventEventHandler _ProgressEndEvent = null;
        private BackupRestoreLib._IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler _SymBackupCompleteEvent = null;
	    
        /// <summary>
        /// Which page is showing. It is written through SetActivaeGrid and, in OpenStateEvent, set
        /// directly to Idle. Processing means a backup is running, and the close and open-state
        /// handlers prompt only in that state.
        /// </summary>
        private PageLevel _currentPage;
        /// <summary>
        /// The hosting frame. OnLoaded subscribes to its PreviewClose, so it has to be set before
        /// the control loads, and closing the window means calling Close on it.
        /// </summary>
        public SubFrame _mainSubFrame;
        public IDeviceConnection DeviceConnection;

        /// <summary>
        /// The backup engine: configured and started in BackupStart, stopped in CancelBackup.
        /// </summary>
        private BackupRestoreLib.BackupRestoreClass BRInstance;
        /// <summary>
        /// File name without the directory, recorded by GetFileName.
        /// </summary>
        private string _currentFileName;
        /// <summary>
        /// Prefix that GetFileName concatenates directly with the file name, so it has to end with
        /// its own directory separator.
        /// </summary>
        private string _workingPath;

        /// <summary>
        /// Set in BackupStart; the progress handlers use it to choose which content enum eContent
        /// is read as and where the file counter starts.
        /// </summary>
        private BackupRestoreLib._MOBILE_TYPE m_eMobileType;

        /// <summary>
        /// Total file count reported by the init handler; it is the divisor in every percentage
        /// shown.
        /// </summary>
        private int m_nFileCnt;
        /// <summary>
        /// Files finished so far; Symbian counts from 1 and other types from 0.
        /// </summary>
        private int m_nCurFileCnt = 0;

        //==========================================================================================

        private void OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            // A competing device open matters only while a backup holds the device.
            if (_currentPage == PageLevel.Processing)
            {
                // Another request reports the device media as already open, so the user decides
                // whether to give up the running backup.
                if (e.ErrorCode == DeviceConnectionErrorCode.DeviceMediaAlreadyOpen)
                {
                    string strDisplayMessage = string.Format("{0}\r\n{1}", Res.ESY_BNR_BackupRequest_1, Res.ESY_BNR_BackupRequest_2);
                    if (CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, strDisplayMessage, Res.ESY_BNR_BackupCancel, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                    {
                        // The Backup operation is ended on the connection before the engine is
                        // cancelled, mirroring the order used in OnPreviewClose.
                        this.DeviceConnection.EndOperation(DeviceConnectionOperation.Backup);

                        // Unhooking PreviewClose first lets the Close call below proceed without
                        // going through OnPreviewClose's prompt.
                        _mainSubFrame.PreviewClose -= new FeedbackEventHandler(this.OnPreviewClose);
                        CancelBackup();
                        // Idle is set before closing so that nothing reading _currentPage still
                        // treats the window as busy.
                        _currentPage = PageLevel.Idle;
                        _mainSubFrame.Close();
                    }
                    else
                    {
                        _mainSubFrame.PreviewClose += new FeedbackEventHandler(this.OnPreviewClose);
                        // Records "Backup" in the event's fromWidgets list, marking on the args
                        // that this widget kept the device.
                        e.fromWidgets.Add("Backup");
                    }
                }
            }
        }
        
        /// <summary>
        /// Only stores the connection here; the page setup waits for Loaded, because it reads
        /// ConnectionMode and needs _mainSubFrame to be set.
        /// </summary>
        public BackupWindow(IDeviceConnection connection)
        {
            InitializeComponent();
            DeviceConnection = connection;
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Builds the idle page, hooks the close veto and hides the MMS box, which no page setup
        /// shows again.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetActivaeGrid(PageLevel.Idle);
            _mainSubFrame.PreviewClose += new FeedbackEventHandler(this.OnPreviewClose);
            ui_chkWM_MMS.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// While processing, Yes ends the operation and cancels the backup, and the close
        /// continues. No sets ContinueEvent to false, which vetoes the close. On any other page the
        /// close passes unhindered.
        /// </summary>
        private void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
            if (_currentPage == PageLevel.Processing)
            {
                string strDisplayMessage = string.Format("{0}\r\n{1}", Res.ESY_BNR_BackupRequest_1, Res.ESY_BNR_BackupRequest_2);
                if (WidgetEventAgent.MessageBoxPopup(this, strDisplayMessage, Res.ESY_BNR_BackupCancel, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    this.DeviceConnection.EndOperation(DeviceConnectionOperation.Backup);

                    CancelBackup();
                }
                else
                {
                    args.ContinueEvent = false;
                }
            }
        }
        
        //=============================================================================

        private void AllHideGrid()
        {
            // All three pages and both check-box panels are collapsed, so SetActivaeGrid can then
            // show exactly one page.
            ui_grdDepth_1.Visibility = Visibility.Collapsed;
            ui_grdDepth_2.Visibility = Visibility.Collapsed;
            ui_grdDepth_3.Visibility = Visibility.Collapsed;

            ui_stpSymbianCheck.Visibility = Visibility.Collapsed;
            ui_stpWMCheck.Visibility = Visibility.Collapsed;
        }

        private void AddStorageName()
        {
            // The profile is cast with as, so it must be a DeviceProfileInfo for the field access
            // below to work.
            DeviceProfileInfo deviceProfile = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

            // With no default folders the labels stay unchanged. Otherwise the first folder's name
            // is appended in parentheses; a folder named Card turns "Photo" into "Photo (Card)".
            if (deviceProfile._DefaultFolder.Count > 0)
            {
                string defaultSD = deviceProfile._DefaultFolder[0].FolderName;
                defaultSD = defaultSD.Insert(0, " (");
                defaultSD = defaultSD + ")";

                ui_chkWM_Alarm.Content += defaultSD;
                ui_chkWM_Namecard.Content += defaultSD;
                ui_chkWM_Photo.Content += defaultSD; 
            }
        }

        /// <summary>
        /// Hides everything, records the page and shows the one requested. On Idle it also resets
        /// the check boxes to per-mode defaults. A mode other than Symbian or Windows Mobile gets
        /// the idle page with no check-box panel.
        /// </summary>
        private void SetActivaeGrid(PageLevel page)
        {
            this.AllHideGrid();
            _currentPage = page;

            switch (page)
            {
                case PageLevel.Idle:
                    ui_grdDepth_1.Visibility = Visibility.Visible;

                    // Symbian starts with all seven categories checked.
                    if (this.DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
                    {
                        ui_stpSymbianCheck.Visibility = Visibility.Visible;
                        ui_chkSymContents.IsChecked = true;
                        ui_chkSymContacts.IsChecked = true;
                        ui_chkSymCalendar.IsChecked = true;
                        ui_chkSymNotes.IsChecked = true;
                        ui_chkSymMessage.IsChecked = true;
                        ui_chkSymSetting.IsChecked = true;
                        ui_chkSymBookmarks.IsChecked = true;
                    }
                    else if (this.DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
                    {
                        // Windows Mobile starts with only Contents and PIMS checked; every other
                        // box is cleared.
                        ui_stpWMCheck.Visibility = Visibility.Visible;
                        ui_chkWM_Contents.IsChecked = true;
                        ui_chkWM_PIMS.IsChecked = true;

                        ui_chkWM_Messages.IsChecked = false;
                        ui_chkWM_Notes.IsChecked = false;
						ui_chkWM_Bookmarks.IsChecked = false;
                        ui_chkWM_Bookmarks.IsChecked = false;
						ui_chkWM_Bookmarks.Visibility = Visibility.Collapsed;

                        ui_chkWM_Messages.IsChecked = false;
                        ui_chkWM_Messages.Visibility = Visibility.Collapsed;

                        // Both branches uncheck Photo, Alarm and Namecard. Only the
                        // isOriginalWindowMobile branch also adds the storage-card name to their
                        // labels.
                        if (this.DeviceConnection.isOriginalWindowMobile)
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

                        // Whatever the branch above did, these lines leave only Contents and PIMS
                        // visible on the Windows Mobile panel.
                        ui_chkWM_Messages.Visibility = Visibility.Collapsed;
						ui_chkWM_Bookmarks.Visibility = Visibility.Collapsed;
                        ui_chkWM_Photo.Visibility = Visibility.Collapsed;
                        ui_chkWM_Alarm.Visibility = Visibility.Collapsed;
                        ui_chkWM_Namecard.Visibility = Visibility.Collapsed;
                        ui_chkWM_MMS.Visibility = Visibility.Collapsed;
                        ui_chkWM_Notes.Visibility = Visibility.Collapsed;

                        // The frame is resized to fit the shorter Windows Mobile panel.
                        _mainSubFrame.Height = 230;
                    }
                    break;
                case PageLevel.Processing:
                    ui_grdDepth_2.Visibility = Visibility.Visible;
                    break;
                case PageLevel.Result:
                    ui_grdDepth_3.Visibility = Visibility.Visible;
                    // The result page always shows both bars full, whatever the last progress
                    // value was.
                    this.ui_prgBackup.Value = 100;
                    this.ui_prgComplete.Value = 100;                    
                    break;
            }
        }

        private string GetIMEINumber()
        {
            // The registry key is \DeviceDB\ followed by the connection ID, and DEVICEKEY is read
            // from it. The result is passed to SetMobileInfo as the device key.
            string strSubPath = string.Format("\\DeviceDB\\{0}", DeviceConnection.DeviceConnectionID);
            string strIMEINumber = RegistryManager.GetData(strSubPath, "DEVICEKEY");

            return strIMEINumber;
        }

        /// <summary>
        /// Builds a minute-resolution timestamp name: four-digit year, two-digit month, day, then
        /// T, hour and minute. The extension is .nbu for Symbian and .wbu for Windows Mobile. In
        /// any other mode the name stays null and the path is _workingPath alone. GetContents
        /// returns 0 for such modes, though, so Accept stops before this is reached.
        /// </summary>
        private string GetFileName()
        {
            string strFileName = null;
            DateTime dateNow = DateTime.Now;

            if (this.DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                strFileName = string.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}.nbu", dateNow.Year,
                        dateNow.Month, dateNow.Day, dateNow.Hour, dateNow.Minute);
            }
            else if (this.DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
            {
                strFileName = string.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}.wbu", dateNow.Year,
                        dateNow.Month, dateNow.Day, dateNow.Hour, dateNow.Minute);
            }
            
            _currentFileName = strFileName;
            
            return (_workingPath + strFileName);
        }

        /// <summary>
        /// ORs one flag per checked box into a mask. IsChecked is a nullable bool, and comparing it
        /// with true treats an indeterminate box as unchecked. For example, Symbian with only
        /// Contacts and Calendar checked gives CONTACTS | CALENDAR. A result of 0 means nothing was
        /// selected or the mode is neither type, and Accept refuses it.
        /// </summary>
        private int GetContents()
        {
            int nCon = 0;

            if (this.DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                if (true == ui_chkSymContents.IsChecked)
                    nCon |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE;

                if (true == ui_chkSymContacts.IsChecked)
                    nCon |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS;
                if (true == ui_chkSymCalendar.IsChecked)
                    nCon |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR;
                if (true == ui_chkSymNotes.IsChecked)
                    nCon |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_NOTE;
                if (true == ui_chkSymMessage.IsChecked)
                    nCon |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES;
                if (true == ui_chkSymSetting.IsChecked)
                    nCon |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS;
                if (true == ui_chkSymBookmarks.IsChecked)
                    nCon |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS;
            }
            else if (this.DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
            {
                if (true == ui_chkWM_Contents.IsChecked)
                    nCon |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MYDOC;

                if (true == ui_chkWM_PIMS.IsChecked)
                    nCon |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_PIMS;

                if (true == ui_chkWM_Messages.IsChecked)
                    nCon |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MESSAGE;

                if (true == ui_chkWM_MMS.IsChecked)
                    nCon |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MMS;

                if (true == ui_chkWM_Notes.IsChecked)
                    nCon |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_NOTES;

                if (true == ui_chkWM_Bookmarks.IsChecked)
                    nCon |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_BOOKMARK;

                if (true == ui_chkWM_Photo.IsChecked)
                    nCon |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_PICTURE;

                if (true == ui_chkWM_Alarm.IsChecked)
                    nCon |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_ALARM;

                if (true == ui_chkWM_Namecard.IsChecked)
                    nCon |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_NAMECARD;
            }

            return nCon;
        }

        /// <summary>
        /// Switches to the processing page and resets the counters before the engine starts. The
        /// engine is configured with mobile info, content mask and target path before Start, and
        /// the connection's Backup operation is marked afterwards.
        /// </summary>
        private void BackupStart(int Contents)
        {
            this.SetActivaeGrid(PageLevel.Processing);

            m_nFileCnt = 0;
            m_nCurFileCnt = 0;

            if (this.DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                m_eMobileType = BackupRestoreLib._MOBILE_TYPE.SYMBIAN;
            }
            else if (this.DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
            {
                m_eMobileType = BackupRestoreLib._MOBILE_TYPE.WINDOWS_MOBILE;
            }
            else
            {
                m_eMobileType = BackupRestoreLib._MOBILE_TYPE.UNKNOWN;
            }

            // The model ID passed to the engine is 16, or 8 when the connection mode is ModeWMC.
            int modelID = 16;
            if (DeviceConnection.ConnectionMode == ConnectionMode.ModeWMC)
            {
                modelID = 8;
            }

            BRInstance.SetMobileInfo(m_eMobileType, BackupRestoreLib._MODE_TASK.MODE_BACKUP
                , modelID, this.DeviceConnection.ModelName, GetIMEINumber());

            BRInstance.SetContents(Contents);

            // GetFileName also records _currentFileName as a side effect.
            BRInstance.SetFilePath(GetFileName());

            BRInstance.Start();

            this.DeviceConnection.StartOperation(DeviceConnectionOperation.Backup);
        }

        private void CancelBackup()
        {
            // Only stops the engine; both callers end the device operation themselves.
            this.BRInstance.Cancel();
        }
        //==========================================================================================================
        
        private bool CheckHddDisk()
        {
            // Only drive C is checked. 1024 * 1024 * 500 is 524,288,000 bytes, and anything below
            // that blocks the backup.
            DriveInfo cInfo = new DriveInfo("C");

            // 500MB check
            if (cInfo.AvailableFreeSpace < 1024 * 1024 * 500)
            {
                return false;
            }
            return true;
        }

        private void ui_btnAccept_Click(object sender, RoutedEventArgs e)
        {
            // On the idle page the checks run in this order: disk space first, then the selection,
            // each with its own error box. On the result page the same button closes the window.
            // While processing it does nothing.
            if (_currentPage == PageLevel.Idle)
            {
                if (CheckHddDisk() == false)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.BNR_MSG_COMPUTER_ISNT_AVAILABE_CAPACITY, Res.CMN_Error, MessageBoxOption.OK);
                    return;
                }
                int Contents = GetContents();

                if (Contents == 0)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.CMN_NoSelected, Res.CMN_Error, MessageBoxOption.OK);
                    return;
                }
                
                BackupStart(Contents);
            }
            else if (_currentPage == PageLevel.Result)
            {
                CloseWindow();
            }
        }
        
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes through CloseWindow, so the phonebook widget is notified on every close made
            // with this button.
            CloseWindow();
        }
        
        //============================================================================================================

        private void BackupRestoreEvent_ProgressEvent(int eContent, int nPercent, string strContentsName)
        {
            // Sets the bar and the percent text straight from the engine's value. eContent is then
            // read with the enum that matches m_eMobileType to produce a category label. An
            // unmatched Symbian code becomes "System data"; an unmatched Windows Mobile code
            // leaves the label empty.
            ui_prgBackup.Value = nPercent;

            string strContentsDesc = "";
            string strPercent = string.Format("{0}%", nPercent);
            ui_tbkPercent.Text = strPercent;

            if (m_eMobileType == BackupRestoreLib._MOBILE_TYPE.SYMBIAN)
            {
                switch ((BackupRestoreLib._SYM_CONTENTS_TYPE)eContent)
                {
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS:
                        strContentsDesc = Res.BNR_ITEM_BOOKMARK;
                        break;

                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR:
                        strContentsDesc = String.Format("{0} & {1}", Res.BNR_ITEM_CALENDAR, Res.BNR_ITEM_NOTE);
                        break;

                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS:
                        strContentsDesc = Res.BNR_ITEM_CONTACT;
                        break;

                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES:
                        strContentsDesc = Res.BNR_ITEM_MESSAGE;
                        break;

                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE:
                        strContentsDesc = Res.BNR_ITEM_USERFILE;
                        break;

                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS:
                        strContentsDesc = Res.BNR_ITEM_SETTINGS;
                        break;
                    default :
                        strContentsDesc = "System data";
                        break;
                }
            }
            else
            {
                switch ((BackupRestoreLib._WM_CONTENTS_TYPE)eContent)
                {
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_PIMS:
                        strContentsDesc = Res.BNR_ITEM_CONTACT;
                        break;

                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MESSAGE:
                        strContentsDesc = Res.BNR_ITEM_MESSAGE;
                        break;

                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MMS:
                        strContentsDesc = Res.BNR_ITEM_MMS;
                        break;

                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_NOTES:
                        strContentsDesc = Res.BNR_ITEM_MEMO_MYDOCU;
                        break;

                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_PICTURE:
                        strContentsDesc = Res.BNR_ITEM_PICTURES;
                        break;

                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_NAMECARD:
                        strContentsDesc = Res.BNR_ITEM_NAMECARD;
                        break;

                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_ALARM:
                        strContentsDesc = Res.BNR_ITEM_ALARM;
                        break;

                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_BOOKMARK:
                        strContentsDesc = Res.BNR_ITEM_BOOKMARK;
                        break;
                }
            }

            // Backslashes are turned into forward slashes, so a\b shows as a/b. Replace converts
            // every backslash, so the loop finishes after one pass.
            while (strContentsName.Contains("\\"))
            {
                strContentsName = strContentsName.Replace("\\", "/");
            }

            // An empty name or the literal text "(null)" shows only the category. Otherwise the
            // name is shown, prefixed with the category when there is one, for example
            // "Contacts(x/y)".
            if ("" != strContentsName && strContentsName.CompareTo("(null)") != 0)
            {
                if (strContentsDesc == "" || strContentsDesc == null)
                    ui_tbkDescription.Text = strContentsName;
                else
                    ui_tbkDescription.Text = strContentsDesc + "(" + strContentsName + ")";
            }
            else
            {
                ui_tbkDescription.Text = strContentsDesc;
            }
        }

        private void BackupRestoreEvent_ProgressInitEvent(int nFileCnt)
        {
            // Symbian starts counting at 1, so its first file reads 1/N straight away; other types
            // start at 0/N. The percentage uses integer division: a Symbian total of 4 gives 1 *
            // 100 / 4 = 25 %.
            this.m_nFileCnt = nFileCnt;
            
            if (m_eMobileType == BackupRestoreLib._MOBILE_TYPE.SYMBIAN)
                this.m_nCurFileCnt = 1;
            else
                this.m_nCurFileCnt = 0;
            
            
            string strPercentage = "0 %";
            strPercentage = ((this.m_nCurFileCnt * 100) / this.m_nFileCnt).ToString() + " %";

            ui_prgBackup.Maximum = 100;
            ui_prgComplete.Maximum = 100;

            ui_prgBackup.Value = 0;

            ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nCurFileCnt, m_nFileCnt);

            ui_tbkPercent.Text = strPercentage;
        }

        private void BackupRestoreEvent_ProgressEndEvent()
        {
            // Each finished file advances the counter and recomputes the percentage with integer
            // division. On Windows Mobile with 4 files this gives 25, 50, 75 and 100 %.
            string strPercentage = "0 %";
            if (m_eMobileType == BackupRestoreLib._MOBILE_TYPE.SYMBIAN)
            {
                m_nCurFileCnt++;
                int nPercent = (m_nCurFileCnt * 100 / m_nFileCnt);
                strPercentage = nPercent.ToString() + " %";
            }
            else
            {
                m_nCurFileCnt++;
                strPercentage = ((this.m_nCurFileCnt * 100) / this.m_nFileCnt).ToString() + " %";
            }

            // A counter that runs past the total, which Symbian can reach because it starts at 1,
            // is shown capped at total/total.
            if (m_nCurFileCnt > m_nFileCnt)
            {
                ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nFileCnt, m_nFileCnt);                
            }
            else
            {
                ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nCurFileCnt, m_nFileCnt);
            }

            ui_tbkPercent.Text = strPercentage;
            // The description is cleared between files, until the next progress event names one.
            ui_tbkDescription.Text = "";
        }

        private void BackupEvent_SymbianCompleteEvent()
        {            
            // The count and percent are forced to their final values, whatever the last end event
            // showed.
            ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nFileCnt, m_nFileCnt);
            ui_tbkPercent.Text = "100 %";
            
            // This is the only place that moves to the result page. After it, Accept closes the
            // window.
            this.SetActivaeGrid(PageLevel.Result);

            // Ends the Backup operation that BackupStart began on the connection.
            this.DeviceConnection.EndOperation(DeviceConnectionOperation.Backup);
        }

        private void CloseWindow()
        {
            // Sends EndPhonebookBnR to the phonebook widget through WidgetEventAgent before
            // closing the frame, so the widget is told before the window goes away.
            PopupBackupRestoreWidget popup = new PopupBackupRestoreWidget();
            popup.Destination = WidgetEventDestination.Widget_PhoneBook;
            popup.EventName = WidgetEventName.EndPhonebookBnR;
            WidgetEventAgent.CallEvent(this, popup);

            _mainSubFrame.Close();
        }
    }
}
