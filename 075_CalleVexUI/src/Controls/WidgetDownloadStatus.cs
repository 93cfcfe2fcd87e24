namespace CalleVex.UI.Controls
{
    public enum WidgetDownloadStatus
    {
        /// <summary>
        /// Running is 0, so a default value reads as still running.
        /// </summary>
        Running,
        Cancel,
        Error,
        Success
    }
}
