namespace Kies.Plugin.MDGLib
{
	public enum IOSDEVICE_TYPE
	{
		/// <summary>
		/// Explicit values, with NONE = 3 as the value for no device.
		/// </summary>
		iPhone = 0,
		iPod = 1,
		iPad = 2,
		NONE = 3,
		// Names that the device host (071) uses.
		iPHONE = iPhone,
		iPOD = iPod,
		iPAD = iPad
	}
}
