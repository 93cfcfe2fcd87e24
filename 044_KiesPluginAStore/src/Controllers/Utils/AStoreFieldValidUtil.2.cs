using System;
using System.Text.RegularExpressions;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// AStore Field Valid Util
    /// </summary>
    sealed public class AStoreFieldValidUtil
    {
        static public bool IsContainProhibitString(string str)
        {
            // Both "./" and "../" are matched by the "./" check alone.
            if (str.Contains("#")
                || str.Contains(";")
                || str.Contains("*")
                || str.Contains("{")
                || str.Contains("}")
                || str.Contains("<")
                || str.Contains(">")
                || str.Contains("&")
                || str.Contains("./")
                || str.Contains("../")
                )
            {
                return true;
            }
            return false;
        }

        static public bool IsContainEmptyChar(string str)
        {
            if (str.Contains(" "))
            {
                return true;
            }
            return false;
        }

        static public bool CheckIsAlphanumeric(string str)
        {
            foreach (char c in str)
            {
                // A character passes only as a letter or as a digit; Char.IsLower and Char.IsUpper
                // also accept non-Latin letters.
                if (!Char.IsLower(c) && !Char.IsUpper(c) && (!(Char.IsDigit(c) && Char.IsNumber(c))))
                    return false;
            }
            return true;
        }

        static public bool CheckIsAlphanumeric(char c)
        {
            if (Char.IsLower(c) || Char.IsUpper(c) || (Char.IsDigit(c) && Char.IsNumber(c)))
            {
                return true;
            }
            return false;
        }

        static public bool CheckIsNumeric(string str)
        {
            int result = 0;
            // Accepts any string that fits in an int, including a sign, so "-5" passes and numbers
            // past int range fail.
            if (int.TryParse(str, out result))
            {
                return true;
            }
            return false;
        }

        static public bool CheckEmailValidation(string email)
        {
            // Length is checked first, and the later Substring calls need at least 5 characters.
            if (email.Length < 5 || email.Length > 50)
            {
                return false;
            }

            if (!Regex.IsMatch(email, "^([\\w-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$"))
            {
                return false;
            }

            // After the pattern match, each part between '@' and '.' may hold only letters,
            // digits, '_' or '-'.
            char[] splitStr = { '@', '.' };
            string[] arrEmail = email.Split(splitStr);

            foreach (string s in arrEmail)
            {
                foreach (char ch in s)
                {
                    if (!CheckIsAlphanumeric(ch) && ch != '_' && ch != '-')
                    {
                        return false;
                    }
                }
            }

            string str1 = email.Substring(email.Length - 3);
            if (str1.Contains(".js"))
            {
                return false;
            }

            string str2 = email.Substring(email.Length - 4);
            if (str2.Contains(".gif")
                || str2.Contains(".jpg")
                || str2.Contains(".css")
                || str2.Contains(".png")
                || str2.Contains(".swf")
                || str2.Contains(".flv")
                || str2.Contains(".xml")
                || str2.Contains(".jar")
                )
            {
                return false;
            }

            string str3 = email.Substring(email.Length - 5);
            if (str3.Contains(".html"))
            {
                return false;
            }

            return true;
        }

        static public bool CheckPasswordValidation(string password)
        {
            if (password.Length < 6 || password.Length > 15)
            {
                return false;
            }
            // A password is rejected only when it is both not alphanumeric and holds a prohibited
            // string.
            if (!CheckIsAlphanumeric(password) && IsContainProhibitString(password))
            {
                return false;
            }
            return true;
        }

        static public bool CheckNameField(string name)
        {
            if (IsContainProhibitString(name))
            {
                return false;
            }
            // Beyond the shared prohibited set, names also may not hold these symbols; spaces are
            // allowed.
            if (name.Contains("!")
                || name.Contains("@")
                || name.Contains("$")
                || name.Contains("%")
                || name.Contains("^")
                )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// check to input date in edit field 
        /// </summary>
        static public bool CheckAgeLimit(string strYear, string strMonth, string strDay, int limitAge)
        {
            int userYear = 0;
            int userMonth = 0;
            int userDay = 0;

            try
            {
                // A null, empty or non-numeric part is logged and fails the check rather than
                // throwing.
                userYear = int.Parse(strYear);
                userMonth = int.Parse(strMonth);
                userDay = int.Parse(strDay);
            }
            catch
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] An exception is occured while convert string date to int date!");
                return false;
            }

            DateTime dt1 = DateTime.Now;
            // An impossible date such as February 30 makes this constructor throw, so
            // CheckBirthdayFields should pass first.
            DateTime dt2 = new DateTime(userYear, userMonth, userDay);
            // On February 29 with a limitAge that lands on a non-leap year, this constructor
            // throws.
            DateTime dtLimit = new DateTime((dt1.Year - limitAge), dt1.Month, dt1.Day);

            // Birthdays on or before the same day limitAge years ago pass, so a user turning 18
            // today passes a limit of 18.
            if (dtLimit.Subtract(dt2).Days < 0)
            {
                AStoreLogger.Error(string.Format("[AStoreFieldValidUtil] Selected birthday is age under {0}!", limitAge.ToString()));
                return false;
            }

            return true;
        }

        /// <summary>
        /// isValid Data Filter
        /// </summary>
        static public bool CheckBirthdayFields(string strYear, string strMonth, string strDay)
        {
            int userYear = 0;
            int userMonth = 0;
            int userDay = 0;

            try
            {
                userYear = int.Parse(strYear);
                userMonth = int.Parse(strMonth);
                userDay = int.Parse(strDay);
            }
            catch
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] An exception is occured while convert string date to int date!");
                return false;
            }

            // A month outside 1 to 12 or a year outside 1 to 9999 makes DaysInMonth throw, which
            // is not caught here.
            int maxDay = DateTime.DaysInMonth(userYear, userMonth);
            // A day of zero or below is not rejected here and fails later in the DateTime
            // constructor.
            if (userDay > maxDay)
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] Selected birthday is invalid!");
                return false;
            }

            TimeSpan ts = DateTime.Now.Subtract(new DateTime(userYear, userMonth, userDay));
            // Compared with the current time, so today's date still passes.
            if (ts.TotalSeconds < 0)
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] Selected birthday is the future than present!");
                return false;
            }

            return true;
        }
    }
}
