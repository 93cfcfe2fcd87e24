/*
 * COM-visible enum numbering the device connection modes, from 0 for the error value up to 7.
 */
namespace DevFileServiceLib{
	using System;
	using System.Runtime.InteropServices;
	[Guid("1DEEA78E-C4CE-4177-A988-6453E1409690")]
	public enum  ConnectionMode
	{
		ConnectionMode_Error = 0,
		ConnectionMode_Modem = 1,
		ConnectionMode_FENLEVEL = 2,
		ConnectionMode_MTP = 3,
		ConnectionMode_MMDA = 4,
		ConnectionMode_WM = 5,
		ConnectionMode_Symbian = 6,
		BufferedIO = 7
	}
}
