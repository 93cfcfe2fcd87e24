using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ImageUtils
{
    /// <summary>
    /// The image editor's picture effects (blur, sharpen, oil paint, duotone, mosaic), written
    /// from the editor's calls. Each effect works on a 32-bit BGRA pixel buffer (4 bytes a pixel,
    /// rows of width * 4 bytes); the Bitmap forms copy the picture into such a buffer, run the
    /// effect and hand back a new 32-bit picture. The editor runs the slow ones on <see cref="bw"/>:
    /// the worker's argument is the Bitmap, its Tag the effect's value, and the result is the new
    /// Bitmap.
    /// </summary>
    public static class ImgUtils
    {
        public static BackgroundWorker bw = new BackgroundWorker();

        #region Bitmap forms

        public static void GaussianBlur(ref Bitmap bmp, int radius)
        {
            Apply(ref bmp, (pixels, width, height) => GaussianBlur(pixels, width, height, radius));
        }

        public static void Sharpen(ref Bitmap bmp, int strength)
        {
            Apply(ref bmp, (pixels, width, height) => Sharpen(pixels, width, height, strength));
        }

        public static void OilPaint(ref Bitmap bmp, int level)
        {
            Apply(ref bmp, (pixels, width, height) => OilPaint(pixels, width, height, level));
        }

        public static void Mosaic(ref Bitmap bmp, int cellSize, Rectangle area)
        {
            Apply(ref bmp, (pixels, width, height) => Mosaic(pixels, width, height, cellSize, area));
        }

        public static void DuoTone(ref Bitmap bmp, byte red, byte green, byte blue)
        {
            Apply(ref bmp, (pixels, width, height) => DuoTone(pixels, width, height, red, green, blue));
        }

        #endregion

        #region Worker forms

        public static void bw_DoWork_GaussianBlur(object sender, DoWorkEventArgs e)
        {
            Bitmap bmp = (Bitmap)e.Argument;
            GaussianBlur(ref bmp, Convert.ToInt32(bmp.Tag));
            Report(sender);
            e.Result = bmp;
        }

        public static void bw_DoWork_Sharpen(object sender, DoWorkEventArgs e)
        {
            Bitmap bmp = (Bitmap)e.Argument;
            Sharpen(ref bmp, Convert.ToInt32(bmp.Tag));
            Report(sender);
            e.Result = bmp;
        }

        public static void bw_DoWork_OilPaint(object sender, DoWorkEventArgs e)
        {
            Bitmap bmp = (Bitmap)e.Argument;
            OilPaint(ref bmp, Convert.ToInt32(bmp.Tag));
            Report(sender);
            e.Result = bmp;
        }

        /// <summary>
        /// The Tag is the tone colour (any value with byte R, G and B members, as the editor's
        /// colour is); any other Tag ("0") leaves the picture as it is.
        /// </summary>
        public static void bw_DoWork_DuoTone(object sender, DoWorkEventArgs e)
        {
            Bitmap bmp = (Bitmap)e.Argument;
            object tone = bmp.Tag;
            if (tone != null && tone.GetType().GetProperty("R") != null)
            {
                Type type = tone.GetType();
                DuoTone(ref bmp, (byte)type.GetProperty("R").GetValue(tone, null), (byte)type.GetProperty("G").GetValue(tone, null), (byte)type.GetProperty("B").GetValue(tone, null));
            }
            Report(sender);
            e.Result = bmp;
        }

        private static void Report(object sender)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker != null && worker.WorkerReportsProgress)
                worker.ReportProgress(100);
        }

        #endregion

        #region Pixel buffers

        /// <summary>
        /// Gaussian blur of the given radius (sigma radius / 2), run once along the rows and once
        /// along the columns; radius 0 or less leaves the pixels as they are. Alpha is kept.
        /// </summary>
        public static void GaussianBlur(byte[] pixels, int width, int height, int radius)
        {
            if (radius <= 0)
                return;
            double sigma = radius / 2.0;
            double[] kernel = new double[2 * radius + 1];
            double sum = 0;
            for (int i = -radius; i <= radius; i++)
            {
                kernel[i + radius] = Math.Exp(-(i * i) / (2 * sigma * sigma));
                sum += kernel[i + radius];
            }
            for (int i = 0; i < kernel.Length; i++)
                kernel[i] /= sum;

            byte[] temp = new byte[pixels.Length];
            Convolve1D(pixels, temp, width, height, kernel, true);
            Convolve1D(temp, pixels, width, height, kernel, false);
        }

        private static void Convolve1D(byte[] source, byte[] target, int width, int height, double[] kernel, bool alongRows)
        {
            int radius = kernel.Length / 2;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double b = 0, g = 0, r = 0;
                    for (int k = -radius; k <= radius; k++)
                    {
                        // Edge pixels repeat beyond the border.
                        int sx = alongRows ? Clamp(x + k, 0, width - 1) : x;
                        int sy = alongRows ? y : Clamp(y + k, 0, height - 1);
                        int s = (sy * width + sx) * 4;
                        double w = kernel[k + radius];
                        b += source[s] * w;
                        g += source[s + 1] * w;
                        r += source[s + 2] * w;
                    }
                    int t = (y * width + x) * 4;
                    target[t] = ToByte(b);
                    target[t + 1] = ToByte(g);
                    target[t + 2] = ToByte(r);
                    target[t + 3] = source[t + 3];
                }
            }
        }

        /// <summary>
        /// Sharpens by strength / 10 times the difference of each pixel from its four neighbours;
        /// strength 0 or less leaves the pixels as they are. Alpha is kept.
        /// </summary>
        public static void Sharpen(byte[] pixels, int width, int height, int strength)
        {
            if (strength <= 0)
                return;
            double amount = strength / 10.0;
            byte[] source = (byte[])pixels.Clone();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int p = (y * width + x) * 4;
                    int n = (Clamp(y - 1, 0, height - 1) * width + x) * 4;
                    int s = (Clamp(y + 1, 0, height - 1) * width + x) * 4;
                    int w = (y * width + Clamp(x - 1, 0, width - 1)) * 4;
                    int e = (y * width + Clamp(x + 1, 0, width - 1)) * 4;
                    for (int c = 0; c < 3; c++)
                    {
                        double edge = 4 * source[p + c] - source[n + c] - source[s + c] - source[w + c] - source[e + c];
                        pixels[p + c] = ToByte(source[p + c] + amount * edge);
                    }
                }
            }
        }

        /// <summary>
        /// Oil paint: each pixel takes the mean colour of the most frequent of 20 brightness
        /// levels within <paramref name="radius"/> pixels around it; radius 0 or less leaves the
        /// pixels as they are. Alpha is kept.
        /// </summary>
        public static void OilPaint(byte[] pixels, int width, int height, int radius)
        {
            if (radius <= 0)
                return;
            const int levels = 20;
            byte[] source = (byte[])pixels.Clone();
            int[] count = new int[levels];
            int[] sumB = new int[levels], sumG = new int[levels], sumR = new int[levels];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Array.Clear(count, 0, levels);
                    Array.Clear(sumB, 0, levels);
                    Array.Clear(sumG, 0, levels);
                    Array.Clear(sumR, 0, levels);
                    for (int sy = Math.Max(0, y - radius); sy <= Math.Min(height - 1, y + radius); sy++)
                    {
                        for (int sx = Math.Max(0, x - radius); sx <= Math.Min(width - 1, x + radius); sx++)
                        {
                            int s = (sy * width + sx) * 4;
                            int level = (source[s] + source[s + 1] + source[s + 2]) * (levels - 1) / (3 * 255);
                            count[level]++;
                            sumB[level] += source[s];
                            sumG[level] += source[s + 1];
                            sumR[level] += source[s + 2];
                        }
                    }
                    int best = 0;
                    for (int i = 1; i < levels; i++)
                    {
                        if (count[i] > count[best])
                            best = i;
                    }
                    int p = (y * width + x) * 4;
                    pixels[p] = (byte)(sumB[best] / count[best]);
                    pixels[p + 1] = (byte)(sumG[best] / count[best]);
                    pixels[p + 2] = (byte)(sumR[best] / count[best]);
                }
            }
        }

        /// <summary>
        /// Duotone: each pixel's brightness (0.299 R + 0.587 G + 0.114 B) scales the tone colour,
        /// so black stays black and white becomes the tone. Alpha is kept.
        /// </summary>
        public static void DuoTone(byte[] pixels, int width, int height, byte red, byte green, byte blue)
        {
            for (int p = 0; p + 3 < pixels.Length && p < width * height * 4; p += 4)
            {
                double brightness = (0.114 * pixels[p] + 0.587 * pixels[p + 1] + 0.299 * pixels[p + 2]) / 255.0;
                pixels[p] = ToByte(blue * brightness);
                pixels[p + 1] = ToByte(green * brightness);
                pixels[p + 2] = ToByte(red * brightness);
            }
        }

        /// <summary>
        /// Mosaic: the part of <paramref name="area"/> inside the picture is cut into squares of
        /// <paramref name="cellSize"/> pixels from its top left corner, and each square takes its
        /// mean colour; a size under 2 leaves the pixels as they are. Alpha is kept.
        /// </summary>
        public static void Mosaic(byte[] pixels, int width, int height, int cellSize, Rectangle area)
        {
            if (cellSize < 2)
                return;
            Rectangle inside = Rectangle.Intersect(area, new Rectangle(0, 0, width, height));
            for (int cy = inside.Top; cy < inside.Bottom; cy += cellSize)
            {
                for (int cx = inside.Left; cx < inside.Right; cx += cellSize)
                {
                    int right = Math.Min(cx + cellSize, inside.Right), bottom = Math.Min(cy + cellSize, inside.Bottom);
                    long b = 0, g = 0, r = 0, n = 0;
                    for (int y = cy; y < bottom; y++)
                    {
                        for (int x = cx; x < right; x++)
                        {
                            int p = (y * width + x) * 4;
                            b += pixels[p];
                            g += pixels[p + 1];
                            r += pixels[p + 2];
                            n++;
                        }
                    }
                    for (int y = cy; y < bottom; y++)
                    {
                        for (int x = cx; x < right; x++)
                        {
                            int p = (y * width + x) * 4;
                            pixels[p] = (byte)(b / n);
                            pixels[p + 1] = (byte)(g / n);
                            pixels[p + 2] = (byte)(r / n);
                        }
                    }
                }
            }
        }

        #endregion

        private static void Apply(ref Bitmap bmp, Action<byte[], int, int> effect)
        {
            int width = bmp.Width, height = bmp.Height;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(bmp, new Rectangle(0, 0, width, height));
            }
            BitmapData data = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            byte[] pixels = new byte[width * height * 4];
            // The rows are copied one by one, as the bitmap's stride may be wider than width * 4.
            for (int y = 0; y < height; y++)
                Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), pixels, y * width * 4, width * 4);
            effect(pixels, width, height);
            for (int y = 0; y < height; y++)
                Marshal.Copy(pixels, y * width * 4, IntPtr.Add(data.Scan0, y * data.Stride), width * 4);
            result.UnlockBits(data);
            result.Tag = bmp.Tag;
            bmp = result;
        }

        private static int Clamp(int value, int min, int max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        private static byte ToByte(double value)
        {
            return (byte)(value < 0 ? 0 : (value > 255 ? 255 : Math.Round(value)));
        }
    }
}
