/*
 * Serializable layout choices numbered 0 to 5, with None as 0.
 */
using System;

namespace CalleVex.Common.Data
{
    [Serializable]
    public enum LayOutType
    {
        None,

        LeftTopRightTop, // *Default

        LeftTop,

        Top,

        Left,

        TopLeftBottomRightBottom
    }
}
