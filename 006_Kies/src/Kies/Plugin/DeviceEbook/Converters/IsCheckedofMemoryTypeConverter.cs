/*
 * Converter for WPF bindings that turns an EMemoryType value into a bool: true only when the
 * binding's string parameter names that same memory type. Each of several checkable controls can
 * bind to one memory-type property with its own parameter, and only the matching one reads as
 * checked. ConvertBack reverses this: a true bool with a known parameter yields that parameter's
 * enum value, and anything else yields null. Parameter matching uses case-sensitive string.Equals,
 * so "Total" and "Internal_1" to "Internal_3" are capitalised while "external_1" and "external_2"
 * are lower case, and "External_1" matches nothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Kies.Plugin.DeviceCommonLib;

namespace Kies.Plugin.DeviceEbook.Converters
{
   public class IsCheckedofMemoryTypeConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-EMemoryType value reaches the final else and gives false, so the bound
            // control shows unchecked rather than failing.
            if (value!=null &&  value is EMemoryType)
            {
                string param;

                if (parameter != null && parameter is String)
                {
                    param = parameter.ToString();
                }
                else
                {
                    return false;
                }

                EMemoryType temp = (EMemoryType)value;

                // For example, EMT_INTERNAL_2 with parameter "Internal_2" returns true, while the
                // same value with "Total" returns false; enum members without a case fall to
                // default and give false.
                switch (temp)
                {
                    case EMemoryType.EMT_TOTAL:
                        if (param.Equals("Total"))
                            return true;
                        else
                            return false;

                    case EMemoryType.EMT_INTERNAL_1:
                        if (param.Equals("Internal_1"))
                            return true;
                        else
                            return false;

                    case EMemoryType.EMT_INTERNAL_2:
                        if (param.Equals("Internal_2"))
                            return true;
                        else
                            return false;

                    case EMemoryType.EMT_INTERNAL_3:
                        if (param.Equals("Internal_3"))
                            return true;
                        else
                            return false;

                    case EMemoryType.EMT_EXTERNAL_1:
                        if (param.Equals("external_1"))
                            return true;
                        else
                            return false;

                    case EMemoryType.EMT_EXTERNAL_2:
                        if (param.Equals("external_2"))
                            return true;
                        else
                            return false;

                    default:
                        return false;
                }
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String param;

            if (parameter != null && parameter is string)
            {
                param = parameter.ToString();
            }
            else
            {
                return null;
            }

            // Only a boxed bool that is true produces an enum value; false, null or a non-bool
            // value falls out of its branch to the final return null, as does an unrecognised
            // parameter.
            if (param.Equals("Total"))
            {
                if (value != null)
                {
                    if (value is bool && (bool)value)
                        return EMemoryType.EMT_TOTAL;
                }
            }
            else if (param.Equals("Internal_1"))
            {
                if (value != null)
                {
                    if (value is bool && (bool)value)
                        return EMemoryType.EMT_INTERNAL_1;
                }
            }
            else if (param.Equals("Internal_2"))
            {
                if (value != null)
                {
                    if (value is bool && (bool)value)
                        return EMemoryType.EMT_INTERNAL_2;
                }
            }
            else if (param.Equals("Internal_3"))
            {
                if (value != null)
                {
                    if (value is bool && (bool)value)
                        return EMemoryType.EMT_INTERNAL_3;
                }
            }
            else if (param.Equals("external_1"))
            {
                if (value != null)
                {
                    if (value is bool && (bool)value)
                        return EMemoryType.EMT_EXTERNAL_1;
                }
            }
            else if (param.Equals("external_2"))
            {
                if (value != null)
                {
                    if (value is bool && (bool)value)
                        return EMemoryType.EMT_EXTERNAL_2;
                }
            }
            else
            {
                return null;
            }

            return null;
        }
    }
}
