/*
 * Turns a phone book IconType into a pack URI string for the icon image shown next to an entry in
 * the list. A value that is not an IconType, including null, gives null, and so does
 * IconType.None, so no image is shown for them. Every other enum member gets a path from its own
 * case, and any member without a case falls to the default Etc image. A string is returned, not an
 * ImageSource, so a binding to Image.Source depends on WPF turning the string into an image.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalleVex.Widget.PhoneBook.Data
{
    public class PhonebookListNumberIconConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value is Common.Data.IconType)
            {
                Common.Data.IconType iconType = (Common.Data.IconType)value;

                switch (iconType)
                {
                    case Common.Data.IconType.None:
                        return null;
                    case Common.Data.IconType.PhoneMobile:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Mobile.png";
                    case Common.Data.IconType.PhoneHome:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Home.png";
                    case Common.Data.IconType.PhoneBusiness:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Company.png";
                    case Common.Data.IconType.PhoneFax:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Fax.png";
                    case Common.Data.IconType.PhoneOther:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_EtcIcon.png";
                    case Common.Data.IconType.PhoneCar:
                        // File names do not always follow the enum names: PhoneCar shows CamTel,
                        // PhoneVoips shows PushToTalk and PhoneDirectLine shows CarPhone. To
                        // change the icon for a member, edit the path in that member's case.
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_CamTel.png";
                    case Common.Data.IconType.PhonePager:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Pager.png";
                    case Common.Data.IconType.PhoneVoips:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_PushToTalk.png";
                    case Common.Data.IconType.PhoneDirectLine:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_CarPhone.png";
                    case Common.Data.IconType.PhoneRadioMobile:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_RadioTel.png";
                    case Common.Data.IconType.InternetWORK:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Internet.png";
                    case Common.Data.IconType.EmailCommonWork:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Email.png";
                    case Common.Data.IconType.DateEventCommonBirthday:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Birthday.png";
                    case Common.Data.IconType.DateEventCommonAnniversary:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Anniversary.png";
                    case Common.Data.IconType.AddressCommonWork:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Company.png";
                    case Common.Data.IconType.AddressCommonHome:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Address.png";
                    case Common.Data.IconType.AddressCommonOther:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Etc.png";
                    // This covers members added to IconType later, so they show the Etc image
                    // rather than nothing.
                    default:
                        return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Pb_ComboBox_Icon_Etc.png";
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            // The converter works in one direction only, so a binding that writes back throws
            // here.
            throw new NotImplementedException();
        }
    }
}
