using System;
using System.Globalization;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Conversions use KoreanLunisolarCalendar, whose month numbers run 1 to 13 in a leap year,
    /// with the leap month counted in sequence. These methods translate between that numbering and
    /// a month of 1 to 12 plus a leap flag.
    /// </summary>
    public static class SolarLunarConverter
    {
        /// <summary>
        /// 양력을 음력으로 변환한다.
        /// </summary>
        /// <param name="year">양력 년도</param>
        /// <param name="month">양력 월</param>
        /// <param name="day">양력 일자</param>
        /// <param name="isLeafMonth">윤달여부(윤달이면 ture반환)</param>
        /// <returns>계산된 음력날자</returns>
        public static DateTime SolarToLunarCalendar(int year, int month, int day, out bool isLeafMonth)
        {
            // year, month and day must form a valid solar date, or DateTime throws.
            DateTime targetDate = new DateTime(year, month, day);

            KoreanLunisolarCalendar cal = new KoreanLunisolarCalendar();

            int lunarYear = cal.GetYear(targetDate);
            int lunarMonth = cal.GetMonth(targetDate);
            int lunarDay = cal.GetDayOfMonth(targetDate);
            isLeafMonth = false;

            //마지막 month가 28 또는 29를 유발시킬수 있다. (13월 건너 뛰는 문제 해결)
            if (cal.GetMonthsInYear(lunarYear) > 12)
            {
                // GetLeapMonth gives the calendar index of the leap month, which sits right after
                // the month it repeats. Example: a leap month after month 4 gives 5. Index 5 then
                // becomes leap month 4, and index 6 becomes month 5.
                int leafmonth = cal.GetLeapMonth(lunarYear);

                if (lunarMonth == leafmonth)
                {
                    isLeafMonth = true;
                    lunarMonth--;
                }
                else if (lunarMonth > leafmonth)
                {
                    lunarMonth--;
                }
            }

            // The returned DateTime carries the lunar year, month and day in its fields. It is not
            // a solar date and does not hold the leap flag.
            DateTime retdate = new DateTime(lunarYear, lunarMonth, lunarDay);
            return retdate;
        }

        /// <summary>
        /// Same conversion, but the parts come back separately instead of packed into a DateTime.
        /// The return value equals lunarDay.
        /// </summary>
        public static int SolarToLunarCalendar(int year, int month, int day, out bool isLeafMonth, out int lunarYear, out int lunarMonth, out int lunarDay)
        {
            DateTime targetDate = new DateTime(year, month, day);

            KoreanLunisolarCalendar cal = new KoreanLunisolarCalendar();

            int tmpYear = cal.GetYear(targetDate);
            int tmpMonth = cal.GetMonth(targetDate);
            int tmpDay = cal.GetDayOfMonth(targetDate);
            isLeafMonth = false;

            //마지막 month가 28 또는 29를 유발시킬수 있다. (13월 건너 뛰는 문제 해결)
            if (cal.GetMonthsInYear(tmpYear) > 12)
            {
                int leafmonth = cal.GetLeapMonth(tmpYear);

                if (tmpMonth == leafmonth)
                {
                    isLeafMonth = true;
                    tmpMonth--;
                }
                else if (tmpMonth > leafmonth)
                {
                    tmpMonth--;
                }
            }

            lunarYear = tmpYear;
            lunarMonth = tmpMonth;
            lunarDay = tmpDay;
            
            return lunarDay;
        }



        /// <summary>
        /// 음력을 양력으로 변환한다.
        /// </summary>
        /// <param name="year">음력 년도</param>
        /// <param name="month">음력 월</param>
        /// <param name="day">음력 일자</param>
        /// <param name="isLeapMonth">윤달 여부(윤달을 표현하고 싶다면 true로 넘겨준다.)</param>
        /// <returns>계산된 양력날자</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// 2050연도까지 지원되는 음력 라이브러리에서 발생한 예외. 음력 2050년 이전인지 확인해볼것.
        /// </exception>
        public static DateTime LunarToSolarCalendar(int year, int month, int day, bool isLeapMonth)
        {
            KoreanLunisolarCalendar cal = new KoreanLunisolarCalendar();
            // KoreanLunisolarCalendar's range ends in 2050. Later years are clamped to 2050, so
            // such inputs return a 2050 date.
            int yearMax = 2050;

            // Only these bounds are checked here. Other invalid days, such as 0, are left to the
            // calendar, which throws.
            if (month < 1 || month > 12 || day > 30)
                throw new ArgumentException("존재하지 않는 날자입니다.", "day");

            //입력된 윤달인지, 전환된 윤달인지
            if (isLeapMonth)
            {
                // Try the index just after month. If the calendar marks it as the leap month, the
                // input is converted as that leap month. Otherwise the leap flag is dropped and
                // the month is mapped as an ordinary one.
                month++;
                if (!cal.IsLeapMonth(year, month))
                {
                    month--;
                    year = Math.Min(yearMax, year);
                    if (cal.GetMonthsInYear(year) > 12)
                    {
                        int leafMonth = cal.GetLeapMonth(year);
                        if (month >= leafMonth)
                            month++;
                    }
                }
            }
            else
            {
                //국제한국학 자료를 참조하면 2050년 동지가 삭이 아닌 달은 2051년 정월로 설정되어 있다.
                /*
                 * http://www.koreastudies.org/calendar/2050/
                 * 2050 年 1 月大   2050 年 2 月小   2050 年 3 月大   2050 年 4 月小
                 */
                year = Math.Min(yearMax, year);
                if (cal.GetMonthsInYear(year) > 12)
                {
                    int leafMonth = cal.GetLeapMonth(year);
                    // Ordinary months at or after the leap index shift up by one to skip it.
                    // Example: with leap index 5, month 4 stays 4 and month 5 becomes 6.
                    if (month >= leafMonth)
                        month++;
                }
            }

            // A day past the end of the month is clamped: day 30 in a 29-day month gives day 29.
            int gotDay = cal.GetDaysInMonth(year, month); //그 달의 날짜주기(29, 30)를 얻어 온다.

            DateTime beforeLuarDate = cal.ToDateTime(year, month, day > gotDay ? gotDay : day, 0, 0, 0, 0);

            return beforeLuarDate;
        }

        /// <summary>
        /// 음력을 양력으로 변환한다.
        /// </summary>
        /// <param name="year">음력 년도</param>
        /// <param name="month">음력 월</param>
        /// <param name="day">음력 일자</param>
        /// <param name="isLeap">윤달 여부(윤달을 표현하고 싶다면 true로 넘겨준다.)</param>
        /// <returns>계산된 양력날자</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// 2050연도까지 지원되는 음력 라이브러리에서 발생한 예외. 음력 2050년 이전인지 확인해볼것.
        /// </exception>
        public static DateTime LunarToSolarCalendar(int year, int month, int day, out bool isLeap)
        {
            // Unlike the overload above, the leap flag here is an output, the year is not clamped,
            // and the day is not clamped to the month length.
            isLeap = false;
            KoreanLunisolarCalendar cal = new KoreanLunisolarCalendar();

            if (month < 1 || month > 12 || day > 30)
                throw new ArgumentException("존재하지 않는 날자입니다.", "day");

            //입력된 윤달인지, 전환된 윤달인지
            if (cal.IsLeapMonth(year, month))
            {
                // When the calendar marks the month index itself as the leap month, the input
                // moves one index on and is reported as leap.
                month++;
                isLeap = true;
            }
            else if (cal.GetMonthsInYear(year) > 12)
            {
                // Months after the leap index shift by one. A month equal to the leap index was
                // handled above.
                int leafMonth = cal.GetLeapMonth(year);
                if (month > leafMonth)
                    month++;
            }

            DateTime beforeLuarDate = cal.ToDateTime(year, month, day, 0, 0, 0, 0);

            return beforeLuarDate;
        }

        /// <summary>
        /// 양력 스케쥴을 음력으로 계산하고, 원하는 년도를 리턴해준다
        /// </summary>
        public static DateTime CompositChangeSolarLunarDate(int targetYear, DateTime sourceDate)
        {
            // Finds the lunar month and day of sourceDate, then returns the solar date of that
            // lunar month and day in lunar year targetYear. Leap information from sourceDate is
            // not passed on.
            bool isLeafMonth;

            int LunarYear, LunarMonth, LunarDay;

            SolarToLunarCalendar(sourceDate.Year, sourceDate.Month, sourceDate.Day, out isLeafMonth, out LunarYear, out LunarMonth, out LunarDay);


            //2. 음력 스케쥴을 양력 스케쥴로 변환
            bool isLeap;

            DateTime tmpDate = LunarToSolarCalendar(targetYear, LunarMonth, LunarDay, out isLeap);

            return tmpDate;
        }

        /// <summary>
        ///  날짜가 음력일때 강제로 양력으로 넘겨주는 문제.
        ///  1. 기존날짜가 양력 스케쥴 > 타겟년도로 음력 계산 > 음력 계산값을 타겟년도로 양력 계산 > 계산값을 넘겨준다.
        ///  2. 기존날짜가 음력 스케쥴 > 음력일자/월으로 타겟년도 음력계산 > 타겟년도 음력계산일자/월/윤달 스케쥴으로 리턴
        /// </summary>
        public static DateTime CompositChangeSolarLunarDate(DateTime targetDate, DateTime sourceDate)
        {
            // Like the overload above, but the target lunar year comes from targetDate. The leap
            // month is kept only when both sourceDate and targetDate fall in a leap month.
            bool isLeafMonth;

            int LunarYear, LunarMonth, LunarDay;
            //1. 소스 년도를 음력으로 변경
            SolarToLunarCalendar(sourceDate.Year, sourceDate.Month, sourceDate.Day, out isLeafMonth, out LunarYear, out LunarMonth, out LunarDay);

            //2. 음력 계산을 양력으로 변경
            KoreanLunisolarCalendar cal = new KoreanLunisolarCalendar();
            int intLunarYear = cal.GetYear(targetDate);
            bool isLeap = IsLeapMonth(targetDate);

            DateTime tmpDate = LunarToSolarCalendar(intLunarYear, LunarMonth, LunarDay, isLeafMonth ? isLeap : false);

            return tmpDate;
        }

        /// <summary>
        ///  받은날자(targetDate) 에 윤달정보를 추출..
        /// </summary>
        public static bool IsLeapMonth(DateTime targetDate)
        {
            // True only when the lunar year of targetDate has 13 months and targetDate's month
            // index equals the leap index.
            KoreanLunisolarCalendar cal = new KoreanLunisolarCalendar();
            int year = cal.GetYear(targetDate);
            int nMonth = cal.GetMonth(targetDate);
            int nDay = cal.GetDayOfMonth(targetDate);
            bool isLaf = false;

            //첫번째 방법 : 마지막 month가 28 또는 29를 유발시킬수 있다. (13월 건너 뛰는 문제 해결)
            if (cal.GetMonthsInYear(year) > 12)
            {
                int leafmonth = cal.GetLeapMonth(year);

                if (nMonth == leafmonth)
                {
                    isLaf = true; //윤달이 있고 월달이 있을때만 윤달이므로 이런 분기로 돌게 됨.
                }
            }

            return isLaf;
        }
    }
}
