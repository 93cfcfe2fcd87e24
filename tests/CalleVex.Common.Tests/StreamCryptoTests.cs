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
    }
}
