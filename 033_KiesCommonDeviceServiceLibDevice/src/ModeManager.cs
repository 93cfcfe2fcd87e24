/*
 * Static helpers shared process-wide. They are a settable developer-mode flag and a lookup that
 * picks an operator string from the pattern of a model name.
 */
using System;
using System.Linq;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    public static class ModeManager
    {
        /// <summary>
        /// An auto-property that defaults to false. Every caller shares one static value.
        /// </summary>
        public static bool IsDevelperMode
        {
            get;
            set;
        }

        /// <summary>
        /// Guesses the carrier from a model name longer than four characters. For example, a name
        /// containing "SH" and ending in 'K' maps to "RENLENIX". Unmatched names, and any exception,
        /// give an empty string.
        /// </summary>
        public static string GetOperatorFromModelName(string modelName)
        {
            string operFromModelName = "";

            try
            {
                if (modelName != null)
                    if (modelName.Length > 4)
                    {
                        // The "SH" test comes first, so a name matching "SH" never reaches the
                        // "SCH" branch. An "SH" name whose last letter is not S, K or L returns an
                        // empty string.
                        if (modelName.Contains("SH"))
                        {
                            if (modelName[modelName.Length - 1] == 'S')
                            {
                                operFromModelName = "SKT";
                            }
                            else if (modelName[modelName.Length - 1] == 'K')
                            {
                                operFromModelName = "RENLENIX";
                            }
                            else if (modelName[modelName.Length - 1] == 'L')
                            {
                                operFromModelName = "LGT";
                            }
                        }
                        else if (modelName.Contains("SCH"))
                        {
                            operFromModelName = "SKT";
                        }
                        else if (modelName.Length > 9)
                        {
                            if (modelName.Substring(7, 2) == "00" || modelName.Substring(7, 2) == "05")
                            {
                                operFromModelName = "RENLENIX";
                            }
                            else if (modelName.Substring(7, 2) == "50")
                            {
                                operFromModelName = "LGT";
                            }
                        }
                    }
            }
            catch (System.Exception)
            { }
            return operFromModelName;
        }


    }
}
