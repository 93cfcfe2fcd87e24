using System.Runtime.InteropServices;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// The window message that the PIMS export posts its progress counts with to the main window.
    /// </summary>
    internal static class PimsReceiver
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegisterWindowMessage(string lpString);
    }
}
