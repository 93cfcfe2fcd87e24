using System.Reflection;
using System.Text;
using Kies.Interface.Device;
using Xunit;

namespace Kies.Common.DeviceService.Tests
{
    public class DeviceServiceTests
    {
        // A transfer to the device sends each file name once: the same name in another folder,
        // in another case, is dropped, as the asynchronous transfer does with FileNameComparer.
        [Fact]
        public void TransferSendsEachFileNameOnce()
        {
            TransferDeviceASyncParam param = new TransferDeviceASyncParam(null,
                new[] { "C:/Music/Song.mp3", "D:/Other/song.MP3", "C:/Music/Other.mp3" }, null);

            param.DuplicateFilesToSingleFile(new FileNameComparer());

            Assert.Equal(new[] { "C:/Music/Song.mp3", "C:/Music/Other.mp3" }, param.SourcePath);
        }

        private static byte[] Decode(string text)
        {
            MethodInfo decode = typeof(FileNameComparer).Assembly
                .GetType("Kies.Common.DeviceService.MetafileCreater")
                .GetMethod("QuotedPrintableDecode", BindingFlags.Public | BindingFlags.Static);
            return (byte[])decode.Invoke(null, new object[] { Encoding.ASCII.GetBytes(text) });
        }

        // The metafile reply of the phone comes quoted-printable: escapes become bytes, soft line
        // breaks go, and a last "=" without two bytes after it is dropped.
        [Fact]
        public void MetafileReplyIsQuotedPrintableDecoded()
        {
            Assert.Equal("caf\u00e9 ok", Encoding.UTF8.GetString(Decode("caf=C3=A9 =\r\nok")));
            Assert.Equal("abC", Encoding.ASCII.GetString(Decode("ab=C")));
        }
    }
}
