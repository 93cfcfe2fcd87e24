/*
 * Builds photo files byte by byte and reads them through MediaFileManager and PhotoFileInfo.
 * ExifBlock makes an APP1 segment holding a small TIFF structure, and WriteJpeg renders a plain
 * JPEG and splices that segment right after its start marker. The tests check the size, thumbnail
 * and Exif values, the Exif text report and its refusal of files without Exif, and a hand-made
 * wireless bitmap. Every file lives in a temporary folder for each test instance, which Dispose
 * deletes with all its contents.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using CalleVex.Common.Data;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using Xunit;

namespace CalleVex.Media.Tests
{
    public class PhotoMetadataTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cvmedia-" + Guid.NewGuid().ToString("N"));

        public PhotoMetadataTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        // A little-endian TIFF block: IFD0 with Model, Orientation and the Exif IFD pointer, and an
        // Exif IFD with DateTimeOriginal.
        private static byte[] ExifBlock(string model, ushort orientation, string taken)
        {
            var tiff = new List<byte>();
            Action<int> u16 = v => tiff.AddRange(BitConverter.GetBytes((ushort)v));
            Action<int> u32 = v => tiff.AddRange(BitConverter.GetBytes((uint)v));
            byte[] modelBytes = Encoding.ASCII.GetBytes(model + "\0");
            byte[] takenBytes = Encoding.ASCII.GetBytes(taken + "\0");
            // IFD0 starts right after the 8-byte TIFF header and takes 2 + 36 + 4 = 42 bytes, so
            // the Model text sits at 50. For "SGH-Test" plus its zero (9 bytes), the Exif IFD
            // starts at 59 and its date text at 59 + 18 = 77.
            int ifd0 = 8, ifd0Size = 2 + 3 * 12 + 4;
            int modelAt = ifd0 + ifd0Size;
            int exifIfd = modelAt + modelBytes.Length;
            int takenAt = exifIfd + 2 + 12 + 4;

            // Offsets count from the II byte-order mark, which is why the Exif\0\0 prefix is added
            // only after the TIFF bytes are complete.
            tiff.AddRange(new byte[] { (byte)'I', (byte)'I', 42, 0 }); u32(ifd0);
            u16(3);
            // Model is an ASCII entry (type 2) stored at an offset, because its 9 bytes do not fit
            // the 4-byte value field.
            u16(272); u16(2); u32(modelBytes.Length); u32(modelAt);
            // Orientation is a single SHORT (type 3) held in the value field itself, padded with a
            // zero SHORT to four bytes.
            u16(274); u16(3); u32(1); u16(orientation); u16(0);
            // Tag 34665 points to the Exif IFD as a LONG (type 4); the three entries follow
            // ascending tag order, as TIFF requires.
            u16(34665); u16(4); u32(1); u32(exifIfd);
            // A next-IFD offset of zero means there is no IFD1, so the block carries no embedded
            // thumbnail.
            u32(0);
            tiff.AddRange(modelBytes);
            u16(1);
            // The Exif IFD's single entry is DateTimeOriginal (36867), stored as ASCII at takenAt.
            u16(36867); u16(2); u32(takenBytes.Length); u32(takenAt);
            u32(0);
            tiff.AddRange(takenBytes);

            var app1 = new List<byte>(Encoding.ASCII.GetBytes("Exif\0\0"));
            app1.AddRange(tiff);
            // The length field counts its own two bytes but not the FF E1 marker, and it is
            // written big-endian.
            int length = app1.Count + 2;
            var segment = new List<byte> { 0xFF, 0xE1, (byte)(length >> 8), (byte)length };
            segment.AddRange(app1);
            return segment.ToArray();
        }

        private string WriteJpeg(string name, int width, int height, byte[] exif)
        {
            byte[] jpeg;
            using (var bmp = new Bitmap(width, height))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp))
                    g.Clear(Color.SteelBlue);
                bmp.Save(ms, ImageFormat.Jpeg);
                jpeg = ms.ToArray();
            }
            string path = Path.Combine(_dir, name);
            using (var fs = File.Create(path))
            {
                // The first two bytes are the SOI marker; the APP1 segment goes right after it,
                // ahead of everything the encoder wrote. With a null exif, the JPEG is written
                // unchanged.
                fs.Write(jpeg, 0, 2);
                if (exif != null)
                    fs.Write(exif, 0, exif.Length);
                fs.Write(jpeg, 2, jpeg.Length - 2);
            }
            return path;
        }

        [Fact]
        public void PhotoInfoReadsSizeThumbnailAndExifOfAJpeg()
        {
            string path = WriteJpeg("taken.jpg", 640, 480, ExifBlock("SGH-Test", 6, "2010:05:21 14:30:00"));
            var photo = new PhotoInfo(path);

            // GetPhotoInfo fills in the PhotoInfo passed by ref and answers true when it succeeds.
            Assert.True(new MediaFileManager().GetPhotoInfo(ref photo));

            Assert.Equal(EMediaType.MT_PHOTO_JPG, (EMediaType)photo.MediaType);
            Assert.Equal(640, photo.Width);
            Assert.Equal(480, photo.Height);
            Assert.Equal("SGH-Test", photo.CameraModel);
            Assert.Equal(6, photo.Orientation);
            // DatePictured is the Exif date turned into a DateTime and formatted with the current
            // culture's ToString, so the expected value is built the same way.
            Assert.Equal(new DateTime(2010, 5, 21, 14, 30, 0).ToString(), photo.DatePictured);
            // Larger than 300x300, so the thumbnail is scaled down into a new JPEG buffer.
            using (var thumb = Image.FromStream(new MemoryStream(photo.Image)))
                Assert.True(thumb.Width <= 300 && thumb.Height <= 300);
        }

        [Fact]
        public void ExifReportNamesCameraAndDateAndRefusesPicturesWithoutExif()
        {
            var manager = new MediaFileManager();
            string path = WriteJpeg("report.jpg", 32, 16, ExifBlock("SGH-Test", 1, "2011:01:02 03:04:05"));
            string exif = null, location = null;

            Assert.True(manager.GetExifData(path, ref exif, ref location));
            Assert.Contains("Camera Model : SGH-Test\n", exif);
            Assert.Contains("Date : 2011:01:02 03:04:05\n", exif);
            Assert.Contains("Orientation : Top Left\n", exif);
            // The block has no GPS tags, so location changes from null to an empty string.
            Assert.Equal(string.Empty, location);

            string plain = WriteJpeg("plain.jpg", 32, 16, null);
            exif = "unchanged";
            // Without an APP1 segment, GetExifData answers false and leaves exif as it was.
            Assert.False(manager.GetExifData(plain, ref exif, ref location));
            Assert.Equal("unchanged", exif);
            Assert.Equal(string.Empty, new PhotoFileInfo().GetDatePhotoTaken(plain));

            // This path has an .mp3 extension and names no photo, and GetPhotoInfo answers false.
            var notPhoto = new PhotoInfo(Path.ChangeExtension(plain, ".mp3"));
            Assert.False(manager.GetPhotoInfo(ref notPhoto));
        }

        [Fact]
        public void WirelessBitmapIsDecodedByHand()
        {
            // Type 0, fixed header 0, width 130 (two-byte multi-byte integer 0x81 0x02), height 2;
            // each row is 17 bytes. Row 0: the first 8 pixels set (white), row 1: none (black).
            var wbmp = new List<byte> { 0, 0, 0x81, 0x02, 2, 0xFF };
            // A width of 130 needs ceil(130 / 8) = 17 bytes per row. Row 0 is 0xFF plus 16 zero
            // bytes and row 1 is 17 zero bytes, so the file is 5 + 17 + 17 = 39 bytes.
            wbmp.AddRange(new byte[16]);
            wbmp.AddRange(new byte[17]);
            string path = Path.Combine(_dir, "logo.wbmp");
            File.WriteAllBytes(path, wbmp.ToArray());
            var photo = new PhotoInfo(path);

            Assert.True(new MediaFileManager().GetPhotoInfo(ref photo));

            // The wireless bitmap is reported with the BMP media type.
            Assert.Equal(EMediaType.MT_PHOTO_BMP, (EMediaType)photo.MediaType);
            Assert.Equal(130, photo.Width);
            Assert.Equal(2, photo.Height);
            using (var thumb = new Bitmap(new MemoryStream(photo.Image)))
            {
                // Pixel 3 of row 0 lies in the 0xFF byte and reads white; pixel 60 of row 0 and
                // pixel 3 of row 1 fall in zero bytes and read black.
                Assert.True(thumb.GetPixel(3, 0).GetBrightness() > 0.8f);
                Assert.True(thumb.GetPixel(60, 0).GetBrightness() < 0.2f);
                Assert.True(thumb.GetPixel(3, 1).GetBrightness() < 0.2f);
            }
        }
    }
}
