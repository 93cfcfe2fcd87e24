/*
 * Manages the process-wide link to the file-share service and the one ServiceProvider object it
 * shares among callers. createServiceProvider sends a connect request through Conn_Mgr and
 * returns. The answer arrives later in ResponseCallBack, which decodes the error code, builds or
 * drops the provider, and raises Created or Deleted. While a provider exists, further creates only
 * raise its ObjCount and fire Created at once. Deletes lower the count until the last one sends a
 * disconnect. The flags sp_createReq and sp_deleteReq reject overlapping requests, and the
 * provider state changes under a lock on the singleton sc_Obj.
 */
using System;
using App_IPC;

namespace com.elrotor.pc.allshare
{
    /// <summary>
    /// Service connector class handles create and delete events of FileShareService
    /// </summary>
    public class ServiceConnector
    {

        #region Fields
        /// <summary>
        /// Created by the first createServiceProvider; its constructor fills processId and
        /// conn_mgr. It also serves as the lock object. A successful disconnect sets it back to
        /// null, so the next create builds a new connector and a new Conn_Mgr.
        /// </summary>
        private static ServiceConnector sc_Obj = null;
        /// <summary>
        /// Set only when a connect response reports SUCCESS. It is null while a connect is pending
        /// and after a successful disconnect.
        /// </summary>
        private static ServiceProvider sp_Obj = null;

        /// <summary>
        /// One counter for connect, disconnect and getNewReqId. It is incremented before use, so
        /// the first request carries 1, and disconnect does not reset it.
        /// </summary>
        private static int ReqId = 0;
        /// <summary>
        /// Holds -1 until the constructor stores the current OS process id. It is sent as the app
        /// id in every request and set back to -1 after a successful disconnect.
        /// </summary>
        private static int processId = -1;
        private static Conn_Mgr conn_mgr = null;
        /// <summary>
        /// Set when a connect is sent and left true for as long as the provider lives. A failed
        /// connect or a successful disconnect clears it. While it is true, another create either
        /// throws or reuses sp_Obj.
        /// </summary>
        private static bool sp_createReq = false;
        /// <summary>
        /// True while a disconnect awaits its response. It makes both create and delete throw until
        /// ResponseCallBack clears it.
        /// </summary>
        private static bool sp_deleteReq = false;
        #endregion

        #region Handlers
        // lists of service provider create and delete event handlers
        private static CreateResponseListener createdListeners;
        /// <summary>
        /// Multicast delegate behind the Deleted event. OnDeleted calls it only when at least one
        /// handler is attached.
        /// </summary>
        private static DeleteResponseListener deletedListeners;
        #endregion

        #region Delegates

        /// <summary>
        /// Handler for the result of a service provider create request.
        /// </summary>
        public delegate void CreateResponseListener(ServiceProvider provider, ServiceState state, ERROR err);

        /// <summary>
        /// Handler for the result of a service provider delete request.
        /// </summary>
        public delegate void DeleteResponseListener(ServiceState state, ERROR err);

        #endregion

        #region Events

