using System;
using System.Globalization;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// 음력 -> 양력
    /// 양력 -> 음력
    /// 각 간으로 변환하여주는 로직
    /// </summary>
    public static class SolarLunarConverter
    {
        /// <summary>
        /// 양력 -> 음력
        /// </summary>
        /// <param name="isLeafMonth">윤달 여부</param>
        /// <returns>음력 반환</returns>
        public static DateTime SolarToLunarCalendar(int year, int month, int day, out bool isLeafMonth)
        {
            // Throws ArgumentOutOfRangeException for an invalid solar date, and also outside the
            // range KoreanLunisolarCalendar supports.
            DateTime date = new DateTime(year, month, day);

            EastAsianLunisolarCalendar objCal = new KoreanLunisolarCalendar();

            int lunarYear = objCal.GetYear(date);
            int lunarMonth = objCal.GetMonth(date);
            int lunarDay = objCal.GetDayOfMonth(date);

            isLeafMonth = false;

            // The .NET calendar counts a leap month as its own month number, so a leap year has
            // 13. Here that number is folded back to 1..12 and a leap flag. Example: if the leap
            // month index is 5 (a leap 4th month), month 5 becomes 4 with the flag set, and month
            // 6 becomes 5.
            if (objCal.GetMonthsInYear(lunarYear) > 12)
            {
                int nLeapMonth = objCal.GetLeapMonth(lunarYear);
                if (lunarMonth == nLeapMonth)
                {
                    isLeafMonth = true;
                    lunarMonth--;
                }
                else if (lunarMonth > nLeapMonth)
                {
                    lunarMonth--;
                }
            }

            // The lunar values are packed into a Gregorian DateTime only as a carrier. Lunar day
            // 30 in lunar month 2 throws, because February has no 30th day.
            DateTime returnDate = new DateTime(lunarYear, lunarMonth, lunarDay);

            return returnDate;
        }

        /// <summary>
        /// 양력 -> 음력
        /// </summary>
        /// <param name="isLeafMonth">윤달 여부</param>
        /// <returns>음력일을 반환</returns>
        public static int SolarToLunarCalendar(int year, int month, int day, out bool isLeafMonth, out int lunarYear, out int lunarMonth, out int lunarDay)
        {
            DateTime date = new DateTime(year, month, day);

            EastAsianLunisolarCalendar objCal = new KoreanLunisolarCalendar();

            int tempLunarYear = objCal.GetYear(date);
            int tempLunarMonth = objCal.GetMonth(date);
            int tempLunarDay = objCal.GetDayOfMonth(date);

            isLeafMonth = false;

            if (objCal.GetMonthsInYear(tempLunarYear) > 12)
            {
                int nLeapMonth = objCal.GetLeapMonth(tempLunarYear);
                if (tempLunarMonth == nLeapMonth)
                {
                    isLeafMonth = true;
                    tempLunarMonth--;
                }
                else if (tempLunarMonth > nLeapMonth)
                {
                    tempLunarMonth--;
                }
            }

            lunarYear = tempLunarYear;
            lunarMonth = tempLunarMonth;
            lunarDay = tempLunarDay;

            return lunarDay;
        }

        /// <summary>
        /// 음력 -> 양력 
        /// </summary>
        /// <exception cref="System.ArgumentException">존재하지 않는 날자입니다.</exception>
        public static DateTime LunarToSolarCalendar(int year, int month, int day, bool isLeapMonth)
        {
            EastAsianLunisolarCalendar objCal = new KoreanLunisolarCalendar();
            // Checks only the basic ranges. Day 30 in a 29-day lunar month still reaches
            // ToDateTime and throws there.
            if (month < 1 || 12 < month || 30 < day)
            {
                throw new System.ArgumentException("존재하지 않는 날자입니다.", "day");
            }
            
            if (isLeapMonth)
            {
                // The leap month comes right after the ordinary month of the same number in the
                // .NET numbering, so month+1 is tried. If that is not a leap month, the request is
                // treated as a regular month.
                month++;
                if (false == objCal.IsLeapMonth(year, month))
                {
                    month--;
                    // The year is capped at 2050 only for the leap-month lookup. ToDateTime still
                    // gets the original year, so a year past 2050 is shifted using 2050's leap
                    // layout.
                    year = Math.Min(2050, year);
                    if (objCal.GetMonthsInYear(year) > 12)
                    {
                        int nLeapMonth = objCal.GetLeapMonth(year);
                        // Uses >= here, while the out-isLeap overload below uses >. With a leap
                        // index of 5, regular month 4 becomes 5, which is the leap month's own
                        // index.
                        if (month >= nLeapMonth)
                        {
                            month++;
                        }
                    }
                }
            }
            else
            {
                year = Math.Min(2050, year);
                if (objCal.GetMonthsInYear(year) > 12)
                {
                    int nLeapMonth = objCal.GetLeapMonth(year);
                    if (month >= nLeapMonth)
                    {
                        month++;
                    }
                }
            }
            // Month 13 is passed through, so the last regular month of a leap year maps to
            // itself.
            DateTime date = objCal.ToDateTime(year, month, day, 0, 0, 0, 0);

            return date;
        }

        /// <summary>
        /// 음력 -> 양력
        /// </summary>
        /// <param name="year">음력년</param>
        /// <param name="month">음력월</param>
        /// <param name="day">음력일</param>
        public static DateTime LunarToSolarCalendar(int year, int month, int day, out bool isLeap)
        {
            isLeap = false;
            EastAsianLunisolarCalendar objCal = new KoreanLunisolarCalendar();
            if (month < 1 || 12 < month || 30 < day)
            {
                throw new System.ArgumentException("존재하지 않는 날자입니다.", "day");
            }
            
            // Treats month as the raw .NET month number when checking for a leap month, and sets
            // isLeap on that basis.
            if (objCal.IsLeapMonth(year, month))
            {
                month++;
                isLeap = true;
            }
            else if (objCal.GetMonthsInYear(year) > 12)
            {
                int nLeapMonth = objCal.GetLeapMonth(year);
                if (month > nLeapMonth)
                {
                    month++;
                }
            }
            
            DateTime date = objCal.ToDateTime(year, month, day, 0, 0, 0, 0);

            return date;
        }

        /// <summary>
        /// 복합 변환 양력(sourceDate) -> 음력 -> 양력(targetDate)
        /// 예. A 날자는 양력이고, N 날자는 음력일때 N+5 가 양력으로 계산되길 원한다. ==> 이때 이 함수를 사용
        /// </summary>
        /// <param name="targetYear">
        /// 변환해줘야 할 Target 날자(볌위 0001~9999년) 을 형변환 하지 않고, 연도 계산 만해줌 ( 달,일은 그대로 사용 )
        /// 예. N 날자에 5 을 더하기후 N+5 에 연도는 그대로 사용함- DateTime.AddDate() 함수 지원용
        /// </param>
        /// <param name="sourceDate">양력값</param>
        public static DateTime CompositChangeSolarLunarDate(int targetYear, DateTime sourceDate)
        {
            bool isLeafMonth = false;
            int lunarYear;
            int lunarMonth;
            int lunarDay;
            // source 날자를 음력으로 변환
            SolarToLunarCalendar(sourceDate.Year, sourceDate.Month, sourceDate.Day, out isLeafMonth, out lunarYear, out lunarMonth, out lunarDay);

            bool isPrevLeapMonth;
            // 바로 양력을 구한다
            DateTime retDate = LunarToSolarCalendar(targetYear, lunarMonth, lunarDay, out isPrevLeapMonth);

            return retDate;
        }

        /// <summary>
        /// 복합 변환 양력(sourceDate) -> 음력 -> 양력(targetDate)
        /// </summary>
        /// <param name="targetDate">
        /// 음력값이 어떤년도, 월 인지 알려줌 ( 월이 윤달인지 아닌지 값 넣어주면 됨)
        /// </param>
        /// <param name="sourceDate">양력값</param>
        public static DateTime CompositChangeSolarLunarDate(DateTime targetDate, DateTime sourceDate)
        {
            bool isLeafMonth = false;
            int lunarYear;
            int lunarMonth;
            int lunarDay;
            // source 날자를 음력으로 변환
            SolarToLunarCalendar(sourceDate.Year, sourceDate.Month, sourceDate.Day, out isLeafMonth, out lunarYear, out lunarMonth, out lunarDay);

            bool isPrevLeapMonth = SolarLunarConverter.IsLeapMonth(targetDate);
            // A leap month is requested only when the source date itself fell in a leap month and
            // targetDate does too.
            DateTime retDate = LunarToSolarCalendar(targetDate.Year, lunarMonth, lunarDay, (isLeafMonth == false ? false : isPrevLeapMonth));

            return retDate;
        }

        /// <summary>
        /// 입력하는 날자에 윤달인지 여부를 확인 
        /// </summary>
        /// <param name="targetDate">대상 날자</param>
        /// <returns>윤달인지 유무</returns>
        public static bool IsLeapMonth(DateTime targetDate)
        {
            // Uses the same 13-month numbering as the converters: true only when targetDate falls
            // in the leap month of its lunar year.
            EastAsianLunisolarCalendar objCal = new KoreanLunisolarCalendar();

            int lunarYear = objCal.GetYear(targetDate);
            int lunarMonth = objCal.GetMonth(targetDate);
            int lunarDay = objCal.GetDayOfMonth(targetDate);

            bool isPrevLeafMonth = false;

            if (objCal.GetMonthsInYear(lunarYear) > 12)
            {
                int nLeapMonth = objCal.GetLeapMonth(lunarYear);
                if (lunarMonth == nLeapMonth)
                {
                    isPrevLeafMonth = true;
                }
            }

            return isPrevLeafMonth;
        }
    }
}
