/*
 * Tests the photo manager's TempFile and FrameGenerator. Each test works in its own temporary
 * folder. WriteBmp writes a minimal uncompressed BMP by hand. TempFile copies a photo to a working
 * path, and the copy is removed only when the TempFile has been disposed and ClearDisposedFiles
 * then runs. MakeLatticeFrame splits a canvas into equal cells and numbers them in order.
 */
using System;
using System.IO;
using System.Linq;
using Kies.Plugin.PhotoManager;
using Kies.Plugin.PhotoManager.Util;
using Xunit;

namespace Kies.Plugin.PhotoManager.Tests
{
    public class PhotoFileTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "photo-" + Guid.NewGuid().ToString("N"));

        public PhotoFileTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        // A 2 by 1 pixel 24-bit BMP: one red and one blue pixel.
        private string WriteBmp(string name)
        {
            // BMP stores pixels as BGR, so 0,0,255 is red and 255,0,0 is blue. The 6-byte row is
            // padded to 8 because rows are multiples of 4 bytes.
            byte[] pixels = { 0, 0, 255, 255, 0, 0, 0, 0 };
            // 54 bytes of headers: the 14-byte file header and the 40-byte BITMAPINFOHEADER. The
            // file is 62 bytes in all.
            byte[] file = new byte[54 + pixels.Length];
            file[0] = (byte)'B'; file[1] = (byte)'M';
            BitConverter.GetBytes(file.Length).CopyTo(file, 2);
            // Offset 10 holds where the pixel data starts, and offset 14 holds the info header
            // size.
            BitConverter.GetBytes(54).CopyTo(file, 10);
            BitConverter.GetBytes(40).CopyTo(file, 14);
            // Width 2 at offset 18 and height 1 at offset 22. A positive height means the rows run
            // bottom-up.
            BitConverter.GetBytes(2).CopyTo(file, 18);
            BitConverter.GetBytes(1).CopyTo(file, 22);
            BitConverter.GetBytes((short)1).CopyTo(file, 26);
            // Planes is 1 and the bit count is 24. The compression field and the rest stay zero,
            // so the image is uncompressed.
            BitConverter.GetBytes((short)24).CopyTo(file, 28);
            pixels.CopyTo(file, 54);
            string path = Path.Combine(_dir, name);
            File.WriteAllBytes(path, file);
            return path;
        }

        // An edit works on a copy of the photo; the copy goes once it is disposed and cleared.
        [Fact]
        public void TempFileIsACopyThatIsDeletedAfterDispose()
        {
            string photo = WriteBmp("photo.bmp");
            TempFile temp = new TempFile(photo);

            Assert.NotEqual(photo, temp.Path);
            Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(temp.Path));

            // Clearing before Dispose must leave the copy in place. Only disposed TempFiles are
            // cleared.
            TempFile.ClearDisposedFiles();
            Assert.True(File.Exists(temp.Path));

            ((IDisposable)temp).Dispose();
            TempFile.ClearDisposedFiles();
            Assert.False(File.Exists(temp.Path));
            // Removing the copy must not touch the original photo.
            Assert.True(File.Exists(photo));
        }

        [Fact]
        public void TempFileOfAMissingPhotoHasNoPath()
        {
            // A source that does not exist gives a null Path instead of an exception.
            TempFile temp = new TempFile(Path.Combine(_dir, "gone.bmp"));
            Assert.Null(temp.Path);
        }

        // The collage lattice: the grid whose cells are nearest a 0.85 side ratio, filling the canvas.
        [Fact]
        public void LatticeFillsTheCanvasWithCellsNearestTheTargetRatio()
        {
            FrameGenerator generator = new FrameGenerator { ActualWidth = 400, ActualHeight = 300 };

            // Five photos give six cells. The lattice may hold more cells than photos when that
            // brings the cells nearer the target ratio.
            var frames = generator.MakeLatticeFrame(5);

            // 2 rows of 3: 133 by 150 cells beat 1x5, 3x2, 4x2 and 5x1
            Assert.Equal(6, frames.Count);
            Assert.All(frames, f => { Assert.Equal(400.0 / 3, f.Width, 6); Assert.Equal(150.0, f.Height, 6); });
            Assert.Equal(Enumerable.Range(0, 6), frames.Select(f => f.Index));
            var last = frames.Last();
            // The last cell's right and bottom edges meet the canvas edges, so the cells tile 400
            // × 300 with no gap.
            Assert.Equal(400.0, last.LeftTop.X + last.Width, 6);
            Assert.Equal(300.0, last.LeftTop.Y + last.Height, 6);
        }

        [Fact]
        public void ASquareCountGivesASquareLattice()
        {
            FrameGenerator generator = new FrameGenerator { ActualWidth = 1000, ActualHeight = 200 };

            var frames = generator.MakeLatticeFrame(9);

            Assert.Equal(9, frames.Count);
            // Nine gives 3 × 3 even on a 1000 × 200 canvas, where each cell is 333.3 × 66.7 and
            // far from the 0.85 ratio.
            Assert.All(frames, f => { Assert.Equal(1000.0 / 3, f.Width, 6); Assert.Equal(200.0 / 3, f.Height, 6); });
        }
    }
}
