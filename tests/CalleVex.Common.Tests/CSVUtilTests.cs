using System.IO;
using System.Text;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util.CSVUtil;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class CSVUtilTests
    {
        // The phonebook exports its contacts to a CSV file (in the encoding chosen for it): a
        // header row, then a row a contact.
        [Fact]
        public void ExportsContactRow()
        {
            string path = Path.GetTempFileName();
            try
            {
                PhoneBookData data = new PhoneBookData();
                PhonebookItem contact = new PhonebookItem();
                contact.FirstName = "Mina";
                contact.TelNum[0].TelNum = "0101234567";
                data.dataList.Add(contact);

                CSVUtil csv = new CSVUtil();
                csv.Encoding = Encoding.UTF8;
                csv.Export(data, path);

                string[] lines = File.ReadAllLines(path);
                Assert.Equal(2, lines.Length);
                Assert.Contains("PHB_PEP_FirstName", lines[0]);
                Assert.Contains("Mina", lines[1]);
                // In the default (Korean) program language numbers are written with hyphens.
                Assert.Contains("\"010-123-4567\"", lines[1]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A file that names a column by an alias ("Firstname") is mapped to that field.
        [Fact]
        public void MapsAliasHeader()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "Firstname\nMina\n");
                CSVUtil csv = new CSVUtil();
                csv.Encoding = Encoding.UTF8;
                csv.SourceFilePath = path;
                csv.GetCSVHeader();
                csv.MappingHeader();

                Assert.Equal(0, csv.GetMappingInfo(Res.PHB_PEP_FirstName).CSVHeaderIndex);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A file with only the header holds no row to import.
        [Fact]
        public void HeaderOnlyFileHoldsNoRow()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "Firstname\n");
                CSVUtil csv = new CSVUtil();
                csv.Encoding = Encoding.UTF8;
                csv.SourceFilePath = path;

                Assert.Empty(csv.GetCSVItems());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
