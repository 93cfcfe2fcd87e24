/*
 * Tracks AllShare media renderers found on the network and exposes them as a keyed device list
 * with a current selection, alongside a local PC entry and a research-devices entry. The
 * constructor checks the Windows service, starting it if needed, and then asks ServiceConnector
 * for a provider on a background thread. The provider's Created callback hooks the finder's static
 * added and removed events and queues the AV players already known. Added and removed devices go
 * through two queues, each drained by its own background STA thread that locks the device
 * dictionary, downloads icons and raises connection and list-changed events. State reports from
 * each AllShareDevice reach listeners only for the selected device, and Dispose deletes the
 * provider when one exists, whose Deleted callback stops the threads and clears the queues and
 * list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using Kies.Interface.AllShare;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using com.elrotor.pc.allshare;
using Kies.Common.Util;

namespace Kies.Common.AllShare
{
    /// <summary>
    /// Entries in the device dictionary are keyed by renderer ID, except the two placeholder
    /// entries keyed by the localized Res.MNU_PC and Res.MNU_ResearchDevice strings.
    /// </summary>
    public class AllShareCenter : ViewModelBase, IAllShareCenter, IDisposable
    {
        /// <summary>
        /// Set by CheckASFServiceAlive: true when the service is running or could be asked to
        /// start, or when the AllShareTest registry value is not "False". Reset to false if
        /// starting the connection throws.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// With both placeholder entries in the dictionary, a count above two means at least one
        /// renderer is listed; for example research, PC and one TV give three, so the result is
        /// true.
        /// </summary>
        public bool IsContainDevice
        {
            get
            {
                if (this.ConnectedDeviceList != null && this.ConnectedDeviceList.Count > 2)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Builds a new list from the dictionary values on every read, so callers get a snapshot
        /// that includes the placeholder entries; changing that list does not change the
        /// dictionary.
        /// </summary>
        public List<IAllShareDevice> ConnectedDeviceList
        {
            get
            {
                return _connectedDeviceList.Values.ToList();
            }
        }

        public IAllShareDevice CurrentSelectedDevice
        {
            get
            {
                return _currentSelectedDevice;
            }
            set
            {
                // The new value is taken only when it is a different device from the current one.
                // A null value, or the device already selected, is ignored and no change event is
                // raised.
                if (value != null
                    && !object.ReferenceEquals(_currentSelectedDevice, value))
                {
                    IAllShareDevice previousDevice = _currentSelectedDevice;

                    _currentSelectedDevice = value;

                    // Listeners receive the previous selection, which may be null, and the new
                    // one.
                    if (this.CurrentSelectedDeviceChangedEvent != null)
                    {
                        this.CurrentSelectedDeviceChangedEvent(previousDevice, _currentSelectedDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Each public event only forwards subscriptions to a private event of the same delegate
        /// type, so only this class can raise or clear them.
        /// </summary>
        public event OnDeviceConnectionEvent DeviceConnected
        {
            add
            {
                this.DeviceConnectedEvent += value;
            }
            remove
            {
                this.DeviceConnectedEvent -= value;
            }
        }

        public event OnDeviceConnectionEvent DeviceDisconnected
        {
            add
            {
                this.DeviceDisconnectedEvent += value;
            }
            remove
            {
                this.DeviceDisconnectedEvent -= value;
            }
        }

        public event OnDeviceListChangedEvent DeviceChanged
        {
            add
            {
                this.DeviceListChangedEvent += value;
            }
            remove
            {
                this.DeviceListChangedEvent -= value;
            }
        }

        public event OnCurrentSelectedDeviceChangedEvent CurrentSelectionChanged
        {
            add
            {
                this.CurrentSelectedDeviceChangedEvent += value;
            }
            remove
            {
                this.CurrentSelectedDeviceChangedEvent -= value;
            }
        }

        public event OnCurrentStateChangedEvent CurrentStateChanged
        {
            add
            {
                this.CurrentStateChangedEvent += value;
            }
            remove
            {
                this.CurrentStateChangedEvent -= value;
            }
        }

        public event OnDeviceListClearEvent DeviceListCleared
        {
            add
            {
                this.DeviceListClearedEvent += value;
            }
            remove
            {
                this.DeviceListClearedEvent -= value;
            }
        }

        private const int ICONSIZE = 25;

        private event OnDeviceConnectionEvent DeviceConnectedEvent;

        private event OnDeviceConnectionEvent DeviceDisconnectedEvent;

        private event OnDeviceListChangedEvent DeviceListChangedEvent;

        private event OnCurrentSelectedDeviceChangedEvent CurrentSelectedDeviceChangedEvent;

        private event OnCurrentStateChangedEvent CurrentStateChangedEvent;

        private event OnDeviceListClearEvent DeviceListClearedEvent;

        /// <summary>
        /// The PC entry is also assigned to this field directly in several places, which bypasses
        /// the setter and raises no selection event.
        /// </summary>
        private IAllShareDevice _currentSelectedDevice;
        /// <summary>
        /// IDs of renderers accepted by the add thread, used to drop duplicate adds and to decide
        /// whether a removal applies; unlike the dictionary it never holds placeholder keys.
        /// </summary>
        private List<string> _connectedDeviceIDList = new List<string>();
        private Dictionary<string, IAllShareDevice> _connectedDeviceList = new Dictionary<string, IAllShareDevice>();
        private IPluginHost _pluginHost;
        private DeviceFinder _deviceFinder;
        private ServiceProvider _deviceProvider;
        /// <summary>
        /// Pending work for the add and remove threads, enqueued by the finder callbacks and
        /// drained until empty by the matching thread.
        /// </summary>
        private Queue<Device> _addQueue = new Queue<Device>();
        private Queue<Device> _removeQueue = new Queue<Device>();
        private Thread _addThread;
        private Thread _removeThread;

        /// <summary>
        /// Connection setup begins here, but the provider arrives later through
        /// ServiceConnector_Created on another thread.
        /// </summary>
        public AllShareCenter(IPluginHost host)
        {
            _pluginHost = host;
            StartService();
        }

        /// <summary>
        /// The handler detaches itself first, so it runs once per subscription and StartConnection
        /// must subscribe again before each request.
        /// </summary>
        private void ServiceConnector_Created(ServiceProvider provider, ServiceState state, ERROR err)
        {
            ServiceConnector.Created -= ServiceConnector_Created;

            // When the service is not connected, the provider request is deleted and no finder
            // events are hooked, so the list keeps only its research entry.
            if (err == ERROR.SERVICE_NOT_CONNECTED)
            {
                Log("ASF Not Excuted");
                ServiceConnector.deleteServiceProvider();
                return;
            }

            if (provider != null) // success
            {
                _deviceProvider = provider;
                _deviceFinder = provider.getDeviceFinder();
                // The finder events are static, so the handlers are attached to DeviceFinder
                // itself rather than to the instance held in _deviceFinder.
                DeviceFinder.DeviceAdded += new DeviceFinder.EventListener(deviceFinder_DeviceAdded);
                DeviceFinder.DeviceRemoved += new DeviceFinder.EventListener(deviceFinder_DeviceRemoved);
                List<Device> deviceList = _deviceFinder.getDevices(DeviceType.DEVICE_TYPE_AVPLAYER);
                if (deviceList != null)
                {
                    // The PC entry is added and selected here only when at least one AV player is
                    // already known, by direct field assignment, so no selection event fires. With
                    // an empty list the add thread creates the PC entry later, for the first
                    // device.
                    if (deviceList.Count > 0)
                    {
                        _connectedDeviceList.Add(Res.MNU_PC, new AllShareDevice(null, StateChanged));
                        _currentSelectedDevice = _connectedDeviceList[Res.MNU_PC];
                    }

                    // Each device is only queued; the thread started by the first call drains the
                    // rest.
                    foreach (Device renderer in deviceList)
                    {
                        AddAllSharePlugin(renderer);
                    }
                }
            }
            else
            {
                Log("Provider is NULL");
            }
        }

        private void deviceFinder_DeviceRemoved(DeviceType deviceType, Device target)
        {
            RemoveAllSharePlugin(target);
        }

        private void deviceFinder_DeviceAdded(DeviceType deviceType, Device target)
        {
            AddAllSharePlugin(target);
        }

        /// <summary>
        /// Raised through ServiceConnector.Deleted after ClearConnection. Removing a fresh delegate
        /// works because delegate equality compares target and method, so the handlers added in
        /// ServiceConnector_Created are detached.
        /// </summary>
        private void ServiceDisconnectionCB(ServiceState state, ERROR error)
        {
            if (_deviceFinder != null)
            {
                DeviceFinder.DeviceAdded -= new DeviceFinder.EventListener(deviceFinder_DeviceAdded);
                DeviceFinder.DeviceRemoved -= new DeviceFinder.EventListener(deviceFinder_DeviceRemoved);
                _deviceFinder = null;
            }

            // Both worker threads are aborted even mid-queue, and their pending items are then
            // discarded with the queues.
            if (_addThread != null)
            {
                _addThread.Abort();
                _addThread = null;
            }

            if (_removeThread != null)
            {
                _removeThread.Abort();
                _removeThread = null;
            }

            _addQueue.Clear();
            _removeQueue.Clear();
            _connectedDeviceList.Clear();
        }

        /// <summary>
        /// Returns false only for a null device. A new thread is started only when none is alive; a
        /// running thread picks up the new item because it loops until the queue is empty.
        /// </summary>
        private bool AddAllSharePlugin(Device allshareDevice)
        {
            if (allshareDevice == null)
            {
                return false;
            }

            _addQueue.Enqueue(allshareDevice);
            if (_addThread == null || !_addThread.IsAlive)
            {
                _addThread = new Thread(AddDeviceThread);
                _addThread.SetApartmentState(ApartmentState.STA);
                _addThread.IsBackground = true;
                _addThread.Start();
            }

            return true;
        }

        private void AddDeviceThread()
        {
            if (_connectedDeviceList == null)
            {
                return;
            }

            // For the first renderer the PC entry is created and selected directly, and listeners
            // get a Connected list change for it before any renderer.
            if (!_connectedDeviceList.ContainsKey(Res.MNU_PC))
            {
                var transientPCZero = new AllShareDevice(null, StateChanged);
                _connectedDeviceList.Add(Res.MNU_PC, transientPCZero);
                _currentSelectedDevice = _connectedDeviceList[Res.MNU_PC];
                if (DeviceListChangedEvent != null)
                {
                    DeviceListChangedEvent(DeviceChangedType.Connected, transientPCZero);
                }
            }

            while (_addQueue.Count > 0)
            {
                // Each item is handled under a lock on the dictionary, which the remove thread
                // also takes, so an add and a remove are never processed at the same time.
                lock (_connectedDeviceList)
                {
                    Device renderer = _addQueue.Dequeue();
                    // A renderer already accepted is skipped, so a device reported twice gets one
                    // entry and one set of events.
                    if (_connectedDeviceIDList.Contains(renderer.getID()))
                    {
                        continue;
                    }

                    _connectedDeviceIDList.Add(renderer.getID());
                    AllShareDevice deviceTemp = new AllShareDevice(renderer, this.StateChanged);
                    // When the device lists an icon, it is downloaded, reduced to a 25 by 25 pixel
                    // thumbnail and saved to a new temporary file whose path is stored on the
                    // device. Any failure, including an IconDownloader timeout, leaves IconPath
                    // empty and the device is still added.
                    string imageUri = GetDeviceIconUri(renderer);
                    if (!string.IsNullOrEmpty(imageUri))
                    {
                        try
                        {
                            string url = imageUri;
                            string iconPath = Path.GetTempFileName();
                            using (IconDownloader wreq = new IconDownloader())
                            {
                                byte[] data = wreq.DownloadData(url);
                                // The stream wraps the downloaded bytes and is read from the start.
                                using (MemoryStream ms = new MemoryStream(data, 0, data.Length))
                                {
                                    Image image = Image.FromStream(ms);
                                    Image thumb = image.GetThumbnailImage(ICONSIZE, ICONSIZE, null, IntPtr.Zero);
                                    thumb.Save(iconPath);
                                }
                            }

                            deviceTemp.IconPath = iconPath;
                        }
                        catch (Exception e)
                        {
                            Log("Icon Load Fail - " + renderer.getName() + " - " + e.ToString());
                            deviceTemp.IconPath = string.Empty;
                        }
                    }

                    // for overwrite item every time not delete item
                    if (!_connectedDeviceList.Keys.Contains(deviceTemp.DeviceID))
                    {
                        // DeviceConnectedEvent fires only for a new key and before the entry is
                        // stored, so its handlers do not yet see the device in
                        // ConnectedDeviceList; the list-changed event below fires in either case.
                        if (this.DeviceConnectedEvent != null)
                        {
                            DeviceConnectedEvent(deviceTemp);
                        }

                        _connectedDeviceList.Add(deviceTemp.DeviceID, deviceTemp);
                    }

                    if (this.DeviceListChangedEvent != null)
                    {
                        this.DeviceListChangedEvent(DeviceChangedType.Connected, deviceTemp);
                    }

                    Log("New Device added - " + renderer.getName());
                }
            }
        }

        /// <summary>
        /// Returns the URL of the first listed icon, or an empty string when the device is null or
        /// has no icon entries.
        /// </summary>
        private string GetDeviceIconUri(Device device)
        {
            string result = string.Empty;
            if (device != null && device.getIconInfo() != null && device.getIconInfo().Count > 0)
            {
                return device.getIconInfo()[0].url.ToString();
            }

            return result;
        }

        /// <summary>
        /// Mirrors AddAllSharePlugin for removals, with its own queue and thread.
        /// </summary>
        private bool RemoveAllSharePlugin(Device allshareDevice)
        {
            if (allshareDevice == null)
            {
                return false;
            }

            _removeQueue.Enqueue(allshareDevice);
            if (_removeThread == null || !_removeThread.IsAlive)
            {
                _removeThread = new Thread(RemoveDeviceThread);
                _removeThread.SetApartmentState(ApartmentState.STA);
                _removeThread.IsBackground = true;
                _removeThread.Start();
            }

            return true;
        }

        private void RemoveDeviceThread()
        {
            if (_connectedDeviceList == null)
            {
                return;
            }

            while (_removeQueue.Count > 0)
            {
                lock (_connectedDeviceList)
                {
                    // The dictionary is looked up by the renderer ID, so a removal finds an entry
                    // only if its DeviceID key equals that ID.
                    Device renderer = _removeQueue.Dequeue();
                    string removedDeviceName = renderer.getID();
                    bool isDeviceExist = false;
                    foreach (string deviceId in _connectedDeviceIDList)
                    {
                        if (removedDeviceName == deviceId)
                        {
                            isDeviceExist = true;
                            break;
                        }
                    }

                    // An ID the add thread never accepted, or one already removed, is ignored and
                    // raises no events.
                    if (isDeviceExist)
                    {
                        Action actionCurrentSelectedDeviceNameRemoved = null;

                        _connectedDeviceIDList.Remove(removedDeviceName);
                        IAllShareDevice deviceTemp = null;
                        if (_connectedDeviceList.ContainsKey(removedDeviceName))
                        {
                            deviceTemp = _connectedDeviceList[removedDeviceName];
                            if (this.DeviceDisconnectedEvent != null)
                            {
                                DeviceDisconnectedEvent(deviceTemp);
                            }

                            _connectedDeviceList.Remove(removedDeviceName);
                            // Dispatcher.Invoke runs the delegate on the UI thread synchronously,
                            // so this thread waits until the message box is closed and the player
                            // is stopped.
                            if (Application.Current != null)
                            {
                                Application.Current.Dispatcher.Invoke(actionCurrentSelectedDeviceNameRemoved = delegate
                                {
                                    // Only the loss of the selected device shows the message and
                                    // stops playback; the model name is trimmed of trailing NUL
                                    // characters before formatting.
                                    if (this.CurrentSelectedDevice == deviceTemp)
                                    {
                                        string deviceConnectionClosedMessage = string.Format(Res.MSG_DeviceConnectionClosed + "\r\n" + Res.MSG_CheckStatusConnectedDevices, this.CurrentSelectedDevice.ModelName.TrimEnd('\0'));

                                        KiesMessageBox.Show(deviceConnectionClosedMessage, Res.MSG_RemoteDeviceDisconnection, MessageBoxButton.OK);

                                        _pluginHost.Player.Stop();

                                        if (_connectedDeviceList.ContainsKey(Res.MNU_PC))
                                        {
                                            // This goes through the property setter, so listeners
                                            // get a selection-changed event. The setter ignores
                                            // the PC entry only if it is already selected.
                                            this.CurrentSelectedDevice = _connectedDeviceList[Res.MNU_PC];
                                        }
                                    }
                                });
                            }
                        }

                        // Raised even when the dictionary had no entry for the ID, in which case
                        // the device argument is null.
                        if (this.DeviceListChangedEvent != null)
                        {
                            this.DeviceListChangedEvent(DeviceChangedType.Disconnected, deviceTemp);
                        }
                    }
                }
            }

            // Runs outside the lock after the queue drains. With the research entry present, two
            // entries including PC mean no renderer is left, so the PC entry is announced as
            // disconnected and dropped; the add thread recreates it for the next renderer.
            if (_connectedDeviceList.Count == 2 && _connectedDeviceList.ContainsKey(Res.MNU_PC))
            {
                if (this.DeviceListChangedEvent != null)
                {
                    this.DeviceListChangedEvent(DeviceChangedType.Disconnected, _connectedDeviceList[Res.MNU_PC]);
                }

                _connectedDeviceList.Remove(Res.MNU_PC);
            }
        }

        /// <summary>
        /// Does nothing until a provider has been received.
        /// </summary>
        public void RequestCurrentDeviceState()
        {
            if (_deviceProvider != null)
            {
                _deviceProvider.getServiceState();
            }
        }

        /// <summary>
        /// Resets the list to the research and PC placeholders, selecting PC directly without a
        /// selection event, and tells listeners to clear. The ID list is emptied too, so devices
        /// reported again are accepted by the add thread; the finder is then refreshed when one
        /// exists.
        /// </summary>
        public void ResearchAllShareDevices()
        {
            _connectedDeviceList.Clear();
            _connectedDeviceIDList.Clear();

            _connectedDeviceList.Add(Res.MNU_ResearchDevice, new AllShareDevice(null, null, Res.MNU_ResearchDevice, null));
            _connectedDeviceList.Add(Res.MNU_PC, new AllShareDevice(null, StateChanged));
            _currentSelectedDevice = _connectedDeviceList[Res.MNU_PC];

            if (this.DeviceListClearedEvent != null)
            {
                this.DeviceListClearedEvent();
            }

            if (_deviceFinder != null)
            {
                _deviceFinder.refresh();
            }
        }

        /// <summary>
        /// Passed as the callback to the devices created with it; a state is forwarded only when it
        /// comes from the currently selected device, compared by reference.
        /// </summary>
        private void StateChanged(IAllShareDevice device, AllShareState state)
        {
            if (this.CurrentStateChangedEvent != null && device == this._currentSelectedDevice)
            {
                this.CurrentStateChangedEvent(state);
            }
        }

        /// <summary>
        /// Lines are dropped once Dispose has cleared the host.
        /// </summary>
        private void Log(string msg)
        {
            if (_pluginHost != null)
            {
                _pluginHost.KiesLogger.Log("[AllShareCenter] : " + msg);
            }
        }

        /// <summary>
        /// Connection starts only when the service check passes and the list is empty, so a second
        /// call does nothing once entries exist. The research entry is added before the connection
        /// thread starts.
        /// </summary>
        private void StartService()
        {
            if (!this.CheckASFServiceAlive())
            {
                return;
            }

            if (_connectedDeviceList.Count == 0)
            {
                if (!_connectedDeviceList.Keys.Contains(Res.MNU_ResearchDevice))
                {
                    _connectedDeviceList.Add(Res.MNU_ResearchDevice, new AllShareDevice(null, null, Res.MNU_ResearchDevice, null));
                }

                Thread connectionThread = new Thread(StartConnection) { IsBackground = true };
                connectionThread.Start();
            }
        }

        private void StartConnection()
        {
            try
            {
                // Removing before adding keeps exactly one subscription if this runs more than
                // once, since removing an absent handler does nothing.
                ServiceConnector.Created -= ServiceConnector_Created;
                ServiceConnector.Created += ServiceConnector_Created;

                ServiceConnector.createServiceProvider();
            }
            catch (Exception e)
            {
                // On failure the state is reset: not initialized, empty list and no selection.
                Log(e.ToString());
                IsInitialized = false;
                _connectedDeviceList.Clear();
                _currentSelectedDevice = null;
            }
        }

        /// <summary>
        /// Reading Status throws when the service does not exist, which sends control to the catch.
        /// Start only requests the start and does not wait for the Running status.
        /// </summary>
        private bool CheckASFServiceAlive()
        {
            bool result = false;
            try
            {
                // DMR status check for Init Device List 
                ServiceController sc = new ServiceController("AllShare Framework MRCP");
                if (sc.Status != ServiceControllerStatus.Running)
                {
                    sc.Start();
                }

                result = true;
            }
            catch (Exception)
            {
                Log("[AllShareCenter] AllShareFramework service is not exist.(Normal Operation) ");
            }

            // Read with "False" as the fallback argument; any other value lets initialization
            // continue without the service.
            string testVersion = RegistryManager.GetValue(string.Empty, "AllShareTest", "False");
            if (!result && testVersion == "False")
            {
                this.IsInitialized = false;
                return false;
            }

            this.IsInitialized = true;
            return true;
        }

        /// <summary>
        /// ServiceDisconnectionCB is hooked before deleting so that the cleanup runs on deletion;
        /// the provider reference is dropped even if deletion throws.
        /// </summary>
        private void ClearConnection()
        {
            if (_deviceProvider != null)
            {
                try
                {
                    ServiceConnector.Deleted -= ServiceDisconnectionCB;
                    ServiceConnector.Deleted += ServiceDisconnectionCB;
                    ServiceConnector.deleteServiceProvider();
                }
                catch (Exception)
                {
                    Log("[AllShareCenter] ServiceConnector.deleteServiceProvider Error");
                }

                _deviceProvider = null;
            }
        }

        /// <summary>
        /// Clears the selection, state and list-changed subscribers, deletes the provider, and
        /// detaches the host, so later Log calls do nothing.
        /// </summary>
        public void Dispose()
        {
            this.CurrentStateChangedEvent = null;

            if (this.CurrentSelectedDeviceChangedEvent != null)
            {
                this.CurrentSelectedDeviceChangedEvent = null;
            }

            this.ClearConnection();

            this.DeviceListChangedEvent = null;

            _pluginHost = null;

            // Force collect all unused memory object, when application closed
            GC.Collect();

            base.Dispose();
        }
    }

    #region IconDownloader Implemention
    // Bounds the wait for a renderer icon so an unresponsive device cannot hang the application.
    internal class IconDownloader : WebClient
    {
        /// <summary>
        /// In milliseconds, as WebRequest.Timeout expects: 15000 is 15 seconds per request.
        /// </summary>
        const int Timeout = 15000;

        /// <summary>
        /// Every request made through this client, including DownloadData, gets the timeout.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest result = base.GetWebRequest(address);
            result.Timeout = Timeout;
            return result;
        }
    }
    #endregion
}
