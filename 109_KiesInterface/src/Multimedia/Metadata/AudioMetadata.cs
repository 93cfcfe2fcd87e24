/*
 * Holds descriptive and technical data for one audio file, on top of MetadataBase's path, size,
 * type and Title fallback. Every member is a plain auto-property with no validation or coupling,
 * so strings start null and numbers zero until something fills them.
 */
namespace Kies.Interface.Multimedia.Metadata
{
    public class AudioMetadata : MetadataBase
    {
        public SupportedTagType TagType { get; set; }
        /// <summary>
        /// Duration and DurationString are stored separately, and nothing here keeps the text in
        /// step with the number.
        /// </summary>
        public long Duration { get; set; }
        public string DurationString { get; set; }
        public int BitRate { get; set; }
        public string Album { get; set; }
        public string TrackName { get; set; }
        public int TrackNo { get; set; }
        public string Artist { get; set; }
        public string Genre { get; set; }
        public string RecordedDate { get; set; }
        /// <summary>
        /// HasCover is not derived from AlbumArt or CoverMIME; each is set on its own, so they can
        /// disagree.
        /// </summary>
        public bool HasCover { get; set; }
        public string CoverMIME { get; set; }
        public string Codec { get; set; }
        public int SamplingRate { get; set; }
        public int Channel { get; set; }
        public int SamplingCount { get; set; }
        public int Delay { get; set; }
        public int StreamSize { get; set; }
        public bool HasLyrics { get; set; }
        public bool IsReadOnly { get; set; }
        public string Composer { get; set; }
        public string Publisher { get; set; }
        public string Comment { get; set; }
        public string Lyrics { get; set; }
        public string AlbumArtist { get; set; }
        public int TotalTrack { get; set; }
        public int DiscNum { get; set; }
        public int Year { get; set; }
        public int StreamChannelCount { get; set; }
        public int BPM { get; set; }
        public string OriginalPerformer { get; set; }
        public string Copyright { get; set; }
        public string URL { get; set; }
        public int Rating { get; set; }
        public int AlbumRating { get; set; }
        public string QuavilorPodcastURL { get; set; }
        public string QuavilorEpisodeURL { get; set; }
        /// <summary>
        /// A single EMediaProperty value, kept apart from the separate IsLicenseExpired flag below.
        /// </summary>
        public EMediaProperty DRMProperty { get; set; }
        public string DateLastPlayed { get; set; }
        public int PlayCount { get; set; }
        public int Equalizer { get; set; }
        public string EqualizerName { get; set; }
        public string TrackID { get; set; }
        public string AlubmID { get; set; }
        public string ArtistID { get; set; }
        public bool IsLicenseExpired { get; set; }
        public long dbID { get; set; }
        /// <summary>
        /// AlbumArtLocalPath below is an independent string, and setting one of the two does not
        /// touch the other.
        /// </summary>
        public byte[] AlbumArt { get; set; }
        public string AlbumArtLocalPath { get; set; }
    }
}
