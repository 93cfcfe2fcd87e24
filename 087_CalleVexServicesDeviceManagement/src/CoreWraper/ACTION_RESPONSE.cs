/*
 * Carries one answer to a data-store action: the store, data type, luid, a numeric response, the
 * action flag, an action ID and an untyped payload. It can be filled argument by argument or
 * copied from the DeviceDataServiceLib struct.
 */
using System;

namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{
    using DeviceDataServiceLib;
    struct ACTION_RESPONSE
    {
        public DATASTORE dataStore;
        public DATATYPE dataType;
        public UInt32 luid;
        public long response;
        public ACTIONFLAG actionFlag;
        public UInt32 actionID;
        public object obj;

        public ACTION_RESPONSE(DATASTORE store, DATATYPE dt, UInt32 LUID, long Response, ACTIONFLAG actionflag, UInt32 actID, object o)
        {
            dataStore = store;
            dataType = dt;
            luid = LUID;
            response = Response;
            actionFlag = actionflag;
            actionID = actID;
            obj = o;

        }

        /// <summary>
        /// Casts the interop struct's numeric store, type and flag fields into the enums; the
        /// payload is taken from its params member.
        /// </summary>
        public ACTION_RESPONSE(DeviceDataServiceLib.tagACTION_RESPONSE act)
        {
            dataStore = (DATASTORE)act.dataStore;
            dataType = (DATATYPE)act.dataType;
            luid = act.luid;
            response = act.response;
            actionFlag = (ACTIONFLAG)act.actionFlag;
            actionID = act.actionID;
            obj = act.@params;
        }
    }


}