        /// <summary>
        /// Add event handler+=
        /// </summary>
        public static event CreateResponseListener Created
        {
            // Synchronized on a static accessor locks on the type, so handlers added or removed at
            // the same time from several threads are not lost.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add // Add Method
            {
                createdListeners += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove // Remove Method
            {
                createdListeners -= value;
            }

        }


        /// <summary>
        /// Add event handler +=
        /// </summary>
        public static event DeleteResponseListener Deleted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add // Add Method
            {
                deletedListeners += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove // Remove Method
            {
                deletedListeners -= value;
            }

        }

        #endregion

        #region Events Methods
        /// <summary>
        /// Dispatch callback response to application
        /// This function raises <code>OnCreated</code> event to application.
        /// </summary>
        /// <param name="provider">Service Provider object containing the service states</param>
        /// <param name="state">State of Service Provider.</param>
        /// <param name="err">Error code for the request event.</param>
        private static void OnCreated(ServiceProvider provider, ServiceState state, ERROR err)
        {
            Logger.Log("Start (OnCreated) : APP callback");
            // Invokes the delegates. 
            if (null != createdListeners)
            {
                // Handlers run synchronously on the caller's thread. When the caller is
                // ResponseCallBack or createServiceProvider, that thread holds lock(sc_Obj). The
                // lock is re-entrant, so a handler may call back into this class on the same
                // thread. An exception thrown by a handler propagates to the caller.
                createdListeners(provider, state, err);
            }
            Logger.Log("End (OnCreated) : APP callback");
        }

        /// <summary>
        /// Dispatch callback response to application
        /// This function raises <code>OnDeleted</code> event to application.
        /// </summary>
        /// <param name="state">State of Service Provider.</param>
        /// <param name="err">Error code for the request event.</param>
        private static void OnDeleted(ServiceState state, ERROR err)
        {
            Logger.Log("Start (OnDeleted) : APP callback");
            // Invokes the delegates. 
            if (null != deletedListeners)
            {
                deletedListeners(state, err);
            }
            Logger.Log("End (OnDeleted) : APP callback");
        }

        /// <summary>
        /// process the response messages from FileShareService
        /// </summary>
        /// <param name="ipc_rspMsg">response IPC message</param>

        private static void ResponseCallBack(IPC_Message ipc_rspMsg)
        {
            Logger.Log("Start : ServiceConnector.ResponseCallBack");

            int appID = -1;
            String cName = null;
            String method_Name = null;
            // err starts as FAIL, so a response with no error node is treated as a failure.
            ERROR err = ERROR.FAIL;

            appID = ipc_rspMsg.GetAppID();
            cName = ipc_rspMsg.GetClassName();

            method_Name = ipc_rspMsg.GetMethodName();

            // This callback is attached to the shared RespDispatcher.Response event. A response
            // for any other class is left untouched and returns before ReadStart, so ReadEnd is
            // not called for it.
            if (cName != API_STUB_Constants.CLASSNAME_FS_CONNECTOR)
            {
                Logger.Log("End : ServiceConnector.ResponseCallBack (no action)");
                return;
            }

            ipc_rspMsg.ReadStart();

            // Scans the nodes and stops at the first ERROR node at PAYLOAD level. For example, the
            // text NO RESPONSE gives ERROR.NO_RESPONSE.
            while (ipc_rspMsg.Read())
            {
                if (IPC_Message.LEVEL.PAYLOAD == ipc_rspMsg.level)
                {
                    String node_Name = ipc_rspMsg.GetName();
                    if (node_Name == IPC_Constants.XML_ERROR)
                    {
                        String code = ipc_rspMsg.GetValue();
                        if (API_STUB_Constants.ERROR_SUCCESS == code)
                        {
                            err = ERROR.SUCCESS;
                        }
                        else if (API_STUB_Constants.ERROR_OUT_OF_MEMORY == code)
                        {
                            err = ERROR.OUT_OF_MEMORY;
                        }
                        else if (API_STUB_Constants.ERROR_INVALID_ARGUMENT == code)
                        {
                            err = ERROR.INVALID_ARGUMENT;
                        }
                        else if (API_STUB_Constants.ERROR_INVALID_OBJECT == code)
                        {
                            err = ERROR.INVALID_OBJECT;
                        }
                        else if (API_STUB_Constants.ERROR_SERVICE_NOT_CONNECTED == code)
                        {
                            err = ERROR.SERVICE_NOT_CONNECTED;
                        }
                        else if (API_STUB_Constants.ERROR_NO_RESPONSE == code)
                        {
                            err = ERROR.NO_RESPONSE;
                        }
                        else if (API_STUB_Constants.ERROR_BAD_RESPONSE == code)
                        {
                            err = ERROR.BAD_RESPONSE;
                        }
                        else if (API_STUB_Constants.ERROR_NETWORK_NOT_AVAILABLE == code)
                        {
                            err = ERROR.NETWORK_NOT_AVAILABLE;
                        }
                        else if (API_STUB_Constants.ERROR_INVALID_DEVICE == code)
                        {
                            err = ERROR.INVALID_DEVICE;
                        }
                        else if (API_STUB_Constants.ERROR_FEATURE_NOT_SUPPORTED == code)
                        {
                            err = ERROR.FEATURE_NOT_SUPPORTED;
                        }
                        else if (API_STUB_Constants.ERROR_PERMISSION_NOT_ALLOWED == code)
                        {
                            err = ERROR.PERMISSION_NOT_ALLOWED;
                        }
                        else if (API_STUB_Constants.ERROR_ITEM_NOT_EXIST == code)
                        {
                            err = ERROR.ITEM_NOT_EXIST;
                        }
                        else
                        {
                            err = ERROR.FAIL;
                        }

                        break;
                    }

                }
            }

            // Takes the same lock that createServiceProvider and deleteServiceProvider take, so
            // flag and provider changes cannot interleave with a new request. A SUCCESS response
            // whose method is neither connect nor disconnect changes nothing and raises no event.
            lock (sc_Obj)
            {
                if (ERROR.SUCCESS == err)
                {
                    if (method_Name == API_STUB_Constants.METHODNAME_CONNECT)
                    {

                        // The increment after this line counts the caller whose create caused this
                        // connect. Later creates add to ObjCount without sending another connect.
                        sp_Obj = new ServiceProviderImpl(conn_mgr);
                        ((ServiceProviderImpl)sp_Obj).ObjCount++;

                        OnCreated(sp_Obj, ServiceState.ENABLED, err);
                    }
                    else if (method_Name == API_STUB_Constants.METHODNAME_DISCONNECT)
                    {
                        ((ServiceProviderImpl)sp_Obj).ObjCount--;

                        // Every static returns to its starting value, so a later
                        // createServiceProvider starts over with a new ServiceConnector, Conn_Mgr
                        // and process id. Conn_Mgr is closed before Deleted is raised.
                        sp_Obj = null;
                        sc_Obj = null;
                        sp_createReq = false;
                        sp_deleteReq = false;
                        conn_mgr.Close();
                        processId = -1;
                        OnDeleted(ServiceState.DISABLED, err);
                    }
                }
                else
                {
                    if (method_Name == API_STUB_Constants.METHODNAME_CONNECT)
                    {
                        // Clearing the flag lets the caller retry the create.
                        sp_createReq = false;

                        OnCreated(null, ServiceState.UNKNOWN, err);
                    }
                    else if (method_Name == API_STUB_Constants.METHODNAME_DISCONNECT)
                    {
                        // ObjCount and sp_Obj stay as they were, so Deleted reports the provider's
                        // current state and a later delete can try again.
                        sp_deleteReq = false;

                        OnDeleted(sp_Obj.getServiceState(), err);
                    }
                }
            }
            // Pairs with ReadStart and runs after the events have been raised.
            ipc_rspMsg.ReadEnd();

            Logger.Log("End : ServiceConnector.ResponseCallBack");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Create a unique object instance of ServiceProvider per process for
        /// the service file sharing. API provides a singleton object of ServiceProvider 
        /// until <code>deleteServiceProvider()</code> is called.
        /// </summary>
        /// <returns> nothing</returns>
        public static void createServiceProvider()
        {
            Logger.Log("Start : createServiceProvider");

            // The constructor looks up the process id and makes the Conn_Mgr that every later
            // request uses.
            if (null == sc_Obj)
            {
                sc_Obj = new ServiceConnector();
            }

            lock (sc_Obj)
            {
                // sp_createReq stays true after a successful connect. This branch therefore covers
                // both a connect still waiting and a provider that already exists.
                if (sp_createReq)
                {
                    if (sp_deleteReq)
                    {
                        Logger.Log(API_STUB_Constants.SP_DELETE_REQ_IN_PROGRESS);
                        throw new Exception(API_STUB_Constants.SP_DELETE_REQ_IN_PROGRESS);
                    }
                    if (null == sp_Obj)
                    {
                        Logger.Log(API_STUB_Constants.SP_CREATE_REQ_IN_PROGRESS);
                        throw new Exception(API_STUB_Constants.SP_CREATE_REQ_IN_PROGRESS);
                    }

                    ((ServiceProviderImpl)sp_Obj).ObjCount++;
                    // Reuse case: the count rises by one, and Created fires before this method
                    // returns, carrying the provider's current state.
                    OnCreated(sp_Obj, sp_Obj.getServiceState(), ERROR.SUCCESS);
                }
                else
                {
                    sp_createReq = true;

                    // Removing before adding leaves exactly one ResponseCallBack subscription
                    // however often a create is retried. Delegates to the same static method
                    // compare equal, so the removal finds the earlier one.
                    RespDispatcher.Response -= new RespDispatcher.RespEventListener(ResponseCallBack);

                    RespDispatcher.Response += new RespDispatcher.RespEventListener(ResponseCallBack);

                    IPC_Message req = new IPC_Message();

                    Logger.Log("createServiceProvider : Creating connect req.");

                    req.Clean();

                    req.SetASFVersion(API_STUB_Constants.ASF_VERSION);
                    // processId already holds the OS process id, because sc_Obj and its
                    // constructor ran above.
                    req.SetAppID(processId);
                    ReqId++;
                    req.SetRequestID(ReqId);
                    req.SetClassName(API_STUB_Constants.CLASSNAME_FS_CONNECTOR);
                    req.SetMethodName(API_STUB_Constants.METHODNAME_CONNECT);

                    // The same header values are written again as XML nodes under the root.
                    // ExitToPrevLevel closes the root level before WriteEnd finishes the message.
                    req.WriteStart();
                    req.AddNodeAsSibling(IPC_Constants.XML_ROOT);
                    req.AddNodeAsChild(IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
                    req.AddNodeAsSibling(IPC_Constants.XML_APP_ID, processId.ToString());
                    req.AddNodeAsSibling(IPC_Constants.XML_REQ_ID, ReqId.ToString());
                    req.AddNodeAsSibling(IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_FS_CONNECTOR);
                    req.AddNodeAsSibling(IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_CONNECT);

                    req.ExitToPrevLevel();
                    req.WriteEnd();
                    Logger.Log("createServiceProvider : Create connect req done.");

                    Logger.Log("createServiceProvider : Sending connect req.");
                    // Returns without waiting. The result is reported later through
                    // ResponseCallBack and the Created event.
                    conn_mgr.Connect(req);
                    Logger.Log("createServiceProvider : Send connect req. done.");
                }
            }
            Logger.Log("End : createServiceProvider");
        }

        /// <summary>
        /// Deletes an instance of ServiceProvider per process.
        /// </summary>
        /// <returns>nothing</returns>
        public static void deleteServiceProvider()
        {
            // Throws when nothing was created or a disconnect is still pending. With one reference
            // left a disconnect request is sent; otherwise the count drops and Deleted is raised at
            // once.
            Logger.Log("Start : deleteServiceProvider");

            if (null == sc_Obj)
            {
                Logger.Log(API_STUB_Constants.SP_NOT_EXIST);
                throw new Exception(API_STUB_Constants.SP_NOT_EXIST);
            }
            lock (sc_Obj)
            {

                // sp_Obj is null before any connect succeeds and while one is pending, so a delete
                // at those times throws SP_NOT_EXIST.
                if (null != sp_Obj)
                {
                    if (sp_deleteReq)
                    {
                        Logger.Log(API_STUB_Constants.SP_DELETE_REQ_IN_PROGRESS);
                        throw new Exception(API_STUB_Constants.SP_DELETE_REQ_IN_PROGRESS);
                    }
                    // For example, with ObjCount at 2, the first delete lowers it to 1 and raises
                    // Deleted with DISABLED at once. The next delete sends the disconnect.
                    if (((ServiceProviderImpl)sp_Obj).ObjCount == 1)
                    {
                        // Set before sending, so a second delete throws until the response
                        // arrives. ObjCount is lowered only when that response reports success.
                        sp_deleteReq = true;
                        IPC_Message req = new IPC_Message();

                        Logger.Log("createServiceProvider : Creating disconnect req.");

                        req.Clean();

                        req.SetASFVersion(API_STUB_Constants.ASF_VERSION);
                        req.SetAppID(processId);
                        ReqId++;
                        req.SetRequestID(ReqId);
                        req.SetClassName(API_STUB_Constants.CLASSNAME_FS_CONNECTOR);
                        req.SetMethodName(API_STUB_Constants.METHODNAME_DISCONNECT);

                        req.WriteStart();
                        req.AddNodeAsSibling(IPC_Constants.XML_ROOT);
                        req.AddNodeAsChild(IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
                        req.AddNodeAsSibling(IPC_Constants.XML_APP_ID, processId.ToString());
                        req.AddNodeAsSibling(IPC_Constants.XML_REQ_ID, ReqId.ToString());
                        req.AddNodeAsSibling(IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_FS_CONNECTOR);
                        req.AddNodeAsSibling(IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_DISCONNECT);

                        req.ExitToPrevLevel();
                        req.WriteEnd();
                        Logger.Log("createServiceProvider : Create disconnect req. done.");

                        Logger.Log("createServiceProvider : Sending disconnect req.");
                        // Only sends the request. ResponseCallBack resets the state and raises
                        // Deleted.
                        conn_mgr.Disconnect(req);
                        Logger.Log("createServiceProvider : Send disconnect req. done");
                    }
                    else
                    {
                        ((ServiceProviderImpl)sp_Obj).ObjCount--;
                        OnDeleted(ServiceState.DISABLED, ERROR.SUCCESS);
                    }
                }
                else
                {
                    Logger.Log(API_STUB_Constants.SP_NOT_EXIST);
                    throw new Exception(API_STUB_Constants.SP_NOT_EXIST);
                }
            }
            Logger.Log("End : deleteServiceProvider");
        }
        #endregion

        #region Connector helpers

        /// <summary>
        /// Constructor of ServiceConnector
        /// </summary>
        private ServiceConnector()
        {

            // Runs once per connector. After a successful disconnect, processId is -1 again until
            // the next create constructs a new connector.
            processId = System.Diagnostics.Process.GetCurrentProcess().Id;
            conn_mgr = new Conn_Mgr();
        }


        /// <summary>
        /// Starts logging for debugging.
        /// </summary>
        public static void StartLogging(LogMethod logM)
        {
            Logger.StartLog(logM);
        }

        /// <summary>
        /// Stops logging.
        /// </summary>
        public static void EndLogging()
        {
            Logger.EndLog();
        }


        /// <summary>
        /// Gets unique request id
        /// </summary>
        /// <returns> new request ID</returns>
        internal static int getNewReqId()
        {
            // Increments the counter shared with connect and disconnect. For example, if a connect
            // has just sent id 1, this returns 2.
            ReqId++;

            return ReqId;
        }

        #endregion
    }
}
