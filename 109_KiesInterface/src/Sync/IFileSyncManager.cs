/*
 * Declares multimedia sync: per-type check flags with sync calls, a completion event carrying a
 * flag and an e-book path list, podcast channel data, and enums for progress, storage order and
 * merge operations, each with alias names.
 */
using Kies.Interface.Device;
using System.Collections.Generic;

namespace Kies.Interface.Sync
{
	#region IFileSyncManager Interface

	public enum FileSyncProgressMessage
	{
		/// <summary>
		/// Each of the four values 0 to 3 has several alias names below. The aliases compare equal,
		/// and ToString may print any of them.
		/// </summary>
		StartTitle = 0,
		TransferTitle,
		Completed,
		Cancel,
		// Names that the sync providers (116) use.
		SYNC_READY = StartTitle,
		Ready = StartTitle,
		SYNC = TransferTitle,
		Syncing = TransferTitle,
		FileSyncProgress = TransferTitle,
		SYNC_OK = Completed,
		Complete = Completed,
		FileSyncCompleted = Completed,
		SYNC_CANCEL = Cancel,
		Canceled = Cancel,
		FileSyncCancel = Cancel
	}

	public delegate void FileSyncEventHandler(bool flag, List<string> ebookSyncList);

	public interface IMultimediaSync
	{
		bool MusicSyncIsCheck { get; set; }

		bool PhotoSynIsCheck { get; set; }

		bool VideoSynIsCheck { get; set; }

		bool EbookSynIsCheck { get; set; }

		void MusicSync();

		void PhotoSync();

		void VideoSync();

		event FileSyncEventHandler FileSyncCompleted;
	}

	public enum FileSyncConnectionOrder
	{
		/// <summary>
		/// SDCard is Fourth + 1, so 4, while Main through SimCard2 alias 0 to 3.
		/// </summary>
		First = 0,
		Second,
		Third,
		Fourth,
		// Names that the device host (071) uses.
		SDCard = Fourth + 1,
		Main = First,
		MemoryStick = Second,
		SimCard1 = Third,
		SimCard2 = Fourth
	}

	public interface IPodcastSync
	{
		List<string> GetPodcastXmlFileList(IDeviceConnectionInfo con, Dictionary<string, List<PostItemInfo>> list, bool fromMDG);
		List<ChannelObject> GetPodcastChannelData();
	}

	public enum MergeFlag
	{
		Update = 0,
		Delete,
		// Names that the device service (104) uses.
		Create = 0x7100,
	}
	#endregion IFileSyncManager Interface
}
