/*
 * Plain field bag for one playlist entry; the constructor marks ID, Time and MediaType as unset
 * with -1, empties the strings and leaves AlbumArt null.
 */
namespace CalleVex.Common.Data
{
    public class MusicPlayerList
    {
        public byte[] AlbumArt; // AlbumArt to byte[]
        public string Artist;
        public string FilePath;
        public int MediaType;
        public int nID;
        public int Time;
        public string Title;

        public MusicPlayerList()
        {
            nID = -1;
            FilePath = "";
            Title = "";
            Artist = "";
            Time = -1;
            MediaType = -1;
            AlbumArt = null;
        }
    }
}
