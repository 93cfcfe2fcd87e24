/*
 * An Image subclass that sets its Source from one of three dependency properties: a file or pack
 * path, raw image bytes, or a media type that selects a built-in placeholder picture. A FilePath
 * change stores the path in _filePath and queues a thread-pool item that posts SetThumbnailImage
 * back to the application dispatcher. MediaType and LowImage changes replace the picture at once.
 * The bitmap field holds the current image, and ClearBitmap closes any stream behind it before a
 * new file image is built and when the control unloads. A failed load falls back to the
 * placeholder for the current media type.
 */
using System;
using System.Windows;
using System.Threading;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Imaging;

namespace Kies.UI.Controls
{
    /// <summary>
    /// imageUri의 이미지를 가지고 옴.
    /// </summary>    
    public class ThumbImage : Image
    {
        #region static DependencyProperty

        public static DependencyProperty MediaTypeProperty = DependencyProperty.Register("MediaType", typeof(string), typeof(ThumbImage), new System.Windows.FrameworkPropertyMetadata()
         {
             DefaultValue = string.Empty,
             PropertyChangedCallback = OnMediaTypeChanged
         });

        public static DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(ThumbImage), new System.Windows.FrameworkPropertyMetadata()
        {
            DefaultValue = string.Empty,
            PropertyChangedCallback = OnFilePathChanged
        });

        /// <summary>
        /// The property is typed object but its value is read as a byte array, so any non-byte[]
        /// value reaches SetLowImage as null and shows the placeholder.
        /// </summary>
        public static DependencyProperty LowImageProperty = DependencyProperty.Register("LowImage", typeof(object), typeof(ThumbImage), new System.Windows.FrameworkPropertyMetadata()
        {
            DefaultValue = string.Empty,
            PropertyChangedCallback = OnLowImageChanged
        });
        #endregion
        #region property
        /// <summary>
        /// Holds the last non-empty FilePath. The loading code reads this field, not the dependency
        /// property.
        /// </summary>
        private string _filePath = string.Empty;
        public string FilePath                                                //File 경로
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        /// <summary>
        /// Read by FillDefaultImage to choose the placeholder. The comparison is case-sensitive, so
        /// "music" selects the default picture rather than the music one.
        /// </summary>
        private string _mediaType = string.Empty;
        public string MediaType                                                           //video, music, photo
        {
            get { return (string)GetValue(MediaTypeProperty); }
            set { SetValue(MediaTypeProperty, value); }
        }

        public object LowImage
        {
            get { return GetValue(LowImageProperty); }
            set { SetValue(LowImageProperty, value); }
        }

        #endregion

        #region constructor

        /// <summary>
        /// The current image. When it was decoded from a stream, that stream stays attached as
        /// StreamSource until ClearBitmap closes it.
        /// </summary>
        private BitmapImage bitmap = null;

        public ThumbImage()
        {
            _filePath = string.Empty;
            Loaded += new RoutedEventHandler(ThumbImage_Loaded);
            Unloaded += new RoutedEventHandler(ThumbImage_Unloaded);
        }
        #endregion

        private void ThumbImage_Loaded(object obj, RoutedEventArgs args)
        {
            Loaded -= ThumbImage_Loaded;
        }

        private void ThumbImage_Unloaded(object obj, RoutedEventArgs args)
        {
            // The handler removes itself, so only the first unload releases the bitmap and its
            // stream.
            Unloaded -= ThumbImage_Unloaded;
            ClearBitmap();
        }

        #region change event handler
        private static void OnFilePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null or empty path is ignored, so clearing FilePath leaves the last picture
            // showing.
            if (e.NewValue == null || e.NewValue.ToString() == string.Empty)
                return;

