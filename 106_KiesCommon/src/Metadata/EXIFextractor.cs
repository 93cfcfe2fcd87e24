using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Web.UI;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// The EXIF tags of an image file as name/value pairs, under the names PhotoFileInfo looks
    /// for. Text tags give their text, number tags their number, rational tags "n/d" (or the
    /// number when d is 1), and the thumbnail its bytes. A file that is no image gives no pairs.
    /// </summary>
    public class EXIFextractor : IEnumerable
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>
        {
            { 0x010F, "Maker" }, { 0x0110, "Model" }, { 0x0112, "Orientation" },
            { 0x829A, "Exposure Time" }, { 0x8827, "ISO Speed" }, { 0x9003, "DateTimeOriginal" },
            { 0x9202, "Aperture" }, { 0x9207, "Metering Mode" }, { 0x9209, "Flash" },
            { 0x920A, "FocalLength" }, { 0xA002, "PixelXDimension" }, { 0xA003, "PixelYDimension" },
            { 0xA403, "White Balance" }, { 0x501B, "Thumbnail Data" },
        };

        private readonly List<Pair> _pairs = new List<Pair>();

        /// <summary>
        /// sp and msp are separators of the original interface; values here are single texts.
        /// </summary>
        public EXIFextractor(string fileName, string sp, string msp)
        {
            try
            {
                using (Image image = Image.FromFile(fileName))
                {
                    foreach (PropertyItem item in image.PropertyItems)
                    {
                        string name;
                        if (Names.TryGetValue(item.Id, out name))
                        {
                            _pairs.Add(new Pair(name, Value(item)));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Not an image GDI+ reads: no tags.
            }
        }

        public int Count
        {
            get { return _pairs.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _pairs.GetEnumerator();
        }

        private static object Value(PropertyItem item)
        {
            byte[] v = item.Value ?? new byte[0];
            switch (item.Type)
            {
                case 2:
                    return Encoding.ASCII.GetString(v).TrimEnd('\0', ' ');
                case 3:
                    return v.Length >= 2 ? BitConverter.ToUInt16(v, 0).ToString() : string.Empty;
                case 4:
                    return v.Length >= 4 ? BitConverter.ToUInt32(v, 0).ToString() : string.Empty;
                case 9:
                    return v.Length >= 4 ? BitConverter.ToInt32(v, 0).ToString() : string.Empty;
                case 5:
                case 10:
                    if (v.Length < 8)
                        return string.Empty;
                    long n = item.Type == 5 ? (long)BitConverter.ToUInt32(v, 0) : BitConverter.ToInt32(v, 0);
                    long d = item.Type == 5 ? (long)BitConverter.ToUInt32(v, 4) : BitConverter.ToInt32(v, 4);
                    return d == 1 ? n.ToString() : n + "/" + d;
                default:
                    return v;
            }
        }
    }
}
