/*
 * Holds the fixed count of three categories used by Wi-Fi auto backup.
 */
namespace Kies.Plugin.WifiAutoBackup
{
    internal static class WifiAutoBackupConstant
    {
        public const int CategoryItemCount = 3;
    }
}
