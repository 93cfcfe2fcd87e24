/*
 * Enables or disables the button in values[0] by matching the current target's ABI and the device
 * model against the item's target list, all compared as text. The four rules are tried in order,
 * and the first one that matches enables the button; if none matches it is disabled.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    public class DownloadButtonStatusConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unset value anywhere returns null without touching the button; null itself is
            // rejected only for values[0].
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            foreach(var value in values)
            {
                if(value == DependencyProperty.UnsetValue)
                {
                    return null;
                }
            }
            
            bool btnEnableFlag = false;
            string CurrentTarget = values[1].ToString();
            string strAbi = values[2].ToString();
            string strTarget = values[3].ToString();
            string strModel = values[4].ToString();

            // Contains with an empty string is always true, so an empty model matches any target.
            // Example: strAbi "" and strModel "" enable the button at the first rule. With
            // CurrentTarget "x86", strAbi "arm", strModel "S2" and strTarget "S2,S3", every rule
            // fails (the last on the ABI), so the button is disabled.
            if (strAbi.Equals(string.Empty) && strModel.Equals(string.Empty))
            {
                btnEnableFlag = true;
            }
            else if (strAbi.Equals(string.Empty) && strTarget.Contains(strModel))
            {
                btnEnableFlag = true;
            }
            else if (CurrentTarget.Equals(string.Empty) && strTarget.Contains(strModel))
            {
                btnEnableFlag = true;
            }
            else if (CurrentTarget.Contains(strAbi) && strTarget.Contains(strModel))
            {
                btnEnableFlag = true;
            }
            else
            {
                btnEnableFlag = false;
            }

            UIElement btnElement = (UIElement)values[0];
            btnElement.IsEnabled = btnEnableFlag;
            return null;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }    
}
