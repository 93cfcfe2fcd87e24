/*
 * Plays a timed slideshow of CustomDataRow captures, each drawn at its ImagePoint on a canvas of
 * fixed size filled with the background colour. On Loaded, a DispatcherTimer starts with the first
 * item's DelayTime in seconds and the first slide appears at once. Each tick shows the next item,
 * and after the last one the next tick closes SubFrameInstance. Unloaded stops the timer and drops
 * the items. Images go from WPF BitmapSource to a GDI+ Bitmap through a BMP stream for drawing,
 * then back through BitmapExtension.Convert and an Rgb24 format conversion.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// PreviewSlide.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PreviewSlide : UserControl
    {
        #region *** Properties and Fields ***
        /// <summary>
        /// The host must set this, because SlideShowView calls Close on it once every item has been
        /// shown.
        /// </summary>
        public CalleVex.UI.Controls.SubFrame SubFrameInstance
        {
            get;
            set;
        }
        #endregion


        #region *** Fields ***
        System.Collections.ObjectModel.ObservableCollection<CustomDataRow> _photoItems;
        System.Windows.Threading.DispatcherTimer _slideTimer;

        /// <summary>
        /// Index of the next slide to show; starts at 0 and only grows.
        /// </summary>
        int count;
        System.Drawing.SolidBrush _backBrush;
        int _slideWidth;
        int _slideHeight;
        #endregion

        #region *** Constructors ***
        public PreviewSlide()
        {
            InitializeComponent();
        }

        public PreviewSlide(System.Collections.ObjectModel.ObservableCollection<CustomDataRow> items, System.Drawing.SolidBrush backGroundBrush, int width, int height)
        {
            InitializeComponent();

            _photoItems = items;
            _backBrush = backGroundBrush;
            _slideWidth = width;
            _slideHeight = height;

            // Only this constructor hooks these handlers, so only it runs a slideshow.
            this.Loaded += new RoutedEventHandler(PreviewSlide_Loaded);
            this.Unloaded += new RoutedEventHandler(PreviewSlide_Unloaded);
        }
        #endregion

        #region *** Events and Handlers ***
        private void PreviewSlide_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again if the control is re-added to the tree; unhooking stops a
            // second timer from being created.
            this.Loaded -= new RoutedEventHandler(PreviewSlide_Loaded);

            _slideTimer = new System.Windows.Threading.DispatcherTimer();
            // Every slide uses the first item's DelayTime, so 3 gives a 3-second interval; an
            // empty collection throws here.
            _slideTimer.Interval = new TimeSpan(0, 0, _photoItems[0].DelayTime);
            _slideTimer.IsEnabled = true;
            _slideTimer.Tick += new EventHandler(SlideShowView);
            _slideTimer.Start();

            // A direct call shows the first slide at once instead of after one interval.
            SlideShowView(this, null);
        }

        private void PreviewSlide_Unloaded(object sender, System.EventArgs e)
        {
            _slideTimer.Stop();
            _slideTimer.IsEnabled = false;
            _slideTimer.Tick -= new System.EventHandler(SlideShowView);
            _slideTimer = null;

            _photoItems = null;
        }

        private void SlideShowView(object sender, System.EventArgs e)
        {
            // With 3 items, Loaded shows item 0, ticks show items 1 and 2, and the third tick
            // finds count 3 and closes the frame.
            if (count >= _photoItems.Count)
            {
                SubFrameInstance.Close();
                return;
            }

            CustomDataRow slideImageRow = _photoItems[count];
            count++;
            ui_imgPhotoSlide.Source = MakeSlideImage(slideImageRow);
        }
        #endregion

        #region *** Functions ***
        private System.Windows.Media.Imaging.BitmapSource MakeSlideImage(CustomDataRow slideData)
        {
            // The capture is drawn at its native size, with ImagePoint truncated to int; any part
            // outside the canvas is clipped.
            System.Drawing.Bitmap currentCaptureImage = ConvertBitmap(slideData.CapturedImage);
            System.Drawing.Bitmap returnImage = new System.Drawing.Bitmap(_slideWidth, _slideHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            using (System.Drawing.Graphics grap = System.Drawing.Graphics.FromImage(returnImage))
            {
                // The brush belongs to the caller and is reused for every slide, so it is not
                // disposed here.
                System.Drawing.SolidBrush bkBrush = _backBrush;

                grap.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // The fill comes first, so any area the capture does not cover shows the
                // background colour.
                grap.FillRectangle(bkBrush, 0, 0, _slideWidth, _slideHeight);

                grap.DrawImage(currentCaptureImage, (int)slideData.ImagePoint.X, (int)slideData.ImagePoint.Y, currentCaptureImage.Width, currentCaptureImage.Height);
            }

            return getBitmapSourceFromBitmap(returnImage);
        }

        private System.Drawing.Bitmap ConvertBitmap(System.Windows.Media.Imaging.BitmapSource src)
        {
            int width = src.PixelWidth;
            int height = src.PixelHeight;
            int stride = width * ((src.Format.BitsPerPixel + 7) / 8);

            // A GDI+ Bitmap built from a stream needs that stream open for its lifetime, so the
            // stream is not disposed here.
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.Windows.Media.Imaging.BitmapEncoder encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(src));
            encoder.Save(memoryStream);

            return new System.Drawing.Bitmap(memoryStream);
        }

        /// <summary>
        /// Any exception in conversion returns null, which leaves the Image with no source for that
        /// slide.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapSource getBitmapSourceFromBitmap(System.Drawing.Bitmap bmp)
        {
            System.Windows.Media.Imaging.BitmapSource bitmapSource = null;

            try
            {
                System.Windows.Media.Imaging.BitmapSource bitmapSourceTemp = null;
                bitmapSourceTemp = CalleVex.Media.MetaData.BitmapExtension.Convert(bmp);

                System.Windows.Media.Imaging.FormatConvertedBitmap newFormatedBitmapSource = new System.Windows.Media.Imaging.FormatConvertedBitmap();
                newFormatedBitmapSource.BeginInit();
                newFormatedBitmapSource.Source = bitmapSourceTemp;
                // Forces 24-bit RGB, matching the Format24bppRgb canvas built in MakeSlideImage.
                newFormatedBitmapSource.DestinationFormat = System.Windows.Media.PixelFormats.Rgb24;
                newFormatedBitmapSource.EndInit();

                bitmapSource = newFormatedBitmapSource;
            }
            catch
            {
                bitmapSource = null;
            }
            return bitmapSource;
        }
        #endregion
    }
}
