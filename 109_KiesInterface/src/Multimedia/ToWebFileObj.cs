/*
 * Describes one local file, with its path and size captured once at construction, editable title,
 * description, OpenLeVel and TAGS text, and a settable cancel flag.
 */
using System.IO;

namespace Kies.Interface.Multimedia
{
    public class ToWebFileObj
    {
		private bool _isUploadReady = false;
		private bool _isCopyWait = false;

		private long _jobSize = 0;
		private long _fileSize = 0;

		private bool _cancle = false;

		private string _fullPath = "";
		private int _deviceConnectionID = -1;

		private string _title = "";
		private string _desc = "";
		private string _openlevel = "";
		private string _tags = "";

		/// <summary>
		/// FileInfo.Length throws FileNotFoundException when the file is missing, so construction
		/// fails for a bad path. JobSize starts equal to FileSize, and IsUploadReady starts true.
		/// </summary>
		public ToWebFileObj(string filePath)
		{
			_fullPath = filePath;
			_isUploadReady = true;

			FileInfo fileInfo = new FileInfo(filePath);

			_fileSize = fileInfo.Length;
			_jobSize = _fileSize;
		}

		public bool IsUploadReady { get { return _isUploadReady; } }
		public bool IsCopyWait { get { return _isCopyWait; } }
        public string FullPath { get { return _fullPath; } }
        public long JobSize { get { return _jobSize; } }
		public long FileSize { get { return _fileSize; } }
		/// <summary>
		/// Read-only: the class never changes it from -1, and IsCopyWait likewise stays false.
		/// </summary>
		public int DeviceConnectionID { get { return _deviceConnectionID; } }

		public string Title { get { return _title; } set { _title = value; } }
		public string Desc { get { return _desc; } set { _desc = value; } }
		public string OpenLeVel { get { return _openlevel; } set { _openlevel = value; } }
		public string TAGS { get { return _tags; } set { _tags = value; } }

		public bool CANCLE { get { return _cancle; } set { _cancle = value; } }

		public void BeginCopyToTemp() { }
		public void CancelCopyToTemp() { }
    }
}
