namespace CalleVex.Common.Data
{
    /// <summary>
    /// NONE is -1, so lower non-negative values mean higher priority.
    /// </summary>
    public enum PriorityEnumType
    {
        NONE = -1,
        HIGH = 0,   /* 높은 우선순위 */
        NORMAL = 1, /* 보통 우선순위 */
        LOW = 2,    /* 낮은 우선순위 */
        // Names that the device data service uses.
        MID = 3,
        NoState = 4,
        PRIORITY_IMPORT = 5,
        Unknown = 6,
        // Names that the widgets use.
        HI,
        Minor,
        Major,
        Normal = NORMAL,
        // Names that the sync providers (116) use.
        High = HIGH,
        Low = LOW,
        None = NONE,
        PriorityHigh = HIGH,
        PriorityMedium = NORMAL,
        PriorityLow = LOW
    }
}