            ThumbImage image = d as ThumbImage;
            if (image != null)
            {
                image.RunThread(e.NewValue.ToString());
            }
        }

        private static void OnMediaTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // An empty media type is ignored, and the previous placeholder choice stays in effect.
            if (e.NewValue == null || e.NewValue.ToString() == string.Empty)
                return;
            ThumbImage image = d as ThumbImage;
            if (image != null)
            {
                image.SetMediaType(e.NewValue.ToString());
            }
        }

        private static void OnLowImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
                return;
            ThumbImage image = d as ThumbImage;
            if (image != null)
            {
                image.SetLowImage(e.NewValue as byte[]);
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// Shows the placeholder when isDefault is true or _filePath is empty. Otherwise it opens
        /// _filePath as a pack resource or a file and decodes from that stream, falling back to the
        /// placeholder on any exception.
        /// </summary>
        private void SetThumbnailImage(Boolean isDefault)
        {
            // Closes the previous stream first, so a file opened by an earlier call does not stay
            // open while the new one is read.
            ClearBitmap();
            if (isDefault || String.IsNullOrEmpty(_filePath))
            {
                bitmap = FillDefaultImage(bitmap);
            }
            else
            {
                Stream stream = null;
                try
                {
                    if (_filePath.Contains("pack://"))
                    {
                        stream = Application.GetResourceStream(new Uri(_filePath, UriKind.RelativeOrAbsolute)).Stream;
                    }
                    else
                    {
                        // FileShare.ReadWrite allows the open even while others have the file open
                        // for writing. The stream is not disposed here because it becomes the
                        // bitmap's StreamSource, which ClearBitmap closes later.
                        stream = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    }
                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.StreamSource = stream;
                    bitmap.EndInit();
                }
                catch
                {
                    bitmap = FillDefaultImage(bitmap);
                }
            }
            // Source can end up null when even the placeholder fails to build.
            this.Source = bitmap;
        }

        /// <summary>
        /// Returns a new placeholder bitmap chosen by _mediaType, or null if building it throws.
        /// </summary>
        private BitmapImage FillDefaultImage(BitmapImage bitmap)
        {
            bitmap = new BitmapImage();
            bitmap.BeginInit();
            try
            {
                // OnLoad reads the whole resource during EndInit, so a placeholder keeps no
                // StreamSource for ClearBitmap to close.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                switch (_mediaType)
                {
                    case "Music":
                        bitmap.UriSource = new Uri("pack://application:,,,/Kies.Theme;Component/Images/Music/imgThumnailMusic.PNG");
                        break;
                    case "Photo":
                        bitmap.UriSource = new Uri("pack://application:,,,/Kies.Theme;Component/Images/Photo/photo_thumbnail_large.PNG");
                        break;
                    case "Video":
                        bitmap.UriSource = new Uri("pack://application:,,,/Kies.Theme;component/Images/Video/video_large_thumbnail.png");
                        break;
                    default:
                        bitmap.UriSource = new Uri("pack://application:,,,/Kies.Theme;component/Images/Ebook/ebook_thumbnail_default.PNG");
                        break;
                }
                bitmap.EndInit();
            }
            catch
            {
                bitmap = null;
            }

            return bitmap;
        }

        /// <summary>
        /// Runs on a thread-pool thread but only posts SetThumbnailImage(false) to the application
        /// dispatcher at Loaded priority. The file is therefore read and decoded on the UI thread,
        /// after pending data binding and rendering work.
        /// </summary>
        private void FillThumbnailImage(object stateInfo)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                SetThumbnailImage(false);
            }), System.Windows.Threading.DispatcherPriority.Loaded, new object[0]);
        }

        private void RunThread(string filePath)
        {
            // The path is stored before queuing. If FilePath changes twice in quick succession,
            // both queued items load the second path.
            _filePath = filePath;

            if (filePath != null)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(FillThumbnailImage));
            }
        }

        private void SetMediaType(string mediaType)
        {
            _mediaType = mediaType;
            // Shows the placeholder immediately, replacing any picture shown before, including one
            // loaded from FilePath.
            SetThumbnailImage(true);
        }

        /// <summary>
        /// An empty or null byte array shows the default picture. Decoding errors are logged
        /// and the default picture is shown.
        /// </summary>
        private void SetLowImage(byte[] byteValue)
        {
            if (byteValue == null || byteValue.Length == 0)
            {
                SetThumbnailImage(true);
                return;
            }

            try
            {
                // The memory stream is kept as StreamSource, so ClearBitmap can close it later.
                var ms = new MemoryStream(byteValue);
                bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.Default; //메모리 손실 방지
                bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile; //컬러 프로파일 관리 방지, 호환성 향상
                bitmap.StreamSource = ms;
                bitmap.EndInit();
                this.Source = bitmap;
            }
            catch (Exception ex)
            {
                Kies.Interface.Util.KiesLogger.Log(ex.StackTrace);
                // The field is nulled before SetThumbnailImage so that its ClearBitmap call does
                // not touch the half-built image.
                bitmap = null;
                SetThumbnailImage(true);
            }
        }
        #endregion

        /// <summary>
        /// Closes the stream behind a file or byte image and drops the reference. Placeholders
        /// built from a URI have no StreamSource and are only released.
        /// </summary>
        private void ClearBitmap()
        {
            if (bitmap != null)
            {
                if (bitmap.StreamSource != null)
                {
                    bitmap.StreamSource.Close();
                    bitmap.StreamSource = null;
                }
                bitmap = null;
            }
        }   
    }
}
