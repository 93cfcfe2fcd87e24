/*
 * A named, writable value with an optional, read-only schema GUID.
 */
#region

using System;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public interface IProperty
    {
        Guid? SchemaID { get; }

        string Name { get; set; }
        object Value { get; set; }
    }
}
