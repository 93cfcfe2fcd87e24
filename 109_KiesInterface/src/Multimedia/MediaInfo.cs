/*
 * Base for media file records: holds path, name, size and catalog fields, and the path constructor
 * fills in name and size from the file system.
 */
using System;
using System.IO;

namespace Kies.Interface.Multimedia
{
	public abstract class MediaInfo
	{
		public string FilePath { get; set; }

		public string FileName { get; set; }

		public string DateAdded { get; set; }

		public UInt64 FileSize { get; set; }

		public string FileSizeString { 
			get
			{
				return FileSize.ToString();
			} 
		}

		public int FileStateValue { get; set; }

		public int DBLinkID { get; set; }

		public EMediaType MediaType { get; set; }

		public int MediaProperty { get; set; }

		public int Rating { get; set; }

		protected MediaInfo() { }

		protected MediaInfo(String filePath)
		{
			// A null or empty path leaves every field at its default.
			if ((!string.IsNullOrEmpty(filePath)) && filePath.Length > 0)
			{
				FilePath = filePath;

				FileName = Path.GetFileName(filePath);

				try
				{
					FileInfo fi = new FileInfo(filePath);
					if (fi.Exists)
					{
						// The size stays 0 when the file is missing or FileInfo throws, because
						// every error is swallowed.
						FileSize = Convert.ToUInt64(fi.Length);
					}
				}
				catch {}

			}
		}
	}
}
