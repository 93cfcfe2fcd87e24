/*
 * Returns the first '*'-separated part of a size string, trimmed, so "320 * 240" gives "320". Text
 * without '*' comes back whole and trimmed, and null input gives null.
 */
using System;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class Width : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;

                string[] values = input.Split('*');
                return values[0].Trim();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
                return null;
            }
        }
    }
}
