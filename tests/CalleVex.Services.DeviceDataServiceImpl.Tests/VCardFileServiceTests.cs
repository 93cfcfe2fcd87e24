using System;
using System.IO;
using System.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl;
using Xunit;

namespace CalleVex.Services.DeviceDataServiceImpl.Tests
{
    /// <summary>
    /// A vCard file opened as a local phone book, as the service provider hands it out.
    /// </summary>
    public class VCardFileServiceTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "vcf-" + Guid.NewGuid().ToString("N"));

        public VCardFileServiceTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static PhoneBookData Load(string path)
        {
            ManualResetEvent loaded = new ManualResetEvent(false);
            ServiceState last = ServiceState.None;
            OnStateChanged changed = (service, state, args) =>
            {
                last = state;
                if (state != ServiceState.Loading)
                    loaded.Set();
            };
            ServiceProvider provider = new ServiceProvider(PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK, changed, false);
            IService file = provider.CreateLocalFileService(PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK, path, null, true, null);
            ((PhonebookLocalService)file).RequestLoadData();
            Assert.True(loaded.WaitOne(TimeSpan.FromSeconds(20)));
            Assert.Equal(ServiceState.Loaded, last);
            return (PhoneBookData)((PhonebookLocalService)file).GetItems();
        }

        [Fact]
        public void LoadsEveryCardWithFoldedAndQuotedPrintableValues()
        {
            string path = Path.Combine(_folder, "contacts.vcf");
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

            PhoneBookData data = Load(path);

            Assert.Equal(2, data.dataList.Count);
            PhonebookItem first = data.dataList[0];
            Assert.Equal("Kim", first.LastName);
            Assert.Equal("Minsu", first.FirstName);
            Assert.Equal("010-1234-5678", first.TelNum[0].TelNum);
            Assert.Equal(TelNumbers.TEL_TYPE.Mobile, first.TelNum[0].TelType);
            Assert.Equal(TelNumbers.TEL_TYPE.FaxBusiness, first.TelNum[1].TelType);
            Assert.Equal("minsu@example.com", first.Email[0].Value);
            Assert.Equal("Café au lait", first.Memo);

            PhonebookItem second = data.dataList[1];
            Assert.Equal("Dr.", second.TitleName);
            Assert.Equal("Harbor Works", second.CompanyName);
            Assert.Equal("Leader", second.JobTitle);
            Assert.Equal(TelNumbers.TEL_TYPE.LandlinePrivate, second.TelNum[0].TelType);
        }

        [Fact]
        public void SavedCardsReadBackTheSame()
        {
            string source = Path.Combine(_folder, "one.vcf");
            File.WriteAllText(source,
                "BEGIN:VCARD\r\nN:Park;Sora;;;\r\nTEL;CELL;HOME:010-9999-0000\r\nADR;WORK:;;1 Main St;Busan;;48000;KR\r\nEND:VCARD\r\n");
            PhoneBookData data = Load(source);

            string copy = Path.Combine(_folder, "copy.vcf");
            new CalleVex.Common.Util.VCardUtil.VCardUtil().Save(copy, data.dataList);
            PhonebookItem back = Load(copy).dataList[0];

            Assert.Equal("Park", back.LastName);
            Assert.Equal("Sora", back.FirstName);
            Assert.Equal(TelNumbers.TEL_TYPE.MobilePrivate, back.TelNum[0].TelType);
            Assert.Equal("1 Main St", back.Address[0].AddrStreet);
            Assert.Equal("Busan", back.Address[0].AddrLocality);
            Assert.Equal("48000", back.Address[0].AddrPostalCode);
            Assert.Equal(NormalData.TYPE.Office, back.Address[0].AddrType);
        }

        [Fact]
        public void FileThatIsNoPhoneBookFailsToLoad()
        {
            string path = Path.Combine(_folder, "notes.txt");
            File.WriteAllText(path, "nothing");
            ManualResetEvent done = new ManualResetEvent(false);
            ServiceState last = ServiceState.None;
            OnStateChanged changed = (service, state, args) => { last = state; if (state != ServiceState.Loading) done.Set(); };
            ServiceProvider provider = new ServiceProvider(PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK, changed, false);
            IService file = provider.CreateLocalFileService(PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK, path, null, true, null);
            ((PhonebookLocalService)file).RequestLoadData();
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)));
            Assert.NotEqual(ServiceState.Loaded, last);
        }
    }
}
