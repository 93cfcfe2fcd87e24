/*
 * Plain holder pairing an unsigned device id with an int _cid.
 */
namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{      
    class IDParam
    {
        public uint _did;
        public int _cid;
    }
}
