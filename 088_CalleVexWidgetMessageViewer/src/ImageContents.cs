/*
 * Declares the callback signatures for image-file update notices and for media bottom-bar button
 * clicks.
 */
using System.Windows;

namespace CalleVex.Widget.MessageViewer
{
    public delegate void ImageFileUpdateEventHandler(string fileName, string fileInfo);

    public delegate void MediaBottomButtonEventHandler(int id, bool subChecked);
}
