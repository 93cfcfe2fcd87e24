/*
 * Wraps a native in-memory data table from DeviceDataServiceLib and turns its positional value
 * arrays into name-keyed MemDBRecord objects and back. QueryDataTable picks the store and data
 * type, builds the table and then loads its field list through CreateScheme. CreateScheme caches
 * the native schema in a static dictionary keyed by the static _schemeCacheKey. Records share the
 * table's name-to-type map and get one slot per schema field, and reads and writes copy values in
 * schema order, so the schema must be loaded before any record operation. Several NewRecord
 * overloads parse text or lists into typed values, and SaveToXmlFile dumps the table to XML when
 * the log level allows.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using System.Xml;
using CalleVex.Common;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class MemDBTable
    {
        /// <summary>
        /// Shared by every table: maps a scheme cache key to the raw schema array, so a second
        /// table with the same key skips the native GetSchema call.
        /// </summary>
        private static Dictionary<string, Array> _schemaCache = new Dictionary<string, Array>();
        /// <summary>
        /// Static key read by CreateScheme; QueryDataTable sets it just before calling
        /// CreateScheme, so those two steps must stay in that order.
        /// </summary>
        private static string _schemeCacheKey = "";

        public const UInt64 invalidSUID = 0xffffffff;

        static DeviceDataServiceLib.tagDATATYPE _dataType;
        public string Name { get; private set; }

        private static void Log(string strMsg)
        {
            OBRARENLogger.Log("[MemDB] " + strMsg, LOG_LEVEL.APP);
        }

        public Dictionary<string, Type> SchemeMap
        {
            get { return _schemeMap; }
        }
        public MemDBFieldInfo[] SchemeArray
        {
            get { return _schemeArray; }
        }

        /// <summary>
        /// Maps four known table names to a store and data type and returns null for any other
        /// name. The cache key gets the enum name appended, so a prefix "K" with "PHONEBOOK" gives
        /// "KDATATYPE_PB_ITEM" and each data type caches its own schema.
        /// </summary>
        public static MemDBTable QueryDataTable(CoreDataEngine dataService, string tableName, string schemeCacheKey)
        {
            DeviceDataServiceLib.tagDATASTORE dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PERSIST;
            DeviceDataServiceLib.tagDATATYPE dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_PB_ITEM;
            switch (tableName)
            {
                case "PHONEBOOK":
                    dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PERSIST;
                    dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_PB_ITEM;
                    _dataType = dataType;
                    break;
                case "CALENDAR_EVENT":
                    dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_GENERIC;
                    dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_CALENDAR_EVENT;
                    _dataType = dataType;
                    break;
                case "GROUP_MEMBERS":
                    dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PERSIST;
                    dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_GROUP_MEMBER;
                    _dataType = dataType;
                    break;
                case "PB_GROUP":
                    dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PERSIST;
                    dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_PB_GROUP;
                    _dataType = dataType;
                    break;
                default:
                    return null;
            }
            return QueryDataTable(dataService, dataStore, dataType, schemeCacheKey + dataType);
        }
        /// <summary>
        /// Only the persist and generic stores are accepted, and any other store returns null.
        /// Unlike the public constructor, this path loads the scheme, so records made from tables
        /// built here have fields.
        /// </summary>
        public static MemDBTable QueryDataTable(CoreDataEngine dataService, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE dataType, string schemeCacheKey)
        {
            if (dataStore != DeviceDataServiceLib.tagDATASTORE.DATASTORE_PERSIST && dataStore != DeviceDataServiceLib.tagDATASTORE.DATASTORE_GENERIC)
                return null;

            MemDBTable table = new MemDBTable(dataService, dataStore, dataType);

            _schemeCacheKey = schemeCacheKey;
            //Create schemaMap here
            table.CreateScheme();

            return table;
        }

        /// <summary>
        /// Fetches the native table for the store and type. Name joins both enum names, as in
        /// "DATASTORE_PERSIST_DATATYPE_PB_ITEM", and is later used as the XML dump file name. No
        /// scheme is loaded here.
        /// </summary>
        public MemDBTable(CoreDataEngine dataService, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE dataType)
        {
            _dataService = dataService;
            _memDataTable = (DeviceDataServiceLib.IMemDataTable)_dataService.QueryMemDBTable(dataStore, dataType);
            Name = dataStore + "_" + dataType;
        }
        /// <summary>
        /// Builds the value array in scheme order with one slot per field, using null for names the
        /// record lacks. The id returned by the native insert becomes the record's LUID. Any
        /// exception, including one from a missing scheme, is logged and reported as false.
        /// </summary>
        public bool InsertRecord(MemDBRecord record)
        {
            try
            {
                int i = 0;
                uint luid = 0;
                object[] valueArray = new object[_schemeArray.GetLength(0)];
                Array values = valueArray;
                foreach (MemDBFieldInfo fieldInfo in _schemeArray)
                {
                    valueArray[i] = record.GetField(fieldInfo.Name);
                    i++;
                }
                luid = _memDataTable.InsertRecord(values);
                record.LUID = luid;
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }
        public bool UpdateRecord(MemDBRecord record)
        {
            try
            {
                int i = 0;
                object[] valueArray = new object[_schemeArray.GetLength(0)];
                Array values = valueArray;
                foreach (MemDBFieldInfo fieldInfo in _schemeArray)
                {
                    valueArray[i] = record.GetField(fieldInfo.Name);
                    i++;
                }
                // The native row is chosen by the record's LUID cast to uint, so the record needs
                // the LUID of an existing row, as set by InsertRecord, GetRecord or NewRecord.
                _memDataTable.UpdateRecord((uint)record.LUID, values);
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }
        public bool DeleteRecord(UInt64 luid)
        {
            try
            {
                _memDataTable.DeleteRecord((uint)luid);
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }
        public bool DeleteTable()
        {
            try
            {
                _memDataTable.DeleteTable();
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }

        
        /// <summary>
        /// Starts the native cursor that LoadNextRecord continues from. Values are copied to fields
        /// by position, extra values are ignored, and LUID is left at 0. A null or empty array
        /// means there is no record. Fewer values than scheme fields throw inside the try, and that
        /// also yields null.
        /// </summary>
        public MemDBRecord LoadFirstRecord()
        {
            try
            {
                MemDBRecord record = new MemDBRecord(this);
                int i = 0;
                Array values = (Array)_memDataTable.GetFirstRecord();
                if (values == null || values.GetLength(0) == 0)
                    return null;
                foreach (MemDBFieldInfo fieldInfo in _schemeArray)
                {
                    record.SetField(fieldInfo.Name, values.GetValue(i++));
                }
                return record;
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Reads the next row of the cursor started by LoadFirstRecord, with the same positional
        /// and null rules.
        /// </summary>
        public MemDBRecord LoadNextRecord()
        {
            try
            {
                MemDBRecord record = new MemDBRecord(this);
                int i = 0;
                Array values = (Array)_memDataTable.GetNextRecord();
                if (values == null || values.GetLength(0) == 0)
                    return null;
                foreach (MemDBFieldInfo fieldInfo in _schemeArray)
                {
                    record.SetField(fieldInfo.Name, values.GetValue(i++));
                }
                return record;

            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
            }
            return null;
        }

        public MemDBRecord GetRecord(uint id)
        {
            try
            {
                MemDBRecord record = new MemDBRecord(this);
                int i = 0;
                Array values = (Array)_memDataTable.GetRecord(id);
                if (values == null || values.GetLength(0) == 0)
                    return null;
                foreach (MemDBFieldInfo fieldInfo in _schemeArray)
                {
                    record.SetField(fieldInfo.Name, values.GetValue(i++));
                }
                // LUID is taken from the "ID" field. If the scheme has no such field or its value
                // does not parse, the exception is logged and null is returned.
                record.LUID = UInt64.Parse(record.GetField("ID").ToString());
                return record;
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
            }
            return null;
        }

        public MemDBRecord GetRecordBySuid(uint id)
        {
            try
            {
                MemDBRecord record = new MemDBRecord(this);
                int i = 0;
                Array values = (Array)_memDataTable.GetRecordBySuid(id);
                if (values == null || values.GetLength(0) == 0)
                    return null;
                foreach (MemDBFieldInfo fieldInfo in _schemeArray)
                {
                    record.SetField(fieldInfo.Name, values.GetValue(i++));
                }
                record.LUID = UInt64.Parse(record.GetField("ID").ToString());
                return record;
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Creates an empty record with one null slot per scheme field and the given LUID.
        /// </summary>
        public MemDBRecord NewRecord(UInt64 luid)
        {
            MemDBRecord record = new MemDBRecord(this) { LUID = luid };
            return record;
        }

        /// <summary>
        /// Turns one text value into the scheme type. Surrounding quotes and spaces are stripped
        /// first, so " 'Ann' " becomes "Ann", and "null", "NONE" or an empty result give null.
        /// NUMBER text goes through Int32.Parse, which throws on bad text. A DATE value is not
        /// parsed but used as a key into dtList, which throws if the key is absent. Any other type
        /// gives null.
        /// </summary>
        object ConvertToObj(Type type, string value, Dictionary<string, DateTime> dtList)
        {
            object ret = null;
            value = value.Trim(new char[] { '\'', ' ' });
            if (value == "null" || value == "NONE" || value == null || value == "")//handle sql "NULL" string
            {
                return ret;
            }
            else if (type == typeof(System.Int32))
            {
                if (value == "")
                    ret = null;
                else
                    ret = Int32.Parse(value);
            }
            else if (type == typeof(System.String))
            {
                ret = value;
            }
            else if (type == typeof(System.DateTime))
            {
                ret = dtList[value];
            }
            else if (type == typeof(System.UInt16))
            {
                ret = UInt16.Parse(value);
            }
            return ret;
        }

        /// <summary>
        /// Object version used by the list overloads, with no trimming and no dtList. Numbers use
        /// TryParse, so bad text gives null instead of an exception. DATE and STRING values pass
        /// through unchanged.
        /// </summary>
        object ConvertToObj(Type type, object value)
        {
            object ret = null;
            if (value == null || value.ToString() == "NONE" || value.ToString() == "null")//handle sql "NULL" string
            {
                return null;
            }
            else if (type == typeof(System.Int32))
            {
                int outValue;
                if (Int32.TryParse(value.ToString(), out outValue))
                    ret = outValue;
                else
                    ret = null;
            }
            else if (type == typeof(System.String))
            {
                ret = value;
            }
            else if (type == typeof(System.DateTime))
            {
                ret = value;
            }
            else if (type == typeof(System.UInt16))
            {
                UInt16 outValue;
                if (UInt16.TryParse(value.ToString(), out outValue))
                    ret = outValue;
                else
                    ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Parses text such as "NAME='Ann', AGE=3" by splitting on commas and then each piece on
        /// '=', which gives NAME "Ann" and AGE 3. Names not in the scheme are skipped and their
        /// fields stay null. A piece without '=' throws, and this method does not catch it.
        /// </summary>
        public MemDBRecord NewRecord(UInt64 luid, string fieldValues, Dictionary<string, DateTime> dtList)
        {
            MemDBRecord record = new MemDBRecord(this);
            string[] fieldValueArray = fieldValues.Split(new char[] { ',' });
            int i = 0;
            foreach (string fieldValue in fieldValueArray)
            {
                string[] tokenArray = fieldValue.Split(new char[] { '=' });
                string fieldName = tokenArray[0].Trim();
                string fieldValueStr = tokenArray[1].Trim();
                if (record.Fields.ContainsKey(fieldName))
                {
                    record.Fields[fieldName] = ConvertToObj(record.Scheme[fieldName], fieldValueStr, dtList);
                }
                i++;
            }
            record.LUID = luid;
            return record;
        }

        /// <summary>
        /// Pairs a comma-separated name list with a comma-separated value list by position, and
        /// returns null when the table has no scheme.
        /// </summary>
        public MemDBRecord NewRecord(UInt64 luid, string fields, string values, Dictionary<string, DateTime> dtList)
        {
            if (_schemeArray == null) return null;
            MemDBRecord record = new MemDBRecord(this);
            string[] fieldArray = fields.Split(new char[] { ',' });
            string[] valueArray = values.Split(new char[] { ',' });
            int i = 0;
            // Unequal counts mean a quoted value held commas and was split apart, so the pieces
            // are rejoined. Values "'x, y',3" split into "'x", " y'" and "3": "'x" opens a quote,
            // " y'" closes it and stores "'x, y'", and "3" is stored alone, giving two values for
            // two names.
            if (fieldArray.Length != valueArray.Length)
            {
                string[] newValueArray = new string[fieldArray.Length];
                string tempStr = "";
                foreach (string valueStr in valueArray)
                {
                    string str = valueStr.Trim();
                    // An empty piece is kept as an empty value.
                    if ((str.Length > 0 && str[0] == '\'' && str[str.Length - 1] != '\'') || tempStr != "")
                    {
                        //combine a new string
                        if (tempStr.Length != 0)
                            tempStr += ",";
                        // A piece joins the running string if it opens a quote without closing it
                        // or if a quoted value is still open. The comma removed by Split is put
                        // back between pieces.
                        tempStr += valueStr;
                        string strWithoutSpace = tempStr.TrimEnd();
                        // The value is complete once the joined text ends with a quote; until then
                        // tempStr stays non-empty and later pieces keep joining it.
                        if (strWithoutSpace[strWithoutSpace.Length - 1] == '\'')
                        {
                            newValueArray[i++] = tempStr;
                            tempStr = "";
                        }
                    }
                    else if (tempStr != "")
                    {
                        newValueArray[i++] = tempStr;
                        tempStr = "";
                    }
                    else
                    {
                        newValueArray[i++] = valueStr;
                    }
                }
                valueArray = newValueArray;
            }
            i = 0;
            foreach (string fieldStr in fieldArray)
            {
                string field = fieldStr.Trim();
                if (record.Fields.ContainsKey(field))
                {
                    // Values are matched to names by index, so a name not in the scheme is skipped
                    // but still uses up its value.
                    record.Fields[field] = ConvertToObj(record.Scheme[field], valueArray[i], dtList);
                }
                i++;
            }
            record.LUID = luid;
            return record;
        }

        /// <summary>
        /// Matches names to values by index through the object overload of ConvertToObj. Unknown
        /// names still use up a value, and a values list shorter than fields throws.
        /// </summary>
        public MemDBRecord NewRecord(UInt64 luid, List<string> fields, List<object> values)
        {
            MemDBRecord record = new MemDBRecord(this);
            int i = 0;
            foreach (string field in fields)
            {
                if (record.Fields.ContainsKey(field))
                {
                    record.Fields[field] = ConvertToObj(record.Scheme[field], values[i]);
                }
                i++;
            }
            record.LUID = luid;
            return record;
        }
        /// <summary>
        /// Strings also go through the object overload, so quotes are not trimmed and a DATE string
        /// is stored as the string itself rather than as a DateTime.
        /// </summary>
        public MemDBRecord NewRecord(UInt64 luid, List<string> fields, List<string> values)
        {
            MemDBRecord record = new MemDBRecord(this);
            int i = 0;
            foreach (string field in fields)
            {
                if (record.Fields.ContainsKey(field))
                {
                    record.Fields[field] = ConvertToObj(record.Scheme[field], values[i]);
                }
                i++;
            }
            record.LUID = luid;
            return record;
        }

        /// <summary>
        /// Uses the caller's dictionary as the record's field store without copying, so later
        /// changes to either show in both, and fields outside the scheme are kept.
        /// </summary>
        public MemDBRecord NewRecord(Dictionary<string, object> fields)
        {
            MemDBRecord record = new MemDBRecord(this, fields);
            return record;
        }

        /// <summary>
        /// Loads the scheme once per cache key: the first call asks the native table and stores the
        /// raw array, and later calls with the same key reuse it. In both cases SetSchemaMap
        /// rebuilds this table's array and map. Failures are only logged, which leaves the scheme
        /// null.
        /// </summary>
        void CreateScheme()
        {
            try
            {
                Array scheme;
                //Cache scheme dictionary
                if (!_schemaCache.ContainsKey(_schemeCacheKey))
                {
                    scheme = (Array)_memDataTable.GetSchema();
                    SetSchemaMap(scheme);
                    _schemaCache[_schemeCacheKey] = scheme;
                }
                else
                {
                    scheme = _schemaCache[_schemeCacheKey];
                    SetSchemaMap(scheme);
                }
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Clears the static cache for every table, so the next CreateScheme fetches the schema
        /// from the native table again.
        /// </summary>
        public void initSchemaCache()
        {
            _schemaCache.Clear();
        }

        /// <summary>
        /// Each schema entry is "name:TYPE", so "ID:NUMBER" gives field ID of type Int32. Array
        /// order sets the positional order for reads and writes. A repeated name overwrites its map
        /// entry but stays twice in the array. An entry without ':' throws, and CreateScheme logs
        /// it.
        /// </summary>
        void SetSchemaMap(Array scheme)
        {
            _schemeArray = new MemDBFieldInfo[scheme.Length];
            _schemeMap = new Dictionary<string, Type>();
            int i = 0;
            foreach (string schemeLine in scheme)
            {
                string[] fieldAndType = schemeLine.Split(new char[] { ':' });
                string fieldName = fieldAndType[0];
                string fieldType = fieldAndType[1];
                MemDBFieldInfo fieldInfo = new MemDBFieldInfo(fieldName, fieldType);
                _schemeArray[i++] = fieldInfo;
                _schemeMap[fieldInfo.Name] = fieldInfo.Type;
            }
        }
        /// <summary>
        /// Returns 0 when no native table was obtained.
        /// </summary>
        public uint GetRecordCount()
        {
            if (_memDataTable != null)
                return _memDataTable.GetRecordCount();
            return 0;
        }
        public void SaveToXmlFile()
        {
            // The dump only happens when the log level from RegistryManager is below SDK;
            // otherwise the method returns at once.
            bool flag = (RegistryManager.GetLogLevel() < LOG_LEVEL.SDK);
            if (flag == false) return;

            int i = 0;
            XmlDocument xmldoc = null;
            XmlElement xmlelem_Root_MemDBTable = null;
            // create xml doc for MemDBTable
            CreateXmlDocForMemDBTable(Name, ref xmldoc, ref xmlelem_Root_MemDBTable);
            // save record by SchemeMap
            MemDBRecord record = LoadFirstRecord();
            // Walks the table by its record count; the walk stops if a load returns null.
            while (record != null && i++ < _memDataTable.GetRecordCount())
            {
                XmlElement xmlelem_item = AddItemToXmlDoc(xmldoc);
                foreach (KeyValuePair<string, Type> item in record.Scheme)
                {
                    // Fields whose value is null are left out of the item.
                    if (record.GetField(item.Key) != null)
                        AddFields2Item(xmldoc, xmlelem_item, item.Key, record.GetField(item.Key).ToString());
                }
                record = LoadNextRecord();
            }
            // save xml doc to file by output path
            SaveMemDBTableToXmlDoc(Name, xmldoc);
        }

        private static XmlElement AddItemToXmlDoc(XmlDocument xmldoc)
        {
            XmlElement xmlelem_item = xmldoc.CreateElement("", "Item", "");

            // Child 0 of the document is the XML declaration and child 1 is the MemDBTable root,
            // so items land under the root only because CreateXmlDocForMemDBTable appends them in
            // that order.
            xmldoc.ChildNodes.Item(1).AppendChild(xmlelem_item);
            return xmlelem_item;
        }
        private static void AddFields2Item(XmlDocument xmldoc, XmlElement xmlelem_item, string name, string value)
        {
            // The field name is used directly as the element name, and the value becomes its text.
            XmlElement xmlelem_node = xmldoc.CreateElement("", name, "");
            XmlText xmltext_value = xmldoc.CreateTextNode(value);
            xmlelem_node.AppendChild(xmltext_value);

            xmlelem_item.AppendChild(xmlelem_node);
        }
        private static void CreateXmlDocForMemDBTable(string tableName, ref XmlDocument xmldoc, ref XmlElement root)
        {
            // Builds a document with a declaration followed by a MemDBTable root. The root's first
            // child is the table name text, so the Item elements come after it.
            xmldoc = new XmlDocument();
            XmlNode node_xmlDeclaration = xmldoc.CreateNode(System.Xml.XmlNodeType.XmlDeclaration, "", "");
            xmldoc.AppendChild(node_xmlDeclaration);
            //Add Root element <MemDBTable>
            root = xmldoc.CreateElement("", "MemDBTable", "");

           // Add MemDBTable name into <MemDBTable>
            XmlText xmltext_tableName = xmldoc.CreateTextNode(tableName);
            root.AppendChild(xmltext_tableName);

            xmldoc.AppendChild(root);

        }

        private static void SaveMemDBTableToXmlDoc(string tableName, XmlDocument xmldoc)
        {
            try
            {
                // Writes the file as the table name plus ".xml" under the app data path. A failed
                // save is only written to the console.
                xmldoc.Save(PimsEnvironment._appDataPath + @"\" + tableName + ".xml");
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Native table handle used by every record operation; its cursor is shared by
        /// LoadFirstRecord and LoadNextRecord.
        /// </summary>
        DeviceDataServiceLib.IMemDataTable _memDataTable;
        CoreDataEngine _dataService;
        /// <summary>
        /// Field order from the schema; it stays null until CreateScheme succeeds.
        /// </summary>
        MemDBFieldInfo[] _schemeArray;
        Dictionary<string, Type> _schemeMap;
    };

    /// <summary>
    /// A row held as a name-to-value dictionary plus the LUID that finds it in the native table.
    /// </summary>
    public class MemDBRecord
    {
        public UInt64 LUID
        {
            get { return _luid; }
            set { _luid = value; }
        }

        public Dictionary<string, object> Fields
        {
            get { return _fields; }
        }
        public Dictionary<string, Type> Scheme
        {
            get
            {
                return _scheme;
            }
        }
        public bool SetField(string name, object value)
        {
            // Only names already present can be set, and unknown names return false and change
            // nothing. GetField likewise returns null for unknown names, so a missing field and a
            // null value look the same.
            if (!_fields.ContainsKey(name)) return false;
            _fields[name] = value;
            return true;
        }
        public object GetField(string name)
        {
            if (!_fields.ContainsKey(name)) return null;
            return _fields[name];
        }
        private MemDBRecord() { }
        public MemDBRecord(MemDBTable table)
        {
            // Shares the table's name-to-type map by reference and adds one null field per scheme
            // entry. A duplicate name in the scheme makes Add throw.
            _scheme = table.SchemeMap;
            foreach (MemDBFieldInfo info in table.SchemeArray)
            {
                _fields.Add(info.Name, null);
            }
        }

        public MemDBRecord(MemDBTable table, Dictionary<string, object> fields)
        {
            _scheme = table.SchemeMap;
            _fields = fields;
        }

        UInt64 _luid;
        Dictionary<string, Type> _scheme;
        Dictionary<string, object> _fields = new Dictionary<string, object>();
    };

    public class MemDBFieldInfo
    {
        public string Name
        {
            get { return _name; }
        }

        public Type Type
        {
            get { return _type; }
        }

        public MemDBFieldInfo(string name, string type)
        {
            _name = name;
            // Turns a schema type word into a .NET type: STRING to String, NUMBER to Int32 and
            // DATE to DateTime. Any other word leaves Type null, and ConvertToObj then yields null
            // for that field.
            if (type == "STRING")
                _type = typeof(System.String);
            else if (type == "NUMBER")
                _type = typeof(System.Int32);
            else if (type == "DATE")
                _type = typeof(System.DateTime);
            return;
        }
        string _name;
        Type _type;
    };

}
