/*
 * Reads and writes the tags of ".mp3" files through MP3FileInfo. Read lets the base audio manager
 * build the metadata, then overwrites it with the tag values and marks protected files read-only.
 * Write copies the same text and number fields into a MusicInfo and hands it to the tag writer.
 */
namespace Kies.Common.Metadata.Manager
{
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Metadata;

    /// <summary>
    /// Handler for MP3. It reads and writes tags through MP3FileInfo.
    /// </summary>
    internal class MP3MetadataManager : AudioMetadataManager
    {
        private string[] _SupportedExtension = new string[] { MusicDefinitions.MP3 };
        public override string[] SuppotedExtension
        {
            get
            {
                return this._SupportedExtension;
            }
        }

        /// <summary>
        /// Null when the tags cannot be read.
        /// </summary>
        public override MetadataBase Read(string path, bool bThumbnail)
        {
            MusicInfo t = new MusicInfo(path);
            // An empty path, or a file that the tag server cannot read, gives null before the base
            // reader runs.
            if (string.IsNullOrEmpty(path) || !new MP3FileInfo().GetFileInfo(ref t))
            {
                return null;
            }

            // base.Read supplies the common fields; the tag values read above then replace the
            // audio fields below.
            AudioMetadata meta = base.Read(path, bThumbnail) as AudioMetadata;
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
            meta.SamplingRate = (int)t.SampleRate;
            meta.BitRate = t.Bitrate;
            // MP3FileInfo sets MediaProperty to 1 for a protected file and 0 otherwise; any
            // DRMProperty other than MP_NON_DRM makes the metadata read-only.
            meta.DRMProperty = (EMediaProperty)t.MediaProperty;
            meta.IsReadOnly = meta.DRMProperty != EMediaProperty.MP_NON_DRM;
            return meta;
        }

        public override bool Write(string path, MetadataBase metaData)
        {
            // The short form writes the lyrics as well.
            return Write(path, metaData, true, true);
        }

        public override bool Write(string path, MetadataBase metaData, bool isUpdateLyrics, bool isUpdateAlbumArt)
        {
            AudioMetadata audioMeta = metaData as AudioMetadata;
            // Metadata of any other kind is refused, and nothing is written.
            if (audioMeta == null)
            {
                return false;
            }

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
            // SetFileInfo reads the file again before writing. Of the two flags, only
            // isUpdateLyrics reaches it, and it decides whether the lyrics are written.
            return new MP3FileInfo().SetFileInfo(t, isUpdateLyrics);
        }
    }
}
