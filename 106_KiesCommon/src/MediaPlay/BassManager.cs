/*
 * Plays one local file or URL at a time through the BASS audio library, and picks a decoding path
 * for each file from its extension and from probes of the file. Plain formats go straight to BASS.
 * DRM-protected MP3s and MP3HD files are fed to BASS through user file callbacks that pull bytes
 * from the DRM manager or from the native MP3HD decoder. Some container formats are handed to the
 * system's associated program instead. SetSource or SetUrlSource must run before Play, Pause, Stop
 * and the position and duration queries, because all of them act on the single _stream handle it
 * creates. An end-of-stream sync frees the finished channel on the UI dispatcher and raises
 * EndPositionEvent, and a DSP hook passes decoded audio through the DNSe effecter for every type
 * except WAV.
 */
using System;
using System.IO;
using System.Text;
using Kies.Common.Util;
using System.Windows;
using System.Diagnostics;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using Un4seen.Bass;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

namespace Kies.Common.MediaPlay
{
    /// <summary>
    /// Each instance initialises BASS on the default output device at 44100 Hz and tracks the
    /// current playback channel in _stream. The helper stream methods near the end create separate
    /// handles that the caller owns.
    /// </summary>
    public class BassManager
    {
        /// <summary>
        /// Passed by value to every MP3HD decoder import and written only by open_mp3HD through its
        /// out parameter. This class reads only MP3HD_DECODER_HANDLE and treats IntPtr.Zero as no
        /// open decoder.
        /// </summary>
        public struct MP3HD_Handle
        {
            public System.IntPtr MP3HD_DECODER_HANDLE;
            public string fileName;
            public IntPtr fileStream;
            public Byte[] in_buffer;
            public uint in_buffer_fill;
            public int[] out_buffer;
            public uint out_buffer_fill;
        }

        /// <summary>
        /// Relative folder prefix joined with each plug-in file name in InitializeBass.
        /// </summary>
        const string BASS_MODULE_PATH = @"./External/MediaModules/";

        /// <summary>
        /// Raised on the UI dispatcher thread after a stream has reached its end and been freed.
        /// </summary>
        public event EndPositionHandler EndPositionEvent;
        public delegate void EndPositionHandler();

        /// <summary>
        /// The SYNCPROC, DSPPROC and BASS_FILEPROCS objects live in fields because BASS keeps
        /// calling them through native pointers. Held only in locals, they could be reclaimed by
        /// the garbage collector while a stream still uses them.
        /// </summary>
        SYNCPROC _sync;
        DSPPROC _DNSe30Proc;

        //SyteBex
        BASS_FILEPROCS _fileProcSyteBex;
        //MP3HD
        BASS_FILEPROCS _fileProcMP3HDDecoder;

        /// <summary>
        /// Applies the DNSe effect to decoded audio from the DSP callback, with its preset set in
        /// the constructor and by SetPreset.
        /// </summary>
        DNSe30Effecter _DNSe30Effecter;
        /// <summary>
        /// Opens MP3s to decide whether they need DRM decoding, and serves the reads, seeks and
        /// length queries of the SyteBex callbacks.
        /// </summary>
        Common.Metadata.DRM.DRMManager _drmManager;
        /// <summary>
        /// Filled by open_mp3HD in Open and then read by the MP3HD callbacks. A zero
        /// MP3HD_DECODER_HANDLE makes each callback log and return its empty result.
        /// </summary>
        MP3HD_Handle _mp3HDDecoder;

        /// <summary>
        /// Byte length of the decoded PCM, computed in Open and reported to BASS by
        /// MP3HDUserLength.
        /// </summary>
        long _mp3HDLength = 0;
        /// <summary>
        /// Zero means the next read must deliver the WAV header. Each read adds one and a seek sets
        /// it to the byte offset BASS asked for, so any non-zero value sends reads to the decoder.
        /// </summary>
        long _mp3HDCurrentOffset = 0;

        /// <summary>
        /// Plug-in handles from BASS_PluginLoad, zero when a load failed; the finalizer frees all
        /// three.
        /// </summary>
        int _bassPlugInFLAC = 0;
        int _bassPlugInWMA = 0;
        int _bassPlugInCD = 0;

        /// <summary>
        /// Current BASS channel handle, zero when no stream was created. Stop and the end sync free
        /// the handle without clearing this field.
        /// </summary>
        int _stream;

        public string Source
        {
            get { return this._strFilePath; }
        }
        private string _strFilePath;
        /// <summary>
        /// Set only when stream creation fails in SetSource or SetUrlSource; the constructor resets
        /// it to BASS_OK.
        /// </summary>
        public BASSError LastError { get; set; }
        public string GetLastErrorStr()
        {
            return Enum.GetName(typeof(BASSError), this.LastError);
        }

        /// <summary>
        /// True after SetSource handed the file to an external program, so Play only records the
        /// state and makes no BASS call. SetSource and SetUrlSource clear it first.
        /// </summary>
        private bool _bExternalPlay;

         private readonly string _strYeppDomain = "yepp@musiccity";

        /// <summary>
        /// Holds an _enumPlayState value as an int. Stop and StopWithWidgetEnd return false at once
        /// while it is Stop, and SetUrlSource frees the old stream only when it is not Stop.
        /// </summary>
        public int _playState;
        public enum _enumPlayState
        {
            Play,
            Pause,
            Stop
        }

        public enum _enumMediaType
        {
            AudioDecoder,
            SyteBex,
            MP3HD,
            Melody,
            Other
        }

        /// <summary>
        /// Output rate for BASS_Init and the sample rate given to the DNSe effecter.
        /// </summary>
        private readonly int _frequancy = 44100;


        /// <summary>
        /// The DRM manager and the effecter are created before InitializeBass because that method
        /// calls into the DRM manager. The effecter starts on preset 0.
        /// </summary>
        public BassManager()
        {
            // Registers the BASS.NET wrapper before the first Bass call.
            BassNet.Registration("bass-registration@example.com", "YOUR_BASS_REGISTRATION_KEY");
            this._drmManager = new Common.Metadata.DRM.DRMManager();
            this._DNSe30Effecter = new DNSe30Effecter();
            this._DNSe30Effecter.DNSe_Init(this._frequancy);
            this._DNSe30Effecter.DNSe_Preset_SetParameters(0, false, false, this._frequancy);

            this.InitializeBass();
            // LastError is reset whatever InitializeBass reports, and its return value is not
            // kept.
            this.LastError = BASSError.BASS_OK;
        }

