/*
 * Reads music metadata for the filtered extension list through a lazily created M4AFileInfo
 * reader. It copies that reader's tags and stream properties onto the base audio record. If
 * BassLib reported a device error at initialisation, nothing is read.
 */
namespace Kies.Common.Metadata.Manager
{
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Metadata;
    using Un4seen.Bass;

    internal class M4AMetadataManager : AudioMetadataManager
    {
        /// <summary>
        /// Keeps only the music definitions whose media type equals the value tested in the
        /// delegate.
        /// </summary>
        private string[] _SupportedExtension = KiesSupportedMediaDefinitions.MusicDefinitions.GetExtensions(delegate(KiesMediaType p) {
            return ((int) p.MediaType) == 0x1000020;
        });
        private M4AFileInfo _fileInfoLib;
        /// <summary>
        /// Created on first use and then reused for every Read on this manager.
        /// </summary>
        private M4AFileInfo FileInfoLib
        {
            get
            {
                if (this._fileInfoLib == null)
                {
                    this._fileInfoLib = new M4AFileInfo();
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
            // To callers, a null result here looks the same as an unreadable file.
            if (BassLib.InitResultCode == BASSError.BASS_ERROR_DEVICE)
            {
                return null;
            }
            MusicInfo t = new MusicInfo(path);
            bool isRead = this.FileInfoLib.GetFileInfo(ref t);
            if (!isRead)
            {
                return null;
            }
            // The base record is built only after the reader succeeds, and DRM is always marked as
            // absent.
            AudioMetadata meta = base.Read(path, bThumbnail) as AudioMetadata;
            meta.Duration = t.PlayLength;
            meta.SamplingRate = (int)t.SampleRate;
            meta.BitRate = t.Bitrate;
            meta.DRMProperty = EMediaProperty.MP_NON_DRM;
            meta.Album = t.Album;
            meta.Title = t.Title;
            meta.Artist = t.Artist;
            meta.TrackNo = t.TrackNo;
            meta.Year = t.Year;
            meta.Genre = t.Genre;
            return meta;
        }
    }
}
