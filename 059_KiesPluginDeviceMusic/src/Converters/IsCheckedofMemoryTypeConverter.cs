/*
 * Converts between an EMemoryType value and a bool that says whether the value is the memory type
 * named by the converter parameter string. Convert returns true only when the enum member's name
 * equals the parameter text, case included. ConvertBack does the reverse: a true value gives the
 * member named by the parameter, and everything else gives null.
 */
using System;
using System.Windows.Data;
using Kies.Plugin.DeviceCommonLib;

namespace Kies.Plugin.DeviceMusic.Converters
{
    public class IsCheckedofMemoryTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        { 
            // Any value that is not an EMemoryType, null included, yields false, so the target
            // reads as unchecked.
            if (!(value is EMemoryType))
            {
                return false;
            }

            // A parameter that is not a string also yields false, so every binding must supply the
            // member name as a string parameter.
            string searchOption;
            if (parameter is string)
            {
                searchOption = ((string)parameter).ToString();
            }
            else
            {
                return false;
            }

            // Each case compares the parameter with an exact, case-sensitive match. For example,
            // value Internal_2 with parameter "Internal_2" gives true, but with "internal_2" it
            // gives false; the external members use a lowercase "e".
            switch ((EMemoryType)value)
            {
                case EMemoryType.Total:
                    if (searchOption.Equals("Total")) { return true; }
					break;
                case EMemoryType.Internal_1:
					if (searchOption.Equals("Internal_1")) { return true; }
					break;
                case EMemoryType.Internal_2:
					if (searchOption.Equals("Internal_2")) { return true; }
					break;
                case EMemoryType.Internal_3:
					if (searchOption.Equals("Internal_3")) { return true; }
					break;
                case EMemoryType.external_1:
					if (searchOption.Equals("external_1")) { return true; }
					break;
                case EMemoryType.external_2:
					if (searchOption.Equals("external_2")) { return true; }
					break;
                // Enum members not listed above never match and fall through to false.
                default:
					break;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string searchOption;
            if (parameter is string)
            {
                searchOption = parameter.ToString();
            }
            else
            {
                return null;
            }

            // Only a boxed bool equal to true with a recognised parameter returns an enum member.
            // A false or non-bool value, or an unknown parameter, returns null.
            if (searchOption.Equals("Total"))
            {
                if (value is bool && ((bool)value == true)) { return EMemoryType.Total; }
            }
            else if (searchOption.Equals("Internal_1"))
            {
                if (value is bool && ((bool)value == true)) { return EMemoryType.Internal_1; }
            }
            else if (searchOption.Equals("Internal_2"))
            {
                if (value is bool && ((bool)value == true)) { return EMemoryType.Internal_2; }
            }
            else if (searchOption.Equals("Internal_3"))
            {
                if (value is bool && ((bool)value == true)) { return EMemoryType.Internal_3; }
            }
            else if (searchOption.Equals("external_1"))
            {
                if (value is bool && ((bool)value == true)) { return EMemoryType.external_1; }
            }
            else if (searchOption.Equals("external_2"))
            {
                if (value is bool && ((bool)value == true)) { return EMemoryType.external_2; }
            }
            else
            {
                return null;
            }
            return null;
        }

    }
}
