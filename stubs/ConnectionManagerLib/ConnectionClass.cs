// Stand-in for ConnectionClass and ConnectionListClass, the coclasses of the native connection
// manager server (it keeps the links to connected phones for every process) that
// ConnectionManagerLib (058) imports; 058's project compiles this file in place of the
// [ComImport] classes. No phone is connected here: the connection list is empty and no
// connection to a device can be made or opened. A connection object keeps the type, state,
// error and properties set on it and raises OnDeviceDisconnect when told to.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ConnectionManagerLib
{
    public class ConnectionClass : IConnection, Connection, _IConnectionEvent_Event
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();
        private CONNECTIONSTATE _state = CONNECTIONSTATE.CONNECTION_STATE_INIT;
        private CONNECTIONTYPE _type = CONNECTIONTYPE.CONNECTION_TYPE_ETC;
        private uint _error;

        public virtual event _IConnectionEvent_OnDeviceDisconnectEventHandler OnDeviceDisconnect;

        private static COMException NoDevice()
        {
            return new COMException("No device is connected.", E_FAIL);
        }

        public virtual void Open() { throw NoDevice(); }
        public virtual void Close() { _state = CONNECTIONSTATE.CONNECTION_STATE_DISCONNECTED; }
        public virtual void Send(object varBuffer, uint dwTimeOut) { throw NoDevice(); }
        public virtual void SendAndDelay(object varBuffer, uint dwTimeOut, uint dwTimeDelay) { throw NoDevice(); }
        public virtual void Recv(out object varBuffer, uint dwRecvSize, uint dwTimeOut) { throw NoDevice(); }
        public virtual void CancelOperation() { }
        public virtual void LockConnection(uint dwTimeOut) { }
        public virtual void UnlockConnection() { }
        public virtual void SetAutoClearBuffer(int bAuto) { }
        public virtual int GetModemPort(out int port) { port = -1; return -1; }

        public virtual void GetConnectionID(out uint pdwDeviceID) { pdwDeviceID = 0; }
        public virtual void GetHardwareID(out string pbstrHardwareID) { pbstrHardwareID = ""; }
        public virtual void GetConnectionState(out CONNECTIONSTATE pdwState) { pdwState = _state; }
        public virtual void GetConnectionType(out CONNECTIONTYPE pdwType) { pdwType = _type; }
        public virtual void SetConnectionType(CONNECTIONTYPE dwType) { _type = dwType; }
        public virtual uint GetConnectionError() { return _error; }
        public virtual void SetConnectionError(uint val) { _error = val; }
        public virtual void Connected() { _state = CONNECTIONSTATE.CONNECTION_STATE_CONNECTED; }
        public virtual void Disconnected() { _state = CONNECTIONSTATE.CONNECTION_STATE_DISCONNECTED; }
        public virtual void Corrupted() { _state = CONNECTIONSTATE.CONNECTION_STATE_CORRUPTED; }

        /// <summary>The value set under propName; null when none was set.</summary>
        public virtual string GetProperty(string propName)
        {
            string value;
            return _properties.TryGetValue(propName, out value) ? value : null;
        }

        public virtual void SetProperty(string propName, string propValue) { _properties[propName] = propValue; }

        public virtual object CreateAgent(Guid clsid) { throw NoDevice(); }
        public virtual void RegisterAgent(Guid clsid, object obj) { }

        public virtual void RegisterNotification(uint hWnd, uint msgID, uint NotificationFilter) { }
        public virtual void UnregisterNotification(uint hWnd) { }
        public virtual void UseSmartRelease(uint dwProcessId) { }

        public virtual void FireDeviceDisconnect(string bstrParam)
        {
            _IConnectionEvent_OnDeviceDisconnectEventHandler handler = OnDeviceDisconnect;
            if (handler != null)
                handler(bstrParam);
        }
    }

    public class ConnectionListClass : IConnectionList, ConnectionList
    {
        public virtual Array GetConnectionList() { return new uint[0]; }

        /// <summary>No connection has the id dwCID: pDevice is null.</summary>
        public virtual void GetConnection(uint dwCID, uint dwProcessId, out Connection pDevice) { pDevice = null; }

        public virtual void CreateConnection(CONNECTIONTYPE type, string bstrHardwareID, out uint pdwCID)
        {
            throw NoDevice(bstrHardwareID);
        }

        public virtual void RemoveConnection(uint dwCID) { }

        public virtual void FindDevice(string bstrHardwareID, out uint pPosition)
        {
            throw NoDevice(bstrHardwareID);
        }

        private static COMException NoDevice(string hardwareID)
        {
            return new COMException("No device has the hardware id " + hardwareID + ".", unchecked((int)0x80004005));
        }

        public virtual void UseSmartRelease(uint dwProcessId) { }
        public virtual void RegisterNotification(uint hWnd, uint msgID, uint NotificationFilter) { }
        public virtual void UnregisterNotification(uint hWnd) { }
        public virtual uint GetProcessID() { return (uint)Process.GetCurrentProcess().Id; }
    }
}
