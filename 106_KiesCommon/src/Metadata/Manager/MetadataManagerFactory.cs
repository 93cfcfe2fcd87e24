/*
 * Maps file extensions to metadata managers for four media categories: audio, video, image and
 * e-book. Each category has a private manager array and a public extension map, both built on
 * first access. Reading a map builds its array, and GenreateMap then walks that array to fill the
 * map. GetManager checks that the file exists, then looks up the path's extension in whichever map
 * the caller passes. The maps are cached for the factory's lifetime, so one manager instance
 * serves every lookup of its extensions.
 */
namespace Kies.Common.Metadata.Manager
{
    using System.Collections.Generic;
    using System.IO;
    using Kies.Interface.Multimedia;

    public class MetadataManagerFactory
    {
        #region members
        /// <summary>
        /// Null until AudioManagerMap is first read; the video, image and e-book pairs below work
        /// the same way.
        /// </summary>
        private Dictionary<string, MetadataManagerBase> _audioManagerMap;
        private MetadataManagerBase[] _audioManagers;
        private Dictionary<string, MetadataManagerBase> _videoManagerMap;
        private MetadataManagerBase[] _videoManagers;

        private Dictionary<string, MetadataManagerBase> _imageManagerMap;
        private MetadataManagerBase[] _imageManagers;

        private Dictionary<string, MetadataManagerBase> _eBookManagerMap;
        private MetadataManagerBase[] _eBookManagers;

        #endregion

        #region constructors
        internal MetadataManagerFactory()
        {
        }
        #endregion

        #region methods
        /// <summary>
        /// Adds each manager's extensions to the map in array order. When an extension repeats, the
        /// first manager keeps it, so array order decides priority. For example, if both image
        /// managers listed the same extension, WBMPMetadataManager would win because it comes
        /// first.
        /// </summary>
        private void GenreateMap(MetadataManagerBase[] managers, Dictionary<string, MetadataManagerBase> map)
        {
            foreach (MetadataManagerBase mgr in managers)
            {
                foreach (string ext in mgr.SuppotedExtension)
                {
                    // The ContainsKey guard avoids the exception that Dictionary.Add throws on a
                    // repeated key.
                    if (!map.ContainsKey(ext))
                        map.Add(ext, mgr);
                }
            }
        }

        #endregion

        #region properties

        public Dictionary<string, MetadataManagerBase> AudioManagerMap
        {
            get
            {
                if (_audioManagerMap == null)
                {
                    // Keys use the default string comparer, so lookups are ordinal and
                    // case-sensitive, matching extensions exactly as the managers list them.
                    _audioManagerMap = new Dictionary<string, MetadataManagerBase>();
                    GenreateMap(AudioManagers, _audioManagerMap);
                }
                return _audioManagerMap;
            }
        }

        private MetadataManagerBase[] AudioManagers
        {
            get
            {
                if (_audioManagers == null)
                {
                    // Six audio managers. M4AMetadataManager, for instance, contributes only the
                    // music definitions its filter keeps.
                    _audioManagers = new MetadataManagerBase[]
                    {
                        new MP3MetadataManager(),
                        new WMAMetadataManager(),
                        new WAVMetadataManager(),
                        new OGGMetadataManager(),
                        new M4AMetadataManager(),
                        new FlacMetadataManager(),
                    };
                }
                return _audioManagers;
            }
        }

        public Dictionary<string, MetadataManagerBase> VideoManagerMap
        {
            get
            {
                if (_videoManagerMap == null)
                {
                    _videoManagerMap = new Dictionary<string, MetadataManagerBase>();
                    GenreateMap(VideoManagers, _videoManagerMap);
                }
                return _videoManagerMap;
            }
        }

        private MetadataManagerBase[] VideoManagers
        {
            get
            {
                if (_videoManagers == null)
                {
                    // A single manager, so every video extension maps to it.
                    _videoManagers = new MetadataManagerBase[]
                    {
                        new VideoMetadataManager()
                    };
                }
                return _videoManagers;
            }
        }

        public Dictionary<string, MetadataManagerBase> ImageManagerMap
        {
            get
            {
                if (_imageManagerMap == null)
                {
                    _imageManagerMap = new Dictionary<string, MetadataManagerBase>();
                    GenreateMap(ImageManagers, _imageManagerMap);
                }
                return _imageManagerMap;
            }
        }

        private MetadataManagerBase[] ImageManagers
        {
            get
            {
                if (_imageManagers == null)
                {
                    // WBMPMetadataManager comes before ImageMetadataManager, so it claims any
                    // extension that both report.
                    _imageManagers = new MetadataManagerBase[]
                    {
                        new WBMPMetadataManager(),
                        new ImageMetadataManager()
                    };
                }
                return _imageManagers;
            }
        }

        public Dictionary<string, MetadataManagerBase> EBookManagerMap
        {
            get
            {
                if (_eBookManagerMap == null)
                {
                    _eBookManagerMap = new Dictionary<string, MetadataManagerBase>();
                    GenreateMap(EBookManagers, _eBookManagerMap);
                }
                return _eBookManagerMap;
            }
        }        

        private MetadataManagerBase[] EBookManagers
        {
            get
            {
                if (_eBookManagers == null)
                {
                    // The e-book map is filled from these two managers in this order.
                    _eBookManagers = new MetadataManagerBase[]
                    {
                        new EPubMetadataManager(),
                        new PDFMetadataManager(),
                    };
                }
                return _eBookManagers;
            }
        }

        /// <summary>
        /// Returns null when the file does not exist or its extension has no entry. The map is
        /// usually one of the four properties above, but any dictionary works.
        /// </summary>
        public MetadataManagerBase GetManager(string path, IDictionary<string, MetadataManagerBase> map)
        {
            // The FileInfo constructor throws on null, empty or malformed paths, and those
            // exceptions reach the caller.
            FileInfo fileInfo = new FileInfo(path);
            if (!fileInfo.Exists) return null;

            string ext = MetadataManagerBase.GetExtension(path);
            MetadataManagerBase mgr;
            if (map.TryGetValue(ext, out mgr))
                return mgr;

            return null;
        }
        #endregion
    }
}
