/*
 * A data item is itself a list of IProperty values, and it also exposes them as a List.
 */
#region

using System.Collections.Generic;
using Kies.Interface.DeviceDataService;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public interface IDataItem : IList<IProperty>
    {
        List<IProperty> PropertyList { get; }
    }
}
