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
        NOT_SET
    }
}
