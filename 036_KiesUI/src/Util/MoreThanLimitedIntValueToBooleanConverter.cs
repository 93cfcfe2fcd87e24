/*
 * Turns a bound int into true when it exceeds a limit given as a string parameter, and into false
 * otherwise. ConvertBack throws, so only one-way bindings work.
 */
namespace Kies.UI.Util
{
    using System;
    using System.Windows.Data;
    public class MoreThanLimitedIntValueToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values is int && parameter is string)
            {
                int param = 0;
                // A non-numeric parameter or a non-int value gives false rather than an error. The
                // comparison is strict: with parameter '5', a value of 5 gives false and 6 gives
                // true.
                if (int.TryParse((string)parameter, out param))
                {
                    if ((int)values > param)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
