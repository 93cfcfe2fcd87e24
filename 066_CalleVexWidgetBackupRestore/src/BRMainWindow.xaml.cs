/*
 * Drives a two-tab backup and restore panel for one connected handset, handing each run to a
 * BackupRestoreClass instance and showing its progress events on screen. The constructor reads the
 * device connection and calls InitControl, which lists earlier backup files in a per-device
 * folder, sets the phone type from the connection mode and wires the button, tab and library
 * handlers. The execute handler passes the phone type, checked content mask and file path to the
 * library before Start. ProgressInit, Progress and ProgressEnd then update the count and percent
 * text until the finished count equals the total. A shared _displayLevel of Wait, Running or
 * Result decides which grid and buttons show, and it blocks closing and mouse clicks on the tabs
 * while a run is active.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI;
using CalleVex.Common.Util;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Collections;


namespace CalleVex.Widget.BackupRestore
{
    public partial class BRMainWindow : UserControl
    {
        ///////////////////////////////////////////////////////
        // Kies Connection을 대신하는 객체, 
        // 이벤트로 처리...
        ///////////////////////////////////////////////////////
        public IDeviceConnection _deviceConnection;

        /// <summary>
        /// Frame hosting this control. Close on it ends the widget from the cancel, OK and
        /// disconnect paths, and its PreviewClose event is hooked in OnLoaded.
        /// </summary>
        public SubFrame _mainSubFrame;

        /// <summary>
        /// Device name read from the connection at construction; it appears in the result text and
        /// is passed to the library in SetMobileInfo.
        /// </summary>
        public string _displayName;

        /// <summary>
        /// Per-device backup folder built by SetFileList. It ends in a backslash, so bare file
        /// names are appended directly to form full paths.
        /// </summary>
        public string _workingPath;

        /// <summary>
        /// Bare name of the current run's file, set by GetFileName. It supplies the backup result
        /// date and names the file for the delayed delete after a cancelled backup.
        /// </summary>
        public string _currentFileName;

        /// <summary>
        /// Bare file names (no folder) of backups found in _workingPath, in the order
        /// Directory.GetFiles returned them; the last entry is treated as the latest.
        /// </summary>
        public List<string> _backupList;

        /// <summary>
        /// Library instance that runs every backup or restore and raises the progress events this
        /// control listens to.
        /// </summary>
        BackupRestoreLib.BackupRestoreClass BRInstance = new BackupRestoreLib.BackupRestoreClass();
        
        BackupRestoreLib._MOBILE_TYPE m_eMobileType = unchecked((BackupRestoreLib._MOBILE_TYPE)0xffffffff);
        BackupRestoreLib._MODE_TASK m_eModeType = unchecked((BackupRestoreLib._MODE_TASK)0xffffffff);

        /// <summary>
        /// Gates the UI: Running blocks closing, tab clicks and the execute button, and Result is
        /// reset to Wait when the tab changes.
        /// </summary>
        DisplayLevel _displayLevel = DisplayLevel.Wait;

        /// <summary>
        /// Index into _backupList of the backup chosen for restore. Prev and Next move it, and
        /// reloading the list resets it to the last entry.
        /// </summary>
        int _selectIndex = 0;

        /// <summary>
        /// Total items reported by ProgressInit. It is the divisor for every percent figure, so the
        /// library must report a nonzero count.
        /// </summary>
        int m_nFileCnt;
        /// <summary>
        /// Items finished so far. Each ProgressEnd raises it by one, and it is compared with
        /// m_nFileCnt to detect the end of the run.
        /// </summary>
        int m_nCurFileCnt;

        BackupRestoreLib._IBackupRestoreEvents_ProgressInitEventEventHandler _ProgressInitEvent;
        BackupRestoreLib._IBackupRestoreEvents_ProgressEventEventHandler _ProgressEvent;
        BackupRestoreLib._IBackupRestoreEvents_ProgressEndEventEventHandler _ProgressEndEvent;

        /// <summary>
        /// Called during a run with the current content type, percent and item name. It moves the
        /// progress bar of the active tab and shows a label for the content being processed.
        /// </summary>
        void BackupRestoreEvent_ProgressEvent(int eContent, int nPercent, string strContentsName)
        {
            if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
            {
                ui_backup_Progress.Value = nPercent;
            }
            else if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
            {
                ui_Restore_Progress.Value = nPercent;
            }

            // Stays empty when a Windows Mobile content code has no case below, so only the item
            // name, or nothing, is shown.
            string sContentsName = "";
            string nPercentString = string.Format("{0}%", nPercent);

            if (ui_tabControl.SelectedIndex == 0)
            {
                ui_tbkPercent_backup.Text = nPercentString;
            }
            else if (ui_tabControl.SelectedIndex == 1)
            {
                ui_tbkPercent_restore.Text = nPercentString;
            }
            
            // The same integer means different content types per platform, so it is cast to the
            // Symbian or Windows Mobile enum according to the type chosen in InitControl.
            if (m_eMobileType == BackupRestoreLib._MOBILE_TYPE.SYMBIAN)
            {
                BackupRestoreLib._SYM_CONTENTS_TYPE eSymContents = (BackupRestoreLib._SYM_CONTENTS_TYPE)eContent;
                switch (eSymContents)
                {
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS:
                        sContentsName = "bookmark";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR:
                        sContentsName = "calendar & notes";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS:
                        sContentsName = "contacts";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES:
                        sContentsName = "messages";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE:
                        sContentsName = "user file";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS:
                        sContentsName = "settings";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONT_UNSPECIFIED:
                    default:
                        sContentsName = "unspecified";
                        break;
                }
            }
            else
            {
                BackupRestoreLib._WM_CONTENTS_TYPE eWMContents = (BackupRestoreLib._WM_CONTENTS_TYPE)eContent;
                switch (eWMContents)
                {
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_PIMS:
                        sContentsName = "contacts";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MESSAGE:
                        sContentsName = "message";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MMS:
                        sContentsName = "MMS";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MYDOC:
                        sContentsName = "my doc";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_NOTES:
                        sContentsName = "notes";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_PICTURE:
                        sContentsName = "picture";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_NAMECARD:
                        sContentsName = "namecard";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_ALARM:
                        sContentsName = "alarm";
                        break;
                    default:
                        break;
                }

            }
            // An empty name or the literal text (null) shows only the label; otherwise the name is
            // appended, so content contacts with name Inbox gives contacts(Inbox).
            if (strContentsName != "" && strContentsName.CompareTo("(null)") != 0)
            {
                if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
                {
                    ui_tbkBackupItem.Text = sContentsName + "(" + strContentsName + ")";
                }
                else if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
                {
                    ui_tbkRestoreItem.Text = sContentsName + "(" + strContentsName + ")";
                }
            }
            else
            {
                if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
                {
                    ui_tbkBackupItem.Text = sContentsName;
                }
                else if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
                {
                    ui_tbkRestoreItem.Text = sContentsName;
                }
            }
        }

        /// <summary>
        /// Starts a run's counters when the library reports how many items it will process, and
        /// resets the active tab's bar, count and percent.
        /// </summary>
        void BackupRestoreEvent_ProgressInitEvent(int nFileCnt)
        {
            m_nFileCnt = nFileCnt;
            if (m_eMobileType == BackupRestoreLib._MOBILE_TYPE.SYMBIAN)
            {
                m_nCurFileCnt = 0;      // SYM also counts finished items, so it starts at 0
            }
            else
            {
                m_nCurFileCnt = 0;      // WM의 경우 0부터 Count하므로 초기화 0
            }

            string nPercent = "0 %";
            // Integer percent of items done; it starts at 0 % for SYM and WM alike.
            nPercent = (m_nCurFileCnt * 100 / m_nFileCnt).ToString() + " %";

            // Maximum is 100 because ProgressEvent writes raw percent values into Value.
            if (ui_tabControl.SelectedIndex == 0)
            {
                ui_backup_Progress.Maximum = 100;
                ui_backup_Progress.Value = 0;
                ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nCurFileCnt, m_nFileCnt);
                ui_tbkPercent_backup.Text = nPercent;
            }
            else if (ui_tabControl.SelectedIndex == 1)
            {
                ui_Restore_Progress.Maximum = 100;
                ui_Restore_Progress.Value = 0;
                ui_tbkCount_restore.Text = string.Format("{0}/{1}", m_nCurFileCnt, m_nFileCnt);
                ui_tbkPercent_restore.Text = nPercent;
            }
        }

        /// <summary>
        /// Called once per finished item. It raises the count, rewrites the count and percent text,
        /// and switches to the result page when every item is done.
        /// </summary>
        void BackupRestoreEvent_ProgressEndEvent()
        {	
            string nPercent = "0 %";
            if (m_eMobileType == BackupRestoreLib._MOBILE_TYPE.SYMBIAN)
            {
                m_nCurFileCnt++;
                // With 4 items the counter runs 1..4, so the equality test below matches on the
                // last item.
                int nCnt = (m_nCurFileCnt * 100) / m_nFileCnt;
                nPercent = nCnt.ToString() + " %";
            }
            else
            {
                // With 3 items the count runs 1, 2, 3 and the percent 33, 66, 100, because of
                // integer division.
                m_nCurFileCnt++;
                nPercent = (m_nCurFileCnt * 100 / m_nFileCnt).ToString() + " %";
            }

            if (ui_tabControl.SelectedIndex == 0)
            {
                // Count text has the form done/total, so after two of three items it reads 2/3.
                ui_tbkCount_backup.Text = string.Format("{0}/{1}", m_nCurFileCnt, m_nFileCnt);
                ui_tbkPercent_backup.Text = nPercent;
            }
            else if (ui_tabControl.SelectedIndex == 1)
            {
                ui_tbkCount_restore.Text = string.Format("{0}/{1}", m_nCurFileCnt, m_nFileCnt);
                ui_tbkPercent_restore.Text = nPercent;
            }

            // Because the count rises by exactly one per call, this equality holds once, and the
            // result page is built a single time when the last item ends.
            if (m_nFileCnt == m_nCurFileCnt)
            {
                // The active tab index is cast back to Command to choose which result page to
                // build.
                SetResultPage((Command)ui_tabControl.SelectedIndex);
                SetDisplayMode(DisplayLevel.Result);
            }
        }


        /// <summary>
        /// Refuses to let the frame close while a run is active by clearing ContinueEvent; in Wait
        /// and Result the event is left alone.
        /// </summary>
        private void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
            if (_displayLevel == DisplayLevel.Running)
            { 
                args.ContinueEvent = false;
            }
        }

        /// <summary>
        /// Reacts to widget-wide events. Only the device-disconnect event is handled, and any other
        /// event name is ignored.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            switch (args.EventName)
            {
                case WidgetEventName.Devicedisconnected:
                    DeviceDisconnectEventArgs deviceDisconnectEventArgs = args as DeviceDisconnectEventArgs;
                    // Other devices may disconnect too; only this widget's own connection ID
                    // triggers the message, the cancel and the close.
                    if (deviceDisconnectEventArgs.DeviceID == _deviceConnection.DeviceConnectionID)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.CMN_DeviceDisconnected, MessageBoxOption.OK);

                        // The library run is cancelled before closing only if one is active.
                        if (_displayLevel == DisplayLevel.Running)
                        {
                            BRInstance.Cancel();
                        }

                        // Widget Close
                        _mainSubFrame.Close();
                    }
                    break;
            }
        }

        /// <summary>
        /// Hooks PreviewClose once the control is loaded; _mainSubFrame is first used here, after
        /// load, not in the constructor.
        /// </summary>
        public void OnLoaded(object sender, System.Windows.RoutedEventArgs args)
        {
            // 종료 버튼을 이벤트 메서드에 추가 합니다. 
            _mainSubFrame.PreviewClose += new CalleVex.UI.Controls.FeedbackEventHandler(OnPreviewClose);
        }

        /// <summary>
        /// Removes the widget event handler added in the startup constructor, so it stops firing
        /// for this control.
        /// </summary>
        public void OnClosed(object sender, EventArgs args)
        {
            WidgetEventAgent.WidgetEventCalled -= OnWidgetEventCalled;
        }

        public BRMainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Startup constructor. InitControl reads _deviceConnection, so the startup message must
        /// carry device arguments for setup to work.
        /// </summary>
        public BRMainWindow(WidgetEventArgs startupMessage) : this()
        {
            IDeviceWidgetEventArgs deviceArgs = startupMessage as IDeviceWidgetEventArgs;
            if (deviceArgs != null)
            {
                _deviceConnection = deviceArgs.DeviceConnection;
                _displayName = _deviceConnection.DeviceDisplayName;
            }
            // The list must exist before InitControl, which fills it through SetFileList and reads
            // it in GetDate.
            _backupList = new List<string>();
            InitControl();

            Loaded += OnLoaded;
            WidgetEventAgent.WidgetEventCalled += OnWidgetEventCalled;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {  
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Hides all six stage grids. SetDisplayMode calls this first and then shows at most one,
        /// so no two stages overlap.
        /// </summary>
        void HideDisplayGrid()
        {
            ui_grdBackup1.Visibility = Visibility.Hidden;
            ui_grdBackup2.Visibility = Visibility.Hidden;
            ui_grdBackup3.Visibility = Visibility.Hidden;
            
            ui_grdRestore1.Visibility = Visibility.Hidden;             
            ui_grdRestore2.Visibility = Visibility.Hidden;
            ui_grdRestore3.Visibility = Visibility.Hidden;
        }

        private void ActivateDisplay(Grid targetGrid)
        {
            targetGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Replaces the list with the bare file names of the given paths and selects the last one.
        /// Three paths leave _selectIndex at 2, and an empty array leaves it at -1.
        /// </summary>
        void SetFileList(string[] pathes)
        {
            // Removing from the end empties the list in place, so the same list object is kept.
            for (int i = _backupList.Count - 1; i >= 0; i--)
            {
                _backupList.RemoveAt(i);
            }
            foreach (string path in pathes)
            {
                _backupList.Add(Path.GetFileName(path));
            }
            _selectIndex = _backupList.Count - 1;
        }

        /// <summary>
        /// Builds the per-device folder under the user's application data folder, creates it if
        /// missing, and reloads the backup list from it.
        /// </summary>
        void SetFileList()
        {
            _workingPath = string.Format("{0}\\{1}\\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies", _deviceConnection.DeviceDisplayName);
            // CreateDirectory does nothing when the folder exists, so GetFiles below does not fail
            // on a first run.
            System.IO.Directory.CreateDirectory(_workingPath);
            
            // Symbian devices use the nbu extension and Windows Mobile devices the wbu one. For
            // any other mode the list is left as it was.
            if (_deviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.SYMBIAN_S60)
            {
                SetFileList(Directory.GetFiles(_workingPath, "*.nbu", System.IO.SearchOption.AllDirectories));
            }
            else if (_deviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.WINDOWS_MOBILE)
            {
                SetFileList(Directory.GetFiles(_workingPath, "*.wbu", System.IO.SearchOption.AllDirectories));
            }
        }

        /// <summary>
        /// One-time setup run from the constructor. It must come after _deviceConnection and
        /// _backupList are set.
        /// </summary>
        void InitControl()
        {
            ui_backup_Progress.Maximum = 100;
            ui_Restore_Progress.Maximum = 100;
            // Starting on the backup tab means the backup grids and tree apply until the user
            // switches.
            ui_tabControl.SelectedIndex = Command.Bakcup.GetHashCode();
            
            SetFileList();

            // Both description lines and the date box show the latest entries: the last backup
            // file's date and the stored last restore time.
            ui_backupDescription_date.Text = string.Format(Res.BNR_BACKUP_DESCRIPTION3, GetDate(Command.Bakcup, DateItem.Last));
            ui_restoreDescription_date.Text = string.Format(Res.BNR_RECOVERY_DESCRIPTION3, GetDate(Command.Restore, DateItem.Last));
            ui_tbkbackup_date.Text = GetDate(Command.Bakcup, DateItem.Last);


            ///////////////////////////////////////////////////////
            // Connection Channel에 따라 설정 달라짐. 
#region CONTENTS
            if (_deviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.SYMBIAN_S60)
            {
                // The mobile type chosen here decides how ProgressEvent decodes content codes, and
                // it is passed to the library on every start.
                m_eMobileType = BackupRestoreLib._MOBILE_TYPE.SYMBIAN;
                // Both item trees get the same mode value, 0 for Symbian, 1 for Windows Mobile and
                // -1 otherwise, before RefreshTree rebuilds them.
                ui_treeBackupItems.connectMode = 0;
                ui_treeRecoverItems.connectMode = 0;
            }
            else if (_deviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.WINDOWS_MOBILE)
            {
                m_eMobileType = BackupRestoreLib._MOBILE_TYPE.WINDOWS_MOBILE;
                ui_treeBackupItems.connectMode = 1;
                ui_treeRecoverItems.connectMode = 1;
            }
            else
            {
                m_eMobileType = BackupRestoreLib._MOBILE_TYPE.UNKNOWN;  // default
                ui_treeBackupItems.connectMode = -1;
                ui_treeRecoverItems.connectMode = -1;
            }
#endregion

            ui_treeBackupItems.RefreshTree();
            ui_treeRecoverItems.RefreshTree();
            
            // 실행 버튼 이벤트 처리(OK)
            ui_btnOk.Click += this.ui_btnOK_Clicked;
            ui_tabControl.SelectionChanged += OnSelChanged_TabControl;
            ui_tabControl.PreviewMouseLeftButtonDown += OnPreviewLbuttonDown;

            // The library reports a run's progress through these events.
            BRInstance.ProgressInitEvent += BackupRestoreEvent_ProgressInitEvent;
            BRInstance.ProgressEvent += BackupRestoreEvent_ProgressEvent;
            BRInstance.ProgressEndEvent += BackupRestoreEvent_ProgressEndEvent;
        }

        /// <summary>
        /// Returns a display date for a tab. Backup dates come from file names, restore dates come
        /// from the clock or the registry, and the resource none text is the fallback.
        /// </summary>
        String GetDate(Command command, DateItem item)
        {
            string dateString = Res.SCH_MainWnd_None;

            if (command == Command.Bakcup)
            {
                // With no backups, both Last and Current give the none text.
                if (_backupList.Count <= 0)
                {
                    return dateString;
                }

                if (item == DateItem.Last)
                {
                    dateString = GetDateFromFileName(_backupList[_backupList.Count - 1]);
                }
                else if(item == DateItem.Current)
                {
                    dateString = GetDateFromFileName(_currentFileName);
                }
            }
            else
            {
                if (item == DateItem.Current)
                {
                    DateTime time = DateTime.Now;
                    // Gives the format yyyy.MM.dd / HH:mm with zero padding, the same shape
                    // GetDateFromFileName produces.
                    dateString = string.Format("{0:D4}.{1:D2}.{2:D2} / {3:D2}:{4:D2}", time.Year, time.Month, time.Day, time.Hour, time.Minute);
                }
                else
                {
                    // The last restore time is stored per device under its connection ID and
                    // written by SetResultPage.
                    string subKey = string.Format("\\DeviceDB\\{0}", _deviceConnection.DeviceConnectionID);
                    dateString = RegistryManager.GetData(subKey, "LAST_RECOVERY");
                    if (dateString == null || dateString.Length == 0)
                    {
                        dateString = Res.SCH_MainWnd_None;
                    }
                }
            }
            return dateString;
        }

        /// <summary>
        /// Turns a name of the form YYYYMMDDThhmm.ext into YYYY.MM.DD / hh:mm; a name with no T
        /// gives the none text.
        /// </summary>
        string GetDateFromFileName(string fileName)
        {
            string filePath = fileName;
            // Splitting on the letter T yields the date digits in the first part and hhmm plus the
            // extension in the second.
            string[] timeStamp = filePath.Split('T');
            if (timeStamp.Length < 2)
            {
                return Res.SCH_MainWnd_None;
            }
            string dateString = timeStamp[0];
            string timeString = timeStamp[1];
            // Substring(6) takes the rest of the date part, so the day is whatever follows the
            // month digits.
            return string.Format("{0}.{1}.{2} / {3}:{4}", dateString.Substring(0, 4), dateString.Substring(4, 2), dateString.Substring(6), timeString.Substring(0, 2), timeString.Substring(2, 2));
        }

        /// <summary>
        /// Builds the result page after the last ProgressEnd. The device operation started in the
        /// execute handler is ended first.
        /// </summary>
        void SetResultPage(Command command)
        {
            _deviceConnection.EndOperation(DeviceConnectionOperation.BackupRestore);

            if (command == Command.Bakcup)
            {
                ui_tbxBackupInformation.Text = string.Format(Res.BNR_BACKUP_Information_Detail, _displayName, "Phone + SIM Data", GetDate(Command.Bakcup, DateItem.Current));
                // Reloading the list picks up the file just written, so the date box and
                // description move to it and the restore selection points at the newest entry.
                SetFileList();
                ui_tbkbackup_date.Text = GetDate(Command.Bakcup, DateItem.Last);
                _selectIndex = _backupList.Count - 1;
                ui_backupDescription_date.Text = string.Format(Res.BNR_BACKUP_DESCRIPTION3, GetDate(Command.Bakcup, DateItem.Last));
            }
            else if (command == Command.Restore)
            {
                string subKey = string.Format("\\DeviceDB\\{0}", _deviceConnection.DeviceConnectionID);
                // The time is written before the description line reads it back through GetDate
                // with DateItem.Last, so the page shows this run.
                RegistryManager.SetValue(subKey, "LAST_RECOVERY", (GetDate(Command.Restore, DateItem.Current)));
                ui_tbxRecoveryInformation.Text = string.Format(Res.BNR_RECOVERY_Information_Detail, _displayName, "Phone + SIM Data", GetDate(Command.Restore, DateItem.Current));
                ui_restoreDescription_date.Text = string.Format(Res.BNR_RECOVERY_DESCRIPTION3, GetDate(Command.Restore, DateItem.Last));
            }
        }

        /// <summary>
        /// Reads the device's stored IMEI from the registry for SetMobileInfo; whatever GetData
        /// returns is passed on as is.
        /// </summary>
        string GetIMEINumber()
        {
            string subKey = string.Format("\\DeviceDB\\{0}", _deviceConnection.DeviceConnectionID);
            string IMEIKey = RegistryManager.GetData(subKey, "IMEI");
            return IMEIKey;
        }

        /// <summary>
        /// Returns false only when a drive named c:\ has less than 1,048,576 bytes (1 MiB) free. If
        /// no such drive is found it returns true.
        /// </summary>
        bool GetCheckDiskSpace()
        {
            DriveInfo[] driveInfos = DriveInfo.GetDrives();

            foreach (DriveInfo info in driveInfos)
            {
                if (info.Name.ToLower() == "c:\\")
                {
                    if (info.AvailableFreeSpace < 1048576)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Counts the checked items in the active tab's tree. Any other tab gives 0, which makes
        /// the execute handler refuse to start.
        /// </summary>
        int GetCheckList()
        {
            if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
            {
                return ui_treeBackupItems.GetSelectedFolders().Count;
            }
            else if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
            {
                return ui_treeRecoverItems.GetSelectedFolders().Count;
            }
            else
            {
                return 0;
            }
        }

        // Backup, Restore 시작, Wait -> Running 상태로 변경
        private void ui_btnExec_Click(object sender, RoutedEventArgs e)
        {           
            // With nothing checked, a message naming the active tab's task is shown and no run
            // starts.
            if (GetCheckList() == 0)
            {
                string msg = null;
                if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
                {
                    msg = Res.BNR_BACKUP_SELECT_ITEMS;
                }
                else
                {
                    msg = Res.BNR_RECOVERY_SELECT_ITEMS;
                }

                WidgetEventAgent.MessageBoxPopup(this, msg, Res.CMN_Ok, MessageBoxOption.OK);
                return;
            }
            else
            {
                int nFlags = 0x00000010;        // BR_MOBILE_CONNECT_PC_SYNC_USB

                if (_deviceConnection.ConnectionMode == Common.Interfaces.DeviceManagement.ConnectionMode.Modem)
                {
                    nFlags = 0x00000008;    // BR_MOBILE_CONNECT_PC_SYNC_SERIAL
                }

                
                // Backup also checks free disk space before anything is sent to the library;
                // restore only sets the mode.
                if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
                {
                    m_eModeType = BackupRestoreLib._MODE_TASK.MODE_BACKUP;
                    if (GetCheckDiskSpace() == false)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.CMN_NotEnoughDiskSpace1, Res.CMN_Ok, MessageBoxOption.OK);
                        return;
                    }
                }
                else if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
                {
                    m_eModeType = BackupRestoreLib._MODE_TASK.MODE_RESTORE;
                }

                ///////////////////////////////////////////////////////
                // 선택한 항목들만 Framework에 설정
                BRInstance.SetMobileInfo(m_eMobileType, m_eModeType, nFlags, _displayName, GetIMEINumber());
                // Settings are passed in this order before Start: mobile info, then the content
                // bit mask, then the file path.
                int iItem = GetContents();
                BRInstance.SetContents(iItem);
                // GetFileName also stores _currentFileName, which the result page and the delayed
                // delete rely on.
                BRInstance.SetFilePath(GetFileName());

                BRInstance.Start();

                // 작업 시작
                _deviceConnection.StartOperation(DeviceConnectionOperation.BackupRestore);

                // Running disables execute and, through _displayLevel, blocks closing and tab
                // clicks until the result or a cancel.
                SetDisplayMode(DisplayLevel.Running);
            }
        }

        /// <summary>
        /// Enables the restore tab's Prev and Next buttons from _selectIndex. With 3 backups, index
        /// 0 disables only Prev, index 2 disables only Next, and index 1 enables both.
        /// </summary>
        void SetDateButtneEnable()
        {
            if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
            {
                // With zero or one backup there is nothing to step to, so both buttons are off.
                if (_backupList.Count <= 1)
                {
                    ui_btnNext.IsEnabled = false;
                    ui_btnPrev.IsEnabled = false;
                    return;
                }
                ui_btnNext.IsEnabled = true;
                ui_btnPrev.IsEnabled = true;
                
                if(_selectIndex == 0)
                {
                    ui_btnPrev.IsEnabled = false;
                    return;
                }
                if(_selectIndex == _backupList.Count - 1)
                {
                    ui_btnNext.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Restore needs a backup file, so execute is disabled when the list is empty. The backup
        /// tab is left unchanged.
        /// </summary>
        void SetButtonEnable()
        {
            // Restore 인경우 File list에 따른 제한이 필요
            if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
            {
                if (_backupList.Count <= 0)
                {
                    ui_btnExec.IsEnabled = false;
                }
                else
                {
                    ui_btnExec.IsEnabled = true;
                }
                SetDateButtneEnable();
            }
        }

        /// <summary>
        /// Stores the new level and shows the grid and buttons for it on the active tab; every mode
        /// change goes through here.
        /// </summary>
        void SetDisplayMode(DisplayLevel level)
        {
            _displayLevel = level;

            HideDisplayGrid();

            if(_displayLevel == DisplayLevel.Wait)
            {
                if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
                {
                    ActivateDisplay(ui_grdBackup1);
                }
                else if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
                {
                    ActivateDisplay(ui_grdRestore1);
                }
                
                ui_btnExec.Visibility = Visibility.Visible;
                ui_btnCancel.Visibility = Visibility.Visible;
                ui_btnExec.IsEnabled = true;
                ui_btnCancel.IsEnabled = true;
                ui_btnOk.Visibility = Visibility.Collapsed;
            }
            else if(_displayLevel == DisplayLevel.Running)
            {
                if (m_eModeType == BackupRestoreLib._MODE_TASK.MODE_BACKUP)
                {
                    ActivateDisplay(ui_grdBackup2);
                }
                else if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
                {
                    ActivateDisplay(ui_grdRestore2);
                }
                ui_btnExec.Visibility = Visibility.Visible;
                ui_btnCancel.Visibility = Visibility.Visible;
                ui_btnExec.IsEnabled = false;
                ui_btnCancel.IsEnabled = true;
                ui_btnOk.Visibility = Visibility.Collapsed;
            }
            else // Display Result
            {
                if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
                {
                    ActivateDisplay(ui_grdBackup3);
                }
                else if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
                {
                    ActivateDisplay(ui_grdRestore3);
                }
                // In Result only OK is shown, and its handler closes the widget.
                ui_btnExec.Visibility = Visibility.Collapsed;
                ui_btnCancel.Visibility = Visibility.Collapsed;
                ui_btnOk.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Builds the content bit mask from the checked tree items by substring matching, ORing one
        /// flag per item. Checking Contacts and Messages on Symbian sets both flags.
        /// </summary>
        Int32 GetContents()
        {
            Int32 iItem = 0;
            ArrayList itemSelected = null;

            ///////////////////////////////////////////////////////
            // Tree에서 체크한 항목들을 구해옴
            if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
            {
                itemSelected = ui_treeBackupItems.GetSelectedFolders();
            }
            else if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
            {
                itemSelected = ui_treeRecoverItems.GetSelectedFolders();
            }

            if (_deviceConnection.ConnectionMode == Common.Interfaces.DeviceManagement.ConnectionMode.SYMBIAN_S60)
            {
                foreach (string item in itemSelected)
                {
                    // Tests run in order and the first match wins, so an item whose text contains
                    // both Calendar and Notes sets only the calendar flag.
                    if (item.IndexOf("User files") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE;
                    }
                    else if (item.IndexOf("Contacts") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS;
                    }
                    else if (item.IndexOf("Calendar") >= 0) // Notes와 연동
                    {
                        iItem |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR;
                    }
                    else if (item.IndexOf("Notes") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_NOTE;
                    }
                    else if (item.IndexOf("Messages") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES;
                    }
                    else if (item.IndexOf("Settings") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS;
                    }
                    else if (item.IndexOf("Bookmarks") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS;
                    }
                }
            }
            else if (_deviceConnection.ConnectionMode == Common.Interfaces.DeviceManagement.ConnectionMode.WINDOWS_MOBILE)
            {
                // Windows Mobile items map to their own flags, and an item matching none of these
                // names adds nothing.
                foreach (string item in itemSelected)
                {
                    if (item.IndexOf("User files") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MYDOC;
                    }
                    else if (item.IndexOf("PIMS") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_PIMS;
                    }
                    else if (item.IndexOf("Messages") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MESSAGE;
                    }
                    else if (item.IndexOf("MMS") >= 0)
                    {
                        iItem |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MMS;
                    }
                    else if (item.IndexOf("Notes") >= 0) // Notes와 연동
                    {
                        iItem |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_NOTES;
                    }
                }
            }
            return iItem;
        }

        /// <summary>
        /// Timer tick that deletes the file of a cancelled backup. It stops its timer first, so the
        /// delete runs once.
        /// </summary>
        void DelayDeleteFile(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Stop();
            // _currentFileName still names the cancelled run's file, which GetFileName set at
            // start.
            string fileName = _workingPath + _currentFileName;
            File.Delete(fileName);
        }

        /// <summary>
        /// In Wait, cancel closes the widget. While running, it asks for confirmation, cancels the
        /// library run and returns to Wait.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if(_displayLevel == DisplayLevel.Wait)
            {
                // Close Widget
                _mainSubFrame.Close();
            }
            else if(_displayLevel == DisplayLevel.Running)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, Res.BNR_MSG_CancelQ, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    BRInstance.Cancel();
                    SetDisplayMode(DisplayLevel.Wait);

                    // Only a cancelled backup leaves a file to remove. The delete is scheduled two
                    // seconds later instead of right after Cancel returns.
                    if (ui_tabControl.SelectedIndex == Command.Bakcup.GetHashCode())
                    {
                        DispatcherTimer timer = new DispatcherTimer();
                        timer.Interval = TimeSpan.FromSeconds(2);
                        timer.Tick += new EventHandler(DelayDeleteFile);
                        timer.Start();
                    }
                }

                _deviceConnection.EndOperation(DeviceConnectionOperation.BackupRestore);
            }
        }

        /// <summary>
        /// Returns the full path for the run and stores the bare name. Restore uses the selected
        /// backup, and backup makes a new name from the current time.
        /// </summary>
        String GetFileName()
        {
            string fileName = null;

            if (ui_tabControl.SelectedIndex == Command.Restore.GetHashCode())
            {
                fileName = _backupList[_selectIndex];
            }
            else
            {
                DateTime time = DateTime.Now;
                
                if (_deviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.SYMBIAN_S60)
                {
                    // The name pattern YYYYMMDDThhmm.nbu matches what GetDateFromFileName parses.
                    // The name has minute precision, so runs within one minute map to one name.
                    fileName = string.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}.nbu", time.Year, time.Month, time.Day, time.Hour, time.Minute);
                }
                else if (_deviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.WINDOWS_MOBILE)
                {
                    fileName = string.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}.wbu", time.Year, time.Month, time.Day, time.Hour, time.Minute);
                }
            }
            _currentFileName = fileName;
            return _workingPath + fileName;
        }

        /// <summary>
        /// Steps the restore selection to the previous entry, shows its date and refreshes Prev and
        /// Next; at index 0 it does nothing.
        /// </summary>
        private void ui_btnPrev_Clicked(object sender, RoutedEventArgs e)
        { 
            if(_selectIndex > 0)
            {
                _selectIndex--;
                ui_tbkbackup_date.Text = GetDateFromFileName(_backupList[_selectIndex]);
                SetDateButtneEnable();
            }
        }

        /// <summary>
        /// Steps to the next entry in the same way; at the last index it does nothing.
        /// </summary>
        private void ui_btnNext_Clicked(object sender, RoutedEventArgs e)
        {
            if (_selectIndex < _backupList.Count - 1)
            {
                _selectIndex++;
                ui_tbkbackup_date.Text = GetDateFromFileName(_backupList[_selectIndex]);
                SetDateButtneEnable();
            }
        }

        /// <summary>
        /// OK Button을 눌렀을 경우 메인헤 제어권을 MainFrame으로 넘긴다.
        /// </summary>
        private void ui_btnOK_Clicked(object sender, RoutedEventArgs e)
        {
            // Close Widget
            _mainSubFrame.Close();
        }

        /// <summary>
        /// Switching tabs changes Result to Wait, so the other tab shows its start page; a Running
        /// level is kept and redrawn.
        /// </summary>
        private void OnSelChanged_TabControl(object sender, SelectionChangedEventArgs args)
        {
            if(_displayLevel == DisplayLevel.Result)
            {
                _displayLevel = DisplayLevel.Wait;
            }
            SetDisplayMode(_displayLevel);
            SetButtonEnable();
        }

        /// <summary>
        /// While a run is active, a click on the tab control is marked handled so the tab does not
        /// change, and an error message is shown.
        /// </summary>
        private void OnPreviewLbuttonDown(object sender, System.Windows.Input.MouseButtonEventArgs args)
        {
            if(_displayLevel == DisplayLevel.Running)
            {
                args.Handled = true;
                WidgetEventAgent.MessageBoxPopup(this, Res.BNR_MSG_Error, MessageBoxOption.OK);
            }
        }
    }
}
