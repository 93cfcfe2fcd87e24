/*
 * Reads a text file of bracketed section headers followed by name=value lines into
 * PhoneInfoElement sections, then answers lookups on them. Parse starts a section at each header
 * line and adds each following line as a PhoneInfoProperty. GetProperty, SearchDBField and
 * GetDBValue find a section by its full header text, brackets included, and comma-separated values
 * are read as DBInfoStruct records of description, type, size and reserved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows;

namespace CalleVex.Common.Util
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
            this.Description = "";
            this.Type = "";
            this.Size = 0;
            this.Reserved = 0;
        }

        /// <summary>
        /// Size and Reserved fall back to 0 when their text is not an integer, so "12k" gives Size
        /// 0.
        /// </summary>
        public DBInfoStruct(string desc, string type, string size, string reserve)
        {
            this.Description = desc;
            this.Type = type;
            int tmp = 0;
            this.Size = int.TryParse(size.ToString(), out tmp) ? tmp : 0;
            this.Reserved = int.TryParse(reserve.ToString(), out tmp) ? tmp : 0;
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
            this.PropertyList = new List<PhoneInfoProperty>();
        }

        public bool IsDBElement { get; set; }
        public string ElementName { get; set; }
        public List<PhoneInfoProperty> PropertyList { get; set; }

        /// <summary>
        /// Returns the value of the first property whose name matches exactly, with every space
        /// removed, e.g. "1 2 3" becomes "123"; returns "" when no name matches.
        /// </summary>
        public string GetPropValue(string propName)
        {
            string ret = "";
            foreach (PhoneInfoProperty item in PropertyList)
            {
                if (item.PropName == propName)
                {
                    ret = item.PropValue.Replace(" ", "");
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Matches on the first comma field of each value, ignoring case, not on the property name:
        /// "Contacts,TBL,120,0" gives Contacts, TBL, 120, 0. Every value checked before the match
        /// must be non-empty and the match needs four fields, or indexing throws out of this
        /// method; empty fields are dropped, so "A,,1,2" has only three.
        /// </summary>
        public DBInfoStruct GetDBValue(string description)
        {
            DBInfoStruct ret = null;

            foreach (PhoneInfoProperty item in PropertyList)
            {
                string[] delimiterStr = new string[] { "," };
                string[] input = item.PropValue.Split(delimiterStr, StringSplitOptions.RemoveEmptyEntries);

                if (input[0].ToUpper().CompareTo(description.ToUpper()) == 0)
                {
                    ret = new DBInfoStruct(input[0], input[1], input[2], input[3]);
                    break;
                }
            }

            return ret;
        }
    }

    public class PhoneInfoParser
    {
        /// <summary>
        /// Only Parse takes this lock; the lookup methods read PhoneInfoElements without it.
        /// </summary>
        private object _parserLock = new object();

        public PhoneInfoParser()
        {
            this.PhoneInfoElements = new List<PhoneInfoElement>();
        }

        public List<PhoneInfoElement> PhoneInfoElements { get; set; }

        /// <summary>
        /// Appends without clearing PhoneInfoElements, so parsing twice repeats sections and
        /// lookups keep finding the first copy. A missing file adds nothing; any exception goes to
        /// Trace and is swallowed, keeping sections completed so far.
        /// </summary>
        public void Parse(string filePath)
        {
            try
            {
                lock (this._parserLock)
                {

                    if (File.Exists(filePath))
                    {
                        // Only CRLF breaks lines; a file with bare LF line ends becomes a single
                        // line.
                        string[] delimiterStr = new string[] { "\r\n" };
                        string text = File.ReadAllText(filePath, Encoding.Default);
                        string[] input = text.Split(delimiterStr, StringSplitOptions.None);
                        // i advances inside the branches: lines before the first header are
                        // skipped, and the inner loop stops on the next header so the outer loop
                        // opens a new section there.
                        for (int i = 0; i < input.Length; )
                        {
                            if (IsElement(input[i]))
                            {
                                PhoneInfoElement pinfo = new PhoneInfoElement();
                                pinfo.ElementName = input[i++];
                                while (i < input.Length && !IsElement(input[i]))
                                {
                                    string[] delimiterStr2 = new string[] { "=" };
                                    // RemoveEmptyEntries shapes the result: "a=b=c" stores a with
                                    // value b, "x=" or "=x" stores x with an empty value, and a
                                    // blank line adds nothing.
                                    string[] kv = input[i].Split(delimiterStr2, StringSplitOptions.RemoveEmptyEntries);

                                    if (kv.Length > 1)
                                    {
                                        PhoneInfoProperty prop = new PhoneInfoProperty(kv[0], kv[1]);
                                        pinfo.PropertyList.Add(prop);
                                    }
                                    else if (kv.Length == 1)
                                    {
                                        PhoneInfoProperty prop = new PhoneInfoProperty(kv[0], "");
                                        pinfo.PropertyList.Add(prop);
                                    }

                                    i++;
                                }

                                this.PhoneInfoElements.Add(pinfo);
                            }
                            else
                            {
                                i++;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// Any line containing both '[' and ']' anywhere counts as a header, so a property line
        /// holding brackets also starts a new section.
        /// </summary>
        private bool IsElement(string value)
        {
            if (value.Contains("[") && value.Contains("]"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses only the first section whose name equals app; returns "" when no section matches or
        /// the property is absent.
        /// </summary>
        public string GetProperty(string app, string propName)
        {
            string ret = "";

            try
            {

                foreach (PhoneInfoElement item in PhoneInfoElements)
                {
                    if (item.ElementName == app)
                    {
                        ret = item.GetPropValue(propName);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return ret;
        }

        /// <summary>
        /// Unlike GetDBValue this is case-sensitive, keeps empty fields, skips values without a
        /// comma and keeps searching later sections of the same name; it returns the whole raw
        /// value, e.g. "Contacts,TBL,120,0" for field Contacts.
        /// </summary>
        public string SearchDBField(string db, string field)
        {
            string ret = "";

            try
            {
                foreach (PhoneInfoElement pinfo in PhoneInfoElements)
                {
                    if (pinfo.ElementName == db)
                    {
                        foreach (PhoneInfoProperty ppro in pinfo.PropertyList)
                        {
                            string[] proValue = ppro.PropValue.Split(',');
                            if (proValue.GetLength(0) > 1 && proValue[0] == field)
                            {
                                ret = ppro.PropValue;
                                return ret;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return ret;

        }


        /// <summary>
        /// Only the first section named app is searched, null comes back when none matches, and
        /// exceptions from the element lookup are not caught here.
        /// </summary>
        public DBInfoStruct GetDBValue(string app, string description)
        {
            DBInfoStruct ret = null;

            foreach (PhoneInfoElement item in PhoneInfoElements)
            {
                if (item.ElementName == app)
                {
                    ret = item.GetDBValue(description);
                    break;
                }
            }
            return ret;
        }
    }
}
