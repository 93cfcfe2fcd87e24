/*
 * Declares an internal class in the data namespace with no members.
 */
using CalleVex.Common.Interfaces;

namespace CalleVex.Common.Data
{
    internal class MD_DiaryItem
    {
    }
}
