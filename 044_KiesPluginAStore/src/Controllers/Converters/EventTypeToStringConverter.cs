/*
 * Maps an event-type code string to its display label from the string resources.
 */
using Kies.Plugin.AStore.Controllers.Commons;
using System;
using System.Windows.Data;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class EventTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string eventName = string.Empty;

            // Non-string values, including null, give null rather than an empty string.
            if (!(value is string))
            {
                return null;
            }

            // Codes 0, 1, 2, 3 and 6 have labels; 4, 5 and any other string give an empty label.
            // For example, "3" returns DiscountStr and "7" returns an empty string.
            switch (value as string)
            {
                case "0":
                    eventName = Models.CommonResource.StringResource.AQuavilorApps001;
                    break;
                case "1":
                    eventName = Models.CommonResource.StringResource.EasyViewNewStr;
                    break;
                case "2":
                    eventName = Models.CommonResource.StringResource.BundleStr;
                    break;
                case "3":
                    eventName = Models.CommonResource.StringResource.DiscountStr;
                    break;
                case "4":
                    eventName = "";
                    break;
                case "5":
                    eventName = "";
                    break;
                case "6":
                    eventName = Models.CommonResource.StringResource.AQuavilorApps131;
                    break;
                default:
                    eventName = "";
                    break;
            }         

            return eventName;
        }

        /// <summary>
        /// ConvertBack throws NotImplementedException, so bindings using this converter must not
        /// write back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
