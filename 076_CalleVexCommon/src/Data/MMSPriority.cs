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
        High
    }
}
