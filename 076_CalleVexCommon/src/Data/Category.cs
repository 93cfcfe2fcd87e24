/*
 * Serializable wish categories: six fixed values 0 to 5, then further kinds numbered implicitly
 * from 6, plus upper-case aliases that share earlier values.
 */
using System;

namespace CalleVex.Common.Data
{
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
        // Names that the device host (071) uses.
        WANT_TO_HAVE = WantToHave,
        WANT_TO_GO = WantToGo,
        WANT_SOMETHING = WantSomething,
        WANT_RESTAURANT = WantToRestaurant,
        WANT_BOOKLIST = WantToReadBook,
        WANT_PERFORMANCE = WantToPerformance
    }
}
