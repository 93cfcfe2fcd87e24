namespace Kies.UI.Util
{
    /// <summary>
    /// The byte-backed names are parsed by string in the visibility converters, so renaming them
    /// breaks those bindings.
    /// </summary>
    public enum ViewType : byte
    {
        LIST_VIEW,
        THUMBNAIL_VIEW,
        NOT_SET,
        // Names that the phone book plug-in (041) uses: its card view is a layout of its own.
        LIST = LIST_VIEW,
        List = LIST_VIEW,
        THUMB_NAIL = THUMBNAIL_VIEW,
        CARD = 3,
    }
}
