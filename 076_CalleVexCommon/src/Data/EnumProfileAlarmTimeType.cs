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
        // Names that the sync (057) uses.
        DEFAULT = 21,
        OneTitleOnlyTarget = 22,
        OneTitleBeforeUnit = 23,
        OnetTitleAndUnit = 24,
        EachTitleTarget = 25,
        EachTitleUnit = 26,
        // Names that the device data service (024/107) uses.
        ALARM_TIME_BOOLEAN = 20,
        // Names that the widgets use.
        None = 27,
        OnlydTime = 28,
        OnlydBeforeTarget = 29,
        All = 30,
        // Alarm kinds of the device profile that the sync providers (116) read by name.
        OutLook = 31,
        Notesdb = 32,
        Greenibar = 33,
        NotesPIM = 34,
        ALARM_HALF_HOUR = 35,
        // Names that the calendar (089) uses.
        NONE = None,
        Time = ALARM_TIME,
        TYPE_A = ALARM_TIME_TYPE,
        TYPE_B = ALARM_TIME_TYPE_B,
        AlarmTimeTypeB = ALARM_TIME_TYPE_B,
        Target = 40,
        AbsoluteTarget = 41,
        RelativeTarget = 42,
        BeforeTarget = 43,
        BEFORECOUNT = 44,
        D = 45,
        UDVD = 46,
        Specific = 47,
        SpecificDate = 48,
        WEEK = 49,
        WEEKDAYHOURMINUTE = 50,
        ListCombo = 51,
        ListComboTimePickerClockPickerDatePicker = 52,
        PickerComboNone = 53,
        TimePickerClockPicker = 54,
    }
}
