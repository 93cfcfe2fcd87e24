/*
 * Chooses a class-room length from three '&'-separated fields: version code, stored value and
 * model name.
 */
using System;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class TimeTableClassRoomLengthSelect : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // All three fields are indexed before the version test. Input with fewer than
                // three fields therefore throws and ends as null, whatever the version.
                string[] temp = input.Split('&');
                string type = temp[0];
                string datastr = temp[1];
                string model = temp[2];

                if (type == "5")   // S
                {
                    return null;
                }
                else if (type == "2" || type == "4" || type == "6") // E G
                {
                    if (datastr == "(null)")
                        return null;

                    return datastr;
                }
                else if (type == "3" || type == "1") // L R                          
                {
                    // Versions 3 and 1 keep the stored value only for these listed models, so
                    // "1&12&SCH-W760" gives "12" and "1&12&SCH-X" gives "16". Version codes
                    // outside 1 to 6 give null.
                    if (model == "SPH-W8350"
                        || model == "SCH-W760"
                        || model == "SHW-A180S"
                        || model == "SHW-A160S"
                        || model == "SHW-A110K"
                        || model == "SHW-A110S"
                        || model == "SHW-A130K"
                        || model == "SHW-A130S"
                        || model == "SHC-Z120L")
                    {
                        if (datastr == "(null)")
                            return null;

                        return datastr;
                    }
                    else
                    {
                        return "16";
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }

            return null;
        }
    }
}
