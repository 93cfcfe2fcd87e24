/*
 * Fills a MusicInfo's play length, sample rate and bitrate by opening its file as a stream through
 * BassLibrary, reading those values, then freeing the stream.
 */
namespace Kies.Common.Metadata
{
	using Kies.Interface.Multimedia;

	public class FlacFileInfo
	{
		public bool GetFileInfo(ref MusicInfo musicInfo)
		{
			if (musicInfo.FilePath.Length == 0)
			{
				return false;
			}

			BassLibrary bassLibrary = new BassLibrary();
			int musicStream = bassLibrary.GetMusicStream(musicInfo.FilePath);
			// A zero stream handle leaves the fields unchanged, and the method still returns true.
			if (musicStream != 0)
			{
				musicInfo.PlayLength = (long)bassLibrary.GetMusicLengthFromStream(musicStream);
				musicInfo.SampleRate = bassLibrary.GetMusicFrequencyFromStream(musicStream);
				musicInfo.Bitrate = bassLibrary.GetMusicBitrateFromStream(musicStream);
				// Freed only after all three reads have used the handle.
				bassLibrary.FreeMusicStream(musicStream);
			}
			return true;
		}
	}
}
