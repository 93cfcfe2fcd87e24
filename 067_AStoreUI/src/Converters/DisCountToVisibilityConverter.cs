/*
 * Shows or collapses the element passed as value[0], based on three boolean flags read from the
 * InnerText of XML elements in value[1] through value[3]. It acts only when the converter
 * parameter is "ViewMyCoupon". The result is applied as a side effect on the element, and every
 * path returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Controls;
using System.Xml;

namespace AStoreUI.Converters
{
    /// <summary>
    /// 3가지 항목(true false false)의 Xml 값에 따라 화면에 보여주는 Visibility를 설정합니다.
    /// </summary>
    public class DisCountToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value[0] == DependencyProperty.UnsetValue || value[1] == null)
                return null;

            bool DiscountApplicationYN = false;
            if (value[1] == DependencyProperty.UnsetValue || value[1] == null)
                return null;
            // TryParse leaves the flag false for text it cannot parse, such as "Y"; an input that
            // is not an XmlElement throws InvalidCastException at the cast.
            bool.TryParse(((XmlElement)value[1]).InnerText, out DiscountApplicationYN);

            bool IsDiscountingNow = false;
            if (value[2] == DependencyProperty.UnsetValue || value[2] == null)
                return null;
            bool.TryParse(((XmlElement)value[2]).InnerText, out IsDiscountingNow);

            bool discountingStatus = false;
            if (value[3] == DependencyProperty.UnsetValue || value[3] == null)
                return null;
            bool.TryParse(((XmlElement)value[3]).InnerText, out discountingStatus);

            UIElement ui = value[0] as UIElement;
            string viewPage = (string)parameter;

            switch (viewPage)
            {
                // The element is visible only for the pattern true, false, false; for example,
                // flags "True", "false", "false" show it, while "True", "true", "false" collapse
                // it, since parsing ignores case.
                case "ViewMyCoupon":

                    //할인쿠폰이 적용되고 할인 쿠폰이 적용 중이지 않으며 할인 쿠폰이 발급되지 않은 경우
                    if (DiscountApplicationYN && !IsDiscountingNow && !discountingStatus)
                    {
                        if (ui != null)
                        {
                            ui.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        if (ui != null)
                        {
                            ui.Visibility = Visibility.Collapsed;
                        }
                    }

                    break;

                // Any other parameter, including null, leaves Visibility unchanged.
                default:
                    break;
            }


            return null;
        }
        
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
