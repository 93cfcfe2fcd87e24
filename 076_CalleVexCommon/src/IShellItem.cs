/*
 * Declares the Windows shell item COM interface and the SIGDN forms of an item's name. Methods
 * must stay in the native vtable order, since COM interop calls them by position. GetDisplayName
 * hands back a pointer to a shell-allocated string, which the caller reads with
 * Marshal.PtrToStringUni and frees with Marshal.FreeCoTaskMem.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Common
{

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe")]
    public interface IShellItem
    {
        void BindToHandler(IntPtr pbc,
            [MarshalAs(UnmanagedType.LPStruct)]Guid bhid,
            [MarshalAs(UnmanagedType.LPStruct)]Guid riid,
            out IntPtr ppv);

        void GetParent(out IShellItem ppsi);

        void GetDisplayName(SIGDN sigdnName, out IntPtr ppszName);

        void GetAttributes(uint sfgaoMask, out uint psfgaoAttribs);

        void Compare(IShellItem psi, uint hint, out int piOrder);
    };
    /// <summary>
    /// Backed by uint because several of these values exceed int.MaxValue.
    /// </summary>
    public enum SIGDN : uint
    {
        NORMALDISPLAY = 0,
        PARENTRELATIVEPARSING =     0x80018001,
        PARENTRELATIVEFORADDRESSBAR = 0x8001c001,
        DESKTOPABSOLUTEPARSING =    0x80028000,
        PARENTRELATIVEEDITING =     0x80031001,
        DESKTOPABSOLUTEEDITING =    0x8004c000,
        FILESYSPATH =               0x80058000,
        URL =                       0x80068000
    }
    //http://msdn.microsoft.com/en-us/library/dd391566(v=VS.85).aspx
    //http://social.msdn.microsoft.com/Forums/en-US/aa5439d5-8987-4073-8854-1c78e1430fe8/imageconvert-considering-ui-scaling-factor-setting-dpi?forum=windowsgeneraldevelopmentissues
}
