/*
 * Bundles a registry key and key name given at construction; the process field starts null until a
 * caller assigns it.
 */
using Microsoft.Win32;

namespace Kies.MainUpdate.Util
{
    public class PluginCheckInfo
    {
        public RegistryKey pluginKeys;

        public string pluginKeyName;

        public LiveUpdateProcess process;

        public PluginCheckInfo(RegistryKey keys, string keyName)
        {
            pluginKeys = keys;
            pluginKeyName = keyName;
        }
    }
}
