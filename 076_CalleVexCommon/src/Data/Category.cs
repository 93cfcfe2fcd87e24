using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Explicit values keep serialized categories stable if members are reordered.
    /// </summary>
    [Serializable]
    public enum Category
    {
        Wish = 0,
        Place = 1,
        Performance = 2,
        Book = 3,
        Restaurant = 4,
        Etc = 5,
    }
}
