/*
 * Maps an event-type code, bound as a string, to the localized label from
 * CommonResource.StringResource. Codes "0" through "4" and "6" each pick a resource string, while
 * "5" and any unknown code give the empty string. A non-string value, including null, gives null,
 * and ConvertBack throws NotSupportedException, so conversion is one-way.
 */
using System;
using System.Windows.Data;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// product type format string -Xml
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class EventTypeToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string eventType = string.Empty;

            // A code bound as a number or an XmlElement rather than a string is not converted and
            // yields null, so the binding must supply text.
            if (!(value is string)) 
            {
                return null;
            }

            // The match is exact, so " 1" or "01" fall to the default case.
            switch (value as string)
            {
                case "0":
                    eventType = CommonResource.StringResource.AQuavilorApps001;
                    break;
                case "1":
                    eventType = CommonResource.StringResource.EasyViewNewStr;
                    break;
                case "2":
                    eventType = CommonResource.StringResource.BundleStr;
                    break;
                case "3":
                    eventType = CommonResource.StringResource.DiscountStr;
                    break;
                case "4":
                    eventType = CommonResource.StringResource.AQuavilorApps002;
                    break;
                case "5": // for partner's voucher
                    // Code 5 produces no label, which is the same result as an unknown code.
                    eventType = "";
                    break;
				case "6":
					eventType = CommonResource.StringResource.AQuavilorApps131;
					break;
                default:
                    eventType = String.Empty;
                    break;
            }
            return eventType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
