/*
 * Holds an ordered, growable list of IProperty values for one data item, reached through the list
 * itself, an index getter and setter, and Add. The constructor creates the empty list, so none of
 * these members meet a null list.
 */
using System.Collections.Generic;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class DataItem : IDataItem
    {
        private List<IProperty> _propertyList;

        public List<IProperty> PropertyList
        {
            get
            {
                return _propertyList;
            }
        }

        public IProperty this[int index]
        {
            get
            {
                return _propertyList[index];
            }
            set
            {
                _propertyList[index] = value;
            }
        }

        public void Add(IProperty item)
        {
            _propertyList.Add(item);
        }

        public DataItem()
        {
            _propertyList = new List<IProperty>();
        }
    }
}
