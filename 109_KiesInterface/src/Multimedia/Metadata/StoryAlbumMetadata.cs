/*
 * Records one story album's paths, sizes and time strings on top of MetadataBase.
 */
namespace Kies.Interface.Multimedia.Metadata
{
    public class StoryAlbumMetadata : MetadataBase
    {
        public StoryAlbumMetadata()
        {
        }

        /// <summary>
        /// Sets ID to -1, MediaType to MT_STORYALBUM, every path and time string to empty and every
        /// size to zero. The parameterless constructor instead leaves ID at 0 and the strings null.
        /// </summary>
        public StoryAlbumMetadata(string filePath)
        {
            FilePath = filePath;
            ID = -1L;
            MediaType = EMediaType.MT_STORYALBUM;
            CoverImagePath = string.Empty;
            PCCoverImagePath = string.Empty;
            PCFilePath = string.Empty;
            StartTime = string.Empty;
            EndTime = string.Empty;
            LastModifiedTime = string.Empty;
            CreateTime = string.Empty;
            CoverImageSize = 0L;
            FileSize = 0L;
            PCCoverImageSize = 0L;
            PCFileSize = 0L;
        }

        public long ID { get; set; }
        public string CoverImagePath { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string CreateTime { get; set; }
        public string LastModifiedTime { get; set; }
        /// <summary>
        /// The PC-prefixed path and size fields are stored apart from CoverImagePath,
        /// CoverImageSize and FileSize, and nothing links the pairs.
        /// </summary>
        public string PCCoverImagePath { get; set; }
        public long PCCoverImageSize { get; set; }
        public long CoverImageSize { get; set; }
        public string PCFilePath { get; set; }
        public long PCFileSize { get; set; }
    }
}
