using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using CalleVex.Widget.ImageEditor.ImageFilters;
using ImageUtils;
using Xunit;

namespace CalleVex.Widget.ImageEditor.Tests
{
    // The editor's picture effects on 32-bit BGRA pixel buffers and, as its effect worker runs
    // them, on a Bitmap whose Tag carries the effect's value.
    public class EffectTests
    {
        private static byte[] Pixels(params byte[][] bgra)
        {
            byte[] pixels = new byte[bgra.Length * 4];
            for (int i = 0; i < bgra.Length; i++)
                bgra[i].CopyTo(pixels, i * 4);
            return pixels;
        }

        [Fact]
        public void ColourEffectsClampChannelsAndKeepAlpha()
        {
            byte[] pixels = Pixels(new byte[] { 10, 128, 250, 77 });
            BitmapFilter.Brightness(pixels, 20);
            Assert.Equal(new byte[] { 30, 148, 255, 77 }, pixels);

            BitmapFilter.Brightness(pixels, -40);
            Assert.Equal(new byte[] { 0, 108, 215, 77 }, pixels);

            // Grey: every channel takes the pixel's brightness.
            byte[] grey = Pixels(new byte[] { 0, 0, 255, 255 });
            BitmapFilter.Gray(grey);
            Assert.Equal(new byte[] { 76, 76, 76, 255 }, grey);
        }

        [Fact]
        public void MosaicAveragesEachCellInsideTheAreaOnly()
        {
            // 3 x 1 picture: the first two pixels form one 2-pixel cell, the third lies outside
            // the area and stays.
            byte[] pixels = Pixels(new byte[] { 0, 0, 0, 255 }, new byte[] { 100, 50, 20, 255 }, new byte[] { 9, 9, 9, 255 });
            ImgUtils.Mosaic(pixels, 3, 1, 2, new Rectangle(0, 0, 2, 1));
            Assert.Equal(Pixels(new byte[] { 50, 25, 10, 255 }, new byte[] { 50, 25, 10, 255 }, new byte[] { 9, 9, 9, 255 }), pixels);
        }

        [Fact]
        public void WorkerAppliesTheValueInTheBitmapsTag()
        {
            Bitmap bitmap = new Bitmap(2, 2, PixelFormat.Format32bppArgb);
            bitmap.SetPixel(0, 0, Color.FromArgb(255, 100, 100, 100));
            bitmap.Tag = 50;
            DoWorkEventArgs args = new DoWorkEventArgs(bitmap);

            BitmapFilter.bw_DoWork_Brightness(new BackgroundWorker(), args);

            Assert.Same(bitmap, args.Result);
            Assert.Equal(Color.FromArgb(255, 150, 150, 150).ToArgb(), ((Bitmap)args.Result).GetPixel(0, 0).ToArgb());
        }
    }
}
