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
        void SetMaxDataCount(tagDataMaxCount maxCount);
        void SetSupportForever(bool isSupport);
        void SetNotEncodingDelimeter(bool isNotEncoding);
        void SetSupportDayOff(bool isSupport);
    }

    public interface DataEngineRoom : IDataEngineRoom
    {
    }

    public class DataEngineRoomClass : DataEngineRoom
    {
        /// <summary>The phone book field limits and calendar options that the engines open with.</summary>
        public tagDataMaxCount MaxDataCount { get; private set; }
        public bool SupportForever { get; private set; }
        public bool NotEncodingDelimeter { get; private set; }
        public bool SupportDayOff { get; private set; }

        public void SetMaxDataCount(tagDataMaxCount maxCount)
        {
            MaxDataCount = maxCount;
        }

        public void SetSupportForever(bool isSupport)
        {
            SupportForever = isSupport;
        }

        public void SetNotEncodingDelimeter(bool isNotEncoding)
        {
            NotEncodingDelimeter = isNotEncoding;
        }

        public void SetSupportDayOff(bool isSupport)
        {
            SupportDayOff = isSupport;
        }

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
