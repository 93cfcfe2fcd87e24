/*
 * Exposes the default thumbnail size of 200 by 200 as a read-only value; Size is a struct, so each
 * caller gets its own copy.
 */
using System.Windows;
using System.Windows.Threading;

namespace Kies.Interface.Multimedia.Imaging
{
	public static class ImagingProperties
	{
        private static Size _KiesDefaultThumbnailSize = new Size(200, 200);
        
        public static Size KiesDefaultThumbnailSize
        {
            get
            {
                return _KiesDefaultThumbnailSize;
            }
        }
	}
}
