/*
 * Runs a calendar import from an MDG data object into the connected device's calendar service. The
 * constructor keeps the incoming CalendarItems and binds the view model to the device host. Import
 * wraps that data in a file service and queues load, merge and save tasks on the shared task
 * manager. Cancel later reaches that run through the first queued task. OnStateChangedHandler
 * turns Error states into a progress-close popup with error details, and passes every state on to
 * OnServiceStateChanged subscribers.
 */
using System;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Common.DeviceServiceLib.DeviceDataService.Calendar;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Locale.Resources;
using DeviceHost.Pims;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class CalendarWorkspaceVMForMDG : CalendarWorkspaceViewModel, IPimsWorkSpaceVMForMDG
    {
        /// <summary>
        /// Data handed in at construction; null when the caller's object is not a CalendarItems,
        /// and Import passes it to the file service as is.
        /// </summary>
        CalendarItems _data;
        public event System.Action<IService, ServiceState, EventArgs> OnServiceStateChanged;
        public ServiceState State
        {
            get { return base.State; }
        }
        public int MaxItemCount
        {
            get
            {
                //아이템개수는 의미가 없으므로 충분히 긴 값을 던진다 
                return 200;
            }
        }

        public int ItemsCount
        {
            get 
            {
                // Counts what the current service holds now, not _data; any result that is not a
                // CalendarItems, including null, counts as 0.
                CalendarItems i = this.CurrentService.GetItems() as CalendarItems;
                if (i != null) return i.ItemsCount;
                return 0;
            }
        }

        public void EndTransfer()
        {
        }

        /// <summary>
        /// deviceHost must be non-null, since its PluginHost and DeviceHelper are read here.
        /// </summary>
        public CalendarWorkspaceVMForMDG(IDeviceHost deviceHost, object data, OnNotify notifyHandler)
        {
            this._isEasyStartMode = true;
            this._isDeviceTab = true;
            this._deviceProfileCategory = PROFILECATEGORY_DEVICE.CALENDAR;
            this._data = data as CalendarItems;
            this.IsForMDG = true;
            this.PluginHost = deviceHost.PluginHost;
            this.DeviceHost = deviceHost;

            SetDevice(deviceHost.DeviceHelper);
            ChangedNotifyHandler(notifyHandler);
        }

        public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            // Cancelled and all other non-error states go to the base handler; only Error is
            // handled locally. Every state is then passed on to subscribers.
            if (state == ServiceState.Cancelled)
            {
                base.OnStateChangedHandler(service, state, e);
            }
            else if (state == ServiceState.Error)
            {
                // Default popup text, used when the event args are not ServiceEventArgs.
                string popupContents = "errEventArg가 없음";
                ServiceEventArgs eventArg = e as ServiceEventArgs;
                if (eventArg != null)
                {
                    // A missing exception is replaced by a placeholder, so ToString always has
                    // something to print.
                    string errMsgDetail = string.Format("errType : {0}, errException : {1}",
                        eventArg.err,
                        (eventArg.errExcetion ?? new Exception("예외정보없음")).ToString());

                    popupContents = string.Format("IsDevice ? : {0}, DisplayName : {1}, {2}", service.IsDevice, service.DisplayName, errMsgDetail);
                    // A NOTSUPPORTED reason closes the progress as not supported; every other
                    // error reason closes it as a plain failure.
                    this.ProgressClose(isStop: false, isNotSupported: eventArg.err == SerivceErrorReason.NOTSUPPORTED, popupMessage: popupContents);
                }
                else
                {
                    this.ProgressClose(isStop: false, isNotSupported: false, popupMessage: popupContents);
                }
                // Clears the pending action on both error paths.
                _requestedAction = null;
            }
            else
            {
                if (state != ServiceState.Cancelled)
                {
                    base.OnStateChangedHandler(service, state, e);
                }
            }

            // Raised after the base or error handling, so subscribers see each state after the
            // view model has handled it.
            if (OnServiceStateChanged != null)
            {
                OnServiceStateChanged(service, state, e);
            }
        }        

        public override bool Import()
        {
            // Returns false without queuing any task when no file service can be created.
            IService fService = _serviceProvider.CreateMDGFileService<CalendarItems>(_data);
            if (fService == null)
            {
                return false;
            }

            // Tasks are added in this order: a PimsTaskLoad on CurrentService, a PimsTaskMergeTo
            // from the file service into CurrentService, then a PimsTaskSave of CurrentService.
            _taskManager.Add(new PimsTaskLoad(this.CurrentService, this, PluginTypeString, this.DeviceHost.DeviceHelper));
            _taskManager.Add(new PimsTaskMergeTo(fService, this, this.CurrentService, null, PluginTypeString, this.DeviceHost.DeviceHelper));
            _taskManager.Add(new PimsTaskSave(this.CurrentService, null, null, PluginTypeString, this.DeviceHost.DeviceHelper));

            _taskManager.Start(true);            
            return true;
        }

        public void Cancel()
        {
            // Only the first queued task's service is asked to cancel. Nothing happens when the
            // manager is null or empty, or when that service lacks ISupportsCancellation.
            if (_taskManager != null && _taskManager.Count > 0)
            {
                ISupportsCancellation cancelService = _taskManager[0]._actorService as ISupportsCancellation;

                if (cancelService == null)
                {
                    return;
                }

                cancelService.RequestCancelData();
            }
        }

        public override object Merge(object srcData, object dstData, object srcservice, object deviceservice, string displayName)
        {
            return base.Merge(srcData, dstData, srcservice, deviceservice, displayName);
        }
    }
}
