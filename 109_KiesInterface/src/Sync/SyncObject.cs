/*
 * Data types used by sync. FileObject describes one file with separate PC, device and local
 * fields, PlayListObject groups FileObjects under a name, and ChannelObject, PostObject and
 * PostItemInfo hold channel and post data. PCFileFilter offers fixed extension lists per category.
 * Where a type has a constructor, it sets every string to empty and every list to a new empty
 * list, so consumers can read fields without null checks.
 */
using System;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;



namespace Kies.Interface.Sync
{
    ///<summary>
    /// FileObject Definition class
    ///</summary>
    [Serializable()]
    public class FileObject : ICloneable
    {
        /// <summary>
        /// PC / Device Common
        /// </summary>
        public string FileName { get; set; }
        public string FileDate { get; set; }
        public EContentsType FileType { get; set; }

        /// <summary>
        /// PC
        /// </summary>
        public string FilePath { get; set; }
        public string FileSize { get; set; }

        /// <summary>
        /// Device
        /// </summary>
        public VolumeInfo DeviceFileInfo { get; set; }
        public string DeviceFileName { get; set; }
        public string DeviceFilePath { get; set; }
        public string DeviceFileSize { get; set; }
        public string DeviceFileDate { get; set; }
        public string DevicePUOID { get; set; }


        // Extended member variable for Android Sync
        public VolumeInfo LocalFileInfo { get; set; }
        public string LocalFileName { get; set; }
        public string LocalFilePath { get; set; }
        public string LocalFileSize { get; set; }
        public string LocalFileDate { get; set; }
        public string LocalPUOID { get; set; }
        public string Tag { get; set; }
        public List<string> PlayListName { get; set; }
        public bool NeedConvert { get; set; }
        public bool IsLocalFile { get; set; }

        /// <summary>
        /// FileType starts as Reserved and both volume fields start as VolumeInfo.Internal.
        /// NeedConvert is left at its default of false.
        /// </summary>
        public FileObject()
        {
            FileType = EContentsType.Reserved;
            FileName = string.Empty;
            FileDate = string.Empty;
            FilePath = string.Empty;
            FileSize = string.Empty;
            DeviceFileInfo = VolumeInfo.Internal;
            DeviceFileName = string.Empty;
            DeviceFilePath = string.Empty;
            DeviceFileSize = string.Empty;
            DeviceFileDate = string.Empty;
            DevicePUOID = string.Empty;
            LocalFileInfo = VolumeInfo.Internal;
            LocalFileName = string.Empty;
            LocalFilePath = string.Empty;
            LocalFileSize = string.Empty;
            LocalFileDate = string.Empty;
            LocalPUOID = string.Empty;
            Tag = string.Empty;
            PlayListName = new List<string>();
            IsLocalFile = false;
        }

