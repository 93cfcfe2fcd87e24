/*
 * Reads a device's capability metadata XML from that device's local database file and answers
 * questions about it. LoadXML must succeed first: it gets the PROPVALUE text from the METADATA
 * table, then parses it into an XmlDocument. GetProperty and GetMaxCount then search the DataStore
 * elements for the one whose SourceRef matches an application name. GetProperty returns the
 * matching Property's child elements as name/value pairs in a DevPropertyWrapper. That wrapper's
 * accessors look values up by name without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces;

namespace CalleVex.Common.Util
{
    /// <summary>
    /// A single name/value pair copied from one child node of a metadata Property element.
    /// </summary>
    public class DevProperty
    {
        public string PropName { get; set; }
        public string PropValue { get; set; }
    }

    /// <summary>
    /// Wraps the child entries of one Property element. Each accessor scans PropList in order and
    /// returns the first entry whose name matches without regard to case.
    /// </summary>
    public class DevPropertyWrapper
    {
        public DevPropertyWrapper()
        {
            PropList = new List<DevProperty>();
        }

        public List<DevProperty> PropList { get; set; }

        public string PropName
        {
            get
            {
                foreach (DevProperty prop in PropList)
                {
                    // The names are upper-cased before comparing, so "PropName", "propname" and
                    // "PROPNAME" all match. If nothing matches, the result is an empty string.
                    if (prop.PropName.ToUpper().CompareTo("PROPNAME") == 0)
                        return prop.PropValue;
                }

                return "";
            }
        }

        public string DataType
        {
            get
            {
                foreach (DevProperty prop in PropList)
                {
                    if (prop.PropName.ToUpper().CompareTo("DATATYPE") == 0)
                        return prop.PropValue;
                }

                return "";
            }
        }

        public List<string> ValueEnums
        {
            get
            {
                List<string> list = new List<string>();
                foreach (DevProperty prop in PropList)
                {
                    // Unlike the single-value accessors, this collects every matching entry in
                    // list order and returns an empty list when there are none.
                    if (prop.PropName.ToUpper().CompareTo("VALENUM") == 0)
                        list.Add(prop.PropValue);
                }

                return list;
            }
        }

        public int MaxValue
        {
            get
            {
                foreach (DevProperty prop in PropList)
                {
                    // The numeric accessors return 0 when the entry is absent, so a stored "0"
                    // cannot be told apart from a missing entry. int.Parse throws on text that is
                    // not numeric, such as "abc" or "".
                    if (prop.PropName.ToUpper().CompareTo("MAXVALUE") == 0)
                        return int.Parse(prop.PropValue);
                }

                return 0;
            }
        }
        public int MinValue
        {
            get
            {
                foreach (DevProperty prop in PropList)
                {

                    if (prop.PropName.ToUpper().CompareTo("MINVALUE") == 0)
                        return int.Parse(prop.PropValue);
                }

                return 0;
            }
        }

        public int MaxSize
        {
            get
            {
                foreach (DevProperty prop in PropList)
                {
                    if (prop.PropName.ToUpper().CompareTo("MAXSIZE") == 0)
                        return int.Parse(prop.PropValue);
                }

                return 0;
            }
        }

        public string LimitedValue
        {
            get
            {
                foreach (DevProperty prop in PropList)
                {
                    if (prop.PropName.ToUpper().CompareTo("LIMITEDVALUE") == 0)
                        return prop.PropValue;
                }

                return "";
            }
        }

        public int GetPropertyValueInt(string propName)
        {
            foreach (DevProperty prop in PropList)
            {
                // This is the general form of the numeric accessors. For example,
                // GetPropertyValueInt("maxsize") finds an entry named "MaxSize" holding "40" and
                // returns 40.
                if (prop.PropName.ToUpper().CompareTo(propName.ToUpper()) == 0)
                    return int.Parse(prop.PropValue);
            }

            return 0;
        }
    }

    /// <summary>
    /// The parser holds the parsed document and the raw metadata string for a single device ID
    /// between calls.
    /// </summary>
    public class DeviceMetadatParser
    {
        #region fields
        private XmlDocument _XmlDoc;
        /// <summary>
        /// These initial message texts are replaced by ApplyResource, which runs in the constructor
        /// after the field initializers.
        /// </summary>
        string res_loadDeviceInfo = Resources.Res.CMN_FailToLoadDevInfo;
        string res_isnotProperty = Resources.Res.CMN_IsNotPorperty;

        private int DeviceID { get; set; }
        /// <summary>
        /// Filled by ReadMetadataFromDB; it stays empty if no PROPVALUE property was found.
        /// </summary>
        string _metadata = "";
        #endregion

        #region Constructors
        public DeviceMetadatParser(int deviceID)
        {
            DeviceID = deviceID;
            ApplyResource();
        }
        #endregion

        #region Properties
        /// <summary>
        /// This is true once LoadXML has created the document object.
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                if (_XmlDoc != null) return true;
                return false;
            }
        }
        #endregion

        #region Methods
        private bool ReadMetadataFromDB()
        {
            try
            {
                // The database file name is the device ID padded to eight digits. For example,
                // device 42 reads "00000042.dat" in the application data subfolder.
                string dbFileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + string.Format("\\Quavilor\\Kies\\{0:D8}.dat", DeviceID);
                IDeviceDataService service = ServiceManager.Resolve<IDeviceDataService>();
                IPIMSDBHandler dbHandler = service.PIMSDBCreater(null, true);
                dbHandler.OpenDB(dbFileName);
                List<IDataItem> dataItems = new List<IDataItem>();
                dbHandler.readDataFromTable("", "METADATA", ref dataItems);

                if (dataItems == null || dataItems.Count == 0)
                {
                    return false;
                }

                // Only the first row returned is examined. If several properties are named
                // PROPVALUE, the last one wins.
                for (int i = 0; i < dataItems[0].PropertyList.Count; i++)
                {
                    if (dataItems[0].PropertyList[i].Name == "PROPVALUE")
                    {
                        _metadata = (string)dataItems[0].PropertyList[i].Value;
                    }
                }

                dbHandler.CloseDB();


                // An empty metadata string makes the read report failure, so LoadXML stops before
                // creating a document.
                if (_metadata.Length <= 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // The message box shows both the message and the stack trace.
                MessageBox.Show(ex.Message + ex.StackTrace);
                return true;
            }
        }

        public bool LoadXML()
        {
            try
            {
                // The database read must come first, because it fills _metadata, which is what
                // gets parsed here.
                if (!ReadMetadataFromDB())
                {
                    return false;
                }

                _XmlDoc = new XmlDocument();
                // With no resolver, external DTDs or entities that the metadata refers to are not
                // fetched while parsing.
                _XmlDoc.XmlResolver = null;

                if (_metadata == null || _metadata.Length <= 0)
                {
                    MessageBox.Show(res_loadDeviceInfo);
                    return false;
                }

                // Malformed XML throws here. The exception is caught below, its message is shown,
                // and the method returns false.
                _XmlDoc.LoadXml(_metadata);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// application 에서 xml에서 꺼내온 meta data 프로퍼티를 해석해서 리턴한다.
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public DevPropertyWrapper GetProperty(string appName, string propName)
        {
            try
            {
                DevPropertyWrapper retDevProp = new DevPropertyWrapper();

                // A null result means LoadXML has not created a document yet. The same null is
                // returned when the property is not found or an error occurs.
                if (_XmlDoc == null) return null;

                XmlElement Root = _XmlDoc.DocumentElement;

                // GetElementsByTagName finds DataStore elements at any depth, in document order.
                XmlNodeList nodeList = GetDataStoreNode(Root); //DataStore Element
                XmlNode resultPropNode = null;

                foreach (XmlNode node in nodeList)
                {
                    //찾으려는 Application의 데이터 화일인가 확인한다.
                    if (appName == GetAppNameFromDataStoreNode(node))
                    {
                        //해당 Application의 Property 리스트 가져오기
                        XmlNode ctcapNode = GetCTCapFromDataStore(node, appName);

                        //해당 Application의 특정 Property 찾기
                        if (ctcapNode != null)
                        {
                            // The search stops at the first DataStore that matches the app and has
                            // a CTCap. Later DataStores are not tried, even if the property is
                            // missing from this one.
                            resultPropNode = GetPropertyFromCTCap(ctcapNode, propName);
                            break;
                        }
                    }
                }

                if (resultPropNode == null)
                {
                    System.Diagnostics.Trace.Write(string.Format(res_isnotProperty, propName));
                    return null;
                }

                //Property의 값들을 가져온다. ex)ValueEnum, ValueLimit1 등
                foreach (XmlNode chArg in resultPropNode.ChildNodes)
                {
                    // Each child node becomes one entry named after the node. For example,
                    // <MaxValue>20</MaxValue> becomes ("MaxValue", "20"), which the wrapper's
                    // MaxValue property returns as 20.
                    DevProperty devProp = new DevProperty();
                    devProp.PropName = chArg.Name;
                    devProp.PropValue = chArg.InnerText;
                    retDevProp.PropList.Add(devProp);
                }

                return retDevProp;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        public int GetMaxCount(string appName)
        {
            try
            {
                DevPropertyWrapper retDevProp = new DevPropertyWrapper();

                // Nothing here checks for a document. If LoadXML has not run, the exception is
                // caught and 0 is returned.
                XmlElement Root = _XmlDoc.DocumentElement;

                XmlNodeList nodeList = GetDataStoreNode(Root); //DataStore Element

                foreach (XmlNode node in nodeList)
                {
                    //찾으려는 Application의 데이터 화일인가 확인한다.
                    if (appName == GetAppNameFromDataStoreNode(node))
                    {
                        //DSMem 만 찾는다.
                        XmlNode DSMem = GetDSMemFromDataStore(node);

                        if (DSMem != null)
                        {
                            // InnerText joins all the text inside DSMem, so the element must hold
                            // a plain integer; otherwise int.Parse throws and the result is 0.
                            int max = int.Parse(DSMem.InnerText);

                            return max;
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[DeviceMetadataParser] " + ex.Message + "\r\n" + ex.StackTrace);
                return 0;
            }
        }

        private XmlNodeList GetDataStoreNode(XmlElement element)
        {
            XmlNodeList nodeList = element.GetElementsByTagName("DataStore");
            return nodeList;
        }

        /// <summary>
        /// SourceRef is matched by LocalName, which ignores any namespace prefix. The other element
        /// lookups compare the full Name.
        /// </summary>
        private string GetAppNameFromDataStoreNode(XmlNode node)
        {
            foreach (XmlNode chArg in node.ChildNodes)
            {
                if (chArg.NodeType == XmlNodeType.Element && chArg.LocalName == "SourceRef")
                {
                    return chArg.InnerText;
                }
            }

            return "";
        }

        /// <summary>
        /// Returns the first CTCap child element, or null if there is none or the dataStore is
        /// null.
        /// </summary>
        private XmlNode GetCTCapFromDataStore(XmlNode dataStore, string appName)
        {
            XmlNode retNode = null;

            if (dataStore != null)
            {
                foreach (XmlNode chArg in dataStore.ChildNodes)
                {
                    if (chArg.NodeType == XmlNodeType.Element && chArg.Name == "CTCap")
                    {
                        //CTCap 하위에 2개 이상의 프로퍼티가 존재하는 경우라면, AppName을 비교해 보아야 해야하겠으나, 현재는 없는 경우다.
                        retNode = chArg;
                        break;
                    }
                }
            }

            return retNode;
        }

        /// <summary>
        /// Returns the first DSMem child element, in the same way as the CTCap lookup.
        /// </summary>
        private XmlNode GetDSMemFromDataStore(XmlNode dataStore)
        {
            XmlNode retNode = null;

            if (dataStore != null)
            {
                foreach (XmlNode chArg in dataStore.ChildNodes)
                {
                    if (chArg.NodeType == XmlNodeType.Element && chArg.Name == "DSMem")
                    {
                        retNode = chArg;
                        break;
                    }
                }
            }

            return retNode;
        }

        private XmlNode GetPropertyFromCTCap(XmlNode ctCap, string propName)
        {
            foreach (XmlNode chArg in ctCap.ChildNodes)
            {
                if (chArg.NodeType == XmlNodeType.Element && chArg.Name == "Property")
                {
                    // Property names are compared exactly and with case, unlike the lookups in
                    // DevPropertyWrapper.
                    if (GetPropNameFromPropertyNode(chArg) == propName)
                        return chArg;
                }
            }

            return null;
        }

        private string GetPropNameFromPropertyNode(XmlNode propNode)
        {
            foreach (XmlNode childArg in propNode.ChildNodes)
            {
                if (childArg.NodeType == XmlNodeType.Element && childArg.Name == "PropName")
                {
                    return childArg.InnerText;
                }
            }

            // A Property element with no PropName child gives null here. That null equals a null
            // propName, so such an element would match a null request.
            return null;
        }

        /// <summary>
        /// Swaps in the scheduler-specific messages used when loading fails or a property is not
        /// found.
        /// </summary>
        private void ApplyResource()
        {
            res_loadDeviceInfo = Resources.Res.SCH_MetaData_DeviceInfoLoadingFail;
            res_isnotProperty = Resources.Res.SCH_MetaDAta_IsNotProperty;
        }
        #endregion
    }
}
