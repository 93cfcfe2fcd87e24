using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// The licence steps of a DRM protected package before it goes to a bada phone: the package's
    /// DRM header (an OMA DRM content format file: its content id and rights issuer), the purchase
    /// request to the rights issuer and the checks of its answers. The rights themselves come from
    /// the rights issuer and the phone; nothing here makes or grants a licence.
    /// </summary>
    public static class AStoreQuavilorDrmUtil
    {
        private const string NetworkError = "Network Error";

        /// <summary>
        /// True when filePath is a DRM package (an OMA DRM content format file), with the rights
        /// issuer's address, the device id its textual headers name and its content id.
        /// </summary>
        public static bool ParseContentsHeader(string filePath, out string zirconiaUrl, out string deviceId, out string uuid)
        {
            zirconiaUrl = string.Empty;
            deviceId = string.Empty;
            uuid = string.Empty;

            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(filePath)))
                {
                    byte[] data = reader.ReadBytes((int)Math.Min(reader.BaseStream.Length, 64 * 1024));
                    if (data.Length < 12 || Encoding.ASCII.GetString(data, 4, 4) != "ftyp" || Encoding.ASCII.GetString(data, 8, 4) != "odcf")
                    {
                        return false;
                    }

                    int ohdr = IndexOf(data, Encoding.ASCII.GetBytes("ohdr"));
                    // ohdr: version and flags (4), encryption method (1), padding (1), plaintext
                    // length (8), then the lengths of content id, rights issuer and textual headers.
                    int pos = ohdr + 4 + 4 + 1 + 1 + 8;
                    if (ohdr < 0 || pos + 6 > data.Length)
                    {
                        return false;
                    }

                    int contentIdLength = (data[pos] << 8) | data[pos + 1];
                    int rightsIssuerLength = (data[pos + 2] << 8) | data[pos + 3];
                    int textualLength = (data[pos + 4] << 8) | data[pos + 5];
                    pos += 6;
                    if (pos + contentIdLength + rightsIssuerLength + textualLength > data.Length)
                    {
                        return false;
                    }

                    uuid = Encoding.UTF8.GetString(data, pos, contentIdLength);
                    zirconiaUrl = Encoding.UTF8.GetString(data, pos + contentIdLength, rightsIssuerLength);
                    string textual = Encoding.UTF8.GetString(data, pos + contentIdLength + rightsIssuerLength, textualLength);
                    foreach (string header in textual.Split(new char[] { '\0', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int colon = header.IndexOf(':');
                        if (colon > 0 && header.Substring(0, colon).Trim().Equals("Device-ID", StringComparison.OrdinalIgnoreCase))
                        {
                            deviceId = header.Substring(colon + 1).Trim();
                        }
                    }

                    return !string.IsNullOrEmpty(uuid);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("[AStoreQuavilorDrmUtil] Cannot read the DRM header of {0}", filePath), ex);
                return false;
            }
        }

        /// <summary>
        /// The body of the purchase request for the content uuid on the phone (form encoded).
        /// </summary>
        public static string MakePurchaseRequestData(string imei, string phoneNum, string galsaren, string mnc, string csc, string uuid, string deviceId)
        {
            return string.Format("imei={0}&phoneNumber={1}&galsaren={2}&mnc={3}&csc={4}&contentId={5}&deviceId={6}",
                Uri.EscapeDataString(imei ?? string.Empty), Uri.EscapeDataString(phoneNum ?? string.Empty),
                Uri.EscapeDataString(galsaren ?? string.Empty), Uri.EscapeDataString(mnc ?? string.Empty),
                Uri.EscapeDataString(csc ?? string.Empty), Uri.EscapeDataString(uuid ?? string.Empty),
                Uri.EscapeDataString(deviceId ?? string.Empty));
        }

        /// <summary>
        /// The rights issuer's address as it is called: an address without a scheme gets one, https
        /// for the purchase request and http for the rights request.
        /// </summary>
        public static string CheckZirconiaURL(string url, bool isPurchase)
        {
            string checkedUrl = (url ?? string.Empty).Trim();
            if (checkedUrl.Length > 0 && checkedUrl.IndexOf("://", StringComparison.Ordinal) < 0)
            {
                checkedUrl = (isPurchase ? "https://" : "http://") + checkedUrl;
            }

            return checkedUrl;
        }

        /// <summary>
        /// Posts body to url off the calling thread; callback gets the answer's text, or
        /// "Network Error" when there is none.
        /// </summary>
        public static void RequestWithData(string url, string body, Action<string> callback)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                string response;
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        response = client.UploadString(url, body ?? string.Empty);
                    }
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error(string.Format("[AStoreQuavilorDrmUtil] DRM request to {0} failed", url), ex);
                    response = NetworkError;
                }

                callback(response);
            });
        }

        /// <summary>
        /// A purchase answer names the rights request's address (weUrl) and the nonce the rights
        /// request repeats (clientNonce); false when either is missing or the answer is no XML.
        /// </summary>
        public static bool ParsePurchaseReponse(string response, out string weUrl, out string clientNonce)
        {
            weUrl = string.Empty;
            clientNonce = string.Empty;
            XDocument xDoc = ParseXml(response);
            if (xDoc == null)
            {
                return false;
            }

            weUrl = ElementValue(xDoc, "weUrl");
            clientNonce = ElementValue(xDoc, "clientNonce");
            return !string.IsNullOrEmpty(weUrl) && !string.IsNullOrEmpty(clientNonce);
        }

        /// <summary>
        /// A rights answer is valid when it is XML whose root reports status "Success".
        /// </summary>
        public static bool ParseRIReponse(string response)
        {
            XDocument xDoc = ParseXml(response);
            if (xDoc == null)
            {
                return false;
            }

            XAttribute status = xDoc.Root.Attribute("status");
            return status != null && status.Value == "Success";
        }

        private static XDocument ParseXml(string text)
        {
            try
            {
                return string.IsNullOrEmpty(text) ? null : XDocument.Parse(text);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string ElementValue(XDocument xDoc, string localName)
        {
            XElement element = xDoc.Descendants().FirstOrDefault(e => e.Name.LocalName == localName);
            return element != null ? element.Value.Trim() : string.Empty;
        }

        private static int IndexOf(byte[] data, byte[] pattern)
        {
            for (int i = 0; i + pattern.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }

                if (j == pattern.Length)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
