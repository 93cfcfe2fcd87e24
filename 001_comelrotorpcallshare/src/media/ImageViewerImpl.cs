/*
 * Implements an image viewer on top of a message-based IPC channel. show and stop each build an
 * XML request with a new request id. They record that id in a static table shared by all instances
 * and in this instance's own set, then send the request asynchronously. Replies come through the
 * static RespDispatcher.Response event into ResponseCallBack. That method filters by class name
 * and ownership, then walks the root elements through a small state machine. It raises the show or
 * stop callback, or updates the cached viewer state and raises DeviceChanged. Device information
 * calls are forwarded to the wrapped Device.
 */
using System;
using System.Diagnostics;
using System.Collections;

namespace com.elrotor.pc.allshare.media
{
    class ImageViewerImpl : ImageViewer
    {
        public ImageViewerImpl(Device device, App_IPC.Conn_Mgr conn_mgr)
        {
            // Removing first takes away only a delegate with this same target and method, so
            // handlers of other viewer instances stay subscribed.
            App_IPC.RespDispatcher.Response -= new App_IPC.RespDispatcher.RespEventListener(ResponseCallBack);
            // Because the event is static, every live instance receives every reply, which is why
            // ResponseCallBack filters on class name and request id.
            App_IPC.RespDispatcher.Response += new App_IPC.RespDispatcher.RespEventListener(ResponseCallBack);
            this.device = device;
            this.conn_mgr = conn_mgr;
            IV_state = ImageViewerState.UNKNOWN;
        }
        /// <summary>
        /// Static and synchronized, so all instances share one table keyed by request id;
        /// SortedList.Add throws ArgumentException if an id is added twice.
        /// </summary>
        static SortedList ImageViewerReqList = SortedList.Synchronized(new SortedList());
        /// <summary>
        /// Parse steps of ResponseCallBack: HEADER waits for the error element, RESULT and
        /// PLAYER_STATE are used only for state-change messages, and UNKNOWN ignores the rest.
        /// </summary>
        enum states
        {
            HEADER,
            RESULT,
            PLAYER_STATE,
            UNKNOWN
        };

        /// <summary>
        /// Starts as UNKNOWN and changes only when a state-change message is parsed; getViewerState
        /// returns it without any IPC.
        /// </summary>
        ImageViewerState IV_state;
        Device device;
        App_IPC.Conn_Mgr conn_mgr;
        // Request ids sent by this instance, so replies meant for other viewers are skipped.
        Hashtable ownReqIds = Hashtable.Synchronized(new Hashtable());


