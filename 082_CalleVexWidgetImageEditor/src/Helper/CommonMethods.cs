/*
 * Static helpers for fitting images into a box and for converting between GDI+ bitmaps and WPF
 * bitmap sources. GetImageDrawRect computes a centered rectangle that keeps the image's aspect
 * ratio. The MakeCopyBitmap overloads redraw a bitmap into a new one of a chosen size or pixel
 * format. The WPF-to-GDI+ conversions copy pixels into a pinned byte array, then hand it to
 * CopyFromPixels, which copies them into a bitmap that owns its memory. Every returned bitmap is
 * new and belongs to the caller.
 */
using System;
using CalleVex.Widget.ImageEditor.CustomControl;
using System.Windows;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using CalleVex.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Media;

namespace CalleVex.Widget.ImageEditor.Helper
{
    /// <summary>
    /// Image Editor Helper 공통 메소드
    /// </summary>
    internal class CommonMethods
    {
        /// <summary>
        /// Fits ImageSize inside newImageRect's width and height without enlarging it, keeps its
        /// aspect ratio, and centers it; the incoming X and Y are ignored. Example: 800x600 into
        /// 400x400 gives width 400 and height 400*600/800 = 300, at offset (0, 50). Integer
        /// division truncates each derived side.
        /// </summary>
        public static void GetImageDrawRect(System.Windows.Size ImageSize, ref Rectangle newImageRect)
        {
            int newwid = newImageRect.Width;
            int newheight = newImageRect.Height;

            var width = (double)ImageSize.Width;
            var height = (double)ImageSize.Height;

            var da = (int)width;
            var db = (int)height;

            int newimagwid = 0;
            int newimagheight = 0;

            // Landscape or square image: start from the width, then shrink again if the derived
            // height overflows the box.
            if (width >= height)
            {
                if (width >= newwid)
                {
                    newimagwid = newwid;
                    newimagheight = newimagwid * db / da;
                }
                else
                {
                    newimagwid = (int)width;
                    newimagheight = newimagwid * db / da;
                }

                if (newimagheight > newheight)
                {
                    newimagheight = newheight;
                    newimagwid = newimagheight * da / db;
                }
            }

            // Portrait image: the same steps, starting from the height. For example, 300x600 into
            // 400x400 gives height 400 and width 200, at offset (100, 0).
            if (db > da)
            {
                if (height >= newheight)
                {
                    newimagheight = newheight;
                    newimagwid = newimagheight * da / db;

                    if (newimagwid >= newwid)
                    {
                        newimagwid = newwid;
                        newimagheight = newimagwid * db / da;
                    }
                }
                else
                {
                    newimagheight = (int)height;
                    newimagwid = newimagheight * da / db;

                    if (newimagwid > newwid)
                    {
                        newimagwid = newwid;
                        newimagheight = newimagwid * db / da;
                    }
                }
            }

            int startx = (newwid - newimagwid) / 2;
            int starty = (newheight - newimagheight) / 2;

            newImageRect = new Rectangle(startx, starty, newimagwid, newimagheight);
        }

