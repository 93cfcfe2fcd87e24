/*
 * Reads and writes Ogg tags, creating a new disposable OGGFileInfo for each call. Read builds the
 * base audio record first, then copies the reader's tags and stream values onto it. Write copies
 * the tag fields from AudioMetadata into a MusicInfo and passes it to the library.
 */
namespace Kies.Common.Metadata.Manager
{
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Metadata;

    internal class OGGMetadataManager : AudioMetadataManager
    {
        private string[] _SupportedExtension = new string[] { MusicDefinitions.OGG };
        public override string[] SuppotedExtension
        {
            get
            {
                return this._SupportedExtension;
            }
        }
        public override MetadataBase Read(string path, bool bThumbnail)
        {
            // A null or empty path returns null without calling the base or the library.
            if (!string.IsNullOrEmpty(path))
            {
                AudioMetadata meta = base.Read(path, bThumbnail) as AudioMetadata;

                MusicInfo t = new MusicInfo(path);
                bool isRead = false;

                // The using block disposes the reader before the record is filled, because only
                // the MusicInfo values are needed afterwards.
                using (OGGFileInfo oggInfoLib = new OGGFileInfo())
                {
                    isRead = oggInfoLib.GetFileInfo(ref t);
                }

                // When the library cannot read the file, the base record is discarded and null is
                // returned.
                if (isRead)
                {
                    meta.Duration = t.PlayLength;
                    meta.Title = t.Title;
                    meta.Album = t.Album;
                    meta.Artist = t.Artist;
                    meta.AlbumArtist = t.AlbumArtist;
                    meta.Genre = t.Genre;
                    meta.Composer = t.Composer;
                    meta.Comment = t.Comment;
                    meta.Lyrics = t.Lyrics;
                    meta.TrackNo = t.TrackNo;
                    meta.TotalTrack = t.TotalTrack;
                    meta.Year = t.Year;
                    meta.DRMProperty = EMediaProperty.MP_NON_DRM;
                    // For example, a library value of 192 becomes 192000.
                    meta.BitRate = (t.Bitrate * 1000); // Change kbps to bps; Care must be taken when changing the value for playlist inserting

                    return meta;
                }
            }
            return null;
        }        

        /// <summary>
        /// This two-argument form sets both the lyrics and album art flags to true.
        /// </summary>
        public override bool Write(string path, MetadataBase metaData)
        {
            return Write(path, metaData, true, true);
        }

        /// <summary>
        /// Metadata that is not AudioMetadata is treated as nothing to write and reports success.
        /// </summary>
        public override bool Write(string path, MetadataBase metaData, bool isUpdateLyrics, bool isUpdateAlbumArt)
        {
            AudioMetadata audioMeta = metaData as AudioMetadata;
            if (audioMeta != null)
            {
                bool result = false;

                using (OGGFileInfo oggInfoLib = new OGGFileInfo())
                {
                    // Only tag fields are copied; duration, bit rate and DRM state are not passed
                    // to the library.
                    MusicInfo t = new MusicInfo(path);
                    t.Title = audioMeta.Title;
                    t.Album = audioMeta.Album;
                    t.Artist = audioMeta.Artist;
                    t.AlbumArtist = audioMeta.AlbumArtist;
                    t.Genre = audioMeta.Genre;
                    t.Composer = audioMeta.Composer;
                    t.Comment = audioMeta.Comment;
                    t.Lyrics = audioMeta.Lyrics;
                    t.TrackNo = audioMeta.TrackNo;
                    t.TotalTrack = audioMeta.TotalTrack;
                    t.Year = audioMeta.Year;
                    
                    // isUpdateLyrics is forwarded, and the library's result becomes this method's
                    // result.
                    result = oggInfoLib.SetFileInfo(t, isUpdateLyrics);
                }

                return result;
            }
            return true;
        }
    }
}
