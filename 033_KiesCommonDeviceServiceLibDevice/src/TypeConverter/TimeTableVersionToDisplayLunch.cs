/*
 * Converter that returns null for every input.
 */
using System;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class TimeTableVersionToDisplayLunch : ITypeConverter
    {
        public string Convert(string input)
        {
            return null;
        }
    }
}
