/*
 * Declares the creatable COM coclass for the device file service pool. Every method is extern, so
 * the COM object supplies all behavior and these declarations only fix marshaling and DispIds.
 * ClassInterfaceType.None means no class interface is generated, so callers reach members through
 * the implemented interfaces. The two event interfaces named in ComSourceInterfaces are the
 * outgoing ones, and their events surface through the implemented _Event interfaces.
 */
namespace DevFileServiceLib{
	using System;
	using System.Runtime.InteropServices;
	[Guid("F041DD07-EF64-4EC9-8D62-3C6D355D81E7")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("DevFileServiceLib._IDevFileServiceEvents\0DevFileServiceLib.IDevFileServiceEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport()]
	public partial class DevFileServicePoolClass : IDevFileServicePool, DevFileServicePool, _IDevFileServiceEvents_Event, IDevFileServiceEvents_Event
	{[DispId(1)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern IDevFileService QueryDevFileService([In] uint deviceID, [In] uint driveIndex, [In] uint connectionModeIndex, [In, MarshalAs(UnmanagedType.Struct)] object pProfileInfo);
		[DispId(2)]
		public virtual extern void RegisterEventHandler([In] uint hWnd);
		/// <summary>
		/// DeviceStatus is passed as its integer value, and ComAliasName ties it to the type
		/// library's alias of that enum.
		/// </summary>
		[DispId(3)]
		public virtual extern void NotifyDeviceStatus([In] uint deviceID, [In] uint driveIndex, [In, ComAliasName("DevFileServiceLib.DeviceStatus")] DeviceStatus status);
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ResizeImageFile([In, MarshalAs(UnmanagedType.BStr)] string lpSrcPath, [In] int nDeviceID);
		[DispId(5)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ResizeAlbumArt([In, MarshalAs(UnmanagedType.BStr)] string lpSrcPath, [In] int nWidth, [In] int nHeight);
		/// <summary>
		/// Takes the same deviceID and driveIndex pair that QueryDevFileService uses.
		/// </summary>
		[DispId(6)]
		public virtual extern void RemoveDevFileService([In] uint deviceID, [In] uint driveIndex);
		// Members that the Kies file service (105) calls, in the forms it calls them.
		[DispId(7)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern IDevFileService QueryDevFileService([In] uint deviceID, [In] uint driveIndex, [In] uint connectionModeIndex);
		/// <summary>
		/// This second ResizeImageFile form takes an explicit target name and size instead of a
		/// device ID, and late-bound callers reach it by DispId 8 rather than 4.
		/// </summary>
		[DispId(8)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ResizeImageFile([In, MarshalAs(UnmanagedType.BStr)] string lpSrcPath, [In, MarshalAs(UnmanagedType.BStr)] string targetName, [In] int nWidth, [In] int nHeight);
		[DispId(9)]
		public virtual extern int EncryptionMP3([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In, MarshalAs(UnmanagedType.BStr)] string devicePath, [In, MarshalAs(UnmanagedType.BStr)] string beginTime, [In, MarshalAs(UnmanagedType.BStr)] string expireTime, [In] int type);
		/// <summary>
		/// deviceInfo crosses as a SAFEARRAY of bytes, and each string argument as a BSTR.
		/// </summary>
		[DispId(10)]
		public virtual extern int EncryptionNetSyncFile([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In, MarshalAs(UnmanagedType.BStr)] string devicePath, [In, MarshalAs(UnmanagedType.BStr)] string beginTime, [In, MarshalAs(UnmanagedType.BStr)] string expireTime, [In] int type, [In, MarshalAs(UnmanagedType.SafeArray)] byte[] deviceInfo, [In, MarshalAs(UnmanagedType.BStr)] string password, [In] int communityUse);
		/// <summary>
		/// The three time and limit values are 64-bit; UpdateTimeTable2 at DispId 12 takes the same
		/// arguments plus a path.
		/// </summary>
		[DispId(11)]
		public virtual extern int UpdateTimeTable([In] long currentTime, [In] long startLimit, [In] long limitCount, [In, MarshalAs(UnmanagedType.SafeArray)] byte[] deviceInfo, [In, MarshalAs(UnmanagedType.BStr)] string uid);
		[DispId(12)]
		public virtual extern int UpdateTimeTable2([In] long currentTime, [In] long startLimit, [In] long limitCount, [In, MarshalAs(UnmanagedType.SafeArray)] byte[] deviceInfo, [In, MarshalAs(UnmanagedType.BStr)] string uid, [In, MarshalAs(UnmanagedType.BStr)] string path);
		[DispId(13)]
		public virtual extern void ExecuteBrowser([In, MarshalAs(UnmanagedType.BStr)] string path);
		[DispId(14)]
		public virtual extern void FindWPDDevice([In, MarshalAs(UnmanagedType.BStr)] string hardwareID, [In] int volumeCount);
		/// <summary>
		/// Takes a modemIndex in the slot after deviceID and driveIndex, where QueryDevFileService
		/// takes a connectionModeIndex.
		/// </summary>
		[DispId(15)]
		public virtual extern void RegisterFileEvent([In] uint deviceID, [In] uint driveIndex, [In] uint modemIndex);
	}
}
