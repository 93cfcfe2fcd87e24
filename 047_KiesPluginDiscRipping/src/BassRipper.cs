/*
 * Rips audio CD tracks to files with the BASS library and its CD, encoder and WMA add-ons. The
 * constructor picks the drive index and initializes BASS. SetEncoding then supplies the drive,
 * destination folder, output type and track list, and Start runs EncodingThread on a background
 * thread. For each track, DoEncoding opens a decoding stream and either feeds it to the WMA
 * encoder, which writes the file itself, or pipes it through a command-line encoder whose output
 * MyEncodingWriter appends to a file. Every track reuses the same handle, file stream and progress
 * fields, so tracks are encoded one at a time, and Stop only sets flags that the loops poll.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Cd;
using Un4seen.Bass.AddOn.Enc;
using Un4seen.Bass.AddOn.Wma;
using System.IO;
using System.Threading;

namespace Kies.Plugin.DiscRipping
{ 
    public class BassRipper : IRipper
    {
        /// <summary>
        /// Raised with the percent done, zero, the item count, the track number and the output
        /// name, and only when the whole percent rises, so at most 100 times per track.
        /// </summary>
        public event ProgressEventHandler OnBurnProgressEvent = null;
        public event FinishEventHandler OnFinishEvent = null;
        public event ResultEventHandler OnResultEvent = null;
        public event ErrorEventHandler OnErrorEvent = null;

        /// <summary>
        /// Sample rate given to BASS_Init and to the WMA encoder, which is opened with two
        /// channels.
        /// </summary>
        private readonly int _frequancy = 44100;
        /// <summary>
        /// Largest number of bytes asked for in each BASS_ChannelGetData call; it equals the length
        /// of encBuffer.
        /// </summary>
        private readonly int MAX_BUFFER_SIZE = 20000;

        private FileStream encodingFileStream = null;
        /// <summary>
        /// Holds the callback delegate for the life of the instance, so it stays reachable while
        /// the native encoder may call it.
        /// </summary>
        private ENCODEPROC _myEndoderProc = null;

        private DiscRipping _plugin = null;

        private RippingTypeItem _rippingType = null;
        private RipperType Type = RipperType.Bass;
        private List<RippingItem> _rippingItems = new List<RippingItem>();

        /// <summary>
        /// Index into the array returned by BASS_CD_GetInfos, not a drive letter.
        /// </summary>
        private int _curDrive = 0;
        private bool _isCanceled = false;
        private bool _isInitialized = false;
        private bool IsDiscEject { get; set; }
        private string _targetPath = null;

        private byte[] encBuffer = new byte[20000];

        private long _totalTime = 0;
        private long _streamSize = 0;
        private int wmaHandle = 0;
        private int chan = 0;

        /// <summary>
        /// Progress shared with the encoding loops: a percent in AudioEncoding, a count of bytes
        /// read in WMAEncoding.
        /// </summary>
        private long _pos = 0;

        public BassRipper(DiscRipping plugin, string driveLetter)
        {
            _plugin = plugin;
            SetDrive(driveLetter);
            //initialize the output device
            Initialize();
        }

        /// <summary>
        /// Encoder callback: copies each block of encoded output from unmanaged memory into a new
        /// array and appends it to encodingFileStream. An empty block is only logged, and an
        /// IOException is reported through OnErrorEvent rather than thrown back into native code.
        /// </summary>
        private void MyEncodingWriter(int handle, int channel, IntPtr buffer, int length, IntPtr user)
        {
            try
            {
                if (length > 0 && encodingFileStream != Stream.Null)
                {
                    byte[] data = new byte[length];
                    System.Runtime.InteropServices.Marshal.Copy(buffer, data, 0, length);
                    encodingFileStream.Write(data, 0, length);
                }
                else
                {
                    _plugin.KiesLogger.Log("#### Disc Ripping ####-----------------length = {0}", length);
                }
            }
            catch (IOException ioe)
            {
                OnErrorEvent(new ErrorEventArgs(Type, ErrorType.System, ioe));
            }
        }

        /// <summary>
        /// Pulls decoded data from chan until a read returns 0, the channel or encoder stops, or
        /// the run is cancelled; each read also feeds the encoder attached by BASS_Encode_Start.
        /// Success needs no BASS error and progress at exactly 100.
        /// </summary>
        private bool AudioEncoding(object param)
        {
            BASSError err = BASSError.BASS_OK;
            try
            {
                int len = -1;

                _pos = 0;
                int count = _rippingItems.Count;
                int index = (param as RippingItem).TrackNo; ;
                string fileName = (param as RippingItem)._reNamed;

                int pos = 0;
                while (!_isCanceled
                        && BASSActive.BASS_ACTIVE_PLAYING == Bass.BASS_ChannelIsActive(chan)
                        && len != 0) 
                {
                    
                    try
                    {
                        len = Bass.BASS_ChannelGetData(chan, encBuffer, MAX_BUFFER_SIZE);
                        // Integer percent of position over length, e.g. position 1,058,400 of
                        // 2,116,800 bytes gives 50; multiplying by 100 before dividing keeps the
                        // fraction from truncating to 0.
                        _pos = Bass.BASS_ChannelGetPosition(chan) * 100/ Bass.BASS_ChannelGetLength(chan);
                    }
                    catch (System.Exception ex)
                    {
                        _plugin.KiesLogger.Log(string.Format("Exception : {0}\r\nStacTrace:{1}", ex.Message, ex.StackTrace));
                    }

                    if (_pos > pos)
                    {
                        pos = (int) _pos;
                        OnBurnProgressEvent(pos, 0, count, index, fileName);
                        _plugin.KiesLogger.Log(string.Format("AudioEncoding :  len:{0:d},pos:{1:d}", len, _pos));
                    }
                    
                    var encodeActive = BassEnc.BASS_Encode_IsActive(chan);
                    if (encodeActive != BASSActive.BASS_ACTIVE_PLAYING || _isCanceled)
                        break;
                }
                BassEnc.BASS_Encode_Stop(chan);
                encodingFileStream.Seek(0, SeekOrigin.End);
                encodingFileStream.Close();
                Bass.BASS_StreamFree(chan);

                // BASS reports the error of its most recent call, here the freeing of the stream.
                err = Bass.BASS_ErrorGetCode();

            }
            catch (System.Exception exp)
            {
                err = Bass.BASS_ErrorGetCode();
                _plugin.KiesLogger.Log(string.Format("Exception : {0}\r\nStacTrace:{1}", exp.Message, exp.StackTrace));
            }
            _plugin.KiesLogger.Log(string.Format("Bass Error:{0}",err.ToString()));

            // A cancelled or cut-short track ends below 100 and counts as failed.
            if (err == BASSError.BASS_OK && 100 == _pos)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// WMA path: reads up to MAX_BUFFER_SIZE bytes at a time and hands them to the WMA encoder,
        /// stopping at the first failed write. Because _pos counts bytes here, success needs the
        /// whole stream length read.
        /// </summary>
        private bool WMAEncoding(object param)
        {
            int len = -1;
            _pos = 0;
            int count = _rippingItems.Count;

            RippingItem rip = param as RippingItem;
            if (rip == null)
                return false;

            int index = rip.TrackNo;
            string fileName = rip._reNamed;

            long total = Bass.BASS_ChannelGetLength(chan);

            int pos = 0;

            while (!_isCanceled && BASSActive.BASS_ACTIVE_PLAYING == Bass.BASS_ChannelIsActive(chan) && len != 0)
            {
                len = Bass.BASS_ChannelGetData(chan, encBuffer, MAX_BUFFER_SIZE);
                if (!BassWma.BASS_WMA_EncodeWrite(wmaHandle, encBuffer, len))
                    break;
                _pos += len;
                // Percent in floating point, e.g. 1,058,400 of 2,116,800 bytes gives 50; a
                // progress event fires only when this whole number rises.
                var curPos = (int) (_pos * 100.0 / total);
                if (curPos > pos)
                {
                   pos = curPos;
                   OnBurnProgressEvent(pos, 0, count, index, fileName);
                }
                
                
            }
            // close the encoder (will also send out any remaining data
            BassWma.BASS_WMA_EncodeClose(wmaHandle);

            // finalize the I/O tasks
            Bass.BASS_StreamFree(chan);

            BASSError err = Bass.BASS_ErrorGetCode();
            // Succeeds only when the last BASS call reported no error and every byte of the track
            // was read.
            if (err == BASSError.BASS_OK && _pos == total)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Encodes one track end to end: bitrate from the quality setting, a decoding stream for
        /// the track, then the WMA branch or the command-line branch. It returns false when the
        /// encoder fails to open or on any exception, which is also reported through OnErrorEvent.
        /// The drive is released in every case.
        /// </summary>
        private bool DoEncoding(RippingItem item)
        {
            bool ret = false;

            try
            {
                /*
                 * The AddOn bx compresses raw wave data to normal wave or to WMA-bx,MP3-bx and OGG-Vorbis-Files. 
                 * It can do that streamed, so if you compress to MP3-bx for example, you could stream it online. 
                 * A CallBack procedure, which is to be set by the BASS_Encode_Start() function, takes over 
                 * the delivery of the encoded wave-data. You can choose an encryption execution file, 
                 * which is called with output file name as first and sample rate 
                 * and channels numbers as second and third parameter. 
                 * That execution file can be executed automatically or manually 
                 * with the help of the BASS_Encode_StartCMD() function.
                 */

                int br = DiscRippingUtil.GetBitrate(_rippingType.Quality);

                // Stays empty for types other than MP3, WMA and OGG; the WMA branch below does not
                // use it.
                string cmd = string.Empty;

                // We are going to use lame
                if (_rippingType.Type == MusicType.MP3 || _rippingType.Type == MusicType.WMA )
                {
                    // The command line to do it
                    cmd =  string.Format("lame -b {0} -",br);
                }
                else if (_rippingType.Type == MusicType.OGG)
                    cmd = string.Format("oggenc -b {0} -", br);

                // Create a stream from the CD track
                chan = BassCd.BASS_CD_StreamCreate((int)_curDrive, (item.TrackNo - 1), BASSFlag.BASS_STREAM_DECODE);

                // BASS numbers tracks from 0, hence TrackNo - 1 above (track 1 is index 0), and
                // the decode flag makes the stream give data only through ChannelGetData. A zero
                // handle means no stream was created, and the buffer settings are then skipped.
                if (chan != 0)
                {
                    long length = Bass.BASS_ChannelGetLength(chan); // length in bytes

                    _totalTime = length;
                    _streamSize = length;
                    // Buffer length and update period in milliseconds, applied to BASS globally
                    // before encoding starts.
                    Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_BUFFER, 1000);
                    Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_UPDATEPERIOD, 10);
                }
                // Setup the encoder
                string dstFileName = string.Format(@"{0}\{1}", _targetPath, item._reNamed);
                // Setup the encoder

                if (_rippingType.Type == MusicType.WMA)
                {

                    // Opens the output file at 44100 Hz stereo with the bitrate in bits per
                    // second, e.g. a quality bitrate of 128 becomes 128000.
                    wmaHandle = BassWma.BASS_WMA_EncodeOpenFile(_frequancy, 2, BASSWMAEncode.BASS_UNICODE, br * 1000, dstFileName);

                    // Write the encoded data to file 
                    BASSError be = Bass.BASS_ErrorGetCode();

                    // Returning here still runs the finally block, so the drive is released.
                    if (be != BASSError.BASS_OK)
                        return false;
                    ret = WMAEncoding(item);
                }
                else
                {
                    // Start it!
                    encodingFileStream = File.Create(dstFileName);
                    if (encodingFileStream == Stream.Null)
                        return false;
                    // MyEncodingWriter receives the external encoder's output through this
                    // delegate, while the command in cmd is fed the decoded samples from chan.
                    _myEndoderProc = new ENCODEPROC(MyEncodingWriter);
                    BassEnc.BASS_Encode_Start(chan, cmd, BASSEncode.BASS_ENCODE_DEFAULT, _myEndoderProc, System.IntPtr.Zero);
                    Bass.BASS_ChannelPlay(chan, false);
                    // Encode!
                    ret = AudioEncoding(item);
                }
            }
            catch (Exception e)
            {
                _plugin.KiesLogger.Log(string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                OnErrorEvent(new ErrorEventArgs(Type, e));
            }
            finally
            {
                // Free the CD
                BassCd.BASS_CD_Release((int)_curDrive);
            }

            return ret;
        }

        /// <summary>
        /// Worker thread body: encodes the items in list order, reports each outcome through
        /// OnResultEvent, and then reports the totals through OnFinishEvent unless cancelled.
        /// failCount starts at the item count and drops with each success, so items skipped by a
        /// break count as failures; e.g. 3 of 10 tracks done before space runs out gives 3 and 7.
        /// </summary>
        private void EncodingThread()
        {
            int successCount = 0;
            int failCount = _rippingItems.Count;

            IsDiscEject = false;
            
            foreach (RippingItem item in _rippingItems)
            {
                if (_isCanceled || IsDiscEject)
                    break;
                string dstFileName = string.Format(@"{0}\{1}", _targetPath, item._reNamed);

                // Checked before each track; too little free space reports this item as failed and
                // ends the run.
                if (!IsAvailableRipping(_targetPath))
                {
                    OnResultEvent(new ResultEventArgs(Type, item, ResultCode.FAILED));
                    break;
                }

                if (DoEncoding(item))
                {
                    ++successCount;
                    --failCount;
                    _plugin.KiesLogger.Log(string.Format("Encoding Success : {0}", dstFileName));
                    // A track that finishes after cancellation is counted but gets no SUCCESS
                    // result.
                    if (_isCanceled)
                        break;
                    OnResultEvent(new ResultEventArgs(Type, item, ResultCode.SUCCESS));
                }
                else
                {
                    _plugin.KiesLogger.Log(string.Format("Encoding Failed : {0}", dstFileName));
                    OnResultEvent(new ResultEventArgs(Type, item, ResultCode.FAILED));
                    if (_isCanceled)
                        break;
                }

                Thread.Sleep(500);
            }
            // Totals are not reported after a cancel.
            if (!_isCanceled && OnFinishEvent != null)
                OnFinishEvent(new ResultEventArgs(Type, successCount, failCount, false));
        }

        /// <summary>
        /// True when the root drive of the destination has at least 10,000 KB free, e.g. 9,000,000
        /// bytes is 8,789 KB and fails.
        /// </summary>
        private bool IsAvailableRipping(string targetPath)
        {
            DirectoryInfo info = new DirectoryInfo(targetPath);
            DriveInfo driveInfo = new DriveInfo(info.Root.FullName);
            if ((driveInfo.AvailableFreeSpace / 1024 ) < 10000)
                return false;
            return true;
        }

        /// <summary>
        /// Matches each drive letter's text to the argument by exact string equality; with no
        /// match, _curDrive keeps its current value, which is 0 on a new instance.
        /// </summary>
        private void SetDrive(string driveLetter)
        {
            BASS_CD_INFO[] infos = BassCd.BASS_CD_GetInfos();
            for (int index = 0; index < infos.Length; index++)
            {
                BASS_CD_INFO inf = infos[index];
                if (inf.DriveLetter.ToString().Equals(driveLetter))
                {
                    _curDrive = index;
                    break;
                }
            }
        }

        /// <summary>
        /// Initializes BASS on the default output device (-1) at 44100 Hz and queries the drive
        /// chosen by SetDrive, so SetDrive must run first, as the constructor ensures.
        /// </summary>
        public void Initialize()
        {
            if (!Bass.BASS_Init(-1, _frequancy, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero, Guid.Empty))
            {
                _isInitialized = false;
            }
            BASS_CD_INFO info = new BASS_CD_INFO();
            if (!BassCd.BASS_CD_GetInfo(_curDrive, info))
            {
                _isInitialized = false;
            }
            _isInitialized = true;
        }

        /// <summary>
        /// Returns at once; SetEncoding must already have supplied the path, type and items, since
        /// the thread reads them without checks.
        /// </summary>
        public void Start()
        {
            Thread bassThread = new Thread(new ThreadStart(EncodingThread));
            bassThread.IsBackground = true;
            bassThread.SetApartmentState(ApartmentState.MTA);
            bassThread.Start();
        }

        /// <summary>
        /// Only raises the flag; the loops see it after the current buffer read or track finishes.
        /// </summary>
        public void Stop()
        {
            _isCanceled = true;
        }

        /// <summary>
        /// Besides cancelling, marks the stop as a disc ejection, which EncodingThread also checks
        /// before each track.
        /// </summary>
        public void Stop(bool IsDiscEject)
        {
            _isCanceled = true;
            this.IsDiscEject = IsDiscEject;
        }

        /// <summary>
        /// Resolves the drive again and keeps the given list itself rather than a copy.
        /// </summary>
        public void SetEncoding(string driveLetter, string destinationPath, RippingTypeItem rippingType, List<RippingItem> rippingItems)
        {
            SetDrive(driveLetter);
            _targetPath = destinationPath;
            _rippingType = rippingType;
            _rippingItems = rippingItems;
        }

        public bool IsReady()
        { 
            return _isInitialized;
        }
    }
}
