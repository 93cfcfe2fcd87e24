/*
 * Enumerates ANYLOG_CATEGORY values, starting at zero and counting up in declaration order.
 */
using CalleVex.Common.Interfaces;

namespace CalleVex.Common.Data
{
    public enum ANYLOG_CATEGORY
    {
        WISH = 0,
        PLACE,
        ETC
    }
}
