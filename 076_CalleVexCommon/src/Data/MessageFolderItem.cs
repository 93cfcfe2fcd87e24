#region Header
// -----------------
// class : MessageFolderItem
// -------
// 
// This class contains the MessageFolderItem.cs.
// 
// ------------------
#endregion
#region Reference
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.Xml;
#endregion


namespace CalleVex.Common.Data
{
    /// <summary>
    /// Describes one message folder on a device and converts it to and from three forms: a property
    /// list, an XML element and a save-data record. A class-wide counter supplies IDs for new
    /// folders, and every path that loads an existing ID raises the counter past it, so existing
    /// folders should be loaded before new ones are created to keep IDs unique.
    /// </summary>
    public class MessageFolderItem
    {
        /// <summary>
        /// Next ID to hand out, shared by all instances. Example: loading folders with IDs 3 and 7
        /// leaves it at 8, so the next new folder gets 8 and the counter moves to 9.
        /// </summary>
        private static int _idMax = 0;
        
        /// <summary>
        /// Stays -1 when a loader finds no ID, as when the property list is null or the XML has no
        /// ID attribute.
        /// </summary>
        private int _id = -1;        
        private int _deviceID;
        private string _deviceName;
        private int _suid;
        private SMSMode _mode;
        private string _folderName;
        private int _parent_ID;
        private AttributeType _attribute;

        /// <summary>
        /// Restores a folder from a saved record, keeping its ID and raising the counter past it.
        /// </summary>
        public MessageFolderItem(MessageFolderItemSaveData saveData)
        {
            InitData(saveData);
        }

        /// <summary>
        /// Keeps the given ID; the counter only moves up, so an ID lower than the counter leaves
        /// the counter unchanged.
        /// </summary>
        public MessageFolderItem(
            int id,
            int deviceID,
            string deviceName,
            int suid ,
            SMSMode mode ,
            string folderName ,
            int parent_id ,
            AttributeType attribute)
        {
            _id = id;
            if (_id >= _idMax)
                _idMax = _id + 1;
            _deviceID = deviceID;
            _deviceName = deviceName;
            _suid = suid;
            _mode = mode;
            _folderName = folderName;
            _parent_ID = parent_id;
            _attribute = attribute;
        }

        /// <summary>
        /// Creates a new folder and takes the next ID from the shared counter.
        /// </summary>
        public MessageFolderItem(
            int deviceID,
            string deviceName,
            int suid ,
            SMSMode mode ,
            string folderName ,
            int parent_id ,
            AttributeType attribute)
        {
            _id = _idMax;
            _idMax ++;
            _deviceID = deviceID;
            _deviceName = deviceName;
            _suid = suid;
            _mode = mode;
            _folderName = folderName;
            _parent_ID = parent_id;
            _attribute = attribute;
        }

        /// <summary>
        /// Builds a folder from a device data item; a null item leaves every field at its default.
        /// </summary>
        public MessageFolderItem(IDataItem folderItem)
        {
            InitData(folderItem);
        }

        public MessageFolderItem(XmlNode folderNode)
        {
            InitData(folderNode);
        }

        public int ID
        {
            get
            {
                return _id;
            }
        }

        public int DeviceID
        {
            get
            {
                return _deviceID;
            }
        }

        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
        }

        public int SUID
        {
            get
            {
                return _suid;
            }
        }

        public SMSMode Mode
        {
            get
            {
                return _mode;
            }
        }

        /// <summary>
        /// This is the only property with a setter, so a folder can be renamed while its ID, device
        /// and parent stay fixed.
        /// </summary>
        public string FolderName
        {
            get
            {
                return _folderName;
            }
            set
            {
                _folderName = value;
            }
        }

        public int Parent_ID
        {
            get
            {
                return _parent_ID;
            }
        }

        public AttributeType Attribute
        {
            get
            {
                return _attribute;
            }
        }

