/*
 * Holds the data for one playlist track as public mutable fields: path, title, artist,
 * identifiers, play and management flags, licence state, length and order, with no behaviour.
 */
namespace CalleVex.Widget.MusicPlayer
{
    /// <summary>
    /// Music Player 음악 아이템 클래스입니다.
    /// </summary>
    public class MusicItem
    {
        public string strFilePath;
        public string strTitle;
        public string strArtist;
        public long nAlbumID;
        public long nItemID;
        public bool isPlay;
        public bool isNowPlay;
        public bool isManaged;
        public bool IsLicenseExpired;
        public long nPlayLength;
        public long nMediaProperty;
        public long nDNSeID;
        public long nOrder;
    }
}
