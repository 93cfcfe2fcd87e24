using Xunit;

namespace Kies.Plugin.DeviceHost.Tests
{
    public class MenuGroupTests
    {
        // The backup and restore menus group the services: a multimedia service keeps the shared
        // folder of an automatic backup, settings decide the restore's setting row.
        [Fact]
        public void EachServiceIsShownUnderItsGroup()
        {
            Assert.Equal(DisplayType.Pims, MenuViewModel.GetDisPlayTypeFromServiceType(BatchServiceType.BnRCallLog));
            Assert.Equal(DisplayType.Multimedia, MenuViewModel.GetDisPlayTypeFromServiceType(BatchServiceType.Application));
            Assert.Equal(DisplayType.BKFile, MenuViewModel.GetDisPlayTypeFromServiceType(BatchServiceType.EMail));
            Assert.Equal(DisplayType.Setting, MenuViewModel.GetDisPlayTypeFromServiceType(BatchServiceType.WIFI));
            Assert.Equal(DisplayType.None, MenuViewModel.GetDisPlayTypeFromServiceType(BatchServiceType.BKServiceFinish));
        }
    }
}
