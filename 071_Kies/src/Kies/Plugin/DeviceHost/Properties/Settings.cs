/*
 * Typed access to user-scoped settings stored through ApplicationSettingsBase. Each property reads
 * and writes the base indexer under a key string and casts the stored object back to the
 * property's type. Callers share one synchronized instance through Default.
 */
using System;
using System.Collections;
using System.Configuration;

namespace Kies.Plugin.DeviceHost.Properties
{
    /// <summary>
    /// The device host's user settings (what the settings designer makes): last backup, restore
    /// and import dates, the folders last used and each device's backup choices.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Built once when the type is first used; Synchronized wraps it so that settings reads and
        /// writes from different threads are serialized.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        public DateTime LastBackupDate
        {
            // The indexer key must equal the property name. A different string finds no setting
            // and throws SettingsPropertyNotFoundException.
            get { return (DateTime)this["LastBackupDate"]; }
            set { this["LastBackupDate"] = value; }
        }

        [UserScopedSetting]
        public DateTime LastImportedDate
        {
            get { return (DateTime)this["LastImportedDate"]; }
            set { this["LastImportedDate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string BackupDateTime
        {
            get { return (string)this["BackupDateTime"]; }
            set { this["BackupDateTime"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string BnRLastFileOpenDirectory
        {
            get { return (string)this["BnRLastFileOpenDirectory"]; }
            set { this["BnRLastFileOpenDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Pims_DefaultFolder
        {
            get { return (string)this["Pims_DefaultFolder"]; }
            set { this["Pims_DefaultFolder"] = value; }
        }

        /// <summary>
        /// The default string "False" is converted to the bool false.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool EXPORT_PHOTO_OnlyNotSavedChk
        {
            get { return (bool)this["EXPORT_PHOTO_OnlyNotSavedChk"]; }
            set { this["EXPORT_PHOTO_OnlyNotSavedChk"] = value; }
        }

        /// <summary>
        /// Each device's BackupSettings by device key; kept in binary form, as a table.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public Hashtable BackupSettingTable
        {
            // Binary serialization means the table and every key and value stored in it must be
            // serializable, or saving fails.
            get { return (Hashtable)this["BackupSettingTable"]; }
            set { this["BackupSettingTable"] = value; }
        }
    }
}
