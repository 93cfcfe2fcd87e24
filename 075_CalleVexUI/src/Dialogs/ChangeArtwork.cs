/*
 * Artwork change targets as separate bits, so Album | Artist gives 0x3 and None is 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalleVex.UI.Dialogs
{
    public enum ChangeArtwork
    {
        None = 0x0,
        Album = 0x1,
        Artist = 0x2,
        AlbumArtist = 0x4,
        Genre = 0x8
    }
}
