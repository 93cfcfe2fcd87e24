// Stand-in for ADODB (the ActiveX Data Objects interop library), which no registry serves.
// An in-memory, forward-reading record set: columns are appended, rows are added and filled by
// column name, and a reader walks them with EOF and MoveNext.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ADODB
{
    public enum DataTypeEnum
    {
        adEmpty = 0,
        adInteger = 3,
        adDouble = 5,
        adDate = 7,
        adBoolean = 11,
        adVariant = 12,
        adBinary = 128,
        adVarWChar = 202
    }

    public class Field
    {
        private readonly Recordset _owner;
        private readonly int _index;

        internal Field(Recordset owner, int index, string name, DataTypeEnum type)
        {
            _owner = owner;
            _index = index;
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }
        public DataTypeEnum Type { get; private set; }

        /// <summary>The column's value in the current row.</summary>
        public object Value
        {
            get { return _owner.CurrentRow[_index]; }
            set { _owner.CurrentRow[_index] = value; }
        }
    }

    public class Fields : IEnumerable
    {
        private readonly Recordset _owner;
        private readonly List<Field> _fields = new List<Field>();

        internal Fields(Recordset owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _fields.Count; }
        }

        public Field this[int index]
        {
            get { return _fields[index]; }
        }

        public Field this[string name]
        {
            get
            {
                Field field = _fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                if (field == null)
                    throw new ArgumentException("Item cannot be found in the collection: " + name);
                return field;
            }
        }

        /// <summary>A new column; existing rows hold DBNull in it.</summary>
        public void Append(string Name, DataTypeEnum Type)
        {
            _fields.Add(new Field(_owner, _fields.Count, Name, Type));
            _owner.WidenRows(_fields.Count);
        }

        public IEnumerator GetEnumerator()
        {
            return _fields.GetEnumerator();
        }
    }

    public class Recordset
    {
        private readonly List<object[]> _rows = new List<object[]>();
        private int _position;

        public Recordset()
        {
            Fields = new Fields(this);
        }

        public Fields Fields { get; private set; }

        public int RecordCount
        {
            get { return _rows.Count; }
        }

        /// <summary>True past the last row, and at once for a set with no rows.</summary>
        public bool EOF
        {
            get { return _position >= _rows.Count; }
        }

        public void MoveFirst()
        {
            _position = 0;
        }

        public void MoveNext()
        {
            if (EOF)
                throw new InvalidOperationException("Either BOF or EOF is True.");
            _position++;
        }

        /// <summary>A new row, which becomes the current one.</summary>
        public void AddNew()
        {
            object[] row = new object[Fields.Count];
            for (int i = 0; i < row.Length; i++)
                row[i] = DBNull.Value;
            _rows.Add(row);
            _position = _rows.Count - 1;
        }

        internal object[] CurrentRow
        {
            get
            {
                if (EOF)
                    throw new InvalidOperationException("Either BOF or EOF is True.");
                return _rows[_position];
            }
        }

        internal void WidenRows(int width)
        {
            for (int i = 0; i < _rows.Count; i++)
            {
                object[] row = _rows[i];
                Array.Resize(ref row, width);
                row[width - 1] = DBNull.Value;
                _rows[i] = row;
            }
        }
    }
}
