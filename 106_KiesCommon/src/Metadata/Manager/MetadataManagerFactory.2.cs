/*
 * Maps lowercase file extensions to metadata managers, with separate lazily built maps for image,
 * video, audio and e-book files. GetManager takes the text after the last dot of a path,
 * lowercases it and looks it up in whichever map the caller passes. Each map is created on first
 * access and reused afterwards. The image map starts empty, while the others are pre-filled with a
 * fixed set of extensions.
 */
using System;
using System.Collections.Generic;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata.Manager
{
    internal class MetadataManagerFactory
    {
        /// <summary>
        /// The image map gets no built-in entries, so a lookup in it finds only what callers add
        /// through ImageManagerMap.
        /// </summary>
        private IDictionary<string, MetadataManagerBase> _imageMetadataManagers; 
        public IDictionary<string, MetadataManagerBase> ImageManagerMap
        {
            get
            {
                if (null == this._imageMetadataManagers)
                {
                    this._imageMetadataManagers = new Dictionary<string, MetadataManagerBase>();
                }
                return this._imageMetadataManagers;
            }
        }

        private IDictionary<string, MetadataManagerBase> _videoMetadataManagers;
        public IDictionary<string, MetadataManagerBase> VideoManagerMap
        {
            get
            {
                if (null == this._videoMetadataManagers)
                {
                    this._videoMetadataManagers = new Dictionary<string, MetadataManagerBase>();
                    this._videoMetadataManagers.Add(KiesSupportedMediaDefinitions.VideoDefinitions.MP4.Extension, new VideoMetadataManager());
                }
                return this._videoMetadataManagers;
            }
        }

        private IDictionary<string, MetadataManagerBase> _audioMetadataManagers;
        public IDictionary<string, MetadataManagerBase> AudioManagerMap
        {
            get
            {
                if (null == this._audioMetadataManagers)
                {
                    this._audioMetadataManagers = new Dictionary<string, MetadataManagerBase>();
                    // Each extension gets its own AudioMetadataManager instance, so the managers
                    // share no instance state across formats.
                    this._audioMetadataManagers.Add(KiesSupportedMediaDefinitions.AudioDefinitions.MP3.Extension, new AudioMetadataManager());
                    this._audioMetadataManagers.Add(KiesSupportedMediaDefinitions.AudioDefinitions.WMA.Extension, new AudioMetadataManager());
                    this._audioMetadataManagers.Add(KiesSupportedMediaDefinitions.AudioDefinitions.FLAC.Extension, new AudioMetadataManager());
                }
                return this._audioMetadataManagers;
            }
        }

        private IDictionary<string, MetadataManagerBase> _ebookMetadataManagers;
        private bool _isCheckEbook;
        private void GetebookMetaVersion()
        {
            _isCheckEbook = true;
        }
        public IDictionary<string, MetadataManagerBase> EBookManagerMap
        {
            get
            {
                if (null == this._ebookMetadataManagers)
                {
                    this._ebookMetadataManagers = new Dictionary<string, MetadataManagerBase>();
                    this._ebookMetadataManagers.Add(KiesSupportedMediaDefinitions.EBookDefinitions.PDF.Extension, new EBookMetadataManager());
                    this._ebookMetadataManagers.Add(KiesSupportedMediaDefinitions.EBookDefinitions.EPUB.Extension, new EBookMetadataManager());

                    // The call sets _isCheckEbook to true just before the test, so DOC is added
                    // along with PDF and EPUB when the map is first built.
                    this.GetebookMetaVersion();

                    if (_isCheckEbook)
                    {
                        this._ebookMetadataManagers.Add(KiesSupportedMediaDefinitions.EBookDefinitions.DOC.Extension, new EBookMetadataManager());
                    }
                }
                return this._ebookMetadataManagers;
            }
        }

        /// <summary>
        /// Returns null for a null path, a path with no dot, a path ending in a dot, or an
        /// extension not in the map. A null map throws.
        /// </summary>
        public MetadataManagerBase GetManager(string path, IDictionary<string, MetadataManagerBase> map)
        {
            if (null != path)
            {
                int pos = path.LastIndexOf(".");
                // Requiring a character after the dot rejects names such as "file.", where
                // Substring would give an empty key.
                if (-1 != pos && (pos + 1) < path.Length)
                {
                    // The key is lowercased so that "Song.MP3" (dot at 4) gives "mp3". This
                    // matches only if the map keys are stored lowercase and without the dot. A dot
                    // in a folder name, as in "C:\a.b\file", gives the key "b\file", which finds
                    // nothing.
                    string key = path.ToLower().Substring(pos+1);
                    if (map.ContainsKey(key))
                    {
                        return map[key];
                    }
                }
            }

            return null;
        }
    }
}