        void ResponseCallBack(App_IPC.IPC_Message ipc_rspMsg)
        {
            Logger.Log("Start : ImageViewerImpl.ResponseCallBack");
            // If no error element is present, errorType stays SUCCESS and neither show nor stop
            // callback fires.
            int reqID = -1;
            string className = null;
            string methodName = null;
            states state = states.HEADER;
            ERROR errorType = ERROR.SUCCESS;
            reqID = ipc_rspMsg.GetRequestID();
            className = ipc_rspMsg.GetClassName();
            methodName = ipc_rspMsg.GetMethodName();
            // Messages for other classes are ignored before any reading, so ReadStart and ReadEnd
            // are not called for them.
            if (className != API_STUB_Constants.CLASSNAME_IMAGE_VIEWER)
            {
                return;
            }
            // Replies to requests sent by another instance are left to that instance.
            if (methodName != API_STUB_Constants.METHODNAME_PLAYER_STATE_CHANGED && !ownReqIds.ContainsKey(reqID))
            {
                return;
            }

            // A state-change message passes the ownership check whatever its request id, so every
            // viewer instance updates its state and raises DeviceChanged.
            ipc_rspMsg.ReadStart();
            while (ipc_rspMsg.Read())
            {
                string xmlName = ipc_rspMsg.GetName();
                string data = ipc_rspMsg.GetValue();
                // Only root-level elements drive the state machine; nested elements are read past
                // and ignored.
                switch (ipc_rspMsg.level)
                {
                    case App_IPC.IPC_Message.LEVEL.ROOT:
                        switch (state)
                        {
                            // In HEADER every root element except the error element is skipped, so
                            // header fields such as the request id do not affect parsing.
                            case states.HEADER:
                                if(xmlName==App_IPC.IPC_Constants.XML_ERROR)
                                {
                                    // Maps the error string to the ERROR enum; any unrecognised
                                    // string becomes FAIL rather than being rejected.
                                    if (data == API_STUB_Constants.ERROR_SUCCESS)
                                        errorType = ERROR.SUCCESS;
                                    else if (data == API_STUB_Constants.ERROR_OUT_OF_MEMORY)
                                        errorType = ERROR.OUT_OF_MEMORY;
                                    else if (data == API_STUB_Constants.ERROR_INVALID_ARGUMENT)
                                        errorType = ERROR.INVALID_ARGUMENT;
                                    else if (data == API_STUB_Constants.ERROR_INVALID_OBJECT)
                                        errorType = ERROR.INVALID_OBJECT;
                                    else if(data == API_STUB_Constants.ERROR_SERVICE_NOT_CONNECTED)
                                        errorType = ERROR.SERVICE_NOT_CONNECTED;
                                    else if(data == API_STUB_Constants.ERROR_NO_RESPONSE)
                                        errorType = ERROR.NO_RESPONSE;
                                    else if (data == API_STUB_Constants.ERROR_BAD_RESPONSE)
                                        errorType = ERROR.BAD_RESPONSE;
                                    else if (data == API_STUB_Constants.ERROR_NETWORK_NOT_AVAILABLE)
                                        errorType = ERROR.NETWORK_NOT_AVAILABLE;
                                    else if (data == API_STUB_Constants.ERROR_INVALID_DEVICE)
                                        errorType = ERROR.INVALID_DEVICE;
                                    else if (data == API_STUB_Constants.ERROR_FEATURE_NOT_SUPPORTED)
                                        errorType = ERROR.FEATURE_NOT_SUPPORTED;
                                    else if (data == API_STUB_Constants.ERROR_PERMISSION_NOT_ALLOWED)
                                        errorType = ERROR.PERMISSION_NOT_ALLOWED;
                                    else if (data == API_STUB_Constants.ERROR_ITEM_NOT_EXIST)
                                        errorType = ERROR.ITEM_NOT_EXIST;
                                    else
                                        errorType = ERROR.FAIL;

                                    // Setting UNKNOWN here makes the loop ignore the remaining
                                    // elements of show and stop replies; only a state-change
                                    // message goes on to RESULT.
                                    state = states.UNKNOWN;
                                    // update appropriate state here
                                    if (methodName == API_STUB_Constants.METHODNAME_SHOW_LOCAL_CONTENT)
                                    {
                                        // getReqData returns a fresh ReqData when the id is
                                        // missing, so data1 is never null, though its cpObj may
                                        // not be the shown content.
                                        ReqData data1 = getReqData(reqID);
                                        // Fired for failures as well as successes; the handler has
                                        // to inspect errorType.
                                        OnShowResponseReceived(data1.cpObj, errorType);
                                    }
                                    else if (methodName == API_STUB_Constants.METHODNAME_STOP)
                                    {
                                        OnStopResponseReceived(errorType);
                                    }
                                    else if (methodName == API_STUB_Constants.METHODNAME_PLAYER_STATE_CHANGED)
                                    {
                                        state = states.RESULT;
                                    }
                                }
                                break;

                            case states.RESULT:
                                // Other elements are skipped while waiting; when the result
                                // element arrives, a state-change message moves to PLAYER_STATE
                                // and any other method ends parsing.
                                if (xmlName == App_IPC.IPC_Constants.XML_RESULT)
                                {
                                    if (methodName == API_STUB_Constants.METHODNAME_PLAYER_STATE_CHANGED)
                                    {
                                        state = states.PLAYER_STATE;
                                    }
                                    if (state != states.PLAYER_STATE)
                                        state = states.UNKNOWN;

                                }
                                break;

                             case states.PLAYER_STATE:
                                // Example: error ERROR_SUCCESS, then result, then player state
                                // IMAGEVIEWERSTATE_SHOWING sets IV_state to SHOWING and raises
                                // DeviceChanged(SHOWING, SUCCESS).
                                if (xmlName == App_IPC.IPC_Constants.XML_RESULT_PLAYER_STATE)
                                {
                                    if(data==API_STUB_Constants.IMAGEVIEWERSTATE_BUFFERING)
                                    {
                                        IV_state = ImageViewerState.BUFFERING;
                                    }
                                    else if (data == API_STUB_Constants.IMAGEVIEWERSTATE_SHOWING)
                                    {
                                        IV_state = ImageViewerState.SHOWING;
                                    }
                                    else if (data == API_STUB_Constants.IMAGEVIEWERSTATE_STOPPED)
                                    {
                                        IV_state = ImageViewerState.STOPPED;
                                    }
                                    else
                                    {
                                        // An unrecognised state string sets UNKNOWN but still
                                        // raises DeviceChanged.
                                        IV_state = ImageViewerState.UNKNOWN;
                                    }
                                    // The error passed along is the one read earlier in the header
                                    // of the same message.
                                    OnDeviceChanged(IV_state,errorType);
                                    state = states.UNKNOWN;
                                }
                                break;
                        }
                        break;
                    case App_IPC.IPC_Message.LEVEL.NODE:
                        break;
                }
            }
            // Runs once the loop ends; Remove does nothing when the key is absent, which is the
            // usual case for state-change messages.
            removeReqData(reqID);
            ownReqIds.Remove(reqID);
            // Pairs with ReadStart above; an early return happens only before ReadStart, so
            // ReadEnd is never called for a message that was not started.
            ipc_rspMsg.ReadEnd();
            Logger.Log("End : ImageViewerImpl.ResponseCallBack");
        }

