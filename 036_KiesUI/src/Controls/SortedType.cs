namespace Kies.UI.Controls
{
    /// <summary>
    /// Sort direction. Nan means unsorted.
    /// </summary>
    public enum SortedType
    {
        Asc = 0,
        Dsc = 1,
        Nan = 2
    }
}
