/*
 * Static helpers that read a download address from an XML response. Each walks a fixed element
 * path from the root and returns an empty string when any element on that path is absent.
 */
using CalleVex.Widget.AStore.Models;
using System;
using System.Xml.Linq;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    public sealed class AStoreParserUtil
    {
        // parse generate download url
        public static string ParseDownloadUri(XDocument xDoc)
        {
            String tempUrl = String.Empty;
            try
            {
                // A missing element makes Element return null and the next call throw; the empty
                // catch turns that into the empty-string result.
                tempUrl = xDoc.Root.Element("completeList").Element("downLoadUri").Value;
            }
            catch
            {
            }
            return tempUrl;
        }

        public static string ParseSingleDownloadUri(XDocument xDoc)
        {
            String tempUrl = String.Empty;
            try
            {
                tempUrl = xDoc.Root.Element("downList").Element("downInfo").Element("downUri").Value;
            }
            catch
            {
            }
            return tempUrl;
        }

        public static string ParseMultiDownloadUri(XDocument xDoc)
        {
            return string.Empty;
        }
    }
}
