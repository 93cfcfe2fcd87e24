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
        Success,
        // Names the settings' widget tab uses: a download under way, one that failed, one that
        // was called off (the tile is ready to install again) and a finished install.
        Start = Running,
        Failed = Error,
        Ready = Cancel,
        Finish = Success
    }
}
