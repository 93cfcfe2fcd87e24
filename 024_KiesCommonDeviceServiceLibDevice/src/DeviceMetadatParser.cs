/*
 * Reads a device's capability metadata, stored as an XML string in the METADATA table of a
 * per-device database file, and answers queries about it. LoadXML must run first: it pulls the
 * string through ReadMetadataFromDB into _metadata and parses it into _XmlDoc, which GetProperty
 * and GetMaxCount then search. Both queries pick a DataStore element whose SourceRef text equals
 * the application name. GetProperty descends into that store's first CTCap to the Property whose
 * PropName matches, and GetMaxCount reads the store's DSMem element. GetProperty returns the
 * matched Property's children as name/value pairs inside a DevPropertyWrapper, whose getters look
 * those pairs up by name.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Windows;
using System.Diagnostics;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class DevProperty
    {
		public string PropName { set; get; }
		public string PropValue { set; get; }
    }

	/// <summary>
	/// Holds the child elements of one Property node as name/value pairs. Every getter scans
	/// PropList and upper-cases names before comparing, so "MaxSize" and "MAXSIZE" match.
	/// </summary>
	public class DevPropertyWrapper
	{
        public DevPropertyWrapper()
        {
			PropList = new List<DevProperty>();
        }

        public List<DevProperty> PropList { set; get; }
		
		public string PropName
		{
			get
			{
				foreach (DevProperty t in PropList)
				{
					if (t.PropName.ToUpperInvariant().CompareTo("PROPNAME") == 0)
					{
						return t.PropValue;
					}
				}
				return "";
			}
		}

		public string DataType
		{
			get
			{
				foreach (DevProperty t in PropList)
				{
					if (t.PropName.ToUpperInvariant().CompareTo("DATATYPE") == 0)
					{
						return t.PropValue;
					}
				}
				return "";
			}
		}

		/// <summary>
		/// Unlike the other getters, this collects every ValEnum pair in document order, so a
		/// property with three allowed values yields a three-item list and a property with none
		/// yields an empty list.
		/// </summary>
		public List<string> ValueEnums
		{
			get
			{
				List<string> valueEnum = new List<string>();

				foreach (DevProperty t in PropList)
				{
					if (t.PropName.ToUpperInvariant().CompareTo("VALENUM") == 0)
					{
						valueEnum.Add(t.PropValue);
					}
				}
				return valueEnum;
			}
		}

		/// <summary>
		/// A missing entry gives 0, which looks the same as a stored 0. A present but non-numeric
		/// value makes int.Parse throw a FormatException to the caller.
		/// </summary>
		public int MaxValue
		{
			get
			{
				foreach (DevProperty t in PropList)
				{
					if (t.PropName.ToUpperInvariant().CompareTo("MAXVALUE")== 0)
					{
						return int.Parse(t.PropValue);
					}
				}
				return 0;
			}
		}

		public int MinValue
		{
			get
			{
				foreach (DevProperty t in PropList)
				{
					if (t.PropName.ToUpperInvariant().CompareTo("MINVALUE") == 0)
					{
						return int.Parse(t.PropValue);
					}
				}
				return 0;
			}
		}

		public int MaxSize
		{
			get
			{
				foreach (DevProperty t in PropList)
				{
					if (t.PropName.ToUpperInvariant().CompareTo("MAXSIZE") == 0)
					{
						return int.Parse(t.PropValue);
					}
				}
				return 0;
			}
		}

		public string LimitedValue
		{
			get
			{
				foreach (DevProperty t in PropList)
				{
					if (t.PropName.ToUpperInvariant().CompareTo("LIMITEDVALUE") == 0)
					{
						return t.PropValue;
					}
				}
				return "";
			}
		}

		/// <summary>
		/// General form of the numeric getters: the caller's name is upper-cased too, so
		/// GetPropertyValueInt("maxsize") finds a MaxSize pair.
		/// </summary>
		public int GetPropertyValueInt(string propName)
		{
			foreach (DevProperty t in PropList)
			{
				if (t.PropName.ToUpperInvariant().CompareTo(propName.ToUpperInvariant()) == 0)
				{
					return int.Parse(t.PropValue);
				}
			}
			return 0;
		}
    }

	public class DeviceMetadatParser
    {
		private string res_loadDeviceInfo = "";
		private string res_isnotProperty = "";

		private string _metadata = "";
		private XmlDocument _XmlDoc;
		int DeviceID { get; set; }

		private bool ReadMetadataFromDB()
		{
			try
			{
				string filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
				// The file name is the device ID formatted as eight zero-padded digits, so device
				// 42 reads "00000042.dat" under the roaming application-data folder.
				string fName = System.String.Format(@"\Quavilor\Kies\{0:D8}.dat", DeviceID);
				string fullName = filePath + fName;

				PIMSDBHandler pimsDBHandler = new PIMSDBHandler(null, true);
				pimsDBHandler.OpenDB(fullName);
				List<IDataItem>	itemList = new List<IDataItem>();

				pimsDBHandler.readDataFromTable("", "METADATA", ref itemList);
				if (itemList == null || itemList.Count == 0)
				{
					return false;
				}

				// Only the first returned row is inspected, and among its properties the last one
				// named PROPVALUE wins.
				for(int i = 0; i < itemList[0].PropertyList.Count; i++)
				{
					if (itemList[0].PropertyList[i].Name == "PROPVALUE")
					{
						_metadata = (string)(itemList[0].PropertyList[i].Value);
					}
				}
				pimsDBHandler.CloseDB();

				if (_metadata.Length <= 0)
				{
					return false;
				}
				return true;
			}
			catch (System.Data.OleDb.OleDbException)
			{
				// Database errors fail quietly, while any other exception is shown in a message
				// box before returning false.
				return false;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message + ex.StackTrace);
				return false;
			}
		}

		private XmlNodeList GetDataStoreNode(XmlElement element) 
        {
			// GetElementsByTagName searches all descendants of the root, so DataStore elements
			// nested at any depth are found.
			XmlNodeList nodeList = element.GetElementsByTagName("DataStore");
            return nodeList;
        }

		private string GetAppNameFromDataStoreNode(XmlNode node) 
        {
            foreach (XmlNode child in node.ChildNodes)
            {
				if (child.NodeType == XmlNodeType.Element)
				{
					if (child.LocalName == "SourceRef")
					{
						return child.InnerText;
					}
				}
            }
			return "";
        }

		/// <summary>
		/// Returns the first direct child element named CTCap, or null; appName plays no part in
		/// the choice.
		/// </summary>
		private XmlNode GetCTCapFromDataStore(XmlNode dataStore, string appName)
        {
			XmlNode ctNode = null;

			if (dataStore != null)
			{
				foreach (XmlNode child in dataStore.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element && child.Name == "CTCap")
					{
						ctNode = child;
						break;
					}
				}
			}
			return ctNode;
        }

		private XmlNode GetDSMemFromDataStore(XmlNode dataStore)
        {
			XmlNode ctNode = null;

			if (dataStore != null)
			{
				foreach (XmlNode child in dataStore.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element && child.Name == "DSMem")
					{
						ctNode = child;
						break;
					}
				}
			}
			return ctNode;
		}

		/// <summary>
		/// PropName text is matched exactly and case-sensitively. A Property without a PropName
		/// child yields a null name and never matches.
		/// </summary>
		private XmlNode GetPropertyFromCTCap(XmlNode ctCap, string propName)
		{
			foreach (XmlNode child in ctCap.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "Property")
				{
					if (GetPropNameFromPropertyNode(child) == propName)
					{
						return child;
					}
				}
			}
			return null;
		}

		private string GetPropNameFromPropertyNode(XmlNode propNode)
		{
			foreach (XmlNode child in propNode.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "PropName")
				{
					return child.InnerText;
				}
			}
			return null;
		}

		private void ApplyResource()
		{
		}

        public DeviceMetadatParser(int deviceID)
        {
            DeviceID = deviceID;
			ApplyResource();
        }

		public bool IsLoaded
		{
			get 
			{
				if (_XmlDoc != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Returns false when the database read fails, when the metadata is empty, or when parsing
		/// throws; in the last case the message is shown first.
		/// </summary>
		public bool LoadXML()
		{
			try
			{
				if (!ReadMetadataFromDB())
				{
					return false;
				}

				_XmlDoc = new XmlDocument();

				if (_metadata == null || _metadata.Length <= 0)
				{
					MessageBox.Show(res_loadDeviceInfo);
					return false;
				}
				_XmlDoc.LoadXml(_metadata);
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return false;
			}			
		}

		public DevPropertyWrapper GetProperty(string appName, string propName)
		{
			try
			{
				DevPropertyWrapper propList = new DevPropertyWrapper();

				if (_XmlDoc == null)
				{
					return null;
				}
			    
				XmlElement root = _XmlDoc.DocumentElement;
			    XmlNodeList dsNodeList = GetDataStoreNode(root);
    
				XmlNode propNode = null;
				// The search stops at the first DataStore whose SourceRef equals appName and that
				// has a CTCap, even if that CTCap lacks the property; propNode then stays null and
				// the method returns null.
				foreach (XmlNode dsNode in dsNodeList)
				{
					if (appName == GetAppNameFromDataStoreNode(dsNode)) 
					{
						XmlNode ctCap = GetCTCapFromDataStore(dsNode, appName);
						if (ctCap != null)
						{
							propNode = GetPropertyFromCTCap(ctCap, propName);
							break;
						}
					}
				}

				if (propNode == null)
				{
					Trace.Write(String.Format(res_isnotProperty, propName));
					return null;
				}
                
				// Each child node becomes a pair named after it. For example, a Property holding
				// PropName "Size" and MaxSize "20" yields the pairs (PropName, Size) and (MaxSize,
				// 20), so the wrapper's MaxSize returns 20.
				foreach (XmlNode node in propNode.ChildNodes)
				{
					DevProperty devProl = new DevProperty();
					devProl.PropName = node.Name;
					devProl.PropValue = ((XmlNode)node).InnerText;
					propList.PropList.Add(devProl);
				}
				return propList;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return null;
			}
		}

        /// <summary>
        /// Returns the integer text of DSMem in the first matching DataStore that has one. With no
        /// match, no loaded document, or non-numeric text it returns 0, and any exception is only
        /// traced.
        /// </summary>
        public int GetMaxCount(string appName)
        {
            try
            {
                XmlElement root = _XmlDoc.DocumentElement;
                XmlNodeList dsNodeList = GetDataStoreNode(root);

                XmlNode propNode = null;
                foreach (XmlNode dsNode in dsNodeList)
                {
                    if (appName == GetAppNameFromDataStoreNode(dsNode))
                    {
                        propNode = GetDSMemFromDataStore(dsNode);
                        if (propNode != null)
                        {
                            return int.Parse(propNode.InnerText);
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
    }
}
