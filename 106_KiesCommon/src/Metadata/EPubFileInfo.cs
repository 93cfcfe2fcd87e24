/*
 * Reads and rewrites the metadata of an EPUB book by treating the book as a zip archive.
 * GetFileInfo unpacks container.xml into a per-book folder and follows its full-path attribute to
 * the package document. Read then fills EBookInfo in one forward pass while collecting the ncx
 * path and a cover candidate, which GetDRMProperty and GetBookCover use afterwards. SetFileInfo
 * runs Write, which streams the package document into a temp copy with EBookInfo values
 * substituted or appended, and Pack swaps that copy into the archive. Archive entries are found by
 * bare file name, so unpacked files land flat in one folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using Kies.Common.Metadata.DRM;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// Keeps one DRMManager for the life of the instance. Dispose is empty, so disposing an
    /// instance releases nothing, that manager included.
    /// </summary>
    public class EPubFileInfo : IDisposable
    {
        /// <summary>
        /// EPub DRM 매니져
        /// </summary>
        private DRMManager _drmManager;
        
        public EPubFileInfo()
        {
            // The manager is consulted by the archive-based GetFileInfo overload only, to decide
            // IsLicenseExpired.
            _drmManager = new DRMManager();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Fills eBookInfo from the archive at FilePath. It returns false when the path is empty,
        /// container.xml names no package document, that document can't be unpacked, or anything
        /// inside the try throws. Fields assigned before a failure keep their new values, since
        /// eBookInfo is passed by reference.
        /// </summary>
        public bool GetFileInfo(ref EBookInfo eBookInfo)
        {
            // This check sits outside the try block, so a null FilePath throws from the Length
            // access instead of returning false.
            if (eBookInfo.FilePath.Length == 0)
            {
                return false;
            }

            try
            {
                var fileInfo = new FileInfo(eBookInfo.FilePath);
                // Per-book scratch folder under the user's Personal folder. For example,
                // "C:\Books\Novel.epub" maps to "<Personal>\...\metadatas\Novel". Every file
                // unpacked below goes there.
                string targetPath = GetTargetPath(eBookInfo.FilePath);

                // This is a fallback title from the file name, and Read replaces it when the
                // package has a dc:title. Replace drops every occurrence of the extension text, so
                // "Novel.epub" gives "Novel" and "a.epub.b.epub" gives "a.b".
                eBookInfo.Title = fileInfo.Name.Replace(fileInfo.Extension, "");
                // A book counts as expired exactly when the DRM manager reports no license for its
                // path.
                eBookInfo.IsLicenseExpired = !_drmManager.IsLicenseExist(eBookInfo.FilePath);

                //extract container.xml file
                string containerFilePath = Extract(targetPath, eBookInfo.FilePath, "container.xml");
                // If container.xml isn't in the archive, Extract returns an empty path,
                // GetContentPath sees no such file and returns empty, and the method stops here
                // with false.
                string contentPath = GetContentPath(containerFilePath);
                if (string.IsNullOrEmpty(contentPath))
                {
                    return false;
                }

                // Only the file name of full-path is kept because Extract finds entries by name
                // alone. For example, "OEBPS/content.opf" becomes "content.opf", found wherever it
                // sits in the archive.
                string contentFullName = GetFileName(Path.Combine(targetPath, contentPath));

                //extract content.opf
                string contentFilePath = Extract(targetPath, eBookInfo.FilePath, contentFullName);

                string coverImagePath = string.Empty;
                string ncxFilePath = string.Empty;
                // Extract returns an empty string when no entry carries that name, and File.Exists
                // on an empty string is false, so a missing package document ends here.
                if (File.Exists(contentFilePath) == false)
                {
                    return false;
                }

                // Read sets coverImagePath and ncxFilePath through ref. Both stay empty when the
                // package has no matching manifest, spine or meta data.
                Read(ref eBookInfo, ref coverImagePath, ref ncxFilePath, contentFilePath);
                // Read builds ncxFilePath relative to the unpacked package document. Only its file
                // name is used to pull the real ncx out of the archive. With no ncx item the name
                // is empty, GetZipEntryPath returns empty, and ncxFilePath ends up empty.
                ncxFilePath = Extract(targetPath, eBookInfo.FilePath, Path.GetFileName(ncxFilePath));

                // This must follow Read because it depends on the DRM value from dc:drm and on the
                // ncx file unpacked just above.
                GetDRMProperty(ref eBookInfo, ncxFilePath);
                
                if (!string.IsNullOrEmpty(coverImagePath))
                {
                    // The cover path from Read is relative to the package document and is resolved
                    // inside GetBookCover by file name within the archive.
                    eBookInfo.BookCover = GetBookCover(coverImagePath, eBookInfo.FilePath, targetPath);
                }
            }
            catch (Exception ex)
            {
                // Any failure in unpacking or parsing is written to the console and reported as
                // false.
                Console.WriteLine(ex.ToString());
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// This overload reads from files already unpacked on disk instead of from the archive, so
        /// it doesn't touch the DRM manager. The package document is looked for in a folder beside
        /// the book named with a leading dot; for example, "C:\Books\Novel.epub" maps to
        /// "C:\Books\.Novel". Nothing here is wrapped in try, so exceptions reach the caller.
        /// </summary>
        public bool GetFileInfo(ref EBookInfo eBookInfo, string metaPath)
        {
            string targetPath = Path.Combine(new FileInfo(eBookInfo.FilePath).Directory.FullName,
                                             string.Format(".{0}", Path.GetFileNameWithoutExtension(eBookInfo.FilePath),
                                                           string.Empty));
            // metaPath is taken to be the container file itself, read directly with no extraction.
            string containerFilePath = metaPath;

            string contentPath = GetContentPath(containerFilePath);
            if (string.IsNullOrEmpty(contentPath))
            {
                return false;
            }

            // Unlike the first overload, full-path keeps its folders here. For example,
            // "OEBPS/content.opf" becomes "C:\Books\.Novel\OEBPS/content.opf", and Read then
            // resolves the ncx relative to that folder.
            string contentFilePath = Path.Combine(targetPath, contentPath);

            string coverImagePath = string.Empty;
            string ncxFilePath = string.Empty;
            if (File.Exists(contentFilePath) == false)
            {
                return false;
            }

            Read(ref eBookInfo, ref coverImagePath, ref ncxFilePath, contentFilePath);
            // The ncx path from Read is used as is, since the files are expected on disk already.
            GetDRMProperty(ref eBookInfo, ncxFilePath);
            // The cover comes from a sibling file with the extension "cover". For example,
            // "C:\Books\Novel.epub" maps to "C:\Books\Novel.cover", and its raw bytes become
            // BookCover.
            if (File.Exists(Path.ChangeExtension(eBookInfo.FilePath, "cover")))
            {
                eBookInfo.BookCover = ImageToBinary(Path.ChangeExtension(eBookInfo.FilePath, "cover"));   
            }

            return true;
        }


        /// <summary>
        /// Writes eBookInfo back into the archive at FilePath. Write produces a rewritten package
        /// document, and Pack replaces the archive entry that has the same file name with it.
        /// </summary>
        public bool SetFileInfo(EBookInfo eBookInfo)
        {
            if (eBookInfo.FilePath.Length == 0)
            {
                return false;
            }

            try
            {
                // Element 0 is the rewritten package document's path. Element 1, the cover
                // manifest href, isn't used here.
                string[] contentOpfArray = Write(eBookInfo);
                if (string.IsNullOrEmpty(contentOpfArray[0]) == false)
                {
                    return Pack(eBookInfo.FilePath, contentOpfArray[0]);
                }
            }
            catch(Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Single forward pass over the package document. It handles metadata, manifest and spine
        /// in document order, so spine lookups see only manifest items read earlier. The cover
        /// named by a meta element, when found in the manifest, replaces the spine-based candidate
        /// at the end.
        /// </summary>
        private void Read(ref EBookInfo eBookInfo, ref string bookCoverPath, ref string ncxFilePath, string contentFilePath)
        {
            bool imageFlag = false;
            var imageContent = string.Empty;
            using (XmlTextReader xmlReader = new XmlTextReader(contentFilePath))
            {
                // With no resolver, external resources such as DTDs named in the document aren't
                // fetched while reading.
                xmlReader.XmlResolver = null;
                var manifestList = new List<ManiFest>();

                //Metadata
                while (xmlReader.Read())
                {
                    if(xmlReader.NodeType == XmlNodeType.Whitespace)
                    {
                        continue;
                    }

                    Console.WriteLine(@"Type:{1},NodeName:{0},AttributeCount:{2:d}", xmlReader.Name, xmlReader.NodeType.ToString(), xmlReader.AttributeCount);
                    if(xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Element names are compared in lower case, with or without the "opf:"
                        // prefix. A self-closing metadata element is passed over by the
                        // IsEmptyElement check below.
                        if(xmlReader.Name.ToLower().Equals("metadata") ||
                           xmlReader.Name.ToLower().Equals("opf:metadata"))
                        {
                            // Attribute
                            if(xmlReader.AttributeCount > 0)
                            {
                                // Metadata attributes are joined only to be printed. Nothing from
                                // them is stored.
                                string attrName = string.Empty;
                                while (xmlReader.MoveToNextAttribute())
                                {
                                    attrName += string.Format("{0}={1}", xmlReader.Name, xmlReader.Value);
                                }
                                Console.WriteLine(@"{0} = {1}", "Metadata Attribute", attrName);
                            }

                            if(!xmlReader.IsEmptyElement)
                            {
                                while (xmlReader.Read())
                                {
                                    Console.WriteLine(@"Type:{1},NodeName:{0},AttributeCount:{2:d}", xmlReader.Name, xmlReader.NodeType.ToString(), xmlReader.AttributeCount);
                                    // Stops at the metadata end tag. End tags of children that were
                                    // not consumed inside GetElementValue are passed over.
                                    if(xmlReader.NodeType == XmlNodeType.EndElement &&
                                       (xmlReader.Name.ToLower().Equals("metadata") || xmlReader.Name.ToLower().Equals("opf:metadata")))
                                    {
                                        break;
                                    }

                                    if (xmlReader.Name.ToLowerInvariant().Equals("dc:title"))
                                    {
                                        while (xmlReader.MoveToNextAttribute()) ;
                                        eBookInfo.Title = GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLowerInvariant().Equals("dc:identifier"))
                                    {
                                        // IsEmptyElement is read before moving to attributes,
                                        // because it only reports correctly while the reader sits
                                        // on the element node.
                                        var isbn = false;
                                        var blankName = false;
                                        if(xmlReader.IsEmptyElement)
                                        {
                                            blankName = true;
                                        }

                                        while (xmlReader.MoveToNextAttribute())
                                        {
                                            // LocalName ignores the prefix, so both scheme="ISBN"
                                            // and opf:scheme="isbn" mark an ISBN.
                                            if (xmlReader.LocalName.ToLower().Equals("scheme") && xmlReader.Value.ToUpperInvariant().Equals("ISBN"))
                                            {
                                                isbn = true;
                                            }
                                        }

                                        if(isbn)
                                        {
                                            eBookInfo.ISBN = GetElementValue(xmlReader);
                                        }
                                        else
                                        {
                                            // Non-ISBN identifiers are read past so their text
                                            // isn't met by the outer loop. Self-closing ones are
                                            // skipped, since GetElementValue would run on into the
                                            // following nodes.
                                            if(!blankName)
                                            {
                                                GetElementValue(xmlReader);
                                            }
                                        }
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("dc:creator"))
                                    {
                                        while (xmlReader.MoveToNextAttribute()) ;
                                        eBookInfo.Author = GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("dc:date"))
                                    {
                                        while (xmlReader.MoveToNextAttribute()) ;
                                        string dateValue = GetElementValue(xmlReader);
                                        try
                                        {
                                            DateTime pubDate;
                                            // TryParse doesn't throw on bad text. An unparsable
                                            // date such as "2011-13-45" leaves eBookInfo.Date
                                            // unchanged, and the catch only logs.
                                            if (DateTime.TryParse(dateValue, out pubDate))
                                            {
                                                eBookInfo.Date = pubDate;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Console.WriteLine(ex.ToString());
                                        }
                                    }
                                    else if (xmlReader.Name.ToLowerInvariant().Equals("dc:rights"))
                                    {
                                        while (xmlReader.MoveToNextAttribute()) ;
                                        eBookInfo.Copyright = GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("dc:drm"))
                                    {
                                        while (xmlReader.MoveToNextAttribute()) ;
                                        // This value is what GetDRMProperty later compares against
                                        // its fixed string.
                                        eBookInfo.DRM = GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLowerInvariant().Equals("dc:publisher"))
                                    {
                                        while (xmlReader.MoveToNextAttribute()) ;
                                        eBookInfo.Publisher = GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("dc:subject"))
                                    {
                                        while (xmlReader.MoveToNextAttribute()) ;
                                        eBookInfo.Subject = GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("dc:type"))
                                    {
                                        while (xmlReader.MoveToNextAttribute()) ;
                                        eBookInfo.Category = GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("dc:language"))
                                    {
                                        while (xmlReader.MoveToNextAttribute());
                                        // Language, contributor, description, relation, format,
                                        // source and coverage are consumed and discarded here and
                                        // in the branches below, so their text isn't stored
                                        // anywhere.
                                        GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLowerInvariant().Equals("dc:contributor"))
                                    {
                                        while (xmlReader.MoveToNextAttribute());
                                        GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLowerInvariant().Equals("dc:description"))
                                    {
                                        while (xmlReader.MoveToNextAttribute());
                                        GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLowerInvariant().Equals("dc:relation"))
                                    {
                                        while (xmlReader.MoveToNextAttribute());
                                        GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("dc:format"))
                                    {
                                        while (xmlReader.MoveToNextAttribute());
                                        GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("dc:source"))
                                    {
                                        while (xmlReader.MoveToNextAttribute());
                                        GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("dc:coverage"))
                                    {
                                        while (xmlReader.MoveToNextAttribute());
                                        GetElementValue(xmlReader);
                                    }
                                    else if (xmlReader.Name.ToLower().Equals("meta"))
                                    {
                                        // imageFlag is reset for each meta element and ends true
                                        // only if this meta has name="cover". imageContent takes
                                        // the content attribute of any meta, so the last meta with
                                        // a content attribute decides which manifest id the final
                                        // cover lookup uses.
                                        imageFlag = false;
                                        //속성값을 탐색
                                        while (xmlReader.MoveToNextAttribute())
                                        {
                                            if (xmlReader.Name.ToLower().Equals("name") &&
                                                xmlReader.Value.ToLower().Equals("cover"))
                                            {
                                                imageFlag = true;
                                            }
                                            else if (xmlReader.Name.ToLower().Equals("content"))
                                            {
                                                imageContent = xmlReader.Value;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if(xmlReader.Name.ToLowerInvariant().Equals("manifest") ||
                           xmlReader.Name.ToLowerInvariant().Equals("opf:manifest"))
                        {
                            // A self-closing manifest has no items. In that case manifestList
                            // stays empty and both the spine and the meta cover lookups find
                            // nothing.
                            if (!xmlReader.IsEmptyElement)
                            {
                                while (xmlReader.Read())
                                {
                                    if(xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name.ToLowerInvariant().Equals("manifest"))
                                    {
                                        break;
                                    }

                                    if(xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        if(xmlReader.Name.ToLowerInvariant().Equals("item") ||
                                           xmlReader.Name.ToLowerInvariant().Equals("opf:item"))
                                        {
                                            if(xmlReader.HasAttributes == true)
                                            {
                                                // Each item with attributes becomes one ManiFest.
                                                // Href and FilePath both get the raw href text,
                                                // relative to the package document's folder.
                                                var manifest = new ManiFest();
                                                while (xmlReader.MoveToNextAttribute())
                                                {
                                                    if(xmlReader.Name.ToLowerInvariant().Equals("id"))
                                                    {
                                                        manifest.ID = xmlReader.Value;
                                                    }
                                                    else if(xmlReader.Name.ToLower().Equals("href"))
                                                    {
                                                        manifest.Href = xmlReader.Value;
                                                        manifest.FilePath = xmlReader.Value;
                                                    }
                                                    else if(xmlReader.Name.ToLowerInvariant().Equals("media-type"))
                                                    {
                                                        manifest.MediaType = xmlReader.Value;
                                                    }
                                                }
                                                // The ncx is recognised by an item id equal to "ncx"
                                                // in any letter case, not by its media type.
                                                if(manifest.ID.ToLower().Equals("ncx"))
                                                {
                                                    // For example, a package at "X\content.opf" with
                                                    // href "toc.ncx" gives "X\toc.ncx".
                                                    ncxFilePath = Path.Combine(Path.GetDirectoryName(contentFilePath), manifest.FilePath);
                                                }

                                                manifestList.Add(manifest);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        
                        if(xmlReader.Name.ToLowerInvariant().Equals("spine") ||
                           xmlReader.Name.ToLowerInvariant().Equals("opf:spine"))
                        {
                            // The spine is used for a cover only when the last meta seen wasn't
                            // the cover marker. The spine also needs at least one attribute and
                            // content before it is read.
                            if (!imageFlag)
                            {
                                if (xmlReader.AttributeCount > 0 && !xmlReader.IsEmptyElement)
                                {
                                    while (xmlReader.Read())
                                    {
                                        if(xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name.ToLowerInvariant().Equals("spine"))
                                        {
                                            break;
                                        }
                                        if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name.ToLowerInvariant().Equals("itemref") && xmlReader.HasAttributes == true ) 
                                        {
                                            // Only the first itemref with attributes is taken,
                                            // through its idref and the manifest, as the cover
                                            // candidate. The loop then leaves the spine without
                                            // reading to its end tag.
                                            while (xmlReader.MoveToNextAttribute())
                                            {
                                                if (xmlReader.Name.ToLowerInvariant().Equals("idref"))
                                                {
                                                    bookCoverPath = GetManifestFilePath(manifestList, xmlReader.Value);
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                        
                                    }
                                }
                            }
                        }

                    }
                }

                var cover = new ManiFest();
                // The lookup uses an exact, case-sensitive id match. For example, meta
                // content="cover-img" with item id="cover-img" href="images/c.jpg" gives
                // bookCoverPath "images/c.jpg", overriding any spine choice.
                cover = manifestList.Find(x => x.ID.Equals(imageContent));
                if (cover != null)
                {
                    bookCoverPath = cover.Href;
                }
            }
        }

        /// <summary>
        /// Only ever sets DRMProperty to protected and never clears it. With no dc:drm value it
        /// scans the ncx line by line for a line starting with a fixed marker. With a dc:drm value
        /// it compares that value against a fixed string.
        /// </summary>
        private void GetDRMProperty(ref EBookInfo eBookInfo, string ncxFilePath)
        {
            if(string.IsNullOrEmpty(eBookInfo.DRM))
            {

                // A missing or empty ncx path leaves DRMProperty as it was.
                if (!File.Exists(ncxFilePath))
                {
                    return;
                }


                using (var sr = File.OpenText(ncxFilePath))
                {
                    try
                    {
                        string str = string.Empty;
                        while ((str = sr.ReadLine()) != null)
                        {
                            if (str.StartsWith("XsYnCdRm"))
                            {
                                eBookInfo.DRMProperty = EMediaProperty.MP_DRM_PROTECTED;
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                if(eBookInfo.DRM.Equals("RDZFNTM1MzE4NjA0MDAwMDAxMDNDQzA3OTAzODUtMzkwNTgzLTA5NQ=="))
                {
                    eBookInfo.DRMProperty = EMediaProperty.MP_DRM_PROTECTED;
                }
            }
        }

        /// <summary>
        /// Streams the package document into "&lt;target&gt;\temp\&lt;same name&gt;", keeping the
        /// package, metadata, manifest, spine and guide elements. The result is a two-element
        /// array: the new file's path and the cover manifest href found or added. When
        /// container.xml names no package, or an exception is caught, both elements are null.
        /// </summary>
        private string[] Write(EBookInfo eBookInfo)
        {
            string targetPath = GetTargetPath(eBookInfo.FilePath);

            string containerFilePath = Extract(targetPath, eBookInfo.FilePath, "container.xml");
            string contentPath = GetContentPath(containerFilePath);
            if (string.IsNullOrEmpty(contentPath))
            {
                return new string[2];
            }

            string contentFullName = GetFileName(Path.Combine(targetPath, contentPath));

            //extract content.opf
            string contentFilePath = Extract(targetPath, eBookInfo.FilePath, contentFullName);
            string resultCoverContentFilePath = string.Empty;

            // The reader opens the unpacked original before contentFilePath is reassigned, so
            // reading and writing use different files.
            using (XmlTextReader xmlReader = new XmlTextReader(contentFilePath))
            {
                xmlReader.XmlResolver = null;

              
                // The copy keeps the original file name so that Pack can match it to the archive
                // entry by name. For example, "<target>\content.opf" becomes
                // "<target>\temp\content.opf".
                contentFilePath = Path.Combine(targetPath,
                    Path.Combine("temp",
                                 GetFileName(contentFilePath)));

                CheckDirectory(GetDirectoryPath(contentFilePath));
                using (var xmlWriter = new XmlTextWriter(contentFilePath, Encoding.UTF8))
                {
                    try
                    {
                        string coverContent = string.Empty;
                        bool imageFlag = false;
                        while (xmlReader.Read())
                        {
                            // Text and comment nodes have an empty Name and are dropped at this
                            // outer level. Only named nodes reach the package check below.
                            if(string.IsNullOrEmpty(xmlReader.Name))
                            {
                                continue;
                            }

                            if (xmlReader.NodeType == XmlNodeType.Whitespace)
                            {
                                xmlWriter.WriteWhitespace(" ");
                                continue;
                            }
                            
                            Console.WriteLine(@"Type:{1},NodeName:{0},AttributeCount:{2:d}", xmlReader.Name, xmlReader.NodeType.ToString(), xmlReader.AttributeCount);
                            // Names here are matched exactly, with no lower-casing as in Read.
                            // Inside package only metadata, manifest, spine and guide are written,
                            // so any other child element is left out of the copy.
                            if (xmlReader.Name.Equals("package") ||
                                xmlReader.Name.Equals("opf:package"))
                            {
                                // The name is kept as read, prefix included, so the closing tag is
                                // matched by the same text and the output uses the same prefix.
                                string packageName = xmlReader.Name;
                                xmlWriter.WriteStartElement(packageName);
                                while (xmlReader.MoveToNextAttribute())
                                {
                                    xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                }

                                while (xmlReader.Read())
                                {
                                    if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name.Equals(packageName))
                                    {
                                        xmlWriter.WriteEndElement();
                                        break;
                                    }

                                    if (xmlReader.Name.Equals("metadata") ||
                                        xmlReader.Name.Equals("opf:metadata"))
                                    {
                                        string metadataName = xmlReader.Name;
                                        xmlWriter.WriteStartElement(metadataName);
                                        while (xmlReader.MoveToNextAttribute())
                                        {
                                            xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                        }

                                        //tag check
                                        bool titleTag = false;
                                        bool isbnTag = false;
                                        bool authorTag = false;
                                        bool copyrightTag = false;
                                        bool categoryTag = false;
                                        bool dateTag = false;
                                        bool publisherTag = false;

                                        while (xmlReader.Read())
                                        {
                                            if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name.Equals(metadataName))
                                            {
                                                //데이타는 있지만 Tag가 없는 경우
                                                if (!titleTag && !string.IsNullOrEmpty(eBookInfo.Title))
                                                {
                                                    xmlWriter.WriteElementString("dc:title", eBookInfo.Title);
                                                }
                                                if (!isbnTag && !string.IsNullOrEmpty(eBookInfo.ISBN))
                                                {
                                                    xmlWriter.WriteStartElement("dc:identifier");
                                                    xmlWriter.WriteAttributeString("opf:scheme", "ISBN");
                                                    xmlWriter.WriteString(eBookInfo.ISBN);
                                                    xmlWriter.WriteEndElement();
                                                }

                                                if (!authorTag && !string.IsNullOrEmpty(eBookInfo.Author))
                                                {
                                                    xmlWriter.WriteElementString("dc:creator", eBookInfo.Author);
                                                }

                                                if (!copyrightTag && !string.IsNullOrEmpty(eBookInfo.Copyright))
                                                {
                                                    xmlWriter.WriteElementString("dc:rights", eBookInfo.Copyright);
                                                }

                                                if (!categoryTag && !string.IsNullOrEmpty(eBookInfo.Category))
                                                {
                                                    xmlWriter.WriteElementString("dc:type", eBookInfo.Category);
                                                }

                                                if (!dateTag && eBookInfo.Date != null)
                                                {
                                                    // Appended dates use the yyyy-MM-dd form, for
                                                    // example "2011-03-05".
                                                    xmlWriter.WriteElementString("dc:date", eBookInfo.Date.ToString("yyyy-MM-dd"));
                                                }

                                                if (!publisherTag && !string.IsNullOrEmpty(eBookInfo.Publisher))
                                                {
                                                    xmlWriter.WriteElementString("dc:publisher", eBookInfo.Publisher);
                                                }

                                                // A cover meta pointing at id "coverImage" is added
                                                // only when no cover meta content was seen,
                                                // BookCoverPath is set, and BookCoverPath isn't the
                                                // "\\" value. That value is what the manifest pass
                                                // treats as removing the cover.
                                                if (string.IsNullOrEmpty(coverContent) && !imageFlag && !string.IsNullOrEmpty(eBookInfo.BookCoverPath) && !eBookInfo.BookCoverPath.Equals(@"\\"))
                                                {
                                                    xmlWriter.WriteStartElement("meta");
                                                    xmlWriter.WriteAttributeString("name", "cover");
                                                    xmlWriter.WriteAttributeString("content", "coverImage");
                                                    xmlWriter.WriteEndElement();
                                                    coverContent = "corverImage";
                                                }

                                                xmlWriter.WriteEndElement();
                                                break;
                                            }

                                            if (xmlReader.NodeType == XmlNodeType.Element)
                                            {
                                                // WriteMetadata writes the new text but leaves the
                                                // old element content unread. The loop then moves on
                                                // through it, and because only Element nodes are
                                                // acted on, the old text and end tag produce no
                                                // output. When Title is empty no branch matches, and
                                                // the existing dc:title isn't copied.
                                                if (xmlReader.Name.ToLowerInvariant().Equals("dc:title") && !string.IsNullOrEmpty(eBookInfo.Title))
                                                {
                                                    WriteMetadata(xmlReader, xmlWriter, "dc:title", eBookInfo.Title);
                                                    titleTag = true;
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:identifier"))
                                                {
                                                    // The element and its attributes are copied, but not
                                                    // its original text. Only an identifier with an
                                                    // attribute value of ISBN, in any case and under any
                                                    // attribute name, gets content, taken from
                                                    // eBookInfo.ISBN.
                                                    var isbn = false;
                                                    xmlWriter.WriteStartElement(xmlReader.Name);
                                                    while (xmlReader.MoveToNextAttribute())
                                                    {
                                                        if (xmlReader.Value.ToUpperInvariant().Equals("ISBN"))
                                                        {
                                                            isbn = true;
                                                        }
                                                        xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                                    }

                                                    if (!string.IsNullOrEmpty(eBookInfo.ISBN))
                                                    {
                                                        if (isbn)
                                                        {
                                                            xmlWriter.WriteString(eBookInfo.ISBN);
                                                            isbnTag = true;
                                                        }
                                                    }

                                                    xmlWriter.WriteEndElement();
                                                }
                                                else if (xmlReader.Name.ToLower().Equals("meta"))
                                                {
                                                    // There are three cases for meta. With no
                                                    // BookCoverPath, the element is copied unchanged.
                                                    // With a normal path, it is copied while the cover
                                                    // id is noted. With "\\", the cover meta is dropped,
                                                    // other metas are kept, and the cover id is still
                                                    // noted for the manifest pass.
                                                    if (string.IsNullOrEmpty(eBookInfo.BookCoverPath))
                                                    {
                                                        string itemName = xmlReader.Name;
                                                        xmlWriter.WriteStartElement(itemName);
                                                        while (xmlReader.MoveToNextAttribute())
                                                        {
                                                            xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                                        }
                                                        xmlWriter.WriteEndElement();
                                                    }

                                                    else if (eBookInfo.BookCoverPath != null && !eBookInfo.BookCoverPath.Equals(@"\\"))
                                                    {
                                                        xmlWriter.WriteStartElement(xmlReader.Name);
                                                        while (xmlReader.MoveToNextAttribute())
                                                        {
                                                            if (xmlReader.Name.ToLower().Equals("name") &&
                                                                    xmlReader.Value.ToLower().Equals("cover"))
                                                            {
                                                                imageFlag = true;
                                                            }
                                                            else if (xmlReader.Name.ToLower().Equals("content"))
                                                            {
                                                                // coverContent is caught only when the name
                                                                // attribute comes before content. For example, <meta
                                                                // content="c1" name="cover"/> is read with imageFlag
                                                                // still false, so coverContent stays empty. The same
                                                                // holds in the branch below.
                                                                if (imageFlag)
                                                                {
                                                                    coverContent = xmlReader.Value;
                                                                }
                                                            }
                                                            xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                                        }
                                                        xmlWriter.WriteEndElement();
                                                    }
                                                    else
                                                    {
                                                        string metaName = xmlReader.Name;
                                                        var attributeList = new Dictionary<string, string>();
                                                        // Attributes are buffered because whether to write
                                                        // the element is known only after all of them have
                                                        // been read.
                                                        imageFlag = false;
                                                        while (xmlReader.MoveToNextAttribute())
                                                        {
                                                            attributeList[xmlReader.Name] = xmlReader.Value;
                                                            if (xmlReader.Name.ToLower().Equals("name") &&
                                                                    xmlReader.Value.ToLower().Equals("cover"))
                                                            {
                                                                imageFlag = true;
                                                            }
                                                            else if (xmlReader.Name.ToLower().Equals("content"))
                                                            {
                                                                if (imageFlag)
                                                                {
                                                                    coverContent = xmlReader.Value;
                                                                }
                                                            }
                                                        }
                                                        if (!imageFlag)
                                                        {
                                                            xmlWriter.WriteStartElement(metaName);
                                                            foreach (var attribute in attributeList)
                                                            {
                                                                xmlWriter.WriteAttributeString(attribute.Key, attribute.Value);
                                                            }
                                                            xmlWriter.WriteEndElement();
                                                        }
                                                    }
                                                }
                                                else if (xmlReader.Name.ToLower().Equals("dc:creator") &&
                                                        !string.IsNullOrEmpty(eBookInfo.Author))
                                                {
                                                    WriteMetadata(xmlReader, xmlWriter, "dc:creator", eBookInfo.Author);
                                                    authorTag = true;
                                                }
                                                else if (xmlReader.Name.ToLower().Equals("dc:type") &&
                                                        !string.IsNullOrEmpty(eBookInfo.Category))
                                                {
                                                    WriteMetadata(xmlReader, xmlWriter, "dc:type", eBookInfo.Category);
                                                    categoryTag = true;
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:rights") &&
                                                        !string.IsNullOrEmpty(eBookInfo.Copyright))
                                                {
                                                    WriteMetadata(xmlReader, xmlWriter, "dc:rights", eBookInfo.Copyright);
                                                    copyrightTag = true;
                                                }
                                                else if (xmlReader.Name.ToLower().Equals("dc:subject") &&
                                                    !string.IsNullOrEmpty(eBookInfo.Subject))
                                                {
                                                    WriteMetadata(xmlReader, xmlWriter, "dc:subject", eBookInfo.Subject);
                                                }
                                                else if (xmlReader.Name.ToLower().Equals("dc:date"))
                                                {
                                                    // Unlike the other fields there's no emptiness check
                                                    // here, so an existing dc:date is always rewritten
                                                    // from eBookInfo.Date.
                                                    WriteMetadata(xmlReader, xmlWriter, "dc:date", eBookInfo.Date.ToString("yyyy-MM-dd"));
                                                    dateTag = true;
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:publisher") &&
                                                        !string.IsNullOrEmpty(eBookInfo.Publisher))
                                                {
                                                    WriteMetadata(xmlReader, xmlWriter, "dc:publisher", eBookInfo.Publisher);
                                                    publisherTag = true;
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:language"))
                                                {
                                                    // The remaining Dublin Core elements are copied with
                                                    // their attributes and text unchanged.
                                                    WriteXmlData(xmlReader, xmlWriter);
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:contributor"))
                                                {
                                                    WriteXmlData(xmlReader, xmlWriter);
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:description"))
                                                {
                                                    WriteXmlData(xmlReader, xmlWriter);
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:relation"))
                                                {
                                                    WriteXmlData(xmlReader, xmlWriter);
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:format"))
                                                {
                                                    WriteXmlData(xmlReader, xmlWriter);
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:source"))
                                                {
                                                    WriteXmlData(xmlReader, xmlWriter);
                                                }
                                                else if (xmlReader.Name.ToLowerInvariant().Equals("dc:coverage"))
                                                {
                                                    WriteXmlData(xmlReader, xmlWriter);
                                                }
                                            }
                                        }
                                    }

                                    if(xmlReader.Name.Equals("manifest") ||
                                        xmlReader.Name.Equals("opf:manifest"))
                                    {
                                        string manifestName = xmlReader.Name;

                                        xmlWriter.WriteStartElement(manifestName);
                                        while (xmlReader.MoveToNextAttribute())
                                        {
                                            xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                        }

                                        while (xmlReader.Read())
                                        {
                                            if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name.Equals(manifestName))
                                            {
                                                // At the manifest end tag, an item for
                                                // "coverImage.jpg" is added when no existing item
                                                // matched the cover id and a cover path other than
                                                // "\\" is set. This pairs with the meta added in the
                                                // metadata pass.
                                                if (string.IsNullOrEmpty(resultCoverContentFilePath) && !string.IsNullOrEmpty(eBookInfo.BookCoverPath) && !eBookInfo.BookCoverPath.Equals(@"\\"))
                                                {
                                                    xmlWriter.WriteStartElement("item");
                                                    xmlWriter.WriteAttributeString("href", "coverImage.jpg");
                                                    xmlWriter.WriteAttributeString("id", "coverImage");
                                                    xmlWriter.WriteAttributeString("media-type", "image/jpeg");
                                                    xmlWriter.WriteEndElement();
                                                    resultCoverContentFilePath = "coverImage.jpg";
                                                }
                                                xmlWriter.WriteEndElement();
                                                break;
                                            }
                                            if (xmlReader.NodeType == XmlNodeType.Element)
                                            {
                                                // Until the cover item is found, the delete-aware
                                                // overload runs, and it drops that item when
                                                // BookCoverPath is "\\". Once the href is known,
                                                // later items go through the plain overload.
                                                if (string.IsNullOrEmpty(resultCoverContentFilePath) &&
                                                    !string.IsNullOrEmpty(eBookInfo.BookCoverPath))
                                                {
                                                    resultCoverContentFilePath = WriteNoneValue(xmlReader, xmlWriter, coverContent,
                                                                                    eBookInfo.BookCoverPath.Equals(
                                                                                        @"\\"));
                                                }
                                                else
                                                {
                                                    WriteNoneValue(xmlReader, xmlWriter, coverContent);
                                                }
                                            }
                                        }
                                    }

                                    // Spine children are copied as elements with attributes only.
                                    // Text and other node types inside it aren't written.
                                    if (xmlReader.Name.Equals("spine") ||
                                        xmlReader.Name.Equals("opf:spine"))
                                    {
                                        string spineName = xmlReader.Name;
                                        xmlWriter.WriteStartElement(spineName);
                                        while (xmlReader.MoveToNextAttribute())
                                        {
                                            xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                        }

                                        while (xmlReader.Read())
                                        {
                                            if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name.Equals(spineName))
                                            {
                                                xmlWriter.WriteEndElement();
                                                break;
                                            }
                                            if (xmlReader.NodeType == XmlNodeType.Element)
                                            {
                                                WriteNoneValue(xmlReader, xmlWriter);
                                            }
                                        }
                                    }

                                    // The guide is copied the same way as the spine, as elements
                                    // and attributes only.
                                    if (xmlReader.Name.Equals("guide") ||
                                        xmlReader.Name.Equals("opf:guide"))
                                    {
                                        string guideName = xmlReader.Name;
                                        xmlWriter.WriteStartElement(xmlReader.Name);
                                        while (xmlReader.MoveToNextAttribute())
                                        {
                                            xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                        }

                                        while (xmlReader.Read())
                                        {
                                            if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name.Equals(guideName))
                                            {
                                                xmlWriter.WriteEndElement();
                                                break;
                                            }
                                            if (xmlReader.NodeType == XmlNodeType.Element)
                                            {
                                                WriteNoneValue(xmlReader, xmlWriter);
                                            }
                                        }
                                    }
                                }
                            }

                        }

                    }
                    catch (Exception ex)
                    {
                        // On failure the caller gets two nulls. The finally block still closes the
                        // writer, leaving a partial temp file on disk.
                        Console.WriteLine(ex.ToString());
                        return new string[2];
                    }
                    finally
                    {
                        xmlWriter.Close();
                    }
                }
            }
            return new string[2]{contentFilePath, resultCoverContentFilePath};
        }



        /// <summary>
        /// Copies one element with its attributes and text. GetElementValue consumes the content
        /// through the end tag, so the outer loop doesn't meet that text again.
        /// </summary>
        private void WriteXmlData(XmlTextReader xmlReader, XmlTextWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(xmlReader.Name);
            while (xmlReader.MoveToNextAttribute())
            {
                xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
            }
            xmlWriter.WriteString(GetElementValue(xmlReader));
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Opens a new element with the given name, copies the source element's attributes, and
        /// puts value in as text. The source element's own content is left for the caller's loop to
        /// pass over.
        /// </summary>
        private void WriteMetadata(XmlTextReader xmlReader, XmlTextWriter xmlWriter, string name, string value)
        {
            xmlWriter.WriteStartElement(name);
            while (xmlReader.MoveToNextAttribute())
            {
                xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
            }
            if(!string.IsNullOrEmpty(value))
            {
                xmlWriter.WriteString(value);
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Delete-aware manifest copy. An item with any attribute value equal to coverContent,
        /// ignoring case, is left out, and its href is returned. For example, coverContent
        /// "cover-img" and item id="cover-img" href="images/c.jpg" drop the item and return
        /// "images/c.jpg". Other items are copied as they are.
        /// </summary>
        private string WriteNoneValue(XmlTextReader xmlReader, XmlTextWriter xmlWriter, string coverContent, bool isDelete)
        {
            if(!isDelete)
            {
                return WriteNoneValue(xmlReader, xmlWriter, coverContent);
            }


            // Attributes are buffered because whether to write the element depends on all of them.
            var attributeValueDictionary = new Dictionary<string, string>();
            bool isCoverValue = false;
            string filePath = string.Empty;

            while (xmlReader.MoveToNextAttribute())
            {
                attributeValueDictionary.Add(xmlReader.Name, xmlReader.Value);
                if (coverContent.ToLowerInvariant().Equals(xmlReader.Value.ToLowerInvariant()))
                {
                    isCoverValue = true;
                }
            }

            if(!isCoverValue)
            {
                xmlWriter.WriteStartElement(xmlReader.Name);
                foreach (var value in attributeValueDictionary)
                {
                    xmlWriter.WriteAttributeString(value.Key, value.Value);
                }
                xmlWriter.WriteEndElement();
            }
            else if(isCoverValue)
            {
                foreach (var value in attributeValueDictionary)
                {
                    if(value.Key.Equals("href"))
                    {
                        filePath = value.Value;
                    }
                }
            }
            return filePath;
        }


        /// <summary>
        /// Copies the item whatever the match. The two branches write the same attributes, and a
        /// match only differs in capturing href as the return value, which is empty otherwise.
        /// </summary>
        private string WriteNoneValue(XmlTextReader xmlReader, XmlTextWriter xmlWriter, string coverContent)
        {
            var attributeValueDictionary = new Dictionary<string, string>();
            bool isCoverValue = false;
            string filePath = string.Empty;

            xmlWriter.WriteStartElement(xmlReader.Name);
            while (xmlReader.MoveToNextAttribute())
            {
                attributeValueDictionary.Add(xmlReader.Name, xmlReader.Value);
                if (coverContent.ToLowerInvariant().Equals(xmlReader.Value.ToLowerInvariant()))
                {
                    isCoverValue = true;
                }
            }

            if(!isCoverValue)
            {
                foreach (var value in attributeValueDictionary)
                {
                    xmlWriter.WriteAttributeString(value.Key, value.Value);
                }
            }
            else if(isCoverValue)
            {
                foreach (var value in attributeValueDictionary)
                {
                    if(value.Key.Equals("href"))
                    {
                        filePath = value.Value;
                    }
                    xmlWriter.WriteAttributeString(value.Key, value.Value);
                }
            }
            xmlWriter.WriteEndElement();

            return filePath;
        }

        /// <summary>
        /// Copies an element's name and attributes as an empty element, ignoring any content it
        /// had.
        /// </summary>
        private void WriteNoneValue(XmlTextReader xmlReader, XmlTextWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(xmlReader.Name);
            while (xmlReader.MoveToNextAttribute())
            {
                xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Linear search for the first item whose id matches exactly, case included. It returns an
        /// empty string when none does.
        /// </summary>
        private string GetManifestFilePath(List<ManiFest> list, string id)
        {
            foreach (ManiFest maniFest in list)
            {
                if (maniFest.ID.Equals(id))
                {
                    return maniFest.FilePath;
                }
            }
            return string.Empty;
        }

        #region Path
        /// <summary>
        /// Matching is case-sensitive and removes every ".epub" in the name. For example,
        /// "Novel.epub" gives folder "Novel", while "Novel.EPUB" keeps its extension in the folder
        /// name.
        /// </summary>
        private string GetTargetPath(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            return string.Format(@"{0}\{1}\{2}", Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                    @"quavilor\Kies\EBook\metadatas", fileInfo.Name.Replace(".epub", ""));
        }

        /// <summary>
        /// Returns the first full-path attribute met in document order on any element, or an empty
        /// string. Parse errors are logged and return whatever was found before them.
        /// </summary>
        private string GetContentPath(string containerFilePath)
        {
            //To find content.opf
            string path = string.Empty;
            if (!File.Exists(containerFilePath))
            {
                return string.Empty;
            }


            try
            {
                using (XmlTextReader xmlReader = new XmlTextReader(containerFilePath))
                {
                    xmlReader.XmlResolver = null;
                    while (xmlReader.Read())
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            while (xmlReader.MoveToNextAttribute())
                            {
                                if (xmlReader.Name.ToLower().Equals("full-path"))
                                {
                                    path = xmlReader.Value;
                                    break;
                                }
                            }

                            if (!string.IsNullOrEmpty(path))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return path;
        }

        private byte[] GetBookCover(string bookCoverPath, string targetPath)
        {
            try
            {
                if(!string.IsNullOrEmpty(bookCoverPath))
                {
                    string path = Path.Combine(targetPath, bookCoverPath);
                    string imagePath = GetCoverImagePath(path);
                    string temp = "";

                    if(!string.IsNullOrEmpty(temp))
                    {
                        return ImageToBinary(temp);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Unpacks the cover candidate by file name. If it is a jpg it is used directly; otherwise
        /// the first image reference inside it is found and unpacked by its own file name. The
        /// result is the image bytes, or null on any failure.
        /// </summary>
        private byte[] GetBookCover(string bookCoverPath, string path, string targetPath)
        {
           try
            {
                if (!string.IsNullOrEmpty(bookCoverPath))
                {
                    // An empty result here makes FileInfo in GetCoverImagePath throw, and the
                    // catch below turns that into null.
                    string temp = Extract(targetPath, path,  GetFileName(Path.Combine(targetPath, bookCoverPath)));
                    string imagePath = GetCoverImagePath(temp);
                    // Only the file name of the referenced image is used. For example,
                    // "../images/c.jpg" is looked up in the archive as "c.jpg".
                    string imageContent = Extract(targetPath, path, GetFileName(Path.Combine(targetPath, imagePath)));

                    if (!string.IsNullOrEmpty(imageContent))
                    {
                        return ImageToBinary(imageContent);
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Resolves a cover candidate to an image reference. A file whose extension contains "jpg"
        /// (case-sensitive, so ".JPG" doesn't count) is returned as given. Other files are scanned
        /// for the first line with an img or image tag.
        /// </summary>
        private string GetCoverImagePath(string filePath)
        {
            //find for img header tag
            string result = string.Empty;

            var fileInfo = new FileInfo(filePath);
            var folder = fileInfo.Directory.FullName;

            if (!File.Exists(filePath))
            {
                return string.Empty;
            }

            //실제 이미지를 찾아가도록 한다.
            if(fileInfo.Extension.Contains("jpg"))
            {
                return filePath;
            }

            try
            {
                using (var sr = File.OpenText(filePath))
                {
                    string str = string.Empty;
                    while ((str = sr.ReadLine()) != null)
                    {
                        int index = -1;
                        if(str.ToLowerInvariant().Contains("<img"))
                        {
                            index = str.IndexOf("<img"); 
                        } 
                        else if(str.ToLowerInvariant().Contains("<image"))
                        {
                            index = str.IndexOf("<image");
                        }

                        // Only the first line holding a tag is examined, and the loop stops after
                        // it whether or not a reference was found.
                        if(index > -1)
                        {
                            // The last character of the line is dropped and the rest is split on
                            // double quotes, so the quoted value follows its attribute name. For
                            // example, `<img src="images/c.jpg" alt="x"/>` gives pieces `<img
                            // src=`, `images/c.jpg`, ` alt=`, `x`, `/`, and "images/c.jpg" is
                            // returned.
                            string[] temp = str.Substring(index, str.Length - index - 1).Split('"');
                            for(int i=0; i<temp.Length; i++)
                            {
                                if(temp[i].Contains("src") ||
                                    temp[i].Contains("href"))
                                {
                                    // If the matching piece is the last one, this index runs past
                                    // the array. The exception is logged and an empty string is
                                    // returned.
                                    return temp[i+1];
                                }
                            }
                            break;
                        }
                    }
                }

                return string.Empty;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            return result;
        }

        /// <summary>
        /// Reads forward from the current position and keeps the last text node seen. It stops at
        /// the first end tag or whitespace node. For example, &lt;dc:title&gt;Moby&lt;/dc:title&gt;
        /// yields "Moby" and leaves the reader on the end tag. On a self-closing element it reads
        /// into the following nodes instead.
        /// </summary>
        private string GetElementValue(XmlReader xmlReader)
        {
            string value = string.Empty;
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.NodeType == XmlNodeType.Whitespace)
                {
                    break;
                }

                if (xmlReader.NodeType == XmlNodeType.Text)
                {
                    Console.WriteLine(@"Type:{1},Value:{0}", xmlReader.Value, xmlReader.NodeType.ToString());
                    value = xmlReader.Value;
                }
            }
            return value;
        }

        private byte[] ImageToBinary(string imagePath)
        {
            byte[] imageBytes = null;
            try
            {
                // The whole file is read into one array sized from the stream length. If opening
                // fails, the result is null.
                var fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
                imageBytes = new byte[fs.Length];
                fs.Read(imageBytes, 0, (int)fs.Length);
                fs.Close();
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            return imageBytes;
        }

        #region Etc
        private string GetFileName(string filePath)
        {
            // Returns the last segment of the path. For example, "X\OEBPS\content.opf" gives
            // "content.opf".
            var fileInfo = new FileInfo(filePath);
            return fileInfo.Name;
        }
        
        private void CheckDirectory(string path)
        {
            if(!Directory.Exists(path))
            {
                // CreateDirectory also creates any missing parent folders, so a deep scratch path
                // needs only this one call.
                Directory.CreateDirectory(path);
            }
        }

        private string GetDirectoryPath(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            return fileInfo.Directory.FullName;
        }

        #endregion

        /// <summary>
        /// Unpacks the book's first entry with this file name, in whatever folder of the book, into
        /// targetPath and returns where it went; an empty string when the book has no such entry.
        /// </summary>
        private string Extract(string targetPath, string filePath, string fileName)
        {
            // This lookup opens the archive once, and the extraction below opens it a second time.
            string entryPath = GetZipEntryPath(filePath, fileName);
            if (string.IsNullOrEmpty(entryPath))
            {
                return string.Empty;
            }

            CheckDirectory(targetPath);
            // The entry is placed flat under targetPath by its bare name, overwriting an earlier
            // file of that name. Entries with the same name in different archive folders would
            // land on the same path.
            string extracted = Path.Combine(targetPath, fileName);
            using (ZipArchive zip = ZipFile.OpenRead(filePath))
            {
                zip.GetEntry(entryPath).ExtractToFile(extracted, true);
            }
            return extracted;
        }

        /// <summary>
        /// Puts the file into the book in place of the entry with the same file name; false when the
        /// book has no such entry.
        /// </summary>
        private bool Pack(string filePath, string addFilePath)
        {
            string entryPath = GetZipEntryPath(filePath, Path.GetFileName(addFilePath));
            if (string.IsNullOrEmpty(entryPath))
            {
                return false;
            }

            using (ZipArchive zip = ZipFile.Open(filePath, ZipArchiveMode.Update))
            {
                // The old entry is deleted and the new one is created at the same full path, so
                // the replacement keeps its folder inside the archive.
                zip.GetEntry(entryPath).Delete();
                zip.CreateEntryFromFile(addFilePath, entryPath);
            }
            return true;
        }

        /// <summary>
        /// The full path inside the book of its first entry with this file name, or an empty
        /// string.
        /// </summary>
        private string GetZipEntryPath(string filePath, string entryName)
        {
            // An empty name returns at once without opening the archive. This is how an absent ncx
            // or cover name turns into an empty result.
            if (string.IsNullOrEmpty(entryName))
            {
                return string.Empty;
            }

            using (ZipArchive zip = ZipFile.OpenRead(filePath))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    // Name is the entry's last path segment, compared ignoring case. For example,
                    // "OEBPS/Content.OPF" matches "content.opf", and the first such entry in
                    // archive order wins.
                    if (entry.Name.Equals(entryName, StringComparison.OrdinalIgnoreCase))
                    {
                        return entry.FullName;
                    }
                }
            }
            return string.Empty;
        }
    }
}
