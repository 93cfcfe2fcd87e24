// Stand-in for the data-engine room of DeviceDataServiceLib (native device data-service COM
// server), which prepares the data schema of a device and opens its data engines. No phone is
// connected here: there is no schema to prepare and no engine to open.
using System;

namespace DeviceDataServiceLib
{
    public interface IDataEngineRoom
    {
        void PrepareSchemaAll(uint deviceID);
        IDataEngine OpenEngine(string applicationName, uint processID, uint deviceID, tagDATASTORE dataStore);
    }

    public interface DataEngineRoom : IDataEngineRoom
    {
    }

    public class DataEngineRoomClass : DataEngineRoom
    {
        public void PrepareSchemaAll(uint deviceID)
        {
        }

        /// <summary>
        /// No device is connected, so there is no engine to open for any device id.
        /// </summary>
        public IDataEngine OpenEngine(string applicationName, uint processID, uint deviceID, tagDATASTORE dataStore)
        {
            return null;
        }
    }
}
