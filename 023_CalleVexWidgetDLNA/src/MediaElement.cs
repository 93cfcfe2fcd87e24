/*
 * Represents one media entry, built either from a native server record of NUL-padded byte buffers
 * or from a local FileInfo. Each constructor turns the raw data into display strings and sort
 * values (pixel count, byte count capped to int), works out a media type from the mime text, and
 * picks a default thumbnail icon when no usable one is given. SetRichInformation runs only once
 * per element and only for items with a local path: it reads file metadata on the calling thread
 * and applies the results on the WPF dispatcher thread, so bound views see the PropertyChanged
 * events. MediaList is an observable collection whose default collection view is grouped by each
 * element's Directory when Grouping is on. Its AddMediaList overloads stamp that Directory on
 * every element before adding it. CallBackEventMessage wraps one bindable message string.
 */
using CalleVex.Common.Data;
using CalleVex.Common.VideoConverter;
using CalleVex.Media;
using CalleVex.Widget.DLNA.Util;
using CalleVex.Widget.DLNA.ViewModels;
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace CalleVex.Widget.DLNA
{
    /// <summary>
    /// Media Element.
    /// </summary>
    [Serializable]
    public class MediaElement : INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves every member at its field initializer: MediaType Music, Title empty, and a fresh
        /// DirectoryElement, SubElement and ContainedMediaList.
        /// </summary>
        public MediaElement()
        {
        }

        /// <summary>
        /// Get and set some media information from remote folder.
        /// </summary>
        /// <param name="arg">Media element stored in data structure of cdl.</param>
        /// <param name="udn">Dms udn.</param>
        public MediaElement(OBJECT_ARG_T arg, string udn)
        {
            // The native buffers are padded with NUL characters, so each decoded string has its
            // trailing NULs trimmed with this array.
            char[] cTrimChar = { '\0' };
            string[] aryStr = null;

            // If the object is a container type.
            IsContainer = System.Text.Encoding.UTF8.GetString(arg.isContainer).Equals("1\0");
            Title = System.Text.Encoding.UTF8.GetString(arg.title).TrimEnd(cTrimChar);
            Id = System.Text.Encoding.UTF8.GetString(arg.id).TrimEnd(cTrimChar);

            // It will be another kind of item such as photo and playlist, if mime is not initialized.
            Mime = System.Text.Encoding.UTF8.GetString(arg.mime).TrimEnd(cTrimChar);
            Date = System.Text.Encoding.UTF8.GetString(arg.date).TrimEnd(cTrimChar);
            // Duration is already numeric in the record and is copied as is; DurationString is the
            // server's own preformatted text.
            Duration = arg.duration;
            DurationString = System.Text.Encoding.UTF8.GetString(arg.duration_string).TrimEnd(cTrimChar);
            FileSize = System.Text.Encoding.UTF8.GetString(arg.fileSize).TrimEnd(cTrimChar);
            ItemUri = System.Text.Encoding.UTF8.GetString(arg.item_uri).TrimEnd(cTrimChar);
            StateOfSendEvent = System.Text.Encoding.UTF8.GetString(arg.StrsendEvents).TrimEnd(cTrimChar);
            
            // Unlike the TrimEnd calls, this split cuts at the first NUL, so anything after it is
            // dropped. For example, "1920x1080\0\0" becomes "1920x1080".
            aryStr = System.Text.Encoding.UTF8.GetString(arg.resolution).Split(cTrimChar);
            Resolution = aryStr[0];
            ItemPath = "";

            SetFileSizeValue(FileSize);
            // Turns "WxH" text into a pixel count for sorting, e.g. "640x480" becomes 307200.
            SetResolutionValue(Resolution);
            // Must run before SetThumbnailUri, which picks its fallback icon from MediaType.
            SetMediaType(Mime);
            // IsLocal is false here, so a non-empty server thumbnail URI is kept for any media
            // type; only an empty one falls back to an icon.
            SetThumbnailUri(System.Text.Encoding.UTF8.GetString(arg.thumbnailUri).TrimEnd(cTrimChar), false);
            long rawSize;
            // Unparseable size text leaves rawSize at 0, which GetFileSizeString formats as zero
            // kilobytes.
            long.TryParse(FileSize, out rawSize);
            FileSize = GetFileSizeString(rawSize);
            // Records which server this element came from; the local constructors leave it empty.
            dmsUdn = udn;
        }
        public MediaElement(System.IO.FileInfo file)
        {
            InitializeFileInformation(file);
        }
        public MediaElement(System.IO.FileInfo file, string folder)
        {
            // Directory here is the DirectoryElement made by the field initializer, so each
            // element names its own instance before the file data is loaded.
            Directory.NAME = folder;
            InitializeFileInformation(file);
        }
        private void InitializeFileInformation(System.IO.FileInfo file)
        {
            IsContainer = false;
            // Title is not set here and stays empty until SetRichInformation fills it from
            // metadata or the file name.
            fileName = file.Name;
            // Short date in the current culture, taken from the file's creation time rather than
            // its last write time.
            Date = file.CreationTime.ToShortDateString();
            FileSize = file.Length.ToString();
            // Same int.MaxValue cap as SetFileSizeValue, written straight to the field because
            // FileSize is reformatted below.
            fileSizeValue = (int)Math.Min(file.Length, int.MaxValue);
            ItemUri = file.FullName;
            // Gives a type prefix plus the lowercase extension, e.g. "video/mp4", which
            // SetMediaType then reads back.
            Mime = GetMime(file.FullName);
            Id = "0";
            // A non-empty ItemPath is what lets SetRichInformation load metadata for this element
            // later.
            ItemPath = file.FullName;
            SetMediaType(Mime);
            // Passing null always selects the default icon for the media type. A real picture
            // comes later through Thumbnail in SetRichInformation.
            SetThumbnailUri(null, true);
            // FileSize switches from the raw byte count to display text; FileSizeValue keeps the
            // numeric size.
            FileSize = GetFileSizeString(file.Length);
        }

        /// <summary>
        /// Copy media information.
        /// </summary>
        /// <param name="me">Media Element.</param>
        public void Copy(MediaElement me)
        {
            // These assignments go through the public properties, so the bindable ones (Title,
            // ThumbnailUri, Resolution and others) raise PropertyChanged on this element.
            IsContainer = me.IsContainer;
            Id = me.Id;
            Title = me.Title;
            Mime = me.Mime;
            Date = me.Date;
            ThumbnailUri = me.ThumbnailUri;
            Duration = me.Duration;
            DurationString = me.DurationString;
            FileSize = me.FileSize;
            ItemUri = me.ItemUri;
            StateOfSendEvent = me.StateOfSendEvent;
            Resolution = me.Resolution;
            Album = me.Album;
            Artist = me.Artist;
            ShootingDate = me.ShootingDate;
            ItemPath = me.ItemPath;

            // These backing fields are written directly, so no notifications fire, Thumbnail
            // included. directory, thumbnail and subElement are reference assignments, so both
            // elements share the same objects afterwards. containedMediaList, fileName, fileExist,
            // isPlaying, isRoot, playVisibility and subElementLoaded keep their current values.
            directory = me.directory;
            mediaType = me.mediaType;
            fileSizeValue = me.fileSizeValue;
            resolutionValue = me.resolutionValue;
            thumbnail = me.thumbnail;
            subElement = me.subElement;
            hasRichInformation = me.hasRichInformation;

            dmsUdn = me.dmsUdn;
            IsPlayable = me.IsPlayable;
        }

        /// <summary>
        /// Get file mime.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <returns>Mime (string).</returns>
        private string GetMime(string path)
        {
            string mimeType = string.Empty;
            // The result is treated as a bit mask; a type matches only when all of its bits are
            // set.
            int fileMediaType = (int)FileFormat.Instance.RetrieveFileMediaType(path);

            EMediaType[] mediaTypeList = { EMediaType.Music, EMediaType.Video, EMediaType.Photo };

            // Checked in the order Music, Video, Photo, and the first full match wins. When none
            // match, the prefix stays empty and the result is just "/" plus the extension.
            foreach (EMediaType type in mediaTypeList)
            {
                int andResult = fileMediaType & (int)type;
                if (andResult == (int)type)
                {
                    // mime type
                    switch ((EMediaType)andResult)
                    {
                        case EMediaType.Music:
                            mimeType = "audio";
                            break;
                        case EMediaType.Video:
                            mimeType = "video";
                            break;
                        case EMediaType.Photo:
                            mimeType = "image";
                            break;
                        default:
                            mimeType = "other";
                            break;
                    }

                    break;
                }
            }

            // The dot is removed and the text lowercased, so "Song.MP3" with the music bits set
            // gives "audio/mp3". A file with no extension yields a trailing "/".
            mimeType += "/" + System.IO.Path.GetExtension(path).Replace(".", "").ToLower();

            return mimeType;
        }

        /// <summary>
        /// Set media type.
        /// </summary>
        /// <param name="mime">Mime type.</param>
        private void SetMediaType(string mime)
        {
            EMediaType mediaType = EMediaType.None;
            // The mime must not be null. Every caller in this class passes a decoded or built
            // string.
            mime = mime.ToLower();

            // Substring tests are checked in order audio, video, image, so "audio/mpeg" maps to
            // Music. Empty or unmatched text gives None, which replaces the Music field default.
            if (mime.Length > 0)
            {
                if (mime.Contains("audio"))
                {
                    mediaType = EMediaType.Music;
                }
                else if (mime.Contains("video"))
                {
                    mediaType = EMediaType.Video;
                }
                else if (mime.Contains("image"))
                {
                    mediaType = EMediaType.Photo;
                }
                else
                {
                    mediaType = EMediaType.None;
                }
            }

            MediaType = mediaType;
        }

        /// <summary>
        /// Set media resolution.
        /// </summary>
        /// <param name="resolution">Resolution format with width annd height.</param>
        private void SetResolutionValue(string resolution)
        {
            int iResult = 0;

            // Splits at 'x' (lowercase preferred when both are present) and multiplies the two
            // parts. "1920x1080" gives 2073600, text without a separator gives 0, and a part that
            // does not parse counts as 0, so the product is 0.
            if (!string.IsNullOrEmpty(resolution))
            {
                if (resolution.Contains('x') || resolution.Contains('X'))
                {
                    char cSplit = (resolution.Contains('x')) ? 'x' : 'X';  // get split char
                    string[] aryStr = resolution.Split(cSplit);

                    int iWidth;
                    int iHeight;
                    int.TryParse(aryStr[0], out iWidth);
                    int.TryParse(aryStr[1], out iHeight);
                    iResult = (iWidth * iHeight);
                }
        
            }
            
            ResolutionValue = iResult;
        }

        /// <summary>
        /// The argument is not read; the value comes from the FileSize property. Text that does not
        /// parse leaves the value at 0; a size beyond the int range is capped at int.MaxValue.
        /// </summary>
        private void SetFileSizeValue(string filesize)
        {
            long size=0;

            long.TryParse(FileSize, out size);

            FileSizeValue = (int)Math.Min(size, int.MaxValue);
        }

        /// <summary>
        /// Set thumbnail uri.
        /// </summary>
        /// <param name="path">Thumbnail path.</param>
        /// <param name="IsLocal">Local or remote.</param>
        private void SetThumbnailUri(string path, bool IsLocal)
        {
            // Falls back to an icon when no path is given, or when the item is local and not a
            // photo. Remote items keep any non-empty URI. Types other than photo, music and video
            // get the image icon.
            if (string.IsNullOrEmpty(path) || (IsLocal && (this.MediaType != EMediaType.Photo)))
            {
                switch (MediaType)
                {
                    case EMediaType.Photo:
                        path = DEFAULT_IMAGE;
                        break;
                    case EMediaType.Music:
                        path = DEFAULT_SOUND;
                        break;
                    case EMediaType.Video:
                        path = DEFAULT_VIDEO;
                        break;
                    default:
                        path = DEFAULT_IMAGE;
                        break;
                }
            }

            ThumbnailUri = path;
        }
        /// <summary>
        /// The flag is tested and set under thisLock, so only the first caller loads metadata.
        /// Because it is set before loading, a failed load is not retried unless HasRichInformation
        /// is reset. Metadata is read on the calling thread, and each Dispatcher.Invoke waits while
        /// the UI thread applies the values. Application.Current must exist.
        /// </summary>
        public void SetRichInformation()
        {
            lock (thisLock)
            {
                if (hasRichInformation)
                {
                    return;
                }
                else
                {
                    hasRichInformation = true;
                }
            }
            // Only elements with a local path are processed. Remote elements have ItemPath set to
            // empty, so for them this only sets the flag.
            if (ItemPath != null && ItemPath.Length > 0)
            {
                switch (MediaType)
                {
                    case EMediaType.Photo:
                        try
                        {
                            // The info object is passed by ref; the manager fills it and returns
                            // true on success.
                            PhotoInfo photoInfo = new PhotoInfo(ItemPath);

                            if (MediaPropertyHelper.Instance.mediaFileManager.GetPhotoInfo(ref photoInfo) == true)
                            {
                                // Bound properties and the BitmapImage are set on the UI thread.
                                // Failures inside the delegate are only logged, so fields set
                                // before the failure keep their new values.
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Action)delegate
                                  {
                                      try
                                      {
                                          Title = photoInfo.Title;
                                          if (string.IsNullOrEmpty(Title)) Title = Path.GetFileNameWithoutExtension(ItemPath);
                                          ResolutionValue = (photoInfo.Width * photoInfo.Height);
                                          Resolution = photoInfo.Width + "x" + photoInfo.Height;
                                          ShootingDate = photoInfo.DatePictured;
                                          BitmapImage bitmapImage = new BitmapImage();
                                          bitmapImage.BeginInit();
                                          // Decodes to a width of 100 pixels with the aspect ratio
                                          // kept. OnLoad reads the whole image at EndInit rather
                                          // than streaming it on demand.
                                          bitmapImage.DecodePixelWidth = 100;
                                          bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                          bitmapImage.UriSource = new Uri(ItemPath);
                                          bitmapImage.EndInit();
                                          Thumbnail = bitmapImage;
                                      }
                                      catch (Exception e)
                                      {
                                          Global.DebugLog(e.ToString());
                                      }
                                  });
                            }
                            else
                            {
                                // Without metadata the title comes from the file name, and the
                                // thumbnail stays the default icon from SetThumbnailUri.
                                Title = System.IO.Path.GetFileNameWithoutExtension(ItemPath);
                            }
                        }
                        catch (Exception e)
                        {
                            Title = System.IO.Path.GetFileNameWithoutExtension(ItemPath);
                            Global.DebugLog(e.ToString());
                        }
                        break;
                    case EMediaType.Music:
                        try
                        {
                            MusicInfo musicInfo = new MusicInfo(ItemPath);

                            if (MediaPropertyHelper.Instance.mediaFileManager.GetMusicInfo(ref musicInfo) == true)
                            {
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Action)delegate
                                {
                                    Title = musicInfo.Title;
                                    if (string.IsNullOrEmpty(Title)) Title = Path.GetFileNameWithoutExtension(ItemPath); 
                                    Artist = musicInfo.Artist;
                                    Album = musicInfo.Album;
                                    Duration = (int)musicInfo.PlayLength;
                                    long nPlayLength = musicInfo.PlayLength;
                                    // Seconds are shown as hh:mm:ss, e.g. a PlayLength of 3725
                                    // gives "01:02:05".
                                    TimeSpan timespan = TimeSpan.FromSeconds(nPlayLength);
                                    DurationString = string.Format("{0,2:00}:{1,2:00}:{2,2:00}", timespan.Hours, timespan.Minutes, timespan.Seconds);
                                });

                                // Album art is decoded in a separate dispatcher call, and only
                                // when the buffer holds bytes; otherwise Thumbnail stays
                                // unchanged.
                                if (musicInfo.AlbumArtBuffer != null && musicInfo.AlbumArtBuffer.Length>0)
                                {
                                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Action)delegate
                                    {
                                        try
                                        {
                                            BitmapImage bitmapImage = new BitmapImage();
                                            MemoryStream streambitmap = new MemoryStream(musicInfo.AlbumArtBuffer);
                                            bitmapImage.BeginInit();
                                            bitmapImage.StreamSource = streambitmap;
                                            // Skips any embedded color profile while decoding the
                                            // art.
                                            bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                                            bitmapImage.EndInit();

                                            Thumbnail = bitmapImage;
                                        }
                                        catch (Exception e)
                                        {
                                            Global.DebugLog(e.ToString());
                                        }
                                    });
                                }
                            }
                            else
                            {
                                Title = System.IO.Path.GetFileNameWithoutExtension(ItemPath);
                            }
                        }
                        catch (Exception e)
                        {
                            Title = System.IO.Path.GetFileNameWithoutExtension(ItemPath);
                            Global.DebugLog(e.ToString());
                        }
                        break;
                    case EMediaType.Video:
                        try
                        {
                            VideoInfo videoInfo = new VideoInfo(ItemPath);
                            if (MediaPropertyHelper.Instance.mediaFileManager.GetVideoInfo(ref videoInfo,true) == true)
                            {
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Action)delegate
                                {
                                    Title = videoInfo.Title;
                                    if (string.IsNullOrEmpty(Title)) Title = Path.GetFileNameWithoutExtension(ItemPath); 
                                    ResolutionValue = (videoInfo.Width * videoInfo.Height);
                                    Resolution = videoInfo.Width + "x" + videoInfo.Height;
                                    Duration = (int)videoInfo.PlayLength;
                                    // Videos take ShootingDate from the date added, while photos
                                    // use the date pictured.
                                    ShootingDate = videoInfo.DateAdded;

                                    // Uses Duration, already cast to int, whereas music formats
                                    // the long PlayLength directly.
                                    TimeSpan timespan = TimeSpan.FromSeconds(Duration);
                                    DurationString = string.Format("{0,2:00}:{1,2:00}:{2,2:00}", timespan.Hours, timespan.Minutes, timespan.Seconds);
                                });
                                if (videoInfo.ThumbnailBuffer != null && videoInfo.ThumbnailBuffer.Length > 0)
                                {
                                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Action)delegate
                                    {
                                        try
                                        {
                                            BitmapImage bitmapImage = new BitmapImage();
                                            MemoryStream streambitmap = new MemoryStream(videoInfo.ThumbnailBuffer);
                                            bitmapImage.BeginInit();
                                            bitmapImage.StreamSource = streambitmap;
                                            bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                                            bitmapImage.EndInit();

                                            Thumbnail = bitmapImage;
                                        }
                                        catch (Exception e)
                                        {
                                            Global.DebugLog(e.ToString());
                                        }
                                    });
                                }
                            }
                            else
                            {
                                Title = System.IO.Path.GetFileNameWithoutExtension(ItemPath);
                            }
                        }
                        catch (Exception e)
                        {
                            Title = System.IO.Path.GetFileNameWithoutExtension(ItemPath);
                            Global.DebugLog(e.ToString());
                        }
                        break;
                    // None and any other type get only a file-name title, with no metadata lookup.
                    default:
                        Title = System.IO.Path.GetFileNameWithoutExtension(ItemPath); 
                        break;
                }
            }
        }

        /// <summary>
        /// Get file size string.
        /// </summary>
        /// <param name="nFileSize">Long file size.</param>
        /// <returns>String file size.</returns>
        private string GetFileSizeString(long nFileSize)
        {
            string fileSizeString;
            int nStep = 1;
            float fCheck = nFileSize;
            float fCompute = 0;

            // Divides by 1024 until the value drops below 1024, counting divisions in nStep. At
            // least one division always happens, so small sizes show as fractional kilobytes: 500
            // gives 0.49KB. 1572864 gives 1536 after the first division and 1.5 after the second,
            // so "1.50MB". Sizes of 1024^5 bytes and up give "unknown". {0:f} uses the current
            // culture's decimal format.
            while (true)
            {
                fCompute = (float)(fCheck / 1024.0);
                fCheck = fCompute;
                if (fCheck < 1024)
                {
                    break;
                }

                nStep++;
            }

            switch (nStep)
            {
                case 0:
                    fileSizeString = string.Format("{0:f}bytes", fCheck);
                    break;
                case 1:
                    fileSizeString = string.Format("{0:f}KB", fCheck);
                    break;
                case 2:
                    fileSizeString = string.Format("{0:f}MB", fCheck);
                    break;
                case 3:
                    fileSizeString = string.Format("{0:f}GB", fCheck);
                    break;
                case 4:
                    fileSizeString = string.Format("{0:f}TB", fCheck);
                    break;
                default:
                    fileSizeString = "unknown";
                    break;
            }

            return fileSizeString;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; the bindable setters call it after storing
        /// their value. Nothing happens when no handler is attached.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        // Element's state.
        public bool IsContainer { get; set; }   // is object container or item
        /// <summary>
        /// Unlike Title, the auto-properties Id, Mime, Date, Duration, FileSize, ItemUri,
        /// StateOfSendEvent and ItemPath raise no PropertyChanged, so bound views do not refresh
        /// when they change later.
        /// </summary>
        public string Id { get; set; }
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                Notify("Title");
            }
        }
        public string Mime { get; set; }
        public string Date { get; set; }
        public int Duration { get; set; }
        public string FileSize { get; set; }
        public string ItemUri { get; set; }
        public string StateOfSendEvent { get; set; }
        public string ItemPath { get; set; }
        
        // Element's state # rich information.
        public string ShootingDate 
        {
            get
            {
                return shootingDate;
            }
            set
            {
                shootingDate = value;
                Notify("ShootingDate");
            }
        }
        public string Resolution 
        {
            get
            {
                return resolution;
            }
            set
            {
                resolution = value;
                Notify("Resolution");
            }
        }
        public string ThumbnailUri 
        {
            get
            {
                return thumbnailUri;
            }
            set
            {
                thumbnailUri = value;
                Notify("ThumbnailUri");
            }
        }
        public string Album 
        {
            get
            {
                return album;
            }
            set
            {
                album = value;
                Notify("Album");
            }
        }
        public string Artist 
        {
            get
            {
                return artist;
            }
            set
            {
                artist = value;
                Notify("Artist");
            }
        }
        public string DurationString 
        {
            get
            {
                return durationString;
            }
            set
            {
                durationString = value;
                Notify("DurationString");
            }
        }
        public System.Windows.Visibility PlayVisibility 
        {
            get
            {
                return playVisibility;
            }
            set
            {
                playVisibility = value;
                Notify("PlayVisibility");
            }
        }
        /// <summary>
        /// IsRoot raises no notification.
        /// </summary>
        public bool IsRoot { get { return isRoot; } set { isRoot = value; } }
        /// <summary>
        /// This field is public, and writing it directly skips the Title notification.
        /// </summary>
        public string title = "";
        string shootingDate = null;
        string resolution = null;
        string thumbnailUri = null;
        string album = null;
        string artist = null;
        string durationString = null;
        /// <summary>
        /// Starts Hidden; nothing in this class changes it.
        /// </summary>
        System.Windows.Visibility playVisibility = System.Windows.Visibility.Hidden;
        bool isRoot = false;
        
        // Element's directory.
        public DirectoryElement Directory { get { return directory; } set { directory = value; } }
        /// <summary>
        /// MediaType, FileSizeValue, ResolutionValue, Directory, SubElement, ContainedMediaList and
        /// HasRichInformation have plain setters with no notifications.
        /// </summary>
        public EMediaType MediaType { get { return mediaType; } set { mediaType = value; } }
        public int FileSizeValue { get { return fileSizeValue; } set { fileSizeValue = value; } }
        public int ResolutionValue { get { return resolutionValue; } set { resolutionValue = value; } }
        public System.Windows.Media.Imaging.BitmapSource Thumbnail 
        {
            get
            {
                return thumbnail;
            }
            set
            {
                thumbnail = value;
                Notify("Thumbnail");
            }
        }
        public MediaList SubElement { get { return subElement; } set { subElement = value; } }
        public MediaList ContainedMediaList { get { return containedMediaList; } set { containedMediaList = value; } }
        public bool HasRichInformation { get { return hasRichInformation; } set { hasRichInformation = value; } }
        DirectoryElement directory = new DirectoryElement();
        /// <summary>
        /// Music is only a default until SetMediaType runs; every constructor that takes arguments
        /// calls it.
        /// </summary>
        EMediaType mediaType = EMediaType.Music;
        int fileSizeValue = 0;
        int resolutionValue = 0;
        System.Windows.Media.Imaging.BitmapSource thumbnail = null;
        /// <summary>
        /// Each element allocates two MediaLists of its own, and each constructor call also resets
        /// grouping on that list's default view.
        /// </summary>
        MediaList subElement = new MediaList();
        MediaList containedMediaList = new MediaList();
        bool hasRichInformation = false;

        public bool subElementLoaded = false;
        /// <summary>
        /// Guards hasRichInformation in SetRichInformation. It is exposed through ThisLock so other
        /// code can lock on the same object.
        /// </summary>
        object thisLock = new object();

        public object ThisLock
        {
            get
            {
                return thisLock;
            }
        }

        /// <summary>
        /// Local file
        /// </summary>
        bool fileExist = false;     // The local file is exist. if this flag[false], the programs do not known this file.
        /// <summary>
        /// Setting FileExist or FileName raises PropertyChanged.
        /// </summary>
        public bool FileExist { get { return fileExist; } set { fileExist = value; Notify("FileExist"); } }
        string fileName = null;     // Local file name
        public string FileName { get { return fileName; } set { fileName = value; Notify("FileName"); } }

        /// <summary>
        /// Backup DMS of this file.
        /// </summary>
        public string dmsUdn = "";

        bool isPlaying = false;
        public bool IsPlaying
        {
            get
            {
                return isPlaying;
            }
            set
            {
                isPlaying = value;
                Notify("IsPlaying");
            }
        }

        /// <summary>
        /// Items start playable until something sets IsPlayable to false.
        /// </summary>
        bool isPlayable = true;
        public bool IsPlayable
        {
            get
            {
                return isPlayable;
            }
            set
            {
                isPlayable = value;
                Notify("IsPlayable");
            }
        }

        #region Constant declaration.
        /// <summary>
        /// Default thumbnail for photos and other items.
        /// </summary>
        public const string DEFAULT_IMAGE = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/picture_icon.png";

        /// <summary>
        /// Default thumbnail for music.
        /// </summary>
        public const string DEFAULT_SOUND = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/music_icon.png";

        /// <summary>
        /// Default thumbnail for video.
        /// </summary>
        public const string DEFAULT_VIDEO = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/video_icon.png";

        #endregion
    }

    /// <summary>
    /// Media element list.
    /// </summary>
    [Serializable]
    public class MediaList : System.Collections.ObjectModel.ObservableCollection<MediaElement>
    {
        /// <summary>
        /// Even the default constructor goes through the Grouping setter, so the default view's
        /// group descriptions are cleared at creation.
        /// </summary>
        public MediaList()
        {
            Grouping = false;
        }
        public MediaList(bool grouping)
        {
            Grouping = grouping;
        }
        /// <summary>
        /// Every assignment reapplies grouping to the default view, even when the value is
        /// unchanged.
        /// </summary>
        public bool Grouping
        {
            get
            {
                return grouping;
            }
            set
            {
                grouping = value;
                DirectoryGrouping(grouping);
            }
        }
        bool grouping = false;

        // According the data type, group them.
        private void DirectoryGrouping(bool grouping)
        {
            // GetDefaultView returns the view shared by every binding that uses this collection
            // directly, so grouping applies to all of them. Grouping is skipped when the view is
            // null or cannot group.
            System.Windows.Data.CollectionView lcv = (System.Windows.Data.CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(this);

            if ((lcv != null) && (lcv.CanGroup == true))
            {
                // clear description.
                lcv.GroupDescriptions.Clear();

                // Determine whether grouping needed.
                if (grouping)
                {
                    // add descriptions.
                    lcv.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("Directory"));
                }
            }
        }

        /// <summary>
        /// Add element with cdl information. Call it if grouping is true.
        /// </summary>
        public void AddMediaList(DirectoryElement d)
        {
            // The element's Directory is overwritten with d so it groups under d. A null d or null
            // MEDIALIST adds nothing, and each Add raises its own collection change.
            if (d != null && d.MEDIALIST != null)
            {
                foreach (MediaElement me in d.MEDIALIST)
                {
                    me.Directory = d;
                    this.Add(me);
                }
            }
        }
        public void AddMediaList(System.Windows.Data.CollectionViewGroup cvg)
        {
            if (cvg != null && cvg.Items != null)
            {
                // Every item in the group must be a DirectoryElement; the foreach cast throws for
                // any other type.
                foreach (DirectoryElement d in cvg.Items)
                {
                    AddMediaList(d);
                }
            }
        }

        /// <summary>
        /// Add element with local information.
        /// </summary>
        /// <param name="elementList">Media element list gotten from file format.</param>
        /// <param name="Id">File directory Id.</param>
        /// <param name="title">File directory title.</param>
        public void AddMediaList(ArrayList elementList, string Id, string title)
        {
            // A new DirectoryElement is made on each call, so two calls with the same Id and title
            // give two separate directory objects. Every list entry must be a MediaElement, and a
            // null list adds nothing.
            if (elementList != null)
            {
                // Create directory.
                DirectoryElement de = new DirectoryElement(Id, title);

                foreach (MediaElement me in elementList)
                {
                    me.Directory = de;
                    this.Add(me);
                }
            }
        }
    }

    /// <summary>
    /// Holds one message string a view can bind to. Setting CBMessage raises PropertyChanged even
    /// when the text is unchanged.
    /// </summary>
    public class CallBackEventMessage : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        public CallBackEventMessage()
        { }
        public string CBMessage
        {
            get
            {
                return cbmessage;
            }
            set
            {
                cbmessage = value;
                Notify("CBMessage");
            }
        }
        string cbmessage;
    }
}
