/*
 * Computes how much data the selected burn list holds and checks it against the inserted disc,
 * then starts and tracks data or audio burns, disc erasing, and error reporting.
 * CalcTotalTotalSize walks the data or audio FileItem tree through CalcTotalTotalSize2 and
 * CalcFolderTotalSize, which share the _totalBYTESize, _totalSeconds and _totalOneFolderSize
 * fields. It then refreshes the gauges, the default disc name, the logged sizes and the enabled
 * state of the UI. SetCurrentMediumInfo turns the drive's DiscInfo into _mediumType and
 * _mediumStatus, which CheckMedia and the size checks read afterwards. Burn hands work to two
 * threads that coordinate through AddFileThread. Files dropped on the widget are queued in
 * WidgetFileList and fed to AddFilesThread one batch per timer tick.
 */
using CalleVex.Common.Resources;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CDBurnData;
using RocketDivision.StarBurnX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using static CalleVex.UI.Dialogs.TypedMessagePanel;
using System.Windows.Threading;

using FileStream = System.IO.FileStream;
using Size = System.Windows.Size;
using Control = System.Windows.Controls.Control;
using Thickness = System.Windows.Thickness;
using System.Windows.Markup;


namespace CalleVex.Widget.CDBurn
{
    /// <summary>
    /// CDBurnMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CDBurnMainWindow : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raw DiscType codes outside MediumType that SetCurrentMediumInfo and CheckMedium handle
        /// in the same way as (int)MediumType.DVD_RW.
        /// </summary>
        private const int DISC_TYPE_DVD_RW_MODE1 = 1024;
        private const int DISC_TYPE_DVD_RW_MODE2 = 2048;

        /// <summary>
        /// Recursively sums the ByteSize of every file under folderItem, selected or not, and
        /// stores each folder's total back into its own ByteSize. For example, a folder with files
        /// of 100 and 50 and a subfolder holding 30 ends with ByteSize 180, and the subfolder ends
        /// with 30.
        /// </summary>
        ulong CalcFolderTotalSize(FileItem folderItem)
        {
            // Both shared totals are zeroed on every call, including each recursive one, so a
            // caller that is accumulating _totalBYTESize has to save it before calling and restore
            // it afterwards, as CalcTotalTotalSize2 does.
            _totalOneFolderSize = 0;
            _totalBYTESize = 0;
            folderItem.ByteSize = 0;
            foreach (FileItem item in folderItem.FileList)
            {
                if (item.IsDirectory == true)
                {
                    folderItem.ByteSize += CalcFolderTotalSize(item);
                }
                else
                {
                    folderItem.ByteSize += item.ByteSize;
                }
            }

            return folderItem.ByteSize;
        }
        /// <summary>
        /// Walks only the selected entries, recursing into real subfolders and skipping move-up
        /// entries. The Size of each selected non-folder item is added both to _totalOneFolderSize
        /// and to the parent's ByteSize, and ControlNotice runs once on every call.
        /// </summary>
        ulong CalcFolderTotalSize2(FileItem folderItem)
        {
            ControlNotice();
            foreach (FileItem item in folderItem.FileList)
            {
                if (item.IsSelected == true)
                {
                    if (item.IsDirectory == true && !item.IsMoveUp)
                    {
                        folderItem.ByteSize = CalcFolderTotalSize2(item);

                    }
                    else
                    {
                        _totalOneFolderSize += item.Size;
                        folderItem.ByteSize += item.Size;
                    }

                }
            }

            return folderItem.Size;
        }

