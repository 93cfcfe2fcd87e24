/*
 * Loads album-art pictures from bytes or files into a GDI+ Image held in AlbumArtImage, together
 * with an encoded byte buffer and a MIME type taken from the image's RawFormat. The instance
 * constructors fill the image and the buffer, then call GetMimeTypeFromImage, which sets the
 * MimeType field. ResizeImageFile and ResizeImageBuffer both use ScaleDown to shrink an image so
 * it fits a box while keeping its aspect ratio. The static WPF helpers work separately from the
 * instance state: MakeImageWithFrame decodes raw bytes and passes them to GetFrameImage, which
 * centers the picture in a fixed-size outlined bitmap. ConvertImageToByteArray encodes a WPF
 * bitmap back to JPEG.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;

using Kies.Interface.Multimedia.Imaging.WBMP;
using Kies.Common.Metadata;
using System.IO.Compression;


namespace Kies.Common.Metadata
{
    /// <summary>
    /// One picture per instance; callers release the GDI+ image by calling Dispose explicitly.
    /// </summary>
    public class AlbumArt
    {
        /// <summary>
        /// Set only by ResizeImageFile, from the path's extension including the leading dot;
        /// otherwise it stays empty.
        /// </summary>
        private string _fileExt = string.Empty;
        /// <summary>
        /// Written as a side effect of GetMimeTypeFromImage; it stays empty until an image has
        /// loaded.
        /// </summary>
        private string _mimeType = string.Empty;

        /// <summary>
        /// Readonly, so only constructors can assign it; it stays null with the parameterless
        /// constructor or when a path-based constructor throws before the assignment.
        /// </summary>
        readonly byte[] _ImageBuffer;
        public Image AlbumArtImage;

        public string MimeType
        {
            get
            {
                return this._mimeType;
            }
        }
        public string FileExt
        {
            get
            {
                return this._fileExt;
            }
        }
        public byte[] ImageBuffer
        {
            get
            {
                return this._ImageBuffer;
            }
        }

        /// <summary>
        /// Keeps the caller's array itself as ImageBuffer and decodes it. On a decode failure the
        /// exception goes to the console, AlbumArtImage stays null and MimeType stays empty.
        /// </summary>
        public AlbumArt(byte[] imgBuffer)
        {
            _ImageBuffer = imgBuffer;

            try
            {
                // The stream is left open, because GDI+ needs the source stream of an
                // Image.FromStream image for as long as that image is used.
                var ms = new MemoryStream(_ImageBuffer);
                AlbumArtImage = Image.FromStream(ms);
                GetMimeTypeFromImage();
            }
            catch (Exception e)
            {
                Console.Write(e.ToString());
            }
        }

        /// <summary>
        /// Loads a file, going through the WBMP reader when WBMPBitmap.IsWBMP says so. Any
        /// exception is written to the console and leaves ImageBuffer null.
        /// </summary>
        public AlbumArt(string imgPath)
        {
            try 
            {
                if (WBMPBitmap.IsWBMP(imgPath))
                {
                    Bitmap bmp = WBMPBitmap.Load(imgPath);
                    AlbumArtImage = bmp.Convert(System.Drawing.Color.Black);
                }
                else
                {
                    this.AlbumArtImage = Image.FromFile(imgPath);
                }

                var ms = new MemoryStream();
                // Re-encoding means ImageBuffer holds JPEG bytes, whatever format the file had.
                AlbumArtImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                _ImageBuffer = ms.ToArray();
                // The MIME type comes from the loaded image's RawFormat, not from the JPEG bytes
                // just produced.
                GetMimeTypeFromImage();
            }
            catch (Exception e)
            {
                Console.Write(e.ToString());
            }
        }

        /// <summary>
        /// Leaves every field at its default: no image, a null ImageBuffer, and empty MimeType and
        /// FileExt.
        /// </summary>
        public AlbumArt()
        {

        }

        /// <summary>
        /// Stretches the file's picture to exactly width by height without keeping the aspect
        /// ratio, and stores it re-encoded in the source's RawFormat. AlbumArtImage keeps the
        /// unresized original.
        /// </summary>
        public AlbumArt(string imgPath, int width, int height)
        {
            try
            {
                AlbumArtImage = Image.FromFile(imgPath);                
                GetMimeTypeFromImage();

                var ms = new MemoryStream();
                Bitmap bitmap = new Bitmap(AlbumArtImage, width, height);
                bitmap.Save(ms, AlbumArtImage.RawFormat);
                _ImageBuffer = ms.ToArray();
            }
            catch (Exception e)
            {
                Console.Write(e.ToString());
            }
        }

        /// <summary>
        /// Maps the image's RawFormat GUID to a MIME string, stores it in _mimeType and returns it.
        /// A null image returns an empty string and leaves the field unchanged.
        /// </summary>
        public string GetMimeTypeFromImage()
        {
            if (AlbumArtImage == null)
                return string.Empty;

            ImageFormat fmt = AlbumArtImage.RawFormat;
            if (fmt.Guid == ImageFormat.Jpeg.Guid)
            {
                _mimeType = "image/jpeg";
            }
            else if (fmt.Guid == ImageFormat.Gif.Guid)
            {
                _mimeType = "image/gif";
            }
            else if (fmt.Guid == ImageFormat.MemoryBmp.Guid)
            {
                // MemoryBmp, the format of bitmaps built in memory, is reported as BMP in the same
                // way as a BMP file.
                _mimeType = "image/bmp";
            }
            else if (fmt.Guid == ImageFormat.Bmp.Guid)
            {
                _mimeType = "image/bmp";
            }
            else if (fmt.Guid == ImageFormat.Png.Guid)
            {
                _mimeType = "image/png";
            }
            else if (fmt.Guid == ImageFormat.Icon.Guid)
            {
                _mimeType = "image/x-icon";
            }
            else if (fmt.Guid == ImageFormat.Tiff.Guid)
            {
                _mimeType = "image/tiff";
            }
            else if (fmt.Guid == ImageFormat.Emf.Guid)
            {
                _mimeType = "image/x-emf";
            }
            else if (fmt.Guid == ImageFormat.Wmf.Guid)
            {
                _mimeType = "image/x-wmf";
            }
            else
            {
                // Any other format falls back to JPEG, so once an image has loaded, MimeType is
                // never empty.
                _mimeType = "image/jpeg";
            }
            return _mimeType;
        }

        /// <summary>
        /// Shrinks the picture at imgPath to fit width by height and writes it to a new temporary
        /// file, returning that path. An empty path, or an image that already fits and needs no
        /// re-render, returns an empty string, which tells callers that no file was written.
        /// </summary>
        public string ResizeImageFile(string imgPath, int width, int height)
        {
            string resizeImagePath = string.Empty;

            if (imgPath.Length == 0)
                return string.Empty;

            _fileExt = Path.GetExtension(imgPath);

            Image src = Image.FromFile(imgPath);

            Image newImage;

            if (ScaleDown(src, width, height, out newImage))
            {
                System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.Quality;

                //if resize
                var encParams = new EncoderParameters(1);
                var encParam = new EncoderParameter(encoder, 95L);
                encParams.Param[0] = encParam;


                ImageFormat fmt = src.RawFormat;
                // GDI+ has no encoder for MemoryBmp, so in-memory bitmaps are saved as JPEG
                // instead.
                if (fmt.Guid == ImageFormat.MemoryBmp.Guid)
                {
                    fmt = ImageFormat.Jpeg;
                }

                ImageCodecInfo encoderInfo = GetEncoder(fmt);

                // GetTempFileName creates an empty .tmp file that the save then overwrites, so the
                // returned path does not carry the image's extension; FileExt holds the original
                // one.
                resizeImagePath = Path.GetTempFileName();
                newImage.Save(resizeImagePath, fmt);
            }

            return resizeImagePath;
        }

        /// <summary>
        /// For ScaleDown, shrinks AlbumArtImage into resizeBuffer; resizeBuffer stays null when the
        /// image already fits. For ScaleUp nothing is done, and both cases return true. Any
        /// exception, including one caused by a null AlbumArtImage, sets resizeBuffer to null and
        /// returns false.
        /// </summary>
        public bool ResizeImageBuffer(int width, int height, out byte[] resizeBuffer, ScalingType type)
        {
            try
            {
                resizeBuffer = null;

                if (type == ScalingType.ScaleDown)  // 큰곡을 줄이는 경우 
                {
                    Image newImage;
                    if (ScaleDown(this.AlbumArtImage, width, height, out newImage))
                    {
                        ImageFormat fmt = this.AlbumArtImage.RawFormat;
                        // Same MemoryBmp-to-JPEG swap as in ResizeImageFile.
                        if (fmt.Guid == ImageFormat.MemoryBmp.Guid)
                        {
                            fmt = ImageFormat.Jpeg;
                        }

                        MemoryStream ms = new MemoryStream();
                        newImage.Save(ms, fmt);
                        resizeBuffer = ms.ToArray();
                    }
                }
                else
                {  // 작은 곡을 늘이는 경우 
                }
            }
            catch
            {
                resizeBuffer = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases only the GDI+ image; ImageBuffer is managed memory and needs no release.
        /// </summary>
        public void Dispose()
        {
            if (this.AlbumArtImage != null)
                this.AlbumArtImage.Dispose();
        }

        /// <summary>
        /// Computes a size that fits inside width by height by scaling the longer side down and the
        /// other side in proportion, using integer arithmetic, then renders a new Bitmap at that
        /// size. It returns false with newImage null when either source dimension is zero or the
        /// image already fits. MemoryBmp images are always re-rendered, even when they fit.
        /// </summary>
        bool ScaleDown(Image image, int width, int height, out Image newImage)
        {
            int dW = image.Width;
            int dH = image.Height;

            newImage = null;
            if (dW > 0 && dH > 0)
            {
                if ((dW <= width && dH <= height) && (image.RawFormat.Guid != ImageFormat.MemoryBmp.Guid))
                {
                    return false;
                }

                if (dW >= dH)
                {
                    // Landscape or square: fitting 800x600 into 300x300 gives dH = 600*300/800 =
                    // 225 and dW = 300.
                    if (dW > width)
                    {
                        dH = dH * width / dW;
                        dW = width;
                    }
                }
                else if (dH > height)
                {
                    // Portrait: fitting 400x1000 into 300x300 gives dW = 400*300/1000 = 120 and dH
                    // = 300.
                    dW = dW * height / dH;
                    dH = height;
                }

                // Integer division can round a thin side to zero; for example, 2000x1 into 100x100
                // gives dH = 100/2000 = 0. Both sides are therefore clamped to at least one pixel.
                if (dW < 1) dW = 1;
                if (dH < 1) dH = 1;

                newImage = new Bitmap(image, dW, dH);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches the installed GDI+ decoders for one whose FormatID matches the format's GUID,
        /// and returns null when none does.
        /// </summary>
        ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();

            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the direction in ResizeImageBuffer; only ScaleDown changes anything.
        /// </summary>
        public enum ScalingType
        {
            ScaleDown,
            ScaleUp
        }



        /// <summary>
        /// Decodes raw bytes into a WPF BitmapImage, ignoring embedded color profiles, and passes
        /// it to GetFrameImage. Null or undecodable data produces an empty frame rather than an
        /// exception.
        /// </summary>
        public static ImageSource MakeImageWithFrame
            (byte[] rawData, int frameWidth, int frameHeight, int borderThickness)
        {
            BitmapImage imgSrc = null;
            if (rawData != null)
            {
                imgSrc = new BitmapImage();
                try
                {
                    MemoryStream ms = new MemoryStream(rawData);
                    imgSrc.BeginInit();
                    imgSrc.StreamSource = ms;
                    imgSrc.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    imgSrc.EndInit();
                }
                catch
                {
                    imgSrc = null;
                }
            }

            return GetFrameImage(imgSrc, frameWidth, frameHeight, borderThickness);
        }

        /// <summary>
        /// Renders a frameWidth by frameHeight bitmap at 96 DPI with a one-pixel silver outline.
        /// The image is scaled to fill the frame along its longer side, centered along the other
        /// side, and shrunk by twice borderThickness. A null image produces only the outline.
        /// </summary>
        public static ImageSource GetFrameImage(ImageSource imgSrc, int frameWidth, int frameHeight, int borderThickness)
        {
            double imgSrcWidth, imgSrcHeight;
            if (imgSrc == null)
            {
                imgSrcWidth = 0;
                imgSrcHeight = 0;
            }
            else
            {
                imgSrcWidth = imgSrc.Width;
                imgSrcHeight = imgSrc.Height;
            }

            double adjustedWidth, adjustedHeight;
            Rect viewerPart;
            // With a 100x100 frame, a border of 2 and a 200x100 image, adjustedHeight =
            // 100*100/200 = 50, so the image is drawn at (2, 50-25 = 25) with size 96x46. A null
            // image also takes this branch because 0 >= 0, but its rectangle is never drawn.
            if (imgSrcWidth >= imgSrcHeight)
            {
                adjustedWidth = frameWidth;
                adjustedHeight = frameWidth * imgSrcHeight / imgSrcWidth;
                viewerPart = new Rect(borderThickness, (frameHeight / 2) - (adjustedHeight / 2), adjustedWidth - 2 * borderThickness, adjustedHeight - 2 * borderThickness);
            }
            else
            {
                // In the same frame, a 100x200 image gives adjustedWidth = 50 and is drawn at (25,
                // 2) with size 46x96.
                adjustedHeight = frameHeight;
                adjustedWidth = frameHeight * imgSrcWidth / imgSrcHeight;
                viewerPart = new Rect(frameWidth / 2 - adjustedWidth / 2, borderThickness, adjustedWidth - 2 * borderThickness, adjustedHeight - 2 * borderThickness);
            }

            RenderTargetBitmap bmp = new RenderTargetBitmap(frameWidth, frameHeight, 96, 96, PixelFormats.Default);
            DrawingVisual drawvis = new DrawingVisual();
            DrawingContext dc = drawvis.RenderOpen();
            dc.DrawRectangle(System.Windows.Media.Brushes.Transparent, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Silver, 1), new Rect(new System.Windows.Size(frameWidth, frameHeight)));
            if (imgSrc != null)
            {
                dc.DrawImage(imgSrc, viewerPart);
            }

            // The drawing context must be closed before Render; until it is closed the visual has
            // no content.
            dc.Close();
            bmp.Render(drawvis);

            return (ImageSource)bmp;
        }

        /// <summary>
        /// Encodes a WPF bitmap as a single-frame JPEG and returns the bytes. Null input returns
        /// null, and encoding errors propagate to the caller.
        /// </summary>
        public static byte[] ConvertImageToByteArray(BitmapSource imageToConvert)
        {
            if (imageToConvert == null)
            {
                return null;
            }
            byte[] imageAsBytes;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                    jpgEncoder.Frames.Add(BitmapFrame.Create(imageToConvert));
                    jpgEncoder.Save(ms);
                    imageAsBytes = ms.ToArray();
                }
            }
            catch
            {
                throw;
            }

            return imageAsBytes;
        }

    }
}