        /// <summary>
        /// Runs on the finalizer thread and releases the current stream and the three plug-ins.
        /// Stop or the end sync may already have freed _stream.
        /// </summary>
        ~BassManager()
        {
            Bass.BASS_StreamFree(this._stream);
            Bass.BASS_PluginFree(this._bassPlugInFLAC);
            Bass.BASS_PluginFree(this._bassPlugInWMA);
            Bass.BASS_PluginFree(this._bassPlugInCD);
        }

        #region MP3HDCallback

        /// <summary>
        /// BASS calls this when the MP3HD stream is freed. It closes the native decoder unless no
        /// decoder handle is set.
        /// </summary>
        void MP3HDUserClose(System.IntPtr user)
        {
            if (this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserClose : this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero");
                return;
            }
            close_mp3HD(this._mp3HDDecoder);
        }
        /// <summary>
        /// Reports the byte length computed in Open, or 0 when no decoder is open.
        /// </summary>
        long MP3HDUserLength(System.IntPtr user)
        {
            if (this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserLength : this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero");
                return 0;
            }

            return this._mp3HDLength;
        }
        /// <summary>
        /// Fills BASS's buffer with up to length bytes per call and returns how many it wrote; 0
        /// tells BASS there is no more data. The first call after opening, or after a seek to 0,
        /// returns the WAV header, and later calls decode samples.
        /// </summary>
        int MP3HDUserRead(System.IntPtr buffer, int length, System.IntPtr user)
        {
            if (this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserRead : this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero");
                return 0;
            }

            try
            {
                uint out_buf_fill = 0;
                const int inputByte = 4;

                byte[] byArrayData = new byte[length];

                // Offset 0 means no read has happened since the decoder was opened or sought back
                // to 0.
                if (this._mp3HDCurrentOffset == 0)
                {
                    // The header buffer is sized as length / 4 ints. getWavHeader reports the
                    // header size in bytes, and each int gives its four bytes in machine order; a
                    // 44-byte header copies 11 ints and returns 44.
                    int readSample = length / inputByte;
                    int[] in_buffer = new int[readSample];

                    // A non-zero result from getWavHeader ends the stream by returning 0.
                    if (getWavHeader(in_buffer, out out_buf_fill, this._mp3HDDecoder) != 0)
                    {
                        return 0;
                    }

                    for (int i = 0; i < out_buf_fill / inputByte; i++)
                    {
                        byte[] byteArray = BitConverter.GetBytes(in_buffer[i]);

                        for (int ii = 0; ii < inputByte; ii++)
                        {
                            byArrayData[i * inputByte + ii] = byteArray[ii];
                        }
                    }

                    length = (int)out_buf_fill;
                }
                else
                {
                    // Each decoded sample sits in one int, but only the first bitDepth / 8 bytes
                    // that BitConverter yields for it are copied; on a little-endian machine these
                    // are the low-order bytes. With length 4096 and 24-bit depth, output_byte is
                    // 3, readSample is 1365 and at most 4095 bytes are written.
                    int output_byte = getBitDepth(this._mp3HDDecoder) / 8;
                    int readSample = length / output_byte;
                    int[] in_buffer = new int[readSample];

                    // out_buf_fill comes back as a count of samples, not bytes, which is why the
                    // copy loop and the returned length both work per sample.
                    decode_mp3HD(in_buffer, (uint)readSample, out out_buf_fill, this._mp3HDDecoder);

                    for (int i = 0; i < out_buf_fill; i++)
                    {
                        byte[] byteArray = BitConverter.GetBytes(in_buffer[i]);

                        for (int ii = 0; ii < output_byte; ii++)
                        {
                            byArrayData[i * output_byte + ii] = byteArray[ii];
                        }
                    }
                    // For example, 1000 samples at 16-bit depth return 1000 × 2 = 2000 bytes.
                    length = (int)(out_buf_fill * output_byte);
                }

                // Counts reads, so only the first read after a reset produces the header.
                this._mp3HDCurrentOffset++;
                // Copies the prepared bytes into the unmanaged buffer that BASS supplied.
                Marshal.Copy(byArrayData, 0, buffer, length);
                return length;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserRead : Read error. " + ex.ToString());
                return 0;
            }
        }
        /// <summary>
        /// BASS asks for a byte offset in the decoded PCM, but the decoder seeks by sample, so the
        /// offset is divided by the bytes in one sample frame.
        /// </summary>
        bool MP3HDUserSeek(long offset, System.IntPtr user)
        {
            if (this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserSeek : this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero");
                return false;
            }

            try
            {
                // The integer division is applied left to right. With offset 48000, 24-bit depth
                // and 2 channels: 48000 × 8 = 384000, / 24 = 16000, / 2 = 8000.
                uint position = (uint)(offset * 8 / getBitDepth(this._mp3HDDecoder) / getNumChannels(this._mp3HDDecoder));
                seek_to_sample_mp3HD(position, this._mp3HDDecoder);

                // Storing the byte offset means a seek to 0 makes the next read return the WAV
                // header again, while any other offset keeps reads on the decoding branch.
                this._mp3HDCurrentOffset = offset;
                return true;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserSeek : Seek error. " + ex.ToString());
                return false;
            }
        }

        #endregion

        #region SyteBexCallback

        /// <summary>
        /// BASS calls the SyteBex callbacks while the stream is alive. Returning 0 from a read or
        /// length call, or false from a seek, tells BASS the data is finished or not seekable.
        /// </summary>
        void SyteBexUserClose(System.IntPtr user)
        {
            // Closes the DRM manager's current file when BASS frees the SyteBex stream.
            if (this._drmManager == null)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserClose : if (this._drmManager == null)");
                return;
            }
            this._drmManager.Close();
        }
        long SyteBexUserLength(System.IntPtr user)
        {
            if (this._drmManager == null)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserLength : if (this._drmManager == null)");
                return 0;
            }

