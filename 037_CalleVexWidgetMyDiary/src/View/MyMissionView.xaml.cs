/*
 * Sorts Mission objects by one of two timestamps: the completion date or the write date. Both
 * comparers keep the direction passed at construction. They map the sign of the date difference to
 * -1, 0 or 1, and reverse that sign for descending order. Arguments that are not Mission objects
 * fail at the cast.
 */
using System.Windows.Controls;
using CalleVex.Common.Data;
using System.Collections;
using System.ComponentModel;

namespace CalleVex.Widget.MyDiary.View
{
    public class MissionCompleteDateSort : IComparer
    {

        private ListSortDirection _direction;

        public MissionCompleteDateSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            Mission node1 = (Mission)x;
            Mission node2 = (Mission)y;

            if (_direction == ListSortDirection.Ascending)
            {
                // A mission completed later than the other gives a positive difference, so 1 here
                // and -1 in the descending branch; missions completed at the same instant return
                // 0.
                var timeSpan = node1.CompleteDate.Subtract(node2.CompleteDate);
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
                var timeSpan = node1.CompleteDate.Subtract(node2.CompleteDate);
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

            // Fallback return so that every code path yields a value; the three tests above
            // already cover every sign of the difference.
            return 0;
        }
    }

    /// <summary>
    /// Orders missions by their WriteDate value in the stored direction.
    /// </summary>
    public class MissionCreateDateSort : IComparer
    {

        private ListSortDirection _direction;

        public MissionCreateDateSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            Mission node1 = (Mission)x;
            Mission node2 = (Mission)y;

            if (_direction == ListSortDirection.Ascending)
            {
                var timeSpan = node1.WriteDate.Subtract(node2.WriteDate);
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
                // In descending order, a later write date returns -1 and so sorts first.
                var timeSpan = node1.WriteDate.Subtract(node2.WriteDate);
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

            return 0;
        }
    }
}
