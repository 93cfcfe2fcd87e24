/*
 * Bridges a native device-manager core wrapper to the IDeviceManagement interface. The constructor
 * subscribes to the wrapper's routed events. The private handlers turn core device IDs into Device
 * objects through CreateDeviceItem and RemoveDeviceItem, keep them in _deviceList or
 * _deviceNotSupportModeList, and republish each outcome as a DeviceManagementEventArgs code
 * through ConnectionEvent or DisConnectedEvent. Per-ID facts such as connection type, composite
 * flags, drives and cert keys are read from a per-device DeviceDB registry key under the
 * current-user hive. Clear shuts the wrapper down once and nulls it, and most methods dereference
 * the wrapper without a check, so they must not be called after Clear.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Services.DeviceManagementImpl.CoreWraper;
using DeviceManagerLib;
using Microsoft.Win32;
using CalleVex.Common.Interfaces.DeviceManagement;
using IDeviceProfile = CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile;
using DeviceSearchLib;
using System.Windows.Threading;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Media.Animation;
using System.Security.Cryptography;

#endregion

namespace CalleVex.Services.DeviceManagementImpl
{
    /// <summary>
    /// This class for managing devices of Thunder.
    /// Implementation of interface (IDeviceManagement).
    /// </summary>
    public class DeviceManageMent : IDeviceManagement, IDisposable
    {
        #region variable part
        /// <summary>
        /// The wrapper is created in the constructor, and every call into the native layer goes
        /// through it. Clear sets it to null, and Dispose tests for that null before closing
        /// connections.
        /// </summary>
        private CoreDeviceManagerHandler _deviceManagerNPSCore;
        private bool _isRunningFirmware;
        /// <summary>
        /// Guard that makes Clear run its shutdown sequence once. It is set before the wrapper is
        /// touched, so a repeated Clear or Dispose returns early instead of dereferencing the
        /// nulled wrapper.
        /// </summary>
        private bool _fClean;
        /// <summary>
        /// Holds the last privacy-lock object resolved from IDeviceDataService. CheckCertifiedKey
        /// stores one here for an asynchronous confirmation, and _actionCertKeyResultHadler later
        /// calls DeInit on whatever is stored at that moment. CompositeDeviceCompleted also
        /// overwrites it for a synchronous EnableDrive.
        /// </summary>
        private IPrivacyLock _privacyLock;
        /// <summary>
        /// The connection whose cert key is being confirmed. CheckCertifiedKey sets it and
        /// _actionCertKeyResultHadler reads it, then resets it to null. Only one confirmation can
        /// be tracked at a time, because a second call replaces the first before the deferred
        /// handler runs.
        /// </summary>
        private IDeviceConnection _currentActionConnection;
        /// <summary>
        /// Multicast delegate that is passed to ConfirmCertKey. CheckCertifiedKey adds
        /// _actionCertKeyResultHadler to it, and the handler removes itself when it runs, so
        /// repeated confirmations do not stack copies of the handler.
        /// </summary>
        private ActionResultHandler _actionConfirmResultHandler;
        /// <summary>
        /// Counts ten-millisecond idle ticks for CheckDevAuth. The core is polled only when the
        /// count exceeds 300, and the count is then reset. Because the field is static, it is
        /// shared by all instances and keeps its value between calls.
        /// </summary>
        private static int _timercount = 0;
        #endregion
        #region Event Area
        /// <summary>
        /// DisConnectedEvent(EventHandler type)
        /// </summary>
        public event EventHandler<DeviceManagementEventArgs> DisConnectedEvent = (o, e) => { };

        /// <summary>
        /// ConnectionEvent(EventHandler type)
        /// </summary>
        public event EventHandler<DeviceManagementEventArgs> ConnectionEvent = (o, e) => { };
        #endregion

        #region public/internal methods part
        public bool IsRunningFirmware
        {
            // Plain flag for callers. This class only stores and returns the value; it never
            // assigns it itself.
            get { return _isRunningFirmware; }
            set { _isRunningFirmware = value; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceManageMent()
        {
            // Every native operation below goes through this wrapper instance, so the wrapper must
            // exist before any handler is attached or any other method is called.
            _deviceManagerNPSCore = new CoreDeviceManagerHandler();
            // Each core event is routed to one private handler further down. The handlers cast the
            // RoutedEventArgs to DeviceEventArgsFromCoreWraper with "as", so the wrapper has to
            // raise that type or the handlers would work with null.
            _deviceManagerNPSCore.Connected += new RoutedEventHandler(DeviceManageMent_Connected);
            _deviceManagerNPSCore.Disconnected += new RoutedEventHandler(DeviceManageMent_Disconnected);
            _deviceManagerNPSCore.Error += new RoutedEventHandler(DeviceManageMent_Error);
            _deviceManagerNPSCore.UnknownError += new RoutedEventHandler(DeviceManageMent_UnknownError);
            _deviceManagerNPSCore.Notimessage += new RoutedEventHandler(DeviceManageMent_NotiMessage);
            _deviceManagerNPSCore.ConnectionAniStart += new RoutedEventHandler(DeviceManageMent_ConnectionAniStart);
            _deviceManagerNPSCore.ConnectionAniEnd += new RoutedEventHandler(DeviceManageMent_ConnectionAniEnd);
            _deviceManagerNPSCore.SelectModeOnDevice += new RoutedEventHandler(DeviceManageMent_SelectModeOnDevice);
            _deviceManagerNPSCore.DetectedErrorDevices += new RoutedEventHandler(DeviceManageMent_DetectedErrorDevices);
            _deviceManagerNPSCore.ProgressBegin += new RoutedEventHandler(DeviceManageMent_ProgressBegin);
            _deviceManagerNPSCore.ProgressRunning += new RoutedEventHandler(DeviceManageMent_ProgressRunning);
            _deviceManagerNPSCore.ProgressEnd += new RoutedEventHandler(DeviceManageMent_ProgressEnd);
            _deviceManagerNPSCore.NoSIMError += new RoutedEventHandler(DeviceManageMent_NoSIMError);
            _deviceManagerNPSCore.UMSAdded += new RoutedEventHandler(DeviceManageMent_UMSAdded);
            _deviceManagerNPSCore.UMSRemoved += new RoutedEventHandler(DeviceManageMent_UMSRemoved);
            _deviceManagerNPSCore.NotSupportDevice += new RoutedEventHandler(DeviceManageMent_NotSupportDevice);
            // Back-reference that lets the wrapper reach this instance.
            _deviceManagerNPSCore._Parent = this;
            CalleVex.Media.MetaData.Lyrics.PlayerInfoSetSizeW(10);
        }

        /// <summary>
        /// Call CoreWrapper
        /// </summary>
        public void InitDeviceList()
        {
            // Delegates to the wrapper. It is a separate step from construction, so the event
            // handlers attached in the constructor are already in place when it runs.
            _deviceManagerNPSCore.InitDeviceList();
        }

        /// <summary>
        /// For each connection of each listed device, the connection is closed and the core is
        /// asked to close its ID; Clear then shuts down the wrapper. Connections of devices in
        /// _deviceNotSupportModeList are not closed here.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in _deviceList)
            {
                foreach (var conn in item.DeviceConnectionList)
                {
                    // Once Clear has run the wrapper is null, so a second Dispose skips every
                    // close, and Clear then returns on its _fClean guard.
                    if (_deviceManagerNPSCore != null)
                    {
                        conn.Close();
                        _deviceManagerNPSCore.TryToClose((uint)conn.DeviceConnectionID);

                    }
                }
            }
            Clear();
        }
        public void raiseDelayedEventbyFUS()
        {
            // Pass-through to the wrapper's delayed-event trigger for the firmware-update flow.
            _deviceManagerNPSCore.raiseDelayedEventbyFUS();
        }
        public void Clear()
        {
            // The flag is set before any step, so if a step throws, a later call will not retry
            // the shutdown.
            if (_fClean == true)
                return;
            _fClean = true;
            // The order is close, clear, de-init recovery, then drop the reference. Once the field
            // is null, every wrapper-backed method in this class would throw.
            _deviceManagerNPSCore.Close();
            _deviceManagerNPSCore.Clear();
            _deviceManagerNPSCore.DeInitRecovery();
            _deviceManagerNPSCore = null;
            // The log lines bracket the process cleanup, so a hang inside KillCoreJunkProcesses
            // shows up as a Start entry with no matching End.
            OBRARENLogger.Log("ServiceManager.KillCoreJunkProcesses() Start");
            ServiceManager.KillCoreJunkProcesses();
            OBRARENLogger.Log("ServiceManager.KillCoreJunkProcesses() End");
        }
        /// <summary>
        /// Cancel operation for the midway.
        /// </summary>
        /// <param name="hwid"></param>
        /// <returns></returns>
        public bool IsCanceled(string hwid)
        {
            // Compares case-insensitively, with the given ID as the needle: the result is true if
            // any canceled entry contains it. Example: with an entry "A\B\SER1", the call
            // IsCanceled("ser1") upper-cases both to get "SER1" inside "A\B\SER1" and returns
            // true. An empty hwid is contained in every string, so it matches any non-empty list.
            var list = CanceledList;
            bool isCanceled = false;
            hwid = hwid.ToUpper();
            // There is no early break, but the result only ever goes from false to true, so
            // scanning the whole list gives the same answer as stopping at the first hit.
            foreach (string item in list)
            {
                if (item.ToUpper().Contains(hwid))
                {
                    isCanceled = true;
                }
            }
            return isCanceled;
        }
        /// <summary>
        /// This method checks if device support Mode-change or not.
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public bool SupportModechange(int deviceID)
        {
            // A new CDeviceInfo is built for the ID on every call, so the answer reflects the
            // device database at the time of the call.
            CDeviceInfo deviceInfo = new CDeviceInfo(deviceID);
            return deviceInfo.SupportModechange();
        }
        /// <summary>
        /// Get device profile from core
        /// </summary>
        /// <param name="deviceID">Device ID</param>
        /// <param name="category"></param>
        /// <param name="devProfile"></param>
        /// <returns></returns>
        public bool GetDeviceProfile(int deviceID, string category, out IDeviceProfile devProfile)
        {
            DeviceManagerLib.DeviceProfile coreDevProfile;
            // When the core returns false, the out parameter is set to null and false is returned.
            // Callers must check the return value before using the profile.
            if (_deviceManagerNPSCore.GetDeviceProfile(deviceID, category, out coreDevProfile) == false)
            {
                devProfile = null;
                return false;
            }

            // The core profile is wrapped in this assembly's DeviceProfile adapter, so callers
            // only see IDeviceProfile and never the native type.
            DeviceProfile devProf = new DeviceProfile();
            devProf.DeviceProfileCore = coreDevProfile;
            devProfile = devProf;

            return true;
        }
        /// <summary>
        /// Set device profile to Core
        /// </summary>
        /// <param name="deviceID">Device ID</param>
        /// <param name="category"></param>
        /// <param name="path"></param>
        /// <param name="devProfile"></param>
        /// <returns></returns>
        public bool SetDeviceProfile(int deviceID, string category, string path, out IDeviceProfile devProfile)
        {
            DeviceManagerLib.DeviceProfile coreDevProfile;
            // Same contract as GetDeviceProfile, except that the core is first given the path to
            // apply. On failure the out value is null.
            if (_deviceManagerNPSCore.SetDeviceProfile(deviceID, category, path, out coreDevProfile) == false)
            {
                devProfile = null;
                return false;
            }

            DeviceProfile devProf = new DeviceProfile();
            devProf.DeviceProfileCore = coreDevProfile;
            devProfile = devProf;

            return true;
        }
        /// <summary>
        /// Call popup to Core.
        /// This implement for Mode-change
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="TARGET"></param>
        public void TryModeChange(int deviceID, ModechangeMode TARGET)
        {
            try
            {
                // Only MODEM and PCManager reach the core, each mapped to its popup identifier.
                // Every other mode value returns without doing anything.
                switch (TARGET)
                {
                    case ModechangeMode.MODEM:
                        _deviceManagerNPSCore.TryModeChange(deviceID, MODECHANGE.ID_POPUP_MODECHANGE_MODEM);
                        break;
                    case ModechangeMode.PCManager:
                        _deviceManagerNPSCore.TryModeChange(deviceID, MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER);
                        break;
                    case ModechangeMode.PCSync:
                        break;
                    case ModechangeMode.USBDebugging:
                        break;
                    case ModechangeMode.USBDebuggingkeep:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the core is shown to the user in a message box with its
                // message and stack trace. It is not rethrown.
                MessageBox.Show(ex.Message + "------------------" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Call popup to Core.
        /// This implement for Close device.
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public List<string> TryToClose(int deviceID)
        {
            try
            {
                // Returns the list from Closing for the connection with this ID. If no connection
                // matches, the result is an empty list; if enumeration throws, the result is null.
                // Callers therefore have to handle both empty and null.
                List<string> list = new List<string>();
                foreach (var item in _deviceList)
                {
                    foreach (var com in item.DeviceConnectionList)
                    {
                        if (deviceID == com.DeviceConnectionID)
                        {
                            // Closing decides the contents of the list. This method passes it on
                            // unchanged and does not ask the core to close anything.
                            list = com.Closing();
                            if (list.Count != 0)
                                break;
                            break;
                        }
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
                return null;
            }
        }
        public void TryToCloseReal(int deviceID)
        {
            try
            {
                foreach (var item in _deviceList)
                {
                    foreach (var com in item.DeviceConnectionList)
                    {
                        if (deviceID == com.DeviceConnectionID)
                        {
                            // Unlike TryToClose, this path really asks the core to close the ID.
                            // For models whose DCAProgID contains "ATCDMA", an AT command is sent
                            // over the same ID first; its response is discarded, and the close
                            // follows whether or not the command succeeded.
                            CDeviceInfo deviceInfo = new CDeviceInfo(deviceID);
                            string dcaProg = deviceInfo.GetModelDBProperty("DCAProgID");
                            if (dcaProg.Contains("ATCDMA"))
                            {
                                string res = "";
                                this.RunATCommand(deviceID, "AT#PMODE=0\r\n", out res);
                            }
                            _deviceManagerNPSCore.TryToClose((uint)com.DeviceConnectionID);
                            // The break leaves only the connection loop. The outer loop keeps
                            // scanning the remaining devices.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }
        }
        public string EndOfUSBHWID(int did)
        {
            string sdevice = "";

            // Reads USBHARDWAREID from the device's DeviceDB key and returns the text after the
            // last backslash. Example: "A\B\C" splits into three parts and gives "C". A value with
            // no backslash comes back whole, and an absent value name yields "" through the
            // default.
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string composite = (string)Microsoft.Win32.Registry.GetValue(path, "USBHARDWAREID", "");
            string[] tempArr = composite.Split('\\');
            sdevice = tempArr[tempArr.Length - 1];
            return sdevice;
        }

        private void SetFUSClose(int did)
        {
            // Writes the ID as decimal text to FUSClosed_DID under the base key, so the value
            // outlives this process. Nothing in this class reads it back.
            string path = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\";
            Microsoft.Win32.Registry.SetValue(path, "FUSClosed_DID", did.ToString());
        }
        public void FUSKookpanClose(int did)
        {
            try
            {
                // Acts only when the AppDomain friendly name contains "FirmwareUpdate", the same
                // test that ExecuteByFirmwareUpdate uses. In any other process the method does
                // nothing.
                string aa = System.AppDomain.CurrentDomain.FriendlyName;
                if (aa.Contains("FirmwareUpdate") == true)
                {
                    // The registry value is written before the ID is looked up, so it is recorded
                    // even when no listed connection has this ID.
                    SetFUSClose(did);
                    foreach (var item in _deviceList)
                    {
                        foreach (var com in item.DeviceConnectionList)
                        {
                            if (did == com.DeviceConnectionID)
                            {
                                // The ID and the tail of its USB hardware ID are stored in public
                                // fields before the close request, so both are still available
                                // after the core drops the connection.
                                _fusClosedDeviceID = did;
                                _fusUSBHWID = EndOfUSBHWID(did);
                                _deviceManagerNPSCore.TryToClose((uint)com.DeviceConnectionID);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Search newly connected devices and add them to device's list.
        /// </summary>
        /// <returns></returns>
        public void SearchDevice()
        {
            // Diffs _deviceListReal against _deviceList. Each ID that is new becomes a Device, is
            // flagged, added and opened, and then raises Connected. This is the same sequence
            // OpenConnectionManually uses for a single ID.
            List<int> needToAdd = new List<int>();
            SearchDevice(needToAdd);

            foreach (var item in needToAdd)
            {
                var device = new Device(item);

                // The flags and _parent are set before Opened, and the device is added to
                // _deviceList before Opened, so anything Opened triggers already finds the device
                // listed and configured.
                device.IsKookpan = IsKookpan(item);
                device.IsForeignClassic = IsForeignClassic(device.ModelName);
                device._parent = this;
                _deviceList.Add(device);
                device.Opened(item);

                Trace.WriteLine("[SearchDevice]DeviceManagementErrorCode.Connected");
                ConnectedEvent(device);
            }
        }
        /// <summary>
        /// Search newly connected devices and add them to device's list.
        /// </summary>
        private void SearchDevice(List<int> needToAdd)
        {
            // An ID counts as known if any connection of any device in _deviceList has the same
            // DeviceConnectionID. There is no de-duplication, so an ID that appears twice in
            // _deviceListReal and is unknown is added to needToAdd twice.
            bool isFound;
            foreach (var devReal in _deviceListReal)
            {
                foreach (var comReal in devReal.DeviceConnectionList)
                {
                    isFound = false;
                    foreach (var dev in _deviceList)
                    {
                        foreach (var com in dev.DeviceConnectionList)
                        {
                            if (comReal.DeviceConnectionID == com.DeviceConnectionID)
                            {
                                isFound = true;
                            }
                        }
                    }
                    if (isFound == false)
                    {
                        needToAdd.Add(comReal.DeviceConnectionID);
                    }
                }
            }
        }
        /// <summary>
        /// Security window is opened manually,
        /// And then sending deviceID of device
        /// </summary>
        public List<IDevice> SearchDeviceManually()
        {
            // Builds Devices for the same unknown IDs as SearchDevice, but it neither adds them to
            // _deviceList nor raises any event. The caller gets the list and decides what to do
            // with it.
            var lst = new List<IDevice>();
            List<int> needToAdd = new List<int>();
            SearchDevice(needToAdd);
            Device device;
            foreach (var deviceID in needToAdd)
            {
                device = new Device(deviceID);

                device.IsKookpan = IsKookpan(deviceID);
                device.IsForeignClassic = IsForeignClassic(device.ModelName);
                device._parent = this;
                lst.Add(device);
                // Because these devices are never listed, a later SearchDevice still treats the
                // same IDs as new.
                device.Opened(deviceID);
            }
            return lst;
        }
        /// <summary>
        /// Enabled device
        /// </summary>
        public bool OpenConnectionManually(int deviceID)
        {
            bool ret = true;
            bool isFound = false;

            // The ID only has to appear in _deviceListReal. Both breaks stop at the first hit; the
            // extra braces have no effect.
            foreach (var dev in _deviceListReal)
            {
                {
                    foreach (var com in dev.DeviceConnectionList)
                    {
                        if (com.DeviceConnectionID == deviceID)
                        {
                            isFound = true;
                            break;
                        }
                    }
                    if (isFound == true) break;
                }
            }
            // An unknown ID returns false and creates nothing.
            if (isFound == false)
            {
                ret = false;
                return ret;
            }

            {
                // device was joined again, after mode-change completion
                var device = new Device(deviceID);
                // No check against _deviceList is made, and a fresh Device is built and announced
                // as Connected in the same way SearchDevice does. The method always returns true
                // on this path.
                device.IsKookpan = IsKookpan(deviceID);
                device.IsForeignClassic = IsForeignClassic(device.ModelName);
                device._parent = this;
                _deviceList.Add(device);
                device.Opened(deviceID);
                Trace.WriteLine("[SearchDevice]DeviceManagementErrorCode.Connected");
                ConnectedEvent(device);
                return ret;
            }
        }
        /// <summary>
        /// This api use only at KiesDMAgent!
        /// AT Command call for Kies
        /// </summary>
        /// <param name="did"></param>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool RunATCommand(int did, string request, out string response)
        {
            // Pass-through to the core without a timeout. The response is whatever the core writes
            // to the out parameter.
            bool success = _deviceManagerNPSCore.RunATCommand(did, request, out response);
            return success;
        }
        /// <summary>
        /// AT Command call for Kies
        /// </summary>
        /// <param name="did"></param>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool RunATCommand(int did, string request, out string response, uint uTimeout)
        {
            // Same as the other overload, but uTimeout is handed to the core unchanged.
            bool success = _deviceManagerNPSCore.RunATCommand(did, request, out response, uTimeout);
            return success;
        }
        /// <summary>
        /// Call relevant core category for enable auto connect for requested VID and PID
        /// </summary>
        /// <param name="VID"></param>
        /// <param name="PID"></param>
        /// <param name="processID"></param>
        public void EnableAutoConnect(string VID, string PID, uint processID)
        {
            // These three methods forward the VID, PID and process ID to the core unchanged. The
            // FUS variant uses a separate core entry point.
            _deviceManagerNPSCore.EnableAutoConnect(VID, PID, processID);
        }
        /// <summary>
        /// Call relevant core category for disable auto connect for requested VID and PID
        /// </summary>
        /// <param name="VID"></param>
        /// <param name="PID"></param>
        /// <param name="processID"></param>
        public void DisableAutoConnect(string VID, string PID, uint processID)
        {
            _deviceManagerNPSCore.DisableAutoConnect(VID, PID, processID);
        }

        /// <summary>
        /// Call relevant core category for disable auto connect for requested VID and PID for FUS
        /// </summary>
        /// <param name="VID"></param>
        /// <param name="PID"></param>
        /// <param name="processID"></param>
        public void DisableAutoConnectForFUS(string VID, string PID, uint processID)
        {
            _deviceManagerNPSCore.DisableAutoConnectForFUS(VID, PID, processID);
        }

        /// <summary>
        /// It is getting Device from " device's Device ID ".
        /// Searches the device list and then the not-supported-mode device list.
        /// </summary>
        /// <param name="deviceConnectionID"></param>
        /// <returns></returns>
        private Device GetDeviceFromID(int deviceConnectionID, ref IDeviceConnection targetDeviceConnection)
        {
            // _deviceList is searched before _deviceNotSupportModeList, and the first matching
            // connection wins. The ref parameter is written only on a match, so callers initialise
            // it to null and test it as well as the returned device.
            Device device = null;
            try
            {
                foreach (var dev in _deviceList)
                {
                    foreach (var device_conn in dev.DeviceConnectionList)
                    {
                        if (deviceConnectionID == device_conn.DeviceConnectionID)
                        {
                            targetDeviceConnection = device_conn;
                            // The cast assumes that every IDevice in these lists is a Device,
                            // which holds for every item that this class adds to them.
                            return (Device)dev;
                        }
                    }
                }
                foreach (var dev in _deviceNotSupportModeList)
                {
                    foreach (var device_conn in dev.DeviceConnectionList)
                    {
                        if (deviceConnectionID == device_conn.DeviceConnectionID)
                        {
                            targetDeviceConnection = device_conn;
                            return (Device)dev;
                        }
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Trace.WriteLine(ex.StackTrace);
                return device;
            }
            return device;
        }
        // Checks whether a firmware update process is running.
        public bool IsRunningFUS()
        {
            bool ret = false;
            // Lists every process on the local machine ("." means local) and matches on a
            // substring of the process name. The scan stops at the first hit.
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses(".");
            foreach (System.Diagnostics.Process item in processes)
            {
                if (item.ProcessName.Contains("CalleVex.FirmwareUpdate"))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// This logic is depend on 'parent' which is instance ot IDevice.
        /// When parent has already created, check connection which has same
        /// composite information with item which already existed in _deviceList. 
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        private bool CheckParentDevice(int did)
        {
            bool ret = false;
            // Gets the USB hardware ID from the device database and returns true if a different
            // connection ID in _deviceList has a parent with exactly that CompositeID. The
            // comparison is case-sensitive, and the connection with the same ID is skipped.
            CDeviceInfo deviceInfo = new CDeviceInfo(did);
            string compositeID = deviceInfo.GetDBProperty("USBHARDWAREID");

            foreach (Device dev in _deviceList)
            {
                foreach (DeviceConnection com in dev.DeviceConnectionList)
                {
                    if (com.DeviceConnectionID != did)
                    {
                        if (com.Parent.CompositeID == compositeID)
                        {
                            ret = true;
                            // The break leaves only the inner loop, but ret stays true, so the
                            // answer is the same.
                            break;
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Gets composite ID of the device from its USB hardware ID.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        private string GetCompositeID(int did)
        {
            // Reads the same USBHARDWAREID database property that CheckParentDevice compares. It
            // is used as a device's composite identity.
            CDeviceInfo deviceInfo = new CDeviceInfo(did);
            string compositeID = deviceInfo.GetDBProperty("USBHARDWAREID");
            return compositeID;
        }

        private Device GetDeviceFromCompositeID(string strCompositeID, bool backgroud)
        {
            Device device = null;

            // With backgroud set, the search runs over _deviceListReal; otherwise it runs over
            // _deviceList. The match is exact and the first device found is returned; null means
            // no match.
            if (backgroud)
            {
                foreach (Device dev in _deviceListReal)
                {
                    if (dev.CompositeID == strCompositeID)
                    {
                        device = dev;
                        break;
                    }
                }
            }
            else
            {
                foreach (Device dev in _deviceList)
                {
                    if (dev.CompositeID == strCompositeID)
                    {
                        device = dev;
                        break;
                    }
                }
            }
            return device;
        }

        private bool IsMainCompositeDevice(int did)
        {
            bool bIsComposite = false;
            bool existMode = false;
            bool ret = false;

            // Returns true only when IsComposite is exactly "true" and CONMODES is non-empty.
            // Example: IsComposite "True" gives false because of case, and an absent CONMODES
            // gives "" and therefore false. The path string is built twice with the same value.
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string sIsComposite = (string)Microsoft.Win32.Registry.GetValue(path, "IsComposite", "");
            if (sIsComposite == "true")
            {
                bIsComposite = true;
            }
            else
            {
                bIsComposite = false;
            }
            path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string conModes = (string)Microsoft.Win32.Registry.GetValue(path, "CONMODES", "");
            if (conModes != "")
            {
                existMode = true;
            }
            else
            {
                existMode = false;
            }

            if (bIsComposite == true && existMode != false)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }

            return ret;
        }
        public bool IsKookpanModem(int did)
        {
            bool ret = false;
            // Requires CONNECTIONTYPE to be exactly "MODEM" and the model's DCAProgID to contain
            // "DU". A null DCAProgID gives false.
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string connectionType = (string)Microsoft.Win32.Registry.GetValue(path, "CONNECTIONTYPE", "");

            if (connectionType == "MODEM")
            {
                CDeviceInfo deviceInfo = new CDeviceInfo(did);
                string dcaProg = deviceInfo.GetModelDBProperty("DCAProgID");
                if (dcaProg != null)
                {
                    if (dcaProg.Contains("DU"))
                    {
                        ret = true;
                    }
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }
        // obm(on board mode) for backup & restore
        public bool IsKookpan(int did)
        {
            bool ret = false;

            // Checks only the DCAProgID substring "DU". Unlike IsKookpanModem, it ignores the
            // connection type, so a modem-type ID can be true for both methods.
            CDeviceInfo deviceInfo = new CDeviceInfo(did);
            string dcaProg = deviceInfo.GetModelDBProperty("DCAProgID");
            if (dcaProg != null)
            {
                if (dcaProg.Contains("DU"))
                {
                    ret = true;
                }
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        public bool IsForeignClassic(string modelName)
        {
            // Reads the ForeignClassic property from the COM model database by model name. Only
            // the exact string "true" counts; null or any other value gives false.
            string data = GetModelDBProperty(modelName, "ForeignClassic");

            if (data == null)
                return false;

            if (data == "true")
                return true;

            return false;
        }

        public bool IsKookpanMMDA(int did)
        {
            bool ret = false;

            // These checks each compare one DeviceDB string value exactly: CONNECTIONTYPE for
            // UMS_MMDA, SYMBIAN_S60 and WM, and TYPE for MP3. An absent value reads as "" and
            // gives false.
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string mtp = (string)Microsoft.Win32.Registry.GetValue(path, "CONNECTIONTYPE", "");
            if (mtp == "UMS_MMDA")
            {
                ret = true;
            }
            return ret;
        }
        private bool IsSymbianMode(int did)
        {
            bool ret = false;

            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string mtp = (string)Microsoft.Win32.Registry.GetValue(path, "CONNECTIONTYPE", "");
            if (mtp == "SYMBIAN_S60")
            {
                ret = true;
            }
            return ret;
        }
        private bool IsWindowsMobile(int did)
        {
            bool ret = false;

            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string wm = (string)Microsoft.Win32.Registry.GetValue(path, "CONNECTIONTYPE", "");
            if (wm == "WM")
            {
                ret = true;
            }
            return ret;
        }
        private bool IsMP3(int did)
        {
            bool ret = false;

            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            // This check uses the TYPE value, not CONNECTIONTYPE, so it can be true together with
            // one of the connection-type checks.
            string wm = (string)Microsoft.Win32.Registry.GetValue(path, "TYPE", "");
            if (wm == "MP3")
            {
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// When we do "interworking between Nokia S60 and Kies",
        /// If two nokia S60(same model type) are connected together,
        /// we don't permit second S60.
        /// ( Only one of those models can be connected)
        /// 
        /// * true means already same device is existed in the device list.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        private bool ExistSameModelSymbianConnection(int did)
        {
            bool existSameSymbianModelInList = false;

            // From registry.
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            // Reads the model name from the registry and compares it with ModelName on connections
            // in SYMBIAN_S60 mode in _deviceList. CreateDeviceItem returns null when this finds a
            // match, so a second connection of the same model is not built.
            string modelName = (string)Microsoft.Win32.Registry.GetValue(path, "Model Name", "");

            // From device list.
            foreach (var device in _deviceList)
            {
                foreach (var connection in device.DeviceConnectionList)
                {
                    if (connection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
                    {
                        string model = connection.ModelName;
                        if (model == modelName)
                        {
                            existSameSymbianModelInList = true;
                            // The break leaves only the inner loop, but the flag stays set.
                            break;
                        }
                    }
                }
            }
            return existSameSymbianModelInList;
        }
        /// <summary>
        /// Checks the number of drive which huge file is existing for total sync.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        private int GetWMDriveCount(int did)
        {
            int driveCount = 0;

            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            // StorageCount is parsed as a decimal integer. In CreateDeviceItem the count sets how
            // many Windows Mobile volume connections are added.
            string internalStorageCount = (string)Microsoft.Win32.Registry.GetValue(path, "StorageCount", "");
            if (internalStorageCount != null)
            {
                driveCount = int.Parse(internalStorageCount);
            }
            return driveCount;
        }
        /// <summary>
        /// Get external memory drive for Symbian S60 and WindowsMobile.
        /// When existed.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        public string GetExternalMemoryDrive(int did)
        {
            string ret = "";

            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            // These getters read ExternalDrive, InternalDrive and DRIVE respectively. An absent
            // value name yields "" through the default, and the null check also maps a null read
            // to "".
            string storageDrive = (string)Microsoft.Win32.Registry.GetValue(path, "ExternalDrive", "");
            if (storageDrive != null)
            {
                ret = storageDrive;
            }
            return ret;
        }
        /// <summary>
        /// Get internal memory drive for Symbian S60 and WindowsMobile.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        public string GetInternalMemoryDrive(int did)
        {
            string ret = "";

            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string storageDrive = (string)Microsoft.Win32.Registry.GetValue(path, "InternalDrive", "");
            if (storageDrive != null)
            {
                ret = storageDrive;
            }
            return ret;
        }
        /// <summary>
        /// Get system memory drive for Symbian S60 and WindowsMobile.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        public string GetSystemMemoryDrive(int did)
        {
            string ret = "";

            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string storageDrive = (string)Microsoft.Win32.Registry.GetValue(path, "DRIVE", "");
            if (storageDrive != null)
            {
                ret = storageDrive;
            }
            return ret;
        }
        /// <summary>
        /// Checks if it is composite device or not.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        public bool IsCompositeDevice(int did)
        {
            bool ret = false;

            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            // Only the exact string "true" gives true. The else branch only restates the initial
            // false.
            string isComposite = (string)Microsoft.Win32.Registry.GetValue(path, "IsComposite", "");

            if (isComposite == "true")
            {
                ret = true;
            }
            else
            {
                ret = false;
            }

            return ret;
        }
        public string GetMP3InternalMemoryDrive(int did)
        {
            string ret = "";
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            // The IsInternalMemory flag decides which getter returns the single DRIVE value.
            // "true" goes to this getter, "false" to the external one, and anything else makes
            // both return "".
            string isInternalMemory = (string)Microsoft.Win32.Registry.GetValue(path, "IsInternalMemory", "");
            if (isInternalMemory != null && isInternalMemory == "true")
            {
                ret = (string)Microsoft.Win32.Registry.GetValue(path, "DRIVE", "");
            }
            return ret;
        }
        public string GetMP3ExternalMemoryDrive(int did)
        {
            string ret = "";
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string isInternalMemory = (string)Microsoft.Win32.Registry.GetValue(path, "IsInternalMemory", "");
            // Mirror of the internal getter: DRIVE is returned only when the flag is exactly
            // "false".
            if (isInternalMemory != null && isInternalMemory == "false")
            {
                ret = (string)Microsoft.Win32.Registry.GetValue(path, "DRIVE", "");
            }
            else
            {
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// This logic is depend on 'parent' which is instance ot IDevice.
        /// When parent has already created, check connection which has same
        /// composite information with item which already existed in _deviceList. 
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        private Device GetParentDevice(int did)
        {
            // Same match rule as CheckParentDevice, but it returns the first device found, or
            // null. The connection with the given ID is skipped, so a device that holds only this
            // ID is not returned.
            string compositeID = GetCompositeID(did);
            foreach (Device dev in _deviceList)
            {
                foreach (DeviceConnection com in dev.DeviceConnectionList)
                {
                    if (com.DeviceConnectionID != did)
                    {
                        if (com.Parent.CompositeID == compositeID)
                        {
                            return dev;
                        }
                    }
                }
            }
            return null;
        }

        private bool AlreadyCheckNotSupportDevice(string strCompositeID)
        {
            bool find = false;
            // Exact CompositeID match against the not-supported list only.
            // DeviceManageMent_Connected uses it to avoid adding the same device to that list
            // twice.
            foreach (Device dev in _deviceNotSupportModeList)
            {
                if (dev.CompositeID == strCompositeID)
                    return true;
            }

            return find;
        }

        private void TraceCurrentDeviceListInformation(string where)
        {
            // Writes a snapshot of _deviceList to the trace. Devices are numbered from 1, and
            // connections restart at 0 for each device because nSubIndex is reset inside the loop.
            int nIndex = 1;
            int nSubIndex = 1;
            Trace.WriteLine("[[[[[[[[[[[DEVICE CONNECTION INFORMATION]]]]]]]]]]]\r\n");
            Trace.WriteLine(string.Format("WHERE : {0}\r\n", where));
            Trace.WriteLine(string.Format("Device Count : {0}\r\n", _deviceList.Count));
            foreach (IDevice dev in _deviceList)
            {
                Trace.WriteLine(string.Format("{0}. Model Name : {1}\r\n", nIndex++, dev.ModelName));
                Trace.WriteLine(string.Format("   IsComposite : {0}\r\n", dev.IsCompositeDevice.ToString()));
                Trace.WriteLine(string.Format("   Connection Count : {0}\r\n", dev.DeviceConnectionList.Count));
                nSubIndex = 0;
                foreach (var conn in dev.DeviceConnectionList)
                {
                    Trace.WriteLine(string.Format("      ({0}) {1}\r\n", nSubIndex++, conn.ConnectionMode.ToString()));
                }
            }
            Trace.WriteLine("[=================================================]\r\n");
        }

        public bool SetPhoneMode(uint did, string strMode)
        {
            // Pass-through to the core. The mode string is passed unchanged.
            return _deviceManagerNPSCore.SetPhoneMode(did, strMode);
        }
        /// <summary>
        /// This dirty code supports for apply time delayed.
        /// </summary>
        public void DelayConnect(IDevice device, DeviceManagementEventArgs args)
        {
            // Raises ConnectionEvent with the device as sender and the supplied args, without
            // touching any list. This lets a caller replay a connection event later.
            ConnectionEvent(device, args);
        }
        /// <summary>
        /// This dirty code supports for apply time delayed.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="args"></param>
        public void UnlockedByWidget(IDevice device, DeviceManagementEventArgs args)
        {
            // Identical in effect to DelayConnect: the args are forwarded as given, with the
            // device as sender.
            ConnectionEvent(device, args);
        }
        #endregion



        #region private methods part - data cration area

        /// <summary>
        /// This method makes device instance when event is received from core
        /// </summary>
        /// <param name="deviceID"></param>
        private Device CreateDeviceItem(int deviceID)
        {
            // Two registry flags choose among three paths: composite main connection, composite
            // sub connection, and non-composite. A null return tells DeviceManageMent_Connected to
            // do nothing more, either because the device was rejected or because it was already
            // routed and announced here.
            bool isComposite = IsCompositeDevice(deviceID);
            bool isMainCompositeDevice = IsMainCompositeDevice(deviceID);


            if (isComposite)
            {
                if (isMainCompositeDevice)
                {
                    // No other listed connection shares this composite ID, so this main connection
                    // starts a new Device. The Device is added to _deviceList while IsWaiting, and
                    // it stays waiting until CompositeDeviceCompleted clears the flag.
                    if (CheckParentDevice(deviceID) == false)
                    {
                        Action action = null;

                        Device device = new Device(deviceID);
                        device.IsWaiting = true;
                        device._parent = this;
                        _deviceList.Add(device);
                        device.AddChildConnectionEx(deviceID, false, CompositeInfo.MainConnection);
                        device.IsCompositeDevice = true;
                        device.IsKookpan = IsKookpan(deviceID);

                        if (device != null && device.CheckCompleteConnect() == true)
                        {

                            // A not-supported mode moves the device from _deviceList to
                            // _deviceNotSupportModeList and raises NotSupportMode. Returning null
                            // stops the caller from processing it further.
                            if (device.CheckNotSupportMode() == true)
                            {
                                device.IsWaiting = false;
                                device.IsNotSupportMode = true;

                                _deviceList.Remove(device);
                                _deviceNotSupportModeList.Add(device);

                                Trace.WriteLine("[DEVICE_EVENT_PREOPENED]DeviceManagementErrorCode.Connected - NotSupported Mode");
                                DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.NotSupportMode, "DeviceManageMent Instance Connected");
                                ConnectionEvent(device, args);
                                return null;
                            }

                            // CompositeDeviceCompleted runs authentication and profile loading and
                            // may itself raise Connected or DeviceLocked. It returns false when a
                            // main connection is not idle and ready, or when a PCSync profile is
                            // still incomplete.
                            bool allConnected = CompositeDeviceCompleted(device);
                            if (allConnected)
                            {
                                // For a Bluetooth device that is not supported, the
                                // NotSupportDevice handler is queued at SystemIdle priority, so it
                                // runs after pending dispatcher work. The connection is then
                                // closed straight away. The queued lambda captures deviceID and
                                // device and sends deviceID as the hub port index.
                                if (device.IsBluetoothMode && device.IsNotSupportDevice)
                                {
                                    Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                                    DispatcherPriority priority = DispatcherPriority.SystemIdle;
                                    if (action == null)
                                        action = () =>
                                        {

                                            DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(deviceID, "");
                                            args.ani_index = deviceID;
                                            args.instance_id = device.SerialNumber;
                                            DeviceManageMent_NotSupportDevice(this, args);
                                        };
                                    dispatcher.BeginInvoke(priority, action);
                                    TryToCloseReal(deviceID);
                                    return null;
                                }
                                // A completed device removes its composite ID from the cancel
                                // list. IsCanceled matches by substring, but Remove needs the
                                // exact string, so an entry that merely contains the ID stays in
                                // the list.
                                if (IsCanceled(device.CompositeID))
                                {
                                    CanceledList.Remove(device.CompositeID);
                                }
                            }
                            else
                            {
                                // DeviceNotReady is raised only when no PCSync connection is still
                                // loading its profile. While such a load is pending, the event is
                                // held back.
                                bool existPCSyncConnection = false;
                                foreach (var deviceconnection in device.DeviceConnectionList)
                                {
                                    if (deviceconnection.ConnectionMode == ConnectionMode.PCSync && !deviceconnection.IsProfileLoadComplete)
                                    {
                                        existPCSyncConnection = true;
                                        break;
                                    }
                                }
                                if (existPCSyncConnection == false)
                                {
                                    Trace.WriteLine("DeviceManagementErrorCode.DeviceNotReady");
                                    DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceNotReady, "DeviceManageMent DeviceNotReady");
                                    ConnectionEvent(device, args);
                                }
                            }
                        }
                        // The device is returned even while it is still waiting.
                        // DeviceManageMent_Connected raises nothing for composite devices, because
                        // their events come from this method and from CompositeDeviceCompleted.
                        return device;
                    }
                    else
                    {  // Main connection of a device which already exists is received.
                        // A main connection for a device that already exists: it is attached to
                        // the parent found by composite ID, and the same completeness,
                        // not-supported and cancel checks follow. If no parent is found, the
                        // result is null.
                        Device device = null;

                        string compositeID = GetCompositeID(deviceID);
                        if (compositeID != null)
                        {
                            device = GetParentDevice(deviceID);
                            if (device != null)
                            {
                                device.AddChildConnectionEx(deviceID, true, CompositeInfo.MainConnection);

                                if (device.CheckCompleteConnect() == true)
                                {
                                    if (device.CheckNotSupportMode() == true)
                                    {
                                        device.IsWaiting = false;
                                        device.IsNotSupportMode = true;

                                        _deviceList.Remove(device);
                                        _deviceNotSupportModeList.Add(device);

                                        Trace.WriteLine("[DEVICE_EVENT_PREOPENED]DeviceManagementErrorCode.Connected - NotSupported Mode");
                                        DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.NotSupportMode, "DeviceManageMent Instance Connected");
                                        ConnectionEvent(device, args);

                                        return null;
                                    }


                                    bool allConnected = CompositeDeviceCompleted(device);
                                    if (allConnected)
                                    {
                                        // The event is raised with device ID 0 and the UID as the instance id.
                                        if (device.IsBluetoothMode && device.IsNotSupportDevice)
                                        {
                                            // Unlike the first-main path, this path calls the
                                            // NotSupportDevice handler synchronously, with ID 0
                                            // and the device UID as instance ID, and it does not
                                            // close the connection.
                                            DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(0, "");
                                            args.instance_id = device.UID;

                                            DeviceManageMent_NotSupportDevice(this, args);
                                            return null;
                                        }
                                        if (IsCanceled(device.CompositeID))
                                        {
                                            CanceledList.Remove(device.CompositeID);
                                        }
                                    }

                                    else
                                    {
                                        bool existPCSyncConnection = false;
                                        foreach (var deviceconnection in device.DeviceConnectionList)
                                        {
                                            if (deviceconnection.ConnectionMode == ConnectionMode.PCSync && !deviceconnection.IsProfileLoadComplete)
                                            {
                                                existPCSyncConnection = true;
                                                break;
                                            }
                                        }
                                        if (existPCSyncConnection == false)
                                        {
                                            Trace.WriteLine("DeviceManagementErrorCode.DeviceNotReady");
                                            DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceNotReady, "DeviceManageMent DeviceNotReady");
                                            ConnectionEvent(device, args);
                                        }
                                    }
                                }
                            }
                        }
                        return device;
                    }
                }
                else
                {  // Sub device is received.
                    // A sub connection with no parent yet becomes its own waiting Device. No
                    // completeness check is done here; that happens when a later connection of the
                    // same composite device arrives.
                    if (CheckParentDevice(deviceID) == false)
                    {
                        Device device = new Device(deviceID);
                        device.IsWaiting = true;
                        device._parent = this;
                        _deviceList.Add(device);
                        device.AddChildConnectionEx(deviceID, false, CompositeInfo.SubConnection);
                        device.IsCompositeDevice = true;
                        device.IsKookpan = IsKookpan(deviceID);
                        return device;
                    }
                    else
                    {
                        Device device = null;

                        string compositeID = GetCompositeID(deviceID);
                        if (compositeID != null)
                        {
                            device = GetParentDevice(deviceID);
                            if (device != null)
                            {
                                // A sub connection that joins an existing parent goes through the
                                // completeness check but has no not-supported-mode or Bluetooth
                                // check.
                                device.AddChildConnectionEx(deviceID, false, CompositeInfo.SubConnection);

                                if (device.CheckCompleteConnect() == true)
                                {
                                    bool allConnected = CompositeDeviceCompleted(device);
                                    if (allConnected)
                                    {
                                        if (IsCanceled(device.CompositeID))
                                        {
                                            CanceledList.Remove(device.CompositeID);
                                        }
                                    }
                                    else
                                    {
                                        bool existPCSyncConnection = false;
                                        foreach (var deviceconnection in device.DeviceConnectionList)
                                        {
                                            if (deviceconnection.ConnectionMode == ConnectionMode.PCSync && !deviceconnection.IsProfileLoadComplete)
                                            {
                                                existPCSyncConnection = true;
                                                break;
                                            }
                                        }
                                        if (existPCSyncConnection == false)
                                        {
                                            Trace.WriteLine("DeviceManagementErrorCode.DeviceNotReady");
                                            DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceNotReady, "DeviceManageMent DeviceNotReady");
                                            ConnectionEvent(device, args);
                                        }
                                    }
                                }
                                else if (device.IsAddableDevice())
                                {
                                    DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.AddExternalMemory, "DeviceManageMent Add ExternalMem");
                                    ConnectionEvent(device, args);
                                }
                            }
                        }
                        return device;
                    }
                }
            }
            else
            { //not composite

                // Non-composite IDs are classified once, up front, by their registry values. The
                // first matching branch among modem, MMDA, Symbian, Windows Mobile and MP3 decides
                // the handling, and the last branch covers everything else.
                bool isMMDA = IsKookpanMMDA(deviceID);
                bool isModem = IsKookpanModem(deviceID);
                bool isSymbian = IsSymbianMode(deviceID);
                bool isWindowsMobile = IsWindowsMobile(deviceID);
                bool isMP3 = IsMP3(deviceID);

                IDeviceConnection targetDeviceConnection = null;
                // The device is looked up in this order: an existing connection with this ID (a
                // retried connection), then a device that shares the composite ID, then a new
                // Device. A new Device is added to _deviceList before classification.
                Device device = GetDeviceFromID(deviceID, ref targetDeviceConnection);
                // retryied connection 
                if (device == null)
                {
                    device = GetParentDevice(deviceID);
                }
                // newly connection 
                if (device == null)
                {
                    device = new Device(deviceID);
                    device.IsKookpan = IsKookpan(deviceID);
                    _deviceList.Add(device);
                }

                // Modem IDs are opened directly. They skip volume handling and
                // SetAMGRichInfomation.
                if (isModem)
                {
                    device._parent = this;
                    device.IsKookpanModem = true;
                    device.IsCompositeDevice = false;
                    device.Opened(deviceID);
                    return device;
                }
                // Each non-empty drive value adds one volume connection: the system drive in
                // PrivacyLock mode, the internal drive in MTP mode only if it differs from the
                // system drive, and the external drive in MTP mode. Example: system "E:", internal
                // "E:", external "F:" gives a System and an External connection.
                if (isMMDA)
                {
                    string externalMemory = GetExternalMemoryDrive(deviceID);
                    string internalMemory = GetInternalMemoryDrive(deviceID);
                    string systemMemory = GetSystemMemoryDrive(deviceID);
                    if (systemMemory != "")
                    {
                        device._parent = this;
                        device.IsCompositeVolume = true;
                        device.AddChildConnectionForVolume(deviceID, CompositeInfo.VolumConnection, ConnectionMode.PrivacyLock, VolumeInfo.System);
                    }
                    if (internalMemory != "" && systemMemory != internalMemory)
                    {
                        device.AddChildConnectionForVolume(deviceID, CompositeInfo.VolumConnection, ConnectionMode.MTP, VolumeInfo.Internal);
                    }
                    if (externalMemory != "")
                    {
                        device.AddChildConnectionForVolume(deviceID, CompositeInfo.VolumConnection, ConnectionMode.MTP, VolumeInfo.External);
                    }
                }
                else if (isSymbian)
                {
                    // A second Symbian connection of an already listed model is refused with null.
                    // Up to three volume connections are added, all in SYMBIAN_S60 mode. Here the
                    // internal drive is not compared with the system drive.
                    bool existedSameSymbianModel = ExistSameModelSymbianConnection(deviceID);
                    if (existedSameSymbianModel == true)
                    {
                        return null;
                    }
                    string externalMemory = GetExternalMemoryDrive(deviceID);
                    string internalMemory = GetInternalMemoryDrive(deviceID);
                    string systemMemory = GetSystemMemoryDrive(deviceID);

                    if (systemMemory != "")
                    {
                        device._parent = this;
                        device.IsCompositeVolume = true;
                        device.AddChildConnectionForVolume(deviceID, CompositeInfo.VolumConnection, ConnectionMode.SYMBIAN_S60, VolumeInfo.System);
                    }
                    if (internalMemory != "")
                    {
                        device.AddChildConnectionForVolume(deviceID, CompositeInfo.VolumConnection, ConnectionMode.SYMBIAN_S60, VolumeInfo.Internal);
                    }
                    if (externalMemory != "")
                    {
                        device.AddChildConnectionForVolume(deviceID, CompositeInfo.VolumConnection, ConnectionMode.SYMBIAN_S60, VolumeInfo.External);
                    }
                }
                else if (isWindowsMobile)
                {
                    // The first index becomes the System volume and every further index an
                    // External volume. Example: a StorageCount of 3 gives System, External,
                    // External, and a count of 0 adds nothing.
                    int driveCount = GetWMDriveCount(deviceID);
                    for (int count = 0; count < driveCount; count++)
                    {
                        if (count == 0)
                        {
                            device._parent = this;
                            device.IsCompositeVolume = true;
                            device.AddChildConnectionForVolume(deviceID, CompositeInfo.VolumConnection, ConnectionMode.WINDOWS_MOBILE, VolumeInfo.System);
                        }
                        else
                        {
                            device.AddChildConnectionForVolume(deviceID, CompositeInfo.VolumConnection, ConnectionMode.WINDOWS_MOBILE, VolumeInfo.External);
                        }
                    }
                }
                else if (isMP3)
                {
                    // If a listed device shares this ID's USB hardware ID (compared
                    // case-insensitively), the ID is opened on that device, which is returned;
                    // otherwise it is opened on its own Device. Both IsUMS branches open the same
                    // way.
                    device._parent = this;
                    Device parentDevice = GetBrotherConnectionForNormalDevice(deviceID);
                    if (parentDevice == null)
                    {
                        if (IsUMS(deviceID))
                            device.Opened(deviceID);
                        else
                        {
                            device.Opened(deviceID);
                        }
                    }
                    else
                    {
                        device.IsCompositeVolume = true;
                        parentDevice.Opened(deviceID);
                        SetAMGRichInfomation(device);
                        return parentDevice;
                    }
                }
                else
                {
                    // Same sibling lookup as for MP3. For a non-UMS ID that has a sibling, the
                    // sibling is also marked non-composite and no longer waiting before it is
                    // returned.
                    device._parent = this;
                    Device parentDevice = GetBrotherConnectionForNormalDevice(deviceID);

                    if (IsUMS(deviceID))
                    {
                        if (parentDevice == null)
                        {
                            device.Opened(deviceID);
                        }
                        else
                        {
                            parentDevice.Opened(deviceID);
                            return parentDevice;
                        }
                    }
                    else
                    {
                        if (parentDevice == null)
                            device.Opened(deviceID);
                        else
                        {
                            parentDevice.IsCompositeDevice = false;
                            parentDevice.Opened(deviceID);
                            parentDevice.IsWaiting = false;
                            return parentDevice;
                        }
                    }
                }
                // Only the paths that fall through reach this point. The sibling, modem and
                // Symbian-reject returns above skip it, except for the MP3 sibling path, which
                // calls it itself.
                SetAMGRichInfomation(device);
                return device;
            }
        }
        private bool ExistUMSDrive(int did)
        {
            // Defaults to true. Only when a DRIVE value exists is the drive checked, and its
            // IsReady status becomes the result.
            bool ret = true;
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string drive = (string)Microsoft.Win32.Registry.GetValue(path, "DRIVE", "");
            if (drive != "")
            {
                DriveInfo driveInfo = new DriveInfo(drive);
                bool isReady = driveInfo.IsReady;
                ret = isReady;
            }
            return ret;
        }
        private bool IsUMS(int did)
        {
            bool ret = false;

            // Exact match on CONNECTIONTYPE "UMS"; an absent value gives false.
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string connectionType = (string)Microsoft.Win32.Registry.GetValue(path, "CONNECTIONTYPE", "");

            if (connectionType == "UMS")
            {
                ret = true;
            }

            return ret;
        }

        private Device GetBrotherConnectionForNormalDevice(int did)
        {
            Device brotherDevice = null;

            // Upper-cases both sides, so the match ignores case. The first device in _deviceList
            // whose CompositeID equals this ID's USB hardware ID is returned, or null if there is
            // none.
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string sDevice = (string)Microsoft.Win32.Registry.GetValue(path, "USBHARDWAREID", "");
            sDevice = sDevice.ToUpper();

            foreach (Device dev in _deviceList)
            {
                string upperComposit = dev.CompositeID.ToUpper();

                if (sDevice == upperComposit)
                {
                    brotherDevice = dev;
                    break;
                }
            }
            return brotherDevice;
        }
        private void SetAMGRichInfomation(IDevice device)
        {
            // Only the first connection's TypeOfDevice counts. For the four listed types the
            // device-authentication registry flag is set to true. This method never sets the flag
            // to false, and an empty connection list leaves it untouched.
            if (device == null)
                return;

            if (device.DeviceConnectionList.Count == 0)
                return;

            if (device.DeviceConnectionList[0].TypeOfDevice == ConnectedDeviceType.Normal ||
                device.DeviceConnectionList[0].TypeOfDevice == ConnectedDeviceType.Hub ||
                device.DeviceConnectionList[0].TypeOfDevice == ConnectedDeviceType.HubPhone ||
                device.DeviceConnectionList[0].TypeOfDevice == ConnectedDeviceType.CompositeNormal)
            {
                CalleVex.Common.Util.RegistryManager.SetDeviceAuthentication(true);
            }
        }


        /// <summary>
        /// It is supporting one device which is two process.
        /// Sometimes deviceconnection means not composite device..
        /// Remove skeleton device
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="isPhysically"></param>
        public void Disconnect(int deviceID, bool isPhysically)//하드웨어 아이디를 비교하여 발견되면 DeviceConnection 을 날려버림. 
        {
            try
            {
                // After RemoveDeviceItem, any device left with no connections is dropped. The loop
                // runs backward so that RemoveAt does not shift entries that have not been checked
                // yet.
                RemoveDeviceItem(deviceID, isPhysically);
                // remove empty device which have no connection.
                for (int i = _deviceList.Count - 1; i >= 0; i--)
                {
                    if (_deviceList[i].DeviceConnectionList.Count == 0)
                    {
                        _deviceList.RemoveAt(i);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }
        }
        /// <summary>
        /// DisableDrive function in other word, check device is compatible with install-iso or
        /// it has normal state.
        /// such as bad-logical sector.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        public bool DisableDrive(uint did)
        {
            // Only a core result of exactly 1 maps to false; any other value, such as 0 or -1,
            // returns true. EnableDrive uses the same mapping.
            bool ret = true;
            int res = _deviceManagerNPSCore.DisableDrive(did);
            if (res == 1)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// CheckIdle function in other word, check phone is in idle?, not in Call or SMS 
        /// </summary>
        /// <param name="did"></param>
        public bool CheckIdle(uint did)
        {
            bool ret = false;
            IDeviceConnection targetDeviceConnection = null;
            // Queries each PCSync connection of the owning device in turn. A result of 0 returns
            // true. A result of 1 raises DeviceNotReady, with GetParentDevice of the ID as sender,
            // and stops. Any other result moves on to the next PCSync connection and leaves the
            // result false.
            Device device = GetDeviceFromID((int)did, ref targetDeviceConnection);

            foreach (var deviceConnection in device.DeviceConnectionList)
            {
                if (deviceConnection.ConnectionMode == ConnectionMode.PCSync)
                {
                    int res = _deviceManagerNPSCore.CheckIdle((uint)deviceConnection.DeviceConnectionID);
                    if (res == 0)
                    {
                        ret = true;
                        break;
                    }
                    else if (res == 1)
                    {
                        DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceNotReady, "DeviceManageMent DeviceNotReady");
                        ConnectionEvent(GetParentDevice((int)did), args);
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Phone not in downloadmode Or doing other tasks.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        public bool CheckReady(uint did)
        {
            bool ret = false;
            IDeviceConnection targetDeviceConnection = null;
            // Like CheckIdle, but only a result of 0 counts and no event is raised. A device
            // without a ready PCSync connection gives false.
            Device device = GetDeviceFromID((int)did, ref targetDeviceConnection);

            foreach (var deviceConnection in device.DeviceConnectionList)
            {
                if (deviceConnection.ConnectionMode == ConnectionMode.PCSync)
                {
                    int res = _deviceManagerNPSCore.CheckReady((uint)deviceConnection.DeviceConnectionID);
                    if (res == 0)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }



        /// <summary>
        /// Composit device is main instance, finally completed.
        /// We can receive that event by internal logic in ourselves.
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private bool CompositeDeviceCompleted(IDevice device)
        {
            // Finishes a composite device once all its connections have arrived. It clears the
            // waiting state, refreshes lock states, authenticates where needed, loads profiles and
            // raises either Connected or DeviceLocked. A false result means the device is not idle
            // or ready, or a PCSync profile is still incomplete, and then no event is raised here.
            bool ret = true;
            // Waiting is cleared first, so even a false result leaves the device non-waiting, and
            // DeviceManageMent_Disconnected will then go through its full disconnect path.
            device.IsWaiting = false;

            SetAMGRichInfomation(device);

            bool bFindMtp = false;
            LockInfo conLockInfo = LockInfo.Unlocked;
            foreach (var con in device.DeviceConnectionList)
            {
                if (con.ConnectionMode == ConnectionMode.MTP)
                {
                    bFindMtp = true;
                }

                if (con.CompositeInfo == CompositeInfo.MainConnection)
                {
                    // For the main connection, a null DCAProgID becomes "" before upper-casing. If
                    // the value contains "DU", the connection is in PCSync mode and this is not
                    // the firmware-update process, the device must report idle (0) and then ready
                    // (0). Otherwise ret is false. CheckReady is called only when the device is
                    // idle.
                    string dcaProg = (con.GetModelDBProperty("DCAProgID") ?? "").ToUpper();

                    if (dcaProg.Contains("DU") && con.ConnectionMode == ConnectionMode.PCSync && ExecuteByFirmwareUpdate() == false)
                    {
                        bool bIdle = false, bReady = false;
                        int nRes = 1;
                        nRes = _deviceManagerNPSCore.CheckIdle((uint)con.DeviceConnectionID);
                        if (nRes == 0) //idle
                        {
                            bIdle = true;

                            int nRes2 = 1;
                            nRes2 = _deviceManagerNPSCore.CheckReady((uint)con.DeviceConnectionID);
                            if (nRes2 == 0) //ready
                            {
                                bReady = true;
                            }
                        }

                        if (bIdle && bReady != false)
                        {
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                }

                // The lock state is refreshed for every connection before the profile work below
                // reads ConnectionLock and PrivacyLock.
                if (con.ConnectionMode == ConnectionMode.PrivacyLock)
                {
                    con.SetDevicePrivacyLockState();
                }
                else if (con.ConnectionMode == ConnectionMode.PCSync)
                {
                    con.SetDeviceConnectionLockState();
                }

                // Connections with an empty model name, and every connection in the
                // firmware-update process, skip authentication, profile loading and the OBEX
                // switch.
                if (con.ModelName != "")
                {
                    bool bFUS = ExecuteByFirmwareUpdate();
                    if (bFUS == false)
                    {
                        if (ret)
                        {
                            // conLockInfo takes the device's connection lock and falls back to its
                            // privacy lock when the connection lock is unlocked. It later decides
                            // whether EnableDrive is skipped.
                            if (con.ConnectionMode == ConnectionMode.PCSync)
                            {
                                conLockInfo = con.Parent.ConnectionLock;
                                if (conLockInfo == LockInfo.Unlocked)
                                {
                                    conLockInfo = con.Parent.PrivacyLock;
                                }
                            }


                            // A Certified connection lock or a privacy lock of UnlockedByWidget
                            // triggers AuthenticationEx, which may block in CheckDevAuth and
                            // raises DeviceAuth and DeviceUnlocked when it goes through Certify.
                            if (con.ConnectionMode == ConnectionMode.PCSync)
                            {
                                if (con.Parent.ConnectionLock == LockInfo.Certified  // very strange code because
                                    || con.Parent.PrivacyLock == LockInfo.UnlockedByWidget)// enum typed has many values..... Black or White ....
                                {
                                    AuthenticationEx(con);
                                }
                            }
                            // The profile is set for every named connection while ret holds. Under
                            // the same two lock states, an incomplete PCSync profile breaks out of
                            // the loop with false, and the remaining connections then get neither
                            // a lock refresh nor a profile.
                            con.SetDeviceProfile();
                            if (con.ConnectionMode == ConnectionMode.PCSync)
                            {
                                if (con.Parent.ConnectionLock == LockInfo.Certified  // very strange code because
                                    || con.Parent.PrivacyLock == LockInfo.UnlockedByWidget)// enum typed has many values..... Black or White ....
                                {
                                    if (con.IsProfileLoadComplete == false)
                                    {
                                        ret = false;
                                        break;
                                    }
                                }
                            }
                        }
                        // This runs even when ret is already false. A PCSync connection whose
                        // upper-cased DCAProgID contains "OBEX" is switched to OBEX phone mode.
                        string dcaProgId = con.GetModelDBProperty("DCAProgID");
                        if (dcaProgId != null && con.ConnectionMode == ConnectionMode.PCSync)
                        {
                            dcaProgId = dcaProgId.ToUpper();
                            if (dcaProgId.Contains("OBEX"))
                            {
                                con.SetPhoneMode(TargetMode.OBEX);
                            }
                        }

                    }
                }
            }

            // If any connection was in MTP mode, the wrapper assigns drive letters for the whole
            // device in one call, after the loop.
            if (bFindMtp)
            {
                _deviceManagerNPSCore.SetDriveLetter(device);
            }
            if (ret)
            {
                // Only reached when everything so far succeeded, a lock is Encrypted and the
                // device's IsKiesMode flag is set. The device's own certified key is tried first.
                if (device.ConnectionLock == LockInfo.Encrypted || device.PrivacyLock == LockInfo.Encrypted)
                {
                    if (device.IsKiesMode)
                    {
                        string certkey = device.GetCertifiedKey();
                        if (certkey == null || certkey == "")
                        {
                            // With no key on the device, the CERTKEY registry value of the first
                            // PCSync connection is used. If it exists, confirmation runs
                            // asynchronously and true returns at once, and the Connected or
                            // DeviceLocked event later comes from _actionCertKeyResultHadler
                            // through SendConnectionEvent.
                            IDeviceConnection deviceConnection = null;

                            foreach (var devcon in device.DeviceConnectionList)
                            {
                                if (devcon.ConnectionMode == ConnectionMode.PCSync)
                                {
                                    deviceConnection = devcon;
                                    break;
                                }
                            }
                            certkey = IsExistCertKey(deviceConnection);
                            if (certkey != null && certkey != "")
                            {
                                CheckCertifiedKey(deviceConnection, certkey);
                                return ret;
                            }
                        }
                        // An accepted key unlocks both locks and loads profiles for the non-PCSync
                        // connections; the PCSync profiles were already loaded in the loop.
                        if (device.CheckCertifiedKey(certkey) == true)
                        {
                            device.ConnectionLock = LockInfo.Unlocked;
                            device.PrivacyLock = LockInfo.Unlocked;
                            foreach (IDeviceConnection con in device.DeviceConnectionList)
                            {
                                if (con.ConnectionMode != ConnectionMode.PCSync)
                                {
                                    con.SetDeviceProfile();
                                }
                            }
                        }
                        else
                        {
                            if (device.ConnectionLock == LockInfo.Encrypted)
                            {
                                // A rejected key with an Encrypted connection lock reads property
                                // index 50 of the first connection's "Device" profile. If it
                                // contains "true" (ignoring case), IsSupportPatternLock is set.
                                ProfileAccessor accessor = new ProfileAccessor(device.DeviceConnectionList[0]);
                                IDeviceProfile profile = accessor.GetDeviceProfile("Device");
                                string _SupportPatternLockDevice = profile.GetPropertyValue(50);
                                if (_SupportPatternLockDevice != null && _SupportPatternLockDevice.ToLower().Contains("true"))
                                {
                                    device.IsSupportPatternLock = true;
                                }
                            }
                        }
                    }
                }
            }

            // An Encrypted connection lock ends with DeviceLocked. Otherwise, unless conLockInfo
            // is Certified, UnlockedByWidget or UnlockedByKies, devices that need it get
            // EnableDrive through a privacy lock on their first PCSync connection, and Connected
            // follows.
            if (ret)
            {
                if (device.ConnectionLock == LockInfo.Encrypted)
                {
                    DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceLocked, "DeviceManageMent Instance Locked");
                    ConnectionEvent(device, args);
                }
                else
                {
                    if (device.IsNeedEnableDrive == true
                        && conLockInfo != LockInfo.Certified // very strange code because
                        && conLockInfo != LockInfo.UnlockedByWidget // enum typed has many values.....
                        && conLockInfo != LockInfo.UnlockedByKies)
                    {
                        foreach (var conn in device.DeviceConnectionList)
                        {
                            if (conn.ConnectionMode == ConnectionMode.PCSync)
                            {
                                IDeviceDataService dataService = ServiceManager.Resolve<IDeviceDataService>();
                                _privacyLock = dataService.PrivacyLock(conn);
                                // The privacy lock is used synchronously here: Init, EnableDrive,
                                // DeInit, in that order, on the first PCSync connection only.
                                _privacyLock.Init(conn);
                                _privacyLock.EnableDrive();
                                _privacyLock.DeInit();
                                break;
                            }
                        }
                    }
                    // The connection lock is forced to Unlocked before Connected is raised,
                    // whatever non-Encrypted value it held, Certified included.
                    device.ConnectionLock = LockInfo.Unlocked;

                    ConnectedEvent(device);
                }
            }
            return ret;
        }
        private void AuthenticationEx(IDeviceConnection con)
        {
            // Only PCSync connections are authenticated. With no stored key, or with a stored key
            // that the core rejects (any result other than 0), Certify runs. A core result of 0
            // unlocks the connection lock directly.
            if (con.ConnectionMode != ConnectionMode.PCSync)
            {
                return;
            }
            IDevice dev = con.Parent;
            string certkey = dev.GetCertifiedKey();
            if (certkey == null || certkey == "")
            {
                Certify(con);
                return;
            }
            int requestRes = 0;
            requestRes = CheckCertifiedKey((uint)con.DeviceConnectionID, certkey);
            if (requestRes == 0)
            {
                dev.ConnectionLock = LockInfo.Unlocked;
                return;
            }
            Certify(con);
        }
        private void Certify(IDeviceConnection con)
        {
            // DeviceAuth is raised first, so subscribers hear about the authentication before
            // CheckDevAuth blocks. A result of 0 stores a freshly requested key as CERTKEY and
            // unlocks; a result of 1 closes the connection through TryToCloseReal. DeviceUnlocked
            // is raised in both cases.
            IDevice dev = con.Parent;
            DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceAuth, "DeviceManageMent Instance DeviceLocked");
            ConnectionEvent(dev, args);

            int requestRes = 0;
            requestRes = CheckDevAuth((uint)con.DeviceConnectionID);
            if (requestRes == 0)
            {
                string certifiedKey = RequstCertifiedKey((uint)con.DeviceConnectionID);
                con.SetDeviceDBProperty("CERTKEY", certifiedKey);
                dev.ConnectionLock = LockInfo.Unlocked;

            }
            else if (requestRes == 1)
            {
                TryToCloseReal(con.DeviceConnectionID);
            }
            args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceUnlocked, "DeviceManageMent Instance DeviceUnlocked");
            ConnectionEvent(dev, args);
        }
        private void SendConnectionEvent(bool isLock, IDeviceConnection con)
        {
            // A null connection does nothing. For a locked result, the pattern-lock support flag
            // is read from property index 50 of the first connection's "Device" profile before
            // DeviceLocked is raised.
            if (con == null)
            {
                return;
            }
            if (isLock == true)
            {
                ProfileAccessor accessor = new ProfileAccessor(con.Parent.DeviceConnectionList[0]);
                IDeviceProfile profile = accessor.GetDeviceProfile("Device");
                string _SupportPatternLockDevice = profile.GetPropertyValue(50);
                if (_SupportPatternLockDevice != null && _SupportPatternLockDevice.ToLower().Contains("true"))
                {
                    con.Parent.IsSupportPatternLock = true;
                }
                DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceLocked, "DeviceManageMent Instance Locked");
                ConnectionEvent(con.Parent, args);
                return;
            }
            // For an unlocked result, the connection lock is cleared, the non-PCSync profiles are
            // loaded, and then Connected is raised through ConnectedEvent.
            con.Parent.ConnectionLock = LockInfo.Unlocked;

            foreach (var deviceCon in con.Parent.DeviceConnectionList)
            {
                if (deviceCon.ConnectionMode != ConnectionMode.PCSync)
                {
                    deviceCon.SetDeviceProfile();
                }
            }

            ConnectedEvent(con.Parent);
        }
        private void CheckCertifiedKey(IDeviceConnection con, string certkey)
        {
            // The connection and privacy lock are stored in fields because the result arrives
            // later, through _actionCertKeyResultHadler. The handler is attached before
            // ConfirmCertKey, so a result that is reported immediately is still received.
            _currentActionConnection = con;
            IDeviceDataService dataService = ServiceManager.Resolve<IDeviceDataService>();
            _privacyLock = dataService.PrivacyLock(con);
            _privacyLock.Init(con);
            _actionConfirmResultHandler += new ActionResultHandler(_actionCertKeyResultHadler);
            _privacyLock.ConfirmCertKey(certkey, _actionConfirmResultHandler);
        }

        private string IsExistCertKey(IDeviceConnection con)
        {
            // Despite its name, this method returns the key string itself. When the CERTKEY value
            // name is absent, it returns "" through the default.
            string path = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", con.DeviceConnectionID);
            string certkey = (string)Microsoft.Win32.Registry.GetValue(path, "CERTKEY", "");
            return certkey;
        }

        private void _actionCertKeyResultHadler(bool isEnd)
        {
            // The result is marshalled to the dispatcher at ContextIdle priority. The fields are
            // therefore read when the queued work runs, not when the result arrived.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                // Delegate removal compares target and method, so this new delegate instance
                // removes the copy that CheckCertifiedKey added.
                _actionConfirmResultHandler -= new ActionResultHandler(_actionCertKeyResultHadler);  // we need remove handler to resolve memory leak.
                // isEnd true means the key was accepted and leads to the unlocked path; false
                // leads to the locked path. Both then de-initialise the privacy lock and clear the
                // tracked connection.
                if (isEnd == true)
                {
                    SendConnectionEvent(false, _currentActionConnection);
                }
                else
                {
                    SendConnectionEvent(true, _currentActionConnection);
                }
                _privacyLock.DeInit();
                _currentActionConnection = null;
            }));
        }
        public bool ExecuteByFirmwareUpdate()
        {
            // True when the AppDomain friendly name contains "FirmwareUpdate".
            // CompositeDeviceCompleted uses it to skip the idle checks, authentication and profile
            // work inside the firmware-update process.
            bool ret = false;
            string curApp = System.AppDomain.CurrentDomain.FriendlyName;
            if (curApp.Contains("FirmwareUpdate") == true)
                ret = true;
            return ret;
        }
        /// <summary>
        /// EnableDrive function
        /// Because of some device has bad logical sector.
        /// So we have to ask to enable the drive to other applications.
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        public bool EnableDrive(uint did)
        {
            // Only a core result of 1 maps to false; every other value returns true.
            bool ret = true;

            int res = _deviceManagerNPSCore.EnableDrive(did);
            if (res == 1)
            {
                ret = false;
            }
            return ret;
        }

        public void UpdateLockInfo(uint did)
        {
            // These three update calls forward the ID, and for profiles the option flag, to the
            // core unchanged.
            _deviceManagerNPSCore.UpdateLockInfo(did);
        }
        public void UpdateDeviceProfile(uint did, bool optUpdate)
        {
            _deviceManagerNPSCore.UpdateDeviceProfile(did, optUpdate);
        }

        public void UpdatePhoneInfo(uint did)
        {
            _deviceManagerNPSCore.UpdatePhoneInfo(did);
        }

        private void RemoveDeviceItem(int deviceID, bool isPhysically)
        {
            try
            {
                // The device list and each connection list are walked backward, so removing a
                // device does not shift entries that are still to be visited.
                OBRARENLogger.Log(string.Format("deviceID({0}), isPhysically({1})", deviceID, isPhysically));
                int cntDeviceList = _deviceList.Count - 1;
                for (int inxDeviceList = cntDeviceList; inxDeviceList >= 0; inxDeviceList--)
                {
                    Device dev = _deviceList[inxDeviceList] as Device;
                    int cntDeviceConnectionList = dev.DeviceConnectionList.Count - 1;

                    for (int inxDeviceConnectionList = cntDeviceConnectionList; inxDeviceConnectionList >= 0; inxDeviceConnectionList--)
                    {
                        IDeviceConnection dev_conn = dev.DeviceConnectionList[inxDeviceConnectionList];

                        // The breaks below leave only the connection loop, so other devices that
                        // hold the same ID are processed as well.
                        if (deviceID == dev_conn.DeviceConnectionID)
                        {
                            // ClosePhysically is set before any removal, so Closed and Sweep see
                            // it.
                            if (isPhysically)
                            {
                                dev_conn.ClosePhysically = true;
                            }

                            // A device that is not working is closed, swept and removed. The core
                            // is asked to close the ID unless the disconnect came from
                            // NoPhysicalLinked. A working device is removed only when its
                            // disconnect came from NoPhysicalLinked, and in that case the core
                            // close is always requested.
                            if (dev_conn.Parent.IsWorking == false)
                            {
                                dev.Closed(deviceID);
                                dev.Sweep();
                                _deviceList.Remove(dev);

                                if (dev_conn.Parent.DisconnectVia != DisconnectionOrigin.NoPhysicalLinked)
                                {
                                    _deviceManagerNPSCore.TryToClose((uint)dev_conn.DeviceConnectionID);
                                }
                            }
                            else
                            {
                                if (dev_conn.Parent.DisconnectVia == DisconnectionOrigin.NoPhysicalLinked)
                                {
                                    dev.Closed(deviceID);
                                    dev.Sweep();
                                    _deviceList.Remove(dev);
                                    _deviceManagerNPSCore.TryToClose((uint)dev_conn.DeviceConnectionID);
                                }
                            }

                            // A physical removal stops here without an event. A logical removal
                            // raises DisconnectedLogically with the device as sender, even when
                            // the device stayed in the list.
                            if (isPhysically)
                            {
                                break;
                            }
                            DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DisconnectedLogically, "");
                            if (dev == null)
                                break;
                            ConnectionEvent(dev, args); 
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }
        }

        private void RemoveNotSupportModeDeviceItem(int deviceID, bool isPhysically)
        {
            try
            {
                // The same removal rules as RemoveDeviceItem, applied to
                // _deviceNotSupportModeList.
                OBRARENLogger.Log(string.Format("deviceID({0}), isPhysically({1})", deviceID, isPhysically));
                int cntDeviceList = _deviceNotSupportModeList.Count - 1;
                for (int inxDeviceList = cntDeviceList; inxDeviceList >= 0; inxDeviceList--)
                {
                    Device dev = _deviceNotSupportModeList[inxDeviceList] as Device;
                    int cntDeviceConnectionList = dev.DeviceConnectionList.Count - 1;

                    for (int inxDeviceConnectionList = cntDeviceConnectionList; inxDeviceConnectionList >= 0; inxDeviceConnectionList--)
                    {
                        IDeviceConnection dev_conn = dev.DeviceConnectionList[inxDeviceConnectionList];

                        if (deviceID == dev_conn.DeviceConnectionID)
                        {
                            if (isPhysically)
                            {
                                dev_conn.ClosePhysically = true;
                            }

                            if (dev_conn.Parent.IsWorking == false)
                            {
                                dev.Closed(deviceID);
                                dev.Sweep();
                                _deviceNotSupportModeList.Remove(dev);

                                if (dev_conn.Parent.DisconnectVia != DisconnectionOrigin.NoPhysicalLinked)
                                {
                                    _deviceManagerNPSCore.TryToClose((uint)dev_conn.DeviceConnectionID);
                                }
                            }
                            else
                            {
                                if (dev_conn.Parent.DisconnectVia == DisconnectionOrigin.NoPhysicalLinked)
                                {
                                    dev.Closed(deviceID);
                                    dev.Sweep();
                                    _deviceNotSupportModeList.Remove(dev);
                                    _deviceManagerNPSCore.TryToClose((uint)dev_conn.DeviceConnectionID);
                                }
                            }

                            if (isPhysically)
                            {
                                break;
                            }
                            DeviceManagementEventArgs args = new DeviceManagementEventArgs(DeviceManagementErrorCode.DisconnectedLogically, "");
                            if (dev == null)
                                break;
                            ConnectionEvent(dev, args);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }
        }
        public void ConnectBySecurityWindow(IDevice device)
        {
            // Raises Connected for a device that the caller already holds, without adding it to
            // any list.
            ConnectedEvent(device);
        }


        #endregion

        #region event callback area from core

        private void DeviceManageMent_Connected(object sender, RoutedEventArgs args)
        {
            // The core message decides the path: "DEVICE_EVENT_PREOPENED" builds or extends a
            // device, "DEVICE_EVENT_FIRMWARE" announces a device for firmware work, and any other
            // message only produces the trace line.
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            string trace = string.Format("[CoreWraper]Device ID:{0:D} , Message:{1}", devArgs.DeviceID, devArgs.Message);
            Trace.WriteLine(trace);

            // The device list is traced before and after the change, so the two snapshots can be
            // compared in the log.
            TraceCurrentDeviceListInformation("DeviceManageMent_Connected : Device Connection before");

            if (devArgs.Message == "DEVICE_EVENT_PREOPENED")
            {
                // CreateDeviceItem has already handled composite devices, including their events,
                // so only non-composite devices are announced below.
                Device device = CreateDeviceItem(devArgs.DeviceID);
                if(device != null)
                {
                    device.IsForeignClassic = IsForeignClassic(device.ModelName);

                    if (!device.IsCompositeDevice)
                    {
                        if (!IsCanceled(device.CompositeID))
                        {
                            string path = AppDomain.CurrentDomain.FriendlyName;
                            // Admitted are every non-phone, every phone with IsKiesMode set, and a
                            // phone without that flag only if it is Kookpan, a Kookpan modem, and
                            // this is the firmware-update process. Every other phone is moved to
                            // the not-supported list.
                            if ((device.IsKiesMode == true && device.IsPhone()) || (device.IsPhone() == false || (device.IsKiesMode == false && device.IsPhone() == true && device.IsKookpan && device.IsKookpanModem && path.Contains("FirmwareUpdate") == true)))
                            {
                                //do normal behavior
                                Trace.WriteLine("[DEVICE_EVENT_PREOPENED]DeviceManagementErrorCode.Connected");
                                ConnectedEvent(device);
                            }
                            else
                            {
                                _deviceList.Remove(device);

                                // If the same composite ID is already in the not-supported list,
                                // the device is only dropped from _deviceList, so no second
                                // NotSupportMode event is raised.
                                if (AlreadyCheckNotSupportDevice(device.CompositeID) == true)
                                {
                                    return;
                                }                              

                                device.IsWaiting = false;
                                device.IsNotSupportMode = true;

                                _deviceNotSupportModeList.Add(device);

                                Trace.WriteLine("[DEVICE_EVENT_PREOPENED]DeviceManagementErrorCode.Connected - NotSupported Mode");
                                DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.NotSupportMode, "DeviceManageMent Instance Connected");
                                ConnectionEvent(device, eventArgs);
                            }
                        }
                        else
                        {
                            // A canceled device removes its entry from the cancel list and raises
                            // nothing, but it stays in _deviceList.
                            CanceledList.Remove(device.CompositeID);
                        }
                    }
                }
                TraceCurrentDeviceListInformation("DeviceManageMent_Connected : Device Connection Complete");
            }
            else if (devArgs.Message == "DEVICE_EVENT_FIRMWARE")
            {

                IDeviceConnection targetDeviceConnection = null;
                // An existing connection is reused before CreateDeviceItem is tried. Only
                // non-composite, non-canceled devices raise ConnectedForFirmware; a canceled one
                // just clears its cancel entry.
                Device device = GetDeviceFromID(devArgs.DeviceID, ref targetDeviceConnection);
                if (device == null)
                {
                    device = CreateDeviceItem(devArgs.DeviceID);
                }

                if (device != null && !device.IsCompositeDevice)
                {
                    if (!IsCanceled(device.CompositeID))
                    {

                        OBRARENLogger.Log("DeviceManagementErrorCode.ConnectedForFirmware");
                        DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.ConnectedForFirmware, "DeviceManageMent Instance Connected");
                        ConnectionEvent(device, eventArgs);
                    }
                    else
                    {
                        CanceledList.Remove(device.CompositeID);
                    }
                }
            }
        }
        private void DeviceManageMent_Disconnected(object sender, RoutedEventArgs args)
        {
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            IDeviceConnection targetDeviceConnection = null;
            // An unknown ID raises DisConnectedEvent with a null sender and the ID in the args,
            // because no device is left to send it.
            Device device = GetDeviceFromID(devArgs.DeviceID, ref targetDeviceConnection);
            if (targetDeviceConnection == null)
            {
                DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.Disconnected, "DeviceManageMent Remove");
                eventArgs.DeviceID = devArgs.DeviceID;
                DisConnectedEvent(null, eventArgs);
                return;
            }

            // An Saec-mode connection of a composite device is removed by itself.
            // RemoveExternalMemory is raised with the connection as sender, and the device stays
            // listed.
            if (targetDeviceConnection.ConnectionMode == ConnectionMode.Saec && targetDeviceConnection.Parent.IsCompositeDevice == true)
            {
                if (targetDeviceConnection != null)
                {
                    DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.RemoveExternalMemory, "DeviceManageMent Remove ExternalMemory");
                    ConnectionEvent(targetDeviceConnection, eventArgs);

                    device.RemoveConnection(targetDeviceConnection);
                }
            }
            else
            {
                if (device == null)
                {
                    return;
                }
                // For composite devices only the main connection triggers teardown; disconnecting
                // a sub connection is ignored.
                if (device.IsCompositeDevice && !IsMainCompositeDevice(devArgs.DeviceID))
                {
                    return;
                }
                // A device that was still waiting is removed silently. Only ConnectionAniEnd is
                // raised, and no Disconnected event.
                if (device.IsWaiting) 
                {
                    RemoveDeviceItem(devArgs.DeviceID, true);
                    DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.ConnectionAniEnd, "DeviceManageMent Instance ConnectionAniEnd");
                    ConnectionEvent(this, eventArgs); 
                    return;
                }
                else
                {
                    // For a connected device, Disconnected is raised before removal, so
                    // subscribers can still look at the device. The cancel entry is then cleared,
                    // the device is removed from both lists (the not-supported list directly,
                    // without Closed or Sweep), and ConnectionAniEnd follows.
                    DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.Disconnected, "DeviceManageMent Instance Disconnected");
                    if (device != null)
                    {
                        eventArgs.DeviceID = devArgs.DeviceID;
                        ConnectionEvent(device, eventArgs);
                    }
                    CanceledList.Remove(device.CompositeID);
                    RemoveDeviceItem(devArgs.DeviceID, true);
                    _deviceNotSupportModeList.Remove(device);
                    eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.ConnectionAniEnd, "DeviceManageMent Instance ConnectionAniEnd");
                    ConnectionEvent(this, eventArgs);
                }
            }

            // Only the Saec path and the connected-device path reach this trace, because the other
            // paths return earlier.
            TraceCurrentDeviceListInformation("DeviceManageMent_Disconnected : Device Disconnection Complete");
        }

        private void DeviceManageMent_Error(object sender, RoutedEventArgs args)
        {
            // The device is looked up only to serve as the sender, so it may be null. The core's
            // message, ID, display name and error code are copied into an Error event.
            // ConnectionAniEnd follows from this instance, as in the other error handlers.
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            IDeviceConnection targetDeviceConnection = null;
            Device device = GetDeviceFromID(devArgs.DeviceID, ref targetDeviceConnection);

            DeviceEventArgsFromCoreWraper corewArgs = args as DeviceEventArgsFromCoreWraper;
            string trace = string.Format("[CoreWraper]Device ID:{0:D} , Message:{1}", corewArgs.DeviceID, corewArgs.Message);
            Trace.WriteLine(trace);
            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.Error, "DeviceManageMent Instance Error");
            eventArgs.EventStringMessage = corewArgs.Message;
            eventArgs.DeviceID = corewArgs.DeviceID;
            eventArgs.ModelDisplayName = corewArgs.DisplayName;
            eventArgs.CoreErrorCode = corewArgs.ErrorCode;
            ConnectionEvent(device, eventArgs);

            eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.ConnectionAniEnd, "DeviceManageMent Instance ConnectionAniEnd");
            ConnectionEvent(this, eventArgs);
        }

        private void DeviceManageMent_UnknownError(object sender, RoutedEventArgs args)
        {
            // Like DeviceManageMent_Error, but the sender is always this instance and no device
            // lookup is made.
            DeviceEventArgsFromCoreWraper corewArgs = args as DeviceEventArgsFromCoreWraper;
            string trace = string.Format("[CoreWraper]Device ID:{0:D} , Message:{1}", corewArgs.DeviceID, corewArgs.Message);
            Trace.WriteLine(trace);

            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.UnknownError, "DeviceManageMent Instance Unknown Error");
            eventArgs.EventStringMessage = corewArgs.Message;
            eventArgs.DeviceID = corewArgs.DeviceID;
            eventArgs.ModelDisplayName = corewArgs.DisplayName;
            eventArgs.CoreErrorCode = corewArgs.ErrorCode;

            ConnectionEvent(this, eventArgs);

            eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.ConnectionAniEnd, "DeviceManageMent Instance ConnectionAniEnd");
            ConnectionEvent(this, eventArgs);
        }

        private void DeviceManageMent_NoSIMError(object sender, RoutedEventArgs args)
        {
            // NoSIMError carries no ID or message from the core; only the code is forwarded,
            // followed by ConnectionAniEnd.
            DeviceEventArgsFromCoreWraper corewArgs = args as DeviceEventArgsFromCoreWraper;
            string trace = string.Format("[CoreWraper]Device ID:{0:D} , Message:{1}", corewArgs.DeviceID, corewArgs.Message);
            Trace.WriteLine(trace);
            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.NoSIMError, "DeviceManageMent Instance NO SIM");
            ConnectionEvent(this, eventArgs);

            eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.ConnectionAniEnd, "DeviceManageMent Instance ConnectionAniEnd");
            ConnectionEvent(this, eventArgs);
        }
        private void DeviceManageMent_NotiMessage(object sender, RoutedEventArgs args)
        {
            // The core's message text becomes the event message unchanged.
            DeviceEventArgsFromCoreWraper corewArgs = args as DeviceEventArgsFromCoreWraper;
            string trace = string.Format("[CoreWraper]Device ID:{0:D} , Message:{1}", corewArgs.DeviceID, corewArgs.Message);
            Trace.WriteLine(trace);

            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.NotifyMessage, corewArgs.Message);
            ConnectionEvent(this, eventArgs);
        }
        private void DeviceManageMent_NotSupportDevice(object sender, RoutedEventArgs args)
        {
            // Forwards the hub port index and instance ID. CreateDeviceItem also calls this
            // handler directly, with arguments it builds itself.
            DeviceEventArgsFromCoreWraper corewArgs = args as DeviceEventArgsFromCoreWraper;
            string trace = string.Format("[CoreWraper]Device ID:{0:D} , Message:{1}", corewArgs.DeviceID, corewArgs.Message);
            Trace.WriteLine(trace);

            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.NotSupportDevice, corewArgs.Message);
            eventArgs.HubPortIndex = corewArgs.ani_index;
            eventArgs.InstanceID = corewArgs.instance_id;
            ConnectionEvent(this, eventArgs);
        }
        private void DeviceManageMent_SelectModeOnDevice(object sender, RoutedEventArgs args)
        {
            // Forwards the display name and ID so that subscribers can tell which device needs a
            // mode chosen.
            DeviceEventArgsFromCoreWraper corewArgs = args as DeviceEventArgsFromCoreWraper;
            string trace = string.Format("[CoreWraper]Device ID:{0:D} , Message:{1}", corewArgs.DeviceID, corewArgs.Message);
            Trace.WriteLine(trace);

            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.SelectWantModeOnDevice, corewArgs.Message);
            eventArgs.ModelDisplayName = corewArgs.DisplayName;
            eventArgs.DeviceID = corewArgs.DeviceID;
            ConnectionEvent(this, eventArgs);
        }

        private void DeviceManageMent_ConnectionAniStart(object sender, RoutedEventArgs args)
        {
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            // Suppressed when a listed device already has this instance ID as its exact
            // CompositeID, so a device that is already known does not start the connection
            // animation again.
            foreach (var item in _deviceList)
            {
                if (item.CompositeID == devArgs.instance_id)
                {
                    return;
                }
            }

            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.ConnectionAniStart, "DeviceManageMent Instance ConnectionAniStart");
            eventArgs.HubPortIndex = devArgs.ani_index;
            eventArgs.InstanceID = devArgs.instance_id;

            ConnectionEvent(this, eventArgs);
        }

        private void DeviceManageMent_ConnectionAniEnd(object sender, RoutedEventArgs args)
        {
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;

            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.ConnectionAniEnd, "DeviceManageMent Instance ConnectionAniEnd");
            eventArgs.HubPortIndex = devArgs.ani_index;
            eventArgs.InstanceID = devArgs.instance_id;
            // Both the original and the upper-cased instance ID are removed from the cancel list,
            // because entries can be stored in either form and Remove is exact. Example: "a\b"
            // removes "a\b" and "A\B".
            CanceledList.Remove(devArgs.instance_id);
            CanceledList.Remove(devArgs.instance_id.ToUpper());
            ConnectionEvent(this, eventArgs);
        }

        private void DeviceManageMent_DetectedErrorDevices(object sender, RoutedEventArgs args)
        {
            // Copies the instance ID, port index, message and display name into
            // DetectedErrorDevices.
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.DetectedErrorDevices, "DeviceManageMent Instance DetectedErrorDevices");
            eventArgs.InstanceID = devArgs.instance_id;
            eventArgs.HubPortIndex = devArgs.ani_index;
            eventArgs.EventStringMessage = devArgs.Message;
            eventArgs.ModelDisplayName = devArgs.DisplayName;
            
            ConnectionEvent(this, eventArgs);
        }

        private void DeviceManageMent_ProgressBegin(object sender, RoutedEventArgs args)
        {

            // The three progress handlers forward only the device ID, under the Begin, Running and
            // End codes. All three use the same message text.
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.RecoveryProgressBegin, devArgs.DeviceID, "DeviceManageMent Instance DetectedErrorDevices");
            ConnectionEvent(this, eventArgs);
        }

        private void DeviceManageMent_ProgressRunning(object sender, RoutedEventArgs args)
        {
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.RecoveryProgressRunning, devArgs.DeviceID, "DeviceManageMent Instance DetectedErrorDevices");
            ConnectionEvent(this, eventArgs);
        }

        private void DeviceManageMent_ProgressEnd(object sender, RoutedEventArgs args)
        {
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.RecoveryProgressEnd, devArgs.DeviceID, "DeviceManageMent Instance DetectedErrorDevices");
            ConnectionEvent(this, eventArgs);
        }

        private void DeviceManageMent_UMSAdded(object sender, RoutedEventArgs args)
        {
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            // For these events the core's DeviceID is reinterpreted as a character, and that
            // character becomes the message. Example: 69 becomes "E".
            char drive = (char)(devArgs.DeviceID);
            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.UMSAdded, drive.ToString());
            ConnectionEvent(this, eventArgs);
        }
        private void DeviceManageMent_UMSRemoved(object sender, RoutedEventArgs args)
        {
            DeviceEventArgsFromCoreWraper devArgs = args as DeviceEventArgsFromCoreWraper;
            char drive = (char)(devArgs.DeviceID);
            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.UMSRemoved, drive.ToString());
            ConnectionEvent(this, eventArgs);
        }
        #endregion

        #region properties area

        /// <summary>
        /// Property of DeviceList
        /// </summary>
        public List<IDevice> DeviceList
        {
            // Returns the live list, not a copy, so changes made by callers affect this instance
            // directly.
            get { return _deviceList; }
        }

        /// <summary>
        /// Property of CanceledList
        /// </summary>
        public List<string> CanceledList
        {
            // The setter replaces the whole list. IsCanceled and the handlers always read through
            // this property, so they use the new list from then on.
            get { return _canceledList; }
            set { _canceledList = value; }
        }
        #endregion

        #region data member part
        private DeviceSearch _deviceSearch = new DeviceSearchClass();
        /// <summary>
        /// Devices that are being assembled or are connected. Device creation and removal change
        /// this list.
        /// </summary>
        private List<IDevice> _deviceList = new List<IDevice>();
        /// <summary>
        /// Devices refused because of their mode. Disconnects remove them either through
        /// RemoveNotSupportModeDeviceItem or directly.
        /// </summary>
        private List<IDevice> _deviceNotSupportModeList = new List<IDevice>();
        /// <summary>
        /// Reference list that SearchDevice and OpenConnectionManually compare against _deviceList.
        /// </summary>
        private List<IDevice> _deviceListReal = new List<IDevice>();
        private List<IDeviceConnection> _waitingConnectionList = new List<IDeviceConnection>();
        /// <summary>
        /// Stays -1 until FUSKookpanClose records a closed ID.
        /// </summary>
        public int _fusClosedDeviceID = -1;
        public string _fusUSBHWID = "";
        /// <summary>
        /// Entries are matched by substring through IsCanceled but removed only by exact string.
        /// </summary>
        private List<string> _canceledList = new List<string>();
        #endregion

        public void Recovery(int PID)
        {
            // Pass-through that starts recovery in the core for the given PID.
            _deviceManagerNPSCore.Recovery(PID);
        }

        public string GetValueFromCeReg(string path, string item)
        {
            // Reads a value through the core by path and item name.
            return _deviceManagerNPSCore.GetValueFromCeReg(path, item);
        }

        public int CheckPassword(uint did, string password)
        {
            // The core's integer result is returned unchanged; its meaning is decided by the core.
            int res = _deviceManagerNPSCore.CheckPassword(did, password);
            return res;
        }

        public bool CheckDeviceError(string instanceID, int recoveryMode)
        {
            return _deviceManagerNPSCore.CheckDeviceError(instanceID, recoveryMode);
        }

        public void DisableErrorRecovery(bool isProcessing)
        {
            // DisableErrorRecovery(true) sets the wrapper's firmware-processing flag to true. What
            // the wrapper does with that flag is decided inside the wrapper.
            _deviceManagerNPSCore._isFirmwareProcessing = isProcessing;
        }

        public void OpenRequest(uint did)
        {
            _deviceManagerNPSCore.OpenRequest(did);
        }
        public void RefreshDevice(uint did)
        {
            _deviceManagerNPSCore.RefreshDevice(did);
        }
        public int RefreshDevice2(List<uint> dids)
        {
            return _deviceManagerNPSCore.RefreshDevice2(dids);
        }
        public void DeInitRecovery()
        {
            _deviceManagerNPSCore.DeInitRecovery();
        }

        public void SendConnectionIdleEvent(IDevice device)
        {

            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceIdle, "DeviceManageMent device Idle");
            ConnectionEvent(device, eventArgs);
        }

        public string GetModelDBProperty(string strModel, string strProperty)
        {
            string modelDB = "";

            // Creates a COM model database for each call, reads one property of the named model,
            // and releases both COM objects before returning.
            DeviceServiceModelDBLib.ModelDB modelDB2 = new DeviceServiceModelDBLib.ModelDBClass();
            DeviceServiceModelDBLib.model model = modelDB2.getModel(strModel);
            modelDB = model.getProperty(strProperty);
            Marshal.ReleaseComObject(model);
            Marshal.ReleaseComObject(modelDB2);
            modelDB2 = null;

            return modelDB;
        }
        public string RequestCertKey(uint did)
        {
            return _deviceManagerNPSCore.RequestCertKey(did);
        }
        public int CheckCertifiedKey(uint did, string certkey)
        {
            return _deviceManagerNPSCore.CheckCertifiedKey(did, certkey);
        }
        public string RequestSecurityKey(uint did)
        {
            return _deviceManagerNPSCore.RequestSecurityKey(did);
        }
        public int CheckDevAuth(uint did)
        {

            // Starts at 3 so that the loop runs at least once. The core is queried only after more
            // than 300 idle ticks, and the loop exits only on 0 or 1. Example: starting from a
            // counter of 0, the first query comes after 301 ticks of 10 ms each.
            int requestRes = 3;

            while (true)
            {
                if (_timercount > 300)
                {            
                    requestRes = _deviceManagerNPSCore.CheckDevAuth(did);
                    _timercount = 0;
                }
                if (requestRes == 0 || requestRes == 1)
                {
                    break;                
                }
                else
                {
                    // Each tick is a synchronous dispatcher call at ApplicationIdle that sleeps 10
                    // ms, so the wait stays tied to the dispatcher. Application.Current must
                    // exist.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle,
                                                               new Action(
                            () =>  
                            {                          
                                Thread.Sleep(10);  
                                _timercount++;                          
                            }));           
                   
                }
            }

            return requestRes;
        }

        public string RequstCertifiedKey(uint did)
        {
            return _deviceManagerNPSCore.RequstCertifiedKey(did);
        }
        public void SetConnectionProperty(uint did, string propName, string propValue)
        {
            _deviceManagerNPSCore.SetConnectionProperty(did, propName, propValue);
        }
        public string GetConnectionProperty(uint did, string propName)
        {
            return _deviceManagerNPSCore.GetConnectionProperty(did, propName);
        }

        public void FireConnectionEvent(DeviceManagementEventArgs args)
        {
            // Lets other components raise ConnectionEvent with this instance as sender.
            ConnectionEvent(this, args);
        }

        public void FireConnectionEvent2(IDevice device, DeviceManagementEventArgs args)
        {
            // Same as FireConnectionEvent, but with the given device as sender.
            ConnectionEvent(device, args);
        }

        public void ConnectedEvent(IDevice device)
        {
            DeviceManagementEventArgs args = null;
            // A device whose CheckTimeZoneVer returns true is announced with NotExistTunerPlugin
            // instead of Connected, through the same ConnectionEvent.
            if (device.CheckTimeZoneVer() == true)
                args = new DeviceManagementEventArgs(DeviceManagementErrorCode.NotExistTunerPlugin, "DeviceManageMent Instance Connected");
            else
                args = new DeviceManagementEventArgs(DeviceManagementErrorCode.Connected, "DeviceManageMent Instance Connected");
            ConnectionEvent(device, args);
        }
    }
}
