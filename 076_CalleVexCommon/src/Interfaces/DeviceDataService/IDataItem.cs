/*
 * One record as a list of IProperty values, readable and replaceable by index, grown with Add.
 */
using System.Collections.Generic;

using CalleVex.Common.Data;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface IDataItem
    {
        List<IProperty> PropertyList { get; }

        IProperty this[int index]
        {
            get;
            set;
        }

        void Add(IProperty item);
    }
}
