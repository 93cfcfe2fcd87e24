/*
 * Gathers photo dimensions, a thumbnail of at most 300 by 300, the shooting date, camera model,
 * orientation and printable EXIF summaries for an image file. The static GetFileInfo first checks
 * that the file decodes as a WBMP or a System.Drawing bitmap. GetDefaultPhotoInfo then builds the
 * thumbnail through AlbumArt and reads tags through EXIFextractor. GetDatePhotoTaken, GetExifData
 * and GetExifDataEx each run their own EXIFextractor pass, and GetExifDataEx stores its text in
 * the ExifString and LocationString properties instead of returning it. GetDCMPhotoInfo instead
 * asks the native DCMPhotoDLL for a tagged text record and must be bracketed by CSPInit and
 * CSPExit.
 */
using System;
using System.IO;
using System.Text;

using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Imaging.WBMP;
using Kies.Locale.Resources;

namespace Kies.Common.Metadata
{
    public class PhotoFileInfo
    {
        /// <summary>
        /// Composition codes that GetCompositionString compares one value at a time; a value
        /// combining several bits matches no case and becomes "Unclassified".
        /// </summary>
        private enum Comp
        {
            COMP_HORIZONTAL = 0x01,
            COMP_VERTICAL = 0x02,
            COMP_LEFTDEVIATION = 0x04,
            COMP_RIGHTDEVIATION = 0x08,
            COMP_CENTRAL = 0x10,
            COMP_PERSPECTIVE = 0x20,
            COMP_TEXTURE = 0x40,
            COMP_COMPLEX = 0x2000
        }

        /// <summary>
        /// Color category codes 0 to 7 from the native photo record, which GetColorString turns
        /// into English names.
        /// </summary>
        private enum Color
        {
            M_CAT_RED = 0x0,
            M_CAT_YELLOW = 0x1,
            M_CAT_GREEN = 0x2,
            M_CAT_BLUE = 0x3,
            M_CAT_MAGENTA = 0x4,
            M_CAT_BLACK = 0x5,
            M_CAT_GRAY = 0x6,
            M_CAT_UNCLASSIFIED = 0x7
        }

