/*
 * Multi-binding converter that shows or hides the element in values[0] depending on whether both
 * the price in values[1] and the discount price in values[2] are zero. The parameter picks the
 * sense: "False" shows the element for a paid item, and "True" shows it only for a free one. Two
 * elements can therefore share the same inputs with opposite parameters.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(object[]), typeof(object))]
    public class MultiFreePriceVisibleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isFree = true;            
            string strPrice = string.Empty;
            string strDiscountPrice = string.Empty;
            double dbPrice = 0;
            double dbDiscountPrice = 0;
            bool bPriceFlag = false;
            bool bDiscountPrice = false;

            // Any unset or null input returns null and leaves visibility as it was; empty price
            // strings below do the same.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            if (values[2] == DependencyProperty.UnsetValue || values[2] == null)
            {
                return null;
            }

            UIElement btnElement = (UIElement)values[0];
            strPrice = System.Convert.ToString(values[1]);
            strDiscountPrice = System.Convert.ToString(values[2]);            

            if(string.IsNullOrEmpty(strPrice) || string.IsNullOrEmpty(strDiscountPrice))
            {
                return null;
            }   
            
            // Prices are read with the invariant culture and currency style, so "1,000.50" parses
            // as 1000.5. Text that fails to parse leaves 0, which counts as free.
            double.TryParse(strPrice, NumberStyles.Currency, CultureInfo.InvariantCulture, out dbPrice);
            double.TryParse(strDiscountPrice, NumberStyles.Currency, CultureInfo.InvariantCulture, out dbDiscountPrice);            
            if(dbPrice == 0)
            {
                bPriceFlag = true;
            }
            else
            {
                bPriceFlag = false;
            }
            if (dbDiscountPrice == 0)
            {
                bDiscountPrice = true;
            }
            else
            {
                bDiscountPrice = false;
            }

            // The parameter must be the text of a bool, matched case-insensitively; bool.Parse
            // throws on anything else, including a null parameter.
            bool bParameter = bool.Parse((string)parameter);
            if(bParameter == false)
            {
                if(bPriceFlag == true && bDiscountPrice == true)
                {
                    btnElement.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnElement.Visibility = Visibility.Visible;
                }                
            }
            else if(bParameter == isFree)
            {
                if(bPriceFlag == true && bDiscountPrice == true)
                {                    
                    btnElement.Visibility = Visibility.Visible;
                }
                else
                {                    
                    btnElement.Visibility = Visibility.Hidden;
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
