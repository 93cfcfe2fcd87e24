/*
 * Compares, writes and deletes the registry values described by a dictionary of RegistryInfo
 * entries, walking its values in enumeration order and ignoring its keys. Comparing and writing
 * pass the full HKEY_ path from KeyName to Registry.GetValue and SetValue. Deleting opens the
 * subkey under the matching hive itself. The class also reads an install path from the current
 * user's hive.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System;

namespace KiesLogger_RegistrySetting
{
    public class RegistrySetter
    {
        /// <summary>
        /// Returns true only when every entry exists with matching data, and an empty dictionary
        /// yields true. A missing value, or a kind other than DWord or String, counts as a
        /// mismatch.
        /// </summary>
        public static bool CheckRegistryValue(Dictionary<string, RegistryInfo> registryInfoDic)
        {
            bool result = true;
            foreach (KeyValuePair<string, RegistryInfo> keyValuePair in registryInfoDic)
            {
                RegistryInfo registryInfo = keyValuePair.Value;
                object registryValue = Registry.GetValue(registryInfo.KeyName, registryInfo.ValueName, null);

                bool isSameValue = false;
                if (registryValue != null)
                {
                    switch (registryInfo.ValueKind)
                    {
                        case RegistryValueKind.DWord:
                            // If the stored value has a different type, this cast throws instead
                            // of returning false.
                            isSameValue = (Int32)registryInfo.Value == (Int32)registryValue;
                            break;
                        case RegistryValueKind.String:
                            isSameValue = (string)registryInfo.Value == (string)registryValue;
                            break;
                        default: break;
                    }
                }

                result = result && isSameValue;
            }
            return result;
        }

        public static bool SettingRegistryValue(Dictionary<string, RegistryInfo> registryInfoDic)
        {
            foreach (KeyValuePair<string, RegistryInfo> keyValuePair in registryInfoDic)
            {
                RegistryInfo registryInfo = keyValuePair.Value;
                // SetValue creates the key when it is absent. Failures propagate, so the constant
                // true result only means no exception occurred.
                Registry.SetValue(registryInfo.KeyName, registryInfo.ValueName, registryInfo.Value, registryInfo.ValueKind);
            }
            return true;
        }

        /// <summary>
        /// 설정된 Registry Value 삭제
        /// </summary>
        public static bool DeleteRegistryValue(Dictionary<string, RegistryInfo> registryInfoDic)
        {
            foreach (KeyValuePair<string, RegistryInfo> keyValuePair in registryInfoDic)
            {
                RegistryInfo registryInfo = keyValuePair.Value;

                RegistryKey rootkey = (registryInfo.RootKeyType == RootType.CURRENTUSER) ? Registry.CurrentUser : Registry.LocalMachine;

                // Opened writable. A missing subkey is skipped, and DeleteValue with false ignores
                // an absent value, so running removal twice does not throw. Only values are
                // deleted; the keys remain.
                RegistryKey regKey = rootkey.OpenSubKey(registryInfo.SubKeyName, true);
                if (regKey == null)
                {
                    continue;
                }
                regKey.DeleteValue(registryInfo.ValueName, false);
                regKey.Close();
            }

            return true;
        }

        public static string GetKiesInstallPath()
        {
            try
            {
                RegistryKey rootkey = Registry.CurrentUser;
                RegistryKey regKey = rootkey.OpenSubKey(@"Software\Quavilor\Kies2.0", false);

                // If the subkey is absent, or anything else throws, the catch returns null.
                return (string)regKey.GetValue("InstallPath");
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
}
