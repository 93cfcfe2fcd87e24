using System;
using System.Runtime.InteropServices;

namespace Kies.Plugin.MDGLib.CommonForMDG
{
	/// <summary>
	/// Counts and sizes of a phone backup, filled by the native library (iPhone) or by the LG and
	/// BlackBerry readers; the "lib" fields are the iTunes library beside an iPhone backup.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct BackupInfoApple_Import
	{
		public IntPtr _productVersion;
		public uint _phonebookCount;
		public uint _calendarCount;
		public uint _memoCount;
		public uint _sMSCount;
		public uint _mMsCount;
		public uint _backupImageCount;
		public uint _backupImageSize;
		public uint _backupMusicCount;
		public uint _backupMusicSize;
		public uint _backupVideoCount;
		public uint _backupVideoSize;
		public uint _libImageCount;
		public uint _libImageSize;
		public uint _libMusicCount;
		public uint _libMusicSize;
		public uint _libVideoCount;
		public uint _libVideoSize;
		public uint _libPodcastCount;
		public uint _libPodcastSize;

		public void Init()
		{
			this = new BackupInfoApple_Import();
		}
	}
}
