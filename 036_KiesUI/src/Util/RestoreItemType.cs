namespace Kies.UI.Util
{
    /// <summary>
    /// Two kinds of restorable item, stored as int values.
    /// </summary>
    public enum RestoreItemType
    {
        Pims = 0,
        /// <summary>
        /// Gets value 1 implicitly, since Pims is set to 0.
        /// </summary>
        Multimedia,
    }
}
