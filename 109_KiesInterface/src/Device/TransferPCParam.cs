/*
 * Bundles a connection, device file paths, a caller-supplied total size, a local folder path and a
 * callback, all fixed at construction. DeviceBasePath starts empty and ReName starts null; only
 * SetDeviceBasePath and SetReName change them afterwards.
 */
using System;

namespace Kies.Interface.Device
{
	public class TransferPCParam
	{
		public IDeviceConnectionInfo ConInfo { get; private set; }
		public String[]              DeviceFilePath { get; private set; }
		/// <summary>
		/// Stored exactly as passed; it is not computed from or checked against DeviceFilePath.
		/// </summary>
		public UInt64                TotalFileSize { get; private set; }
		public String                LocalFolderPath { get; private set; }
		public ExecCallback Callback { get; private set; }
		public String DeviceBasePath { get; private set; }
        public String[] ReName { get; private set; }



		public TransferPCParam(IDeviceConnectionInfo conInfo, String[] devicePath, UInt64 totalFileSize, String localFolderPath, ExecCallback callback)
		{
			this.ConInfo = conInfo;
			this.DeviceFilePath = devicePath;
			this.TotalFileSize = totalFileSize;
			this.LocalFolderPath = localFolderPath;
			this.Callback = callback;
			this.DeviceBasePath = String.Empty;
            this.ReName = null;
		}

		public void SetDeviceBasePath(String devicePath)
		{
			this.DeviceBasePath = devicePath;
		}

        public void SetReName(String[] reName)
        {
            this.ReName = reName;
        }
	}
}
