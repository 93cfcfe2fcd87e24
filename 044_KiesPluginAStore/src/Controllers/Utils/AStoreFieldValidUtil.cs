/*
 * Validates and cleans user-entered form fields as static checks that return true when a value is
 * acceptable. The string checks look for fixed sets of characters. The email and password checks
 * stack length, pattern, character and blocklist tests and return false at the first one that
 * fails. The two date checks parse year, month and day strings and log through AStoreLogger before
 * returning false. The email check reuses the single-character alphanumeric test and the name
 * check reuses IsContainProhibitString; no other state is shared.
 */
namespace Kies.Plugin.AStore.Controllers.Utils
{
    using System;
    using System.Text.RegularExpressions;

    public sealed partial class AStoreFieldValidUtil
    {
        /// <summary>
        /// True when the text holds any of the listed characters or the path pieces "./" or "../";
        /// matching is ordinal, and a null argument throws because Contains is called on it.
        /// </summary>
        public static bool IsContainProhibitString(string str)
        {
            if (str.Contains("#") || str.Contains(";") || str.Contains("*") || str.Contains("{") || str.Contains("}") || str.Contains("<") || str.Contains(">") || str.Contains("&") || str.Contains("./") || str.Contains("../") )
            {
                return true;
            }
            return false;
        }

        public static string EncodeContainProhibitString(string inputStr)
        {
            // Null or empty input skips every test and yields an empty string.
            string retStr = string.Empty;

            if (!string.IsNullOrEmpty(inputStr))
            {
                if (inputStr.Contains("#") || inputStr.Contains("~") || inputStr.Contains("!") || inputStr.Contains("@") || inputStr.Contains("#") || inputStr.Contains("$") || inputStr.Contains("%") || inputStr.Contains("^") || inputStr.Contains("&") || inputStr.Contains("*") || inputStr.Contains("(") || inputStr.Contains(")") || inputStr.Contains("_") || inputStr.Contains("+") || inputStr.Contains("=") || inputStr.Contains("|") || inputStr.Contains("{") || inputStr.Contains("}") || inputStr.Contains("[") || inputStr.Contains("]") || inputStr.Contains(":") || inputStr.Contains(";") || inputStr.Contains(";") || inputStr.Contains("<") || inputStr.Contains(">") || inputStr.Contains("?") || inputStr.Contains("./") || inputStr.Contains("../") )
                {
                    // The bracket expression matches one character at a time, so "./../" inside it
                    // adds only '.' and '/'. Each matched character becomes one space, e.g.
                    // "a!b(c)" becomes "a b c ", and characters outside the class are kept as they
                    // are.
                    retStr = Regex.Replace(inputStr, "[!@#$%^*()<>?;~+=|:*{}<>&./../]{1}", " ");
                }
                else
                {
                    retStr = inputStr;
                }
            }

            return retStr;
        }