        /// <summary>
        /// A lighter recalculation. In data mode it sums the ByteSize already stored on each
        /// top-level entry without walking the tree again, so those values have to be current. It
        /// then runs the same gauge, disc-name and logging steps as CalcTotalTotalSize but skips
        /// the disc-capacity and audio-disc checks.
        /// </summary>
        void CalcTotalTotalSize3()
        {

            _totalBYTESize = 0;
            _totalSeconds = 0;
            //Data Disc list 정보
            if (_burnMode == BurnMode.DATACD)
            {
                _totalBYTESize = 0;
                foreach (var fileitem in _FileSystemForData.FileList)
                {
                    _totalBYTESize += fileitem.ByteSize;

                }
            }
            else
            {
                // The audio tree is recalculated only when it exists, and this also updates
                // _totalSeconds and the UI enabled state.
                if (_FileSystemForAudio != null)
                    CalcTotalTotalSize2(_FileSystemForAudio);
            }


            SortTrackNumber();

            SetGageValues();
            SetDefaultCDText();


            // The byte total is turned into the list size by dividing by 1024. For example,
            // 3145728 bytes gives 3072, which is then added to the disc's used size to give the
            // combined total.
            m_currentListTotalSize = (long)(_totalBYTESize / 1024);
            m_currentTotalSize = (long)(m_currentMediaUsedSize) + m_currentListTotalSize;

            WriteLog(string.Format("Current Disc Free Size:{0}", m_currentMediaFreeSize.ToString()));
            WriteLog(string.Format("Current Disc Used Size:{0}", m_currentMediaUsedSize.ToString()));
            WriteLog(string.Format("Current Disc Total Size:{0}", m_currentMediaTotalSize.ToString()));

            WriteLog(string.Format("Current List Total Size:{0}", (_totalBYTESize / 1024).ToString()));

            //Notice Control

            ControlNotice();

            if (m_currentDiscInfo == null)
                return;

        }
        /// <summary>
        /// Full recalculation for the current mode. It rebuilds _totalBYTESize and _totalSeconds
        /// from the selected items, refreshes the gauges and the default disc name, and logs disc
        /// and list sizes. When a disc is present and the list does not fit, it may disable the UI.
        /// </summary>
        void CalcTotalTotalSize()
        {
            _totalBYTESize = 0;
            _totalSeconds = 0;
            //Data Disc list 정보
            if (_burnMode == BurnMode.DATACD)
                CalcTotalTotalSize2(_FileSystemForData);
            else
                CalcTotalTotalSize2(_FileSystemForAudio);

            SortTrackNumber();

            SetGageValues();
            SetDefaultCDText();


            m_currentListTotalSize = (long)(_totalBYTESize / 1024);
            m_currentTotalSize = (long)(m_currentMediaUsedSize) + m_currentListTotalSize;

            WriteLog(string.Format("Current Disc Free Size:{0}", m_currentMediaFreeSize.ToString()));
            WriteLog(string.Format("Current Disc Used Size:{0}", m_currentMediaUsedSize.ToString()));
            WriteLog(string.Format("Current Disc Total Size:{0}", m_currentMediaTotalSize.ToString()));

            WriteLog(string.Format("Current List Total Size:{0}", (_totalBYTESize / 1024).ToString()));

            //Notice Control

            ControlNotice();

            if (m_currentDiscInfo == null)
                return;


            // Without a medium, no capacity or audio-disc check is made.
            if (_mediumType == MediumType.NO_MEDIUM)
                return;

            // When the list exceeds the capacity the disc reports, the limit is checked again
            // against a fixed figure for CD-RW and DVD-RW/DVD+RW. Any other medium type disables
            // the UI at once.
            if (CheckDiscSize(m_currentDiscInfo) == false)
            {
                double CurSize = (m_prevSessionSize + _totalBYTESize / 1024) / 1024;
                double totalsize = ConvertLB2Kb(m_currentDiscInfo.TotalSize);
                double nTotalSize = ConvertKByteToMB(totalsize);

                double usedsize = ConvertLB2Kb(m_currentDiscInfo.UsedSize);
                double nUsedSize = (ConvertKByteToMB(usedsize));

                if (_mediumType == MediumType.CD_RW)
                {
                    nTotalSize = 700;
                    // This condition is true only when CurSize is strictly greater than
                    // nTotalSize. For example, 710 against 700 disables the UI, while exactly 700
                    // leaves it as it is.
                    if (!(CurSize < nTotalSize) && (CurSize != nTotalSize))
                    {
                        DisableUI(true);

                    }

                }
                else if (_mediumType == MediumType.DVD_PLUS_RW || _mediumType == MediumType.DVD_RW)
                {
                    nTotalSize = 5000;
                    if (!(CurSize < nTotalSize) && (CurSize != nTotalSize))
                    {
                        DisableUI(true);
                    }

                }
                else
                {
                    DisableUI(true);
                }



            }

            CheckAudioDisc();


        }

