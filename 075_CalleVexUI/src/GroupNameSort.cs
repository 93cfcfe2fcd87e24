/*
 * Orders phone book items by their group's name for use as an IComparer, ascending or descending
 * as chosen at construction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;

public class GroupNameSort : IComparer
{
    ListSortDirection _direction;

    public GroupNameSort(ListSortDirection direction)
    {
        _direction = direction;
    }

    public int Compare(object x, object y)
    {
        // Both arguments must be PhoneBookListItem, otherwise the casts throw
        // InvalidCastException.
        PhoneBookListItem p1 = (PhoneBookListItem)x;
        PhoneBookListItem p2 = (PhoneBookListItem)y;

        if (_direction == ListSortDirection.Ascending)
        {
            return p1.groupItem.GroupName.CompareTo(p2.groupItem.GroupName);
        }
        else
        {
            // Descending order swaps the operands, not the sign.
            return p2.groupItem.GroupName.CompareTo(p1.groupItem.GroupName);
        }
    }
}
