namespace BackupRestoreLib
{
	
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	/// <summary>The IBackupRestore interface exposes the backup and restore operations.</summary>
	[ComImport]
	[Guid("E9D9703A-668D-43EB-81B0-7BE0A6048E69"),TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable),InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IBackupRestore
	{
		#region IBackupRestore Methods

		/// <summary>Calls ::SetMobileInfo()</summary>
		/// <param name="eMobileType">The MOBILE_TYPE which to set.</param>
		/// <param name="eModeTask">The MODE_TASK which to set.</param>
		/// <param name="lConnectionType">A Int32 which to set.</param>
		/// <param name="bstrModelName">The BSTR which to set.</param>
		/// <param name="bstrSerialNumber">The BSTR which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void SetMobileInfo([In] _MOBILE_TYPE eMobileType, [In] _MODE_TASK eModeTask, [In] int lConnectionType, [In, MarshalAs(UnmanagedType.BStr)] string bstrModelName, [In, MarshalAs(UnmanagedType.BStr)] string bstrSerialNumber);

		/// <summary>Calls ::SetContents()</summary>
		/// <param name="lContents">A Int32 which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void SetContents([In] int lContents);

		/// <summary>Calls ::SetSymbianContent()</summary>
		/// <param name="content">The SYM_CONTENTS_TYPE which to set.</param>
		/// <param name="fEnable">A Int32 which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void SetSymbianContent([In] _SYM_CONTENTS_TYPE content, [In] int fEnable);

		/// <summary>Calls ::SetFilePath()</summary>
		/// <param name="bstrFilePath">The BSTR which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void SetFilePath([In, MarshalAs(UnmanagedType.BStr)] string bstrFilePath);

		/// <summary>Calls ::Start()</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void Start();

		/// <summary>Calls ::Cancel()</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void Cancel();

		/// <summary>Calls ::GetAvailableContents()</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void GetAvailableContents(out int lContents);

		/// <summary>Calls ::SetWMContent()</summary>
		/// <param name="content">The WM_CONTENTS_TYPE which to set.</param>
		/// <param name="fEnable">A Int32 which to set.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		void SetWMContent([In] _WM_CONTENTS_TYPE content, [In] int fEnable);
		#endregion
	}

	#region BackupRestore interface
	/// <summary>The BackupRestore interface combines IBackupRestore and _IBackupRestoreEvents_Event.</summary>
	public interface BackupRestore : IBackupRestore, _IBackupRestoreEvents_Event
	{
	}
	#endregion

	#region _IBackupRestoreEvents interface
	/// <summary>The _IBackupRestoreEvents dispatch interface defines the notifications 
	/// sent during a backup or restore.</summary>
	[ComImport]
	[Guid("670CDA0C-2E2F-4807-BE80-ADB13A1448A5"),TypeLibType(TypeLibTypeFlags.FDispatchable),InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _IBackupRestoreEvents
	{
		#region _IBackupRestoreEvents Members

		/// <summary>Handles the ProgressEvent notification for this dispatch interface.</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void ProgressEvent([In] int lContent, [In] int lPercent, [In, MarshalAs(UnmanagedType.BStr)] string bstrContentsName);
		/// <summary>Handles the ProgressInitEvent notification for this dispatch interface.</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void ProgressInitEvent([In] int lFileCnt);
		/// <summary>Handles the ProgressEndEvent notification for this dispatch interface.</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void ProgressEndEvent();
		/// <summary>Handles the SymbianBackupCompleteEvent notification for this dispatch interface.</summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void SymbianBackupCompleteEvent();
		#endregion
	}
	#endregion

	#region _IBackupRestoreEvents_Event interface
	/// <summary>The _IBackupRestoreEvents_Event interface makes the information available to a 
	/// client program to implement a callback. It defines the signatures of 
	/// callback methods (event handlers) that are implemented by the client.</summary>
	[ComVisible(false)]
	[ComEventInterface(typeof(_IBackupRestoreEvents), typeof(_IBackupRestoreEvents_EventProvider))]
	public interface _IBackupRestoreEvents_Event
	{
		#region _IBackupRestoreEvents_Event Members

		/// <summary>Occurs when the ProgressEvent notification is sent from a dispatch interface.</summary>
		[method: ComVisible(false)]
		event _IBackupRestoreEvents_ProgressEventEventHandler ProgressEvent;

		/// <summary>Occurs when the ProgressInitEvent notification is sent from a dispatch interface.</summary>
		[method: ComVisible(false)]
		event _IBackupRestoreEvents_ProgressInitEventEventHandler ProgressInitEvent;

		/// <summary>Occurs when the ProgressEndEvent notification is sent from a dispatch interface.</summary>
		[method: ComVisible(false)]
		event _IBackupRestoreEvents_ProgressEndEventEventHandler ProgressEndEvent;

		/// <summary>Occurs when the SymbianBackupCompleteEvent notification is sent from a dispatch interface.</summary>
		[method: ComVisible(false)]
		event _IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler SymbianBackupCompleteEvent;
		#endregion
	}
	#endregion

	#region _IBackupRestoreEvents_ProgressEndEventEventHandler delegate
	/// <summary>Represents the method that is called when the _IBackupRestoreEvents::ProgressEndEvent notification is sent by a dispatch interface.</summary>
	[ComVisible(false)]
	public delegate void _IBackupRestoreEvents_ProgressEndEventEventHandler();
	#endregion

	#region _IBackupRestoreEvents_ProgressEventEventHandler delegate
	/// <summary>Represents the method that will handle the ProgressEvent event of the _IBackupRestoreEvents interface.</summary>
	[ComVisible(false)]
	public delegate void _IBackupRestoreEvents_ProgressEventEventHandler([In] int lContent, [In] int lPercent, [In, MarshalAs(UnmanagedType.BStr)] string bstrContentsName);
	#endregion

	#region _IBackupRestoreEvents_ProgressInitEventEventHandler delegate
	/// <summary>Represents the method that will handle the ProgressInitEvent event of the _IBackupRestoreEvents interface.</summary>
	[ComVisible(false)]
	public delegate void _IBackupRestoreEvents_ProgressInitEventEventHandler([In] int lFileCnt);
	#endregion

	#region _IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler delegate
	/// <summary>Represents the method that is called when the _IBackupRestoreEvents::SymbianBackupCompleteEvent notification is sent by a dispatch interface.</summary>
	[ComVisible(false)]
	public delegate void _IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler();
	#endregion
}
