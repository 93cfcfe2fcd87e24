using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CalleVex.Widget.ImageEditor.Helper
{
    /// <summary>
    /// The Windows calls the editor makes: a special folder's path and the release of a GDI
    /// bitmap handle.
    /// </summary>
    public static class ShellUtilities
    {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder lpszPath, int nFolder, bool fCreate);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
