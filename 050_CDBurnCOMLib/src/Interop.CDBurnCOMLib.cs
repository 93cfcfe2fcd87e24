/*
 * Declares COM interop types for a burning component: a dispatch-only event interface that the
 * component calls back on, a dual command interface that managed code calls into, and managed
 * delegate types whose signatures copy the event methods. The runtime supplies every method body,
 * so nothing here runs managed logic. Calls into IBurningWraper go through vtable slots, while
 * event calls come back through IDispatch::Invoke by DispId. Each event delegate has the same
 * parameter list as the event method of the same name, so a sink can pass the arguments straight
 * on.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CDBurnCOMLib
{
	/// <summary>
	/// Because this is an IDispatch-only interface, callbacks are matched by DispId, not by vtable
	/// slot or member order. DispIds 1 to 12 must stay equal to the ids the COM server fires, or
	/// the sink will not receive those events.
	/// </summary>
	[ComImport]
	[Guid("836B4DC4-E43B-49D0-A15B-2C927CB14F99")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IBurningWraperEvents
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void FinalizeEvent();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		void BurnDoneEvent([In][MarshalAs(UnmanagedType.BStr)] string pcError);

		/// <summary>
		/// Arrives through Invoke as two single-precision and three double-precision values in this
		/// order. The floats and doubles must keep these exact types, or argument conversion fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(3)]
		void ProcessEvent([In] float fPercent, [In] float fDeviceBuffer, [In] float fCache, [In] double dByteWritten, [In] double dImageSize);

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void StartVerifyEvent();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(5)]
		void VerifyFileEvent([In][MarshalAs(UnmanagedType.BStr)] string fileName);

		/// <summary>
		/// The two strings arrive as BSTRs in this order, file name first, and are copied into
		/// managed strings before the call.
		/// </summary>
		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void VerifyErrorEvent(
			[In][MarshalAs(UnmanagedType.BStr)] string fileName,
			[In][MarshalAs(UnmanagedType.BStr)] string errorStr);

		/// <summary>
		/// The count is a 4-byte signed integer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(7)]
		void VerifyDoneEvent([In] int numErrors);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(8)]
		void CDDetectedEvent([In][MarshalAs(UnmanagedType.BStr)] string drive);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(9)]
		void CDRemovedEvent([In][MarshalAs(UnmanagedType.BStr)] string drive);

		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void EraseDoneEvent([In][MarshalAs(UnmanagedType.BStr)] string strErrors);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(11)]
		void CDDeviceDisconnected([In][MarshalAs(UnmanagedType.BStr)] string drive);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void CDDeviceConnected([In][MarshalAs(UnmanagedType.BStr)] string drive);
	}

	/// <summary>
	/// Dual, non-extensible interface. Managed calls go through the vtable in declaration order,
	/// which follows the DispIds, so members may not be reordered and no DispId may be changed or
	/// reused.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("CA5BC1F1-2FB5-462A-A4AC-444DAF78E8F9")]
	public interface IBurningWraper
	{
		/// <summary>
		/// The interface has no PreserveSig, so the int is the COM method's [out, retval] value and
		/// not the HRESULT. A failing HRESULT is thrown as COMException instead, and no int comes
		/// back. For example, E_FAIL (0x80004005) shows up as ErrorCode -2147467259. This holds for
		/// every int-returning member of this interface.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int Burn();

		/// <summary>
		/// The server allocates the out BSTR. The marshaler turns it into a managed string and
		/// frees the native copy, so the caller never holds the native buffer.
		/// </summary>
		[DispId(3)]
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int GetDevices([Out][MarshalAs(UnmanagedType.BStr)] out string strAvailDrives);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(4)]
		int SetDevice([In][MarshalAs(UnmanagedType.BStr)] string strDrive);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(5)]
		int GetPossibleBurnSpeed([Out][MarshalAs(UnmanagedType.BStr)] out string burnSpeeds);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(6)]
		int SetBurnSpeed([In] int burnSpeed);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int CloseDevice();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(8)]
		int CloseSession();

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int CreateBurnProject([In] int nType);

		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int AddDir([In][MarshalAs(UnmanagedType.BStr)] string sourcePath,
            [In][MarshalAs(UnmanagedType.BStr)] string destinationPath,
            [In][MarshalAs(UnmanagedType.BStr)] string fileWildcard);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(11)]
		int AddFile([In][MarshalAs(UnmanagedType.BStr)] string fileName, [In][MarshalAs(UnmanagedType.BStr)] string sourcePath, [In][MarshalAs(UnmanagedType.BStr)] string destinationPath);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int RemoveDir([In][MarshalAs(UnmanagedType.BStr)] string destinationPath);

		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int RemoveFile([In][MarshalAs(UnmanagedType.BStr)] string fileName, [In][MarshalAs(UnmanagedType.BStr)] string destinationPath);

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int Abort();

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int StopVerify();

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int SetVolumnLabel([In][MarshalAs(UnmanagedType.BStr)] string label);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(17)]
		int SetVerify([In] int nFlag);

		/// <summary>
		/// The native signature has three parameters: the input BSTR, a 4-byte out value for time,
		/// and the int retval. A caller therefore gets two separate integers from one call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(18)]
		int GetPlayTime([In][MarshalAs(UnmanagedType.BStr)] string fileName, [Out][MarshalAs(UnmanagedType.I4)] out int time);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(19)]
		int SetAudioProperty([In][MarshalAs(UnmanagedType.BStr)] string srcfilepath, 
            [In][MarshalAs(UnmanagedType.BStr)] string title, 
            [In][MarshalAs(UnmanagedType.BStr)] string performer, 
            [In][MarshalAs(UnmanagedType.BStr)] string songwriter, 
            [In][MarshalAs(UnmanagedType.BStr)] string composer, 
            [In][MarshalAs(UnmanagedType.BStr)] string arranger, 
            [In][MarshalAs(UnmanagedType.BStr)] string message);

		[DispId(20)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int IsDeviceReady();

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(21)]
		int Init();

		/// <summary>
		/// Five outputs are filled in this order: a BSTR, a 4-byte status, and three 8-byte
		/// doubles. The int retval follows after them. Changing the order or types breaks the
		/// vtable call for this slot.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(22)]
		int GetMediumInformation([Out][MarshalAs(UnmanagedType.BStr)] out string mediumType, [Out][MarshalAs(UnmanagedType.I4)] out int mediumStatus, 
			[Out][MarshalAs(UnmanagedType.R8)] out double mediumSize, 
            [Out][MarshalAs(UnmanagedType.R8)] out double mediumUsedSize, 
            [Out][MarshalAs(UnmanagedType.R8)] out double mediumFreeSize);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(23)]
		int GetText([In] int strID, [Out][MarshalAs(UnmanagedType.BStr)] out string strText);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(24)]
		int Erase();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(25)]
		int DeleteProject();

		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int GetProject([Out][MarshalAs(UnmanagedType.I4)] out int projectType);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(27)]
		int TestMethod([Out][MarshalAs(UnmanagedType.BStr)] out string bstrOut);

		/// <summary>
		/// A void return means the COM method has no retval. Only the HRESULT is checked, and a
		/// failure still throws COMException.
		/// </summary>
		[DispId(28)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void TestMethod2();

		[DispId(29)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int IsWritable([In][MarshalAs(UnmanagedType.BStr)] string drive);

		[DispId(30)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int IsAdmin();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(31)]
		int GetDevice([Out][MarshalAs(UnmanagedType.BStr)] out
		string strErrors);

		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int GetBurnSpeed([Out][MarshalAs(UnmanagedType.I4)] out int SPEED);

		/// <summary>
		/// Unlike the int members, this has no retval, so the out double is its only result. A
		/// failing HRESULT throws before the caller can read size.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(33)]
		void TestDouble([Out][MarshalAs(UnmanagedType.R8)] out double size);

		[DispId(34)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int DeInit();
	}

	/// <summary>
	/// ComVisible(false) keeps these delegates out of any exported type library, so they exist only
	/// for managed subscribers. This one takes the same single BSTR argument as BurnDoneEvent.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_BurnDoneEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string pcError);

	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_CDDetectedEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string drive);

	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_CDDeviceConnectedEventHandler([In][MarshalAs(UnmanagedType.BStr)] string drive);

	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_CDDeviceDisconnectedEventHandler([In][MarshalAs(UnmanagedType.BStr)] string drive);

	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_CDRemovedEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string drive);

	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_EraseDoneEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string strErrors);

	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_FinalizeEventEventHandler();

	/// <summary>
	/// Uses the same float, float, float, double, double order as ProcessEvent, so handler
	/// arguments line up with the callback position for position.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_ProcessEventEventHandler(
		[In] float fPercent, 
        [In] float fDeviceBuffer, 
        [In] float fCache, 
        [In] double dByteWritten, 
        [In] double dImageSize);

	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_StartVerifyEventEventHandler();

	/// <summary>
	/// Matches VerifyDoneEvent's single 4-byte integer argument.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_VerifyDoneEventEventHandler([In] int numErrors);

	/// <summary>
	/// Keeps VerifyErrorEvent's order of the file name and then the error text, so a handler
	/// reading errorStr gets the second BSTR.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_VerifyErrorEventEventHandler(
		[In][MarshalAs(UnmanagedType.BStr)] string fileName, 
        [In][MarshalAs(UnmanagedType.BStr)] string errorStr);
}
