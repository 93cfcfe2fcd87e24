/*
 * Adds image dimensions, EXIF details, thumbnail data and user tags to MetadataBase; every member
 * is a plain settable value except the derived Resolution.
 */
namespace Kies.Interface.Multimedia.Metadata
{
    public class ImageMetadata : MetadataBase
    {
        public string MimeType { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Computed on each read as Width * Height in int, so 4000 x 3000 gives 12,000,000.
        /// Products above int.MaxValue wrap in an unchecked context.
        /// </summary>
        public int Resolution
        {
            get { return Width * Height; }
            private set { }
        }

        public bool IsCheckAudioJPEGFlag { get; set; }
        /// <summary>
        /// May be null; nothing here creates an ExifInfo.
        /// </summary>
        public ExifInfo Exif { get; set; }
        public bool IsManaged { get; set; }
        public string DatePictured { get; set; }
        public string Color { get; set; }
        public string CameraModel { get; set; }
        public string Creator { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        public byte[] Image { get; set; }
        public string ThumbnailPath { get; set; }
        public int Rating { get; set; }
        public bool IsChecked { get; set; }
        public string Tag { get; set; }
        public int ReservedInt { get; set; }
        public bool ReservedBool { get; set; }
        public string ReservedText { get; set; }
        public string ImageDPIInfo { get; set; }
    }
}
