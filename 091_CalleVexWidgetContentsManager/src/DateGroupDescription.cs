/*
 * Turns a grid item's date value into a group name that a DataGridControl can group rows by. The
 * base class supplies the raw value, which is reduced to the text before its first space, parsed
 * as a DateTime and formatted by SubGroupingKey as year, year/month or year/month/day. The
 * grouping level is set through SubGroupingKey or through either SetDatePicturedSubGroup overload,
 * and it must be set before grouping runs. With None, the base value is used unchanged.
 */
using System;
using Xceed.Wpf.DataGrid;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;


namespace CalleVex.Widget.ContentsManager
{
    public class DateGroupDescription : DataGridGroupDescription
    {
        public enum EnumSubGroupingKey
        {
            Year
            , Month
            , Day
            , None
        };

        public EnumSubGroupingKey SubGroupingKey
        {
            get
            {
                return _subGroupingKey;
            }
            set
            {
                _subGroupingKey = value;
            }
        }
        /// <summary>
        /// Defaults to None, so grouping by the raw value happens until a level is chosen.
        /// </summary>
        private EnumSubGroupingKey _subGroupingKey = EnumSubGroupingKey.None;

        public DateGroupDescription() : base() { }
        public DateGroupDescription(string propertyName) : base(propertyName) { }

        public void SetDatePicturedSubGroup(string subgroupString)
        {
            // The text is matched against the localized resource strings. Text that matches none
            // of them leaves the current key unchanged rather than resetting it to None.
            if (subgroupString.Equals(Res.CMN_Year))
            {
                _subGroupingKey = EnumSubGroupingKey.Year;
            }
            else if (subgroupString.Equals(Res.CMN_Month))
            {
                _subGroupingKey = EnumSubGroupingKey.Month;
            }
            else if (subgroupString.Equals(Res.CMN_Day))
            {
                _subGroupingKey = EnumSubGroupingKey.Day;
            }
        }

        public void SetDatePicturedSubGroup(PhotoVideoFilterTypes filterTypes)
        {
            // Only Year, Month and Day map to a key. Any other filter type keeps the previous key.
            if (filterTypes == PhotoVideoFilterTypes.Year)
            {
                _subGroupingKey = EnumSubGroupingKey.Year;
            }
            else if (filterTypes == PhotoVideoFilterTypes.Month)
            {
                _subGroupingKey = EnumSubGroupingKey.Month;
            }
            else if (filterTypes == PhotoVideoFilterTypes.Day)
            {
                _subGroupingKey = EnumSubGroupingKey.Day;
            }
        }

        private DateTime ConvertStringToDateTime(string dateTimeString)
        {
            // Only the part before the first space is parsed, which drops a trailing time portion.
            // Text with no space is parsed whole.
            int found = dateTimeString.IndexOf(' ');
            if (found < 0)
            {
                found = dateTimeString.Length;
            }

            try
            {
                return DateTime.Parse(dateTimeString.Substring(0, found));
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[CTM] ConvertStringToDateTime error" + e.ToString());
            }

            // A parse failure is logged, and today's date is returned instead of an exception, so
            // the item is grouped under today.
            return System.DateTime.Today;
        }

        /// <summary>
        /// 그룹 이름
        /// </summary>
        /// <param name="item">item</param>
        /// <param name="level">그룹핑 레벨</param>
        /// <param name="cultureInfo">지역화 정보</param>
        /// <returns>그룹 이름</returns>
        public override object GroupNameFromItem(object item, int level, System.Globalization.CultureInfo cultureInfo)
        {
            object objResult = base.GroupNameFromItem(item, level, cultureInfo);
            DateTime dateTimeResult;
            try
            {
                if (objResult == null)
                {
                    // Items with no value are grouped under the localized unknown label.
                    objResult = Res.CMN_Unknown;
                }
                else
                {
                    dateTimeResult = ConvertStringToDateTime(objResult.ToString());

                    switch (SubGroupingKey)
                    {
                        case EnumSubGroupingKey.Year:
                            // The "0000" format pads the year, so year 987 becomes "0987" and
                            // names sort as text in date order.
                            objResult = dateTimeResult.Year.ToString("0000");
                            break;
                        case EnumSubGroupingKey.Month:
                            objResult = dateTimeResult.Year.ToString("0000") + "/" + dateTimeResult.Month.ToString("00");
                            break;
                        case EnumSubGroupingKey.Day:
                            objResult = dateTimeResult.Year.ToString("0000") + "/" + dateTimeResult.Month.ToString("00") + "/" + dateTimeResult.Day.ToString("00");
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure falls back to the literal "Unknown", not the localized label
                // used for null values.
                objResult = "Unknown";
                Console.WriteLine(e);
            }

            return objResult;
        }


    }
}
