/*
 * Many small ITypeConverter classes, each turning a raw string read from a device into another
 * value, and each able to be created by class name through ConverterFactory.QueryConverter.
 * Several take multiple values packed into one string and separated by '&', where the literal text
 * "(null)" marks an absent value; others take a single version or model code. The classes keep no
 * state between calls, and ModelToSupportContentsStore is the only one that calls another
 * converter. Those wrapped in try/catch write the exception's stack trace to Trace and return
 * null, so malformed input mostly shows up as a null result.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace CalleVex.Services.DeviceManagementImpl.TypeConverter
{
    class IsExist : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Only null and the empty string count as absent; any other text, including
                // "(null)" or whitespace, gives TRUE.
                if (input == null || input == "")
                {
                    return "FALSE";
                }
                return "TRUE";
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }

    /// <summary>
    /// Maps yes/no and 1/0 flags to TRUE/FALSE, ignoring letter case; any other value, such as "2"
    /// or "true", falls through to null.
    /// </summary>
    class TrueFalse : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                {
                    return null;
                }

                input = input.ToUpper();
                if (input == "YES")
                {
                    return "TRUE";
                }
                else if (input == "NO")
                {
                    return "FALSE";
                }
                else if (input == "1")
                {
                    return "TRUE";
                }
                else if (input == "0")
                {
                    return "FALSE";
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }

    }

    class FieldLength : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Returns the third comma field, so "a,b,c" gives "c". With fewer fields, or with
                // null input, the result is null.
                string[] InputSplit = input.Split(',');
                if (InputSplit.GetLength(0) >= 2)
                {
                    return InputSplit[2];
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }


            return null;
        }
    }

    class PrioritySelect : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null) return null;

                // Picks the first '&' field that is neither empty nor the "(null)" marker:
                // "(null)&&12&7" gives "12". If no field qualifies, the result is null.
                string[] InputSplit = input.Split('&');
                foreach (string ss in InputSplit)
                {
                    if (ss != "(null)" && ss != "") return ss;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }


            return null;
        }
    }

    class PlusExtLength : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Parses a decimal integer and adds 4, so "20" gives "24"; null or non-numeric
                // input is traced and gives null.
                int value = Int32.Parse(input);
                value += 4;
                return value.ToString();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }


            return null;
        }
    }

    class TwoPhoneMode : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Only "1" and "2" are recognised; every other input, null included, gives null.
                if (input == "1")
                {
                    return "Home";
                }
                else if (input == "2")
                {
                    return "Business";
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }


            return null;
        }
    }

    class ModelToOperator : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // There are three possible results. A model containing "SH" is classed by its last
                // letter, S, K or L. Otherwise a model containing "SCH" gets the same result as a
                // final S. Anything else is classed by the two characters starting at index 7.
                if (input != null)
                {
                    if (input.Contains("SH"))
                    {
                        if (input[input.Length - 1] == 'S')
                        {
                            return "SKT";
                        }
                        else if (input[input.Length - 1] == 'K')
                        {
                            return "RENLENIX";
                        }
                        else if (input[input.Length - 1] == 'L')
                        {
                            return "LGT";
                        }
                        else
                        {
                            // Thrown so that the catch below traces it; the method then returns
                            // null.
                            throw new Exception("ModelToOperaterConverter : Domestic Model Name Parsing Error");
                        }
                    }
                    else if (input.Contains("SCH"))
                    {
                        return "SKT";
                    }
                    else
                    {
                        // In a model such as "XYZ-A1500" those characters are "00", which matches
                        // a final K, while "50" matches a final L. An input shorter than nine
                        // characters makes Substring throw, and the catch turns that into null.
                        if (input.Substring(7, 2) == "00")
                        {
                            return "RENLENIX";
                        }
                        else if (input.Substring(7, 2) == "50")
                        {
                            return "LGT";
                        }
                        else
                        {
                            throw new Exception("ModelToOperaterConverter : Domestic Model Name Parsing Error");
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }
    }

    class ModelToSupportContentsStore : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                ModelToOperator converter = new ModelToOperator();
                string op = converter.Convert(input);
                // Derives its answer from ModelToOperator: the class of a final S (and of "SCH")
                // gives FALSE, the K and L classes give TRUE, and a null from the parse stays
                // null.
                if (op == "SKT")
                {
                    return "FALSE";
                }
                else if (op == "RENLENIX")
                {
                    return "TRUE";
                }
                else if (op == "LGT")
                {
                    return "TRUE";
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }

    class DisplayIconToDisplayIconType : ITypeConverter
    {
        public string Convert(string input)
        {
            // Null input is reported as NotSupport, not as null.
            if (input == null)
            {
                return "NotSupport";
            }
            string[] inputsplit = input.Split('&');
            // The first '&' field decides when it holds a real value: "1" gives ICON_TYPEA, "2"
            // gives ICON_TYPEB and anything else gives NotSupport. Only when that field is the
            // "(null)" marker, in any letter case, is the second field used instead, so
            // "(null)&111" gives ICON_TYPEB.
            if (inputsplit[0] != null && inputsplit[0].ToUpper() != "(NULL)")
            {
                if (inputsplit[0] == "1")
                {
                    return "ICON_TYPEA";
                }
                else if (inputsplit[0] == "2")
                {
                    return "ICON_TYPEB";
                }
                else
                {
                    return "NotSupport";
                }
            }
            else
            {
                // A single field whose value is "(null)" reaches here; index 1 does not exist,
                // so it gives NotSupport.
                if (inputsplit.Length > 1 && inputsplit[1] != null)
                {
                    if (inputsplit[1] == "109")
                    {
                        return "ICON_TYPEA";
                    }
                    else if (inputsplit[1] == "111" || inputsplit[1] == "112")
                    {
                        return "ICON_TYPEB";
                    }
                    else
                    {
                        return "NotSupport";
                    }
                }
                else
                {
                    return "NotSupport";
                }
            }
        }
    }

    class CalendarVersionToAnniversaryDisplayIcon : ITypeConverter
    {
        public string Convert(string input)
        {
            // Versions 109, 111 and 112 give ICON_TYPEC; 110 and every other code give NotSupport.
            if (input == "109")
            {
                return "ICON_TYPEC";
            }
            else if (input == "111" || input == "112")
            {
                return "ICON_TYPEC";
            }
            else
            {
                return "NotSupport";
            }
        }
    }

    class CalendarVersionToScheduleRecurrence : ITypeConverter
    {
        public string Convert(string input)
        {
            // All four codes from 109 to 112 give the same recurrence type; any other code gives
            // null.
            if (input == "110")
            {
                return "RECURRENCE_TYPE_DOMESTIC_A";
            }
            else if (input == "109" || input == "111" || input == "112")
            {
                return "RECURRENCE_TYPE_DOMESTIC_A";
            }
            return null;
        }
    }

    class CalendarVersionToAnniversaryRecurrence : ITypeConverter
    {
        public string Convert(string input)
        {
            // Accepts the same four codes as CalendarVersionToScheduleRecurrence and returns the
            // anniversary type for them; any other input gives null.
            if (input == "110" || input == "109" || input == "111" || input == "112")
            {
                return "RECURRENCE_TYPE_ANNIVERSARY_B";
            }
            return null;
        }
    }

    class CalendarStartDate : ITypeConverter
    {
        public string Convert(string input)
        {
            // "0" maps to Date and "1" to DateTime; other values give null.
            if (input == "0")
            {
                return "Date";
            }
            else if (input == "1")
            {
                return "DateTime";
            }
            return null;
        }
    }

    class CalendarEndDate : ITypeConverter
    {
        public string Convert(string input)
        {
            // The codes start at 1 here, unlike CalendarStartDate: 1 gives Date, 2 gives Time and
            // 3 gives DateTime; anything else gives null.
            if (input == "1")
            {
                return "Date";
            }
            else if (input == "2")
            {
                return "Time";
            }
            else if (input == "3")
            {
                return "DateTime";
            }
            return null;
        }
    }

    class CalendarVersionToEndDate : ITypeConverter
    {
        public string Convert(string input)
        {
            // Only 111 and 112 give DateTime; every other input, null included, gives Time.
            if (input == "111" || input == "112")
            {
                return "DateTime";
            }
            else
                return "Time";
        }
    }

    class CalendarVersionToScheduleAlarm : ITypeConverter
    {
        public string Convert(string input)
        {
            // 110 gets ALARM_TIME_LIST_TYPE, while 109, 111 and 112 get the _B variant; other
            // codes give null.
            if (input == "110")
            {
                return "ALARM_TIME_LIST_TYPE";
            }
            else if (input == "109" || input == "111" || input == "112")
            {
                return "ALARM_TIME_LIST_TYPE_B";
            }
            return null;
        }
    }

    class CalendarVersionToScheduleAlarmTime : ITypeConverter
    {
        public string Convert(string input)
        {
            // Only 109, 111 and 112 give Time; 110 and unknown codes both end as NotSupport.
            if (input == "110")
            {
                return "NotSupport";
            }
            else if (input == "109" || input == "111" || input == "112")
            {
                return "Time";
            }
            return "NotSupport";
        }
    }

    class CalendarVersionToAnniversaryAlarm : ITypeConverter
    {
        public string Convert(string input)
        {
            // All four known codes give the _B alarm list type; other codes give null.
            if (input == "110" || input == "109" || input == "111" || input == "112")
            {
                return "ALARM_TIME_LIST_TYPE_B";
            }
            return null;
        }
    }

    class CalendarVersionToDDayAlarm : ITypeConverter
    {
        public string Convert(string input)
        {
            // Both branches return the _B type, so 109 to 112 all map alike and any other code
            // gives null.
            if (input == "110")
            {
                return "ALARM_TIME_LIST_TYPE_B";
            }
            else if (input == "109" || input == "111" || input == "112")
            {
                return "ALARM_TIME_LIST_TYPE_B";
            }
            return null;
        }
    }

    class CalendarVersionToAnniversarySupport : ITypeConverter
    {
        public string Convert(string input)
        {
            // Only the input "1" gives "true". The result is lowercase, unlike the TRUE/FALSE of
            // most converters here, and anything else, null included, gives "false".
            if (input == "1")
            {
                return "true";
            }
            return "false";
        }
    }

    class CalendarVersionToDdayBasicDateSupport : ITypeConverter
    {
        public string Convert(string input)
        {
            // Only 110 gives None; every other input gives DateTime.
            if (input == "110")
            {
                return "None";
            }
            return "DateTime";
        }
    }

    class TimetableIsExist : ITypeConverter
    {
        public string Convert(string input)
        {
            if (input == null || input == "")
            {
                return "FALSE";
            }
            // Null or empty input, or a first '&' field equal to "(null)" in any letter case,
            // gives FALSE.
            string[] inputsplit = input.Split('&');
            string op = inputsplit[0];
            string model = inputsplit.Length > 1 ? inputsplit[1] : null;
            if (input == null || input == "" || op.ToUpper() == "(NULL)")
            {
                return "FALSE";
            }
            // One specific model string in the second field also gives FALSE. Input with no second
            // field leaves model null and so gives TRUE; "3" alone is an example.
            if (model == "SCH-W940")
            {
                return "FALSE";
            }
            else
            {
                return "TRUE";
            }
        }
    }

    class TimeTableAlarmType : ITypeConverter
    {
        public string Convert(string input)
        {
            // Passes the value through and turns only the exact "(null)" marker into a real null.
            if (input == "(null)")
            {
                return null;
            }
            return input;
        }
    }

    class TimeTableVersionToInstitute : ITypeConverter
    {
        public string Convert(string input)
        {
            // Only version "5" gives TRUE.
            if (input == "5")
            {
                return "TRUE";
            }
            else
            {
                return "FALSE";
            }
        }
    }

    class TimeTableVersionToStartClass : ITypeConverter
    {
        public string Convert(string input)
        {
            // Versions 3 and 5 give type A and versions 2, 4 and 6 give type B; any other value,
            // null included, falls to type C.
            if (input == "5" || input == "3")
            {
                return "STARTCLASS_TYPE_A";
            }
            else if (input == "2" || input == "4" || input == "6")
            {
                return "STARTCLASS_TYPE_B";
            }
            else
            {
                return "STARTCLASS_TYPE_C";
            }
        }
    }

    class TimeTableEndMaxSelect : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Input is "version&endmax". Both fields are read before the version test, so a
                // string without '&' is traced and returns null even for version 5. Version 5
                // always gives "9". Versions 1, 2, 3, 4 and 6 return the second field unchanged,
                // "(null)" included, so "4&12" gives "12". Any other version gives null.
                string[] inputsplit = input.Split('&');
                string version = inputsplit[0];
                string endmax = inputsplit[1];
                if (version == "5")
                {
                    return "9";
                }
                else if (version == "2" || version == "4" || version == "6")
                {
                    return endmax;
                }
                else if (version == "3" || version == "1")
                {
                    return endmax;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }

    class TimeTableTeacherNameLengthSelect : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Input is "version&length&model" and must have all three fields; otherwise the
                // indexing throws and null is returned, whatever the version. The third field,
                // Length2, is compared with ten fixed model strings.
                string[] inputsplit = input.Split('&');
                string version = inputsplit[0];
                string Length1 = inputsplit[1];
                string Length2 = inputsplit[2];
                // Version 5 fixes the length at 30. Versions 2, 4 and 6 use the second field and
                // turn "(null)" into null. Versions 1 and 3 use that field only for the ten listed
                // models and fall back to 16 for any other, so "3&20&OTHER" gives "16". Any other
                // version gives null.
                if (version == "5")
                {
                    return "30";
                }
                else if (version == "2" || version == "4" || version == "6")
                {
                    if (Length1 == "(null)") return null;
                    return Length1;
                }
                else if (version == "3" || version == "1")
                {
                    if (Length2 == "SPH-W8350" || Length2 == "SCH-W760" || Length2 == "SHW-A180S" || Length2 == "SHW-A160S" || Length2 == "SHW-A110K" || Length2 == "SHW-A110S" ||
                        Length2 == "SHW-A130K" || Length2 == "SHW-A130S" || Length2 == "SHC-Z120L" || Length2 == "SHW-A200K")
                    {
                        if (Length1 == "(null)") return null;
                        return Length1;
                    }
                    else
                    {
                        return "16";
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }

    class TimeTableClassNameLengthSelect : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Uses the same three-field layout and model list as
                // TimeTableTeacherNameLengthSelect, with 16 for version 5 and as the fallback.
                // Here the second field is returned as it is, so a "(null)" marker passes through
                // instead of becoming null.
                string[] inputsplit = input.Split('&');
                string version = inputsplit[0];
                string Length1 = inputsplit[1];
                string Length2 = inputsplit[2];
                if (version == "5")
                {
                    return "16";
                }
                else if (version == "2" || version == "4" || version == "6")
                {
                    return Length1;
                }
                else if (version == "3" || version == "1")
                {
                    if (Length2 == "SPH-W8350" || Length2 == "SCH-W760" || Length2 == "SHW-A180S" || Length2 == "SHW-A160S" || Length2 == "SHW-A110K" || Length2 == "SHW-A110S" ||
                        Length2 == "SHW-A130K" || Length2 == "SHW-A130S" || Length2 == "SHC-Z120L" || Length2 == "SHW-A200K")
                    {
                        return Length1;
                    }
                    else
                    {
                        return "16";
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }

    class TimeTableContentLengthSelect : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Same layout again: version 5 gives 16, the fallback for unlisted models is 30,
                // and the "(null)" marker becomes null.
                string[] inputsplit = input.Split('&');
                string version = inputsplit[0];
                string Length1 = inputsplit[1];
                string Length2 = inputsplit[2];
                if (version == "5")
                {
                    return "16";
                }
                else if (version == "2" || version == "4" || version == "6")
                {
                    if (Length1 == "(null)") return null;
                    return Length1;
                }
                else if (version == "3" || version == "1")
                {
                    if (Length2 == "SPH-W8350" || Length2 == "SCH-W760" || Length2 == "SHW-A180S" || Length2 == "SHW-A160S" || Length2 == "SHW-A110K" || Length2 == "SHW-A110S" ||
                        Length2 == "SHW-A130K" || Length2 == "SHW-A130S" || Length2 == "SHC-Z120L" || Length2 == "SHW-A200K")
                    {
                        if (Length1 == "(null)") return null;
                        return Length1;
                    }
                    else
                    {
                        return "30";
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }

    class TimeTableClassRoomLengthSelect : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Same layout again: version 5 gives null instead of a length, the fallback is 16,
                // and "(null)" becomes null.
                string[] inputsplit = input.Split('&');
                string version = inputsplit[0];
                string Length1 = inputsplit[1];
                string Length2 = inputsplit[2];
                if (version == "5")
                {
                    return null;
                }
                else if (version == "2" || version == "4" || version == "6")
                {
                    if (Length1 == "(null)") return null;
                    return Length1;
                }
                else if (version == "3" || version == "1")
                {
                    if (Length2 == "SPH-W8350" || Length2 == "SCH-W760" || Length2 == "SHW-A180S" || Length2 == "SHW-A160S" || Length2 == "SHW-A110K" || Length2 == "SHW-A110S" ||
                        Length2 == "SHW-A130K" || Length2 == "SHW-A130S" || Length2 == "SHC-Z120L" || Length2 == "SHW-A200K")
                    {
                        if (Length1 == "(null)") return null;
                        return Length1;
                    }
                    else
                    {
                        return "16";
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }

    class TimeTableVersionToEndMinClass : ITypeConverter
    {
        public string Convert(string input)
        {
            // Versions 5 and 3 give 4, versions 2, 4 and 6 give 7, and version 1 gives 13; any
            // other value gives null.
            if (input == "5")
            {
                return "4";
            }
            else if (input == "2" || input == "4" || input == "6")
            {
                return "7";
            }
            else if (input == "3")
            {
                return "4";
            }
            else if (input == "1")
            {
                return "13";
            }
            return null;
        }
    }

    class TimetableMinClassTime : ITypeConverter
    {
        public string Convert(string input)
        {
            // A "(null)" marker is replaced by the default "1"; every other value, null included,
            // passes through.
            if (input == "(null)")
            {
                return "1";
            }
            return input;
        }
    }

    class TimeTableVersionToColorTable : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // The first '&' field is the version. Versions 1 to 5 return a fixed
                // comma-separated list of six-digit hex RGB colours, version 6 builds the list
                // from the remaining fields, and any other version gives null.
                string[] inputsplit = input.Split('&');
                string version = inputsplit[0];
                string ResultString;
                string[] Color;
                if (version == "3" || version == "5")
                {
                    return "00CCCC, 00A5FE, 4791FF, 0000FF, 6633CC, E832FF, FF00DC, FF0000, FF6600, FFBA17, FFEA00, 66CC00, 17FF4A, 00CC99, 9C9C9C, FFFFFF";
                }
                else if (version == "2" || version == "4")
                {
                    return "FFEE00, F78F1E, E31836, EC0B8D, 007CC2, 48A942, FFF8B9, FEDEBF, F9BEC8, EABAFA, B8DEEF, CDE8CA, 6F1200, 004812, 1E2171, 7F7F7F, FFFFFF, 000400";
                }
                else if (version == "1")
                {
                    return "80FFFF, 123456, 0080C0, 0000FF, 400080, FF00FF, FF80FF, FF0000, FF8000, FFFF00, 00FF40, 00FF00, 80FF80, 808080";
                }
                else if (version == "6")
                {
                    ResultString = "";
                    int UniqueNumber = 0;
                    foreach (string color in inputsplit)
                    {
                        // UniqueNumber 0 is the version field, so that field is skipped. "(null)"
                        // fields are skipped too, and so are fields that do not split into exactly
                        // three comma parts.
                        if (color.ToUpper() != "(NULL)" && UniqueNumber != 0)
                        {
                            Color = color.Split(',');
                            if (Color.Count() == 3)
                            {
                                // The separator goes only between colours that are added.
                                if (ResultString.Length > 0)
                                    ResultString += ", ";
                                // Each decimal component is written as at least two uppercase hex
                                // digits, so "6&255,0,128&(null)&0,16,255" gives "FF0080, 0010FF".
                                // A value above 255 yields more digits, and a non-numeric part
                                // makes the whole call return null.
                                ResultString += String.Format("{0:X2}{01:X2}{02:X2}", Int32.Parse(Color[0]), Int32.Parse(Color[1]), Int32.Parse(Color[2]));
                            }
                        }
                        UniqueNumber++;
                    }
                    return ResultString;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }

    class TimeTableVersionToDisplayLunch : ITypeConverter
    {
        public string Convert(string input)
        {
            // Returns null for every input.
            return null;
        }
    }

    class TimeTableLunchMaxMinute : ITypeConverter
    {
        public string Convert(string input)
        {
            // Input "6" gives 70; all other input, null included, gives 90.
            if (input == "6")
            {
                return "70";
            }
            else
            {
                return "90";
            }
        }
    }


    class ModelToSupport24Hour : ITypeConverter
    {
        public string Convert(string input)
        {
            // Input is "model&flag". There is no catch, so null input or a string without '&'
            // throws to the caller, even for the listed model. That one model gives TRUE outright;
            // otherwise a flag of "yes" in any letter case gives TRUE and anything else gives
            // FALSE.
            string[] inputsplit = input.Split('&');
            string model = inputsplit[0];
            string tok = inputsplit[1];
            if (model == "SCH-W830")
            {
                return "TRUE";
            }
            if (tok.ToLower() == "yes")
            {
                return "TRUE";
            }
            return "FALSE";
        }
    }
}
