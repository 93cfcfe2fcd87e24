/*
 * Builds an XML log report for one firmware update session and reads values back from the server's
 * response document. Callers fill the public properties and then call Set. Set copies them into
 * _sendItems, works out two elapsed-second timings and renders SendDocument as an FUSMsg envelope
 * made of a header and a Put body. Once the response text is stored in RecvDocument, SetRecvData
 * parses it and copies the DATA child of each matching element into the item of the same key in
 * _recvItems. Reset clears the properties and both dictionaries, and it must run before Set can
 * build a new report.
 */
namespace CalleVex.FirmwareUpdate.Common {
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class LogInformation {
        /// <summary>
        /// Maps each log element name to its Item, using the same string as key and as Item name.
        /// Set creates it on first use and fills it, MakeBody emits its values in the dictionary's
        /// enumeration order, and Reset empties it.
        /// </summary>
        private Dictionary<string, Item> _sendItems;
        /// <summary>
        /// Its keys are the element names that SetItem looks for in the response. Set only ensures
        /// the dictionary exists; SetRecvData updates only the keys that are already present.
        /// </summary>
        private Dictionary<string, Item> _recvItems;

        public string SendDocument { get; private set; }
        public string RecvDocument { get; set; }
        public string ProductNo { get; set; }
        public string SiteCode { get; set; }
        public string NationCode { get; set; }
        public string DeviceVersion { get; set; }
        public string ProductCode { get; set; }
        public string Model { get; set; }
        public string Report { get; set; }
        public string PhoneNumber { get; set; }
        public string IPAddress { get; set; }
        public string ElapseTime { get; set; }
        public string WebDownloadTime { get; set; }
        public string UpgradeTime { get; set; }
        /// <summary>
        /// Reset sets this to the current local time, and Set measures ElapseTime from it.
        /// </summary>
        public DateTime Startdt { get; set; }
        /// <summary>
        /// Set measures UpgradeTime from this value. Because it is publicly settable, it can be
        /// moved later than Startdt so that the upgrade time counts only from that point.
        /// </summary>
        public DateTime StartdtForUpgarde { get; set; }
        public string UpdateVersion { get; set; }
        public string UpdateMode { get; set; }
        public string LogString { get; set; }
        public string ClassificationCode { get; set; }
        /// <summary>
        /// Set tests and then sets this flag, so Set produces the document once per Reset.
        /// </summary>
        public bool bExcuteLog { get; set; }

        /// <summary>
        /// This must run before a second Set. Set refuses to run while bExcuteLog is true, and
        /// Dictionary.Add would throw on keys that are already present. StartdtForUpgarde starts
        /// with Startdt, so a report sent before the upgrade starts measures from here.
        /// </summary>
        public void Reset() {
            this.bExcuteLog = false;
            this.ProductNo = "";
            this.SiteCode = "";
            this.NationCode = "";
            this.DeviceVersion = "";
            this.ProductCode = "";
            this.Model = "";
            this.Report = "";
            this.PhoneNumber = "";
            this.IPAddress = "";
            this.ElapseTime = "";
            this.WebDownloadTime = "";
            this.UpgradeTime = "";
            this.Startdt = DateTime.UtcNow.ToLocalTime();
            this.StartdtForUpgarde = this.Startdt;
            this.UpdateVersion = "";
            this.UpdateMode = "";
            this.LogString = "";
            this.ClassificationCode = "";

            if (_sendItems != null) {
                _sendItems.Clear();
            }

            if (_recvItems != null) {
                _recvItems.Clear();
            }
        }

        /// <summary>
        /// Returns false and changes nothing when a report has already been built. Otherwise it
        /// adds 16 items in a fixed order and stores the rendered XML in SendDocument.
        /// </summary>
        public bool Set() {
            if (this.bExcuteLog == true) {
                return false;
            }
            else {
                if (this.bExcuteLog == false) {
                    this.bExcuteLog = true;
                }
            }

            if (_sendItems == null) {
                _sendItems = new Dictionary<string, Item>();
            }

            if (_recvItems == null) {
                _recvItems = new Dictionary<string, Item>();
            }

            _sendItems.Add(key: "LOG_PRODUCT_NO", value: new Item(name: "LOG_PRODUCT_NO", type: null, size: null, data: this.ProductNo));
            _sendItems.Add(key: "LOG_SITE_CODE", value: new Item(name: "LOG_SITE_CODE", type: null, size: null, data: this.SiteCode));
            _sendItems.Add(key: "LOG_NATION_CODE", value: new Item(name: "LOG_NATION_CODE", type: null, size: null, data: this.NationCode));
            _sendItems.Add(key: "LOG_DEVICE_VERSION", value: new Item(name: "LOG_DEVICE_VERSION", type: null, size: null, data: this.DeviceVersion));
            _sendItems.Add(key: "LOG_PRODUCT_CODE", value: new Item(name: "LOG_PRODUCT_CODE", type: null, size: null, data: this.ProductCode));
            _sendItems.Add(key: "LOG_MODEL", value: new Item(name: "LOG_MODEL", type: null, size: null, data: this.Model));
            _sendItems.Add(key: "LOG_REPORT", value: new Item(name: "LOG_REPORT", type: null, size: null, data: this.Report));
            _sendItems.Add(key: "LOG_PHONE_NO", value: new Item(name: "LOG_PHONE_NO", type: null, size: null, data: this.PhoneNumber));
            _sendItems.Add(key: "LOG_IP_ADDRESS", value: new Item(name: "LOG_IP_ADDRESS", type: null, size: null, data: this.IPAddress));
            _sendItems.Add(key: "LOG_CLASSIFICATION_CODE", value: new Item(name: "LOG_CLASSIFICATION_CODE", type: null, size: null, data: this.ClassificationCode));
            _sendItems.Add(key: "LOG_WEB_DOWNLOAD_TIME", value: new Item(name: "LOG_WEB_DOWNLOAD_TIME", type: null, size: null, data: this.WebDownloadTime));

            // Example: if StartdtForUpgarde was 90.6 seconds ago, Convert.ToInt32 rounds to the
            // nearest whole number, giving "91sec".
            var timeSpan = DateTime.UtcNow.ToLocalTime() - this.StartdtForUpgarde;

            // Any UpgradeTime or ElapseTime a caller assigned is overwritten here by the computed
            // text.
            this.UpgradeTime = Convert.ToInt32(timeSpan.TotalSeconds).ToString() + "sec";
            _sendItems.Add("LOG_UPGRADE_TIME", new Item(name: "LOG_UPGRADE_TIME", type: null, size: null, data: this.UpgradeTime));
            
            // The clock is read again here, so ElapseTime is measured a moment after UpgradeTime.
            timeSpan = DateTime.UtcNow.ToLocalTime() - this.Startdt;
            this.ElapseTime = Convert.ToInt32(timeSpan.TotalSeconds).ToString() + "sec";
            _sendItems.Add("LOG_ELAPSE_TIME", new Item(name: "LOG_ELAPSE_TIME", type: null, size: null, data: this.ElapseTime));
            _sendItems.Add("LOG_DEVICE_UPDATE_VERSION", new Item(name: "LOG_DEVICE_UPDATE_VERSION", type: null, size: null, data: this.UpdateVersion));
            _sendItems.Add("LOG_UPDATE_MODE", new Item(name: "LOG_UPDATE_MODE", type: null, size: null, data: this.UpdateMode));
            _sendItems.Add("LOG_TOTLOG", new Item(name: "LOG_TOTLOG", type: null, size: null, data: this.LogString));

            // The header always carries protocol "1.0", session "0" and message "1".
            string header = MakeHeader(protoVer: "1.0", sessionID: "0", msgID: "1");
            string body = MakeBody();
            this.SendDocument = MakeDocument(header: header, body: body);

            return true;
        }

        public LogInformation() {
        }

        /// <summary>
        /// Produces the XML declaration followed by &lt;FUSMsg&gt;, the header, the body and
        /// &lt;/FUSMsg&gt;, all by plain string concatenation.
        /// </summary>
        private string MakeDocument(string header, string body) {
            string doc = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            doc += "<FUSMsg>";
            doc += header;
            doc += body;
            doc += "</FUSMsg>";

            return doc;
        }

        private string MakeHeader(string protoVer, string sessionID, string msgID) {
            string header = "<FUSHdr>";
            header += "<ProtoVer>" + protoVer + "</ProtoVer>";
            header += "<SessionID>" + sessionID + "</SessionID>";
            header += "<MsgID>" + msgID + "</MsgID>";
            header += "</FUSHdr>";

            return header;
        }

        /// <summary>
        /// Wraps the items in &lt;FUSBody&gt;&lt;Put&gt; with a fixed CmdID of 1. Items whose Name
        /// is null or empty are left out, and each remaining item supplies its own XML fragment.
        /// </summary>
        private string MakeBody() {
            string body = "<FUSBody>";
            body += "<Put>";
            body += "<CmdID>1</CmdID>";

            var v = _sendItems.Values;
            foreach (var item in v) {
                if (item.Name != null && item.Name != "") {
                    body += item.GetXMLString();
                }
            }

            body += "</Put>";
            body += "</FUSBody>";

            return body;
        }

        /// <summary>
        /// Response부분의 값을 _recvItems의 item의 값으로 채운다
        /// </summary>
        /// <returns></returns>
        public bool SetRecvData() {
            // A missing or empty response returns false before any parsing takes place.
            if (this.RecvDocument == null || this.RecvDocument == "") {
                return false;
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // response.
            doc.XmlResolver = null;
            try {
                doc.LoadXml(RecvDocument);

                // Enumerating the keys is safe here because SetItem changes the Item objects
                // through SetData and never replaces dictionary entries.
                var keys = this._recvItems.Keys;
                foreach (var k in keys) {
                    SetItem(doc, k);
                }
            }
            catch (XmlException e) {
                // Only XmlException, which LoadXml raises on malformed text, is traced and turned
                // into false; other exception types propagate to the caller.
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// _recvItems의 name에 맞는 item 값을 채움
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        private void SetItem(XmlDocument doc, string name) {
            // The tag search covers the whole document and is case-sensitive; only the first
            // matching element is used.
            XmlNodeList nodeList = doc.GetElementsByTagName(name);
            if (nodeList != null && nodeList.Count > 0) {
                XmlNode node = nodeList[0];
                string type = "";
                string size = "";
                string data = "";

                // Child names are compared in upper case, so "Data" and "DATA" both match. If
                // several DATA children exist, the last one's text wins.
                foreach (XmlNode n in node.ChildNodes) {
                    if (n.Name.ToUpper().CompareTo("TYPE") == 0) {
                        if (type == "") { type = n.InnerText; }
                        else { size = n.InnerText; }
                    }
                    else if (n.Name.ToUpper().CompareTo("DATA") == 0) {
                        data = n.InnerText;
                    }
                }

                // The indexer cannot miss, because name comes from the dictionary's own keys.
                this._recvItems[name].SetData(name: name, type: null, size: null, data: data);
            }
        }
    }
}
