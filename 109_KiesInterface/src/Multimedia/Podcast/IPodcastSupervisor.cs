namespace Kies.Interface.Multimedia.Podcast
{
	/// <summary>
	/// isSended says whether the podcast was sent to the named device.
	/// </summary>
	public delegate void CallDevicePodcast(bool isSended, string deviceName);

	public delegate void CallPodcast();

	public interface ICallDevicePodcast
	{
		event CallDevicePodcast CallDevicePodcastCompleted;
	}

	public interface ICallPodcast
	{
		event CallPodcast CallPodcastCompleted;
	}

	/// <summary>
	/// Explicit values 0 to 8; the error states start at Error = 4.
	/// </summary>
	public enum ChannelStatus
	{
		Normal = 0,
		New = 1,
		Downloading = 2,
		Updating = 3,
		Error = 4,
		Cancel = 5,
		NotPodcastError = 6,
		InvalidRssError = 7,
		// the feed answered with no XML (the media database keeps the channel under this state)
		NotExist = 8
	}

	/// <summary>
	/// Default value is Default, the first member.
	/// </summary>
	public enum PodcastPostItemStatus
	{
		Default,
		New,
		Downloading,
		DownloadStandby,
		NotDownloaded,
		// the media database's post states: downloaded and unread, downloaded and read, being installed
		Delivered1,
		Delivered2,
		Installing
	}

	public enum PostDownloadStatus
	{
		Running,
		Cancel,
		Error,
		Success
	}

	/// <summary>
	/// Nothing is last, so Audio = 0 is the default value.
	/// </summary>
	public enum MediaType
	{
		Audio,
		Video,
		Nothing
	}

	public enum PostPlayStatus
	{
		Play,
		Stop,
		Pause
	}
}
