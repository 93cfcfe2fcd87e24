using System;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// The title of a new playlist: the base name, or else the base name numbered from 1, the
    /// first that no playlist has yet.
    /// </summary>
    public static class PlaylistTitle
    {
        public static string NewTitle(string baseName, Func<string, bool> exists)
        {
            string title = baseName;
            int number = 1;
            while (exists(title))
            {
                title = string.Format("{0} {1}", baseName, number++);
            }
            return title;
        }
    }
}
