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
        Finish = Success,
        // Names the main stage (092) uses for a download under way, a failed download or
        // extraction, and a widget extracted into place.
        Downloading = Running,
        DownloadFailed = Error,
        ExtractFailed = Error,
        ExtractingFile = Success
    }
}
