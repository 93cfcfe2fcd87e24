using System;


namespace com.elrotor.pc.allshare
{
	//! Abstract Class for device
	public abstract class Device
	{
		//! Gets Model Name
		/*!
		  \return string
		*/
		public abstract string getModelName();
		//! Gets Device Type
		/*!
		  \return DeviceType
		*/
		public abstract DeviceType getDeviceType();
		//! Gets Device IP Address
		/*!
		  \return string
		*/
		public abstract string getIPAdress();
		//! Gets Device Name
		/*!
		  \return string
		*/
		public abstract string getName();
		//! Gets Device Icon Uri
		/*!
		  \return Uri
		*/
		public abstract Uri getIcon();
		//! Gets Device ID
		/*!
		  \return string
		*/
		public abstract string getID();
		//! Gets Device Domain
		/*!
		  \return DeviceDomain
		*/
		public abstract DeviceDomain getDeviceDomain();

		/// <summary>
		/// Protected so only subclasses such as the media wrappers can construct a device.
		/// </summary>
		protected Device()
		{
		}
	}
}
