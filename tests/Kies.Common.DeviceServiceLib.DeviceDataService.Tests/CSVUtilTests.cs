using System.IO;
using System.Text;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class CSVUtilTests
    {
        // Imports a CSV file as the phonebook's CSV file service does: the header is matched to
        // the phonebook fields, then each row becomes a contact.
        private static PhoneBookData Import(string text)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, text);
                CSVUtil csv = new CSVUtil();
                csv.Encoding = Encoding.UTF8;
                csv.SourceFilePath = path;
                CSVPasringData parsed = CSVUtil.GetCSVPasringData(csv);
                return csv.doMapping(parsed.MappingData, parsed.CSVItemList);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ImportsEachFilledRowFromItsOwnColumns()
        {
            // A blank header cell keeps its column; a row with every cell empty is no contact.
            PhoneBookData data = Import("Firstname,,Lastname\nMina,x,Park\n,,\n");
            PhonebookItem contact = Assert.Single(data.dataList);
            Assert.Equal("Mina", contact.FirstName);
            Assert.Equal("Park", contact.LastName);

            // A file with only the header holds no contact.
            Assert.Empty(Import("Firstname,Lastname\n").dataList);
        }
    }
}