        /// <summary>
        /// Redraws originBit into a new 24-bit bitmap of newwid x newheight. When the resize combo
        /// holds a preset size (not USER or FREE), the canvas computes a sub-rectangle to draw
        /// into. Otherwise the image is stretched to fill the whole bitmap.
        /// </summary>
        public static Bitmap MakeCopyBitmap(ImageBase MainUI, Bitmap originBit, int newwid, int newheight)
        {
            Bitmap resizedBit = new Bitmap(newwid, newheight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics resizedGraphics = System.Drawing.Graphics.FromImage(resizedBit);
            Rectangle resizedRect = new Rectangle(0, 0, newwid, newheight);

            ComboBoxItemData item = MainUI.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            if (item != null && item.itemType != SIZETYPE.USER && item.itemType != SIZETYPE.FREE)
            {
                MainUI.ImageCanvas.GetImageDrawRectFull(new System.Windows.Size(originBit.Width, originBit.Height), ref resizedRect);
            }
            
            resizedGraphics.DrawImage(originBit, resizedRect, new Rectangle(0, 0, originBit.Width, originBit.Height), System.Drawing.GraphicsUnit.Pixel);
            resizedGraphics.Dispose();
            item = null;

            return resizedBit;
        }

        public static Bitmap MakeCopyBitmap(Bitmap originBit)
        {
            Bitmap resizedBit = new Bitmap(originBit.Width, originBit.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics resizedGraphics = System.Drawing.Graphics.FromImage(resizedBit);

            resizedGraphics.DrawImage(originBit, new Rectangle(0, 0, originBit.Width, originBit.Height));
            resizedGraphics.Dispose();
            resizedGraphics = null;

            return resizedBit;
        }

        /// <summary>
        /// Graphics.FromImage throws for indexed pixel formats, so pft must be a non-indexed
        /// format.
        /// </summary>
        public static Bitmap MakeCopyBitmap(Bitmap originBit, System.Drawing.Imaging.PixelFormat pft)
        {
            Bitmap resizedBit = new Bitmap(originBit.Width, originBit.Height, pft);
            Graphics resizedGraphics = System.Drawing.Graphics.FromImage(resizedBit);

            resizedGraphics.DrawImage(originBit, new Rectangle(0, 0, originBit.Width, originBit.Height));
            resizedGraphics.Dispose();
            resizedGraphics = null;

            return resizedBit;
        }

        /// <summary>
        /// GetHbitmap creates a GDI bitmap handle that the garbage collector does not track, so the
        /// handle is released once the WPF source has been built from it.
        /// </summary>
        public static BitmapSource BitmapToBitmapSource(Bitmap bitmap)
        {
            IntPtr hBitmap = bitmap.GetHbitmap();            
            BitmapSource src = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            ShellUtilities.DeleteObject(hBitmap);
            return src;
        }

        internal static Bitmap CopyFromPixels(int width, int height, int stride, IntPtr scan0)
        {
            // The wrapped bitmap reads the caller's buffer in place. Drawing it into a separate
            // bitmap with SourceCopy copies the premultiplied pixels without blending, so the
            // result stays valid after the buffer is unpinned.
            using (Bitmap wrapped = new Bitmap(width, height, stride, System.Drawing.Imaging.PixelFormat.Format32bppPArgb, scan0))
            {
                Bitmap copy = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                using (Graphics g = Graphics.FromImage(copy))
                {
                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    g.DrawImage(wrapped, new Rectangle(0, 0, width, height));
                }
                return copy;
            }
        }

        public static Bitmap BitmapSourceToBitmap(BitmapSource bmp)
        {
            BitmapSource encoderSource = new TransformedBitmap(bmp, new ScaleTransform(1, 1));
            int width = encoderSource.PixelWidth;
            int height = encoderSource.PixelHeight;
            // Bytes per pixel are rounded up from bits; for a 32-bit format and width 100, the
            // stride is 4 * 100 = 400.
            int stride = width * ((bmp.Format.BitsPerPixel + 7) / 8);
            byte[] pixels = new byte[height * stride];
            bmp.CopyPixels(pixels, stride, 0);

            Bitmap img = null;

            unsafe
            {
                fixed (byte* ptr = pixels) // pin the byte[] and get a pointer to it
                {
                    IntPtr intPtr = new IntPtr(ptr);
                    // The copy finishes inside the fixed block, before the array can move again.
                    img = CopyFromPixels(width, height, stride, intPtr);
                }
            }

            return img;
        }

        public static Bitmap RenderTargetBitmapToBitmap(RenderTargetBitmap bmp)
        {
            // Width and Height are device-independent sizes cast to int; they equal the pixel size
            // only when the target was rendered at 96 DPI.
            int stride = (int)((bmp.Width * ((bmp.Format.BitsPerPixel + 7) / 8)));
            byte[] pixels = new byte[(int)bmp.Height * stride];

            bmp.CopyPixels(pixels, stride, 0);

            Bitmap img = null;

            unsafe
            {
                fixed (byte* ptr = pixels) // pin the byte[] and get a pointer to it
                {
                    IntPtr intPtr = new IntPtr(ptr);
                    img = CopyFromPixels((int)bmp.Width, (int)bmp.Height, stride, intPtr);
                }
            }
           
            return img;
        }
    }    
}
