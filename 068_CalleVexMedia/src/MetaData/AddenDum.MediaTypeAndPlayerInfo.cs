/*
 * Declares structures that cross into native media code. WM_MEDIA_TYPE lays out a stream's format
 * description. LDBPlayerInfo carries string and integer fields marshaled as a native structure.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Describes a media type structure for an Audio or Video stream.
    /// </summary>
    public struct WM_MEDIA_TYPE
    {
        public Guid majortype;
        public Guid subtype;
        /// <summary>
        /// The Bool marshaling makes each of these flags a 4-byte Win32 BOOL rather than a 1-byte
        /// value.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]public Boolean bFixedSizeSamples;
        [MarshalAs(UnmanagedType.Bool)]public Boolean bTemporalCompression;
        public UInt32 lSampleSize;
        public Guid formattype;
        public IntPtr pUnk;
        /// <summary>
        /// cbFormat gives the byte count of the unmanaged format block that pbFormat points to.
        /// </summary>
        public UInt32 cbFormat;
        public IntPtr pbFormat;
    }

    public struct LDBPlayerInfo
    {
        /// <summary>
        /// LPWStr marshals each of these strings as a pointer to a null-terminated UTF-16 string.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string szName;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string szUnicodeInfoFile;

        public int nWidthsDot;

        public int nDisplayLines;

        public int nTwoByteDot;

        public int nOneByteDot;

        public int nHiVersion;

        public int nLoVersion;

        public int nVBRSupport;

        public int nWmDrm;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string szLDBMarkType;
    }

}
