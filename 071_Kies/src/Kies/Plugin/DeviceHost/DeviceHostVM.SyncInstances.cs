namespace Kies.Plugin.DeviceHost
{
    /// <summary>The multimedia sync kinds, as the sync starts name them; an index into the running counts.</summary>
    public enum FileSyncModule
    {
        Music,
        Picture,
        Video,
        PodCast,
        Ebook
    }

    /// <summary>The same kinds as the sync ends name them (same order, so the same indexes as FileSyncModule).</summary>
    public enum SyncInstancNumber
    {
        Music,
        Photo,
        Video,
        Podcast,
        Ebook
    }

    // The running multimedia syncs, counted a kind, and the app name picked for an import/export.
    public partial class DeviceHostVM
    {
        /// <summary>How many syncs of each kind run now (one a FileSyncModule).</summary>
        private int[] SyncInstanceCount = new int[System.Enum.GetValues(typeof(FileSyncModule)).Length];

        /// <summary>Counts a sync of the kind in when it starts and out when it ends.</summary>
        private void SetSyncInstanceCount(int index, bool isStart)
        {
            lock (SyncInstanceCount)
            {
                if (isStart)
                {
                    SyncInstanceCount[index]++;
                }
                else if (SyncInstanceCount[index] > 0)
                {
                    SyncInstanceCount[index]--;
                }
            }
        }

        /// <summary>True while any sync runs.</summary>
        private static bool IsSyncRun(int[] counts)
        {
            foreach (int count in counts)
            {
                if (count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The display name of the app kind (appType) that ImportStart/ExportStart run with.</summary>
        private string appName;
    }
}
