/*
 * Abstract base for audio metadata managers, built on the BASS audio library. Read takes the
 * metadata object from the base reader, sets its read-only flag from the media type, and replaces
 * its title with the file name. Both Write overloads report false unless a subclass overrides
 * them. The helpers share one lazily created BassLibrary. Each helper opens a stream for the path,
 * queries length or bitrate, and frees that stream before returning.
 */
using System;

using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata.Manager
{
    using Un4seen.Bass;

    using System.IO;
    internal abstract class AudioMetadataManager : MetadataManagerBase
    {
        public override MetadataBase Read(string path, bool bThumbnail)
        {
            // The direct cast throws if the base reader returns anything other than an
            // AudioMetadata; CreateMetadata below supplies that type.
            var metadata = (AudioMetadata)base.Read(path, bThumbnail);
            // Only music and video stay editable; every other media type is marked read-only.
            metadata.IsReadOnly = ((int)metadata.MediaType & (int)(EMediaType.MT_AUDIO | EMediaType.MT_VIDEO)) == 0;
            // Any title set by the base reader is replaced, for example "C:\music\song.mp3"
            // becomes "song".
            metadata.Title = Path.GetFileNameWithoutExtension(path);
            return metadata;
        }

        public override bool Write(string path, MetadataBase metaData)
        {
            // Audio files are not writable at this level; subclasses that support tagging override
            // this or the four-argument overload.
            return false;
        }

        public virtual bool Write(string path, MetadataBase metaData, bool IsUpdateLyrics, bool IsUpdateAlbumArt)
        {
            return false;
        }

        /// <summary>
        /// Created on first access and then reused, so every helper and subclass read works through
        /// the same BassLibrary instance.
        /// </summary>
        protected BassLibrary BassLib
        {
            get
            {
                if(this._bassLib == null)
                {
                    _bassLib = new BassLibrary();
                }

                return _bassLib;
            }
        }

        private BassLibrary _bassLib = null;

        /// <summary>
        /// A file counts as supported when BASS reports a positive length. A DRM-protected file
        /// also counts, even if its length comes back zero or negative.
        /// </summary>
        protected bool IsSupportedByBass(string path)
        {
            bool bIspported = false;

            EMediaProperty drmType;
            var stream = this.BassLib.GetMusicStream(path, out drmType);
            var length = this.BassLib.GetMusicLengthFromStream(stream);

            if (length > 0)
            {
                bIspported = true;
            }
            else if (drmType == EMediaProperty.MP_DRM_PROTECTED)
            {
                bIspported = true;
            }
            else
            {
                bIspported = false;
            }

            // The stream is freed on every branch before the result is returned.
            this.BassLib.FreeMusicStream(stream);

            return bIspported;
        }

        /// <summary>
        /// 파일의 실제 Play Time 가지고 오기
        /// </summary>
        /// <param name="path">전체 경로</param>
        /// <param name="mediaType">미디어 타입</param>
        /// <param name="length">출력값</param>
        /// <returns>성공/실패 여부</returns>
        protected bool GetPlayLenghtByBass(string path, EMediaType mediaType, ref long length)
        {
            
            //Bass Services failed
            if (BassLib.InitResultCode == Un4seen.Bass.BASSError.BASS_ERROR_DEVICE)
            {
                // If BASS could not start because of a device error, no stream is opened and the
                // length is reported as 0. Other init results fall through and still try the
                // stream.
                length = 0;
                return false;
            }

            int stream = (int)BassLib.GetMusicStream(path, mediaType);
            length = (long)BassLib.GetMusicLengthFromStream(stream);
            BassLib.FreeMusicStream(stream);

            // True only means the query ran, not that it found a length; a file BASS cannot read
            // can still return true with a length of zero or less.
            return true;
        }

        protected override MetadataBase CreateMetadata()
        {
            return new AudioMetadata();
        }

        protected int GetBitrateByBass(string path)
        {
            // The handle starts at -1, so if GetMusicStream throws, the finally block is called
            // with -1. Any exception is swallowed and the bitrate stays 0.
            int stream = -1;
            int bitrate = 0;
            try
            {
                stream = BassLib.GetMusicStream(path);
                bitrate = BassLib.GetMusicBitrateFromStream(stream);
            }
            catch (Exception)
            {
            }
            finally
            {
                BassLib.FreeMusicStream(stream);
            }

            return bitrate;
        }
    }
}
