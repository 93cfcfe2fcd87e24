namespace CalleVex.Common.Data
{
    /// <summary>
    /// Home is 0 and is the default mode.
    /// </summary>
    public enum SMSMode
    {
        Home,
        Business,
        // Names that the backup-file converters (051) use.
        BUSINESS = Business,
        SmsHome = Home,
        SmsBusiness = Business
    }
}
