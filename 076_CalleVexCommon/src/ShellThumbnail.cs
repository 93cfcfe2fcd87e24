using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace CalleVex.Common
{
    /// <summary>
    /// The thumbnail that the Windows shell shows for a file, as a GDI+ bitmap.
    /// </summary>
    public class ShellThumbnail : IDisposable
    {
        /// <summary>
        /// Nothing to release: each GetThumbnail call frees its own shell item and bitmap handle.
        /// </summary>
        public void Dispose()
        {
        }

        [DllImport("gdi32.dll")]
        internal static extern bool DeleteObject(IntPtr hObject);

        public Bitmap GetThumbnail(string filePath)
        {
            IShellItem psi = null;
            IntPtr ptrHBitmap = IntPtr.Zero;
            Guid shellItem2 = new Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe");

            UnsafeNativeMethods.SHCreateItemFromParsingName(filePath, IntPtr.Zero, shellItem2, out psi);
            try
            {
                ((IShellItemImageFactory)psi).GetImage(new SIZE(256, 256), SIIGBF.SIIGBF_RESIZETOFIT, out ptrHBitmap);
                return Image.FromHbitmap(ptrHBitmap);
            }
            finally
            {
                if (ptrHBitmap != IntPtr.Zero)
                    DeleteObject(ptrHBitmap);
                Marshal.ReleaseComObject(psi);
            }
        }
    }
}
