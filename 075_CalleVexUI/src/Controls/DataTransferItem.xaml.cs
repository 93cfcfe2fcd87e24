/*
 * Backs one row of the transfer window. It mirrors a single file job's progress into its own bar
 * and into the window's total bar, and it moves its status text and TaskMode as the job waits,
 * converts, transfers, completes, fails or is cancelled. The constructor hooks the job's progress,
 * start and end events and the device connection's open-state event. Progress callbacks feed
 * SetTotalProgressValue, which adds only the change since the previous call, so every row's share
 * of the total adds up. FileTransfer_JobEnd updates counters on the parent DataTransferWindow and
 * decides whether the batch is finished, and cancelling hands a finished-with-Fail job info to the
 * job so the same end handling runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using CalleVex.Common;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.Services.FileServiceImpl;
using System.Runtime.InteropServices;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// DataTransferItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DataTransferItem : UserControl
    {
        /// <summary>
        /// Shared by the hover-on and hover-off handlers; its children are cleared on each hover so
        /// only the current title animation runs.
        /// </summary>
        Storyboard _contentStoryBoard = new Storyboard();
        readonly DoubleAnimation _titleAnimation = new DoubleAnimation();

        /// <summary>
        /// Holds the last percentage reported in each mode. SetTotalProgressValue subtracts these
        /// to find the step added to the window total; for example, reports of 30 and then 45 add
        /// 15.
        /// </summary>
        int _oldConvertProgress;
        int _oldTransferProgress;
        /// <summary>
        /// Set by the first transfer-mode progress call, which starts a Transfer operation on the
        /// device connection, and cleared at job end after EndOperation, so each start is paired
        /// with one end.
        /// </summary>
        public bool isStartOperation = false;

        public TransferInfoItem _TransferItem;

        /// <summary>
        /// 전송이 취소되었습니다.
        /// </summary>
        public bool Canceled { get; set; }

        /// <summary>
        /// 전송에 오류가 생겼습니다.
        /// </summary>
        public bool IsTransferError { get; set; }

        /// <summary>
        /// 업로드 대상인지 나타냅니다.
        /// </summary>
        public bool IsUploadItem;

        /// <summary>
        /// 업로드 대상의 목적지 디렉토리 입니다.
        /// </summary>
        public string UploadTargetPath;

        /// <summary>
        /// The value -100 keeps a finished upload from being passed to SendToTransferItem.
        /// </summary>
        public int TargetID;
        /// <summary>
        /// 파일명
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 파일 크기
        /// </summary>
        public UInt64 FileSize { get; set; }

        /// <summary>
        /// 정렬할 파일 타입
        /// </summary>
        public EMediaType FileMediaType { get; set; }

        /// <summary>
        /// 썸네일 이미지
        /// </summary>
        public BitmapImage ThumbnailImage { get; set; }

        /// <summary>
        /// 파일 전송 작업
        /// </summary>
        public IFileJob_ fileJob { get; set; }

        /// <summary>
        /// Moves from Task_Wait or Task_WaitForConvert through Task_Converting or Task_Busy to
        /// Task_Complete or Task_Cancel. The cancel button and the connection-closed handler read
        /// it to decide whether a running conversion must be stopped.
        /// </summary>
        public TaskMode CurrnetTaskMode { get; set; }

        public bool IsConvertContent { get; set; }

        public string TargetPath { get; set; }

        // Debug
        [DllImport("kernel32", CharSet = CharSet.Ansi, EntryPoint = "OutputDebugStringA")]
        private static extern int OutputDebugString(string lpOutputString);

        public DataTransferItem()
        {
            InitializeComponent();
        }

        public int nVideoWidth;
        public int nVideoHeight;

        /// <summary>
        /// When true, a finished audio or firmware transfer lowers the device's MMDAFreeSize by
        /// this file's size.
        /// </summary>
        public bool _isInternal;

        /// <summary>
        /// Owner window whose counters, total progress bar, remaining-time fields and detail panel
        /// this row writes directly.
        /// </summary>
        public DataTransferWindow ParentTrans;

        /// <summary>
        /// 전송 아이템 생성자 입니다.
        /// </summary>
        /// <param name="item">파일 전송 목록의 아이템</param>
        /// <param name="job">파일 전송 작업</param>
        /// <param name="isConvertContent">전송 전 콘텐츠 변경 작업 여부</param>
        /// <param name="parent">부모윈도우(전송창)</param>
        public DataTransferItem(TransferInfoItem item, IFileJob_ job, bool isConvertContent, DataTransferWindow parent, bool isInternal)
            : this()
        {
            ParentTrans = parent;
            _TransferItem = item;
            _isInternal = isInternal;
            FileName = item.filename;
            FileSize = (UInt64)item.fileSize;
            FileMediaType = item.mediaType;
            ThumbnailImage = item.thumbnail;
            fileJob = job;

            nVideoHeight = item.nVideoHeight;
            nVideoWidth = item.nVideoWidth;

            // add event handler
            fileJob.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(FileTransfer_Progress);
            fileJob.JobStart += new EventHandler<JobStartEventArgs>(FileTransfer_JobStart);
            fileJob.JobEnd += new EventHandler<JobEndEventArgs>(FileTransfer_JobEnd);

            // Rows start in the waiting state with a 0–100 bar, so progress values are percentages
            // of this one file.
            this.ui_tbkTransItemType.Text = Res.DTR_TRANSFER_WAITTING;
            this.ui_pgbTransferIndicator.Maximum = 100F;

            // 현재 작업 상태
            CurrnetTaskMode = TaskMode.Task_Wait;

            IsConvertContent = isConvertContent;
            // Rows that need converting first start in Task_WaitForConvert, so a cancel knows to
            // account for the conversion share of the total.
            if (IsConvertContent == true)
            {
                _oldConvertProgress = 0;
                CurrnetTaskMode = TaskMode.Task_WaitForConvert;
            }

            IsTransferError = false;

            ui_pgbTransferIndicator.Value = 0;

            // Lets a closed device connection stop a conversion that is still running for this
            // row.
            ParentTrans._ParentCtrl.DeviceConnection.OpenStateEvent += connection_OpenStateEvent;
        }

        /// <summary>
        /// Only Connect_Closed while this row is in Task_Converting has an effect; other modes
        /// ignore the event.
        /// </summary>
        void connection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            if (e.ErrorCode == DeviceConnectionErrorCode.Connect_Closed)
            {
                if (CurrnetTaskMode == TaskMode.Task_Converting)
                {
                    ParentTrans.CancelConvert();
                }
            }
        }

        /// <summary>
        /// 파일 전송 작업 이벤트 핸들러 {Progress Changed}
        /// </summary>
        private void FileTransfer_Progress(object sender, ProgressChangedEventArgs e)
        {
            // Events arriving after a cancel are ignored so they cannot move the bar; a negative
            // Current is skipped as well.
            if (this.Canceled == false)
            {
                if (e.JobInfo.Current < 0)
                    return;

                // This job's percentage; for example, Current 512 of Max 2048 gives 25.
                double value = (e.JobInfo.Current / e.JobInfo.Max) * 100F;
                this.ui_pgbTransferIndicator.Value = value;

                // A report of 0 resets the transfer baseline, so the next step is measured from
                // the start of this job.
                if (value == 0) //시작 시점에서 초기화 한다.
                    _oldTransferProgress = 0;

                SetTotalProgressValue((int)value, (int)TransferMode.TRANSFER_MODE);

                // The parent keeps a running sum and count of reported rates; for example, rates
                // of 200 and 400 pass an average of 300, together with this file's size, to
                // FileSizeCalcTimer_Tick.
                if (e.JobInfo.TransferRate > 0 && value > 0)
                {
                    ParentTrans._transferRateCount++;
                    ParentTrans._trasnferRate_Avg += e.JobInfo.TransferRate;

                    OBRARENLogger.OutputDebugString(string.Format("item Check = {0}", FileName));
                    ParentTrans.FileSizeCalcTimer_Tick(sender as IFileJob_, e.JobInfo, ParentTrans._trasnferRate_Avg / ParentTrans._transferRateCount, FileSize);
                }
            }
        }

        /// <summary>
        /// 파일 전송 작업 이벤트 핸들러 (Job Start)
        /// </summary>
        private void FileTransfer_JobStart(object sender, JobStartEventArgs e)
        {
            // A job start puts the row bar back to 0 unless the row was cancelled.
            if (this.Canceled == false)
            {
                this.ui_pgbTransferIndicator.Value = 0F;
            }
        }

        /// <summary>
        /// 파일 전송 작업 이벤트 핸들러 (Job Finished)
        /// </summary>
        public void FileTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            // Success needs the Done state and an error value ordered below JobError.Fail;
            // everything else takes the failure branch.
            if (e.JobInfo.State == JobState.Done &&
                e.JobInfo.Error < JobError.Fail)
            {
                // Only the listed audio kinds or firmware count toward the device's free-size
                // bookkeeping, and only for internal transfers, where the size is cast to Int32
                // before subtracting.
                if (
                    ((FileMediaType & EMediaType.MT_AUDIO) > 0 &&
                    (
                    FileMediaType == EMediaType.MT_AUDIO_MP3 ||
                    FileMediaType == EMediaType.MT_AUDIO_WMA ||
                    FileMediaType == EMediaType.MT_AUDIO_M4A ||
                    FileMediaType == EMediaType.MT_AUDIO_RINGTONE ||
                    FileMediaType == EMediaType.MT_AUDIO
                    ) ||
                     FileMediaType == EMediaType.EMEDIATYPE_FIRMWARE)
                    )
                {
                    if (_isInternal)
                    {
                        ParentTrans._ParentCtrl.DeviceConnection.Parent.MMDAFreeSize -= (Int32)FileSize;
                    }
                }

                // AddCurrentCount is skipped when this item would be the last one, that is, when
                // the source count equals the completed list plus one. With 5 items and 4 entries
                // already recorded, no increment happens.
                if (ParentTrans.dataSource.Count != ParentTrans._TransferCompleteList.Count + 1)
                    ParentTrans._ParentCtrl.AddCurrentCount();

                this.ui_tbkTransItemType.Text = Res.DTR_TRANSFER_COMPLETE;
                CurrnetTaskMode = TaskMode.Task_Complete;

                if (IsUploadItem)              // 업로드( PC -> Device ) 일때 개수 세기
                    ParentTrans.UploadTransferCount++;

                // Uploads with a real TargetID are handed to the parent. Otherwise a non-empty job
                // error message is added to _TransferCompleteList, which the batch-completion test
                // below counts.
                if (IsUploadItem == true && TargetID != -100)
                {
                    ParentTrans.SendToTransferItem(this);
                }
                else
                {
                    string errorMessage = e.JobInfo.ErrorMessage;
                    if (errorMessage != null && errorMessage != "")
                    {
                        ParentTrans._TransferCompleteList.Add(errorMessage);
                    }
                }
            }
            else
            {
                // A full disk cancels every item in the batch and returns at once, skipping
                // EndOperation and the batch-end checks below. The error popup shows only when the
                // drive total-space query returns more than 0.
                if (e.JobInfo.Error == JobError.NotEnoughDisk)
                {
                    IsTransferError = true;
                    ParentTrans.ErrorCnt++;
                    CurrnetTaskMode = TaskMode.Task_Cancel;
                    ParentTrans.CancelAllItems(true);
                    
                    var AvailableSize = FileService_.GetDriveTotalSpace(ParentTrans._ParentCtrl.DeviceConnection, (UInt32)ParentTrans._ParentCtrl.DeviceConnection.HarewareIndex);

                    if (AvailableSize > 0)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR,
                            Res.CMN_Toast_Transfer_Failed_FullDisk,
                            Res.CMN_Error, MessageBoxOption.OK);
                    }

                    return;
                }
                else if (e.JobInfo.Error == JobError.Not_Exist_Housing_ID)
                {
                    IsTransferError = true;
                    ParentTrans.ErrorCnt++;
                    ParentTrans.NotJoinDosirakCnt++;
                    CurrnetTaskMode = TaskMode.Task_Cancel;
                }
                else if (e.JobInfo.State == JobState.Canceled)
                {
                    this.ui_tbkTransItemType.Text = Res.DTR_TRANSFER_CANCEL;
                    CurrnetTaskMode = TaskMode.Task_Cancel;
                }
                else
                {
                    // Any other failure pushes the row bar and its share of the total to 100, so
                    // the total bar can still reach its maximum.
                    IsTransferError = true;
                    ParentTrans.ErrorCnt++;
                    CurrnetTaskMode = TaskMode.Task_Cancel;
                    this.ui_pgbTransferIndicator.Value = 100;
                    this.SetTotalProgressValue(100, (int)TransferMode.TRANSFER_MODE);
                }
            }

            // Ends the device Transfer operation that the first transfer progress call started,
            // and clears the flag so it is ended only once.
            if (this.isStartOperation == true)
            {
                ParentTrans._ParentCtrl.DeviceConnection.EndOperation(DeviceConnectionOperation.Transfer);
                this.isStartOperation = false;
            }

            // Batch end is tested in this order: every item failed with the not-joined error,
            // which closes the window and warns; completed entries plus errors reach the source
            // count; or, for uploads, the upload count equals the source count.
            if (ParentTrans.NotJoinDosirakCnt > 0 && ParentTrans.dataSource.Count == ParentTrans.NotJoinDosirakCnt)
            {
                ParentTrans._ParentCtrl.SetVisibleProgress(false);
                ParentTrans.CloseWindow();
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING,
                    "인증되지 않은 번호입니다.",
                    ParentTrans.DeviceName.ToString(), MessageBoxOption.OK);
                return;
            }
            else if (ParentTrans.dataSource.Count <= ParentTrans._TransferCompleteList.Count + ParentTrans.ErrorCnt)
            {
                ParentTrans.CompleteTransferItem();
            }
            else if (IsUploadItem && ParentTrans.dataSource.Count == ParentTrans.UploadTransferCount)
            {
                ParentTrans.CompleteTransferItem();
            }
        }


        /// <summary>
        /// 미디어파일 변경 작업 중 프로그래스 값 출력
        /// </summary>
        public void SetProgress_ConvertMovie(double currentValue, double MaxValue)
        {
            // Converts conversion progress to a percentage. Once the row bar reaches its maximum
            // it is reset to 0 with the waiting text, because the transfer that follows reuses the
            // same bar.
            double value = (currentValue / MaxValue) * 100;

            this.ui_pgbTransferIndicator.Value = value;

            SetTotalProgressValue((int)value, (int)TransferMode.CONVERT_MODE);

            if (this.ui_pgbTransferIndicator.Value == this.ui_pgbTransferIndicator.Maximum)
            {
                this.ui_tbkTransItemType.Text = Res.DTR_TRANSFER_WAITTING;
                this.ui_pgbTransferIndicator.Value = 0F;
            }
        }

        /// <summary>
        /// Total progress control의 값을 변경합니다.
        /// </summary>
        /// <param name="nCurrent"> 총 프로그래스 상황</param>
        /// <param name="nMode"> 작업  = 1, 변환 = 2 </param>
        public void SetTotalProgressValue(int nCurrent, int nMode)
        {
            // Works on deltas rather than absolute values, because every row adds into the one
            // shared total bar.
            int nTempProgress = 0;

            #region 작업모드
            if (nMode == (int)TransferMode.TRANSFER_MODE)
            {
                if (isStartOperation == false)
                {
                    // The first transfer-mode call for this row opens the device's Transfer
                    // operation.
                    ParentTrans._ParentCtrl.DeviceConnection.StartOperation(DeviceConnectionOperation.Transfer);
                    isStartOperation = true;
                }
                // Step added to the total; for example, a previous value of 30 and a current value
                // of 45 add 15.
                nTempProgress = nCurrent - _oldTransferProgress;
                _oldTransferProgress = nCurrent;

                this.ui_tbkTransItemType.Text = Res.DTR_FILE_TRANSFERING;
                ParentTrans.ui_prgTotal.Value += nTempProgress;
                CurrnetTaskMode = TaskMode.Task_Busy;
            }

                #region 변환모드
            else if (nMode == (int)TransferMode.CONVERT_MODE)
            {
                nTempProgress = nCurrent - _oldConvertProgress;
                _oldConvertProgress = nCurrent;

                // If conversion progress goes backwards, 1 is added instead of a negative step,
                // and the baseline has already moved to the new value.
                if (nTempProgress < 0)
                {
                    nTempProgress = 1;
                }
                else
                {
                    double transcodingRate_Avg;
                    int currentTime = System.Environment.TickCount;

                    if (nTempProgress > 0)
                    {
                        // Timing starts from the second measured call. Milliseconds elapsed per
                        // percent gained are averaged across calls, and the remaining seconds are
                        // (100 − nCurrent) × average / 1000; for example, an average of 600 ms per
                        // percent at 40% gives 36 s.
                        if (ParentTrans._oldTickCount > 0)
                        {
                            ParentTrans._transcoidngRate_count++;
                            ParentTrans._transcodingRate_Total += ((currentTime - ParentTrans._oldTickCount) / nTempProgress);
                            transcodingRate_Avg = (double)(ParentTrans._transcodingRate_Total) / (double)(ParentTrans._transcoidngRate_count);

                            ParentTrans._remainConvertTime = (int)(((100 - nCurrent) * transcodingRate_Avg) / 1000);
                            ParentTrans.ReloadRemainTime();
                        }

                        this.ui_tbkTransItemType.Text = Res.DTR_MOVIE_CONVERTING;
                        ParentTrans.ui_prgTotal.Value += nTempProgress;
                        CurrnetTaskMode = TaskMode.Task_Converting;
                    }

                    // The tick is stored even when the step is zero, so time spent on calls with
                    // no gain is left out of the next interval.
                    ParentTrans._oldTickCount = currentTime;
                }
            }
            #endregion

            // The total bar's Maximum divided by 100 gives units per percent; for example, Maximum
            // 300 with Value 150 shows "50 %".
            int eachPrgStep = (int)ParentTrans.ui_prgTotal.Maximum / 100;
            ParentTrans.ui_tbkProgressStatus.Text = string.Format("{0:d} %", (int)ParentTrans.ui_prgTotal.Value / eachPrgStep);

            ParentTrans._ParentCtrl.SetProgressValue((int)ParentTrans.ui_prgTotal.Value, ParentTrans.ui_tbkProgressStatus.Text);
            #endregion

        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

        }

        /// <summary>
        /// Cancel button
        /// </summary>
        public void OnCancelTask(object sender, RoutedEventArgs e)
        {
            // 전송이 완료된 경우에는 작업을 취소할 수 없습니다.
            if (CurrnetTaskMode == TaskMode.Task_Complete)
                return;

            // 컨텐츠 변형작업( 인코딩, 코덱 변경 등 ) 중일 때 취소가 입력되면 처리함.
            if (CurrnetTaskMode == TaskMode.Task_WaitForConvert || CurrnetTaskMode == TaskMode.Task_Converting)
            {
                // Only a conversion already under way must be stopped; a row still waiting for
                // conversion just has its share added.
                if (CurrnetTaskMode == TaskMode.Task_Converting)
                {
                    ParentTrans.CancelConvert();
                }

                // Adds a full 100 to the total for the conversion part of this row.
                ParentTrans.ui_prgTotal.Value += 100;
            }

            // Builds a job info with state Done and error Fail and passes it to the job so its end
            // event runs the failure handling. Done with Fail does not pass the success test in
            // FileTransfer_JobEnd.
            FileJobInfo_ jobInfo = new FileJobInfo_(DevFileServiceLib.JobState.Done, 100, 100, null, DevFileServiceLib.JobError.Fail, "Movie ConvertFail", true);
            fileJob.SimulateJobEndEventEx(jobInfo);

            // 진행 통지 반영
            var current = this.ui_pgbTransferIndicator.Value;
            // Adds whatever is left of the row's 100 to the total; for example, a bar at 35 adds
            // 65, and if the bar is already at 100 it adds 0.
            int refectseValue = 100 - (int)current;
            this.ui_pgbTransferIndicator.Value = 100;
            ParentTrans.ui_prgTotal.Value += refectseValue;
            this.ui_tbkTransItemType.Text = Res.DTR_TRANSFER_CANCEL;


            ParentTrans._ParentCtrl.SetProgressValue((int)ParentTrans.ui_prgTotal.Value, ParentTrans.ui_tbkProgressStatus.Text);
        }

        /// <summary>
        /// InvokeRemoveCancelItem
        /// </summary>
        private void InvokeRemoveCancelItem(DataTransferItem item)
        {
            ParentTrans.RemoveCancelItem(item);
        }

        private void OnTransferDetailInfo(object sender, RoutedEventArgs e)
        {
            if (sender is OnePathButton)
            {
                //item_info
                MediaFileManager mfm = new MediaFileManager();
                // The file name shown is the last backslash-separated part of the full path.
                string[] fileName = _TransferItem.fullPath.Split('\\');
                ParentTrans.ui_grdRootBorder.Visibility = Visibility.Hidden;
                ParentTrans.ui_grdMain.Visibility = Visibility.Visible;
                ParentTrans.ui_tbkFileNameValue.Text = FileName;
                // The file size is shown in kilobytes, with the unit appended.
                ParentTrans.ui_tbkFileSizeValue.Text = mfm.GetFileSizeToString(FileSize, "KB") + "KB";
                ParentTrans.ui_tbkFileName.Text = fileName[fileName.Length - 1];

                // Keeps only the top eight bits of the media type and compares them with MT_VIDEO;
                // when they differ, the resolution, sound and video rows are collapsed.
                if ((FileMediaType.GetHashCode() & 0xFF000000).GetHashCode() != EMediaType.MT_VIDEO.GetHashCode())
                {
                    ParentTrans.ui_tbkResolution.Visibility = Visibility.Collapsed;
                    ParentTrans.ui_tbkSound.Visibility = Visibility.Collapsed;
                    ParentTrans.ui_tbkSoundInfo.Visibility = Visibility.Collapsed;
                    ParentTrans.ui_tbkVideoInfo.Visibility = Visibility.Collapsed;
                    ParentTrans.ui_tbkVideo.Visibility = Visibility.Collapsed;
                }

                // The preview is a 192 × 95 frame taken from the row's thumbnail.
                ParentTrans.ui_imgPreview.Source = AlbumArt.GetFrameImage(ThumbnailImage, 192, 95, 0);
            }
        }

        /// <summary>
        /// //ui_tbkContent을 전체를 펼쳐서 출력 할 수 있는 길이를 반환한다.
        /// </summary>
        /// <param name="tbl"></param>
        /// <returns></returns>
        private double GetTextBlockLenght(TextBlock tbl)
        {
            //ui_tbkContent을 전체를 펼쳐서 출력 할 수 있는 길이를 확인한다.
            double fontSize = tbl.FontSize;
            // Measures the full single-line width of the text with the block's own font settings,
            // ignoring trimming and the block's width.
            FontFamily fontFamily = tbl.FontFamily;
            FontStyle fontStyle = tbl.FontStyle;
            FontWeight fontWeight = tbl.FontWeight;
            FontStretch fontStretch = tbl.FontStretch;
            var typeface = new Typeface(fontFamily, fontStyle, fontWeight, fontStretch);
            var formattedText = new FormattedText(tbl.Text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, fontSize, System.Windows.Media.Brushes.Gray);

            return formattedText.Width;
        }

        /// <summary>
        /// 컨텐츠을 Scroll 애니매이션 출력
        /// </summary>
        private void ui_tbkContent_Scroll(object sender, MouseEventArgs e)
        {
            // Earlier animations are removed first so repeated hovers do not stack.
            _contentStoryBoard.Children.Clear();

            TextBlock tbl = sender as TextBlock;

            if (tbl == null)
                return;

            // Trimming is turned off so the hidden part of the text can scroll into view.
            tbl.TextTrimming = TextTrimming.None;

            //애니매이션 속성 환경을 설정한다.
            _contentStoryBoard.RepeatBehavior = RepeatBehavior.Forever;
            _contentStoryBoard.AutoReverse = true;
            tbl.TextEffects = new TextEffectCollection();

            TextEffect effect = new TextEffect();
            // A PositionCount of int.MaxValue applies the translate transform to every character
            // of the text.
            effect.PositionCount = int.MaxValue;
            effect.Transform = new TranslateTransform();
            tbl.TextEffects.Add(effect);
            Storyboard.SetTargetName(_titleAnimation, tbl.Name);
            PropertyPath pp = new PropertyPath("TextEffects[0].Transform.X");
            Storyboard.SetTargetProperty(_titleAnimation, pp);

            //애니매이션 동작 시간 환경을 설정한다.
            if (GetTextBlockLenght(tbl) > tbl.Width)
            {
                _titleAnimation.To = tbl.ActualWidth - GetTextBlockLenght(tbl);
                _titleAnimation.Duration = new Duration(TimeSpan.FromMilliseconds((GetTextBlockLenght(tbl) - tbl.ActualWidth) * 25));
                _titleAnimation.From = 0;

                _contentStoryBoard.Children.Add(_titleAnimation);

                //애니매이션을 시작한다.
                _contentStoryBoard.Begin(this, true);
            }

        }

        /// <summary>
        /// 컨텐츠 Scroll 애니매이션 취소
        /// </summary>
        private void ui_tbkContent_ScrollOff(object sender, MouseEventArgs e)
        {
            // Restores the ellipsis and stops the animation, which puts the text back at its
            // start.
            TextBlock tbl = sender as TextBlock;
            tbl.TextTrimming = TextTrimming.CharacterEllipsis;

            //애니매이션을 정지 한다.
            _contentStoryBoard.Stop(this);
        }
    }
}
