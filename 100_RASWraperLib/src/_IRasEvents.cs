namespace RASWraperLib;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Interface _IRasEvents
/// </summary>
[ComImport]
[Guid("DEFC8674-29EA-4BAF-9183-5B25987C8534")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[TypeLibType(TypeLibTypeFlags.FDispatchable)]
public interface _IRasEvents
{
	/// <summary>
	/// RasError
	/// </summary>
	/// <param name="error_number">The error_number.</param>
	/// <param name="error_msg">The error_MSG.</param>
	[DispId(1)]
	[MethodImpl(MethodImplOptions.InternalCall)]
    void RasError([In] int error_number, [In, MarshalAs(UnmanagedType.BStr)] string? error_msg);

	/// <summary>
	/// RasState
	/// </summary>
	/// <param name="error_number">The error_number.</param>
	[DispId(2)]
	[MethodImpl(MethodImplOptions.InternalCall)]
    void RasState([In] int error_number);
}

/// <summary>
/// Delegate _IRasEvents_RasErrorEventHandler
/// </summary>
/// <param name="error_number">The error_number.</param>
/// <param name="error_msg">The error_MSG.</param>
[ComVisible(false)]
public delegate void _IRasEvents_RasErrorEventHandler([In] int error_number, [In, MarshalAs(UnmanagedType.BStr)] string error_msg);

/// <summary>
/// Delegate _IRasEvents_RasStateEventHandler
/// </summary>
/// <param name="error_number">The error_number.</param>
[ComVisible(false)]
public delegate void _IRasEvents_RasStateEventHandler([In] int error_number);
