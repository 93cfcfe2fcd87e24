/*
 * Chooses the visibility of one of three elements, picked by the converter parameter, from two
 * bound booleans: whether the connection is complete and whether work is in progress. Convert
 * reads values[0] as the complete flag and values[1] as the busy flag, then branches on the
 * parameter name. Any parameter or value it cannot read yields Collapsed. Only one-way bindings
 * work, since ConvertBack throws.
 */
namespace Kies.UI.Util
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    public class CompletePlugInToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isCompleteConnect = false;
            bool isBusy = false;
            string currentElement = "";

            // Both values must already be booleans and the parameter a string, or the element
            // collapses; this also covers null or unset values while the binding is being set up.
            // The values array needs at least two entries.
            if (parameter is string && values[0] is bool && values[1] is bool)
            {
                currentElement = (string)parameter;
                isCompleteConnect = (bool)values[0];
                isBusy = (bool)values[1];
            }
            else
                return Visibility.Collapsed;

            // 'Load' shows only while busy and not complete, and 'LoadDevice' is its opposite
            // while not complete, so exactly one of the two is visible before completion. Once
            // complete, both collapse and 'Complete' shows. Example: complete=false, busy=true
            // gives Load Visible, LoadDevice Collapsed, Complete Collapsed.
            if (currentElement.Equals("Load"))
            {
                if (isCompleteConnect)
                {
                    // Load
                    return Visibility.Collapsed;
                }
                else
                {
                    // Default
                    if (!isBusy)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                        return Visibility.Visible;
                }
            }
            else if (currentElement.Equals("LoadDevice"))
            {
                if (isCompleteConnect)
                {
                    // Load
                    return Visibility.Collapsed;
                }
                else
                {
                    // Default
                    if (!isBusy)
                    {
                        return Visibility.Visible;
                    }
                    else
                        return Visibility.Collapsed;
                }
            }
            // Complete
            else if (currentElement.Equals("Complete"))
            {
                if (isCompleteConnect)
                {
                    // Load
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            else
                return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
