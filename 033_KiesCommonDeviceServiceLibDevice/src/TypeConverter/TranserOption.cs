/*
 * Holds three converters. One maps a yes/no flag in any casing to "Auto" or "UseSizeTable", and
 * anything else to null. The other two append a fixed default folder name to a device path.
 */
using System;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class TranserOption : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;

                input = input.ToUpper();

                if (input == "YES")
                {
                    return "Auto";
                }
                else if (input == "NO")
                {
                    return "UseSizeTable";
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }

            return null;
        }
    }

    class BasicAlbum : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;

                // Leading backslashes are removed first. A path that then ends in a backslash gets
                // the name appended directly, so \DCIM\ gives DCIM\ followed by the name.
                input = input.TrimStart('\\');

                // An empty path also takes this branch, because LastIndexOf returns -1 and Length
                // - 1 is -1. The result is then the bare name.
                if (input.LastIndexOf('\\') == input.Length - 1)
                {
                    return input + "기본앨범";
                }

                // Otherwise trailing forward slashes are trimmed and a backslash is inserted, so
                // Pictures/ gives Pictures\ followed by the name.
                input = input.TrimEnd('/');

                return input + "\\기본앨범";
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }

            return null;
        }
    }

    class BasicFolder : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;

                // Follows the same path rules as BasicAlbum, with a different folder name.
                input = input.TrimStart('\\');

                if (input.LastIndexOf('\\') == input.Length - 1)
                {
                    return input + "기본폴더";
                }

                input = input.TrimEnd('/');

                return input + "\\기본폴더";
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }

            return null;
        }
    }
}
