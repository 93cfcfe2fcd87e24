/*
 * Defines a serializable record of plugin metadata, and a holder that pairs a registry key with a
 * key name for plugin checks.
 */
using System;
using System.Xml.XPath;
using Kies.MainUpdate.Util;
using Microsoft.Win32;

namespace Kies.Update.Util
{
    [Serializable]
    public class KiesPluginInfo
    {
        public string PluginVersion { get; set; }
        public string SDKVersion { get; set; }
        public string DllName { get; set; }
        public string PluginName { get; set; }
        public string CategoryType { get; set; }
        public string DeviceServiceType { get; set; }
        public string ServerURL { get; set; }
        public int OrderInCategory { get; set; }
        public int Status { get; set; }
    }

    public class PluginCheckInfo
    {
        public RegistryKey pluginKeys;
        public string pluginKeyName;
        /// <summary>
        /// The constructor does not set this field, so it stays null until a caller assigns it.
        /// </summary>
        public LiveUpdateProcess process;

        /// <summary>
        /// Stores both arguments as given, without null checks.
        /// </summary>
        public PluginCheckInfo(RegistryKey keys, string keyName)
        {
            pluginKeys = keys;
            pluginKeyName = keyName;
        }
    }
}
