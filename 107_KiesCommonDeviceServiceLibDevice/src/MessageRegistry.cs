/*
 * Reports whether the LeaveTempFile setting holds exactly the string "true".
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	public static class MessageRegistry
	{
		public static bool LeaveTempFile
		{
			get
			{
				return RegistryManager.GetDataEx("", "LeaveTempFile", "false") as string == "true";
			}
		}
	}
}
