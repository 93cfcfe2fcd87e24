/*
 * Writes a zeroed .lef file holding one contact and checks that its phone number survives a long
 * photo path. The number and photo sit at fixed offsets inside the first record.
 */
using System;
using System.IO;
using System.Text;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using Xunit;

namespace CalleVex.Services.DeviceDataServiceImpl.Tests
{
    /// <summary>
    /// A phonebook file of the exchange routine (.lef): one contact with a photo path and a number.
    /// </summary>
    public class PhonebookFileLoaderTests
    {
        [Fact]
        public void ReadsTheNumberOfAContactWithALongPhotoPath()
        {
            // The first record starts at 124 + 50 * 96 = 4924, and 721 more bytes cover one
            // record.
            int record = 124 + 50 * 96;
            byte[] file = new byte[record + 721];
            // Byte 28 is set to 1, matching the single contact the test reads back.
            file[28] = 1;
            byte[] photo = Encoding.ASCII.GetBytes(@"C:\Users\Public\Pictures\Contacts\Minsu Kim.jpg");
            // The photo path starts at record offset 6 and is 47 bytes long, ending at 53, so it
            // stays clear of the number at offset 74.
            Array.Copy(photo, 0, file, record + 6, photo.Length);
            byte[] number = Encoding.ASCII.GetBytes("0101234");
            Array.Copy(number, 0, file, record + 74, number.Length);

            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, file);
                PhoneBookData data = new PhonebookFileLoader().LoadLefFileForamt(path);
                Assert.Equal("0101234", data.dataList[0].TelNum[0].TelNum);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
