namespace CalleVex.Common.Data
{
    /// <summary>
    /// Home is 0 and is the default mode.
    /// </summary>
    public enum SMSMode
    {
        Home,
        Business
    }
}
