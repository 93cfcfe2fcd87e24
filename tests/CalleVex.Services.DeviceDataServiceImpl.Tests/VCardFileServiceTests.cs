/*
 * Exercises VCardUtil reading and writing vCard files in a temporary folder. Reads goes through
 * every given path, and Read takes one file's first card. Tests cover folded and quoted-printable
 * lines, mapping type parameters to phone and address types, a save-then-reload round trip, and
 * text outside BEGIN/END blocks. Each test instance creates its folder in the constructor and
 * deletes it in Dispose.
 */
using System;
using System.IO;
using CalleVex.Common.Data;
using CalleVex.Common.Util.VCardUtil;
using Xunit;

namespace CalleVex.Services.DeviceDataServiceImpl.Tests
{
    /// <summary>
    /// vCard files as the local phone book service reads and writes them (its load and save run
    /// on WPF state notifications, so the files are read here through the same reader).
    /// </summary>
    public class VCardFileServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own uniquely named
        /// folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "vcf-" + Guid.NewGuid().ToString("N"));

        public VCardFileServiceTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes files that tests saved, such as copy.vcf.
            Directory.Delete(_folder, true);
        }

        private static PhonebookItems Load(params string[] paths)
        {
            // What the phone book file service does with the .vcf files it opens.
            return new VCardUtil().Reads(paths);
        }

        [Fact]
        public void LoadsEveryCardWithFoldedAndQuotedPrintableValues()
        {
            string path = Path.Combine(_folder, "contacts.vcf");
            // The first card continues its NOTE with a quoted-printable soft break ("=" at line
            // end). The second continues TITLE on a line starting with a space, so "Lead" + "er"
            // must rejoin as "Leader".
            File.WriteAllText(path,
                "BEGIN:VCARD\r\n" +
                "VERSION:2.1\r\n" +
                "N:Kim;Minsu;;;\r\n" +
                "TEL;CELL:010-1234-5678\r\n" +
                "TEL;WORK;FAX:02-555-0000\r\n" +
                "EMAIL;INTERNET:minsu@example.com\r\n" +
                "NOTE;ENCODING=QUOTED-PRINTABLE:Caf=C3=A9 =\r\n" +
                "au lait\r\n" +
                "END:VCARD\r\n" +
                "BEGIN:VCARD\r\n" +
                "VERSION:3.0\r\n" +
                "N:Lee;Jiwoo;;Dr.;\r\n" +
                "ORG:Harbor Works;Design\r\n" +
                "TITLE:Lead\r\n" +
                " er\r\n" +
                "item1.TEL;TYPE=HOME:031-000-1111\r\n" +
                "END:VCARD\r\n");

            PhonebookItems data = Load(path);

            Assert.Equal(2, data.Count);
            PhonebookItem first = data[0];
            Assert.Equal("Kim", first.LastName);
            Assert.Equal("Minsu", first.FirstName);
            Assert.Equal("010-1234-5678", first.TelNum[0].TelNum);
            // CELL maps to Mobile, and WORK;FAX to FaxBusiness, in the order the TEL lines appear.
            Assert.Equal(TelNumbers.TEL_TYPE.Mobile, first.TelNum[0].TelType);
            Assert.Equal(TelNumbers.TEL_TYPE.FaxBusiness, first.TelNum[1].TelType);
            Assert.Equal("minsu@example.com", first.Email[0].Value);
            // The bytes C3 A9 must decode as UTF-8 to "é", and the soft break joins "Café " with
            // "au lait".
            Assert.Equal("Café au lait", first.Memo);

            PhonebookItem second = data[1];
            // The fourth N component becomes TitleName, and only the first ORG component becomes
            // CompanyName.
            Assert.Equal("Dr.", second.TitleName);
            Assert.Equal("Harbor Works", second.CompanyName);
            Assert.Equal("Leader", second.JobTitle);
            // The "item1." group prefix must not stop the TEL line from being read, and TYPE=HOME
            // maps to LandlinePrivate.
            Assert.Equal(TelNumbers.TEL_TYPE.LandlinePrivate, second.TelNum[0].TelType);
        }

        [Fact]
        public void SavedCardsReadBackTheSame()
        {
            string source = Path.Combine(_folder, "one.vcf");
            File.WriteAllText(source,
                "BEGIN:VCARD\r\nN:Park;Sora;;;\r\nTEL;CELL;HOME:010-9999-0000\r\nADR;WORK:;;1 Main St;Busan;;48000;KR\r\nEND:VCARD\r\n");
            PhonebookItems data = Load(source);

            string copy = Path.Combine(_folder, "copy.vcf");
            // Save returns the path it wrote, which is then read back through the same reader.
            Assert.Equal(copy, new VCardUtil().Save(copy, data));
            PhonebookItem back = Load(copy)[0];

            Assert.Equal("Park", back.LastName);
            Assert.Equal("Sora", back.FirstName);
            // CELL;HOME combines into MobilePrivate. The ADR fields are positional: street third,
            // locality fourth, postal code sixth, with WORK mapping to Office.
            Assert.Equal(TelNumbers.TEL_TYPE.MobilePrivate, back.TelNum[0].TelType);
            Assert.Equal("1 Main St", back.Address[0].AddrStreet);
            Assert.Equal("Busan", back.Address[0].AddrLocality);
            Assert.Equal("48000", back.Address[0].AddrPostalCode);
            Assert.Equal(NormalData.TYPE.Office, back.Address[0].AddrType);
        }

        [Fact]
        public void ReadsTheFirstCardOfEachFileAndNothingOutsideCards()
        {
            string a = Path.Combine(_folder, "a.vcf");
            string b = Path.Combine(_folder, "b.vcf");
            // The N line before BEGIN:VCARD is ignored, and b.vcf holds no card, so Read gives
            // null for it and Reads over both files yields one item.
            File.WriteAllText(a, "N:Outside;Card;;;\r\nBEGIN:VCARD\r\nN:Choi;Hana;;;\r\nEND:VCARD\r\n");
            File.WriteAllText(b, "no cards here\r\n");

            Assert.Equal("Choi", new VCardUtil().Read(a).LastName);
            Assert.Null(new VCardUtil().Read(b));
            Assert.Single(Load(a, b));
        }
    }
}