        /// <summary>
        /// Sends a show request for the content's file path to this device; the result arrives
        /// later through OnShowResponseReceived.
        /// </summary>
        public override void show(Content content)
        {
            Logger.Log("Start : ImageViewerImpl.show");
            // The process id is sent as the app id in both the envelope and the XML body.
            int appId = Process.GetCurrentProcess().Id;
            int reqId;

            //ipc stuff
            ReqData reqData = new ReqData();
            App_IPC.IPC_Message request = new App_IPC.IPC_Message();

            Logger.Log("AVPlayerImpl : Creating ImageViewerImpl.show msg req.");
            request.Clean();
            request.SetASFVersion(API_STUB_Constants.ASF_VERSION);
            request.SetAppID(appId);
            // Every call takes a new id from ServiceConnector, and this id links the eventual
            // reply back to the stored ReqData.
            reqId = ServiceConnector.getNewReqId();
            request.SetRequestID(reqId);
            request.SetClassName(API_STUB_Constants.CLASSNAME_IMAGE_VIEWER);
            request.SetMethodName(API_STUB_Constants.METHODNAME_SHOW_LOCAL_CONTENT);
            request.WriteStart();
            // Body layout: a root element containing version, app id, request id, class and
            // method, then an argument element that holds the file path and the target device id.
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
            request.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, appId.ToString());
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, reqId.ToString());
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_IMAGE_VIEWER);
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_SHOW_LOCAL_CONTENT);
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
            // content must not be null, because getFilepath is called on it directly.
            request.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_CONTENT_FILE_PATH, content.getFilepath());
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, getID());
            // Two exits close both the argument level and the root level; stop has no argument
            // element and therefore exits once.
            request.ExitToPrevLevel();
            request.ExitToPrevLevel();
            request.WriteEnd();
            Logger.Log("AVPlayerImpl : Create ImageViewerImpl.show msg req. done");

            // Stored so the reply handler can pass this same Content object back through
            // OnShowResponseReceived.
            reqData.cpObj = content;

            // Both registrations happen before sending, so the entries exist whenever the
            // asynchronous reply is handled.
            ImageViewerReqList.Add(reqId, reqData);
            ownReqIds[reqId] = true;

            //send a message
            conn_mgr.SendReqASync(request);
            Logger.Log("End : ImageViewerImpl.show");
        }

        /// <summary>
        /// Builds the same envelope as show but without an argument element; the reply raises
        /// OnStopResponseReceived.
        /// </summary>
        public override void stop()
        {
            Logger.Log("Start : ImageViewerImpl.stop");
            int appId = Process.GetCurrentProcess().Id;
            int reqId;

            //ipc stuff
            ReqData reqData = new ReqData();
            App_IPC.IPC_Message request = new App_IPC.IPC_Message();

            Logger.Log("AVPlayerImpl : Creating ImageViewerImpl.stop msg req.");
            request.Clean();
            request.SetASFVersion(API_STUB_Constants.ASF_VERSION);
            request.SetAppID(appId);
            reqId = ServiceConnector.getNewReqId();
            request.SetRequestID(reqId);
            request.SetClassName(API_STUB_Constants.CLASSNAME_IMAGE_VIEWER);
            request.SetMethodName(API_STUB_Constants.METHODNAME_STOP);
            request.WriteStart();
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
            request.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, appId.ToString());
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, reqId.ToString());
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_IMAGE_VIEWER);
            request.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_STOP);
            request.ExitToPrevLevel();
            request.WriteEnd();
            Logger.Log("AVPlayerImpl : Create ImageViewerImpl.stop msg req. done");

            // A stop reply carries no content, so a null placeholder is stored only to mark the id
            // as pending.
            reqData.cpObj = null;

            ImageViewerReqList.Add(reqId, reqData);
            ownReqIds[reqId] = true;

            //send a message
            conn_mgr.SendReqASync(request);
            Logger.Log("End : ImageViewerImpl.stop");
        }

        /// <summary>
        /// Returns the cached state from the last state-change message; right after construction
        /// this is UNKNOWN.
        /// </summary>
        public override ImageViewerState getViewerState()
        {
            return IV_state;
        }
        

        /// <summary>
        /// Looks up in two steps, first checking the key and then fetching by index; a missing id
        /// yields a new, empty ReqData instead of null.
        /// </summary>
        private static ReqData getReqData(int reqId)
        {
            ReqData data = new ReqData();
            if (ImageViewerReqList.Contains(reqId))
            {
                data = (ReqData)ImageViewerReqList.GetByIndex(ImageViewerReqList.IndexOfKey(reqId));
            }
            return data;
        }

        /// <summary>
        /// Called after every handled reply; removing an id that is not present is a no-op.
        /// </summary>
        private static void removeReqData(int reqId)
        {
            ImageViewerReqList.Remove(reqId);
        }

        /// <summary>
        /// The device information methods from here on forward to the Device given to the
        /// constructor; this class holds no copy of those values.
        /// </summary>
        public override string getModelName()
        {
            return device.getModelName();
        }

        public override DeviceType getDeviceType()
        {
            return device.getDeviceType();
        }

        public override string getIPAdress()
        {
            return device.getIPAdress();
        }

        public override string getName()
        {
            return device.getName();
        }

        public override Uri getIcon()
        {
            return device.getIcon();
        }

        public override string getID()
        {
            return device.getID();
        }

        public override DeviceDomain getDeviceDomain()
        {
            return device.getDeviceDomain();
        }
    }
}
