/*
 * Turns one TodayItem and the device's diary profile into display values for the Today screen:
 * dates with lunar conversion, priority, recurrence and alarm labels. Most lookups take the
 * profile's support entry whose type matches the calendar's Type, falling back to the first entry.
 * They then map stored codes or numbers to positions in that entry's alarm and recurrence lists,
 * so the order of those lists carries meaning. The AlarmType getter can write a default alarm code
 * into the item, and its setter writes the choice back into Item.Calendar. The converter at the
 * end hides alarm times when the alarm code is "0".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleVex.UI.Events;
using CalleVex.Common.Data;
using CalleVex.Common;
using CalleVex.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Common.Resources;
using System.Globalization;
using System.Windows.Data;

namespace CalleVex.Widget.MyDiary.ViewModel
{
    /// <summary>
    /// 메인 > 투데이 화면에 표출되는 내용에 대한 Model
    /// </summary>
    public class MyDiaryTodayItemViewModel
    {
        /// <summary>
        /// 투데이
        /// </summary>
        public TodayItem Item;

        public DeviceProfileInfoDiary profile;

        /// <summary>
        /// Set once at construction by GetSupportType; the alarm and recurrence members look their
        /// entry up again through SupportDataField on each access.
        /// </summary>
        private SupportType GetCurrentSupportType = null;

        private string _recurrenceType;
        private List<string> _recurrenceList;

        /// <summary>
        /// The support type is resolved right away, so Item.Calendar and profile.SupportDataFields
        /// must already be set.
        /// </summary>
        public MyDiaryTodayItemViewModel(TodayItem item, DeviceProfileInfoDiary profile)
        {
            this.Item = item;

            this.profile = profile;

            InitSupportType();
        }

        private void InitSupportType()
        {
            GetCurrentSupportType = GetSupportType();
        }

        /// <summary>
        /// Returns the entry whose TypeValue equals Calendar.Type read as an integer; a non-empty,
        /// non-numeric Type makes int.Parse throw. An empty Type matches nothing and falls through
        /// to the fallback. Example: Type "4" returns the first wrapper whose TypeValue casts to 4.
        /// </summary>
        private SupportType GetSupportType()
        {
            foreach (SupportDataFieldWrapper wrapper in profile.SupportDataFields)
            {
                if (Item.Calendar.Type != "" && (int.Parse(Item.Calendar.Type) == (int)wrapper.TypeValue))
                {
                    return wrapper.SupportDataField;
                }
            }

            // With no entries there is nothing to fall back to, so null is returned instead of
            // indexing an empty list.
            if (profile.SupportDataFields.Count == 0) { return null; }

            //해당 타입이 없을 경우는 첫 번째 항목을 사용한다.
            return profile.SupportDataFields[0].SupportDataField;
        }

        /// <summary>
        /// 스케쥴 날짜
        /// </summary>
        public string DateString
        {
            get
            {
                // ToUpper makes the check case-insensitive, so "lunar" also takes the lunar
                // branch.
                if (Item.Calendar.DateType.ToUpper().Equals("LUNAR"))
                {
                    // Lunar items show the converted date, then a space and the lunar label. Other
                    // items show Item.Date as yyyy-MM-dd with the solar label right after it, for
                    // example 2024-03-15(label).
                    return string.Format("{0} ({1})", ConvertFromSolarDate(Item.Date), Res.PHB_CSV_Lunar);
                }
                else
                {
                    return string.Format("{0}({1})", Item.Date.ToString("yyyy-MM-dd"), Res.PHB_CSV_Solar);
                }
            }
        }

        /// <summary>
        /// 날짜 변경
        /// </summary>
        public string ConvertFromSolarDate(DateTime solarDate)
        {
            // Months come back as the lunisolar calendar's month index, so in a leap-month year
            // the numbers from the leap month on are one higher than the named month and are
            // brought back down here. For example,
            // with a leap month after month 4, month 5 comes back as 6.
            EastAsianLunisolarCalendar cal = new KoreanLunisolarCalendar();
            string lunarDate = string.Empty;
            // Year, month and day all come from the Korean lunisolar calendar. A date outside that
            // calendar's supported range makes these calls throw ArgumentOutOfRangeException.
            int year = cal.GetYear(solarDate);
            int month = cal.GetMonth(solarDate);
            int leapMonth = cal.GetLeapMonth(year);
            // The leap month itself is shifted too. With a leap month after month 4, GetLeapMonth
            // returns 5, so index 5 becomes 4 and the leap month prints the same number as the
            // regular month before it.
            if (leapMonth > 0 && month >= leapMonth)
            {
                month--;
            }
            // The parts are joined without zero padding, giving for instance 2023-4-9 rather than
            // 2023-04-09.
            lunarDate += year + "-";
            lunarDate += month + "-";
            lunarDate += cal.GetDayOfMonth(solarDate);

            return lunarDate;
        }

        /// <summary>
        /// 스케쥴 제목
        /// </summary>
        public string Content
        {
            get
            {
                return Item.Content;
            }
        }

        /// <summary>
        /// 중요도 타입
        /// </summary>
        public PriorityEnumType PriorityType
        {
            get
            {
                return Item.Calendar.PriorityType;
            }
        }

        /// <summary>
        /// 스케쥴 중요도와 색상 표출
        /// </summary>
        public string PriorityString
        {
            get
            {

                // Starting from the normal label means any PriorityType other than Minor, Normal
                // or Major still shows as normal.
                string pri = Res.SCH_MainWnd_Priority_Normal;//보통
                if (PriorityType == PriorityEnumType.Minor)
                {
                    pri = Res.SCH_MainWnd_Priority_Low;//낮음
                }
                else if (PriorityType == PriorityEnumType.Normal)
                {
                    pri = Res.SCH_MainWnd_Priority_Normal;//보통
                }
                else if (PriorityType == PriorityEnumType.Major)
                {
                    pri = Res.MYD_Urgency;//긴급
                }

                // The result is the important-date label with the priority label in parentheses.
                return string.Format("{0}({1})", Res.MYD_Important_Date, pri);
            }
        }

        /// <summary>
        /// 스케쥴 알림 타입
        /// </summary>
        public string RecurrenceTypeString
        {
            get
            {
                if (Item.Calendar.Type == "")
                {
                    _recurrenceType = "-1";
                }

                // Calendar types "1" and "4" use a fixed three-slot mapping of RecurrenceList. The
                // none codes "", "-1" and "0" take slot 0, "5" takes slot 1 and "1" takes slot 2.
                // Any other code returns the marker "-1" instead of a label.
                if (Item.Calendar.Type == "1" || Item.Calendar.Type == "4")
                {
                    // "":None , 0:None , 5:매년 , 1:음력 
                    if (Item.Calendar.RecurrenceType == "" || Item.Calendar.RecurrenceType == "-1" || Item.Calendar.RecurrenceType == "0")
                    {
                        _recurrenceType = RecurrenceList[0];
                    }
                    else if (Item.Calendar.RecurrenceType == "5")
                    {
                        _recurrenceType = RecurrenceList[1];
                    }
                    else if (Item.Calendar.RecurrenceType == "1")
                    {
                        _recurrenceType = RecurrenceList[2];
                    }
                    else //오류
                    {
                        _recurrenceType = "-1";
                    }
                }
                else
                {
                    // Every other type, an empty Type included, uses this mapping. The none codes
                    // go to slot 0, "1" to slot 1 and "2" to slot 2, while the higher codes count
                    // from the end of the list.
                    if (Item.Calendar.RecurrenceType == "" || Item.Calendar.RecurrenceType == "-1") // DB 내용이 "", -1 로 세팅 되어있을 때 
                    {
                        _recurrenceType = RecurrenceList[0];
                    }
                    else if (Item.Calendar.RecurrenceType == "0")
                    {
                        _recurrenceType = RecurrenceList[0];
                    }
                    else if (Item.Calendar.RecurrenceType == "1")
                    {
                        _recurrenceType = RecurrenceList[1];
                    }
                    else if (Item.Calendar.RecurrenceType == "2")
                    {
                        // A RecurrenceEvery of 2 picks the third entry from the end, which is slot
                        // 3 of a six-entry list; other intervals keep slot 2.
                        if (Item.Calendar.RecurrenceEvery == 2)
                        {
                            _recurrenceType = RecurrenceList[RecurrenceList.Count - 3];
                        }
                        else
                        {
                            _recurrenceType = RecurrenceList[2];
                        }
                    }
                    else if (Item.Calendar.RecurrenceType == "3" || Item.Calendar.RecurrenceType == "4")
                    {
                        // Codes "3" and "4" share the second-to-last entry, and "5" and "6" share
                        // the last one, for example slots 4 and 5 of a six-entry list.
                        _recurrenceType = RecurrenceList[RecurrenceList.Count - 2];
                    }
                    else if (Item.Calendar.RecurrenceType == "5" || Item.Calendar.RecurrenceType == "6")
                    {
                        _recurrenceType = RecurrenceList[RecurrenceList.Count - 1];
                    }
                    else //오류
                    {
                        _recurrenceType = "-1";
                    }
                }

                // Each read rebuilds RecurrenceList, so the label follows the current support
                // entry. A list shorter than the slot being read makes the indexer throw
                // ArgumentOutOfRangeException.
                return _recurrenceType;
            }
        }

        /// <summary>
        /// 공휴일 음영을 처리하기 위한 데이터
        /// </summary>
        public string IsHoliday
        {
            get
            {
                return Item.IsHoliday;
            }
        }

        /// <summary>
        /// 스케쥴 시작시간
        /// </summary>
        public string StartTimeString
        {
            get
            {
                return Item.Calendar.StartTimeString;
            }
        }

        /// <summary>
        /// 스케쥴 종료시간
        /// </summary>
        public string EndTimeString
        {
            get
            {
                return Item.Calendar.EndTimeString;
            }
        }

        /// <summary>
        /// Goes through the AlarmType getter, which may write a default alarm code into
        /// Item.Calendar as a side effect.
        /// </summary>
        public string AlarmTypeString
        {
            get
            {
                return AlarmType.DisplayName;
            }
        }

        /// <summary>
        /// 스케쥴 알림 조건
        /// </summary>
        public string AlarmAlertType
        {
            get
            {
                // Returns the raw stored alarm code, from the D-Day record for D-Day items and
                // from the calendar record otherwise.
                if (Item.Type == TodayType.DDay)
                {
                    return Item.DDay.AlarmType;
                }
                else
                {
                    return Item.Calendar.AlarmType;
                }
            }
        }

        public string AlarmBeforeTargetTime
        {
            get
            {
                // An alarm code of "0" yields an empty string. Otherwise the time prints as the AM
                // or PM label plus 12-hour hh:mm, so 14:05 becomes the PM label and 02:05.
                if (Item.Type == TodayType.DDay)
                {
                    if (Item.DDay.AlarmType.Equals("0"))
                    {
                        return "";
                    }
                    else
                    {
                        return string.Format("{0} {1}", Item.DDay.AlarmBeforeTargetTime.Hour < 12 ? Res.SCH_AM : Res.SCH_PM, Item.DDay.AlarmBeforeTargetTime.ToString("hh:mm"));
                    }
                }
                else
                {
                    if (Item.Calendar.AlarmType.Equals("0"))
                    {
                        return "";
                    }
                    else
                    {
                        return string.Format("{0} {1}", Item.Calendar.AlarmBeforeTargetTime.Hour < 12 ? Res.SCH_AM : Res.SCH_PM, Item.Calendar.AlarmBeforeTargetTime.ToString("hh:mm"));
                    }
                }
            }
        }

        /// <summary>
        /// Looks the entry up on each access by comparing TypeValue, as an integer string, with
        /// Calendar.Type, so "4" matches but "04" does not. Unlike GetSupportType it has no
        /// empty-list check, so SupportDataFields needs at least one entry for the fallback.
        /// </summary>
        private SupportType SupportDataField
        {
            get
            {
                foreach (SupportDataFieldWrapper wrapper in profile.SupportDataFields)
                {
                    if (((int)wrapper.TypeValue).ToString() == Item.Calendar.Type)
                    {
                        return wrapper.SupportDataField;
                    }
                }
                return profile.SupportDataFields[0].SupportDataField;
            }
        }

        /// <summary>
        /// 스케쥴 알림 리스트
        /// </summary>
        public List<AlarmInfoData> AlarmList
        {
            get
            {
                // Mission and unscheduled items use the matching support entry's alarm options,
                // D-Day items use the profile's D-Day options, and any other Today type gets null.
                // The AlarmType accessors index this list by position.
                if (Item.Type == TodayType.Mission || Item.Type == TodayType.Unscheduled)
                {
                    return SupportDataField.AlarmInfoDatas;
                }
                else if (Item.Type == TodayType.DDay)
                {
                    return profile.SupportDDayType.AlarmInfoDatas;
                }
                return null;
            }
        }

        /// <summary>
        /// 스케쥴 알림 조건
        /// </summary>
        public AlarmInfoData AlarmType
        {
            get
            {
                // Stays None unless a branch below sets it; None skips the matching loop, so
                // AlarmList[0] is returned.
                EnumProfileAlarmTimeType profileAlarmTimeOption = EnumProfileAlarmTimeType.None;

                if (Item.Type == TodayType.DDay)
                {
                    profileAlarmTimeOption = profile.SupportDDayType.ProfileAlarmTimeType;

                    AlarmInfoData selectedType = new AlarmInfoData();

                    // Only the "Time" and "BeforeTarget" codes return from this branch; other
                    // D-Day codes fall through to the shared matching at the end.
                    if (Item.DDay.AlarmType == "Week")
                    {
                    }
                    else if (Item.DDay.AlarmType == "Day")
                    {
                    }
                    else if (Item.DDay.AlarmType == "Hour")
                    {
                    }
                    else if (Item.DDay.AlarmType == "Minute")
                    {
                    }
                    else if (Item.DDay.AlarmType == "Time" || Item.DDay.AlarmType == "BeforeTarget")
                    {
                        // Days before the target map to fixed slots: 0 to slot 1, 1 to slot 2, 3
                        // to slot 3 and 7 to slot 4. Any other value returns a new, empty
                        // AlarmInfoData.
                        if (Item.DDay.AlarmBeforeTargetValue == 0)
                        {
                            selectedType = AlarmList[1];
                        }
                        else if (Item.DDay.AlarmBeforeTargetValue == 1)
                        {
                            selectedType = AlarmList[2];
                        }
                        else if (Item.DDay.AlarmBeforeTargetValue == 3)
                        {
                            selectedType = AlarmList[3];
                        }
                        else if (Item.DDay.AlarmBeforeTargetValue == 7)
                        {
                            selectedType = AlarmList[4];
                        }

                        return selectedType;
                    }
                }
                else
                {
                    if (Item.Type == TodayType.Unscheduled)
                    {
                        AlarmInfoData selectedType1 = new AlarmInfoData();

                        // Unscheduled items use the same slots, except that a value of 0 with
                        // alarm code "0" takes slot 0. Unlisted values return an empty
                        // AlarmInfoData.
                        if (Item.Calendar.AlarmBeforeTargetValue == 0)
                        {
                            if (Item.Calendar.AlarmType.Equals("0"))
                            {
                                selectedType1 = AlarmList[0];
                            }
                            else
                            {
                                selectedType1 = AlarmList[1];
                            }
                        }
                        else if (Item.Calendar.AlarmBeforeTargetValue == 1)
                        {
                            selectedType1 = AlarmList[2];
                        }
                        else if (Item.Calendar.AlarmBeforeTargetValue == 3)
                        {
                            selectedType1 = AlarmList[3];
                        }
                        else if (Item.Calendar.AlarmBeforeTargetValue == 7)
                        {
                            selectedType1 = AlarmList[4];
                        }

                        return selectedType1;
                    }
                    else
                    {
                        // Mission calendars read the option from their support entry and event
                        // calendars from the D-Day profile; any other calendar type keeps None.
                        if (Item.Calendar.CalendarType == CalendarEnumType.Mission)
                        {
                            profileAlarmTimeOption = SupportDataField.ProfileAlarmTimeType;
                        }
                        else if (Item.Calendar.CalendarType == CalendarEnumType.Event)
                        {
                            profileAlarmTimeOption = profile.SupportDDayType.ProfileAlarmTimeType;
                        }
                    }
                }

                // Only these three options compare the stored alarm with the list; for any other
                // option the first entry is the answer.
                if (profileAlarmTimeOption == EnumProfileAlarmTimeType.All || profileAlarmTimeOption == EnumProfileAlarmTimeType.OnlydTime || profileAlarmTimeOption == EnumProfileAlarmTimeType.OnlydBeforeTarget)
                {
                    // An empty, null, "None" or "0" alarm code is replaced by the first option's
                    // Type and written back into Item.Calendar, so reading this property can
                    // change the item.
                    if (Item.Calendar.AlarmType == "" || Item.Calendar.AlarmType == null || Item.Calendar.AlarmType == "None" || Item.Calendar.AlarmType.Equals("0"))
                    {
                        Item.Calendar.AlarmType = AlarmList[0].Type;
                    }
                    foreach (var item in AlarmList)
                    {
                        // An option matches by equal Type, or, for an "OnTime" option, when its
                        // Value equals AlarmBeforeTargetValue. Reaching an OnTime entry whose
                        // Value is not numeric makes int.Parse throw.
                        if (Item.Calendar.AlarmType == item.Type || (item.Type.Equals("OnTime") && Item.Calendar.AlarmBeforeTargetValue == int.Parse(item.Value)))
                        {
                            // Under All, a numeric Value must also equal AlarmMinutes. With two
                            // options of the same Type, Values "10" and "30", and AlarmMinutes 30,
                            // the "10" one is skipped and the "30" one returned. A non-numeric
                            // Value matches on Type alone.
                            if (profileAlarmTimeOption == EnumProfileAlarmTimeType.All)
                            {
                                int minites = 0;
                                if (int.TryParse(item.Value, out minites))
                                {
                                    if (Item.Calendar.AlarmMinutes == minites)
                                    {
                                        return item;
                                    }
                                }
                                else
                                {
                                    return item;
                                }
                            }
                            else
                            {
                                return item;
                            }
                        }
                    }
                }

                // When nothing matches, or the option is not one of the three, the first entry is
                // returned.
                return AlarmList[0];
            }
            set
            {
                // The option is chosen much as in the getter, but day-calendar items use the D-Day
                // profile here and unscheduled items have no branch of their own.
                EnumProfileAlarmTimeType profileAlarmTimeOption = EnumProfileAlarmTimeType.None;

                if (Item.Type == TodayType.DDay)
                {
                    profileAlarmTimeOption = profile.SupportDDayType.ProfileAlarmTimeType;
                }
                else if (Item.Calendar.CalendarType == CalendarEnumType.Mission)
                {
                    profileAlarmTimeOption = SupportDataField.ProfileAlarmTimeType;
                }
                else if (Item.Calendar.CalendarType == CalendarEnumType.Event)
                {
                    profileAlarmTimeOption = profile.SupportDDayType.ProfileAlarmTimeType;
                }
                else if (Item.Calendar.CalendarType == CalendarEnumType.DayCalendar)
                {
                    profileAlarmTimeOption = profile.SupportDDayType.ProfileAlarmTimeType;
                }

                if (profileAlarmTimeOption == EnumProfileAlarmTimeType.All || profileAlarmTimeOption == EnumProfileAlarmTimeType.OnlydTime || profileAlarmTimeOption == EnumProfileAlarmTimeType.OnlydBeforeTarget)
                {
                    // The chosen option is found by Name. Its Type becomes Calendar.AlarmType, and
                    // under All its numeric Value also becomes AlarmMinutes.
                    foreach (var item in AlarmList)
                    {
                        if (item.Name == value.Name)
                        {
                            Item.Calendar.AlarmType = item.Type;
                            if (profileAlarmTimeOption == EnumProfileAlarmTimeType.All)
                            {
                                int minites = 0;
                                if (int.TryParse(item.Value, out minites))
                                {
                                    Item.Calendar.AlarmMinutes = minites;
                                }
                            }
                            return;
                        }
                    }
                }
                // Reached when the option is not one of the three or no entry has the given Name;
                // the alarm code is then set to null.
                Item.Calendar.AlarmType = null;
            }
        }

        public List<string> RecurrenceList
        {
            get
            {
                // The same list instance is cleared and refilled on every read, so a reference
                // kept from an earlier read changes content after later reads.
                if (_recurrenceList == null)
                    _recurrenceList = new List<string>();

                _recurrenceList.Clear();

                // Mission calendars take their choices from the matching support entry; every
                // other calendar type uses the profile's to-do recurrence choices.
                if (Item.Calendar.CalendarType == CalendarEnumType.Mission)
                {
                    foreach (string item in SupportDataField.RecurrenceTypesArray)
                    {
                        _recurrenceList.Add(item);
                    }
                }
                else
                {
                    foreach (string item in profile.SupportTodoType.RecurrenceTypesArray)
                    {
                        _recurrenceList.Add(item);
                    }
                }
                return _recurrenceList;
            }
        }
    }

    /// <summary>
    /// 일정 알림 OFF 시 숨김 처리
    /// </summary>
    public class AlarmTimeVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Collapses the element when the value's text is "0", so both the string "0" and the
        /// integer 0 hide it; any other value shows it.
        /// </summary>
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                string item = value.ToString();

                if (item == "0")
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
            catch
            {
                // A null value makes ToString throw, and that exception lands here, which also
                // hides the element.
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// ConvertBack ignores its input and returns an empty string, so the converter is only
        /// meaningful for one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
