using System;
using System.Net;
using Microsoft.Win32;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    /// <summary>
    /// Facts about this PC that the update log and the downloaders read, and one registry key of
    /// this PC (in its 64-bit view) that a downloader opens, changes and closes.
    /// </summary>
    public class PCInfo
    {
        private readonly RegistryHive _rootKey;
        private readonly string _subKey;
        private RegistryKey _regKey;

        public PCInfo(RegistryHive rootKey, string subKey)
        {
            _rootKey = rootKey;
            _subKey = subKey;
        }

        /// <summary>
        /// Opens the key for writing and returns the named value; null when the key or the value
        /// is missing.
        /// </summary>
        public object GetRegValueToOpen(string name)
        {
            _regKey = RegistryKey.OpenBaseKey(_rootKey, RegistryView.Registry64).OpenSubKey(_subKey, true);
            return _regKey == null ? null : _regKey.GetValue(name);
        }

        public void SetRegValue(string name, object value)
        {
            if (_regKey != null)
                _regKey.SetValue(name, value);
        }

        public void RegClose()
        {
            if (_regKey != null)
            {
                _regKey.Close();
                _regKey = null;
            }
        }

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

        public static bool IsAdministrator()
        {
            return global::FirmwareUpdate.Agent.Common.PCInfo.IsAdministrator();
        }

        /// <summary>
        /// Starts the administrator command agent; false when the user refused the rights.
        /// </summary>
        public static bool GetAuthorityAsAdmin()
        {
            return global::FirmwareUpdate.Agent.Common.AdminDelegator.GetAuthorityAsAdmin();
        }
    }
}
