using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Interface.Multimedia;
using Xunit;

namespace Kies.Common.DeviceServiceLib.FileService.Tests
{
    public class FileServiceFilterTests
    {
        [Fact]
        public void TextBookIsPackedAsEpubAndHandedOn()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                string source = Path.Combine(dir, "story.txt");
                File.WriteAllText(source, "first <line>\r\nsecond & last", Encoding.UTF8);

                string handedOn = null;
                EbookEncodingFilter filter = new EbookEncodingFilter();
                filter.TempFolderPath = dir + Path.DirectorySeparatorChar;
                filter.TransferFile = (job, path) => handedOn = path;
                filter.IsLastFilter = true;
                filter.AddParam(new FilterParam(ParamType.eEbookFile, source));
                filter.AddParam(new FilterParam(ParamType.eEbookFile, "story.epub"));
                filter.Do();

                Assert.Equal(Path.Combine(dir, "story.epub"), handedOn);
                // EPUB readers look for the uncompressed mimetype entry at the start of the file.
                Assert.Equal("mimetypeapplication/epub+zip", Encoding.ASCII.GetString(File.ReadAllBytes(handedOn), 30, 28));
                using (ZipArchive zip = ZipFile.OpenRead(handedOn))
                {
                    Assert.NotNull(zip.GetEntry("META-INF/container.xml"));
                    Assert.NotNull(zip.GetEntry("OEBPS/content.opf"));
                    using (StreamReader reader = new StreamReader(zip.GetEntry("OEBPS/text.xhtml").Open()))
                    {
                        string text = reader.ReadToEnd();
                        Assert.Contains("<p>first &lt;line&gt;</p>", text);
                        Assert.Contains("<p>second &amp; last</p>", text);
                    }
                }
                Assert.Equal(ParamType.eEbookFile, filter.OutParams.Single().paramType);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void EbookFilterRefusesWrongParameters()
        {
            EbookEncodingFilter filter = new EbookEncodingFilter();
            filter.AddParam(new FilterParam(ParamType.eMp3File, "a.txt"));
            filter.AddParam(new FilterParam(ParamType.eEbookFile, "a.epub"));
            Assert.Throws<System.ArgumentException>(() => filter.Do());
        }

        [Fact]
        public void FileKindsAreFoundByExtension()
        {
            IFileFormatManager formats = new FileFormat();

            EMediaType mp3 = formats.RetrieveFileMediaType(@"C:\Music\Song.MP3");
            Assert.Equal(EMediaType.MP3, mp3);
            Assert.Equal(EMediaType.Music, mp3 & EMediaType.Music);
            Assert.Equal(EMediaType.Movie, formats.RetrieveFileMediaType("clip.m4v") & EMediaType.Movie);
            Assert.Equal(EMediaType.Image, formats.RetrieveFileMediaType("photo.jpeg") & EMediaType.Image);
            Assert.Equal(EMediaType.eBook, formats.RetrieveFileMediaType("book.txt") & EMediaType.eBook);

            // A playlist is music, but it is the playlist kind that gets no conversion filters.
            EMediaType list = formats.RetrieveFileMediaType("mix.m3u");
            Assert.Equal(list, list & EMediaType.PlayList);
            Assert.NotEqual(mp3, mp3 & EMediaType.PlayList);

            Assert.Equal(EMediaType.MT_UNKNOWN, formats.RetrieveFileMediaType("notes.xyz"));
            Assert.True(formats.KiesSupportFileFormat("FLAC"));
            Assert.False(formats.KiesSupportFileFormat(".xyz"));
            Assert.Equal("MP4(M4A)", formats.GetMediaTypeString("a.aac"));
            Assert.Equal("JPG", formats.GetMediaTypeString(EMediaType.MT_PHOTO_JPG));
        }
    }
}
