using System;
using System.Collections.Generic;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Base of the backup services of the contents kept as files (the restore-finish step and the
    /// other content services): a batch service that also names the kind of item it writes.
    /// </summary>
    public class BKContentsBatchService : BatchService
    {
        public string ItemType { get; set; }
    }

    /// <summary>
    /// One device's backup choices, kept in the settings' BackupSettingTable: whether automatic
    /// backup is on and which services are selected.
    /// </summary>
    [Serializable]
    public class BackupSettings
    {
        public BackupSettings()
        {
            SelectedServices = new List<BatchServiceType>();
        }

        public AutoBackupSetting AutoBackupSetting { get; set; }

        public List<BatchServiceType> SelectedServices { get; set; }
    }
}
