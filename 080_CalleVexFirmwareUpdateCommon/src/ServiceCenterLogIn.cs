/*
 * Builds a fixed XML log-in request, posts it over HTTP, parses the XML reply and reports whether
 * the reply carries a success status and a PASSWORD value equal to the one given at construction.
 * The pw constructor fills the send and receive item tables and builds SendDocument once from a
 * header and a body. SendServiceCenterLogIn then posts that text, stores the reply in RecvDocument
 * and calls SetRecvData. SetRecvData copies the first ID and PASSWORD elements into the receive
 * items and checks the Results status. The two dictionaries carry the items between construction,
 * parsing and lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Net;
using System.Net.Sockets;
using System.IO;
using Microsoft.Win32;


using System.Security.Cryptography;
using System.Diagnostics;


namespace CalleVex.FirmwareUpdate.Common
{
    #region ServiceCenterLogIn class 
    public class ServiceCenterLogIn
    {
        #region member variable

        /// <summary>
        /// Send items are keyed by a lookup name that can differ from the element name they
        /// serialize under, while the receive keys also serve as the tag names that SetItem
        /// searches for.
        /// </summary>
        private Dictionary<string, Item> _sendItems;
        private Dictionary<string, Item> _recvItems;
        /// <summary>
        /// The reply's PASSWORD data must equal this value for the log-in to succeed, and it is
        /// never written into the request.
        /// </summary>
        private string password;

        public string SendDocument
        {
            get;
            private set;
        }
        public string RecvDocument
        {
            get;
            set;
        }

        #endregion Members

        #region create ,destroy

        /// <summary>
        /// Leaves both dictionaries, SendDocument and the password unset, so only the pw
        /// constructor yields an object that SetRecvData and SendServiceCenterLogIn can work with.
        /// </summary>
        public ServiceCenterLogIn()
        {
        }

        public ServiceCenterLogIn(string pw)
        {
            this._sendItems = new Dictionary<string, Item>();
            this._recvItems = new Dictionary<string, Item>();

            //set bodys
            this._sendItems.Add("LOG_PRODUCT_NO", new Item("DEVICE_PLATFORM", null, null, "SERVICE"));

            // Receive items start empty and are filled only by SetRecvData, and their keys are the
            // tag names looked up in the reply.
            this._recvItems.Add("ID", new Item());
            this._recvItems.Add("PASSWORD", new Item());

            //set header
            string firstheader = MakeHeader("1.0", "0", "1");
            // SendDocument is built once here from the items added above, so items changed later
            // through GetItemFromSend do not reach the request.
            string body = MakeBody();
            this.SendDocument = MakeDocument(firstheader, body);

            password = pw;
        }

        #endregion create, destroy

        #region private
        private string MakeDocument(string header, string body)
        {
            string document = "<?xml" + " version=\"1.0\" " + "encoding=\"UTF-8\"?>";
            document += "<FUSMsg>";
            document += header;
            document += body;
            document += "</FUSMsg>";

            return document;
        }

        /// <summary>
        /// With the constructor's arguments this gives
        /// &lt;FUSHdr&gt;&lt;ProtoVer&gt;1.0&lt;/ProtoVer&gt;&lt;SessionID&gt;0&lt;/SessionID&gt;&lt;MsgID&gt;1&lt;/MsgID&gt;&lt;/FUSHdr&gt;,
        /// and the values are inserted without escaping.
        /// </summary>
        private string MakeHeader(string protoVer, string sessionID, string msgID)
        {
            string document = "<FUSHdr>";
            document += "<ProtoVer>" + protoVer + "</ProtoVer>";
            document += "<SessionID>" + sessionID + "</SessionID>";
            document += "<MsgID>" + msgID + "</MsgID>";
            document += "</FUSHdr>";
            return document;
        }


        /// <summary>
        /// Puts every send item with a non-empty Name inside one Put command with CmdID 1. With the
        /// single item the constructor adds, the Put holds
        /// &lt;DEVICE_PLATFORM&gt;&lt;Data&gt;SERVICE&lt;/Data&gt;&lt;/DEVICE_PLATFORM&gt;.
        /// </summary>
        private string MakeBody()
        {
            string document = "<FUSBody>";
            document += "<Put>";

            document += "<CmdID>1</CmdID>";

            Dictionary<string, Item>.ValueCollection valueCol = this._sendItems.Values;
            foreach (Item item in valueCol)
            {
                if ((item.Name != null) && (item.Name != ""))
                    document += item.GetXMLString();
            }

            document += "</Put>";
            document += "</FUSBody>";
            return document;
        }


        #endregion private

        #region public
        /// <summary>
        /// Returns NoValidData for a missing or empty reply and XmlParseError when the text is not
        /// well-formed XML. It returns NoValidData when a STATUS child of the first Results element
        /// is not exactly 200, and Success otherwise, including when no Results element exists.
        /// Receive items are filled before the status check, so they can change even when the
        /// result is NoValidData.
        /// </summary>
        public RecvDataError SetRecvData()
        {
            if (this.RecvDocument == null || this.RecvDocument == "")
                return RecvDataError.NoValidData;

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(this.RecvDocument);
                //each by set
                Dictionary<string, Item>.KeyCollection keyClo = this._recvItems.Keys;
                // SetItem only calls SetData on existing entries and never adds or removes keys,
                // so enumerating Keys while it runs does not invalidate the enumerator.
                foreach (string key in keyClo)
                    SetItem(xmlDoc, key);

                XmlNodeList nodeList = xmlDoc.GetElementsByTagName("Results");
                if (nodeList != null && nodeList.Count > 0)
                {
                    XmlNode mainNode = nodeList[0];
                    foreach (XmlNode node in mainNode.ChildNodes)
                    {
                        // Names are upper-cased before comparing, so Status, STATUS and status all
                        // match, but the value itself must be exactly 200.
                        if (node.Name.ToUpper().CompareTo("STATUS") == 0)
                        {
                            string result = node.InnerText;
                            if (result != "200")
                                return RecvDataError.NoValidData;
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.Message);
                return RecvDataError.XmlParseError;
            }

            return RecvDataError.Success;
        }

        /// <summary>
        /// Reads only the first element with the given tag name anywhere in the document, and if
        /// none exists the item keeps its previous values. Among its children a later Data
        /// overwrites an earlier one, the first Type with non-empty text goes to type, and any
        /// further Type goes to typeFormat.
        /// </summary>
        private void SetItem(XmlDocument doc, string name)
        {
            XmlNodeList itemList = doc.GetElementsByTagName(name);
            if (itemList != null && itemList.Count > 0)
            {
                XmlNode itemNode = itemList[0];
                string type = "", typeFormat = "", data = "";
                foreach (XmlNode node in itemNode.ChildNodes)
                {
                    if (node.Name.ToUpper().CompareTo("TYPE") == 0)
                    {
                        if (type == "")
                            type = node.InnerText;
                        else typeFormat = node.InnerText;
                    }

                    else if (node.Name.ToUpper().CompareTo("DATA") == 0)
                    {
                        data = node.InnerText;
                    }//if
                }//foreach
                this._recvItems[name].SetData(name, null, null, data);
            }//if
        }

        /// <summary>
        /// Returns null for an unknown key instead of throwing, so callers must check the result.
        /// Keys are lookup names such as LOG_PRODUCT_NO, not element names.
        /// </summary>
        public Item GetItemFromSend(string name)
        {
            if (this._sendItems.ContainsKey(name))
                return this._sendItems[name];
            else
                return null;
        }

        /// <summary>
        /// After the pw constructor only ID and PASSWORD are present, so any other key gives null.
        /// </summary>
        public Item GetItemFromRecv(string name)
        {
            if (this._recvItems.ContainsKey(name))
                return this._recvItems[name];
            else
                return null;
        }
        #endregion public

        /// <summary>
        /// Returns true only when the POST and the read succeed, the reply is non-empty,
        /// SetRecvData reports Success and the received PASSWORD data equals the stored password.
        /// Every network or read exception becomes false.
        /// </summary>
        public static bool SendServiceCenterLogIn(ServiceCenterLogIn info)
        {
            StreamReader sr;
            Stream receiveStream;

            try
            {
                string url = "http://fus.vendor.example/MS_TEST/msfus.php";
                try
                {
                    // When this per-user registry key exists, its value, or the default host if
                    // the value is absent, replaces the built-in host and the fixed path is
                    // appended. That value must end with a slash for the joined path to be
                    // well-formed.
                    Microsoft.Win32.RegistryKey adminCmdAgent = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                    if (adminCmdAgent != null)
                    {
                        url = (string)adminCmdAgent.GetValue("KiesServer", "http://fus.vendor.example/");
                        url += "MS_TEST/msfus.php";
                    }
                }
                catch (NullReferenceException e)
                {
                    FirmwareUpdateInfo.WriteTraceNotUseReg(e.StackTrace);
                }

                HttpWebRequest request = null;
                request = (HttpWebRequest)WebRequest.Create(url);
                FirmwareUpdateInfo.WriteTrace(url);
                request.Timeout = 60000; // define a 60s timer , prevent for a long time of non-responces
                request.Method = "POST"; // We use POST method to get xml document
                request.ContentType = "appliction/x-www-form-urlencoded";//Set the content type header
                request.UserAgent = "VENDOR_AGENT";//Set the useragent header
                //Set the content length header
                Byte[] PostMsgBytes = System.Text.Encoding.Default.GetBytes(info.SendDocument);
                // ContentLength is the byte count after encoding with the system default encoding,
                // which can exceed the character count for non-ASCII text.
                request.ContentLength = PostMsgBytes.Length;
                //Write the request out to the stream
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(PostMsgBytes, 0, PostMsgBytes.Length);
                requestStream.Close();
                //Get the response
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                receiveStream = response.GetResponseStream();
                // Each read on the response stream may block at most 5 seconds, separately from
                // the 60-second request timeout.
                receiveStream.ReadTimeout = 5000;
                sr = new StreamReader(receiveStream, Encoding.Default);
            }
            catch (Exception)
            {
                // Any failure while building the URL, sending or getting the response ends the
                // call here before sr exists, including a timeout or an HTTP error status raised
                // by GetResponse.
                return false;
            }

            try
            {
                info.RecvDocument = sr.ReadToEnd();
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs after both success and failure of ReadToEnd, so the streams are closed
                // before either return.
                sr.Close();
                receiveStream.Close();
            }

            FirmwareUpdateInfo.WriteTrace(info.SendDocument);
            // An empty reply skips parsing, since SetRecvData would only report NoValidData for
            // it.
            if (info.RecvDocument != "")
            {
                if (info.SetRecvData() == RecvDataError.Success)
                {
                    Common.Item password = info.GetItemFromRecv("PASSWORD");
                    // string.CompareTo returns a positive value when its argument is null, so a
                    // null expected password never matches.
                    if (password != null && password.Data != null && 0 == password.Data.CompareTo(info.password))
                    {
                        return true;
                    }

                }
            }

            return false;
        }
        /// <summary>
        /// SetRecvData returns one of these values, and only Success lets SendServiceCenterLogIn go
        /// on to the password check.
        /// </summary>
        public enum RecvDataError
        {
            Success,
            XmlParseError,
            NoValidData
        }

    }
    #endregion ServiceCenterLogIn class 
}
