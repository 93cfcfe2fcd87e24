// The RAS wrapper's COM interfaces, written from the calls of the internet connector
// widget (ICMainWindow): the members it calls, with the argument and result types it uses. The
// type library is not part of this source, so the GUIDs and DispIds below are placeholders, not
// the server's.
namespace RASWraperLib;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Interface IRas
/// </summary>
[ComImport]
[Guid("654A7B15-5251-49C0-9D19-8C22FDD061D6")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
public interface IRas
{
	[DispId(1)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	int InitConnetion([In] int nDCID, [In] int pID);

	[DispId(2)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	int GetDeviceID([In] int nDCID, [In] int pID);

	[DispId(3)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	int ToPhone([In] int nDCID, [In] int pID);

	[DispId(4)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	int CreatePhonebook([In] int Port, [In, MarshalAs(UnmanagedType.BStr)] string ConnectionName, [In, MarshalAs(UnmanagedType.BStr)] string Country,
		[In, MarshalAs(UnmanagedType.BStr)] string Provider, [In, MarshalAs(UnmanagedType.BStr)] string APN, [In, MarshalAs(UnmanagedType.BStr)] string PhoneNumber,
		[In] int Type, [In, MarshalAs(UnmanagedType.BStr)] string FisrtDNSAddress, [In, MarshalAs(UnmanagedType.BStr)] string SecondDNSAddress,
		[In, MarshalAs(UnmanagedType.BStr)] string ID, [In, MarshalAs(UnmanagedType.BStr)] string PW, [In, MarshalAs(UnmanagedType.BStr)] string DeviceName,
		[In] int Supported, [In] int SubEntryIndex, [In, MarshalAs(UnmanagedType.BStr)] string MinimalDataRate, [In, MarshalAs(UnmanagedType.BStr)] string RequiredDataRate);

	[DispId(5)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	int RasConnect([In, MarshalAs(UnmanagedType.BStr)] string sProfileName);

	[DispId(6)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	int RasDisconnnect();

	[DispId(7)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void OpenConnect();

	[DispId(8)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Disconnect();
}

/// <summary>
/// Interface Ras: "new Ras()" creates a RasClass.
/// </summary>
[ComImport]
[Guid("654A7B15-5251-49C0-9D19-8C22FDD061D6")]
[CoClass(typeof(RasClass))]
public interface Ras : IRas, _IRasEvents_Event
{
}
