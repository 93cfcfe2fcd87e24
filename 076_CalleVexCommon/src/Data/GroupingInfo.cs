/*
 * Plain data holders for one grouping of media: a title, a grouping type, image bytes, an item
 * count and a size, with music, photo and video subtypes. InitData fills several properties in one
 * call, and the music overloads build on the base one by chaining.
 */
namespace CalleVex.Common.Data
{
    #region CM GroupingInfo

    public class CMGroupingInfo
    {
        public string Title { get; set; }

        public CMGroupingType CMGroupingType { get; set; }

        public byte[] Image { get; set; }

        public int Count { get; set; }

        public int Size { get; set; }

        public void InitData(string title, CMGroupingType cmGroupingType, byte[] image, int count, int size)
        {
            this.Title = title;
            this.CMGroupingType = cmGroupingType;
            this.Image = image;
            this.Count = count;
            this.Size = size;
        }

        public CMGroupingInfo() { }
    }

    public class MusicGroupInfo : CMGroupingInfo
    {
        public int PlayLength { get; set; }
        public int Rating { get; set; }
        public string AlbumArtistName { get; set; }
        public int AlbumCount { get; set; }

        /// <summary>
        /// The argument order differs from the base overload: playLength comes before size and
        /// rating here, while the base takes size last. AlbumArtistName and AlbumCount are left
        /// unchanged.
        /// </summary>
        public void InitData(string title, CMGroupingType cmGroupingType, byte[] image, int count, int playLength, int size, int rating)
        {
            InitData(title, cmGroupingType, image, count, size);
            this.PlayLength = playLength;
            this.Rating = rating;
        }

        private void InitData(string title, CMGroupingType cmGroupingType, byte[] image, int count, int playLength, int size, int rating, string albumArtistName, int albumCount)
        {
            InitData(title, cmGroupingType, image, count, playLength, size, rating);
            this.AlbumArtistName = albumArtistName;
            this.AlbumCount = albumCount;
        }

        public MusicGroupInfo() { }
    }

    public class PhotoGroupInfo : CMGroupingInfo
    {
        public PhotoGroupInfo() { }
    }

    /// <summary>
    /// No InitData sets PlayLength, so it stays 0 unless it is assigned directly.
    /// </summary>
    public class VideoGroupInfo : CMGroupingInfo
    {
        public int PlayLength { get; set; }
        public VideoGroupInfo() { }
    }

    #endregion
}
