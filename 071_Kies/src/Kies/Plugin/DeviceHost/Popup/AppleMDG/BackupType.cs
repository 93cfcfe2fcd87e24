/*
 * Enumerates backup kinds; None comes first, so it is the enum's default value.
 */
namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    public enum BackupType
    {
        None,
        Apple,
        Nokia,
    }
}
