namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Note file that pairs a device path with a PC path and its content.
	/// </summary>
	[Serializable]
	public class SNoteItem
	{
		// mem file path to device path
		public string DeivceFilePath { get; set; }

		// mem file path to PC path 
		public string PcFilePath { get; set; }

		public string FileContent { get; set; }

		public SNoteItem()
		{

		}

	}

	[Serializable]
	public class SNoteItems
	{
		public List<SNoteItem> Items { get; set; }

		public SNoteItems()
		{
			Items = new List<SNoteItem>();
		}

	}
}
