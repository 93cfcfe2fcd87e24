/*
 * Argument holders for device selection and for the My Downloads list query.
 */
using System.Collections.Generic;

using Kies.Interface.Device;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
	public class AStoreDeviceSelectionArgs : AStoreManagedArgs
	{
		public readonly System.Action<IDeviceInfo> CallbackDeviceNameToSender;
		public readonly List<IDeviceInfo> DeviceList;
		public readonly List<AStoreDeviceInfo> InfoList;

		/// <summary>
		/// Copies the three references from popup event args, so DeviceList and InfoList are the
		/// same list objects the popup args hold; items added through one are seen through the
		/// other.
		/// </summary>
		public AStoreDeviceSelectionArgs(AStorePopupDeviceSelectionEventArgs popupArgs)
		{
			this.CallbackDeviceNameToSender = popupArgs.CallbackDeviceNameToSender;
			this.DeviceList = popupArgs.DeviceList;
			this.InfoList = popupArgs.InfoList;
		}

		public AStoreDeviceSelectionArgs(System.Action<IDeviceInfo> callbackDeviceNameToSender, List<IDeviceInfo> deviceList, List<AStoreDeviceInfo> infoList)
		{
			this.CallbackDeviceNameToSender = callbackDeviceNameToSender;
			this.DeviceList = deviceList;
			this.InfoList = infoList;
		}
	}

	/// <summary>
	/// Unlike the other argument types, this one does not derive from EventArgs, and its filter,
	/// sort and search text can be changed after construction.
	/// </summary>
	public class AStoreMyDownloadsArgs
	{
		public AStoreMyDownFilter Filter { get; set; }
		public AStoreMyDownSort Sort { get; set; }
		public string SearchStr { get; set; }

		public AStoreMyDownloadsArgs(AStoreMyDownFilter filter, AStoreMyDownSort sort, string searchStr)
		{
			this.Filter = filter;
			this.Sort = sort;
			this.SearchStr = searchStr;
		}
	}
}
