/*
 * Describes one e-book file on top of MetadataBase's common fields. It can be built in two ways:
 * as an empty instance whose strings are all null, or bound to a file path, which marks it as
 * MT_EBOOK and sets most text fields to empty strings.
 */
using System;

namespace Kies.Interface.Multimedia.Metadata
{
    public class EBookMetadata : MetadataBase
    {
        public EBookMetadata()
        {
        }

        /// <summary>
        /// Leaves Category, MimeType, RootPath, IdentifyID, Creator, BookCoverPath, ContentPath and
        /// FileName null, and both DateTime fields at default(DateTime). Because FileName stays
        /// null, Title also reads null until one of them is set.
        /// </summary>
        public EBookMetadata(string filePath)
        {
            FilePath = filePath;
            Version = string.Empty;
            MediaType = EMediaType.MT_EBOOK;
            Language = string.Empty;
            Author = string.Empty;
            Contributor = string.Empty;
            Publisher = string.Empty;
            Subject = string.Empty;
            Description = string.Empty;
            EBookType = string.Empty;
            EBookMediaType = string.Empty;
            Format = string.Empty;
            Source = string.Empty;
            Relation = string.Empty;
            Coverage = string.Empty;
            Copyright = string.Empty;
            ISBN = string.Empty;
        }

        public string Category { get; set; }
        public string MimeType { get; set; }
        public string Version { get; set; }
        public string RootPath { get; set; }
        public string EBookMediaType { get; set; }
        public string IdentifyID { get; set; }
        public string Creator { get; set; }
        public string Language { get; set; }
        public string Author { get; set; }
        public string Contributor { get; set; }
        public string Publisher { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Date and PublishedDate are separate values, and neither constructor fills them.
        /// </summary>
        public DateTime Date { get; set; }
        public string EBookType { get; set; }
        public string Source { get; set; }
        public string Relation { get; set; }
        public string Coverage { get; set; }
        public string Copyright { get; set; }
        public DateTime PublishedDate { get; set; }
        public string ISBN { get; set; }
        /// <summary>
        /// The cover bytes and BookCoverPath are set independently; nothing here derives one from
        /// the other.
        /// </summary>
        public byte[] BookCover { get; set; }
        public string BookCoverPath { get; set; }
        public bool IsLicenseExpired { get; set; }
        public string ContentPath { get; set; }
        public EMediaProperty DRMProperty { get; set; }
    }
}
