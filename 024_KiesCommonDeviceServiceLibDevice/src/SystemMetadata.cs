/*
 * Sends system-level requests to a connected device through a per-connection data engine, and
 * hands the asynchronous answers to handlers supplied by the caller. The constructor creates the
 * engine only for USB connections, wraps it in a DirectTransport and subscribes
 * ResponseObexCommandCallBack. Most request methods store their handler in a field, build a
 * DIRECTTRANSPORTPARAMS and a tagACTION, and send them. GetFUSInfo instead passes the action
 * straight to the engine. Their bool result only reports whether an exception occurred. The
 * callback parses each response and picks a handler by command type or FUS action ID. Any
 * exception in a request tears the engine down through DeInit.
 */
#define LOG

using System;
using System.Diagnostics;
using System.Windows;

using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Interface.Util;

using DDS = global::DeviceDataServiceLib;
using DeviceDataServiceLib;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// One instance serves one connection. The handler fields, FileName and ModelName are shared
    /// state between the request methods and the callback, so the latest caller's handler receives
    /// responses for its whole group.
    /// </summary>
    public class SystemMetadata : ISystemMetadata, IDisposable
    {
        /// <summary>
        /// The callback compares args.errorCode with this value, and handlers run only when the two
        /// match.
        /// </summary>
        private const uint SUCCESSED = 0;
        private const uint UNKNOWN_ERROR = uint.MaxValue;

        /// <summary>
        /// Created by CoreDataEngineProvider under _key. It stays null for connections that are not
        /// USB, and becomes null again after DeInit.
        /// </summary>
        private CoreDataEngine _dataService;
        /// <summary>
        /// Sends requests and parses response payloads. When it is null, every request method
        /// except GetFUSInfo skips sending and still returns true.
        /// </summary>
        private DirectTransport _DT;

        /// <summary>
        /// Provider key built in the constructor. It is used to create the engine, to remove it
        /// when initialisation fails, and to dispose it in DeInit. For other connection modes it
        /// stays empty.
        /// </summary>
        private string _key = "";

        /// <summary>
        /// Set by GetBatteryLevel only when a non-null handler is passed, so passing null keeps the
        /// earlier handler. The callback invokes it for each BATTERYLEVEL response and never clears
        /// it.
        /// </summary>
        public GetBatteryLevelHandler _batteryLevelResultOfRequest;
        /// <summary>
        /// Shared by the enable, disable and status requests. Whichever call last passed a non-null
        /// handler receives the responses of all three.
        /// </summary>
        public AutoWiFiIconHandler _AutoWiFiIconRequest;
        /// <summary>
        /// Shared by all seven metafile requests. The callback calls it for any of their command
        /// types, including responses to requests that were sent before it was replaced.
        /// </summary>
        public MetaFileCreateHandler _MetaFileCreateRequest;
        /// <summary>
        /// One-shot handler: the callback sets it to null after the first matching FUS response, so
        /// each GetFUSInfo call must supply a handler again.
        /// </summary>
        public FUSInfoHandler _fusInfoResponse = null;
        /// <summary>
        /// Holds the fileName argument of the last GetDeviceProfile call that reached the send
        /// step. ModelName below holds its modelName in the same way.
        /// </summary>
        public string FileName = null;
        public string ModelName = null;


        /// <summary>
        /// Construction never throws, because failures are logged and DeInit runs. For a connection
        /// mode other than USB, no engine is built: the requests that check _DT send nothing and
        /// return true, and GetdataEngineStatus returns false.
        /// </summary>
        public SystemMetadata(IDeviceConnection connection)
        {
            
            try
            {
                if (this._dataService == null && connection.ConnectionMode == ConnectionMode.USB)
                {
                    // The key combines the "SYSTEMMETADATA" name, the connection and the system
                    // datastore. The same key must be used later for RemoveValue and Dispose.
                    this._key = DeviceDataProvider.MakeKeyForDictionary("SYSTEMMETADATA", connection, DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM);
                    this._dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                    // If initialisation fails, the key's entry is removed from the provider before
                    // the throw. The catch block still calls DeInit, because _dataService is
                    // already assigned at that point.
                    if (this._dataService.IsInitDataEngine("SYSTEMMETADATA",
                        (uint)connection.DeviceConnectionID, DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM, WIN32Message.UM_OBEXCOMMAND_SEND_CALLBACK, connection.Parent) == false)
                    {
                        CoreDataEngineProvider.RemoveValue(this._key);
                        throw new Exception("Fail to initialize SYSTEMMETADATA dataengine.");
                    }
                    // The transport is created only after initialisation succeeded, so a non-null
                    // _DT at construction time means the engine reported itself initialised.
                    _DT = new DirectTransport(this._dataService);
                    // Subscribing after _DT is assigned matters because the callback calls
                    // _DT.ParsingResponseData on every transport response.
                    this._dataService.ResponseObexCommand += new RoutedEventHandler(ResponseObexCommandCallBack);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. GetdataEngineStatus is the caller's
                // way to find out afterwards whether the object can send.
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] {0}", ex.Message + ex.StackTrace), LOG_LEVEL.Error);
            }
        }

        #region External Method

        /// <summary>
        /// Check available due to use directtransport
        /// </summary>
        /// <returns>Return true/false</returns> 
        public bool GetdataEngineStatus()
        {
            
            // Returns true only when the transport exists and itself reports a usable engine. It
            // returns false for other connection modes or when construction failed before _DT was
            // set.
            if (_DT != null && _DT.GetdataEngineStatus())
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }

        /// <summary>
        /// Sends the battery-level GET and returns without the answer. The level arrives later in
        /// the handler as param1 of the parsed response. Returns false only when an exception was
        /// thrown, after DeInit has run.
        /// </summary>
        public bool GetBatteryLevel(GetBatteryLevelHandler batteryLevelResultOfRequest)
        {
            
            try
            {
                if (batteryLevelResultOfRequest != null)
                {
                    _batteryLevelResultOfRequest = batteryLevelResultOfRequest;
                }

                if (_DT != null)
                {
                    // All three numeric parameters are zero and the body is null: this request
                    // carries no payload beyond the command path and type.
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/batterylevel";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.BATTERYLEVEL;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.GET;
                    // Every request in this class uses this same timeout value.
                    tParams.timeOut = 120000;
                    tParams.param1 = 0;
                    tParams.param2 = 0;
                    tParams.param3 = 0;
                    tParams.body = null;

                    DDS.tagACTION action = new DDS.tagACTION();

                    // Only this request uses the DIRECTTRANSPORT flag, while the others use
                    // LOADING_PROFILE. The callback's first branch accepts both flags, so the
                    // response is still parsed and dispatched.
                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_DIRECTTRANSPORT;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }
                
            }
            catch (Exception e1)
            {
                // Any exception disposes this instance's engine through DeInit before the method
                // logs it and returns false.
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] BatteryLevel : {0}", e1.Message + e1.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the device UDN, with its braces removed, as a SET request. The callback routes the
        /// response to _AutoWiFiIconRequest together with the response value, the rescode bytes,
        /// param1 and the command type.
        /// </summary>
        public bool AutoWiFiIconEnable(AutoWiFiIconHandler AutoWiFiIconRequest, string strUDN)
        {
            try
            {
                if (AutoWiFiIconRequest != null)
                {
                    _AutoWiFiIconRequest = AutoWiFiIconRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/autowificon/enable";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.AUTOWIFICON_ENABLE;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    // Braces are stripped, so "{12AB-34CD}" becomes "12AB-34CD". A null strUDN
                    // throws here, which ends in DeInit and a false result.
                    strUDN = strUDN.Replace("{","");
                    strUDN = strUDN.Replace("}","");

                    // The result of Encoding.Default depends on the runtime and the system
                    // settings, unlike the UTF-8 that GetDeviceProfile uses.
                    tParams.body = System.Text.Encoding.Default.GetBytes(strUDN);

                    DDS.tagACTION action = new DDS.tagACTION();

                    // These requests carry the LOADING_PROFILE flag, which the callback handles
                    // exactly like DIRECTTRANSPORT.
                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception e)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] AutoWiFiIconStatus : {0}", e.Message + e.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the same request as AutoWiFiIconEnable, with the disable path. It shares the
        /// handler field with the enable and status requests.
        /// </summary>
        public bool AutoWiFiIconDisable(AutoWiFiIconHandler AutoWiFiIconRequest, string strUDN)
        {
            try
            {
                if (AutoWiFiIconRequest != null)
                {
                    _AutoWiFiIconRequest = AutoWiFiIconRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/autowificon/disable";
                    // The action type is AUTOWIFICON_ENABLE because there is no separate disable
                    // type. The callback routes that type to _AutoWiFiIconRequest.
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.AUTOWIFICON_ENABLE;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    strUDN = strUDN.Replace("{", "");
                    strUDN = strUDN.Replace("}", "");

                    tParams.body = System.Text.Encoding.Default.GetBytes(strUDN);

                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception e)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] AutoWiFiIconStatus : {0}", e.Message + e.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sent as a SET with the same UDN body as enable and disable. The callback routes
        /// AUTOWIFICON_STATUS responses to the same shared handler.
        /// </summary>
        public bool AutoWiFiIconStatus(AutoWiFiIconHandler AutoWiFiIconRequest, string strUDN)
        {
            try
            {
                if (AutoWiFiIconRequest != null)
                {
                    _AutoWiFiIconRequest = AutoWiFiIconRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/autowificon/status";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.AUTOWIFICON_STATUS;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    strUDN = strUDN.Replace("{", "");
                    strUDN = strUDN.Replace("}", "");

                    tParams.body = System.Text.Encoding.Default.GetBytes(strUDN);


                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception e)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] AutoWiFiIconStatus : {0}", e.Message + e.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bypasses DirectTransport: the FUSAction goes in the action's params straight to the
        /// engine's Do. The reply is matched in the callback's TEST_FUS branch by actionID. With no
        /// try block, an exception from Do, or a null _dataService for a non-USB connection,
        /// reaches the caller instead of producing false.
        /// </summary>
        public bool GetFUSInfo(FUSAction action, FUSInfoHandler fusInfoResponse)
        {            
            // Passing null keeps the previous handler, but that handler may already have been
            // cleared by an earlier FUS response.
            if (fusInfoResponse != null)
            {
                _fusInfoResponse = fusInfoResponse;
            }

            DDS.tagACTION tAct = new DDS.tagACTION();
            tAct.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
            tAct.luid = 0;
            tAct.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_TEST_FUS;
            tAct.@params = action;
            _dataService.Do(tAct);
            
            return true;
        }

        /// <summary>
        /// Requests a profile load and records both arguments in the public fields. It takes no
        /// handler, and the callback has no LOADPROFILE case. The response is therefore only
        /// traced, parsed and, on a nonzero error code, logged.
        /// </summary>
        public bool GetDeviceProfile(string modelName, string fileName)
        {
            try
            {
                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();
                    
                    tParams.obexCommand = "m-obex/fs/profile_load";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.LOADPROFILE;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.GET;
                    tParams.timeOut = 120000;
                    System.Text.Encoding.UTF8.GetBytes(fileName);
                    FileName = fileName;
                    ModelName = modelName;
                    // The body is UTF-8 here. A null fileName throws, which ends in DeInit and a
                    // false result.
                    tParams.body = System.Text.Encoding.UTF8.GetBytes(fileName);

                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;
                    string optionString = string.Empty;
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                    // The option is a plain concatenation with no separator: modelName "M1" and
                    // fileName "a.xml" give "M1a.xml".
                    string option = modelName;
                    optionString += FileName;
                    option += optionString;
                    tParams.option = option;
                    _DT.Send(tParams, action);
                }
            }
            catch (Exception e)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] DeviceProfile Fail : {0}", e.Message + e.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// First of the seven metafile requests. All of them share _MetaFileCreateRequest. Every
        /// one except StatusReadyMetaFile sends a body of the form
        /// category/type/count:N/last-argument.
        /// </summary>
        public bool CreateMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID)
        {
            try
            {
                if (MetaFileCreateRequest != null)
                {
                    _MetaFileCreateRequest = MetaFileCreateRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/file_create";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.FILE_CREATE;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    // Example: "music", "mp3", 3 and "17" give "music/mp3/count:3/17". Null
                    // strings concatenate as empty, so a null category gives "/mp3/count:3/17".
                    string strParam = strCategory + "/" + strFileType + "/count:" + Count.ToString() + "/" + strItemID;

                    tParams.body = System.Text.Encoding.Default.GetBytes(strParam);

                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception ex)
            {
                // Every metafile method logs under the same CreateMetaFile label, so the log text
                // alone does not show which request failed.
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] CreateMetaFile : {0}", ex.Message + ex.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same body as CreateMetaFile, with the create_ready path and the CREATE_READY type. The
        /// handler receives the parsed command type, so it can tell the steps apart.
        /// </summary>
        public bool CreateReadyMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID)
        {
            try
            {
                if (MetaFileCreateRequest != null)
                {
                    _MetaFileCreateRequest = MetaFileCreateRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/create_ready";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.CREATE_READY;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    string strParam = strCategory + "/" + strFileType + "/count:" + Count.ToString() + "/" + strItemID;

                    tParams.body = System.Text.Encoding.Default.GetBytes(strParam);

                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception ex)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] CreateMetaFile : {0}", ex.Message + ex.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The create_cancel variant with the same body format. Passing null keeps whichever
        /// metafile handler an earlier step set.
        /// </summary>
        public bool CreateCancelMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID)
        {
            try
            {
                if (MetaFileCreateRequest != null)
                {
                    _MetaFileCreateRequest = MetaFileCreateRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/create_cancel";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.CREATE_CANCEL;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    string strParam = strCategory + "/" + strFileType + "/count:" + Count.ToString() + "/" + strItemID;

                    tParams.body = System.Text.Encoding.Default.GetBytes(strParam);

                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception ex)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] CreateMetaFile : {0}", ex.Message + ex.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The create_finish step. Its response reaches the shared metafile handler with the
        /// CREATE_FINISH command type.
        /// </summary>
        public bool CreateFinishMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID)
        {
            try
            {
                if (MetaFileCreateRequest != null)
                {
                    _MetaFileCreateRequest = MetaFileCreateRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/create_finish";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.CREATE_FINISH;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    string strParam = strCategory + "/" + strFileType + "/count:" + Count.ToString() + "/" + strItemID;

                    tParams.body = System.Text.Encoding.Default.GetBytes(strParam);


                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception ex)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] CreateMetaFile : {0}", ex.Message + ex.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// strFilenames is appended as given, with no escaping. Any '/' inside it becomes part of
        /// the body's path-like text.
        /// </summary>
        public bool ImportMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strFilenames)
        {
            try
            {                
                if (MetaFileCreateRequest != null)
                {
                    _MetaFileCreateRequest = MetaFileCreateRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/file_import";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.FILE_IMPORT;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    string strParam = strCategory + "/" + strFileType + "/count:" + Count.ToString() + "/" + strFilenames;

                    tParams.body = System.Text.Encoding.Default.GetBytes(strParam);


                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception ex)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] CreateMetaFile : {0}", ex.Message + ex.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The only metafile request whose body is the bare category, for example "music", with no
        /// type, count or id.
        /// </summary>
        public bool StatusReadyMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory)
        {
            try
            {
                if (MetaFileCreateRequest != null)
                {
                    _MetaFileCreateRequest = MetaFileCreateRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/status_ready";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.STATUS_READY;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    string strParam = strCategory;

                    tParams.body = System.Text.Encoding.Default.GetBytes(strParam);


                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception ex)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] CreateMetaFile : {0}", ex.Message + ex.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same body as CreateMetaFile under the file_delete path. The callback dispatches it with
        /// the FILE_DELETE type.
        /// </summary>
        public bool DeleteMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID)
        {
            try
            {
                if (MetaFileCreateRequest != null)
                {
                    _MetaFileCreateRequest = MetaFileCreateRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS tParams = new DIRECTTRANSPORTPARAMS();

                    tParams.obexCommand = "m-obex/system/file_delete";
                    tParams.actionType = (int)DIRECTTRANSPORTTYPE.FILE_DELETE;
                    tParams.requestType = (int)DIRECTTRANSPORTREQUESTTYPE.SET;
                    tParams.timeOut = 120000;

                    string strParam = strCategory + "/" + strFileType + "/count:" + Count.ToString() + "/" + strItemID;

                    tParams.body = System.Text.Encoding.Default.GetBytes(strParam);


                    DDS.tagACTION action = new DDS.tagACTION();

                    action.actionFlag = DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE;
                    action.dataStore = DDS.tagDATASTORE.KIES_DATASTORE_SYSTEM;
                    action.dataType = DDS.tagDATATYPE.KIES_TYPE_NOT_USED;
                    action.luid = 0;

                    _DT.Send(tParams, action);
                }

            }
            catch (Exception ex)
            {
                this.DeInit();
                KiesLogger.Log(string.Format("[SYSTEMMETADATA] CreateMetaFile : {0}", ex.Message + ex.StackTrace), LOG_LEVEL.Error);
                return false;
            }
            return true;
        }

        #endregion
        #region CallBack
        /// <summary>
        /// Runs for each ResponseObexCommand event of this instance's engine. The two transport
        /// flags go through payload parsing and command-type dispatch. TEST_FUS goes through
        /// actionID dispatch. Any other flag is ignored.
        /// </summary>
        public void ResponseObexCommandCallBack(object sender, RoutedEventArgs e)
        {
            uint param1 = 0;
            uint param2 = 0;
            uint param3 = 0;
            uint commandType = 0;

            byte[] datas = null;
            byte[] rescode = null;

            // This is a hard cast, so an event argument of any other type throws
            // InvalidCastException here.
            DataServiceMessageArgs args = (DataServiceMessageArgs)e;

            if (args.action.actionFlag == DDS.tagACTIONFLAG.ACTION_FLAG_DIRECTTRANSPORT || args.action.actionFlag == DDS.tagACTIONFLAG.ACTION_FLAG_LOADING_PROFILE)
            {

                Trace.WriteLine(string.Format("[SYSTEMMETADATA] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))", args.action.actionFlag, args.action.actionFlag, args.poped, args.isOverflown, args.action.response));

                // Handlers are called only on a zero error code. Otherwise the code is logged and
                // no handler hears of the failed request.
                if (args.errorCode == SUCCESSED)
                {
                    // For these flags the payload must be a byte array, or the cast fails.
                    datas = (byte[])args.action.@params;

                    // rescode gets room for the bytes beyond the first 12: a 20-byte payload gives
                    // an 8-byte buffer. A payload of 12 bytes or fewer leaves rescode null before
                    // parsing.
                    int nRescodeLength = datas.Length - 12;
                    if (nRescodeLength > 0)
                        rescode = new byte[nRescodeLength];

                    // Fills commandType, param1 to param3 and rescode through ref parameters. Only
                    // commandType decides which handler runs below.
                    _DT.ParsingResponseData(datas, ref commandType, ref param1, ref param2, ref param3, ref rescode);

                    // A type without a case, such as LOADPROFILE, falls through without any
                    // handler call.
                    switch (commandType)
                    {
                        case (uint)DIRECTTRANSPORTTYPE.BATTERYLEVEL:
                            if (_batteryLevelResultOfRequest != null)
                            {
                                // The battery handler gets the action's response value and param1
                                // from the parsed payload.
                                _batteryLevelResultOfRequest(args.action.response, param1);
                            }
                            break;
                        case (uint)DIRECTTRANSPORTTYPE.AUTOWIFICON_ENABLE:
                        case (uint)DIRECTTRANSPORTTYPE.AUTOWIFICON_STATUS:
                            if (_AutoWiFiIconRequest != null)
                            {
                                // Passes rescode as parsing left it, which can be null for a short
                                // payload.
                                _AutoWiFiIconRequest(args.action.response, rescode, param1, commandType);
                            }
                            break;
                        case (uint)DIRECTTRANSPORTTYPE.FILE_CREATE:
                        case (uint)DIRECTTRANSPORTTYPE.CREATE_READY:
                        case (uint)DIRECTTRANSPORTTYPE.CREATE_CANCEL:
                        case (uint)DIRECTTRANSPORTTYPE.CREATE_FINISH:
                        case (uint)DIRECTTRANSPORTTYPE.FILE_IMPORT:
                        case (uint)DIRECTTRANSPORTTYPE.STATUS_READY:
                        case (uint)DIRECTTRANSPORTTYPE.FILE_DELETE:
                            if (_MetaFileCreateRequest != null)
                            {
                               // Every metafile step lands here. The handler distinguishes the
                               // steps by the commandType it receives.
                               _MetaFileCreateRequest(args.action.response, rescode, commandType);
                            }
                            break;
                    }
                }
                else
                {
                    KiesLogger.Log("[SYSTEMMETADATA] Error Code : " + args.errorCode.ToString());
                }
                
            }
            else if (args.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_FLAG_TEST_FUS)
            {
                // In this branch a nonzero error code is dropped without logging, and the FUS
                // handler stays set.
                if (args.errorCode == SUCCESSED)
                {
                    // Only these five FUS action IDs reach the handler. Any other ID returns
                    // without touching it.
                    switch (args.action.actionID)
                    {
                        case (int)tagFUS.KDS_FUS_INIT:
                        case (int)tagFUS.KDS_FUS_OPENSESSION:
                        case (int)tagFUS.KDS_FUS_GETPACKAGE:
                        case (int)tagFUS.KDS_FUS_CHECKUPDATABLE:
                        case (int)tagFUS.KDS_FUS_STARTBR:
                            {
                                if (_fusInfoResponse != null)
                                {
                                    // The as cast yields null when params is not a string, so the
                                    // handler can receive null.
                                    _fusInfoResponse(args.action.@params as string);
                                    // Cleared after one call, so a second response that arrives
                                    // before another GetFUSInfo call finds no handler.
                                    _fusInfoResponse = null;
                                }
                                break;
                            }
                        default:
                            return;
                    }
                }
            }
        }
        #endregion

        #region Destroy method
        /// <summary>
        /// Does nothing once _dataService is null, so calls after the first have no effect. It
        /// leaves _DT, _key and the handler fields unchanged.
        /// </summary>
        public void DeInit()
        {
            if (this._dataService != null)
            {
                // Delegates built from the same method and the same instance compare equal, so
                // this new delegate matches the one added in the constructor.
                this._dataService.ResponseObexCommand -= new RoutedEventHandler(ResponseObexCommandCallBack);
                // Hands the engine registered under _key back to the provider for disposal. The
                // key itself is not reset.
                CoreDataEngineProvider.Dispose(this._key);
                _dataService = null;
            }
        }

        /// <summary>
        /// The body is empty, so disposing does not release the engine. Only DeInit does that.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
