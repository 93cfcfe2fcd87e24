/*
 * Declares the callback signature for sound-file updates, carrying a file name and its info text.
 */
using System.Windows;

namespace CalleVex.Widget.MessageViewer
{
    public delegate void SoundFileUpdateEventHandler(string fileName, string fileInfo);
}
