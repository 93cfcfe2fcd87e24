/*
 * Derives an operator label from a device model name and holds a global developer-mode flag.
 */
using System;
using System.Linq;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    public static class ModeManager
    {
        public static bool IsDevelperMode { set; get; } 

        /// <summary>
        /// Returns "" for null names and for names of four characters or fewer. A name containing
        /// "SH" is judged by its last letter ('S', 'K' or 'L'), and any other last letter gives "".
        /// An "SCH" name gets the same label as a trailing 'S'. Otherwise characters 7–8 decide,
        /// "00"/"05" versus "50". A shorter name such as "GT-I9000" makes Substring(7, 2) throw,
        /// and the catch returns "".
        /// </summary>
        public static string GetOperatorFromModelName(string modelName)
        {
            string operatorString = "";

            try
            {
                if (modelName != null && modelName.Length > 4)
                {
                    if (modelName.Contains("SH"))
                    {
                        if (modelName[modelName.Length - 1] == 'S')
                        {
                            operatorString = "SKT";
                        }
                        else if (modelName[modelName.Length - 1] == 'K')
                        {
                            operatorString = "RENLENIX";
                        }
                        else if (modelName[modelName.Length - 1] == 'L')
                        {
                            operatorString = "LGT";
                        }
                    }
                    else if (modelName.Contains("SCH"))
                    {
                        operatorString = "SKT";
                    }
                    else if (modelName.Substring(7, 2) == "00" || modelName.Substring(7, 2) == "05")
                    {
                        operatorString = "RENLENIX";
                    }
                    else if (modelName.Substring(7, 2) == "50")
                    {
                        operatorString = "LGT";
                    }
                }
            }
            catch (Exception)
            {

            }

            return operatorString;
        }
    }

}
