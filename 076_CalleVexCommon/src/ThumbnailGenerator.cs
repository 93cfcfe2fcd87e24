/*
 * Makes a WPF BitmapSource thumbnail for a file through the Windows Shell. The path becomes a
 * shell item, and its image factory renders an HBITMAP that fits within 256 by 256 pixels. That
 * bitmap is converted for WPF and then freed. SIZE keeps the native two-int layout that GetImage
 * expects.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Common
{
    [StructLayout(LayoutKind.Sequential)]
    public struct SIZE
    {
        public SIZE(int cx, int cy)
        {
            this.cx = cx;
            this.cy = cy;
        }
        public int cx;
        public int cy;
    }

    public static class ThumbnailGenerator
    {
        public static System.Windows.Media.Imaging.BitmapSource GenerateThumbnail(string filename)
        {
            IShellItem psi = null;
            IntPtr ptrHBitmap = IntPtr.Zero;

            Guid shellItem2 = new Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe");

            // psi comes back as the interface named by the id in shellItem2; the next line casts
            // it to IShellItemImageFactory. RESIZETOFIT shrinks the image to fit 256 by 256 and
            // keeps its aspect ratio.
            UnsafeNativeMethods.SHCreateItemFromParsingName(filename, IntPtr.Zero, shellItem2, out psi);

            ((IShellItemImageFactory)psi).GetImage(new SIZE(256,256), SIIGBF.SIIGBF_RESIZETOFIT, out ptrHBitmap);

            // Convert the HBitmap to a "System.Windows.Media.ImageSource for WPF display."
            System.Windows.Media.Imaging.BitmapSource bs = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ptrHBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // Call Marshal.ReleaseComObject on the returned value to
            // avoid memory leak.
            Marshal.ReleaseComObject(psi);

            // This runs only after the conversion above has read the bitmap, because the GDI
            // handle must be freed by the caller.
            ShellThumbnail.DeleteObject(ptrHBitmap);

            return bs;
        }
    }

}
