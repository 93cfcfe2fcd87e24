/*
 * Keeps an ordered list of IProperty values, which callers fill with Add and read or replace by
 * position.
 */
using System.Collections.Generic;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class MD_AnylogItem : IMD_AnylogItem
    {
        private List<IProperty> _propertyList = null;

        public MD_AnylogItem()
        {
            _propertyList = new List<IProperty>();
        }

        public List<IProperty> PropertyList
        {
            get { return _propertyList; }
        }

        /// <summary>
        /// The index must be from 0 to Count-1, or the list throws; the setter replaces an entry
        /// and never inserts one.
        /// </summary>
        public IProperty this[int index]
        {
            get { return _propertyList[index]; }

            set { _propertyList[index] = value; }
        }

        public void Add(IProperty item)
        {
            _propertyList.Add(item);
        }
    }
}