        /// <summary>
        /// Raw text fields cut out of the native record by ParseExifInfo; they all stay strings
        /// until GetDCMPhotoInfo parses them.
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
        /// Returns the native tagged record for a path in the form built by ParsingFilePath; nError
        /// is 0 on success, and the record is parsed only in that case.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("DCMPhotoDLL.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "GetPhotoInfo")]
        public static extern string GetPhotoInfo([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string filePath, out int nError);

        /// <summary>
        /// CSPInit must run before GetPhotoInfo and CSPExit after it; GetDCMPhotoInfo pairs them
        /// with try/finally.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("DCMPhotoDLL.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "CSPInit")]
        public static extern void CSPInit();

        [System.Runtime.InteropServices.DllImport("DCMPhotoDLL.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "CSPExit")]
        public static extern void CSPExit();

        /// <summary>
        /// Thumbnail bound: an image larger than 300 pixels in either dimension is scaled down, and
        /// a smaller one keeps its own buffer.
        /// </summary>
        private const int ThumbnailHeight = 300;
        private const int ThumbnailWidth = 300;

        private string ParsingFilePath(string strFilePath)
        {
            ASCIIEncoding ascii = new ASCIIEncoding();

            string lowerDrive = strFilePath.Substring(0, 1).ToLowerInvariant();
            byte[] array = ascii.GetBytes(lowerDrive);
            int nTmp = (int)array[0];
            // Lowercase ASCII letters start at 0x61, so subtracting 0x60 maps 'a' to 1 and 'c'
            // (0x63) to 3.
            lowerDrive = (nTmp - 0x60).ToString();

            string strTmp = strFilePath.Substring(2);
            string strRet = "file://" + lowerDrive + strTmp;
            strRet = strRet.Replace("\\", "/");

            return strRet;
        }

        /// <summary>
        /// Expects the tags [mk], [md], [wt], [ht], [cl], [tp], [yt], [mt] and [dt] in that order.
        /// Each field is the text between one tag and the next, and the day runs to the end of the
        /// string. A missing tag makes IndexOf return -1 and Substring throw, and that exception
        /// leaves GetDCMPhotoInfo after CSPExit.
        /// </summary>
        private ExifInfo ParseExifInfo(string strExifInfo)
        {
            int nStart = 0;
            int nEnd = 0;

            ExifInfo exifInfor = new ExifInfo();

            nStart = strExifInfo.IndexOf("[mk]");
            nEnd = strExifInfo.IndexOf("[md]");
            // nStart + 4 skips the four-character tag itself, so "[mk]X1[md]" gives the maker
            // "X1".
            string strTmp = strExifInfo.Substring(nStart + 4, nEnd - (nStart + 4));
            exifInfor.maker = strTmp;

            nStart = nEnd;
            nEnd = strExifInfo.IndexOf("[wt]");
            strTmp = strExifInfo.Substring(nStart + 4, nEnd - (nStart + 4));
            exifInfor.makemodel = strTmp;

            nStart = nEnd;
            nEnd = strExifInfo.IndexOf("[ht]");
            strTmp = strExifInfo.Substring(nStart + 4, nEnd - (nStart + 4));
            exifInfor.width = strTmp;

            nStart = nEnd;
            nEnd = strExifInfo.IndexOf("[cl]");
            strTmp = strExifInfo.Substring(nStart + 4, nEnd - (nStart + 4));
            exifInfor.height = strTmp;

            nStart = nEnd;
            nEnd = strExifInfo.IndexOf("[tp]");
            strTmp = strExifInfo.Substring(nStart + 4, nEnd - (nStart + 4));
            exifInfor.color = strTmp;

            nStart = nEnd;
            nEnd = strExifInfo.IndexOf("[yt]");
            strTmp = strExifInfo.Substring(nStart + 4, nEnd - (nStart + 4));
            exifInfor.type = strTmp;

            nStart = nEnd;
            nEnd = strExifInfo.IndexOf("[mt]");
            strTmp = strExifInfo.Substring(nStart + 4, nEnd - (nStart + 4));
            exifInfor.year = strTmp;

            nStart = nEnd;
            nEnd = strExifInfo.IndexOf("[dt]");
            strTmp = strExifInfo.Substring(nStart + 4, nEnd - (nStart + 4));
            exifInfor.month = string.Empty;
            // Month and day are padded to two digits: "3" becomes "03" and "12" stays "12".
            // Non-numeric text makes Int32.Parse throw.
            if (Int32.Parse(strTmp) < 10)
            {
                exifInfor.month = "0";
            }
            exifInfor.month += strTmp;

            nStart = nEnd;
            nEnd = strExifInfo.Length;
            strTmp = strExifInfo.Substring(nStart + 4, nEnd - (nStart + 4));
            exifInfor.day = string.Empty;
            if (Int32.Parse(strTmp) < 10)
            {
                exifInfor.day = "0";
            }
            exifInfor.day += strTmp;

            return exifInfor;
        }

        /// <summary>
        /// Codes outside 0 to 7 give an empty string, and non-numeric text throws from Int32.Parse.
        /// </summary>
        private String GetColorString(String color)
        {
            String strColor = string.Empty;
            int tmpColor = Int32.Parse(color);

            switch (tmpColor)
            {
                case (int)Color.M_CAT_RED:
                    strColor = "Red";
                    break;
                case (int)Color.M_CAT_YELLOW:
                    strColor = "Yellow";
                    break;
                case (int)Color.M_CAT_GREEN:
                    strColor = "Green";
                    break;
                case (int)Color.M_CAT_BLUE:
                    strColor = "Blue";
                    break;
                case (int)Color.M_CAT_MAGENTA:
                    strColor = "Magenta";
                    break;
                case (int)Color.M_CAT_BLACK:
                    strColor = "Black";
                    break;
                case (int)Color.M_CAT_GRAY:
                    strColor = "Gray";
                    break;
                case (int)Color.M_CAT_UNCLASSIFIED:
                    strColor = "Unclassified";
                    break;
            }

            return strColor;
        }

        /// <summary>
        /// Only the exact single-bit values get a name; COMP_COMPLEX, combinations such as 0x03 and
        /// any other number fall to "Unclassified".
        /// </summary>
        private String GetCompositionString(String composition)
        {
            string strCompostion;
            int tmpComp = int.Parse(composition);
            switch (tmpComp)
            {
                case (int)Comp.COMP_HORIZONTAL:
                    strCompostion = "Horizontal";
                    break;
                case (int)Comp.COMP_VERTICAL:
                    strCompostion = "Vertical";
                    break;
                case (int)Comp.COMP_LEFTDEVIATION:
                    strCompostion = "Left";
                    break;
                case (int)Comp.COMP_RIGHTDEVIATION:
                    strCompostion = "Right";
                    break;
                case (int)Comp.COMP_CENTRAL:
                    strCompostion = "Center";
                    break;
                case (int)Comp.COMP_PERSPECTIVE:
                    strCompostion = "Perspective";
                    break;
                case (int)Comp.COMP_TEXTURE:
                    strCompostion = "Texture";
                    break;
                case (int)Comp.COMP_COMPLEX:
                default:
                    strCompostion = "Unclassified";
                    break;
            }

            return strCompostion;
        }

        /// <summary>
        /// Leaves imageBuffer untouched when no "Thumbnail Data" pair has a value; if several do,
        /// the last one seen wins.
        /// </summary>
        private void GetThumnailData(string filePath, ref byte[] imageBuffer)
        {
            EXIFextractor exif = new EXIFextractor(filePath, "", "");

            foreach (System.Web.UI.Pair p in exif)
            {
                if (p.First.ToString().Equals("Thumbnail Data") && p.Second != null)
                {
                    imageBuffer = (byte[])p.Second;
                }
            }
        }

        // DCMPhoto
        private bool GetDCMPhotoInfo(ref PhotoInfo photoInfo)
        {
            int nError;
            string filePath = ParsingFilePath(photoInfo.FilePath);

            // The finally block runs CSPExit even when parsing the record throws, so each CSPInit
            // is matched.
            CSPInit();
            try
            {
            string retExif = GetPhotoInfo(filePath, out nError);

            if (nError == 0)
            {
                ExifInfo exifInfo = ParseExifInfo(retExif);

                // Width, height, color and composition come from the record text; a non-numeric
                // value throws and skips the rest.
                photoInfo.Width = Int32.Parse(exifInfo.width);
                photoInfo.Height = Int32.Parse(exifInfo.height);
                photoInfo.Color = GetColorString(exifInfo.color);
                photoInfo.Composition = GetCompositionString(exifInfo.type);
                // The date is written as year-month-day only when none of the three strings equals
                // "0"; otherwise DatePictured keeps its previous value.
                if ((exifInfo.year.CompareTo("0") != 0) &&
                    (exifInfo.month.CompareTo("0") != 0) &&
                    (exifInfo.day.CompareTo("0") != 0))
                {
                    photoInfo.DatePictured = exifInfo.year + "-" + exifInfo.month + "-" + exifInfo.day;
                }

                // thumbnail image Get
                AlbumArt albumArt = new AlbumArt(photoInfo.FilePath);
                // No thumbnail is produced unless both dimensions are positive.
                if ((photoInfo.Width > 0) && (photoInfo.Height > 0))
                {
                    if ((photoInfo.Width > ThumbnailWidth) || (photoInfo.Height > ThumbnailHeight))
                    {
                        albumArt.ResizeImageBuffer(ThumbnailWidth, ThumbnailHeight, out photoInfo.Image, AlbumArt.ScalingType.ScaleDown);
                    }
                    else
                    {
                        photoInfo.Image = albumArt.ImageBuffer;
                    }
                }
                albumArt.Dispose();
            }
            }
            finally
            {
                CSPExit();
            }

            // The result reflects only the native error code; a parse exception propagates to the
            // caller instead.
            if (nError == 0)
            {
                return true;
            }

            return false;
        }

        private bool ThumbnailCallback()
        {
            return false;
        }

        private static bool GetDefaultPhotoInfo(ref PhotoInfo photoInfo)
        {
            // Returns false only when AlbumArt yields no image. After that the result is true even
            // if reading EXIF tags throws, because the catch below only logs.
            AlbumArt albumArt = new AlbumArt(photoInfo.FilePath);

            if (null == albumArt.AlbumArtImage)
            {
                return false;
            }

            //Set PhotoWith, PhotoHeigth
            photoInfo.Width = albumArt.AlbumArtImage.Width;
            photoInfo.Height = albumArt.AlbumArtImage.Height;

            // Same thumbnail rule as the native path: a 301-pixel-wide image is scaled down, while
            // a 300 by 200 image keeps AlbumArt's buffer.
            if ((photoInfo.Width > 0) && (photoInfo.Height > 0))
            {
                if ((photoInfo.Width > ThumbnailWidth) || (photoInfo.Height > ThumbnailHeight))
                {
                    albumArt.ResizeImageBuffer(ThumbnailWidth, ThumbnailHeight, out photoInfo.Image, AlbumArt.ScalingType.ScaleDown);
                }
                else
                {
                    photoInfo.Image = albumArt.ImageBuffer;
                }
            }

            albumArt.Dispose();

            try
            {
                bool bReadOnly = false;
                FileAttributes fileAttribute = File.GetAttributes(photoInfo.FilePath);
                // The OR leaves the value unchanged only when the ReadOnly bit is already set, so
                // this is a ReadOnly test.
                if ((fileAttribute | FileAttributes.ReadOnly) == fileAttribute)
                {
                    bReadOnly = true;
                    // Setting Normal clears every attribute, not just ReadOnly; the saved value is
                    // written back right after the extractor is built.
                    File.SetAttributes(photoInfo.FilePath, FileAttributes.Normal);
                }

                EXIFextractor exif = new EXIFextractor(photoInfo.FilePath, "", "");

                if (bReadOnly)
                {
                    File.SetAttributes(photoInfo.FilePath, fileAttribute);
                }

                // Each pair holds a tag name and its value. Empty values are skipped, and when a
                // name repeats the last match wins.
                foreach (System.Web.UI.Pair p in exif)
                {
                    string first = p.First.ToString();
                    string second = p.Second.ToString();

                    if (string.IsNullOrEmpty(second)) continue;

                    switch (first)
                    {
                        case "DateTimeOriginal":
                            // A value of the form "YYYY:MM:DD HH:MM:SS" splits on colons and
                            // spaces into six parts, which is what the length check requires.
                            string[] timetemp = second.Split(new char[] { ':', ' ' });

                            if (timetemp.Length > 5)
                            {
                                int year = int.Parse(timetemp[0].Trim());
                                int month = int.Parse(timetemp[1].Trim());
                                int day = int.Parse(timetemp[2].Trim());
                                int hour = int.Parse(timetemp[3].Trim());
                                int min = int.Parse(timetemp[4].Trim());
                                int sec = int.Parse(timetemp[5].Trim());

                                try
                                {
                                    var time = new DateTime(year, month, day, hour, min, sec);
                                    // DateTime.ToString uses the current culture's format, so the
                                    // stored text depends on the machine's settings.
                                    photoInfo.DatePictured = time.ToString();
                                }
                                catch (FormatException fe)
                                {
                                    System.Console.Write(fe.ToString());
                                }
                            }
                            break;

                        case "Model":
                            photoInfo.CameraModel = second;
                            break;

                        case "Orientation":
                            // Textual EXIF orientation names map to the numbers 1 to 8. The match
                            // ignores case because both sides are upper-cased, and unknown text
                            // leaves Orientation unchanged.
                            if (string.Equals(second.ToUpper(), "Top Left".ToUpper()))						{ photoInfo.Orientation = 1; }
							else if (string.Equals(second.ToUpperInvariant(), "Top Right".ToUpperInvariant())) { photoInfo.Orientation = 2; }
							else if (string.Equals(second.ToUpperInvariant(), "Bottom Right".ToUpperInvariant())) { photoInfo.Orientation = 3; }
							else if (string.Equals(second.ToUpper(), "Bottom Left".ToUpper()))						{ photoInfo.Orientation = 4; }
							else if (string.Equals(second.ToUpper(), "Left Top".ToUpper()))							{ photoInfo.Orientation = 5; }
							else if (string.Equals(second.ToUpperInvariant(), "Right Top".ToUpperInvariant()))		{ photoInfo.Orientation = 6; }
							else if (string.Equals(second.ToUpperInvariant(), "Right Bottom".ToUpperInvariant()))	{ photoInfo.Orientation = 7; }
							else if (string.Equals(second.ToUpper(), "Left Bottom".ToUpper()))						{ photoInfo.Orientation = 8; }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // A failure while reading tags is only logged, and fields set before it stay set.
                System.Console.WriteLine(e);
            }

            return true;
        }

        public string GetDatePhotoTaken(string filePath)
        {
            // Returns the first DateTimeOriginal that parses into a valid DateTime, formatted with
            // the current culture. It returns an empty string when there is none or when reading
            // fails.
            EXIFextractor exif = null;

            try
            {
                bool bReadOnly = false;
                // ReadOnly is cleared only while the extractor is built, the same way
                // GetDefaultPhotoInfo does it.
                FileAttributes fileAttribute = File.GetAttributes(filePath);
                if ((fileAttribute | FileAttributes.ReadOnly) == fileAttribute)
                {
                    bReadOnly = true;
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }

                exif = new EXIFextractor(filePath, "", "");

                if (bReadOnly)
                {
                    File.SetAttributes(filePath, fileAttribute);
                }

                foreach (System.Web.UI.Pair p in exif)
                {
                    var first = p.First.ToString();

                    switch (first)
                    {
                        case "DateTimeOriginal":
                            var second = p.Second.ToString();

                            // An empty value ends only this case, and the loop goes on to later
                            // pairs.
                            if (string.IsNullOrEmpty(second))
                                break;

                            var timetemp = second.Split(new char[] { ':', ' ' });

                            if (timetemp.Length > 5)
                            {
                                var year = int.Parse(timetemp[0].Trim());
                                var month = int.Parse(timetemp[1].Trim());
                                var day = int.Parse(timetemp[2].Trim());
                                var hour = int.Parse(timetemp[3].Trim());
                                var min = int.Parse(timetemp[4].Trim());
                                var sec = int.Parse(timetemp[5].Trim());

                                try
                                {
                                    var time = new DateTime(year, month, day, hour, min, sec);
                                    // The first valid date returns at once, so later
                                    // DateTimeOriginal pairs are never examined.
                                    return time.ToString();
                                }
                                catch (FormatException fe)
                                {
                                    System.Console.Write(fe.ToString());
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }

            return string.Empty;
        }

        public static bool GetFileInfo(ref PhotoInfo photoInfo)
        {
            // mediaType is fixed here. Masking with 0x7F000000 keeps only the bits in that range,
            // and the method goes on only when they equal MT_PHOTO.
            EMediaType mediaType = EMediaType.MT_PHOTO | EMediaType.MT_PHOTO_BMP;

            EMediaType mask = (EMediaType)0x7F000000;
            EMediaType typeChecker = (EMediaType)((uint)mediaType & (uint)mask);

            if (typeChecker != EMediaType.MT_PHOTO)
            {
                return false;
            }

            // check photo file if it is valid

            try
            {
                System.Drawing.Bitmap photo;

                // WBMP files are detected and loaded through WBMPBitmap; any other file goes to
                // the System.Drawing.Bitmap constructor, which throws on files it cannot decode.
                if (WBMPBitmap.IsWBMP(photoInfo.FilePath))
                {
                    photo = WBMPBitmap.Load(photoInfo.FilePath);
                }
                else
                {
                    photo = new System.Drawing.Bitmap(photoInfo.FilePath);
                }

                // A decoded image with no pixels counts as invalid; the bitmap serves only this
                // check and is disposed before the method moves on.
                if ((photo.Height <= 0) || (photo.Width <= 0))
                {
                    photo.Dispose();
                    return false;
                }

                photo.Dispose();
            }
            catch (Exception e)
            {
                System.Console.Write(e.ToString());
                return false;
            }

            // Dimensions, thumbnail and tags come from GetDefaultPhotoInfo, which opens the file
            // again through AlbumArt.
            return GetDefaultPhotoInfo(ref photoInfo);
        }

        public static bool GetMinimalFileInfo(ref PhotoInfo photoInfo)
        {
            // Same type check and decode test as GetFileInfo, but only Width and Height are
            // filled; no thumbnail or EXIF read happens.
            EMediaType mediaType = EMediaType.MT_PHOTO | EMediaType.MT_PHOTO_BMP;

            EMediaType mask = (EMediaType)0x7F000000;
            EMediaType typeChecker = (EMediaType)((uint)mediaType & (uint)mask);

            if (typeChecker != EMediaType.MT_PHOTO)
            {
                return false;
            }

            // check photo file if it is valid
            try
            {
                System.Drawing.Bitmap photo;
                if (WBMPBitmap.IsWBMP(photoInfo.FilePath))
                {
                    photo = WBMPBitmap.Load(photoInfo.FilePath);
                }
                else
                {
                    photo = new System.Drawing.Bitmap(photoInfo.FilePath);
                }

                if ((photo.Height <= 0) || (photo.Width <= 0))
                {
                    photo.Dispose();
                    return false;
                }

                photoInfo.Width = photo.Width;
                photoInfo.Height = photo.Height;

                photo.Dispose();
            }
            catch (Exception e)
            {
                System.Console.Write(e.ToString());
                return false;
            }

            return true;
        }

        public string GetExifData(string filePath)
        {
            // Builds one text block with a "Label : value" line per field. Absent tags leave their
            // value empty, and on an exception the text built so far is returned.
            string exifString = string.Empty;

            try
            {
                bool bReadOnly = false;
                FileAttributes fileAttribute = File.GetAttributes(filePath);
                if ((fileAttribute | FileAttributes.ReadOnly) == fileAttribute)
                {
                    bReadOnly = true;
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }

                EXIFextractor exif = new EXIFextractor(filePath, "", "");

                if (bReadOnly)
                {
                    File.SetAttributes(filePath, fileAttribute);
                }

                exifString += "File Name : " + Path.GetFileName(filePath) + "\n";
                exifString += "File Path : " + filePath + "\n";

                string timeOriginal = string.Empty;
                string pixelXDimension = string.Empty;
                string pixelYDimension = string.Empty;
                string cameraMaker = string.Empty;
                string cameraModel = string.Empty;
                string exposureTime = string.Empty;
                string aperture = string.Empty;
                string focalLength = string.Empty;
                string isoSpeed = string.Empty;
                string whiteBalance = string.Empty;
                string flash = string.Empty;
                string meteringMode = string.Empty;
                string orientation = string.Empty;

                // Only these tag names are kept, and when a name repeats the last value wins.
                foreach (System.Web.UI.Pair p in exif)
                {
                    string first = p.First.ToString();

                    switch (first)
                    {
                        case "DateTimeOriginal":
                            timeOriginal = p.Second.ToString();
                            break;
                        case "PixelYDimension":
                            pixelYDimension = p.Second.ToString();
                            break;
                        case "PixelXDimension":
                            pixelXDimension = p.Second.ToString();
                            break;
                        case "Metering Mode":
                            meteringMode = p.Second.ToString();
                            break;
                        case "Maker":
                            cameraMaker = p.Second.ToString();
                            break;
                        case "Model":
                            cameraModel = p.Second.ToString();
                            break;
                        case "Flash":
                            flash = p.Second.ToString();
                            break;
                        case "FocalLength":
                            focalLength = p.Second.ToString();
                            break;
                        case "Exposure Time":
                            exposureTime = p.Second.ToString();
                            break;
                        case "White Balance":
                            whiteBalance = p.Second.ToString();
                            break;
                        case "Aperture":
                            aperture = p.Second.ToString();
                            break;
                        case "ISO Speed":
                            isoSpeed = p.Second.ToString();
                            break;
                        case "Orientation":
                            orientation = p.Second.ToString();
                            break;
                        default:
                            break;
                    }
                }

                FileInfo info = new FileInfo(filePath);
                // The size is converted with GetFileSizeToString in megabytes, and "MB" is
                // appended to that text.
                UInt64 sizeInBytes = Convert.ToUInt64(info.Length); ;
                MediaFileInfo fileInfo = new MediaFileInfo();
                string strLength = fileInfo.GetFileSizeToString(sizeInBytes, "MB") + "MB";

                exifString += "Size : " + strLength + "\n";

                // The date line ends with a blank line that separates the file details from the
                // camera details.
                exifString += "Date : " + timeOriginal + "\n\n";
                exifString += "Resolution : " + pixelXDimension + " X " + pixelYDimension + "\n";
                exifString += "Camera Maker : " + cameraMaker + "\n";
                exifString += "Camera Model : " + cameraModel + "\n";
                exifString += "Flash : " + flash + "\n";
                exifString += "Focal Length : " + focalLength + "\n";
                exifString += "Exposure Time : " + exposureTime + "\n";
                exifString += "Aperture : " + aperture + "\n";
                exifString += "ISO : " + isoSpeed + "\n";
                exifString += "White Balance : " + whiteBalance + "\n";
                exifString += "Metering Mode : " + meteringMode + "\n";
                exifString += "Orientation : " + orientation + "\n";
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }

            return exifString;
        }

        public bool GetExifDataEx(string filePath)
        {
            // Both properties are reset first, so after a false return they hold either nothing or
            // the part built before an exception.
            ExifString = string.Empty;
            LocationString = string.Empty;

            try
            {
                bool bReadOnly = false;
                FileAttributes fileAttribute = File.GetAttributes(filePath);
                if ((fileAttribute | FileAttributes.ReadOnly) == fileAttribute)
                {
                    bReadOnly = true;
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }

                EXIFextractor exif = new EXIFextractor(filePath, "", "");

				// A file with no tags returns false after its attributes are restored, whereas
				// GetExifData still builds a block.
				if ((null == exif) || (exif.Count == 0))
				{
					if (bReadOnly)
					{
						File.SetAttributes(filePath, fileAttribute);
					}
					return false;
				}

                if (bReadOnly)
                {
                    File.SetAttributes(filePath, fileAttribute);
                }

                ExifString += "File Name : " + Path.GetFileName(filePath) + "\n";
                ExifString += "File Path : " + filePath + "\n";

                string timeOriginal = string.Empty;
                string pixelXDimension = string.Empty;
                string pixelYDimension = string.Empty;
                string cameraMaker = string.Empty;
                string cameraModel = string.Empty;
                string exposureTime = string.Empty;
                string aperture = string.Empty;
                string focalLength = string.Empty;
                string isoSpeed = string.Empty;
                string whiteBalance = string.Empty;
                string flash = string.Empty;
                string meteringMode = string.Empty;
                string orientation = string.Empty;

				// GPS values are collected alongside the camera fields but reported separately in
				// LocationString.
				string gpsverion = string.Empty;
				string gpslatitude = string.Empty;
				string gpslatituderef = string.Empty;
				string gpslongitude = string.Empty;
				string gpslongituderef = string.Empty;
				string gpsaltitude = string.Empty;
				string gpsaltituderef = string.Empty;
				string gpsmapdatum = string.Empty;

                foreach (System.Web.UI.Pair p in exif)
                {
                    string first = p.First.ToString();

                    switch (first)
                    {
                        case "DateTimeOriginal":
                            timeOriginal = p.Second.ToString();
                            break;
                        case "PixelYDimension":
                            pixelYDimension = p.Second.ToString();
                            break;
                        case "PixelXDimension":
                            pixelXDimension = p.Second.ToString();
                            break;
                        case "Metering Mode":
                            meteringMode = p.Second.ToString();
                            break;
                        case "Maker":
                            cameraMaker = p.Second.ToString();
                            break;
                        case "Model":
                            cameraModel = p.Second.ToString();
                            break;
                        case "Flash":
                            flash = p.Second.ToString();
                            break;
                        case "FocalLength":
                            focalLength = p.Second.ToString();
                            break;
                        case "Exposure Time":
                            exposureTime = p.Second.ToString();
                            break;
                        case "White Balance":
                            whiteBalance = p.Second.ToString();
                            break;
                        case "Aperture":
                            aperture = p.Second.ToString();
                            break;
                        case "ISO Speed":
                            isoSpeed = p.Second.ToString();
                            break;
                        case "Orientation":
                            orientation = p.Second.ToString();
                            break;
						// GPS
						case "Gps Ver":
							gpsverion = p.Second.ToString();
							break;
						case "Gps LatitudeRef":
							gpslatituderef = p.Second.ToString();
							break;
						case "Gps Latitude":
							gpslatitude = p.Second.ToString();
							break;
						case "Gps LongitudeRef":
							gpslongituderef = p.Second.ToString();
							break;
						case "Gps Longitude":
							gpslongitude = p.Second.ToString();
							break;
						case "Gps AltitudeRef":
							gpsaltituderef = p.Second.ToString();
							break;
						case "Gps Altitude":
							gpsaltitude = p.Second.ToString();
							break;
						case "Gps MapDatum":
							gpsmapdatum = p.Second.ToString();
							break;
                        default:
                            break;
                    }
                }

                FileInfo info = new FileInfo(filePath);
                UInt64 sizeInBytes = Convert.ToUInt64(info.Length); ;
                MediaFileInfo fileInfo = new MediaFileInfo();
                // Unlike GetExifData, the size text comes entirely from FileSizeParser, with no
                // unit appended here.
                string strLength = fileInfo.FileSizeParser((float)sizeInBytes);

                ExifString += "Size : " + strLength + "\n";

                ExifString += "Date : " + timeOriginal + "\n\n";
                ExifString += "Resolution : " + pixelXDimension + " X " + pixelYDimension + "\n";
                ExifString += "Camera Maker : " + cameraMaker + "\n";
                ExifString += "Camera Model : " + cameraModel + "\n";
                ExifString += "Flash : " + flash + "\n";
                ExifString += "Focal Length : " + focalLength + "\n";
                ExifString += "Exposure Time : " + exposureTime + "\n";
                ExifString += "Aperture : " + aperture + "\n";
                ExifString += "ISO : " + isoSpeed + "\n";
                ExifString += "White Balance : " + whiteBalance + "\n";
                ExifString += "Metering Mode : " + meteringMode + "\n";
                ExifString += "Orientation : " + orientation + "\n";

				// The location block is written only when a GPS version tag was found. The
				// latitude and longitude lines put the reference value before the coordinate, and
				// their labels come from the localized resources.
				if (!string.IsNullOrEmpty(gpsverion))
				{
					LocationString += Res.MNU_LocationName + " " + gpsmapdatum + "\n";
					LocationString += Res.MNU_Latitude + " " + gpslatituderef + " " + gpslatitude + "\n";
					LocationString += Res.MNU_Longitude + " " + gpslongituderef + " " + gpslongitude + "\n";
					LocationString += Res.MNU_GPSTagVersion + ": " + gpsverion + "\n";
				}
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                return false;
            }

            return true;
        }
		
		/// <summary>
		/// Filled by GetExifDataEx: ExifString holds the camera summary, and LocationString holds
		/// the GPS lines, which stay empty when the image has no GPS version tag.
		/// </summary>
		public String ExifString { get; set; }
		public string LocationString { get; set; }
    }
}
