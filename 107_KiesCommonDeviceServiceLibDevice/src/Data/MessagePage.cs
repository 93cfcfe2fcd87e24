/*
 * Models one editable page of a multimedia message for WPF binding: text with font styling, plus
 * image, sound and video files. Size keeps a running estimate of the page's payload. It counts
 * each text character as three bytes and adds the caller-supplied size of each inserted media
 * file; TextContent, InsertMediaFile and RemoveMediaFile each adjust it by difference. The
 * CanInsert properties keep video from sharing a page with image or sound, and every setter raises
 * PropertyChanged so bound views refresh.
 */
using System;
using System.Windows.Media;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable()]
    public class MessagePage : INotifyPropertyChanged
    {
        #region data
        /// <summary>
        /// Bytes charged per text character in Size, whatever the character is. Example: a
        /// 4-character text adds 12 to Size.
        /// </summary>
        const int sizeofChar = 3;
        long _size;
        /// <summary>
        /// The public setter overwrites the running total directly; later adjustments by
        /// TextContent and the media methods are applied relative to whatever value it then holds.
        /// </summary>
        public long Size
        {
            get { return this._size; }
            set
            {
                this._size = value;
                Notify("Size");
            }
        }
        /// <summary>
        /// Read-only; set only by InsertMediaFile and zeroed by RemoveMediaFile, it records the
        /// size last added to Size so that a replacement can take it back out. The sound and video
        /// sizes below work the same way.
        /// </summary>
        long _imageSize = 0;
        public long ImageSize
        {
            get { return this._imageSize; }

        }
        long _soundSize = 0;
        public long SoundSize
        {
            get { return this._soundSize; }
        }
        long _videoSize = 0;
        public long VideoSize
        {
            get { return this._videoSize; ; }
        }
        int _duration = 2;
        public int Duration
        {
            get { return this._duration; }
            set
            {
                this._duration = value;
                Notify("Duration");
            }
        }
        bool _isBold = false;
        public bool IsBold
        {
            get { return _isBold; }
            set
            {
                _isBold = value;
                Notify("IsBold");
            }
        }
        bool _isItalic = false;
        public bool IsItalic
        {
            get { return _isItalic; }
            set
            {
                _isItalic = value;
                Notify("IsItalic");
            }
        }
        bool _isUnderline = false;
        public bool IsUnderline
        {
            get { return _isUnderline; }
            set
            {
                _isUnderline = value;
                Notify("IsUnderline");
            }
        }
        bool _isCenterline = false;
        public bool IsCenterline
        {
            get { return _isCenterline; }
            set
            {
                _isCenterline = value;
                Notify("IsCenterline");
            }
        }
        /// <summary>
        /// Brushes.Black is a shared frozen brush, so assign a new brush to this property rather
        /// than changing the color of the current one.
        /// </summary>
        SolidColorBrush _fontColor = Brushes.Black;
        public SolidColorBrush FontColor
        {
            get
            {
                return this._fontColor;
            }
            set
            {
                this._fontColor = value;
                Notify("FontColor");
            }
        }
        string _textContet = "";
        public string TextContent
        {
            get
            {
                return this._textContet;
            }
            set
            {
                // Takes out the old text's charge before adding the new one, so Size never
                // double-counts. Example: with Size 6 for "Hi", setting "Hello" gives 6 - 6 = 0,
                // then 0 + 15 = 15. The value must not be null, since its Length is read right
                // after it is stored. Size raises PropertyChanged twice here.
                Size = Size - _textContet.Length * sizeofChar;
                this._textContet = value;
                Size = Size + _textContet.Length * sizeofChar;
                Notify("TextContent");
            }
        }
        /// <summary>
        /// whether there is text
        /// </summary>
        public bool HasText
        {
            get
            {
                // Whitespace-only text counts as no text.
                if (this.TextContent.Trim().Length == 0)
                {
                    return false;
                }
                return true;
            }
        }

        bool _hasImage = false;
        public bool HasImage
        {
            get
            {
                return _hasImage;
            }
        }
        bool _hasSound = false;
        public bool HasSound
        {
            get { return _hasSound; }
        }
        bool _hasVideo = false;
        public bool HasVideo
        {
            get { return _hasVideo; }
        }
        string _imageContetPath = "";
        public string ImageContentPath
        {
            get { return _imageContetPath; }
        }
        string _soundContetPath = "";
        public string SoundContentPath
        {
            get { return _soundContetPath; }
        }
        string _videoContetPath = "";
        public string VideoContentPath
        {
            get { return _videoContetPath; }
        }


        /// <summary>
        /// Image and sound may share a page with each other but not with video; CanInsertVideo is
        /// the reverse check. These look only at what is present now, so replacing an existing
        /// image with another image is allowed.
        /// </summary>
        public bool CanInsertImage
        {
            get
            {
                if (HasVideo)
                {
                    return false;
                }
                return true;
            }
        }
        public bool CanInsertSound
        {
            get
            {
                if (HasVideo)
                {
                    return false;
                }
                return true;
            }
        }
        public bool CanInsertVideo
        {
            get
            {
                if (HasSound || this.HasImage)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Internal, so only code in this assembly creates pages.
        /// </summary>
        internal MessagePage() { }
        #endregion

        #region method
        /// <summary>
        /// Checks in order: the file must exist on disk, else NotExist; an unknown media type gives
        /// NotSupport; a type barred by the page's current media gives Conflict. On success the
        /// path is stored and Size swaps the old recorded size for fileSize, which comes from the
        /// caller and is not read from the file. Example: Size 100 holding a 40-byte image,
        /// inserting a 70-byte image gives 100 - 40 + 70 = 130.
        /// </summary>
        internal AddFileToMMSResult InsertMediaFile(MediaType type, string filePath, long fileSize)
        {
            AddFileToMMSResult result;
            if (File.Exists(filePath))
            {
                // Placeholder result; every case below overwrites it.
                result = AddFileToMMSResult.Conflict;
                switch (type)
                {
                    case MediaType.Image:
                        if (CanInsertImage)
                        {
                            this._hasImage = true;
                            this._imageContetPath = filePath;
                            Notify("HasImage");
                            Notify("ImageContentPath");
                            //remove record the size or old one, add record  the size of new one
                            Size = Size - ImageSize + fileSize;
                            this._imageSize = fileSize;
                            result = AddFileToMMSResult.Success;
                        }
                        else
                        {
                            result = AddFileToMMSResult.Conflict;
                        }
                        break;
                    case MediaType.Sound:
                        if (CanInsertSound)
                        {
                            this._hasSound = true;
                            this._soundContetPath = filePath;
                            Notify("HasSound");
                            Notify("SoundContentPath");
                            //remove record the size or old one, add record  the size of new one
                            Size = Size - SoundSize + fileSize;
                            this._soundSize = fileSize;
                            result = AddFileToMMSResult.Success;
                        }
                        else
                        {
                            result = AddFileToMMSResult.Conflict;
                        }
                        break;
                    case MediaType.Video:
                        if (CanInsertVideo)
                        {
                            this._hasVideo = true;
                            this._videoContetPath = filePath;
                            Notify("HasVideo");
                            Notify("VideoContentPath");
                            //remove record the size or old one, add record  the size of new one
                            Size = Size - VideoSize + fileSize;
                            this._videoSize = fileSize;
                            result = AddFileToMMSResult.Success;
                        }
                        else
                        {
                            result = AddFileToMMSResult.Conflict;
                        }
                        break;

                    default:
                        result = AddFileToMMSResult.NotSupport;
                        break;
                }
            }
            else
            {
                result = AddFileToMMSResult.NotExist;
            }
            return result;

        }
        /// <summary>
        /// The size taken away is the file's current length on disk, not the size recorded when it
        /// was inserted. The stored media size field is reset to zero.
        /// </summary>
        internal bool RemoveMediaFile(MediaType type)
        {
            // Stays null for a media type other than image, sound or video, so such calls change
            // nothing and still return true.
            FileInfo f = null;
            switch (type)
            {
                case MediaType.Image:
                    // Call only for a type the page holds: with no such media the stored path is
                    // empty, which FileInfo rejects. If the file was removed from disk since
                    // insertion, Length throws after the fields below are already cleared.
                    f = new FileInfo(this._imageContetPath);
                    this._hasImage = false;
                    this._imageContetPath = string.Empty;
                    this._imageSize = 0;
                    Notify("HasImage");
                    Notify("ImageContentPath");
                    break;
                case MediaType.Sound:
                    f = new FileInfo(this._soundContetPath);
                    this._hasSound = false;
                    this._soundContetPath = string.Empty;
                    this._soundSize = 0;
                    Notify("HasSound");
                    Notify("SoundContentPath");
                    break;
                case MediaType.Video:
                    f = new FileInfo(this._videoContetPath);
                    this._hasVideo = false;
                    this._videoContetPath = string.Empty;
                    this._videoSize = 0;
                    Notify("HasVideo");
                    Notify("VideoContentPath");
                    break;
            }
            if (f != null)
            {
                //reduce size
                Size = Size - f.Length;
            }
            return true;
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name only when a handler is attached; the names
        /// passed match the property names so bindings pick them up.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }


}
