/*
 * Three value converters give XAML positions, as strings, for the parts of a date or a name,
 * chosen by the shared AStoreStatic.CurrentGALSAREN value. Each ignores the bound value and reads
 * only the converter parameter. Each flips its order when that value equals "450". The order
 * therefore follows whatever CurrentGALSAREN holds at the moment a binding is evaluated.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    /// <summary>
    /// Returns the grid position of a date field as a string. When CurrentGALSAREN is "450", the order
    /// is YYYY=0, MM=1, DD=2; otherwise DD=0, MM=1, YYYY=2.
    /// </summary>
    public class CalendarConverterForKorean : IValueConverter
    {
        /// <summary>
        /// The value argument is never read; for "450" a YYYY parameter returns "0", and otherwise
        /// it returns "2".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isKt = false;
            string index = string.Empty;

            // A null GALSAREN, or a parameter that is not DD, MM or YYYY, gives an empty string.
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                // Equals is exact, so a code with extra spaces, or any other code, takes the
                // DD-first branch.
                isKt = AStoreStatic.CurrentGALSAREN.Equals("450");

                if (isKt)
                {
                    // A non-string parameter, such as a boxed number, gives an empty string even
                    // when the code is "450".
                    if (parameter is string)
                    {
                        if (parameter.ToString() == "DD")
                        {
                            index = "2";
                        }
                        else if (parameter.ToString() == "MM")
                        {
                            index = "1";
                        }
                        else if (parameter.ToString() == "YYYY")
                        {
                            index = "0";
                        }
                    }
                }
                else
                {
                    if (parameter is string)
                    {
                        if (parameter.ToString() == "DD")
                        {
                            index = "0";
                        }
                        else if (parameter.ToString() == "MM")
                        {
                            index = "1";
                        }
                        else if (parameter.ToString() == "YYYY")
                        {
                            index = "2";
                        }
                    }
                }
            }

            return index;
        }
        /// <summary>
        /// ConvertBack hands the value back unchanged; the same holds for the two converters below.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// Returns the position of a name field as a string. When CurrentGALSAREN is "450", the last name
    /// comes first (Last=0, First=1); otherwise First=0 and Last=1.
    /// </summary>
    public class NameConverterForKorean : IValueConverter
    {
        /// <summary>
        /// Example: with CurrentGALSAREN "450", parameter "First" returns "1"; with any other
        /// non-null code it returns "0".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isKt = false;
            string index = string.Empty;

            // A null GALSAREN, or a parameter other than "Last" or "First", gives an empty string.
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                // The check uses the same "450" code as the date converter, so the date and name
                // orders switch together.
                isKt = AStoreStatic.CurrentGALSAREN.Equals("450");

                if (isKt)
                {
                    if (parameter is string)
                    {
                        if (parameter.ToString() == "Last")
                        {
                            index = "0";
                        }
                        else if (parameter.ToString() == "First")
                        {
                            index = "1";
                        }
                    }
                }
                else
                {
                    if (parameter is string)
                    {
                        if (parameter.ToString() == "Last")
                        {
                            index = "1";
                        }
                        else if (parameter.ToString() == "First")
                        {
                            index = "0";
                        }
                    }
                }
            }

            return index;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// Like NameConverterForKorean but on three slots: with "450", Last is "0" and First is "2";
    /// otherwise First is "0" and Last is "2". Position "1" is never returned by this converter.
    /// </summary>
    public class FakeNameConverter : IValueConverter
    {
        /// <summary>
        /// As in the other two converters, the bound value is ignored; only the parameter and
        /// CurrentGALSAREN decide the result.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isKt = false;
            string index = string.Empty;

            // A null GALSAREN, or a parameter other than "Last" or "First", gives an empty string.
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                isKt = AStoreStatic.CurrentGALSAREN.Equals("450");

                // Only positions 0 and 2 trade places between the two branches.
                if (isKt)
                {
                    if (parameter is string)
                    {
                        if (parameter.ToString() == "Last")
                        {
                            index = "0";
                        }
                        else if (parameter.ToString() == "First")
                        {
                            index = "2";
                        }
                    }
                }
                else
                {
                    if (parameter is string)
                    {
                        if (parameter.ToString() == "Last")
                        {
                            index = "2";
                        }
                        else if (parameter.ToString() == "First")
                        {
                            index = "0";
                        }
                    }
                }
            }

            return index;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    
}
