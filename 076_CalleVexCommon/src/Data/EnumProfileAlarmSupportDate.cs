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
    }
}
