// Stand-in for the structures of DeviceDataServiceLib (native device data-service COM server):
// a request to a data store and the reply to it.
using System;

namespace DeviceDataServiceLib
{
    public struct tagACTION
    {
        public tagDATASTORE dataStore;
        public tagDATATYPE dataType;
        public uint luid;
        public tagACTIONFLAG actionFlag;
        public object @params;
    }

    public struct tagACTION_RESPONSE
    {
        public tagDATASTORE dataStore;
        public tagDATATYPE dataType;
        public uint luid;
        public int response;
        public tagACTIONFLAG actionFlag;
        public uint actionID;
        public object @params;
    }
}
