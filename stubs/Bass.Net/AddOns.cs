// Stand-in for the BASS add-ons of the Bass.Net wrapper (CD reading, encoding, WMA writing),
// which no package registry serves. There is no CD drive and no encoder here: the drive list is
// empty, and every stream, encoder and WMA call fails and leaves its code for BASS_ErrorGetCode.
using System;

namespace Un4seen.Bass.AddOn.Cd
{
    public sealed class BASS_CD_INFO
    {
        public char DriveLetter;
    }

    public static class BassCd
    {
        public static BASS_CD_INFO[] BASS_CD_GetInfos()
        {
            return new BASS_CD_INFO[0];
        }

        public static bool BASS_CD_GetInfo(int drive, BASS_CD_INFO info)
        {
            return Bass.Fail(BASSError.BASS_ERROR_DEVICE);
        }

        public static int BASS_CD_StreamCreate(int drive, int track, BASSFlag flags)
        {
            Bass.Fail(BASSError.BASS_ERROR_DEVICE);
            return 0;
        }

        public static bool BASS_CD_Release(int drive)
        {
            return Bass.Fail(BASSError.BASS_ERROR_DEVICE);
        }
    }
}

namespace Un4seen.Bass.AddOn.Enc
{
    public delegate void ENCODEPROC(int handle, int channel, IntPtr buffer, int length, IntPtr user);

    [Flags]
    public enum BASSEncode
    {
        BASS_ENCODE_DEFAULT = 0,
    }

    public static class BassEnc
    {
        public static int BASS_Encode_Start(int handle, string cmdline, BASSEncode flags, ENCODEPROC proc, IntPtr user)
        {
            Bass.Fail(BASSError.BASS_ERROR_HANDLE);
            return 0;
        }

        public static BASSActive BASS_Encode_IsActive(int handle)
        {
            return BASSActive.BASS_ACTIVE_STOPPED;
        }

        public static bool BASS_Encode_Stop(int handle)
        {
            return Bass.Fail(BASSError.BASS_ERROR_HANDLE);
        }
    }
}

namespace Un4seen.Bass.AddOn.Wma
{
    [Flags]
    public enum BASSWMAEncode
    {
        BASS_UNICODE = unchecked((int)0x80000000),
    }

    public static class BassWma
    {
        public static int BASS_WMA_EncodeOpenFile(int freq, int chans, BASSWMAEncode flags, int bitrate, string file)
        {
            Bass.Fail(BASSError.BASS_ERROR_INIT);
            return 0;
        }

        public static bool BASS_WMA_EncodeWrite(int handle, byte[] buffer, int length)
        {
            return Bass.Fail(BASSError.BASS_ERROR_HANDLE);
        }

        public static bool BASS_WMA_EncodeClose(int handle)
        {
            return Bass.Fail(BASSError.BASS_ERROR_HANDLE);
        }
    }
}
