/*
 * Reads PDF metadata through PDFFileInfo into an EBookInfo and copies its fields onto the metadata
 * object from the base reader. Writing is inherited from EBookMetadataManager, which reports
 * false. Failure to read the file info yields null.
 */
namespace Kies.Common.Metadata.Manager
{
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.DRM;
    using Kies.Interface.Multimedia.Metadata;

    /// <summary>
    /// Class to control PDF Metadata manager.
    /// </summary>
    internal class PDFMetadataManager : EBookMetadataManager
    {
        /// <summary>
        /// Internal DRM Manager object.
        /// </summary>
        private IDRMManager _manager;

        /// <summary>
        /// Gets DRM Manager object.
        /// </summary>
        private IDRMManager DRMManager
        {
            get
            {
                if (this._manager == null)
                {
                    this._manager = new DRM.DRMManager();
                }

                return this._manager;
            }
        }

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

        public override MetadataBase Read(string path, bool bThumbnail)
        {
            EBookInfo eBookInfo = new EBookInfo(path);
            bool result = false;
            // The PDFFileInfo is disposed before the result is checked, so everything needed must
            // already be copied into eBookInfo.
            using (PDFFileInfo pdfFileInfo = new PDFFileInfo(path))
            {
                result = pdfFileInfo.GetFileInfo(ref eBookInfo);    
            }           

            // On failure null is returned without calling the base reader.
            if (result == true)
            {
                // Unlike the EPUB manager, the caller's bThumbnail is passed on to the base reader
                // here.
                EBookMetadata metaData = base.Read(path, bThumbnail) as EBookMetadata;
                metaData.Title = eBookInfo.Title;
                metaData.Category = eBookInfo.Category;
                metaData.Copyright = eBookInfo.Copyright;
                metaData.Publisher = eBookInfo.Publisher;
                metaData.Date = eBookInfo.Date;
                metaData.Author = eBookInfo.Author;
                metaData.ISBN = eBookInfo.ISBN;
                metaData.BookCover = eBookInfo.BookCover;
                metaData.IsLicenseExpired = eBookInfo.IsLicenseExpired;
                metaData.DRMProperty = eBookInfo.DRMProperty;

                return metaData;
            }

            return null;
        }

        /// <summary>
        /// Create the instance of ebook metadata object.
        /// </summary>
        /// <returns>EBook metadata object.</returns>
        protected override MetadataBase CreateMetadata()
        {
            return new EBookMetadata();
        }

        /// <summary>
        /// Internal variable to define supported extensions.
        /// </summary>
        private string[] _SupportedExtension = new string[] { EbookDefinitions.PDF };
    }
}
