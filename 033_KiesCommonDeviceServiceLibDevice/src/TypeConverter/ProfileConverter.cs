/*
 * Holds small string-to-string converters that ConverterFactory creates by class name, each
 * turning one raw device-profile value into the token a profile field expects. Composite inputs
 * pack several values joined by '&', such as a version, a field length and a model name, and the
 * converter branches on the first part. Many converters return null for input they do not
 * recognise. Those with a try block write the stack trace of any exception to Trace and return
 * null instead of throwing.
 */
using System;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    /// <summary>
    /// Reports presence: null or "" gives "FALSE", and any other string, even whitespace, gives
    /// "TRUE".
    /// </summary>
    class IsExist : ITypeConverter
    {
        #region ITypeConverter implementation

        public string Convert(string input)
        {
            try
            {
                if (input == null || input == "")
                    return "FALSE";

                return "TRUE";
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }

        #endregion ITypeConverter implementation
    }

    /// <summary>
    /// Case-insensitive: "yes" or "1" gives "TRUE" and "No" or "0" gives "FALSE". Anything else,
    /// including "true" itself, gives null, as does null.
    /// </summary>
    class TrueFalse : ITypeConverter
    {
        #region ITypeConverter implementation

        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;
                input = input.ToUpper();
                if (input == "YES")
                    return "TRUE";
                else if (input == "NO")
                    return "FALSE";
                else if (input == "1")
                    return "TRUE";
                else if (input == "0")
                    return "FALSE";
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }

        #endregion ITypeConverter implementation
    }

    /// <summary>
    /// Returns the third comma-separated field, so "a,b,12" gives "12". Null input or input the
    /// code cannot index ends in the catch and gives null.
    /// </summary>
    class FieldLength : ITypeConverter
    {
        #region ITypeConverter implementation

        public string Convert(string input)
        {
            try
            {
                string[] splits = input.Split(',');
                if (splits.GetLength(0) >= 2)
                    return splits[2];
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }

        #endregion ITypeConverter implementation
    }

    /// <summary>
    /// Returns the first '&amp;'-separated part that is neither empty nor the literal "(null)", so
    /// "(null)&amp;&amp;40&amp;20" gives "40". If every part is empty or "(null)", the result is
    /// null.
    /// </summary>
    class PrioritySelect : ITypeConverter
    {
        #region ITypeConverter implementation

        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;

                string[] splits = input.Split('&');
                foreach (string split in splits)
                {
                    if (split != "(null)" && split != "")
                        return split;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }

        #endregion ITypeConverter implementation
    }

    /// <summary>
    /// Adds 4 to a decimal length, so "12" gives "16". Null or non-numeric input fails int.Parse
    /// and gives null.
    /// </summary>
    class PlusExtLength : ITypeConverter
    {
        #region ITypeConverter implementation

        public string Convert(string input)
        {
            try
            {
                int len = int.Parse(input);
                len += 4;
                return len.ToString();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }

        #endregion ITypeConverter implementation
    }

    /// <summary>
    /// "1" gives "Home" and "2" gives "Business"; any other input gives null.
    /// </summary>
    class TwoPhoneMode : ITypeConverter
    {
        #region ITypeConverter implementation

        public string Convert(string input)
        {
            try
            {
                if (input == "1")
                    return "Home";
                else if (input == "2")
                    return "Business";
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }

        #endregion ITypeConverter implementation
    }
    class ModelToOperator : ITypeConverter
    {
        #region ITypeConverter implementation
        public string Convert(string input)
        {
            try
            {
                // Tested first, so any name containing "SH" is decided by its last character: S,
                // K, L or D each map to one operator code. Any other last letter throws into the
                // catch and gives null, and so does null input.
                if (input.Contains("SH"))
                {
                    if (input[input.Length - 1] == 'S')
                        return "SKT";
                    else if (input[input.Length - 1] == 'K')
                        return "RENLENIX";
                    else if (input[input.Length - 1] == 'L')
                        return "LGT";
                    else if (input[input.Length - 1] == 'D')
                        return "S1";
                    else
                        throw new Exception("ModelToOperaterConverter : Domestic Model Name Parsing Error");
                }
                else if (input.Contains("SM"))
                {
                }
                else
                {
                    // Names that contain "SCH" and did not match "SH" always give the same code as
                    // a trailing S.
                    if (input.Contains("SCH"))
                    {
                        return "SKT";
                    }
                    else
                    {
                        // Reads the two characters after the first seven, so the name needs at
                        // least nine characters: "00" gives one code and "50" another. Shorter
                        // names, or other digits, throw and give null.
                        if (input.Substring(7, 2) == "00")
                            return "RENLENIX";
                        else if (input.Substring(7, 2) == "50")
                            return "LGT";
                        else
                            throw new Exception("ModelToOperaterConverter : Domestic Model Name Parsing Error");
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }

        #endregion
    }

    class ModelToSupportContentsStore : ITypeConverter
    {
        #region ITypeConverter Members

        /// <summary>
        /// Derived from the operator: SKT gives "FALSE", RENLENIX and LGT give "TRUE", and anything else
        /// gives null.
        /// </summary>
        public string Convert(string input)
        {
            try
            {
                ModelToOperator toOper = new ModelToOperator();
                string oper = toOper.Convert(input);
                if (oper == "SKT")
                {
                    return "FALSE";
                }
                else if (oper == "RENLENIX")
                { 
                    return "TRUE";
                }
                else if (oper == "LGT")
                    return "TRUE";
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }

        #endregion
    }
    /// <summary>
    /// A first part of "1" or "2" gives ICON_TYPEA or ICON_TYPEB. Any other first part except
    /// "(null)", in any case, gives NotSupport without looking further. Only a "(null)" first part
    /// lets the second part decide, so "(NULL)&amp;111" gives ICON_TYPEB.
    /// </summary>
    class DisplayIconToDisplayIconType : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
           if (input == null)
                return "NotSupport";

            string[] splited = input.Split('&');

            if (splited[0] != null)
            {
                if (splited[0].ToUpper() != "(NULL)")
                {
                    if (splited[0] == "1")
                        return "ICON_TYPEA";
                    else if (splited[0] == "2")
                        return "ICON_TYPEB";
                    else
                        return "NotSupport";
                }
            }

            // An input without '&' whose first part is "(null)" gives NotSupport.
            if (splited.Length > 1 && splited[1] != null)
            {
                if (splited[1] == "109")
                {
                    return "ICON_TYPEA";
                }
                else if (splited[1] == "111" || splited[1] == "112")
                {
                    return "ICON_TYPEB";
                }
                else
                    return "NotSupport";
            }
            else
                return "NotSupport";
        }
        #endregion
    }

    /// <summary>
    /// 110, 109, 111 and 112 all give RECURRENCE_TYPE_DOMESTIC_A; every other value gives null.
    /// </summary>
    class CalendarVersionToScheduleRecurrence : ITypeConverter
    {
        #region ITypeConverter Members


        public string Convert(string input)
        {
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
        #endregion
    }
    
    /// <summary>
    /// Any of the four versions 109 to 112 gives RECURRENCE_TYPE_ANNIVERSARY_B; anything else gives
    /// null.
    /// </summary>
    class CalendarVersionToAnniversaryRecurrence:ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            if (input == "110" || input == "109" || input == "111" || input == "112")
            {
                return "RECURRENCE_TYPE_ANNIVERSARY_B";
            }

            return null;
        }

        #endregion
    }

    /// <summary>
    /// "0" gives Date and "1" gives DateTime; anything else gives null.
    /// </summary>
    class CalendarStartDate : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            if (input == "0")
                return "Date";
            else if (input == "1")
                return "DateTime";

            return null;
        }

        #endregion
    }
    /// <summary>
    /// "1", "2" and "3" give Date, Time and DateTime; anything else gives null.
    /// </summary>
    class CalendarEndDate : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            if (input == "1")
                return "Date";
            else if (input == "2")
                return "Time";
            else if (input == "3")
                return "DateTime";


            return null;
        }

        #endregion
    }

    /// <summary>
    /// Only "111" gives DateTime; everything else, null included, gives Time.
    /// </summary>
    class CalendarVersionToEndDate : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            if (input == "111")
            {
                return "DateTime";
            }
            
            else
                return "Time";
        }

        #endregion
    }

    /// <summary>
    /// "110" gives ALARM_TIME_LIST_TYPE, while 109, 111 and 112 give the _B list type; anything
    /// else gives null.
    /// </summary>
    class CalendarVersionToScheduleAlarm : ITypeConverter
    {
        #region ITypeConverter Memberse

        public string Convert(string input)
        {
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

        #endregion
    }

    /// <summary>
    /// 109, 111 and 112 give Time; every other value, 110 included, gives NotSupport, so the result
    /// is never null.
    /// </summary>
    class CalendarVersionToScheduleAlarmTime : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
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

        #endregion
    }

    /// <summary>
    /// Any of the four versions 109 to 112 gives ALARM_TIME_LIST_TYPE_B; anything else gives null.
    /// </summary>
    class CalendarVersionToAnniversaryAlarm : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            if (input == "110" || input == "109" || input == "111" || input == "112")
            {
                return "ALARM_TIME_LIST_TYPE_B";
            }
            return null;
        }

        #endregion
    }
    /// <summary>
    /// Versions 109 to 112 all give ALARM_TIME_LIST_TYPE_B; anything else gives null.
    /// </summary>
    class CalendarVersionToDDayAlarm : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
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

        #endregion
    }

    /// <summary>
    /// Only "1" gives "true". The result is lower case, unlike the upper-case tokens of TrueFalse
    /// and IsExist.
    /// </summary>
    class CalendarVersionToAnniversarySupport : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            if (input == "1")
                return "true";

            else
                return "false";
        }

        #endregion
    }

    class TimetableIsExist : ITypeConverter
    {
        #region ITypeConverter Members

        /// <summary>
        /// Input is "hexValue&amp;modelName". Empty input gives "FALSE". Other input without '&amp;'
        /// throws, and so does null input, because this method has no try block.
        /// </summary>
        public string Convert(string input)
        {
            if (input == "")
                return "FALSE";
            string[] str = input.Split('&');

            string hexaStr = str[0];
            string modeStr = str[1];

            // A "(null)" hex part in any case, or the one listed model name, gives FALSE;
            // otherwise TRUE. For example, "1A&X" gives TRUE, and parts after the second are
            // ignored.
            if (hexaStr.ToUpper() == "(NULL)")
                return "FALSE";
            else if (modeStr == "SCH-W940")
                return "FALSE";

            return "TRUE";
        }

        #endregion
    }

    /// <summary>
    /// Ignores its input and always returns null.
    /// </summary>
    class TimeTableAlarmType : ITypeConverter
    {
        #region ITypeConverter Members
        public string Convert(string input)
        {            
            return null;
        }

        #endregion
    }
    /// <summary>
    /// Only "5" gives TRUE; every other value, null included, gives FALSE.
    /// </summary>
    class TimeTableVersionToInstitute : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            if (input == "5")
                return "TRUE";
            return "FALSE";
        }

        #endregion
    }

    /// <summary>
    /// Versions 5 and 3 give STARTCLASS_TYPE_A, and 2, 4 and 6 give STARTCLASS_TYPE_B. Any other
    /// value, null included, gives STARTCLASS_TYPE_C.
    /// </summary>
    class TimeTableVersionToStartClass : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            if (input == "5")
                return "STARTCLASS_TYPE_A";
            else if (input == "3")
                return "STARTCLASS_TYPE_A";
            else if (input == "2")
                return "STARTCLASS_TYPE_B";
            else if (input == "4")
                return "STARTCLASS_TYPE_B";
            else if (input == "6")
                return "STARTCLASS_TYPE_B";
            else
                return "STARTCLASS_TYPE_C";
                               
        }

        #endregion
    }

    /// <summary>
    /// Input is "version&amp;fieldLength". Version 5 gives a fixed "9", while 1 to 4 and 6 pass the
    /// field length through, so "2&amp;24" gives "24". Other versions give null, and a missing
    /// second part throws into the catch and gives null.
    /// </summary>
    class TimeTableEndMaxSelect : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            try
            {
                string[] splited = input.Split('&');

                string version = splited[0];
                string fieldLength = splited[1];

                if (version == "5")
                    return "9";
                else if (version == "2" || version == "4" || version == "6")
                {                    
                    return fieldLength;
                }
                else if (version == "3" || version == "1")
                {
                    return fieldLength;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;            
        }

        #endregion
    }

    class TimeTableTeacherNameLengthSelect : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            try
            {
                // The split comes before any branch, so input with fewer than three parts throws
                // and gives null even for version 5.
                string[] splited = input.Split('&');

                string version = splited[0];
                string uTeacherLength = splited[1];
                string modelname = splited[2];
                // Version 5 gives "30", and 2, 4 and 6 give the length unless it is "(null)". For
                // 1 and 3, the nine listed models give the length and all others give "16", so
                // "3&40&OTHER" gives "16".
                if (version == "5")
                    return "30";
                else if (version == "2" || version == "4" || version == "6")
                {
                    if (uTeacherLength == "(null)")
                    {
                        return null;
                    }
                    return uTeacherLength;
                }
                else if (version == "3" || version == "1")
                {

                    if (modelname == "SPH-W8350" || modelname == "SCH-W760" || modelname == "SHW-A180S" || modelname == "SHW-A160S" || modelname == "SHW-A110K"
                        || modelname == "SHW-A110S" || modelname == "SHW-A130K" || modelname == "SHW-A130S" || modelname == "SHC-Z120L")
                    {
                        if (uTeacherLength == "(null)")
                        {
                            return null;
                        }
                        return uTeacherLength; // UnicodeSize
                    }
                    else
                        return "16"; // AsciiSize
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null; 
        }

        #endregion
    }

    class TimeTableClassNameLengthSelect : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            try
            {
                string[] splited = input.Split('&');

                string version = splited[0];
                string uClassNameLength = splited[1];
                string modelname = splited[2];
                // Version 5 gives "16", and 2, 4 and 6 pass the length through without the
                // "(null)" check the teacher and content converters make. For 1 and 3, listed
                // models give the length and others give "16".
                if (version == "5")
                    return "16";
                else if (version == "2" || version == "4" || version == "6")
                {
                    return uClassNameLength; // UnicodeSize
                }
                else if (version == "3" || version == "1")
                {
                    if (modelname == "SPH-W8350" || modelname == "SCH-W760" || modelname == "SHW-A180S" || modelname == "SHW-A160S" || modelname == "SHW-A110K"
                        || modelname == "SHW-A110S" || modelname == "SHW-A130K" || modelname == "SHW-A130S" || modelname == "SHC-Z120L")
                    {
                        return uClassNameLength; // UnicodeSize
                    }
                    else
                        return "16"; // AsciiSize
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null; 
        }

        #endregion
    }
    class TimeTableContentLengthSelect : ITypeConverter
    {
        #region ITypeConverter Members

        public string Convert(string input)
        {
            try
            {
                // Needs all three parts, or the indexing throws and the result is null.
                string[] splited = input.Split('&');

                string version = splited[0];
                string uDescriptionLength = splited[1];
                string modelname = splited[2];

                // Version 5 gives "16", and 2, 4 and 6 give the length unless it is "(null)". For
                // 1 and 3, listed models give the length under the same check, and all others give
                // "30".
                if (version == "5")
                    return "16";
                else if (version == "2" || version == "4" || version == "6")
                {
                    if (uDescriptionLength == "(null)")
                    {
                        return null;
                    }
                    return uDescriptionLength; // UnicodeSize 
                }
                else if (version == "3" || version == "1")
                {
                    if (modelname == "SPH-W8350" || modelname == "SCH-W760" || modelname == "SHW-A180S" || modelname == "SHW-A160S" || modelname == "SHW-A110K"
                        || modelname == "SHW-A110S" || modelname == "SHW-A130K" || modelname == "SHW-A130S" || modelname == "SHC-Z120L")
                    {
                        if (uDescriptionLength == "(null)")
                        {
                            return null;
                        }
                        return uDescriptionLength; // UnicodeSize
                    }
                    else
                        return "30"; //AsciiSize                    
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }

        #endregion
    }
}
