/*
 * Groupings of music, photo and video items by album, artist, genre, date part, tag or folder;
 * values run 0 to 12 in declaration order.
 */
namespace CalleVex.Common.Data
{
    public enum CMGroupingType
    {
        // Music
        Muisc_Album,
        Music_Artist,
        Music_Genre,

        // Photo
        Photo_Year,
        Photo_Month,
        Photo_Day,
        Photo_Tag,
        Photo_Folder,

        // Video
        Video_Year,
        Video_Month,
        Video_Day,
        Video_Tag,
        Video_Folder
    }
}
