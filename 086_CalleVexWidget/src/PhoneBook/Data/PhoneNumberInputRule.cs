/*
 * Checks a phone number typed in WPF, one character at a time, and stops at the first character
 * that breaks a rule. Each character must pass PhonebookItem.CheckValidTelChars against the
 * allowed set, a '+' may stand only at the start, and 'P' and 'w' are rejected. The static
 * DialChar holds the allowed set and is shared by every instance.
 */
using System.Globalization;
using System.Windows.Controls;

namespace CalleVex.Widget.PhoneBook.Data
{
    public class PhoneNumberInputRule : ValidationRule
    {
        public static string DialChar { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null value fails here too, because the is test is false for null.
            if (!(value is string))
            {
                return new ValidationResult(false, "Value is not string.");
            }


            // When DialChar is null or empty, the default set from PhonebookItem is used.
            string validMsg = !string.IsNullOrEmpty(DialChar) ? DialChar : Common.Data.PhonebookItem.DefaultValidTelChars;

            int cnt = 0;

            var tstr = value as string;

            foreach (var tchar in tstr)
            {
                ValidationResult msg;

                // cnt is the index of the current character. So "+12" passes, but "1+2" fails at
                // index 1.
                if (cnt != 0 && tchar == '+')
                {
                    msg = new ValidationResult(false, "'+' only allowed to first position.");
                    return msg;
                }

                if (Common.Data.PhonebookItem.CheckValidTelChars(validMsg, false, System.Windows.Input.Key.A, tchar))
                {
                    // 'P' and 'w' are rejected even when the allowed set contains them.
                    if (tchar == 'P' || tchar == 'w')
                    {
                        msg = new ValidationResult(false, tchar + " is not allowed character.");
                        return msg;
                    }
                }
                else
                {
                    msg = new ValidationResult(false, tchar + " is not allowed character.");
                    return msg;
                }

                cnt++;
            }

            // An empty string skips the loop and is valid.
            return ValidationResult.ValidResult;
        }
    }
}
