/*
 * Sets the Visibility of the element in values[0] from two fields, the download price in values[1]
 * and a second field in values[2], and always returns null. Each field counts as zero when its
 * text is "0", "0.0" or "0.00". With parameter "True" the element is visible only when both fields
 * are zero, and with "False" it is visible in every other case. Two elements bound with opposite
 * parameters therefore show exactly one of them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// XMlElemnet 元가 유효하지 않을 경우 처리.
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(Object))]
    public class MultiFreePriceVisibleConverter : IMultiValueConverter
    {
        /// <summary>
        ///  New Arrival / Featued / Top Free / Top Pay > Product List > Free 일 경우 Price 및 Buy 이미지 Visibility 처리
        ///  프로퍼티 2 - 다운로드 가격 : 0 / Not '0' (free->0, paid -> no 0)
        ///  프로퍼티 3 - 다운로드 가능 : 0 / Not '0' (free->0, paid -> no 0)
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToString(System.Object)")]
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isC = true;
            String strDownloadPrice = string.Empty;
            String strDownloadAvail = string.Empty;
            bool isFreeDownlaodN = false;
            bool isPaid = false;

            if (values[0] == System.Windows.DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == System.Windows.DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            // Convert.ToString uses the current culture. The match is literal text, so "0,00" or
            // "0.000" count as non-zero.
            strDownloadPrice = System.Convert.ToString(values[1]);

            if ((strDownloadPrice == "0") || (strDownloadPrice == "0.0") || (strDownloadPrice == "0.00"))
            {
                isFreeDownlaodN = true;
            }
            else
            {
                isFreeDownlaodN = false;
            }

            if (values[2] == System.Windows.DependencyProperty.UnsetValue || values[2] == null)
            {
                return null;
            }

            strDownloadAvail = System.Convert.ToString (values[2]);

            if ((strDownloadAvail == "0") || (strDownloadAvail == "0.0") || (strDownloadAvail == "0.00"))
            {
               // isPaid becomes true when values[2] reads as zero, and it is only ever used
               // together with the price flag below.
               isPaid = true;
            }
            else
            {
                isPaid = false;
            }

            // The hard cast throws InvalidCastException if values[0] is not a UIElement.
            System.Windows.UIElement sender = (System.Windows.UIElement)values[0];
            // bool.Parse accepts "True" or "False" in any case with surrounding whitespace. A null
            // parameter or any other text throws.
            bool checkelement = bool.Parse((string)parameter);
            //일치 하지 않는 경우
            if (checkelement == false)
            {
                // For example, price "0" with values[2] "0" gives Collapsed here and Visible under
                // "True". Price "1.99" gives Visible here.
                if ((isFreeDownlaodN && isPaid) == false)
                {
                    sender.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    sender.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            // 일치 할 경우. 
            else if(checkelement == isC)
            {
                if ((isFreeDownlaodN && isPaid) == true)
                {
                    sender.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    sender.Visibility = System.Windows.Visibility.Collapsed;
                }

            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}
