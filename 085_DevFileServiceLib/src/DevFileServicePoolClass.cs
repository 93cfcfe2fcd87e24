namespace DevFileServiceLib{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// A ComImport class: every extern member is forwarded to the COM server. The source interface
	/// names are separated and terminated by null characters.
	/// </summary>
	[Guid("F041DD07-EF64-4EC9-8D62-3C6D355D81E7")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("DevFileServiceLib._IDevFileServiceEvents\0DevFileServiceLib.IDevFileServiceEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport()]
	public partial class DevFileServicePoolClass : IDevFileServicePool, DevFileServicePool, _IDevFileServiceEvents_Event, IDevFileServiceEvents_Event
	{[DispId(1)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern IDevFileService QueryDevFileService([In] uint deviceID, [In] uint driveIndex, [In] uint connectionModeIndex, [In, MarshalAs(UnmanagedType.Struct)] object pProfileInfo);
		/// <summary>
		/// The window handle is declared as a 32-bit uint.
		/// </summary>
		[DispId(2)]
		public virtual extern void RegisterEventHandler([In] uint hWnd);
		[DispId(3)]
		public virtual extern void NotifyDeviceStatus([In] uint deviceID, [In] uint driveIndex, [In, ComAliasName("DevFileServiceLib.DeviceStatus")] DeviceStatus status);
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ResizeImageFile([In, MarshalAs(UnmanagedType.BStr)] string lpSrcPath, [In] int nDeviceID);
		/// <summary>
		/// Returns a BSTR marshalled to a managed string.
		/// </summary>
		[DispId(5)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ResizeAlbumArt([In, MarshalAs(UnmanagedType.BStr)] string lpSrcPath, [In] int nWidth, [In] int nHeight);
		/// <summary>
		/// Takes the same device and drive pair as QueryDevFileService.
		/// </summary>
		[DispId(6)]
		public virtual extern void RemoveDevFileService([In] uint deviceID, [In] uint driveIndex);
	}
}
