/*
 * Holds the EXIF fields of one image as text, along with a stored rotation and a rating.
 * CorrectionDegree turns the stored rotation into the opposite turn that undoes it. ToString
 * prints a fixed subset of fields, and the static ConvertCoordinate folds a three-part coordinate
 * array into one decimal value.
 */
using System;
using System.Text;
using System.Windows.Media.Imaging;

namespace Kies.Interface.Multimedia.Metadata
{
    public class ExifInfo
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Orientation { get; set; }
        /// <summary>
        /// Uses the WPF Rotation enum, so only 0, 90, 180 and 270 degree steps can be expressed.
        /// </summary>
        public Rotation RotationDegree { get; set; }

        /// <summary>
        /// Maps each rotation to the turn that undoes it: 90 gives 270, 270 gives 90, 180 stays
        /// 180, and Rotate0 or any other value gives Rotate0. For example, a stored Rotate90 plus
        /// the returned Rotate270 adds up to a full 360.
        /// </summary>
        public Rotation CorrectionDegree
        {
            get
            {
                if (RotationDegree == Rotation.Rotate90)
                {
                    return Rotation.Rotate270;
                }
                if (RotationDegree == Rotation.Rotate180)
                {
                    return Rotation.Rotate180;
                }
                if (RotationDegree == Rotation.Rotate270)
                {
                    return Rotation.Rotate90;
                }
                return Rotation.Rotate0;
            }
            private set
            {
            }
        }

        public string Software { get; set; }
        public string DateAndTime { get; set; }
        public string YCbCrPositioning { get; set; }
        public string Compression { get; set; }
        public string x_Resolution { get; set; }
        public string y_Resolution { get; set; }
        public string ResolutionUnit { get; set; }
        public string ExposureTime { get; set; }
        public string FNumber { get; set; }
        public string ExposureProgram { get; set; }
        public string ExifVersion { get; set; }
        public string DateAndTimeOriginal { get; set; }
        public string DateAndTimeDigitized { get; set; }
        public string ComponentsConfiguration { get; set; }
        public string CompressedBitsPerPixel { get; set; }
        public string ExposureBias { get; set; }
        public string MaxApertureValue { get; set; }
        public string MeteringMode { get; set; }
        public string Flash { get; set; }
        public string FocalLength { get; set; }
        public string MakerNote { get; set; }
        public string FlashPixVersion { get; set; }
        public string ColorSpace { get; set; }
        public string PixelXDimension { get; set; }
        public string PixelYDimension { get; set; }
        public string FileSource { get; set; }
        public string InteroperabilityIndex { get; set; }
        public string InteroperabilityVersion { get; set; }
        public string Author { get; set; }
        public string Comment { get; set; }
        public string Copyright { get; set; }
        public string DateTaken { get; set; }
        public string Location { get; set; }
        public string Title { get; set; }
        public string Subject { get; set; }
        public string RelatedSoundFile { get; set; }
        public string ISOSpeedRatings { get; set; }
        public string WhiteBalance { get; set; }
        public string ShutterSpeed { get; set; }
        public string ExposureMode { get; set; }
        public string ScreenCaptureType { get; set; }
        public string GPSVersionID { get; set; }
        public string GPSAltitude { get; set; }
        public string GPSLatitude { get; set; }
        public string GPSLongitude { get; set; }
        public string GPSAreaInformation { get; set; }
        public string GPSProcessingMethod { get; set; }
        public int Rating { get; set; }

        /// <summary>
        /// Writes one labelled line per field in a fixed order. A null field leaves just the label
        /// and a line break, since AppendLine(null) appends only the line terminator.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Title: ");
            builder.AppendLine(Title);
            builder.Append("Subject: ");
            builder.AppendLine(Subject);
            builder.Append("Author: ");
            builder.AppendLine(Author);
            builder.Append("Manufacturer: ");
            builder.AppendLine(Manufacturer);
            builder.Append("Copyright: ");
            builder.AppendLine(Copyright);
            builder.Append("Compression: ");
            builder.AppendLine(Compression);
            builder.Append("RelatedSoundFile: ");
            builder.AppendLine(RelatedSoundFile);
            builder.Append("DateTaken: ");
            builder.AppendLine(DateTaken);
            builder.Append("DateAndTimeOriginal: ");
            builder.AppendLine(DateAndTimeOriginal);
            builder.Append("DateAndTimeDigitized: ");
            builder.AppendLine(DateAndTimeDigitized);
            builder.Append("Model: ");
            builder.AppendLine(Model);
            builder.Append("Software: ");
            builder.AppendLine(Software);
            return builder.ToString();
        }

        /// <summary>
        /// Expects at least three elements, read as degrees, minutes and seconds, and throws
        /// IndexOutOfRangeException otherwise. A fixed offset is removed from each element, and the
        /// seconds are also divided by 100. The parts are then summed as degrees + minutes/60 +
        /// seconds/3600.
        /// </summary>
        public static double ConvertCoordinate(ulong[] coordinates)
        {
            int degrees = (int)(coordinates[0] - 4294967296ul);
            int minutes = (int)(coordinates[1] - 4294967296ul);
            double seconds = (coordinates[2] - 429496729600ul) / 100d;
            double value = degrees + minutes / 60d + seconds / 3600d;
            // Truncates downward to six decimal places instead of rounding. For degrees 37,
            // minutes 30 and seconds 36.00, the sum is 37 + 0.5 + 0.01 = 37.51, and a sum of
            // 37.5123459 would become 37.512345.
            return Math.Floor(value * 1e+06) / 1e+06;
        }
    }
}
