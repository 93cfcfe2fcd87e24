/*
 * Joins the bound values into one key=value string. Even-index values are keys and odd-index
 * values are their values, with pairs separated by ㆆ. A string parameter adds a leading pageFlag
 * pair.
 */
using System;
using System.Text;
using System.Windows.Data;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// Binding 된 모든 값을 Key = Value 의 형태로 만들어 줌.
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(String))]
    public class MakeParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            StringBuilder builder = new StringBuilder();
            string pageFlag = parameter as string;
            if (pageFlag != null)
            {
                builder.AppendFormat("pageFlag={0}ㆆ", pageFlag);
            }
            for (int i = 0; i < values.Length; i++)
            {
                // For example, values ["id","7","type","app"] with parameter "main" give
                // "pageFlag=mainㆆid=7ㆆtype=app". With an odd count such as ["a","1","b"] the
                // result is "a=1ㆆb=".
                if (i % 2 == 0)
                {
                    builder.AppendFormat("{0}=", values[i]);
                }
                else if ((i) == values.Length - 1)
                {
                    // Only an odd-index value that is also the last value is written without the
                    // trailing separator.
                    builder.AppendFormat("{0}", values[i]);
                }
                else
                {
                    builder.AppendFormat("{0}ㆆ", values[i]);
                }
            }

            return builder.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
