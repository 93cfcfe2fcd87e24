/*
 * Wraps the BASS audio library to open music files as decode-only streams and to read their
 * samples and properties. Construction registers BASS.NET, creates a DRMManager and an
 * AudioDecoder, and runs Initialize. Initialize builds two BASS_FILEPROCS callback sets and starts
 * BASS on the default device at 44100 Hz. GetMusicStream picks a source per file: M4A goes through
 * AudioDecoder, files the DRM manager opens go through the SyteBex callbacks, and BASS opens
 * everything else directly. Each decoder is a single field-held instance shared by every stream of
 * its kind, and FreeMusicStream frees a handle and closes the DRM manager.
 */
using System;
using System.Runtime.InteropServices;
using Un4seen.Bass;
using CalleVex.Common.Util;
using CalleVex.Media.DRM;
using CalleVex.Media.Play;

namespace CalleVex.Media.MetaData
{
    public class BassLibrary
    {
        /// <summary>
        /// Kept in fields because BASS calls these delegates from native code for as long as a
        /// stream lives; a delegate referenced only locally could be garbage-collected while native
        /// code still holds it.
        /// </summary>
        BASS_FILEPROCS _fileProcSyteBex;
        BASS_FILEPROCS _fileProcAudioDecoder;

        DRMManager _drmManager;
        AudioDecoder _audioDecoder;

        /// <summary>
        /// Direct P/Invoke into bass.dll taking a raw numeric option and value; Initialize calls it
        /// right after BASS_Init succeeds.
        /// </summary>
        [DllImport(@"bass.dll", CharSet = CharSet.Unicode)]
        public static extern void BASS_SetConfig(uint type, uint key);

        readonly string _strYeppDomain = "yepp@musiccity";
        /// <summary>
        /// Output sample rate in Hz passed to BASS_Init.
        /// </summary>
        readonly int _frequancy = 44100;

        /// <summary>
        /// Registration runs first, before any BASS call. Both decoders are created before
        /// Initialize, because Initialize calls into _drmManager.
        /// </summary>
        public BassLibrary()
        {
            BassNet.Registration("registered.user@mail.example", "BASS-REGISTRATION-KEY");

            this._drmManager = new DRMManager();

            this._audioDecoder = new AudioDecoder();

            Initialize();
        }

        /// <summary>
        /// Returns BASS's last error code as an int: the failure code if BASS_Init fails, otherwise
        /// what BASS_ErrorGetCode reports after the config call (0, BASS_OK, on success). A missing
        /// DRM client is only logged, and initialisation continues. Calling this again rebuilds
        /// both callback sets and re-runs BASS_Init.
        /// </summary>
        public int Initialize()
        {
            _fileProcSyteBex = new BASS_FILEPROCS(SyteBexUserClose, SyteBexUserLength, SyteBexUserRead, SyteBexUserSeek);
            _fileProcAudioDecoder = new BASS_FILEPROCS(AudioDecoderUserClose, AudioDecoderUserLength, AudioDecoderUserRead, AudioDecoderUserSeek);

            // Checks to see if the DRM client is installed.
            if (this._drmManager.IsClientInstalled() == false)
            {
                OBRARENLogger.Log("[BassLibrary] Initialize : if (!this._drmManager.IsClientInstalled())");
            }

            //  Trying to update
            this._drmManager.UpdateDomainProfile(_strYeppDomain);


            // -1 selects the default output device; no window handle or CLSID is supplied.
            if (!Bass.BASS_Init(-1, _frequancy, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero, Guid.Empty))
            {
                OBRARENLogger.Log("[BassLibrary] InitializeBass : Bass.BASS_Init()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                return (int)Bass.BASS_ErrorGetCode();
            }

            BASS_SetConfig(0x10110, 0x8A0C6E1D);

            return (int)Bass.BASS_ErrorGetCode();
        }

        /// <summary>
        /// The SyteBex* callbacks feed BASS from the DRM manager. The null guards return 0 or
        /// false, which BASS reads as end of data or failure.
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

        private long SyteBexUserLength(IntPtr user)
        {
            if (_drmManager == null)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserLength : if (this._drmManager == null)");
                return 0;
            }

            return _drmManager.GetLength();
        }

        /// <summary>
        /// Returns the byte count the DRM manager wrote into BASS's buffer. Exceptions are caught
        /// and turned into 0, so none propagate back into the native caller.
        /// </summary>
        private int SyteBexUserRead(IntPtr buffer, int length, IntPtr user)
        {
            if (_drmManager == null)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserRead : if (this._drmManager == null)");
                return 0;
            }

            try
            {
                int ret = _drmManager.Read(buffer, length, user);
                return ret;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserRead : Read error. " + ex.ToString());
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
                // BASS asks for an absolute position from the start of the file, and the offset is
                // passed through unchanged.
                _drmManager.Seek(offset, (long)0);
                return true;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassLibrary] SyteBexUserSeek : Seek error. " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// The AudioDecoder* callbacks mirror the SyteBex ones for M4A files read through
        /// AudioDecoder.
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

        /// <summary>
        /// Catches and logs every exception and returns 0 for the byte count, as SyteBexUserRead
        /// does.
        /// </summary>
        private int AudioDecoderUserRead(IntPtr buffer, int length, IntPtr user)
        {
            if (_audioDecoder == null)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserRead : if (this._audioDecoder == null)");
                return 0;
            }

