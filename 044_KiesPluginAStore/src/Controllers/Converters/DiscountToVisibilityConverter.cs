/*
 * Multi-binding converter that acts only for the ViewMyCoupon parameter: it shows the element in
 * value[0] when the coupon flag is true and the bundle-package and subscription flags are both
 * false. The three flags arrive as XmlElement nodes whose InnerText is parsed as bool. Like the
 * other visibility converters here, it sets Visibility on the element directly and returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Xml;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(object[]), typeof(object))]
    public class DisCountToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            bool bViewMyCouponBtn = false;
            bool bBundlePackage = false;
            bool bSubscription = false;

            // Each input is checked just before it is used; any unset or null input returns null
            // and leaves the element as it was.
            if (value[0] == DependencyProperty.UnsetValue
                || value[0] == null)
            {
                return null;
            }
            if (value[1] == DependencyProperty.UnsetValue
                || value[1] == null)
            {
                return null;
            }
            // Text that does not parse leaves the flag false, so unreadable coupon data hides the
            // button.
            bool.TryParse(((XmlElement)value[1]).InnerText, out bViewMyCouponBtn);

            if (value[2] == DependencyProperty.UnsetValue
                || value[2] == null)
            {
                return null;
            }
            bool.TryParse(((XmlElement)value[2]).InnerText, out bBundlePackage);

            if (value[3] == DependencyProperty.UnsetValue
                || value[3] == null)
            {
                return null;
            }
            bool.TryParse(((XmlElement)value[3]).InnerText, out bSubscription);

            // The as cast means a value that is not a UIElement gives null, and then nothing
            // changes.
            UIElement BtnElement = value[0] as UIElement;
            string strParameter = (string)parameter;

            switch (strParameter)
            {
                case "ViewMyCoupon":
                    if (bViewMyCouponBtn == true && bBundlePackage == false && bSubscription == false)
                    {
                        if (BtnElement != null)
                            BtnElement.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        if (BtnElement != null)
                            BtnElement.Visibility = Visibility.Hidden;
                    }
                    break;
                // Any other parameter leaves the element untouched.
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
