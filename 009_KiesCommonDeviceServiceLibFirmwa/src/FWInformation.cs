using System;
using System.Collections.Generic;
using System.Xml;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    /// <summary>
    /// The firmware update query of one device: the FUSMsg document that tells the update server
    /// the device's platform, model, firmware version and codes, and the items of the server's
    /// answer (latest version, binary paths, announce, description, ...).
    /// </summary>
    public class FWInformation
    {
        public enum RecvDataError
        {
            Success = 0,
            XmlParseError = 1,
            NoValidData = 2
        }

        Dictionary<string, Item> _sendItems;
        Dictionary<string, Item> _recvItems;

        public string SendDocument { get; private set; }
        public string RecvDocument { get; set; }

        /// <summary>
        /// True when the device names its platform, model and firmware version, so that the
        /// server can be asked.
        /// </summary>
        public bool IsFirmwareInfoReady { get; private set; }

        public FWInformation(UpdateDeviceInfo info)
        {
            _sendItems = new Dictionary<string, Item>();
            _recvItems = new Dictionary<string, Item>();

            _sendItems.Add("DEVICE_PLATFORM", new Item("DEVICE_PLATFORM", null, null, info.DevicePlatform));
            _sendItems.Add("DEVICE_MODEL_NAME", new Item("DEVICE_MODEL_NAME", null, null, info.ModelName));
            _sendItems.Add("DEVICE_FW_VERSION", new Item("DEVICE_FW_VERSION", null, null, info.FirmwareVersion));
            _sendItems.Add("DEVICE_PRODUCT_CODE", new Item("DEVICE_PRODUCT_CODE", null, null, info.ProductCode));
            _sendItems.Add("DEVICE_BUYER_CODE", new Item("DEVICE_BUYER_CODE", null, null, info.BuyerCode));

            IsFirmwareInfoReady = !string.IsNullOrEmpty(info.DevicePlatform)
                && !string.IsNullOrEmpty(info.ModelName)
                && !string.IsNullOrEmpty(info.FirmwareVersion);

            string document = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            document += "<FUSMsg>";
            document += "<FUSHdr>";
            document += "<ProtoVer>1.0</ProtoVer>";
            document += "<SessionID>0</SessionID>";
            document += "<MsgID>1</MsgID>";
            document += "</FUSHdr>";
            document += "<FUSBody>";
            document += "<Put>";
            document += "<CmdID>1</CmdID>";
            foreach (Item item in _sendItems.Values)
            {
                if (item.Name != null && item.Name != "")
                {
                    document += item.GetXMLString();
                }
            }
            document += "</Put>";
            document += "<Get>";
            document += "<CmdID>2</CmdID>";
            document += "<LATEST_FW_VERSION/>";
            document += "</Get>";
            document += "</FUSBody>";
            document += "</FUSMsg>";
            SendDocument = document;
        }

        /// <summary>
        /// Reads every item of the answer's body sections (the first of each name counts; items of
        /// an earlier answer that this one lacks stay); NoValidData when there is no answer or its Results status is other than 200.
        /// </summary>
        public RecvDataError SetRecvData()
        {
            if (RecvDocument == null || RecvDocument == "")
            {
                return RecvDataError.NoValidData;
            }

            XmlDocument recvDoc = new XmlDocument();
            try
            {
                recvDoc.LoadXml(RecvDocument);
            }
            catch (XmlException ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.Message);
                return RecvDataError.XmlParseError;
            }

            List<string> read = new List<string>();
            RecvDataError result = RecvDataError.Success;
            XmlNodeList bodies = recvDoc.GetElementsByTagName("FUSBody");
            if (bodies == null || bodies.Count == 0)
            {
                return RecvDataError.NoValidData;
            }

            foreach (XmlNode section in bodies[0].ChildNodes)
            {
                foreach (XmlNode node in section.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Element)
                        continue;

                    string name = node.Name;
                    if (name.ToUpperInvariant() == "CMDID" || name.ToUpperInvariant() == "MESSAGE")
                        continue;
                    if (name.ToUpperInvariant() == "STATUS")
                    {
                        if (node.InnerText != "200")
                            result = RecvDataError.NoValidData;
                        continue;
                    }
                    if (!read.Contains(name))
                    {
                        read.Add(name);
                        _recvItems[name] = GetItem(node);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The first Type child is the type and a later one the type format, as Item writes them.
        /// </summary>
        Item GetItem(XmlNode node)
        {
            string type = "";
            string typeFormat = "";
            string data = "";

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name.ToUpperInvariant() == "TYPE")
                {
                    if (type == "") type = child.InnerText;
                    else typeFormat = child.InnerText;
                }
                else if (child.Name.ToUpperInvariant() == "DATA")
                {
                    data = child.InnerText;
                }
            }

            return new Item(node.Name, type, typeFormat, data);
        }

        public Item GetItemFromSend(string name)
        {
            return _sendItems.ContainsKey(name) ? _sendItems[name] : null;
        }

        public Item GetItemFromRecv(string name)
        {
            return _recvItems.ContainsKey(name) ? _recvItems[name] : null;
        }
    }
}
