namespace CalleVex.Common.Data
{
    /// <summary>
    /// NotSet is 0, so an unset priority is the default for a zeroed field.
    /// </summary>
    public enum MMSPriority
    {
        NotSet,
        Low,
        Medium,
        High,
        // Names that the device data service (024/107) uses.
        NULL = 4,
        NOTSET = NotSet,
    }
}
