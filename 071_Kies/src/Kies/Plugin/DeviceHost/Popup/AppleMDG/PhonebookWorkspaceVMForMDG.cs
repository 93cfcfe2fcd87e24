/*
 * Imports phonebook entries supplied by the caller into the connected device through the phonebook
 * workspace view model. Before importing, each entry's base64 photo is written as a JPEG file
 * under a temporary folder, and the entry gets that file's path as its thumbnail. The entries are
 * then wrapped in a file service, and merge and save tasks are queued and started, with a load
 * first when async transfer is unsupported. Errors close the progress display, and every state
 * change is forwarded to OnServiceStateChanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Xml.Serialization;

using Res = Kies.Locale.Resources.Res;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.Util;
using Kies.Common.Multimedia;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface;
using System.Threading;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
	public class PhonebookWorkspaceVMForMDG : global::DeviceHost.Pims.PhonebookWorkspaceViewModel, IPimsWorkSpaceVMForMDG
	{
		/// <summary>
		/// Null when the constructor data is not PhoneBookData. Import passes it to
		/// CreatePhotoImage, whose loop then throws NullReferenceException.
		/// </summary>
		PhoneBookData _data = null;

		public ServiceState State => base.State;

		public event Action<IService, ServiceState, EventArgs> OnServiceStateChanged = delegate { };
		
		/// <summary>
		/// The cap comes from the device's phonebook profile. If the profile is null or another
		/// type, it is 0.
		/// </summary>
		public int MaxItemCount
		{
			get
			{
				if (CurrentService.PIMSProfile is PhonebookProfile)
					return ((PhonebookProfile)CurrentService.PIMSProfile).MaxItemCount;
				else
					return 0;
			}
		}

		/// <summary>
		/// Nothing is done when a phonebook transfer ends.
		/// </summary>
		public void EndTransfer()
		{

		}
		public override object Merge(object srcData, object dstData, object srcservice, object deviceservice, string displayName)
		{
			return base.Merge(srcData, dstData, srcservice, deviceservice, displayName);
		}

		public int ItemsCount
		{
			get
			{
				// Null or non-phonebook data on the device service gives a count of 0.
				if (CurrentService.GetItems() is PhoneBookData)
					return ((PhoneBookData)CurrentService.GetItems()).ItemsCount;
				else
					return 0;
			}
		}

		/// <summary>
		/// The isasyncobexsupport value is stored here, but Import overwrites it with a fresh
		/// device query. The device host must implement IPlugin for the cast to succeed.
		/// </summary>
		public PhonebookWorkspaceVMForMDG(IDeviceHost deviceHost, object data, OnNotify notifyHandler, bool isasyncobexsupport)
		{
			_isEasyStartMode = true;
			_isDeviceTab = true;
			_deviceProfileCategory = PROFILECATEGORY_DEVICE.HANDSET_PHONEBOOK;
			_data = data as PhoneBookData;
			IsForMDG = false;
			IsCallFromMDG = true;
			PluginTypeString = Res.MNU_Phonebook;
			PluginHost = ((IPlugin)deviceHost).PluginHost;
			DeviceHost = deviceHost;
			IsSupportAsyncObex = isasyncobexsupport;
			SetDevice(deviceHost.DeviceHelper);
			ChangedNotifyHandler(notifyHandler);
		}

		public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
		{
			// On Error the progress display is closed, marked cancelled only for UserCanceled, and
			// the pending action is cleared. Other states go to the base handler.
			if (state == ServiceState.Error)
			{
				string strEventArgIsNull = "errEventArg가 없음";
				ServiceEventArgs eventArgs = e as ServiceEventArgs;
				if (eventArgs != null)
				{
					// Uses a placeholder when the event carries no exception, so the diagnostic
					// always names one.
					string strError = String.Format("errType : {0}, errException : {1}", eventArgs.err, eventArgs.errExcetion ?? new Exception("예외정보없음"));
					strEventArgIsNull = String.Format("IsDevice ? : {0}, DisplayName : {1}, {2}", service.IsDevice, service.DisplayName, strError);
					if (eventArgs.err.Equals(SerivceErrorReason.UserCanceled))
					{
						ProgressClose(false, true, strEventArgIsNull);
					}
					else
						ProgressClose(false, false, strEventArgIsNull);
				}
				else
					ProgressClose(false, false, strEventArgIsNull);
				_requestedAction = null;
			}
			else
				base.OnStateChangedHandler(service, state, e);
			// Subscribers receive every state after the handling above.
			if (OnServiceStateChanged != null)
				OnServiceStateChanged(service, state, e);
		}
		/// <summary>
		/// Only entries with a non-empty PhotoDecode get a ThumbNailPath. The others keep whatever
		/// path they already had.
		/// </summary>
		void CreatePhotoImage(PhoneBookData _data)
		{
			foreach (var item in _data.dataList)
			{
				if (!string.IsNullOrEmpty(item.PhotoDecode))
				{
					item.ThumbNailPath = CreateThunbNail(item.PhotoDecode);
				}
			}
		}

		public string TemporaryPath
		{
			get
			{
				// Resolves to a fixed subfolder under the user's Personal folder, through the base
				// path in _applicationPath.
				return _applicationPath + @"\Kies\MDGTransfer\Temp\PhoneBookThunbNail";
			}
		}
		string _applicationPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Quavilor";
		string CreateThunbNail(String PhotoDeco)
		{
			string filePath = string.Empty;
			// Creates the folder on first use, so the file open below does not fail on a missing
			// directory.
			if (!Directory.Exists(TemporaryPath))
				Directory.CreateDirectory(TemporaryPath);
			// The file is named from the current UTC file time, in 100-nanosecond ticks. Sleeping
			// 100 ms before each try moves the timestamp forward, so a taken name gives way to a
			// new one on the next pass. For example, a stamp of 133500000000000000 yields
			// 133500000000000000.jpg.
			do
			{
				System.Threading.Thread.Sleep(100);
				string timeStamp = DateTime.Now.ToFileTimeUtc().ToString();
				filePath = TemporaryPath + @"\" + timeStamp + ".jpg";
			} while (File.Exists(filePath));
			FileStream fs = null;
			// Decoding happens outside the try, so a malformed base64 string throws
			// FormatException to the caller.
			byte[] b = Convert.FromBase64String(PhotoDeco);
			try
			{
				fs = File.Open(filePath, System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.Write);
				fs.Write(b, 0, b.Length);
			}
			catch (Exception ex)
			{
				// Write failures are only logged. The path is still returned even though the file
				// may be missing or incomplete.
				OBRARENLogger.Log(string.Format("[MDG] Error : {0}", ex.ToString()));
				OBRARENLogger.Log(string.Format("[MDG] StackTrace : {0}", ex.StackTrace));
				OBRARENLogger.Log(string.Format("[MDG] Source : {0}", ex.Source));

			}
			finally { if (fs != null) fs.Close(); }
			return filePath;
		}
		public override bool Import()
		{
			if (_serviceProvider != null)
			{
				// Thumbnails are written before the file service is created, so they exist on disk
				// even when Import then returns false.
				CreatePhotoImage(_data);
				IService mdgService = _serviceProvider.CreateMDGFileService<PhoneBookData>(_data);
				if (mdgService == null)
					return false;
				IsSupportAsyncObex = DeviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.HANDSET_PHONEBOOK);
				// Async devices get merge then save. Others first load the current service, giving
				// three tasks.
				if (IsSupportAsyncObex)
				{
					CurrentService.IsSupportAsyncObex = IsSupportAsyncObex;
					_taskManager.Add(new PimsTaskMergeTo(mdgService, this, CurrentService,null,PluginTypeString, DeviceHost.DeviceHelper));
					_taskManager.Add(new PimsTaskSave(CurrentService, null, null,PluginTypeString, DeviceHost.DeviceHelper));
				}
				else
				{
					CurrentService.IsSupportAsyncObex = IsSupportAsyncObex;
					_taskManager.Add(new PimsTaskLoad(CurrentService, this,PluginTypeString, DeviceHost.DeviceHelper));
					_taskManager.Add(new PimsTaskMergeTo(mdgService, this, CurrentService, null,PluginTypeString, DeviceHost.DeviceHelper));
					_taskManager.Add(new PimsTaskSave(CurrentService, null, null,PluginTypeString, DeviceHost.DeviceHelper));
				}
				_taskManager.Start(true);
			}
			else
				return false;
			return true;
		}

		/// <summary>
		/// Only the first queued task's actor service is asked to cancel, and only if it implements
		/// ISupportsCancellation. Otherwise the call does nothing.
		/// </summary>
		public void Cancel()
		{
			if (_taskManager != null)
			{
				if (_taskManager.Count > 0)
				{
					ISupportsCancellation serviceSupportCancellation = _taskManager[0]._actorService as ISupportsCancellation;
					if (serviceSupportCancellation == null)
						return;
					serviceSupportCancellation.RequestCancelData();
				}
			}
		}
	}
}
