/*
 * DataItem is a mutable list of IProperty objects, and every collection member forwards to one
 * internal List created in the constructor. DataProperty is a name and value pair with no schema.
 * Its text form is the text of its value. Only DataItem's indexer differs from the plain list,
 * because it tolerates indexes past the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class DataItem : IDataItem
    {
        #region PRIVATE
        /// <summary>
        /// The same list instance backs PropertyList, the indexer and the enumerator, so a change
        /// made through any of them shows in all the others.
        /// </summary>
        List<IProperty> _propertyList;

        /// <summary>
        /// Gets PropertyList.
        /// </summary>
        public List<IProperty> PropertyList
        {
            get { return _propertyList; }
        }
        #endregion PRIVATE

        #region IDataItem implements
        /// <summary>
        /// Default constructor
        /// </summary>
        public DataItem()
        {
            _propertyList = new List<IProperty>();
        }

        #endregion IDataItem implements

        #region IList implements
        public IProperty this[int index]
        {
            get
            {
                // Only the upper bound is checked. An index at or past Count reads as null instead
                // of throwing, so index 3 on a two-property item gives null, while a negative
                // index goes straight to the list.
                if (index < _propertyList.Count)
                    return _propertyList[index];
                else
                    return null;
            }
            set
            {
                // A write at or past Count is dropped silently, so setting index 5 on a
                // two-property item changes nothing. Insert below does not share this tolerance.
                if(index < _propertyList.Count)
                    _propertyList[index] = value;
            }
        }

        public void Add(IProperty item)
        {
            _propertyList.Add(item);
        }

        public int IndexOf(IProperty item)
        { return _propertyList.IndexOf(item); }
        public void Insert(int index, IProperty item)
        { _propertyList.Insert(index, item); }
        public void RemoveAt(int index)
        { _propertyList.RemoveAt(index); }
        #endregion IList implements

        #region ICollection implements
        public void Clear()
        { _propertyList.Clear(); }
        public bool Contains(IProperty item)
        { return _propertyList.Contains(item); }
        public void CopyTo(IProperty[] array, int arrayIndex)
        { _propertyList.CopyTo(array, arrayIndex); }
        public int Count
        {
            get { return _propertyList.Count; }
        }
        /// <summary>
        /// Always false, since every member that changes the collection goes through to the list.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }
        public bool Remove(IProperty item)
        { return _propertyList.Remove(item); }
        #endregion ICollection implements

        #region IEnumerable implements
        public IEnumerator<IProperty> GetEnumerator()
        { return _propertyList.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        { return GetEnumerator(); }
        #endregion IEnumerable implements
    }

    public class DataProperty : IProperty
    {
        public DataProperty()
        { }

        #region PRIVATE
        /// <summary>
        /// Name reads as an empty string until it is set, and Value reads as null.
        /// </summary>
        private string _name = "";
        private Object _value;

        #endregion PRIVATE

        #region IProperty implements
        /// <summary>
        /// Gets SchemaID.
        /// </summary>
        public Guid? SchemaID
        {
            // Always null, whatever Name or Value hold.
            get { return null; }
        }

        /// <summary>
        /// Gets Name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets Value.
        /// </summary>
        public object Value
        {
            get
            {
                return _value;
            }
            
            set
            {
                _value = value;
            }
        }

        #endregion IProperty implementation
        #region Object Method
        /// <summary>
        /// A null value gives "", and any other value gives its own text, so a value of 42 gives
        /// "42".
        /// </summary>
        public override string ToString()
        {
            return _value == null ? "" : _value.ToString();
        }
        #endregion Object Method
    }

}
