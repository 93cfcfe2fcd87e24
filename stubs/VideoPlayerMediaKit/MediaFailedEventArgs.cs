// Stand-in for MediaFailedEventArgs of the VideoPlayerMediaKit assembly: why a media file
// failed to open or play.
using System;

namespace CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers
{
    public class MediaFailedEventArgs : EventArgs
    {
        public MediaFailedEventArgs(string message, Exception exception)
        {
            Message = message;
            Exception = exception;
        }

        public string Message { get; private set; }

        public Exception Exception { get; private set; }
    }
}
