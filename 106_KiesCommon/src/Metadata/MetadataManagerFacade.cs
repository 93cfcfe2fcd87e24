/*
 * Implements IMetadataManager by sending each request to the factory map for its media kind. Reads
 * go through a chain of GetMetaData overloads that ends in one method, which looks up the manager,
 * checks support, reads and then checks the result. Writes go through SetMetaData with a write
 * delegate, so each caller can choose which Write overload runs. Helper managers are created
 * lazily and cached, and two formatters turn seconds and byte counts into display text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Media;
using ImageMetadata = Kies.Interface.Multimedia.Metadata.ImageMetadata;

using Kies.Locale.Resources;
using Kies.Common.Util;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using Kies.Common.Metadata.Manager;

namespace Kies.Common.Metadata
{
    public class MetadataManagerFacade : IMetadataManager
    {
        private MetadataManagerFactory _factory;
        internal MetadataManagerFactory Factory
        {
            get
            {
                if (null == this._factory)
                {
                    this._factory = new MetadataManagerFactory();
                }
                return this._factory;
            }
        }

        private List<string> _EqualizerList;

        /// <summary>
        /// The first entry is the localized empty label, followed by fixed preset names in a set
        /// order.
        /// </summary>
        public List<string> EqualizerList
        {
            get
            {
                if (null == this._EqualizerList)
                {
                    this._EqualizerList = new List<string>();
                    this._EqualizerList.Add(Res.MNU_Empty);
                    this._EqualizerList.Add("Studio");
                    this._EqualizerList.Add("Rock");
                    this._EqualizerList.Add("Classical");
                    this._EqualizerList.Add("Jazz");
                    this._EqualizerList.Add("Balad");
                    this._EqualizerList.Add("Club");
                    this._EqualizerList.Add("R&B");
                    this._EqualizerList.Add("Dance");
                    this._EqualizerList.Add("Cafe");
                    this._EqualizerList.Add("Concert");
                    this._EqualizerList.Add("Church");
                }
                return this._EqualizerList;
            }
        }

        /// <summary>
        /// Equivalent to isPodcast false with thumbnails requested.
        /// </summary>
        private bool GetMetaData<T>(string path, out T metadata, IDictionary<string, MetadataManagerBase> map) where T : MetadataBase
        {
            return this.GetMetaData(false, path, out metadata, map);
        }

        private bool GetMetaData<T>(string path, out T metadata, IDictionary<string, MetadataManagerBase> map, bool bThumbnail) where T : MetadataBase
        {
            return this.GetMetaData(false, path, out metadata, map, bThumbnail);
        }

        /// <summary>
        /// Forwards with bThumbnail true, so podcast-aware reads always request thumbnails.
        /// </summary>
        private bool GetMetaData<T>(bool isPodcast, string path, out T metadata, IDictionary<string, MetadataManagerBase> map) where T : MetadataBase
        {

            return this.GetMetaData<T>(isPodcast, path, out metadata, map, true);
        }

        /// <summary>
        /// Returns false with null metadata for an empty path, an unknown extension, an unsupported
        /// file, a null read, or any exception, which is logged. A failed validation below returns
        /// false but leaves the read metadata in the out value.
        /// </summary>
        private bool GetMetaData<T>(bool isPodcast, string path, out T metadata, IDictionary<string, MetadataManagerBase> map, bool bThumbnail) where T : MetadataBase
        {
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    MetadataManagerBase mgr = this.Factory.GetManager(path, map);
                    if (null != mgr)
                    {
                        bool supported = mgr.IsSupported(path);
                        if (supported)
                        {
                            // If the manager returns a different metadata type, the cast throws
                            // InvalidCastException, and the catch turns that into null and false.
                            metadata = (T)mgr.Read(path, bThumbnail);
                            if(null != metadata)
                            {
                                if (metadata is AudioMetadata)
                                {
                                    AudioMetadata a = metadata as AudioMetadata;
                                    if (mgr.LyricsHelper.IsLyricsServiceAvailable)
                                    {
                                        // When the lyrics service is available, lyrics count if
                                        // the service has them or the file embeds them. Otherwise
                                        // only embedded lyrics count.
                                        a.HasLyrics = mgr.LyricsHelper.Lyrics.HasLyrics(metadata.FilePath) || !string.IsNullOrEmpty(a.Lyrics);
                                    }
                                    else
                                    {
                                        a.HasLyrics = !string.IsNullOrEmpty(a.Lyrics);
                                    }
                                    // Audio without a positive duration counts as unreadable,
                                    // except for podcasts.
                                    if (!isPodcast && a.Duration <= 0)
                                    {
                                        return false;
                                    }
                                }
                                else if (metadata is ImageMetadata)
                                {
                                    ImageMetadata m = metadata as ImageMetadata;
                                    // An image with zero width or zero height is rejected, though
                                    // the metadata object is still returned.
                                    if(m.Width == 0 || m.Height == 0)
                                    {
                                        return false;
                                    }
                                }
                                return true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(e.ToString());
                    metadata = null;
                    return false;
                }
            }
            metadata = null;
            return false;
        }

        private bool SetMetaData<T>(string path, T metadata, IDictionary<string, MetadataManagerBase> map) where T : MetadataBase
        {
            return this.SetMetaData<T>(path, metadata, (p, mngr, meta) => { return mngr.Write(p, meta); }, map);
        }

        /// <summary>
        /// Requires an existing file and a manager for its extension, and otherwise returns false.
        /// Exceptions from the write delegate are not caught here.
        /// </summary>
        private bool SetMetaData<T>(string path, T metadata, Func<string, MetadataManagerBase, T, bool> writeFunc, IDictionary<string, MetadataManagerBase> map) where T : MetadataBase
        {
            if (!string.IsNullOrEmpty(path))
            {
                FileInfo info = new FileInfo(path);
                if (info.Exists)
                {
                    MetadataManagerBase mgr = this.Factory.GetManager(path, map);
                    if (null != mgr)
                    {
                        return writeFunc(path, mgr, metadata);
                    }
                }
            }
            return false;
        }

        public bool GetImageMetadata(string path, out ImageMetadata metadata)
        {
            return GetImageMetadata( path, out metadata, true);
        }

        public bool GetImageMetadata(string path, out ImageMetadata metadata, bool isGetThumbnail)
        {
            return this.GetMetaData<ImageMetadata>(path, out metadata, this.Factory.ImageManagerMap, isGetThumbnail);
        }

        /// <summary>
        /// Only ImageMetadataManager can return true here; other managers still fill the metadata
        /// but the call returns false. An extension with no manager returns false with null metadata.
        /// </summary>
        public bool GetDetailImageMetadata(string path, out ImageMetadata imageMetadata)
        {
            MetadataManagerBase mgr = this.Factory.GetManager(path, this.Factory.ImageManagerMap);
            if (mgr is ImageMetadataManager)
            {
                ImageMetadataManager imageMetaMgr = (ImageMetadataManager)mgr;
                imageMetadata = imageMetaMgr.GetImageMetadata(path, true);

                if (null != imageMetadata)
                {
                    return true;
                }

                return false;
            }
            else
            {
                // A manager that reads something other than ImageMetadata makes this cast throw,
                // and the exception reaches the caller.
                imageMetadata = null == mgr ? null : (ImageMetadata)mgr.Read(path, false);
                return false;
            }
        }

        public bool GetVideoMetadata(string path, out VideoMetadata metadata)
        {
            return GetVideoMetadata(path, out metadata, true);
        }

        public byte[] GetVideoThumbnail( string path)
        {
            VideoInfo videoInfo = new VideoInfo( path );
            VideoFileInfo fileInfo = new VideoFileInfo();
            // The thumbnail bytes come from VideoFileInfo for the same path.
            return fileInfo.GetVideoThumbnail(path);
        }

        public bool GetVideoMetadata(string path, out VideoMetadata metadata, bool bThumbnail)
        {
            return this.GetMetaData<VideoMetadata>(path, out metadata, this.Factory.VideoManagerMap, bThumbnail);
        }

        public bool GetAudioMetadata(string path, out AudioMetadata metadata)
        {
            return GetAudioMetadata(false, path, out metadata);
        }

        public bool GetAudioMetadata(bool isPodcast, string path, out AudioMetadata metadata)
        {
            // Genre normalization runs only on success, so a failed read returns its metadata
            // unchanged.
            bool ret = this.GetMetaData<AudioMetadata>(isPodcast, path, out metadata, this.Factory.AudioManagerMap);
            if (ret && null != metadata)
            {
                metadata.Genre = GenreManager.ConvertEmptyGenreToUnknownGenre(metadata.Genre);
            }
            return ret;
        }

        public bool GetEBookMetadata(string path, out EBookMetadata metadata)
        {
            return this.GetMetaData<EBookMetadata>(path, out metadata, this.Factory.EBookManagerMap);
        }

        /// <summary>
        /// Unlike the map-based read, this path requires the file to exist. It passes metaPath to
        /// the e-book manager and swallows exceptions without logging them.
        /// </summary>
        public bool GetEBookMetadata(string path, string metaPath, out EBookMetadata metadata)
        {
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    FileInfo info = new FileInfo(path);
                    if (info.Exists)
                    {
                        EBookMetadataManager mgr = (EBookMetadataManager)this.Factory.GetManager(path, this.Factory.EBookManagerMap);
                        if (null != mgr)
                        {
                            bool supported = mgr.IsSupported(path);
                            if (supported)
                            {
                                metadata = (EBookMetadata)mgr.Read( path, metaPath, false);
                                if (null != metadata)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    metadata = null;
                    return false;
                }
            }
            metadata = null;
            return false;
        }

        public bool SetMetadata(string path, EBookMetadata data)
        {
            return this.SetMetaData<EBookMetadata>(path, data, this.Factory.EBookManagerMap);
        }

        public bool SetMetadata(string path, AudioMetadata data)
        {
            return this.SetMetaData<AudioMetadata>(path, data, this.Factory.AudioManagerMap);
        }

        public bool SetMetadata(string path, AudioMetadata data, bool isUpdateLyrics, bool isUpdateAlbumArt)
        {
            // The delegate relies on the audio map holding AudioMetadataManager instances, as the
            // factory fills it. Any other manager would make the as-cast null.
            return this.SetMetaData<AudioMetadata>(path, data, (p, mngr, meta) => { return (mngr as AudioMetadataManager).Write(p, meta, isUpdateLyrics, isUpdateAlbumArt); }, this.Factory.AudioManagerMap);
        }

        public bool SetMetadata(string path, VideoMetadata data)
        {
            return this.SetMetaData<VideoMetadata>(path, data, this.Factory.VideoManagerMap);
        }

        private AlbumManagerFacade _albumManager;
        public IArtworkManager AlbumManager
        {
            get
            {
                if (null == this._albumManager)
                {
                    // The album facade receives this instance, so it reads and writes through the
                    // same factory maps.
                    this._albumManager = new AlbumManagerFacade(this);
                }
                return this._albumManager;
            }
        }

        private MoodManager _moodManager;
        public IMoodManager MoodManager
        {
            get
            {
                if (null == this._moodManager)
                {
                    this._moodManager = new MoodManager();
                }
                return this._moodManager;
            }
        }

        private GenreManager _genreManager;
        public IGenreManager GenreManager
        {
            get
            {
                if (null == this._genreManager)
                {
                    this._genreManager = new GenreManager();
                }
                return this._genreManager;
            }
        }

        private AMG.AMGWrapHelper _amgWrapHelper;
        public IAMGWrapHelper AMGWrapHelper
        {
            get
            {
                if (null == this._amgWrapHelper)
                {
                    this._amgWrapHelper = new AMG.AMGWrapHelper();
                }
                return this._amgWrapHelper;
            }
        }

        private AMG.AMGHelper _amgHelper;
        public IAMGHelper AMGHelper
        {
            get
            {
                if (null == this._amgHelper)
                {
                    this._amgHelper = new AMG.AMGHelper();
                }
                return this._amgHelper;
            }
        }

        /// <summary>
        /// playLength is in seconds. One decimal digit of tenths is truncated, not rounded, and
        /// each unit needs strictly more than one full unit. For example, 5400 gives "1.5" hours,
        /// 3700 gives "1" hour, 3600 exactly gives "60" minutes and 90 gives "1.5" minutes. Values
        /// of 60 or less, including negatives, print as seconds.
        /// </summary>
        public string GetPlayLengthString(long playLength)
        {
            if(playLength > 86400)  //day ( 60*60*24 )
            {
                if (playLength%86400/8640 == 0)
                {
                    long day = playLength/86400;
                    return day.ToString()+" "+Res.MNU_Day;
                }
                else
                {
                    return string.Format("{0}.{1}", (playLength / 86400).ToString(), (playLength % 86400 / 8640).ToString()) + " " + Res.MNU_Day;
                }
            }
            else if (playLength > 3600)   //hour  (60*60)
            {
                if (playLength%3600/360 == 0)
                {
                    long hour = playLength/3600;
                    return hour.ToString()+" "+Res.MNU_Hour;
                }
                else
                {
                    return string.Format("{0}.{1}", (playLength / 3600).ToString(), (playLength % 3600 / 360).ToString()) + " " + Res.MNU_Hour;
                }
            }
            else if (playLength > 60)     //minute (60)
            {
                if (playLength%60/6 == 0)
                {
                    long minute = playLength/60;
                    return minute.ToString()+" "+Res.MNU_DetailWindowMinute;
                }
                else
                {
                    return string.Format("{0}.{1}", (playLength / 60).ToString(), (playLength % 60 / 6).ToString()) + " " + Res.MNU_DetailWindowMinute;
                }
            }
            else
            {
                return playLength.ToString()+" "+Res.MNU_Second;
            }
        }

        public string GetFileSizeString(long fileSize)
        {
            // Each threshold is strictly greater than one unit, so exactly 1024 prints as "1024 B"
            // while 1536 prints as "1.5 KB". The "0.##" format keeps at most two decimals.
            float fileSizeFlt = float.Parse(fileSize.ToString());
            if (fileSizeFlt / (1024 * 1024 * 1024) > 1.0) //GB
            {
                return string.Format("{0:0.##} GB", fileSizeFlt / (1024 * 1024 * 1024));
            }
            else if (fileSizeFlt / (1024 * 1024) > 1.0) //MB
            {
                return string.Format("{0:0.##} MB", fileSizeFlt / (1024 * 1024));
            }
            else if (fileSizeFlt / (1024) > 1.0) //KB
            {
                return string.Format("{0:0.##} KB", fileSizeFlt / (1024));
            }
            else //Byte
            {
                return string.Format("{0:0.##} B", fileSizeFlt);
            }
        }

        public bool IsBassInitAvailable()
        {
            BassLibrary lib = new BassLibrary();
            // Only a device error counts as unavailable. Any other init result, including other
            // errors, returns true.
            if (lib.InitResultCode == Un4seen.Bass.BASSError.BASS_ERROR_DEVICE)
            {
                return false;
            }
            return true;
        }
    }
}
