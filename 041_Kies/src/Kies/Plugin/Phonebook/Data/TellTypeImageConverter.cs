/*
 * Maps a phone-number type name to a pack URI of a contact-type icon in the Kies.Theme assembly,
 * for use as a WPF binding converter. Convert takes the bound value's string form and sorts the
 * type names into four icons: mobile, fax, office and home. ConvertBack throws, so the conversion
 * works in one direction.
 */
using System;
using System.Windows.Data;
using Phonebook.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using System.ComponentModel;
namespace Kies.Plugin.Phonebook.Data
{
    public class TellTypeImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Uri imageSrc = null;

            if (value != null)
            {
                // Matching uses the value's ToString result, so a string and an enum member with
                // the same name give the same icon; the comparison is exact and case-sensitive.
                switch (value.ToString())
                {
                    case "Mobile":
                    case "MobilePrivate":
                    case "MobileBusiness":
                        imageSrc = new Uri("pack://application:,,,/Kies.Theme;Component/Images/Contact/iconContactTypeCellPhone.png");
                        break;


                    case "Fax":
                    case "FaxPrivate":
                    case "FaxBusiness":
                        imageSrc = new Uri("pack://application:,,,/Kies.Theme;Component/Images/Contact/iconContactTypeFax.png");
                        break;

                    case "Company":
                    case "CompanyMain":
                    case "LandlineBusiness":
                    case "LandlineBusiness2":
                        imageSrc = new Uri("pack://application:,,,/Kies.Theme;Component/Images/Contact/iconContactTypeOffice.png");
                        break;

                    case "LandlinePrivate":
                    case "LandlinePrivate2":
                        imageSrc = new Uri("pack://application:,,,/Kies.Theme;Component/Images/Contact/iconContactTypeHome.png");
                        break;

                }
            }

            // Stays null when the value is null or its name matches no case; for example, "Pager"
            // or "mobile" returns null.
            return imageSrc;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Turning an icon back into a type name is not supported, so a binding that writes
            // back to its source raises this exception.
            throw new NotImplementedException();
        }
    }
}
