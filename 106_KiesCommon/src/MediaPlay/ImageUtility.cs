/*
 * Helpers for the WPF UI that convert between GDI+ bitmaps, WPF BitmapSource objects and encoded
 * byte arrays. They also load images from files, streams or bytes, scaled down to fit a target box
 * while keeping the aspect ratio. File loads are routed by format: WBMP goes through the WBMP
 * decoder and a ScaleTransform, PNG through a GDI+ redraw onto a white canvas, and other formats
 * through BitmapImage decode sizes from GetScaledSizeKeepRatio. Images loaded from files or
 * rotated are frozen when possible so other threads can use them, and byte-array inputs are scaled
 * to ImagingProperties.KiesDefaultThumbnailSize.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Kies.Interface.Multimedia.Imaging;
using Kies.Common.Util;
using System.Text;
using System.IO;
using System.Windows.Media;
using Kies.Interface.Multimedia.Imaging.WBMP;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using Size = System.Windows.Size;

namespace Kies.Common.MediaPlay
{
    public class ImageUtility : IImageHelper
    {
        // encoding & convert
        public BitmapSource ConvertBitmapToBitmapSource(Bitmap source)
        {
            // Convert releases the GDI handle once the source is created.
            return source.Convert();
        }

        /// <summary>
        /// A BitmapImage created from a MemoryStream gives back its original encoded bytes in
        /// whatever format they were. Any other source is re-encoded as JPEG. A null input or any
        /// failure gives null.
        /// </summary>
        public byte[] ConvertImageToByteArray(BitmapSource imageToConvert)
        {
            try
            {
                if (imageToConvert != null)
                {
                    byte[] bmpbytes;

                    if (imageToConvert is BitmapImage && ((BitmapImage)imageToConvert).StreamSource is MemoryStream)
                    {
                        bmpbytes = ((MemoryStream)((BitmapImage)imageToConvert).StreamSource).ToArray();
                    }
                    else
                    {
                        using (MemoryStream mStream = new MemoryStream())
                        {
                            BitmapEncoder encoder = new JpegBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(imageToConvert));
                            encoder.Save(mStream);
                            bmpbytes = mStream.ToArray();
                        }
                    }

                    return bmpbytes;
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }

            return null;
        }

        /// <summary>
        /// OnLoad makes the image decode fully before EndInit returns, so the stream can be
        /// disposed right after it. Null, empty or undecodable input gives null.
        /// </summary>
        public BitmapImage ByteArrayToBitmapImage(byte[] array)
        {
            BitmapImage image = null;

            if (array != null && array.Length > 0)
            {
                try
                {
                    image = new BitmapImage();
                    image.BeginInit();
                    using (System.IO.Stream stream = new System.IO.MemoryStream(array))
                    {
                        image.StreamSource = stream;
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        image.EndInit();
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return image;
        }

        /// <summary>
        /// 원래 비율을 유지하면서 지정된 크기에 맞는 
        /// Width와 Height를 계산하여 반환 합니다.
        /// </summary>
        public Size GetScaledSizeKeepRatio(Size original, Size desired)
        {
            // Works in truncated integers. A landscape or square image is first fitted to the
            // width and then, if still too tall, to the height; a portrait image is fitted only to
            // the height. For example, 1600x1200 into 200x200 gives 200x150, and 600x1200 into
            // 200x100 gives 50x100. When a side is not positive, the original size is returned
            // truncated.
            int width = (int)original.Width;
            int height = (int)original.Height;
            int desiredWidth = (int)desired.Width;
            int desiredHeight = (int)desired.Height;

            if (width > 0 && height > 0)
            {
                if (width >= height)
                {
                    if (width > desiredWidth)
                    {
                        height = height * desiredWidth / width;
                        width = desiredWidth;
                    }
                    else
                    {
                        // do nothing.
                    }

                    if (height > desiredHeight)
                    {
                        width = width * desiredHeight / height;
                        height = desiredHeight;
                    }
                }
                else
                {
                    if (height > desiredHeight)
                    {
                        width = width * desiredHeight / height;
                        height = desiredHeight;
                    }
                    else
                    {
                        // do nothing.
                    }
                }

                // Keeps extreme ratios from collapsing to zero; for example, 1000x1 into 100x100
                // computes a height of 0, which becomes 1.
                if (width < 1)
                {
                    width = 1;
                }

                if (height < 1)
                {
                    height = 1;
                }
            }

            return new System.Windows.Size(width, height);
        }

        /// <summary>
        /// Uses one uniform ratio, the smaller of the two; for example, 800x600 into 200x200 gives
        /// 0.25 and a 200x150 result. The ratio has no cap at 1, so a box larger than the original
        /// enlarges it, and a non-positive original side returns null.
        /// </summary>
        public BitmapSource LoadScaleDownImage(BitmapSource bmpSource, Size original, Size desired)
        {
            double ratio1 = 0.0;
            double ratio2 = 0.0;

            if (original.Width > 0)
            {
                ratio1 = (desired.Width / original.Width);
            }
            else
            {
                return null;
            }

            if (original.Height > 0)
            {
                ratio2 = (desired.Height / original.Height);
            }
            else
            {
                return null;
            }

            double ratio = ratio1 < ratio2 ? ratio1 : ratio2;

            ScaleTransform scaleTransform = new ScaleTransform(ratio, ratio);

            TransformedBitmap transfomedBitmap = new TransformedBitmap(bmpSource, scaleTransform);

            return transfomedBitmap;
        }

        // load
        public BitmapSource LoadScaleDownImage(string path, Size original, Size desired)
        {
            BitmapSource bmpSource = null;

            // The extension test uses ToLower, so .PNG and .png take the same path.
            if (WBMPBitmap.IsWBMP(path) == true)
            {
                bmpSource = LoadScaleDownImageEx(path, original, desired);
            }
            else if (System.IO.Path.GetExtension(path).ToLower() == ".png")
            {
                bmpSource = LoadScaleDownImagePNG(path, original, desired);
            }
            else
            {
                using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    Size size = GetScaledSizeKeepRatio(original, desired);                                        
                    // The decode sizes make the decoder produce the scaled pixels directly, and
                    // OnLoad finishes decoding before the stream is disposed.
                    bmpSource = LoadImage(stream, size);

                    stream.Close();
                    stream.Dispose();
                }
            }

            if (bmpSource != null && bmpSource.CanFreeze)
            {
                bmpSource.Freeze();
            }

            return bmpSource;
        }

        public BitmapSource LoadScaleDownImage(Stream strm, Size original, Size desired)
        {
            Size size = GetScaledSizeKeepRatio(original, desired);            
            return LoadImage(strm, size);
        }

        /// <summary>
        /// Decodes at full size, then scales width and height by separate ratios of the fitted size
        /// over the given original size rather than the decoded pixel size.
        /// </summary>
        private BitmapSource LoadScaleDownImageEx(string path, Size original, Size desired)
        {
            BitmapSource bmpSource = this.LoadImage(path);
            Size imageScale = GetScaledSizeKeepRatio(original, desired);

            if (imageScale.Height > 0 && imageScale.Width > 0 && original.Height > 0 && imageScale.Width > 0)
            {
                double ratiow = imageScale.Width / original.Width;
                double ratioh = imageScale.Height / original.Height;

                ScaleTransform stransform = new ScaleTransform(ratiow, ratioh);

                bmpSource = new TransformedBitmap(bmpSource, stransform);
            }

            return bmpSource;
        }

        /// <summary>
        /// Scales by the decoded image's own pixel size, so the caller needs no original size.
        /// </summary>
        public BitmapSource LoadScaleDownBytesImage(byte[] source)
        {
            MemoryStream stream = new MemoryStream(source);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.Default;
            image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            image.StreamSource = stream;
            image.EndInit();

            BitmapSource src = this.LoadScaleDownImage(image, new Size(image.PixelWidth, image.PixelHeight), ImagingProperties.KiesDefaultThumbnailSize);

            return src;
        }

        /// <summary>
        /// Same as LoadScaleDownBytesImage, but the scaled image is then turned into bytes by
        /// ConvertImageToByteArray, which JPEG-encodes it because the transformed bitmap is not a
        /// BitmapImage.
        /// </summary>
        public byte[] LoadScaleDownImage(byte[] source)
        {
            MemoryStream stream = new MemoryStream(source);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.Default;
            image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            image.StreamSource = stream;
            image.EndInit();

            BitmapSource src = this.LoadScaleDownImage(image, new Size(image.PixelWidth, image.PixelHeight), ImagingProperties.KiesDefaultThumbnailSize);

            return this.ConvertImageToByteArray(src);
        }

        /// <summary>
        /// The white fill shows through transparent areas of the PNG, and the source is stretched
        /// to exactly the fitted size. The conversion happens inside the using block, before the
        /// GDI+ bitmap is disposed. Failures are logged and give null.
        /// </summary>
        private BitmapSource LoadScaleDownImagePNG(string path, Size original, Size desired)
        {
            Size scaled = GetScaledSizeKeepRatio(original, desired);

            if (scaled.Height > 0 && scaled.Width > 0)
            {
                try
                {
                    using (Image img = new Bitmap((Int32)scaled.Width, (Int32)scaled.Height))
                    {
                        using (Bitmap bitmap = new Bitmap(path))
                        {
                            using (Graphics g = Graphics.FromImage(img))
                            {
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                                g.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, (Int32)scaled.Width, (Int32)scaled.Height);
                                g.DrawImage(bitmap, 0,0, (Int32)scaled.Width, (Int32)scaled.Height);
                            }
                        }

                        return ConvertBitmapToBitmapSource((Bitmap)img);
                    }
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log("ImageUtility Exception : " + e.ToString());
                }
            }

            return null;
        }

        public BitmapSource LoadImage(string path)
        {
            return this.LoadImage(path, BitmapCacheOption.Default, BitmapCreateOptions.None);
        }

        /// <summary>
        /// A WBMP file that fails to decode throws InvalidDataException, which is not caught here.
        /// </summary>
        public BitmapSource LoadImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption)
        {
            BitmapSource source = null;
            using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                bool isWBMP = WBMPBitmap.IsWBMP(path);
                if (isWBMP == true)
                {
                    WBMPBitmapDecoder decoder = new WBMPBitmapDecoder();
                    WBMPBitmap wbmp = decoder.Decode(stream);
                    if (wbmp == null)
                    {
                        throw new InvalidDataException("The file is not a valid WBMP image.");
                    }
                    Bitmap wbmpBitmap = WBMPBitmap.Convert(wbmp);
                    source = wbmpBitmap.Convert();
                }
                else
                {
                    // A size of 0x0 decodes at the full pixel size. The stream is closed below,
                    // so the image is decoded fully here.
                    source = LoadImage(stream, new System.Windows.Size(0, 0), BitmapCacheOption.OnLoad, createOption);
                }

                if ((source != null) && source.CanFreeze)
                {
                    source.Freeze();
                }

                stream.Close();
            }
            return source;
        }

        private BitmapImage LoadImage(Stream stream, Size targetSize)
        {
            return this.LoadImage(stream, targetSize, BitmapCacheOption.OnLoad, BitmapCreateOptions.IgnoreColorProfile);
        }

        /// <summary>
        /// Decode sizes are applied when either side is positive; a zero side is left for WPF to
        /// derive from the aspect ratio. Any failure during setup or decoding gives null instead of
        /// an exception.
        /// </summary>
        private BitmapImage LoadImage(Stream stream, Size targetSize, BitmapCacheOption cacheOption, BitmapCreateOptions createOption)
        {
            BitmapImage source = null;

            try
            {
                source = new BitmapImage();
                source.BeginInit();
                source.StreamSource = stream;
                source.CreateOptions = createOption;
                source.CacheOption = cacheOption;

                if ((targetSize.Width > 0) || (targetSize.Height > 0))
                {
                    source.DecodePixelWidth = (int)targetSize.Width;
                    source.DecodePixelHeight = (int)targetSize.Height;
                }

                source.EndInit();
            }
            catch (Exception)
            {
                source = null;
            }

            return source;
        }

        /// <summary>
        /// The result is frozen when possible, and a null source gives null.
        /// </summary>
        public BitmapSource RotateImage(BitmapSource source, Rotation rotate, bool IsClockWise)
        {
            if (source == null)
            {
                return null;
            }

            BitmapSource result;

            TransformedBitmap transfomedBitmap = new TransformedBitmap(source, new RotateTransform(GetRotationAngleInt(rotate, IsClockWise)));

            if (transfomedBitmap.CanFreeze)
            {
                transfomedBitmap.Freeze();
            }
            result = transfomedBitmap;
            return result;
        }

        /// <summary>
        /// Counterclockwise turns negate the angle, which WPF treats as clockwise when positive;
        /// for example, Rotate90 counterclockwise gives -90. Values not listed give 0.
        /// </summary>
        private int GetRotationAngleInt(Rotation rotate, bool IsClockWise)
        {
            int angle = 0;
            int retval = 0;

            retval = IsClockWise ? 1 : -1;

            switch (rotate)
            {
                case Rotation.Rotate0: angle = 0; break;
                case Rotation.Rotate90: angle = 90; break;
                case Rotation.Rotate180: angle = 180; break;
                case Rotation.Rotate270: angle = 270; break;
            }

            return angle * retval;
        }
    }
}
