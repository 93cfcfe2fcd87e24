/*
 * Closes every visible top-level dialog window of the current process by sending each one
 * WM_CLOSE. GetDialogsFromPID walks all top-level windows with EnumWindows. It keeps those whose
 * process id matches and whose class name equals DialogClassName. CloseCommonDialog collects the
 * whole list first and then sends the messages, logging any exception instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Kies.UI.Util
{
    public static class CommonDialogHelper
    {

        public const int WM_CLOSE = 0x0010;
        public const string DialogClassName = "#32770";

        private delegate bool EnumWindowsProc(IntPtr hWnd, int lParam);

        [DllImport("user32", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.DLL")]
        private static extern bool EnumWindows(EnumWindowsProc enumFunc, int lParam);

        [DllImport("user32.DLL")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.DLL")]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.DLL")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetShellWindow();

        /// <summary>
        /// The callback returns true in every case so enumeration covers all windows; the shell
        /// window and invisible windows are skipped before the process id is queried.
        /// </summary>
        private static List<IntPtr> GetDialogsFromPID(int PID)
        {
            IntPtr ShellWindowHandle = GetShellWindow();
            List<IntPtr> Dialogs = new List<IntPtr>();
            uint CurrentPID = 0;

            EnumWindows(delegate(IntPtr Handle, int lParam)
            {
                if (Handle == ShellWindowHandle) return true;
                if (!IsWindowVisible(Handle)) return true;

                GetWindowThreadProcessId(Handle, out CurrentPID);
                if (CurrentPID != PID) return true;

                // Class names are read into a buffer of 1024 characters and compared exactly and
                // case-sensitively.
                StringBuilder Buffer = new StringBuilder(1024);
                GetClassName(Handle, Buffer, 1024);

                if (Buffer.ToString().Equals(DialogClassName))
                {
                    Dialogs.Add(Handle);
                }
                return true;
            }, 0);

            return Dialogs;
        }

        public static void CloseCommonDialog()
        {
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                var dialogs = GetDialogsFromPID(currentProcess.Id);
                foreach (IntPtr dialog in dialogs)
                {
                    // SendMessage waits until the dialog's window procedure has handled WM_CLOSE;
                    // its return value is ignored.
                    SendMessage(dialog, WM_CLOSE, 0, 0);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so callers get no error.
                Kies.Interface.Util.KiesLogger.Log(e.ToString());
            }
        }
    }
}
