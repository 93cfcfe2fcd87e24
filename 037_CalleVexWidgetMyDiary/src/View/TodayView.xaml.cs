/*
 * Orders TodayItem rows, which carry a type and a date, with two comparers that compare dates only
 * within particular types. TodayItemSort compares dates only when both items are missions.
 * TodayDateSort compares them only when both share the Plan type or both share the Record type.
 * Every other pairing returns 0 and counts as equal. Both keep the direction given at construction
 * and reverse the sign of the date comparison for descending order.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.DataGrid;
using System.ComponentModel;
using CalleVex.Common.Data;
using System.Collections;

namespace CalleVex.Widget.MyDiary.View
{
    public class TodayItemSort : IComparer
    {
        private ListSortDirection _direction;

        public TodayItemSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            TodayItem todayItem1 = (TodayItem)x;
            TodayItem todayItem2 = (TodayItem)y;

            // A pair involving any non-mission item falls through to the final 0; for example, a
            // Plan against a Mission is reported as equal whatever their dates.
            if (todayItem1.Type == TodayType.Mission && todayItem2.Type == TodayType.Mission)
            {
                if (_direction == ListSortDirection.Ascending)
                {
                    // When x is the later mission the difference is positive and the method
                    // returns 1, so ascending puts earlier missions before later ones.
                    var timeSpan = todayItem1.Date.Subtract(todayItem2.Date);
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
                    var timeSpan = todayItem1.Date.Subtract(todayItem2.Date);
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
            }

            // Reached for every pair that is not two missions.
            return 0;
        }
    }

    public class TodayDateSort : IComparer
    {
        private ListSortDirection _direction;

        public TodayDateSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            TodayItem todayItem1 = (TodayItem)x;
            TodayItem todayItem2 = (TodayItem)y;

            // The type test comes before the date test, so two Plans are ordered by date but a
            // Plan and a Record are not.
            if (todayItem1.Type == todayItem2.Type)
            {
                if (todayItem1.Type == TodayType.Plan || todayItem1.Type == TodayType.Record)
                {
                    if (_direction == ListSortDirection.Ascending)
                    {
                        var timeSpan = todayItem1.Date.Subtract(todayItem2.Date);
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
                        // In descending order, a Record dated an hour after another returns -1 and
                        // moves ahead of it.
                        var timeSpan = todayItem1.Date.Subtract(todayItem2.Date);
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
                }
            }

            // Reached for mixed types and for matching types other than Plan and Record, which
            // therefore compare as equal.
            return 0;
        }
    }
}
