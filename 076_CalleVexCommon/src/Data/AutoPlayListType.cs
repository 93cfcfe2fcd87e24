/*
 * Kinds of automatic play list, numbered 0 to 6 by declaration order, each also reachable through
 * a joined-up alias that carries the same value.
 */
namespace CalleVex.Common.Data
{
    using System.Windows;
    using System.Windows.Controls;

    public enum AutoPlayListType
    {
        Recently_Imported,
        Recently_Played,
        Mostly_Played,
        Recently_Modified,
        Purchased_Music,
        Highest_Rated,
        Ringtone_Files,
        // Names that the contents manager (091) uses.
        RecentlyImported = Recently_Imported,
        RecentlyPlayed = Recently_Played,
        MostlyPlayed = Mostly_Played,
        RecentlyModified = Recently_Modified,
        HighestRated = Highest_Rated,
        /// <summary>
        /// MyRingtone equals Ringtone_Files (6), so a switch can list only one of the two names.
        /// </summary>
        MyRingtone = Ringtone_Files
    }
}
