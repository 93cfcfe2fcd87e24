/*
 * Reads WAV metadata: the base audio metadata is marked non-DRM and then filled with duration,
 * bitrate, BPM, sampling rate and channel count from a BASS stream. Metadata is returned even if
 * BASS fails, keeping whatever fields were set before the failure.
 */
namespace Kies.Common.Metadata.Manager
{
    using System;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Metadata;

	/// <summary>
	/// Class to control WAV Metadata manager.
	/// </summary>
	internal class WAVMetadataManager : AudioMetadataManager
	{
		/// <summary>
		/// Gets supported extensions.
		/// </summary>
		public override string[] SuppotedExtension 
		{
			get 
			{
				return this._SupportedExtension; 
			}
		}

	    public override MetadataBase Read(string path, bool bThumbnail)
		{
            AudioMetadata metadata = base.Read(path, bThumbnail) as AudioMetadata;
            metadata.Title = System.IO.Path.GetFileNameWithoutExtension(path);
            metadata.DRMProperty = EMediaProperty.MP_NON_DRM;
            // Starting at -1 means the finally block is called with -1 when GetMusicStream itself
            // throws.
            int stream = -1;
            try
            {
            	stream = BassLib.GetMusicStream(path);
				// Fields are set one by one, so an exception partway leaves the earlier ones
				// filled and the rest at their defaults.
				metadata.Duration = Convert.ToInt64(BassLib.GetMusicLengthFromStream(stream));
				metadata.BitRate = BassLib.GetMusicBitrateFromStream(stream);
				metadata.BPM = Convert.ToInt32(BassLib.GetMusicBPMFromStream(stream));
				metadata.SamplingRate = BassLib.GetMusicSamplingRateFromStream(stream);
				metadata.Channel = BassLib.GetMusicChannelsFromStream(stream);
            }
            catch(Exception)
            {
            }
            finally
            {
            	BassLib.FreeMusicStream(stream);
            }
            
            return metadata;
		}

		/// <summary>
		/// Internal variable to define supported extensions.
		/// </summary>
		private string[] _SupportedExtension = new string[] { MusicDefinitions.WAV };
	}
}