        /// <summary>
        /// Adds the Size of each selected file to _totalBYTESize and its ByteSize, or a selected
        /// folder's full size, to item.ByteSize. In data mode it also recurses into every selected
        /// entry. After the walk it decides on the UI thread whether the empty-list notice shows
        /// and whether burning controls are enabled.
        /// </summary>
        void CalcTotalTotalSize2(FileItem item)
        {
            // This is reset on every call, recursive ones included, and then collects
            // RealRunningSeconds for every selected entry in this call's list.
            _totalSeconds = 0;
            // The parent's ByteSize is cleared once before the loop, so it holds what every
            // selected item added.
            item.ByteSize = 0;
            foreach (FileItem fileItem in item.FileList)
            {
                if (fileItem.IsSelected)
                {
                    if (fileItem.IsDirectory == true && !fileItem.IsMoveUp)
                    {
                        // CalcFolderTotalSize zeroes _totalBYTESize, so the running total is saved
                        // and put back around the call. Only the folder's ByteSize feeds into the
                        // parent.
                        var savedTotalBYTESize = _totalBYTESize;
                        item.ByteSize += CalcFolderTotalSize(fileItem);
                        _totalBYTESize = savedTotalBYTESize;

                    }
                    // Move-up entries are skipped in both branches, so they add nothing to either
                    // total.
                    if (fileItem.IsDirectory == false && !fileItem.IsMoveUp)
                    {
                        _totalBYTESize += fileItem.Size;
                        item.ByteSize += fileItem.ByteSize;
                    }

                    // The parent takes the child's ByteSize first. The nested call then clears
                    // that ByteSize and recomputes it from the child's own selected entries.
                    if (_burnMode == BurnMode.DATACD)
                        CalcTotalTotalSize2(fileItem);
                    _totalSeconds += fileItem.RealRunningSeconds;
                }
            }

            // Invoke blocks until the UI thread has run this block. In data mode it runs once for
            // every level of the recursion.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (_burnMode == BurnMode.DATACD)
                {
                    if (_FileSystemForData.FileList.Count > 0)
                    {
                        ui_tbkNotice.Visibility = System.Windows.Visibility.Hidden;
                        // A non-empty list with no medium, an unsupported disc or a DVD-ROM keeps
                        // the burn controls disabled. Every other medium type enables them.
                        if (_mediumType == MediumType.NO_MEDIUM || _mediumType == MediumType.NOT_SUPPORTED_DISC || _mediumType == MediumType.DVD_ROM)
                        {

                            DisableUI(false);
                        }
                        else
                        {
                            // This is already on the UI thread, so the nested Invoke runs EnableUI
                            // inline.
                            this.Dispatcher.Invoke(
                                new Action(() =>
                                {
                                    EnableUI();
                                })
                            );


                        }
                    }
                    else
                    {
                        ui_tbkNotice.Visibility = System.Windows.Visibility.Visible;
                    }

                }
                else
                {
                    if (_FileSystemForAudio.FileList.Count > 0)
                    {
                        ui_tbkNotice.Visibility = System.Windows.Visibility.Hidden;
                        if (_mediumType == MediumType.NO_MEDIUM || _mediumType == MediumType.NOT_SUPPORTED_DISC || _mediumType == MediumType.DVD_ROM)
                        {

                            DisableUI(false);
                        }
                        else
                        {
                            EnableUI();


                        }
                    }
                    else
                    {
                        ui_tbkNotice.Visibility = System.Windows.Visibility.Visible;
                    }
                }

            }));

        }


        /// <summary>
        /// Delegates to the burner helper for the current mode, so whether the list can be burned
        /// is decided entirely by that helper.
        /// </summary>
        bool CheckBurningList()
        {
            //Check CD Burn List
            if (_burnMode == BurnMode.DATACD)
            {
                return m_dataBurnerHelper.IsBurnable();
            }
            else
            {
                return m_audioBurnerHelper.IsBurnable();
            }
        }
        /// <summary>
        /// Shows the modal progress panel used for burning and erasing, and stores it in
        /// burningProgress and MainSubFrame, replacing any earlier panel. The frame's close border
        /// is collapsed, so the frame offers no close control. FindName must find "ui_bdrClose", or
        /// the next line dereferences null.
        /// </summary>
        public void PopupProgressWindow()
        {
            burningProgress = new ProcessingBurning();
            burningProgress._MainWindow = this;

            MainSubFrame = new MessageBoxFrame(burningProgress, CalleVex.Common.Resources.Res.CDB_APP_NAME);

            Border ui_bdrClose = MainSubFrame.FindName("ui_bdrClose") as Border;
            ui_bdrClose.Visibility = System.Windows.Visibility.Collapsed;

            burningProgress.SubFrameInstance = MainSubFrame;
            MainSubFrame.Closed += new SubFrameCloseEventHandler(PopupProgressWindow_Closed);

            WidgetEventAgent.PopupSubFrame(this, MainSubFrame, true);
        }

        /// <summary>
        /// Same setup as PopupProgressWindow but titled for verification, and the close border is
        /// left as it is. Both popups report closing through PopupProgressWindow_Closed.
        /// </summary>
        void PopupVerifyProgressWindow()
        {
            burningProgress = new ProcessingBurning();
            burningProgress._MainWindow = this;

            MainSubFrame = new MessageBoxFrame(burningProgress, CalleVex.Common.Resources.Res.CDB_MSG_VERIFY_ING);
            burningProgress.SubFrameInstance = MainSubFrame;
            MainSubFrame.Closed += new SubFrameCloseEventHandler(PopupProgressWindow_Closed);
            WidgetEventAgent.PopupSubFrame(this, MainSubFrame, true);
        }
        //Is It disc file ?
        private bool IsDiscFile(FileItem item, string drive)
        {
            // Matches by prefix only. With drive "E", the path "E:\a.wav" matches, while
            // "F:\a.wav" and "e:\a.wav" do not, because the comparison is case-sensitive.
            bool result = false;

            if (item.FullSourcePath.StartsWith(string.Format("{0}:", drive)))
            {
                result = true;
            }
            return result;
        }
        //조건체크
        private bool IsExistFile(string path)
        {
            // Returns false for a missing file. It also returns false when FileInfo rejects the
            // path, for example when the path is empty or malformed; that exception is logged
            // rather than thrown.
            bool result = false;
            try
            {
                FileInfo file = new FileInfo(path);
                if (file.Exists)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }
            return result;
        }
        private bool IsExistDirectory(string path)
        {
            // Same pattern as IsExistFile, for directories: a path DirectoryInfo rejects is logged
            // and reported as not existing.
            bool result = false;
            try
            {
                DirectoryInfo folder = new DirectoryInfo(path);
                if (folder.Exists)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }

            return result;
        }

        /// <summary>
        /// Tells whether the current medium fits the mode. It returns false with no drive. In data
        /// mode it also returns false for an unsupported disc or a DVD-ROM. In audio mode it
        /// returns false for DVD-R, DVD-RW and DVD-ROM, and for a CD-R only when it is not empty.
        /// Every other case returns true.
        /// </summary>
        bool CheckMedia()
        {
            bool result = true;
            // The active drive is looked up only once and then kept in m_activeDrive for later
            // calls.
            if (m_activeDrive == null)
                m_activeDrive = GetCurrentDrive();
            if (m_activeDrive != null)
            {

                if (_burnMode == BurnMode.DATACD)
                {
                    if (_mediumType == MediumType.NOT_SUPPORTED_DISC || _mediumType == MediumType.DVD_ROM)
                    {
                        result = false;
                    }
                }
                else
                {
                    if (_mediumType == MediumType.DVD_R || _mediumType == MediumType.DVD_RW || _mediumType == MediumType.DVD_ROM)
                    {
                        result = false;
                    }

                    if (_mediumType == MediumType.CD_R)
                    {
                        if (_mediumStatus == MediumStatus.EMPTY_DISC)
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        private bool CheckDiscSize(DiscInfo discInfo)
        {
            bool result = true;

            // The list size is divided by 1024 twice and added to the previous session size. It is
            // then compared with the disc's total after ConvertLB2Kb and ConvertKByteToMB. Only a
            // strictly larger value fails, so a list that exactly equals the total passes.
            double CurSize = (m_prevSessionSize + _totalBYTESize / 1024) / 1024;
            double totalsize = ConvertLB2Kb(discInfo.TotalSize);
            double nTotalSize = ConvertKByteToMB(totalsize);

            double usedsize = ConvertLB2Kb(discInfo.UsedSize);
            double nUsedSize = (ConvertKByteToMB(usedsize));

            if (CurSize > nTotalSize)
            {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Checks a disc before burning. Rewritable discs pass only when blank; otherwise the user
        /// is offered an erase, and the method returns false whatever the answer. Write-once CD-R
        /// and DVD-R fail when completed. Any other type shows the insert-disc popup and fails.
        /// </summary>
        private bool CheckMedium(DiscInfo discInfo)
        {
            bool result = true;

            if (discInfo.DiscType == (int)MediumType.CD_RW ||
               discInfo.DiscType == (int)MediumType.DVD_RW ||
               discInfo.DiscType == DISC_TYPE_DVD_RW_MODE1 ||
               discInfo.DiscType == DISC_TYPE_DVD_RW_MODE2 ||
               discInfo.DiscType == (int)MediumType.DVD_PLUS_RW)

            {
                //Check disc type와 status일 경우 erase를 해야하냐고 물어보자
                if (discInfo.Status != STARBURN_DISC_STATUS.BLANK)     //empty가 아니면
                {
                    result = false;


                    // On Yes, erasing starts in the helper and reports back through the three
                    // handlers wired below, while the progress popup is shown. The method returns
                    // false, so the caller does not burn in the same step.
                    MessageBoxResult res = MessageBoxPopupSayYes(MessageType.Question, Res.CDB_MSG_ERASE_CAUTION);
                    if (res == MessageBoxResult.Yes)
                    {
                        _burnStatus = BurnStatus.ERASE;

                        DiscEraserHelper m_discEraserHelper = new DiscEraserHelper();
                        m_discEraserHelper._MainWindow = this;
                        m_discEraserHelper.EraseEoneEvent += new EraseDoneEventHandler(m_discEraserHelper_EraseEoneEvent);
                        m_discEraserHelper.ErrorEvent += new ErrorEventHandler(m_discEraserHelper_ErrorEvent);
                        m_discEraserHelper.OnProgressEvent += new OnProgressEventHandler(m_discEraserHelper_OnProgressEvent);
                        m_discEraserHelper.DiscErase(m_activeDrive);
                        PopupProgressWindow();

                        return false;
                    }

                }

            }
            else if (m_currentDiscInfo.DiscType == (int)MediumType.DVD_R ||
                        m_currentDiscInfo.DiscType == (int)MediumType.CD_R)
            {
                // This branch and its condition read m_currentDiscInfo, not the discInfo argument.
                if (m_currentDiscInfo.Status == STARBURN_DISC_STATUS.COMPLETED)
                {
                    MessageBoxPopupSayOk(MessageType.Information, Res.CDB_MSG_WRONGMEDIUM);
                    return false;
                }
            }
            else
            {
                DiskInsertErrorPopUp ctrl = new DiskInsertErrorPopUp();
                ctrl._MainWindow = this;

                MessageBoxFrame diskErrorFrame = new MessageBoxFrame(ctrl, CalleVex.Common.Resources.Res.CDB_NOTICE_TITLE);
                ctrl.SubFrameInstance = diskErrorFrame;

                // The two branches differ only in the DVD line shown: audio mode shows the
                // resource text for DVDs, while data mode lists the DVD formats it accepts.
                if (BurnMode.AUDIOCD == _burnMode)
                {
                    ctrl.DiskState = CalleVex.Common.Resources.Res.CDB_NOT_EMPTYDISK;
                    ctrl.InsertMessage = CalleVex.Common.Resources.Res.CDB_INSERT_BURNABLE_DISK;
                    ctrl.EnableDisk = CalleVex.Common.Resources.Res.CDB_USERABEL_DISK;
                    ctrl.CDMessage = "CD-R/RW";
                    ctrl.DVDMessage = CalleVex.Common.Resources.Res.CDB_NOT_USE_DVD;
                }
                else
                {
                    ctrl.DiskState = CalleVex.Common.Resources.Res.CDB_NOT_EMPTYDISK;
                    ctrl.InsertMessage = CalleVex.Common.Resources.Res.CDB_INSERT_BURNABLE_DISK;
                    ctrl.EnableDisk = CalleVex.Common.Resources.Res.CDB_USERABEL_DISK;
                    ctrl.CDMessage = "CD-R/RW";
                    ctrl.DVDMessage = "DVD-R/RW, DVD+R/RW, DVD-R DL, DVD+R DL";
                }

                CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(this, diskErrorFrame, true);

                result = false;
            }

            return result;
        }

        /// <summary>
        /// Sets _mediumType and _mediumStatus from m_currentDiscInfo, which CheckMedia and the size
        /// checks read later. It also enables or disables the UI. Write-once discs enable it only
        /// when blank, rewritable ones always do, and ROM or unknown types disable it.
        /// </summary>
        private void SetCurrentMediumInfo()
        {
            try
            {
                if (m_currentDiscInfo == null)
                {
                    DisableUI(true);
                    return;
                }
                // Both extra DVD-RW codes are folded into MediumType.DVD_RW, so later checks
                // cannot tell them apart from a plain DVD-RW. Any unlisted code is recorded as
                // NO_MEDIUM.
                switch (m_currentDiscInfo.DiscType)
                {
                    case (int)MediumType.CD_ROM:
                        _mediumType = MediumType.CD_ROM;
                        DisableUI(true);
                        break;
                    case (int)MediumType.CD_R:
                        _mediumType = MediumType.CD_R;
                        if (m_currentDiscInfo.Status == STARBURN_DISC_STATUS.BLANK)
                        {
                            EnableUI();
                        }
                        else
                        {
                            DisableUI(false);
                        }
                        break;
                    case (int)MediumType.CD_RW:
                        _mediumType = MediumType.CD_RW;
                        EnableUI();
                        break;
                    case (int)MediumType.DVD_ROM:
                        _mediumType = MediumType.DVD_ROM;

                        DisableUI(false);
                        break;
                    case (int)MediumType.DVD_R:
                        _mediumType = MediumType.DVD_R;
                        if (m_currentDiscInfo.Status == STARBURN_DISC_STATUS.BLANK)
                        {
                            EnableUI();
                        }
                        else
                        {
                            DisableUI(false);
                        }
                        break;
                    case (int)MediumType.DVD_RW:
                        _mediumType = MediumType.DVD_RW;
                        EnableUI();
                        break;
                    case DISC_TYPE_DVD_RW_MODE1:
                        _mediumType = MediumType.DVD_RW;
                        EnableUI();
                        break;
                    case DISC_TYPE_DVD_RW_MODE2:
                        _mediumType = MediumType.DVD_RW;
                        EnableUI();
                        break;
                    case (int)MediumType.DVD_PLUS_R:
                        _mediumType = MediumType.DVD_PLUS_R;

                        if (m_currentDiscInfo.Status == STARBURN_DISC_STATUS.BLANK)
                        {
                            EnableUI();
                        }
                        else
                        {
                            DisableUI(false);
                        }
                        break;
                    case (int)MediumType.DVD_PLUS_RW:
                        _mediumType = MediumType.DVD_PLUS_RW;
                        EnableUI();
                        break;
                    default:
                        _mediumType = MediumType.NO_MEDIUM;


                        DisableUI(false);
                        break;
                }
                WriteLog(string.Format("MediumType:{0}", _mediumType));
                switch (m_currentDiscInfo.Status)
                {
                    case STARBURN_DISC_STATUS.BLANK:
                        _mediumStatus = MediumStatus.EMPTY_DISC;
                        break;
                    case STARBURN_DISC_STATUS.OPEN:
                        _mediumStatus = MediumStatus.INCOMPLETE_DISC;
                        break;
                    case STARBURN_DISC_STATUS.COMPLETED:
                        _mediumStatus = MediumStatus.COMPLETE_DISC;
                        break;
                    default:
                        _mediumStatus = MediumStatus.UNKNOWN_STATUS;
                        break;
                }
                WriteLog(string.Format("MediumStatus:{0}", _mediumStatus));
            }
            catch (Exception ex)
            {
                // An exception is logged and swallowed, which can leave _mediumType updated while
                // _mediumStatus still holds its old value.
                WriteError(ex);
            }
        }

        /// <summary>
        /// Fills the disc-name box with the Res.CDB_FORMAT_DISCNAME pattern only while
        /// _bDiscChanged is false. Invoke makes the caller wait until the text is set on the UI
        /// thread.
        /// </summary>
        private void SetDefaultCDText()
        {

            this.Dispatcher.Invoke(new Action(() =>
            {
                if (!_bDiscChanged)
                {
                    DateTime time = DateTime.Now;
                    // Month and day use ToString without padding, so month 3 gives "3", not "03".
                    // The last argument is the list size divided by 1024.
                    string year = time.Year.ToString();
                    string month = time.Month.ToString();
                    string day = time.Day.ToString();
                    string onecds = ((int)((_totalBYTESize) / 1024)).ToString();


                    string strDiscName = string.Format(Res.CDB_FORMAT_DISCNAME, year, month, day, onecds);
                    ui_cbbDiscName.Text = strDiscName;
                }

            }));
        }

        /// <summary>
        /// Cancels only the helper for the current mode, so switching mode during a burn would send
        /// the cancel to the other helper.
        /// </summary>
        private void BurnCancel()
        {
            if (_burnMode == BurnMode.DATACD)
                m_dataBurnerHelper.Cancel();
            else
                m_audioBurnerHelper.Cancel();
        }
        //Only for dataCD
        void InsertSubData(FileItem item)
        {
            foreach (FileItem _item in item.FileList)
            {
                if (!_item.IsDirectory)
                {
                    m_dataBurnerHelper.AddFile(_item.Parent, _item);
                }
            }

            foreach (FileItem _item in item.FileList)
            {
                if (_item.IsDirectory && !_item.IsMoveUp)
                {
                    m_dataBurnerHelper.CreateFolder(_item.Parent, _item);
                    InsertSubData(_item);

                }
            }
        }

        /// <summary>
        /// Runs on the add thread that Burn starts. It loads the whole data tree into the helper,
        /// and signalling AddFileThread at the end releases dataBurn.
        /// </summary>
        void addData()
        {
            foreach (FileItem item in _FileSystemForData.FileList)
            {
                if (!item.IsDirectory)
                {
                    m_dataBurnerHelper.AddFile(item.Parent, item);
                }
            }
            foreach (FileItem item in _FileSystemForData.FileList)
            {
                if (item.IsDirectory && !item.IsMoveUp)
                {
                    m_dataBurnerHelper.CreateFolder(item.Parent, item);
                    InsertSubData(item);
                }
            }
            AddFileThread.Set();
        }

        /// <summary>
        /// Runs on the second thread started by Burn. It blocks until addData signals, burns, and
        /// then signals again so that any other waiter is not left blocked.
        /// </summary>
        void dataBurn()
        {
            AddFileThread.WaitOne();
            m_dataBurnerHelper.BurnDataCD();
            AddFileThread.Set();
        }
        /// <summary>
        /// Copies the drive, speed, finalize flag and disc name (data) or CD-Text (audio) into the
        /// helper. It then resets AddFileThread and starts the add thread and the burn thread. The
        /// reset has to come first, or the burn thread could pass WaitOne before any file has been
        /// added.
        /// </summary>
        void Burn()
        {

            if (_burnMode == BurnMode.DATACD)
            {
                m_dataBurnerHelper.bFinalized = bFinalized;
                m_dataBurnerHelper.ActiveDrive = m_activeDrive;
                m_dataBurnerHelper.ActiveDriveSpeed = m_driveSpeed;
                m_dataBurnerHelper.DiskName = ui_cbbDiscName.Text;
                AddFileThread.Reset();
                Thread thread = new Thread(new ThreadStart(addData));
                thread.Start();

                Thread burnThread = new Thread(new ThreadStart(dataBurn));
                burnThread.Start();
                // The mode is set as soon as the threads start, not when the burn finishes.
                m_operationMode = OperationMode.BURNING;
            }
            else if (_burnMode == BurnMode.AUDIOCD)
            {
                m_audioBurnerHelper.bFinalized = bFinalized;
                m_audioBurnerHelper.ActiveDrive = m_activeDrive;
                m_audioBurnerHelper.ActiveDriveSpeed = m_driveSpeed;
                m_audioBurnerHelper.SetCDText(ui_txtboxArtist.Text, ui_txtboxTitle.Text);
                AddFileThread.Reset();
                Thread thread = new Thread(new ThreadStart(addAudio));
                thread.Start();

                Thread burnThread = new Thread(new ThreadStart(audioBurn));
                burnThread.Start();
                m_operationMode = OperationMode.BURNING;

            }
        }
        /// <summary>
        /// Audio counterpart of dataBurn: it waits for addAudio's signal, burns, and then signals
        /// again.
        /// </summary>
        void audioBurn()
        {
            AddFileThread.WaitOne();
            m_audioBurnerHelper.BurnAudioCD();
            AddFileThread.Set();
        }
        /// <summary>
        /// The finally block always signals AddFileThread, even after an error, so audioBurn never
        /// blocks; it then burns whatever tracks got added. It reads ui_listviewFileList.Items
        /// on the UI thread through the dispatcher.
        /// </summary>
        void addAudio()
        {
            try
            {
                List<FileItem> items = null;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    items = ui_listviewFileList.Items.Cast<FileItem>().ToList();
                }));
                foreach (FileItem item in items)
                {
                    if (item.IsSelected)
                    {
                        m_audioBurnerHelper.AddTrack(item);
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.Write(e.Message);
            }
            finally
            {
                AddFileThread.Set();
            }
        }
        /// <summary>
        /// Opens the add-file dialog, passing in the paths already in the list. Each file the user
        /// confirms comes back through AudioTrackAdd.
        /// </summary>
        private void PopupAddFile()
        {
            // The array is sized to the list's item count, and every item fills one slot in list
            // order.
            string[] filepaths = new string[ui_listviewFileList.Items.Count];

            int i = 0;
            foreach (FileItem item in ui_listviewFileList.Items)
            {
                filepaths[i++] = item.FullSourcePath;
            }

            AddFileWindow addWindow = new AddFileWindow(filepaths, false, CalleVex.Media.EMediaType.Audio, -1, true);
            addWindow.AddMediaFileToAlbumMethod = new AddFileWindow.AddMediaFileToAlbum(AudioTrackAdd);

            MessageBoxFrame addframe = new MessageBoxFrame(addWindow, CalleVex.Common.Resources.Res.CDB_MSG_ADD_FILES);

            addWindow.SubFrameInstance = addframe;
            addframe.Closed += new SubFrameCloseEventHandler(subFrame_Closed);
            WidgetEventAgent.PopupSubFrame(this, addframe, _afterLoaded);
        }
        /// <summary>
        /// Adds the chosen file straight to the audio helper and always reports success. The other
        /// three arguments are ignored, and the list view is not changed here.
        /// </summary>
        private bool AudioTrackAdd(string filePath, bool fromDeserialized, CalleVex.Media.EMediaType contentsType, int albumID)
        {
            FileInfo info = new FileInfo(filePath);
            FileItem item = new FileItem(info);

            m_audioBurnerHelper.AddTrack(item);
            return true;
        }

        public void WriteError(Exception e)
        {
            // Writes the exception message and stack trace as one log entry through WriteLog.
            WriteLog(string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace));
        }
        public void WriteLog(string msg)
        {
            // "hh" is a 12-hour clock with no AM/PM marker, so 13:05 and 01:05 log the same time.
            Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "CD Burning", msg));
        }

        /// <summary>
        /// Logs the text and then shows it on the UI thread. Invoke blocks the calling thread until
        /// the dialog call returns.
        /// </summary>
        private void ErrorMessageHandler(string msg)
        {
            //Log
            WriteLog(msg);
            this.Dispatcher.Invoke(new Action(() =>
            {
                ShowDipatcherExceptionDialog(msg);
            }));
        }
        private void ErrorMessageHandler(Exception e)
        {
            //Log
            WriteError(e);
            // An open progress panel is closed before the error dialog is shown.
            if (burningProgress != null)
                burningProgress.CloseWindow();
            this.Dispatcher.Invoke(new Action(() =>
            {
                ShowDipatcherExceptionDialog(e);
            })
            );
        }
        /// <summary>
        /// Joins the message and stack trace of the exception and each inner exception into one
        /// text. For an exception with one inner exception, the text is the outer message, then a
        /// "#####1's Inner Exception#####" header, then the inner message.
        /// </summary>
        private void ShowDipatcherExceptionDialog(Exception ex)
        {
            string messages = "";
            Exception e = ex;
            int count = 0;

            do
            {
                if (count != 0)
                    messages += "\n\n" + "#####" + count + "'s Inner Exception" + "#####" + "\n";
                messages += e.Message + "\n\n\n\n" + "Stack Trace:" + "\n" + e.StackTrace;
                e = e.InnerException;
                count++;
            }
            while (e != null);

            ExceptionPopup errorCtrl = new ExceptionPopup("", messages);
            MessageBoxFrame errorFrame = new MessageBoxFrame(errorCtrl, "Error");
            errorCtrl.ExceptionSubFrame = errorFrame;
            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(this, errorFrame, true);
        }

        private void ShowDipatcherExceptionDialog(string msg)
        {

            ExceptionPopup errorCtrl = new ExceptionPopup("", msg);
            MessageBoxFrame errorFrame = new MessageBoxFrame(errorCtrl, "Error");
            errorCtrl.ExceptionSubFrame = errorFrame;
            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(this, errorFrame, true);
        }

        /// <summary>
        /// Forwards erase progress to the shared progress panel when one is open.
        /// </summary>
        void m_discEraserHelper_OnProgressEvent(int percent, int timeRemaining)
        {
            if (burningProgress != null)
                burningProgress.SetBurningProgress(percent, timeRemaining);
        }

        void m_discEraserHelper_ErrorEvent(ErrorEventArgs e)
        {
            // The message comes from the exception when one is attached, and otherwise from the
            // result code and string.
            string erromsg = string.Empty;

            if (e.ex != null)
            {
                erromsg = string.Format("Message:{0},Stactrace:{1}", e.ex.Message, e.ex.StackTrace);
            }
            else
            {
                erromsg = string.Format("ErrorCode:{0},ErrorString{1}", e.ResultCode, e.ResultString);
            }


            MessageBoxPopupSayOk(MessageType.Warning, erromsg);
        }

        /// <summary>
        /// Marks the erase as finished and ejects the disc.
        /// </summary>
        void m_discEraserHelper_EraseEoneEvent()
        {
            _burnStatus = BurnStatus.ERASEDONE;
            Eject();
        }

        /// <summary>
        /// Detaches the widget-event handler so later events no longer reach this control, then
        /// tears down the list and widget wiring.
        /// </summary>
        public void OnClosed(object sender, EventArgs args)
        {
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
            DeInitListNWidgetEvent();
        }

        /// <summary>
        /// Queues file batches sent to this app in WidgetFileList for OnTimer to process later.
        /// AddFiles and RecordFiles queue the same way. RecordFiles in data mode first switches to
        /// tab 1. Events with no paths are ignored.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.CDBurnApp)
            {
                if (args.EventName == WidgetEventName.AddFiles)
                {
                    _fileargs = args as FileWidgetEventArgs;
                    if (_fileargs != null && _fileargs.FilePaths != null)
                    {
                        WriteLog(string.Format("WidgetFileList:{0:d}", _fileargs.FilePaths.Length));
                        foreach (string s in _fileargs.FilePaths)
                        {
                            WriteLog(string.Format("Filepath:{0}", s));
                        }

                        WidgetFileList.Add(_fileargs);

                        // The timer is started only when it is stopped, which keeps OnTimer from
                        // being subscribed twice.
                        if (!_timer.IsEnabled)
                            StartTimer();
                    }
                }
                else if (args.EventName == WidgetEventName.RecordFiles)
                {
                    if (_burnMode == BurnMode.DATACD)
                        ui_TabCtrl.SelectedIndex = 1;

                    _fileargs = args as FileWidgetEventArgs;
                    if (_fileargs != null && _fileargs.FilePaths != null)
                    {
                        WriteLog(string.Format("WidgetFileList:{0:d}", _fileargs.FilePaths.Length));
                        foreach (string s in _fileargs.FilePaths)
                        {
                            WriteLog(string.Format("Filepath:{0}", s));
                        }
                        WidgetFileList.Add(_fileargs);

                        if (!_timer.IsEnabled)
                            StartTimer();
                    }
                }

            }
        }

        /// <summary>
        /// Ticks once a second. Each start adds one OnTimer subscription, and OnTimer removes it
        /// when the queue empties.
        /// </summary>
        void StartTimer()
        {
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.IsEnabled = true;
            _timer.Tick += new EventHandler(OnTimer);
        }

        /// <summary>
        /// Handles at most one batch per tick, and only while no add is running. A batch leaves the
        /// queue only when AddFilesThread returns true, so a refused batch is retried on a later
        /// tick. Three queued batches take at least three ticks.
        /// </summary>
        void OnTimer(object sender, EventArgs arg)
        {
            if (WidgetFileList.Count > 0)
            {
                WriteLog(string.Format("WidgetFileList:{0:d}", WidgetFileList.Count));
                if (!isAdding)
                {
                    FileWidgetEventArgs args = WidgetFileList[0];
                    if (AddFilesThread(args.FilePaths, false, true))
                    {
                        WidgetFileList.RemoveAt(0);
                    }


                }

            }
            else
            {
                _timer.IsEnabled = false;
                // This removes the subscription because delegates built from the same method and
                // target compare equal.
                _timer.Tick -= new EventHandler(OnTimer);
            }

        }

        /// <summary>
        /// Removes every command binding on this control, so a menu built through GetMenuItem
        /// starts from none.
        /// </summary>
        private void BindingContextMenuCommands()
        {
            if (CommandBindings.Count > 0)
            {
                CommandBindings.Clear();
            }
        }

        private MenuItem GetMenuItem(RoutedUICommand command)
        {

            MenuItem menuitem = new MenuItem();
            menuitem.Command = command;

            // Each call adds one more binding to CommandBindings, so menus should be rebuilt only
            // after BindingContextMenuCommands has cleared the old ones.
            CommandBindings.Add(new System.Windows.Input.CommandBinding(command, FSCommands_Executed, FSCommands_CanExecute));
            return menuitem;
        }
    }
}
