/*
 * Exposes one native image-resize routine from a DLL loaded by relative path, passing paths as
 * UTF-16 and returning its Int32 result unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Common.VideoConverter
{
    public class ImageConverter
    {
        [DllImport(@"Trans Modules\TG_IMAGE.dll", CharSet = CharSet.Unicode)]
        public static extern Int32 ResizeImageFrame(string srcPath, string targetPath, byte reserved0, byte scale, Int32 width, Int32 height,
            byte quality, Int32 thumbWidth, Int32 thumbHeight, byte thumbScale, byte reserved1, byte reserved2);
    }
}
