/*
 * Signature for widget download progress: the sender and its WidgetDownloadProgressEventArgs.
 */
namespace CalleVex.UI.Controls
{
    using System.Windows;

    public delegate void WidgetDownloadProgressEventHandler(object obj, WidgetDownloadProgressEventArgs args);
}
