// The native RAS wrapper server's coclass, moved here from Ras.cs. It stays out of the build
// (100_RASWraperLib.csproj): the server is not here, and stubs/RASWraperLib/RasClass.cs stands in
// under its name.
namespace RASWraperLib;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Class RasClass
/// </summary>
[ComImport]
[Guid("1C4DB0AE-96E5-48FA-8AE3-682AAE9722FA")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("RASWraperLib._IRasEvents\0\0")]
public class RasClass : IRas, Ras, _IRasEvents_Event
{
	/// <summary>
	/// The class is ComImport, so these extern methods have no managed body. A call goes through
	/// the runtime callable wrapper to the COM object created for this coclass, and each DispId
	/// matches the one IRas declares for the same member.
	/// </summary>
	[DispId(1)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int InitConnetion([In] int nDCID, [In] int pID);

	[DispId(2)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int GetDeviceID([In] int nDCID, [In] int pID);

	[DispId(3)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int ToPhone([In] int nDCID, [In] int pID);

	/// <summary>
	/// Takes sixteen arguments, in the order IRas declares them; each string is passed as a BSTR
	/// and each int by value, so reordering them here breaks the call.
	/// </summary>
	[DispId(4)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int CreatePhonebook([In] int Port, [In, MarshalAs(UnmanagedType.BStr)] string ConnectionName, [In, MarshalAs(UnmanagedType.BStr)] string Country,
		[In, MarshalAs(UnmanagedType.BStr)] string Provider, [In, MarshalAs(UnmanagedType.BStr)] string APN, [In, MarshalAs(UnmanagedType.BStr)] string PhoneNumber,
		[In] int Type, [In, MarshalAs(UnmanagedType.BStr)] string FisrtDNSAddress, [In, MarshalAs(UnmanagedType.BStr)] string SecondDNSAddress,
		[In, MarshalAs(UnmanagedType.BStr)] string ID, [In, MarshalAs(UnmanagedType.BStr)] string PW, [In, MarshalAs(UnmanagedType.BStr)] string DeviceName,
		[In] int Supported, [In] int SubEntryIndex, [In, MarshalAs(UnmanagedType.BStr)] string MinimalDataRate, [In, MarshalAs(UnmanagedType.BStr)] string RequiredDataRate);

	[DispId(5)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int RasConnect([In, MarshalAs(UnmanagedType.BStr)] string sProfileName);

	[DispId(6)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern int RasDisconnnect();

	[DispId(7)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void OpenConnect();

	[DispId(8)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void Disconnect();

	/// <summary>
	/// The add_ and remove_ methods implement _IRasEvents_Event. The runtime routes them to the
	/// event provider for the _IRasEvents source interface named in ComSourceInterfaces, which
	/// connects the handler to the server's RasError calls.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void add_RasError(_IRasEvents_RasErrorEventHandler handler);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void remove_RasError(_IRasEvents_RasErrorEventHandler handler);

	/// <summary>
	/// RasState is subscribed the same way as RasError, through its own handler delegate type.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void add_RasState(_IRasEvents_RasStateEventHandler handler);

	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void remove_RasState(_IRasEvents_RasStateEventHandler handler);
}
