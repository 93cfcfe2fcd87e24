/*
 * Maps file extensions to media and content types by reflection. Each sealed definitions class
 * exposes one public static string property per extension, tagged with a KiesMediaType attribute.
 * DefinitionBase reads its subclass's properties once and then does one of three things: it
 * returns every extension, returns the extensions whose attribute passes a filter, or finds the
 * attribute whose extension matches a path. KiesSupportedMediaDefinitions holds one shared
 * instance of each definitions class, and the internal constructors keep code outside the assembly
 * on those instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Kies.Interface.Multimedia
{
    #region Attribute

    /// <summary>
    /// The attribute may be placed on classes, structs and properties and may repeat, but
    /// DefinitionBase reads only the first KiesMediaType it finds on each property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property, AllowMultiple = true)]
    public class KiesMediaType : Attribute
    {
        public EMediaType MediaType 
        { 
            get; 
            private set; 
        }
        public EContentsType ContentsType
        {
            get;
            private set;
        }

        /// <summary>
        /// The constructor takes the content type first and the media type second.
        /// </summary>
        public KiesMediaType(EContentsType contentsType, EMediaType mediaType)
        {
            this.MediaType = mediaType;
            this.ContentsType = contentsType;
        }
    }
    #endregion

    #region The Base Abstract Class of The Definitions

    public abstract class DefinitionBase
    {
        /// <summary>
        /// Cache of the concrete subclass's public properties, filled on the first access to
        /// Properties and reused afterwards.
        /// </summary>
        private PropertyInfo[] _properties;

        /// <summary>
        /// Type.GetProperties without binding flags returns public instance and static properties,
        /// which is how the static extension properties of subclasses are found. The base class
        /// adds none of its own, because Properties itself is protected.
        /// </summary>
        protected PropertyInfo[] Properties
        {
            get
            {
                if(_properties == null)
                {
                    _properties = this.GetType().GetProperties();
                }

                return _properties;
            }
        }

        /// <summary>
        /// Delegates to the private overload with the cached properties and this instance; the
        /// matching rules are described on that method.
        /// </summary>
        public EMediaType GetMediaType(string path)
        {
            return GetMediaType(path, Properties, this);
        }

        /// <summary>
        /// Returns the value of every public property whatever its attribute, in the order
        /// reflection gives. For ImageDefinitions that is eight extensions, with both .jpg and
        /// .jpeg present.
        /// </summary>
        public string[] GetExtensions()
        {
			List<string> list = new List<string>();

            foreach (PropertyInfo prop in Properties)
            {
                // A static property ignores the target object, so passing this matters only for
                // instance properties. A value that is not a string is added as null.
                var extStr = prop.GetValue(this, null) as string;
                list.Add(extStr);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Makes the same walk as GetExtensions(), but keeps only properties carrying a
        /// KiesMediaType for which filter returns true; properties without the attribute are
        /// skipped. Example: on MusicDefinitions, a filter testing MediaType == MT_AUDIO_RINGTONE
        /// keeps .mmf, .ma2, .ma3 and .ma5.
        /// </summary>
        public string[] GetExtensions(Func<KiesMediaType, bool> filter)
        {
			List<string> list = new List<string>();

            foreach (PropertyInfo prop in Properties)
            {
                // Passing inherit=true also finds attributes declared on overridden base
                // properties. Only attrs[0] decides, so any further KiesMediaType on the same
                // property is ignored.
                var attrs = prop.GetCustomAttributes(typeof(KiesMediaType), true);

                if (attrs != null && attrs.Length > 0)
                {
                    var attr = attrs[0] as KiesMediaType;

                    if (attr != null)
                    {
                        var result = filter(attr);
                        if (result == true)
                        {
                            var extStr = prop.GetValue(this, null) as string;
                            list.Add(extStr);
                        }
                    }
                }
            }

            return list.ToArray();
        }

        #region Private methods

        /// <summary>
        /// A null or empty path gives MT_UNKNOWN at once. Otherwise the extension, dot included, is
        /// lower-cased and compared ordinally with each property value, and the first property that
        /// matches and carries the attribute decides. Example: "photo.JPEG" gives ".jpeg", which
        /// matches JPEG and returns MT_PHOTO_JPG. A path with no extension yields an empty string,
        /// matches nothing and also returns MT_UNKNOWN.
        /// </summary>
        private EMediaType GetMediaType(string path, PropertyInfo[] properties, object instance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return EMediaType.MT_UNKNOWN;
            }

            // Lower-casing the path's extension lets it match, because every definition value is
            // lower-case with a leading dot.
            string ext = Path.GetExtension(path).ToLowerInvariant();
            foreach (PropertyInfo prop in properties)
            {
                var extStr = prop.GetValue(instance, null) as string;

                // A matching property without the attribute does not end the search; the loop goes
                // on to later properties.
                if (extStr != null && extStr.Equals(ext))
                {
                    var attrs = prop.GetCustomAttributes(typeof(KiesMediaType), true);

                    if (attrs != null && attrs.Length > 0)
                    {
                        var attr = attrs[0] as KiesMediaType;
                        return attr == null ? EMediaType.MT_UNKNOWN : attr.MediaType;
                    }
                }
            }

            return EMediaType.MT_UNKNOWN;
        }

        #endregion
    }
    #endregion

    #region Definitions for Media

    /// <summary>
    /// Photo extensions, where .jpg and .jpeg, .tif and .tiff, and .bmp and .wbmp each share one
    /// media type.
    /// </summary>
    public sealed class ImageDefinitions : DefinitionBase
    {
        internal ImageDefinitions() {}

        [KiesMediaType(EContentsType.Photo, EMediaType.MT_PHOTO_JPG)]
        public static string JPG { get { return ".jpg"; } }

        [KiesMediaType(EContentsType.Photo, EMediaType.MT_PHOTO_JPG)]
        public static string JPEG { get { return ".jpeg"; } }

        [KiesMediaType(EContentsType.Photo, EMediaType.MT_PHOTO_BMP)]
        public static string BMP { get { return ".bmp"; } }

        [KiesMediaType(EContentsType.Photo, EMediaType.MT_PHOTO_GIF)]
        public static string PNG { get { return ".gif"; } }

        [KiesMediaType(EContentsType.Photo, EMediaType.MT_PHOTO_PNG)]
        public static string GIF { get { return ".png"; } }

        [KiesMediaType(EContentsType.Photo, EMediaType.MT_PHOTO_TIF)]
        public static string TIFF { get { return ".tiff"; } }

        [KiesMediaType(EContentsType.Photo, EMediaType.MT_PHOTO_TIF)]
        public static string TIF { get { return ".tif"; } }

        [KiesMediaType(EContentsType.Photo, EMediaType.MT_PHOTO_BMP)]
        public static string WBMP { get { return ".wbmp"; } }
    }

    /// <summary>
    /// Music extensions, all under content type Music. Several of them (.m4a, .aac, .amr, .m4r,
    /// .3ga) share MT_AUDIO_M4A, and .mmf, .ma2, .ma3 and .ma5 map to MT_AUDIO_RINGTONE.
    /// </summary>
    public sealed class MusicDefinitions : DefinitionBase
    {
        internal MusicDefinitions() {}

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_WAV)]
        public static string WAV { get { return ".wav"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_FLC)]
        public static string FLAC { get { return ".flac"; } }

        /// <summary>
        /// .asf also appears in VideoDefinitions with MT_VIDEO_ASF, so the media type returned for
        /// an .asf path depends on which definitions instance is asked.
        /// </summary>
        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_ASF)]
        public static string ASF { get { return ".asf"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_M4A)]
        public static string M4A { get { return ".m4a"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_M4A)]
        public static string AAC { get { return ".aac"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_M4A)]
        public static string AMR { get { return ".amr"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_M4A)]
        public static string M4R { get { return ".m4r"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_MP3)]
        public static string MP3 { get { return ".mp3"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_OGG)]
        public static string OGG { get { return ".ogg"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_WMA)]
        public static string WMA { get { return ".wma"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_CDA)]
        public static string CDA { get { return ".cda"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_M4A)]
        public static string ThreeGA { get { return ".3ga"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_PYA)]
        public static string PYA { get { return ".pya"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_RINGTONE)]
        public static string MMF { get { return ".mmf"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_RINGTONE)]
        public static string MA2{ get { return ".ma2"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_RINGTONE)]
        public static string MA3{ get { return ".ma3"; } }

        [KiesMediaType(EContentsType.Music, EMediaType.MT_AUDIO_RINGTONE)]
        public static string MA5{ get { return ".ma5"; } }
    }

    /// <summary>
    /// Video extensions, where .mp4, .3gp and .m4v share MT_VIDEO_M4V, .mpg and .mpeg share
    /// MT_VIDEO_MPG, and .rm and .rmvb share MT_VIDEO_RM.
    /// </summary>
    public sealed class VideoDefinitions : DefinitionBase
    {
        internal VideoDefinitions() {}

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_ASF)]
        public static string ASF { get { return ".asf"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_AVI)]
        public static string AVI { get { return ".avi"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_FLV)]
        public static string FLV { get { return ".flv"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_K3G)]
        public static string K3G { get { return ".k3g"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_MKV)]
        public static string MKV { get { return ".mkv"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_M4V)]
        public static string MP4_Video { get { return ".mp4"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_M4V)]
        public static string _3GP { get { return ".3gp"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_M4V)]
        public static string MV4 { get { return ".m4v"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_MOV)]
        public static string MOV { get { return ".mov"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_MPG)]
        public static string MPG { get { return ".mpg"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_MPG)]
        public static string MPEG { get { return ".mpeg"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_DIVX)]
        public static string DIVX { get { return ".divx"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_RM)]
        public static string RM { get { return ".rm"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_RM)]
        public static string RMVB { get { return ".rmvb"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_SKM)]
        public static string SKM { get { return ".skm"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_SVI)]
        public static string SVI { get { return ".svi"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_WMV)]
        public static string WMV { get { return ".wmv"; } }

        [KiesMediaType(EContentsType.Video, EMediaType.MT_VIDEO_PYV)]
        public static string PYV { get { return ".pyv"; } }
    }


    /// <summary>
    /// E-book extensions, each with its own media type.
    /// </summary>
    public sealed class EbookDefinitions : DefinitionBase
    {
        internal EbookDefinitions() {}

        [KiesMediaType(EContentsType.Ebook, EMediaType.MT_EBOOK_EPUB)]
        public static string EPUB { get { return ".epub"; } }

        [KiesMediaType(EContentsType.Ebook, EMediaType.MT_EBOOK_TEXT)]
        public static string TXT { get { return ".txt"; } }

        [KiesMediaType(EContentsType.Ebook, EMediaType.MT_EBOOK_PDF)]
        public static string PDF { get { return ".pdf"; } }
    }

    #endregion
    /// <summary>
    /// Entry point for the four definitions sets. Each static property returns the same instance,
    /// created by the static field initializers, for the life of the process.
    /// </summary>
    public sealed class KiesSupportedMediaDefinitions
    {
        #region Public instances
        public static ImageDefinitions ImageDefinitions { get { return _imgDef; } }
        public static VideoDefinitions VideoDefinitions { get { return _vDef; } }
        public static MusicDefinitions MusicDefinitions { get { return _mDef; } }
        public static EbookDefinitions EbookDefinitions { get { return _eDef; } }
        #endregion

        #region private variables
        private static ImageDefinitions _imgDef = new ImageDefinitions();
        private static VideoDefinitions _vDef = new VideoDefinitions();
        private static MusicDefinitions _mDef = new MusicDefinitions();
        private static EbookDefinitions _eDef = new EbookDefinitions();
        #endregion
    }
}
