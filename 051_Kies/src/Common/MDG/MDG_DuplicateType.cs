namespace Kies.Common.Model
{
    /// <summary>
    /// What a data conversion does with an item that the phone already holds: overwrite it, add
    /// the item as a new one, or leave it out.
    /// </summary>
    public enum MDG_DuplicateType
    {
        OverWriteExisting,
        NewAddition,
        SkipFromSending
    }
}
