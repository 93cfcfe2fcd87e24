/*
 * Bundles an image's WPF bitmap metadata, thumbnail and colour contexts as settable properties,
 * with no logic of its own.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.PhotoManager.Util
{
    public class ImageMetaInfo
    {
        public BitmapMetadata Metadata { get; set; }
        public BitmapSource Thumbnail { get; set; }
        public ReadOnlyCollection<ColorContext> ColorContexts { get; set; } 
    }
}
