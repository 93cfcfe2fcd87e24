/*
 * Declares how a caller gets a media player control for a file path and the list of playback
 * strategies.
 */
using System.Collections.Generic;
using Kies.Interface.Multimedia.MediaPlay;


namespace Kies.Common.MediaPlay
{
    internal interface IMediaPlayerController
    {
        IMediaPlayControl GetMediaPlayer(string path);
        List<IMediaPlayStrategy> Players { get;}
    }
}
