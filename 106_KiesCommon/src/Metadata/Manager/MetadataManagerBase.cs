/*
 * Base class for per-format metadata managers. Subclasses supply the accepted extensions, create
 * the concrete metadata object and implement writing. Read fills in what the file system and
 * FileFormat can tell about any file. The format, image and lyrics helpers are created lazily on
 * first access and then kept for the instance's lifetime.
 */
using System;
using System.Linq;
using System.IO;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Multimedia.Imaging;
using System.Windows;
using Kies.Common.MediaPlay;
using Kies.Common.Util;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata.Manager
{
    public abstract class MetadataManagerBase
    {
        private FileFormat _formatManager;
        private IImageHelper _imageHelper;
        private ILyricsHelper _lyricsHelper;

        #region Properties

        public abstract string[] SuppotedExtension { get; }

        #endregion

        #region Protected

        protected abstract MetadataBase CreateMetadata();

        #endregion

        /// <summary>
        /// Returns the extension with its dot, lower-cased. For example, "Song.MP3" gives ".mp3",
        /// so SuppotedExtension entries must be written the same way to match.
        /// </summary>
        public static string GetExtension(string path)
        {
            return Path.GetExtension(path).ToLowerInvariant();
        }

        public static bool CheckExtension(string path, string[] supportedExtensions)
        {
            string extension = GetExtension(path);
            return supportedExtensions.Contains(extension);
        }
        
        public virtual bool IsSupported(string path)
        {
            // The file must exist as well as carry a listed extension.
            bool isExist = File.Exists(path);
            return isExist && CheckExtension(path, SuppotedExtension);
        }

        public virtual MetadataBase Read(string path, bool bThumbnail)
        {
            MetadataBase metadata = CreateMetadata();
            metadata.FilePath = path;
            metadata.FileName = Path.GetFileName(path);
            // Extention keeps the file's original casing, unlike GetExtension.
            metadata.Extention = Path.GetExtension(path);

            // FileInfo.Length throws FileNotFoundException when the file is absent, so Read needs
            // an existing path.
            FileInfo info = new FileInfo(path);

            metadata.FileSize = info.Length;
            metadata.CreateDate = info.CreationTime;
            metadata.ModifyDate = info.LastWriteTime;
            // Title starts out as the full file name, extension included.
            metadata.Title = info.Name;

            metadata.MediaType = FormatManager.RetrieveFileMediaType(path);
            metadata.Format = FormatManager.GetMediaTypeString(metadata.MediaType);

            return metadata;
        }

        

        public abstract bool Write(string path, MetadataBase metaData);

        public FileFormat FormatManager
        {
            get
            {
                if (_formatManager == null)
                {
                    _formatManager = new FileFormat();
                }

                return _formatManager;
            }
        }

        public IImageHelper ImageHelper
        {
            get
            {
                if (_imageHelper == null)
                {
                    _imageHelper = new Kies.Common.MediaPlay.ImageUtility();
                }

                return _imageHelper;
            }
        }

        public ILyricsHelper LyricsHelper
        {
            get
            {
                if (_lyricsHelper == null)
                {
                    // The region is read from RegistryManager only once, at first access. Later
                    // region changes do not reach the cached helper.
                    _lyricsHelper = new LyricsHelper(RegistryManager.Region);
                }

                return _lyricsHelper;
            }
        }
    }
}
