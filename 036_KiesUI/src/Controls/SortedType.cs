namespace Kies.UI.Controls
{
    /// <summary>
    /// Sort direction. Nan means unsorted.
    /// </summary>
    public enum SortedType
    {
        Asc = 0,
        Dsc = 1,
        Nan = 2,
        // Names that the phone book plug-in (041) uses.
        ASCENDING = Asc,
        DESCENDING = Dsc,
        NONE = Nan,
    }
}
