using System;
using System.Reflection;
using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using Xunit;

namespace CalleVex.MainStage.Tests
{
    // The stage's service start (092 MainFrame.InitializeService): each device service DLL is
    // loaded by file name from the exe's folder, its Module created by type name and initialized,
    // device management first. Under Mono WPF does not load, so device management stops after its
    // Module (its core handler is a WPF window) and the file service's Module does not load (its
    // interface takes a WPF Visual); the device data service initializes.
    public class ServiceStartTests
    {
        private static IModule Load(string file, string module)
        {
            string tmpPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(new Char[] { '\\' });
            Assembly asm = Assembly.LoadFile(tmpPath + "\\" + file);
            return Activator.CreateInstance(asm.GetType(module)) as IModule;
        }

        [Fact]
        public void DeviceServicesLoadFromTheStagesFolder()
        {
            // Device management's Module creates the disc burner of CDBurnCOMLib with itself.
            Assert.NotNull(Load("CalleVex.Services.DeviceManagementImpl.dll", "CalleVex.Services.DeviceManagementImpl.Module"));

            IModule deviceData = Load("CalleVex.Services.DeviceDataServiceImpl.dll", "CalleVex.Services.DeviceDataServiceImpl.Module");
            deviceData.Initialize();
            Assert.NotNull(ServiceManager.Resolve<IDeviceDataService>());
        }
    }
}
