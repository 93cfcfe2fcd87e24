// Stand-in for the Un4seen BASS audio engine wrapper (Bass.Net, native bass.dll), which no
// package registry serves. It plays nothing: there is no output device, so BASS_Init fails,
// no stream can be created, and every call reports its failure through BASS_ErrorGetCode.
using System;

namespace Un4seen.Bass
{
    public delegate void DSPPROC(int handle, int channel, IntPtr buffer, int length, IntPtr user);
    public delegate void SYNCPROC(int handle, int channel, int data, IntPtr user);
    public delegate void FILECLOSEPROC(IntPtr user);
    public delegate long FILELENPROC(IntPtr user);
    public delegate int FILEREADPROC(IntPtr buffer, int length, IntPtr user);
    public delegate bool FILESEEKPROC(long offset, IntPtr user);

    public enum BASSError
    {
        BASS_OK = 0,
        BASS_ERROR_HANDLE = 5,
        BASS_ERROR_INIT = 8,
        BASS_ERROR_DEVICE = 23,
        BASS_ERROR_UNKNOWN = -1,
        BASS_ERROR_WMA_LICENSE = 1000,
        BASS_ERROR_WMA_INDIVIDUAL = 1004,
    }

    [Flags]
    public enum BASSFlag
    {
        BASS_DEFAULT = 0,
        BASS_STREAM_DECODE = 0x200000,
        BASS_STREAM_PRESCAN = 0x20000,
    }

    public enum BASSStreamSystem
    {
        STREAMFILE_NOBUFFER = 0,
        STREAMSYSTEM_DEFAULT = 0,
    }

    public enum BASSMode
    {
        BASS_POS_BYTES = 0,
    }

    public enum BASSStreamFilePosition
    {
        BASS_FILEPOS_END = 2,
    }

    public enum BASSConfig
    {
        BASS_CONFIG_BUFFER = 0,
        BASS_CONFIG_UPDATEPERIOD = 1,
        BASS_CONFIG_NET_TIMEOUT = 11,
    }

    public enum BASSActive
    {
        BASS_ACTIVE_STOPPED = 0,
        BASS_ACTIVE_PLAYING = 1,
        BASS_ACTIVE_STALLED = 2,
        BASS_ACTIVE_PAUSED = 3,
    }

    public delegate void DOWNLOADPROC(IntPtr buffer, int length, IntPtr user);

    [Flags]
    public enum BASSInit
    {
        BASS_DEVICE_DEFAULT = 0,
    }

    public enum BASSData
    {
        BASS_DATA_FFT2048 = unchecked((int)0x80000003),
    }

    public enum BASSAttribute
    {
        BASS_ATTRIB_FREQ = 1,
        BASS_ATTRIB_VOL = 2,
        BASS_ATTRIB_MUSIC_BPM = 0x103,
    }

    [Flags]
    public enum BASSSync
    {
        BASS_SYNC_END = 2,
        BASS_SYNC_MIXTIME = 0x40000000,
    }

    public sealed class BASS_FILEPROCS
    {
        public FILECLOSEPROC close;
        public FILELENPROC length;
        public FILEREADPROC read;
        public FILESEEKPROC seek;

        public BASS_FILEPROCS(FILECLOSEPROC closeCallback, FILELENPROC lengthCallback, FILEREADPROC readCallback, FILESEEKPROC seekCallback)
        {
            close = closeCallback;
            length = lengthCallback;
            read = readCallback;
            seek = seekCallback;
        }
    }

    public sealed class BASS_CHANNELINFO
    {
        public int freq;
        public int chans;
        public int origres;
        public int sample;

        /// <summary>
        /// Always false here; in Bass.Net both properties read the channel's sample-format flags
        /// for 8-bit and floating-point samples, which this class does not carry.
        /// </summary>
        public bool Is8bit { get { return false; } }
        public bool Is32bit { get { return false; } }
    }

    /// <summary>
    /// Carries none of the device fields that Bass.Net's BASS_INFO has; BASS_GetInfo returns null
    /// here in any case.
    /// </summary>
    public sealed class BASS_INFO
    {
    }

    public static class BassNet
    {
        /// <summary>
        /// Does nothing here; Bass.Net uses these details to register the wrapper and suppress its
        /// splash screen.
        /// </summary>
        public static void Registration(string eMail, string registrationKey)
        {
        }
    }

