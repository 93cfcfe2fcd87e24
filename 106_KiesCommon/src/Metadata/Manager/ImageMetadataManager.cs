/*
 * Reads image metadata for files with any extension from the image definitions list, and can
 * attach a scaled-down thumbnail. Read calls GetImageMetadata, which gets the base record and has
 * MediaFile fill in the image fields. If asked, Read then calls GetThumbnailImage, which uses the
 * Width and Height that step filled in. Writing is not supported.
 */
namespace Kies.Common.Metadata.Manager
{
    using System;
    using System.IO;
    using System.Windows.Media.Imaging;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Imaging;
    using Kies.Interface.Multimedia.Metadata;
    using Kies.Common.Util;

    internal class ImageMetadataManager : MetadataManagerBase
    {
        /// <summary>
        /// The extension list is fetched once in the constructor and returned as is by
        /// SuppotedExtension.
        /// </summary>
        private string[] _SupportedExtension;
        public ImageMetadataManager()
        {
            _SupportedExtension = KiesSupportedMediaDefinitions.ImageDefinitions.GetExtensions();
        }
        public override string[] SuppotedExtension
        {
            get
            {
                return _SupportedExtension;
            }
        }
        /// <summary>
        /// Returns false and leaves Image unchanged when the path is empty or the file does not
        /// exist. Otherwise it stores the decoded, scaled-down bitmap in Image as bytes.
        /// </summary>
        private bool GetThumbnailImage(ImageMetadata metadata)
        {
            if (string.IsNullOrEmpty(metadata.FilePath) || !File.Exists(metadata.FilePath))
            {
                return false;
            }
            // The target size is the shared default thumbnail size.
            BitmapSource source = ImageHelper.LoadScaleDownImage(metadata.FilePath, new System.Windows.Size((double)metadata.Width, (double)metadata.Height), ImagingProperties.KiesDefaultThumbnailSize);
            metadata.Image = ImageHelper.ConvertImageToByteArray(source);

            return true;
        }
        public override MetadataBase Read(string path, bool bThumbnail)
        {
            ImageMetadata metadata = null;
            try
            {
                // Exif detail is not requested here; calling GetImageMetadata with true is the way
                // to get it.
                metadata = GetImageMetadata(path, false);
                if (bThumbnail)
                {
                    // The bool result is ignored, so a missing file just leaves Image unset.
                    GetThumbnailImage(metadata);
                }
                return metadata;
            }
            catch (Exception exception)
            {
                // Any failure, including one during thumbnail scaling, is logged and turned into a
                // null result.
                OBRARENLogger.Log(exception.ToString());
                metadata = null;
            }
            return metadata;
        }
        public ImageMetadata GetImageMetadata(string path, bool isDetailExifInfo)
        {
            // The direct cast throws if the base result is not an ImageMetadata; CreateMetadata
            // below supplies that type.
            ImageMetadata metadata = (ImageMetadata) base.Read(path, false);
            MediaFile.GetImageMetadata(metadata, isDetailExifInfo);
            return metadata;
        }
        public override bool IsSupported(string path)
        {
            // A file must both pass the base extension check and exist on disk.
            if (!base.IsSupported(path) || !File.Exists(path))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Always reports failure, so image metadata is read-only here.
        /// </summary>
        public override bool Write(string path, MetadataBase metaData)
        {
            return false;
        }
        protected override MetadataBase CreateMetadata()
        {
            return new ImageMetadata();
        }
    }
}
