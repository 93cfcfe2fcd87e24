/*
 * Creates a device management service, registers it with ServiceManager and fills its device list
 * on Initialize; either DeInitialize overload shuts down ServiceManager and the CD burning
 * wrapper, then clears and drops the service.
 */
using CalleVex.Common.Interfaces;
using CalleVex.Common;
namespace CalleVex.Services.DeviceManagementImpl
{
    public class Module : IModule
    {
        DeviceManageMent _service;
        /// <summary>
        /// Built at construction, so DeInitialize calls DeInit on it even if Initialize never ran.
        /// </summary>
        private CDBurnCOMLib.BurningWraper CDBURN = new CDBurnCOMLib.BurningWraperClass();
        public Module()
        {
        }

        #region IModule Members

        public void Initialize()
        {
            _service = new DeviceManageMent();
            ServiceManager.Register<Common.Interfaces.DeviceManagement.IDeviceManagement>(_service);

            _service.InitDeviceList();

        }

        public void DeInitialize()
        {
            ServiceManager.DeInitialize();
            CDBURN.DeInit();
            // Nulling after Clear makes a repeated DeInitialize skip it.
            if (_service != null)
            {
                _service.Clear();
                _service = null;
            }
        }
        public void DeInitialize(bool bConnectionClose)
        {
            // Same teardown as the parameterless overload, except the flag goes to ServiceManager.
            ServiceManager.DeInitialize(bConnectionClose);
            CDBURN.DeInit();
            if (_service != null)
            {
                _service.Clear();
                _service = null;
            }
        }
        #endregion
    }
}
