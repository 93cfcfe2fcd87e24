/*
 * PhoneNumber holds a number string, a set of PhoneNumberType flags and an integer shortcut. The
 * constructor strips hyphens from the number when PhonebookItemHelper.CurrentLanguage is
 * ProgramLanguage.China. Parse(VCardItem) reads the number and shortcut from the item value,
 * choosing its format by VCardUtil.LoadSPBA, and takes the type flags from the parameter text
 * through GetPhoneNumberType. GetPhoneNumberToString writes a flag set back as semicolon-separated
 * tokens.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// This class represents a phone number.
    /// </summary>
    public class PhoneNumber
    {
        private PhoneNumberType _type;
        private string _number = string.Empty;
        /// <summary>
        /// -1 is the shortcut Parse passes when the value carries none.
        /// </summary>
        private int _shortCut = -1;

        /// <summary>
        /// Creates an instance of the <see cref="PhoneNumber"/> class with the provided number and the type of the number.
        /// </summary>
        /// <param name="number">The full phone number.</param>
        /// <param name="type">The type of the phone number.</param>
        public PhoneNumber(string number, PhoneNumberType type, int shortCut)
        {// for china , '-' phone number will not save.
            if (Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItemHelper.CurrentLanguage == ProgramLanguage.China &&
                number.Contains('-'))
            {                                
                // Replace with a null replacement removes every hyphen, so "12-34-56" becomes
                // "123456". The Number setter bypasses this step, so only constructed values are
                // stripped.
                _number = number.Replace("-", null);
            }
            else
            {
                _number = number;
            }
            _type = type;
            _shortCut = shortCut;
        }

        /// <summary>
        /// Gets/Sets the phone number in this instance.
        /// </summary>
        /// <value>The number.</value>
        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }

        /// <summary>
        /// Gets/Sets the type of the phone number in this instance.
        /// </summary>
        /// <value>The type.</value>
        public PhoneNumberType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Gets/Sets the shortcut of the phone number in this instance.
        /// </summary>
        /// <value>The shortcut.</value>
        public int ShortCut
        {
            get { return _shortCut; }
            set { _shortCut = value; }
        }
        #region Private methods

        /// <summary>
        /// Passes the parts straight to the constructor, so the hyphen rule still applies.
        /// </summary>
        internal static PhoneNumber Parse(string number, PhoneNumberType type, int shortCut)
        {
            return new PhoneNumber(number, type, shortCut);
        }

        internal static PhoneNumber Parse(VCardItem item)
        {
            // When LoadSPBA is set, the whole value is the number as given, without hex decoding
            // or shortcut splitting, and the shortcut is -1.
            if (VCardUtil.LoadSPBA)
            {
                return new PhoneNumber(item.Value, GetPhoneNumberType(item.ParametersString), -1);
            }
            else
            {
                // Escaped semicolons are first swapped for a placeholder so the split only breaks
                // at plain ones, then restored in the number. Example: "12\;34;5" becomes
                // "12[W]34;5", splits into "12[W]34" and "5", and yields number "12;34" with
                // shortcut 5.
                string[] array = item.Value.Replace("\\;", "[W]").Split(new char[] { ';' });
                // Line breaks are removed from the number before it is decoded by
                // VCardUtil.convertHexCode3.
                string _num = array[0].Replace("[W]", ";").Replace("\r","").Replace("\n", "");
                // A non-empty second piece must be an integer, since int.Parse throws a
                // FormatException otherwise; a missing or empty piece gives -1.
                return new PhoneNumber(VCardUtil.convertHexCode3(_num, item),
                                        GetPhoneNumberType(item.ParametersString),
                                        (array.Length >= 2 && array[1].Length > 0) ? int.Parse(array[1]) : -1);
            }
        }
        /// <summary>
        /// Appends one semicolon-terminated token per set flag in a fixed order, then removes the
        /// last semicolon. Cellular plus Preferred gives "CELL;PREF", and a set with none of these
        /// flags gives an empty string. Push-to-talk is written as PTT, the token
        /// GetPhoneNumberType reads.
        /// </summary>
        internal static string GetPhoneNumberToString(PhoneNumberType type)
        {
            StringBuilder sb = new StringBuilder();
            if ((type & PhoneNumberType.BBS) != 0) sb.Append("BBS;");
            if ((type & PhoneNumberType.Car) != 0) sb.Append("CAR;");
            if ((type & PhoneNumberType.Cellular) != 0) sb.Append("CELL;");
            if ((type & PhoneNumberType.Fax) != 0) sb.Append("FAX;");
            if ((type & PhoneNumberType.Home) != 0) sb.Append("HOME;");
            if ((type & PhoneNumberType.ISDN) != 0) sb.Append("ISDN;");
            if ((type & PhoneNumberType.Modem) != 0) sb.Append("MODEM;");
            if ((type & PhoneNumberType.Msg) != 0) sb.Append("MSG;");
            if ((type & PhoneNumberType.Pager) != 0) sb.Append("PAGER;");
            if ((type & PhoneNumberType.PCS) != 0) sb.Append("PCS;");
            if ((type & PhoneNumberType.Preferred) != 0) sb.Append("PREF;");
            if ((type & PhoneNumberType.Video) != 0) sb.Append("VIDEO;");
            if ((type & PhoneNumberType.Voice) != 0) sb.Append("VOICE;");
            if ((type & PhoneNumberType.Work) != 0) sb.Append("WORK;");
            if ((type & PhoneNumberType.INTERNET) != 0) sb.Append("INTERNET;");
            if ((type & PhoneNumberType.PUSHTOTALK) != 0) sb.Append("PTT;");
            if (sb.ToString().EndsWith(";")) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Each token is found by substring anywhere in the upper-cased text, so flags combine. The
        /// argument must not be null, because ToUpper is called on it.
        /// </summary>
        public static PhoneNumberType GetPhoneNumberType(string type)
        {
            PhoneNumberType phoneType = PhoneNumberType.NotSpecified;
            string _type = type.ToUpper();
            if (_type.Contains("PREF"))
                phoneType |= PhoneNumberType.Preferred;
            if (_type.Contains("HOME"))
                phoneType |= PhoneNumberType.Home;
            if (_type.Contains("MSG"))
                phoneType |= PhoneNumberType.Msg;
            if (_type.Contains("WORK"))
                phoneType |= PhoneNumberType.Work;
            if (_type.Contains("VOICE"))
                phoneType |= PhoneNumberType.Voice;
            if (_type.Contains("FAX"))
                phoneType |= PhoneNumberType.Fax;
            if (_type.Contains("CELL"))
                phoneType |= PhoneNumberType.Cellular;
            if (_type.Contains("VIDEO"))
                phoneType |= PhoneNumberType.Video;
            if (_type.Contains("PAGER"))
                phoneType |= PhoneNumberType.Pager;
            if (_type.Contains("BBS"))
                phoneType |= PhoneNumberType.BBS;
            if (_type.Contains("MODEM"))
                phoneType |= PhoneNumberType.Modem;
            if (_type.Contains("CAR"))
                phoneType |= PhoneNumberType.Car;
            if (_type.Contains("ISDN"))
                phoneType |= PhoneNumberType.ISDN;
            if (_type.Contains("PCS"))
                phoneType |= PhoneNumberType.PCS;
            if (_type.Contains("INTERNET"))
                phoneType |= PhoneNumberType.INTERNET;
            if (_type.Contains("PTT"))
                phoneType |= PhoneNumberType.PUSHTOTALK;
            if (_type.Contains("OTHER"))
                phoneType |= PhoneNumberType.Other;

            // Only a result that is exactly Home or exactly Work is promoted to HomeVoice or
            // WorkVoice. "HOME" alone becomes HomeVoice, while "HOME;PREF" stays Home plus
            // Preferred.
            switch (phoneType)
            {
                case PhoneNumberType.Home:
                    phoneType = PhoneNumberType.HomeVoice;
                    break;
                case PhoneNumberType.Work:
                    phoneType = PhoneNumberType.WorkVoice;
                    break;
            }

            return phoneType;
        }
        #endregion
    }
}
