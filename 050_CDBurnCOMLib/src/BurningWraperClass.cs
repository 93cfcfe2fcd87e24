// The native CD-burning server's coclass, moved here from Interop.CDBurnCOMLib.cs with its events
// from Interop.CDBurnCOMLib.Events.cs. It stays out of the build (050_CDBurnCOMLib.csproj): the
// server is not here, and stubs/CDBurnCOMLib/BurningWraperClass.cs stands in under its name.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CDBurnCOMLib
{
	[Guid("665DD69A-A75D-47EC-A64F-DDD7B0CD0C9D")]
	[ComSourceInterfaces("CDBurnCOMLib._IBurningWraperEvents\0\0")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class BurningWraperClass : IBurningWraper, BurningWraper, _IBurningWraperEvents_Event
	{
		/// <summary>
		/// None of the methods here has a managed body. InternalCall with MethodCodeType.Runtime on
		/// a ComImport class makes the runtime pass each call to the native object behind it.
		/// DispId gives the dispatch number (2 here) under which late-bound callers reach the same
		/// member.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		public virtual extern int Burn();
		
		/// <summary>
		/// Dispatch numbers do not follow declaration order: this one is 31, between Burn (2) and
		/// GetDevices (3). A new member therefore takes its number from the server's type library,
		/// not the next in line. The text comes back through strErrors as a BSTR, the default for a
		/// string in COM interop.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(31)]
		public virtual extern int GetDevice(out string strErrors);

		/// <summary>
		/// As with every int member here, the result goes straight back to the caller, and nothing
		/// in this class reads or checks it. strAvailDrives is filled the same way strErrors is.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(3)]
		public virtual extern int GetDevices(out string strAvailDrives);

		/// <summary>
		/// [In] with BStr sends the drive string to the server as a BSTR and copies nothing back.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(4)]
		public virtual extern int SetDevice([In][MarshalAs(UnmanagedType.BStr)] string strDrive);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int GetPossibleBurnSpeed(out string burnSpeeds);

		/// <summary>
		/// A plain int passed by value; [In] only states the direction the marshaller already uses
		/// for it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(6)]
		public virtual extern int SetBurnSpeed([In] int burnSpeed);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int CloseDevice();

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int CloseSession();

		/// <summary>
		/// nType goes to the server unchanged, and no range is checked on this side.
		/// </summary>
		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int CreateBurnProject([In] int nType);

		/// <summary>
		/// Three BSTR inputs in the order sourcePath, destinationPath, fileWildcard. All arguments
		/// are positional, so swapping two strings still compiles and reaches the server swapped.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(10)]
		public virtual extern int AddDir([In][MarshalAs(UnmanagedType.BStr)] string sourcePath, 
            [In][MarshalAs(UnmanagedType.BStr)] string destinationPath, 
            [In][MarshalAs(UnmanagedType.BStr)] string fileWildcard);

		/// <summary>
		/// The order differs from AddDir: the file name comes first, then sourcePath, then
		/// destinationPath.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(11)]
		public virtual extern int AddFile([In][MarshalAs(UnmanagedType.BStr)] string fileName, 
            [In][MarshalAs(UnmanagedType.BStr)] string sourcePath, 
            [In][MarshalAs(UnmanagedType.BStr)] string destinationPath);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(12)]
		public virtual extern int RemoveDir([In][MarshalAs(UnmanagedType.BStr)] string destinationPath);

		/// <summary>
		/// RemoveFile takes the file name and destinationPath, but not the sourcePath that AddFile
		/// took.
		/// </summary>
		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int RemoveFile([In][MarshalAs(UnmanagedType.BStr)] string fileName, 
            [In][MarshalAs(UnmanagedType.BStr)] string destinationPath);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(14)]
		public virtual extern int Abort();

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int StopVerify();

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int SetVolumnLabel([In][MarshalAs(UnmanagedType.BStr)] string label);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(17)]
		public virtual extern int SetVerify([In] int nFlag);

		/// <summary>
		/// Mixes an [In] BSTR input with an out int; time is written by the server.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(18)]
		public virtual extern int GetPlayTime([In][MarshalAs(UnmanagedType.BStr)] string fileName, out int time);

		/// <summary>
		/// Seven BSTR inputs, all passed in the order listed, starting with srcfilepath.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(19)]
		public virtual extern int SetAudioProperty([In][MarshalAs(UnmanagedType.BStr)] string srcfilepath, 
            [In][MarshalAs(UnmanagedType.BStr)] string title, 
            [In][MarshalAs(UnmanagedType.BStr)] string performer, 
            [In][MarshalAs(UnmanagedType.BStr)] string songwriter, 
            [In][MarshalAs(UnmanagedType.BStr)] string composer, 
            [In][MarshalAs(UnmanagedType.BStr)] string arranger, 
            [In][MarshalAs(UnmanagedType.BStr)] string message);

		[DispId(20)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int IsDeviceReady();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(21)]
		public virtual extern int Init();

		/// <summary>
		/// One call returns five out values of three types: a BSTR, an int and three doubles.
		/// </summary>
		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int GetMediumInformation(out string mediumType, 
            out int mediumStatus, 
            out double mediumSize, 
            out double mediumUsedSize, 
            out double mediumFreeSize);

		/// <summary>
		/// strID goes in as an int and strText comes back as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(23)]
		public virtual extern int GetText([In] int strID, out string strText);

		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int Erase();

		[DispId(25)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int DeleteProject();

		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int GetProject(out int projectType);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(27)]
		public virtual extern int TestMethod(out string bstrOut);

		/// <summary>
		/// This is one of only two members that return void (the other is TestDouble), so no int
		/// result comes back from it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(28)]
		public virtual extern void TestMethod2();

		[DispId(29)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int IsWritable([In][MarshalAs(UnmanagedType.BStr)] string drive);

		[DispId(30)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int IsAdmin();

		/// <summary>
		/// GetBurnSpeed has DispId 32, while SetBurnSpeed has 6. It returns an int through SPEED,
		/// whereas GetPossibleBurnSpeed returns a string.
		/// </summary>
		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int GetBurnSpeed(out int SPEED);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(33)]
		public virtual extern void TestDouble(out double size);

		/// <summary>
		/// Like Init (21), DeInit takes no arguments and returns only the int.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(34)]
		public virtual extern int DeInit();
	}

	public partial class BurningWraperClass
	{
		/// <summary>
		/// These events have no managed body either. The runtime sends add and remove to the event
		/// provider named in the ComEventInterface attribute of _IBurningWraperEvents_Event. The
		/// class's ComSourceInterfaces attribute names _IBurningWraperEvents as its source
		/// interface.
		/// </summary>
		public virtual extern event _IBurningWraperEvents_FinalizeEventEventHandler FinalizeEvent;
		public virtual extern event _IBurningWraperEvents_BurnDoneEventEventHandler BurnDoneEvent;
		public virtual extern event _IBurningWraperEvents_ProcessEventEventHandler ProcessEvent;
		public virtual extern event _IBurningWraperEvents_StartVerifyEventEventHandler StartVerifyEvent;
		public virtual extern event _IBurningWraperEvents_VerifyFileEventEventHandler VerifyFileEvent;
		public virtual extern event _IBurningWraperEvents_VerifyErrorEventEventHandler VerifyErrorEvent;
		public virtual extern event _IBurningWraperEvents_VerifyDoneEventEventHandler VerifyDoneEvent;
		public virtual extern event _IBurningWraperEvents_CDDetectedEventEventHandler CDDetectedEvent;
		public virtual extern event _IBurningWraperEvents_CDRemovedEventEventHandler CDRemovedEvent;
		public virtual extern event _IBurningWraperEvents_EraseDoneEventEventHandler EraseDoneEvent;
		/// <summary>
		/// Each event's delegate type must be exactly the one its _IBurningWraperEvents_Event
		/// member declares, because the class implements that interface.
		/// </summary>
		public virtual extern event _IBurningWraperEvents_CDDeviceDisconnectedEventHandler CDDeviceDisconnected;
		public virtual extern event _IBurningWraperEvents_CDDeviceConnectedEventHandler CDDeviceConnected;
	}
}
