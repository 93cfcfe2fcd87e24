/*
 * Validates user-entered account fields: names, alphanumeric strings, e-mail addresses, passwords
 * and birthdays. Every method is static, keeps no state and returns a bool, so callers may run
 * them in any order. The e-mail check runs a length range, a regular expression, a per-segment
 * character whitelist and a suffix blacklist, and stops at the first miss. The two birthday checks
 * parse year, month and day strings, and when parsing fails they log through AStoreLogger and
 * return false.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    public sealed class AStoreFieldValidUtil
    {
        /// <summary>
        /// Returns true when the text holds any listed character or a relative-path fragment; the
        /// input must not be null, because Contains is called on it directly.
        /// </summary>
        public static bool IsContainProhibitString(string str)
        {
            if (     str.Contains("#")
                ||   str.Contains(";")
                ||   str.Contains("*")
                ||   str.Contains("{")
                ||   str.Contains("}")
                ||   str.Contains("<")
                ||   str.Contains(">")
                ||   str.Contains("&")
                ||   str.Contains("./")
                ||   str.Contains("../")
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only ASCII letters and digits pass, so accented or full-width letters fail; an empty
        /// string passes because the loop never runs.
        /// </summary>
        public static bool CheckIsAlphanumeric(string str)
        {
            foreach (char c in str)
            {
                if (   (c >= 'a' && c <= 'z')
                    || (c >= 'A' && c <= 'Z')
                    || (c >= '0' && c <= '9'))
                {
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CheckIsAlphanumeric(char c)
        {
            if (   (c >= 'a' && c <= 'z')
                || (c >= 'A' && c <= 'Z')
                || (c >= '0' && c <= '9'))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool CheckEmailValidation(string email)
        {
            //1. Email Format Length Check : '@' and '.' are additionally used.
            if (email.Length < 5 || email.Length > 50)
            {
                return false;
            }

            // The pattern accepts a local part of word characters, hyphens and dots, then either a
            // dotted domain ending in two to four letters or a bracketed numeric form ending in
            // one to three digits.
            if (!Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"))
            {
                return false;
            }

            //2. first & second & third part check
            char[] propperties = new char[2] { '@', '.' };

            // Splitting on both '@' and '.' checks each label of the local part and the domain
            // separately; each piece may hold only ASCII letters, digits, '_' or '-'.
            string[] splitStrs = email.Split(propperties);

            foreach (string splitStr in splitStrs)
            {
                foreach ( char c in splitStr)
                {
                    if ( (c >= 'a' && c <= 'z')
                        || (c >= 'A' && c <= 'Z')
                        || (c >= '0' && c <= '9')
                        || (   c == '_' 
                            || c == '-' 
                        )
                        
                        )
                    {
                        //do nothing
                    }
                    else
                    {
                        //invalid format email - 1
                        return false;
                    }
                }
            }

            //3. Last Context Check
            string dot3str = email.Substring( email.Length -3 );
            string dot4str = email.Substring( email.Length -4 );
            string dot5str = email.Substring( email.Length-5);

            if (dot3str.Contains(".js"))
            {
                //invalide format email - 2 : .js files  
                return false;
            }

            if (   dot4str.Contains(".gif")
                || dot4str.Contains(".jpg")
                || dot4str.Contains(".css")
                || dot4str.Contains(".png")
                || dot4str.Contains(".swf")
                || dot4str.Contains(".flv")
                || dot4str.Contains(".xml")
                || dot4str.Contains(".jar") )
            {
                //invalide format email - 3 : image, javascript files 
                return false;
            }

            if ( dot5str.Contains( ".html" ))
            {
                //invalide format email - 4 : .html files 
                return false;
            }

            return true;
        }

       
    	public static bool CheckPasswordValidation(string password)
        {
            // A password needs 6 to 15 characters, each an ASCII letter or digit or one of ! @ * $
            // ^ & %; "abc!1" fails on length and "abcdef#" fails on '#'.
            if (password.Length < 6 || password.Length > 15)
            {
                return false;
            }

			 if (password.Contains(" "))
			{
				return false;
			}

			foreach (char c in password)
			{
				if (!CheckIsAlphanumeric(c) && !c.Equals('!') && !c.Equals('@') && !c.Equals('*') && !c.Equals('$') && !c.Equals('^') && !c.Equals('&') && !c.Equals('%'))
				{
					return false;
				}
			}

            return true;
        }

        /// <summary>
        /// Rejects everything IsContainProhibitString flags, plus ! @ $ % and ^; an empty name
        /// passes.
        /// </summary>
        public static bool CheckNameField(string name)
        {
            if (IsContainProhibitString(name))
            {
                return false;
            }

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
        /// Passes only when the birth date lies at least one whole day before the date exactly
        /// limitAge years before today. With limitAge 14, someone whose fourteenth birthday is
        /// today gives 0 days and is rejected, while someone born a day earlier gives 1 and passes.
        /// </summary>
        public static bool CheckBirthdayFieldsKorea(string strYear, string strMonth, string strDay, int limitAge)
        {
            int year = 0;
            int month = 0;
            int day = 0;

            // Any parse failure, including null or non-numeric text, is logged and returned as
            // false.
            try
            {
                year = int.Parse(strYear);
                month = int.Parse(strMonth);
                day = int.Parse(strDay);
            }
            catch
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] An exception is occured while convert string date to int date!");
                return false;
            }

            System.DateTime selectedDate = new System.DateTime(year, month, day);
            System.DateTime currentDate = System.DateTime.Now;
            System.DateTime limitDate = currentDate.Date.AddYears(-limitAge);
            System.TimeSpan remainTimeSpan = limitDate.Subtract(selectedDate);

            if (remainTimeSpan.Days <= 0)
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] Selected birthday is age under 14!");
                return false;
            }

            return true;
        }

        public static bool CheckBirthdayFields(string strYear, string strMonth, string strDay)
        {
            int year = 0;
            int month = 0;
            int day = 0;

            try
            {
                year = int.Parse(strYear);
                month = int.Parse(strMonth);
                day = int.Parse(strDay);
            }
            catch
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] An exception is occured while convert string date to int date!");
                return false;
            }

            // Comparing day against DaysInMonth turns an impossible day, such as 30 in February,
            // into a logged false before the DateTime is built.
            int days = DateTime.DaysInMonth(year, month);

            if (day > days)
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] Selected birthday is invalid!");
                return false;
            }

            // The birth date is at midnight and is compared with the current time, so a birthday
            // of today gives a positive span and passes; only later dates fail.
            TimeSpan timeSpan = DateTime.Now.Subtract(new DateTime(year, month, day));
            if (timeSpan.TotalSeconds < 0)
            {
                AStoreLogger.Error("[AStoreFieldValidUtil] Selected birthday is the future than present!");
                return false;
            }

            return true;
        }
    }  
}
