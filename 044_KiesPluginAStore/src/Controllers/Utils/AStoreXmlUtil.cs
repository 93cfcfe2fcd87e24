/*
 * Builds small result XML documents and reads child element text without throwing. Both builders
 * produce a result root holding resultCode and resultMsg, and the exception variant also adds
 * statusCode and hashCode. Every read overload funnels into the four-argument GetElementValue,
 * which replaces failures and missing elements with a default. GetFirstElementValue and
 * GetValidUrl add list and URL checks on top of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    public static class AStoreXmlUtil
    {
        public static XDocument CreateDefaultResponse(string resultCode, string resultMsg)
        {
            XDocument xml = new XDocument(
                new XElement("result",
                    new XElement("resultCode", resultCode),
                    new XElement("resultMsg", resultMsg)
                    )
            );
            return xml;
        }

        /// <summary>
        /// Builds the same result shape plus statusCode, then appends hashCode holding
        /// waitingNumber as text, so 7 becomes a hashCode element containing 7, and logs the
        /// number.
        /// </summary>
        public static XDocument CreateExceptionXml(string resultCode, string resultMsg, string statusCode, int waitingNumber)
        {
            XDocument xml = new XDocument(
                new XElement("result",
                    new XElement("resultCode", resultCode),
                    new XElement("resultMsg", resultMsg),
                    new XElement("statusCode", statusCode)
                )
            );
            xml.Root.Add(new XElement("hashCode", waitingNumber.ToString()));
            AStoreLogger.Information(string.Format("[AStoreUtil] ExceptionXML Create. {0}", waitingNumber));
            return xml;
        }

        public static string GetElementValue(this XElement xelParent, string tagName)
        {
            return GetElementValue(xelParent, tagName, string.Empty, true);
        }

        public static string GetElementValue(XElement xelParent, string tagName, bool isTrim)
        {
            return GetElementValue(xelParent, tagName, string.Empty, isTrim);
        }

        public static string GetFirstElementValue(IEnumerable<XElement> xelParentList, string tagName)
        {
            // An empty sequence gives an empty string rather than an error; Count() walks the
            // whole sequence before First() reads it again.
            if (xelParentList.Count() > 0)
                return GetElementValue(xelParentList.First(), tagName, string.Empty, true);
            return string.Empty;
        }

        /// <summary>
        /// Unlike the two-argument overloads, this one leaves surrounding whitespace untouched.
        /// </summary>
        public static string GetElementValue(XElement xelParent, string tagName, string defaultValue)
        {
            return GetElementValue(xelParent, tagName, defaultValue, false);
        }

        public static string GetElementValue(XElement xelParent, string tagName, string defaultValue, bool isTrim)
        {
            string value = string.Empty;

            try
            {
                // A null parent is routed into the catch block, so the caller gets defaultValue
                // and a logged error instead of an exception.
                if (xelParent == null)
                    throw new Exception("xelParent is null!");

                // A missing child casts to null and is replaced by defaultValue; a present but
                // empty element yields an empty string, not the default.
                string elementValue = (string) xelParent.Element(tagName) ?? defaultValue;
                value = isTrim ? elementValue.Trim() : elementValue;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreUtil] An exception has occurred while process GetElementValue()!", ex);
                value = defaultValue;
            }
            return value;
        }

        public static string GetValidUrl(XElement rootElement, string tagName)
        {
            // Reads the trimmed text; anything failing AStoreUtil.IsValidUrl becomes an empty
            // string, and only non-empty rejects are logged.
            string returnUrl = GetElementValue(rootElement, tagName);
            if (AStoreUtil.IsValidUrl(returnUrl))
                return returnUrl;

            if (!string.IsNullOrEmpty(returnUrl))
                AStoreLogger.Information(string.Format("[AStoreUtil] {0} is not valid URL!", returnUrl));
            return string.Empty;
        }
    }
}