    public static class Bass
    {
        /// <summary>
        /// A single code shared by every thread. Native BASS keeps one per thread and sets BASS_OK
        /// after a call that succeeds. Here every call fails, so the code only ever changes from
        /// one error to another.
        /// </summary>
        private static BASSError _lastError = BASSError.BASS_OK;

        internal static bool Fail(BASSError error)
        {
            _lastError = error;
            return false;
        }

        public static BASSError BASS_ErrorGetCode()
        {
            return _lastError;
        }

        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win, Guid clsid)
        {
            // Fails for every device, even device 0, the no-sound device that BASS initializes
            // without any output hardware.
            return Fail(BASSError.BASS_ERROR_DEVICE);
        }

        public static BASS_INFO BASS_GetInfo()
        {
            Fail(BASSError.BASS_ERROR_INIT);
            return null;
        }

        public static int BASS_PluginLoad(string file)
        {
            Fail(BASSError.BASS_ERROR_INIT);
            return 0;
        }

        public static bool BASS_PluginFree(int handle)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
        {
            Fail(BASSError.BASS_ERROR_INIT);
            return 0;
        }

        public static int BASS_StreamCreateURL(string url, int offset, BASSFlag flags, DOWNLOADPROC proc, IntPtr user)
        {
            Fail(BASSError.BASS_ERROR_INIT);
            return 0;
        }

        public static long BASS_StreamGetFilePosition(int handle, BASSStreamFilePosition mode)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return -1;
        }

        public static int BASS_StreamCreateFileUser(BASSStreamSystem system, BASSFlag flags, BASS_FILEPROCS procs, IntPtr user)
        {
            Fail(BASSError.BASS_ERROR_INIT);
            return 0;
        }

        public static bool BASS_SetConfig(BASSConfig option, int newvalue)
        {
            return Fail(BASSError.BASS_ERROR_INIT);
        }

        public static BASSActive BASS_ChannelIsActive(int handle)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return BASSActive.BASS_ACTIVE_STOPPED;
        }

        /// <summary>The tags of a stream; no stream is ever created here, so there are none.</summary>
        public static string[] BASS_ChannelGetTagsID3V1(int handle)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return null;
        }

        public static string[] BASS_ChannelGetTagsID3V2(int handle)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return null;
        }

        public static string[] BASS_ChannelGetTagsWMA(int handle)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return null;
        }

        public static bool BASS_StreamFree(int handle)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static bool BASS_ChannelPause(int handle)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static bool BASS_ChannelStop(int handle)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static long BASS_ChannelGetLength(int handle)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return -1;
        }

        /// <summary>
        /// The mode is ignored; Bass.Net measures the length in that unit, but here the result is
        /// the same failure either way.
        /// </summary>
        public static long BASS_ChannelGetLength(int handle, BASSMode mode)
        {
            return BASS_ChannelGetLength(handle);
        }

        public static long BASS_ChannelGetPosition(int handle)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return -1;
        }

        public static bool BASS_ChannelSetPosition(int handle, long pos)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static bool BASS_ChannelSetPosition(int handle, double seconds)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static double BASS_ChannelBytes2Seconds(int handle, long pos)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return -1;
        }

        public static bool BASS_ChannelGetInfo(int handle, BASS_CHANNELINFO info)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static bool BASS_ChannelGetAttribute(int handle, BASSAttribute attrib, ref float value)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
        {
            return Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static int BASS_ChannelGetData(int handle, float[] buffer, int length)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return -1;
        }

        public static int BASS_ChannelGetData(int handle, byte[] buffer, int length)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return -1;
        }

        public static int BASS_ChannelGetData(int handle, IntPtr buffer, int length)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return -1;
        }

        public static int BASS_ChannelSetSync(int handle, BASSSync type, long param, SYNCPROC proc, IntPtr user)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return 0;
        }

        public static int BASS_ChannelSetDSP(int handle, DSPPROC proc, IntPtr user, int priority)
        {
            Fail(BASSError.BASS_ERROR_HANDLE);
            return 0;
        }
    }

    public static class Utils
    {
        /// <summary>
        /// Seconds as clock text: "HHMMSS" gives hours:minutes:seconds, "MMSS" minutes:seconds
        /// (minutes past 59 are kept), anything else the whole seconds.
        /// </summary>
        public static string FixTimespan(double seconds, string format)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, Math.Floor(seconds)));
            switch (format)
            {
                case "HHMMSS":
                    return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
                case "MMSS":
                    return string.Format("{0:00}:{1:00}", (int)span.TotalMinutes, span.Seconds);
                default:
                    return ((long)span.TotalSeconds).ToString();
            }
        }
    }
}
