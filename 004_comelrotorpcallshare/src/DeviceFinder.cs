/*
 * Declares the abstract device finder together with static, process-wide events that report
 * devices being added or removed. Subclasses implement refresh and the getDevices/getDevice
 * queries, and call OnDeviceAdded or OnDeviceRemoved to notify listeners. Because the handler
 * fields are static, every subscriber hears about changes from any finder instance.
 */
using System.Collections.Generic;

namespace com.elrotor.pc.allshare
{
	/// <summary>
	/// An interface to find available devices with each device types.
	/// </summary>
	public abstract class DeviceFinder
	{
		public delegate void EventListener(DeviceType deviceType, Device device);

		private static EventListener delDeviceAdded;
		private static EventListener delDeviceRemoved;

		/// <summary>
		/// Internal, so only types in this assembly can derive from the finder.
		/// </summary>
		internal DeviceFinder()
		{
		}

		public static event EventListener DeviceAdded
		{
			// Synchronized on a static accessor locks on the type, so concurrent add and remove
			// calls serialize.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				delDeviceAdded += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				delDeviceAdded -= value;
			}
		}
		
		public static event EventListener DeviceRemoved
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				delDeviceRemoved += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				delDeviceRemoved -= value;
			}
		}

		protected static void OnDeviceAdded(DeviceType deviceType, Device device)
		{
			// With no subscribers the delegate field is null, so the raise is skipped.
			if (null != delDeviceAdded)
			{
				delDeviceAdded(deviceType, device);
			}
		}

		protected static void OnDeviceRemoved(DeviceType deviceType, Device device)
		{
			if (null != delDeviceRemoved)
			{
				delDeviceRemoved(deviceType, device);
			}
		}

		public abstract void refresh();

		public abstract List<Device> getDevices(DeviceType deviceType);

		public abstract List<Device> getDevices(DeviceDomain domain, DeviceType deviceType);

		public abstract Device getDevice(string ID, DeviceType deviceType);
	} // DeviceFinder

} // com.elrotor.pc.allshare
