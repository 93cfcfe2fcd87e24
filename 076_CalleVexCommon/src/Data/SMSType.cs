namespace CalleVex.Common.Data
{
    /// <summary>
    /// The ordinal follows declaration order.
    /// </summary>
    public enum SMSType
    {
        SMS,
        EMS,
        SOS,
        DeliveryReport,
        // Names that the message viewer uses.
        TYPE_DEVREPORT = DeliveryReport
    }
}
