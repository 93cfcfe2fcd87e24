using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Serialized by ordinal, so the order of members must not change.
    /// </summary>
    [Serializable]
    public enum EnumProfileAlarmTimeType
    {
        Boolean,

        ALARM_TIME_TYPE,

        ALARM_TIME_LIST_TYPE,

        ALARM_TIME_LIST_TYPE_B,

        ALARM_TIME_TYPE_B,

        ALARM_TIME_TYPE_COMPOSIT,

        ALARM_TIME,
        // Names that the device data service uses.
        After,
        AfterOnTime,
        BOOLEAN_TYPE,
        BeforeOnTime,
        DATE,
        DATE_BEFORE,
        Integrated,
        Minute,
        OnBefore,
        OnTime,
        OnlyCustom,
        TIME_BEFORE,
        TIME_RECUR,
        // Names that the device data service (024/107) uses.
        ALARM_TIME_BOOLEAN = 20,
    }
}