        /// <summary>
        /// ShallowCopy
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies references, so the clone and the original share one
            // PlayListName list: a name added through either is seen by both. Assigning a new
            // value to a property affects only one of the two objects.
            return this.MemberwiseClone();
        }
    }

    ///<summary>
    /// PlayListObject Definition class
    ///</summary>
    [Serializable()]
    public class PlayListObject
    {
        public EContentsType FileType { get; set; }
        public string PlayListName { get; set; }
        public List<FileObject> PlayListItem { get; set; }

        /// <summary>
        /// A new playlist starts with FileType Reserved, an empty name and an empty item list.
        /// </summary>
        public PlayListObject()
        {
            FileType = EContentsType.Reserved;
            PlayListName = string.Empty;
            PlayListItem = new List<FileObject>();
        }
    }

    /// <summary>
    /// Each property returns the same static array rather than a copy, so callers must treat the
    /// arrays as read-only. These lists do not match the Multimedia definitions exactly. Music here
    /// adds .smp, .sap and .dcf and leaves out .m4r, .cda and the ringtone formats, which have
    /// their own Ringtone list.
    /// </summary>
    public static class PCFileFilter
    {

        public static string[] Music
        {
            get
            {
                return _Music;
            }
        }
            public static string[] Photo
        {
            get
            {
                return _Photo;
            }
        }
        public static string[] Video
        {
            get
            {
                return _Video;
            }
        }
        public static string[] Podcast
        {
            get
            {
                return _Podcast;
            }
        }
        public static string[] Ringtone
        {
            get
            {
                return _Ringtone;
            }
        }
        public static string[] Ebook
        {
            get
            {
                return _Ebook;
            }
        }

        /// <summary>
        /// Entries are lower-case with a leading dot, so a path's extension needs lower-casing
        /// before it is compared with this list.
        /// </summary>
        private static string[] _Music = new string[] { ".mp3", ".wma", ".wav", ".asf", ".ogg",".m4a", ".aac", ".3ga", ".amr", ".flac", ".smp", ".sap", ".dcf", ".pya"};
        private static string[] _Photo = new string[] { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".wbmp", ".tif", ".tiff"};
        /// <summary>
        /// Holds the same 18 extensions as VideoDefinitions; .asf also appears in the Music list.
        /// </summary>
        private static string[] _Video = new string[]{ ".mpg", ".mpeg", ".avi", ".divx", ".svi", ".wmv", ".asf",
             ".mp4", ".m4v", ".3gp", ".rm", ".rmvb", ".mov", ".mkv", ".skm", ".k3g", ".flv", ".pyv"};


        /// <summary>
        /// Mixes audio (including the ringtone formats), image and video extensions plus .xml.
        /// Compared with the other lists, it leaves out .amr, .sap, .dcf and .pya from Music, adds
        /// .psd to the photo set and leaves out .pyv from Video.
        /// </summary>
        private static string[] _Podcast = new string[] {   ".mp3", ".wma", ".wav", ".asf", ".ogg",".m4a", ".aac",
            ".3ga", ".flac", ".smp", ".mmf", ".ma2", ".ma3", ".ma5", 
            ".jpg", ".jpeg", ".bmp", ".wbmp", ".gif", ".png", ".psd", ".tiff", ".tif",
            ".mpg", ".mpeg", ".avi", ".divx", ".svi", ".wmv", ".asf",".mp4", ".m4v",
             ".3gp", ".rm", ".rmvb", ".mov", ".mkv", ".skm", ".k3g", ".flv", ".xml", "pdf"};

        /// <summary>
        /// These are the formats that MusicDefinitions maps to MT_AUDIO_RINGTONE; they are not in
        /// the Music list above.
        /// </summary>
        private static string[] _Ringtone = new string[] {".mmf", ".ma2", ".ma3", ".ma5"};
        private static string[] _Ebook = new string[] { ".txt", ".epub", ".pdf" };
    }


    /// <summary>
    /// Holds one channel's descriptive fields as strings plus its PostObject list. Dates are kept
    /// as strings, so ordering or comparing them needs parsing by the caller.
    /// </summary>
    public class ChannelObject
    {
        public string NID { get; set; }
        public string ChannelURL { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Description { get; set; }
        public string Author { get; set; }
        public string Summary { get; set; }
        public string Link { get; set; }
        public string Guid { get; set; }
        public string LastBuildDate { get; set; }
        public string LastUpdateDate { get; set; }
        public string WebMaster { get; set; }
        public string ImageURL { get; set; }
        public string Category { get; set; }
        public string LocalImagePath { get; set; }
        public List<PostObject> Post { get; set; }

        public ChannelObject()
        {
            this.NID = string.Empty;
            this.ChannelURL = string.Empty;
            this.Title = string.Empty;
            this.ImageURL = string.Empty;
            this.SubTitle = string.Empty;
            this.Description = string.Empty;
            this.Author = string.Empty;
            this.Summary = string.Empty;
            this.Link = string.Empty;
            this.Guid = string.Empty;
            this.LastBuildDate = string.Empty;
            this.LastUpdateDate = string.Empty;
            this.WebMaster = string.Empty;
            this.ImageURL = string.Empty;
            this.Category = string.Empty;
            this.LocalImagePath = string.Empty;
            this.Post = new List<PostObject>();
        }
    }

    /// <summary>
    /// All values here, including length, duration, bit rate and sampling rate, are strings. The
    /// constructor sets all 25 of them to empty.
    /// </summary>
    public class PostObject
    {
        public string NID { get; set; }
        public string ChannelURL { get; set; }
        public string ChannelTitle { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Description { get; set; }
        public string Author { get; set; }
        public string Summary { get; set; }
        public string Link { get; set; }
        public string Guid { get; set; }
        public string PublishDate { get; set; }
        public string Rating { get; set; }
        public string Duration { get; set; }
        public string Url { get; set; }
        public string Length { get; set; }
        public string Type { get; set; }
        //DB Only Info
        public string FilePath { get; set; }
        public string DetailMediaTypeString { get; set; }
        public string DRMProperty { get; set; }
        public string BitRate { get; set; }
        public string SamplingRate { get; set; }
        public string AudioCodec { get; set; }
        public string VideoCodec { get; set; }
        public string DownloadDate { get; set; }
        public string PostGuid { get; set; }

        public PostObject()
        {
            this.NID = string.Empty;
            this.ChannelURL = string.Empty;
            this.ChannelTitle = string.Empty;
            this.Title = string.Empty;
            this.SubTitle = string.Empty;
            this.Description = string.Empty;
            this.Author = string.Empty;
            this.Summary = string.Empty;
            this.Link = string.Empty;
            this.Guid = string.Empty;
            this.PublishDate = string.Empty;
            this.Rating = string.Empty;
            this.Duration = string.Empty;
            this.Url = string.Empty;
            this.Length = string.Empty;
            this.Type = string.Empty;
            this.FilePath = string.Empty;
            this.DetailMediaTypeString = string.Empty;
            this.DRMProperty = string.Empty;
            this.BitRate = string.Empty;
            this.SamplingRate = string.Empty;
            this.AudioCodec = string.Empty;
            this.VideoCodec = string.Empty;
            this.DownloadDate = string.Empty;
            this.PostGuid = string.Empty;

        }
    }

    /// <summary>
    /// Has no constructor, so its reference fields start as null, unlike the other types in this
    /// file.
    /// </summary>
    public class PostItemInfo
    {
        public MergeFlag Flag;
        public string PostGuid;
        public string PodcastTitle;
        public string MediaURL;
        public PostObject postObject;
    }
}
