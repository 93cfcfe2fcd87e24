/*
 * Carries a device's IDs, screen size, frame, bitrate and play-time values plus license strings.
 * When marshaled, szSerial is an inline 128-character buffer and the three date fields are 24
 * characters each, while the last three strings use default string marshaling.
 */
using System.Runtime.InteropServices;

namespace CalleVex.Common.VideoConverter
{
    public struct DevicePhysicalInfo
    {
        public short uVID;
        public short uPID;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szSerial;

        public int nLCDWidth;
        public int nLCDHeight;

        public int nFrames;
        public int nBitrate;

        public uint dwPlayTime;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string szDateBegin;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string  szDateEnd;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string szDateToday;
        
        public string szLicensePath;
        public string szEncFlag;
        public string szModelCode;
        public char szDrive;

    }
}
