/*
 * Bundles a connection, source paths and a callback from the constructor. Rename list, base path,
 * playlist name and target folder are optional and go through setter methods, because the
 * properties have private setters. They start as String.Empty, and ReName starts as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kies.Interface.Device
{
	public class TransferDeviceASyncParam
	{
		public IDeviceConnectionInfo ConInfo { get; private set; }
		public String[]              SourcePath { get; private set; }
		public String[]              ReName { get; private set; }
		public String DeviceBasePath { get; private set; }
		public ExecCallback          Callback { get; private set; }
		public string PlaylistName
		{
			get;private set;
		}
		public string TargetFolderPath
		{
			get;private set;
		}

		public TransferDeviceASyncParam(IDeviceConnectionInfo conInfo, String[] sourcePath, ExecCallback callback)
		{
			this.ConInfo = conInfo;
			this.SourcePath = sourcePath;
            this.Callback = callback;
            this.ReName = null;

			this.DeviceBasePath = this.PlaylistName = this.TargetFolderPath = String.Empty;
		}

		/// <summary>
		/// Replaces SourcePath with a new array holding one entry per group of paths the comparer
		/// treats as equal. For example, a case-insensitive comparer leaves two entries from
		/// "a.mp3", "A.MP3", "b.mp3". A null comparer means the default comparer is used.
		/// </summary>
		public void DuplicateFilesToSingleFile(IEqualityComparer<string> nameComparer)
		{
			List<string> srcFiles = new List<string>(SourcePath);

			List<string> tmpFiles = new List<string>();
			tmpFiles.AddRange(srcFiles.Distinct(nameComparer));

			this.SourcePath = tmpFiles.ToArray();
		}

		public void SetTargetFolderPath(string folderPath)
		{
			TargetFolderPath = folderPath;
		}

		public void SetDeviceBasePath(String basePath)
        {
            this.DeviceBasePath = basePath;
        }

		public void SetPlayListName(String playListName)
		{
			this.PlaylistName = playListName;
		}

		public void SetReName(String[] reName)
        {
            this.ReName = reName;
        }
	}
}
