/*
 * Imports shell32's SHCreateItemFromParsingName, which turns a path or parsing name into a shell
 * item. PreserveSig false makes a failing HRESULT throw an exception instead of returning a code,
 * and IidParameterIndex 2 tells the marshaler that the riid argument names the interface returned
 * in ppv. SuppressUnmanagedCodeSecurity skips the security stack walk on each call.
 */
using System.Runtime.InteropServices;
using System.Security;
using System;
using System.Drawing.Imaging;

namespace CalleVex.Common
{
    //http://www.codeproject.com/Articles/36868/How-to-Get-Shell-to-Display-Thumbnails-of-Your-Fil
    //http://stackoverflow.com/questions/3358958/howto-use-ishellitemimagefactory-and-hbitmap-to-access-windows-thumbnails-and-c
    //http://windowsteamblog.com/windows/b/developers/archive/2009/07/11/windows-and-thumbnails-part-2.aspx
    //http://msdn.microsoft.com/en-us/library/windows/desktop/gg537216(v=vs.85).aspx

    [SuppressUnmanagedCodeSecurity]
    public static class UnsafeNativeMethods
    {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void SHCreateItemFromParsingName(
           [In][MarshalAs(UnmanagedType.LPWStr)] string pszPath,
           [In] IntPtr pbc,
           [In][MarshalAs(UnmanagedType.LPStruct)] Guid riid,
           [Out][MarshalAs(UnmanagedType.Interface, IidParameterIndex = 2)] out IShellItem ppv);
    }
}