            try
            {
                int ret = _audioDecoder.Read(buffer, length, user);
                return ret;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserRead : Seek error. " + ex.ToString());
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
                _audioDecoder.Seek(offset, 0);
                return true;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[BassManager] AudioDecoderUserSeek : Seek error. " + ex.ToString());
                return false;
            }
        }

        
        /// <summary>
        /// Returns a decode-only handle, whose samples are pulled with BASS_ChannelGetData rather
        /// than played, or 0 with the error logged. STREAMFILE_NOBUFFER has BASS call the read
        /// callback directly without its own buffering. Only a DRM Open result of exactly 1 routes
        /// through the SyteBex callbacks; any other value lets BASS open the path itself. The user
        /// pointer is IntPtr.Zero, so the callbacks rely on the field-held decoders, not per-stream
        /// data.
        /// </summary>
        public int GetMusicStream(string filePath)
        {
            int stream = 0;

            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filePath);

            if (mediaType == EMediaType.MT_AUDIO_M4A)
            {
                this._audioDecoder.Open(filePath);
                stream = Bass.BASS_StreamCreateFileUser(BASSStreamSystem.STREAMFILE_NOBUFFER,
                                                         BASSFlag.BASS_STREAM_DECODE, _fileProcAudioDecoder, IntPtr.Zero);
            }
            else
            {
                int open = _drmManager.Open(filePath);

                if (open == 1)
                {
                    stream = Bass.BASS_StreamCreateFileUser(BASSStreamSystem.STREAMFILE_NOBUFFER,
                                                                BASSFlag.BASS_STREAM_DECODE, _fileProcSyteBex, IntPtr.Zero);
                }
                else
                {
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
        /// Reads one block of up to 81920 bytes. When skip is positive it first seeks to skip
        /// milliseconds, converted to seconds (2500 becomes 2.5). The array is always full length,
        /// and bytes BASS does not fill stay zero.
        /// </summary>
        public byte[] GetMusicSample(int stream, int skip)
        {
            int length = 81920;

            if (skip > 0)
            {
                Bass.BASS_ChannelSetPosition(stream, skip / 1000.0);
            }

            byte[] samples = new byte[length];

            Bass.BASS_ChannelGetData(stream, samples, length);

            return samples;
        }

        /// <summary>
        /// Closes the DRM manager after every free, whichever path created the stream; the
        /// AudioDecoder is not closed here. A failed free is logged and its false result returned.
        /// </summary>
        public bool FreeMusicStream(int stream)
        {
            bool _ret = Bass.BASS_StreamFree(stream);
            if (_ret == false)
            {
                OBRARENLogger.Log("[BassLibrary] FreeMusicStream : Bass.BASS_StreamFree()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
            }

            if (_drmManager != null)
                _drmManager.Close();

            return _ret;
        }

        /// <summary>
        /// BASS_ChannelGetLength gives the decoded length in bytes, and BASS_ChannelBytes2Seconds
        /// converts it using the stream's format. Negative results are logged but still returned.
        /// Handle 0 returns 0 without calling BASS.
        /// </summary>
        public double GetMusicLengthFromStream(int stream)
        {
            if (stream != 0)
            {
                // in Byte time
                long length = Bass.BASS_ChannelGetLength(stream);
                if (length < 0)
                {
                    OBRARENLogger.Log("[BassLibrary] GetMusicLengthFromStream : Bass.BASS_ChannelGetLength()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                // in Sec time
                double totalPlayTime = Bass.BASS_ChannelBytes2Seconds(stream, length);
                if (totalPlayTime < 0)
                {
                    OBRARENLogger.Log("[BassLibrary] GetMusicLengthFromStream : Bass.BASS_ChannelBytes2Seconds()");
                    OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));
                }

                return totalPlayTime;
            }
            else
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicLengthFromStream : if (stream != 0)");
                return 0;
            }
        }

        /// <summary>
        /// Sample rate in Hz, or 0 when the attribute can't be read.
        /// </summary>
        public float GetMusicFrequencyFromStream(int stream)
        {
            float _freq = 0;

            if (!Bass.BASS_ChannelGetAttribute(stream, BASSAttribute.BASS_ATTRIB_FREQ, ref _freq))
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicFrequencyFromStream : Bass.BASS_ChannelGetAttribute()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

                return 0;
            }

            return _freq;
        }

        /// <summary>
        /// Derives bytes per sample from the channel flags: 4 for 32-bit, 1 for 8-bit, otherwise 2
        /// (16-bit). Returns 0 when the channel info can't be read.
        /// </summary>
        public int GetMusicBitrateFromStream(int stream)
        {
            BASS_CHANNELINFO _info = new BASS_CHANNELINFO();

            if (Bass.BASS_ChannelGetInfo(stream, _info))
            {
                if (_info.Is32bit == true)
                    return 4;
                if (_info.Is8bit == true)
                    return 1;

                return 2;
            }
            else
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicBitrateFromStream : Bass.BASS_ChannelGetInfo()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

                return 0;
            }
        }

        /// <summary>
        /// Channel count (1 for mono, 2 for stereo), or 0 when the channel info can't be read.
        /// </summary>
        public int GetMusicChannelsFromStream(int stream)
        {
            BASS_CHANNELINFO _info = new BASS_CHANNELINFO();

            if (Bass.BASS_ChannelGetInfo(stream, _info))
                return _info.chans;
            else
            {
                OBRARENLogger.Log("[BassLibrary] GetMusicChannels : Bass.BASS_ChannelGetInfo()");
                OBRARENLogger.Log(Enum.GetName(typeof(BASSError), Bass.BASS_ErrorGetCode()));

                return 0;
            }
        }
    }
}
