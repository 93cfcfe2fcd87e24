/*
 * Declares the callback signature for video-file updates, carrying a file name and its info text.
 */
using System.Windows;

namespace CalleVex.Widget.MessageViewer
{
    public delegate void VideoFileUpdateEventHandler(string fileName, string fileInfo);
}
