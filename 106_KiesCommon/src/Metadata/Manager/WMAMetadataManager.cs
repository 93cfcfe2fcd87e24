/*
 * Reads and writes WMA, ASF and PYA tags and album art through one WMAFileInfo instance, created
 * on first use and shared by every method here. IsSupported adds a content check to the extension
 * check. Read copies tags and stream values onto the base audio record and marks DRM files
 * read-only, and Write copies the record back into a MusicInfo. The artwork methods implement
 * IArtworkManager by calling the library's album-art functions, and the BitmapImage overloads
 * convert through ImageHelper.
 */
namespace Kies.Common.Metadata.Manager
{
    using System;
    using System.Windows.Media.Imaging;
    using System.Drawing;
    using System.IO;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Metadata;

    internal class WMAMetadataManager : AudioMetadataManager , IArtworkManager
    {
        private string[] _SuppotedExtension = new string[] { MusicDefinitions.WMA, MusicDefinitions.ASF, MusicDefinitions.PYA };
        private WMAFileInfo _fileInfoLib;
        private WMAFileInfo FileInfoLib
        {
            get
            {
                if (_fileInfoLib == null)
                {
                    _fileInfoLib = new WMAFileInfo();
                }

                return _fileInfoLib;
            }
        }

        public override string[] SuppotedExtension
        {
            get
            {
                return _SuppotedExtension;
            }
        }

        /// <summary>
        /// An extension match alone is not enough: the library must also report the file's type as
        /// MT_AUDIO, otherwise the result is false.
        /// </summary>
        public override bool IsSupported(string path)
        {
            bool bResult = base.IsSupported(path);
            
            if(bResult)
            {
                WMAFileInfo fileInfo = FileInfoLib;
                EMediaType eMediaType = fileInfo.GetFileType(path);
                if (eMediaType == EMediaType.MT_AUDIO)
                {
                    return true;
                }
                return false;
            }
            return bResult;   
        }

        public override MetadataBase Read(string path, bool bThumbnail)
        {
            WMAFileInfo fileInfoLib = FileInfoLib; 

            MusicInfo t = new MusicInfo(path);
            // If the library fails, no base record is built and null is returned.
            bool isRead = fileInfoLib.GetFileInfo(ref t);

            if (isRead)
            {
                AudioMetadata meta = base.Read(path, bThumbnail) as AudioMetadata;
                meta.FileName = t.FileName;
                meta.FilePath = t.FilePath;
                meta.FileSize = (int)t.FileSize;
                meta.Title = t.Title;
                meta.Album = t.Album;
                meta.Artist = t.Artist;
                meta.AlbumArtist = t.AlbumArtist;
                meta.Genre = t.Genre;
                meta.Composer = t.Composer;
                meta.Comment = t.Comment;
                meta.Lyrics = t.Lyrics;
                meta.AlbumArt = t.AlbumArtBuffer;
                meta.TrackNo = t.TrackNo;
                meta.TotalTrack = t.TotalTrack;
                meta.Year = t.Year;
                meta.SamplingRate = (int)t.SampleRate;
                meta.BitRate = t.Bitrate;
                meta.Duration = t.PlayLength;
                // A .pya extension in any letter case marks the file as DRM protected, whatever
                // the library reports. For example, Song.PYA is lowercased to .pya and matches.
                if (Path.GetExtension(path).ToLower().Equals(".pya"))
                {
                    meta.DRMProperty = EMediaProperty.MP_DRM_PROTECTED;
                }
                else
                {
                    meta.DRMProperty = (EMediaProperty)t.MediaProperty;
                }

                // Any DRM state other than MP_NON_DRM makes the record read-only.
                meta.IsReadOnly = (meta.DRMProperty != EMediaProperty.MP_NON_DRM);
                return meta;
            }

            return null;
        }        

        public override bool Write(string path, MetadataBase metaData)
        {
            return Write(path, metaData, true, true);
        }

