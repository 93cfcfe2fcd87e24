/*
 * A playlist is a named list of file path strings; a playlist helper reports whether its source is
 * available and returns all its playlists.
 */
using System.Collections.Generic;

namespace Kies.Plugin.ContentsManagerLib
{
    public class PlayList : List<string>
    {
        public string Name { get; set; }
        public PlayList(string name) {
            Name = name;
        }
    }

    public interface IPlayListHelper
    {
        string Name { get; }
        bool IsAvailable();
        List<PlayList> GetPlayList();
    }
}
