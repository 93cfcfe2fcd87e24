using System;
using System.IO;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// The file formats Kies knows, classified by extension through the supported-media tables of
    /// Kies.Interface; music is looked up first, so an extension both music and video claim
    /// (".asf") is music.
    /// </summary>
    public class FileFormat : IFileFormatManager
    {
        private static readonly DefinitionBase[] Definitions = new DefinitionBase[]
        {
            KiesSupportedMediaDefinitions.MusicDefinitions,
            KiesSupportedMediaDefinitions.VideoDefinitions,
            KiesSupportedMediaDefinitions.ImageDefinitions,
            KiesSupportedMediaDefinitions.EbookDefinitions,
        };

        public EMediaType RetrieveFileMediaType(string filePath)
        {
            foreach (DefinitionBase definition in Definitions)
            {
                EMediaType type = definition.GetMediaType(filePath);
                if (type != EMediaType.MT_UNKNOWN)
                {
                    return type;
                }
            }
            return EMediaType.MT_UNKNOWN;
        }

        /// <summary>
        /// Null for a format Kies does not know.
        /// </summary>
        public IFileFormatInfo GetFileFormatInfo(string filePath)
        {
            EMediaType type = RetrieveFileMediaType(filePath);
            if (type == EMediaType.MT_UNKNOWN)
            {
                return null;
            }

            FileFormatInfo info = new FileFormatInfo();
            info.MediaType = type;
            info.CodecType = type;
            info.CodecName = GetMediaTypeString(type);
            info.PerformPCScan = true;
            info.ExtList.Add(Path.GetExtension(filePath).ToLowerInvariant());
            return info;
        }

        public bool KiesSupportFileFormat(string fileExt)
        {
            return RetrieveFileMediaType("file" + fileExt) != EMediaType.MT_UNKNOWN;
        }

        public string GetMediaTypeString(string filePath)
        {
            return GetMediaTypeString(RetrieveFileMediaType(filePath));
        }

        /// <summary>
        /// The format part of the type's name: MT_AUDIO_MP3 gives "MP3"; an unknown type gives an
        /// empty string.
        /// </summary>
        public string GetMediaTypeString(EMediaType mediaType)
        {
            if (mediaType == EMediaType.MT_UNKNOWN || !Enum.IsDefined(typeof(EMediaType), mediaType))
            {
                return string.Empty;
            }
            string name = mediaType.ToString();
            return name.Substring(name.LastIndexOf('_') + 1);
        }
    }
}
