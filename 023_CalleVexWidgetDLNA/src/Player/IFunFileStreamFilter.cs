/*
 * Declares a COM interface, identified by its GUID and derived from IUnknown. Through it, managed
 * code registers native-callable callbacks for duration, file length and seek position, and it
 * also sets a download path, toggles external decoding and terminates the object. PreserveSig
 * makes each method return its raw HRESULT instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using Ptr = System.IntPtr;
namespace CalleVex.Widget.DLNA.Player
{	
	#region interface IFunFileStreamFilter
	[ComVisible(true), 
	ComImport,
	Guid("EF71A478-9E8D-4ea1-A645-896FF16EDFDA"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]   
	public interface IFunFileStreamFilter
	{
		[PreserveSig]int Terminate();

		[PreserveSig]int SetDurationCallback([In,MarshalAs(UnmanagedType.FunctionPtr)] FunFileStreamFilterFunction.FUN_DURATION_CALLBACK function, Ptr ptr);

		[PreserveSig]int SetFileLengthCallback([In,MarshalAs(UnmanagedType.FunctionPtr)] FunFileStreamFilterFunction.FUN_FILELENGTH_CALLBACK function, Ptr ptr);

		[PreserveSig]int SetSeekPositionCallback([In,MarshalAs(UnmanagedType.FunctionPtr)] FunFileStreamFilterFunction.FUN_SETDOWNPOS_CALLBACK function, Ptr ptr);

		[PreserveSig]int SetDownPath	(string fileName);

		[PreserveSig]int SetDurationCallback2([In, MarshalAs(UnmanagedType.FunctionPtr)] FunFileStreamFilterFunction.FUN_DURATION_CALLBACK2 function, Ptr ptr);

		[PreserveSig]int SetUseExternalDecoder(int bUse);
	}
	#endregion
}
