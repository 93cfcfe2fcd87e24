using System;
using System.Runtime.InteropServices;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM
    {
        /// <summary>
        /// The encode settings that MyPhotoEncoder.dll's MyPhotoEncodeEX takes. No code calls the
        /// encoder and its fields are not given anywhere, so the layout is empty.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TCMENCODEINFO
        {
        }

        /// <summary>
        /// The connection flags that WININET's InternetGetConnectedState reports (as in LoginPopupVM).
        /// </summary>
        [Flags]
        private enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }
    }
}
