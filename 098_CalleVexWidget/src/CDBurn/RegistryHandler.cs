using System.Windows;
using Microsoft.Win32;

namespace CalleVex.Widget.CDBurn
{
    /// <summary>
    /// Reads and writes string settings under the widget's own key in the current user's registry
    /// hive.
    /// </summary>
    static class RegistryHandler
    {
        /// <summary>Read the setting from registry by the given key.</summary>
        /// <param name="strKey">The key for the given setting item.</param>
        /// <returns>The value of the given key in the registry.</returns>
        public static string GetSettingValue(string strKey)
        {
            string strPath = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.CDBurn.CDBurnWidget";
            // Returns null when the key does not exist and empty when only the value is missing. A
            // non-string value makes the cast throw.
            string strCdLocation = (string)Registry.GetValue(strPath, strKey, string.Empty);

            return strCdLocation;
        }

        /// <summary>Sets the setting to registry by the given key.</summary>
        /// <param name="strKey">The key for the given setting item.</param>
        /// <param name="strVal">The value for the given setting item.</param>
        public static void SetSettingValue(string strKey, string strVal)
        {
            string strPath = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.CDBurn.CDBurnWidget";
            // Creates the key if it is missing, and stores the value as a string.
            Registry.SetValue(strPath, strKey, strVal);
        }
    }
}
