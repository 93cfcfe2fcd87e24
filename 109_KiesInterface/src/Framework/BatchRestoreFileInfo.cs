/*
 * Holds one file entry for a batch restore: device model, device and local paths, folder paths,
 * content type and an untyped Data payload.
 */
using Kies.Interface.Multimedia;

using Kies.Interface;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Util;

namespace Kies.Interface.Framework
{
	public class BatchRestoreFileInfo
	{
		public string _deviceModelName;
		public string _devicePath;
		public string _localPath;
		public string _deviceFolderPath;
		public string _localFolderPath;
		public BackupRestoreItem _contentType;
		public object Data { get; set; }

		public BatchRestoreFileInfo()
		{
			// Only these three paths start empty; both folder paths stay null until assigned.
			this._deviceModelName = this._devicePath = this._localPath = "";
			this._contentType = BackupRestoreItem.NONE;
			this.Data = null;
		}

	}
}
