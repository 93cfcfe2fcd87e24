/*
 * Wraps the BASS audio library to open music files as decode-only streams and to read their
 * samples and properties. The constructor registers the library, creates one DRMManager and one
 * AudioDecoder, and runs Initialize, which builds two sets of user-file callbacks, starts BASS on
 * the default device and loads the FLAC plugin. GetMusicStream chooses the source: FLC media goes
 * through the AudioDecoder callbacks, DRM-protected files go through the DRMManager callbacks, and
 * other files are opened by path. Because the callbacks act on the single shared DRMManager and
 * AudioDecoder, each such stream reads whatever file that instance last opened. FreeMusicStream
 * frees a stream and also closes the DRM manager.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

using Un4seen.Bass;
using Kies.Common.Metadata.DRM;
using Kies.Common.MediaPlay;
using Kies.Common.Util;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// Each instance initializes BASS again in its constructor.
    /// </summary>
    public class BassLibrary
    {
        /// <summary>
        /// Direct P/Invoke of BASS_SetConfig that takes raw unsigned values; Initialize calls it
        /// once.
        /// </summary>
        [DllImport("bass.dll", EntryPoint = "BASS_SetConfig", CharSet = CharSet.Unicode)]
        public static extern void BASS_SetConfig(uint type, uint key);

        readonly string _strYeppDomain = "device@mediastore";

        /// <summary>
        /// The callback sets are kept in fields so the delegates inside them stay reachable. Native
        /// code calls these delegates for the whole life of a stream and would fail if they were
        /// garbage-collected.
        /// </summary>
        private BASS_FILEPROCS _fileProcSyteBex;
        private BASS_FILEPROCS _fileProcAudioDecoder;

        /// <summary>
        /// Shared by Initialize, the DRM callbacks, GetMusicStream, FreeMusicStream and
        /// CheckMP3HDFormat.
        /// </summary>
        private DRMManager _drmManager;
        /// <summary>
        /// Shared by the AudioDecoder callbacks and the FLC path of GetMusicStream.
        /// </summary>
        private AudioDecoder _audioDecoder;

        /// <summary>
        /// Plugin handle returned by BASS_PluginLoad; zero means the FLAC plugin did not load.
        /// </summary>
        private int _bassPlugInFLAC;

        /// <summary>
        /// Output sample rate in Hz passed to BASS_Init.
        /// </summary>
        readonly int _frequancy = 44100;

        /// <summary>
        /// BASS_OK after a successful Initialize; otherwise the error code BASS reported for the
        /// failed BASS_Init.
        /// </summary>
        BASSError _initResultCode;
        public BASSError InitResultCode
        {
            get
            {
                return _initResultCode;
            }
            private set
            {
                _initResultCode = value;
            }

        }

        public BassLibrary()
        {
            // Registration runs before any other BASS call.
            BassNet.Registration("registration@player.example", "BASS_REGISTRATION_KEY");

            // The DRM manager is created before Initialize because Initialize queries it.
            this._drmManager = new DRMManager();
            this._audioDecoder = new AudioDecoder();
            Initialize();
        }

        /// <summary>
        /// When BASS_Init succeeds on the default device (-1), sets InitResultCode to BASS_OK and
        /// returns true. Otherwise it stores and logs the BASS error and returns false. A missing
        /// DRM client or FLAC plugin is only logged and does not make initialization fail.
        /// </summary>
        public bool Initialize()
        {
            // Set the callback functions
            _fileProcSyteBex = new BASS_FILEPROCS(SyteBexUserClose, SyteBexUserLength, SyteBexUserRead, SyteBexUserSeek);
            _fileProcAudioDecoder = new BASS_FILEPROCS(AudioDecoderUserClose, AudioDecoderUserLength, AudioDecoderUserRead, AudioDecoderUserSeek);
            if (!_drmManager.IsClientInstalled())
            {
                OBRARENLogger.Log("[BassLibrary] Initialize : if (!this._drmManager.IsClientInstalled())");
            }

            // bass init
            if (Bass.BASS_Init(-1, _frequancy, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero, Guid.Empty))
            {
                // A zero handle means the plugin did not load; the error is logged and
                // initialization carries on.
                if ((_bassPlugInFLAC = Bass.BASS_PluginLoad("bassflac.dll")) == 0)
                {
                    OBRARENLogger.Log("[BassLibrary] Initialize : this._bassPlugInFLAC == 0");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
                else
                {
                    OBRARENLogger.Log("[BassLibrary] Initialized : this._bassPlugInFLAC != 0");
                }

                // Applied only after BASS_Init has succeeded.
                BASS_SetConfig(0x00010110, 2316070429);
                OBRARENLogger.Log("[BassLibrary] InitializeBass : Bass.BASS_Init()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

                InitResultCode = BASSError.BASS_OK;
                return true;
            }
            else
            {
                OBRARENLogger.Log("[BassLibrary] InitializeBass : Bass.BASS_Init()");
                InitResultCode = Bass.BASS_ErrorGetCode();
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), InitResultCode));
                return false;
            }
        }

        /// <summary>
        /// First of the DRM callback set: BASS calls these close, length, read and seek handlers,
        /// and each forwards to the shared DRMManager. A null manager is logged and reported to
        /// BASS as closed, zero length, no data or an unseekable source.
        /// </summary>
        private void SyteBexUserClose(IntPtr user)
        {
            if (_drmManager == null)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserClose : if (this._drmManager == null)");
                return;
            }

            _drmManager.Close();
        }

        /// <summary>
        /// Reports the length of the open DRM object to BASS; returns 0 when no manager exists.
        /// </summary>
        private long SyteBexUserLength(IntPtr user)
        {
            // DRM 에서 오브젝트의 길이를 확인 한다.
            if (_drmManager == null)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserLength : if (this._drmManager == null)");
                return 0;
            }
            return _drmManager.GetLength();
        }

        // 주의!! Bass 의 시작부분에서는 Offset 이 정확 하지 않을 수 있습니다. Seek 가 필요 할 수 있습니다. 
        private int SyteBexUserRead(IntPtr buffer, int length, IntPtr user)
        {
            if (_drmManager == null)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserRead : if (this._drmManager == null)");
                return 0;
            }
            // Read errors are logged and reported as zero bytes, so the exception never reaches
            // the native caller.
            try
            {
                int retLength = _drmManager.Read(buffer, length, user);
                return retLength;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserRead : Read error. " + e.ToString());
                return 0;
            }
        }

        private bool SyteBexUserSeek(long offset, IntPtr user)
        {
            if (_drmManager == null)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserSeek : if (this._drmManager == null)");
                return false;
            }
            try
            {
                // Origin 0 makes offset an absolute position from the start; any failure returns
                // false to BASS.
                _drmManager.Seek(offset, 0);
                return true;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserSeek : Seek error. " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same callback pattern as the DRM set, but these handlers forward to the shared
        /// AudioDecoder used for FLC files.
        /// </summary>
        private void AudioDecoderUserClose(IntPtr user)
        {
            if (_audioDecoder == null)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserClose : if (this._audioDecoder == null)");
                return;
            }

            _audioDecoder.Close();
        }

        private long AudioDecoderUserLength(IntPtr user)
        {
            if (_audioDecoder == null)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserLength : if (this._audioDecoder == null)");
                return 0;
            }

            return _audioDecoder.GetLength();
        }

        private int AudioDecoderUserRead(IntPtr buffer, int length, IntPtr user)
        {
            if (_audioDecoder == null)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserRead : if (this._audioDecoder == null)");
                return 0;
            }

            // As in the DRM read callback, exceptions become zero bytes read instead of reaching
            // native code.
            try
            {
                int retLength = _audioDecoder.Read(buffer, length, user);
                return retLength;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserRead : Seek error. " + e.ToString());
                return 0;
            }
        }

        private bool AudioDecoderUserSeek(long offset, IntPtr user)
        {
            if (_audioDecoder == null)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserSeek : if (this._audioDecoder == null)");
                return false;
            }
            try
            {
                _audioDecoder.Seek(offset, 0); // 그냥 SEEK_SET
                return true;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserSeek : Seek error. " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Convenience overload that discards the DRM state.
        /// </summary>
        public int GetMusicStream(string filePath)
        {
            EMediaProperty drmState = EMediaProperty.MP_NON_DRM;
            return GetMusicStream(filePath, out drmState);
        }

        /// <summary>
        /// Finds the media type by inspecting the file with FileFormat before opening it.
        /// </summary>
        public int GetMusicStream(string filePath, out EMediaProperty drmState)
        {
            FileFormat fileFormat = new FileFormat();
            EMediaType mediaType = fileFormat.RetrieveFileMediaType(filePath);
            return GetMusicStream(filePath, mediaType, out drmState);
        }

        /// <summary>
        /// Convenience overload that takes a known media type and discards the DRM state.
        /// </summary>
        public int GetMusicStream(string filePath, EMediaType mediaType)
        {
            EMediaProperty drmState = EMediaProperty.MP_NON_DRM;
            return GetMusicStream(filePath, mediaType, out drmState);
        }

        /// <summary>
        /// Returns a BASS decode stream handle, or 0 on failure, in which case the BASS error is
        /// logged. drmState is MP_DRM_PROTECTED when DRMManager.Open returns 1 or -1, and
        /// MP_NON_DRM otherwise, which includes every FLC file.
        /// </summary>
        public int GetMusicStream(string filePath, EMediaType mediaType, out EMediaProperty drmState)
        {
            int stream = 0;
            drmState = EMediaProperty.MP_NON_DRM;

            if (mediaType == EMediaType.MT_AUDIO_FLC)
            {
                // The decoder is opened first because BASS starts calling the length and read
                // callbacks while it creates the stream.
                _audioDecoder.Open(filePath,false);
                stream = Bass.BASS_StreamCreateFileUser(BASSStreamSystem.STREAMSYSTEM_DEFAULT, BASSFlag.BASS_STREAM_DECODE, _fileProcAudioDecoder, IntPtr.Zero);
            }
            else
            {
                // Open's result picks the path. A result of 1 streams through the DRM callbacks. A
                // result of -1 marks the file protected but creates no stream, so 0 is returned.
                // Any other value opens the file directly by path.
                int ret = _drmManager.Open(filePath);

                if (ret == 1) // DRM
                {
                    drmState = EMediaProperty.MP_DRM_PROTECTED;
                    stream = Bass.BASS_StreamCreateFileUser(BASSStreamSystem.STREAMSYSTEM_DEFAULT, BASSFlag.BASS_STREAM_DECODE, _fileProcSyteBex, IntPtr.Zero);
                }
                else if (ret == -1)
                {
                    drmState = EMediaProperty.MP_DRM_PROTECTED;
                }
                else // NON DRM
                {
                    // BASS_STREAM_DECODE makes every stream here decode-only: data is pulled with
                    // BASS_ChannelGetData instead of being played.
                    stream = Bass.BASS_StreamCreateFile(filePath, 0, 0, BASSFlag.BASS_STREAM_DECODE);
                }
            }

            if (stream == 0)
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicStreamEx()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }
            return stream;
        }

        /// <summary>
        /// Optionally seeks, then reads decoded data into a new array of 1024*20*4 = 81,920 bytes.
        /// The array always has that length, and any part BASS does not fill stays zero.
        /// </summary>
        public byte[] GetMusicSample(int stream, int skip)
        {
            int nSam = 1024 * 20 * 4;
            if (skip > 0)
            {
                Bass.BASS_ChannelSetPosition(stream, (double)(skip / 1000));
            }
            byte[] buffer = new byte[nSam];
            Bass.BASS_ChannelGetData(stream, buffer, nSam);

            return buffer;
        }

        /// <summary>
        /// PCM stream을 얻는다.
        /// INT16을 스트림한다. nSam * sizeof(INT16)만큼 할당된 버퍼의 포인터를 반환한다.
        /// </summary>
        /// <param name="stream">Bass C++:HSTREAM</param>
        /// <param name="skip">건너 뛸 시간</param>
        /// <param name="nSam">PCM16 Sampe 개수</param>
        /// <returns>메모리 할당된 포인터</returns>
        public IntPtr GetMusicSample(int stream,double skip,int nSam)
        {
            // skip is a position in seconds; a value of zero or below leaves the position
            // unchanged.
            if (skip > 0)
            {
                Bass.BASS_ChannelSetPosition(stream, skip);
            }

            // Uses two bytes per 16-bit sample, so nSam = 4096 allocates 8,192 bytes of unmanaged
            // memory. The caller owns that memory and must release it with Marshal.FreeHGlobal.
            int bytes = nSam * sizeof(Int16);
            IntPtr ptr = Marshal.AllocHGlobal(bytes);
            Bass.BASS_ChannelGetData(stream, ptr, bytes);

            return ptr;
        }

        /// <summary>
        /// Frees the BASS stream and always closes the shared DRM manager, even for streams that
        /// never used it. Returns the result of BASS_StreamFree.
        /// </summary>
        public bool FreeMusicStream(int stream)
        {
            bool ret = Bass.BASS_StreamFree(stream);
            if (!ret)
            {
                OBRARENLogger.Log("[BassLibrary] FreeMusicStream : Bass.BASS_StreamFree()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            if (this._drmManager != null)
            {
                this._drmManager.Close();
            }

            return ret;
        }

        /// <summary>
        /// Converts the stream's byte length to seconds. A failed length query is logged but still
        /// passed to the conversion, and stream 0 returns 0 without calling BASS.
        /// </summary>
        public double GetMusicLengthFromStream(int stream)
        {
            if (stream != 0)
            {
                long len = Bass.BASS_ChannelGetLength(stream); // in bytes
                if (len < 0)
                {
                    OBRARENLogger.Log("[BassLibrary] GetMusicLengthFromStream : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
                double seconds = Bass.BASS_ChannelBytes2Seconds(stream, len);
                if (seconds < 0)
                {
                    OBRARENLogger.Log("[BassLibrary] GetMusicLengthFromStream : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }
                return seconds;
            }
            else
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicLengthFromStream : if (stream != 0)");
                return 0;
            }
        }

        /// <summary>
        /// Reads the channel's current sample-rate attribute in Hz; returns 0 when it cannot be
        /// read.
        /// </summary>
        public float GetMusicFrequencyFromStream(int stream)
        {
            float freq = 0;
            if (Bass.BASS_ChannelGetAttribute(stream, BASSAttribute.BASS_ATTRIB_FREQ, ref freq))
            {
                return freq;
            }
            else
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicFrequencyFromStream : Bass.BASS_ChannelGetAttribute()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return 0;
            }
        }

        /// <summary>
        /// Returns 0 when BASS cannot read the BPM attribute for the stream.
        /// </summary>
        public float GetMusicBPMFromStream(int stream)
        {
            float bpm = 0;
            if (Bass.BASS_ChannelGetAttribute(stream, BASSAttribute.BASS_ATTRIB_MUSIC_BPM, ref bpm))
            {
                return bpm;
            }
            else
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicBPMFromStream : Bass.BASS_ChannelGetAttribute()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return 0;
            }
        }

        /// <summary>
        /// Returns bytes per sample: 4 for 32-bit data, 1 for 8-bit data, 2 otherwise, and 0 when
        /// the channel info cannot be read.
        /// </summary>
        public int GetChannelResolutionFromStream(int stream)
        {
            BASS_CHANNELINFO info = new BASS_CHANNELINFO();
            if (Bass.BASS_ChannelGetInfo(stream, info))
            {
                if (info.Is32bit)
                {
                    return 4;
                }
                else if (info.Is8bit)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }
            else
            {
                //Error
                OBRARENLogger.Log("[BassLibrary] GetChannelResolutionFromStream : Bass.BASS_ChannelGetInfo()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return 0;
            }

        }

        // Get Media Bitrate
        public int GetMusicBitrateFromStream(int stream)
        {
            // Duration of the decoded data, in seconds.
            double time = Bass.BASS_ChannelBytes2Seconds(stream, Bass.BASS_ChannelGetLength(stream, BASSMode.BASS_POS_BYTES));
            // Length of the underlying file in bytes, taken from its end position.
            long len = Bass.BASS_StreamGetFilePosition(stream, BASSStreamFilePosition.BASS_FILEPOS_END); // file length
            // Dividing bytes by 125 times the seconds gives kilobits per second; adding 0.5 and
            // truncating rounds to whole kbps before scaling to bits per second. For example, a
            // 4,000,000-byte file lasting 250 s gives 4,000,000 / 31,250 = 128; 128.5 truncates to
            // 128, and the method returns 128,000.
            return (int)((len / (125d * time)) + 0.5) * 1000;
        }

        /// <summary>
        /// Number of audio channels, such as 2 for stereo; 0 when the channel info cannot be read.
        /// </summary>
        public int GetMusicChannelsFromStream(int stream)
        {
            BASS_CHANNELINFO info = new BASS_CHANNELINFO();
            if (Bass.BASS_ChannelGetInfo(stream, info))
            {
                return info.chans;
            }
            else
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicChannels : Bass.BASS_ChannelGetInfo()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return 0;
            }
        }

        /// <summary>
        /// Default sample rate in Hz from the channel info; 0 on failure.
        /// </summary>
        public int GetMusicSamplingRateFromStream(int stream)
        {
            BASS_CHANNELINFO info = new BASS_CHANNELINFO();
            if (Bass.BASS_ChannelGetInfo(stream, info))
            {
                return info.sample;
            }
            else
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicSamplingRateFromStream : Bass.BASS_ChannelGetInfo()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return 0;
            }
        }

        /// <summary>
        /// Returns true only for a file with a .mp3 extension in any letter case that
        /// DRMManager.Open reports as non-DRM (0), and whose MP3HD decoder opens and reports the
        /// flag value 1. Every other case returns false.
        /// </summary>
        public bool CheckMP3HDFormat(string filePath)
        {
            uint IsMP3HD = 0;
            if(Path.GetExtension(filePath).ToLower().Equals(".mp3"))
            {
                int ret = this._drmManager.Open(filePath);
                if(ret == 0)
                {
                    BassManager.MP3HD_Handle mp3hdDecoder;
                    uint ret2 = BassManager.open_mp3HD(out mp3hdDecoder, filePath);
                    if (ret2 == 0)
                    {
				         IsMP3HD = BassManager.getIsMP3HD(mp3hdDecoder);
                    }

                    // The handle is closed whenever one was created, even when open_mp3HD returned
                    // an error.
                    if (mp3hdDecoder.MP3HD_DECODER_HANDLE != IntPtr.Zero)
                    {
                        BassManager.close_mp3HD(mp3hdDecoder);                        
                    }
                }
            }
            
            if(IsMP3HD == 1)
            {
                return true;
            }

            return false;
        }
    }
}
