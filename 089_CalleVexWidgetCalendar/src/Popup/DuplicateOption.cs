namespace CalleVex.Widget.Calendar.Popup
{
    public enum DuplicateOption
    {
        /// <summary>
        /// Over write when GUID is dupllicated.
        /// </summary>
        OverWrite,

        /// <summary>
        /// Add as new item when GUID is dupllicated.
        /// </summary>
        Add,

        /// <summary>
        /// Not import duplicated.
        /// </summary>
        Exclude,

        /// <summary>
        /// Explicitly 4, so values 0 to 2 are the real options and 3 is unused.
        /// </summary>
        None = 4,

        Overwrite = OverWrite
    }
}
