/*
 * A message workspace view model for MDG use. The constructor marks it as easy-start and
 * device-tab, clears the EASYSETUP bits from the KIES profile category, stores the given data as
 * MessageItem and binds to the device host. Import builds a file service over that data, queues
 * load, merge and save tasks on the current service, and starts them. Cancel asks the first queued
 * task's actor service to stop. State changes of type onBackupSkipIntegrityCheck close the
 * progress here, other states go to the base handler, and every state is then republished through
 * OnServiceStateChanged.
 */
using System;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Framework;
using DeviceHost.Pims;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class MessageWorkspaceVMForMDG : MessageWorkspaceViewModel, IPimsWorkSpaceVMForMDG
    {
        MessageItem _data;
        public MessageWorkspaceVMForMDG(IDeviceHost deviceHost, object data, OnNotify notifyHandler)
        {
            _isEasyStartMode = true;
            _isDeviceTab = true;
            _deviceProfileCategory = (PROFILECATEGORY_DEVICE)(PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_KIES & ~PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_EASYSETUP);
            // A non-MessageItem argument leaves _data null, and that null reaches
            // CreateMDGFileService in Import.
            _data = data as MessageItem;
            this.IsForMDG = true;
            // Throws InvalidCastException if the device host is not also an IPlugin.
            this.PluginHost = ((IPlugin)deviceHost).PluginHost;
            this.DeviceHost = deviceHost;
            SetDevice(deviceHost.DeviceHelper);
            this.ChangedNotifyHandler(notifyHandler);
        }
        public event Action<IService, ServiceState, EventArgs> OnServiceStateChanged;

        /// <summary>
        /// The limit is a constant 200.
        /// </summary>
        public int MaxItemCount
        {
            get { return 200; }
        }

        public void EndTransfer()
        {
        }

        /// <summary>
        /// Counts through EntrySaveData, which is not the MessageItem type handed to Import.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                // Yields 0 whenever the current service's items are not EntrySaveData.
                var items = CurrentService.GetItems() as EntrySaveData;
                if (items != null)
                    return items.ItemsCount;
                return 0;
            }
        }

        public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            // The base handler is skipped for this state. The progress closes as a failure, and
            // the second argument is true only when err equals onConnectionCanceled. Without
            // ServiceEventArgs, a fixed placeholder text is shown.
            if (ServiceState.onBackupSkipIntegrityCheck == state)
            {
                string StatusMessageText = "errEventArg가 없음";
                ServiceEventArgs r = e as ServiceEventArgs;
                if (null != r)
                {
                    string excetionInformation = string.Format("errType : {0}, errException : {1}", r.err, r.errExcetion ?? new Exception("예외정보없음"));
                    StatusMessageText = string.Format("IsDevice ? : {0}, DisplayName : {1}, {2}", service.IsDevice, service.DisplayName, excetionInformation);
                    this.ProgressClose(false, SerivceErrorReason.onConnectionCanceled == r.err, StatusMessageText);
                }
                else
                {
                    this.ProgressClose(false, false, StatusMessageText);
                }
                // Clears the pending action after the progress is closed in either branch.
                _requestedAction = null;
            }
            else
                base.OnStateChangedHandler(service, state, e);
            // Runs whichever branch was taken, so listeners receive every state, including the
            // locally handled one.
            if (null != OnServiceStateChanged)
            {
                OnServiceStateChanged(service, state, e);
            }
        }

        public override bool Import()
        {
            // A null file service aborts the import with false before any task is added.
            var mergeItemService = _serviceProvider.CreateMDGFileService<MessageItem>(_data);
            if (mergeItemService == null)
                return false;

            // The order matters: load device items, merge the file items into CurrentService, then
            // save. The merge and save steps work on what the load step produced.
            _taskManager.Add(new PimsTaskLoad(this.CurrentService, this, PluginTypeString, this.DeviceHost.DeviceHelper));
            _taskManager.Add(new PimsTaskMergeTo(mergeItemService, this, this.CurrentService, null, PluginTypeString, this.DeviceHost.DeviceHelper));
            _taskManager.Add(new PimsTaskSave(this.CurrentService, null, null, PluginTypeString, this.DeviceHost.DeviceHelper));
            _taskManager.Start(true);
            return true;
        }

        public void Cancel()
        {
            // Only the task at index 0 is consulted, and only if its actor service implements
            // ISupportsCancellation.
            if (_taskManager != null && _taskManager.Count > 0)
            {
                var service = _taskManager[0]._actorService as ISupportsCancellation;
                if (null != service)
                    service.RequestCancelData();
            }
        }

        /// <summary>
        /// Pure pass-through to the base implementation.
        /// </summary>
        public override object Merge(object srcData, object dstData, object srcservice, object deviceservice, string displayName)
        {
            return base.Merge(srcData, dstData, srcservice, deviceservice, displayName);
        }
	}
}
