/*
 * Declares DeviceInfo, a fixed-layout structure that carries a device's description across the
 * boundary to unmanaged code through marshaling.
 */
namespace CalleVex.Common.Interfaces.DeviceManagement
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout with Pack = 1 puts the fields in declaration order with no padding, so
    /// reordering, adding or resizing a field changes the native image; Unicode makes each
    /// character two bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public struct DeviceInfo
    {
        /// <summary>
        /// Without a MarshalAs attribute a bool marshals as a four-byte Win32 BOOL, not one byte.
        /// </summary>
        public bool supportDCF;
        public short vid;
        public short pid;
        public int nConnectType;
        public int nSerialLength;
        public int netSync_bMonthly;
        public int netSync_nDeviceType;
        public int supportFunc;
        public int supportDRM;

        /// <summary>
        /// ByValTStr embeds a buffer of SizeConst characters inline, and the terminating null takes
        /// one of them, so 32 holds at most 31 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string license_Path;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string deviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string defaultFolder;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string netSync_nEncBlock;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string netSync_nEncFlag;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string netSync_KeyType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string netSync_NedVer;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string tempFileName;
    };    
}
