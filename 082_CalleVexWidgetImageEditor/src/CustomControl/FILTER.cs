namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// The filters of the filter tab, in the order of its thumbnails and expanders.
    /// </summary>
    public enum FILTER
    {
        SOFT,
        SHARP,
        ACCENT,
        FILM,
        GRAPHICPEN,
        GRAY,
        DUOTONE,
        PAINT
    }
}