        /// <summary>
        /// Each character must be a cased letter or a character that is both a decimal digit and a
        /// number; an empty string returns true.
        /// </summary>
        public static bool CheckIsAlphanumeric(string str)
        {
            foreach (char c in str)
            {
                if (!Char.IsLower(c) && !Char.IsUpper(c))
                {
                    if (!Char.IsDigit(c) || !Char.IsNumber(c))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static bool CheckIsAlphanumeric(char c)
        {
            if((Char.IsLower(c) || Char.IsUpper(c)) || (Char.IsDigit(c) && Char.IsNumber(c)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts what int.TryParse accepts, an optional sign and surrounding white space within
        /// the Int32 range, so "-12" passes while "3.5", "", null and "9999999999" fail.
        /// </summary>
        public static bool CheckIsNumeric(string str)
        {
            int result;
            if (int.TryParse(str, out result))
            {
                return true;
            }

            return false;
        }

        public static bool CheckEmailValidation(string email) 
        {
            // The 5 to 50 length window also ensures the Substring calls at the end never start
            // below index zero.
            if (email.Length < 5 || email.Length > 50)
                return false;

            if (!Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"))
                return false;


            // Splitting on '@' and '.' leaves the labels between separators, and each label may
            // hold only letters, digits, '_' and '-'.
            char[] CHAR_1 = {'@', '.'};
            String[] labels = email.Split(CHAR_1);

            foreach (string temp in labels)
            {
                string tempStr = temp;
                for (int i = 0; i < tempStr.Length; i++)
                {
                    char c = tempStr[i];
                    if ((!CheckIsAlphanumeric(c)) && (c != '_') && (c != '-'))
                        return false;
                }
            }

            String[] reservedWords = {"quavilor", "quavilorapps", "administrator", "admin", "supervisor"};
            String[] emailParts = email.Split('@');


            // Contains is ordinal, so the match is case-sensitive and applies only to the part
            // before the first '@'.
            for (int i = 0; i < reservedWords.Length; i++) 
            {
                if (emailParts[0].Contains(reservedWords[i]))
                    return false;
            }

            String lastThreeChars = email.Substring(email.Length - 3);
            if (lastThreeChars.Contains(".js"))
                return false;

            String lastFourChars = email.Substring(email.Length - 4);
            if (lastFourChars.Contains(".gif") || lastFourChars.Contains(".jpg") || lastFourChars.Contains(".css") || lastFourChars.Contains(".png") || lastFourChars.Contains(".swf") || lastFourChars.Contains(".flv") || lastFourChars.Contains(".xml") || lastFourChars.Contains(".jar")) 
            {
                return false;
            }

            String lastFiveChars = email.Substring(email.Length - 5);
            if (lastFiveChars.Contains(".html"))
                return false;

            return true;
        }

        public static bool CheckPasswordValidation(string password)
        {
            string seqKey = "abcdefghijklmnopqrstuvwxyz";
            string rseqKey = "zyxwvutsrqponmlkjihgfedcba";
            string snumKey = "01234567890";
            string rsnumKey = "09876543210";

            int passwordLength = password.Length;
            // The lowercased copy serves only the repeated-character test, while the sequence
            // tests read the original password, so they catch "abcd" but not "ABCD".
            string lowercasePassword = password.ToLowerInvariant();

            if (passwordLength < 6 || passwordLength > 15 ) return false; // 패스워드의 길이 체크
            if (password.Contains("&") || password.Contains("=") ) return false; // 금지문자열 체크

            // i stops at length minus four, so every four-character window is tested; for "ab7890"
            // the window "7890" lies inside snumKey, whose trailing 0 wraps the digits, and the
            // password fails.
            for (int i = 0; i < passwordLength - 3; i++)
            {
                if (lowercasePassword[i] == lowercasePassword[i + 1] && lowercasePassword[i + 1] == lowercasePassword[i + 2] && lowercasePassword[i + 2] == lowercasePassword[i + 3]) return false;  // 동일 문자 4개 이상 연속조합 확인
                if (seqKey.Contains(password.Substring(i, 4))) return false; // abcd 연속 키 확인
                if (rseqKey.Contains(password.Substring(i, 4))) return false; // dcba 연속 키 확인
                if (snumKey.Contains(password.Substring(i, 4))) return false; // 0123 연속 키 확인
                if (rsnumKey.Contains(password.Substring(i, 4))) return false; // 3210 연속 키 확인
            }

            return true;
        }

        /// <summary>
        /// Rejects everything IsContainProhibitString rejects plus '!', '@', '$', '%' and '^';
        /// spaces, digits and other characters are allowed.
        /// </summary>
        public static bool CheckNameField(string name)
        {
            if (IsContainProhibitString(name) ) return false;
            if ( name.Contains("!") || name.Contains("@") || name.Contains("$") || name.Contains("%") || name.Contains("^") ) return false;

            return true;
        }
        public static bool CheckAgeLimit(string strYear, string strMonth, string strDay, int limitAge)
        {
            int intYear = 0;
            int intMonth = 0;
            int intDay = 0;

            // A failed int.Parse on any of the three parts is logged and reported as false instead
            // of propagating.
            try
            {
                intYear = int.Parse(strYear);
                intMonth = int.Parse(strMonth);
                intDay = int.Parse(strDay);
            }
            catch
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] An exception is occured while convert string date to int date!");
                return false;
            }

            DateTime currentDt = DateTime.Now;
            DateTime selectDt = new DateTime(intYear, intMonth, intDay);
            DateTime targetDt = new DateTime(2000, 1, 1);

            // On 29 February the target moves to 28 February, because the year limitAge years back
            // may not be a leap year, and the DateTime constructor rejects a 29th in such a year.
            if (currentDt.Month == 2 && currentDt.Day == 29)
            {
                targetDt = new DateTime(currentDt.Year - limitAge, 2, 28);
            }
            else
            {
                targetDt = new DateTime(currentDt.Year - limitAge, currentDt.Month, currentDt.Day);
            }
            
            // The target is today's date limitAge years back at midnight. With limitAge 14, a
            // birthday exactly fourteen years before today gives 0 days and passes, while one a
            // day later gives -1 and fails as under age.
            if (targetDt.Subtract(selectDt).Days < 0)
            {
                AStoreLogger.Error(string.Format("[AStoreFieldValidUtil] Selected birthday is age under {0}!", limitAge.ToString()));
                return false;
            }

            return true;
        }

        public static bool CheckBirthdayFields(string strYear, string strMonth, string strDay)
        {
            int intYear = 0;
            int intMonth = 0;
            int intDay = 0;

            try
            {
                intYear = int.Parse(strYear);
                intMonth = int.Parse(strMonth);
                intDay = int.Parse(strDay);
            }
            catch
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] An exception is occured while convert string date to int date!");
                return false;
            }

            // DaysInMonth accounts for leap years, so day 29 of month 2 passes only in a leap
            // year.
            int daysInMonth = DateTime.DaysInMonth(intYear, intMonth);

            if (intDay > daysInMonth)
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] Selected birthday is invalid!");
                return false;
            }

            // The birthday is midnight of its day while Now includes the time of day, so a
            // birthday of today gives a non-negative span and passes; any later date fails.
            TimeSpan ts = DateTime.Now.Subtract(new DateTime(intYear, intMonth, intDay));
            if (ts.TotalSeconds < 0)
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] Selected birthday is the future than present!");
                return false;
            }

            return true;
        }

    }
}
