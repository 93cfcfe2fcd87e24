/*
 * Plays one audio source at a time through the BASS library, wrapped in a process-wide singleton
 * that the rest of the program drives with SetSource, Play, Pause, Stop and the position and
 * duration getters. SetSource asks Open to sort each file by extension and probe result into one
 * of three routes: a plain BASS file stream, a BASS stream fed through user file callbacks (DRM
 * manager, AudioDecoder or native MP3HD decoder), or a MelodyDecoder that bypasses BASS. Most
 * later calls branch on _isMelodyType to choose between that decoder and the BASS handle in
 * _stream, so the flag and the handle are the state nearly every method reads. Each BASS stream
 * gets an end sync that stops the channel and raises EndPositionEvent, and, except for WAV, a DSP
 * that passes each decoded block through the DNSe30 effecter. Some melody operations are queued on
 * the WPF dispatcher, and a count of opens lets a queued stop notice that a newer file has
 * replaced the one it was meant for.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Common.Util;
using CalleVex.Media.DRM;
using Un4seen.Bass;

namespace CalleVex.Media.Play
{
    /*클래스를 통해서  음원 파일을 재생할수 있도록 하단 API를 제공한다.
     *
     *PUBLIC::SetSource(string strFilePath)::bool::음원파일 경로(long string)
     *PUBLIC::Play()::void::음원을 재생한다.
     *PUBLIC::Pause()::void::음원을 멈춘다.
     *PUBLIC::Stop()::void::음원의 재생을 중지하고 원곡의 처음위치로 돌아간다.
     *PUBLIC::GetDurationString()::string::원곡의 총 재생시간을 문자열로 반환한다.
     *PUBLIC::GetDuration()::double::원곡의 총 재생시간을 double로 반환한다.
     *PUBLIC::GetPositionString()::string::원곡의 현재 재생시간을 문자열로 반환한다.
     *PUBLIC::GetElapsed()::int:: 원곡의 현재 재생시간을 int로 반환한다.
     *PUBLIC::ChannelGetData(float[]::int::데이터를 가져옴
     *PUBLIC::GetMusicLength(string filePath)::long::해당 파일의 길이를 알려준다.
     *PUBLIC::GetMusicStream(string filePath)::int::해당 파일이 스트림을 알려준다.
     *PUBLIC::FreeMusicStream(int stream)::bool::해당 스트림을 해제한다.
     *
     *
     * */
    public class BassManager
    {
        //Enum
        public enum _enumPlayState
        {
            /// <summary>
            /// 플레이 상태
            /// </summary>
            Play = 0,
            /// <summary>
            /// 일시 정지 상태
            /// </summary>
            Pause = 1,
            /// <summary>
            /// 정지 상태
            /// </summary>
            Stop = 2,
            // Names that the contents manager's lyrics editor (091) uses.
            Playing = Play,
            Paused = Pause,
            Stopped = Stop
        };
        /// <summary>
        /// 음원 타입 별 로드 방식
        /// </summary>
        public enum _enumMediaType
        {
            /// <summary>
            /// 일반 음원 오디오 읽기
            /// </summary>
            AudioDecoder = 0,
            /// <summary>
            /// 마크애니 일반 음원 읽기
            /// </summary>
            SyteBex = 1,
            /// <summary>
            /// MP3HD 보완 읽기
            /// </summary>
            MP3HD = 2,
            /// <summary>
            /// MMF 파일 읽기
            /// </summary>
            Melody = 3,
            /// <summary>
            /// 기타
            /// </summary>
            Other = 4
        }

        //Struct
        /// <summary>
        /// MP3HD Structure
        /// </summary>
        public struct MP3HD_Handle
        {
            /// <summary>
            /// Passed by value to most MP3HD imports and filled by open_mp3HD through out, so the
            /// order and types of these fields are the layout the native decoder sees; C# structs
            /// use sequential layout by default, so reordering or adding fields changes what the
            /// native side reads. MP3HD_DECODER_HANDLE stays IntPtr.Zero until open_mp3HD first
            /// fills the struct, and that zero is what the MP3HD callbacks check.
            /// </summary>
            public IntPtr MP3HD_DECODER_HANDLE;
            public string fileName;
            // for reading input stream
            public IntPtr fileStream;
            public byte[] in_buffer;
            public uint in_buffer_fill;
            // provided for streaming purpose
            public int[] out_buffer;
            public uint out_buffer_fill;
        }

        //Delegate
        public delegate void EndPositionHandler();

        //Event
        public event EndPositionHandler EndPositionEvent
        {
            // Both accessors carry MethodImplOptions.Synchronized, so they lock this instance
            // while combining or removing delegates, and handlers added from different threads are
            // serialized on that lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _endPositionHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _endPositionHandler -= value; }
        }

        //Field
        private EndPositionHandler _endPositionHandler;
        /// <summary>
        /// The callback delegates handed to BASS are held in fields of the singleton so they stay
        /// reachable for as long as native code may call them; a delegate held only by a local
        /// variable could be collected while BASS still holds its pointer. InitializeBass creates
        /// all of them, and SetSource picks one set of file procs per source.
        /// </summary>
        private DSPPROC _DNSe30Proc = null;
        private SYNCPROC _sync = null;
        private BASS_FILEPROCS _fileProcAudioDecoder = null;
        private BASS_FILEPROCS _fileProcSyteBex = null;
        private BASS_FILEPROCS _fileProcMP3HDDecoder = null;

        /// <summary>
        /// Created by the static field initializer, so the first use of BassManager runs the
        /// private constructor, which registers BassNet, sets up DRM and the effecter and
        /// initializes BASS. Every caller shares this one instance and therefore one current stream
        /// and one play state.
        /// </summary>
        private static BassManager _instance = new BassManager();
        /// <summary>
        /// One effecter serves every BASS stream through the DSP callback, so a SetPreset call
        /// applies to whichever stream is currently being processed.
        /// </summary>
        private DNSe30Effecter _DNSe30Effecter = null;
        private AudioDecoder _audioDecoder = null;
        private DRMManager _drmManager = null;
        /// <summary>
        /// Struct copy of the native MP3HD handle, filled by open_mp3HD in Open and passed by value
        /// to the decoder calls in Open and in the MP3HD callbacks.
        /// </summary>
        private MP3HD_Handle _mp3HDDecoder;
        /// <summary>
        /// Byte length that MP3HDUserLength reports to BASS, computed in Open as bytes per sample
        /// times channels times frame length.
        /// </summary>
        private long _mp3HDLength = 0;
        /// <summary>
        /// Reset to 0 by each MP3HD open; MP3HDUserRead adds 1 per read and MP3HDUserSeek
        /// overwrites it with the byte offset, and a value of 0 is what makes the next read return
        /// the WAV header instead of audio.
        /// </summary>
        private long _mp3HDCurrentOffset = 0;
        private MelodyDecoder _melodyDecoder = null;
        /// <summary>
        /// Incremented on every Open, so a dispatcher action queued by Stop can compare its
        /// captured value and skip work meant for a melody that has since been replaced.
        /// </summary>
        private int _melodyOpenCount = 0;

        /// <summary>
        /// Handles from BASS_PluginLoad, 0 when a load failed; the finalizer frees them.
        /// </summary>
        private int _bassPlugInFLAC;
        private int _bassPlugInWMA;
        private int _bassPlugInCD;

        /// <summary>
        /// Current BASS handle. It is 0 before the first SetSource, after a melody file is set and
        /// after a failed stream creation; Stop and the end sync do not reset it, so it can hold a
        /// freed handle until the next SetSource replaces it.
        /// </summary>
        private int _stream = 0;
        /// <summary>
        /// Set to true only by Open for melody extensions, and cleared by Open, by the two stop
        /// methods and by GetPositionString when a melody reaches its end.
        /// </summary>
        private bool _isMelodyType = false;
        private string _strFilePath;

        private readonly string _strYeppDomain = "yepp@elvafen";
        /// <summary>
        /// Output rate in Hz used for BASS_Init and for every DNSe effecter setup call, so the
        /// effect and the mixer are configured with the same value.
        /// </summary>
        private readonly int _frequancy = 44100;

        //Property
        public static BassManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Set to BASS_OK by the constructor and overwritten only when SetSource fails to create a
        /// stream, so it keeps the last creation failure even after later successful calls.
        /// </summary>
        public BASSError LastError { get; set; }

        /// <summary>
        /// Holds an _enumPlayState value as int. Play and Pause set it before touching the decoder,
        /// so it reflects the request even when the BASS call fails; Stop and StopWithWidgetEnd
        /// return false at once when it already equals Stop.
        /// </summary>
        public int _playState;

        /// <summary>
        /// Direct import of the BASS config setter with unsigned arguments, called once in
        /// InitializeBass after the plugins load.
        /// </summary>
        [DllImport("bass.dll", CharSet = CharSet.Unicode)]
        public static extern void BASS_SetConfig(uint type, uint key);

        /// <summary>
        /// Native MP3HD decoder imports. Each returns a uint status that Open and MP3HDUserRead
        /// treat as success when it is 0, and most of them take the handle struct by value.
        /// </summary>
        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Ansi)]
        public static extern uint open_mp3HD(out MP3HD_Handle handle, string fileName);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint close_mp3HD(MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint decode_mp3HD(int[] buffer, uint buffer_size, out uint delivered, MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint get_position_mp3HD(out uint position, MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint seek_to_percent_mp3HD(uint position, MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint seek_to_sample_mp3HD(uint position, MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint getNumChannels(MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint getSampleRate(MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint getFrameLength(MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint getIsMP3HD(MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern string error_message_mp3HD(uint code);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint getDecodeSamplesPerChannel(MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint getTotalBitrate(MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern ushort getBitDepth(MP3HD_Handle handle);

        [DllImport("MP3HDDecoder.dll", CharSet = CharSet.Unicode)]
        public static extern uint getWavHeader(int[] buffer, out uint size, MP3HD_Handle handle);

        /// <summary>
        /// Private so the static _instance is the only object; setup runs once, on first use of the
        /// class.
        /// </summary>
        private BassManager()
        {
            BassNet.Registration("registered.user@mail.example", "YOUR_BASS_REGISTRATION_KEY");
            // Order matters here: InitializeBass calls into _drmManager, so the DRM manager has to
            // exist before it runs, and the effecter is set up before any stream can attach the
            // DSP.
            this._drmManager = new DRMManager();
            this._audioDecoder = new AudioDecoder();
            this._DNSe30Effecter = new DNSe30Effecter();
            // The effecter is initialized at the BASS output rate and then given preset mode 0
            // with both flags false, whereas SetPreset later passes true for both.
            this._DNSe30Effecter.DNSe_Init(_frequancy);
            this._DNSe30Effecter.DNSe_Preset_SetParameters(0, false, false, _frequancy);
            // The int that InitializeBass returns is not checked; any failure there is only logged
            // inside it.
            this.InitializeBass();
            this._isMelodyType = false;

            LastError = BASSError.BASS_OK;
        }

        /// <summary>
        /// Frees the current stream and the three plugin handles, passing a handle of 0 from a
        /// failed load as it is. Because _instance is a static field, the object stays reachable
        /// while the type is loaded, so this runs only at shutdown, if at all.
        /// </summary>
        ~BassManager()
        {
            Bass.BASS_StreamFree(_stream);
            Bass.BASS_PluginFree(_bassPlugInFLAC);
            Bass.BASS_PluginFree(_bassPlugInWMA);
            Bass.BASS_PluginFree(_bassPlugInCD);
            this._isMelodyType = false;
        }

        #region MP3HD Callback
        /// <summary>
        /// 파일 종료 시, 동작 함수
        /// </summary>
        /// <param name="user"></param>
        private void MP3HDUserClose(IntPtr user)
        {
            // BASS calls this close proc when an MP3HD user stream is freed; it closes the native
            // decoder but leaves the handle struct as it is.
            if (_mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserClose : this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero");
                return;
            }

            close_mp3HD(_mp3HDDecoder);
        }

        /// <summary>
        /// LengthCallBackFunction
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private long MP3HDUserLength(IntPtr user)
        {
            // BASS takes this as the file size in bytes; for example, 16-bit stereo with a frame
            // length of 1,000,000 gives 2 × 2 × 1,000,000 = 4,000,000 from the value Open stored.
            if (_mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserLength : this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero");
                return 0;
            }

            return _mp3HDLength;
        }

        /// <summary>
        /// 파일의 버퍼를 읽어 eq 함수 전달
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="length"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        private int MP3HDUserRead(IntPtr buffer, int length, IntPtr user)
        {
            if (_mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserRead : this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero");
                return 0;
            }

            try
            {
                uint sampleLength = 0;
                int numBytesPerSample = 4;

                byte[] read_buffer = new byte[length];

                // The first read after an open, or after a seek to offset 0, returns the WAV
                // header instead of audio. getWavHeader fills int_buffer and reports the header
                // size in bytes through sampleLength, and each int contributes its 4 bytes, so a
                // sampleLength of 44 copies 11 ints and the read returns 44 bytes.
                if (_mp3HDCurrentOffset == 0)
                {
                    numBytesPerSample = 4;
                    int intNumBufferLength = length / numBytesPerSample;
                    int[] int_buffer = new int[intNumBufferLength];
                    if (getWavHeader(int_buffer, out sampleLength, _mp3HDDecoder) != 0)
                        return 0;

                    for (int sampleIndex = 0; (long)sampleIndex < sampleLength / numBytesPerSample; sampleIndex++)
                    {
                        byte[] shortBytes = BitConverter.GetBytes(int_buffer[sampleIndex]);
                        for (int byteIndex = 0; byteIndex < numBytesPerSample; byteIndex++)
                        {
                            read_buffer[sampleIndex * numBytesPerSample + byteIndex] = shortBytes[byteIndex];
                        }
                    }

                    length = (int)sampleLength;
                }
                else
                {
                    // Later reads decode audio. Bytes per sample come from the bit depth, so 16
                    // bits gives 2, and a 4096-byte request leaves room for 2048 ints; for each
                    // delivered int the first numBytesPerSample bytes of BitConverter's output are
                    // copied, which on a little-endian machine are its low-order bytes, and 2048
                    // delivered samples give 2048 × 2 = 4096 bytes.
                    numBytesPerSample = (getBitDepth(this._mp3HDDecoder) / 8);
                    int intNumBufferLength = length / numBytesPerSample;
                    int[] int_buffer = new int[intNumBufferLength];
                    // Only the delivered count decides how many bytes come back, so a call that
                    // delivers no samples makes this read return 0.
                    decode_mp3HD(int_buffer, (uint)intNumBufferLength, out sampleLength, _mp3HDDecoder);

                    for (int sampleIndex = 0; sampleIndex < sampleLength; sampleIndex++)
                    {
                        byte[] shortBytes = BitConverter.GetBytes(int_buffer[sampleIndex]);
                        for (int byteIndex = 0; byteIndex < numBytesPerSample; byteIndex++)
                        {
                            read_buffer[sampleIndex * numBytesPerSample + byteIndex] = shortBytes[byteIndex];
                        }
                    }

                    length = (int)(sampleLength * numBytesPerSample);
                }

                // Counts reads so that only the first one after an open or a zero seek takes the
                // header branch.
                _mp3HDCurrentOffset++;

                // Copies exactly the bytes produced, which may be fewer than BASS asked for, into
                // the native buffer BASS supplied.
                Marshal.Copy(read_buffer, 0, buffer, length);

                return length;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserRead : Read error. " + ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 파일 offset 변경
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        private bool MP3HDUserSeek(long offset, IntPtr user)
        {
            if (_mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserSeek : this._mp3HDDecoder.MP3HD_DECODER_HANDLE == IntPtr.Zero");
                return false;
            }

            try
            {
                // BASS passes a byte offset, and this turns it into a decoder sample position as
                // offset * 8 / bitDepth / channels, using integer division at each step. For
                // example, offset 8000 with 16 bits and 2 channels gives 8000 * 8 = 64000, then
                // 64000 / 16 = 4000, then 4000 / 2 = 2000.
                uint position = (uint)((offset * 8 / getBitDepth(this._mp3HDDecoder)) / getNumChannels(this._mp3HDDecoder));
                seek_to_sample_mp3HD(position, _mp3HDDecoder);
                // Storing the byte offset means a seek to 0 brings back the header branch on the
                // next read, while any other offset makes the next read decode audio.
                _mp3HDCurrentOffset = offset;
                return true;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] MP3HDUserSeek : Seek error. " + ex.ToString());
                return false;
            }
        }
        #endregion

        #region SyteBex
        /// <summary>
        /// 파일 종료 시, 동작 함수
        /// </summary>
        /// <param name="user"></param>
        private void SyteBexUserClose(IntPtr user)
        {
            // Runs when BASS frees a SyteBex stream and closes the file the DRM manager opened in
            // Open.
            if (this._drmManager == null)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserClose : if (this._drmManager == null)");
                return;
            }

            this._drmManager.Close();
        }

        /// <summary>
        /// LengthCallBackFunction
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private long SyteBexUserLength(IntPtr user)
        {
            if (this._drmManager == null)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserLength : if (this._drmManager == null)");
                return 0;
            }

            // The length the DRM manager reports is what BASS uses as the file size of the SyteBex
            // stream.
            return this._drmManager.GetLength();
        }

        /// <summary>
        /// 파일의 버퍼를 읽어 eq 함수 전달
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="length"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        private int SyteBexUserRead(IntPtr buffer, int length, IntPtr user)
        {
            if (this._drmManager == null)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserRead : if (this._drmManager == null)");
                return 0;
            }

            try
            {
                // The manager fills the BASS buffer directly and returns its count; an exception
                // is logged and becomes a read of 0 bytes.
                int readcount = this._drmManager.Read(buffer, length, user);
                return readcount;
            }

            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserRead : Read error. " + ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 파일 offset 변경
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        private bool SyteBexUserSeek(long offset, IntPtr user)
        {
            if (this._drmManager == null)
            {
                OBRARENLogger.Log("[BassManager] SyteBexUserSeek : if (this._drmManager == null)");
                return false;
            }

            try
            {
                // The byte offset from BASS is passed on with a second argument of 0; only an
                // exception turns the result into false.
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

        #region MP4
        /// <summary>
        /// 파일 종료 시, 동작 함수
        /// </summary>
        /// <param name="user"></param>
        private void AudioDecoderUserClose(IntPtr user)
        {
            if (this._audioDecoder == null)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserClose : if (this._audioDecoder == null)");
                return;
            }

            // Runs when BASS frees an AudioDecoder stream and closes the decoder that Open opened.
            this._audioDecoder.Close();
        }

        /// <summary>
        /// LengthCallBackFunction
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private long AudioDecoderUserLength(IntPtr user)
        {
            if (this._audioDecoder == null)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserLength : if (this._audioDecoder == null)");
                return 0;
            }

            // The decoder's length is what BASS uses as the file size of the stream.
            return this._audioDecoder.GetLength();
        }

        /// <summary>
        /// 파일의 버퍼를 읽어 eq 함수 전달
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="length"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        private int AudioDecoderUserRead(IntPtr buffer, int length, IntPtr user)
        {
            if (this._audioDecoder == null)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserRead : if (this._audioDecoder == null)");
                return 0;
            }

            try
            {
                // The decoder writes into the BASS buffer and returns its count; an exception is
                // logged and becomes a read of 0 bytes.
                int readcount = this._audioDecoder.Read(buffer, length, user);
                return readcount;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserRead : Seek error. " + ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 파일 offset 변경
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        private bool AudioDecoderUserSeek(long offset, IntPtr user)
        {
            if (this._audioDecoder == null)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserSeek : if (this._audioDecoder == null)");
                return false;
            }

            try
            {
                // Same pattern as the SyteBex seek: the BASS offset with a second argument of 0,
                // and false only when an exception is thrown.
                this._audioDecoder.Seek(offset, 0);
                return true;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserSeek : Seek error. " + ex.ToString());
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 곡 위치가 종료되었을 때의 동작 관련 함수
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="channel"></param>
        /// <param name="data"></param>
        /// <param name="user"></param>
        private void EndPosition(int handle, int channel, int data, IntPtr user)
        {
            //재생이 끝남을 알린다.
            if (!Bass.BASS_ChannelStop(channel))
            {
                OBRARENLogger.Log("[BassManager] EndPosition : if(!Bass.BASS_ChannelStop(channel))");
            }
            // BASS calls this through the end sync on a thread of its own, not the WPF dispatcher,
            // so EndPositionEvent handlers run there too. Setting Stop before raising the event
            // means a handler sees the stopped state, and a following Stop call returns false
            // without freeing the stream; the next SetSource frees it.
            this._playState = (int)_enumPlayState.Stop;
            if (_endPositionHandler != null)
                _endPositionHandler();
        }                      

        // API

        // Bass Control API
        /// <summary>
        /// BASS.DLL의 초기화를 수행합니다. 
        /// 초기화시 예외 발생시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <returns>BassError Code를 반환</returns>
        public int InitializeBass()
        {
            // Resets the state and builds the sync, the DSP and three sets of file procs from this
            // instance's methods; SetSource later picks one of these by media type.
            this._playState = (int)_enumPlayState.Stop;
            this._sync = new SYNCPROC(EndPosition);
            this._DNSe30Proc = new DSPPROC(DNSe30Effect);
            this._fileProcSyteBex = new BASS_FILEPROCS(SyteBexUserClose, SyteBexUserLength, SyteBexUserRead, SyteBexUserSeek);
            this._fileProcAudioDecoder = new BASS_FILEPROCS(AudioDecoderUserClose, AudioDecoderUserLength, AudioDecoderUserRead, AudioDecoderUserSeek);
            this._fileProcMP3HDDecoder = new BASS_FILEPROCS(MP3HDUserClose, MP3HDUserLength, MP3HDUserRead, MP3HDUserSeek);

            // A missing DRM client is only logged; the update calls below run either way.
            if (!this._drmManager.IsClientInstalled())
            {
                OBRARENLogger.Log("[BassManager] InitializeBass : if (!this._drmManager.IsClientInstalled())");
            }

            // The domain profile update uses the fixed _strYeppDomain value.
            this._drmManager.DRMClientUpdate("yepp");
            this._drmManager.UpdateDomainProfile(this._strYeppDomain);

            // BASS Init
            if (Bass.BASS_Init(-1, this._frequancy, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero, Guid.Empty))
            {
                // Reached only when BASS_Init succeeded on device -1, the default output, at 44100
                // Hz. Each plugin load returns 0 on failure, which is logged with the BASS error
                // code, and initialization carries on with the next plugin.
                this._bassPlugInFLAC = Bass.BASS_PluginLoad("bassflac.dll");
                if (this._bassPlugInFLAC == 0)
                {
                    OBRARENLogger.Log("[BassManager] InitializeBass : this._bassPlugInFLAC == 0");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                this._bassPlugInWMA = Bass.BASS_PluginLoad("basswma.dll");
                if (this._bassPlugInWMA == 0)
                {
                    OBRARENLogger.Log("[BassManager] InitializeBass : this._bassPlugInWMA == 0");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                this._bassPlugInCD = Bass.BASS_PluginLoad("basscd.dll");
                if (this._bassPlugInCD == 0)
                {
                    OBRARENLogger.Log("[BassManager] InitializeBass : this._bassPlugInCD == 0");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                // Applied only after a successful BASS_Init, with its raw arguments passed through
                // the direct import.
                BASS_SetConfig(65808, 2316070429);

                // Returns the error code of the most recent BASS call on this thread as an int, so
                // 0 (BASS_OK) means that last call succeeded; the failure path below returns the
                // code BASS_Init left.
                return (int)Bass.BASS_ErrorGetCode();
            }

            OBRARENLogger.Log("[BassManager] InitializeBass : Bass.BASS_Init()");
            OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            return (int)Bass.BASS_ErrorGetCode();
        }

        // DNSe30 EQ API
        /// <summary>
        /// DNSe30BassDLL 의 DSP 동작 함수
        /// </summary>
        /// <param name="handle">BASS_ChannelSetDSP()에서 반환된 핸들</param>
        /// <param name="channel">현재 채널</param>
        /// <param name="buffer">buffer</param>
        /// <param name="length">length</param>
        /// <param name="user">user-instance data given</param>
        private void DNSe30Effect(int handle, int channel, IntPtr buffer, int length, IntPtr user)
        {
            // BASS calls this DSP for each block of decoded audio on a stream SetSource attached
            // it to; the effecter rewrites the block in place, and length is its size in bytes.
            this._DNSe30Effecter.TransForm(buffer, length);
        }

        /// <summary>
        /// DNSe30Effecter EQ 설정 함수
        /// </summary>
        /// <param name="mode"></param>
        public void SetPreset(int mode)
        {
            // Changes the parameters of the shared effecter, so the change applies to the blocks
            // processed after it on whichever stream has the DSP attached.
            this._DNSe30Effecter.DNSe_Preset_SetParameters(mode, true, true, this._frequancy);
        }

        // Base Play Control API
        /// <summary>
        /// 정지 중인 경우 플레이, 일시 정지 중인 경우 기존 위치에서 재개(싱글 소스 재생 기능만 지원)
        /// </summary>
        /// <returns>성공 시 true(Bass.bll 함수 내부), 실패 시 false(Bass.bll 함수 내부)</returns>
        public bool Play()
        {
            // The state changes before the call, so a failed BASS_ChannelPlay still leaves
            // _playState as Play; the melody branch always reports success.
            this._playState = (int)_enumPlayState.Play;
            if (this._isMelodyType)
            {
                this._melodyDecoder.Play();
                return true;
            }
            else
            {
                // With restart false a paused channel resumes where it stopped; with _stream 0 or
                // already freed the call fails and false comes back.
                bool result = Bass.BASS_ChannelPlay(this._stream, false);

                if (!result)
                    Trace.WriteLine("\n~~~~~~~~~~~~~~~~[BASS ERROR]BASS_ChannelPlay");

                return result;
            }
        }

        /// <summary>
        /// 재생 중인 경우 기존 위치에서 일시 정지, 정지 상태 경우 일시 정지 처리 (싱글 소스 재생 기능만 지원, )
        /// </summary>
        /// <returns>성공 시 true(Bass.bll 함수 내부), 실패 시 false(Bass.bll 함수 내부)</returns>
        public bool Pause()
        {
            // As in Play, the state is set first and the melody branch always returns true.
            this._playState = (int)_enumPlayState.Pause;
            if (this._isMelodyType)
            {
                this._melodyDecoder.Pause();
                return true;
            }
            else
            {
                bool result = Bass.BASS_ChannelPause(this._stream);

                if (!result)
                {
                    OBRARENLogger.Log("[BassManager] Pause : Bass.BASS_ChannelPause()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return result;
            }
        }

        /// <summary>
        /// 현재 재생 위치 초기화, 재생 시간은 00:00 상태로 돌리고, 정지	
        /// </summary>
        /// <returns>성공 시 true(Bass.bll 함수 내부), 실패 시 false(Bass.bll 함수 내부)</returns>
        public bool Stop()
        {
            // A second Stop, or a Stop after EndPosition already set the state, returns false and
            // touches neither the decoder nor the stream.
            if (this._playState == (int)_enumPlayState.Stop)
            {
                OBRARENLogger.Log("[BassManager] Stop : if(this._playState == (int)_enumPlayState.Stop)");
                return false;
            }

            this._playState = (int)_enumPlayState.Stop;

            if (this._isMelodyType)
            {
                // The melody stop is queued on the WPF dispatcher, so _isMelodyType stays true and
                // melody calls keep reaching the decoder until the queued action runs.
                Dispatcher dispatcher = Application.Current.Dispatcher;
                // Capturing the open count lets the queued action detect that Open ran in the
                // meantime: Stop captures 3, SetSource on a new melody raises the count to 4, and
                // the action then returns without closing the new decoder.
                int openCount = this._melodyOpenCount;
                dispatcher.BeginInvoke(new System.Action(() =>
                {
                    if (openCount != this._melodyOpenCount)
                        return;

                    if (_melodyDecoder != null)
                    {
                        _melodyDecoder.Stop();
                        _melodyDecoder.Close();
                    }

                    this._isMelodyType = false;
                }));

                return true;
            }
            else
            {
                // Stops, then frees; the returned value reflects only the stop, and _stream keeps
                // the freed handle until SetSource replaces it.
                bool stopped = Bass.BASS_ChannelStop(this._stream);
                if (!stopped)
                {
                    OBRARENLogger.Log("[BassManager] Stop : Bass.BASS_ChannelStop()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                bool freed = Bass.BASS_StreamFree(this._stream);
                if (!freed)
                {
                    OBRARENLogger.Log("[BassManager] Stop : Bass.BASS_StreamFree()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return stopped;
            }
        }

        /// <summary>
        /// Same as Stop, except that a melody is stopped and closed at once on the calling thread
        /// instead of through the dispatcher, so no open count is compared.
        /// </summary>
        public bool StopWithWidgetEnd()
        {
            if (this._playState == (int)_enumPlayState.Stop)
            {
                OBRARENLogger.Log("[BassManager] Stop : if(this._playState == (int)_enumPlayState.Stop)");
                return false;
            }

            this._playState = (int)_enumPlayState.Stop;

            if (this._isMelodyType)
            {
                if (_melodyDecoder != null)
                {
                    _melodyDecoder.Stop();
                    _melodyDecoder.Close();
                }
                this._isMelodyType = false;

                return true;
            }
            else
            {
                bool stopped = Bass.BASS_ChannelStop(this._stream);
                if (!stopped)
                {
                    OBRARENLogger.Log("[BassManager] Stop : Bass.BASS_ChannelStop()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                bool freed = Bass.BASS_StreamFree(this._stream);
                if (!freed)
                {
                    OBRARENLogger.Log("[BassManager] Stop : Bass.BASS_StreamFree()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return stopped;
            }
        }

        /// <summary>
        /// position 위치로 곡 파일의 재생 위치를 이동한다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <param name="position">이동시키고자 하는 곡 시간</param>
        /// <returns>성공 시 true, 실패 시 false</returns>
        public bool SetPosition(double position)
        {
            // For a melody the value goes unchanged to the decoder on the dispatcher, and the play
            // state is reapplied afterwards, read when the action runs rather than when
            // SetPosition was called; the melody branch always returns true.
            if(this._isMelodyType)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new System.Action(() => 
                {
                    this._melodyDecoder.SetPosition(position);
                    if (this._playState == (int)_enumPlayState.Play)
                        this._melodyDecoder.Play();
                    else if (this._playState == (int)_enumPlayState.Pause)
                        this._melodyDecoder.Pause();
                }));

                return true;
            }
            else
            {
                long len = Bass.BASS_ChannelGetLength(this._stream);
                if (len < 0)
                {
                    OBRARENLogger.Log("[BassManager] SetPosition : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                bool isSuccess = false;
                // For BASS streams position is a fraction of the track: the target byte is length
                // × position − 1, truncated, so a 1,000,000-byte stream at 0.5 seeks to 499,999.
                // Position 0 is handled separately so it seeks to byte 0 instead of −1.
                if (position == 0)
                    isSuccess = Bass.BASS_ChannelSetPosition(this._stream, 0);
                else
                    isSuccess = Bass.BASS_ChannelSetPosition(this._stream, (long)(len * position-1));

                if (!isSuccess)
                {
                    OBRARENLogger.Log("[BassManager] SetPosition : Bass.BASS_ChannelSetPosition()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return isSuccess;
            }
        }

        /// <summary>
        /// 현재 재생 중인 음원 위치를 반환한다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <returns>현재 재생 중인 음원 위치</returns>
        public double GetPosition()
        {
            // Returns the position as a fraction of the length. In the melody branch both longs
            // are converted to double before dividing, so a zero length gives NaN or infinity
            // instead of an exception.
            if (this._isMelodyType)
            {
                long length = this._melodyDecoder.GetLength();
                long position = this._melodyDecoder.GetPosition();

                return (double)position / (double)length;
            }
            else
            {
                long thePos = Bass.BASS_ChannelGetPosition(this._stream);
                if (thePos < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelGetPosition()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                long theLen = Bass.BASS_ChannelGetLength(this._stream);
                if (theLen < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                // Both byte values are converted to seconds before dividing, so 30 s into a 120 s
                // track gives 0.25; a length of 0 seconds or less returns 0 early.
                double theLenSeconds = Bass.BASS_ChannelBytes2Seconds(this._stream, theLen);
                if (theLenSeconds <= 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                    return 0;
                }

                double thePosSeconds = Bass.BASS_ChannelBytes2Seconds(this._stream, thePos);
                if (thePosSeconds < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return thePosSeconds / theLenSeconds;
            }
        }

        /// <summary>
        /// 현재 재생 중인 음원 위치에서 diff만큼 입력받아 diff secend이후of오면 % 값을 반환하고 재생중이지 않는 상태이면 0을 반환한다.
        /// </summary>
        /// <returns>현재 재생 중인 음원 위치</returns>
        public double GetDiffPosition(double diff)
        {
            // Turns diff seconds into a fraction of the current BASS stream's length, e.g. 5 s of
            // a 200 s track gives 0.025. It does not check the melody flag, and it returns 0 when
            // the length is not positive or is shorter than diff.
            long nLength = Bass.BASS_ChannelGetLength(this._stream);
            if (nLength < 0)
            {
                OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelGetLength()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            double tLength = Bass.BASS_ChannelBytes2Seconds(this._stream, nLength);
            if (tLength <= 0 || tLength < diff)
            {
                OBRARENLogger.Log("[BassManager] GetPosition : Bass.BASS_ChannelBytes2Seconds()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return 0;
            }

            return diff / tLength;
        }

        /// <summary>
        /// 음원 파일의 재생 볼륨을 조정한다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// Player에서 아나로그 다이얼을 이용하여 볼륨을 조정한다.
        /// 슬라이더 타입 볼륨 조정기는 double을 원으로 변환하여 구현 하도록 한다.
        /// 반환 값은 하필요하다면 반환하도록 한다.
        /// </summary>
        /// <param name="volume">볼륨 (범위 1 ~ 10 )</param>
        /// <returns>성공시 true, 실패 시 false</returns>
        public bool SetVolume(double volume)
        {
            // The melody decoder gets volume × 127 truncated to long, e.g. 0.5 gives 63, while
            // BASS gets volume / 10, e.g. 7 gives 0.7.
            if (this._isMelodyType)
            {
                this._melodyDecoder.SetVolume((long)(volume * 127f));
                return true;
            }
            else
            {
                // Without a BASS stream there is nothing to set, so false returns without a BASS
                // call.
                if (this._stream == 0)
                    return false;

                // 시스템 볼륨 조정
                bool result = Bass.BASS_ChannelSetAttribute(this._stream, BASSAttribute.BASS_ATTRIB_VOL, (float)volume / 10f);
                if (!result)
                {
                    OBRARENLogger.Log("[BassManager] SetVolume : Bass.BASS_ChannelSetAttribute()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return result;
            }
        }

        /// <summary>
        /// MMF 일때 Bass.dll 이외의 stream과 position을 호출할 수 없기 때문에 별도의 클래스를 이용하여
        /// 멜로디 타입일때 stream을 만들지 않도록 한다.
        /// </summary>
        /// <param name="filePath">파일경로</param>
        /// <returns>파일 타입</returns>
        private int Open(string filePath)
        {
            // A previous melody is stopped and closed synchronously first, and the open count
            // rises so any Stop still queued for the old file does nothing.
            if (this._isMelodyType && this._melodyDecoder != null)
            {
                this._melodyDecoder.Stop();
                this._melodyDecoder.Close();
            }
            this._melodyOpenCount++;

            // The melody flag is cleared before the type check, so a non-melody file opened after
            // a melody file goes through BASS.
            this._isMelodyType = false;

            int result;
            // Routing is by lowercase extension: .aac/.m4a/.amr/.qcp/.3ga go to AudioDecoder, the
            // four melody extensions to MelodyDecoder, .mp3 to the DRM and MP3HD probes, and
            // everything else, including a name without an extension, to a plain BASS stream.
            string strExtension = System.IO.Path.GetExtension(filePath).ToLower();

            if (strExtension.Equals(".aac") || strExtension.Equals(".m4a")
                || strExtension.Equals(".amr") || strExtension.Equals(".qcp")
                || strExtension.Equals(".3ga"))
            {
                result = (int)_enumMediaType.AudioDecoder;
                this._audioDecoder.Open(filePath);
            }
            else if (strExtension.Equals(".mmf") || strExtension.Equals(".ma2") || strExtension.Equals(".ma3") || strExtension.Equals(".ma5"))
            {
                result = (int)_enumMediaType.Melody;
        
                // One MelodyDecoder is created the first time it is needed and reused for every
                // later melody file.
                if (this._melodyDecoder == null)
                    this._melodyDecoder = new MelodyDecoder();

                this._melodyDecoder.Open(filePath);
                this._isMelodyType = true;
            }
            else if (strExtension.Equals(".mp3"))
            {
                // The DRM manager is given every .mp3 first; its result decides the rest of the
                // branch.
                int theResult = _drmManager.Open(filePath);

                // A DRM open result of 1 sends the file through the SyteBex callbacks. Any other
                // result falls through to the MP3HD check.
                if (theResult == 1)
                {
                    result = (int)_enumMediaType.SyteBex;
                }
                else
                {
                    uint isMP3HD = 0;
                    bool isOpenedMP3HD = false;
                    if (theResult == 0 && System.IO.Path.GetExtension(filePath).ToLower().Equals(".mp3")){
                        // MP3HD is tried only when the DRM result is 0 and GetMusicLength, which
                        // opens and frees a temporary BASS stream, reports a length above zero;
                        // because that length is rounded to whole seconds, a file of half a second
                        // or less counts as 0 and skips the MP3HD open.
                        if (this.GetMusicLength(filePath) > 0)
                        {
                            uint nRtn = open_mp3HD(out this._mp3HDDecoder, filePath);

                            if (nRtn == 0)
                            {
                                isOpenedMP3HD = true;
                                this._mp3HDCurrentOffset = 0;
                                isMP3HD = getIsMP3HD(this._mp3HDDecoder);
                                getBitDepth(this._mp3HDDecoder);
                                getNumChannels(this._mp3HDDecoder);
                                getFrameLength(this._mp3HDDecoder);
                                getSampleRate(this._mp3HDDecoder);

                                // Byte length for MP3HDUserLength. The ushort bit depth divided by
                                // 8 is an int and the other two factors are uint, so C# computes
                                // the product as long; 24-bit stereo with a frame length of
                                // 500,000 gives 3 × 2 × 500,000 = 3,000,000.
                                this._mp3HDLength = (getBitDepth(this._mp3HDDecoder) / 8) *
                                    getNumChannels(this._mp3HDDecoder) * getFrameLength(this._mp3HDDecoder);
                            }
                        }
                    }

                    // Only a decoder that reports itself as MP3HD keeps its handle open. Otherwise
                    // an opened handle is closed and the file plays as an ordinary stream.
                    if (isMP3HD == 1)
                    {
                        // Only this result makes SetSource use the MP3HD file procs, with the
                        // handle left open for them.
                        result = (int)_enumMediaType.MP3HD;
                    }
                    else
                    {
                        result = (int)_enumMediaType.Other;
                        // close_mp3HD runs only when this probe actually opened a handle, so a
                        // file that is not MP3HD leaves no native decoder open and goes to
                        // BASS_StreamCreateFile like any unknown extension.
                        if (isOpenedMP3HD){
                            close_mp3HD(this._mp3HDDecoder);
                        }
                    }
                }
            }
            else
            {
                result = (int)_enumMediaType.Other;
            }

            return result;
        }

        /// <summary>
        /// 재생 곡을 설정한다. 
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <param name="strFilePath">음원 파일 경로</param>
        /// <returns>성공 시 true(Bass.bll 함수 내부), 실패 시 false(Bass.bll 함수 내부)</returns>
        public bool SetSource(string strFilePath)
        {
            this._strFilePath = strFilePath;

            // Any previous stream is freed here. If Stop, StopWithWidgetEnd or the end sync
            // already freed it, the call only fails and is logged.
            if (this._stream != 0)
            {
                bool isSuccess = Bass.BASS_StreamFree(this._stream);
                
                if (!isSuccess)
                {
                    OBRARENLogger.Log("[BassManager] SetSource : Bass.BASS_StreamFree()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
            }

            // Open runs before any stream is created, because the user-file procs read the file it
            // prepares; for a melody no BASS stream exists, so _stream becomes 0 and the flag Open
            // set sends later calls to the decoder.
            int iTypeInt = Open(strFilePath);
            if (iTypeInt == (int)_enumMediaType.Melody)
                this._stream = 0;

            else
            {
                // User-file streams use NOBUFFER mode, in which BASS calls the chosen procs on
                // demand for length, reads and seeks.
                if (iTypeInt == (int)_enumMediaType.SyteBex)
                    this._stream = Bass.BASS_StreamCreateFileUser(BASSStreamSystem.STREAMFILE_NOBUFFER, BASSFlag.BASS_DEFAULT, this._fileProcSyteBex, IntPtr.Zero);

                else if (iTypeInt == (int)_enumMediaType.AudioDecoder)
                    this._stream = Bass.BASS_StreamCreateFileUser(BASSStreamSystem.STREAMFILE_NOBUFFER, BASSFlag.BASS_DEFAULT, this._fileProcAudioDecoder, IntPtr.Zero);

                else if (iTypeInt == (int)_enumMediaType.MP3HD)
                {
                    Bass.BASS_GetInfo();
                    this._stream = Bass.BASS_StreamCreateFileUser(BASSStreamSystem.STREAMFILE_NOBUFFER, BASSFlag.BASS_DEFAULT, this._fileProcMP3HDDecoder, IntPtr.Zero);
                }

                else
                    this._stream = Bass.BASS_StreamCreateFile(strFilePath, 0, 0, BASSFlag.BASS_DEFAULT);

                if (this._stream == 0) // Stream이 0일 때 예외 발생으로 처리. 종료(false 반환)
                {
                    // The creation failure is kept in LastError and false returns before any sync
                    // or DSP is attached, leaving _stream at 0.
                    LastError = Bass.BASS_ErrorGetCode();

                    OBRARENLogger.Log("[BassManager] SetSource : Bass.BASS_StreamCreateFileUser()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

                    return false;
                }

                // A failed end sync is only logged; the stream then plays without ever calling
                // EndPosition.
                if (Bass.BASS_ChannelSetSync(this._stream, BASSSync.BASS_SYNC_END | BASSSync.BASS_SYNC_MIXTIME, 0, this._sync, IntPtr.Zero) == 0)
                {
                    OBRARENLogger.Log("[BassManager] SetSource : Bass.BASS_ChannelSetSync()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                string theExt = Path.GetExtension(strFilePath).ToLower();
                // WAV files skip the DNSe DSP and play unprocessed; every other BASS stream gets
                // it at priority 2.
                if (!theExt.Equals(".wav"))
                {                
                    if (Bass.BASS_ChannelSetDSP(this._stream, this._DNSe30Proc, IntPtr.Zero, 2) == 0)
                    {
                        OBRARENLogger.Log("[BassManager] SetSource : Bass.BASS_ChannelSetDSP()");
                        OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                    }
                }
            }

            // true comes back for melody files and whenever a stream was created, even if the sync
            // or DSP could not be attached.
            return true;
        }

        /// <summary>
        /// 곡 재생 시간을 사용자가 보기 쉽게 문자열로 반환한다.
        /// </summary>
        /// <returns>곡 길이</returns>
        public string GetDurationString()
        {
            // Melody branch: the hours test reads the decoder length as milliseconds, and the
            // number formatted is that same length value.
            if (this._isMelodyType)
            {
                long durlen = this._melodyDecoder.GetLength();
                TimeSpan durationTime = TimeSpan.FromMilliseconds(durlen);
                if (durationTime.Hours > 0)
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(TimeSpan.FromSeconds(durlen).TotalSeconds, "HHMMSS"));
                }
                else
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(TimeSpan.FromSeconds(durlen).TotalSeconds, "MMSS"));
                }
            }
            else
            {
                // With no stream a zero duration is formatted in MMSS form, so callers still get a
                // string.
                if (this._stream == 0)
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(0, "MMSS"));
                }

                long durlen = Bass.BASS_ChannelGetLength(this._stream);
                if (durlen < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetDurationString : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                double dDurationTime = Bass.BASS_ChannelBytes2Seconds(this._stream, durlen);
                if (dDurationTime < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetDurationString : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                // HHMMSS is used when the hours component of the duration is above zero, e.g.
                // 3,725 s has 1 hour and takes HHMMSS, while 3,599 s stays MMSS.
                if (TimeSpan.FromSeconds(dDurationTime).Hours > 0)
                {
                    return String.Format("{0:#0.00}",
                        Utils.FixTimespan(dDurationTime, "HHMMSS"));
                }
                else
                {
                    return String.Format("{0:#0.00}",
                        Utils.FixTimespan(dDurationTime, "MMSS"));
                }
            }
        }

        /// <summary>
        /// 곡 재생 시간을 사용자가 보기 쉽게 문자열로 반환한다.
        /// </summary>
        /// <returns>곡 길이</returns>
        public double GetDuration()
        {
            // Returns seconds for BASS streams and the decoder's own length value for melodies; a
            // negative byte length returns 0 early.
            double dDurationTime = 0;
            long durlen = 0;

            if (this._isMelodyType)
            {
                dDurationTime = this._melodyDecoder.GetLength();
            }
            else
            {
                durlen = Bass.BASS_ChannelGetLength(this._stream);
                if (durlen < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetDurationString : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                    return dDurationTime;
                }

                dDurationTime = Bass.BASS_ChannelBytes2Seconds(this._stream, durlen);
                if (dDurationTime < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetDurationString : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
            }

            return dDurationTime;
        }

        /// <summary>
        /// 곡 재생 위치를 사용자가 보기 쉽게 문자열로 반환한다.
        /// </summary>
        /// <returns>곡 재생위치</returns>
        public string GetPositionString()
        {
            if (this._isMelodyType)
            {
                long nLength = this._melodyDecoder.GetLength();
                long nNowPosition = this._melodyDecoder.GetPosition();

                // Polling this getter is what ends melody playback: once the position reaches the
                // length, the decoder is stopped and closed, the melody flag cleared, the state
                // set to Stop and zeros formatted. EndPositionEvent is not raised on this path,
                // and later calls go to the BASS branch with the current _stream.
                if (nNowPosition >= nLength)
                {
                    this._melodyDecoder.Stop();
                    this._melodyDecoder.Close();
                    this._isMelodyType = false;
                    this._playState = (int)_enumPlayState.Stop;
                    nNowPosition = 0;
                    nLength = 0;
                }

                if (nNowPosition > nLength)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : if (elapsedtime > totaltime)");
                }

                if (TimeSpan.FromSeconds(nLength).Hours > 0)
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(nNowPosition, "HHMMSS"));
                }
                else
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(nNowPosition, "MMSS"));
                }
            }
            else
            {
                // Byte position and length are each turned into seconds; a failed call is only
                // logged, so its value still reaches the formatting.
                long tmplenint = Bass.BASS_ChannelGetLength(this._stream);
                if (tmplenint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                long tmpposint = Bass.BASS_ChannelGetPosition(this._stream);
                if (tmpposint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelGetPosition()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                double theposint = Bass.BASS_ChannelBytes2Seconds(this._stream, tmpposint);
                if (theposint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
                double thelenint = Bass.BASS_ChannelBytes2Seconds(this._stream, tmplenint);
                if (thelenint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
                if (theposint > thelenint)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : if (elapsedtime > totaltime)");
                }

                // The format follows the track length, not the position, so a track of an hour or
                // more shows the HHMMSS form even near its start.
                if (TimeSpan.FromSeconds(thelenint).Hours > 0)
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(theposint, "HHMMSS"));
                }
                else
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(theposint, "MMSS"));
                }
            }             
        }

        /// <summary>
        /// Formats the time at a fraction pos of the track without seeking, e.g. 0.25 of a 240 s
        /// track gives 60 s. Values above 1 are clamped to 1; values below 0 are not clamped.
        /// </summary>
        public string GetPositionString(double pos)
        {
            if (pos > 1)
                pos = 1;

            if (this._isMelodyType)
            {
                // For melodies the decoder length is scaled directly, in the decoder's own units.
                double nLength = this._melodyDecoder.GetLength();
                double nNowPosition = nLength * pos;

                if (nNowPosition > nLength)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : if (elapsedtime > totaltime)");
                }

                if (TimeSpan.FromSeconds(nLength).Hours > 0)
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(nNowPosition, "HHMMSS"));
                }
                else
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(nNowPosition, "MMSS"));
                }
            }
            else
            {
                long tmplenint = Bass.BASS_ChannelGetLength(this._stream);
                if (tmplenint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                double thelenint    = Bass.BASS_ChannelBytes2Seconds(this._stream, tmplenint);
                double theposint    = thelenint * pos;
                if (thelenint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
                if (theposint > thelenint)
                {
                    OBRARENLogger.Log("[BassManager] GetPositionString : if (elapsedtime > totaltime)");
                }

                if (TimeSpan.FromSeconds(thelenint).Hours > 0)
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(theposint, "HHMMSS"));
                }
                else
                {
                    return String.Format("{0:#0.00}", Utils.FixTimespan(theposint, "MMSS"));
                }
            }
            
        }

        /// <summary>
        /// 곡 재생 위치를 반환한다.
        /// </summary>
        /// <returns>곡 재생위치</returns>
        public int GetElapsed()
        {
            // Melody positions come back in the decoder's units; BASS positions are whole seconds
            // truncated toward zero, so 59.9 s gives 59.
            if (this._isMelodyType)
            {
                return (int)this._melodyDecoder.GetPosition();
            }
            else
            {
                long tmpposint = Bass.BASS_ChannelGetPosition(this._stream);
                if (tmpposint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetElapsed : Bass.BASS_ChannelGetPosition()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                int theposint = (int)Bass.BASS_ChannelBytes2Seconds(this._stream, tmpposint);
                if (theposint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetElapsed : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return theposint;
            }              
        }

        // BASS API
        /// <summary>
        /// 재생 중인 음원 정보를 가져온다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <param name="buffer">음원 데이터</param>
        /// <returns>음원 데이터 널 혹은 데이터 바이트 길이</returns>
        public int ChannelGetData(float[] buffer)
        {
            // BASS_DATA_FFT2048 makes BASS write 1024 FFT values, so buffer needs at least 1024
            // floats; -1 means failure and is logged before being returned.
            int rtnVal = Bass.BASS_ChannelGetData(this._stream, buffer, (int)BASSData.BASS_DATA_FFT2048);
            if (rtnVal == -1)
            {
                OBRARENLogger.Log("[BassManager] ChannelGetData : Bass.BASS_ChannelGetData()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return rtnVal;
        }

        /// <summary>
        /// 재생 중인 음원의 스팩트럼 밴드 정보만을 가져온다.
        /// </summary>
        /// <param name="buffer">음원 데이터</param>
        /// <returns>음원 데이터 널 혹은 데이터 바이트 길이</returns>
        public int[] GetSpectrumBuffer(int bands, int specHeight)
        {
            // The result always has 20 entries, so bands above 20 make the write below throw, and
            // entries past bands stay 0.
            int[] pSpectrumBuff = new int[20];

            // Filled with the 1024 FFT values; if GetData fails the array stays all zero and every
            // band comes out as −4.
            float[] fft = new float[1024];

            int b0 = 0;
            int rtnVal = Bass.BASS_ChannelGetData(this._stream, fft, (int)BASSData.BASS_DATA_FFT2048);
            if (rtnVal == -1)
            {
                OBRARENLogger.Log("[BassManager] GetSpectrumBuffer : Bass.BASS_ChannelGetData()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            for (int x = 0; x < bands; x++)
            {
                double peak = 0;
                // Band edges grow as powers of two from 2^0 to 2^10, so low bands cover few bins
                // and high bands many. With 20 bands, band 0 ends at bin 1, band 1 gets 2^(10/19)
                // ≈ 1.44, truncated to 1 and raised to 2, and the last band's 1024 is clamped to
                // 1023.
                int b1 = (int)Math.Pow(2, x * 10.0 / (bands - 1));

                if (b1 > 1023)
                    b1 = 1023;
                if (b1 <= b0)
                    b1 = b0 + 1; // make sure it uses at least 1 FFT bin
                // sc grows with the number of bins in the band, and the sum is divided by its
                // log10, which partly offsets the larger sums of wide bands; for band 0 it is 10 +
                // 1 − 0 = 11.
                int sc = 10 + b1 - b0;

                // Bins are read at fft[1 + b0], skipping index 0, and b0 carries over from band to
                // band so consecutive bands never overlap.
                for (; b0 < b1; b0++)
                    peak += fft[1 + b0];

                // The square root compresses the sum before it is scaled to specHeight; the result
                // is capped at specHeight but not floored, so a silent band gives 0 − 4 = −4.
                int ipeak = (int)(Math.Sqrt(peak / Math.Log10(sc)) * 1.2 * specHeight) - 4; //청야의 값을 수정해준다.

                if (ipeak > specHeight)
                {
                    ipeak = specHeight;
                }

                pSpectrumBuff[x] = ipeak;
            }

            return pSpectrumBuff;
        }

        /// <summary>
        /// 음원 파일의 길이를 반환한다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <param name="filePath">음원 파일 경로</param>
        /// <returns>음원 길이 혹은 0</returns>
        public long GetMusicLength(string filePath)
        {
            // Opens a temporary BASS stream only to measure the file, frees it and returns whole
            // seconds rounded by Convert.ToInt64, which rounds halves to even: 180.5 s gives 180
            // and 181.5 s gives 182. Open uses this as its check before trying MP3HD.
            int stream = Bass.BASS_StreamCreateFile(filePath, 0, 0, BASSFlag.BASS_DEFAULT);
            if (stream != 0)
            {
                long tmplenint = Bass.BASS_ChannelGetLength(stream);  // BASS_ChannelGetLength => in bytes 
                if (tmplenint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLength : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                double thelenint = Bass.BASS_ChannelBytes2Seconds(stream, tmplenint);
                if(thelenint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLength : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                bool result = Bass.BASS_StreamFree(stream);
                if (!result)
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLength : Bass.BASS_StreamFree()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return Convert.ToInt64(thelenint);
            }
            OBRARENLogger.Log("[BassManager] GetMusicLength : Bass.BASS_StreamCreateFile()");
            OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            return 0;
        }

        /// <summary>
        /// 음원 파일의 스트림 정보를 반환한다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <param name="filePath">음원 파일 경로</param>
        /// <returns>음원 스트림 정보</returns>
        public int GetMusicStream(string filePath)
        {
            // The caller owns the returned handle and releases it with FreeMusicStream; 0 means
            // BASS could not open the file.
            int stream = Bass.BASS_StreamCreateFile(filePath, 0, 0, BASSFlag.BASS_DEFAULT);
            if (stream == 0)
            {
                OBRARENLogger.Log("[BassManager] GetMusicStream : Bass.BASS_StreamCreateFile()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return stream;
        }

        /// <summary>
        /// 음원 파일의 스트림 정보를 해제한다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <param name="stream">음원 파일의 스트림 정보</param>
        /// <returns>성공 시 true(Bass.bll 함수 내부), 실패 시 false(Bass.bll 함수 내부)</returns>
        public bool FreeMusicStream(int stream)
        {
            bool result = Bass.BASS_StreamFree(stream);

            if (!result)
            {
                OBRARENLogger.Log("[BassManager] FreeMusicStream : Bass.BASS_StreamFree()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return result;
        }

        /// <summary>
        /// 현재 음원 파일의 스트림 정보를 해제한다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <returns>성공 시 true(Bass.bll 함수 내부), 실패 시 false(Bass.bll 함수 내부)</returns>
        public bool FreeCurrentStream()
        {
            bool isSuccess = false;
            // BeginInvoke only queues the free at ContextIdle priority and returns at once, so the
            // value returned is isSuccess as it stands at that moment, not necessarily the result
            // of the free; FreeCurrentStreamSync waits for it. Neither method clears _stream.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new System.Action(() =>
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

        public bool FreeCurrentStreamSync()
        {
            bool isSuccess = false;
            // Dispatcher.Invoke blocks until the free has run on the dispatcher thread, so the
            // returned value is the BASS result.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new System.Action(() =>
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
        /// 음원 파일의 길이를 반환한다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <param name="stream">음원 파일경로</param>
        /// <returns>음원 길이 혹은 0</returns>
        public long GetMusicLengthFromStream(int stream)
        {
            // Same rounding as GetMusicLength, but on a stream the caller owns, which is not freed
            // here; a zero handle returns 0.
            if (stream != 0)
            {
                long tmplenint = Bass.BASS_ChannelGetLength(stream);						// BASS_ChannelGetLength => in bytes 
                if (tmplenint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLengthFromStream : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                double thelenint = Bass.BASS_ChannelBytes2Seconds(stream, tmplenint);
                if (thelenint < 0)
                {
                    OBRARENLogger.Log("[BassManager] GetMusicLengthFromStream : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return Convert.ToInt64(thelenint);
            }

            OBRARENLogger.Log("[BassManager] GetMusicLengthFromStream : if (stream != 0)");
            return 0;
        }

        /// <summary>
        /// 음원 파일의 주파수를 반환한다.
        /// 에러 발생 시 FENLEVEL_ThunderLogger에 BASS.DLL의 Error Code를 Log시킨다.
        /// </summary>
        /// <param name="stream">음원 파일경로</param>
        /// <param name="frequency">주파수</param>
        /// <returns>성공 시 true(Bass.bll 함수 내부), 실패 시 false(Bass.bll 함수 내부)</returns>
        public bool GetMusicFrequencyFromStream(int stream, ref float frequency)
        {
            // Writes the channel's frequency attribute into frequency through ref; only the
            // success flag is checked and returned.
            bool isSuccess = Bass.BASS_ChannelGetAttribute(stream, BASSAttribute.BASS_ATTRIB_FREQ, ref frequency);

            if (!isSuccess)
            {
                OBRARENLogger.Log("[BassManager] GetMusicFrequencyFromStream : Bass.BASS_ChannelGetAttribute()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            return isSuccess;
        }

        /// <summary>
        /// 음원 파일의 비트레이트 정보를 반환한다.
        /// </summary>
        /// <param name="stream">음원 파일경로</param>
        /// <returns>비트레이트 정보 혹은 0</returns>
        public int GetMusicBitrateFromStream(int stream)
        {
            // Returns the origres value BASS puts in the channel info, or 0 when the info call
            // fails.
            BASS_CHANNELINFO info = new BASS_CHANNELINFO();
            //Data가 0일 경우 Error, Object 에러 발생.
            if (Bass.BASS_ChannelGetInfo(stream, info) != false)
            {
                return info.origres;
            }

            OBRARENLogger.Log("[BassManager] GetMusicBitrateFromStream : Bass.BASS_ChannelGetInfo()");
            OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

            return 0;
        }

        /// <summary>
        /// 음원 파일의 채널 정보를 반환한다.
        /// </summary>
        /// <param name="stream">음원 파일경로</param>
        /// <returns>채널 정보 혹은 0</returns>
        public int GetMusicChannelsFromStream(int stream)
        {
            // Returns the channel count from the channel info, or 0 when the info call fails, as
            // it does for a zero or freed handle.
            BASS_CHANNELINFO info = new BASS_CHANNELINFO();
            //Data가 0일 경우 Error, Object 에러 발생.
            if (Bass.BASS_ChannelGetInfo(stream, info) != false)
            {
                return info.chans;
            }

            OBRARENLogger.Log("[BassManager] GetMusicChannels : Bass.BASS_ChannelGetInfo()");
            OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

            return 0;

        }
    }
}
