/*
 * Holds one row as a name-to-value dictionary with a LUID, plus the owning table's name-to-type
 * map. The table-based constructor pre-creates every scheme field as null, so SetField can change
 * only names that already exist, and GetField returns null both for unknown names and for fields
 * that were never set.
 */
using System;
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class MemDBRecord
    {
        private MemDBRecord() { }
        public MemDBRecord(MemDBTable table)
        {
            _scheme = table.SchemeMap;
            foreach (MemDBFieldInfo field in table.SchemeArray)
                _fields.Add(field.Name, null);
        }

        public MemDBRecord(MemDBTable table, Dictionary<string,object> fields)
        {
            _scheme = table.SchemeMap;
            // The caller's dictionary becomes the field store by reference, so it may hold names
            // outside the scheme, and SetField then accepts those names too.
            _fields = fields;
        }

        #region properties ********
        private UInt64 _luid;
        private Dictionary<string, object> _fields = new Dictionary<string, object>();
        private Dictionary<string, Type> _scheme;
        public ulong LUID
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
            get { return _scheme; }
        }
        #endregion ****** properties

        public bool SetField(string name, object value)
        {
            if(!_fields.ContainsKey(name))
                return false;
            _fields[name] = value;
            return true;
        }

        public object GetField(string name)
        {
            if (!_fields.ContainsKey(name))
                return null;
            return _fields[name];
        }

    }
}
