using System;
using System.Net;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    /// <summary>
    /// Facts about this PC that the update log and the downloaders read.
    /// </summary>
    public static class PCInfo
    {
        /// <summary>
        /// The first IPv4 address of this PC; "" when it has none.
        /// </summary>
        public static string GetIPv4()
        {
            foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    return address.ToString();
            }
            return "";
        }

        public static bool IsWin7()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 1;
        }
    }
}
