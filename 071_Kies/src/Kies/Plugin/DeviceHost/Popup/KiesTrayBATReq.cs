namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// A backup asked for from the Kies tray (BAT): a whole or a partial backup, written to a
    /// fixed file name (BAT_All.sbu, BAT_Partial.sbu) instead of a timestamped one.
    /// </summary>
    public class KiesTrayBATReq
    {
        public enum InstallAppsType
        {
            BACKUP_ALL,
            BACKUP_PARTIAL
        }

        public InstallAppsType Action { get; set; }
    }
}
