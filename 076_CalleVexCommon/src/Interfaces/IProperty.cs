/*
 * A named property with an untyped value and a nullable schema Guid.
 */
using System;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Common.Interfaces
{
    public interface IProperty
    {
        Nullable<Guid> SchemaID { get;}

        string Name { get; set; }

        object Value { get; set; }
    }
}
