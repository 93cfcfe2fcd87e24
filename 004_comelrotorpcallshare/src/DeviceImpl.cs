/*
 * Defines the device model shared with ASFAPI: enums whose numbers travel through native calls,
 * and the raw record layouts read by Marshal.PtrToStructure. It also defines DeviceImpl, which
 * keeps every property in one private device_info value. Setters write fields of that value and
 * getters read them back, and icons are copied in as they are added and copied out into a fresh
 * list.
 */
using System;
using System.Collections.Generic;

namespace com.elrotor.pc.allshare
{
	public enum DeviceDomain
	{
		MY_DEVICE = 0,
		LOCAL_NETWORK = 1,
		REMOTE_NETWORK = 2,
		UNKNOWN = 3
	}

	public struct icon_info
	{
		public String mime_type;
		public int width;
		public int height;
		public int depth;
		public Uri url;
	}

	internal struct device_info
	{
		public DeviceType type;
		public DeviceDomain domain;
		public String id;
		public String udn;
		public String name;
		public String model_name;
		public String deviceType;
		public String ipv4;
		public List<icon_info> iconInfoList;

	}

	internal class DeviceImpl : Device
	{
		/// <summary>
		/// This is a struct held in a field, so an assignment such as deviceInfo.name = name
		/// changes the stored value in place.
		/// </summary>
		private device_info deviceInfo;

		private DeviceImpl()
		{
		}

		public override String getModelName()
		{
			return deviceInfo.model_name;
		}

		public override DeviceType getDeviceType()
		{
			return deviceInfo.type;
		}

		public override String getIPAdress()
		{
			return deviceInfo.ipv4;
		}

		public override String getName()
		{
			return deviceInfo.name;
		}

		/// <summary>
		/// Returns null rather than an empty list when no icon was ever added. Otherwise it returns
		/// a new list of copies, so changes to that list leave the stored icons untouched.
		/// </summary>
		public override List<icon_info> getIconInfo()
		{
			List<icon_info> iconInfoList = null;
			int listcnt = 0;

			if(null != deviceInfo.iconInfoList && 0 < (listcnt = deviceInfo.iconInfoList.Count))
			{
				iconInfoList = new List<icon_info>();

				for(int i = 0; i < listcnt; i++)
				{
					icon_info iconinfo = new icon_info();

					icon_info c_info = deviceInfo.iconInfoList[i];
					
					iconinfo.depth = c_info.depth;
					iconinfo.height = c_info.height;
					iconinfo.mime_type = c_info.mime_type;
					iconinfo.url = c_info.url;
					iconinfo.width = c_info.width;

					iconInfoList.Add(iconinfo);
				}
			}

			return iconInfoList;
		}

		public override String getID()
		{
			return deviceInfo.id;
		}

		public override DeviceDomain getDeviceDomain()
		{
			return deviceInfo.domain;
		}

		public override String getUDN()
		{
			return deviceInfo.udn;
		}

		internal override void setModelName(String modelName)
		{
			deviceInfo.model_name = modelName;
		}

	    /// <summary>
	    /// getDeviceType reads only this enum, while the string overload below writes a separate
	    /// field.
	    /// </summary>
	    internal override void setDeviceType(DeviceType deviceType)
		{
			deviceInfo.type = deviceType;
		}

		internal override void setDeviceType(String deviceType)
		{
			deviceInfo.deviceType = deviceType;
		}

		internal override void setIPAdress(String IPAddress)
		{
			deviceInfo.ipv4 = IPAddress;
		}

		internal override void setName(String name)
		{
			deviceInfo.name = name;
		}

		/// <summary>
		/// Creates the list when the first icon arrives and appends one copy per call, so repeated
		/// calls keep duplicates.
		/// </summary>
		internal override void setIconInfo(icon_info iconInfo)
		{
			icon_info tempIconInfo = new icon_info();

			if(null == deviceInfo.iconInfoList)
			{
				deviceInfo.iconInfoList = new List<icon_info>();
			}

			tempIconInfo.width = iconInfo.width;
			tempIconInfo.depth = iconInfo.depth;
			tempIconInfo.height = iconInfo.height;
			tempIconInfo.mime_type = iconInfo.mime_type;
			tempIconInfo.url = iconInfo.url;

			deviceInfo.iconInfoList.Add(tempIconInfo);
		}

		internal override void setID(String id)
		{
			deviceInfo.id = id;
		}

		internal override void setDeviceDomain(DeviceDomain deviceDomain)
		{
			deviceInfo.domain = deviceDomain;
		}

		internal override void setUDN(String udn)
		{
			deviceInfo.udn = udn;
		}
	}

	public enum DeviceType
	{
		DEVICE_TYPE_UNKNOWN = 0,
		DEVICE_TYPE_IMAGEVIEWER = 1,
		DEVICE_TYPE_AVPLAYER = 2,
		DEVICE_TYPE_PLAYLIST_PLAYER = 3,
		DEVICE_TYPE_PROVIDER = 4,
		DEVICE_TYPE_RECEIVER = 5,
		DEVICE_TYPE_SMART_CONTROLLER_CE = 6,
		DEVICE_TYPE_SMART_CONTROLLER_BROWSER = 7
	};

	/// <summary>
	/// Native calls return these values as integers, so each number here must equal the matching
	/// native code.
	/// </summary>
	public enum ERROR
	{
		SUCCESS = 0,
		BAD_RESPONSE = 1,
		FAIL = 2,
		FEATURE_NOT_SUPPORTED = 3,
		INVALID_ARGUMENT = 4,
		INVALID_DEVICE = 5,
		INVALID_OBJECT = 6,
		ITEM_NOT_EXIST = 7,
		NETWORK_NOT_AVAILABLE = 8,
		NO_RESPONSE = 9,
		OUT_OF_MEMORY = 10,
		PERMISSION_NOT_ALLOWED = 11,
		SERVICE_NOT_CONNECTED = 12,
	};

	public enum ServiceState
	{
		ENABLED = 0,
		DISABLED = 1,
		UNABLE_TO_CONNECT = 2,
		UNABLE_TO_DISCONNECT = 3,
		UNKNOWN = 4
	}

	/// <summary>
	/// The field order and types fix the native layout that Marshal.PtrToStructure reads and the
	/// size used to step through icon arrays. The text fields are pointers to UTF-8 strings.
	/// </summary>
	internal struct service_icon_info_s
	{
		public IntPtr mime_type;
		public int icon_width;
		public int icon_height;
		public int icon_depth;
		public IntPtr p_icon_url;
	};

	/// <summary>
	/// i_icon_info points to i_icon_num consecutive service_icon_info_s records.
	/// </summary>
	internal struct service_device_info_s
	{
		public DeviceType type;
		public IntPtr device_id;
		public IntPtr udn;
		public IntPtr name;
		public IntPtr i_model_name;
		public IntPtr device_type;
		public IntPtr device_ipv4;
		public int i_icon_num;
		public IntPtr i_icon_info;
	};
}
