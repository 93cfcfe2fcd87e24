/*
 * Extends IMediaDB with video entries built from VideoMetadata, plus play counts, last-played
 * times and a reset of play state.
 */
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Interface.Database
{
    /// <summary>
    /// MovieDB interface for Multimedia
    /// </summary>
    public interface IVideoDB : IMediaDB
    {
        // methods
        void ResetPlayState();
        bool AddVideo(VideoMetadata videoMetadata, bool isManaged);
        bool IncreasePlayCount(string filePath);
        bool SetLastPlayedDateTime(string filePath);
    }
}
