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
        TYPE_DEVREPORT = DeliveryReport,
        // Names that the backup-file converters (051) use: a plain SMS is of no special kind.
        Unknown = SMS,
        DELIVERY = DeliveryReport,
        DELIVERYREPORT = DeliveryReport
    }
}
