/*
 * Wraps a device memory table obtained from CoreDataEngine, turning its positional object arrays
 * into MemDBRecord objects and back, guided by a scheme of "name:TYPE" strings. A table is made
 * through QueryDataTable, which maps a table name to a store and data type, builds the wrapper,
 * sets the static scheme cache key and then loads the scheme, reusing a cached copy per key.
 * Records are read with a first/next cursor or by id, written with insert, update and delete
 * calls, and built from strings, lists or dictionaries with values converted to the scheme types.
 * Most device calls catch and log exceptions and report failure as false, -1 or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Documents;
using System.Xml;
using System.Reflection;
using Kies.Common.Util;

using DATATYPE = DeviceDataServiceLib.tagDATATYPE;
using DATASTORE = DeviceDataServiceLib.tagDATASTORE;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class MemDBTable
    {
        /// <summary>
        /// Scheme arrays keyed by cache key and shared by every table instance. CreateScheme fills
        /// it and initSchemaCache empties it.
        /// </summary>
        private static Dictionary<string, System.Array> _schemaCache = new Dictionary<string, System.Array>();
        /// <summary>
        /// Static, so it holds the key from the most recent QueryDataTable call. CreateScheme reads
        /// it right after it is set, so the two steps must stay in that order.
        /// </summary>
        private static string _schemeCacheKey = string.Empty;
        /// <summary>
        /// UInt32.MaxValue widened to ulong, which is 4294967295.
        /// </summary>
        public const ulong invalidSUID = (ulong)UInt32.MaxValue;// 0xffffffffUL;
        public string Name { get; private set; }
        private MemDBFieldInfo[] _schemeArray; 
        private Dictionary<string,Type> _schemeMap; 
        private CoreDataEngine _dataService;
        private DeviceDataServiceLib.IMemDataTable _memDataTable;
        /// <summary>
        /// Static, so it keeps the data type from the last QueryDataTable call that set it. The
        /// MEMOS, SMEMO, Message and MMS cases leave it unchanged.
        /// </summary>
        private static DeviceDataServiceLib.tagDATATYPE _dataType;

        private static void Log(string strMsg)
        {
            OBRARENLogger.Log("[MemDB] " + strMsg, Kies.Interface.Util.LOG_LEVEL.INFO);
        }

        public Dictionary<string,Type> SchemeMap
        {
            get { return _schemeMap; }
        }

        public MemDBFieldInfo[] SchemeArray
        {
            get { return _schemeArray; }
        }


        /// <summary>
        /// Maps a table name to a store and data type and then builds the table through the enum
        /// overload. Matching is case-sensitive, and unknown names return null. The data type's
        /// name is appended to the cache key, so tables that share a caller key but differ in type
        /// cache separate schemes.
        /// </summary>
        public static MemDBTable QueryDataTable(CoreDataEngine dataService, string tableName, string schemeCacheKey)
        {
            // These defaults are overwritten in every case below, and the default case returns
            // before they are used.
            DATASTORE eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 0);
            DATATYPE eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 0);

            switch (tableName)
            {
                case "PHONEBOOK":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 0);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 0);
                    _dataType = eDataType;
                    break;
                case "CALENDAR_EVENT":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 1);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 5);
                    _dataType = eDataType;
                    break;
                case "TASK":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 2);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 8);
                    _dataType = eDataType;
                    break;
                case "SIM_PHONEBOOK":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 7);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 1);
                    _dataType = eDataType;
                    break;
                case "SIM_PHONEBOOK2":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 10);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 1);
                    _dataType = eDataType;
                    break;
                case "SIM_PHONEBOOK3":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 11);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 1);
                    _dataType = eDataType;
                    break;
                case "GROUP_MEMBERS":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 0);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 4);
                    _dataType = eDataType;
                    break;
                case "MEMOS":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 3);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 9);
                    break;
                case "SMEMO":   // to get image from SMemo
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 12);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 27);
                    break;
                case "Message":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 4);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 10);
                    break;
                case "MMS":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 9);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 11);
                    break;
                case "PB_GROUP":
                    eStore = (DATASTORE)Enum.ToObject(typeof(DATASTORE), 0);
                    eDataType = (DATATYPE)Enum.ToObject(typeof(DATATYPE), 3);
                    _dataType = eDataType;
                    break;
                default:
                    return null;
            }
            // With a caller key of "K", the cache key is "K" followed by the enum member's name.
            return MemDBTable.QueryDataTable(dataService,
                                             eStore,
                                             eDataType,
                                             schemeCacheKey + eDataType.ToString());
        }

        /// <summary>
        /// Accepts only the store values listed below and returns null for any other. The
        /// constructor fetches the device table first, the static key is set next, and CreateScheme
        /// runs last because it needs both.
        /// </summary>
        public static MemDBTable QueryDataTable(
                                CoreDataEngine dataService,
                                DeviceDataServiceLib.tagDATASTORE dataStore,
                                DeviceDataServiceLib.tagDATATYPE dataType,
                                string schemeCacheKey)
        {
            if (dataStore == (DATASTORE)0 || dataStore == (DATASTORE)1 || dataStore == (DATASTORE)5
                || dataStore == (DATASTORE)4
                || dataStore == (DATASTORE)9 
                || dataStore == (DATASTORE)3
                || dataStore == (DATASTORE)2
                || dataStore == (DATASTORE)7
                || dataStore == (DATASTORE)10
                || dataStore == (DATASTORE)11
                || dataStore == (DATASTORE)12)
            {
                MemDBTable mdbTable = new MemDBTable(dataService, dataStore, dataType);
                _schemeCacheKey = schemeCacheKey;
                // CreateScheme logs and swallows failures, so the returned table may have null
                // SchemeArray and SchemeMap.
                mdbTable.CreateScheme();
                return mdbTable;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the device table at once and names the wrapper by joining the two enum names
        /// with an underscore. That name also names the XML dump file. The scheme is not loaded
        /// here; QueryDataTable does that.
        /// </summary>
        public MemDBTable(
                        CoreDataEngine dataService,
                        DeviceDataServiceLib.tagDATASTORE dataStore,
                        DeviceDataServiceLib.tagDATATYPE dataType)
        {
            _dataService = dataService;
            _memDataTable = _dataService.QueryMemDBTable(dataStore, dataType);
            Name = string.Format("{0}_{1}", dataStore.ToString(), dataType.ToString());
            return;
        }

        /// <summary>
        /// The record's values in scheme order, because the device array is positional. A field
        /// the record lacks is sent as null.
        /// </summary>
        private object[] ToSchemeValues(MemDBRecord record)
        {
            object[] values = new object[_schemeArray.Length];
            for (int i = 0; i < _schemeArray.Length; i++)
                values[i] = record.GetField(_schemeArray[i].Name);
            return values;
        }

        public bool InsertRecord(MemDBRecord record)
        {
            try
            {
                Array fields = ToSchemeValues(record);

                record.LUID = _memDataTable.InsertRecord(fields);
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Batch insert. Element 0 is the marker string "MemDBBatchProcess", and elements 1..n are
        /// each record's scheme-ordered array, so three records give a four-element array. The
        /// device's return value is cast to int and returned, and no LUIDs are written back to the
        /// records. A null or empty list returns -1 without a device call, and so does any
        /// exception.
        /// </summary>
        public int InsertRecord(List<MemDBRecord> lstRecord)
        {
            int nLUID = -1;

            try
            {
                if ((null != lstRecord) && (lstRecord.Count > 0))
                {
                    int nIndex = 1;
                    Array fields = new object[lstRecord.Count + 1];
                    fields.SetValue("MemDBBatchProcess", 0);
                    foreach (MemDBRecord record in lstRecord)
                    {
                        fields.SetValue(ToSchemeValues(record), nIndex++);
                    }

                    nLUID = (int)_memDataTable.InsertRecord(fields);
                }
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return -1;
            }
            return nLUID;
        }

        /// <summary>
        /// The device takes a 32-bit id, so the record's LUID is cast to uint before the update.
        /// </summary>
        public bool UpdateRecord(MemDBRecord record)
        {
            try
            {
                Array fields = ToSchemeValues(record);
                _memDataTable.UpdateRecord((uint)record.LUID, fields);
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Updates each record with its own device call, in list order, reusing one buffer that is
        /// refilled for each record. An exception stops the loop: earlier records stay updated,
        /// later ones are not sent, and the method returns false. A null or empty list returns true
        /// without any call.
        /// </summary>
        public bool UpdateRecord(List<MemDBRecord> lstRecord)
        {
            try
            {
                if ((null != lstRecord) && (lstRecord.Count > 0))
                {
                    object[] tmp = new object[_schemeArray.GetLength(0)];
                    Array fields = (Array)tmp;
                    foreach (MemDBRecord record in lstRecord)
                    {
                        for (int i = 0; i < _schemeArray.Length; i++)
                            tmp[i] = record.GetField(_schemeArray[i].Name);

                        _memDataTable.UpdateRecord((uint)record.LUID, fields);
                    }
                }
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes by the LUID cast to uint. Failures are logged and give false.
        /// </summary>
        public bool DeleteRecord(ulong luid)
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

        /// <summary>
        /// Asks the device to delete the whole table. Failures are logged and give false.
        /// </summary>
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
        /// Starts the device cursor and maps its first row onto the scheme by position. Device
        /// values past the scheme's length are dropped, and scheme fields past the row's length
        /// stay null. A null or empty row, or an exception, gives null. LUID is not set here.
        /// </summary>
        public MemDBRecord LoadFirstRecord()
        {
            try
            {
                Array fields = _memDataTable.GetFirstRecord();
                if (fields == null || fields.GetLength(0) == 0)
                    return null;
                MemDBRecord record = new MemDBRecord(this);
                for (int i = 0; i < _schemeArray.Length && i < fields.Length; i++)
                    record.SetField(_schemeArray[i].Name, fields.GetValue(i));

                return record;
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Reads the next row from the cursor that LoadFirstRecord starts, with the same positional
        /// mapping. Null stands for both the end of the rows and a failure.
        /// </summary>
        public MemDBRecord LoadNextRecord()
        {
            try
            {
                Array fields = _memDataTable.GetNextRecord();
                if (fields == null || fields.GetLength(0) == 0)
                    return null;
                MemDBRecord record = new MemDBRecord(this);
                for (int i = 0; i < _schemeArray.Length && i < fields.Length; i++)
                    record.SetField(_schemeArray[i].Name, fields.GetValue(i));

                return record;
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Has no try block, so device exceptions reach the caller.
        /// </summary>
        public uint GetSuidToLuid(uint Suid)
        {
            return _memDataTable.GetLuidBySuid(Suid);
        }

        /// <summary>
        /// Fetches one row by id. Unlike the cursor methods, an empty array still yields a record,
        /// with every field null. LUID comes from the "ID" field when it is present, so an ID value
        /// of 42 gives LUID 42. An ID that does not parse as ulong throws, is logged and gives
        /// null.
        /// </summary>
        public MemDBRecord GetRecord(uint id)
        {
            try
            {
                Array fields = _memDataTable.GetRecord(id);
                if (fields == null)
                    return null;

                MemDBRecord record = new MemDBRecord(this);
                for (int i = 0; i < _schemeArray.Length; i++)
                    record.SetField(_schemeArray[i].Name, i < fields.Length ? fields.GetValue(i) : null);
                if (record.GetField("ID") != null)
                    record.LUID = ulong.Parse(record.GetField("ID").ToString());
                return record;
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Same mapping as GetRecord but looked up by SUID. A row without a non-null "ID" field
        /// returns null instead of a record.
        /// </summary>
        public MemDBRecord GetRecordBySuid(uint id)
        {
            try
            {
                Array fields = _memDataTable.GetRecordBySuid(id);
                if (fields == null)
                    return null;

                MemDBRecord record = new MemDBRecord(this);
                for (int i = 0; i < _schemeArray.Length; i++)
                    record.SetField(_schemeArray[i].Name, i < fields.Length ? fields.GetValue(i) : null);
                if (record.GetField("ID") != null)
                    record.LUID = ulong.Parse(record.GetField("ID").ToString());
                else
                    return null;
                return record;
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Blank record with every scheme field set to null and the given LUID.
        /// </summary>
        public MemDBRecord NewRecord(UInt64 luid)
        {
            MemDBRecord record = new MemDBRecord(this);
            record.LUID = luid;
            return record;
        }

        /// <summary>
        /// Converts one textual value. Surrounding single quotes and spaces are trimmed, so "'abc'
        /// " becomes "abc". Empty text, "NONE" and "null" give null. int and ushort values are
        /// parsed and throw on bad text. DATE values are looked up in dtList with the trimmed text
        /// as key, which throws if the key is absent. Other types give null.
        /// </summary>
        private object ConvertToObj(Type type, string value, Dictionary<string, DateTime> dtList)
        {
            value = value.Trim(new char[] { '\'', ' ' });

            if (!string.IsNullOrEmpty(value))
            {
                switch (value)
                {
                    case "NONE": break;
                    case "null": break;
                    default:
                        if (type == typeof(int))
                            return Int32.Parse(value);
                        if (type == typeof(String))
                            return value;
                        if (type == typeof(DateTime))
                            return dtList[value];
                        if (type == typeof(ushort))
                            return ushort.Parse(value);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Converts an already typed value. Strings and DateTime values pass through unchanged. int
        /// and ushort go through the value's string form with TryParse, so "12" gives 12 and "x"
        /// gives null instead of throwing. Null, "NONE", "null" and a field whose Type is null all
        /// give null.
        /// </summary>
        private object ConvertToObj(Type type, Object value)
        {
            if (value != null)
            {
                switch (value.ToString())
                {
                    case "NONE": break;
                    case "null": break;
                    default:
                        if (type == typeof(int))
                        {
                            int nValue = -1;
                            if (int.TryParse(value.ToString(), out nValue))
                                return nValue;

                        }
                        else if (type == typeof(String) || type == typeof(DateTime))
                            return value;
                        else if (type == typeof(ushort))
                        {
                            ushort nValue = (ushort)0;

                            if (ushort.TryParse(value.ToString(), out nValue))
                                return nValue;
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Parses comma-separated "name=value" pairs, so "A=1, B='x'" sets A and B after conversion
        /// by scheme type. Names not in the scheme are skipped. A pair without '=' throws
        /// IndexOutOfRangeException, and this method does not catch it.
        /// </summary>
        public MemDBRecord NewRecord(UInt64 luid, string fieldValues, Dictionary<string, DateTime> dtList)
        {
		    MemDBRecord record = new MemDBRecord(this);

            foreach (string field in fieldValues.Split(','))
            {
                var fsplit = field.Split('=');
                var f = fsplit[0].Trim();
                var v = fsplit[1].Trim();
                if (record.Fields.ContainsKey(f))
                    record.Fields[f] = ConvertToObj(record.Scheme[f], v, dtList);
            }

            record.LUID = luid;

            return record;
        }
        /// <summary>
        /// Takes parallel comma-separated lists of names and values and returns null when the
        /// scheme failed to load. When the two counts differ, value pieces are rejoined so that a
        /// quoted value containing commas counts as one value.
        /// </summary>
        public MemDBRecord NewRecord(UInt64 luid, string fields, string values, Dictionary<string, DateTime> dtList)
        {
            if (_schemeArray == null)
                return null;

            MemDBRecord record = new MemDBRecord(this);
            string[] strFields = fields.Split(',');
            string[] strValues = values.Split(',');

            int nCollect = 0;

            // Trace: fields "A,B" with values "'x,y',2" split into "'x", "y'" and "2". The first
            // two are joined into "'x,y'", and "2" stays as it is, so A gets x,y after
            // ConvertToObj trims the quotes.
            if (strFields.Length != strValues.Length)
            {
                {
                    string[] strTempValues = new string[strFields.Length];
                    StringBuilder stringbuilder = new StringBuilder();

                    foreach (string value in strValues)
                    {
                        string strTempValue = value.Trim();
                        // An empty piece is kept as an empty value. More joined values than field
                        // names overflow strTempValues.
                        if ((strTempValue.Length > 0 && strTempValue[0] == '\'' && strTempValue[strTempValue.Length - 1] != '\'') || stringbuilder.Length > 0) 
                        {
                            if (stringbuilder.Length > 0)
                                stringbuilder.Append(",");

                            stringbuilder.Append(value);
                            string str = stringbuilder.ToString().TrimEnd();
                            // A piece whose trimmed text ends in a quote closes the value. The
                            // builder keeps the untrimmed pieces, joined with commas.
                            if (str[str.Length - 1] == '\'')
                            {
                                strTempValues[nCollect++] = stringbuilder.ToString();
                                stringbuilder.Remove(0, stringbuilder.Length);
                            }

                        }
                        else if (stringbuilder.Length > 0)
                        {
                            strTempValues[nCollect++] = stringbuilder.ToString();
                            stringbuilder.Remove(0, stringbuilder.Length);
                        }
                        else
                        {
                            strTempValues[nCollect++] = value;
                        }
                    }
                    strValues = strTempValues;
                }
            }

            // Names and values are paired by index after any rejoin. Names not in the scheme are
            // skipped.
            nCollect = 0;
            for (; nCollect < strFields.Length; nCollect++)
            {
                var f = strFields[nCollect].Trim();
                var v = strValues[nCollect];
                if (record.Fields.ContainsKey(f))
                    record.Fields[f] = ConvertToObj(record.Scheme[f], v, dtList);
            }
            record.LUID = luid;

            return record;
        }

        /// <summary>
        /// Pairs names and values by index and converts each with the object overload. An
        /// exception, such as values being shorter than fields, is logged and stops the loop. The
        /// partly filled record is still returned with its LUID.
        /// </summary>
        public MemDBRecord NewRecord(
                              UInt64 luid
                             , List<string> fields
                             , List<object> values)
        {
            MemDBRecord record = new MemDBRecord(this);
            int idx = 0;

            try
            {

                for (idx = 0; idx < fields.Count; idx++)
                {
                    if (record.Fields.ContainsKey(fields[idx]))
                        record.Fields[fields[idx]] = ConvertToObj(record.Scheme[fields[idx]], values[idx]);
                }
            }
            catch (Exception e)
            {
                Log(e.Message);
            }

            record.LUID = luid;

            return record;
        }

        /// <summary>
        /// Uses the given dictionary as the record's fields directly, with no conversion and no
        /// scheme check.
        /// </summary>
        public MemDBRecord NewRecord(Dictionary<string, object> fields)
        {
            return new MemDBRecord(this, fields);

        }
        /// <summary>
        /// Clears the cache shared by all tables, so the next CreateScheme for any key reads the
        /// scheme from the device again.
        /// </summary>
        public void initSchemaCache()
        {
            MemDBTable._schemaCache.Clear();
        }
        /// <summary>
        /// Reads the scheme from the device only when the current static key misses the cache, and
        /// both paths rebuild this instance's arrays. SetSchemaMap runs before the cache write, so
        /// a scheme that fails to parse is not cached and is fetched again next time. On failure,
        /// the arrays may stay null or be partly filled.
        /// </summary>
        private void CreateScheme()
        {
            try
            {
                Array scheme;
                if (_schemaCache.ContainsKey(_schemeCacheKey) == false)
                {
                    scheme = _memDataTable.GetSchema();
                    SetSchemaMap(scheme);
                    _schemaCache[_schemeCacheKey] = scheme;
                }
                else
                {
                    scheme = _schemaCache[_schemeCacheKey];
                    SetSchemaMap(scheme);
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Each entry has the form "name:TYPE", so "NAME:STRING" gives a field NAME of type string.
        /// The array keeps device order because rows are positional, while the map keeps the last
        /// type for a repeated name. An entry without ':' throws IndexOutOfRangeException.
        /// </summary>
        private void SetSchemaMap(Array scheme)
        {
            _schemeArray = new MemDBFieldInfo[scheme.Length];
            _schemeMap = new Dictionary<string, Type>();

            int i = 0;
            foreach (string s in scheme)
            {
                string[] ss = s.Split(':');
                string name = ss[0];
                string type = ss[1];
                MemDBFieldInfo fieldInfo = new MemDBFieldInfo(name, type);
                _schemeArray[i++] = fieldInfo;
                _schemeMap[fieldInfo.Name] = fieldInfo.Type;
            }
        }

        /// <summary>
        /// Returns 0 when the device table was never obtained.
        /// </summary>
        public UInt32 GetRecordCount()
        {
            if (_memDataTable != null)
            {
                return _memDataTable.GetRecordCount();
            }
            return 0;
        }

        /// <summary>
        /// Dumps every record to "&lt;app data path&gt;\&lt;Name&gt;.xml", but only when the
        /// registry log level is below ERROR. Each record becomes an Item element with one child
        /// per non-null field, in scheme map order. It restarts the table's cursor through
        /// LoadFirstRecord.
        /// </summary>
        public void SaveToXmlFile()
        {
            //check log level
            bool bIsSaveToXml = ( RegistryManager.GetLogLevel() < Kies.Interface.Util.LOG_LEVEL.ERROR);

            if (!bIsSaveToXml)
                return;

            XmlDocument xmldoc = null;
            XmlElement xmlelem_memdbtable_root = null;
            CreateXmlDocForMemDBTable(this.Name, ref xmldoc, ref xmlelem_memdbtable_root);

            MemDBRecord record = LoadFirstRecord();
            // The loop runs to the count read up front. If the cursor ends early, record is null
            // and the loop stops.
            for (int i = 0; record != null && i < _memDataTable.GetRecordCount(); i++)
            {
                XmlElement xmlelem_item = AddItemToXmlDoc(xmldoc);
                foreach (KeyValuePair<string, Type> kvp in record.Scheme)
                    if (record.GetField(kvp.Key) != null)
                        AddFields2Item(
                            xmldoc,
                            xmlelem_item,
                            kvp.Key,
                            record.GetField(kvp.Key).ToString());
                record = LoadNextRecord();
            }
            SaveMemDBTableToXmlDoc(this.Name, xmldoc);
        }

        /// <summary>
        /// Walks the cursor the same way SaveToXmlFile does and appends each record's parsed
        /// "INDEX" value to the caller's list. Records without that field are skipped. A
        /// non-numeric INDEX throws FormatException, which is not caught here.
        /// </summary>
        public void UpdateLUID(List<UInt64> list)
        {
            MemDBRecord record = LoadFirstRecord();
            for (int i = 0; record != null && i < _memDataTable.GetRecordCount(); i++)
            {
                if (record.Fields.ContainsKey("INDEX"))
                {
                    UInt64 luid = UInt64.Parse(record.Fields["INDEX"].ToString());
                    list.Add(luid);
                }
                record = LoadNextRecord();
            }
        }
        #region Save into file if need


        /// <summary>
        /// Appends the item to child 1, which is the MemDBTable root because
        /// CreateXmlDocForMemDBTable adds the declaration first. Changing that order breaks this
        /// lookup.
        /// </summary>
        static XmlElement AddItemToXmlDoc(XmlDocument xmldoc)
        {
            XmlElement xmlelem_item = xmldoc.CreateElement(string.Empty, "Item", string.Empty);
            (xmldoc.ChildNodes.Item(1)).AppendChild(xmlelem_item);
            return xmlelem_item;
        }
        /// <summary>
        /// The child element is named after the field, so CreateElement throws if the field name is
        /// not a valid XML name.
        /// </summary>
        static void AddFields2Item(
                XmlDocument xmldoc,
                XmlElement xmlelem_item,
                string name,
                string value)
        {
            XmlElement xmlelem_field = xmldoc.CreateElement(string.Empty, name, string.Empty);
            XmlText xmltext_field = xmldoc.CreateTextNode(value);
            xmlelem_field.AppendChild(xmltext_field);
            xmlelem_item.AppendChild(xmlelem_field);
        }

        /// <summary>
        /// The root holds the table name as a text node, and Item elements are appended after it.
        /// The declaration must be appended before the root because AddItemToXmlDoc finds the root
        /// by position.
        /// </summary>
        static void CreateXmlDocForMemDBTable(string tableName, ref XmlDocument xmldoc, ref XmlElement root)
        {
            xmldoc = new XmlDocument();
            XmlNode docNode = xmldoc.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty);
            xmldoc.AppendChild(docNode);
            root = xmldoc.CreateElement(string.Empty, "MemDBTable", string.Empty);
            XmlText xmltext_tableName = xmldoc.CreateTextNode(tableName);
            root.AppendChild(xmltext_tableName);
            xmldoc.AppendChild(root);
        }

        /// <summary>
        /// Write failures are printed to the console, not logged or rethrown.
        /// </summary>
        static void SaveMemDBTableToXmlDoc(string tableName, XmlDocument xmldoc)
        {
            try
            {
                xmldoc.Save(PimsEnvironment._appDataPath + "\\" + tableName + ".xml");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        #endregion
    }
}
