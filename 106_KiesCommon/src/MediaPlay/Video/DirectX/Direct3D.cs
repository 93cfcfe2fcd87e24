/*
 * Declares P/Invoke entry points into d3d9.dll that create a Direct3D 9 object, either as the
 * extended interface returned through an out parameter with an HRESULT, or directly as a COM
 * interface.
 */
namespace Kies.Common.MediaPlay.Video.DirectX
{
	using Kies.Common.MediaPlay.Video.DirectShow.MediaPlayers;

	using System.Runtime.InteropServices;
	using System.Security;



	/// <summary>
	/// Summary description for Direct3D.
	/// </summary>
	public class Direct3D
	{
		/// <summary>
		/// SuppressUnmanagedCodeSecurity skips the runtime's stack walk for unmanaged-code
		/// permission on each call.
		/// </summary>
		[DllImport("d3d9.dll", CallingConvention = CallingConvention.StdCall)]
		[SuppressUnmanagedCodeSecurityAttribute()]
		public static extern int Direct3DCreate9Ex(ushort SDKVersion, out IDirect3D9Ex ex);

        [DllImport("d3d9.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [SuppressUnmanagedCodeSecurityAttribute()]
        public static extern IDirect3D9 Direct3DCreate9(ushort SDKVersion);
	}
}
