/*
 * Turns podcast feed data into local files and GMT dates. RFC-style date strings are split into a
 * clock part and a zone part, and the zone becomes an hour offset. The parsed time is shifted by
 * that offset, and GMTStringFromGMTDateTime formats the result; the channel writer uses the same
 * formatter for both stored dates. The public channel writer derives a folder from the registry
 * download path and the sanitized title, starts an asynchronous cover-image download, and then
 * hands off to the private overload that builds and saves the XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Net;
using System.Xml;
using CalleVex.Common.Util;

namespace CalleVex.Widget.PodCast.Common
{
    public class PodCastUtil
    {
        /// <summary>
        /// Entry points into a native library, marshalled with CharSet.Unicode so the file name
        /// crosses as a wide UTF-16 string.
        /// </summary>
        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern bool Melody_Init(string fileName);

        /// <summary>
        /// The length comes back through the ref parameter rather than a return value, so callers
        /// pass a variable to be overwritten.
        /// </summary>
        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern void Melody_GetLength(ref long length);

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern void Melody_Close();
       
        /// <summary>
        /// Round-trips a feed date into RFC 1123 form; an unparseable input yields
        /// DateTime.MinValue, which formats as "Mon, 01 Jan 0001 00:00:00 GMT" rather than failing.
        /// </summary>
        public static string GMTStringFromRFCString(string RFCString)
        {
            DateTime dateTime = GMTDateTimeFromRFCString(RFCString);
            return GMTStringFromGMTDateTime(dateTime);
        }
        public static string ConvertAvailableFileName(string orgFileName)
        {
            string fileName = orgFileName;
            fileName = fileName.Replace("http://", "");
            fileName = fileName.Replace('/', '_');
            fileName = fileName.Replace(':', '_');
            fileName = fileName.Replace('*', '_');
            fileName = fileName.Replace('?', '_');
            fileName = fileName.Replace('"', '_');
            fileName = fileName.Replace('\\', '_');
            fileName = fileName.Replace('<', '_');
            fileName = fileName.Replace('>', '_');
            fileName = fileName.Replace('|', '_');
            fileName = fileName.Replace('.', '_');
            return fileName;
        }

        public static bool WriteChannelFileFromChannelInfo(PodCastChannelInfo channelInfo) 
        {
            // The folder is the download folder, then "Podcast", then the sanitized title;
            // channel.jpg and channel.xml are both written there.
            string folderPath = RegistryManager.GetDownloadFolderPath() + "\\Podcast\\" + ConvertAvailableFileName(channelInfo.Title);
            WebClient imageDownloader = new WebClient();
            // The image download is started only when the file at LocalImagePath is missing.
            if (!File.Exists(channelInfo.LocalImagePath))
            {
                try
                {                    
                    // DownloadFileAsync returns at once, so the XML below is written while the
                    // image may still be downloading; channelInfo travels as the user token to any
                    // completion handler. An exception while starting, such as a malformed
                    // ImageUrl rejected by the Uri constructor, is swallowed so the XML is still
                    // written.
                    imageDownloader.DownloadFileAsync(new Uri(channelInfo.ImageUrl), folderPath + "\\channel.jpg",channelInfo);
                }
                catch (Exception e)
                {
               
                }

            }
            return WriteChannelFileFromChannelInfo(folderPath + "\\channel.xml", channelInfo);
        }
        
        #region Private Method
        /// <summary>
        /// Builds a channel element with title, url, summary, language, lastUpdateDate,
        /// lastBuildDate and webMaster children in that order, both dates in the "r" format, and
        /// saves it to filePath. Any exception during building or saving returns false instead of
        /// propagating.
        /// </summary>
        static private bool WriteChannelFileFromChannelInfo(string filePath, PodCastChannelInfo channelInfo)
        {
            if (channelInfo==null)
            {
                return false;
            }
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                XmlElement channelElement = xmlDocument.CreateElement("channel");
                XmlElement element = xmlDocument.CreateElement("title");
                element.InnerText = channelInfo.Title;
                channelElement.AppendChild(element);
                element = xmlDocument.CreateElement("url");
                element.InnerText = channelInfo.ChannelURL;
                channelElement.AppendChild(element);
                element = xmlDocument.CreateElement("summary");
                element.InnerText = channelInfo.Summary;
                channelElement.AppendChild(element);
                element = xmlDocument.CreateElement("language");
                element.InnerText = channelInfo.Language;
                channelElement.AppendChild(element);
                element = xmlDocument.CreateElement("lastUpdateDate");
                element.InnerText = GMTStringFromGMTDateTime(channelInfo.LastUpdateDate);
                channelElement.AppendChild(element);
                element = xmlDocument.CreateElement("lastBuildDate");
                element.InnerText = GMTStringFromGMTDateTime(channelInfo.LastBuildDate);
                channelElement.AppendChild(element);
                element = xmlDocument.CreateElement("webMaster");
                element.InnerText = channelInfo.WebMaster;
                channelElement.AppendChild(element);
                // The declaration is appended before the root element so it is the first node of
                // the saved document.
                xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "UTF-16", null));
                xmlDocument.AppendChild(channelElement);
                xmlDocument.Save(filePath);
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        #endregion

        //get RFC => GMT time
        //Dec, 09 2008 21:21:54 +0900
        //Dec, 09 2008 21:21:54 UTC
        public static DateTime GMTDateTimeFromRFCString(string RFCString)
        {
            // Splits at the first " +" (or, failing that, " -") into a clock part and a numeric
            // offset; otherwise splits at a known zone abbreviation. The offset is then subtracted
            // from the parsed clock time: for "Dec, 09 2008 21:21:54 +0900", 900 / 100 = 9, so the
            // result is 12:21:54 the same day.
            DateTime result;
            //parse
            int index = RFCString.IndexOf(" +");
            if (index < 0)
            {
                index = RFCString.IndexOf(" -");
            }
            double hoursOffset = 0;
            string source = null;
            // The index must be above zero: a sign at position 0 leaves no clock text, so such a
            // string falls through to the abbreviation checks.
            if (index > 0)
            {
                source = RFCString.Remove(index);
                // operand keeps its leading space. int.TryParse's default style allows leading
                // white space and a sign, so " +0900" reads as 900, and any trailing text makes
                // the parse fail.
                string operand = RFCString.Substring(index);
                // Integer division drops a half-hour offset: "+0930" parses to 930, and 930 / 100
                // gives 9, not 9.5. A "-0500" suffix is read the same way as a "+" one.
                int offsetValue;
                if (!int.TryParse(operand, out offsetValue))
                {
                    return DateTime.MinValue;
                }
                hoursOffset = offsetValue / 100;
            }
            else
            {
                int pos = 0;

                // Abbreviations are tested in this order and the first one found wins. Each match
                // needs a leading space at a position above zero, and everything from that space
                // onward is cut off; UTC leaves the offset at 0.
                if ((pos = RFCString.IndexOf(" UTC")) > 0)
                {
                    source = RFCString.Remove(pos);
                }
                else if ((pos = RFCString.IndexOf(" NDT")) > 0)
                {
                    source = RFCString.Remove(pos);
                    // Offsets are hours relative to GMT, and the subtraction below adds negative
                    // ones back: "10:00:00 EST" gives 10 - (-5) = 15:00:00.
                    hoursOffset = -2.5;
                }
                else if ((pos = RFCString.IndexOf(" ADT")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -3;
                }
                else if ((pos = RFCString.IndexOf(" NST")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -3.5;
                }
                else if (((pos = RFCString.IndexOf(" ATL")) > 0)
                    || ((pos = RFCString.IndexOf(" AST")) > 0))
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -4;
                }
                else if ((pos = RFCString.IndexOf(" EDT")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -4;
                }
                else if ((pos = RFCString.IndexOf(" EST")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -5;
                }
                else if ((pos = RFCString.IndexOf(" CDT")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -5;
                }
                else if ((pos = RFCString.IndexOf(" CST")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -6;
                }
                else if ((pos = RFCString.IndexOf(" MDT")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -6;
                }
                else if ((pos = RFCString.IndexOf(" MST")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -7;
                }
                else if ((pos = RFCString.IndexOf(" PDT")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -7;
                }
                else if ((pos = RFCString.IndexOf(" PST")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -8;
                }
                else if ((pos = RFCString.IndexOf(" AKDT")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -8;
                }
                else if ((pos = RFCString.IndexOf(" ALA")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -9;
                }
                else if ((pos = RFCString.IndexOf(" AKST")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -9;
                }
                else if ((pos = RFCString.IndexOf(" HADT")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -9;
                }
                else if ((pos = RFCString.IndexOf(" HAW")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -10;
                }
                else if ((pos = RFCString.IndexOf(" HAST")) > 0)
                {
                    source = RFCString.Remove(pos);
                    hoursOffset = -10;
                }
                else 
                {
                    // With no recognised suffix, the whole string goes to DateTime.Parse and no
                    // shift is applied.
                    source = RFCString;
                }
            }

            try
            {
                result = DateTime.Parse(source);
                // TimeSpan.FromHours accepts fractional hours, so the -2.5 and -3.5 offsets shift
                // by whole and half hours.
                result = result.Subtract(TimeSpan.FromHours(hoursOffset));
            }
            catch (Exception e)
            {
                // Any failure here is reported as DateTime.MinValue rather than thrown, including
                // a text DateTime.Parse rejects and a shift that leaves the DateTime range.
                return DateTime.MinValue;
            }
           

            return result;
        }

        // GMT DateTime => String
        public static string GMTStringFromGMTDateTime(DateTime dateTime)
        {
            // "r" is the RFC 1123 pattern. It prints the value's fields with a "GMT" suffix
            // without converting from local time, so the caller must already hold a GMT value.
            return dateTime.ToString("r");
        }
    }
}
