/*
 * Declares the Win32 entry points this library calls through P/Invoke, and the window-message
 * numbers it uses. Private messages are offsets from UM_USER, which is 0x0400, the value of
 * WM_USER. The others come from RegisterWindowMessage, which returns the same number for the same
 * string in every process on the system, so separate programs agree on them.
 */
using System;
using System.Runtime.InteropServices;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
{
    class WIN32API
    {
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("ole32.dll", EntryPoint = "CLSIDFromProgID")]
        public static extern int CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)] string lpszProgID, out Guid pclsid);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("Kernel32")]
        public extern static bool CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern uint GlobalGetAtomName(
            UInt16 nAtom,
            System.Text.StringBuilder lpBuffer,
            Int32 nSize
        );

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public extern static bool PostMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public extern static int SendMessage(IntPtr hWnd, uint Msg, uint wParam, ref COPYDATASTRUCT lParam);
    }

    public class WIN32Message
    {
        public static uint UM_USER = 0x0400;
        public static uint UM_DEVICECHANGE = UM_USER + 1;
        public static uint UM_OPEN = UM_USER + 3;
        public static uint UM_CURRENTINDEX = UM_USER + 4;
        public static uint UM_CLOSE = UM_USER + 5;

        /// <summary>
        /// These static initializers call RegisterWindowMessage the first time WIN32Message is
        /// used. The values therefore exist only at run time and none of these fields can serve as
        /// a case label.
        /// </summary>
        public static uint NPSM_NEWDEVICEQUERY        = WIN32API.RegisterWindowMessage("NPSM_NEWDEVICEQUERY");
        public static uint UM_KIES_RESTART            = WIN32API.RegisterWindowMessage("UM_KIES_RESTART");
        public static uint UM_GET_SESSION             = WIN32API.RegisterWindowMessage("UM_GET_SESSION");
        public static uint WM_COPYDATA                = 0x4A;
        public static uint NPS_MAINLIST_LOADING       = WIN32API.RegisterWindowMessage("NPS_MAINLIST_LOADING");
        /// <summary>
        /// UM_USER + 101 is 0x0465, and UM_USER + 9999 on the next line is 0x2B0F.
        /// </summary>
        public static uint NPS_FILE_CALLBACK          = WIN32Message.UM_USER + 101;
        public static uint NPS_COMNCTRL_CHANGE_STATE  = WIN32Message.UM_USER + 9999;
        public static uint NPS_CHANGELOG              = WIN32API.RegisterWindowMessage("NPS_CHANGELOG");
        public static uint UM_OBEXCOMMAND_SEND_CALLBACK = WIN32API.RegisterWindowMessage("UM_OBEXCOMMAND_SEND_CALLBACK");
        public static uint UM_OBEXCOMMAND_DISCONNECT = WIN32API.RegisterWindowMessage("UM_OBEXCOMMAND_DISCONNECT");
    }
}
