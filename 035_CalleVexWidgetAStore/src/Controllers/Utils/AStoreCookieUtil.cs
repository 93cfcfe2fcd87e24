using System;
using System.Windows;
using System.Security;
using System.ComponentModel;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    /// <summary>
    /// Class to gather all A-Store widget's method about Cookie
    /// </summary>
    public sealed class AStoreCookieUtil
    {
        #region Set A-Store Cookie

        /// <summary>
        /// Set A-Store Cookie.
        /// </summary>
        /// <param name="key">Key of the cookie which will set.</param>
        /// <param name="value">Value of the cookie which will set.</param>
        /// <returns>Method success</returns>
        public static bool SetAStoreCookie(string key, string value)
        {
            // Cookies have no expiry here, so they last only for the session.
            string cookieStr = string.Format("{0}={1}", key, value);
            try
            {
                // Every cookie is stored against a URI built from the system directory, so all
                // A-Store cookies share one location and are told apart only by key.
                Application.SetCookie(new Uri(Environment.SystemDirectory), cookieStr);
                return true;
            }
            catch (Win32Exception)
            {
                return false;
            }
        }
        #endregion

        #region Set A-Store Cookie with expirationType

        /// <summary>
        /// Set A-Store Cookie.
        /// </summary>
        /// <param name="key">Key of the cookie which will set.</param>
        /// <param name="value">Value of the cookie which will set.</param>
        /// <param name="expirationType">The Cookie's expiration <see cref="ExpirationType">ExpirationType</see></param> 
        /// <returns>Method success</returns>
        public static bool SetAStoreCookie(string key, string value, ExpirationType expirationType)
        {
            // Expiry is worked out in UTC; an unknown expiration type falls back to one day.
            DateTime expirationDate = DateTime.UtcNow;
            switch (expirationType)
            {
                case ExpirationType.Sec :
                    expirationDate = expirationDate.AddSeconds(30);
                    break;
                case ExpirationType.Min:
                    expirationDate = expirationDate.AddMinutes(30);
                    break;
                case ExpirationType.Year:
                    expirationDate = expirationDate.AddYears(1);
                    break;
                case ExpirationType.Month:
                    expirationDate = expirationDate.AddMonths(1);
                    break;
                default:
                    expirationDate = expirationDate.AddDays(1);
                    break;
            }
            // The "R" format gives an RFC 1123 date, for example "Mon, 01 Jan 2024 12:30:00 GMT"
            // for a Min cookie set at 12:00 UTC.
            string cookieStr = string.Format("{0}={1};expires={2}", key, value, expirationDate.ToString("R"));

            try
            {
                Application.SetCookie(new Uri(Environment.SystemDirectory), cookieStr);
                return true;
            }
            catch (Win32Exception)
            {
                return false;
            }
        }
        #endregion

        #region Get A-Store Cookie        

        /// <summary>
        /// Get A-Store Cookie Value.
        /// </summary>
        /// <param name="key">Key of the cookie which will get.</param>
        /// <returns>Cookie value</returns>
        public static string GetAStoreCookie(string key)
        {
            string cookie = null;
            try
            {
                // Only a Win32Exception is caught; any other failure from GetCookie passes to the
                // caller.
                cookie = Application.GetCookie(new Uri(Environment.SystemDirectory));
            }
            catch (Win32Exception)
            {
                return null;
            }

            string[] cookies = cookie.Split(';');
            // Appending '=' makes the key match whole names only, so "page" does not match
            // "pageSize=..."; the match ignores case.
            key += '=';
            foreach (var item in cookies)
            {
                string temp = item.Trim();
                if (temp.StartsWith(key, StringComparison.OrdinalIgnoreCase))
                {
                    // The value is split on the first '=' only, so for "k=a=b" "a=b" is returned; "k="
                    // gives an empty string.
                    string[] cookiePairs = temp.Split(new[] { '=' }, 2);
                    if (cookiePairs.Length >= 2) return cookiePairs[1];
                    else return string.Empty;
                }
            }
            // Null means either the key is absent or the cookie could not be read.
            return null;
        }
        #endregion

        #region Delete A-Store Cookie
        /// <summary>
        /// Delete A-Store Cookie.
        /// </summary>
        /// <param name="key">Key of the cookie which will delete.</param>
        /// <returns>Method success</returns>
        public static bool DeleteAStoreCookie(string key)
        {
            // Setting an empty value with an expiry one day in the past makes the cookie expire at
            // once, which deletes it.
            DateTime ExpDate = DateTime.UtcNow - TimeSpan.FromDays(1);
            string cookieStr = string.Format("{0}=;expires={1}", key, ExpDate.ToString("R"));

            try
            {
                Application.SetCookie(new Uri(Environment.SystemDirectory), cookieStr);
                return true;
            }
            catch (Win32Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
