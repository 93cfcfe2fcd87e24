/*
 * Pairs a format name, required by the constructor, with a dragged data object and its
 * DragFileType.
 */
using System.Windows;

namespace CalleVex.UI.Common
{
    public class DraggedItem
    {
        public DraggedItem(string supportedFormat)
        {
            SupportedFormat = supportedFormat;
        }

        public string SupportedFormat { get; set; }
        public object Data { get; set; }

        public DragFileType FileType { get; set; }
    }
}
