/*
 * Builds one query-like string from the converter parameter and from alternating key and value
 * bindings, joining the pairs with the ㆆ separator.
 */
using System;
using System.Globalization;
using System.Text;

using System.Windows.Data;
using System.Windows;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(object[]), typeof(string))]
    public class MakeParameterConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            StringBuilder returnValue = new StringBuilder();
            string pageComparer = parameter as string;

            // 페이지 구분 flag build
            if (pageComparer != null)
            {
                // Example: parameter "main" with values "id","5","page","2" gives
                // "pageFlag=mainㆆid=5ㆆpage=2".
                returnValue.AppendFormat("pageFlag={0}ㆆ", pageComparer);
            }

            // 나머지 파라미터, 
            for (int i = 0; i < values.Length; i++)
            {
                // Even indexes are keys and odd indexes are values. With an odd count the last key
                // is left as "key=" with nothing after it. With no values at all the string ends
                // in the separator written after pageFlag.
                if (i % 2 == 0) // 이름 (key)
                {
                    returnValue.AppendFormat("{0}=", values[i]);
                }
                else
                {
                    // 맨 마지막으로 한방에 끊기.
                    if (i == values.Length - 1)
                    {
                        returnValue.AppendFormat("{0}", values[i]);
                    }
                    else
                    {
                        returnValue.AppendFormat("{0}ㆆ", values[i]);
                    }
                }
            }
            return returnValue.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The conversion is one-way, and ConvertBack always throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
