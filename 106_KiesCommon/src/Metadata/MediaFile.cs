/*
 * Static helpers that read metadata from image files and from XML cover data. GetImageMetadata
 * opens the file once. It uses the WPF decoder for pixel size and properties, GDI+ for DPI and a
 * scan of the file tail for an embedded audio block, and it can call GetDetailExifInfo to read
 * individual EXIF tags by name. Cover extraction takes the text of an InlineMedia element and
 * decodes it from base64 into a standalone Bitmap.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Windows.Media.Imaging;


using Kies.Common.Util;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata
{
    internal static class MediaFile
    {
        /// <summary>
        /// TryParse sets the result to 0 on failure, so null, empty or non-numeric text such as
        /// "abc" gives 0 instead of throwing.
        /// </summary>
        private static int ConvertToInt(string data)
        {
            int ret = 0;
            int.TryParse(data, out ret);
            return ret;
        }

        /// <summary>
        /// Null or unparsable text gives false, because TryParse sets the result to false on
        /// failure.
        /// </summary>
        private static bool ConvertToBool(string data)
        {
            bool ret = false;
            bool.TryParse(data, out ret);
            return ret;
        }

        /// <summary>
        /// Null or unparsable text gives 0.
        /// </summary>
        private static double ConvertToDouble(string data)
        {
            double ret = 0;
            double.TryParse(data, out ret);
            return ret;
        }

        /// <summary>
        /// Null or empty input gives null.
        /// </summary>
        public static Image Base64ToImage(string based64Value)
        {
            if (!string.IsNullOrEmpty(based64Value))
            {
                // Invalid base64 throws FormatException here, and the caller must handle it.
                MemoryStream ms = new MemoryStream(Convert.FromBase64String(based64Value));
                Image retValue;
                using (Image img = Image.FromStream(ms))
                {
                    // Copying into a new Bitmap detaches the result from the stream. GDI+ needs
                    // the source stream open for the life of an image made by FromStream, and the
                    // stream is disposed below.
                    retValue = new Bitmap(img);
                }
                ms.Close();
                ms.Dispose();
                return retValue;
            }
            else
            {
                return null;
            }
        }

        public static Image ExtractCoverFromMTA(string filePath, int index)
        {
            string base64Img = ExtractCoverFromMTAStr(filePath, index);
            return Base64ToImage(base64Img);
        }

        /// <summary>
        /// Returns null if the file is missing or has no InlineMedia elements. A file that is not
        /// well-formed XML makes Load throw.
        /// </summary>
        public static string ExtractCoverFromMTAStr(string filePath, int index)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            XmlNodeList pictureNodes = doc.GetElementsByTagName("InlineMedia");
            if (pictureNodes.Count <= 0)
            {
                return null;
            }
            // The index is clamped into range: with 3 elements, -1 becomes 0 and 5 becomes 2.
            index = index < 0 ? 0 : index;
            index = index >= pictureNodes.Count ? pictureNodes.Count - 1 : index;

            return pictureNodes[index].InnerText;
        }

        /// <summary>
        /// The result is boolFail, which is set true only after the decoder yields at least one
        /// frame, so true means a frame was decoded. Title and MediaType are set before decoding,
        /// so they stay filled even when the call returns false.
        /// </summary>
        public static bool GetImageMetadata(ImageMetadata imageMetadata, bool isGetDetailExifInfo)
        {
            if(string.IsNullOrEmpty(imageMetadata.FilePath) || !File.Exists(imageMetadata.FilePath))
            {
                return false;
            }
            imageMetadata.Title = Path.GetFileNameWithoutExtension(imageMetadata.FilePath);
            imageMetadata.MediaType = KiesSupportedMediaDefinitions.ImageDefinitions.GetMediaType(imageMetadata.FilePath);
            if(null == imageMetadata.Exif)
            {
                imageMetadata.Exif = new ExifInfo();
            }

            bool boolFail = false;
            try
            {
                using (Stream stream = new FileStream(imageMetadata.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // With BitmapCacheOption.None, decoding reads from the stream on demand, so
                    // the stream must stay open while frames and metadata are read.
                    BitmapDecoder bmpDecoder = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.None);
                    //get bitmapframe : main image using to Extract EXIF information
                    if (bmpDecoder.Frames.Count > 0)
                    {
                        BitmapMetadata bitmapMetadata = bmpDecoder.Frames[0].Metadata as BitmapMetadata;
                        //get bitmapmetadata
                        imageMetadata.Width=	bmpDecoder.Frames[0].PixelWidth;
                        imageMetadata.Height = bmpDecoder.Frames[0].PixelHeight;
                        
                        //Bitmap Metadata include EXIF information
                        if (null != bitmapMetadata)
                        {
                            try
                            {
                                // Tag 274 is the EXIF orientation tag. It is read only when
                                // present and non-null, and it also sets RotationDegree.
                                if (bitmapMetadata.ContainsQuery("/app1/ifd/{ushort=274}") && bitmapMetadata.GetQuery("/app1/ifd/{ushort=274}") != null)
                                {
                                    imageMetadata.Exif.Orientation = bitmapMetadata.GetQuery("/app1/ifd/{ushort=274}").ToString();
                                    imageMetadata.Exif.RotationDegree = ConvertExifOrientToDegree(imageMetadata.Exif.Orientation);
                                }

                                //Need to Check for DPI Information
                                try
                                {
                                    // DPI is read through GDI+ from the same stream. Any failure
                                    // is swallowed, and ImageDPIInfo then keeps its previous
                                    // value.
                                    using (Image img = Image.FromStream(stream))
                                    {
                                        using (Graphics graphics = Graphics.FromImage(img))
                                        {
                                            imageMetadata.ImageDPIInfo = graphics.DpiX.ToString();
                                            graphics.Dispose();
                                        }
                                        img.Dispose();
                                    }
                                }
                                catch (System.Exception)
                                {
                                }

                                imageMetadata.Exif.DateTaken = bitmapMetadata.DateTaken;
                                imageMetadata.Exif.Compression = bitmapMetadata.Format;
                                imageMetadata.Exif.Location = bitmapMetadata.Location;
                                imageMetadata.Exif.Model = bitmapMetadata.CameraModel;
                                imageMetadata.Exif.Manufacturer = bitmapMetadata.CameraManufacturer;
                                imageMetadata.Exif.Software = bitmapMetadata.ApplicationName;
                                // Only the first author is kept. A null or empty author list gives
                                // an empty string.
                                imageMetadata.Exif.Author = bitmapMetadata.Author != null && bitmapMetadata.Author.Count > 0 ? bitmapMetadata.Author[0] : string.Empty;
                                imageMetadata.Exif.Comment = bitmapMetadata.Comment;
                                imageMetadata.Exif.Copyright = bitmapMetadata.Copyright;
                                imageMetadata.Exif.Title = bitmapMetadata.Title;
                                imageMetadata.Exif.Subject = bitmapMetadata.Subject;
                                imageMetadata.Exif.Rating = bitmapMetadata.Rating;
                            }
                            catch (Exception ex)
                            {
                                // A failure here is logged and processing continues, so the
                                // copying below runs with whatever Exif fields were set before the
                                // exception.
                                OBRARENLogger.Log(ex.ToString());
                            }

                            // The file name stays the title unless the metadata supplies a
                            // non-empty one.
                            if (!string.IsNullOrEmpty(imageMetadata.Exif.Title))
                            {
                                imageMetadata.Title = imageMetadata.Exif.Title;
                            }
                            imageMetadata.CameraModel = imageMetadata.Exif.Model;
                            imageMetadata.Location = imageMetadata.Exif.Location;
                            imageMetadata.Description = imageMetadata.Exif.Comment;
                            imageMetadata.DatePictured = imageMetadata.Exif.DateTaken;
                            imageMetadata.Creator = imageMetadata.Exif.Author;
                            imageMetadata.Rating = imageMetadata.Exif.Rating;

                            if (isGetDetailExifInfo)
                            {
                                GetDetailExifInfo(imageMetadata.FilePath, imageMetadata.Exif);
                            }
                        }

                        boolFail = true;
                    }

                    // Check if Audio included in JPG Case
                    try
                    {
                        // Checking for embedded audio runs even when no frame was decoded, but the
                        // return value stays false in that case. The file must end with the six
                        // ASCII bytes compared below.
                        stream.Seek(-6, SeekOrigin.End);
                        byte[] bufTag = new byte[6];
                        if (stream.Read(bufTag, 0, bufTag.Length) == bufTag.Length)
                        {
                            if (bufTag[0] == 'Q' && bufTag[1] == 'D' && bufTag[2] == 'I' && bufTag[3] == 'O' && bufTag[4] == 'B' && bufTag[5] == 'S')
                            {
                                // The four bytes just before the trailing tag hold the block size.
                                stream.Seek(-10, SeekOrigin.End);
                                bufTag = new byte[4];
                                if (stream.Read(bufTag, 0, bufTag.Length) == bufTag.Length)
                                {
                                    int audioBlockSize = 0;
                                    for (int count = 1; count < 5; count++)
                                    {
                                        // The loop sets bufTag[3]<<24, [2]<<16, [1]<<8 and [0]<<0,
                                        // which reads the size as little-endian. For example,
                                        // bytes 10 00 00 00 give 16.
                                        audioBlockSize |= bufTag[4 - count] << (8 * (4 - count));
                                    }
                                    // After that read the position is 6 bytes before the end.
                                    // Moving back size+4 lands 10+size bytes before the end, where
                                    // a four-byte block header must appear.
                                    stream.Seek(-(audioBlockSize + 4), SeekOrigin.Current);
                                    if (stream.Read(bufTag, 0, bufTag.Length) == bufTag.Length && bufTag[0] == 'Q' && bufTag[1] == 'D' && bufTag[2] == 'I' && bufTag[3] == 'O')
                                    {
                                        bufTag = new byte[audioBlockSize];
                                        stream.Read(bufTag, 0, bufTag.Length);
                                        // The block must be at least 16 bytes, or ToInt32 throws
                                        // and the catch leaves the flag unchanged. Differing
                                        // values at offsets 8 and 12 set the flag.
                                        int diff = BitConverter.ToInt32(bufTag, 12) - BitConverter.ToInt32(bufTag, 8);
                                        if (diff != 0)
                                        {
                                            imageMetadata.IsCheckAudioJPEGFlag = true;
                                        }
                                        else
                                        {
                                            imageMetadata.IsCheckAudioJPEGFlag = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Only a mismatched trailing tag clears the flag explicitly. A
                                // failed check further in leaves the flag as it was.
                                imageMetadata.IsCheckAudioJPEGFlag = false;
                            }
                        }
                    }
                    catch { }

                    stream.Close();
                }
            }
            catch(Exception )
            {
            }

            return boolFail;
        }

        /// <summary>
        /// Missing tags yield null and overwrite earlier values. Compression, set from the decoder
        /// format, and Location are both replaced here. If the reader throws, the call logs and
        /// returns false, and fields assigned before the exception remain.
        /// </summary>
        public static bool GetDetailExifInfo(string filePath, ExifInfo exif)
        {
            try
            {
                Danielyan.Exif.ExifTags tags = new Danielyan.Exif.ExifTags(filePath);
                exif.ColorSpace = GetExifValue("ColorSpace", tags);
                exif.ComponentsConfiguration = GetExifValue("ComponentsConfiguration", tags);
                exif.CompressedBitsPerPixel = GetExifValue("CompressedBitsPerPixel", tags);
                exif.Compression = GetExifValue("Compression", tags);
                exif.ExifVersion = GetExifValue("ExifVersion", tags);
                exif.ExposureMode = GetExifValue("ExposureMode", tags);
                exif.ExposureProgram = GetExifValue("ExposureProgram", tags);
                exif.ExposureTime = GetExifValue("ExposureTime", tags);
                exif.Flash = GetExifValue("Flash", tags);
                exif.FlashPixVersion = GetExifValue("FlashPixVersion", tags);
                exif.FNumber = GetExifValue("FNumber", tags);
                exif.FocalLength = GetExifValue("FocalLength", tags);
                exif.GPSAltitude = GetExifValue("GPSAltitude", tags);
                exif.GPSAreaInformation = GetExifValue("GPSAreaInformation", tags);
                exif.GPSLatitude = GetExifValue("GPSLatitude", tags);
                exif.GPSLongitude = GetExifValue("GPSLongitude", tags);
                exif.GPSProcessingMethod = GetExifValue("GPSProcessingMethod", tags);
                exif.GPSVersionID = GetExifValue("GPSVersionID", tags);
                exif.ISOSpeedRatings = GetExifValue("ISOSpeedRatings", tags);
                exif.Location = GetExifValue("SubjectLocation", tags);
                exif.MakerNote = GetExifValue("MakerNote", tags);
                exif.MaxApertureValue = GetExifValue("MaxApertureValue", tags);
                exif.MeteringMode = GetExifValue("MeteringMode", tags);
                exif.PixelXDimension = GetExifValue("PixelXDimension", tags);
                exif.PixelYDimension = GetExifValue("PixelYDimension", tags);
                exif.RelatedSoundFile = GetExifValue("RelatedSoundFile", tags);
                exif.ResolutionUnit = GetExifValue("ResolutionUnit", tags);
                exif.ShutterSpeed = GetExifValue("ShutterSpeedValue", tags);
                exif.WhiteBalance = GetExifValue("WhiteBalance", tags);
                exif.x_Resolution = GetExifValue("XResolution", tags);
                exif.y_Resolution = GetExifValue("YResolution", tags);
                exif.YCbCrPositioning = GetExifValue("YCbCrPositioning", tags);
                exif.ScreenCaptureType = GetExifValue("ScreenCaptureType", tags);
                exif.DateAndTimeDigitized = GetExifValue("DateTimeDigitized", tags);
                exif.DateAndTimeOriginal = GetExifValue("DateTimeOriginal", tags);

                return true;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns the tag's value text, or null when the tag is absent.
        /// </summary>
        private static string GetExifValue(string key, Danielyan.Exif.ExifTags tags)
        {
            Danielyan.Exif.ExifTag value = null;
            bool ret = tags.TryGetValue(key, out value);
            if (ret)
            {
                return value.Value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Orientation 1–2 gives Rotate0, 3–4 Rotate180, 5–6 Rotate270 and 7–8 Rotate90. Anything
        /// else, including 0 from unparsable text, gives Rotate0. For example, "6" gives Rotate270.
        /// </summary>
        private static Rotation ConvertExifOrientToDegree(string ori)
        {
            int orientation = -1;
            try
            {
                orientation = ConvertToInt(ori);
            }
            catch (Exception) { return Rotation.Rotate0; }

            if (orientation <= 2)
            {
                return Rotation.Rotate0;
            }
            else if (orientation <= 4)
            {
                return Rotation.Rotate180;
            }
            else if (orientation <= 6)
            {
                return Rotation.Rotate270;
            }
            else if (orientation <= 8)
            {
                return Rotation.Rotate90;
            }
            return Rotation.Rotate0;
        }
    }

}
