/*
 * Sets up and tears down the disc watch. Initialize records the drives present now, starts an
 * empty connected-drive list, hooks four burning-component handlers and last starts the background
 * scan. Dispose unhooks those handlers and releases the component and the worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CDBurnCOMLib;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// Start and end of the disc watch: the burning component reports drives and discs coming
    /// and going, and one background scan reports the discs already inserted at start.
    /// </summary>
    public partial class DiscManagement
    {
        /// <summary>
        /// Created and started in Initialize, then disposed and cleared by Dispose.
        /// </summary>
        private BackgroundWorker _searchDriveWorker;

        private void Initialize()
        {
            // Both lists are made before any handler is hooked or the scan is started.
            _driveList = DriveInfo.GetDrives().ToList();
            _connectedDriveList = new List<DriveInfo>();

            _burningWrapper = new BurningWraperClass();
            _burningWrapper.CDDetectedEvent += _burningWrapper_CDDetectedEvent;
            _burningWrapper.CDRemovedEvent += _burningWrapper_CDRemovedEvent;
            _burningWrapper.CDDeviceConnected += _burningWrapper_CDDeviceConnected;
            _burningWrapper.CDDeviceDisconnected += _burningWrapper_CDDeviceDisconnected;

            _searchDriveWorker = new BackgroundWorker();
            _searchDriveWorker.DoWork += searchDriveWroker_DoWork;
            _searchDriveWorker.RunWorkerCompleted += searchDriveWroker_RunWorkerCompleted;
            _searchDriveWorker.RunWorkerAsync();
        }

        public void Dispose()
        {
            // The handlers are removed before the reference is dropped, so the component no longer
            // calls into this object. The null checks make a second Dispose do nothing.
            if (_burningWrapper != null)
            {
                _burningWrapper.CDDetectedEvent -= _burningWrapper_CDDetectedEvent;
                _burningWrapper.CDRemovedEvent -= _burningWrapper_CDRemovedEvent;
                _burningWrapper.CDDeviceConnected -= _burningWrapper_CDDeviceConnected;
                _burningWrapper.CDDeviceDisconnected -= _burningWrapper_CDDeviceDisconnected;
                _burningWrapper = null;
            }
            if (_searchDriveWorker != null)
            {
                _searchDriveWorker.Dispose();
                _searchDriveWorker = null;
            }
            GC.SuppressFinalize(this);
        }
    }
}
