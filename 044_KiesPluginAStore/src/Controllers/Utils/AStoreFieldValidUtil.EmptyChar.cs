/*
 * Reports whether a string contains a plain space character. Only U+0020 counts, so a tab or other
 * whitespace returns false, and a null string throws at Contains.
 */
using System;
using System.Text.RegularExpressions;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// AStore Field Valid Util
    /// </summary>
    sealed public partial class AStoreFieldValidUtil
    {

        static public bool IsContainEmptyChar(string str)
        {
            if (str.Contains(" "))
            {
                return true;
            }
            return false;
        }
    }
}
