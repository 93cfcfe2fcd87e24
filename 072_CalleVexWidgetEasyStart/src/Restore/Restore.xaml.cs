/*
 * Runs the restore page of a widget. The user picks a backup file found under _workingPath and a
 * set of content types, and a BackupRestoreClass instance restores them to the connected phone
 * while progress callbacks update the UI. _currentPage tracks three pages: Idle for selection,
 * Processing while the restore runs, and Result once the file counters meet. SetActivaeGrid
 * switches between them. RestoreStart configures and starts the backup object and begins a
 * Transfer operation on the device connection, and each exit path (completion, user cancel, frame
 * close, closed connection) ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

using BackupRestoreLib;
using System.IO;
using Microsoft.Win32;

using CalleVex.Common.Interfaces.DeviceManagement;

using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

using CalleVex.Common.Resources;

namespace CalleVex.Widget.EasyStart.Restore
{
    /// <summary>
    /// Restore.xaml에 대한 상호 작용 논리
    /// </summary>
	public partial class RestoreWindow : UserControl
	{
        /// <summary>
        /// Hosting frame of this control. OnLoaded subscribes to its PreviewClose event and
        /// CloseWindow calls its Close, so it must be assigned before the control is loaded.
        /// </summary>
        public SubFrame _mainSubFrame = null;

        /// <summary>
        /// Supplies the connection mode that picks check boxes, file extension and content enum,
        /// plus the model name and connection ID used to start a restore.
        /// </summary>
        public IDeviceConnection DeviceConnection = null;

        BackupRestoreClass BRInstance;
        private string _workingPath;
        /// <summary>
        /// Holds backup file paths relative to _workingPath and is the combo box's ItemsSource.
        /// SetFileList reads and clears it, so it must already hold a list when the Idle page is
        /// shown.
        /// </summary>
        public List<String> _backupList;
        /// <summary>
        /// Set by RestoreStart from the connection mode. The progress handlers read it to choose
        /// the content enum and the starting file count.
        /// </summary>
        _MOBILE_TYPE m_eMobileType;

        /// <summary>
        /// Total file count reported by the progress-init callback. Together with m_nCurFileCnt it
        /// drives the percentage text and the switch to the Result page.
        /// </summary>
        private int m_nFileCnt;
        private int m_nCurFileCnt;

        // IBackupRestiore Event
        _IBackupRestoreEvents_ProgressInitEventEventHandler _ProgressInitEvent;
        _IBackupRestoreEvents_ProgressEventEventHandler _ProgressEvent;
        _IBackupRestoreEvents_ProgressEndEventEventHandler _ProgressEndEvent;

        /// <summary>
        /// Current page. Button, close and connection handlers branch on it, and only
        /// SetActivaeGrid and OpenStateEvent change it.
        /// </summary>
        private PageLevel _currentPage = PageLevel.Idle;


		public RestoreWindow()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Only this constructor subscribes OnLoaded, so the Idle page and file list are set up
		/// only when a device connection is given here.
		/// </summary>
		public RestoreWindow(IDeviceConnection deviceConnection) : this()
		{
			DeviceConnection = deviceConnection;
			Loaded += OnLoaded;
		}
        /// <summary>
        /// Per-item progress callback: nPercent goes straight to the bar and percent text. eContent
        /// is decoded with the Symbian enum for Symbian and with the WM enum for every other type.
        /// </summary>
        private void BackupRestoreEvent_ProgressEvent(int eContent, int nPercent, String strContentsName)
        {
            ui_prgBackup.Value = nPercent;
            String strContents = "";
            String percentValueStr = nPercent + "%";
            ui_tbkPercent.Text = percentValueStr;

            if (m_eMobileType == _MOBILE_TYPE.SYMBIAN)
            {
                _SYM_CONTENTS_TYPE eSymContetns = (_SYM_CONTENTS_TYPE)eContent;
                switch (eSymContetns)
                {
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS:
                        strContents = "bookmark";
                        break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR:
                        strContents = "calendar & notes";
                        break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS:
                        strContents = "contacts";
                        break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES:
                        strContents = "messages";
                        break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE:
                        strContents = "user file";
                        break;
                    case _SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS:
                        strContents = "settings";
                        break;
                    default:
                        strContents = "unspecified";
                        break;
                }
            }
            else
            {
                // Values not listed leave strContents as the empty string.
                _WM_CONTENTS_TYPE eWMContents = (_WM_CONTENTS_TYPE)eContent;
                switch (eWMContents)
                {
                    case _WM_CONTENTS_TYPE.WM_MASK_PIMS:
                        strContents = "contacts";
                        break;
                    case _WM_CONTENTS_TYPE.WM_MASK_MESSAGE:
                        strContents = "message";
                        break;
                    case _WM_CONTENTS_TYPE.WM_MASK_MMS:
                        strContents = "MMS";
                        break;
                    case _WM_CONTENTS_TYPE.WM_MASK_MYDOC:
                        strContents = "my doc";
                        break;
                    case _WM_CONTENTS_TYPE.WM_MASK_NOTES:
                        strContents = "notes";
                        break;
                    case _WM_CONTENTS_TYPE.WM_MASK_EX_PICTURE:
                        strContents = "picture";
                        break;
                    case _WM_CONTENTS_TYPE.WM_MASK_EX_NAMECARD:
                        strContents = "namecard";
                        break;
                    case _WM_CONTENTS_TYPE.WM_MASK_EX_ALARM:
                        strContents = "alarm";
                        break;
                }
            }

            // An empty name or the literal "(null)" shows only the type, e.g. "contacts";
            // otherwise the name is appended, e.g. "contacts(Home)".
            if (strContentsName != "" && strContentsName.CompareTo("(null)") != 0)
            {
                ui_tbkDescription.Text = strContents + "(" + strContentsName + ")";
            }
            else
            {
                ui_tbkDescription.Text = strContents;
            }
        }

        /// <summary>
        /// Starts the file count for a restore. Symbian begins at 1 and others at 0, so with 4
        /// files Symbian shows "25 %" and others "0 %".
        /// </summary>
        private void BackupRestoreEvent_ProgressInitEvent(int nFileCnt)
        { 
            m_nFileCnt = nFileCnt;

            if (m_eMobileType == _MOBILE_TYPE.SYMBIAN)
                m_nCurFileCnt = 1;
            else
                m_nCurFileCnt = 0;

            String strCurProgress = "0 %";
            var j = m_nCurFileCnt * 100 / m_nFileCnt;
            strCurProgress = j.ToString() + " %";

            // Both bars are set to a 0–100 scale because ProgressEvent reports percentages, not
            // file counts.
            ui_prgBackup.Maximum = 100;
            ui_prgBackupResult.Maximum = 100;
            ui_prgBackup.Value = 0;
            ui_tbkPercent.Text = strCurProgress;
        }

        /// <summary>
        /// Called after each file. The counter advances and the percentage is recomputed with
        /// integer division, e.g. 1 of 3 gives "33 %".
        /// </summary>
        private void BackupRestoreEvent_ProgressEndEvent()
        {
            String strCurProgress = "0 %";
            if (m_eMobileType == _MOBILE_TYPE.SYMBIAN)
            {
                m_nCurFileCnt++;
                var i = m_nCurFileCnt * 100 / m_nFileCnt;
                strCurProgress = i.ToString() + " %";
            }
            else
            {
                m_nCurFileCnt++;
                var j = m_nCurFileCnt * 100 / m_nFileCnt;
                strCurProgress = j.ToString() + " %";
            }


            ui_tbkPercent.Text = strCurProgress;
            ui_tbkDescription.Text = "";

            // With 4 files, Symbian reaches 4 after three end events (starting at 1) and other
            // types after four (starting at 0). Then the Result page is shown and the Transfer
            // operation begun in RestoreStart is ended.
            if (m_nFileCnt == m_nCurFileCnt)
            {
                SetActivaeGrid(PageLevel.Result);

                DeviceConnection.EndOperation(DeviceConnectionOperation.Transfer);
            }
        }

        /// <summary>
        /// Handles the connection closing mid-restore without asking the user. _currentPage is set
        /// to Idle before CloseWindow so that CloseWindow skips its own confirmation and second
        /// cancel.
        /// </summary>
        private void OpenStateEvent(Object sender, DeviceConnectionEventArgs e)
        {
            if (_currentPage == PageLevel.Processing && e.ErrorCode == DeviceConnectionErrorCode.Connect_Closed)
            {
                CancelRestore();
                this.DeviceConnection.EndOperation(DeviceConnectionOperation.Transfer);
                _currentPage = PageLevel.Idle;
                CloseWindow();
            }
        }

        /// <summary>
        /// Reads the IMEI value stored under \DeviceDB\&lt;connection ID&gt; through
        /// RegistryManager. RestoreStart passes it to SetMobileInfo.
        /// </summary>
        private String GetIMEINumber()
        {
            var DeviceEndPoint = String.Format(@"\DeviceDB\{0}", DeviceConnection.DeviceConnectionID);

            var result = CalleVex.Common.Util.RegistryManager.GetData(DeviceEndPoint, "IMEI");

            return result;
        }
       
        /// <summary>
        /// 복원할 데이터를 항목을 결정한다.
        /// </summary>
        /// <returns> 선택한 항목 리스트</returns>
        private int GetContents()
        {
            // Builds a bitmask by OR-ing one flag per checked box of the current mode. Zero means
            // nothing was checked, and other connection modes always give 0.
            int contents = 0;
            if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                if ((bool)ui_chkSymContents.IsChecked)
                    contents |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_USERFILE; // 사용자 fs
                if ((bool)ui_chkSymContacts.IsChecked)
                    contents |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CONTACTS; // 연락처
                if ((bool)ui_chkSymCalendar.IsChecked)
                    contents |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_CALENDAR; // 캘린더
                if ((bool)ui_chkSymNotes.IsChecked)
                    contents |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_NOTE; // 노트
                if ((bool)ui_chkSymMessage.IsChecked)
                    contents |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_MESSAGES; // 메시지
                if ((bool)ui_chkSymSetting.IsChecked)
                    contents |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_SETTINGS; // 설정
                if ((bool)ui_chkSymBookmarks.IsChecked)
                    contents |= (int)_SYM_CONTENTS_TYPE.SYMBIAN_CONTENTS_BOOKMARKS; // 북마크
            }
            else if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
            {

                if ((bool)ui_chkWM_Contents.IsChecked)
                    contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_MYDOC;
                if ((bool)ui_chkWM_PIMS.IsChecked)
                    contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_PIMS;
                if ((bool)ui_chkWM_Messages.IsChecked)
                    contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_MESSAGE;
                if ((bool)ui_chkWM_MMS.IsChecked)
                    contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_MMS;
                if ((bool)ui_chkWM_Notes.IsChecked)
                    contents |= (int)_WM_CONTENTS_TYPE.WM_MASK_NOTES;
            }

            return contents;
        }

        /// <summary>
        /// 백업 파일로부터 모바일 데이터 복원을 시작한다.
        /// </summary>
        /// <param name="Contents"> 복원할 항목</param>
        private void RestoreStart(int Contents)
        {
            // The Processing page is shown first so progress callbacks land on a visible bar. The
            // counters are reset before the init callback sets them.
            SetActivaeGrid(PageLevel.Processing);

            // 파일 갯수
            m_nFileCnt = 0;
            m_nCurFileCnt = 0;

            if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
                m_eMobileType = _MOBILE_TYPE.SYMBIAN;
            else if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
                m_eMobileType = _MOBILE_TYPE.WINDOWS_MOBILE;
            else
                m_eMobileType = _MOBILE_TYPE.MOBILE_GALAXY;

            // The required-process value passed to SetMobileInfo is 8 for KIES_GALAXY connections
            // and 16 for all others.
            int eRequiredProcess = 16;

            if (DeviceConnection.ConnectionMode == ConnectionMode.KIES_GALAXY)
                eRequiredProcess = 8;

            BRInstance.SetMobileInfo(m_eMobileType, 
                                     _MODE_TASK.MODE_RESTORE, 
                                     eRequiredProcess, 
                                     DeviceConnection.ModelName, 
                                     this.GetIMEINumber());

            BRInstance.SetContents(Contents);
            // The combo box holds paths relative to _workingPath, so the full path is built by simple
            // concatenation. This requires _workingPath to end with a directory separator.
            BRInstance.SetFilePath(_workingPath + ui_comboFile.SelectedValue);   // File 위치 지정

            // The device connection is marked busy with a Transfer operation right after the
            // restore starts. Each completion or cancel path calls EndOperation for it.
            BRInstance.Start();
            DeviceConnection.StartOperation(DeviceConnectionOperation.Transfer);
        }

        /// <summary>
        /// Accept acts only on the Idle page (validate and start) and the Result page (close).
        /// During Processing a click does nothing.
        /// </summary>
        private void ui_btnAccept_Click(object sender, RoutedEventArgs e)
        {
            if (_currentPage == PageLevel.Idle)
            {
                int eContents = GetContents();
                if (eContents == 0)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.CMN_NoSelected, Res.CMN_Error, MessageBoxOption.OK);
                    return;
                }
                else if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
                {
                    // For Windows Mobile, checking PIMS or MMS requires a Yes in a confirmation
                    // popup before the restore starts.
                    if (ui_chkWM_PIMS.IsChecked == true || ui_chkWM_MMS.IsChecked == true)
                    {
                        if (WidgetEventAgent.MessageBoxPopup(this, "안내 : 선택하신 항목을 복구시 완료후에 \r\n단말이 재부팅 될 수 있습니다.\r\n계속 진행하시겠습니까?", Res.CMN_Error, MessageBoxOption.YESNO) != MessageBoxResult.Yes)
                            return;
                    }
                }
                RestoreStart(eContents);
                return;
            }
            else if (_currentPage == PageLevel.Result)
            {
                CloseWindow();
                return;
            }
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        private void CancelRestore()
        {
            BRInstance.Cancel();
        }

        /// <summary>
        /// During Processing, a Yes cancels the restore and ends the Transfer operation before
        /// closing, while No returns with the frame left open. Other pages close directly.
        /// </summary>
        private void CloseWindow()
        {
            if (_currentPage == PageLevel.Processing)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, "복구 중인 데이터가 있습니다.\r\n정말로 취소하시겠습니까?", "복구 취소", MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    CancelRestore();
                    this.DeviceConnection.EndOperation(DeviceConnectionOperation.Transfer);
                }
                else
                {
                    return;
                }
            }

            _mainSubFrame.Close();
        }

		/// <summary>
		/// Collapses all three page grids and both check-box panels, so SetActivaeGrid only has to
		/// make the wanted ones visible.
		/// </summary>
		private void AllHideGrid()
		{
			ui_grdDepth_1.Visibility = Visibility.Collapsed;
			ui_grdDepth_2.Visibility = Visibility.Collapsed;
			ui_grdDepth_3.Visibility = Visibility.Collapsed;
			
			ui_stpSymbianCheck.Visibility = Visibility.Collapsed;
			ui_stpWMCheck.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Single place that records the page and shows its grid.
        /// </summary>
        private void SetActivaeGrid(PageLevel page)
        {
            AllHideGrid();
            _currentPage = page;

            switch (page)
            {
                case PageLevel.Idle:
                    ui_grdDepth_1.Visibility = Visibility.Visible;
                    if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
                    {
                        ui_stpSymbianCheck.Visibility = Visibility.Visible;
                    }
                    else if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
                    {
                        ui_stpWMCheck.Visibility = Visibility.Visible;
                    }
                    // Entering Idle rescans the backup folder. Accept is disabled when no file was
                    // found, because RestoreStart needs a selected file.
                    SetFileList();
                    if (ui_comboFile.Items.Count <= 0) ui_btnAccept.IsEnabled = false;
                    break;
                case PageLevel.Processing:
                    ui_grdDepth_2.Visibility = Visibility.Visible;
                    break;
                case PageLevel.Result:
                    ui_grdDepth_3.Visibility = Visibility.Visible;
                    // The result bar is forced full regardless of the last reported percentage.
                    ui_prgBackupResult.Value = 100;
                    break;
            }

            
        }

		/// <summary>
		/// Binds the file list before the Idle page fills it, then hooks the frame's close so a
		/// close during a restore can be confirmed.
		/// </summary>
		private void OnLoaded(Object sender, RoutedEventArgs e)
		{
            ui_comboFile.ItemsSource = _backupList;

            SetActivaeGrid(PageLevel.Idle);

            _mainSubFrame.PreviewClose += new FeedbackEventHandler(OnPreviewClose);
		}

        /// <summary>
        /// Same confirmation as CloseWindow for closes started by the frame. A No sets
        /// ContinueEvent to false, and a Yes cancels the restore and ends the Transfer operation.
        /// </summary>
        private void OnPreviewClose(Object sender, FeedbackEventArgs args)
        {
            if (_currentPage == PageLevel.Processing)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, "복구 중인 데이터가 있습니다.\r\n정말로 취소하시겠습니까?", "복구 취소", MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    CancelRestore();
                    this.DeviceConnection.EndOperation(DeviceConnectionOperation.Transfer);
                }
                else
                {
                    args.ContinueEvent = false;
                }
            }
        }

        /// <summary>
        /// Replaces the list contents in place, so the object bound as ItemsSource stays the same.
        /// Removal runs from the end. Each path is cut to the part after _workingPath, e.g. "C:\B\"
        /// and "C:\B\x\a.nbu" give "x\a.nbu". The first entry is selected when any exist.
        /// </summary>
        private void SetFileList(string[] pathes)
        {
            for(int i = _backupList.Count-1; i >= 0; i--)
                _backupList.RemoveAt(i);

            foreach(var path in pathes)
                _backupList.Add(path.Substring(_workingPath.Length));

            if(_backupList.Count > 0)
                ui_comboFile.SelectedIndex = 0;
        }

        /// <summary>
        /// Scans _workingPath and its subfolders for .nbu files in Symbian mode or .wbu files in
        /// Windows Mobile mode. In other modes the list is left unchanged.
        /// </summary>
        private void SetFileList()
        {
            if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                // nbu
                var pathes = Directory.GetFiles(_workingPath, "*.nbu", SearchOption.AllDirectories);
                SetFileList(pathes);
            }

            if (DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
            {
                // wbu
                var pathes = Directory.GetFiles(_workingPath, "*.wbu", SearchOption.AllDirectories);
                SetFileList(pathes);
            }
            
        }
	}
}
