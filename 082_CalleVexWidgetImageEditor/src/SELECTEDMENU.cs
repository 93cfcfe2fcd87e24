namespace CalleVex.Widget.ImageEditor
{
    /// <summary>
    /// Editing menu currently open; NONE means no menu is open.
    /// </summary>
    enum SELECTEDMENU
    {
        NONE,
        EXPOSUREADJUST,
        CROP,
        RESIZE,
        ROTATE,
        MOSAIC,
        TEXT,
        FRAME,
        STICKER

    }
}
