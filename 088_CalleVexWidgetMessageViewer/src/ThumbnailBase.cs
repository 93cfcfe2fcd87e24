/*
 * Declares the content kinds a thumbnail can show and a delegate that reports bottom-bar clicks
 * together with their sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.MessageViewer
{
    internal enum ContentsViewType { TEXT, IMAGE, SOUND, VIDEO }

    public delegate void ThumbnailButtonDelegage(object sender, BottomBarButtonClick buttonClick);
}
