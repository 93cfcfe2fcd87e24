/*
 * Models one page of a message: styled text plus attached image, sound or video files, with a
 * running byte estimate in Size and change notifications for bound views. Text assignments and the
 * media insert and remove methods each adjust Size through its setter, so Size is three bytes per
 * text character plus the recorded size of each attached file. Video excludes image and sound, and
 * the CanInsert properties encode that rule for InsertMediaFile to check. Only code in the same
 * assembly can construct a page.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.IO;

namespace CalleVex.Common.Data
{
    [Serializable]
    public class MessagePage : INotifyPropertyChanged
    {
        /// <summary>
        /// Bytes counted per text character; the TextContent setter applies this same factor of 3.
        /// </summary>
        private const int sizeofChar = 3;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed must match the property name exactly, or bindings on that property are
        /// not refreshed; with no subscribers nothing is raised.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region [INotifyPropertyChanged] Define variables ( private )
        
        //DependencyProperty or ReadOnlyProperty Variables --------------------
        private long _size = 0;
        /// <summary>
        /// These sizes change only inside InsertMediaFile and RemoveMediaFile and have no setters,
        /// which keeps each one equal to the share of Size its file contributes.
        /// </summary>
        private long _imageSize = 0;
        private long _soundSize = 0;
        private long _videoSize = 0;

        private int _duration = 2;

        private bool _isBold = false;
        private bool _isItalic = false;
        private bool _isUnderline = false;
        private bool _isCenterline = false;

        private bool _hasImage = false;
        private bool _hasSound = false;
        private bool _hasVideo = false;
        
        /// <summary>
        /// Brushes.Black is a shared frozen brush, so a different colour has to be set as a new
        /// brush rather than by changing this one.
        /// </summary>
        private SolidColorBrush _fontColor = Brushes.Black;

        private string _textContet = "";
        private string _imageContetPath = "";
        private string _soundContetPath = "";
        private string _videoContetPath = "";
                
        #endregion [PropertyChanged] Define variables

        #region Constructor

        internal MessagePage()
        {
        }

        #endregion Constructor

        #region Properties
        // Property 문법에 따라서 - ( set{} 또는 get{} 에서 ) 값을 저장 또는 반환할 때 반드시 Notify(" 이벤트를 발생시킬 프로퍼티명"); 함수를 호출 하도록 한다. 


        public long Size
        {
            get
            {
                return _size;
            }
            set
            {
                // Every Size change, including those made from TextContent and the media methods,
                // passes through here and so raises a notification.
                _size = value;
                Notify("Size");
            }
        }

        public long ImageSize
        {
            get
            {
                return _imageSize;
            }
        }
        public long SoundSize
        {
            get
            {
                return _soundSize;
            }
        }
        public long VideoSize
        {
            get
            {
                return _videoSize;
            }
        }
        public int Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                _duration = value;
                Notify("Duration");
            }
        }
        public bool IsBold
        {
            get
            {
                return _isBold;
            }
            set
            {
                _isBold = value;
                Notify("IsBold");
            }
        }
        public bool IsItalic
        {
            get
            {
                return _isItalic;
            }
            set
            {
                _isItalic = value;
                Notify("IsItalic");
            }
        }
        public bool IsUnderline
        {
            get
            {
                return _isUnderline;
            }
            set
            {
                _isUnderline = value;
                Notify("IsUnderline");
            }
        }
        public bool IsCenterline
        {
            get
            {
                return _isCenterline;
            }
            set
            {
                _isCenterline = value;
                Notify("IsCenterline");
            }
        }
        public SolidColorBrush FontColor
        {
            get
            {
                return _fontColor;
            }
            set
            {
                _fontColor = value;
                Notify("FontColor");
            }
        }
        public string TextContent
        {
            get
            {
                return _textContet;
            }
            set
            {
                // The old text's share is removed before the new one is added. For example,
                // replacing "hi" with "hello" takes 6 off and adds 15, a net gain of 9. The value
                // must not be null, since its Length is read right after the assignment.
                Size -= (_textContet.Length * 3);
                _textContet = value;
                Size += (_textContet.Length * 3);
                Notify("TextContent");
            }
        }
        public bool HasText
        {
            get
            {
                // Whitespace-only text counts as no text here, although its characters still count
                // toward Size.
                if (this.TextContent.Trim().Length == 0)
                    return false;
                else
                    return true;
            }
        }
        public bool HasImage
        {
            get
            {
                return _hasImage;
            }
        }
        public bool HasSound
        {
            get
            {
                return _hasSound;
            }
        }
        public bool HasVideo
        {
            get
            {
                return _hasVideo;
            }
        }
        public string ImageContentPath
        {
            get 
            {
                return _imageContetPath;
            }
        }
        public string SoundContentPath
        {
            get
            {
                return _soundContetPath;
            }
        }
        public string VideoContentPath
        {
            get
            {
                return _videoContetPath;
            }
        }
        public bool CanInsertImage
        {
            get
            {
                // Only an attached video blocks an image; an existing image does not, so inserting
                // again replaces it.
                if (this.HasVideo)
                    return false;
                else
                    return true;
            }
        }
        public bool CanInsertSound
        {
            get
            {
                if (this.HasVideo)
                    return false;
                else
                    return true;
            }
        }
        public bool CanInsertVideo
        {
            get
            {
                // A video needs both the image and sound slots empty; text does not affect this.
                if (this.HasSound||this.HasImage)
                    return false;
                else
                    return true;
            }
        }

        #endregion Properties

        #region Methods


        /// <summary>
        /// fileSize comes from the caller and is not read from disk. The method only checks that
        /// the file exists, and returns NotExist before looking at the media kind. A blocked kind
        /// gives Conflict and a kind other than the three gives NotSupport; nothing changes in
        /// either case.
        /// </summary>
        internal AddFileToMMSResult InsertMediaFile(MediaType type, string filePath, long fileSize)
        {
            if (File.Exists(filePath) == false)
                return AddFileToMMSResult.NotExist;
            
            // Every branch assigns its own result, so this initial value never reaches the return.
            AddFileToMMSResult result = AddFileToMMSResult.Conflict;
            switch (type)
            {
                case MediaType.Image:
                    if(CanInsertImage)
                    {
                        // Only HasImage and ImageContentPath, plus Size through its setter, raise
                        // notifications in this branch.
                        _hasImage = true;
                        _imageContetPath = filePath;
                        this.Notify("HasImage");
                        this.Notify("ImageContentPath");
                        // Size is adjusted before _imageSize is overwritten, so ImageSize still
                        // holds the old file's size. For example, Size 100 with a 40-byte image,
                        // replaced by a 60-byte one, becomes 100 - 40 + 60 = 120. Swapping these
                        // two lines would subtract the new size instead.
                        Size = Size - ImageSize + fileSize;
                        _imageSize = fileSize;
                        result = AddFileToMMSResult.Success;
                    }
                    else
                        result = AddFileToMMSResult.Conflict;
                    break;
                case MediaType.Sound:
                    if (CanInsertSound)
                    {
                        _hasSound = true;
                        _soundContetPath = filePath;
                        this.Notify("HasSound");
                        this.Notify("SoundContentPath");
                        // Same order as the image case: the old sound size is subtracted before
                        // _soundSize takes the new value.
                        Size = Size - SoundSize + fileSize;
                        _soundSize = fileSize;
                        result = AddFileToMMSResult.Success;
                    }
                    else
                        result = AddFileToMMSResult.Conflict;
                    break;
                case MediaType.Video:
                    if (CanInsertVideo)
                    {
                        _hasVideo = true;
                        _videoContetPath = filePath;
                        this.Notify("HasVideo");
                        this.Notify("VideoContentPath");
                        // As with image and sound, the previous video size is taken out before the
                        // new one is stored.
                        Size = Size - VideoSize + fileSize;
                        _videoSize = fileSize;
                        result = AddFileToMMSResult.Success;
                    }
                    else
                        result = AddFileToMMSResult.Conflict;
                    break;
                default:
                    result = AddFileToMMSResult.NotSupport;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Removing a kind that is not attached subtracts zero and only repeats the notifications.
        /// A kind other than the three changes nothing. The result is true in every case.
        /// </summary>
        internal bool RemoveMediaFile(MediaType type)
        {
            long removedSize = 0;
            switch (type)
            {
                case MediaType.Image:
                    // The stored size is captured before it is cleared below, so it can
                    // still be subtracted afterwards.
                    removedSize = _imageSize;
                    _hasImage = false;
                    _imageContetPath = "";
                    _imageSize = 0;
                    this.Notify("HasImage");
                    this.Notify("ImageContentPath");
                    break;
                case MediaType.Sound:
                    removedSize = _soundSize;
                    _hasSound = false;
                    _soundContetPath = "";
                    _soundSize = 0;
                    this.Notify("HasSound");
                    this.Notify("SoundContentPath");
                    break;
                case MediaType.Video:
                    removedSize = _videoSize;
                    _hasVideo = false;
                    _videoContetPath = "";
                    _videoSize = 0;
                    this.Notify("HasVideo");
                    this.Notify("VideoContentPath");
                    break;
            }
            // The size recorded at insertion is subtracted, so the file need not still exist
            // when this runs.
            Size -= removedSize;
            return true;
        }
        #endregion Methods
    }
}
