/*
 * Builds and parses the XML messages of a DRM exchange, and reads a DRM header embedded in an app
 * file. ParseContentsHeader pulls a rights-issue URL, content ID and shop ID out of that header.
 * MakePurchaseRequestData and MakeRIRequestData build request bodies as plain string
 * concatenation. RequestWithData uploads a body asynchronously and reports the outcome through a
 * callback. ParsePurchaseReponse and ParseRIReponse accept a response only when its root result
 * attribute is "0". The callback lives in one static field that all requests share.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

using CalleVex.Widget.AStore.Controllers.Commons;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    public sealed class AStoreDrmUtil
    {
        /// <summary>
        /// Overwritten by each RequestWithData call and invoked once by the completion handler.
        /// </summary>
        private static Action<string> _callback;

        public static bool ParseContentsHeader(string appPath, out string RIRequestURL, out string CID, out string ShopID)
        {
            // The stream is opened before the try block, so a missing or unreadable file throws to
            // the caller instead of returning false.
            FileStream fin = new FileStream(appPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fin);
            byte[] bytes = null;
            string szHedaer = string.Empty;
            bool bResult = false;

            RIRequestURL = string.Empty;
            CID = string.Empty;
            ShopID = string.Empty;

            try
            {
                // Skips the first 256 bytes; the 15 bytes after them must spell the marker
                // exactly, or the method returns false with all outputs empty.
                bytes = br.ReadBytes(256);
                bytes = br.ReadBytes(15);

                // Encoding.Default decodes with the system's default code page, so the comparison
                // below depends on those bytes mapping to ASCII.
                szHedaer = Encoding.Default.GetString(bytes);
                if (szHedaer.Equals("QUAVILORAPPSDRM") == true)
                {
                    // Skips 26 more bytes, so the XML header text starts at offset 256 + 15 + 26 =
                    // 297 and is taken from the next 1024 bytes at most.
                    bytes = br.ReadBytes(26);
                    bytes = br.ReadBytes(1024);
                    szHedaer = Encoding.Default.GetString(bytes);

                    string[] splitter = new string[] { "</sadxmlhdr>" };
                    // Keeps only the text before the first closing tag and re-appends the tag,
                    // which drops trailing bytes. If the tag is absent, the whole text gets the
                    // tag appended and LoadXml will most likely throw, leaving the result false.
                    string[] parserResult = szHedaer.Split(splitter, StringSplitOptions.None);
                    szHedaer = parserResult[0] + "</sadxmlhdr>";

                    XmlDocument xmlDoc = new XmlDocument();
                    // Clearing the resolver stops LoadXml from fetching external DTDs or entities.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(szHedaer);

                    XmlNodeList nodes = xmlDoc.GetElementsByTagName("RIURL");
                    // If an element is missing, nodes[0] is null and the exception is caught.
                    // Outputs already assigned keep their values, but the return value stays
                    // false.
                    RIRequestURL = nodes[0].InnerText;

                    nodes = xmlDoc.GetElementsByTagName("CID");
                    CID = nodes[0].InnerText;

                    nodes = xmlDoc.GetElementsByTagName("SID");
                    ShopID = nodes[0].InnerText;

                    bResult = true;
                }
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[AStoreDrmUtil] Exception is occured while parse app content header!");
                AStoreLogger.Error(exp.StackTrace + "\r\n" + exp.Message);
            }

            // These closes run after both the success and the caught-exception paths, though not
            // if something outside the try throws.
            br.Close();
            fin.Close();


            return bResult;
        }

        /// <summary>
        /// A missing response node, result attribute, riurl or reqid throws inside the try, so each
        /// of those cases returns false after logging.
        /// </summary>
        public static bool ParsePurchaseReponse(string response, out string RIURL, out string reqID)
        {
            RIURL = string.Empty;
            reqID = string.Empty;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(response);

                XmlNode node = xmlDoc.SelectSingleNode("response");
                if (node.Attributes["result"].Value.Equals("0") == false)
                {
                    // A non-"0" result returns false without logging, leaving both outputs empty.
                    return false;
                }

                node = xmlDoc.SelectSingleNode("response/riurl");
                RIURL = node.InnerText;

                node = xmlDoc.SelectSingleNode("response/reqid");
                reqID = node.InnerText;

                return true;
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[AStoreDrmUtil] Exception is occured while parse response of Purchase Request!");
                AStoreLogger.Error(exp.StackTrace + "\r\n" + exp.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks only the result attribute; the rest of the response body is ignored.
        /// </summary>
        public static bool ParseRIReponse(string response)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(response);

                XmlNode node = xmlDoc.SelectSingleNode("response");
                if (node.Attributes["result"].Value.Equals("0") == false)
                {
                    return false;
                }

                return true;
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[AStoreDrmUtil] Exception is occured while parse response of RI Request!");
                AStoreLogger.Error(exp.StackTrace + "\r\n" + exp.Message);
                return false;
            }
        }

        public static string MakePurchaseRequestData(string imei, string phoneNum, string galsaren, string mnc, string csc,
                                                     string shopID, string cid)
        {
            // The IMEI is the only required device field; every other device field falls back to
            // an empty element.
            if (String.IsNullOrEmpty(imei) == true)
            {
                return string.Empty;
            }

            if (String.IsNullOrEmpty(phoneNum) == true)
            {
                phoneNum = string.Empty;
            }

            if (String.IsNullOrEmpty(galsaren) == true)
            {
                galsaren = string.Empty;
            }

            if (String.IsNullOrEmpty(mnc) == true)
            {
                mnc = string.Empty;
            }

            if (String.IsNullOrEmpty(csc) == true)
            {
                csc = string.Empty;
            }

            try
            {
                string reqData = string.Empty;

                reqData += "<request>";

                reqData += "<DeviceInfo>";

                reqData += "<imei>" + imei + "</imei>";
                reqData += "<phonenum>" + phoneNum + "</phonenum>";
                reqData += "<galsaren>" + galsaren + "</galsaren>";
                reqData += "<mnc>" + mnc + "</mnc>";
                reqData += "<csc>" + csc + "</csc>";

                reqData += "</DeviceInfo>";

                reqData += "<ContentInfo>";

                // The DRM type is always sent as 1.
                reqData += "<DRMType>1</DRMType>";
                // shopID and cid are not checked. A null concatenates as an empty string, so a
                // null shopID gives "<sid></sid>".
                reqData += "<sid>" + shopID + "</sid>";
                reqData += "<cid>" + cid + "</cid>";

                reqData += "</ContentInfo>";

                reqData += "</request>";

                return reqData;
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[AStoreDrmUtil] Exception is occured while make Purchase Request Data!");
                AStoreLogger.Error(exp.StackTrace + "\r\n" + exp.Message);
                return string.Empty;
            }
        }

        public static string MakeRIRequestData(string reqID, string dhKey)
        {
            // Both values are required; if either is null or empty, no request body is built.
            if (String.IsNullOrEmpty(reqID) == true || String.IsNullOrEmpty(dhKey) == true)
            {
                return string.Empty;
            }

            try
            {
                string reqData = string.Empty;

                reqData += "<request>";

                reqData += "<reqid>" + reqID + "</reqid>";
                reqData += "<reqdataset>" + dhKey + "</reqdataset>";

                reqData += "</request>";

                return reqData;
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[AStoreDrmUtil] Exception is occured while make Right Issue Request Data!");
                AStoreLogger.Error(exp.StackTrace + "\r\n" + exp.Message);
                return string.Empty;
            }
        }

        public static void RequestWithData(string url, string data, Action<string> callback)
        {
            AStoreWebClient wc = new AStoreWebClient();
            Uri requestUri = null;

            // Stored before anything else so the handler can report an invalid URL through this
            // same callback.
            _callback = callback;

            // The handler is attached before the URI is parsed because the catch below calls it
            // directly.
            wc.UploadStringCompleted += new UploadStringCompletedEventHandler(wc_UploadStringCompleted);

            try
            {
                requestUri = new Uri(url);
                AStoreLogger.Information(String.Format("[AStoreDrmUtil] request URL : {0}", url));
            }
            catch
            {
                // An unparsable URL takes the handler's null-args path, so the callback receives
                // "Network Error" synchronously, before this method returns.
                wc_UploadStringCompleted(wc, null);
                return;
            }

            // The response arrives later on wc_UploadStringCompleted, which detaches itself and
            // calls the stored callback.
            wc.UploadStringAsync(requestUri, data);
        }

        private static void wc_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            AStoreWebClient wc = sender as AStoreWebClient;
            // Removing the handler works even though a new delegate instance is created, because
            // delegate removal matches by target method.
            wc.UploadStringCompleted -= new UploadStringCompletedEventHandler(wc_UploadStringCompleted);

            // A null e comes only from the invalid-URL path above; cancellation and transport
            // errors share the same "Network Error" outcome.
            if (e == null || e.Cancelled == true || e.Error != null)
            {
                AStoreLogger.Error("[AStoreDrmUtil] An error is occured while receive DRM response!");

                if (e != null && e.Error != null)
                {
                    AStoreLogger.Error(String.Format("[AStoreDrmUtil] Error Message : {0}", e.Error.Message));
                }

                _callback("Network Error");
                return;
            }

            try
            {
                string result = e.Result;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(e.Result);

                XmlNode node = xmlDoc.SelectSingleNode("response");
                // A non-"0" result is turned into text, so a result of 5 with message "x" yields
                // "Error Code : 5, Message : x". A missing message attribute throws and falls into
                // the catch.
                if (node.Attributes["result"].Value.Equals("0") == false)
                {
                    _callback("Error Code : " + node.Attributes["result"].Value + ", Message : " + node.Attributes["message"].Value);
                }
                else
                {
                    // On success the callback gets the unparsed response body, which callers must
                    // tell apart from the fixed error strings.
                    _callback(result);
                }
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[AStoreDrmUtil] An exception is occured while parse response of {0}!");
                AStoreLogger.Error(exp.StackTrace + "\r\n" + exp.Message);
                // Any parse failure hands the callback an empty string rather than an error
                // message.
                _callback(string.Empty);
            }
        }
    }
}