        /// <summary>
        /// Non-audio metadata returns false. The media type is always set to MT_AUDIO_WMA, even for
        /// ASF or PYA paths.
        /// </summary>
        public override bool Write(string path, MetadataBase metaData, bool isUpdateLyrics, bool isUpdateAlbumArt)
        {
            WMAFileInfo fileInfoLib = FileInfoLib;
            MusicInfo t = new MusicInfo(path);

            AudioMetadata audioMeta = metaData as AudioMetadata;
            if (audioMeta != null)
            {
                t.FileName = audioMeta.FileName;
                t.FilePath = audioMeta.FilePath;
                // FileSize is converted to ulong for the library.
                t.FileSize = (ulong)audioMeta.FileSize;
                t.MediaType = EMediaType.MT_AUDIO_WMA;
                t.Title = audioMeta.Title;
                t.Album = audioMeta.Album;
                t.Artist = audioMeta.Artist;
                t.AlbumArtist = audioMeta.AlbumArtist;
                t.Genre = audioMeta.Genre;
                t.Composer = audioMeta.Composer;
                t.Comment = audioMeta.Comment;
                t.Lyrics = audioMeta.Lyrics;
                t.AlbumArtBuffer = audioMeta.AlbumArt;
                t.TrackNo = audioMeta.TrackNo;
                t.TotalTrack = audioMeta.TotalTrack;
                t.Year = audioMeta.Year;
                t.SampleRate = audioMeta.SamplingRate;
                t.Bitrate = audioMeta.BitRate;
                t.PlayLength = audioMeta.Duration;
                t.MediaProperty = (int)audioMeta.DRMProperty;

                // isUpdateLyrics is forwarded, and the third argument is fixed at true.
                return fileInfoLib.SetFileInfo(t, isUpdateLyrics, true);
            }
            return false;
        }

        /// <summary>
        /// Removal is done by updating the picture of the given type with a null buffer.
        /// </summary>
        public bool RemoveArtwork(string path, ID3_PictureType pictureType)
        {
            WMAFileInfo fileInfoLib = FileInfoLib;
            return fileInfoLib.UpdateAlbumArtEx(path, null, pictureType);
        }

        /// <summary>
        /// Resizing is not supported, so this always reports false.
        /// </summary>
        public bool ResizeArtwork(string path, Size newSize, ID3_PictureType pictureType)
        {
            return false;
        }

        public bool SetArtwork(string path, byte[] imageBuffer, ID3_PictureType pictureType)
        {
            WMAFileInfo fileInfoLib = FileInfoLib;
            return fileInfoLib.UpdateAlbumArtEx(path, imageBuffer, pictureType);
        }

        /// <summary>
        /// Converts the image to bytes with ImageHelper, then calls the byte-array overload.
        /// </summary>
        public bool SetArtwork(string path, BitmapImage image, ID3_PictureType pictureType)
        {
            byte[] artBuffer = ImageHelper.ConvertImageToByteArray(image);
            return SetArtwork(path, artBuffer, pictureType);
        }

        /// <summary>
        /// Returns the library's result, with imgBuffer set by the library call.
        /// </summary>
        public bool GetArtwork(string path, out byte[] imgBuffer, ID3_PictureType pictureType)
        {
            WMAFileInfo fileInfoLib = FileInfoLib;
            return fileInfoLib.GetAlbumArtEx(path, out imgBuffer, pictureType);
        }

        /// <summary>
        /// image stays null when the read fails or returns no buffer, but the library's success
        /// flag is still returned. Callers should therefore check image as well as the result.
        /// </summary>
        public bool GetArtwork(string path, out BitmapImage image, ID3_PictureType pictureType)
        {
            image = null;
            byte[] artBuffer = null;
            bool bRet = GetArtwork(path, out artBuffer, pictureType);
            if (bRet && artBuffer != null)
            {
                image = ImageHelper.ByteArrayToBitmapImage(artBuffer);
            }
            return bRet;
        }
    }
}
