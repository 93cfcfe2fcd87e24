/*
 * Declares P/Invoke entry points into user32, ole32 and kernel32: finding a top-level window by
 * class or title, resolving a ProgID to a CLSID (the int result is an HRESULT), registering a
 * named window message, closing a handle, and copying a global atom's name into a caller-sized
 * StringBuilder.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{
    class WIN32API
    {
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("ole32.dll")]
        public static extern int CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)] string lpszProgID, out Guid pclsid);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern uint RegisterWindowMessage(string lpString);

        [System.Runtime.InteropServices.DllImport("Kernel32")]
        public extern static bool CloseHandle(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern uint GlobalGetAtomName(UInt16 nAtom, StringBuilder lpBuffer, int nSize);
    }
}
