/*
 * Maps a model name string to an operator code string by fixed substrings and character positions,
 * and holds a global developer-mode flag.
 */
using System;
using System.Linq;

namespace CalleVex.Common.Util
{
    public static class ModeManager
    {
        public static bool IsDevelperMode { get; set; }

        /// <summary>
        /// Null and names of five characters or fewer give "". Names holding "SH" are decided by
        /// their last character ('S', 'K' or 'L', anything else gives ""), names holding "SCH"
        /// always give one code, and the rest by the two characters at index 7, e.g. "ABCDEFG50"
        /// takes the "50" branch. A name of five to eight characters that reaches the index-7
        /// checks throws in Substring, and the empty catch returns "".
        /// </summary>
        public static string GetOperatorFromModelName(string modelName)
        {
            string ret = "";

            try
            {
                if (modelName != null && modelName.Length > 4)
                {
                    if (modelName.Contains("SH"))
                    {
                        char last = modelName[modelName.Length - 1];
                        if (last == 'S')
                        {
                            ret = "SKT";
                        }
                        else if (last == 'K')
                        {
                            ret = "RENLENIX";
                        }
                        else if (last == 'L')
                        {
                            ret = "LGT";
                        }
                    }
                    else if (modelName.Contains("SCH"))
                    {
                        ret = "SKT";
                    }
                    else if (modelName.Substring(7, 2) == "00" || modelName.Substring(7, 2) == "05")
                    {
                        ret = "RENLENIX";
                    }
                    else if (modelName.Substring(7, 2) == "50")
                    {
                        ret = "LGT";
                    }
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }
    }
}
