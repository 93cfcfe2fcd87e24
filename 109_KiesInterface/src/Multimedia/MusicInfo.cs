/*
 * Holds editable tag data for one music file, built on MediaInfo from a file path. The constructor
 * replaces default nulls and zeros with explicit empty strings or -1. The remaining members are
 * plain settable values, and ToString shows the title.
 */
namespace Kies.Interface.Multimedia
{
    public class MusicInfo : MediaInfo
    {
        /// <summary>
        /// TrackNo, TotalTrack and Year start at -1 rather than 0, while DiscNum, BPM and the other
        /// numbers stay 0, and the URL and path strings stay null. Only the eight text tags from
        /// Title through AlbumArtist are set to empty strings.
        /// </summary>
        public MusicInfo(string filePath)
            : base(filePath)
        {
            this.IsReadOnly = false;
            this.TrackNo = -1;
            this.TotalTrack = -1;
            this.Year = -1;
            this.Title = string.Empty;
            this.Album = string.Empty;
            this.Artist = string.Empty;
            this.Genre = string.Empty;
            this.Composer = string.Empty;
            this.Comment = string.Empty;
            this.Lyrics = string.Empty;
            this.AlbumArtist = string.Empty;
        }

        /// <summary>
        /// HasLyrics is independent of Lyrics; the constructor leaves it false even though Lyrics
        /// becomes an empty string.
        /// </summary>
        public bool HasLyrics { get; set; }
        public bool IsReadOnly { get; set; }

        #region Common
        public ID3_TagTypes TagTypes { get; set; }
        public string Title { get; set; }
        public string Album { get; set; }
        public string Artist { get; set; }
        public string Genre { get; set; }
        public string Composer { get; set; }
        public string Comment { get; set; }
        public string Lyrics { get; set; }
        public string AlbumArtist { get; set; }
        public int TrackNo { get; set; }
        public int TotalTrack { get; set; } 
        public int DiscNum { get; set; }
        public int Year { get; set; }
        #endregion

        #region ID3V2
        public float SampleRate { get; set; }
        public int Bitrate { get; set; }
        public long PlayLength { get; set; }
        public bool IsVBR { get; set; }
        public int StreamChannelCount { get; set; }
        public int BPM { get; set; }
        public string AlbumArtPath { get; set; }
        public string AlbumArtLocalPath { get; set; }
        public string AlbumArtistArtPath { get; set; }
        public string ArtistArtPath { get; set; }
        public string GenreArtPath { get; set; }
        public string ITunesPodcastURL { get; set; }
        public string QuavilorPodcastURL { get; set; }
        public string EpisodeDownloadURL { get; set; }
        public string DateLastPlayed { get; set; }
        public int PlayCount { get; set; }
        public int MoodType { get; set; }
        public int Theme { get; set; }
        public int Volume { get; set; }
        public int Equalizer { get; set; }
        public string EqualizerName { get; set; }
        public int Price { get; set; }
        public int NonDRMPrice { get; set; }
        public string TrackID { get; set; }
        public string AlubmID { get; set; }
        public string ArtistID { get; set; }
        public string LyricsURL { get; set; }
        public string IsLimitedSong { get; set; }
        public string DatePublished { get; set; }
        public bool IsLicenseExpired { get; set; }
        public int NonDRM { get; set; }
        public int AllLifeDRM { get; set; }
        #endregion

        /// <summary>
        /// A public field rather than a property, so code that looks only at properties, such as
        /// WPF binding, does not see it. It is also kept apart from AlbumArtPath and
        /// AlbumArtLocalPath.
        /// </summary>
        public byte[] AlbumArtBuffer;

        /// <summary>
        /// Returns Title as is, so an instance fresh from the constructor prints as an empty
        /// string, and one whose Title was set to null returns null.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
