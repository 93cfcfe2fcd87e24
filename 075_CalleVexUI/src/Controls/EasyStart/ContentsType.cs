/*
 * Content kinds: none, music, photo, or video; None is 0.
 */
namespace CalleVex.UI.Controls.EasyStart
{
    public enum ContentsType { None, Music, Photo, Video }
}
