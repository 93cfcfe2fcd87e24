/*
 * Declares the data-store and data-type codes and two structs that describe a device data action
 * and its response. ACTION bundles store, data type, item id, flag and a payload object.
 * ACTION_RESPONSE adds a numeric response and an action id. It can be built from the interop
 * DeviceDataServiceLib.tagACTION_RESPONSE by casting that struct's numeric fields to these enums.
 */
using System;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
{
    #region enum
    internal enum DATASTORE
    {
        DATASTORE_SIM = 0x0001,
        DATASTORE_PHONE = 0x0002,
        DATASTORE_SIM_US = 0x0005		// CDMA US SIM type        
    }
    /// <summary>
    /// Members without an explicit value are numbered by position, from DATATYPE_PHONEINFO = 0 up
    /// to DATATYPE_UNKNOWN = 42. Inserting or moving one renumbers every later implicit member,
    /// which changes how ACTION_RESPONSE reads the raw codes it casts.
    /// </summary>
    internal enum DATATYPE
    {
        // Phone
        DATATYPE_PHONEINFO,						
        DATATYPE_CALLLOG,		// Call Log		
        DATATYPE_ALARM,			// Schedule		
        DATATYPE_MEMO,			// Memo			
        DATATYPE_MESSAGE,		// Short Message		

        // Local
        DATATYPE_STORE,
        DATATYPE_STORE_EX,
        DATATYPE_CONTACTS,
        DATATYPE_APP_LIST,
        DATATYPE_APP_VIEW,
        DATATYPE_APP_REORDER,
        DATATYPE_APP_INSTALL,
        DATATYPE_APP_RECEIVE,
        DATATYPE_APP_COUNT,
        DATATYPE_APP_STATUS,
        DATATYPE_APP_ICON,
        DATATYPE_CAPTURE,
        DATATYPE_SETTING,

        DATATYPE_DUAL_SIM,

        // Phone
        DATATYPE_PHONEINFO_GSMSCH,				// Phone Info 
        DATATYPE_PHONEINFO_DETAIL,				// Phone Info - General
        DATATYPE_PHONEINFO_GUIDELINE,		// Phone info - IOS style
        DATATYPE_MEMO_EX,
        DATATYPE_ALARM_EX,
        DATATYPE_TASK_EX,
        DATATYPE_ADD_CONTACT_NAME,
        DATATYPE_SELECT_UNIQUEID,
        DATATYPE_UPDATE_PHONE,
        DATATYPE_UPDATE_SIM,
        DATATYPE_BIO_CATEGORY,
        DATATYPE_DELETE_GROUP,
        DATATYPE_DELETE_DEFAULT_GROUP,
        DATATYPE_TRANSFER,
        DATATYPE_MODE_CHANGE_PHONE,
        DATATYPE_MODE_CHANGE_CONNECT,

        DATATYPE_NEW_QUERY_FORMAT,
        DATATYPE_TIME_CONFIRM,

        DATATYPE_APP_DELETE,	// for EGO
        DATATYPE_MEDIA_AVAILABLE,

        DATATYPE_AIRCOMMAND,

        DATATYPE_GROUP_DATA,

        DATATYPE_NONE,
        DATATYPE_UNKNOWN,
        DATATYPE_DELETEALL = 0x0100,
        DATATYPE_ALREADYCONNECTED = 0x0101,
        DATATYPE_MEMO_COUNT = 0x0102,

        DATATYPE_ACTIVATION_KEY = 0x0103,
        DATATYPE_DELETE_TEMP_FILE = 0x0104,

        DATATYPE_REQUEST_DEVICE_INFO = 0x0105,
        DATATYPE_REQUEST_PHONE_INFO = 0x0106,
        DATATYPE_REQUEST_SIM_INFO = 0x0107,
        DATATYPE_FORCE_UPGRADE_CHECK = 0x0108,

        /// <summary>
        /// These three reuse 0x0100 to 0x0102, the same numbers as DATATYPE_DELETEALL,
        /// DATATYPE_ALREADYCONNECTED and DATATYPE_MEMO_COUNT, so a comparison by value cannot tell
        /// each pair apart.
        /// </summary>
        DATATYPE_KME_REQUEST_DEVICE_INFO = 0x0100,
        DATATYPE_KME_REQUEST_PHONE_INFO = 0x0101,
        DATATYPE_KME_REQUEST_SIM_INFO = 0x0102
    };
    #endregion
    #region struct
    internal struct ACTION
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

    internal struct ACTION_RESPONSE
    {
        public DATASTORE dataStore;
        public DATATYPE dataType;
        public UInt32 luid;
        public Int64 response;
        public ACTIONFLAG actionFlag;
        public UInt32 actionID;
        public object obj;
        public ACTION_RESPONSE(DATASTORE store, DATATYPE dt, UInt32 LUID, Int64 Response, ACTIONFLAG actionflag, UInt32 actID, object o)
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
        /// Converts the interop struct field by field. The enum casts accept any number, so a code
        /// with no matching member passes through unchanged instead of failing. obj takes the
        /// params reference.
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
    #endregion
}
