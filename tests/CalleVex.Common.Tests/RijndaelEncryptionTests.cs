using System.IO;
using CalleVex.Common.Data;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class RijndaelEncryptionTests
    {
        // The login token carries random bytes ahead of its fields; decryption gives the fields alone.
        [Fact]
        public void TokenDecryptsToItsFields()
        {
            RijndaelEncryption rijndael = new RijndaelEncryption();

            string token = rijndael.TokenDataEncryption("12", "kim", "Kim", "0", "19800101");

            Assert.StartsWith("TKN12|kim|Kim|0|19800101|", rijndael.TokenDataDecryption(token));
        }

        // A damaged file decrypts to nothing usable, but the call ends and lets go of both files.
        [Fact]
        public void DamagedFileReleasesItsFiles()
        {
            string plain = Path.GetTempFileName(), encrypted = Path.GetTempFileName(), decrypted = Path.GetTempFileName();
            try
            {
                File.WriteAllText(plain, "memo text");
                RijndaelEncryption rijndael = new RijndaelEncryption();
                rijndael.EncryptFile(plain, encrypted);
                byte[] bytes = File.ReadAllBytes(encrypted);
                bytes[bytes.Length - 1] ^= 0xFF;
                File.WriteAllBytes(encrypted, bytes);

                rijndael.DecryptFile(encrypted, decrypted);

                File.Open(encrypted, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
                File.Open(decrypted, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
            }
            finally
            {
                File.Delete(plain);
                File.Delete(encrypted);
                File.Delete(decrypted);
            }
        }
    }
}
