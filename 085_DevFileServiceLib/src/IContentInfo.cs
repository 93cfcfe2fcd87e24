/*
 * Dual COM interface to one content item. PUOID, UserRating and Description can be read and
 * written, and each getter and setter shares its property's DispId. GetAlbumArt returns a width, a
 * height and the art data as an Array through out parameters, and Dispose sits at DispId 100.
 */
namespace DevFileServiceLib{
	using System;
	using System.Runtime.InteropServices;
	[Guid("0A870061-3763-456E-8ABA-C7D04874F6BE")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IContentInfo
	{
		[DispId(1)]
		string PUOID
		{
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(4)]
		uint UserRating
		{
			[DispId(4)]
			get;
			[DispId(4)]
			[param: In]
			set;
		}
		[DispId(5)]
		string Description
		{
			[DispId(5)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(5)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(6)]
		void GetAlbumArt(out uint pWidth, out uint pHeight, out Array pStream);
		[DispId(100)]
		void Dispose();
	}}
