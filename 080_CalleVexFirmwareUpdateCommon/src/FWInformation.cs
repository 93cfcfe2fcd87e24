/*
 * Builds the XML request that reports one device's platform, model, firmware version, product code
 * and buyer code to the update server and asks for the latest firmware version, then parses the
 * server's reply into named items. The constructor fills the send items from UpdateDeviceInfo and
 * composes SendDocument once. A caller then stores the reply in RecvDocument and calls
 * SetRecvData, after which GetItemFromRecv returns the values the reply carried.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CalleVex.FirmwareUpdate.Common
{
    #region FWInformation class
    /// <summary>
    /// The firmware query of one device: the request that names the device (Put) and asks for the
    /// latest version (Get), and the items of the update server's reply.
    /// </summary>
    public class FWInformation
    {
        /// <summary>
        /// Both maps are keyed by XML element name; Add throws on a repeated key, so each name is
        /// added only once.
        /// </summary>
        private Dictionary<string, Item> _sendItems;
        private Dictionary<string, Item> _recvItems;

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

        /// <summary>
        /// The server can look the device up only when its platform and model are known.
        /// </summary>
        public bool IsFirmwareInfoReady
        {
            get;
            private set;
        }

        public FWInformation(UpdateDeviceInfo info)
        {
            this._sendItems = new Dictionary<string, Item>();
            this._recvItems = new Dictionary<string, Item>();

            this._sendItems.Add("DEVICE_PLATFORM", new Item("DEVICE_PLATFORM", null, null, info.DevicePlatform));
            this._sendItems.Add("DEVICE_MODEL_NAME", new Item("DEVICE_MODEL_NAME", null, null, info.ModelName));
            this._sendItems.Add("DEVICE_FW_VERSION", new Item("DEVICE_FW_VERSION", null, null, info.FirmwareVersion));
            this._sendItems.Add("DEVICE_PRODUCT_CODE", new Item("DEVICE_PRODUCT_CODE", null, null, info.ProductCode));
            this._sendItems.Add("DEVICE_BUYER_CODE", new Item("DEVICE_BUYER_CODE", null, null, info.BuyerCode));

            // LATEST_FW_VERSION is registered empty in advance, so MakeBody lists it in the Get
            // section and GetItemFromRecv finds it even when the reply has no data for it.
            this._recvItems.Add("LATEST_FW_VERSION", new Item());

            this.IsFirmwareInfoReady = !string.IsNullOrEmpty(info.DevicePlatform) && !string.IsNullOrEmpty(info.ModelName);

            // Header values are fixed (protocol 1.0, session 0, message 1), and the document is
            // built only here, so later changes to info never reach SendDocument.
            this.SendDocument = MakeDocument(MakeHeader("1.0", "0", "1"), MakeBody());
        }

        private string MakeDocument(string header, string body)
        {
            string document = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            document += "<FUSMsg>";
            document += header;
            document += body;
            document += "</FUSMsg>";
            return document;
        }

        private string MakeHeader(string protoVer, string sessionID, string msgID)
        {
            string document = "<FUSHdr>";
            document += "<ProtoVer>" + protoVer + "</ProtoVer>";
            document += "<SessionID>" + sessionID + "</SessionID>";
            document += "<MsgID>" + msgID + "</MsgID>";
            document += "</FUSHdr>";
            return document;
        }

        private string MakeBody()
        {
            string document = "<FUSBody>";
            document += "<Put>";
            document += "<CmdID>1</CmdID>";
            foreach (Item item in this._sendItems.Values)
            {
                // An item with no name would yield no element, so it is left out of the Put
                // section.
                if ((item.Name != null) && (item.Name != ""))
                    document += item.GetXMLString();
            }
            document += "</Put>";

            document += "<Get>";
            document += "<CmdID>2</CmdID>";
            // Each receive key becomes an empty element, for example <LATEST_FW_VERSION/>.
            foreach (string name in this._recvItems.Keys)
                document += "<" + name + "/>";
            document += "</Get>";
            document += "</FUSBody>";
            return document;
        }

        /// <summary>
        /// Every element of the reply that holds a Data element becomes a receive item under its
        /// name (the binary paths of each platform come this way); a Status other than 200 in
        /// Results means the server has nothing for this device.
        /// </summary>
        public RecvDataError SetRecvData()
        {
            // A null or empty reply returns NoValidData without any parsing.
            if (this.RecvDocument == null || this.RecvDocument == "")
                return RecvDataError.NoValidData;

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the reply are not fetched.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(this.RecvDocument);

                foreach (XmlNode dataNode in xmlDoc.GetElementsByTagName("Data"))
                {
                    // The Data element's parent name becomes the key:
                    // <LATEST_FW_VERSION><Data>x</Data></LATEST_FW_VERSION> sets LATEST_FW_VERSION
                    // to x, and a later Data under the same name overwrites it.
                    string name = dataNode.ParentNode.Name;
                    if (!this._recvItems.ContainsKey(name))
                        this._recvItems.Add(name, new Item());
                    this._recvItems[name].SetData(name, null, null, dataNode.InnerText);
                }

                // Only the first Results element is checked, and only after the items are stored,
                // so a status other than 200 returns NoValidData with the items already filled.
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName("Results");
                if (nodeList != null && nodeList.Count > 0)
                {
                    foreach (XmlNode node in nodeList[0].ChildNodes)
                    {
                        if (node.Name.ToUpper().CompareTo("STATUS") == 0 && node.InnerText != "200")
                            return RecvDataError.NoValidData;
                    }
                }
            }
            catch (XmlException e)
            {
                // LoadXml fails before any item is stored; exceptions other than XmlException are
                // not caught here.
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.Message);
                return RecvDataError.XmlParseError;
            }

            return RecvDataError.Success;
        }

        /// <summary>
        /// An unknown name gives null instead of throwing.
        /// </summary>
        public Item GetItemFromSend(string name)
        {
            if (this._sendItems.ContainsKey(name))
                return this._sendItems[name];
            else
                return null;
        }

        public Item GetItemFromRecv(string name)
        {
            if (this._recvItems.ContainsKey(name))
                return this._recvItems[name];
            else
                return null;
        }

        public enum RecvDataError
        {
            Success,
            XmlParseError,
            NoValidData
        }
    }
    #endregion FWInformation class
}
