using System;
using System.Collections.Generic;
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

        private static readonly EMediaType[] Kinds = new EMediaType[]
        {
            EMediaType.MT_AUDIO,
            EMediaType.MT_VIDEO,
            EMediaType.MT_PHOTO,
            EMediaType.MT_EBOOK,
        };

        /// <summary>
        /// One entry for each extension of the tables, in table order: its kind (MT_AUDIO,
        /// MT_VIDEO, MT_PHOTO or MT_EBOOK) as MediaType, its own type as CodecType, and the
        /// format name as the file dialogs' description.
        /// </summary>
        public IList<FileFormatInfo> FileFormatList
        {
            get
            {
                List<FileFormatInfo> list = new List<FileFormatInfo>();
                for (int i = 0; i < Definitions.Length; i++)
                {
                    foreach (string ext in Definitions[i].GetExtensions())
                    {
                        EMediaType type = Definitions[i].GetMediaType("file" + ext);
                        FileFormatInfo info = new FileFormatInfo();
                        info.MediaType = Kinds[i];
                        info.CodecType = type;
                        info.CodecName = GetMediaTypeString(type);
                        info.DialogDesc = info.CodecName;
                        info.PerformPCScan = true;
                        info.ExtList.Add(ext);
                        list.Add(info);
                    }
                }
                return list;
            }
        }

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
