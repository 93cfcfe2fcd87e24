/*
 * Keeps one cache of discovered devices for the whole process and fills it from the native ASFAPI
 * library, both on demand and through found/lost callbacks. The lookups read the static list first
 * and call native code only when nothing matching is cached. Each native record is copied into a
 * new AVPlayerImpl or ImageViewerImpl object and added to the list, and then its native memory is
 * released with asf_free_device_info. The constructor registers the handlers that add devices to
 * the list and remove them, and those handlers also raise DeviceFinder's events. refresh empties
 * the cache so that the next query goes back to native code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace com.elrotor.pc.allshare
{
	internal class DeviceFinderImpl : DeviceFinder
	{
		/// <summary>
		/// Shared by every instance and by the static native callbacks, and the list object itself
		/// is used as the lock. Lookups match a device by its DeviceType and its ID, and the IDs
		/// are compared with string equality.
		/// </summary>
		private static List<Device> devicesList = new List<Device>();

		// Delegate to support C callback registrations
		private delegate void deviceAdded( DeviceType deviceType, IntPtr deviceInfo );
		/// <summary>
		/// Both callbacks have this signature: the type the handler was registered for, and a
		/// pointer to one service_device_info_s record that the handler frees.
		/// </summary>
		private delegate void deviceRemoved( DeviceType deviceType, IntPtr deviceInfo );

		// Create delegates for native support.

		private static deviceAdded deviceaddedCBRef = new deviceAdded( OnDeviceAddedCB );
		private static deviceRemoved deviceRemovedCBRef = new deviceRemoved( OnDeviceRemovedCB );

		/// <summary>
		/// Registers the same add and remove handlers for AV players and image viewers only, so
		/// found/lost events for other types do not reach this class through these registrations.
		/// </summary>
		internal DeviceFinderImpl()
		{
			// Set Device found/lost callbacks for av player and image viewer
			asf_set_device_add_callback(DeviceType.DEVICE_TYPE_AVPLAYER, deviceaddedCBRef);
			asf_set_device_add_callback(DeviceType.DEVICE_TYPE_IMAGEVIEWER, deviceaddedCBRef);
			asf_set_device_remove_callback(DeviceType.DEVICE_TYPE_AVPLAYER, deviceRemovedCBRef);
			asf_set_device_remove_callback(DeviceType.DEVICE_TYPE_IMAGEVIEWER, deviceRemovedCBRef);
		}

		/// <summary>
		/// Returns, through device_list, a native array of device_count consecutive
		/// service_device_info_s records. The caller reads them by offset and must release the
		/// block with asf_free_device_info and the same count.
		/// </summary>
		[DllImport("ASFAPI", EntryPoint = "asf_get_device_list_with_type")]
		static extern ERROR asf_get_device_list_with_type( DeviceType device_type, ref IntPtr device_list, ref int device_count );


		/// <summary>
		/// Works like the call above but is narrowed to one DeviceDomain.
		/// </summary>
		[DllImport("ASFAPI", EntryPoint = "asf_get_device_list_with_domain_and_type")]
		static extern ERROR asf_get_device_list_with_domain_and_type( DeviceDomain domain, DeviceType device_type, ref IntPtr device_list, ref int device_count );

		/// <summary>
		/// Takes the device ID as a pointer to a UTF-8 buffer and returns one record through
		/// device_info, which is later released with a count of 1.
		/// </summary>
		[DllImport("ASFAPI", EntryPoint = "asf_get_device_info")]
		static extern ERROR asf_get_device_info( DeviceType device_type, IntPtr device_udn, ref IntPtr device_info );

		[DllImport("ASFAPI", EntryPoint = "asf_set_device_add_callback")]
		static extern ERROR asf_set_device_add_callback( DeviceType type, deviceAdded cb );

		[DllImport("ASFAPI", EntryPoint = "asf_set_device_remove_callback")]
		static extern ERROR asf_set_device_remove_callback( DeviceType type, deviceRemoved cb );


		/// <summary>
		/// Releases a block of records handed out by this library, where device_count is the number
		/// of records in the block.
		/// </summary>
		[DllImport("ASFAPI", EntryPoint = "asf_free_device_info")]
		static extern ERROR asf_free_device_info( IntPtr device_info, int device_count );


		[DllImport("ASFAPI", EntryPoint = "asf_refresh")]
		static extern ERROR asf_refresh();

		/// <summary>
		/// Searches the cache linearly under the lock and returns the first device whose type and
		/// ID both match, or null. The callbacks use it to tell a new device from one that is
		/// already cached.
		/// </summary>
		internal static Device findDevice(DeviceType type, String id)
		{
			Device dev = null;
			lock(devicesList)
			{
				dev = devicesList.Find(
					delegate(Device _dev)
					{
						if(_dev.getDeviceType() == type && _dev.getID() == id)
							return true;
						else
							return false;
					}
				);
			}
			return dev;
		}

		/// <summary>
		/// Found handler: the new object first gets only its type and ID so findDevice can check
		/// the cache. If a match exists, the cached instance is reported and the new one is
		/// dropped, so listeners see one object per type and ID. Otherwise the remaining fields are
		/// copied, and the device is cached and then reported.
		/// </summary>
		private static void OnDeviceAddedCB(DeviceType deviceType, IntPtr deviceInfo)
		{
			service_device_info_s device_info = (service_device_info_s)Marshal.PtrToStructure(deviceInfo, typeof(service_device_info_s));

			Device device = CreateNewDevice(device_info.type);

			device.setDeviceType(device_info.type);
			device.setID(Utilities.Marshal_PtrToStringUTF8(device_info.device_id));

			Device preDevice = findDevice(device.getDeviceType(), device.getID());

			if(null == preDevice)
			{
				device.setUDN(Utilities.Marshal_PtrToStringUTF8(device_info.udn));
				device.setName(Utilities.Marshal_PtrToStringUTF8(device_info.name));
				device.setModelName(Utilities.Marshal_PtrToStringUTF8(device_info.i_model_name));
				device.setDeviceType(Utilities.Marshal_PtrToStringUTF8(device_info.device_type));
				device.setIPAdress(Utilities.Marshal_PtrToStringUTF8(device_info.device_ipv4));

				if(0 < device_info.i_icon_num)
				{
					for(int i = 0; i < device_info.i_icon_num; i++)
					{
						// Icon records lie back to back, so record i starts at i_icon_info plus i
						// times the struct size. For example, with a 32-byte record, icon 2 starts
						// 64 bytes in.
						service_icon_info_s iconInfo = (service_icon_info_s)Marshal.PtrToStructure((IntPtr)(device_info.i_icon_info.ToInt64() + (i*Marshal.SizeOf(typeof(service_icon_info_s)))), typeof(service_icon_info_s));
						icon_info icon_info_t = new icon_info();
						icon_info_t.depth = iconInfo.icon_depth;
						icon_info_t.height = iconInfo.icon_height;
						icon_info_t.mime_type = Utilities.Marshal_PtrToStringUTF8(iconInfo.mime_type);
						// A native URL string that cannot be parsed leaves the icon URL null.
						icon_info_t.url = Utilities.Marshal_PtrToUri(iconInfo.p_icon_url);
						icon_info_t.width = iconInfo.icon_width;

						device.setIconInfo(icon_info_t);
					}
				}
	
				// The device is added before the event is raised, so a listener that calls
				// findDevice or getDevices already finds it.
				lock(devicesList)
				{
					devicesList.Add(device);
				}

				DeviceFinder.OnDeviceAdded( deviceType, device );
			}
			else
			{
				DeviceFinder.OnDeviceAdded( deviceType, preDevice );
			}

			// The record is freed last, after every string and icon pointer in it has been read.
			// Moving this call earlier would leave those conversions reading released memory.
			asf_free_device_info( deviceInfo, 1 );

		}

		/// <summary>
		/// Lost handler: a cached match is removed from the list, and that same instance is
		/// reported. When nothing is cached, a full device is built from the record only to report
		/// it, and it is not added to the list.
		/// </summary>
		private static void OnDeviceRemovedCB(DeviceType deviceType, IntPtr deviceInfo)
		{
			service_device_info_s device_info = (service_device_info_s)Marshal.PtrToStructure(deviceInfo, typeof(service_device_info_s));

			Device device = CreateNewDevice(device_info.type);

			device.setDeviceType(device_info.type);
			device.setID(Utilities.Marshal_PtrToStringUTF8(device_info.device_id));

			Device preDevice = findDevice(device.getDeviceType(), device.getID());

			if(null == preDevice)
			{

				device.setUDN(Utilities.Marshal_PtrToStringUTF8(device_info.udn));
				device.setName(Utilities.Marshal_PtrToStringUTF8(device_info.name));
				device.setModelName(Utilities.Marshal_PtrToStringUTF8(device_info.i_model_name));
				device.setDeviceType(Utilities.Marshal_PtrToStringUTF8(device_info.device_type));
				device.setIPAdress(Utilities.Marshal_PtrToStringUTF8(device_info.device_ipv4));

				if(0 < device_info.i_icon_num)
				{
					for(int i = 0; i < device_info.i_icon_num; i++)
					{
						service_icon_info_s iconInfo = (service_icon_info_s)Marshal.PtrToStructure((IntPtr)(device_info.i_icon_info.ToInt64() + (i*Marshal.SizeOf(typeof(service_icon_info_s)))), typeof(service_icon_info_s));
						icon_info icon_info_t = new icon_info();
						icon_info_t.depth = iconInfo.icon_depth;
						icon_info_t.height = iconInfo.icon_height;
						icon_info_t.mime_type = Utilities.Marshal_PtrToStringUTF8(iconInfo.mime_type);
						icon_info_t.url = Utilities.Marshal_PtrToUri(iconInfo.p_icon_url);
						icon_info_t.width = iconInfo.icon_width;

						device.setIconInfo(icon_info_t);
					}
				}
				DeviceFinder.OnDeviceRemoved( deviceType, device );
			}
			else
			{
				lock(devicesList)
				{
					devicesList.Remove(preDevice);
				}

				DeviceFinder.OnDeviceRemoved( deviceType, preDevice );
			}

			// The record is freed only after all reads from it are done, as in the found handler.
			asf_free_device_info( deviceInfo, 1 );
		}

		/// <summary>
		/// Empties the cache before asking the native layer to refresh, so the next getDevices or
		/// getDevice call misses the cache and queries ASFAPI again. Any found callbacks that
		/// follow add devices back to the list.
		/// </summary>
		public override void refresh()
		{
	        lock(devicesList)
			{
				devicesList.RemoveAll(
					delegate(Device dev)
					{
						return true;
					}
				);
			}
			asf_refresh();
		}

		/// <summary>
		/// Maps the two supported types to their classes, and any other type gives null. The list
		/// queries stop converting records when they get that null.
		/// </summary>
		private static Device CreateNewDevice(DeviceType deviceType)
		{
			Device device = null;

			switch( deviceType )
			{
			case DeviceType.DEVICE_TYPE_AVPLAYER:

				device = new media.AVPlayerImpl();
				break;

			case DeviceType.DEVICE_TYPE_IMAGEVIEWER:
				device = new media.ImageViewerImpl();
				break;
			}
			return device;
		}

		/// <summary>
		/// Cache first: if at least one device of this type is cached, only cached devices are
		/// returned and native code is not called. For example, with one AV player cached, the
		/// result holds just that player even if the native layer knows of more. Otherwise every
		/// native record is converted and cached, and the matching ones are returned in a new list
		/// that is empty, not null, when nothing is found.
		/// </summary>
		public override List<Device> getDevices(DeviceType deviceType)
		{
			// Use cached info if it exists
			List<Device> list = null;

			lock(devicesList)
			{
				list = devicesList.FindAll(
					delegate(Device dev)
					{
						if(dev.getDeviceType() == deviceType)
							return true;
						else
							return false;
					}
				);
			}

			if(0 == list.Count)
			{
				int deviceCount = 0;
				IntPtr pDevices = new IntPtr();

				ERROR err = asf_get_device_list_with_type(deviceType, ref pDevices, ref deviceCount);

				if ( 0 < deviceCount)
				{
					list = new List<Device>();

					for (int i = 0; i < deviceCount; i++)
					{
						Device device = CreateNewDevice(deviceType);

						// With an unsupported type no record is converted, and the result stays an
						// empty list.
						if(null == device)
							break;

						// Record i of the native array, located at pDevices plus i times the
						// record size.
						service_device_info_s device_info = (service_device_info_s)Marshal.PtrToStructure((IntPtr)(pDevices.ToInt64() + (i*Marshal.SizeOf(typeof(service_device_info_s)))), typeof(service_device_info_s));

						device.setDeviceType(device_info.type);
						device.setID(Utilities.Marshal_PtrToStringUTF8(device_info.device_id));
						device.setUDN(Utilities.Marshal_PtrToStringUTF8(device_info.udn));
						device.setName(Utilities.Marshal_PtrToStringUTF8(device_info.name));
						device.setModelName(Utilities.Marshal_PtrToStringUTF8(device_info.i_model_name));
						device.setDeviceType(Utilities.Marshal_PtrToStringUTF8(device_info.device_type));
						device.setIPAdress(Utilities.Marshal_PtrToStringUTF8(device_info.device_ipv4));

						if(0 < device_info.i_icon_num)
						{
							for(int j = 0; j < device_info.i_icon_num; j++)
							{
								service_icon_info_s iconInfo = (service_icon_info_s)Marshal.PtrToStructure((IntPtr)(((IntPtr)device_info.i_icon_info).ToInt64() + (j*Marshal.SizeOf(typeof(service_icon_info_s)))), typeof(service_icon_info_s));
								icon_info iconInfo_t = new icon_info();
								iconInfo_t.depth = iconInfo.icon_depth;
								iconInfo_t.height = iconInfo.icon_height;
								iconInfo_t.mime_type = Utilities.Marshal_PtrToStringUTF8(iconInfo.mime_type);
								iconInfo_t.url = Utilities.Marshal_PtrToUri(iconInfo.p_icon_url);
								iconInfo_t.width = iconInfo.icon_width;
								
								device.setIconInfo(iconInfo_t);
							}
						}

						// Every converted record is cached, including one whose type does not
						// match the request.
						lock(devicesList)
						{
							devicesList.Add(device);
						}

						// Filters on the type read from the record, which may differ from the
						// requested type.
						if(device.getDeviceType() == deviceType)
						{
						    list.Add(device);
						}
					}
				}

				// The block is released only after every record has been converted, because the
				// conversions read through pointers held in the records.
				asf_free_device_info(pDevices, deviceCount);
			}
			return list;
		}

		/// <summary>
		/// Follows the same cache-first flow as the type-only overload, keyed on domain and type.
		/// Here the native list is converted only when the call returns SUCCESS with a positive
		/// count; otherwise the empty cache result is returned.
		/// </summary>
		public override List<Device> getDevices(DeviceDomain domain, DeviceType deviceType)
		{
			// Use cached info if it exists
			List<Device> list = null;

			lock(devicesList)
			{
				list = devicesList.FindAll(
					delegate(Device dev)
					{
						if(dev.getDeviceDomain() == domain && dev.getDeviceType() == deviceType)
							return true;
						else
							return false;
					}
				);
			}

			if(0 == list.Count)
			{
				int deviceCount = 0;
				IntPtr pDevices = new IntPtr();
	
				ERROR err = asf_get_device_list_with_domain_and_type(domain, deviceType, ref pDevices, ref deviceCount);
				
				if ( (ERROR.SUCCESS == err) && (0 < deviceCount) )
				{
					list = new List<Device>();

					for (int i = 0; i < deviceCount; i++)
					{
						Device device = CreateNewDevice(deviceType);

						if(null == device)
							break;

						service_device_info_s device_info = (service_device_info_s)Marshal.PtrToStructure((IntPtr)(pDevices.ToInt64() + (i*Marshal.SizeOf(typeof(service_device_info_s)))), typeof(service_device_info_s));

						device.setDeviceType(device_info.type);
						device.setID(Utilities.Marshal_PtrToStringUTF8(device_info.device_id));
						device.setUDN(Utilities.Marshal_PtrToStringUTF8(device_info.udn));
						device.setName(Utilities.Marshal_PtrToStringUTF8(device_info.name));
						device.setModelName(Utilities.Marshal_PtrToStringUTF8(device_info.i_model_name));
						device.setDeviceType(Utilities.Marshal_PtrToStringUTF8(device_info.device_type));
						device.setIPAdress(Utilities.Marshal_PtrToStringUTF8(device_info.device_ipv4));

						if(0 < device_info.i_icon_num)
						{
							for(int j = 0; j < device_info.i_icon_num; j++)
							{
								service_icon_info_s iconInfo = (service_icon_info_s)Marshal.PtrToStructure((IntPtr)(((IntPtr)device_info.i_icon_info).ToInt64() + (j*Marshal.SizeOf(typeof(service_icon_info_s)))), typeof(service_icon_info_s));
								icon_info iconInfo_t = new icon_info();
								iconInfo_t.depth = iconInfo.icon_depth;
								iconInfo_t.height = iconInfo.icon_height;
								iconInfo_t.mime_type = Utilities.Marshal_PtrToStringUTF8(iconInfo.mime_type);
								iconInfo_t.url = Utilities.Marshal_PtrToUri(iconInfo.p_icon_url);
								iconInfo_t.width = iconInfo.icon_width;
								
								device.setIconInfo(iconInfo_t);
							}
						}

						lock(devicesList)
						{
							devicesList.Add(device);
						}

						// A device is returned only when both its domain and its type match the
						// request, but it is cached either way.
						if(device.getDeviceDomain() == domain && device.getDeviceType() == deviceType)
						{
						    list.Add(device);
						}
					}
				}

				asf_free_device_info(pDevices, deviceCount);
			}
			return list;
		}

		/// <summary>
		/// Returns the cached device with this type and ID. On a cache miss it asks ASFAPI for that
		/// one device, then converts and caches it. Returns null when the ID is not cached and the
		/// native call fails.
		/// </summary>
		public override Device getDevice(String ID, DeviceType deviceType)
		{
			Device device = null;

			lock(devicesList)
			{
				device = devicesList.Find(
					delegate(Device dev)
					{
						if(dev.getDeviceType() == deviceType && dev.getID() == ID)
							return true;
						else
							return false;
					}
				);
			}

			if(null == device || device.getID() != ID)
			{
				IntPtr pDevice = new IntPtr();
				// The ID is passed to native code as a UTF-8 copy in unmanaged memory, which is
				// freed right after the call returns.
				IntPtr deviceID = Utilities.Marshal_StringToHGlobalUTF8(ID);
				ERROR err = asf_get_device_info(deviceType, deviceID, ref pDevice);
				Marshal.FreeHGlobal( deviceID );

				if (ERROR.SUCCESS == err)
				{
					device = CreateNewDevice(deviceType);

					service_device_info_s device_info = (service_device_info_s)Marshal.PtrToStructure(pDevice, typeof(service_device_info_s));

					device.setDeviceType(device_info.type);
					device.setID(Utilities.Marshal_PtrToStringUTF8(device_info.device_id));
					device.setUDN(Utilities.Marshal_PtrToStringUTF8(device_info.udn));
					device.setName(Utilities.Marshal_PtrToStringUTF8(device_info.name));
					device.setModelName(Utilities.Marshal_PtrToStringUTF8(device_info.i_model_name));
					device.setDeviceType(Utilities.Marshal_PtrToStringUTF8(device_info.device_type));
					device.setIPAdress(Utilities.Marshal_PtrToStringUTF8(device_info.device_ipv4));

					if(0 < device_info.i_icon_num)
					{
						for(int i = 0; i < device_info.i_icon_num; i++)
						{
							service_icon_info_s iconInfo = (service_icon_info_s)Marshal.PtrToStructure((IntPtr)(device_info.i_icon_info.ToInt64() + (i*Marshal.SizeOf(typeof(service_icon_info_s)))), typeof(service_icon_info_s));
							icon_info iconInfo_t = new icon_info();
							iconInfo_t.depth = iconInfo.icon_depth;
							iconInfo_t.height = iconInfo.icon_height;
							iconInfo_t.mime_type = Utilities.Marshal_PtrToStringUTF8(iconInfo.mime_type);
							iconInfo_t.url = Utilities.Marshal_PtrToUri(iconInfo.p_icon_url);
							iconInfo_t.width = iconInfo.icon_width;

							device.setIconInfo(iconInfo_t);
						}
					}

					lock(devicesList)
					{
						devicesList.Add(device);
					}
				}
				// The record pointer is released with a count of 1 once conversion is finished.
				asf_free_device_info(pDevice, 1);
			}

			return device;
		}

		/// <summary>
		/// Removes every cached device, because the predicate returns true for all entries.
		/// </summary>
		internal static void clearDeviceList()
		{
			devicesList.RemoveAll(
				delegate(Device dev)
				{
					return true;
				}
			);
		}
	}
}
