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

namespace DeviceDataServiceLib
{
    /// <summary>The most entries of each phone book field that the phone's profile allows.</summary>
    public struct tagDataMaxCount
    {
        public long AddressCount;
        public long AnniversaryCount;
        public long BirthdayCount;
        public long EmailCount;
        public long EventCount;
        public long MessengerIDCount;
        public long NicknameCount;
        public long NoteCount;
        public long OrganizationCount;
        public long RelationCount;
        public long TelNumbeCount;
        public long UrlCount;
    }
}
