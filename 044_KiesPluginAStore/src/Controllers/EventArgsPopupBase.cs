/*
 * Event arguments raised during web downloads, popup requests, device changes and app installs,
 * plus the entry type for pending work. Popup arguments share AStorePopupBaseEventArgs, which
 * records which popup is meant. The device-selection and kill-process variants add callbacks
 * through which the popup hands its result back to the sender. Install arguments default their
 * error to None when none is given, and sideloading arguments extend them with a progress value.
 * All fields are readonly and set only in constructors.
 */
using System;
using System.Collections.Generic;

using Kies.Interface.Device;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
	// Web download events
	public class AStoreWebDownloadEventArgs : EventArgs
	{
		/// <summary>
		/// Progress is an int stored as given; nothing here limits its range or ties it to Status.
		/// </summary>
		public readonly int Progress;
		public readonly AStoreWebDownloadStatus Status;

		public AStoreWebDownloadEventArgs(int progress, AStoreWebDownloadStatus status)
		{
			this.Progress = progress;
			this.Status = status;
		}
	}

	// Popup related events
	public class AStorePopupBaseEventArgs : EventArgs
	{
		public readonly AStorePopupIs PopupIs;

		public AStorePopupBaseEventArgs(AStorePopupIs popupIs)
		{
			this.PopupIs = popupIs;
		}
	}

	public class AStoreDeviceEventArgs : EventArgs
	{
		public readonly AStoreDeviceIs DeviceStateIs;
		public readonly AStoreDeviceInfo Info;

		public AStoreDeviceEventArgs(AStoreDeviceIs deviceState, AStoreDeviceInfo info)
		{
			this.DeviceStateIs = deviceState;
			this.Info = info;
		}
	}


	public class AStorePopupDeviceSelectionEventArgs : AStorePopupBaseEventArgs
	{
		public readonly Action<IDeviceInfo> CallbackDeviceNameToSender;
		public readonly List<IDeviceInfo> DeviceList;
		public readonly List<AStoreDeviceInfo> InfoList;

		public AStorePopupDeviceSelectionEventArgs(AStorePopupIs popupIs, Action<IDeviceInfo> callbackDeviceNameToSender, List<IDeviceInfo> deviceList, List<AStoreDeviceInfo> infoList)
			: base(popupIs)
		{
			this.CallbackDeviceNameToSender = callbackDeviceNameToSender;
			this.DeviceList = deviceList;
			this.InfoList = infoList;
		}
	}

	public class AStorePopupKillProcessEventArgs : AStorePopupBaseEventArgs
	{
		/// <summary>
		/// The popup's answer comes back through this callback as a bool and a string; it is stored
		/// exactly as passed, including null.
		/// </summary>
		public readonly Action<bool, string> CallbackIsKillToSender;
		public readonly string ProductName;

		public AStorePopupKillProcessEventArgs(AStorePopupIs popupIs, Action<bool, string> callbackIsKillToSender, string productName)
			: base(popupIs)
		{
			this.CallbackIsKillToSender = callbackIsKillToSender;
			this.ProductName = productName;
		}
	}

	public class AStoreWMProgressPopupEventArgs : AStorePopupBaseEventArgs
	{
		public readonly string ProductName;

		public AStoreWMProgressPopupEventArgs(AStorePopupIs popupIs, string productName)
			: base(popupIs)
		{
			this.ProductName = productName;
		}
	}

	// Sideloading events
	public class AStoreInstallEventArgs : EventArgs
	{
		public readonly AStoreInstallStatus Status;
		public readonly AStoreInstallError Error;

		/// <summary>
		/// Status-only form: Error is set to AStoreInstallError.None, so handlers can test Error
		/// without knowing which constructor was used.
		/// </summary>
		public AStoreInstallEventArgs(AStoreInstallStatus status)
		{
			this.Status = status;
			this.Error = AStoreInstallError.None;
		}
		public AStoreInstallEventArgs(AStoreInstallStatus status, AStoreInstallError error)
		{
			this.Status = status;
			this.Error = error;
		}
	}

	public class AStoreSideloadingEventArgs : AStoreInstallEventArgs
	{
		public readonly int Progress;

		/// <summary>
		/// Each constructor mirrors one base constructor and sets only Progress itself, so the None
		/// default applies whenever no error is passed.
		/// </summary>
		public AStoreSideloadingEventArgs(int progress, AStoreInstallStatus status)
			: base(status)
		{
			this.Progress = progress;
		}

		public AStoreSideloadingEventArgs(int progress, AStoreInstallStatus status, AStoreInstallError error)
			: base(status, error)
		{
			this.Progress = progress;
		}
	}


	/// <summary>
	/// Download, 앱 구매, Sideloading 대기열에 포함될 요소
	/// </summary>
	public sealed class AStoreWaitingItem
	{
		/// <summary>
		/// Arg, Mode and Item are fixed at construction and none is checked here, so any
		/// combination the caller passes is kept as is.
		/// </summary>
		public readonly AStoreRequestArgs Arg;
		public readonly WaitingItemMode Mode;

		public readonly DownloadStatusItem Item;

		public AStoreWaitingItem(AStoreRequestArgs arg, WaitingItemMode mode, DownloadStatusItem item)
		{
			this.Arg = arg;
			this.Mode = mode;

			this.Item = item;
		}
	}
}
