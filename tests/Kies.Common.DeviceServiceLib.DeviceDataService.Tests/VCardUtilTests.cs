/*
 * Reads a file holding a version 2.1 card and a version 3.0 card through VCardUtil, and checks the
 * PhonebookItems built from them: names, a typed phone number, company and department, and a group
 * link resolved against a group list given to Read.
 */
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class VCardUtilTests
    {
        private static string WriteFile(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ReadsCardsOfBothVersionsIntoPhonebookItems()
        {
            // The 2.1 card's N value is UTF-8 and quoted-printable, with a soft line break; the
            // 3.0 card's NOTE goes on over an indented line.
            string path = WriteFile(
                "BEGIN:VCARD\r\nVERSION:2.1\r\n" +
                "N;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:=C3=96ztas;Ay=\r\n=C5=9Fe\r\n" +
                "TEL;CELL:010-1234\r\nORG:Acme\\; Co;Sales\r\nEND:VCARD\r\n" +
                "BEGIN:VCARD\r\nVERSION:3.0\r\nN:Doe;John;;;\r\nFN:John Doe\r\n" +
                "NOTE:first\\nsecond\r\n  line\r\nX-GROUP:7\r\nEND:VCARD\r\n");
            PhoneBookGroupItems groups = new PhoneBookGroupItems();
            groups.Add(new PhoneBookGroupItem { RecordID = 7, GroupName = "Friends" });

            PhonebookItems items = new VCardUtil().Read(path, groups);

            Assert.Equal(2, items.Count);
            Assert.Equal("\u00d6ztas", items[0].LastName);
            Assert.Equal("Ay\u015fe", items[0].FirstName);
            Assert.Equal("010-1234", items[0].TelNum[0].Value);
            Assert.Equal(TelNumbers.TEL_TYPE.Mobile, items[0].TelNum[0].Type);
            // The escaped semicolon in ORG stays inside the company name, and the unescaped one
            // splits off the department.
            Assert.Equal("Acme; Co", items[0].CompanyName);
            Assert.Equal("Sales", items[0].Department);
            Assert.Equal("Doe", items[1].LastName);
            Assert.Equal("John", items[1].FirstName);
            Assert.Single(items[1].Groups);
            // X-GROUP:7 is matched to the group with RecordID 7 in the list passed to Read.
            Assert.Equal(7, items[1].Groups[0].RecordID);
        }
    }
}
