/*
 * Turns device-finder responses from the IPC layer into a shared device registry and application
 * events. DeviceFinderImpl subscribes ResponseCallBack to RespDispatcher.Response in its
 * constructor. The callback skips messages for other classes and walks the rest entry by entry
 * with a small state machine. For each completed device it either stores the device and raises
 * DeviceAdded, or drops it and raises DeviceRemoved. The registry is a static list shared by every
 * instance, guarded by locking on itself. The query methods filter that list and wrap AV players
 * and image viewers in media objects bound to the connection manager. Calling any query method
 * also turns on add and remove handling for that instance.
 */
using System;
using System.Collections.Generic;
using App_IPC;

namespace com.elrotor.pc.allshare
{
	//! Device Finder Abstract Class
	public abstract class DeviceFinder
	{
		//! Device Added Event Listener
		public delegate void EventListener(Device device, ERROR err);
		/// <summary>
		///	Event that is fired when the Device is found newly. When user registers the event, the one who 
		///	register the event will be notified what device is added.
		/// </summary>
		public event EventListener DeviceAdded;
		/// <summary>
		///	Event that is fired when the Device is removed. 
		///	When user registers the event, the one who 
		///	register the event will be notified what device is removed.
		/// </summary>
		public event EventListener DeviceRemoved;

		public abstract void refresh();
		public abstract List<Device> getDevices(DeviceType deviceType);
		public abstract List<Device> getDevices(DeviceDomain domain, DeviceType deviceType);
		public abstract Device getDevice(String ID, DeviceType deviceType);

		/// <summary>
		/// Raises DeviceAdded synchronously inside the response callback when at least one handler
		/// is attached; with none attached, only the two log lines run.
		/// </summary>
		protected void OnDeviceAdded(Device device, ERROR err)
		{
			Logger.Log("Start (OnDeviceAdded) : APP callback");
			if(null != DeviceAdded)
			{
				DeviceAdded(device, err);
			}
			Logger.Log("End (OnDeviceAdded) : APP callback");
		}

		protected void OnDeviceRemoved(Device device, ERROR err)
		{
			Logger.Log("Start (OnDeviceRemoved) : APP callback");
			if(null != DeviceRemoved)
			{
				DeviceRemoved(device, err);
			}
			Logger.Log("End (OnDeviceRemoved) : APP callback");
		}

		
		/// <summary>
		/// The constructor is internal, so only types in this assembly can derive a finder.
		/// </summary>
		internal DeviceFinder()
		{
		}
	}

	class DeviceFinderImpl : DeviceFinder
	{
		/// <summary>
		/// Handed to every AVPlayerImpl and ImageViewerImpl wrapper this instance creates.
		/// </summary>
		private Conn_Mgr conn_mgr;
		
		/// <summary>
		/// Static, so every DeviceFinderImpl reads and writes the same registry; adds, removes and
		/// queries lock on the list object itself.
		/// </summary>
		static private List<Device> deviceList = new List<Device>();

		/// <summary>
		/// Both flags stay false until getDevices or getDevice runs on this instance. While
		/// deviceAdded is false, parsed devices are neither stored nor announced, and deviceRemoved
		/// gates removals the same way.
		/// </summary>
		private bool deviceAdded = false;
		private bool deviceRemoved = false;

		/// <summary>
		/// Parser states roughly in the order a response visits them. No case handles UNKNOWN, so
		/// once it is entered, every later entry of that message is ignored.
		/// </summary>
		enum states 
		{
			HEADER,
			RESULT,
			DEVICE,
			DEVICE_INFO,
			DEVICE_CAP,
			UNKNOWN
		};
		
		public DeviceFinderImpl(Conn_Mgr conn_mgr)
		{
			// Each instance adds its own handler, so with several finders alive, each one parses
			// every device-finder response.
			RespDispatcher.Response += new RespDispatcher.RespEventListener(ResponseCallBack);
			this.conn_mgr = conn_mgr;
			deviceAdded = false;
			deviceRemoved = false;
		}

