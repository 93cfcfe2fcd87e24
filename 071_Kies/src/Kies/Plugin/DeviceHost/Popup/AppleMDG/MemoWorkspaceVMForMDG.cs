/*
 * Pushes memo items supplied by the caller onto the connected device through the memo workspace
 * view model. The constructor stores the items, sets the memo profile category and attaches the
 * device and notify handler. Import wraps the items in a file service, queues merge and save tasks
 * (after a load when the device lacks async transfer) and starts the task manager. Error states
 * close the progress display, and every state is forwarded to OnServiceStateChanged.
 */
using System;
using System.ComponentModel;
using System.IO.Compression;
using System.Windows;
using System.Xml.Serialization;

using Res = Kies.Locale.Resources.Res;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    public class MemoWorkspaceVMForMDG : global::DeviceHost.Pims.MemoWorkspaceViewModel, IPimsWorkSpaceVMForMDG
    {
        /// <summary>
        /// Null when the constructor data is not MemoItems; Import passes it to
        /// CreateMDGFileService as is.
        /// </summary>
        MemoItems _data = null;
        /// <summary>
        /// The empty initial delegate makes raising the event safe without subscribers.
        /// </summary>
        public event Action<IService, ServiceState, EventArgs> OnServiceStateChanged = delegate { };

        /// <summary>
        /// Constant cap of 200 memo items.
        /// </summary>
        public int MaxItemCount
        {
            get { return 200; }
        }

        /// <summary>
        /// No work is needed when a memo transfer ends.
        /// </summary>
        public void EndTransfer()
        {

        }

        public int ItemsCount
        {
            get
            {
                // Counts the items on the device service; null or non-memo data gives 0.
                if (CurrentService.GetItems() is MemoItems)
                    return ((MemoItems)CurrentService.GetItems()).ItemsCount;
                else
                    return 0;
            }
        }

        /// <summary>
        /// All flags and hosts are set before SetDevice and ChangedNotifyHandler. The device host
        /// must implement IPlugin for the PluginHost cast to succeed.
        /// </summary>
        public MemoWorkspaceVMForMDG(IDeviceHost deviceHost, object data, OnNotify notifyHandler)
        {
            _isEasyStartMode = true;
            _isDeviceTab = true;
            _deviceProfileCategory = PROFILECATEGORY_DEVICE.HANDSET_MEMO;
            _data = data as MemoItems;
            IsForMDG = false;
            IsCallFromMDG = true;
            PluginTypeString = Res.MNU_Memo;
            PluginHost = ((IPlugin)deviceHost).PluginHost;
            DeviceHost = deviceHost;
            SetDevice(deviceHost.DeviceHelper);
            ChangedNotifyHandler(notifyHandler);
        }

        /// <summary>
        /// On Error, the base handler is not called. The progress display is closed, marked as
        /// cancelled only when the reason is UserCanceled, and the pending requested action is
        /// cleared.
        /// </summary>
        public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            if (state == ServiceState.Error)
            {
                string strEventArgIsNull = "errEventArg가 없음";
                ServiceEventArgs eventArgs = e as ServiceEventArgs;
                if (eventArgs != null)
                {
                    // Falls back to a placeholder exception when none was supplied, so the
                    // diagnostic always names one.
                    string strError = String.Format("errType : {0}, errException : {1}", eventArgs.err, eventArgs.errExcetion ?? new Exception("예외정보없음"));
                    // The diagnostic combines whether the service is the device, its display name,
                    // and the error type and exception.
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
            // Raised for every state after local handling, so subscribers also see errors.
            if (OnServiceStateChanged != null)
                OnServiceStateChanged(service, state, e);
        }

        /// <summary>
        /// Returns false without queuing when the service provider is null or the file service
        /// cannot be created. Otherwise it returns true after starting the queued tasks.
        /// </summary>
        public override bool Import()
        {
            if (_serviceProvider != null)
            {
                IService mdgService = _serviceProvider.CreateMDGFileService<MemoItems>(_data);
				if (mdgService == null)
					return false;
				// Async support is read from the device on each call and copied to the current
				// service before the tasks are built.
				IsSupportAsyncObex = DeviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.HANDSET_MEMO);
				// Async devices get merge then save; the others first get a load of the current
				// service, making three tasks.
				if (IsSupportAsyncObex)
				{
					CurrentService.IsSupportAsyncObex = IsSupportAsyncObex;
					_taskManager.Add(new PimsTaskMergeTo(mdgService, this, CurrentService, null, PluginTypeString, DeviceHost.DeviceHelper));
					_taskManager.Add(new PimsTaskSave(CurrentService, null, null, PluginTypeString, DeviceHost.DeviceHelper));
				}
				else
				{
					CurrentService.IsSupportAsyncObex = IsSupportAsyncObex;
					_taskManager.Add(new PimsTaskLoad(CurrentService, this, PluginTypeString, DeviceHost.DeviceHelper));
					_taskManager.Add(new PimsTaskMergeTo(mdgService, this, CurrentService, null, PluginTypeString, DeviceHost.DeviceHelper));
					_taskManager.Add(new PimsTaskSave(CurrentService, null, null, PluginTypeString, DeviceHost.DeviceHelper));
				}
				_taskManager.Start(true);
            }
            else
                return false;
            return true;

        }

        /// <summary>
        /// Asks only the first task's actor service to cancel, and only when it implements
        /// ISupportsCancellation; otherwise nothing happens.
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
		/// <summary>
		/// Delegates the merge unchanged to the base implementation.
		/// </summary>
		public override object Merge(object srcData, object dstData, object srcservice, object deviceservice, string displayName)
		{
			return base.Merge(srcData, dstData, srcservice, deviceservice, displayName);
		}
	}
}
