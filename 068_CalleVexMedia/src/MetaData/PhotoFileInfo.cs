/*
 * Reads metadata from photo files and builds thumbnails from them. GetFileInfo checks the media
 * type, confirms the image decodes, then hands off to GetDefaultPhotoInfo, which fills PhotoInfo
 * with size, a bounded thumbnail, and the EXIF date, camera model and orientation.
 * GetDatePhotoTaken, GetExifData and GetExifDataEx read EXIF tags through EXIFextractor, clearing
 * a read-only attribute for the read and restoring it afterwards, and turn the tags into a date or
 * a labelled text report. GetDCMPhotoInfo takes a second route: it calls the native DLL between
 * CSPInit and CSPExit and parses the tagged string that comes back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;

using CalleVex.Common.Data;

namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// The only instance state is ExifString and LocationString, which only GetExifDataEx writes;
    /// every other method works on its arguments or on the PhotoInfo passed by ref.
    /// </summary>
    public class PhotoFileInfo
    {
        /// <summary>
        /// Holds the fields that ParseExifInfo cuts from the native tagged string, all kept as
        /// text; GetDCMPhotoInfo parses width and height to int later, and month and day come out
        /// padded to two digits.
        /// </summary>
        public struct ExifInfo
        {
            public string maker;
            public string makemodel;
            public string width;
            public string height;
            public string color;
            public string type;
            public string year;
            public string month;
            public string day;
        }

        /// <summary>
        /// Cleared at the start of every GetExifDataEx call and then built up line by line, so
        /// after a failure partway through it can hold an empty or partial report.
        /// </summary>
        public string ExifString { get; set; }
        /// <summary>
        /// Filled by GetExifDataEx only when the file carries a non-empty "Gps Ver" tag; otherwise
        /// it stays empty after that call.
        /// </summary>
        public string LocationString { get; set; }

        /// <summary>
        /// Together with ThumbnailWidth this bounds thumbnails: an image wider or taller than 300
        /// is scaled down with ResizeImageBuffer, and a smaller one uses its buffer as is.
        /// </summary>
        private const int ThumbnailHeight = 300;
        private const int ThumbnailWidth = 300;
        
        /// <summary>
        /// Values 0 to 7 are the numeric colour codes in the native string's [cl] field;
        /// GetColorString maps each of them to a name and returns an empty string for any other
        /// number.
        /// </summary>
        private enum Color
        {
            M_CAT_RED = 0, M_CAT_YELLOW, M_CAT_GREEN,
            M_CAT_BLUE, M_CAT_MAGENTA, M_CAT_BLACK,
            M_CAT_GRAY, M_CAT_UNCLASSIFIED
        }

        /// <summary>
        /// Bit values for composition; GetCompositionString matches only single listed values, so a
        /// combination such as 0x03, or COMP_COMPLEX (0x2000), has no case and falls to
        /// "Unclassified".
        /// </summary>
        private enum Comp
        {
            COMP_HORIZONTAL = 0x01,   /* 수평 */
            COMP_VERTICAL = 0x02,   /* 수직 */
            COMP_LEFTDEVIATION = 0x04,   /* 좌우편차 */
            COMP_RIGHTDEVIATION = 0x08,   /* 우측편차 */
            COMP_CENTRAL = 0x010,  /* 중앙 */
            COMP_PERSPECTIVE = 0x020,  /* 원근 */
            COMP_TEXTURE = 0x040,  /* 모양 */
            COMP_COMPLEX = 0x02000 /* 혼합/복합 */
        }

        [DllImport("DCMPhotoDLL.dll", CharSet = CharSet.Unicode,
        EntryPoint = "GetPhotoInfo", CallingConvention = CallingConvention.StdCall)]
        public static extern string GetPhotoInfo(
            [MarshalAs(UnmanagedType.LPWStr)] string filePath,
            out int nError);

        /// <summary>
        /// Called once per GetDCMPhotoInfo call, before GetPhotoInfo.
        /// </summary>
        [DllImport("DCMPhotoDLL.dll", CharSet = CharSet.Unicode,
        EntryPoint = "CSPInit", CallingConvention = CallingConvention.StdCall)]
        public static extern void CSPInit();

        /// <summary>
        /// Runs in GetDCMPhotoInfo's outer finally, so it follows every CSPInit call whatever path
        /// the method takes.
        /// </summary>
        [DllImport("DCMPhotoDLL.dll", CharSet = CharSet.Unicode,
        EntryPoint = "CSPExit", CallingConvention = CallingConvention.StdCall)]
        public static extern void CSPExit();

        private string ParsingFilePath(string strFilePath)
        {
            ASCIIEncoding ascii = new ASCIIEncoding();
            string strDrive = strFilePath.Substring(0, 1).ToLower();
            Byte[] bytArray = ascii.GetBytes(strDrive);

            int drive = bytArray[0];
            strDrive = (drive-96).ToString();
            string strPath = strFilePath.Substring(2);
            string newPath = "file://" + strDrive + strPath;
            newPath = newPath.Replace(@"\", "/");
            return newPath;
        }

        /// <summary>
        /// Expects the tags in the fixed order [mk][md][wt][ht][cl][tp][yt][mt][dt]. Each value is
        /// the text between one tag and the first occurrence of the next, so
        /// "[mk]abc[md]x1[wt]640[ht]480[cl]3[tp]1[yt]2010[mt]5[dt]7" gives maker "abc", width
        /// "640", year "2010", month "05" and day "07". A missing tag makes IndexOf return -1, and
        /// Substring then throws.
        /// </summary>
        private PhotoFileInfo.ExifInfo ParseExifInfo(string strExifInfo)
        {
            int indexBegin = 0;
            int indexEnd = 0;
            string temp;
            PhotoFileInfo.ExifInfo exifInfo = new PhotoFileInfo.ExifInfo();
            
            indexBegin = strExifInfo.IndexOf(@"[mk]");
            indexEnd = strExifInfo.IndexOf(@"[md]");
            // The +4 skips the four characters of the opening tag, so the value runs from just
            // after "[mk]" up to the start of "[md]".
            temp = strExifInfo.Substring(indexBegin+4, indexEnd-(indexBegin+4));
            exifInfo.maker = temp;
            
            // Each field starts where the previous tag was found, which is why the tags must
            // appear in this order.
            indexBegin = indexEnd;
            indexEnd = strExifInfo.IndexOf(@"[wt]");
            temp = strExifInfo.Substring(indexBegin + 4, indexEnd - (indexBegin + 4));
            exifInfo.makemodel = temp;

            indexBegin = indexEnd;
            indexEnd = strExifInfo.IndexOf(@"[ht]");
            temp = strExifInfo.Substring(indexBegin + 4, indexEnd - (indexBegin + 4));
            exifInfo.width = temp;

            indexBegin = indexEnd;
            indexEnd = strExifInfo.IndexOf(@"[cl]");
            temp = strExifInfo.Substring(indexBegin + 4, indexEnd - (indexBegin + 4));
            exifInfo.height = temp;

            indexBegin = indexEnd;
            indexEnd = strExifInfo.IndexOf(@"[tp]");
            temp = strExifInfo.Substring(indexBegin + 4, indexEnd - (indexBegin + 4));
            exifInfo.color = temp;

            indexBegin = indexEnd;
            indexEnd = strExifInfo.IndexOf(@"[yt]");
            temp = strExifInfo.Substring(indexBegin + 4, indexEnd - (indexBegin + 4));
            exifInfo.type = temp;

            indexBegin = indexEnd;
            indexEnd = strExifInfo.IndexOf(@"[mt]");
            temp = strExifInfo.Substring(indexBegin + 4, indexEnd - (indexBegin + 4));
            exifInfo.year = temp;

            indexBegin = indexEnd;
            indexEnd = strExifInfo.IndexOf(@"[dt]");
            temp = strExifInfo.Substring(indexBegin + 4, indexEnd - (indexBegin + 4));
            exifInfo.month = string.Empty;
            // Pads single-digit months to two digits, so 5 becomes "05" and 12 stays "12"; a
            // non-numeric value makes int.Parse throw a FormatException.
            if (int.Parse(temp) < 10)
                exifInfo.month = "0";
            exifInfo.month += temp;

            indexBegin = indexEnd;
            // The day field has no closing tag, so it runs to the end of the string.
            indexEnd = strExifInfo.Length;
            temp = strExifInfo.Substring(indexBegin + 4, indexEnd - (indexBegin + 4));
            exifInfo.day = string.Empty;
            if (int.Parse(temp) < 10)
                exifInfo.day = "0";
            exifInfo.day += temp;

            return exifInfo;
        }

        private string GetColorString(string color)
        {
            string strColor = string.Empty;
            // Parses the code first; a non-numeric string throws a FormatException, while 3, for
            // example, yields "Blue".
            switch (int.Parse(color))
            {
                case (int)Color.M_CAT_RED: strColor = "Red"; break;
                case (int)Color.M_CAT_YELLOW: strColor = "Yellow"; break;
                case (int)Color.M_CAT_GREEN: strColor = "Green"; break;
                case (int)Color.M_CAT_BLUE: strColor = "Blue"; break;
                case (int)Color.M_CAT_MAGENTA: strColor = "Magenta"; break;
                case (int)Color.M_CAT_BLACK: strColor = "Black"; break;
                case (int)Color.M_CAT_GRAY: strColor = "Gray"; break;
                case (int)Color.M_CAT_UNCLASSIFIED: strColor = "Unclassified"; break;
                default: break;
            }

            return strColor;
        }

        private string GetCompositionString(string composition)
        {
            string strComposition;
            // A value of 0x10 (16) yields "Center"; any value that is not exactly one of the
            // listed single bits yields "Unclassified".
            switch (int.Parse(composition))
            {
                case (int)Comp.COMP_HORIZONTAL: strComposition = "Horizontal"; break;
                case (int)Comp.COMP_VERTICAL: strComposition = "Vertical"; break;
                case (int)Comp.COMP_LEFTDEVIATION: strComposition = "Left"; break;
                case (int)Comp.COMP_RIGHTDEVIATION: strComposition = "Right"; break;
                case (int)Comp.COMP_CENTRAL: strComposition = "Center"; break;
                case (int)Comp.COMP_PERSPECTIVE: strComposition = "Perspective"; break;
                case (int)Comp.COMP_TEXTURE: strComposition = "Texture"; break;
                default: strComposition = "Unclassified"; break;
            }

            return strComposition;
        }

        private bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Uses the native DLL to fill width, height, colour, composition, date and a thumbnail. It
        /// returns true only when the native error is 0 and the thumbnail step did not throw. An
        /// exception from parsing, such as int.Parse on a bad width, leaves the method after
        /// CSPExit has run.
        /// </summary>
        private bool GetDCMPhotoInfo(ref PhotoInfo photoInfo)
        {
            int error;
            string temp = ParsingFilePath(photoInfo.FilePath);

            // CSPInit is paired with CSPExit below, which runs even when an exception is thrown
            // or the catch returns early.
            CSPInit();
            try
            {
            string strExifInfo = GetPhotoInfo(temp, out error);

            // error 
            // 0 -> 정상 처리
            // 1 -> 파일 오픈 에러
            // 2 -> 파일 리드 에러
            // 3 -> BMP 파일 생성 에러
            // 4 -> BMP 파일 오픈 에러
            // 5 -> BMP 파일 리드 에러

            if (error == 0)
            {
                // Any parse failure here propagates out, and the outer finally still calls
                // CSPExit.
                ExifInfo exifInfo = ParseExifInfo(strExifInfo);
                photoInfo.Width = int.Parse(exifInfo.width);
                photoInfo.Height = int.Parse(exifInfo.height);
                photoInfo.Color = GetColorString(exifInfo.color);
                photoInfo.Composition = GetCompositionString(exifInfo.type);
                // Sets DatePictured as "year-month-day", for example "2010-05-07", only when none
                // of the three parts compares equal to "0"; otherwise any earlier DatePictured
                // stays unchanged.
                if (exifInfo.year.CompareTo("0") != 0 &&
                    exifInfo.month.CompareTo("0") != 0 &&
                    exifInfo.day.CompareTo("0") != 0)
                {
                    photoInfo.DatePictured = exifInfo.year + "-" +
                        exifInfo.month + "-" +
                        exifInfo.day;
                }

                AlbumArt albumArt = new AlbumArt(photoInfo.FilePath);

                // image buffer에 throw가 걸릴수 있으므로 
                // 현재는 try, catch로 예외 처리함.
                try
                {
                    // For a 4000×3000 photo either bound is exceeded, so the image is scaled down
                    // within 300×300; a 200×150 photo uses ImageBuffer directly; a zero dimension
                    // leaves Image unset.
                    if (photoInfo.Width > 0 && photoInfo.Height > 0)
                    {
                        if (photoInfo.Width > ThumbnailWidth ||
                            photoInfo.Height > ThumbnailHeight)
                        {
                            albumArt.ResizeImageBuffer(ThumbnailWidth,
                                ThumbnailHeight,
                                out photoInfo.Image,
                                AlbumArt.ScalingType.ScaleDown);
                        }
                        else
                            photoInfo.Image = albumArt.ImageBuffer;
                    }
                }
                catch (System.Exception e)
                {
                    // Returning here skips the error check at the end, but the inner finally still
                    // disposes albumArt and the outer finally still calls CSPExit.
                    return false;
                }
                finally
                {
                    albumArt.Dispose();
                }
            }
            }
            finally
            {
                CSPExit();
            }

            if (error == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns false only when AlbumArt yields no image; once the thumbnail is set it returns
        /// true even if reading EXIF fails, because those exceptions are only logged.
        /// </summary>
        private bool GetDefaultPhotoInfo(ref PhotoInfo photo)
        {
            AlbumArt albumArt = new AlbumArt(photo.FilePath);
            if (albumArt.AlbumArtImage == null)
                return false;

            photo.Width = albumArt.AlbumArtImage.Width;
            photo.Height = albumArt.AlbumArtImage.Height;
            if (photo.Width > 0 && photo.Height > 0)
            {
                if (photo.Width > ThumbnailWidth ||
                    photo.Height > ThumbnailHeight)
                {
                    albumArt.ResizeImageBuffer(ThumbnailWidth,
                        ThumbnailHeight,
                        out photo.Image,
                        AlbumArt.ScalingType.ScaleDown);
                }
                else
                    photo.Image = albumArt.ImageBuffer;
            }
            // photo.Image already holds the thumbnail or buffer at this point; the EXIF steps
            // below reopen the file by its path.
            albumArt.Dispose();

            // Records whether read-only was cleared, so that the original attributes, saved in
            // fileAttrs, are put back right after EXIFextractor is constructed.
            bool changed = false;
            try
            {
                var fileAttrs = File.GetAttributes(photo.FilePath);
                if ((fileAttrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    changed = true;
                    File.SetAttributes(photo.FilePath, FileAttributes.Normal);
                }

                EXIFextractor exifdata = new EXIFextractor(photo.FilePath, "", "");

                if (changed)
                {
                    File.SetAttributes(photo.FilePath, fileAttrs);
                }                    

                // Keys are the extractor's tag names as strings; this loop uses only
                // DateTimeOriginal, Model and Orientation and ignores empty values.
                foreach (KeyValuePair<object, object> pair in exifdata)
                {
                    string exifKey = pair.Key.ToString();
                    string exifValue = pair.Value.ToString();
                    if(!string.IsNullOrEmpty(exifValue))
                        switch (exifKey)
                        {
                            case "DateTimeOriginal":
                                // Splitting on ':' and ' ' turns "2010:05:07 13:45:09" into six
                                // parts: 2010, 05, 07, 13, 45, 09. These build a DateTime whose
                                // ToString uses the current culture. With fewer than six parts the
                                // date is skipped.
                                string[] dates = exifValue.Split(new Char[] { ':', ' ' });

                                if (dates.Length > 5)
                                {
                                    // A non-numeric part makes int.Parse throw, which reaches the
                                    // outer catch and ends the loop, so tags after this one are
                                    // not read.
                                    int year = int.Parse(dates[0].Trim());
                                    int month = int.Parse(dates[1].Trim());
                                    int day = int.Parse(dates[2].Trim());
                                    int hour = int.Parse(dates[3].Trim());
                                    int minute = int.Parse(dates[4].Trim());
                                    int second = int.Parse(dates[5].Trim());
                                    try
                                    {
                                        DateTime taken = new DateTime(year, month, day, hour,
                                            minute, second);
                                        photo.DatePictured = taken.ToString();
                                    }
                                    catch (FormatException e)
                                    {
                                        Console.Write(e.ToString());
                                    }
                                }
                                break;
                            case "Model":
                                photo.CameraModel = exifValue;
                                break;

                            case "Orientation":

                                // Matches the textual value without regard to case and maps it to
                                // EXIF orientation numbers 1 to 8, for example "Right Top" to 6;
                                // any other text leaves Orientation unchanged.
                                if (string.Equals(exifValue.ToUpper(), "Top Left".ToUpper()))
                                {
                                    photo.Orientation = 1;
                                }
                                else if (string.Equals(exifValue.ToUpper(), "Top Right".ToUpper()))
                                {
                                    photo.Orientation = 2;
                                }
                                else if (string.Equals(exifValue.ToUpper(), "Bottom Right".ToUpper()))
                                {
                                    photo.Orientation = 3;
                                }
                                else if (string.Equals(exifValue.ToUpper(), "Bottom Left".ToUpper()))
                                {
                                    photo.Orientation = 4;
                                }
                                else if (string.Equals(exifValue.ToUpper(), "Left Top".ToUpper()))
                                {
                                    photo.Orientation = 5;
                                }
                                else if (string.Equals(exifValue.ToUpper(), "Right Top".ToUpper()))
                                {
                                    photo.Orientation = 6;
                                }
                                else if (string.Equals(exifValue.ToUpper(), "Right Bottom".ToUpper()))
                                {
                                    photo.Orientation = 7;
                                }
                                else if (string.Equals(exifValue.ToUpper(), "Left Bottom".ToUpper()))
                                {
                                    photo.Orientation = 8;
                                }
                                break;
                            default:
                                break;
                        }
                }
            }
            catch (Exception exc)
            {
                // Logs the error and still reaches return true, since size and thumbnail were
                // already filled.
                Console.WriteLine(exc);
            }

            return true;
        }

        /// <summary>
        /// Returns the first DateTimeOriginal that yields a DateTime, formatted in the current
        /// culture, or an empty string when the tag is absent, has fewer than six parts, or reading
        /// fails. Read-only is handled the same way as in GetDefaultPhotoInfo.
        /// </summary>
        public string GetDatePhotoTaken(string filePath)
        {
            EXIFextractor exifdata = null;
            try
            {
                bool changed = false;
                var fileAttrs = File.GetAttributes(filePath);
                if ((fileAttrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    changed = true;
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }

                exifdata = new EXIFextractor(filePath, "", "");

                if (changed)
                {
                    File.SetAttributes(filePath, fileAttrs);
                }                    

                foreach (KeyValuePair<object, object> pair in exifdata)
                {
                    string exifKey = pair.Key.ToString();
                    switch (exifKey)
                    {
                        case "DateTimeOriginal":
                            string exifValue = pair.Value.ToString();
                            if(!string.IsNullOrEmpty(exifValue))
                            {
                                string[] dates = exifValue.Split(new Char[] { ':', ' ' });

                                // Needs six parts (date and time); a tag that has fewer falls
                                // through to the break, and the loop goes on to the next pair.
                                if (dates.Length > 5)
                                {
                                    int year = int.Parse(dates[0].Trim());
                                    int month = int.Parse(dates[1].Trim());
                                    int day = int.Parse(dates[2].Trim());
                                    int hour = int.Parse(dates[3].Trim());
                                    int minute = int.Parse(dates[4].Trim());
                                    int second = int.Parse(dates[5].Trim());
                                    try
                                    {
                                        DateTime taken = new DateTime(year, month, day, hour,
                                            minute, second);
                                        // Returns from inside the loop, so later pairs are never
                                        // looked at.
                                        return taken.ToString();                                            
                                    }
                                    catch (FormatException e)
                                    {
                                        Console.Write(e.ToString());
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }

            return string.Empty;
        }

        /// <summary>
        /// Stores the full media type on photoInfo even when it then returns false. It goes on only
        /// for photo types whose file decodes to a bitmap with positive size; the result then comes
        /// from GetDefaultPhotoInfo.
        /// </summary>
        public bool GetFileInfo(ref PhotoInfo photoInfo )
        {
            EMediaType mp_type = FileFormat.Instance.RetrieveFileMediaType(photoInfo.FilePath);
            photoInfo.MediaType = (int)mp_type;

            // The mask keeps only the top byte, so any subtype bits in the low 24 bits are dropped
            // before the comparison with MT_PHOTO.
            EMediaType mediaType = (EMediaType)(int)((int)mp_type & 0xFF000000L);
            if (mediaType != EMediaType.MT_PHOTO)
                return false;

            Bitmap bmp = null;
            try
            {
                // WBMP is detected by a ".wbmp" extension alone, in any case. Load throws
                // InvalidDataException when decoding fails, and the catch below turns that into
                // false.
                if (WBMPBitmap.IsWBMP(photoInfo.FilePath))
                    bmp = WBMPBitmap.Load(photoInfo.FilePath);
                else
                    bmp = new Bitmap(photoInfo.FilePath);

                // The bitmap only checks that the file decodes; it is disposed on both paths, and
                // GetDefaultPhotoInfo loads the image again through AlbumArt.
                if (bmp.Height <= 0 || bmp.Width <= 0)
                {
                    bmp.Dispose();
                    return false;
                }
                bmp.Dispose();
            }
            catch (System.Exception e)
            {
                Console.Write(e.ToString());
                return false;
            }

            return GetDefaultPhotoInfo(ref photoInfo);
        }

        /// <summary>
        /// Builds a newline-separated report: file name, path and size, then the date, a blank
        /// line, and camera settings. A tag that is absent leaves its label with nothing after it,
        /// as in "ISO : ". An exception is logged and whatever text was built so far is returned.
        /// </summary>
        public string GetExifData(string filePath)
        {
            string strExifInfo = string.Empty;

            try
            {
                bool changed = false;
                var fileAttrs = File.GetAttributes(filePath);
                if ((fileAttrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    changed = true;
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }

                EXIFextractor exifdata = new EXIFextractor(filePath, "", "");
                
                if (changed)
                {
                    File.SetAttributes(filePath, fileAttrs);
                }

                strExifInfo += "File Name : " + Path.GetFileName(filePath) + "\n";
                strExifInfo += "File Path : " + filePath + "\n";

                string strDate = string.Empty;
                string strPixelXDimension = string.Empty;
                string strPixelYDimension = string.Empty;
                string strMaker = string.Empty;
                string strModel = string.Empty;
                string strFlash = string.Empty;
                string strFocalLength = string.Empty;
                string strExposureTime = string.Empty;
                string strAperture = string.Empty;
                string strISO = string.Empty;
                string strWhiteBalance = string.Empty;
                string strMeteringMode = string.Empty;
                string strOrientation = string.Empty;

                // Cases must match the extractor's key names exactly, including the spaces in
                // "Metering Mode" and "ISO Speed"; if a key repeats, the last value wins.
                foreach (KeyValuePair<object, object> pair in exifdata)
                {
                    string exifKey = pair.Key.ToString();
                    
                    switch (exifKey)
                    {
                        case "DateTimeOriginal":
                            strDate = pair.Value.ToString();
                            break;
                        case "PixelYDimension":
                            strPixelYDimension = pair.Value.ToString();
                            break;
                        case "PixelXDimension":
                            strPixelXDimension = pair.Value.ToString();
                            break;
                        case "Metering Mode":
                            strMeteringMode = pair.Value.ToString();
                            break;
                        case "Maker":
                            strMaker = pair.Value.ToString();
                            break;
                        case "Model":
                            strModel = pair.Value.ToString();
                            break;
                        case "Flash":
                            strFlash = pair.Value.ToString();
                            break;
                        case "FocalLength":
                            strFocalLength = pair.Value.ToString();
                            break;
                        case "Exposure Time":
                            strExposureTime = pair.Value.ToString();
                            break;
                        case "White Balance":
                            strWhiteBalance = pair.Value.ToString();
                            break;
                        case "Aperture":
                            strAperture = pair.Value.ToString();
                            break;
                        case "ISO Speed":
                            strISO = pair.Value.ToString();
                            break;
                        case "Orientation":
                            strOrientation = pair.Value.ToString();
                            break;
                    }
                }
                {
                    FileInfo file = new FileInfo(filePath);

                    ulong nSize = Convert.ToUInt64(file.Length);
                    MediaFileManager fileManager = new MediaFileManager();
                    // Size is GetFileSizeToString's text for the byte count in "MB" units with
                    // "MB" appended.
                    string fileSize = fileManager.GetFileSizeToString(nSize, "MB") + "MB";

                    strExifInfo += "Size : " + fileSize + "\n";
                    // The doubled newline separates the file lines from the camera settings.
                    strExifInfo += "Date : " + strDate + "\n\n";
                    strExifInfo += "Resolution : " + strPixelXDimension +
                        @" X " + strPixelYDimension + "\n";
                    strExifInfo += "Camera Maker : " + strMaker + "\n";
                    strExifInfo += "Camera Model : " + strModel + "\n";
                    strExifInfo += "Flash : " + strFlash + "\n";
                    strExifInfo += "Focal Length : " + strFocalLength + "\n";
                    strExifInfo += "Exposure Time : " + strExposureTime + "\n";
                    strExifInfo += "Aperture : " + strAperture + "\n";
                    strExifInfo += "ISO : " + strISO + "\n";
                    strExifInfo += "White Balance : " + strWhiteBalance + "\n";
                    strExifInfo += "Metering Mode : " + strMeteringMode + "\n";
                    strExifInfo += "Orientation : " + strOrientation + "\n";
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }

            return strExifInfo;
        }

        /// <summary>
        /// Works like GetExifData but writes into ExifString and LocationString and returns
        /// success. It also reports false when the extractor yields no tags, formats the size with
        /// FileSizeParser, and adds a GPS block.
        /// </summary>
        public bool GetExifDataEx(string filePath)
        {
            ExifString = string.Empty;
            LocationString = string.Empty;

            try
            {
                bool changed = false;
                var fileAttrs = File.GetAttributes(filePath);
                if ((fileAttrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    changed = true;
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }

                EXIFextractor exifdata = new EXIFextractor(filePath, "", "");

                // With no tags it restores read-only before the early return, so the file keeps
                // its original attributes on this path too.
                if (exifdata == null || exifdata.Count == 0)
                {
                    if (changed)
                        File.SetAttributes(filePath, fileAttrs);
                    return false;
                }

                if (changed)
                {
                    File.SetAttributes(filePath, fileAttrs);
                }

                ExifString += "File Name : " + Path.GetFileName(filePath) + "\n";
                ExifString += "File Path : " + filePath + "\n";

                string strDate = string.Empty;
                string strPixelXDimension = string.Empty;
                string strPixelYDimension = string.Empty;
                string strMaker = string.Empty;
                string strModel = string.Empty;
                string strFlash = string.Empty;
                string strFocalLength = string.Empty;
                string strExposureTime = string.Empty;
                string strAperture = string.Empty;
                string strISO = string.Empty;
                string strWhiteBalance = string.Empty;
                string strMeteringMode = string.Empty;
                string strOrientation = string.Empty;

                string strGpsVer = string.Empty;
                string strGpsLatitudeRef = string.Empty;
                string strGpsLatitude = string.Empty;
                string strGpsLongtitudeRef = string.Empty;
                string strGpsLongtitude = string.Empty;
                string strGpsAltitudeRef = string.Empty;
                string strGpsAltitude = string.Empty;
                string strGpsMapDatum = string.Empty;

                foreach (KeyValuePair<object, object> pair in exifdata)
                {
                    string exifKey = pair.Key.ToString();
                    
                    switch (exifKey)
                    {
                        case "DateTimeOriginal":
                            strDate = pair.Value.ToString();
                            break;
                        case "PixelYDimension":
                            strPixelYDimension = pair.Value.ToString();
                            break;
                        case "PixelXDimension":
                            strPixelXDimension = pair.Value.ToString();
                            break;
                        case "Metering Mode":
                            strMeteringMode = pair.Value.ToString();
                            break;
                        case "Maker":
                            strMaker = pair.Value.ToString();
                            break;
                        case "Model":
                            strModel = pair.Value.ToString();
                            break;
                        case "Flash":
                            strFlash = pair.Value.ToString();
                            break;
                        case "FocalLength":
                            strFocalLength = pair.Value.ToString();
                            break;
                        case "Exposure Time":
                            strExposureTime = pair.Value.ToString();
                            break;
                        case "White Balance":
                            strWhiteBalance = pair.Value.ToString();
                            break;
                        case "Aperture":
                            strAperture = pair.Value.ToString();
                            break;
                        case "ISO Speed":
                            strISO = pair.Value.ToString();
                            break;
                        case "Orientation":
                            strOrientation = pair.Value.ToString();
                            break;
                        case "Gps Ver":
                            strGpsVer = pair.Value.ToString();
                            break;
                        case "Gps LatitudeRef":
                            strGpsLatitudeRef = pair.Value.ToString();
                            break;
                        case "Gps Latitude":
                            strGpsLatitude = pair.Value.ToString();
                            break;
                        case "Gps LongitudeRef":
                            strGpsLongtitudeRef = pair.Value.ToString();
                            break;
                        case "Gps Longitude":
                            strGpsLongtitude = pair.Value.ToString();
                            break;
                        case "Gps AltitudeRef":
                            strGpsAltitudeRef = pair.Value.ToString();
                            break;
                        case "Gps Altitude":
                            strGpsAltitude = pair.Value.ToString();
                            break;
                        case "Gps MapDatum":
                            strGpsMapDatum = pair.Value.ToString();
                            break;
                        default:
                            break;
                    }
                }
                {
                    FileInfo file = new FileInfo(filePath);

                    ulong nSize = Convert.ToUInt64(file.Length);
                    MediaFileManager fileManager = new MediaFileManager();
                    string fileSize = fileManager.FileSizeParser(nSize);

                    ExifString += "Size : " + fileSize + "\n";
                    ExifString += "Date : " + strDate + "\n\n";
                    ExifString += "Resolution : " + strPixelXDimension +
                        @" X " + strPixelYDimension + "\n";
                    ExifString += "Camera Maker : " + strMaker + "\n";
                    ExifString += "Camera Model : " + strModel + "\n";
                    ExifString += "Flash : " + strFlash + "\n";
                    ExifString += "Focal Length : " + strFocalLength + "\n";
                    ExifString += "Exposure Time : " + strExposureTime + "\n";
                    ExifString += "Aperture : " + strAperture + "\n";
                    ExifString += "ISO : " + strISO + "\n";
                    ExifString += "White Balance : " + strWhiteBalance + "\n";
                    ExifString += "Metering Mode : " + strMeteringMode + "\n";
                    ExifString += "Orientation : " + strOrientation + "\n";

                    // The GPS block appears only when "Gps Ver" is present and non-empty; map
                    // datum, latitude and longitude may still be empty, and the labels come from
                    // the Res resource strings.
                    if (!string.IsNullOrEmpty(strGpsVer))
                    {
                        LocationString += CalleVex.Common.Resources.Res.CTM_LocationName + " " + strGpsMapDatum + "\n";
                        LocationString += CalleVex.Common.Resources.Res.CTM_Latitude + " " + strGpsLatitudeRef + " " + strGpsLatitude + "\n";
                        LocationString += CalleVex.Common.Resources.Res.CTM_Longitude + " " + strGpsLongtitudeRef + " " + strGpsLongtitude + "\n";
                        LocationString += CalleVex.Common.Resources.Res.CTM_GPSTagVersion + ": " + strGpsVer + "\n";
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                // Any exception yields false; ExifString may already hold the lines appended
                // before the failure.
                return false;
            }

            return true;
        }
    }
}
