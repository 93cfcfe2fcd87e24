/*
 * Drives a phone backup from a user control with three pages: choosing content, progress and
 * result. The device's connection mode picks the checkbox panel, the content bit masks, the file
 * extension and the progress counting rule. BackupStart configures the backup library object and
 * starts it. Its progress callbacks then advance counters until the count of finished items
 * reaches the total, which switches to the result page. Each started backup is bracketed by
 * DeviceConnection.StartOperation and EndOperation, and every cancel path calls EndOperation too.
 * Closing while the progress page is shown asks for a Yes/No confirmation first.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.EasyStart.Backup
{
    public partial class BackupWindow : UserControl
    {
        /// <summary>
        /// Host frame for this control. It must be assigned before Loaded fires, because OnLoaded
        /// subscribes to its PreviewClose event and CloseWindow closes it.
        /// </summary>
        public SubFrame _mainSubFrame;

        /// <summary>
        /// Its ConnectionMode decides which checkboxes, masks, file extension and mobile type are
        /// used. StartOperation and EndOperation on it bracket each backup run.
        /// </summary>
        public IDeviceConnection DeviceConnection;

        /// <summary>
        /// Backup library object: BackupStart configures it with mobile info, content mask and file
        /// path before Start, and CancelBackup calls Cancel on it.
        /// </summary>
        private BackupRestoreLib.BackupRestoreClass BRInstance;

        /// <summary>
        /// Name of the last backup file without its folder, as written by GetFileName.
        /// </summary>
        private string _currentFileName;

        /// <summary>
        /// Folder joined to the file name by plain concatenation, so it must end with a backslash.
        /// </summary>
        private string _workingPath = @"c:\";

        /// <summary>
        /// Set in BackupStart and read by the progress handlers to choose the counting rule and
        /// which content enum to decode.
        /// </summary>
        private BackupRestoreLib._MOBILE_TYPE m_eMobileType;
        /// <summary>
        /// Total item count reported by the init event; the backup counts as finished when
        /// m_nCurFileCnt equals it.
        /// </summary>
        private int m_nFileCnt;
        /// <summary>
        /// Count of finished items; the ratio m_nCurFileCnt * 100 / m_nFileCnt gives the percent
        /// text.
        /// </summary>
        private int m_nCurFileCnt;


        /// <summary>
        /// Backup Progress위한 interface
        /// </summary>
        private BackupRestoreLib._IBackupRestoreEvents_ProgressInitEventEventHandler _ProgressInitEvent;
        private BackupRestoreLib._IBackupRestoreEvents_ProgressEventEventHandler _ProgressEvent;
        private BackupRestoreLib._IBackupRestoreEvents_ProgressEndEventEventHandler _ProgressEndEvent;

        /// <summary>
        /// Current page: Idle, Processing or Result. It decides what the Accept button does and
        /// whether closing needs confirmation.
        /// </summary>
        private PageLevel _currentPage;

        /// <summary>
        /// The first page is set up in OnLoaded rather than here, because by then the public
        /// _mainSubFrame field can have been assigned.
        /// </summary>
        public BackupWindow(IDeviceConnection deviceConnection)
        {
            InitializeComponent();
            DeviceConnection = deviceConnection;
            Loaded += OnLoaded;
        }

        #region #1. WindowEvent

        /// <summary>
        /// Reacts only to a Disconnected error while the progress page is shown; every other state
        /// change is ignored.
        /// </summary>
        private void OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            // 백업 중 연결 종료
            if (_currentPage == PageLevel.Processing && e.ErrorCode == DeviceConnectionErrorCode.Disconnected)
            {
                CancelBackup();
                DeviceConnection.EndOperation(DeviceConnectionOperation.Backup);
                // Switching to Idle before CloseWindow makes it skip the Yes/No prompt and close
                // the frame at once, since nobody can continue a backup on a lost connection.
                _currentPage = PageLevel.Idle;
                CloseWindow();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetActivaeGrid(PageLevel.Idle);
            // Hooking the frame's close lets a close during a backup be confirmed or vetoed.
            _mainSubFrame.PreviewClose += OnPreviewClose;
        }

        private void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
            // 백업 취소여부 문의
            if (_currentPage == PageLevel.Processing)
            {
                // Yes ends the operation and cancels the library run, leaving _currentPage at
                // Processing. No sets ContinueEvent to false so the frame stays open.
                if (WidgetEventAgent.MessageBoxPopup(this, "백업 중인 데이터가 있습니다.\r\n정말로 취소하시겠습니까?",
                        "백업 취소", CalleVex.UI.Dialogs.MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    DeviceConnection.EndOperation(DeviceConnectionOperation.Backup);
                    CancelBackup();
                }
                else
                {
                    args.ContinueEvent = false;
                }
            }
        }
        #endregion

        #region #2. Action

        /// <summary>
        /// Hides all three page grids and both checkbox panels. SetActivaeGrid calls this first so
        /// only the requested page shows.
        /// </summary>
        private void AllHideGrid()
        {
            ui_grdDepth_1.Visibility = Visibility.Collapsed;
            ui_grdDepth_2.Visibility = Visibility.Collapsed;
            ui_grdDepth_3.Visibility = Visibility.Collapsed;
            ui_stpSymbianCheck.Visibility = Visibility.Collapsed;
            ui_stpWMCheck.Visibility = Visibility.Collapsed; 
        }

        private void SetActivaeGrid(PageLevel page)
        {
            AllHideGrid();
            _currentPage = page;

            switch (page)
            {
                // Idle shows the selection page and re-checks every box for the current mode. A
                // mode that is neither Symbian S60 nor Windows Mobile shows no checkbox panel, so
                // GetContents returns 0 for it.
                case PageLevel.Idle://Grid1초기화
                    //Grid1 Show
                    ui_grdDepth_1.Visibility = Visibility.Visible;

                    //어느 체크박스인가 확인.
                    if(DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
                    {
                        ui_stpSymbianCheck.Visibility = Visibility.Visible;

                        ui_chkSymContents.IsChecked = true;
                        ui_chkSymContacts.IsChecked = true;
                        ui_chkSymCalendar.IsChecked = true;
                        ui_chkSymNotes.IsChecked = true;
                        ui_chkSymMessage.IsChecked = true;
                        ui_chkSymSetting.IsChecked = true;
                        ui_chkSymBookmarks.IsChecked = true;
                    }//if
                    else if(DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
                    {
                        ui_stpWMCheck.Visibility = Visibility.Visible;

                        ui_chkWM_Contents.IsChecked = true;
                        ui_chkWM_PIMS.IsChecked = true;
                        ui_chkWM_Messages.IsChecked = true;
                        ui_chkWM_MMS.IsChecked = true;
                        ui_chkWM_Notes.IsChecked = true;
                    }
                    break;
                case PageLevel.Processing:
                    ui_grdDepth_2.Visibility = Visibility.Visible;
                    break;
                case PageLevel.Result:
                    ui_grdDepth_3.Visibility = Visibility.Visible;
                    // The result page forces the bar to 100, whatever the last progress event
                    // reported.
                    ui_prgBackup.Value = 100;
                    break;
            }
        }
        #endregion

        #region #3. Utility
		/// <summary>
		/// Reads the IMEI value stored in registry data under \DeviceDB\ followed by the connection
		/// ID. The value is passed on to SetMobileInfo.
		/// </summary>
		private string GetIMEINumber()
		{
			string strPath = string.Format(@"\DeviceDB\{0}", DeviceConnection.DeviceConnectionID);
			string strIMEINumber = RegistryManager.GetData(strPath, "IMEI");
			return strIMEINumber;
		}


		/// <summary>
		/// Builds a name from the current local time: four-digit year, two-digit month, day, a T,
		/// two-digit hour and minute. The extension is .nbu for Symbian and .wbu for Windows
		/// Mobile. Two backups started in the same minute therefore get the same name.
		/// </summary>
		private string GetFileName()
		{
			string strFileName = null;
			DateTime dtNow = DateTime.Now;

			if (DeviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.SYMBIAN_S60)
			{
				strFileName = string.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}.nbu",
					dtNow.Year, dtNow.Month, dtNow.Day, dtNow.Hour, dtNow.Minute);
			}
			else if (DeviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.WINDOWS_MOBILE)
			{
				strFileName = string.Format("{0:D4}{1:D2}{2:D2}T{3:D2}{4:D2}.wbu",
					dtNow.Year, dtNow.Month, dtNow.Day, dtNow.Hour, dtNow.Minute);
			}
			// For any other mode strFileName stays null, and the concatenation below yields just
			// the working folder.
			_currentFileName = strFileName;

			return _workingPath + strFileName;
		}

		/// <summary>
		/// ORs together the bit mask of every checked box for the current mode. For example,
		/// Symbian with only Contacts and Calendar checked gives CONTACTS | CALENDAR. Nothing
		/// checked, or an unsupported mode, gives 0.
		/// </summary>
		private int GetContents()
		{
			int nContentsInt = 0;

			if (DeviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.SYMBIAN_S60)
			{
				// IsChecked is a nullable bool, so comparing with true treats an indeterminate
				// (null) box as unchecked.
				if (ui_chkSymContents.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE;
				}

				if (ui_chkSymContacts.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS;
				}

				if (ui_chkSymCalendar.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR;
				}

				if (ui_chkSymNotes.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_NOTE;
				}

				if (ui_chkSymMessage.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES;
				}

				if (ui_chkSymSetting.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS;
				}

				if (ui_chkSymBookmarks.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS;
				}

			}
			else if (DeviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.WINDOWS_MOBILE)
			{
				if (ui_chkWM_Contents.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MYDOC;
				}

				if (ui_chkWM_PIMS.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_PIMS;
				}

				if (ui_chkWM_Messages.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MESSAGE;
				}

				if (ui_chkWM_MMS.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MMS;
				}

				if (ui_chkWM_Notes.IsChecked == true)
				{
					nContentsInt |= (int)BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_NOTES;
				}
			}//if
			return nContentsInt;
		}
		#endregion

        #region #4. BackupRestoreDLL 제어부

        /// <summary>
        /// Order matters: show the progress page, reset the counters, send device info, content
        /// mask and file path to the library, then Start, then mark the operation as started on the
        /// connection.
        /// </summary>
        private void BackupStart(int Contents)
        {
            SetActivaeGrid(PageLevel.Processing);

            // Reset so counts from an earlier run in the same window don't leak into the percent
            // text or the completion check.
            m_nFileCnt = 0;
            m_nCurFileCnt = 0;

            //모바일 종류 SET
            if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                m_eMobileType = BackupRestoreLib._MOBILE_TYPE.SYMBIAN;
            }
            else if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
            {
                m_eMobileType = BackupRestoreLib._MOBILE_TYPE.WINDOWS_MOBILE;
            }
            else
            {
                m_eMobileType = BackupRestoreLib._MOBILE_TYPE.UNKNOWN;
            }

            //MOBILE 정보 전송
            int nUsbInt = (int)BackupRestoreLib._INTERFACE_TYPE.USB_INTERFACE_TYPE;
            // USB is the default interface type; only the Bluetooth connection mode selects the BT
            // interface type.
            if (DeviceConnection.ConnectionMode == ConnectionMode.BLUETOOTH)
            {
                nUsbInt = (int)BackupRestoreLib._INTERFACE_TYPE.BT_INTERFACE_TYPE;
            }

            BRInstance.SetMobileInfo(m_eMobileType,
                                     BackupRestoreLib._MODE_TASK.MODE_BACKUP,
                                     nUsbInt,
                                     DeviceConnection.ModelName,
                                     GetIMEINumber());

            BRInstance.SetContents(Contents);

            // GetFileName also records _currentFileName as a side effect.
            BRInstance.SetFilePath(GetFileName());

            BRInstance.Start();
            // Matched by EndOperation in ProgressEndEvent on completion, and in OnPreviewClose,
            // CloseWindow and OpenStateEvent on cancel.
            DeviceConnection.StartOperation(DeviceConnectionOperation.Backup);
        }

        /// <summary>
        /// Stops only the library run; callers handle EndOperation and the page state themselves.
        /// </summary>
        private void CancelBackup()
        {
            BRInstance.Cancel();
        }

        #endregion



        #region #5. Event BackupWindow
        /// <summary>
        /// Idle starts a backup if something is selected, Result closes the window, and Processing
        /// ignores the click.
        /// </summary>
        private void ui_btnAccept_Click(object sender, RoutedEventArgs e)
        {
            //Idle상태일 때
            if (_currentPage == PageLevel.Idle)
            {
                int nContents = GetContents();
                // Zero means no box is checked, or the mode has no checkbox panel; the user gets
                // an error message and stays on the selection page.
                if (nContents == 0)
                {
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(
                        this,
                        Res.CMN_NoSelected, Res.CMN_Error, CalleVex.UI.Dialogs.MessageBoxOption.OK);
                    return;
                }
                else
                {
                    BackupStart(nContents);
                }
            }
            else if (_currentPage == PageLevel.Result)
            {
                CloseWindow();
            }
        }

        /// <summary>
        /// Goes through CloseWindow, so during a backup the user is asked before anything is
        /// cancelled.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        /// <summary>
        /// Per-item progress: sets the bar to the library's percent and shows a label for the
        /// content code. The codes are decoded with the Symbian or the Windows Mobile enum,
        /// depending on m_eMobileType.
        /// </summary>
        private void BackupRestoreEvent_ProgressEvent(int eContent, int nPercent, string strContentsName)
        {
            ui_prgBackup.Value = nPercent;

            string strContents = "";
            string strPercent = string.Format("{0}%", nPercent);

            ui_tbkPercent.Text = strPercent;

            // Any non-Symbian type, including UNKNOWN, is decoded as a Windows Mobile code.
            if (m_eMobileType == BackupRestoreLib._MOBILE_TYPE.SYMBIAN)
            {
                BackupRestoreLib._SYM_CONTENTS_TYPE eContentType = (BackupRestoreLib._SYM_CONTENTS_TYPE)eContent;

                switch (eContentType)
                {
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS:
                        strContents = "bookmark";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR:
                        strContents = "calendar & notes";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS:
                        strContents = "contacts";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES:
                        strContents = "messages";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE:
                        strContents = "user file";
                        break;
                    case BackupRestoreLib._SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS:
                        strContents = "settings";
                        break;
                    // Symbian codes without a case, such as NOTE, show "unspecified".
                    default:
                        strContents = "unspecified";
                        break;
                }
            }
            else
            {
                BackupRestoreLib._WM_CONTENTS_TYPE eContentType = (BackupRestoreLib._WM_CONTENTS_TYPE)eContent;

                // This switch has no default, so a code outside the listed cases leaves the label
                // empty.
                switch (eContentType)
                {
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_PIMS:
                        strContents = "contacts";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MESSAGE:
                        strContents = "message";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MMS:
                        strContents = "MMS";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_MYDOC:
                        strContents = "my doc";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_NOTES:
                        strContents = "notes";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_PICTURE:
                        strContents = "picture";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_NAMECARD:
                        strContents = "namecard";
                        break;
                    case BackupRestoreLib._WM_CONTENTS_TYPE.WM_MASK_EX_ALARM:
                        strContents = "alarm";
                        break;
                }
            }

            // The item name is appended only when it is non-empty and not the literal text
            // "(null)". For example, contacts with name X shows "contacts(X)", and with "(null)"
            // shows just "contacts".
            if ((strContentsName != "") && (strContentsName.CompareTo("(null)") != 0))
            {
                ui_tbkDescription.Text = strContents + "(" + strContentsName + ")";
            }
            else
            {
                ui_tbkDescription.Text = strContents;
            }

        }

        /// <summary>
        /// The library reports the total item count before the run. Symbian counting starts at 1,
        /// so with 4 items the text begins at 1*100/4 = 25 %. Windows Mobile starts at 0 and shows
        /// 0 %.
        /// </summary>
        private void BackupRestoreEvent_ProgressInitEvent(int nFileCnt)
        {
            m_nFileCnt = nFileCnt;
            if (m_eMobileType == BackupRestoreLib._MOBILE_TYPE.SYMBIAN)
            {
                m_nCurFileCnt = 1;
            }
            else
            {
                m_nCurFileCnt = 0;
            }

            string strPercent = "0 %";

            //progress bar 초기화
            strPercent = (((m_nCurFileCnt * 100) / m_nFileCnt).ToString()) + " %";

            // The bar itself is reset to 0 of 100 even when the text starts above 0 %.
            ui_prgBackup.Maximum = 100;
            ui_prgBackup.Value = 0;

            ui_tbkPercent.Text = strPercent;
        }

        /// <summary>
        /// Called when an item finishes; it advances the count and updates the percent with integer
        /// division. For Windows Mobile with 3 items the text goes 33 %, 66 %, 100 %. For Symbian
        /// with 3 items it starts at 33 %, then shows 66 % and 100 % after only two end events.
        /// </summary>
        private void BackupRestoreEvent_ProgressEndEvent()
        {
            //progress bar 초기화
            string strPercent = "0 %";

            if (m_eMobileType == BackupRestoreLib._MOBILE_TYPE.SYMBIAN)
            {
                m_nCurFileCnt++;

                int nTempPer = (m_nCurFileCnt * 100) / m_nFileCnt;
                strPercent = (nTempPer.ToString()) + " %";
            }
            else
            {
                m_nCurFileCnt++;
                strPercent = (((m_nCurFileCnt * 100) / m_nFileCnt).ToString()) + " %";
            }

            ui_tbkPercent.Text = strPercent;
            ui_tbkDescription.Text = "";

            // Completion requires an exact match of the two counts. It then shows the result page
            // and ends the connection operation.
            if (m_nFileCnt == m_nCurFileCnt)
            {
                SetActivaeGrid(PageLevel.Result);
                DeviceConnection.EndOperation(DeviceConnectionOperation.Backup);
            }

        }


        #endregion //Event control

        #region #6. Utility

        /// <summary>
        /// While a backup runs, the user must confirm. Yes ends the operation, cancels the run and
        /// closes the frame; No returns and keeps everything running. On other pages the frame
        /// closes directly.
        /// </summary>
        private void CloseWindow()
        {
            //Processing 중이면 Cancel
            if (_currentPage == PageLevel.Processing)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, "백업 중인 데이터가 있습니다.\r\n정말로 취소하시겠습니까?",
                        "백업 취소", CalleVex.UI.Dialogs.MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    DeviceConnection.EndOperation(DeviceConnectionOperation.Backup);
                    CancelBackup();
                    // Switching to Idle first means a PreviewClose raised by the close below
                    // doesn't ask the same question a second time.
                    _currentPage = PageLevel.Idle;
                }
                else
                {
                    return;
                }
            }

            _mainSubFrame.Close();
        }
        #endregion
    }
}
