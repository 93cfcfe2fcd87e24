/*
 * Tracks a list of files being sent to or from one connected device and decides for each video
 * whether it can be copied as is or must first be converted. Conversions run one at a time before
 * each file is handed to its transfer job. Items live in dataSource, which the list box shows, and
 * _CurrentConvertingItem marks the single conversion in progress; ConvertStart, ConvertMovie,
 * ChangeTask and CancelConvert pass that role from one waiting item to the next. The progress-bar
 * maximum and the error and removal counters grow as items are added or dropped, and CloseWindow
 * resets them all together. CompleteTransferItem and CancelAllItems therefore take their per-kind
 * counts before closing and then pass them to the parent control to open its device browser.
 * ParentFrame has to be assigned before the window loads, because the Loaded handler attaches to
 * its events straight away.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.Media.MetaData;
using CalleVex.Common.VideoConverter;
#endregion

namespace CalleVex.UI.Controls
{
    public partial class DataTransferWindow
    {
        #region Member Variables

        /// <summary>
        /// given from device icon
        /// </summary>
        private DeviceIconCtrl.VisibleDevicePropertyDelegate callback;

        /// <summary>
        /// all data on this window
        /// </summary>
        public ObservableCollection<DataTransferItem> dataSource = new ObservableCollection<DataTransferItem>();

        /// <summary>
        /// manager of media files
        /// </summary>
        public MediaFileManager _FileManager = new MediaFileManager();

        /// <summary>
        /// completed tartget id list
        /// </summary>
        public List<string> _TransferCompleteList = new List<string>();

        // calculation 
        private int _remainTransferTime;
        /// <summary>
        /// Seconds of conversion still expected. It is added to the transfer estimate to form
        /// _RemainTime, and while it is positive ReloadRemainTime puts a 10-second floor under a
        /// zero transfer estimate.
        /// </summary>
        public int _remainConvertTime;
        public double _transferRateCount = 0;
        /// <summary>
        /// One storyboard shared by every hover-scrolled text block. Its children are cleared on
        /// each hover, so at most one animation runs in it.
        /// </summary>
        private Storyboard _contentStoryBoard = new Storyboard();
        /// <summary>
        /// A single animation that is re-targeted by name to whichever text block the mouse enters,
        /// so only the most recently hovered block scrolls.
        /// </summary>
        private readonly DoubleAnimation _titleAnimation = new DoubleAnimation();
        public double _trasnferRate_Avg = 0;
        public int _transcoidngRate_count;
        public int _transcodingRate_Total;
        public int _oldTickCount = 0;
        /// <summary>
        /// The upload transfer count.
        /// </summary>
        public int UploadTransferCount = 0;

        /// <summary>
        /// Created and started on the first Loaded event. It ticks every second to refresh the
        /// remaining-time label, and Unloaded stops it.
        /// </summary>
        private DispatcherTimer displayTimer = null;
        #endregion

        #region public Variables
        /// <summary>
        /// Gets or sets the ParentFrame.
        /// </summary>
        public DownloadMessageBoxFrame ParentFrame;
        /// <summary>
        /// Gets or sets the _RemainTime.
        /// </summary>
        public int _RemainTime;
        /// <summary>
        /// Gets or sets the NotSupportCnt.
        /// </summary>
        public int NotSupportCnt = 0;
        /// <summary>
        /// Gets or sets the TransferFileSize.
        /// </summary>
        public ulong TransferFileSize;
        /// <summary>
        /// Gets or sets the DeviceName.
        /// </summary>
        public string DeviceName = "";
        /// <summary>
        /// Gets or sets the ConnectionType.
        /// </summary>
        public ConnectedDeviceType ConnectionType;
        /// <summary>
        /// Gets or sets the _CurrentConvertingItem.
        /// </summary>
        public DataTransferItem _CurrentConvertingItem;
        /// <summary>
        /// Gets or sets the _ParentCtrl.
        /// </summary>
        public DeviceIconTransfer _ParentCtrl;
        /// <summary>
        /// Gets or sets the isShowWindow.
        /// </summary>
        public bool isShowWindow = false;
        /// <summary>
        /// Gets or sets the ErrorCnt.
        /// </summary>
        public int ErrorCnt = 0;
        /// <summary>
        /// Gets or sets the RemoveCnt.
        /// </summary>
        public  int RemoveCnt = 0;
        /// <summary>
        /// Gets or sets the NotJoinDosirakCnt.
        /// </summary>
        public int NotJoinDosirakCnt = 0;

        /// <summary>
        /// Filled on the first conversion from the parent control's window. Its Handle goes to the
        /// converter's init, and the parent's WndProc is hooked to it a single time, guarded by
        /// this field being null.
        /// </summary>
        private HwndSource _hWndSource = null;
        #endregion

        /// <summary>
        /// Caches the device model name and connection type before the XAML is built, because
        /// GetConvertInfo and GetTargetPath read them later without going back to the connection.
        /// </summary>
        public DataTransferWindow(DeviceIconTransfer deviceCtrl)
        {
            _ParentCtrl = deviceCtrl;
            DeviceName = _ParentCtrl.DeviceConnection.Parent.ModelName;
            ConnectionType = _ParentCtrl.DeviceConnection.TypeOfDevice;

            this.InitializeComponent();

            // The total bar starts empty; AddDataTransferItem raises the maximum by 100 per
            // transfer and by another 100 when a conversion is needed.
            ui_prgTotal.Maximum = 0;

            // Listens for the connection closing so that a disconnect in the middle of a transfer
            // can be reported to the user.
            _ParentCtrl.DeviceConnection.OpenStateEvent +=new EventHandler<DeviceConnectionEventArgs>(connection_OpenStateEvent);

            Loaded += new RoutedEventHandler(DataTransporterInformationWindow_Loaded);
            Unloaded += new RoutedEventHandler(DataTransporterInformationWindow_UnLoaded);

            // Binding the list box to the observable collection means that every Add, Remove and
            // Clear on dataSource shows up in the list without further code.
            ui_lsbTransferringList.ItemsSource = dataSource;
        }

        /// <summary>
        /// Connections the open state event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionEventArgs"/> instance containing the event data.</param>
        private void connection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            // Only an abnormal disconnect is handled. The loop finds this window's own connection
            // among the device's connections and warns only if that connection still has
            // data-transfer operations open.
            if (e.ErrorCode == DeviceConnectionErrorCode.DeviceIsAbnormallyDisconnected)
            {
                foreach (IDeviceConnection dc in _ParentCtrl.DeviceConnection.Parent.DeviceConnectionList)
                    if (dc == _ParentCtrl.DeviceConnection)
                        if (dc.GetOperationCount(DeviceConnectionOperation.DATA_TRANSFER) > 0)
                        {
                            // Queued on the window's dispatcher at ContextIdle, so the warning box
                            // is raised on the UI thread after pending work rather than inside the
                            // event call itself.
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                                new Action(
                                    delegate
                                    {
                                        string msgerr = string.Format(Res.DTR_ACCIDENT_DISCONNECT+ "\r\n" + Res.DTR_TRANSFER_INTERRUPT, _ParentCtrl.DeviceConnection.DeviceDisplayName);
                                        WidgetEventAgent.MessageBoxPopup(null, TypedMessagePanel.MessageType.WARNING, msgerr, _ParentCtrl.DeviceConnection.DeviceDisplayName, MessageBoxOption.OK);
                                    }));
                            // Once the matching connection has been handled, the scan stops, so at
                            // most one warning is raised per event.
                            break;
                        }
            }
        }

        /// <summary>
        /// Checks whether the item can be transferred without conversion.
        /// </summary>
        /// <param name="item">item to transfer</param>
        /// <returns>true when no conversion is needed</returns>
        public bool IsTransferDirect(TransferInfoItem item)
        {
            // Every rule below reads this one profile, and the order of the early returns matters:
            // the first rule that applies decides whether the file goes as is (true) or is
            // converted (false).
            DeviceProfileInfo devinfo = (DeviceProfileInfo)_ParentCtrl.DeviceConnection.GetDeviceProfileInfo();

            //if device has DosirakLite and content is partial. then device insert transfer to Album
            if (_ParentCtrl.DeviceConnection.TypeOfDevice == ConnectedDeviceType.MI &&
                item.mediaType == EMediaType.MT_VIDEO &&
                item.isSyteBexContents == true)
            {
                return false;
            }

            // By operator precedence this reads as (first video entry exists and is marked
            // ignore-all) or (the video option contains "preserve"). Because it is tested before
            // "force", an option string containing both words still means direct transfer.
            if ((devinfo._supportMediaType._VideoInfo.Count) > 0 && (devinfo._supportMediaType._VideoInfo[0].isAllIgnore == true) || (devinfo._supportMediaType.videoOption != null && devinfo._supportMediaType.videoOption.ToLower().Contains("preserve")))
            {
                return true;
            }
            // A video option containing "force" sends every remaining file through conversion
            // before any format or size checks are made.
            if (devinfo._supportMediaType.videoOption != null && devinfo._supportMediaType.videoOption.ToLower().Contains("force"))
            {
                return false;
            }

            
            string OperatorName = ModeManager.GetOperatorFromModelName(_ParentCtrl.DeviceConnection.ModelName);

            if (devinfo.Operator == null)
            {
                // A non-MI device with no operator in its profile is sent without conversion
                // when its model name gives an operator.
                if (OperatorName != null && OperatorName != "")
                {
                    if (_ParentCtrl.DeviceConnection.TypeOfDevice != ConnectedDeviceType.MI)
                    {
                        return true;
                    }
                }
            }

            // Windows-type devices, and phones in bulk file-browser mode that are not on external
            // memory, take files unchanged.
            if (_ParentCtrl.DeviceConnection.TypeOfDevice == ConnectedDeviceType.WindowMD ||
                (_ParentCtrl.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE &&
                 _ParentCtrl.DeviceConnection.ServiceMode == ServiceMode.BULK_FILE_BROWSER &&
                 _ParentCtrl.DeviceConnection.ConnectionMode != ConnectionMode.ExternalMemory))
            {
                return true;
            }

            // Themes, backups, the TTINGS type and items already marked as matching the device are
            // never converted.
            if (item.mediaType == EMediaType.THEME || item.mediaType == EMediaType.BACKUP || item.mediaType == EMediaType.TTINGS || item.isSameDevice == true)
            {
                return true;
            }

            VideoFileInfo vInfo = new VideoFileInfo();

            // Probes the file once; the width, height, frame rate, play length and codecs in vi
            // feed every check that follows.
            VideoInfo vi = new VideoInfo(item.fullPath);
            vInfo.GetFileInfo(ref vi, false);

            // The probed size is kept on the item because ConvertMovie later passes nVideoWidth
            // and nVideoHeight into GetDeviceInfo to choose the output resolution.
            item.nVideoWidth = vi.Width;
            item.nVideoHeight = vi.Height;

            // For MI devices over SMUMS, a video that the DRM check flags as protected is always
            // converted, whatever its format.
            if (item.mediaType == EMediaType.MT_VIDEO && _ParentCtrl.DeviceConnection.TypeOfDevice == ConnectedDeviceType.MI && _ParentCtrl.DeviceConnection.ConnectionMode == ConnectionMode.SMUMS)
            {
                DRMManager drmManager = new DRMManager();
                    if (DRMManager.__MA_IsDrmFile(item.fullPath) == true)
                        return false;
            }

            // On Korean phones with a matching operator string, MOV files for one operator and 3GP
            // files for the others set this flag. The flag lets the format loop below accept the
            // first profile entry whatever the file extension.
            bool bIsSKT_RENLENIX_LGT = false;
            if (_ParentCtrl.DeviceConnection.TargetMarket != null &&
                _ParentCtrl.DeviceConnection.TargetMarket.ToLower().Contains("korea") &&
                _ParentCtrl.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE &&
                devinfo.Operator != null &&
                devinfo.Operator != "")
            {
                if (devinfo.Operator.ToLower().Contains("skt"))
                {
                    if (item.mediaType == EMediaType.MT_VIDEO_MOV)
                    {
                        bIsSKT_RENLENIX_LGT = true;
                    }
                }
                else if (devinfo.Operator.ToLower().Contains("renlenix") ||
                         devinfo.Operator.ToLower().Contains("lgt"))
                {
                    if (item.mediaType == EMediaType.MT_VIDEO_3GP)
                    {
                        bIsSKT_RENLENIX_LGT = true;
                    }
                }
            }

            // A force-convert flag on the first video entry overrides the format checks but is
            // tested after the size probe, so item.nVideoWidth and item.nVideoHeight are still
            // filled in for the conversion.
            if (devinfo._supportMediaType._VideoInfo.Count > 0 && devinfo._supportMediaType._VideoInfo[0].isForceConvert == true)
            {
                return false;
            }

            // Bitrate is the file size in bits divided by the play length; for example 1,000,000
            // bytes over a PlayLength of 100 gives 80,000. The calculation is skipped when either
            // value is zero, which avoids a division by zero.
            if (item.fileSize > 0 && vi.PlayLength > 0)
                item.Bitrate = item.fileSize * 8 / (vi.PlayLength);
            // The probed rate is scaled down by 100 (3000 becomes 30) and then floored at 15, so a
            // missing rate of 0 is treated as 15.
            item.FrameRate = vi.FrameRate / 100;

            if (item.FrameRate < 15)
                item.FrameRate = 15;

            // Profile entries with no size are given 320x240 here. This writes into the shared
            // profile object itself, so the default also applies to later calls.
            foreach (SupportMediaDetailInfo detailInfo in devinfo._supportMediaType._VideoInfo)
            {
                if (detailInfo.width == 0)
                    detailInfo.width = 320;

                if (detailInfo.height == 0)
                    detailInfo.height = 240;

                // Contains is a substring test on the lower-case extension, so a format "mp4"
                // matches ".mp4". The first entry that matches decides the result, because every
                // path inside this block returns.
                if (Path.GetExtension(item.filename).ToLower().Contains(detailInfo.mediaFormat) || bIsSKT_RENLENIX_LGT)
                {
                    foreach (SizeTable sizeint in detailInfo._SizeTable)
                    {
                        // An exact width and height match in the entry's size table counts as a
                        // device-native size.
                        if (sizeint.height == vi.Height && sizeint.width == vi.Width)
                        {
                            // When the device reports phone-info elements, a size match alone is
                            // enough. The item is marked as matching the device so that later
                            // calls return early at the type check above.
                            if (_ParentCtrl.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements != null && _ParentCtrl.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                            {
                                item.isSameDevice = true;
                                return true;
                            }

                            // Without phone info, both codec lists must be present and both must
                            // match. If either list is empty, the loop moves on to the next size
                            // in the table.
                            if (!string.IsNullOrEmpty(detailInfo.audioCodec) && !string.IsNullOrEmpty(detailInfo.codec))
                            {
                                if (CheckAudioCodec(detailInfo.audioCodec, vi.AudioCodec) && CheckVideoCodec(detailInfo.codec, vi))
                                {
                                    item.isSameDevice = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    // An entry that lists sizes but did not return above means the video's size is
                    // not one the device plays, so it is converted.
                    if (detailInfo._SizeTable.Count > 0)
                        return false;

                    // The video must fit inside the entry's maximum box; for example 640x360 fails
                    // against a 320x240 box and is converted.
                    if (vi.Height <= detailInfo.height && vi.Width <= detailInfo.width)
                    {
                        // For one specific model name, WMV output is always converted even when it
                        // fits the box.
                        if (((_ParentCtrl.DeviceConnection.ModelName.ToLower().Contains("b5310") && detailInfo.codec.ToLower().Contains("wmv"))))
                            return false;
                        // Detailed codec checks run only for an "auto" video option or one named
                        // model. In every other case a video that fits the box goes across as is
                        // at the final return true below.
                        if (((devinfo._supportMediaType.videoOption != null && devinfo._supportMediaType.videoOption.ToLower().Contains("auto")) || _ParentCtrl.DeviceConnection.ModelName.ToLower().Contains("s8500")))
                        {
                            if (!string.IsNullOrEmpty(detailInfo.audioCodec) && !string.IsNullOrEmpty(detailInfo.codec))
                            {
                                // i walks detailInfo.videoCodecs in step with the entries of
                                // VideoCodecs. It advances only for entries that did not return,
                                // so the per-codec limits line up with the codec names by
                                // position.
                                int i = 0;
                                // The trailing comma is trimmed first so that "H.264,MP4," splits
                                // into two names with no empty third entry.
                                string[] VideoCodecs = detailInfo.codec.TrimEnd(new[] { ',' }).Split(',');
                                string[] AudioCodecs = detailInfo.audioCodec.TrimEnd(new[] { ',' }).Split(',');
                                foreach (string supportVideoCodec in VideoCodecs)
                                {
                                    // An entry such as "H.264[AMR]" splits into the codec "H.264"
                                    // and the bracketed "AMR". That bracketed audio name is then
                                    // skipped when the audio list is matched for this video codec.
                                    if (supportVideoCodec.Contains("["))
                                    {
                                        string sVCodec = supportVideoCodec.Substring(0, supportVideoCodec.IndexOf('['));
                                        string sVFmt = supportVideoCodec.Substring(supportVideoCodec.IndexOf('[') + 1, supportVideoCodec.IndexOf(']') - supportVideoCodec.IndexOf('[') - 1);
                                        if (CheckVideoCodec(sVCodec, vi))
                                        {
                                            foreach (string supportAudioCodec in AudioCodecs)
                                            {
                                                if (supportAudioCodec != sVFmt && CheckAudioCodec(supportAudioCodec, vi.AudioCodec))
                                                {
                                                    // The item's frame rate and bitrate are clamped to
                                                    // the entry's caps even when the method then returns
                                                    // true; GetConvertInfo reads these clamped values.
                                                    // For example a rate of 30 with supportFrame "15"
                                                    // becomes 15. int.Parse throws on a cap string that
                                                    // is not numeric.
                                                    if (item.FrameRate > int.Parse(detailInfo.supportFrame))
                                                        item.FrameRate = int.Parse(detailInfo.supportFrame);
                                                    if (item.Bitrate > 0 && item.Bitrate > int.Parse(detailInfo.supportBitrate))
                                                        item.Bitrate = int.Parse(detailInfo.supportBitrate);
                                                    // When this codec has its own size limit and the
                                                    // video is larger, the codec's stricter frame rate
                                                    // and bitrate are applied and conversion is
                                                    // required.
                                                    if (detailInfo.videoCodecs[i].width > 0 && detailInfo.videoCodecs[i].height > 0)
                                                    {
                                                        if ((vi.Width > detailInfo.videoCodecs[i].width) ||
                                                            (vi.Height > detailInfo.videoCodecs[i].height))
                                                        {
                                                            if (item.FrameRate > int.Parse(detailInfo.videoCodecs[i].framerates))
                                                                item.FrameRate = int.Parse(detailInfo.videoCodecs[i].framerates);
                                                            if (item.Bitrate > 0 && item.Bitrate > int.Parse(detailInfo.videoCodecs[i].bitrates))
                                                                item.Bitrate = int.Parse(detailInfo.videoCodecs[i].bitrates);

                                                            return false;
                                                        }
                                                    }

                                                    // Passing the per-codec check still requires the
                                                    // video to fit the entry's overall box.
                                                    if (vi.Width > detailInfo.width || vi.Height > detailInfo.height)
                                                        return false;
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A plain codec name that matches decides the result on
                                        // its own: the same clamps apply, and later video codecs
                                        // are not tried even if no audio codec matches.
                                        if (CheckVideoCodec(supportVideoCodec, vi))
                                        {
                                            if (item.FrameRate > int.Parse(detailInfo.supportFrame))
                                                item.FrameRate = int.Parse(detailInfo.supportFrame);

                                            if (item.Bitrate > 0 && item.Bitrate > int.Parse(detailInfo.supportBitrate))
                                                item.Bitrate = int.Parse(detailInfo.supportBitrate);

                                            // same all videocodecs
                                            if (detailInfo.videoCodecs[i].width > 0 && detailInfo.videoCodecs[i].height > 0)
                                            {
                                                if ((vi.Width > detailInfo.videoCodecs[i].width) ||
                                                    (vi.Height > detailInfo.videoCodecs[i].height))
                                                {
                                                    if (item.FrameRate > int.Parse(detailInfo.videoCodecs[i].framerates))
                                                        item.FrameRate = int.Parse(detailInfo.videoCodecs[i].framerates);
                                                    if (item.Bitrate > 0 && item.Bitrate > int.Parse(detailInfo.videoCodecs[i].bitrates))
                                                        item.Bitrate = int.Parse(detailInfo.videoCodecs[i].bitrates);

                                                    return false;
                                                }
                                            }

                                            if (vi.Width > detailInfo.width || vi.Height > detailInfo.height)
                                                return false;

                                            // Any one audio entry matching the file's audio codec
                                            // is enough for a direct transfer.
                                            foreach (string supportAudioCodec in AudioCodecs)
                                            {
                                                if (CheckAudioCodec(supportAudioCodec, vi.AudioCodec))
                                                    return true;
                                            }
                                            return false;
                                        }
                                    }
                                    // The bracketed branch reaches this point when its video or
                                    // audio did not match, so the search continues with the next
                                    // codec and the next per-codec limit.
                                    i++;
                                }

                                // None of the listed video codecs matched the file, so the video
                                // is converted.
                                return false;
                            }
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // No profile entry matched the file's extension, and there was no operator flag to
            // stand in for one, so the video is converted.
            return false;
        }

        /// <summary>
        /// Treats a non-positive value on either side as unknown and accepts it; otherwise the file
        /// passes when its bitrate is no higher than the profile's, so 500 against 400 fails.
        /// </summary>
        private bool CheckBitrate(int profileBitrate, int videoBitrate)
        {
            if (profileBitrate <= 0 || videoBitrate <= 0)
                return true;
            
            if (profileBitrate >= videoBitrate)
                return true;

            return false;
        }
        /// <summary>
        /// Maps a profile codec name to the four-character codes it accepts. An unknown file codec
        /// is treated as playable, while an unrecognised profile name is treated as not supported.
        /// </summary>
        private bool CheckVideoCodec(string profileCodec, VideoInfo videoInfo)
        {
            if (string.IsNullOrEmpty(videoInfo.VideoCodec))
                return true;

            var trimChr = new[] { ' ' };
            // Trailing spaces are removed from the probed code, so "mp4v " matches "mp4v".
            string videoCodecTrimmed = videoInfo.VideoCodec.TrimEnd(trimChr);

            if (string.IsNullOrEmpty(profileCodec) || string.IsNullOrEmpty(videoCodecTrimmed))
                return true;
            
            bool bOk = false;
            // The profile name is upper-cased before the switch, so "h.264 bp" and "H.264 BP" hit
            // the same case.
            profileCodec = profileCodec.ToUpper();

            switch (profileCodec)
            {
                case "H.263 BP":
                case "H.263":
                case "H.263 P3":
                    if (videoCodecTrimmed.ToLower() == "s263" || videoCodecTrimmed.ToLower() == "h263")
                        bOk = true;
                    break;

                case "MP4":
                case "MPEG.4":
                case "MPEG-4 SP":
                case "MPEG4 SP":
                case "MPEG4 ASP":
                    if (videoCodecTrimmed.ToLower() == "mp4v" || videoCodecTrimmed.ToLower() == "mp43" || videoCodecTrimmed.ToLower() == "mp42")
                        bOk = true;
                    break;

                // The plain "H.264" entry accepts only "h264" and not "avc1", and it does not look
                // at the profile byte.
                case "H.264":
                    if (videoCodecTrimmed.ToLower() == "h264")
                        bOk = true;
                    break;

                // The H.264 profile entries also require the probed profile byte to equal the
                // value tied to each name (0x01, 0x02 or 0x04), on top of the codec code.
                case "H.264 BP":
                    if ((videoCodecTrimmed.ToLower() == "avc1" || videoCodecTrimmed.ToLower() == "h264") && videoInfo.H264Profile == (byte)0x01)
                        bOk = true;
                    break;

                case "H.264 MP":
                    if ((videoCodecTrimmed.ToLower() == "avc1" || videoCodecTrimmed.ToLower() == "h264") && videoInfo.H264Profile == (byte)0x02)
                        bOk = true;
                    break;

                case "H.264 HP":
                    if ((videoCodecTrimmed.ToLower() == "avc1" || videoCodecTrimmed.ToLower() == "h264") && videoInfo.H264Profile == (byte)0x04)
                        bOk = true;
                    break;

                case "XVID":
                    if (videoCodecTrimmed.ToLower() == "xvid")
                        bOk = true;
                    break;

                case "DIVX 3.11":
                    if (videoCodecTrimmed.ToLower() == "div3")
                        bOk = true;
                    break;

                case "DIVX":
                    if (videoCodecTrimmed.ToLower() == "divx" || videoCodecTrimmed.ToLower() == "div3" || videoCodecTrimmed.ToLower() == "dx50")
                        bOk = true;
                    break;

                case "WMV9 SP":
                case "WMV9":
                case "WMV9 MAIN":
                    if (videoCodecTrimmed.ToLower() == "wmv3")
                        bOk = true;
                    break;
                case "WMV7":
                case "WMV8":
                    if (videoCodecTrimmed.ToLower() == "wmv1" || videoCodecTrimmed.ToLower() == "wmv2")
                        bOk = true;
                    break;

                case "RV30":
                    if (videoCodecTrimmed.ToLower() == "rv30")
                        bOk = true;
                    break;

                case "RV40":
                    if (videoCodecTrimmed.ToLower() == "rv40")
                        bOk = true;
                    break;
            }

            return bOk;
        }

        /// <summary>
        /// Compares the profile's audio name against the exact description string the probe
        /// reports. Matching is case-sensitive on the description, while the profile name is
        /// upper-cased.
        /// </summary>
        private bool CheckAudioCodec(string profileCodec, string audioCodec)
        {
            // An empty profile audio name accepts any file, but an empty file audio codec fails
            // against any named profile codec.
            if (string.IsNullOrEmpty(profileCodec))
                return true;

            if (string.IsNullOrEmpty(audioCodec))
                return false;

            var trimChr = new[] { ' ' };
            audioCodec = audioCodec.TrimEnd(trimChr);

            // This unknown-wave-format description is accepted against any profile audio codec.
            if (audioCodec == "Microsoft Unknown Wave Format")
                return true;

            bool bOk = false;
            profileCodec = profileCodec.ToUpper();

            switch (profileCodec)
            {
                case "AAC":
                case "AAC-LC":
                case "AAC+":
                case "EAAC+":
                    if (audioCodec == "MPEG4-AAC Audio")
                        bOk = true;
                    break;
                case "AMR-NB":
                case "AMR-WB":
                case "AMR":
                    if (audioCodec == "AMR Audio")
                        bOk = true;

                    break;
                case "WMA":
                case "WMA9 STANDARD":
                case "WMA9 STD":
                case "WMA10 STD":
                case "WMA10 PRO":
                case "WMA10 PRO+":
                    if (audioCodec == "Windows Media Audio V1 / DivX audio (WMA)" || audioCodec == "Windows Media Audio V2 V7 V8 V9 / DivX audio (WMA) / Alex AC3 Audio")
                        bOk = true;

                    break;
                case "MP3":
                    if (audioCodec == "MPEG-1 Layer 3 (MP3)")
                        bOk = true;

                    break;
                case "AC3":
                    if (audioCodec == "Dolby AC3 / FAST Multimedia AG DVM")
                        bOk = true;

                    break;
                case "COOK":
                    if (audioCodec == "COOK Audio")
                        bOk = true;
                    break;
            }

            return bOk;
        }

        /// <summary>
        /// if transfer is on progress then, popup draws
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnPreviewHide(object sender, FeedbackEventArgs args)
        {
            // Hiding with items still listed needs confirmation. Yes lets the hide go ahead and
            // cancels everything with a summary popup, and No blocks the hide. With an empty list,
            // ContinueEvent is left as it was.
            if (dataSource.Count > 0)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, Res.DTR_Cancel_All_Item, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    args.ContinueEvent = true;
                    CancelAllItems(true);
                }
                else
                    args.ContinueEvent = false;
            }
        }

        /// <summary>
        /// Event Handler For _minimizeBtn Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnClickMinimizeButton(object sender, SubFrameEventArgs args)
        {
            // callback must have been set through SetCallback before the frame's minimize button
            // can be used, because it is invoked without a check.
            isShowWindow = false;
            callback();
        }

        /// <summary>
        /// Set callback to minimize this window.
        /// </summary>
        /// <param name="callback">minimize action delegate</param>
        public void SetCallback(DeviceIconCtrl.VisibleDevicePropertyDelegate callback)
        {
            this.callback = callback;
        }

        public void SendToTransferItem(DataTransferItem item)
        {
            // A TargetID of -100 means there is no upload destination for the item, so nothing is
            // sent.
            if (item.TargetID == -100)
                return;

            List<int> targetIDs = new List<int>();
            string[] uploadPaths = new string[1];

            // Joins folder and file name with exactly one backslash: "D:\Music" and "D:\Music\"
            // both give "D:\Music\a.mp3" for a.mp3.
            if (item.UploadTargetPath.EndsWith("\\"))
                uploadPaths[0] = item.UploadTargetPath + item.FileName;
            else
                uploadPaths[0] = item.UploadTargetPath + "\\" + item.FileName;

            targetIDs.Add(item.TargetID);

            // The request carries one target and one path, and IsSourceDelete is set on it.
            DownloadTransferEventArgs eventargs = new DownloadTransferEventArgs();
            eventargs.Destination = WidgetEventDestination.DeviceStackPannel; //widget event 인자로 이벤트 소스 처리를 위해 반드시 넣어야 한다.
            eventargs.EventName = WidgetEventName.DeviceFileTransfer;
            eventargs.DeviceID = targetIDs;
            eventargs.FilePath = uploadPaths;
            eventargs.IsSourceDelete = true;

            WidgetEventAgent.CallEvent(this, eventargs);
        }

        /// <summary>
        /// Add new contents and then run animation
        /// </summary>
        /// <param name="item">transfer information of the file</param>
        /// <param name="filejob">IFilejob interface</param>
        public void AddDataTransferItem(TransferInfoItem item, IFileJob_ filejob, bool isUploadItem, string UploadTargetPath, int targetID)
        {
            // Items added through this overload are never marked for conversion.
            AddDataTransferItem(item, filejob, isUploadItem, UploadTargetPath, targetID, false);
        }

        public void AddDataTransferItem(TransferInfoItem item, IFileJob_ filejob, bool isUploadItem, string UploadTargetPath, int targetID, bool isNeedConvert)
        {
            bool SDCard = false;
            if (_ParentCtrl.DeviceConnection.VolumeInfo == VolumeInfo.Internal)
                SDCard = true;

            DataTransferItem newItem = new DataTransferItem(item, filejob, isNeedConvert, this, SDCard);
            newItem.IsUploadItem = isUploadItem;
            // The upload destination and target are stored only for upload items; download items
            // keep their defaults.
            if(isUploadItem)
            {
                newItem.UploadTargetPath = UploadTargetPath;
                newItem.TargetID = targetID;
            }
            dataSource.Add(newItem);

            // Each item adds 100 to the total bar, and an item needing conversion adds 100 more.
            // Two items with one conversion give a maximum of 300, which RemoveCancelItem compares
            // against Value.
            if (isNeedConvert)
                ui_prgTotal.Maximum += 100;
            ui_prgTotal.Maximum += 100;
        }

        private void DataTransporterInformationWindow_UnLoaded(object sender, RoutedEventArgs e)
        {
            // Stops the one-second refresh of the remaining-time label while the window is not in
            // the tree.
            displayTimer.Stop();
        }

        /// <summary>
        /// Used as a one-shot: the timer is stopped on its first tick. The frame is then shown and
        /// selected when items are listed, or hidden when the list is empty.
        /// </summary>
        private void DisplayWindowCheck(object sender, EventArgs e)
        {
            var dTimer = sender as DispatcherTimer;
            dTimer.Stop();
            if (dataSource.Count > 0)
            {
                ParentFrame.Visibility = Visibility.Visible;
                ParentFrame.Select();
            }
            else
                ParentFrame.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// A fresh 5 ms timer defers the visibility check to a later dispatcher pass, after the
        /// work that is running now has finished.
        /// </summary>
        public void DelayCheck()
        {
            var delayTimer = new DispatcherTimer();
            delayTimer.Interval = TimeSpan.FromMilliseconds(5);
            delayTimer.Tick += DisplayWindowCheck;
            delayTimer.Start();
        }
        private void DataTransporterInformationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // reset events.
            ParentFrame.MessageBoxFrameMinimize -= this.OnClickMinimizeButton;
            // Removing before adding keeps each handler attached once, however many times Loaded
            // fires.
            ParentFrame.PreviewHide -= this.OnPreviewHide;
            ParentFrame.MessageBoxFrameMinimize += this.OnClickMinimizeButton;
            ParentFrame.PreviewHide += this.OnPreviewHide;

            // The refresh timer is built only on the first load, so later loads do not stack extra
            // timers.
            if (displayTimer == null)
            {
                displayTimer = new DispatcherTimer();
                displayTimer.Interval = TimeSpan.FromSeconds(1.0);
                displayTimer.Tick += this.DisplayRemainTimer;
                displayTimer.Start();
            }
            DelayCheck();
            // The transfer-rate average and count start again from zero on every load.
            _trasnferRate_Avg = 0;
            _transferRateCount = 0;
        }

        /// <summary>
        /// Counts the removal toward the error total that the summaries report, and subtracts the
        /// item's size from the remaining total before refreshing the label.
        /// </summary>
        public void RemoveCancelItem(DataTransferItem removeItem)
        {
            RemoveCnt++;

            if (removeItem.isStartOperation)
            {
                // Only items that opened a device operation close one, which keeps the
                // connection's data-transfer count balanced.
                _ParentCtrl.DeviceConnection.EndOperation(DeviceConnectionOperation.DATA_TRANSFER);
            }

            TransferFileSize -= removeItem.FileSize;
            ReloadRemainTime();

            try
            {
                dataSource.Remove(removeItem);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // The window closes when nothing is left, or when the total bar is already full.
            if (dataSource.Count == 0 || ui_prgTotal.Maximum == ui_prgTotal.Value)
            {
                CloseWindow();
            }
        }

        /// <summary>
        /// Counts only download items that have no error, with cancelled items kept apart. Because
        /// the audio flag is tested first, a type carrying both audio and video bits counts as
        /// music.
        /// </summary>
        private void GetContentsTypeCount(ref int musicCnt, ref int videoCnt, ref int photoCnt, ref int etcCnt, ref int cancelCnt, ref int ringtoneCnt)
        {
            foreach (DataTransferItem item in dataSource)
            {
                if (!item.IsUploadItem && !item.IsTransferError)
                {
                    if (item.Canceled)
                        cancelCnt++;
                    else
                    {
                        if ((item.FileMediaType & EMediaType.MT_AUDIO) > 0)
                        {
                            if (item.FileMediaType == EMediaType.MT_AUDIO_RINGTONE ||
                                    item.FileMediaType == EMediaType.MT_AUDIO_MID ||
									item.FileMediaType == EMediaType.MT_AUDIO_RINGTONE ||
                                    item.FileMediaType == EMediaType.MT_AUDIO ||
									item.FileMediaType == EMediaType.MT_AUDIO_RINGTONE
                                )
                            {
                                // For ringtone-like audio on Korean phones, the Storage-mode
                                // connection's platform setting in the registry decides between
                                // music and ringtone.
                                if (_ParentCtrl.DeviceConnection.TargetMarket != null &&
                                    _ParentCtrl.DeviceConnection.TargetMarket.ToLower().Contains("korea") &&
                                    _ParentCtrl.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE
                                    )
                                {
                                    IDeviceConnection devCon = null;
                                    foreach (IDeviceConnection d in _ParentCtrl.DeviceConnection.Parent.DeviceConnectionList)
                                    {
                                        if (d.ConnectionMode == ConnectionMode.Storage)
                                        {
                                            devCon = d;
                                            break;
                                        }
                                    }

                                    string devicePlatForm = null;

                                    if (devCon != null)
                                    {
                                        string cpath = string.Format("\\DeviceDB\\{0}", devCon.DeviceConnectionID);
                                        devicePlatForm = RegistryManager.GetData(cpath, "DevicePlatform");
                                    }

                                    // A platform value containing "AD" counts the item as music; a
                                    // missing value or any other value counts it as a ringtone.
                                    if (devicePlatForm != null &&
                                        devicePlatForm.Contains("AD"))
                                    {
                                        musicCnt++;
                                    }
                                    else
                                        ringtoneCnt++;
                                }
                                else
                                    musicCnt++;
                            }
                            else
                                musicCnt++;
                        }
                        else if ((item.FileMediaType & EMediaType.MT_VIDEO) > 0)
                            videoCnt++;
                        else if ((item.FileMediaType & EMediaType.MT_PHOTO) > 0)
                        {
                            if (item.FileMediaType == EMediaType.IMAGE_ANDPAGE)
                                etcCnt++;
                            else
                                photoCnt++;
                        }
                        else
                            etcCnt++;
                    }
                }
            }
        }
        
        /// <summary>
        /// remove complete item from this window
        /// </summary>
        public void CompleteTransferItem()
        {
            // With nothing listed there is nothing to summarise, and the window stays as it is.
            if (dataSource.Count <= 0)
                return;

            // Errors and removals are read into locals now, because CloseWindow resets both
            // counters to zero.
            int nErrCnt = ErrorCnt + RemoveCnt;
            int nNotSupportCnt = NotSupportCnt;
            int nMusicCnt = 0;
            int nVideoCnt = 0;
            int nPhotoCnt = 0;
            int nEtcCnt = 0;
            int nCancelCnt = 0;
            int nRingtoneCnt = 0;

            UploadTransferCount = 0;

            // The counts must be taken before CloseWindow clears dataSource, or every one of them
            // would be zero.
            GetContentsTypeCount(ref nMusicCnt, ref nVideoCnt, ref nPhotoCnt, ref nEtcCnt, ref nCancelCnt, ref nRingtoneCnt);

            // The first item decides the direction for the whole batch.
            bool isMyComputer = dataSource[0].IsUploadItem;

            CloseWindow();

            // Downloads open the device browser with the counts, and Invoke waits until it has
            // run. Uploads only hide the parent's progress and clear the completed-target list.
            if (isMyComputer == false)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new Action(
                        delegate()
                        {
                            BrowserOpen(isMyComputer, nMusicCnt, nVideoCnt, nPhotoCnt, nEtcCnt, nErrCnt, nNotSupportCnt, nCancelCnt, nRingtoneCnt);
                        }));
            }
            else
            {
                _ParentCtrl.SetVisibleProgress(false);
                RemoveTransferCompleteList();
            }        
        }

        /// <summary>
        /// Open file browser window when transfer was complete
        /// </summary>
        public void BrowserOpen(bool isMyComputer, int nMusicCnt, int nVideoCnt, int nPhotoCnt, int nEtcCnt, int nErrCnt, int nNotSupportCnt, int nCancelCnt, int nRingToneCnt)
        {
            // Passes the summary counts straight to the parent control, which opens the browser.
            _ParentCtrl.OpenDeviceBrowser(isMyComputer, nMusicCnt, nVideoCnt, nPhotoCnt, nEtcCnt, nErrCnt, nNotSupportCnt, nCancelCnt, nRingToneCnt);
        }

        public void RemoveTransferCompleteList()
        {
            _TransferCompleteList.Clear();
        }

        public void ConvertStart()
        {
            // Scans items needing conversion in list order. If one is already converting, the
            // method returns, so only one conversion runs at a time; otherwise the first waiting
            // item is chosen.
            foreach (DataTransferItem item in dataSource)
            {
                if (item.IsConvertContent == true)
                {
                    if (item.CurrnetTaskMode == TaskMode.Task_Converting)
                        return;
                    else if (item.CurrnetTaskMode == TaskMode.Task_WaitForConvert)
                    {
                        _CurrentConvertingItem = item;
                        break;
                    }
                }
            }

            // The field is assigned only when a waiting item is found. Callers such as ChangeTask
            // and CancelConvert clear it before calling, so a null value here means there is
            // nothing left to convert.
            if (_CurrentConvertingItem == null)
                return;

            ConvertMovie();
        }

        /// <summary>
        /// Check that pc has myfree-codec
        /// </summary>
        /// <param name="item">DataTransferItem that will be check</param>
        public void CheckMyfreeCodec(DataTransferItem item)
        {
            // The install prompt names the file that triggered the check.
            string description = string.Format(Res.DTR_MYFREE_INSTALL, item.FileName);
            MyFreeCheck.CheckMyfreeCodecEx(null, description, true);
        }

        /// <summary>
        /// Fills devInfo with the output resolution, frame rate and bitrate from the per-device
        /// registry keys, and returns the output mode: 1 SVI, 2 MP4, 3 SDC, 4 AVI, or -1 when none
        /// applies. It reads _CurrentConvertingItem, so it must run after ConvertStart has chosen
        /// an item.
        /// </summary>
        public int GetConvertInfo(ref DevicePhysicalInfo devInfo, bool bProtected, int nVideoWidth, int nVideoHeight)
        {
            string videoFolder = RegistryManager.GetData(null, "VideoFolder");
            string deviceName;

            // When no video folder is stored yet, a default under the personal folder is created
            // and saved, so GetTargetPath always finds a folder value.
            if (videoFolder == "")
            {
                string sPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                deviceName = sPath + "\\My Videos\\Kies";
                if (!Directory.Exists(deviceName))
                    Directory.CreateDirectory(deviceName);

                RegistryManager.SetValue(null, "VideoFolder", deviceName);
            }

            string subpath = string.Format("\\DeviceDB\\{0}\\Default", _ParentCtrl.DeviceConnection.DeviceConnectionID);
            videoFolder = RegistryManager.GetData(subpath, "VideoRes");

            // A value containing ';' after its first character is a list handled by
            // SearchResolution; a single "480x272" is parsed directly into width 480 and height
            // 272.
            if (videoFolder.Length > 0)
            {
                if (videoFolder.IndexOf(';') > 0)
                {
                    SearchResolution(ref devInfo, videoFolder, nVideoWidth, nVideoHeight);
                }
                else
                {
                    string[] videoRes = videoFolder.Split('x');
                    if (videoRes[0] != null && videoRes[0] != "")
                    {
                        devInfo.nLCDWidth = int.Parse(videoRes[0]);
                        devInfo.nLCDHeight = int.Parse(videoRes[1]);

                        DeviceProfileInfo profileInfo = ((DeviceProfileInfo)_ParentCtrl.DeviceConnection.GetDeviceProfileInfo());
                        // Except for the listed operators, the screen size is shrunk to the video
                        // when the video is smaller. For example 480x272 against a 320x240 video
                        // gives 320x240.
                        if (profileInfo.Operator == null || (profileInfo.Operator != null && !profileInfo.Operator.ToLower().Contains("skt") && !profileInfo.Operator.ToLower().Contains("renlenix") && !profileInfo.Operator.ToLower().Contains("lgt")))
                        {
                            if (nVideoWidth > 0 && nVideoWidth < devInfo.nLCDWidth)
                                devInfo.nLCDWidth = nVideoWidth;
                            if (nVideoHeight > 0 && nVideoHeight < devInfo.nLCDHeight)
                                devInfo.nLCDHeight = nVideoHeight;
                        }
                    }
                }
            }

            videoFolder = RegistryManager.GetData(subpath, "DefaultFR");
            if (videoFolder.Length > 0)
            {
                devInfo.nFrames = int.Parse(videoFolder);
            }

            videoFolder = RegistryManager.GetData(subpath, "DefaultBit");
            if (videoFolder.Length > 0)
            {
                devInfo.nBitrate = int.Parse(videoFolder);
            }

            // The stored extension picks the mode; any other value, including an empty one, leaves
            // -1 so that the connection type decides below.
            videoFolder = RegistryManager.GetData(subpath, "ConvExt");

            // Dos last solution
            int mode = 0;
            if (videoFolder == "SVI")
                mode = 1;
            else if (videoFolder == "MP4")
                mode = 2;
            else if (videoFolder == "SDC")
                mode = 3;
            else
                mode = -1;

            // set miniminum values. Some device does not have resolution information.
            if (devInfo.nLCDWidth == 0 || devInfo.nLCDHeight == 0)
            {
                devInfo.nLCDWidth = 320;
                devInfo.nLCDHeight = 240;
            }
            if (devInfo.nFrames == 0)
                devInfo.nFrames = 1500;
            if (devInfo.nBitrate == 0)
                devInfo.nBitrate = 409600;

            // converting to default.
            if (_ParentCtrl.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count <= 0)
            {
                if (nVideoWidth < devInfo.nLCDWidth)
                    devInfo.nLCDWidth = nVideoWidth;
                if (nVideoHeight < devInfo.nLCDHeight)
                    devInfo.nLCDHeight = nVideoHeight;
            }

            // current pixel is 50% of LCD pixel
            long profileValue = ((long)devInfo.nLCDWidth * devInfo.nLCDHeight * devInfo.nFrames) / 3;

            // minimiate value of converted bitrate, default value
            if (profileValue < 128000)
                profileValue = 128000;
            // The ceiling is width times height times frames over 3, computed in long and floored
            // at 128,000. With 320x240 and 1500 it is 38,400,000, which is above 409,600, so the
            // bitrate stays 409,600. Only a lower ceiling replaces it, and then the item's own
            // bitrate can lower it further.
            if (profileValue < devInfo.nBitrate )
            {
                devInfo.nBitrate = (int)profileValue;
                if (_CurrentConvertingItem._TransferItem.Bitrate > 0 &&
                    devInfo.nBitrate > _CurrentConvertingItem._TransferItem.Bitrate)
                    devInfo.nBitrate = (int)_CurrentConvertingItem._TransferItem.Bitrate;
            }
            // The frame setting never exceeds the item's clamped frame rate from IsTransferDirect.
            if (_CurrentConvertingItem._TransferItem.FrameRate < devInfo.nFrames )
            {
                devInfo.nFrames = _CurrentConvertingItem._TransferItem.FrameRate;
            }

            string tmpDevStr;  
            
            // With no stored extension, MI devices give 1 without a DCAProgID and 4 with one,
            // phones give 2 and cameras give 3; other types stay -1, and GetDeviceInfo then gives
            // no output path.
            if (mode == -1)
            {
                tmpDevStr = _ParentCtrl.DeviceConnection.GetModelDBProperty("DCAProgID");
                if (ConnectionType == ConnectedDeviceType.MI && tmpDevStr == null)
                {
                    mode = 1;
                }
                else if (ConnectionType == ConnectedDeviceType.PHONE)
                {
                    mode = 2;
                }
                else if (ConnectionType == ConnectedDeviceType.CAMERA)
                {
                    mode = 3;
                }
                
                
                if (ConnectionType == ConnectedDeviceType.MI && tmpDevStr != null)
                {
                    mode = 4;
                }
            }

            // Save product level & conversion format informaion
            RegistryManager.SetValue("\\ConvertInfo", "Format", videoFolder);
            // Modes 1 to 3 also store a product label; mode 4 and -1 leave whatever label was
            // there before.
            switch(mode)
            {
                case 1:
                    RegistryManager.SetValue("\\ConvertInfo", "ProductName", "MP3");
                    break;
                case 2:
                    RegistryManager.SetValue("\\ConvertInfo", "ProductName", "Mobile");
                    break;
                case 3:
                    RegistryManager.SetValue("\\ConvertInfo", "ProductName", "Camera");
                    break;
            }
            RegistryManager.SetValue("\\ConvertInfo", "ModelName", DeviceName);

            // For protected files, the device ids, serial, license path, model code and encryption
            // flag are copied in from the profile and the registry.
            if (bProtected == true )
            {
                DeviceProfileInfo profileInfo = (DeviceProfileInfo)_ParentCtrl.DeviceConnection.GetDeviceProfileInfo();
                devInfo.uVID = profileInfo.devInfo.vid;
                devInfo.uPID = profileInfo.devInfo.pid;

                subpath = String.Format("\\DeviceDB\\{0}", _ParentCtrl.DeviceConnection.DeviceConnectionID);
                devInfo.szSerial = RegistryManager.GetData(subpath, "DEVICE_UID");

                // Symbian <-> WM DRM Force return 
                if (_ParentCtrl.DeviceConnection.VolumeInfo == VolumeInfo.External && _ParentCtrl.DeviceConnection.TypeOfDevice == ConnectedDeviceType.MI && _ParentCtrl.DeviceConnection.ConnectionMode == ConnectionMode.SMUMS)
                {
                    // An external MI volume over SMUMS with no license path borrows it from the
                    // first internal-volume connection. This writes into its own profile object.
                    if (profileInfo.devInfo.license_Path == null || profileInfo.devInfo.license_Path == "")
                    {
                        foreach (IDeviceConnection Dcon in _ParentCtrl.DeviceConnection.Parent.DeviceConnectionList)
                        {
                            if (Dcon.VolumeInfo == VolumeInfo.Internal)
                            {
                                DeviceProfileInfo _profileInfo = (DeviceProfileInfo)Dcon.GetDeviceProfileInfo();
                                profileInfo.devInfo.license_Path = _profileInfo.devInfo.license_Path;
                                break;
                            }
                        }
                    }
                }
                devInfo.szLicensePath = profileInfo.devInfo.license_Path;
                devInfo.szModelCode = profileInfo.modelCode;
                devInfo.szEncFlag = profileInfo.devInfo.netSync_nEncFlag;
            }

            return mode;
        }

        /// <summary>
        /// Get convert file path
        /// </summary>
        /// <param name="strFileName">Real filename</param>
        /// <param name="mode">Format extension of converted file</param>
        /// <returns>Converted file path</returns>
        private string GetTargetPath(string strFileName, int mode, bool isDRM)
        {
            // The output goes under the video folder in a subfolder named after the device; that
            // subfolder is created if missing, but an External subfolder added below it is not.
            string path = string.Format("{0}\\{1}", RegistryManager.GetData(null, "VideoFolder"), DeviceName);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);


            string category = "";
            if (_ParentCtrl.DeviceConnection.VolumeInfo == VolumeInfo.External)
                category += "\\External";

            // In mode 1 a protected file keeps its full name; in every other case the extension is
            // replaced. For example "clip.avi" in mode 2 on an internal volume becomes
            // "<VideoFolder>\<DeviceName>\clip.mp4". The name must contain a dot for the Substring
            // call.
            if (mode == 1)
            {
                if (isDRM)
                {
                    path = path + category + "\\" + strFileName;
                }
                else
                {
                    strFileName = strFileName.Substring(0, strFileName.LastIndexOf('.'));
                    path = path + category + "\\" + strFileName;
                    path += ".svi";
                }
            }
            else if (mode == 2)
            {
                strFileName = strFileName.Substring(0, strFileName.LastIndexOf('.'));
                path = path + category + "\\" + strFileName;
                path += ".mp4";
            }
            else if (mode == 3)
            {
                strFileName = strFileName.Substring(0, strFileName.LastIndexOf('.'));
                path = path + category + "\\" + strFileName;
                path += ".sdc";
            }
            else if (mode == 4)
            {
                strFileName = strFileName.Substring(0, strFileName.LastIndexOf('.'));
                path = path + category + "\\" + strFileName;
                path += ".avi";
            }
            // For a mode outside 1 to 4, the device folder path itself is returned.
            return path;
        }

        public string GetDeviceInfo(ref DevicePhysicalInfo devInfo, string filePath, string fileName, int nVideoWidth, int nVideoHeight)
        {
            DRMManager drmManager = new DRMManager();
            bool bDRM = false;
            // Only a DRM type of 1 counts as protected and gets the license fields in
            // GetConvertInfo.
            if (drmManager.GetDRMType(filePath) == 1)
            {
                bDRM = true;
            }

            int mode = GetConvertInfo(ref devInfo, bDRM, nVideoWidth, nVideoHeight);

            string conv_path = null;
            // A non-positive mode gives a null path, since no output format applies.
            if (mode > 0)
            {
                conv_path = GetTargetPath(fileName, mode, bDRM);
            }

            return conv_path;
        }

        public void ConvertMovie()
        {
            // Marking the item as converting first makes any ConvertStart call during this method
            // return without choosing another item.
            _CurrentConvertingItem.CurrnetTaskMode = TaskMode.Task_Converting;

            DevicePhysicalInfo devInfo;
            devInfo = new DevicePhysicalInfo();

            _CurrentConvertingItem.TargetPath = GetDeviceInfo(ref devInfo, _CurrentConvertingItem._TransferItem.fullPath, _CurrentConvertingItem.FileName, _CurrentConvertingItem.nVideoWidth, _CurrentConvertingItem.nVideoHeight);

            // A resolution that is still zero or negative cannot be converted, so the item is
            // cancelled and the next waiting one is started.
            if (_CurrentConvertingItem != null && (devInfo.nLCDWidth <= 0 || devInfo.nLCDHeight <= 0))
            {
                _CurrentConvertingItem.OnCancelTask(this, null);
                ConvertStart();
                return;
            }

            // The window handle is looked up and hooked a single time, on the first conversion.
            if (_hWndSource == null)
            {
                _hWndSource = PresentationSource.FromVisual(_ParentCtrl.ParentCtrl as Visual) as HwndSource;
                _hWndSource.AddHook(_ParentCtrl.WndProc);
            }

            // M100S Fix
            if (_ParentCtrl.DeviceConnection.ModelName.ToLower().Contains("m100s"))
            {
                // For one model name, the output is never larger than the source in either
                // dimension.
                if (devInfo.nLCDHeight > _CurrentConvertingItem.nVideoHeight )
                    devInfo.nLCDHeight = _CurrentConvertingItem.nVideoHeight;
                if (devInfo.nLCDWidth > _CurrentConvertingItem.nVideoWidth )
                    devInfo.nLCDWidth = _CurrentConvertingItem.nVideoWidth;
            }

            // The converter prefix defaults to the device name and is replaced by the serial from
            // the stored profile when that profile has the checked item.
            string prefixCCL = DeviceName;
            string szSerial = string.Empty;
            ProfileAccessor profileManager = new ProfileAccessor();
            IDeviceProfile profile = profileManager.GetStoredDeviceProfile(DeviceName, "Contents");

            string modelCode = string.Empty;
            if (profile != null)
            {
                if (profile.CheckItem(196608))
                {
                    szSerial = profile.GetPropertyValue(196643);
                    modelCode = profile.GetPropertyValue(196644);
                }
            }

            if (!string.IsNullOrEmpty(szSerial))
            {
                prefixCCL = szSerial;
            }

            // The converter session id is the connection id, plus 500 for an external volume on
            // external memory; for example id 3 becomes 503. CancelConvert derives it the same
            // way, so that its stop call reaches this session.
            int LCC_Handle = _ParentCtrl.DeviceConnection.DeviceConnectionID;
            if (_ParentCtrl.DeviceConnection.ConnectionMode == ConnectionMode.ExternalMemory && _ParentCtrl.DeviceConnection.VolumeInfo == VolumeInfo.External)
            {
                LCC_Handle += 500;
            }
            // The session is initialised against the hooked window, optionally told the base model
            // code, and then given the source, target, prefix and settings.
            VideoConverter.MCL_Init(_hWndSource.Handle, null, LCC_Handle);
            if (!string.IsNullOrEmpty(modelCode))
            {
                VideoConverter.MCL_SetContentsBaseModel(LCC_Handle, modelCode);
            }
            VideoConverter.MCL_FileToSVI(_CurrentConvertingItem._TransferItem.fullPath, _CurrentConvertingItem.TargetPath, prefixCCL, devInfo, true, 0u, LCC_Handle);

            // Flags the item so that the remove and cancel paths close the device operation opened
            // here.
            _CurrentConvertingItem.isStartOperation = true;
            _ParentCtrl.DeviceConnection.StartOperation(DeviceConnectionOperation.DATA_TRANSFER);
        }

        public void Start(TransferInfoItem item)
        {
            // Items are matched by reference, and only the first match is started.
            foreach (DataTransferItem datatransferitem in dataSource)
            {
                if (datatransferitem._TransferItem == item)
                {
                    // A direct item starts its job at once; a conversion item goes through
                    // ConvertStart, which starts the first waiting conversion in the list rather
                    // than necessarily this one.
                    if (datatransferitem.IsConvertContent == false)
                        datatransferitem.fileJob.Begin();
                    else
                        ConvertStart();

                    break;
                }
            }
        }

        #region Clicking Handler

        public void ReturnToItemView()
        {
            ui_grdMain.Visibility = Visibility.Collapsed;
            ui_grdRootBorder.Visibility = Visibility.Visible;
        }

        private void OnTransferItem( object sender, RoutedEventArgs e )
        {
            ReturnToItemView();
        }

        private double GetTextBlockLenght(TextBlock tbl)
        {
            // Measures the rendered width of the text with the block's own font settings, which
            // can be larger than ActualWidth when the text is cut off.
            double fontsize = tbl.FontSize;
            FontFamily family = tbl.FontFamily;
            FontStyle style = tbl.FontStyle;
            FontWeight weight = tbl.FontWeight;
            FontStretch strech = tbl.FontStretch;
            Typeface type = new Typeface(family, style, weight, strech);

            FormattedText ft = new FormattedText(tbl.Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, type, fontsize, Brushes.Gray);

            return ft.Width;
        }

        private void ui_tbkContent_Scroll(object sender, MouseEventArgs e)
        {
            // Clearing first keeps any animation from a previously hovered block out of the
            // storyboard.
            _contentStoryBoard.Children.Clear();

            var tb = sender as TextBlock;
            if (tb == null)
                return;

            tb.TextTrimming = TextTrimming.None;

            _contentStoryBoard.RepeatBehavior = RepeatBehavior.Forever;
            _contentStoryBoard.AutoReverse = true;

            // A fresh translate effect covering the whole text is what the animation's path
            // TextEffects[0].Transform.X moves.
            tb.TextEffects = new TextEffectCollection();
            var txtCol = new TextEffect {PositionCount = int.MaxValue};
            txtCol.Transform = new TranslateTransform();
            tb.TextEffects.Add(txtCol);

            // The target is looked up by name, so the text block needs a Name in this window's
            // namescope.
            Storyboard.SetTargetName(_titleAnimation, tb.Name);

            var propertyPath = new PropertyPath("TextEffects[0].Transform.X");
            Storyboard.SetTargetProperty(_titleAnimation, propertyPath);

            // Only text wider than its box scrolls. For a 300-wide text in a 200-wide box, the
            // text slides to -100 over 100 x 25 = 2500 ms, then reverses, and repeats.
            if (GetTextBlockLenght(tb) > tb.ActualWidth)
            {
                _titleAnimation.To = tb.ActualWidth - GetTextBlockLenght(tb);
                _titleAnimation.Duration = new Duration(TimeSpan.FromMilliseconds((GetTextBlockLenght(tb) - tb.ActualWidth) * 25));
                _titleAnimation.From = 0;

                _contentStoryBoard.Children.Add(_titleAnimation);
                // Begun as controllable on this window, so that Stop(this) in the mouse-leave
                // handler can halt it.
                _contentStoryBoard.Begin(this, true);
            }
        }

        private void ui_tbkContent_ScrollOff(object sender, MouseEventArgs e)
        {
            var tb = sender as TextBlock;
            // Puts the ellipsis back and stops the scroll, which ends with the text at its
            // unscrolled position.
            tb.TextTrimming = TextTrimming.CharacterEllipsis;

            _contentStoryBoard.Stop(this);
        }
        #endregion
        
        #region method

        /// <summary>
        /// Replaces the size of the first item that owns the job with the current length of the
        /// file at path, such as a newly converted output.
        /// </summary>
        public void ChangeFileSize(IFileJob_ filejob, string path)
        {
            foreach (DataTransferItem item in dataSource)
            {
                if (item.fileJob == filejob)
                {
                    FileInfo fileinfo = new FileInfo(path);
                    item.FileSize = (ulong)fileinfo.Length;
                    break;
                }
            }
        }

        public void ChangeTask()
        {
            // Finds the item in conversion and moves it to waiting for transfer, since the
            // converted file now exists.
            foreach (DataTransferItem item in dataSource)
            {
                if (item.CurrnetTaskMode == TaskMode.Task_Converting)
                {
                    item.CurrnetTaskMode = TaskMode.Task_Wait;

                    // The job's source is switched to the converted file and its size updated
                    // before the transfer begins, so progress and time estimates use the new file.
                    _CurrentConvertingItem.fileJob.SourceChange(item.TargetPath);
                    ChangeFileSize(_CurrentConvertingItem.fileJob, item.TargetPath);
                    _CurrentConvertingItem.fileJob.Begin();
                    // The field is cleared before ConvertStart so that it picks the next waiting
                    // item and does not run the finished one again.
                    _CurrentConvertingItem = null;
                    ConvertStart();
                    break;
                }
            }
        }

        public void CancelAllItems(bool isPopup)
        {
            int cancelCnt = 0, nMusicCnt = 0, nPhotoCnt = 0, nVideoCnt = 0, nEtcCnt = 0, nRingtoneCnt = 0, nErrCnt = ErrorCnt + RemoveCnt;
            int nNotSupportCnt = NotSupportCnt;

            // Completed items are only counted; all others are cancelled and counted as cancelled.
            // Unlike GetContentsTypeCount, ringtone-like audio always counts as a ringtone here.
            for (int i = dataSource.Count - 1; i >= 0; i--)
            {
                if (dataSource[i].CurrnetTaskMode == TaskMode.Task_Complete)
                {
                    if ((dataSource[i].FileMediaType & EMediaType.MT_AUDIO) > 0)
                    {
                        if (dataSource[i].FileMediaType == EMediaType.MT_AUDIO_RINGTONE || dataSource[i].FileMediaType == EMediaType.MT_AUDIO_MID || dataSource[i].FileMediaType == EMediaType.MT_AUDIO_RINGTONE || dataSource[i].FileMediaType == EMediaType.MT_AUDIO || dataSource[i].FileMediaType == EMediaType.MT_AUDIO_RINGTONE)
                            nRingtoneCnt++;
                        else
                            nMusicCnt++;
                    }
                    else if ((dataSource[i].FileMediaType & EMediaType.MT_VIDEO) > 0)
                        nVideoCnt++;
                    else if ((dataSource[i].FileMediaType & EMediaType.MT_PHOTO) > 0)
                        nPhotoCnt++;
                    else
                        nEtcCnt++;
                }
                else
                {
                    // Waiting items are marked cancelled, and the one in conversion has its
                    // converter stopped.
                    if (dataSource[i].CurrnetTaskMode == TaskMode.Task_Wait || dataSource[i].CurrnetTaskMode == TaskMode.Task_WaitForConvert)
                        dataSource[i].CurrnetTaskMode = TaskMode.Task_Cancel;
                    else if (dataSource[i].CurrnetTaskMode == TaskMode.Task_Converting)
                    {
                        CancelConvert();
                    }
                    // The job's end handler is detached before the cancel, so the item's own end
                    // handling does not run for it.
                    dataSource[i].fileJob.JobEnd -= dataSource[i].FileTransfer_JobEnd;
                    dataSource[i].fileJob.CancelTransfer();
                    cancelCnt++;

                    // Operations this batch opened on the device are closed, keeping its count
                    // balanced.
                    if (dataSource[i].isStartOperation)
                    {
                       _ParentCtrl.DeviceConnection.EndOperation(DeviceConnectionOperation.DATA_TRANSFER);
                    }
                }
            }

            // The window is cleared before the summary popup, but the counts were taken into
            // locals during the loop.
            CloseWindow();

            if (isPopup)
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { BrowserOpen(false, nMusicCnt, nVideoCnt, nPhotoCnt, nEtcCnt, nErrCnt, nNotSupportCnt, cancelCnt, nRingtoneCnt); }));

        }

        public void CancelConvert()
        {
            // Exceptions from the stop call are swallowed, so the item is still marked cancelled
            // and the queue moves on.
            try
            {
                int LCC_Handle = _ParentCtrl.DeviceConnection.DeviceConnectionID;
                if (_ParentCtrl.DeviceConnection.ConnectionMode == ConnectionMode.ExternalMemory && _ParentCtrl.DeviceConnection.VolumeInfo == VolumeInfo.External)
                {
                    LCC_Handle += 500;
                }
                VideoConverter.MCL_Stop(LCC_Handle, true);
            }
            catch (Exception)
            {
            }
            // The field is cleared before ConvertStart so that the next waiting item is picked.
            _CurrentConvertingItem.CurrnetTaskMode = TaskMode.Task_Cancel;
            _CurrentConvertingItem = null;

            ConvertStart();
        }

        public void CloseWindow()
        {
            // Clears the list, which the bound list box reflects, and resets every counter, total
            // and progress value together. Callers that need the counts must read them before
            // calling this.
            dataSource.Clear();

            _CurrentConvertingItem = null;

            TransferFileSize = 0;
            NotSupportCnt = 0;

            ErrorCnt = 0;
            RemoveCnt = 0;

            ui_prgTotal.Value = 0;
            ui_prgTotal.Maximum = 0;

            NotJoinDosirakCnt = 0;

            _ParentCtrl.SetProgressValue(0, null);
            
            if (ParentFrame != null)
                ParentFrame.Visibility = Visibility.Hidden;

            isShowWindow = false;
        }

        /// <summary>
        /// update remaining time of contents
        /// </summary>
        /// <param name="filejob">IFileJob_</param>
        /// <param name="jobinfo">IFileJob_ jobinfo</param>
        /// <param name="transferRate">transferred files</param>
        /// <param name="fileSize">total fileSize</param>
        public void FileSizeCalcTimer_Tick(IFileJob_ filejob, IFileJobInfo_ jobinfo, double transferRate, ulong fileSize)
        {
            double addtime = 0;
            ulong remainFileSize = GetRemainFileSize((IFileJob_)filejob, jobinfo.Current, fileSize, out addtime);
            // The remaining bytes are divided by ten times the rate, plus the photo allowance. For
            // example 5,000,000 bytes at a rate of 50,000 give 10 plus that allowance. The total
            // with the conversion estimate is stored in _RemainTime.
            _remainTransferTime = (int)(remainFileSize / (transferRate * 10) + addtime);
            _RemainTime = _remainConvertTime + _remainTransferTime;
        }

        /// <summary>
        /// calculate remaining file size when transfer on progress
        /// </summary>
        /// <param name="fileJob">IFileJob_</param>
        /// <param name="currentProgress">current Progress filjob's</param>
        /// <param name="fileSize">file size</param>
        /// <returns></returns>
        public ulong GetRemainFileSize(IFileJob_ fileJob, double currentProgress, ulong fileSize, out double time)
        {
            // Adds the unsent part of the current file to the sizes of all waiting items. For
            // example a 1000-byte file at 40 gives 1000 - (1000 / 100) x 40 = 600. fileSize / 100
            // is integer division, so 1050 gives 650.
            ulong remainsize = 0;
            ulong sumremain = 0;
            double addTimefortranscode = 0;
            // calc for current ss
            remainsize = (ulong)(fileSize - ((fileSize / 100) * currentProgress));

            // calc for remian ss
            foreach (DataTransferItem item in dataSource)
            {

                // Only waiting items count; finished, cancelled and in-progress items add nothing.
                if (item.CurrnetTaskMode == TaskMode.Task_Wait || item.CurrnetTaskMode == TaskMode.Task_WaitForConvert)
                {
                    sumremain += item.FileSize;
                    // Tests the photo bits of the item's type through the enum hash codes; each
                    // waiting photo adds 0.2 to the returned time.
                    if ((item.FileMediaType.GetHashCode() & EMediaType.MT_PHOTO.GetHashCode()).GetHashCode() == EMediaType.MT_PHOTO.GetHashCode())
                    {
                        addTimefortranscode = addTimefortranscode + 0.2;
                    }
                }
            }
            OBRARENLogger.OutputDebugString(string.Format("addable Time = {0}", addTimefortranscode));
            time = addTimefortranscode;
            return sumremain + remainsize;
        }

        private void DisplayRemainTimer(object sender, EventArgs e)
        {
            ReloadRemainTime();
        }

        /// <summary>
        /// Re Calculation remaining time
        /// </summary>
        public void ReloadRemainTime()
        {
            // A zero transfer estimate is raised to 10 while conversion time remains. In both
            // cases the label shows the latest _RemainTime.
            if (_remainTransferTime == 0)
            {
                if (_remainConvertTime > 0)
                    _remainTransferTime = 10;
                _RemainTime = _remainConvertTime + _remainTransferTime;
            }

            ui_tbkProgressTime.Text = _FileManager.GetPlayTimeToString((uint)_RemainTime);
        }

        /// <summary>
        /// Search converted resolution by current resolution
        /// </summary>
        /// <param name="value">target resolution string</param>
        public void SearchResolution(ref DevicePhysicalInfo devInfo, string value, int nVideoWidth, int nVideoHeight)
        {
            // Takes a list such as "320x240;480x272;", trims the trailing ';', and picks the entry
            // closest to the video size, width first and then height.
            value = value.TrimEnd(new[] { ';' });
            string[] tempValue = value.Split(';');
            int plusValue, plusValue1;

            // The running minimum distances start high, so the first entry always passes the width
            // test.
            int nMinWidth = 100000, nMinHeight = 100000;
            List<string> FilterResoution = new List<string>();
            try
            {
                // Entries are kept whenever their width distance is at or below the running
                // minimum. Earlier entries that were kept with a larger distance stay in the list,
                // and the last pass filters them out.
                foreach (string temp in tempValue)
                {
                    string[] tempResolution = temp.Split('x');
                    plusValue = Math.Abs(nVideoWidth - int.Parse(tempResolution[0]));
                    if (plusValue <= nMinWidth)
                    {
                        nMinWidth = plusValue;
                        FilterResoution.Add(temp);
                    }
                }

                // The height minimum is taken over every kept entry, not only those at the final
                // width minimum.
                foreach (string it in FilterResoution)
                {
                    string[] tempResolution1 = it.Split('x');
                    plusValue1 = Math.Abs(nVideoHeight - int.Parse(tempResolution1[1]));
                    if (plusValue1 <= nMinHeight)
                    {
                        nMinHeight = plusValue1;
                    }
                }
                // The first entry at both minimums wins. For a 400x300 video and
                // "320x240;480x272;480x320", the width distances are all 80 and the height minimum
                // is 20, so 480x320 is chosen. If no entry has both minimums, devInfo is left as
                // it was.
                foreach (string t in FilterResoution)
                {
                    string[] tempResolution = t.Split('x');
                    if (Math.Abs(nVideoWidth - int.Parse(tempResolution[0])) == nMinWidth && Math.Abs(nVideoHeight - int.Parse(tempResolution[1])) == nMinHeight)
                    {
                        devInfo.nLCDWidth = int.Parse(tempResolution[0]);
                        devInfo.nLCDHeight = int.Parse(tempResolution[1]);
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // A value that cannot be parsed falls back to 320x240.
                devInfo.nLCDWidth = 320;
                devInfo.nLCDHeight = 240;
            }

            
        }

        /// <summary>
        /// Compares full paths as exact strings, so a path that differs in case or separators
        /// counts as a different item.
        /// </summary>
        public bool IsExistItem(string sourcePath)
        {
            bool isExist = false;
            foreach (DataTransferItem item in dataSource)
            {
                if (item._TransferItem.fullPath == sourcePath)
                {
                    isExist = true;
                    break;
                }
            }
            return isExist;
        }

        /// <summary>
        /// Sums the sizes of every listed item that is not cancelled, including items already
        /// complete.
        /// </summary>
        public ulong GetTransferFileSize()
        {
            ulong size = 0;

            foreach (DataTransferItem item in dataSource)
                if (item.CurrnetTaskMode != TaskMode.Task_Cancel)
                    size += item.FileSize;

            return size;
        }

        /// <summary>
        /// Sums the non-cancelled audio items whose type is ringtone, MID or plain audio; other
        /// audio subtypes are left out.
        /// </summary>
        public ulong GetTransferMMDASize()
        {
            ulong size = 0;

            foreach (DataTransferItem item in dataSource)
                if (item.CurrnetTaskMode != TaskMode.Task_Cancel && (item.FileMediaType & EMediaType.MT_AUDIO) > 0)
                {
                    if (item.FileMediaType == EMediaType.MT_AUDIO_RINGTONE ||
                        item.FileMediaType == EMediaType.MT_AUDIO_RINGTONE ||
                        item.FileMediaType == EMediaType.MT_AUDIO_RINGTONE ||
                        item.FileMediaType == EMediaType.MT_AUDIO_MID ||
                        item.FileMediaType == EMediaType.MT_AUDIO)
                        size += item.FileSize;
                }

            return size;
        }
        #endregion
    }
}
