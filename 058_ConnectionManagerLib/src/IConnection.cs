// The interfaces of the connection manager's COM server that ConnectionClass, ConnectionListClass
// and FsUsbDeviceClass implement, written from those classes: same members, same DispIds. The type
// library is not part of this source, so the interface IDs below are placeholders, not the server's.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ConnectionManagerLib
{
	/// <summary>
	/// Members of a ComImport interface take vtable slots in declaration order, so reordering or
	/// inserting members here shifts every early-bound call; the DispIds only steer late-bound
	/// IDispatch calls, which FDual allows alongside the vtable. No member has a body: InternalCall
	/// leaves each call to the runtime's COM stub, and without PreserveSig a failing HRESULT comes
	/// back as an exception.
	/// </summary>
	[ComImport]
	[Guid("8AB89EB3-773D-4CD1-B4AB-FECD80F57CA2")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IConnection
	{
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Open();

		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Close();

		/// <summary>
		/// UnmanagedType.Struct sends the object as a VARIANT, so a managed byte[] travels as a
		/// SAFEARRAY of bytes and a string as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		void Send([MarshalAs(UnmanagedType.Struct)][In] object varBuffer, [In] uint dwTimeOut);

		/// <summary>
		/// The VARIANT the server fills comes back converted to its managed type, for instance a
		/// byte SAFEARRAY as byte[], and the caller casts it.
		/// </summary>
		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Recv([MarshalAs(UnmanagedType.Struct)] out object varBuffer, [In] uint dwRecvSize, [In] uint dwTimeOut);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		void CancelOperation();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		void LockConnection(uint dwTimeOut);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		void UnlockConnection();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		void GetConnectionID(out uint pdwDeviceID);

		/// <summary>
		/// The marshaller copies the returned BSTR into a managed string and frees the BSTR.
		/// </summary>
		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetHardwareID([MarshalAs(UnmanagedType.BStr)] out string pbstrHardwareID);

		/// <summary>
		/// ComAliasName only records the type library's name for the enum; the value crosses as its
		/// underlying integer.
		/// </summary>
		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetConnectionState([ComAliasName("ConnectionManagerLib.CONNECTIONSTATE")] out CONNECTIONSTATE pdwState);

		[DispId(28)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetConnectionType([ComAliasName("ConnectionManagerLib.CONNECTIONTYPE")] out CONNECTIONTYPE pdwType);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		void Connected();

		[DispId(31)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Disconnected();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(34)]
		void Corrupted();

		[DispId(40)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RegisterNotification([In] uint hWnd, [In] uint msgID, [In] uint NotificationFilter);

		[DispId(41)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UnregisterNotification([In] uint hWnd);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(99)]
		void UseSmartRelease([In] uint dwProcessId);

		/// <summary>
		/// The returned interface pointer arrives as a runtime callable wrapper; casting it to the
		/// interface the caller needs issues a QueryInterface.
		/// </summary>
		[DispId(100)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object CreateAgent([In] Guid clsid);

		[DispId(101)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RegisterAgent([In] Guid clsid, [In] [MarshalAs(UnmanagedType.IUnknown)] object obj);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(110)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetProperty([In] [MarshalAs(UnmanagedType.BStr)] string propName);

		[DispId(111)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetProperty([In] [MarshalAs(UnmanagedType.BStr)] string propName, [In] [MarshalAs(UnmanagedType.BStr)] string propValue);

		/// <summary>
		/// The managed return value is the native method's final [out, retval] parameter, because
		/// the runtime consumes the HRESULT itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(112)]
		uint GetConnectionError();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(113)]
		void SetConnectionError([In] uint val);

		[DispId(114)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetConnectionType([In] [ComAliasName("ConnectionManagerLib.CONNECTIONTYPE")] CONNECTIONTYPE dwType);

		/// <summary>
		/// In the native call both the out port and the int result are pointers, with the result
		/// last.
		/// </summary>
		[DispId(115)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetModemPort(out int port);

		/// <summary>
		/// The flag crosses as a plain 32-bit integer, not through bool marshalling.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(116)]
		void SetAutoClearBuffer(int bAuto);

		[DispId(117)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SendAndDelay([In] [MarshalAs(UnmanagedType.Struct)] object varBuffer, [In] uint dwTimeOut, [In] uint dwTimeDelay);

		[DispId(118)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void FireDeviceDisconnect([In] [MarshalAs(UnmanagedType.BStr)] string bstrParam);
	}

	/// <summary>
	/// CoClass lets new Connection() create ConnectionClass. Sharing IConnection's Guid makes a
	/// QueryInterface for either name the same. Inheriting _IConnectionEvent_Event adds the
	/// OnDeviceDisconnect event, which is wired through the dispatch source interface.
	/// </summary>
	[ComImport]
	[Guid("8AB89EB3-773D-4CD1-B4AB-FECD80F57CA2")]
	[CoClass(typeof(ConnectionClass))]
	public interface Connection : IConnection, _IConnectionEvent_Event
	{
	}

	[ComImport]
	[Guid("AA4B1711-3674-414E-B3C2-C6BF32573D61")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IConnectionList
	{
		/// <summary>
		/// The SAFEARRAY the server returns is marshalled to a System.Array whose element type
		/// follows the array's VARTYPE.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		Array GetConnectionList();

		/// <summary>
		/// The connection comes back as the Connection coclass interface, so the caller can call
		/// IConnection members and hook OnDeviceDisconnect on it directly.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetConnection([In] uint dwCID, [In] uint dwProcessId, [MarshalAs(UnmanagedType.Interface)] out Connection pDevice);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void UseSmartRelease([In] uint dwProcessId);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CreateConnection([In] [ComAliasName("ConnectionManagerLib.CONNECTIONTYPE")] CONNECTIONTYPE type, [In] [MarshalAs(UnmanagedType.BStr)] string bstrHardwareID, out uint pdwCID);

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveConnection([In] uint dwCID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		void FindDevice([In] [MarshalAs(UnmanagedType.BStr)] string bstrHardwareID, out uint pPosition);

		[DispId(40)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RegisterNotification([In] uint hWnd, [In] uint msgID, [In] uint NotificationFilter);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(41)]
		void UnregisterNotification([In] uint hWnd);

		[DispId(43)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		uint GetProcessID();
	}

	/// <summary>
	/// new ConnectionList() creates ConnectionListClass; unlike Connection, this interface carries
	/// no event interface.
	/// </summary>
	[ComImport]
	[Guid("AA4B1711-3674-414E-B3C2-C6BF32573D61")]
	[CoClass(typeof(ConnectionListClass))]
	public interface ConnectionList : IConnectionList
	{
	}

	[ComImport]
	[Guid("A77E2969-8D27-4868-9B54-7CF5B604FDA5")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IFsUsbDevice
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void SetAgentPid([In] uint dwProcessId);
	}

	/// <summary>
	/// new FsUsbDevice() creates FsUsbDeviceClass, and through this interface only SetAgentPid is
	/// reachable.
	/// </summary>
	[ComImport]
	[Guid("A77E2969-8D27-4868-9B54-7CF5B604FDA5")]
	[CoClass(typeof(FsUsbDeviceClass))]
	public interface FsUsbDevice : IFsUsbDevice
	{
	}
}
