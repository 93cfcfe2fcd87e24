/*
 * Translates between the recurrence controls of the calendar event editor and the recurrence
 * fields of the edited calendar item. SetRecurrenceItem3 turns the selected position of the repeat
 * list into a recurrence type, interval, day flag and expiry type. It picks one index table by the
 * item set's mode, the platform, the list's length and content, and the item's type.
 * SaveControlsDataToItemData reads the detailed pattern controls back into the shared _item,
 * rebuilds the flag bits and moves StartTime to the first date that fits the pattern, while
 * SetControlsDataToUI fills the controls from _item. Weekday flags use one bit per day, from
 * Sunday = 1 to Saturday = 64. By-weekday patterns add one of the bits 0x80 to 0x800 for the first
 * to fifth week of the month.
 */
using System;
using System.Linq;
using CalleVex.Common;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarEventViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// Applies the pattern for the chosen position of the repeat list to item; index -1,
        /// meaning no selection, is handled like 0 and clears the recurrence fields. The helpers
        /// called from here write to the _item field, not to the item parameter, and case 7 also
        /// works on _item directly.
        /// </summary>
        private void SetRecurrenceItem3(CalendarItem item, int index)
        {
            // In IsSuperSet mode one fixed table is used whatever the platform; positions 1 to 6
            // all set expiry type "2", and positions 2 and 3 are weekly with interval 1 and 2.
            if (_calendarItems.IsSuperSet)
            {
                switch (index)
                {
                    case -1:
                    case 0:
                        item.RecurrenceType = "0";
                        item.RecurrenceExpireType = "2";
                        item.RecurrenceExpireValue = 0;
                        item.RecurrenceFlag = 0;
                        item.RecurrenceEvery = 0;
                        break;
                    case 1:
                        item.RecurrenceType = "1";
                        item.RecurrenceEvery = 1;
                        item.RecurrenceExpireType = "2";
                        break;
                    case 2:
                        item.RecurrenceType = "2";
                        item.RecurrenceEvery = 1;
                        item.RecurrenceExpireType = "2";
                        // SetRecurrenceWeek stores the single weekday bit of _item.StartTime, so a
                        // weekly pattern repeats on the start's own weekday.
                        SetRecurrenceWeek();
                        break;
                    case 3:
                        item.RecurrenceType = "2";
                        item.RecurrenceEvery = 2;
                        item.RecurrenceExpireType = "2";
                        SetRecurrenceWeek();
                        break;
                    case 4:
                        item.RecurrenceType = "3";
                        item.RecurrenceEvery = 1;
                        item.RecurrenceExpireType = "2";
                        // Monthly by date: SetRecurrenceMonth clears the flag and expiry value of
                        // _item and stores its fixed expiry date.
                        this.SetRecurrenceMonth();
                        break;
                    case 5:
                        item.RecurrenceType = "1";
                        item.RecurrenceEvery = 100;
                        item.RecurrenceExpireType = "2";
                        break;
                    case 6:
                        item.RecurrenceType = "5";
                        item.RecurrenceEvery = 1;
                        item.RecurrenceExpireType = "2";
                        SetRecurrenceYearly();
                        break;
                    case 7:
                        // The custom-pattern entry opens the pattern dialog only while
                        // isPatternAlready is false; otherwise nothing on the item changes. Before
                        // the dialog opens, _item is given a daily type, an interval equal to its
                        // start day, expiry type "0" and expiry value 1.
                        if (isPatternAlready == false)
                        {

                            _item.RecurrenceType = "1";
                            _item.RecurrenceEvery = _item.StartTime.Day;
                            _item.RecurrenceExpireType = "0";
                            _item.RecurrenceExpireValue = 1;

                            PopupPattern(View, _item);
                        }
                        break;
                }
            }
            else if (_calendarItems.Platform == "Android" && RecurrenceList.Count >= 6
                && _item.DateType.ToUpper() != "LUNAR" && _item.DateType.ToUpper() != "LEAP")
            {
                // Seven entries come in two layouts: with the every-two-weeks entry, position 3 is
                // biweekly; without it, position 2 is daily with flag 1, the value
                // SetControlsDataToUI shows as except-weekends.
                if (RecurrenceList.Count == 7)
                {
                    if (RecurrenceList.Contains(Res.SCH_MainWnd_Repeat_EveryTwoWeeks))
                    {
                        switch (index)
                        {
                            case -1:
                            case 0:
                                item.RecurrenceType = "0";
                                item.RecurrenceExpireType = "2";
                                item.RecurrenceExpireValue = 0;
                                item.RecurrenceFlag = 0;
                                item.RecurrenceEvery = 0;
                                break;
                            case 1:
                                item.RecurrenceType = "1";
                                item.RecurrenceEvery = 1;
                                item.RecurrenceExpireType = "2";
                                item.RecurrenceFlag = 0;
                                break;
                            case 2:
                                item.RecurrenceType = "2";
                                item.RecurrenceEvery = 1;
                                item.RecurrenceExpireType = "2";
                                SetRecurrenceWeek();
                                break;
                            case 3:
                                item.RecurrenceType = "2";
                                item.RecurrenceEvery = 2;
                                item.RecurrenceExpireType = "2";
                                SetRecurrenceWeek();
                                break;
                            case 4:
                                // Monthly by weekday: SetRecurrenceMonthNth combines the
                                // week-of-month bit and the weekday bit of the start date into
                                // RecurrenceFlag.
                                item.RecurrenceType = "4";
                                item.RecurrenceEvery = 1;
                                item.RecurrenceExpireType = "2";
                                SetRecurrenceMonthNth();
                                break;
                            case 5:
                                item.RecurrenceType = "3";
                                item.RecurrenceEvery = 1;
                                item.RecurrenceExpireType = "2";
                                break;
                            case 6:
                                item.RecurrenceType = "5";
                                item.RecurrenceEvery = 1;
                                item.RecurrenceExpireType = "2";
                                break;
                        }
                    }
                    else
                    {
                        switch (index)
                        {
                            // This none case leaves the expiry type alone, since the check after
                            // the switch sets it anyway.
                            case -1:
                            case 0:
                                item.RecurrenceType = "0";
                                item.RecurrenceExpireValue = 0;
                                item.RecurrenceFlag = 0;
                                item.RecurrenceEvery = 0;
                                break;
                            case 1:
                                item.RecurrenceType = "1";
                                item.RecurrenceEvery = 1;
                                item.RecurrenceFlag = 0;
                                break;
                            case 2:
                                item.RecurrenceType = "1";
                                item.RecurrenceEvery = 1;
                                item.RecurrenceFlag = 1;
                                break;
                            case 3:
                                item.RecurrenceType = "2";
                                item.RecurrenceEvery = 1;
                                SetRecurrenceWeek();
                                break;
                            case 4:
                                item.RecurrenceType = "4";
                                item.RecurrenceEvery = 1;
                                SetRecurrenceMonthNth();
                                break;
                            case 5:
                                item.RecurrenceType = "3";
                                item.RecurrenceEvery = 1;
                                break;
                            case 6:
                                item.RecurrenceType = "5";
                                item.RecurrenceEvery = 1;
                                break;
                        }
                    }
                    // Whatever expiry type a case set is replaced here: "0" when repeatSupportType
                    // allows an expiry date, otherwise "2". The 6- and 8-entry tables end with the
                    // same rule.
                    if (repeatSupportType.RecurrenceExpiryDate)
                        item.RecurrenceExpireType = "0";
                    else
                        item.RecurrenceExpireType = "2";
                }
                else if (RecurrenceList.Count == 6)
                {
                    // The 6-entry layout has no biweekly or weekdays-only position, so monthly by
                    // weekday is position 3, monthly by date 4 and yearly 5.
                    switch (index)
                    {
                        case -1:
                        case 0:
                            item.RecurrenceType = "0";
                            item.RecurrenceExpireType = "2";
                            item.RecurrenceExpireValue = 0;
                            item.RecurrenceFlag = 0;
                            item.RecurrenceEvery = 0;
                            break;
                        case 1:
                            item.RecurrenceType = "1";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "2";
                            item.RecurrenceFlag = 0;
                            break;
                        case 2:
                            item.RecurrenceType = "2";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "2";
                            SetRecurrenceWeek();
                            break;
                        case 3:
                            item.RecurrenceType = "4";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "2";
                            SetRecurrenceMonthNth();
                            break;
                        case 4:
                            item.RecurrenceType = "3";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "2";
                            break;
                        case 5:
                            item.RecurrenceType = "5";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "2";
                            break;
                    }
                    if (repeatSupportType.RecurrenceExpiryDate)
                        item.RecurrenceExpireType = "0";
                    else
                        item.RecurrenceExpireType = "2";
                }
                else if (RecurrenceList.Count == 8)
                {
                    // The 8-entry layout has both the daily flag-1 entry at position 2 and the
                    // biweekly entry at position 4, which pushes monthly by weekday, monthly by
                    // date and yearly to positions 5, 6 and 7.
                    switch (index)
                    {
                        case -1:
                        case 0:
                            item.RecurrenceType = "0";
                            item.RecurrenceExpireValue = 0;
                            item.RecurrenceFlag = 0;
                            item.RecurrenceEvery = 0;
                            break;
                        case 1:
                            item.RecurrenceType = "1";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceFlag = 0;
                            break;
                        case 2:
                            item.RecurrenceType = "1";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceFlag = 1;
                            break;
                        case 3:
                            item.RecurrenceType = "2";
                            item.RecurrenceEvery = 1;
                            SetRecurrenceWeek();
                            break;
                        case 4:
                            item.RecurrenceType = "2";
                            item.RecurrenceEvery = 2;
                            SetRecurrenceWeek();
                            break;
                        case 5:
                            item.RecurrenceType = "4";
                            item.RecurrenceEvery = 1;
                            SetRecurrenceMonthNth();
                            break;
                        case 6:
                            item.RecurrenceType = "3";
                            item.RecurrenceEvery = 1;
                            break;
                        case 7:
                            item.RecurrenceType = "5";
                            item.RecurrenceEvery = 1;
                            break;
                    }
                    if (repeatSupportType.RecurrenceExpiryDate)
                        item.RecurrenceExpireType = "0";
                    else
                        item.RecurrenceExpireType = "2";
                }
            }
            else
            {

                // Outside super-set mode and the Android tables, items whose Type is "1" or "4"
                // offer only three positions: none, yearly by date, and daily with interval 100.
                if (item.Type == "1" || item.Type == "4")
                {
                    switch (index)
                    {
                        case -1:
                        case 0:
                            item.RecurrenceType = "0";
                            item.RecurrenceExpireType = "2";
                            item.RecurrenceExpireValue = 0;
                            item.RecurrenceFlag = 0;
                            item.RecurrenceEvery = 0;
                            break;
                        case 1:
                            item.RecurrenceType = "5";
                            item.RecurrenceEvery = 1;
                            SetRecurrenceYearly();
                            break;
                        case 2:
                            item.RecurrenceType = "1";
                            item.RecurrenceEvery = 100;
                            break;
                    }
                }
                else if (RecurrenceList.Count == 6)
                {
                    switch (index)
                    {
                        case -1:
                        case 0:
                            item.RecurrenceType = "0";
                            item.RecurrenceExpireType = "2";
                            item.RecurrenceExpireValue = 0;
                            item.RecurrenceFlag = 0;
                            item.RecurrenceEvery = 0;
                            break;
                        case 1:
                            item.RecurrenceType = "1";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "0";
                            break;
                        case 2:
                            item.RecurrenceType = "2";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "0";
                            SetRecurrenceWeek();
                            break;
                        case 3:
                            item.RecurrenceType = "2";
                            item.RecurrenceEvery = 2;
                            item.RecurrenceExpireType = "0";
                            SetRecurrenceWeek();
                            break;
                        case 4:
                            item.RecurrenceType = "3";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "0";
                            break;
                        case 5:
                            item.RecurrenceType = "5";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "0";
                            break;
                    }
                }
                else if (_calendarItems.Platform == "Windows Mobile" && RecurrenceList.Count == 4)
                {
                    switch (index)
                    {
                        case -1:
                        case 0:
                            item.RecurrenceType = "0";
                            item.RecurrenceExpireType = "2";
                            item.RecurrenceExpireValue = 0;
                            item.RecurrenceFlag = 0;
                            item.RecurrenceEvery = 0;
                            break;
                        case 1:
                            item.RecurrenceType = "2";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "2";
                            SetRecurrenceWeek();
                            break;
                        case 2:
                            item.RecurrenceType = "3";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "2";
                            break;
                        case 3:
                            item.RecurrenceType = "5";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "2";
                            break;
                    }
                }
                else if (RecurrenceList.Contains(Res.SCH_MainWnd_Repeat_EveryTwoWeeks) && RecurrenceList.Count == 5)
                {
                    switch (index)
                    {
                        case -1:
                        case 0:
                            item.RecurrenceType = "0";
                            item.RecurrenceExpireType = "2";
                            item.RecurrenceExpireValue = 0;
                            item.RecurrenceFlag = 0;
                            item.RecurrenceEvery = 0;
                            break;
                        case 1:
                            item.RecurrenceType = "1";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceFlag = 0;
                            item.RecurrenceExpireType = "0";
                            break;
                        case 2:
                            item.RecurrenceType = "2";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "0";
                            SetRecurrenceWeek();
                            break;
                        case 3:
                            item.RecurrenceType = "2";
                            item.RecurrenceEvery = 2;
                            item.RecurrenceExpireType = "0";
                            SetRecurrenceWeek();
                            break;
                        case 4:
                            item.RecurrenceType = "3";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "0";
                            break;
                    }
                }
                else
                {
                    switch (index)
                    {
                        case -1:
                        case 0:
                            item.RecurrenceType = "0";
                            item.RecurrenceExpireType = "2";
                            item.RecurrenceExpireValue = 0;
                            item.RecurrenceFlag = 0;
                            item.RecurrenceEvery = 0;
                            break;
                        case 1:
                            item.RecurrenceType = "1";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceFlag = 0;
                            item.RecurrenceExpireType = "0";
                            break;
                        case 2:
                            item.RecurrenceType = "2";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "0";
                            SetRecurrenceWeek();
                            break;
                        case 3:
                            item.RecurrenceType = "3";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "0";
                            break;
                        case 4:
                            item.RecurrenceType = "5";
                            item.RecurrenceEvery = 1;
                            item.RecurrenceExpireType = "0";
                            break;
                    }
                }
                // Unlike the Android tables, this forces "2" only when no expiry date is
                // supported; otherwise each case's own value stays, including "2" from the none
                // case and from SetRecurrenceYearly.
                if (repeatSupportType.RecurrenceExpiryDate == false)
                {
                    item.RecurrenceExpireType = "2";
                }
            }
        }

        /// <summary>
        /// Sets _item.RecurrenceFlag to the one-bit weekday mask of _item.StartTime, doubling from
        /// Sunday = 1 to Saturday = 64; a Thursday start gives 16. Any earlier flag bits, such as
        /// the except-weekends flag, are replaced.
        /// </summary>
        private void SetRecurrenceWeek()
        {
            switch (_item.StartTime.DayOfWeek)
            {
                case System.DayOfWeek.Sunday:
                    _item.RecurrenceFlag = 1;
                    break;
                case System.DayOfWeek.Monday:
                    _item.RecurrenceFlag = 2;
                    break;
                case System.DayOfWeek.Tuesday:
                    _item.RecurrenceFlag = 4;
                    break;
                case System.DayOfWeek.Wednesday:
                    _item.RecurrenceFlag = 8;
                    break;
                case System.DayOfWeek.Thursday:
                    _item.RecurrenceFlag = 16;
                    break;
                case System.DayOfWeek.Friday:
                    _item.RecurrenceFlag = 32;
                    break;
                case System.DayOfWeek.Saturday:
                    _item.RecurrenceFlag = 64;
                    break;
            }
        }

        /// <summary>
        /// Resets the expiry value and flag of _item for a monthly-by-date pattern and stores the
        /// same fixed expiry date that SaveControlsDataToItemData uses when no end option is
        /// checked.
        /// </summary>
        private void SetRecurrenceMonth()
        {
            _item.RecurrenceExpireType = "2";
            _item.RecurrenceExpireValue = 0;
            _item.RecurrenceFlag = 0;
            _item.RecurrenceExpireDate = new DateTime(2099, 12, 30);
        }

        /// <summary>
        /// Builds the monthly-by-weekday flag of _item from its start date: the week of the month
        /// as one of the bits 0x80 to 0x800, plus the weekday bit from 1 to 64.
        /// </summary>
        private void SetRecurrenceMonthNth()
        {
            int iWeek = 0;
            int iDay = 0;
            // Integer division puts days 1 to 7 in week 0, 8 to 14 in week 1 and so on, with 29 to
            // 31 in week 4. For example Tuesday the 16th gives (16 - 1) / 7 = 2, so iWeek is 0x200
            // and iDay is 4.
            int iTmp = (_item.StartTime.Day - 1) / 7;
            switch (iTmp)
            {
                case 0:
                    iWeek = 0x00000080;
                    break;
                case 1:
                    iWeek = 0x00000100;
                    break;
                case 2:
                    iWeek = 0x00000200;
                    break;
                case 3:
                    iWeek = 0x00000400;
                    break;
                case 4:
                    iWeek = 0x00000800;
                    break;
            }

            switch (_item.StartTime.DayOfWeek)
            {
                case System.DayOfWeek.Sunday:
                    iDay = 1;
                    break;
                case System.DayOfWeek.Monday:
                    iDay = 2;
                    break;
                case System.DayOfWeek.Tuesday:
                    iDay = 4;
                    break;
                case System.DayOfWeek.Wednesday:
                    iDay = 8;
                    break;
                case System.DayOfWeek.Thursday:
                    iDay = 16;
                    break;
                case System.DayOfWeek.Friday:
                    iDay = 32;
                    break;
                case System.DayOfWeek.Saturday:
                    iDay = 64;
                    break;
            }
            // The two parts use separate bits, so adding them works like a bitwise or; the
            // Tuesday-the-16th example gives 0x204, which is 516.
            _item.RecurrenceFlag = iWeek + iDay;
        }

        /// <summary>
        /// Same resets as SetRecurrenceMonth, applied for the yearly-by-date pattern.
        /// </summary>
        private void SetRecurrenceYearly()
        {
            _item.RecurrenceExpireType = "2";
            _item.RecurrenceExpireValue = 0;
            _item.RecurrenceFlag = 0;
            _item.RecurrenceExpireDate = new DateTime(2099, 12, 30);
        }
        /// <summary>
        /// A category name is rejected when it contains a comma or compares equal, through
        /// culture-sensitive CompareTo, to the Name of any existing category; with no category list
        /// only the comma check applies. A null name throws at the Contains call.
        /// </summary>
        private bool IsValidName(string name)
        {
            if (name.Contains(','))
                return false;

            if (_calendarItems.CategoryItems != null)
            {
                foreach (var item in _calendarItems.CategoryItems)
                {
                    if (name.CompareTo(item.Name) == 0)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Both comparisons test the same ordering, so the result is true exactly when date1 is
        /// earlier than or equal to date2.
        /// </summary>
        private bool DateTimeCompare(DateTime date1, DateTime date2)
        {
            if (DateTime.Compare(date1, date2) <= 0 && DateTime.Compare(date2, date1) >= 0)
                return true;

            return false;
        }

        /// <summary>
        /// Builds the date with seconds set to 0; an out-of-range part, such as day 31 in April or
        /// day 0, makes the DateTime constructor throw, and the method then returns false and
        /// leaves date unchanged. Callers use this to step back from a requested day until it
        /// exists.
        /// </summary>
        private bool IsValidDate(int year, int month, int day, int hour, int minute, ref DateTime date)
        {
            try
            {
                date = new DateTime(year, month, day, hour, minute, 0);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the pattern controls into _item, moves _item.StartTime to the first occurrence of
        /// the chosen pattern and then sets the expiry fields. The branch follows the
        /// RecurrenceType already stored on _item.
        /// </summary>
        private void SaveControlsDataToItemData()
        {
            
            if (_item.RecurrenceType == "1")
            {
                // For a daily pattern, except-weekends is stored as flag 1; an unchecked box
                // leaves the existing flag unchanged.
                if (ExceptWeekendChecked)
                {
                    _item.RecurrenceFlag = 1;
                }
            }
            else if (_item.RecurrenceType == "2")
            {
                // Weekly: the start moves forward 0 to 6 days to the weekday encoded in
                // RecurrenceFlag. A Friday start (5) with a Monday flag (1) gives 1 - 5 = -4, plus
                // 7 is 3 days, landing on the next Monday.
                System.DayOfWeek src = _item.StartTime.DayOfWeek;
                System.DayOfWeek dest = returnDayOfWeek3(_item.RecurrenceFlag);
                int diff = (int)dest - (int)src;
                if (diff < 0)
                {
                    diff += 7;
                }
                // A TimeSpan of whole days keeps the start's time of day.
                TimeSpan ts = new TimeSpan(diff, 0, 0, 0);
                _item.StartTime = _item.StartTime + ts;

                // StartSunnyDate is reassigned from sStartDateString after the start moves; every
                // branch that moves the start does this except yearly by date.
                StartSunnyDate = sStartDateString;

            }
            else if (_item.RecurrenceType == "3")
            {
                // Monthly by date: day PSBSelectDate is tried in the start month, stepping back
                // one day per try for up to ten tries, so day 31 in April becomes April 30. If no
                // try succeeds, date keeps the default DateTime.
                DateTime date = new DateTime();
                for (int i = 0; i < 10; i++)
                {
                    if (IsValidDate(_item.StartTime.Year, _item.StartTime.Month, PSBSelectDate - i,
                    _item.StartTime.Hour, _item.StartTime.Minute, ref date))
                        break;
                }
                if (_item.StartTime > date)
                {
                    // AddMonths is used only for the year and month of the next month; the day
                    // tried is again PSBSelectDate with the same fallback.
                    DateTime nextMonth = _item.StartTime.AddMonths(1);
                    for (int i = 0; i < 10; i++)
                    {
                        if (IsValidDate(nextMonth.Year, nextMonth.Month, PSBSelectDate - i,
                            _item.StartTime.Hour, _item.StartTime.Minute, ref date))
                            break;
                    }
                }
                _item.StartTime = date;

                StartSunnyDate = sStartDateString;

            }
            else if (_item.RecurrenceType == "4")
            {
                int iDay = 0;
                int iWeek = 0;
                int iTmp = 0;
                iWeek = returnFlagWeek(ordinalnum);
                iTmp = returnFlagDayOfWeek(dayofweeknum);
                iDay = iWeek + iTmp;
                _item.RecurrenceFlag = iDay;

                // Monthly by weekday: iPickDate is the day of the month for the nth chosen
                // weekday, counted from weekday 1. For example, with the 1st on a Wednesday (3),
                // the 2nd Monday (index 1, Monday 1) gives 1*7 + (1-3) + 1 = 6. Since the weekday
                // difference is negative, another 7 is added, giving the 13th.
                DateTime fDate = new DateTime(_item.StartTime.Year, _item.StartTime.Month, 1);
                int iPickWeek = returnIndexWeek(iWeek);
                System.DayOfWeek pickDayOfWeek = returnDayOfWeek(iTmp);
                int iDiff = (int)pickDayOfWeek - (int)fDate.DayOfWeek;
                int iPickDate = iPickWeek * 7 + iDiff + 1;
                if (iDiff < 0)
                {
                    iPickDate += 7;
                }
                // Only day numbers are compared here, not times; when the computed day is earlier
                // than the start day, the calculation is redone from the 1st of the next month.
                if (iPickDate < _item.StartTime.Day)
                {
                    fDate = new DateTime(_item.StartTime.Year, _item.StartTime.Month, 1).AddMonths(1);
                    iDiff = (int)pickDayOfWeek - (int)fDate.DayOfWeek;
                    iPickDate = iPickWeek * 7 + iDiff + 1;
                    if (iDiff < 0)
                    {
                        iPickDate += 7;
                    }
                }
                // A fifth weekday the month lacks is not a valid date, so each try steps back a
                // whole week to the same weekday; a requested day 33 falls back to day 26.
                DateTime date = new DateTime();
                for (int i = 0; i < 10; i++)
                {
                    if (IsValidDate(fDate.Year, fDate.Month, iPickDate - i * 7,
                    _item.StartTime.Hour, _item.StartTime.Minute, ref date))
                        break;
                }
                _item.StartTime = date;

                StartSunnyDate = sStartDateString;
            }
            else if (_item.RecurrenceType == "5")
            {
                // Yearly by date: the month chosen in ReMonth and day PSBSelectDate are tried in
                // the start year, stepping back one day per try, so February 30 becomes February
                // 28 or 29.
                int iPickMonth = returnFlagMonth(ReMonth);
                int iPickDate = PSBSelectDate;

                DateTime date = new DateTime();
                for (int i = 0; i < 10; i++)
                {
                    if (IsValidDate(_item.StartTime.Year, iPickMonth + 1, iPickDate - i,
                        _item.StartTime.Hour, _item.StartTime.Minute, ref date))
                        break;
                }

                // If that date is before the start, the resolved month and day are tried one year
                // later; the fallback turns February 29 into February 28 in a year that is not a
                // leap year.
                if (_item.StartTime.CompareTo(date) > 0)
                {
                    for (int i = 0; i < 10; ++i)
                    {
                        if (IsValidDate(date.Year + 1, date.Month, date.Day - i,
                            _item.StartTime.Hour, _item.StartTime.Minute, ref date))
                            break;
                    }
                }

                _item.StartTime = date;
            }
            else if (_item.RecurrenceType == "6")
            {
                // Yearly by weekday builds the flag and the nth-weekday day the same way as
                // monthly by weekday, but from the 1st of the chosen month in the start year.
                int iDay = 0;
                int iWeek = 0;
                int iTmp = 0;
                iWeek = returnFlagWeek(ordinalnum);
                iTmp = returnFlagDayOfWeek(dayofweeknum);
                iDay = iWeek + iTmp;
                _item.RecurrenceFlag = iDay;

                DateTime fDate = new DateTime(_item.StartTime.Year, returnFlagMonth(ReMonth) + 1, 1);
                // As in the monthly weekday case, the week index counts from 0 and a negative
                // weekday difference moves the day on by one week.
                int iPickWeek = returnIndexWeek(iWeek);
                System.DayOfWeek pickDayOfWeek = returnDayOfWeek(iTmp);
                int iDiff = (int)pickDayOfWeek - (int)fDate.DayOfWeek;
                int iPickDate = iPickWeek * 7 + iDiff + 1;
                if (iDiff < 0)
                {
                    iPickDate += 7;
                }

                DateTime date = new DateTime();
                for (int i = 0; i < 10; i++)
                {
                    if (IsValidDate(fDate.Year, fDate.Month, iPickDate - i * 7,
                    _item.StartTime.Hour, _item.StartTime.Minute, ref date))
                        break;
                }

                // When the result is before the start, the day is recomputed from the 1st of the
                // chosen month in the next year, since that year's 1st can fall on a different
                // weekday.
                if (_item.StartTime.CompareTo(date) > 0)
                {
                    fDate = new DateTime(_item.StartTime.Year + 1, returnFlagMonth(ReMonth) + 1, 1);
                    iDiff = (int)pickDayOfWeek - (int)fDate.DayOfWeek;
                    iPickDate = iPickWeek * 7 + iDiff + 1;
                    if (iDiff < 0)
                    {
                        iPickDate += 7;
                    }
                    for (int i = 0; i < 10; i++)
                    {
                        if (IsValidDate(fDate.Year, fDate.Month, iPickDate - i * 7,
                        _item.StartTime.Hour, _item.StartTime.Minute, ref date))
                            break;
                    }
                }
                _item.StartTime = date;

                StartSunnyDate = sStartDateString;
            }


            // With the date option checked, ExpireDateString is parsed with the ko-KR culture;
            // text that does not parse gives type "2" and leaves the stored expiry date unchanged.
            DateTime parseTime = new DateTime();
            if (ExpiredChecked)
            {
                if (DateTime.TryParse(ExpireDateString, System.Globalization.CultureInfo.CreateSpecificCulture("ko-kr"), System.Globalization.DateTimeStyles.None, out parseTime))
                {
                    _item.RecurrenceExpireDate = parseTime;
                    _item.RecurrenceExpireType = "0";
                }
                else
                {
                    _item.RecurrenceExpireType = "2";
                }
            }
            else if (OcurrenceChecked)
            {
                // With the occurrences option only the type is set to "1"; no occurrence count is
                // written here.
                _item.RecurrenceExpireType = "1";
            }
            else
            {
                // With neither option checked, type "2" is stored together with the same fixed
                // expiry date that SetRecurrenceMonth and SetRecurrenceYearly use.
                _item.RecurrenceExpireType = "2";
                _item.RecurrenceExpireDate = new DateTime(2099, 12, 30);
            }
        }

        /// <summary>
        /// Fills the pattern controls from _item, the reverse of SaveControlsDataToItemData. Types
        /// "3" and "4" both show Monthly and "5" and "6" both show Yearly, told apart by the
        /// by-date and by-day check boxes; an unknown type leaves RecurrenceType as it was.
        /// </summary>
        private void SetControlsDataToUI()
        {
            switch (_item.RecurrenceType)
            {
                case "0":
                    RecurrenceType = Res.SCH_MainWnd_None;
                    break;
                case "1":
                    RecurrenceType = Res.SCH_Recurrence_Daily;
                    break;
                case "2":
                    RecurrenceType = Res.SCH_Recurrence_Weekly;
                    break;
                case "3":
                    RecurrenceType = Res.SCH_Recurrence_Monthly;
                    ByDateChecked = true;
                    break;
                case "4":
                    RecurrenceType = Res.SCH_Recurrence_Monthly;
                    ByDayChecked = true;
                    break;
                case "5":
                    RecurrenceType = Res.SCH_Recurrence_Yearly;
                    ByDateChecked = true;
                    break;
                case "6":
                    RecurrenceType = Res.SCH_Recurrence_Yearly;
                    ByDayChecked = true;
                    break;
            }

            PatternSpinButton = _item.RecurrenceEvery;

            // Only expiry type "0" shows the stored expiry date; any other type unchecks the
            // option and shows today's date in the same yyyy.MM.dd format.
            if (_item.RecurrenceExpireType == "0")
            {
                ExpiredChecked = true;
                ExpireDateString = _item.RecurrenceExpireDate.ToString("yyyy.MM.dd");
            }
            else
            {
                ExpiredChecked = false;
                ExpireDateString = DateTime.Now.ToString("yyyy.MM.dd");
            }

            PatternStartDateString = _item.RecurrenceStartDate.ToString("yyyy.MM.dd");

            //매일 인데 카운트가 1이면 주말제외
            if ((_item.RecurrenceType == "1") && (_item.RecurrenceFlag == 1))
            {
                ExceptWeekendChecked = true;
            }

            //매주
            if (_item.RecurrenceType == "2")
            {
                // The weekly flag is turned back into a position in ReDayOfWeekArray through
                // returnIndexDayOfWeek.
                ReDayOfWeek = ReDayOfWeekArray[returnIndexDayOfWeek(_item.RecurrenceFlag)];
            }
            //매달 날짜기준
            else if (_item.RecurrenceType == "3")
            {
                // By-date patterns show the day of StartTime, which SaveControlsDataToItemData
                // moved to the resolved occurrence.
                PSBSelectDate = _item.StartTime.Day;
            }
            //매달 요일기준
            else if (_item.RecurrenceType == "4")
            {
                ReOrdinal = ReOrdinalArray[returnIndexWeek(_item.RecurrenceFlag)];
                ReDayOfWeek = ReDayOfWeekArray[returnIndexDayOfWeek(_item.RecurrenceFlag)];
            }
            //매년 날짜기준
            else if (_item.RecurrenceType == "5")
            {
                // Month - 1 turns the 1-based month into an index into ReMonthArray.
                ReMonth = ReMonthArray[_item.StartTime.Month - 1];
                PSBSelectDate = _item.StartTime.Day;
            }
            //매년 요일기준
            else if (_item.RecurrenceType == "6")
            {
                ReMonth = ReMonthArray[_item.StartTime.Month - 1];
                // The by-weekday flag holds both parts, so the same RecurrenceFlag yields both the
                // ordinal and the weekday selection.
                ReOrdinal = ReOrdinalArray[returnIndexWeek(_item.RecurrenceFlag)];
                ReDayOfWeek = ReDayOfWeekArray[returnIndexDayOfWeek(_item.RecurrenceFlag)];
            }

        }

        /// <summary>
        /// Returns true for a single-weekday weekly pattern, or for a monthly-by-date or
        /// yearly-by-date pattern, each with interval 1. It only ever sets the field iFlag to true,
        /// so in any other case it returns whatever iFlag already holds.
        /// </summary>
        private bool PatternFlag()
        {
            if (_item.RecurrenceType == "2" && _item.RecurrenceEvery == 1)
            {
                // The seven values are the single-bit weekday masks; a flag with several days set
                // does not count.
                if (_item.RecurrenceFlag == 1 || _item.RecurrenceFlag == 2 || _item.RecurrenceFlag == 4 || _item.RecurrenceFlag == 8
                        || _item.RecurrenceFlag == 16 || _item.RecurrenceFlag == 32 || _item.RecurrenceFlag == 64)
                {
                    iFlag = true;
                }
            }
            else if (_item.RecurrenceType == "3" && _item.RecurrenceEvery == 1)
            {
                iFlag = true;
            }
            else if (_item.RecurrenceType == "5" && _item.RecurrenceEvery == 1)
            {
                iFlag = true;
            }
            return iFlag;
        }

        /// <summary>
        /// Finds the position of selItem in ReDayOfWeekArray and turns it into a weekday bit, 1 for
        /// position 0 doubling to 64 for position 6, the masks SetRecurrenceWeek uses for Sunday to
        /// Saturday.
        /// </summary>
        private int returnFlagDayOfWeek(string selItem)
        {
            int iTmpRecurrenceFlag = 0;
            int index = 0;

            // If no entry matches, index ends at the array's length; that index, or any above 6,
            // matches no case and the result is 0.
            foreach (var oneReDOW in ReDayOfWeekArray)
            {
                if (selItem == oneReDOW)
                {
                    break;
                }
                index++;
            }

            switch (index)
            {
                case 0:
                    iTmpRecurrenceFlag = 1;
                    break;
                case 1:
                    iTmpRecurrenceFlag = 2;
                    break;
                case 2:
                    iTmpRecurrenceFlag = 4;
                    break;
                case 3:
                    iTmpRecurrenceFlag = 8;
                    break;
                case 4:
                    iTmpRecurrenceFlag = 16;
                    break;
                case 5:
                    iTmpRecurrenceFlag = 32;
                    break;
                case 6:
                    iTmpRecurrenceFlag = 64;
                    break;
            }
            return iTmpRecurrenceFlag;
        }
    }
}
