/*
 * Connects the disc-burning control to its data and audio burner helpers, and keeps the list view
 * and controls in step with the burn mode and the inserted disc. Each helper reports state
 * changes, progress, ejects and errors through events. The handlers store the reported state in
 * _burnStatus, which the error handlers read later to decide whether an SDK error cancels a
 * running burn, and they forward progress to the burningProgress window when one is open.
 * ChangePanel is the central mode switch: it saves the list that was showing, binds the other
 * list, rebuilds columns, tooltips, gauges and sort, and then re-evaluates which controls are
 * enabled. InitAudioBunner must run before NextTrack or the audio handlers can be used, and each
 * DeInit method undoes exactly the subscriptions its Init counterpart made.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.CDBurn
{
    /// <summary>
    /// Interaction logic for CDBurnMainWindow.xaml
    /// </summary>
    public partial class CDBurnMainWindow : UserControl, INotifyPropertyChanged
    {
        #region DataBurner 초기화 및 반환

        /// <summary>
        /// Clears the data file list and detaches every handler from the data burner helper before
        /// dropping the reference, so a discarded helper can no longer call back into this control.
        /// Removing a freshly built delegate works because delegates compare equal when their
        /// target and method match. It returns true on every path, including when nothing was
        /// initialized.
        /// </summary>
        private bool DeInitDataBunner()
        {
            if (_FileSystemForData != null)
            {
                _FileSystemForData.FileList.Clear();
            }

            if (m_dataBurnerHelper != null)
            {
                m_dataBurnerHelper.ChangeStateEvent -= new ChangeBurnStateEventHandler(m_dataBurnerHelper_ChangeStateEvent);
                m_dataBurnerHelper.EjectEvent -= new EjectedEventHandler(m_dataBurnerHelper_EjectEvent);
                m_dataBurnerHelper.OnBurnProgressEvent -= new OnProgressEventHandler(m_dataBurnerHelper_OnBurnProgressEvent);
                m_dataBurnerHelper.OnVerifyProgressEvent -= new OnVerifyProgressEventHandler(m_dataBurnerHelper_OnVerifyProgressEvent);
                m_dataBurnerHelper.ErrorEvent -= new ErrorEventHandler(m_dataBurnerHelper_ErrorEvent);
                m_dataBurnerHelper = null;
            }

            return true;
        }

        /// <summary>
        /// An eject reported by the helper runs the control's own Eject; the drive string is not
        /// used.
        /// </summary>
        private void m_dataBurnerHelper_EjectEvent(string driveStr)
        {
            Eject();
        }

        /// <summary>
        /// An attached exception goes to ErrorMessageHandler; otherwise the result code is logged
        /// and checked. Code 660 shows the oversize warning, with the helper's extra text placed
        /// above it when present. Code 597 shows a fixed message about an unknown SDK error after
        /// the extra text. Any other code cancels only while _burnStatus is BURNING. In every case
        /// an open progress window is told about the error afterwards.
        /// </summary>
        private void m_dataBurnerHelper_ErrorEvent(ErrorEventArgs e)
        {


            if (e.e != null)
            {
                ErrorMessageHandler(e.e);

            }
            else
            {
                WriteLog(string.Format("ResultCode:{0},ResultString:{1}", e.ResultCode, e.ResultString));
                if ((int)e.ResultCode == 660)
                {
                    string msg = string.IsNullOrEmpty(e.extraStr) ? Res.CDB_MSG_OVERSIZE : string.Format("{0}\r\n{1}", e.extraStr, Res.CDB_MSG_OVERSIZE);
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.WARNING, msg);

                }
                else if ((int)e.ResultCode == 597)
                {
                    string msg = string.IsNullOrEmpty(e.extraStr) ? Res.CDB_MSG_OVERSIZE : string.Format("{0}\r\n{1}", e.extraStr, "Starburn SDK 에서 알수 없는 에러가 발생하였습니다.");
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.WARNING, msg);
                }
                else if (_burnStatus == BurnStatus.BURNING)
                {
                    SDK_ExceptionEvent(e);

                }
            }

            if (burningProgress != null)
            {
                burningProgress.ErrorEvent();
            }
        }

        /// <summary>
        /// Verify progress is forwarded only while a progress window exists; with no window the
        /// update is dropped.
        /// </summary>
        private void m_dataBurnerHelper_OnVerifyProgressEvent(int percent, int timeRemaining)
        {
            if (burningProgress != null)
            {
                burningProgress.SetVerifyingProgress(percent, timeRemaining);
            }
        }

        private void m_dataBurnerHelper_OnBurnProgressEvent(int percent, int timeRemaining)
        {
            if (burningProgress != null)
            {
                burningProgress.SetBurningProgress(percent, timeRemaining);
            }
        }

        /// <summary>
        /// The helper is the source of truth for burn state; the error handlers compare against
        /// this cached value.
        /// </summary>
        private void m_dataBurnerHelper_ChangeStateEvent(BurnStatus burnStatus)
        {
            _burnStatus = burnStatus;
        }
        #endregion

        #region AudioBurner 초기화 및 반환

        /// <summary>
        /// BurnerHelper 초기화
        /// </summary>
        private void InitAudioBunner()
        {
            // A new helper is built on every call, so call DeInitAudioBunner first to release the
            // old one's subscriptions. The helper gets a back reference to this control through
            // _MainWindow.
            m_audioBurnerHelper = new AudioBurnerHelper();
            m_audioBurnerHelper._MainWindow = this;
            m_audioBurnerHelper.ErrorEvent += new ErrorEventHandler(m_audioBurnerHelper_ErrorEvent);
            m_audioBurnerHelper.EjectEvent += new EjectedEventHandler(m_audioBurnerHelper_EjectEvent);
            m_audioBurnerHelper.ChangeStateEvent += new ChangeBurnStateEventHandler(m_audioBurnerHelper_ChangeStateEvent);
            m_audioBurnerHelper.OnBurnProgressEvent += new OnProgressEventHandler(m_audioBurnerHelper_OnBurnProgressEvent);
            m_audioBurnerHelper.SessionCloseEvent += new SessionCloseEventHandler(m_audioBurnerHelper_SessionCloseEvent);

            //다시 찍기를 대비하여 리스트를 저장해 놓는다
            CurrentItem = _FileSystemForAudio;
            // The audio list is bound before it is filled, so entries added by LoadList or
            // AddListFromDetected appear in the view as they arrive.
            this.ui_listviewFileList.ItemsSource = _FileSystemForAudio.FileList;

            //SDK로 기저장되어있던 리스트를 가져와서 저장해 놓는다
            if (_loadDeserialize && Settings.SaveList)
            {
                // The saved audio list is restored only when deserialization is requested and the
                // user setting allows saved lists; otherwise the list is built from what was
                // detected.
                LoadList(SAVEPATHFROAUDIO, BurnMode.AUDIOCD);
            }
            else
            {
                AddListFromDetected(BurnMode.AUDIOCD);
            }
            // Validation runs after either source has filled the list, so both paths are checked
            // the same way.
            ValidateList(_FileSystemForAudio);

            // Total seconds are turned into milliseconds and read back as minutes for the gauge.
            // For example, 150 seconds gives 150000 ms and a value of 2.5.
            TimeSpan t = new TimeSpan(0, 0, 0, 0, (int)_totalSeconds * 1000);
            ui_cdBurnProgressBar.Value = t.TotalMinutes;
        }

        /// <summary>
        /// BurnerHelper 반환
        /// </summary>
        private bool DeInitAudioBunner()
        {
            // Mirrors InitAudioBunner: it clears the audio list and removes all five
            // subscriptions, including SessionCloseEvent, which the data helper does not have. It
            // returns true on every path.
            if (_FileSystemForAudio != null)
            {
                _FileSystemForAudio.FileList.Clear();
            }

            if (m_audioBurnerHelper != null)
            {
                m_audioBurnerHelper.ErrorEvent -= new ErrorEventHandler(m_audioBurnerHelper_ErrorEvent);
                m_audioBurnerHelper.EjectEvent -= new EjectedEventHandler(m_audioBurnerHelper_EjectEvent);
                m_audioBurnerHelper.ChangeStateEvent -= new ChangeBurnStateEventHandler(m_audioBurnerHelper_ChangeStateEvent);
                m_audioBurnerHelper.OnBurnProgressEvent -= new OnProgressEventHandler(m_audioBurnerHelper_OnBurnProgressEvent);
                m_audioBurnerHelper.SessionCloseEvent -= new SessionCloseEventHandler(m_audioBurnerHelper_SessionCloseEvent);
                m_audioBurnerHelper = null;
            }

            return true;
        }

        /// <summary>
        /// 여러개를 구우면서 생길 수 있는 버그를 방지하기 위해사용
        /// </summary>
        public void NextTrack()
        {
            // Advances the helper's track counter between tracks of a multi-track burn.
            // m_audioBurnerHelper must already exist, so InitAudioBunner has to run before this.
            m_audioBurnerHelper.TrackNum++;
        }

        /// <summary>
        /// BEGIN marks the start of session closing in the progress window; any other mode is
        /// treated as its end.
        /// </summary>
        private void m_audioBurnerHelper_SessionCloseEvent(SessionCloseMode mode)
        {
            if (burningProgress != null)
            {
                if (mode == SessionCloseMode.BEGIN)
                {
                    burningProgress.SetCloseSessionBegin();
                }
                else
                {
                    burningProgress.SetCloseSessionEnd();
                }
            }
        }

        private void m_audioBurnerHelper_OnBurnProgressEvent(int percent, int timeRemaining)
        {
            if (burningProgress != null)
            {
                burningProgress.SetBurningProgress(percent, timeRemaining);
            }
        }

        private void m_audioBurnerHelper_ChangeStateEvent(BurnStatus burnStatus)
        {
            _burnStatus = burnStatus;
        }

        private void m_audioBurnerHelper_EjectEvent(string driveStr)
        {
            Eject();
        }

        /// <summary>
        /// Code 649 leads to a cancel, then closes the sub frame and progress window and shows the
        /// wrong-disc-size warning. Other codes take effect only while a burn is running. Unlike
        /// the data handler, this one never uses e.e directly and does not notify the progress
        /// window on other errors.
        /// </summary>
        private void m_audioBurnerHelper_ErrorEvent(ErrorEventArgs e)
        {
            WriteLog(string.Format("ResultCode:{0},ResultString:{1}", e.ResultCode, e.ResultString));
            if ((int)e.ResultCode == 649)
            {
                // The cancel happens on the calling thread before the UI work is marshalled, so
                // the burn stops before any window closes.
                BurnCancel();

                // Dispatcher.Invoke runs the block synchronously on the UI thread, so the windows
                // and popup are touched only there even if the helper raised the event from a
                // worker thread.
                Dispatcher.Invoke((System.Action)(() =>
                {
                    if (MainSubFrame != null)
                    {
                        MainSubFrame.ForcedClose(false);
                    }
                    if (burningProgress != null)
                    {
                        burningProgress.CloseWindow(true);
                    }
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.WARNING, Res.CDB_ERR_WRONG_DISCSIZE);
                    // Re-evaluates the controls after the aborted burn.
                    EnableUI();


                }));
            }
            else if (_burnStatus == BurnStatus.BURNING)
            {
                SDK_ExceptionEvent(e);
            }
        }

        /// <summary>
        /// SDK Exception Event 처리
        /// </summary>
        private void SDK_ExceptionEvent(ErrorEventArgs e)
        {
            // Logs the SDK code and text together with the exception, and marks the state as ERROR
            // before cancelling. The burn is cancelled and the sub frame closed, and then the user
            // sees the device-disconnected message. Any exception along the way is logged and
            // swallowed, so the error event itself cannot crash the caller.
            try
            {
                WriteLog(string.Format("SDKErrorCode:{0}\r\nSDKErrorString:{1}", e.errorCode.ToString(), e.errorStr));
                WriteError(e.e);
                _burnStatus = BurnStatus.ERROR;
                BurnCancel();

                if (MainSubFrame != null)
                {
                    MainSubFrame.ForcedClose(false);
                }
                WidgetEventAgent.MessageBoxPopup(this, Res.CDR_DEVICE_DISCONNECTED, Res.CDR_MainTitle, MessageBoxOption.Ok);
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }
        #endregion

        #region UI의 활성화 제어

        /// <summary>
        /// 현재 화면에 표출되는 파일 리스트의 상태에 따라 안내문의 보이기/안보이기 상태를 제어한다
        /// </summary>
        private void ControlNotice()
        {
            // Runs on the UI thread so it can be called after list changes made elsewhere; the
            // notice shows only when the list has no items.
            this.Dispatcher.Invoke((System.Action)(() =>
            {
                if (ui_listviewFileList.Items.Count > 0)
                {
                    ui_notice.Visibility = Visibility.Hidden;
                }
                else
                {
                    ui_notice.Visibility = Visibility.Visible;
                }
            }));
        }

        /// <summary>
        /// UI의 상태를 제어한다
        /// </summary>
        private void ControlUIStatus()
        {
            // Starts from the baseline that DisableUIAll sets, then decides by disc type. A
            // missing disc gives NO_MEDIUM. For CD-R, CD-RW and DVD-R, the disc counts as usable
            // only while its status equals the enum's default value. The DVD family branch checks
            // size alone. Any other disc type is treated as no medium.
            DisableUIAll();
            if (m_currentDiscInfo == null)
            {
                _mediumType = MediumType.NO_MEDIUM;
                DisableUI(true);
            }
            else
            {
                if (m_currentDiscInfo.DiscType == (Int32)MediumType.CD_R || m_currentDiscInfo.DiscType == (Int32)MediumType.CD_RW
                    || m_currentDiscInfo.DiscType == (Int32)MediumType.DVD_R)
                {
                    // Any status other than the enum's default value marks the medium as none and
                    // leaves the controls at the baseline.
                    if (m_currentDiscInfo.Status != default(RocketDivision.StarBurnX.STARBURN_DISC_STATUS))
                    {
                        _mediumType = MediumType.NO_MEDIUM;
                    }
                    else
                    {
                        // Controls are enabled only when the list holds a positive total byte
                        // size; an empty list keeps the burn path disabled.
                        if (_totalBYTESize > 0)
                        {
                            EnableUI();
                        }
                        else
                        {
                            DisableUI(true);
                        }
                    }
                }
                else if (m_currentDiscInfo.DiscType == (Int32)MediumType.DVD_RW || m_currentDiscInfo.DiscType == (Int32)MediumType.DVD_R_DL
                    || m_currentDiscInfo.DiscType == (Int32)MediumType.DVD_RW_DL || m_currentDiscInfo.DiscType == (Int32)MediumType.DVD_RAM
                    || m_currentDiscInfo.DiscType == (Int32)MediumType.DVD_PLUS_R)
                {
                    if (_totalBYTESize > 0) //do not burn empty media 
                    {
                        EnableUI();
                    }
                    else
                    {
                        DisableUI(true);
                    }
                }
                else
                {
                    _mediumType = MediumType.NO_MEDIUM;
                    DisableUI(false);
                }
            }

            // Runs after every branch, so the remove button follows the current selection whatever
            // disc is present.
            ui_btnRemoveFileList.IsEnabled = IsDeletable();
        }

        /// <summary>
        /// 리스트뷰 상에서 선택된 파일 리스트가 있는지 확인하여변수를 반환한다
        /// </summary>
        /// <returns></returns>
        private bool IsDeletable()
        {
            bool isDeletable = false;
            // If ItemsSource is not an ObservableCollection of FileItem, nothing counts as
            // selected and the method returns false.
            var list = ui_listviewFileList.ItemsSource as ObservableCollection<CDBurnData.FileItem>;
            if (list != null)
            {
                // Stops at the first selected item; one selection is enough to allow removal.
                foreach (CDBurnData.FileItem item in list)
                {
                    if (item.IsSelected)
                    {
                        isDeletable = true;
                        break;
                    }
                }
            }
            return isDeletable;
        }

        /// <summary>
        /// Tooltip의 초기화 및 초기화된 툴팁들을 리스트로 저장한다
        /// </summary>
        private void InitToolTip()
        {
            //BurnButton
            SetTooltip(ui_btnBurn, Res.CDB_TT_BURNBTN_1, Res.CDB_TT_BURNBTN_2, PlacementMode.Top, 0);

            // DiscName(CD-R/CD-RW), CD Title, CD Artist 
            if (_burnMode == BurnMode.DATACD)
            {
                // In data mode the disc-name box gets a tooltip; in audio mode the title and
                // artist boxes get one instead, so only one set exists for each mode.
                SetTooltip(ui_cbbDiscName, Res.CDB_TT_DISCNAME_1, Res.CDB_TT_DISCNAME_1, PlacementMode.Top, 0, 20);
            }
            else
            {
                SetTooltip(ui_txtboxTitle, Res.CDB_TT_CDTITLE_1, PlacementMode.Top);
                SetTooltip(ui_txtboxArtist, Res.CDB_TT_CDARTIST_1, PlacementMode.Top);
            }

            //"Add File" Button과 "Remove File" Button 
            SetTooltip(ui_btnAddFileList, Res.CDB_TT_ADDFILEBTN_1, Res.CDB_TT_ADDFILEBTN_2, PlacementMode.Top, 0, 20);
            SetTooltip(ui_btnRemoveFileList, Res.CDB_TT_DELETEBTN_1, Res.CDB_TT_DELETEBTN_2, PlacementMode.Top, 0, 20);
        }

        /// <summary>
        /// Each overload builds a TipGuide for the element, sends its pre-popup event to
        /// CDBurnMainWindow_MousePrePopup, records it in _cdBurnMainWindowTipGuideList and attaches
        /// it through the TipGuideManager attached property. This overload sets only a description
        /// and placement, with no subject or offsets.
        /// </summary>
        private void SetTooltip(FrameworkElement ui, string description, PlacementMode place)
        {
            TipGuide tipGuide = new TipGuide(ui);
            tipGuide.Description = description;
            tipGuide.Placement = place;
            tipGuide.MousePrePopup += new EventHandler(CDBurnMainWindow_MousePrePopup);
            _cdBurnMainWindowTipGuideList.Add(tipGuide);
            ui.SetValue(TipGuideManager.TipGuideProperty, tipGuide);
        }

        /// <summary>
        /// Adds a subject and a horizontal offset; the vertical offset keeps the TipGuide default.
        /// </summary>
        private void SetTooltip(FrameworkElement ui, string subject, string description, PlacementMode place, int offset)
        {
            TipGuide tipGuide = new TipGuide(ui);
            tipGuide.Subject = subject;
            tipGuide.Description = description;
            tipGuide.Placement = place;
            tipGuide.MousePrePopup += new EventHandler(CDBurnMainWindow_MousePrePopup);
            tipGuide.HorizontalOffset = offset;
            _cdBurnMainWindowTipGuideList.Add(tipGuide);
            ui.SetValue(TipGuideManager.TipGuideProperty, tipGuide);
        }

        /// <summary>
        /// Full form with both offsets; the audio and data buttons use a vertical offset of 20.
        /// </summary>
        private void SetTooltip(FrameworkElement ui, string subject, string description, PlacementMode place, int horizenOffset, int verticalOffset)
        {
            TipGuide tipGuide = new TipGuide(ui);
            tipGuide.Subject = subject;
            tipGuide.Description = description;
            tipGuide.Placement = place;
            tipGuide.MousePrePopup += new EventHandler(CDBurnMainWindow_MousePrePopup);
            tipGuide.HorizontalOffset = horizenOffset;
            tipGuide.VerticalOffset = verticalOffset;
            _cdBurnMainWindowTipGuideList.Add(tipGuide);
            ui.SetValue(TipGuideManager.TipGuideProperty, tipGuide);
        }

        /// <summary>
        /// 메인 UI의 컨트롤들을 Null 또는 초기값으로 설정한다
        /// </summary>
        private void InitUI()
        {
            // Resets the list view and gauge on the UI thread and replays the tab selection
            // handler with null arguments, so the UI matches the currently selected tab.
            this.Dispatcher.Invoke((System.Action)(() =>
            {
                ui_listviewFileList.IsEnabled = true;
                ui_cdBurnProgressBar.Value = 0;
                ui_listviewFileList.AllowDrop = true;

                ui_TabCtrl_SelectionChanged(null, null);
            }));
            // ChangeAble is set after the synchronous Invoke returns, so it becomes true only once
            // the reset has finished.
            ChangeAble = true;
        }

        /// <summary>
        /// DataMode와 AudioMode를 교차해가며 UI의 일부 항목을 변경시킨다
        /// </summary>
        private void InitUIMode()
        {
            // Data mode shows the disc name and total capacity, while audio mode shows the title
            // and play time. Each branch hides the label the other one shows, so repeated
            // switching leaves no stale label visible.
            this.Dispatcher.Invoke((System.Action)(() =>
            {
                if (_burnMode == BurnMode.DATACD)
                {
                    ui_tbkDiscName.Visibility = Visibility.Visible;
                    ui_tbkTitle.Visibility = Visibility.Collapsed;

                    ui_tbkElaspedTime.Visibility = Visibility.Hidden;
                    ui_tbkCurrentSize.Visibility = Visibility.Visible;
                    ui_tbkCurrentSizeText.Text = Res.CDB_TotalCapacity_Colon;

                    ui_tbkNotice.Text = Res.CDB_TBK_NOTICE_DATAMODE;
                }
                else
                {
                    ui_tbkTitle.Visibility = Visibility.Visible;
                    ui_tbkDiscName.Visibility = Visibility.Collapsed;

                    ui_tbkCurrentSizeText.Text = Res.CTM_PlayTimeColon;
                    ui_tbkElaspedTime.Visibility = Visibility.Visible;
                    ui_tbkCurrentSize.Visibility = Visibility.Hidden;

                    ui_tbkNotice.Text = Res.CDB_TBK_NOTICE_AUDIOMODE;
                }
            }));
        }

        /// <summary>
        /// UI의 컨트롤들을 비활성화 시킨다
        /// </summary>
        /// <param name="bVal"></param>
        private void DisableUI(bool bVal)
        {
            this.Dispatcher.Invoke((System.Action)(() =>
            {
            }));
        }

        /// <summary>
        /// UI의 컨트롤들을 활성화 시킨다
        /// </summary>
        private void EnableUI()
        {
            // When the list has a positive total size the method returns with nothing changed.
            // Otherwise it falls through to DisableUI(true). Called from the UI thread, the Invoke
            // inside DisableUI runs inline.
            this.Dispatcher.Invoke((System.Action)(() =>
            {
                if (_totalBYTESize > 0)
                {
                    return;
                }
                DisableUI(true);
            }));
        }

        /// <summary>
        /// UI의 컨트롤들을 비활성화 시킨다
        /// </summary>
        private void DisableUIAll()
        {
            // The net result is that the drive list, list view, notice and add button end enabled,
            // the remove button ends disabled and both mode tabs are enabled. ControlUIStatus then
            // decides the remove button from the selection. Failures are logged instead of thrown.
            try
            {
                Dispatcher.Invoke((System.Action)(() =>
                {
                    ui_cbDriveList.IsEnabled = false;
                    ui_listviewFileList.IsEnabled = false;
                    ui_btnAddFileList.IsEnabled = false;
                    ui_btnRemoveFileList.IsEnabled = false;
                    ui_notice.IsEnabled = false;
                    ui_TabAudioCD.IsEnabled = true;
                    ui_TabDataCD.IsEnabled = true;

                    ui_cbDriveList.IsEnabled = true;
                    ui_listviewFileList.IsEnabled = true;
                    ui_notice.IsEnabled = true;
                    ui_btnAddFileList.IsEnabled = true;
                }));
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// UI의 컨트롤들을 활성화 시킨다
        /// </summary>
        private void EnableUIAll()
        {
            // Enables the drive list, text fields, list and both list buttons on the UI thread;
            // the mode tabs are left unchanged. Failures are logged and swallowed.
            try
            {
                Dispatcher.Invoke((System.Action)(() =>
                {
                    ui_cbDriveList.IsEnabled = true;
                    ui_tbkArtist.IsEnabled = true;
                    ui_tbkDiscName.IsEnabled = true;

                    ui_tbkTitle.IsEnabled = true;
                    ui_txtboxArtist.IsEnabled = true;
                    ui_txtboxTitle.IsEnabled = true;

                    ui_listviewFileList.IsEnabled = true;
                    ui_btnAddFileList.IsEnabled = true;
                    ui_btnRemoveFileList.IsEnabled = true;
                    ui_notice.IsEnabled = true;
                }));
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        #endregion

        #region List 제어

        /// <summary>
        /// _srcTemp holds the list that was showing before this switch. It is saved under the path
        /// of the mode being left, and then the list for the new mode is bound.
        /// </summary>
        private void ChangePanel(BurnMode _mode, bool isLoadData, bool isFirstLoad)
        {
            _burnMode = _mode;
            CDBurnData.FileItem tempfile = new CDBurnData.FileItem();
            tempfile.FileList = _srcTemp;

            // On first load, the column layout that is visible still belongs to the mode being
            // left. Its sizes are stored under that mode's setting: audio sizes when switching to
            // data, data sizes when switching to audio.
            if (isFirstLoad)
            {
                string newListLoader = "";
                string hColumn = "";
                GetVisibleHeaderSave(ref newListLoader, ref hColumn);
                ListViewHeaderSetUp headersetup = new ListViewHeaderSetUp();
                headersetup.ShowColumn = newListLoader;
                headersetup.HideColumn = hColumn;
                CdBurnProgressBar_SizeChange(null,null);
                if (_burnMode == BurnMode.DATACD)
                {
                    Settings.AudioHeaderSize = HeaderSize(headersetup);
                }
                else
                {
                    Settings.DataHeaderSize = HeaderSize(headersetup);
                }
                Settings.SaveSetting();
            }

            if (_burnMode == BurnMode.DATACD)
            {
                SaveList(SAVEPATHFROAUDIO, tempfile);
                // Entering data mode empties the data helper's own list. The view is then bound to
                // _FileSystemForData, which keeps the items shown.
                m_dataBurnerHelper.RemoveAll();
                CdBurnProgressBar_SizeChange(null, null);

                if (_FileSystemForData != null)
                {
                    CurrentItem = _FileSystemForData;
                    this.ui_listviewFileList.ItemsSource = _FileSystemForData.FileList;
                }
            }
            else
            {
                SaveList(SAVEPATHFRODATA, tempfile);
                if (_FileSystemForAudio != null)
                {
                    CurrentItem = _FileSystemForAudio;
                    this.ui_listviewFileList.ItemsSource = _FileSystemForAudio.FileList;
                }
            }
            // Records the list now bound so the next mode switch knows which list to save.
            _srcTemp = this.ui_listviewFileList.ItemsSource as ObservableCollection<CDBurnData.FileItem>;

            // The rebuild order matters: labels and columns come first, then the notice and the
            // size total. Next come the gauges and CD text. ControlUIStatus runs before
            // CheckAudioDisc, so the audio-disc check can still disable controls that the general
            // status pass enabled.
            InitUIMode();
            MakeColHeader();
            ControlNotice();
            // The byte total is taken from the data list in both modes, and ControlUIStatus and
            // EnableUI use it to decide enabling.
            _totalBYTESize = CalcFolderTotalSize(_FileSystemForData);
            InitGageCtrl();
            SetGageValues();
            SetDefaultCDText();
            ControlUIStatus();
            CheckAudioDisc();
            // Data mode opens sorted by type ascending; audio mode clears any custom sort so the
            // view follows the underlying collection order.
            if (_burnMode == BurnMode.DATACD)
            {
                ListCollectionView listview = (ListCollectionView)CollectionViewSource.GetDefaultView(this.ui_listviewFileList.ItemsSource);
                listview.CustomSort = new TypeSort(ListSortDirection.Ascending);
            }
            else
            {
                ListCollectionView listview = (ListCollectionView)CollectionViewSource.GetDefaultView(this.ui_listviewFileList.ItemsSource);
                listview.CustomSort = null;
            }
            Settings.SaveSetting();
            this.ui_listviewFileList.ContextMenu = GetContextMenu(true, true);
        }

        public void CheckAudioDisc()
        {
            // In audio mode, only CD-R and CD-RW media leave the controls as ControlUIStatus set
            // them.
            if (_mediumType != MediumType.CD_R && _mediumType != MediumType.CD_RW && _burnMode == BurnMode.AUDIOCD)
            {
                DisableUI(true);
            }
        }

        private void HeaderSetUp(string name, string value)
        {
            // Looks the column up by its XAML name and applies the stored width, which must parse
            // as an int. It then moves the column to the end. Replaying the saved pairs in order
            // therefore restores both widths and column order.
            GridView gv = this.ui_listviewFileList.View as GridView;
            GridViewColumn c = (GridViewColumn)this.FindName(name);
            c.Width = int.Parse(value);
            gv.Columns.Remove(c);
            gv.Columns.Add(c);
        }

        /// <summary>
        /// ColHeader를 생성한다
        /// </summary>
        private void MakeColHeader()
        {
            // Each column is removed and re-added in turn, so the add order fixes the final order.
            // Columns that do not belong to the mode are removed and given width 0. Data mode ends
            // as Name, Size, Type, Date, and audio mode as Track, Name, Artist, Runtime. Saved
            // widths are applied afterwards.
            InitColHeaderTipGuide();
            if (_burnMode == BurnMode.DATACD)
            {
                GridView gv = this.ui_listviewFileList.View as GridView;
                GridViewColumn c = (GridViewColumn)this.FindName("ui_NameColumn");
                c.Width = 180;
                gv.Columns.Remove(c);
                gv.Columns.Add(c);
                c = (GridViewColumn)this.FindName("ui_SizeColumn");
                c.Width = 100;
                gv.Columns.Remove(c);
                gv.Columns.Add(c);
                c = (GridViewColumn)this.FindName("ui_TypeColumn");
                c.Width = 100;
                gv.Columns.Remove(c);
                gv.Columns.Add(c);
                c = (GridViewColumn)this.FindName("ui_DateColumn");
                c.Width = 140;
                gv.Columns.Remove(c);
                gv.Columns.Add(c);
                c = (GridViewColumn)this.FindName("ui_RuntimeColumn");
                c.Width = 0;
                gv.Columns.Remove(c);
                c = (GridViewColumn)this.FindName("ui_TrackColumn");
                c.Width = 0;
                gv.Columns.Remove(c);
                c = (GridViewColumn)this.FindName("ui_ArtistColumn");
                c.Width = 0;
                gv.Columns.Remove(c);
                string readStr = Settings.DataHeaderSize; //"string,string,"
                if (!readStr.Equals(""))
                {
                    // The setting is a flat list of name,width pairs. For example,
                    // "ui_NameColumn,200,ui_SizeColumn,90," yields four entries and two
                    // HeaderSetUp calls. Empty entries from the trailing comma are dropped.
                    string[] headerName = readStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < headerName.Length; i += 2)
                    {
                        HeaderSetUp(headerName[i], headerName[i + 1]);
                    }
                }
            }
            else
            {

                GridView gv = this.ui_listviewFileList.View as GridView;
                GridViewColumn c = (GridViewColumn)this.FindName("ui_TrackColumn");

                c.Width = 50;
                gv.Columns.Remove(c);
                gv.Columns.Add(c);
                c = (GridViewColumn)this.FindName("ui_SizeColumn");
                c.Width = 0;
                gv.Columns.Remove(c);
                c = (GridViewColumn)this.FindName("ui_TypeColumn");
                c.Width = 0;
                gv.Columns.Remove(c);
                c = (GridViewColumn)this.FindName("ui_DateColumn");
                c.Width = 0;
                gv.Columns.Remove(c);
                c = (GridViewColumn)this.FindName("ui_NameColumn");
                c.Width = 200;
                gv.Columns.Remove(c);
                gv.Columns.Add(c);
                c = (GridViewColumn)this.FindName("ui_ArtistColumn");
                c.Width = 100;
                gv.Columns.Remove(c);
                gv.Columns.Add(c);
                c = (GridViewColumn)this.FindName("ui_RuntimeColumn");
                c.Width = 100;
                gv.Columns.Remove(c);
                gv.Columns.Add(c);

                string readStr = Settings.AudioHeaderSize; //"string,string,"
                if (!readStr.Equals(""))
                {
                    // The audio setting is read as exactly four name,width pairs, one for each of
                    // the four audio columns.
                    string[] headerName = readStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    HeaderSetUp(headerName[0], headerName[1]);
                    HeaderSetUp(headerName[2], headerName[3]);
                    HeaderSetUp(headerName[4], headerName[5]);
                    HeaderSetUp(headerName[6], headerName[7]);
                }
            }
        }

        private void InitColHeaderTipGuide()
        {
            // Header tooltips match the columns shown in each mode: name, size, type and date for
            // data, and name, track, runtime and artist for audio.
            if (_burnMode == BurnMode.DATACD)
            {
                SetTooltip(ui_NameColumnHeader, Res.CDB_TT_NAME_SORT_1, PlacementMode.Top);
                SetTooltip(ui_SizeColumnHeader, Res.CDB_TT_SIZE_SORT_1, PlacementMode.Top);
                SetTooltip(ui_TypeColumnHeader, Res.CDB_TT_FILETYPE_SORT_1, PlacementMode.Top);
                SetTooltip(ui_DateColumnHeader, Res.CDB_TT_DATE_SORT_1, PlacementMode.Top);
            }
            else
            {
                SetTooltip(ui_NameColumnHeader, Res.CDB_TT_NAME_SORT_1, PlacementMode.Top);
                SetTooltip(ui_TrackColumnHeader, Res.CDB_TT_TRACK_SORT_1, PlacementMode.Top);
                SetTooltip(ui_RuntimeColumnHeader, Res.CDB_TT_TIME_SORT_1, PlacementMode.Top);
                SetTooltip(ui_ArtistColumnHeader, Res.CDB_TT_ARTIST_SORT_1, PlacementMode.Top);
            }
        }

        private void Sort(string header, ListSortDirection direction)
        {
            // The header text is matched against localized resource strings, so the comparison
            // follows the current language. A header that matches none of them leaves the current
            // sort unchanged. Any exception, such as a view that cannot be cast, is logged instead
            // of thrown.
            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(this.ui_listviewFileList.ItemsSource);
            try
            {
                if (view != null)
                {
                    if (header == Res.CDB_HEADER_TRACKLENGTH)
                    {
                        view.CustomSort = new TrackLengthSort(direction);
                    }
                    else if (header == Res.CDB_HEADER_DATE)
                    {
                        view.CustomSort = new DateSort(direction);
                    }
                    else if (header == Res.CDB_HEADER_TRACK)
                    {
                        view.CustomSort = new TrackNum(direction);
                    }
                    else if (header == Res.CDB_HEADER_NAME)
                    {
                        view.CustomSort = new NameSort(direction);
                    }
                    else if (header == Res.CDB_HEADER_SIZE)
                    {
                        view.CustomSort = new SizeSort(direction);
                    }
                    else if (header == Res.CMN_Artist)
                    {
                        view.CustomSort = new ArtistSort(direction);
                    }
                    else if (header == Res.CDB_HEADER_TYPE)
                    {
                        view.CustomSort = new TypeSort(direction);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }
        #endregion

        public void MessageBoxPopupSayOk(TypedMessagePanel.MessageType msgType, string msg)
        {
            // Shows an OK-only popup under the burner's main title, then puts focus back on the
            // file list so keyboard use continues there.
            WidgetEventAgent.MessageBoxPopup(this, msgType, msg, Res.CDB_MainTitle, MessageBoxOption.Ok);
            this.ui_listviewFileList.Focus();
        }
   }
}
