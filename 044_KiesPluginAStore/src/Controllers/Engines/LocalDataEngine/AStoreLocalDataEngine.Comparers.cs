/*
 * Three IComparer orders for lists of DownloadStatusItem, each putting undimmed items ahead of
 * dimmed ones and ending ties on ProductName in ascending order; they differ only in the keys
 * between. Both arguments are cast, so any other object type throws.
 */
using System.Collections;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine
{
    /// <summary>
    /// The orders of the My Downloads list (recently downloaded, alphabetical, recently updated),
    /// after the AStore widget's (035) local data engine.
    /// </summary>
    public sealed partial class AStoreLocalDataEngine
    {
        private class RecentlyDownloadedComparer : IComparer
        {
            int IComparer.Compare (object x, object y)
            {
                var b1 = (DownloadStatusItem)x;
                var b2 = (DownloadStatusItem)y;

                if (b1.IsDimmed == b2.IsDimmed)
                {
                    if (b1.DownloadDate.Equals(b2.DownloadDate))
                    {
                        return b1.ProductName.CompareTo(b2.ProductName);
                    }
                    // Arguments are reversed so the later DownloadDate sorts first: an item
                    // downloaded on the second day comes before one from the first.
                    return b2.DownloadDate.CompareTo(b1.DownloadDate);
                }
                // false.CompareTo(true) is negative, so an undimmed item sorts before a dimmed
                // one.
                return b1.IsDimmed.CompareTo(b2.IsDimmed);
            }
        }

        private class AlphabeticalComparer : IComparer
        {
            int IComparer.Compare (object x, object y)
            {
                var b1 = (DownloadStatusItem)x;
                var b2 = (DownloadStatusItem)y;
                if (b1.IsDimmed == b2.IsDimmed)
                {
                    return b1.ProductName.CompareTo(b2.ProductName);
                }
                return b1.IsDimmed.CompareTo(b2.IsDimmed);
            }
        }

        private class RecentlyUpdatedComparer : IComparer
        {
            int IComparer.Compare (object x, object y)
            {
                var b1 = (DownloadStatusItem)x;
                var b2 = (DownloadStatusItem)y;
                if (b1.IsDimmed == b2.IsDimmed)
                {
                    if (b2.UpdateYn == b1.UpdateYn)
                    {
                        if (b1.DownloadDate.Equals(b2.DownloadDate))
                        {
                            return b1.ProductName.CompareTo(b2.ProductName);
                        }
                        return b2.DownloadDate.CompareTo(b1.DownloadDate);
                    }
                    // Reversed as well, so the greater UpdateYn value comes first, then the newest
                    // download, then the name.
                    return b2.UpdateYn.CompareTo(b1.UpdateYn);
                }
                return b1.IsDimmed.CompareTo(b2.IsDimmed);
            }
        }
    }
}
