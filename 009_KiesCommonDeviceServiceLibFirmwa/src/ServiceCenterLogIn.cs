/*
 * Logs in to a service center: it builds a fixed XML request, posts it over HTTP, parses the XML
 * reply and accepts the login when the returned PASSWORD data equals the password given at
 * construction. The password constructor fills the send and receive item tables and builds
 * SendDocument at once through MakeHeader, MakeBody and MakeDocument. SendServiceCenterLogIn posts
 * that document and stores the reply in RecvDocument. It then calls SetRecvData, which copies each
 * expected tag's Data into the receive items and checks the Status. Only the password constructor
 * creates the item tables that these later steps read.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Net;
using System.Xml;
using System.Security.Cryptography;


using System.IO;
using Microsoft.Win32;

using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{   
    public class ServiceCenterLogIn
    {
        /// <summary>
        /// Result of SetRecvData: NoValidData covers both an empty reply and a Status other than
        /// 200, so callers cannot tell those two apart.
        /// </summary>
        public enum RecvDataError
        {
            Success = 0,
            XmlParseError = 1,
            NoValidData = 2
        }	
        /// <summary>
        /// Send items are keyed by tag name and written into the Put body; receive items are keyed
        /// by the tag names searched for in the reply.
        /// </summary>
        Dictionary<string, Item> _sendItems;
        Dictionary<string, Item> _recvItems;

        /// <summary>
        /// Kept only to compare against the PASSWORD data returned by the server.
        /// </summary>
        string password;

        /// <summary>
        /// Built once in the constructor, so later changes to the send items do not reach the sent
        /// text.
        /// </summary>
        public string SendDocument { get; private set; }
        public string RecvDocument { get; set; }


        public ServiceCenterLogIn()
        {    
        }

        /// <summary>
        /// The items must be added before MakeBody runs, because the body is serialized from
        /// _sendItems at that moment.
        /// </summary>
        public ServiceCenterLogIn(string pw)
        {
            _sendItems = new Dictionary<string, Item>();
            _recvItems = new Dictionary<string, Item>();

            _sendItems.Add("LOG_PRODUCT_NO", new Item("DEVICE_PLATFORM", null, null, "SERVICE"));
            _recvItems.Add("ID", new Item());
            _recvItems.Add("PASSWORD", new Item());

            string header = MakeHeader(
                "1.0",	// header_protoVer
                "0",	// header_sessionID
                "1");	// header_msgID

            string body = MakeBody();

            SendDocument = MakeDocument(header, body);

            password = pw;
        }

        /*      Send Document 예           
        		<FUSMsg> 
        		<FUSHdr> 
        		<ProtoVer>1.0</ProtoVer> 
        		<SessionID>0</SessionID> 
        		<MsgID>1</MsgID> 
        		</FUSHdr> 
        		<FUSBody> 
        		<Put> 
        		 <CmdID>1</CmdID> 
        		 <LOG_PRODUCT_NO>SERVICE</LOG_PRODUCT_NO> - 각 제조사 장비 명 *(모바일 기준일경우 DEVICE_PLATFORM) 
        		</Put> 
        		</FUSBody> 
        		</FUSMsg> 
        */
        string MakeDocument(string header, string body)
        {
            // Pieces are concatenated in order (declaration, root open, header, body, root close),
            // and values go in exactly as passed.
            string document = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            document += "<FUSMsg>";
            document += header;
            document += body;
            document += "</FUSMsg>";

            return document;
        }
        string MakeHeader(string protoVer, string sessionID, string msgID)
        {
            string header = "<FUSHdr>";
            header += "<ProtoVer>" + protoVer + "</ProtoVer>";
            header += "<SessionID>" + sessionID + "</SessionID>";
            header += "<MsgID>" + msgID + "</MsgID>";
            header += "</FUSHdr>";

            return header;
        }
        string MakeBody()
        {
            string body = "<FUSBody>";
            body += "<Put>";
            body += "<CmdID>1</CmdID>";

            // Items with a null or empty Name are skipped, and the rest follow the dictionary's
            // enumeration order.
            Dictionary<string, Item>.ValueCollection values = _sendItems.Values;
            foreach (Item item in values)
            {
                if (item.Name != null && item.Name != "")
                {
                    body += item.GetXMLString();
                }
            }

            body += "</Put>";
            body += "</FUSBody>";

            return body;
        }

        /*	Recv Document 예
        		<FUSMsg> 
        		<FUSHdr> 
        		<ProtoVer>1.0</ProtoVer> 
        		<SessionID>0</SessionID> 
        		<MsgID>2</MsgID> 
        		</FUSHdr> 
        		<FUSBody> 
        		<Results> 
        		<Status>200</Status> - 200 : request success, 201 : request failue, 400 : request failure, no parameter O, 404 : no data, 500 : internal server error 
        		<Message /> 
        		<ID> 
        		<Type>String</Type> 
        		<Data>test</Data> 
        		</ID> 
        		<PASSWORD> 
        		<Type>String</Type> 
        		<Data>test</Data> 
        		</PASSWORD> 
        		</Results> 
        		</FUSBody> 
        		</FUSMsg> 
        */
        public RecvDataError SetRecvData()
        {
            // A null or empty reply is rejected before parsing, so LoadXml never sees it.
            if (RecvDocument == null || RecvDocument == "")
            {
                return RecvDataError.NoValidData;
            }

            XmlDocument recvDoc = new XmlDocument();
            try
            {
                recvDoc.LoadXml(RecvDocument);

                // Items are filled before the status check, so they can hold data even when
                // SetRecvData then returns NoValidData.
                Dictionary<string, Item>.KeyCollection keys = _recvItems.Keys;
                foreach (string key in keys)
                {
                    SetItem(recvDoc, key);
                }

                // Only the first Results element is checked, and if it has no Status child the
                // reply counts as Success; for example, Status 404 returns NoValidData.
                XmlNodeList list = recvDoc.GetElementsByTagName("Results");
                if (list != null && list.Count > 0)
                {
                    XmlNode resultNode = list[0];
                    foreach (XmlNode node in resultNode.ChildNodes)
                    {
                        if (node.Name.ToUpperInvariant() == "STATUS")
                        {
                            string status = node.InnerText;
                            if (status != "200") return RecvDataError.NoValidData;
                        }
                    }
                }
            }
            catch (System.Xml.XmlException ex)
            {
                // Only XmlException is caught here; it is traced and reported as XmlParseError.
                FirmwareUpdateInfo.WriteTrace(ex.Message);
                return RecvDataError.XmlParseError;
            }

            return RecvDataError.Success;
        }

        /// <summary>
        /// Uses the first element with this tag anywhere in the document, and if the tag is absent
        /// the item keeps its earlier data. The last Data child wins, and only data reaches
        /// SetData. The name must be a key of _recvItems, which holds because it is only called
        /// with those keys.
        /// </summary>
        void SetItem(XmlDocument doc, string name)
        {
            XmlNodeList list = doc.GetElementsByTagName(name);
            if (list != null && list.Count > 0)
            {
                XmlNode node = list[0];

                string type = "";
                string encode = "";
                string data = "";

                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name.ToUpperInvariant() == "TYPE")
                    {
                        if (type == "") type = child.InnerText;
                        else encode = child.InnerText;
                    }
                    else if (child.Name.ToUpperInvariant() == "DATA")
                    {
                        data = child.InnerText;
                    }
                }

                _recvItems[name].SetData(name, null, null, data);
            }
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        public Item GetItemFromSend(string name)
        {
            return _sendItems.ContainsKey(name) ? _sendItems[name] : null;
        }
        public Item GetItemFromRecv(string name)
        {
            return _recvItems.ContainsKey(name) ? _recvItems[name] : null;
        }

        /// <summary>
        /// Returns true only after the request succeeds, the reply is non-empty, SetRecvData
        /// returns Success and the PASSWORD data matches; every other path returns false.
        /// </summary>
        public static bool SendServiceCenterLogIn(ServiceCenterLogIn info)
        {
            StreamReader reader;
            Stream stream;
            try
            {
                string uri = @"http://update-server.example/MS_TEST/msfus.php";
                try
                {
                    RegistryKey subKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                    if (subKey != null)
                    {
                        // The registry value is a base to which the path is appended directly, so
                        // it needs a trailing separator; a base ending in "/" gives
                        // ".../MS_TEST/msfus.php".
                        uri = (string)subKey.GetValue("KiesServer", @"http://update-server.example/");
                        uri += "MS_TEST/msfus.php";
                    }
                }
                catch (NullReferenceException e)
                {
                    FirmwareUpdateInfo.WriteTrace(e.StackTrace);
                }
                
                HttpWebRequest req = null;
                req = (HttpWebRequest)HttpWebRequest.Create(uri);

                FirmwareUpdateInfo.WriteTrace(uri);

                // Allows 60 seconds for the request and response, and 5 seconds for each read of
                // the response stream.
                req.Timeout = 60000;
                req.Method = "POST";
                req.ContentType = "appliction/x-www-form-urlencoded";
                req.UserAgent = "QUAVILOR_KIES";

                // Encoding.Default is the system code page, and the reply is decoded the same way.
                // ContentLength is the byte count, not the character count.
                byte[] requestBuffer = Encoding.Default.GetBytes(info.SendDocument);
                req.ContentLength = requestBuffer.Length;
                Stream requestStream = req.GetRequestStream();
                requestStream.Write(requestBuffer, 0, requestBuffer.Length);
                requestStream.Close();

                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                stream = res.GetResponseStream();
                stream.ReadTimeout = 5000;

                reader = new StreamReader(stream, Encoding.Default);
            }
            catch (System.Exception)
            {
                // Any failure while connecting, sending or getting the response returns false with
                // no trace.
                return false;
            }

            try
            {
                info.RecvDocument = reader.ReadToEnd();
            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                // Runs whether or not ReadToEnd succeeded, so the response stream is released on
                // both paths.
                reader.Close();
                stream.Close();
            }
            // Both documents are written out before parsing, so a reply that later fails is still
            // saved.
            FirmwareUpdateInfo.MakeXMLFile(info.SendDocument, "LogInSend.xml");
            FirmwareUpdateInfo.MakeXMLFile(info.RecvDocument, "LogInRecv.xml");
            if (info.RecvDocument != "")
            {
                if (info.SetRecvData() == RecvDataError.Success)
                {
                    Item item = info.GetItemFromRecv("PASSWORD");
                    // Uses string.CompareTo, which compares by the current culture; a null Data or
                    // a missing item gives false.
                    if (item != null && item.Data != null && item.Data.CompareTo(info.password) == 0)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }
    }
}
