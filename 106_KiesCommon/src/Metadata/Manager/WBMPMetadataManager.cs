/*
 * Image metadata manager for WBMP files. Read decodes the file to get width, height, title and
 * creation date when the header check passes. FillDataForDB then sets the media type and a
 * scaled-down thumbnail, using the width and height already on the object. IsSupported layers the
 * base check, file existence, the header check and a full decode, and reports false on any
 * exception. Write always reports false.
 */
namespace Kies.Common.Metadata.Manager
{
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Imaging;
    using Kies.Interface.Multimedia.Imaging.WBMP;
    using Kies.Interface.Multimedia.Metadata;
    
    using System.IO;
	using System.Windows;

    internal class WBMPMetadataManager : MetadataManagerBase
    {
        /// <summary>
        /// Internal variable to define supported extensions.
        /// </summary>
        private string[] _SupportedExtension = new string[] { ImageDefinitions.WBMP };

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

        /// <summary>
        /// Width and Height must already be set on the metadata, since they are passed as the
        /// source size for scaling down to the default thumbnail size.
        /// </summary>
        private void FillDataForDB(string path, ImageMetadata metadata)
        {
            metadata.MediaType = FormatManager.RetrieveFileMediaType(path);

            var bmp = ImageHelper.LoadScaleDownImage(path, new System.Windows.Size(metadata.Width, metadata.Height), ImagingProperties.KiesDefaultThumbnailSize);
            metadata.Image = ImageHelper.ConvertImageToByteArray(bmp);
        }

        public override MetadataBase Read(string path, bool bThumbnail)
        {
            ImageMetadata iMetaData = (ImageMetadata)base.Read(path, bThumbnail);

            // A file that fails this check skips decoding but still goes through FillDataForDB
            // with the base reader's width and height.
            bool ret = WBMPBitmap.IsWBMP(path);
            if (ret == true)
            {
                WBMPBitmapDecoder decoder = new WBMPBitmapDecoder();
                WBMPBitmap temp = decoder.Decode(path);
               
                iMetaData.Width = temp.Size.Width;
                iMetaData.Height = temp.Size.Height;
                // The title keeps the extension, for example "logo.wbmp" stays "logo.wbmp", unlike
                // the audio managers.
                iMetaData.Title = Path.GetFileName(path);
                iMetaData.CreateDate = File.GetCreationTime(path);
            }
            
            // The thumbnail is built whether or not bThumbnail was requested.
            this.FillDataForDB(path, iMetaData);

            return iMetaData;
        }

        /// <summary>
        /// check up the support file format.
        /// </summary>
        /// <param name="path"></param>
        /// <returns>Return true if the file format is one of suppoerted ones.</returns>
        public override bool IsSupported(string path)
        {
            bool ret = base.IsSupported(path);
            if(ret == false)
            {
                return false;
            }

            // The file system is only checked after the base check passes.
            ret = File.Exists(path);
            if(ret == false)
            {
                return false;
            }
            
            try
            {
                ret = false;
                using (Stream stream = File.OpenRead(path))
                {
                    // The header check reads by path while decoding reads the stream already
                    // opened above.
                    ret = WBMPBitmap.IsWBMP(path);

                    if(ret == true)
                    {
                        WBMPBitmapDecoder decoder = new WBMPBitmapDecoder();
                        WBMPBitmap image = decoder.Decode(stream);
                        // A file is supported only if decoding gives a non-empty size and a
                        // bitmap.
                        ret = !image.Size.IsEmpty && image.Bitmap != null;
                    }
                    else
                    {
                        ret = false;
                    }

                    stream.Close();
                    stream.Dispose();
                }
                return ret;
            }
            catch (System.Exception)
            {
                // Any failure to open or decode the file makes it count as unsupported.
                return false;
            }
        }

        /// <summary>
        /// WBMP metadata is never written back.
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
