namespace DevFileServiceLib{
	using System;
	using System.Runtime.InteropServices;
	[Guid("DDBA7096-DE27-4330-9BFB-B9EABBC1E6F5")]
	public enum  DeviceStatus
	{
		/// <summary>
		/// Connected is 0, so a default-initialized DeviceStatus reads as Connected.
		/// </summary>
		Connected = 0,
		Disconnected = 1,
		// The status the Kies file service (105) sends for a device it registers.
		NEW_DEVICE = 2
	}
}
