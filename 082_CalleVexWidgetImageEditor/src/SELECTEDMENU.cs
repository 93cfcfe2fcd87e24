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
        STICKER,
        // Name that the pointer tool uses for a menu in which it does not select.
        SEISMIC = STICKER + 1

    }
}
