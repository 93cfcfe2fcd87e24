using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TransitionPreview
{
    /// <summary>
    /// Base of the effects that also change the pixels of an image before drawing it:
    /// brightness, random jitter and mirroring, each applied to the bitmap in place.
    /// </summary>
    public class TransImgEffector : TransImg
    {
        private static Random m_Random = new Random();

        public TransImgEffector(Point _ptCanvasSize) : base(_ptCanvasSize) { }

        /// <summary>
        /// Adds nBrightness (-255 to 255) to each colour channel, clamped to 0..255.
        /// </summary>
        protected bool Brightness(Bitmap b, int nBrightness)
        {
            BitmapData data;
            int nBpp;
            byte[] pix = LockPixels(b, out data, out nBpp);

            for (int y = 0; y < b.Height; ++y)
            {
                for (int x = 0; x < b.Width; ++x)
                {
                    int i = y * data.Stride + x * nBpp;
                    for (int c = 0; c < 3; ++c)
                    {
                        pix[i + c] = (byte)Math.Max(0, Math.Min(255, pix[i + c] + nBrightness));
                    }
                }
            }

            UnlockPixels(b, data, pix);
            return true;
        }

        /// <summary>
        /// Replaces each pixel by one taken at random from at most nDegree pixels away.
        /// </summary>
        protected bool RandomJitter(Bitmap b, int nDegree)
        {
            BitmapData data;
            int nBpp;
            byte[] pix = LockPixels(b, out data, out nBpp);
            byte[] src = (byte[])pix.Clone();

            for (int y = 0; y < b.Height; ++y)
            {
                for (int x = 0; x < b.Width; ++x)
                {
                    int nX = Math.Max(0, Math.Min(b.Width - 1, x + m_Random.Next(-nDegree, nDegree + 1)));
                    int nY = Math.Max(0, Math.Min(b.Height - 1, y + m_Random.Next(-nDegree, nDegree + 1)));
                    Array.Copy(src, nY * data.Stride + nX * nBpp, pix, y * data.Stride + x * nBpp, nBpp);
                }
            }

            UnlockPixels(b, data, pix);
            return true;
        }

        /// <summary>
        /// Mirrors the image left to right (bHorizontal) and/or top to bottom (bVertical).
        /// </summary>
        protected bool Flip(Bitmap b, bool bHorizontal, bool bVertical)
        {
            if (bHorizontal && bVertical)
                b.RotateFlip(RotateFlipType.RotateNoneFlipXY);
            else if (bHorizontal)
                b.RotateFlip(RotateFlipType.RotateNoneFlipX);
            else if (bVertical)
                b.RotateFlip(RotateFlipType.RotateNoneFlipY);
            return true;
        }

        private static byte[] LockPixels(Bitmap b, out BitmapData data, out int nBpp)
        {
            data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, b.PixelFormat);
            nBpp = Image.GetPixelFormatSize(b.PixelFormat) / 8;
            byte[] pix = new byte[data.Stride * b.Height];
            Marshal.Copy(data.Scan0, pix, 0, pix.Length);
            return pix;
        }

        private static void UnlockPixels(Bitmap b, BitmapData data, byte[] pix)
        {
            Marshal.Copy(pix, 0, data.Scan0, pix.Length);
            b.UnlockBits(data);
        }
    }
}
