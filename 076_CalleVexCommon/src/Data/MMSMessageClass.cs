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
        Auto,
        // Names that the device data service (024/107) uses.
        NULL = 4,
        NOTSET = 5,
        // Names that the backup-file converters (051) use.
        MMS_MESSAGE_CLASS_PERSONAL = Personal,
        PersonalMessageClass = Personal,
        AdvertisementMessageClass = Advertisement,
        InformationalMessageClass = Informational,
        AutoMessageClass = Auto,
    }
}
