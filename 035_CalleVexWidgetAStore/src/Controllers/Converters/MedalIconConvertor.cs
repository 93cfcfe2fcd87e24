/*
 * Turns a seller's medal level, read from a string, XmlElement or XmlAttribute, into a BitmapImage
 * of the matching icon path from CommonResource.StoreCommon. Levels gold, silver, bronze and
 * partner match in any letter case. Any other level yields null, and values of other types are
 * returned as they are.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Xml;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class MedalIconConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String strParam = String.Empty;
            string returnIcon = string.Empty;

            // Null fails all three type tests and is returned unchanged.
            if (!(value is String || value is XmlElement || value is XmlAttribute))
                return value;

            if (value is XmlAttribute)
                strParam = (value as XmlAttribute).InnerText;
            else if (value is XmlElement)
                strParam = (value as XmlElement).InnerText;
            else 
                strParam = (value as String);

            // Lowercasing lets "Gold" and "GOLD" match the same case.
            switch (strParam.ToLower())
            {
                case "gold":
                    returnIcon = CommonResource.StoreCommon.SellerMedalIconGold;
                    break;
                case "silver":
                    returnIcon = CommonResource.StoreCommon.SellerMedalIconSilver;
                    break;
                case "bronze":
                    returnIcon = CommonResource.StoreCommon.SellerMedalIconBronze;
                    break;
                case "partner":
                    returnIcon = CommonResource.StoreCommon.SellerMedalIconPartner;
                    break;
                default:
                    returnIcon = "";
                    break;
            }

            // An empty icon path in the resource also leads to null, the same result as an unknown
            // level.
            if (!String.IsNullOrEmpty(returnIcon))
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
                // IgnoreColorProfile makes decoding skip any color profile embedded in the icon.
                bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                // RelativeOrAbsolute accepts both relative and full URIs. An ill-formed path
                // throws UriFormatException here.
                bitmap.UriSource = new Uri(returnIcon, UriKind.RelativeOrAbsolute);
                // The properties above must be set between BeginInit and EndInit for the image to
                // load with them.
                bitmap.EndInit();
                return bitmap;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
