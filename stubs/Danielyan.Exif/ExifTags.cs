// Stand-in for the Danielyan.Exif tag reader, which no registry serves. Written from its callers
// in Kies.Common.Multimedia: the EXIF tags of an image file by tag name, each with its value as
// text (numbers as numbers, rationals as "n/d", text as text, other bytes as hex). A file that is
// no image has no tags.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;

namespace Danielyan.Exif
{
    public class ExifTag
    {
        public ExifTag(int id, string name, string value)
        {
            Id = id;
            Name = name;
            Value = value;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    public class ExifTags : Dictionary<string, ExifTag>
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>
        {
            { 0x0103, "Compression" }, { 0x011A, "XResolution" }, { 0x011B, "YResolution" },
            { 0x0128, "ResolutionUnit" }, { 0x0213, "YCbCrPositioning" }, { 0x829A, "ExposureTime" },
            { 0x829D, "FNumber" }, { 0x8822, "ExposureProgram" }, { 0x8827, "ISOSpeedRatings" },
            { 0x9000, "ExifVersion" }, { 0x9003, "DateTimeOriginal" }, { 0x9004, "DateTimeDigitized" },
            { 0x9101, "ComponentsConfiguration" }, { 0x9102, "CompressedBitsPerPixel" },
            { 0x9201, "ShutterSpeedValue" }, { 0x9205, "MaxApertureValue" }, { 0x9207, "MeteringMode" },
            { 0x9209, "Flash" }, { 0x920A, "FocalLength" }, { 0x927C, "MakerNote" },
            { 0xA000, "FlashPixVersion" }, { 0xA001, "ColorSpace" }, { 0xA002, "PixelXDimension" },
            { 0xA003, "PixelYDimension" }, { 0xA004, "RelatedSoundFile" }, { 0xA214, "SubjectLocation" },
            { 0xA402, "ExposureMode" }, { 0xA403, "WhiteBalance" }, { 0xA408, "ScreenCaptureType" },
            { 0x0000, "GPSVersionID" }, { 0x0002, "GPSLatitude" }, { 0x0004, "GPSLongitude" },
            { 0x0006, "GPSAltitude" }, { 0x001B, "GPSProcessingMethod" }, { 0x001C, "GPSAreaInformation" },
        };

        public ExifTags(string fileName)
        {
            try
            {
                using (Image image = Image.FromFile(fileName))
                {
                    foreach (PropertyItem item in image.PropertyItems)
                    {
                        string name;
                        if (Names.TryGetValue(item.Id, out name) && !ContainsKey(name))
                        {
                            this[name] = new ExifTag(item.Id, name, Text(item));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Not an image GDI+ reads: no tags.
            }
        }

        private static string Text(PropertyItem item)
        {
            byte[] v = item.Value ?? new byte[0];
            List<string> parts = new List<string>();
            switch (item.Type)
            {
                case 2:
                    return Encoding.ASCII.GetString(v).TrimEnd('\0', ' ');
                case 3:
                    for (int i = 0; i + 2 <= v.Length; i += 2)
                        parts.Add(BitConverter.ToUInt16(v, i).ToString());
                    break;
                case 4:
                case 9:
                    for (int i = 0; i + 4 <= v.Length; i += 4)
                        parts.Add(item.Type == 4 ? BitConverter.ToUInt32(v, i).ToString() : BitConverter.ToInt32(v, i).ToString());
                    break;
                case 5:
                case 10:
                    for (int i = 0; i + 8 <= v.Length; i += 8)
                        parts.Add(item.Type == 5
                            ? BitConverter.ToUInt32(v, i) + "/" + BitConverter.ToUInt32(v, i + 4)
                            : BitConverter.ToInt32(v, i) + "/" + BitConverter.ToInt32(v, i + 4));
                    break;
                default:
                    return BitConverter.ToString(v);
            }
            return string.Join(" ", parts.ToArray());
        }
    }
}
