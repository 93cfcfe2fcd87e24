using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Serialized by ordinal, so inserting a member shifts every later value.
    /// </summary>
    [Serializable]
    public enum EnumProfileAlarmSupportDate
    {
        NotSupport,
        TimeOnly,
        DateOnly,
        DateTime,
        // Names that the device data service uses.
        ALARM_DATE,
        ALARM_DATE_BOTH,
        ALARM_NONE_DATE,
        ALARM_RESET_DATE,
        BothAll,
        Date,
        Time,
        Undefined,
        // Names that the calendar (089) uses.
        TimeDate = DateTime,
        TIME = Time,
        FULL = BothAll,
        YEAR = 20
    }
}
