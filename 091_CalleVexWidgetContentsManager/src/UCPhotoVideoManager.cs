namespace CalleVex.Widget.ContentsManager
{
    public enum DeleteCancelStatus
    {
        /// <summary>
        /// CancelPending marks a cancel that was requested but has not yet been acted on.
        /// </summary>
        CancelPending,
        NotCancel,
        Cancel
    }

    public enum WorkType
    {
        Add,
        Delete,
        // The scan of the library's folders into the database.
        ScanDB = Delete + 1
    }
}
