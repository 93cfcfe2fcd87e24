/*
 * Declares interop types with sequential layout for exchange with native code. They are a license
 * state category enum, a license state record with fixed four-element count and date arrays, and a
 * device description that mixes inline fixed-length text buffers with pointer strings. Field order
 * and field types define the native layout, so reordering or retyping a field changes what native
 * code reads.
 */
using System;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace Kies.Common.Metadata
{
    public enum DRM_LICENSE_STATE_CATEGORY
    {
        WM_DRM_LICENSE_STATE_NORIGHT,
        WM_DRM_LICENSE_STATE_UNLIM,
        WM_DRM_LICENSE_STATE_COUNT,
        WM_DRM_LICENSE_STATE_FROM,
        WM_DRM_LICENSE_STATE_UNTIL,
        WM_DRM_LICENSE_STATE_FROM_UNTIL,
        WM_DRM_LICENSE_STATE_COUNT_FROM,
        WM_DRM_LICENSE_STATE_COUNT_UNTIL,
        WM_DRM_LICENSE_STATE_COUNT_FROM_UNTIL,
        WM_DRM_LICENSE_STATE_EXPIRATION_AFTER_FIRSTUSE
    }

    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
    public struct DRM_LICENSE_STATE_DATA
    {
        public UInt32 dwStreamId;
        public DRM_LICENSE_STATE_CATEGORY dwCategory;
        public UInt32 dwNumCounts;
        /// <summary>
        /// ByValArray with SizeConst 4 embeds the elements inline, so the managed array must hold
        /// exactly four elements when the struct is marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt32[] dwCount;
        public UInt32 dwNumDates;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public FILETIME[] dateTime;
        public UInt32 dwVague;
    }

    /// <summary>
    /// Structure for WMDRM License.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Auto)]
    public struct DevicePhysicalInfo
    {
        public Int16 uVID;
        public Int16 uPID;
        /// <summary>
        /// Under CharSet.Auto this is an inline buffer of 128 characters including the terminator,
        /// so longer serial text is cut to 127 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szSerial;
        public Int32 nDeviceType;
        public UInt32 dwPlayTime;
        public Int32 nLCDWidth;
        public Int32 nLCDHeight;
        public Int32 nFrames;
        public Int32 nVideoBitrate;

        public Int32 nKeyInterval;
        public Int32 nAudioSamplingRate;
        public Int32 nAudioChannel;
        public Int32 nAudioBitrates;

        /// <summary>
        /// These bool fields marshal by default as four-byte Win32 BOOL values, not single bytes,
        /// which affects the native size and offsets.
        /// </summary>
        public bool bUseCation;
        public bool bRotate;
        /// <summary>
        /// LPTStr fields travel as pointers to separately allocated strings, not as inline text, so
        /// only the pointer occupies space in the struct.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)]
        public string szMediaFormat;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string szVideoCodec;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string szAudioCodec;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string szDateBegin;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string szDateEnd;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string szDateToday;
        /// <summary>
        /// The char width follows CharSet.Auto, so its native size depends on the platform
        /// character set.
        /// </summary>
        public char szDrive;
        public string szLicensePath;
        public string tszEncFlag;
        public string tszModelCode;

        public bool	bMDGMode;
    };
}
