/*
 * Reads FLAC metadata through BASS, and only when the path is non-empty and BASS opens a stream.
 * It then takes the base audio metadata and overwrites duration, sampling rate and bitrate from
 * that stream. Every file read here is marked non-DRM. An empty or null path, or a zero handle,
 * returns null.
 */
namespace Kies.Common.Metadata.Manager
{
    using System;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Metadata;
    

    /// <summary>
    /// Class to control FLAC Metadata manager.
    /// </summary>
    internal class FlacMetadataManager : AudioMetadataManager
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
            if (string.IsNullOrEmpty(path) == false)
            {
                int stream = BassLib.GetMusicStream(path);
                // A zero handle means BASS could not open the file, so no metadata object is built
                // at all.
                if (stream != 0)
                {
                    AudioMetadata metadata = base.Read(path, bThumbnail) as AudioMetadata;
                    // The base Read has already set the title and read-only flag; only the
                    // stream-derived fields are filled here.
                    metadata.Duration = Convert.ToInt64(BassLib.GetMusicLengthFromStream(stream));
                    metadata.SamplingRate = Convert.ToInt32(BassLib.GetMusicFrequencyFromStream(stream));
                    metadata.BitRate = BassLib.GetMusicBitrateFromStream(stream);
                    metadata.DRMProperty = EMediaProperty.MP_NON_DRM;
                    BassLib.FreeMusicStream(stream);
                    return metadata;
                }
            }

            return null;
        }

        /// <summary>
        /// Internal variable to define supported extensions.
        /// </summary>
        private string[] _SupportedExtension = new string[] { MusicDefinitions.FLAC };
    }
}
