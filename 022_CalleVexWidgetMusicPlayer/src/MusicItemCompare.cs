/*
 * Wraps either a music item or a file path as a match target. Each equality method returns false
 * when its own target was not set.
 */
using CalleVex.Common.Data;

namespace CalleVex.Widget.MusicPlayer
{
    internal class MusicItemCompare
    {
        public MusicItem _item;
        public string _filepath;

        public MusicItemCompare(MusicItem item)
        {
            _item = item;
        }

        public MusicItemCompare(string filepath)
        {
            _filepath = filepath;
        }

        public bool EqualsMusicItem(MusicItem item)
        {
            if (_item == null) {
                return false;
            }

            // Items match only when both album ID and item ID are equal.
            if (item.nAlbumID == _item.nAlbumID && item.nItemID == _item.nItemID) {
                return true;
            }

            return false;
        }

        public bool EqualsFilepath(MusicItem item)
        {
            if (_filepath == null) {
                return false;
            }

            // String == compares ordinally and is case-sensitive.
            if (item.strFilePath == _filepath) {
                return true;
            }

            return false;
        }
    }
}