		private void ResponseCallBack( IPC_Message ipc_rspMsg)
		{
			Logger.Log("Start : DeviceFinderImpl.ResponseCallBack");

			int appId = -1;
			String classname = null, method = null;
			states state = states.HEADER;
			bool isChild = false;
			String model = null;
			DeviceType dType = DeviceType.UNKNOWN;
			String ip = null, devName = null;
			Uri icon = null;
			String id = null;
			DeviceDomain dDomain = DeviceDomain.UNKNOWN;
			bool searchable = false;
			String root = null;
			bool uploadable = false;
			
			ERROR err = ERROR.FAIL;
			// Set once at the result entry; they decide whether each completed device in the
			// message is added, removed or neither.
			bool errorAdd = false, errorRemove = false;

			//! get params from message
			appId = ipc_rspMsg.GetAppID();
			classname = ipc_rspMsg.GetClassName();
			method = ipc_rspMsg.GetMethodName();
			// String == compares values here. A message for any other class returns before
			// ReadStart, so nothing of it is read.
			if(API_STUB_Constants.CLASSNAME_DEVICE_FINDER != classname)
			{
				Logger.Log("End : DeviceFinderImpl.ResponseCallBack (No Action)");
				return;
			}

			//! read the message and set params
			ipc_rspMsg.ReadStart();
			while(ipc_rspMsg.Read())
			{
				String name = ipc_rspMsg.GetName();
				String value = ipc_rspMsg.GetValue();

				// A level-0 entry re-arms isChild, so the next level-1 entry counts as an opening
				// one and only later level-1 entries act as closing boundaries.
				if(IPC_Message.LEVEL._0 == ipc_rspMsg.level )
				{
					isChild = false;
				}

				// Example: with deviceAdded true, a success error entry moves HEADER to RESULT. A
				// result entry for the device-added method sets errorAdd and moves to DEVICE. A
				// device entry moves to DEVICE_INFO, and the field entries fill the locals. Then
				// an opening level-1 entry followed by a second level-1 entry completes the device
				// and raises DeviceAdded.
				switch(ipc_rspMsg.level)
				{
					case IPC_Message.LEVEL._0:
						{
							switch(state)
							{
								case states.HEADER:
									{
										//! check response
										if(IPC_Constants.XML_ERROR == name)
										{
											// Any non-success code leaves the state UNKNOWN, so
											// the rest of the message is skipped and no event is
											// raised for it.
											state = states.UNKNOWN;
											if(API_STUB_Constants.ERROR_SUCCESS == value)
											{
												err = ERROR.SUCCESS;
												state = states.RESULT;
											}
											else if(API_STUB_Constants.ERROR_OUT_OF_MEMORY == value)
											{
												err = ERROR.OUT_OF_MEMORY;
											}
											else if(API_STUB_Constants.ERROR_INVALID_ARGUMENT == value)
											{
												err = ERROR.INVALID_ARGUMENT;
											}
											else if(API_STUB_Constants.ERROR_INVALID_OBJECT == value)
											{
												err = ERROR.INVALID_OBJECT;
											}
											else if(API_STUB_Constants.ERROR_SERVICE_NOT_CONNECTED == value)
											{
												err = ERROR.SERVICE_NOT_CONNECTED;
											}
											else if(API_STUB_Constants.ERROR_NO_RESPONSE == value)
											{
												err = ERROR.NO_RESPONSE;
											}
											else if(API_STUB_Constants.ERROR_BAD_RESPONSE == value)
											{
												err = ERROR.BAD_RESPONSE;
											}
											else if(API_STUB_Constants.ERROR_NETWORK_NOT_AVAILABLE == value)
											{
												err = ERROR.NETWORK_NOT_AVAILABLE;
											}
											else if(API_STUB_Constants.ERROR_INVALID_DEVICE == value)
											{
												err = ERROR.INVALID_DEVICE;
											}
											else if(API_STUB_Constants.ERROR_FEATURE_NOT_SUPPORTED == value)
											{
												err = ERROR.FEATURE_NOT_SUPPORTED;
											}
											else if(API_STUB_Constants.ERROR_PERMISSION_NOT_ALLOWED == value)
											{
												err = ERROR.PERMISSION_NOT_ALLOWED;
											}
											else if(API_STUB_Constants.ERROR_ITEM_NOT_EXIST == value)
											{
												err = ERROR.ITEM_NOT_EXIST;
											}
											else
											{
												// Unrecognised error strings map to FAIL.
												err = ERROR.FAIL;
											}
										}
										break;
									}
								case states.RESULT:
									{
										if(IPC_Constants.XML_RESULT == name)
										{
											// A device-list reply and a device-added notification
											// are handled the same way: both add their devices.
											if(API_STUB_Constants.METHODNAME_GET_DEVICE_LIST == method)
											{
												if(true == deviceAdded)
												{
													errorAdd = true;
												}
												state = states.DEVICE;
											}
											else if(API_STUB_Constants.METHODNAME_DEVICE_ADDED == method)
											{
												if(true == deviceAdded)
												{
													errorAdd = true;
												}
												state = states.DEVICE;
											}
											else if(API_STUB_Constants.METHODNAME_DEVICE_REMOVED == method)
											{
												if(true == deviceRemoved)
												{
													errorRemove = true;
												}
												state = states.DEVICE;
											}
											// A method other than the three above stops parsing of
											// the message by moving to UNKNOWN.
											if(states.DEVICE != state)
											{
												state = states.UNKNOWN;
											}
										}
										break;
									}
								case states.DEVICE:
									{
										if(IPC_Constants.XML_DEVICE == name)
										{
											state = states.DEVICE_INFO;
											// Clears the previous device's values so they cannot
											// leak into this one.
											model = null; dType = DeviceType.UNKNOWN; ip = null; devName = null; icon = null; id = null;
											dDomain = DeviceDomain.UNKNOWN; searchable = false; root = null; uploadable = false;
										}
										break;
									}
								case states.DEVICE_INFO:
									{
										// Entries with unrecognised names are ignored without
										// changing state.
										if(IPC_Constants.XML_ARGUMENT_DEVICE_TYPE == name)
										{
											if(API_STUB_Constants.DEVICETYPE_DEVICE_IMAGE_VIEWER == value)
											{
												dType = DeviceType.DEVICE_IMAGEVIEWER;
											}
											else if(API_STUB_Constants.DEVICETYPE_DEVICE_AVPLAYER == value)
											{
												dType = DeviceType.DEVICE_AVPLAYER;
											}
											else
											{
												dType = DeviceType.UNKNOWN;
											}
										}
										else if(IPC_Constants.XML_ARGUMENT_DEVICE_DOMIAN == name)
										{
											if(API_STUB_Constants.DEVICEDOMAIN_MY_DEVICE == value)
											{
												dDomain = DeviceDomain.MY_DEVICE;
											}
											else if(API_STUB_Constants.DEVICEDOMAIN_LOCAL_NETWORK == value)
											{
												dDomain = DeviceDomain.LOCAL_NETWORK;
											}
											else if(API_STUB_Constants.DEVICEDOMAIN_REMOTE_NETWORK == value)
											{
												dDomain = DeviceDomain.REMOTE_NETWORK;
											}
											else
											{
												dDomain = DeviceDomain.UNKNOWN;
											}
										}
										else if(IPC_Constants.XML_MODEL_NAME == name)
										{
											model = value;
										}
										else if(IPC_Constants.XML_IP_ADDRESS == name)
										{
											ip = value;
										}
										else if(IPC_Constants.XML_NAME == name)
										{
											devName = value;
										}
										else if(IPC_Constants.XML_ICON_URL == name)
										{
											// A value that is not an absolute URI leaves the
											// icon null.
											Uri.TryCreate(value, UriKind.Absolute, out icon);
										}
										else if(IPC_Constants.XML_DEVICE_ID == name)
										{
											id = value;
										}
										else if(IPC_Constants.XML_DEV_CAP == name)
										{
											// Capability entries follow until a closing level-1
											// boundary returns the parser to DEVICE_INFO.
											state = states.DEVICE_CAP;
										}
										break;
									}
								case states.DEVICE_CAP:
									{
										if(IPC_Constants.XML_IS_SEARCHABLE == name)
										{
											// Only an exact match with the constant gives true;
											// any other value gives false.
											if(API_STUB_Constants.DEVICECAP_IS_SEARCHABLE == value)
											{
												searchable = true;
											}
											else
											{
												searchable = false;
											}
										}
										else if(IPC_Constants.XML_ROOT_FOLDER_ID == name)
										{
											root = value;
										}
										else if(IPC_Constants.XML_IS_UPLOADABLE == name)
										{
											if(API_STUB_Constants.DEVICECAP_IS_UPLOADABLE == value)
											{
												uploadable = true;
											}
											else
											{
												uploadable = false;
											}
										}
										break;
									}
							}
							break;
						}
					case IPC_Message.LEVEL._1:
						{
							// The first level-1 entry after a level-0 entry only sets isChild;
							// every later one before the next level-0 entry is handled by the
							// current state below.
							if(false == isChild)
							{
								isChild = true;
							}
							else
							{
								switch(state)
								{
									case states.HEADER:
										{
											break;
										}
									case states.RESULT:
										{
											break;
										}
									case states.DEVICE:
										{
											break;
										}
									case states.DEVICE_INFO:
										{
											// A closing boundary in DEVICE_INFO means one device
											// is complete. The field locals are reset when the
											// next device starts, so a missing field keeps its
											// default value.
											state = states.DEVICE;
											
											// The lookup runs before the lock is taken. A device
											// without an ID entry has a null id, and it matches a
											// stored device whose ID is also null.
											Device device = deviceList.Find(delegate(Device dev) { return dev.getID() == id;});
											// At most one of the two flags can be set per message,
											// because they come from different method names.
											if(true == errorAdd)
											{
												Device newDevice = null;
												// A known ID is not stored again, and the stored
												// object keeps its first field values, but
												// DeviceAdded is still raised with a fresh wrapper.
												if(null == device)
												{
													
													device = new DeviceImpl(model, dType, ip, devName, icon, id, dDomain, searchable, root, uploadable);
													lock (deviceList)
													{
														deviceList.Add(device);
													}
												}
												
												// For any type other than these two, newDevice stays
												// null and the listeners receive null.
												if(DeviceType.DEVICE_AVPLAYER == device.getDeviceType())
												{
													newDevice = new com.elrotor.pc.allshare.media.AVPlayerImpl(device, conn_mgr);
												}
												else if(DeviceType.DEVICE_IMAGEVIEWER == device.getDeviceType())
												{
													newDevice = new com.elrotor.pc.allshare.media.ImageViewerImpl(device, conn_mgr);
												}
											
												OnDeviceAdded(newDevice, err);
											}
											else if(true == errorRemove)
											{
												// Removing an ID that is not in the registry does
												// nothing and raises no event.
												if(null != device)
												{
													Device newDevice = device;
													lock (deviceList)
													{
														deviceList.Remove(device);
													}
													OnDeviceRemoved(newDevice, err);
												}
											}
											break;
										}
									case states.DEVICE_CAP:
										{
											// Closes the capability block so that the next closing
											// boundary completes the device.
											state = states.DEVICE_INFO;
											break;
										}
								}
							}
							break;
						}
				}
			}
			ipc_rspMsg.ReadEnd();
		
			Logger.Log("End : DeviceFinderImpl.ResponseCallBack");
		}

