/*
 * Works on images as arrays of frames, so multi-frame files keep all their frames. LoadImage
 * decodes the file and keeps the first frame's metadata, thumbnail and colour contexts in an
 * ImageMetaInfo. RotateImage and AutoLevelImage build new frozen frames. SaveImage writes the
 * frames with an encoder chosen by media type and attaches the saved metadata to every frame. A
 * null array passes through the transforms as null and makes SaveImage return null.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;

namespace Kies.Plugin.PhotoManager.Util
{
    /// <summary>
    /// Loads every frame of an image file with its metadata, turns or auto-levels the frames,
    /// and writes them back in the file's own format.
    /// </summary>
    public static class ImageHelper
    {
        public static BitmapSource[] LoadImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption, out ImageMetaInfo metaInfo)
        {
            metaInfo = null;
            // The stream closes at the end of the using block; the caller's cacheOption decides
            // whether the pixels are read before that.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // PreservePixelFormat is always added, so frames keep the file's own pixel format.
                BitmapDecoder decoder = BitmapDecoder.Create(stream, createOption | BitmapCreateOptions.PreservePixelFormat, cacheOption);
                BitmapFrame first = decoder.Frames.FirstOrDefault();
                // A decoder with no frames leaves metaInfo null and returns an empty array.
                if (first != null)
                {
                    metaInfo = new ImageMetaInfo
                    {
                        Metadata = first.Metadata as BitmapMetadata,
                        Thumbnail = first.Thumbnail,
                        ColorContexts = first.ColorContexts
                    };
                }
                // ToArray runs inside the using block, so the frames are collected while the
                // stream is still open.
                return decoder.Frames.Select(frame => (BitmapSource)frame).ToArray();
            }
        }

        /// <summary>
        /// Each frame turned by the angle, clockwise or counter-clockwise.
        /// </summary>
        public static BitmapSource[] RotateImage(BitmapSource[] sources, Rotation rotation, bool isClockWise)
        {
            if (sources == null)
            {
                return null;
            }
            double angle = RotationToDegree(rotation);
            if (!isClockWise)
            {
                // For example, Rotate90 with isClockWise false gives -90; positive WPF angles turn
                // clockwise.
                angle = -angle;
            }
            return sources.Select(source =>
            {
                TransformedBitmap rotated = new TransformedBitmap(source, new RotateTransform(angle));
                // Freezing makes the frame immutable, so it can be used from another thread.
                rotated.Freeze();
                return (BitmapSource)rotated;
            }).ToArray();
        }

        /// <summary>
        /// Stretches each colour channel so that its darkest value becomes 0 and its brightest 255.
        /// </summary>
        public static BitmapSource[] AutoLevelImage(BitmapSource[] sources)
        {
            if (sources == null)
            {
                return null;
            }
            return sources.Select(AutoLevel).ToArray();
        }

        private static BitmapSource AutoLevel(BitmapSource source)
        {
            // Bgra32 gives four bytes per pixel in the order B, G, R, A, and the stride has no
            // padding; channels 0 to 2 are levelled and alpha stays as it was.
            FormatConvertedBitmap bgra = new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            int stride = bgra.PixelWidth * 4;
            byte[] pixels = new byte[stride * bgra.PixelHeight];
            bgra.CopyPixels(pixels, stride, 0);

            for (int channel = 0; channel < 3; channel++)
            {
                byte min = 255, max = 0;
                // Starting at the channel's offset and stepping by 4 visits that channel in every
                // pixel.
                for (int i = channel; i < pixels.Length; i += 4)
                {
                    if (pixels[i] < min) min = pixels[i];
                    if (pixels[i] > max) max = pixels[i];
                }
                // A flat channel, with every value equal, is left as it is, which also avoids
                // dividing by zero.
                if (max <= min)
                {
                    continue;
                }
                for (int i = channel; i < pixels.Length; i += 4)
                {
                    // For example, min 50, max 200 and value 125 give 75*255/150 = 127 after
                    // integer division; the result never exceeds 255.
                    pixels[i] = (byte)((pixels[i] - min) * 255 / (max - min));
                }
            }

            // The output keeps the source DPI but is always Bgra32, whatever the source format
            // was.
            BitmapSource result = BitmapSource.Create(bgra.PixelWidth, bgra.PixelHeight, source.DpiX, source.DpiY, PixelFormats.Bgra32, null, pixels, stride);
            result.Freeze();
            return result;
        }

        /// <summary>
        /// Writes the frames over the file with the encoder of its media type, keeping the
        /// metadata that was read with them. Null when the type has no encoder.
        /// </summary>
        public static bool? SaveImage(BitmapSource[] frames, string path, EMediaType mediaType, ImageMetaInfo metaInfo)
        {
            BitmapEncoder encoder = CreateEncoder(mediaType);
            if (encoder == null || frames == null)
            {
                return null;
            }
            foreach (BitmapSource frame in frames)
            {
                // Every frame gets its own clone of the first frame's metadata; the thumbnail and
                // colour contexts are shared.
                BitmapMetadata metadata = metaInfo != null && metaInfo.Metadata != null ? metaInfo.Metadata.Clone() : null;
                encoder.Frames.Add(BitmapFrame.Create(frame, metaInfo != null ? metaInfo.Thumbnail : null, metadata, metaInfo != null ? metaInfo.ColorContexts : null));
            }
            try
            {
                // FileMode.Create empties an existing file before the encoder writes to it.
                using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    encoder.Save(stream);
                }
                // Null means no encoder or no frames and nothing was written; false means the
                // write threw and was logged.
                return true;
            }
            catch (Exception e)
            {
                KiesLogger.Log(e.ToString());
                return false;
            }
        }

        private static BitmapEncoder CreateEncoder(EMediaType mediaType)
        {
            switch (mediaType)
            {
                case EMediaType.MT_PHOTO_JPG:
                    // JPEG is re-encoded at the highest quality level, 100.
                    return new JpegBitmapEncoder { QualityLevel = 100 };
                case EMediaType.MT_PHOTO_BMP:
                    return new BmpBitmapEncoder();
                case EMediaType.MT_PHOTO_GIF:
                    return new GifBitmapEncoder();
                case EMediaType.MT_PHOTO_PNG:
                    return new PngBitmapEncoder();
                case EMediaType.MT_PHOTO_TIF:
                    return new TiffBitmapEncoder();
                // Any other media type gives null, so SaveImage returns before touching the file.
                default:
                    return null;
            }
        }

        private static double RotationToDegree(Rotation rotation)
        {
            switch (rotation)
            {
                case Rotation.Rotate90:
                    return 90;
                case Rotation.Rotate180:
                    return 180;
                case Rotation.Rotate270:
                    return 270;
                default:
                    // Rotate0 and any unknown value give 0 degrees, so the frames come out
                    // unturned.
                    return 0;
            }
        }
    }
}
