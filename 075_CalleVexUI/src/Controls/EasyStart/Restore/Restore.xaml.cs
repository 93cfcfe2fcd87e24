/*
 * Hosts a restore-from-backup panel that lets the user pick a backup file and content types, then
 * drives the restore through BRInstance and shows its progress. SetActivaeGrid switches between
 * three pages (Idle selection, Processing progress, Result), and _currentPage records the active
 * one, which the accept button and close handlers consult. The Accept click runs disk-space,
 * selection and reboot checks before RestoreStart configures BRInstance and marks the connection
 * busy. The BackupRestore event handlers update the progress bar and, when the last file ends or
 * the Symbian completion arrives, move to Result and end the device operation. Cancelling or
 * closing while Processing asks the user first and cancels BRInstance on consent.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using CalleVex.Common.Util;
using System.IO;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using BackupRestoreLib;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls.EasyStart.Restore
{
    /// <summary>
    /// Interaction logic for Restore.xaml
    /// </summary>
    public partial class RestoreWindow : UserControl
    {
        private _IBackupRestoreEvents_ProgressInitEventEventHandler _ProgressInitEvent = null;
        private _IBackupRestoreEvents_ProgressEventEventHandler _ProgressEvent = null;
        private _IBackupRestoreEvents_ProgressEndEventEventHandler _ProgressEndEvent = null;
        private _IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler _CompleteEvent = null;

        /// <summary>
        /// Page shown now; SetActivaeGrid is the only shown place that changes it apart from
        /// OpenStateEvent, and Accept, OpenStateEvent and OnPreviewClose all branch on it.
        /// </summary>
        private PageLevel _currentPage = PageLevel.Idle;
        /// <summary>
        /// Must be assigned before Loaded fires, because OnLoaded subscribes to its PreviewClose
        /// and the Windows Mobile Idle page sets its Height.
        /// </summary>
        public SubFrame _mainSubFrame = null;

        public IDeviceConnection DeviceConnection = null;

        BackupRestoreClass BRInstance = new BackupRestoreClass();
        string _workingPath;
        /// <summary>
        /// Holds backup file paths relative to _workingPath; it is the combo box's ItemsSource, so
        /// RestoreStart and CheckDeviceDiskSpace rebuild full paths by prefixing _workingPath to
        /// the selected value.
        /// </summary>
        public List<string> _backupList = new List<string>();

        /// <summary>
        /// Chosen in RestoreStart from the connection mode; the progress handlers use it to decide
        /// which content enum the incoming code belongs to.
        /// </summary>
        private _MOBILE_TYPE m_eMobileType;
        /// <summary>
        /// m_nFileCnt is the total reported by the init event and m_nCurFileCnt counts finished
        /// files; both are reset to zero in RestoreStart before the restore starts.
        /// </summary>
        private int m_nFileCnt;
        private int m_nCurFileCnt;

        #region BackupRestore Event
        /// <summary>
        /// Maps the numeric content code to a localized label using the Symbian or Windows Mobile
        /// enum, depending on m_eMobileType, and sets the bar to nPercent directly.
        /// </summary>
        private void BackupRestoreEvent_ProgressEvent(int eContent, int nPercent, string strContentsName)
        {
            ui_prgBackup.Value = nPercent;
            string strContent = "";
            ui_tbkPercent.Text = String.Format("{0}%", nPercent);

            if (m_eMobileType == _MOBILE_TYPE.SYMBIAN)
            {
                _SYM_CONTENTS_TYPE eContentType = (_SYM_CONTENTS_TYPE)eContent;
                switch (eContentType)
                {
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS: strContent = Res.BNR_ITEM_BOOKMARK; break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR: strContent = Res.BNR_ITEM_CALENDAR + " & " + Res.BNR_ITEM_NOTE; break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS: strContent = Res.BNR_ITEM_CONTACT; break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES: strContent = Res.BNR_ITEM_MESSAGE; break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE: strContent = Res.BNR_ITEM_USERFILE; break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS: strContent = Res.BNR_ITEM_SETTINGS; break;
                   // Any Symbian code not listed above shows the fixed text "System data"; for
                   // Windows Mobile an unlisted code leaves the label empty.
                   default: strContent = "System data"; break;
                }
            }
            else
            { 
                _WM_CONTENTS_TYPE eContentType = (_WM_CONTENTS_TYPE)eContent;
                switch (eContentType)
                {
                    case _WM_CONTENTS_TYPE.WM_MASK_PIMS: strContent = Res.BNR_ITEM_CONTACT; break;
                    case _WM_CONTENTS_TYPE.WM_MASK_MESSAGE: strContent = Res.BNR_ITEM_MESSAGE; break;
                    case _WM_CONTENTS_TYPE.WM_MASK_MMS: strContent = Res.BNR_ITEM_MMS; break;
                    case _WM_CONTENTS_TYPE.WM_MASK_MYDOC: strContent = Res.BNR_ITEM_MYDOCUMENT; break;
                    case _WM_CONTENTS_TYPE.WM_MASK_NOTES: strContent = Res.BNR_ITEM_NOTE; break;
                    case _WM_CONTENTS_TYPE.WM_MASK_EX_PICTURE: strContent = Res.BNR_ITEM_PICTURES; break;
                    case _WM_CONTENTS_TYPE.WM_MASK_EX_NAMECARD: strContent = Res.BNR_ITEM_NAMECARD; break;
                    case _WM_CONTENTS_TYPE.WM_MASK_EX_ALARM: strContent = Res.BNR_ITEM_ALARM; break;
                    case _WM_CONTENTS_TYPE.WM_MASK_BOOKMARK: strContent = Res.BNR_ITEM_BOOKMARK; break;
                }
            }

            // An empty name or the literal text "(null)" shows only the label; otherwise the name
            // is appended in parentheses, e.g. a contacts label followed by "(Phone)".
            if (strContentsName != "" && strContentsName.CompareTo("(null)") != 0)
                ui_tbkDescription.Text = strContent + "(" + strContentsName + ")";
            else
                ui_tbkDescription.Text = strContent;
        }

        /// <summary>
        /// nFileCnt must be nonzero, as it is the divisor; since RestoreStart zeroes m_nCurFileCnt,
        /// the text shown here is normally "0 %".
        /// </summary>
        private void BackupRestoreEvent_ProgressInitEvent(int nFileCnt)
        {
            m_nFileCnt = nFileCnt;
            string percent = "0 %";
            percent = ((m_nCurFileCnt * 100) / m_nFileCnt).ToString() + " %";

            // Both bars are scaled to 0-100 because progress values arrive as percentages, not
            // file counts.
            ui_prgBackup.Maximum = 100;
            ui_prgBackupResult.Maximum = 100;
            ui_prgBackup.Value = 0;
            ui_tbkPercent.Text = percent;

        }

        /// <summary>
        /// Called once per finished file; the percent shown is finished files over the total, with
        /// integer division, e.g. 4 files gives 25, 50, 75, then 100 %.
        /// </summary>
        private void BackupRestoreEvent_ProgressEndEvent()
        {
            string percent = "0 %";
            if (m_eMobileType == _MOBILE_TYPE.SYMBIAN)
            {
                m_nCurFileCnt++;
                int percent_2 = (m_nCurFileCnt * 100) / m_nFileCnt;
                percent = (percent_2).ToString() + " %";
            }
            else
            {
                m_nCurFileCnt += 1;
                percent = ((m_nCurFileCnt * 100) / m_nFileCnt).ToString() + " %";
            }
           
            ui_tbkPercent.Text = percent;
            ui_tbkDescription.Text = "";

            // Reaching the total is the completion signal here: the page moves to Result and the
            // BackupRestore operation opened in RestoreStart is ended.
            if (m_nFileCnt == m_nCurFileCnt)
            {
                SetActivaeGrid(PageLevel.Result);
                this.DeviceConnection.EndOperation(DeviceConnectionOperation.BackupRestore);
            }
        }

        /// <summary>
        /// Completion path that does not wait for the file count: it jumps straight to 100 %, shows
        /// Result and ends the device operation.
        /// </summary>
        private void SymbianBackupRestore_CompleteEvent()
        {
            ui_tbkPercent.Text = "100 %";
            ui_tbkDescription.Text = "";
            SetActivaeGrid(PageLevel.Result);
            this.DeviceConnection.EndOperation(DeviceConnectionOperation.BackupRestore);
        }
        #endregion

        /// <summary>
        /// Reacts only while a restore is running, and only to the TrasferableFromOtherWidget code,
        /// by asking whether to cancel this restore.
        /// </summary>
        private void OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            if (this._currentPage == PageLevel.Processing)
            {
                if (e.ErrorCode == DeviceConnectionErrorCode.TrasferableFromOtherWidget)
                {
                    string strMsg = string.Format("{0}\r\n{1}", Res.ESY_BNR_RestoreRequest_1, Res.ESY_BNR_BackupRequest_2);
                    if (WidgetEventAgent.MessageBoxPopup(this, strMsg, Res.ESY_BNR_RestoreCancel, MessageBoxOption.YESNO)
                        == MessageBoxResult.Yes)
                    {
                        // PreviewClose is detached before Close so that OnPreviewClose does not
                        // prompt a second time; _currentPage is set to Idle for the same reason.
                        this._mainSubFrame.PreviewClose -= OnPreviewClose;
                        this.CancelRestore();
                        this._currentPage = PageLevel.Idle;
                        this._mainSubFrame.Close();
                    }
                    else
                    {
                        // On refusal the close hook is attached and "Restore" is added to
                        // e.fromWidgets, the value returned to the sender of the event.
                        this._mainSubFrame.PreviewClose += OnPreviewClose;
                        e.fromWidgets.Add("Restore");
                    }
                }
            }
        }

        /// <summary>
        /// Reads the DEVICEKEY value from the DeviceDB registry entry named by this connection's
        /// ID; RestoreStart passes it to SetMobileInfo.
        /// </summary>
        private string GetIMEINumber()
        {
            string regPath = string.Format(@"\DeviceDB\{0}", DeviceConnection.DeviceConnectionID);
            string imei = RegistryManager.GetData(regPath, "DEVICEKEY");
            return imei;
        }

        /// <summary>
        /// Builds a bit mask by OR-ing one enum flag per checked box, e.g. Symbian with only
        /// Contacts and Calendar checked gives CONTACTS | CALENDAR. Modes other than Symbian S60
        /// and Windows Mobile return 0, which the Accept handler treats as nothing selected.
        /// </summary>
        private int GetContents()
        {
            int opt = 0;

            if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                if (ui_chkSymContents.IsChecked == true)
                    opt |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE;

                if (ui_chkSymContacts.IsChecked == true)
                    opt |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS;

                if (ui_chkSymCalendar.IsChecked == true)
                    opt |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR;

                if (ui_chkSymNotes.IsChecked == true)
                    opt |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_NOTE;

                if (ui_chkSymMessage.IsChecked == true)
                    opt |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES;

                if (ui_chkSymSetting.IsChecked == true)
                    opt |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS;

                if (ui_chkSymBookmarks.IsChecked == true)
                    opt |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS;
            }
            else if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
            {
                if (ui_chkWM_Contents.IsChecked == true)
                    opt |= (int)_WM_CONTENTS_TYPE.WM_MASK_MYDOC;
                if (ui_chkWM_PIMS.IsChecked == true)
                    opt |= (int)_WM_CONTENTS_TYPE.WM_MASK_PIMS;
                if (ui_chkWM_Messages.IsChecked == true)
                    opt |= (int)_WM_CONTENTS_TYPE.WM_MASK_MESSAGE;
                if (ui_chkWM_MMS.IsChecked == true)
                    opt |= (int)_WM_CONTENTS_TYPE.WM_MASK_MMS;
                if (ui_chkWM_Notes.IsChecked == true)
                    opt |= (int)_WM_CONTENTS_TYPE.WM_MASK_NOTES;
                if (ui_chkWM_Bookmarks.IsChecked == true)
                    opt |= (int)_WM_CONTENTS_TYPE.WM_MASK_BOOKMARK;
                if (ui_chkWM_Photo.IsChecked == true)
                    opt |= (int)_WM_CONTENTS_TYPE.WM_MASK_EX_PICTURE;
                if (ui_chkWM_Alarm.IsChecked == true)
                    opt |= (int)_WM_CONTENTS_TYPE.WM_MASK_EX_ALARM;
                if (ui_chkWM_Namecard.IsChecked == true)
                    opt |= (int)_WM_CONTENTS_TYPE.WM_MASK_EX_NAMECARD;
            }

            return opt;
        }

        /// <summary>
        /// Switches to the Processing page first so progress events land on visible controls, then
        /// resets the counters the progress handlers divide with.
        /// </summary>
        private void RestoreStart(int Contents)
        {
            SetActivaeGrid(PageLevel.Processing);

            m_nFileCnt = 0;
            m_nCurFileCnt = 0;

            if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                m_eMobileType = _MOBILE_TYPE.SYMBIAN;
            }
            else if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
            {
                m_eMobileType = _MOBILE_TYPE.WINDOWS_MOBILE;
            }
            else
            {
                // Any mode other than Symbian S60 or Windows Mobile, including OBEX_MTP, is
                // reported to the library as UNKNOWN.
                m_eMobileType = _MOBILE_TYPE.UNKNOWN;
            }

            #region [Start restore]
            // The value passed to SetMobileInfo is 8 for OBEX_MTP and 16 for every other mode.
            int modePcSuite = 16;
            if (DeviceConnection.ConnectionMode == ConnectionMode.OBEX_MTP)
            {
                modePcSuite = 8;
            }
            BRInstance.SetMobileInfo(m_eMobileType, _MODE_TASK.MODE_RESTORE, modePcSuite, DeviceConnection.ModelName, GetIMEINumber());
            BRInstance.SetContents(Contents);
            // The selected combo value is relative, so _workingPath is prefixed to reach the file
            // SetFileList found.
            BRInstance.SetFilePath(_workingPath + this.ui_comboFile.SelectedValue);
            BRInstance.Start();
            // Marks the connection busy; the matching EndOperation is called from the end,
            // complete and cancel paths.
            this.DeviceConnection.StartOperation(DeviceConnectionOperation.BackupRestore);
            #endregion
        }

        /// <summary>
        /// Symbian S60 skips the check and always passes. Otherwise, for each browsable entry in
        /// the parent's connection list, it adds the free space that FileService_ reports for this
        /// control's connection and hardware index, truncated to whole MiB. It then compares that
        /// total in bytes with the backup file's size.
        /// </summary>
        private bool CheckDeviceDiskSpace()
        {
            ulong FreeSpace = 0;

            if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                return true;
            }

            foreach (IDeviceConnection iDeviceConn in DeviceConnection.Parent.DeviceConnectionList)
            {
                if (iDeviceConn.CanBeBrowsed)
                {
                    FreeSpace += FileService_.GetDriveFreeSpace(DeviceConnection, (uint)DeviceConnection.HarewareIndex) / (1024 * 1024);
                }
            }

            FileInfo fi = new FileInfo(_workingPath + this.ui_comboFile.SelectedValue);
            
            // The MiB truncation makes the check conservative: 3.5 MiB free counts as 3 MiB, so a
            // 3.2 MB (3,200,000-byte) file fails against 3,145,728 bytes.
            if (FreeSpace * 1024 * 1024 < (ulong)fi.Length)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// On the Idle page the checks run in a fixed order: disk space, then a non-empty
        /// selection, then the reboot warning; any failure returns before RestoreStart. On Result
        /// the button closes the panel, and on Processing it does nothing.
        /// </summary>
        private void ui_btnAccept_Click(object sender, RoutedEventArgs e)
        {
            if (_currentPage == PageLevel.Idle)
            {
                string strMsg;

                if (CheckDeviceDiskSpace() == false)
                {
                    strMsg = string.Format(CalleVex.Common.Resources.Res.BNR_MSG_PHONE_ISNT_AVAILABE_CAPACITY, DeviceConnection.DeviceDisplayName);
                    WidgetEventAgent.MessageBoxPopup(this, strMsg, CalleVex.Common.Resources.Res.CMN_Error, MessageBoxOption.OK);
                    return;
                }
                int opt = GetContents();
            
                if (opt == 0)    // no checked
                {
                    WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.CMN_NoSelected, CalleVex.Common.Resources.Res.CMN_Error, MessageBoxOption.OK);
                    return;
                }

                if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
                {
                    // Only restoring contacts (PIMS) or MMS on Windows Mobile triggers the reboot
                    // warning, and anything but Yes aborts the restore.
                    if (ui_chkWM_PIMS.IsChecked == true || ui_chkWM_MMS.IsChecked == true)
                    {
                        strMsg = string.Format("{0}\r\n{1}\r\n{2}", Res.ESY_BNR_RestoreReboot_1, Res.ESY_BNR_RestoreReboot_2, Res.ESY_BNR_RestoreReboot_3);
                        if (WidgetEventAgent.MessageBoxPopup(null, strMsg, Res.CDB_NOTICE_TITLE, MessageBoxOption.YESNO) != MessageBoxResult.Yes)
                            return;
                    }
                }

                RestoreStart(opt);
            }
            else if(_currentPage == PageLevel.Result)
            {
                CloseWindow();
            }
        }

        /// <summary>
        /// Closes regardless of page; a running restore is handled by OnPreviewClose.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        private void CancelRestore()
        {
            BRInstance.Cancel();
        }
        /// <summary>
        /// Notifies the phonebook widget with EndPhonebookBnR before closing the frame.
        /// </summary>
        private void CloseWindow()
        {
            PopupBackupRestoreWidget backupEvent = new PopupBackupRestoreWidget();
            backupEvent.Destination = WidgetEventDestination.Widget_PhoneBook;
            backupEvent.EventName = WidgetEventName.EndPhonebookBnR;
            WidgetEventAgent.CallEvent(this, backupEvent);

            _mainSubFrame.Close();
        }

        /// <summary>
        /// Resets every page grid and both checkbox panels so SetActivaeGrid can reveal just the
        /// ones for the requested page.
        /// </summary>
        private void AllHideGrid()
        {
            this.ui_grdDepth_1.Visibility = Visibility.Hidden;
            this.ui_grdDepth_2.Visibility = Visibility.Hidden;
            this.ui_grdDepth_3.Visibility = Visibility.Hidden;
            this.ui_stpSymbianCheck.Visibility = Visibility.Hidden;
            this.ui_stpWMCheck.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Appends the first default folder's name, wrapped as " (name)", to the alarm, name card
        /// and photo labels; with no default folders the labels stay unchanged.
        /// </summary>
        private void AddStorageName()
        {
            DeviceProfileInfo info = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            
            if (info._DefaultFolder.Count > 0)
            {
                string str = info._DefaultFolder[0].FolderName;
                
                str = str.Insert(0, " (");
                str += ")";

                this.ui_chkWM_Alarm.Content += str; 
                this.ui_chkWM_Namecard.Content += str;
                this.ui_chkWM_Photo.Content += str;
            }
       }

        /// <summary>
        /// Records the page in _currentPage before showing its grid; this is the value the close
        /// and button handlers check.
        /// </summary>
        private void SetActivaeGrid(PageLevel page)
        {
            AllHideGrid();
            _currentPage = page;
            switch (page)
            {
                case PageLevel.Idle:
                    {
                        this.ui_grdDepth_1.Visibility = Visibility.Visible;

                        if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
                            this.ui_stpSymbianCheck.Visibility = Visibility.Visible;
                        else if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
                        {
                            this.ui_stpWMCheck.Visibility = Visibility.Visible;
                            // Hide the useless check boxes
                            this.ui_chkWM_Messages.Visibility = Visibility.Hidden;
                            this.ui_chkWM_Bookmarks.Visibility = Visibility.Hidden;
                            this.ui_chkWM_Photo.Visibility = Visibility.Hidden;
                            this.ui_chkWM_Alarm.Visibility = Visibility.Hidden;
                            this.ui_chkWM_Namecard.Visibility = Visibility.Hidden;
                            this.ui_chkWM_MMS.Visibility = Visibility.Hidden;
                            this.ui_chkWM_Notes.Visibility = Visibility.Hidden;
                            this._mainSubFrame.Height = 250;
                        }
                        
                        // The file list is rebuilt on every entry to Idle; when no backup exists
                        // the defaults are skipped and Accept is disabled.
                        SetFileList();
                        if (this.ui_comboFile.Items.Count > 0)
                        {
                            #region [Symbian]
                            // Symbian defaults select every content type; Windows Mobile defaults
                            // select only Contents and PIMS.
                            this.ui_chkSymContents.IsChecked = true;
                            this.ui_chkSymContacts.IsChecked = true;
                            this.ui_chkSymCalendar.IsChecked = true;
                            this.ui_chkSymNotes.IsChecked = true;
                            this.ui_chkSymMessage.IsChecked = true;
                            this.ui_chkSymSetting.IsChecked = true;
                            this.ui_chkSymBookmarks.IsChecked = true;
                            #endregion

                            #region [WindowsMobile]
                            this.ui_chkWM_Contents.IsChecked = true;
                            this.ui_chkWM_PIMS.IsChecked = true;
                            this.ui_chkWM_Messages.IsChecked = false;
                            this.ui_chkWM_MMS.IsChecked = false;
                            this.ui_chkWM_Notes.IsChecked = false;
                            this.ui_chkWM_Photo.IsChecked = false;
                            this.ui_chkWM_Alarm.IsChecked = false;
                            this.ui_chkWM_Bookmarks.IsChecked = false;
                            this.ui_chkWM_Namecard.IsChecked = false;
                            this.ui_chkWM_Bookmarks.IsChecked = false;
                            this.ui_chkWM_Bookmarks.Visibility = Visibility.Hidden;
                            this.ui_chkWM_Messages.IsChecked = false;
                            this.ui_chkWM_Messages.Visibility = Visibility.Hidden;
                            #endregion
                        }
                        else
                        {
                            ui_btnAccept.IsEnabled = false;
                        }
                       
                        // Only devices flagged isOriginalWindowMobile get the storage name
                        // appended; others have those three boxes unchecked and hidden.
                        if (DeviceConnection.isOriginalWindowMobile)
                        {
                            AddStorageName();
                        }
                        else 
                        {
                            this.ui_chkWM_Photo.IsChecked = false;
                            this.ui_chkWM_Alarm.IsChecked = false;
                            this.ui_chkWM_Namecard.IsChecked = false;
                            this.ui_chkWM_Photo.Visibility = Visibility.Hidden;
                            this.ui_chkWM_Alarm.Visibility = Visibility.Hidden;
                            this.ui_chkWM_Namecard.Visibility = Visibility.Hidden;
                        }

                        // Regardless of the branches above, every Windows Mobile box except
                        // Contents and PIMS ends up hidden on the Idle page.
                        this.ui_chkWM_Messages.Visibility = Visibility.Hidden;
                        this.ui_chkWM_Bookmarks.Visibility = Visibility.Hidden;
                        this.ui_chkWM_Photo.Visibility = Visibility.Hidden;
                        this.ui_chkWM_Alarm.Visibility = Visibility.Hidden;
                        this.ui_chkWM_Namecard.Visibility = Visibility.Hidden;
                        this.ui_chkWM_MMS.Visibility = Visibility.Hidden;
                        this.ui_chkWM_Notes.Visibility = Visibility.Hidden;
                        break;
                    }
                case PageLevel.Processing:
                    {
                        this.ui_grdDepth_2.Visibility = Visibility.Visible;
                        break;
                    }
                case PageLevel.Result:
                    {
                        this.ui_grdDepth_3.Visibility = Visibility.Visible;
                        // The result bar is filled to its maximum of 100 set by the init handler.
                        this.ui_prgBackupResult.Value = 100;
                        break;
                    }
            }
        }

        /// <summary>
        /// Only stores the connection and defers setup to Loaded, when the XAML controls and
        /// _mainSubFrame are available.
        /// </summary>
        public RestoreWindow(IDeviceConnection connection)
        {
            InitializeComponent();
            DeviceConnection = connection;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The combo source is bound before SetActivaeGrid, which fills _backupList through
            // SetFileList and then reads ui_comboFile.Items.Count.
            this.ui_comboFile.ItemsSource = _backupList;
            SetActivaeGrid(PageLevel.Idle);
            this._mainSubFrame.PreviewClose += OnPreviewClose;

            this.ui_chkWM_MMS.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// While Processing, closing requires confirmation: Yes cancels the library run and ends
        /// the device operation so the close proceeds; No sets ContinueEvent to false to keep the
        /// frame open. Other pages close without asking.
        /// </summary>
        private void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
            if (_currentPage == PageLevel.Processing)
            {
                string strMsg = string.Format("{0}\r\n{1}", Res.ESY_BNR_RestoreRequest_1, Res.ESY_BNR_BackupRequest_2);
                if (WidgetEventAgent.MessageBoxPopup(this, strMsg, Res.ESY_BNR_RestoreCancel, MessageBoxOption.YESNO)
                    == MessageBoxResult.Yes)
                {
                    this.CancelRestore();
                    this.DeviceConnection.EndOperation(DeviceConnectionOperation.BackupRestore);
                }
                else
                {
                    args.ContinueEvent = false;
                }
            }
        }

        /// <summary>
        /// Clears the list from the end, then stores each path with the first _workingPath.Length
        /// characters removed; with a 10-character working path, Substring(10) keeps the rest.
        /// </summary>
        private void SetFileList(string[] pathes)
        {
            for (int i = _backupList.Count - 1; i >= 0; i--)
                _backupList.RemoveAt(i);

            foreach (string path in pathes)
            {
                // Paths relative to _workingPath are kept. The full path is rebuilt later from _workingPath.
                _backupList.Add(path.Substring(_workingPath.Length));
            }

            // The last entry found is preselected; an empty list leaves the selection untouched.
            if (_backupList.Count > 0)
                this.ui_comboFile.SelectedIndex = _backupList.Count - 1;
        }

        /// <summary>
        /// Searches _workingPath and all its subfolders; modes other than Symbian S60 and Windows
        /// Mobile leave _backupList as it was.
        /// </summary>
        private void SetFileList()
        {
            if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)       //symbian data -> .nbu
            {
                SetFileList(Directory.GetFiles(_workingPath, "*.nbu", SearchOption.AllDirectories));
            }
            else if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE) // windows mobile = .wbu
            {
                SetFileList(Directory.GetFiles(_workingPath, "*.wbu", SearchOption.AllDirectories));
            }
        }
    }
}
