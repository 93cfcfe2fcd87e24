using Xunit;

namespace CalleVex.Services.DeviceDataServiceImpl.Tests
{
    /// <summary>
    /// Where a model's phone book profile is looked for: its Cache folder, then its Static one.
    /// </summary>
    public class PhonebookLocalServiceTests
    {
        [Fact]
        public void TheProfilePathOfAModelNamesItsPhonebookProfile()
        {
            Assert.EndsWith(@"\Quavilor\DeviceProfile\Static\SM-G900\Phonebook.xml", PhonebookLocalService.GetDeviceProfileFilePath("SM-G900"));
        }
    }
}
