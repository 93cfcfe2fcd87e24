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
        // Names that the widgets use.
        WantToHave,
        WantToGo,
        WantSomething,
        WantToRestaurant,
        WantToReadBook,
        WantToPerformance,
        MOVIE,
        WORKOUT,
        COMIC,
        BOOK = Book,
        RESTAURANT = Restaurant,
    }
}
