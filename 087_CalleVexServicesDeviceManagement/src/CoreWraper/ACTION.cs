/*
 * A plain value type bundling one data-store action: the store, data type, luid, action flag and
 * an untyped payload. The constructor sets every field from its matching argument.
 */
using System;


namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{
    using DeviceDataServiceLib;
    struct ACTION
    {
        public DATASTORE dataStore;
        public DATATYPE dataType;
        public UInt32 luid;
        public ACTIONFLAG actionFlag;
        public object obj;

        public ACTION(DATASTORE store, DATATYPE dt, UInt32 LUID, ACTIONFLAG actionflag, object o)
        {
            dataStore = store;
            dataType = dt;
            luid = LUID;
            actionFlag = actionflag;
            obj = o;
        }
    }
}
