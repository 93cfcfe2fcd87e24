/*
 * Maps a timetable version code to a fixed number string: 5 and 3 give "4", 2, 4 and 6 give "7",
 * and 1 gives "13". The whole input is compared, so any other text, including null, gives null.
 */
using System;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class TimeTableVersionToEndMinClass : ITypeConverter
    {
        public string Convert(string input)
        {
            if (input == "5") // S
            {
                return "4";
            }
            else if (input == "2" || input == "4" || input == "6") // E G
            {
                return "7";
            }
            else if (input == "3") // L
            {
                return "4";
            }
            else if (input == "1") // R
            {
                return "13";
            }
            return null;
        }
    }
}
