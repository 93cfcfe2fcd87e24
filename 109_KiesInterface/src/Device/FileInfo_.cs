/*
 * Describes one file or folder entry. Its identity, size, times and directory flag are fixed at
 * construction, while SourcePath and MetaDataInfo can be set later by any caller.
 */
using System;

namespace Kies.Interface.Device
{
    public class FileInfo_
    {
		public IDeviceConnectionInfo ConInfo { get; private set; }
		public String Path { get; private set; }
		public DateTime CreatedTime { get; private set; }
		public DateTime ModifiedTime { get; private set; }
		public Boolean IsDirectory { get; private set; }
		public String PUOID { get; private set; }
		public String ObjectID { get; private set; }
		public UInt64 Size { get; private set; }

		public String SourcePath { get; set; }
		public IMetaDataInfo_ MetaDataInfo { get; set; }

		public FileInfo_(IDeviceConnectionInfo conInfo, String path, String puoid, String objectid, UInt64 size, DateTime createdTime, DateTime modifiedTime, Boolean isDirectory)
		{
			this.ConInfo = conInfo;
			this.Path = path;
			this.CreatedTime = createdTime;
			this.ModifiedTime = modifiedTime;
			this.IsDirectory = isDirectory;
			this.PUOID = puoid;
			this.ObjectID = objectid;
			this.Size = size;
			// Only these two properties have public setters; they start as an empty string and
			// null respectively.
			this.SourcePath = String.Empty;
			this.MetaDataInfo = null;
		}
    }
}
