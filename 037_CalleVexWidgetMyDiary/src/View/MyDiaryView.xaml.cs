/*
 * Supplies two IComparer sorters for diary items, one by content and one by date, each fixed to
 * the sort direction given at construction. Both cast their arguments to DiaryItem, so passing any
 * other type throws InvalidCastException.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Xceed.Wpf.DataGrid;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary.View
{
    public class DiaryContentSort : IComparer
    {

        private ListSortDirection _direction;

        public DiaryContentSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            DiaryItem node1 = (DiaryItem)x;
            DiaryItem node2 = (DiaryItem)y;

            // Descending swaps the operands rather than negating the result; for contents where
            // the first sorts before the second, ascending returns a negative value and descending
            // a positive one.
            if (_direction == ListSortDirection.Ascending)
            {
                return node1.Content.CompareTo(node2.Content);
            }
            else
            {
                return node2.Content.CompareTo(node1.Content);
            }
        }
    }

    public class DiaryDateSort : IComparer
    {

        private ListSortDirection _direction;

        public DiaryDateSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            DiaryItem node1 = (DiaryItem)x;
            DiaryItem node2 = (DiaryItem)y;

            if (_direction == ListSortDirection.Ascending)
            {
                // Only the sign of the date difference matters: if x is one second after y, the
                // difference is +1000 ms, giving 1 here and -1 in the descending branch; equal
                // dates give 0.
                var timeSpan = node1.Date.Subtract(node2.Date);
                if (timeSpan.TotalMilliseconds > 0)
                {
                    return 1;
                }
                else if (timeSpan.TotalMilliseconds == 0)
                {
                    return 0;
                }
                else if (timeSpan.TotalMilliseconds < 0)
                {
                    return -1;
                }
            }
            else
            {
                var timeSpan = node1.Date.Subtract(node2.Date);
                if (timeSpan.TotalMilliseconds > 0)
                {
                    return -1;
                }
                else if (timeSpan.TotalMilliseconds == 0)
                {
                    return 0;
                }
                else if (timeSpan.TotalMilliseconds < 0)
                {
                    return 1;
                }
            }

            // Reached only if no branch above returned; C# requires every path to return a value,
            // and the three sign tests cover every possible difference.
            return 0;
        }
    }
}
