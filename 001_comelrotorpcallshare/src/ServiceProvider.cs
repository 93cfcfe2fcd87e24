/*
 * Hands out a device finder and, the first time in the process, asks the IPC service for the
 * local-network AV players and image viewers. Each getDeviceFinder call builds a new
 * DeviceFinderImpl, which subscribes itself to responses. The two list requests are sent
 * asynchronously through the connection manager. Their replies arrive later in the finders'
 * ResponseCallBack, which stores devices only once a finder's query methods have already run.
 */
using App_IPC;

using System.Diagnostics;

namespace com.elrotor.pc.allshare
{
	//! Service Provider Class
	public abstract class ServiceProvider
	{
		//! Gets Service State.
		/*!
		  \return ServiceState
		*/
		public abstract ServiceState getServiceState();
		//! Gets Device Finder.
		/*!
		  \return DeviceFinder
		*/
		public abstract DeviceFinder getDeviceFinder();
		internal ServiceProvider()
		{
		}
	}

	class ServiceProviderImpl : ServiceProvider
	{
		public ushort ObjCount;
		private static ServiceState state = ServiceState.UNKNOWN;
		private Conn_Mgr conn_mgr;
		/// <summary>
		/// Static, so the two list requests go out once per process no matter how many providers or
		/// finders are created.
		/// </summary>
		private static bool deviceFoundStart = false;
		
		private DeviceFinder deviceFinder = null;

		public ServiceProviderImpl(Conn_Mgr conn_mgr)
		{
			this.conn_mgr = conn_mgr;
		}

		public override ServiceState getServiceState()
		{
			return state;
		}

		public override DeviceFinder getDeviceFinder()
		{
			Logger.Log ("Start : getDeviceFinder");
			// A new finder is built on every call, and each one adds another response handler; all
			// of them share the same static device registry.
			deviceFinder = new DeviceFinderImpl(conn_mgr);

			if(!deviceFoundStart)
			{ 
				// The OS process ID serves as the application ID both in the message header and in
				// its body.
				int appId = Process.GetCurrentProcess().Id;
				deviceFoundStart = true;
				int reqId;

				//! create and send request msg for player list
				IPC_Message ipc_reqMsg1 = new IPC_Message();
				Logger.Log("getDeviceFinder : Creating player list req.");
				ipc_reqMsg1.Clean();
				ipc_reqMsg1.SetASFVersion(API_STUB_Constants.ASF_VERSION);
				ipc_reqMsg1.SetAppID(appId);
				// Each request takes a fresh ID from ServiceConnector, so the two requests carry
				// different IDs.
				reqId = ServiceConnector.getNewReqId();
				ipc_reqMsg1.SetRequestID(reqId);
				ipc_reqMsg1.SetClassName(API_STUB_Constants.CLASSNAME_DEVICE_FINDER);
				ipc_reqMsg1.SetMethodName(API_STUB_Constants.METHODNAME_GET_DEVICE_LIST);
				ipc_reqMsg1.WriteStart();
				// Builds a root node with sibling entries for version, app ID, request ID, class
				// and method, then an argument node holding type and domain. The two
				// ExitToPrevLevel calls close the argument node and then the root.
				ipc_reqMsg1.AddNodeAsSibling(IPC_Constants.XML_ROOT);
				ipc_reqMsg1.AddNodeAsChild(IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
				ipc_reqMsg1.AddNodeAsSibling(IPC_Constants.XML_APP_ID, appId.ToString());
				ipc_reqMsg1.AddNodeAsSibling(IPC_Constants.XML_REQ_ID, reqId.ToString());
				ipc_reqMsg1.AddNodeAsSibling(IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_DEVICE_FINDER);
				ipc_reqMsg1.AddNodeAsSibling(IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_GET_DEVICE_LIST);
				ipc_reqMsg1.AddNodeAsSibling(IPC_Constants.XML_ARGUMENT);
				ipc_reqMsg1.AddNodeAsChild(IPC_Constants.XML_ARGUMENT_DEVICE_TYPE, API_STUB_Constants.DEVICETYPE_DEVICE_AVPLAYER);
				// Only the local network is requested; devices in other domains reach the registry
				// only through later added notifications.
				ipc_reqMsg1.AddNodeAsSibling(IPC_Constants.XML_ARGUMENT_DEVICE_DOMIAN, API_STUB_Constants.DEVICEDOMAIN_LOCAL_NETWORK);
				ipc_reqMsg1.ExitToPrevLevel();
				ipc_reqMsg1.ExitToPrevLevel();
				ipc_reqMsg1.WriteEnd();

				Logger.Log("getDeviceFinder : Create player list req. done.");

				//! send request for player list
				Logger.Log("getDeviceFinder : Sending player list req.");
				// The call does not wait for the reply.
				conn_mgr.SendReqASync(ipc_reqMsg1);
				Logger.Log("getDeviceFinder : Send player list req. done.");


				//! create and send request msg for viewer list
				IPC_Message ipc_reqMsg2 = new IPC_Message();
				Logger.Log("getDeviceFinder : Creating viewer list req.");
				ipc_reqMsg2.Clean();
				ipc_reqMsg2.SetASFVersion(API_STUB_Constants.ASF_VERSION);
				ipc_reqMsg2.SetAppID(appId);
				reqId = ServiceConnector.getNewReqId();
				ipc_reqMsg2.SetRequestID(reqId);
				ipc_reqMsg2.SetClassName(API_STUB_Constants.CLASSNAME_DEVICE_FINDER);
				ipc_reqMsg2.SetMethodName(API_STUB_Constants.METHODNAME_GET_DEVICE_LIST);
				ipc_reqMsg2.WriteStart();
				ipc_reqMsg2.AddNodeAsSibling(IPC_Constants.XML_ROOT);
				ipc_reqMsg2.AddNodeAsChild(IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
				ipc_reqMsg2.AddNodeAsSibling(IPC_Constants.XML_APP_ID, appId.ToString());
				ipc_reqMsg2.AddNodeAsSibling(IPC_Constants.XML_REQ_ID, reqId.ToString());
				ipc_reqMsg2.AddNodeAsSibling(IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_DEVICE_FINDER);
				ipc_reqMsg2.AddNodeAsSibling(IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_GET_DEVICE_LIST);
				ipc_reqMsg2.AddNodeAsSibling(IPC_Constants.XML_ARGUMENT);
				ipc_reqMsg2.AddNodeAsChild(IPC_Constants.XML_ARGUMENT_DEVICE_TYPE, API_STUB_Constants.DEVICETYPE_DEVICE_IMAGE_VIEWER);
				ipc_reqMsg2.AddNodeAsSibling(IPC_Constants.XML_ARGUMENT_DEVICE_DOMIAN, API_STUB_Constants.DEVICEDOMAIN_LOCAL_NETWORK);
				ipc_reqMsg2.ExitToPrevLevel();
				ipc_reqMsg2.ExitToPrevLevel();
				ipc_reqMsg2.WriteEnd();
				Logger.Log("getDeviceFinder : Create viewer list req. done.");
				
				//! send request for viewer list
				Logger.Log("getDeviceFinder : Sending viewer list req.");
				conn_mgr.SendReqASync(ipc_reqMsg2);
				Logger.Log("getDeviceFinder : Send viewer list req. done.");
			}
			Logger.Log ("End : getDeviceFinder");
			return deviceFinder;
		}
	}
}
