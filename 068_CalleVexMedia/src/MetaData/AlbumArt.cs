/*
 * Wraps an album-art picture as both a System.Drawing image and its encoded byte buffer. It can be
 * built from a byte array, from a file (WBMP files go through WBMPBitmap first), or from a file
 * stretched to a fixed size. Each loading constructor fills AlbumArtImage and then calls
 * GetMimeTypeFromImage, which sets MimeType from the image's RawFormat; a failure is written to
 * the console and leaves later fields unset. ScaleDown is the shared aspect-preserving shrink
 * behind ResizeImageFile and ResizeImageBuffer. The static WPF helpers decode bytes, centre the
 * image in a fixed-size silver-bordered frame, and re-encode a BitmapSource as JPEG.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;

namespace CalleVex.Media.MetaData
{
    public class AlbumArt
    {
        /// <summary>
        /// Selects the resize mode for ResizeImageBuffer. Only ScaleDown fills the output buffer
        /// there; with ScaleUp the buffer stays null while the method still returns true.
        /// </summary>
        public enum ScalingType
        {
            ScaleDown,
            ScaleUp
        }

        

        /// <summary>
        /// Encoded bytes of the art. The byte-array constructor stores the caller's array reference
        /// as-is, and the path constructors store a re-encoded copy. It stays null if a path
        /// constructor throws before the buffer is assigned.
        /// </summary>
        private readonly byte[] _ImageBuffer;

        /// <summary>
        /// Set only by ResizeImageFile, from the path it is given; empty until then.
        /// </summary>
        private string _fileExt   = string.Empty;
        /// <summary>
        /// Set by GetMimeTypeFromImage; stays empty while no image has been loaded.
        /// </summary>
        private string _mimeType  = string.Empty;

        /// <summary>
        /// Decoded image, or null when a constructor's load failed or the parameterless constructor
        /// was used. Dispose releases it.
        /// </summary>
        public System.Drawing.Image AlbumArtImage;

        public string       MimeType    { get { return this._mimeType; } }
        public string       FileExt     { get { return this._fileExt;}  }
        public byte[]       ImageBuffer { get { return this._ImageBuffer; } }
        
        /// <summary>
        /// Keeps the given buffer and decodes an image from it. On a decode failure AlbumArtImage
        /// stays null, so MimeType stays empty. The MemoryStream is not disposed; System.Drawing
        /// needs a stream passed to Image.FromStream to stay open while the image is in use.
        /// </summary>
        public AlbumArt( byte[] imgBuffer )
        {
            this._ImageBuffer = imgBuffer;

            try
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream( this._ImageBuffer );
             
                this.AlbumArtImage = System.Drawing.Image.FromStream(stream);

                this.GetMimeTypeFromImage();      
            }
            catch (Exception ex)
            {
                System.Console.Write(ex.ToString());   
            }
        }

        /// <summary>
        /// Loads the file and then re-encodes it as JPEG into ImageBuffer, whatever the source
        /// format. MimeType is still taken from the loaded image's RawFormat, not from the JPEG
        /// bytes, so a PNG source reports image/png.
        /// </summary>
        public AlbumArt(string imgPath)
        {
            try
            {
                if (WBMPBitmap.IsWBMP(imgPath))
                {
                    Bitmap bmp = WBMPBitmap.Load(imgPath);
                    this.AlbumArtImage = bmp.Convert(System.Drawing.Color.Black);
                }
                else
                {
                    this.AlbumArtImage = System.Drawing.Image.FromFile(imgPath);
                }

                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                this.AlbumArtImage.Save(stream, ImageFormat.Jpeg);

            
                this._ImageBuffer = stream.ToArray();
            

                this.GetMimeTypeFromImage();
            }
            catch (Exception ex)
            {
                System.Console.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Leaves every field at its default: the image and buffer are null, and MimeType and
        /// FileExt are empty.
        /// </summary>
        public AlbumArt()
        {
        }

        /// <summary>
        /// Loads the file and takes MimeType from its original format. It then stretches the image
        /// to exactly width × height, without keeping the aspect ratio, and saves that bitmap in
        /// the source's RawFormat into ImageBuffer.
        /// </summary>
        public AlbumArt(string imgPath, int width, int height)
        {
            try
            {
                this.AlbumArtImage = System.Drawing.Image.FromFile(imgPath);

                this.GetMimeTypeFromImage();

                System.IO.MemoryStream stream = new System.IO.MemoryStream();

                Bitmap newMap = new Bitmap(this.AlbumArtImage, width, height);

                newMap.Save(stream, AlbumArtImage.RawFormat);

                this._ImageBuffer = stream.ToArray();
            }
            catch (Exception ex)
            {
                System.Console.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Maps RawFormat to a MIME string by comparing format GUIDs. MemoryBmp (bitmaps created in
        /// memory, such as new Bitmap results) and Bmp both map to image/bmp, and any unlisted
        /// format falls back to image/jpeg. With no image loaded it returns empty and leaves
        /// _mimeType untouched.
        /// </summary>
        public string GetMimeTypeFromImage()
        {
            if (this.AlbumArtImage == null)
                return string.Empty;

            ImageFormat img_format = this.AlbumArtImage.RawFormat;

            // Comparing Guid values avoids depending on whether RawFormat returns the same
            // ImageFormat instance as the static properties.
            if (img_format.Guid == ImageFormat.Jpeg.Guid)
            {
                this._mimeType = "image/jpeg";
            }
            else if (img_format.Guid == ImageFormat.Gif.Guid)
            {
                this._mimeType = "image/gif";
            }
            else if (img_format.Guid == ImageFormat.MemoryBmp.Guid)
            {
                this._mimeType = "image/bmp";
            }
            else if (img_format.Guid == ImageFormat.Bmp.Guid)
            {
                this._mimeType = "image/bmp";
            }
            else if (img_format.Guid == ImageFormat.Png.Guid)
            {
                this._mimeType = "image/png";
            }
            else if (img_format.Guid == ImageFormat.Icon.Guid)
            {
                this._mimeType = "image/x-icon";
            }
            else if (img_format.Guid == ImageFormat.Tiff.Guid)
            {
                this._mimeType = "image/tiff";
            }
            else if (img_format.Guid == ImageFormat.Emf.Guid)
            {
                this._mimeType = "image/x-emf";
            }
            else if (img_format.Guid == ImageFormat.Wmf.Guid)
            {
                this._mimeType = "image/x-wmf";
            }
            else
            {
                this._mimeType = "image/jpeg";
            }
            return this._mimeType;
        }

        /// <summary>
        /// Returns the path of a new temp file holding the image shrunk to fit width × height. It
        /// returns empty when imgPath is empty or when ScaleDown declines, which happens when the
        /// image already fits and is not an in-memory bitmap, or has a zero dimension. FileExt is
        /// recorded even when no file is written, and load or save exceptions reach the caller.
        /// </summary>
        public string ResizeImageFile(string imgPath, int width, int height)
        {
            string newFilePath = string.Empty;

            if (imgPath.Length == 0)
                return string.Empty;

            this._fileExt = System.IO.Path.GetExtension(imgPath);

            System.Drawing.Image newImage;

            System.Drawing.Image img = System.Drawing.Image.FromFile(imgPath);

            if (this.ScaleDown(img, width, height, out newImage))
            {
                System.Drawing.Imaging.Encoder enc = System.Drawing.Imaging.Encoder.Quality;
                EncoderParameters eps = new EncoderParameters(1);
                EncoderParameter ep = new EncoderParameter(enc, 95L);
                eps.Param[0] = ep;

                // An in-memory bitmap format has no file encoder to save with, so such sources are
                // written as JPEG; other sources keep their own format.
                System.Drawing.Imaging.ImageFormat imgFormat = img.RawFormat;

                if (imgFormat.Guid == System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid)
                {
                    imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                }

                this.GetEncoder(imgFormat);
                // GetTempFileName creates an empty, uniquely named .tmp file, which Save then
                // overwrites. The returned path therefore lacks the image's real extension.
                newFilePath = System.IO.Path.GetTempFileName();
                newImage.Save(newFilePath, imgFormat);
            }

            return newFilePath;
        }

        /// <summary>
        /// Returns false with a null buffer only when an exception occurs, for instance when no
        /// image is loaded. Otherwise it returns true, and resizeBuffer holds bytes only if
        /// ScaleDown produced an image. Example: 800×600 into a 300×300 box gives 300×225, encoded
        /// in the source format. An image that already fits and is not MemoryBmp yields true with a
        /// null buffer.
        /// </summary>
        public bool ResizeImageBuffer(int width, int height, out byte[] resizeBuffer, ScalingType type)
        {
            try
            {
                // An out parameter must be assigned on every path, and the ScaleUp and
                // already-fits paths assign nothing else.
                resizeBuffer = null;

                if (type == ScalingType.ScaleDown)
                {
                    System.Drawing.Image newImage;

                    if (this.ScaleDown(this.AlbumArtImage, width, height, out newImage))
                    {
                        System.Drawing.Imaging.ImageFormat imgFormat = this.AlbumArtImage.RawFormat;

                        if (imgFormat.Guid == System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid)
                        {
                            imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                        }

                        System.IO.MemoryStream stream = new System.IO.MemoryStream();

                        newImage.Save(stream, imgFormat);
                        resizeBuffer = stream.ToArray();
                    }
                }

                return true;
            }
            catch
            {
                resizeBuffer = null;
                return false;
            }
        }

        /// <summary>
        /// Releases only the GDI+ image. The class declaration lists no IDisposable, so a using
        /// block won't call this; callers invoke it directly.
        /// </summary>
        public void Dispose()
        {
            if (this.AlbumArtImage != null)
                this.AlbumArtImage.Dispose();
        }

        /// <summary>
        /// Fits the image inside width × height while keeping its aspect ratio. It returns false
        /// with null output when a dimension is zero, or when the image already fits and is not
        /// MemoryBmp. A fitting MemoryBmp is still copied at its own size and returns true.
        /// Example: 1000×400 into 500×500 gives height 400*500/1000 = 200, so 500×200.
        /// </summary>
        private bool ScaleDown(System.Drawing.Image image, int width, int height, out System.Drawing.Image newImage)
        {
            int newWidth = image.Width;
            int newHeight = image.Height;
            newImage = null;

            if (newWidth > 0 && newHeight > 0)
            {
                if (newWidth <= width && newHeight <= height)
                {
                    if (image.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid)
                    {
                        return false;
                    }
                }

                // Only the longer side is compared with its limit. Example: 400×300 into 500×200
                // keeps 400×300, because the landscape branch tests width only (400 ≤ 500).
                if (newWidth >= newHeight)
                {
                    if (newWidth > width)
                    {
                        // Multiplying before dividing keeps integer truncation from zeroing the
                        // ratio. Even so, 999×1 into width 100 gives 1*100/999 = 0, which the
                        // clamp below raises to 1.
                        newHeight = (newHeight * width) / newWidth;
                        newWidth = width;
                    }
                }
                else
                {
                    if (newHeight > height)
                    {
                        newWidth = (newWidth * height) / newHeight;
                        newHeight = height;
                    }
                }

                // The clamps keep extreme aspect ratios from asking Bitmap for a zero dimension,
                // which it rejects with an exception.
                if (newWidth < 1)
                {
                    newWidth = 1;
                }

                if (newHeight < 1)
                {
                    newHeight = 1;
                }

                newImage = new Bitmap(image, newWidth, newHeight);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the installed GDI+ codecs from GetImageDecoders and returns the first whose
        /// FormatID equals the format's Guid, or null if none matches.
        /// </summary>
        private ImageCodecInfo GetEncoder(ImageFormat format)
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
        /// Decodes rawData into a WPF BitmapImage and hands it to GetFrameImage; null rawData gives
        /// an empty silver frame. StreamSource and CreateOptions must be set between BeginInit and
        /// EndInit. IgnoreColorProfile makes decoding skip embedded colour profiles.
        /// </summary>
        public static ImageSource MakeImageWithFrame(byte[] rawData, int frameWidth, int frameHeight, int borderThickness)
        {
            BitmapImage bitmapImage = null;
           
            if( null != rawData)
            {
                bitmapImage = new BitmapImage();

                MemoryStream mStream = new MemoryStream(rawData);
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = mStream;
                bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bitmapImage.EndInit();
            }

            return AlbumArt.GetFrameImage(bitmapImage, frameWidth, frameHeight, borderThickness);
        }

        /// <summary>
        /// Renders a frameWidth × frameHeight bitmap at 96 DPI with a 1-unit silver rectangle
        /// around the whole frame. The image is fitted inside along its longer side and centred on
        /// the other axis. A null imgSrc yields only the border, and the computed rect is then
        /// never drawn.
        /// </summary>
        public static ImageSource GetFrameImage(ImageSource imgSrc, int frameWidth, int frameHeight, int borderThickness)
        {
            // Calculate height of image
            double imgSrcWidth;
            double imgSrcHeight;
       

            if (null == imgSrc)
            {
                imgSrcWidth = 0;
                imgSrcHeight = 0;                
            }
            else
            {
                imgSrcWidth = imgSrc.Width;
                imgSrcHeight = imgSrc.Height;                
            }

            double imgWidth;
            double imgHeight;
            Rect imgRect;

            // Landscape and square sources fill the frame width. Example: a 400×200 source in a
            // 100×100 frame with border 2 gives imgHeight = 100*200/400 = 50 and rect (2, 50-25 =
            // 25, 96, 46). frameHeight / 2 is integer division, so an odd frame height rounds the
            // centre down.
            if (imgSrcWidth >= imgSrcHeight)
            {
                imgWidth = frameWidth;
                imgHeight = (frameWidth * imgSrcHeight) / imgSrcWidth;
                // If the border is thicker than half the fitted side, the width or height turns
                // negative, which the Rect constructor rejects with an exception.
                imgRect = new Rect(borderThickness, frameHeight / 2 - (imgHeight / 2), imgWidth - (2 * borderThickness), imgHeight - (2 * borderThickness));
            }
            else
            {
                imgHeight = frameHeight;
                imgWidth = (frameHeight * imgSrcWidth) / imgSrcHeight;
                imgRect = new Rect(frameWidth / 2 - (imgWidth / 2), borderThickness, imgWidth - (2 * borderThickness), imgHeight - (2 * borderThickness));                
            }
         
            // Create blank bitmap to contain our framed image
            RenderTargetBitmap framedBitmap = new RenderTargetBitmap(frameWidth, frameHeight, 96, 96, PixelFormats.Default);

            // Draw image with border
            DrawingVisual drawingVisual = new DrawingVisual();
            // Close must run before framedBitmap.Render, because the visual's drawing is only
            // committed when the context closes.
            DrawingContext drawingContext = drawingVisual.RenderOpen();
            drawingContext.DrawRectangle(System.Windows.Media.Brushes.Transparent, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Silver, 1), new Rect(new System.Windows.Size(frameWidth, frameHeight)));
            if (imgSrc != null)
            {
                drawingContext.DrawImage(imgSrc, imgRect);
            }
            drawingContext.Close();

            // Create our frame image
            framedBitmap.Render(drawingVisual);
                    
            return framedBitmap;
        }

        /// <summary>
        /// Encodes one frame of the source as JPEG with default encoder settings and returns the
        /// bytes. Null input gives null, and encoder exceptions are rethrown unchanged.
        /// </summary>
        public static byte[] ConvertImageToByteArray(BitmapSource imageToConvert)
        {
            if (null == imageToConvert)
            {           
                return null;                
            }

            BitmapSource src = imageToConvert;
            
            byte[] byteArray = null;
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(src));
                    encoder.Save(stream);
                    //!!! IMPORTANT: MemoryStream.ToArray is valid even if stream(encoder) closed
                    byteArray = stream.ToArray();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return byteArray;            
        }      
    }
}
