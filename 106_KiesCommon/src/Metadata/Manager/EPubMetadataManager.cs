/*
 * Reads and writes EPUB metadata through EPubFileInfo, moving fields between an EBookInfo and an
 * EBookMetadata. Both Read overloads fill an EBookInfo for the path, one of them with an extra
 * meta path, then GetMetadata copies its fields onto a fresh metadata object from the base reader.
 * Write first asks a lazily created DRM manager for the file's DRM type. It writes only when the
 * file has no DRM. Each EPubFileInfo is disposed right after its single call.
 */
namespace Kies.Common.Metadata.Manager
{
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.DRM;
    using Kies.Interface.Multimedia.Metadata;

    /// <summary>
    /// Class to control EPUB Metadata manager.
    /// </summary>
    internal class EPubMetadataManager : EBookMetadataManager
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
                    // The DRM manager is only needed by Write, so reads never create it.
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

        // call EPubFileInfo
        public override MetadataBase Read(string path, bool bThumbnail)
        {
            // GetFileInfo fills the EBookInfo by reference. When it fails, null is returned, and
            // bThumbnail has no effect on either path.
            EBookInfo eBookInfo = new EBookInfo(path);
            using (EPubFileInfo epubFileInfo = new EPubFileInfo())
            {
                if (epubFileInfo.GetFileInfo(ref eBookInfo))
                {
                    return this.GetMetadata(eBookInfo);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same as the two-argument Read, except metaPath is handed to GetFileInfo; failure also
        /// yields null.
        /// </summary>
        public override MetadataBase Read(string path, string metaPath, bool bThumbnail)
        {
            EBookInfo eBookInfo = new EBookInfo(path);
            using (EPubFileInfo epubFileInfo = new EPubFileInfo())
            {
                if (epubFileInfo.GetFileInfo(ref eBookInfo, metaPath))
                {
                    return this.GetMetadata(eBookInfo);
                }
            }

            return null;
        }
                
        public override bool Write(string path, MetadataBase metaData)
        {
            eDRMType eDrmType = (eDRMType)this.DRMManager.GetDRMType(path);
            // Only the NoExist and NonDRM types are written; any other DRM type returns false
            // without opening the file.
            if (eDrmType == eDRMType.NoExist || eDrmType == eDRMType.NonDRM)
            {
                // Metadata of any other type is not written and the method returns false.
                EBookMetadata eMetaData = metaData as EBookMetadata;
                if (eMetaData != null)
                {
                    EBookInfo eBookInfo = new EBookInfo(path);
                    eBookInfo.Title = eMetaData.Title;
                    eBookInfo.Category = eMetaData.Category;
                    eBookInfo.Copyright = eMetaData.Copyright;
                    eBookInfo.Date = eMetaData.Date;
                    eBookInfo.Author = eMetaData.Author;
                    eBookInfo.Publisher = eMetaData.Publisher;
                    // The book holds one date: a published date stands in only where no date is set.
                    if (eMetaData.Date == System.DateTime.MinValue)
                    {
                        eBookInfo.Date = eMetaData.PublishedDate;
                    }
                    eBookInfo.ISBN = eMetaData.ISBN;                    
                    eBookInfo.BookCover = eMetaData.BookCover;
                    eBookInfo.BookCoverPath = eMetaData.BookCoverPath;
                    eBookInfo.IsLicenseExpired = eMetaData.IsLicenseExpired;
                    eBookInfo.DRMProperty = eMetaData.DRMProperty;

                    // The result of SetFileInfo is captured inside the using block and returned
                    // after the EPubFileInfo has been disposed.
                    bool result = false;
                    using (EPubFileInfo epub = new EPubFileInfo())
                    {
                        result = epub.SetFileInfo(eBookInfo);
                    }

                    return result;
                }
            }

            return false;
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
        /// Read Meta data from DLL
        /// </summary>
        private EBookMetadata GetMetadata(EBookInfo eBookInfo)
        {
            // The base reader is called with thumbnail false whatever the caller asked.
            // BookCoverPath and PublishedDate are not copied back here, unlike in Write.
            EBookMetadata metadata = base.Read(eBookInfo.FilePath, false) as EBookMetadata;
            metadata.Title = eBookInfo.Title;
            metadata.Category = eBookInfo.Category;
            metadata.Copyright = eBookInfo.Copyright;
            metadata.Publisher = eBookInfo.Publisher;
            metadata.Date = eBookInfo.Date;
            metadata.Author = eBookInfo.Author;
            metadata.ISBN = eBookInfo.ISBN;
            metadata.BookCover = eBookInfo.BookCover;
            metadata.IsLicenseExpired = eBookInfo.IsLicenseExpired;
            metadata.DRMProperty = eBookInfo.DRMProperty;

            return metadata;
        }

        /// <summary>
        /// Internal variable to define supported extensions.
        /// </summary>
        private string[] _SupportedExtension = new string[] { EbookDefinitions.EPUB };
    }
}
