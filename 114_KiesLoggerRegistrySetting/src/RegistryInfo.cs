/*
 * Describes one registry value to check, write or delete: its hive, subkey, value name, expected
 * data and kind. It also builds the full key path the Registry helpers take.
 */
using Microsoft.Win32;

namespace KiesLogger_RegistrySetting
{
    public struct RegistryInfo
    {
        public RootType RootKeyType;
        public string SubKeyName;
        public string ValueName;
        public object Value;
        public RegistryValueKind ValueKind;

        public string RootKeyName
        {
            // Any RootKeyType other than CURRENTUSER maps to HKEY_LOCAL_MACHINE.
            get { return (RootKeyType == RootType.CURRENTUSER) ? "HKEY_CURRENT_USER" : "HKEY_LOCAL_MACHINE"; }
        }

        public string KeyName
        {
            // Builds a full key path such as "HKEY_CURRENT_USER\Software\Quavilor\Kies2.0", the
            // form Registry.GetValue and Registry.SetValue expect.
            get { return string.Format("{0}\\{1}", RootKeyName, SubKeyName); }
        }


        public RegistryInfo(RootType rootKeyType, string subKeyName, string valueName, object value, RegistryValueKind valueKind)
        {
            RootKeyType = rootKeyType;
            SubKeyName = subKeyName;
            ValueName = valueName;
            Value = value;
            ValueKind = valueKind;
        }

        public override string ToString()
        {
            // Joins key path, value name, data and kind, giving text such as ...\Debug\Level : 3 :
            // DWord.
            return string.Format("{0}\\{1} : {2} : {3}", KeyName, ValueName, Value, ValueKind);
        }
    }
}
