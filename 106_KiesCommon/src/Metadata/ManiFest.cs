namespace Kies.Common.Metadata
{
    /// <summary>
    /// One item of an EPUB package's manifest: its id, its path inside the book and its media type.
    /// </summary>
    public class ManiFest
    {
        public string ID { get; set; }
        public string Href { get; set; }
        public string FilePath { get; set; }
        public string MediaType { get; set; }
    }
}
