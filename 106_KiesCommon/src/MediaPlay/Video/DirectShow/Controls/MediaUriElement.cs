using System.Windows.Controls;

namespace Kies.Common.MediaPlay.Video.DirectShow.Controls
{
    /// <summary>
    /// Stand-in for the DirectShow video renderer element that the full-screen view hosts: WPF's
    /// own media element plays the video.
    /// </summary>
    public class MediaUriElement : MediaElement
    {
    }
}
