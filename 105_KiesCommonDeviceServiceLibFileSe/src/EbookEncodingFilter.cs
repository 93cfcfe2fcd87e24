// Turns a text file into the EPUB book that a device's e-book folder takes (FilterMgr.MakeEbookFilter
// names the target "<name>.epub"): written for the gap in this part. The book holds the text as one
// XHTML chapter; the mimetype entry comes first and is stored uncompressed, as EPUB asks.
using System;
using System.IO;
using System.Security;
using System.Text;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class EbookEncodingFilter : FileFilter
    {
        public EbookEncodingFilter()
            : base()
        {
        }

        public override void Do()
        {
            base.Do();

            string sourcePath = (string)_inParams[0].param;
            string targetPath = TempFolderPath + (string)_inParams[1].param;

            if (!Directory.Exists(TempFolderPath))
                Directory.CreateDirectory(TempFolderPath);

            WriteEpub(sourcePath, targetPath);

            _outParams.Add(new FilterParam(ParamType.eEbookFile, targetPath));

            if (IsLastFilter)
                TransferFile(_FileJob, targetPath);
        }

        protected override void InParamCheck()
        {
            base.InParamCheck();

            if (_inParams.Count != 2)
                throw new ArgumentException("parameter count is invalid");

            if (_inParams[0].paramType != ParamType.eEbookFile)
                throw new ArgumentException("parameter type is invalid");
        }

        private static void WriteEpub(string sourcePath, string targetPath)
        {
            string title = SecurityElement.Escape(Path.GetFileNameWithoutExtension(sourcePath));
            StringBuilder body = new StringBuilder();
            // The reader detects a byte order mark; text without one is read in the system code page.
            using (StreamReader reader = new StreamReader(sourcePath, Encoding.Default, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    body.AppendFormat("<p>{0}</p>\n", SecurityElement.Escape(line));
            }

            if (File.Exists(targetPath))
                File.Delete(targetPath);

            using (ZipOutputStream zip = new ZipOutputStream(File.Create(targetPath)))
            {
                zip.UseZip64 = UseZip64.Off;
                Add(zip, "mimetype", "application/epub+zip", true);
                Add(zip, "META-INF/container.xml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
                    "<container version=\"1.0\" xmlns=\"urn:oasis:names:tc:opendocument:xmlns:container\">" +
                    "<rootfiles><rootfile full-path=\"OEBPS/content.opf\" media-type=\"application/oebps-package+xml\"/></rootfiles></container>",
                    false);
                Add(zip, "OEBPS/content.opf",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
                    "<package xmlns=\"http://www.idpf.org/2007/opf\" version=\"2.0\" unique-identifier=\"id\">" +
                    "<metadata xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><dc:title>" + title + "</dc:title>" +
                    "<dc:language>und</dc:language><dc:identifier id=\"id\">" + Guid.NewGuid().ToString() + "</dc:identifier></metadata>" +
                    "<manifest><item id=\"ncx\" href=\"toc.ncx\" media-type=\"application/x-dtbncx+xml\"/>" +
                    "<item id=\"text\" href=\"text.xhtml\" media-type=\"application/xhtml+xml\"/></manifest>" +
                    "<spine toc=\"ncx\"><itemref idref=\"text\"/></spine></package>",
                    false);
                Add(zip, "OEBPS/toc.ncx",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
                    "<ncx xmlns=\"http://www.daisy.org/z3986/2005/ncx/\" version=\"2005-1\"><head/><docTitle><text>" + title + "</text></docTitle>" +
                    "<navMap><navPoint id=\"text\" playOrder=\"1\"><navLabel><text>" + title + "</text></navLabel>" +
                    "<content src=\"text.xhtml\"/></navPoint></navMap></ncx>",
                    false);
                Add(zip, "OEBPS/text.xhtml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
                    "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>" + title + "</title></head><body>\n" +
                    body.ToString() + "</body></html>",
                    false);
            }
        }

        private static void Add(ZipOutputStream zip, string name, string text, bool stored)
        {
            byte[] data = new UTF8Encoding(false).GetBytes(text);
            ZipEntry entry = new ZipEntry(name);
            entry.Size = data.Length;
            if (stored)
            {
                Crc32 crc = new Crc32();
                crc.Update(data);
                entry.Crc = crc.Value;
                entry.CompressedSize = data.Length;
                entry.CompressionMethod = CompressionMethod.Stored;
            }
            zip.PutNextEntry(entry);
            zip.Write(data, 0, data.Length);
            zip.CloseEntry();
        }
    }
}
