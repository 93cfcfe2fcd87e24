/*
 * Encodes a list of video files one at a time through the native VideoConverter, showing progress
 * through the plugin host's progress manager. EncodingStart copies the caller's settings into
 * _EncodingInfo, checks disk space for the first file, registers the task and calls StartEncoding.
 * StartEncoding starts the head of _SourceList and removes it from the list. The converter reports
 * back by window messages that WndProc hooks on the main window; on a finish or error message it
 * stops the converter and either starts the next file or completes the task. When a plugin with a
 * BAT action ID is set, each outcome is also reported through EndBATTestEvent.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.IO;
using System.Text;
using System.Threading;
using Kies.Common.MediaPlay.Video;
using Kies.Common.Metadata;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

using Kies.Interface.Multimedia;


namespace Kies.Common.MediaPlay
{
    public class VideoEncoderManager : IVideoEncoder
    {
        /// <summary>
        /// Progress message posted by the converter, at offset 0xD0 above WM_USER (0x0400); wParam
        /// carries a percentage or the finished code, and lParam the handle index.
        /// </summary>
        private const int WM_MCL_PROGRESS = 0x0400 + 0xD0;
        /// <summary>
        /// Error message, numbered directly after the progress message.
        /// </summary>
        private const int WM_MCL_ERROR_VALUE = WM_MCL_PROGRESS + 1;

        /// <summary>
        /// Filled field by field in EncodingStart and passed to the converter with every file;
        /// GetEncodingTargetPath also reads szMediaFormat from it for the extension, and
        /// CheckAvailableSpace reads the bitrates.
        /// </summary>
        private DevicePhysicalInfo _EncodingInfo;
        /// <summary>
        /// Holds the caller's list itself, used as a queue: StartEncoding removes the head once its
        /// conversion has started, so Count is the number of files not yet started.
        /// </summary>
        private List<String> _SourceList;
        /// <summary>
        /// Set just before the first StartEncoding; cleared by the Aborted and Completed handlers.
        /// </summary>
        private bool _isEncodingState = false;

        public bool IsEncodingState
        {
            get { return _isEncodingState; }
        }

        /// <summary>
        /// Raised only when a plugin with a non-empty BatActionID was set through
        /// SetDefaultBATSetting and a handler is attached.
        /// </summary>
        public event Action<ActionResponse> EndBATTestEvent;

        /// <summary>
        /// Passed to MCL_Init and MCL_ConvertVideo, and to MCL_Stop when the user aborts.
        /// </summary>
        private int _deviceNum = 0;
        private string _modelName = string.Empty;
        private uint _playTime = 0;
        private string _destFolder = string.Empty;
        private ITaskProvider _encodingTaskProvider = null;
        private IPluginHost _plugInHost;
        private IPlugin _plugIn = null;//for BAT test
        /// <summary>
        /// Main window handle: the converter is initialised with it, so its messages arrive at the
        /// WndProc hook added in the constructor.
        /// </summary>
        private IntPtr _wndPtr;

        /// <summary>
        /// Captured from the list count before any removal, so it stays the denominator for
        /// progress and notifications.
        /// </summary>
        private int _totalFileNum = 0;
        /// <summary>
        /// Zero-based index of the file now being encoded; WndProc increments it before starting
        /// the next one.
        /// </summary>
        private int _encodingFileNum = 0;
        /// <summary>
        /// Sum of source file lengths, added only in BAT mode and reported as TotalValidFileSize.
        /// </summary>
        private long _encodedFileSize = 0;
        private bool _isSaveSelectedFolder = false;

        /// <summary>
        /// Needs Application.Current.MainWindow with a created handle; if FromHwnd finds no source,
        /// no hook is added and the converter's messages are never handled.
        /// </summary>
        public VideoEncoderManager(IPluginHost pluginHost)
        {
            this._plugInHost = pluginHost;
            _encodingTaskProvider = new TaskProvider();
            _encodingTaskProvider.Aborted += EncodingTaskProvider_Aborted;
            _encodingTaskProvider.Completed += EncodingTaskProvider_Completed;
            _encodingTaskProvider.Title = Res.MSG_IsVideoEncoding;

            _wndPtr = new WindowInteropHelper(Application.Current.MainWindow).Handle;
            HwndSource source = HwndSource.FromHwnd(_wndPtr);
            if (source != null)
            {
                source.AddHook(new HwndSourceHook(this.WndProc));
            }
        }

        /// <summary>
        /// SourcePaths must hold at least one path, because index 0 is read without a check.
        /// PlayTime is passed to the converter directly, and EncodingInfo.PlayTime goes into the
        /// struct.
        /// </summary>
        public virtual void EncodingStart(List<string> SourcePaths, string DestFolder, string ModelName, uint PlayTime, int DeviceNum, VideoEncodingInfo EncodingInfo, bool isSaveSelectedFolder)
        {
            _deviceNum = DeviceNum;
            _modelName = ModelName;
            _playTime = PlayTime;
            _destFolder = DestFolder;
            _SourceList = SourcePaths;
            _isSaveSelectedFolder = isSaveSelectedFolder;
            _encodingFileNum = 0;

            _EncodingInfo.uVID = EncodingInfo.VenderID;
            _EncodingInfo.uPID = EncodingInfo.ProductID;
            _EncodingInfo.tszEncFlag = EncodingInfo.EncFlag;      // [string] encoding-flag => DRM
            _EncodingInfo.tszModelCode = EncodingInfo.ModelCode;    // [string] model code
            _EncodingInfo.szSerial = EncodingInfo.DeviceSerialNumber;     // [string] device serial numer
            _EncodingInfo.szLicensePath = EncodingInfo.LicensePath;	  // [string] license path
            _EncodingInfo.szDateBegin = EncodingInfo.DateBegin;       // [string] license start date
            _EncodingInfo.szDateEnd = EncodingInfo.DateEnd;         // [string] license end date
            _EncodingInfo.szDateToday = EncodingInfo.DateToday;       // [string] current date
            _EncodingInfo.szDrive = EncodingInfo.DriveChar;

            _EncodingInfo.szMediaFormat = EncodingInfo.MediaFormat;	// [string] media format(MP4 or 3GP)
            _EncodingInfo.nDeviceType = EncodingInfo.DeviceType;       // Device Type. Phone == 1 or Tablet == 2
            _EncodingInfo.bRotate = EncodingInfo.IsRotate;          // Enable rotation (0-off, 1-on)

            _EncodingInfo.bUseCation = EncodingInfo.IsCaption;       // Use caption. 1 means enable, 0 means disable.
            _EncodingInfo.dwPlayTime = EncodingInfo.PlayTime;        // Play time [sec]. If <= 0, encode all.

            _EncodingInfo.nAudioBitrates = EncodingInfo.AudioBitrate;   // Audio stream bitratesAudioBitrates
            _EncodingInfo.nAudioChannel = EncodingInfo.AudioChannel;    // Sampling rates
            _EncodingInfo.nAudioSamplingRate = EncodingInfo.AudioSamplingRate;	// Sampling rates
            _EncodingInfo.nFrames = EncodingInfo.Frames;    // frames per a second
            _EncodingInfo.nKeyInterval = EncodingInfo.KeyInterval;      // Keyframe Interval
            _EncodingInfo.nLCDHeight = EncodingInfo.Height;     // LCD height
            _EncodingInfo.nLCDWidth = EncodingInfo.Width;      // LCD width
            _EncodingInfo.nVideoBitrate = EncodingInfo.VideoBitrate;   // Video stream bitrates
            _EncodingInfo.szAudioCodec = EncodingInfo.AudioCodec;  // Audio stream code 0(aac),1(amr-wb),2(mp3), 4(audio/vnd.wave)
            _EncodingInfo.szVideoCodec = EncodingInfo.VideoCodec;  // Video stream code 0(mp4v),1(avc1),2(h263), 4(video/x-ms-wmv)

            _EncodingInfo.bMDGMode = false; //Don`t use MDG

            // Taken before StartEncoding removes any entry.
            this._totalFileNum = _SourceList.Count;

            //BAT Flow
            if (this._plugIn != null && !string.IsNullOrEmpty(this._plugIn.BatActionID) && EndBATTestEvent != null)
            {
                // In BAT mode only the first path is checked for existence; a missing file ends
                // the run with FileNotFound before the task is registered.
                if (!System.IO.File.Exists(_SourceList[0].ToString()))
                {
                    ActionResponse arEncoding = new ActionResponse();
                    arEncoding.Parameter.ErrorCode = BATErrorCode.FileNotFound;
                    EndBATTestEvent(arEncoding);
                    return;
                }
            }

            // Registered before the space check, so the failure branch below must both complete
            // and deregister the task.
            _plugInHost.ProgressManager.RegisterTask(_encodingTaskProvider);

            // Only the first file is checked here; WndProc checks each later file just before it
            // starts.
            if (!CheckAvailableSpace(this._SourceList[0].ToString()))
            {
                KiesMessageBox.Show(Res.MSG_NotEnoughPCSpace, Res.MNU_Notice);
                this._encodingTaskProvider.Title = Res.MSG_EncodingCanceledInfo;
                this._encodingTaskProvider.Complete();
                _plugInHost.ProgressManager.DeRegisterTask(_encodingTaskProvider);
                //BAT Flow
                if (this._plugIn != null && !string.IsNullOrEmpty(this._plugIn.BatActionID) && EndBATTestEvent != null)
                {
                    ActionResponse arEncoding = new ActionResponse();
                    arEncoding.Parameter.ErrorCode = BATErrorCode.CannotWriteFile;
                    EndBATTestEvent(arEncoding);
                }
                return;
            }

            _isEncodingState = true;
            StartEncoding();
        }

        public void SetDefaultBATSetting(IPlugin plugIn)
        {
            _plugIn = plugIn;
        }

        /// <summary>
        /// Starts converting the head of the list; completion comes back through WndProc, not from
        /// this call. If an exception occurs before MCL_ConvertVideo returns, the task is completed
        /// as cancelled. If it occurs afterward, it is swallowed and the running conversion goes
        /// on.
        /// </summary>
        private void StartEncoding()
        {
            bool conversionStarted = false;
            try
            {
                // Throws when the source path lacks a backslash or a dot, which lands in the catch
                // below and cancels the task.
                string targetPath = GetEncodingTargetPath(this._destFolder, this._SourceList[0].ToString());
                VideoConverter.MCL_Init(_wndPtr, null, this._deviceNum);
                VideoConverter.MCL_ConvertVideo(this._SourceList[0].ToString(), targetPath, this._modelName, this._playTime, this._deviceNum, this._EncodingInfo);
                conversionStarted = true;
                //BAT Flow
                if (this._plugIn != null && !string.IsNullOrEmpty(this._plugIn.BatActionID))
                {
                    // BAT size counts the source file's length, not the encoded output.
                    FileStream fs = File.OpenRead(this._SourceList[0].ToString());
                    _encodedFileSize += fs.Length;
                    fs.Close();
                }
                // Removed only after the conversion started, so WndProc's Count check sees exactly
                // the files still waiting.
                this._SourceList.RemoveAt(0);
                if (this._plugInHost != null && this._plugInHost.CRMManager != null)
                {
                    _plugInHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.VideoEncoding, _modelName, true);
                }
            }
            catch(Exception)
            {
                if (!conversionStarted)
                {
                    this._encodingTaskProvider.Title = Res.MSG_EncodingCanceledInfo;
                    this._encodingTaskProvider.Complete();
                }
            }
        }

        /// <summary>
        /// Handles the converter's messages only for handle index 1000 in lParam. wParam 10000
        /// means the current file finished; 0 to 99 is its percentage. Messages of other kinds are
        /// not marked handled.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int message, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (message == WM_MCL_PROGRESS || message == WM_MCL_ERROR_VALUE)
            {
                int nDeviceIndex = lParam.ToInt32();
                if (message == WM_MCL_PROGRESS && nDeviceIndex == 1000 /* ENC_HANDLE_INDEX */)
                {
                    if (wParam.ToInt32() == 10000/* WPARAM::ENCODER_OKAY */)    //is Stopped? exit!
                    {
                        // Stop MCL_Encoder succsess
                        VideoConverter.MCL_Stop(lParam.ToInt32(), false);
                        // Blocks the UI thread for one second before the next file starts or the
                        // task is completed.
                        System.Threading.Thread.Sleep(1000);
                        if (this._SourceList.Count > 0)
                        {
                            // Incremented before the space check, so the notification and BAT
                            // count include the file that just finished.
                            _encodingFileNum++;
                            // On failure, every remaining file is skipped and the run ends as
                            // cancelled.
                            if (!CheckAvailableSpace(this._SourceList[0].ToString()))
                            {
                                ConversionNotification cn = new ConversionNotification();
                                cn.DataContext = new ConversionNotificationVM(Res.MSG_NoEnoughPCSpaceInEncoding, Res.MSG_EncodingCanceledInfo1, this._encodingFileNum, this._totalFileNum, this._destFolder);
                                KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, cn, Res.MNU_Notice);
                                this._encodingTaskProvider.Title = Res.MSG_EncodingCanceledInfo;
                                this._encodingTaskProvider.Complete();
                                //BAT Flow
                                if (this._plugIn != null && !string.IsNullOrEmpty(this._plugIn.BatActionID) && EndBATTestEvent != null)
                                {
                                    ActionResponse arEncoding = new ActionResponse();
                                    arEncoding.Parameter.ErrorCode = BATErrorCode.CannotWriteFile;
                                    arEncoding.Parameter.ValidFileCount = this._encodingFileNum;
                                    arEncoding.Parameter.TotalValidFileSize = _encodedFileSize;
                                    EndBATTestEvent(arEncoding);
                                }
                                return IntPtr.Zero;
                            }

                            StartEncoding();
                        }
                        else
                        {
                            this._encodingTaskProvider.Title = Res.MSG_IsVideoEncodingEnded;
                            this._encodingTaskProvider.Complete();
                            //BAT Flow
                            if (this._plugIn != null && !string.IsNullOrEmpty(this._plugIn.BatActionID) && EndBATTestEvent != null)
                            {
                                ActionResponse arEncoding = new ActionResponse();
                                arEncoding.Parameter.ErrorCode = BATErrorCode.Success;
                                // Adds one because the index is zero-based: with three files the
                                // last finishes at index 2, so the count is 3.
                                arEncoding.Parameter.ValidFileCount = this._encodingFileNum + 1;
                                arEncoding.Parameter.TotalValidFileSize = _encodedFileSize;
                                EndBATTestEvent(arEncoding);
                            }
                        }
                    }
                    else if (wParam.ToInt32() >= 0 && wParam.ToInt32() < 100)
                    {
                        // Title shows the one-based file number, e.g. "(2/3)" while index 1 is
                        // encoding.
                        this._encodingTaskProvider.Title = Res.MSG_IsVideoEncoding + "(" + (this._encodingFileNum + 1).ToString() + "/" + this._totalFileNum.ToString() + ")"; ;
                        // Overall percentage with integer division: three files, second file
                        // (index 1) at 40% gives (40 + 100) / 3 = 46.
                        this._encodingTaskProvider.Current = (wParam.ToInt32() + _encodingFileNum * 100) / _totalFileNum;
                    }
                }
                else if (message == WM_MCL_ERROR_VALUE && nDeviceIndex == 1000)
                {
                    // Stop MCL_Encoder
                    VideoConverter.MCL_Stop(lParam.ToInt32(), false);
                    System.Threading.Thread.Sleep(1000);
                    // No file is left, so the run ends; in BAT mode it is reported as
                    // CannotWriteFile even if earlier files succeeded.
                    if (this._SourceList.Count > 0)
                    {
                        _encodingFileNum++;
                        StartEncoding();
                    }
                    else
                    {
                        this._encodingTaskProvider.Title = Res.MSG_IsVideoEncodingEnded;
                        this._encodingTaskProvider.Complete();
                        //BAT Flow
                        if (this._plugIn != null && !string.IsNullOrEmpty(this._plugIn.BatActionID) && EndBATTestEvent != null)
                        {
                            ActionResponse arEncoding = new ActionResponse();
                            arEncoding.Parameter.ErrorCode = BATErrorCode.CannotWriteFile;
                            arEncoding.Parameter.ValidFileCount = this._encodingFileNum + 1;
                            arEncoding.Parameter.TotalValidFileSize = _encodedFileSize;
                            EndBATTestEvent(arEncoding);
                        }
                    }
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Runs when the user aborts the progress task: stops the converter for _deviceNum with
        /// true, waits one second, marks the task cancelled and shows how many of the total files
        /// were reached.
        /// </summary>
        void EncodingTaskProvider_Aborted(ITaskProvider obj)
        {
            VideoConverter.MCL_Stop(this._deviceNum, true);
            System.Threading.Thread.Sleep(1000);
            _isEncodingState = false;
            this._encodingTaskProvider.Title = Res.MSG_EncodingCanceledInfo;
            this._encodingTaskProvider.Complete();

            ConversionNotification cn = new ConversionNotification();
            cn.DataContext = new ConversionNotificationVM(Res.MSG_EncodingCanceledInfo, Res.MSG_EncodingCanceledInfo1, this._encodingFileNum, this._totalFileNum, this._destFolder);
            KiesPopupFrame.Show(Application.Current.MainWindow, cn, Res.MNU_Notice);
        }

        /// <summary>
        /// Ends every run: clears the encoding flag and removes the task from the progress manager.
        /// </summary>
        void EncodingTaskProvider_Completed(ITaskProvider obj)
        {
            _isEncodingState = false;
            _plugInHost.ProgressManager.DeRegisterTask(_encodingTaskProvider);
        }

        /// <summary>
        /// Builds the output path from the source file name without its extension, plus the
        /// lower-cased media format. For "C:\v\clip.avi" with format "MP4" and a selected folder
        /// "D:\out\", the result is "D:\out\clip.mp4". The default-folder and source-folder
        /// branches try once more with "_" and Res.MNU_Copy when the first name exists. The
        /// selected-folder branch does not check for an existing file.
        /// </summary>
        private string GetEncodingTargetPath(String targetFolder, String sourcePath)
        {
            string targetPath = String.Empty;
            string targetFileName = sourcePath;
            // Keeps the text after the last backslash; LastIndexOf returns -1 without one, and
            // Substring then throws.
            targetFileName = targetFileName.Substring(targetFileName.LastIndexOf('\\'), targetFileName.Length - targetFileName.LastIndexOf('\\')).TrimStart(new char[] { '\\' });
            // Drops everything from the last dot, so "a.b.avi" becomes "a.b".
            targetFileName = targetFileName.Substring(0, targetFileName.LastIndexOf('.'));

            if (_isSaveSelectedFolder)
            {
                targetPath = targetFolder.TrimEnd(new char[] { '\\' }) + "\\" + targetFileName + "." + this._EncodingInfo.szMediaFormat.ToLowerInvariant();
            }
            else if (!String.IsNullOrEmpty(_plugInHost.EnvironVar.DefaultFolder))
            {
                targetPath = _plugInHost.EnvironVar.DefaultFolder.TrimEnd(new char[] { '\\' }) + "\\" + targetFileName + "." + this._EncodingInfo.szMediaFormat.ToLowerInvariant();
                if (File.Exists(targetPath))
                {
                    targetPath = _plugInHost.EnvironVar.DefaultFolder.TrimEnd(new char[] { '\\' }) + "\\" + targetFileName + "_" + Res.MNU_Copy + "." + this._EncodingInfo.szMediaFormat.ToLowerInvariant();
                }
            }
            else
            {
                // Without a selected or default folder, the output goes next to the source file.
                targetPath = sourcePath.Substring(0, sourcePath.LastIndexOf('\\')).TrimEnd(new char[] { '\\' }) + "\\" + targetFileName + "." + this._EncodingInfo.szMediaFormat.ToLowerInvariant();
                if (File.Exists(targetPath))
                {
                    targetPath = sourcePath.Substring(0, sourcePath.LastIndexOf('\\')).TrimEnd(new char[] { '\\' }) + "\\" + targetFileName + "_" + Res.MNU_Copy + "." + this._EncodingInfo.szMediaFormat.ToLowerInvariant();
                }
            }
            return targetPath;
        }

        /// <summary>
        /// Estimates the output size from the bitrates and the source play length, then compares it
        /// with free space on the destination drive. With video 1000000, audio 128000 and
        /// PlayLength 60, the estimate is 1128000 × 60 / 8 = 8460000. Always measures _destFolder's
        /// drive, whatever folder GetEncodingTargetPath picks.
        /// </summary>
        private bool CheckAvailableSpace(string filePath)
        {
            // GetFileInfo fills PlayLength on vInfoManager, which is passed by ref.
            VideoInfo vInfoManager = new VideoInfo(filePath);
            VideoFileInfo vInfo = new VideoFileInfo();
            vInfo.GetFileInfo(ref vInfoManager, false, false);

            long estimateFileSize = (long)(((_EncodingInfo.nVideoBitrate + this._EncodingInfo.nAudioBitrates) * vInfoManager.PlayLength) / 8.0);
            DriveInfo driveInfo;

            // Builds the drive root: "D:" becomes "D:\", and longer paths keep their first three
            // characters, such as "D:\".
            if (_destFolder.Length < 3)
                driveInfo = new DriveInfo(_destFolder + "\\");
            else
                driveInfo = new DriveInfo(_destFolder.Substring(0, 3));

            try
            {
                if (driveInfo != null)
                {
                    // Fails when under 1 KB is free or when the estimate exceeds the free space.
                    if (driveInfo.AvailableFreeSpace < 1 * 1024 || estimateFileSize > driveInfo.AvailableFreeSpace)
                        return false;
                }
            }
            catch (IOException)
            {
                // A drive that cannot be queried, such as one that is not ready, counts as not
                // enough space.
                return false;
            }

            return true;
        }
    }
}
