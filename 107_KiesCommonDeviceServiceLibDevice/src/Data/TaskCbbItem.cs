/*
 * Holds a model name, a device ID and a file's name and path as plain settable properties.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	public class TaskCbbItem
	{
		public string ModelName { get; set; }
		public int DeviceID { get; set; }
		public string FileName { get; set; }
		public string FilePath { get; set; }

		public TaskCbbItem()
		{

		}



	}
}
