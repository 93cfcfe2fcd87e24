/*
 * Fixed-layout device description passed to native code. Paths, names and short codes are inline
 * Unicode character buffers. These are followed by vendor and product IDs, connection type, serial
 * length, and service and support values.
 */
using System.Runtime.InteropServices;

namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    /// <summary>
    /// Pack = 1 removes padding, so field order and each SizeConst fix the native layout.
    /// Reordering a field or changing its size changes that layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]

    public struct DeviceInfo
    {
        /// <summary>
        /// ByValTStr with SizeConst 256 is an inline buffer of 256 two-byte characters, 512 bytes
        /// in total, counting the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string license_Path;

        /// <summary>
        /// A plain bool field marshals as a 4-byte Win32 BOOL.
        /// </summary>
        public bool supportDCF;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string deviceName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string defaultFolder;

        public short vid;

        public short pid;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string netSync_nEncBlock;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string netSync_nEncFlag;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string netSync_KeyType;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string netSync_NedVer;

        public int nConnectType;

        //NetSync Property
        public int nSerialLength;

        public int netSync_bMonthly;

        public int netSync_nDeviceType;

        public int supportFunc;

        public int supportDRM;

        // Auto connection
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string tempFileName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string headerModelName;
    }
}
