namespace CalleVex.Common.Util
{
    /// <summary>
    /// A device setting's flag as the device stores it: F (0) off, T (1) on.
    /// </summary>
    public enum YesNo
    {
        F,
        T
    }
}
