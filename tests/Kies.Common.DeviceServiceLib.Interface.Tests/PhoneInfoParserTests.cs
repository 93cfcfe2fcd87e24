/*
 * Checks PhoneInfoParser on a temporary text file with bracketed section headers, key=value
 * properties and comma-separated DB lines, and checks that a missing file yields no sections.
 */
using System.IO;
using Kies.Common.DeviceServiceLib.Util;
using Xunit;

namespace Kies.Common.DeviceServiceLib.Interface.Tests
{
    public class PhoneInfoParserTests
    {
        private static PhoneInfoParser ParseText(string text)
        {
            // The temporary file is deleted in finally even if Parse throws; the returned parser
            // keeps what it read.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, text);
                PhoneInfoParser parser = new PhoneInfoParser();
                parser.Parse(path);
                return parser;
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SectionsPropertiesAndDbLinesAreRead()
        {
            // The header line before any section adds no section, "GT-I 9000" is read back without
            // its space, and the line "Empty", which has no '=', gives an empty value.
            PhoneInfoParser parser = ParseText(
                "header line\r\n[PhoneInfo]\r\nModel=GT-I 9000\r\nEmpty\r\n[DB]\r\nA=Contact,,vcf,1024,7\r\nB=Memo,txt\r\n");

            Assert.Equal(2, parser.PhoneInfoElements.Count);
            Assert.Equal("GT-I9000", parser.GetProperty("[PhoneInfo]", "Model"));
            Assert.Equal("", parser.GetProperty("[PhoneInfo]", "Empty"));
            Assert.Equal("", parser.GetProperty("[Missing]", "Model"));

            // The lookup "contact" finds "Contact", and "A=Contact,,vcf,1024,7" fills Type, Size
            // and Reserved from its third to fifth fields, while "B=Memo,txt" gives no
            // DBInfoStruct.
            DBInfoStruct db = parser.GetDBValue("[DB]", "contact");
            Assert.Equal("vcf", db.Type);
            Assert.Equal(1024, db.Size);
            Assert.Equal(7, db.Reserved);
            Assert.Null(parser.GetDBValue("[DB]", "Memo"));

            // SearchDBField returns the raw line value, and here "contact" does not match
            // "Contact".
            Assert.Equal("Memo,txt", parser.SearchDBField("[DB]", "Memo"));
            Assert.Equal("", parser.SearchDBField("[DB]", "contact"));
        }

        [Fact]
        public void MissingFileLeavesNoSections()
        {
            PhoneInfoParser parser = new PhoneInfoParser();
            parser.Parse(Path.Combine(Path.GetTempPath(), "no-such-phoneinfo.txt"));
            Assert.Empty(parser.PhoneInfoElements);
        }
    }
}
