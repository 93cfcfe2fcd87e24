using System.Collections.Generic;

using Kies.Interface.Device;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
	/// <summary>
	/// Two ways to build the same data: copy it from a popup event or pass the parts directly.
	/// </summary>
	public partial class AStoreDeviceSelectionArgs
	{

		public AStoreDeviceSelectionArgs(System.Action<IDeviceInfo> callbackDeviceNameToSender, List<IDeviceInfo> deviceList, List<AStoreDeviceInfo> infoList)
		{
			this.CallbackDeviceNameToSender = callbackDeviceNameToSender;
			this.DeviceList = deviceList;
			this.InfoList = infoList;
		}
	}

	/// <summary>
	/// Filter, sort and search state for the downloads list. Unlike the other args here it is
	/// mutable and does not derive from AStoreManagedArgs.
	/// </summary>
	public partial class AStoreMyDownloadsArgs
	{
	}
}
