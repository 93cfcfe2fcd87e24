/*
 * Runs a batch of file transfers one file at a time and shows their progress, converting a video
 * before it is sent to a device when needed. Callers queue jobs with InsertFileJob or
 * InsertFileJobEx, may call CalcProgressMaxValue to mark the videos that need conversion, and then
 * call Start. Each finished job (fileJob_JobEnd) or converter message (WndProc) settles the item
 * at the head of _TransferItemList and calls Start again, until _count reaches _total and the
 * frame closes. GetConvertInfo reads conversion settings from the registry and writes some back.
 * Progress and errors from the converter arrive as window messages hooked onto the hosting
 * SubFrame. Closing, cancelling, running out of space or a device disconnect cancels the queued
 * jobs and resumes folder monitoring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using System.Windows.Interop;
using CalleVex.Common.VideoConverter;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using CalleVex.Media.MetaData;
using CalleVex.Media.DRM;
using Xceed.Wpf.DataGrid;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Media;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.UI.Controls{
	/// <summary>
	/// FileXferWindow.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class FileXferWindow : UserControl
	{
 
		/// <summary>
		/// When true, PopupTransferResult shows a result summary at the end. When false, that popup
		/// is skipped and failures are reported through ErrorPopup instead.
		/// </summary>
		public bool IsMyComputer { get; set; }

        /// <summary>
        /// Frame that hosts this control. FileXferWindow_Loaded subscribes to its Closed and
        /// PreviewClose events, and each path that finishes the batch closes it. It is read without
        /// null checks on most paths, so it must be set before the control loads.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// Owner passed to the error message boxes in ErrorPopup.
        /// </summary>
        public object Owner { get; set; }

		/// <summary>
		/// Queue of items not yet settled. Start always works on the first entry, and every
		/// finished, failed or skipped-after-conversion-error item is removed so the next one moves
		/// to the head.
		/// </summary>
		private ObservableCollection<TransferItem> _TransferItemList = new ObservableCollection<TransferItem>();
         
		/// <summary>
		/// Names of files whose job ended with no error or with FileExist; they are handed to the
		/// result popup.
		/// </summary>
		private List<string> _transferCompleteList = new List<string>();
		
		/// <summary>
		/// Items settled so far, whether transferred, failed, passed through FileXferPass or
		/// dropped after a conversion error. The batch finishes when this equals _total.
		/// </summary>
		private int _count;
        /// <summary>
        /// Finished conversions. Each one adds 100 to the total progress value, because a converted
        /// file spends one 100-unit step converting and another transferring.
        /// </summary>
        private int _convertCnt;
		private int _total;
        /// <summary>
        /// Jobs that ended with an error other than FileExist or NotEnoughMemory.
        /// </summary>
        private int _errCount;

        /// <summary>
        /// Successful transfers counted by media type in fileJob_JobEnd for the result popup. A
        /// file that is neither audio, video nor photo counts in _etcCnt.
        /// </summary>
        private int _musicCnt;
        private int _photoCnt;
        private int _videoCnt;
        private int _etcCnt;

        /// <summary>
        /// Source and destination connections; either may be null. A null _srcCon, meaning the
        /// files come from the computer, is what makes CalcProgressMaxValue inspect videos.
        /// </summary>
        IDeviceConnection _srcCon;
        IDeviceConnection _dstCon;
        /// <summary>
        /// Item being converted. WndProc hands its converted file to its job, and the cancel paths
        /// stop the converter only for this item.
        /// </summary>
        TransferItem _currnetItem;

        /// <summary>
        /// Error of the most recently finished job only; ErrorPopup picks its message from it.
        /// </summary>
        JobError _jobError = JobError.None;
        public bool _IsConvertMovie = false;
        /// <summary>
        /// Set by the cancel button so that JobEnd events from the jobs being cancelled are
        /// ignored.
        /// </summary>
        private bool _IsCanceled = false;
        /// <summary>
        /// Converter slot from MCL_GetEmptyNumber. The slot plus 250 is the id passed to every
        /// converter call and compared with lParam in WndProc.
        /// </summary>
        public int _intDeviceNum = 0;
        #region WndProc Messages
        /// <summary>
        /// Message ids the converter posts to the hooked window; WndProc tells progress messages
        /// from error messages by them.
        /// </summary>
        private const int WM_MCL_PROGRESS	=	1000 + 232;
		private const int WM_MCL_ERROR_VALUE = 1000 + 233; 

        #endregion
		/// <summary>
		/// Each file is worth 100 units on the total bar, so a batch of 3 starts with a maximum of
		/// 300. CalcProgressMaxValue may add 100 for each file that must be converted first.
		/// </summary>
		public FileXferWindow(int total)
		{
			InitializeComponent();
            IsMyComputer = false;

			ui_pbXfer.Minimum = 0;
			ui_pbXfer.Maximum = 100;
            ui_pbXferTotal.Minimum = 0;
			ui_pbXferTotal.Maximum = (total * 100);
			
			_errCount = 0;
			_count = 0;
            _convertCnt = 0;
			_total = total;

		    this._musicCnt = 0;
		    this._photoCnt = 0;
		    this._videoCnt = 0;
		    this._etcCnt = 0;
            _srcCon = null;
            _dstCon = null;

            // Frame events are wired in the Loaded handler because SubFrameInstance can only be
            // assigned after the constructor has run.
            this.Loaded += new System.Windows.RoutedEventHandler(FileXferWindow_Loaded);
        }
        /// <summary>
        /// Number of items still queued, that is, not yet settled.
        /// </summary>
        public int GetCountTransferItem()
        {
            return _TransferItemList.Count;
        }
        /// <summary>
        /// Runs when the frame is about to close. If items remain, it stops the converter for the
        /// item being converted, cancels every queued job, ends the transfer operation, and shows
        /// the result with the remaining items counted as cancelled. Folder monitoring is resumed
        /// whether or not items remained.
        /// </summary>
        void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
            if (_TransferItemList.Count > 0)
            {
                // Exceptions from stopping or cancelling are swallowed, so the operation is still
                // ended and the result is still shown.
                try
                {
                    foreach (TransferItem item in _TransferItemList)
                    {
                        // 변환 취소
                        if(item.isNeedConvert && _currnetItem == item)
                        {
                            // Uses the same id the converter was started with in ConvertStart: the
                            // slot plus 250.
                            VideoConverter.MCL_Stop(_intDeviceNum+250, true);
                        }
                        item.FileJob.CancelTransfer();
                    }
                }
                catch (Exception)
                {

                }

                EndOperation();
                PopupTransferResult(true);
            }
            // Sends IsPause false to the contents manager, which resumes monitoring of its
            // folders.
            CTMMonitoringFolderEventArgs resumeArgs = new CTMMonitoringFolderEventArgs();
            resumeArgs.Destination = WidgetEventDestination.Widget_ContentsManager;
            resumeArgs.EventName = WidgetEventName.Control_CTMMonitoringFolder;
            resumeArgs.IsPause = false;
            WidgetEventAgent.CallEvent(this, resumeArgs);
        }
        /// <summary>
        /// If every item was already settled before loading, for example all passed through
        /// FileXferPass, the frame is closed once the application is idle. Otherwise OnPreviewClose
        /// is hooked so that closing early cancels the batch. SubFrameInstance is used here without
        /// a check, so it must be set.
        /// </summary>
        void FileXferWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (SubFrameInstance != null)
            {
                SubFrameInstance.Closed += SubFrame_Closed;
            }
            if (_count == _total)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() =>
                    {
                        SubFrameInstance.Close();
                    }));
            }
            else
            {
                SubFrameInstance.PreviewClose += new FeedbackEventHandler(OnPreviewClose);
            }
        }
		/// <summary>
		/// Shows the source and destination folders through the SBR_FolderString format.
		/// </summary>
		public void SetFolder(string src, string dst)
		{
			ui_text_Folder.Text = string.Format(Res.SBR_FolderString, src, dst);
		}

        private void StartOperation()
        {
            if (_srcCon != null)
                _srcCon.StartOperation(DeviceConnectionOperation.Transfer);
            if (_dstCon != null)
                _dstCon.StartOperation(DeviceConnectionOperation.Transfer);
        }
        /// <summary>
        /// Releases the transfer mark on whichever connections are set. It is called when the batch
        /// completes, is cancelled or the frame closes.
        /// </summary>
        private void EndOperation()
        {
            if (_srcCon != null)
                _srcCon.EndOperation(DeviceConnectionOperation.Transfer);
            if (_dstCon != null)
                _dstCon.EndOperation(DeviceConnectionOperation.Transfer);
        }
        /// <summary>
        /// Runs after the frame closes. It stops the converter for the item being converted,
        /// cancels every job still queued and ends the transfer operation on both connections.
        /// </summary>
        void SubFrame_Closed(object sender, EventArgs args)
        {
            foreach (TransferItem item in _TransferItemList)
            {
                // 변환 취소
                if (item.isNeedConvert && _currnetItem == item)
                {
                    VideoConverter.MCL_Stop(_intDeviceNum+250, false);
                }
                item.FileJob.CancelTransfer();
            }
            EndOperation();
        }
        /// <summary>
        /// Stores the connection and watches its open state so that a disconnect aborts the batch.
        /// FileXferPass and fileJob_JobEnd remove the watch when the last item settles.
        /// </summary>
        public void SetSrcConnection(IDeviceConnection con)
        {
            _srcCon = con;
            if (_srcCon != null)
            {
                _srcCon.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(Con_OpenStateEvent);
            }
        }
        public void SetDstConnection(IDeviceConnection con)
        {
            _dstCon = con;
            if (_dstCon != null)
            {
                _dstCon.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(Con_OpenStateEvent);
            }
        }

        /// <summary>
        /// A Connected notice and any other code except Disconnected are ignored. On Disconnected,
        /// every queued job is cancelled and a warning naming the device is posted at ContextIdle;
        /// the destination's name is used if it is set, otherwise the source's. Folder monitoring
        /// is then resumed and the frame is closed.
        /// </summary>
        void Con_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            if (e.ErrorCode == DeviceConnectionErrorCode.Connected)
            {
                return;
            }
            else if (e.ErrorCode == DeviceConnectionErrorCode.Disconnected)
            {
                foreach (TransferItem item in _TransferItemList)
                {
                    // 변환 취소
                    if (item.isNeedConvert && _currnetItem == item)
                    {
                        VideoConverter.MCL_Stop(_intDeviceNum + 250, false);
                    }
                    item.FileJob.CancelTransfer();
                }
                
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                    {
                        string devName = null;
                        if (_dstCon != null)
                        {
                            devName = _dstCon.DeviceDisplayName;
                        }
                        else if (_srcCon != null)
                        {
                            devName = _srcCon.DeviceDisplayName;
                        }
                        else
                        {
                            devName = "";
                        }
                        string message = string.Format(Res.DTR_ACCIDENT_DISCONNECT + "\r\n" + Res.DTR_TRANSFER_INTERRUPT, devName);
                        WidgetEventAgent.MessageBoxPopup(null, Dialogs.TypedMessagePanel.MessageType.WARNING,
                            message, devName, Dialogs.MessageBoxOption.OK);
                    }));
                CTMMonitoringFolderEventArgs resumeArgs = new CTMMonitoringFolderEventArgs();
                resumeArgs.Destination = WidgetEventDestination.Widget_ContentsManager;
                resumeArgs.EventName = WidgetEventName.Control_CTMMonitoringFolder;
                resumeArgs.IsPause = false;
                WidgetEventAgent.CallEvent(this, resumeArgs);

                // OnPreviewClose is unhooked first so that closing does not also show the cancel
                // result. Removing a freshly created delegate works because delegates compare
                // equal by target and method.
                SubFrameInstance.PreviewClose -= new FeedbackEventHandler(OnPreviewClose);
                SubFrameInstance.Close();
            }
        }
		/// <summary>
		/// Only the my-computer view shows a result. On cancel, every item still queued counts as
		/// cancelled and the queue is emptied. The popup is then built on the dispatcher at Normal
		/// priority from the success counters and _errCount.
		/// </summary>
		private void PopupTransferResult(bool isCancel)
		{
			if (IsMyComputer ==false)
				return;
            int nCancelCnt = 0;
            if (isCancel)
            {
                nCancelCnt = _TransferItemList.Count;
                _TransferItemList.Clear();
            }
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    TransferResult trf = new TransferResult(null, IsMyComputer, _transferCompleteList,
                                                _musicCnt, _videoCnt, _photoCnt, _etcCnt, _errCount, 0,
                                                nCancelCnt, 0);
                    SubFrame subFrame = new MessageBoxFrame( trf, string.Format("{0} : {1}", Res.CMN_Result, Res.CMN_My_Computer));
                    trf.subFrame = subFrame;
                    WidgetEventAgent.PopupSubFrame(null, subFrame, true);
                }));
		}
		#region Event Handler
		/// <summary>
		/// Marks the batch as cancelled so that later JobEnd events return early, then closes the
		/// frame. The jobs are cancelled by the close handlers hooked in FileXferWindow_Loaded.
		/// </summary>
		private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
		{
            _IsCanceled = true;

            SubFrameInstance.Close();
		}

		#endregion
        /// <summary>
        /// Settles an item that needs no transfer. When it settles the last one, the disconnect
        /// watch is dropped, the total bar is filled, the operation is ended and the frame is
        /// closed. For example, with _total 2 and _count 1, the increment reaches 2 and the window
        /// closes.
        /// </summary>
        public void FileXferPass()
        {
            if (++_count == _total)
            {
                if (_srcCon != null)
                {
                    _srcCon.OpenStateEvent -= Con_OpenStateEvent;
                }
                if (_dstCon != null)
                {
                    _dstCon.OpenStateEvent -= Con_OpenStateEvent;
                }

                ui_pbXferTotal.Value = _count * 100;
                
                EndOperation();
                SubFrameInstance.Close();            
            }
        }
		/// <summary>
		/// Queues a job with a known media type and subscribes to its progress and end events. The
		/// media type decides which library table and counter a successful transfer updates in
		/// fileJob_JobEnd.
		/// </summary>
		public void InsertFileJobEx(IFileJob_ fileJob, string fileName, EMediaType mediaType)
		{
            fileJob.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(fileJob_ProgressChanged);
            fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_JobEnd);

			TransferItem item = new TransferItem();
			item.FileJob = fileJob;
			item.FileName = fileName;
			item.MediaType = mediaType;
			_TransferItemList.Add(item);
		}
        /// <summary>
        /// Queues a job with only a display name. Neither the path nor the media type is set here.
        /// </summary>
        public void InsertFileJob(IFileJob_ fileJob, string fileName)
        {
            fileJob.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(fileJob_ProgressChanged);
            fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_JobEnd);

            TransferItem item = new TransferItem();
            item.FileJob = fileJob;
            item.FileName = fileName;
            _TransferItemList.Add(item);
        }
        /// <summary>
        /// Queues a job and takes its media type from the file path through FileFormat. Because the
        /// path is stored, CalcProgressMaxValue and ConvertStart can read the video file later.
        /// </summary>
        public void InsertFileJob(IFileJob_ fileJob, string fileName, string filePath)
        {
            fileJob.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(fileJob_ProgressChanged);
            fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_JobEnd);

            TransferItem item = new TransferItem();
            FileFormat fileForamt = new FileFormat();
            item.FileJob = fileJob;
            item.FileName = fileName;
            item.FilePath = filePath;
            item.MediaType = fileForamt.RetrieveFileMediaType(item.FilePath);
            _TransferItemList.Add(item);
        }
        /// <summary>
        /// Runs before Start. It decides which queued videos must be converted for the destination
        /// and widens the total bar for some of them. It returns false only when a video is queued
        /// and MyFreeCheck.CheckMyfreeCodec returns false; every other path returns true. _dstCon
        /// must be set.
        /// </summary>
        public bool CalcProgressMaxValue()
        {
            DeviceProfileInfo devInfo = _dstCon.GetDeviceProfileInfo() as DeviceProfileInfo;
            // If the profile's first video entry is marked isAllIgnore, or its videoOption
            // contains "preserve", nothing is converted, so no item is marked.
            if (devInfo._supportMediaType._VideoInfo.Count > 0 && devInfo._supportMediaType._VideoInfo[0].isAllIgnore)
            {
                return true;
            }
            if (devInfo._supportMediaType.videoOption != null && devInfo._supportMediaType.videoOption.ToLower().Contains("preserve"))
            {
                return true;
            }
            // File 정보
            FileFormat fileForamt = new FileFormat();
            // The codec check runs once, for the first video found; the break below then leaves
            // the loop.
            foreach (TransferItem item in _TransferItemList)
            {
                EMediaType eMediaType = fileForamt.RetrieveFileMediaType(item.FilePath);
                if ((eMediaType & EMediaType.MT_VIDEO) > 0)
                {
                    string promptString = string.Format(Res.DTR_MYFREE_INSTALL, item.FilePath);

                    if (MyFreeCheck.CheckMyfreeCodec(null, promptString) == false)
                    {
                        return false;
                    }
                    break;
                }
            }
            
            // Second pass: each video item other than MT_VIDEO_M4V is checked, provided the
            // destination lists video entries.
            foreach (TransferItem item in _TransferItemList)
            {
                // Contents(Video) & Informer(Video)
                if (devInfo._supportMediaType._VideoInfo.Count > 0 &&
                    ((int)item.MediaType & (int)EMediaType.MT_VIDEO) > 0 &&
                     (int)item.MediaType != (int)EMediaType.MT_VIDEO_M4V &&
                     (int)item.MediaType != (int)EMediaType.MT_VIDEO_M4V &&
                     (int)item.MediaType != (int)EMediaType.MT_VIDEO_M4V)
                {
                    // The same connection on both sides means a copy within one device, which is
                    // never converted.
                    if (_srcCon != null && _dstCon == _srcCon)
                    {
                        continue;
                    }
                    // Only files coming from the computer, where there is no source connection,
                    // are analysed.
                    if (_srcCon == null)
                    {
                        // The extension runs from the first dot to the end, dot included. For
                        // example, "clip.v2.mp4" gives ".v2.mp4". A name without a dot makes
                        // Substring throw.
                        string extension = item.FileName.Substring(item.FileName.IndexOf('.'), item.FileName.Length - item.FileName.IndexOf('.'));
                        bool isFormat = false;
                        int supportCnt = 0
                            ;
                        // Height, Width 체크
                        VideoFileInfo video = new VideoFileInfo();
                        VideoInfo videoInfo = new VideoInfo(item.FilePath);
                        // Fills videoInfo with the size, frame rate, play length and codecs that
                        // the checks below compare against the profile.
                        video.GetFileInfo(ref videoInfo, false);
                        
                        item.nVideoWidth = videoInfo.Width;
                        item.nVideoHeight = videoInfo.Height;
                        if (item.MediaType == EMediaType.MT_VIDEO_M4V)
                        {
                            DRMManager DRM = new DRMManager();
                            if (DRMManager.__MA_IsDrmFile(item.FilePath))
                            {
                                this.ui_pbXferTotal.Maximum += 100;
                                item.isNeedConvert = true;
                                return true;
                            }
                        }
                        // Bitrate is the file size in bits divided by the play length. A zero play
                        // length leaves it unset, and the later caps only apply while it is above
                        // zero.
                        if (File.Exists(item.FilePath) && videoInfo.PlayLength > 0)
                        {
                            FileStream fs = System.IO.File.OpenRead(item.FilePath);
                            item.Bitrate = (fs.Length * 8) / videoInfo.PlayLength;
                            fs.Close();
                            fs.Dispose();
                        }
                        // The frame rate is stored divided by 100 and raised to at least 15. For
                        // example, 2500 gives 25, while 1000 gives 10 and becomes 15.
                        item.FrameRate = videoInfo.FrameRate / 100;
                        if (item.FrameRate < 15)
                        {
                            item.FrameRate = 15;
                        }

                        // An entry applies when its mediaFormat appears in the extension at an
                        // index above 0, which holds for a match after the leading dot: ".mp4"
                        // against "mp4" gives 1.
                        foreach (SupportMediaDetailInfo detailInfo in devInfo._supportMediaType._VideoInfo)
                        {
                            if (extension.ToLower().IndexOf(detailInfo.mediaFormat) > 0)
                            {
                                isFormat = true;
                                // The file fits the entry's size. The branches below, tried in
                                // order, decide whether to convert anyway, and each one ends the
                                // entry scan.
                                if (videoInfo.Height <= detailInfo.height && videoInfo.Width <= detailInfo.width)
                                {
                                    supportCnt = 0;
                                    // One named model with a wmv codec entry always converts.
                                    if (_dstCon.Parent.ModelName.ToLower().Contains("b5310") && detailInfo.codec.ToLower().Contains("wmv"))
                                    {
                                        item.isNeedConvert = true;
                                        break;
                                    }
                                    else if (_dstCon != null && _dstCon.Parent.PhoneInfoHelper.PhoneInfoElements != null 
                                                && _dstCon.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                                    {
                                        // Devices that report phone info elements take the file as
                                        // it is.
                                        item.isNeedConvert = false;
                                        break;
                                    }
                                    else if (detailInfo.audioCodec == null || detailInfo.audioCodec == "" || detailInfo.codec == null || detailInfo.codec == "")
                                    {
                                        // If either codec list is missing, isNeedConvert is left
                                        // unchanged and the scan stops.
                                        break;
                                    }
                                    else if ((devInfo._supportMediaType.videoOption != null && devInfo._supportMediaType.videoOption.ToLower().Contains("auto")) ||
                                        (_dstCon.Parent.ModelName.ToLower().Contains("s8500")))
                                    {
                                        // With the "auto" option, or with one other named model,
                                        // conversion is assumed until a supported codec pair
                                        // clears it. Both codec lists are comma-separated with
                                        // trailing commas trimmed. A video entry may carry an
                                        // audio name in brackets: "H.264[AAC]" gives video "H.264"
                                        // and audio "AAC".
                                        item.isNeedConvert = true;

                                        string importString = detailInfo.codec.TrimEnd(new char[] { ',' });
                                        string[] supportCodec = importString.Split(new char[] { ',' });
                                        string exportString = detailInfo.audioCodec.TrimEnd(new char[] { ',' });
                                        string[] supportAudio = exportString.Split(new char[] { ',' });
                                        foreach (string checkCodec in supportCodec)
                                        {
                                            if (checkCodec.Contains("["))
                                            {
                                                string fText = checkCodec.Substring(0, checkCodec.IndexOf('['));
                                                string fAudio = checkCodec.Substring(checkCodec.IndexOf('[') + 1, checkCodec.IndexOf(']') - (checkCodec.IndexOf('[') + 1));
                                                if (CheckVideoCodec(fText, videoInfo))
                                                {
                                                    foreach (string checkaudio in supportAudio)
                                                    {
                                                        // A bracketed entry accepts the file when its audio
                                                        // matches some listed audio codec other than the
                                                        // bracketed one.
                                                        if (checkaudio != fAudio && CheckAudioCodec(checkaudio, videoInfo.AudioCodec))
                                                        {
                                                            // Frame rate and bitrate are capped at the entry's
                                                            // supportFrame and supportBitrate; for example, 30
                                                            // against a limit of 15 becomes 15. int.Parse throws
                                                            // if these values are not numbers.
                                                            if (item.FrameRate > int.Parse(detailInfo.supportFrame))
                                                            {
                                                                item.FrameRate = int.Parse(detailInfo.supportFrame);
                                                            }
                                                            if (item.Bitrate > 0 &&  item.Bitrate > int.Parse(detailInfo.supportBitrate))
                                                            {
                                                                item.Bitrate = int.Parse(detailInfo.supportBitrate);
                                                            }

                                                            // videoCodecs is indexed by supportCnt, the position
                                                            // of the current codec in the comma list, so the two
                                                            // lists must line up. If the file exceeds that
                                                            // codec's own size, rate and bitrate are capped
                                                            // again to that codec's limits and conversion stays
                                                            // on.
                                                            if (detailInfo.videoCodecs[supportCnt].width > 0 && detailInfo.videoCodecs[supportCnt].height > 0)
                                                            {
                                                                if (videoInfo.Width > detailInfo.videoCodecs[supportCnt].width ||
                                                                    videoInfo.Height > detailInfo.videoCodecs[supportCnt].height)
                                                                {
                                                                    if (item.FrameRate > int.Parse(detailInfo.videoCodecs[supportCnt].framerates))
                                                                    {
                                                                        item.FrameRate = int.Parse(detailInfo.videoCodecs[supportCnt].framerates);
                                                                    }
                                                                    if (item.Bitrate > 0 && item.Bitrate > int.Parse(detailInfo.videoCodecs[supportCnt].bitrates))
                                                                    {
                                                                        item.Bitrate = int.Parse(detailInfo.videoCodecs[supportCnt].bitrates);
                                                                    }
                                                                    item.isNeedConvert = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (videoInfo.Width > detailInfo.width || videoInfo.Height > detailInfo.height)
                                                            {
                                                                item.isNeedConvert = true;
                                                                break;
                                                            }
                                                            // Everything fits, so no conversion. These breaks
                                                            // leave only the audio loop, so the codec loop
                                                            // continues and a later codec entry can change the
                                                            // result again.
                                                            item.isNeedConvert = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A plain codec entry that matches runs the same
                                                // caps and size checks, then ends the codec scan at
                                                // the break below.
                                                if (CheckVideoCodec(checkCodec, videoInfo))
                                                {
                                                    if (item.FrameRate > int.Parse(detailInfo.supportFrame))
                                                    {
                                                        item.FrameRate = int.Parse(detailInfo.supportFrame);
                                                    }
                                                    if (item.Bitrate > 0 &&  item.Bitrate > int.Parse(detailInfo.supportBitrate))
                                                    {
                                                        item.Bitrate = int.Parse(detailInfo.supportBitrate);
                                                    }
                                                    if (detailInfo.videoCodecs[supportCnt].width > 0 && detailInfo.videoCodecs[supportCnt].height > 0)
                                                    {
                                                        if (videoInfo.Width > detailInfo.videoCodecs[supportCnt].width ||
                                                            videoInfo.Height > detailInfo.videoCodecs[supportCnt].height)
                                                        {
                                                            if (item.FrameRate > int.Parse(detailInfo.videoCodecs[supportCnt].framerates))
                                                            {
                                                                item.FrameRate = int.Parse(detailInfo.videoCodecs[supportCnt].framerates);
                                                            }
                                                            if (item.Bitrate > 0 && item.Bitrate > int.Parse(detailInfo.videoCodecs[supportCnt].bitrates))
                                                            {
                                                                item.Bitrate = int.Parse(detailInfo.videoCodecs[supportCnt].bitrates);
                                                            }
                                                            item.isNeedConvert = true;
                                                            break;
                                                        }
                                                    }
                                                    if (videoInfo.Width > detailInfo.width || videoInfo.Height > detailInfo.height)
                                                    {
                                                        item.isNeedConvert = true;
                                                        break;
                                                    }
                                                    // Conversion is cleared only when one listed audio
                                                    // codec matches the file; otherwise the item stays
                                                    // marked.
                                                    foreach (string checkaudio in supportAudio)
                                                    {
                                                        if (CheckAudioCodec(checkaudio, videoInfo.AudioCodec))
                                                        {
                                                            item.isNeedConvert = false;
                                                            break;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                            // Keeps the index in step with the codec list, so
                                            // videoCodecs[supportCnt] belongs to the codec being
                                            // tested.
                                            supportCnt++;
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        // None of the rules above applies, so the file is sent as
                                        // it is.
                                        item.isNeedConvert = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    // The file is larger than the entry allows, so it is converted
                                    // and the total bar gains 100 units for the conversion step.
                                    this.ui_pbXferTotal.Maximum += 100;
                                    item.isNeedConvert = true;
                                    break;
                                }
                            }
                        }
                        // No profile entry matched the extension, so the file is converted and the
                        // total bar gains 100 units.
                        if (!isFormat)
                        {
                            this.ui_pbXferTotal.Maximum += 100;
                            item.isNeedConvert = true;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Compares a profile codec name with the file's codec tag. An empty tag or name counts as
        /// compatible. Otherwise the upper-cased name must be one of the cases below, and the
        /// trimmed tag must equal one of that case's tags, ignoring case. The H.264 BP, MP and HP
        /// cases also require H264Profile to be 1, 2 and 4 respectively. Any other name gives
        /// false.
        /// </summary>
        private bool CheckVideoCodec(string profileCodec, VideoInfo videoInfo)
        {
            if (videoInfo.VideoCodec == null || videoInfo.VideoCodec == "")
                return true;
            char[] tt = {' '};
            string codec = videoInfo.VideoCodec.TrimEnd(tt);
            if (profileCodec == null || profileCodec == "" ||
                codec == null || codec == "")
                return true;
            bool ret = false;
            profileCodec = profileCodec.ToUpper();
            switch (profileCodec)
            {
                case "H.263 BP":
                case "H.263":
                case "H.263 P3":
                    if (codec.ToLower() == "s263" || codec.ToLower() == "h263")
                        ret = true;
                    break;
                case "MP4":
                case "MPEG.4":
                case "MPEG-4 SP":
                case "MPEG4 SP":
                case "MPEG4 ASP":
                    if (codec.ToLower() == "mp4v" ||
                        codec.ToLower() == "mp43" ||
                        codec.ToLower() == "mp42")
                        ret = true;
                    break;
                case "H.264":
                    if (codec.ToLower() == "h264")
                        ret = true;
                    break;
                case "H.264 BP":
                    if ((codec.ToLower() == "avc1" || codec.ToLower() == "h264") &&
                        videoInfo.H264Profile == 1)
                        ret = true;
                    break;
                case "H.264 MP":
                    if ((codec.ToLower() == "avc1" || codec.ToLower() == "h264") &&
                        videoInfo.H264Profile == 2)
                        ret = true;
                    break;
                case "H.264 HP":
                    if ((codec.ToLower() == "avc1" || codec.ToLower() == "h264") &&
                        videoInfo.H264Profile == 4)
                        ret = true;
                    break;
                case "XVID":
                    if (codec.ToLower() == "xvid")
                        ret = true;
                    break;
                case "DIVX 3.11":
                    if (codec.ToLower() == "div3")
                        ret = true;
                    break;
                case "DIVX":
                    if (codec.ToLower() == "divx" ||
                        codec.ToLower() == "div3" ||
                        codec.ToLower() == "dx50")
                        ret = true;
                    break;
                case "WMV9 SP":
                case "WMV9":
                case "WMV9 MAIN":
                    if (codec.ToLower() == "wmv3")
                        ret = true;
                    break;
                case "WMV7":
                case "WMV8":
                    if (codec.ToLower() == "wmv1" || codec.ToLower() == "wmv2")
                        ret = true;
                    break;
                case "RV30":
                    if (codec.ToLower() == "rv30")
                        ret = true;
                    break;
                case "RV40":
                    if (codec.ToLower() == "rv40")
                        ret = true;
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Compares a profile audio name with the file's audio codec description. An empty profile
        /// name passes and an empty description fails. Otherwise the description, with trailing
        /// spaces trimmed, must match exactly, case included. "Microsoft Unknown Wave Format"
        /// always passes, and unlisted names give false.
        /// </summary>
        private bool CheckAudioCodec(string profileCodec, string audioCodec)
        {
            if (profileCodec == null || profileCodec == "")
                return true;
            if (audioCodec == null || audioCodec == "")
                return false;
            
            char[] tt = { ' ' };
            audioCodec = audioCodec.TrimEnd(tt);
            if (audioCodec == "Microsoft Unknown Wave Format")
            {
                return true;
            }
            bool ret = false;
            profileCodec = profileCodec.ToUpper();
            switch (profileCodec)
            {
                case "AAC":
                case "AAC-LC":
                case "AAC+":
                case "EAAC+":
                    if (audioCodec == "MPEG4-AAC Audio")
                        ret = true;
                    break;
                case "AMR-NB":
                case "AMR-WB":
                case "AMR":
                    if (audioCodec == "AMR Audio")
                        ret = true;
                    break;
                case "WMA":
                case "WMA9 STANDARD":
                case "WMA9 STD":
                case "WMA10 STD":
                case "WMA10 PRO":
                case "WMA10 PRO+":
                    if (audioCodec == "Windows Media Audio V1 / DivX audio (WMA)" ||
                         audioCodec == "Windows Media Audio V2 V7 V8 V9 / DivX audio (WMA) / Alex AC3 Audio")
                        ret = true;
                    break;
                case "MP3":
                    if (audioCodec == "MPEG-1 Layer 3 (MP3)")
                        ret = true;
                    break;
                case "AC3":
                    if (audioCodec == "Dolby AC3 / FAST Multimedia AG DVM")
                        ret = true;
                    break;
                case "COOK":
                    if (audioCodec == "COOK Audio")
                        ret = true;
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Picks the device resolution closest to the video from a list such as "320x240;480x272;"
        /// and writes it into devInfo. For a 400x300 video, both width gaps are 80, so both entries
        /// are kept; the height gaps are 60 and 28, so the minimum is 28 and 480x272 is chosen.
        /// </summary>
        public void SearchResolution(ref DevicePhysicalInfo devInfo, string value, int nVideoWidth, int nVideoHeight)
        {
            value = value.TrimEnd(new char[] {';'});
            string[] reValus = value.Split(new char[] { ';' });
            int widthSub, heightSub;
            int min = 100000;
            int minH = 100000;

            List<string> widthChk = new List<string>();
            #region try
            try
            {
                foreach (string reValu in reValus)
                {
                    string[] widthVal = reValu.Split(new char[] {'x'});
                    widthSub = Math.Abs(nVideoWidth - int.Parse(widthVal[0]));
                    // An entry is kept whenever its gap is no larger than the smallest seen so
                    // far, so entries kept earlier may have larger gaps. That is why the last pass
                    // checks the width gap again.
                    if (widthSub <= min)
                    {
                        min = widthSub;
                        widthChk.Add(reValu);
                    }
                }
                foreach (string chkReValu in widthChk)
                {
                    string[] widthVal = chkReValu.Split(new char[] { 'x' });
                    heightSub = Math.Abs(nVideoHeight - int.Parse(widthVal[1]));
                    if (heightSub <= minH)
                    {
                        minH = heightSub;
                    }
                }
                // Takes the first kept entry that has both minimum gaps. If no entry has both,
                // devInfo is left as it was.
                foreach (string chkHValu in widthChk)
                {
                    string[] widthVal = chkHValu.Split(new char[] { 'x' });
                    if (Math.Abs(nVideoWidth - int.Parse(widthVal[0])) == min &&
                        Math.Abs(nVideoHeight - int.Parse(widthVal[1])) == minH)
                    {
                        devInfo.nLCDWidth = int.Parse(widthVal[0]);
                        devInfo.nLCDHeight = int.Parse(widthVal[1]);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any parse failure, such as an entry without "x", falls back to 320x240.
                devInfo.nLCDWidth = 320;
                devInfo.nLCDHeight = 240;
            }
            #endregion
        }
		/* --------------------------------------------------------------------------------*
		 * Convert 확인
		 --------------------------------------------------------------------------------- */
		public int GetConvertInfo(TransferItem item, ref DevicePhysicalInfo devInfo, int nVideoWidth, int nVideoHeight)
		{
			// Fills devInfo with the size, frame value and bitrate for converting item, taken from
			// per-device registry values with fallbacks. It returns the output format: 1, 2 or 3,
			// which GetTargetPath maps to .svi, .mp4 and .sdc, or -1 when no format is known. It
			// also records the chosen format, product and model under ConvertInfo.
			string strValue;

			strValue		= RegistryManager.GetData(null, "VideoFolder");
			// On first use, the video folder defaults to a folder under the Personal folder, which
			// is created and saved back to the registry.
			if(strValue == "")
			{
				strValue	= Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\My Videos\Kies";
				
				if(Directory.Exists(strValue) == false)
					Directory.CreateDirectory(strValue);

				RegistryManager.SetValue(null, "VideoFolder", strValue);
			}
           
            // Per-device settings are kept under this key, named by the destination's connection
            // id.
            string caheAbsPath = string.Format(@"\DeviceDB\{0}\Default", _dstCon.DeviceConnectionID);
            
			strValue		= RegistryManager.GetData(caheAbsPath, "VideoRes");
			if(strValue.Length > 0)
			{
                // A ";" after the first character means a list of resolutions to choose from;
                // otherwise a single "WxH" value is split and parsed.
                if (strValue.IndexOf(';') > 0)
                {
                    // Device 해상도 중 하나 선택
                    SearchResolution(ref devInfo, strValue, nVideoWidth,nVideoHeight);
                }
                else
                {

                    string [] token	= strValue.Split('x');
                    if (token[0] != null && token[0] != "")
                    {
                        devInfo.nLCDWidth = Int32.Parse(token[0]);
                        devInfo.nLCDHeight = Int32.Parse(token[1]);
                        DeviceProfileInfo devInfoAsku = _dstCon.GetDeviceProfileInfo() as DeviceProfileInfo;
                        // Unless the operator name contains one of three listed strings, each
                        // dimension is lowered to the video's own value when the video's is
                        // positive and smaller, so small videos keep their size.
                        if (devInfoAsku.Operator == null || 
                            (!devInfoAsku.Operator.ToLower().Contains("skt") && 
                            !devInfoAsku.Operator.ToLower().Contains("renlenix") && 
                            !devInfoAsku.Operator.ToLower().Contains("lgt")))
                        {
                            if (nVideoWidth > 0 && nVideoWidth < devInfo.nLCDWidth)
                            {
                                devInfo.nLCDWidth = nVideoWidth;
                            }
                            if (nVideoHeight > 0 && nVideoHeight < devInfo.nLCDHeight)
                            {
                                devInfo.nLCDHeight = nVideoHeight;
                            }
                        }
                    }
                }
			}

			// DefaultFR and DefaultBit override the frame value and bitrate; empty values keep
			// whatever devInfo already had.
			strValue		= RegistryManager.GetData(caheAbsPath, "DefaultFR");
			if(strValue.Length > 0)
				devInfo.nFrames	= Int32.Parse(strValue);
			
			strValue		= RegistryManager.GetData(caheAbsPath, "DefaultBit");
			if(strValue.Length > 0)
				devInfo.nBitrate	= Int32.Parse(strValue);

			// Video format 결정
			strValue		= RegistryManager.GetData(caheAbsPath, "ConvExt");
            // ConvExt names the output format: SVI gives 1, MP4 gives 2, SDC gives 3, and anything
            // else gives -1.
            int nType = 0;
            if (strValue == "SVI")
            {
                nType = 1;
            }
            else if (strValue == "MP4")
            {
                nType = 2;
            }
            else if (strValue == "SDC")
            {
                nType = 3;
            }
            else
            {
                nType = -1;
            }

			// Fallbacks when nothing usable was read: a size of 320x240, a frame value of 1500 and
			// a bitrate of 409600.
			if(devInfo.nLCDWidth == 0 || devInfo.nLCDHeight == 0)
			{
				devInfo.nLCDWidth	= 320;
				devInfo.nLCDHeight	= 240;
			}

			if(devInfo.nFrames == 0)
				devInfo.nFrames	= 1500;
			if(devInfo.nBitrate == 0)
				devInfo.nBitrate= 409600;

            // With no phone info elements, the size is lowered to the video's without the positive
            // check above. A video read as 0 wide therefore yields 0, and ConvertStart then
            // reports a conversion error.
            if (_dstCon != null && _dstCon.Parent.PhoneInfoHelper.PhoneInfoElements.Count <= 0)
            {
                if (nVideoWidth < devInfo.nLCDWidth)
                {
                    devInfo.nLCDWidth = nVideoWidth;
                }
                if (nVideoHeight < devInfo.nLCDHeight)
                {
                    devInfo.nLCDHeight = nVideoHeight;
                }
            }
			// RECOMMEND BITRATE : Width * Height * fps / 3 또는 최소 128Kbps
			long recommendBitrate	= (long)devInfo.nLCDWidth * devInfo.nLCDHeight * devInfo.nFrames / 3;
			// The recommended bitrate is width × height × frame value / 3, computed as a long,
			// with a floor of 128000, and it can only lower the bitrate. For example, 320 × 240 ×
			// 1500 / 3 = 38,400,000, which exceeds 409,600, so 409,600 stays.
			if(recommendBitrate < 128000)
				recommendBitrate	= 128000;

			if(recommendBitrate < devInfo.nBitrate)
			{
				devInfo.nBitrate	= (int)recommendBitrate;
                // Once the bitrate has been lowered, a smaller measured file bitrate lowers it
                // further.
                if (item.Bitrate > 0 && item.Bitrate < devInfo.nBitrate)
                {
                    devInfo.nBitrate = (int)item.Bitrate;
                }
            }
            // The frame value never exceeds the item's own FrameRate.
            if (item.FrameRate < devInfo.nFrames)
            {
                devInfo.nFrames = item.FrameRate;
            }
			// Without ConvExt, the format follows the device type: a phone gives 2, an MP3 player
			// 1 and a camera 3. Other types keep -1, and ConvertStart then sends the file
			// unconverted.
			if (nType == -1)
			{
				if(_dstCon.TypeOfDevice == ConnectedDeviceType.PHONE)
				{
					nType	= 2;
				}
				else if(_dstCon.TypeOfDevice == ConnectedDeviceType.MP3)
				{
					nType	= 1;
				}
				else if(_dstCon.TypeOfDevice == ConnectedDeviceType.CAMERA)
				{
					nType	= 3;
				}
			}

			// The raw ConvExt string is stored even when the format came from the device type.
			RegistryManager.SetValue("\\ConvertInfo", "Format", strValue);
			switch(nType)
			{
				case 1 :
					RegistryManager.SetValue("\\ConvertInfo", "ProductName", "MP3");
					break;
				case 2 :
					RegistryManager.SetValue("\\ConvertInfo", "ProductName", "Mobile");
					break;
				case 3 :
					RegistryManager.SetValue("\\ConvertInfo", "ProductName", "Camera");
					break;
			}
			RegistryManager.SetValue("\\ConvertInfo", "ModelName", _dstCon.Parent.ModelName);
			return nType;
		}

		/// <summary>
		/// Builds the converted file's path: VideoFolder, then a folder for the device that is
		/// created when absent, then the file name without its last extension, plus .svi for 1,
		/// .mp4 for 2 and .sdc otherwise. For example, "clip.avi" with mode 2 gives
		/// VideoFolder\device\clip.mp4. The name must contain a dot.
		/// </summary>
		private string GetTargetPath(string deviceName, string strFileName, int mode)
		{
			string strPath  = string.Format(@"{0}\{1}", RegistryManager.GetData(null, "VideoFolder"), deviceName);
			if(Directory.Exists(strPath) == false)
			{
				Directory.CreateDirectory(strPath);
			}

			strFileName		= strFileName.Substring(0, strFileName.LastIndexOf('.'));
			strPath			= strPath + @"\" + strFileName;
			if(mode == 1)
				strPath		+= ".svi";
			else if(mode == 2)
				strPath		+= ".mp4";
			else
				strPath		+= ".sdc";

			return strPath;
		}

		#region For Video Convert
		/// <summary>
		/// Starts the item at the head of the queue. It hooks WndProc, reads the video size and
		/// gets settings from GetConvertInfo. A non-positive size reports an error and skips the
		/// item; a format above 0 launches the converter into ConvertPath; otherwise the original
		/// file's job is begun.
		/// </summary>
		public void ConvertStart(TransferItem item)
		{
			// Converter results arrive as window messages, so the frame must already have a window
			// when this runs.
			HwndSource hwndSrc = PresentationSource.FromVisual(this.SubFrameInstance) as HwndSource;
			hwndSrc.AddHook(new HwndSourceHook(WndProc));

			DevicePhysicalInfo _devinfo = new DevicePhysicalInfo();
            VideoFileInfo fileInfo = new VideoFileInfo();
            VideoInfo info = new VideoInfo(item.FilePath);
            fileInfo.GetFileInfo(ref info, false);
            item.nVideoWidth = info.Width;
            item.nVideoHeight = info.Height;
            int nType = GetConvertInfo(item, ref _devinfo, item.nVideoWidth, item.nVideoHeight);

            // Error path: the item is settled and removed from the queue, and Start moves on to
            // the next one. If it was the last item, the batch is ended, monitoring resumed and
            // the frame closed instead.
            if (_devinfo.nLCDWidth <= 0 || _devinfo.nLCDHeight <= 0)
            {
                string message = string.Format(Res.DTR_CONVERT_ERROR, item.FileName);
                WidgetEventAgent.MessageBoxPopup(null, message, Res.CMN_Ok, Dialogs.MessageBoxOption.OK);
                if (++_count == _total)
                {
                    EndOperation();
                    CTMMonitoringFolderEventArgs resumeArgs1 = new CTMMonitoringFolderEventArgs();
                    resumeArgs1.Destination = WidgetEventDestination.Widget_ContentsManager;
                    resumeArgs1.EventName = WidgetEventName.Control_CTMMonitoringFolder;
                    resumeArgs1.IsPause = false;
                    WidgetEventAgent.CallEvent(this, resumeArgs1);
                    SubFrameInstance.PreviewClose -= new FeedbackEventHandler(OnPreviewClose);

                    SubFrameInstance.Close();

                }
                else
                {
                    ui_pbXfer.Value = 0;
                    // Resets the total bar to the settled items plus the one about to start; for
                    // example, _count 1 gives 200.
                    ui_pbXferTotal.Maximum = _count * 100 + 100;
                }
                foreach (TransferItem removeItem in _TransferItemList)
                {
                    if (removeItem.FileJob == item.FileJob)
                    {
                        _TransferItemList.Remove(removeItem);
                        break;
                    }
                }
                Start();
                return;
            }
            if (nType > 0)
            {
                item.ConvertPath = GetTargetPath(_dstCon.Parent.ModelName, item.FileName, nType);
                // 변환 중
                _currnetItem = item;
                // While converting, the file bar spans 200: 0–100 is the conversion reported by
                // WndProc, and 100–200 is the transfer reported by fileJob_ProgressChanged.
                this.ui_pbXfer.Maximum = 200;
				
                // For one named model, the size is lowered to the video's own size.
                if(_dstCon.ModelName.ToLower().Contains("m100s"))
                {
                    if (_devinfo.nLCDHeight > item.nVideoHeight)
                    {
                        _devinfo.nLCDHeight = item.nVideoHeight;
                    }
                    if (_devinfo.nLCDWidth > item.nVideoWidth)
                    {
                        _devinfo.nLCDWidth = item.nVideoWidth;
                    }
                }
                string temName = _dstCon.Parent.ModelName;
                string hintTemName = string.Empty;
                string productName = string.Empty;
                // A stored contents profile for the model may supply a replacement model name and
                // a product name; these are read through the ids shown when the profile reports
                // the item.
                ProfileAccessor pa = new ProfileAccessor();
		        CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile profile = pa.GetStoredDeviceProfile(temName, "Contents");
                if (profile != null && profile.CheckItem(196608))
                {
                    hintTemName = profile.GetPropertyValue(196643);
                    productName = profile.GetPropertyValue(196644);
                }
                if (!string.IsNullOrEmpty(hintTemName))
                {
                    temName = hintTemName;
                }
                
                // Takes a free converter slot. The id, slot plus 250, is what WndProc and the
                // cancel paths use to address this conversion.
                _intDeviceNum = VideoConverter.MCL_GetEmptyNumber();
                VideoConverter.MCL_Init(hwndSrc.Handle, null, _intDeviceNum + 250);
                if (!string.IsNullOrEmpty(productName))
                {
                    VideoConverter.MCL_SetContentsBaseModel(_intDeviceNum + 250, productName);
                }

                // The converter is given the source, the target path, the model name and the
                // device settings. Its progress and errors return through WndProc.
                VideoConverter.MCL_FileToSVI(item.FilePath, item.ConvertPath, temName, _devinfo, true, 0, _intDeviceNum + 250);
                ui_text_FileName.Text = string.Format(Res.DBR_CONVERTING, item.FileName);
                ui_text_Status.Text = string.Format("{0} ({1}/{2})", Res.CMN_Total_Progress, _count + 1, _total);
            }
            else
            {
                // No output format is known, so the original file is sent.
                item.FileJob.Begin();
            }
			
		}

		/// <summary>
		/// Handles only converter messages whose lParam equals the current converter id, marking
		/// them handled; all other messages pass through, and the result is always zero.
		/// </summary>
		public IntPtr WndProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
		{
			if (msg == WM_MCL_PROGRESS)
			{
				if (lParam.ToInt32() == _intDeviceNum + 250)
				{
					handled = true;
					// A wParam of 10000 ends the conversion step. The converter is stopped and the
					// conversion counted, then the job's source is switched to the converted file
					// and the transfer begins. Before the switch, the UI thread pauses for one
					// second.
					if (wParam.ToInt32() ==  10000)
					{
                        _convertCnt++;
                        VideoConverter.MCL_Stop(_intDeviceNum + 250, false);
                        Thread.Sleep(1000);
						_currnetItem.FileJob.SourceChange	(_currnetItem.ConvertPath);
						_currnetItem.FileJob.Begin			();
					}
					else
					{
						// Values from 0 to 99 are conversion progress. The total bar adds the
						// settled items and the finished conversions at 100 each; for example,
						// _count 1, progress 40 and _convertCnt 0 give 140.
						if (wParam.ToInt32() < 100 && wParam.ToInt32() >= 0)
						{
							ui_pbXfer.Value = wParam.ToInt32();
							if (ui_pbXfer.Value > 0 && ui_pbXfer.Value < 100)
							{
								ui_pbXferTotal.Value = (_count * 100) + ui_pbXfer.Value + (_convertCnt * 100);
							}
						}
					}
				}
			}
			else if (msg == WM_MCL_ERROR_VALUE)
			{
				// A conversion error is handled like the size error in ConvertStart: the item is
				// settled, removed from the queue, and the next one is started.
				if (lParam.ToInt32() == _intDeviceNum + 250)
				{
					handled = true;
                    VideoConverter.MCL_Stop(_intDeviceNum + 250, false);
                    string message = string.Format(Res.DTR_CONVERT_ERROR, _currnetItem.FileName);
                    WidgetEventAgent.MessageBoxPopup(null, message, Res.CMN_Ok, Dialogs.MessageBoxOption.OK);
                    if (++_count == _total)
                    {
                        EndOperation();
                        CTMMonitoringFolderEventArgs resumeArgs = new CTMMonitoringFolderEventArgs();
                        resumeArgs.Destination = WidgetEventDestination.Widget_ContentsManager;
                        resumeArgs.EventName = WidgetEventName.Control_CTMMonitoringFolder;
                        resumeArgs.IsPause = false;
                        WidgetEventAgent.CallEvent(this, resumeArgs);
                        SubFrameInstance.PreviewClose -= new FeedbackEventHandler(OnPreviewClose);
                        
                        SubFrameInstance.Close();
                        
                    }
                    else
                    {
                        ui_pbXfer.Value = 0;
                        ui_pbXferTotal.Maximum = _count * 100 + 100;
                    }
                    foreach (TransferItem item in _TransferItemList)
                    {
                        if (item.FileJob == _currnetItem.FileJob)
                        {
                            _TransferItemList.Remove(item);
                            break;
                        }
                    }
                    Start();
				}
			}
			return IntPtr.Zero;
		}

		#endregion

		#region Event Handle
        /// <summary>
        /// Begins only the first queued item, either sending it directly with the destination
        /// marked busy or converting it first. An empty queue does nothing. Each item's end calls
        /// Start again for the next one.
        /// </summary>
        public void Start()
        {
            ui_pbXfer.Maximum = 100;
            foreach (TransferItem item in _TransferItemList)
            {
                if (item.isNeedConvert == false)
                {
                    if (_dstCon != null)
                    {
                        _dstCon.StartOperation(DeviceConnectionOperation.Transfer);
                    }
                    item.FileJob.Begin();
                    break;
                }
                else
                {
                    ConvertStart(item);
                    break;
                }
            }
        }
		/// <summary>
		/// Handles the end of each job. The destination's transfer mark is released first, and a
		/// cancelled job or cancelled batch stops there. Otherwise the result is tallied and _count
		/// rises; then either the batch is wrapped up or the finished item is removed and Start is
		/// posted for the next one.
		/// </summary>
		private void fileJob_JobEnd(object sender, JobEndEventArgs e)
		{
            if (_dstCon != null)
            {
                _dstCon.EndOperation(DeviceConnectionOperation.Transfer);
            }

            if (e.JobInfo.State == JobState.Canceled || _IsCanceled == true)
            {
                return;
            }
			_jobError = e.JobInfo.Error;
			TransferItem txItem = null;
            // FileExist counts as a success.
            if (e.JobInfo.Error == JobError.None ||
                e.JobInfo.Error == JobError.FileExist)
            {
                if (e.JobInfo.State != JobState.Canceled)
                {
                    foreach (TransferItem item in _TransferItemList)
                    {
                        if (item.FileJob == (IFileJob_)sender)
                        {
                            // The sent file's full path is registered in the library table that
                            // matches its media type. The cast requires the job to be a FileJob_.
                            string str = ((FileJob_)item.FileJob).TargetPath +
                                            @"\" + item.FileName;
                            // MediaType is a flag set, tested in the order audio, video, then
                            // photo.
                            if (((int)item.MediaType & (int)EMediaType.MT_AUDIO) > 0)
                            {
                                DBManager.Instance.MakeManaged(DBManager._tableEnum.TableMusic, str, true);
                                _musicCnt++;
                            }
                            else if (((int)item.MediaType & (int)EMediaType.MT_VIDEO) > 0)
                            {
                                DBManager.Instance.MakeManaged(DBManager._tableEnum.TableVideo, str, true);
                                _videoCnt++;
                            }
                            else if (((int)item.MediaType & (int)EMediaType.MT_PHOTO) > 0)
                            {
                                DBManager.Instance.MakeManaged(DBManager._tableEnum.TablePhoto, str, true);
                                _photoCnt++;
                            }
                            else
                            {
                                _etcCnt++;
                            }

                            txItem = item;
                            _transferCompleteList.Add(item.FileName);
                            break;
                        }
                    }
                }
            }
            else if (e.JobInfo.Error == JobError.NotEnoughMemory)
            {
                // Out of space: once something has succeeded, the message includes the number of
                // items still queued. The batch is then cancelled through the cancel button
                // handler, while this item is still counted below.
                string errMessage = null;
                if (_transferCompleteList.Count > 0)
                {
                    errMessage = string.Format(Res.CMN_NotEnoughDiskSpace2, _TransferItemList.Count);
                }
                else
                {
                    errMessage = Res.CMN_NotEnoughDiskSpace1;
                }
                WidgetEventAgent.MessageBoxPopup(this, Dialogs.TypedMessagePanel.MessageType.ERROR, errMessage, Res.CMN_Error, Dialogs.MessageBoxOption.OK);
                CTMMonitoringFolderEventArgs resumeArgs1 = new CTMMonitoringFolderEventArgs();
                resumeArgs1.Destination = WidgetEventDestination.Widget_ContentsManager;
                resumeArgs1.EventName = WidgetEventName.Control_CTMMonitoringFolder;
                resumeArgs1.IsPause = false;
                WidgetEventAgent.CallEvent(this, resumeArgs1);

                SubFrameInstance.PreviewClose -= new FeedbackEventHandler(OnPreviewClose);
                this.ui_btnCancel_Click(this, null);
            }
            else
            {
                if (e.JobInfo.State != JobState.Canceled)
                {
                    _errCount++;
                }
                // Other errors are counted, and the item is found so it can be removed below.
                txItem = _TransferItemList.FirstOrDefault(item => item.FileJob == (IFileJob_)sender);
            }
            // The last item has settled. The queue is emptied, monitoring resumed, the disconnect
            // watches dropped and the total bar filled. Errors are reported outside the
            // my-computer view, and the frame is closed after a delay.
            if (++_count == _total)
            {
                _TransferItemList.Clear();
                CTMMonitoringFolderEventArgs resumeArgs1 = new CTMMonitoringFolderEventArgs();
                resumeArgs1.Destination = WidgetEventDestination.Widget_ContentsManager;
                resumeArgs1.EventName = WidgetEventName.Control_CTMMonitoringFolder;
                resumeArgs1.IsPause = false;
                WidgetEventAgent.CallEvent(this, resumeArgs1);
                SubFrameInstance.PreviewClose -= new FeedbackEventHandler(OnPreviewClose);

                if (_srcCon != null)
                {
                    _srcCon.OpenStateEvent -= Con_OpenStateEvent;
                }
                if (_dstCon != null)
                {
                    _dstCon.OpenStateEvent -= Con_OpenStateEvent;
                }

                // Settled items plus conversions, at 100 each. For example, 3 files with 1
                // conversion give 400, which matches a maximum of 300 plus the 100 added for that
                // conversion.
                ui_pbXferTotal.Value = (_count * 100) + (_convertCnt * 100);

                if (_errCount > 0 && IsMyComputer == false)
                {
                    ErrorPopup();
                }

                if (e.JobInfo.State != JobState.Canceled)
                {
                    EndOperation();

                    // Closing is posted to the dispatcher and skipped if the control has already
                    // unloaded.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            if (this.IsLoaded)
                            {
                                DelayClose();
                            }
                        }));
                }
            }
            else
            {
                // More items remain. The file bar is reset, the finished item is removed, and
                // Start is posted so the next item begins after this handler returns.
                ui_pbXfer.Value = 0;
                ui_pbXferTotal.Value = (_count * 100) + (_convertCnt * 100);
                if (e.JobInfo.State != JobState.Canceled)
                {
                    _TransferItemList.Remove(txItem);
                    _currnetItem = null;
                    DispatcherDelegateEx queueUpdateDisplayEx = Start;
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, queueUpdateDisplayEx);
                }
            }
		}
        
        /// <summary>
        /// Delegate type used to post Start to the dispatcher.
        /// </summary>
        private delegate void DispatcherDelegateEx();
        /// <summary>
        /// Runs on the dispatcher thread and blocks it for half a second. It then drops the
        /// destination watch and, at ApplicationIdle, closes the frame and shows the result.
        /// </summary>
        private void DelayClose()
        {
            Thread.Sleep(500);
            if (_dstCon != null)
            {
                _dstCon.OpenStateEvent -= Con_OpenStateEvent;
            }
            Application.Current.Dispatcher.BeginInvoke(
				System.Windows.Threading.DispatcherPriority.ApplicationIdle,
				new Action(() =>
				{
					SubFrameInstance.Close();
					PopupTransferResult(false);
				}));
        }
		/// <summary>
		/// Shows the active file's name and its position, settled count plus one out of total, then
		/// maps Current / Max * 100 onto the bars. A file maximum of 200 means a conversion came
		/// first, so transfer progress is shifted up by 100 and only the part above 100 is added to
		/// the total bar.
		/// </summary>
		private void fileJob_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			foreach (TransferItem item in _TransferItemList)
			{
				if (item.FileJob == (IFileJob_)sender)
				{
					ui_text_FileName.Text = item.FileName;
                    ui_text_Status.Text = string.Format("{0} ({1}/{2})", Res.CMN_Total_Progress, _count + 1, _total);
					break;
				}
			}

            if (ui_pbXfer.Maximum == 200)
            {
                ui_pbXfer.Value = e.JobInfo.Current / e.JobInfo.Max * 100 + 100;
                if (ui_pbXfer.Value > 100)
                {
                    ui_pbXferTotal.Value = (_count * 100) + ui_pbXfer.Value - 100 + (_convertCnt * 100);
                }
            }
            else
            {
                ui_pbXfer.Value = e.JobInfo.Current / e.JobInfo.Max * 100;
                if (ui_pbXfer.Value > 0)
                {
                    ui_pbXferTotal.Value = (_count * 100) + ui_pbXfer.Value + (_convertCnt * 100);
                }
            }
            OBRARENLogger.OutputDebugString(string.Format("current Value = {0}, total Value = {1}", ui_pbXfer.Value, ui_pbXferTotal.Value));
		}
        /// <summary>
        /// Builds the failure summary. The message depends on the last job's error and includes the
        /// succeeded, total and failed counts where its format takes them; when every item failed,
        /// a not-supported message is used instead.
        /// </summary>
        private void ErrorPopup()
        {
            string errIdString;
            if (_jobError == JobError.NotEnoughMemory)
            {
                errIdString = string.Format(Res.DTR_TRANSFER_NOTENOUGHMEMEORY, _total - _errCount, _total, _errCount);
            }
            else if (_jobError == JobError.Protected)
            {
                errIdString = string.Format(Res.DTR_TRANSFER_PROTECTED, _total - _errCount, _total, _errCount);
            }
            else if (_jobError == JobError.PathNotFound)
            {
                errIdString = string.Format(Res.DTR_TRANSFER_PATHNOTFOUND);
            }
            else if (_errCount == _total)
            {
                errIdString = Res.DTR_NOT_SUPPORT_FILES;
            }
            else
            {
                errIdString = string.Format(Res.DTR_TRANSFER_RESULT, _total - _errCount, _total, _errCount);
            }
            if (_dstCon != null)
            {
                // If the destination reports zero free space, a disconnect warning naming the
                // device is posted instead of the summary.
                if (FileService_.GetDriveFreeSpace(_dstCon, (uint)_dstCon.HarewareIndex) == 0)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                    {
                        string devName = null;
                        if (_dstCon != null)
                        {
                            devName = _dstCon.DeviceDisplayName;
                        }
                        else if (_srcCon != null)
                        {
                            devName = _srcCon.DeviceDisplayName;
                        }
                        else
                        {
                            devName = "";
                        }
                        string message = string.Format(Res.DTR_ACCIDENT_DISCONNECT + "\r\n" + Res.DTR_TRANSFER_INTERRUPT, devName);
                        WidgetEventAgent.MessageBoxPopup(null, Dialogs.TypedMessagePanel.MessageType.WARNING,
                            message, devName, Dialogs.MessageBoxOption.OK);
                    }));
                }
                else
                {
                    WidgetEventAgent.MessageBoxPopup(Owner,
                    errIdString, _dstCon.DeviceDisplayName, Dialogs.MessageBoxOption.OK);
                }
            }
            else
            {
                // Without a destination connection, the summary is titled with the My Computer
                // string.
                WidgetEventAgent.MessageBoxPopup(Owner,
                    errIdString, Res.SBR_MyComputer, Dialogs.MessageBoxOption.OK);
            }
        }
		#endregion
	}
}
