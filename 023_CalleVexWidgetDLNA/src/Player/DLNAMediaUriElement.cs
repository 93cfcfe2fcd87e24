namespace CalleVex.Widget.DLNA.Player
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using CalleVex.VideoPlayerLibrary;
    using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers;

    using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls;

    #region MediaUriElement

    /// <summary>
    /// Represents a DirectShow MediaUriElement that can play from any
    /// media that the DirectShow backend supports.
    /// </summary>
    public class DLNAMediaUriElement : MediaUriElement
    {
        #region Methods
        /// <summary>
        /// Called when the MediaUriElement requests the media player to be instantiated.
        /// </summary>
        /// <returns>The media player base</returns>
        protected override MediaPlayerBase OnRequestMediaPlayer()
        {
            // Swaps in the DLNA-specific player in place of the default one that the base element
            // would create.
            return DLNAMediaUriPlayer.CreateDLNAMediaUriPlayer();
        }
        #endregion

    }
    #endregion
}