            return this._drmManager.GetLength();
        }
        int SyteBexUserRead(System.IntPtr buffer, int length, System.IntPtr user)
        {
            if (this._drmManager == null)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserRead : if (this._drmManager == null)");
                return 0;
            }
            try
            {
                // The user pointer from BASS, which SetSource creates as IntPtr.Zero, is passed on
                // to the DRM manager's Read.
                int readLength = this._drmManager.Read(buffer, length, user);
                return readLength;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserRead : Read error. " + ex.ToString());
                return 0;
            }
        }
        bool SyteBexUserSeek(long offset, System.IntPtr user)
        {
            if (this._drmManager == null)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserSeek : if (this._drmManager == null)");
                return false;
            }

            try
            {
                this._drmManager.Seek(offset, 0);
                return true;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserSeek : Seek error. " + ex.ToString());
                return false;
            }
        }

        #endregion

        #region AudioDecoderCallback

        void AudioDecoderUserClose(System.IntPtr user)
        {
        }
        long AudioDecoderUserLength(System.IntPtr user)
        {
            return 0;
        }
        int AudioDecoderUserRead(System.IntPtr buffer, int length, System.IntPtr user)
        {
            return 0;
        }
        bool AudioDecoderUserSeek(long offset, System.IntPtr user)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// 곡 완료
        /// </summary>
        void EndPosition(int handle, int channel, int data, IntPtr user)
        {
            // The END sync is set with MIXTIME, so BASS calls this on its mixing thread.
            // BeginInvoke moves the work to the UI dispatcher, so the mixer is not held up and
            // listeners run on the UI thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                // Frees the channel that BASS reports as ended, which is the stream set up by
                // SetSource or SetUrlSource.
                bool bFreeState = Bass.BASS_StreamFree(channel);
                if (!bFreeState)
                {
                    OBRARENLogger.Log("[BassManager] Stop : Bass.BASS_StreamFree()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                // With the state at Stop, a later Stop or StopWithWidgetEnd returns false without
                // touching the freed handle.
                _playState = (int)_enumPlayState.Stop;

                if (EndPositionEvent != null)
                    EndPositionEvent();
            }));
        }

        /// <summary>
        /// Builds the callback delegates and updates the DRM client. It then initialises BASS on
        /// the default device at 44100 Hz and loads the FLAC, WMA and CD plug-ins, logging a failed
        /// plug-in load and carrying on.
        /// </summary>
        public int InitializeBass()
        {
            this._playState = (int)_enumPlayState.Stop;
            this._sync = new SYNCPROC(this.EndPosition);
            this._DNSe30Proc = new DSPPROC(this.DNSe30Effect);

            // Bundles four callbacks for BASS_StreamCreateFileUser in SetSource: one set for
            // DRM-decoded MP3s and one for MP3HD files.
            this._fileProcSyteBex = new BASS_FILEPROCS(new FILECLOSEPROC(this.SyteBexUserClose), new FILELENPROC(this.SyteBexUserLength), new FILEREADPROC(this.SyteBexUserRead), new FILESEEKPROC(this.SyteBexUserSeek));
            this._fileProcMP3HDDecoder = new BASS_FILEPROCS(new FILECLOSEPROC(this.MP3HDUserClose), new FILELENPROC(this.MP3HDUserLength), new FILEREADPROC(this.MP3HDUserRead), new FILESEEKPROC(this.MP3HDUserSeek));

            // A missing DRM client is only logged, and initialisation continues.
            if (!this._drmManager.IsClientInstalled())
            {
                OBRARENLogger.Log("[BassManager] InitializeBass : if (!this._drmManager.IsClientInstalled())");
            }
            this._drmManager.DRMClientUpdate("yepp");

            // 엠프 초기화
            if (Bass.BASS_Init(-1, this._frequancy, BASSInit.BASS_DEVICE_DEFAULT, System.IntPtr.Zero, System.Guid.Empty))
            {
                //플러그인
                if ((this._bassPlugInFLAC = Bass.BASS_PluginLoad(BASS_MODULE_PATH + "bassflac.dll")) == 0)
                {
                    OBRARENLogger.Log("[BassManager] InitializeBass : this._bassPlugInFLAC == 0");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
                if ((this._bassPlugInWMA = Bass.BASS_PluginLoad(BASS_MODULE_PATH + "basswma.dll")) == 0)
                {
                    OBRARENLogger.Log("[BassManager] InitializeBass : this._bassPlugInWMA == 0");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
                if ((this._bassPlugInCD = Bass.BASS_PluginLoad(BASS_MODULE_PATH + "basscd.dll")) == 0)
                {
                    OBRARENLogger.Log("[BassManager] InitializeBass : this._bassPlugInCD == 0");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                // Sets a BASS option by raw numeric id through the direct import declared at the
                // end of the class. It then raises the network timeout for URL streams to 180000
                // ms.
                BASS_SetConfig(65808u, 2316070429u);
                BASS_SetConfig((uint)BASSConfig.BASS_CONFIG_NET_TIMEOUT, 180000);

                // Returns, as an int, the error code left by the most recent BASS call on this
                // path.
                return (int)Bass.BASS_ErrorGetCode();
            }
            else
            {
                OBRARENLogger.Log("[BassManager] InitializeBass : Bass.BASS_Init()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return (int)Bass.BASS_ErrorGetCode();
            }
        }

        #region DNSeCallback

        /// <summary>
        /// DSP callback installed by SetSource and SetUrlSource. It transforms length bytes of
        /// decoded audio in place in BASS's buffer before output.
        /// </summary>
        private void DNSe30Effect(int handle, int channel, IntPtr buffer, int length, IntPtr user)
        {
            this._DNSe30Effecter.TransForm(buffer, length);
        }

        public void SetPreset(int mode)
        {
            this._DNSe30Effecter.DNSe_Preset_SetParameters(mode, true, true, this._frequancy);
        }

        #endregion

        /// <summary>
        /// The state is set to Play first, so even a failed BASS_ChannelPlay leaves _playState at
        /// Play.
        /// </summary>
        public bool Play()
        {
            this._playState = (int)_enumPlayState.Play;

            // A file handed to an external program has no BASS stream, so there is nothing to
            // start.
            if (this._bExternalPlay)
                return true;

            // Passing false for restart resumes a paused channel from where it stopped rather than
            // from the start.
            bool bPlayState = Bass.BASS_ChannelPlay(this._stream, false);

            if (!bPlayState)
            {
                Trace.WriteLine("\n~~~~~~~~~~~~~~~~[BASS ERROR]BASS_ChannelPlay");                
            }
            return bPlayState;
        }

        /// <summary>
        /// The state becomes Pause even when BASS refuses, for example when the channel is not
        /// playing.
        /// </summary>
        public bool Pause()
        {
            this._playState = (int)_enumPlayState.Pause;

            bool bPauseState = Bass.BASS_ChannelPause(this._stream);
            if (!bPauseState)
            {
                OBRARENLogger.Log("[BassManager] Pause : Bass.BASS_ChannelPause()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return bPauseState;
        }

        /// <summary>
        /// Does nothing and returns false while already stopped. Otherwise it stops and frees the
        /// current stream; the result reflects only the stop call, and a failed free is only
        /// logged.
        /// </summary>
        public bool Stop()
        {
            if (this._playState == (int)_enumPlayState.Stop)
            {
                OBRARENLogger.Log("[BassManager] Stop : if(this._playState == (int)_enumPlayState.Stop)");
                return false;
            }

            this._playState = (int)_enumPlayState.Stop;

            bool bStopState = Bass.BASS_ChannelStop(this._stream);
            if (!bStopState)
            {
                OBRARENLogger.Log("[BassManager] Stop : Bass.BASS_ChannelStop()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            bool bFreeState = Bass.BASS_StreamFree(this._stream);
            if (!bFreeState)
            {
                OBRARENLogger.Log("[BassManager] Stop : Bass.BASS_StreamFree()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return bStopState;
        }

        /// <summary>
        /// Runs the same steps as Stop, with the same log text.
        /// </summary>
        public bool StopWithWidgetEnd()
        {
            if (this._playState == (int)_enumPlayState.Stop)
            {
                OBRARENLogger.Log("[BassManager] Stop : if(this._playState == (int)_enumPlayState.Stop)");
                return false;
            }

            this._playState = (int)_enumPlayState.Stop;

            bool bStopState = Bass.BASS_ChannelStop(this._stream);
            if (!bStopState)
            {
                OBRARENLogger.Log("[BassManager] Stop : Bass.BASS_ChannelStop()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            bool bFreeState = Bass.BASS_StreamFree(this._stream);
            if (!bFreeState)
            {
                OBRARENLogger.Log("[BassManager] Stop : Bass.BASS_StreamFree()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return bStopState;
        }

        /// <summary>
        /// position is a fraction of the track. With a length of 1,000,000 bytes, 0.5 gives
        /// 1,000,000 × 0.5 − 1 = byte 499,999.
        /// </summary>
        public bool SetPosition(double position)
        {
            long totaltime = Bass.BASS_ChannelGetLength(this._stream);
            if (totaltime < 0)
            {
                OBRARENLogger.Log("[BassManager] SetPosition : Bass.BASS_ChannelGetLength()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            bool bSetPositionState;
            // Zero is sent directly because the general formula would give byte −1.
            if (position == 0)
            {
                bSetPositionState
                = Bass.BASS_ChannelSetPosition(this._stream, 0);
            }
            else
            {
                bSetPositionState = Bass.BASS_ChannelSetPosition(this._stream, (long)(totaltime * position - 1));
            }

            if (!bSetPositionState)
            {
                OBRARENLogger.Log("[BassManager] SetPosition : Bass.BASS_ChannelSetPosition()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return bSetPositionState;
        }

        /// <summary>
        /// 0~1
        /// </summary>
        public double GetPosition()
        {
            //1. 현재 경과된 시간의 byte값을 가져온다.
            long elapsedbyte = Bass.BASS_ChannelGetPosition(this._stream);
            if (elapsedbyte < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelGetPosition()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            //2. 전체 파일의 byte 크기를 가져온다.
            long totalbyte = Bass.BASS_ChannelGetLength(this._stream);
            if (totalbyte < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelGetLength()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            //전체 파일의 길이를 가져온다. (double형식)
            double totaltime = Bass.BASS_ChannelBytes2Seconds(this._stream, totalbyte);
            // A zero or failed total length returns 0 instead of dividing by it; otherwise 30 s
            // elapsed of 120 s gives 0.25.
            if (totaltime <= 0)
            {
                OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return 0;
            }

            //현재 경과된 시간의 초를 가져온디.
            double elapsedtime = Bass.BASS_ChannelBytes2Seconds(this._stream, elapsedbyte);
            if (elapsedtime < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            //현재 위치를 비율로 계산한다.
            return (elapsedtime / totaltime);
        }

        /// <summary>
        /// Converts a span of diff seconds into a fraction of the track, so 10 s of a 200 s track
        /// gives 0.05. Returns 0 when the length is unknown or diff is longer than the track.
        /// </summary>
        public double GetDiffPosition(double diff)
        {
            //전체 파일의 byte 크기를 가져온다.
            long totalbyte = Bass.BASS_ChannelGetLength(this._stream);
            if (totalbyte < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelGetLength()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            //전체 파일의 길이를 가져온다. (double형식)
            double totaltime = Bass.BASS_ChannelBytes2Seconds(this._stream, totalbyte);
            if (totaltime <= 0 || totaltime < diff)
            {
                OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return 0;
            }

            return diff / totaltime;

        }

        /// <summary>
        /// With no stream there is nothing to set. BASS takes channel volume from 0 (silent) to 1
        /// (full), and the double is passed on unchanged as a float.
        /// </summary>
        public bool SetVolume(double volume)
        {
            if (this._stream == 0)
                return false;

            bool bVolumeState = Bass.BASS_ChannelSetAttribute(this._stream, BASSAttribute.BASS_ATTRIB_VOL, (float)volume);
            if (!bVolumeState)
            {
                OBRARENLogger.Log("[BassManager] SetVolume : Bass.BASS_ChannelSetAttribute()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return bVolumeState;
        }

        /// <summary>
        /// Chooses how a file should be played and returns an _enumMediaType value as an int. It
        /// also performs the side effects that prepare that path: opening the DRM manager, opening
        /// or closing the MP3HD decoder, or launching the file.
        /// </summary>
        int Open(string filePath)
        {
            _enumMediaType type = _enumMediaType.Other;
            // Extension matching ignores case, so "Song.M4A" yields ".m4a".
            string extension = Path.GetExtension(filePath).ToLowerInvariant();

            // AudioDecdoder 모듈을 이용한 재생이 필요할 확장자일 경우
            if (extension.Equals(".aac") || extension.Equals(".m4a") || extension.Equals(".amr") ||
                extension.Equals(".qcp") || extension.Equals(".3ga") || extension.Equals(".m4r"))
            {
                type = _enumMediaType.AudioDecoder;
                // Process.Start with a file path opens it in the program associated with that
                // type. Invoke runs it on the UI thread and blocks until the launch returns.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Process.Start(filePath);
                });
                return (int)type;
            }
            else if(extension.Equals(".mp3"))
            {
                // 1 means SyteBex decoding, -1 means plain playback, and any other value leads to
                // the MP3HD probe below. The probe only runs when the value is exactly 0.
                int drmType = _drmManager.Open(filePath);
                if (drmType == 1)
                {
                    // SyteBex 로 Deocde 가 필요한 경우
                    type = _enumMediaType.SyteBex;
                }
                else if (drmType == -1)
                {
                    type = _enumMediaType.Other;
                }
                else
                {
                    uint isMP3HD = 0;
                    bool isOpenedMP3HD = false;
                    // GetMusicLength opens a throwaway BASS stream for the file. A length that
                    // rounds to 0 seconds, including a file BASS cannot open, skips the MP3HD
                    // probe.
                    var fileLength = GetMusicLength(filePath);
                    if (drmType == 0 && System.IO.Path.GetExtension(filePath).ToLower().Equals(".mp3") && fileLength > 0)
                    {
                        // open_mp3HD fills the shared handle and returns 0 on success. The offset
                        // is reset so that the first read returns the WAV header.
                        uint value = open_mp3HD(out this._mp3HDDecoder, filePath);
                        if (value == 0)
                        {
                            isOpenedMP3HD = true;
                            this._mp3HDCurrentOffset = 0;
                            isMP3HD = getIsMP3HD(this._mp3HDDecoder);
                            uint depth = getBitDepth(this._mp3HDDecoder);
                            uint channel = getNumChannels(this._mp3HDDecoder);
                            uint frameLength = getFrameLength(this._mp3HDDecoder);
                            uint frequency = getSampleRate(this._mp3HDDecoder);

                            // Bytes of decoded PCM are bytes per sample × channels × frames. With
                            // 16-bit depth, 2 channels and 1,000,000 frames: 16 / 8 = 2, × 2 = 4,
                            // × 1,000,000 = 4,000,000 bytes; the division is integer, so a depth
                            // under 8 gives 0.
                            this._mp3HDLength = getBitDepth(this._mp3HDDecoder) / 8 * getNumChannels(this._mp3HDDecoder) * getFrameLength(this._mp3HDDecoder);
                        }
                    }

                    // Only a decoder that opened and reports 1 from getIsMP3HD takes the MP3HD
                    // path. Any other file is returned as Other and opened directly by BASS.
                    if (isMP3HD == 1)
                    {
                        // MP3HD 디코딩이 필요한 경우
                        type = _enumMediaType.MP3HD;
                    }
                    else
                    {
                        type = _enumMediaType.Other;

                        // A decoder opened only for the probe is closed again on the UI thread.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (isOpenedMP3HD && this._mp3HDDecoder.MP3HD_DECODER_HANDLE != System.IntPtr.Zero)
                            {
                                close_mp3HD(this._mp3HDDecoder);
                            }
                        });
                    }
                }
            }
            else
                type = _enumMediaType.Other;

            return (int)type;
        }

        /// <summary>
        /// Points the manager at a local file and builds its BASS stream. It returns false only
        /// when BASS cannot create the stream, and Play must be called afterwards to start it.
        /// </summary>
        public bool SetSource(string strFilePath)
        {
            this._bExternalPlay = false;
            this._strFilePath = strFilePath;

            // Any previous stream is freed here. If Stop or the end sync already freed it, the
            // call only fails and is logged.
            if (this._stream != 0 &&
                !Bass.BASS_StreamFree(this._stream))
            {
                OBRARENLogger.Log("[BassManager] SetSource : Bass.BASS_StreamFree()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            // 미디어 형식 체크
            int mediaType = Open(strFilePath);


            if (mediaType == (int)_enumMediaType.Melody)
            {
                this._stream = 0;
            }
            else
            {
                // BASS로 해석 가능한 파일(MP3, AAC, ...)
                if (mediaType == (int)_enumMediaType.SyteBex)
                {
                    // For SyteBex and MP3HD, BASS reads through the user callbacks. NOBUFFER makes
                    // it pull data on demand rather than reading the file ahead into a buffer.
                    this._stream = Bass.BASS_StreamCreateFileUser(BASSStreamSystem.STREAMFILE_NOBUFFER, BASSFlag.BASS_DEFAULT, this._fileProcSyteBex, System.IntPtr.Zero);
                }
                else if (mediaType == (int)_enumMediaType.AudioDecoder)
                {
                    // 외부 플레이어로 재생하는 경우는 여기서는 아무 작업을 수행하지 않음
                    this._bExternalPlay = true;
                    // External playback needs no sync or DSP, so the method returns before those
                    // steps.
                    return true;
                }
                else if (mediaType == (int)_enumMediaType.MP3HD)
                {
                    Bass.BASS_GetInfo();
                    this._stream = Bass.BASS_StreamCreateFileUser(BASSStreamSystem.STREAMFILE_NOBUFFER, BASSFlag.BASS_DEFAULT, this._fileProcMP3HDDecoder, System.IntPtr.Zero);
                }
                else
                {
                    // Every other file, including an MP3 that needs no special decoding, is opened
                    // directly by BASS, with the loaded plug-ins adding FLAC, WMA and CD support.
                    this._stream = Bass.BASS_StreamCreateFile(strFilePath, 0L, 0L, BASSFlag.BASS_DEFAULT);
                }

                // On failure the BASS error is stored in LastError. Only BASS_ERROR_WMA_LICENSE
                // shows the user a message box, and that box is shown on the UI thread.
                if (this._stream == 0)
                {
                    this.LastError = Bass.BASS_ErrorGetCode();

                    if (this.LastError != BASSError.BASS_ERROR_WMA_INDIVIDUAL)
                    {
                        // Case 1
                        if(this.LastError == BASSError.BASS_ERROR_WMA_LICENSE)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                KiesMessageBox.Show(Res.MSG_InvalidDRMFilePlay, Res.MNU_Notice);
                            });
                        }
                    }
                    OBRARENLogger.Log("[BassManager] SetSource : Bass.BASS_StreamCreateFileUser()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                    return false;
                }

                // Position 0 with BASS_SYNC_END fires once when playback reaches the end, and
                // MIXTIME runs EndPosition at once on the mixing thread.
                if (Bass.BASS_ChannelSetSync(this._stream, BASSSync.BASS_SYNC_END | BASSSync.BASS_SYNC_MIXTIME, 0, this._sync, System.IntPtr.Zero) == 0)
                {
                    OBRARENLogger.Log("[BassManager] SetSource : Bass.BASS_ChannelSetSync()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                string extension = Path.GetExtension(strFilePath).ToLower();
                // WAV files bypass the DNSe effect; every other extension gets the DSP at priority
                // 2.
                if (!extension.Equals(".wav"))
                {
                    if (Bass.BASS_ChannelSetDSP(this._stream, this._DNSe30Proc, System.IntPtr.Zero, 2) == 0)
                    {
                        OBRARENLogger.Log("[BassManager] SetSource : Bass.BASS_ChannelSetDSP()");
                        OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the stream from a URL with the same sync, DSP and error handling as SetSource.
        /// </summary>
        public bool SetUrlSource(string strURLPath)
        {
            this._bExternalPlay = false;
            this._strFilePath = strURLPath;

            // The old stream is freed only while the state is not Stop, because after Stop or the
            // end sync it has already been freed.
            if (this._playState != (int)_enumPlayState.Stop &&
                !Bass.BASS_StreamFree(this._stream))
            {
                OBRARENLogger.Log("[BassManager] SetUrlSource : Bass.BASS_StreamFree()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            // For a path that exists on disk, Open runs only for its side effects, such as the DRM
            // open or the MP3HD probe. Its media type is not used, and the stream still comes from
            // BASS_StreamCreateURL.
            if (File.Exists(strURLPath))
                this.Open(strURLPath);

            // No download callback is passed, and the network timeout set in InitializeBass
            // applies to this connection.
            this._stream = Bass.BASS_StreamCreateURL(strURLPath, 0, BASSFlag.BASS_DEFAULT, null, System.IntPtr.Zero);
            if (this._stream == 0)
            {
                this.LastError = Bass.BASS_ErrorGetCode();

                if (this.LastError != BASSError.BASS_ERROR_WMA_INDIVIDUAL)
                {
                    // Case 1
                    if (this.LastError == BASSError.BASS_ERROR_WMA_LICENSE)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            KiesMessageBox.Show(Res.MSG_InvalidDRMFilePlay, Res.MNU_Notice);
                        });
                    }
                }
                OBRARENLogger.Log("[BassManager] SetUrlSource : Bass.BASS_StreamCreateFileUser()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return false;
            }

            if (Bass.BASS_ChannelSetSync(this._stream, BASSSync.BASS_SYNC_END | BASSSync.BASS_SYNC_MIXTIME, 0, this._sync, System.IntPtr.Zero) == 0)
            {
                OBRARENLogger.Log("[BassManager] SetUrlSource : Bass.BASS_ChannelSetSync()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            string extension = Path.GetExtension(strURLPath).ToLower();
            if (!extension.Equals(".wav"))
            {
                if (Bass.BASS_ChannelSetDSP(this._stream, this._DNSe30Proc, System.IntPtr.Zero, 2) == 0)
                {
                    OBRARENLogger.Log("[BassManager] SetUrlSource : Bass.BASS_ChannelSetDSP()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
            }

            return true;
        }

        /// <summary>
        /// 00:00
        /// </summary>
        public string GetDurationString()
        {
            // Without a stream, a duration of zero is formatted in the minutes-and-seconds layout.
            if (this._stream == 0)
                return string.Format("{0:#0.00}", Utils.FixTimespan(0, "MMSS"));

            long totalbyte = Bass.BASS_ChannelGetLength(this._stream);
            if (totalbyte < 0)
            {
                OBRARENLogger.Log("[BassManager] GetDurationString : Bass.BASS_ChannelGetLength()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            double totaltime = Bass.BASS_ChannelBytes2Seconds(this._stream, totalbyte);
            if (totaltime < 0)
            {
                OBRARENLogger.Log("[BassManager] GetDurationString : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            //hour이 있으면
            if (TimeSpan.FromSeconds(totaltime).Hours > 0)
            {
                // The layout depends on the hour part: 3725 s is 1 h 2 min 5 s and uses HHMMSS,
                // while 300 s uses MMSS.
                return string.Format("{0:#0.00}", Utils.FixTimespan(totaltime, "HHMMSS"));
            }
            //없으면
            else
            {
                return string.Format("{0:#0.00}", Utils.FixTimespan(totaltime, "MMSS"));
            }
        }

        /// <summary>
        /// 총시간
        /// </summary>
        public double GetDuration()
        {
            // Returns 0 when BASS cannot report a length. A negative value from the seconds
            // conversion is logged and then returned.
            double totaltime = 0;
            long totalbyte = 0;


            //전체 파일의 byte 크기를 가져온다.                
            totalbyte = Bass.BASS_ChannelGetLength(this._stream);
            if (totalbyte < 0)
            {
                OBRARENLogger.Log("[BassManager] GetDurationString : Bass.BASS_ChannelGetLength()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

                return totaltime;
            }

            totaltime = Bass.BASS_ChannelBytes2Seconds(this._stream, totalbyte);
            if (totaltime < 0)
            {
                OBRARENLogger.Log("[BassManager] GetDurationString : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return totaltime;
        }

        /// <summary>
        /// 00:00
        /// </summary>
        public string GetPositionString()
        {
            //1. 전체 파일의 byte 크기를 가져온다.
            long totalbyte = Bass.BASS_ChannelGetLength(this._stream);
            if (totalbyte < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelGetLength()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            //2. 현재 경과된 시간의 byte값을 가져온다.
            long elapsedbyte = Bass.BASS_ChannelGetPosition(this._stream);
            if (elapsedbyte < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelGetPosition()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            double elapsedtime = Bass.BASS_ChannelBytes2Seconds(this._stream, elapsedbyte);
            if (elapsedtime < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            double totaltime = Bass.BASS_ChannelBytes2Seconds(this._stream, totalbyte);
            if (totaltime < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            if (elapsedtime > totaltime)
            {
                OBRARENLogger.Log("[BassManager] GetPositionString : if (elapsedtime > totaltime)");
            }

            //hour이 있으면
            if (TimeSpan.FromSeconds(totaltime).Hours > 0)
            {
                // The layout is chosen from the total time, not the elapsed time, so position and
                // duration strings share one format. For example, 30 s into a 1 h 10 min track is
                // shown with hours.
                return string.Format("{0:#0.00}", Utils.FixTimespan(elapsedtime, "HHMMSS"));
            }
            //없으면
            else
            {
                return string.Format("{0:#0.00}", Utils.FixTimespan(elapsedtime, "MMSS"));
            }
        }

        public string GetPositionString(double pos)
        {
            // Values above 1 are clamped to 1; values below 0 pass through unchanged.
            if (pos > 1)
                pos = 1;

            //1. 전체 파일의 byte 크기를 가져온다.
            long totalbyte = Bass.BASS_ChannelGetLength(this._stream);
            if (totalbyte < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelGetLength()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            double totaltime = Bass.BASS_ChannelBytes2Seconds(this._stream, totalbyte);
            // A 200 s track at pos 0.25 gives 200 × 0.25 = 50 s.
            double elapsedtime = totaltime * pos;

            if (totaltime < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            if (elapsedtime > totaltime)
            {
                OBRARENLogger.Log("[BassManager] GetPositionString : if (elapsedtime > totaltime)");
            }

            //hour이 있으면
            if (TimeSpan.FromSeconds(totaltime).Hours > 0)
            {
                return string.Format("{0:#0.00}", Utils.FixTimespan(elapsedtime, "HHMMSS"));
            }
            //없으면
            else
            {
                return string.Format("{0:#0.00}", Utils.FixTimespan(elapsedtime, "MMSS"));
            }
        }

        /// <summary>
        /// Returns 0 without a stream. The int cast truncates toward zero, so 12.9 s gives 12.
        /// </summary>
        public Int32 GetElapsed()
        {
            if (this._stream == 0)
                return 0;

            //1. 현재 경과된 시간의 byte값을 가져온다.
            long elapsedbyte = Bass.BASS_ChannelGetPosition(this._stream);
            if (elapsedbyte < 0)
            {
                OBRARENLogger.Log("[BassManager] GetElapsed : Bass.BASS_ChannelGetPosition()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            Int32 elapsedtime = (int)Bass.BASS_ChannelBytes2Seconds(this._stream, elapsedbyte);
            if (elapsedtime < 0)
            {
                OBRARENLogger.Log("[BassManager] GetElapsed : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return elapsedtime;
        }

        /// <summary>
        /// BASS_DATA_FFT2048 writes 1024 float magnitudes, so buffer must hold at least that many.
        /// The result is -1 on error.
        /// </summary>
        public int ChannelGetData(float[] buffer)
        {
            int result = Bass.BASS_ChannelGetData(this._stream, buffer, (int)BASSData.BASS_DATA_FFT2048);
            if (result == -1)
            {
                OBRARENLogger.Log("[BassManager] ChannelGetData : Bass.BASS_ChannelGetData()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return result;
        }

        /// <summary>
        /// Maps the 1024-bin FFT onto bands bars of at most specHeight each, returned in a fixed
        /// array of 20. bands must be from 2 to 20: a larger count indexes past the array, and 1
        /// makes the exponent 0 / 0.
        /// </summary>
        public int[] GetSpectrumBuffer(int bands, int specHeight)
        {
            int[] bits = new int[20];
            float[] fft = new float[1024];
            int b0 = 0;
            int b;
            int x1;

            int result = Bass.BASS_ChannelGetData(this._stream, fft, (int)BASSData.BASS_DATA_FFT2048);
            if (result == -1)
            {
                OBRARENLogger.Log("[BassManager] GetSpectrumBuffer : Bass.BASS_ChannelGetData()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            for (b = 0; b < bands; b++)
            {
                double peak = 0;
                // Band edges grow exponentially up to 2 to the power 10, clamped to bin 1023, so
                // low bands are narrow and high bands wide. With 20 bands, band 0 ends at bin 1;
                // band 1 would also end at bin 1, so the next check moves it to 2.
                int b1 = (int)Math.Pow(2, b * 10.0 / (bands - 1));
                if (b1 > 1023)
                    b1 = 1023;
                // Makes every band cover at least one bin.
                if (b1 <= b0)
                    b1 = b0 + 1;
                // sc grows with band width, and its logarithm damps the summed energy of wide
                // bands. It starts at 11, so the logarithm is always above 1.
                int sc = 10 + b1 - b0;
                // Bins are read at 1 + b0, which skips fft[0], the DC term.
                for (; b0 < b1; b0++)
                {
                    peak += fft[1 + b0];
                }

                // With peak 0.01 over one bin (sc 11, log about 1.041) and specHeight 100:
                // sqrt(0.0096) ≈ 0.098, × 1.2 × 100 ≈ 11.8, cast to 11, minus 4 gives 7.
                x1 = (int)(Math.Sqrt(peak / Math.Log10(sc)) * 1.2 * specHeight); //base
                x1 -= 4; // 밑에 약간의 여백						
                // Only the top is capped, so a silent band ends at −4.
                if (x1 > specHeight)
                    x1 = specHeight;
                bits[b] = x1;
            }
            return bits;
        }

        /// <summary>
        /// Measures a file's length in whole seconds by opening and then freeing a temporary
        /// stream, and returns 0 when BASS cannot open the file. Convert.ToInt64 rounds to nearest
        /// with ties to even, so 182.5 s gives 182 and 183.6 s gives 184.
        /// </summary>
        public long GetMusicLength(string filePath)
        {
            int stream = Bass.BASS_StreamCreateFile(filePath, 0L, 0L, BASSFlag.BASS_DEFAULT);
            if (stream != 0)
            {
                long pos = Bass.BASS_ChannelGetLength(stream);
                if (pos < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLength : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                var length = Bass.BASS_ChannelBytes2Seconds(stream, pos);
                if (length < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLength : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                if (!Bass.BASS_StreamFree(stream))
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLength : Bass.BASS_StreamFree()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return Convert.ToInt64(length);
            }

            OBRARENLogger.Log("[BassManager] GetMusicLength : Bass.BASS_StreamCreateFile()");
            OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            return 0;
        }

        /// <summary>
        /// Returns a new stream handle owned by the caller, or 0 on failure; the caller frees it
        /// with FreeMusicStream. It is separate from _stream and gets no sync or DSP.
        /// </summary>
        public int GetMusicStream(string filePath)
        {
            int stream = Bass.BASS_StreamCreateFile(filePath, 0L, 0L, BASSFlag.BASS_DEFAULT);
            if (stream == 0)
            {
                OBRARENLogger.Log("[BassManager] GetMusicStream : Bass.BASS_StreamCreateFile()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return stream;
        }

        public bool FreeMusicStream(int stream)
        {
            bool freeState = Bass.BASS_StreamFree(stream);
            if (!freeState)
            {
                OBRARENLogger.Log("[BassManager] FreeMusicStream : Bass.BASS_StreamFree()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return freeState;
        }

        /// <summary>
        /// Queues the free of the current stream on the UI dispatcher at ContextIdle priority and
        /// returns without waiting for it to run.
        /// </summary>
        public bool FreeCurrentStream()
        {
            bool isSuccess = false;

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                isSuccess = Bass.BASS_StreamFree(this._stream);
                if (!isSuccess)
                {
                    OBRARENLogger.Log("[BassManager] FreeMusicStream : Bass.BASS_StreamFree()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
            }));

            return isSuccess;
        }

        /// <summary>
        /// Dispatcher.Invoke waits until the free has run at ContextIdle priority, so the returned
        /// flag is the result of that free.
        /// </summary>
        public bool FreeCurrentStreamSync()
        {
            bool isSuccess = false;

            Application.Current.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                isSuccess = Bass.BASS_StreamFree(this._stream);
                if (!isSuccess)
                {
                    OBRARENLogger.Log("[BassManager] FreeMusicStream : Bass.BASS_StreamFree()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
            }));

            return isSuccess;
        }

        /// <summary>
        /// Uses the same seconds calculation and rounding as GetMusicLength, on a stream the caller
        /// already holds, and leaves that stream open.
        /// </summary>
        public long GetMusicLengthFromStream(int stream)
        {
            if (stream != 0)
            {
                long pos = Bass.BASS_ChannelGetLength(stream);
                if (pos < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLengthFromStream : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                var length = Bass.BASS_ChannelBytes2Seconds(stream, pos);
                if (length < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLengthFromStream : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }


                return Convert.ToInt64(length);
            }

            OBRARENLogger.Log("[BassManager] GetMusicLengthFromStream : if (stream != 0)");

            return 0;
        }

        /// <summary>
        /// Reads the channel's sample rate, such as 44100, into frequency and returns whether BASS
        /// could read it.
        /// </summary>
        public bool GetMusicFrequencyFromStream(int stream, ref float frequency)
        {
            bool success = Bass.BASS_ChannelGetAttribute(stream, BASSAttribute.BASS_ATTRIB_FREQ, ref frequency);
            if (!success)
            {
                OBRARENLogger.Log("[BassManager] GetMusicFrequencyFromStream : Bass.BASS_ChannelGetAttribute()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return success;
        }

        /// <summary>
        /// The value is the origres field of the channel info, which BASS fills with the source's
        /// original resolution. Returns 0 when the info cannot be read.
        /// </summary>
        public int GetMusicBitrateFromStream(int stream)
        {
            BASS_CHANNELINFO info = new BASS_CHANNELINFO();
            if (Bass.BASS_ChannelGetInfo(stream, info))
            {
                return info.origres;
            }

            OBRARENLogger.Log("[BassManager] GetMusicBitrateFromStream : Bass.BASS_ChannelGetInfo()");
            OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

            return 0;
        }

        /// <summary>
        /// Returns the channel count, such as 2 for stereo, or 0 when the info cannot be read.
        /// </summary>
        public int GetMusicChannelsFromStream(int stream)
        {
            BASS_CHANNELINFO info = new BASS_CHANNELINFO();
            if (Bass.BASS_ChannelGetInfo(stream, info))
            {
                return info.chans;
            }

            OBRARENLogger.Log("[BassManager] GetMusicChannels : Bass.BASS_ChannelGetInfo()");
            OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

            return 0;			
        }

        /// <summary>
        /// Direct import of BASS_SetConfig that takes a raw uint value; InitializeBass calls it
        /// next to the wrapper's Bass class.
        /// </summary>
        [DllImport("..\\External\\MediaModules\\bass.dll", CharSet = CharSet.Unicode, EntryPoint = "BASS_SetConfig")]
        public static extern void BASS_SetConfig(uint type, uint key);

        /// <summary>
        /// The MP3HD functions take the handle struct by value. Only open_mp3HD writes it, through
        /// out, and it receives the file name as an ANSI string.
        /// </summary>
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Ansi, EntryPoint = "open_mp3HD")]
        public static extern uint open_mp3HD(out MP3HD_Handle handle, string fileName);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "close_mp3HD")]
        public static extern uint close_mp3HD(MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "decode_mp3HD")]
        public static extern uint decode_mp3HD(int[] buffer, uint buffer_size, out uint delivered, MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "get_position_mp3HD")]
        public static extern uint get_position_mp3HD(out uint position, MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "seek_to_percent_mp3HD")]
        public static extern uint seek_to_percent_mp3HD(uint position, MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "seek_to_sample_mp3HD")]
        public static extern uint seek_to_sample_mp3HD(uint position, MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "getNumChannels")]
        public static extern uint getNumChannels(MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "getSampleRate")]
        public static extern uint getSampleRate(MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "getFrameLength")]
        public static extern uint getFrameLength(MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "getIsMP3HD")]
        public static extern uint getIsMP3HD(MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "error_message_mp3HD")]
        public static extern string error_message_mp3HD(uint code);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "getDecodeSamplesPerChannel")]
        public static extern uint getDecodeSamplesPerChannel(MP3HD_Handle handle);
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "getTotalBitrate")]
        public static extern uint getTotalBitrate(MP3HD_Handle handle);
        /// <summary>
        /// The bit depth comes back as a 16-bit value, and the callbacks divide it by 8 to get
        /// bytes per sample.
        /// </summary>
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "getBitDepth")]
        public static extern UInt16 getBitDepth(MP3HD_Handle handle);
        /// <summary>
        /// Writes the WAV header into buffer and its size in bytes into size. MP3HDUserRead treats
        /// a non-zero return as failure.
        /// </summary>
        [DllImport("..\\External\\MP3HDDecoder.dll", CharSet = CharSet.Unicode, EntryPoint = "getWavHeader")]
        public static extern uint getWavHeader(int[] buffer, out uint size, MP3HD_Handle handle);
    }
}