        /// <summary>
        /// Matches each property by name and ignores names it does not know; when a name repeats,
        /// the last value wins. Numeric values go through ToString and int.Parse, so a non-numeric
        /// value throws FormatException and stops loading part way.
        /// </summary>
        private void InitData(IDataItem folderItem)
        {
            if (folderItem == null)
            {
                return;
            }
            List<IProperty> propList = folderItem.PropertyList;
            foreach (IProperty prop in propList)
            {
                switch (prop.Name)
                {
                    case "ID":
                        _id = int.Parse(prop.Value.ToString());
                        if (_id >= _idMax)
                            _idMax = _id + 1;
                        break;
                    case "DEVICE_ID":
                        _deviceID = int.Parse(prop.Value.ToString());
                        break;
                    case "DEVICE_NAME":
                        _deviceName = (string)prop.Value;
                        break;
                    case "SUID":
                        _suid = int.Parse(prop.Value.ToString());
                        break;
                    case "MODE":
                        // Only the exact spellings "Home" and "Business" are matched here; any
                        // other value leaves the mode at its default.
                        switch ((string)prop.Value)
                        {
                            case "Home":
                                _mode = SMSMode.Home;
                                break;
                            case "Business":
                                _mode = SMSMode.Business;
                                break;
                        }
                        break;
                    case "NAME":
                        _folderName = (string)prop.Value;
                        break;
                    case "PARENT_ID":
                        _parent_ID = int.Parse(prop.Value.ToString());
                        break;
                    case "ATTRIBUTE":
                        // Here the read-only flag is matched only as spelled "READ_ONRY";
                        // unmatched text leaves the attribute unchanged.
                        switch ((string)prop.Value)
                        {
                            case "NORMAL":
                                _attribute = AttributeType.NORMAL;
                                break;
                            case "READ_ONRY":
                                _attribute = AttributeType.READ_ONRY;
                                break;
                            case "DISABLE_DEL":
                                _attribute = AttributeType.DISABLE_DEL;
                                break;
                            case "HIDDEN":
                                _attribute = AttributeType.HIDDEN;
                                break;
                            case "LOCK":
                                _attribute = AttributeType.LOCK;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads each attribute by name and skips the absent ones; ID, DEVICE_ID, SUID and
        /// PARENT_ID go through int.Parse, so non-numeric text throws FormatException.
        /// </summary>
        private void InitData(XmlNode folderNode)
        {
            XmlAttribute xmlAttr = folderNode.Attributes["ID"];
            if (xmlAttr != null)
            {
                    _id = int.Parse(xmlAttr.Value);
                    if (_id >= _idMax)
                        _idMax = _id + 1;
            }
            xmlAttr = folderNode.Attributes["DEVICE_ID"];
            if (xmlAttr != null)
            {
                    _deviceID = int.Parse(xmlAttr.Value);
            }
            xmlAttr = folderNode.Attributes["DEVICE_NAME"];
            if (xmlAttr != null)
            {
                    _deviceName = xmlAttr.Value;
            }
            xmlAttr = folderNode.Attributes["SUID"];
            if (xmlAttr != null)
            {
                    _suid = int.Parse(xmlAttr.Value);
            }
            xmlAttr = folderNode.Attributes["MODE"];
            if (xmlAttr != null)
            {
                    // XML uses upper-case "HOME" and "BUSINESS", matching what GetXmlNode writes,
                    // unlike the mixed case of the property list.
                    switch (xmlAttr.Value)
                    {
                        case "HOME":
                            _mode = SMSMode.Home;
                            break;
                        case "BUSINESS":
                            _mode = SMSMode.Business;
                            break;
                    }
            }
            xmlAttr = folderNode.Attributes["NAME"];
            if (xmlAttr != null)
            {
                    _folderName = xmlAttr.Value;
            }
            xmlAttr = folderNode.Attributes["PARENT_ID"];
            if (xmlAttr != null)
            {
                    _parent_ID = int.Parse(xmlAttr.Value);
            }
            xmlAttr = folderNode.Attributes["ATTRIBUTE"];
            if (xmlAttr != null)
            {
                    switch (xmlAttr.Value)
                    {
                        case "NORMAL":
                            _attribute = AttributeType.NORMAL;
                            break;
                        // Both spellings map to the same value, so files holding either one load,
                        // and GetXmlNode writes "READ_ONLY" back.
                        case "READ_ONRY":
                        case "READ_ONLY":
                            _attribute = AttributeType.READ_ONRY;
                            break;
                        case "DISABLE_DEL":
                            _attribute = AttributeType.DISABLE_DEL;
                            break;
                        case "HIDDEN":
                            _attribute = AttributeType.HIDDEN;
                            break;
                        case "LOCK":
                            _attribute = AttributeType.LOCK;
                            break;
                    }
            }
        }

        /// <summary>
        /// Copies every field as is, so a record from GetSaveData restores an identical folder, and
        /// raises the shared counter past the restored ID.
        /// </summary>
        private void InitData(MessageFolderItemSaveData saveData)
        {
            _id = saveData.ID;
            if (_id >= _idMax)
                _idMax = _id + 1;
            _deviceID = saveData.DeviceID;
            _deviceName = saveData.DeviceName;
            _suid = saveData.Suid;
            _mode = saveData.Mode;
            _folderName = saveData.FolderName;
            _parent_ID = saveData.Parent_ID;
            _attribute = saveData.Attribute;
        }

        /// <summary>
        /// Builds a Folder element owned by the given document but does not insert it; the caller
        /// must append it. The output reads back through the XmlNode constructor.
        /// </summary>
        public XmlNode GetXmlNode(XmlDocument document)
        {
            XmlElement folderElement = document.CreateElement("Folder");
            folderElement.SetAttribute("ID", _id.ToString());
            folderElement.SetAttribute("DEVICE_ID", _deviceID.ToString());
            folderElement.SetAttribute("DEVICE_NAME", _deviceName);
            folderElement.SetAttribute("SUID", _suid.ToString());
            // A mode other than Home or Business writes no MODE attribute, so reading it back
            // leaves the mode at its default.
            switch (_mode)
            {
                case SMSMode.Home:
                    folderElement.SetAttribute("MODE", "HOME");
                    break;
                case SMSMode.Business:
                    folderElement.SetAttribute("MODE", "BUSINESS");
					break;
            }
            folderElement.SetAttribute("NAME", _folderName);
            folderElement.SetAttribute("PARENT_ID", _parent_ID.ToString());
            // The same holds for ATTRIBUTE: a value outside the five listed cases is left out of
            // the element.
            switch (_attribute)
            {
                case AttributeType.NORMAL:
                    folderElement.SetAttribute("ATTRIBUTE", "NORMAL");
                    break;
                case AttributeType.READ_ONRY:
                    folderElement.SetAttribute("ATTRIBUTE", "READ_ONLY");
                    break;
                case AttributeType.DISABLE_DEL:
                    folderElement.SetAttribute("ATTRIBUTE", "DISABLE_DEL");
                    break;
                case AttributeType.HIDDEN:
                    folderElement.SetAttribute("ATTRIBUTE", "HIDDEN");
                    break;
                case AttributeType.LOCK:
                    folderElement.SetAttribute("ATTRIBUTE", "LOCK");
                    break;
            }
            return folderElement;
        }

        /// <summary>
        /// Snapshots the current values into a new record; later renames of this folder do not
        /// change the record.
        /// </summary>
        public MessageFolderItemSaveData GetSaveData()
        {
            MessageFolderItemSaveData saveData = new MessageFolderItemSaveData()
            {
                ID = this.ID,
                DeviceID = this.DeviceID,
                DeviceName = this.DeviceName,
                Suid = this.SUID,
                Mode = this.Mode,
                FolderName = this.FolderName,
                Parent_ID = this.Parent_ID,
                Attribute = this.Attribute
            };
            return saveData;
        }
    }
}
