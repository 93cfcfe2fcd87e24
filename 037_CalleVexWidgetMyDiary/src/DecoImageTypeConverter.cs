/*
 * Maps a DecoType value and a string converter parameter to a Visibility, so several stacked
 * elements bound to the same value each show only when their tag fits. A Picture value shows only
 * the element tagged "PICTURE", an Image value only the one tagged "IMAGE", and any other value
 * shows every element whose tag is neither of those two.
 */
using System;
using CalleVex.Common.Data;
using System.Windows;
using System.Windows.Data;

namespace CalleVex.Widget.MyDiary
{
    public class DecoImageTypeConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                var resultVisibility = Visibility.Collapsed;
                DecoType decoType = (DecoType)value;
                // The parameter is compared as text, so it must be non-null; a null parameter, or
                // a value that is not a boxed DecoType, drops into the catch block.
                string decoParam = param.ToString();
                if (decoType == DecoType.Picture)
                {
                    if (decoParam.Equals("PICTURE"))
                        resultVisibility = Visibility.Visible;
                    else
                        resultVisibility = Visibility.Collapsed;
                }
                else if (decoType == DecoType.Image)
                {
                    if (decoParam.Equals("IMAGE"))
                        resultVisibility = Visibility.Visible;
                    else
                        resultVisibility = Visibility.Collapsed;
                }
                else
                {
                    // Example: for a DecoType other than Picture or Image, a parameter such as
                    // "OTHER" yields Visible while "IMAGE" yields Collapsed.
                    if (decoParam.Equals("IMAGE") || decoParam.Equals("PICTURE"))
                        resultVisibility = Visibility.Collapsed;
                    else
                        resultVisibility = Visibility.Visible;
                }
                return resultVisibility;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only one-way bindings are handled; ConvertBack returns null for any input.
        /// </summary>
        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
