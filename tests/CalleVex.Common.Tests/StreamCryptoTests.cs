using System.IO;
using System.Text;
using CalleVex.Common.Util;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class StreamCryptoTests
    {
        static StreamCryptoTests()
        {
            // The log writes through the Windows debug output, which Mono lacks: keep it to
            // fatal messages, as the program's LogLevel setting allows.
            RegistryManager.SetValue("", "LogLevel", ((int)LOG_LEVEL.FATAL).ToString());
        }

        // A PIMS data file is saved encrypted behind its header and read back whole.
        [Theory]
        [InlineData(5)]
        [InlineData(600)]
        public void SavedFileGivesBackHeaderAndData(int length)
        {
            string path = Path.GetTempFileName();
            try
            {
                byte[] data = new byte[length];
                for (int i = 0; i < length; i++)
                    data[i] = (byte)('a' + i % 26);

                Assert.True(new StreamCrypto(path).SaveToFileStream(new HeaderData("2.0", "secret"), new MemoryStream(data)));

                StreamCrypto reader = new StreamCrypto(path);
                reader.Initialize();
                Assert.Equal("2.0", reader.GetHeaderData().version);
                Assert.Equal("secret", reader.GetHeaderData().password);
                Assert.Equal(Encoding.ASCII.GetString(data), Encoding.ASCII.GetString(reader.LoadStream().ToArray()));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The header ends where a block ends in padding; an indent of the header's own XML that
        // falls on a block's end (a diary saved with a password of some lengths) does not end it.
        [Fact]
        public void HeaderOfAnyPasswordLengthIsReadBack()
        {
            string path = Path.GetTempFileName();
            try
            {
                for (int length = 0; length < 64; length++)
                {
                    string password = new string('p', length);
                    Assert.True(new StreamCrypto(path).SaveToFileStream(new HeaderData("1.15", password, "Kies", null), new MemoryStream(Encoding.ASCII.GetBytes("diary"))));

                    StreamCrypto reader = new StreamCrypto(path);
                    reader.Initialize();
                    Assert.Equal(password, reader.GetHeaderData().password);
                    Assert.Equal("diary", Encoding.ASCII.GetString(reader.LoadStream().ToArray()));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
