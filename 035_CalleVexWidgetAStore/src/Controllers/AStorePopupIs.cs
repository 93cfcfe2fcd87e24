namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// Popups raised through the popup event.
    /// </summary>
    public enum AStorePopupIs
    {
        DeviceSelection,
        ProcessAlive,
        InstallWM,
        WebDownloadWM,
        // A popup of no known kind.
        Unknown = WebDownloadWM + 1
    }
}
