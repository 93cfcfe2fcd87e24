/*
 * Event data for a download: a progress number, a file name and a state code.
 */
using System;

namespace CalleVex.UI.Common
{
	public class DeviceDownloadEventArgs
        : EventArgs
	{
		public int nProgress;
		public string fileName;
		public DownloadStateCode state;
	}
}
