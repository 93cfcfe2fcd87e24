using System;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;

namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// WBMP(Wireless Bitmap Format) 이미지 데이터 Struct
    /// </summary>
    public class WBMPBitmap
    {
        /// <summary>
        /// WBMP 타입
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 이미지 사이즈
        /// </summary>
        public Size Size { get; set; }
        /// <summary>
        /// 이미지 데이터
        /// </summary>
        public bool[] Bitmap { get; set; }

        /// <summary>
        /// Bitmap 파일을 WBMP 파일로 변환
        /// </summary>
        /// <param name="bitmap">변환 할 Bitamp</param>
        /// <returns>변환된 WBMP</returns>
        public static WBMPBitmap Convert(Bitmap bitmap)
        {
            // One entry per pixel in row-major order, so a 4x3 bitmap gives 12 entries and pixel
            // (x=1, y=2) lands at index 2*4+1 = 9.
            int i = bitmap.Height * bitmap.Width;
            bool[] bitmapData = new bool[i];

            for (int j = 0; j < bitmap.Height; j++)
                for (int k = 0; k < bitmap.Width; k++)
                {
                    Color color = bitmap.GetPixel(k, j);
                    int m = j * bitmap.Width + k;
                    // Only exact opaque black maps to false; every other colour, including
                    // near-black, dark grey or transparent black, becomes true.
                    bitmapData[m] = color.ToArgb() == Color.Black.ToArgb() ? false : true;
                }

            // Type is always 0 here; the converted image keeps the source width and height
            // unchanged.
            return new WBMPBitmap
                {
                    Type = 0,
                    Size = new Size(bitmap.Width, bitmap.Height),
                    Bitmap = bitmapData
                };
        }

        /// <summary>
        /// WBMP 파일을 Bitmap 파일로 변환
        /// </summary>
        /// <param name="wbmp">변환 할 WBMP</param>
        /// <returns>변환된 Bitamp</returns>
        public static unsafe Bitmap Convert(WBMPBitmap wbmp)
        {
            Size size = wbmp.Size;
            // Each pixel takes one bit in the 1bpp indexed format, so a row of width 10 spans two
            // bytes before stride padding.
            Bitmap bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format1bppIndexed);
            BitmapData bmdata = bitmap.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            int i = 0;

            for (int j = 0; j < size.Height; j++)
                for (int k = 0; k < size.Width; k++)
                {
                    byte* line = (byte*)bmdata.Scan0.ToPointer();
                    // The byte for pixel k in row j is k/8 bytes into that row; rows are Stride
                    // bytes apart, not Width/8, because of padding.
                    int index = (j * bmdata.Stride) + (k >> 3);
                    // The leftmost pixel is the high bit: k=0 gives mask 0x80 and k=7 gives 0x01,
                    // so k=9 uses byte 1 with mask 0x40.
                    byte mask = (byte)(0x80 >> (k & 0x7));
                    // Bitmap must hold at least Width*Height entries in the same row-major order
                    // that Convert(Bitmap) writes, or this index runs past the end.
                    bool isSet = wbmp.Bitmap[i];
                    i++;

                    // Every bit is written explicitly, set or cleared, so the result does not
                    // depend on what the locked buffer held beforehand.
                    if (isSet == true)
                        line[index] |= mask;
                    else
                        line[index] &= (byte)(mask ^ 0xFF);
                }
            // The bits must be unlocked before the bitmap is returned or drawn.
            bitmap.UnlockBits(bmdata);

            return bitmap;
        }

        /// <summary>
        /// 파일에서 WBMP 파일을 Bitmap으로 변환
        /// </summary>
        /// <param name="wbmpFilePath">변환 할 WBMP 파일의 파일 경로</param>
        /// <returns>변환된 Bitamp</returns>
        public static Bitmap Load(string wbmpFilePath)
        {
            WBMPBitmapDecoder decoder = new WBMPBitmapDecoder();

            WBMPBitmap wbmp = decoder.Decode(wbmpFilePath);
            if (wbmp == null)
            {
                throw new InvalidDataException("The file is not a valid WBMP image.");
            }

            return Convert(wbmp);
        }

        /// <summary>
        /// 해당 이미지의 확장자가 WBMP 인지 확인
        /// </summary>
        /// <param name="filePath">이미지 파일 경로</param>
        /// <returns>WBMP type 여부</returns>
        public static bool IsWBMP(string filePath)
        {
            FileInfo file = new FileInfo(filePath);
            // This decides by file extension only, compared in lower case, and never looks at the
            // file contents.
            return file.Extension.ToLower().Equals(".wbmp");
        }
    }
}