		public override void refresh()
		{
			// Only logs; no request is sent and the registry is unchanged.
			Logger.Log("Start : refresh");

			Logger.Log("End : refresh");
		}

		//! Returns Device list.
		/*!
		  \param DeviceType deviceType : target device type
		  \return List<Device> : device list
		*/
		public override List<Device> getDevices(DeviceType deviceType)
		{
			Logger.Log("Start : getDevices(DeviceType)");
			List<Device> deviceList2;

			// Enables add and remove handling for responses that arrive after this call, on this
			// instance only.
			deviceAdded = true;
			deviceRemoved = true;
			
			lock (deviceList)
			{
				// FindAll returns a new list, so replacing its elements with wrappers leaves the
				// registry's stored objects untouched.
				deviceList2 = deviceList.FindAll(delegate(Device device) { return device.getDeviceType() == deviceType; });
				// New wrappers are built on every call. Devices of other types are returned as the
				// stored objects.
				for(int i=0; i<deviceList2.Count; i++)
				{
					if (DeviceType.DEVICE_AVPLAYER == deviceList2[i].getDeviceType())
					{
						Device newDevice2 = new com.elrotor.pc.allshare.media.AVPlayerImpl(deviceList2[i], this.conn_mgr);
						deviceList2[i] = newDevice2;
					}
					else if (DeviceType.DEVICE_IMAGEVIEWER == deviceList2[i].getDeviceType())
					{
						Device newDevice2 = new com.elrotor.pc.allshare.media.ImageViewerImpl(deviceList2[i], this.conn_mgr);
						deviceList2[i] = newDevice2;
					}
				}
			}

			Logger.Log("End : getDevices(DeviceType)");
			return deviceList2;
		}

