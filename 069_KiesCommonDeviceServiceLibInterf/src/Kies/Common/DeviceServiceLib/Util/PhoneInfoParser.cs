/*
 * Reads an INI-like text file into memory and answers lookups on it. Parse splits the file into
 * lines and starts a new PhoneInfoElement at each line that holds both brackets. It stores the
 * lines that follow as name and value pairs. GetProperty, SearchDBField and GetDBValue then search
 * those elements by exact header text. Parse appends and never clears, so parsing again adds
 * duplicate elements, and lookups keep finding the first ones.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.Util
{
    public struct PhoneInfoProperty
    {
        public string PropName;
        public string PropValue;

        public PhoneInfoProperty(string propName, string propValue)
        {
            this.PropName = propName;
            this.PropValue = propValue;
        }
    }

    public class DBInfoStruct
    {
        public DBInfoStruct()
        {
            Description = "";
            Type = "";
            Size = 0;
            Reserved = 0;
        }

        /// <summary>
        /// Size and Reserved fall back to 0 when the text is not an int. For example, "32" gives 32
        /// and "n/a" gives 0.
        /// </summary>
        public DBInfoStruct(string desc, string type, string size, string reserve)
        {
            this.Description = desc;
            this.Type = type;
            int nValue = 0;
            this.Size = (int.TryParse(size.ToString(), out nValue) == false) ? 0 : nValue;
            this.Reserved = (int.TryParse(reserve.ToString(), out nValue) == false) ? 0 : nValue;
        }

        public string Description { get; set; }

        public string Type { get; set; }

        public int Size { get; set; }

        public int Reserved { get; set; }
    }

    public class PhoneInfoElement
    {
        public PhoneInfoElement()
        {
            PropertyList = new List<PhoneInfoProperty>();
        }

        public bool IsDBElement { get; set; }

        public string ElementName { get; set; }

        public List<PhoneInfoProperty> PropertyList { get; set; }

        /// <summary>
        /// Matches names exactly and case-sensitively, and uses the first property found. Every
        /// space is removed from the value, so "A B" returns "AB". No match returns an empty
        /// string.
        /// </summary>
        public string GetPropValue(string propName)
        {
            foreach (PhoneInfoProperty prop in PropertyList)
            {
                if (prop.PropName == propName)
                    return prop.PropValue.Replace(" ", "");
            }

            return "";
        }

        /// <summary>
        /// Looks only at values, not names. Each value is split on commas with empty parts dropped,
        /// and it must yield at least four parts whose first part matches description ignoring
        /// case. For "Memo,TEXT,64,0" and "memo", the result has Size 64 and Reserved 0.
        /// "Memo,,64,0" gives only three parts and is skipped. Returns null when nothing matches.
        /// </summary>
        public DBInfoStruct GetDBValue(string description)
        {
            foreach (PhoneInfoProperty prop in PropertyList)
            {
                string[] seperator = new string[] { "," };
                string[] strValues = prop.PropValue.Split(seperator, StringSplitOptions.RemoveEmptyEntries);

                if (strValues.Length >= 4 && strValues[0].ToUpper().CompareTo(description.ToUpper()) == 0)
                    return new DBInfoStruct(strValues[0], strValues[1], strValues[2], strValues[3]);
            }

            return null;
        }
    }

    public class PhoneInfoParser
    {
        /// <summary>
        /// Serializes calls to Parse. The lookup methods read PhoneInfoElements without taking this
        /// lock.
        /// </summary>
        private object _parserLock = new object();

        public PhoneInfoParser()
        {
            PhoneInfoElements = new List<PhoneInfoElement>();
        }

        public List<PhoneInfoElement> PhoneInfoElements { get; set; }

        /// <summary>
        /// A missing file adds nothing. Any exception is caught and its stack trace is written to
        /// Trace, and elements added before the exception stay in the list.
        /// </summary>
        public void Parse(string filePath)
        {
            try
            {
                lock (_parserLock)
                {

                    if (File.Exists(filePath))
                    {
                        string[] newLineSeperator = new string[] { "\r\n" };
                        string infoTXT = File.ReadAllText(filePath);
                        // Only CR LF pairs end a line, so a file with bare LF endings is read as a
                        // single line.
                        string[] value = infoTXT.Split(newLineSeperator, StringSplitOptions.None);

                        for (int i = 0; i < value.Length; )
                        {
                            if (IsElement(value[i]))
                            {
                                PhoneInfoElement parsedElement = new PhoneInfoElement();
                                // The header is stored with its brackets and any surrounding text,
                                // so lookups must pass the header the same way, for example
                                // "[Name]".
                                parsedElement.ElementName = value[i++];

                                // Consumes property lines up to the next header or the end of the
                                // file, leaving i on that header for the outer loop.
                                for (; (i < value.Length) && (IsElement(value[i]) == false); i++)
                                {
                                    string[] seperator = new string[] { "=" };
                                    // Empty parts are dropped. "Key=Val" gives a pair, and "Key="
                                    // gives Key with an empty value. "=Val" stores Val as a name
                                    // with an empty value. "A=b=c" keeps only b, and a blank line
                                    // is skipped.
                                    string[] splitedData = value[i].Split(seperator, StringSplitOptions.RemoveEmptyEntries);

                                    if (splitedData.Length > 1)
                                    {
                                        PhoneInfoProperty phoneInfoProp = new PhoneInfoProperty(splitedData[0], splitedData[1]);
                                        parsedElement.PropertyList.Add(phoneInfoProp);
                                    }
                                    else if (splitedData.Length == 1)
                                    {
                                        PhoneInfoProperty phoneInfoProp = new PhoneInfoProperty(splitedData[0], "");
                                        parsedElement.PropertyList.Add(phoneInfoProp);
                                    }
                                }

                                PhoneInfoElements.Add(parsedElement);
                            }
                            else
                            {
                                // Lines before the first header are skipped.
                                i++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// A line with both brackets anywhere in it, in either order, counts as a header. A
        /// property value holding both brackets therefore starts a new element.
        /// </summary>
        private bool IsElement(string value)
        {
            if ((value.Contains("[") == true) && (value.Contains("]") == true))
                return true;

            return false;
        }

        /// <summary>
        /// Stops at the first element whose name equals app and returns its value, or an empty
        /// string, even if a later element has the property. No such element also gives an empty
        /// string.
        /// </summary>
        public string GetProperty(string app, string propName)
        {
            try
            {
                foreach (PhoneInfoElement element in PhoneInfoElements)
                {
                    if (element.ElementName == app)
                        return element.GetPropValue(propName);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }

            return "";
        }

        /// <summary>
        /// Unlike GetDBValue, this compares the first comma field case-sensitively, keeps empty
        /// fields, needs only two fields and returns the whole raw value. For example, "Size,INT,4"
        /// is returned for field "Size". It checks every element named db and returns an empty
        /// string when none match.
        /// </summary>
        public string SearchDBField(string db, string field)
        {
            try
            {
                foreach (PhoneInfoElement element in PhoneInfoElements)
                {
                    if (element.ElementName == db)
                    {
                        foreach (PhoneInfoProperty property in element.PropertyList)
                        {
                            string[] strDividers = property.PropValue.Split(new char[] { ',' });

                            if (strDividers.GetLength(0) > 1 && strDividers[0] == field)
                            {
                                return property.PropValue;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }

            return "";
        }

        /// <summary>
        /// Returns the result from the first element named app, including null, without looking at
        /// later elements of that name. Also returns null when no element matches.
        /// </summary>
        public DBInfoStruct GetDBValue(string app, string description)
        {
            foreach (PhoneInfoElement element in PhoneInfoElements)
            {
                if (element.ElementName == app)
                    return element.GetDBValue(description);
            }

            return null;
        }
    }
}
