/*
 * Serializable diary access attributes with explicit values 0 to 4.
 */
using System;

namespace CalleVex.Common.Data
{
    [Serializable]
    public enum DiaryAttributeType
    {
        NORMAL = 0,
        READ_ONRY = 1,
        DISABLE_DEL = 2,
        HIDDEN = 3,
        LOCK = 4,
    }
}
