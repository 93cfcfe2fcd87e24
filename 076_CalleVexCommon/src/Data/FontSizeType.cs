/*
 * Serializable font sizes; NORMAL is 3, after BIG rather than between sizes.
 */
using System;

namespace CalleVex.Common.Data
{
    [Serializable]
    public enum FontSizeType
    {
        SMALL = 0,
        MIDDLE = 1,
        BIG = 2,
        NORMAL = 3,
    }
}
