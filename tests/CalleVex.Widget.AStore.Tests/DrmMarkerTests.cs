/*
 * Builds app files with a chosen marker after 256 zero bytes. It checks that
 * AStoreDrmUtil.ParseContentsHeader accepts only the marked file and reads the rights URL, content
 * id and shop id from the XML header that follows.
 */
using System.IO;
using System.Text;
using CalleVex.Widget.AStore.Controllers.Utils;
using Xunit;

namespace CalleVex.Widget.AStore.Tests
{
    // The header check that CheckDRM_Bada runs on each app file: a file with the DRM marker after
    // its first 256 bytes goes to the purchase and rights exchange, any other file is sideloaded.
    public class DrmMarkerTests
    {
        /// <summary>
        /// File layout: 256 zero bytes, the marker, 26 zero bytes, an XML header, then 64 zero
        /// bytes. It is built in memory and written to a new temp file in one go.
        /// </summary>
        private static string WriteAppFile(string marker)
        {
            string path = Path.GetTempFileName();
            using (var stream = new MemoryStream())
            {
                stream.Write(new byte[256], 0, 256);
                byte[] head = Encoding.ASCII.GetBytes(marker);
                stream.Write(head, 0, head.Length);
                stream.Write(new byte[26], 0, 26);
                byte[] xml = Encoding.ASCII.GetBytes("<sadxmlhdr><RIURL>http://localhost/ri</RIURL><CID>c-7</CID><SID>s-3</SID></sadxmlhdr>");
                stream.Write(xml, 0, xml.Length);
                stream.Write(new byte[64], 0, 64);
                File.WriteAllBytes(path, stream.ToArray());
            }
            return path;
        }

        [Fact]
        public void AMarkedFileIsADrmProductAndAnUnmarkedOneIsNot()
        {
            string marked = WriteAppFile("QUAVILORAPPSDRM");
            string plain = WriteAppFile("PLAINAPPPACKAGE");
            try
            {
                string url, cid, shop;
                Assert.True(AStoreDrmUtil.ParseContentsHeader(marked, out url, out cid, out shop));
                Assert.Equal("http://localhost/ri", url);
                Assert.Equal("c-7", cid);
                Assert.Equal("s-3", shop);

                // Both files carry the same XML header, so the unmarked file being refused, with
                // cid set to empty, shows that the marker alone decides.
                Assert.False(AStoreDrmUtil.ParseContentsHeader(plain, out url, out cid, out shop));
                Assert.Equal(string.Empty, cid);
            }
            finally
            {
                File.Delete(marked);
                File.Delete(plain);
            }
        }
    }
}
