/*
 * Returns the second '*'-separated part of a size string, trimmed, so "320 * 240" gives "240".
 * Null input gives null. Text without '*' throws on the index, and the catch traces it and returns
 * null.
 */
using System;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class Height : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;

                string[] values = input.Split('*');
                return values[1].Trim();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
                return null;
            }
        }
    }
}
