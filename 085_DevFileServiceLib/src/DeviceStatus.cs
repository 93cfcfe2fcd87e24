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
		Disconnected = 1
	}
}
