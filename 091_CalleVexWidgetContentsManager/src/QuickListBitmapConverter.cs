/*
 * Renders 60x60 quick-list cell images from a multi-binding of the focus flag in values[0], image
 * bytes in values[1] and a title in values[2]. The bytes are decoded to a BitmapImage. Depending
 * on the parameter, GetFrameImage draws it into a fixed icon box with the title, or
 * GetFrameImage_Photo scales it to fit the cell. Both draw over the selected-cell image or a black
 * fill. Missing bytes return null. A decode failure leaves the cell framed without an image, and a
 * render failure returns null; both are logged to the console.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Media;
using CalleVex.Common.Data;

namespace CalleVex.Widget.ContentsManager
{
    public class QuickListBitmapConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType,
                                      object parameter,
                                      System.Globalization.CultureInfo culture)
        {
            // 초기값 설정
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
                values[0] = false;
            // An empty title keeps FormattedText from receiving null when the title is bound but
            // unset.
            if (values[2] == DependencyProperty.UnsetValue || values[2] == null)
                values[2] = "";
            // The unboxing cast requires values[0] to be a bool after the default above; any other
            // type throws InvalidCastException.
            bool isFocused = (bool)values[0];

            BitmapImage bitmapImage = null;

            // 연결되어있는 바이너리 이미지 데이터 불러옴
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }
            else
            {
                // A non-byte value becomes null, the MemoryStream constructor then throws inside
                // the try, and the catch leaves bitmapImage null, so the cell is still framed.
                byte[] tempByteArray = values[1] as byte[];
                try
                {
                    MemoryStream tempStreamSrc = new MemoryStream(tempByteArray);

                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = tempStreamSrc;
                    bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    // Unreadable bytes leave the cell drawn without an image.
                    bitmapImage.EndInit();
                }
                catch (Exception e)
                {
                    // Unlike the other converters, every exception type is caught here.
                    System.Console.WriteLine(e);
                    bitmapImage = null;
                }
            }

            ImageSource targetImageSource = null;
            // The parameter picks the layout; any other value returns null even when the bytes
            // decoded.
            switch (parameter as string)
            {
                case "QuickListCell_AlbumArt":
                    // The title is passed to FormattedText, which needs a non-null string; a
                    // non-string values[2] becomes null and the render then fails into the catch,
                    // returning null.
                    targetImageSource = GetFrameImage(bitmapImage, 60, 60, isFocused, values[2] as string);
                    break;
                case "QuickListCell_Photo":
                    targetImageSource = GetFrameImage_Photo(bitmapImage, 60, 60, isFocused);
                    break;
            }

            return targetImageSource;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes,
                                           object parameter,
                                           System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Draws into a DrawingVisual and then renders it into a RenderTargetBitmap at 96 DPI, so
        /// one drawing unit maps to one pixel. Drawing order sets stacking: the background first,
        /// then the image, then the title on top.
        /// </summary>
        private ImageSource GetFrameImage(ImageSource imgSrc, int frameWidth, int frameHeight, bool isSelected, string title)
        {
            try
            {
                // The icon box is fixed at 33x33 at (13,18) regardless of the frame size, so the
                // image is stretched to a square.
                Rect iconRect = new Rect(13, 18, 33, 33);

                RenderTargetBitmap bitmap = new RenderTargetBitmap(frameWidth, frameHeight, 96, 96, PixelFormats.Default);
                DrawingVisual visual = new DrawingVisual();
                DrawingContext dc = visual.RenderOpen();

                Rect rect = new Rect(0, 0, frameWidth, frameHeight);

                if (isSelected)
                {
                    // The selected-cell image is stretched over the whole frame rectangle.
                    dc.DrawImage(new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_quick_list_cell_selected.png")), rect);
                }
                else
                {
                    // Unselected cells get a black fill with a 1-unit black outline.
                    dc.DrawRectangle(Brushes.Black, new Pen(Brushes.Black, 1), rect);
                }

                if (imgSrc != null)
                {
                    dc.DrawImage(imgSrc, iconRect);
                }

                // Size-10 text using the en-US culture; the line wraps at the 50-unit
                // MaxTextWidth, is centred within that width and starts at (5,5).
                FormattedText text = new FormattedText(title,
                                                        System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                                                        System.Windows.FlowDirection.LeftToRight,
                                                        new Typeface("Arrial Narrow"),
                                                        10,
                                                        Brushes.BlanchedAlmond);

                text.MaxTextWidth = 50;
                text.TextAlignment = TextAlignment.Center;

                dc.DrawText(text, new Point(5, 5));

                // The context must be closed before Render, because drawing is committed to the
                // visual only when the context closes.
                dc.Close();

                bitmap.Render(visual);

                return bitmap;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }
            // Any drawing exception is logged and the method returns null, so the cell shows
            // nothing.
            return null;
        }

        /// <summary>
        /// Fits the image inside the frame, keeping its aspect ratio and centring it along the
        /// short side. A 120x80 image in a 60x60 frame gets a height of 60*80/120=40 and a top of
        /// 30-20=10, giving the rectangle (0,10,60,40). An 80x120 image gives (10,0,40,60).
        /// </summary>
        private ImageSource GetFrameImage_Photo(ImageSource imgSrc, int frameWidth, int frameHeight, bool isSelected)
        {
            try
            {
                double imgWidth;
                double imgHeight;
                // Margin subtracted from the fitted size; at 0 the image touches the frame on its
                // long side.
                int imgMargin = 0;

                // A null image gets a zero size. Its rectangle is computed but never drawn,
                // because DrawImage is skipped below.
                if (imgSrc == null)
                {
                    imgWidth = 0;
                    imgHeight = 0;
                }
                else
                {
                    // Width and Height are in device-independent units adjusted for the image's
                    // DPI, not raw pixel counts.
                    imgWidth = imgSrc.Width;
                    imgHeight = imgSrc.Height;
                }
                double fixedWidth, fixedHeight;
                Rect iconRect;

                // Landscape or square images fill the width and are centred vertically; portrait
                // images fill the height and are centred horizontally.
                if (imgWidth >= imgHeight)
                {
                    fixedWidth = (frameWidth - 2 * imgMargin);
                    fixedHeight = (((double)frameWidth * (double)imgHeight / (double)imgWidth) - 2 * imgMargin);
                    iconRect = new Rect(imgMargin, ((double)frameHeight / 2 - fixedHeight / 2), fixedWidth, fixedHeight);
                }
                else
                {
                    fixedHeight = (double)(frameHeight - 2 * imgMargin);
                    fixedWidth = (((double)frameHeight * (double)imgWidth / (double)imgHeight) - 2 * imgMargin);
                    iconRect = new Rect(((double)frameWidth / 2 - fixedWidth / 2), imgMargin, fixedWidth, fixedHeight);
                }

                RenderTargetBitmap bitmap = new RenderTargetBitmap(frameWidth, frameHeight, 96, 96, PixelFormats.Default);
                DrawingVisual visual = new DrawingVisual();
                DrawingContext dc = visual.RenderOpen();

                Rect rect = new Rect(0, 0, frameWidth, frameHeight);

                if (isSelected)
                {
                    dc.DrawImage(new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_quick_list_cell_selected.png")), rect);
                }
                else
                {
                    dc.DrawRectangle(Brushes.Black, new Pen(Brushes.Black, 1), rect);
                }

                if (imgSrc != null)
                {
                    dc.DrawImage(imgSrc, iconRect);
                }

                // Closing the context before Render commits the drawing to the visual.
                dc.Close();

                bitmap.Render(visual);

                return bitmap;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }
            return null;
        }
    }
}
