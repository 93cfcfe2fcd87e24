/*
 * Declares the shell COM interface that renders a shell item as a bitmap of a requested size,
 * returning an HBITMAP handle through phbm. SIIGBF values are flags that can be combined; zero,
 * RESIZETOFIT, is the default.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Common
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("bcc18b79-ba16-442f-80c4-8a59c30c463b")]
    public interface IShellItemImageFactory
    {
        void GetImage(
            [In, MarshalAs(UnmanagedType.Struct)] SIZE size,
            [In] SIIGBF flags,
            out IntPtr phbm);
    }

    //http://msdn.microsoft.com/en-us/library/dd391566(v=VS.85).aspx
    [Flags]
    public enum SIIGBF : int
    {
        SIIGBF_RESIZETOFIT = 0x00,
        SIIGBF_BIGGERSIZEOK = 0x01,
        SIIGBF_MEMORYONLY = 0x02,
        SIIGBF_ICONONLY = 0x04,
        SIIGBF_THUMBNAILONLY = 0x08,
        SIIGBF_INCACHEONLY = 0x10
    }
}
