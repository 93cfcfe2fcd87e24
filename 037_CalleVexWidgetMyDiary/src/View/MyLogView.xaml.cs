/*
 * Provides three direction-aware IComparer sorters for AnyLogItem rows: by title, by score and by
 * creation date. Each stores the ListSortDirection passed to its constructor and applies it on
 * every Compare call. No shown member changes that direction, so flipping the order means creating
 * a new instance. All three cast both arguments to AnyLogItem, so any other type throws
 * InvalidCastException.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Xceed.Wpf.DataGrid;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary.View
{
    public class AnylogTitleSort : IComparer
    {

        private ListSortDirection _direction;

        public AnylogTitleSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            AnyLogItem node1 = (AnyLogItem)x;
            AnyLogItem node2 = (AnyLogItem)y;

            // Descending reverses the order by swapping which title calls CompareTo, so ties still
            // return 0.
            if (_direction == ListSortDirection.Ascending)
            {
                return node1.Title.CompareTo(node2.Title);
            }
            else
            {
                return node2.Title.CompareTo(node1.Title);
            }
        }
    }

    public class AnylogWishSort : IComparer
    {

        private ListSortDirection _direction;

        public AnylogWishSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            AnyLogItem node1 = (AnyLogItem)x;
            AnyLogItem node2 = (AnyLogItem)y;

            // Ascending returns 1 when x has the higher score; for example, scores 5 and 3 give 1
            // here and -1 in the descending branch.
            if (_direction == ListSortDirection.Ascending)
            {
                if (node1.Score > node2.Score)
                {
                    return 1;
                }
                else if (node1.Score == node2.Score)
                {
                    return 0;
                }
                else if (node1.Score < node2.Score)
                {
                    return -1;
                }
            }
            else
            {
                // This mirrors the ascending branch: the lower score now sorts after, so 3 against
                // 5 returns 1.
                if (node1.Score < node2.Score)
                {
                    return 1;
                }
                else if (node1.Score == node2.Score)
                {
                    return 0;
                }
                else if (node1.Score > node2.Score)
                {
                    return -1;
                }
            }

            return 0;
        }
    }

    public class AnylogDateSort : IComparer
    {

        private ListSortDirection _direction;

        public AnylogDateSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            AnyLogItem node1 = (AnyLogItem)x;
            AnyLogItem node2 = (AnyLogItem)y;

            if (_direction == ListSortDirection.Ascending)
            {
                // Creation dates are compared through their TimeSpan difference and only its sign
                // is used, so two items created 250 ms apart still sort in a strict order.
                var timeSpan = node1.CreateDate.Subtract(node2.CreateDate);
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
                // This computes the same difference as the ascending branch but inverts the
                // returned signs, putting the newest item first.
                var timeSpan = node1.CreateDate.Subtract(node2.CreateDate);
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
