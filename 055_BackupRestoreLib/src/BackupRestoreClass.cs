namespace BackupRestoreLib
{

	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	/// <summary>The BackupRestoreClass coclass implements IBackupRestore, BackupRestore and 
	///	_IBackupRestoreEvents_Event. _IBackupRestoreEvents is the source interface for BackupRestoreClass.</summary>
	[Guid("960C8D55-B073-4561-8F39-5A2BDFCAB66D"),TypeLibType(TypeLibTypeFlags.FCanCreate),ClassInterface(ClassInterfaceType.None),ComSourceInterfaces("BackupRestoreLib._IBackupRestoreEvents\0\0")]
	[ComImport]
	public class BackupRestoreClass : IBackupRestore, BackupRestore, _IBackupRestoreEvents_Event
	{
		#region IBackupRestore Members

		/// <summary>Calls ::SetMobileInfo()</summary>
		/// <param name="eMobileType">The MOBILE_TYPE which to set.</param>
		/// <param name="eModeTask">The MODE_TASK which to set.</param>
		/// <param name="lConnectionType">A Int32 which to set.</param>
		/// <param name="bstrModelName">The BSTR which to set.</param>
		/// <param name="bstrSerialNumber">The BSTR which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void SetMobileInfo([In] _MOBILE_TYPE eMobileType, [In] _MODE_TASK eModeTask, [In] int lConnectionType, [In, MarshalAs(UnmanagedType.BStr)] string bstrModelName, [In, MarshalAs(UnmanagedType.BStr)] string bstrSerialNumber);

		/// <summary>Calls ::SetContents()</summary>
		/// <param name="lContents">A Int32 which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern void SetContents([In] int lContents);

		/// <summary>Calls ::SetSymbianContent()</summary>
		/// <param name="content">The SYM_CONTENTS_TYPE which to set.</param>
		/// <param name="fEnable">A Int32 which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void SetSymbianContent([In] _SYM_CONTENTS_TYPE content, [In] int fEnable);

		/// <summary>Calls ::SetFilePath()</summary>
		/// <param name="bstrFilePath">The BSTR which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern void SetFilePath([In, MarshalAs(UnmanagedType.BStr)] string bstrFilePath);

		/// <summary>Calls ::Start()</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern void Start();

		/// <summary>Calls ::Cancel()</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern void Cancel();

		/// <summary>Calls ::GetAvailableContents()</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void GetAvailableContents(out int lContents);

		/// <summary>Calls ::SetWMContent()</summary>
		/// <param name="content">The WM_CONTENTS_TYPE which to set.</param>
		/// <param name="fEnable">A Int32 which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern void SetWMContent([In] _WM_CONTENTS_TYPE content, [In] int fEnable);
		#endregion

		#region _IBackupRestoreEvents_Event Members

		/// <summary>
		/// These events are extern, so the runtime supplies adding and removing handlers through
		/// the source interface named in ComSourceInterfaces. ComVisible(false) keeps the accessors
		/// out of what COM sees. Each ProgressEvent passes the content code, the percentage and the
		/// content name.
		/// </summary>
		[method: ComVisible(false)]
		public virtual extern event _IBackupRestoreEvents_ProgressEventEventHandler ProgressEvent;

		/// <summary>
		/// Handlers receive one Int32, lFileCnt.
		/// </summary>
		[method: ComVisible(false)]
		public virtual extern event _IBackupRestoreEvents_ProgressInitEventEventHandler ProgressInitEvent;

		/// <summary>
		/// Takes no arguments, so a handler that needs to know which job ended must keep track of
		/// that itself.
		/// </summary>
		[method: ComVisible(false)]
		public virtual extern event _IBackupRestoreEvents_ProgressEndEventEventHandler ProgressEndEvent;

		/// <summary>
		/// Also takes no arguments; only the component decides when it is raised.
		/// </summary>
		[method: ComVisible(false)]
		public virtual extern event _IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler SymbianBackupCompleteEvent;
		#endregion
	}
}
