/*
 * Contract for an item that carries an image location and raw album-art bytes.
 */
namespace Kies.Plugin.MusicManager
{
    internal interface IThumbImage
    {
        string ImageURI { set; get; }

        byte[] AlbumArt { set; get; }
    }
}
