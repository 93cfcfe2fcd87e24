using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace CalleVex.Widget.ImageEditor.ImageFilters
{
    /// <summary>
    /// The colour effects of the editor's adjust and filter tabs, written from their calls. Each
    /// effect works on a 32-bit BGRA pixel buffer (4 bytes a pixel); the Bitmap forms change the
    /// given picture in place. The editor runs them on <see cref="bw"/>: the worker's argument is
    /// a copy of the picture, its Tag the effect's value, and the result is that copy changed.
    /// </summary>
    public static class BitmapFilter
    {
        public static BackgroundWorker bw = new BackgroundWorker();

        #region Bitmap forms

        public static bool Brightness(Bitmap b, int nBrightness)
        {
            return Apply(b, pixels => Brightness(pixels, nBrightness));
        }

        public static bool Contrast(Bitmap b, int nContrast)
        {
            return Apply(b, pixels => Contrast(pixels, nContrast));
        }

        public static bool Hue(Bitmap b, int degrees)
        {
            return Apply(b, pixels => Hue(pixels, degrees));
        }

        public static bool Saturation(Bitmap b, int nSaturation)
        {
            return Apply(b, pixels => Saturation(pixels, nSaturation));
        }

        public static bool AddNoise(Bitmap b, int nNoise)
        {
            return Apply(b, pixels => AddNoise(pixels, nNoise, new Random()));
        }

        public static bool SetGraphic(Bitmap b, int nStrength)
        {
            return Apply(b, pixels => GraphicPen(pixels, b.Width, b.Height, nStrength));
        }

        /// <summary>
        /// Writes into <paramref name="target"/> the source softened by <paramref name="amount"/>
        /// (0 keeps it, 1 is the blurred picture).
        /// </summary>
        public static bool SoftFilter(Bitmap source, Bitmap target, float amount)
        {
            using (Graphics graphics = Graphics.FromImage(target))
            {
                graphics.DrawImage(source, new Rectangle(0, 0, target.Width, target.Height));
            }
            int width = target.Width, height = target.Height;
            return Apply(target, pixels => SoftFilter(pixels, width, height, amount));
        }

        #endregion

        #region Worker forms

        public static void bw_DoWork_Brightness(object sender, DoWorkEventArgs e) { Run(sender, e, b => Brightness(b, Convert.ToInt32(b.Tag))); }

        public static void bw_DoWork_Contrast(object sender, DoWorkEventArgs e) { Run(sender, e, b => Contrast(b, Convert.ToInt32(b.Tag))); }

        public static void bw_DoWork_Hue(object sender, DoWorkEventArgs e) { Run(sender, e, b => Hue(b, Convert.ToInt32(b.Tag))); }

        public static void bw_DoWork_Saturation(object sender, DoWorkEventArgs e) { Run(sender, e, b => Saturation(b, Convert.ToInt32(b.Tag))); }

        public static void bw_DoWork_Noise(object sender, DoWorkEventArgs e) { Run(sender, e, b => AddNoise(b, Convert.ToInt32(b.Tag))); }

        public static void bw_DoWork_GraphicPen(object sender, DoWorkEventArgs e) { Run(sender, e, b => SetGraphic(b, Convert.ToInt32(b.Tag))); }

        public static void bw_DoWork_Gray(object sender, DoWorkEventArgs e) { Run(sender, e, b => Apply(b, Gray)); }

        /// <summary>
        /// Exposure: the Tag is a step from -100 to 100 that scales every channel by 2 to the
        /// power step / 100.
        /// </summary>
        public static void bw_DoWork_AutoReset(object sender, DoWorkEventArgs e) { Run(sender, e, b => Apply(b, pixels => Exposure(pixels, Convert.ToInt32(b.Tag)))); }

        /// <summary>
        /// The Tag is the three weights red, green, blue; 2.00 keeps a channel.
        /// </summary>
        public static void bw_DoWork_Temperature(object sender, DoWorkEventArgs e)
        {
            Run(sender, e, b =>
            {
                double[] weights = b.Tag as double[];
                return weights == null || Apply(b, pixels => Temperature(pixels, weights));
            });
        }

        public static void bw_DoWork_SoftFilter(object sender, DoWorkEventArgs e)
        {
            Bitmap b = (Bitmap)e.Argument;
            Bitmap target = new Bitmap(b.Width, b.Height, PixelFormat.Format32bppArgb);
            SoftFilter(b, target, (float)Convert.ToDouble(b.Tag));
            target.Tag = b.Tag;
            Report(sender);
            e.Result = target;
        }

        /// <summary>
        /// The Tag is the colour to keep (any value with byte R, G and B members, as the editor's
        /// colour is); any other Tag ("0") leaves the picture as it is.
        /// </summary>
        public static void bw_DoWork_ColorAccent(object sender, DoWorkEventArgs e)
        {
            Run(sender, e, b =>
            {
                object accent = b.Tag;
                Type type = accent == null ? null : accent.GetType();
                if (type == null || type.GetProperty("R") == null)
                    return true;
                byte red = (byte)type.GetProperty("R").GetValue(accent, null);
                byte green = (byte)type.GetProperty("G").GetValue(accent, null);
                byte blue = (byte)type.GetProperty("B").GetValue(accent, null);
                return Apply(b, pixels => ColorAccent(pixels, red, green, blue));
            });
        }

        private static void Run(object sender, DoWorkEventArgs e, Func<Bitmap, bool> effect)
        {
            Bitmap b = (Bitmap)e.Argument;
            effect(b);
            Report(sender);
            e.Result = b;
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
        /// Adds <paramref name="brightness"/> (-255 to 255) to each colour channel, held to 0..255.
        /// </summary>
        public static void Brightness(byte[] pixels, int brightness)
        {
            ForEachColour(pixels, value => value + brightness);
        }

        /// <summary>
        /// Contrast from -100 to 100: each channel moves away from (or towards) the middle grey by
        /// the factor ((100 + contrast) / 100) squared.
        /// </summary>
        public static void Contrast(byte[] pixels, int contrast)
        {
            double factor = Math.Pow((100.0 + Math.Max(-100, Math.Min(100, contrast))) / 100.0, 2);
            ForEachColour(pixels, value => ((value / 255.0 - 0.5) * factor + 0.5) * 255.0);
        }

        public static void Exposure(byte[] pixels, int step)
        {
            double factor = Math.Pow(2, step / 100.0);
            ForEachColour(pixels, value => value * factor);
        }

        /// <summary>
        /// Saturation from -100 (grey) to 100 (twice as far from grey).
        /// </summary>
        public static void Saturation(byte[] pixels, int saturation)
        {
            double factor = 1 + Math.Max(-100, Math.Min(100, saturation)) / 100.0;
            for (int p = 0; p + 3 < pixels.Length; p += 4)
            {
                double grey = Luminance(pixels, p);
                for (int c = 0; c < 3; c++)
                    pixels[p + c] = ToByte(grey + (pixels[p + c] - grey) * factor);
            }
        }

        public static void Gray(byte[] pixels)
        {
            Saturation(pixels, -100);
        }

        /// <summary>
        /// Turns each pixel's hue by <paramref name="degrees"/>, keeping its lightness and
        /// saturation.
        /// </summary>
        public static void Hue(byte[] pixels, int degrees)
        {
            for (int p = 0; p + 3 < pixels.Length; p += 4)
            {
                Color colour = Color.FromArgb(pixels[p + 2], pixels[p + 1], pixels[p]);
                double hue = (colour.GetHue() + degrees) % 360;
                if (hue < 0)
                    hue += 360;
                double r, g, b;
                FromHsl(hue, colour.GetSaturation(), colour.GetBrightness(), out r, out g, out b);
                pixels[p] = ToByte(b * 255);
                pixels[p + 1] = ToByte(g * 255);
                pixels[p + 2] = ToByte(r * 255);
            }
        }

        /// <summary>
        /// Adds to each channel a random step of at most <paramref name="noise"/> either way.
        /// </summary>
        public static void AddNoise(byte[] pixels, int noise, Random random)
        {
            if (noise <= 0)
                return;
            ForEachColour(pixels, value => value + random.Next(-noise, noise + 1));
        }

        /// <summary>
        /// Graphic pen: a pencil drawing of the edges, grey on white; a larger strength draws the
        /// edges darker.
        /// </summary>
        public static void GraphicPen(byte[] pixels, int width, int height, int strength)
        {
            double[] grey = new double[width * height];
            for (int i = 0; i < grey.Length; i++)
                grey[i] = Luminance(pixels, i * 4);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double gx = grey[y * width + Math.Min(x + 1, width - 1)] - grey[y * width + Math.Max(x - 1, 0)];
                    double gy = grey[Math.Min(y + 1, height - 1) * width + x] - grey[Math.Max(y - 1, 0) * width + x];
                    byte value = ToByte(255 - Math.Sqrt(gx * gx + gy * gy) * strength / 2.0);
                    int p = (y * width + x) * 4;
                    pixels[p] = pixels[p + 1] = pixels[p + 2] = value;
                }
            }
        }

        /// <summary>
        /// Scales red, green and blue by weight / 2, so 2.00 keeps a channel.
        /// </summary>
        public static void Temperature(byte[] pixels, double[] weights)
        {
            for (int p = 0; p + 3 < pixels.Length; p += 4)
            {
                pixels[p + 2] = ToByte(pixels[p + 2] * weights[0] / 2.0);
                pixels[p + 1] = ToByte(pixels[p + 1] * weights[1] / 2.0);
                pixels[p] = ToByte(pixels[p] * weights[2] / 2.0);
            }
        }

        /// <summary>
        /// Mixes each pixel with the mean of its 5 x 5 neighbourhood by <paramref name="amount"/>.
        /// </summary>
        public static void SoftFilter(byte[] pixels, int width, int height, float amount)
        {
            byte[] source = (byte[])pixels.Clone();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int p = (y * width + x) * 4;
                    for (int c = 0; c < 3; c++)
                    {
                        int sum = 0, n = 0;
                        for (int sy = Math.Max(0, y - 2); sy <= Math.Min(height - 1, y + 2); sy++)
                        {
                            for (int sx = Math.Max(0, x - 2); sx <= Math.Min(width - 1, x + 2); sx++)
                            {
                                sum += source[(sy * width + sx) * 4 + c];
                                n++;
                            }
                        }
                        pixels[p + c] = ToByte(source[p + c] * (1 - amount) + (double)sum / n * amount);
                    }
                }
            }
        }

        /// <summary>
        /// Colour accent: pixels within 30 degrees of hue of the accent colour keep their colour,
        /// every other pixel turns grey.
        /// </summary>
        public static void ColorAccent(byte[] pixels, byte red, byte green, byte blue)
        {
            float accentHue = Color.FromArgb(red, green, blue).GetHue();
            for (int p = 0; p + 3 < pixels.Length; p += 4)
            {
                Color colour = Color.FromArgb(pixels[p + 2], pixels[p + 1], pixels[p]);
                double distance = Math.Abs(colour.GetHue() - accentHue);
                distance = Math.Min(distance, 360 - distance);
                if (distance > 30 || colour.GetSaturation() < 0.1f)
                {
                    byte grey = ToByte(Luminance(pixels, p));
                    pixels[p] = pixels[p + 1] = pixels[p + 2] = grey;
                }
            }
        }

        #endregion

        private static bool Apply(Bitmap b, Action<byte[]> effect)
        {
            int width = b.Width, height = b.Height;
            BitmapData data = b.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            try
            {
                byte[] pixels = new byte[width * height * 4];
                for (int y = 0; y < height; y++)
                    Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), pixels, y * width * 4, width * 4);
                effect(pixels);
                for (int y = 0; y < height; y++)
                    Marshal.Copy(pixels, y * width * 4, IntPtr.Add(data.Scan0, y * data.Stride), width * 4);
            }
            finally
            {
                b.UnlockBits(data);
            }
            return true;
        }

        private static void ForEachColour(byte[] pixels, Func<double, double> change)
        {
            for (int p = 0; p + 3 < pixels.Length; p += 4)
            {
                pixels[p] = ToByte(change(pixels[p]));
                pixels[p + 1] = ToByte(change(pixels[p + 1]));
                pixels[p + 2] = ToByte(change(pixels[p + 2]));
            }
        }

        private static double Luminance(byte[] pixels, int p)
        {
            return 0.114 * pixels[p] + 0.587 * pixels[p + 1] + 0.299 * pixels[p + 2];
        }

        private static void FromHsl(double hue, double saturation, double lightness, out double r, out double g, out double b)
        {
            double chroma = (1 - Math.Abs(2 * lightness - 1)) * saturation;
            double h = hue / 60.0;
            double x = chroma * (1 - Math.Abs(h % 2 - 1));
            double m = lightness - chroma / 2;
            r = g = b = 0;
            if (h < 1) { r = chroma; g = x; }
            else if (h < 2) { r = x; g = chroma; }
            else if (h < 3) { g = chroma; b = x; }
            else if (h < 4) { g = x; b = chroma; }
            else if (h < 5) { r = x; b = chroma; }
            else { r = chroma; b = x; }
            r += m;
            g += m;
            b += m;
        }

        private static byte ToByte(double value)
        {
            return (byte)(value < 0 ? 0 : (value > 255 ? 255 : Math.Round(value)));
        }
    }
}
