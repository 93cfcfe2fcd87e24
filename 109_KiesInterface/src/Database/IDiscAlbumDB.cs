namespace Kies.Interface.Database
{
    /// <summary>
    /// DiscAlbumDB interface for Multimedia
    /// </summary>
    public interface IDiscAlbumDB
    {
        /// <summary>
        /// Cached disc-album XML, keyed by the disc TOC identifier.
        /// </summary>
        bool AddDiscAlbumXMLInfo(string tocID, string xmlString);
        string GetDiscAlbumXML(string tocID);
    }
}
