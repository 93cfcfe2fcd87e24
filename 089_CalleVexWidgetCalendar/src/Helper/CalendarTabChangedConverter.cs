/*
 * Multi-value converter that turns a CalendarTab and a Visibility into a tab index, and keeps the
 * Visibility so that ConvertBack can return it alongside the index. Convert must run before
 * ConvertBack, because this converter instance holds that value between the two calls.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.Widget.Calendar.ViewModel;

namespace CalleVex.Widget.Calendar.Helper
{
    /// <summary>
    /// Calendar Item List의 Hidden을 변경하는데 사용되는 Converter
    /// </summary>
    public sealed class CalendarTabChangedConverter : IMultiValueConverter
    {
        /// <summary>
        /// Holds the last Visibility passed to Convert, and ConvertBack hands it back unchanged as
        /// the second binding value.
        /// </summary>
        public Visibility SearchResultTabResult
        {
            get;
            set;
        }
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            CalendarTab resut = (CalendarTab)values[0];
            Visibility temp = (Visibility)values[1];
            SearchResultTabResult = temp;
            // Any tab not matched by the switch below leaves the index at 0, the same as
            // SearchResult.
            int index = 0;

            if (!resut.Equals(null))
            {
                // Tabs map in order: SearchResult 0, Day 1, Week 2, Month 3, All 4, so Month gives
                // 3.
                switch (resut)
                {
                    case CalendarTab.SearchResult:
                        {
                            index = 0;
                            break;
                        }
                    case CalendarTab.Day:
                        {
                            index = 1;
                            break;
                        }
                    case CalendarTab.Week:
                        {
                            index = 2;
                            break;
                        }
                    case CalendarTab.Month:
                        {
                            index = 3;
                            break;
                        }
                    case CalendarTab.All:
                        {
                            index = 4;
                            break;
                        }
                }

            }
            return index;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            object[] temp = new object[2];
            // The incoming value must be a boxed int, or this cast throws.
            int InExr = (int)value;
            temp[0] = InExr;
            temp[1] = SearchResultTabResult;
            return temp;
        }
    }
}
