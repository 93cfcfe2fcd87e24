/*
 * Holds the fields of one update report and turns them into an XML "FUSMsg" document: a header
 * plus a "Put" body with one element per field. Reset clears everything and restarts both clocks.
 * Set then builds SendDocument once per Reset, computing the elapsed times at that moment. Item
 * renders and stores a single named element. SetRecvData reads values back from the reply in
 * RecvDocument for the keys in _recvItems.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;
using System.Net;
using System.Xml;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    /// <summary>
    /// One named XML element with optional Type, second Type and Data children.
    /// </summary>
    public class Item
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string TypeFormat { get; set; }
        public string Data { get; set; }

        public Item()
        {
            Name = null;
            Type = null;
            TypeFormat = null;
            Data = null;
        }

        public Item(string name, string type, string typeFormat, string data)
        {
            this.SetData(name, type, typeFormat, data);
        }

        public void SetData(string name, string type, string typeFormat, string data)
        {
            this.Name = name;
            this.Type = type;
            this.TypeFormat = typeFormat;
            this.Data = data;
        }

        /// <summary>
        /// Null or empty parts are left out, but the enclosing tags are always written, so an empty
        /// phone number gives "&lt;LOG_PHONE_NO&gt;&lt;/LOG_PHONE_NO&gt;". TypeFormat is written as
        /// a second Type element, which is how SetItem tells the two apart on reading.
        /// </summary>
        public string GetXMLString()
        {
            string retVal = "<" + this.Name + ">";

            if (this.Type != "" && this.Type != null)
            {
                retVal += "<Type>";
                retVal += this.Type;
                retVal += "</Type>";
            }

            if (this.TypeFormat != "" && this.TypeFormat != null)
            {
                retVal += "<Type>";
                retVal += this.TypeFormat;
                retVal += "</Type>";
            }

            if (this.Data != "" && this.Data != null)
            {
                retVal += "<Data>";
                retVal += this.Data;
                retVal += "</Data>";
            }

            retVal += "</" + this.Name + ">";

            return retVal;
        }
    }

    public class LogInformation
    {
        /// <summary>
        /// Send items keyed by element name. Dictionary.Add throws on a repeated key, so each key
        /// may be added only once between Resets.
        /// </summary>
        private Dictionary<string, Item> _sendItems;
        private Dictionary<string, Item> _recvItems;

        // Document Info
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
        public DateTime Startdt { get; set; }
        public DateTime StartdtForUpgarde { get; set; }
        public string UpdateVersion { get; set; }
        public string UpdateMode { get; set; }
        public string LogString { get; set; }
        public string ClassificationCode { get; set; }

        /// <summary>
        /// Set turns this on when it builds a document. While it is true, Set returns false and
        /// leaves SendDocument as it is.
        /// </summary>
        public Boolean bExcuteLog { get; set; }

        /// <summary>
        /// Sets every text field to "", stamps Startdt with the local time, and copies it to
        /// StartdtForUpgarde. It also empties both item maps if they exist and clears the guard, so
        /// the next Set builds a fresh document.
        /// </summary>
        public void Reset()
        {
            bExcuteLog = false;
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
            ClassificationCode = "";

            if (this._sendItems != null)
            {
                this._sendItems.Clear();
            }
            if (this._recvItems != null)
            {
                this._recvItems.Clear();
            }
        }

        /// <summary>
        /// Returns false without changes if a document was already built since Reset. Otherwise it
        /// fills _sendItems from the current fields and stores the assembled XML in SendDocument.
        /// The maps are cleared only by Reset, so the guard is what keeps the Add calls from
        /// hitting duplicate keys.
        /// </summary>
        public bool Set()
        {
            string header;
            string body;

            if (bExcuteLog == true)
            {
                return false;
            }
            else
            {
                if (bExcuteLog != true)
                {
                    bExcuteLog = true;
                }
            }

            if (this._sendItems == null)
            {
                this._sendItems = new Dictionary<string, Item>();
            }

            if (this._recvItems == null)
            {
                this._recvItems = new Dictionary<string, Item>();
            }

            this._sendItems.Add("LOG_PRODUCT_NO", new Item("LOG_PRODUCT_NO", null, null, this.ProductNo));
            this._sendItems.Add("LOG_SITE_CODE", new Item("LOG_SITE_CODE", null, null, this.SiteCode));
            this._sendItems.Add("LOG_NATION_CODE", new Item("LOG_NATION_CODE", null, null, this.NationCode));
            this._sendItems.Add("LOG_DEVICE_VERSION", new Item("LOG_DEVICE_VERSION", null, null, this.DeviceVersion));
            this._sendItems.Add("LOG_PRODUCT_CODE", new Item("LOG_PRODUCT_CODE", null, null, this.ProductCode));
            this._sendItems.Add("LOG_MODEL", new Item("LOG_MODEL", null, null, this.Model));
            this._sendItems.Add("LOG_REPORT", new Item("LOG_REPORT", null, null, this.Report));
            this._sendItems.Add("LOG_PHONE_NO", new Item("LOG_PHONE_NO", null, null, this.PhoneNumber));
            this._sendItems.Add("LOG_IP_ADDRESS", new Item("LOG_IP_ADDRESS", null, null, this.IPAddress));
            this._sendItems.Add("LOG_CLASSIFICATION_CODE", new Item("LOG_CLASSIFICATION_CODE", null, null, this.ClassificationCode));
            this._sendItems.Add("LOG_WEB_DOWNLOAD_TIME", new Item("LOG_WEB_DOWNLOAD_TIME", null, null, this.WebDownloadTime));

            // If SetStartUpgradeTime was never called, StartdtForUpgarde is still the Reset time.
            TimeSpan ts = DateTime.UtcNow.ToLocalTime() - StartdtForUpgarde;
            // Whole seconds, rounded: 125.4 s since the upgrade start gives "125sec".
            UpgradeTime = Convert.ToInt32(ts.TotalSeconds).ToString() + "sec";
            this._sendItems.Add("LOG_UPGRADE_TIME", new Item("LOG_UPGRADE_TIME", null, null, this.UpgradeTime));

            ts = DateTime.UtcNow.ToLocalTime() - Startdt;
            ElapseTime = Convert.ToInt32(ts.TotalSeconds).ToString() + "sec";
            this._sendItems.Add("LOG_ELAPSE_TIME", new Item("LOG_ELAPSE_TIME", null, null, this.ElapseTime));

            this._sendItems.Add("LOG_DEVICE_UPDATE_VERSION", new Item("LOG_DEVICE_UPDATE_VERSION", null, null, this.UpdateVersion));
            this._sendItems.Add("LOG_UPDATE_MODE", new Item("LOG_UPDATE_MODE", null, null, this.UpdateMode));
            this._sendItems.Add("LOG_TOTLOG", new Item("LOG_TOTLOG", null, null, this.LogString));

            // Fixed header values: protocol "1.0", session "0", message "1".
            header = this.MakeHeader("1.0", "0", "1");
            body = this.MakeBody();

            this.SendDocument = this.MakeDocument(header, body);

            return true;
        }

        public LogInformation()
        {
        }

        private string MakeDocument(string header, string body)
        {
            string xmlString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

            xmlString += "<FUSMsg>";

            xmlString += header;
            xmlString += body;

            xmlString += "</FUSMsg>";

            return xmlString;
        }

        private string MakeHeader(string protoVer, string sessionID, string msgID)
        {
            string retVal = "<FUSHdr>";

            retVal += "<ProtoVer>" + protoVer + "</ProtoVer>";
            retVal += "<SessionID>" + sessionID + "</SessionID>";
            retVal += "<MsgID>" + msgID + "</MsgID>";

            retVal += "</FUSHdr>";

            return retVal;
        }

        /// <summary>
        /// Emits one element per send item in the dictionary's enumeration order, skipping items
        /// with no name, inside Put with a fixed CmdID of 1.
        /// </summary>
        private string MakeBody()
        {
            string retVal = "<FUSBody>";

            retVal += "<Put>";
            retVal += "<CmdID>1</CmdID>";

            Dictionary<string, Item>.ValueCollection valColl = this._sendItems.Values;

            foreach (Item item in valColl)
            {
                if (item.Name != null && item.Name != "")
                {
                    retVal += item.GetXMLString();
                }
            }

            retVal += "</Put>";

            retVal += "</FUSBody>";

            return retVal;
        }

        /// <summary>
        /// Returns false for a null or empty reply, or for one that fails to parse. Otherwise it
        /// updates each key already in _recvItems and returns true; elements whose names are not
        /// keys there are ignored.
        /// </summary>
        public bool SetRecvData()
        {

            if (this.RecvDocument == null || this.RecvDocument == "")
            {
                return false;
            }

            XmlDocument doc = new XmlDocument();

            try
            {
                doc.LoadXml(this.RecvDocument);

                Dictionary<string, Item>.KeyCollection keyCollection = this._recvItems.Keys;

                foreach (string key in keyCollection)
                {
                    this.SetItem(doc, key);
                }
            }
            catch (XmlException ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.Message);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses only the first element with the given tag; a missing tag leaves the stored item
        /// unchanged. The first Type child is read as the type and any later one as the format,
        /// matching GetXMLString. Only the name and data are stored back.
        /// </summary>
        private void SetItem(XmlDocument doc, string name)
        {
            XmlNodeList xmlNodeList = doc.GetElementsByTagName(name);

            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                XmlNode xmlNode = xmlNodeList[0];

                string type = "";
                string typeFormat = "";
                string data = "";

                foreach (XmlNode childNode in xmlNode.ChildNodes)
                {
                    if (childNode.Name.ToUpperInvariant().CompareTo("TYPE") == 0)
                    {
                        if (type == "")
                        {
                            type = childNode.InnerText;
                        }
                        else
                        {
                            typeFormat = childNode.InnerText;
                        }
                    }
                    else if (childNode.Name.ToUpperInvariant().CompareTo("DATA") == 0)
                    {
                        data = childNode.InnerText;
                    }
                }

                this._recvItems[name].SetData(name, null, null, data);
            }
        }
    }
}