		//! Returns Device list.
		/*!
		  \param DeviceDomain domain : target device domain
		  \param DeviceType deviceType : target device type
		  \return List<Device> : device list
		*/
		public override List<Device> getDevices(DeviceDomain domain, DeviceType deviceType)
		{
			Logger.Log("Start : getDevices(DeviceDomain, DeviceType)");
			List<Device> deviceList2;

			deviceAdded = true;
			deviceRemoved = true;

			lock (deviceList)
			{
				// Both type and domain must match exactly; asking for DeviceDomain.UNKNOWN returns
				// only devices stored with an unknown domain.
				deviceList2 = deviceList.FindAll(delegate(Device device) { return device.getDeviceType() == deviceType && device.getDeviceDomain() == domain; });
				for(int i=0; i<deviceList2.Count; i++)
				{
					if (DeviceType.DEVICE_AVPLAYER == deviceList2[i].getDeviceType())
					{
						Device newDevice2 = new com.elrotor.pc.allshare.media.AVPlayerImpl(deviceList2[i], this.conn_mgr);
						deviceList2[i] = newDevice2;
					}
					else if (DeviceType.DEVICE_IMAGEVIEWER == deviceList2[i].getDeviceType())
					{
						Device newDevice2 = new com.elrotor.pc.allshare.media.ImageViewerImpl(deviceList2[i], this.conn_mgr);
						deviceList2[i] = newDevice2;
					}
				}
			}

			Logger.Log("End : getDevices(DeviceDomain, DeviceType)");
			return deviceList2;
		}

		//! Returns Device.
		/*!
		  \param string ID : target device ID
		  \param DeviceType deviceType : target device type
		  \return Device : device
		*/
		public override Device getDevice(String ID, DeviceType deviceType)
		{
			Logger.Log("Start : getDevice");
			Device device;

			deviceAdded = true;
			deviceRemoved = true;

			lock (deviceList)
			{
				// Returns null when no stored device matches both the ID and the type.
				device = deviceList.Find(delegate(Device dev) { return dev.getDeviceType() == deviceType && dev.getID() == ID; });
				if (null != device && DeviceType.DEVICE_AVPLAYER == device.getDeviceType())
				{
					Device newDevice2 = new com.elrotor.pc.allshare.media.AVPlayerImpl(device, this.conn_mgr);
					device = newDevice2;
				}
				else if (null != device && DeviceType.DEVICE_IMAGEVIEWER == device.getDeviceType())
				{
					Device newDevice2 = new com.elrotor.pc.allshare.media.ImageViewerImpl(device, this.conn_mgr);
					device = newDevice2;
				}
			}

			Logger.Log("End : getDevice");
			return device;
		}
	}
}
