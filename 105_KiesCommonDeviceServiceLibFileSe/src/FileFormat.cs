// The Kies line's table of the file formats it knows, by extension (IFileFormatManager): written
// for the gap in this part, where FilterMgr creates it to decide which filters a transfer needs.
// RetrieveFileMediaType gives the format's own code (MT_AUDIO_MP3, ...), so callers test the kind
// with a mask (Music, Movie, Image, eBook).
using System.Collections.Generic;
using System.IO;
using Kies.Interface.Multimedia;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class FileFormat : IFileFormatManager
    {
        private class FormatInfo : IFileFormatInfo
        {
            private readonly List<string> _extList = new List<string>();

            public ECodecClass CodecClass { get; set; }
            public string CodecName { get; set; }
            public EMediaType CodecType { get; set; }
            public string DialogDesc { get; set; }
            public EMediaType MediaType { get; set; }
            public bool PerformPCScan { get; set; }
            public bool IsOnlyForTransfer { get; set; }
            public IList<string> ExtList { get { return _extList; } }
        }

        private static readonly List<FormatInfo> Formats = new List<FormatInfo>();

        static FileFormat()
        {
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_AUDIO_MP3, "MP3", ".mp3");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_AUDIO_WMA, "WMA", ".wma");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OGG, EMediaType.MT_AUDIO_OGG, "OGG", ".ogg");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_AUDIO_WAV, "WAV", ".wav");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_AUDIO_M4A, "MP4(M4A)", ".m4a", ".aac", ".3ga");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_AUDIO_FLC, "FLAC", ".flac");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_AMR, "AMR", ".amr");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_QCP, "QCP", ".qcp");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_MID, "MIDI", ".mid", ".midi");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_IMY, "IMY", ".imy");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_MMF, "MMF", ".mmf");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_PYA, "PYA", ".pya");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_AUDIO_CDA, "CDA", ".cda");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_SMP, "SMP", ".smp");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_DCF, "DCF", ".dcf");
            Add(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_PLAYLIST, "Playlist", ".m3u", ".pla", ".wpl");

            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_MPG, "MPG(MPEG)", ".mpg", ".mpeg");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_AVI, "AVI", ".avi");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_DIVX, "DIVX", ".divx");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_SVI, "SVI", ".svi");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_VIDEO_WMV, "WMV", ".wmv");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_VIDEO_ASF, "ASF", ".asf");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_M4V, "MP4", ".mp4", ".m4v");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_3GP, "3GP", ".3gp");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_RM, "RM(RMVB)", ".rm", ".rmvb");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_MOV, "MOV", ".mov");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_MKV, "MKV", ".mkv");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_SKM, "SKM", ".skm");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_K3G, "K3G", ".k3g");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_FLV, "FLV", ".flv");
            Add(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_VIDEO_PYV, "PYV", ".pyv");

            Add(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_JPG, "JPG", ".jpg", ".jpeg");
            Add(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_BMP, "BMP", ".bmp", ".wbmp");
            Add(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_GIF, "GIF", ".gif");
            Add(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_PNG, "PNG", ".png");
            Add(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_TIF, "TIF", ".tif", ".tiff");
            Add(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_PSD, "PSD", ".psd");

            Add(EMediaType.MT_EBOOK, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_EBOOK_EPUB, "EPUB", ".epub");
            Add(EMediaType.MT_EBOOK, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_EBOOK_TEXT, "TXT", ".txt");
            Add(EMediaType.MT_EBOOK, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_EBOOK_PDF, "PDF", ".pdf");
            Add(EMediaType.MT_STORYALBUM, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_STORYALBUM_SSF, "SSF", ".ssf");
            Add(EMediaType.MT_STORYALBUM, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_STORYALBUM_SCC, "SCC", ".scc");
            Add(EMediaType.MT_FLASH, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_FLASH_SWF, "SWF", ".swf");
            Add(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_PPT, "PPT", ".ppt");
            Add(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_PPTX, "PPTX", ".pptx");
            Add(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_XLS, "XLS", ".xls");
            Add(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_XLSX, "XLSX", ".xlsx");
            Add(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_DOC, "DOC", ".doc");
            Add(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_DOCX, "DOCX", ".docx");
            Add(EMediaType.MT_PHONE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHONE_VCF, "VCF", ".vcf");
            Add(EMediaType.MT_PHONE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHONE_SPB, "SPB", ".spb");
        }

        private static void Add(EMediaType mediaType, ECodecClass codecClass, EMediaType codecType, string name, params string[] exts)
        {
            FormatInfo info = new FormatInfo();
            info.MediaType = mediaType;
            info.CodecClass = codecClass;
            info.CodecType = codecType;
            info.CodecName = name;
            info.DialogDesc = string.Format("{0} Files (*{1})", name, string.Join(";*", exts));
            // Music, video and photo files are scanned into the PC library; the others are only
            // copied to the device.
            info.PerformPCScan = mediaType == EMediaType.MT_AUDIO || mediaType == EMediaType.MT_VIDEO || mediaType == EMediaType.MT_PHOTO;
            info.IsOnlyForTransfer = !info.PerformPCScan;
            foreach (string ext in exts)
                info.ExtList.Add(ext);
            Formats.Add(info);
        }

        private static FormatInfo FindByExt(string ext)
        {
            if (string.IsNullOrEmpty(ext))
                return null;
            if (ext[0] != '.')
                ext = "." + ext;
            ext = ext.ToLowerInvariant();
            return Formats.Find(f => f.ExtList.Contains(ext));
        }

        public EMediaType RetrieveFileMediaType(string filePath)
        {
            IFileFormatInfo info = GetFileFormatInfo(filePath);
            return info == null ? EMediaType.MT_UNKNOWN : info.CodecType;
        }

        public IFileFormatInfo GetFileFormatInfo(string filePath)
        {
            return string.IsNullOrEmpty(filePath) ? null : FindByExt(Path.GetExtension(filePath));
        }

        public bool KiesSupportFileFormat(string fileExt)
        {
            return FindByExt(fileExt) != null;
        }

        public string GetMediaTypeString(string filePath)
        {
            IFileFormatInfo info = GetFileFormatInfo(filePath);
            return info == null ? string.Empty : info.CodecName;
        }

        public string GetMediaTypeString(EMediaType mediaType)
        {
            FormatInfo info = Formats.Find(f => f.CodecType == mediaType);
            return info == null ? string.Empty : info.CodecName;
        }
    }
}
