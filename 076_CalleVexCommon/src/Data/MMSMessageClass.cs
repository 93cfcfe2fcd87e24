namespace CalleVex.Common.Data
{
    /// <summary>
    /// The ordinal follows declaration order.
    /// </summary>
    public enum MMSMessageClass
    {
        Personal,
        Advertisement,
        Informational,
        Auto
    }
}
