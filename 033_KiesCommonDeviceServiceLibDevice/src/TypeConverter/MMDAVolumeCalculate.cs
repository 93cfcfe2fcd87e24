/*
 * Holds three converters for device property strings. One derives a storage volume from six
 * '&'-separated fields according to a sort tag. One maps a yes flag to a fixed temporary-file
 * name. One joins '&'-separated entries with ", " and drops "(null)" placeholders. Each returns
 * null when it cannot produce a value.
 */
using System;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class MMDAVolumeCalculate : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;

                string[] values = input.Split('&');
                // Exactly six fields are required; any other count gives null before parsing. A
                // "(null)" field counts as 0, while a non-numeric field makes int.Parse throw and
                // the result becomes null.
                if (values.GetLength(0) != 6)
                    return null;

                string mmdaVolumeSort = values[0];                                      // mmDA Volume Sort
                int iValue      = values[1] == "(null)" ? 0 : int.Parse(values[1]);     // devicedbTopLevel
                int iValue2     = values[2] == "(null)" ? 0 : int.Parse(values[2]);     // deviceDBLowLevel
                int iValue3     = values[3] == "(null)" ? 0 : int.Parse(values[3]);     // volumeVlaue
                int iMemoSize   = values[4] == "(null)" ? 0 : int.Parse(values[4]);     // iMemoSize
                int iTotalSize  = values[5] == "(null)" ? 0 : int.Parse(values[5]);     // iTotalSize

                switch (mmdaVolumeSort)
                {
                    case "SKT":                // IVALUE
                        // SKT caps the value at the free space. With "SKT&0&0&50&30&70", total
                        // minus memo is 40, which is below 50, so "40" is returned; with a volume
                        // of 30 it would be "30".
                        if ((iTotalSize - iMemoSize) < iValue3)
                            iValue = iTotalSize - iMemoSize;
                        else
                            iValue = iValue3;

                        return iValue.ToString();

                    case "RENLENIX":                // IVALUE2
                        // RENLENIX returns the top-level value, LGT the low-level value; any other sort
                        // gives null.
                        return iValue.ToString();

                    case "LGT":                // IVALUE3
                        return iValue2.ToString();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }

            return null;
        }
    }

    class UseTransferTempFile : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;

                input = input.ToUpper();

                // ToUpper makes the test case-insensitive, so "yes" and "Yes" match; anything else
                // gives null.
                if (input == "YES")
                {
                    return "temp.quavilortemporaryfile";
                }
            }
            catch
            {
            }

            return null;
        }
    }

    class MemoColorTableConverter : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                string[] temp = input.Split('&');
                string cResult = "";
                
                int i = 0;
                foreach (string str in temp)
                {
                    // Placeholders are dropped in any casing, so "FF0000&(null)&00FF00" gives
                    // "FF0000, 00FF00". A null input throws on Split and comes back as null.
                    if (str.ToUpper() != "(NULL)")
                    {
                        if (i > 0)
                            cResult += ", ";

                        cResult += str;
                    }
                    i++;
                }

                return cResult;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }
            return null;
        }
    }
}
