// The native connection manager server's coclasses for a connection and the connection list,
// moved here from Interop.ConnectionManagerLib.cs. They stay out of the build
// (058_ConnectionManagerLib.csproj): the server is not here, and stubs/ConnectionManagerLib
// stands in under their names.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ConnectionManagerLib
{
	/// <summary>
	/// Because of ComImport and this Guid, new ConnectionClass() creates the COM object by its
	/// CLSID, and every extern member is forwarded to that object. ClassInterfaceType.None exposes
	/// no class interface. The ComSourceInterfaces string names the event source interfaces
	/// _IConnectionEvent and IConnectionEvent, separated by nulls and ended by a double null.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("5B46078B-A2AD-4B31-889A-96038DBF03E1")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("ConnectionManagerLib._IConnectionEvent\0ConnectionManagerLib.IConnectionEvent\0\0")]
	[ComImport]
	public class ConnectionClass : IConnection, Connection, _IConnectionEvent_Event
	{
		/// <summary>
		/// Adding a handler advises a sink on the object's connection point, so the handler runs
		/// whenever the server raises the disconnect.
		/// </summary>
		public virtual extern event _IConnectionEvent_OnDeviceDisconnectEventHandler OnDeviceDisconnect;

		/// <summary>
		/// These DispIds are the dispatch ids of the server's methods and must match its type
		/// library for late-bound calls to reach the right member.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Open();

		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Close();

		/// <summary>
		/// UnmanagedType.Struct marshals the object buffer as a VARIANT, so the server receives
		/// whatever variant type the caller's object converts to.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		public virtual extern void Send([MarshalAs(UnmanagedType.Struct)][In] object varBuffer, [In] uint dwTimeOut);

		/// <summary>
		/// The received data comes back as a VARIANT converted to object, and the caller must cast
		/// it to the type the server put in.
		/// </summary>
		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Recv([MarshalAs(UnmanagedType.Struct)] out object varBuffer, [In] uint dwRecvSize, [In] uint dwTimeOut);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		public virtual extern void CancelOperation();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern void LockConnection(uint dwTimeOut);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern void UnlockConnection();

		/// <summary>
		/// These methods return void, so a failing HRESULT from the server surfaces as a
		/// COMException and not as a return code.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		public virtual extern void GetConnectionID(out uint pdwDeviceID);

		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetHardwareID([MarshalAs(UnmanagedType.BStr)] out string pbstrHardwareID);

		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetConnectionState([ComAliasName("ConnectionManagerLib.CONNECTIONSTATE")] out CONNECTIONSTATE pdwState);

		[DispId(28)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetConnectionType([ComAliasName("ConnectionManagerLib.CONNECTIONTYPE")] out CONNECTIONTYPE pdwType);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		public virtual extern void Connected();

		[DispId(31)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Disconnected();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(34)]
		public virtual extern void Corrupted();

		[DispId(40)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void RegisterNotification([In] uint hWnd, [In] uint msgID, [In] uint NotificationFilter);

		[DispId(41)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void UnregisterNotification([In] uint hWnd);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(99)]
		public virtual extern void UseSmartRelease([In] uint dwProcessId);

		/// <summary>
		/// The object comes back as a plain IUnknown; the caller casts it to the interface it
		/// needs, which triggers a QueryInterface.
		/// </summary>
		[DispId(100)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		public virtual extern object CreateAgent([In] Guid clsid);

		[DispId(101)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void RegisterAgent([In] Guid clsid, [In] [MarshalAs(UnmanagedType.IUnknown)] object obj);

		/// <summary>
		/// Property names and values cross as BSTRs and are converted to and from .NET strings.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(110)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetProperty([In] [MarshalAs(UnmanagedType.BStr)] string propName);

		[DispId(111)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetProperty([In] [MarshalAs(UnmanagedType.BStr)] string propName, [In] [MarshalAs(UnmanagedType.BStr)] string propValue);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(112)]
		public virtual extern uint GetConnectionError();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(113)]
		public virtual extern void SetConnectionError([In] uint val);

		[DispId(114)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetConnectionType([In] [ComAliasName("ConnectionManagerLib.CONNECTIONTYPE")] CONNECTIONTYPE dwType);

		[DispId(115)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int GetModemPort(out int port);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(116)]
		public virtual extern void SetAutoClearBuffer(int bAuto);

		[DispId(117)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SendAndDelay([In] [MarshalAs(UnmanagedType.Struct)] object varBuffer, [In] uint dwTimeOut, [In] uint dwTimeDelay);

		[DispId(118)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void FireDeviceDisconnect([In] [MarshalAs(UnmanagedType.BStr)] string bstrParam);
	}

	/// <summary>
	/// This list coclass lists no event source interfaces, so it has no events. Notifications come
	/// only through RegisterNotification.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("66F666FD-2D15-47F6-A991-D449F23EC837")]
	[ComImport]
	public class ConnectionListClass : IConnectionList, ConnectionList
	{
		/// <summary>
		/// The SAFEARRAY the server returns arrives as System.Array, with an element type set by
		/// the server.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern Array GetConnectionList();

		/// <summary>
		/// The connection comes back as the Connection interface, not as ConnectionClass.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetConnection([In] uint dwCID, [In] uint dwProcessId, [MarshalAs(UnmanagedType.Interface)] out Connection pDevice);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void UseSmartRelease([In] uint dwProcessId);

		/// <summary>
		/// The new connection's id comes back through pdwCID. GetConnection and RemoveConnection
		/// take that same id.
		/// </summary>
		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CreateConnection([In] [ComAliasName("ConnectionManagerLib.CONNECTIONTYPE")] CONNECTIONTYPE type, [In] [MarshalAs(UnmanagedType.BStr)] string bstrHardwareID, out uint pdwCID);

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void RemoveConnection([In] uint dwCID);

		/// <summary>
		/// The device is looked up by its hardware id, and its position comes back through
		/// pPosition.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern void FindDevice([In] [MarshalAs(UnmanagedType.BStr)] string bstrHardwareID, out uint pPosition);

		[DispId(40)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void RegisterNotification([In] uint hWnd, [In] uint msgID, [In] uint NotificationFilter);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(41)]
		public virtual extern void UnregisterNotification([In] uint hWnd);

		[DispId(43)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern uint GetProcessID();
	}
}
