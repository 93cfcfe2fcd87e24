/*
 * Turns a plain text file into an EPUB book. Convert builds the book's files in a working folder
 * named after the source file: mimetype, META-INF/container.xml, chapter pages cut from the text,
 * a title page, the package file content.opf and the navigation file toc.ncx. It then zips that
 * folder in two passes into a fixed subfolder of the user's Personal folder and deletes the
 * working folder. The first pass writes only the stored mimetype entry and the second adds
 * everything else. GenerateChapter's return value feeds GenerateOPF, so chapters must be written
 * before the package file.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Xml;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata
{
    public class EPubConverter : IEPubConverter
    {
        /// <summary>
        /// Returns the full path of the written .epub, or an empty string when either zip pass
        /// fails; for example, Novel.txt is built in C:\Temp\Ebook\Novel and saved as Novel.epub.
        /// </summary>
        public string Convert(string filePath)
        {
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            DirectoryInfo tempDirectory = CreateFolder(fileNameWithoutExtension);
            GenerateMimetype(tempDirectory);
            GenerateContainer(tempDirectory);

            // The count is one more than the number of chapter files written, so three chapters
            // give 4 and an empty text file gives 1; GenerateOPF relies on exactly this.
            uint chapterCount = GenerateChapter(tempDirectory, filePath);
            GenerateTitlePage(tempDirectory, fileNameWithoutExtension);

            GenerateOPF(tempDirectory, fileNameWithoutExtension, chapterCount);
            GenerateTOC(tempDirectory, fileNameWithoutExtension);

            // Joined with literal backslashes, like every path in this class, so the paths are
            // Windows-style.
            string destinationPath = Environment.GetFolderPath(
                Environment.SpecialFolder.Personal) + @"\quavilor\Kies\Ebook";

            if (!Directory.Exists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }

            bool result = false;

            // The second pass runs only if the archive holding mimetype was created, so result
            // stays false when the first pass fails.
            if (CompressFile(tempDirectory, destinationPath + @"\" + fileNameWithoutExtension + ".epub"))
            {
                result = AddToZipFile(tempDirectory, destinationPath + @"\" + fileNameWithoutExtension + ".epub");
            }

            // Clean up working directory.
            tempDirectory.Delete(true);

            if (result)
            {
                return destinationPath + @"\" + fileNameWithoutExtension + ".epub";
            }

            // An empty string tells the caller the conversion failed; the working folder has
            // already been deleted at this point.
            return string.Empty;
        }

        private DirectoryInfo CreateFolder(string fileNameWithoutExtension)
        {
            // The root is fixed, so converting two files with the same base name reuses the same
            // working folder.
            DirectoryInfo tempDirectory = new DirectoryInfo(@"C:\Temp\Ebook\" + fileNameWithoutExtension);

            // CreateSubdirectory also creates the working folder itself when it does not exist
            // yet, so no separate Create call is needed.
            tempDirectory.CreateSubdirectory("META-INF");
            tempDirectory.CreateSubdirectory("oebps");

            return tempDirectory;
        }

        private bool GenerateMimetype(DirectoryInfo tempDirectory)
        {
            // Write rather than WriteLine keeps the file to exactly the media type string with no
            // line break, and StreamWriter's default UTF-8 encoding adds no byte order mark.
            StreamWriter streamWriter = new StreamWriter(tempDirectory.FullName + @"\mimetype");
            streamWriter.Write("application/epub+zip");
            streamWriter.Close();

            return true;
        }

        private bool GenerateContainer(DirectoryInfo tempDirectory)
        {
            // container.xml tells readers where the package file lives; the full-path value below
            // must match the location GenerateOPF writes to, oebps/content.opf.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(tempDirectory.FullName + @"\META-INF\container.xml", UTF8Encoding.UTF8);

            xmlTextWriter.Formatting = Formatting.Indented;
            xmlTextWriter.WriteStartDocument();

            xmlTextWriter.WriteStartElement("container");
            xmlTextWriter.WriteAttributeString("version", "1.0");
            xmlTextWriter.WriteAttributeString("xmlns", "urn:oasis:names:tc:opendocument:xmlns:container");

            xmlTextWriter.WriteStartElement("rootfiles");

            xmlTextWriter.WriteStartElement("rootfile");
            xmlTextWriter.WriteAttributeString("full-path", "oebps/content.opf");
            xmlTextWriter.WriteAttributeString("media-type", "application/oebps-package+xml");
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteEndDocument();

            xmlTextWriter.Close();

            return true;
        }

        /// <summary>
        /// Writes a title page that shows the file name large and centred, followed by an empty
        /// second paragraph; GenerateOPF puts it first in the spine and GenerateTOC points its
        /// first entry at it.
        /// </summary>
        private bool GenerateTitlePage(DirectoryInfo tempDirectory, string fileNameWithoutExtension)
        {
            using (XmlTextWriter xmlTextWriter = new XmlTextWriter(string.Format(@"{0}\oebps\titlepage.xhtml", tempDirectory.FullName), UTF8Encoding.UTF8))
            {
                xmlTextWriter.Formatting = Formatting.Indented;

                xmlTextWriter.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
                xmlTextWriter.WriteComment("Created by Quavilor Kies 2.0 Ebook Plugin");
                xmlTextWriter.WriteStartElement("html");
                xmlTextWriter.WriteAttributeString("xmlns", "http://www.w3.org/1999/xhtml");
                xmlTextWriter.WriteAttributeString("xml:lang", "ko");
                xmlTextWriter.WriteStartElement("head");
                xmlTextWriter.WriteStartElement("meta");
                xmlTextWriter.WriteAttributeString("http-equiv", "content-type");
                xmlTextWriter.WriteAttributeString("content", "text/html;charset=utf-8");
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteStartElement("title");
                xmlTextWriter.WriteString(fileNameWithoutExtension);
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteStartElement("body");
                xmlTextWriter.WriteAttributeString("style", "margin-top:4.0em;");
                xmlTextWriter.WriteStartElement("p");
                xmlTextWriter.WriteAttributeString("style", "font-size:3.0em;margin-bottom:1.0em; text-align:center;");
                xmlTextWriter.WriteString(fileNameWithoutExtension);
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteStartElement("p");
                xmlTextWriter.WriteAttributeString("style", "font-size:2.0em;margin-top:1.0em; text-align:center;");
                xmlTextWriter.WriteString(string.Empty);
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.Close();
            }

            return true;
        }

        /// <summary>
        /// Cuts the text into chapter1.xhtml, chapter2.xhtml and so on. Lines are grouped into
        /// paragraphs, and paragraphs are added to a chapter until its text length reaches
        /// chapterSize. The return value is the next unused chapter number.
        /// </summary>
        private uint GenerateChapter(DirectoryInfo tempDirectory, string filePath)
        {
            // Counted in string characters of paragraph text and checked only between paragraphs,
            // so a chapter can run over. With paragraphs of 5000, 5000 and 3000 characters, the
            // total reaches 13000 after the third, and that chapter holds all three.
            const uint chapterSize = 11800;
            uint currentChapterSize = 0;

            uint chapterNumber = 0;

            // StreamReader still honours a byte order mark at the start of the file; without one,
            // the text is decoded with Encoding.Default.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(filePath, Encoding.Default))
            {
                chapterNumber = 1;

                // Each pass of this loop writes one chapter file. Because EndOfStream is tested
                // first, a new file is opened only while unread input remains.
                while (!reader.EndOfStream)
                {
                    XmlTextWriter xmlTextWriter = new XmlTextWriter(string.Format(@"{0}\oebps\chapter{1}.xhtml", tempDirectory.FullName, chapterNumber), UTF8Encoding.UTF8);

                    xmlTextWriter.Formatting = Formatting.Indented;

                    xmlTextWriter.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
                    xmlTextWriter.WriteComment("Created by Quavilor Kies 2.0 Ebook Plugin");
                    xmlTextWriter.WriteStartElement("html");
                    xmlTextWriter.WriteAttributeString("xmlns", "http://www.w3.org/1999/xhtml");
                    xmlTextWriter.WriteAttributeString("xml:lang", "ko");
                    xmlTextWriter.WriteStartElement("head");
                    xmlTextWriter.WriteStartElement("meta");
                    xmlTextWriter.WriteAttributeString("http-equiv", "content-type");
                    xmlTextWriter.WriteAttributeString("content", "text/html;charset=utf-8");
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteStartElement("title");
                    // The working folder is named after the source file, so each chapter's title
                    // matches the book title.
                    xmlTextWriter.WriteString(Path.GetFileNameWithoutExtension(tempDirectory.FullName));
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteStartElement("body");
                    xmlTextWriter.WriteAttributeString("class", "book");

                    // Adds paragraphs until the running length reaches chapterSize or the input
                    // ends; currentChapterSize carries the total across paragraphs.
                    while (currentChapterSize < chapterSize)
                    {
                        if (reader.EndOfStream)
                            break;

                        string resultLine = string.Empty;

                        // Paragraph scanning
                        string prevLine = string.Empty;

                        // Joins up to 100 lines with no separator. It stops after a line that is
                        // empty or, once trimmed, ends with a period, !, ?, a quote, ] or ). For
                        // example, "He said" followed by "hello." becomes one paragraph, "He
                        // saidhello.".
                        for (int i = 0; i < 100; i++)
                        {
                            if (reader.EndOfStream)
                                break;

                            prevLine = reader.ReadLine();
                            resultLine += prevLine;

                            if (prevLine == string.Empty || prevLine.Trim().EndsWith(".") || prevLine.Trim().EndsWith("!")
                                || prevLine.Trim().EndsWith("?") || prevLine.Trim().EndsWith("'")
                                || prevLine.Trim().EndsWith("]") || prevLine.Trim().EndsWith(")")
                                || prevLine.Trim().EndsWith("\"") || prevLine.Trim().StartsWith("\r\n"))
                            {
                                break;
                            }
                        }

                        // WriteString escapes characters such as & and <, so raw text cannot break
                        // the XHTML.
                        xmlTextWriter.WriteStartElement("p");
                        xmlTextWriter.WriteString(resultLine);
                        xmlTextWriter.WriteEndElement();

                        // When a blank source line ended the paragraph, an empty paragraph with a
                        // 1em line height follows it, so blank lines in the text still show as
                        // gaps.
                        if (prevLine == string.Empty)
                        {
                            // 한 줄 건너 띄기
                            xmlTextWriter.WriteStartElement("p");
                            xmlTextWriter.WriteAttributeString("style", "line-height:1.0em;");
                            xmlTextWriter.WriteEndElement();
                        }

                        // Only the paragraph text counts toward the limit; markup and spacer
                        // paragraphs add nothing.
                        currentChapterSize += (uint)resultLine.Length;
                    }
                    // Reset so the next chapter starts counting from zero.
                    currentChapterSize = 0;

                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.Close();

                    // Incremented after every file, which leaves the counter one past the last
                    // chapter written when the loop ends.
                    chapterNumber++;
                }
            }

            return chapterNumber;
        }

        /// <summary>
        /// Writes the NCX navigation file with two entries: the title page and the start of the
        /// text. Depth and page counts are written as zero.
        /// </summary>
        private bool GenerateTOC(DirectoryInfo tempDirectory, string title)
        {
            using (XmlTextWriter xmlTextWriter = new XmlTextWriter(tempDirectory.FullName + @"\oebps\toc.ncx", UTF8Encoding.UTF8))
            {
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.WriteStartDocument();
                xmlTextWriter.WriteDocType("ncx", "-//NISO//DTD ncx 2005-1//EN", "http://www.daisy.org/z3986/2005/ncx-2005-1.dtd", null);
                xmlTextWriter.WriteComment("Created by Quavilor Kies 2.0 Ebook Plugin");
                xmlTextWriter.WriteStartElement("ncx");
                xmlTextWriter.WriteAttributeString("xmlns", "http://www.daisy.org/z3986/2005/ncx/");
                xmlTextWriter.WriteAttributeString("version", "2005-1");
                xmlTextWriter.WriteAttributeString("xml:lang", "ko");

                xmlTextWriter.WriteStartElement("head");
                xmlTextWriter.WriteStartElement("meta");
                xmlTextWriter.WriteAttributeString("name", "dtb:uid");
                // A new GUID is generated on every call for the dtb:uid value.
                xmlTextWriter.WriteAttributeString("content", Guid.NewGuid().ToString());
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteStartElement("meta");
                xmlTextWriter.WriteAttributeString("name", "dtb:depth");
                xmlTextWriter.WriteAttributeString("content", "0");
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteStartElement("meta");
                xmlTextWriter.WriteAttributeString("name", "dtb:totalPageCount");
                xmlTextWriter.WriteAttributeString("content", "0");
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteStartElement("meta");
                xmlTextWriter.WriteAttributeString("name", "dtb:maxPageNumber");
                xmlTextWriter.WriteAttributeString("content", "0");
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("docTitle");
                xmlTextWriter.WriteStartElement("text");
                xmlTextWriter.WriteString(title);
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("navMap");
                xmlTextWriter.WriteAttributeString("id", Guid.NewGuid().ToString());

                xmlTextWriter.WriteStartElement("navPoint");
                xmlTextWriter.WriteAttributeString("id", Guid.NewGuid().ToString());
                xmlTextWriter.WriteAttributeString("playOrder", "1");

                xmlTextWriter.WriteStartElement("navLabel");
                xmlTextWriter.WriteStartElement("text");
                xmlTextWriter.WriteString("Title Page");
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("content");
                xmlTextWriter.WriteAttributeString("src", "titlepage.xhtml");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                // The second entry always targets chapter1.xhtml; later chapters have no entry
                // here and are reached through the spine order in content.opf.
                xmlTextWriter.WriteStartElement("navPoint");
                xmlTextWriter.WriteAttributeString("id", Guid.NewGuid().ToString());
                xmlTextWriter.WriteAttributeString("playOrder", "2");

                xmlTextWriter.WriteStartElement("navLabel");
                xmlTextWriter.WriteStartElement("text");
                xmlTextWriter.WriteString("Contents");
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("content");
                xmlTextWriter.WriteAttributeString("src", "chapter1.xhtml");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();

                xmlTextWriter.Close();
            }

            return true;
        }

        /// <summary>
        /// Writes the package file: metadata, a manifest of every file, and a spine that sets
        /// reading order. Chapter entries come from chapterCount, so GenerateChapter must run
        /// first.
        /// </summary>
        private bool GenerateOPF(DirectoryInfo tempDirectory, string title, uint chapterCount)
        {
            using (XmlTextWriter xmlTextWriter = new XmlTextWriter(tempDirectory.FullName + @"\oebps\content.opf", UTF8Encoding.UTF8))
            {
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.WriteStartDocument();
                xmlTextWriter.WriteComment("Created by Quavilor Kies 2.0 Ebook Plugin");
                xmlTextWriter.WriteStartElement("package");
                xmlTextWriter.WriteAttributeString("xmlns", "http://www.idpf.org/2007/opf");
                xmlTextWriter.WriteAttributeString("version", "2.0");
                // BookId names the id given to dc:identifier below, tying the package to its
                // identifier element.
                xmlTextWriter.WriteAttributeString("unique-identifier", "BookId");

                // Metadata
                xmlTextWriter.WriteStartElement("metadata");
                xmlTextWriter.WriteAttributeString("xmlns:dc", "http://purl.org/dc/elements/1.1/");
                xmlTextWriter.WriteAttributeString("xmlns:opf", "http://www.idpf.org/2007/opf");

                xmlTextWriter.WriteStartElement("dc:identifier");
                xmlTextWriter.WriteAttributeString("id", "BookId");
                // A fresh GUID on every conversion, so converting the same text twice yields books
                // with different identifiers.
                xmlTextWriter.WriteString(Guid.NewGuid().ToString());
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("dc:title");
                xmlTextWriter.WriteString(title);
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("dc:creator");
                xmlTextWriter.WriteString(string.Empty);
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("dc:date");
                // Uses the current culture's short date format, so the written text varies with
                // the machine's regional settings.
                xmlTextWriter.WriteString(DateTime.Now.Date.ToShortDateString());
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("dc:language");
                // The two-letter code of the current culture, for example "en" under en-US, chosen
                // independently of the xml:lang written in the pages.
                xmlTextWriter.WriteString(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                // Files
                xmlTextWriter.WriteStartElement("manifest");

                xmlTextWriter.WriteStartElement("item");
                // The id "ncx" is what the spine's toc attribute refers to, so both must stay the
                // same.
                xmlTextWriter.WriteAttributeString("id", "ncx");
                xmlTextWriter.WriteAttributeString("href", "toc.ncx");
                xmlTextWriter.WriteAttributeString("media-type", "application/x-dtbncx+xml");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("item");
                xmlTextWriter.WriteAttributeString("id", "titlepage");
                xmlTextWriter.WriteAttributeString("href", "titlepage.xhtml");
                xmlTextWriter.WriteAttributeString("media-type", "application/xhtml+xml");
                xmlTextWriter.WriteEndElement();

                // Uses "less than" because chapterCount is one past the last chapter: a count of 4
                // lists chapter1 to chapter3. The ids must match the spine idrefs below.
                for (int i = 1; i < chapterCount; i++ )
                {
                    xmlTextWriter.WriteStartElement("item");
                    xmlTextWriter.WriteAttributeString("id", "chapter" + i);
                    xmlTextWriter.WriteAttributeString("href", "chapter" + i + ".xhtml");
                    xmlTextWriter.WriteAttributeString("media-type", "application/xhtml+xml");
                    xmlTextWriter.WriteEndElement();
                }
                
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("spine");
                xmlTextWriter.WriteAttributeString("toc", "ncx");

                // The title page comes first in reading order, ahead of the chapters.
                xmlTextWriter.WriteStartElement("itemref");
                xmlTextWriter.WriteAttributeString("idref", "titlepage");
                xmlTextWriter.WriteEndElement();

                for (int i = 1; i < chapterCount; i++)
                {
                    xmlTextWriter.WriteStartElement("itemref");
                    xmlTextWriter.WriteAttributeString("idref", string.Format("chapter{0}", i));
                    xmlTextWriter.WriteEndElement();
                }

                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();

                xmlTextWriter.Close();
            }

            return true;
        }

        /// <summary>
        /// Starts the book with the "mimetype" entry, stored and first, as EPUB readers expect.
        /// </summary>
        private bool CompressFile(DirectoryInfo tempDirectory, string outputFileName)
        {
            try
            {
                // File.Create overwrites any earlier book with the same name. Disposing the
                // archive also closes the file stream, which the Update pass needs before it can
                // reopen the file.
                using (ZipArchive zip = new ZipArchive(File.Create(outputFileName), ZipArchiveMode.Create))
                {
                    // Nothing else is added in this pass, which guarantees that mimetype is the
                    // archive's first entry.
                    zip.CreateEntryFromFile(tempDirectory.FullName + @"\mimetype", "mimetype", CompressionLevel.NoCompression);
                }
            }
            catch (Exception ex)
            {
                // The error goes to the console, and false makes Convert skip the second pass.
                Console.WriteLine(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reopens the archive from CompressFile and adds every other file from the working folder,
        /// keeping the folder layout in the entry names.
        /// </summary>
        private bool AddToZipFile(DirectoryInfo tempDirectory, string outputFileName)
        {
            try
            {
                // Update mode keeps the mimetype entry already written and appends new entries
                // after it.
                using (ZipArchive zip = ZipFile.Open(outputFileName, ZipArchiveMode.Update))
                {
                    foreach (string file in Directory.GetFiles(tempDirectory.FullName, "*.*", SearchOption.AllDirectories))
                    {
                        // Strips the working folder prefix and switches to forward slashes; for
                        // example, the file oebps\chapter1.xhtml under the working folder becomes
                        // the entry "oebps/chapter1.xhtml".
                        string entryName = file.Substring(tempDirectory.FullName.Length + 1).Replace('\\', '/');
                        // Skipping mimetype avoids a second, compressed copy of the entry written
                        // by CompressFile.
                        if (entryName != "mimetype")
                            zip.CreateEntryFromFile(file, entryName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Returning false makes Convert report failure with an empty string.
                Console.WriteLine(ex.ToString());
                return false;
            }

            return true;
        }
    }
}
