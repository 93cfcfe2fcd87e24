/*
 * Base class for batch steps that run through a SyncJob on the device's job queue. Init stores the
 * host and progress manager, and caches the view model when the host is the concrete DeviceHost.
 * Export either enqueues the job or, if the host is gone, disconnected or flagged to skip, cancels
 * and aborts the job and ends the step as a user-cancel failure. Completion is reported through
 * _SyncJob_JobEnd, which ends the step as successful on the UI thread.
 */
using System;

using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Framework;
using Kies.Plugin.SyncProviderLib;
using System.Windows;

namespace Kies.Plugin.DeviceHost
{
    public abstract class SyncBatchService : BatchService
    {
        public SyncJob _syncJob { get; set; }
        public DeviceHostVM _deviceHostVM { get; protected set; }
        public DeviceHost _devicehost { get; protected set; }

        public void Init(IDeviceHost deviceHost, IProgressManager progressManager)
        {
            DeviceHost = deviceHost;
            ProgressManager = progressManager;

            // A host of any other IDeviceHost type leaves _devicehost and _deviceHostVM null.
            _devicehost = deviceHost as DeviceHost;
            if (deviceHost != null && _devicehost != null)
            {
                _deviceHostVM = _devicehost.DeviceHostVM;

            }
        }

        public virtual SyncJob InitSyncJob()
        {
            return _syncJob;
        }

        public override void Cancel()
        {
            if (_syncJob != null)
            {
                _syncJob.Cancel();
            }

            base.Cancel();
        }

        public override void Export()
        {
            // With no job set, Export does nothing and never ends the step.
            if (_syncJob != null)
            {
                if (DeviceHost == null || DeviceHost.DeviceHelper == null || DeviceHost.DeviceHelper.IsDisConnected || DeviceHost.SkipOnSelectedOnce)
                {
                    _syncJob.Cancel();

                    if (_syncJob.provider != null)
                    {
                        _syncJob.provider.Abort();
                    }
                    // The step ends synchronously on the application dispatcher, as it does on the
                    // success path.
                    System.Windows.Threading.Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                    dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(
                    delegate()
                    {
                        this.EndBatchService(BatchServiceResultState.Fail, BatchServiceSaveFailReason.UserCancel);
                    }));
                    return;
                }
                DeviceHost.DeviceHelper.JobEnQueue(_syncJob);
            }
        }

        protected void _SyncJob_JobEnd(Object sender, JobEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(
                new Action(
                delegate()
                {
                    EndBatchService(BatchServiceResultState.Successed, BatchServiceSaveFailReason.Success);
                })
            );
        }
    }
}
