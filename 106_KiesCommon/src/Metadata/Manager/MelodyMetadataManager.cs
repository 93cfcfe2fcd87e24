/*
 * Reads metadata for the four fixed melody extensions through a lazily created MelodyFileInfo
 * reader, taking only duration and bit rate from it.
 */
namespace Kies.Common.Metadata.Manager
{
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Metadata;
    using Un4seen.Bass;

    internal class MelodyMetadataManager : AudioMetadataManager
    {
        private string[] _SupportedExtension = new string[] { MusicDefinitions.MMF, MusicDefinitions.MA2, MusicDefinitions.MA3, MusicDefinitions.MA5 };
        private MelodyFileInfo _fileInfoLib;
        /// <summary>
        /// One reader per manager, created on the first Read.
        /// </summary>
        private MelodyFileInfo FileInfoLib
        {
            get
            {
                if (this._fileInfoLib == null)
                {
                    this._fileInfoLib = new MelodyFileInfo();
                }
                return this._fileInfoLib;
            }
        }
        public override string[] SuppotedExtension
        {
            get
            {
                return this._SupportedExtension;
            }
        }
        public override Kies.Interface.Multimedia.Metadata.MetadataBase Read(string path, bool bThumbnail)
        {
            MusicInfo t = new MusicInfo(path);
            bool isRead = this.FileInfoLib.GetFileInfo(ref t);
            // An unreadable file returns null before the base record is built.
            if (!isRead)
            {
                return null;
            }

            AudioMetadata meta = base.Read(path, bThumbnail) as AudioMetadata;
            meta.Duration = t.PlayLength;
            meta.BitRate = t.Bitrate;
            // Sampling rate is forced to zero instead of keeping the base value, and no title or
            // artist tags are copied.
            meta.SamplingRate = 0;
            return meta;
        }
    }
}
