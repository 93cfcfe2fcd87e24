/*
 * Plain request-parameter holders for sync, contact backup, category backup and key input. Every
 * field starts as an empty string, false, zero or an empty list, so readers can use an unset field
 * without null checks.
 */
using System.Collections.Generic;

namespace Kies.Interface.Framework
{
    public class SyncRequestParameter
    {
        // B2B Sync /AutoSync
        public string SyncType = string.Empty;
        public string SyncProvider = string.Empty;
        public string SyncFolder = string.Empty;
        public string AccountID = string.Empty;
        public string AccountPassword = string.Empty;

        // RTM Sync
        public bool AutoSyncOnOff = false;
        public string MuitimediaSyncSource = string.Empty;
        public bool GroupSyncOption = false;
    }

    public class ContactRequestParameter
    {
        // BACKUP with has sim
        public bool SIM = false;
        // BACKUP with password
        public string Password = string.Empty;
    }

    public class BackupRequestParameter
    {
        // BACKUP with category parameter
        public List<string> Category = new List<string>();
    }

    public class CommonRequestParameter
    {
        public ushort KeyCode = 0;
    }

}
