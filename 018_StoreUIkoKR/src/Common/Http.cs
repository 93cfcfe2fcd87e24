/*
 * Sends a form-encoded POST to a URL and returns the response body as text. GetPage calls Request,
 * which creates the request and writes the body, then Response, which fetches the reply through
 * the same request object. The two steps hand that object over through static fields shared by
 * every caller, so Response is reached only after Request has succeeded. Failures in either step
 * are written to the console rather than thrown, and the caller gets an empty or partial string.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;

namespace StoreUI_ko_KR.Common
{
    class Http
    {
        private static HttpWebRequest hRequest;
        private static HttpWebResponse hResponse;
        private static Stream reqStream;
        private static Stream resStream;

        /// <summary>
        /// Constructing an instance only resets the shared static fields to null; GetPage itself
        /// needs no instance.
        /// </summary>
        public Http()
        {
            hRequest = null;
            hResponse = null;

            reqStream = null;
            resStream = null;
        }

        public static string GetPage(string url, string postData)
        {
            // Stays empty when Request fails, so a failed send and an empty reply look the same to
            // the caller.
            string source = "";
            if (Request(url, postData))
            {
                source = Response();
            }
            return source;
        }

        private static bool Request(string url, string postData)
        {
            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] data = encoding.GetBytes(postData);

                hRequest = (HttpWebRequest)WebRequest.Create(url);

                hRequest.Method = "POST";
                hRequest.ContentType = "application/x-www-form-urlencoded;charset=euc-kr";
                // ContentLength must match the number of bytes written to the request stream
                // below, which is why it is taken from the encoded array.
                hRequest.ContentLength = data.Length;

                reqStream = hRequest.GetRequestStream();
                reqStream.Write(data, 0, data.Length);
                
                CloseRequest();

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad URL or a network error, is logged and reported as
                // false; the finally block still closes the request stream.
                Console.WriteLine(string.Format("Error Request \"{0}\": {1}", url, ex.Message), ex);
                return false;
            }
            finally
            {
                CloseRequest();
            }
        }

        private static string Response()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                hResponse = (HttpWebResponse)hRequest.GetResponse();
                resStream = hResponse.GetResponseStream();

                // Reading stops when Read returns 0 at the end of the stream; a read error leaves
                // whatever was decoded so far in sb, and that partial text is returned.
                byte[] data = new byte[256];
                Decoder decoder = Encoding.Default.GetDecoder();
                char[] chars = new char[Encoding.Default.GetMaxCharCount(data.Length)];
                int length = resStream.Read(data, 0, data.Length);

                while (length > 0)
                {
                    // Each 256-byte chunk is decoded with the system ANSI code page; the decoder
                    // keeps a multibyte character split across chunks until it is complete.
                    int charCount = decoder.GetChars(data, 0, length, chars, 0);
                    sb.Append(chars, 0, charCount);

                    length = resStream.Read(data, 0, data.Length);
                }

                CloseResponse();
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Error Response : {0}", ex.Message), ex);
            }
            finally
            {
                CloseResponse();
            }

            return sb.ToString();
        }

        private static void CloseRequest()
        {
            if (reqStream != null)
                reqStream.Close();
        }

        private static void CloseResponse()
        {
            if (resStream != null)
                resStream.Close();

            if (hResponse != null)
                hResponse.Close();
        }
    }
}
