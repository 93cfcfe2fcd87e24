/*
 * Holds one media file's PC path and size alongside its device-side identifier, path, size, memory
 * type and metadata. Sizes are unsigned 64-bit numbers, while width, height, shooting date,
 * duration and dimension are kept as strings. The constructor sets every string to empty and both
 * sizes to zero. Image is left null, so a missing thumbnail must be checked for null rather than
 * for an empty array.
 */
namespace Kies.Interface.Util
{
    public class DeviceMediaFileInfo
    {
        public string PCFilePath { get; set; }
        public ulong PCFileSize { get; set; }
        public bool CheckAudioJPEG { get; set; }
        public string DeviceSpecificID { get; set; }
        public string DeviceFilePath{ get; set; }
        public ulong fileSize{ get; set; }
        public string DeviceMemType { get; set; }
        public string metaWidth { get; set; }
        public string metaHeight { get; set; }
        public string metaShootingDate { get; set; }
        public string metaDuration { get; set; }
        public byte[] Image;
        public string ThumbnailPath;
        public string metaDimmension { get; set; }

        public DeviceMediaFileInfo()
        {
            this.PCFilePath = string.Empty;
            this.PCFileSize = 0;
            this.CheckAudioJPEG = false;
            this.DeviceSpecificID = string.Empty;
            this.DeviceFilePath = string.Empty;
            this.fileSize = 0;
            this.DeviceMemType = string.Empty;
            this.metaWidth = string.Empty;
            this.metaHeight = string.Empty;
            this.metaShootingDate = string.Empty;
            this.metaDuration = string.Empty;
            this.ThumbnailPath = string.Empty;
            this.metaDimmension = string.Empty;
        }
    }
}
