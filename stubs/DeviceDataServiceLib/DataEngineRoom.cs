// Stand-in for the data-engine room of DeviceDataServiceLib (native device data-service COM
// server), which prepares the data schema of a device and opens its data engines.
using System;

namespace DeviceDataServiceLib
{
    public interface IDataEngineRoom
    {
        void PrepareSchemaAll(uint deviceID);
    }

    public interface DataEngineRoom : IDataEngineRoom
    {
    }

    public class DataEngineRoomClass : DataEngineRoom
    {
        public void PrepareSchemaAll(uint deviceID)
        {
        }
    }
}
