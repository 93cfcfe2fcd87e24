/*
 * Produces a comma-separated list of six-digit hex colours for the timetable version in the first
 * '&'-separated field. Versions 3 and 5, versions 2 and 4, and version 1 each get a fixed list.
 * Version 6 builds its list from the fields that follow, and any other version gives null.
 */
using System;
using System.Linq;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class TimeTableVersionToColorTable : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                string[] temp = input.Split('&');
                if (temp[0] == "3" || temp[0] == "5") // L S
                {
                    return "00CCCC, 00A5FE, 4791FF, 0000FF, 6633CC, E832FF, FF00DC, FF0000, FF6600, FFBA17, FFEA00, 66CC00, 17FF4A, 00CC99, 9C9C9C, FFFFFF";
                }
                else if (temp[0] == "2" || temp[0] == "4")  // E G
                {
                    return "FFEE00, F78F1E, E31836, EC0B8D, 007CC2, 48A942, FFF8B9, FEDEBF, F9BEC8, EABAFA, B8DEEF, CDE8CA, 6F1200, 004812, 1E2171, 7F7F7F, FFFFFF, 000400";
                }
                else if (temp[0] == "1") // R
                {
                    return "80FFFF, 123456, 0080C0, 0000FF, 400080, FF00FF, FF80FF, FF0000, FF8000, FFFF00, 00FF40, 00FF00, 80FF80, 808080";
                }
                else if (temp[0] == "6") // N
                {
                    string cResult = "";
                    int i = 0;
                    foreach (string str in temp)
                    {
                        // The first field is the version itself, so index 0 is skipped along with
                        // "(null)" placeholders.
                        if (str.ToUpper() != "(NULL)" && i != 0)
                        {
                            string[] tempHex = str.Split(',');

                            // Only fields with exactly three comma-separated decimal parts become
                            // a colour; other fields are dropped without notice.
                            if (tempHex.Count() == 3)
                            {
                                // The separator is added only between fields that produce a
                                // colour, so skipped fields leave no stray ", ".
                                if (cResult.Length > 0)
                                    cResult += ", ";
                                // Each part is written as two uppercase hex digits, so
                                // "6&255,0,128&0,128,255" gives "FF0080, 0080FF". A non-numeric
                                // part throws, and the whole result becomes null.
                                cResult += string.Format("{0:X2}{01:X2}{02:X2}", int.Parse(tempHex[0]), int.Parse(tempHex[1]), int.Parse(tempHex[2]));
                            }
                        }
                        i++;
                    }
                    return cResult;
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
